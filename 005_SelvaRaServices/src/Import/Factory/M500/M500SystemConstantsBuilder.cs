/*
 * Turns the rows of a system constants file into at most one M500SystemConstants record. The
 * constructor picks the encrypted size and field delimiter from the file version before FillData
 * runs. FillData splits each row into settings, finds the serial number and analyzer type entries
 * by ID, and adds a record only when both have non-blank values. Otherwise it only logs warnings.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Import.Factory.M500
{
    internal class M500SystemConstantsBuilder : M500RecordBuilder
    {
        public const string SerialNumberID = "SERIAL NUMBER";
        public const string AnalyzerTypeID = "SEMICONDUCTOR TYPE";

        private int _version;

        public M500SystemConstantsBuilder(int fileVersion)
            : base(M500ImportFileType.SYSTEM_CONSTANTS, 0, "\t")
        {
            _version = fileVersion;

            // For example, version 100 uses 144 and a comma, while version 101 or higher uses 1056
            // and a tab. These replace the 0 and tab given to the base constructor.
            if (_version < 101)
            {
                EncryptedSize = 144;
                Delimiter = ",";
            }
            else
            {
                EncryptedSize = 1056;
                Delimiter = "\t";
            }
        }

        protected override void FillData(M500ImportContainer container, IEnumerable<string> rows)
        {
            var settings = rows.Select(p =>
            {
                // StringSplitOptions.None keeps empty fields, so "A,,B" still yields three fields.
                // Fields beyond the third are ignored, and rows with fewer than three are dropped.
                var data = p.Split(new string[] { Delimiter }, System.StringSplitOptions.None);
                if (data.Length >= 3)
                {
                    return new M500Setting(data[0].Trim(), data[1].Trim(), data[2].Trim());
                }

                return null;
            }).Where(p => p != null).ToList();

            // Matching is exact and case-sensitive on the trimmed ID. With duplicate IDs, the
            // first matching row wins.
            var serialNumber = settings.FirstOrDefault(p => p.ID == SerialNumberID)?.Value;
            var analyzerType = settings.FirstOrDefault(p => p.ID == AnalyzerTypeID)?.Value;
            var hasSerialNumber = !string.IsNullOrWhiteSpace(serialNumber);
            var hasAnalyzerType = !string.IsNullOrWhiteSpace(analyzerType);

            if (!hasSerialNumber)
            {
                Log.Warn("System constants file is missing serial number entry.");
            }
            if (!hasAnalyzerType)
            {
                Log.Warn("System constants file is missing analyzer type entry.");
            }

            if (hasSerialNumber && hasAnalyzerType)
            {
                // Only the exact value "1" selects M500e. Any other non-blank value, such as "0"
                // or "2", gives M500.
                var record = new M500SystemConstants(analyzerType == "1" ? AnalyzerType.M500e : AnalyzerType.M500, serialNumber, settings);

                container.SystemConstants.Add(record);
            }
        }
    }
}
