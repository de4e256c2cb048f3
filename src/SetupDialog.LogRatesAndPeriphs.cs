/*
 * Event handlers and helpers for the setup dialog's logging-rate fields and its peripheral (probe)
 * list, all working on the pending configuration m_SysConfigNew. Each edit box's Leave handler
 * parses its text, converts minutes to seconds when the unit button does not read "Secs", runs the
 * matching Validate method, sets m_ConfigChanged and calls UpdateSurveyDuration so the duration
 * estimate follows the new rates. The Read helpers each open their own monitor connection, send
 * one command through G3Commands, disconnect and show any error; butReadPeriphs_Click uses them to
 * fill m_PeriphReadings before FillPeriphs redraws the grid. Site deletion and the storage-used
 * display share a Retry/Cancel reconnect pattern, and butDeleteSite_Click runs DeleteSite, then
 * UpdateLogsFree, then UpdateSiteList, in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using C1.Win.C1Chart;
using CodeProject.Dialog;

namespace AlveLix
{
    public partial class SetupDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Parses the neutral current limit when the box loses focus and stores it in the pending
        /// configuration, refreshing the survey duration whether or not parsing worked.
        /// </summary>
        private void edNCurrLimit_Leave(object sender, System.EventArgs e)
        {
            // Convert.ToInt32 throws on empty or non-numeric text (for example "abc" or "12.5");
            // only that exception reaches the catch block and its range message.
            try
            {
                var val = Convert.ToInt32(edNCurrLimit.Text);
                ValidateCurrLimit(val);

                m_ConfigChanged = true;
                m_SysConfigNew.neutriglimit = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + CURR_LIMIT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Returns focus to the box so the user can correct the value before moving on.
                edNCurrLimit.Focus();
            }

            UpdateSurveyDuration();
        }

        /// <summary>
        /// Accepts 1 to 1800 seconds, which is 30 minutes at most; shows the range message and
        /// returns false for anything outside it.
        /// </summary>
        private bool ValidateRMSVILogRate(int val)
        {
            if (val < 1 || val > 1800)
            {
                MessageBox.Show(RMSVILOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stores one rate for both RMS voltage and RMS current logging, since both fields receive
        /// the same value.
        /// </summary>
        private void edRMSLogRate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                var val = Convert.ToInt32(edRMSLogRate.Text);
                // Any unit text other than "Secs" is taken as minutes, so an entry of 2 becomes
                // 120 seconds before validation.
                if (butRMSVI_MS.Text != "Secs")
                    val *= 60;

                ValidateRMSVILogRate(val);

                m_ConfigChanged = true;
                // Voltage and current log rates are always kept equal by this handler.
                m_SysConfigNew.rmsvlograte = val;
                m_SysConfigNew.rmsclograte = val;

                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Same 1 to 1800 second window as the RMS rate, with its own range message.
        /// </summary>
        private bool ValidateACFreqLogRate(int val)
        {
            if (val < 1 || val > 1800)
            {
                MessageBox.Show(ACFREQLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the AC frequency log rate, scaling minutes to seconds, and stores it as
        /// acfreqlograte.
        /// </summary>
        private void edACFreqLogRate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                var val = Convert.ToInt32(edACFreqLogRate.Text);
                if (butACFreq_MS.Text != "Secs")
                    val *= 60;

                ValidateACFreqLogRate(val);

                m_ConfigChanged = true;
                m_SysConfigNew.acfreqlograte = val;

                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// The allowed range depends on the monitor's config version. Below version 42 the value is
        /// checked in whole minutes: 300 seconds gives 5, inside 1 to 30, while integer division
        /// turns 90 seconds into 1 and 59 seconds into 0, which fails. From version 42 on the check
        /// is 4 to 1800 seconds, so 2 seconds fails but 4 passes.
        /// </summary>
        private bool ValidatePeriphLogRate(int val)
        {
            if (m_SysConfig.ver < 42)
            {
                var val2 = val / 60;
                if (val2 < 1 || val2 > 30)
                {
                    MessageBox.Show(PERIPHLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            else
            {
                if (val < 4 || val > 1800)
                {
                    MessageBox.Show(PERIPHLOGRATE2_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Stores the peripheral log rate twice: the number as typed, and the same rate in seconds.
        /// When wireless is enabled it also writes the configuration at once and warns that probes
        /// must be power-cycled.
        /// </summary>
        private void edPeriphLogRate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edPeriphLogRate.Text);
                bool secs = (butPeriph_MS.Text == "Secs");
              
                // Saved before any unit scaling, so temphumlograte holds the raw entry in
                // whichever unit the button shows.
                m_SysConfigNew.temphumlograte = val;

                if (!secs)
                    val *= 60;

                // Entering 5 with the button in minutes gives temphumlograte 5 and
                // temphumlogratesecs 300.
                m_SysConfigNew.temphumlogratesecs = val;

                m_ConfigChanged = true;
                UpdateSurveyDuration();

                if (m_SysConfigNew.enablewireless > 0)
                {
                    // Written immediately instead of waiting for the dialog to close, so the new
                    // rate reaches the monitor before the probes are power-cycled.
                    ValidateWriteSysConfig();
                    MessageBox.Show("Any changes to the Peripheral Log Rate require\neach of the wireless probes to be power-cycled.", "Warning",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + PERIPHLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edPeriphLogRate.Focus();
            }
        }

        /// <summary>
        /// The rate box and its unit button are enabled only while harmonics logging is on; the
        /// checkbox state maps to enableharms 1 or 0.
        /// </summary>
        private void chkHarms_CheckedChanged(object sender, System.EventArgs e)
        {
            edHarmsLogRate.Enabled = butHARMS_MS.Enabled = chkHarms.Checked;

            m_ConfigChanged = true;
            if (chkHarms.Checked)
                m_SysConfigNew.enableharms = 1;
            else
                m_SysConfigNew.enableharms = 0;

            UpdateSurveyDuration();
        }

        /// <summary>
        /// Skips the range check entirely while power logging is unchecked, so a disabled field
        /// never raises a message.
        /// </summary>
        private bool ValidatePowerLogRate(int val)
        {
            if (!chkPower.Checked)
                return true;

            if (val < 1 || val > 1800)
            {
                MessageBox.Show(POWERLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the power log rate, converts minutes to seconds and stores it as powerlograte.
        /// </summary>
        private void edPowerLogRate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                var val = Convert.ToInt32(edPowerLogRate.Text);
                if (butPOWER_MS.Text != "Secs")
                    val *= 60;

                ValidatePowerLogRate(val);

                m_ConfigChanged = true;
                m_SysConfigNew.powerlograte = val;

                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Ties the power rate box and unit button to the checkbox and records enablepower as 1 or
        /// 0.
        /// </summary>
        private void chkPower_CheckedChanged(object sender, System.EventArgs e)
        {
            edPowerLogRate.Enabled = butPOWER_MS.Enabled = chkPower.Checked;

            m_ConfigChanged = true;
            if (chkPower.Checked)
                m_SysConfigNew.enablepower = 1;
            else
                m_SysConfigNew.enablepower = 0;

            UpdateSurveyDuration();
        }

        /// <summary>
        /// Harmonics use a higher floor than the other rates: 10 to 1800 seconds, and no check at
        /// all while the checkbox is cleared.
        /// </summary>
        private bool ValidateHarmsLogRate(int val)
        {
            if (!chkHarms.Checked)
                return true;

            if (val < 10 || val > 1800)
            {
                MessageBox.Show(HARMSLOGRATE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses the harmonics log rate, scaling minutes to seconds, and stores it as harmlograte.
        /// </summary>
        private void edHarmsLogRate_Leave(object sender, System.EventArgs e)
        {

            try
            {
                var val = Convert.ToInt32(edHarmsLogRate.Text);
                if (butHARMS_MS.Text != "Secs")
                    val *= 60;

                ValidateHarmsLogRate(val);

                m_ConfigChanged = true;
                m_SysConfigNew.harmlograte = val;

                UpdateSurveyDuration();
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Accepts only exactly 50 or 60 Hz. Text such as "50.0" converts to 50 and is kept; "55"
        /// shows the message and returns before m_ConfigChanged or acfreq are touched.
        /// </summary>
        private void cmbACFrequency_Leave(object sender, System.EventArgs e)
        {
            string msg = "Invalid AC Frequency. Must be 60 or 50 Hertz.";

            try
            {
                // Convert.ToSingle throws on non-numeric text, which sends control to the same
                // message in the catch block.
                float val = Convert.ToSingle(cmbACFrequency.Text);
                if (val != 50 && val != 60)
                {
                    MessageBox.Show(msg, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                m_ConfigChanged = true;
                m_SysConfigNew.acfreq = val;
            }
            catch
            {
                MessageBox.Show(msg, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Returns false as soon as any configured peripheral already has this pid, true when the
        /// id is not in m_PeriphConfig; an empty list gives true.
        /// </summary>
        private bool ValidPeriphID(uint pid, int pchan)
        {
            for (int i = 0; i < m_PeriphConfig.Count; i++)
            {
                if (m_PeriphConfig[i].pid == pid)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Checks a typed peripheral serial number before it is added. On success pid holds the
        /// parsed value; each failure shows its own message and returns false.
        /// </summary>
        private bool ValidPidNum(string val, ref UInt32 pid)
        {
            // Blank or whitespace-only input is rejected before conversion, and pid is reset to 0.
            if (val.Trim() == "")
            {
                pid = 0;
                MessageBox.Show("Not a valid Peripheral serial number.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            try
            {
                // Convert.ToUInt32 throws on text or negative numbers, which land in the catch
                // below; 0 is rejected explicitly just after.
                pid = Convert.ToUInt32(val);
                if (pid == 0)
                {
                    MessageBox.Show("Not a valid Peripheral serial number.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // Serials 50000 to 50999 form the DCX probe range; monitors below config version
                // 42 refuse them.
                if (pid >= 50000 && pid < 51000 && m_SysConfig.ver < 42)
                {
                    MessageBox.Show("The monitor software does not support this DCX probe.\r\nPlease contact Jalrono Monitoring Services for support.", "DCX Probe Not Supported.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return false;
                }

                // The EPA1500 system type adds two limits: the grid row count may not exceed 10,
                // and DCX probes are refused outright.
                if (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
                {
                    if (gridPeriphs.Rows.Count > 10)
                    {
                        MessageBox.Show("The EPA1500 monitor only supports a maximum of 10 probes.", "Max 10 probes", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    if (pid >= 50000 && pid < 51000)
                    {
                        MessageBox.Show("The EPA1500 monitor does not support DCX probes..", "No DCX", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                }

                // Starts at row 1 and compares against column 2 of every row to refuse duplicates
                // already in the grid.
                for (int i = 1; i < gridPeriphs.Rows.Count; i++)
                {
                    if (gridPeriphs.Rows[i][2] != null && gridPeriphs.Rows[i][2].ToString() != "")
                    {
                        string pstr = gridPeriphs.Rows[i][2].ToString();
                        // A grid entry such as "1234-2" is cut to "1234" before comparing, so only
                        // the part before the first hyphen counts as the serial.
                        if(pstr.Contains('-'))
                            pstr = pstr.Substring(0, pstr.IndexOf('-'));

                        // If that prefix is not a valid unsigned number, Convert throws and the
                        // user sees the general invalid-serial message.
                        if (pid == Convert.ToUInt32(pstr))
                        {
                            MessageBox.Show("Peripheral " + val + " is already in the list.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return false;
                        }
                    }
                }
            }
            catch
            {
                MessageBox.Show("Not a valid Peripheral serial number.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Applies a wireless on/off change straight away: both the live and pending configs get
        /// the same value and the live config is written to the monitor.
        /// </summary>
        private void chkEnableWireless_Click(object sender, System.EventArgs e)
        {
            if (chkEnableWireless.Checked)
            {
                int enableWireless = 0;
                // Wireless mode 1 is used on EPA1500 systems and mode 2 on all other system types;
                // 0 means off.
                if (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
                    enableWireless = 1;
                else
                    enableWireless = 2;

                m_SysConfig.enablewireless = m_SysConfigNew.enablewireless = enableWireless;
            }
            else
            {
                m_SysConfig.enablewireless = m_SysConfigNew.enablewireless = 0;
            }
            m_ConfigChanged = true;
            
            // Clears the wired temperature/humidity reading shown in the dialog.
            txtWiredTempHum.Text = "";
            // If the system ID check fails the pending changes are marked as not changed and the
            // dialog closes without writing anything.
            if (!VerifySystemID())
            {
                m_ConfigChanged = false;
                this.Close();
                return;
            }

            MainMenu.WriteSysConfig(m_SysConfig);
            // Refreshes the peripheral count and redraws the form, since the set of visible
            // controls depends on the wireless setting.
            UpdatePidCount();

            this.DrawForm();
        }

        /// <summary>
        /// Asks the monitor for the type code of probe pid. Each call opens a new connection and
        /// disconnects before reporting any command error, so a failed command never leaves a
        /// connection open.
        /// </summary>
        private bool ReadPType(uint pid, ref int ptype)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.ReadPType(g3Client, pid, ref ptype);
            MainMenu.Disconnect(ref g3Client);
            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads temperature, humidity and a status value for one probe over its own short-lived
        /// connection; callers treat a negative stat as no valid reading.
        /// </summary>
        private bool ReadTempHum(uint pid, ref float temp, ref float hum, ref int stat)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.ReadTempHum(g3Client, pid, ref temp, ref hum, ref stat);
            MainMenu.Disconnect(ref g3Client);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads a dust value for one probe. The errFlag output is received but not passed back to
        /// the caller.
        /// </summary>
        private bool ReadDust(uint pid, ref int duval)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.ReadDust(g3Client, pid, ref duval, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Reads an air pressure value; callers check it for NaN and float.MaxValue before
        /// displaying.
        /// </summary>
        private bool ReadAirP(uint pid, ref float airpval)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.ReadAirP(g3Client, pid, ref airpval, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Reads a single DC voltage value for one probe through the ReadDCV command.
        /// </summary>
        private bool ReadDCV(uint pid, ref float dcvval)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.ReadDCV(g3Client, pid, ref dcvval, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Fetches the cached DCW values into dcwvals; the caller supplies a 6-element array.
        /// </summary>
        private bool ReadDCW(uint pid, ref float[] dcwvals)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.GetDCWCache(g3Client, pid, ref dcwvals, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Fetches the cached high-temperature value for one probe.
        /// </summary>
        private bool ReadHighTemp(uint pid, ref float htemp)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.GetHighTempCache(g3Client, pid, ref htemp, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Fetches the cached DC current value for one probe; only used when the config version is
        /// 42 or later.
        /// </summary>
        private bool ReadDCAmps(uint pid, ref float dca)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            int errFlag = 0;
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.GetDCAmpsCache(g3Client, pid, ref dca, ref errFlag);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Fetches the cached values of a 10-channel DC voltage probe plus one extra element that
        /// callers read as battery voltage, and returns the command's status through stat.
        /// </summary>
        private bool ReadDCV10(uint pid, ref float[] dcvvals, ref int stat)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            G3Commands errHandle = new G3Commands();
            var ret = errHandle.GetDCVXCache(g3Client, pid, ref dcvvals, ref stat);

            if (ret != G3Commands.ReturnCodes.CR_SUCCESS)
            {
                MainMenu.Disconnect(ref g3Client);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }

        /// <summary>
        /// Reads free and total storage from the monitor, retrying on failure until the user
        /// cancels, then shows the used percentage and refreshes the survey duration. Returns false
        /// only when the user cancels.
        /// </summary>
        private bool UpdateLogsFree()
        {
            // Called from a worker thread, the method re-runs itself on the UI thread through
            // Invoke; the marshalled call's result is discarded and this path returns true.
            if (this.txtPercFull.InvokeRequired)
            {
                UpdateLogsFreeCallback d = UpdateLogsFree;
                this.Invoke(d, new object[] { });
            }
            else
            {
                while (true)
                {
                    // retry marks a failed attempt in this pass so the command step is skipped
                    // after a failed connect.
                    bool retry = false;

                    G3Client g3Client = new G3Client();
                    if (MainMenu.Connect(ref g3Client) < 0)
                    {
                        retry = true;
                        if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                            return false;
                    }

                    if (!retry)
                    {
                        G3Commands errHandle = new G3Commands();
                        // GetBytesFree fills m_BytesFree and m_TotalBytes directly; the connection
                        // is closed before the result is checked.
                        var ret = errHandle.GetBytesFree(g3Client, ref m_BytesFree, ref m_TotalBytes);

                        MainMenu.Disconnect(ref g3Client);
                        if (ret == G3Commands.ReturnCodes.CR_SUCCESS)
                            break;

                        retry = true;
                        if (MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                            return false;
                    }
                }

                try
                {
                    // Percentage is used / (used + free) × 100 with one decimal: 300 used and 700
                    // free gives "Used: 30.0%". A used count of 0 or less shows "Used: 0%" without
                    // dividing.
                    if (m_BytesUsed > 0)
                    {
                        this.txtPercFull.Text = "Used: " + (((double)((double)m_BytesUsed / (double)(m_BytesUsed + m_BytesFree)) * 100.0d).ToString("0.0") + "%");
                    }
                    else
                    {
                        this.txtPercFull.Text = "Used: 0%";
                    }
                }
                catch (Exception exception)
                {
                    // Any formatting exception is only written to the console, and the survey
                    // duration is still updated.
                    Console.WriteLine((object)exception);
                }

                UpdateSurveyDuration();
            }

            return true;
        }

        /// <summary>
        /// Polls every configured wireless probe and rebuilds m_PeriphReadings, one PeriphReading
        /// per polled probe in config order, then redraws the peripheral grid. Does nothing while
        /// wireless is off.
        /// </summary>
        private void butReadPeriphs_Click(object sender, EventArgs e)
        {
            if (m_SysConfig.enablewireless == 0)
                return;

            // Pending peripheral edits are written first; if that write reports 0 or less, no
            // probes are read.
            if (m_PeriphConfigChanged && ValidateWritePeriphConfig() <= 0)
            {
                return;
            }

            System.Windows.Forms.Cursor tempCursor = this.Cursor;
            // The wait cursor is restored after the loop; the saved cursor is put back at the end.
            this.Cursor = Cursors.WaitCursor;

            m_PeriphReadings.Clear();

            // Read each periph

            for (int i = 0; i < m_PeriphConfig.Count; i++)
            {
                UInt32 pid = m_PeriphConfig[i].pid;
                // Empty slots (pid 0) produce no reading, but polling stops early if the GUI
                // connection has dropped.
                if (pid == 0)
                {
                    if (!MainForm.GUIConnected())
                        break;
                    continue;
                }

                PeriphReading pr = new PeriphReading();

                // Probes in the DCX serial range 50000 to 50999 are always treated as type 8,
                // whatever type was stored.
                if (pid >= 50000 && pid <= 50999)
                {
                    m_PeriphConfig[i].ptype = 8;
                }

                int ptype = m_PeriphConfig[i].ptype;
                // A stored type of 0 triggers a ReadPType query; if that query fails ptype stays 0
                // and the reading below is a single empty string.
                if (ptype == 0) // We never sent a TYPE command to this probe, read it now
                    ReadPType(pid, ref ptype);

                m_PeriphConfig[i].ptype = ptype;
                pr.ptype = ptype;
                // Only the first 10 peripherals also have a slot in the pending system config's
                // pconfig array.
                if(i < 10)
                    m_SysConfigNew.pconfig[i].ptype = ptype;

                pr.vals = new List<string>();
                string temp = "";
                float tempval, humval;
                int ret;
                float airpval, dcvval;
                float[] dcvvals;
                float htemp;
                // Each type yields its own value strings: 2 temperature/humidity, 3 dust, 4 air
                // pressure, 5 one DC voltage, 9 two DCW values, 6 high temperature, 7 DC amps, 8
                // ten voltages plus battery. A type without a case here leaves vals empty.
                switch (ptype)
                {
                    case 0:
                        pr.vals.Add("");
                        break;
                    case 2:
                        tempval = 0; humval = 0; ret=0;

                        // A failed read adds no entry at all for this probe, while a negative
                        // status adds an empty string.
                        if ( ReadTempHum(pid, ref tempval, ref humval, ref ret))
                        {
                            if (ret < 0)
                            {
                                pr.vals.Add("");
                            }
                            else
                            {
                                // Any temperature mode other than index 0 applies the
                                // Fahrenheit-to-Celsius formula: 212 becomes (212 - 32) × 5/9 =
                                // 100.0.
                                if (cmbTempMode.SelectedIndex != 0)
                                    tempval = (tempval - 32f) * (5f / 9f);

                                pr.vals.Add(tempval.ToString("0.0") + "/" + humval.ToString("0.0"));
                            }
                        }
                        break;
                    case 3:
                        int duval = 0;
                        if (ReadDust(pid, ref duval))
                            temp = duval.ToString();
                        pr.vals.Add(temp);
                     break;
                    case 4:
                        airpval = 0;
                        if (ReadAirP(pid, ref airpval))
                        {
                            // NaN and float.MaxValue both mean no usable value, so temp stays ""
                            // and an empty cell is added.
                            if( !float.IsNaN(airpval) &&  airpval != float.MaxValue)
                                temp = airpval.ToString("0.0");
                        }
                        pr.vals.Add(temp);
                        break;
                    case 5:
                        dcvval = 0;
                        pr.vals = new List<string>();
                        if (ReadDCV(pid, ref dcvval))
                        {
                            if (!float.IsNaN(dcvval) && dcvval != float.MaxValue)
                                temp = dcvval.ToString("0.000");
                        }
                        pr.vals.Add(temp);
                        break;
                    case 9:
                        dcvvals = new float[6];
                        pr.vals = new List<string>();
                        if (ReadDCW(pid, ref dcvvals))
                        {
                            // Validity is judged on element 0, while the displayed text is
                            // elements 1 and 3 joined by "/", each rounded to whole numbers.
                            if (!float.IsNaN(dcvvals[0]) && dcvvals[0] != float.MaxValue)
                                temp = dcvvals[1].ToString("0") + "/" + dcvvals[3].ToString("0");
                        }
                        pr.vals.Add(temp);
                        break;
                    case 6:
                        htemp = 0;
                        if (ReadHighTemp(pid, ref htemp))
                        {
                            if (!float.IsNaN(htemp) && htemp != float.MaxValue)
                            {
                                if (cmbTempMode.SelectedIndex != 0)
                                    htemp = (htemp - 32f) * (5f / 9f);
                                
                                temp = htemp.ToString("0.0");
                            }
                        }
                        pr.vals.Add(temp);
                        break;
                    case 7:
                        float dca = 0;
                        // DC current reading needs config version 42 or later; older monitors show
                        // "N/A".
                        if (m_SysConfig.ver >= 42)
                        {
                            if (ReadDCAmps(pid, ref dca))
                            {
                                if (!float.IsNaN(dca) && dca != float.MaxValue)
                                    temp = dca.ToString("0.0");
                            }
                        }
                        else
                        {
                            temp = "N/A";
                        }
                        pr.vals.Add(temp);
                        break;
                    case 8:
                        // Eleven slots: indexes 0 to 9 are channel voltages shown to three
                        // decimals and index 10 is converted to a battery percentage.
                        dcvvals = new float[10 + 1];
                        ret = 0;
                        if (ReadDCV10(pid, ref dcvvals, ref ret))
                        {
                            for (int j = 0; j < (10 + 1); j++)
                            {
                                temp = "";
                                if (j < 10)
                                {
                                    // A negative status blanks every channel, as do NaN and
                                    // float.MaxValue per value.
                                    if (!float.IsNaN(dcvvals[j]) && dcvvals[j] != float.MaxValue && ret >= 0)
                                        temp = dcvvals[j].ToString("0.000");
                                }
                                else
                                {
                                    if (!float.IsNaN(dcvvals[j]) && dcvvals[j] != float.MaxValue && ret >= 0)
                                    {
                                        // Battery voltage is clamped to 100% above
                                        // BAT_VOLTS_100PERC and 0% below BAT_VOLTS_ZEROPERC; in
                                        // between it scales linearly, so a voltage three quarters
                                        // of the way from the zero level to the full level shows
                                        // "75%".
                                        if (dcvvals[j] > BAT_VOLTS_100PERC)
                                            temp = "100%";
                                        else if (dcvvals[j] < BAT_VOLTS_ZEROPERC)
                                            temp = "0%";
                                        else
                                        {
                                            float bperc = BAT_VOLTS_100PERC - BAT_VOLTS_ZEROPERC;
                                            temp = (((dcvvals[j] - BAT_VOLTS_ZEROPERC) / bperc) * 100).ToString("0") + "%";
                                        }
                                    }
                                }
                                pr.vals.Add(temp);
                            }
                        }
                        else
                        {
                            // A failed read still adds 11 empty strings so the row keeps one cell
                            // per channel plus battery.
                            for (int j = 0; j < (10 + 1); j++)
                            {
                                pr.vals.Add("");
                            }
                        }
                        break;
                }
                m_PeriphReadings.Add(pr);

                // Checked after every probe so a lost connection stops further polling while
                // keeping the readings gathered so far.
                if (!MainForm.GUIConnected())
                    break;
            }

            this.Cursor = tempCursor;
            // Both changed flags are set after polling, since detected probe types were written
            // into m_PeriphConfig and m_SysConfigNew.
            m_PeriphConfigChanged = true;
            m_ConfigChanged = true;

            FillPeriphs();
        }

        /// <summary>
        /// Reads the wired temperature/humidity sensor, addressed as peripheral 1, and shows
        /// "temp/hum" in the text box, "ERROR" on a failed read or an empty string on a negative
        /// status.
        /// </summary>
        private void butReadTempHum_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Cursor tempCursor = this.Cursor;
            this.Cursor = Cursors.WaitCursor;

            float temp = 0, hum = 0;
            int ret = 0;
            if (!ReadTempHum(1u, ref temp, ref hum, ref ret))
            {
                m_TempHum = "ERROR";
            }
            else
            {
                if (ret < 0)
                {
                    m_TempHum = "";
                }
                else
                {
                    // Same conversion as the wireless probes: a reading of 68 becomes 20.0 when
                    // the mode is not index 0.
                    if (cmbTempMode.SelectedIndex != 0)
                        temp = (temp - 32f) * (5f / 9f);

                    m_TempHum = temp.ToString("0.0") + "/" + hum.ToString("0.0");
                }
            }

            this.Cursor = tempCursor;
            txtWiredTempHum.Text = m_TempHum;
        }

        private void butNewSite_Click(object sender, EventArgs e)
        {
            NewSite(false);
        }

        /// <summary>
        /// Case-insensitive lookup in the shared site list; NUL characters are removed from stored
        /// names before comparing. On a match siteid is replaced by the stored entry as it stands,
        /// so "site01" can come back as "Site01" with any trailing NULs still present. Returns
        /// false when the list is null.
        /// </summary>
        public static bool SiteExists(ref string siteid)
        {
            if (m_SiteList == null)
                return false;

            for (int i = 0; i < m_SiteList.Length; i++)
            {
                if (m_SiteList[i].ToLower().Replace("\0", "") == siteid.ToLower())
                {
                    siteid = m_SiteList[i];
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Deletes a site on the monitor, repeating the command until the monitor reports it done.
        /// Returns 0 on completion and -1 whenever the user picks Cancel on a connection or command
        /// error.
        /// </summary>
        private int DeleteSite(string siteid)
        {
            G3Client g3Client;
            G3Commands errHandle;
            int ret;
            bool retry;

            do
            {
                retry = false;
                // Clears the shared failure flag before each connection attempt.
                m_Failed = false;
                ret = 0;

                //get a client
                g3Client = new G3Client();
                if (MainMenu.Connect(ref g3Client) < 0)
                {
                    retry = true;
                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                        return -1;
                }
            } while (retry);

            errHandle = new G3Commands();
            while (true)
            {
                //and make the call
                if (errHandle.DeleteSite(g3Client, siteid, ref ret) != G3Commands.ReturnCodes.CR_SUCCESS)
                {
                    MainMenu.Disconnect(ref g3Client);

                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                        return -1;
                    while (MainMenu.Connect(ref g3Client) < 0)
                    {
                        if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Cancel)
                            return -1;
                    }
                    continue;
                }

                // ret is 1 once deletion has finished; any other value means the command must be
                // sent again.
                if (ret == 1)
                    break;

                // Waits G6_MAX_OFFSET_DIFF milliseconds between polls on the same open connection.
                System.Threading.Thread.Sleep(SetupDialog.G6_MAX_OFFSET_DIFF);
            }

            MainMenu.Disconnect(ref g3Client);

            return 0;
        }

        /// <summary>
        /// Deletes the site selected in the list after the user confirms, then refreshes storage
        /// figures and the site list.
        /// </summary>
        private void butDeleteSite_Click(object sender, System.EventArgs e)
        {
            if (c1List1.SelectedIndex < 0)
            {
                CodeProject.Dialog.MsgBox.Show("Select a site to be deleted from the listbox.");
                return;
            }

            // The site ID is taken from the first column's text for the selected row.
            string siteid = c1List1.Columns[0].Text;

            if (MessageBox.Show("Delete Site: " + siteid, "Delete Site", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            if (DeleteSite(siteid) < 0)
            {
                return;
            }

            // The site list is reloaded only if the storage read succeeded; the completion message
            // appears either way once DeleteSite has returned 0.
            if (UpdateLogsFree())
            {
                this.UpdateSiteList();
            }

            MessageBox.Show("Delete Site Complete.", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

    }
}
