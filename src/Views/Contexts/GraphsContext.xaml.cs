using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for GraphsContext.xaml
    /// </summary>
    public partial class GraphsContext : UserControl
    {
        public GraphsContext()
        {
            InitializeComponent();
        }
    }
}
