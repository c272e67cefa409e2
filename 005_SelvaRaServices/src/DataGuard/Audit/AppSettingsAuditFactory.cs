/*
 * Turns a before-and-after pair of application settings into a list of audit entries, with at most
 * one entry per settings group that changed. GetAudits works through the groups in a fixed order:
 * locale, print options, report header, export paths, export prefixes, the three display flag
 * sets, report graphs, export types and import settings. Groups made of single properties go
 * through AddIfNotEqual, which adds paired "label value" lines to an old list and a new list. Flag
 * enums go through GetEnumFlagChanges, which lists only the flags that were removed and added.
 * Each group's text then goes to a local AddAudit, which picks the default or custom event from
 * isDefault and creates the entry with the shared signer, target, comments and timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Database;

namespace SelvaRa.Services.DataGuard.Audit
{
    /// <summary>
    /// Holds no state, so each call builds its result from its arguments alone.
    /// </summary>
    public class AppSettingsAuditFactory
    {
        /// <summary>
        /// Returns an empty list when no group differs. newAppSettings and its groups are read
        /// without a null check, so callers must supply them. A null old settings object is
        /// replaced by a freshly constructed AppSettings, so a first save records every group that
        /// differs from that object.
        /// </summary>
        public List<AppAudit> GetAudits(
            AppSettings oldAppSettings,
            AppSettings newAppSettings,
            bool isDefault,
            User signer,
            string comments,
            string settingsFor,
            DateTimeOffset? timestamp = null)
        {
            // Resolved once, so every audit from this call carries the same timestamp even though
            // the entries are created one after another.
            timestamp = timestamp ?? DateTimeOffset.Now;

            var audits = new List<AppAudit>();

            // Joins the paired lines, so the nth line of the old text and the nth line of the new
            // text describe the same property.
            void AddPropertyListAudit(IEnumerable<string> oldValues, IEnumerable<string> newValues, DsAuditEvent defaultEdit, DsAuditEvent customEdit)
            {
                string oldValueText = string.Join(Environment.NewLine, oldValues);
                string newValueText = string.Join(Environment.NewLine, newValues);

                AddAudit(oldValueText, newValueText, defaultEdit, customEdit);
            }

            // The local functions capture isDefault, signer, settingsFor, comments and timestamp
            // from GetAudits, so every group shares the same audit metadata and only the event
            // differs.
            void AddAudit(string oldValueText, string newValueText, DsAuditEvent defaultEdit, DsAuditEvent customEdit)
            {
                // Example: a locale change with isDefault false is recorded as
                // EditCustomLocaleSettings, and the same change with isDefault true as
                // EditDefaultLocaleSettings.
                var eventType = isDefault ? defaultEdit : customEdit;
                // Entries are appended in call order, which follows the group order below.
                audits.Add(DsAuditTrail.Create(eventType, signer, settingsFor, oldValueText, newValueText, comments, timestamp));
            }

            // compare localization settings
            oldAppSettings = oldAppSettings ?? new AppSettings();

            // Each group is first compared with object.Equals, so it is visited only when its
            // type's equality reports a change. If the property checks then find no difference,
            // for example null against empty strings, an audit is still added with empty old and
            // new text.
            if (!Equals(oldAppSettings.Locale, newAppSettings.Locale))
            {
                var oldLocale = oldAppSettings.Locale;
                var newLocale = newAppSettings.Locale;

                var oldValues = new List<string>();
                var newValues = new List<string>();

                // Enum-valued properties pass a formatter, so their EnumNames display name is
                // logged instead of the raw ToString. The boolean properties below fall back to
                // ToString.
                AddIfNotEqual(oldLocale.Language, newLocale.Language, DsResources.Language, oldValues, newValues, p => EnumNames.GetName(p));
                AddIfNotEqual(oldLocale.DateFormat, newLocale.DateFormat, DsResources.Timestamp, oldValues, newValues, p => EnumNames.GetName(p));
                AddIfNotEqual(oldLocale.TimeFormat, newLocale.TimeFormat, DsResources.Time, oldValues, newValues, p => EnumNames.GetName(p));
                AddIfNotEqual(oldLocale.ShowSeconds, newLocale.ShowSeconds, DsResources.Settings_ShowSeconds, oldValues, newValues);
                AddIfNotEqual(oldLocale.ShowUtcOffset, newLocale.ShowUtcOffset, DsResources.Settings_ShowUtc, oldValues, newValues);
                AddIfNotEqual(oldLocale.DecimalSeparator, newLocale.DecimalSeparator, DsResources.DecimalSeparator, oldValues, newValues, p => EnumNames.GetName(p));

                // add audit
                AddPropertyListAudit(oldValues, newValues, DsAuditEvent.EditDefaultLocaleSettings, DsAuditEvent.EditCustomLocaleSettings);
            }

            // compare print options
            if (!Equals(oldAppSettings.PrintOptions, newAppSettings.PrintOptions))
            {
                var oldPrintOptions = oldAppSettings.PrintOptions;
                var newPrintOptions = newAppSettings.PrintOptions;

                var oldValues = new List<string>();
                var newValues = new List<string>();

                // Both sides are negated so the logged value matches the positive allow-two-sided
                // label. A stored disabled flag of true is recorded as False.
                AddIfNotEqual(!oldPrintOptions.IsTwoSidedPrintingDisabled, !newPrintOptions.IsTwoSidedPrintingDisabled, DsResources.Settings_AllowTwoSidedPrinting, oldValues, newValues);
                AddIfNotEqual(oldPrintOptions.IncludeSignatureBlockInReport, newPrintOptions.IncludeSignatureBlockInReport, DsResources.Settings_IncludeSignatureBlock, oldValues, newValues);

                // add audit
                AddPropertyListAudit(oldValues, newValues, DsAuditEvent.EditDefaultPrintOptions, DsAuditEvent.EditCustomPrintOptions);
            }

            // compare report header
            if (!Equals(oldAppSettings.ReportHeader, newAppSettings.ReportHeader))
            {
                var oldReportHeader = oldAppSettings.ReportHeader;
                var newReportHeader = newAppSettings.ReportHeader;

                var oldValues = new List<string>();
                var newValues = new List<string>();

                // Header texts follow the string rule in AddIfNotEqual, so changing a field from
                // null to empty logs nothing.
                AddIfNotEqual(oldReportHeader.CompanyName, newReportHeader.CompanyName, DsResources.CompanyName, oldValues, newValues);
                AddIfNotEqual(oldReportHeader.Header1, newReportHeader.Header1, DsResources.Settings_Header1, oldValues, newValues);
                AddIfNotEqual(oldReportHeader.Header2, newReportHeader.Header2, DsResources.Settings_Header2, oldValues, newValues);
                AddIfNotEqual(oldReportHeader.Header3, newReportHeader.Header3, DsResources.Settings_Header3, oldValues, newValues);
                AddIfNotEqual(oldReportHeader.OperatorName, newReportHeader.OperatorName, DsResources.OperatorName, oldValues, newValues);

                // Logo bytes are never written into the text: a non-empty array shows as the image
                // marker, and a null or empty one shows as none. AddIfNotEqual compares the bytes
                // themselves, so an identical image held in a new array is not logged.
                AddIfNotEqual(oldReportHeader.CompanyLogo, newReportHeader.CompanyLogo, DsResources.CompanyLogo, oldValues, newValues, p => (p != null && p.Length > 0) ? DsResources.Audit_Image : DsResources.None);

                // add audit
                AddPropertyListAudit(oldValues, newValues, DsAuditEvent.EditDefaultReportHeader, DsAuditEvent.EditCustomReportHeader);
            }

            // compare export paths
            if (!Equals(oldAppSettings.ExportPaths, newAppSettings.ExportPaths))
            {
                // Each path is logged under its format's label. Null and empty paths count as
                // equal because of the string rule in AddIfNotEqual.
                var oldPaths = oldAppSettings.ExportPaths;
                var newPaths = newAppSettings.ExportPaths;

                var oldValues = new List<string>();
                var newValues = new List<string>();

                // compare paths
                AddIfNotEqual(oldPaths.TextExportPath, newPaths.TextExportPath, DsResources.Text, oldValues, newValues);
                AddIfNotEqual(oldPaths.CsvExportPath, newPaths.CsvExportPath, DsResources.Csv, oldValues, newValues);
                AddIfNotEqual(oldPaths.JpgExportPath, newPaths.JpgExportPath, DsResources.Jpg, oldValues, newValues);
                AddIfNotEqual(oldPaths.PngExportPath, newPaths.PngExportPath, DsResources.Png, oldValues, newValues);
                AddIfNotEqual(oldPaths.PdfExportPath, newPaths.PdfExportPath, DsResources.Pdf, oldValues, newValues);
                AddIfNotEqual(oldPaths.PdfEncryptedExportPath, newPaths.PdfEncryptedExportPath, DsResources.EncryptedPdf, oldValues, newValues);
                AddIfNotEqual(oldPaths.ExcelExportPath, newPaths.ExcelExportPath, DsResources.Excel, oldValues, newValues);
                AddIfNotEqual(oldPaths.ExcelEncryptedExportPath, newPaths.ExcelEncryptedExportPath, DsResources.EncryptedExcel, oldValues, newValues);

                // audit export paths
                AddPropertyListAudit(oldValues, newValues, DsAuditEvent.EditDefaultExportLocations, DsAuditEvent.EditCustomExportLocations);
            }

            // compare export prefixes
            if (!Equals(oldAppSettings.ExportPrefixes, newAppSettings.ExportPrefixes))
            {
                // Prefixes follow the same string rule as the paths, and only prefixes whose text
                // actually differs appear in the lists.
                var oldPrefixes = oldAppSettings.ExportPrefixes;
                var newPrefixes = newAppSettings.ExportPrefixes;

                var oldValues = new List<string>();
                var newValues = new List<string>();

                // compare prefixes
                AddIfNotEqual(oldPrefixes.SampleResults, newPrefixes.SampleResults, DsResources.Settings_SampleResultsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.ProtocolResults, newPrefixes.ProtocolResults, DsResources.Settings_ProtocolResultsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.SampleResultsReports, newPrefixes.SampleResultsReports, DsResources.Settings_SampleResultsReportPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.Calibrations, newPrefixes.Calibrations, DsResources.Settings_CalibrationsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.Verifications, newPrefixes.Verifications, DsResources.Settings_VerificationsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.Validations, newPrefixes.Validations, DsResources.Settings_ValidationsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.AnalyzerErrors, newPrefixes.AnalyzerErrors, DsResources.Settings_AnalyzerErrorsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.AnalyzerAudits, newPrefixes.AnalyzerAudits, DsResources.Settings_AnalyzerAuditsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.DataProAudits, newPrefixes.DataProAudits, DsResources.Settings_DataProAuditsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.SelvaRaErrors, newPrefixes.SelvaRaErrors, DsResources.Settings_SelvaRaErrorsPrefix, oldValues, newValues);
                AddIfNotEqual(oldPrefixes.SelvaRaAudits, newPrefixes.SelvaRaAudits, DsResources.Settings_SelvaRaAuditsPrefix, oldValues, newValues);

                // audit export prefixes
                AddPropertyListAudit(oldValues, newValues, DsAuditEvent.EditDefaultExportFileNames, DsAuditEvent.EditCustomExportFileNames);
            }

            // compare app display
            if (!Equals(oldAppSettings.AppDisplay, newAppSettings.AppDisplay))
            {
                // Enum.GetValues lists every defined DisplayDataType value, and Cast<int> unboxes
                // each one, which needs an int-backed enum. The same pattern is used for the
                // print, export, graph and export-type groups below.
                var all = Enum.GetValues(typeof(DisplayDataType)).Cast<int>();
                // The old text lists only the options turned off and the new text only those
                // turned on, so unchanged options never appear. Either text is null when that side
                // has nothing to report.
                GetEnumFlagChanges((int)oldAppSettings.AppDisplay, (int)newAppSettings.AppDisplay, all, value => EnumNames.GetName((DisplayDataType)value), out string oldValueText, out string newValueText);

                // add audit
                AddAudit(oldValueText, newValueText, DsAuditEvent.EditDefaultApplicationDisplay, DsAuditEvent.EditCustomApplicationDisplay);
            }

            // compare print display
            if (!Equals(oldAppSettings.PrintDisplay, newAppSettings.PrintDisplay))
            {
                var all = Enum.GetValues(typeof(DisplayDataType)).Cast<int>();
                GetEnumFlagChanges((int)oldAppSettings.PrintDisplay, (int)newAppSettings.PrintDisplay, all, value => EnumNames.GetName((DisplayDataType)value), out string oldValueText, out string newValueText);

                // add audit
                AddAudit(oldValueText, newValueText, DsAuditEvent.EditDefaultReportDisplay, DsAuditEvent.EditCustomReportDisplay);
            }

            // compare export display
            if (!Equals(oldAppSettings.ExportDisplay, newAppSettings.ExportDisplay))
            {
                var all = Enum.GetValues(typeof(DisplayDataType)).Cast<int>();
                GetEnumFlagChanges((int)oldAppSettings.ExportDisplay, (int)newAppSettings.ExportDisplay, all, value => EnumNames.GetName((DisplayDataType)value), out string oldValueText, out string newValueText);

                // add audit
                AddAudit(oldValueText, newValueText, DsAuditEvent.EditDefaultExportDisplay, DsAuditEvent.EditCustomExportDisplay);
            }

            // compare report graphs
            if (!Equals(oldAppSettings.DefaultReportGraphs, newAppSettings.DefaultReportGraphs))
            {
                // Same flag comparison, run over the GraphDataType members.
                var all = Enum.GetValues(typeof(GraphDataType)).Cast<int>();
                GetEnumFlagChanges((int)oldAppSettings.DefaultReportGraphs, (int)newAppSettings.DefaultReportGraphs, all, value => EnumNames.GetName((GraphDataType)value), out string oldValueText, out string newValueText);

                // add audit
                AddAudit(oldValueText, newValueText, DsAuditEvent.EditDefaultGraphData, DsAuditEvent.EditCustomGraphData);
            }

            // compare export formats
            if (!Equals(oldAppSettings.EnabledExportTypes, newAppSettings.EnabledExportTypes))
            {
                // Same flag comparison, run over the ExportFormat members.
                var all = Enum.GetValues(typeof(ExportFormat)).Cast<int>();
                GetEnumFlagChanges((int)oldAppSettings.EnabledExportTypes, (int)newAppSettings.EnabledExportTypes, all, value => EnumNames.GetName((ExportFormat)value), out string oldValueText, out string newValueText);

                // add audit
                AddAudit(oldValueText, newValueText, DsAuditEvent.EditDefaultExportTypes, DsAuditEvent.EditCustomExportTypes);
            }

            // compare import settings
            if (!Equals(oldAppSettings.ImportSettings, newAppSettings.ImportSettings))
            {
                // Time zones are stored as system ids and logged by display name.
                // FindSystemTimeZoneById throws if an id is null or unknown on this machine, which
                // ends the whole call with no list returned. Only ImportTimeZone is written, even
                // though the check above compares the whole ImportSettings object.
                string oldTimeZone = TimeZoneInfo.FindSystemTimeZoneById(oldAppSettings.ImportSettings.ImportTimeZone).DisplayName;
                string newTimeZone = TimeZoneInfo.FindSystemTimeZoneById(newAppSettings.ImportSettings.ImportTimeZone).DisplayName;

                AddAudit(oldTimeZone, newTimeZone, DsAuditEvent.EditDefaultImportSettings, DsAuditEvent.EditCustomImportSettings);
            }

            // Entries come out in the group order above, at most one per group.
            return audits;
        }

        /// <summary>
        /// removed keeps the bits set in old but not in new, and added keeps the bits set in new
        /// but not in old. Example: old 6 (bits 2 and 4) and new 3 (bits 1 and 2) give removed 4
        /// and added 1. The member with value 4 is listed as removed, 1 as added, and 2 is not
        /// mentioned.
        /// </summary>
        private void GetEnumFlagChanges(int oldSettings, int newSettings, IEnumerable<int> allValues, Func<int, string> format, out string oldValueText, out string newValueText)
        {
            var removedOptions = new List<string>();
            var addedOptions = new List<string>();

            var removed = oldSettings & ~newSettings;
            var added = ~oldSettings & newSettings;

            // Each defined enum value is tested against both masks, and names appear in the order
            // Enum.GetValues returns them. A member with value zero never matches. A composite
            // member sharing any bit with a mask is listed as well.
            foreach (var value in allValues)
            {
                if ((removed & value) > 0)
                    removedOptions.Add(format(value));
                if ((added & value) > 0)
                    addedOptions.Add(format(value));
            }

            // Both outputs start null and stay null when their side has no changes. For example, a
            // change that only adds flags leaves oldValueText null.
            oldValueText = null;

            if (removedOptions.Any())
            {
                // The text is the formatted Removed label, a line break, then the names joined
                // with ", ".
                oldValueText = string.Format(DsResources.LabelFormat, DsResources.Audit_Removed) + Environment.NewLine + string.Join(", ", removedOptions);
            }

            newValueText = null;

            if (addedOptions.Any())
            {
                newValueText = string.Format(DsResources.LabelFormat, DsResources.Audit_Added) + Environment.NewLine + string.Join(", ", addedOptions);
            }
        }


        /// <summary>
        /// Adds one line to each list only when the two values still differ after the string and
        /// byte-array rules below, so the two lists always stay the same length and line up by
        /// index.
        /// </summary>
        private void AddIfNotEqual<T>(T oldValue, T newValue, string label, ICollection<string> oldProperties, ICollection<string> newProperties, Func<T, string> format = null)
        {
            bool isSame = Equals(oldValue, newValue);

            if (!isSame)
            {
                if (typeof(T) == typeof(string))
                {
                    //since one may be null and other be empty string, compare using string comparison
                    string oldString = oldValue as string;
                    string newString = newValue as string;

                    // Example: old null against new "" becomes "" against "", so nothing is
                    // logged, while old null against new "a" still differs.
                    if (oldString == null)
                        oldString = string.Empty;

                    isSame = Equals(oldString, newString ?? string.Empty);
                }
                else if (oldValue is byte[] oldArray && newValue is byte[] newArray)
                {
                    // The pattern matches only when both values are non-null arrays, so a null
                    // against an array stays different. Two arrays with equal contents count as
                    // the same.
                    isSame = oldValue != null
                             && newValue != null
                             && oldArray.SequenceEqual(newArray);
                }
            }

            if (!isSame)
            {
                string label1 = $"{string.Format(DsResources.LabelFormat, label)}";
                // A supplied formatter takes priority. If it is absent or returns null, the
                // value's ToString is used, and a null value leaves just the label and a trailing
                // space.
                string oldPropery = label1 + " " + (format?.Invoke(oldValue) ?? oldValue?.ToString());
                string newProperty = label1 + " " + (format?.Invoke(newValue) ?? newValue?.ToString());
                
                oldProperties.Add(oldPropery);
                newProperties.Add(newProperty);
            }
        }
    }
}
