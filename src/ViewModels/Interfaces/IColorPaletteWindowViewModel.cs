/*
 * Exposes the settable observable collection of color palettes that a palette window binds to.
 */
using TelneVia.Ens16xDashboard.Models;
using System.Collections.ObjectModel;

namespace TelneVia.Ens16xDashboard.ViewModels.Interfaces
{
    public interface IColorPaletteWindowViewModel
    {
        ObservableCollection<ColorPalette> ColorPalettes { get; set; }
    }
}
