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
        /// M500FieldType names these isRequired (the field takes one column per rep) and
        /// isToMapLocally (three aux columns follow); the second defaults to false.
        /// </summary>
        public M500ParseFieldInfoAttribute(bool isRequired, bool isToMapLocally = false)
        {
            IsMultiField = isRequired;
            HasAuxData = isToMapLocally;
        }

        #endregion

        public bool IsMultiField { get; private set; }

        public bool HasAuxData { get; private set; }
    }
}
