/*
 * Turns the rows of a system settings file into at most one M500SystemSettings record. Version 101
 * and later use a tab delimiter and size 1056, while older versions use a comma and 144. Each row
 * with at least three fields becomes a trimmed setting. A record is added only when the firmware
 * version entry has a non-blank value, and a warning is logged otherwise.
 */
using SelvaRa.Library.Logging;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Import.M500;
using System.Collections.Generic;
using System.Linq;

namespace SelvaRa.Services.Import.Factory.M500
{
    internal class M500SystemSettingsBuilder : M500RecordBuilder
    {
        public const string FirmwareVersionID = "FIRMWARE VERSION";

        private int _version;

        public M500SystemSettingsBuilder(int fileVersion)
            : base(M500ImportFileType.SYSTEM_SETTINGS, 0, "\t")
        {
            _version = fileVersion;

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
                // Empty fields are kept by the split, so column positions hold. A row such as
                // "X,Y" has only two fields and is discarded.
                var data = p.Split(new string[] { Delimiter }, System.StringSplitOptions.None);
                if (data.Length >= 3)
                {
                    return new M500Setting(data[0].Trim(), data[1].Trim(), data[2].Trim());
                }

                return null;
            }).Where(p => p != null).ToList();

            // Lookup is exact and case-sensitive on the trimmed ID, and the first duplicate wins.
            var firmwareVersion = settings.FirstOrDefault(p => p.ID == FirmwareVersionID)?.Value;
            var hasFirmwareVersion = !string.IsNullOrWhiteSpace(firmwareVersion);

            if (!hasFirmwareVersion)
            {
                Log.Warn("System settings file is missing firmware version entry.");
            }

            if (hasFirmwareVersion)
            {
                var record = new M500SystemSettings(firmwareVersion, settings);

                container.SystemSettings.Add(record);
            }
        }
    }
}
