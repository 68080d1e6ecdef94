/*
 * Carries the planned mission configuration to DeviceProgrammingStarted handlers before the device
 * is programmed.
 */
using System;

namespace ButtonInterface
{
  public class DeviceMissionStartedEventArgs : EventArgs
  {
    public MissionConfiguration MissionParameters { get; }

    public DeviceMissionStartedEventArgs(MissionConfiguration di)
    {
      MissionParameters = di;
    }
  }
}
