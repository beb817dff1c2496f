// Stand-in for the game engine: Instantiate's copy of a hierarchy, through the fields the engine would serialize.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class StandInEngine
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                // A null original fails on this line with a NullReferenceException; Unity's
                // Instantiate throws an ArgumentException for a null original.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyAll(map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    SendMessage(copy, "Awake");
                    SendMessage(copy, "OnEnable");
                }
                return copy;
            }
            GameObject root;
            s_Suspend++;
            try
            {
                root = CopyStructure(source, map);
                CopyAll(map);
                root.name = source.name + "(Clone)";
                if ((object)parent != null)
                {
                    root.transform.SetParent(parent, false);
                }
                else if (source.transform.m_Parent != null)
                {
                    root.transform.position = source.transform.position;
                    root.transform.rotation = source.transform.rotation;
                }
            }
            finally
            {
                s_Suspend--;
            }
            Flush();
            return original is GameObject ? root : map[original];
        }

        // New objects and components of the same types (their constructors run), children in order.
        private static GameObject CopyStructure(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : System.Type.EmptyTypes);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform) && !c.m_Destroyed)
                {
                    map[c] = go.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyStructure(child.gameObject, map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        private static void CopyAll(Dictionary<Object, Object> map)
        {
            List<KeyValuePair<Object, Object>> pairs = new List<KeyValuePair<Object, Object>>(map);
            foreach (KeyValuePair<Object, Object> pair in pairs)
            {
                ISerializationCallbackReceiver receiver = pair.Key as ISerializationCallbackReceiver;
                if (receiver != null)
                {
                    receiver.OnBeforeSerialize();
                }
            }
            foreach (KeyValuePair<Object, Object> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map, 0);
            }
            foreach (KeyValuePair<Object, Object> pair in pairs)
            {
                ISerializationCallbackReceiver receiver = pair.Value as ISerializationCallbackReceiver;
                if (receiver != null)
                {
                    receiver.OnAfterDeserialize();
                }
            }
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo field in SerializationRules.Fields(source.GetType()))
            {
                if (SerializationRules.IsSerializable(field.FieldType, true))
                {
                    field.SetValue(target, CopyValue(field.GetValue(source), map, depth));
                }
            }
        }

        // References inside the copied hierarchy point at the copies; delegates on them are rebound.
        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            // Null is copied as null for every field type; Unity's serializer instead fills a null
            // field of a plain serializable class with a new instance.
            if (value == null)
            {
                return null;
            }
            Object obj = value as Object;
            if (obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Delegate del = value as Delegate;
            if (del != null)
            {
                Delegate result = null;
                foreach (Delegate part in del.GetInvocationList())
                {
                    Object target = part.Target as Object;
                    Object copy = null;
                    bool inside = (object)target != null && map.TryGetValue(target, out copy);
                    result = Delegate.Combine(result, inside ? Delegate.CreateDelegate(part.GetType(), copy, part.Method) : part);
                }
                return result;
            }
            // The copy takes the value's runtime type, so a derived object in a base-typed field
            // stays derived; Unity's serializer, without SerializeReference, rebuilds such a field
            // as its declared type.
            System.Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                }
                return copy;
            }
            if (SerializationRules.IsList(type))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map, depth));
                }
                return copy;
            }
            if (depth >= 10)
            {
                return null;
            }
            object fresh = type.IsValueType ? value : New(type);
            CopyFields(value, fresh, map, depth + 1);
            return fresh;
        }

        private static object New(System.Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }
    }
}
