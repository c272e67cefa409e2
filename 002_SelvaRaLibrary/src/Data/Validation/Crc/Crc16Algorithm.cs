namespace SelvaRa.Library.Data.Validation.Crc
{
	/// <summary>
	/// Contains a well known set of 16 bit CRC algorithms.
	/// </summary>
	public enum Crc16Algorithm
	{
		/// <summary>
		/// New values belong at the end so existing numbers stay the same.
		/// </summary>
		A = 0,
		CCITT,
		Kermit,
		Usb,
		Modbus,
		XModem,
		X25
	}
}
