using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class GraphOptionsDialog : Dialog
    {
        public GraphOptionsDialog(GraphOptionsDialogVM context) : base(context) => InitializeComponent();
    }
}
