/*
 * Copies a component onto a game object: a new component of the same runtime type is added, then
 * its members are copied by reflection. For a Transform, the object's existing one is returned
 * instead of a new one.
 */
using System;
using System.Reflection;
using UnityEngine;

namespace GalriTec.Common.Utility
{
    public static class GameObjectExtension
    {
        public static Component AddComponentCopy(this GameObject go, Component comp)
        {
            Type type = comp.GetType();
            // A game object already has its single Transform, so none is added and nothing is
            // copied into it.
            if (! type.IsEquivalentTo(typeof(Transform)))
            {
                Component newComp = go.AddComponent(type);
                CopyComponentTo(comp, newComp);
                return newComp;
            }
            else
            {
                return go.transform;
            }
            
        }
        public static void CopyComponentTo(this Component comp, Component copyComp) 
        {
            Type type = comp.GetType();
            // DeclaredOnly limits the copy to members declared on the runtime type itself, so
            // inherited properties and fields are not copied.
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            PropertyInfo[] properties = type.GetProperties(flags);
            foreach (var info in properties)
            {
                if (info.CanWrite)
                {
                    try
                    {
                        // Setter exceptions are swallowed, so a property that throws keeps its
                        // current value on the copy.
                        info.SetValue(copyComp, info.GetValue(comp, null), null);
                    }
                    catch {}
                }
            }
            FieldInfo[] fields = type.GetFields(flags);
            foreach (var info in fields)
            {
                // Field writes are not guarded: copyComp must be of the same type or a subtype, or
                // SetValue throws.
                info.SetValue(copyComp, info.GetValue(comp));
            }
        }
    }
}
