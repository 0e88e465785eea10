/*
 * Code-behind for a user control that loads its XAML layout in the constructor and adds no logic.
 */
using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for OperatingModeContext.xaml
    /// </summary>
    public partial class OperatingModeContext : UserControl
    {
        public OperatingModeContext()
        {
            InitializeComponent();
        }
    }
}
