using System;

namespace GalriTec.Common.Attributes
{
    /// <summary>
    /// Marks a base class whose concrete subclasses are looked up at run time (see
    /// TypeUtility.GetSubclassTypes), so they need no list of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SubclassRegisterAttribute : Attribute
    {
        public Type BaseType;

        public SubclassRegisterAttribute(Type baseType)
        {
            this.BaseType = baseType;
        }
    }
}
