/*
 * Collects a new site ID and a weekly-logs choice in a modal form, validates them, and exposes the
 * result through getters once the form closes. OK, and Enter in the text box, both run
 * ValidateSiteAndClose. It rejects blank, long or badly formed IDs, can append a year-and-week
 * suffix, and checks whether the site folder already exists before storing results and closing.
 * Callers check Canceled first and read the getters only when it is false.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Summary description for NewSiteDialog.
    /// </summary>
    public class NewSiteDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labTitle;
        private System.Windows.Forms.TextBox txtSiteID;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butCancel;
        private System.Windows.Forms.CheckBox chkWeeklyLogs;

        /// <summary>
        /// Stays empty until validation succeeds, which is what lets Canceled detect a close by the
        /// title-bar X.
        /// </summary>
        private string m_SiteID = "";
        private bool m_Canceled = false;
        private bool m_WeeklyLogs = false;
        /// <summary>
        /// True only when the user agreed to keep logging into a site folder that already exists.
        /// </summary>
        private bool m_ContinueSite = false;
        
        public NewSiteDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        
        /// <summary>
        /// True when the dialog closed without a valid ID: by Cancel or by the title-bar X.
        /// </summary>
        public bool Canceled()
        {
            return m_Canceled || m_SiteID == "";
        }

        public string GetSiteID()
        {
            return m_SiteID;
        }

        public bool GetWeeklyLogs()
        {
            return m_WeeklyLogs;
        }

        public bool GetContinueSite()
        {
            return m_ContinueSite;
        }

        /// <summary>
        /// Rejects "." and "..", the characters \ / : * ? " &lt; &gt; |, and any character outside
        /// space to tilde. An empty string passes, so the caller checks for blank first. A null
        /// string throws at IndexOfAny.
        /// </summary>
        public bool ValidSiteID( string siteid)
        {
            char[] ch;
            if ( "..".Equals(siteid) || ".".Equals(siteid) ) return false;
            ch = "\\/:*?\"<>|".ToCharArray();
		    if ( siteid.IndexOfAny(ch) >= 0 ) return false;

            for (int i = 0; i < siteid.Length; i++)
            {
                if (siteid[i] < ' ' || siteid[i] > '~') return false;
            }
            return true;
        }

        private void ValidateSiteAndClose()
        {
            string str;
            txtSiteID.Text = txtSiteID.Text.Trim();
		    if (txtSiteID.Text == "") 
            {
                MessageBox.Show("The Site ID must be non-blank.", "Error",
				    MessageBoxButtons.OK, MessageBoxIcon.Error);
			    return;
		    }

            // Allows at most 19 characters; the check runs before any weekly suffix, so the final
            // name can be longer.
            if (txtSiteID.Text.Length >= 20)
            {
                MessageBox.Show("The Site ID must be less than 20 characters long.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

		    if (!ValidSiteID(txtSiteID.Text)) 
            {
                MessageBox.Show("Invalid Site ID.\nMust be printable ASCII characters and\ncannot include \\ / : * ? \" < > | characters.",
				    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			    return;
		    }
            txtSiteID.Text = txtSiteID.Text.Trim();
            str = txtSiteID.Text;

            // Appends "-", the year modulo 100 without padding, "_" and the Monday-based week
            // number. For ID "ABC" in week 5 of a year ending in 07, str becomes "ABC-7_5".
            if (chkWeeklyLogs.Checked)
            {
                CultureInfo currentci = new CultureInfo("en-US");
                System.Globalization.Calendar myCalendar = currentci.Calendar;
                int myWeek = currentci.Calendar.GetWeekOfYear(DateTime.Now,
                    CalendarWeekRule.FirstFourDayWeek, System.DayOfWeek.Monday);
                int myYear = DateTime.Now.Year % 100;
                str += "-" + myYear.ToString() + "_" + myWeek.ToString();
            }

            // SiteExists takes str by reference, so the name used below is whatever it leaves
            // there.
            if (SetupDialog.SiteExists(ref str))
            {
                // Configurations below version 48 keep the dialog open on an existing folder;
                // newer ones ask whether to continue in it.
                if (MainForm.GetConfigVer() < 48)
                {
                    MessageBox.Show("Site folder already exists.", "Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else
                {
                    DialogResult result = MessageBox.Show("Site folder already exists.\n\nContinue logging in this folder?",
                        "Site folder already exists" , MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (result == DialogResult.Yes)
                    {
                        // Writing str back puts the suffixed name into m_SiteID below; when the
                        // folder does not exist, m_SiteID gets the trimmed text without the
                        // suffix.
                        txtSiteID.Text = str;
                        m_ContinueSite = true;
                    }
                    else
                    {
                        return;
                    }
                }
            }

            m_SiteID = txtSiteID.Text;
            m_WeeklyLogs = chkWeeklyLogs.Checked;
            Close();
	    }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            ValidateSiteAndClose();
        }

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            m_SiteID = "";
            m_Canceled = true;
            Close();
        }

        private void txtSiteID_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Enter arrives as a carriage return and runs the same validation as OK, so the dialog
            // stays open if validation fails.
            if (e.KeyChar == '\r')
            {
                ValidateSiteAndClose();
                return;
            }
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.labTitle = new System.Windows.Forms.Label();
            this.txtSiteID = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.chkWeeklyLogs = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(56, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(131, 31);
            this.labTitle.TabIndex = 9;
            this.labTitle.Text = "New Site";
            // 
            // txtSiteID
            // 
            this.txtSiteID.Location = new System.Drawing.Point(20, 56);
            this.txtSiteID.Name = "txtSiteID";
            this.txtSiteID.Size = new System.Drawing.Size(203, 20);
            this.txtSiteID.TabIndex = 12;
            this.txtSiteID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSiteID_KeyPress);
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(20, 123);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 13;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(148, 123);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 14;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // chkWeeklyLogs
            // 
            this.chkWeeklyLogs.AutoSize = true;
            this.chkWeeklyLogs.Location = new System.Drawing.Point(77, 88);
            this.chkWeeklyLogs.Name = "chkWeeklyLogs";
            this.chkWeeklyLogs.Size = new System.Drawing.Size(88, 17);
            this.chkWeeklyLogs.TabIndex = 23;
            this.chkWeeklyLogs.Text = "Weekly Logs";
            this.chkWeeklyLogs.UseVisualStyleBackColor = true;
            // 
            // NewSiteDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(242, 161);
            this.Controls.Add(this.chkWeeklyLogs);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.txtSiteID);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewSiteDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Site";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
