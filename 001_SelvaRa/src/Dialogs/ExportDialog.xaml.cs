using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class ExportDialog : Dialog
    {
        public ExportDialog(ExportOptionsDialogVM context) : base(context) => InitializeComponent();
    }
}
