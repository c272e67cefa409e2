namespace SelvaRa.Library.Data.Validation.Crc
{
    /// <summary>
    ///     Supported CRC-32 algorithms
    /// </summary>
    public enum Crc32Algorithm
    {
        /// <summary>CRC-32</summary>
        Crc32,

        /// <summary>CRC-32 BZip2</summary>
        BZip2,

        /// <summary>CRC-32 MPEG-2</summary>
        Mpeg2,

        /// <summary>CRC-32 POSIX</summary>
        Posix
    }
}
