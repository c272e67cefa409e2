namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Provides a set of parameters for setting up the CRC Calculator and lookup table.
	/// Includes things like the bit size of the CRC, the polynomial to use, initial register value and more.
	/// </summary>
	public class CrcParameters
	{
		/// <summary>
		/// Values are the width in bytes; CalculateCrcBits turns them into bits.
		/// </summary>
		public enum CrcSize
		{
			Crc8 = 1,
			Crc16 = 2,
			Crc32 = 4,
			Crc64 = 8
		}

		/// <summary>
		/// Calculates the CRC bit size from an enum of the size in bytes.
		/// </summary>
		/// <param name="size">Size of the CRC in bytes.</param>
		/// <returns>The number of bits considered in the CRC.</returns>
		public static byte CalculateCrcBits(CrcSize size)
		{
			switch (size)
			{
				case CrcSize.Crc8:
					return 8;
				case CrcSize.Crc16:
					return 16;
				case CrcSize.Crc32:
					return 32;
				case CrcSize.Crc64:
					return 64;
				// A value outside the enum gives zero bits, and nothing downstream works with
				// that.
				default:
					return 0;
			}
		}

		/// <summary>
		/// Create a set of parameters for the CRC calculator.
		/// </summary>
		/// <param name="crcSize">The size of the CRC in bytes</param>
		/// <param name="polynomial">The polynomial to use in the CRC calculation.</param>
		/// <param name="initialSeed">The initial seed or CRC register value.</param>
		/// <param name="finalXor">Pass a non-zero value in to XOR with the result before returning the data.</param>
		/// <param name="reverseData">Pass true if the data should be reflected before being input to the CRC calculator.</param>
		/// <param name="reverseOutput">Pass true if the data should be reflected before being output from the CRC calculator.</param>
		public CrcParameters(CrcSize crcSize, ulong polynomial, ulong initialSeed, ulong finalXor, bool reverseData, bool reverseOutput)
		{
			CrcBytes = crcSize;
			CrcBits = CalculateCrcBits(crcSize);
			
			// A 64-bit CRC keeps the full mask because shifting a ulong by 64 would wrap to a
			// shift of 0.
			ulong bitMask = 0xFFFFFFFFFFFFFFFF;
			if (CrcBits < 64)
			{
				// Example: 16 bits gives ~(all ones << 16) = 0xFFFF.
				bitMask = ~(0xFFFFFFFFFFFFFFFF << CrcBits);
			}

			BitMask = bitMask;
			Polynomial = polynomial;
			InitialSeed = initialSeed;
			FinalXor = finalXor;
			ReflectInput = reverseData;
			ReflectOutput = reverseOutput;
		}

		/// <summary>
		/// Gets the size of the CRC in bytes.
		/// </summary>
		public CrcSize CrcBytes { get; }

		/// <summary>
		/// Gets the number of bits that the CRC should be calculated across.
		/// </summary>
		public byte CrcBits { get; }

		/// <summary>
		/// Gets a bitmask which indicates which bits of the CRC should be considered.
		/// </summary>
		public ulong BitMask { get; }

		/// <summary>
		/// Gets the polynomial used when calculating the CRC.
		/// </summary>
		public ulong Polynomial { get; }

		/// <summary>
		/// Gets the initial seed value when calculating the CRC.
		/// </summary>
		public ulong InitialSeed { get; }

		/// <summary>
		/// Gets the value to "XOR" with the CRC before returning the final value.
		/// </summary>
		public ulong FinalXor { get; }

		/// <summary>
		/// Gets a value indicating whether the data should be reflected before being input to the CRC calculator.
		/// </summary>
		public bool ReflectInput { get; }

		/// <summary>
		/// Gets a value indicating whether the data should be reflected before being output from the CRC calculator.
		/// </summary>
		public bool ReflectOutput { get; }
	}
}
