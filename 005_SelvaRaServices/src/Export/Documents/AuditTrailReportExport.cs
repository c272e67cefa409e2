/*
 * Builds an audit trail report export whose title names the report type, with the report's rows
 * supplied by an AuditReportRowProvider.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class AuditTrailReportExport : DocumentProvider
    {
        /// <summary>
        /// The title uses ReportTypeId cast to AuditReportType and named by EnumNames. auditReport
        /// is dereferenced in the base call, so a null report throws before any field is set.
        /// </summary>
        public AuditTrailReportExport(AuditTrailReport auditReport, IEnumerable<string> filters, DateTime? timestamp = null)
            : base(string.Format(DsResources.Export_AuditTrailReportTitle, EnumNames.GetName((Objects.Data.Constants.AuditReportType)auditReport.ReportTypeId)), filters, timestamp)
        {
            ContentRows = new AuditReportRowProvider(auditReport);
        }
    }
}
