/*
 * Wraps a mission record for DeviceProgrammingComplete; Succeeded and ErrorMessage are read from
 * the record each time they are accessed.
 */
using System;
using ButtonInterface;

namespace ButtonInterface
{
  public class DeviceMissionedEventArgs : EventArgs
  {
    public bool Succeeded => MissionRecord.IsMissioned;

    public MissioningRecord MissionRecord { get; }

    public string ErrorMessage => MissionRecord.ErrorMessage;

    public DeviceMissionedEventArgs(MissioningRecord mr)
    {
      this.MissionRecord = mr;
    }
  }
}
