// Plain stand-in for the sensor's driver: a simulation, no hardware is reached.
using System;

namespace TelneVia.Devices.Ens16x
{
    /// <summary>
    /// The sensor refused or failed a request.
    /// </summary>
    public class ENSException : Exception
    {
        public ENSException(string message) : base(message)
        {
        }
    }
}
