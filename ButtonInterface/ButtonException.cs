/*
 * Application exception for button errors; MissionThread catches it like any other mission failure
 * and hands it to MissioningAttemptFailed.
 */
using System;

namespace ButtonInterface
{
  public class ButtonException : ApplicationException
  {
    #region Construction
    public ButtonException( string strMessage ) : base( strMessage )
    {
    }

    public ButtonException( string strMessage, Exception ex )
      : base( strMessage, ex )
    {
    }
    #endregion
  }
}
