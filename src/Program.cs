using System;
using System.Windows.Forms;
using Renci.SshNet;
using System.Security.Cryptography;

namespace AlveLix
{
    /// <summary>
    /// Entry point for the viewer. The main window runs on an STA thread, which Windows Forms
    /// requires for the clipboard and drag and drop.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
