/*
 * Serves as the base for view models that act on the device currently selected in the device
 * service. The service owns the state: its DeviceChanged and MeasurementStateChanged events make
 * the handlers here read back the current device and measurement flag into DeviceInterface and
 * IsMeasuring. Every change of either property refreshes the CanExecute state of the five device
 * commands, so bound buttons follow the device and the measurement. The constructor attaches to
 * the service events and takes the initial state. Dispose detaches those handlers again.
 */
using TelneVia.Common.Commands;
using TelneVia.Common.Services.Interfaces;
using TelneVia.Devices;
using TelneVia.Devices.Ens16x;
using static TelneVia.Devices.Ens16x.ENS160;
using TelneVia.Ens16xDashboard.Localization;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using TelneVia.Ens16xDashboard.ViewModels.Interfaces;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    public class DeviceInterfaceViewModelBase : ViewModelBase
        {
        #region Fields

        /// <summary>
        /// Backing field of IsMeasuring; only writes through the property raise notifications and
        /// refresh the commands.
        /// </summary>
        public bool isMeasuring;
        private ENS160 deviceInterface;

        private DelegateCommand<ENS160> selectDeviceInterfaceCommand;
        private DelegateCommand<MeasurementTimerMode> startMeasurementCommand;
        private DelegateCommand stopMeasurementCommand;
        private DelegateCommand writeConfigCommand;
        private DelegateCommand<OperatingMode> setOpModeCommand;
        private DelegateCommand resetBaselinesCommand;
        #endregion

        #region Properties

        /// <summary>
        /// The device manager's shared collection, so every view model built on this class sees the
        /// same instance.
        /// </summary>
        public ObservableCollection<ENS160> Devices => DeviceManager.SharedInstance.Devices;


        public BridgeInfo BridgeInfo { get; }

        public ENS160 DeviceInterface
        {
            get => deviceInterface;
            protected set
            {
                // Commands are refreshed and SelectedDevice is raised only when SetProperty
                // reports a change; SelectedDevice is raised because its getter returns this
                // value.
                if (SetProperty(ref deviceInterface, value))
                {
                    StartMeasurementCommand.RaiseCanExecuteChangedDispatched();
                    StopMeasurementCommand.RaiseCanExecuteChangedDispatched();
                    WriteConfigCommand.RaiseCanExecuteChangedDispatched();
                    SetOpModeCommand.RaiseCanExecuteChangedDispatched();
                    ResetBaselinesCommand.RaiseCanExecuteChangedDispatched();

                    OnPropertyChanged("SelectedDevice");
                }
            }
        }

        public bool IsMeasuring
        {
            get => isMeasuring;
            protected set
            {
                // Start, stop and reset-baselines read IsMeasuring in their CanExecute;
                // write-config and set-mode are refreshed as well.
                if (SetProperty(ref isMeasuring, value))
                {
                    StartMeasurementCommand.RaiseCanExecuteChangedDispatched();
                    StopMeasurementCommand.RaiseCanExecuteChangedDispatched();
                    WriteConfigCommand.RaiseCanExecuteChangedDispatched();
                    SetOpModeCommand.RaiseCanExecuteChangedDispatched();
                    ResetBaselinesCommand.RaiseCanExecuteChangedDispatched();
                }
            }
        }

        public ENS160 SelectedDevice
        {
            get { return DeviceInterface; }
            // The setter stores nothing; the service selects the device, and the value reaches
            // DeviceInterface only through DeviceChanged and OnDeviceChanged, which then raise
            // SelectedDevice.
            set { DeviceService.SelectDeviceInterface(value); }
        }

        #region Commands

        /// <summary>
        /// No CanExecute predicate, so a device can be selected at any time.
        /// </summary>
        public DelegateCommand<ENS160> SelectDeviceInterfaceCommand => selectDeviceInterfaceCommand ?? (selectDeviceInterfaceCommand = new DelegateCommand<ENS160>(DeviceService.SelectDeviceInterface));

        /// <summary>
        /// The timer-mode parameter is ignored by the predicate: starting needs a device and no
        /// running measurement.
        /// </summary>
        public DelegateCommand<MeasurementTimerMode> StartMeasurementCommand => startMeasurementCommand ?? (startMeasurementCommand = new DelegateCommand<MeasurementTimerMode>(DeviceService.StartMeasurement, (timerMode) => { return DeviceInterface != null && !IsMeasuring; }));

        public DelegateCommand StopMeasurementCommand => stopMeasurementCommand ?? (stopMeasurementCommand = new DelegateCommand(DeviceService.StopMeasurement, () => { return DeviceInterface != null && IsMeasuring; }));

        public DelegateCommand WriteConfigCommand => writeConfigCommand ?? (writeConfigCommand = new DelegateCommand(ExecuteWriteConfig, () => { return DeviceInterface != null; }));

        public DelegateCommand<OperatingMode> SetOpModeCommand => setOpModeCommand ?? (setOpModeCommand = new DelegateCommand<OperatingMode>(ExecuteSetOpModeCommand, (opMode) => { return DeviceInterface != null; }));

        /// <summary>
        /// Resetting baselines needs a device and is blocked while measuring.
        /// </summary>
        public DelegateCommand ResetBaselinesCommand => resetBaselinesCommand ?? (resetBaselinesCommand = new DelegateCommand(ExecuteResetBaselines, () => { return DeviceInterface != null && !IsMeasuring; }));
        #endregion

        #region Services

        /// <summary>
        /// Set once in the constructor; the commands above call into it.
        /// </summary>
        internal IDeviceService DeviceService { get; private set; }

        protected INotificationService NotificationService { get; private set; }

        protected IDialogService DialogService { get; private set; }

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// A field initializer, so it runs before the constructor body and the lock object exists
        /// when collection synchronization is enabled.
        /// </summary>
        private object devicesLock = ((ICollection)DeviceManager.SharedInstance.Devices).SyncRoot;

        public DeviceInterfaceViewModelBase(IAssemblyInfoService assemblyInfoService, IHelpService helpService, INotificationService notificationService, IDialogService dialogService, IDeviceService deviceService) : base(assemblyInfoService, helpService)
        {
            DeviceService = deviceService;
            NotificationService = notificationService;
            DialogService = dialogService;

            // Lets the shared device collection be changed off the UI thread while bound views
            // read it under its own SyncRoot, the lock that the device manager takes to change it.
            BindingOperations.EnableCollectionSynchronization(Devices, devicesLock);
            DeviceService.DeviceChanged += OnDeviceChanged;
            DeviceService.MeasurementStateChanged += OnMeasurementStateChanged;

            // Read once here and not refreshed by any event handler in this class.
            BridgeInfo = DeviceService.GetBridgeInfo();
            // Set after the handlers are attached, so an early DeviceChanged still ends in the
            // current device, and a measurement already running is shown as running.
            DeviceInterface = DeviceService.GetDeviceInterface();
            IsMeasuring = DeviceService.GetIsMeasuring();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Without detaching, the service keeps references to these handlers and keeps updating
        /// this view model after its window is gone.
        /// </summary>
        public virtual void Dispose()
        {
            DeviceService.DeviceChanged -= OnDeviceChanged;
            DeviceService.MeasurementStateChanged -= OnMeasurementStateChanged;
        }

        /// <summary>
        /// The handler ignores the event arguments and reads the state back from the service, so
        /// repeated or late events still end in the current device.
        /// </summary>
        protected virtual void OnDeviceChanged(object sender, EventArgs e)
        {
            DeviceInterface = DeviceService.GetDeviceInterface();
        }

        protected virtual void OnMeasurementStateChanged(object sender, EventArgs e)
        {
            IsMeasuring = DeviceService.GetIsMeasuring();
        }

        protected virtual void ExecuteWriteConfig()
        {
            // A running measurement is stopped first; CanExecute is true only with a device
            // present and a measurement running, and WriteConfig is called in either case.
            if (StopMeasurementCommand.CanExecute())
            {
                StopMeasurementCommand.Execute();
            }

            DeviceService.WriteConfig();
        }

        protected virtual void ExecuteSetOpModeCommand(OperatingMode opMode)
        {
            if (DeviceInterface != null)
            {
                // The mode is set on the device first, and only then is a running measurement
                // stopped.
                DeviceInterface.SetOperatingMode(opMode);

                if (StopMeasurementCommand.CanExecute())
                {
                    StopMeasurementCommand.Execute();
                }
            }
        }

        protected virtual void ExecuteResetBaselines()
        {
            // The service's true or false result picks the notification; exceptions from the reset
            // are not caught here.
            if (DeviceService.ResetBaselines())
            {
                NotificationService.Success(Strings.ResetBaselinesMessageSuccess, Strings.ResetBaselinesMessageTitle);
            }
            else
            {
                NotificationService.Error(Strings.ResetBaselinesMessageFailure, Strings.ResetBaselinesMessageTitle);
            }
        }
        #endregion
    }
}
