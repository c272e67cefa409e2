/*
 * Attaches an image name to an enum field; AttributeExtensions.ImageName reads it back for
 * M9CalculationType values and returns an empty string when the field has none.
 */
using System;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Used to decorate enums
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CalculationInfoAttribute : Attribute
    {
        public CalculationInfoAttribute(string imageName)
        {
            ImageName = imageName;
        }

        public string ImageName { get; }
    }
}
