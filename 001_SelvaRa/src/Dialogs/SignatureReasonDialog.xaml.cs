using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard;

namespace SelvaRa.Dialogs
{
    public partial class SignatureReasonDialog : Dialog
    {
        public SignatureReasonDialog(SignatureReasonDialogVM context) : base(context) => InitializeComponent();
    }
}
