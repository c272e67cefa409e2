using SelvaRa.Library.Wpf.Dialogs;

namespace SelvaRa.Objects.Events
{
    /// <summary>
    /// Asks for a graph window; the advanced one shows a samples chart.
    /// </summary>
    public class GraphEventArgs : DialogEventArgs
    {
        public GraphEventArgs(GraphData graphData, bool isAdvanced) : base(true)
        {
            GraphData = graphData;
            IsAdvanced = isAdvanced;
        }

        public GraphData GraphData { get; }
        public bool IsAdvanced { get; }
    }
}
