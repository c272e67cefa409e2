namespace SelvaRa.Library.Data.Validation.Crc
{
    using global::System.Runtime.CompilerServices;

    /// <summary>
    /// Class to perform CRC calculations
    ///</summary> 
    public class CrcCalculator
    {
        #region Properties
        private CrcParameters _parameters;
        private CrcTable _lookupTable;
        #endregion Properties

        /// <summary>
        /// Constructor to initialize the CRC calculator
        /// </summary>
        /// <param name="parameters">Parameters defining the intended variant of the CRC algorithm</param>
        public CrcCalculator(CrcParameters parameters)
        {
            _parameters = parameters;
            // The table is built reflected exactly when the input is reflected, so input bytes
            // never need reflecting at run time.
            _lookupTable = new CrcTable(parameters, parameters.ReflectInput);
        }

        /// <summary>
        /// Get the crc size.
        /// </summary>
        public byte CrcSizeInBytes
        {
            get
            {
                return (byte) _parameters.CrcBytes;
            }
        }

        /// <summary>
        /// Calculate the final CRC value for a block of data
        /// </summary>
        public ulong Calculate(byte[] data, int startIndex, int length)
        {
            ulong lastCrc = CalculatePartial(data, startIndex, length);
            return FinalizeCrc(lastCrc);
        }

        public ulong Calculate(byte[] data)
        {
            return Calculate(data, 0, data.Length);
        }

        /// <summary>
        /// Returns the running CRC without finalizing, so it can be chained through the seed
        /// argument. A null seed starts from InitialSeed.
        /// </summary>
        public ulong CalculatePartial(byte[] data, int startIndex, int length, ulong? seed = null)
        {
            ulong crc = seed ?? InitialSeed;
            for (int i = startIndex; i < (startIndex + length); i++)
            {
                byte c = data[i];
                crc = CalculateNext(c, crc);
            }

            return crc;
        }

        public ulong CalculatePartial(byte[] data, ulong? seed = null)
        {
            return CalculatePartial(data, 0, data.Length, seed);
        }

        /// <summary>
        /// Calculate the next step in a CRC calculation with the next byte of data
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ulong CalculateNext(byte input, ulong? lastCrc = null)
        {
            // if initial value null, initialize
            ulong crc = lastCrc ?? InitialSeed;

            // If required, reflect the input byte
            input = _lookupTable.IsReflected != _parameters.ReflectInput ? ReflectByte(input) : input;

            // Use the lookup table to finish the calculation based on value from the previous step
            if (_lookupTable.IsReflected)
            {
                // In a reflected table the low byte leaves first and the CRC shifts right.
                byte tableIndex = (byte) ((crc & 0xFF) ^ input);
                crc = (crc >> 8) ^ _lookupTable[tableIndex];
            }
            else
            {
                // Otherwise the top byte is used. For a 16-bit CRC that is crc >> 8, then the CRC
                // shifts left.
                byte tableIndex = (byte) ((crc >> (_parameters.CrcBits - 8)) & 0xFF ^ input);
                crc = (crc << 8) ^ _lookupTable[tableIndex];
            }

            // Mask off only relevant bits for current crc size
            return crc & _parameters.BitMask;
        }

        public ulong CalculateNext(byte[] input, int offset, int length, ulong? lastCrc = null)
        {
            for (int i = offset; i < offset + length; i++)
            {
                lastCrc = CalculateNext(input[i], lastCrc);
            }

            // With zero length, the raw parameter seed is returned unreflected.
            return lastCrc ?? _parameters.InitialSeed;
        }
        /// <summary>
        /// Finalize the CRC calculation if required by the CRC algorithm
        /// </summary>
        public ulong FinalizeCrc(ulong lastCrc)
        {
            // Reflects the output only when the table orientation differs from ReflectOutput, then
            // applies FinalXor and masks to width.
            ulong finalValue = _lookupTable.IsReflected != _parameters.ReflectOutput ? ReflectValue(lastCrc, _parameters.CrcBits) : lastCrc;
            finalValue = finalValue ^ _parameters.FinalXor;
            return finalValue & _parameters.BitMask;
        }

        /// <summary>
        /// The seed is given in reflected form when the table is reflected, to match the
        /// right-shifting update.
        /// </summary>
        public ulong InitialSeed
        {
            get
            {
                return _lookupTable.IsReflected ? ReflectValue(_parameters.InitialSeed, _parameters.CrcBits) : _parameters.InitialSeed;
            }
        }

        /// <summary>
        /// Mirrors the low `bits` bits. For example, with 8 bits 0x01 becomes 0x80. Higher bits are
        /// dropped.
        /// </summary>
        private static ulong ReflectValue(ulong value, byte bits)
        {
            ulong result = 0;
            for (byte bit = 0; bit < bits; bit++)
            {
                if ((value & ((ulong)1 << bit)) != 0)
                    result = result | (ulong)((ulong)1 << (bits - 1 - bit));
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static byte ReflectByte(byte value)
        {
            return (byte) (ReflectValue(value, 8) & 0xFF);
        }

        // Internal class that holds the precalculated lookup table of CRC values
        private class CrcTable
        {
            /// <summary>
            /// Holds one entry for each possible byte value, 256 in all.
            /// </summary>
            private readonly ulong[] _crcLookupTable = new ulong[256];

            public CrcTable(CrcParameters parameters, bool reflectTable)
            {
                IsReflected = reflectTable;

                // topBit is the most significant bit of the CRC width, for example 0x8000 for 16
                // bits.
                ulong topBit = (ulong)1 << (parameters.CrcBits - 1);
                for (int i = 0; i < 256; i++)
                {
                    _crcLookupTable[i] = CalculateTableValue((byte)(i & 0xFF), parameters, topBit) & parameters.BitMask;
                }
            }

            public ulong this[int i]
            {
                get
                {
                    return _crcLookupTable[i];
                }
            }

            public bool IsReflected { get; }

            /// <summary>
            /// A reflected table is built by reflecting the index, running the normal shift-left
            /// division, and then reflecting the result back.
            /// </summary>
            private ulong CalculateTableValue(byte tableIndex, CrcParameters parameters, ulong topBit)
            {
                ulong value = tableIndex;
                byte bits = parameters.CrcBits;

                if (IsReflected)
                {
                    value = ReflectByte(tableIndex);
                }
                // Lines the byte up under the top of the register before the 8 division steps. The
                // CRC width must be at least 8.
                value <<= (bits - 8);

                for (int j = 0; j < 8; j++)
                {
                    if ((value & topBit) != 0)
                    {
                        // The polynomial is XORed in when the top bit shifts out. Higher bits are
                        // masked off by the caller.
                        value = (value << 1) ^ parameters.Polynomial;
                    }
                    else
                    {
                        value <<= 1;
                    }
                }

                if (IsReflected)
                {
                    value = ReflectValue(value, bits);
                }

                return value;
            }
        }
    }
}
