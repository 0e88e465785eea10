using System.Windows;
using TelneVia.Ens16xDashboard.ViewModels;

namespace TelneVia.Ens16xDashboard.Views.Windows
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareWindow.xaml
    /// </summary>
    public partial class UpdateFirmwareWindow : Window
    {
        public UpdateFirmwareWindow(UpdateFirmwareWindowViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;

            // Closes after a successful update; on any close the view model lets go of the device
            // service.
            viewModel.UpdateCompleted += (s, e) => Close();
            Closed += (s, e) => viewModel.Dispose();
        }
    }
}
