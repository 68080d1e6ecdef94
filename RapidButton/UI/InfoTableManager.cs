/*
 * Fills a two-column ListView with facts about one mission: start time, sensor address, tag,
 * retrieval time and sample counts. The rows are created once in the constructor and kept as
 * fields, so Show can overwrite their value cells. Passing null or calling Clear blanks the values
 * but keeps the labels.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using ZENVAREL;
using ButtonInterface;

namespace RapidButton.UI {
    public class InfoTableManager {
        private readonly TableManager m_TableManager;
        private readonly ListViewItem m_lviRecordingStart;
        private readonly ListViewItem m_lviSensorId;
        private readonly ListViewItem m_lviSensorTag;
        private readonly ListViewItem m_lviRetrieved;
        private readonly ListViewItem m_lviNumberOfSamples;
        private readonly ListViewItem m_lviButtonConversions;

        public InfoTableManager(ListView lvInfoTable) {
            m_TableManager = new TableManager(lvInfoTable);
            // Single value column at index 1, which SetValue writes to by default.
            m_TableManager.AddColumn(string.Empty, 120);

            m_lviRecordingStart = m_TableManager.AddItem("Recording start");
            m_lviSensorId = m_TableManager.AddItem("Sensor ID");
            m_lviSensorTag = m_TableManager.AddItem("Sensor tag");
            m_lviRetrieved = m_TableManager.AddItem("Retrieved");
            m_lviNumberOfSamples = m_TableManager.AddItem("Number of samples");
            m_lviButtonConversions = m_TableManager.AddItem("iButton readings");
        }

        public void Clear() {
            m_TableManager.ClearValues();
        }

        public void Show(MissionData Data) {
            if (Data == null) {
                m_TableManager.ClearValues();
                return;
            }

            // DateTime.MinValue marks an unknown start time.
            if (Data.MissionStartTime == DateTime.MinValue) {
                m_TableManager.SetValue(m_lviRecordingStart, "Unknown");
            } else {
                m_TableManager.SetValue(m_lviRecordingStart, Data.MissionStartTime.ToLocalTime().ToString("g"));
            }
            // The address is shown in hexadecimal, e.g. 255 becomes "FF".
            m_TableManager.SetValue(m_lviSensorId, Data.Address.ToString("X"));
            m_TableManager.SetValue(m_lviSensorTag, Data.Mission.HasTag ? Data.Mission.Tag : string.Empty);
            // A negative counter means the count is unknown. Otherwise the digits are grouped,
            // e.g. 12345 gives "12,345" under a culture that uses commas.
            m_TableManager.SetValue(m_lviButtonConversions, Data.DeviceSampleCounter < 0 ? "unknown" : Data.DeviceSampleCounter.ToString("#,##0"));
            m_TableManager.SetValue(m_lviRetrieved, (Data.CollectionTime == DateTimeOffset.MinValue ? "unknown" : Data.CollectionTime.ToString("g")));
            if (Data.Logs == null || Data.Logs.Channels.Count == 0) {
                m_TableManager.SetValue(m_lviNumberOfSamples, "0");
            } else {
                // The count is taken from the first channel only.
                int nSamples = Data.Logs.Channels.First().Measurements.Length;
                m_TableManager.SetValue(m_lviNumberOfSamples, nSamples.ToString());
            }
        }

        public string WriteToString() => m_TableManager.WriteToString();
    }
}
