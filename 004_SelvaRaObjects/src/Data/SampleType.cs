/*
 * Lookup entity for a sample type, keyed by an int id with a description, plus the vial results of
 * that type.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class SampleType : ObjectBase
    {
        public SampleType()
        {
            // Starts VialResults empty instead of null, so adding to it needs no null check.
            VialResults = new HashSet<VialResult>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { SampleTypeId };
        }
        public override bool IsNew => SampleTypeId == 0;
        public int SampleTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<VialResult> VialResults { get; set; }
    }
}
