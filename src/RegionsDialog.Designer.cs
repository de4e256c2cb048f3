namespace AlveLix
{
    partial class RegionsDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegionsDialog));
            this.butOK = new System.Windows.Forms.Button();
            this.butRemove = new System.Windows.Forms.Button();
            this.butAdd = new System.Windows.Forms.Button();
            this.listRegions = new System.Windows.Forms.ListBox();
            this.txtAddRegionName = new System.Windows.Forms.TextBox();
            this.labRegionName = new System.Windows.Forms.Label();
            this.labTitle = new System.Windows.Forms.Label();
            this.grpSettings = new System.Windows.Forms.GroupBox();
            this.txtRegionName = new System.Windows.Forms.TextBox();
            this.butColor = new System.Windows.Forms.Button();
            this.labColor = new System.Windows.Forms.Label();
            this.labMax = new System.Windows.Forms.Label();
            this.txtMax = new System.Windows.Forms.TextBox();
            this.labMin = new System.Windows.Forms.Label();
            this.txtMin = new System.Windows.Forms.TextBox();
            this.chkEnable = new System.Windows.Forms.CheckBox();
            this.labRegionType = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butImport = new System.Windows.Forms.Button();
            this.butExport = new System.Windows.Forms.Button();
            this.grpSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(287, 203);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 5;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butRemove
            // 
            this.butRemove.Location = new System.Drawing.Point(173, 203);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new System.Drawing.Size(65, 23);
            this.butRemove.TabIndex = 3;
            this.butRemove.Text = "Remove";
            this.toolTip1.SetToolTip(this.butRemove, "Remove Color Region\r\nRemoves the currently selected color region\r\nfrom the listbox.");
            this.butRemove.UseVisualStyleBackColor = true;
            this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
            // 
            // butAdd
            // 
            this.butAdd.Location = new System.Drawing.Point(45, 97);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(65, 23);
            this.butAdd.TabIndex = 1;
            this.butAdd.Text = "Add";
            this.toolTip1.SetToolTip(this.butAdd, "Add Color Region\r\nAdds an item to the color region list.");
            this.butAdd.UseVisualStyleBackColor = true;
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // listRegions
            // 
            this.listRegions.AllowDrop = true;
            this.listRegions.FormattingEnabled = true;
            this.listRegions.Location = new System.Drawing.Point(151, 63);
            this.listRegions.Name = "listRegions";
            this.listRegions.Size = new System.Drawing.Size(110, 134);
            this.listRegions.TabIndex = 2;
            this.toolTip1.SetToolTip(this.listRegions, resources.GetString("listRegions.ToolTip"));
            this.listRegions.SelectedIndexChanged += new System.EventHandler(this.listRegions_SelectedIndexChanged);
            this.listRegions.DragDrop += new System.Windows.Forms.DragEventHandler(this.listRegions_DragDrop);
            this.listRegions.DragOver += new System.Windows.Forms.DragEventHandler(this.listRegions_DragOver);
            this.listRegions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listRegions_MouseDown);
            this.listRegions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listRegions_MouseMove);
            this.listRegions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listRegions_MouseUp);
            // 
            // txtAddRegionName
            // 
            this.txtAddRegionName.Location = new System.Drawing.Point(46, 68);
            this.txtAddRegionName.Name = "txtAddRegionName";
            this.txtAddRegionName.Size = new System.Drawing.Size(97, 20);
            this.txtAddRegionName.TabIndex = 0;
            this.toolTip1.SetToolTip(this.txtAddRegionName, "Color Region Name\r\nUsed to specify a color region name to be\r\nadded to the color region list.");
            // 
            // labRegionName
            // 
            this.labRegionName.AutoSize = true;
            this.labRegionName.Location = new System.Drawing.Point(8, 68);
            this.labRegionName.Name = "labRegionName";
            this.labRegionName.Size = new System.Drawing.Size(38, 13);
            this.labRegionName.TabIndex = 28;
            this.labRegionName.Text = "Name:";
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labTitle.Location = new System.Drawing.Point(115, 4);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(185, 29);
            this.labTitle.TabIndex = 33;
            this.labTitle.Text = "Regions Setup";
            // 
            // grpSettings
            // 
            this.grpSettings.Controls.Add(this.txtRegionName);
            this.grpSettings.Controls.Add(this.butColor);
            this.grpSettings.Controls.Add(this.labColor);
            this.grpSettings.Controls.Add(this.labMax);
            this.grpSettings.Controls.Add(this.txtMax);
            this.grpSettings.Controls.Add(this.labMin);
            this.grpSettings.Controls.Add(this.txtMin);
            this.grpSettings.Controls.Add(this.chkEnable);
            this.grpSettings.Location = new System.Drawing.Point(267, 48);
            this.grpSettings.Name = "grpSettings";
            this.grpSettings.Size = new System.Drawing.Size(116, 149);
            this.grpSettings.TabIndex = 4;
            this.grpSettings.TabStop = false;
            this.grpSettings.Text = "Settings";
            // 
            // txtRegionName
            // 
            this.txtRegionName.Location = new System.Drawing.Point(10, 41);
            this.txtRegionName.Name = "txtRegionName";
            this.txtRegionName.Size = new System.Drawing.Size(97, 20);
            this.txtRegionName.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtRegionName, "Color Region Name\r\nName used to reference this color region");
            this.txtRegionName.Leave += new System.EventHandler(this.txtRegionName_Leave);
            // 
            // butColor
            // 
            this.butColor.Location = new System.Drawing.Point(47, 115);
            this.butColor.Name = "butColor";
            this.butColor.Size = new System.Drawing.Size(60, 23);
            this.butColor.TabIndex = 3;
            this.toolTip1.SetToolTip(this.butColor, "Color Region Color\r\nUse this button to select the color displayed\r\nin this color region.");
            this.butColor.UseVisualStyleBackColor = true;
            this.butColor.Click += new System.EventHandler(this.butColor_Click);
            // 
            // labColor
            // 
            this.labColor.AutoSize = true;
            this.labColor.Location = new System.Drawing.Point(12, 121);
            this.labColor.Name = "labColor";
            this.labColor.Size = new System.Drawing.Size(34, 13);
            this.labColor.TabIndex = 5;
            this.labColor.Text = "Color:";
            // 
            // labMax
            // 
            this.labMax.AutoSize = true;
            this.labMax.Location = new System.Drawing.Point(16, 95);
            this.labMax.Name = "labMax";
            this.labMax.Size = new System.Drawing.Size(30, 13);
            this.labMax.TabIndex = 4;
            this.labMax.Text = "Max:";
            // 
            // txtMax
            // 
            this.txtMax.Location = new System.Drawing.Point(47, 92);
            this.txtMax.Name = "txtMax";
            this.txtMax.Size = new System.Drawing.Size(60, 20);
            this.txtMax.TabIndex = 2;
            this.toolTip1.SetToolTip(this.txtMax, "Color Region Max\r\nY-Axis upper bound.");
            this.txtMax.Leave += new System.EventHandler(this.txtMax_Leave);
            // 
            // labMin
            // 
            this.labMin.AutoSize = true;
            this.labMin.Location = new System.Drawing.Point(17, 71);
            this.labMin.Name = "labMin";
            this.labMin.Size = new System.Drawing.Size(27, 13);
            this.labMin.TabIndex = 2;
            this.labMin.Text = "Min:";
            // 
            // txtMin
            // 
            this.txtMin.Location = new System.Drawing.Point(47, 68);
            this.txtMin.Name = "txtMin";
            this.txtMin.Size = new System.Drawing.Size(60, 20);
            this.txtMin.TabIndex = 1;
            this.toolTip1.SetToolTip(this.txtMin, "Color Region Min\r\nY-Axis lower bound.\r\n");
            this.txtMin.Leave += new System.EventHandler(this.txtMin_Leave);
            // 
            // chkEnable
            // 
            this.chkEnable.AutoSize = true;
            this.chkEnable.Location = new System.Drawing.Point(14, 19);
            this.chkEnable.Name = "chkEnable";
            this.chkEnable.Size = new System.Drawing.Size(59, 17);
            this.chkEnable.TabIndex = 0;
            this.chkEnable.Text = "Enable";
            this.toolTip1.SetToolTip(this.chkEnable, "Color Region Enable\r\nEnable the display of the currently selected\r\ncolor region.");
            this.chkEnable.UseVisualStyleBackColor = true;
            this.chkEnable.Click += new System.EventHandler(this.chkEnable_Click);
            // 
            // labRegionType
            // 
            this.labRegionType.AutoSize = true;
            this.labRegionType.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.labRegionType.Location = new System.Drawing.Point(115, 33);
            this.labRegionType.Name = "labRegionType";
            this.labRegionType.Size = new System.Drawing.Size(98, 20);
            this.labRegionType.TabIndex = 34;
            this.labRegionType.Text = "Region Type";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // butImport
            // 
            this.butImport.Location = new System.Drawing.Point(40, 155);
            this.butImport.Name = "butImport";
            this.butImport.Size = new System.Drawing.Size(75, 23);
            this.butImport.TabIndex = 35;
            this.butImport.Text = "Import...";
            this.butImport.UseVisualStyleBackColor = true;
            this.butImport.Click += new System.EventHandler(this.butImport_Click);
            // 
            // butExport
            // 
            this.butExport.Location = new System.Drawing.Point(40, 186);
            this.butExport.Name = "butExport";
            this.butExport.Size = new System.Drawing.Size(75, 23);
            this.butExport.TabIndex = 36;
            this.butExport.Text = "Export...";
            this.butExport.UseVisualStyleBackColor = true;
            this.butExport.Click += new System.EventHandler(this.butExport_Click);
            // 
            // RegionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(391, 236);
            this.ControlBox = false;
            this.Controls.Add(this.butExport);
            this.Controls.Add(this.butImport);
            this.Controls.Add(this.labRegionType);
            this.Controls.Add(this.grpSettings);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butRemove);
            this.Controls.Add(this.butAdd);
            this.Controls.Add(this.listRegions);
            this.Controls.Add(this.txtAddRegionName);
            this.Controls.Add(this.labRegionName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Regions Setup";
            this.grpSettings.ResumeLayout(false);
            this.grpSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butRemove;
        private System.Windows.Forms.Button butAdd;
        private System.Windows.Forms.ListBox listRegions;
        private System.Windows.Forms.TextBox txtAddRegionName;
        private System.Windows.Forms.Label labRegionName;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.GroupBox grpSettings;
        private System.Windows.Forms.Label labMax;
        private System.Windows.Forms.TextBox txtMax;
        private System.Windows.Forms.Label labMin;
        private System.Windows.Forms.TextBox txtMin;
        private System.Windows.Forms.CheckBox chkEnable;
        private System.Windows.Forms.Button butColor;
        private System.Windows.Forms.Label labColor;
        private System.Windows.Forms.Label labRegionType;
        private System.Windows.Forms.TextBox txtRegionName;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button butImport;
        private System.Windows.Forms.Button butExport;
    }
}
