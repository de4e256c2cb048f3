/*
 * Event handlers for the setup dialog's probe, swell, AC frequency, satellite grid, shutdown,
 * email test and THD or symmetrical component log settings. Each handler writes into the edited
 * configuration m_SysConfigNew and raises m_ConfigChanged, and satellite edits also raise
 * m_PeriphConfigChanged. Text-box Leave handlers share one pattern: parse the text, convert
 * minutes to seconds where a Secs/Mins button applies, run the matching Validate method (which may
 * show a range message), then flag the change and store the value. Combo handlers compare the old
 * and new values, so picking the same item again does not mark the configuration dirty. Some
 * limits depend on m_SysConfig.ver or on the system type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Threading;
using SiteAnalyzer;
using System.Linq;

namespace AlveLix
{
    public partial class SetupDialog : Form
    {
        private void cmbNeuMult_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The previous probe type and multiplier are kept so that m_ConfigChanged is set only
            // when the selection actually changes either one.
            int oldType;
            float oldValue;

            oldType = m_SysConfigNew.neucurrtype;
            oldValue = m_SysConfigNew.neumult;

            // Each probe string maps to a multiplier and a numeric type code. For example, the
            // 3000 A probe gives multiplier 10 and type 1, and the 6000 A probe gives 20 and type
            // 2. Any text that matches no known string falls back to multiplier 1 and type 0.
            if (cmbNeuMult.Text == CURRSTR_3000AMP)
            {
                m_SysConfigNew.neumult = 10.0F;
                m_SysConfigNew.neucurrtype = 1;
            }
            else if (cmbNeuMult.Text == CURRSTR_6000AMP)
            {
                m_SysConfigNew.neumult = 20.0F;
                m_SysConfigNew.neucurrtype = 2;
            }
            else if (cmbNeuMult.Text == CURRSTR_DIGINTEG)
            {
                m_SysConfigNew.neumult = 1.0F;
                m_SysConfigNew.neucurrtype = 3;
            }
            else if (cmbNeuMult.Text == CURRSTR_GEN3)
            {
                m_SysConfigNew.neumult = CURRMULT_GEN3;
                m_SysConfigNew.neucurrtype = 8;
            }
            else if (cmbNeuMult.Text == CURRSTR_DCA_2000)
            {
                m_SysConfigNew.neumult = 10.0F;
                m_SysConfigNew.neucurrtype = 5;
            }
            else if (cmbNeuMult.Text == CURRSTR_DCA_4000)
            {
                m_SysConfigNew.neumult = 20.0F;
                m_SysConfigNew.neucurrtype = 6;
            }
            else if (cmbNeuMult.Text == CURRSTR_10A_GARDAVEL)
            {
                m_SysConfigNew.neumult = CURRMULT_10A_GARDAVEL;
                m_SysConfigNew.neucurrtype = 7;
            }
            else if (cmbNeuMult.Text == CURRSTR_1000A_GARDAVEL)
            {
                m_SysConfigNew.neumult = 10.0F;
                m_SysConfigNew.neucurrtype = 9;
            }
            else
            {
                m_SysConfigNew.neumult = 1.0F;
                m_SysConfigNew.neucurrtype = 0;
            }

            // Types 5 and 6 are the two DCA selections, so the group caption and the tooltips
            // switch to DC amps wording. Every other type keeps the neutral current wording.
            if (m_SysConfigNew.neucurrtype == 5 || m_SysConfigNew.neucurrtype == 6)
            {
                grpNeuCurr.Text = "DC Amps";
                toolTip1.SetToolTip(chkEnableNCurr, ttEnableDCA);
                toolTip1.SetToolTip(edNCurrThresh, ttDCAThresh);
            }
            else
            {
                grpNeuCurr.Text = "Neu Current";
                toolTip1.SetToolTip(chkEnableNCurr, ttEnableNCurr);
                toolTip1.SetToolTip(edNCurrThresh, ttNCurrThresh);
            }

            if (oldType != m_SysConfigNew.neucurrtype || oldValue != m_SysConfigNew.neumult)
                m_ConfigChanged = true;
        }

        private void cmbGndMult_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This mirrors the neutral handler for the ground input. It has no DCA_2000 or
            // DCA_4000 branch, so those strings reach the else branch here.
            int oldType;
            float oldValue;

            oldType = m_SysConfigNew.gndcurrtype;
            oldValue = m_SysConfigNew.gndmult;

            if (cmbGndMult.Text == CURRSTR_3000AMP)
            {
                m_SysConfigNew.gndmult = 10.0F;
                m_SysConfigNew.gndcurrtype = 1;
            }
            else if (cmbGndMult.Text == CURRSTR_6000AMP)
            {
                m_SysConfigNew.gndmult = 20.0F;
                m_SysConfigNew.gndcurrtype = 2;
            }
            else if (cmbGndMult.Text == CURRSTR_DIGINTEG)
            {
                m_SysConfigNew.gndmult = 1.0F;
                m_SysConfigNew.gndcurrtype = 3;
            }
            else if (cmbGndMult.Text == CURRSTR_GEN3)
            {
                m_SysConfigNew.gndmult = CURRMULT_GEN3;
                m_SysConfigNew.gndcurrtype = 8;
            }
            else if (cmbGndMult.Text == CURRSTR_10A_GARDAVEL)
            {
                m_SysConfigNew.gndmult = CURRMULT_10A_GARDAVEL;
                m_SysConfigNew.gndcurrtype = 7;
            }
            else if (cmbGndMult.Text == CURRSTR_1000A_GARDAVEL)
            {
                m_SysConfigNew.gndmult = 10.0F;
                m_SysConfigNew.gndcurrtype = 9;
            }
            else
            {
                m_SysConfigNew.gndmult = 1.0F;
                m_SysConfigNew.gndcurrtype = 0;
            }

            // Type 4 selects the DC volts captions, labels and tooltips. None of the branches
            // above assigns type 4, so they always leave the amps wording in place.
            if (m_SysConfigNew.gndcurrtype == 4)
            {
                grpGndCurr.Text = CURRSTR_DCVOLTS;
                labGCurrentTrig.Text = "volts";
                toolTip1.SetToolTip(edGCurrThresh, ttDCVThresh);
                toolTip1.SetToolTip(butEnableGCurr, ttEnableDCV);
            }
            else
            {
                grpGndCurr.Text = "Gnd Current";
                labGCurrentTrig.Text = "amps";
                toolTip1.SetToolTip(edGCurrThresh, ttGCurrThresh);
                toolTip1.SetToolTip(butEnableGCurr, ttEnableGCurr);
            }

            if (oldType != m_SysConfigNew.gndcurrtype || oldValue != m_SysConfigNew.gndmult)
                m_ConfigChanged = true;
        }

        /// <summary>
        /// Accepts a pre-buffer of 1 to 10 inclusive. Outside that range it shows
        /// SWELL_PREBUFF_RANGE and returns false.
        /// </summary>
        private bool ValidateSwellPreBuff(int val)
        {
            if (val < 1 || val > 10)
            {
                MessageBox.Show(SWELL_PREBUFF_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        private void edSwellPreBuff_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                // Convert.ToInt32 throws on empty, non-numeric or out-of-range text. All of those
                // cases land in the catch block, which shows the generic message and stores
                // nothing.
                val = Convert.ToInt32(edSwellPreBuff.Text);
                // The range check runs here and its result is not used. The value is then stored
                // and the change flagged.
                ValidateSwellPreBuff(val);
                m_ConfigChanged = true;
                m_SysConfigNew.swellprebuff = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        bool ValidateSwellPostBuff(int val)
        {
            // Accepts a post-buffer of 1 to 200 inclusive.
            if (val < 1 || val > 200)
            {
                MessageBox.Show(SWELL_POSTBUFF_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        private void edSwellPostBuff_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                val = Convert.ToInt32(edSwellPostBuff.Text);
                ValidateSwellPostBuff(val);
                m_ConfigChanged = true;
                m_SysConfigNew.swellpostbuff = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        private bool ValidateSwellMaxDur(int val)
        {
            // Configurations with version below 33 use the older upper limit SWELL_MAXDUR_MAX_OLD
            // and its message. Both versions share the lower bound of 10.
            if (m_SysConfig.ver < 33)
            {
                if (val < 10 || val > SWELL_MAXDUR_MAX_OLD)
                {
                    MessageBox.Show(SWELL_MAXDUR_RANGE_OLD, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return (false);
                }
            }
            else
            {
                if (val < 10 || val > SWELL_MAXDUR_MAX)
                {
                    MessageBox.Show(SWELL_MAXDUR_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return (false);
                }
            }
            return (true);
        }

        private void edSwellMax_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                val = Convert.ToInt32(edSwellMax.Text);
                ValidateSwellMaxDur(val);
                m_ConfigChanged = true;
                m_SysConfigNew.swellmaxdur = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // This runs after both success and a parse failure, because the catch block here does
            // not return early.
            UpdateSurveyDuration();
        }

        bool ValidateACFreqBand(float val)
        {
            // Inclusive band from 0.5 to 5.0. A value such as 0.4 shows ACFREQBAND_RANGE.
            if (val < 0.5F || val > 5.0F)
            {
                MessageBox.Show(ACFREQBAND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        /// \brief Selection made in combo box.
        private void cmbACFrequency_SelectedIndexChanged(object sender, EventArgs e)
        {
            var oldValue = m_SysConfigNew.acfreq;

            // Only the exact text "60" gives 60 Hz. Any other text, including empty, gives 50 Hz.
            m_SysConfigNew.acfreq = (cmbACFrequency.Text == "60" ? 60.0F : 50.0F);

            if (oldValue != m_SysConfigNew.acfreq)
                m_ConfigChanged = true;
        }

        /// \brief Selection made in combo box.
        private void cmbACFreqMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            var oldValue = m_SysConfigNew.acfreqmode;

            // The fixed mode string maps to 0 and the auto string to 1. Every other text maps to
            // 2.
            if (cmbACFreqMode.Text == ACFREQ_MODE_STRFIXED)
                m_SysConfigNew.acfreqmode = 0;
            else if (cmbACFreqMode.Text == ACFREQ_MODE_STRAUTO)
                m_SysConfigNew.acfreqmode = 1;
            else
                m_SysConfigNew.acfreqmode = 2;

            if (oldValue != m_SysConfigNew.acfreqmode)
                m_ConfigChanged = true;
        }

        private void txtACFreqBand_Leave(object sender, EventArgs e)
        {
            float val;
            try
            {
                // Convert.ToSingle parses using the current culture's decimal separator.
                val = Convert.ToSingle(txtACFreqBand.Text);
                ValidateACFreqBand(val);
                m_ConfigChanged = true;
                m_SysConfigNew.acfreqband = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + ACFREQBAND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // On a parse failure, focus returns to the band box, so the user stays on the
                // field. The other Leave handlers here do not do this.
                txtACFreqBand.Focus();
            }
        }

        bool ValidateACFreqTime(int val)
        {
            // Range is 10 to 1800 seconds, which is 30 minutes.
            if (val < 10 || val > 1800)
            {
                MessageBox.Show(ACFREQTIME_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        private void txtACFreqTime_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                val = Convert.ToInt32(txtACFreqTime.Text);
                // Any button text other than "Secs" means the entry is in minutes and is stored as
                // seconds. For example, 3 becomes 180, which passes the 10 to 1800 check.
                if (butACFreqTime_MS.Text != "Secs")
                    val *= 60;
                ValidateACFreqTime(val);
                m_ConfigChanged = true;
                m_SysConfigNew.acfreqtime = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// \brief This is the ACFreq Secs/Mins button.
        private void butACFreqTime_MS_Click(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            // Toggles the unit label and rescales the stored value. Switching to Mins multiplies
            // by 60; switching back to Secs divides by 60 with integer truncation, so 90 becomes
            // 1.
            int val = m_SysConfigNew.acfreqtime;
            if (butACFreqTime_MS.Text == "Secs")
            {
                butACFreqTime_MS.Text = "Mins";
                val *= 60;
            }
            else
            {
                butACFreqTime_MS.Text = "Secs";
                val /= 60;
            }
            m_SysConfigNew.acfreqtime = val;
            ValidateACFreqTime(m_SysConfigNew.acfreqtime);
        }

        private void butClear_Click(object sender, EventArgs e)
        {
            int row;

            // Satellites cannot be cleared while MainMenu reports sampling in progress.
            if (MainMenu.Sampling())
            {
                MessageBox.Show("Setup cannot be changed while the system is running.\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            var result = MessageBox.Show("Clear all satellites from configuration?", "Clear Satellites", 
                                         MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if (result == DialogResult.Cancel)
                return;

            // Clear grid.
            for (row = gridPeriphs.Rows.Count - 1; row > 0; row--)
                gridPeriphs.Rows.Remove(row);
            // The loop above removes rows from the last one down to row 1, so row 0 stays and
            // earlier indices do not shift during removal.
            m_ConfigChanged = true;
            // Force these into configuration.
            if (ValidateWriteSysConfig() == 0)
                return;
            FillFPPeriphs();
            m_PeriphConfigChanged = true;
            UpdatePidCount();
            DrawForm();
        }

        /// \brief Get the index of the given PID in the m_PeriphConfig array.
        int GetPeriphConfigIdx(uint pid)
        {
            // PID 0 never matches and returns -1 without searching. Otherwise the index of the
            // first entry with that PID is returned, or -1 if none has it.
            if (pid == 0)
                return (-1);
            for (int idx = 0; idx < m_PeriphConfig.Count; idx++)
            {
                if (m_PeriphConfig[idx].pid == pid)
                    return (idx);
            }
            return (-1);
        }

        /// \brief Get the table row number of the given PID in the periph table.
        int GetPeriphTableRow(uint pid)
        {
            // Column 1 of PeriphTable holds the PID. Rows whose cell text is empty are skipped so
            // that Convert.ToUInt32 is not given an empty string. The first matching row wins, and
            // -1 means not found.
            for (int row = 0; row < PeriphTable.Rows.Count; row++)
            {
                if (PeriphTable.Rows[row][1].ToString() != "")
                {
                    if (Convert.ToUInt32(PeriphTable.Rows[row][1]) == pid)
                        return (row);
                }
            }
            return (-1);
        }

        /// \brief Finish grid edit.
        private void gridPeriphs_AfterEdit(object sender, RowColEventArgs e)
        {
            // Redraws after each cell edit so that the form reflects the grid's new contents.
            DrawForm();
        }

        int GetMaxSats()
        {
            // EPA1500 systems, and configurations with version below 28, allow 10 satellites.
            // Everything else allows 100.
            if (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500 || m_SysConfig.ver < 28)
                return (10);        // Gen-2
            else
                return (100);       // Gen-3
        }

        /// \brief Called after grid editing has finished to validate new value.
        private void gridPeriphs_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            // Empty cells left empty are ignored and do not mark the configuration as changed.
            if (gridPeriphs.Rows[e.Row][e.Col] == null && gridPeriphs.Editor.Text.Length == 0)
                return;

            // Any other edit, including one rejected below, marks both the system and peripheral
            // configuration as changed.
            m_ConfigChanged = true;
            m_PeriphConfigChanged = true;

            // Limit notes to 30 chars
            if (e.Col == 3 && gridPeriphs.Editor.Text.Length > 30)
            {
                MessageBox.Show("Peripheral Notes are limited to 30 characters.\n" +
                                "Your note is " + gridPeriphs.Editor.Text.Length.ToString() + " characters.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Column 3 holds the note. Setting Cancel rejects an entry longer than 30
                // characters, so a 31-character note is refused.
                e.Cancel = true;
            }
        }

        /// \brief Respond to grid keypress to remove a periph
        private void gridPeriphs_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete is ignored while the grid is read-only.
            if (!gridPeriphs.AllowEditing)
                return;

            if (e.KeyCode == Keys.Delete)
            {
                if (MainMenu.Sampling())
                {
                    MessageBox.Show("Setup cannot be changed while the system is running.\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                m_ConfigChanged = true;
                m_PeriphConfigChanged = true;
                // On the note column, Delete blanks the note and keeps the satellite. On any other
                // column it removes the current row, or the whole DCX group for a DCX row.
                if (gridPeriphs.Col == 3)
                    // Clear note field
                    gridPeriphs.Rows[gridPeriphs.Row][3] = "";
                else if (gridPeriphs.Row >= 0)
                {
                    m_ConfigChanged = true;
                    RemovePIDFromGrid(gridPeriphs.Row);
                }
                // The peripheral configuration is written after either kind of delete, then the
                // front-panel list and the form are refreshed.
                ValidateWritePeriphConfig();
                FillFPPeriphs();
                DrawForm();
            }
        }

        bool ValidateShutdownTime(int val)
        {
            // The in-house mode accepts any shutdown time. Otherwise the range is 5 to 600.
            if (MainForm.m_InHouse)
                return (true);
            if (val < 5 || val > 600)
            {
                MessageBox.Show(SHUTDOWN_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        private void edShutdownTime_Leave(object sender, EventArgs e)
        {
            // Utils.ParseTime signals unparseable text by returning Int32.MaxValue, which is
            // checked first. Negative results are checked next.
            var tempTime = Utils.ParseTime(edShutdownTime.Text.Trim());

            if (tempTime == Int32.MaxValue)
            {
                MessageBox.Show("Not a valid value.\n" + SHUTDOWN_RANGE, "Invalid Setup Parameter", 
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Zero passes this check and goes on to ValidateShutdownTime.
            if (tempTime < 0)
            {
                MessageBox.Show("Time must be greater than zero\nNot a valid value.", "Invalid Value", 
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            
            ValidateShutdownTime(tempTime);
            m_ConfigChanged = true;
            m_SysConfigNew.onbatterytime = tempTime;
        }

        private void butTest_Click(object sender, EventArgs e)
        {
            // A test needs at least one address in the alarm email list, so an empty list stops
            // here before any write or connection.
            if (listAlarmEmail.Items.Count <= 0)
            {
                MessageBox.Show("You need to add at least one email address\n" +
                                "to the list to test your email settings.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var saveCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            // If settings changed, write them first
            int written = 0;
            // Pending alarm settings are written first, so the monitor sends with what the dialog
            // shows. For this write a result of zero or less is a failure. For the system config
            // write below, only a negative result is.
            if (m_AlarmConfigChanged)
            {
                written = ValidateWriteAlarmConfig();
                if (written <= 0)
                {
                    Cursor = saveCursor;
                    return;         // fail
                }
            }
            if (m_ConfigChanged)
            {
                written = ValidateWriteSysConfig();
                if (written < 0)
                {
                    Cursor = saveCursor;
                    return;         // fail
                }
            }

            // Connect
            var client = new G3Client();
            // A negative return from Connect is a communications failure. Every later return path
            // disconnects the client before leaving.
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cursor = saveCursor;
                return;
            }

            // Cause monitor to send test email.
            G3Commands g3Commands = new G3Commands();
            written = 0;
            G3Commands.ReturnCodes result = g3Commands.SendTestEmail(client, ref written);
            if (result != G3Commands.ReturnCodes.SUCCESS)
            {
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(result), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Cursor = saveCursor;
                return;
            }
            // A negative written count from SendTestEmail means an earlier test email is still in
            // progress, so status polling is skipped.
            if (written < 0)
            {
                MessageBox.Show("The monitor is still busy sending a previous Test Email.\n" +
                                "This can take up to three minutes. Please try again later.",
                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                int count;
                // Check for success status from monitor.
                for (count = 0; count < 100; count++)
                {
                    MSG_GET_TESTEMAIL_STAT_MSG statMsg = new MSG_GET_TESTEMAIL_STAT_MSG();
                    result = g3Commands.GetTestEmailStat(client, ref statMsg);
                    if (result != G3Commands.ReturnCodes.SUCCESS)
                    {
                        MainMenu.Disconnect(ref client);
                        MessageBox.Show(G3Commands.GetErrString(result), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Cursor = saveCursor;
                        return;
                    }

                    if (statMsg.retstat >= 0)
                    {
                        // EPA1500 status text has to be parsed. Other system types report success
                        // only through retstat being 0.
                        if (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
                        {
                            if (statMsg.retstat == 0)
                            {
                                // Check msg:"OK WAIT=0\r\nSTATUS=SUCCESS\r\n..."
                                string statStr = statMsg.errtxt;
                                // The status value starts after "STATUS=", which is 7 characters,
                                // and runs to the next CRLF or the end of the text. For
                                // "STATUS=SUCCESS\r\n" it yields "SUCCESS". A reply without
                                // "STATUS=" shows the whole error text.
                                int statIdx = statStr.IndexOf("STATUS=");
                                if (statIdx < 0)
                                {
                                    MessageBox.Show("Test email failed with the following error:\n" + statMsg.errtxt,
                                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    break;
                                }
                                statIdx += 7;
                                int statEnd = statStr.IndexOf("\r\n", statIdx);
                                if (statEnd < 0)
                                    statEnd = statStr.Length;
                                string str = statStr.Substring(statIdx, statEnd - statIdx);
                                if (str.IndexOf("SUCCESS") >= 0)
                                {
                                    MessageBox.Show("Test email sent.",
                                                    "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    break;
                                }

                                MessageBox.Show("Test email failed with the following error:\n" + str,
                                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                            else
                            {
                                MessageBox.Show("Test email failed with the following error:\n" + statMsg.errtxt,
                                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                        }
                        else
                        {
                            if (statMsg.retstat == 0)
                            {
                                MessageBox.Show("Test email sent.",
                                                "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                break;
                            }
                            else
                            {
                                MessageBox.Show("Test email failed with the following error:\n" + statMsg.errtxt,
                                                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            }
                        }
                    }
                    Thread.Sleep(QUIET_TIME_MAX);   // Monitor still busy trying to send test email; wait and try again.
                }
                // count reaches 100 only when every poll returned a negative retstat, because each
                // other outcome breaks out of the loop earlier.
                if (count == 100)
                {
                    MessageBox.Show("Monitor failed to send the test email. This is typically due to\n" +
                                    "a communications failure. Please check the email server settings and\n" +
                                    "try again. The monitor will continue to attempt to send the email\n" +
                                    "for up to three minutes.",
                                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            MainMenu.Disconnect(ref client);

            Cursor = saveCursor;
        }

        /// <summary>
        /// For a DCX row, the name in column 2 is cut at its first '-' and every row from 1 down
        /// whose name starts with that prefix is removed. For example, "DCX1-A" removes every row
        /// whose name starts with "DCX1". Other rows are removed alone. The DCX name must contain
        /// '-'; otherwise Substring is given length -1 and throws.
        /// </summary>
        private void RemovePIDFromGrid(int row)
        {
            // If removing complex DCX row, remove all DCX rows (all PIDs)
            if (gridPeriphs.Rows[row][4].ToString() == "DCX")
            {
                // Get name of current DCX
                String name = gridPeriphs.Rows[row][2].ToString();
                // Truncate from "-?"
                name = name.Substring(0, name.IndexOf('-'));
                // Scan grid in reverse, deleting matches
                for (int idx = gridPeriphs.Rows.Count - 1; idx > 0; idx--)
                {
                    // Scanning in reverse keeps the indices of the rows not yet checked valid as
                    // matches are removed.
                    if (gridPeriphs.Rows[idx][2].ToString().StartsWith(name))
                        gridPeriphs.Rows.Remove(idx);
                }
            }
            else
                gridPeriphs.Rows.Remove(row);
        }

        private void butRemove_Click(object sender, EventArgs e)
        {
            // Same rules as the Delete key: no change while the grid is read-only or while
            // sampling is running, and only when a row is current.
            if (!gridPeriphs.AllowEditing)
                return;

            if (MainMenu.Sampling())
            {
                MessageBox.Show("Setup cannot be changed while the system is running.\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (gridPeriphs.Row >= 0)
            {
                m_ConfigChanged = true;
                m_PeriphConfigChanged = true;
                RemovePIDFromGrid(gridPeriphs.Row);
                ValidateWritePeriphConfig();
                FillFPPeriphs();
                UpdatePidCount();
                DrawForm();
            }
        }

        private void tabControl1_Selected(object sender, TabControlEventArgs e)
        {
            // Switching tabs refreshes the survey duration estimate and redraws, since settings on
            // other tabs may have changed it.
            UpdateSurveyDuration();
            DrawForm();
        }

        private void chkTHD_CheckedChanged(object sender, EventArgs e)
        {
            // The rate box and its unit button are usable only while THD logging is checked. The
            // survey duration is recomputed because logging THD changes it.
            edTHDLogRate.Enabled = butTHD_MS.Enabled = chkTHD.Checked;
            m_ConfigChanged = true;
            if (chkTHD.Checked)
                m_SysConfigNew.enablethd = 1;
            else
                m_SysConfigNew.enablethd = 0;
            UpdateSurveyDuration();
        }


        private void edTHDLogRate_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                val = Convert.ToInt32(edTHDLogRate.Text);
                // Minutes are stored as seconds, so 5 with Mins gives 300, which is inside the 10
                // to 1800 range.
                if (butTHD_MS.Text != "Secs")
                    val *= 60;
                ValidateTHDLogRate(val);
                m_ConfigChanged = true;
                m_SysConfigNew.thdlograte = val;
                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        bool ValidateTHDLogRate(int val)
        {
            // With THD logging off, any rate is accepted.
            if (!chkTHD.Checked)                    // Unchecked?  Doesn't count
                return (true);
            if (val < 10 || val > 1800)              // 10 to 1800 seconds (30 minutes)
            {
                MessageBox.Show(THDLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }

        private void butTHD_MS_Click(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            // Same rescaling as the AC frequency unit button, with the survey duration recomputed
            // afterwards.
            int val = m_SysConfigNew.thdlograte;
            if (butTHD_MS.Text == "Secs")
            {
                butTHD_MS.Text = "Mins";
                val *= 60;
            }
            else
            {
                butTHD_MS.Text = "Secs";
                val /= 60;
            }
            m_SysConfigNew.thdlograte = val;
            ValidateTHDLogRate(m_SysConfigNew.thdlograte);
            UpdateSurveyDuration();
        }

        bool ValidateSymmCompLogRate(int val)
        {
            // With symmetrical component logging off, any rate is accepted. Otherwise the range is
            // 1 to 1800 seconds.
            if (!chkSymmComp.Checked)               // Unchecked?  Doesn't count.
                return (true);
            if (val < 1 || val > 1800)              // 1 second to 30 minutes
            {
                MessageBox.Show(SYMMCOMPLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return (false);
            }
            return (true);
        }


        private void chkSymmComp_CheckedChanged(object sender, EventArgs e)
        {
            edSymmCompLogRate.Enabled = butSymmComp_MS.Enabled = chkSymmComp.Checked;
            // The channel and sequence combos are enabled only for configuration version 39 or
            // later. On older versions their state is left as it was.
            if(m_SysConfigNew.ver >= 39)
                cmbSymmChans.Enabled = cmbSymmSeq.Enabled = chkSymmComp.Checked;
            m_ConfigChanged = true;
            if (chkSymmComp.Checked)
                m_SysConfigNew.enablesymcomp = 1;
            else
                m_SysConfigNew.enablesymcomp = 0;
            UpdateSurveyDuration();
        }

        private void edSymmCompLogRate_Leave(object sender, EventArgs e)
        {
            int val;
            try
            {
                val = Convert.ToInt32(edSymmCompLogRate.Text);
                // Entries in minutes are stored as seconds, so 2 with Mins gives 120.
                if (butSymmComp_MS.Text != "Secs")
                    val *= 60;
                ValidateSymmCompLogRate(val);
                m_ConfigChanged = true;
                m_SysConfigNew.symcomplograte = val;
                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        private void butSymmComp_MS_Click(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            // Rescales the stored rate by 60 in the direction of the new unit, with integer
            // truncation when dividing, then rechecks and updates the survey duration.
            int val = m_SysConfigNew.symcomplograte;
            if (butSymmComp_MS.Text == "Secs")
            {
                butSymmComp_MS.Text = "Mins";
                val *= 60;
            }
            else
            {
                butSymmComp_MS.Text = "Secs";
                val /= 60;
            }
            m_SysConfigNew.symcomplograte = val;
            ValidateSymmCompLogRate(m_SysConfigNew.symcomplograte);
            UpdateSurveyDuration();
        }

        private void cmbSymmChans_SelectedIndexChanged(object sender, EventArgs e)
        {
            var oldValue = m_SysConfigNew.symmcompmode;

            // "P-G" maps to mode 0. Any other text maps to 1.
            m_SysConfigNew.symmcompmode = (cmbSymmChans.Text == "P-G" ? 0 : 1);

            if (oldValue != m_SysConfigNew.symmcompmode)
                m_ConfigChanged = true;
        }

        private void cmbSymmSeq_SelectedIndexChanged(object sender, EventArgs e)
        {
            var oldValue = m_SysConfigNew.symmcompseq;

            // "ABC" maps to sequence 0. Any other text maps to 1.
            m_SysConfigNew.symmcompseq = (cmbSymmSeq.Text == "ABC" ? 0 : 1);

            if (oldValue != m_SysConfigNew.symmcompseq)
                m_ConfigChanged = true;
        }
    }
}
