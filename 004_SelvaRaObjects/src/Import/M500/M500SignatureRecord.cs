/*
 * Maps one signature CSV row by column index, linking a user's signing reason to a protocol
 * through ProtocolTypeId and ProtocolKey.
 */
using System;
using CsvHelper.Configuration.Attributes;
using SelvaRa.Objects.Import.M500.Converters;

namespace SelvaRa.Objects.Import.M500
{
    public class M500SignatureRecord
    {
        [Index(0)] public string SignatureKey { get; set; }

        [Index(1)] public string UserName { get; set; }

        /// <summary>
        /// Non-nullable here, unlike the timestamps in the other record types.
        /// </summary>
        [Index(2)]
        [TypeConverter(typeof(M500DateOffsetConverter))]
        public DateTimeOffset TimeStamp { get; set; }

        [Index(3)] public string Reason { get; set; }

        [Index(4)] public int ProtocolTypeId { get; set; }

        [Index(5)] public string ProtocolKey { get; set; }
    }
}
