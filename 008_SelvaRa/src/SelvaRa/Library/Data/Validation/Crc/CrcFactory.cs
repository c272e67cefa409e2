 
/*
 * Maps each named CRC variant of the 8-, 16-, 32- and 64-bit enumerations to a fixed CrcParameters
 * set and wraps it in a new CrcCalculator. Each overload fixes the width first, then a switch
 * picks polynomial, initial seed, final XOR and the two reflection flags, in the order the
 * CrcParameters constructor takes them. An enum value with no case makes the overload return null
 * instead of throwing, so callers must check the result. Every call builds a fresh calculator;
 * nothing is cached or shared between calls.
 */
namespace SelvaRa.Library.Data.Validation.Crc
{
    public static class CrcFactory
    {
        public static CrcCalculator CreateCrc(Crc8Algorithm algorithm)
        {
            // The width is the same for every case in this overload, so it is set once before the
            // switch and each case only supplies the remaining values.
            var crcSize = CrcParameters.CrcSize.Crc8;
            CrcParameters crcParams = null;
 
            switch (algorithm)
            {
                case Crc8Algorithm.Crc8:
                    crcParams = new CrcParameters(crcSize, 0x0007, 0x00, 0x00, false, false);
                    break;
                // Any other value, such as an integer cast to the enum with no matching member,
                // returns null before a calculator is built.
                default: return null;
            }
 
            // Reached only after a case has assigned crcParams, so the calculator is never built
            // from null here.
            return new CrcCalculator(crcParams);
        }
 
        public static CrcCalculator CreateCrc(Crc16Algorithm algorithm)
        {
            var crcSize = CrcParameters.CrcSize.Crc16;
            CrcParameters crcParams = null;
 
            switch (algorithm)
            {
                case Crc16Algorithm.CCITT:
                    crcParams = new CrcParameters(crcSize, 0x1021, 0xFFFF, 0x0000, false, false);
                    break;
                // Same polynomial as CCITT with seed 0x0000 instead of 0xFFFF; the two cases
                // differ only in the starting register value.
                case Crc16Algorithm.XModem:
                    crcParams = new CrcParameters(crcSize, 0x1021, 0x0000, 0x0000, false, false);
                    break;
                case Crc16Algorithm.A:
                    crcParams = new CrcParameters(crcSize, 0x1021, 0xC6C6, 0x0000, true, true);
                    break;
                // Kermit matches XModem except that both reflection flags are true.
                case Crc16Algorithm.Kermit:
                    crcParams = new CrcParameters(crcSize, 0x1021, 0x0000, 0x0000, true, true);
                    break;
                case Crc16Algorithm.Usb:
                    crcParams = new CrcParameters(crcSize, 0x8005, 0xFFFF, 0xFFFF, true, true);
                    break;
                // Modbus matches Usb except that its final XOR is 0x0000 rather than 0xFFFF.
                case Crc16Algorithm.Modbus:
                    crcParams = new CrcParameters(crcSize, 0x8005, 0xFFFF, 0x0000, true, true);
                    break;
                case Crc16Algorithm.X25:
                    crcParams = new CrcParameters(crcSize, 0x1021, 0xFFFF, 0xFFFF, true, true);
                    break;
                default: return null;
            }
 
            return new CrcCalculator(crcParams);
        }
 
        public static CrcCalculator CreateCrc(Crc32Algorithm algorithm)
        {
            var crcSize = CrcParameters.CrcSize.Crc32;
            CrcParameters crcParams = null;
 
            switch (algorithm)
            {
                case Crc32Algorithm.BZip2:
                    crcParams = new CrcParameters(crcSize, 0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, false, false);
                    break;
                // Same polynomial, seed and final XOR as BZip2; only the two reflection flags
                // differ.
                case Crc32Algorithm.Crc32:
                    crcParams = new CrcParameters(crcSize, 0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, true, true);
                    break;
                case Crc32Algorithm.Mpeg2:
                    crcParams = new CrcParameters(crcSize, 0x04C11DB7, 0xFFFFFFFF, 0x00000000, false, false);
                    break;
                case Crc32Algorithm.Posix:
                    crcParams = new CrcParameters(crcSize, 0x04C11DB7, 0x00000000, 0xFFFFFFFF, false, false);
                    break;
                default: return null;
            }
 
            return new CrcCalculator(crcParams);
        }
 
        public static CrcCalculator CreateCrc(Crc64Algorithm algorithm)
        {
            var crcSize = CrcParameters.CrcSize.Crc64;
            CrcParameters crcParams = null;
 
            switch (algorithm)
            {
                case Crc64Algorithm.Crc64:
                    crcParams = new CrcParameters(crcSize, 0x42F0E1EBA9EA3693, 0x0000000000000000, 0x0000000000000000, false, false);
                    break;
                case Crc64Algorithm.GO_ISO:
                    crcParams = new CrcParameters(crcSize, 0x000000000000001B, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, true, true);
                    break;
                case Crc64Algorithm.WE:
                    crcParams = new CrcParameters(crcSize, 0x42F0E1EBA9EA3693, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, false, false);
                    break;
                // XZ repeats the WE values with both reflection flags set.
                case Crc64Algorithm.XZ:
                    crcParams = new CrcParameters(crcSize, 0x42F0E1EBA9EA3693, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, true, true);
                    break;
                default: return null;
            }
 
            return new CrcCalculator(crcParams);
        }
    }
}
