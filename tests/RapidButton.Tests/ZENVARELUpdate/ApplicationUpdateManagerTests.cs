/*
 * Runs the update manager against an UpdateService hosted in this process. The service serves
 * package files from a temporary folder over HTTP on 127.0.0.1. The constructor points
 * XDG_DATA_HOME at a temporary folder, where downloads land, and clears the pending-update
 * registry key; Dispose clears the key again, restores the variable and deletes the folders.
 * Package files are named tag_scope_version.exe, with versions derived from the program's own
 * informational version. The tests follow a check, a download, and then the install prompt on
 * close, removal or cancellation.
 */
extern alias UpdateStub;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using UpdateStub::UpdateServer;
using Xunit;
using ZENVAREL.Persistence;
using ZENVAREL.Update;

namespace RapidButton.Tests.ZENVARELUpdate
{
    /// <summary>
    /// Update checks, downloads and installs against the update service stand-in, run in this
    /// process on 127.0.0.1. The downloads land in a temporary local app-data folder.
    /// </summary>
    public class ApplicationUpdateManagerTests : IDisposable
    {
        /// <summary>
        /// This tag goes both into package file names and into the manager, so the server's files
        /// match what the manager asks for.
        /// </summary>
        private const string Tag = "RapidButton";
        /// <summary>
        /// A downloaded update is recorded here so that a later manager instance picks it up; the
        /// key is cleared before and after each test.
        /// </summary>
        private const string PendingUpdates = @"Software\BLS\Updates";

        /// <summary>
        /// A random root for each test instance keeps packages and downloads of different tests
        /// apart.
        /// </summary>
        private readonly string m_strRoot = Path.Combine(Path.GetTempPath(), "UpdateTests-" + Guid.NewGuid().ToString("N"));
        private readonly string m_strPackages;
        private readonly string m_strLocalAppData;
        /// <summary>
        /// Saved so that Dispose can restore it.
        /// </summary>
        private readonly string m_strOldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        /// <summary>
        /// Version of the installed program, as the update manager reads it.
        /// </summary>
        private readonly Version m_vInstalled = new Version(typeof(ApplicationUpdateManager).Assembly
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);

        public ApplicationUpdateManagerTests()
        {
            // Packages live under the root, so deleting the root in Dispose removes them.
            m_strPackages = Directory.CreateDirectory(Path.Combine(m_strRoot, "packages")).FullName;
            m_strLocalAppData = Path.Combine(m_strRoot, "local");

            // Mono reads HOME (and so the registry folder) once per process, so test.runsettings
            // gives the test process its own HOME. The local app-data folder follows XDG_DATA_HOME.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_strLocalAppData);
            // Clearing the key first means no pending update from an earlier run is seen when the
            // manager starts.
            Registry.CurrentUser.DeleteSubKeyTree(PendingUpdates, false);
        }

        public void Dispose()
        {
            Registry.CurrentUser.DeleteSubKeyTree(PendingUpdates, false);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", m_strOldDataHome);
            // The recursive delete removes packages and downloads together.
            Directory.Delete(m_strRoot, true);
        }

        /// <summary>
        /// Stands in for frmMain: closing raises ApplicationClosing.
        /// </summary>
        private class TestApplication : IApplicationUpdate
        {
            public event EventHandler ApplicationClosing;

            public bool ExitApplication()
            {
                // The manager subscribes to this event, so ExitApplication is how a test reaches
                // its install prompt.
                ApplicationClosing?.Invoke(this, EventArgs.Empty);
                return true;
            }
        }

        /// <summary>
        /// Put in place of the manager's applier by reflection, so that confirming the prompt
        /// records the call instead of starting an installer.
        /// </summary>
        private class RecordingApplier : IUpdateApplier
        {
            public readonly List<Tuple<string, Version>> Calls = new List<Tuple<string, Version>>();

            public void ApplyUpdate(string strPathToUpdate, Version UpdateVersion)
            {
                Calls.Add(Tuple.Create(strPathToUpdate, UpdateVersion));
            }
        }

        private Version Newer(int nMinor = 1)
        {
            return new Version(m_vInstalled.Major, m_vInstalled.Minor + nMinor, 0, 0);
        }

        private string AddPackage(string strScope, Version v, long lSize = 1000)
        {
            // With four version parts, the name reads, for example,
            // RapidButton_Public_2.4.0.0.exe.
            string strFile = Path.Combine(m_strPackages, $"{Tag}_{strScope}_{v}.exe");
            using (FileStream fs = File.Create(strFile))
            {
                // At most the first 1000 bytes are written, with data from a fixed seed; SetLength
                // then extends the file to the requested size without writing the rest, so a large
                // package is quick to make.
                byte[] abyData = new byte[Math.Min(lSize, 1000)];
                new Random(1).NextBytes(abyData);
                fs.Write(abyData, 0, abyData.Length);
                fs.SetLength(lSize);
            }
            return strFile;
        }

        private static int FreePort()
        {
            // Port 0 lets the system choose a free port, and the listener is stopped at once so
            // that the server can bind that port.
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            int nPort = ((IPEndPoint)Listener.LocalEndpoint).Port;
            Listener.Stop();
            return nPort;
        }

        private UpdateService StartServer(int nPort)
        {
            UpdateService Service = new UpdateService(nPort, m_strPackages);
            Service.Start();
            return Service;
        }

        private static ApplicationUpdateManager NewManager(int nPort, IApplicationUpdate App)
        {
            // Each manager gets the tag and the base address of the local server.
            return new ApplicationUpdateManager(Tag, App, new Uri($"http://127.0.0.1:{nPort}/"));
        }

        /// <summary>
        /// Check and download from the Updates dialog; returns the downloaded file.
        /// </summary>
        private async Task<string> DownloadNewer(int nPort)
        {
            using (ApplicationUpdateManager Manager = NewManager(nPort, new TestApplication()))
            {
                // The check must finish and find the newer version before StartDownload has
                // anything to fetch.
                await Manager.BeginCheck(null, false, 0);
                await Manager.StartDownload();
                Assert.Equal(UpdateData.EState.ReadyToUpdate, Manager.UpdateState);
                // The snapshot is read before the manager is disposed.
                return Manager.UpdateSnapshot.PathToDownloadedUpdate;
            }
        }

        [Fact]
        public async Task StartupCheck_FindsNewerVersion_IndicatorShowsIt_AndDownloadLandsInLocalAppData()
        {
            string strPackage = AddPackage("Public", Newer());
            // As frmMain builds it: tag, update site and mode (DownloadUpdates) from the configuration.
            int nPort = new Uri(ZENVARELApplicationSection.GetConfigSection().Urls.UpdateSite).Port;

            using (StartServer(nPort))
            using (ApplicationUpdateManager Manager = new ApplicationUpdateManager(new TestApplication()))
            using (ccStatusBarUpdateIndicator Indicator = new ccStatusBarUpdateIndicator { UpdateManager = Manager })
            {
                string strOffered = null;
                // The handler captures the state and the indicator text at the moment of the
                // offer, before the download moves the state on.
                Manager.ReadyToDownload += (s, e) => strOffered = $"{Manager.UpdateState} {e.NewVersion} {Indicator.Text}";

                await Manager.BeginCheck(null, true, 0);

                // At the moment of the offer, the state is ReadyToDownload and the indicator shows
                // that an update is available.
                Assert.Equal($"ReadyToDownload {Newer()} Update available", strOffered);
                UpdateData Snapshot = Manager.UpdateSnapshot;
                Assert.Equal(UpdateData.EState.ReadyToUpdate, Snapshot.State);
                Assert.Equal(Newer(), Snapshot.DownloadedVersion);
                // The download keeps the package's file name and lands in the local app-data
                // folder.
                Assert.Equal(Path.Combine(KnownLocations.UserLocalAppDataPath(false), Path.GetFileName(strPackage)), Snapshot.PathToDownloadedUpdate);
                // That folder follows the XDG_DATA_HOME set in the constructor.
                Assert.StartsWith(m_strLocalAppData, Snapshot.PathToDownloadedUpdate);
                // The downloaded bytes match the package byte for byte.
                Assert.Equal(File.ReadAllBytes(strPackage), File.ReadAllBytes(Snapshot.PathToDownloadedUpdate));
                // Once the download is done, the indicator text moves on to the ready-to-install
                // message.
                Assert.Equal("Update ready to install", Indicator.Text);
            }
        }

        /// <summary>
        /// Rows: a public installed version with the server up gives no error; an Internal package
        /// cannot be seen by a public request, which gives an error; with no server, the service
        /// cannot be reached.
        /// </summary>
        [Theory]
        [InlineData("Public", true, false, "The latest version ({0}) is installed.")]
        [InlineData("Internal", true, true, "The update service offers no download for this program.")]
        [InlineData("Public", false, true, "The update service could not be reached.")]
        public async Task Check_WithoutNewerVersion_ReportsWhyAndIsReadyToCheck(string strPackageScope, bool bServerUp, bool bError, string strMessage)
        {
            // Only the installed version is there; a public request does not see Internal packages.
            AddPackage(strPackageScope, m_vInstalled);
            // When the server is not started, nothing listens on this port, which gives the
            // unreachable case.
            int nPort = FreePort();

            // A using over null is allowed and disposes nothing.
            using (bServerUp ? StartServer(nPort) : null)
            using (ApplicationUpdateManager Manager = NewManager(nPort, new TestApplication()))
            {
                List<UpdateCheckCompleteEventArgs> Results = new List<UpdateCheckCompleteEventArgs>();
                Manager.UpdateCheckComplete += (s, e) => Results.Add(e);

                await Manager.BeginCheck(null, false, 0);

                // Exactly one completion event is raised, and {0} in the message is the installed
                // version.
                Assert.Equal(new[] { $"{bError} False " + string.Format(strMessage, m_vInstalled) },
                    Results.Select(e => $"{e.Error} {e.UpdateAvailable} {e.Message}"));
                // Each of these outcomes returns the manager to ReadyToCheck.
                Assert.Equal(UpdateData.EState.ReadyToCheck, Manager.UpdateState);
            }
        }

        /// <summary>
        /// An empty scope sees only the Public package, Newer(1); Internal sees up to Newer(2) and
        /// Developer up to Newer(3), and the highest version visible is offered.
        /// </summary>
        [Theory]
        [InlineData("", 1)]
        [InlineData("Internal", 2)]
        [InlineData("Developer", 3)]
        public async Task Scope_ChangesTheOffer(string strScope, int nOffered)
        {
            AddPackage("Public", Newer(1));
            AddPackage("Internal", Newer(2));
            AddPackage("Developer", Newer(3));
            int nPort = FreePort();

            using (StartServer(nPort))
            using (ApplicationUpdateManager Manager = NewManager(nPort, new TestApplication()))
            {
                Version vOffered = null;
                Manager.ReadyToDownload += (s, e) => vOffered = e.NewVersion;
                // Scope is set before the check, so the request carries it.
                Manager.Scope = strScope;

                await Manager.BeginCheck(null, false, 0);

                Assert.Equal(Newer(nOffered), vOffered);
                // Without DownloadUpdates the update waits for the user to download it.
                Assert.Equal(UpdateData.EState.ReadyToDownload, Manager.UpdateState);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ApplicationClosing_AfterLaterStart_AsksAndInstallsTheDownload(bool bConfirm)
        {
            AddPackage("Public", Newer());
            int nPort = FreePort();
            string strDownloaded;
            using (StartServer(nPort))
            {
                // Downloaded off this thread, so that the timer and the dialog below are made on the
                // test thread: mono marshals every window to the thread that made the first one.
                strDownloaded = Task.Run(() => DownloadNewer(nPort)).GetAwaiter().GetResult();
            }

            // A later start picks the pending update up from the registry.
            TestApplication App = new TestApplication();
            // The new manager reads the update recorded by the first one, so it starts in
            // ReadyToUpdate without a check.
            using (ApplicationUpdateManager Manager = NewManager(nPort, App))
            using (Timer tmAnswer = new Timer { Interval = 100 })
            {
                Assert.Equal(UpdateData.EState.ReadyToUpdate, Manager.UpdateState);
                RecordingApplier Applier = new RecordingApplier();
                // The private applier field is replaced before ExitApplication, since the prompt's
                // answer is passed to whatever applier is in that field.
                typeof(ApplicationUpdateManager).GetField("m_Applier", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Manager, Applier);

                string strAsked = null;
                // The Tick handler runs inside the dialog's modal loop, which is the only way to
                // answer the dialog while ExitApplication is blocked.
                tmAnswer.Tick += (s, e) =>
                {
                    frmStartInstall Dialog = System.Windows.Forms.Application.OpenForms.OfType<frmStartInstall>().FirstOrDefault();
                    if (Dialog != null)
                    {
                        // Stopping first keeps a later tick from answering the dialog twice.
                        tmAnswer.Stop();
                        // All label texts are joined, and the assertion looks for the version
                        // sentence among them.
                        strAsked = string.Join("|", Dialog.Controls.OfType<Label>().Select(l => l.Text));
                        (bConfirm ? Dialog.AcceptButton : Dialog.CancelButton).PerformClick();
                    }
                };
                tmAnswer.Start();

                // Raising ApplicationClosing makes the manager show frmStartInstall, and the call
                // returns only after the timer has answered it.
                App.ExitApplication();

                Assert.Contains($"Version {Newer()} of this program has been downloaded. Version {m_vInstalled} is installed.", strAsked);
                // Confirming passes the downloaded path and the new version to the applier exactly
                // once; cancelling never calls it.
                Assert.Equal(bConfirm ? new[] { Tuple.Create(strDownloaded, Newer()) } : new Tuple<string, Version>[0], Applier.Calls);
            }
        }

        [Fact]
        public async Task RemoveUpdate_DeletesTheDownloadAndForgetsIt()
        {
            AddPackage("Public", Newer());
            int nPort = FreePort();
            string strDownloaded;
            using (StartServer(nPort))
            {
                // This download is awaited on the test thread, since this test makes no windows.
                strDownloaded = await DownloadNewer(nPort);
            }

            using (ApplicationUpdateManager Manager = NewManager(nPort, new TestApplication()))
            {
                // Removing deletes the downloaded file and the record of the pending update.
                Manager.RemoveUpdate();

                Assert.False(File.Exists(strDownloaded));
                Assert.Equal(UpdateData.EState.ReadyToCheck, Manager.UpdateState);
            }
            // A new manager sees nothing pending, which shows that the registry record is gone as
            // well.
            using (ApplicationUpdateManager Later = NewManager(nPort, new TestApplication()))
            {
                Assert.Equal(UpdateData.EState.ReadyToCheck, Later.UpdateState);
                Assert.False(Later.UpdateSnapshot.HasUpdate());
            }
        }

        [Fact]
        public async Task CancelDownload_StopsTheDownloadAndKeepsNothing()
        {
            // Large enough that the transfer is still running when the first progress arrives.
            AddPackage("Public", Newer(), 200L * 1024 * 1024);
            int nPort = FreePort();

            using (StartServer(nPort))
            using (ApplicationUpdateManager Manager = NewManager(nPort, new TestApplication()))
            {
                bool bCancelled = false;
                // The download is cancelled on the first progress report, while most of the large
                // file is still unsent.
                Manager.BytesReceived += (s, e) => Manager.CancelDownload();
                Manager.DownloadCancelled += (s, e) => bCancelled = true;
                await Manager.BeginCheck(null, false, 0);

                // StartDownload completes without throwing after the cancellation, and the outcome
                // is reported through DownloadCancelled.
                await Manager.StartDownload();

                Assert.True(bCancelled);
                Assert.Equal(UpdateData.EState.ReadyToCheck, Manager.UpdateState);
                Assert.False(Manager.UpdateSnapshot.HasUpdate());
                // The partly downloaded file is deleted, leaving the download folder empty.
                Assert.Empty(Directory.GetFiles(KnownLocations.UserLocalAppDataPath(false)));
            }
        }
    }
}
