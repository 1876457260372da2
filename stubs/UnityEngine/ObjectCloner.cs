// Engine stand-in internals: Instantiate copies a whole hierarchy with its serialized fields, remapping references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        public static T Clone<T>(T original, Transform parent, (Vector3 position, Quaternion rotation)? pose) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity can also clone objects that are neither GameObjects nor components, such as a
            // ScriptableObject; this stub throws instead.
            if (source == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);

            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            GameObject root = CopyTree(source, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                foreach (FieldInfo f in ComponentInfo.Get(from.GetType()).Fields)
                {
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
            root.name = source.name + "(Clone)";

            Transform t = root.transformRef;
            if (parent is null) Engine.roots.Add(root);
            else
            {
                t.parentRef = parent;
                parent.children.Add(t);
            }
            if (pose != null)
            {
                t.position = pose.Value.position;
                t.rotation = pose.Value.rotation;
            }
            if (parent is null || !parent.gameObjectRef.isAsset) Engine.SetAssetTree(root, false);
            Engine.RefreshActive(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            Transform st = source.transformRef;
            var copy = new GameObject(source.name, st is RectTransform, false) { activeSelfFlag = source.activeSelfFlag };
            Transform ct = copy.transformRef;
            ct.localPos = st.localPos;
            ct.localRot = st.localRot;
            ct.localScl = st.localScl;
            map[source] = copy;
            map[st] = ct;
            pairs.Add((st, ct));
            for (int i = 1; i < source.components.Count; i++)
            {
                Component c = source.components[i];
                Component n = copy.AddComponent(c.GetType());
                if (n is Behaviour b) b.enabledFlag = ((Behaviour)c).enabledFlag;
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st.children)
            {
                Transform cc = CopyTree(child.gameObjectRef, map, pairs).transformRef;
                cc.parentRef = ct;
                ct.children.Add(cc);
            }
            return copy;
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _:
                    return value;
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == ComponentInfo.Stubs)) return value;
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            foreach (FieldInfo f in ComponentInfo.Get(t).Fields) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }
}
