/*
 * Groups the calculated results of one test in a run under a test name, a calculation name and a
 * byte-sized calculation type; its lines are kept in SystemResultItems, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.DataPro
{
    public class SystemResult
    {
        public SystemResult()
        {
            this.SystemResultItems = new HashSet<SystemResultItem>();
        }

        public int SystemResult_ID { get; set; }

        public Nullable<int> RunProtocol_ID { get; set; }

        public string TestName { get; set; }

        public string CalculationName { get; set; }

        public Nullable<byte> CalculationType { get; set; }

        public virtual RunProtocol RunProtocol { get; set; }

        public virtual ICollection<SystemResultItem> SystemResultItems { get; set; }
    }
}
