/*
 * Lets the user pick an .xlsx file, a worksheet, the first column and row, the gap between
 * columns, and whether to include tags and serial numbers. The controls are data-bound to the
 * application's ExportSettings. Each of the three buttons saves those settings and closes the
 * dialog with OK, Yes or Cancel, which tells the caller whether Export, Export & Open or Close was
 * chosen. UpdateControls enables both export buttons only while the filename and first column pass
 * their checks.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RapidButton
{
  public class frmSaveToExcel : Form
  {
    private System.ComponentModel.IContainer components;
    private Label lblFilename;
    private TextBox txtFilename;
    private Button bttnBrowseForFile;
    private Button bttnClose;
    private Button bttnExportAndOpen;
    private Label lblFirstDataColumn;
    private TextBox txtFirstDataColumn;
    private Label lblColumnsBetweenBlocks;
    private NumericUpDown numColumnsBetweenBlocks;
    private CheckBox chkIncludeTags;
    private CheckBox chkIncludeSerialNumber;
    private SaveFileDialog sfnWorkbook;
    private Button bttnExport;
    private Label lblWorksheetName;
    private TextBox txtWorksheet;
    private Label lblFirstDataRow;
    private NumericUpDown numFirstRow;

    public frmSaveToExcel()
    {
      InitializeComponent();
      // Runs once after the bound values load so the export buttons start in the right state.
      UpdateControls();
    }

    public StorageSettings ExportSettings
    {
      get {
        // No control supplies TemperatureUnit, so it keeps the StorageSettings default.
        return new StorageSettings {
          FilePath = txtFilename.Text,
          Worksheet = txtWorksheet.Text,
          FirstColumn = txtFirstDataColumn.Text,
          FirstRow = (int)numFirstRow.Value,
          GapBetweenBlocks = (int)numColumnsBetweenBlocks.Value,
          SaveSerialNumbers = chkIncludeSerialNumber.Checked,
          SaveTags = chkIncludeTags.Checked,
        };
      }
      set {
        txtFilename.Text = value.FilePath;
        txtWorksheet.Text = value.Worksheet;
        txtFirstDataColumn.Text = value.FirstColumn;
        // NumericUpDown throws if the value falls outside its range, which is 0 to 10000 here and
        // 0 to 10 for the gap.
        numFirstRow.Value = value.FirstRow;
        numColumnsBetweenBlocks.Value = value.GapBetweenBlocks;
        chkIncludeSerialNumber.Checked = value.SaveSerialNumbers;
        chkIncludeTags.Checked = value.SaveTags;
        UpdateControls();
      }
    }

    private void UpdateControls()
    {
      Boolean bEnabled = IsPathValid() && IsCellValid();
      bttnExport.Enabled = bEnabled;
      bttnExportAndOpen.Enabled = bEnabled;
    }

    private Boolean IsPathValid()
    {
      String strPath = txtFilename.Text;
      if (String.IsNullOrEmpty(strPath)) {
        return false;
      }
      if (strPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0) {
        return false;
      }
      return true;
    }

    private bool IsCellValid()
    {
      // Only letters A to Z pass after trimming and upper-casing, so "ab" passes as "AB" and "A1"
      // fails. An empty or blank entry also passes because the loop never runs.
      String strCell = txtFirstDataColumn.Text.Trim().ToUpperInvariant();
      for (int i = 0; i < strCell.Length; i++) {
        Char c = strCell[i];
        if(c < 'A' || c > 'Z') {
          return false;
        }
      }
      return true;
    }

    private void txtFilename_TextChanged(object sender, EventArgs e)
    {
      UpdateControls();
    }

    /// <summary>
    /// Both the worksheet box and the first-column box are wired to this handler.
    /// </summary>
    private void txtTopLeftCell_TextChanged(object sender, EventArgs e)
    {
      UpdateControls();
    }

    private void bttnExport_Click(object sender, EventArgs e)
    {
      SaveSettings();
    }

    private void bttnExportAndOpen_Click(object sender, EventArgs e)
    {
      SaveSettings();
    }

    private void bttnClose_Click(object sender, EventArgs e)
    {
      SaveSettings();
    }

    private void SaveSettings()
    {
      Properties.ExportSettings.Default.Save();
    }

    private void bttnBrowseForFile_Click(object sender, EventArgs e)
    {
      // Seeds the dialog from the current path only when it is non-empty and has no invalid path
      // characters.
      if(IsPathValid()) {
        sfnWorkbook.InitialDirectory = Path.GetDirectoryName(txtFilename.Text);
        sfnWorkbook.FileName = Path.GetFileName(txtFilename.Text);
      }
      if(sfnWorkbook.ShowDialog(this) == DialogResult.OK) {
        txtFilename.Text = sfnWorkbook.FileName;
      }
      UpdateControls();
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The filename box is read-only, so its text changes only through the browse dialog or the
    /// ExportSettings setter.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblFilename = new Label();
      this.bttnClose = new Button();
      this.bttnExportAndOpen = new Button();
      this.lblFirstDataColumn = new Label();
      this.lblColumnsBetweenBlocks = new Label();
      this.sfnWorkbook = new SaveFileDialog();
      this.bttnExport = new Button();
      this.bttnBrowseForFile = new Button();
      this.lblWorksheetName = new Label();
      this.lblFirstDataRow = new Label();
      this.numFirstRow = new NumericUpDown();
      this.chkIncludeSerialNumber = new CheckBox();
      this.chkIncludeTags = new CheckBox();
      this.numColumnsBetweenBlocks = new NumericUpDown();
      this.txtWorksheet = new TextBox();
      this.txtFirstDataColumn = new TextBox();
      this.txtFilename = new TextBox();
      ((System.ComponentModel.ISupportInitialize)(this.numFirstRow)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numColumnsBetweenBlocks)).BeginInit();
      this.SuspendLayout();
      // 
      // lblFilename
      // 
      this.lblFilename.AutoSize = true;
      this.lblFilename.Location = new System.Drawing.Point(53, 15);
      this.lblFilename.Name = "lblFilename";
      this.lblFilename.Size = new System.Drawing.Size(52, 13);
      this.lblFilename.TabIndex = 0;
      this.lblFilename.Text = "Filename:";
      // 
      // bttnClose
      // 
      this.bttnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.bttnClose.DialogResult = DialogResult.Cancel;
      this.bttnClose.Location = new System.Drawing.Point(401, 127);
      this.bttnClose.Name = "bttnClose";
      this.bttnClose.Size = new System.Drawing.Size(94, 23);
      this.bttnClose.TabIndex = 11;
      this.bttnClose.Text = "Close";
      this.bttnClose.UseVisualStyleBackColor = true;
      this.bttnClose.Click += new System.EventHandler(this.bttnClose_Click);
      // 
      // bttnExportAndOpen
      // 
      this.bttnExportAndOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.bttnExportAndOpen.DialogResult = DialogResult.Yes;
      this.bttnExportAndOpen.Location = new System.Drawing.Point(301, 127);
      this.bttnExportAndOpen.Name = "bttnExportAndOpen";
      this.bttnExportAndOpen.Size = new System.Drawing.Size(94, 23);
      this.bttnExportAndOpen.TabIndex = 10;
      this.bttnExportAndOpen.Text = "Export && Open";
      this.bttnExportAndOpen.UseVisualStyleBackColor = true;
      this.bttnExportAndOpen.Click += new System.EventHandler(this.bttnExportAndOpen_Click);
      // 
      // lblFirstDataColumn
      // 
      this.lblFirstDataColumn.AutoSize = true;
      this.lblFirstDataColumn.Location = new System.Drawing.Point(190, 41);
      this.lblFirstDataColumn.Name = "lblFirstDataColumn";
      this.lblFirstDataColumn.Size = new System.Drawing.Size(93, 13);
      this.lblFirstDataColumn.TabIndex = 3;
      this.lblFirstDataColumn.Text = "First Data Column:";
      // 
      // lblColumnsBetweenBlocks
      // 
      this.lblColumnsBetweenBlocks.AutoSize = true;
      this.lblColumnsBetweenBlocks.Location = new System.Drawing.Point(253, 66);
      this.lblColumnsBetweenBlocks.Name = "lblColumnsBetweenBlocks";
      this.lblColumnsBetweenBlocks.Size = new System.Drawing.Size(152, 13);
      this.lblColumnsBetweenBlocks.TabIndex = 5;
      this.lblColumnsBetweenBlocks.Text = "Columns between data-blocks:";
      // 
      // sfnWorkbook
      // 
      this.sfnWorkbook.DefaultExt = "xlsx";
      this.sfnWorkbook.Filter = "Excel Workbook (*.xlsx)|*.xlsx|All files|*.*";
      this.sfnWorkbook.SupportMultiDottedExtensions = true;
      // 
      // bttnExport
      // 
      this.bttnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.bttnExport.DialogResult = DialogResult.OK;
      this.bttnExport.Location = new System.Drawing.Point(201, 127);
      this.bttnExport.Name = "bttnExport";
      this.bttnExport.Size = new System.Drawing.Size(94, 23);
      this.bttnExport.TabIndex = 9;
      this.bttnExport.Text = "Export";
      this.bttnExport.UseVisualStyleBackColor = true;
      this.bttnExport.Click += new System.EventHandler(this.bttnExport_Click);
      // 
      // bttnBrowseForFile
      // 
      this.bttnBrowseForFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.bttnBrowseForFile.Image = global::RapidButton.Properties.SharedResources.BrowseItem;
      this.bttnBrowseForFile.Location = new System.Drawing.Point(473, 10);
      this.bttnBrowseForFile.Name = "bttnBrowseForFile";
      this.bttnBrowseForFile.Size = new System.Drawing.Size(23, 23);
      this.bttnBrowseForFile.TabIndex = 2;
      this.bttnBrowseForFile.UseVisualStyleBackColor = true;
      this.bttnBrowseForFile.Click += new System.EventHandler(this.bttnBrowseForFile_Click);
      // 
      // lblWorksheetName
      // 
      this.lblWorksheetName.AutoSize = true;
      this.lblWorksheetName.Location = new System.Drawing.Point(12, 41);
      this.lblWorksheetName.Name = "lblWorksheetName";
      this.lblWorksheetName.Size = new System.Drawing.Size(93, 13);
      this.lblWorksheetName.TabIndex = 3;
      this.lblWorksheetName.Text = "Worksheet Name:";
      this.lblWorksheetName.TextAlign = System.Drawing.ContentAlignment.TopRight;
      // 
      // lblFirstDataRow
      // 
      this.lblFirstDataRow.AutoSize = true;
      this.lblFirstDataRow.Location = new System.Drawing.Point(324, 41);
      this.lblFirstDataRow.Name = "lblFirstDataRow";
      this.lblFirstDataRow.Size = new System.Drawing.Size(80, 13);
      this.lblFirstDataRow.TabIndex = 3;
      this.lblFirstDataRow.Text = "First Data Row:";
      // 
      // numFirstRow
      // 
      this.numFirstRow.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::RapidButton.Properties.ExportSettings.Default, "FirstRow", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.numFirstRow.Location = new System.Drawing.Point(411, 38);
      this.numFirstRow.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
      this.numFirstRow.Name = "numFirstRow";
      this.numFirstRow.Size = new System.Drawing.Size(56, 20);
      this.numFirstRow.TabIndex = 12;
      this.numFirstRow.ThousandsSeparator = true;
      this.numFirstRow.Value = global::RapidButton.Properties.ExportSettings.Default.FirstRow;
      // 
      // chkIncludeSerialNumber
      // 
      this.chkIncludeSerialNumber.AutoSize = true;
      this.chkIncludeSerialNumber.Checked = global::RapidButton.Properties.ExportSettings.Default.IncludeSerial;
      this.chkIncludeSerialNumber.CheckState = CheckState.Checked;
      this.chkIncludeSerialNumber.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::RapidButton.Properties.ExportSettings.Default, "IncludeSerial", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.chkIncludeSerialNumber.Location = new System.Drawing.Point(111, 90);
      this.chkIncludeSerialNumber.Name = "chkIncludeSerialNumber";
      this.chkIncludeSerialNumber.Size = new System.Drawing.Size(162, 17);
      this.chkIncludeSerialNumber.TabIndex = 8;
      this.chkIncludeSerialNumber.Text = "Include iButton serial number";
      this.chkIncludeSerialNumber.UseVisualStyleBackColor = true;
      // 
      // chkIncludeTags
      // 
      this.chkIncludeTags.AutoSize = true;
      this.chkIncludeTags.Checked = global::RapidButton.Properties.ExportSettings.Default.IncludeTags;
      this.chkIncludeTags.CheckState = CheckState.Checked;
      this.chkIncludeTags.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::RapidButton.Properties.ExportSettings.Default, "IncludeTags", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.chkIncludeTags.Location = new System.Drawing.Point(111, 67);
      this.chkIncludeTags.Name = "chkIncludeTags";
      this.chkIncludeTags.Size = new System.Drawing.Size(84, 17);
      this.chkIncludeTags.TabIndex = 7;
      this.chkIncludeTags.Text = "Include tags";
      this.chkIncludeTags.UseVisualStyleBackColor = true;
      // 
      // numColumnsBetweenBlocks
      // 
      this.numColumnsBetweenBlocks.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::RapidButton.Properties.ExportSettings.Default, "ColumnSeparators", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.numColumnsBetweenBlocks.Location = new System.Drawing.Point(411, 64);
      this.numColumnsBetweenBlocks.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.numColumnsBetweenBlocks.Name = "numColumnsBetweenBlocks";
      this.numColumnsBetweenBlocks.Size = new System.Drawing.Size(56, 20);
      this.numColumnsBetweenBlocks.TabIndex = 6;
      this.numColumnsBetweenBlocks.Value = global::RapidButton.Properties.ExportSettings.Default.ColumnSeparators;
      // 
      // txtWorksheet
      // 
      this.txtWorksheet.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.ExportSettings.Default, "WorksheetName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.txtWorksheet.Location = new System.Drawing.Point(111, 38);
      this.txtWorksheet.Name = "txtWorksheet";
      this.txtWorksheet.Size = new System.Drawing.Size(73, 20);
      this.txtWorksheet.TabIndex = 4;
      this.txtWorksheet.Text = global::RapidButton.Properties.ExportSettings.Default.WorksheetName;
      this.txtWorksheet.TextChanged += new System.EventHandler(this.txtTopLeftCell_TextChanged);
      // 
      // txtFirstDataColumn
      // 
      this.txtFirstDataColumn.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.ExportSettings.Default, "FirstColumn", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.txtFirstDataColumn.Location = new System.Drawing.Point(289, 38);
      this.txtFirstDataColumn.MaxLength = 2;
      this.txtFirstDataColumn.Name = "txtFirstDataColumn";
      this.txtFirstDataColumn.Size = new System.Drawing.Size(29, 20);
      this.txtFirstDataColumn.TabIndex = 4;
      this.txtFirstDataColumn.Text = global::RapidButton.Properties.ExportSettings.Default.FirstColumn;
      this.txtFirstDataColumn.TextChanged += new System.EventHandler(this.txtTopLeftCell_TextChanged);
      // 
      // txtFilename
      // 
      this.txtFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.txtFilename.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::RapidButton.Properties.ExportSettings.Default, "Filename", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
      this.txtFilename.Location = new System.Drawing.Point(111, 12);
      this.txtFilename.Name = "txtFilename";
      this.txtFilename.ReadOnly = true;
      this.txtFilename.Size = new System.Drawing.Size(356, 20);
      this.txtFilename.TabIndex = 1;
      this.txtFilename.Text = global::RapidButton.Properties.ExportSettings.Default.Filename;
      this.txtFilename.TextChanged += new System.EventHandler(this.txtFilename_TextChanged);
      // 
      // frmSaveToExcel
      // 
      this.AcceptButton = this.bttnExport;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.bttnClose;
      this.ClientSize = new System.Drawing.Size(508, 162);
      this.Controls.Add(this.numFirstRow);
      this.Controls.Add(this.chkIncludeSerialNumber);
      this.Controls.Add(this.chkIncludeTags);
      this.Controls.Add(this.numColumnsBetweenBlocks);
      this.Controls.Add(this.bttnExport);
      this.Controls.Add(this.bttnExportAndOpen);
      this.Controls.Add(this.bttnClose);
      this.Controls.Add(this.bttnBrowseForFile);
      this.Controls.Add(this.txtWorksheet);
      this.Controls.Add(this.txtFirstDataColumn);
      this.Controls.Add(this.txtFilename);
      this.Controls.Add(this.lblWorksheetName);
      this.Controls.Add(this.lblColumnsBetweenBlocks);
      this.Controls.Add(this.lblFirstDataRow);
      this.Controls.Add(this.lblFirstDataColumn);
      this.Controls.Add(this.lblFilename);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmSaveToExcel";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Save to Excel";
      ((System.ComponentModel.ISupportInitialize)(this.numFirstRow)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numColumnsBetweenBlocks)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
