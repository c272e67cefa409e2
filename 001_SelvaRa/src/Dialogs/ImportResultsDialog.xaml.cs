using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class ImportResultsDialog : Dialog
    {
        public ImportResultsDialog(ImportResultsDailogVM context) : base(context) => InitializeComponent();
    }
}
