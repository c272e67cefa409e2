/*
 * Stores a saved measurement method: repetition and rejection counts, reagent and flow settings,
 * which quantities to measure, flush time, sample details and conductivity algorithm settings. The
 * creator and last editor are kept as IDs and also as two User navigations.
 */
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;
using System;

namespace SelvaRa.Objects.DataPro
{
    public class Method
    {
        public int Method_ID { get; set; }

        public string Description { get; set; }

        public Nullable<short> NumberOfRepititions { get; set; }

        public Nullable<short> NumberOfRejections { get; set; }

        public Nullable<short> Turbo { get; set; }

        public Nullable<short> Icr { get; set; }

        public Nullable<short> AutoReagent { get; set; }

        public Nullable<decimal> AcidFlowRate { get; set; }

        public Nullable<decimal> OxidFlowRate { get; set; }

        public Nullable<bool> MeasureToc { get; set; }

        public Nullable<bool> MeasureConductivity { get; set; }

        public System.DateTime LastUpdatedDate { get; set; }

        public Nullable<int> LastUpdatedBy { get; set; }

        public Nullable<int> FlushTime { get; set; }

        public string SampleName { get; set; }

        public Nullable<short> SampleType { get; set; }

        public Nullable<System.DateTime> CreatedDate { get; set; }

        public Nullable<int> CreatedBy { get; set; }

        /// <summary>
        /// FavoriteRank, CondAlgorithm and CondLinearCoefficient are not nullable, so a new method
        /// holds 0 for each until they are set.
        /// </summary>
        public int FavoriteRank { get; set; }

        public int CondAlgorithm { get; set; }

        public decimal CondLinearCoefficient { get; set; }

        /// <summary>
        /// User and User1 both point at User and pair with the Methods and Methods1 collections
        /// there; nothing in this class says which one follows CreatedBy and which follows
        /// LastUpdatedBy.
        /// </summary>
        public virtual User User { get; set; }

        public virtual User User1 { get; set; }

    }

}
