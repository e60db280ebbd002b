using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace GalriTec.Common.Utility
{
    /// <summary>
    /// A named identifier, such as the key of a saved entry. There is one ID per name while it is
    /// allocated, and two IDs of the same name are equal, so an ID read back from a save file
    /// matches the one its owner allocated. It converts to and from its name as text, which lets
    /// it be a JSON dictionary key.
    /// </summary>
    [TypeConverter(typeof(IDConverter))]
    public sealed class ID : IEquatable<ID>
    {
        /// <summary>
        /// The allocated IDs by name.
        /// </summary>
        private static readonly Dictionary<string, ID> AllocatedIds = new Dictionary<string, ID>();

        private readonly string _name;

        private ID(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The ID of that name; the same object each time until it is recycled.
        /// </summary>
        public static ID AllocConst(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (!AllocatedIds.TryGetValue(name, out var id))
            {
                id = new ID(name);
                AllocatedIds.Add(name, id);
            }

            return id;
        }

        /// <summary>
        /// Frees the name; a later AllocConst of it makes a new ID, still equal to the old one.
        /// </summary>
        public static void Recycle(ID id)
        {
            if (id != null && AllocatedIds.TryGetValue(id._name, out var allocated) && ReferenceEquals(allocated, id))
            {
                AllocatedIds.Remove(id._name);
            }
        }

        public bool Equals(ID other)
        {
            return other is object && _name == other._name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ID);
        }

        public override int GetHashCode()
        {
            return _name.GetHashCode();
        }

        public override string ToString()
        {
            return _name;
        }
    }

    /// <summary>
    /// Converts an ID to its name and a name back to its allocated ID.
    /// </summary>
    public sealed class IDConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string name)
            {
                return ID.AllocConst(name);
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ID id)
            {
                return id.ToString();
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
