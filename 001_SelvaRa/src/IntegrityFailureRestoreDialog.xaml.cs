using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa
{
    public partial class IntegrityFailureRestoreDialog : Dialog
    {
        public IntegrityFailureRestoreDialog(IntegrityFailureRestoreDialogVM context) : base(context) => InitializeComponent();
    }
}
