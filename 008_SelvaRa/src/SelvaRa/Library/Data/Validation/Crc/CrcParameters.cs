/*
 * Holds an immutable description of one CRC variant, with its bit count and bit mask derived from
 * the width once in the constructor.
 */
using System;
 
namespace SelvaRa.Library.Data.Validation.Crc
{
    public class CrcParameters
    {
        /// <summary>
        /// Each member's value is its width in bytes.
        /// </summary>
        public enum CrcSize
        {
            Crc8  = 1,
            Crc16 = 2,
            Crc32 = 4,
            Crc64 = 8
        }
 
        public CrcSize CrcBytes { get; }
        public byte CrcBits { get; }
        public UInt64 BitMask { get; }
 
        public UInt64 Polynomial { get; }
        public UInt64 InitialSeed { get; }
        public UInt64 FinalXor { get; }
 
        public bool ReflectInput { get; }
        public bool ReflectOutput { get; }
 
        public static byte CalculateCrcBits(CrcSize size)
        {
            switch (size)
            {
                case CrcSize.Crc8:  return 8;
                case CrcSize.Crc16: return 16;
                case CrcSize.Crc32: return 32;
                case CrcSize.Crc64: return 64;
                // An undefined size gives 0 bits, which the constructor turns into a zero BitMask.
                default:            return 0;
            }
        }
 
        public CrcParameters(CrcSize crcSize,
                             UInt64 polynomial, UInt64 initialSeed, UInt64 finalXor,
                             bool reverseData, bool reverseOutput)
        {
            CrcBytes = crcSize;
            CrcBits = CalculateCrcBits(crcSize);
 
            UInt64 bitMask = UInt64.MaxValue;
            // C# masks a 64-bit shift count to its low six bits, so shifting by 64 would shift by
            // 0 and give a zero mask; hence the guard. For 16 bits, MaxValue << 16 is
            // 0xFFFFFFFFFFFF0000, which complements to 0xFFFF.
            if (CrcBits < 64) { bitMask = ~(UInt64.MaxValue << CrcBits); }
            BitMask = bitMask;
 
            Polynomial = polynomial;
            InitialSeed = initialSeed;
            FinalXor = finalXor;
            ReflectInput = reverseData;
            ReflectOutput = reverseOutput;
        }
    }
}
