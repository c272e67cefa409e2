/*
 * Attaches a read-only format string to an enum field, set once through the constructor and
 * exposed through Format.
 */
using System;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Used to decorate enums
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class FormatStringAttribute : Attribute
    {
        public FormatStringAttribute(string format)
        {
            Format = format;
        }

        public string Format { get; }
    }
}
