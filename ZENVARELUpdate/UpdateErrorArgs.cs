using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Error that stopped an update step.
    /// </summary>
    public class UpdateErrorArgs : EventArgs
    {
        public UpdateErrorArgs(string strMessage)
        {
            Message = strMessage;
        }

        /// <summary>
        /// Description of the error.
        /// </summary>
        public string Message { get; }
    }
}
