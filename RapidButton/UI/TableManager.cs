/*
 * Wraps a ListView as a label/value table: column 0 holds row labels and further columns hold
 * values. Callers add all columns first, then rows, and keep each returned ListViewItem to set its
 * cells later. The whole table can be exported as tab-separated text.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace RapidButton.UI {
    public class TableManager {
        private readonly ListView m_lvTable;
        private readonly ColumnHeader m_chParameter;

        public TableManager(ListView lvTable) {
            m_lvTable = lvTable ?? throw new ArgumentNullException(nameof(lvTable));

            m_lvTable.FullRowSelect = true;
            m_lvTable.GridLines = true;
            // The header is hidden by default, and ShowColumnHeader turns it on.
            m_lvTable.HeaderStyle = ColumnHeaderStyle.None;
            m_lvTable.View = View.Details;
            // Any existing rows and columns are removed, so this manager alone defines the table's
            // layout from here on.
            m_lvTable.Items.Clear();
            m_lvTable.Columns.Clear();
            m_chParameter = new ColumnHeader() { Text = string.Empty, Width = 110 };
            m_lvTable.Columns.Add(m_chParameter);
        }

        public bool ShowColumnHeader {
            get => m_lvTable.HeaderStyle != ColumnHeaderStyle.None;
            set => m_lvTable.HeaderStyle = value ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.None;
        }

        public int AddColumn(string strLabel, int nWidth) {
            ColumnHeader ch = new ColumnHeader() {
                Text = strLabel,
                Width = nWidth,
                TextAlign = HorizontalAlignment.Center
            };
            // Returns the new column's index, which callers pass to SetValue.
            return m_lvTable.Columns.Add(ch);
        }

        public ListViewItem AddItem(string strPropertyLabel) {
            ListViewItem lvi = new ListViewItem(strPropertyLabel);
            // Adds one empty cell per existing value column. Columns added later are not padded
            // into rows that already exist, so add all columns before any rows.
            for (int nCount = 1; nCount < m_lvTable.Columns.Count; nCount++) {
                lvi.SubItems.Add(string.Empty);
            }
            return m_lvTable.Items.Add(lvi);
        }

        /// <summary>
        /// Column 1 is the first value column.
        /// </summary>
        public void SetValue(ListViewItem lviRow, string strValue, int nColumn = 1) {
            lviRow.SubItems[nColumn].Text = strValue;
        }

        public void SetValue(ListViewItem lviRow, double dValue, string strUnit, int nColumn = 1) {
            SetValue(lviRow, FormatValue(dValue, strUnit), nColumn);
        }

        public string WriteToString() {
            StringBuilder sb = new StringBuilder();
            // One line per row with cells joined by tabs. For example, a row "Mean" with value
            // "2.500 %" becomes "Mean", a tab, "2.500 %", then a newline.
            foreach (ListViewItem lvi in m_lvTable.Items) {
                bool bFirst = true;
                foreach (ListViewItem.ListViewSubItem lvsi in lvi.SubItems) {
                    if (!bFirst) { 
                        sb.Append("\t"); 
                    }
                    bFirst = false;
                    sb.Append(lvsi.Text);
                }
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public void ClearValues() {
            foreach (ListViewItem lvi in m_lvTable.Items) {
                // Starts at 1 so the row labels stay.
                for (int n = 1; n < lvi.SubItems.Count; n++) {
                    lvi.SubItems[n].Text = string.Empty;
                }
            }
        }

        public void ClearValues(int nColumn) {
            foreach (ListViewItem lvi in m_lvTable.Items) {
                lvi.SubItems[nColumn].Text = string.Empty;
            }
        }

        private string FormatValue(double dValue, string strUnit) {
            if (double.IsNaN(dValue)) {
                // NaN marks values that cannot be computed and shows as a dash.
                return "–";
            }
            // Three decimals, then the unit. For example, 45.25 with "%" gives "45.250 %", and the
            // decimal separator follows the current culture.
            return $"{dValue:0.000} {strUnit}";
        }
    }
}
