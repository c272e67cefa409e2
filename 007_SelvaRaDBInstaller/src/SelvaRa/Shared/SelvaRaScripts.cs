using SelvaRa.Library.Sql;
using System;
using System.Collections.Generic;

namespace SelvaRa.Shared
{
    /// <summary>
    /// Container for the SelvaRa Script Files.
    /// </summary>
    public class SelvaRaScripts
    {
        public static readonly Version MinUpgradeVersion = new Version("0.40.0.0");
        /// <summary>
        /// Equal to the version of the last upgrade script in the list.
        /// </summary>
        public static readonly Version MinSoftUpgradeVersion = new Version("1.0.9.0");

        /// <summary>
        /// Script to install the current version of SelvaRa.
        /// </summary>
        public static ScriptFile InstallScriptFile => new ScriptFile("SelvaRaDB_Create.sql", new Version("1.1.5.0"), 30484);

        /// <summary>
        /// Update scripts for upgrading a SelvaRa database.
        /// </summary>
        public static IEnumerable<ScriptFile> UpgradeScripts => new List<ScriptFile>()
        {
            new ScriptFile("SelvaRaDB_Update_v00.45.000.sql", new Version("0.45.0.0"), 42850),
            new ScriptFile("SelvaRaDB_Update_v01.00.009.sql", new Version("1.0.9.0"), 62858),
        };
    }
}
