/*
 * Reads custom attributes attached to an enum value's member, returning all matches or the first
 * one, or null when there is none.
 */
namespace SelvaRa.Library.Extensions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public static class AttributeExtensions
    {
        public static IEnumerable<T> GetAllAttributesOfType<T>(this Enum enumVal)
            where T : Attribute
        {
            // A value without its own named member, such as an undefined number, has an empty
            // member array, so the index throws.
            return enumVal.GetType().GetMember(enumVal.ToString())[0].GetCustomAttributes(typeof(T), false)
                .Select(x => (T) x);
        }

        public static T GetAttributeOfType<T>(this Enum enumVal)
            where T : Attribute
        {
            var attributes = enumVal.GetAllAttributesOfType<T>();
            return attributes.Count() > 0 ? attributes.FirstOrDefault() : null;
        }
    }
}
