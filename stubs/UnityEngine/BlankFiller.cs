// Engine stand-in internals: fills the empty engine-object fields of game scripts with blanks, as a scene without its art would.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class BlankFiller
    {
        /// <summary>
        /// Unlike Unity, which leaves an unassigned reference field null, a game script's null
        /// GameObject, curve, sprite, font, clip or engine component field, array slot or list
        /// entry gets a new blank here, and any new object is parented under the owner.
        /// </summary>
        public static void Fill(MonoBehaviour owner)
        {
            ComponentInfo info = ComponentInfo.Get(owner.GetType());
            if (!info.IsGameScript || owner.destroyed) return;
            foreach (FieldInfo f in info.Fields)
            {
                if (f.DeclaringType.Assembly == ComponentInfo.Stubs) continue;
                Type ft = f.FieldType;
                object value = f.GetValue(owner);
                if (ft.IsArray && Blankable(ft.GetElementType()))
                {
                    var array = (Array)value ?? Array.CreateInstance(ft.GetElementType(), 0);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (array.GetValue(i) == null) array.SetValue(Blank(ft.GetElementType(), f.Name + "_" + i, owner), i);
                    }
                    f.SetValue(owner, array);
                }
                else if (ft.IsGenericType && Blankable(ft.GetGenericArguments()[0]))
                {
                    var list = (IList)value ?? (IList)Activator.CreateInstance(ft);
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i] == null) list[i] = Blank(ft.GetGenericArguments()[0], f.Name + "_" + i, owner);
                    }
                    f.SetValue(owner, list);
                }
                else if (value == null && Blankable(ft))
                {
                    f.SetValue(owner, Blank(ft, f.Name, owner));
                }
            }
        }

        private static bool Blankable(Type t)
        {
            return t == typeof(GameObject) || t == typeof(AnimationCurve) || t == typeof(Sprite) || t == typeof(Font)
                || t == typeof(AudioClip)
                || (typeof(Component).IsAssignableFrom(t) && t.Assembly == ComponentInfo.Stubs);
        }

        private static object Blank(Type t, string name, MonoBehaviour owner)
        {
            if (t == typeof(AnimationCurve)) return new AnimationCurve();
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
            {
                var asset = (Object)Activator.CreateInstance(t);
                asset.name = name;
                return asset;
            }
            var go = new GameObject(name, owner.transform is RectTransform || t == typeof(RectTransform), true);
            go.transformRef.SetParent(owner.transform, false);
            if (t == typeof(GameObject)) return go;
            if (typeof(Transform).IsAssignableFrom(t)) return go.transformRef;
            return go.AddComponent(t == typeof(Collider2D) ? typeof(BoxCollider2D) : t);
        }
    }
}
