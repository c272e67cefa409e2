using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard;

namespace SelvaRa.Dialogs
{
    public partial class UserEditDialog : Dialog
    {
        public UserEditDialog(EditUserDialogVM context) : base(context) => InitializeComponent();
    }
}
