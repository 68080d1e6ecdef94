/*
 * Drives the main window end to end through a test harness, with one fact per job of the program.
 * Each test starts the program, often switches auto-download off, places button ids on the
 * simulated bus, clicks or chooses toolbar items, and then waits on private form fields, read by
 * name, until the program has reacted. Plug and Download share one pattern: Plug sets the bus and
 * waits until the device label names the last id, and Download counts the sensor list first so it
 * can wait for exactly one new entry after clicking Download. Job09 and Job15 close and restart
 * within one harness, so they rely on cache files and saved settings outliving Close.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ButtonInterface;
using Microsoft.Win32;
using Xunit;
using ZedGraph;

namespace RapidButton.Tests.RapidButton
{
    /// <summary>
    /// One test per job of the program, each run through frmMain on the simulated 1-Wire bus.
    /// </summary>
    public class ProgramJobTests
    {
        /// <summary>
        /// Device label text expected once the DS1921 used by Button21 is on the bus; Job03
        /// compares the whole string, not just its prefix.
        /// </summary>
        private const string Sensor21 = "Sensor id: 0xDB00000012A4C721 (DS1921)";

        /// <summary>
        /// The list of stored missions, newest first; its item count is what the download helpers
        /// wait on.
        /// </summary>
        private static ListBox Sensors(ProgramHarness h) => h.Field<ListBox>("lbSensors");

        private static ZedGraph.GraphPane Pane(ProgramHarness h)
        {
            // The graph control is taken as object and its GraphPane property is read by
            // reflection, so this works whatever the field's declared type is, as long as that
            // property exists.
            object graph = h.Field<object>("grphTemperature");
            return (ZedGraph.GraphPane)graph.GetType().GetProperty("GraphPane").GetValue(graph);
        }

        /// <summary>
        /// Turns auto-download off, so a plugged button waits for the Download button.
        /// </summary>
        private static void ManualDownload(ProgramHarness h)
        {
            // The button toggles, so this relies on auto-download starting on, as Job05 asserts; a
            // second call would switch it back on.
            h.Click("tsbAutoDownload");
            Assert.False(h.Field<ToolStripButton>("tsbAutoDownload").Checked);
        }

        private static void Plug(ProgramHarness h, params string[] astrButtons)
        {
            h.SetBus(astrButtons);
            // Only the last id is waited for, so with several buttons the label must name the last
            // one; an empty id list makes Last() throw.
            ProgramHarness.WaitFor(() => h.Device.StartsWith("Sensor id: 0x" + astrButtons.Last()));
        }

        private static void Download(ProgramHarness h, string strButton)
        {
            // Counted before plugging so the wait below needs exactly one more mission; with 1
            // item listed, it waits for 2.
            int nCount = Sensors(h).Items.Count;
            Plug(h, strButton);
            // Callers switch auto-download off first, so this click is what starts the download.
            h.Click("tsbDownload");
            ProgramHarness.WaitFor(() => Sensors(h).Items.Count == nCount + 1);
        }

        /// <summary>
        /// Finds the row whose first column equals strRow and returns the text in column nColumn;
        /// First throws when no row has that label, which fails the test at this point.
        /// </summary>
        private static string Cell(ListView lv, string strRow, int nColumn = 1) =>
            lv.Items.Cast<ListViewItem>().First(x => x.Text == strRow).SubItems[nColumn].Text;

        [Fact]
        public void Job01_Start_LoadsCacheShowsReminderAndPollsAdapter()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                // On a first start with a fresh trial, the reminder is the only dialog recorded.
                Assert.Equal(new[] { "frmRemind" }, h.Seen);
                Assert.Equal("Ready", h.Status);
                // Saving stays disabled until a mission has been downloaded; Job04 checks that it
                // turns on afterwards.
                Assert.False(h.Field<ToolStripButton>("tsbSaveToWorkbook").Enabled);
                Assert.Equal(ChannelUnits.DegreesCelsius, h.Field<global::RapidButton.UI.GraphUIManager>("m_GraphUIManager").TemperatureUnits);
            }
        }

        [Fact]
        public void Job02_AdapterState_ShowsReadyOrNoAdaptor()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                Assert.Equal("Ready", h.Status);
                // Removing the bus file takes the simulated adapter away, and calling SetBus with
                // no ids brings back an empty bus that reports Ready again.
                File.Delete(h.BusFile);
                ProgramHarness.WaitFor(() => h.Status == "No iButton adaptor found");
                h.SetBus();
                ProgramHarness.WaitFor(() => h.Status == "Ready");
            }
        }

        [Fact]
        public void Job03_ButtonDetection_NamesButtonReportsUnsupportedAndRemoval()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Plug(h, ProgramHarness.Button21);
                Assert.Equal(Sensor21, h.Device);
                Assert.True(h.Field<ToolStripButton>("tsbDownload").Enabled);

                // The unsupported id replaces the DS1921 and must open the unsupported-device
                // notice.
                Plug(h, ProgramHarness.Unsupported);
                ProgramHarness.WaitFor(() => h.Seen.Contains("frmUnsupportedDevice"));

                // An empty bus resets the label to its placeholder and disables Download again.
                h.SetBus();
                ProgramHarness.WaitFor(() => h.Device == "<attach sensor>");
                Assert.False(h.Field<ToolStripButton>("tsbDownload").Enabled);
            }
        }

        [Fact]
        public void Job04_Download_StoresMissionAndShowsGraphInfoAndStatistics()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Download(h, ProgramHarness.Button41);

                // The reminder shows once at start and once more for the download.
                Assert.Equal(new[] { "frmRemind", "frmRemind" }, h.Seen);
                Assert.Equal(100, h.Field<ToolStripProgressBar>("tspbDownload").Value);
                Assert.Equal("1", h.Field<TextBox>("txtCountStored").Text);
                Assert.Equal("B20000003B9E2141", Cell(h.Field<ListView>("lvInfo"), "Sensor ID"));
                Assert.Equal("B7", Cell(h.Field<ListView>("lvInfo"), "Sensor tag"));
                ListView lvStats = h.Field<ListView>("lvStats");
                // Column 1 of the stats holds temperature and column 2 humidity, matching the two
                // curves; humidity is drawn on the second Y axis.
                Assert.Equal("21.000 °C", Cell(lvStats, "Minimum", 1));
                Assert.Equal("48.000 %", Cell(lvStats, "Maximum", 2));
                var curves = Pane(h).CurveList;
                Assert.Equal(new[] { "Temperature", "Humidity" }, curves.Select(c => c.Label.Text));
                Assert.True(curves[1].IsY2Axis);
                Assert.True(h.Field<ToolStripButton>("tsbSaveToWorkbook").Enabled);
            }
        }

        [Fact]
        public void Job05_AutoDownload_DownloadsPluggedButton()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                // Auto-download is on by default, so putting the button on the bus is enough, with
                // no click.
                Assert.True(h.Field<ToolStripButton>("tsbAutoDownload").Checked);
                h.SetBus(ProgramHarness.Button21);
                ProgramHarness.WaitFor(() => Sensors(h).Items.Count == 1);
                // The tag comes from the mission already stored on the simulated DS1921.
                Assert.Equal("A42x", ((MissionData)Sensors(h).Items[0]).Mission.Tag);
            }
        }

        [Fact]
        public void Job06_Mission_ProgramsTagFromPanelAndIncrementsIt()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                object panel = h.Field<object>("ccMissionConfiguration");
                // The saved start time (the default, 2020) has passed, so the panel opens at now.
                Assert.InRange(ProgramHarness.Field<DateTimePicker>(panel, "dtpStartMissionTime").Value, DateTime.Now.AddMinutes(-1), DateTime.Now);
                // Prefix, number and suffix make up the tag, and the sample rate goes into the
                // same mission.
                ProgramHarness.Field<TextBox>(panel, "txtTagPrefix").Text = "T-";
                ProgramHarness.Field<NumericUpDown>(panel, "numTag").Value = 7;
                ProgramHarness.Field<TextBox>(panel, "txtTagSuffix").Text = "x";
                ProgramHarness.Field<NumericUpDown>(panel, "numSampleRate").Value = 10;
                Plug(h, ProgramHarness.Button21);

                h.Click("tsbMission");
                object progress = h.Field<object>("ccMissionProgress");
                ProgramHarness.WaitFor(() => ProgramHarness.Field<System.Windows.Forms.Label>(progress, "lblMissionResult").Text == "Missioning Finished");
                Assert.Equal("Tag: T-7x", ProgramHarness.Field<System.Windows.Forms.Label>(progress, "lblMissionInfo").Text);
                // After missioning, the tag number advances by one, from 7 to 8, so the next
                // button would get T-8x.
                Assert.Equal(8, ProgramHarness.Field<NumericUpDown>(panel, "numTag").Value);

                h.Click("tsbDownload");
                ProgramHarness.WaitFor(() => Sensors(h).Items.Count == 1);
                // Reading back the freshly missioned button shows the tag built as prefix, number
                // and suffix.
                Assert.Equal("T-7x", ((MissionData)Sensors(h).Items[0]).Mission.Tag);
            }
        }

        [Fact]
        public void Job07_AutoMission_AfterConfirmationMissionsPluggedButton()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                h.Click("tsbAutoMission");
                // Switching auto-mission on asks for confirmation first; Seen holds the prompt
                // text, so the resource string is compared.
                Assert.Contains(global::RapidButton.Properties.Resources.ConfirmAutomission, h.Seen);
                Assert.True(h.Field<ToolStripButton>("tsbAutoMission").Checked);

                // No Mission click here: putting the button on the bus is enough to mission it.
                h.SetBus(ProgramHarness.Button21);
                object progress = h.Field<object>("ccMissionProgress");
                ProgramHarness.WaitFor(() => ProgramHarness.Field<System.Windows.Forms.Label>(progress, "lblMissionResult").Text == "Missioning Finished");
            }
        }

        [Fact]
        public void Job08_StopMission_AfterConfirmationReportsStopped()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Plug(h, ProgramHarness.Button21);
                h.Click("tsbStopMission");
                // The wait is on the final message; the confirmation prompt must have been
                // recorded before it.
                ProgramHarness.WaitFor(() => h.Seen.Contains(global::RapidButton.Properties.SharedResources.ConfirmStopped));
                Assert.Contains(global::RapidButton.Properties.SharedResources.ConfirmStop, h.Seen);
            }
        }

        [Fact]
        public void Job09_Cache_LoadsNewestFirstSelectsAndClears()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Download(h, ProgramHarness.Button21);
                // The DS1923 is downloaded second, so it is the newest entry.
                Download(h, ProgramHarness.Button41);
                // The newest download is selected and shown, also when another one was selected.
                Assert.Equal("B20000003B9E2141", Cell(h.Field<ListView>("lvInfo"), "Sensor ID"));
                // Closing empties the cache, as ClosingWithoutProLicence shows, so the .mdx files
                // are copied aside before Close and copied back after it, letting the restart load
                // both missions from disk.
                string strCache = Path.Combine(ZENVAREL.Persistence.KnownLocations.UserLocalAppDataPath(false), "Cache");
                string strKept = Path.Combine(h.Root, "kept");
                Directory.CreateDirectory(strKept);
                foreach (string strFile in Directory.GetFiles(strCache, "*.mdx"))
                {
                    File.Copy(strFile, Path.Combine(strKept, Path.GetFileName(strFile)));
                }
                h.Close();
                foreach (string strFile in Directory.GetFiles(strKept))
                {
                    File.Copy(strFile, Path.Combine(strCache, Path.GetFileName(strFile)));
                }

                h.Start();
                ListBox lb = Sensors(h);
                // Loaded newest first: B7 from the DS1923 comes before A42x from the DS1921.
                Assert.Equal(new[] { "B7", "A42x" }, lb.Items.Cast<MissionData>().Select(m => m.Mission.Tag));
                // Index 1 is the older DS1921 download; selecting it switches the info panel to
                // that mission.
                lb.SelectedIndex = 1;
                Assert.Equal("DB00000012A4C721", Cell(h.Field<ListView>("lvInfo"), "Sensor ID"));

                // Clear selected removes only the selected mission; clear cache then empties both
                // the list and the folder.
                h.Click("bttnClearSelected");
                Assert.Equal(new[] { "B7" }, lb.Items.Cast<MissionData>().Select(m => m.Mission.Tag));
                h.Click("bttnClearCache");
                Assert.Empty(lb.Items);
                Assert.Empty(Directory.GetFiles(strCache, "*.mdx"));
                // Each clear asks once, so two prompts starting with Delete are expected.
                Assert.Equal(2, h.Seen.Count(s => s.StartsWith("Delete")));
            }
        }

        [Fact]
        public void Job10_GraphAndStatistics_UnitsCursorsVisibilityAndCopy()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Download(h, ProgramHarness.Button21);
                ListView lvStats = h.Field<ListView>("lvStats");
                ZedGraph.GraphPane pane = Pane(h);

                // Changing the unit converts the stats shown: a minimum of 3.5 °C gives 3.5 × 9/5
                // + 32 = 38.3 °F.
                h.Field<global::RapidButton.UI.TemperatureUnitSelector>("tusUnits").TemperatureUnits = ChannelUnits.DegreesFahrenheit;
                Assert.Equal("38.300 °F", Cell(lvStats, "Minimum"));
                Assert.Equal("Temperature [°F]", pane.YAxis.Title.Text);

                // Limiting to the cursors shows both cursor lines and counts only the samples
                // between them; where the cursors land decides the count, so only a range is
                // checked.
                h.Choose("tsbStatistics", "mnuStatsLimitToCursors");
                Assert.True(pane.Cursors.All(c => c.Line.IsVisible));
                int nInRange = int.Parse(Cell(lvStats, "Samples for stats"));
                Assert.InRange(nInRange, 1, 4);

                // The summary starts visible, so this toggle hides it.
                h.Choose("tsbStatistics", "mnuShowStatistics");
                Assert.False(h.Field<TableLayoutPanel>("tblSummary").Visible);

                h.Choose("tsbStatistics", "mnuStatsCopy");
                // The copy puts tab-separated label and value rows on the clipboard, with the same
                // count as the table.
                Assert.Contains("Samples for stats\t" + nInRange, Clipboard.GetText());
            }
        }

        [Fact]
        public void Job11_SaveToWorkbook_WritesFileWithExportSettings()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                ManualDownload(h);
                Download(h, ProgramHarness.Button21);
                string strFile = Path.Combine(h.Root, "out.xlsx");
                // Answer is given each dialog the program opens and returns true when it has
                // handled it; here it fills the export dialog and clicks Export and Open, and
                // leaves every other dialog to the harness.
                h.Answer = f =>
                {
                    if (!(f is frmSaveToExcel))
                    {
                        return false;
                    }
                    ProgramHarness.Field<TextBox>(f, "txtFilename").Text = strFile;
                    ProgramHarness.Field<TextBox>(f, "txtWorksheet").Text = "Logs";
                    ProgramHarness.Field<TextBox>(f, "txtFirstDataColumn").Text = "B";
                    ProgramHarness.Field<NumericUpDown>(f, "numFirstRow").Value = 2;
                    ProgramHarness.Field<Button>(f, "bttnExportAndOpen").PerformClick();
                    return true;
                };
                h.Click("tsbSaveToWorkbook");
                // The file is awaited because the export completes after the click returns.
                ProgramHarness.WaitFor(() => File.Exists(strFile));

                using (var package = new OfficeOpenXml.ExcelPackage(new FileInfo(strFile)))
                {
                    var sheet = package.Workbook.Worksheets["Logs"];
                    // With first data column B and first row 2, the tag lands in B2, the serial in
                    // B3, and the first data row in row 4, with its temperature in column C.
                    Assert.Equal("A42x", sheet.Cells[2, 2].Value);
                    Assert.Equal("DB00000012A4C721", sheet.Cells[3, 2].Value);
                    Assert.Equal(4.5, sheet.Cells[4, 3].Value);
                }
                // Reload rereads stored settings, so the check proves the filename was saved and
                // not just held in memory.
                global::RapidButton.Properties.ExportSettings.Default.Reload();
                Assert.Equal(strFile, global::RapidButton.Properties.ExportSettings.Default.Filename);
            }
        }

        [Fact]
        public void Job12_HelpMenu_OpensUpdatesAndAbout()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                h.Choose("tsbHelp", "mnuHelpCheckForUpdates");
                h.Choose("tsbHelp", "mnuHelpAbout");
                // Skip(1) drops the reminder shown at start.
                Assert.Equal(new[] { "frmApplicationUpdate", "frmAbout" }, h.Seen.Skip(1));
                // The crash item stays hidden in a normal run; Job16 clicks it anyway.
                Assert.False(h.Field<ToolStripItem>("bttnCrash").Visible);
            }
        }

        [Fact]
        public void Job13_Updates_StatusBarIndicatorShowsCheckResult()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                var indicator = h.Field<StatusStrip>("ssFooter").Items.OfType<ZENVAREL.Update.ccStatusBarUpdateIndicator>().Single();
                // The check at start goes to the configured update site; the result depends on
                // whether an update service answers there.
                string[] astrResults = { "Update check failed", "Up to date", "Update available", "Update ready to install" };
                // Any of the four final states passes, because the outcome depends on the update
                // service.
                ProgramHarness.WaitFor(() => astrResults.Contains(indicator.Text));
            }
        }

        [Fact]
        public void Job14_ExpiredTrial_ShowsNoticeAndDisablesDeviceActions()
        {
            using (var h = new ProgramHarness())
            {
                // Drains the trial store before start, with the same arguments TrialRemaining
                // reads in the rule tests: 10 uses leave 0, so the expired notice replaces the
                // reminder.
                var trial = new ZENVAREL.Resources.ResourceManager("{9FCA7726-33FA-43FD-BA1B-EA6842BCF3B6}", 153, 10);
                for (int n = 0; n < 10; n++)
                {
                    trial.Consume();
                }
                h.Start();
                Assert.Equal(new[] { "frmTrialExpired" }, h.Seen);
                ManualDownload(h);
                Plug(h, ProgramHarness.Button21);
                // Even with a supported button plugged, every device action stays disabled.
                Assert.False(h.Field<ToolStripButton>("tsbDownload").Enabled);
                Assert.False(h.Field<ToolStripButton>("tsbMission").Enabled);
                Assert.False(h.Field<ToolStripButton>("tsbStopMission").Enabled);
            }
        }

        [Fact]
        public void Job15_Settings_PersistBetweenRuns()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                // Five settings are changed: unit, cursor limit, auto-download (toggled from on to
                // off), statistics visibility and tag prefix; the window bounds are changed too.
                h.Field<global::RapidButton.UI.TemperatureUnitSelector>("tusUnits").TemperatureUnits = ChannelUnits.DegreesKelvin;
                h.Choose("tsbStatistics", "mnuStatsLimitToCursors");
                h.Click("tsbAutoDownload");
                h.Choose("tsbStatistics", "mnuShowStatistics");
                ProgramHarness.Field<TextBox>(h.Field<object>("ccMissionConfiguration"), "txtTagPrefix").Text = "P";
                var rcBounds = new System.Drawing.Rectangle(40, 30, 900, 700);
                h.Main.Bounds = rcBounds;
                h.Close();

                var settings = global::RapidButton.Properties.Settings.Default;
                // Reload rereads what Close saved, so the checks below see stored values, not
                // values held in memory.
                settings.Reload();
                // Mono never saves a settings class whose section the program's .config declares.
                var exeConfig = System.Configuration.ConfigurationManager.OpenExeConfiguration(typeof(frmMain).Assembly.Location);
                Assert.All(new[] { "RapidButton.Properties.Settings", "RapidButton.Properties.ExportSettings" },
                    strSection => Assert.Null(exeConfig.GetSection("userSettings/" + strSection)));
                // The expected values follow the order of the changes above.
                Assert.Equal(new object[] { "DegreesKelvin", true, false, false, "P" },
                    new object[] { settings.TemperatureUnit, settings.LimitSummaryToCursor, settings.AutoDownload, settings.ShowStatistics, settings.TagPrefix });

                // A restart must restore the same unit, toggles and window bounds.
                h.Start();
                Assert.Equal(ChannelUnits.DegreesKelvin, h.Field<global::RapidButton.UI.TemperatureUnitSelector>("tusUnits").TemperatureUnits);
                Assert.False(h.Field<ToolStripButton>("tsbAutoDownload").Checked);
                Assert.False(h.Field<TableLayoutPanel>("tblSummary").Visible);
                Assert.Equal(rcBounds, h.Main.Bounds);
            }
        }

        [Fact]
        public void Job16_CrashButton_ThrowsTestException()
        {
            using (var h = new ProgramHarness())
            {
                h.Start();
                // The handler throws synchronously inside PerformClick, so Assert.Throws catches
                // the exception directly.
                var e = Assert.Throws<ArgumentException>(() => h.Field<ToolStripItem>("bttnCrash").PerformClick());
                Assert.Equal("CrashTestDummy", e.Message);
            }
        }
    }
}
