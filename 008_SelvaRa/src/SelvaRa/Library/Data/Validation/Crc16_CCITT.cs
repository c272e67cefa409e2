/*
 * Computes a CRC-16-CCITT over a stream one byte at a time, using a single shared CrcCalculator
 * from the factory that Calculator also exposes.
 */
using SelvaRa.Library.Data.Validation.Crc;
using System.IO;

namespace SelvaRa.Library.Data.Validation
{
    // CRC-16-CCITT
    public static class Crc16_CCITT
    {
        private static CrcCalculator _crc = CrcFactory.CreateCrc(Crc16Algorithm.CCITT);

        public static CrcCalculator Calculator => _crc;

        public static ushort CalculateFileCrc(Stream stream)
        {
            ushort lastCrc = (ushort) _crc.InitialSeed;

            // Reads from the current position to the end, so the stream must support Position and
            // Length.
            while (stream.Position < stream.Length)
            {
                lastCrc = (ushort) _crc.CalculateNext((byte) stream.ReadByte(), lastCrc);
            }

            _crc.FinalizeCrc(lastCrc);

            return lastCrc;
        }
    }
}
