/*
 * Builds an export for one protocol result, titled by protocol type and filled with the rows of a
 * ProtocolResultRowProvider.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Services.Export.Providers;
using SelvaRa.Localization;
using System;

namespace SelvaRa.Services.Export.Documents
{
    public class SingleProtocolExport : DocumentProvider
    {
        /// <summary>
        /// No filters are passed, so the document never has a filter row. protocol is read in the
        /// base call, so a null protocol throws immediately.
        /// </summary>
        public SingleProtocolExport(ProtocolResult protocol, DateTime? timestamp = null)
            : base(GetDocumentName(protocol), null, timestamp)
        {
            ContentRows = new ProtocolResultRowProvider(protocol);
        }

        /// <summary>
        /// Calibration, Validation and Verification each map to their own title text, and any other
        /// type uses the generic protocol results text. Validation, for example, yields "SelvaRa
        /// Elite " followed by the validation results text.
        /// </summary>
        private static string GetDocumentName(ProtocolResult protocol)
        {
            string selvaRaText = "SelvaRa Elite";
            string typeText;
            switch (protocol.ProtocolTypeEnum)
            {
                case Objects.Data.Constants.ProtocolType.Calibration:
                    typeText = DsResources.Export_CalibrationResults;
                    break;
                case Objects.Data.Constants.ProtocolType.Validation:
                    typeText = DsResources.Export_ValidationResults;
                    break;
                case Objects.Data.Constants.ProtocolType.Verification:
                    typeText = DsResources.Export_VerificationResults;
                    break;
                default:
                    typeText = DsResources.Export_ProtocolResults;
                    break;
            }
            return $"{selvaRaText} {typeText}";
        }
    }
}
