namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Contains a well known set of 32 bit CRC algorithms.
	/// </summary>
	public enum Crc32Algorithm
	{
		/// <summary>
		/// The numbers only select a factory case, they are not parameters.
		/// </summary>
		Crc32 = 0,
		BZip2,
		Mpeg2,
		Posix
	}
}
