using System;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Progress of the update download.
    /// </summary>
    public class DownloadArgs : EventArgs
    {
        public DownloadArgs(long lBytesReceived, long lTotalBytes)
        {
            BytesReceived = lBytesReceived;
            TotalBytes = lTotalBytes;
        }

        /// <summary>
        /// Bytes received so far.
        /// </summary>
        public long BytesReceived { get; }

        /// <summary>
        /// Total bytes expected, 0 or less if unknown.
        /// </summary>
        public long TotalBytes { get; }

        /// <summary>
        /// Percentage received, 0 if the size is unknown.
        /// </summary>
        public int Progress => TotalBytes > 0 ? (int)(BytesReceived * 100 / TotalBytes) : 0;
    }
}
