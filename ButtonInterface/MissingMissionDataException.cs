/*
 * Exception whose message names the mission field that has no data.
 */
using System;

namespace ButtonInterface
{
  public class MissingMissionDataException : ApplicationException
  {
    public MissingMissionDataException(string strField) : 
      base(string.Format("No {0} is availabe for this mission",strField))
    {

    }
  }
}
