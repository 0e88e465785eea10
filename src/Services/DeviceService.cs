/*
 * Holds the selected sensor, its bridge info and the measuring flag, and runs sampling in one of
 * two ways. Either its own one-second timer calls Measure, or the sensor's DataReady event reports
 * each sample. Both paths end in OnDataReady, which writes the sample to the sensor's logger and
 * raises MeasurementDataUpdated. Selecting a device stops any measurement first, so no timer or
 * handler stays attached to the old sensor.
 */
using At2Tools.Shepherd.Logging;
using System;
using System.Linq;
using System.Threading;
using TelneVia.Devices;
using TelneVia.Devices.Ens16x;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services.Interfaces;

namespace TelneVia.Ens16xDashboard.Services
{
    /// <summary>
    /// Owns the selected sensor and its measurement; events may come from timer threads.
    /// </summary>
    public class DeviceService : IDeviceService
    {
        #region Fields

        private readonly BridgeInfo bridgeInfo = new BridgeInfo();
        private ENS160 device;
        private Timer manualTimer;
        /// <summary>
        /// Read on timer threads, so it is volatile.
        /// </summary>
        private volatile bool isMeasuring;

        #endregion

        #region Events

        public event EventHandler DeviceChanged;
        public event EventHandler MeasurementStateChanged;
        public event EventHandler MeasurementDataUpdated;

        #endregion

        #region Service

        public BridgeInfo GetBridgeInfo() => bridgeInfo;

        public ENS160 GetDeviceInterface() => device;

        public bool GetIsMeasuring() => isMeasuring;

        /// <summary>
        /// Looks for sensors on the bridge and selects the first one found.
        /// </summary>
        public void Initialize()
        {
            // Search adds only sensors not yet listed, so calling this again keeps the existing
            // objects; an empty list selects null.
            DeviceManager.SharedInstance.Search();
            SelectDeviceInterface(DeviceManager.SharedInstance.Devices.FirstOrDefault());
        }

        public void SelectDeviceInterface(ENS160 newDevice)
        {
            // Has to run before the swap, because it unhooks DataReady from the old device.
            StopMeasurement();
            device = newDevice;
            bridgeInfo.Reset();
            if (device != null)
            {
                // Without reset, defaults are restored only the first time a chip is initialized,
                // so returning to a sensor keeps its configuration.
                device.Init(false);
                bridgeInfo.ChipType = device.ChipType;
                bridgeInfo.IsInitialized = true;
            }
            // Raised after every field is set; the data cache rebuilds its buffers in response.
            DeviceChanged?.Invoke(this, EventArgs.Empty);
        }

        public void RestoreDeviceDefaults()
        {
            device?.RestoreDefaults();
        }

        public void LoadConfig(string path)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Measurement

        /// <summary>
        /// Manual: this service's timer has the sensor take a sample every second. Internal: the
        /// sensor's own clock reports each sample.
        /// </summary>
        public void StartMeasurement(MeasurementTimerMode timerMode = MeasurementTimerMode.Manual)
        {
            // A second start is ignored, so at most one timer or subscription exists.
            if (device == null || isMeasuring)
            {
                return;
            }

            // Measure throws outside Standard, Test and Custom; only the sleeping modes are
            // changed, so Test or Custom is kept.
            if (device.OpMode == ENS160.OperatingMode.DeepSleep || device.OpMode == ENS160.OperatingMode.Idle)
            {
                device.SetOperatingMode(ENS160.OperatingMode.Standard);
            }
            // Opens a new CSV file in the logger's FolderPath, which must already be set.
            device.Logger.Start();
            // Set before sampling starts so that OnDataReady does not drop the first sample.
            isMeasuring = true;

            if (timerMode == MeasurementTimerMode.Manual)
            {
                // First tick after one second, then every second; the state argument keeps the
                // callback on this sensor.
                manualTimer = new Timer(OnManualTimer, device, 1000, 1000);
            }
            else
            {
                device.DataReady += OnDataReady;
            }
            MeasurementStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void StopMeasurement()
        {
            if (!isMeasuring)
            {
                return;
            }

            // Cleared first, so a sample already in flight is dropped by OnDataReady.
            isMeasuring = false;
            manualTimer?.Dispose();
            manualTimer = null;
            // Removing a handler that was never added does nothing, so this line covers both
            // modes.
            device.DataReady -= OnDataReady;
            MeasurementStateChanged?.Invoke(this, EventArgs.Empty);
        }

        public void WriteConfig()
        {
            device?.WriteConfig();
        }

        /// <summary>
        /// False when there is no sensor or it refuses.
        /// </summary>
        public bool ResetBaselines()
        {
            try
            {
                device?.ResetBaselines();
                // No sensor gives false without a call.
                return device != null;
            }
            catch (ENSException ex)
            {
                Log.Exception(ex);
                return false;
            }
        }

        private void OnManualTimer(object state)
        {
            try
            {
                ((ENS160)state).Measure();
                // The manual path passes the device as sender, just as the sensor's own event
                // does.
                OnDataReady(state, EventArgs.Empty);
            }
            catch (ENSException ex)
            {
                Log.Exception(ex);
            }
        }

        /// <summary>
        /// Logs the sample and tells the listeners; a sample that comes after the stop is dropped.
        /// </summary>
        private void OnDataReady(object sender, EventArgs e)
        {
            if (isMeasuring)
            {
                ((ENS160)sender).Logger.Write();
                MeasurementDataUpdated?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
