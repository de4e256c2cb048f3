/*
 * A fixed-size dialog with no control box that shows a title, a message loaded from resources, a
 * clickable link label and an OK button that closes it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AlveLix
{
    public class UpdateAvailDialog : Form
    {
        private IContainer components = null;
        private Label labTitle;
        private Label label1;
        private Label labUpdateLink;
        private Button butOK;

        public UpdateAvailDialog()
        {
            InitializeComponent();
        }

        private void labUpdateLink_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Process.Start with a URL hands it to the shell's default handler; a failure is
                // only written to the console, so the dialog stays open without an error shown.
                System.Diagnostics.Process.Start("http://www.norvoro.com/Live-View.html");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

        }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlveLix.UpdateAvailDialog));
            this.labTitle = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labUpdateLink = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(37, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(211, 29);
            this.labTitle.TabIndex = 14;
            this.labTitle.Text = "Update Available";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(271, 78);
            this.label1.TabIndex = 15;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // labUpdateLink
            // 
            this.labUpdateLink.AutoSize = true;
            this.labUpdateLink.ForeColor = System.Drawing.Color.Blue;
            this.labUpdateLink.Location = new System.Drawing.Point(51, 141);
            this.labUpdateLink.Name = "labUpdateLink";
            this.labUpdateLink.Size = new System.Drawing.Size(182, 13);
            this.labUpdateLink.TabIndex = 16;
            this.labUpdateLink.Text = "http://www.norvoro.com/Live-View.html";
            this.labUpdateLink.Click += new System.EventHandler(this.labUpdateLink_Click);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(105, 166);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 17;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // UpdateAvailDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 212);
            this.ControlBox = false;
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.labUpdateLink);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "UpdateAvailDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Available";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


    }
}
