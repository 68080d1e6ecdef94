using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZENVAREL.Application.Services;
using ZENVAREL.Persistence;
using NLog;

using App = ZENVAREL.Properties.Resources;

namespace ZENVAREL.Update
{
    /// <summary>
    /// An update manager to download and install updates to an application
    /// using the Update service.
    /// </summary>
    public class ApplicationUpdateManager : Component, IApplicationUpdateManager
    {
        readonly object m_oStateUpdateSync = new object();
        readonly object m_oDownloadClientLock = new object();
        internal const string LogName = "Update Log";

        private int m_LogLevel;
        
        /// <summary>
        /// This should correspond to the application tag in the
        /// app.config file supplied by the application.
        /// </summary>
        readonly string              m_strUpdateTag;

        /// <summary>
        /// Interface to the client UI.
        /// </summary>
        readonly IApplicationUpdate  m_ApplicationUpdate;

        /// <summary>
        /// Current update state is stored here.
        /// </summary>
        readonly UpdateData          m_UpdateData;

        /// <summary>
        /// Connection that will download the update
        /// </summary>
        WebClient                    m_DownloadClient;

        /// <summary>
        /// Cancel the download when the next chunk is ready
        /// </summary>
        bool m_bCancelDownloading;

        /// <summary>
        /// Object that applies the update.
        /// </summary>
        readonly IUpdateApplier      m_Applier;

        /// <summary>
        /// Site where the updates come from.
        /// </summary>
        readonly Uri m_uriSite;
        
        private bool m_bShowConfirmationUI = true;

        public ApplicationUpdateManager(string strUpdateTag, IApplicationUpdate UpdateHandler, Uri uriSite = null) 
        {
            if (string.IsNullOrEmpty(strUpdateTag))
            {
                throw new ArgumentNullException("strUpdateTag");
            }
            m_strUpdateTag = strUpdateTag;

            if (UpdateHandler == null)
            {
                throw new ArgumentNullException("UpdateHandler");
            }
            m_ApplicationUpdate = UpdateHandler;

            m_UpdateData = new UpdateData(CurrentApplicationVersion);

            // This subscription is removed in Dispose, so the handler does not outlive the
            // component.
            m_ApplicationUpdate.ApplicationClosing += Application_Closing;
            m_Applier = new SetupUpdateApplier();

            m_uriSite = uriSite;            
        }
        
        /// <summary>
        /// Create a new Application Update Manager.
        /// Attempts to get the update tag, mode and site from the current application configuration.
        /// </summary>
        public ApplicationUpdateManager(IApplicationUpdate UpdateHandler)
        {
            ZENVARELApplicationSection AppParams = ZENVARELApplicationSection.GetConfigSection();
            m_strUpdateTag = AppParams.Tag;

            if (string.IsNullOrEmpty(m_strUpdateTag))
            {
                throw new ConfigurationErrorsException("Application tag is missing");
            }

            if (UpdateHandler == null)
            {
                throw new ArgumentNullException("UpdateHandler");
            }
            m_ApplicationUpdate = UpdateHandler;
            m_UpdateData = new UpdateData(CurrentApplicationVersion);
            // If the mode is missing or does not match an EMode name exactly, the default mode set
            // by UpdateData stays in place.
            if (Enum.TryParse(AppParams.UpdateMode, out UpdateData.EMode Mode))
            {
                m_UpdateData.Mode = Mode;
            }

            m_ApplicationUpdate.ApplicationClosing += Application_Closing;
            m_Applier = new SetupUpdateApplier();

            // If the URL is missing or not absolute, m_uriSite stays null and the engine falls
            // back to its default server.
            Uri.TryCreate(AppParams.Urls.UpdateSite, UriKind.Absolute, out m_uriSite);
        }


        private void Application_Closing(object sender, EventArgs e)
        {
            ProcessUpdates(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_ApplicationUpdate.ApplicationClosing -= Application_Closing;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// If an update has been downloaded, prompt the user to install it. If
        /// the user approves, the installer updatecopier will be executed.
        /// </summary>
        /// <param name="bShowConfirmationUI">If True, a window will pop up to ask if updates should be applied.</param>
        private void ProcessUpdates(bool bShowConfirmationUI)
        {
            // The work is done on a copy, so the dialog and the installer run without holding the
            // state lock.
            UpdateData Snapshot = UpdateSnapshot;

            if (Snapshot.HasUpdate())
            {
                // ProgramChanges may hold plain text rather than a link. In that case the dialog
                // gets no history link.
                if (!Uri.TryCreate(Snapshot.ProgramChanges, UriKind.Absolute, out Uri HistoryLink))
                {
                    HistoryLink = null;
                }

                bool bInstall = true;

                // The choice to ask comes from m_bShowConfirmationUI. It defaults to true and is
                // set by StartUpdate before the application exits.
                if (m_bShowConfirmationUI)
                {
                    using (frmStartInstall frmStartInstall = new frmStartInstall(Snapshot.InstalledVersion, Snapshot.DownloadedVersion, HistoryLink))
                    {
                        bInstall = frmStartInstall.ShowDialog() == DialogResult.OK;
                    }
                }

                if (bInstall)
                {
                    m_Applier.ApplyUpdate(Snapshot.PathToDownloadedUpdate, Snapshot.DownloadedVersion);
                }
            }
        }

        public NLog.Logger Log => LogManager.GetLogger(LogName);

        public UpdateData UpdateSnapshot
        {
            get
            {
                lock (m_oStateUpdateSync)
                {
                    // Returns a copy, so callers can read several fields consistently without
                    // taking the lock.
                    return new UpdateData(m_UpdateData);
                }
            }
        }

        /// <summary>
        /// Return the current state of the updater.
        /// </summary>
        public UpdateData.EState UpdateState
        {
            get
            {
                lock (m_oStateUpdateSync)
                {
                    return m_UpdateData.State;
                }
            }
        }

        /// <summary>
        /// Scope of the update request. This will determine what component
        /// gets updated allowing the same product Id to update more than
        /// one install.
        /// </summary>
        public string Scope
        {
            get
            {
                lock (m_oStateUpdateSync)
                {
                    return m_UpdateData.Scope;
                }
            }
            set
            {
                lock (m_oStateUpdateSync)
                {
                    m_UpdateData.Scope = value;
                }
            }
        }

        /// <summary>
        /// Current version of the updater
        /// </summary>
        /// <returns>Version of this updater</returns>
        public Version CurrentApplicationVersion => new Version(System.Windows.Forms.Application.ProductVersion);

        public override ISite Site
        {
            get { return base.Site; }
            set
            {
                // The service is moved from the old site to the new one, so components that look
                // up IApplicationUpdateManager through the site find this instance.
                base.Site.Optionally<IServiceContainer>(sc => sc.RemoveService(typeof(IApplicationUpdateManager)));
                
                base.Site = value;
                
                value.Optionally<IServiceContainer>(sc => sc.AddService(typeof(IApplicationUpdateManager), this));
            }
        }

        // **********************************************************
        // Events
        // **********************************************************

        public event EventHandler ReadyForUpdateCheck;

        public event EventHandler StartingUpdateCheck;

        public event EventHandler<UpdateCheckCompleteEventArgs> UpdateCheckComplete;

        public event EventHandler<UpdateArgs> ReadyToUpdate;

        public event EventHandler<UpdateArgs> ReadyToDownload;
        
        public event EventHandler<DownloadArgs> BeginDownload;
        
        public event EventHandler<DownloadArgs> BytesReceived;
        
        public event EventHandler<DownloadArgs> DownloadCancelled;
        
        public event EventHandler<UpdateErrorArgs> DownloadFailed;
        
        public event EventHandler<DownloadArgs> DownloadSucceeded;
        
        public event EventHandler<DownloadArgs> ResponseReceived;
        
        // **********************************************************
        // Event Handlers
        // **********************************************************

        protected void RaiseReadyForUpdateCheck()
        {
            EventHelper.Dispatch(ReadyForUpdateCheck, this);
        }

        protected void RaiseStartingUpdateCheck()
        {
            EventHelper.Dispatch(StartingUpdateCheck, this);
        }

        protected void RaiseUpdateCheckComplete(UpdateCheckCompleteEventArgs arg)
        {
            EventHelper.Dispatch(UpdateCheckComplete, this, () => arg);
        }

        protected void RaiseReadyToDownload(Version Current, Version New, string strProgramChangeInfo)
        {
            EventHelper.Dispatch(ReadyToDownload, this, () => new UpdateArgs(Current, New));
        }

        protected void RaiseReadyToUpdate(Version Current, Version New)
        {
            EventHelper.Dispatch(ReadyToUpdate, this, () => new UpdateArgs(Current, New) );
        }

        protected void RaiseBeginDownload()
        {
            EventHelper.Dispatch(BeginDownload, this, () => new DownloadArgs(0, 0) );
        }

        protected void RaiseResponseReceived(int nTotalBytes)
        {
            EventHelper.Dispatch(ResponseReceived, this, () => new DownloadArgs(0, nTotalBytes) );
        }

        protected void RaiseBytesReceived(long lReceived, long lTotal)
        {
            EventHelper.Dispatch(BytesReceived, this, () => new DownloadArgs(lReceived, lTotal) );
        }

        protected void RaiseDownloadSucceeded(long lTotalBytes)
        {
            EventHelper.Dispatch(DownloadSucceeded, this, () => new DownloadArgs(lTotalBytes, lTotalBytes) );
        }

        protected void RaiseDownloadFailed(string strMessage)
        {
            EventHelper.Dispatch(DownloadFailed, this, () => new UpdateErrorArgs(strMessage));
        }

        protected void RaiseUpdateFailed(string strError)
        {
            EventHelper.Dispatch(DownloadFailed, this, () => new UpdateErrorArgs(strError));
        }
        
        private void RaiseDownloadCancelled()
        {
            EventHelper.Dispatch(DownloadCancelled, this, () => new DownloadArgs(0, 0));
        }

        /// <summary>
        /// State has been reset.
        /// </summary>
        private void UpdateState_ReadyToCheck()
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.State = UpdateData.EState.ReadyToCheck;
            }

            RaiseReadyForUpdateCheck();
        }

        private void UpdateState_BeginCheck()
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.State = UpdateData.EState.Checking;
                // Clearing the old error at the start means LastError only ever describes the
                // latest check or download.
                m_UpdateData.LastError = string.Empty;
            }

            RaiseStartingUpdateCheck();
        }

        private void UpdateState_UpdateCheckFailed(string strError)
        {
            Log.Trace("Failed to retrieve update");
            lock (m_oStateUpdateSync)
            {
                // A failed check returns to ReadyToCheck, so the next BeginCheck is allowed to
                // run.
                m_UpdateData.State = UpdateData.EState.ReadyToCheck;
                m_UpdateData.LastError = strError;
            }

            RaiseUpdateCheckComplete(new UpdateCheckCompleteEventArgs(strError));
        }

        private void UpdateState_UpdateCheckSucceeded(UpdateRequestResponseEx UpdateResponse)
        {
            // Calculate this out of the lock to minimize a possible
            // deadlock.
            UpdateData.EState NewState;
            Version           vResult;
            string            strProgramChanges = string.Empty;

            lock (m_oStateUpdateSync)
            {
                // A version that is already downloaded counts as the current one. With 1.0
                // installed and 1.2 downloaded, an available 1.2 gives ReadyToUpdate, while an
                // available 1.3 gives ReadyToDownload. A null AvailableVersion never compares as
                // newer.
                Version vThisVersion = m_UpdateData.DownloadedVersion ?? m_UpdateData.InstalledVersion;

                // Newer version is available
                if ((vThisVersion < UpdateResponse.AvailableVersion) && (UpdateResponse.Sources != null) && (UpdateResponse.Sources.Count > 0))
                {
                    m_UpdateData.State = UpdateData.EState.ReadyToDownload;
                    vResult = UpdateResponse.AvailableVersion;
                }
                else if (m_UpdateData.InstalledVersion < vThisVersion)
                {
                    // Downloaded version is available
                    m_UpdateData.State = UpdateData.EState.ReadyToUpdate;
                    vResult = m_UpdateData.DownloadedVersion;
                }
                else
                {
                    m_UpdateData.State = UpdateData.EState.ReadyToCheck;
                    vResult = m_UpdateData.InstalledVersion;
                }

                m_UpdateData.UpdateResponse = UpdateResponse;

                // The Update Response may have information about the
                // update that is newer than the last update.
                if (UpdateResponse.History != null)
                {
                    m_UpdateData.ProgramChanges = UpdateResponse.History.ToString();
                }
                // These values are captured inside the lock so the events below can be raised
                // after it is released.
                strProgramChanges = m_UpdateData.ProgramChanges;

                if (UpdateResponse.DefaultDownloadSource != null)
                {
                    m_UpdateData.DownloadPage = UpdateResponse.DefaultDownloadSource.ToString();
                }

                NewState = m_UpdateData.State;
            }

            // The completion event is always raised before the state-specific one. ReadyToCheck
            // raises only the completion event.
            RaiseUpdateCheckComplete(new UpdateCheckCompleteEventArgs(m_UpdateData.InstalledVersion, UpdateResponse.AvailableVersion, UpdateResponse.LatestVersion));

            switch (NewState)
            {
                case UpdateData.EState.ReadyToDownload:
                    RaiseReadyToDownload(m_UpdateData.InstalledVersion, vResult, strProgramChanges);
                    break;
                case UpdateData.EState.ReadyToUpdate:
                    RaiseReadyToUpdate(m_UpdateData.InstalledVersion, vResult);
                    break;
            }
        }

        /// <summary>
        /// The state machine is setting up the download.
        /// </summary>
        private void UpdateState_DownloadingUpdate()
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.State = UpdateData.EState.Downloading;
                m_UpdateData.DownloadProgress = 0;
                m_UpdateData.LastError = string.Empty;
            }

            RaiseBeginDownload();
        }

        /// <summary>
        /// Download is in progress. Many events are received from the WebClient
        /// to acknowledge the progress.
        /// </summary>
        /// <param name="lBytesReceived">Bytes received so far</param>
        /// <param name="lTotalBytesToReceive">Total bytes expected</param>
        private void UpdateState_DownloadProgress(long lBytesReceived, long lTotalBytesToReceive)
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.UpdateProgress(lBytesReceived, lTotalBytesToReceive);
            }

            RaiseBytesReceived(lBytesReceived, lTotalBytesToReceive);
        }

        private void UpdateState_StartingDownloadAttempt()
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.State = UpdateData.EState.Downloading;
                m_UpdateData.DownloadProgress = 0;
            }

            RaiseBeginDownload();
        }

        private void UpdateState_FailedDownloadAttempt(Uri uriSource, Exception ex)
        {
            Log.Error(ex, @"Downloading from " + uriSource.ToString());
            lock (m_oStateUpdateSync)
            {
                // The state stays Downloading after a failed attempt because the loop may still
                // try the next source.
                m_UpdateData.State = UpdateData.EState.Downloading;
                m_UpdateData.DownloadProgress = 0;
                m_UpdateData.LastError = ex.Message;
            }

            RaiseDownloadFailed(ex.Message);
        }

        /// <summary>
        /// State machine has received notification that the update download
        /// succeeded. The proper state is updated.
        /// </summary>
        /// <param name="strDestinationFile"></param>
        /// <param name="vDownloaded"></param>
        private void UpdateState_DownloadSucceeded(string strDestinationFile, Version vDownloaded)
        {
            lock (m_oStateUpdateSync)
            {
                m_UpdateData.State = UpdateData.EState.ReadyToUpdate;
                m_UpdateData.PathToDownloadedUpdate = strDestinationFile;
                m_UpdateData.DownloadedVersion = vDownloaded;
                m_UpdateData.DownloadProgress = 100;
                // The pending update is saved inside the lock so the stored values match the state
                // that was just set.
                m_UpdateData.SavePendingUpdateToRegistry();
            }

            // This is the size of the committed file, which is reported as both received and total
            // bytes.
            FileInfo fi = new FileInfo(strDestinationFile);

            RaiseDownloadSucceeded(fi.Length);
            RaiseReadyToUpdate(m_UpdateData.InstalledVersion, vDownloaded);
        }
        
        /// <summary>
        /// State machinge has received notification that the download has
        /// been cancelled.
        /// </summary>
        private void UpdateState_CancelDownload()
        {
            RaiseDownloadCancelled();
            UpdateState_ReadyToCheck();
        }
        
        /// <summary>
        /// Begin the Check
        /// </summary>
        /// <param name="UpdateLicense">Optionally specify the license - overriding any configured license.</param>
        /// <param name="bAutomatic">If true, updates will only happen if the updater is in automatic mode.</param>
        /// <param name="nLogLevel">0 is off, 1 is verbose, 2 is more verbose</param>
        public async Task BeginCheck(IUpdateLicenseInfo UpdateLicense = null, bool bAutomatic = true, int nLogLevel = 0)
		{
            m_LogLevel = nLogLevel;

            if (m_LogLevel > 0)
            {
                Log.Trace("Begin update check");
            }

            // If this is an automatic update request and automatic
            // checks are disabled, we won't do anything. Return immediately.
            if (bAutomatic && (m_UpdateData.Mode == UpdateData.EMode.None))
            {
                if (m_LogLevel > 0)
                {
                    Log.Trace("No automatic update checks");
                }
                return;
            }
            
            // check for updates.
			if ((UpdateState == UpdateData.EState.ReadyToCheck) || (UpdateState == UpdateData.EState.ReadyToUpdate))
			{
                UpdateState_BeginCheck();
                Version AppVersion = CurrentApplicationVersion;

                // A new engine is built for every check. A license passed here is used as is, and
                // null means no license is reported.
                ApplicationUpdateEngine UpdateRequest = new ApplicationUpdateEngine(m_strUpdateTag, AppVersion, m_uriSite, UpdateLicense)
                {
                    Scope = m_UpdateData.Scope
                };

				UpdateRequestResponseEx UpdateResponse = await UpdateRequest.CheckForUpdates();

                // Invalid request - couldn't contact the update server.
                if (UpdateResponse == null)
				{
					UpdateState_UpdateCheckFailed(App.Err_UpdateCheckFailed);
					return;
				}

                // A response with no sources counts as a failed check, even though the server
                // answered.
                if (UpdateResponse.Sources != null && UpdateResponse.Sources.Count > 0) 
                {
                    UpdateState_UpdateCheckSucceeded(UpdateResponse);
                }
                else
                {
                    UpdateState_UpdateCheckFailed(App.Err_NoDownloadSources);
                }

                // Begin the download process if an update is available
                // and the environment supports downloads.
                if ((UpdateState == UpdateData.EState.ReadyToDownload) && (m_UpdateData.Mode == UpdateData.EMode.DownloadUpdates))
                {
                    await DownloadUpdate();
                }
			}
		}
        

        /// <summary>
        /// Start downloading the update.
        /// </summary>
        private async Task DownloadUpdate()
		{
            UpdateRequestResponse Response;

            lock (m_oStateUpdateSync)
            {
                // The download uses the response stored by the last successful check. Without one,
                // this method throws before any state change.
                Response = m_UpdateData.UpdateResponse;
            }

            if (Response == null)
            {
                throw new ArgumentNullException("Response");
            }

            if (Response.Sources == null || Response.Sources.Count == 0)
            {
                throw new UpdateException(string.Format(App.Err_InvalidResponseFromUpdateServer, "no sources"));
            }

			if (string.IsNullOrEmpty(Response.UpdateFilename))
			{
                throw new UpdateException(string.Format(App.Err_InvalidResponseFromUpdateServer, "no filename"));
			}

            // The state is switched to Downloading before the client exists, so a cancel in this
            // gap is cleared at the reset below.
            UpdateState_DownloadingUpdate();

			using (WebClient web = new WebClient())
			{
                
                // The client is published so CancelDownload can reach it. The flag is reset here,
                // so a cancel requested before this point has no effect on this download.
                lock (m_oDownloadClientLock)
                {
                    m_DownloadClient = web;
                    m_bCancelDownloading = false;
                }

                string strFilename = null;
                try
                {
                    web.DownloadProgressChanged += (src, e) => UpdateState_DownloadProgress(e.BytesReceived, e.TotalBytesToReceive);

					// GetTempFileName creates an empty file. The same file is reused and
					// overwritten for each source that is tried.
					strFilename = Path.GetTempFileName();

                    foreach (Uri uriSource in Response.Sources)
					{
                        UpdateState_StartingDownloadAttempt();
						try
						{
							await web.DownloadFileTaskAsync(uriSource.ToString(), strFilename);
                            string strDestinationFile = CommitFile(strFilename, Response.UpdateFilename);
                            UpdateState_DownloadSucceeded(strDestinationFile, Response.AvailableVersion);
                            // Returning skips the reset to ReadyToCheck below. The finally block
                            // still runs, but the temp file has already been moved, so nothing is
                            // deleted.
                            return;
						}
						catch (Exception ex)
						{
                            UpdateState_FailedDownloadAttempt(uriSource, ex);
						}

                        // The cancel flag is checked only after an attempt fails. CancelAsync
                        // makes the running attempt throw, which brings control here.
                        bool bCancelDownload;

                        lock (m_oDownloadClientLock)
                        {
                            bCancelDownload = m_bCancelDownloading;
                        }

                        if (bCancelDownload)
                        {
                            UpdateState_CancelDownload();
                            return;
                        }
					}
				}
				finally
				{
                    lock (m_oDownloadClientLock)
                    {
					    m_DownloadClient = null;
                    }

                    // A committed download has been moved away; a failed or cancelled one is deleted.
                    if (strFilename != null && File.Exists(strFilename))
                    {
                        File.Delete(strFilename);
                    }
				}
			}

            // This is reached only when every source failed and no cancel was requested. LastError
            // holds the message from the last attempt.
            UpdateState_ReadyToCheck();
		}

        /// <summary>
        /// Assuming the file was successfully transferred, move the
        /// temporary file to its final location. Return the path
        /// to the destination file.
        /// </summary>
        /// <param name="strTemporaryPath"></param>
        /// <param name="strFinalFilename"></param>
        /// <returns></returns>
        private string CommitFile(string strTemporaryPath, string strFinalFilename)
        {
            string strBaseFolder = KnownLocations.UserLocalAppDataPath(false);
            string strDestinationFile = Path.Combine(strBaseFolder, strFinalFilename);

            // Path.Combine returns a rooted name unchanged and keeps ".." segments. For that
            // reason the full destination path must start with the base folder. The separator is
            // added to the prefix so that a base of "C:\Data" does not accept "C:\Data2\x.exe".
            string strFullBase = Path.GetFullPath(string.IsNullOrEmpty(strBaseFolder) ? "." : strBaseFolder);
            string strBasePrefix = strFullBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(strDestinationFile).StartsWith(strBasePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new UpdateException(string.Format(App.Err_InvalidResponseFromUpdateServer, "invalid filename"));
            }

            if (File.Exists(strDestinationFile))
            {
                // File.Move throws if the destination already exists, so an older download with
                // the same name is removed first.
                File.Delete(strDestinationFile);
            }

            File.Move(strTemporaryPath, strDestinationFile);
            return strDestinationFile;
        }

        /// <summary>
        /// Cancel the download process.
        /// </summary>
        public void CancelDownload()
		{
            WebClient DownloadClient = null;

            // Remember that the download might start/end while we're trying to get
            // to m_DownloadClient
            lock (m_oDownloadClientLock)
            {
                DownloadClient = m_DownloadClient;
                m_bCancelDownloading = true;
            }

            // Cancelling the operation makes the pending download fail; the
            // download loop then sees the flag and calls UpdateState_CancelDownload.
            if (DownloadClient != null)
			{
				try
				{
					DownloadClient.CancelAsync();
				}
				catch
				{
					// Ignore exceptions from this.
				}
			}
		}

        /// <summary>
        /// Remove the current update
        /// </summary>
        public void RemoveUpdate()
		{
            lock (m_oStateUpdateSync)
            {
                string strDownload = m_UpdateData.PathToDownloadedUpdate;
                // File.Exists returns false for a null or empty path, so this is safe to call when
                // nothing has been downloaded.
                if (File.Exists(strDownload))
                {
                    File.Delete(strDownload);
                }

                m_UpdateData.PathToDownloadedUpdate = string.Empty;
                m_UpdateData.DownloadedVersion = null;
                m_UpdateData.SavePendingUpdateToRegistry();
                m_UpdateData.UpdateResponse = null;
            }

            UpdateState_ReadyToCheck();
		}

        /// <summary>
        /// Start downloading the update.
        /// </summary>
        public Task StartDownload()
        {
            return DownloadUpdate();
        }

        /// <summary>
        /// Execute the updater. This is done automatically when the client
        /// application shuts down unless the environment is set to CheckOnly.
        /// </summary>
        /// <param name="bShowConfirmationUI">If true, bring up a window asking to confirm the update.</param>
        public void StartUpdate(bool bShowConfirmationUI)
        {
            // The value is read later, when ApplicationClosing triggers ProcessUpdates.
            m_bShowConfirmationUI = bShowConfirmationUI;
            
            // Avoid getting stuck in the client's exit routine by closing
            // this one directly.
            if (m_ApplicationUpdate != null)
            {
                m_ApplicationUpdate.ExitApplication();
            }
        }
    }
}
