/*
 * A lookup row that pairs a type id with a description and the analyzers that use it.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class AnalyzerType : ObjectBase
    {
        public AnalyzerType()
        {
            // The collection starts empty so it is never null on a new instance.
            Analyzers = new HashSet<Analyzer>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { AnalyzerTypeId };
        }

        public override bool IsNew => AnalyzerTypeId == 0;

        public int AnalyzerTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<Analyzer> Analyzers { get; set; }
    }
}
