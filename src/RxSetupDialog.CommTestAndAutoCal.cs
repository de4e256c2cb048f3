/*
 * Handles the receiver setup dialog's HF calibration entry, its communications count tests and
 * automatic calibration against a test fixture. Count tests run on a worker thread. The button
 * handlers set the block size, repetition count, test type and cancel flag in fields that the
 * thread reads. The thread reports back through Invoke-based helpers for message boxes and the
 * progress bar. Auto calibration drives fixture outputs and reads raw converter counts from the
 * unit, opening a new connection for each read. It turns low/high counts into gain and offset,
 * then checks them against default-plus-limit windows chosen by system type. The full LF run
 * calibrates, disables fixture outputs, validates, then saves and exports.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using System.Threading;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Runs when the gain box loses focus and stores the parsed gain for the channel selected
        /// in numHFCalChan, which is 1-based on screen and 0-based in hfcal. If parsing fails, val
        /// still holds the channel's current gain, so the stored value is rewritten unchanged and
        /// the display is refreshed after the warning.
        /// </summary>
        private void txtHFCalGain_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numHFCalChan.Value - 1;

            // Seeded with the existing gain so a failed parse leaves the calibration as it was.
            float val = m_HFLFCal.hfcal[chan].gain;
            try
            {
                val = Convert.ToSingle(txtHFCalGain.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid HF Gain value", "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Focus returns to the box so the user can correct the entry; the method still
                // falls through, stores the old value and refreshes.
                txtHFCalGain.Focus();
            }
            m_HFLFCal.hfcal[chan].gain = val;
            UpdateHFCalValues();
        }
        /// <summary>
        /// Same flow as txtHFCalGain_Leave, for the offset of the selected HF channel: the old
        /// offset is kept if the text cannot be converted.
        /// </summary>
        private void txtHFCalOffset_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numHFCalChan.Value - 1;
            float val = m_HFLFCal.hfcal[chan].offset;
            try
            {
                val = Convert.ToSingle(txtHFCalOffset.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid HF Offset value", "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtHFCalOffset.Focus();
            }
            m_HFLFCal.hfcal[chan].offset = val;
            UpdateHFCalValues();
        }
        /// <summary>
        /// Refreshes the data each tab shows when it is selected: 0 versions, 1 logs, 2 LF and HF
        /// calibration, 3 auto-cal values. Any other index only updates m_ActiveTabName and
        /// redraws.
        /// </summary>
        private void tabRxSetup_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
        {


            if (e.TabPageIndex == 0)
            {
                UpdateVers();
            }
            if (e.TabPageIndex == 1)
            {
                UpdatePLogsFull();
            }
            if (e.TabPageIndex == 2)
            {
                UpdateLFCalValues();
                UpdateHFCalValues();

            }
            if (e.TabPageIndex == 3)
            {
                UpdateACLFCalValues();
                UpdateACHFCalValues();
            }
            // Set before DrawForm is called, for every tab index.
            m_ActiveTabName = e.TabPage.Name;
            DrawForm();

        }
        /// <summary>
        /// Validates block size (1 to 65535) and repetition count, then starts the count test on a
        /// new thread. m_CTType 0 makes CountTestThread call MonCommTest. A click while m_CTActive
        /// is true is ignored.
        /// </summary>
        private void butMonCountTest_Click(object sender, System.EventArgs e)
        {
            if (m_CTActive == true)
                return;

            int bsize = 0;
            int nreps = 0;

            try
            {
                // Convert.ToInt32 throws on empty or non-numeric text and on values beyond int
                // range; each case ends the handler with an error box.
                bsize = Convert.ToInt32(txtBlockSize.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid Block Size value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // 0xFFFF is 65535, the upper bound for this test; the lower bound is checked next.
            if (bsize > 0xFFFF)
            {
                MessageBox.Show("Monitor Count Test supports a\nmax block size of 65535.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (bsize <= 0)
            {
                MessageBox.Show("Monitor Count Test Block Size\nmust be between 1 and 4000.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try
            {
                nreps = Convert.ToInt32(txtReps.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid Repititions value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (nreps <= 0)
            {
                MessageBox.Show("Monitor Count Test Repititions\nmust greater than 0.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // These fields are the worker thread's only inputs, so they must be set before Start.
            // m_CTCancel is cleared so a cancel from an earlier run does not stop this one at
            // once.
            m_CTBlockSize = bsize;
            m_CTReps = nreps;
            m_CTCancel = false;
            m_CTType = 0;
            Thread th = new Thread(CountTestThread);
            th.Start();

        }
        /// <summary>
        /// Same checks as the monitor test but with a 4000-byte cap; m_CTType 1 selects DSPCommTest
        /// in the worker.
        /// </summary>
        private void butDSPCountTest_Click(object sender, System.EventArgs e)
        {
            if (m_CTActive == true)
                return;

            int bsize = 0;
            int nreps = 0;

            try
            {
                bsize = Convert.ToInt32(txtBlockSize.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid Block Size value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (bsize > 4000)
            {
                MessageBox.Show("DSP Count Test supports a\nmax block size of 4000.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (bsize <= 0)
            {
                MessageBox.Show("DSP Count Test Block Size\nmust be between 1 and 4000.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            try
            {
                nreps = Convert.ToInt32(txtReps.Text);
            }
            catch
            {
                MessageBox.Show("Not a valid Repititions value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            if (nreps <= 0)
            {
                MessageBox.Show("DSP Count Test Repititions\nmust greater than 0.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            m_CTBlockSize = bsize;
            m_CTReps = nreps;
            m_CTCancel = false;
            m_CTType = 1;
            Thread th = new Thread(CountTestThread);
            th.Start();


        }
        /// <summary>
        /// Delegate matching ThreadMessageBox so the call can be re-posted to the UI thread.
        /// </summary>
        public delegate void ThreadMessageBoxCallback(string text, string caption, MessageBoxButtons buts, MessageBoxIcon icon);
        /// <summary>
        /// Shows a message box from any thread. Off the UI thread it calls itself again through
        /// Invoke, which waits until the box is dismissed, so the worker pauses until the user
        /// responds.
        /// </summary>
        public void ThreadMessageBox(string text, string caption, MessageBoxButtons buts, MessageBoxIcon icon)
        {
            if (this.InvokeRequired)
            {
                ThreadMessageBoxCallback d = new ThreadMessageBoxCallback(ThreadMessageBox);
                this.Invoke(d, new object[] { text, caption, buts, icon });
            }
            else
            {
                MessageBox.Show(text, caption, buts, icon);
            }
        }
        /// <summary>
        /// Worker body for both count tests. It marks the test active, opens its own connection and
        /// sends the same patterned block m_CTReps times. It stops on the first command error,
        /// cancel request or failed data check, then disconnects. Elapsed time and throughput are
        /// reported only when every repetition passed.
        /// </summary>
        private void CountTestThread()
        {
            m_CTActive = true;
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                // m_CTActive is cleared before returning so another test can be started after a
                // failed connect.
                ThreadMessageBox(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                m_CTActive = false;
                return;
            }
            // The test block is a repeating byte ramp: for a 300-byte block, bytes 0–255 hold
            // 0..255 and bytes 256–299 hold 0..43.
            byte[] datasend = new byte[m_CTBlockSize];
            UInt32 i;
            for (i = 0; i < m_CTBlockSize; i++)
            {
                datasend[i] = (byte)(i % 256);
            }
            byte[] recdata = new byte[m_CTBlockSize];

            bool didfail = false;
            int progress = 0;
            // Progress bar runs from 0 to the repetition count and advances once per successful
            // repetition.
            CommTestProgressInit(progress, m_CTReps);

            // Timing starts after the connection is open and the buffers are built, so setup is
            // excluded from the throughput figure.
            DateTime dstart = DateTime.Now;

            G3Commands gc = new G3Commands();
            Int32 reps;
            for (reps = 0; reps < m_CTReps; reps++)
            {
                G3Commands.ReturnCodes rc = G3Commands.ReturnCodes.OK;
                // Type 0 comes from the monitor button; any other value, such as the DSP button's
                // 1, takes the DSP path.
                if (m_CTType == 0)
                {
                    rc = gc.MonCommTest(client, datasend, ref recdata);
                }
                else
                {
                    rc = gc.DSPCommTest(client, datasend, ref recdata);
                }
                // The error text comes from the return code; the loop ends at the first failing
                // repetition.
                if (rc != G3Commands.ReturnCodes.OK)
                {
                    didfail = true;
                    ThreadMessageBox(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;
                }
                // Cancel is polled only after a command returns, so a request takes effect at the
                // end of the current repetition and the run is reported as failed.
                if (m_CTCancel == true)
                {
                    didfail = true;
                    ThreadMessageBox("Count Test Canceled!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;
                }
                // A reply starting with two 0xFF bytes (one, for a one-byte block) is treated as a
                // failed data check.
                if (recdata[0] == 0xFF && (recdata.Length < 2 || recdata[1] == 0xFF))
                {
                    didfail = true;
                    ThreadMessageBox("Data Check Failed!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    break;
                }
                progress++;
                CommTestProgressSet(progress);
            }

            // Disconnect happens for success, error and cancel alike, before the final message.
            MainMenu.Disconnect(ref client);

            if (didfail == false)
            {
                DateTime dend = DateTime.Now;

                TimeSpan dspan = new TimeSpan(0);
                dspan = dend.Subtract(dstart);

                // Bytes moved counts each block twice, once sent and once received. Example: 4000
                // bytes × 100 reps × 2 = 800000 bytes; over 2000 ms that is 800000 / 1048576 × 8 /
                // 2 ≈ 3.052 mbits per second.
                float tchar = m_CTBlockSize * m_CTReps * 2F;
                // Truncated to whole milliseconds before the rate is computed.
                int tms = (int)dspan.TotalMilliseconds;
                float tmb = (tchar / 1024 / 1024) * 8 / (tms / 1000F);

                string res = "Test Complete.\n   secs: " + (tms / 1000F).ToString("0.000") + "\n   mbits: " + tmb.ToString("0.000");
                ThreadMessageBox(res, "Complete", MessageBoxButtons.OK, MessageBoxIcon.None);
            }
            m_CTActive = false;
        }
        /// <summary>
        /// Delegate matching CommTestProgressInit for re-posting to the UI thread.
        /// </summary>
        public delegate void CommTestProgressInitCallback(int min, int max);
        /// <summary>
        /// Sets the progress bar's range and resets its value to min, marshalling to the UI thread
        /// when called from the worker.
        /// </summary>
        public void CommTestProgressInit(int min, int max)
        {
            if (this.prgCommTest.InvokeRequired)
            {
                CommTestProgressInitCallback d = new CommTestProgressInitCallback(CommTestProgressInit);
                this.Invoke(d, new object[] { min, max });
            }
            else
            {
                this.prgCommTest.Minimum = min;
                this.prgCommTest.Maximum = max;
                this.prgCommTest.Value = min;
            }
        }
        public delegate void CommTestProgressSetCallback(int val);
        /// <summary>
        /// Sets the progress bar position from any thread, using Invoke when the bar belongs to
        /// another thread.
        /// </summary>
        public void CommTestProgressSet(int val)
        {
            if (this.prgCommTest.InvokeRequired)
            {
                CommTestProgressSetCallback d = new CommTestProgressSetCallback(CommTestProgressSet);
                this.Invoke(d, new object[] { val });
            }
            else
            {
                // val is at least 1 here because the worker increments progress before each call,
                // so val - 1 does not fall below the Minimum of 0.
                this.prgCommTest.Value = val;
                this.prgCommTest.Value = val - 1; // hack to force animation
                this.prgCommTest.Value = val;
            }
        }
        /// <summary>
        /// Only raises the flag; CountTestThread checks it between repetitions and ends the run
        /// itself.
        /// </summary>
        private void butCancelTest_Click(object sender, System.EventArgs e)
        {
            m_CTCancel = true;
        }
        private void butACConnect_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Checks one LF channel's stored gain and offset against a default plus or minus a limit.
        /// The FLEX set of constants is used when the system type is G30_FLEX. Returns -1 after a
        /// warning for the first value out of range, 0 otherwise. Indices outside 0–14 match no
        /// case and return 0.
        /// </summary>
        private int ValidateLFGain(int chan)
        {
            float cgain = VOLTS_GAIN_DEFAULT;
            float clim = VOLTS_GAIN_LIMIT;
            float coff = OFFSET_DEFAULT;
            float cofflim = OFFSET_LIMIT;
            float ngain = NG_VOLTS_GAIN_DEFAULT;
            float nglim = NG_VOLTS_GAIN_LIMIT;
            float curr_gain = CURR_GAIN_DEFAULT;
            float curr_lim = CURR_GAIN_LIMIT;
            float gcurr_gain = G_CURR_GAIN_DEFAULT;
            float gcurr_lim = G_CURR_GAIN_LIMIT;
            if (MainMenu.GetSysType() == (int)MainForm.SystemTypes.G30_FLEX)
            {
                cgain = VOLTS_GAIN_DEFAULT_FLEX;
                clim = VOLTS_GAIN_LIMIT_FLEX;
                coff = OFFSET_DEFAULT_FLEX;
                cofflim = OFFSET_LIMIT_FLEX;
                ngain = NG_VOLTS_GAIN_DEFAULT_FLEX;
                nglim = NG_VOLTS_GAIN_LIMIT_FLEX;
                curr_gain = CURR_GAIN_DEFAULT_FLEX;
                curr_lim = CURR_GAIN_LIMIT_FLEX;
                gcurr_gain = G_CURR_GAIN_DEFAULT_FLEX;
                gcurr_lim = G_CURR_GAIN_LIMIT_FLEX;
            }
            // Channel groups: 0–8 voltage, 9 uses the NG voltage gain, 10–13 current, 14 the G
            // current gain. Every group checks the offset against the same coff and cofflim.
            switch (chan)
            {
                case 0:
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                    // A gain passes when |gain − default| ≤ limit; a value exactly at the limit
                    // still passes because the test is strictly greater-than.
                    if (Math.Abs(m_HFLFCal.lfcal[chan].gain - cgain) > clim)
                    {
                        MessageBox.Show("Voltage Channel " + (chan + 1).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    if (Math.Abs(m_HFLFCal.lfcal[chan].offset - coff) > cofflim)
                    {
                        MessageBox.Show("Voltage Channel " + (chan + 1).ToString() + " Offset out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    break;
                case 9:
                    if (Math.Abs(m_HFLFCal.lfcal[chan].gain - ngain) > nglim)
                    {
                        MessageBox.Show("Voltage Channel " + (chan + 1).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    if (Math.Abs(m_HFLFCal.lfcal[chan].offset - coff) > cofflim)
                    {
                        MessageBox.Show("Voltage Channel " + (chan + 1).ToString() + " Offset out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    break;
                case 10:
                case 11:
                case 12:
                case 13:
                    if (Math.Abs(m_HFLFCal.lfcal[chan].gain - curr_gain) > curr_lim)
                    {
                        // Current channels are numbered from 1 in the message: index 10 shows as
                        // "Current Channel 1", index 14 as 5.
                        MessageBox.Show("Current Channel " + ((int)(chan - 9)).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    if (Math.Abs(m_HFLFCal.lfcal[chan].offset - coff) > cofflim)
                    {
                        MessageBox.Show("Current Channel " + ((int)(chan - 9)).ToString() + " Offset out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    break;
                case 14:
                    if (Math.Abs(m_HFLFCal.lfcal[chan].gain - gcurr_gain) > gcurr_lim)
                    {
                        MessageBox.Show("Current Channel " + ((int)(chan - 9)).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    if (Math.Abs(m_HFLFCal.lfcal[chan].offset - coff) > cofflim)
                    {
                        MessageBox.Show("Current Channel " + ((int)(chan - 9)).ToString() + " Offset out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return -1;
                    }
                    break;
            }
            return 0;
        }
        /// <summary>
        /// Checks one HF channel's gain. Channels 0–8 use the HFVOLTS constants whatever the system
        /// type. Channel 9 and above use the NG constants, swapped for the FLEX set on G30_FLEX.
        /// Returns -1 with a warning when out of range, else 0.
        /// </summary>
        private int ValidateHFGain(int chan)
        {
            int iReturn = 0;
            if (chan < 9)
            {
                if (Math.Abs(m_HFLFCal.hfcal[chan].gain - HFVOLTS_GAIN_DEFAULT) > HFVOLTS_GAIN_LIMIT)
                {
                    System.Windows.Forms.MessageBox.Show("HF Voltage Channel " + (chan + 1).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    iReturn = -1;
                }
            }
            else
            {
                float ng_gain = NG_HFVOLTS_GAIN_DEFAULT;
                float ng_lim = NG_HFVOLTS_GAIN_LIMIT;
                if (MainMenu.GetSysType() == (int)MainForm.SystemTypes.G30_FLEX)
                {
                    ng_gain = NG_HFVOLTS_GAIN_DEFAULT_FLEX;
                    ng_lim = NG_HFVOLTS_GAIN_LIMIT_FLEX;
                }
                if (Math.Abs(m_HFLFCal.hfcal[chan].gain - ng_gain) > ng_lim)
                {
                    System.Windows.Forms.MessageBox.Show("HF Voltage Channel " + (chan + 1).ToString() + " Gain out of Spec.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    iReturn = -1;
                }
            }
            return iReturn;
        }
        /// <summary>
        /// Checks a measured HF offset and its noise against limits. On G61_FLEX the G6 limits
        /// apply only when MainForm.m_G61_SYS is false; when it is true, no check runs and 0 is
        /// returned. Other systems use the HF limits. Both checks run, each with its own warning; a
        /// noise failure returns -2 even if the offset also failed, and an offset-only failure
        /// returns -1.
        /// </summary>
        private int ValidateHFOffset(int chan, ushort offset, ushort noise)
        {
            int iReturn = 0;
            if (MainMenu.GetSysType() == (int)MainForm.SystemTypes.G61_FLEX)
            {
                if (MainForm.m_G61_SYS == false)
                {
                    if (Math.Abs(offset - G6_HF_DEFAULT_OFFSET) > G6_HF_OFFSET_LIMIT)
                    {
                        System.Windows.Forms.MessageBox.Show("HF Channel " + (chan + 1).ToString() + " - " + VChanLabels[chan] + ".\n" +
                           "Offset value is out of specification.\n" + "Must be within " + G6_HF_OFFSET_LIMIT.ToString() +
                           " counts of " + G6_HF_DEFAULT_OFFSET.ToString() + ".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        iReturn = -1;
                    }
                    if (noise > G6_HF_NOISE_LIMIT)
                    {
                        System.Windows.Forms.MessageBox.Show("HF Channel " + (chan + 1).ToString() + " - " + VChanLabels[chan] + ".\n" +
                            "Offset noise of " + noise.ToString() + " out of specification.\n" + "Must be less than " +
                            G6_HF_NOISE_LIMIT.ToString() + ".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        iReturn = -2;
                    }
                }
            }
            else
            {
                if (Math.Abs(offset - HF_DEFAULT_OFFSET) > HF_OFFSET_LIMIT)
                {
                    System.Windows.Forms.MessageBox.Show("HF Channel " + (chan + 1).ToString() + " - " + VChanLabels[chan] + ".\n" +
                       "Offset value is out of specification.\n" + "Must be within " + HF_OFFSET_LIMIT.ToString() +
                       " counts of " + HF_DEFAULT_OFFSET.ToString() + ".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    iReturn = -1;
                }
                if (noise > HF_NOISE_LIMIT)
                {
                    System.Windows.Forms.MessageBox.Show("HF Channel " + (chan + 1).ToString() + " - " + VChanLabels[chan] + ".\n" +
                        "Offset noise of " + noise.ToString() + " out of specification.\n" + "Must be less than " +
                        HF_NOISE_LIMIT.ToString() + ".", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    iReturn = -2;
                }
            }
            return iReturn;
        }
        /// <summary>
        /// Turns two raw readings into an LF gain and offset. Gain is range over the count span,
        /// forced to 1.0 when the span is under 10 counts in either direction; offset is the
        /// negated midpoint. Example: lo 1000, hi 3000, range 200 gives gain 200/2000 = 0.1 and
        /// offset −(1000 + 1000) = −2000.
        /// </summary>
        private void ComputeLFCal(int lo, int hi, float range, ref float gain, ref float offset)
        {
            if (Math.Abs(hi - lo) < 10)
            {
                gain = 1.0F;
            }
            else
            {
                gain = (float)range / (float)(hi - lo);
            }
            // (hi - lo) / 2.0 is computed in double, so an odd span keeps its half count: lo 1, hi
            // 4 gives offset −2.5.
            offset = (float)(((hi - lo) / 2.0) + lo) * (float)-1.0;
        }
        /// <summary>
        /// HF form of ComputeLFCal, with the same small-span rule and negated midpoint, but gain is
        /// −(range × 2.828) / (hi − lo). Example: range 100, lo 1000, hi 3828 gives gain
        /// −282.8/2828 = −0.1.
        /// </summary>
        private void ComputeHFCal(int lo, int hi, float range, ref float gain, ref float offset)
        {
            if (Math.Abs(hi - lo) < 10)
            {
                gain = 1.0F;
            }
            else
            {
                gain = (range * (float)1.414 * (float)2.0) / (hi - lo) * (float)-1.0;
            }
            offset = (float)(((hi - lo) / 2.0) + lo) * (float)-1.0;
        }
        /// <summary>
        /// Opens a connection, reads all 16 calibration A/D values and returns the one for chan,
        /// closing the connection first. Returns -1 with an error box on connect or read failure. A
        /// successful reading is a ushort and so is never negative, which lets callers test for
        /// &lt; 0. chan must be 0–15.
        /// </summary>
        private int ReadCal(int chan)
        {
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return -1;
            }
            G3Commands gc = new G3Commands();

            ushort[] lfada = new ushort[16];

            G3Commands.ReturnCodes rc = gc.ReadCalADs(client, ref lfada);
            if (rc != G3Commands.ReturnCodes.OK)
            {
                // The connection is closed before the error box so it is not held open while the
                // box is shown.
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return -1;
            }

            MainMenu.Disconnect(ref client);

            return lfada[chan];
        }
        /// <summary>
        /// Maps an LF channel index to its fixture range: 0–8 voltage, 9 NG voltage, 10–13 current,
        /// 14 G current. Any index above 14 gets -1.
        /// </summary>
        private float GetRange(int chan)
        {
            float range = -1; // dummy range value if channel doesn't exist
            if (chan < 9)
            {
                range = m_LFRangeVolts;
            }
            else if (chan == 9)
            {
                range = m_LFRangeNGVolts;
            }
            else if (chan < 14)
            {
                range = m_LFRangeCurr;
            }
            else if (chan == 14)
            {
                range = m_LFRangeGCurr;
            }
            return range;
        }
        /// <summary>
        /// Calibrates one LF channel (0–14) by driving the fixture to a low and then a high source.
        /// It waits CAL_WAIT after each so the input settles, reads the raw counts into m_CalLow
        /// and m_CalHi, and computes m_CalGain and m_CalOffset from them. Results are left in those
        /// fields for the caller. Returns -1 if a fixture or read step fails or the index is
        /// unknown, else 0. Fixture outputs are left as set, so callers disable them afterwards.
        /// </summary>
        private int AutoCalLFChannel(int chan)
        {
            ACFixture fixture = new ACFixture();

            // For chan above 14 this is -1, but the default case returns before it is used.
            float range = GetRange(chan);

            int retval = 0;
            // Each voltage channel names the fixture terminals for its low and high reading; for
            // example, channel 0 reads low on "L2" and high on "L1".
            switch (chan)
            {
                case 0:
                    retval = fixture.LFVolts("L2", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    // The chained assignment stores ReadCal's result in m_CalLow even when it is
                    // -1, so a failed read leaves -1 there.
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L1", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    // Reached only after both readings succeed, so gain and offset come from two
                    // valid counts.
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 1:
                    retval = fixture.LFVolts("L1", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L3", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 2:
                    retval = fixture.LFVolts("N", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L1", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 3:
                    retval = fixture.LFVolts("G", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L1", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 4:
                    retval = fixture.LFVolts("L3", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L2", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 5:
                    retval = fixture.LFVolts("N", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L2", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 6:
                    retval = fixture.LFVolts("G", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L2", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 7:
                    retval = fixture.LFVolts("N", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L3", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 8:
                    retval = fixture.LFVolts("G", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("L3", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                case 9:
                    retval = fixture.LFVolts("G", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.LFVolts("N", range);
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                // All current channels share one low/high current sequence from the fixture and
                // use the range GetRange gives for their index.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                    retval = fixture.Current("?Low");
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalLow = ReadCal(chan);
                    if (retval < 0) break;
                    retval = fixture.Current("?High");
                    if (retval < 0) break;
                    Thread.Sleep(CAL_WAIT);
                    retval = m_CalHi = ReadCal(chan);
                    if (retval < 0) break;
                    ComputeLFCal(m_CalLow, m_CalHi, range, ref m_CalGain, ref m_CalOffset);
                    break;
                default:
                    return -1;
            }
            if (retval < 0)
            {
                return -1;
            }
            return 0;
        }
        /// <summary>
        /// Calibrates one HF channel. Fixture outputs are disabled and offset and noise are
        /// measured first. The fixture is then set up for the channel's range and phase, and after
        /// CAL_WAIT the low and high readings give the gain. Results come back through the ref
        /// parameters and m_HFCalLow/m_HFCalHi. Return codes: -1 disable, -2 connect, -3 offset
        /// read, -4 setup, -5 final disable; a negative HFVolts result is returned as is.
        /// </summary>
        private int AutoCalHFChannel(int chan, ref float hfgain, ref ushort hfoffset, ref ushort hfnoise)
        {
            int iReturn = 0;
            ACFixture fixture = new ACFixture();
            if ((iReturn = fixture.OutputsDisable()) < 0)
            {
                return -1;
            }
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return -2;
            }
            // get the offset first
            if (HFCalGetOffset(client, chan, ref hfoffset, ref hfnoise) < 0)
            {
                return -3;
            }
            float range = 0.0F;
            if (chan < 9)
            {
                range = m_HFRangeVolts;
            }
            else
            {
                range = m_HFRangeNGVolts;
            }
            // Level passed to HFSetup is range / 1.414 × 2; range 100 gives about 141.44.
            float fval = range / (float)1.414 * 2;
            if ((iReturn = fixture.HFSetup(fval, HFNUMSAMPS, HFFREQ)) < 0)
            {
                return -4;
            }
            // Phase by channel: 0–3 L1, 4–6 L2, 7–8 L3, 9 and above ground.
            if (chan < 4)
            {
                iReturn = fixture.HFVolts("?PhaseL1");
            }
            else if (chan < 7)
            {
                iReturn = fixture.HFVolts("?PhaseL2");
            }
            else if (chan < 9)
            {
                iReturn = fixture.HFVolts("?PhaseL3");
            }
            else
            {
                iReturn = fixture.HFVolts("?Ground");
            }
            if (iReturn < 0)
            {
                return iReturn;
            }
            Thread.Sleep(CAL_WAIT);
            ushort val2 = 0;
            ushort val3 = 0;
            // If the gain read fails, hfgain and the low/high fields keep their previous values
            // and the method still returns the HFVolts result.
            if (HFCalGetGain(client, chan, ref val2, ref val3) >= 0)
            {
                m_HFCalLow = val2;
                m_HFCalHi = val3;
                // Same gain formula as ComputeHFCal; the ushort difference is computed as int, so
                // val3 below val2 gives a negative span. Example: range 100, val2 1000, val3 3828
                // gives −0.1.
                hfgain = range * (float)2.828 / (val3 - val2) * (float)-1.0;
            }
            if (fixture.OutputsDisable() < 0)
            {
                return -5;
            }
            MainMenu.Disconnect(ref client);
            return iReturn;
        }
        /// <summary>
        /// Writes the current calibration to a text file named after MainForm.m_EPAID. The file
        /// holds a date line, the ID, the RTC and DSP clock adjustments, then gain and offset for
        /// 16 LF and 10 HF channels. Returns -4 if the file cannot be opened and 0 after writing.
        /// </summary>
        private int ExportCal()
        {
            string filename = "\\\\fileserver.example\\Data\\EPA1500Cals\\" + MainForm.m_EPAID + ".txt";
            System.IO.StreamWriter sr = null;
            try
            {
                sr = new System.IO.StreamWriter(filename);
            }
            catch (System.IO.IOException ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show("Unable to open file: " + filename, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return -4;
            }

            DateTime dnow = DateTime.Now;
            sr.WriteLine("Date:\t" + dnow.ToString("MMM dd, yy HH:mm:ss"));
            sr.WriteLine("EPAID:\t" + MainForm.m_EPAID);
            sr.WriteLine("RTC Adjust:\t" + m_SysConfig.rtcoffset.ToString("0.0000"));
            sr.WriteLine("DSP Adjust:\t" + m_SysConfig.dspclockadj.ToString("0.0000"));
            int i;
            for (i = 0; i < 16; i++)
            {
                // The embedded "\n" plus WriteLine's own newline leaves a blank line after each
                // channel heading.
                sr.WriteLine("LF Channel " + ((int)(i + 1)).ToString() + ":\n");
                sr.WriteLine("\tGain:   " + m_HFLFCal.lfcal[i].gain.ToString("0.00000000"));
                sr.WriteLine("\tOffset: " + m_HFLFCal.lfcal[i].offset.ToString());
            }
            for (i = 0; i < 10; i++)
            {
                sr.WriteLine("HF Channel " + ((int)(i + 1)).ToString() + ":\n");
                sr.WriteLine("\tGain:   " + m_HFLFCal.hfcal[i].gain.ToString("0.00000"));
                sr.WriteLine("\tOffset: " + m_HFLFCal.hfcal[i].offset.ToString());
            }
            sr.Close();
            return 0;
        }
        /// <summary>
        /// Auto-calibrates the LF channel chosen in numACLFCalChan. On success it shows the raw
        /// low/high counts and the gain, and stores the gain in m_HFLFCal; the offset computed
        /// alongside is not copied. Fixture outputs are disabled and the channel is validated
        /// whatever the outcome, so a failed run is checked against the stored values.
        /// </summary>
        private void butACLFCal_Click(object sender, System.EventArgs e)
        {
            int chan = (int)numACLFCalChan.Value - 1;
            if (AutoCalLFChannel(chan) >= 0)
            {
                txtACLFCalLoHi.Text = m_CalLow.ToString() + " / " + m_CalHi.ToString();
                txtACLFCalGain.Text = m_CalGain.ToString("0.00000000");
                m_HFLFCal.lfcal[chan].gain = m_CalGain;
            }
            ACFixture acf = new ACFixture();
            acf.OutputsDisable();
            ValidateLFGain(chan);
        }

        /// <summary>
        /// Calibrates LF channels 0–14 in order, storing each gain, and stops at the first failure;
        /// fixture outputs are then disabled. Validation of channels 0–15 runs only if every
        /// channel calibrated, and each out-of-spec channel shows its own warning. Saving and
        /// export happen only when everything passed and SaveHFLFCal returns true.
        /// </summary>
        private void butACLFCalAll_Click(object sender, System.EventArgs e)
        {

            Cursor savec = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            bool iReturn = false;
            for (int i = 0; i < 15; i++)
            {
                if (AutoCalLFChannel(i) >= 0)
                {
                    m_HFLFCal.lfcal[i].gain = m_CalGain;
                }
                else
                {
                    iReturn = true;
                    break;
                }
            }
            ACFixture af = new ACFixture();
            af.OutputsDisable();
            if (iReturn == false)
            {
                for (int i = 0; i < 16; i++)
                {
                    if (ValidateLFGain(i) < 0)
                    {
                        iReturn = true;
                    }
                }
            }
            // The cursor is restored before the final message so it does not stay busy while the
            // box is open.
            this.Cursor = savec;
            if (iReturn == true)
            {
                MessageBox.Show("Full Calibration Failed!");
            }
            else
            {
                if (SaveHFLFCal(m_HFLFCal) == true)
                {
                    ExportCal();
                    MessageBox.Show("Full Calibration Complete!");
                }
            }
        }
        /// <summary>
        /// Validates every LF channel without stopping at the first failure, so one warning appears
        /// for each bad channel before the summary.
        /// </summary>
        private void butACLFValidate_Click(object sender, System.EventArgs e)
        {
            bool iReturn = false;
            for (int i = 0; i < 16; i++)
            {
                if (ValidateLFGain(i) < 0)
                {
                    iReturn = true;
                }
            }
            if (iReturn == true)
            {
                MessageBox.Show("Calibration Not Valid");
            }
            else
            {
                MessageBox.Show("Calibration Valid");
            }
        }
    }
}
