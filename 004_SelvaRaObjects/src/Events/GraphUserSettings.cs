using System.Collections.Generic;
using SelvaRa.Objects.Data;
using SelvaRa.Objects.Data.Constants;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// The choices made in the graph options dialog.
    /// </summary>
    public class GraphUserSettings
    {
        public string Name { get; set; }
        public GraphMode SelectedGraphMode { get; set; }
        public GraphDataType SelectedDataTypes { get; set; }
        public IEnumerable<Analyzer> SelectedAnalyzers { get; set; }
    }
}
