/*
 * Carries the address of a device that left the 1-Wire network.
 */
using System;

namespace ButtonInterface
{
  public class DeviceRemovedEventArgs : EventArgs
  {
    public long Address { get; private set; }

    public DeviceRemovedEventArgs(long lAddress)
    {
      Address = lAddress;
    }
  }
}
