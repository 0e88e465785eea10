/*
 * Common base for view models. The constructor reads the application title, product name, file
 * version and local storage path once from the assembly info service. It also keeps the HelpInfo
 * object returned by the help service. The show and hide help commands edit that HelpInfo, so help
 * panel state lives there rather than in the view model.
 */
using At2Tools.Data;
using TelneVia.Common.Commands;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    using TelneVia.Common.Services.Interfaces;

    public class ViewModelBase : BindableBase
    {
        #region Interface

        public string AppTitle { get; }
        public string AppName { get; }
        public string AppVersion { get; }
        public string LocalStoragePath { get; }
        public HelpInfo HelpInfo { get; }

        public bool HasCustomMode { get => false; }

        #endregion

        #region Actions

        private DelegateCommand<string> showHelpCommand;
        public DelegateCommand<string> ShowHelpCommand
        {
            // Both help commands are created lazily on first access and have no CanExecute
            // predicate.
            get => showHelpCommand ??= new DelegateCommand<string>(ExecuteShowHelpCommand);
        }
        private DelegateCommand hideHelpCommand;
        public DelegateCommand HideHelpCommand
        {
            get => hideHelpCommand ??= new DelegateCommand(ExecuteHideHelpCommand);
        }

        #endregion

        #region Services

        protected IAssemblyInfoService AssemblyInfoService       { get; private set; }
        protected IHelpService         HelpService               { get; private set; }

        #endregion

        public ViewModelBase(IAssemblyInfoService assemblyInfoService, IHelpService helpService)
        {
            AssemblyInfoService = assemblyInfoService;
            HelpService         = helpService;

            // Both services are dereferenced immediately, so neither constructor argument may be
            // null.
            HelpInfo        = HelpService.GetHelpInfo();

            AppTitle = AssemblyInfoService.GetEntryAssemblyTitle();
            AppName = AssemblyInfoService.GetEntryAssemblyFileVersionInfo().ProductName;
            AppVersion = AssemblyInfoService.GetEntryAssemblyFileVersionInfo().FileVersion;
            LocalStoragePath = AssemblyInfoService.GetLocalStoragePath();
        }

        // Reacting on Actions
        public void ExecuteShowHelpCommand(string param)
        {
            // Text is set before ShowHelp, so anything reacting to the flag already sees the new
            // text. A null parameter clears the text but still shows the panel.
            HelpInfo.Text = param;
            HelpInfo.ShowHelp = true;
        }

        public void ExecuteHideHelpCommand()
        {
            // Only the flag is cleared, and the last text stays until the next show replaces it.
            HelpInfo.ShowHelp = false;
        }
    }
}
