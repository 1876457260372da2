// Stand-in for UnityEngine.KeyCode (Unity engine): the keys the game reads.
namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }
}
