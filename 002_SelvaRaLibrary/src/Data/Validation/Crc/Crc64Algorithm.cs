namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Contains a well known set of 64 bit CRC algorithms.
	/// </summary>
	public enum Crc64Algorithm
	{
		/// <summary>
		/// Each name maps to parameters only in CrcFactory.
		/// </summary>
		Crc64 = 0,
		GO_ISO,
		WE,
		XZ
	}
}
