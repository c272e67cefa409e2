/*
 * Builds an application error export: a type-based title for the DocumentProvider header and an
 * AppErrorRowProvider over the errors as content.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Formatting;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class AppErrorsExport : DocumentProvider
    {
        public AppErrorsExport(IEnumerable<AppError> errors, AppType appType, IEnumerable<string> filters, DateTime? timestamp = null)
            : base(GetDocumentName(appType), filters, timestamp)
        {
            ContentRows = new AppErrorRowProvider(errors);
        }

        private static string GetDocumentName(AppType appType)
        {
            // The type name comes from EnumNames. Only DataPro2 and DataPro900 get the "SelvaRa
            // Elite - " prefix, and any other type returns the bare formatted name.
            string errorName = string.Format(DsResources.Export_AppErrors, EnumNames.GetName(appType));
            switch (appType)
            {
                case AppType.DataPro2:
                    return "SelvaRa Elite - " + errorName;
                case AppType.DataPro900:
                    return "SelvaRa Elite - " + errorName;
            }
            return errorName;
        }
    }
}
