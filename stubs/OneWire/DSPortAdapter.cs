// Stand-in for the 1-Wire API's DSPortAdapter: a simulated adapter whose bus is the XML bus file.
// Only the members ButtonInterface calls are here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using OneWire.Container;
using OneWire.Exceptions;

namespace OneWire.Adapter
{
    public class DSPortAdapter
    {
        public const int SPEED_REGULAR = 0;
        public const int SPEED_OVERDRIVE = 2;
        public const int SPEED_HYPERDRIVE = 3;

        private readonly string m_strBusFile;
        private readonly object m_oExclusive = new object();
        private int m_nSpeed = SPEED_REGULAR;

        internal DSPortAdapter(string strBusFile)
        {
            m_strBusFile = strBusFile;
        }

        /// <summary>Full path of the bus file.</summary>
        internal string BusFile { get { return m_strBusFile; } }

        /// <summary>
        /// The adapter is there as long as its bus file exists.
        /// </summary>
        public bool adapterDetected()
        {
            return File.Exists(m_strBusFile);
        }

        /// <summary>
        /// The simulated bus has no alarm or family filter: every search already finds every
        /// device of every family, so there is nothing to change.
        /// </summary>
        public void setSearchAllDevices()
        {
        }

        /// <see cref="setSearchAllDevices"/>
        public void targetAllFamilies()
        {
        }

        public bool canHyperdrive()
        {
            return false;
        }

        public bool canOverdrive()
        {
            return true;
        }

        public void setSpeed(int nSpeed)
        {
            if (nSpeed == SPEED_HYPERDRIVE)
                throw new OneWireException("The adapter does not support hyperdrive");
            m_nSpeed = nSpeed;
        }

        /// <summary>
        /// Makes the container for the address's family code (the low byte). It does not check
        /// that the device is on the bus; the container's operations do.
        /// </summary>
        public OneWireContainer getDeviceContainer(long lAddress)
        {
            OneWireContainer Container;
            switch ((int)(lAddress & 0xFF))
            {
                case 0x21:
                    Container = new OneWireContainer21();
                    break;
                case 0x41:
                    Container = new OneWireContainer41();
                    break;
                default:
                    Container = new OneWireContainer();
                    break;
            }
            Container.setupContainer(this, lAddress);
            return Container;
        }

        /// <summary>
        /// Takes the adapter for the calling thread. A thread that holds it may take it again;
        /// each beginExclusive needs its own endExclusive.
        /// </summary>
        public bool beginExclusive(bool bBlocking)
        {
            if (bBlocking)
            {
                Monitor.Enter(m_oExclusive);
                return true;
            }
            return Monitor.TryEnter(m_oExclusive);
        }

        public void endExclusive()
        {
            Monitor.Exit(m_oExclusive);
        }

        /// <summary>
        /// One search of the bus: the buttons in the bus file now.
        /// </summary>
        internal List<BusButton> ReadBus()
        {
            return OneWire.Adapter.BusFile.Read(m_strBusFile);
        }
    }
}
