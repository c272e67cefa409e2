/*
 * Describes a sample type that vial results point to. Unlike the report classes, it has no Crc
 * column and does not implement ICrcRecord, and VialResults starts as an empty set.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    public class SampleType : ObjectBase
    {
        public SampleType()
        {
            VialResults = new HashSet<VialResult>();
        }

        public override object[] GetKeyValues()
        {
            return new object[] { SampleTypeId };
        }

        public override bool IsNew
        {
            get { return SampleTypeId == 0; }
        }
        public int SampleTypeId { get; set; }
        public string Description { get; set; }

        public virtual ICollection<VialResult> VialResults { get; set; }
    }
}
