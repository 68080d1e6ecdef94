using System;
using System.IO;
using Microsoft.Win32;
using ZENVAREL.Application.Services;

namespace ZENVAREL.Update
{
    /// <summary>
    /// State of the updater. A downloaded update that is not installed yet is kept
    /// in the registry, so a later start of the application can still install it.
    /// </summary>
    public class UpdateData
    {
        /// <summary>
        /// Steps of the update process.
        /// </summary>
        public enum EState
        {
            ReadyToCheck,
            Checking,
            ReadyToDownload,
            Downloading,
            ReadyToUpdate
        }

        /// <summary>
        /// What the updater does on its own.
        /// </summary>
        public enum EMode
        {
            /// <summary>
            /// No automatic update checks.
            /// </summary>
            None,

            /// <summary>
            /// Check automatically; download on request.
            /// </summary>
            CheckOnly,

            /// <summary>
            /// Check automatically and download the update that is found.
            /// </summary>
            DownloadUpdates
        }

        private const string PendingUpdateContainer = @"Software\BLS\Updates\";
        private const string PathValueName = "Path";
        private const string VersionValueName = "Version";

        /// <summary>
        /// Create the update data of the installed version and pick up a pending
        /// update that an earlier run downloaded.
        /// </summary>
        /// <param name="InstalledVersion">Version of the installed application</param>
        public UpdateData(Version InstalledVersion)
        {
            this.InstalledVersion = InstalledVersion;
            State = EState.ReadyToCheck;
            Mode = EMode.CheckOnly;
            LastError = string.Empty;
            PathToDownloadedUpdate = string.Empty;

            using (RegistryKey rkPending = Registry.CurrentUser.OpenSubKey(PendingUpdateKey))
            {
                string strPath = rkPending?.GetValue(PathValueName) as string;
                if (Version.TryParse(rkPending?.GetValue(VersionValueName) as string, out Version vDownloaded)
                    && File.Exists(strPath) && InstalledVersion < vDownloaded)
                {
                    PathToDownloadedUpdate = strPath;
                    DownloadedVersion = vDownloaded;
                    DownloadProgress = 100;
                    State = EState.ReadyToUpdate;
                }
            }
        }

        /// <summary>
        /// Copy the update data, so it can be read outside the updater's lock.
        /// </summary>
        /// <param name="Other">Data to copy</param>
        public UpdateData(UpdateData Other)
        {
            InstalledVersion = Other.InstalledVersion;
            State = Other.State;
            Mode = Other.Mode;
            Scope = Other.Scope;
            LastError = Other.LastError;
            UpdateResponse = Other.UpdateResponse;
            ProgramChanges = Other.ProgramChanges;
            DownloadPage = Other.DownloadPage;
            DownloadProgress = Other.DownloadProgress;
            PathToDownloadedUpdate = Other.PathToDownloadedUpdate;
            DownloadedVersion = Other.DownloadedVersion;
        }

        public Version InstalledVersion { get; }

        public EState State { get; set; }

        public EMode Mode { get; set; }

        /// <summary>
        /// Scope of the update request: empty for public updates.
        /// </summary>
        public string Scope { get; set; }

        public string LastError { get; set; }

        /// <summary>
        /// Last answer of the update service.
        /// </summary>
        public UpdateRequestResponseEx UpdateResponse { get; set; }

        /// <summary>
        /// Link to the description of the program changes.
        /// </summary>
        public string ProgramChanges { get; set; }

        /// <summary>
        /// Page to download the update from by hand.
        /// </summary>
        public string DownloadPage { get; set; }

        /// <summary>
        /// Download progress in percent.
        /// </summary>
        public int DownloadProgress { get; set; }

        public string PathToDownloadedUpdate { get; set; }

        public Version DownloadedVersion { get; set; }

        /// <summary>
        /// True if a downloaded update newer than the installed version is waiting.
        /// </summary>
        public bool HasUpdate()
        {
            return DownloadedVersion != null && InstalledVersion < DownloadedVersion && File.Exists(PathToDownloadedUpdate);
        }

        /// <summary>
        /// Set the download progress from the bytes received.
        /// </summary>
        /// <param name="lBytesReceived">Bytes received so far</param>
        /// <param name="lTotalBytesToReceive">Total bytes expected, 0 or less if unknown</param>
        public void UpdateProgress(long lBytesReceived, long lTotalBytesToReceive)
        {
            DownloadProgress = lTotalBytesToReceive > 0 ? (int)(lBytesReceived * 100 / lTotalBytesToReceive) : 0;
        }

        /// <summary>
        /// Keep the downloaded update in the registry, or forget it when there is none.
        /// </summary>
        public void SavePendingUpdateToRegistry()
        {
            using (RegistryKey rkPending = Registry.CurrentUser.CreateSubKey(PendingUpdateKey))
            {
                if (string.IsNullOrEmpty(PathToDownloadedUpdate) || DownloadedVersion == null)
                {
                    rkPending.DeleteValue(PathValueName, false);
                    rkPending.DeleteValue(VersionValueName, false);
                }
                else
                {
                    rkPending.SetValue(PathValueName, PathToDownloadedUpdate);
                    rkPending.SetValue(VersionValueName, DownloadedVersion.ToString());
                }
            }
        }

        /// <summary>
        /// Registry key of the pending update of this application.
        /// </summary>
        private static string PendingUpdateKey => PendingUpdateContainer + System.Windows.Forms.Application.ProductName;
    }
}
