namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Provides instances of CrcCalculator based on common CRC algorithms.
	/// </summary>
	public static class CrcFactory
	{
		/// <summary>
		/// Creates an instance of CrcCalculator based on a widely used 8 bit CRC.
		/// </summary>
		/// <param name="algorithm">The 8 bit CRC algorithm to use.</param>
		/// <returns>An instance of CrcCalculator suitable for CRCing data.</returns>
		public static CrcCalculator CreateCrc(Crc8Algorithm algorithm)
		{
			// Returns null for any value this switch does not handle, so callers must check the
			// result.
			var size = CrcParameters.CrcSize.Crc8;
			CrcParameters parameters = null;
			switch (algorithm)
			{
				case Crc8Algorithm.Crc8:
					// Polynomial 0x07, zero seed, no reflection and no final XOR.
					parameters = new CrcParameters(size, 0x07, 0, 0, false, false);
					break;
				default:
					// Not a valid CRC.
					break;
			}

			if (parameters == null)
				return null;

			var calc = new CrcCalculator(parameters);
			return calc;
		}

		/// <summary>
		/// Creates an instance of CrcCalculator based on a widely used 16 bit CRC.
		/// </summary>
		/// <param name="algorithm">The 16 bit CRC algorithm to use.</param>
		/// <returns>An instance of CrcCalculator suitable for CRCing data.</returns>
		public static CrcCalculator CreateCrc(Crc16Algorithm algorithm)
		{
			var size = CrcParameters.CrcSize.Crc16;
			CrcParameters parameters = null;
			switch (algorithm)
			{
				// The CCITT and XModem cases share polynomial 0x1021 and differ only in the seed.
				case Crc16Algorithm.CCITT:
					parameters = new CrcParameters(size, 0x1021, 0xFFFF, 0x0, false, false);
					break;
				case Crc16Algorithm.XModem:
					parameters = new CrcParameters(size, 0x1021, 0x0, 0x0, false, false);
					break;
				case Crc16Algorithm.A:
					// The 0xC6C6 seed is given unreflected; InitialSeed reverses it for the
					// reflected table.
					parameters = new CrcParameters(size, 0x1021, 0xC6C6, 0x0, true, true);
					break;
				case Crc16Algorithm.Kermit:
					parameters = new CrcParameters(size, 0x1021, 0x0, 0x0, true, true);
					break;
				case Crc16Algorithm.Usb:
					// Usb and Modbus differ only in the final XOR.
					parameters = new CrcParameters(size, 0x8005, 0xFFFF, 0xFFFF, true, true);
					break;
				case Crc16Algorithm.Modbus:
					parameters = new CrcParameters(size, 0x8005, 0xFFFF, 0x0, true, true);
					break;
				case Crc16Algorithm.X25:
					parameters = new CrcParameters(size, 0x1021, 0xFFFF, 0xFFFF, true, true);
					break;
				default:
					// Not a valid CRC.
					break;
			}

			if (parameters == null)
				return null;

			var calc = new CrcCalculator(parameters);
			return calc;
		}

		/// <summary>
		/// Creates an instance of CrcCalculator based on a widely used 32 bit CRC.
		/// </summary>
		/// <param name="algorithm">The 32 bit CRC algorithm to use.</param>
		/// <returns>An instance of CrcCalculator suitable for CRCing data.</returns>
		public static CrcCalculator CreateCrc(Crc32Algorithm algorithm)
		{
			var size = CrcParameters.CrcSize.Crc32;
			CrcParameters parameters = null;
			switch (algorithm)
			{
				// BZip2 and Crc32 share all values except reflection.
				case Crc32Algorithm.BZip2:
					parameters = new CrcParameters(size, 0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, false, false);
					break;
				case Crc32Algorithm.Crc32:
					parameters = new CrcParameters(size, 0x04C11DB7, 0xFFFFFFFF, 0xFFFFFFFF, true, true);
					break;
				case Crc32Algorithm.Mpeg2:
					parameters = new CrcParameters(size, 0x04C11DB7, 0xFFFFFFFF, 0x0, false, false);
					break;
				case Crc32Algorithm.Posix:
					// Posix starts from zero but inverts the result at the end.
					parameters = new CrcParameters(size, 0x04C11DB7, 0x0, 0xFFFFFFFF, false, false);
					break;
				default:
					// Not a valid CRC.
					break;
			}

			if (parameters == null)
				return null;

			var calc = new CrcCalculator(parameters);
			return calc;
		}

		/// <summary>
		/// Creates an instance of CrcCalculator based on a widely used 64 bit CRC.
		/// </summary>
		/// <param name="algorithm">The 64 bit CRC algorithm to use.</param>
		/// <returns>An instance of CrcCalculator suitable for CRCing data.</returns>
		public static CrcCalculator CreateCrc(Crc64Algorithm algorithm)
		{
			var size = CrcParameters.CrcSize.Crc64;
			CrcParameters parameters = null;
			switch (algorithm)
			{
				case Crc64Algorithm.Crc64:
					// A 64-bit polynomial needs the full-width mask, which CrcParameters handles
					// separately.
					parameters = new CrcParameters(size, 0x42F0E1EBA9EA3693, 0x0, 0x0, false, false);
					break;
				case Crc64Algorithm.GO_ISO:
					// Polynomial 0x1B with reflection on and both seed and final XOR all ones.
					parameters = new CrcParameters(size, 0x1B, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, true, true);
					break;
				case Crc64Algorithm.WE:
					parameters = new CrcParameters(size, 0x42F0E1EBA9EA3693, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, false, false);
					break;
				case Crc64Algorithm.XZ:
					parameters = new CrcParameters(size, 0x42F0E1EBA9EA3693, 0xFFFFFFFFFFFFFFFF, 0xFFFFFFFFFFFFFFFF, true, true);
					break;
				default:
					// Not a valid CRC.
					break;
			}

			if (parameters == null)
				return null;

			var calc = new CrcCalculator(parameters);
			return calc;
		}
	}
}
