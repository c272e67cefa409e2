using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard;

namespace SelvaRa.Dialogs
{
    public partial class ApplicationPasswordDialog : Dialog
    {
        public ApplicationPasswordDialog(ApplicationPasswordDialogVM context) : base(context) => InitializeComponent();
    }
}
