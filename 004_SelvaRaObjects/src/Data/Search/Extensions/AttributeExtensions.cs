/*
 * Reads the entity path stored on an enum value's PropertyInfoAttribute, giving null when the
 * lookup finds no such attribute.
 */
using System;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Data.Search.Attributes;

namespace SelvaRa.Objects.Data.Search.Extensions
{
    public static class AttributeExtensions
    {
        public static string EntityPath(this Enum enumValue)
        {
            var attribute = enumValue.GetAttributeOfType<PropertyInfoAttribute>();
            return attribute?.EntityPath;
        }
    }
}
