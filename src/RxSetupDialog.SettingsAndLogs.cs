/*
 * Code-behind for the receiver setup dialog's calibration, system-settings and log pages. The HF
 * calibration buttons run automatic calibration per channel, write gain and offset into the shared
 * m_HFLFCal tables, and save and export them after a successful full run. Each settings box's
 * Leave handler parses its text into m_SysConfigNew and sets m_ConfigChanged. On close,
 * ValidateWriteSysConfig checks every range again before it commits the values and writes them.
 * The log buttons open a fresh client connection for each command: they read a device log into the
 * temp folder and open it, or clear a log and then refresh the fill percentages.
 */
using System;
using System.Windows.Forms;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Calibrates the single HF channel picked in the spinner. The spinner is 1-based and the
        /// tables are 0-based, so spinner value 3 works on hfcal[2].
        /// </summary>
        private void butACHFCal_Click(object sender, EventArgs e)
        {
            int chan = (int)numACHFCalChan.Value-1;
            float gain = 0;
            ushort offset = 0;
            ushort loHi = 0;
            // gain, offset and loHi are filled through ref parameters, and a negative result means
            // the calibration failed.
            int res = AutoCalHFChannel(chan, ref gain, ref offset, ref loHi);
            if (res >= 0)
            {
                m_HFLFCal.hfcal[chan].gain = gain;
                // The offset is stored negated, so a measured offset of 512 is saved as -512.
                m_HFLFCal.hfcal[chan].offset = -(int)offset;
                UpdateACHFCalValues();
                txtACHFCalLoHi.Text = m_HFCalLow.ToString() + " / " + m_HFCalHi.ToString();
            }
            // Both checks run even when calibration failed, and then they see the zero values set
            // above and the table entries left unchanged.
            ValidateHFOffset(chan, offset, loHi);
            ValidateHFGain(chan);
        }
        /// <summary>
        /// Calibrates HF channels 0 through 9 in turn. The tables are saved and exported only when
        /// every calibration and check passes.
        /// </summary>
        private void butACHFCalAll_Click(object sender, EventArgs e)
        {
            Cursor orig = Cursor;
            Cursor = Cursors.WaitCursor;

            // Despite its name, this flag marks failure: any failed calibration or check sets it,
            // and a set flag means no save.
            bool doneAllAuto = false;
            for(int i=0;i<10;i++)
            {
                float gain = 0;
                ushort offset = 0;
                ushort loHi = 0;
                int res = AutoCalHFChannel(i, ref gain, ref offset, ref loHi);
                if (res >= 0)
                {
                    m_HFLFCal.hfcal[i].gain = gain;
                    m_HFLFCal.hfcal[i].offset = -(int)offset;
                    if (ValidateHFOffset(i, offset, loHi) < 0)
                        doneAllAuto = true;
                    if (ValidateHFGain(i) < 0)
                        doneAllAuto = true;
                }
                else
                {
                    // The first channel that fails to calibrate stops the loop, so the channels
                    // after it keep their old values.
                    doneAllAuto = true;
                    break;
                }
            }
            // The display refreshes only the channel shown in the spinner, even though all
            // channels may have changed.
            UpdateACHFCalValues();
            if(!doneAllAuto)
            {
                // A second pass runs ValidateHFGain over all ten channels now that every gain is
                // in place. It runs only if the first pass raised no failure.
                for (int i = 0; i < 10; i++)
                {
                    if (ValidateHFGain(i) < 0)
                        doneAllAuto = true;
                }
            }
            // The cursor is restored before any message box, so it does not stay a wait cursor
            // while a dialog is open.
            Cursor = orig;

            if (doneAllAuto)
                MessageBox.Show("Full Calibration Failed!");
            else
            {
                // ExportCal runs only after a successful save, so a failed save leaves the export
                // and the completion message undone.
                if (SaveHFLFCal(m_HFLFCal))
                {
                    ExportCal();
                    MessageBox.Show("Full Calibration Complete!");
                }
            }
        }
        /// <summary>
        /// Runs ValidateHFGain on all ten channels without stopping at the first failure, so each
        /// failing channel gets its own check before the single summary message.
        /// </summary>
        private void butACHFValidate_Click(object sender, EventArgs e)
        {
            bool allOk = true;
            for(int i=0;i<10;i++)
            {
                if (ValidateHFGain(i) < 0)
                    allOk = false;
            }
            if (!allOk)
                MessageBox.Show("HF calibration Not valid!");
            else
                MessageBox.Show("HF Calibration Valid");
        }
        private void butACHFCalView_Click(object sender, System.EventArgs e)
        {
            // This uses the spinner value unchanged (1-based), so channel 3 opens GAIN_HFC3.dat in
            // the temp folder.
            int chan = (int)numACHFCalChan.Value;
         string fname = "GAIN_HFC" + chan.ToString() + ".dat";
         string workPath = System.IO.Path.GetTempPath();
         // GetTempPath normally ends with a backslash already, and this check keeps the joined
         // path from having a missing separator.
         if (!workPath.EndsWith("\\"))
                workPath += "\\";
         workPath += fname;
         try
         {
             // Passing a file path asks the shell to open it with whatever application is
             // associated with its extension.
             System.Diagnostics.Process.Start(workPath);
         }
         catch (Exception ex)
         {
             // The match is on the exact exception message text. Only that case falls back to the
             // Windows "Open With" dialog through rundll32, and every other failure is caught and
             // ignored.
             if (ex.Message == "No application is associated with the specified file for this operation")
             {
                 System.Diagnostics.ProcessStartInfo x = new System.Diagnostics.ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
                 {
                     Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + workPath
                 };
                 System.Diagnostics.Process.Start(x);
             }
         }
   }
        /// <summary>
        /// Accepts 1 to 10 inclusive. Outside that range it shows the HFADJMIN_RANGE text and
        /// returns false.
        /// </summary>
        bool ValidateHFAdjMin(int val)
        {
            if(val < 1 || val > 10)
            {
                MessageBox.Show(HFADJMIN_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edSystemID_Leave(object sender, EventArgs e)
        {
            // The text is copied as typed, and the change flag compares it with the committed
            // m_SysConfig value.
            m_SysConfigNew.systemid = edSystemID.Text;
            if (m_SysConfigNew.systemid != m_SysConfig.systemid)
                m_ConfigChanged = true;
        }
        /// <summary>
        /// Each numeric Leave handler follows the same pattern: parse, store into m_SysConfigNew,
        /// show the value again in normal form, check its range, and mark the config changed if it
        /// differs from the committed value.
        /// </summary>
        private void edHFAdjMin_Leave(object sender, EventArgs e)
        {
            try
            {
                int prev = m_SysConfig.hfminevts;
                // Convert.ToInt32 throws on empty, non-numeric or out-of-Int32 text, and the catch
                // below handles all of these.
                int val = Convert.ToInt32(edHFAdjMin.Text);
                m_SysConfigNew.hfminevts = val; edHFAdjMin.Text = val.ToString();
                // The result is only shown to the user here. An out-of-range value stays in
                // m_SysConfigNew and is caught again by ValidateWriteSysConfig on close.
                ValidateHFAdjMin(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + HFADJMIN_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Putting focus back on the box sends the user back to correct the entry. The
                // earlier value in m_SysConfigNew stays unchanged because the assignment never
                // ran.
                edHFAdjMin.Focus();
            }
        }
        /// <summary>
        /// Accepts 1 to 10 inclusive, the same bounds as the minimum setting. Nothing here compares
        /// the maximum with the minimum.
        /// </summary>
        bool ValidateHFAdjMax(int val)
        {
            if (val < 1 || val > 10)
            {
                MessageBox.Show(HFADJMAX_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edHFAdjMax_Leave(object sender, EventArgs e)
        {
            try
            {
                int prev = m_SysConfig.hfmaxevts;
                int val = Convert.ToInt32(edHFAdjMax.Text);
                m_SysConfigNew.hfmaxevts = val; edHFAdjMax.Text = val.ToString();
                ValidateHFAdjMax(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + HFADJMAX_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edHFAdjMax.Focus();
            }
        }
        /// <summary>
        /// Accepts 30 to 240 inclusive. Outside that range it shows the HFADJTIME_RANGE message and
        /// returns false.
        /// </summary>
        bool ValidateHFAdjTime(int val)
        {
            if (val < 30 || val > 240)
            {
                MessageBox.Show(HFADJTIME_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edHFAdjTime_Leave(object sender, EventArgs e)
        {
            try
            {
                int prev = m_SysConfig.hftimelimit;
                int val = Convert.ToInt32(edHFAdjTime.Text);
                m_SysConfigNew.hftimelimit = val; edHFAdjTime.Text = val.ToString();
                ValidateHFAdjTime(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + HFADJTIME_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edHFAdjTime.Focus();
            }
        }
        /// <summary>
        /// Accepts 10 to 240 inclusive. Outside that range it shows the AUTOSTART_RANGE message and
        /// returns false.
        /// </summary>
        bool ValidateAutoStart(int val)
        {
            if (val < 10 || val > 240)
            {
                MessageBox.Show(AUTOSTART_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edAutoStart_Leave(object sender, EventArgs e)
        {
            try
            {
                int prev = m_SysConfig.autostart;
                int val = Convert.ToInt32(edAutoStart.Text);
                // Unlike the other integer boxes, this one does not write the parsed value back
                // into the text box, so text such as " 020" stays as typed.
                m_SysConfigNew.autostart = val;
                ValidateAutoStart(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + AUTOSTART_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edAutoStart.Focus();
            }
        }
        /// <summary>
        /// The lower bound is fixed at 2 and the upper bound is GAINTESTLIMIT_MAX. The same check
        /// is used for both the voltage and current limits.
        /// </summary>
        bool ValidateGainTestLimit(float val)
        {
            if (val < 2f || val > GAINTESTLIMIT_MAX)
            {
                MessageBox.Show(GAINTESTLIMIT_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edGainLimitV_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edGainLimitV.Text);
                // The voltage limit goes into the pending config and into m_GainTestLimitV. No
                // comparison is made here, so editing only this box does not set m_ConfigChanged.
                m_SysConfigNew.gaintestlimit = val;
                m_GainTestLimitV = val;
                edGainLimitV.Text = val.ToString("0.0");
                ValidateGainTestLimit(val);
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + GAINTESTLIMIT_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edGainLimitV.Focus();
            }
        }
        private void edGainLimitI_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edGainLimitI.Text);
                // The current limit is kept only in m_GainTestLimitI and does not go into
                // m_SysConfigNew.
                m_GainTestLimitI = val;
                edGainLimitI.Text = val.ToString("0.0");
                ValidateGainTestLimit(val);
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + GAINTESTLIMIT_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edGainLimitI.Focus();
            }
        }
        /// <summary>
        /// Checks against RTCOFFSET_MIN and RTCOFFSET_MAX, both inclusive. Outside that range it
        /// shows the RTCOFFSET_RANGE message and returns false.
        /// </summary>
        bool ValidateRTCOffset(float val)
        {
            if (val < RTCOFFSET_MIN || val > RTCOFFSET_MAX)
            {
                MessageBox.Show(RTCOFFSET_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edRTCOffset_Leave(object sender, EventArgs e)
        {
            try
            {
                float prev = m_SysConfig.rtcoffset;
                float val = Convert.ToSingle(edRTCOffset.Text);
                m_SysConfigNew.rtcoffset = val;
                // The value is shown again with three decimals, for example "1.23456" shows as
                // "1.235". The stored float keeps full precision.
                edRTCOffset.Text = val.ToString("0.000");
                ValidateRTCOffset(val);
                // This is an exact float comparison with the committed value, so retyping the same
                // number leaves the flag clear.
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + RTCOFFSET_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edRTCOffset.Focus();
            }
        }
        /// <summary>
        /// Checks against DSPADJ_MIN and DSPADJ_MAX, both inclusive. Outside that range it shows
        /// the DSPADJ_RANGE message and returns false.
        /// </summary>
        bool ValidateDSPAdj(float val)
        {
            if (val < DSPADJ_MIN || val > DSPADJ_MAX)
            {
                MessageBox.Show(DSPADJ_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edDSPAdj_Leave(object sender, EventArgs e)
        {
            try
            {
                float prev = m_SysConfig.dspclockadj;
                float val = Convert.ToSingle(edDSPAdj.Text);
                m_SysConfigNew.dspclockadj = val;
                edDSPAdj.Text = val.ToString("0.000");
                ValidateDSPAdj(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + DSPADJ_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edDSPAdj.Focus();
            }
        }
        /// <summary>
        /// The check box maps to 1 when checked and 0 when not. This compares with the pending
        /// m_SysConfigNew value rather than the committed one, so toggling it back does not clear
        /// the flag.
        /// </summary>
        private void chkMidnightClear_Leave(object sender, EventArgs e)
        {
            int val = 0;
            if (chkMidnightClear.Checked == true)
                val = 1;
            if (m_SysConfigNew.enableresetswell != val)
            {
                m_SysConfigNew.enableresetswell = val;
                m_ConfigChanged = true;
            }

        }
        /// <summary>
        /// Works the same way as the midnight-clear box: checked means 1, and the flag is raised
        /// only when the pending value actually changes.
        /// </summary>
        private void chkSimulator_Leave(object sender, EventArgs e)
        {
           int val = 0;
           if (chkSimulator.Checked == true)
              val = 1;
           if (m_SysConfigNew.simulator != val)
           {
              m_SysConfigNew.simulator = val;
              m_ConfigChanged = true;
           }
        }
        /// <summary>
        /// The lower bound is fixed at 5 and the upper bound is SNAPSHOT_DELAY_MAX. Outside that
        /// range it shows the SNAPSHOT_DELAY_RANGE message.
        /// </summary>
        bool ValidateSnapshotDelay(int val)
        {
            if (val < 5 || val > SNAPSHOT_DELAY_MAX)
            {
                MessageBox.Show(SNAPSHOT_DELAY_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }
        private void edSnapshotDelay_Leave(object sender, EventArgs e)
        {
            try
            {
                int prev = m_SysConfig.snapshotdelay;
                int val = Convert.ToInt32(edSnapshotDelay.Text);
                m_SysConfigNew.snapshotdelay = val;
                edSnapshotDelay.Text = val.ToString();
                ValidateSnapshotDelay(val);
                if (val != prev)
                    m_ConfigChanged = true;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SNAPSHOT_DELAY_RANGE, "Invalid Config Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edSnapshotDelay.Focus();
            }
        }
        private void dtSnapshotTime_Leave(object sender, EventArgs e)
        {
            DateTime date = dtSnapshotTime.Value;
            // Converts the picker's time of day to seconds after midnight. For example 13:05:30
            // gives ((13*60)+5)*60+30 = 47130, and the date part is ignored.
            int secs = ((((date.Hour)*60) + date.Minute)*60) + date.Second;
            m_SysConfigNew.snapshottime = secs;
            if(m_SysConfigNew.snapshottime != m_SysConfig.snapshottime)
                m_ConfigChanged = true;
        }
        /// <summary>
        /// Runs the range checks in a chain that stops at the first failure, so only one error box
        /// is shown. It then commits the pending config and writes it to the device only when
        /// something changed.
        /// </summary>
        private bool ValidateWriteSysConfig()
        {
            bool allOK = true;
            if (m_ConfigChanged)
            {
                if (allOK)
                    allOK = ValidateHFAdjMin(m_SysConfigNew.hfminevts);
                if (allOK)
                    allOK = ValidateHFAdjMax(m_SysConfigNew.hfmaxevts);
                if (allOK)
                    allOK = ValidateHFAdjTime(m_SysConfigNew.hftimelimit);
                if (allOK)
                    allOK = ValidateAutoStart(m_SysConfigNew.autostart);
                if (allOK)
                    allOK = ValidateRTCOffset(m_SysConfigNew.rtcoffset);
                if (allOK)
                    allOK = ValidateDSPAdj(m_SysConfigNew.dspclockadj);
                if (allOK)
                    allOK = ValidateGainTestLimit(m_GainTestLimitV);
                if (allOK)
                    allOK = ValidateGainTestLimit(m_GainTestLimitI);
                if (allOK)
                    allOK = ValidateSnapshotDelay(m_SysConfigNew.snapshotdelay);
            }
            // The pending config is committed whenever validation passes, even when nothing
            // changed.
            if (allOK)
                m_SysConfig = m_SysConfigNew;

            if (allOK && m_ConfigChanged)
            {
                // A failed device write returns false even though m_SysConfig has already been
                // replaced above.
                if (!MainMenu.WriteSysConfig(m_SysConfig))
                    return false;
            }
            return allOK;
        }
        /// <summary>
        /// The closing sequence stops the RAID status thread, saves the registry values, and then
        /// validates and writes the config.
        /// </summary>
        private void RxSetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_threadexit = true;
            if (m_G6RaidStatusThread != null)
            {
                // Interrupt wakes the thread out of any sleep or wait. The loop below ends only
                // once m_G6RaidStatusThread is set to null.
                m_G6RaidStatusThread.Interrupt();
                while (m_G6RaidStatusThread != null)
                {
                    // DoEvents lets pending window messages run while the UI thread waits for the
                    // worker to finish.
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(20);
                }
            }
            // The registry values are saved before validation, so they are kept even when the user
            // then cancels the close.
            SaveRegistryVals();
            if (!ValidateWriteSysConfig())
            {
                if (MessageBox.Show("Invalid Setup.\nPress OK to correct your changes or\nCancel to abandon your changes",
                    "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    // Choosing OK keeps the dialog open so the entries can be fixed. Choosing
                    // Cancel lets it close without writing the config.
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Maps a 0-based LF channel to its shared range value: 0–8 use the voltage range, 9 the NG
        /// voltage range, 10–13 the current range, 14 the G current range, and any other index
        /// returns 0. For example, spinner 12 gives index 11, which uses m_LFRangeCurr.
        /// </summary>
        private float GetACLFCalRange(int chan)
        {
            if (chan < 9)
                return m_LFRangeVolts;
            if (chan == 9)
                return m_LFRangeNGVolts;
            if (chan < 0xE)
                return m_LFRangeCurr;
            if (chan == 0xE)
                return m_LFRangeGCurr;
            return 0;
        }
        void UpdateACLFCalValues()
        {
            // The spinner is 1-based, so every table lookup subtracts 1.
            int chan = (int)numACLFCalChan.Value;
            txtACLFCalGain.Text = m_HFLFCal.lfcal[chan - 1].gain.ToString("0.00000000");
            txtACLFCalOffset.Text = m_HFLFCal.lfcal[chan - 1].offset.ToString("0");
            txtACLFCalRange.Text = GetACLFCalRange(chan - 1).ToString("0.000000");
        }
        /// <summary>
        /// Makes the 1–16 spinner wrap around: stepping below 1 to 0 jumps to 16, and stepping
        /// above 16 to 17 jumps to 1.
        /// </summary>
        private void numACLFCalChan_ValueChanged(object sender, EventArgs e)
        {
            int chan = (int)numACLFCalChan.Value;
            if (chan == 0)
                numACLFCalChan.Value = 16;
            else if (chan == 17)
                numACLFCalChan.Value = (decimal)1.0;
            else
                UpdateACLFCalValues();
            // The low/high readout from the last calibration is cleared on any channel change, so
            // it cannot be mistaken for the new channel's result.
            txtACLFCalLoHi.Text = "";
        }

        /// <summary>
        /// HF indices 0–8 use the voltage range and 9 the NG voltage range. Any other index returns
        /// 0.
        /// </summary>
        private float GetACHFCalRange(int chan)
        {
            if (chan < 9)
                return m_HFRangeVolts;
            if (chan == 9)
                return m_HFRangeNGVolts;
            return 0;
        }
        void UpdateACHFCalValues()
        {
            int chan = (int)numACHFCalChan.Value;
            txtACHFCalGain.Text = m_HFLFCal.hfcal[chan - 1].gain.ToString("0.000000");
            txtACHFCalOffset.Text = m_HFLFCal.hfcal[chan - 1].offset.ToString("0");
            txtACHFCalRange.Text = GetACHFCalRange(chan - 1).ToString("0.00");
        }
        /// <summary>
        /// Makes the 1–10 HF spinner wrap around the same way: 0 becomes 10, and 11 becomes 1.
        /// </summary>
        private void numACHFCalChan_ValueChanged(object sender, EventArgs e)
        {
            int chan = (int)numACHFCalChan.Value;
            if (chan == 0)
                numACHFCalChan.Value = 10;
            else if (chan == 11)
                numACHFCalChan.Value = (decimal)1.0;
            else
                UpdateACHFCalValues();
            txtACHFCalLoHi.Text = "";
        }
        private void txtACLFCalGain_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numACLFCalChan.Value - 1;
            try
            {
                // An invalid entry leaves the table untouched, because the assignment comes after
                // the parse.
                float val = Convert.ToSingle(txtACLFCalGain.Text);
                txtACLFCalGain.Text = val.ToString("0.00000000");
                m_HFLFCal.lfcal[chan].gain = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtACLFCalGain.Focus();
            }
        }
        private void txtACLFCalOffset_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numACLFCalChan.Value - 1;
            try
            {
                // The offset is parsed as a float and then truncated toward zero, so "12.7" stores
                // 12 and "-3.9" stores -3.
                int val = (int)Convert.ToSingle(txtACLFCalOffset.Text);
                txtACLFCalOffset.Text = val.ToString("");
                m_HFLFCal.lfcal[chan].offset = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtACLFCalOffset.Focus();
            }
        }
        /// <summary>
        /// Mirrors GetACLFCalRange. The ranges are shared by a group of channels, so editing
        /// channel 3's range also changes it for channels 1–9, and index 15 has no range to set.
        /// </summary>
        private void SetACLFCalRange(int chan,float val)
        {
            if (chan < 9)
                m_LFRangeVolts = val;
            else if (chan == 9)
                m_LFRangeNGVolts = val;
            else if (chan < 0xE)
                m_LFRangeCurr = val;
            else if (chan == 0xE)
                m_LFRangeGCurr = val;
        }
        private void txtACLFCalRange_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numACLFCalChan.Value-1;
            try
            {
                float val = Convert.ToSingle(txtACLFCalRange.Text);
                txtACLFCalRange.Text = val.ToString("0.000000");
                SetACLFCalRange(chan, val);
            }
            catch
            {
                MessageBox.Show("Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtACLFCalRange.Focus();
            }
        }
        /// <summary>
        /// Only indices 0–9 have a range. For any other channel the edit is formatted but not
        /// stored.
        /// </summary>
        private void SetACHFCalRange(int chan, float val)
        {
            if (chan < 9)
                m_HFRangeVolts = val;
            if (chan == 9)
                m_HFRangeNGVolts = val;
        }
        private void txtACHFCalRange_Leave(object sender, System.EventArgs e)
        {
            int chan = (int)numACHFCalChan.Value-1;
            try
            {
                float val = Convert.ToSingle(txtACHFCalRange.Text);
                txtACHFCalRange.Text = val.ToString("0.00");
                SetACHFCalRange(chan, val);
            }
            catch
            {
                MessageBox.Show("Not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtACHFCalRange.Focus();
            }
        }
        /// <summary>
        /// Reads the device's system log into DSPSys.log in the temp folder through a short-lived
        /// connection, then opens the file with the shell, using the same "Open With" fallback as
        /// the gain file viewer.
        /// </summary>
        private void butViewDSPSysLog_Click(object sender, EventArgs e)
        {
            string fname = "DSPSys.log";
            string workPath = System.IO.Path.GetTempPath();
            if (!workPath.EndsWith("\\"))
                workPath += "\\";
            workPath += fname;

            G3Client client = new G3Client();
            // A negative result from Connect means no link. The error is reported here and nothing
            // is opened.
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes res = cmds.ReadSysLog(client, workPath);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);

            try
            {
                System.Diagnostics.Process.Start(workPath);
            }
            catch (Exception ex)
            {
                if (ex.Message == "No application is associated with the specified file for this operation")
                {
                    System.Diagnostics.ProcessStartInfo x = new System.Diagnostics.ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
                    {
                        Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + workPath
                    };
                    System.Diagnostics.Process.Start(x);
                }
            }
        }
        /// <summary>
        /// Clears the device system log and returns the fill percentage the device reports back. If
        /// the connection fails, it shows the error and returns 0.
        /// </summary>
        public static int ClearDSPSysLog()
        {
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            G3Commands cmds = new G3Commands();
            int pFullPerc = 0;
            G3Commands.ReturnCodes res = cmds.ClearSysLog(client, ref pFullPerc);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);
            return pFullPerc;
        }
        private void butDSPSysLog_Click(object sender, EventArgs e)
        {
            int pf = ClearDSPSysLog();
            // Only values below -1 are treated as the busy-sampling case here. Any other result
            // goes on to refresh the percentages.
            if (pf < -1)
            {
                MessageBox.Show("Cannot clear logs while sampling.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UpdatePLogsFull();
        }
        /// <summary>
        /// Reads the fault log into DSPFault.log in the temp folder the same way as the system log,
        /// then opens it.
        /// </summary>
        private void butViewSysFaultLog_Click(object sender, EventArgs e)
        {
            string fname = "DSPFault.log";
            string workPath = System.IO.Path.GetTempPath();
            if (!workPath.EndsWith("\\"))
                workPath += "\\";
            workPath += fname;

            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes res = cmds.ReadSysFaultLog(client, workPath);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);

            try
            {
                System.Diagnostics.Process.Start(workPath);
            }
            catch (Exception ex)
            {
                if (ex.Message == "No application is associated with the specified file for this operation")
                {
                    System.Diagnostics.ProcessStartInfo x = new System.Diagnostics.ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
                    {
                        Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + workPath
                    };
                    System.Diagnostics.Process.Start(x);
                }
            }
        }
        /// <summary>
        /// Clears the fault log and returns the device's fill percentage, or 0 when no connection
        /// could be made.
        /// </summary>
        public static int ClearSysFaultLog()
        {
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            G3Commands cmds = new G3Commands();
            int pFullPerc = 0;
            G3Commands.ReturnCodes res = cmds.ClearSysFaultLog(client, ref pFullPerc);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);
            return pFullPerc;
        }
        private void butClearSysFaultLog_Click(object sender, EventArgs e)
        {
            int pf = ClearSysFaultLog();
            // Any negative percentage is taken to mean the device is sampling and cannot clear the
            // log.
            if (pf < 0)
            {
                MessageBox.Show("Cannot clear logs while sampling.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UpdatePLogsFull();
        }
        /// <summary>
        /// Reads the monitor system log into MonSys.log in the temp folder, then opens it with the
        /// same fallback.
        /// </summary>
        private void butViewMonSysLog_Click(object sender, EventArgs e)
        {
            string fname = "MonSys.log";
            string workPath = System.IO.Path.GetTempPath();
            if (!workPath.EndsWith("\\"))
                workPath += "\\";
            workPath += fname;

            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes res = cmds.ReadMonSysLog(client, workPath);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);

            try
            {
                System.Diagnostics.Process.Start(workPath);
            }
            catch (Exception ex)
            {
                if (ex.Message == "No application is associated with the specified file for this operation")
                {
                    System.Diagnostics.ProcessStartInfo x = new System.Diagnostics.ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
                    {
                        Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + workPath
                    };
                    System.Diagnostics.Process.Start(x);
                }
            }
        }
        /// <summary>
        /// Clears the monitor system log and returns the reported fill percentage, or 0 when no
        /// connection could be made.
        /// </summary>
        public static int ClearMonSysLog()
        {
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return 0;
            }
            G3Commands cmds = new G3Commands();
            int pFullPerc = 0;
            G3Commands.ReturnCodes res = cmds.ClearMonSysLog(client, ref pFullPerc);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);
            return pFullPerc;
        }
        private void butClearMonSysLog_Click(object sender, EventArgs e)
        {
            int pf = ClearMonSysLog();
            // A negative result skips the refresh without showing any message.
            if (pf >= 0)
            {
                UpdatePLogsFull();
            }
        }
        /// <summary>
        /// Asks the device how full each of the three logs is and shows each value with one decimal
        /// and a percent sign.
        /// </summary>
        private void UpdatePLogsFull()
        {
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            G3Commands cmds = new G3Commands();
            MSG_LOGS_PFULL_RESP logsresp = new MSG_LOGS_PFULL_RESP();
            G3Commands.ReturnCodes res = cmds.GetLogsPFull(client, ref logsresp);
            if (res != G3Commands.ReturnCodes.COMM_OK)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(res), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            MainMenu.Disconnect(ref client);
            // The labels are written even after a failed request, and in that case they show
            // whatever logsresp still holds.
            labSysFautLogPerc.Text = logsresp.dspfaultlog.ToString("0.0") + "%";
            labDSPSysLogPerc.Text = logsresp.dspsyslog.ToString("0.0") + "%";
            labMonSysLogPerc.Text = logsresp.monsyslog.ToString("0.0") + "%";
        }
        private void butACStoreCal_Click(object sender, EventArgs e)
        {
            // Saves the tables as they stand without checking them and without exporting, and the
            // save result is ignored.
            SaveHFLFCal(m_HFLFCal);
        }
        private void butACExportCal_Click(object sender, EventArgs e)
        {
            ExportCal();
        }
    }
}
