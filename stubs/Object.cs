// Stand-in for the Unity engine (no Unity here): the base of every engine object, Instantiate, Destroy and the serializer's rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] private string m_name = "";
        [NonSerialized] internal bool destroyed;

        internal virtual Object nameHolder => this;

        public string name
        {
            get { return nameHolder.m_name; }
            set { nameHolder.m_name = value ?? ""; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed;
            bool bNull = (object)b == null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return exists != null;
        }

        public override bool Equals(object other)
        {
            if (other == null)
            {
                return destroyed;
            }
            return other is Object o && this == o;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            // Uses the short type name, as in Cube (GameObject), where Unity prints the full one,
            // Cube (UnityEngine.GameObject).
            return name + " (" + GetType().Name + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            Engine.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // A child's root is marked here, so its whole hierarchy survives; Unity warns and
                // keeps nothing when the target is not a root object or on one.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        // Clones the object's hierarchy with its components: serialized fields are copied, and
        // references into the cloned hierarchy point at the clones.
        static Object Clone(Object original, Transform parent, bool hasParent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            Engine.suspend++;
            GameObject root;
            try
            {
                root = CloneHierarchy(source, null, map, pairs);
                foreach (var pair in pairs)
                {
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
                    Serializer.FillNulls(pair.Value, 0);
                }
                root.name = source.name + "(Clone)";
                if (!hasParent)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
            }
            finally
            {
                Engine.suspend--;
            }
            if (hasParent)
            {
                root.transform.SetParent(parent, false);
            }
            Engine.Activate(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(source.name);
            go.SetActiveRaw(source.activeSelf);
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            pairs.Add(new KeyValuePair<Component, Component>(source.transform, go.transform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            foreach (var component in source.components)
            {
                if (component is Transform)
                {
                    continue;
                }
                var copy = go.AddComponentRaw(component.GetType());
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneHierarchy(source.transform.GetChild(i).gameObject, go.transform, map, pairs);
            }
            return go;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (Serializer.IsSerialized(field))
                    {
                        object value = CopyValue(field.GetValue(from), field.FieldType, map, depth);
                        if (value != null || !field.FieldType.IsValueType)
                        {
                            field.SetValue(to, value);
                        }
                    }
                }
            }
        }

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out var clone) ? clone : obj;
            }
            Type valueType = value.GetType();
            if (valueType.IsValueType || value is string)
            {
                return value;
            }
            if (depth > Serializer.MaxDepth)
            {
                return null;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(valueType.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), valueType.GetElementType(), map, depth + 1), i);
                }
                return copy;
            }
            if (Serializer.IsList(valueType))
            {
                var list = (IList)Activator.CreateInstance(valueType);
                foreach (var item in (IList)value)
                {
                    list.Add(CopyValue(item, valueType.GetGenericArguments()[0], map, depth + 1));
                }
                return list;
            }
            if (Serializer.IsSerializableClass(valueType))
            {
                object copy = Serializer.Create(valueType);
                CopyFields(value, copy, valueType, map, depth + 1);
                return copy;
            }
            return null;
        }
    }

    // Unity's serializer rules, as the scripts rely on them.
    static class Serializer
    {
        internal const int MaxDepth = 7;
        static readonly Assembly engine = typeof(Object).Assembly;

        // In the engine's own types every field that is not [NonSerialized] holds state; in the
        // game's types the public and [SerializeField] fields of serializable types do.
        internal static bool IsSerialized(FieldInfo field)
        {
            if (field.IsStatic || field.IsNotSerialized || field.IsInitOnly || field.IsLiteral)
            {
                return false;
            }
            if (field.DeclaringType.Assembly == engine)
            {
                return true;
            }
            if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(field.FieldType);
        }

        static bool IsSerializableType(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
            {
                return true;
            }
            if (type.IsArray)
            {
                return IsSerializableType(type.GetElementType());
            }
            if (IsList(type))
            {
                return IsSerializableType(type.GetGenericArguments()[0]);
            }
            if (type.IsValueType)
            {
                return type.Assembly == engine || type.IsSerializable;
            }
            return IsSerializableClass(type);
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableClass(Type type)
        {
            return type.IsClass && type.IsSerializable && !type.IsAbstract && !typeof(Delegate).IsAssignableFrom(type)
                && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type);
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        // A serialized field whose type is a [Serializable] class, a list or an array is never null.
        internal static void FillNulls(object target, int depth)
        {
            if (depth > MaxDepth)
            {
                return;
            }
            for (Type t = target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    Type type = field.FieldType;
                    if (!IsSerialized(field) || typeof(Object).IsAssignableFrom(type) || type.IsValueType || type == typeof(string))
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = type.IsArray ? Array.CreateInstance(type.GetElementType(), 0) : Create(type);
                        field.SetValue(target, value);
                    }
                    if (IsSerializableClass(type))
                    {
                        FillNulls(value, depth + 1);
                    }
                }
            }
        }
    }
}
