/*
 * Captures report options from the application-wide ActiveSettings when it is built: header lines,
 * company name and logo, the signature-block flag, print orientation, and display settings chosen
 * by report type. Those members are read-only afterwards. Operator name, filters, page class, CSS,
 * the second-row flag and chart settings stay writable, and ReportData.Fill sets Css and
 * PageClass.
 */
using System.Collections.Generic;
using SelvaRa.Localization;
using SelvaRa.Objects.Application.Settings;
using SelvaRa.Objects.Data.Constants;
using Newtonsoft.Json;

namespace SelvaRa.Objects.Report
{
    public class ReportSettings
    {
        /// <summary>
        /// Headers and footers are on unless a caller turns them off.
        /// </summary>
        public bool HeaderFooterEnabled { get; set; } = true;

        public string Header1 { get; }

        public string Header2 { get; }

        public string Header3 { get; }

        public string OperatorName { get; set; }

        public string CompanyName { get; }

        public byte[] CompanyLogo { get; }

        public string AppliedFiltersLabel { get; }

        public List<string> AppliedFilters { get; set; }

        public bool IncludeSignatureBlock { get; }

        public string PageClass { get; set; }

        public SelvaRa.Objects.Application.Settings.ActiveSettings.DisplaySettings Display { get; }

        public PrintOrientation PrintOrientation { get; }

        public string Css { get; set; }

        public bool ShowSecondRow { get; set; }
        
        /// <summary>
        /// Chart settings are kept out of serialized output.
        /// </summary>
        [JsonIgnore]
        public GraphSettings ChartSettings { get; set; }

        public ReportSettings(ReportSettingsType type)
        {
            Header1 = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.Header1;
            Header2 = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.Header2;
            Header3 = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.Header3;
            CompanyName = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CompanyName;
            CompanyLogo = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.CompanyLogo;

            IncludeSignatureBlock = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.IncludeSignatureBlockInReport;

            // Print uses PrintDisplay; every other report type uses ExportDisplay.
            Display = (type == ReportSettingsType.Print)
                ? SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.PrintDisplay
                : SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.ExportDisplay;

            AppliedFiltersLabel = DsResources.AppliedFilters;
            PrintOrientation = SelvaRa.Objects.Application.Settings.ActiveSettings.Instance.PrintOrientation;

            // The second header row appears when at least one of these display options is on.
            ShowSecondRow = Display.SampleResultProtocol || Display.AnalyzerName || Display.Location || Display.Site
                || Display.Region || Display.CondAlgorith || Display.FlushTime;
        }
    }
}
