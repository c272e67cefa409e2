using System;

namespace SelvaRa.Objects.Data.Attributes
{
    /// <summary>
    /// Applies only to fields, so it is read from enum members or fields by reflection rather than
    /// from classes or properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class M500ParseFieldInfoAttribute : Attribute
    {
        #region Constructor

        /// <summary>
        /// hasAuxData defaults to false, so existing single-argument usages keep that meaning.
        /// </summary>
        public M500ParseFieldInfoAttribute(bool isMultiField, bool hasAuxData = false)
        {
            IsMultiField = isMultiField;
            HasAuxData = hasAuxData;
        }

        #endregion

        public bool IsMultiField { get; private set; }

        public bool HasAuxData { get; private set; }
    }
}
