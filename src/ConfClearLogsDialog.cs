using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Asks before every site on the monitor is deleted. m_ClearLogs is true only when the user
    /// confirms.
    /// </summary>
    public class ConfClearLogsDialog : Form
    {
        public bool m_ClearLogs = false;

        private Label labMessage;
        private Button butClear;
        private Button butCancel;

        public ConfClearLogsDialog()
        {
            labMessage = new Label();
            butClear = new Button();
            butCancel = new Button();

            labMessage.Location = new Point(12, 12);
            labMessage.Size = new Size(300, 48);
            labMessage.Text = "Clearing the logs deletes every site stored on the monitor.\nDo you want to clear the logs?";

            butClear.Location = new Point(76, 70);
            butClear.Size = new Size(75, 23);
            butClear.Text = "Clear Logs";
            butClear.Click += new EventHandler(butClear_Click);

            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(166, 70);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = "Cancel";

            AcceptButton = butCancel;
            CancelButton = butCancel;
            ClientSize = new Size(324, 105);
            Controls.Add(labMessage);
            Controls.Add(butClear);
            Controls.Add(butCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Clear Logs";
        }

        private void butClear_Click(object sender, EventArgs e)
        {
            m_ClearLogs = true;
            Close();
        }
    }
}
