using System;
using System.Linq;
using System.Collections.Generic;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.ViewModels.Utilities
{
    /// <summary>
    /// Enum filters for selection lists; each call returns a new list in declaration order.
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Filter out None and NumberByType from analyzer types
        /// </summary>
        public static IEnumerable<AnalyzerType> GetRealAnalyzerTypes()
        {
            // Remove drops only the first match, so this relies on each value being declared once;
            // an alias declared with the same number would be left in.
            var types = ((AnalyzerType[])Enum.GetValues(typeof(AnalyzerType))).ToList();
            types.Remove(AnalyzerType.None);
            types.Remove(AnalyzerType.None);

            return types;
        }

        /// <summary>
        /// Filter out timer data, system messages and scheduler entries from sample type
        /// </summary>
        public static IEnumerable<SampleType> GetSampleTypes()
        {
            // ToList evaluates the filter now, so callers get a snapshot instead of a lazy query.
            return ((SampleType[])Enum.GetValues(typeof(SampleType))).Where(p => p != SampleType.ICCal_Deprecated && p != SampleType.TOCCal_Deprecated && p != SampleType.CondCalVer_Deprecated).ToList();
        }
        
        /// <summary>
        /// Protocol types, optionally including None
        /// </summary>
        public static IEnumerable<ProtocolType> GetProtocolTypes(bool includeNone = false)
        {
            IEnumerable<ProtocolType> types = ((ProtocolType[])Enum.GetValues(typeof(ProtocolType)));
            
            if(!includeNone)
                types = types.Where(p => p != ProtocolType.None);

            return types.ToList();
        }
        
        /// <summary>
        /// Sample modes, optionally including the system modes
        /// </summary>
        public static IEnumerable<VialModeType> GetSampleModes(bool includeSystem = false)
        {
            IEnumerable<VialModeType> types = ((VialModeType[])Enum.GetValues(typeof(VialModeType)));
            
            if(!includeSystem)
                types = types.Where(p => p <= VialModeType.Averaged);

            return types.ToList();
        }
    }
}
