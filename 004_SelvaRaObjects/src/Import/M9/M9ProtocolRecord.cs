/*
 * One M9 protocol run with its vial records and summary lines, both starting as empty lists. ETA,
 * IsTurbo and the started, completed and stopped dates describe the run's timing.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9
{
    public class M9ProtocolRecord : IImportRecord
    {
        #region Constructors

        public M9ProtocolRecord()
        {
            VialRecords = new List<M9VialRecord>();
            // A list of pairs keeps summary lines in order and allows repeated keys, which a
            // dictionary would not.
            SummaryData = new List<KeyValuePair<string, string>>();
        }

        #endregion

        #region Properties

        public ProtocolType ProtocolTypeId { get; set; }
        public string Name { get; set; }
        public TimeSpan? ETA { get; set; }
        public bool IsTurbo { get; set; }
        public DateTimeOffset? StartedDate { get; set; }
        public DateTimeOffset? CompletedDate { get; set; }
        public DateTimeOffset? StoppedDate { get; set; }
        public List<M9VialRecord> VialRecords { get; set; }
        public List<KeyValuePair<string, string>> SummaryData { get; set; }
        /// <summary>
        /// Requires StartedDate; a null value throws InvalidOperationException.
        /// </summary>
        public long ImportKey => StartedDate.Value.DateTime.ToUnixTimeSeconds();

        #endregion
    }
}
