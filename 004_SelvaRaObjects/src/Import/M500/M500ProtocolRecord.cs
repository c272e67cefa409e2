/*
 * Holds one parsed protocol run: header lines, vial records, raw and key-value summary data and
 * optional result values, tagged with its protocol type and source file type. It carries no CSV
 * mapping. The constructor initialises only SummaryData, so the other lists stay null until a
 * parser assigns them.
 */
using System;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Interfaces;
using SelvaRa.Objects.Import.Extensions;

namespace SelvaRa.Objects.Import.M500
{
    public class M500ProtocolRecord : IImportRecord
    {
        public string Name { get; set; }

        public ProtocolType ProtocolTypeId { get; set; }

        public M500ImportFileType FileType { get; set; }

        public string Guid { get; set; }

        /// <summary>
        /// ToUnixTimeSeconds is called on the nullable timestamp itself, so this resolves to an
        /// extension from the imported Extensions namespace.
        /// </summary>
        public long ImportKey => TimeStamp.ToUnixTimeSeconds();

        public DateTimeOffset? TimeStamp { get; set; }

        public List<string> HeaderData { get; set; }

        public List<M500VialRecord> Vials { get; set; }

        public List<string> RawSummaryValues { get; set; }

        public List<KeyValuePair<string, string>> SummaryData { get; set; }

        public List<string> TCondParams { get; set; }

        public short? CompletionStatusId { get; set; }

        public short? ProtocolModeId { get; set; }

        public decimal? TocStandard { get; set; }

        public decimal? RefConductivity { get; set; }

        public bool? IsResistivity { get; set; }

        public M500ProtocolRecord()
        {
            SummaryData = new List<KeyValuePair<string, string>>();
        }
    }
}
