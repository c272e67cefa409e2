/*
 * Pairs an analyzer type and serial number with a set of settings, indexed by setting ID so a
 * constant can be looked up directly.
 */
using SelvaRa.Objects.Data.Constants;
using System.Collections.Generic;

namespace SelvaRa.Objects.Import.M500
{
    public class M500SystemConstants
    {
        public M500SystemConstants(AnalyzerType analyzerType, string serialNumber, List<M500Setting> settings)
        {
            this.AnalyzerType = analyzerType;
            this.SerialNumber = serialNumber;
            this.Constants = new Dictionary<string, M500Setting>();

            foreach (M500Setting setting in settings)
            {
                // Dictionary.Add throws on a duplicate or null ID, so the incoming list must have
                // unique, non-null IDs.
                this.Constants.Add(setting.ID, setting);
            }
        }

        public AnalyzerType AnalyzerType { get; }

        public string SerialNumber { get; }

        public Dictionary<string, M500Setting> Constants { get; }
    }
}
