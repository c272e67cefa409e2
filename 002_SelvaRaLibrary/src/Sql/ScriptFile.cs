using System;

namespace SelvaRa.Library.Sql
{
	/// <summary>
	/// A SQL script that sqlcmd runs: its file name in the scripts folder and the schema version it
	/// brings the database to.
	/// </summary>
	public class ScriptFile
	{
		public ScriptFile(string fileName, Version version, int checksum)
		{
			FileName = fileName;
			Version = version;
			Checksum = checksum;
		}

		public string FileName { get; }
		public Version Version { get; }

		/// <summary>
		/// The number listed beside the script, kept as given; nothing compares it with the file.
		/// </summary>
		public int Checksum { get; }
	}
}
