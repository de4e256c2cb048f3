/*
 * Runs the calibration and self-test procedures of this setup dialog. It measures low-frequency
 * and high-frequency channel offsets, computes LF and HF gains from pairs of A/D readings, sets HF
 * trigger windows and runs a full gain test against a setup fixture. Device work opens a G3Client
 * connection through MainMenu.Connect for each operation, issues G3Commands requests and
 * disconnects when done. Calibration values live in the shared m_HFLFCal structure, where offsets
 * are stored as the negative of the measured A/D level. The numeric channel selectors are
 * one-based, while the calibration arrays are zero-based. The gain test writes its samples to
 * Gain.dat in the temp folder and fills a GainTestResults object for GainTestDialog.
 */
using System;
using System.Linq;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Microsoft.Win32;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Samples the first 15 A/D channels NUM_SAMPLES times and returns, per channel, the
        /// rounded mean in lfoffset and the peak-to-peak spread in lfnoise, so both arrays need at
        /// least 15 entries. Returns false after showing an error if connecting or any read fails;
        /// the output arrays are written only after every sample succeeded.
        /// </summary>
        public static bool LFOffsetTestAll(ref int[] lfoffset, ref int[] lfnoise)
        {
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Running per-channel sum, minimum and maximum over all samples. The minimum starts at
            // Int32.MaxValue so the first reading becomes the minimum, while the maximum starts at
            // 0.
            int[] totals = new int[15];
            int[] mins = new int[15];
            int[] maxes = new int[15];

            for (int i = 0; i < totals.Length; i++)
            {
                totals[i] = 0;
                mins[i] = Int32.MaxValue;
                maxes[i] = 0;
            }

            G3Commands g3cmds = new G3Commands();

            for (int i = 0; i < NUM_SAMPLES; i++)
            {
                // Non-G6 systems report unsigned 16-bit readings through ReadADs, and G6 systems
                // report signed 32-bit readings through ReadADs2. Both branches fold the first 15
                // entries of the array returned by ref into the same statistics.
                if (MainMenu.GetSysType() != (int)G3SYSTYPE.G6)
                {
                    ushort[] ads = new ushort[1];

                    G3Commands.ReturnCodes g3rc = g3cmds.ReadADs (g3c, ref ads);

                    if (g3rc != G3Commands.ReturnCodes.OK)
                    {
                        // The connection is released before the message box, so this error path
                        // does not leave it open.
                        MainMenu.Disconnect(ref g3c);
                        MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    for (int j = 0; j < 15; j++)
                    {
                        totals[j] += ads[j];
                        if (ads[j] < mins[j]) mins[j] = ads[j];
                        if (ads[j] > maxes[j]) maxes[j] = ads[j];
                    }
                }
                else
                {
                    int[] ads = new int[1];

                    G3Commands.ReturnCodes g3rc = g3cmds.ReadADs2(g3c, ref ads);

                    if (g3rc != G3Commands.ReturnCodes.OK)
                    {
                        MainMenu.Disconnect(ref g3c);
                        MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                 MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }

                    for (int j = 0; j < 15; j++)
                    {
                        totals[j] += ads[j];
                        if (ads[j] < mins[j]) mins[j] = ads[j];
                        if (ads[j] > maxes[j]) maxes[j] = ads[j];
                    }
                }
            }

            // All samples are in, so the connection is closed before the arithmetic below.
            MainMenu.Disconnect(ref g3c);

            int[] averages = new int[15];
            for (int i = 0; i < 15; i++)
            {
                // Rounds by adding 0.5 before truncation. If NUM_SAMPLES were 10, a total of 1005
                // gives 100.5 + 0.5 = 101. A negative mean such as -100.7 truncates toward zero to
                // -100.
                averages[i] = (int)((float)totals[i] / (float)NUM_SAMPLES +.5f);
                lfoffset[i] = averages[i];
                // Noise is the peak-to-peak spread. Because the maximum starts at 0, readings that
                // are all negative leave it at 0.
                lfnoise[i] = maxes[i] - mins[i];
            }

            return true;
        }

        /// <summary>
        /// Measures LF offsets, and HF offsets through HFOffsetTestAll, then shows them beside the
        /// stored values and the limits for the system type in OffsetTestDialog. The new offsets
        /// are written back into m_HFLFCal and saved only if the dialog reports that the test
        /// passed.
        /// </summary>
        private void butOffsetTest_Click(object sender, EventArgs e)
        {
            if (MainMenu.Sampling())
            {
                MessageBox.Show("Stop sampling before performing GainTest.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int[] curloffsets = new int[15];
            // Stored offsets are the negated measured level, so negating them again gives the
            // previously measured A/D level for comparison. For example, a stored -2050 becomes
            // 2050.
            for (int i = 0; i < curloffsets.Length; i++) curloffsets[i] = (int)(m_HFLFCal.lfcal[i].offset * -1);

            int[] lfoffsets = new int[15];
            int[] lfoffsetnoises = new int[15];
            if (LFOffsetTestAll(ref lfoffsets, ref lfoffsetnoises) == false) return;

            // The three limits come from constants chosen by system type: G6, Flex, or any other
            // type.
            int normal_offset;
            int max_offset_diff;
            int max_offset_range;
            if (MainMenu.GetSysType() == (int)G3SYSTYPE.G6)
            {
                normal_offset = RxSetupDialog.G6_NORMAL_OFFSET;
                max_offset_diff = RxSetupDialog.G6_MAX_OFFSET_DIFF;
                max_offset_range = RxSetupDialog.G6_MAX_OFFSET_RANGE;
            }
            else if (MainMenu.GetSysType() == (int)G3SYSTYPE.Flex)
            {
                normal_offset = RxSetupDialog.FLEX_NORMAL_OFFSET;
                max_offset_diff = RxSetupDialog.FLEX_MAX_OFFSET_DIFF;
                max_offset_range = RxSetupDialog.FLEX_MAX_OFFSET_RANGE;
            }
            else
            {
                normal_offset = RxSetupDialog.NORMAL_OFFSET;
                max_offset_diff = RxSetupDialog.MAX_OFFSET_DIFF;
                max_offset_range = RxSetupDialog.MAX_OFFSET_RANGE;
            }

            // Set when HFOffsetTestAll returns false. The test still continues, and the dialog
            // shows whatever the HF arrays hold.
            bool hfoffusedcurrval = false;

            ushort[] hfoffsets = new ushort[10];
            ushort[] hfoffsetnoises = new ushort[10];
            if (HFOffsetTestAll(ref hfoffsets, ref hfoffsetnoises) == false)
            {
                hfoffusedcurrval = true;
            }
            

            OffsetTestDialog od = new OffsetTestDialog();
            od.m_G61Sys = MainForm.m_G61_SYS;
            od.SetTestLimits(normal_offset, max_offset_diff, max_offset_range, HF_OFFSET_LIMIT, HF_NOISE_LIMIT);
            od.SetTestResults(lfoffsets, curloffsets, lfoffsetnoises, hfoffsets, hfoffsetnoises);
            od.ShowDialog();

            if (!od.OffsetTestFailed())
            {
                // New offsets are saved only when the HF measurement succeeded, or on a G61 system
                // regardless of it. Each offset is stored negated, so a mean of 2048 becomes
                // -2048, and SaveHFLFCal persists the whole structure.
                if (hfoffusedcurrval == false || MainForm.m_G61_SYS)
                {
                    for (int i = 0; i < lfoffsets.Length; i++ )
                        m_HFLFCal.lfcal[i].offset = (float)lfoffsets[i] * -1;
                    for (int i = 0; i < hfoffsets.Length; i++ )
                        m_HFLFCal.hfcal[i].offset = (float)hfoffsets[i] * -1;
                    UpdateLFCalValues();
                    UpdateHFCalValues();
                    SaveHFLFCal(m_HFLFCal);
                }
            }
        }

        /// <summary>
        /// Sends one HF channel's low and high trigger levels and returns the device's reply code.
        /// If the command itself does not return OK, it shows an error and returns -1.
        /// </summary>
        private static int SetHFTrigVals(G3Client g3c, ushort chan, ushort lotrig, ushort hitrig)
        {
            int retval;
            G3Commands g3cmds = new G3Commands();

            MSG_SET_HF_TRIG trighvals = new MSG_SET_HF_TRIG();

            trighvals.chan = chan; trighvals.lotrig = lotrig; trighvals.hitrig = hitrig;

            retval = 0;
            G3Commands.ReturnCodes g3rc = g3cmds.SetHFTrigVals(g3c, trighvals, ref retval);

            if (g3rc != G3Commands.ReturnCodes.OK)
            {
                MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                retval = -1;
            }
            return retval;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        //*************************************************************************************
        // Setup LF Calibration
        //*************************************************************************************

        //Change calvalues display to selected channel
        private void UpdateLFCalValues()
        {
            // The selector is one-based, so channel 1 maps to lfcal[0]. The gain shows eight
            // decimals and the offset is rounded to a whole number, so -2047.6 displays as -2048.
            int chan = (int)numLFCalChan.Value;
            txtLFCalGain.Text = m_HFLFCal.lfcal[chan - 1].gain.ToString("0.00000000");
            txtLFCalOffset.Text = m_HFLFCal.lfcal[chan - 1].offset.ToString("0");
        }

        //Wrap numeric updown channel
        private void numLFCalChan_ValueChanged(object sender, EventArgs e)
        {
            // Values 0 and 17 wrap to 16 and 1; setting Value raises this event again, and that
            // second call refreshes the display. The low and high readings are cleared on each
            // change, so a reading taken on one channel is not paired with the next channel's
            // reading in ComputeLFCal.
            int chan = (int)numLFCalChan.Value;
            if (chan == 0) { numLFCalChan.Value = 16; }
            else if (chan == 17) { numLFCalChan.Value = 1; }
            else UpdateLFCalValues();
            txtLFCalLow.Text = "";
            txtLFCalHigh.Text = "";
        }

        //Change calvalues display to selected channel
        private void UpdateHFCalValues()
        {
            int chan = (int)numHFCalChan.Value;
            txtHFCalGain.Text = m_HFLFCal.hfcal[chan - 1].gain.ToString("0.000000");
            txtHFCalOffset.Text = m_HFLFCal.hfcal[chan - 1].offset.ToString("0");
        }

        //Wrap numeric updown channel
        private void numHFCalChan_ValueChanged(object sender, EventArgs e)
        {
            // Wraps the HF selector within 1..10. The early returns are there because the
            // reassignment raises this event again, and that call does the refresh.
            int chan = (int)numHFCalChan.Value;
            if (chan == 0) { numHFCalChan.Value = 10; return; }
            if (chan == 11) { numHFCalChan.Value = 1; return; }
            UpdateHFCalValues();
        }

        /// <summary>
        /// Sets the gain for a zero-based channel from a low reading, a high reading and the known
        /// range. Any empty text box aborts, which lets the low and high buttons be pressed in
        /// either order.
        /// </summary>
        private void ComputeLFCal(int chan, float loadvalue, float hiadvalue, float range)
        {
            //Calculate gain
            if ((txtLFCalHigh.Text == "") || (txtLFCalLow.Text == "") || (txtLFCalRange.Text == "")) return;

            float gain = 1;

            // Gain is the range divided by the A/D span: a range of 200 with low 1000 and high
            // 3000 gives 0.1. If the readings differ by 1 count or less, the gain stays 1 rather
            // than dividing by a tiny or zero span. A low reading above the high one yields a
            // negative gain.
            if (Math.Abs(hiadvalue - loadvalue) > 1)
            {
                gain = range / (hiadvalue - loadvalue);
            }

            //Store into hflfcal structure
            m_HFLFCal.lfcal[chan].gain = gain;
            UpdateLFCalValues();
        }

        /// <summary>
        /// Reads the calibration A/Ds once and puts the selected channel's value into the Low box.
        /// If High and Range are also filled in, it then computes that channel's gain.
        /// </summary>
        private void butLFCalLow_Click(object sender, EventArgs e)
        {
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Read A/D's
            ushort[] ads = new ushort[1];
            // Both buffers exist because the read call depends on the system type; only the buffer
            // matching that type is read below.
            int[] ad2s = new int[1];

            G3Commands g3cmds = new G3Commands();

            G3Commands.ReturnCodes g3rc;
            if (MainMenu.GetSysType() == (int)G3SYSTYPE.G6)
            {
                g3rc = g3cmds.ReadCalADs2(g3c, ref ad2s);
            }
            else
            {
                g3rc = g3cmds.ReadCalADs(g3c, ref ads);
            }

            if (g3rc != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The rest of the handler works only on the text boxes, so the connection can be
            // closed here.
            MainMenu.Disconnect(ref g3c);

            int chan = (int)numLFCalChan.Value - 1;
            if (MainMenu.GetSysType() == (int)G3SYSTYPE.G6)
            {
                txtLFCalLow.Text = ad2s[chan].ToString();
            }
            else
            {
                txtLFCalLow.Text = ads[chan].ToString();
            }
            //Read LF Cal High, Low and Range
            float hiadvalue = 0;
            float loadvalue = 0;
            float range = 0;

            // An empty High box is normal when Low is read first, so that case returns silently;
            // only a non-empty value that cannot be parsed is reported.
            try { hiadvalue = Convert.ToSingle(txtLFCalHigh.Text); }
            catch
            {
                if (txtLFCalHigh.Text != "") { MessageBox.Show("LF Cal High Not a valid value.",
                    "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information); }
                return;
            }

            try { loadvalue = Convert.ToSingle(txtLFCalLow.Text); }
            catch
            { MessageBox.Show("LF Cal Low Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }

            try { range = Convert.ToSingle(txtLFCalRange.Text); }
            catch
            { MessageBox.Show("LF Cal Range Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }

            ComputeLFCal(chan, loadvalue, hiadvalue, range);
        }

        /// <summary>
        /// Mirror of butLFCalLow_Click for the high reading. Here an empty Low box returns
        /// silently, while an unparsable High or Range value is reported.
        /// </summary>
        private void butLFCalHigh_Click(object sender, EventArgs e)
        {
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Read A/D's
            ushort[] ads = new ushort[1];
            int[] ad2s = new int[1];

            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes g3rc;

            if (MainMenu.GetSysType() == (int)G3SYSTYPE.G6)
            {
                g3rc = g3cmds.ReadCalADs2(g3c, ref ad2s);
            }
            else
            {
                g3rc = g3cmds.ReadCalADs(g3c, ref ads);
            }

            if (g3rc != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MainMenu.Disconnect(ref g3c);

            //Read LF Cal High, Low and Range
            int chan = (int)numLFCalChan.Value - 1;
            if (MainMenu.GetSysType() == (int)G3SYSTYPE.G6)
            {
                txtLFCalHigh.Text = ad2s[chan].ToString();
            }
            else
            {
                txtLFCalHigh.Text = ads[chan].ToString();
            }

            float hiadvalue = 0;
            float loadvalue = 0;
            float range = 0;

            try { hiadvalue = Convert.ToSingle(txtLFCalHigh.Text); }
            catch
            { MessageBox.Show("LF Cal High Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }

            try { loadvalue = Convert.ToSingle(txtLFCalLow.Text); }
            catch
            {
                if (txtLFCalLow.Text != "")
                {
                    MessageBox.Show("LF Cal Low Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }

            try { range = Convert.ToSingle(txtLFCalRange.Text); }
            catch
            { MessageBox.Show("LF Cal Range Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }

            ComputeLFCal(chan, loadvalue, hiadvalue, range);
        }

        //***************************************************************************
        // Setup HF Calibration
        //***************************************************************************
        private void butHFCalOffset_Click(object sender, EventArgs e)
        {
            //Find offset

            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Converts the one-based selector to the zero-based index used by hfcal.
            int chan = (int)numHFCalChan.Value - 1;

            // HFCalGetOffset receives the stored offset, cast to ushort, as the starting maxval
            // and returns the measured maximum and minimum by ref. On a negative return the stored
            // offset is left unchanged.
            ushort maxval = (ushort)m_HFLFCal.hfcal[chan].offset;
            ushort minval = 0;
            int retval = HFCalGetOffset(g3c, chan, ref maxval, ref minval);

            if (retval >= 0)
            {
                // Stored as the negative of the measured level, so a maxval of 2048 becomes -2048.
                // ValidateHFOffset then checks the measured pair.
                m_HFLFCal.hfcal[chan].offset = (float)maxval * -1.0f;
                txtHFCalOffset.Text = m_HFLFCal.hfcal[chan].offset.ToString();
                ValidateHFOffset(chan, maxval, minval);
            }

            // The connection stays open until after ValidateHFOffset has run.
            MainMenu.Disconnect(ref g3c);
        }

        //This method uses values gathered from the setup fixture to calculate the High Frequency
        //gain
        private void butHFCalGain_Click(object sender, EventArgs e)
        {
            int chan = (int)numHFCalChan.Value - 1;

            float range = 0.0f;

            // Range is parsed before connecting, so a bad entry stops the handler without touching
            // the device.
            try { range = Convert.ToSingle(txtHFCalRange.Text); }
            catch
            { MessageBox.Show("HF Cal Range Not a valid value.", "Invalid Value",
                MessageBoxButtons.OK, MessageBoxIcon.Warning); return; }
            

            //Find span of HF offsets
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //Gather A/D values
            ushort minval = 0;
            ushort maxval = 0;
            // HFCalGetGain returns the channel's minimum and maximum A/D levels. A negative return
            // skips the update and leaves the stored gain as it was.
            int retval = HFCalGetGain(g3c, chan, ref minval, ref maxval);

            if (retval >= 0)
            {
                // The range is scaled by 2.828, divided by the A/D span and negated. Range 120
                // with min 1000 and max 3000 gives 339.36 / 2000 = 0.16968, stored as -0.16968.
                // The warning can therefore fire only when maxval is below minval. Equal values
                // divide by zero and give an infinite gain with no warning.
                float gain = ((range * 2.828f) / ((float)maxval - (float)minval)) *-1.0f;

                m_HFLFCal.hfcal[chan].gain = gain;
                txtHFCalGain.Text = m_HFLFCal.hfcal[chan].gain.ToString();
                if (gain > 2.0f)
                {
                    MessageBox.Show("Invalid Gain. Make sure the probes are hooked up correctly.", "Warning",
                      MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }

            MainMenu.Disconnect(ref g3c);
        }

        private void butSetHFTrigger_Click(object sender, EventArgs e)
        {
            int chan = (int)numHFCalChan.Value - 1;

            int trigval = 0;
            try { trigval = Convert.ToInt32(txtHFCalTrigger.Text); }
            catch
            {
                MessageBox.Show("HF Trigger Not a valid value.", "Invalid Value",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning); return;
            }

            //Check if valid
            if ((trigval > 2047) || (trigval < 0))
            {
                MessageBox.Show("Not a valid HF Trigger value\nMust be between 0 and 2047.", "Invalid Value",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning); return;
            }

            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The window is centred on the magnitude of the stored offset, truncated to a whole
            // count. An offset of -2048 with trigger 100 sends low 1948 and high 2148.
            ushort mag = (ushort)Math.Abs(m_HFLFCal.hfcal[chan].offset);

            SetHFTrigVals(g3c, (ushort)chan, (ushort)(mag - trigval), (ushort)(mag + trigval));

            MainMenu.Disconnect(ref g3c);
        }

        private void butHFCalRead_Click(object sender, EventArgs e)
        {
            int chan = (int)numHFCalChan.Value - 1;

            //Connect
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Names the file after the one-based channel, such as HFC3.dat for the third channel,
            // and places it in the user's temp folder. HFCalRead receives that path, and a
            // negative result stops before the file is opened.
            string fileName = "HFC" + (chan + 1).ToString() + ".dat";
            //Save file to user's temp directory
            string filepath = Path.GetTempPath();
            if (!filepath.EndsWith("\\")) filepath += "\\";
            filepath += fileName;

            int retval = HFCalRead(g3c, chan, filepath);
            // The connection is closed before the file is opened, so the external viewer does not
            // keep it held.
            MainMenu.Disconnect(ref g3c);

            if (retval < 0) return;

            //Open file
            try { Process.Start(filepath); }
            catch (Exception ex)
            {
                // When no program is associated with the file, the shell's Open With dialog is
                // shown through rundll32. The check compares the exception message text, and any
                // other failure to open is ignored.
                if (ex.Message == "No application is associated with the specified file for this operation")
                {
                    ProcessStartInfo psi = new ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe");
                    psi.Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + filepath;
                    Process.Start(psi);
                }
            }
        }

        /// <summary>
        /// Runs the offset search on all ten HF channels over one connection. A successful
        /// channel's offset is replaced by its negated maximum. A failed channel keeps its stored
        /// offset and, unless the code is -10, is passed to ValidateHFOffset with whatever maxval
        /// and minval came back. Only the displayed channel's offset box is refreshed, and nothing
        /// is saved here.
        /// </summary>
        private void butHFCalOffsetAll_Click(object sender, EventArgs e)
        {
            //Find offset

            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            int retval;
            int i = 0;

            for (i = 0; i < 10; i++)
            {
                ushort maxval = (ushort)m_HFLFCal.hfcal[i].offset;
                ushort minval = 0;

                retval = HFCalGetOffset(g3c, i, ref maxval, ref minval);

                if (retval >= 0)
                {
                    m_HFLFCal.hfcal[i].offset = (float)maxval * -1.0f;
                }
                else
                {
                    if (retval != -10) ValidateHFOffset(i, maxval, minval);
                }

            }

            MainMenu.Disconnect(ref g3c);

            //Update screen
            i = ((int)numHFCalChan.Value) - 1;
            txtHFCalOffset.Text = m_HFLFCal.hfcal[i].offset.ToString();
        }

        private void butStoreCal_Click(object sender, EventArgs e)
        {
            // Persists the whole in-memory calibration, including edits and measurements not yet
            // stored.
            SaveHFLFCal(m_HFLFCal);
        }

        //***************************************************************************
        // Gain Test Methods
        //***************************************************************************
        private static float ComputeRMS(float[] vals, int numvals)
        {
            // Root mean square of the first numvals entries: the values 3 and 4 give sqrt((9 + 16)
            // / 2) ≈ 3.536. A numvals of 0 yields NaN from 0/0, and vals must hold at least
            // numvals entries.
            float retval = 0.0f;

            for (int ctr = 0; ctr < numvals; ctr++)
            {
                retval += vals[ctr] * vals[ctr];
            }

            return (float)(Math.Sqrt(retval / (float)numvals));
        }

        /// <summary>
        /// Writes Gain.dat to the temp folder as 256 lines of 16 tab-separated columns, one column
        /// per sample set and one line per sample, so gaintestdata needs 16 arrays of at least 256
        /// values. NaN values become empty cells. The file is overwritten on each run, and only an
        /// IOException on opening is reported. butGainTestView_Click opens the same path.
        /// </summary>
        private static void WriteGainTest(float[][] gaintestdata)
        {
            string filename = "Gain.dat";
            //Save file to user's temp directory
            string filepath = Path.GetTempPath();
            if (!filepath.EndsWith("\\")) filepath += "\\";
            filepath += filename;

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(filepath, false);
            }
            catch (IOException ioe)
            {
                Console.WriteLine(ioe);
                MessageBox.Show("Unable to open file: " + filepath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            for (int sampctr=0; sampctr<256; sampctr++)
            {
                for (int datactr=0; datactr<16; datactr++)
                {
                    if (float.IsNaN (gaintestdata[datactr][sampctr]))
                    {
                        sw.Write ("\t");    
                    }
                    else 
                    {
                        sw.Write(gaintestdata[datactr][sampctr].ToString("0.0") + "\t");    
                    }
                }
                sw.Write("\n");
            }

            sw.Close();
        }

        /// <summary>
        /// Runs the device gain test with the setup fixture and fills gtr. Returns 0 on completion,
        /// or a negative code for the failing step: -1 connect, -2 start, -3 device sampling, -4
        /// polling, -5 first fixture read, -6 device values, -7 fixture currents, -8 no voltage, -9
        /// second fixture read. A fixturedelayms of 0 enables the fixture output at once; otherwise
        /// it is enabled during polling after that many milliseconds. Each exit disables it if it
        /// was enabled.
        /// </summary>
        public static int PerformGainTest(GainTestResults gtr, int fixturedelayms)
        {
            float limitpercent = 0.0f;
            // Registry.GetValue returns null only when the key is missing, so this creates the key
            // with the default limit. A stored value that fails to convert also falls back to
            // DEFAULT_GAINTESTLIMITV.
            if (Registry.GetValue(MainForm.ProgKey, RxSetupDialog.KEY_GAINTESTLIMIT_V, DEFAULT_GAINTESTLIMITV) == null)
                Registry.SetValue(MainForm.ProgKey, RxSetupDialog.KEY_GAINTESTLIMIT_V, DEFAULT_GAINTESTLIMITV);

            try { limitpercent = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey,
                    RxSetupDialog.KEY_GAINTESTLIMIT_V, DEFAULT_GAINTESTLIMITV)); }
            catch { limitpercent = DEFAULT_GAINTESTLIMITV; }

            SetupFixture sf = new SetupFixture();
            
            DateTime timeStamp1 = DateTime.Now;
            bool usedtimer = false;
            // usedtimer records whether the fixture output has been enabled, which decides whether
            // the early error paths must disable it.
            if (fixturedelayms == 0)
            {
                usedtimer = true;
                sf.GainEnable(1);
            }

            int retval;

            //Start Gain Test
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                if (usedtimer) sf.GainEnable(0);
                return -1;
            }

            retval = 0;
            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes g3rc = g3cmds.GainTest(g3c, ref retval);

            if (g3rc != G3Commands.ReturnCodes.OK)
            {
                MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                MainMenu.Disconnect(ref g3c);
                if (usedtimer) sf.GainEnable(0);
                return -2;
            }

            // A reply of -10 from the start command means the device is sampling, and it is
            // reported as code -3.
            if (retval == -10)
            {
                MessageBox.Show("Cannot perform GainTest while sampling.", "Warning",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                MainMenu.Disconnect(ref g3c);
                if (usedtimer) sf.GainEnable(0);
                return -3;
            }

            //Get Gain Test Status
            float[][] sampsets = new float[16][];

            // Polls until the device reports 0, re-reading sampsets each time. There is no pause
            // or timeout, so the loop runs as fast as replies arrive. With a nonzero delay, the
            // fixture is switched on inside this loop once the elapsed time passes fixturedelayms,
            // such as 3000 ms; if the test finishes first, it is never switched on.
            do
            {
                g3rc = g3cmds.GetGainTest(g3c, ref sampsets, ref retval);
                if (g3rc != G3Commands.ReturnCodes.OK)
                {
                    MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    MainMenu.Disconnect(ref g3c);
                    if (usedtimer) sf.GainEnable(0);
                    return -4;
                }
                if (retval == 0)
                {
                    break;
                }
                else
                {
                    if (usedtimer == false)
                    {
                        DateTime timeStamp2 = DateTime.Now;
                        TimeSpan elapsedTime = new TimeSpan(0);
                        elapsedTime = timeStamp2.Subtract(timeStamp1);
                        if (elapsedTime.TotalMilliseconds > fixturedelayms)
                        {
                            usedtimer = true;
                            sf.GainEnable(1);
                        }
                    }
                }
            } while (true);

            //Get Setup Fixture Actual settings
            MSG_DISPVALS dispvals = new MSG_DISPVALS();
            // Fixture values read right after the test supply the reference RMS current. The
            // fixture's voltage and climate values are read again after a delay further down.
            if (sf.GetDispVals(ref dispvals) < 0)
            {
                MessageBox.Show("Unable to communicate with the Setup Fixture.", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                sf.GainEnable(0);
                MainMenu.Disconnect(ref g3c);
                return -5;
            }

            //Get Obos Actual Settings/Labview New instr settings
            MSG_DISPVALS obosdispvals = new MSG_DISPVALS();
            g3rc = g3cmds.GetDispVals(g3c, ref obosdispvals);
            if (g3rc != G3Commands.ReturnCodes.OK)
            {
                MessageBox.Show(G3Commands.GetErrString(g3rc), "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                sf.GainEnable(0);
                MainMenu.Disconnect(ref g3c);
                return -6;
            }
            //Get voltage test fixture currents
            GAINTEST_CURR_MSG intcurrvals = new GAINTEST_CURR_MSG();
            // Fetches the fixture's current waveform; its first 128 values become the reference
            // for phase alignment and the pointwise comparison.
            if (sf.GainTestGetCurr(4, ref intcurrvals) < 0)
            {
                MessageBox.Show("Unable to communicate with the Test Fixture.", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                sf.GainEnable(0);
                MainMenu.Disconnect(ref g3c);
                return -7;
            }

            //Disable setup fixture
            sf.GainEnable(0);

            // The fixture output and the connection are both released by this point, so later
            // returns, including -8 and -9, need no cleanup.
            MainMenu.Disconnect(ref g3c);

            //Compute RMS Values
            //Find channel with largest voltage
            float maxrmsvolts = 0.0f;
            // Indexes 0-9 are voltage sets with 256 samples each, and they feed the
            // largest-voltage search and gtr.rmsvolts. Indexes 10-14 are currents whose RMS uses
            // only the first 128 samples.
            float[] rmsvals = new float[15];
            for (int i=0; i<rmsvals.Length; i++)
            {
                if (i < 10)
                {
                    rmsvals[i] = RxSetupDialog.ComputeRMS(sampsets[i], 256);
                    if (rmsvals[i] > maxrmsvolts) maxrmsvolts = rmsvals[i];
                    gtr.rmsvolts[i] = rmsvals[i];
                }
                else
                {
                    rmsvals[i] = RxSetupDialog.ComputeRMS(sampsets[i], 128);
                }
            }

            // If every voltage channel is below 100 RMS, the test stops with -8 before any file is
            // written.
            if (maxrmsvolts < 100)
            {
                MessageBox.Show("The EPA is not reading a voltage.\nMake sure the unit is properly hooked up.", "Error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -8;
            }

            //Check vector rule
            float gaintestrulelimit = maxrmsvolts * (limitpercent / 100.0f);
            int i2 = 0;
            string dispstring = "Gain Test FAILED.\n\nMake sure the unit was properly setup and retest.\nIf Gain Test fails again, something is wrong with at least one\nof the voltage channels.";

            //123 + 312 + 231 = 0
            for (i2 = 0; i2 < 256; i2++)
            {
                if (Math.Abs(sampsets[(int)GainTestChanType.L1L2][i2] + sampsets[(int)GainTestChanType.L31][i2] + sampsets[(int)GainTestChanType.L2L3][i2])
                    > gaintestrulelimit)
                {
                    dispstring += "\n\nL1-L2 + L3-L1 + L2-L3";
                    MessageBox.Show (dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L1Nu][i2] - sampsets[(int)GainTestChanType.L1G][i2] + sampsets[(int)GainTestChanType.NuG][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL1-N - L1-G + N-G";
                    MessageBox.Show(dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L2Nu][i2] - sampsets[(int)GainTestChanType.L2G][i2] + sampsets[(int)GainTestChanType.NuG][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL2-N - L2-G + N-G";
                    MessageBox.Show(dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L3Nu][i2] - sampsets[(int)GainTestChanType.L3G][i2] + sampsets[(int)GainTestChanType.NuG][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL3-N - L3-G + N-G";
                    MessageBox.Show(dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L1L2][i2] - sampsets[(int)GainTestChanType.L1Nu][i2] + sampsets[(int)GainTestChanType.L2Nu][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL1-L2 - L1-N + L2-N";
                    MessageBox.Show(dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L2L3][i2] - sampsets[(int)GainTestChanType.L2Nu][i2] + sampsets[(int)GainTestChanType.L3Nu][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL2-L3 - L2-N + L3-N";
                    MessageBox.Show(dispstring);
                    break;
                }
                if (Math.Abs(sampsets[(int)GainTestChanType.L31][i2] - sampsets[(int)GainTestChanType.L3Nu][i2] + sampsets[(int)GainTestChanType.L1Nu][i2])
                      > gaintestrulelimit)
                {
                    dispstring += "\n\nL3-L1 - L3-N + L1-N";
                    MessageBox.Show(dispstring);
                    break;
                }
            }

            //Phase calculations
            //From G3 Obos
            double rs = 0.0f;
            double ims = 0.0f;
            // A one-bin Fourier sum over 128 samples correlates the signal with sine and cosine.
            // Atan2 then gives the phase of the fundamental, in -π..π, for the device's VL1
            // samples here and for the fixture current below.
            for (int ctr = 0; ctr < 128; ctr++)
            {
                double phase = 2.0f * Math.PI * ((ctr % 128) / 128.0f);
                rs += (double)sampsets[(int)GainTestChanType.VL1][ctr] * Math.Sin(phase);
                ims += (double)sampsets[(int)GainTestChanType.VL1][ctr] * Math.Cos(phase);
            }
            float g3phase = (float)Math.Atan2(ims, rs);
            
            //From Labview
            rs = 0.0f;
            ims = 0.0f;
            for (int ctr = 0; ctr < 128; ctr++)
            {
                double phase = 2.0f * Math.PI * ((ctr % 128) / 128.0f);
                rs += (double)intcurrvals.vals[ctr] * Math.Sin(phase);
                ims += (double)intcurrvals.vals[ctr] * Math.Cos(phase);
            }
            float labviewphase = (float)Math.Atan2(ims, rs);

            // Converts the phase difference to a sample shift on the 128-sample period, wraps it
            // into 0..128 and rounds by adding 0.5 before truncation. A difference of 0.4 rad
            // gives 8.15, then 8; -0.4 rad gives -8.15, then 119.85, then 120. A result of 128
            // acts as 0 through the modulo below.
            float phasediff = (g3phase - labviewphase) / (2.0f * (float)Math.PI) * (float)128;
            if (phasediff < 0) phasediff += 128.0f;
            phasediff += 0.5f;
            int phasedifftrunc = (int)phasediff;

            //Rearrange intcurrvals vals by phasedifftrunc amount
            for (int ctr = 0; ctr < 128; ctr++)
            {
                // The shifted fixture current is written into both 128-sample halves of the INTL1
                // set, so it lines up with the device samples across all 256 rows written to
                // Gain.dat.
                sampsets[(int)GainTestChanType.INTL1][ctr] = intcurrvals.vals[(ctr + phasedifftrunc) % 128];
                sampsets[(int)GainTestChanType.INTL1][ctr + 128] = intcurrvals.vals[(ctr + phasedifftrunc) % 128];
            }

            //Find maximum diff betw inttargets and extvalues
            float[] maxcurrptdiffvals = new float[5];
            // For each current channel 10-14, keeps the largest absolute pointwise gap from the
            // aligned fixture current over one 128-sample period. The array starts at zero, so
            // results are never negative.
            for (int i = 0; i < 128; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    float tempdiff = (float)Math.Abs(sampsets[j + 10][i] - sampsets[(int)GainTestChanType.INTL1][i]);
                    if (tempdiff > maxcurrptdiffvals[j]) maxcurrptdiffvals[j] = tempdiff;
                }
            }

            //***************************************************************************
            // Display Gain Test Results
            //***************************************************************************
            
            //Save Results
            WriteGainTest(sampsets);

            //Display values
            for (int ctr = 0; ctr < 5; ctr++) { gtr.rmscurr[ctr] = rmsvals[ctr + 10]; }
            // RMS currents come from the device samples, while the fixture's reference current is
            // element 4 of curr from the first fixture reading.
            gtr.fixturermscurr = dispvals.curr[4];

            //Call GetDispVals again to make sure fixture voltages have stabilized
            //lengthen condiluted settling time
            Thread.Sleep(2000);

            //Get Setup Fixture Actual settings
            dispvals = new MSG_DISPVALS();
            // After the two-second wait on the calling thread, the fixture is read again, and its
            // volts, temperature and humidity come from this second reading. Device temperature
            // and humidity come from obosdispvals. A failure here returns -9 with Gain.dat already
            // written and gtr partly filled.
            if (sf.GetDispVals(ref dispvals) < 0)
            {
                MessageBox.Show("Unable to communicate with the Setup Fixture.", "Error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -9;
            }

            gtr.fixturermsvolts = dispvals.volts;
            // gtr holds a reference to this array rather than a copy.
            gtr.currptdiffvals = maxcurrptdiffvals;

            gtr.temp = obosdispvals.temp; gtr.hum = obosdispvals.hum;
            gtr.fixturetemp = dispvals.temp; gtr.fixturehum = dispvals.hum;

            return 0;
        }

        /// <summary>
        /// Runs PerformGainTest and, only when it succeeds, shows the voltage, current and climate
        /// results with their limits in GainTestDialog.
        /// </summary>
        private void butGainTest_Click(object sender, EventArgs e)
        {
            if (MainMenu.Sampling())
            {
                MessageBox.Show("Stop sampling before performing GainTest.",
                    "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            GainTestResults gtr = new GainTestResults();

            int fixturedelayms = 0;
            // If any of the phase, neutral or ground current types is a delayed variant, the
            // fixture is switched on 3000 ms into the test instead of immediately.
            if ((m_SysConfigNew.phasecurrtype == (int)GainTestTestCurrTypes.GainTestDelayed) ||
                (m_SysConfigNew.neucurrtype == (int)GainTestTestCurrTypes.GainTestDelayed) ||
                (m_SysConfigNew.gndcurrtype == (int)GainTestTestCurrTypes.GainTestDelayed) ||
                (m_SysConfigNew.phasecurrtype == (int)GainTestTestCurrTypes.GainTestRogowskiDelayed) ||
                (m_SysConfigNew.neucurrtype == (int)GainTestTestCurrTypes.GainTestRogowskiDelayed) ||
                (m_SysConfigNew.gndcurrtype == (int)GainTestTestCurrTypes.GainTestRogowskiDelayed))
                fixturedelayms = 3000;

            if (RxSetupDialog.PerformGainTest(gtr, fixturedelayms) < 0) return;

            //Display results form
            GainTestDialog gtd = new GainTestDialog();

            gtd.SetVoltTestLimits(m_GainTestLimitV);
            gtd.SetVoltTestResults(gtr.rmsvolts, gtr.fixturermsvolts);
            gtd.SetCurrentTestLimits(gtr.fixturermscurr, 7, m_GainTestLimitI);
            gtd.SetCurrentTestResults(gtr.rmscurr, gtr.currptdiffvals);
            gtd.SetTempHumTestLimits(5, 5);
            gtd.SetTempHumTestResults(gtr.temp, gtr.hum, gtr.fixturetemp, gtr.fixturehum);

            gtd.ShowDialog(this);
        }

        private void butGainTestView_Click(object sender, EventArgs e)
        {
            // Launches the external viewer named by the ExePath registry value on Gain.dat in the
            // temp folder. The value is created empty when the key is missing, and an empty path
            // makes the handler return without starting anything.
            if (Registry.GetValue("HKEY_CURRENT_USER\\Software\\LanvaLix Svc.\\GainTestViewer",
                "ExePath", 0) == null)
            {
                Registry.SetValue("HKEY_CURRENT_USER\\Software\\LanvaLix Svc.\\GainTestViewer",
                "ExePath", "");
            }
            
            string gtviewerexename =
            (string)Registry.GetValue("HKEY_CURRENT_USER\\Software\\LanvaLix Svc.\\GainTestViewer",
                    "ExePath", "");
            if (gtviewerexename == "") return;

            //Start Gaintestviewer
            string filename = "Gain.dat";
            //Saved file is in user's temp directory
            string filepath = Path.GetTempPath();
            // The path is quoted so a temp folder containing spaces stays one argument, giving
            // arguments of the form -f "<temp>\Gain.dat".
            string args = "\"" + filepath;
            if (!args.EndsWith("\\")) args += "\\";
            args += filename + "\"";

            Process.Start(gtviewerexename, "-f " + args);
        }

        //Update gain and offset calvalues on return
        private void txtLFCalGain_Leave(object sender, EventArgs e)
        {
            // On leaving the box, the text is parsed into the selected channel's gain. An invalid
            // entry keeps the previous gain and returns focus to the box, and the refresh below
            // replaces the bad text with the stored value formatted to eight decimals.
            int chan = (int)numLFCalChan.Value - 1;
            float tempgain = m_HFLFCal.lfcal[chan].gain;

            try { tempgain = Convert.ToSingle(txtLFCalGain.Text); }
            catch
            {
                MessageBox.Show("Not a valid LF Gain value", "Invalid value", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                txtLFCalGain.Focus();
            }

            m_HFLFCal.lfcal[chan].gain = tempgain;
            UpdateLFCalValues();
        }

        private void txtLFCalOffset_Leave(object sender, EventArgs e)
        {
            // Same as the gain box, but for the offset. The value is stored as entered and shown
            // rounded to a whole count, so entering -2047.6 keeps that value but displays -2048.
            int chan = (int)numLFCalChan.Value - 1;
            float tempoffset = m_HFLFCal.lfcal[chan].offset;

            try { tempoffset = Convert.ToSingle(txtLFCalOffset.Text); }
            catch
            {
                MessageBox.Show("Not a valid LF Offset value", "Invalid value", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
                txtLFCalOffset.Focus();
            }

            m_HFLFCal.lfcal[chan].offset = tempoffset;
            UpdateLFCalValues();
        }
    }
}
