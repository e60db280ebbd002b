// Stand-in for Sirenix.OdinInspector's attributes, written for this game; not Odin's code.
using System;

namespace Sirenix.OdinInspector
{
    /// <summary>
    /// Shows a method as an inspector button.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ButtonAttribute : Attribute
    {
        public ButtonAttribute()
        {
        }

        /// <summary>
        /// Ignores the name, which in Odin labels the button.
        /// </summary>
        public ButtonAttribute(string name)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class ShowInInspectorAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true, Inherited = true)]
    public sealed class TitleAttribute : Attribute
    {
        /// <summary>
        /// Ignores the title, which Odin draws as a header.
        /// </summary>
        public TitleAttribute(string title)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class EnumToggleButtonsAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class HideLabelAttribute : Attribute
    {
    }
}
