using System;
using System.Collections.Generic;

namespace ZENVAREL.Application.Services
{
    /// <summary>
    /// Answer of the update service: the version it offers and where to download it.
    /// </summary>
    public class UpdateRequestResponse
    {
        /// <summary>
        /// Newest version that applies to the request.
        /// </summary>
        public Version AvailableVersion { get; set; }

        /// <summary>
        /// Name of the update file once it has been downloaded.
        /// </summary>
        public string UpdateFilename { get; set; }

        /// <summary>
        /// Locations the update can be downloaded from, tried in order.
        /// </summary>
        public List<Uri> Sources { get; set; }
    }
}
