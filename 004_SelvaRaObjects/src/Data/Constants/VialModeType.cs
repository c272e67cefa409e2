namespace SelvaRa.Objects.Data.Constants
{
	public enum VialModeType
	{
		/// <summary>
		/// The trailing notes tie each member to instrument mode names.
		/// </summary>
		Unknown,    // DP900 MODE_TYPE.MODE_UNKNOWN
		Online,     // DP900 MODE_TYPE.ONLINE
		Grab,       // DataPro2: MODE_TYPE.MODE_USER ; M9: MODE_TYPE.GRAB ; DP900 MODE_TYPE.GRAB
		/// <summary>
		/// MultiGrab, Autosampler and Averaged all map from the one DataPro2 MODE_AVERAVED, told
		/// apart only by their UI text, so that DataPro2 value alone cannot choose between them.
		/// </summary>
		MultiGrab,  // DataPro2: MODE_TYPE.MODE_AVERAVED ; UI "Grab_Multi_Text"
		Autosampler,// DataPro2: MODE_TYPE.MODE_AVERAVED ; UI "Grab_Autosampler_Text"; DP900 MODE_TYPE.AUTOSAMPLER
		Timed,      // DataPro2: MODE_TYPE.MODE_TIMED ; M9: MODE_TYPE.TIMED ; DP900 MODE_TYPE.TIMED
		Averaged    // DataPro2: MODE_TYPE.MODE_AVERAVED ; UI "Grab_Online_Text" ; M9: MODE_TYPE.AVERAGED ; DP900 MODE_TYPE.AVERAGED
	}
}
