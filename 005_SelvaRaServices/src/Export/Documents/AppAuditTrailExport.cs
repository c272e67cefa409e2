/*
 * Builds an application audit-trail export. A title chosen by application type goes to
 * DocumentProvider, which writes the header block, and an AppAuditRowProvider over the audit
 * entries supplies the content rows.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class AppAuditTrailExport : DocumentProvider
    {
        public AppAuditTrailExport(IEnumerable<AppAudit> auditTrail, AppType appType, IEnumerable<string> filters, DateTime? timestamp = null)
            : base(GetDocumentNameForAppType(appType), filters, timestamp)
        {
            // includeElite is true for every type except SelvaRa, so DataPro2 gives true and
            // SelvaRa gives false.
            bool includeElite = appType != AppType.SelvaRa;
            ContentRows = new AppAuditRowProvider(auditTrail, includeElite);
        }

        /// <summary>
        /// DataPro2 and DataPro900 get a "SelvaRa Elite - " prefix with their own name filled into
        /// the format. Every other type, SelvaRa included, falls through to the format filled with
        /// "SelvaRa Elite".
        /// </summary>
        private static string GetDocumentNameForAppType(AppType appType)
        {
            switch (appType)
            {
                case AppType.DataPro2:
                    return "SelvaRa Elite - " + string.Format(DsResources.Export_AppAuditTrail, "DataPro2");
                case AppType.DataPro900:
                    return "SelvaRa Elite - " + string.Format(DsResources.Export_AppAuditTrail, "DataPro 900");
            }
            return string.Format(DsResources.Export_AppAuditTrail, "SelvaRa Elite");
        }
    }
}
