/*
 * Holds one M9 run protocol from the database, together with its vials and summary entries,
 * exposed as IProtocolM9ImportRecord. Raw user ids sit beside the resolved user objects. The
 * constructor starts the vial and summary lists empty, while the user objects and
 * ExistingDbProtocolResultIds stay null until assigned.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M9.DB
{
    public class M9RunProtocol : IProtocolM9ImportRecord
    {
        public int ProtocolId { get; set; }

        public int CreatedById { get; set; }

        public int StartedById { get; set; }

        public int StoppedById { get; set; }

        public string Name { get; set; }

        public int OrigProtocolTypeId { get; set; }

        public int VialSizeId { get; set; }

        public int MeasurementModeId { get; set; }

        public DateTimeOffset? DateStarted { get; set; }

        public DateTimeOffset? DateCompleted { get; set; }

        public DateTimeOffset? DateStopped { get; set; }

        public int DataProProtocolId { get; set; }

        public int DataProUserId { get; set; }

        public int Crc16 { get; set; }

        public int UserId { get; set; }

        public List<IVialM9ImportRecord> VialRecords { get; set; }

        public List<IProtocolSummaryM9ImportRecord> SummaryData { get; set; }

       #region IProtocolM9ImportRecord 

        public IUserM9ImportRecord CreatedByUser { get; set; }

        public IUserM9ImportRecord StartedByUser { get; set; }

        public IUserM9ImportRecord StoppedByUser { get; set; }

        /// <summary>
        /// A ProtocolType value kept separate from the raw OrigProtocolTypeId; nothing in this
        /// class derives one from the other.
        /// </summary>
        public ProtocolType ProtocolTypeId { get; set; }

        /// <summary>
        /// Throws InvalidOperationException when DateStarted is null. Otherwise it passes the
        /// start's clock time, without its offset, to ToUnixTimeSeconds.
        /// </summary>
        public long ImportKey => DateStarted.Value.DateTime.ToUnixTimeSeconds();

        public List<int> ExistingDbProtocolResultIds { get; set; }
       #endregion

        public M9RunProtocol()
        {
            VialRecords = new List<IVialM9ImportRecord>();
            SummaryData = new List<IProtocolSummaryM9ImportRecord>();
        }
    }
}
