namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// The type of Protocol
    /// </summary>
    public enum ProtocolType
    {
        /// <summary>
        /// Unknown type, used as null value
        /// </summary>
        None,
        /// <summary>
        /// Pharmacopeia test run; its pass or fail is kept in ProtocolResultExt.Passed.
        /// </summary>
        HV_Pharma,
        /// <summary>
        /// User protocol.
        /// </summary>
        User = 4,

        /// <summary>
        /// Verification protocol.
        /// </summary>
        Verification,

        /// <summary>
        /// Validation protocol.
        /// </summary>
        Validation,

        /// <summary>
        /// Calibration protocol
        /// </summary>
        Calibration
    }
}
