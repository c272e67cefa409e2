namespace SelvaRa.Library
{
    /// <summary>
    /// Fixed texts shown in place of a value.
    /// </summary>
    public static class KnownFormat
    {
        /// <summary>
        /// Shown where a value is missing.
        /// </summary>
        public const string DoubleDash = "--";
    }
}
