/*
 * Validates and parses M500 audit trail rows, with two layouts chosen by file version. Files at
 * version 101 or lower use the base class's bad-row check with a delimiter sniffed from the first
 * row, and they are read as the older record type and then converted. Later versions carry a CRC16
 * on each row, which is checked here, and are read directly. FillData passes the current Delimiter
 * to the CSV reader, so for old files it uses whatever GetBadRecords last sniffed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
    internal class M500AuditTrailBuilder : M500RecordBuilder
    {
        private int _version;
        private TimeZoneInfo _timeZone;

        public M500AuditTrailBuilder(int fileVersion, TimeZoneInfo timeZone)
            : base(M500ImportFileType.AUDIT_TRAIL, 0, "\t")
        {
            _version = fileVersion;
            _timeZone = timeZone;

            // Version 101 and below use a fixed encrypted size and a comma, replacing the tab
            // given to the base constructor. Later versions keep the tab and take the size from
            // the file type.
            if (_version <= 101)
            {
                EncryptedSize = 448;
                Delimiter = ",";
            }
            else
            {
                EncryptedSize = FileType.EncryptedSize();
            }
        }

        protected override List<string> GetBadRecords(IEnumerable<string> rows)
        {
            var list = new List<string>();

            if (_version <= 101)
            {
                var first = rows.FirstOrDefault();
                // With no rows, first is null and the delimiter falls back to comma. A first row
                // of "a\tb" selects tab.
                Delimiter = (first?.Contains("\t") ?? false) ? "\t" : ",";
                return base.GetBadRecords(rows);
            }

            foreach (var row in rows)
            {
                try
                {
                    // Rows have the form "crc<tab>text". A row with no tab gives -1, so Substring
                    // throws and the catch marks the row bad. A non-numeric prefix leaves crc16
                    // null and also marks it bad.
                    var pos = row.IndexOf("\t");
                    int? crc16 = int.TryParse(row.Substring(0, pos), out int result) ? result : (int?)null;

                    if ((pos >= 0) && crc16.HasValue)
                    {
                        // Trailing spaces are trimmed before hashing, so for "12\tabc  " the
                        // CRC16, seeded with 0, of the UTF-8 bytes of "abc" is compared with 12.
                        var data = row.Substring(pos + 1, row.Length - (pos + 1)).TrimEnd(' ');
                        var subBytes = Encoding.UTF8.GetBytes(data);
                        var crc = SelvaRa.Library.Crc16.Calculate(0, subBytes, (uint)subBytes.Length);

                        if (crc != crc16)
                        {
                            list.Add(row);
                        }
                    }
                    else
                    {
                        list.Add(row);
                    }
                }
                catch (Exception)
                {
                    list.Add(row);
                }
            }

            return list;
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            IEnumerable<M500DeviceAuditRecord> records;

            if (_version <= 101)
            {
                records = ImportUtilities.GetRecords<M500DeviceAuditRecord_V101>(rows, _timeZone, false, Delimiter)
                    .Select(p => M500DeviceAuditRecord.Create(p));
            }
            else
            {
                records = ImportUtilities.GetRecords<M500DeviceAuditRecord>(rows, _timeZone, false, Delimiter);
            }

            container.AuditTrails.AddRange(records);
        }
    }
}
