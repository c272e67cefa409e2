/*
 * Holds one row of database identity data, keyed by a short id: app and schema version strings, an
 * archive flag with an optional archive time, and a last-updated time.
 */
using System;

namespace SelvaRa.Objects.Data
{
    public class DBInfo : ObjectBase
    {
        public override object[] GetKeyValues()
        {
            return new object[] { DBInfo_ID };
        }

        /// <summary>
        /// Key 0 means the row has not been given an id yet, so it counts as new.
        /// </summary>
        public override bool IsNew => DBInfo_ID == 0;

        public short DBInfo_ID { get; set; }
        public string AppVersion { get; set; }
        public string SchemaVersion { get; set; }
        public bool IsArchive { get; set; }
        public DateTimeOffset? ArchiveTimestamp { get; set; }
        public DateTimeOffset LastUpdated { get; set; }
    }
}
