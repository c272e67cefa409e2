/*
 * Holds one ordered line of a system result: a description, its result as text and a short result
 * type code; the link back to the result is nullable.
 */
using System;

namespace SelvaRa.Objects.DataPro
{
    public class SystemResultItem
    {
        public long SystemResultItem_ID { get; set; }

        public Nullable<int> SystemResult_ID { get; set; }

        public Nullable<short> OrderNumber { get; set; }

        public string Description { get; set; }

        public string Result { get; set; }

        public Nullable<short> ResultType { get; set; }

        public virtual SystemResult SystemResult { get; set; }
    }
}
