namespace AlveLix
{
    public partial class RxSetupDialog
    {
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RxSetupDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.tabRxSetup = new System.Windows.Forms.TabControl();
            this.tabSoftware = new System.Windows.Forms.TabPage();
            this.butLoopRate = new System.Windows.Forms.Button();
            this.grpUpdateSoftware = new System.Windows.Forms.GroupBox();
            this.butRestart = new System.Windows.Forms.Button();
            this.grpDSP = new System.Windows.Forms.GroupBox();
            this.butUpdateDSP = new System.Windows.Forms.Button();
            this.butBrowseDSP = new System.Windows.Forms.Button();
            this.txtDSPPath = new System.Windows.Forms.TextBox();
            this.grpFPGA = new System.Windows.Forms.GroupBox();
            this.butUpdateFPGA = new System.Windows.Forms.Button();
            this.butBrowseFPGA = new System.Windows.Forms.Button();
            this.radDigital = new System.Windows.Forms.RadioButton();
            this.radAnalog = new System.Windows.Forms.RadioButton();
            this.txtFPGAPath = new System.Windows.Forms.TextBox();
            this.grpVersions = new System.Windows.Forms.GroupBox();
            this.txtPALVer = new System.Windows.Forms.TextBox();
            this.labPALVer = new System.Windows.Forms.Label();
            this.txtFPGADigVer = new System.Windows.Forms.TextBox();
            this.labFPGADigVer = new System.Windows.Forms.Label();
            this.txtFPGAAnaVer = new System.Windows.Forms.TextBox();
            this.labFPGAAnaVer = new System.Windows.Forms.Label();
            this.txtDSPVer = new System.Windows.Forms.TextBox();
            this.labDSPVer = new System.Windows.Forms.Label();
            this.txtMonVer = new System.Windows.Forms.TextBox();
            this.labMonVer = new System.Windows.Forms.Label();
            this.txtOSVer = new System.Windows.Forms.TextBox();
            this.labOS = new System.Windows.Forms.Label();
            this.tabConfig = new System.Windows.Forms.TabPage();
            this.grpSysConfig = new System.Windows.Forms.GroupBox();
            this.chkSimulator = new System.Windows.Forms.CheckBox();
            this.edCalExpDate = new System.Windows.Forms.TextBox();
            this.labCalExpDate = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.edDSPAdj = new System.Windows.Forms.TextBox();
            this.labDSPAdj = new System.Windows.Forms.Label();
            this.labSnapshotTime = new System.Windows.Forms.Label();
            this.dtSnapshotTime = new System.Windows.Forms.DateTimePicker();
            this.labsecs = new System.Windows.Forms.Label();
            this.edSnapshotDelay = new System.Windows.Forms.TextBox();
            this.labSnapshotDelay = new System.Windows.Forms.Label();
            this.chkMidnightClear = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.edRTCOffset = new System.Windows.Forms.TextBox();
            this.labRTCOffset = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.edGainLimitI = new System.Windows.Forms.TextBox();
            this.edGainLimitV = new System.Windows.Forms.TextBox();
            this.labGainLimit = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.edAutoStart = new System.Windows.Forms.TextBox();
            this.labAutoStart = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.edHFAdjTime = new System.Windows.Forms.TextBox();
            this.labHFAdjTime = new System.Windows.Forms.Label();
            this.edHFAdjMax = new System.Windows.Forms.TextBox();
            this.labHFAdjMax = new System.Windows.Forms.Label();
            this.edHFAdjMin = new System.Windows.Forms.TextBox();
            this.labHFAdjMin = new System.Windows.Forms.Label();
            this.edSystemID = new System.Windows.Forms.TextBox();
            this.labSystemID = new System.Windows.Forms.Label();
            this.grpMonSysLog = new System.Windows.Forms.GroupBox();
            this.labMonSysLogPerc = new System.Windows.Forms.Label();
            this.butClearMonSysLog = new System.Windows.Forms.Button();
            this.butViewMonSysLog = new System.Windows.Forms.Button();
            this.grpDSPSysLog = new System.Windows.Forms.GroupBox();
            this.labDSPSysLogPerc = new System.Windows.Forms.Label();
            this.butDSPSysLog = new System.Windows.Forms.Button();
            this.butViewDSPSysLog = new System.Windows.Forms.Button();
            this.grpSysFaultLog = new System.Windows.Forms.GroupBox();
            this.labSysFautLogPerc = new System.Windows.Forms.Label();
            this.butClearSysFaultLog = new System.Windows.Forms.Button();
            this.butViewSysFaultLog = new System.Windows.Forms.Button();
            this.tabADTest = new System.Windows.Forms.TabPage();
            this.grpCalTests = new System.Windows.Forms.GroupBox();
            this.butGainTestView = new System.Windows.Forms.Button();
            this.butGainTest = new System.Windows.Forms.Button();
            this.butOffsetTest = new System.Windows.Forms.Button();
            this.butStoreCal = new System.Windows.Forms.Button();
            this.grpHFCal = new System.Windows.Forms.GroupBox();
            this.butSetHFTrigger = new System.Windows.Forms.Button();
            this.butHFCalRead = new System.Windows.Forms.Button();
            this.txtHFCalTrigger = new System.Windows.Forms.TextBox();
            this.labHFCalTrigger = new System.Windows.Forms.Label();
            this.butHFCalOffsetAll = new System.Windows.Forms.Button();
            this.butHFCalGain = new System.Windows.Forms.Button();
            this.butHFCalOffset = new System.Windows.Forms.Button();
            this.txtHFCalRange = new System.Windows.Forms.TextBox();
            this.labHFCalRange = new System.Windows.Forms.Label();
            this.txtHFCalOffset = new System.Windows.Forms.TextBox();
            this.labHFCalOffset = new System.Windows.Forms.Label();
            this.txtHFCalGain = new System.Windows.Forms.TextBox();
            this.labHFCalGain = new System.Windows.Forms.Label();
            this.labHFCalChan = new System.Windows.Forms.Label();
            this.numHFCalChan = new System.Windows.Forms.NumericUpDown();
            this.grpLFCal = new System.Windows.Forms.GroupBox();
            this.txtLFCalRange = new System.Windows.Forms.TextBox();
            this.labLFCalRange = new System.Windows.Forms.Label();
            this.butLFCalHigh = new System.Windows.Forms.Button();
            this.txtLFCalHigh = new System.Windows.Forms.TextBox();
            this.butLFCalLow = new System.Windows.Forms.Button();
            this.txtLFCalLow = new System.Windows.Forms.TextBox();
            this.txtLFCalOffset = new System.Windows.Forms.TextBox();
            this.labLFCalOffset = new System.Windows.Forms.Label();
            this.txtLFCalGain = new System.Windows.Forms.TextBox();
            this.labLFCalGain = new System.Windows.Forms.Label();
            this.labLFCalChan = new System.Windows.Forms.Label();
            this.numLFCalChan = new System.Windows.Forms.NumericUpDown();
            this.grpReadADs = new System.Windows.Forms.GroupBox();
            this.txtReadADVals = new System.Windows.Forms.TextBox();
            this.butReadADs = new System.Windows.Forms.Button();
            this.tabAutoCal = new System.Windows.Forms.TabPage();
            this.grpTFHFCal = new System.Windows.Forms.GroupBox();
            this.butACHFCalView = new System.Windows.Forms.Button();
            this.butACHFValidate = new System.Windows.Forms.Button();
            this.butACHFCalAll = new System.Windows.Forms.Button();
            this.butACHFCal = new System.Windows.Forms.Button();
            this.txtACHFCalLoHi = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtACHFCalRange = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtACHFCalOffset = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtACHFCalGain = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.numACHFCalChan = new System.Windows.Forms.NumericUpDown();
            this.grpTFLFCal = new System.Windows.Forms.GroupBox();
            this.butACLFValidate = new System.Windows.Forms.Button();
            this.butACLFCalAll = new System.Windows.Forms.Button();
            this.butACLFCal = new System.Windows.Forms.Button();
            this.txtACLFCalLoHi = new System.Windows.Forms.TextBox();
            this.labTFLoHi = new System.Windows.Forms.Label();
            this.txtACLFCalRange = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtACLFCalOffset = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtACLFCalGain = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.numACLFCalChan = new System.Windows.Forms.NumericUpDown();
            this.butACFetchCert = new System.Windows.Forms.Button();
            this.butACExportCal = new System.Windows.Forms.Button();
            this.butACStoreCal = new System.Windows.Forms.Button();
            this.grpFixture = new System.Windows.Forms.GroupBox();
            this.butACConnect = new System.Windows.Forms.Button();
            this.txtACIP = new System.Windows.Forms.TextBox();
            this.tabCommTest = new System.Windows.Forms.TabPage();
            this.butCancelTest = new System.Windows.Forms.Button();
            this.prgCommTest = new System.Windows.Forms.ProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.butDSPCountTest = new System.Windows.Forms.Button();
            this.grpMonTest = new System.Windows.Forms.GroupBox();
            this.butMonCountTest = new System.Windows.Forms.Button();
            this.txtReps = new System.Windows.Forms.TextBox();
            this.labRepititions = new System.Windows.Forms.Label();
            this.txtBlockSize = new System.Windows.Forms.TextBox();
            this.labBlockSize = new System.Windows.Forms.Label();
            this.tabClockTest = new System.Windows.Forms.TabPage();
            this.G61Charger = new System.Windows.Forms.GroupBox();
            this.butG61StartStopCharge = new System.Windows.Forms.Button();
            this.butG61ChargeSet = new System.Windows.Forms.Button();
            this.butG61ChargeGet = new System.Windows.Forms.Button();
            this.txtChargeTime = new System.Windows.Forms.Label();
            this.edG61ChargeTime = new System.Windows.Forms.TextBox();
            this.grpG6ClockTest = new System.Windows.Forms.GroupBox();
            this.labNTPDailyCorr = new System.Windows.Forms.Label();
            this.butSaveClockAdj = new System.Windows.Forms.Button();
            this.butGetClockAdj = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labClockDiff = new System.Windows.Forms.Label();
            this.butGetClockDiff = new System.Windows.Forms.Button();
            this.grpClockTest = new System.Windows.Forms.GroupBox();
            this.chkCorrectClock = new System.Windows.Forms.CheckBox();
            this.labHours = new System.Windows.Forms.Label();
            this.labDuration = new System.Windows.Forms.Label();
            this.edClockTestDuration = new System.Windows.Forms.TextBox();
            this.butStartClockTest = new System.Windows.Forms.Button();
            this.tabDebug = new System.Windows.Forms.TabPage();
            this.butDSPFault = new System.Windows.Forms.Button();
            this.butTest3 = new System.Windows.Forms.Button();
            this.butTest2 = new System.Windows.Forms.Button();
            this.butTest1 = new System.Windows.Forms.Button();
            this.gridTempProbes = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.butTest = new System.Windows.Forms.Button();
            this.butSendDebug = new System.Windows.Forms.Button();
            this.labDebug5 = new System.Windows.Forms.Label();
            this.txtDebug5 = new System.Windows.Forms.TextBox();
            this.labDebug4 = new System.Windows.Forms.Label();
            this.txtDebug4 = new System.Windows.Forms.TextBox();
            this.labDebug3 = new System.Windows.Forms.Label();
            this.txtDebug3 = new System.Windows.Forms.TextBox();
            this.labDebug2 = new System.Windows.Forms.Label();
            this.txtDebug2 = new System.Windows.Forms.TextBox();
            this.labDebug1 = new System.Windows.Forms.Label();
            this.txtDebug1 = new System.Windows.Forms.TextBox();
            this.tabRaid = new System.Windows.Forms.TabPage();
            this.labG6RaidTimeRemVal = new System.Windows.Forms.Label();
            this.labG6RaidProgressVal = new System.Windows.Forms.Label();
            this.labG6RaidStateVal = new System.Windows.Forms.Label();
            this.butG6RaidRepair = new System.Windows.Forms.Button();
            this.labG6RaidTimeRem = new System.Windows.Forms.Label();
            this.labG6RaidProgress = new System.Windows.Forms.Label();
            this.labG6RaidState = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tabRxSetup.SuspendLayout();
            this.tabSoftware.SuspendLayout();
            this.grpUpdateSoftware.SuspendLayout();
            this.grpDSP.SuspendLayout();
            this.grpFPGA.SuspendLayout();
            this.grpVersions.SuspendLayout();
            this.tabConfig.SuspendLayout();
            this.grpSysConfig.SuspendLayout();
            this.grpMonSysLog.SuspendLayout();
            this.grpDSPSysLog.SuspendLayout();
            this.grpSysFaultLog.SuspendLayout();
            this.tabADTest.SuspendLayout();
            this.grpCalTests.SuspendLayout();
            this.grpHFCal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHFCalChan)).BeginInit();
            this.grpLFCal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLFCalChan)).BeginInit();
            this.grpReadADs.SuspendLayout();
            this.tabAutoCal.SuspendLayout();
            this.grpTFHFCal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numACHFCalChan)).BeginInit();
            this.grpTFLFCal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numACLFCalChan)).BeginInit();
            this.grpFixture.SuspendLayout();
            this.tabCommTest.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.grpMonTest.SuspendLayout();
            this.tabClockTest.SuspendLayout();
            this.G61Charger.SuspendLayout();
            this.grpG6ClockTest.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.grpClockTest.SuspendLayout();
            this.tabDebug.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTempProbes)).BeginInit();
            this.tabRaid.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(114, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(346, 37);
            this.label1.TabIndex = 17;
            this.label1.Text = "Rx Setup/Diagnostics";
            // 
            // tabRxSetup
            // 
            this.tabRxSetup.Controls.Add(this.tabSoftware);
            this.tabRxSetup.Controls.Add(this.tabConfig);
            this.tabRxSetup.Controls.Add(this.tabADTest);
            this.tabRxSetup.Controls.Add(this.tabAutoCal);
            this.tabRxSetup.Controls.Add(this.tabCommTest);
            this.tabRxSetup.Controls.Add(this.tabClockTest);
            this.tabRxSetup.Controls.Add(this.tabDebug);
            this.tabRxSetup.Controls.Add(this.tabRaid);
            this.tabRxSetup.Location = new System.Drawing.Point(10, 54);
            this.tabRxSetup.Name = "tabRxSetup";
            this.tabRxSetup.SelectedIndex = 0;
            this.tabRxSetup.Size = new System.Drawing.Size(505, 321);
            this.tabRxSetup.TabIndex = 18;
            this.tabRxSetup.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabRxSetup_Selected);
            // 
            // tabSoftware
            // 
            this.tabSoftware.Controls.Add(this.butLoopRate);
            this.tabSoftware.Controls.Add(this.grpUpdateSoftware);
            this.tabSoftware.Controls.Add(this.grpVersions);
            this.tabSoftware.Location = new System.Drawing.Point(4, 22);
            this.tabSoftware.Name = "tabSoftware";
            this.tabSoftware.Padding = new System.Windows.Forms.Padding(3);
            this.tabSoftware.Size = new System.Drawing.Size(497, 295);
            this.tabSoftware.TabIndex = 0;
            this.tabSoftware.Text = "Software";
            this.tabSoftware.UseVisualStyleBackColor = true;
            // 
            // butLoopRate
            // 
            this.butLoopRate.Location = new System.Drawing.Point(27, 207);
            this.butLoopRate.Name = "butLoopRate";
            this.butLoopRate.Size = new System.Drawing.Size(75, 23);
            this.butLoopRate.TabIndex = 4;
            this.butLoopRate.Text = "Loop Rate";
            this.butLoopRate.UseVisualStyleBackColor = true;
            this.butLoopRate.Click += new System.EventHandler(this.butLoopRate_Click);
            // 
            // grpUpdateSoftware
            // 
            this.grpUpdateSoftware.Controls.Add(this.butRestart);
            this.grpUpdateSoftware.Controls.Add(this.grpDSP);
            this.grpUpdateSoftware.Controls.Add(this.grpFPGA);
            this.grpUpdateSoftware.Location = new System.Drawing.Point(202, 26);
            this.grpUpdateSoftware.Name = "grpUpdateSoftware";
            this.grpUpdateSoftware.Size = new System.Drawing.Size(282, 252);
            this.grpUpdateSoftware.TabIndex = 1;
            this.grpUpdateSoftware.TabStop = false;
            this.grpUpdateSoftware.Text = "Update Software:";
            // 
            // butRestart
            // 
            this.butRestart.Location = new System.Drawing.Point(104, 216);
            this.butRestart.Name = "butRestart";
            this.butRestart.Size = new System.Drawing.Size(75, 23);
            this.butRestart.TabIndex = 2;
            this.butRestart.Text = "Restart";
            this.butRestart.UseVisualStyleBackColor = true;
            this.butRestart.Click += new System.EventHandler(this.butRestart_Click);
            // 
            // grpDSP
            // 
            this.grpDSP.Controls.Add(this.butUpdateDSP);
            this.grpDSP.Controls.Add(this.butBrowseDSP);
            this.grpDSP.Controls.Add(this.txtDSPPath);
            this.grpDSP.Location = new System.Drawing.Point(11, 125);
            this.grpDSP.Name = "grpDSP";
            this.grpDSP.Size = new System.Drawing.Size(258, 76);
            this.grpDSP.TabIndex = 1;
            this.grpDSP.TabStop = false;
            this.grpDSP.Text = "DSP:";
            // 
            // butUpdateDSP
            // 
            this.butUpdateDSP.Location = new System.Drawing.Point(133, 44);
            this.butUpdateDSP.Name = "butUpdateDSP";
            this.butUpdateDSP.Size = new System.Drawing.Size(75, 23);
            this.butUpdateDSP.TabIndex = 4;
            this.butUpdateDSP.Text = "Update";
            this.butUpdateDSP.UseVisualStyleBackColor = true;
            this.butUpdateDSP.Click += new System.EventHandler(this.butUpdateDSP_Click);
            // 
            // butBrowseDSP
            // 
            this.butBrowseDSP.Location = new System.Drawing.Point(44, 43);
            this.butBrowseDSP.Name = "butBrowseDSP";
            this.butBrowseDSP.Size = new System.Drawing.Size(75, 23);
            this.butBrowseDSP.TabIndex = 3;
            this.butBrowseDSP.Text = "Browse...";
            this.butBrowseDSP.UseVisualStyleBackColor = true;
            this.butBrowseDSP.Click += new System.EventHandler(this.butBrowseDSP_Click);
            // 
            // txtDSPPath
            // 
            this.txtDSPPath.Location = new System.Drawing.Point(9, 17);
            this.txtDSPPath.Name = "txtDSPPath";
            this.txtDSPPath.Size = new System.Drawing.Size(239, 20);
            this.txtDSPPath.TabIndex = 0;
            // 
            // grpFPGA
            // 
            this.grpFPGA.Controls.Add(this.butUpdateFPGA);
            this.grpFPGA.Controls.Add(this.butBrowseFPGA);
            this.grpFPGA.Controls.Add(this.radDigital);
            this.grpFPGA.Controls.Add(this.radAnalog);
            this.grpFPGA.Controls.Add(this.txtFPGAPath);
            this.grpFPGA.Location = new System.Drawing.Point(12, 25);
            this.grpFPGA.Name = "grpFPGA";
            this.grpFPGA.Size = new System.Drawing.Size(258, 95);
            this.grpFPGA.TabIndex = 0;
            this.grpFPGA.TabStop = false;
            this.grpFPGA.Text = "FPGA:";
            // 
            // butUpdateFPGA
            // 
            this.butUpdateFPGA.Location = new System.Drawing.Point(133, 61);
            this.butUpdateFPGA.Name = "butUpdateFPGA";
            this.butUpdateFPGA.Size = new System.Drawing.Size(75, 23);
            this.butUpdateFPGA.TabIndex = 4;
            this.butUpdateFPGA.Text = "Update";
            this.butUpdateFPGA.UseVisualStyleBackColor = true;
            this.butUpdateFPGA.Click += new System.EventHandler(this.butUpdateFPGA_Click);
            // 
            // butBrowseFPGA
            // 
            this.butBrowseFPGA.Location = new System.Drawing.Point(44, 60);
            this.butBrowseFPGA.Name = "butBrowseFPGA";
            this.butBrowseFPGA.Size = new System.Drawing.Size(75, 23);
            this.butBrowseFPGA.TabIndex = 3;
            this.butBrowseFPGA.Text = "Browse...";
            this.butBrowseFPGA.UseVisualStyleBackColor = true;
            this.butBrowseFPGA.Click += new System.EventHandler(this.butBrowseFPGA_Click);
            // 
            // radDigital
            // 
            this.radDigital.AutoSize = true;
            this.radDigital.Location = new System.Drawing.Point(143, 40);
            this.radDigital.Name = "radDigital";
            this.radDigital.Size = new System.Drawing.Size(54, 17);
            this.radDigital.TabIndex = 2;
            this.radDigital.TabStop = true;
            this.radDigital.Text = "Digital";
            this.radDigital.UseVisualStyleBackColor = true;
            this.radDigital.CheckedChanged += new System.EventHandler(this.radDigital_CheckedChanged);
            // 
            // radAnalog
            // 
            this.radAnalog.AutoSize = true;
            this.radAnalog.Location = new System.Drawing.Point(52, 40);
            this.radAnalog.Name = "radAnalog";
            this.radAnalog.Size = new System.Drawing.Size(58, 17);
            this.radAnalog.TabIndex = 1;
            this.radAnalog.TabStop = true;
            this.radAnalog.Text = "Analog";
            this.radAnalog.UseVisualStyleBackColor = true;
            this.radAnalog.CheckedChanged += new System.EventHandler(this.radAnalog_CheckedChanged);
            // 
            // txtFPGAPath
            // 
            this.txtFPGAPath.Location = new System.Drawing.Point(9, 17);
            this.txtFPGAPath.Name = "txtFPGAPath";
            this.txtFPGAPath.Size = new System.Drawing.Size(239, 20);
            this.txtFPGAPath.TabIndex = 0;
            // 
            // grpVersions
            // 
            this.grpVersions.Controls.Add(this.txtPALVer);
            this.grpVersions.Controls.Add(this.labPALVer);
            this.grpVersions.Controls.Add(this.txtFPGADigVer);
            this.grpVersions.Controls.Add(this.labFPGADigVer);
            this.grpVersions.Controls.Add(this.txtFPGAAnaVer);
            this.grpVersions.Controls.Add(this.labFPGAAnaVer);
            this.grpVersions.Controls.Add(this.txtDSPVer);
            this.grpVersions.Controls.Add(this.labDSPVer);
            this.grpVersions.Controls.Add(this.txtMonVer);
            this.grpVersions.Controls.Add(this.labMonVer);
            this.grpVersions.Controls.Add(this.txtOSVer);
            this.grpVersions.Controls.Add(this.labOS);
            this.grpVersions.Location = new System.Drawing.Point(11, 26);
            this.grpVersions.Name = "grpVersions";
            this.grpVersions.Size = new System.Drawing.Size(182, 175);
            this.grpVersions.TabIndex = 0;
            this.grpVersions.TabStop = false;
            this.grpVersions.Text = "Versions:";
            // 
            // txtPALVer
            // 
            this.txtPALVer.Enabled = false;
            this.txtPALVer.Location = new System.Drawing.Point(71, 141);
            this.txtPALVer.Name = "txtPALVer";
            this.txtPALVer.Size = new System.Drawing.Size(102, 20);
            this.txtPALVer.TabIndex = 11;
            this.txtPALVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labPALVer
            // 
            this.labPALVer.AutoSize = true;
            this.labPALVer.Location = new System.Drawing.Point(40, 144);
            this.labPALVer.Name = "labPALVer";
            this.labPALVer.Size = new System.Drawing.Size(30, 13);
            this.labPALVer.TabIndex = 10;
            this.labPALVer.Text = "PAL:";
            // 
            // txtFPGADigVer
            // 
            this.txtFPGADigVer.Enabled = false;
            this.txtFPGADigVer.Location = new System.Drawing.Point(71, 118);
            this.txtFPGADigVer.Name = "txtFPGADigVer";
            this.txtFPGADigVer.Size = new System.Drawing.Size(102, 20);
            this.txtFPGADigVer.TabIndex = 9;
            this.txtFPGADigVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labFPGADigVer
            // 
            this.labFPGADigVer.AutoSize = true;
            this.labFPGADigVer.Location = new System.Drawing.Point(13, 121);
            this.labFPGADigVer.Name = "labFPGADigVer";
            this.labFPGADigVer.Size = new System.Drawing.Size(57, 13);
            this.labFPGADigVer.TabIndex = 8;
            this.labFPGADigVer.Text = "FPGA Dig:";
            // 
            // txtFPGAAnaVer
            // 
            this.txtFPGAAnaVer.Enabled = false;
            this.txtFPGAAnaVer.Location = new System.Drawing.Point(71, 95);
            this.txtFPGAAnaVer.Name = "txtFPGAAnaVer";
            this.txtFPGAAnaVer.Size = new System.Drawing.Size(102, 20);
            this.txtFPGAAnaVer.TabIndex = 7;
            this.txtFPGAAnaVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labFPGAAnaVer
            // 
            this.labFPGAAnaVer.AutoSize = true;
            this.labFPGAAnaVer.Location = new System.Drawing.Point(7, 98);
            this.labFPGAAnaVer.Name = "labFPGAAnaVer";
            this.labFPGAAnaVer.Size = new System.Drawing.Size(63, 13);
            this.labFPGAAnaVer.TabIndex = 6;
            this.labFPGAAnaVer.Text = "FPGA ANA:";
            // 
            // txtDSPVer
            // 
            this.txtDSPVer.Enabled = false;
            this.txtDSPVer.Location = new System.Drawing.Point(71, 72);
            this.txtDSPVer.Name = "txtDSPVer";
            this.txtDSPVer.Size = new System.Drawing.Size(102, 20);
            this.txtDSPVer.TabIndex = 5;
            this.txtDSPVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labDSPVer
            // 
            this.labDSPVer.AutoSize = true;
            this.labDSPVer.Location = new System.Drawing.Point(38, 75);
            this.labDSPVer.Name = "labDSPVer";
            this.labDSPVer.Size = new System.Drawing.Size(32, 13);
            this.labDSPVer.TabIndex = 4;
            this.labDSPVer.Text = "DSP:";
            // 
            // txtMonVer
            // 
            this.txtMonVer.Enabled = false;
            this.txtMonVer.Location = new System.Drawing.Point(71, 49);
            this.txtMonVer.Name = "txtMonVer";
            this.txtMonVer.Size = new System.Drawing.Size(102, 20);
            this.txtMonVer.TabIndex = 3;
            this.txtMonVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labMonVer
            // 
            this.labMonVer.AutoSize = true;
            this.labMonVer.Location = new System.Drawing.Point(39, 52);
            this.labMonVer.Name = "labMonVer";
            this.labMonVer.Size = new System.Drawing.Size(31, 13);
            this.labMonVer.TabIndex = 2;
            this.labMonVer.Text = "Mon:";
            // 
            // txtOSVer
            // 
            this.txtOSVer.Enabled = false;
            this.txtOSVer.Location = new System.Drawing.Point(71, 26);
            this.txtOSVer.Name = "txtOSVer";
            this.txtOSVer.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtOSVer.Size = new System.Drawing.Size(102, 20);
            this.txtOSVer.TabIndex = 1;
            this.txtOSVer.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labOS
            // 
            this.labOS.AutoSize = true;
            this.labOS.Location = new System.Drawing.Point(40, 29);
            this.labOS.Name = "labOS";
            this.labOS.Size = new System.Drawing.Size(30, 13);
            this.labOS.TabIndex = 0;
            this.labOS.Text = "O/S:";
            // 
            // tabConfig
            // 
            this.tabConfig.Controls.Add(this.grpSysConfig);
            this.tabConfig.Controls.Add(this.grpMonSysLog);
            this.tabConfig.Controls.Add(this.grpDSPSysLog);
            this.tabConfig.Controls.Add(this.grpSysFaultLog);
            this.tabConfig.Location = new System.Drawing.Point(4, 22);
            this.tabConfig.Name = "tabConfig";
            this.tabConfig.Padding = new System.Windows.Forms.Padding(3);
            this.tabConfig.Size = new System.Drawing.Size(497, 295);
            this.tabConfig.TabIndex = 4;
            this.tabConfig.Text = "Setup";
            this.tabConfig.UseVisualStyleBackColor = true;
            // 
            // grpSysConfig
            // 
            this.grpSysConfig.Controls.Add(this.chkSimulator);
            this.grpSysConfig.Controls.Add(this.edCalExpDate);
            this.grpSysConfig.Controls.Add(this.labCalExpDate);
            this.grpSysConfig.Controls.Add(this.label18);
            this.grpSysConfig.Controls.Add(this.edDSPAdj);
            this.grpSysConfig.Controls.Add(this.labDSPAdj);
            this.grpSysConfig.Controls.Add(this.labSnapshotTime);
            this.grpSysConfig.Controls.Add(this.dtSnapshotTime);
            this.grpSysConfig.Controls.Add(this.labsecs);
            this.grpSysConfig.Controls.Add(this.edSnapshotDelay);
            this.grpSysConfig.Controls.Add(this.labSnapshotDelay);
            this.grpSysConfig.Controls.Add(this.chkMidnightClear);
            this.grpSysConfig.Controls.Add(this.label17);
            this.grpSysConfig.Controls.Add(this.label16);
            this.grpSysConfig.Controls.Add(this.label15);
            this.grpSysConfig.Controls.Add(this.edRTCOffset);
            this.grpSysConfig.Controls.Add(this.labRTCOffset);
            this.grpSysConfig.Controls.Add(this.label14);
            this.grpSysConfig.Controls.Add(this.label13);
            this.grpSysConfig.Controls.Add(this.edGainLimitI);
            this.grpSysConfig.Controls.Add(this.edGainLimitV);
            this.grpSysConfig.Controls.Add(this.labGainLimit);
            this.grpSysConfig.Controls.Add(this.label12);
            this.grpSysConfig.Controls.Add(this.edAutoStart);
            this.grpSysConfig.Controls.Add(this.labAutoStart);
            this.grpSysConfig.Controls.Add(this.label11);
            this.grpSysConfig.Controls.Add(this.edHFAdjTime);
            this.grpSysConfig.Controls.Add(this.labHFAdjTime);
            this.grpSysConfig.Controls.Add(this.edHFAdjMax);
            this.grpSysConfig.Controls.Add(this.labHFAdjMax);
            this.grpSysConfig.Controls.Add(this.edHFAdjMin);
            this.grpSysConfig.Controls.Add(this.labHFAdjMin);
            this.grpSysConfig.Controls.Add(this.edSystemID);
            this.grpSysConfig.Controls.Add(this.labSystemID);
            this.grpSysConfig.Location = new System.Drawing.Point(16, 14);
            this.grpSysConfig.Name = "grpSysConfig";
            this.grpSysConfig.Size = new System.Drawing.Size(363, 264);
            this.grpSysConfig.TabIndex = 27;
            this.grpSysConfig.TabStop = false;
            this.grpSysConfig.Text = "System Config";
            // 
            // chkSimulator
            // 
            this.chkSimulator.AutoSize = true;
            this.chkSimulator.Location = new System.Drawing.Point(233, 87);
            this.chkSimulator.Name = "chkSimulator";
            this.chkSimulator.Size = new System.Drawing.Size(69, 17);
            this.chkSimulator.TabIndex = 36;
            this.chkSimulator.Text = "Simulator";
            this.toolTip1.SetToolTip(this.chkSimulator, resources.GetString("chkSimulator.ToolTip"));
            this.chkSimulator.UseVisualStyleBackColor = true;
            this.chkSimulator.Leave += new System.EventHandler(this.chkSimulator_Leave);
            // 
            // edCalExpDate
            // 
            this.edCalExpDate.Location = new System.Drawing.Point(81, 223);
            this.edCalExpDate.Name = "edCalExpDate";
            this.edCalExpDate.ReadOnly = true;
            this.edCalExpDate.Size = new System.Drawing.Size(78, 20);
            this.edCalExpDate.TabIndex = 34;
            this.toolTip1.SetToolTip(this.edCalExpDate, "RTC Offset\r\n-30 - +30 seconds/day\r\nNumber of seconds per day to adjust the RTC\r\non" +
        " the Blackfin Cx monitors. This applies only to\r\nGen 1 Cx monitors. Gen 2 should" +
        " be set to 0.");
            this.edCalExpDate.Leave += new System.EventHandler(this.edCalExpDate_Leave);
            // 
            // labCalExpDate
            // 
            this.labCalExpDate.AutoSize = true;
            this.labCalExpDate.Location = new System.Drawing.Point(30, 226);
            this.labCalExpDate.Name = "labCalExpDate";
            this.labCalExpDate.Size = new System.Drawing.Size(46, 13);
            this.labCalExpDate.TabIndex = 35;
            this.labCalExpDate.Text = "Cal Exp:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(139, 195);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(51, 13);
            this.label18.TabIndex = 33;
            this.label18.Text = "secs/day";
            // 
            // edDSPAdj
            // 
            this.edDSPAdj.Location = new System.Drawing.Point(81, 192);
            this.edDSPAdj.Name = "edDSPAdj";
            this.edDSPAdj.Size = new System.Drawing.Size(57, 20);
            this.edDSPAdj.TabIndex = 31;
            this.toolTip1.SetToolTip(this.edDSPAdj, "RTC Offset\r\n-30 - +30 seconds/day\r\nNumber of seconds per day to adjust the RTC\r\non" +
        " the Blackfin Cx monitors. This applies only to\r\nGen 1 Cx monitors. Gen 2 should" +
        " be set to 0.");
            this.edDSPAdj.Leave += new System.EventHandler(this.edDSPAdj_Leave);
            // 
            // labDSPAdj
            // 
            this.labDSPAdj.AutoSize = true;
            this.labDSPAdj.Location = new System.Drawing.Point(30, 195);
            this.labDSPAdj.Name = "labDSPAdj";
            this.labDSPAdj.Size = new System.Drawing.Size(50, 13);
            this.labDSPAdj.TabIndex = 32;
            this.labDSPAdj.Text = "DSP Adj:";
            // 
            // labSnapshotTime
            // 
            this.labSnapshotTime.AutoSize = true;
            this.labSnapshotTime.Location = new System.Drawing.Point(194, 38);
            this.labSnapshotTime.Name = "labSnapshotTime";
            this.labSnapshotTime.Size = new System.Drawing.Size(61, 13);
            this.labSnapshotTime.TabIndex = 30;
            this.labSnapshotTime.Text = "Snap Time:";
            // 
            // dtSnapshotTime
            // 
            this.dtSnapshotTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.dtSnapshotTime.Location = new System.Drawing.Point(256, 35);
            this.dtSnapshotTime.Name = "dtSnapshotTime";
            this.dtSnapshotTime.ShowUpDown = true;
            this.dtSnapshotTime.Size = new System.Drawing.Size(100, 20);
            this.dtSnapshotTime.TabIndex = 29;
            this.toolTip1.SetToolTip(this.dtSnapshotTime, "Daily Snapshot Time\r\nTime of Day\r\nThis setting sets the time of day that the Daily" +
        " \r\nSnapshot is to be recorded.");
            this.dtSnapshotTime.Leave += new System.EventHandler(this.dtSnapshotTime_Leave);
            // 
            // labsecs
            // 
            this.labsecs.AutoSize = true;
            this.labsecs.Location = new System.Drawing.Point(313, 14);
            this.labsecs.Name = "labsecs";
            this.labsecs.Size = new System.Drawing.Size(29, 13);
            this.labsecs.TabIndex = 28;
            this.labsecs.Text = "secs";
            // 
            // edSnapshotDelay
            // 
            this.edSnapshotDelay.Location = new System.Drawing.Point(256, 11);
            this.edSnapshotDelay.Name = "edSnapshotDelay";
            this.edSnapshotDelay.Size = new System.Drawing.Size(57, 20);
            this.edSnapshotDelay.TabIndex = 26;
            this.toolTip1.SetToolTip(this.edSnapshotDelay, "Snapshot Delay\r\n5-600 seconds\r\nThe number of seconds after the monitor starts \r\ns" +
        "ampling to record a Snapshot. ");
            this.edSnapshotDelay.Leave += new System.EventHandler(this.edSnapshotDelay_Leave);
            // 
            // labSnapshotDelay
            // 
            this.labSnapshotDelay.AutoSize = true;
            this.labSnapshotDelay.Location = new System.Drawing.Point(190, 14);
            this.labSnapshotDelay.Name = "labSnapshotDelay";
            this.labSnapshotDelay.Size = new System.Drawing.Size(65, 13);
            this.labSnapshotDelay.TabIndex = 27;
            this.labSnapshotDelay.Text = "Snap Delay:";
            // 
            // chkMidnightClear
            // 
            this.chkMidnightClear.AutoSize = true;
            this.chkMidnightClear.Location = new System.Drawing.Point(233, 62);
            this.chkMidnightClear.Name = "chkMidnightClear";
            this.chkMidnightClear.Size = new System.Drawing.Size(93, 17);
            this.chkMidnightClear.TabIndex = 25;
            this.chkMidnightClear.Text = "Midnight Clear";
            this.toolTip1.SetToolTip(this.chkMidnightClear, resources.GetString("chkMidnightClear.ToolTip"));
            this.chkMidnightClear.UseVisualStyleBackColor = true;
            this.chkMidnightClear.Leave += new System.EventHandler(this.chkMidnightClear_Leave);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(139, 67);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(39, 13);
            this.label17.TabIndex = 24;
            this.label17.Text = "events";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(139, 41);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(39, 13);
            this.label16.TabIndex = 23;
            this.label16.Text = "events";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(139, 169);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(51, 13);
            this.label15.TabIndex = 22;
            this.label15.Text = "secs/day";
            // 
            // edRTCOffset
            // 
            this.edRTCOffset.Location = new System.Drawing.Point(81, 166);
            this.edRTCOffset.Name = "edRTCOffset";
            this.edRTCOffset.Size = new System.Drawing.Size(57, 20);
            this.edRTCOffset.TabIndex = 8;
            this.toolTip1.SetToolTip(this.edRTCOffset, "RTC Offset\r\n-30 - +30 seconds/day\r\nNumber of seconds per day to adjust the RTC\r\non" +
        " the Blackfin Cx monitors. This applies only to\r\nGen 1 Cx monitors. Gen 2 should" +
        " be set to 0.");
            this.edRTCOffset.Leave += new System.EventHandler(this.edRTCOffset_Leave);
            // 
            // labRTCOffset
            // 
            this.labRTCOffset.AutoSize = true;
            this.labRTCOffset.Location = new System.Drawing.Point(25, 169);
            this.labRTCOffset.Name = "labRTCOffset";
            this.labRTCOffset.Size = new System.Drawing.Size(55, 13);
            this.labRTCOffset.TabIndex = 20;
            this.labRTCOffset.Text = "Clock Adj:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(160, 143);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(18, 13);
            this.label14.TabIndex = 19;
            this.label14.Text = "I%";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(109, 143);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(22, 13);
            this.label13.TabIndex = 6;
            this.label13.Text = "V%";
            // 
            // edGainLimitI
            // 
            this.edGainLimitI.Location = new System.Drawing.Point(131, 140);
            this.edGainLimitI.Name = "edGainLimitI";
            this.edGainLimitI.Size = new System.Drawing.Size(28, 20);
            this.edGainLimitI.TabIndex = 7;
            this.toolTip1.SetToolTip(this.edGainLimitI, "Gain Test Limit - Current\r\n2% - 10%\r\nAmount of percent error for current during" +
        "\r\nGain Test.");
            this.edGainLimitI.Leave += new System.EventHandler(this.edGainLimitI_Leave);
            // 
            // edGainLimitV
            // 
            this.edGainLimitV.Location = new System.Drawing.Point(81, 140);
            this.edGainLimitV.Name = "edGainLimitV";
            this.edGainLimitV.Size = new System.Drawing.Size(28, 20);
            this.edGainLimitV.TabIndex = 5;
            this.toolTip1.SetToolTip(this.edGainLimitV, "Gain Test Limit - Voltage\r\n2% - 10%\r\nAmount of percent error for voltage during\r\n" +
        "Gain Test.");
            this.edGainLimitV.Leave += new System.EventHandler(this.edGainLimitV_Leave);
            // 
            // labGainLimit
            // 
            this.labGainLimit.AutoSize = true;
            this.labGainLimit.Location = new System.Drawing.Point(24, 143);
            this.labGainLimit.Name = "labGainLimit";
            this.labGainLimit.Size = new System.Drawing.Size(56, 13);
            this.labGainLimit.TabIndex = 15;
            this.labGainLimit.Text = "Gain Limit:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(139, 118);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(28, 13);
            this.label12.TabIndex = 14;
            this.label12.Text = "mins";
            // 
            // edAutoStart
            // 
            this.edAutoStart.Location = new System.Drawing.Point(81, 114);
            this.edAutoStart.Name = "edAutoStart";
            this.edAutoStart.Size = new System.Drawing.Size(57, 20);
            this.edAutoStart.TabIndex = 4;
            this.toolTip1.SetToolTip(this.edAutoStart, "Auto Start\r\n30-240\r\nThe number of minutes the monitor waits\r\nwhile stopped befor" +
        "e auto-starting sampling.");
            this.edAutoStart.Leave += new System.EventHandler(this.edAutoStart_Leave);
            // 
            // labAutoStart
            // 
            this.labAutoStart.AutoSize = true;
            this.labAutoStart.Location = new System.Drawing.Point(23, 117);
            this.labAutoStart.Name = "labAutoStart";
            this.labAutoStart.Size = new System.Drawing.Size(57, 13);
            this.labAutoStart.TabIndex = 12;
            this.labAutoStart.Text = "Auto Start:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(139, 92);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(28, 13);
            this.label11.TabIndex = 11;
            this.label11.Text = "mins";
            // 
            // edHFAdjTime
            // 
            this.edHFAdjTime.Location = new System.Drawing.Point(81, 88);
            this.edHFAdjTime.Name = "edHFAdjTime";
            this.edHFAdjTime.Size = new System.Drawing.Size(57, 20);
            this.edHFAdjTime.TabIndex = 3;
            this.toolTip1.SetToolTip(this.edHFAdjTime, "HF Adjust Time\r\n30-240\r\nNumber of minutes HF Adjust waits\r\nbefore decrementing th" +
        "e sensitivity.");
            this.edHFAdjTime.Leave += new System.EventHandler(this.edHFAdjTime_Leave);
            // 
            // labHFAdjTime
            // 
            this.labHFAdjTime.AutoSize = true;
            this.labHFAdjTime.Location = new System.Drawing.Point(3, 91);
            this.labHFAdjTime.Name = "labHFAdjTime";
            this.labHFAdjTime.Size = new System.Drawing.Size(77, 13);
            this.labHFAdjTime.TabIndex = 9;
            this.labHFAdjTime.Text = "HF Sens Time:";
            // 
            // edHFAdjMax
            // 
            this.edHFAdjMax.Location = new System.Drawing.Point(81, 64);
            this.edHFAdjMax.Name = "edHFAdjMax";
            this.edHFAdjMax.Size = new System.Drawing.Size(57, 20);
            this.edHFAdjMax.TabIndex = 2;
            this.toolTip1.SetToolTip(this.edHFAdjMax, "HF Adjust Maximum\r\n1-10\r\nThe number of Transients to occur to cause the\r\nHF sensi" +
        "tivity to increase.");
            this.edHFAdjMax.Leave += new System.EventHandler(this.edHFAdjMax_Leave);
            // 
            // labHFAdjMax
            // 
            this.labHFAdjMax.AutoSize = true;
            this.labHFAdjMax.Location = new System.Drawing.Point(15, 67);
            this.labHFAdjMax.Name = "labHFAdjMax";
            this.labHFAdjMax.Size = new System.Drawing.Size(65, 13);
            this.labHFAdjMax.TabIndex = 7;
            this.labHFAdjMax.Text = "HF Adj Max:";
            // 
            // edHFAdjMin
            // 
            this.edHFAdjMin.Location = new System.Drawing.Point(81, 38);
            this.edHFAdjMin.Name = "edHFAdjMin";
            this.edHFAdjMin.Size = new System.Drawing.Size(57, 20);
            this.edHFAdjMin.TabIndex = 1;
            this.toolTip1.SetToolTip(this.edHFAdjMin, "HF Adjust Minimum\r\n1-10\r\nThe number of Transients to occur over an\r\nhour in order" +
        " for the sensitivity to go down.");
            this.edHFAdjMin.Leave += new System.EventHandler(this.edHFAdjMin_Leave);
            // 
            // labHFAdjMin
            // 
            this.labHFAdjMin.AutoSize = true;
            this.labHFAdjMin.Location = new System.Drawing.Point(18, 41);
            this.labHFAdjMin.Name = "labHFAdjMin";
            this.labHFAdjMin.Size = new System.Drawing.Size(62, 13);
            this.labHFAdjMin.TabIndex = 5;
            this.labHFAdjMin.Text = "HF Adj Min:";
            // 
            // edSystemID
            // 
            this.edSystemID.Location = new System.Drawing.Point(81, 12);
            this.edSystemID.Name = "edSystemID";
            this.edSystemID.Size = new System.Drawing.Size(100, 20);
            this.edSystemID.TabIndex = 0;
            this.toolTip1.SetToolTip(this.edSystemID, "System ID\r\nUp to 30 characters\r\nUnique ID given to the sytem.\r\n");
            this.edSystemID.Leave += new System.EventHandler(this.edSystemID_Leave);
            // 
            // labSystemID
            // 
            this.labSystemID.AutoSize = true;
            this.labSystemID.Location = new System.Drawing.Point(22, 15);
            this.labSystemID.Name = "labSystemID";
            this.labSystemID.Size = new System.Drawing.Size(58, 13);
            this.labSystemID.TabIndex = 0;
            this.labSystemID.Text = "System ID:";
            // 
            // grpMonSysLog
            // 
            this.grpMonSysLog.Controls.Add(this.labMonSysLogPerc);
            this.grpMonSysLog.Controls.Add(this.butClearMonSysLog);
            this.grpMonSysLog.Controls.Add(this.butViewMonSysLog);
            this.grpMonSysLog.Location = new System.Drawing.Point(385, 194);
            this.grpMonSysLog.Name = "grpMonSysLog";
            this.grpMonSysLog.Size = new System.Drawing.Size(102, 90);
            this.grpMonSysLog.TabIndex = 4;
            this.grpMonSysLog.TabStop = false;
            this.grpMonSysLog.Text = "Mon System Log";
            // 
            // labMonSysLogPerc
            // 
            this.labMonSysLogPerc.AutoSize = true;
            this.labMonSysLogPerc.Location = new System.Drawing.Point(34, 71);
            this.labMonSysLogPerc.Name = "labMonSysLogPerc";
            this.labMonSysLogPerc.Size = new System.Drawing.Size(21, 13);
            this.labMonSysLogPerc.TabIndex = 2;
            this.labMonSysLogPerc.Text = "0%";
            // 
            // butClearMonSysLog
            // 
            this.butClearMonSysLog.Location = new System.Drawing.Point(12, 43);
            this.butClearMonSysLog.Name = "butClearMonSysLog";
            this.butClearMonSysLog.Size = new System.Drawing.Size(75, 23);
            this.butClearMonSysLog.TabIndex = 1;
            this.butClearMonSysLog.Text = "Clear";
            this.butClearMonSysLog.UseVisualStyleBackColor = true;
            this.butClearMonSysLog.Click += new System.EventHandler(this.butClearMonSysLog_Click);
            // 
            // butViewMonSysLog
            // 
            this.butViewMonSysLog.Location = new System.Drawing.Point(12, 16);
            this.butViewMonSysLog.Name = "butViewMonSysLog";
            this.butViewMonSysLog.Size = new System.Drawing.Size(75, 23);
            this.butViewMonSysLog.TabIndex = 0;
            this.butViewMonSysLog.Text = "View...";
            this.butViewMonSysLog.UseVisualStyleBackColor = true;
            this.butViewMonSysLog.Click += new System.EventHandler(this.butViewMonSysLog_Click);
            // 
            // grpDSPSysLog
            // 
            this.grpDSPSysLog.Controls.Add(this.labDSPSysLogPerc);
            this.grpDSPSysLog.Controls.Add(this.butDSPSysLog);
            this.grpDSPSysLog.Controls.Add(this.butViewDSPSysLog);
            this.grpDSPSysLog.Location = new System.Drawing.Point(385, 100);
            this.grpDSPSysLog.Name = "grpDSPSysLog";
            this.grpDSPSysLog.Size = new System.Drawing.Size(102, 90);
            this.grpDSPSysLog.TabIndex = 3;
            this.grpDSPSysLog.TabStop = false;
            this.grpDSPSysLog.Text = "DSP System Log";
            // 
            // labDSPSysLogPerc
            // 
            this.labDSPSysLogPerc.AutoSize = true;
            this.labDSPSysLogPerc.Location = new System.Drawing.Point(34, 71);
            this.labDSPSysLogPerc.Name = "labDSPSysLogPerc";
            this.labDSPSysLogPerc.Size = new System.Drawing.Size(21, 13);
            this.labDSPSysLogPerc.TabIndex = 2;
            this.labDSPSysLogPerc.Text = "0%";
            // 
            // butDSPSysLog
            // 
            this.butDSPSysLog.Location = new System.Drawing.Point(12, 43);
            this.butDSPSysLog.Name = "butDSPSysLog";
            this.butDSPSysLog.Size = new System.Drawing.Size(75, 23);
            this.butDSPSysLog.TabIndex = 1;
            this.butDSPSysLog.Text = "Clear";
            this.butDSPSysLog.UseVisualStyleBackColor = true;
            this.butDSPSysLog.Click += new System.EventHandler(this.butDSPSysLog_Click);
            // 
            // butViewDSPSysLog
            // 
            this.butViewDSPSysLog.Location = new System.Drawing.Point(12, 16);
            this.butViewDSPSysLog.Name = "butViewDSPSysLog";
            this.butViewDSPSysLog.Size = new System.Drawing.Size(75, 23);
            this.butViewDSPSysLog.TabIndex = 0;
            this.butViewDSPSysLog.Text = "View...";
            this.butViewDSPSysLog.UseVisualStyleBackColor = true;
            this.butViewDSPSysLog.Click += new System.EventHandler(this.butViewDSPSysLog_Click);
            // 
            // grpSysFaultLog
            // 
            this.grpSysFaultLog.Controls.Add(this.labSysFautLogPerc);
            this.grpSysFaultLog.Controls.Add(this.butClearSysFaultLog);
            this.grpSysFaultLog.Controls.Add(this.butViewSysFaultLog);
            this.grpSysFaultLog.Location = new System.Drawing.Point(385, 6);
            this.grpSysFaultLog.Name = "grpSysFaultLog";
            this.grpSysFaultLog.Size = new System.Drawing.Size(102, 90);
            this.grpSysFaultLog.TabIndex = 2;
            this.grpSysFaultLog.TabStop = false;
            this.grpSysFaultLog.Text = "System Fault Log";
            // 
            // labSysFautLogPerc
            // 
            this.labSysFautLogPerc.AutoSize = true;
            this.labSysFautLogPerc.Location = new System.Drawing.Point(34, 71);
            this.labSysFautLogPerc.Name = "labSysFautLogPerc";
            this.labSysFautLogPerc.Size = new System.Drawing.Size(21, 13);
            this.labSysFautLogPerc.TabIndex = 2;
            this.labSysFautLogPerc.Text = "0%";
            // 
            // butClearSysFaultLog
            // 
            this.butClearSysFaultLog.Location = new System.Drawing.Point(12, 43);
            this.butClearSysFaultLog.Name = "butClearSysFaultLog";
            this.butClearSysFaultLog.Size = new System.Drawing.Size(75, 23);
            this.butClearSysFaultLog.TabIndex = 1;
            this.butClearSysFaultLog.Text = "Clear";
            this.butClearSysFaultLog.UseVisualStyleBackColor = true;
            this.butClearSysFaultLog.Click += new System.EventHandler(this.butClearSysFaultLog_Click);
            // 
            // butViewSysFaultLog
            // 
            this.butViewSysFaultLog.Location = new System.Drawing.Point(12, 16);
            this.butViewSysFaultLog.Name = "butViewSysFaultLog";
            this.butViewSysFaultLog.Size = new System.Drawing.Size(75, 23);
            this.butViewSysFaultLog.TabIndex = 0;
            this.butViewSysFaultLog.Text = "View...";
            this.butViewSysFaultLog.UseVisualStyleBackColor = true;
            this.butViewSysFaultLog.Click += new System.EventHandler(this.butViewSysFaultLog_Click);
            // 
            // tabADTest
            // 
            this.tabADTest.Controls.Add(this.grpCalTests);
            this.tabADTest.Controls.Add(this.butStoreCal);
            this.tabADTest.Controls.Add(this.grpHFCal);
            this.tabADTest.Controls.Add(this.grpLFCal);
            this.tabADTest.Controls.Add(this.grpReadADs);
            this.tabADTest.Location = new System.Drawing.Point(4, 22);
            this.tabADTest.Name = "tabADTest";
            this.tabADTest.Padding = new System.Windows.Forms.Padding(3);
            this.tabADTest.Size = new System.Drawing.Size(497, 295);
            this.tabADTest.TabIndex = 1;
            this.tabADTest.Text = "A/D Test";
            this.tabADTest.UseVisualStyleBackColor = true;
            // 
            // grpCalTests
            // 
            this.grpCalTests.Controls.Add(this.butGainTestView);
            this.grpCalTests.Controls.Add(this.butGainTest);
            this.grpCalTests.Controls.Add(this.butOffsetTest);
            this.grpCalTests.Location = new System.Drawing.Point(211, 179);
            this.grpCalTests.Name = "grpCalTests";
            this.grpCalTests.Size = new System.Drawing.Size(100, 102);
            this.grpCalTests.TabIndex = 27;
            this.grpCalTests.TabStop = false;
            this.grpCalTests.Text = "Tests";
            // 
            // butGainTestView
            // 
            this.butGainTestView.Location = new System.Drawing.Point(17, 72);
            this.butGainTestView.Name = "butGainTestView";
            this.butGainTestView.Size = new System.Drawing.Size(62, 23);
            this.butGainTestView.TabIndex = 15;
            this.butGainTestView.Text = "View...";
            this.butGainTestView.UseVisualStyleBackColor = true;
            this.butGainTestView.Click += new System.EventHandler(this.butGainTestView_Click);
            // 
            // butGainTest
            // 
            this.butGainTest.Location = new System.Drawing.Point(17, 44);
            this.butGainTest.Name = "butGainTest";
            this.butGainTest.Size = new System.Drawing.Size(62, 23);
            this.butGainTest.TabIndex = 14;
            this.butGainTest.Text = "Gain";
            this.butGainTest.UseVisualStyleBackColor = true;
            this.butGainTest.Click += new System.EventHandler(this.butGainTest_Click);
            // 
            // butOffsetTest
            // 
            this.butOffsetTest.Location = new System.Drawing.Point(17, 16);
            this.butOffsetTest.Name = "butOffsetTest";
            this.butOffsetTest.Size = new System.Drawing.Size(62, 23);
            this.butOffsetTest.TabIndex = 13;
            this.butOffsetTest.Text = "Offset";
            this.butOffsetTest.UseVisualStyleBackColor = true;
            this.butOffsetTest.Click += new System.EventHandler(this.butOffsetTest_Click);
            // 
            // butStoreCal
            // 
            this.butStoreCal.Location = new System.Drawing.Point(367, 244);
            this.butStoreCal.Name = "butStoreCal";
            this.butStoreCal.Size = new System.Drawing.Size(69, 35);
            this.butStoreCal.TabIndex = 4;
            this.butStoreCal.Text = "Store\r\nCalibration";
            this.butStoreCal.UseVisualStyleBackColor = true;
            this.butStoreCal.Click += new System.EventHandler(this.butStoreCal_Click);
            // 
            // grpHFCal
            // 
            this.grpHFCal.Controls.Add(this.butSetHFTrigger);
            this.grpHFCal.Controls.Add(this.butHFCalRead);
            this.grpHFCal.Controls.Add(this.txtHFCalTrigger);
            this.grpHFCal.Controls.Add(this.labHFCalTrigger);
            this.grpHFCal.Controls.Add(this.butHFCalOffsetAll);
            this.grpHFCal.Controls.Add(this.butHFCalGain);
            this.grpHFCal.Controls.Add(this.butHFCalOffset);
            this.grpHFCal.Controls.Add(this.txtHFCalRange);
            this.grpHFCal.Controls.Add(this.labHFCalRange);
            this.grpHFCal.Controls.Add(this.txtHFCalOffset);
            this.grpHFCal.Controls.Add(this.labHFCalOffset);
            this.grpHFCal.Controls.Add(this.txtHFCalGain);
            this.grpHFCal.Controls.Add(this.labHFCalGain);
            this.grpHFCal.Controls.Add(this.labHFCalChan);
            this.grpHFCal.Controls.Add(this.numHFCalChan);
            this.grpHFCal.Location = new System.Drawing.Point(338, 11);
            this.grpHFCal.Name = "grpHFCal";
            this.grpHFCal.Size = new System.Drawing.Size(145, 224);
            this.grpHFCal.TabIndex = 2;
            this.grpHFCal.TabStop = false;
            this.grpHFCal.Text = "HF Calibration";
            // 
            // butSetHFTrigger
            // 
            this.butSetHFTrigger.Location = new System.Drawing.Point(104, 168);
            this.butSetHFTrigger.Name = "butSetHFTrigger";
            this.butSetHFTrigger.Size = new System.Drawing.Size(34, 23);
            this.butSetHFTrigger.TabIndex = 18;
            this.butSetHFTrigger.Text = "Set";
            this.toolTip1.SetToolTip(this.butSetHFTrigger, "Set HF Trigger\r\nSets the HF Trigger values to +/- the Offset the \r\nvalue in Trigge" +
        "r.");
            this.butSetHFTrigger.UseVisualStyleBackColor = true;
            this.butSetHFTrigger.Click += new System.EventHandler(this.butSetHFTrigger_Click);
            // 
            // butHFCalRead
            // 
            this.butHFCalRead.Location = new System.Drawing.Point(41, 194);
            this.butHFCalRead.Name = "butHFCalRead";
            this.butHFCalRead.Size = new System.Drawing.Size(62, 23);
            this.butHFCalRead.TabIndex = 17;
            this.butHFCalRead.Text = "Read";
            this.toolTip1.SetToolTip(this.butHFCalRead, "HF Read\r\nAttempts to read the HF channel. The user is notified\r\nif the channel tri" +
        "ggered or not.");
            this.butHFCalRead.UseVisualStyleBackColor = true;
            this.butHFCalRead.Click += new System.EventHandler(this.butHFCalRead_Click);
            // 
            // txtHFCalTrigger
            // 
            this.txtHFCalTrigger.Location = new System.Drawing.Point(45, 169);
            this.txtHFCalTrigger.Name = "txtHFCalTrigger";
            this.txtHFCalTrigger.Size = new System.Drawing.Size(53, 20);
            this.txtHFCalTrigger.TabIndex = 16;
            this.toolTip1.SetToolTip(this.txtHFCalTrigger, "HF Trigger Setting\r\nSets the HF Trigger to +/- the Offset for this channel.\r\nUse " +
        "the Set button to actually set the value on the\r\nmonitor.");
            // 
            // labHFCalTrigger
            // 
            this.labHFCalTrigger.AutoSize = true;
            this.labHFCalTrigger.Location = new System.Drawing.Point(1, 172);
            this.labHFCalTrigger.Name = "labHFCalTrigger";
            this.labHFCalTrigger.Size = new System.Drawing.Size(43, 13);
            this.labHFCalTrigger.TabIndex = 15;
            this.labHFCalTrigger.Text = "Trigger:";
            // 
            // butHFCalOffsetAll
            // 
            this.butHFCalOffsetAll.Location = new System.Drawing.Point(41, 142);
            this.butHFCalOffsetAll.Name = "butHFCalOffsetAll";
            this.butHFCalOffsetAll.Size = new System.Drawing.Size(62, 23);
            this.butHFCalOffsetAll.TabIndex = 14;
            this.butHFCalOffsetAll.Text = "Offset All";
            this.toolTip1.SetToolTip(this.butHFCalOffsetAll, "HF Offset All\r\nPerforms the HF Offset Test for all 10 HF channels.");
            this.butHFCalOffsetAll.UseVisualStyleBackColor = true;
            this.butHFCalOffsetAll.Click += new System.EventHandler(this.butHFCalOffsetAll_Click);
            // 
            // butHFCalGain
            // 
            this.butHFCalGain.Location = new System.Drawing.Point(75, 116);
            this.butHFCalGain.Name = "butHFCalGain";
            this.butHFCalGain.Size = new System.Drawing.Size(62, 23);
            this.butHFCalGain.TabIndex = 13;
            this.butHFCalGain.Text = "Gain";
            this.toolTip1.SetToolTip(this.butHFCalGain, resources.GetString("butHFCalGain.ToolTip"));
            this.butHFCalGain.UseVisualStyleBackColor = true;
            this.butHFCalGain.Click += new System.EventHandler(this.butHFCalGain_Click);
            // 
            // butHFCalOffset
            // 
            this.butHFCalOffset.Location = new System.Drawing.Point(9, 116);
            this.butHFCalOffset.Name = "butHFCalOffset";
            this.butHFCalOffset.Size = new System.Drawing.Size(62, 23);
            this.butHFCalOffset.TabIndex = 12;
            this.butHFCalOffset.Text = "Offset";
            this.toolTip1.SetToolTip(this.butHFCalOffset, "HF Offset Test\r\nSets HF Triggers to 2048/2048 and records data\r\ncaptured on the HF" +
        " Channel. It then computes\r\nthe average of the 512 values read and is displayed" +
        "\r\nabove.");
            this.butHFCalOffset.UseVisualStyleBackColor = true;
            this.butHFCalOffset.Click += new System.EventHandler(this.butHFCalOffset_Click);
            // 
            // txtHFCalRange
            // 
            this.txtHFCalRange.Location = new System.Drawing.Point(58, 90);
            this.txtHFCalRange.Name = "txtHFCalRange";
            this.txtHFCalRange.Size = new System.Drawing.Size(73, 20);
            this.txtHFCalRange.TabIndex = 11;
            // 
            // labHFCalRange
            // 
            this.labHFCalRange.AutoSize = true;
            this.labHFCalRange.Location = new System.Drawing.Point(15, 93);
            this.labHFCalRange.Name = "labHFCalRange";
            this.labHFCalRange.Size = new System.Drawing.Size(42, 13);
            this.labHFCalRange.TabIndex = 10;
            this.labHFCalRange.Text = "Range:";
            // 
            // txtHFCalOffset
            // 
            this.txtHFCalOffset.Location = new System.Drawing.Point(58, 66);
            this.txtHFCalOffset.Name = "txtHFCalOffset";
            this.txtHFCalOffset.Size = new System.Drawing.Size(73, 20);
            this.txtHFCalOffset.TabIndex = 5;
            this.txtHFCalOffset.Leave += new System.EventHandler(this.txtHFCalOffset_Leave);
            // 
            // labHFCalOffset
            // 
            this.labHFCalOffset.AutoSize = true;
            this.labHFCalOffset.Location = new System.Drawing.Point(19, 70);
            this.labHFCalOffset.Name = "labHFCalOffset";
            this.labHFCalOffset.Size = new System.Drawing.Size(38, 13);
            this.labHFCalOffset.TabIndex = 4;
            this.labHFCalOffset.Text = "Offset:";
            // 
            // txtHFCalGain
            // 
            this.txtHFCalGain.Location = new System.Drawing.Point(58, 42);
            this.txtHFCalGain.Name = "txtHFCalGain";
            this.txtHFCalGain.Size = new System.Drawing.Size(73, 20);
            this.txtHFCalGain.TabIndex = 3;
            this.txtHFCalGain.Leave += new System.EventHandler(this.txtHFCalGain_Leave);
            // 
            // labHFCalGain
            // 
            this.labHFCalGain.AutoSize = true;
            this.labHFCalGain.Location = new System.Drawing.Point(28, 45);
            this.labHFCalGain.Name = "labHFCalGain";
            this.labHFCalGain.Size = new System.Drawing.Size(29, 13);
            this.labHFCalGain.TabIndex = 2;
            this.labHFCalGain.Text = "Gain";
            // 
            // labHFCalChan
            // 
            this.labHFCalChan.AutoSize = true;
            this.labHFCalChan.Location = new System.Drawing.Point(8, 22);
            this.labHFCalChan.Name = "labHFCalChan";
            this.labHFCalChan.Size = new System.Drawing.Size(49, 13);
            this.labHFCalChan.TabIndex = 1;
            this.labHFCalChan.Text = "Channel:";
            // 
            // numHFCalChan
            // 
            this.numHFCalChan.Location = new System.Drawing.Point(58, 19);
            this.numHFCalChan.Maximum = new decimal(new int[] {
            11,
            0,
            0,
            0});
            this.numHFCalChan.Name = "numHFCalChan";
            this.numHFCalChan.Size = new System.Drawing.Size(45, 20);
            this.numHFCalChan.TabIndex = 0;
            this.numHFCalChan.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numHFCalChan.ValueChanged += new System.EventHandler(this.numHFCalChan_ValueChanged);
            // 
            // grpLFCal
            // 
            this.grpLFCal.Controls.Add(this.txtLFCalRange);
            this.grpLFCal.Controls.Add(this.labLFCalRange);
            this.grpLFCal.Controls.Add(this.butLFCalHigh);
            this.grpLFCal.Controls.Add(this.txtLFCalHigh);
            this.grpLFCal.Controls.Add(this.butLFCalLow);
            this.grpLFCal.Controls.Add(this.txtLFCalLow);
            this.grpLFCal.Controls.Add(this.txtLFCalOffset);
            this.grpLFCal.Controls.Add(this.labLFCalOffset);
            this.grpLFCal.Controls.Add(this.txtLFCalGain);
            this.grpLFCal.Controls.Add(this.labLFCalGain);
            this.grpLFCal.Controls.Add(this.labLFCalChan);
            this.grpLFCal.Controls.Add(this.numLFCalChan);
            this.grpLFCal.Location = new System.Drawing.Point(193, 11);
            this.grpLFCal.Name = "grpLFCal";
            this.grpLFCal.Size = new System.Drawing.Size(137, 165);
            this.grpLFCal.TabIndex = 1;
            this.grpLFCal.TabStop = false;
            this.grpLFCal.Text = "LF Calibration";
            // 
            // txtLFCalRange
            // 
            this.txtLFCalRange.Location = new System.Drawing.Point(58, 138);
            this.txtLFCalRange.Name = "txtLFCalRange";
            this.txtLFCalRange.Size = new System.Drawing.Size(73, 20);
            this.txtLFCalRange.TabIndex = 11;
            // 
            // labLFCalRange
            // 
            this.labLFCalRange.AutoSize = true;
            this.labLFCalRange.Location = new System.Drawing.Point(15, 141);
            this.labLFCalRange.Name = "labLFCalRange";
            this.labLFCalRange.Size = new System.Drawing.Size(42, 13);
            this.labLFCalRange.TabIndex = 10;
            this.labLFCalRange.Text = "Range:";
            // 
            // butLFCalHigh
            // 
            this.butLFCalHigh.Location = new System.Drawing.Point(11, 113);
            this.butLFCalHigh.Name = "butLFCalHigh";
            this.butLFCalHigh.Size = new System.Drawing.Size(43, 23);
            this.butLFCalHigh.TabIndex = 9;
            this.butLFCalHigh.Text = "High";
            this.butLFCalHigh.UseVisualStyleBackColor = true;
            this.butLFCalHigh.Click += new System.EventHandler(this.butLFCalHigh_Click);
            // 
            // txtLFCalHigh
            // 
            this.txtLFCalHigh.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtLFCalHigh.Enabled = false;
            this.txtLFCalHigh.Location = new System.Drawing.Point(58, 114);
            this.txtLFCalHigh.Name = "txtLFCalHigh";
            this.txtLFCalHigh.Size = new System.Drawing.Size(73, 20);
            this.txtLFCalHigh.TabIndex = 8;
            // 
            // butLFCalLow
            // 
            this.butLFCalLow.Location = new System.Drawing.Point(11, 88);
            this.butLFCalLow.Name = "butLFCalLow";
            this.butLFCalLow.Size = new System.Drawing.Size(43, 23);
            this.butLFCalLow.TabIndex = 7;
            this.butLFCalLow.Text = "Low";
            this.butLFCalLow.UseVisualStyleBackColor = true;
            this.butLFCalLow.Click += new System.EventHandler(this.butLFCalLow_Click);
            // 
            // txtLFCalLow
            // 
            this.txtLFCalLow.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txtLFCalLow.Enabled = false;
            this.txtLFCalLow.Location = new System.Drawing.Point(58, 90);
            this.txtLFCalLow.Name = "txtLFCalLow";
            this.txtLFCalLow.Size = new System.Drawing.Size(73, 20);
            this.txtLFCalLow.TabIndex = 6;
            // 
            // txtLFCalOffset
            // 
            this.txtLFCalOffset.Location = new System.Drawing.Point(58, 66);
            this.txtLFCalOffset.Name = "txtLFCalOffset";
            this.txtLFCalOffset.Size = new System.Drawing.Size(73, 20);
            this.txtLFCalOffset.TabIndex = 5;
            this.txtLFCalOffset.Leave += new System.EventHandler(this.txtLFCalOffset_Leave);
            // 
            // labLFCalOffset
            // 
            this.labLFCalOffset.AutoSize = true;
            this.labLFCalOffset.Location = new System.Drawing.Point(19, 70);
            this.labLFCalOffset.Name = "labLFCalOffset";
            this.labLFCalOffset.Size = new System.Drawing.Size(38, 13);
            this.labLFCalOffset.TabIndex = 4;
            this.labLFCalOffset.Text = "Offset:";
            // 
            // txtLFCalGain
            // 
            this.txtLFCalGain.Location = new System.Drawing.Point(58, 42);
            this.txtLFCalGain.Name = "txtLFCalGain";
            this.txtLFCalGain.Size = new System.Drawing.Size(73, 20);
            this.txtLFCalGain.TabIndex = 3;
            this.txtLFCalGain.Leave += new System.EventHandler(this.txtLFCalGain_Leave);
            // 
            // labLFCalGain
            // 
            this.labLFCalGain.AutoSize = true;
            this.labLFCalGain.Location = new System.Drawing.Point(28, 45);
            this.labLFCalGain.Name = "labLFCalGain";
            this.labLFCalGain.Size = new System.Drawing.Size(29, 13);
            this.labLFCalGain.TabIndex = 2;
            this.labLFCalGain.Text = "Gain";
            // 
            // labLFCalChan
            // 
            this.labLFCalChan.AutoSize = true;
            this.labLFCalChan.Location = new System.Drawing.Point(8, 22);
            this.labLFCalChan.Name = "labLFCalChan";
            this.labLFCalChan.Size = new System.Drawing.Size(49, 13);
            this.labLFCalChan.TabIndex = 1;
            this.labLFCalChan.Text = "Channel:";
            // 
            // numLFCalChan
            // 
            this.numLFCalChan.Location = new System.Drawing.Point(58, 19);
            this.numLFCalChan.Maximum = new decimal(new int[] {
            17,
            0,
            0,
            0});
            this.numLFCalChan.Name = "numLFCalChan";
            this.numLFCalChan.Size = new System.Drawing.Size(45, 20);
            this.numLFCalChan.TabIndex = 0;
            this.numLFCalChan.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numLFCalChan.ValueChanged += new System.EventHandler(this.numLFCalChan_ValueChanged);
            // 
            // grpReadADs
            // 
            this.grpReadADs.Controls.Add(this.txtReadADVals);
            this.grpReadADs.Controls.Add(this.butReadADs);
            this.grpReadADs.Location = new System.Drawing.Point(11, 11);
            this.grpReadADs.Name = "grpReadADs";
            this.grpReadADs.Size = new System.Drawing.Size(173, 272);
            this.grpReadADs.TabIndex = 0;
            this.grpReadADs.TabStop = false;
            this.grpReadADs.Text = "Read A/Ds";
            // 
            // txtReadADVals
            // 
            this.txtReadADVals.Location = new System.Drawing.Point(58, 16);
            this.txtReadADVals.Multiline = true;
            this.txtReadADVals.Name = "txtReadADVals";
            this.txtReadADVals.ReadOnly = true;
            this.txtReadADVals.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtReadADVals.Size = new System.Drawing.Size(109, 244);
            this.txtReadADVals.TabIndex = 1;
            // 
            // butReadADs
            // 
            this.butReadADs.Location = new System.Drawing.Point(7, 20);
            this.butReadADs.Name = "butReadADs";
            this.butReadADs.Size = new System.Drawing.Size(45, 23);
            this.butReadADs.TabIndex = 0;
            this.butReadADs.Text = "Read";
            this.butReadADs.UseVisualStyleBackColor = true;
            this.butReadADs.Click += new System.EventHandler(this.butReadADs_Click);
            // 
            // tabAutoCal
            // 
            this.tabAutoCal.Controls.Add(this.grpTFHFCal);
            this.tabAutoCal.Controls.Add(this.grpTFLFCal);
            this.tabAutoCal.Controls.Add(this.butACFetchCert);
            this.tabAutoCal.Controls.Add(this.butACExportCal);
            this.tabAutoCal.Controls.Add(this.butACStoreCal);
            this.tabAutoCal.Controls.Add(this.grpFixture);
            this.tabAutoCal.Location = new System.Drawing.Point(4, 22);
            this.tabAutoCal.Name = "tabAutoCal";
            this.tabAutoCal.Padding = new System.Windows.Forms.Padding(3);
            this.tabAutoCal.Size = new System.Drawing.Size(497, 295);
            this.tabAutoCal.TabIndex = 3;
            this.tabAutoCal.Text = "Auto Cal";
            this.tabAutoCal.UseVisualStyleBackColor = true;
            // 
            // grpTFHFCal
            // 
            this.grpTFHFCal.Controls.Add(this.butACHFCalView);
            this.grpTFHFCal.Controls.Add(this.butACHFValidate);
            this.grpTFHFCal.Controls.Add(this.butACHFCalAll);
            this.grpTFHFCal.Controls.Add(this.butACHFCal);
            this.grpTFHFCal.Controls.Add(this.txtACHFCalLoHi);
            this.grpTFHFCal.Controls.Add(this.label6);
            this.grpTFHFCal.Controls.Add(this.txtACHFCalRange);
            this.grpTFHFCal.Controls.Add(this.label7);
            this.grpTFHFCal.Controls.Add(this.txtACHFCalOffset);
            this.grpTFHFCal.Controls.Add(this.label8);
            this.grpTFHFCal.Controls.Add(this.txtACHFCalGain);
            this.grpTFHFCal.Controls.Add(this.label9);
            this.grpTFHFCal.Controls.Add(this.label10);
            this.grpTFHFCal.Controls.Add(this.numACHFCalChan);
            this.grpTFHFCal.Location = new System.Drawing.Point(181, 16);
            this.grpTFHFCal.Name = "grpTFHFCal";
            this.grpTFHFCal.Size = new System.Drawing.Size(145, 261);
            this.grpTFHFCal.TabIndex = 17;
            this.grpTFHFCal.TabStop = false;
            this.grpTFHFCal.Text = "HF Calibration";
            // 
            // butACHFCalView
            // 
            this.butACHFCalView.Location = new System.Drawing.Point(36, 228);
            this.butACHFCalView.Name = "butACHFCalView";
            this.butACHFCalView.Size = new System.Drawing.Size(73, 23);
            this.butACHFCalView.TabIndex = 17;
            this.butACHFCalView.Text = "View...";
            this.butACHFCalView.UseVisualStyleBackColor = true;
            this.butACHFCalView.Click += new System.EventHandler(this.butACHFCalView_Click);
            // 
            // butACHFValidate
            // 
            this.butACHFValidate.Location = new System.Drawing.Point(36, 199);
            this.butACHFValidate.Name = "butACHFValidate";
            this.butACHFValidate.Size = new System.Drawing.Size(73, 23);
            this.butACHFValidate.TabIndex = 16;
            this.butACHFValidate.Text = "Validate All";
            this.butACHFValidate.UseVisualStyleBackColor = true;
            this.butACHFValidate.Click += new System.EventHandler(this.butACHFValidate_Click);
            // 
            // butACHFCalAll
            // 
            this.butACHFCalAll.Location = new System.Drawing.Point(36, 170);
            this.butACHFCalAll.Name = "butACHFCalAll";
            this.butACHFCalAll.Size = new System.Drawing.Size(75, 23);
            this.butACHFCalAll.TabIndex = 15;
            this.butACHFCalAll.Text = "Cal All";
            this.butACHFCalAll.UseVisualStyleBackColor = true;
            this.butACHFCalAll.Click += new System.EventHandler(this.butACHFCalAll_Click);
            // 
            // butACHFCal
            // 
            this.butACHFCal.Location = new System.Drawing.Point(36, 141);
            this.butACHFCal.Name = "butACHFCal";
            this.butACHFCal.Size = new System.Drawing.Size(75, 23);
            this.butACHFCal.TabIndex = 14;
            this.butACHFCal.Text = "Cal";
            this.butACHFCal.UseVisualStyleBackColor = true;
            this.butACHFCal.Click += new System.EventHandler(this.butACHFCal_Click);
            // 
            // txtACHFCalLoHi
            // 
            this.txtACHFCalLoHi.Enabled = false;
            this.txtACHFCalLoHi.Location = new System.Drawing.Point(44, 114);
            this.txtACHFCalLoHi.Name = "txtACHFCalLoHi";
            this.txtACHFCalLoHi.Size = new System.Drawing.Size(87, 20);
            this.txtACHFCalLoHi.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(7, 117);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 13);
            this.label6.TabIndex = 12;
            this.label6.Text = "Lo/Hi:";
            // 
            // txtACHFCalRange
            // 
            this.txtACHFCalRange.Location = new System.Drawing.Point(58, 90);
            this.txtACHFCalRange.Name = "txtACHFCalRange";
            this.txtACHFCalRange.Size = new System.Drawing.Size(73, 20);
            this.txtACHFCalRange.TabIndex = 11;
            this.txtACHFCalRange.Leave += new System.EventHandler(this.txtACHFCalRange_Leave);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(15, 93);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(42, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Range:";
            // 
            // txtACHFCalOffset
            // 
            this.txtACHFCalOffset.Location = new System.Drawing.Point(58, 66);
            this.txtACHFCalOffset.Name = "txtACHFCalOffset";
            this.txtACHFCalOffset.Size = new System.Drawing.Size(73, 20);
            this.txtACHFCalOffset.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(19, 70);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(38, 13);
            this.label8.TabIndex = 4;
            this.label8.Text = "Offset:";
            // 
            // txtACHFCalGain
            // 
            this.txtACHFCalGain.Location = new System.Drawing.Point(58, 42);
            this.txtACHFCalGain.Name = "txtACHFCalGain";
            this.txtACHFCalGain.Size = new System.Drawing.Size(73, 20);
            this.txtACHFCalGain.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(28, 45);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(29, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Gain";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(49, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "Channel:";
            // 
            // numACHFCalChan
            // 
            this.numACHFCalChan.Location = new System.Drawing.Point(58, 19);
            this.numACHFCalChan.Maximum = new decimal(new int[] {
            17,
            0,
            0,
            0});
            this.numACHFCalChan.Name = "numACHFCalChan";
            this.numACHFCalChan.Size = new System.Drawing.Size(45, 20);
            this.numACHFCalChan.TabIndex = 0;
            this.numACHFCalChan.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numACHFCalChan.ValueChanged += new System.EventHandler(this.numACHFCalChan_ValueChanged);
            // 
            // grpTFLFCal
            // 
            this.grpTFLFCal.Controls.Add(this.butACLFValidate);
            this.grpTFLFCal.Controls.Add(this.butACLFCalAll);
            this.grpTFLFCal.Controls.Add(this.butACLFCal);
            this.grpTFLFCal.Controls.Add(this.txtACLFCalLoHi);
            this.grpTFLFCal.Controls.Add(this.labTFLoHi);
            this.grpTFLFCal.Controls.Add(this.txtACLFCalRange);
            this.grpTFLFCal.Controls.Add(this.label2);
            this.grpTFLFCal.Controls.Add(this.txtACLFCalOffset);
            this.grpTFLFCal.Controls.Add(this.label3);
            this.grpTFLFCal.Controls.Add(this.txtACLFCalGain);
            this.grpTFLFCal.Controls.Add(this.label4);
            this.grpTFLFCal.Controls.Add(this.label5);
            this.grpTFLFCal.Controls.Add(this.numACLFCalChan);
            this.grpTFLFCal.Location = new System.Drawing.Point(15, 16);
            this.grpTFLFCal.Name = "grpTFLFCal";
            this.grpTFLFCal.Size = new System.Drawing.Size(145, 239);
            this.grpTFLFCal.TabIndex = 4;
            this.grpTFLFCal.TabStop = false;
            this.grpTFLFCal.Text = "LF Calibration";
            // 
            // butACLFValidate
            // 
            this.butACLFValidate.Location = new System.Drawing.Point(36, 199);
            this.butACLFValidate.Name = "butACLFValidate";
            this.butACLFValidate.Size = new System.Drawing.Size(73, 23);
            this.butACLFValidate.TabIndex = 16;
            this.butACLFValidate.Text = "Validate All";
            this.butACLFValidate.UseVisualStyleBackColor = true;
            this.butACLFValidate.Click += new System.EventHandler(this.butACLFValidate_Click);
            // 
            // butACLFCalAll
            // 
            this.butACLFCalAll.Location = new System.Drawing.Point(36, 170);
            this.butACLFCalAll.Name = "butACLFCalAll";
            this.butACLFCalAll.Size = new System.Drawing.Size(75, 23);
            this.butACLFCalAll.TabIndex = 15;
            this.butACLFCalAll.Text = "Cal All";
            this.butACLFCalAll.UseVisualStyleBackColor = true;
            this.butACLFCalAll.Click += new System.EventHandler(this.butACLFCalAll_Click);
            // 
            // butACLFCal
            // 
            this.butACLFCal.Location = new System.Drawing.Point(36, 141);
            this.butACLFCal.Name = "butACLFCal";
            this.butACLFCal.Size = new System.Drawing.Size(75, 23);
            this.butACLFCal.TabIndex = 14;
            this.butACLFCal.Text = "Cal";
            this.butACLFCal.UseVisualStyleBackColor = true;
            this.butACLFCal.Click += new System.EventHandler(this.butACLFCal_Click);
            // 
            // txtACLFCalLoHi
            // 
            this.txtACLFCalLoHi.Enabled = false;
            this.txtACLFCalLoHi.Location = new System.Drawing.Point(44, 114);
            this.txtACLFCalLoHi.Name = "txtACLFCalLoHi";
            this.txtACLFCalLoHi.Size = new System.Drawing.Size(87, 20);
            this.txtACLFCalLoHi.TabIndex = 13;
            // 
            // labTFLoHi
            // 
            this.labTFLoHi.AutoSize = true;
            this.labTFLoHi.Location = new System.Drawing.Point(7, 117);
            this.labTFLoHi.Name = "labTFLoHi";
            this.labTFLoHi.Size = new System.Drawing.Size(37, 13);
            this.labTFLoHi.TabIndex = 12;
            this.labTFLoHi.Text = "Lo/Hi:";
            // 
            // txtACLFCalRange
            // 
            this.txtACLFCalRange.Location = new System.Drawing.Point(58, 90);
            this.txtACLFCalRange.Name = "txtACLFCalRange";
            this.txtACLFCalRange.Size = new System.Drawing.Size(73, 20);
            this.txtACLFCalRange.TabIndex = 11;
            this.txtACLFCalRange.Leave += new System.EventHandler(this.txtACLFCalRange_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Range:";
            // 
            // txtACLFCalOffset
            // 
            this.txtACLFCalOffset.Location = new System.Drawing.Point(58, 66);
            this.txtACLFCalOffset.Name = "txtACLFCalOffset";
            this.txtACLFCalOffset.Size = new System.Drawing.Size(73, 20);
            this.txtACLFCalOffset.TabIndex = 5;
            this.txtACLFCalOffset.Leave += new System.EventHandler(this.txtACLFCalOffset_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(19, 70);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Offset:";
            // 
            // txtACLFCalGain
            // 
            this.txtACLFCalGain.Location = new System.Drawing.Point(58, 42);
            this.txtACLFCalGain.Name = "txtACLFCalGain";
            this.txtACLFCalGain.Size = new System.Drawing.Size(73, 20);
            this.txtACLFCalGain.TabIndex = 3;
            this.txtACLFCalGain.Leave += new System.EventHandler(this.txtACLFCalGain_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(28, 45);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(29, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Gain";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(8, 22);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(49, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "Channel:";
            // 
            // numACLFCalChan
            // 
            this.numACLFCalChan.Location = new System.Drawing.Point(58, 19);
            this.numACLFCalChan.Maximum = new decimal(new int[] {
            17,
            0,
            0,
            0});
            this.numACLFCalChan.Name = "numACLFCalChan";
            this.numACLFCalChan.Size = new System.Drawing.Size(45, 20);
            this.numACLFCalChan.TabIndex = 0;
            this.numACLFCalChan.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numACLFCalChan.ValueChanged += new System.EventHandler(this.numACLFCalChan_ValueChanged);
            // 
            // butACFetchCert
            // 
            this.butACFetchCert.Location = new System.Drawing.Point(347, 179);
            this.butACFetchCert.Name = "butACFetchCert";
            this.butACFetchCert.Size = new System.Drawing.Size(75, 46);
            this.butACFetchCert.TabIndex = 3;
            this.butACFetchCert.Text = "Fetch\r\nCert.";
            this.butACFetchCert.UseVisualStyleBackColor = true;
            this.butACFetchCert.Click += new System.EventHandler(this.butACFetchCert_Click);
            // 
            // butACExportCal
            // 
            this.butACExportCal.Location = new System.Drawing.Point(347, 116);
            this.butACExportCal.Name = "butACExportCal";
            this.butACExportCal.Size = new System.Drawing.Size(75, 46);
            this.butACExportCal.TabIndex = 2;
            this.butACExportCal.Text = "Export\r\nCalibration";
            this.butACExportCal.UseVisualStyleBackColor = true;
            this.butACExportCal.Click += new System.EventHandler(this.butACExportCal_Click);
            // 
            // butACStoreCal
            // 
            this.butACStoreCal.Location = new System.Drawing.Point(347, 53);
            this.butACStoreCal.Name = "butACStoreCal";
            this.butACStoreCal.Size = new System.Drawing.Size(75, 46);
            this.butACStoreCal.TabIndex = 1;
            this.butACStoreCal.Text = "Store\r\nCalibration";
            this.butACStoreCal.UseVisualStyleBackColor = true;
            this.butACStoreCal.Click += new System.EventHandler(this.butACStoreCal_Click);
            // 
            // grpFixture
            // 
            this.grpFixture.Controls.Add(this.butACConnect);
            this.grpFixture.Controls.Add(this.txtACIP);
            this.grpFixture.Location = new System.Drawing.Point(436, 204);
            this.grpFixture.Name = "grpFixture";
            this.grpFixture.Size = new System.Drawing.Size(123, 83);
            this.grpFixture.TabIndex = 0;
            this.grpFixture.TabStop = false;
            this.grpFixture.Text = "Test Fixture";
            this.grpFixture.Visible = false;
            // 
            // butACConnect
            // 
            this.butACConnect.Location = new System.Drawing.Point(24, 47);
            this.butACConnect.Name = "butACConnect";
            this.butACConnect.Size = new System.Drawing.Size(75, 23);
            this.butACConnect.TabIndex = 1;
            this.butACConnect.Text = "Connect";
            this.butACConnect.UseVisualStyleBackColor = true;
            this.butACConnect.Click += new System.EventHandler(this.butACConnect_Click);
            // 
            // txtACIP
            // 
            this.txtACIP.Location = new System.Drawing.Point(9, 21);
            this.txtACIP.Name = "txtACIP";
            this.txtACIP.Size = new System.Drawing.Size(100, 20);
            this.txtACIP.TabIndex = 0;
            // 
            // tabCommTest
            // 
            this.tabCommTest.Controls.Add(this.butCancelTest);
            this.tabCommTest.Controls.Add(this.prgCommTest);
            this.tabCommTest.Controls.Add(this.groupBox1);
            this.tabCommTest.Controls.Add(this.grpMonTest);
            this.tabCommTest.Controls.Add(this.txtReps);
            this.tabCommTest.Controls.Add(this.labRepititions);
            this.tabCommTest.Controls.Add(this.txtBlockSize);
            this.tabCommTest.Controls.Add(this.labBlockSize);
            this.tabCommTest.Location = new System.Drawing.Point(4, 22);
            this.tabCommTest.Name = "tabCommTest";
            this.tabCommTest.Padding = new System.Windows.Forms.Padding(3);
            this.tabCommTest.Size = new System.Drawing.Size(497, 295);
            this.tabCommTest.TabIndex = 2;
            this.tabCommTest.Text = "Comm Test";
            this.tabCommTest.UseVisualStyleBackColor = true;
            // 
            // butCancelTest
            // 
            this.butCancelTest.Location = new System.Drawing.Point(255, 249);
            this.butCancelTest.Name = "butCancelTest";
            this.butCancelTest.Size = new System.Drawing.Size(75, 23);
            this.butCancelTest.TabIndex = 7;
            this.butCancelTest.Text = "Cancel";
            this.butCancelTest.UseVisualStyleBackColor = true;
            this.butCancelTest.Click += new System.EventHandler(this.butCancelTest_Click);
            // 
            // prgCommTest
            // 
            this.prgCommTest.Location = new System.Drawing.Point(17, 205);
            this.prgCommTest.Name = "prgCommTest";
            this.prgCommTest.Size = new System.Drawing.Size(464, 30);
            this.prgCommTest.TabIndex = 6;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.butDSPCountTest);
            this.groupBox1.Location = new System.Drawing.Point(162, 110);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(106, 80);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "DSP:";
            // 
            // butDSPCountTest
            // 
            this.butDSPCountTest.Location = new System.Drawing.Point(15, 19);
            this.butDSPCountTest.Name = "butDSPCountTest";
            this.butDSPCountTest.Size = new System.Drawing.Size(75, 23);
            this.butDSPCountTest.TabIndex = 0;
            this.butDSPCountTest.Text = "Count Test";
            this.butDSPCountTest.UseVisualStyleBackColor = true;
            this.butDSPCountTest.Click += new System.EventHandler(this.butDSPCountTest_Click);
            // 
            // grpMonTest
            // 
            this.grpMonTest.Controls.Add(this.butMonCountTest);
            this.grpMonTest.Location = new System.Drawing.Point(35, 110);
            this.grpMonTest.Name = "grpMonTest";
            this.grpMonTest.Size = new System.Drawing.Size(106, 80);
            this.grpMonTest.TabIndex = 4;
            this.grpMonTest.TabStop = false;
            this.grpMonTest.Text = "Mon:";
            // 
            // butMonCountTest
            // 
            this.butMonCountTest.Location = new System.Drawing.Point(15, 19);
            this.butMonCountTest.Name = "butMonCountTest";
            this.butMonCountTest.Size = new System.Drawing.Size(75, 23);
            this.butMonCountTest.TabIndex = 0;
            this.butMonCountTest.Text = "Count Test";
            this.butMonCountTest.UseVisualStyleBackColor = true;
            this.butMonCountTest.Click += new System.EventHandler(this.butMonCountTest_Click);
            // 
            // txtReps
            // 
            this.txtReps.Location = new System.Drawing.Point(99, 67);
            this.txtReps.Name = "txtReps";
            this.txtReps.Size = new System.Drawing.Size(67, 20);
            this.txtReps.TabIndex = 3;
            // 
            // labRepititions
            // 
            this.labRepititions.AutoSize = true;
            this.labRepititions.Location = new System.Drawing.Point(35, 71);
            this.labRepititions.Name = "labRepititions";
            this.labRepititions.Size = new System.Drawing.Size(63, 13);
            this.labRepititions.TabIndex = 2;
            this.labRepititions.Text = "Repetitions:";
            // 
            // txtBlockSize
            // 
            this.txtBlockSize.Location = new System.Drawing.Point(99, 41);
            this.txtBlockSize.Name = "txtBlockSize";
            this.txtBlockSize.Size = new System.Drawing.Size(67, 20);
            this.txtBlockSize.TabIndex = 1;
            // 
            // labBlockSize
            // 
            this.labBlockSize.AutoSize = true;
            this.labBlockSize.Location = new System.Drawing.Point(38, 44);
            this.labBlockSize.Name = "labBlockSize";
            this.labBlockSize.Size = new System.Drawing.Size(60, 13);
            this.labBlockSize.TabIndex = 0;
            this.labBlockSize.Text = "Block Size:";
            // 
            // tabClockTest
            // 
            this.tabClockTest.Controls.Add(this.G61Charger);
            this.tabClockTest.Controls.Add(this.grpG6ClockTest);
            this.tabClockTest.Controls.Add(this.groupBox2);
            this.tabClockTest.Controls.Add(this.grpClockTest);
            this.tabClockTest.Location = new System.Drawing.Point(4, 22);
            this.tabClockTest.Name = "tabClockTest";
            this.tabClockTest.Padding = new System.Windows.Forms.Padding(3);
            this.tabClockTest.Size = new System.Drawing.Size(497, 295);
            this.tabClockTest.TabIndex = 5;
            this.tabClockTest.Text = "Clock Test";
            this.tabClockTest.UseVisualStyleBackColor = true;
            // 
            // G61Charger
            // 
            this.G61Charger.Controls.Add(this.butG61StartStopCharge);
            this.G61Charger.Controls.Add(this.butG61ChargeSet);
            this.G61Charger.Controls.Add(this.butG61ChargeGet);
            this.G61Charger.Controls.Add(this.txtChargeTime);
            this.G61Charger.Controls.Add(this.edG61ChargeTime);
            this.G61Charger.Location = new System.Drawing.Point(199, 131);
            this.G61Charger.Name = "G61Charger";
            this.G61Charger.Size = new System.Drawing.Size(171, 108);
            this.G61Charger.TabIndex = 4;
            this.G61Charger.TabStop = false;
            this.G61Charger.Text = "G61 Charger";
            // 
            // butG61StartStopCharge
            // 
            this.butG61StartStopCharge.Location = new System.Drawing.Point(38, 72);
            this.butG61StartStopCharge.Name = "butG61StartStopCharge";
            this.butG61StartStopCharge.Size = new System.Drawing.Size(75, 23);
            this.butG61StartStopCharge.TabIndex = 9;
            this.butG61StartStopCharge.Text = "Start/Stop";
            this.butG61StartStopCharge.UseVisualStyleBackColor = true;
            this.butG61StartStopCharge.Click += new System.EventHandler(this.butG61StartStopCharge_Click);
            // 
            // butG61ChargeSet
            // 
            this.butG61ChargeSet.Location = new System.Drawing.Point(99, 43);
            this.butG61ChargeSet.Name = "butG61ChargeSet";
            this.butG61ChargeSet.Size = new System.Drawing.Size(36, 23);
            this.butG61ChargeSet.TabIndex = 8;
            this.butG61ChargeSet.Text = "Set";
            this.butG61ChargeSet.UseVisualStyleBackColor = true;
            this.butG61ChargeSet.Click += new System.EventHandler(this.butG61ChargeSet_Click);
            // 
            // butG61ChargeGet
            // 
            this.butG61ChargeGet.Location = new System.Drawing.Point(99, 15);
            this.butG61ChargeGet.Name = "butG61ChargeGet";
            this.butG61ChargeGet.Size = new System.Drawing.Size(36, 23);
            this.butG61ChargeGet.TabIndex = 7;
            this.butG61ChargeGet.Text = "Get";
            this.butG61ChargeGet.UseVisualStyleBackColor = true;
            this.butG61ChargeGet.Click += new System.EventHandler(this.butG61ChargeGet_Click);
            // 
            // txtChargeTime
            // 
            this.txtChargeTime.AutoSize = true;
            this.txtChargeTime.Location = new System.Drawing.Point(12, 20);
            this.txtChargeTime.Name = "txtChargeTime";
            this.txtChargeTime.Size = new System.Drawing.Size(67, 13);
            this.txtChargeTime.TabIndex = 6;
            this.txtChargeTime.Text = "Charge Time";
            // 
            // edG61ChargeTime
            // 
            this.edG61ChargeTime.Location = new System.Drawing.Point(12, 43);
            this.edG61ChargeTime.Name = "edG61ChargeTime";
            this.edG61ChargeTime.Size = new System.Drawing.Size(65, 20);
            this.edG61ChargeTime.TabIndex = 4;
            // 
            // grpG6ClockTest
            // 
            this.grpG6ClockTest.Controls.Add(this.labNTPDailyCorr);
            this.grpG6ClockTest.Controls.Add(this.butSaveClockAdj);
            this.grpG6ClockTest.Controls.Add(this.butGetClockAdj);
            this.grpG6ClockTest.Location = new System.Drawing.Point(199, 11);
            this.grpG6ClockTest.Name = "grpG6ClockTest";
            this.grpG6ClockTest.Size = new System.Drawing.Size(171, 108);
            this.grpG6ClockTest.TabIndex = 2;
            this.grpG6ClockTest.TabStop = false;
            this.grpG6ClockTest.Text = "Clock Test";
            // 
            // labNTPDailyCorr
            // 
            this.labNTPDailyCorr.AutoSize = true;
            this.labNTPDailyCorr.Location = new System.Drawing.Point(98, 24);
            this.labNTPDailyCorr.Name = "labNTPDailyCorr";
            this.labNTPDailyCorr.Size = new System.Drawing.Size(49, 13);
            this.labNTPDailyCorr.TabIndex = 3;
            this.labNTPDailyCorr.Text = "DailyCorr";
            // 
            // butSaveClockAdj
            // 
            this.butSaveClockAdj.Location = new System.Drawing.Point(17, 59);
            this.butSaveClockAdj.Name = "butSaveClockAdj";
            this.butSaveClockAdj.Size = new System.Drawing.Size(75, 23);
            this.butSaveClockAdj.TabIndex = 2;
            this.butSaveClockAdj.Text = "Save Adj";
            this.butSaveClockAdj.UseVisualStyleBackColor = true;
            this.butSaveClockAdj.Click += new System.EventHandler(this.butSaveClockAdj_Click);
            // 
            // butGetClockAdj
            // 
            this.butGetClockAdj.Location = new System.Drawing.Point(17, 19);
            this.butGetClockAdj.Name = "butGetClockAdj";
            this.butGetClockAdj.Size = new System.Drawing.Size(75, 23);
            this.butGetClockAdj.TabIndex = 1;
            this.butGetClockAdj.Text = "Get Adj";
            this.butGetClockAdj.UseVisualStyleBackColor = true;
            this.butGetClockAdj.Click += new System.EventHandler(this.butGetClockCorr_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labClockDiff);
            this.groupBox2.Controls.Add(this.butGetClockDiff);
            this.groupBox2.Location = new System.Drawing.Point(9, 131);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(170, 88);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Clock Diff";
            // 
            // labClockDiff
            // 
            this.labClockDiff.AutoSize = true;
            this.labClockDiff.Location = new System.Drawing.Point(70, 58);
            this.labClockDiff.Name = "labClockDiff";
            this.labClockDiff.Size = new System.Drawing.Size(41, 13);
            this.labClockDiff.TabIndex = 1;
            this.labClockDiff.Text = "label19";
            // 
            // butGetClockDiff
            // 
            this.butGetClockDiff.Location = new System.Drawing.Point(53, 22);
            this.butGetClockDiff.Name = "butGetClockDiff";
            this.butGetClockDiff.Size = new System.Drawing.Size(75, 23);
            this.butGetClockDiff.TabIndex = 0;
            this.butGetClockDiff.Text = "Get";
            this.butGetClockDiff.UseVisualStyleBackColor = true;
            this.butGetClockDiff.Click += new System.EventHandler(this.butGetClockDiff_Click);
            // 
            // grpClockTest
            // 
            this.grpClockTest.Controls.Add(this.chkCorrectClock);
            this.grpClockTest.Controls.Add(this.labHours);
            this.grpClockTest.Controls.Add(this.labDuration);
            this.grpClockTest.Controls.Add(this.edClockTestDuration);
            this.grpClockTest.Controls.Add(this.butStartClockTest);
            this.grpClockTest.Location = new System.Drawing.Point(9, 11);
            this.grpClockTest.Name = "grpClockTest";
            this.grpClockTest.Size = new System.Drawing.Size(171, 108);
            this.grpClockTest.TabIndex = 0;
            this.grpClockTest.TabStop = false;
            this.grpClockTest.Text = "Clock Test";
            // 
            // chkCorrectClock
            // 
            this.chkCorrectClock.AutoSize = true;
            this.chkCorrectClock.Location = new System.Drawing.Point(16, 50);
            this.chkCorrectClock.Name = "chkCorrectClock";
            this.chkCorrectClock.Size = new System.Drawing.Size(90, 17);
            this.chkCorrectClock.TabIndex = 4;
            this.chkCorrectClock.Text = "Correct Clock";
            this.chkCorrectClock.UseVisualStyleBackColor = true;
            // 
            // labHours
            // 
            this.labHours.AutoSize = true;
            this.labHours.Location = new System.Drawing.Point(131, 25);
            this.labHours.Name = "labHours";
            this.labHours.Size = new System.Drawing.Size(35, 13);
            this.labHours.TabIndex = 3;
            this.labHours.Text = "Hours";
            // 
            // labDuration
            // 
            this.labDuration.AutoSize = true;
            this.labDuration.Location = new System.Drawing.Point(13, 25);
            this.labDuration.Name = "labDuration";
            this.labDuration.Size = new System.Drawing.Size(50, 13);
            this.labDuration.TabIndex = 2;
            this.labDuration.Text = "Duration:";
            // 
            // edClockTestDuration
            // 
            this.edClockTestDuration.Location = new System.Drawing.Point(64, 22);
            this.edClockTestDuration.Name = "edClockTestDuration";
            this.edClockTestDuration.Size = new System.Drawing.Size(65, 20);
            this.edClockTestDuration.TabIndex = 1;
            // 
            // butStartClockTest
            // 
            this.butStartClockTest.Location = new System.Drawing.Point(57, 75);
            this.butStartClockTest.Name = "butStartClockTest";
            this.butStartClockTest.Size = new System.Drawing.Size(75, 23);
            this.butStartClockTest.TabIndex = 0;
            this.butStartClockTest.Text = "Start";
            this.butStartClockTest.UseVisualStyleBackColor = true;
            this.butStartClockTest.Click += new System.EventHandler(this.butStartClockTest_Click);
            // 
            // tabDebug
            // 
            this.tabDebug.Controls.Add(this.butDSPFault);
            this.tabDebug.Controls.Add(this.butTest3);
            this.tabDebug.Controls.Add(this.butTest2);
            this.tabDebug.Controls.Add(this.butTest1);
            this.tabDebug.Controls.Add(this.gridTempProbes);
            this.tabDebug.Controls.Add(this.butTest);
            this.tabDebug.Controls.Add(this.butSendDebug);
            this.tabDebug.Controls.Add(this.labDebug5);
            this.tabDebug.Controls.Add(this.txtDebug5);
            this.tabDebug.Controls.Add(this.labDebug4);
            this.tabDebug.Controls.Add(this.txtDebug4);
            this.tabDebug.Controls.Add(this.labDebug3);
            this.tabDebug.Controls.Add(this.txtDebug3);
            this.tabDebug.Controls.Add(this.labDebug2);
            this.tabDebug.Controls.Add(this.txtDebug2);
            this.tabDebug.Controls.Add(this.labDebug1);
            this.tabDebug.Controls.Add(this.txtDebug1);
            this.tabDebug.Location = new System.Drawing.Point(4, 22);
            this.tabDebug.Name = "tabDebug";
            this.tabDebug.Padding = new System.Windows.Forms.Padding(3);
            this.tabDebug.Size = new System.Drawing.Size(497, 295);
            this.tabDebug.TabIndex = 6;
            this.tabDebug.Text = "Debug";
            this.tabDebug.UseVisualStyleBackColor = true;
            // 
            // butDSPFault
            // 
            this.butDSPFault.Location = new System.Drawing.Point(262, 250);
            this.butDSPFault.Name = "butDSPFault";
            this.butDSPFault.Size = new System.Drawing.Size(75, 23);
            this.butDSPFault.TabIndex = 19;
            this.butDSPFault.Text = "DSP Fault";
            this.butDSPFault.UseVisualStyleBackColor = true;
            this.butDSPFault.Click += new System.EventHandler(this.butDSPFault_Click);
            // 
            // butTest3
            // 
            this.butTest3.Location = new System.Drawing.Point(357, 30);
            this.butTest3.Name = "butTest3";
            this.butTest3.Size = new System.Drawing.Size(75, 23);
            this.butTest3.TabIndex = 18;
            this.butTest3.Text = "Test 3";
            this.butTest3.UseVisualStyleBackColor = true;
            this.butTest3.Click += new System.EventHandler(this.butTest3_Click);
            // 
            // butTest2
            // 
            this.butTest2.Location = new System.Drawing.Point(263, 30);
            this.butTest2.Name = "butTest2";
            this.butTest2.Size = new System.Drawing.Size(75, 23);
            this.butTest2.TabIndex = 17;
            this.butTest2.Text = "Test 2";
            this.butTest2.UseVisualStyleBackColor = true;
            this.butTest2.Click += new System.EventHandler(this.butTest2_Click);
            // 
            // butTest1
            // 
            this.butTest1.Location = new System.Drawing.Point(165, 30);
            this.butTest1.Name = "butTest1";
            this.butTest1.Size = new System.Drawing.Size(75, 23);
            this.butTest1.TabIndex = 16;
            this.butTest1.Text = "Test 1";
            this.butTest1.UseVisualStyleBackColor = true;
            this.butTest1.Click += new System.EventHandler(this.butTest1_Click);
            // 
            // gridTempProbes
            // 
            this.gridTempProbes.ColumnInfo = "10,1,0,0,0,95,Columns:1{Style:\"DataType:System.String;TextAlign:LeftCenter;\";Style" +
    "Fixed:\"TextAlign:LeftCenter;\";}\t";
            this.gridTempProbes.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridTempProbes.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)(119));
            this.gridTempProbes.Location = new System.Drawing.Point(147, 107);
            this.gridTempProbes.Name = "gridTempProbes";
            this.gridTempProbes.Rows.DefaultSize = 19;
            this.gridTempProbes.Size = new System.Drawing.Size(331, 120);
            this.gridTempProbes.TabIndex = 15;
            this.gridTempProbes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridTempProbes_AfterEdit);
            this.gridTempProbes.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridTempProbes_OwnerDrawCell);
            // 
            // butTest
            // 
            this.butTest.Location = new System.Drawing.Point(30, 204);
            this.butTest.Name = "butTest";
            this.butTest.Size = new System.Drawing.Size(75, 23);
            this.butTest.TabIndex = 14;
            this.butTest.Text = "Test";
            this.butTest.UseVisualStyleBackColor = true;
            this.butTest.Click += new System.EventHandler(this.butTest_Click);
            // 
            // butSendDebug
            // 
            this.butSendDebug.Location = new System.Drawing.Point(30, 167);
            this.butSendDebug.Name = "butSendDebug";
            this.butSendDebug.Size = new System.Drawing.Size(75, 23);
            this.butSendDebug.TabIndex = 13;
            this.butSendDebug.Text = "Send";
            this.butSendDebug.UseVisualStyleBackColor = true;
            this.butSendDebug.Click += new System.EventHandler(this.butSendDebug_Click);
            // 
            // labDebug5
            // 
            this.labDebug5.AutoSize = true;
            this.labDebug5.Location = new System.Drawing.Point(8, 144);
            this.labDebug5.Name = "labDebug5";
            this.labDebug5.Size = new System.Drawing.Size(51, 13);
            this.labDebug5.TabIndex = 12;
            this.labDebug5.Text = "Debug 5:";
            // 
            // txtDebug5
            // 
            this.txtDebug5.Location = new System.Drawing.Point(59, 141);
            this.txtDebug5.Name = "txtDebug5";
            this.txtDebug5.Size = new System.Drawing.Size(65, 20);
            this.txtDebug5.TabIndex = 11;
            // 
            // labDebug4
            // 
            this.labDebug4.AutoSize = true;
            this.labDebug4.Location = new System.Drawing.Point(8, 118);
            this.labDebug4.Name = "labDebug4";
            this.labDebug4.Size = new System.Drawing.Size(51, 13);
            this.labDebug4.TabIndex = 10;
            this.labDebug4.Text = "Debug 4:";
            // 
            // txtDebug4
            // 
            this.txtDebug4.Location = new System.Drawing.Point(59, 115);
            this.txtDebug4.Name = "txtDebug4";
            this.txtDebug4.Size = new System.Drawing.Size(65, 20);
            this.txtDebug4.TabIndex = 9;
            // 
            // labDebug3
            // 
            this.labDebug3.AutoSize = true;
            this.labDebug3.Location = new System.Drawing.Point(8, 92);
            this.labDebug3.Name = "labDebug3";
            this.labDebug3.Size = new System.Drawing.Size(51, 13);
            this.labDebug3.TabIndex = 8;
            this.labDebug3.Text = "Debug 3:";
            // 
            // txtDebug3
            // 
            this.txtDebug3.Location = new System.Drawing.Point(59, 89);
            this.txtDebug3.Name = "txtDebug3";
            this.txtDebug3.Size = new System.Drawing.Size(65, 20);
            this.txtDebug3.TabIndex = 7;
            // 
            // labDebug2
            // 
            this.labDebug2.AutoSize = true;
            this.labDebug2.Location = new System.Drawing.Point(8, 66);
            this.labDebug2.Name = "labDebug2";
            this.labDebug2.Size = new System.Drawing.Size(51, 13);
            this.labDebug2.TabIndex = 6;
            this.labDebug2.Text = "Debug 2:";
            // 
            // txtDebug2
            // 
            this.txtDebug2.Location = new System.Drawing.Point(59, 63);
            this.txtDebug2.Name = "txtDebug2";
            this.txtDebug2.Size = new System.Drawing.Size(65, 20);
            this.txtDebug2.TabIndex = 5;
            // 
            // labDebug1
            // 
            this.labDebug1.AutoSize = true;
            this.labDebug1.Location = new System.Drawing.Point(8, 40);
            this.labDebug1.Name = "labDebug1";
            this.labDebug1.Size = new System.Drawing.Size(51, 13);
            this.labDebug1.TabIndex = 4;
            this.labDebug1.Text = "Debug 1:";
            // 
            // txtDebug1
            // 
            this.txtDebug1.Location = new System.Drawing.Point(59, 37);
            this.txtDebug1.Name = "txtDebug1";
            this.txtDebug1.Size = new System.Drawing.Size(65, 20);
            this.txtDebug1.TabIndex = 3;
            // 
            // tabRaid
            // 
            this.tabRaid.Controls.Add(this.labG6RaidTimeRemVal);
            this.tabRaid.Controls.Add(this.labG6RaidProgressVal);
            this.tabRaid.Controls.Add(this.labG6RaidStateVal);
            this.tabRaid.Controls.Add(this.butG6RaidRepair);
            this.tabRaid.Controls.Add(this.labG6RaidTimeRem);
            this.tabRaid.Controls.Add(this.labG6RaidProgress);
            this.tabRaid.Controls.Add(this.labG6RaidState);
            this.tabRaid.Location = new System.Drawing.Point(4, 22);
            this.tabRaid.Name = "tabRaid";
            this.tabRaid.Padding = new System.Windows.Forms.Padding(3);
            this.tabRaid.Size = new System.Drawing.Size(497, 295);
            this.tabRaid.TabIndex = 7;
            this.tabRaid.Text = "RAID";
            this.tabRaid.UseVisualStyleBackColor = true;
            // 
            // labG6RaidTimeRemVal
            // 
            this.labG6RaidTimeRemVal.AutoSize = true;
            this.labG6RaidTimeRemVal.Location = new System.Drawing.Point(157, 91);
            this.labG6RaidTimeRemVal.Name = "labG6RaidTimeRemVal";
            this.labG6RaidTimeRemVal.Size = new System.Drawing.Size(25, 13);
            this.labG6RaidTimeRemVal.TabIndex = 14;
            this.labG6RaidTimeRemVal.Text = "___";
            // 
            // labG6RaidProgressVal
            // 
            this.labG6RaidProgressVal.AutoSize = true;
            this.labG6RaidProgressVal.Location = new System.Drawing.Point(157, 70);
            this.labG6RaidProgressVal.Name = "labG6RaidProgressVal";
            this.labG6RaidProgressVal.Size = new System.Drawing.Size(25, 13);
            this.labG6RaidProgressVal.TabIndex = 13;
            this.labG6RaidProgressVal.Text = "___";
            // 
            // labG6RaidStateVal
            // 
            this.labG6RaidStateVal.AutoSize = true;
            this.labG6RaidStateVal.Location = new System.Drawing.Point(157, 49);
            this.labG6RaidStateVal.Name = "labG6RaidStateVal";
            this.labG6RaidStateVal.Size = new System.Drawing.Size(25, 13);
            this.labG6RaidStateVal.TabIndex = 12;
            this.labG6RaidStateVal.Text = "___";
            // 
            // butG6RaidRepair
            // 
            this.butG6RaidRepair.Location = new System.Drawing.Point(139, 138);
            this.butG6RaidRepair.Name = "butG6RaidRepair";
            this.butG6RaidRepair.Size = new System.Drawing.Size(75, 23);
            this.butG6RaidRepair.TabIndex = 11;
            this.butG6RaidRepair.Text = "Repair";
            this.butG6RaidRepair.UseVisualStyleBackColor = true;
            this.butG6RaidRepair.Click += new System.EventHandler(this.butG6RaidRepair_Click);
            // 
            // labG6RaidTimeRem
            // 
            this.labG6RaidTimeRem.AutoSize = true;
            this.labG6RaidTimeRem.Location = new System.Drawing.Point(118, 91);
            this.labG6RaidTimeRem.Name = "labG6RaidTimeRem";
            this.labG6RaidTimeRem.Size = new System.Drawing.Size(33, 13);
            this.labG6RaidTimeRem.TabIndex = 10;
            this.labG6RaidTimeRem.Text = "Time:";
            // 
            // labG6RaidProgress
            // 
            this.labG6RaidProgress.AutoSize = true;
            this.labG6RaidProgress.Location = new System.Drawing.Point(100, 70);
            this.labG6RaidProgress.Name = "labG6RaidProgress";
            this.labG6RaidProgress.Size = new System.Drawing.Size(51, 13);
            this.labG6RaidProgress.TabIndex = 8;
            this.labG6RaidProgress.Text = "Progress:";
            // 
            // labG6RaidState
            // 
            this.labG6RaidState.AutoSize = true;
            this.labG6RaidState.Location = new System.Drawing.Point(116, 49);
            this.labG6RaidState.Name = "labG6RaidState";
            this.labG6RaidState.Size = new System.Drawing.Size(35, 13);
            this.labG6RaidState.TabIndex = 6;
            this.labG6RaidState.Text = "State:";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(428, 390);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 19;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // RxSetupDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(520, 425);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tabRxSetup);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RxSetupDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Rx Setup";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RxSetupDialog_FormClosing);
            this.tabRxSetup.ResumeLayout(false);
            this.tabSoftware.ResumeLayout(false);
            this.grpUpdateSoftware.ResumeLayout(false);
            this.grpDSP.ResumeLayout(false);
            this.grpDSP.PerformLayout();
            this.grpFPGA.ResumeLayout(false);
            this.grpFPGA.PerformLayout();
            this.grpVersions.ResumeLayout(false);
            this.grpVersions.PerformLayout();
            this.tabConfig.ResumeLayout(false);
            this.grpSysConfig.ResumeLayout(false);
            this.grpSysConfig.PerformLayout();
            this.grpMonSysLog.ResumeLayout(false);
            this.grpMonSysLog.PerformLayout();
            this.grpDSPSysLog.ResumeLayout(false);
            this.grpDSPSysLog.PerformLayout();
            this.grpSysFaultLog.ResumeLayout(false);
            this.grpSysFaultLog.PerformLayout();
            this.tabADTest.ResumeLayout(false);
            this.grpCalTests.ResumeLayout(false);
            this.grpHFCal.ResumeLayout(false);
            this.grpHFCal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numHFCalChan)).EndInit();
            this.grpLFCal.ResumeLayout(false);
            this.grpLFCal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numLFCalChan)).EndInit();
            this.grpReadADs.ResumeLayout(false);
            this.grpReadADs.PerformLayout();
            this.tabAutoCal.ResumeLayout(false);
            this.grpTFHFCal.ResumeLayout(false);
            this.grpTFHFCal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numACHFCalChan)).EndInit();
            this.grpTFLFCal.ResumeLayout(false);
            this.grpTFLFCal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numACLFCalChan)).EndInit();
            this.grpFixture.ResumeLayout(false);
            this.grpFixture.PerformLayout();
            this.tabCommTest.ResumeLayout(false);
            this.tabCommTest.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.grpMonTest.ResumeLayout(false);
            this.tabClockTest.ResumeLayout(false);
            this.G61Charger.ResumeLayout(false);
            this.G61Charger.PerformLayout();
            this.grpG6ClockTest.ResumeLayout(false);
            this.grpG6ClockTest.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.grpClockTest.ResumeLayout(false);
            this.grpClockTest.PerformLayout();
            this.tabDebug.ResumeLayout(false);
            this.tabDebug.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridTempProbes)).EndInit();
            this.tabRaid.ResumeLayout(false);
            this.tabRaid.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
