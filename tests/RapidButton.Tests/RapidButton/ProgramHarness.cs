using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace RapidButton.Tests.RapidButton
{
    /// <summary>
    /// Runs frmMain as the program does, on a simulated 1-Wire bus file in a temporary folder that
    /// also holds the mission cache. Modal dialogs are answered from a timer while the test pumps
    /// messages; each dialog seen is recorded in Seen (message boxes by their text).
    /// </summary>
    internal sealed class ProgramHarness : IDisposable
    {
        public const string Button21 = "DB00000012A4C721";
        public const string Button41 = "B20000003B9E2141";
        public const string Unsupported = "BF000001577A3D01";
        private const string TrialKey = @"Software\BLS\{9FCA7726-33FA-43FD-BA1B-EA6842BCF3B6}";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "RapidButtonTests-" + Guid.NewGuid().ToString("N"));
        public readonly string BusFile;
        public readonly List<string> Seen = new List<string>();
        /// <summary>
        /// Answers a dialog before the default answers are tried; returns true when it handled it.
        /// </summary>
        public Func<Form, bool> Answer = f => false;
        /// <summary>
        /// The button pressed in message boxes: "Yes", "No" or "OK".
        /// </summary>
        public string MessageBoxAnswer = "Yes";
        public frmMain Main;
        private static ProgramHarness s_Last;
        /// <summary>
        /// Every test run has the same HOME (test.runsettings), where mono keeps the registry with
        /// the program's trial counter and the user settings. A run holds this lock from its first
        /// program test to its end, so a run started beside it waits instead of using its counts.
        /// </summary>
        private static FileStream s_RunLock;

        private readonly System.Windows.Forms.Timer m_tmrAnswer = new System.Windows.Forms.Timer { Interval = 50 };
        private readonly Dictionary<string, string> m_OldEnvironment = new Dictionary<string, string>();
        private readonly byte[] m_abyOldTrial;
        private readonly SynchronizationContext m_OldContext = SynchronizationContext.Current;
        private readonly HashSet<Form> m_Answered = new HashSet<Form>();

        public ProgramHarness(bool bWithBus = true, bool bKeepTrial = false)
        {
            s_Last = this;
            s_RunLock = s_RunLock ?? LockRun();
            // Application.Run gives the program's thread this context; the test runner's own
            // context would run the program's awaits and device events on other threads.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Directory.CreateDirectory(Root);
            BusFile = Path.Combine(Root, "bus.xml");
            SetEnvironment("XDG_DATA_HOME", Path.Combine(Root, "local"));
            SetEnvironment("ONEWIRE_BUS", bWithBus ? BusFile : null);
            SetBus();
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey(TrialKey))
            {
                m_abyOldTrial = rk?.GetValue("pack") as byte[];
            }
            if (!bKeepTrial)
            {
                Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
            }
            global::RapidButton.Properties.Settings.Default.Reset();
            global::RapidButton.Properties.ExportSettings.Default.Reset();
            m_tmrAnswer.Tick += (s, e) => AnswerDialogs();
            m_tmrAnswer.Start();
        }

        private static FileStream LockRun()
        {
            var fs = new FileStream(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "program-tests.lock"),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            while (true)
            {
                try
                {
                    fs.Lock(0, 1);
                    return fs;
                }
                catch (IOException)
                {
                    Thread.Sleep(500);
                }
            }
        }

        /// <summary>
        /// Creates and shows the main window, then waits until its start (cache load and the
        /// reminder) is over and the adapter has been polled.
        /// </summary>
        public frmMain Start()
        {
            bool bShown = false;
            Close();
            Main = new frmMain();
            // Runs after frmMain's own Shown handler, so after the cache load and the reminder.
            Main.Shown += (s, e) => bShown = true;
            Main.Show();
            WaitFor(() => bShown);
            // The adapter skips auto-download of buttons found in its first second.
            Pump(1200);
            return Main;
        }

        /// <summary>
        /// Rewrites the bus file with the given buttons plugged in.
        /// </summary>
        public void SetBus(params string[] astrButtons)
        {
            string strButtons = string.Concat(astrButtons.Select(ButtonXml));
            // Replaced in one step, so the adapter never reads a half-written file.
            File.WriteAllText(BusFile + ".new", "<bus>" + strButtons + "</bus>");
            if (File.Exists(BusFile))
            {
                File.Replace(BusFile + ".new", BusFile, null);
            }
            else
            {
                File.Move(BusFile + ".new", BusFile);
            }
        }

        private static string ButtonXml(string strAddress)
        {
            switch (strAddress)
            {
                case Button21:
                    return "<button address='" + strAddress + "'><mission start='2024-03-04T08:00:00Z' sample-period='PT10M'>"
                        + "<temperature>4.5 5 5.5 6 3.5</temperature></mission><memory>n8i:t=A42x;</memory></button>";
                case Button41:
                    return "<button address='" + strAddress + "'><mission start='2024-03-05T12:30:00Z' sample-period='PT5M'>"
                        + "<temperature>21.5 22 22.5 21</temperature><humidity>45 46 47 48</humidity></mission><memory>n8i:t=B7;</memory></button>";
                default:
                    return "<button address='" + strAddress + "'/>";
            }
        }

        public T Field<T>(string strName) => Field<T>(Main, strName);

        public static T Field<T>(object o, string strName)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(strName, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (fi != null)
                {
                    return (T)fi.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, strName);
        }

        /// <summary>
        /// Clicks a tool-strip item or button of the main window by its field name.
        /// </summary>
        public void Click(string strControl)
        {
            object o = Field<object>(strControl);
            if (o is ToolStripItem tsi)
            {
                tsi.PerformClick();
            }
            else
            {
                ((Button)o).PerformClick();
            }
            Pump(100);
        }

        /// <summary>
        /// Opens a drop-down of the tool bar and clicks one of its items, as the user does.
        /// </summary>
        public void Choose(string strMenu, string strItem)
        {
            ToolStripDropDownItem tsddi = Field<ToolStripDropDownItem>(strMenu);
            tsddi.ShowDropDown();
            Pump(100);
            Click(strItem);
            tsddi.HideDropDown();
        }

        public string Status => Field<ToolStripStatusLabel>("tslblStatus").Text;
        public string Device => Field<ToolStripStatusLabel>("tsslblCurrentDevice").Text;

        public static void Pump(int nMilliseconds)
        {
            DateTime dtEnd = DateTime.UtcNow.AddMilliseconds(nMilliseconds);
            while (DateTime.UtcNow < dtEnd)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static void WaitFor(Func<bool> fnDone, int nTimeout = 15000)
        {
            DateTime dtEnd = DateTime.UtcNow.AddMilliseconds(nTimeout);
            while (!fnDone())
            {
                if (DateTime.UtcNow > dtEnd)
                {
                    throw new TimeoutException("Condition not reached; open: " + string.Join(", ", Application.OpenForms.Cast<Form>().Select(f => f.GetType().Name + (f.Visible ? "" : "(hidden)"))) + "; seen: " + string.Join(", ", s_Last?.Seen ?? new List<string>()));
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private IEnumerable<Form> OpenDialogs() => Application.OpenForms.Cast<Form>().Where(f => f != Main && f.Visible).ToList();

        private void AnswerDialogs()
        {
            foreach (Form f in OpenDialogs())
            {
                string strName = f.GetType().Name == "MessageBoxForm" ? Field<string>(f, "msgbox_text") : f.GetType().Name;
                if (m_Answered.Add(f))
                {
                    Seen.Add(strName);
                }
                if (Answer(f))
                {
                    continue;
                }
                switch (f.GetType().Name)
                {
                    case "frmReadingCache":
                        // It closes itself when the cache has loaded, often before it is seen.
                        Seen.Remove(strName);
                        break;
                    case "frmRemind":
                        Field<Button>(Field<object>(f, "ccWelcome"), "bttnClose").PerformClick();
                        break;
                    case "MessageBoxForm":
                        Field<Button[]>(f, "buttons").Where(b => b != null).First(b => b.Text == MessageBoxAnswer || b.Text == "OK").PerformClick();
                        break;
                    default:
                        f.Close();
                        break;
                }
            }
        }

        private void SetEnvironment(string strName, string strValue)
        {
            m_OldEnvironment[strName] = Environment.GetEnvironmentVariable(strName);
            Environment.SetEnvironmentVariable(strName, strValue);
        }

        /// <summary>
        /// Closes the main window as the user does.
        /// </summary>
        public void Close()
        {
            if (Main != null)
            {
                if (!Main.IsDisposed)
                {
                    Main.Close();
                    Pump(200);
                }
                Main.Dispose();
            }
        }

        public void Dispose()
        {
            Close();
            // Work that the closed window's reader had already posted runs now, not in the next test.
            Pump(500);
            m_tmrAnswer.Dispose();
            SynchronizationContext.SetSynchronizationContext(m_OldContext);
            Registry.CurrentUser.DeleteSubKeyTree(TrialKey, false);
            if (m_abyOldTrial != null)
            {
                using (RegistryKey rk = Registry.CurrentUser.CreateSubKey(TrialKey))
                {
                    rk.SetValue("pack", m_abyOldTrial, RegistryValueKind.Binary);
                }
            }
            foreach (var kv in m_OldEnvironment)
            {
                Environment.SetEnvironmentVariable(kv.Key, kv.Value);
            }
            try
            {
                Directory.Delete(Root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
