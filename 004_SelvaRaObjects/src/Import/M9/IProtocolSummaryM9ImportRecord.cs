/*
 * Settable protocol summary entry holding its own id, a ProtocolId, a TagId, a nullable entry
 * date, three string values and Crc16.
 */
using System;

namespace SelvaRa.Objects.Import.M9
{
    public interface IProtocolSummaryM9ImportRecord
    {
        int ProtocolSummaryId { get; set; }
        DateTimeOffset? EntryDate { get; set; }
        int ProtocolId { get; set; }
        int TagId { get; set; }
        string Value1 { get; set; }
        string Value2 { get; set; }
        string Value3 { get; set; }
        int Crc16 { get; set; }
    }
}
