/*
 * Commands of an About window: one opens the license agreement, and one takes a string argument
 * for a web link.
 */
using TelneVia.Common.Commands;
using TelneVia.Ens16xDashboard.Models;

namespace TelneVia.Ens16xDashboard.ViewModels.Interfaces
{
    public interface IAboutWindowViewModel
    {
        DelegateCommand OpenLicenseAgreementCommand { get; }
        DelegateCommand<string> OpenWebLinkCommand { get; }
    }
}
