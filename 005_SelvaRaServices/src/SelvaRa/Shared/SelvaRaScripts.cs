/*
 * Holds fixed version thresholds and descriptors for one SQL create script and two SQL update
 * scripts. Both script properties build new objects on every read, and the update list is in
 * ascending version order.
 */
using SelvaRa.Library.Sql;
using System;
using System.Collections.Generic;

namespace SelvaRa.Shared
{
    public class SelvaRaScripts
    {
        public static readonly Version MinUpgradeVersion = new Version("0.40.0.0");

        /// <summary>
        /// This equals the version of the last update script.
        /// </summary>
        public static readonly Version MinSoftUpgradeVersion = new Version("1.0.9.0");

        public static ScriptFile InstallScriptFile => new ScriptFile("SelvaRaDB_Create.sql", new Version("1.1.5.0"), 30484);

        public static IEnumerable<ScriptFile> UpgradeScripts => new List<ScriptFile>()
            {
                new ScriptFile("SelvaRaDB_Update_v00.45.000.sql", new Version("0.45.0.0"), 42850),
                new ScriptFile("SelvaRaDB_Update_v01.00.009.sql", new Version("1.0.9.0"), 62858)
            }; 
    }
}
