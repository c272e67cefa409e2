using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Pages.DataGuard;

namespace SelvaRa.Dialogs
{
    public partial class UserRoleEditDialog : Dialog
    {
        public UserRoleEditDialog(EditUserRoleDialogVM context) : base(context) => InitializeComponent();
    }
}
