namespace AlveLix
{
    partial class RMSVoltsChart
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RMSVoltsChart));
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
            this.labChannel = new System.Windows.Forms.Label();
            this.labDate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.butZoomForward = new System.Windows.Forms.Button();
            this.butZoomBack = new System.Windows.Forms.Button();
            this.butResetZoom = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton12 = new System.Windows.Forms.RadioButton();
            this.radioButton11 = new System.Windows.Forms.RadioButton();
            this.chkMultiChan = new System.Windows.Forms.CheckBox();
            this.chkChan10 = new System.Windows.Forms.CheckBox();
            this.chkChan9 = new System.Windows.Forms.CheckBox();
            this.chkChan7 = new System.Windows.Forms.CheckBox();
            this.chkChan4 = new System.Windows.Forms.CheckBox();
            this.chkChan8 = new System.Windows.Forms.CheckBox();
            this.chkChan6 = new System.Windows.Forms.CheckBox();
            this.chkChan3 = new System.Windows.Forms.CheckBox();
            this.chkChan5 = new System.Windows.Forms.CheckBox();
            this.chkChan2 = new System.Windows.Forms.CheckBox();
            this.chkChan1 = new System.Windows.Forms.CheckBox();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.radioButton8 = new System.Windows.Forms.RadioButton();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butCapture = new NorvoRoFunctions.PictureButton();
            this.grpZoomSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpZoomSettings
            // 
            this.grpZoomSettings.Controls.Add(this.butSetAll);
            this.grpZoomSettings.Controls.Add(this.butSetZoom);
            this.grpZoomSettings.Controls.Add(this.labZoomEnd);
            this.grpZoomSettings.Controls.Add(this.labZoomStart);
            this.grpZoomSettings.Controls.Add(this.dtZoomEnd);
            this.grpZoomSettings.Controls.Add(this.dtZoomStart);
            this.grpZoomSettings.Location = new System.Drawing.Point(334, 459);
            this.grpZoomSettings.Name = "grpZoomSettings";
            this.grpZoomSettings.Size = new System.Drawing.Size(216, 68);
            this.grpZoomSettings.TabIndex = 84;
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
            this.panel1.Controls.Add(this.labChannel);
            this.panel1.Controls.Add(this.labDate);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.c1Chart1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(573, 441);
            this.panel1.TabIndex = 83;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // labHeading3
            // 
            this.labHeading3.AutoSize = true;
            this.labHeading3.Location = new System.Drawing.Point(3, 51);
            this.labHeading3.Name = "labHeading3";
            this.labHeading3.Size = new System.Drawing.Size(54, 13);
            this.labHeading3.TabIndex = 76;
            this.labHeading3.Text = "heading 3";
            // 
            // labHeading2
            // 
            this.labHeading2.AutoSize = true;
            this.labHeading2.Location = new System.Drawing.Point(3, 33);
            this.labHeading2.Name = "labHeading2";
            this.labHeading2.Size = new System.Drawing.Size(54, 13);
            this.labHeading2.TabIndex = 75;
            this.labHeading2.Text = "heading 2";
            // 
            // labHeading1
            // 
            this.labHeading1.AutoSize = true;
            this.labHeading1.Location = new System.Drawing.Point(3, 15);
            this.labHeading1.Name = "labHeading1";
            this.labHeading1.Size = new System.Drawing.Size(54, 13);
            this.labHeading1.TabIndex = 74;
            this.labHeading1.Text = "heading 1";
            // 
            // AnnotEdit
            // 
            this.AnnotEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AnnotEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnnotEdit.Location = new System.Drawing.Point(470, 35);
            this.AnnotEdit.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.AnnotEdit.Multiline = true;
            this.AnnotEdit.Name = "AnnotEdit";
            this.AnnotEdit.Size = new System.Drawing.Size(63, 33);
            this.AnnotEdit.TabIndex = 73;
            this.AnnotEdit.Visible = false;
            this.AnnotEdit.WordWrap = false;
            this.AnnotEdit.TextChanged += new System.EventHandler(this.AnnotEdit_TextChanged);
            this.AnnotEdit.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AnnotEdit_KeyDown);
            this.AnnotEdit.Leave += new System.EventHandler(this.AnnotEdit_Leave);
            // 
            // labChannel
            // 
            this.labChannel.AutoSize = true;
            this.labChannel.Location = new System.Drawing.Point(242, 72);
            this.labChannel.Name = "labChannel";
            this.labChannel.Size = new System.Drawing.Size(46, 13);
            this.labChannel.TabIndex = 4;
            this.labChannel.Text = "Channel";
            // 
            // labDate
            // 
            this.labDate.AutoSize = true;
            this.labDate.Location = new System.Drawing.Point(238, 55);
            this.labDate.Name = "labDate";
            this.labDate.Size = new System.Drawing.Size(76, 13);
            this.labDate.TabIndex = 3;
            this.labDate.Text = "StartEndDates";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(172, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 37);
            this.label1.TabIndex = 2;
            this.label1.Text = "RMS Voltage";
            // 
            // c1Chart1
            // 
            this.c1Chart1.BackColor = System.Drawing.Color.White;
            this.c1Chart1.ContextMenuStrip = this.contextMenuStrip1;
            this.c1Chart1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.c1Chart1.Location = new System.Drawing.Point(1, 95);
            this.c1Chart1.Margin = new System.Windows.Forms.Padding(0);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new System.Drawing.Size(532, 334);
            this.c1Chart1.TabIndex = 0;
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
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // butZoomForward
            // 
            this.butZoomForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomForward.Location = new System.Drawing.Point(685, 362);
            this.butZoomForward.Name = "butZoomForward";
            this.butZoomForward.Size = new System.Drawing.Size(17, 23);
            this.butZoomForward.TabIndex = 80;
            this.butZoomForward.Text = ">";
            this.butZoomForward.UseVisualStyleBackColor = true;
            this.butZoomForward.Click += new System.EventHandler(this.butZoomForward_Click);
            // 
            // butZoomBack
            // 
            this.butZoomBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomBack.Location = new System.Drawing.Point(593, 362);
            this.butZoomBack.Name = "butZoomBack";
            this.butZoomBack.Size = new System.Drawing.Size(17, 23);
            this.butZoomBack.TabIndex = 79;
            this.butZoomBack.Text = "<";
            this.butZoomBack.UseVisualStyleBackColor = true;
            this.butZoomBack.Click += new System.EventHandler(this.butZoomBack_Click);
            // 
            // butResetZoom
            // 
            this.butResetZoom.Location = new System.Drawing.Point(610, 362);
            this.butResetZoom.Name = "butResetZoom";
            this.butResetZoom.Size = new System.Drawing.Size(75, 23);
            this.butResetZoom.TabIndex = 78;
            this.butResetZoom.Text = "Reset Zoom";
            this.butResetZoom.UseVisualStyleBackColor = true;
            this.butResetZoom.Click += new System.EventHandler(this.butResetZoom_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton12);
            this.groupBox1.Controls.Add(this.radioButton11);
            this.groupBox1.Controls.Add(this.chkMultiChan);
            this.groupBox1.Controls.Add(this.chkChan10);
            this.groupBox1.Controls.Add(this.chkChan9);
            this.groupBox1.Controls.Add(this.chkChan7);
            this.groupBox1.Controls.Add(this.chkChan4);
            this.groupBox1.Controls.Add(this.chkChan8);
            this.groupBox1.Controls.Add(this.chkChan6);
            this.groupBox1.Controls.Add(this.chkChan3);
            this.groupBox1.Controls.Add(this.chkChan5);
            this.groupBox1.Controls.Add(this.chkChan2);
            this.groupBox1.Controls.Add(this.chkChan1);
            this.groupBox1.Controls.Add(this.radioButton10);
            this.groupBox1.Controls.Add(this.radioButton9);
            this.groupBox1.Controls.Add(this.radioButton8);
            this.groupBox1.Controls.Add(this.radioButton7);
            this.groupBox1.Controls.Add(this.radioButton6);
            this.groupBox1.Controls.Add(this.radioButton5);
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(611, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(99, 284);
            this.groupBox1.TabIndex = 77;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Channel";
            // 
            // radioButton12
            // 
            this.radioButton12.AutoSize = true;
            this.radioButton12.Location = new System.Drawing.Point(19, 238);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(67, 18);
            this.radioButton12.TabIndex = 12;
            this.radioButton12.TabStop = true;
            this.radioButton12.Text = "Line Imb.";
            this.radioButton12.UseVisualStyleBackColor = true;
            this.radioButton12.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton11
            // 
            this.radioButton11.AutoSize = true;
            this.radioButton11.Location = new System.Drawing.Point(19, 218);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(77, 18);
            this.radioButton11.TabIndex = 11;
            this.radioButton11.TabStop = true;
            this.radioButton11.Text = "Phase Imb.";
            this.radioButton11.UseVisualStyleBackColor = true;
            this.radioButton11.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // chkMultiChan
            // 
            this.chkMultiChan.AutoSize = true;
            this.chkMultiChan.Location = new System.Drawing.Point(27, 258);
            this.chkMultiChan.Name = "chkMultiChan";
            this.chkMultiChan.Size = new System.Drawing.Size(47, 18);
            this.chkMultiChan.TabIndex = 26;
            this.chkMultiChan.Text = "Multi";
            this.chkMultiChan.UseVisualStyleBackColor = true;
            this.chkMultiChan.CheckedChanged += new System.EventHandler(this.chkMultiChan_CheckedChanged);
            // 
            // chkChan10
            // 
            this.chkChan10.AutoSize = true;
            this.chkChan10.Location = new System.Drawing.Point(76, 198);
            this.chkChan10.Name = "chkChan10";
            this.chkChan10.Size = new System.Drawing.Size(51, 18);
            this.chkChan10.TabIndex = 25;
            this.chkChan10.Text = "N->G";
            this.chkChan10.UseVisualStyleBackColor = true;
            this.chkChan10.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan9
            // 
            this.chkChan9.AutoSize = true;
            this.chkChan9.Location = new System.Drawing.Point(76, 178);
            this.chkChan9.Name = "chkChan9";
            this.chkChan9.Size = new System.Drawing.Size(56, 18);
            this.chkChan9.TabIndex = 24;
            this.chkChan9.Text = "L3->G";
            this.chkChan9.UseVisualStyleBackColor = true;
            this.chkChan9.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan7
            // 
            this.chkChan7.AutoSize = true;
            this.chkChan7.Location = new System.Drawing.Point(76, 158);
            this.chkChan7.Name = "chkChan7";
            this.chkChan7.Size = new System.Drawing.Size(56, 18);
            this.chkChan7.TabIndex = 23;
            this.chkChan7.Text = "L2->G";
            this.chkChan7.UseVisualStyleBackColor = true;
            this.chkChan7.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan4
            // 
            this.chkChan4.AutoSize = true;
            this.chkChan4.Location = new System.Drawing.Point(76, 138);
            this.chkChan4.Name = "chkChan4";
            this.chkChan4.Size = new System.Drawing.Size(56, 18);
            this.chkChan4.TabIndex = 22;
            this.chkChan4.Text = "L1->G";
            this.chkChan4.UseVisualStyleBackColor = true;
            this.chkChan4.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan8
            // 
            this.chkChan8.AutoSize = true;
            this.chkChan8.Location = new System.Drawing.Point(76, 118);
            this.chkChan8.Name = "chkChan8";
            this.chkChan8.Size = new System.Drawing.Size(55, 18);
            this.chkChan8.TabIndex = 21;
            this.chkChan8.Text = "L3->N";
            this.chkChan8.UseVisualStyleBackColor = true;
            this.chkChan8.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan6
            // 
            this.chkChan6.AutoSize = true;
            this.chkChan6.Location = new System.Drawing.Point(76, 98);
            this.chkChan6.Name = "chkChan6";
            this.chkChan6.Size = new System.Drawing.Size(55, 18);
            this.chkChan6.TabIndex = 20;
            this.chkChan6.Text = "L2->N";
            this.chkChan6.UseVisualStyleBackColor = true;
            this.chkChan6.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan3
            // 
            this.chkChan3.AutoSize = true;
            this.chkChan3.Location = new System.Drawing.Point(76, 78);
            this.chkChan3.Name = "chkChan3";
            this.chkChan3.Size = new System.Drawing.Size(55, 18);
            this.chkChan3.TabIndex = 19;
            this.chkChan3.Text = "L1->N";
            this.chkChan3.UseVisualStyleBackColor = true;
            this.chkChan3.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan5
            // 
            this.chkChan5.AutoSize = true;
            this.chkChan5.Location = new System.Drawing.Point(76, 38);
            this.chkChan5.Name = "chkChan5";
            this.chkChan5.Size = new System.Drawing.Size(60, 18);
            this.chkChan5.TabIndex = 18;
            this.chkChan5.Text = "L2->L3";
            this.chkChan5.UseVisualStyleBackColor = true;
            this.chkChan5.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan2
            // 
            this.chkChan2.AutoSize = true;
            this.chkChan2.Location = new System.Drawing.Point(76, 58);
            this.chkChan2.Name = "chkChan2";
            this.chkChan2.Size = new System.Drawing.Size(60, 18);
            this.chkChan2.TabIndex = 17;
            this.chkChan2.Text = "L3->L1";
            this.chkChan2.UseVisualStyleBackColor = true;
            this.chkChan2.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkChan1
            // 
            this.chkChan1.AutoSize = true;
            this.chkChan1.Location = new System.Drawing.Point(76, 18);
            this.chkChan1.Name = "chkChan1";
            this.chkChan1.Size = new System.Drawing.Size(60, 18);
            this.chkChan1.TabIndex = 16;
            this.chkChan1.Text = "L1->L2";
            this.chkChan1.UseVisualStyleBackColor = true;
            this.chkChan1.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // radioButton10
            // 
            this.radioButton10.AutoSize = true;
            this.radioButton10.Location = new System.Drawing.Point(19, 198);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(50, 18);
            this.radioButton10.TabIndex = 9;
            this.radioButton10.TabStop = true;
            this.radioButton10.Text = "N->G";
            this.radioButton10.UseVisualStyleBackColor = true;
            this.radioButton10.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton9
            // 
            this.radioButton9.AutoSize = true;
            this.radioButton9.Location = new System.Drawing.Point(19, 178);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(55, 18);
            this.radioButton9.TabIndex = 8;
            this.radioButton9.TabStop = true;
            this.radioButton9.Text = "L3->G";
            this.radioButton9.UseVisualStyleBackColor = true;
            this.radioButton9.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton8
            // 
            this.radioButton8.AutoSize = true;
            this.radioButton8.Location = new System.Drawing.Point(19, 118);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(54, 18);
            this.radioButton8.TabIndex = 5;
            this.radioButton8.TabStop = true;
            this.radioButton8.Text = "L3->N";
            this.radioButton8.UseVisualStyleBackColor = true;
            this.radioButton8.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton7
            // 
            this.radioButton7.AutoSize = true;
            this.radioButton7.Location = new System.Drawing.Point(19, 158);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(55, 18);
            this.radioButton7.TabIndex = 7;
            this.radioButton7.TabStop = true;
            this.radioButton7.Text = "L2->G";
            this.radioButton7.UseVisualStyleBackColor = true;
            this.radioButton7.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton6
            // 
            this.radioButton6.AutoSize = true;
            this.radioButton6.Location = new System.Drawing.Point(19, 98);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(54, 18);
            this.radioButton6.TabIndex = 4;
            this.radioButton6.TabStop = true;
            this.radioButton6.Text = "L2->N";
            this.radioButton6.UseVisualStyleBackColor = true;
            this.radioButton6.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(19, 38);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(59, 18);
            this.radioButton5.TabIndex = 1;
            this.radioButton5.TabStop = true;
            this.radioButton5.Text = "L2->L3";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(19, 138);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(55, 18);
            this.radioButton4.TabIndex = 6;
            this.radioButton4.TabStop = true;
            this.radioButton4.Text = "L1->G";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(19, 78);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(54, 18);
            this.radioButton3.TabIndex = 3;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "L1->N";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(19, 58);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(59, 18);
            this.radioButton2.TabIndex = 2;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "L3->L1";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(19, 18);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(59, 18);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "L1->L2";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Click += new System.EventHandler(this.radioButton_Click);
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
            this.butCapture.Location = new System.Drawing.Point(615, 388);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(43, 31);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 85;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
            // 
            // RMSVoltsChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(736, 540);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.grpZoomSettings);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.butZoomForward);
            this.Controls.Add(this.butZoomBack);
            this.Controls.Add(this.butResetZoom);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RMSVoltsChart";
            this.Text = "RMS Volts";
            this.Activated += new System.EventHandler(this.RMSVoltsChart_Activated);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.RMSVoltsChart_Scroll);
            this.SizeChanged += new System.EventHandler(this.RMSVoltsChart_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.RMSVoltsChart_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.RMSVoltsChart_Paint);
            this.Resize += new System.EventHandler(this.RMSVoltsChart_Resize);
            this.grpZoomSettings.ResumeLayout(false);
            this.grpZoomSettings.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox grpZoomSettings;
        private System.Windows.Forms.Button butSetAll;
        private System.Windows.Forms.Button butSetZoom;
        private System.Windows.Forms.Label labZoomEnd;
        private System.Windows.Forms.Label labZoomStart;
        private System.Windows.Forms.DateTimePicker dtZoomEnd;
        private System.Windows.Forms.DateTimePicker dtZoomStart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox AnnotEdit;
        private System.Windows.Forms.Label labChannel;
        private System.Windows.Forms.Label labDate;
        private System.Windows.Forms.Label label1;
        private C1.Win.C1Chart.C1Chart c1Chart1;
        private System.Windows.Forms.Button butZoomForward;
        private System.Windows.Forms.Button butZoomBack;
        private System.Windows.Forms.Button butResetZoom;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton12;
        private System.Windows.Forms.RadioButton radioButton11;
        private System.Windows.Forms.CheckBox chkMultiChan;
        private System.Windows.Forms.CheckBox chkChan10;
        private System.Windows.Forms.CheckBox chkChan9;
        private System.Windows.Forms.CheckBox chkChan7;
        private System.Windows.Forms.CheckBox chkChan4;
        private System.Windows.Forms.CheckBox chkChan8;
        private System.Windows.Forms.CheckBox chkChan6;
        private System.Windows.Forms.CheckBox chkChan3;
        private System.Windows.Forms.CheckBox chkChan5;
        private System.Windows.Forms.CheckBox chkChan2;
        private System.Windows.Forms.CheckBox chkChan1;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.RadioButton radioButton8;
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private NorvoRoFunctions.PictureButton butCapture;
        private System.Windows.Forms.Label labHeading3;
        private System.Windows.Forms.Label labHeading2;
        private System.Windows.Forms.Label labHeading1;
    }
}
