using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class SelectTimeZoneDialog : Dialog
    {
        public SelectTimeZoneDialog(SelectTimeZoneDialogVM context) : base(context) => InitializeComponent();
    }
}
