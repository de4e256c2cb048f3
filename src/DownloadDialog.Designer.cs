namespace AlveLix
{
    partial class DownloadDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownloadDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.butDownload = new System.Windows.Forms.Button();
            this.butFaultLog = new System.Windows.Forms.Button();
            this.edDestination = new System.Windows.Forms.TextBox();
            this.butBrowse = new System.Windows.Forms.Button();
            this.labDownload = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.labCurrSite = new System.Windows.Forms.Label();
            this.butUView = new System.Windows.Forms.Button();
            this.butViewEventLog = new System.Windows.Forms.Button();
            this.grpSource = new System.Windows.Forms.GroupBox();
            this.cmbSiteList = new C1.Win.C1List.C1Combo();
            this.labAvailVal = new System.Windows.Forms.Label();
            this.labAvail = new System.Windows.Forms.Label();
            this.labSizeVal = new System.Windows.Forms.Label();
            this.labSize = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkZipSiteFolder = new System.Windows.Forms.CheckBox();
            this.labSiteInfo = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.chkCopyToArchive = new System.Windows.Forms.CheckBox();
            this.grpSource.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSiteList)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Site:";
            // 
            // butDownload
            // 
            this.butDownload.Location = new System.Drawing.Point(8, 95);
            this.butDownload.Name = "butDownload";
            this.butDownload.Size = new System.Drawing.Size(75, 38);
            this.butDownload.TabIndex = 2;
            this.butDownload.Text = "Download";
            this.butDownload.UseVisualStyleBackColor = true;
            this.butDownload.Click += new System.EventHandler(this.butDownload_Click);
            // 
            // butFaultLog
            // 
            this.butFaultLog.Location = new System.Drawing.Point(127, 12);
            this.butFaultLog.Name = "butFaultLog";
            this.butFaultLog.Size = new System.Drawing.Size(75, 23);
            this.butFaultLog.TabIndex = 3;
            this.butFaultLog.Text = "Fault Log";
            this.butFaultLog.UseVisualStyleBackColor = true;
            this.butFaultLog.Visible = false;
            this.butFaultLog.Click += new System.EventHandler(this.butFaultLog_Click);
            // 
            // edDestination
            // 
            this.edDestination.Location = new System.Drawing.Point(8, 48);
            this.edDestination.Multiline = true;
            this.edDestination.Name = "edDestination";
            this.edDestination.Size = new System.Drawing.Size(309, 39);
            this.edDestination.TabIndex = 4;
            this.edDestination.TextChanged += new System.EventHandler(this.edDestination_TextChanged);
            this.edDestination.Leave += new System.EventHandler(this.edDestination_Leave);
            // 
            // butBrowse
            // 
            this.butBrowse.Location = new System.Drawing.Point(10, 17);
            this.butBrowse.Name = "butBrowse";
            this.butBrowse.Size = new System.Drawing.Size(75, 23);
            this.butBrowse.TabIndex = 6;
            this.butBrowse.Text = "Browse...";
            this.butBrowse.UseVisualStyleBackColor = true;
            this.butBrowse.Click += new System.EventHandler(this.butBrowse_Click);
            // 
            // labDownload
            // 
            this.labDownload.AutoSize = true;
            this.labDownload.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labDownload.Location = new System.Drawing.Point(80, 9);
            this.labDownload.Name = "labDownload";
            this.labDownload.Size = new System.Drawing.Size(143, 31);
            this.labDownload.TabIndex = 8;
            this.labDownload.Text = "Download";
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(243, 302);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 38);
            this.butOK.TabIndex = 9;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // labCurrSite
            // 
            this.labCurrSite.AutoSize = true;
            this.labCurrSite.Location = new System.Drawing.Point(83, 40);
            this.labCurrSite.Name = "labCurrSite";
            this.labCurrSite.Size = new System.Drawing.Size(44, 13);
            this.labCurrSite.TabIndex = 10;
            this.labCurrSite.Text = "CurrSite";
            // 
            // butUView
            // 
            this.butUView.Location = new System.Drawing.Point(236, 95);
            this.butUView.Name = "butUView";
            this.butUView.Size = new System.Drawing.Size(75, 38);
            this.butUView.TabIndex = 11;
            this.butUView.Text = "UView...";
            this.butUView.UseVisualStyleBackColor = true;
            this.butUView.Click += new System.EventHandler(this.butUView_Click);
            // 
            // butViewEventLog
            // 
            this.butViewEventLog.Location = new System.Drawing.Point(236, 26);
            this.butViewEventLog.Name = "butViewEventLog";
            this.butViewEventLog.Size = new System.Drawing.Size(75, 38);
            this.butViewEventLog.TabIndex = 0;
            this.butViewEventLog.Text = "View\r\nEvent Log...";
            this.butViewEventLog.UseVisualStyleBackColor = true;
            this.butViewEventLog.Click += new System.EventHandler(this.butViewEventLog_Click);
            // 
            // grpSource
            // 
            this.grpSource.Controls.Add(this.cmbSiteList);
            this.grpSource.Controls.Add(this.labAvailVal);
            this.grpSource.Controls.Add(this.labAvail);
            this.grpSource.Controls.Add(this.labSizeVal);
            this.grpSource.Controls.Add(this.labSize);
            this.grpSource.Controls.Add(this.butViewEventLog);
            this.grpSource.Controls.Add(this.butFaultLog);
            this.grpSource.Controls.Add(this.label1);
            this.grpSource.Location = new System.Drawing.Point(7, 53);
            this.grpSource.Name = "grpSource";
            this.grpSource.Size = new System.Drawing.Size(323, 94);
            this.grpSource.TabIndex = 12;
            this.grpSource.TabStop = false;
            this.grpSource.Text = "Source:";
            // 
            // cmbSiteList
            // 
            this.cmbSiteList.AllowColSelect = true;
            this.cmbSiteList.Caption = "";
            this.cmbSiteList.CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            this.cmbSiteList.DeadAreaBackColor = System.Drawing.Color.Empty;
            this.cmbSiteList.Images.Add(((System.Drawing.Image)(resources.GetObject("cmbSiteList.Images"))));
            this.cmbSiteList.Location = new System.Drawing.Point(8, 41);
            this.cmbSiteList.MatchEntryTimeout = ((long)(2000));
            this.cmbSiteList.MaxDropDownItems = ((short)(5));
            this.cmbSiteList.MaxLength = 32767;
            this.cmbSiteList.MouseCursor = System.Windows.Forms.Cursors.Default;
            this.cmbSiteList.Name = "cmbSiteList";
            this.cmbSiteList.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.cmbSiteList.Size = new System.Drawing.Size(208, 21);
            this.cmbSiteList.TabIndex = 14;
            this.cmbSiteList.SelectionChangeCommitted += new System.EventHandler(this.cmbSiteList_SelectionChangeCommitted);
            this.cmbSiteList.PropBag = resources.GetString("cmbSiteList.PropBag");
            // 
            // labAvailVal
            // 
            this.labAvailVal.AutoSize = true;
            this.labAvailVal.Location = new System.Drawing.Point(188, 70);
            this.labAvailVal.Name = "labAvailVal";
            this.labAvailVal.Size = new System.Drawing.Size(48, 13);
            this.labAvailVal.TabIndex = 7;
            this.labAvailVal.Text = "Avail Val";
            // 
            // labAvail
            // 
            this.labAvail.AutoSize = true;
            this.labAvail.Location = new System.Drawing.Point(160, 70);
            this.labAvail.Name = "labAvail";
            this.labAvail.Size = new System.Drawing.Size(33, 13);
            this.labAvail.TabIndex = 6;
            this.labAvail.Text = "Avail:";
            // 
            // labSizeVal
            // 
            this.labSizeVal.AutoSize = true;
            this.labSizeVal.Location = new System.Drawing.Point(39, 70);
            this.labSizeVal.Name = "labSizeVal";
            this.labSizeVal.Size = new System.Drawing.Size(45, 13);
            this.labSizeVal.TabIndex = 5;
            this.labSizeVal.Text = "Size Val";
            // 
            // labSize
            // 
            this.labSize.AutoSize = true;
            this.labSize.Location = new System.Drawing.Point(11, 70);
            this.labSize.Name = "labSize";
            this.labSize.Size = new System.Drawing.Size(30, 13);
            this.labSize.TabIndex = 4;
            this.labSize.Text = "Size:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkZipSiteFolder);
            this.groupBox1.Controls.Add(this.labSiteInfo);
            this.groupBox1.Controls.Add(this.button1);
            this.groupBox1.Controls.Add(this.butUView);
            this.groupBox1.Controls.Add(this.butBrowse);
            this.groupBox1.Controls.Add(this.edDestination);
            this.groupBox1.Controls.Add(this.butDownload);
            this.groupBox1.Location = new System.Drawing.Point(7, 154);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(323, 142);
            this.groupBox1.TabIndex = 13;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Destination";
            // 
            // chkZipSiteFolder
            // 
            this.chkZipSiteFolder.AutoSize = true;
            this.chkZipSiteFolder.Location = new System.Drawing.Point(219, 19);
            this.chkZipSiteFolder.Name = "chkZipSiteFolder";
            this.chkZipSiteFolder.Size = new System.Drawing.Size(94, 17);
            this.chkZipSiteFolder.TabIndex = 14;
            this.chkZipSiteFolder.Text = "Zip Site Folder";
            this.chkZipSiteFolder.UseVisualStyleBackColor = true;
            // 
            // labSiteInfo
            // 
            this.labSiteInfo.AutoSize = true;
            this.labSiteInfo.Location = new System.Drawing.Point(89, 20);
            this.labSiteInfo.Name = "labSiteInfo";
            this.labSiteInfo.Size = new System.Drawing.Size(46, 13);
            this.labSiteInfo.TabIndex = 13;
            this.labSiteInfo.Text = "Site Info";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(127, 95);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 38);
            this.button1.TabIndex = 12;
            this.button1.Text = "Download\r\nAll Sites";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.butDownloadAll);
            // 
            // chkCopyToArchive
            // 
            this.chkCopyToArchive.AutoSize = true;
            this.chkCopyToArchive.Location = new System.Drawing.Point(51, 302);
            this.chkCopyToArchive.Name = "chkCopyToArchive";
            this.chkCopyToArchive.Size = new System.Drawing.Size(99, 17);
            this.chkCopyToArchive.TabIndex = 13;
            this.chkCopyToArchive.Text = "CopyToArchive";
            this.chkCopyToArchive.UseVisualStyleBackColor = true;
            this.chkCopyToArchive.Visible = false;
            this.chkCopyToArchive.CheckedChanged += new System.EventHandler(this.chkCopyToArchive_CheckedChanged);
            // 
            // DownloadDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(342, 349);
            this.Controls.Add(this.chkCopyToArchive);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.grpSource);
            this.Controls.Add(this.labCurrSite);
            this.Controls.Add(this.labDownload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DownloadDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Download Site...";
            this.Load += new System.EventHandler(this.DownloadDialog_Load);
            this.grpSource.ResumeLayout(false);
            this.grpSource.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSiteList)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butDownload;
        private System.Windows.Forms.Button butFaultLog;
        private System.Windows.Forms.TextBox edDestination;
        private System.Windows.Forms.Button butBrowse;
        private System.Windows.Forms.Label labDownload;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Label labCurrSite;
        private System.Windows.Forms.Button butUView;
        private System.Windows.Forms.Button butViewEventLog;
        private System.Windows.Forms.GroupBox grpSource;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox chkCopyToArchive;
        private System.Windows.Forms.Label labSiteInfo;
        private System.Windows.Forms.CheckBox chkZipSiteFolder;
        private System.Windows.Forms.Label labAvailVal;
        private System.Windows.Forms.Label labAvail;
        private System.Windows.Forms.Label labSizeVal;
        private System.Windows.Forms.Label labSize;
        private C1.Win.C1List.C1Combo cmbSiteList;
    }
}
