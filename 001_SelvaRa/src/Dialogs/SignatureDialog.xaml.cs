using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class SignatureDialog : Dialog
    {
        public SignatureDialog(SignatureDialogVM context) : base(context) => InitializeComponent();
    }
}
