using SelvaRa.Objects.Data;
using SelvaRa.Objects.Report;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// What a graph window shows: a protocol's chart JSON, or the data of a samples chart.
    /// </summary>
    public class GraphData
    {
        public string Json { get; set; }
        public SamplesReportData SampleData { get; set; }
        public GraphSettings Settings { get; set; }
        public ProtocolResult ProtocolResult { get; set; }
        public bool AllowReporting { get; set; }
    }
}
