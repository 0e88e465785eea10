using System;
using TelneVia.Devices.Ens16x;
using TelneVia.Ens16xDashboard.Models;

namespace TelneVia.Ens16xDashboard.Services.Interfaces
{
    /// <summary>
    /// Owns the current device and measurement state, raising events the view models use to refresh
    /// commands.
    /// </summary>
    public interface IDeviceService
    {
        #region Events

        /// <summary>
        /// Occurs when the current device changed
        /// </summary>
        event EventHandler DeviceChanged;

        /// <summary>
        /// Occurs when the measurement state changed (initialization, start, stop).
        /// 
        /// <seealso cref="GetIsMeasuring"/>
        /// </summary>
        event EventHandler MeasurementStateChanged;

        /// <summary>
        /// Occurs when new values were read from device.
        /// </summary>
        event EventHandler MeasurementDataUpdated;

        #endregion

        /// <summary>
        /// Returns the bridge state, which holds the connected chip type.
        /// </summary>
        BridgeInfo GetBridgeInfo();

        /// <summary>
        /// Gets the current device.
        /// </summary>
        ENS160 GetDeviceInterface();

        /// <summary>
        /// Determines whether a measurement is running.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if a measurement is running; otherwise, <c>false</c>.
        /// </returns>
        bool GetIsMeasuring();

        /// <summary>
        /// Initializes the service
        /// </summary>
        void Initialize();

        /// <summary>
        /// Sets the device.
        /// </summary>
        void SelectDeviceInterface(ENS160 device);
        /// <summary>
        /// Restores device defaults; the dashboard reset calls this.
        /// </summary>
        void RestoreDeviceDefaults();

        [Obsolete("This is not supported yet.")]
        void LoadConfig(string path);

        #region Measurement

        /// <summary>
        /// Starts a measurement using the specified timer mode.
        /// </summary>
        /// <param name="timerMode">The timer is internal or external?</param>
        void StartMeasurement(MeasurementTimerMode timerMode = MeasurementTimerMode.Manual);

        /// <summary>
        /// Stops the current measurement.
        /// </summary>
        void StopMeasurement();

        /// <summary>
        /// Writes the current configuration to the device.
        /// </summary>
        void WriteConfig();

        /// <summary>
        /// Resets the ENS baseline after a certain time
        /// </summary>
        bool ResetBaselines();

        #endregion
    }
}
