/*
 * Attribute allowed only on fields, such as enum members, that stores one entity path string for
 * later lookup.
 */
using System;

namespace SelvaRa.Objects.Data.Search.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyInfoAttribute : Attribute
    {
        public string EntityPath { get; private set; }

        public PropertyInfoAttribute(string entityPath)
        {
            EntityPath = entityPath;
        }
    }
}
