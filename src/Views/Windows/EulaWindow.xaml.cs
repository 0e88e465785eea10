using System.Windows;

namespace TelneVia.Ens16xDashboard.Views.Windows
{
    /// <summary>
    /// Interaction logic for EulaWindow.xaml
    /// </summary>
    public partial class EulaWindow : Window
    {
        public EulaWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closes the window as accepted; Decline and the close box leave it not accepted.
        /// </summary>
        private void OnAcceptClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
