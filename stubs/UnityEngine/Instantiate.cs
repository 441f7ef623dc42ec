// Stand-in for Unity's Instantiate: a deep copy of a GameObject tree through the serialized fields, re-pointing references inside the tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const int MaxDepth = 10;  // Unity's limit for nested serializable classes
        private static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> serializableCache = new Dictionary<Type, bool>();

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            return CopyTree((GameObject)original, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
        }

        // The copy is built outside the scene, its fields filled, then placed as a scene root and woken.
        private static GameObject CopyTree(GameObject original, Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CopyObjects(original, null, map, pairs);
            root.name = original.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (GameObject go in root.Subtree()) go.template = false;
            Lifecycle.Refresh(root);
            return root;
        }

        private static GameObject CopyObjects(GameObject source, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject copy = new GameObject(source.name);
            copy.template = true;  // not in the scene while it is built
            copy.SetActiveRaw(source.activeSelf);
            copy.tag = source.tag;
            map[source] = copy;
            foreach (Component component in source.components)
            {
                if (component.destroyed) continue;
                Component made = component is Transform ? copy.transform : copy.AddComponentInternal(component.GetType());
                if (made == null) continue;
                map[component] = made;
                pairs.Add(new KeyValuePair<Component, Component>(component, made));
            }
            if (parent != null) copy.transform.AttachRaw(parent);
            foreach (Transform child in source.transform.children) CopyObjects(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo field in SerializedFields(from.GetType()))
            {
                field.SetValue(to, CopyValue(field.GetValue(from), map, depth));
            }
        }

        // Engine objects inside the copied tree become their copies; lists, arrays and [Serializable] classes are copied.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object obj)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value) copy.Add(CopyValue(element, map, depth));
                return copy;
            }
            if (depth >= MaxDepth) return null;
            object result = type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type, true);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        // Unity's serialized fields: public or [SerializeField], not static, const, readonly or [NonSerialized], of a serializable type.
        private static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(flags))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    if (IsSerializable(field.FieldType)) list.Add(field);
                }
            }
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        private static bool IsSerializable(Type type)
        {
            bool result;
            if (serializableCache.TryGetValue(type, out result)) return result;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) result = true;
            else if (type.IsArray) result = type.GetArrayRank() == 1 && IsElement(type.GetElementType());
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) result = IsElement(type.GetGenericArguments()[0]);
            else if (type.IsInterface || type.IsAbstract || type.IsPointer || typeof(Delegate).IsAssignableFrom(type)) result = false;
            else if (type.Namespace != null && type.Namespace.StartsWith("System")) result = false;  // Dictionary, Nullable, tuples...
            else if (type.IsValueType && type.Namespace == "UnityEngine") result = true;
            else result = type.IsDefined(typeof(SerializableAttribute), false);
            serializableCache[type] = result;
            return result;
        }

        private static bool IsElement(Type type)
        {
            return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(type);
        }
    }
}
