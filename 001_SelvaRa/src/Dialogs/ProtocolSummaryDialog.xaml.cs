using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataHistory;

namespace SelvaRa.Dialogs
{
    public partial class ProtocolSummaryDialog : Dialog
    {
        public ProtocolSummaryDialog(ProtocolSummaryDialogViewModel context) : base(context) => InitializeComponent();
    }
}
