/*
 * Attribute holding one resource path string; with no AttributeUsage it can go on any target.
 */
using System;

namespace GalriTec.Common.Attributes
{
    public class ResourceConfigAttribute : Attribute
    {
        public string ResPath;

        public ResourceConfigAttribute(string resPath)
        {
            this.ResPath = resPath;
        }
    }
}
