using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.ViewModels.Reporting;

namespace SelvaRa.Reporting
{
    public partial class PrintPreviewDialog : Dialog
    {
        public PrintPreviewDialog(PrintPreviewDialogVM context) : base(context)
        {
            InitializeComponent();
            ReportBrowser.Attach(_browser, context);
        }
    }
}
