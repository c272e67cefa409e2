/*
 * Computes a 16-bit CRC one byte at a time. Each byte goes through a 16-entry lookup table as two
 * 4-bit halves, low nibble first. The array, offset and stream overloads loop over their input and
 * chain the running value through the single-byte overload. A checksum can therefore be built over
 * several calls by passing the previous result back in as the start value. The static constructor
 * fills the table before any method runs.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace SelvaRa.Library
{
    public class Crc16
    {
        public static UInt16 Calculate(UInt16 oldCrc, Byte[] inArray, UInt32 arrayLength)
        {
            var crc16 = oldCrc;

            // arrayLength may be shorter than inArray so that only a prefix is checksummed. A
            // larger value runs past the end and throws IndexOutOfRangeException.
            for (var i = 0; i < arrayLength; i++)
            {
                var value = inArray[i];
                crc16 = Calculate(crc16, value);
            }

            return crc16;
        }
        /// <summary>
        /// Covers inArray[offset] through inArray[offset + length - 1]. For example, offset 2 and
        /// length 3 covers indexes 2, 3 and 4.
        /// </summary>
        public static UInt16 Calculate(Byte[] inArray, Int32 offset, Int32 length, UInt16 oldCrc = 0)
        {
            var crc16 = oldCrc;

            for (var i = offset; i < (offset + length); i++)
            {
                var value = inArray[i];
                crc16 = Calculate(crc16, value);
            }

            return crc16;
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static UInt16 Calculate(UInt16 oldCrc, Byte value)
        {
            var crc16 = oldCrc;

            // q is the table entry for the nibble shifted out of the low end. The other 12 bits
            // move down four places, then q and the entry for the data's low nibble are folded in.
            var q = _crc16Table[crc16 & 0xf];
            crc16 = (UInt16)((crc16 >> 4) & 0xfff);
            crc16 = (UInt16)(crc16 ^ q ^ _crc16Table[value & 0xf]);

            // The same step is repeated for the high nibble of value, so each byte costs two table
            // lookups.
            q = _crc16Table[crc16 & 0xf];
            crc16 = (UInt16)((crc16 >> 4) & 0xfff);
            crc16 = (UInt16)(crc16 ^ q ^ _crc16Table[(value >> 4) & 0xf]);

            return crc16;
        }

        /// <summary>
        /// Starts from 0 and reads from the stream's current position to its end, which leaves
        /// Position at Length. The Position &lt; Length check keeps ReadByte from returning -1.
        /// </summary>
        public static UInt16 Calculate(FileStream stream)
        {
            UInt16 crc = 0;

            while (stream.Position < stream.Length)
            {
                crc = Calculate(crc, (Byte)stream.ReadByte());
            }

            return crc;
        }

        static Crc16()
        {
            _crc16Table = new UInt16[16];

            _crc16Table[0] = 0x0000;
            _crc16Table[1] = 0xcc01;
            _crc16Table[2] = 0xd801;
            _crc16Table[3] = 0x1400;
            _crc16Table[4] = 0xf001;
            _crc16Table[5] = 0x3c00;
            _crc16Table[6] = 0x2800;
            _crc16Table[7] = 0xe401;
            _crc16Table[8] = 0xa001;
            _crc16Table[9] = 0x6c00;
            _crc16Table[10] = 0x7800;
            _crc16Table[11] = 0xb401;
            _crc16Table[12] = 0x5000;
            _crc16Table[13] = 0x9c01;
            _crc16Table[14] = 0x8801;
            _crc16Table[15] = 0x4400;
        }
        private static UInt16[] _crc16Table;
    }
}
