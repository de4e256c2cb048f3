using C1.Win.C1Chart;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AlveLix
{
    public partial class Snapshot : Form
    {
        /// <summary>
        /// Builds the form's controls; SuspendLayout/BeginInit calls must stay paired with matching
        /// resume and EndInit calls at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Snapshot));
            groupBox1 = new GroupBox();
            chkChan11 = new CheckBox();
            chkZSequence = new CheckBox();
            chkGCurrentInv = new CheckBox();
            chkNCurrentInv = new CheckBox();
            chkL3CurrentInv = new CheckBox();
            chkL2CurrentInv = new CheckBox();
            chkL1CurrentInv = new CheckBox();
            label4 = new Label();
            chkGCurrent = new CheckBox();
            chkNCurrent = new CheckBox();
            chkL3Current = new CheckBox();
            chkL2Current = new CheckBox();
            chkL1Current = new CheckBox();
            chkChan10 = new CheckBox();
            chkChan9 = new CheckBox();
            chkChan8 = new CheckBox();
            chkChan7 = new CheckBox();
            chkChan6 = new CheckBox();
            chkChan5 = new CheckBox();
            chkChan4 = new CheckBox();
            chkChan3 = new CheckBox();
            chkChan2 = new CheckBox();
            chkChan1 = new CheckBox();
            label3 = new Label();
            label2 = new Label();
            c1Chart1 = new C1Chart();
            label1 = new Label();
            butZoomForward = new Button();
            butZoomBack = new Button();
            butHarmonics = new Button();
            butResetZoom = new Button();
            butSnapshot = new Button();
            butContinuous = new Button();
            grpSnapshot = new GroupBox();
            chkDisplayFN = new CheckBox();
            butStoreSnapshot = new Button();
            label5 = new Label();
            txtFieldNote = new TextBox();
            grpInfo = new GroupBox();
            txtTotalPF = new Label();
            txtCFI3 = new Label();
            txtCFI2 = new Label();
            txtCFI1 = new Label();
            labCFI = new Label();
            txtCFV3 = new Label();
            txtCFV2 = new Label();
            txtCFV1 = new Label();
            labCFV = new Label();
            labTotalPower = new Label();
            labL3Power = new Label();
            labL2Power = new Label();
            labL1Power = new Label();
            txtTotalKVAR = new Label();
            txtTotalKW = new Label();
            txtTotalKVA = new Label();
            labL3 = new Label();
            labL2 = new Label();
            labL1 = new Label();
            txtPF3 = new Label();
            txtKVAR3 = new Label();
            txtKW3 = new Label();
            txtKVA3 = new Label();
            txtRMSI3 = new Label();
            txtRMSV3 = new Label();
            txtPF2 = new Label();
            txtKVAR2 = new Label();
            txtKW2 = new Label();
            txtKVA2 = new Label();
            txtRMSI2 = new Label();
            txtRMSV2 = new Label();
            txtPF1 = new Label();
            labPF = new Label();
            txtKVAR1 = new Label();
            labKVAR = new Label();
            txtKW1 = new Label();
            labKW = new Label();
            txtKVA1 = new Label();
            labKVA = new Label();
            txtRMSI1 = new Label();
            labRMSI = new Label();
            txtRMSV1 = new Label();
            labRMSV = new Label();
            panel1 = new Panel();
            contextMenuStrip1 = new ContextMenuStrip(components);
            grpDC = new GroupBox();
            txtDCARMS = new Label();
            txtL3DCVRMS = new Label();
            txtL2DCVRMS = new Label();
            txtL1DCVRMS = new Label();
            label33 = new Label();
            txtDCAAvg = new Label();
            txtL3DCVAvg = new Label();
            txtL2DCVAvg = new Label();
            txtL1DCVAvg = new Label();
            label19 = new Label();
            labDCA1 = new Label();
            txtL1ARipple = new Label();
            labDCV3 = new Label();
            labDCV2 = new Label();
            labDCV1 = new Label();
            txtL3VRipple = new Label();
            txtL2VRipple = new Label();
            txtL1VRipple = new Label();
            label22 = new Label();
            AnnotEdit = new TextBox();
            grpSymComp = new GroupBox();
            txtIImbalance = new Label();
            txtVImbalance = new Label();
            labIImbalance = new Label();
            labVImbalance = new Label();
            txtI0Angle = new Label();
            txtI0Mag = new Label();
            label14 = new Label();
            label15 = new Label();
            label17 = new Label();
            txtI2Angle = new Label();
            txtI1Angle = new Label();
            txtI2Mag = new Label();
            label23 = new Label();
            txtI1Mag = new Label();
            label27 = new Label();
            txtV0Angle = new Label();
            txtV0Mag = new Label();
            label30 = new Label();
            label31 = new Label();
            label32 = new Label();
            txtV2Angle = new Label();
            txtV1Angle = new Label();
            txtV2Mag = new Label();
            label36 = new Label();
            txtV1Mag = new Label();
            label38 = new Label();
            txtICAngle = new Label();
            txtICMag = new Label();
            label11 = new Label();
            label12 = new Label();
            label13 = new Label();
            txtIBAngle = new Label();
            txtIAAngle = new Label();
            txtIBMag = new Label();
            label18 = new Label();
            txtIAMag = new Label();
            label20 = new Label();
            txtVCAngle = new Label();
            txtVCMag = new Label();
            label16 = new Label();
            label25 = new Label();
            label26 = new Label();
            txtVBAngle = new Label();
            txtVAAngle = new Label();
            txtVBMag = new Label();
            label48 = new Label();
            txtVAMag = new Label();
            label50 = new Label();
            labFieldNote = new Label();
            labDateTime = new Label();
            grpInfoMode = new GroupBox();
            cmbDisplayInfo = new ComboBox();
            labSymmChans = new Label();
            cmbSymmChans = new ComboBox();
            labPhaseSeq = new Label();
            cmbPhaseSeq = new ComboBox();
            grpWaveform = new GroupBox();
            label6 = new Label();
            txtWCFieldNote = new TextBox();
            edWCStatus = new TextBox();
            labCycles = new Label();
            edWCDuration = new TextBox();
            labDuration = new Label();
            butStopWC = new Button();
            butStartWC = new Button();
            butCapture = new NorvoRoFunctions.PictureButton();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)c1Chart1).BeginInit();
            grpSnapshot.SuspendLayout();
            grpInfo.SuspendLayout();
            panel1.SuspendLayout();
            grpDC.SuspendLayout();
            grpSymComp.SuspendLayout();
            grpInfoMode.SuspendLayout();
            grpWaveform.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(chkChan11);
            groupBox1.Controls.Add(chkZSequence);
            groupBox1.Controls.Add(chkGCurrentInv);
            groupBox1.Controls.Add(chkNCurrentInv);
            groupBox1.Controls.Add(chkL3CurrentInv);
            groupBox1.Controls.Add(chkL2CurrentInv);
            groupBox1.Controls.Add(chkL1CurrentInv);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(chkGCurrent);
            groupBox1.Controls.Add(chkNCurrent);
            groupBox1.Controls.Add(chkL3Current);
            groupBox1.Controls.Add(chkL2Current);
            groupBox1.Controls.Add(chkL1Current);
            groupBox1.Controls.Add(chkChan10);
            groupBox1.Controls.Add(chkChan9);
            groupBox1.Controls.Add(chkChan8);
            groupBox1.Controls.Add(chkChan7);
            groupBox1.Controls.Add(chkChan6);
            groupBox1.Controls.Add(chkChan5);
            groupBox1.Controls.Add(chkChan4);
            groupBox1.Controls.Add(chkChan3);
            groupBox1.Controls.Add(chkChan2);
            groupBox1.Controls.Add(chkChan1);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Font = new Font("Arial", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            groupBox1.Location = new Point(659, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(129, 324);
            groupBox1.TabIndex = 12;
            groupBox1.TabStop = false;
            groupBox1.Text = "Channels";
            // 
            // chkChan11
            // 
            chkChan11.AutoSize = true;
            chkChan11.Location = new Point(6, 162);
            chkChan11.Name = "chkChan11";
            chkChan11.Size = new Size(48, 18);
            chkChan11.TabIndex = 40;
            chkChan11.Text = "DCV";
            chkChan11.UseVisualStyleBackColor = true;
            chkChan11.CheckedChanged += new EventHandler(chkChan11_CheckedChanged);
            // 
            // chkZSequence
            // 
            chkZSequence.AutoSize = true;
            chkZSequence.Location = new Point(6, 301);
            chkZSequence.Name = "chkZSequence";
            chkZSequence.Size = new Size(67, 18);
            chkZSequence.TabIndex = 39;
            chkZSequence.Text = "Residual";
            chkZSequence.UseVisualStyleBackColor = true;
            chkZSequence.CheckedChanged += new EventHandler(chkZSequence_CheckedChanged);
            // 
            // chkGCurrentInv
            // 
            chkGCurrentInv.AutoSize = true;
            chkGCurrentInv.Location = new Point(90, 283);
            chkGCurrentInv.Name = "chkGCurrentInv";
            chkGCurrentInv.Size = new Size(15, 14);
            chkGCurrentInv.TabIndex = 37;
            chkGCurrentInv.UseVisualStyleBackColor = true;
            chkGCurrentInv.Visible = false;
            chkGCurrentInv.CheckedChanged += new EventHandler(chkGCurrentInv_CheckedChanged);
            // 
            // chkNCurrentInv
            // 
            chkNCurrentInv.AutoSize = true;
            chkNCurrentInv.Location = new Point(90, 263);
            chkNCurrentInv.Name = "chkNCurrentInv";
            chkNCurrentInv.Size = new Size(15, 14);
            chkNCurrentInv.TabIndex = 36;
            chkNCurrentInv.UseVisualStyleBackColor = true;
            chkNCurrentInv.Visible = false;
            chkNCurrentInv.CheckedChanged += new EventHandler(chkNCurrentInv_CheckedChanged);
            // 
            // chkL3CurrentInv
            // 
            chkL3CurrentInv.AutoSize = true;
            chkL3CurrentInv.Location = new Point(90, 243);
            chkL3CurrentInv.Name = "chkL3CurrentInv";
            chkL3CurrentInv.Size = new Size(15, 14);
            chkL3CurrentInv.TabIndex = 35;
            chkL3CurrentInv.UseVisualStyleBackColor = true;
            chkL3CurrentInv.Visible = false;
            chkL3CurrentInv.CheckedChanged += new EventHandler(chkL3CurrentInv_CheckedChanged);
            // 
            // chkL2CurrentInv
            // 
            chkL2CurrentInv.AutoSize = true;
            chkL2CurrentInv.Location = new Point(90, 223);
            chkL2CurrentInv.Name = "chkL2CurrentInv";
            chkL2CurrentInv.Size = new Size(15, 14);
            chkL2CurrentInv.TabIndex = 34;
            chkL2CurrentInv.UseVisualStyleBackColor = true;
            chkL2CurrentInv.Visible = false;
            chkL2CurrentInv.CheckedChanged += new EventHandler(chkL2CurrentInv_CheckedChanged);
            // 
            // chkL1CurrentInv
            // 
            chkL1CurrentInv.AutoSize = true;
            chkL1CurrentInv.Location = new Point(90, 203);
            chkL1CurrentInv.Name = "chkL1CurrentInv";
            chkL1CurrentInv.Size = new Size(15, 14);
            chkL1CurrentInv.TabIndex = 33;
            chkL1CurrentInv.UseVisualStyleBackColor = true;
            chkL1CurrentInv.Visible = false;
            chkL1CurrentInv.CheckedChanged += new EventHandler(chkL1CurrentInv_CheckedChanged);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(82, 183);
            label4.Name = "label4";
            label4.Size = new Size(34, 14);
            label4.TabIndex = 32;
            label4.Text = "Invert";
            label4.Visible = false;
            // 
            // chkGCurrent
            // 
            chkGCurrent.AutoSize = true;
            chkGCurrent.Location = new Point(6, 279);
            chkGCurrent.Name = "chkGCurrent";
            chkGCurrent.Size = new Size(73, 18);
            chkGCurrent.TabIndex = 31;
            chkGCurrent.Text = "G Current";
            chkGCurrent.UseVisualStyleBackColor = true;
            chkGCurrent.CheckedChanged += new EventHandler(chkGCurrent_CheckedChanged);
            // 
            // chkNCurrent
            // 
            chkNCurrent.AutoSize = true;
            chkNCurrent.Location = new Point(6, 259);
            chkNCurrent.Name = "chkNCurrent";
            chkNCurrent.Size = new Size(72, 18);
            chkNCurrent.TabIndex = 30;
            chkNCurrent.Text = "N Current";
            chkNCurrent.UseVisualStyleBackColor = true;
            chkNCurrent.CheckedChanged += new EventHandler(chkNCurrent_CheckedChanged);
            // 
            // chkL3Current
            // 
            chkL3Current.AutoSize = true;
            chkL3Current.Location = new Point(6, 239);
            chkL3Current.Name = "chkL3Current";
            chkL3Current.Size = new Size(77, 18);
            chkL3Current.TabIndex = 29;
            chkL3Current.Text = "L3 Current";
            chkL3Current.UseVisualStyleBackColor = true;
            chkL3Current.CheckedChanged += new EventHandler(chkL3Current_CheckedChanged);
            // 
            // chkL2Current
            // 
            chkL2Current.AutoSize = true;
            chkL2Current.Location = new Point(6, 219);
            chkL2Current.Name = "chkL2Current";
            chkL2Current.Size = new Size(77, 18);
            chkL2Current.TabIndex = 28;
            chkL2Current.Text = "L2 Current";
            chkL2Current.UseVisualStyleBackColor = true;
            chkL2Current.CheckedChanged += new EventHandler(chkL2Current_CheckedChanged);
            // 
            // chkL1Current
            // 
            chkL1Current.AutoSize = true;
            chkL1Current.Location = new Point(6, 199);
            chkL1Current.Name = "chkL1Current";
            chkL1Current.Size = new Size(77, 18);
            chkL1Current.TabIndex = 27;
            chkL1Current.Text = "L1 Current";
            chkL1Current.UseVisualStyleBackColor = true;
            chkL1Current.CheckedChanged += new EventHandler(chkL1Current_CheckedChanged);
            // 
            // chkChan10
            // 
            chkChan10.AutoSize = true;
            chkChan10.Location = new Point(66, 139);
            chkChan10.Name = "chkChan10";
            chkChan10.Size = new Size(51, 18);
            chkChan10.TabIndex = 26;
            chkChan10.Text = "N->G";
            chkChan10.UseVisualStyleBackColor = true;
            chkChan10.CheckedChanged += new EventHandler(chkChan10_CheckedChanged);
            // 
            // chkChan9
            // 
            chkChan9.AutoSize = true;
            chkChan9.Location = new Point(66, 119);
            chkChan9.Name = "chkChan9";
            chkChan9.Size = new Size(56, 18);
            chkChan9.TabIndex = 25;
            chkChan9.Text = "L3->G";
            chkChan9.UseVisualStyleBackColor = true;
            chkChan9.CheckedChanged += new EventHandler(chkChan9_CheckedChanged);
            // 
            // chkChan8
            // 
            chkChan8.AutoSize = true;
            chkChan8.Location = new Point(66, 76);
            chkChan8.Name = "chkChan8";
            chkChan8.Size = new Size(55, 18);
            chkChan8.TabIndex = 24;
            chkChan8.Text = "L3->N";
            chkChan8.UseVisualStyleBackColor = true;
            chkChan8.CheckedChanged += new EventHandler(chkChan8_CheckedChanged);
            // 
            // chkChan7
            // 
            chkChan7.AutoSize = true;
            chkChan7.Location = new Point(6, 139);
            chkChan7.Name = "chkChan7";
            chkChan7.Size = new Size(56, 18);
            chkChan7.TabIndex = 23;
            chkChan7.Text = "L2->G";
            chkChan7.UseVisualStyleBackColor = true;
            chkChan7.CheckedChanged += new EventHandler(chkChan7_CheckedChanged);
            // 
            // chkChan6
            // 
            chkChan6.AutoSize = true;
            chkChan6.Location = new Point(6, 96);
            chkChan6.Name = "chkChan6";
            chkChan6.Size = new Size(55, 18);
            chkChan6.TabIndex = 22;
            chkChan6.Text = "L2->N";
            chkChan6.UseVisualStyleBackColor = true;
            chkChan6.CheckedChanged += new EventHandler(chkChan6_CheckedChanged);
            // 
            // chkChan5
            // 
            chkChan5.AutoSize = true;
            chkChan5.Location = new Point(6, 53);
            chkChan5.Name = "chkChan5";
            chkChan5.Size = new Size(60, 18);
            chkChan5.TabIndex = 21;
            chkChan5.Text = "L2->L3";
            chkChan5.UseVisualStyleBackColor = true;
            chkChan5.CheckedChanged += new EventHandler(chkChan5_CheckedChanged);
            // 
            // chkChan4
            // 
            chkChan4.AutoSize = true;
            chkChan4.Location = new Point(6, 119);
            chkChan4.Name = "chkChan4";
            chkChan4.Size = new Size(56, 18);
            chkChan4.TabIndex = 20;
            chkChan4.Text = "L1->G";
            chkChan4.UseVisualStyleBackColor = true;
            chkChan4.CheckedChanged += new EventHandler(chkChan4_CheckedChanged);
            // 
            // chkChan3
            // 
            chkChan3.AutoSize = true;
            chkChan3.Location = new Point(6, 76);
            chkChan3.Name = "chkChan3";
            chkChan3.Size = new Size(55, 18);
            chkChan3.TabIndex = 19;
            chkChan3.Text = "L1->N";
            chkChan3.UseVisualStyleBackColor = true;
            chkChan3.CheckedChanged += new EventHandler(chkChan3_CheckedChanged);
            // 
            // chkChan2
            // 
            chkChan2.AutoSize = true;
            chkChan2.Location = new Point(66, 33);
            chkChan2.Name = "chkChan2";
            chkChan2.Size = new Size(60, 18);
            chkChan2.TabIndex = 18;
            chkChan2.Text = "L3->L1";
            chkChan2.UseVisualStyleBackColor = true;
            chkChan2.CheckedChanged += new EventHandler(chkChan2_CheckedChanged);
            // 
            // chkChan1
            // 
            chkChan1.AutoSize = true;
            chkChan1.Location = new Point(6, 33);
            chkChan1.Name = "chkChan1";
            chkChan1.Size = new Size(60, 18);
            chkChan1.TabIndex = 17;
            chkChan1.Text = "L1->L2";
            chkChan1.UseVisualStyleBackColor = true;
            chkChan1.CheckedChanged += new EventHandler(chkChan1_CheckedChanged);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new Font("Arial", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label3.Location = new Point(35, 183);
            label3.Name = "label3";
            label3.Size = new Size(50, 14);
            label3.TabIndex = 16;
            label3.Text = "Current";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new Font("Arial", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label2.Location = new Point(33, 16);
            label2.Name = "label2";
            label2.Size = new Size(48, 14);
            label2.TabIndex = 10;
            label2.Text = "Voltage";
            // 
            // c1Chart1
            // 
            c1Chart1.BackColor = Color.White;
            c1Chart1.Location = new Point(20, 75);
            c1Chart1.Name = "c1Chart1";
            c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            c1Chart1.Size = new Size(566, 161);
            c1Chart1.TabIndex = 11;
            c1Chart1.ToolTip.Enabled = true;
            c1Chart1.ToolTip.InitialDelay = 100;
            c1Chart1.PaintPlotArea += new PaintEventHandler(c1Chart1_PaintPlotArea);
            c1Chart1.ShowTooltip += new ShowTooltipEventHandler(c1Chart1_ShowTooltip);
            c1Chart1.Paint += new PaintEventHandler(c1Chart1_Paint);
            c1Chart1.MouseDown += new MouseEventHandler(c1Chart1_MouseDown);
            c1Chart1.MouseMove += new MouseEventHandler(c1Chart1_MouseMove);
            c1Chart1.MouseUp += new MouseEventHandler(c1Chart1_MouseUp);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new Font("Arial", 24f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label1.Location = new Point(230, 14);
            label1.Name = "label1";
            label1.Size = new Size(161, 37);
            label1.TabIndex = 14;
            label1.Text = "Snapshot";
            // 
            // butZoomForward
            // 
            butZoomForward.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            butZoomForward.Location = new Point(751, 347);
            butZoomForward.Name = "butZoomForward";
            butZoomForward.Size = new Size(17, 23);
            butZoomForward.TabIndex = 27;
            butZoomForward.Text = ">";
            butZoomForward.UseVisualStyleBackColor = true;
            butZoomForward.Click += new EventHandler(butZoomForward_Click);
            // 
            // butZoomBack
            // 
            butZoomBack.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            butZoomBack.Location = new Point(659, 347);
            butZoomBack.Name = "butZoomBack";
            butZoomBack.Size = new Size(17, 23);
            butZoomBack.TabIndex = 26;
            butZoomBack.Text = "<";
            butZoomBack.UseVisualStyleBackColor = true;
            butZoomBack.Click += new EventHandler(butZoomBack_Click);
            // 
            // butHarmonics
            // 
            butHarmonics.Location = new Point(675, 376);
            butHarmonics.Name = "butHarmonics";
            butHarmonics.Size = new Size(75, 23);
            butHarmonics.TabIndex = 23;
            butHarmonics.Text = "Harmonics";
            butHarmonics.UseVisualStyleBackColor = true;
            butHarmonics.Click += new EventHandler(butHarmonics_Click);
            // 
            // butResetZoom
            // 
            butResetZoom.Location = new Point(675, 347);
            butResetZoom.Name = "butResetZoom";
            butResetZoom.Size = new Size(75, 23);
            butResetZoom.TabIndex = 22;
            butResetZoom.Text = "Reset Zoom";
            butResetZoom.UseVisualStyleBackColor = true;
            butResetZoom.Click += new EventHandler(butResetZoom_Click);
            // 
            // butSnapshot
            // 
            butSnapshot.Location = new Point(88, 19);
            butSnapshot.Name = "butSnapshot";
            butSnapshot.Size = new Size(75, 23);
            butSnapshot.TabIndex = 28;
            butSnapshot.Text = "Get";
            butSnapshot.UseVisualStyleBackColor = true;
            butSnapshot.Click += new EventHandler(butSnapshot_Click);
            // 
            // butContinuous
            // 
            butContinuous.Location = new Point(7, 19);
            butContinuous.Name = "butContinuous";
            butContinuous.Size = new Size(75, 23);
            butContinuous.TabIndex = 29;
            butContinuous.Text = "Continuous";
            butContinuous.UseVisualStyleBackColor = true;
            butContinuous.Click += new EventHandler(butContinuous_Click);
            // 
            // grpSnapshot
            // 
            grpSnapshot.Controls.Add(chkDisplayFN);
            grpSnapshot.Controls.Add(butStoreSnapshot);
            grpSnapshot.Controls.Add(label5);
            grpSnapshot.Controls.Add(txtFieldNote);
            grpSnapshot.Controls.Add(butContinuous);
            grpSnapshot.Controls.Add(butSnapshot);
            grpSnapshot.Location = new Point(41, 586);
            grpSnapshot.Name = "grpSnapshot";
            grpSnapshot.Size = new Size(250, 133);
            grpSnapshot.TabIndex = 31;
            grpSnapshot.TabStop = false;
            grpSnapshot.Text = "Snapshot";
            // 
            // chkDisplayFN
            // 
            chkDisplayFN.AutoSize = true;
            chkDisplayFN.Location = new Point(95, 47);
            chkDisplayFN.Name = "chkDisplayFN";
            chkDisplayFN.Size = new Size(60, 17);
            chkDisplayFN.TabIndex = 34;
            chkDisplayFN.Text = "Display";
            chkDisplayFN.UseVisualStyleBackColor = true;
            chkDisplayFN.CheckedChanged += new EventHandler(chkDisplayFN_CheckedChanged);
            // 
            // butStoreSnapshot
            // 
            butStoreSnapshot.Location = new Point(169, 20);
            butStoreSnapshot.Name = "butStoreSnapshot";
            butStoreSnapshot.Size = new Size(75, 23);
            butStoreSnapshot.TabIndex = 33;
            butStoreSnapshot.Text = "Store";
            butStoreSnapshot.UseVisualStyleBackColor = true;
            butStoreSnapshot.Click += new EventHandler(butStoreSnapshot_Click);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(11, 48);
            label5.Name = "label5";
            label5.Size = new Size(58, 13);
            label5.TabIndex = 32;
            label5.Text = "Field Note:";
            // 
            // txtFieldNote
            // 
            txtFieldNote.Location = new Point(7, 68);
            txtFieldNote.Multiline = true;
            txtFieldNote.Name = "txtFieldNote";
            txtFieldNote.ScrollBars = ScrollBars.Vertical;
            txtFieldNote.Size = new Size(237, 58);
            txtFieldNote.TabIndex = 31;
            txtFieldNote.TextChanged += new EventHandler(txtFieldNote_TextChanged);
            txtFieldNote.KeyPress += new KeyPressEventHandler(txtFieldNote_KeyPress);
            txtFieldNote.Leave += new EventHandler(txtFieldNote_Leave);
            // 
            // grpInfo
            // 
            grpInfo.Controls.Add(txtTotalPF);
            grpInfo.Controls.Add(txtCFI3);
            grpInfo.Controls.Add(txtCFI2);
            grpInfo.Controls.Add(txtCFI1);
            grpInfo.Controls.Add(labCFI);
            grpInfo.Controls.Add(txtCFV3);
            grpInfo.Controls.Add(txtCFV2);
            grpInfo.Controls.Add(txtCFV1);
            grpInfo.Controls.Add(labCFV);
            grpInfo.Controls.Add(labTotalPower);
            grpInfo.Controls.Add(labL3Power);
            grpInfo.Controls.Add(labL2Power);
            grpInfo.Controls.Add(labL1Power);
            grpInfo.Controls.Add(txtTotalKVAR);
            grpInfo.Controls.Add(txtTotalKW);
            grpInfo.Controls.Add(txtTotalKVA);
            grpInfo.Controls.Add(labL3);
            grpInfo.Controls.Add(labL2);
            grpInfo.Controls.Add(labL1);
            grpInfo.Controls.Add(txtPF3);
            grpInfo.Controls.Add(txtKVAR3);
            grpInfo.Controls.Add(txtKW3);
            grpInfo.Controls.Add(txtKVA3);
            grpInfo.Controls.Add(txtRMSI3);
            grpInfo.Controls.Add(txtRMSV3);
            grpInfo.Controls.Add(txtPF2);
            grpInfo.Controls.Add(txtKVAR2);
            grpInfo.Controls.Add(txtKW2);
            grpInfo.Controls.Add(txtKVA2);
            grpInfo.Controls.Add(txtRMSI2);
            grpInfo.Controls.Add(txtRMSV2);
            grpInfo.Controls.Add(txtPF1);
            grpInfo.Controls.Add(labPF);
            grpInfo.Controls.Add(txtKVAR1);
            grpInfo.Controls.Add(labKVAR);
            grpInfo.Controls.Add(txtKW1);
            grpInfo.Controls.Add(labKW);
            grpInfo.Controls.Add(txtKVA1);
            grpInfo.Controls.Add(labKVA);
            grpInfo.Controls.Add(txtRMSI1);
            grpInfo.Controls.Add(labRMSI);
            grpInfo.Controls.Add(txtRMSV1);
            grpInfo.Controls.Add(labRMSV);
            grpInfo.Location = new Point(68, 242);
            grpInfo.Name = "grpInfo";
            grpInfo.Size = new Size(458, 93);
            grpInfo.TabIndex = 31;
            grpInfo.TabStop = false;
            grpInfo.Text = "Power:";
            // 
            // txtTotalPF
            // 
            txtTotalPF.AutoSize = true;
            txtTotalPF.Location = new Point(403, 76);
            txtTotalPF.Name = "txtTotalPF";
            txtTotalPF.Size = new Size(20, 13);
            txtTotalPF.TabIndex = 68;
            txtTotalPF.Text = "PF";
            // 
            // txtCFI3
            // 
            txtCFI3.AutoSize = true;
            txtCFI3.Location = new Point(158, 76);
            txtCFI3.Name = "txtCFI3";
            txtCFI3.Size = new Size(29, 13);
            txtCFI3.TabIndex = 67;
            txtCFI3.Text = "CFI3";
            // 
            // txtCFI2
            // 
            txtCFI2.AutoSize = true;
            txtCFI2.Location = new Point(106, 76);
            txtCFI2.Name = "txtCFI2";
            txtCFI2.Size = new Size(29, 13);
            txtCFI2.TabIndex = 66;
            txtCFI2.Text = "CFI2";
            // 
            // txtCFI1
            // 
            txtCFI1.AutoSize = true;
            txtCFI1.Location = new Point(56, 76);
            txtCFI1.Name = "txtCFI1";
            txtCFI1.Size = new Size(29, 13);
            txtCFI1.TabIndex = 65;
            txtCFI1.Text = "CFI1";
            // 
            // labCFI
            // 
            labCFI.AutoSize = true;
            labCFI.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labCFI.Location = new Point(18, 76);
            labCFI.Name = "labCFI";
            labCFI.Size = new Size(34, 13);
            labCFI.TabIndex = 64;
            labCFI.Text = "CF I:";
            // 
            // txtCFV3
            // 
            txtCFV3.AutoSize = true;
            txtCFV3.Location = new Point(158, 60);
            txtCFV3.Name = "txtCFV3";
            txtCFV3.Size = new Size(33, 13);
            txtCFV3.TabIndex = 63;
            txtCFV3.Text = "CFV3";
            // 
            // txtCFV2
            // 
            txtCFV2.AutoSize = true;
            txtCFV2.Location = new Point(106, 60);
            txtCFV2.Name = "txtCFV2";
            txtCFV2.Size = new Size(33, 13);
            txtCFV2.TabIndex = 62;
            txtCFV2.Text = "CFV2";
            // 
            // txtCFV1
            // 
            txtCFV1.AutoSize = true;
            txtCFV1.Location = new Point(56, 60);
            txtCFV1.Name = "txtCFV1";
            txtCFV1.Size = new Size(33, 13);
            txtCFV1.TabIndex = 61;
            txtCFV1.Text = "CFV1";
            // 
            // labCFV
            // 
            labCFV.AutoSize = true;
            labCFV.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labCFV.Location = new Point(14, 60);
            labCFV.Name = "labCFV";
            labCFV.Size = new Size(38, 13);
            labCFV.TabIndex = 60;
            labCFV.Text = "CF V:";
            // 
            // labTotalPower
            // 
            labTotalPower.AutoSize = true;
            labTotalPower.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labTotalPower.Location = new Point(403, 12);
            labTotalPower.Name = "labTotalPower";
            labTotalPower.Size = new Size(36, 13);
            labTotalPower.TabIndex = 59;
            labTotalPower.Text = "Total";
            labTotalPower.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labL3Power
            // 
            labL3Power.AutoSize = true;
            labL3Power.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL3Power.Location = new Point(356, 12);
            labL3Power.Name = "labL3Power";
            labL3Power.Size = new Size(21, 13);
            labL3Power.TabIndex = 58;
            labL3Power.Text = "L3";
            labL3Power.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labL2Power
            // 
            labL2Power.AutoSize = true;
            labL2Power.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL2Power.Location = new Point(309, 12);
            labL2Power.Name = "labL2Power";
            labL2Power.Size = new Size(21, 13);
            labL2Power.TabIndex = 57;
            labL2Power.Text = "L2";
            labL2Power.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labL1Power
            // 
            labL1Power.AutoSize = true;
            labL1Power.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL1Power.Location = new Point(261, 12);
            labL1Power.Name = "labL1Power";
            labL1Power.Size = new Size(21, 13);
            labL1Power.TabIndex = 56;
            labL1Power.Text = "L1";
            labL1Power.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtTotalKVAR
            // 
            txtTotalKVAR.AutoSize = true;
            txtTotalKVAR.Location = new Point(403, 60);
            txtTotalKVAR.Name = "txtTotalKVAR";
            txtTotalKVAR.Size = new Size(36, 13);
            txtTotalKVAR.TabIndex = 53;
            txtTotalKVAR.Text = "KVAR";
            // 
            // txtTotalKW
            // 
            txtTotalKW.AutoSize = true;
            txtTotalKW.Location = new Point(403, 44);
            txtTotalKW.Name = "txtTotalKW";
            txtTotalKW.Size = new Size(25, 13);
            txtTotalKW.TabIndex = 52;
            txtTotalKW.Text = "KW";
            // 
            // txtTotalKVA
            // 
            txtTotalKVA.AutoSize = true;
            txtTotalKVA.Location = new Point(403, 28);
            txtTotalKVA.Name = "txtTotalKVA";
            txtTotalKVA.Size = new Size(28, 13);
            txtTotalKVA.TabIndex = 51;
            txtTotalKVA.Text = "KVA";
            // 
            // labL3
            // 
            labL3.AutoSize = true;
            labL3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL3.Location = new Point(160, 11);
            labL3.Name = "labL3";
            labL3.Size = new Size(21, 13);
            labL3.TabIndex = 48;
            labL3.Text = "L3";
            labL3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labL2
            // 
            labL2.AutoSize = true;
            labL2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL2.Location = new Point(111, 11);
            labL2.Name = "labL2";
            labL2.Size = new Size(21, 13);
            labL2.TabIndex = 47;
            labL2.Text = "L2";
            labL2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labL1
            // 
            labL1.AutoSize = true;
            labL1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labL1.Location = new Point(61, 12);
            labL1.Name = "labL1";
            labL1.Size = new Size(21, 13);
            labL1.TabIndex = 46;
            labL1.Text = "L1";
            labL1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtPF3
            // 
            txtPF3.AutoSize = true;
            txtPF3.Location = new Point(356, 76);
            txtPF3.Name = "txtPF3";
            txtPF3.Size = new Size(20, 13);
            txtPF3.TabIndex = 45;
            txtPF3.Text = "PF";
            // 
            // txtKVAR3
            // 
            txtKVAR3.AutoSize = true;
            txtKVAR3.Location = new Point(356, 60);
            txtKVAR3.Name = "txtKVAR3";
            txtKVAR3.Size = new Size(36, 13);
            txtKVAR3.TabIndex = 44;
            txtKVAR3.Text = "KVAR";
            // 
            // txtKW3
            // 
            txtKW3.AutoSize = true;
            txtKW3.Location = new Point(356, 44);
            txtKW3.Name = "txtKW3";
            txtKW3.Size = new Size(25, 13);
            txtKW3.TabIndex = 43;
            txtKW3.Text = "KW";
            // 
            // txtKVA3
            // 
            txtKVA3.AutoSize = true;
            txtKVA3.Location = new Point(356, 28);
            txtKVA3.Name = "txtKVA3";
            txtKVA3.Size = new Size(28, 13);
            txtKVA3.TabIndex = 42;
            txtKVA3.Text = "KVA";
            // 
            // txtRMSI3
            // 
            txtRMSI3.AutoSize = true;
            txtRMSI3.Location = new Point(158, 44);
            txtRMSI3.Name = "txtRMSI3";
            txtRMSI3.Size = new Size(37, 13);
            txtRMSI3.TabIndex = 41;
            txtRMSI3.Text = "RMS I";
            txtRMSI3.DoubleClick += new EventHandler(txtRMSI_DoubleClick);
            // 
            // txtRMSV3
            // 
            txtRMSV3.AutoSize = true;
            txtRMSV3.Location = new Point(158, 28);
            txtRMSV3.Name = "txtRMSV3";
            txtRMSV3.Size = new Size(41, 13);
            txtRMSV3.TabIndex = 40;
            txtRMSV3.Text = "RMS V";
            txtRMSV3.DoubleClick += new EventHandler(txtRMSV_DoubleClick);
            // 
            // txtPF2
            // 
            txtPF2.AutoSize = true;
            txtPF2.Location = new Point(309, 76);
            txtPF2.Name = "txtPF2";
            txtPF2.Size = new Size(20, 13);
            txtPF2.TabIndex = 39;
            txtPF2.Text = "PF";
            // 
            // txtKVAR2
            // 
            txtKVAR2.AutoSize = true;
            txtKVAR2.Location = new Point(309, 60);
            txtKVAR2.Name = "txtKVAR2";
            txtKVAR2.Size = new Size(36, 13);
            txtKVAR2.TabIndex = 38;
            txtKVAR2.Text = "KVAR";
            // 
            // txtKW2
            // 
            txtKW2.AutoSize = true;
            txtKW2.Location = new Point(309, 44);
            txtKW2.Name = "txtKW2";
            txtKW2.Size = new Size(25, 13);
            txtKW2.TabIndex = 37;
            txtKW2.Text = "KW";
            // 
            // txtKVA2
            // 
            txtKVA2.AutoSize = true;
            txtKVA2.Location = new Point(309, 28);
            txtKVA2.Name = "txtKVA2";
            txtKVA2.Size = new Size(28, 13);
            txtKVA2.TabIndex = 36;
            txtKVA2.Text = "KVA";
            // 
            // txtRMSI2
            // 
            txtRMSI2.AutoSize = true;
            txtRMSI2.Location = new Point(106, 44);
            txtRMSI2.Name = "txtRMSI2";
            txtRMSI2.Size = new Size(37, 13);
            txtRMSI2.TabIndex = 35;
            txtRMSI2.Text = "RMS I";
            txtRMSI2.DoubleClick += new EventHandler(txtRMSI_DoubleClick);
            // 
            // txtRMSV2
            // 
            txtRMSV2.AutoSize = true;
            txtRMSV2.Location = new Point(106, 28);
            txtRMSV2.Name = "txtRMSV2";
            txtRMSV2.Size = new Size(41, 13);
            txtRMSV2.TabIndex = 34;
            txtRMSV2.Text = "RMS V";
            txtRMSV2.DoubleClick += new EventHandler(txtRMSV_DoubleClick);
            // 
            // txtPF1
            // 
            txtPF1.AutoSize = true;
            txtPF1.Location = new Point(261, 76);
            txtPF1.Name = "txtPF1";
            txtPF1.Size = new Size(20, 13);
            txtPF1.TabIndex = 33;
            txtPF1.Text = "PF";
            // 
            // labPF
            // 
            labPF.AutoSize = true;
            labPF.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labPF.Location = new Point(223, 76);
            labPF.Name = "labPF";
            labPF.Size = new Size(26, 13);
            labPF.TabIndex = 32;
            labPF.Text = "PF:";
            // 
            // txtKVAR1
            // 
            txtKVAR1.AutoSize = true;
            txtKVAR1.Location = new Point(261, 60);
            txtKVAR1.Name = "txtKVAR1";
            txtKVAR1.Size = new Size(36, 13);
            txtKVAR1.TabIndex = 31;
            txtKVAR1.Text = "KVAR";
            // 
            // labKVAR
            // 
            labKVAR.AutoSize = true;
            labKVAR.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labKVAR.Location = new Point(207, 60);
            labKVAR.Name = "labKVAR";
            labKVAR.Size = new Size(44, 13);
            labKVAR.TabIndex = 30;
            labKVAR.Text = "KVAR:";
            // 
            // txtKW1
            // 
            txtKW1.AutoSize = true;
            txtKW1.Location = new Point(261, 44);
            txtKW1.Name = "txtKW1";
            txtKW1.Size = new Size(25, 13);
            txtKW1.TabIndex = 29;
            txtKW1.Text = "KW";
            // 
            // labKW
            // 
            labKW.AutoSize = true;
            labKW.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labKW.Location = new Point(220, 44);
            labKW.Name = "labKW";
            labKW.Size = new Size(31, 13);
            labKW.TabIndex = 28;
            labKW.Text = "KW:";
            // 
            // txtKVA1
            // 
            txtKVA1.AutoSize = true;
            txtKVA1.Location = new Point(261, 28);
            txtKVA1.Name = "txtKVA1";
            txtKVA1.Size = new Size(28, 13);
            txtKVA1.TabIndex = 27;
            txtKVA1.Text = "KVA";
            // 
            // labKVA
            // 
            labKVA.AutoSize = true;
            labKVA.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labKVA.Location = new Point(216, 28);
            labKVA.Name = "labKVA";
            labKVA.Size = new Size(35, 13);
            labKVA.TabIndex = 26;
            labKVA.Text = "KVA:";
            // 
            // txtRMSI1
            // 
            txtRMSI1.AutoSize = true;
            txtRMSI1.Location = new Point(56, 44);
            txtRMSI1.Name = "txtRMSI1";
            txtRMSI1.Size = new Size(37, 13);
            txtRMSI1.TabIndex = 25;
            txtRMSI1.Text = "RMS I";
            txtRMSI1.DoubleClick += new EventHandler(txtRMSI_DoubleClick);
            // 
            // labRMSI
            // 
            labRMSI.AutoSize = true;
            labRMSI.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labRMSI.Location = new Point(6, 44);
            labRMSI.Name = "labRMSI";
            labRMSI.Size = new Size(46, 13);
            labRMSI.TabIndex = 24;
            labRMSI.Text = "RMS I:";
            labRMSI.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtRMSV1
            // 
            txtRMSV1.AutoSize = true;
            txtRMSV1.Location = new Point(56, 28);
            txtRMSV1.Name = "txtRMSV1";
            txtRMSV1.Size = new Size(41, 13);
            txtRMSV1.TabIndex = 22;
            txtRMSV1.Text = "RMS V";
            txtRMSV1.DoubleClick += new EventHandler(txtRMSV_DoubleClick);
            // 
            // labRMSV
            // 
            labRMSV.AutoSize = true;
            labRMSV.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labRMSV.Location = new Point(2, 28);
            labRMSV.Name = "labRMSV";
            labRMSV.Size = new Size(50, 13);
            labRMSV.TabIndex = 21;
            labRMSV.Text = "RMS V:";
            labRMSV.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            panel1.BackColor = SystemColors.Window;
            panel1.BorderStyle = BorderStyle.FixedSingle;
            panel1.ContextMenuStrip = contextMenuStrip1;
            panel1.Controls.Add(grpDC);
            panel1.Controls.Add(AnnotEdit);
            panel1.Controls.Add(grpSymComp);
            panel1.Controls.Add(labFieldNote);
            panel1.Controls.Add(labDateTime);
            panel1.Controls.Add(label1);
            panel1.Controls.Add(c1Chart1);
            panel1.Controls.Add(grpInfo);
            panel1.Location = new Point(38, 12);
            panel1.Name = "panel1";
            panel1.Size = new Size(605, 545);
            panel1.TabIndex = 33;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(61, 4);
            // 
            // grpDC
            // 
            grpDC.Controls.Add(txtDCARMS);
            grpDC.Controls.Add(txtL3DCVRMS);
            grpDC.Controls.Add(txtL2DCVRMS);
            grpDC.Controls.Add(txtL1DCVRMS);
            grpDC.Controls.Add(label33);
            grpDC.Controls.Add(txtDCAAvg);
            grpDC.Controls.Add(txtL3DCVAvg);
            grpDC.Controls.Add(txtL2DCVAvg);
            grpDC.Controls.Add(txtL1DCVAvg);
            grpDC.Controls.Add(label19);
            grpDC.Controls.Add(labDCA1);
            grpDC.Controls.Add(txtL1ARipple);
            grpDC.Controls.Add(labDCV3);
            grpDC.Controls.Add(labDCV2);
            grpDC.Controls.Add(labDCV1);
            grpDC.Controls.Add(txtL3VRipple);
            grpDC.Controls.Add(txtL2VRipple);
            grpDC.Controls.Add(txtL1VRipple);
            grpDC.Controls.Add(label22);
            grpDC.Location = new Point(157, 442);
            grpDC.Name = "grpDC";
            grpDC.Size = new Size(257, 87);
            grpDC.TabIndex = 79;
            grpDC.TabStop = false;
            grpDC.Text = "DC";
            // 
            // txtDCARMS
            // 
            txtDCARMS.AutoSize = true;
            txtDCARMS.Location = new Point(213, 46);
            txtDCARMS.Name = "txtDCARMS";
            txtDCARMS.Size = new Size(28, 13);
            txtDCARMS.TabIndex = 67;
            txtDCARMS.Text = "A3%";
            // 
            // txtL3DCVRMS
            // 
            txtL3DCVRMS.AutoSize = true;
            txtL3DCVRMS.Location = new Point(164, 46);
            txtL3DCVRMS.Name = "txtL3DCVRMS";
            txtL3DCVRMS.Size = new Size(28, 13);
            txtL3DCVRMS.TabIndex = 66;
            txtL3DCVRMS.Text = "V3%";
            // 
            // txtL2DCVRMS
            // 
            txtL2DCVRMS.AutoSize = true;
            txtL2DCVRMS.Location = new Point(120, 46);
            txtL2DCVRMS.Name = "txtL2DCVRMS";
            txtL2DCVRMS.Size = new Size(28, 13);
            txtL2DCVRMS.TabIndex = 65;
            txtL2DCVRMS.Text = "V2%";
            // 
            // txtL1DCVRMS
            // 
            txtL1DCVRMS.AutoSize = true;
            txtL1DCVRMS.Location = new Point(76, 46);
            txtL1DCVRMS.Name = "txtL1DCVRMS";
            txtL1DCVRMS.Size = new Size(28, 13);
            txtL1DCVRMS.TabIndex = 64;
            txtL1DCVRMS.Text = "V1%";
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label33.Location = new Point(33, 47);
            label33.Name = "label33";
            label33.Size = new Size(38, 13);
            label33.TabIndex = 63;
            label33.Text = "RMS:";
            label33.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtDCAAvg
            // 
            txtDCAAvg.AutoSize = true;
            txtDCAAvg.Location = new Point(213, 29);
            txtDCAAvg.Name = "txtDCAAvg";
            txtDCAAvg.Size = new Size(28, 13);
            txtDCAAvg.TabIndex = 62;
            txtDCAAvg.Text = "A3%";
            // 
            // txtL3DCVAvg
            // 
            txtL3DCVAvg.AutoSize = true;
            txtL3DCVAvg.Location = new Point(164, 29);
            txtL3DCVAvg.Name = "txtL3DCVAvg";
            txtL3DCVAvg.Size = new Size(28, 13);
            txtL3DCVAvg.TabIndex = 61;
            txtL3DCVAvg.Text = "V3%";
            // 
            // txtL2DCVAvg
            // 
            txtL2DCVAvg.AutoSize = true;
            txtL2DCVAvg.Location = new Point(120, 29);
            txtL2DCVAvg.Name = "txtL2DCVAvg";
            txtL2DCVAvg.Size = new Size(28, 13);
            txtL2DCVAvg.TabIndex = 60;
            txtL2DCVAvg.Text = "V2%";
            // 
            // txtL1DCVAvg
            // 
            txtL1DCVAvg.AutoSize = true;
            txtL1DCVAvg.Location = new Point(76, 29);
            txtL1DCVAvg.Name = "txtL1DCVAvg";
            txtL1DCVAvg.Size = new Size(28, 13);
            txtL1DCVAvg.TabIndex = 59;
            txtL1DCVAvg.Text = "V1%";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label19.Location = new Point(38, 29);
            label19.Name = "label19";
            label19.Size = new Size(33, 13);
            label19.TabIndex = 58;
            label19.Text = "Avg:";
            label19.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labDCA1
            // 
            labDCA1.AutoSize = true;
            labDCA1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labDCA1.Location = new Point(213, 12);
            labDCA1.Name = "labDCA1";
            labDCA1.Size = new Size(30, 13);
            labDCA1.TabIndex = 57;
            labDCA1.Text = "Curr";
            labDCA1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtL1ARipple
            // 
            txtL1ARipple.AutoSize = true;
            txtL1ARipple.Location = new Point(213, 63);
            txtL1ARipple.Name = "txtL1ARipple";
            txtL1ARipple.Size = new Size(28, 13);
            txtL1ARipple.TabIndex = 56;
            txtL1ARipple.Text = "A3%";
            // 
            // labDCV3
            // 
            labDCV3.AutoSize = true;
            labDCV3.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labDCV3.Location = new Point(164, 12);
            labDCV3.Name = "labDCV3";
            labDCV3.Size = new Size(22, 13);
            labDCV3.TabIndex = 55;
            labDCV3.Text = "V3";
            labDCV3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labDCV2
            // 
            labDCV2.AutoSize = true;
            labDCV2.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labDCV2.Location = new Point(120, 12);
            labDCV2.Name = "labDCV2";
            labDCV2.Size = new Size(22, 13);
            labDCV2.TabIndex = 54;
            labDCV2.Text = "V2";
            labDCV2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labDCV1
            // 
            labDCV1.AutoSize = true;
            labDCV1.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labDCV1.Location = new Point(76, 12);
            labDCV1.Name = "labDCV1";
            labDCV1.Size = new Size(22, 13);
            labDCV1.TabIndex = 53;
            labDCV1.Text = "V1";
            labDCV1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtL3VRipple
            // 
            txtL3VRipple.AutoSize = true;
            txtL3VRipple.Location = new Point(164, 63);
            txtL3VRipple.Name = "txtL3VRipple";
            txtL3VRipple.Size = new Size(28, 13);
            txtL3VRipple.TabIndex = 52;
            txtL3VRipple.Text = "V3%";
            // 
            // txtL2VRipple
            // 
            txtL2VRipple.AutoSize = true;
            txtL2VRipple.Location = new Point(120, 63);
            txtL2VRipple.Name = "txtL2VRipple";
            txtL2VRipple.Size = new Size(28, 13);
            txtL2VRipple.TabIndex = 51;
            txtL2VRipple.Text = "V2%";
            // 
            // txtL1VRipple
            // 
            txtL1VRipple.AutoSize = true;
            txtL1VRipple.Location = new Point(76, 63);
            txtL1VRipple.Name = "txtL1VRipple";
            txtL1VRipple.Size = new Size(28, 13);
            txtL1VRipple.TabIndex = 50;
            txtL1VRipple.Text = "V1%";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label22.Location = new Point(14, 65);
            label22.Name = "label22";
            label22.Size = new Size(56, 13);
            label22.TabIndex = 49;
            label22.Text = "Ripple%:";
            label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // AnnotEdit
            // 
            AnnotEdit.AcceptsReturn = true;
            AnnotEdit.BorderStyle = BorderStyle.FixedSingle;
            AnnotEdit.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            AnnotEdit.Location = new Point(154, 0);
            AnnotEdit.Margin = new Padding(10, 0, 10, 0);
            AnnotEdit.Multiline = true;
            AnnotEdit.Name = "AnnotEdit";
            AnnotEdit.Size = new Size(63, 33);
            AnnotEdit.TabIndex = 74;
            AnnotEdit.Visible = false;
            AnnotEdit.WordWrap = false;
            // 
            // grpSymComp
            // 
            grpSymComp.Controls.Add(txtIImbalance);
            grpSymComp.Controls.Add(txtVImbalance);
            grpSymComp.Controls.Add(labIImbalance);
            grpSymComp.Controls.Add(labVImbalance);
            grpSymComp.Controls.Add(txtI0Angle);
            grpSymComp.Controls.Add(txtI0Mag);
            grpSymComp.Controls.Add(label14);
            grpSymComp.Controls.Add(label15);
            grpSymComp.Controls.Add(label17);
            grpSymComp.Controls.Add(txtI2Angle);
            grpSymComp.Controls.Add(txtI1Angle);
            grpSymComp.Controls.Add(txtI2Mag);
            grpSymComp.Controls.Add(label23);
            grpSymComp.Controls.Add(txtI1Mag);
            grpSymComp.Controls.Add(label27);
            grpSymComp.Controls.Add(txtV0Angle);
            grpSymComp.Controls.Add(txtV0Mag);
            grpSymComp.Controls.Add(label30);
            grpSymComp.Controls.Add(label31);
            grpSymComp.Controls.Add(label32);
            grpSymComp.Controls.Add(txtV2Angle);
            grpSymComp.Controls.Add(txtV1Angle);
            grpSymComp.Controls.Add(txtV2Mag);
            grpSymComp.Controls.Add(label36);
            grpSymComp.Controls.Add(txtV1Mag);
            grpSymComp.Controls.Add(label38);
            grpSymComp.Controls.Add(txtICAngle);
            grpSymComp.Controls.Add(txtICMag);
            grpSymComp.Controls.Add(label11);
            grpSymComp.Controls.Add(label12);
            grpSymComp.Controls.Add(label13);
            grpSymComp.Controls.Add(txtIBAngle);
            grpSymComp.Controls.Add(txtIAAngle);
            grpSymComp.Controls.Add(txtIBMag);
            grpSymComp.Controls.Add(label18);
            grpSymComp.Controls.Add(txtIAMag);
            grpSymComp.Controls.Add(label20);
            grpSymComp.Controls.Add(txtVCAngle);
            grpSymComp.Controls.Add(txtVCMag);
            grpSymComp.Controls.Add(label16);
            grpSymComp.Controls.Add(label25);
            grpSymComp.Controls.Add(label26);
            grpSymComp.Controls.Add(txtVBAngle);
            grpSymComp.Controls.Add(txtVAAngle);
            grpSymComp.Controls.Add(txtVBMag);
            grpSymComp.Controls.Add(label48);
            grpSymComp.Controls.Add(txtVAMag);
            grpSymComp.Controls.Add(label50);
            grpSymComp.Location = new Point(68, 341);
            grpSymComp.Name = "grpSymComp";
            grpSymComp.Size = new Size(458, 95);
            grpSymComp.TabIndex = 69;
            grpSymComp.TabStop = false;
            grpSymComp.Text = "Symmetrical Components:";
            // 
            // txtIImbalance
            // 
            txtIImbalance.AutoSize = true;
            txtIImbalance.Location = new Point(314, 78);
            txtIImbalance.Name = "txtIImbalance";
            txtIImbalance.Size = new Size(26, 13);
            txtIImbalance.TabIndex = 99;
            txtIImbalance.Text = "Iimb";
            // 
            // txtVImbalance
            // 
            txtVImbalance.AutoSize = true;
            txtVImbalance.Location = new Point(169, 78);
            txtVImbalance.Name = "txtVImbalance";
            txtVImbalance.Size = new Size(30, 13);
            txtVImbalance.TabIndex = 98;
            txtVImbalance.Text = "Vimb";
            // 
            // labIImbalance
            // 
            labIImbalance.AutoSize = true;
            labIImbalance.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labIImbalance.Location = new Point(234, 78);
            labIImbalance.Name = "labIImbalance";
            labIImbalance.Size = new Size(77, 13);
            labIImbalance.TabIndex = 97;
            labIImbalance.Text = "I Imbalance:";
            // 
            // labVImbalance
            // 
            labVImbalance.AutoSize = true;
            labVImbalance.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            labVImbalance.Location = new Point(85, 78);
            labVImbalance.Name = "labVImbalance";
            labVImbalance.Size = new Size(81, 13);
            labVImbalance.TabIndex = 96;
            labVImbalance.Text = "V Imbalance:";
            // 
            // txtI0Angle
            // 
            txtI0Angle.AutoSize = true;
            txtI0Angle.Location = new Point(397, 62);
            txtI0Angle.Name = "txtI0Angle";
            txtI0Angle.Size = new Size(23, 13);
            txtI0Angle.TabIndex = 95;
            txtI0Angle.Text = "I0A";
            // 
            // txtI0Mag
            // 
            txtI0Mag.AutoSize = true;
            txtI0Mag.Location = new Point(354, 62);
            txtI0Mag.Name = "txtI0Mag";
            txtI0Mag.Size = new Size(16, 13);
            txtI0Mag.TabIndex = 94;
            txtI0Mag.Text = "I0";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label14.Location = new Point(336, 62);
            label14.Name = "label14";
            label14.Size = new Size(22, 13);
            label14.TabIndex = 93;
            label14.Text = "I0:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label15.Location = new Point(394, 14);
            label15.Name = "label15";
            label15.Size = new Size(38, 13);
            label15.TabIndex = 92;
            label15.Text = "angle";
            label15.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label17.Location = new Point(354, 14);
            label17.Name = "label17";
            label17.Size = new Size(30, 13);
            label17.TabIndex = 91;
            label17.Text = "mag";
            label17.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtI2Angle
            // 
            txtI2Angle.AutoSize = true;
            txtI2Angle.Location = new Point(397, 46);
            txtI2Angle.Name = "txtI2Angle";
            txtI2Angle.Size = new Size(23, 13);
            txtI2Angle.TabIndex = 90;
            txtI2Angle.Text = "I2A";
            // 
            // txtI1Angle
            // 
            txtI1Angle.AutoSize = true;
            txtI1Angle.Location = new Point(397, 30);
            txtI1Angle.Name = "txtI1Angle";
            txtI1Angle.Size = new Size(23, 13);
            txtI1Angle.TabIndex = 89;
            txtI1Angle.Text = "I1A";
            // 
            // txtI2Mag
            // 
            txtI2Mag.AutoSize = true;
            txtI2Mag.Location = new Point(354, 46);
            txtI2Mag.Name = "txtI2Mag";
            txtI2Mag.Size = new Size(16, 13);
            txtI2Mag.TabIndex = 88;
            txtI2Mag.Text = "I2";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label23.Location = new Point(336, 46);
            label23.Name = "label23";
            label23.Size = new Size(22, 13);
            label23.TabIndex = 87;
            label23.Text = "I2:";
            label23.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtI1Mag
            // 
            txtI1Mag.AutoSize = true;
            txtI1Mag.Location = new Point(354, 30);
            txtI1Mag.Name = "txtI1Mag";
            txtI1Mag.Size = new Size(16, 13);
            txtI1Mag.TabIndex = 86;
            txtI1Mag.Text = "I1";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label27.Location = new Point(336, 30);
            label27.Name = "label27";
            label27.Size = new Size(22, 13);
            label27.TabIndex = 85;
            label27.Text = "I1:";
            label27.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtV0Angle
            // 
            txtV0Angle.AutoSize = true;
            txtV0Angle.Location = new Point(299, 62);
            txtV0Angle.Name = "txtV0Angle";
            txtV0Angle.Size = new Size(27, 13);
            txtV0Angle.TabIndex = 84;
            txtV0Angle.Text = "V0A";
            // 
            // txtV0Mag
            // 
            txtV0Mag.AutoSize = true;
            txtV0Mag.Location = new Point(254, 62);
            txtV0Mag.Name = "txtV0Mag";
            txtV0Mag.Size = new Size(20, 13);
            txtV0Mag.TabIndex = 83;
            txtV0Mag.Text = "V0";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label30.Location = new Point(232, 62);
            label30.Name = "label30";
            label30.Size = new Size(26, 13);
            label30.TabIndex = 82;
            label30.Text = "V0:";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label31.Location = new Point(296, 14);
            label31.Name = "label31";
            label31.Size = new Size(38, 13);
            label31.TabIndex = 81;
            label31.Text = "angle";
            label31.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label32.Location = new Point(254, 14);
            label32.Name = "label32";
            label32.Size = new Size(30, 13);
            label32.TabIndex = 80;
            label32.Text = "mag";
            label32.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtV2Angle
            // 
            txtV2Angle.AutoSize = true;
            txtV2Angle.Location = new Point(299, 46);
            txtV2Angle.Name = "txtV2Angle";
            txtV2Angle.Size = new Size(27, 13);
            txtV2Angle.TabIndex = 79;
            txtV2Angle.Text = "V2A";
            // 
            // txtV1Angle
            // 
            txtV1Angle.AutoSize = true;
            txtV1Angle.Location = new Point(299, 30);
            txtV1Angle.Name = "txtV1Angle";
            txtV1Angle.Size = new Size(27, 13);
            txtV1Angle.TabIndex = 78;
            txtV1Angle.Text = "V1A";
            // 
            // txtV2Mag
            // 
            txtV2Mag.AutoSize = true;
            txtV2Mag.Location = new Point(254, 46);
            txtV2Mag.Name = "txtV2Mag";
            txtV2Mag.Size = new Size(20, 13);
            txtV2Mag.TabIndex = 77;
            txtV2Mag.Text = "V2";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label36.Location = new Point(232, 46);
            label36.Name = "label36";
            label36.Size = new Size(26, 13);
            label36.TabIndex = 76;
            label36.Text = "V2:";
            label36.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtV1Mag
            // 
            txtV1Mag.AutoSize = true;
            txtV1Mag.Location = new Point(254, 30);
            txtV1Mag.Name = "txtV1Mag";
            txtV1Mag.Size = new Size(20, 13);
            txtV1Mag.TabIndex = 75;
            txtV1Mag.Text = "V1";
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label38.Location = new Point(232, 30);
            label38.Name = "label38";
            label38.Size = new Size(26, 13);
            label38.TabIndex = 74;
            label38.Text = "V1:";
            label38.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtICAngle
            // 
            txtICAngle.AutoSize = true;
            txtICAngle.Location = new Point(170, 62);
            txtICAngle.Name = "txtICAngle";
            txtICAngle.Size = new Size(23, 13);
            txtICAngle.TabIndex = 73;
            txtICAngle.Text = "IcA";
            // 
            // txtICMag
            // 
            txtICMag.AutoSize = true;
            txtICMag.Location = new Point(128, 62);
            txtICMag.Name = "txtICMag";
            txtICMag.Size = new Size(16, 13);
            txtICMag.TabIndex = 72;
            txtICMag.Text = "Ic";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label11.Location = new Point(109, 62);
            label11.Name = "label11";
            label11.Size = new Size(23, 13);
            label11.TabIndex = 71;
            label11.Text = "IC:";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label12.Location = new Point(167, 14);
            label12.Name = "label12";
            label12.Size = new Size(38, 13);
            label12.TabIndex = 70;
            label12.Text = "angle";
            label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label13.Location = new Point(128, 14);
            label13.Name = "label13";
            label13.Size = new Size(30, 13);
            label13.TabIndex = 69;
            label13.Text = "mag";
            label13.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtIBAngle
            // 
            txtIBAngle.AutoSize = true;
            txtIBAngle.Location = new Point(170, 46);
            txtIBAngle.Name = "txtIBAngle";
            txtIBAngle.Size = new Size(23, 13);
            txtIBAngle.TabIndex = 68;
            txtIBAngle.Text = "IbA";
            // 
            // txtIAAngle
            // 
            txtIAAngle.AutoSize = true;
            txtIAAngle.Location = new Point(170, 30);
            txtIAAngle.Name = "txtIAAngle";
            txtIAAngle.Size = new Size(23, 13);
            txtIAAngle.TabIndex = 67;
            txtIAAngle.Text = "IaA";
            // 
            // txtIBMag
            // 
            txtIBMag.AutoSize = true;
            txtIBMag.Location = new Point(128, 46);
            txtIBMag.Name = "txtIBMag";
            txtIBMag.Size = new Size(16, 13);
            txtIBMag.TabIndex = 66;
            txtIBMag.Text = "Ib";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label18.Location = new Point(109, 46);
            label18.Name = "label18";
            label18.Size = new Size(23, 13);
            label18.TabIndex = 65;
            label18.Text = "IB:";
            label18.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtIAMag
            // 
            txtIAMag.AutoSize = true;
            txtIAMag.Location = new Point(128, 30);
            txtIAMag.Name = "txtIAMag";
            txtIAMag.Size = new Size(16, 13);
            txtIAMag.TabIndex = 64;
            txtIAMag.Text = "Ia";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label20.Location = new Point(109, 30);
            label20.Name = "label20";
            label20.Size = new Size(23, 13);
            label20.TabIndex = 63;
            label20.Text = "IA:";
            label20.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtVCAngle
            // 
            txtVCAngle.AutoSize = true;
            txtVCAngle.Location = new Point(72, 62);
            txtVCAngle.Name = "txtVCAngle";
            txtVCAngle.Size = new Size(27, 13);
            txtVCAngle.TabIndex = 62;
            txtVCAngle.Text = "VcA";
            // 
            // txtVCMag
            // 
            txtVCMag.AutoSize = true;
            txtVCMag.Location = new Point(28, 62);
            txtVCMag.Name = "txtVCMag";
            txtVCMag.Size = new Size(20, 13);
            txtVCMag.TabIndex = 61;
            txtVCMag.Text = "Vc";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label16.Location = new Point(5, 62);
            label16.Name = "label16";
            label16.Size = new Size(27, 13);
            label16.TabIndex = 60;
            label16.Text = "VC:";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label25.Location = new Point(69, 14);
            label25.Name = "label25";
            label25.Size = new Size(38, 13);
            label25.TabIndex = 47;
            label25.Text = "angle";
            label25.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label26.Location = new Point(28, 14);
            label26.Name = "label26";
            label26.Size = new Size(30, 13);
            label26.TabIndex = 46;
            label26.Text = "mag";
            label26.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtVBAngle
            // 
            txtVBAngle.AutoSize = true;
            txtVBAngle.Location = new Point(72, 46);
            txtVBAngle.Name = "txtVBAngle";
            txtVBAngle.Size = new Size(27, 13);
            txtVBAngle.TabIndex = 35;
            txtVBAngle.Text = "VbA";
            // 
            // txtVAAngle
            // 
            txtVAAngle.AutoSize = true;
            txtVAAngle.Location = new Point(72, 30);
            txtVAAngle.Name = "txtVAAngle";
            txtVAAngle.Size = new Size(27, 13);
            txtVAAngle.TabIndex = 34;
            txtVAAngle.Text = "VaA";
            // 
            // txtVBMag
            // 
            txtVBMag.AutoSize = true;
            txtVBMag.Location = new Point(28, 46);
            txtVBMag.Name = "txtVBMag";
            txtVBMag.Size = new Size(20, 13);
            txtVBMag.TabIndex = 25;
            txtVBMag.Text = "Vb";
            // 
            // label48
            // 
            label48.AutoSize = true;
            label48.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label48.Location = new Point(5, 46);
            label48.Name = "label48";
            label48.Size = new Size(27, 13);
            label48.TabIndex = 24;
            label48.Text = "VB:";
            label48.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtVAMag
            // 
            txtVAMag.AutoSize = true;
            txtVAMag.Location = new Point(28, 30);
            txtVAMag.Name = "txtVAMag";
            txtVAMag.Size = new Size(20, 13);
            txtVAMag.TabIndex = 22;
            txtVAMag.Text = "Va";
            // 
            // label50
            // 
            label50.AutoSize = true;
            label50.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            label50.Location = new Point(5, 30);
            label50.Name = "label50";
            label50.Size = new Size(27, 13);
            label50.TabIndex = 21;
            label50.Text = "VA:";
            label50.TextAlign = ContentAlignment.MiddleRight;
            // 
            // labFieldNote
            // 
            labFieldNote.AutoSize = true;
            labFieldNote.Location = new Point(17, 42);
            labFieldNote.Name = "labFieldNote";
            labFieldNote.Size = new Size(58, 13);
            labFieldNote.TabIndex = 34;
            labFieldNote.Text = "Field Note:";
            labFieldNote.Visible = false;
            // 
            // labDateTime
            // 
            labDateTime.AutoSize = true;
            labDateTime.Location = new Point(17, 14);
            labDateTime.Name = "labDateTime";
            labDateTime.Size = new Size(56, 13);
            labDateTime.TabIndex = 33;
            labDateTime.Text = "DateTime:";
            labDateTime.Visible = false;
            // 
            // grpInfoMode
            // 
            grpInfoMode.Controls.Add(cmbDisplayInfo);
            grpInfoMode.Controls.Add(labSymmChans);
            grpInfoMode.Controls.Add(cmbSymmChans);
            grpInfoMode.Controls.Add(labPhaseSeq);
            grpInfoMode.Controls.Add(cmbPhaseSeq);
            grpInfoMode.Location = new Point(298, 586);
            grpInfoMode.Name = "grpInfoMode";
            grpInfoMode.Size = new Size(110, 100);
            grpInfoMode.TabIndex = 41;
            grpInfoMode.TabStop = false;
            grpInfoMode.Text = "Display:";
            // 
            // cmbDisplayInfo
            // 
            cmbDisplayInfo.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbDisplayInfo.FormattingEnabled = true;
            cmbDisplayInfo.Items.AddRange(new object[] { "None", "Power", "Symm Comp", "DC" });
            cmbDisplayInfo.Location = new Point(20, 16);
            cmbDisplayInfo.Name = "cmbDisplayInfo";
            cmbDisplayInfo.Size = new Size(81, 21);
            cmbDisplayInfo.TabIndex = 49;
            cmbDisplayInfo.SelectedIndexChanged += new EventHandler(cmbDisplayInfo_SelectedIndexChanged);
            // 
            // labSymmChans
            // 
            labSymmChans.AutoSize = true;
            labSymmChans.Location = new Point(6, 47);
            labSymmChans.Name = "labSymmChans";
            labSymmChans.Size = new Size(40, 13);
            labSymmChans.TabIndex = 48;
            labSymmChans.Text = "Chans:";
            // 
            // cmbSymmChans
            // 
            cmbSymmChans.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbSymmChans.FormattingEnabled = true;
            cmbSymmChans.Items.AddRange(new object[] { "P-G", "P-P" });
            cmbSymmChans.Location = new Point(46, 44);
            cmbSymmChans.Name = "cmbSymmChans";
            cmbSymmChans.Size = new Size(55, 21);
            cmbSymmChans.TabIndex = 47;
            cmbSymmChans.SelectedValueChanged += new EventHandler(cmbSymmChans_SelectedValueChanged);
            // 
            // labPhaseSeq
            // 
            labPhaseSeq.AutoSize = true;
            labPhaseSeq.Location = new Point(17, 73);
            labPhaseSeq.Name = "labPhaseSeq";
            labPhaseSeq.Size = new Size(29, 13);
            labPhaseSeq.TabIndex = 42;
            labPhaseSeq.Text = "Seq:";
            // 
            // cmbPhaseSeq
            // 
            cmbPhaseSeq.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbPhaseSeq.FormattingEnabled = true;
            cmbPhaseSeq.Items.AddRange(new object[] { "ABC", "ACB" });
            cmbPhaseSeq.Location = new Point(46, 70);
            cmbPhaseSeq.Name = "cmbPhaseSeq";
            cmbPhaseSeq.Size = new Size(55, 21);
            cmbPhaseSeq.TabIndex = 41;
            cmbPhaseSeq.SelectedValueChanged += new EventHandler(cmbPhaseSeq_SelectedValueChanged);
            // 
            // grpWaveform
            // 
            grpWaveform.Controls.Add(label6);
            grpWaveform.Controls.Add(txtWCFieldNote);
            grpWaveform.Controls.Add(edWCStatus);
            grpWaveform.Controls.Add(labCycles);
            grpWaveform.Controls.Add(edWCDuration);
            grpWaveform.Controls.Add(labDuration);
            grpWaveform.Controls.Add(butStopWC);
            grpWaveform.Controls.Add(butStartWC);
            grpWaveform.Location = new Point(414, 586);
            grpWaveform.Name = "grpWaveform";
            grpWaveform.Size = new Size(250, 133);
            grpWaveform.TabIndex = 42;
            grpWaveform.TabStop = false;
            grpWaveform.Text = "Waveform Capture";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(11, 48);
            label6.Name = "label6";
            label6.Size = new Size(58, 13);
            label6.TabIndex = 36;
            label6.Text = "Field Note:";
            // 
            // txtWCFieldNote
            // 
            txtWCFieldNote.Location = new Point(7, 68);
            txtWCFieldNote.Multiline = true;
            txtWCFieldNote.Name = "txtWCFieldNote";
            txtWCFieldNote.ScrollBars = ScrollBars.Vertical;
            txtWCFieldNote.Size = new Size(237, 58);
            txtWCFieldNote.TabIndex = 35;
            // 
            // edWCStatus
            // 
            edWCStatus.BackColor = Color.Red;
            edWCStatus.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
            edWCStatus.HideSelection = false;
            edWCStatus.Location = new Point(148, 17);
            edWCStatus.Name = "edWCStatus";
            edWCStatus.ReadOnly = true;
            edWCStatus.Size = new Size(81, 20);
            edWCStatus.TabIndex = 34;
            edWCStatus.TabStop = false;
            edWCStatus.Text = "Stopped";
            edWCStatus.TextAlign = HorizontalAlignment.Center;
            edWCStatus.Visible = false;
            // 
            // labCycles
            // 
            labCycles.AutoSize = true;
            labCycles.Location = new Point(174, 46);
            labCycles.Name = "labCycles";
            labCycles.Size = new Size(37, 13);
            labCycles.TabIndex = 33;
            labCycles.Text = "cycles";
            // 
            // edWCDuration
            // 
            edWCDuration.Location = new Point(130, 44);
            edWCDuration.Name = "edWCDuration";
            edWCDuration.Size = new Size(44, 20);
            edWCDuration.TabIndex = 32;
            // 
            // labDuration
            // 
            labDuration.AutoSize = true;
            labDuration.Location = new Point(82, 47);
            labDuration.Name = "labDuration";
            labDuration.Size = new Size(50, 13);
            labDuration.TabIndex = 31;
            labDuration.Text = "Duration:";
            // 
            // butStopWC
            // 
            butStopWC.Location = new Point(75, 17);
            butStopWC.Name = "butStopWC";
            butStopWC.Size = new Size(55, 23);
            butStopWC.TabIndex = 30;
            butStopWC.Text = "Stop";
            butStopWC.UseVisualStyleBackColor = true;
            butStopWC.Click += new EventHandler(butStopWC_Click);
            // 
            // butStartWC
            // 
            butStartWC.Location = new Point(11, 17);
            butStartWC.Name = "butStartWC";
            butStartWC.Size = new Size(55, 23);
            butStartWC.TabIndex = 29;
            butStartWC.Text = "Start";
            butStartWC.UseVisualStyleBackColor = true;
            butStartWC.Click += new EventHandler(butStartWC_Click);
            // 
            // butCapture
            // 
            butCapture.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            butCapture.ButtonDisplayStyle = ToolStripItemDisplayStyle.Image;
            butCapture.ButtonImage = AlveLix.Properties.Resources.j0441489;
            butCapture.ButtonScalling = new Size(24, 24);
            butCapture.ButtonText = "Capture";
            butCapture.Dock = DockStyle.None;
            butCapture.GripStyle = ToolStripGripStyle.Hidden;
            butCapture.ImageScalingSize = new Size(24, 24);
            butCapture.LastFileName = "";
            butCapture.Location = new Point(676, 418);
            butCapture.Name = "butCapture";
            butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            butCapture.Size = new Size(43, 31);
            butCapture.Stretch = true;
            butCapture.TabIndex = 32;
            butCapture.Text = "Save To Clipboard";
            butCapture.Click += new EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(butCapture_Click);
            butCapture.SaveTypeChanged += new EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(butCapture_SaveTypeChanged);
            // 
            // Snapshot
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            BackColor = SystemColors.Control;
            ClientSize = new Size(840, 721);
            Controls.Add(panel1);
            Controls.Add(grpWaveform);
            Controls.Add(butCapture);
            Controls.Add(grpInfoMode);
            Controls.Add(butZoomForward);
            Controls.Add(grpSnapshot);
            Controls.Add(butZoomBack);
            Controls.Add(butHarmonics);
            Controls.Add(butResetZoom);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.None;
            Name = "Snapshot";
            Text = "Snapshot";
            Load += new EventHandler(Snapshot_Load);
            Scroll += new ScrollEventHandler(Snapshot_Scroll);
            SizeChanged += new EventHandler(Snapshot_SizeChanged);
            VisibleChanged += new EventHandler(Snapshot_VisibleChanged);
            Paint += new PaintEventHandler(Snapshot_Paint);
            Resize += new EventHandler(Snapshot_Resize);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)c1Chart1).EndInit();
            grpSnapshot.ResumeLayout(false);
            grpSnapshot.PerformLayout();
            grpInfo.ResumeLayout(false);
            grpInfo.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            grpDC.ResumeLayout(false);
            grpDC.PerformLayout();
            grpSymComp.ResumeLayout(false);
            grpSymComp.PerformLayout();
            grpInfoMode.ResumeLayout(false);
            grpInfoMode.PerformLayout();
            grpWaveform.ResumeLayout(false);
            grpWaveform.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
