namespace SelvaRa.Library.Data.Validation.Crc
{
    /// <summary>
    ///     Supported CRC-64 algorithms
    /// </summary>
    public enum Crc64Algorithm
    {
        /// <summary>The CRC-64 polynomial</summary>
        Crc64,

        /// <summary>The GO-ISO CRC-64 polynomial</summary>
        GO_ISO,

        /// <summary>The WE CRC-64 polynomial</summary>
        WE,

        /// <summary>The XZ CRC-64 polynomial</summary>
        XZ
    }
}
