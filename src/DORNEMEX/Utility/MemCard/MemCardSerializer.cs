using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DORNEMEX.Utility.MemCard
{
    /// <summary>
    /// Turns save data into text and back. Save data are object graphs of plain classes, often
    /// private and nested, held in System.Object fields; every field of an object is written,
    /// public or not, with the class's name wherever the declared type does not tell it, so each
    /// object comes back as the class it was. An object reached twice comes back as one object.
    /// </summary>
    internal static class MemCardSerializer
    {
        /// <summary>
        /// Fields, not properties: all instance fields of the class and its bases, but those
        /// marked [NonSerialized] and delegates.
        /// </summary>
        private class FieldContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        {
                            members.Add(f);
                        }
                    }
                }

                return members;
            }

            /// <summary>
            /// A base's private field that has the name of a field already taken is written under
            /// its class's name.
            /// </summary>
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                List<JsonProperty> properties = new List<JsonProperty>();
                HashSet<string> names = new HashSet<string>();
                foreach (MemberInfo m in GetSerializableMembers(type))
                {
                    JsonProperty p = CreateProperty(m, memberSerialization);
                    if (!names.Add(p.PropertyName))
                    {
                        p.PropertyName = m.DeclaringType.Name + "." + m.Name;
                        names.Add(p.PropertyName);
                    }
                    properties.Add(p);
                }

                return properties;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.PropertyName = member.Name;
                p.Readable = true;
                p.Writable = true;
                p.Ignored = false;
                p.ValueProvider = new ReflectionValueProvider(member);
                return p;
            }

            /// <summary>
            /// A class without a constructor taking nothing is made empty, then filled from its
            /// fields.
            /// </summary>
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    c.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    c.DefaultCreatorNonPublic = false;
                }

                return c;
            }
        }

        private static readonly JsonSerializerSettings s_settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldContractResolver(),
            TypeNameHandling = TypeNameHandling.Auto,
            TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.None
        };

        public static string Serialize<T>(T data)
        {
            return JsonConvert.SerializeObject(data, typeof(T), s_settings);
        }

        /// <summary>
        /// Throws JsonException when the text is not save data of this kind.
        /// </summary>
        public static T Deserialize<T>(string text)
        {
            return JsonConvert.DeserializeObject<T>(text, s_settings);
        }
    }
}
