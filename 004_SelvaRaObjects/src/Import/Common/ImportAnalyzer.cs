/*
 * Describes a networked analyzer used as an import source. It pairs the analyzer's IP address,
 * serial number and type with the ImportResult recorded for it, and builds display names through
 * StringFormat.Analyzer.
 */
using System;
using System.Net;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Data.Constants.M500;
using SelvaRa.Objects.Formatting;

namespace SelvaRa.Objects.Import.Common
{
    public class ImportAnalyzer : IImportResultContainer
    {
        #region Constructors

        public ImportAnalyzer(IPAddress address, string serialNumber, AnalyzerType type)
        {
            Address = address;
            SerialNumber = serialNumber;
            Type = type;
        }

        #endregion

        #region Properties

        public IPAddress Address { get; }
        public string SerialNumber { get; }
        public AnalyzerType Type { get; }
        public ImportResult ImportResult { get; set; }
        public bool IsSupportItem { get; }
        public string Name => StringFormat.Analyzer(Type, SerialNumber);
        /// <summary>
        /// Calls Address.ToString() directly, so a null address throws here, while Name still
        /// works.
        /// </summary>
        public string NameWithIP => StringFormat.Analyzer(Type, SerialNumber, Address.ToString());
        #endregion
    }
}
