/*
 * Carries the error message text raised through the manager's DeviceError event.
 */
using System;

namespace ButtonInterface
{
  public class DeviceErrorEventArgs : EventArgs
  {
    public string ErrorMessage { get; }

    public DeviceErrorEventArgs(string strErrorMessage)
    {
      ErrorMessage = strErrorMessage;
    }
  }
}
