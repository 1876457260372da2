// Stand-in for UnityEngine.Component (Unity engine): a part of a GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;

        /// <summary>
        /// After destruction both still return the object, unlike Unity, where reading either
        /// throws MissingReferenceException.
        /// </summary>
        public GameObject gameObject => gameObjectRef;
        public Transform transform => gameObjectRef.transformRef;

        public override string name
        {
            get => gameObjectRef.name;
            set => gameObjectRef.name = value;
        }

        public T GetComponent<T>() => gameObjectRef.GetComponent<T>();
        public T[] GetComponents<T>() => gameObjectRef.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectRef.GetComponentInChildren<T>(includeInactive);
    }
}
