using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;

namespace TelneVia.Ens16xDashboard.Services
{
    /// <summary>
    /// Hands every view model the one shared help state, so help shown in one view is seen in all.
    /// </summary>
    public class HelpService : IHelpService
    {
        private readonly HelpInfo helpInfo = new HelpInfo();

        public HelpInfo GetHelpInfo()
        {
            return helpInfo;
        }
    }
}
