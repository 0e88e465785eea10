// Plain stand-in for the sensor's driver: a simulation, no hardware is reached.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using At2Tools.Data;

namespace TelneVia.Devices.Ens16x
{
    /// <summary>
    /// Writes a sensor's samples as CSV lines, one new file for each measurement.
    /// </summary>
    public class DataLogger : BindableBase
    {
        private readonly ENS160 device;
        private string folderPath;
        private string currentFilePath;

        public string FolderPath { get => folderPath; set => SetProperty(ref folderPath, value); }

        /// <summary>
        /// The file of the last measurement started, or null before the first.
        /// </summary>
        public string CurrentFilePath { get => currentFilePath; private set => SetProperty(ref currentFilePath, value); }

        /// <summary>
        /// Only the ENS161 measures AQI-S.
        /// </summary>
        private bool HasAqiS => device.ChipType == ChipTypeIdentifier.ENS161;

        public DataLogger(ENS160 device)
        {
            this.device = device;
        }

        /// <summary>
        /// Starts a new file in FolderPath, creating the folder when needed.
        /// </summary>
        public void Start()
        {
            Directory.CreateDirectory(FolderPath);
            string path = Path.Combine(FolderPath, $"{device.ChipType}_{device.Serial}_{DateTime.Now:yyyyMMdd_HHmmss_fff}.csv");
            File.WriteAllText(path, "Time,AQI-UBA,TVOC [ppb],eCO2 [ppm],R0 [Ohm],R1 [Ohm],R2 [Ohm],R3 [Ohm]" + (HasAqiS ? ",AQI-S" : "") + Environment.NewLine);
            CurrentFilePath = path;
        }

        /// <summary>
        /// Appends the sensor's current values to the current file.
        /// </summary>
        public void Write()
        {
            var values = new double[] { (int)device.AqiUba, device.Tvoc, device.ECo2 }.Concat(device.Resistances).Concat(HasAqiS ? new[] { device.AqiS } : new double[0]);
            File.AppendAllText(CurrentFilePath, string.Join(",", values.Select(v => v.ToString(CultureInfo.InvariantCulture)).Prepend(DateTime.Now.ToString("o"))) + Environment.NewLine);
        }
    }
}
