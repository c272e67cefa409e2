using System.Collections.Generic;
using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Objects.Data;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks to save the listed sample results, with the filters that selected them, as a report.
    /// </summary>
    public class CreateSampleReportDialogEventArgs : DialogEventArgs
    {
        public CreateSampleReportDialogEventArgs(IEnumerable<SampleResult> samples, short sampleCount, IEnumerable<string> filters) : base(true)
        {
            Samples = samples;
            SampleCount = sampleCount;
            Filters = filters;
        }

        public IEnumerable<SampleResult> Samples { get; }
        public short SampleCount { get; }
        public IEnumerable<string> Filters { get; }
    }
}
