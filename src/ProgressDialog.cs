/*
 * Shows a progress window that a worker on another thread drives: Init sets the bar's range,
 * SetProgress moves the bar, SetStatus and SetTitle change the heading and caption, and Complete
 * ends the run. Every method that touches a control checks InvokeRequired. When it is called off
 * the form's thread, it calls itself again through Invoke so the change runs on the thread that
 * owns the controls. Cancel only raises a flag that the worker reads through Canceled(). Complete
 * turns that flag and the SetFailed flag into the final heading and swaps Cancel for OK.
 */
using System.Windows.Forms;

namespace AlveLix
{
    public class ProgressDialog : Form
    {
        /// <summary>
        /// Set only by the Cancel button; read by Canceled() and Complete.
        /// </summary>
        private bool m_Canceled;
        /// <summary>
        /// Set by SetFailed; Complete shows "Failed" only when the run was not also canceled.
        /// </summary>
        private bool m_Failed;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ProgressBar prgProgress;
        private TextBox labHeading;
        private Button butOK;
        private Button butCancel;

        public ProgressDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Cancel can be pressed while the work runs; OK stays off until Complete.
            butCancel.Enabled = true;
            butOK.Enabled = false;
        }

        public void SetStatus(string str)
        {
            if (this.labHeading.InvokeRequired)
            {
                SetStatusCallback d = new SetStatusCallback(SetStatus);
                // Invoke blocks the caller until the delegate has run on the form's thread, so the
                // text is in place when SetStatus returns.
                this.Invoke(d, new object[] {str});
            }
            else
            {
                this.labHeading.Text = str;
            }
        }

        public void SetTitle(string str)
        {
            if (this.labHeading.InvokeRequired)
            {
                SetTitleCallback d = new SetTitleCallback(SetTitle);
                this.Invoke(d, new object[] {str});
            }
            else
            {
                // Text is the window caption, unlike SetStatus, which writes the heading box.
                Text = str;
            }
        }

        public void Init(int min, int max)
        {
            if (this.prgProgress.InvokeRequired)
            {
                InitCallback d = new InitCallback(Init);
                this.Invoke(d, new object[] {min, max});
            }
            else
            {
                this.prgProgress.Minimum = min;
                this.prgProgress.Maximum = max;
                // Value restarts at min, so the bar begins empty on each Init.
                this.prgProgress.Value = min;
            }
        }

        public void SetProgress(int val)
        {
            if (this.prgProgress.InvokeRequired)
            {
                SetProgressCallback d = new SetProgressCallback(SetProgress);
                this.Invoke(d, new object[] {val});
            }
            else
            {
                //
                // This is a bit of a hack to make updating the bar with animation work
                //
                this.prgProgress.Value = val;
                // The extra step is only taken when val - 1 is still inside the range: with
                // Minimum 0, val 5 sets 5, 4, 5, while val 0 only sets 0.
                if (val > this.prgProgress.Minimum)
                {
                    this.prgProgress.Value = val - 1;
                    this.prgProgress.Value = val;
                }
            }
        }

        public bool Canceled()
        {
            return m_Canceled;
        }

        public void SetFailed()
        {
            m_Failed = true;
        }

        public void Complete()
        {
            if (this.prgProgress.InvokeRequired)
            {
                CompleteCallback d = new CompleteCallback(Complete);
                // CompleteCallback takes no arguments, so Invoke is given none.
                this.Invoke(d);
            }
            else
            {
                // Cancel outranks failure, so a canceled run shows "Canceled" even after
                // SetFailed.
                if (m_Canceled)
                {
                    SetStatus("Canceled");
                }
                else
                {
                    if (m_Failed)
                    {
                        SetStatus("Failed");
                    }
                    else
                    {
                        SetStatus("Complete");
                    }
                }
                butCancel.Enabled = false;
                butOK.Enabled = true;
            }
        }


        /// <summary>
        /// Lets the calling code shut the window without the user pressing OK.
        /// </summary>
        public void CloseDialog()
        {
            if (this.labHeading.InvokeRequired)
            {
                CloseDialogCallback d = new CloseDialogCallback(CloseDialog);
                this.Invoke(d, new object[] { });
            }
            else
            {
                Close();
            }
            
        }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void butCancel_Click(object sender, System.EventArgs e)
        {
            m_Canceled = true;
            // Cancel does not close the window.
            labHeading.Text = "Canceled...";
            butCancel.Enabled = false;
        }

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.prgProgress = new System.Windows.Forms.ProgressBar();
            this.labHeading = new System.Windows.Forms.TextBox();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // prgProgress
            // 
            this.prgProgress.Location = new System.Drawing.Point(12, 49);
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new System.Drawing.Size(222, 22);
            this.prgProgress.TabIndex = 3;
            // 
            // labHeading
            // 
            this.labHeading.BackColor = System.Drawing.SystemColors.Control;
            this.labHeading.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.labHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHeading.Location = new System.Drawing.Point(12, 12);
            this.labHeading.Name = "labHeading";
            this.labHeading.ReadOnly = true;
            this.labHeading.Size = new System.Drawing.Size(223, 31);
            this.labHeading.TabIndex = 2;
            this.labHeading.TabStop = false;
            this.labHeading.Text = "Progress...";
            this.labHeading.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(22, 84);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 6;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(142, 84);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 5;
            this.butCancel.Text = "Cancel";
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // ProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(249, 119);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.prgProgress);
            this.Controls.Add(this.labHeading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Progress";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Each delegate matches the signature of one public method, so that method can pass itself
        /// to Invoke.
        /// </summary>
        delegate void SetStatusCallback(string str);

        delegate void SetTitleCallback(string str);

        delegate void InitCallback(int min, int max);

        delegate void SetProgressCallback(int val);

        delegate void CompleteCallback();

        delegate void CloseDialogCallback();

    }
}
