/*
 * Builds a sample result report export, which uses the same DataHistoryRowProvider content as the
 * sample results export under a different title.
 */
using SelvaRa.Localization;
using SelvaRa.Objects.Data;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;

namespace SelvaRa.Services.Export.Documents
{
    public class SampleResultReportExport : DocumentProvider
    {
        public SampleResultReportExport(IEnumerable<SampleResult> samples, IEnumerable<string> filters, DateTime? timestamp = null)
            : base("SelvaRa Elite " + DsResources.Export_SampleResultReport, filters, timestamp)
        {
            ContentRows = new DataHistoryRowProvider(samples);
        }
    }
}
