/*
 * Builds a sample results export: a fixed "SelvaRa Elite" title for the header block and a
 * DataHistoryRowProvider over the samples.
 */
using SelvaRa.Objects.Data;
using SelvaRa.Services.Export.Providers;
using System;
using System.Collections.Generic;
using SelvaRa.Localization;

namespace SelvaRa.Services.Export.Documents
{
    public class SampleResultExport : DocumentProvider
    {
        public SampleResultExport(IEnumerable<SampleResult> samples, IEnumerable<string> filters, DateTime? timestamp = null)
            : base("SelvaRa Elite " + DsResources.Export_SampleResults, filters, timestamp)
        {
            ContentRows = new DataHistoryRowProvider(samples);
        }
    }
}
