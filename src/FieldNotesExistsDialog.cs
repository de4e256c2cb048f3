using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Asks what to do when the downloaded field notes differ from the local file: merge them
    /// into it, replace it, or cancel. m_Always asks for the same answer on later downloads.
    /// Closing the box any other way counts as cancel.
    /// </summary>
    public class FieldNotesExistsDialog : Form
    {
        public enum Result { CANCEL, MERGE, REPLACE };

        public bool m_Always = false;

        private Result m_Result = Result.CANCEL;
        private Label labMessage;
        private CheckBox chkAlways;
        private Button butMerge;
        private Button butReplace;
        private Button butCancel;

        public FieldNotesExistsDialog()
        {
            labMessage = new Label();
            chkAlways = new CheckBox();
            butMerge = new Button();
            butReplace = new Button();
            butCancel = new Button();

            labMessage.Location = new Point(12, 12);
            labMessage.Size = new Size(330, 44);
            labMessage.Text = "A different Field Notes file already exists in this folder.\nMerge the downloaded notes into it, or replace it?";

            chkAlways.Location = new Point(12, 60);
            chkAlways.Size = new Size(330, 20);
            chkAlways.Text = "Do the same for every download";

            butMerge.Location = new Point(42, 90);
            butMerge.Size = new Size(75, 23);
            butMerge.Text = "Merge";
            butMerge.Click += new EventHandler(butMerge_Click);

            butReplace.Location = new Point(132, 90);
            butReplace.Size = new Size(75, 23);
            butReplace.Text = "Replace";
            butReplace.Click += new EventHandler(butReplace_Click);

            butCancel.DialogResult = DialogResult.Cancel;
            butCancel.Location = new Point(222, 90);
            butCancel.Size = new Size(75, 23);
            butCancel.Text = "Cancel";

            CancelButton = butCancel;
            ClientSize = new Size(354, 125);
            Controls.Add(labMessage);
            Controls.Add(chkAlways);
            Controls.Add(butMerge);
            Controls.Add(butReplace);
            Controls.Add(butCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Field Notes Exist";
        }

        public Result GetResult()
        {
            return m_Result;
        }

        private void butMerge_Click(object sender, EventArgs e)
        {
            m_Result = Result.MERGE;
            m_Always = chkAlways.Checked;
            Close();
        }

        private void butReplace_Click(object sender, EventArgs e)
        {
            m_Result = Result.REPLACE;
            m_Always = chkAlways.Checked;
            Close();
        }
    }
}
