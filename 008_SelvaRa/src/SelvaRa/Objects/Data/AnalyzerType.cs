/*
 * Entity for an analyzer type: an integer key, a description and the analyzers of that type, held
 * in a set that starts empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
	public class AnalyzerType : ObjectBase
	{
		public AnalyzerType()
		{
			Analyzers = new HashSet<Analyzer>();
		}

		public override object[] GetKeyValues()
		{
			return new object[] { AnalyzerTypeId };
		}

		public override bool IsNew { get { return this.AnalyzerTypeId == 0; } }

		public int AnalyzerTypeId { get; set; }
		public string Description { get; set; }
        public virtual ICollection<Analyzer> Analyzers { get; set; }
	}
}
