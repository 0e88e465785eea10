/*
 * Writes a user-chosen firmware file to the current device and reports the outcome. The update
 * command initializes the device, turns off the device manager's automatic zombie removal, starts
 * the device's firmware download task, and waits on a pool thread until that task's Finished
 * change sets a volatile flag. The task's Success value then chooses between raising
 * UpdateCompleted with a success message and showing an error. Exceptions are logged and shown,
 * and after a device error the sensor is also sent back to Idle. IsBusy keeps the command disabled
 * while an update runs, and the finally block restores zombie removal and detaches from the task.
 */
using At2Tools.min.Data;
using At2Tools.Shepherd.Logging;
using TelneVia.Common.Commands;
using TelneVia.Common.Services.Interfaces;
using TelneVia.Devices;
using TelneVia.Devices.Ens16x;
using static TelneVia.Devices.Ens16x.ENS160;
using TelneVia.Ens16xDashboard.Localization;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using TelneVia.Ens16xDashboard.ViewModels.Interfaces;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TelneVia.Ens16xDashboard.ViewModels
{
    public class UpdateFirmwareWindowViewModel : DeviceInterfaceViewModelBase, IUpdateFirmwareWindowViewModel
    {
        #region Fields

        private bool isBusy;
        private string currentFile;
        private DownloadFirmwareTask downloadTask;

        private DelegateCommand updateFirmwareCommand;
        #endregion

        #region Properties

        public event EventHandler UpdateCompleted;

        /// <summary>
        /// The setter refreshes the update command on every assignment, whether or not the value
        /// changed.
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                SetProperty(ref isBusy, value);
                UpdateFirmwareCommand.RaiseCanExecuteChanged();
            }
        }

        public string CurrentFile
        {
            get => currentFile;
            set
            {
                SetProperty(ref currentFile, value);
                UpdateFirmwareCommand.RaiseCanExecuteChanged();
            }
        }

        public DownloadFirmwareTask DownloadTask
        {
            get => downloadTask;
            set => SetProperty(ref downloadTask, value);
        }

        /// <summary>
        /// Needs an existing file, a device, no running measurement and no update in progress.
        /// </summary>
        public DelegateCommand UpdateFirmwareCommand => updateFirmwareCommand ?? (updateFirmwareCommand = new DelegateCommand(ExecuteUpdateFirmwareCommand, () => { return File.Exists(CurrentFile) && DeviceInterface != null && !IsMeasuring && !IsBusy; }));

        #endregion

        #region Constructors

        public UpdateFirmwareWindowViewModel(IAssemblyInfoService assemblyInfoService, IHelpService helpService, INotificationService notificationService, IDialogService dialogService, IDeviceService deviceService) : base(assemblyInfoService, helpService, notificationService, dialogService, deviceService)
        {

        }

        #endregion

        #region Methods

        /// <summary>
        /// An async void method, so callers cannot await it; the conditions are checked again
        /// because Execute can be called without CanExecute, and a blank path does nothing.
        /// </summary>
        protected virtual async void ExecuteUpdateFirmwareCommand()
        {
            if (DeviceInterface != null && !string.IsNullOrWhiteSpace(CurrentFile))
            {
                if (File.Exists(CurrentFile))
                {
                    IsBusy = true;

                    try
                    {
                        DeviceInterface.Init(true);
                        // Turned off only for the duration of the update; the finally block turns
                        // it back on whatever the outcome.
                        DeviceManager.SharedInstance.AutoRemoveZombies = false;
                        // Reset before the task starts so flags left over from an earlier run
                        // cannot end this wait early.
                        DownloadResult = false;
                        UpdateFinished = false;
                        DownloadTask = DeviceInterface.AsyncDownloadFirmware(CurrentFile, true);
                        // The handler is attached after the task is returned, so a task that has
                        // finished by then is taken as finished here.
                        DownloadTask.PropertyChanged += DownloadTask_PropertyChanged;
                        if (DownloadTask.Finished)
                        {
                            DownloadTask_PropertyChanged(DownloadTask, new PropertyChangedEventArgs("Finished"));
                        }
                        // The polling runs on a pool thread, so the UI thread is not blocked while
                        // the firmware downloads.
                        await WaitForFirmwareUpdate();

                        if (DownloadResult)
                        {
                            UpdateCompleted?.Invoke(this, EventArgs.Empty);
                            // The firmware version is read from the device after the update for
                            // the message.
                            NotificationService.Success(string.Format(Strings.UpdateFirmwareWindowSuccessMessage, DeviceInterface.FirmwareVersion), "Success");
                        }
                        else
                        {
                            NotificationService.Error(Strings.ErrorFirmwareUpdateFailed, "Error");
                        }
                    }
                    catch (ENSException ex)
                    {
                        Log.Exception(ex);
                        NotificationService.Exception(ex);
                        // After a device error the sensor is put back to Idle before the user
                        // retries; a device that refuses that too is logged.
                        try
                        {
                            DeviceInterface.SetOperatingMode(OperatingMode.Idle);
                        }
                        catch (ENSException idleEx)
                        {
                            Log.Exception(idleEx);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Exception(ex);
                        NotificationService.Exception(ex);
                    }
                    finally
                    {
                        // Runs on success and on every caught exception alike.
                        DeviceManager.SharedInstance.AutoRemoveZombies = true;

                        if (DownloadTask != null)
                        {
                            DownloadTask.PropertyChanged -= DownloadTask_PropertyChanged;
                        }
                    }

                    // Cleared after the try, so the command can be enabled again once the update
                    // is over.
                    IsBusy = false;
                }
                else
                {
                    // Reached when the file was removed between CanExecute and Execute.
                    NotificationService.Error(string.Format(Strings.ErrorFirmwareFileNotFound, CurrentFile), "Error");
                }
            }
        }

        private async Task WaitForFirmwareUpdate()
        {
            await Task.Run(() =>
            {
                // Counts one-second sleeps: after 1000 passes, about 16.7 minutes, Cancel is
                // requested, and again on every later pass; the loop itself ends only when
                // UpdateFinished is set.
                int timeout = 1000;

                while (!UpdateFinished)
                {
                    Thread.Sleep(1000);
                    timeout--;

                    if (timeout < 0)
                    {
                        DownloadTask?.Cancel();
                    }
                }
            });
        }

        /// <summary>
        /// Written in the task's PropertyChanged handler and read by the polling loop on a pool
        /// thread; volatile keeps the loop from reusing a cached value.
        /// </summary>
        private volatile bool UpdateFinished;
        private volatile bool DownloadResult;

        private void DownloadTask_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to any other property of the task are ignored.
            if(e.PropertyName.Equals("Finished"))
            {
                // Success is read when Finished is raised, so it holds the final result; it is
                // set before the flag that ends the wait.
                DownloadResult = DownloadTask.Success;
                UpdateFinished = true;
            }
        }

        #endregion
    }
}
