using System.Windows;

namespace SelvaRaSetupUI.View
{
    /// <summary>
    /// The setup window: the current wizard page with its title and buttons. Its DataContext is
    /// the install or uninstall wizard.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
