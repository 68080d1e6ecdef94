using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Raised when an update can't be checked, downloaded or installed.
    /// </summary>
    public class UpdateException : Exception
    {
        public UpdateException(string strMessage)
            : base(strMessage)
        {
        }
    }
}
