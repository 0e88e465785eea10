using System.Windows;

namespace TelneVia.Ens16xDashboard.Views.Windows
{
    /// <summary>
    /// Interaction logic for ColorPaletteWindow.xaml
    /// </summary>
    public partial class ColorPaletteWindow : Window
    {
        public ColorPaletteWindow()
        {
            InitializeComponent();
        }
    }
}
