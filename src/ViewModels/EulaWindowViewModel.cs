/*
 * Supplies the license agreement window with a title made of the application's title and version,
 * and a command the window binds for accepting the license.
 */
using TelneVia.Common;
using TelneVia.Common.Commands;
using TelneVia.Common.Services.Interfaces;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using TelneVia.Ens16xDashboard.ViewModels.Interfaces;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    public class EulaWindowViewModel : ViewModelBase, IEulaWindowViewModel
    {
        #region Fields

        private DelegateCommand acceptLicenseCommand;

        #endregion

        #region Properties

        public string Title
        {
            get
            {
                // Built on every read, for example AppTitle "Dashboard" and AppVersion "1.2.0"
                // give "Dashboard v1.2.0"; it raises no change notification of its own.
                return $"{AppTitle} v{AppVersion}";
            }
        }

        /// <summary>
        /// Created on first read and reused; no CanExecute predicate, so it is always enabled.
        /// </summary>
        public DelegateCommand AcceptLicenseCommand => acceptLicenseCommand ?? (acceptLicenseCommand = new DelegateCommand(ExecuteAcceptLicenseCommand));

        #endregion

        #region Constructors

        public EulaWindowViewModel(IAssemblyInfoService assemblyInfoService, IHelpService helpService) : base(assemblyInfoService, helpService)
        {

        }

        #endregion

        #region Methods

        private void ExecuteAcceptLicenseCommand()
        {
        }
        #endregion
    }
}
