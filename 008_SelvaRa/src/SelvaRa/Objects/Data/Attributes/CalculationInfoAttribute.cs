using System;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Enumeration attribute implementation to allow for specifying icon for
    /// the calculation field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class CalculationInfoAttribute : Attribute
    {
        /// <summary>
        /// The image name is stored as given, with no check that such an image exists.
        /// </summary>
        public CalculationInfoAttribute(string imageName)
        {
            ImageName = imageName;
        }

        public string ImageName { get; }
    }
}
