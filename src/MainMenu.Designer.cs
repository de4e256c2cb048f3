namespace AlveLix
{
    partial class MainMenu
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainMenu));
            this.labVersion = new System.Windows.Forms.Label();
            this.txtSystemID = new System.Windows.Forms.Label();
            this.labSystemID = new System.Windows.Forms.Label();
            this.labSiteID = new System.Windows.Forms.Label();
            this.txtSiteID = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labMultiWidnow = new System.Windows.Forms.Label();
            this.cmbMultiWindow = new System.Windows.Forms.ComboBox();
            this.cmbSource = new System.Windows.Forms.ComboBox();
            this.labSource = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butRxSetup = new System.Windows.Forms.Button();
            this.labUsed = new System.Windows.Forms.Label();
            this.labUsedVal = new System.Windows.Forms.Label();
            this.butRxDebug = new System.Windows.Forms.Button();
            this.toolStrip1 = new AlveLix.MyToolStrip();
            this.tspConnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tspPhasor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tspSnapshot2 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tspMonSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.tspDCWSnapshot = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tspSnapshot = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tspMeter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tspCharts = new System.Windows.Forms.ToolStripDropDownButton();
            this.tspRMSVoltsChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tspRMSCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.tspPeripherals = new System.Windows.Forms.ToolStripMenuItem();
            this.tspPowerChart = new System.Windows.Forms.ToolStripMenuItem();
            this.tspACFreq = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tspFieldNotes = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tspSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.tspDownload = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tspStartStop = new System.Windows.Forms.ToolStripButton();
            this.labCalExp = new System.Windows.Forms.Label();
            this.txtCalExp = new System.Windows.Forms.Label();
            this.butSimulateLoadbank = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labVersion
            // 
            this.labVersion.AutoSize = true;
            this.labVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labVersion.Location = new System.Drawing.Point(3, 86);
            this.labVersion.Name = "labVersion";
            this.labVersion.Size = new System.Drawing.Size(53, 15);
            this.labVersion.TabIndex = 1;
            this.labVersion.Text = "version";
            // 
            // txtSystemID
            // 
            this.txtSystemID.AutoSize = true;
            this.txtSystemID.Location = new System.Drawing.Point(3, 122);
            this.txtSystemID.Name = "txtSystemID";
            this.txtSystemID.Size = new System.Drawing.Size(52, 13);
            this.txtSystemID.TabIndex = 10;
            this.txtSystemID.Text = "SystemID";
            // 
            // labSystemID
            // 
            this.labSystemID.AutoSize = true;
            this.labSystemID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSystemID.Location = new System.Drawing.Point(3, 105);
            this.labSystemID.Name = "labSystemID";
            this.labSystemID.Size = new System.Drawing.Size(68, 13);
            this.labSystemID.TabIndex = 11;
            this.labSystemID.Text = "System ID:";
            this.labSystemID.Click += new System.EventHandler(this.label1_Click);
            // 
            // labSiteID
            // 
            this.labSiteID.AutoSize = true;
            this.labSiteID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labSiteID.Location = new System.Drawing.Point(3, 139);
            this.labSiteID.Name = "labSiteID";
            this.labSiteID.Size = new System.Drawing.Size(50, 13);
            this.labSiteID.TabIndex = 13;
            this.labSiteID.Text = "Site ID:";
            // 
            // txtSiteID
            // 
            this.txtSiteID.AutoSize = true;
            this.txtSiteID.Location = new System.Drawing.Point(3, 156);
            this.txtSiteID.Name = "txtSiteID";
            this.txtSiteID.Size = new System.Drawing.Size(36, 13);
            this.txtSiteID.TabIndex = 12;
            this.txtSiteID.Text = "SiteID";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Image = global::AlveLix.Properties.Resources.RxOnly1;
            this.pictureBox1.Location = new System.Drawing.Point(20, 5);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(90, 78);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
            // 
            // labMultiWidnow
            // 
            this.labMultiWidnow.AutoSize = true;
            this.labMultiWidnow.Location = new System.Drawing.Point(7, 509);
            this.labMultiWidnow.Name = "labMultiWidnow";
            this.labMultiWidnow.Size = new System.Drawing.Size(74, 13);
            this.labMultiWidnow.TabIndex = 16;
            this.labMultiWidnow.Text = "Multi-Window:";
            // 
            // cmbMultiWindow
            // 
            this.cmbMultiWindow.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMultiWindow.FormattingEnabled = true;
            this.cmbMultiWindow.Items.AddRange(new object[] {
            "Single",
            "Double",
            "Triple"});
            this.cmbMultiWindow.Location = new System.Drawing.Point(23, 525);
            this.cmbMultiWindow.Name = "cmbMultiWindow";
            this.cmbMultiWindow.Size = new System.Drawing.Size(95, 21);
            this.cmbMultiWindow.TabIndex = 17;
            this.cmbMultiWindow.SelectedIndexChanged += new System.EventHandler(this.cmbMultiWindow_SelectedIndexChanged);
            // 
            // cmbSource
            // 
            this.cmbSource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSource.FormattingEnabled = true;
            this.cmbSource.Items.AddRange(new object[] {
            "Wye",
            "Delta"});
            this.cmbSource.Location = new System.Drawing.Point(54, 484);
            this.cmbSource.Name = "cmbSource";
            this.cmbSource.Size = new System.Drawing.Size(63, 21);
            this.cmbSource.TabIndex = 28;
            this.toolTip1.SetToolTip(this.cmbSource, "Power Source\r\nSpecify power source that leads are hooked up to. Used to\r\ncompute po" +
        "wer values.\r\nWye - Three-Phase Wye, Split-Phase, Single Pole Single-Phase\r\nDelta - " +
        "Three-Phase Delta");
            this.cmbSource.SelectedIndexChanged += new System.EventHandler(this.cmbSource_SelectedIndexChanged);
            // 
            // labSource
            // 
            this.labSource.AutoSize = true;
            this.labSource.Location = new System.Drawing.Point(12, 487);
            this.labSource.Name = "labSource";
            this.labSource.Size = new System.Drawing.Size(41, 13);
            this.labSource.TabIndex = 27;
            this.labSource.Text = "Source";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 100;
            this.toolTip1.ReshowDelay = 100;
            // 
            // butRxSetup
            // 
            this.butRxSetup.Location = new System.Drawing.Point(20, 586);
            this.butRxSetup.Name = "butRxSetup";
            this.butRxSetup.Size = new System.Drawing.Size(100, 23);
            this.butRxSetup.TabIndex = 29;
            this.butRxSetup.Text = "Jalrono Setup";
            this.butRxSetup.UseVisualStyleBackColor = true;
            this.butRxSetup.Visible = false;
            this.butRxSetup.Click += new System.EventHandler(this.butRxSetup_Click);
            // 
            // labUsed
            // 
            this.labUsed.AutoSize = true;
            this.labUsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labUsed.Location = new System.Drawing.Point(4, 210);
            this.labUsed.Name = "labUsed";
            this.labUsed.Size = new System.Drawing.Size(52, 13);
            this.labUsed.TabIndex = 30;
            this.labUsed.Text = "Avail %:";
            this.labUsed.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // labUsedVal
            // 
            this.labUsedVal.AutoSize = true;
            this.labUsedVal.Location = new System.Drawing.Point(63, 210);
            this.labUsedVal.Name = "labUsedVal";
            this.labUsedVal.Size = new System.Drawing.Size(40, 13);
            this.labUsedVal.TabIndex = 31;
            this.labUsedVal.Text = "Used%";
            this.labUsedVal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // butRxDebug
            // 
            this.butRxDebug.Location = new System.Drawing.Point(20, 615);
            this.butRxDebug.Name = "butRxDebug";
            this.butRxDebug.Size = new System.Drawing.Size(100, 23);
            this.butRxDebug.TabIndex = 32;
            this.butRxDebug.Text = "Debug";
            this.butRxDebug.UseVisualStyleBackColor = true;
            this.butRxDebug.Visible = false;
            this.butRxDebug.Click += new System.EventHandler(this.butRxDebug_Click);
            // 
            // toolStrip1
            // 
            this.toolStrip1.AutoSize = false;
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspConnect,
            this.toolStripSeparator7,
            this.toolStripSeparator8,
            this.tspPhasor,
            this.toolStripSeparator1,
            this.tspSnapshot2,
            this.toolStripSeparator11,
            this.tspSnapshot,
            this.toolStripSeparator2,
            this.tspMeter,
            this.toolStripSeparator10,
            this.tspCharts,
            this.toolStripSeparator3,
            this.tspFieldNotes,
            this.toolStripSeparator4,
            this.toolStripSeparator9,
            this.tspSetup,
            this.toolStripSeparator5,
            this.tspDownload,
            this.toolStripSeparator6,
            this.tspStartStop});
            this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.toolStrip1.Location = new System.Drawing.Point(3, 230);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(127, 247);
            this.toolStrip1.TabIndex = 14;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // tspConnect
            // 
            this.tspConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspConnect.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspConnect.Image = ((System.Drawing.Image)(resources.GetObject("tspConnect.Image")));
            this.tspConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspConnect.Name = "tspConnect";
            this.tspConnect.Size = new System.Drawing.Size(125, 17);
            this.tspConnect.Text = "Connect...";
            this.tspConnect.Click += new System.EventHandler(this.tspConnect_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(125, 6);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(125, 6);
            // 
            // tspPhasor
            // 
            this.tspPhasor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspPhasor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspPhasor.Image = ((System.Drawing.Image)(resources.GetObject("tspPhasor.Image")));
            this.tspPhasor.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspPhasor.Name = "tspPhasor";
            this.tspPhasor.Size = new System.Drawing.Size(125, 17);
            this.tspPhasor.Text = "Phasor";
            this.tspPhasor.Click += new System.EventHandler(this.tspPhasor_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(125, 6);
            // 
            // tspSnapshot2
            // 
            this.tspSnapshot2.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspSnapshot2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspMonSnapshot,
            this.tspDCWSnapshot});
            this.tspSnapshot2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tspSnapshot2.Image = ((System.Drawing.Image)(resources.GetObject("tspSnapshot2.Image")));
            this.tspSnapshot2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspSnapshot2.Name = "tspSnapshot2";
            this.tspSnapshot2.Size = new System.Drawing.Size(125, 19);
            this.tspSnapshot2.Text = "Snapshot";
            // 
            // tspMonSnapshot
            // 
            this.tspMonSnapshot.Name = "tspMonSnapshot";
            this.tspMonSnapshot.Size = new System.Drawing.Size(119, 22);
            this.tspMonSnapshot.Text = "Monitor";
            this.tspMonSnapshot.Click += new System.EventHandler(this.tspMonSnapshot_Click);
            // 
            // tspDCWSnapshot
            // 
            this.tspDCWSnapshot.Name = "tspDCWSnapshot";
            this.tspDCWSnapshot.Size = new System.Drawing.Size(119, 22);
            this.tspDCWSnapshot.Text = "DCW";
            this.tspDCWSnapshot.Click += new System.EventHandler(this.tspDCWSnapshot_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(125, 6);
            // 
            // tspSnapshot
            // 
            this.tspSnapshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspSnapshot.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspSnapshot.Image = ((System.Drawing.Image)(resources.GetObject("tspSnapshot.Image")));
            this.tspSnapshot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspSnapshot.Name = "tspSnapshot";
            this.tspSnapshot.Size = new System.Drawing.Size(125, 17);
            this.tspSnapshot.Text = "Snapshot";
            this.tspSnapshot.Click += new System.EventHandler(this.tspSnapshot_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(125, 6);
            // 
            // tspMeter
            // 
            this.tspMeter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspMeter.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspMeter.Image = ((System.Drawing.Image)(resources.GetObject("tspMeter.Image")));
            this.tspMeter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspMeter.Name = "tspMeter";
            this.tspMeter.Size = new System.Drawing.Size(125, 17);
            this.tspMeter.Text = "Meter";
            this.tspMeter.Click += new System.EventHandler(this.tspMeter_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(125, 6);
            // 
            // tspCharts
            // 
            this.tspCharts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspCharts.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tspRMSVoltsChart,
            this.tspRMSCurrent,
            this.tspPeripherals,
            this.tspPowerChart,
            this.tspACFreq});
            this.tspCharts.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tspCharts.Image = ((System.Drawing.Image)(resources.GetObject("tspCharts.Image")));
            this.tspCharts.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspCharts.Name = "tspCharts";
            this.tspCharts.Size = new System.Drawing.Size(125, 19);
            this.tspCharts.Text = "Charts";
            // 
            // tspRMSVoltsChart
            // 
            this.tspRMSVoltsChart.Name = "tspRMSVoltsChart";
            this.tspRMSVoltsChart.Size = new System.Drawing.Size(146, 22);
            this.tspRMSVoltsChart.Text = "RMS Volts";
            this.tspRMSVoltsChart.Click += new System.EventHandler(this.tspRMSVoltsChart_Click);
            // 
            // tspRMSCurrent
            // 
            this.tspRMSCurrent.Name = "tspRMSCurrent";
            this.tspRMSCurrent.Size = new System.Drawing.Size(146, 22);
            this.tspRMSCurrent.Text = "RMS Current";
            this.tspRMSCurrent.Click += new System.EventHandler(this.tspRMSCurrent_Click);
            // 
            // tspPeripherals
            // 
            this.tspPeripherals.Name = "tspPeripherals";
            this.tspPeripherals.Size = new System.Drawing.Size(146, 22);
            this.tspPeripherals.Text = "Peripherals";
            this.tspPeripherals.Click += new System.EventHandler(this.tspPeripherals_Click);
            // 
            // tspPowerChart
            // 
            this.tspPowerChart.Name = "tspPowerChart";
            this.tspPowerChart.Size = new System.Drawing.Size(146, 22);
            this.tspPowerChart.Text = "Power";
            this.tspPowerChart.Click += new System.EventHandler(this.tspPowerChart_Click);
            // 
            // tspACFreq
            // 
            this.tspACFreq.Name = "tspACFreq";
            this.tspACFreq.Size = new System.Drawing.Size(146, 22);
            this.tspACFreq.Text = "Frequency";
            this.tspACFreq.Click += new System.EventHandler(this.tspACFreq_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(125, 6);
            // 
            // tspFieldNotes
            // 
            this.tspFieldNotes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspFieldNotes.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspFieldNotes.Image = ((System.Drawing.Image)(resources.GetObject("tspFieldNotes.Image")));
            this.tspFieldNotes.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspFieldNotes.Name = "tspFieldNotes";
            this.tspFieldNotes.Size = new System.Drawing.Size(125, 17);
            this.tspFieldNotes.Text = "Field Notes";
            this.tspFieldNotes.Click += new System.EventHandler(this.tspFieldNotes_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(125, 6);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(125, 6);
            // 
            // tspSetup
            // 
            this.tspSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspSetup.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspSetup.Image = ((System.Drawing.Image)(resources.GetObject("tspSetup.Image")));
            this.tspSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspSetup.Name = "tspSetup";
            this.tspSetup.Size = new System.Drawing.Size(125, 17);
            this.tspSetup.Text = "Setup...";
            this.tspSetup.Click += new System.EventHandler(this.tspSetup_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(125, 6);
            // 
            // tspDownload
            // 
            this.tspDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspDownload.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspDownload.Image = ((System.Drawing.Image)(resources.GetObject("tspDownload.Image")));
            this.tspDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspDownload.Name = "tspDownload";
            this.tspDownload.Size = new System.Drawing.Size(75, 17);
            this.tspDownload.Text = "Download...";
            this.tspDownload.Click += new System.EventHandler(this.tspDownload_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(125, 6);
            // 
            // tspStartStop
            // 
            this.tspStartStop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tspStartStop.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.tspStartStop.Image = ((System.Drawing.Image)(resources.GetObject("tspStartStop.Image")));
            this.tspStartStop.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tspStartStop.Name = "tspStartStop";
            this.tspStartStop.Size = new System.Drawing.Size(40, 17);
            this.tspStartStop.Text = "Start";
            this.tspStartStop.Click += new System.EventHandler(this.tspStartStop_Click);
            // 
            // labCalExp
            // 
            this.labCalExp.AutoSize = true;
            this.labCalExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labCalExp.Location = new System.Drawing.Point(3, 173);
            this.labCalExp.Name = "labCalExp";
            this.labCalExp.Size = new System.Drawing.Size(89, 13);
            this.labCalExp.TabIndex = 34;
            this.labCalExp.Text = "Cal Expiration:";
            // 
            // txtCalExp
            // 
            this.txtCalExp.AutoSize = true;
            this.txtCalExp.Location = new System.Drawing.Point(3, 190);
            this.txtCalExp.Name = "txtCalExp";
            this.txtCalExp.Size = new System.Drawing.Size(40, 13);
            this.txtCalExp.TabIndex = 33;
            this.txtCalExp.Text = "CalExp";
            // 
            // butSimulateLoadbank
            // 
            this.butSimulateLoadbank.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butSimulateLoadbank.Location = new System.Drawing.Point(20, 556);
            this.butSimulateLoadbank.Name = "butSimulateLoadbank";
            this.butSimulateLoadbank.Size = new System.Drawing.Size(100, 23);
            this.butSimulateLoadbank.TabIndex = 35;
            this.butSimulateLoadbank.Text = "Simulator";
            this.butSimulateLoadbank.UseVisualStyleBackColor = true;
            this.butSimulateLoadbank.Visible = false;
            this.butSimulateLoadbank.Click += new System.EventHandler(this.butSimulateLoadbank_Click);
            // 
            // MainMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.butSimulateLoadbank);
            this.Controls.Add(this.labCalExp);
            this.Controls.Add(this.txtCalExp);
            this.Controls.Add(this.butRxDebug);
            this.Controls.Add(this.labUsedVal);
            this.Controls.Add(this.labUsed);
            this.Controls.Add(this.butRxSetup);
            this.Controls.Add(this.cmbSource);
            this.Controls.Add(this.labSource);
            this.Controls.Add(this.cmbMultiWindow);
            this.Controls.Add(this.labMultiWidnow);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.labSiteID);
            this.Controls.Add(this.txtSiteID);
            this.Controls.Add(this.labSystemID);
            this.Controls.Add(this.txtSystemID);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.labVersion);
            this.Name = "MainMenu";
            this.Size = new System.Drawing.Size(146, 672);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label labVersion;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label txtSystemID;
        private System.Windows.Forms.Label labSystemID;
        private System.Windows.Forms.Label labSiteID;
        private System.Windows.Forms.Label txtSiteID;
        private System.Windows.Forms.ToolStripButton tspPhasor;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tspSnapshot;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tspMeter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton tspSetup;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton tspDownload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton tspStartStop;
        private System.Windows.Forms.ToolStripButton tspConnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripButton tspFieldNotes;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.Label labMultiWidnow;
        private System.Windows.Forms.ComboBox cmbMultiWindow;
        private System.Windows.Forms.ComboBox cmbSource;
        private System.Windows.Forms.Label labSource;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button butRxSetup;
        private System.Windows.Forms.Label labUsed;
        private System.Windows.Forms.Label labUsedVal;
        private MyToolStrip toolStrip1;
        private System.Windows.Forms.Button butRxDebug;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripDropDownButton tspCharts;
        private System.Windows.Forms.ToolStripMenuItem tspRMSCurrent;
        private System.Windows.Forms.ToolStripMenuItem tspRMSVoltsChart;
        private System.Windows.Forms.ToolStripMenuItem tspPeripherals;
        private System.Windows.Forms.ToolStripMenuItem tspACFreq;
        private System.Windows.Forms.ToolStripMenuItem tspPowerChart;
        private System.Windows.Forms.ToolStripDropDownButton tspSnapshot2;
        private System.Windows.Forms.ToolStripMenuItem tspMonSnapshot;
        private System.Windows.Forms.ToolStripMenuItem tspDCWSnapshot;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.Label labCalExp;
        private System.Windows.Forms.Label txtCalExp;
        private System.Windows.Forms.Button butSimulateLoadbank;
    }
}
