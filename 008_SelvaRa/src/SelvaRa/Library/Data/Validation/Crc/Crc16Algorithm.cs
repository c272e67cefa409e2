namespace SelvaRa.Library.Data.Validation.Crc
{
    /// <summary>
    ///     Supported CRC-16 algorithms
    /// </summary>
    public enum Crc16Algorithm
    {
        /// <summary>
        /// This member is 0, the default, so an unset Crc16Algorithm field means A.
        /// </summary>
        A,

        /// <summary>The CCITT (X25) CRC-16 polynomial</summary>
        CCITT,

        /// <summary>The Kermit CRC-16 polynomial</summary>
        Kermit,

        /// <summary>The USB CRC-16 polynomial</summary>
        Usb,

        /// <summary>The MODBUS CRC-16 polynomial</summary>
        Modbus,

        /// <summary>The XModem CRC-16 polynomial</summary>
        XModem,

        /// <summary>The X25 (CCITT) CRC-16 polynomial</summary>
        X25
    }
}
