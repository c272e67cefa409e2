/*
 * Settable protocol record for import. It holds numeric ids, a name, nullable start, completion
 * and stop times, and Crc16, alongside lists of nested vial and summary records and user records
 * for the creator, starter and stopper. ImportKey stays read-only through IImportRecord, and
 * ExistingDbProtocolResultIds comes from IProtocolImportRecord. Both the int OrigProtocolTypeId
 * and the ProtocolType-typed ProtocolTypeId are present.
 */
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.M9;
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M9
{
    public interface IProtocolM9ImportRecord : IProtocolImportRecord, IImportRecord
    {
        int ProtocolId { get; set; }
        int CreatedById { get; set; }
        int StartedById { get; set; }
        int StoppedById { get; set; }
        string Name { get; set; }
        int OrigProtocolTypeId { get; set; }
        int VialSizeId { get; set; }
        int MeasurementModeId { get; set; }
        DateTimeOffset? DateStarted { get; set; }
        DateTimeOffset? DateCompleted { get; set; }
        DateTimeOffset? DateStopped { get; set; }
        int DataProProtocolId { get; set; }
        int DataProUserId { get; set; }
        int Crc16 { get; set; }

        List<IVialM9ImportRecord> VialRecords { get; set; }
        List<IProtocolSummaryM9ImportRecord> SummaryData { get; set; }
        IUserM9ImportRecord CreatedByUser { get; set; }
        IUserM9ImportRecord StartedByUser { get; set; }
        IUserM9ImportRecord StoppedByUser { get; set; }

        ProtocolType ProtocolTypeId { get; set; }
    }
}
