/*
 * Extension methods on Type that read one custom attribute through reflection; Singleton uses
 * HasAttribute to look for AutoSingletonAttribute.
 */
using System;
using System.Reflection;

namespace GalriTec.Common.Attributes
{
    public static class AttributeUtility
    {
        /// <summary>
        /// 检测类型是否具有指定特性
        /// </summary>
        public static bool HasAttribute<T>(this Type objectType) where T : Attribute
        {
            // Attributes inherited from base classes also count here.
            return objectType.GetCustomAttribute<T>() != null;
        }

        /// <summary>
        /// 获取类型上的特性
        /// </summary>
        public static T GetAttribute<T>(this Type objectType) where T : Attribute
        {
            return objectType.GetCustomAttribute<T>();
        }
    }
}
