// Stand-in for the 1-Wire API's DeviceMonitor callbacks (namespace OneWire.Application.Monitor):
// the listener interface, the event with the devices that arrived or departed, and the wrapper of
// a bus failure.
using System;
using System.Collections.Generic;
using OneWire.Adapter;
using OneWire.Container;

namespace OneWire.Application.Monitor
{
    public interface DeviceMonitorEventListener
    {
        void deviceArrival(DeviceMonitorEvent dme);

        void deviceDeparture(DeviceMonitorEvent dme);

        void networkException(DeviceMonitorException dme);
    }

    public class DeviceMonitorEvent
    {
        private readonly DSPortAdapter m_Adapter;
        private readonly List<long> m_Addresses;

        internal DeviceMonitorEvent(DSPortAdapter Adapter, List<long> Addresses)
        {
            m_Adapter = Adapter;
            m_Addresses = Addresses;
        }

        public int getDeviceCount()
        {
            return m_Addresses.Count;
        }

        public long getAddressAsLongAt(int iDevice)
        {
            return m_Addresses[iDevice];
        }

        public OneWireContainer getContainerAt(int iDevice)
        {
            return m_Adapter.getDeviceContainer(m_Addresses[iDevice]);
        }
    }

    /// <summary>
    /// A search of the bus that failed; getException gives the cause.
    /// </summary>
    public class DeviceMonitorException : Exception
    {
        internal DeviceMonitorException(Exception exCause) : base(exCause.Message, exCause)
        {
        }

        public Exception getException()
        {
            return InnerException;
        }
    }
}
