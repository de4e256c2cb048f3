using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Asks what to do when a download finds files already in the destination folder: overwrite
    /// them, sync them (offered only when m_SyncAvailable is set before showing), or cancel.
    /// Closing the box any other way counts as cancel.
    /// </summary>
    public class FileExistsDialog : Form
    {
        public enum FileExistsResult { FED_CANCEL, FED_OVERWRITE, FED_SYNC };

        public bool m_SyncAvailable = false;

        private FileExistsResult m_Result = FileExistsResult.FED_CANCEL;
        private Label labMessage;
        private Button butOverwrite;
        private Button butSync;
        private Button butCancel;

        public FileExistsDialog()
        {
            labMessage = new Label();
            butOverwrite = new Button();
            butSync = new Button();
            butCancel = new Button();

            labMessage.Location = new Point(12, 12);
            labMessage.Size = new Size(360, 72);

            butOverwrite.Location = new Point(57, 94);
            butOverwrite.Size = new Size(75, 23);
            butOverwrite.Text = "Overwrite";
            butOverwrite.Click += new EventHandler(butOverwrite_Click);

            butSync.Location = new Point(147, 94);
            butSync.Size = new Size(75, 23);
            butSync.Text = "Sync";
            butSync.Click += new EventHandler(butSync_Click);

            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(237, 94);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = "Cancel";

            CancelButton = butCancel;
            ClientSize = new Size(384, 129);
            Controls.Add(labMessage);
            Controls.Add(butOverwrite);
            Controls.Add(butSync);
            Controls.Add(butCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Files Exist";
        }

        public void SetFilePath(string path)
        {
            labMessage.Text = "Files of this site already exist in:\n" + path +
                "\n\nOverwrite replaces them. Sync adds only the data they are missing.";
        }

        public FileExistsResult GetResult()
        {
            return m_Result;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            butSync.Enabled = m_SyncAvailable;
        }

        private void butOverwrite_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_OVERWRITE;
            Close();
        }

        private void butSync_Click(object sender, EventArgs e)
        {
            m_Result = FileExistsResult.FED_SYNC;
            Close();
        }
    }
}
