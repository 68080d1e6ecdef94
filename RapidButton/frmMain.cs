/*
 * Runs the main window: it links a device manager, a cache of downloaded missions, a graph and two
 * summary tables, and it gates downloading and missioning on the license or trial state. A device
 * download reaches SaveDeviceData, which may store it in the cache. A cache selection goes through
 * Show to the graph manager, whose DataChanged and SelectedDataChanged events fill the info and
 * statistics tables. Connection, cache and mission events all end in UpdateControls, which sets
 * the toolbar enable states. Settings are read in the constructor and written in FormClosing,
 * before FormClosed stops device access and may clear the cache.
 */
#region Imports
using ButtonInterface;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LogicNP.CryptoLicensing;
using ZENVAREL.License;
using ZENVAREL.Persistence;
using ZENVAREL.Resources;
using ZedGraph;

#endregion
namespace RapidButton
{
    /// <summary>
    /// Provides the main interface for mission planning, control, and downloading data from many types
    /// of iButton. Users can save the downloaded data to a disk file at any time.
    /// </summary>
    /// <remarks>
    /// An off-line cache stores data that users have downloaded from iButtons but not yet
    /// saved to a workbook.
    /// </remarks>
    public partial class frmMain : Form, ZENVAREL.Update.IApplicationUpdate
    {
        /// <summary>
        /// Tracks trial use and is built from the same identifier string as TrialRegistryKey and
        /// the two constants below; SetupUI reads its state, and SaveDeviceData consumes from it.
        /// </summary>
        private readonly ZENVAREL.Services.IResourceCurator m_ResourceManager =
            new ResourceManager("{9FCA7726-33FA-43FD-BA1B-EA6842BCF3B6}",
                LicenseValidationValue,
                MaxTrialButtons);

        private readonly LicenseProvider m_LicenseProvider =
            new LicenseProvider("ACAACADSZgqb2bzs+wMAAQAB");

        private readonly ZENVAREL.Update.IApplicationUpdateManager m_UpdateManager;

        /// <summary>
        /// An open-ended identifier used to track application use for a trial period
        /// </summary>
        private const string TrialRegistryKey = "{9FCA7726-33FA-43FD-BA1B-EA6842BCF3B6}";
        /// <summary>
        /// An open-ended random number used as a check to validate a downloaded license file.
        /// </summary>
        internal const int LicenseValidationValue = 153;
        /// <summary>
        /// The maximum number of iButtons that may be downloaded during the trial.
        /// </summary>
        internal const int MaxTrialButtons = 10;

        /// <summary>
        /// Holds downloaded missions that have not been saved yet; it is built first in the
        /// constructor because CacheUIManager is given it.
        /// </summary>
        private readonly MissionDataCache m_Cache;

        /// <summary>
        /// Summary statistics output helper object that outputs to WinForms list view.
        /// </summary>
        private readonly RapidButton.UI.StatsTableManager m_StatsTableManager;
        /// <summary>
        /// Info statistics output helper object that outputs to WinForms list view.
        /// </summary>
        private readonly RapidButton.UI.InfoTableManager m_InfoTableManager;

        private readonly RapidButton.UI.CacheUIManager m_CacheUIManager;
        private readonly RapidButton.UI.GraphUIManager m_GraphUIManager;
        private readonly RapidButton.UI.ButtonUIManager m_ButtonUIManager;

        private RestoreFormLocation m_RestoreLocation;

        /// <summary>
        /// Starts true, so download, mission and stop stay disabled until SetupUI finds a
        /// registered license or a trial that is not expired.
        /// </summary>
        private bool m_bExpiredTrial = true;

        /// <summary>
        /// Creates a new instance of this form.
        /// </summary>
        public frmMain()
        {
            // The cache folder is "Cache" under the user's local application data path.
            this.m_Cache = new MissionDataCache(System.IO.Path.Combine(KnownLocations.UserLocalAppDataPath(false), "Cache"));

            this.InitializeComponent();
            // The helper receives the designer's component container, which Dispose disposes when
            // the form is disposed.
            m_RestoreLocation = new RestoreFormLocation(components);
            m_RestoreLocation.Parent = this;
            // Runs before the managers exist, which works because SetupUI touches only controls
            // and the field-initialized m_ResourceManager.
            SetupUI();

            // The check margin is needed so the Show Statistics, Include all data and Limit to
            // cursors items can show their ticks; the image margin is hidden because those items
            // have no images.
            ToolStripDropDownMenu menu = (ToolStripDropDownMenu)this.tsbStatistics.DropDown;
            menu.ShowImageMargin = false;
            menu.ShowCheckMargin = true;
            m_StatsTableManager = new RapidButton.UI.StatsTableManager(this.lvStats);
            m_InfoTableManager = new RapidButton.UI.InfoTableManager(this.lvInfo);

            m_CacheUIManager = new RapidButton.UI.CacheUIManager(m_Cache, this, txtCountStored, lbSensors, this.bttnClearSelected, this.bttnClearCache);
            m_GraphUIManager = new RapidButton.UI.GraphUIManager(this.grphTemperature);
            // The two method arguments are callbacks: the manager calls ReportUnsupportedDevice
            // with a device id, and SaveDeviceData with each downloaded mission.
            m_ButtonUIManager = new RapidButton.UI.ButtonUIManager(this, this.ccMissionConfiguration, this.ccMissionProgress,
                this.tspbDownload, this.tsslblCurrentDevice, this.ReportUnsupportedDevice, SaveDeviceData);

            // Selecting a cached mission ends in Show, which hands the data to the graph manager.
            this.m_CacheUIManager.SelectedMissionChanged += new EventHandler<RapidButton.UI.SelectedMissionChangedEventArgs>(CacheUIManager_SelectedMissionChanged);
            this.m_CacheUIManager.CacheContentChanged += new EventHandler(CacheUIManager_CacheContentChanged);

            // The graph manager raises these after its data or cursor range changes; the handlers
            // refill the info and statistics tables.
            this.m_GraphUIManager.DataChanged += new EventHandler<RapidButton.UI.SelectedMissionChangedEventArgs>(GraphUIManager_DataChanged);
            this.m_GraphUIManager.SelectedDataChanged += new EventHandler<RapidButton.UI.SelectedMissionDataChangedEventArgs>(GraphUIManager_SelectedDataChanged);

            // The setting must hold an absolute URI, or this constructor throws and the form is
            // never created.
            this.m_ButtonUIManager.MissingDriverUrl = new Uri(Properties.Settings.Default.MissingDriverUrl, UriKind.Absolute);
            this.m_ButtonUIManager.ConnectionStateChanged += new EventHandler(ButtonUIManager_ConnectionStateChanged);
            this.m_ButtonUIManager.PreparingToStartMission += new EventHandler(ButtonUIManager_PreparingToStartMission);
            this.m_ButtonUIManager.NewDeviceAttached += new EventHandler(ButtonUIManager_NewDeviceAttached);

            // SetupUpdateUI must follow this line, since it hands the new manager to the status
            // bar indicator.
            this.m_UpdateManager = new ZENVAREL.Update.ApplicationUpdateManager(this);
            SetupUpdateUI();

            ButtonInterface.ChannelUnits u;
            // An empty or unparsable setting leaves the designer default of degrees Celsius in
            // place.
            if (Enum.TryParse<ButtonInterface.ChannelUnits>(Properties.Settings.Default.TemperatureUnit, out u))
            {
                this.tusUnits.TemperatureUnits = u;
            }
            this.m_GraphUIManager.LimitStatsToCursorRange = Properties.Settings.Default.LimitSummaryToCursor;
            this.tsbAutoDownload.Checked = Properties.Settings.Default.AutoDownload;
            ShowStatistics(Properties.Settings.Default.ShowStatistics);

            // The device manager is synced from the toolbar; tsbAutoMission is never checked at
            // start-up, since no setting restores it, so auto missioning always begins off.
            this.m_ButtonUIManager.AutoDownload = this.tsbAutoDownload.Checked;
            this.m_ButtonUIManager.AutoMission = this.tsbAutoMission.Checked;
        }

        /// <summary>
        /// Re-evaluates license state; it runs at construction and again after each license dialog
        /// and the About box, and new enable states take effect at the next UpdateControls call.
        /// </summary>
        private void SetupUI()
        {
            if (RapidButton.License.LicenseHelper.IsRegistered(BuildInfo.BuildTime))
            {
                // With a registered license, the mission group, Mission and Auto Mission buttons
                // appear only when the license enables missioning, and the trial flag is cleared.
                var enableMissionFeatures = RapidButton.License.LicenseHelper.EnableMissioning();
                this.grpMission.Visible = enableMissionFeatures;
                this.tsbAutoMission.Visible = enableMissionFeatures;
                this.tsbMission.Visible = enableMissionFeatures;
                m_bExpiredTrial = false;
            }
            else
            {
                // Without registration, only a trial in the expired state disables device actions.
                var r = m_ResourceManager.GetResourceInfo();
                m_bExpiredTrial = r.State == ZENVAREL.Services.TrialState.TrialExpired;
            }
        }

        private void SetupUpdateUI()
        {
            // The indicator is added right-aligned to the status strip and shown its state at
            // once.
            ZENVAREL.Update.ccStatusBarUpdateIndicator ui = new ZENVAREL.Update.ccStatusBarUpdateIndicator();
            ui.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.ssFooter.Items.Add(ui);
            ui.UpdateManager = this.m_UpdateManager;
            ui.UpdateStatus();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // Device access begins at Load, before Shown loads the cache and checks the license.
            this.m_ButtonUIManager.Begin();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            // Mono raises Shown even after Load has closed the form, as the missing-driver path
            // does, so a closed form skips the start.
            if (this.IsDisposed)
                return;
            // Starts the update check before any license dialog is shown.
            this.m_UpdateManager.BeginCheck(null, true, 0);

            // Loading the cache here, after the form is visible, lets its content-changed events
            // refresh the controls.
            this.m_CacheUIManager.LoadCache();
           
            CryptoLicense l = RapidButton.License.LicenseHelper.GetLicense();
            LicenseStatus s = RapidButton.License.LicenseHelper.GetStatus(l, BuildInfo.BuildTime);
            // An expired license shows the upgrade dialog; Cancel closes the form, and any other
            // result re-runs SetupUI to pick up a new license.
            if (s == LicenseStatus.Expired)
            {
                using (ZENVAREL.License.frmUpgrade frm = new ZENVAREL.License.frmUpgrade(RapidButton.License.LicenseHelper.GetExpiry(l), BuildInfo.BuildTime))
                {
                    if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.Cancel)
                    {
                        this.Close();
                    }
                    this.SetupUI();
                }
            }
            else if (s != LicenseStatus.Valid)
            {
                if (m_ResourceManager.GetResourceInfo().State == ZENVAREL.Services.TrialState.TrialExpired)
                {
                    using (Dialog.frmTrialExpired frm = new Dialog.frmTrialExpired())
                    {
                        frm.ShowDialog(this);
                    }
                }
                else
                {
                    using (Dialog.frmRemind frm = new Dialog.frmRemind(m_ResourceManager))
                    {
                        frm.ShowDialog(this);
                    }
                }
                this.SetupUI();
            }
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Settings are saved here, before FormClosed may clear the cache.
            this.SaveUserSettings();
        }

        private void frmMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposing stops device access first, and its polling with it, so no download can store
            // into the cache while it is being cleared below, and no reader starts while an update is
            // confirmed.
            this.m_ButtonUIManager.Dispose();

            // Raised after device access has stopped, so listeners such as an update install see
            // no download in progress.
            this.RaiseApplicationClosing();

            // for privacy reasons, clear the cache on exit 
            if (RapidButton.License.LicenseHelper.ClearCacheOnExit())
            {
                this.m_Cache.ClearAll();
            }
        }


        /// <summary>
        /// Raised once from FormClosed, after device access stops and before the cache may be
        /// cleared.
        /// </summary>
        public event EventHandler ApplicationClosing;
        private void RaiseApplicationClosing()
        {
            ApplicationClosing?.Invoke(this, new EventArgs());
        }
        /// <summary>
        /// Returns true as soon as Close is called; FormClosing here never cancels, so the closing
        /// steps above all run first.
        /// </summary>
        bool ZENVAREL.Update.IApplicationUpdate.ExitApplication()
        {
            // tell the application to close
            Close();
            return true;
        }

        /// <summary>
        /// A newly attached device empties the graph so no earlier mission stays on screen.
        /// </summary>
        private void ButtonUIManager_NewDeviceAttached(object sender, EventArgs e)
        {
            ClearDevice();
        }

        private void ButtonUIManager_PreparingToStartMission(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void CacheUIManager_CacheContentChanged(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void ButtonUIManager_ConnectionStateChanged(object sender, EventArgs e)
        {
            this.UpdateControls();
        }

        private void GraphUIManager_DataChanged(object sender, RapidButton.UI.SelectedMissionChangedEventArgs e)
        {
            this.m_InfoTableManager.Show(e.Info);
        }

        private void GraphUIManager_SelectedDataChanged(object sender, RapidButton.UI.SelectedMissionDataChangedEventArgs e)
        {
            this.m_StatsTableManager.Show(e.Info, e.StartOfRange, e.EndOfRange, this.tusUnits.TemperatureUnits);
        }

        /// <summary>
        /// Called before the UI closes, and before any cached data is deleted, to save
        /// this session's settings to disk, so that the state of the UI can be restored
        /// at the next session.
        /// </summary>
        private void SaveUserSettings()
        {
            Properties.Settings.Default.TemperatureUnit = this.tusUnits.TemperatureUnits.ToString();
            Properties.Settings.Default.LimitSummaryToCursor = this.m_GraphUIManager.LimitStatsToCursorRange;
            Properties.Settings.Default.AutoDownload = this.m_ButtonUIManager.AutoDownload;
            Properties.Settings.Default.ShowStatistics = this.tblSummary.Visible;
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Sets the enable state for user controls, and lists device in the UI.
        /// </summary>
        private void UpdateControls()
        {
            // IsConnected is about the adaptor and drives the status label; IsButtonConnected is
            // about a device on it and drives the device actions.
            bool bConnected = m_ButtonUIManager.IsConnected;
            bool bButtonConnected = m_ButtonUIManager.IsButtonConnected;

            this.tslblStatus.Image = bConnected ? Properties.Resources.Connected_16 : Properties.Resources.Disconnected_16;
            this.tslblStatus.Text = bConnected ? "Ready" : "No iButton adaptor found";

            tsbDownload.Enabled = bButtonConnected && !this.m_bExpiredTrial;
            tsbMission.Enabled = bButtonConnected && !this.m_bExpiredTrial;
            tsbStopMission.Enabled = bButtonConnected & !this.m_bExpiredTrial;
            // Saving depends only on cached downloads, so it stays possible after the trial
            // expires.
            tsbSaveToWorkbook.Enabled = this.m_CacheUIManager.AnyDownloaded;
        }

        /// <summary>
        /// Shows or hides statics UI.
        /// </summary>
        /// <param name="bShowStatistics"></param>
        private void ShowStatistics(bool bShowStatistics)
        {
            this.tblSummary.Visible = bShowStatistics;
        }

        /// <summary>
        /// Returns false only when the trial reminder is dismissed without OK, so the mission is
        /// not stored; declining a duplicate returns true with nothing stored.
        /// </summary>
        private bool SaveDeviceData(ButtonInterface.MissionData di)
        {
            // A device is known when the cache already holds data for its address.
            bool isFirstDownload = !this.m_CacheUIManager.IsKnown(di.Address);
            if (!isFirstDownload)
            {
                Sounds.PlayAttention();
                if (MessageBox.Show("Data from this device was saved earlier. Store another copy?", Application.ProductName,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return true;
                }
            }
            // Only the first download of an address uses up trial allowance: a second copy of a
            // known device stores without calling Consume.
            if (isFirstDownload && !RapidButton.License.LicenseHelper.IsRegistered(BuildInfo.BuildTime))
            {
                this.m_ResourceManager.Consume();
                using (Dialog.frmRemind frm = new Dialog.frmRemind(m_ResourceManager))
                {
                    if (frm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    {
                        // Re-running SetupUI here lets a trial that has just run out disable
                        // device actions.
                        this.SetupUI();
                        return false;
                    }
                }
            }
            // Stores the mission; the cache manager's content-changed event then refreshes the
            // controls.
            m_CacheUIManager.Store(di);
            Sounds.PlayJobsDone();
            return true;
        }

        private void Show(ButtonInterface.MissionData Data)
        {
            // Setting Data makes the graph manager raise its events, which refill the tables
            // before the controls are updated.
            m_GraphUIManager.Data = Data;
            this.UpdateControls();
        }

        private void ClearDevice()
        {
            // A null Data clears the graph; tsbStatistics_DropDownOpening also reads null as no
            // data and disables both copy items.
            m_GraphUIManager.Data = null;
            this.UpdateControls();
        }

        /// <summary>
        /// Called by the device manager with the id of a device it cannot handle; the dialog is
        /// modal to this form.
        /// </summary>
        private void ReportUnsupportedDevice(long lDeviceId)
        {
            using (frmUnsupportedDevice frm = new frmUnsupportedDevice(lDeviceId))
            {
                frm.ShowDialog(this);
            }
        }

        #region UI Events
        /// <summary>
        /// When statics dropdown opens, make sure selections are made.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbStatistics_DropDownOpening(object sender, EventArgs e)
        {
            // The two range items are set as opposites so exactly one shows a tick each time the
            // menu opens.
            mnuStatsIncludeAllData.Checked = !m_GraphUIManager.LimitStatsToCursorRange;
            mnuStatsLimitToCursors.Checked = m_GraphUIManager.LimitStatsToCursorRange;
            mnuStatsCopyGraph.Enabled = m_GraphUIManager.Data != null;
            mnuStatsCopy.Enabled = m_GraphUIManager.Data != null;
            mnuShowStatistics.Checked = tblSummary.Visible;
        }
        /// <summary>
        /// Hides or shows statistics panel.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuShowStatistics_Click(object sender, EventArgs e)
        {
            // The item has no automatic check, so the click toggles it here and then applies it;
            // the result is saved through tblSummary.Visible.
            mnuShowStatistics.Checked = !mnuShowStatistics.Checked;
            ShowStatistics(mnuShowStatistics.Checked);
        }

        /// <summary>
        /// Limits values shown in statics table to entire dataset
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuStatsIncludeAllData_Click(object sender, EventArgs e)
        {
            // Setting the range flag on the graph manager is what recomputes the statistics; the
            // tick itself is redrawn next time the menu opens.
            m_GraphUIManager.LimitStatsToCursorRange = false;
        }
        /// <summary>
        /// limits values shown int statitics to cursor selection.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuStatsLimitToCursors_Click(object sender, EventArgs e)
        {
            m_GraphUIManager.LimitStatsToCursorRange = true;
        }

        /// <summary>
        /// Copies statistics to the clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuStatsCopy_Click(object sender, EventArgs e)
        {
            // The clipboard text is the info table, a line break, then the statistics table.
            Clipboard.SetText(this.m_InfoTableManager.WriteToString() + Environment.NewLine +
                this.m_StatsTableManager.WriteToString());
        }

        /// <summary>
        /// Copies the graph to the clipboard.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuStatsCopyGraph_Click(object sender, EventArgs e)
        {
            // Copies the graph image; false suppresses the graph control's confirmation message.
            this.grphTemperature.Copy(false);
        }

        private void bttnStartMission_Click(object sender, EventArgs e)
        {
            this.m_ButtonUIManager.StartMission();
        }

        /// <summary>
        /// Attempt to download logged data from a connected device.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsbDownload_Click(object sender, EventArgs e)
        {
            // The toolbar is refreshed straight after the download request, without waiting for a
            // device event.
            this.m_ButtonUIManager.StartDownload();
            this.UpdateControls();
        }

        private void tsbStopMission_Click(object sender, EventArgs e)
        {
            this.m_ButtonUIManager.StopMission();
            this.UpdateControls();
        }

        private void tsbAutoDownload_Click(object sender, EventArgs e)
        {
            // The button checks itself on click, so its new state is already set when this runs.
            this.m_ButtonUIManager.AutoDownload = tsbAutoDownload.Checked;
        }

        private void tsbAutoMission_Click(object sender, EventArgs e)
        {
            // Auto Mission does not check itself, so this decides the state: from unchecked, Yes
            // to the confirmation turns it on and No leaves it off; from checked, one click turns
            // it off with no prompt.
            if (!tsbAutoMission.Checked &&
                MessageBox.Show(this, Properties.Resources.ConfirmAutomission, Application.ProductName,
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                tsbAutoMission.Checked = true;
            }
            else
            {
                tsbAutoMission.Checked = false;
            }
            this.m_ButtonUIManager.AutoMission = tsbAutoMission.Checked;
        }
        /// <summary>
        /// Selected mission has changed, so update the summary table, calling the event handler
        /// immediately to update any other parameters;
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CacheUIManager_SelectedMissionChanged(object sender, RapidButton.UI.SelectedMissionChangedEventArgs e)
        {
            // Passing the selected mission to Show redraws the graph and with it both tables.
            this.Show(e.Info);
        }

        private void tsbSaveToWorkbook_Click(object sender, EventArgs e)
        {
            using (frmSaveToExcel frm = new frmSaveToExcel())
            {
                DialogResult dr = frm.ShowDialog(this);
                // OK saves only; Yes saves and then opens the workbook; any other result saves
                // nothing.
                if (dr == DialogResult.OK || dr == DialogResult.Yes)
                {
                    bool bOpenAfterSave = dr == DialogResult.Yes;
                    StorageSettings Settings = frm.ExportSettings;
                    // ensure we save with the current temperature unit
                    Settings.TemperatureUnit = this.tusUnits.TemperatureUnits;
                    this.m_CacheUIManager.SaveCache(bOpenAfterSave, Settings);
                }
            }
        }

        private void bttnCrash_Click(object sender, EventArgs e)
        {
            // Throws unconditionally; the button stays hidden until Shift is held while choosing
            // About.
            throw new ArgumentException("CrashTestDummy");
        }

        private void tsbUpdateCheck_Click(object sender, EventArgs e)
        {
            // Opens the same update dialog as the Help menu's Check for Updates item.
            using (ZENVAREL.Update.frmApplicationUpdate dlg = new ZENVAREL.Update.frmApplicationUpdate(this.m_UpdateManager, null))
            {
                dlg.ShowDialog(this);
            }
        }

        private void mnuHelpWebsite_Click(object sender, EventArgs e)
        {
            // The home page address comes from the application configuration section and must be
            // absolute for the Uri constructor.
            ZENVAREL.Shell.WebBrowser.ShowUrl(new Uri(ZENVAREL.Persistence.ZENVARELApplicationSection.GetConfigSection().Urls.HomePage));
        }

        private void mnuHelpCheckForUpdates_Click(object sender, EventArgs e)
        {
            using (ZENVAREL.Update.frmApplicationUpdate dlg = new ZENVAREL.Update.frmApplicationUpdate(this.m_UpdateManager, null))
            {
                dlg.ShowDialog(this);
            }
        }

        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            // Shift alone, compared exactly so no other modifier may be held, reveals the hidden
            // Updates and Crash buttons instead of the About box.
            if (Control.ModifierKeys == Keys.Shift)
            {
                tsbUpdates.Visible = true;
                bttnCrash.Visible = true;
            }
            else
            {
                using (Dialog.frmAbout dlg = new Dialog.frmAbout())
                {
                    dlg.ShowDialog(this);
                    // The About box may change the license, so the license state is re-read after
                    // it closes.
                    this.SetupUI();
                }
            }
        }


        private void tsmPublicUpdates_Click(object sender, EventArgs e)
        {
            // The public channel is stored as an empty scope, which the dropdown reads back as
            // Public.
            this.m_UpdateManager.Scope = string.Empty;
        }

        private void tsmInternalUpdates_Click(object sender, EventArgs e)
        {
            this.m_UpdateManager.Scope = "Internal";
        }

        private void tsmDeveloperUpdates_Click(object sender, EventArgs e)
        {
            this.m_UpdateManager.Scope = "Developer";
        }

        private void tsbUpdates_DropDownOpening(object sender, EventArgs e)
        {
            string scope = m_UpdateManager.Scope;
            // Null and empty scopes both tick Public, so at most one of the three items shows a
            // tick.
            this.tsmInternalUpdates.Checked = String.Equals(scope, "Internal");
            this.tsmDeveloperUpdates.Checked = string.Equals(scope, "Developer");
            this.tsmPublicUpdates.Checked = string.IsNullOrEmpty(scope);
        }

        private void tusUnits_TemperatureUnitChanged(object sender, RapidButton.UI.TemperatureUnitChangedEventArgs e)
        {
            // Only the graph is told of the new unit; the statistics table reads the selector when
            // SelectedDataChanged fires, and saving reads it too.
            this.m_GraphUIManager.TemperatureUnits = e.NewTemperatureUnit;
        }

        private void grphTemperature_ZoomEvent(ZedGraph.ZedGraphControl sender, ZedGraph.ZoomState oldState, ZedGraph.ZoomState newState)
        {
        }
        #endregion
    }
}
