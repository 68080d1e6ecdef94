/*
 * Connects the main form to a one-wire button reader. A WinForms timer polls every 500 ms for the
 * reader interface, subscribes to its events once it is found, and drops it when the interface
 * reports itself invalid or throws. Reader events update the status label, progress bar and
 * mission progress control, pass downloaded data to a supplied save callback, and can start a new
 * mission without user action. All methods share two pieces of state: the current interface
 * manager, which is null when no reader is attached, and the connected device address, which is
 * long.MaxValue when no button is present. Begin must be called to start polling, and Dispose
 * detaches and stops the reader.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ButtonInterface;
using ZENVAREL;
using NLog;
using RapidButton.Dialog;
using RapidButton.Properties;

namespace RapidButton.UI
{
    /// <summary>
    /// Manages interactions between mission data configuration, the main form and the button interface.
    /// Provides a central place for UI elements that work with a Rapid Tag; handles switching on/off
    /// for the reader.  Code calling this should call Dispose when completed.
    /// </summary>
    public class ButtonUIManager : IDisposable, ISynchronizeInvoke
    {

        /// <summary>
        /// Set by the first Dispose(true) call, so later calls do nothing.
        /// </summary>
        private bool m_bDisposed;
        /// <summary>
        /// Current reader interface. Null means no reader, and IsConnected, Stop and the polling
        /// logic all test this field.
        /// </summary>
        private ButtonInterfaceManager m_ButtonManager = null;


        /// <summary>
        /// Sentinel address meaning no button is inserted. ConnectedDeviceId returns it in that
        /// case, so callers compare against long.MaxValue.
        /// </summary>
        private const long c_lNoDevice = long.MaxValue;
        /// <summary>
        /// This is the WinForms timer, so each tick runs CheckOneWireConnection on the UI thread.
        /// </summary>
        private Timer tmrConnectOneWire; // Use a timer, because otherwise an Exception in the other user interface classes might crash the program.

        private readonly Form m_frmMain;
        private readonly MissionProgressInfo m_MissionProgressInfoControl;
        private readonly ToolStripProgressBar m_tspbDownloadProgress;
        private readonly ToolStripStatusLabel m_tsslActiveDeviceControl;
        private readonly Action<long> m_fnReportUnsupportedDevice;
        private readonly Func<MissionData, bool> m_fnSaveDeviceData;
        private readonly IMissionConfiguration m_MissionConfigurationCreator;
        /// <summary>
        /// Backing field for AutoDownload, kept here because the reader may not exist yet when the
        /// property is set.
        /// </summary>
        private bool m_bAutoDownload;
        private long m_lConnectedDevice = c_lNoDevice; // Onewire/rapidtag/device id


        /// <summary>
        /// Create a manager to use with external logic; note that this will not start until Begin is called.
        /// </summary>
        public ButtonUIManager(Form frmMain, IMissionConfiguration MissionConfigurationCreator, MissionProgressInfo MissionProgressInfoControl,
                               ToolStripProgressBar tspbDownloadProgress, ToolStripStatusLabel tsslActiveDeviceControl, Action<long> fnReportUnsupportedDevice,
                               Func<MissionData, bool> fnSaveDeviceData)
        {

            // Every dependency is required, and a null argument throws at once. The timer created
            // below stays disabled until Begin is called.
            m_frmMain = frmMain ?? throw new ArgumentNullException(nameof(frmMain));
            m_MissionProgressInfoControl = MissionProgressInfoControl ?? throw new ArgumentNullException(nameof(MissionProgressInfoControl));
            m_tspbDownloadProgress = tspbDownloadProgress ?? throw new ArgumentNullException(nameof(tspbDownloadProgress));
            m_tsslActiveDeviceControl = tsslActiveDeviceControl ?? throw new ArgumentNullException(nameof(tsslActiveDeviceControl));

            m_fnReportUnsupportedDevice = fnReportUnsupportedDevice ?? throw new ArgumentNullException(nameof(fnReportUnsupportedDevice));
            m_fnSaveDeviceData = fnSaveDeviceData ?? throw new ArgumentNullException(nameof(fnSaveDeviceData)); ;

            tmrConnectOneWire = new Timer();
            tmrConnectOneWire.Interval = 500; // this is not time sensitive.
            tmrConnectOneWire.Tick += tmrConnectOneWire_Tick;

            m_MissionConfigurationCreator = MissionConfigurationCreator ?? throw new ArgumentNullException(nameof(MissionConfigurationCreator));
        }

        /// <summary>
        /// Events are detached before Stop because Stop nulls the manager field, after which
        /// DetachEvents would have no reference to unsubscribe from.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                    // A reader still connected is detached and stopped with this object.
                    DetachEvents(m_ButtonManager);
                    Stop();
                    // Disposing the timer ends polling, so no later tick can attach a new reader
                    // after Stop.
                    tmrConnectOneWire.Dispose();
                    tmrConnectOneWire = null; // help gc
                }

                m_bDisposed = true;
            }
        }


        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(true);
        }

        #region Define events
        public event EventHandler ConnectionStateChanged;
        private void RaiseConnectionStateChanged()
        {
            // The event carries no data, so listeners read the new state from IsConnected and
            // IsButtonConnected.
            ConnectionStateChanged.Dispatch(this);
        }

        public event EventHandler NewDeviceAttached;
        private void RaiseNewDeviceAttached()
        {
            NewDeviceAttached.Dispatch(this);
        }

        public event EventHandler PreparingToStartMission;
        private void RaisePreparingToStartMission()
        {
            // Fired at the start of StartMission before any check, so it is raised even when the
            // mission is then refused.
            PreparingToStartMission.Dispatch(this);
        }

        public event EventHandler QueuedNewMission;
        private void RaiseQueuedNewMission()
        {
            // Fired only after a configuration has been handed to the reader's queue.
            QueuedNewMission.Dispatch(this);
        }
        #endregion

        #region Public interface
        public bool IsConnected { get { return m_ButtonManager != null; } }

        /// <summary>
        /// True only when a reader is attached and a button address is also recorded.
        /// </summary>
        public bool IsButtonConnected { get { return IsConnected && (m_lConnectedDevice != c_lNoDevice); } }


        /// <summary>
        /// Returns long.MaxValue unless IsButtonConnected holds, so a stored address is reported
        /// only while a reader is attached.
        /// </summary>
        public long ConnectedDeviceId
        {
            get
            {
                if (!IsButtonConnected)
                {
                    return c_lNoDevice; // we don't have a deviceFound
                }

                return m_lConnectedDevice;
            }
        }

        /// <summary>
        /// If the device driver is missing a URL will be displayed for downloading the device driver.
        /// </summary>
        public Uri MissingDriverUrl { get; set; }

        public bool AutoDownload
        {
            get { return m_bAutoDownload; }
            // The value is pushed to a live reader at once. CheckOneWireConnection also passes it
            // to GetInterface, so a reader attached later starts with the same setting.
            set
            {
                m_bAutoDownload = value;
                if (m_ButtonManager != null)
                {
                    m_ButtonManager.AutoDownload = value;
                }
            }
        }

        /// <summary>
        /// Read when a button is inserted and after each data download, to decide whether
        /// StartMission runs without user action.
        /// </summary>
        public bool AutoMission { get; set; }

        /// <summary>
        /// Indicates whether any invokations required from within events; true after IsHandleCreated has been set to true.
        /// </summary>
        public bool InvokeRequired { get { return m_frmMain.InvokeRequired; } }



        /// <summary>
        /// Enables polling and also checks once right away, so a reader already plugged in is found
        /// without waiting 500 ms for the first tick.
        /// </summary>
        public void Begin()
        {
            tmrConnectOneWire.Enabled = true;
            CheckOneWireConnection();
        }

        /// <summary>
        /// Stops and forgets the reader. The timer keeps running, so unless Dispose follows, the
        /// next tick can attach a fresh interface.
        /// </summary>
        public void Stop()
        {
            if (m_ButtonManager != null)
            {
                m_ButtonManager.Stop();
                m_ButtonManager = null;
            }
        }

        public void StartMission()
        {
            RaisePreparingToStartMission();

            // Both checks run up front. With no button, the no-button error is shown even when the
            // configuration is also invalid.
            bool bDeviceConnected = IsButtonConnected;
            bool bConfigurationCreated = m_MissionConfigurationCreator.CanCreateMissionConfiguration(m_lConnectedDevice);
            if (bDeviceConnected && bConfigurationCreated)
            {
                // The configuration is built for the connected address and queued to the reader
                // rather than programmed here. QueuedNewMission then tells listeners that it is
                // pending.
                MissionConfiguration mcConfig = m_MissionConfigurationCreator.CreateMissionConfiguration(ConnectedDeviceId);
                m_ButtonManager?.QueueToMission(mcConfig);
                RaiseQueuedNewMission();
            }
            else if (bDeviceConnected == false)
            {
                ShowError("Can't start mission. No button is connected.");
            }
            else /* (bConfigurationCreated == false) */
            {
                ShowError("Can't start mission. Configuration is not valid.");
            }
        }

        public void StopMission()
        {
            // Does nothing without a button. The confirmation defaults to No, so pressing Enter
            // keeps the mission running.
            if (IsButtonConnected)
            {
                // Confirm cancellation
                if (MessageBox.Show(m_frmMain, SharedResources.ConfirmStop, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    m_ButtonManager.StopMission(m_lConnectedDevice);
                }
            }
        }

        /// <summary>
        /// Ignored without a message when no button is connected.
        /// </summary>
        public void StartDownload() { if (IsButtonConnected) { m_ButtonManager.StartDataDownload(m_lConnectedDevice); } }



        #endregion

        #region Manage interafce connection
        /// <summary>
        /// Each tick has three outcomes. With no reader, it asks for an interface and, if one is
        /// returned, attaches events before Start. With a reader, it checks validity and drops the
        /// reader once it is no longer valid. Otherwise nothing changes. A null from GetInterface
        /// just means the next tick tries again.
        /// </summary>
        private void CheckOneWireConnection()
        {
            try
            {
                if (m_ButtonManager == null)
                {
                    m_ButtonManager = ButtonInterfaceManager.GetInterface(AutoDownload);

                    if (m_ButtonManager != null)
                    {
                        AttachEvents(m_ButtonManager);
                        m_ButtonManager.Start();
                        RaiseConnectionStateChanged();
                    }
                }
                else if (!m_ButtonManager.IsInterfaceValid())
                {
                    DetachEvents(m_ButtonManager);
                    m_ButtonManager = null;

                    RaiseConnectionStateChanged();
                }
            }
            catch (ButtonException bex)
            {
                // A reader error discards the interface but leaves the timer running, so the
                // connection is retried on the next tick. The warning is logged, not shown to the
                // user.
                if (m_ButtonManager != null)
                {
                    m_ButtonManager.Stop();
                    m_ButtonManager = null;

                    RaiseConnectionStateChanged();
                }

                LogManager.GetCurrentClassLogger().Warn(bex, "Connecting");
            }
            catch (DllNotFoundException)
            {
                // A missing driver library is not retried: polling stops, the missing-driver
                // dialog is given MissingDriverUrl, and the main form is closed once the dialog is
                // dismissed.
                tmrConnectOneWire.Enabled = false;

                RaiseConnectionStateChanged();
                using (frmMissingDriver frmMissing = new frmMissingDriver(MissingDriverUrl))
                {
                    frmMissing.ShowDialog(m_frmMain);
                    m_frmMain.Close(); // close this program, since we cannot find the driver.
                }
            }
        }

        /// <summary>
        /// Every handler subscribed here must also be removed in DetachEvents, or a dropped
        /// interface keeps calling into this object.
        /// </summary>
        private void AttachEvents(ButtonInterfaceManager ButtonManager)
        {
            if (ButtonManager != null)
            {
                ButtonManager.NewDeviceDetected += DeviceManager_NewDevice;
                ButtonManager.ReceivedDeviceData += DeviceManager_DeviceDataReceived;
                ButtonManager.DeviceRemoved += DeviceManager_DeviceRemoved;
                ButtonManager.DeviceError += DeviceManager_DeviceError;
                ButtonManager.DownloadProgress += DeviceManager_DownloadProgress;
                ButtonManager.DeviceProgrammingStarted += DeviceManager_DeviceProgrammingStarted;
                ButtonManager.DeviceProgrammingComplete += DeviceManager_DeviceProgrammingComplete;
                ButtonManager.DeviceMissionStopped += DeviceManager_DeviceMissionStopped;
            }
        }

        private void DetachEvents(ButtonInterfaceManager ButtonManager)
        {
            if (ButtonManager != null)
            {
                ButtonManager.NewDeviceDetected -= DeviceManager_NewDevice;
                ButtonManager.ReceivedDeviceData -= DeviceManager_DeviceDataReceived;
                ButtonManager.DeviceRemoved -= DeviceManager_DeviceRemoved;
                ButtonManager.DeviceError -= DeviceManager_DeviceError;
                ButtonManager.DownloadProgress -= DeviceManager_DownloadProgress;
                ButtonManager.DeviceProgrammingStarted -= DeviceManager_DeviceProgrammingStarted;
                ButtonManager.DeviceProgrammingComplete -= DeviceManager_DeviceProgrammingComplete;
                ButtonManager.DeviceMissionStopped -= DeviceManager_DeviceMissionStopped;
            }
        }

        #endregion

        #region Event Handers

        private void tmrConnectOneWire_Tick(object sender, EventArgs e)
        {
            CheckOneWireConnection();
        }

        /// <summary>
        /// The address is stored before the events are raised, so listeners already see
        /// IsButtonConnected as true. The status label shows it in hex, for example address 255 as
        /// 0xFF.
        /// </summary>
        private void DeviceManager_NewDevice(object sender, NewDeviceEventArgs e)
        {
            // New sensor has been inserted, update the button state:
            m_lConnectedDevice = e.Address;

            // Update the user interface
            m_tsslActiveDeviceControl.Text = $"Sensor id: 0x{m_lConnectedDevice:X} ({e.Name})";
            m_tspbDownloadProgress.Value = 0;
            RaiseNewDeviceAttached();
            RaiseConnectionStateChanged();

            if (e.Supported)
            {
                // With AutoDownload on, no mission is started here. It starts in
                // DeviceManager_DeviceDataReceived after the downloaded data has been passed to
                // the save callback.
                Sounds.PlayInserted();

                // Start the mission based on the current configuration
                if (!AutoDownload && AutoMission)
                {
                    // Star the new mission
                    StartMission();
                }
            }
            else
            {
                // An unsupported button still counts as connected; the callback only reports it.
                Sounds.PlayError();

                // Report unsupported button
                m_fnReportUnsupportedDevice.Invoke(e.Address);
            }
        }

        private void DeviceManager_DeviceDataReceived(object sender, DeviceAddedEventArgs e)
        {
            // Data is handed to the save callback before any new mission is queued, so a mission
            // started by AutoMission comes after the download.
            m_fnSaveDeviceData(e.Info);
            if (AutoMission)
            {
                // Star the new mission
                StartMission();
            }
        }

        private void DeviceManager_DownloadProgress(object sender, DownloadProgressEventArgs e)
        {
            if (m_tspbDownloadProgress != null)
            {
                // Clamps to 0..100 and drops the fraction: 42.7 gives 42, 150 gives 100, and zero,
                // negative values or NaN give 0.
                int nProgressValue = 0;
                if ((e.Progress > 0) && (e.Progress < 100))
                {
                    nProgressValue = (int)e.Progress;
                }
                else if (e.Progress >= 100)
                {
                    nProgressValue = 100;
                }
                m_tspbDownloadProgress.Value = nProgressValue;
                if (nProgressValue > 1)
                {
                    // WinForms includes a tricky debug mechanism; if the value is set to 1 or greater
                    // but decreasing, the control decreases.  Since this is internal to windows
                    // messages, we don't actually see a change, causing an InvalidOperationException
                    // when we change the value to a lesser value.
                    // Increment to a final value; this displays correctly.
                    m_tspbDownloadProgress.Value = nProgressValue - 1;
                    m_tspbDownloadProgress.Value = nProgressValue;
                }
            }
        }

        /// <summary>
        /// Resetting to the sentinel makes IsButtonConnected false, so StartMission, StopMission
        /// and StartDownload no longer act on the removed address.
        /// </summary>
        private void DeviceManager_DeviceRemoved(object sender, DeviceRemovedEventArgs e)
        {
            // Update the user interface:
            m_tsslActiveDeviceControl.Text = "<attach sensor>";
            m_lConnectedDevice = c_lNoDevice; // update the device in use
            m_MissionProgressInfoControl.DeviceRemoved();


            RaiseConnectionStateChanged();
        }

        private void DeviceManager_DeviceError(object sender, DeviceErrorEventArgs e)
        {
            // Reader errors are shown in a modal error box over the main form.
            ShowError(e.ErrorMessage);
        }

        private void DeviceManager_DeviceMissionStopped(object sender, DeviceMissionStoppedEventArgs e)
        {
            MessageBox.Show(m_frmMain, SharedResources.ConfirmStopped, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void DeviceManager_DeviceProgrammingStarted(object sender, DeviceMissionStartedEventArgs e)
        {
            // Show that we're programming the message in the UI:
            m_MissionProgressInfoControl.ProgrammingStarted(e.MissionParameters);
        }

        private void DeviceManager_DeviceProgrammingComplete(object sender, DeviceMissionedEventArgs e)
        {
            // The same record goes to the progress control first and then to the configuration
            // creator.
            MissioningRecord dmr = e.MissionRecord;
            m_MissionProgressInfoControl.ProgrammingComplete(dmr);
            m_MissionConfigurationCreator.ProgrammingComplete(dmr);
        }

        // Additional members via ISynchronizeInvoke
        public IAsyncResult BeginInvoke(Delegate method, object[] args) => m_frmMain.BeginInvoke(method, args);
        /// <summary>
        /// Like BeginInvoke above and Invoke below, this forwards to the main form, so marshalling
        /// through this object targets the form's UI thread.
        /// </summary>
        public object EndInvoke(IAsyncResult result) => m_frmMain.EndInvoke(result);
        public object Invoke(Delegate method, object[] args) => m_frmMain.Invoke(method, args);

        /// <summary>
        /// Shared error box, owned by the main form and titled with the product name.
        /// </summary>
        private void ShowError(string strErrorMessage)
        {
            MessageBox.Show(m_frmMain, strErrorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        #endregion

    }


}
