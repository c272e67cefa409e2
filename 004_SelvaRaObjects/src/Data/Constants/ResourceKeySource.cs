namespace SelvaRa.Objects.Data.Constants
{
    /// <summary>
    /// The type of a language resource
    /// </summary>
    public enum ResourceKeySource
    {
        /// <summary>
        /// Implicit values from 0, so reordering the members renumbers them.
        /// </summary>
        DSE,
        DP2,
        M9,
        Lib,
        M500,
        DP900
    }
}
