namespace AlveLix
{
    partial class PowerChart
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerChart));
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.butCapture = new NorvoRoFunctions.PictureButton();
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
            this.grpChannels = new System.Windows.Forms.GroupBox();
            this.chkTotKVAR = new System.Windows.Forms.CheckBox();
            this.chkL3KVAR = new System.Windows.Forms.CheckBox();
            this.chkL2KVAR = new System.Windows.Forms.CheckBox();
            this.chkL1KVAR = new System.Windows.Forms.CheckBox();
            this.labKVAR = new System.Windows.Forms.Label();
            this.chkTotKW = new System.Windows.Forms.CheckBox();
            this.chkL3KW = new System.Windows.Forms.CheckBox();
            this.chkL2KW = new System.Windows.Forms.CheckBox();
            this.chkL1KW = new System.Windows.Forms.CheckBox();
            this.labKW = new System.Windows.Forms.Label();
            this.labKVA = new System.Windows.Forms.Label();
            this.chkTotKVA = new System.Windows.Forms.CheckBox();
            this.labTotal = new System.Windows.Forms.Label();
            this.chkL3KVA = new System.Windows.Forms.CheckBox();
            this.chkL2KVA = new System.Windows.Forms.CheckBox();
            this.chkL1KVA = new System.Windows.Forms.CheckBox();
            this.labL3 = new System.Windows.Forms.Label();
            this.labL2 = new System.Windows.Forms.Label();
            this.labL1 = new System.Windows.Forms.Label();
            this.butZoomForward = new System.Windows.Forms.Button();
            this.butZoomBack = new System.Windows.Forms.Button();
            this.butResetZoom = new System.Windows.Forms.Button();
            this.grpZoomSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.grpChannels.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(861, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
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
            this.butCapture.Location = new System.Drawing.Point(679, 171);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(43, 31);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 87;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
            // 
            // grpZoomSettings
            // 
            this.grpZoomSettings.Controls.Add(this.butSetAll);
            this.grpZoomSettings.Controls.Add(this.butSetZoom);
            this.grpZoomSettings.Controls.Add(this.labZoomEnd);
            this.grpZoomSettings.Controls.Add(this.labZoomStart);
            this.grpZoomSettings.Controls.Add(this.dtZoomEnd);
            this.grpZoomSettings.Controls.Add(this.dtZoomStart);
            this.grpZoomSettings.Location = new System.Drawing.Point(208, 451);
            this.grpZoomSettings.Name = "grpZoomSettings";
            this.grpZoomSettings.Size = new System.Drawing.Size(216, 68);
            this.grpZoomSettings.TabIndex = 90;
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
            this.panel1.Location = new System.Drawing.Point(12, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(630, 445);
            this.panel1.TabIndex = 89;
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
            this.label1.Location = new System.Drawing.Point(277, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 37);
            this.label1.TabIndex = 21;
            this.label1.Text = "Power";
            // 
            // grpChannels
            // 
            this.grpChannels.Controls.Add(this.chkTotKVAR);
            this.grpChannels.Controls.Add(this.chkL3KVAR);
            this.grpChannels.Controls.Add(this.chkL2KVAR);
            this.grpChannels.Controls.Add(this.chkL1KVAR);
            this.grpChannels.Controls.Add(this.labKVAR);
            this.grpChannels.Controls.Add(this.chkTotKW);
            this.grpChannels.Controls.Add(this.chkL3KW);
            this.grpChannels.Controls.Add(this.chkL2KW);
            this.grpChannels.Controls.Add(this.chkL1KW);
            this.grpChannels.Controls.Add(this.labKW);
            this.grpChannels.Controls.Add(this.labKVA);
            this.grpChannels.Controls.Add(this.chkTotKVA);
            this.grpChannels.Controls.Add(this.labTotal);
            this.grpChannels.Controls.Add(this.chkL3KVA);
            this.grpChannels.Controls.Add(this.chkL2KVA);
            this.grpChannels.Controls.Add(this.chkL1KVA);
            this.grpChannels.Controls.Add(this.labL3);
            this.grpChannels.Controls.Add(this.labL2);
            this.grpChannels.Controls.Add(this.labL1);
            this.grpChannels.Location = new System.Drawing.Point(657, 12);
            this.grpChannels.Name = "grpChannels";
            this.grpChannels.Size = new System.Drawing.Size(112, 118);
            this.grpChannels.TabIndex = 93;
            this.grpChannels.TabStop = false;
            this.grpChannels.Text = "Channels";
            // 
            // chkTotKVAR
            // 
            this.chkTotKVAR.AutoSize = true;
            this.chkTotKVAR.Location = new System.Drawing.Point(89, 96);
            this.chkTotKVAR.Name = "chkTotKVAR";
            this.chkTotKVAR.Size = new System.Drawing.Size(15, 14);
            this.chkTotKVAR.TabIndex = 25;
            this.chkTotKVAR.UseVisualStyleBackColor = true;
            this.chkTotKVAR.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL3KVAR
            // 
            this.chkL3KVAR.AutoSize = true;
            this.chkL3KVAR.Location = new System.Drawing.Point(89, 77);
            this.chkL3KVAR.Name = "chkL3KVAR";
            this.chkL3KVAR.Size = new System.Drawing.Size(15, 14);
            this.chkL3KVAR.TabIndex = 24;
            this.chkL3KVAR.UseVisualStyleBackColor = true;
            this.chkL3KVAR.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL2KVAR
            // 
            this.chkL2KVAR.AutoSize = true;
            this.chkL2KVAR.Location = new System.Drawing.Point(89, 58);
            this.chkL2KVAR.Name = "chkL2KVAR";
            this.chkL2KVAR.Size = new System.Drawing.Size(15, 14);
            this.chkL2KVAR.TabIndex = 23;
            this.chkL2KVAR.UseVisualStyleBackColor = true;
            this.chkL2KVAR.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL1KVAR
            // 
            this.chkL1KVAR.AutoSize = true;
            this.chkL1KVAR.Location = new System.Drawing.Point(89, 39);
            this.chkL1KVAR.Name = "chkL1KVAR";
            this.chkL1KVAR.Size = new System.Drawing.Size(15, 14);
            this.chkL1KVAR.TabIndex = 22;
            this.chkL1KVAR.UseVisualStyleBackColor = true;
            this.chkL1KVAR.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // labKVAR
            // 
            this.labKVAR.AutoSize = true;
            this.labKVAR.Location = new System.Drawing.Point(76, 20);
            this.labKVAR.Name = "labKVAR";
            this.labKVAR.Size = new System.Drawing.Size(36, 13);
            this.labKVAR.TabIndex = 21;
            this.labKVAR.Text = "KVAR";
            // 
            // chkTotKW
            // 
            this.chkTotKW.AutoSize = true;
            this.chkTotKW.Location = new System.Drawing.Point(61, 96);
            this.chkTotKW.Name = "chkTotKW";
            this.chkTotKW.Size = new System.Drawing.Size(15, 14);
            this.chkTotKW.TabIndex = 20;
            this.chkTotKW.UseVisualStyleBackColor = true;
            this.chkTotKW.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL3KW
            // 
            this.chkL3KW.AutoSize = true;
            this.chkL3KW.Location = new System.Drawing.Point(61, 77);
            this.chkL3KW.Name = "chkL3KW";
            this.chkL3KW.Size = new System.Drawing.Size(15, 14);
            this.chkL3KW.TabIndex = 19;
            this.chkL3KW.UseVisualStyleBackColor = true;
            this.chkL3KW.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL2KW
            // 
            this.chkL2KW.AutoSize = true;
            this.chkL2KW.Location = new System.Drawing.Point(61, 58);
            this.chkL2KW.Name = "chkL2KW";
            this.chkL2KW.Size = new System.Drawing.Size(15, 14);
            this.chkL2KW.TabIndex = 18;
            this.chkL2KW.UseVisualStyleBackColor = true;
            this.chkL2KW.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL1KW
            // 
            this.chkL1KW.AutoSize = true;
            this.chkL1KW.Location = new System.Drawing.Point(61, 39);
            this.chkL1KW.Name = "chkL1KW";
            this.chkL1KW.Size = new System.Drawing.Size(15, 14);
            this.chkL1KW.TabIndex = 17;
            this.chkL1KW.UseVisualStyleBackColor = true;
            this.chkL1KW.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // labKW
            // 
            this.labKW.AutoSize = true;
            this.labKW.Location = new System.Drawing.Point(55, 20);
            this.labKW.Name = "labKW";
            this.labKW.Size = new System.Drawing.Size(25, 13);
            this.labKW.TabIndex = 16;
            this.labKW.Text = "KW";
            // 
            // labKVA
            // 
            this.labKVA.AutoSize = true;
            this.labKVA.Location = new System.Drawing.Point(25, 20);
            this.labKVA.Name = "labKVA";
            this.labKVA.Size = new System.Drawing.Size(28, 13);
            this.labKVA.TabIndex = 15;
            this.labKVA.Text = "KVA";
            // 
            // chkTotKVA
            // 
            this.chkTotKVA.AutoSize = true;
            this.chkTotKVA.Location = new System.Drawing.Point(31, 96);
            this.chkTotKVA.Name = "chkTotKVA";
            this.chkTotKVA.Size = new System.Drawing.Size(15, 14);
            this.chkTotKVA.TabIndex = 14;
            this.chkTotKVA.UseVisualStyleBackColor = true;
            this.chkTotKVA.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // labTotal
            // 
            this.labTotal.AutoSize = true;
            this.labTotal.Location = new System.Drawing.Point(5, 96);
            this.labTotal.Name = "labTotal";
            this.labTotal.Size = new System.Drawing.Size(23, 13);
            this.labTotal.TabIndex = 13;
            this.labTotal.Text = "Tot";
            // 
            // chkL3KVA
            // 
            this.chkL3KVA.AutoSize = true;
            this.chkL3KVA.Location = new System.Drawing.Point(31, 77);
            this.chkL3KVA.Name = "chkL3KVA";
            this.chkL3KVA.Size = new System.Drawing.Size(15, 14);
            this.chkL3KVA.TabIndex = 12;
            this.chkL3KVA.UseVisualStyleBackColor = true;
            this.chkL3KVA.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL2KVA
            // 
            this.chkL2KVA.AutoSize = true;
            this.chkL2KVA.Location = new System.Drawing.Point(31, 58);
            this.chkL2KVA.Name = "chkL2KVA";
            this.chkL2KVA.Size = new System.Drawing.Size(15, 14);
            this.chkL2KVA.TabIndex = 9;
            this.chkL2KVA.UseVisualStyleBackColor = true;
            this.chkL2KVA.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // chkL1KVA
            // 
            this.chkL1KVA.AutoSize = true;
            this.chkL1KVA.Location = new System.Drawing.Point(31, 39);
            this.chkL1KVA.Name = "chkL1KVA";
            this.chkL1KVA.Size = new System.Drawing.Size(15, 14);
            this.chkL1KVA.TabIndex = 6;
            this.chkL1KVA.UseVisualStyleBackColor = true;
            this.chkL1KVA.CheckedChanged += new System.EventHandler(this.chkChannel_CheckedChanged);
            // 
            // labL3
            // 
            this.labL3.AutoSize = true;
            this.labL3.Location = new System.Drawing.Point(5, 77);
            this.labL3.Name = "labL3";
            this.labL3.Size = new System.Drawing.Size(19, 13);
            this.labL3.TabIndex = 2;
            this.labL3.Text = "L3";
            // 
            // labL2
            // 
            this.labL2.AutoSize = true;
            this.labL2.Location = new System.Drawing.Point(5, 58);
            this.labL2.Name = "labL2";
            this.labL2.Size = new System.Drawing.Size(19, 13);
            this.labL2.TabIndex = 1;
            this.labL2.Text = "L2";
            // 
            // labL1
            // 
            this.labL1.AutoSize = true;
            this.labL1.Location = new System.Drawing.Point(5, 39);
            this.labL1.Name = "labL1";
            this.labL1.Size = new System.Drawing.Size(19, 13);
            this.labL1.TabIndex = 0;
            this.labL1.Text = "L1";
            // 
            // butZoomForward
            // 
            this.butZoomForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomForward.Location = new System.Drawing.Point(753, 145);
            this.butZoomForward.Name = "butZoomForward";
            this.butZoomForward.Size = new System.Drawing.Size(17, 23);
            this.butZoomForward.TabIndex = 96;
            this.butZoomForward.Text = ">";
            this.butZoomForward.UseVisualStyleBackColor = true;
            this.butZoomForward.Click += new System.EventHandler(this.butZoomForward_Click);
            // 
            // butZoomBack
            // 
            this.butZoomBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomBack.Location = new System.Drawing.Point(661, 145);
            this.butZoomBack.Name = "butZoomBack";
            this.butZoomBack.Size = new System.Drawing.Size(17, 23);
            this.butZoomBack.TabIndex = 95;
            this.butZoomBack.Text = "<";
            this.butZoomBack.UseVisualStyleBackColor = true;
            this.butZoomBack.Click += new System.EventHandler(this.butZoomBack_Click);
            // 
            // butResetZoom
            // 
            this.butResetZoom.Location = new System.Drawing.Point(678, 145);
            this.butResetZoom.Name = "butResetZoom";
            this.butResetZoom.Size = new System.Drawing.Size(75, 23);
            this.butResetZoom.TabIndex = 94;
            this.butResetZoom.Text = "Reset Zoom";
            this.butResetZoom.UseVisualStyleBackColor = true;
            this.butResetZoom.Click += new System.EventHandler(this.butResetZoom_Click);
            // 
            // PowerChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(861, 538);
            this.Controls.Add(this.butZoomForward);
            this.Controls.Add(this.butZoomBack);
            this.Controls.Add(this.butResetZoom);
            this.Controls.Add(this.grpChannels);
            this.Controls.Add(this.grpZoomSettings);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PowerChart";
            this.Text = "Power";
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.PowerChart_Scroll);
            this.SizeChanged += new System.EventHandler(this.PowerChart_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.PowerChart_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PowerChart_Paint);
            this.Resize += new System.EventHandler(this.PowerChart_Resize);
            this.grpZoomSettings.ResumeLayout(false);
            this.grpZoomSettings.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.grpChannels.ResumeLayout(false);
            this.grpChannels.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private NorvoRoFunctions.PictureButton butCapture;
        private System.Windows.Forms.GroupBox grpZoomSettings;
        private System.Windows.Forms.Button butSetAll;
        private System.Windows.Forms.Button butSetZoom;
        private System.Windows.Forms.Label labZoomEnd;
        private System.Windows.Forms.Label labZoomStart;
        private System.Windows.Forms.DateTimePicker dtZoomEnd;
        private System.Windows.Forms.DateTimePicker dtZoomStart;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label labHeading3;
        private System.Windows.Forms.Label labHeading2;
        private System.Windows.Forms.Label labHeading1;
        private System.Windows.Forms.TextBox AnnotEdit;
        private System.Windows.Forms.Label labDate;
        private C1.Win.C1Chart.C1Chart c1Chart1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpChannels;
        private System.Windows.Forms.CheckBox chkL3KVA;
        private System.Windows.Forms.CheckBox chkL2KVA;
        private System.Windows.Forms.CheckBox chkL1KVA;
        private System.Windows.Forms.Label labL3;
        private System.Windows.Forms.Label labL2;
        private System.Windows.Forms.Label labL1;
        private System.Windows.Forms.Button butZoomForward;
        private System.Windows.Forms.Button butZoomBack;
        private System.Windows.Forms.Button butResetZoom;
        private System.Windows.Forms.CheckBox chkTotKVAR;
        private System.Windows.Forms.CheckBox chkL3KVAR;
        private System.Windows.Forms.CheckBox chkL2KVAR;
        private System.Windows.Forms.CheckBox chkL1KVAR;
        private System.Windows.Forms.Label labKVAR;
        private System.Windows.Forms.CheckBox chkTotKW;
        private System.Windows.Forms.CheckBox chkL3KW;
        private System.Windows.Forms.CheckBox chkL2KW;
        private System.Windows.Forms.CheckBox chkL1KW;
        private System.Windows.Forms.Label labKW;
        private System.Windows.Forms.Label labKVA;
        private System.Windows.Forms.CheckBox chkTotKVA;
        private System.Windows.Forms.Label labTotal;
    }
}
