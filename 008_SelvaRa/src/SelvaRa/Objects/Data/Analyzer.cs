/*
 * Entity for one analyzer row. It holds an integer key, serial number, type, name, network
 * address, import and verification flags and a nullable Crc value. Its navigation properties lead
 * to its type and to the audit, error, result, history, vial and access records that reference it.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
	public class Analyzer : ObjectBase, ICrcRecord
	{
		public Analyzer()
		{
			// Every navigation collection starts as an empty set, so a new instance can take
			// related records without null checks.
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

		/// <summary>
		/// An instance counts as new while its key is still 0, the default before one is assigned.
		/// </summary>
		public override bool IsNew { get { return this.AnalyzerId == 0; } }

		public int AnalyzerId { get; set; }
		public string SerialNumber { get; set; }
		public int AnalyzerTypeId { get; set; }
		public string AnalyzerName { get; set; }
		public string IpAddress { get; set; }
		public bool AutoImportEnabled { get; set; }
		public bool Verified { get; set; }
		public Nullable<int> Crc { get; set; }

        public virtual AnalyzerType AnalyzerType { get; set; }
        public virtual ICollection<DeviceAudit> DeviceAudits { get; set; }
        public virtual ICollection<DeviceErrorHistory> DeviceErrorHistories { get; set; }
        public virtual ICollection<ProtocolResult> ProtocolResults { get; set; }
        public virtual ICollection<AnalyzerHistory> AnalyzerHistories { get; set; }
        public virtual ICollection<VialResult> VialResults { get; set; }
        public virtual ICollection<UserAccessLevelItem> UserAccessLevelItems { get; set; }
	}
}
