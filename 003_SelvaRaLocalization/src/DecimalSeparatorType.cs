namespace SelvaRa.Localization
{
    /// <summary>
    /// Decimal separator type.
    /// </summary>
    public enum DecimalSeparatorType
    {
        /// <summary>
        /// Values start at 1, so a default-initialized field holds 0, which names no member.
        /// </summary>
        Default = 1,
        Period = 2,
        Comma = 3,
    }
}
