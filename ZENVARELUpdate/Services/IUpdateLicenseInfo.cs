using System;

namespace ZENVAREL.Application.Services
{
    /// <summary>
    /// License details that are reported to the update service.
    /// </summary>
    public interface IUpdateLicenseInfo
    {
        /// <summary>
        /// Id of the license.
        /// </summary>
        string LicenseId { get; }

        /// <summary>
        /// Date the license stops receiving updates.
        /// </summary>
        DateTime ExpiryDate { get; }
    }
}
