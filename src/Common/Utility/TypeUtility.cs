using System;
using System.Collections.Generic;
using System.Linq;

namespace GalriTec.Common.Utility
{
    public static class TypeUtility
    {
        /// <summary>
        /// Found subclasses by base type; an assembly does not change while the game runs.
        /// </summary>
        private static readonly Dictionary<Type, List<Type>> SubclassTypes = new Dictionary<Type, List<Type>>();

        /// <summary>
        /// The concrete (non-abstract, non-generic) classes deriving from T, directly or not, that
        /// are declared in T's own assembly. A new list is returned each time.
        /// </summary>
        public static List<Type> GetSubclassTypes<T>()
        {
            var baseType = typeof(T);
            if (!SubclassTypes.TryGetValue(baseType, out var types))
            {
                types = baseType.Assembly.GetTypes()
                    .Where(type => type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters
                                   && type != baseType && baseType.IsAssignableFrom(type))
                    .ToList();
                SubclassTypes.Add(baseType, types);
            }

            return new List<Type>(types);
        }
    }
}
