/*
 * Gives the about window three commands that open files or links through Process.Start: the
 * license file, the release notes file, and a web address passed in as the command parameter. Each
 * command is created on first read of its property and then reused. The two file commands can run
 * only while their file exists, and they check for the file again when run. The constructor only
 * hands the two services to the base class.
 */
using At2Tools.Shepherd.Logging;
using System.Windows;
using System.IO;
using System.Dynamic;
using TelneVia.Devices;
using TelneVia.Ens16xDashboard.ViewModels.Interfaces;
using TelneVia.Common.Services.Interfaces;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using System.Diagnostics;
using TelneVia.Common.Commands;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    public class AboutWindowViewModel : ViewModelBase, IAboutWindowViewModel
    {
        #region Fields

        /// <summary>
        /// Relative paths, so File.Exists and Process.Start resolve them against the process's
        /// current working directory.
        /// </summary>
        private const string licensePath = "LICENSE.rtf";
        private const string releaseNotesPath = "ReleaseNotes.txt";

        private DelegateCommand openLicenseAgreementCommand;
        private DelegateCommand openReleaseNotesCommand;
        private DelegateCommand<string> openWebLinkCommand;

        #endregion

        #region Properties

        /// <summary>
        /// The CanExecute lambda checks the disk each time it is queried, so the bound control's
        /// state reflects whether the file exists when CanExecute is last evaluated.
        /// </summary>
        public DelegateCommand OpenLicenseAgreementCommand => openLicenseAgreementCommand ?? (openLicenseAgreementCommand = new DelegateCommand(ExecuteOpenLicenseAgreementCommand, () => File.Exists(licensePath)));

        public DelegateCommand OpenReleaseNotesCommand => openReleaseNotesCommand ?? (openReleaseNotesCommand = new DelegateCommand(ExecuteOpenReleaseNotesCommand, () => File.Exists(releaseNotesPath)));

        /// <summary>
        /// No CanExecute predicate, so this command is always enabled.
        /// </summary>
        public DelegateCommand<string> OpenWebLinkCommand => openWebLinkCommand ?? (openWebLinkCommand = new DelegateCommand<string>(ExecuteOpenWebLinkCommand));



        #endregion

        #region Constructors

        public AboutWindowViewModel(IAssemblyInfoService assemblyInfoService, IHelpService helpService) : base(assemblyInfoService, helpService)
        {

        }

        #endregion

        #region Methods

        private void ExecuteOpenLicenseAgreementCommand()
        {
            // Checked again because the file can be removed between CanExecute and Execute; a
            // missing file just means nothing happens, with no message.
            if (File.Exists(licensePath))
            {
                Process.Start(new ProcessStartInfo(licensePath));
            }
        }

        private void ExecuteOpenReleaseNotesCommand()
        {
            if (File.Exists(releaseNotesPath))
            {
                Process.Start(new ProcessStartInfo(releaseNotesPath));
            }
        }

        private void ExecuteOpenWebLinkCommand(string url)
        {
            // The string the view binds as the command parameter goes straight to Process.Start.
            Process.Start(new ProcessStartInfo(url));
        }

        #endregion
    }
}
