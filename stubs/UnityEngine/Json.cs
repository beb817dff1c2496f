// Stand-in for the game engine: which fields the engine serializes, and JsonUtility on top of Newtonsoft.Json with those fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
            ISerializationCallbackReceiver receiver = objectToOverwrite as ISerializationCallbackReceiver;
            if (receiver != null)
            {
                receiver.OnAfterDeserialize();
            }
        }

        // Serialized fields only (no properties, no references to engine objects, no engine bookkeeping).
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return SerializationRules.Fields(objectType)
                    .Where(f => SerializationRules.IsSerializable(f.FieldType, false) && !(f.DeclaringType.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(f.DeclaringType)))
                    .Cast<MemberInfo>()
                    .ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }
    }

    internal static class SerializationRules
    {
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields through the type chain, base first; not [NonSerialized], readonly or backing fields.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            lock (s_Fields)
            {
                if (!s_Fields.TryGetValue(type, out fields))
                {
                    List<FieldInfo> list = new List<FieldInfo>();
                    for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    {
                        // Compiler backing fields are dropped here even when marked [field:
                        // SerializeField], which Unity does serialize.
                        list.InsertRange(0, t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .Where(f => !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.Name.Contains("<") && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))));
                    }
                    fields = list.ToArray();
                    s_Fields[type] = fields;
                }
            }
            return fields;
        }

        internal static bool IsList(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Values the engine serializes: primitives, enums, strings, [Serializable] classes and structs (not System ones),
        // arrays and lists of those; with `references`, engine objects and delegates too.
        internal static bool IsSerializable(Type type, bool references)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type))
            {
                return references;
            }
            // Arrays and lists recurse into their element type, so jagged arrays and nested lists
            // pass this check, although Unity does not serialize them.
            if (type.IsArray)
            {
                return type.GetArrayRank() == 1 && IsSerializable(type.GetElementType(), references);
            }
            if (IsList(type))
            {
                return IsSerializable(type.GetGenericArguments()[0], references);
            }
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsInterface && (type.Namespace == null || !type.Namespace.StartsWith("System"));
        }
    }
}
