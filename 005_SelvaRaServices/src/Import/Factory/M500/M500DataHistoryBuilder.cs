/*
 * Parses M500 data history rows into M500DataHistoryRecord objects through the M500OnlineMap class
 * map and appends them to the container's SampleDataHistory. The encrypted size comes from the
 * file type passed in, and all rows go through one CsvReader built with the shared import CSV
 * settings.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using CsvHelper.Configuration;
using SelvaRa.Library.Data.Format;
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.Import.Utilities;
using SelvaRa.Services.Parsing;
using SelvaRa.Localization;
using SelvaRa.Objects.Import;

namespace SelvaRa.Services.Import.Factory.M500
{
    internal class M500DataHistoryBuilder : M500RecordBuilder
    {
        private int _version;
        private ClassMap<M500DataHistoryRecord> _map;

        public M500DataHistoryBuilder(M500ImportFileType fileType, int fileVersion)
            : base(fileType, 0, ",")
        {
            _version = fileVersion;
            EncryptedSize = fileType.EncryptedSize();
            _map = new M500OnlineMap();
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            container.SampleDataHistory.AddRange(GetDataHistoryRecords(rows, _map));
        }

        private List<M500DataHistoryRecord> GetDataHistoryRecords(
            IEnumerable<string> rows,
            ClassMap<M500DataHistoryRecord> map)
        {
            using (var stringReader = new StringReader(StringFormat.ConvertToString(rows)))
            {
                using (var csvReader = new CsvReader(stringReader, ImportUtilities.CreateCsvConfig()))
                {
                    csvReader.Context.RegisterClassMap(map);
                    // The default config means comma-separated fields, no header, trimmed fields
                    // and a throw on missing fields, whatever the builder's Delimiter holds.
                    // Timestamps keep the values CsvHelper parsed, with no time-zone rebuild like
                    // the one ImportUtilities.GetRecords does.
                    return csvReader.GetRecords<M500DataHistoryRecord>().ToList();
                }
            }            
        }
    }
}
