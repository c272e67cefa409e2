using System.Collections.Generic;

namespace SelvaRa.Objects.Data
{
    /// <summary>
    /// The result summaries parsed for one protocol run.
    /// </summary>
    public class ResultSummaryCollection : List<ProtocolResultSummary>
    {
    }
}
