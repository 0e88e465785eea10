/*
 * Drives the main dashboard window. It holds the graph display settings, the operating-mode lists
 * and the logging-folder, firmware and trims commands, all built on the device interface and
 * services the base class supplies. The constructor subscribes to the data cache's buffer-change
 * event, initializes the device service and then performs a silent dashboard reset. A device
 * change rebuilds the mode list and re-queries every device-dependent command. A measurement-state
 * change re-queries the two commands that are blocked during a measurement. The logging, firmware
 * and trims commands stay disabled while DeviceInterface is null.
 */
using At2Tools;
using TelneVia.Common.Commands;
using TelneVia.Common.Services.Interfaces;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using ADT = At2Tools.Data;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    using TelneVia.Ens16xDashboard.Models;
    using TelneVia.Ens16xDashboard.Services.Interfaces;
    using TelneVia.Ens16xDashboard.ViewModels;
    using TelneVia.Ens16xDashboard.ViewModels.Interfaces;
    using TelneVia.Ens16xDashboard.Views.Windows;
    using TelneVia.Common.Services.Interfaces;
    using TelneVia.Common.Services;
    using TelneVia.Common.Commands;
    using TelneVia.Common.Converters;

    using TelneVia.Devices;
    using TelneVia.Devices.Ens16x;
    using At2Tools.min.Data;
    using At2Tools.Shepherd;
    using At2Tools.Shepherd.Logging;
    using TelneVia.Ens16xDashboard.Localization;
    using TelneVia.Ens16xDashboard.Helper;
    using TelneVia.Ens16xDashboard.Services;

    public class MainWindowViewModel : DeviceInterfaceViewModelBase, IMainWindowViewModel
    {
        #region View commands

        /// <summary>
        /// Raised near the end of each reset, after device defaults are restored, so listeners see
        /// the reset state. It carries no data.
        /// </summary>
        public event EventHandler DashboardReset;

        #endregion
        #region View properties

        #region Localization

        /// <summary>
        /// Joins AppTitle and AppVersion with " v" between them.
        /// </summary>
        public string Title
        {
            get { return AppTitle + " v" + AppVersion; }
        }

        private NavigationContext activeContext;
        public NavigationContext ActiveContext
        {
            get => activeContext;
            set
            {
                // Help text is swapped only when SetProperty returns true and the help panel is
                // already open. A closed panel is left alone.
                if (SetProperty(ref activeContext, value))
                {
                    if (HelpInfo.ShowHelp)
                    {
                        string helpText = null;
                        // Test and CustomPattern have no case, so for them ShowHelpCommand
                        // receives null and the open panel shows no text.
                        switch (value)
                        {
                            case NavigationContext.Dashboard:       helpText = Strings.HelpPanelDashboard;      break;
                            case NavigationContext.Graphs:          helpText = Strings.HelpPanelGraphs;         break;
                            case NavigationContext.LoggingSettings: helpText = Strings.HelpPanelLogging;        break;
                            case NavigationContext.OperatingMode:   helpText = Strings.HelpPanelOperatingModes; break;
                            case NavigationContext.System:          helpText = Strings.HelpPanelSystem;         break;
                        }
                        ShowHelpCommand.Execute(helpText);
                    }
                }
            }
        }

        #endregion
        #region Dashboard

        /// <summary>
        /// The three flag defaults here equal the values ExecuteResetDashboardCommand reapplies, so
        /// the constructor's reset leaves them unchanged.
        /// </summary>
        private bool useLogScaleForResistanceGraphs = true;
        public bool UseLogScaleForResistanceGraphs
        {
            get => useLogScaleForResistanceGraphs;
            set => SetProperty(ref useLogScaleForResistanceGraphs, value);
        }

        private bool enableGraphMouseTracking = false;
        public bool EnableGraphMouseTracking
        {
            get => enableGraphMouseTracking;
            set => SetProperty(ref enableGraphMouseTracking, value);
        }

        private bool enableGraphAutoFit = true;
        public bool EnableGraphAutoFit
        {
            get => enableGraphAutoFit;
            set => SetProperty(ref enableGraphAutoFit, value);
        }

        /// <summary>
        /// Starts as SampleCount, the first enum value, but the reset run by the constructor
        /// switches it to DateTime.
        /// </summary>
        private AbscissaType graphAbscissaType;
        public AbscissaType GraphAbscissaType
        {
            get => graphAbscissaType;
            set
            {
                SetProperty(ref graphAbscissaType, value);
            }
        }

        /// <summary>
        /// Proxy for the data cache buffer names.
        /// </summary>
        private IList<string> dataCacheBufferNames;
        /// <summary>
        /// Assigned a fresh list by the constructor and by OnDataBuffersChanged, so bindings get
        /// one change for the whole list rather than tracking item edits.
        /// </summary>
        public IList<string> DataCacheBufferNames
        {
            get => dataCacheBufferNames;
            private set => SetProperty(ref dataCacheBufferNames, value);
        }

        public IList<SeriesBuffer<double>> DataCacheBuffers
        {
            // Has no backing field, so each read asks the data cache service. Its change
            // notification is therefore raised by hand in OnDataBuffersChanged.
            get => DataCacheService.GetDataCacheBuffers();
        }

        public IEnumerable<object> OpModes
        {
            get
            {
                // Lists all OperatingMode values through the enum items converter and keeps the
                // first three, or four when the chip is ENS161. A null device counts as not
                // ENS161. A converter result that is not an IEnumerable<object> makes the property
                // return null.
                IEnumerable<object> allOpModes = new EnumToItemsSourceConverter().Convert(typeof(ENS160.OperatingMode), Type.GetType("IEnumerable"), null, CultureInfo.InvariantCulture) as IEnumerable<object>;
                if (allOpModes != null)
                {
                    int takeCount = 0;
                    if (DeviceInterface?.ChipType == ChipTypeIdentifier.ENS161)
                    {
                        takeCount = 1;
                    }
                    return allOpModes.Take(3 + takeCount);
                }
                return null;
            }
        }

        /// <summary>
        /// Get-only and created once in the constructor. OnDeviceChanged clears and refills this
        /// same instance, so bound views keep their reference and see collection changes rather
        /// than a property change.
        /// </summary>
        public ICollection<ENS160.OperatingMode> AvailableOpModes { get; }

        public int DefaultGraphIndex4
        {
            // Returns 10 for ENS161 and 9 for any other chip or no device. DefaultGraphIndex5
            // shifts by one the same way, with 13 and 12.
            get { return DeviceInterface?.ChipType == ChipTypeIdentifier.ENS161 ? 10 : 9; }
        }

        public int DefaultGraphIndex5
        {
            get { return DeviceInterface?.ChipType == ChipTypeIdentifier.ENS161 ? 13 : 12; }
        }

        #endregion
        #region View commands

        private DelegateCommand<string> changeStoreDataFolderCommand;
        public DelegateCommand<string> ChangeStoreDataFolderCommand
        {
            // Commands are created on first access and cached through ??=. Their CanExecute
            // lambdas are re-queried when OnDeviceChanged calls RaiseCanExecuteChangedDispatched.
            get => changeStoreDataFolderCommand ??= new DelegateCommand<string>(ExecuteChangeStoreDataFolderCommand
                                                                                , (path) =>
                                                                                {
                                                                                    return DeviceInterface != null;
                                                                                });
        }

        private DelegateCommand setDefaultStoreDataFolderCommand;
        public DelegateCommand SetDefaultStoreDataFolderCommand
        {
            get => setDefaultStoreDataFolderCommand ??= new DelegateCommand(ExecuteSetDefaultStoreDataFolderCommand
                                                                            , () =>
                                                                            {
                                                                                return DeviceInterface != null;
                                                                            });
        }

        private DelegateCommand openStoreDataFolderCommand;
        public DelegateCommand OpenStoreDataFolderCommand
        {
            get => openStoreDataFolderCommand ??= new DelegateCommand(ExecuteOpenStoreDataFolderCommand
                                                                        , () =>
                                                                        {
                                                                            // Also requires a logger with a non-blank
                                                                            // CurrentFilePath, because the handler opens the
                                                                            // folder of that file rather than the configured
                                                                            // folder.
                                                                            return DeviceInterface != null
                                                                                    && DeviceInterface.Logger != null
                                                                                    && !string.IsNullOrWhiteSpace(DeviceInterface.Logger.CurrentFilePath);
                                                                        });
        }

        private DelegateCommand openFirmwareWindowCommand;
        public DelegateCommand OpenFirmwareWindowCommand
        {
            get => openFirmwareWindowCommand ??=  new DelegateCommand(ExecuteOpenFirmwareWindowCommand
                                                                        , () =>
                                                                        {
                                                                            // Disabled while a measurement runs.
                                                                            // OnMeasurementStateChanged re-queries this
                                                                            // predicate and the matching one of
                                                                            // ViewTrimsCommand.
                                                                            return DeviceInterface != null && !IsMeasuring;
                                                                        });
        }

        private DelegateCommand<bool> resetDashboardCommand;
        public DelegateCommand<bool> ResetDashboardCommand
        {
            // Has no CanExecute predicate, so a reset is allowed with or without a device. The
            // bool argument is the silent flag.
            get => resetDashboardCommand ??= new DelegateCommand<bool>(ExecuteResetDashboardCommand);
        }

        private DelegateCommand viewTrimsCommand;
        public DelegateCommand ViewTrimsCommand
        {
            get => viewTrimsCommand ??= new DelegateCommand(ExecuteViewTrimsCommand
                                                            , () =>
                                                            {
                                                                return DeviceInterface != null && !IsMeasuring;
                                                            });
        }

        #endregion
        #endregion

        /// <summary>
        /// A factory rather than a window instance, so each run of the firmware command gets a new
        /// window.
        /// </summary>
        protected Func<UpdateFirmwareWindow> FirmwareWindow { get; private set; }
        protected IDataCacheService DataCacheService { get; private set; }
        protected IWindowService WindowService { get; private set; }

        public MainWindowViewModel(Func<UpdateFirmwareWindow> firmwareWindow, IAssemblyInfoService assemblyInfoService, IHelpService helpService, IDeviceService deviceService, IDataCacheService dataCacheService,
            INotificationService notificationService, IDialogService dialogService, IWindowService windowService)
            : base(assemblyInfoService, helpService, notificationService, dialogService, deviceService)
        {
            FirmwareWindow = firmwareWindow;
            WindowService = windowService;

            // eval services
            DataCacheService = dataCacheService;
            // Subscribed before the device service is initialized, so any buffer-set change raised
            // from then on rebuilds the names list.
            DataCacheService.DataBuffersChanged += OnDataBuffersChanged;

            // init cache view properties
            DataCacheBufferNames = new List<string>();

            // Created before DeviceService.Initialize, because OnDeviceChanged writes into this
            // collection whenever the device changes.
            AvailableOpModes = new System.Collections.ObjectModel.ObservableCollection<ENS160.OperatingMode>();

            DeviceService.Initialize();

            // A silent reset: it applies all dashboard defaults and restores device defaults
            // without showing the success notification.
            ExecuteResetDashboardCommand(true);
        }

        protected override void OnDeviceChanged(object sender, EventArgs e)
        {
            base.OnDeviceChanged(sender, e);

            // The logging folder returns to the default location on every device change. The
            // helper does nothing when the new device or its logger is null.
            ExecuteSetDefaultStoreDataFolderCommand();

            // Invoke runs the refill on the UI thread and waits for it, because views bind this
            // observable collection. DeepSleep, Idle and Standard are always offered, and Test is
            // added only for ENS161.
            Application.Current.Dispatcher.Invoke(() =>
            {
                AvailableOpModes.Clear();
                AvailableOpModes.Add(ENS160.OperatingMode.DeepSleep);
                AvailableOpModes.Add(ENS160.OperatingMode.Idle);
                AvailableOpModes.Add(ENS160.OperatingMode.Standard);
                if (DeviceInterface != null && DeviceInterface.ChipType == ChipTypeIdentifier.ENS161)
                {
                    AvailableOpModes.Add(ENS160.OperatingMode.Test);
                }
            });
            // OpModes is computed from the chip type, so bindings are told to read it again.
            OnPropertyChanged(nameof(OpModes));

            // Re-queries every command whose CanExecute depends on DeviceInterface.
            ChangeStoreDataFolderCommand.RaiseCanExecuteChangedDispatched();
            SetDefaultStoreDataFolderCommand.RaiseCanExecuteChangedDispatched();
            OpenStoreDataFolderCommand.RaiseCanExecuteChangedDispatched();
            OpenFirmwareWindowCommand.RaiseCanExecuteChangedDispatched();
            ViewTrimsCommand.RaiseCanExecuteChangedDispatched();
        }

        protected override void OnMeasurementStateChanged(object sender, EventArgs e)
        {
            base.OnMeasurementStateChanged(sender, e);

            // Only these two commands test IsMeasuring, so only they need re-querying here.
            OpenFirmwareWindowCommand.RaiseCanExecuteChangedDispatched();
            ViewTrimsCommand.RaiseCanExecuteChangedDispatched();
        }

        #region Actions

        protected void OnDataBuffersChanged(object sender, EventArgs e)
        {
            // Names are rebuilt from the service's current buffers in the same order. The computed
            // DataCacheBuffers property is then announced so bound views read it again.
            DataCacheBufferNames = DataCacheBuffers.Select(b => b.Name).ToList();
            OnPropertyChanged(nameof(DataCacheBuffers));
        }

        #endregion
        #region Commands

        private void ExecuteResetDashboardCommand(bool silent = false)
        {
            // The order is: logging folder and graph settings, then each buffer, then device
            // defaults, then the DashboardReset event. The notification comes last, so it follows
            // a completed reset.
            ExecuteSetDefaultStoreDataFolderCommand();
            GraphAbscissaType = AbscissaType.DateTime;
            UseLogScaleForResistanceGraphs = true;
            EnableGraphMouseTracking = false;
            EnableGraphAutoFit = true;

            // Each buffer is disabled while its End is set to -1 and its time and min/max values
            // are reset, then enabled again. An empty buffer list skips this step.
            foreach (var buffer in DataCacheBuffers)
            {
                buffer.IsEnabled = false;
                buffer.End = -1;
                buffer.ResetTime();
                buffer.ResetMinMaxValues();
                buffer.IsEnabled = true;
            }

            DeviceService.RestoreDeviceDefaults();

            DashboardReset?.Invoke(this, EventArgs.Empty);

            // The constructor passes true, so the startup reset stays quiet. A reset run with
            // false shows a success notification.
            if (!silent)
            {
                NotificationService.Success(Strings.ResetDashboardMessage, Strings.ResetDashboardMessageTitle);
            }
        }

        private void ExecuteChangeStoreDataFolderCommand(string path)
        {
            if (DeviceInterface != null && DeviceInterface.Logger != null)
            {
                // The passed path only picks the dialog's start folder. If it names an existing
                // file, or a path whose parent folder exists, its DirectoryName is used; otherwise
                // the dialog starts with an empty default.
                string defaultPath = "";
                if (!string.IsNullOrWhiteSpace(path))
                {
                    var fileInfo = new FileInfo(path);
                    if (fileInfo.Exists || Directory.Exists(fileInfo.DirectoryName))
                    {
                        defaultPath = fileInfo.DirectoryName;
                    }
                }

                path = DialogService.OpenFolder(Strings.DialogStoreDataChangeFolderTitle, defaultPath);
                // A blank dialog result leaves the logger folder unchanged. Otherwise the new
                // folder is set and the open-folder command is re-queried.
                if (!string.IsNullOrWhiteSpace(path))
                {
                    DeviceInterface.Logger.FolderPath = path;

                    OpenStoreDataFolderCommand.RaiseCanExecuteChanged();
                }
            }
        }

        private void ExecuteSetDefaultStoreDataFolderCommand()
        {
            if (DeviceInterface != null && DeviceInterface.Logger != null)
            {
                try
                {
                    // The folder is LocalStoragePath joined with the configured default subfolder.
                    // Any exception from building or setting it is logged and swallowed, so the
                    // constructor and the device-change handler carry on.
                    string path = Path.Combine(LocalStoragePath, Config.Settings.DefaultStoreDataFolder);
                    DeviceInterface.Logger.FolderPath = path;
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
        }

        private void ExecuteOpenStoreDataFolderCommand()
        {
            if (DeviceInterface != null && DeviceInterface.Logger != null)
            {
                try
                {
                    // Opens the folder of the current log file, not Logger.FolderPath. Failures,
                    // including from Process.Start, are only logged.
                    string path = DeviceInterface.Logger.CurrentFilePath;
                    if (path != null && !string.IsNullOrWhiteSpace(path))
                    {
                        var fileInfo = new FileInfo(path);
                        System.Diagnostics.Process.Start(fileInfo.DirectoryName);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
        }

        private void ExecuteOpenFirmwareWindowCommand()
        {
            var window = FirmwareWindow.Invoke();
            // ShowDialog blocks until the firmware window closes.
            window.ShowDialog();
        }

        private void ExecuteViewTrimsCommand()
        {
            if (DeviceInterface != null && !IsMeasuring)
            {
                try
                {
                    // Failures in reading and serializing the info block are only logged by the
                    // outer catch. Failures in writing or opening the file are caught by the inner
                    // catch, which also shows them as a notification.
                    string trimsJson = DeviceInterface.ReadInfoBlock().ToJson();
                    // The file name is the bridge chip type and device serial joined by an
                    // underscore, plus the .Trims extension. For example, chip ENS161 and serial S
                    // give ENS161_S.Trims. WriteAllText overwrites an earlier file of that name.
                    string path = Path.Combine(AssemblyInfoService.GetLocalStoragePath(), string.Format("{0}_{1}.Trims", BridgeInfo.ChipType, DeviceInterface.Serial));
                    try
                    {
                        File.WriteAllText(path, trimsJson);
                        if (File.Exists(path))
                        {
                            // The path is quoted so Notepad receives it as one argument even when
                            // the storage path contains spaces.
                            System.Diagnostics.Process.Start("notepad.exe", "\"" + path + "\"");
                        }
                    }
                    catch (Exception ex)
                    {
                        NotificationService.Exception(ex, "", "", "Error");
                        Log.Exception(ex);
                    }
                }
                catch (Exception ex)
                {
                    Log.Exception(ex);
                }
            }
        }

        #endregion
    }
}
