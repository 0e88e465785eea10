/*
 * Builds every service once at start-up and shows the licence dialog modally. Only when that
 * dialog returns true does it build the main window, whose view models all share those same
 * service instances. The About and firmware update windows come from factories, so each opening
 * gets a new window and a new view model.
 */
using System.Windows;
using TelneVia.Common.Services;
using TelneVia.Ens16xDashboard.Services;
using TelneVia.Ens16xDashboard.ViewModels;
using TelneVia.Ens16xDashboard.Views.Windows;

namespace TelneVia.Ens16xDashboard
{
    /// <summary>
    /// Creates each service once and hands the same instances to every view model; the main window
    /// opens only after the licence agreement is accepted.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var assemblyInfoService = new AssemblyInfoService();
            var helpService = new HelpService();
            var notificationService = new NotificationService();
            var dialogService = new DialogService();
            var deviceService = new DeviceService();
            // The cache subscribes to this device service's events in its constructor, so it has
            // to be the same instance the view models get; otherwise its buffers would follow a
            // different sensor.
            var dataCacheService = new DataCacheService(deviceService);

            var eulaWindow = new EulaWindow { DataContext = new EulaWindowViewModel(assemblyInfoService, helpService) };
            // ShowDialog gives a nullable bool, so both false and null end the program.
            if (eulaWindow.ShowDialog() != true)
            {
                Shutdown();
                return;
            }

            MainWindow = new MainWindow(() => new AboutWindow { DataContext = new AboutWindowViewModel(assemblyInfoService, helpService) })
            {
                // The update window disposes its view model when it closes, which is why the
                // factory builds a new view model for each opening.
                DataContext = new MainWindowViewModel(() => new UpdateFirmwareWindow(new UpdateFirmwareWindowViewModel(assemblyInfoService, helpService, notificationService, dialogService, deviceService)),
                    assemblyInfoService, helpService, deviceService, dataCacheService, notificationService, dialogService, new WindowService())
            };
            // From here on, closing the main window is what ends the program.
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow.Show();
        }
    }
}
