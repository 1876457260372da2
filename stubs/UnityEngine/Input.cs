// Stand-in for UnityEngine.Input (Unity engine): the key and pointer that the host hands on.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key) => Engine.KeyDownThisFrame == key;
    }
}
