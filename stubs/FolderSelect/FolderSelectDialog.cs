// Stands in for FolderSelect.FolderSelectDialog, outside code from the web: a folder picker, built on
// FolderBrowserDialog.
using System.Windows.Forms;

namespace FolderSelect
{
    public class FolderSelectDialog
    {
        /// <summary>The folder the dialog opens at.</summary>
        public string InitialDirectory { get; set; }

        /// <summary>The chosen folder, once ShowDialog returned true.</summary>
        public string FileName { get; private set; }

        public bool ShowDialog()
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.SelectedPath = InitialDirectory;
                if (fbd.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                FileName = fbd.SelectedPath;
                return true;
            }
        }
    }
}
