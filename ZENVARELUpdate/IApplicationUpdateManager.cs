using System;
using System.Threading.Tasks;
using ZENVAREL.Application.Services;

namespace ZENVAREL.Update
{
    /// <summary>
    /// Checks for, downloads and installs updates of the application.
    /// </summary>
    public interface IApplicationUpdateManager
    {
        /// <summary>
        /// Log of the update process.
        /// </summary>
        NLog.Logger Log { get; }

        /// <summary>
        /// Copy of the current update data.
        /// </summary>
        UpdateData UpdateSnapshot { get; }

        /// <summary>
        /// Current state of the updater.
        /// </summary>
        UpdateData.EState UpdateState { get; }

        /// <summary>
        /// Scope of the update request: empty for public updates.
        /// </summary>
        string Scope { get; set; }

        event EventHandler ReadyForUpdateCheck;

        event EventHandler StartingUpdateCheck;

        event EventHandler<UpdateCheckCompleteEventArgs> UpdateCheckComplete;

        event EventHandler<UpdateArgs> ReadyToUpdate;

        event EventHandler<UpdateArgs> ReadyToDownload;

        event EventHandler<DownloadArgs> BeginDownload;

        event EventHandler<DownloadArgs> BytesReceived;

        event EventHandler<DownloadArgs> DownloadCancelled;

        event EventHandler<UpdateErrorArgs> DownloadFailed;

        /// <summary>
        /// Check the update service for a newer version.
        /// </summary>
        /// <param name="UpdateLicense">Optionally, the license reported to the update service.</param>
        /// <param name="bAutomatic">If true, the check only runs when automatic checks are enabled.</param>
        /// <param name="nLogLevel">0 is off, 1 is verbose, 2 is more verbose</param>
        Task BeginCheck(IUpdateLicenseInfo UpdateLicense = null, bool bAutomatic = true, int nLogLevel = 0);

        /// <summary>
        /// Download the update that the last check found.
        /// </summary>
        Task StartDownload();

        /// <summary>
        /// Cancel the download in progress.
        /// </summary>
        void CancelDownload();

        /// <summary>
        /// Delete the downloaded update.
        /// </summary>
        void RemoveUpdate();

        /// <summary>
        /// Close the application, so the downloaded update is installed.
        /// </summary>
        /// <param name="bShowConfirmationUI">If true, ask the user to confirm the update.</param>
        void StartUpdate(bool bShowConfirmationUI);
    }
}
