// Stands in for CodeProject.Dialog (MsgBox and DlgBox), outside code from the web: a message box and a modal,
// centred dialog, built on Windows Forms.
using System.Windows.Forms;

namespace CodeProject.Dialog
{
    public static class MsgBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    public static class DlgBox
    {
        /// <summary>
        /// Shows the form modally, centred on the active form of the calling thread, or on the screen when
        /// there is none.
        /// </summary>
        public static DialogResult ShowDialog(Form form)
        {
            Form owner = Form.ActiveForm;
            if (owner != null && !owner.InvokeRequired)
            {
                form.StartPosition = FormStartPosition.CenterParent;
                return form.ShowDialog(owner);
            }
            form.StartPosition = FormStartPosition.CenterScreen;
            return form.ShowDialog();
        }
    }
}
