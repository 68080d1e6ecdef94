/*
 * Checks the rules behind the program's jobs, using the same harness plus the cache dialog, the
 * workbook writer and the statistics table on their own. DownloadAll is the shared setup: it
 * starts the program with auto-download on, and for each id it empties the bus, waits for the
 * placeholder, places the id and waits for exactly one new mission. It returns the missions oldest
 * first, and the later tests feed them to the writer and the statistics table. TrialRemaining
 * reads the trial store, so a test can tell whether a download used up a count; a fresh store
 * holds 10.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ButtonInterface;
using OfficeOpenXml;
using Xunit;

namespace RapidButton.Tests.RapidButton
{
    /// <summary>
    /// The rules and branches the program's jobs rest on: the trial count, the reminder, the cache
    /// on exit, the missing driver, the workbook layout and the statistics range.
    /// </summary>
    public class ProgramRuleTests
    {
        private static ListBox Sensors(ProgramHarness h) => h.Field<ListBox>("lbSensors");

        /// <summary>
        /// Opens the trial store with the same arguments Job14 uses to drain it; one new device
        /// leaves 9.
        /// </summary>
        private static int TrialRemaining() =>
            new ZENVAREL.Resources.ResourceManager("{9FCA7726-33FA-43FD-BA1B-EA6842BCF3B6}", 153, 10).GetResourceInfo().Remaining;

        /// <summary>
        /// Starts the program with auto-download on, and plugs the buttons in one after the other.
        /// </summary>
        private static MissionData[] DownloadAll(ProgramHarness h, params string[] astrButtons)
        {
            h.Start();
            foreach (string strButton in astrButtons)
            {
                int nCount = Sensors(h).Items.Count;
                // Emptying the bus first makes each id count as a fresh plug, even when it repeats
                // the previous one.
                h.SetBus();
                ProgramHarness.WaitFor(() => h.Device == "<attach sensor>");
                h.SetBus(strButton);
                ProgramHarness.WaitFor(() => Sensors(h).Items.Count == nCount + 1);
            }
            // The list is newest first, so reversing it puts the first id passed at index 0.
            return Sensors(h).Items.Cast<MissionData>().Reverse().ToArray();
        }

        [Fact]
        public void RepeatDownloadOfKnownDevice_AsksAndUsesNoTrialCount()
        {
            using (var h = new ProgramHarness())
            {
                DownloadAll(h, ProgramHarness.Button21);
                // Auto-download goes off, and Download is pressed for the button still on the bus;
                // because its serial is already stored, a question replaces a second reminder and
                // the trial stays at 9.
                h.Click("tsbAutoDownload");
                h.Click("tsbDownload");
                ProgramHarness.WaitFor(() => Sensors(h).Items.Count == 2);
                Assert.Equal(9, TrialRemaining());
                Assert.Equal(new[] { "frmRemind", "frmRemind", "Data from this device was saved earlier. Store another copy?" }, h.Seen);

                // Answering No: Seen reaches 4 entries, and the pump leaves time for a late add
                // before checking that the count is still 2.
                h.MessageBoxAnswer = "No";
                h.Click("tsbDownload");
                ProgramHarness.WaitFor(() => h.Seen.Count == 4);
                ProgramHarness.Pump(300);
                Assert.Equal(2, Sensors(h).Items.Count);
            }
        }

        [Fact]
        public void ReminderNotAccepted_DropsMissionButCountsDevice()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                h.Answer = f =>
                {
                    // Closing the reminder without accepting it; only the reminder counts as
                    // handled.
                    if (f is Dialog.frmRemind)
                    {
                        f.Close();
                    }
                    return f is Dialog.frmRemind;
                };
                h.SetBus(ProgramHarness.Button21);
                // Two entries: the reminder at start and the one for the download.
                ProgramHarness.WaitFor(() => h.Seen.Count == 2);
                ProgramHarness.Pump(300);
                // The mission is dropped, but the device still used one trial count, going from 10
                // to 9.
                Assert.Empty(Sensors(h).Items);
                Assert.Equal(9, TrialRemaining());
            }
        }

        [Fact]
        public void EnterLicenseFromReminder_OpensRegistrationWhichRefuses()
        {
            using (var h = new ProgramHarness())
            {
                bool bAsked = false;
                h.Answer = f =>
                {
                    // bAsked limits this to the first reminder, so any later one is left to the
                    // harness.
                    if (f is Dialog.frmRemind && !bAsked)
                    {
                        bAsked = true;
                        // Clicked from the message loop, so the answering timer runs on while the
                        // registration dialog is open.
                        Button bttnEnterKey = ProgramHarness.Field<Button>(ProgramHarness.Field<object>(f, "ccWelcome"), "bttnEnterKey");
                        f.BeginInvoke((Action)bttnEnterKey.PerformClick);
                        return true;
                    }
                    return false;
                };
                h.Start();
                Assert.Equal(new[] { "frmRemind", "frmRegister" }, h.Seen);
                // Registration still refuses, checked against the build time.
                Assert.False(global::RapidButton.License.LicenseHelper.IsRegistered(BuildTime()));
            }
        }

        /// <summary>
        /// Reads a static field through reflection with a null target; the cast fails unless the
        /// value is a DateTime.
        /// </summary>
        private static DateTime BuildTime() =>
            (DateTime)typeof(frmMain).Assembly.GetType("RapidButton.BuildInfo").GetField("BuildTime").GetValue(null);

        [Fact]
        public void ClosingWithoutProLicence_ClearsCacheAndStopsPolling()
        {
            using (var h = new ProgramHarness())
            {
                DownloadAll(h, ProgramHarness.Button21);
                string strCache = Path.Combine(ZENVAREL.Persistence.KnownLocations.UserLocalAppDataPath(false), "Cache");
                // One download leaves exactly one cached file, and closing without a licence
                // deletes it.
                Assert.Single(Directory.GetFiles(strCache, "*.mdx"));
                h.Close();
                Assert.Empty(Directory.GetFiles(strCache, "*.mdx"));
                // No reader starts again after the window has closed, so the process can end.
                ProgramHarness.Pump(700);
                // A null button manager shows the polling was torn down and not restarted.
                Assert.Null(ProgramHarness.Field<object>(h.Field<object>("m_ButtonUIManager"), "m_ButtonManager"));
            }
        }

        [Fact]
        public void ReadingCache_ClosesWhenLoadEndsUnderAnotherDialog()
        {
            using (var h = new ProgramHarness())
            using (var frm = new frmReadingCache(new MissionDataCache(Path.Combine(h.Root, "cache"))))
            using (var tmrStuck = new Timer { Interval = 5000 })
            using (var dlg = new frmUnsupportedDevice(0x10))
            {
                // The button polling opens the unsupported-button notice while the cache loads, and
                // it stays open until the load has ended.
                h.Answer = f => f == dlg;
                // Opening the notice from Shown nests it inside the cache dialog's modal loop;
                // Answer returns true only for it, so the harness leaves it open.
                frm.Shown += (s, e) => dlg.ShowDialog(frm);
                dlg.Shown += (s, e) =>
                {
                    ProgramHarness.WaitFor(() => frm.Missions != null);
                    ProgramHarness.Pump(200);
                    dlg.Close();
                };
                bool bStuck = false;
                // The 5 s timer is a backstop: it closes the cache dialog only if the dialog
                // failed to close itself once loading ended, and it records that in bStuck.
                tmrStuck.Tick += (s, e) =>
                {
                    bStuck = true;
                    frm.Close();
                };
                tmrStuck.Start();
                frm.ShowDialog();
                Assert.False(bStuck);
            }
        }

        [Fact]
        public void MissingDriver_ShowsDriverPageAndClosesProgram()
        {
            using (var h = new ProgramHarness(bWithBus: false))
            {
                h.Start();
                // Either outcome counts as closing, because the window may be hidden or disposed.
                ProgramHarness.WaitFor(() => h.Main.IsDisposed || !h.Main.Visible);
                Assert.Contains("frmMissingDriver", h.Seen);
            }
        }

        [Fact]
        public void WorkbookWriter_PlacesBlocksByExportSettings()
        {
            MissionData[] amd;
            using (var h = new ProgramHarness())
            {
                // The DS1923 is downloaded first, so amd[0] is the DS1923 block.
                amd = DownloadAll(h, ProgramHarness.Button41, ProgramHarness.Button21);
                string strFile = Path.Combine(h.Root, "book.xlsx");
                // A lowercase column letter is accepted. With tags off, the serial takes the first
                // row (3) and data starts at row 4, whereas Job11 needs a tag row before the
                // serial.
                var settings = new StorageSettings
                {
                    FilePath = strFile, Worksheet = "S", FirstColumn = "c", FirstRow = 3, GapBetweenBlocks = 1,
                    SaveSerialNumbers = true, SaveTags = false, TemperatureUnit = ChannelUnits.DegreesFahrenheit,
                };
                using (var writer = new WorkbookWriter(settings))
                {
                    writer.Save(amd);
                }
                using (var package = new ExcelPackage(new FileInfo(strFile)))
                {
                    ExcelWorksheet sheet = package.Workbook.Worksheets["S"];
                    // Block 1 (DS1923): serial, then time, temperature and humidity in C to E.
                    Assert.Equal("B20000003B9E2141", sheet.Cells[3, 3].Value);
                    // 70.7 °F is 21.5 °C × 9/5 + 32; the number format carries the unit.
                    Assert.Equal(70.7, (double)sheet.Cells[4, 4].Value, 6);
                    Assert.Equal("#0.000 °F", sheet.Cells[4, 4].Style.Numberformat.Format);
                    Assert.Equal(45.0, sheet.Cells[4, 5].Value);
                    // One gap column (F), then block 2 (DS1921) in G and H.
                    Assert.Null(sheet.Cells[4, 6].Value);
                    Assert.Equal("DB00000012A4C721", sheet.Cells[3, 7].Value);
                    // 40.1 °F is 4.5 °C, the same first DS1921 value Job11 finds in Celsius.
                    Assert.Equal(40.1, (double)sheet.Cells[4, 8].Value, 6);
                    Assert.Null(sheet.Cells[4, 9].Value);
                }
            }
        }

        [Theory]
        [InlineData(10, 30, "3", "5.000 °C", "6.000 °C", "5.500 °C", "0.500 °C")]
        [InlineData(10, 20, "2", "5.000 °C", "5.500 °C", "5.250 °C", "0.354 °C")]
        [InlineData(41, 49, "0", "–", "–", "–", "–")]
        public void StatsTableManager_UsesSamplesWithinRange(int nFrom, int nTo, string strCount, string strMin, string strMax, string strMedian, string strDeviation)
        {
            MissionData md;
            using (var h = new ProgramHarness())
            {
                // The harness is disposed here, but the downloaded mission stays usable
                // afterwards.
                md = DownloadAll(h, ProgramHarness.Button21)[0];
            }
            using (var lv = new ListView())
            {
                var stats = new global::RapidButton.UI.StatsTableManager(lv);
                // Built in UTC and converted to local time, the same kind of time that Show's
                // range arguments take.
                DateTime dtStart = new DateTime(2024, 3, 4, 8, 0, 0, DateTimeKind.Utc).ToLocalTime();
                stats.Show(md, dtStart.AddMinutes(nFrom), dtStart.AddMinutes(nTo), ChannelUnits.DegreesCelsius);
                string Cell(string strRow) => lv.Items.Cast<ListViewItem>().First(x => x.Text == strRow).SubItems[1].Text;
                Assert.Equal(new[] { strCount, strMin, strMax, strMedian, strDeviation },
                    new[] { Cell("Samples for stats"), Cell("Minimum"), Cell("Maximum"), Cell("Median"), Cell("Standard deviation") });
                // Column 2 holds humidity, which the DS1921 lacks, so it stays empty.
                Assert.Equal(string.Empty, lv.Items[0].SubItems[2].Text);
            }
        }
    }
}
