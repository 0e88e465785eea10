// Plain stand-in for the sensor's driver: a simulation, no hardware is reached.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using At2Tools.Data;
using Newtonsoft.Json;

namespace TelneVia.Devices.Ens16x
{
    /// <summary>
    /// A simulated ENS160 or ENS161 on the bridge: its values follow a random walk seeded by its
    /// serial, and its own clock takes a sample every second while it measures.
    /// </summary>
    public class ENS160 : BindableBase
    {
        #region Types

        /// <summary>
        /// The order is relied on: the first three are offered to every chip, Test only to ENS161.
        /// </summary>
        public enum OperatingMode
        {
            DeepSleep,
            Idle,
            Standard,
            Test,
            Custom
        }

        public enum AirQualityIndex_UBA
        {
            Excellent = 1,
            Good,
            Fair,
            Moderate,
            Poor
        }

        public enum AirQualityIndex_WHO
        {
            Excellent = 1,
            Good,
            Fair,
            Moderate,
            Poor
        }

        /// <summary>
        /// The chip's identity and trims, read from its info block.
        /// </summary>
        public class InfoBlock
        {
            public ChipTypeIdentifier ChipType { get; set; }
            public uint Serial { get; set; }
            public string FirmwareVersion { get; set; }
            public int[] HotPlateTrims { get; set; }

            public string ToJson() => JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Sends a firmware file to the chip in blocks in the background; raises "Finished" when
        /// done.
        /// </summary>
        public class DownloadFirmwareTask : BindableBase
        {
            private volatile bool cancelled;

            public int Progress { get; private set; }

            public bool Success { get; private set; }

            public bool Finished { get; private set; }

            internal DownloadFirmwareTask(ENS160 device, string path, bool restart)
            {
                Task.Run(() =>
                {
                    try
                    {
                        using (FileStream file = File.OpenRead(path))
                        {
                            byte[] block = new byte[256];
                            while (!cancelled && file.Read(block, 0, block.Length) > 0)
                            {
                                // The bridge's transfer time for one block.
                                Thread.Sleep(2);
                                Progress = (int)(100 * file.Position / file.Length);
                                OnPropertyChanged(nameof(Progress));
                            }
                            Success = !cancelled && file.Length > 0;
                        }
                    }
                    catch (IOException)
                    {
                        Success = false;
                    }

                    if (Success)
                    {
                        Match version = Regex.Match(Path.GetFileNameWithoutExtension(path), @"\d+(\.\d+)+");
                        device.FirmwareVersion = version.Success ? version.Value : device.FirmwareVersion;
                        if (restart)
                        {
                            device.Init(true);
                        }
                    }
                    OnPropertyChanged(nameof(Success));
                    Finished = true;
                    OnPropertyChanged(nameof(Finished));
                });
            }

            /// <summary>
            /// Ends the download unsuccessfully.
            /// </summary>
            public void Cancel()
            {
                cancelled = true;
            }
        }

        #endregion

        #region Fields

        private readonly Random random;
        private readonly Timer clock;
        private readonly double baselineTvoc;
        private double rawTvoc;
        private bool isInitialized;
        private OperatingMode opMode;
        private string firmwareVersion = "5.4.6";
        private AirQualityIndex_UBA aqiUba;
        private double tvoc;
        private double eCo2;
        private double aqiS;
        private double[] resistances = new double[4];

        // The simulated registers that WriteConfig fills.
        private double temperatureRegister = 25;
        private double humidityRegister = 50;

        #endregion

        #region Properties

        /// <summary>
        /// Raised by the chip's own clock for each sample that it takes.
        /// </summary>
        public event EventHandler DataReady;

        public ChipTypeIdentifier ChipType { get; }

        public uint Serial { get; }

        public string FirmwareVersion { get => firmwareVersion; private set => SetProperty(ref firmwareVersion, value); }

        public DataLogger Logger { get; }

        public OperatingMode OpMode { get => opMode; private set => SetProperty(ref opMode, value); }

        /// <summary>
        /// Temperature (°C) and relative humidity (%) for the chip's compensation: the
        /// configuration that WriteConfig hands to it.
        /// </summary>
        public double Temperature { get; set; } = 25;

        public double Humidity { get; set; } = 50;

        public AirQualityIndex_UBA AqiUba { get => aqiUba; private set => SetProperty(ref aqiUba, value); }

        /// <summary>
        /// Total volatile organic compounds in ppb.
        /// </summary>
        public double Tvoc { get => tvoc; private set => SetProperty(ref tvoc, value); }

        /// <summary>
        /// Equivalent CO2 in ppm.
        /// </summary>
        public double ECo2 { get => eCo2; private set => SetProperty(ref eCo2, value); }

        /// <summary>
        /// Air quality index from 0 to 500, measured by the ENS161 only.
        /// </summary>
        public double AqiS { get => aqiS; private set => SetProperty(ref aqiS, value); }

        /// <summary>
        /// The four hot-plate resistances in ohm.
        /// </summary>
        public double[] Resistances { get => resistances; private set => SetProperty(ref resistances, value); }

        private bool IsMeasuringMode => OpMode == OperatingMode.Standard || OpMode == OperatingMode.Test || OpMode == OperatingMode.Custom;

        #endregion

        #region Constructors

        public ENS160(ChipTypeIdentifier chipType, uint serial)
        {
            ChipType = chipType;
            Serial = serial;
            Logger = new DataLogger(this);
            random = new Random((int)serial);
            baselineTvoc = 50 + serial % 100;
            rawTvoc = baselineTvoc;
            clock = new Timer(OnClock, null, 1000, 1000);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wakes the chip into Idle; with reset, its configuration is back to its defaults too.
        /// </summary>
        public void Init(bool reset)
        {
            if (reset || !isInitialized)
            {
                RestoreDefaults();
            }
            isInitialized = true;
        }

        public void SetOperatingMode(OperatingMode mode)
        {
            OpMode = mode;
        }

        public void WriteConfig()
        {
            temperatureRegister = Temperature;
            humidityRegister = Humidity;
        }

        /// <summary>
        /// Default configuration, written to the chip, and Idle.
        /// </summary>
        public void RestoreDefaults()
        {
            Temperature = 25;
            Humidity = 50;
            WriteConfig();
            SetOperatingMode(OperatingMode.Idle);
        }

        /// <summary>
        /// The values start again from their baseline; refused outside a measuring mode.
        /// </summary>
        public void ResetBaselines()
        {
            if (!IsMeasuringMode)
            {
                throw new ENSException($"Baselines can't be reset in {OpMode}.");
            }
            rawTvoc = baselineTvoc;
        }

        /// <summary>
        /// Takes one sample; the chip measures only in Standard, Test and Custom.
        /// </summary>
        public void Measure()
        {
            if (!IsMeasuringMode)
            {
                throw new ENSException($"No measurement in {OpMode}.");
            }

            lock (random)
            {
                rawTvoc = Math.Max(0, Math.Min(3000, rawTvoc + random.NextDouble() * 40 - 20));
                // The simulated air is at 25 °C and 50 %; other compensation values skew the reading.
                Tvoc = Math.Round(rawTvoc * (1 + (temperatureRegister - 25 + humidityRegister - 50) / 100));
                ECo2 = Math.Round(400 + Tvoc * 1.5 + random.NextDouble() * 20);
                Resistances = new[] { 2e5, 4e5, 8e5, 1.6e6 }.Select(r => r * 100 / (100 + Tvoc)).ToArray();
                AqiS = ChipType == ChipTypeIdentifier.ENS161 ? Math.Min(500, Tvoc / 4) : 0;
                int tvocLevel = Array.FindIndex(new double[] { 65, 220, 660, 2200, double.MaxValue }, t => Tvoc < t);
                int eCo2Level = Array.FindIndex(new double[] { 600, 800, 1000, 1500, double.MaxValue }, c => ECo2 < c);
                AqiUba = (AirQualityIndex_UBA)(Math.Max(tvocLevel, eCo2Level) + 1);
            }
        }

        public InfoBlock ReadInfoBlock()
        {
            return new InfoBlock { ChipType = ChipType, Serial = Serial, FirmwareVersion = FirmwareVersion, HotPlateTrims = new[] { (int)(Serial % 251), (int)(Serial % 241), (int)(Serial % 239), (int)(Serial % 233) } };
        }

        /// <summary>
        /// Returns at once; the task reads the file in the background. With restart, the chip is
        /// initialized again after a success.
        /// </summary>
        public DownloadFirmwareTask AsyncDownloadFirmware(string path, bool restart)
        {
            return new DownloadFirmwareTask(this, path, restart);
        }

        private void OnClock(object state)
        {
            try
            {
                Measure();
                DataReady?.Invoke(this, EventArgs.Empty);
            }
            catch (ENSException)
            {
                // Outside a measuring mode the clock takes no sample.
            }
        }

        #endregion
    }
}
