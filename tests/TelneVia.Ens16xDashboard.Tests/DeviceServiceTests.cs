/*
 * Tests the device service and a data cache service built on it, using the simulated sensors
 * listed by the shared device manager. Each test instance creates its own pair of services,
 * initializes the device service, and then selects a sensor by chip type. The tests check three
 * things: that a measurement run raises state events and fills the buffers and the log, that
 * switching to an ENS161 ends the run and adds a buffer, and that a baseline reset depends on the
 * sensor's mode.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TelneVia.Devices;
using TelneVia.Devices.Ens16x;
using TelneVia.Ens16xDashboard.Models;
using TelneVia.Ens16xDashboard.Services;
using Xunit;

namespace TelneVia.Ens16xDashboard.Tests
{
    /// <summary>
    /// The device and data services as the program joins them, on the simulated sensors.
    /// </summary>
    public class DeviceServiceTests
    {
        private readonly DeviceService deviceService = new DeviceService();
        private readonly DataCacheService dataCacheService;

        public DeviceServiceTests()
        {
            dataCacheService = new DataCacheService(deviceService);
            deviceService.Initialize();
        }

        private ENS160 Select(ChipTypeIdentifier chipType)
        {
            ENS160 device = DeviceManager.SharedInstance.Devices.First(d => d.ChipType == chipType);
            // Each selection logs into a new GUID-named folder under the temp path, so the
            // log-line count reads only this run's file.
            device.Logger.FolderPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            deviceService.SelectDeviceInterface(device);
            return device;
        }

        [Theory]
        [InlineData(MeasurementTimerMode.Manual)]
        [InlineData(MeasurementTimerMode.Internal)]
        public void MeasurementFillsBuffersAndLogFile(MeasurementTimerMode timerMode)
        {
            ENS160 device = Select(ChipTypeIdentifier.ENS160);
            int stateChanges = 0;
            deviceService.MeasurementStateChanged += (s, e) => stateChanges++;

            deviceService.StartMeasurement(timerMode);
            Assert.True(deviceService.GetIsMeasuring());
            // The wait lets samples build up in both timer modes before stopping, since the checks
            // below need one entry per buffer and three log lines.
            Thread.Sleep(2500);
            deviceService.StopMeasurement();

            // Exactly two events are expected: one when the run starts and one when it stops.
            Assert.Equal(2, stateChanges);
            Assert.False(deviceService.GetIsMeasuring());
            Assert.Equal(ENS160.OperatingMode.Standard, device.OpMode);
            Assert.All(dataCacheService.GetDataCacheBuffers(), b => Assert.True(b.End >= 1));
            Assert.True(File.ReadAllLines(device.Logger.CurrentFilePath).Length >= 3);
        }

        [Fact]
        public void SelectingTheEns161StopsTheMeasurementAndGivesOneBufferMore()
        {
            Select(ChipTypeIdentifier.ENS160);
            int ens160Buffers = dataCacheService.GetDataCacheBuffers().Count;
            deviceService.StartMeasurement();

            Select(ChipTypeIdentifier.ENS161);

            Assert.False(deviceService.GetIsMeasuring());
            Assert.Equal(ChipTypeIdentifier.ENS161, deviceService.GetBridgeInfo().ChipType);
            // The ENS161 is expected to need exactly one buffer more than the ENS160.
            Assert.Equal(ens160Buffers + 1, dataCacheService.GetDataCacheBuffers().Count);
        }

        [Fact]
        public void ResetBaselinesOnlyWithASensorInAMeasuringMode()
        {
            ENS160 device = Select(ChipTypeIdentifier.ENS160);

            device.SetOperatingMode(ENS160.OperatingMode.Standard);
            Assert.True(deviceService.ResetBaselines());

            device.SetOperatingMode(ENS160.OperatingMode.DeepSleep);
            Assert.False(deviceService.ResetBaselines());

            // With no sensor selected, a reset is expected to return false rather than throw.
            deviceService.SelectDeviceInterface(null);
            Assert.False(deviceService.ResetBaselines());
        }
    }
}
