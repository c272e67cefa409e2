using System.Runtime.CompilerServices;

namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// This is based on the CRC++ lib.
	/// </summary>
	public class CrcCalculator
	{
		// Private CrcTable class for keeeping track of the CRC lookup table based on the parameters provided. This class is responsible for
		// calculating CRCs for each potential 256 byte value given a set of parameters. It also keeps track if
		// the table was CRCed using reflection in which case when trying to CRC a byte, no reflection should be needed.
		private class CrcTable
		{
			/// <summary>
			/// Precomputes the CRC of each single byte value so the update costs one table lookup
			/// per byte.
			/// </summary>
			public CrcTable(CrcParameters parameters, bool reflectTable)
			{
				IsReflected = reflectTable;

				// Example: for a 16-bit CRC, topBit is 0x8000, the bit tested before each shift.
				ulong topBit = ((ulong)0x01) << (parameters.CrcBits - 1);
				for (int i = 0; i < 256; i++)
				{
					// Set the CRC value for the index 'i'.
					_crcLookupTable[i] = (CalculateTableValue((byte)(i & 0xFF), parameters, topBit) & parameters.BitMask);
				}
			}

			public ulong this[int i] => _crcLookupTable[i];

			public bool IsReflected { get; }

			/// <summary>
			/// Long division of one byte by the polynomial, eight bit steps, in the table's bit
			/// order.
			/// </summary>
			private ulong CalculateTableValue(byte tableIndex, CrcParameters parameters, ulong topBit)
			{
				ulong currentVal = tableIndex;
				byte crcBits = parameters.CrcBits;

				if (IsReflected)
					currentVal = ReflectByte(tableIndex);

				// Move the tableIndex to the 'top' so we can work on the 'high' bits of the CRC first.
				currentVal <<= (crcBits - 8);

				// loop over all bits, and add to the lookup table
				for (int bitCount = 0; bitCount < 8; bitCount++)
				{
					// See if we have to perform a polynomial division for this bit.
					if ((currentVal & topBit) != 0)
					{
						currentVal = (currentVal << 1) ^ parameters.Polynomial;
					}
					else
					{
						currentVal <<= 1;
					}
				}

				// A reflected table stores reversed entries so the update can shift right and
				// index by the low byte.
				if (IsReflected)
					currentVal = ReflectValue(currentVal, crcBits);

				return currentVal;
			}

			// Lookup table for this set of parameters.
			private readonly ulong[] _crcLookupTable = new ulong[256];
		}

		/// <summary>
		/// The table is built once here, so the parameters must not change after construction.
		/// </summary>
		private CrcParameters _parameters;
		private CrcTable _lookupTable;

		public CrcCalculator(CrcParameters parameters)
		{
			_parameters = parameters;

			// Set up lookup table now
			_lookupTable = new CrcTable(parameters, parameters.ReflectInput);
		}

		/// <summary>
		/// The size of the CRC in bytes.
		/// </summary>
		public byte CrcSizeInBytes => (byte) _parameters.CrcBytes;

		/// <summary>
		/// Calculates the CRC for a data buffer given a specific location and length.
		/// </summary>
		/// <param name="data">An array containing the data to be calculated through.</param>
		/// <param name="startIndex">The index in the data array to start checksumming.</param>
		/// <param name="length">The length of the data to checksum.</param>
		/// <returns>The calculated checksum value.</returns>
		public ulong Calculate(byte[] data, int startIndex, int length)
		{
			// The partial result is finalized once, after all bytes; finalizing twice would apply
			// the reflection and final XOR again.
			var crc = CalculatePartial(data, startIndex, length);
			return FinalizeCrc(crc);
		}

		/// <summary>
		/// Calculates the CRC for a data buffer.
		/// </summary>
		/// <param name="data">An array containing the data to be calculated through.</param>
		/// <returns>The calculated checksum value.</returns>
		public ulong Calculate(byte[] data)
		{
			return Calculate(data, 0, data.Length);
		}

		/// <summary>
		/// Calculates a partial CRC for a data buffer which will require further processing.
		/// </summary>
		/// <param name="data">The data to calculate partially through</param>
		/// <param name="startIndex">The index in the data array to start checksumming.</param>
		/// <param name="length">The length of the data to checksum.</param>
		/// <param name="seed">The seed value to start with.</param>
		/// <returns>The cumulative checksum.</returns>
		public ulong CalculatePartial(byte[] data, int startIndex, int length, ulong? seed = null)
		{
			ulong crc = seed ?? InitialSeed;
			for (int i = startIndex; i < startIndex + length; i++)
			{
				var input = data[i];
				crc = CalculateNext(input, crc);
			}

			return crc;
		}

		/// <summary>
		/// Calculates a partial CRC for a data buffer which will require further processing.
		/// </summary>
		/// <param name="data">The data to calculate partially through</param>
		/// <param name="seed">The seed value to start with.</param>
		/// <returns>The cumulative checksum.</returns>
		public ulong CalculatePartial(byte[] data, ulong? seed = null)
		{
			return CalculatePartial(data, 0, data.Length, seed);
		}

		/// <summary>
		/// Calculates the next CRC in a chain given an input byte and the previous CRC result.
		/// </summary>
		/// <param name="input">The byte to calculate the CRC for.</param>
		/// <param name="lastCrc">The previous CRC value. Should be null when CRCing the first byte.</param>
		/// <returns>The cumulative checksum.</returns>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ulong CalculateNext(byte input, ulong? lastCrc = null)
		{
			ulong crc = lastCrc ?? InitialSeed;
			// Bytes are reversed here only when the table orientation differs from ReflectInput,
			// which never happens through the constructor.
			var inputByte = (_lookupTable.IsReflected != _parameters.ReflectInput) ? ReflectByte(input) : input;
			if (_lookupTable.IsReflected)
			{
				// This algorithm is more optimal for byte by byte modification.
				// Any time this is done, the reflected bit has to be considered.
				var index = (byte) ((crc & 0xff) ^ inputByte); // if table is reflected, current CRC is reversed
				// Reflected form: the register's low byte meets the input and the register shifts
				// right.
				crc = (crc >> 8) ^ _lookupTable[index];
			}
			else
			{
				// Take the input byte and XOR with the 'top' bits of the lastCrc.
				var index = (byte) (((crc >> (_parameters.CrcBits - 8)) & 0xff) ^ inputByte);
				// Normal form: the register's top byte meets the input; bits shifted above CrcBits
				// are removed by the mask below.
				crc = (crc << 8) ^ _lookupTable[index];
			}

			return crc & _parameters.BitMask;
		}

		/// <summary>
		/// Calculates the next CRC in a chain given an input buffer and a previous CRC result.
		/// </summary>
		/// <param name="input">The array of bytes to calculate the CRC for.</param>
		/// <param name="offset">The index of the input buffer at which to start calculating.</param>
		/// <param name="length">The length of the input buffer.</param>
		/// <param name="lastCrc">The previous CRC value. Should be null when CRCing the first byte.</param>
		/// <returns>The cumulative checksum.</returns>
		public ulong CalculateNext(byte[] input, int offset, int length, ulong? lastCrc = null)
		{
			for (int i = offset; i < (offset + length); i++)
			{
				lastCrc = CalculateNext(input[i], lastCrc);
			}

			return lastCrc ?? _parameters.InitialSeed;
		}

		/// <summary>
		/// Performs any final processing on the provided CRC value. For example, if any reflection is required
		/// for the output data, it will be performed. The parameters FinalXor will also be performed.
		/// </summary>
		/// <param name="lastCrc">The CRC value to finalize.</param>
		/// <returns>The final output CRC value.</returns>
		public ulong FinalizeCrc(ulong lastCrc)
		{
			// Reflect the CRC for the input.
			var currentCrc = ((_lookupTable.IsReflected != _parameters.ReflectOutput) ? ReflectValue(lastCrc, _parameters.CrcBits) : lastCrc) ^ _parameters.FinalXor;
			return currentCrc & _parameters.BitMask;
		}

		/// <summary>
		/// Gets the initial seed for the CRC calculator.
		/// It may require reflection if performing an "Up" CRC.
		/// </summary>
		public ulong InitialSeed
		{
			get
			{
				if (!_lookupTable.IsReflected)
					return _parameters.InitialSeed;

				return ReflectValue(_parameters.InitialSeed, _parameters.CrcBits);
			}
		}

		/// <summary>
		/// "Reflects" or reverses the bits of a provided value.
		/// </summary>
		/// <param name="value">The value to reflect.</param>
		/// <param name="bits">The number of bits in that value.</param>
		/// <returns></returns>
		private static ulong ReflectValue(ulong value, byte bits)
		{
			ulong reflectedValue = 0;

			for (byte i = 0; i < bits; i++)
			{
				// Check to see if the i'th bit is set
				if ((value & ((ulong)0x01 << i)) != 0)
				{
					// We need to reflect the bit.
					reflectedValue |= (ulong)0x01 << ((bits - 1) - i);
				}
			}

			return reflectedValue;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		private static byte ReflectByte(byte value)
		{
			// A byte is just a value with 8 bits so...
			return (byte)(ReflectValue(value, 8) & 0xff);
		}
	}
}
