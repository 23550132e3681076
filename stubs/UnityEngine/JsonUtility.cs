// Stand-in for UnityEngine.JsonUtility (Unity engine): JSON through Newtonsoft.Json that, like
// Unity's serializer, writes and reads an object's fields (public ones and non-public ones marked
// [SerializeField], of the class and its base classes), never its properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new SerializedFieldsContractResolver(),
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        public static string ToJson(object obj)
        {
            if (obj == null)
            {
                return string.Empty;
            }
            return JsonConvert.SerializeObject(obj, Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        private sealed class SerializedFieldsContractResolver : DefaultContractResolver
        {
            private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

            /// <summary>
            /// The members are collected for any class, and Newtonsoft still writes Dictionary
            /// fields. Unity writes a custom-class field only when that class is marked
            /// [Serializable], and it skips dictionaries.
            /// </summary>
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                var names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(DeclaredFields))
                    {
                        if (IsSerialized(field) && names.Add(field.Name))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }

            private static bool IsSerialized(FieldInfo field)
            {
                if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                {
                    return false;
                }
                return field.IsPublic || field.IsDefined(typeof(SerializeField), true);
            }
        }
    }
}
