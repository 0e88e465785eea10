using System.Windows.Controls;

namespace TelneVia.Ens16xDashboard.Views.Contexts
{
    /// <summary>
    /// Interaction logic for TestContext.xaml
    /// </summary>
    public partial class TestContext : UserControl
    {
        public TestContext()
        {
            // Builds the slider and check box from the XAML; they are null before this call.
            InitializeComponent();
        }
    }
}
