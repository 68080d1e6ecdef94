/*
 * Raised when a started mission's read-back state disagrees with the request.
 */
using System;

namespace ButtonInterface
{
	public class MissionValidationException : Exception
	{
		public MissionValidationException(string strMessage)
			: base(strMessage)
		{
		}
	}
}
