// Stand-in for Unity's object copying behind Instantiate: the whole tree is copied as "<name>(Clone)", with
// the serialized fields of each component (all fields of the engine's own components; public and
// [SerializeField] fields of the mods'), and references inside the tree pointed at the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        public static GameObject Clone(GameObject source)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, null, map, pairs);
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, from.GetType(), map);
            }
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.position;
            copy.transform.localRotation = source.transform.rotation;
            // The clone's local scale is set to the source's world scale (lossyScale), whereas
            // Unity's Instantiate gives the clone the source's localScale.
            copy.transform.localScale = source.transform.lossyScale;
            Enter(copy);
            return copy;
        }

        /// <summary>Puts a built tree into the scene: Awake and OnEnable for what is active.</summary>
        internal static void Enter(GameObject root)
        {
            Engine.ChangeActivity(root, () =>
            {
                foreach (GameObject g in Engine.Tree(root))
                {
                    g.isAsset = false;
                }
                Engine.AddRoot(root);
            });
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject g = new GameObject(source.name, source.transform.GetType())
            {
                tag = source.tag,
                layer = source.layer,
                isStatic = source.isStatic
            };
            g.selfActive = source.selfActive;
            map[source] = g;
            map[source.transform] = g.transform;
            pairs.Add((source.transform, g.transform));
            foreach (Component c in source.components.Skip(1))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObject = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            if (parent != null)
            {
                g.transform.SetParent(parent, false);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyTree(child.gameObject, g.transform, map, pairs);
            }
            return g;
        }

        private static bool HostType(Type t) => t.Assembly == typeof(Engine).Assembly;

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        continue;
                    }
                    bool serialized = HostType(t) || from is not Component || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly;
                    object value = f.GetValue(from);
                    if (!serialized || !HostType(t) && value != null && !Serializable(value.GetType()))
                    {
                        continue;
                    }
                    f.SetValue(to, Copy(value, map));
                }
            }
        }

        private static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsArray && Serializable(t.GetElementType())
            || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]) || t.IsSerializable && !typeof(IDictionary).IsAssignableFrom(t);

        /// <summary>Objects in the copied tree map to their copies; arrays, lists and [Serializable] classes are copied by value.</summary>
        private static object Copy(object value, Dictionary<object, object> map)
        {
            // A struct is copied as a whole, so a list or class object held in its fields stays
            // shared with the source; Unity's serializer gives the clone its own copy of those.
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            // A [Serializable] object reached twice maps to one copy, so shared references and
            // cycles carry over to the clone; Unity's serializer writes each such field as a
            // separate copy.
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array a = Array.CreateInstance(type.GetElementType(), array.Length);
                map[value] = a;
                for (int i = 0; i < array.Length; i++)
                {
                    a.SetValue(Copy(array.GetValue(i), map), i);
                }
                return a;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(Copy(item, map));
                }
                return list;
            }
            if (!type.IsSerializable)
            {
                return value;
            }
            object copy = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
            map[value] = copy;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsNotSerialized)
                    {
                        f.SetValue(copy, Copy(f.GetValue(value), map));
                    }
                }
            }
            return copy;
        }
    }
}
