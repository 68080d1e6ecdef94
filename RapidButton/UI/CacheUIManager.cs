/*
 * Keeps a list box, a count text box and two clear buttons in step with a MissionDataCache. The
 * list box holds MissionData items newest first, and a set of device addresses mirrors it for
 * IsKnown. Store, LoadCache, ClearAll and the clear buttons change the list, the set and the cache
 * together, then refresh the count. Both events refresh the buttons' enabled state before they
 * fire. SaveCache writes the listed missions to a workbook through WorkbookWriter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ButtonInterface;
using ZENVAREL;

namespace RapidButton.UI
{
    /// <summary>
    /// Manages the controls used to work with the mission data cache.
    /// </summary>
    public class CacheUIManager
    {


        private readonly Form m_frmMain;
        private readonly TextBox m_txtCountStored;
        private readonly ListBox m_lbSensors;
        private readonly Button m_bttnClearSelected;
        private readonly Button m_bttnClearCache;

        private MissionDataCache m_Cache;
        /// <summary>
        /// Addresses of devices that have a mission in the list. IsKnown answers from this set
        /// instead of scanning the list.
        /// </summary>
        private HashSet<long> m_DevicesSaved = new HashSet<long>();

        /// <summary>
        /// Handlers are hooked to the controls here, and the buttons are enabled or disabled to
        /// match the current list contents.
        /// </summary>
        public CacheUIManager(MissionDataCache Cache, Form frmMain, TextBox txtCountStored, ListBox lbSensors, Button bttnClearSelected, Button bttnClearCache)
        {
            m_Cache = Cache;
            m_frmMain = frmMain ?? throw new ArgumentNullException(nameof(frmMain));
            m_txtCountStored = txtCountStored ?? throw new ArgumentNullException(nameof(txtCountStored));
            m_lbSensors = lbSensors ?? throw new ArgumentNullException(nameof(lbSensors));
            m_bttnClearSelected = bttnClearSelected ?? throw new ArgumentNullException(nameof(bttnClearSelected));
            m_bttnClearCache = bttnClearCache ?? throw new ArgumentNullException(nameof(bttnClearCache));

            m_lbSensors.SelectedIndexChanged += lbSensors_SelectedIndexChanged;
            m_bttnClearCache.Click += bttnClearCache_Click;
            m_bttnClearSelected.Click += bttnClearSelected_Click;

            UpdateControls();
        }

        /// <summary>
        /// Clearing all needs at least one list item; clearing the selection needs at least one
        /// selected row.
        /// </summary>
        private void UpdateControls()
        {
            m_bttnClearCache.Enabled = AnyDownloaded;
            m_bttnClearSelected.Enabled = m_lbSensors.SelectedItems.Count > 0;
        }

        #region Events

        public event EventHandler<SelectedMissionChangedEventArgs> SelectedMissionChanged;
        private void RaiseSelectedMissionChanged(MissionData md)
        {
            UpdateControls();
            SelectedMissionChanged.Dispatch(this, () => new SelectedMissionChangedEventArgs(md));
        }
        public event EventHandler CacheContentChanged;
        private void RaiseCacheContentChanged()
        {
            UpdateControls();
            CacheContentChanged.Dispatch(this);
        }

        #endregion

        public void LoadCache()
        {
            // Load the cached missions
            using (frmReadingCache frmCache = new frmReadingCache(m_Cache))
            {
                // Load in background to keep the main UI responsive.
                frmCache.ShowDialog(m_frmMain);

                // ShowDialog returns only after the reading form closes, so Missions is complete
                // here. Ordering by CollectionTime descending matches Store, which inserts new
                // missions at the top.
                foreach (MissionData md in frmCache.Missions.OrderByDescending(x => x.CollectionTime))
                {
                    m_DevicesSaved.Add(md.Address);
                    m_lbSensors.Items.Add(md);
                }
            }
            UpdateItemCount();
            RaiseCacheContentChanged();
        }

        public bool IsKnown(long lDevice) { return m_DevicesSaved.Contains(lDevice); }

        public bool AnyDownloaded { get { return m_lbSensors.Items.Count > 0; } }

        /// <summary>
        /// Save to the cache and place in the UI list.
        /// </summary>
        public void Store(MissionData md)
        {
            m_DevicesSaved.Add(md.Address);

            // The cache is written before the list changes, so an exception from Save leaves the
            // list untouched.
            m_Cache.Save(md);

            m_lbSensors.Items.Insert(0, md);
            // Selecting the new row raises SelectedIndexChanged, so listeners see the new mission
            // right away. Mono leaves a selected row 0 selected through the insert, so the selection
            // is cleared first.
            m_lbSensors.ClearSelected();
            m_lbSensors.SelectedIndex = 0;

            UpdateItemCount();
            RaiseCacheContentChanged();
        }

        public void ClearAll()
        {
            m_lbSensors.Items.Clear();
            m_DevicesSaved.Clear();
            UpdateItemCount();

            m_Cache.ClearAll();
            // The selection is reported as null because the list is now empty.
            RaiseSelectedMissionChanged(null);
            RaiseCacheContentChanged();
        }

        public void SaveCache(bool bOpenInExcel, StorageSettings Settings)
        {
            try
            {
                // The writer is disposed before the file is opened, so the package is released
                // and the file is fully written first.
                using (WorkbookWriter wkWriter = new WorkbookWriter(Settings))
                {
                    // GetData is enumerated here in list order, so the workbook blocks run newest
                    // first.
                    wkWriter.Save(GetData());
                }

                // Open the saved workbook with the desktop's opener, as web pages are opened:
                if (bOpenInExcel)
                {
                    // The workbook is opened as a file URI built from the full path, so a relative
                    // FilePath resolves against the current directory.
                    ZENVAREL.Shell.WebBrowser.ShowUrl(new Uri(Path.GetFullPath(Settings.FilePath)));
                }
            }
            catch (InvalidOperationException ioex)
            {
                // Access and I/O failures are rewrapped as ApplicationException with the same
                // message. An InvalidOperationException without an UnauthorizedAccessException
                // inside is rethrown unchanged.
                if (ioex.InnerException is UnauthorizedAccessException)
                {
                    throw new ApplicationException(ioex.Message);
                }

                throw;
            }
            catch (UnauthorizedAccessException unauthex)
            {
                throw new ApplicationException(unauthex.Message);
            }
            catch (IOException ioex)
            {
                throw new ApplicationException(ioex.Message);
            }

        }

        private void UpdateItemCount()
        {
            // Update item count:
            m_txtCountStored.Text = m_lbSensors.Items.Count.ToString();

        }
        private void lbSensors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is null when nothing is selected, and listeners then receive a null
            // mission.
            RaiseSelectedMissionChanged(m_lbSensors.SelectedItem as MissionData);
        }

        private void bttnClearCache_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete all downloaded data?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                ClearAll();
                RaiseCacheContentChanged();
            }
        }

        private void bttnClearSelected_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete selected data?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                // Always removes the first selected row, since each removal shrinks SelectedItems.
                // The mission is read before Remove so the cache entry and address can be cleared
                // along with it.
                while (m_lbSensors.SelectedItems.Count > 0)
                {

                    MissionData md = m_lbSensors.SelectedItems[0] as MissionData;

                    m_lbSensors.Items.Remove(m_lbSensors.SelectedItems[0]);
                    m_Cache.Clear(md);
                    m_DevicesSaved.Remove(md.Address);
                }

                UpdateItemCount();
                RaiseSelectedMissionChanged(null);
                RaiseCacheContentChanged();
            }
        }

        /// <summary>
        /// Yields the list items lazily, so the list must not change while the workbook is being
        /// written.
        /// </summary>
        private IEnumerable<MissionData> GetData()
        {
            foreach (MissionData md in m_lbSensors.Items)
            {
                yield return md;
            }
        }


    }
}
