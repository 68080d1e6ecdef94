/*
 * Carries the address of a device whose mission was stopped without error.
 */
using System;

namespace ButtonInterface
{
  public class DeviceMissionStoppedEventArgs : EventArgs
  {
    public long DeviceAddress { get; }

    public DeviceMissionStoppedEventArgs(long lDeviceId)
    {
      DeviceAddress = lDeviceId;
    }
  }
}
