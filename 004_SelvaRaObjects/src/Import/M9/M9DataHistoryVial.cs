/*
 * Groups the M9 data history readings for one vial. SampleRecords holds the individual rows, and
 * the other properties keep the run's start and end times and its settings, such as reagent flow
 * rates, flush time, ICR and conductivity compensation.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Converters;
using SelvaRa.Objects.Import.Extensions;
using Newtonsoft.Json;

namespace SelvaRa.Objects.Import.M9
{
    public class M9DataHistoryVial : IImportRecord
    {
        #region Constructors

        public M9DataHistoryVial()
        {
            SampleRecords = new List<M9DataHistoryRecord>();
        }

        #endregion

        #region Properties

        public List<M9DataHistoryRecord> SampleRecords { get; set; }
        public DateTimeOffset? StartedDate { get; set; }
        public DateTimeOffset? CompletedDate { get; set; }
        /// <summary>
        /// Requires StartedDate, and a null value throws InvalidOperationException. The key comes
        /// from the DateTime part without its offset.
        /// </summary>
        public long ImportKey => StartedDate.Value.DateTime.ToUnixTimeSeconds();
        public decimal? AcidFlowRate { get; set; }
        public decimal? OxidizerFlowRate { get; set; }
        public int FlushTime { get; set; }
        public bool ICR { get; set; }
        public string CondCompensation { get; set; }
        public decimal? LinearCoefficient { get; set; }
        public decimal? RefTemp { get; set; }
        public decimal? MaxPercDiff { get; set; }
        public string SampleName { get; set; }

        #endregion
    }
}
