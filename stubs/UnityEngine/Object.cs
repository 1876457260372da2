// Stand-in for UnityEngine.Object (Unity engine): names, Unity's null for destroyed objects, Instantiate, Destroy and Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Unity's Equals treats a destroyed object as equal to null, as == does; this stub
        /// compares references only.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => ObjectCloner.Clone(original, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => ObjectCloner.Clone(original, parent, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => ObjectCloner.Clone(original, null, (position, rotation));

        /// <summary>Takes effect at the end of the frame; assets (prefabs) are never destroyed.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.dontDestroyOnLoad = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object found = null;
            Engine.ForEachLive(type, o => { found = o; return false; });
            return found;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            Engine.ForEachLive(type, o => { list.Add(o); return true; });
            return list.ToArray();
        }
    }
}
