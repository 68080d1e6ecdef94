using System;

using App = ZENVAREL.Properties.Resources;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Result of an update check.
    /// </summary>
    public class UpdateCheckCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// The check failed.
        /// </summary>
        /// <param name="strError">Why the check failed</param>
        public UpdateCheckCompleteEventArgs(string strError)
        {
            Error = true;
            Message = strError;
        }

        /// <summary>
        /// The update service answered.
        /// </summary>
        /// <param name="InstalledVersion">Version that is installed</param>
        /// <param name="AvailableVersion">Newest version the service offers</param>
        /// <param name="LatestVersion">Latest version of the application</param>
        public UpdateCheckCompleteEventArgs(Version InstalledVersion, Version AvailableVersion, Version LatestVersion)
        {
            UpdateAvailable = AvailableVersion != null && InstalledVersion < AvailableVersion;
            Message = UpdateAvailable
                ? string.Format(App.UpdateCheck_UpdateAvailable, AvailableVersion)
                : string.Format(App.UpdateCheck_Uptodate, InstalledVersion);
        }

        /// <summary>
        /// True if the check failed.
        /// </summary>
        public bool Error { get; }

        /// <summary>
        /// True if a newer version is available.
        /// </summary>
        public bool UpdateAvailable { get; }

        /// <summary>
        /// Result of the check for the user.
        /// </summary>
        public string Message { get; }
    }
}
