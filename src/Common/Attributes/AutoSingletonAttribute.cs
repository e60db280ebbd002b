/*
 * Marks a singleton class so its Instance creates the object on first access.
 */
using System;

namespace GalriTec.Common.Attributes
{
    /// <summary>
    /// 自动单例特性
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoSingletonAttribute : Attribute
    {
        public AutoSingletonAttribute() { }
    }
}
