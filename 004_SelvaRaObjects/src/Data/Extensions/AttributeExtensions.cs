/*
 * Reads enum-field attributes back as strings: the image name from CalculationInfoAttribute for M9
 * calculation types, and the text of DescriptionAttribute for report column types. Both return an
 * empty string when the field has no such attribute, rather than null.
 */
using System.ComponentModel;
using SelvaRa.Library.Extensions;
using SelvaRa.Objects.Data.Attributes;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data.Extensions
{
    public static class AttributeExtensions
    {
        public static string ImageName(this M9CalculationType enumValue)
        {
            var attribute = enumValue.GetAttributeOfType<CalculationInfoAttribute>();

            return attribute == null ? "" : attribute.ImageName;
        }

        public static string Description(this SampleReportColumnType enumValue)
        {
            var attribute = enumValue.GetAttributeOfType<DescriptionAttribute>();

            return attribute == null ? "" : attribute.Description;
        }
    }
}
