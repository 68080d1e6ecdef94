/*
 * Carries the mission data from a completed download to ReceivedDeviceData handlers.
 */
using System;

namespace ButtonInterface
{
  public class DeviceAddedEventArgs : EventArgs
  {
    public MissionData Info { get; private set; }

    public DeviceAddedEventArgs(MissionData di)
    {
      Info = di;
    }
  }
}
