/*
 * Holds the data, error and protocol records gathered from one CP import.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.CP
{
    public class CPImportContainer
    {
        public List<CPDataHistoryRecord> DataHistoryRecords { get; set; }
        public List<CPErrorHistoryRecord> ErrorRecords { get; set; }
        public List<CPProtocolRecord> ProtocolRecords { get; set; }

        /// <summary>
        /// All three lists start empty rather than null, so parsers can add to them straight away.
        /// </summary>
        public CPImportContainer()
        {
            DataHistoryRecords = new List<CPDataHistoryRecord>();
            ErrorRecords = new List<CPErrorHistoryRecord>();
            ProtocolRecords = new List<CPProtocolRecord>();
        }
    }
}
