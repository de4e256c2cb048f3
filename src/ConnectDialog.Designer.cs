using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace AlveLix
{
    partial class ConnectDialog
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.butConnect = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.cmbSystemID = new System.Windows.Forms.ComboBox();
            this.gridMonitors = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.butSearchMonList = new System.Windows.Forms.Button();
            this.butClearMonList = new System.Windows.Forms.Button();
            this.labPort = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.grpLocal = new System.Windows.Forms.GroupBox();
            this.grpRemote = new System.Windows.Forms.GroupBox();
            this.butRAConnect = new System.Windows.Forms.Button();
            this.txtRAPassword = new System.Windows.Forms.TextBox();
            this.labRAPassword = new System.Windows.Forms.Label();
            this.txtRAUser = new System.Windows.Forms.TextBox();
            this.labRAUser = new System.Windows.Forms.Label();
            this.gridRAMonitors = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.tabLocalRemote = new System.Windows.Forms.TabControl();
            this.tabLocal = new System.Windows.Forms.TabPage();
            this.tabRemote = new System.Windows.Forms.TabPage();
            this.butShowPass = new System.Windows.Forms.Button();
            this.butHidePass = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridMonitors)).BeginInit();
            this.grpLocal.SuspendLayout();
            this.grpRemote.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRAMonitors)).BeginInit();
            this.tabLocalRemote.SuspendLayout();
            this.tabLocal.SuspendLayout();
            this.tabRemote.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(7, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "ENET/WIFI:";
            // 
            // butConnect
            // 
            this.butConnect.Location = new System.Drawing.Point(307, 327);
            this.butConnect.Name = "butConnect";
            this.butConnect.Size = new System.Drawing.Size(75, 23);
            this.butConnect.TabIndex = 1;
            this.butConnect.Text = "Connect";
            this.butConnect.UseVisualStyleBackColor = true;
            this.butConnect.Click += new System.EventHandler(this.butConnect_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(226, 327);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 4;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // textBox1
            // 
            this.textBox1.BackColor = System.Drawing.SystemColors.Control;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox1.Location = new System.Drawing.Point(10, 45);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(288, 48);
            this.textBox1.TabIndex = 7;
            this.textBox1.Text = "Enter the Ethernet IP address that appears at the top of the display on the monito" +
                "r above\r\nor select one of the monitors found on your network below.";
            // 
            // cmbSystemID
            // 
            this.cmbSystemID.FormattingEnabled = true;
            this.cmbSystemID.Location = new System.Drawing.Point(90, 18);
            this.cmbSystemID.Name = "cmbSystemID";
            this.cmbSystemID.Size = new System.Drawing.Size(132, 21);
            this.cmbSystemID.TabIndex = 0;
            this.cmbSystemID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSystemID_KeyPress);
            // 
            // gridMonitors
            // 
            this.gridMonitors.AllowEditing = false;
            this.gridMonitors.ColumnInfo = resources.GetString("gridMonitors.ColumnInfo");
            this.gridMonitors.ContextMenuStrip = this.contextMenuStrip1;
            this.gridMonitors.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridMonitors.Location = new System.Drawing.Point(15, 172);
            this.gridMonitors.Name = "gridMonitors";
            this.gridMonitors.Rows.Count = 1;
            this.gridMonitors.Rows.DefaultSize = 17;
            this.gridMonitors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gridMonitors.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll;
            this.gridMonitors.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridMonitors.Size = new System.Drawing.Size(456, 86);
            this.gridMonitors.TabIndex = 5;
            this.gridMonitors.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridMonitors_AfterSort);
            this.gridMonitors.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridMonitors_OwnerDrawCell);
            this.gridMonitors.DoubleClick += new System.EventHandler(this.gridMonitors_DoubleClick);
            this.gridMonitors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridMonitors_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // butSearchMonList
            // 
            this.butSearchMonList.Location = new System.Drawing.Point(13, 327);
            this.butSearchMonList.Name = "butSearchMonList";
            this.butSearchMonList.Size = new System.Drawing.Size(75, 23);
            this.butSearchMonList.TabIndex = 2;
            this.butSearchMonList.Text = "Refresh";
            this.butSearchMonList.UseVisualStyleBackColor = true;
            this.butSearchMonList.Click += new System.EventHandler(this.butSearchMonList_Click);
            // 
            // butClearMonList
            // 
            this.butClearMonList.Location = new System.Drawing.Point(106, 327);
            this.butClearMonList.Name = "butClearMonList";
            this.butClearMonList.Size = new System.Drawing.Size(75, 23);
            this.butClearMonList.TabIndex = 3;
            this.butClearMonList.Text = "Clear";
            this.butClearMonList.UseVisualStyleBackColor = true;
            this.butClearMonList.Visible = false;
            this.butClearMonList.Click += new System.EventHandler(this.butClearMonList_Click);
            // 
            // labPort
            // 
            this.labPort.AutoSize = true;
            this.labPort.Location = new System.Drawing.Point(236, 21);
            this.labPort.Name = "labPort";
            this.labPort.Size = new System.Drawing.Size(29, 13);
            this.labPort.TabIndex = 8;
            this.labPort.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(265, 18);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(88, 20);
            this.txtPort.TabIndex = 9;
            // 
            // grpLocal
            // 
            this.grpLocal.Controls.Add(this.txtPort);
            this.grpLocal.Controls.Add(this.label1);
            this.grpLocal.Controls.Add(this.labPort);
            this.grpLocal.Controls.Add(this.cmbSystemID);
            this.grpLocal.Controls.Add(this.textBox1);
            this.grpLocal.Location = new System.Drawing.Point(15, 9);
            this.grpLocal.Name = "grpLocal";
            this.grpLocal.Size = new System.Drawing.Size(367, 99);
            this.grpLocal.TabIndex = 10;
            this.grpLocal.TabStop = false;
            this.grpLocal.Text = "Local Connect";
            // 
            // grpRemote
            // 
            this.grpRemote.Controls.Add(this.butShowPass);
            this.grpRemote.Controls.Add(this.butHidePass);
            this.grpRemote.Controls.Add(this.butRAConnect);
            this.grpRemote.Controls.Add(this.txtRAPassword);
            this.grpRemote.Controls.Add(this.labRAPassword);
            this.grpRemote.Controls.Add(this.txtRAUser);
            this.grpRemote.Controls.Add(this.labRAUser);
            this.grpRemote.Location = new System.Drawing.Point(10, 9);
            this.grpRemote.Name = "grpRemote";
            this.grpRemote.Size = new System.Drawing.Size(367, 99);
            this.grpRemote.TabIndex = 11;
            this.grpRemote.TabStop = false;
            this.grpRemote.Text = "Remote Connect";
            // 
            // butRAConnect
            // 
            this.butRAConnect.Location = new System.Drawing.Point(285, 19);
            this.butRAConnect.Name = "butRAConnect";
            this.butRAConnect.Size = new System.Drawing.Size(75, 43);
            this.butRAConnect.TabIndex = 8;
            this.butRAConnect.Text = "Connect";
            this.butRAConnect.UseVisualStyleBackColor = true;
            this.butRAConnect.Click += new System.EventHandler(this.butRAConnect_Click);
            // 
            // txtRAPassword
            // 
            this.txtRAPassword.Location = new System.Drawing.Point(49, 42);
            this.txtRAPassword.Name = "txtRAPassword";
            this.txtRAPassword.PasswordChar = '*';
            this.txtRAPassword.Size = new System.Drawing.Size(128, 20);
            this.txtRAPassword.TabIndex = 3;
            // 
            // labRAPassword
            // 
            this.labRAPassword.AutoSize = true;
            this.labRAPassword.Location = new System.Drawing.Point(15, 45);
            this.labRAPassword.Name = "labRAPassword";
            this.labRAPassword.Size = new System.Drawing.Size(33, 13);
            this.labRAPassword.TabIndex = 2;
            this.labRAPassword.Text = "Pass:";
            // 
            // txtRAUser
            // 
            this.txtRAUser.Location = new System.Drawing.Point(49, 19);
            this.txtRAUser.Name = "txtRAUser";
            this.txtRAUser.Size = new System.Drawing.Size(128, 20);
            this.txtRAUser.TabIndex = 1;
            // 
            // labRAUser
            // 
            this.labRAUser.AutoSize = true;
            this.labRAUser.Location = new System.Drawing.Point(16, 23);
            this.labRAUser.Name = "labRAUser";
            this.labRAUser.Size = new System.Drawing.Size(32, 13);
            this.labRAUser.TabIndex = 0;
            this.labRAUser.Text = "User:";
            // 
            // gridRAMonitors
            // 
            this.gridRAMonitors.AllowEditing = false;
            this.gridRAMonitors.ColumnInfo = resources.GetString("gridRAMonitors.ColumnInfo");
            this.gridRAMonitors.ContextMenuStrip = this.contextMenuStrip1;
            this.gridRAMonitors.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridRAMonitors.Location = new System.Drawing.Point(6, 114);
            this.gridRAMonitors.Name = "gridRAMonitors";
            this.gridRAMonitors.Rows.Count = 1;
            this.gridRAMonitors.Rows.DefaultSize = 17;
            this.gridRAMonitors.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gridRAMonitors.ScrollOptions = C1.Win.C1FlexGrid.ScrollFlags.DelayedScroll;
            this.gridRAMonitors.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridRAMonitors.Size = new System.Drawing.Size(456, 119);
            this.gridRAMonitors.TabIndex = 13;
            this.gridRAMonitors.AfterSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridRAMonitors_AfterSort);
            this.gridRAMonitors.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.gridRAMonitors_AfterSelChange);
            this.gridRAMonitors.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridRAMonitors_OwnerDrawCell);
            this.gridRAMonitors.DoubleClick += new System.EventHandler(this.gridRAMonitors_DoubleClick);
            this.gridRAMonitors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.gridRAMonitors_MouseClick);
            // 
            // tabLocalRemote
            // 
            this.tabLocalRemote.Controls.Add(this.tabLocal);
            this.tabLocalRemote.Controls.Add(this.tabRemote);
            this.tabLocalRemote.Location = new System.Drawing.Point(12, 12);
            this.tabLocalRemote.Name = "tabLocalRemote";
            this.tabLocalRemote.SelectedIndex = 0;
            this.tabLocalRemote.Size = new System.Drawing.Size(572, 309);
            this.tabLocalRemote.TabIndex = 14;
            this.tabLocalRemote.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabLocalRemote_Selected);
            this.tabLocalRemote.SizeChanged += new System.EventHandler(this.tabLocalRemote_SizeChanged);
            // 
            // tabLocal
            // 
            this.tabLocal.Controls.Add(this.gridMonitors);
            this.tabLocal.Controls.Add(this.grpLocal);
            this.tabLocal.Location = new System.Drawing.Point(4, 22);
            this.tabLocal.Name = "tabLocal";
            this.tabLocal.Padding = new System.Windows.Forms.Padding(3);
            this.tabLocal.Size = new System.Drawing.Size(564, 283);
            this.tabLocal.TabIndex = 0;
            this.tabLocal.Text = "Local";
            this.tabLocal.UseVisualStyleBackColor = true;
            this.tabLocal.Paint += new System.Windows.Forms.PaintEventHandler(this.tabLocal_Paint);
            // 
            // tabRemote
            // 
            this.tabRemote.Controls.Add(this.grpRemote);
            this.tabRemote.Controls.Add(this.gridRAMonitors);
            this.tabRemote.Location = new System.Drawing.Point(4, 22);
            this.tabRemote.Name = "tabRemote";
            this.tabRemote.Padding = new System.Windows.Forms.Padding(3);
            this.tabRemote.Size = new System.Drawing.Size(564, 283);
            this.tabRemote.TabIndex = 1;
            this.tabRemote.Text = "Remote";
            this.tabRemote.UseVisualStyleBackColor = true;
            // 
            // butShowPass
            // 
            this.butShowPass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butShowPass.ForeColor = System.Drawing.Color.Transparent;
            this.butShowPass.Image = ((System.Drawing.Image)(resources.GetObject("butShowPass.Image")));
            this.butShowPass.Location = new System.Drawing.Point(179, 42);
            this.butShowPass.Name = "butShowPass";
            this.butShowPass.Size = new System.Drawing.Size(20, 20);
            this.butShowPass.TabIndex = 9;
            this.butShowPass.UseVisualStyleBackColor = true;
            this.butShowPass.Click += new System.EventHandler(this.butShowPass_Click);
            // 
            // butHidePass
            // 
            this.butHidePass.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butHidePass.ForeColor = System.Drawing.Color.Transparent;
            this.butHidePass.Image = ((System.Drawing.Image)(resources.GetObject("butHidePass.Image")));
            this.butHidePass.Location = new System.Drawing.Point(179, 42);
            this.butHidePass.Name = "butHidePass";
            this.butHidePass.Size = new System.Drawing.Size(20, 20);
            this.butHidePass.TabIndex = 10;
            this.butHidePass.UseVisualStyleBackColor = true;
            this.butHidePass.Click += new System.EventHandler(this.butHidePass_Click);
            // 
            // ConnectDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(643, 379);
            this.ControlBox = false;
            this.Controls.Add(this.tabLocalRemote);
            this.Controls.Add(this.butClearMonList);
            this.Controls.Add(this.butSearchMonList);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butConnect);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConnectDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Connect...";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConnectDialog_FormClosing);
            this.Load += new System.EventHandler(this.ConnectDialog_Load);
            this.Shown += new System.EventHandler(this.ConnectDialog_Shown);
            this.SizeChanged += new System.EventHandler(this.ConnectDialog_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ConnectDialog_Paint);
            this.Resize += new System.EventHandler(this.ConnectDialog_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridMonitors)).EndInit();
            this.grpLocal.ResumeLayout(false);
            this.grpLocal.PerformLayout();
            this.grpRemote.ResumeLayout(false);
            this.grpRemote.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRAMonitors)).EndInit();
            this.tabLocalRemote.ResumeLayout(false);
            this.tabLocal.ResumeLayout(false);
            this.tabRemote.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private Label label1;
        private Button butConnect;
        private Button butCancel;
        private TextBox textBox1;
        private ComboBox cmbSystemID;
        private C1.Win.C1FlexGrid.C1FlexGrid gridMonitors;
        private Button butSearchMonList;
        private Button butClearMonList;
        private ContextMenuStrip contextMenuStrip1;
        private Label labPort;
        private TextBox txtPort;
        private GroupBox grpLocal;
        private GroupBox grpRemote;
        private Button butRAConnect;
        private TextBox txtRAPassword;
        private Label labRAPassword;
        private TextBox txtRAUser;
        private Label labRAUser;
        private C1.Win.C1FlexGrid.C1FlexGrid gridRAMonitors;
        private TabControl tabLocalRemote;
        private TabPage tabLocal;
        private TabPage tabRemote;
        private Button butShowPass;
        private Button butHidePass;
    }
}
