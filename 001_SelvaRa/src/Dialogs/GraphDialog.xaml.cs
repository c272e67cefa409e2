using SelvaRa.Library.Wpf.Dialogs;
using SelvaRa.Reporting;
using SelvaRa.ViewModels.Data;

namespace SelvaRa.Dialogs
{
    public partial class GraphDialog : Dialog
    {
        public GraphDialog(GraphDialogVM context) : base(context)
        {
            InitializeComponent();
            ReportBrowser.Attach(_browser, context);
        }

        void HandleSaveImage(object sender, System.Windows.RoutedEventArgs e) => ReportBrowser.SaveImage(_browser, (GraphDialogVM)Context);
    }
}
