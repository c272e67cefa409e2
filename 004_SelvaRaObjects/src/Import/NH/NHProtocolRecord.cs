/*
 * One NH protocol result that carries its own analyzer metadata, lot number, timestamp and pass
 * flag, and stores its summaries in the DP900Summary type. The constructor starts the summary list
 * empty.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.DP900;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.NH
{
    public class NHProtocolRecord : IImportRecord
    {
        #region Constructors

        public NHProtocolRecord()
        {
            SummaryData = new List<DP900Summary>();
        }

        #endregion

        #region Properties

        public string Name { get; set; }
        public ProtocolType ProtocolTypeId { get; set; }
        public string AnalyzerDescription { get; set; }
        public string FirmwareVersion { get; set; }
        public string AnalyzerSerialNumber { get; set; }
        public string Location { get; set; }
        public string LotNumber { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public bool? Passed { get; set; }
        public List<DP900Summary> SummaryData { get; set; }
        /// <summary>
        /// Requires TimeStamp, and a null value throws InvalidOperationException. Only the DateTime
        /// part, without its offset, is converted.
        /// </summary>
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();

        #endregion
    }
}
