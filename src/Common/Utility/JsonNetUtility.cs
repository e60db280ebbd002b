using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace GalriTec.Common.Utility
{
    /// <summary>
    /// JSON through Newtonsoft.Json. Objects come back whole: readonly fields and private setters
    /// are filled, and a class without a public constructor is made without running one. With
    /// keepType, type names are written where the declared type differs, so abstract members come
    /// back as their own classes.
    /// </summary>
    public static class JsonNetUtility
    {
        private static readonly JsonSerializerSettings Settings = CreateSettings(false);
        private static readonly JsonSerializerSettings TypedSettings = CreateSettings(true);

        public static string ToJson(object obj, bool keepType = false)
        {
            return JsonConvert.SerializeObject(obj, keepType ? TypedSettings : Settings);
        }

        /// <summary>
        /// Empty or unparsable text gives default (null for classes).
        /// </summary>
        public static T FromJson<T>(string json, bool keepType = false)
        {
            if (FromJson(json, typeof(T), keepType) is T value)
            {
                return value;
            }

            return default;
        }

        /// <summary>
        /// Empty or unparsable text gives null.
        /// </summary>
        public static object FromJson(string json, Type type, bool keepType = false)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject(json, type, keepType ? TypedSettings : Settings);
            }
            catch (JsonException e)
            {
                Debug.LogWarning($"JSON 解析失败 : {e.Message}");
                return null;
            }
        }

        private static JsonSerializerSettings CreateSettings(bool keepType)
        {
            return new JsonSerializerSettings
            {
                Formatting = Formatting.Indented,
                TypeNameHandling = keepType ? TypeNameHandling.Auto : TypeNameHandling.None,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ContractResolver = new WholeObjectContractResolver()
            };
        }

        /// <summary>
        /// Makes readonly fields and properties with a non-public setter writable, skips properties
        /// that have no setter at all (they are computed), and creates classes that have no public
        /// constructor uninitialized.
        /// </summary>
        private sealed class WholeObjectContractResolver : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var contract = base.CreateObjectContract(objectType);
                bool hasPublicConstructor = objectType.GetConstructors().Length > 0;
                if (contract.DefaultCreator == null && !hasPublicConstructor && !objectType.IsAbstract
                    && !objectType.IsInterface && !objectType.IsValueType)
                {
                    contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }

                return contract;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member is FieldInfo field && field.IsInitOnly)
                {
                    // Reflection sets a readonly field, which compiled setters refuse to do.
                    property.ValueProvider = new ReflectionValueProvider(field);
                    property.Writable = true;
                }
                else if (member is PropertyInfo info)
                {
                    if (info.GetSetMethod(true) == null)
                    {
                        property.Ignored = true;
                    }
                    else
                    {
                        property.Writable = true;
                    }
                }

                return property;
            }
        }
    }
}
