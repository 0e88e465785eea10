/*
 * Hosts the main view, opens the About window modally from the factory passed in, and opens colour
 * palette windows without blocking.
 */
using System;
using System.Windows;
using TelneVia.Ens16xDashboard.ViewModels;

namespace TelneVia.Ens16xDashboard.Views.Windows
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly Func<AboutWindow> aboutWindow;

        public MainWindow(Func<AboutWindow> aboutWindow)
        {
            this.aboutWindow = aboutWindow;
            InitializeComponent();
        }

        private void OnAboutClick(object sender, RoutedEventArgs e)
        {
            // Each click gets a new window from the factory.
            var window = aboutWindow();
            window.Owner = this;
            window.ShowDialog();
        }

        private void OnColorPaletteClick(object sender, RoutedEventArgs e)
        {
            // Not modal, so several palettes can be open at once, each with its own view model.
            new ColorPaletteWindow { Owner = this, DataContext = new ColorPaletteWindowViewModel() }.Show();
        }
    }
}
