/*
 * Parses M500 error history rows into the container's ErrorHistories, with a comma delimiter and
 * the encrypted size taken from the ERROR_HISTORY file type. Rows from version 101 and earlier are
 * read as M500ErrorHistoryRecordv101 and converted through a constructor, while later versions
 * parse directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;
using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Services.Import.Utilities;

namespace SelvaRa.Services.Import.Factory.M500
{
    public class M500ErrorHistoryBuilder : M500RecordBuilder
    {
        private int _version;
        private TimeZoneInfo _timeZone;

        public M500ErrorHistoryBuilder(int fileVersion, TimeZoneInfo timeZone)
            : base(M500ImportFileType.ERROR_HISTORY, 0, ",")
        {
            _version = fileVersion;
            _timeZone = timeZone;
            EncryptedSize = FileType.EncryptedSize();
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            List<M500ErrorHistoryRecord> records;

            if (_version <= 101)
            {
                records = ImportUtilities.GetRecords<M500ErrorHistoryRecordv101>(rows, _timeZone)
                    .Select(p => new M500ErrorHistoryRecord(p))
                    .ToList();
            }
            else
            {
                // On both paths GetRecords rebuilds timestamps with _timeZone and, by default,
                // throws on missing fields.
                records = ImportUtilities.GetRecords<M500ErrorHistoryRecord>(rows, _timeZone);
            }

            container.ErrorHistories.AddRange(records);
        }

        // v102 error histories are a single record with junk values, ignore any errors
        protected override List<string> GetBadRecords(IEnumerable<string> rows)
        {
            if (_version == 102)
            {
                // An empty list rejects no row, so every row of a version 102 file reaches
                // FillData.
                return new List<string>();
            }

            return base.GetBadRecords(rows);
        }
    }
}
