/*
 * Writes missions into one worksheet of an Excel package through EPPlus, one block of columns per
 * mission, placed left to right from the configured first row and column. Each block has an
 * optional tag row, an optional hex serial row, then a time column followed by one column per log
 * channel, with temperatures converted to the configured unit. Save writes every block and then
 * saves the package to FilePath, and Dispose releases the worksheet and the package.
 */
using System;
using System.Collections.Generic;
using ButtonInterface;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace RapidButton
{

    
    public class WorkbookWriter : IDisposable
    {

        private readonly StorageSettings m_Settings;
        private readonly ExcelPackage m_Workbook;
        private readonly ExcelWorksheet m_Worksheet;

        /// <summary>
        /// Column cursor for the next block; it only moves to the right.
        /// </summary>
        private int m_nCurrentColumn;
        /// <summary>
        /// Top row shared by every block, so all missions start on the same row.
        /// </summary>
        private int m_nStartingRow;

        /// <summary>
        /// Scaling options passed to GetScaledMeasurements, with humidity set to percent.
        /// </summary>
        private ChannelFormatOptions m_Format = new ChannelFormatOptions() { HumidityFormat = ChannelUnits.Percent };
        private bool m_bFormatSheet = true;


        public WorkbookWriter(StorageSettings settings)
        {
            if (settings == null) { throw new ArgumentNullException("settings"); }

            m_Settings = settings;
            m_Workbook = new ExcelPackage(new System.IO.FileInfo(m_Settings.FilePath));
            m_Worksheet = GetWorksheet(m_Settings.Worksheet);

            m_nCurrentColumn = 1;
            m_nStartingRow = settings.FirstRow;
            // FirstColumn is case-insensitive and must be a single letter: "c" gives 1 + 2 = 3,
            // and null gives A, which is 1. Anything else, such as "AA" or "", keeps column 1.
            string firstColumn = m_Settings.FirstColumn?.ToUpper() ?? "A";
            if ((firstColumn.Length == 1) && (firstColumn[0] >= 'A') && (firstColumn[0] <= 'Z'))
            {
                m_nCurrentColumn = 1 + firstColumn[0] - 'A';
            }

        }

        /// <summary>
        /// Looks the sheet up by name and adds it when absent, so repeated exports reuse the same
        /// sheet.
        /// </summary>
        private ExcelWorksheet GetWorksheet(string worksheet)
        {
            ExcelWorksheet sheet = m_Workbook.Workbook.Worksheets[m_Settings.Worksheet];
            if (sheet == null)
            {
                sheet = m_Workbook.Workbook.Worksheets.Add(m_Settings.Worksheet);
            }
            return sheet;
        }

        public void Dispose()
        {
            // The worksheet is released before the package that holds it.
            m_Worksheet.Dispose();
            m_Workbook.Dispose();
        }

        public void Save(IEnumerable<MissionData> Data)
        {
            foreach (MissionData md in Data)
            {
                Save(md);
            }
            // The package is saved once, after all blocks are written.
            m_Workbook.Save();
        }

        private void Save(MissionData md)
        {
            // Every block starts at the same row, so blocks line up side by side.
            int nCurrentRow = m_nStartingRow;
            if (m_Settings.SaveTags)
            {
                if (md.Mission.HasTag)
                {
                    SetValue(m_Worksheet.Cells[nCurrentRow, m_nCurrentColumn], md.Mission.Tag, ExcelHorizontalAlignment.Left);
                }
                // The tag row is reserved even when the mission has no tag, so the rows below stay
                // aligned across blocks.
                nCurrentRow++;
            }

            if (m_Settings.SaveSerialNumbers)
            {
                // Address as uppercase hex without a prefix; for example, 255 becomes FF.
                SetValue(m_Worksheet.Cells[nCurrentRow, m_nCurrentColumn], md.Address.ToString("X"), ExcelHorizontalAlignment.Left);
                nCurrentRow++;
            }


            // Log the data
            MissionLogs logs = md.Logs;
            if (logs != null)
            {
                bool bFirstChannelInBlock = true;
                int nRowInBlock = nCurrentRow;
                int nTimeColumn = m_nCurrentColumn;
                // Reserves the time column; each channel adds its data column below. With two
                // channels starting at column 1 the block spans columns 1 to 3, and the cursor
                // moves to 4 plus the gap.
                m_nCurrentColumn += 1;
                int nDataColumn = nTimeColumn + 1;

                foreach (ChannelLog channel in logs.Channels)
                {
                    // Set the time in the sheet
                    int i = 0;

                    Func<double, double> ConverterMethod;
                    ChannelUnits eUnit;
                    if (channel.DataType == ChannelType.Temperature)
                    {
                        // Temperatures are converted to the configured unit and labelled with it.
                        // Other channels keep their values and their own units.
                        ConverterMethod = UnitConverter.CreateConverter(channel.Units, m_Settings.TemperatureUnit);
                        eUnit = m_Settings.TemperatureUnit;
                    }
                    else
                    {
                        ConverterMethod = (double x) => { return x; };
                        eUnit = channel.Units;
                    }

                    foreach (double dMeasurement in channel.GetScaledMeasurements(m_Format))
                    {
                        if (bFirstChannelInBlock)
                        {
                            // Only the first channel writes the time column, using its own sample
                            // times in local time, with a left border marking the start of the
                            // block.
                            SetValue(m_Worksheet.Cells[nRowInBlock + i, nTimeColumn], channel.GetTime(i).ToLocalTime(), ExcelHorizontalAlignment.Right, true);
                        }

                        // Set the data in the sheet
                        SetValue(m_Worksheet.Cells[nRowInBlock + i, nDataColumn], ConverterMethod(dMeasurement), eUnit);
                        i++;
                        m_Worksheet.Column(nTimeColumn).Width = 20;
                        m_Worksheet.Column(nDataColumn).Width = 20;
                    }

                    // The next channel goes one column to the right, and the block cursor moves
                    // with it.
                    nDataColumn++;
                    m_nCurrentColumn++;
                    bFirstChannelInBlock = false;
                }

                // The configured number of empty columns separates this block from the next.
                m_nCurrentColumn += m_Settings.GapBetweenBlocks;
            }
        }

        private void SetValue(ExcelRange erCell, DateTime dtData, ExcelHorizontalAlignment Alignment, bool bBorder = false)
        {
            erCell.Value = dtData;
            // The date format is set even when sheet formatting is off; only alignment and border
            // depend on that flag.
            erCell.Style.Numberformat.Format = "yyyy-mm-dd h:mm am/pm";
            if (m_bFormatSheet)
            {
                erCell.Style.HorizontalAlignment = Alignment;

                // Draw the left side border if data column is a top of the new block
                if (bBorder)
                {
                    erCell.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                    erCell.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                }
            }
        }

        private void SetValue(ExcelRange erCell, double dValue, ChannelUnits Unit)
        {
            erCell.Value = dValue;
            if (m_bFormatSheet)
            {
                // Fractions display as percent, so 0.425 shows as 42.5%. Temperatures get three
                // decimals and their unit, and any other unit keeps the default format.
                switch (Unit)
                {
                    case ChannelUnits.Fraction:
                        erCell.Style.Numberformat.Format = "#0.0%";
                        break;
                    case ChannelUnits.DegreesCelsius:
                        erCell.Style.Numberformat.Format = "#0.000 °C";
                        break;
                    case ChannelUnits.DegreesFahrenheit:
                        erCell.Style.Numberformat.Format = "#0.000 °F";
                        break;
                    case ChannelUnits.DegreesKelvin:
                        erCell.Style.Numberformat.Format = "#0.000 K";
                        break;
                }
                erCell.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
            }
        }

        private void SetValue(ExcelRange erCell, object oData, ExcelHorizontalAlignment Alignment)
        {
            erCell.Value = oData;
            if (m_bFormatSheet)
            {
                erCell.Style.HorizontalAlignment = Alignment;
            }
        }
    }

}
