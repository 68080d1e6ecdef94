using System;

namespace ZENVAREL.Application.Services
{
    /// <summary>
    /// Answer of the update service with the latest version, the program history
    /// and the page to download the update by hand.
    /// </summary>
    public class UpdateRequestResponseEx : UpdateRequestResponse
    {
        /// <summary>
        /// Latest version of the application, whether or not it applies to the request.
        /// </summary>
        public Version LatestVersion { get; set; }

        /// <summary>
        /// Page that describes the changes in the program, if any.
        /// </summary>
        public Uri History { get; set; }

        /// <summary>
        /// Page to download the update from by hand, if any.
        /// </summary>
        public Uri DefaultDownloadSource { get; set; }
    }
}
