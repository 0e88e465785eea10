/*
 * Turns the device service's events into series data. A device change rebuilds one buffer per
 * quantity, a change in measurement state switches capturing on or off, and each data update
 * appends one reading to every buffer. On a rebuild, the buffer list and the capture array are
 * replaced as a whole. Readers fetch the new list through GetDataCacheBuffers once
 * DataBuffersChanged is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelneVia.Devices;
using TelneVia.Devices.Ens16x;
using TelneVia.Ens16xDashboard.Services.Interfaces;
using ADT = At2Tools.min.Data;

namespace TelneVia.Ens16xDashboard.Services
{
    /// <summary>
    /// Keeps one series buffer for each quantity that the selected sensor measures, filled while a
    /// measurement runs.
    /// </summary>
    public class DataCacheService : IDataCacheService
    {
        #region Fields

        private readonly IDeviceService deviceService;
        private IList<ADT.SeriesBuffer<double>> buffers = new List<ADT.SeriesBuffer<double>>();
        /// <summary>
        /// Pairs each buffer with the function that reads its value from the sensor; the buffers
        /// list holds the same objects in the same order.
        /// </summary>
        private (ADT.SeriesBuffer<double> Buffer, Func<ENS160, double> Read)[] captures = new (ADT.SeriesBuffer<double>, Func<ENS160, double>)[0];
        /// <summary>
        /// Written by event handlers and read on the sample thread in OnMeasurementDataUpdated.
        /// </summary>
        private volatile bool isCapturing;

        #endregion

        #region Actions

        public event EventHandler DataBuffersChanged;

        #endregion

        #region Constructors

        public DataCacheService(IDeviceService deviceService)
        {
            this.deviceService = deviceService;
            // The handler ignores its arguments and reads the service's current device; a null
            // device leaves both collections empty.
            deviceService.DeviceChanged += (s, e) => InitializeDataBuffers(deviceService.GetDeviceInterface());
            deviceService.MeasurementStateChanged += (s, e) =>
            {
                // The service sets its flag before raising this event, so the state read here is
                // already the new one.
                if (deviceService.GetIsMeasuring())
                {
                    StartCapturingAll();
                }
                else
                {
                    StopCapturingAll();
                }
            };
            deviceService.MeasurementDataUpdated += OnMeasurementDataUpdated;
        }

        #endregion

        #region Service

        /// <summary>
        /// One hour at a sample a second.
        /// </summary>
        public uint BufferSize => 3600;

        public IList<ADT.SeriesBuffer<double>> GetDataCacheBuffers() => buffers;

        /// <summary>
        /// The ENS161 measures AQI-S on top of the ENS160's quantities; no device, no buffers.
        /// </summary>
        public void InitializeDataBuffers(ENS160 deviceInterface)
        {
            var quantities = new List<(string Name, Func<ENS160, double> Read)>();
            if (deviceInterface != null)
            {
                // The cast turns the index into its number, from 1 for Excellent to 5 for Poor.
                quantities.Add(("AQI-UBA", d => (int)d.AqiUba));
                if (deviceInterface.ChipType == ChipTypeIdentifier.ENS161)
                {
                    quantities.Add(("AQI-S", d => d.AqiS));
                }
                quantities.Add(("TVOC [ppb]", d => d.Tvoc));
                quantities.Add(("eCO2 [ppm]", d => d.ECo2));
                for (int i = 0; i < 4; i++)
                {
                    // Each lambda captures its own copy; capturing i itself would make all four
                    // read index 4 once the loop has ended.
                    int index = i;
                    quantities.Add(($"R{i} [Ohm]", d => d.Resistances[index]));
                }
            }

            // Each buffer holds 3600 samples; an ENS160 gets seven buffers and an ENS161 eight.
            captures = quantities.Select(q => (new ADT.SeriesBuffer<double>(q.Name, (int)BufferSize), q.Read)).ToArray();
            buffers = captures.Select(c => c.Buffer).ToList();
            // Raised only after both fields are replaced, so listeners read the new list.
            DataBuffersChanged?.Invoke(this, EventArgs.Empty);
        }

        public void ClearDataBuffers()
        {
            foreach (var buffer in buffers)
            {
                // Setting End to -1 marks each buffer empty and notifies its bindings; time origin
                // and min/max stay as they were.
                buffer.End = -1;
            }
        }

        /// <summary>
        /// Keeps the samples but takes no new ones until StartCapturingAll.
        /// </summary>
        public void PauseCapturingAll()
        {
            isCapturing = false;
        }

        public void StartCapturingAll()
        {
            isCapturing = true;
        }

        /// <summary>
        /// The next capture counts its time stamps from its first sample again.
        /// </summary>
        public void StopCapturingAll()
        {
            isCapturing = false;
            foreach (var buffer in buffers)
            {
                // With the origin cleared, the next sample added is stamped as time zero.
                buffer.ResetTime();
            }
        }

        #endregion

        #region Methods

        private void OnMeasurementDataUpdated(object sender, EventArgs e)
        {
            ENS160 device = deviceService.GetDeviceInterface();
            // Drops the reading while paused or stopped, or when no sensor is selected.
            if (isCapturing && device != null)
            {
                foreach (var capture in captures)
                {
                    // Each Add stamps its own time, and a disabled buffer skips the sample.
                    capture.Buffer.Add(capture.Read(device));
                }
            }
        }

        #endregion
    }
}
