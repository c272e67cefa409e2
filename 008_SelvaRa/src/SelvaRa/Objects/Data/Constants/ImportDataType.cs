/*
 * Flag set of the data kinds to import.
 */
namespace SelvaRa.Objects.Data.Constants
{
    using System;

    [Flags]
    public enum ImportDataType
    {
        None = 0,
        Data_History = 1 << 0,
        Calibration_History = 1 << 1,
        Verification_History = 1 << 2,
        Validation_History = 1 << 3,
        Error_History = 1 << 4,
        Audit_Trail = 1 << 5,
        Signatures = 1 << 6,
        IButton_History = 1 << 7,
        /// <summary>
        /// All is its own bit (256), not the OR of the other flags, which would be 255.
        /// </summary>
        All = 1 << 8
    }
}
