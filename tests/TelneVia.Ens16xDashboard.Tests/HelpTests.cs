/*
 * Checks that two view models given the same help service share one help state. Help shown from
 * the about view is visible, with its text, in the EULA view, and hiding it from the EULA view
 * hides it in the about view as well.
 */
using TelneVia.Common.Services;
using TelneVia.Ens16xDashboard.Localization;
using TelneVia.Ens16xDashboard.Services;
using TelneVia.Ens16xDashboard.ViewModels;
using Xunit;

namespace TelneVia.Ens16xDashboard.Tests
{
    public class HelpTests
    {
        [Fact]
        public void HelpShownInOneViewIsSeenInAnotherAndHides()
        {
            var assemblyInfoService = new AssemblyInfoService();
            var helpService = new HelpService();
            var about = new AboutWindowViewModel(assemblyInfoService, helpService);
            var eula = new EulaWindowViewModel(assemblyInfoService, helpService);

            about.ShowHelpCommand.Execute(Strings.HelpPanelSystem);
            Assert.True(eula.HelpInfo.ShowHelp);
            Assert.StartsWith("[System]", eula.HelpInfo.Text);

            eula.HideHelpCommand.Execute();
            Assert.False(about.HelpInfo.ShowHelp);
        }
    }
}
