// Engine stand-in internals: per-type reflection cache of a script's messages (compiled delegates) and its serialized fields.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    internal sealed class ComponentInfo
    {
        internal static readonly Assembly Stubs = typeof(ComponentInfo).Assembly;
        private static readonly Dictionary<Type, ComponentInfo> cache = new Dictionary<Type, ComponentInfo>();
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly Type type;
        private readonly Dictionary<string, Func<MonoBehaviour, object>> named = new Dictionary<string, Func<MonoBehaviour, object>>();
        public readonly bool IsGameScript;
        public readonly FieldInfo[] Fields;
        public readonly Func<MonoBehaviour, object> Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit;
        public readonly Action<MonoBehaviour, bool> OnApplicationPause, OnApplicationFocus;

        private ComponentInfo(Type type)
        {
            this.type = type;
            IsGameScript = type.Assembly != Stubs;
            Fields = SerializedFields(type);
            if (!typeof(MonoBehaviour).IsAssignableFrom(type)) return;
            Awake = Method("Awake");
            OnEnable = Method("OnEnable");
            Start = Method("Start");
            FixedUpdate = Method("FixedUpdate");
            Update = Method("Update");
            LateUpdate = Method("LateUpdate");
            OnDisable = Method("OnDisable");
            OnDestroy = Method("OnDestroy");
            OnApplicationQuit = Method("OnApplicationQuit");
            OnApplicationPause = BoolMethod("OnApplicationPause");
            OnApplicationFocus = BoolMethod("OnApplicationFocus");
        }

        public static ComponentInfo Get(Type type)
        {
            if (!cache.TryGetValue(type, out ComponentInfo info))
            {
                info = new ComponentInfo(type);
                cache[type] = info;
            }
            return info;
        }

        /// <summary>A parameterless instance method of the script by name (private too), as a delegate; null if none.</summary>
        public Func<MonoBehaviour, object> Method(string name)
        {
            if (named.TryGetValue(name, out Func<MonoBehaviour, object> call)) return call;
            MethodInfo mi = Find(name, Type.EmptyTypes);
            if (mi != null)
            {
                ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
                Expression body = Expression.Call(Expression.Convert(p, mi.DeclaringType), mi);
                body = mi.ReturnType == typeof(void) ? Expression.Block(body, Expression.Constant(null)) : Expression.Convert(body, typeof(object));
                call = Expression.Lambda<Func<MonoBehaviour, object>>(body, p).Compile();
            }
            named[name] = call;
            return call;
        }

        private Action<MonoBehaviour, bool> BoolMethod(string name)
        {
            MethodInfo mi = Find(name, new[] { typeof(bool) });
            if (mi == null) return null;
            ParameterExpression p = Expression.Parameter(typeof(MonoBehaviour));
            ParameterExpression b = Expression.Parameter(typeof(bool));
            return Expression.Lambda<Action<MonoBehaviour, bool>>(Expression.Call(Expression.Convert(p, mi.DeclaringType), mi, b), p, b).Compile();
        }

        private MethodInfo Find(string name, Type[] args)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, Declared, null, args, null);
                if (mi != null) return mi;
            }
            return null;
        }

        /// <summary>Fields that Unity would serialize: for the game's types public or [SerializeField]; for the stand-ins' own types every field; below the engine base classes.</summary>
        private static FieldInfo[] SerializedFields(Type type)
        {
            var list = new List<FieldInfo>();
            for (Type t = type; t.Assembly != typeof(object).Assembly && !t.IsAssignableFrom(typeof(MonoBehaviour)) && t != typeof(Transform); t = t.BaseType)
            {
                bool game = t.Assembly != Stubs;
                foreach (FieldInfo f in t.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (game && !f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(f.FieldType)) list.Add(f);
                }
            }
            return list.ToArray();
        }

        private static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            // A List of Lists or of arrays passes this check, and so does an array of Lists
            // through the array check above, unlike Unity, which serializes no collection held
            // directly inside another.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.Assembly == typeof(object).Assembly) return false;
            return (t.IsValueType && t.Assembly == Stubs) || t.IsDefined(typeof(SerializableAttribute), false);
        }
    }
}
