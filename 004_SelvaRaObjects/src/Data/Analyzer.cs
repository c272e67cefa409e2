/*
 * Models one analyzer together with every set of records tied to it. The type is stored as an int
 * id and also exposed as an enum through AnalyzerTypeEnum. GetHistoryAtEvent reads the history
 * collection to find the entry in force at a given moment. The key is the single AnalyzerId, and
 * the object counts as new while that id is 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using  SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Data
{
    public class Analyzer : ObjectBase, ICrcRecord
    {
        /// <summary>
        /// Every navigation collection starts as an empty set, so a new analyzer can be enumerated
        /// or added to without null checks.
        /// </summary>
        public Analyzer()
        {
            DeviceAudits = new HashSet<DeviceAudit>();
            DeviceErrorHistories = new HashSet<DeviceErrorHistory>();
            ProtocolResults = new HashSet<ProtocolResult>();
            AnalyzerHistories = new HashSet<AnalyzerHistory>();
            VialResults = new HashSet<VialResult>();
            UserAccessLevelItems = new HashSet<UserAccessLevelItem>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AnalyzerId };
        }

        public override bool IsNew => AnalyzerId == 0;

        public int AnalyzerId { get; set; }
        public string SerialNumber { get; set; }
        public int AnalyzerTypeId { get; set; }
        public string AnalyzerName { get; set; }
        public string IpAddress { get; set; }
        public bool AutoImportEnabled { get; set; }
        public bool Verified { get; set; }
        public int? Crc { get; set; }

        public virtual AnalyzerType AnalyzerType { get; set; }
        public virtual ICollection<DeviceAudit> DeviceAudits { get; set; }
        public virtual ICollection<DeviceErrorHistory> DeviceErrorHistories { get; set; }
        public virtual ICollection<ProtocolResult> ProtocolResults { get; set; }
        public virtual ICollection<AnalyzerHistory> AnalyzerHistories { get; set; }
        public virtual ICollection<VialResult> VialResults { get; set; }
        public virtual ICollection<UserAccessLevelItem> UserAccessLevelItems { get; set; }

        /// <summary>
        /// Sorts the entries newest first and takes the first one dated at or before timestamp,
        /// which is the latest entry in force. With entries at t1 &lt; t2 and a timestamp between
        /// them, the t1 entry is returned. Null comes back when the set is empty or every entry is
        /// later.
        /// </summary>
        public AnalyzerHistory GetHistoryAtEvent(DateTimeOffset timestamp)
        {
            return AnalyzerHistories.OrderByDescending(p => p.AsOfDate).FirstOrDefault(p => p.AsOfDate <= timestamp);
        }

        public Constants.AnalyzerType AnalyzerTypeEnum
        {
            // This is a plain cast, so an id with no matching enum member still converts without
            // error.
            get => (Constants.AnalyzerType)AnalyzerTypeId;
            set => AnalyzerTypeId = (int) value;
        }
       
    }
}
