/*
 * Supplies the fixed list of database upgrade scripts, listed in ascending version order. Each
 * entry pairs a script resource name with its version and a number.
 */
using SelvaRa.Library.Sql;
using System.Collections.Generic;

namespace SelvaRa.Services.Sql.Shared
{
    /// <summary>
    /// UPDATE SCRIPTS
    /// </summary>
    internal class DataPro2Scripts
    {
        public static IEnumerable<ScriptFile> UpgradeScripts
        {
            get
            {
                // A new list is built on every read, so a caller that changes the returned list
                // does not affect later reads.
                return new List<ScriptFile>
                {
                    new ScriptFile("DataProDB.upgrade_1.03.018.030.publish.sql", new System.Version("1.03.018.030"), 46924),
                    new ScriptFile("DataProDB.upgrade_1.09.004.032.publish.sql", new System.Version("1.09.004.032"), 27217),
                    new ScriptFile("DataProDB.upgrade_2.00.003.033.publish.sql", new System.Version("2.00.003.033"), 11713),
                    new ScriptFile("DataProDB.upgrade_2.00.009.034.publish.sql", new System.Version("2.00.009.034"), 1104),
                };
            }
        }
    }
}
