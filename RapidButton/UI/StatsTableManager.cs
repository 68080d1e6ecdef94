/*
 * Computes summary statistics for a mission's first temperature channel and first humidity channel
 * within a date range, and writes them into a three-column ListView. Show picks the channels,
 * clears the column of any missing channel, and calls UpdateStats for each present one with a unit
 * converter. UpdateStats filters samples by time, then derives count, minimum, maximum, mean,
 * median and sample standard deviation. Column headers are shown only when both channels exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ZENVAREL;
using ButtonInterface;

namespace RapidButton.UI {
    public class StatsTableManager {
        private readonly TableManager m_TableManager;
        private readonly ListViewItem m_lviSelectedNumberOfSamples;
        private readonly ListViewItem m_lviMinimum;
        private readonly ListViewItem m_lviMaximum;
        private readonly ListViewItem m_lviMean;
        private readonly ListViewItem m_lviStandardDeviation;
        private readonly ListViewItem m_lviMedian;

        /// <summary>
        /// Column indexes returned by AddColumn (1 and 2), used for every value written to that
        /// column.
        /// </summary>
        private readonly int TemperatureSummaryColumn;
        private readonly int HumiditySummaryColumn;

        public StatsTableManager(ListView lvStatsTable) {
            m_TableManager = new TableManager(lvStatsTable);
            TemperatureSummaryColumn = m_TableManager.AddColumn("Temperature", 75);
            HumiditySummaryColumn = m_TableManager.AddColumn("Humidity", 75);

            // Rows are added after the columns so that each row gets a cell for every column.
            m_lviSelectedNumberOfSamples = m_TableManager.AddItem("Samples for stats");
            m_lviMinimum = m_TableManager.AddItem("Minimum");
            m_lviMaximum = m_TableManager.AddItem("Maximum");
            m_lviMean = m_TableManager.AddItem("Mean");
            m_lviStandardDeviation = m_TableManager.AddItem("Standard deviation");
            m_lviMedian = m_TableManager.AddItem("Median");
        }

        public void Clear() {
            m_TableManager.ClearValues();
        }

        public void Show(MissionData Data, DateTime dtStart, DateTime dtEnd, ChannelUnits TemperatureUnits) {
            if (Data == null) {
                m_TableManager.ClearValues();
                return;
            }

            if (Data?.Logs != null) {
                // Temperature stats:
                ChannelLog clTemperature = Data.Logs.SelectChannels(ChannelType.Temperature).FirstOrDefault();
                if (clTemperature != null) {
                    // Temperature values are converted to the display unit and labelled with its
                    // symbol. Humidity passes through unchanged with "%".
                    UpdateStats(clTemperature, dtStart, dtEnd, UnitConverter.CreateConverter(clTemperature.Units, TemperatureUnits), UnitConverter.GetUnitSymbol(TemperatureUnits), TemperatureSummaryColumn);
                } else {
                    m_TableManager.ClearValues(TemperatureSummaryColumn);
                }

                // Humidity stats:
                ChannelLog clHumidity = Data.Logs.SelectChannels(ChannelType.Humidity).FirstOrDefault();
                if (clHumidity != null) {
                    UpdateStats(clHumidity, dtStart, dtEnd, dValue => dValue, "%", HumiditySummaryColumn);
                } else {
                    m_TableManager.ClearValues(HumiditySummaryColumn);
                }

                // Headers are needed only to tell the two value columns apart.
                m_TableManager.ShowColumnHeader = clTemperature != null && clHumidity != null;
            } else {
                m_TableManager.ClearValues();
            }
        }

        public string WriteToString() => m_TableManager.WriteToString();

        /// <summary>
        /// Update temperature summary table with max, min, mean, median and standard-deviation
        /// of the logged temperature data in the selected range.
        /// </summary>
        private void UpdateStats(ChannelLog cl, DateTime dtStart, DateTime dtEnd, Func<double, double> fnConverter, string strUnit, int nColumn) {
            double dMedian;
            double dSum = 0.0;
            // Starting extremes chosen so that the first in-range value replaces both.
            double dMinimum = double.MaxValue;
            double dMaximum = double.MinValue;
            int nRecords = 0;
            List<double> Measurements = new List<double>();

            // Iterate over data points collected within the selected time range:
            int nDataIndex = 0;
            foreach (double dValue in cl.Measurements) {
                // Times go through local time and XDate exactly as the plotted points do, so the
                // comparison matches the dates taken from the graph cursors.
                DateTime dtPoint = new ZedGraph.XDate(cl.GetTime(nDataIndex++).ToLocalTime());
                // Inclusive at both ends.
                if (dtStart <= dtPoint && dtPoint <= dtEnd) {
                    nRecords++;

                    double dConverted = fnConverter(dValue);
                    
                    dSum += dConverted;
                    Measurements.Add(dConverted);

                    // Find proper minimum:
                    if (dConverted < dMinimum) {
                        dMinimum = dConverted;
                    }
                    // Find proper maximum:
                    if (dConverted > dMaximum) {
                        dMaximum = dConverted;
                    }
                }
            }

            // With no samples, the extremes would keep their starting values, so NaN is used to
            // make them show as a dash. The mean below is then 0/0, which is also NaN.
            if (nRecords == 0) {
                dMinimum = double.NaN;
                dMaximum = double.NaN;
            }

            // Calcutate mean:
            double dMean = dSum / nRecords;

            // Calculate median:
            Measurements.Sort();
            // The median comes from the sorted list. For 1,2,3,4, nMiddle is 2, so indexes 1 and 2
            // are averaged to give 2.5. For 1,2,3, index 1 gives 2.
            int nMiddle = nRecords / 2;
            // if numbers in set are odd, find middle of number
            if (nRecords > 0 && nRecords % 2 == 1) {
                dMedian = Measurements[nMiddle];
            } else if (nRecords >= 2) {
                // else find average of the two middle numbers
                dMedian = (Measurements[nMiddle - 1] + Measurements[nMiddle]) / 2.0;
            } else {
                dMedian = double.NaN;
            }

            // Calculated standard deviation
            double dSumOfDeviations = Measurements.Sum(x => (x - dMean) * (x - dMean));
            // Sample standard deviation using n - 1. For 1,2,3,4 the mean is 2.5, the squared
            // deviations sum to 5, and sqrt(5/3) ≈ 1.291. Fewer than two samples give NaN.
            double dStandardDeviation = nRecords > 1
                ? Math.Sqrt(dSumOfDeviations / (nRecords - 1))
                : double.NaN;

            /* Update GUI */
            m_TableManager.SetValue(m_lviMaximum, dMaximum, strUnit, nColumn);
            m_TableManager.SetValue(m_lviMinimum, dMinimum, strUnit, nColumn);
            m_TableManager.SetValue(m_lviMean, dMean, strUnit, nColumn);
            m_TableManager.SetValue(m_lviMedian, dMedian, strUnit, nColumn);
            m_TableManager.SetValue(m_lviStandardDeviation, dStandardDeviation, strUnit, nColumn);
            // The count is written directly as a plain integer, without unit formatting.
            m_lviSelectedNumberOfSamples.SubItems[nColumn].Text = nRecords.ToString();
        }
    }
}
