/*
 * Lookup of sample kinds by ID and description, linked to the run vials and vials that use each
 * kind; both sets start empty.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class SampleType
    {
        public SampleType()
        {
            this.RunVials = new HashSet<RunVial>();
            this.Vials = new HashSet<Vial>();
        }

        public int SampleType_ID { get; set; }

        public string Description { get; set; }

        public virtual ICollection<RunVial> RunVials { get; set; }

        public virtual ICollection<Vial> Vials { get; set; }
    }
}
