using System;

namespace ZENVAREL.Application.Services
{
    /// <summary>
    /// Request sent to the update service to ask whether a newer version of an
    /// application is available. It travels as XML.
    /// </summary>
    public class UpdateRequestDataEx
    {
        /// <summary>
        /// Tag that names the application to the update service.
        /// </summary>
        public string ApplicationTag { get; set; }

        /// <summary>
        /// Version of the installed application.
        /// </summary>
        public Version InstalledVersion { get; set; }

        /// <summary>
        /// Information about the installation, typically its location.
        /// </summary>
        public string Installation { get; set; }

        /// <summary>
        /// Id of the application license, if there is one.
        /// </summary>
        public string License { get; set; }

        /// <summary>
        /// Date the license stops receiving updates, if there is a license.
        /// </summary>
        public DateTime? ExpiryDate { get; set; }

        /// <summary>
        /// Update scope: empty for public updates, otherwise for example "Internal" or "Developer".
        /// </summary>
        public string Scope { get; set; }
    }
}
