// Plain stand-in for the sensor's driver: a simulation, no hardware is reached.
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using TelneVia.Devices.Ens16x;

namespace TelneVia.Devices
{
    /// <summary>
    /// Finds the sensors on the USB bridge: the simulated bridge holds one ENS160 and one ENS161.
    /// </summary>
    public class DeviceManager
    {
        public static DeviceManager SharedInstance { get; } = new DeviceManager();

        public ObservableCollection<ENS160> Devices { get; } = new ObservableCollection<ENS160>();

        /// <summary>
        /// Whether sensors that stop answering are taken off the list; kept as set.
        /// </summary>
        public bool AutoRemoveZombies { get; set; } = true;

        /// <summary>
        /// Adds each sensor on the bridge that is not listed yet, under the list's SyncRoot.
        /// </summary>
        public void Search()
        {
            lock (((ICollection)Devices).SyncRoot)
            {
                foreach (var (chipType, serial) in new[] { (ChipTypeIdentifier.ENS160, 1600417u), (ChipTypeIdentifier.ENS161, 1610233u) })
                {
                    if (!Devices.Any(d => d.Serial == serial))
                    {
                        Devices.Add(new ENS160(chipType, serial));
                    }
                }
            }
        }
    }
}
