// Stand-in for UnityEngine.RuntimePlatform (Unity engine): the platforms the game names.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }
}
