namespace AlveLix
{
    partial class RxDebugDialog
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
            this.labTitle = new System.Windows.Forms.Label();
            this.butEnable = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.butSetACFreq = new System.Windows.Forms.Button();
            this.txtACFreq = new System.Windows.Forms.TextBox();
            this.labACFreq = new System.Windows.Forms.Label();
            this.grpCurrent = new System.Windows.Forms.GroupBox();
            this.grpIAngles = new System.Windows.Forms.GroupBox();
            this.butSetIAngles = new System.Windows.Forms.Button();
            this.labL2IAngle = new System.Windows.Forms.Label();
            this.txtL2IAngle = new System.Windows.Forms.TextBox();
            this.labL3IAngle = new System.Windows.Forms.Label();
            this.txtL3IAngle = new System.Windows.Forms.TextBox();
            this.labNIAngle = new System.Windows.Forms.Label();
            this.txtNIAngle = new System.Windows.Forms.TextBox();
            this.labGIAngle = new System.Windows.Forms.Label();
            this.txtGIAngle = new System.Windows.Forms.TextBox();
            this.labL1IAngle = new System.Windows.Forms.Label();
            this.txtL1IAngle = new System.Windows.Forms.TextBox();
            this.grpIMag = new System.Windows.Forms.GroupBox();
            this.butSetIMag = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtL2IMag = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtL3IMag = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNIMag = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtGIMag = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtL1IMag = new System.Windows.Forms.TextBox();
            this.grpVoltage = new System.Windows.Forms.GroupBox();
            this.grpVmag = new System.Windows.Forms.GroupBox();
            this.butSetVMag = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.txtL2VMag = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtL3VMag = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNVMag = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtGVMag = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.txtL1VMag = new System.Windows.Forms.TextBox();
            this.grpVAngles = new System.Windows.Forms.GroupBox();
            this.butSetVAngles = new System.Windows.Forms.Button();
            this.labL2VAngle = new System.Windows.Forms.Label();
            this.txtL2VAngle = new System.Windows.Forms.TextBox();
            this.labL3VAngle = new System.Windows.Forms.Label();
            this.txtL3VAngle = new System.Windows.Forms.TextBox();
            this.labNVAngle = new System.Windows.Forms.Label();
            this.txtNVAngle = new System.Windows.Forms.TextBox();
            this.labGVAngle = new System.Windows.Forms.Label();
            this.txtGVAngle = new System.Windows.Forms.TextBox();
            this.labL1VAngle = new System.Windows.Forms.Label();
            this.txtL1VAngle = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.grpHarm2 = new System.Windows.Forms.GroupBox();
            this.label22 = new System.Windows.Forms.Label();
            this.txtHarm2Dur = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.butHarm2Set = new System.Windows.Forms.Button();
            this.butHarm2Enable = new System.Windows.Forms.Button();
            this.cmbHarm2Chan = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.txtHarm2Mag = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtHarm2Freq = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.grpHarm1 = new System.Windows.Forms.GroupBox();
            this.label20 = new System.Windows.Forms.Label();
            this.txtHarm1Dur = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.butHarm1Set = new System.Windows.Forms.Button();
            this.butHarm1Enable = new System.Windows.Forms.Button();
            this.cmbHarm1Chan = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtHarm1Mag = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtHarm1Freq = new System.Windows.Forms.TextBox();
            this.labHarmFreq = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpCurrent.SuspendLayout();
            this.grpIAngles.SuspendLayout();
            this.grpIMag.SuspendLayout();
            this.grpVoltage.SuspendLayout();
            this.grpVmag.SuspendLayout();
            this.grpVAngles.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpHarm2.SuspendLayout();
            this.grpHarm1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(240, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(115, 37);
            this.labTitle.TabIndex = 18;
            this.labTitle.Text = "Debug";
            // 
            // butEnable
            // 
            this.butEnable.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butEnable.Location = new System.Drawing.Point(260, 422);
            this.butEnable.Name = "butEnable";
            this.butEnable.Size = new System.Drawing.Size(75, 28);
            this.butEnable.TabIndex = 24;
            this.butEnable.Text = "Enable";
            this.butEnable.UseVisualStyleBackColor = true;
            this.butEnable.Click += new System.EventHandler(this.butEnable_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Location = new System.Drawing.Point(16, 49);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(563, 346);
            this.tabControl1.TabIndex = 25;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.butSetACFreq);
            this.tabPage1.Controls.Add(this.txtACFreq);
            this.tabPage1.Controls.Add(this.labACFreq);
            this.tabPage1.Controls.Add(this.grpCurrent);
            this.tabPage1.Controls.Add(this.grpVoltage);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(555, 320);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Fundamental";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // butSetACFreq
            // 
            this.butSetACFreq.Location = new System.Drawing.Point(209, 231);
            this.butSetACFreq.Name = "butSetACFreq";
            this.butSetACFreq.Size = new System.Drawing.Size(59, 23);
            this.butSetACFreq.TabIndex = 28;
            this.butSetACFreq.Text = "Set";
            this.butSetACFreq.UseVisualStyleBackColor = true;
            this.butSetACFreq.Click += new System.EventHandler(this.butSetACFreq_Click);
            // 
            // txtACFreq
            // 
            this.txtACFreq.Location = new System.Drawing.Point(142, 233);
            this.txtACFreq.Name = "txtACFreq";
            this.txtACFreq.Size = new System.Drawing.Size(62, 20);
            this.txtACFreq.TabIndex = 27;
            // 
            // labACFreq
            // 
            this.labACFreq.AutoSize = true;
            this.labACFreq.Location = new System.Drawing.Point(96, 236);
            this.labACFreq.Name = "labACFreq";
            this.labACFreq.Size = new System.Drawing.Size(45, 13);
            this.labACFreq.TabIndex = 26;
            this.labACFreq.Text = "AC Freq";
            // 
            // grpCurrent
            // 
            this.grpCurrent.Controls.Add(this.grpIAngles);
            this.grpCurrent.Controls.Add(this.grpIMag);
            this.grpCurrent.Location = new System.Drawing.Point(199, 6);
            this.grpCurrent.Name = "grpCurrent";
            this.grpCurrent.Size = new System.Drawing.Size(190, 207);
            this.grpCurrent.TabIndex = 25;
            this.grpCurrent.TabStop = false;
            this.grpCurrent.Text = "Current";
            // 
            // grpIAngles
            // 
            this.grpIAngles.Controls.Add(this.butSetIAngles);
            this.grpIAngles.Controls.Add(this.labL2IAngle);
            this.grpIAngles.Controls.Add(this.txtL2IAngle);
            this.grpIAngles.Controls.Add(this.labL3IAngle);
            this.grpIAngles.Controls.Add(this.txtL3IAngle);
            this.grpIAngles.Controls.Add(this.labNIAngle);
            this.grpIAngles.Controls.Add(this.txtNIAngle);
            this.grpIAngles.Controls.Add(this.labGIAngle);
            this.grpIAngles.Controls.Add(this.txtGIAngle);
            this.grpIAngles.Controls.Add(this.labL1IAngle);
            this.grpIAngles.Controls.Add(this.txtL1IAngle);
            this.grpIAngles.Location = new System.Drawing.Point(9, 19);
            this.grpIAngles.Name = "grpIAngles";
            this.grpIAngles.Size = new System.Drawing.Size(83, 178);
            this.grpIAngles.TabIndex = 12;
            this.grpIAngles.TabStop = false;
            this.grpIAngles.Text = "Angle";
            // 
            // butSetIAngles
            // 
            this.butSetIAngles.Location = new System.Drawing.Point(15, 147);
            this.butSetIAngles.Name = "butSetIAngles";
            this.butSetIAngles.Size = new System.Drawing.Size(59, 23);
            this.butSetIAngles.TabIndex = 10;
            this.butSetIAngles.Text = "Set";
            this.butSetIAngles.UseVisualStyleBackColor = true;
            this.butSetIAngles.Click += new System.EventHandler(this.butSetIAngles_Click);
            // 
            // labL2IAngle
            // 
            this.labL2IAngle.AutoSize = true;
            this.labL2IAngle.Location = new System.Drawing.Point(12, 46);
            this.labL2IAngle.Name = "labL2IAngle";
            this.labL2IAngle.Size = new System.Drawing.Size(19, 13);
            this.labL2IAngle.TabIndex = 9;
            this.labL2IAngle.Text = "L2";
            // 
            // txtL2IAngle
            // 
            this.txtL2IAngle.Location = new System.Drawing.Point(32, 43);
            this.txtL2IAngle.Name = "txtL2IAngle";
            this.txtL2IAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL2IAngle.TabIndex = 8;
            // 
            // labL3IAngle
            // 
            this.labL3IAngle.AutoSize = true;
            this.labL3IAngle.Location = new System.Drawing.Point(12, 72);
            this.labL3IAngle.Name = "labL3IAngle";
            this.labL3IAngle.Size = new System.Drawing.Size(19, 13);
            this.labL3IAngle.TabIndex = 7;
            this.labL3IAngle.Text = "L3";
            // 
            // txtL3IAngle
            // 
            this.txtL3IAngle.Location = new System.Drawing.Point(32, 69);
            this.txtL3IAngle.Name = "txtL3IAngle";
            this.txtL3IAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL3IAngle.TabIndex = 6;
            // 
            // labNIAngle
            // 
            this.labNIAngle.AutoSize = true;
            this.labNIAngle.Location = new System.Drawing.Point(16, 98);
            this.labNIAngle.Name = "labNIAngle";
            this.labNIAngle.Size = new System.Drawing.Size(15, 13);
            this.labNIAngle.TabIndex = 5;
            this.labNIAngle.Text = "N";
            // 
            // txtNIAngle
            // 
            this.txtNIAngle.Location = new System.Drawing.Point(32, 95);
            this.txtNIAngle.Name = "txtNIAngle";
            this.txtNIAngle.Size = new System.Drawing.Size(42, 20);
            this.txtNIAngle.TabIndex = 4;
            // 
            // labGIAngle
            // 
            this.labGIAngle.AutoSize = true;
            this.labGIAngle.Location = new System.Drawing.Point(16, 124);
            this.labGIAngle.Name = "labGIAngle";
            this.labGIAngle.Size = new System.Drawing.Size(15, 13);
            this.labGIAngle.TabIndex = 3;
            this.labGIAngle.Text = "G";
            // 
            // txtGIAngle
            // 
            this.txtGIAngle.Location = new System.Drawing.Point(32, 121);
            this.txtGIAngle.Name = "txtGIAngle";
            this.txtGIAngle.Size = new System.Drawing.Size(42, 20);
            this.txtGIAngle.TabIndex = 2;
            // 
            // labL1IAngle
            // 
            this.labL1IAngle.AutoSize = true;
            this.labL1IAngle.Location = new System.Drawing.Point(12, 20);
            this.labL1IAngle.Name = "labL1IAngle";
            this.labL1IAngle.Size = new System.Drawing.Size(19, 13);
            this.labL1IAngle.TabIndex = 1;
            this.labL1IAngle.Text = "L1";
            // 
            // txtL1IAngle
            // 
            this.txtL1IAngle.Location = new System.Drawing.Point(32, 17);
            this.txtL1IAngle.Name = "txtL1IAngle";
            this.txtL1IAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL1IAngle.TabIndex = 0;
            // 
            // grpIMag
            // 
            this.grpIMag.Controls.Add(this.butSetIMag);
            this.grpIMag.Controls.Add(this.label1);
            this.grpIMag.Controls.Add(this.txtL2IMag);
            this.grpIMag.Controls.Add(this.label2);
            this.grpIMag.Controls.Add(this.txtL3IMag);
            this.grpIMag.Controls.Add(this.label3);
            this.grpIMag.Controls.Add(this.txtNIMag);
            this.grpIMag.Controls.Add(this.label4);
            this.grpIMag.Controls.Add(this.txtGIMag);
            this.grpIMag.Controls.Add(this.label5);
            this.grpIMag.Controls.Add(this.txtL1IMag);
            this.grpIMag.Location = new System.Drawing.Point(98, 19);
            this.grpIMag.Name = "grpIMag";
            this.grpIMag.Size = new System.Drawing.Size(83, 178);
            this.grpIMag.TabIndex = 12;
            this.grpIMag.TabStop = false;
            this.grpIMag.Text = "RMS";
            // 
            // butSetIMag
            // 
            this.butSetIMag.Location = new System.Drawing.Point(15, 147);
            this.butSetIMag.Name = "butSetIMag";
            this.butSetIMag.Size = new System.Drawing.Size(59, 23);
            this.butSetIMag.TabIndex = 10;
            this.butSetIMag.Text = "Set";
            this.butSetIMag.UseVisualStyleBackColor = true;
            this.butSetIMag.Click += new System.EventHandler(this.butSetIMag_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(19, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "L2";
            // 
            // txtL2IMag
            // 
            this.txtL2IMag.Location = new System.Drawing.Point(32, 43);
            this.txtL2IMag.Name = "txtL2IMag";
            this.txtL2IMag.Size = new System.Drawing.Size(42, 20);
            this.txtL2IMag.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 72);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(19, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "L3";
            // 
            // txtL3IMag
            // 
            this.txtL3IMag.Location = new System.Drawing.Point(32, 69);
            this.txtL3IMag.Name = "txtL3IMag";
            this.txtL3IMag.Size = new System.Drawing.Size(42, 20);
            this.txtL3IMag.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 98);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(15, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "N";
            // 
            // txtNIMag
            // 
            this.txtNIMag.Location = new System.Drawing.Point(32, 95);
            this.txtNIMag.Name = "txtNIMag";
            this.txtNIMag.Size = new System.Drawing.Size(42, 20);
            this.txtNIMag.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(16, 124);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(15, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "G";
            // 
            // txtGIMag
            // 
            this.txtGIMag.Location = new System.Drawing.Point(32, 121);
            this.txtGIMag.Name = "txtGIMag";
            this.txtGIMag.Size = new System.Drawing.Size(42, 20);
            this.txtGIMag.TabIndex = 2;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(19, 13);
            this.label5.TabIndex = 1;
            this.label5.Text = "L1";
            // 
            // txtL1IMag
            // 
            this.txtL1IMag.Location = new System.Drawing.Point(32, 17);
            this.txtL1IMag.Name = "txtL1IMag";
            this.txtL1IMag.Size = new System.Drawing.Size(42, 20);
            this.txtL1IMag.TabIndex = 0;
            // 
            // grpVoltage
            // 
            this.grpVoltage.Controls.Add(this.grpVmag);
            this.grpVoltage.Controls.Add(this.grpVAngles);
            this.grpVoltage.Location = new System.Drawing.Point(6, 6);
            this.grpVoltage.Name = "grpVoltage";
            this.grpVoltage.Size = new System.Drawing.Size(187, 207);
            this.grpVoltage.TabIndex = 24;
            this.grpVoltage.TabStop = false;
            this.grpVoltage.Text = "Voltage";
            // 
            // grpVmag
            // 
            this.grpVmag.Controls.Add(this.butSetVMag);
            this.grpVmag.Controls.Add(this.label6);
            this.grpVmag.Controls.Add(this.txtL2VMag);
            this.grpVmag.Controls.Add(this.label7);
            this.grpVmag.Controls.Add(this.txtL3VMag);
            this.grpVmag.Controls.Add(this.label8);
            this.grpVmag.Controls.Add(this.txtNVMag);
            this.grpVmag.Controls.Add(this.label9);
            this.grpVmag.Controls.Add(this.txtGVMag);
            this.grpVmag.Controls.Add(this.label10);
            this.grpVmag.Controls.Add(this.txtL1VMag);
            this.grpVmag.Location = new System.Drawing.Point(95, 19);
            this.grpVmag.Name = "grpVmag";
            this.grpVmag.Size = new System.Drawing.Size(83, 178);
            this.grpVmag.TabIndex = 11;
            this.grpVmag.TabStop = false;
            this.grpVmag.Text = "RMS";
            // 
            // butSetVMag
            // 
            this.butSetVMag.Location = new System.Drawing.Point(15, 147);
            this.butSetVMag.Name = "butSetVMag";
            this.butSetVMag.Size = new System.Drawing.Size(59, 23);
            this.butSetVMag.TabIndex = 10;
            this.butSetVMag.Text = "Set";
            this.butSetVMag.UseVisualStyleBackColor = true;
            this.butSetVMag.Click += new System.EventHandler(this.butSetVMag_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 46);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(19, 13);
            this.label6.TabIndex = 9;
            this.label6.Text = "L2";
            // 
            // txtL2VMag
            // 
            this.txtL2VMag.Location = new System.Drawing.Point(32, 43);
            this.txtL2VMag.Name = "txtL2VMag";
            this.txtL2VMag.Size = new System.Drawing.Size(42, 20);
            this.txtL2VMag.TabIndex = 8;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(19, 13);
            this.label7.TabIndex = 7;
            this.label7.Text = "L3";
            // 
            // txtL3VMag
            // 
            this.txtL3VMag.Location = new System.Drawing.Point(32, 69);
            this.txtL3VMag.Name = "txtL3VMag";
            this.txtL3VMag.Size = new System.Drawing.Size(42, 20);
            this.txtL3VMag.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 98);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(15, 13);
            this.label8.TabIndex = 5;
            this.label8.Text = "N";
            // 
            // txtNVMag
            // 
            this.txtNVMag.Location = new System.Drawing.Point(32, 95);
            this.txtNVMag.Name = "txtNVMag";
            this.txtNVMag.Size = new System.Drawing.Size(42, 20);
            this.txtNVMag.TabIndex = 4;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(16, 124);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(15, 13);
            this.label9.TabIndex = 3;
            this.label9.Text = "G";
            // 
            // txtGVMag
            // 
            this.txtGVMag.Location = new System.Drawing.Point(32, 121);
            this.txtGVMag.Name = "txtGVMag";
            this.txtGVMag.Size = new System.Drawing.Size(42, 20);
            this.txtGVMag.TabIndex = 2;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 20);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(19, 13);
            this.label10.TabIndex = 1;
            this.label10.Text = "L1";
            // 
            // txtL1VMag
            // 
            this.txtL1VMag.Location = new System.Drawing.Point(32, 17);
            this.txtL1VMag.Name = "txtL1VMag";
            this.txtL1VMag.Size = new System.Drawing.Size(42, 20);
            this.txtL1VMag.TabIndex = 0;
            // 
            // grpVAngles
            // 
            this.grpVAngles.Controls.Add(this.butSetVAngles);
            this.grpVAngles.Controls.Add(this.labL2VAngle);
            this.grpVAngles.Controls.Add(this.txtL2VAngle);
            this.grpVAngles.Controls.Add(this.labL3VAngle);
            this.grpVAngles.Controls.Add(this.txtL3VAngle);
            this.grpVAngles.Controls.Add(this.labNVAngle);
            this.grpVAngles.Controls.Add(this.txtNVAngle);
            this.grpVAngles.Controls.Add(this.labGVAngle);
            this.grpVAngles.Controls.Add(this.txtGVAngle);
            this.grpVAngles.Controls.Add(this.labL1VAngle);
            this.grpVAngles.Controls.Add(this.txtL1VAngle);
            this.grpVAngles.Location = new System.Drawing.Point(6, 19);
            this.grpVAngles.Name = "grpVAngles";
            this.grpVAngles.Size = new System.Drawing.Size(83, 178);
            this.grpVAngles.TabIndex = 11;
            this.grpVAngles.TabStop = false;
            this.grpVAngles.Text = "Angle";
            // 
            // butSetVAngles
            // 
            this.butSetVAngles.Location = new System.Drawing.Point(15, 147);
            this.butSetVAngles.Name = "butSetVAngles";
            this.butSetVAngles.Size = new System.Drawing.Size(59, 23);
            this.butSetVAngles.TabIndex = 10;
            this.butSetVAngles.Text = "Set";
            this.butSetVAngles.UseVisualStyleBackColor = true;
            this.butSetVAngles.Click += new System.EventHandler(this.butSetVAngles_Click);
            // 
            // labL2VAngle
            // 
            this.labL2VAngle.AutoSize = true;
            this.labL2VAngle.Location = new System.Drawing.Point(12, 46);
            this.labL2VAngle.Name = "labL2VAngle";
            this.labL2VAngle.Size = new System.Drawing.Size(19, 13);
            this.labL2VAngle.TabIndex = 9;
            this.labL2VAngle.Text = "L2";
            // 
            // txtL2VAngle
            // 
            this.txtL2VAngle.Location = new System.Drawing.Point(32, 43);
            this.txtL2VAngle.Name = "txtL2VAngle";
            this.txtL2VAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL2VAngle.TabIndex = 8;
            // 
            // labL3VAngle
            // 
            this.labL3VAngle.AutoSize = true;
            this.labL3VAngle.Location = new System.Drawing.Point(12, 72);
            this.labL3VAngle.Name = "labL3VAngle";
            this.labL3VAngle.Size = new System.Drawing.Size(19, 13);
            this.labL3VAngle.TabIndex = 7;
            this.labL3VAngle.Text = "L3";
            // 
            // txtL3VAngle
            // 
            this.txtL3VAngle.Location = new System.Drawing.Point(32, 69);
            this.txtL3VAngle.Name = "txtL3VAngle";
            this.txtL3VAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL3VAngle.TabIndex = 6;
            // 
            // labNVAngle
            // 
            this.labNVAngle.AutoSize = true;
            this.labNVAngle.Location = new System.Drawing.Point(16, 98);
            this.labNVAngle.Name = "labNVAngle";
            this.labNVAngle.Size = new System.Drawing.Size(15, 13);
            this.labNVAngle.TabIndex = 5;
            this.labNVAngle.Text = "N";
            // 
            // txtNVAngle
            // 
            this.txtNVAngle.Location = new System.Drawing.Point(32, 95);
            this.txtNVAngle.Name = "txtNVAngle";
            this.txtNVAngle.Size = new System.Drawing.Size(42, 20);
            this.txtNVAngle.TabIndex = 4;
            // 
            // labGVAngle
            // 
            this.labGVAngle.AutoSize = true;
            this.labGVAngle.Location = new System.Drawing.Point(16, 124);
            this.labGVAngle.Name = "labGVAngle";
            this.labGVAngle.Size = new System.Drawing.Size(15, 13);
            this.labGVAngle.TabIndex = 3;
            this.labGVAngle.Text = "G";
            // 
            // txtGVAngle
            // 
            this.txtGVAngle.Location = new System.Drawing.Point(32, 121);
            this.txtGVAngle.Name = "txtGVAngle";
            this.txtGVAngle.Size = new System.Drawing.Size(42, 20);
            this.txtGVAngle.TabIndex = 2;
            // 
            // labL1VAngle
            // 
            this.labL1VAngle.AutoSize = true;
            this.labL1VAngle.Location = new System.Drawing.Point(12, 20);
            this.labL1VAngle.Name = "labL1VAngle";
            this.labL1VAngle.Size = new System.Drawing.Size(19, 13);
            this.labL1VAngle.TabIndex = 1;
            this.labL1VAngle.Text = "L1";
            // 
            // txtL1VAngle
            // 
            this.txtL1VAngle.Location = new System.Drawing.Point(32, 17);
            this.txtL1VAngle.Name = "txtL1VAngle";
            this.txtL1VAngle.Size = new System.Drawing.Size(42, 20);
            this.txtL1VAngle.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpHarm2);
            this.tabPage2.Controls.Add(this.grpHarm1);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(555, 320);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Harmonics";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grpHarm2
            // 
            this.grpHarm2.Controls.Add(this.label22);
            this.grpHarm2.Controls.Add(this.txtHarm2Dur);
            this.grpHarm2.Controls.Add(this.label23);
            this.grpHarm2.Controls.Add(this.butHarm2Set);
            this.grpHarm2.Controls.Add(this.butHarm2Enable);
            this.grpHarm2.Controls.Add(this.cmbHarm2Chan);
            this.grpHarm2.Controls.Add(this.label15);
            this.grpHarm2.Controls.Add(this.label16);
            this.grpHarm2.Controls.Add(this.txtHarm2Mag);
            this.grpHarm2.Controls.Add(this.label17);
            this.grpHarm2.Controls.Add(this.label18);
            this.grpHarm2.Controls.Add(this.txtHarm2Freq);
            this.grpHarm2.Controls.Add(this.label19);
            this.grpHarm2.Location = new System.Drawing.Point(227, 33);
            this.grpHarm2.Name = "grpHarm2";
            this.grpHarm2.Size = new System.Drawing.Size(156, 202);
            this.grpHarm2.TabIndex = 10;
            this.grpHarm2.TabStop = false;
            this.grpHarm2.Text = "Harm 2";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(119, 99);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(20, 13);
            this.label22.TabIndex = 15;
            this.label22.Text = "ms";
            // 
            // txtHarm2Dur
            // 
            this.txtHarm2Dur.Location = new System.Drawing.Point(46, 96);
            this.txtHarm2Dur.Name = "txtHarm2Dur";
            this.txtHarm2Dur.Size = new System.Drawing.Size(73, 20);
            this.txtHarm2Dur.TabIndex = 14;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(20, 99);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(24, 13);
            this.label23.TabIndex = 13;
            this.label23.Text = "Dur";
            // 
            // butHarm2Set
            // 
            this.butHarm2Set.Location = new System.Drawing.Point(46, 123);
            this.butHarm2Set.Name = "butHarm2Set";
            this.butHarm2Set.Size = new System.Drawing.Size(75, 23);
            this.butHarm2Set.TabIndex = 10;
            this.butHarm2Set.Text = "Set";
            this.butHarm2Set.UseVisualStyleBackColor = true;
            this.butHarm2Set.Click += new System.EventHandler(this.butHarm2Set_Click);
            // 
            // butHarm2Enable
            // 
            this.butHarm2Enable.Location = new System.Drawing.Point(46, 152);
            this.butHarm2Enable.Name = "butHarm2Enable";
            this.butHarm2Enable.Size = new System.Drawing.Size(75, 23);
            this.butHarm2Enable.TabIndex = 8;
            this.butHarm2Enable.Text = "Enable";
            this.butHarm2Enable.UseVisualStyleBackColor = true;
            this.butHarm2Enable.Click += new System.EventHandler(this.butHarm2Enable_Click);
            // 
            // cmbHarm2Chan
            // 
            this.cmbHarm2Chan.FormattingEnabled = true;
            this.cmbHarm2Chan.Items.AddRange(new object[] {
            "L1",
            "L2",
            "L3",
            "N",
            "G"});
            this.cmbHarm2Chan.Location = new System.Drawing.Point(46, 69);
            this.cmbHarm2Chan.Name = "cmbHarm2Chan";
            this.cmbHarm2Chan.Size = new System.Drawing.Size(55, 21);
            this.cmbHarm2Chan.TabIndex = 7;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(12, 72);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(32, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "Chan";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(121, 46);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(23, 13);
            this.label16.TabIndex = 5;
            this.label16.Text = "rms";
            // 
            // txtHarm2Mag
            // 
            this.txtHarm2Mag.Location = new System.Drawing.Point(46, 43);
            this.txtHarm2Mag.Name = "txtHarm2Mag";
            this.txtHarm2Mag.Size = new System.Drawing.Size(73, 20);
            this.txtHarm2Mag.TabIndex = 4;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(16, 46);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(28, 13);
            this.label17.TabIndex = 3;
            this.label17.Text = "Mag";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(121, 20);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(18, 13);
            this.label18.TabIndex = 2;
            this.label18.Text = "hz";
            // 
            // txtHarm2Freq
            // 
            this.txtHarm2Freq.Location = new System.Drawing.Point(46, 17);
            this.txtHarm2Freq.Name = "txtHarm2Freq";
            this.txtHarm2Freq.Size = new System.Drawing.Size(73, 20);
            this.txtHarm2Freq.TabIndex = 1;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(16, 20);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(28, 13);
            this.label19.TabIndex = 0;
            this.label19.Text = "Freq";
            // 
            // grpHarm1
            // 
            this.grpHarm1.Controls.Add(this.label20);
            this.grpHarm1.Controls.Add(this.txtHarm1Dur);
            this.grpHarm1.Controls.Add(this.label21);
            this.grpHarm1.Controls.Add(this.butHarm1Set);
            this.grpHarm1.Controls.Add(this.butHarm1Enable);
            this.grpHarm1.Controls.Add(this.cmbHarm1Chan);
            this.grpHarm1.Controls.Add(this.label14);
            this.grpHarm1.Controls.Add(this.label12);
            this.grpHarm1.Controls.Add(this.txtHarm1Mag);
            this.grpHarm1.Controls.Add(this.label13);
            this.grpHarm1.Controls.Add(this.label11);
            this.grpHarm1.Controls.Add(this.txtHarm1Freq);
            this.grpHarm1.Controls.Add(this.labHarmFreq);
            this.grpHarm1.Location = new System.Drawing.Point(46, 33);
            this.grpHarm1.Name = "grpHarm1";
            this.grpHarm1.Size = new System.Drawing.Size(156, 202);
            this.grpHarm1.TabIndex = 9;
            this.grpHarm1.TabStop = false;
            this.grpHarm1.Text = "Harm 1";
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(119, 99);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(20, 13);
            this.label20.TabIndex = 12;
            this.label20.Text = "ms";
            // 
            // txtHarm1Dur
            // 
            this.txtHarm1Dur.Location = new System.Drawing.Point(46, 96);
            this.txtHarm1Dur.Name = "txtHarm1Dur";
            this.txtHarm1Dur.Size = new System.Drawing.Size(73, 20);
            this.txtHarm1Dur.TabIndex = 11;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(20, 99);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(24, 13);
            this.label21.TabIndex = 10;
            this.label21.Text = "Dur";
            // 
            // butHarm1Set
            // 
            this.butHarm1Set.Location = new System.Drawing.Point(45, 123);
            this.butHarm1Set.Name = "butHarm1Set";
            this.butHarm1Set.Size = new System.Drawing.Size(75, 23);
            this.butHarm1Set.TabIndex = 9;
            this.butHarm1Set.Text = "Set";
            this.butHarm1Set.UseVisualStyleBackColor = true;
            this.butHarm1Set.Click += new System.EventHandler(this.butHarm1Set_Click);
            // 
            // butHarm1Enable
            // 
            this.butHarm1Enable.Location = new System.Drawing.Point(45, 152);
            this.butHarm1Enable.Name = "butHarm1Enable";
            this.butHarm1Enable.Size = new System.Drawing.Size(75, 23);
            this.butHarm1Enable.TabIndex = 8;
            this.butHarm1Enable.Text = "Enable";
            this.butHarm1Enable.UseVisualStyleBackColor = true;
            this.butHarm1Enable.Click += new System.EventHandler(this.butHarm1Enable_Click);
            // 
            // cmbHarm1Chan
            // 
            this.cmbHarm1Chan.FormattingEnabled = true;
            this.cmbHarm1Chan.Items.AddRange(new object[] {
            "L1",
            "L2",
            "L3",
            "N",
            "G"});
            this.cmbHarm1Chan.Location = new System.Drawing.Point(46, 69);
            this.cmbHarm1Chan.Name = "cmbHarm1Chan";
            this.cmbHarm1Chan.Size = new System.Drawing.Size(55, 21);
            this.cmbHarm1Chan.TabIndex = 7;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(12, 72);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(32, 13);
            this.label14.TabIndex = 6;
            this.label14.Text = "Chan";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(121, 46);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(23, 13);
            this.label12.TabIndex = 5;
            this.label12.Text = "rms";
            // 
            // txtHarm1Mag
            // 
            this.txtHarm1Mag.Location = new System.Drawing.Point(46, 43);
            this.txtHarm1Mag.Name = "txtHarm1Mag";
            this.txtHarm1Mag.Size = new System.Drawing.Size(73, 20);
            this.txtHarm1Mag.TabIndex = 4;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(16, 46);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(28, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "Mag";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(121, 20);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(18, 13);
            this.label11.TabIndex = 2;
            this.label11.Text = "hz";
            // 
            // txtHarm1Freq
            // 
            this.txtHarm1Freq.Location = new System.Drawing.Point(46, 17);
            this.txtHarm1Freq.Name = "txtHarm1Freq";
            this.txtHarm1Freq.Size = new System.Drawing.Size(73, 20);
            this.txtHarm1Freq.TabIndex = 1;
            // 
            // labHarmFreq
            // 
            this.labHarmFreq.AutoSize = true;
            this.labHarmFreq.Location = new System.Drawing.Point(16, 20);
            this.labHarmFreq.Name = "labHarmFreq";
            this.labHarmFreq.Size = new System.Drawing.Size(28, 13);
            this.labHarmFreq.TabIndex = 0;
            this.labHarmFreq.Text = "Freq";
            // 
            // tabPage3
            // 
            this.tabPage3.Location = new System.Drawing.Point(4, 22);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(555, 320);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Event";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // RxDebugDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(611, 489);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.butEnable);
            this.Controls.Add(this.labTitle);
            this.Name = "RxDebugDialog";
            this.Text = "Rx Debug";
            this.Load += new System.EventHandler(this.RxDebugDialog_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RxDebugDialog_FormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.grpCurrent.ResumeLayout(false);
            this.grpIAngles.ResumeLayout(false);
            this.grpIAngles.PerformLayout();
            this.grpIMag.ResumeLayout(false);
            this.grpIMag.PerformLayout();
            this.grpVoltage.ResumeLayout(false);
            this.grpVmag.ResumeLayout(false);
            this.grpVmag.PerformLayout();
            this.grpVAngles.ResumeLayout(false);
            this.grpVAngles.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.grpHarm2.ResumeLayout(false);
            this.grpHarm2.PerformLayout();
            this.grpHarm1.ResumeLayout(false);
            this.grpHarm1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.Button butEnable;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Button butSetACFreq;
        private System.Windows.Forms.TextBox txtACFreq;
        private System.Windows.Forms.Label labACFreq;
        private System.Windows.Forms.GroupBox grpCurrent;
        private System.Windows.Forms.GroupBox grpIAngles;
        private System.Windows.Forms.Button butSetIAngles;
        private System.Windows.Forms.Label labL2IAngle;
        private System.Windows.Forms.TextBox txtL2IAngle;
        private System.Windows.Forms.Label labL3IAngle;
        private System.Windows.Forms.TextBox txtL3IAngle;
        private System.Windows.Forms.Label labNIAngle;
        private System.Windows.Forms.TextBox txtNIAngle;
        private System.Windows.Forms.Label labGIAngle;
        private System.Windows.Forms.TextBox txtGIAngle;
        private System.Windows.Forms.Label labL1IAngle;
        private System.Windows.Forms.TextBox txtL1IAngle;
        private System.Windows.Forms.GroupBox grpIMag;
        private System.Windows.Forms.Button butSetIMag;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtL2IMag;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtL3IMag;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtNIMag;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtGIMag;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtL1IMag;
        private System.Windows.Forms.GroupBox grpVoltage;
        private System.Windows.Forms.GroupBox grpVmag;
        private System.Windows.Forms.Button butSetVMag;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtL2VMag;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtL3VMag;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtNVMag;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtGVMag;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtL1VMag;
        private System.Windows.Forms.GroupBox grpVAngles;
        private System.Windows.Forms.Button butSetVAngles;
        private System.Windows.Forms.Label labL2VAngle;
        private System.Windows.Forms.TextBox txtL2VAngle;
        private System.Windows.Forms.Label labL3VAngle;
        private System.Windows.Forms.TextBox txtL3VAngle;
        private System.Windows.Forms.Label labNVAngle;
        private System.Windows.Forms.TextBox txtNVAngle;
        private System.Windows.Forms.Label labGVAngle;
        private System.Windows.Forms.TextBox txtGVAngle;
        private System.Windows.Forms.Label labL1VAngle;
        private System.Windows.Forms.TextBox txtL1VAngle;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label labHarmFreq;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtHarm1Mag;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtHarm1Freq;
        private System.Windows.Forms.ComboBox cmbHarm1Chan;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Button butHarm1Enable;
        private System.Windows.Forms.GroupBox grpHarm1;
        private System.Windows.Forms.GroupBox grpHarm2;
        private System.Windows.Forms.Button butHarm2Enable;
        private System.Windows.Forms.ComboBox cmbHarm2Chan;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtHarm2Mag;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtHarm2Freq;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Button butHarm2Set;
        private System.Windows.Forms.Button butHarm1Set;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtHarm2Dur;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtHarm1Dur;
        private System.Windows.Forms.Label label21;
    }
}
