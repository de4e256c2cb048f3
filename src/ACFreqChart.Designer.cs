namespace AlveLix
{
    partial class ACFreqChart
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ACFreqChart));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.grpZoomSettings = new System.Windows.Forms.GroupBox();
            this.butSetAll = new System.Windows.Forms.Button();
            this.butSetZoom = new System.Windows.Forms.Button();
            this.labZoomEnd = new System.Windows.Forms.Label();
            this.labZoomStart = new System.Windows.Forms.Label();
            this.dtZoomEnd = new System.Windows.Forms.DateTimePicker();
            this.dtZoomStart = new System.Windows.Forms.DateTimePicker();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labHeading3 = new System.Windows.Forms.Label();
            this.labHeading2 = new System.Windows.Forms.Label();
            this.labHeading1 = new System.Windows.Forms.Label();
            this.AnnotEdit = new System.Windows.Forms.TextBox();
            this.labDate = new System.Windows.Forms.Label();
            this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
            this.label1 = new System.Windows.Forms.Label();
            this.grpFreqChannels = new System.Windows.Forms.GroupBox();
            this.chkL3 = new System.Windows.Forms.CheckBox();
            this.chkL2 = new System.Windows.Forms.CheckBox();
            this.chkL1 = new System.Windows.Forms.CheckBox();
            this.labFreqMin = new System.Windows.Forms.Label();
            this.labL3 = new System.Windows.Forms.Label();
            this.labL2 = new System.Windows.Forms.Label();
            this.labL1 = new System.Windows.Forms.Label();
            this.butZoomForward = new System.Windows.Forms.Button();
            this.butZoomBack = new System.Windows.Forms.Button();
            this.butResetZoom = new System.Windows.Forms.Button();
            this.butCapture = new NorvoRoFunctions.PictureButton();
            this.grpZoomSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.grpFreqChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // grpZoomSettings
            // 
            this.grpZoomSettings.Controls.Add(this.butSetAll);
            this.grpZoomSettings.Controls.Add(this.butSetZoom);
            this.grpZoomSettings.Controls.Add(this.labZoomEnd);
            this.grpZoomSettings.Controls.Add(this.labZoomStart);
            this.grpZoomSettings.Controls.Add(this.dtZoomEnd);
            this.grpZoomSettings.Controls.Add(this.dtZoomStart);
            this.grpZoomSettings.Location = new System.Drawing.Point(208, 463);
            this.grpZoomSettings.Name = "grpZoomSettings";
            this.grpZoomSettings.Size = new System.Drawing.Size(216, 68);
            this.grpZoomSettings.TabIndex = 88;
            this.grpZoomSettings.TabStop = false;
            this.grpZoomSettings.Text = "Zoom Settings";
            // 
            // butSetAll
            // 
            this.butSetAll.Location = new System.Drawing.Point(173, 40);
            this.butSetAll.Name = "butSetAll";
            this.butSetAll.Size = new System.Drawing.Size(35, 23);
            this.butSetAll.TabIndex = 5;
            this.butSetAll.Text = "All";
            this.butSetAll.UseVisualStyleBackColor = true;
            this.butSetAll.Click += new System.EventHandler(this.butSetAll_Click);
            // 
            // butSetZoom
            // 
            this.butSetZoom.Location = new System.Drawing.Point(173, 14);
            this.butSetZoom.Name = "butSetZoom";
            this.butSetZoom.Size = new System.Drawing.Size(35, 23);
            this.butSetZoom.TabIndex = 4;
            this.butSetZoom.Text = "Set";
            this.butSetZoom.UseVisualStyleBackColor = true;
            this.butSetZoom.Click += new System.EventHandler(this.butSetZoom_Click);
            // 
            // labZoomEnd
            // 
            this.labZoomEnd.AutoSize = true;
            this.labZoomEnd.Location = new System.Drawing.Point(7, 43);
            this.labZoomEnd.Name = "labZoomEnd";
            this.labZoomEnd.Size = new System.Drawing.Size(29, 13);
            this.labZoomEnd.TabIndex = 3;
            this.labZoomEnd.Text = "End:";
            // 
            // labZoomStart
            // 
            this.labZoomStart.AutoSize = true;
            this.labZoomStart.Location = new System.Drawing.Point(4, 20);
            this.labZoomStart.Name = "labZoomStart";
            this.labZoomStart.Size = new System.Drawing.Size(32, 13);
            this.labZoomStart.TabIndex = 2;
            this.labZoomStart.Text = "Start:";
            // 
            // dtZoomEnd
            // 
            this.dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
            this.dtZoomEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtZoomEnd.Location = new System.Drawing.Point(36, 40);
            this.dtZoomEnd.Name = "dtZoomEnd";
            this.dtZoomEnd.Size = new System.Drawing.Size(132, 20);
            this.dtZoomEnd.TabIndex = 1;
            this.dtZoomEnd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtZoomEnd_MouseDown);
            // 
            // dtZoomStart
            // 
            this.dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            this.dtZoomStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtZoomStart.Location = new System.Drawing.Point(36, 17);
            this.dtZoomStart.Name = "dtZoomStart";
            this.dtZoomStart.Size = new System.Drawing.Size(132, 20);
            this.dtZoomStart.TabIndex = 0;
            this.dtZoomStart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtZoomStart_MouseDown);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labHeading3);
            this.panel1.Controls.Add(this.labHeading2);
            this.panel1.Controls.Add(this.labHeading1);
            this.panel1.Controls.Add(this.AnnotEdit);
            this.panel1.Controls.Add(this.labDate);
            this.panel1.Controls.Add(this.c1Chart1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(630, 445);
            this.panel1.TabIndex = 87;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // labHeading3
            // 
            this.labHeading3.AutoSize = true;
            this.labHeading3.Location = new System.Drawing.Point(11, 47);
            this.labHeading3.Name = "labHeading3";
            this.labHeading3.Size = new System.Drawing.Size(54, 13);
            this.labHeading3.TabIndex = 79;
            this.labHeading3.Text = "heading 3";
            // 
            // labHeading2
            // 
            this.labHeading2.AutoSize = true;
            this.labHeading2.Location = new System.Drawing.Point(11, 29);
            this.labHeading2.Name = "labHeading2";
            this.labHeading2.Size = new System.Drawing.Size(54, 13);
            this.labHeading2.TabIndex = 78;
            this.labHeading2.Text = "heading 2";
            // 
            // labHeading1
            // 
            this.labHeading1.AutoSize = true;
            this.labHeading1.Location = new System.Drawing.Point(11, 11);
            this.labHeading1.Name = "labHeading1";
            this.labHeading1.Size = new System.Drawing.Size(54, 13);
            this.labHeading1.TabIndex = 77;
            this.labHeading1.Text = "heading 1";
            // 
            // AnnotEdit
            // 
            this.AnnotEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AnnotEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnnotEdit.Location = new System.Drawing.Point(530, 9);
            this.AnnotEdit.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.AnnotEdit.Multiline = true;
            this.AnnotEdit.Name = "AnnotEdit";
            this.AnnotEdit.Size = new System.Drawing.Size(63, 33);
            this.AnnotEdit.TabIndex = 74;
            this.AnnotEdit.Visible = false;
            this.AnnotEdit.WordWrap = false;
            this.AnnotEdit.TextChanged += new System.EventHandler(this.AnnotEdit_TextChanged);
            this.AnnotEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnnotEdit_KeyDown);
            this.AnnotEdit.Leave += new System.EventHandler(this.AnnotEdit_Leave);
            // 
            // labDate
            // 
            this.labDate.AutoSize = true;
            this.labDate.Location = new System.Drawing.Point(290, 41);
            this.labDate.Name = "labDate";
            this.labDate.Size = new System.Drawing.Size(76, 13);
            this.labDate.TabIndex = 28;
            this.labDate.Text = "StartEndDates";
            // 
            // c1Chart1
            // 
            this.c1Chart1.BackColor = System.Drawing.SystemColors.Window;
            this.c1Chart1.ContextMenuStrip = this.contextMenuStrip1;
            this.c1Chart1.Location = new System.Drawing.Point(14, 72);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new System.Drawing.Size(601, 354);
            this.c1Chart1.TabIndex = 27;
            this.c1Chart1.ToolTip.AutoPopDelay = 15000;
            this.c1Chart1.ToolTip.Enabled = true;
            this.c1Chart1.ToolTip.InitialDelay = 100;
            this.c1Chart1.PaintPlotArea += new System.Windows.Forms.PaintEventHandler(this.c1Chart1_PaintPlotArea);
            this.c1Chart1.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(this.c1Chart1_ShowTooltip);
            this.c1Chart1.Paint += new System.Windows.Forms.PaintEventHandler(this.c1Chart1_Paint);
            this.c1Chart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseDown);
            this.c1Chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseMove);
            this.c1Chart1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(198, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(233, 37);
            this.label1.TabIndex = 21;
            this.label1.Text = "AC Frequency";
            // 
            // grpFreqChannels
            // 
            this.grpFreqChannels.Controls.Add(this.chkL3);
            this.grpFreqChannels.Controls.Add(this.chkL2);
            this.grpFreqChannels.Controls.Add(this.chkL1);
            this.grpFreqChannels.Controls.Add(this.labFreqMin);
            this.grpFreqChannels.Controls.Add(this.labL3);
            this.grpFreqChannels.Controls.Add(this.labL2);
            this.grpFreqChannels.Controls.Add(this.labL1);
            this.grpFreqChannels.Location = new System.Drawing.Point(648, 160);
            this.grpFreqChannels.Name = "grpFreqChannels";
            this.grpFreqChannels.Size = new System.Drawing.Size(112, 95);
            this.grpFreqChannels.TabIndex = 92;
            this.grpFreqChannels.TabStop = false;
            this.grpFreqChannels.Text = "Channels";
            // 
            // chkL3
            // 
            this.chkL3.AutoSize = true;
            this.chkL3.Location = new System.Drawing.Point(63, 72);
            this.chkL3.Name = "chkL3";
            this.chkL3.Size = new System.Drawing.Size(15, 14);
            this.chkL3.TabIndex = 12;
            this.chkL3.UseVisualStyleBackColor = true;
            this.chkL3.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkL2
            // 
            this.chkL2.AutoSize = true;
            this.chkL2.Location = new System.Drawing.Point(63, 53);
            this.chkL2.Name = "chkL2";
            this.chkL2.Size = new System.Drawing.Size(15, 14);
            this.chkL2.TabIndex = 9;
            this.chkL2.UseVisualStyleBackColor = true;
            this.chkL2.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkL1
            // 
            this.chkL1.AutoSize = true;
            this.chkL1.Location = new System.Drawing.Point(63, 34);
            this.chkL1.Name = "chkL1";
            this.chkL1.Size = new System.Drawing.Size(15, 14);
            this.chkL1.TabIndex = 6;
            this.chkL1.UseVisualStyleBackColor = true;
            this.chkL1.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // labFreqMin
            // 
            this.labFreqMin.AutoSize = true;
            this.labFreqMin.Location = new System.Drawing.Point(56, 16);
            this.labFreqMin.Name = "labFreqMin";
            this.labFreqMin.Size = new System.Drawing.Size(28, 13);
            this.labFreqMin.TabIndex = 3;
            this.labFreqMin.Text = "Freq";
            // 
            // labL3
            // 
            this.labL3.AutoSize = true;
            this.labL3.Location = new System.Drawing.Point(27, 73);
            this.labL3.Name = "labL3";
            this.labL3.Size = new System.Drawing.Size(19, 13);
            this.labL3.TabIndex = 2;
            this.labL3.Text = "L3";
            // 
            // labL2
            // 
            this.labL2.AutoSize = true;
            this.labL2.Location = new System.Drawing.Point(27, 53);
            this.labL2.Name = "labL2";
            this.labL2.Size = new System.Drawing.Size(19, 13);
            this.labL2.TabIndex = 1;
            this.labL2.Text = "L2";
            // 
            // labL1
            // 
            this.labL1.AutoSize = true;
            this.labL1.Location = new System.Drawing.Point(27, 34);
            this.labL1.Name = "labL1";
            this.labL1.Size = new System.Drawing.Size(19, 13);
            this.labL1.TabIndex = 0;
            this.labL1.Text = "L1";
            // 
            // butZoomForward
            // 
            this.butZoomForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomForward.Location = new System.Drawing.Point(741, 262);
            this.butZoomForward.Name = "butZoomForward";
            this.butZoomForward.Size = new System.Drawing.Size(17, 23);
            this.butZoomForward.TabIndex = 91;
            this.butZoomForward.Text = ">";
            this.butZoomForward.UseVisualStyleBackColor = true;
            this.butZoomForward.Click += new System.EventHandler(this.butZoomForward_Click);
            // 
            // butZoomBack
            // 
            this.butZoomBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomBack.Location = new System.Drawing.Point(649, 262);
            this.butZoomBack.Name = "butZoomBack";
            this.butZoomBack.Size = new System.Drawing.Size(17, 23);
            this.butZoomBack.TabIndex = 90;
            this.butZoomBack.Text = "<";
            this.butZoomBack.UseVisualStyleBackColor = true;
            this.butZoomBack.Click += new System.EventHandler(this.butZoomBack_Click);
            // 
            // butResetZoom
            // 
            this.butResetZoom.Location = new System.Drawing.Point(666, 262);
            this.butResetZoom.Name = "butResetZoom";
            this.butResetZoom.Size = new System.Drawing.Size(75, 23);
            this.butResetZoom.TabIndex = 89;
            this.butResetZoom.Text = "Reset Zoom";
            this.butResetZoom.UseVisualStyleBackColor = true;
            this.butResetZoom.Click += new System.EventHandler(this.butResetZoom_Click);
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
            this.butCapture.Location = new System.Drawing.Point(673, 298);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(43, 31);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 86;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
            // 
            // ACFreqChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(776, 549);
            this.Controls.Add(this.grpFreqChannels);
            this.Controls.Add(this.butZoomForward);
            this.Controls.Add(this.butZoomBack);
            this.Controls.Add(this.butResetZoom);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.grpZoomSettings);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ACFreqChart";
            this.Text = "AC Freq";
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.ACFreqChart_Scroll);
            this.SizeChanged += new System.EventHandler(this.ACFreqChart_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.ACFreqChart_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ACFreqChart_Paint);
            this.Resize += new System.EventHandler(this.ACFreqChart_Resize);
            this.grpZoomSettings.ResumeLayout(false);
            this.grpZoomSettings.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.grpFreqChannels.ResumeLayout(false);
            this.grpFreqChannels.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private NorvoRoFunctions.PictureButton butCapture;
        private System.Windows.Forms.GroupBox grpZoomSettings;
        private System.Windows.Forms.Button butSetAll;
        private System.Windows.Forms.Button butSetZoom;
        private System.Windows.Forms.Label labZoomEnd;
        private System.Windows.Forms.Label labZoomStart;
        private System.Windows.Forms.DateTimePicker dtZoomEnd;
        private System.Windows.Forms.DateTimePicker dtZoomStart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox AnnotEdit;
        private System.Windows.Forms.Label labDate;
        private C1.Win.C1Chart.C1Chart c1Chart1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpFreqChannels;
        private System.Windows.Forms.CheckBox chkL3;
        private System.Windows.Forms.CheckBox chkL2;
        private System.Windows.Forms.CheckBox chkL1;
        private System.Windows.Forms.Label labFreqMin;
        private System.Windows.Forms.Label labL3;
        private System.Windows.Forms.Label labL2;
        private System.Windows.Forms.Label labL1;
        private System.Windows.Forms.Button butZoomForward;
        private System.Windows.Forms.Button butZoomBack;
        private System.Windows.Forms.Button butResetZoom;
        private System.Windows.Forms.Label labHeading3;
        private System.Windows.Forms.Label labHeading2;
        private System.Windows.Forms.Label labHeading1;
    }
}
