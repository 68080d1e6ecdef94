namespace RapidButton
{
    partial class frmMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Minimum");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Maximum");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Mean");
            System.Windows.Forms.ListViewItem listViewItem4 = new System.Windows.Forms.ListViewItem("Standard deviation");
            System.Windows.Forms.ListViewItem listViewItem5 = new System.Windows.Forms.ListViewItem("Median");
            System.Windows.Forms.ListViewItem listViewItem6 = new System.Windows.Forms.ListViewItem("Recording start");
            System.Windows.Forms.ListViewItem listViewItem7 = new System.Windows.Forms.ListViewItem("Sensor ID");
            System.Windows.Forms.ListViewItem listViewItem8 = new System.Windows.Forms.ListViewItem("Sensor tag");
            System.Windows.Forms.ListViewItem listViewItem9 = new System.Windows.Forms.ListViewItem("Number of samples");
            System.Windows.Forms.ListViewItem listViewItem10 = new System.Windows.Forms.ListViewItem("Stats samples");
            System.Windows.Forms.ListViewItem listViewItem11 = new System.Windows.Forms.ListViewItem("Total iButton Measurements");
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.grpMission = new System.Windows.Forms.GroupBox();
            this.ccMissionProgress = new RapidButton.UI.MissionProgressInfo();
            this.ccMissionConfiguration = new RapidButton.ccMissionPanel();
            this.grpDownload = new System.Windows.Forms.GroupBox();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.grphTemperature = new ZedGraph.ZedGraphControl();
            this.tblSummary = new System.Windows.Forms.TableLayoutPanel();
            this.lvStats = new System.Windows.Forms.ListView();
            this.chStatistic = new System.Windows.Forms.ColumnHeader();
            this.chTemperatureStats = new System.Windows.Forms.ColumnHeader();
            this.chHumidityStats = new System.Windows.Forms.ColumnHeader();
            this.lvInfo = new System.Windows.Forms.ListView();
            this.chInfo = new System.Windows.Forms.ColumnHeader();
            this.chInfoValue = new System.Windows.Forms.ColumnHeader();
            this.txtCountStored = new System.Windows.Forms.TextBox();
            this.lbSensors = new System.Windows.Forms.ListBox();
            this.bttnClearSelected = new System.Windows.Forms.Button();
            this.bttnClearCache = new System.Windows.Forms.Button();
            this.ssFooter = new System.Windows.Forms.StatusStrip();
            this.tslblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspbDownload = new System.Windows.Forms.ToolStripProgressBar();
            this.tsslblCurrentDevice = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlDivider = new System.Windows.Forms.Panel();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbSaveToWorkbook = new System.Windows.Forms.ToolStripButton();
            this.tssFile = new System.Windows.Forms.ToolStripSeparator();
            this.tsbMission = new System.Windows.Forms.ToolStripButton();
            this.tsbDownload = new System.Windows.Forms.ToolStripButton();
            this.tsbStopMission = new System.Windows.Forms.ToolStripButton();
            this.tssAction = new System.Windows.Forms.ToolStripSeparator();
            this.tsbAutoDownload = new System.Windows.Forms.ToolStripButton();
            this.tsbAutoMission = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tusUnits = new RapidButton.UI.TemperatureUnitSelector();
            this.tsbStatistics = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuShowStatistics = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuStatsIncludeAllData = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStatsLimitToCursors = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuStatsCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStatsCopyGraph = new System.Windows.Forms.ToolStripMenuItem();
            this.bttnCrash = new System.Windows.Forms.ToolStripButton();
            this.tsbHelp = new System.Windows.Forms.ToolStripDropDownButton();
            this.mnuHelpWebsite = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbUpdates = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmPublicUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmInternalUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDeveloperUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmCelsius = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmFahrenheit = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmKelvin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.pnlSpacerMission = new System.Windows.Forms.Panel();
            this.pnlSpacerDownload = new System.Windows.Forms.Panel();
            this.grpMission.SuspendLayout();
            this.grpDownload.SuspendLayout();
            this.pnlContent.SuspendLayout();
            this.tblSummary.SuspendLayout();
            this.ssFooter.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpMission
            // 
            this.grpMission.Controls.Add(this.ccMissionProgress);
            this.grpMission.Controls.Add(this.ccMissionConfiguration);
            this.grpMission.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.grpMission.Location = new System.Drawing.Point(0, 552);
            this.grpMission.Name = "grpMission";
            this.grpMission.Size = new System.Drawing.Size(744, 103);
            this.grpMission.TabIndex = 0;
            this.grpMission.TabStop = false;
            this.grpMission.Text = "Mission";
            // 
            // ccMissionProgress
            // 
            this.ccMissionProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ccMissionProgress.BackColor = System.Drawing.SystemColors.Control;
            this.ccMissionProgress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ccMissionProgress.Location = new System.Drawing.Point(559, 15);
            this.ccMissionProgress.Name = "ccMissionProgress";
            this.ccMissionProgress.Size = new System.Drawing.Size(178, 77);
            this.ccMissionProgress.TabIndex = 1;
            this.ccMissionProgress.Visible = false;
            // 
            // ccMissionConfiguration
            // 
            this.ccMissionConfiguration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ccMissionConfiguration.Location = new System.Drawing.Point(54, 14);
            this.ccMissionConfiguration.Name = "ccMissionConfiguration";
            this.ccMissionConfiguration.Size = new System.Drawing.Size(499, 78);
            this.ccMissionConfiguration.TabIndex = 0;
            // 
            // grpDownload
            // 
            this.grpDownload.Controls.Add(this.pnlContent);
            this.grpDownload.Controls.Add(this.txtCountStored);
            this.grpDownload.Controls.Add(this.lbSensors);
            this.grpDownload.Controls.Add(this.bttnClearSelected);
            this.grpDownload.Controls.Add(this.bttnClearCache);
            this.grpDownload.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grpDownload.Location = new System.Drawing.Point(0, 52);
            this.grpDownload.Name = "grpDownload";
            this.grpDownload.Size = new System.Drawing.Size(744, 496);
            this.grpDownload.TabIndex = 0;
            this.grpDownload.TabStop = false;
            this.grpDownload.Text = "Download Data";
            // 
            // pnlContent
            // 
            this.pnlContent.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlContent.Controls.Add(this.grphTemperature);
            this.pnlContent.Controls.Add(this.tblSummary);
            this.pnlContent.Location = new System.Drawing.Point(151, 19);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(587, 470);
            this.pnlContent.TabIndex = 11;
            // 
            // grphTemperature
            // 
            this.grphTemperature.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grphTemperature.IsShowPointValues = true;
            this.grphTemperature.Location = new System.Drawing.Point(0, 135);
            this.grphTemperature.Name = "grphTemperature";
            this.grphTemperature.ScrollGrace = 0D;
            this.grphTemperature.ScrollMaxX = 0D;
            this.grphTemperature.ScrollMaxY = 0D;
            this.grphTemperature.ScrollMaxY2 = 0D;
            this.grphTemperature.ScrollMinX = 0D;
            this.grphTemperature.ScrollMinY = 0D;
            this.grphTemperature.ScrollMinY2 = 0D;
            this.grphTemperature.Size = new System.Drawing.Size(587, 335);
            this.grphTemperature.TabIndex = 6;
            this.grphTemperature.UseExtendedPrintDialog = true;
            this.grphTemperature.ZoomEvent += new ZedGraph.ZedGraphControl.ZoomEventHandler(this.grphTemperature_ZoomEvent);
            // 
            // tblSummary
            // 
            this.tblSummary.ColumnCount = 2;
            this.tblSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblSummary.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblSummary.Controls.Add(this.lvStats, 1, 0);
            this.tblSummary.Controls.Add(this.lvInfo, 0, 0);
            this.tblSummary.Dock = System.Windows.Forms.DockStyle.Top;
            this.tblSummary.Location = new System.Drawing.Point(0, 0);
            this.tblSummary.Margin = new System.Windows.Forms.Padding(0);
            this.tblSummary.Name = "tblSummary";
            this.tblSummary.Padding = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.tblSummary.RowCount = 1;
            this.tblSummary.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblSummary.Size = new System.Drawing.Size(587, 135);
            this.tblSummary.TabIndex = 10;
            // 
            // lvStats
            // 
            this.lvStats.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chStatistic,
            this.chTemperatureStats,
            this.chHumidityStats});
            this.lvStats.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvStats.FullRowSelect = true;
            this.lvStats.GridLines = true;
            this.lvStats.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvStats.HideSelection = false;
            this.lvStats.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3,
            listViewItem4,
            listViewItem5});
            this.lvStats.Location = new System.Drawing.Point(296, 0);
            this.lvStats.Margin = new System.Windows.Forms.Padding(3, 0, 0, 2);
            this.lvStats.Name = "lvStats";
            this.lvStats.Size = new System.Drawing.Size(291, 130);
            this.lvStats.TabIndex = 9;
            this.lvStats.UseCompatibleStateImageBehavior = false;
            this.lvStats.View = System.Windows.Forms.View.Details;
            // 
            // chStatistic
            // 
            this.chStatistic.Text = "";
            this.chStatistic.Width = 110;
            // 
            // chTemperatureStats
            // 
            this.chTemperatureStats.Text = "Temperature";
            this.chTemperatureStats.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chTemperatureStats.Width = 75;
            // 
            // chHumidityStats
            // 
            this.chHumidityStats.Text = "Humidity";
            this.chHumidityStats.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.chHumidityStats.Width = 75;
            // 
            // lvInfo
            // 
            this.lvInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.chInfo,
            this.chInfoValue});
            this.lvInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvInfo.FullRowSelect = true;
            this.lvInfo.GridLines = true;
            this.lvInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvInfo.HideSelection = false;
            this.lvInfo.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem6,
            listViewItem7,
            listViewItem8,
            listViewItem9,
            listViewItem10,
            listViewItem11});
            this.lvInfo.Location = new System.Drawing.Point(0, 0);
            this.lvInfo.Margin = new System.Windows.Forms.Padding(0, 0, 3, 2);
            this.lvInfo.Name = "lvInfo";
            this.lvInfo.Size = new System.Drawing.Size(290, 130);
            this.lvInfo.TabIndex = 9;
            this.lvInfo.UseCompatibleStateImageBehavior = false;
            this.lvInfo.View = System.Windows.Forms.View.Details;
            // 
            // chInfo
            // 
            this.chInfo.Text = "Statistic";
            this.chInfo.Width = 120;
            // 
            // chInfoValue
            // 
            this.chInfoValue.Text = "Value";
            this.chInfoValue.Width = 120;
            // 
            // txtCountStored
            // 
            this.txtCountStored.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtCountStored.Location = new System.Drawing.Point(6, 18);
            this.txtCountStored.Name = "txtCountStored";
            this.txtCountStored.ReadOnly = true;
            this.txtCountStored.Size = new System.Drawing.Size(139, 47);
            this.txtCountStored.TabIndex = 0;
            this.txtCountStored.Text = "0";
            this.txtCountStored.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lbSensors
            // 
            this.lbSensors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lbSensors.FormattingEnabled = true;
            this.lbSensors.IntegralHeight = false;
            this.lbSensors.Location = new System.Drawing.Point(6, 71);
            this.lbSensors.Name = "lbSensors";
            this.lbSensors.Size = new System.Drawing.Size(139, 389);
            this.lbSensors.TabIndex = 5;
            // 
            // bttnClearSelected
            // 
            this.bttnClearSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnClearSelected.Location = new System.Drawing.Point(6, 466);
            this.bttnClearSelected.Name = "bttnClearSelected";
            this.bttnClearSelected.Size = new System.Drawing.Size(67, 23);
            this.bttnClearSelected.TabIndex = 7;
            this.bttnClearSelected.Text = "Clear";
            this.bttnClearSelected.UseVisualStyleBackColor = true;
            // 
            // bttnClearCache
            // 
            this.bttnClearCache.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnClearCache.Location = new System.Drawing.Point(78, 466);
            this.bttnClearCache.Name = "bttnClearCache";
            this.bttnClearCache.Size = new System.Drawing.Size(67, 23);
            this.bttnClearCache.TabIndex = 8;
            this.bttnClearCache.Text = "Clear All";
            this.bttnClearCache.UseVisualStyleBackColor = true;
            // 
            // ssFooter
            // 
            this.ssFooter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tslblStatus,
            this.tspbDownload,
            this.tsslblCurrentDevice});
            this.ssFooter.Location = new System.Drawing.Point(0, 655);
            this.ssFooter.Name = "ssFooter";
            this.ssFooter.Size = new System.Drawing.Size(744, 22);
            this.ssFooter.TabIndex = 2;
            this.ssFooter.Text = "statusStrip1";
            // 
            // tslblStatus
            // 
            this.tslblStatus.Image = global::RapidButton.Properties.Resources.Disconnected_16;
            this.tslblStatus.Name = "tslblStatus";
            this.tslblStatus.Size = new System.Drawing.Size(55, 17);
            this.tslblStatus.Text = "Ready";
            // 
            // tspbDownload
            // 
            this.tspbDownload.AutoToolTip = true;
            this.tspbDownload.Name = "tspbDownload";
            this.tspbDownload.Size = new System.Drawing.Size(100, 16);
            this.tspbDownload.ToolTipText = "Sensor download progress";
            // 
            // tsslblCurrentDevice
            // 
            this.tsslblCurrentDevice.Name = "tsslblCurrentDevice";
            this.tsslblCurrentDevice.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.tsslblCurrentDevice.Size = new System.Drawing.Size(572, 17);
            this.tsslblCurrentDevice.Spring = true;
            this.tsslblCurrentDevice.Text = "<attach sensor>";
            this.tsslblCurrentDevice.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlDivider
            // 
            this.pnlDivider.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlDivider.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlDivider.Location = new System.Drawing.Point(0, 46);
            this.pnlDivider.Name = "pnlDivider";
            this.pnlDivider.Size = new System.Drawing.Size(744, 2);
            this.pnlDivider.TabIndex = 20;
            // 
            // tsMain
            // 
            this.tsMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbSaveToWorkbook,
            this.tssFile,
            this.tsbMission,
            this.tsbDownload,
            this.tsbStopMission,
            this.tssAction,
            this.tsbAutoDownload,
            this.tsbAutoMission,
            this.toolStripSeparator3,
            this.tusUnits,
            this.tsbStatistics,
            this.bttnCrash,
            this.tsbHelp,
            this.tsbUpdates});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Size = new System.Drawing.Size(744, 46);
            this.tsMain.TabIndex = 0;
            this.tsMain.Text = "Main Toolbar";
            // 
            // tsbSaveToWorkbook
            // 
            this.tsbSaveToWorkbook.Image = global::RapidButton.Properties.Resources.Save_24;
            this.tsbSaveToWorkbook.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbSaveToWorkbook.Name = "tsbSaveToWorkbook";
            this.tsbSaveToWorkbook.Size = new System.Drawing.Size(107, 43);
            this.tsbSaveToWorkbook.Text = "Save to Workbook";
            this.tsbSaveToWorkbook.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbSaveToWorkbook.Click += new System.EventHandler(this.tsbSaveToWorkbook_Click);
            // 
            // tssFile
            // 
            this.tssFile.Name = "tssFile";
            this.tssFile.Size = new System.Drawing.Size(6, 46);
            // 
            // tsbMission
            // 
            this.tsbMission.Image = global::RapidButton.Properties.Resources.StartMission_24;
            this.tsbMission.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbMission.Name = "tsbMission";
            this.tsbMission.Size = new System.Drawing.Size(52, 43);
            this.tsbMission.Text = "Mission";
            this.tsbMission.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbMission.Click += new System.EventHandler(this.bttnStartMission_Click);
            // 
            // tsbDownload
            // 
            this.tsbDownload.Image = global::RapidButton.Properties.Resources.Download_24;
            this.tsbDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbDownload.Name = "tsbDownload";
            this.tsbDownload.Size = new System.Drawing.Size(65, 43);
            this.tsbDownload.Text = "Download";
            this.tsbDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbDownload.Click += new System.EventHandler(this.tsbDownload_Click);
            // 
            // tsbStopMission
            // 
            this.tsbStopMission.Image = global::RapidButton.Properties.Resources.StopMission;
            this.tsbStopMission.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStopMission.Name = "tsbStopMission";
            this.tsbStopMission.Size = new System.Drawing.Size(79, 43);
            this.tsbStopMission.Text = "Stop Mission";
            this.tsbStopMission.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbStopMission.Click += new System.EventHandler(this.tsbStopMission_Click);
            // 
            // tssAction
            // 
            this.tssAction.Name = "tssAction";
            this.tssAction.Size = new System.Drawing.Size(6, 46);
            // 
            // tsbAutoDownload
            // 
            this.tsbAutoDownload.Checked = true;
            this.tsbAutoDownload.CheckOnClick = true;
            this.tsbAutoDownload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.tsbAutoDownload.Image = global::RapidButton.Properties.Resources.AutoDownload_24;
            this.tsbAutoDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAutoDownload.Name = "tsbAutoDownload";
            this.tsbAutoDownload.Size = new System.Drawing.Size(94, 43);
            this.tsbAutoDownload.Text = "Auto Download";
            this.tsbAutoDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAutoDownload.Click += new System.EventHandler(this.tsbAutoDownload_Click);
            // 
            // tsbAutoMission
            // 
            this.tsbAutoMission.Image = global::RapidButton.Properties.Resources.AutoMission_24;
            this.tsbAutoMission.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbAutoMission.Name = "tsbAutoMission";
            this.tsbAutoMission.Size = new System.Drawing.Size(81, 43);
            this.tsbAutoMission.Text = "Auto Mission";
            this.tsbAutoMission.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbAutoMission.Click += new System.EventHandler(this.tsbAutoMission_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 46);
            // 
            // tusUnits
            // 
            this.tusUnits.Image = ((System.Drawing.Image)(resources.GetObject("tusUnits.Image")));
            this.tusUnits.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tusUnits.Name = "tsdUnits";
            this.tusUnits.Size = new System.Drawing.Size(47, 43);
            this.tusUnits.TemperatureUnits = ButtonInterface.ChannelUnits.DegreesCelsius;
            this.tusUnits.Text = "Units";
            this.tusUnits.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tusUnits.TemperatureUnitChanged += new System.EventHandler<RapidButton.UI.TemperatureUnitChangedEventArgs>(this.tusUnits_TemperatureUnitChanged);
            // 
            // tsbStatistics
            // 
            this.tsbStatistics.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuShowStatistics,
            this.toolStripMenuItem3,
            this.mnuStatsIncludeAllData,
            this.mnuStatsLimitToCursors,
            this.toolStripMenuItem2,
            this.mnuStatsCopy,
            this.mnuStatsCopyGraph});
            this.tsbStatistics.Image = global::RapidButton.Properties.Resources.Stats_24;
            this.tsbStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbStatistics.Name = "tsbStatistics";
            this.tsbStatistics.Size = new System.Drawing.Size(66, 43);
            this.tsbStatistics.Text = "Statistics";
            this.tsbStatistics.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbStatistics.DropDownOpening += new System.EventHandler(this.tsbStatistics_DropDownOpening);
            // 
            // mnuShowStatistics
            // 
            this.mnuShowStatistics.Name = "mnuShowStatistics";
            this.mnuShowStatistics.Size = new System.Drawing.Size(230, 22);
            this.mnuShowStatistics.Text = "Show Statistics";
            this.mnuShowStatistics.Click += new System.EventHandler(this.mnuShowStatistics_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(227, 6);
            // 
            // mnuStatsIncludeAllData
            // 
            this.mnuStatsIncludeAllData.Name = "mnuStatsIncludeAllData";
            this.mnuStatsIncludeAllData.Size = new System.Drawing.Size(230, 22);
            this.mnuStatsIncludeAllData.Text = "Include all data";
            this.mnuStatsIncludeAllData.Click += new System.EventHandler(this.mnuStatsIncludeAllData_Click);
            // 
            // mnuStatsLimitToCursors
            // 
            this.mnuStatsLimitToCursors.Name = "mnuStatsLimitToCursors";
            this.mnuStatsLimitToCursors.Size = new System.Drawing.Size(230, 22);
            this.mnuStatsLimitToCursors.Text = "Limit to data between cursors";
            this.mnuStatsLimitToCursors.Click += new System.EventHandler(this.mnuStatsLimitToCursors_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(227, 6);
            // 
            // mnuStatsCopy
            // 
            this.mnuStatsCopy.Name = "mnuStatsCopy";
            this.mnuStatsCopy.Size = new System.Drawing.Size(230, 22);
            this.mnuStatsCopy.Text = "Copy Statistics";
            this.mnuStatsCopy.Click += new System.EventHandler(this.mnuStatsCopy_Click);
            // 
            // mnuStatsCopyGraph
            // 
            this.mnuStatsCopyGraph.Name = "mnuStatsCopyGraph";
            this.mnuStatsCopyGraph.Size = new System.Drawing.Size(230, 22);
            this.mnuStatsCopyGraph.Text = "Copy Graph";
            this.mnuStatsCopyGraph.Click += new System.EventHandler(this.mnuStatsCopyGraph_Click);
            // 
            // bttnCrash
            // 
            this.bttnCrash.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.bttnCrash.Image = ((System.Drawing.Image)(resources.GetObject("bttnCrash.Image")));
            this.bttnCrash.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bttnCrash.Name = "bttnCrash";
            this.bttnCrash.Size = new System.Drawing.Size(41, 43);
            this.bttnCrash.Text = "Crash";
            this.bttnCrash.Visible = false;
            this.bttnCrash.Click += new System.EventHandler(this.bttnCrash_Click);
            // 
            // tsbHelp
            // 
            this.tsbHelp.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsbHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpWebsite,
            this.mnuHelpCheckForUpdates,
            this.toolStripMenuItem1,
            this.mnuHelpAbout});
            this.tsbHelp.Image = global::RapidButton.Properties.Resources.Help;
            this.tsbHelp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHelp.Name = "tsbHelp";
            this.tsbHelp.Size = new System.Drawing.Size(45, 43);
            this.tsbHelp.Text = "Help";
            this.tsbHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // mnuHelpWebsite
            // 
            this.mnuHelpWebsite.Name = "mnuHelpWebsite";
            this.mnuHelpWebsite.Size = new System.Drawing.Size(171, 22);
            this.mnuHelpWebsite.Text = "Visit Website";
            this.mnuHelpWebsite.Click += new System.EventHandler(this.mnuHelpWebsite_Click);
            // 
            // mnuHelpCheckForUpdates
            // 
            this.mnuHelpCheckForUpdates.Name = "mnuHelpCheckForUpdates";
            this.mnuHelpCheckForUpdates.Size = new System.Drawing.Size(171, 22);
            this.mnuHelpCheckForUpdates.Text = "Check for Updates";
            this.mnuHelpCheckForUpdates.Click += new System.EventHandler(this.mnuHelpCheckForUpdates_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(168, 6);
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.Size = new System.Drawing.Size(171, 22);
            this.mnuHelpAbout.Text = "About";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // tsbUpdates
            // 
            this.tsbUpdates.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsbUpdates.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmPublicUpdates,
            this.tsmInternalUpdates,
            this.tsmDeveloperUpdates});
            this.tsbUpdates.Image = ((System.Drawing.Image)(resources.GetObject("tsbUpdates.Image")));
            this.tsbUpdates.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbUpdates.Name = "tsbUpdates";
            this.tsbUpdates.Size = new System.Drawing.Size(63, 43);
            this.tsbUpdates.Text = "Updates";
            this.tsbUpdates.Visible = false;
            this.tsbUpdates.DropDownOpening += new System.EventHandler(this.tsbUpdates_DropDownOpening);
            // 
            // tsmPublicUpdates
            // 
            this.tsmPublicUpdates.Name = "tsmPublicUpdates";
            this.tsmPublicUpdates.Size = new System.Drawing.Size(127, 22);
            this.tsmPublicUpdates.Text = "Public";
            this.tsmPublicUpdates.Click += new System.EventHandler(this.tsmPublicUpdates_Click);
            // 
            // tsmInternalUpdates
            // 
            this.tsmInternalUpdates.Name = "tsmInternalUpdates";
            this.tsmInternalUpdates.Size = new System.Drawing.Size(127, 22);
            this.tsmInternalUpdates.Text = "Internal";
            this.tsmInternalUpdates.Click += new System.EventHandler(this.tsmInternalUpdates_Click);
            // 
            // tsmDeveloperUpdates
            // 
            this.tsmDeveloperUpdates.Name = "tsmDeveloperUpdates";
            this.tsmDeveloperUpdates.Size = new System.Drawing.Size(127, 22);
            this.tsmDeveloperUpdates.Text = "Developer";
            this.tsmDeveloperUpdates.Click += new System.EventHandler(this.tsmDeveloperUpdates_Click);
            // 
            // tsmCelsius
            // 
            this.tsmCelsius.Name = "tsmCelsius";
            this.tsmCelsius.Size = new System.Drawing.Size(32, 19);
            // 
            // tsmFahrenheit
            // 
            this.tsmFahrenheit.Name = "tsmFahrenheit";
            this.tsmFahrenheit.Size = new System.Drawing.Size(32, 19);
            // 
            // tsmKelvin
            // 
            this.tsmKelvin.Name = "tsmKelvin";
            this.tsmKelvin.Size = new System.Drawing.Size(32, 19);
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Image = global::RapidButton.Properties.Resources.NewWorkbook_24;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(93, 43);
            this.toolStripButton1.Text = "New Workbook";
            this.toolStripButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.Image = global::RapidButton.Properties.Resources.OpenWorkbook_24;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(98, 43);
            this.toolStripButton2.Text = "Open Workbook";
            this.toolStripButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.Image = global::RapidButton.Properties.Resources.Configuration_24;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(64, 43);
            this.toolStripButton3.Text = "Configure";
            this.toolStripButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton4
            // 
            this.toolStripButton4.Image = global::RapidButton.Properties.Resources.OpenInExcel_24;
            this.toolStripButton4.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new System.Drawing.Size(82, 43);
            this.toolStripButton4.Text = "Open in Excel";
            this.toolStripButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // pnlSpacerMission
            // 
            this.pnlSpacerMission.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlSpacerMission.Location = new System.Drawing.Point(0, 548);
            this.pnlSpacerMission.Name = "pnlSpacerMission";
            this.pnlSpacerMission.Size = new System.Drawing.Size(744, 4);
            this.pnlSpacerMission.TabIndex = 21;
            // 
            // pnlSpacerDownload
            // 
            this.pnlSpacerDownload.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSpacerDownload.Location = new System.Drawing.Point(0, 48);
            this.pnlSpacerDownload.Name = "pnlSpacerDownload";
            this.pnlSpacerDownload.Size = new System.Drawing.Size(744, 4);
            this.pnlSpacerDownload.TabIndex = 22;
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(744, 677);
            this.Controls.Add(this.grpDownload);
            this.Controls.Add(this.pnlSpacerDownload);
            this.Controls.Add(this.pnlSpacerMission);
            this.Controls.Add(this.grpMission);
            this.Controls.Add(this.pnlDivider);
            this.Controls.Add(this.ssFooter);
            this.Controls.Add(this.tsMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(760, 530);
            this.Name = "frmMain";
            this.Text = "Rapid Button: mission and download iButon data to Excel files.";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmMain_FormClosed);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.Shown += new System.EventHandler(this.frmMain_Shown);
            this.grpMission.ResumeLayout(false);
            this.grpDownload.ResumeLayout(false);
            this.grpDownload.PerformLayout();
            this.pnlContent.ResumeLayout(false);
            this.tblSummary.ResumeLayout(false);
            this.ssFooter.ResumeLayout(false);
            this.ssFooter.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpMission;
        private System.Windows.Forms.GroupBox grpDownload;
        private System.Windows.Forms.TextBox txtCountStored;
        private System.Windows.Forms.ListBox lbSensors;
        private System.Windows.Forms.Button bttnClearCache;
        private ZedGraph.ZedGraphControl grphTemperature;
        private System.Windows.Forms.StatusStrip ssFooter;
        private System.Windows.Forms.ToolStripStatusLabel tslblStatus;
        private System.Windows.Forms.ToolStripStatusLabel tsslblCurrentDevice;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripButton toolStripButton2;
        private System.Windows.Forms.ToolStripButton toolStripButton3;
        private System.Windows.Forms.ToolStripButton toolStripButton4;
        private System.Windows.Forms.Panel pnlDivider;
        private System.Windows.Forms.ToolStripSeparator tssFile;
        private System.Windows.Forms.ToolStripButton tsbMission;
        private System.Windows.Forms.ToolStripButton tsbDownload;
        private System.Windows.Forms.ToolStripSeparator tssAction;
        private System.Windows.Forms.ToolStripButton tsbAutoMission;
        private System.Windows.Forms.ToolStripButton tsbAutoDownload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsbSaveToWorkbook;
        private System.Windows.Forms.ToolStripProgressBar tspbDownload;
        private System.Windows.Forms.Button bttnClearSelected;
        private System.Windows.Forms.ToolStripMenuItem tsmCelsius;
        private System.Windows.Forms.ToolStripMenuItem tsmFahrenheit;
        private System.Windows.Forms.ToolStripMenuItem tsmKelvin;
        private System.Windows.Forms.ToolStripButton bttnCrash;
        private System.Windows.Forms.ToolStripDropDownButton tsbHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpWebsite;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpCheckForUpdates;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuHelpAbout;
        private System.Windows.Forms.ToolStripDropDownButton tsbUpdates;
        private System.Windows.Forms.ToolStripMenuItem tsmPublicUpdates;
        private System.Windows.Forms.ToolStripMenuItem tsmInternalUpdates;
        private System.Windows.Forms.ToolStripMenuItem tsmDeveloperUpdates;
        private System.Windows.Forms.TableLayoutPanel tblSummary;
        private System.Windows.Forms.ListView lvStats;
        private System.Windows.Forms.ColumnHeader chStatistic;
        private System.Windows.Forms.ColumnHeader chTemperatureStats;
        private System.Windows.Forms.ListView lvInfo;
        private System.Windows.Forms.ColumnHeader chInfo;
        private System.Windows.Forms.ColumnHeader chInfoValue;
        private System.Windows.Forms.ColumnHeader chHumidityStats;
        private System.Windows.Forms.ToolStripDropDownButton tsbStatistics;
        private System.Windows.Forms.ToolStripMenuItem mnuStatsIncludeAllData;
        private System.Windows.Forms.ToolStripMenuItem mnuStatsLimitToCursors;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuStatsCopy;
        private System.Windows.Forms.ToolStripMenuItem mnuStatsCopyGraph;
        private System.Windows.Forms.ToolStripButton tsbStopMission;
        private System.Windows.Forms.Panel pnlSpacerMission;
        private System.Windows.Forms.Panel pnlSpacerDownload;
        private ccMissionPanel ccMissionConfiguration;
        private RapidButton.UI.TemperatureUnitSelector tusUnits;
        private RapidButton.UI.MissionProgressInfo ccMissionProgress;
        private System.Windows.Forms.ToolStripMenuItem mnuShowStatistics;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.Panel pnlContent;
    }
}
