// Plain stand-in for the sensor's driver: a simulation, no hardware is reached.
namespace TelneVia.Devices
{
    /// <summary>
    /// The chip on the bridge; the order is relied on.
    /// </summary>
    public enum ChipTypeIdentifier
    {
        NotConnected,
        ENS160,
        ENS161
    }
}
