/*
 * Listener registered with the DeviceMonitor that writes a Debug trace line for each callback and
 * forwards arrivals, departures and network exceptions unchanged to the owning
 * ButtonInterfaceManager. The host is required at construction and cannot change afterwards.
 */
using System;
using System.Diagnostics;
using OneWire.Application.Monitor;

namespace ButtonInterface
{
  class ButtonMonitorEventHandler : DeviceMonitorEventListener
  {
    readonly ButtonInterfaceManager m_Host;

    public ButtonMonitorEventHandler( ButtonInterfaceManager Host )
    {
      if (Host == null)
        throw new ArgumentNullException("Host");
      m_Host = Host;
    }

#region DeviceMonitorEventListener Members

    public void deviceArrival( DeviceMonitorEvent dme )
    {
      Debug.WriteLine("Arrival detected");
      m_Host.deviceArrival(dme);
    }

    public void deviceDeparture( DeviceMonitorEvent dme )
    {
      Debug.WriteLine("Departure detected");
      m_Host.deviceDeparture(dme);
    }

    public void networkException( DeviceMonitorException dme )
    {
      Debug.WriteLine("networkException detected");
      m_Host.networkException(dme);
    }
#endregion
  }
}
