using System;

namespace ButtonInterface
{
  //Passed into the 'NewDeviceDetected' event from ButtonInterfaceManager. Contains basic information about the found item.
  public class NewDeviceEventArgs : EventArgs
  {
    /// <summary>
    /// The 64-bit 1-Wire address reported by the monitor.
    /// </summary>
    public long Address { get; }
    public String Name  { get; }
    /// <summary>
    /// False when no wrapper exists for the device type.
    /// </summary>
    public bool Supported {get; }

    public NewDeviceEventArgs(long lAddress, String strName, bool bSupported)
    {
      Address = lAddress;
      Name = strName;
      Supported = bSupported;
    }

  }
}
