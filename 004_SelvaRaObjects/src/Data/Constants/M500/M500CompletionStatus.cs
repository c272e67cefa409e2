namespace SelvaRa.Objects.Data.Constants.M500
{
    /// <summary>
    /// The results completion status of an M500/M5000 result
    /// </summary>
    public enum M500CompletionStatus
    {
        /// <summary>
        /// Implicit values from 0, so Completed is also the default.
        /// </summary>
        Completed,
        Applied,
        Rejected,
        Canceled
    }
}
