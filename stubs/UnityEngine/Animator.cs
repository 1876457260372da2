// Stand-in for UnityEngine.Animator (Unity engine): records the state last played; animates nothing.
namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        public string currentState { get; private set; }

        public void Play(string stateName) => currentState = stateName;
    }
}
