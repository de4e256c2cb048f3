/*
 * Declares two entry points of the native PromptDir.Dll for managed callers, each taking one
 * StringBuilder as an ANSI string and returning a Windows Forms DialogResult.
 */
using System.Text;
using System.Data.SqlClient;

namespace AlveLix
{
    public class PromptDir
    {
        /// <summary>
        /// A StringBuilder is marshalled as a writable buffer the size of its capacity, so the
        /// native function can write text back into it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PromptDir.Dll", EntryPoint = "PromptForDir")]
        public static extern System.Windows.Forms.DialogResult PromptForDir([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] System.Text.StringBuilder path);

        /// <summary>
        /// Uses the same ANSI StringBuilder marshalling as PromptForDir.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PromptDir.Dll", EntryPoint = "SetAppName")]
        public static extern System.Windows.Forms.DialogResult SetAppName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)] System.Text.StringBuilder appname);
    }
}
