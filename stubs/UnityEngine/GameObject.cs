// Stand-in for UnityEngine.GameObject (Unity engine): components, active state and the transform of a scene object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRef;
        internal bool activeSelfFlag = true;
        internal bool activeInHier = true;
        internal bool isAsset;
        internal bool dontDestroyOnLoad;

        public GameObject(string name) : this(name, false, true) { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0, true)
        {
            foreach (Type t in components)
            {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect, bool live)
        {
            this.name = name;
            transformRef = rect ? new RectTransform() : new Transform();
            transformRef.gameObjectRef = this;
            components.Add(transformRef);
            isAsset = !live;
            if (live) Engine.roots.Add(this);
        }

        public Transform transform => transformRef;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeInHier;

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            activeSelfFlag = value;
            Engine.RefreshActive(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unity refuses to add a second Transform or a second copy of a component marked
        /// DisallowMultipleComponent; this stub makes no check and simply adds another.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectRef = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.info = ComponentInfo.Get(type);
                if (!isAsset)
                {
                    Engine.behaviours.Add(mb);
                    Engine.Refresh(mb);
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHier) return default;
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transformRef.children)
            {
                found = child.gameObjectRef.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHier) return;
            foreach (Component c in components)
            {
                if (c is T t) list.Add(t);
            }
            foreach (Transform child in transformRef.children) child.gameObjectRef.CollectInChildren(list, includeInactive);
        }
    }
}
