// Stand-in for the 1-Wire API's OneWireAccessProvider. The "driver" is the environment variable
// ONEWIRE_BUS, which names the XML bus file that the simulated adapter reads.
using System;
using System.IO;
using OneWire.Adapter;
using OneWire.Exceptions;

namespace OneWire
{
    public static class OneWireAccessProvider
    {
        /// <summary>Environment variable that names the bus file.</summary>
        private const string BusVariable = "ONEWIRE_BUS";

        /// <summary>
        /// Without ONEWIRE_BUS the driver counts as not installed (DllNotFoundException). When the
        /// file it names does not exist there is no adapter (OneWireException).
        /// </summary>
        public static DSPortAdapter getDefaultAdapter()
        {
            string strBusFile = Environment.GetEnvironmentVariable(BusVariable);
            if (string.IsNullOrEmpty(strBusFile))
                throw new DllNotFoundException("The 1-Wire driver is not installed (" + BusVariable + " is not set)");
            if (!File.Exists(strBusFile))
                throw new OneWireException("No 1-Wire adapter found (bus file " + strBusFile + " does not exist)");
            return new DSPortAdapter(Path.GetFullPath(strBusFile));
        }
    }
}
