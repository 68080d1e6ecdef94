/*
 * Converts between DateTime and whole milliseconds since the Unix epoch in UTC: Now truncates the
 * current UTC time, and ToSystemTime maps 1000 back to one second past the epoch.
 */
using System;

namespace ButtonInterface
{
  internal class ButtonClock
  {
    /// <summary>Time 0 in epoch time</summary>
    static readonly DateTime m_dtEpochZero = new DateTime( 1970, 1, 1, 0, 0, 0, DateTimeKind.Utc );

    #region Functions
    public static long Now
    {
      get
      {
        return (long)(DateTime.UtcNow - m_dtEpochZero).TotalMilliseconds;
      }
    }

    public static DateTime ToSystemTime( long lDeviceClock )
    {
      return (ButtonClock.m_dtEpochZero).AddMilliseconds(lDeviceClock);
    }
    #endregion
  }
}
