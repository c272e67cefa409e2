namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Contains a well known set of 8 bit CRC algorithms.
	/// </summary>
	public enum Crc8Algorithm
	{
		/// <summary>
		/// Values are stored in order, so do not renumber them.
		/// </summary>
		Crc8 = 0
	}
}
