namespace AlveLix
{
    partial class PhasorForm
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
            this.label1 = new System.Windows.Forms.Label();
            this.grpVolts = new System.Windows.Forms.GroupBox();
            this.chkL3Curr = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.chkL2Curr = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.chkL1Curr = new System.Windows.Forms.CheckBox();
            this.chkLabel = new System.Windows.Forms.CheckBox();
            this.labRelative = new System.Windows.Forms.Label();
            this.cmbRelative = new System.Windows.Forms.ComboBox();
            this.chkL3L1 = new System.Windows.Forms.CheckBox();
            this.chkL2L3 = new System.Windows.Forms.CheckBox();
            this.chkL1L2 = new System.Windows.Forms.CheckBox();
            this.chkL3G = new System.Windows.Forms.CheckBox();
            this.chkL2G = new System.Windows.Forms.CheckBox();
            this.chkL1G = new System.Windows.Forms.CheckBox();
            this.butInvertL1 = new System.Windows.Forms.Button();
            this.grpInvert = new System.Windows.Forms.GroupBox();
            this.butInvertL3 = new System.Windows.Forms.Button();
            this.butInvertL2 = new System.Windows.Forms.Button();
            this.panel1 = new AlveLix.DoubleBufferPanel();
            this.butCapture = new NorvoRoFunctions.PictureButton();
            this.grpVolts.SuspendLayout();
            this.grpInvert.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(185, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 37);
            this.label1.TabIndex = 15;
            this.label1.Text = "Phasor";
            // 
            // grpVolts
            // 
            this.grpVolts.Controls.Add(this.chkL3Curr);
            this.grpVolts.Controls.Add(this.label3);
            this.grpVolts.Controls.Add(this.chkL2Curr);
            this.grpVolts.Controls.Add(this.label2);
            this.grpVolts.Controls.Add(this.chkL1Curr);
            this.grpVolts.Controls.Add(this.chkLabel);
            this.grpVolts.Controls.Add(this.labRelative);
            this.grpVolts.Controls.Add(this.cmbRelative);
            this.grpVolts.Controls.Add(this.chkL3L1);
            this.grpVolts.Controls.Add(this.chkL2L3);
            this.grpVolts.Controls.Add(this.chkL1L2);
            this.grpVolts.Controls.Add(this.chkL3G);
            this.grpVolts.Controls.Add(this.chkL2G);
            this.grpVolts.Controls.Add(this.chkL1G);
            this.grpVolts.Location = new System.Drawing.Point(497, 16);
            this.grpVolts.Name = "grpVolts";
            this.grpVolts.Size = new System.Drawing.Size(131, 179);
            this.grpVolts.TabIndex = 34;
            this.grpVolts.TabStop = false;
            this.grpVolts.Text = "Channels:";
            // 
            // chkL3Curr
            // 
            this.chkL3Curr.AutoSize = true;
            this.chkL3Curr.Location = new System.Drawing.Point(88, 104);
            this.chkL3Curr.Name = "chkL3Curr";
            this.chkL3Curr.Size = new System.Drawing.Size(38, 17);
            this.chkL3Curr.TabIndex = 36;
            this.chkL3Curr.Text = "L3";
            this.chkL3Curr.UseVisualStyleBackColor = true;
            this.chkL3Curr.CheckedChanged += new System.EventHandler(this.chkL3Curr_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(45, 87);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 38;
            this.label3.Text = "Current";
            // 
            // chkL2Curr
            // 
            this.chkL2Curr.AutoSize = true;
            this.chkL2Curr.Location = new System.Drawing.Point(47, 104);
            this.chkL2Curr.Name = "chkL2Curr";
            this.chkL2Curr.Size = new System.Drawing.Size(38, 17);
            this.chkL2Curr.TabIndex = 35;
            this.chkL2Curr.Text = "L2";
            this.chkL2Curr.UseVisualStyleBackColor = true;
            this.chkL2Curr.CheckedChanged += new System.EventHandler(this.chkL2Curr_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(48, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 37;
            this.label2.Text = "Volts";
            // 
            // chkL1Curr
            // 
            this.chkL1Curr.AutoSize = true;
            this.chkL1Curr.Location = new System.Drawing.Point(10, 104);
            this.chkL1Curr.Name = "chkL1Curr";
            this.chkL1Curr.Size = new System.Drawing.Size(38, 17);
            this.chkL1Curr.TabIndex = 34;
            this.chkL1Curr.Text = "L1";
            this.chkL1Curr.UseVisualStyleBackColor = true;
            this.chkL1Curr.CheckedChanged += new System.EventHandler(this.chkL1Curr_CheckedChanged);
            // 
            // chkLabel
            // 
            this.chkLabel.AutoSize = true;
            this.chkLabel.Location = new System.Drawing.Point(11, 155);
            this.chkLabel.Name = "chkLabel";
            this.chkLabel.Size = new System.Drawing.Size(52, 17);
            this.chkLabel.TabIndex = 36;
            this.chkLabel.Text = "Label";
            this.chkLabel.UseVisualStyleBackColor = true;
            // 
            // labRelative
            // 
            this.labRelative.AutoSize = true;
            this.labRelative.Location = new System.Drawing.Point(5, 132);
            this.labRelative.Name = "labRelative";
            this.labRelative.Size = new System.Drawing.Size(49, 13);
            this.labRelative.TabIndex = 35;
            this.labRelative.Text = "Relative:";
            // 
            // cmbRelative
            // 
            this.cmbRelative.FormattingEnabled = true;
            this.cmbRelative.Items.AddRange(new object[] {
            "L1-G",
            "L1-L2"});
            this.cmbRelative.Location = new System.Drawing.Point(54, 128);
            this.cmbRelative.Name = "cmbRelative";
            this.cmbRelative.Size = new System.Drawing.Size(70, 21);
            this.cmbRelative.TabIndex = 34;
            // 
            // chkL3L1
            // 
            this.chkL3L1.AutoSize = true;
            this.chkL3L1.Location = new System.Drawing.Point(70, 66);
            this.chkL3L1.Name = "chkL3L1";
            this.chkL3L1.Size = new System.Drawing.Size(53, 17);
            this.chkL3L1.TabIndex = 33;
            this.chkL3L1.Text = "L3-L1";
            this.chkL3L1.UseVisualStyleBackColor = true;
            this.chkL3L1.CheckedChanged += new System.EventHandler(this.chkL3L1_CheckedChanged);
            // 
            // chkL2L3
            // 
            this.chkL2L3.AutoSize = true;
            this.chkL2L3.Location = new System.Drawing.Point(70, 48);
            this.chkL2L3.Name = "chkL2L3";
            this.chkL2L3.Size = new System.Drawing.Size(53, 17);
            this.chkL2L3.TabIndex = 32;
            this.chkL2L3.Text = "L2-L3";
            this.chkL2L3.UseVisualStyleBackColor = true;
            this.chkL2L3.CheckedChanged += new System.EventHandler(this.chkL2L3_CheckedChanged);
            // 
            // chkL1L2
            // 
            this.chkL1L2.AutoSize = true;
            this.chkL1L2.Location = new System.Drawing.Point(70, 30);
            this.chkL1L2.Name = "chkL1L2";
            this.chkL1L2.Size = new System.Drawing.Size(53, 17);
            this.chkL1L2.TabIndex = 31;
            this.chkL1L2.Text = "L1-L2";
            this.chkL1L2.UseVisualStyleBackColor = true;
            this.chkL1L2.CheckedChanged += new System.EventHandler(this.chkL1L2_CheckedChanged);
            // 
            // chkL3G
            // 
            this.chkL3G.AutoSize = true;
            this.chkL3G.Location = new System.Drawing.Point(13, 66);
            this.chkL3G.Name = "chkL3G";
            this.chkL3G.Size = new System.Drawing.Size(49, 17);
            this.chkL3G.TabIndex = 30;
            this.chkL3G.Text = "L3-G";
            this.chkL3G.UseVisualStyleBackColor = true;
            this.chkL3G.CheckedChanged += new System.EventHandler(this.chkL3G_CheckedChanged);
            // 
            // chkL2G
            // 
            this.chkL2G.AutoSize = true;
            this.chkL2G.Location = new System.Drawing.Point(13, 48);
            this.chkL2G.Name = "chkL2G";
            this.chkL2G.Size = new System.Drawing.Size(49, 17);
            this.chkL2G.TabIndex = 29;
            this.chkL2G.Text = "L2-G";
            this.chkL2G.UseVisualStyleBackColor = true;
            this.chkL2G.CheckedChanged += new System.EventHandler(this.chkL2G_CheckedChanged);
            // 
            // chkL1G
            // 
            this.chkL1G.AutoSize = true;
            this.chkL1G.Location = new System.Drawing.Point(13, 30);
            this.chkL1G.Name = "chkL1G";
            this.chkL1G.Size = new System.Drawing.Size(49, 17);
            this.chkL1G.TabIndex = 28;
            this.chkL1G.Text = "L1-G";
            this.chkL1G.UseVisualStyleBackColor = true;
            this.chkL1G.CheckedChanged += new System.EventHandler(this.chkL1G_CheckedChanged);
            // 
            // butInvertL1
            // 
            this.butInvertL1.Location = new System.Drawing.Point(8, 16);
            this.butInvertL1.Name = "butInvertL1";
            this.butInvertL1.Size = new System.Drawing.Size(46, 23);
            this.butInvertL1.TabIndex = 36;
            this.butInvertL1.Text = "L1";
            this.butInvertL1.UseVisualStyleBackColor = true;
            this.butInvertL1.Click += new System.EventHandler(this.butInvertL1_Click);
            // 
            // grpInvert
            // 
            this.grpInvert.Controls.Add(this.butInvertL3);
            this.grpInvert.Controls.Add(this.butInvertL2);
            this.grpInvert.Controls.Add(this.butInvertL1);
            this.grpInvert.Location = new System.Drawing.Point(499, 206);
            this.grpInvert.Name = "grpInvert";
            this.grpInvert.Size = new System.Drawing.Size(61, 105);
            this.grpInvert.TabIndex = 37;
            this.grpInvert.TabStop = false;
            this.grpInvert.Text = "Invert:";
            // 
            // butInvertL3
            // 
            this.butInvertL3.Location = new System.Drawing.Point(8, 74);
            this.butInvertL3.Name = "butInvertL3";
            this.butInvertL3.Size = new System.Drawing.Size(46, 23);
            this.butInvertL3.TabIndex = 38;
            this.butInvertL3.Text = "L3";
            this.butInvertL3.UseVisualStyleBackColor = true;
            this.butInvertL3.Click += new System.EventHandler(this.butInvertL3_Click);
            // 
            // butInvertL2
            // 
            this.butInvertL2.Location = new System.Drawing.Point(8, 45);
            this.butInvertL2.Name = "butInvertL2";
            this.butInvertL2.Size = new System.Drawing.Size(46, 23);
            this.butInvertL2.TabIndex = 37;
            this.butInvertL2.Text = "L2";
            this.butInvertL2.UseVisualStyleBackColor = true;
            this.butInvertL2.Click += new System.EventHandler(this.butInvertL2_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(15, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(476, 444);
            this.panel1.TabIndex = 39;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // butCapture
            // 
            this.butCapture.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butCapture.ButtonDisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butCapture.ButtonImage = global::AlveLix.Properties.Resources.j0441489;
            this.butCapture.ButtonScalling = new System.Drawing.Size(24, 24);
            this.butCapture.ButtonText = "Capture";
            this.butCapture.Dock = System.Windows.Forms.DockStyle.None;
            this.butCapture.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.butCapture.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.butCapture.LastFileName = "";
            this.butCapture.Location = new System.Drawing.Point(566, 206);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(43, 31);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 38;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            // 
            // PhasorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(650, 514);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.grpInvert);
            this.Controls.Add(this.grpVolts);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PhasorForm";
            this.Text = "Phasor";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PhasorForm_Paint);
            this.grpVolts.ResumeLayout(false);
            this.grpVolts.PerformLayout();
            this.grpInvert.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpVolts;
        private System.Windows.Forms.Button butInvertL1;
        private System.Windows.Forms.GroupBox grpInvert;
        private System.Windows.Forms.Button butInvertL3;
        private System.Windows.Forms.Button butInvertL2;
        private NorvoRoFunctions.PictureButton butCapture;
        private DoubleBufferPanel panel1;
        private System.Windows.Forms.CheckBox chkL3G;
        private System.Windows.Forms.CheckBox chkL2G;
        private System.Windows.Forms.CheckBox chkL1G;
        private System.Windows.Forms.CheckBox chkL3L1;
        private System.Windows.Forms.CheckBox chkL2L3;
        private System.Windows.Forms.CheckBox chkL1L2;
        private System.Windows.Forms.CheckBox chkL3Curr;
        private System.Windows.Forms.CheckBox chkL2Curr;
        private System.Windows.Forms.CheckBox chkL1Curr;
        private System.Windows.Forms.Label labRelative;
        private System.Windows.Forms.ComboBox cmbRelative;
        private System.Windows.Forms.CheckBox chkLabel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
    }
}
