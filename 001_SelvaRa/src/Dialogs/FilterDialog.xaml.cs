using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data.Filters;

namespace SelvaRa.Dialogs
{
    public partial class FilterDialog : Dialog
    {
        public FilterDialog(FilterDialogVM context) : base(context) => InitializeComponent();
    }
}
