/*
 * Declares the enumerations for the graph x-axis kind, the measurement timer source and the
 * navigation pages of the main window.
 */
using System.Windows.Markup;

namespace TelneVia.Ens16xDashboard.Models
{
    public enum AbscissaType
    {
        SampleCount,
        DateTime
    }

    public enum MeasurementTimerMode
    {
        Manual,
        Internal
    }

    public enum NavigationContext
    {
        Dashboard,
        Test,
        Graphs,
        OperatingMode,
        CustomPattern,
        LoggingSettings,
        System
    }
}
