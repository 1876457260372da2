// Stand-in for UnityEngine.SystemLanguage (Unity engine): the languages the game names.
namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        Japanese = 22,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
    }
}
