/*
 * Bindable record of the bridge state: whether it is initialized and which chip type it reports.
 */
using At2Tools.Data;
using TelneVia.Devices;

namespace TelneVia.Ens16xDashboard.Models
{
    public class BridgeInfo : BindableBase
    {
        private bool isInitialized;
        public bool IsInitialized 
        {
            get => isInitialized; 
            set => SetProperty(ref isInitialized, value);
        }

        private ChipTypeIdentifier chipType;
        public ChipTypeIdentifier ChipType
        {
            get => chipType;
            set => SetProperty(ref chipType, value);
        }

        /// <summary>
        /// Reset runs in the constructor, so a new instance starts uninitialized with chip type
        /// NotConnected, the same state a later Reset restores.
        /// </summary>
        public BridgeInfo()
        {
            Reset();
        }

        public void Reset()
        {
            IsInitialized = false;
            ChipType = ChipTypeIdentifier.NotConnected;
        }
    }
}
