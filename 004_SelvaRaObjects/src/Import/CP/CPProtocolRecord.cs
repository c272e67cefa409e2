/*
 * Describes one protocol run: its name, type, time and a list of label/value summary pairs. The
 * summary list keeps pairs in insertion order and allows repeated labels.
 */
using System;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.CP
{
    using SelvaRa.Objects.Data.Constants;
    using SelvaRa.Objects.Import.Extensions;
    using System.Collections.Generic;
    using UtcParser = SelvaRa.Library.Data.Format.UtcParser;

    public class CPProtocolRecord : Data.Interfaces.IImportRecord
    {
        public string Name { get; set; }
        public ProtocolType ProtocolTypeId { get; set; }
        public DateTimeOffset? TimeStamp { get; set; }
        public List<KeyValuePair<string, string>> SummaryData { get; set; }
        /// <summary>
        /// Whole Unix seconds of TimeStamp's wall-clock time, read as local time. TimeStamp must be
        /// set before this is read.
        /// </summary>
        public long ImportKey => TimeStamp.Value.DateTime.ToUnixTimeSeconds();

        public CPProtocolRecord()
        {
            SummaryData = new List<KeyValuePair<string, string>>();
        }
    }
}
