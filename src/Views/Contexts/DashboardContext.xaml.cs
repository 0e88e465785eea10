using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for DashboardContext.xaml
    /// </summary>
    public partial class DashboardContext : UserControl
    {
        public DashboardContext()
        {
            // Builds the element tree from the XAML, so the named grid is null until this call
            // returns.
            InitializeComponent();
        }
    }
}
