using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.FHRL
{
    /// <summary>
    /// Holds calibration-history data while a file is imported.
    /// </summary>
    public class FHRLCalHistory
    {
        public List<string> HeaderIds { get; set; }

        public string AnalyzerDescription { get; set; }

        public string SerialNumber { get; set; }

        public string Location { get; set; }

        public DateTimeOffset? CreatedDate { get; set; }

        public List<FHRLProtocolRecord> ProtocolRecords { get; set; }

        public FHRLCalHistory()
        {
            HeaderIds = new List<string>();

            ProtocolRecords = new List<FHRLProtocolRecord>();
        }

        /// <summary>
        /// Clears the header ids and protocol records; the other fields stay as they are.
        /// </summary>
        public void Clear()
        {
            HeaderIds.Clear();
            ProtocolRecords.Clear();
        }
    }
}
