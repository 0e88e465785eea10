using TelneVia.Common.Commands;
using TelneVia.Ens16xDashboard.Models;

namespace TelneVia.Ens16xDashboard.ViewModels.Interfaces
{
    /// <summary>
    /// Exposes a window title and the command that accepts the license agreement.
    /// </summary>
    public interface IEulaWindowViewModel
    {
        string Title { get; }

        DelegateCommand AcceptLicenseCommand { get; }
    }
}
