namespace AlveLix
{
    partial class MainForm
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
            this.splitOuter = new System.Windows.Forms.SplitContainer();
            this.splitInner = new System.Windows.Forms.SplitContainer();
            this.pnlParking = new System.Windows.Forms.Panel();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.labWCStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitOuter.Panel2.SuspendLayout();
            this.splitOuter.SuspendLayout();
            this.splitInner.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitOuter
            // 
            this.splitOuter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitOuter.Location = new System.Drawing.Point(0, 0);
            this.splitOuter.Name = "splitOuter";
            this.splitOuter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitOuter.Panel2
            // 
            this.splitOuter.Panel2.Controls.Add(this.splitInner);
            this.splitOuter.Size = new System.Drawing.Size(854, 698);
            this.splitOuter.SplitterDistance = 349;
            this.splitOuter.TabIndex = 0;
            // 
            // splitInner
            // 
            this.splitInner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitInner.Location = new System.Drawing.Point(0, 0);
            this.splitInner.Name = "splitInner";
            this.splitInner.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitInner.Size = new System.Drawing.Size(854, 345);
            this.splitInner.SplitterDistance = 172;
            this.splitInner.TabIndex = 0;
            // 
            // pnlParking
            // 
            this.pnlParking.Location = new System.Drawing.Point(0, 0);
            this.pnlParking.Name = "pnlParking";
            this.pnlParking.Size = new System.Drawing.Size(200, 100);
            this.pnlParking.TabIndex = 1;
            this.pnlParking.Visible = false;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.labWCStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 698);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1000, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Visible = false;
            // 
            // labWCStatus
            // 
            this.labWCStatus.Name = "labWCStatus";
            this.labWCStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 720);
            this.Controls.Add(this.splitOuter);
            this.Controls.Add(this.pnlParking);
            this.Controls.Add(this.statusStrip1);
            this.Name = "MainForm";
            this.Text = "Live-View";
            this.splitOuter.Panel2.ResumeLayout(false);
            this.splitOuter.ResumeLayout(false);
            this.splitInner.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitOuter;
        private System.Windows.Forms.SplitContainer splitInner;
        private System.Windows.Forms.Panel pnlParking;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel labWCStatus;
    }
}
