/*
 * Keeps a named, saved stack layout whose ordering is held in a single string, plus creator and
 * last editor IDs and dates with two matching User navigations.
 */
using System;

namespace SelvaRa.Objects.DataPro
{
    public class SavedStackProtocol
    {
        public int SavedStackProtocol_ID { get; set; }

        public string Name { get; set; }

        public string Order { get; set; }

        public Nullable<int> CreatedBy { get; set; }

        public Nullable<System.DateTime> CreatedOn { get; set; }

        public Nullable<int> LastUpdatedBy { get; set; }

        public Nullable<System.DateTime> LastUpdatedDate { get; set; }

        public virtual User User { get; set; }

        public virtual User User1 { get; set; }
    }
}
