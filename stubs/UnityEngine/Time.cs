// Stand-in for UnityEngine.Time (Unity engine): frames of 1/60 s of game time and fixed steps of 0.02 s.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => Engine.InFixedStep ? fixedDeltaTime : 1f / 60f;
        public static float fixedDeltaTime => 0.02f;
        public static float time => (float)Engine.GameTime;
    }
}
