/*
 * Supplies the HelpInfo object that ViewModelBase reads in its constructor.
 */
using TelneVia.Ens16xDashboard.Models;

namespace TelneVia.Ens16xDashboard.Services.Interfaces
{
    public interface IHelpService
    {
        HelpInfo GetHelpInfo();
    }
}
