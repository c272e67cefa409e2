/*
 * Base for report data: holds header and footer text, chart data and the report settings.
 * FillHeaderFooter copies headers, company data and operator from Settings and fills the
 * printed-on, printed-by and version lines through virtual Get methods, so a subclass's overrides
 * feed into it. SetColumnProperties does not touch the report fields; it appends CSS rules for one
 * table column to Settings.Css. A subclass calls FillHeaderFooter with its ReportType before
 * adding its own descriptions, as SamplesReportData does.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Application;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Formatting;
using System.Collections.Generic;

namespace SelvaRa.Objects.Report
{
    public class ReportDataBase
    {
        public ReportDataBase(ReportSettings settings)
        {
            // A null argument is replaced by print settings, so the Settings reads in
            // FillHeaderFooter do not meet a null from construction.
            Settings = settings ?? new ReportSettings(ReportSettingsType.Print);
            ChartData = new List<ChartData>();
        }

        public ReportSettings Settings { get; set; }

        public string PrimaryDescription { get; set; }

        public string SecondaryDescription { get; set; }

        public string TertiaryDescription { get; set; }

        public string OperatorName { get; set; }

        public string Header1 { get; set; }

        public string Header2 { get; set; }

        public string Header3 { get; set; }

        public string CompanyName { get; set; }

        public string CompanyLogoAsBase64 { get; set; }

        public int ReportTypeId { get; set; }

        public string PrintedDate { get; set; }

        public string CopyRight { get; set; }

        public string DseSwVersion { get; set; }

        public bool IsScrollable { get; set; }

        public bool IsLandscape { get; set; }

        public List<ChartData> ChartData { get; set; }

        public bool ShowCombinedChart { get; set; }

        public string PrintedBy { get; set; }

        protected virtual string GetCopyright()
        {
            return AppConstants.Copyright;
        }

        protected virtual string GetPrintedDate()
        {
            // Uses the local current time; "---" is passed to ToTimestamp as its second argument.
            return string.Format(DsResources.Footer_PrintedOn, DateFormatter.ToTimestamp(System.DateTimeOffset.Now, "---"));
        }

        protected virtual string GetDSE_SWVersion()
        {
            // Resource label, one space, then the formatted application version.
            return DsResources.DSE_SWVersion + " " + StringFormat.Version(AppConstants.AppVersion);
        }

        protected virtual string GetPrintedBy()
        {
            // With DataGuard on, the current user's full name is used (null when there is no
            // current user); otherwise the operator name from the active settings.
            string userName = ActiveSettings.Instance.IsDataGuardEnabled
                ? ActiveSettings.Instance.CurrentUser?.FullName
                : ActiveSettings.Instance.OperatorName;

            // A null, empty or whitespace name yields null, so PrintedBy stays null instead of
            // holding a line with no name.
            if (string.IsNullOrWhiteSpace(userName))
            {
                return null;
            }

            return string.Format(DsResources.Footer_PrintedBy, userName);
        }

		protected virtual void FillHeaderFooter(ReportType type)
        {
            PrimaryDescription = string.Format(DsResources.ReportTitle_SelvaRaReport, "SelvaRa Elite");
            SecondaryDescription = string.Empty;
            TertiaryDescription = string.Empty;
            OperatorName = Settings.OperatorName;
            Header1 = Settings.Header1;
            Header2 = Settings.Header2;
            Header3 = Settings.Header3;
            CompanyName = Settings.CompanyName;
            // A null logo fails the comparison (null > 0 is false) and an empty one gives length
            // 0, so both store an empty string; a 3-byte logo becomes 4 Base64 characters.
            CompanyLogoAsBase64 = Settings.CompanyLogo?.Length > 0 ? System.Convert.ToBase64String(Settings.CompanyLogo) : string.Empty;
            PrintedDate = GetPrintedDate();
            PrintedBy = GetPrintedBy();
            DseSwVersion = GetDSE_SWVersion();
            // Stores the enum's underlying integer value.
            ReportTypeId = (int)type;
        }

        /// <summary>
        /// index is the 1-based CSS nth-child position. Each call appends two more rules; calling
        /// again for the same column adds rules rather than replacing them, and the later ones win
        /// because they have the same specificity.
        /// </summary>
        protected virtual void SetColumnProperties(int index, string alignment = "left",
         int? padding = 5, int? minWidthPx = null, int? maxWidthPx = null)
        {
            var minWidth = minWidthPx == null ? string.Empty : $" min-width: {minWidthPx}px;";
            var maxWidth = maxWidthPx == null ? string.Empty : $" word-wrap: break-word; max-width: {maxWidthPx}px;";
            var pad = padding == null ? string.Empty : $" padding-left: {padding}px; padding-right: {padding}px;";
            
            // Doubled braces are literal braces in the interpolated string; with index 2, "right"
            // and padding 5 the header rule reads ".table > thead th:nth-child(2) { text-align:
            // right;  padding-left: 5px; padding-right: 5px;}". Header cells get only alignment
            // and padding, while the body rule below also carries the width limits.
            Settings.Css += $" .table > thead th:nth-child({index}) {{ text-align: {alignment}; {pad}}} ";
            Settings.Css += $" .table > tbody td:nth-child({index}) {{ text-align: {alignment}; {pad} {minWidth} {maxWidth} }} ";
        }

    }
}
