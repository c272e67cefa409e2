/*
 * Holds a split's layout state: the requested and last applied mode, the top-to-bottom size ratio,
 * and the splitter row height kept for restoring a split.
 */
using System.Windows;

namespace SelvaRa.Library.Wpf.Controls
{
    public class SplitContentState
    {
        public SplitContentState()
        {
            RequestedMode = SplitDisplayMode.Split;
        }

        public SplitDisplayMode RequestedMode { get; set; }
        public SplitDisplayMode? CurrentMode { get; set; }

        public double TopSplitHeightRatio { get; set; }

        public GridLength? SplitterSplitHeight { get; set; }
    }
}
