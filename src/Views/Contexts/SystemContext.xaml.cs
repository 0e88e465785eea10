using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for SystemContext.xaml
    /// </summary>
    public partial class SystemContext : UserControl
    {
        public SystemContext()
        {
            // Builds the element tree from the XAML, so the named grid is null until this call
            // returns.
            InitializeComponent();
        }
    }
}
