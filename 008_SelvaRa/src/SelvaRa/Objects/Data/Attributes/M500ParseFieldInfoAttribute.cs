using System;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Enumeration attribute implementation to provide parse information
    /// for the fields associated to an enumeration.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class M500ParseFieldInfoAttribute : Attribute
    {
        #region Constructor/Destructor

        /// <summary>
        /// Constructor
        /// <param name="isMultiField"> Indicates whether or not this enumeration value has multiple fields </param>
        /// <param name="hasAuxData"> Indicates whether or not this enumeration value has Aux data associated with it </param>
        /// </summary>
        public M500ParseFieldInfoAttribute(bool isMultiField, bool hasAuxData = false)
        {
            IsMultiField = isMultiField;
            HasAuxData = hasAuxData;
        }
        #endregion Constructor/Destructor

        #region Properties

        /// <summary>
        /// Set only in the constructor.
        /// </summary>
        public bool IsMultiField { get; private set; }

        public bool HasAuxData { get; private set; }

        #endregion  Properties
    }
}
