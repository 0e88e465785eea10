/*
 * Code-behind for a user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for LoggingSettingsContext.xaml
    /// </summary>
    public partial class LoggingSettingsContext : UserControl
    {
        public LoggingSettingsContext()
        {
            InitializeComponent();
        }
    }
}
