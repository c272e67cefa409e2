/*
 * Holds a firmware version together with a set of settings that the constructor copies into a
 * dictionary keyed by setting ID.
 */
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M500
{
    /// <summary>
    /// Represents all key value pairs found from AnalyzerManagerSetting.msacf
    /// </summary>
    public class M500SystemSettings
    {
        public M500SystemSettings(string firmwareVersion, List<M500Setting> settings)
        {
            this.FirmwareVersion = firmwareVersion;
            this.Settings = new Dictionary<string, M500Setting>();

            foreach (M500Setting setting in settings)
            {
                // Add throws if two settings share an ID or an ID is null, so one bad list fails
                // the whole construction.
                this.Settings.Add(setting.ID, setting);
            }
        }

        public string FirmwareVersion { get; }

        public Dictionary<string, M500Setting> Settings { get; }      
    }
}
