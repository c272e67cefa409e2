using System.Windows;

namespace SelvaRa
{
    /// <summary>
    /// The shell: the menu, the current page and the user and error indicators of SelvaRaViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
