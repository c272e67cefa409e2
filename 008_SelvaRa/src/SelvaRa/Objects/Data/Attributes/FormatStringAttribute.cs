/*
 * Attaches a fixed format string to a field. The value is set once in the constructor and read
 * back through reflection.
 */
using System;

namespace SelvaRa.Objects.Data.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class FormatStringAttribute : Attribute
    {
        #region Constructor

        public FormatStringAttribute(string format)
        {
            Format = format;
        }

        #endregion Constructor

        #region Properties

        public string Format { get; }

        #endregion Properties
    }
}
