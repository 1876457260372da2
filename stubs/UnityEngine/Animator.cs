// Stand-in for UnityEngine.Animator (Unity engine): records the state last played; animates nothing.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        /// <summary>The state name last given to Play (the stand-in's record of it).</summary>
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
    }
}
