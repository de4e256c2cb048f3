using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Summary description for MyToolStrip.
    /// </summary>
    public class MyToolStrip : ToolStrip
    {
        //define window messages
        private const uint WM_LBUTTONDOWN = 0x0201;
        /// <summary>
        /// The WM_ numbers here are the standard Win32 left-button message IDs that WndProc
        /// compares against m.Msg.
        /// </summary>
        private const uint WM_LBUTTONUP = 0x0202;

        /// <summary>
        /// Static, so one press/release state is shared by every MyToolStrip instance in the
        /// process.
        /// </summary>
        private static bool down = false;

        protected override void WndProc(ref Message m)
        {
            // An up with no matching down means the click arrived while the form was inactive, so
            // a down is synthesized first and the strip handles it as a full click.
            if ((m.Msg == WM_LBUTTONUP) && (down == false))
            {
                //Send the WM_LBUTTONDOWN message first
                m.Msg = (int)WM_LBUTTONDOWN;
                // The synthesized down goes straight to the base handler, so down stays false and
                // the up that follows is still handled as normal.
                base.WndProc(ref m);

                //Now send the WM_LBUTTONUP, normal behavior.
                m.Msg = (int)WM_LBUTTONUP;
            }

            //Remember when the button goes down an up.
            if (m.Msg == WM_LBUTTONDOWN)
                down = true;

            if (m.Msg == WM_LBUTTONUP)
                down = false;

            //Continue processing the message
            base.WndProc(ref m);
        }
    }
}
