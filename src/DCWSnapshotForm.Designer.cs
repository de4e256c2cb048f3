namespace AlveLix
  {
  partial class DCWSnapshotForm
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DCWSnapshotForm));
      this.panel1 = new System.Windows.Forms.Panel();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.gridPeripherals = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.AnnotEdit = new System.Windows.Forms.TextBox();
      this.labFieldNote = new System.Windows.Forms.Label();
      this.labDateTime = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
      this.butZoomForward = new System.Windows.Forms.Button();
      this.butZoomBack = new System.Windows.Forms.Button();
      this.butResetZoom = new System.Windows.Forms.Button();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.listDCWPeriphs = new System.Windows.Forms.ListBox();
      this.chkDCWAmps = new System.Windows.Forms.CheckBox();
      this.chkDCWVolts = new System.Windows.Forms.CheckBox();
      this.labDCWID = new System.Windows.Forms.Label();
      this.grpSnapshot = new System.Windows.Forms.GroupBox();
      this.chkDisplayFN = new System.Windows.Forms.CheckBox();
      this.butStoreSnapshot = new System.Windows.Forms.Button();
      this.label5 = new System.Windows.Forms.Label();
      this.txtFieldNote = new System.Windows.Forms.TextBox();
      this.butContinuous = new System.Windows.Forms.Button();
      this.butSnapshot = new System.Windows.Forms.Button();
      this.labNote = new System.Windows.Forms.Label();
      this.butCapture = new NorvoRoFunctions.PictureButton();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      this.panel1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridPeripherals)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.grpSnapshot.SuspendLayout();
      this.SuspendLayout();
      // 
      // panel1
      // 
      this.panel1.BackColor = System.Drawing.SystemColors.Window;
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panel1.ContextMenuStrip = this.contextMenuStrip1;
      this.panel1.Controls.Add(this.gridPeripherals);
      this.panel1.Controls.Add(this.AnnotEdit);
      this.panel1.Controls.Add(this.labFieldNote);
      this.panel1.Controls.Add(this.labDateTime);
      this.panel1.Controls.Add(this.label1);
      this.panel1.Controls.Add(this.c1Chart1);
      this.panel1.Location = new System.Drawing.Point(54, 12);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(600, 441);
      this.panel1.TabIndex = 34;
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
      // 
      // gridPeripherals
      // 
      this.gridPeripherals.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.gridPeripherals.AllowEditing = false;
      this.gridPeripherals.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
      this.gridPeripherals.ColumnInfo = resources.GetString("gridPeripherals.ColumnInfo");
      this.gridPeripherals.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
      this.gridPeripherals.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
      this.gridPeripherals.Location = new System.Drawing.Point(194, 351);
      this.gridPeripherals.Name = "gridPeripherals";
      this.gridPeripherals.Rows.Count = 2;
      this.gridPeripherals.Rows.DefaultSize = 17;
      this.gridPeripherals.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.gridPeripherals.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.gridPeripherals.Size = new System.Drawing.Size(373, 80);
      this.gridPeripherals.TabIndex = 84;
      this.gridPeripherals.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridPeripherals_OwnerDrawCell);
      this.gridPeripherals.DoubleClick += new System.EventHandler(this.gridPeripherals_DoubleClick);
      this.gridPeripherals.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridPeripherals_MouseDown);
      this.gridPeripherals.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridPeripherals_MouseMove);
      // 
      // AnnotEdit
      // 
      this.AnnotEdit.AcceptsReturn = true;
      this.AnnotEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.AnnotEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.AnnotEdit.Location = new System.Drawing.Point(155, 0);
      this.AnnotEdit.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
      this.AnnotEdit.Multiline = true;
      this.AnnotEdit.Name = "AnnotEdit";
      this.AnnotEdit.Size = new System.Drawing.Size(63, 33);
      this.AnnotEdit.TabIndex = 83;
      this.AnnotEdit.Visible = false;
      this.AnnotEdit.WordWrap = false;
      // 
      // labFieldNote
      // 
      this.labFieldNote.AutoSize = true;
      this.labFieldNote.Location = new System.Drawing.Point(18, 42);
      this.labFieldNote.Name = "labFieldNote";
      this.labFieldNote.Size = new System.Drawing.Size(58, 13);
      this.labFieldNote.TabIndex = 82;
      this.labFieldNote.Text = "Field Note:";
      this.labFieldNote.Visible = false;
      // 
      // labDateTime
      // 
      this.labDateTime.AutoSize = true;
      this.labDateTime.Location = new System.Drawing.Point(18, 14);
      this.labDateTime.Name = "labDateTime";
      this.labDateTime.Size = new System.Drawing.Size(56, 13);
      this.labDateTime.TabIndex = 81;
      this.labDateTime.Text = "DateTime:";
      this.labDateTime.Visible = false;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(231, 13);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(247, 37);
      this.label1.TabIndex = 14;
      this.label1.Text = "DCW Snapshot";
      // 
      // c1Chart1
      // 
      this.c1Chart1.BackColor = System.Drawing.Color.White;
      this.c1Chart1.Location = new System.Drawing.Point(20, 75);
      this.c1Chart1.Name = "c1Chart1";
      this.c1Chart1.PropBag = resources.GetString("c1Chart1.PropBag");
      this.c1Chart1.Size = new System.Drawing.Size(561, 255);
      this.c1Chart1.TabIndex = 11;
      this.c1Chart1.ToolTip.Enabled = true;
      this.c1Chart1.ToolTip.InitialDelay = 100;
      this.c1Chart1.PaintPlotArea += new System.Windows.Forms.PaintEventHandler(this.c1Chart1_PaintPlotArea);
      this.c1Chart1.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(this.c1Chart1_ShowTooltip);
      this.c1Chart1.Paint += new System.Windows.Forms.PaintEventHandler(this.c1Chart1_Paint);
      this.c1Chart1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseDown);
      this.c1Chart1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseMove);
      this.c1Chart1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.c1Chart1_MouseUp);
      // 
      // butZoomForward
      // 
      this.butZoomForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.butZoomForward.Location = new System.Drawing.Point(773, 205);
      this.butZoomForward.Name = "butZoomForward";
      this.butZoomForward.Size = new System.Drawing.Size(17, 23);
      this.butZoomForward.TabIndex = 38;
      this.butZoomForward.Text = ">";
      this.butZoomForward.UseVisualStyleBackColor = true;
      this.butZoomForward.Click += new System.EventHandler(this.butZoomForward_Click);
      // 
      // butZoomBack
      // 
      this.butZoomBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.butZoomBack.Location = new System.Drawing.Point(681, 205);
      this.butZoomBack.Name = "butZoomBack";
      this.butZoomBack.Size = new System.Drawing.Size(17, 23);
      this.butZoomBack.TabIndex = 37;
      this.butZoomBack.Text = "<";
      this.butZoomBack.UseVisualStyleBackColor = true;
      this.butZoomBack.Click += new System.EventHandler(this.butZoomBack_Click);
      // 
      // butResetZoom
      // 
      this.butResetZoom.Location = new System.Drawing.Point(697, 205);
      this.butResetZoom.Name = "butResetZoom";
      this.butResetZoom.Size = new System.Drawing.Size(75, 23);
      this.butResetZoom.TabIndex = 35;
      this.butResetZoom.Text = "Reset Zoom";
      this.butResetZoom.UseVisualStyleBackColor = true;
      this.butResetZoom.Click += new System.EventHandler(this.butResetZoom_Click);
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.listDCWPeriphs);
      this.groupBox1.Controls.Add(this.chkDCWAmps);
      this.groupBox1.Controls.Add(this.chkDCWVolts);
      this.groupBox1.Controls.Add(this.labDCWID);
      this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox1.Location = new System.Drawing.Point(670, 12);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(129, 187);
      this.groupBox1.TabIndex = 40;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Channels";
      // 
      // listDCWPeriphs
      // 
      this.listDCWPeriphs.AllowDrop = true;
      this.listDCWPeriphs.FormattingEnabled = true;
      this.listDCWPeriphs.ItemHeight = 14;
      this.listDCWPeriphs.Location = new System.Drawing.Point(11, 35);
      this.listDCWPeriphs.Name = "listDCWPeriphs";
      this.listDCWPeriphs.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
      this.listDCWPeriphs.Size = new System.Drawing.Size(109, 102);
      this.listDCWPeriphs.Sorted = true;
      this.listDCWPeriphs.TabIndex = 27;
      this.listDCWPeriphs.SelectedIndexChanged += new System.EventHandler(this.listDCWPeriphs_SelectedIndexChanged);
      // 
      // chkDCWAmps
      // 
      this.chkDCWAmps.AutoSize = true;
      this.chkDCWAmps.Location = new System.Drawing.Point(16, 163);
      this.chkDCWAmps.Name = "chkDCWAmps";
      this.chkDCWAmps.Size = new System.Drawing.Size(54, 18);
      this.chkDCWAmps.TabIndex = 26;
      this.chkDCWAmps.Text = "Amps";
      this.chkDCWAmps.UseVisualStyleBackColor = true;
      this.chkDCWAmps.CheckedChanged += new System.EventHandler(this.chkDCWAmps_CheckedChanged);
      // 
      // chkDCWVolts
      // 
      this.chkDCWVolts.AutoSize = true;
      this.chkDCWVolts.Location = new System.Drawing.Point(16, 142);
      this.chkDCWVolts.Name = "chkDCWVolts";
      this.chkDCWVolts.Size = new System.Drawing.Size(50, 18);
      this.chkDCWVolts.TabIndex = 25;
      this.chkDCWVolts.Text = "Volts";
      this.chkDCWVolts.UseVisualStyleBackColor = true;
      this.chkDCWVolts.CheckedChanged += new System.EventHandler(this.chkDCWVolts_CheckedChanged);
      // 
      // labDCWID
      // 
      this.labDCWID.AutoSize = true;
      this.labDCWID.Location = new System.Drawing.Point(13, 17);
      this.labDCWID.Name = "labDCWID";
      this.labDCWID.Size = new System.Drawing.Size(43, 14);
      this.labDCWID.TabIndex = 1;
      this.labDCWID.Text = "DCW ID";
      // 
      // grpSnapshot
      // 
      this.grpSnapshot.Controls.Add(this.chkDisplayFN);
      this.grpSnapshot.Controls.Add(this.butStoreSnapshot);
      this.grpSnapshot.Controls.Add(this.label5);
      this.grpSnapshot.Controls.Add(this.txtFieldNote);
      this.grpSnapshot.Controls.Add(this.butContinuous);
      this.grpSnapshot.Controls.Add(this.butSnapshot);
      this.grpSnapshot.Location = new System.Drawing.Point(236, 459);
      this.grpSnapshot.Name = "grpSnapshot";
      this.grpSnapshot.Size = new System.Drawing.Size(250, 133);
      this.grpSnapshot.TabIndex = 41;
      this.grpSnapshot.TabStop = false;
      this.grpSnapshot.Text = "Snapshot";
      // 
      // chkDisplayFN
      // 
      this.chkDisplayFN.AutoSize = true;
      this.chkDisplayFN.Location = new System.Drawing.Point(95, 47);
      this.chkDisplayFN.Name = "chkDisplayFN";
      this.chkDisplayFN.Size = new System.Drawing.Size(60, 17);
      this.chkDisplayFN.TabIndex = 34;
      this.chkDisplayFN.Text = "Display";
      this.chkDisplayFN.UseVisualStyleBackColor = true;
      this.chkDisplayFN.CheckedChanged += new System.EventHandler(this.chkDisplayFN_CheckedChanged);
      // 
      // butStoreSnapshot
      // 
      this.butStoreSnapshot.Location = new System.Drawing.Point(169, 20);
      this.butStoreSnapshot.Name = "butStoreSnapshot";
      this.butStoreSnapshot.Size = new System.Drawing.Size(75, 23);
      this.butStoreSnapshot.TabIndex = 33;
      this.butStoreSnapshot.Text = "Store";
      this.butStoreSnapshot.UseVisualStyleBackColor = true;
      this.butStoreSnapshot.Click += new System.EventHandler(this.butStoreSnapshot_Click);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(11, 48);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(58, 13);
      this.label5.TabIndex = 32;
      this.label5.Text = "Field Note:";
      // 
      // txtFieldNote
      // 
      this.txtFieldNote.Location = new System.Drawing.Point(7, 68);
      this.txtFieldNote.Multiline = true;
      this.txtFieldNote.Name = "txtFieldNote";
      this.txtFieldNote.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.txtFieldNote.Size = new System.Drawing.Size(237, 58);
      this.txtFieldNote.TabIndex = 31;
      this.txtFieldNote.Leave += new System.EventHandler(this.txtFieldNote_Leave);
      // 
      // butContinuous
      // 
      this.butContinuous.Location = new System.Drawing.Point(7, 19);
      this.butContinuous.Name = "butContinuous";
      this.butContinuous.Size = new System.Drawing.Size(75, 23);
      this.butContinuous.TabIndex = 29;
      this.butContinuous.Text = "Continuous";
      this.butContinuous.UseVisualStyleBackColor = true;
      this.butContinuous.Click += new System.EventHandler(this.butContinuous_Click);
      // 
      // butSnapshot
      // 
      this.butSnapshot.Location = new System.Drawing.Point(88, 19);
      this.butSnapshot.Name = "butSnapshot";
      this.butSnapshot.Size = new System.Drawing.Size(75, 23);
      this.butSnapshot.TabIndex = 28;
      this.butSnapshot.Text = "Get";
      this.butSnapshot.UseVisualStyleBackColor = true;
      this.butSnapshot.Click += new System.EventHandler(this.butSnapshot_Click);
      // 
      // labNote
      // 
      this.labNote.Location = new System.Drawing.Point(667, 272);
      this.labNote.Name = "labNote";
      this.labNote.Size = new System.Drawing.Size(132, 58);
      this.labNote.TabIndex = 42;
      this.labNote.Text = "DCW probes must be connected through ethernet to use this feature";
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
      this.butCapture.Location = new System.Drawing.Point(716, 234);
      this.butCapture.Name = "butCapture";
      this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
      this.butCapture.Size = new System.Drawing.Size(43, 31);
      this.butCapture.Stretch = true;
      this.butCapture.TabIndex = 39;
      this.butCapture.Text = "Save To Clipboard";
      this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
      this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
      // 
      // DCWSnapshotForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(889, 602);
      this.Controls.Add(this.labNote);
      this.Controls.Add(this.grpSnapshot);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.butCapture);
      this.Controls.Add(this.butZoomForward);
      this.Controls.Add(this.butZoomBack);
      this.Controls.Add(this.butResetZoom);
      this.Controls.Add(this.panel1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      this.Name = "DCWSnapshotForm";
      this.Text = "DCW Snapshot";
      this.Load += new System.EventHandler(this.DCWSnapshotForm_Load);
      this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.DCWSnapshotForm_Scroll);
      this.Paint += new System.Windows.Forms.PaintEventHandler(this.DCWSnapshotForm_Paint);
      this.Resize += new System.EventHandler(this.DCWSnapshotForm_Resize);
      this.panel1.ResumeLayout(false);
      this.panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridPeripherals)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.grpSnapshot.ResumeLayout(false);
      this.grpSnapshot.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

      }

    #endregion

    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.Label label1;
    private C1.Win.C1Chart.C1Chart c1Chart1;
    private NorvoRoFunctions.PictureButton butCapture;
    private System.Windows.Forms.Button butZoomForward;
    private System.Windows.Forms.Button butZoomBack;
    private System.Windows.Forms.Button butResetZoom;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Label labDCWID;
    private System.Windows.Forms.GroupBox grpSnapshot;
    private System.Windows.Forms.CheckBox chkDisplayFN;
    private System.Windows.Forms.Button butStoreSnapshot;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox txtFieldNote;
    private System.Windows.Forms.Button butContinuous;
    private System.Windows.Forms.Button butSnapshot;
    private System.Windows.Forms.TextBox AnnotEdit;
    private System.Windows.Forms.Label labFieldNote;
    private System.Windows.Forms.Label labDateTime;
    private System.Windows.Forms.CheckBox chkDCWAmps;
    private System.Windows.Forms.CheckBox chkDCWVolts;
    private System.Windows.Forms.ListBox listDCWPeriphs;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private C1.Win.C1FlexGrid.C1FlexGrid gridPeripherals;
    private System.Windows.Forms.Label labNote;
    private System.Windows.Forms.ToolTip toolTip1;
    }
  }
