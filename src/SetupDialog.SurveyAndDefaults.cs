/*
 * Keeps the dialog's edited copy of the device configuration, m_SysConfigNew, in step with its
 * controls, and estimates how long a survey can run on the free storage. Most handlers parse or
 * read a control, store the value, set m_ConfigChanged, and call UpdateSurveyDuration when that
 * value is one of its inputs. Other handlers redraw the form or write peripheral or system
 * settings through helpers in the rest of the class. The file also saves and loads setup files,
 * adds peripheral IDs to the grid, and fills in default network, wireless and alarm settings.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Renci.SshNet;

namespace AlveLix
{
    public partial class SetupDialog : System.Windows.Forms.Form
    {
        #region Core Logic

        #region Survey Duration

        /// <summary>
        /// Builds the survey estimate in three steps: bytes logged per hour from the enabled logs,
        /// hours until 80% of m_BytesFree is used, and the same reduced by space reserved for
        /// transient waveforms. Both results go into one string that is shown in two text boxes.
        /// Handlers call it after changing any field it reads, so the text stays current.
        /// </summary>
        private void UpdateSurveyDuration()
        {
            // Despite its name, spanSecs adds up bytes per hour. Each term is (records per hour)
            // times (bytes per record), where records per hour is 3600 divided by a log interval
            // in seconds. For example, with rmsvlograte = 60 the two RMS terms give 60 × 160 + 60
            // × 120 = 16800 bytes per hour. All divisions here are float, so a zero rate gives
            // Infinity rather than an exception.
            float spanSecs = 0;

            // AC V, A, F regardless of config
            spanSecs = (3600f / m_SysConfigNew.rmsvlograte) * 16 * 10;
            spanSecs += (3600f / m_SysConfigNew.rmsvlograte) * 20 * 6;
            spanSecs += (3600f / m_SysConfigNew.acfreqlograte) * 16 * 3;

            // Interval used by the wired term and by each peripheral in the newer-firmware branch.
            // The old-firmware branch uses temphumlograte with a 60 numerator instead.
            float lograte = m_SysConfigNew.temphumlogratesecs;

            // With wireless on, each row of PeriphTable adds its own term. With no rows, no
            // temperature/humidity bytes are counted at all.
            if (m_SysConfigNew.enablewireless > 0)
            {
                // Wireless...
                for (int i = 0; i < PeriphTable.Rows.Count; i++)
                {
                    // Determine the type
                    if (m_SysConfigNew.ver < 42)
                    {
                        // Old firmware, everything looks like T/H...
                        spanSecs += 60f / m_SysConfigNew.temphumlograte * 12;      // 12 bytes per reading T/H
                    }
                    else
                    {
                        // From type, determine samples
                        float samples = 16;     // Default
                        // Column 3 holds the type text and column 1 the ID string, as AddPidToGrid
                        // fills them. Rows that AddPidToGrid adds for IDs outside the DCX range
                        // get an empty type, so they fall to the default of 16.
                        string type = PeriphTable.Rows[i][3].ToString();
                        if (type == "T/H")
                        {
                            samples = 12;
                        }
                        else if (type == "DCX")
                        {
                            // Battery: 8 strings + 3 spares = 124
                            if (PeriphTable.Rows[i][1].ToString().EndsWith("-01"))
                            {
                                // Of the 11 DCX rows AddPidToGrid adds per device, only the "-01"
                                // row adds bytes. That one row carries the 124 samples for the
                                // whole device, and the other ten add nothing.
                                samples = 124;      // Assume bat string only
                            }
                            else
                            {
                                // We'll assume the same sample level for each entry in the string
                                samples = 0;
                            }
                        }
                        // Zero is the marker for DCX rows already counted through their "-01" row.
                        if (samples > 0)
                        {
                            spanSecs += (3600 / lograte) * samples;
                        }
                    }
                }
            }
            else
            {
                // Wired: only one "temp", always full sample set
                spanSecs += (3600 / lograte) * 12;      // 12 bytes per reading T/H
            }

            // If power logging...
            if (m_SysConfigNew.enablepower != 0)
            {
                // Log: KVA, KW, PF
                // Calc: KVAR, KANGLE, alphaxtal, (o/s) cf, rmscrest, vrmssprd, irmssprd
                int num = 4;
                // Firmware version 39 and later logs three more quantities. At 60 s, each record
                // costs 52 bytes × 7 = 364 bytes instead of 52 × 4 = 208.
                if (m_SysConfigNew.ver >= 39)
                {
                    num = 7;    // We get Vector (KVA, Watts, PF) too
                }
                spanSecs += (3600f / m_SysConfigNew.powerlograte) * (26 * 2) * num;
            }

            // if enable harms (firmware 33)
            if (m_SysConfigNew.enableharms != 0)
            {
                int num = 7;
                if (m_SysConfigNew.ver >= 39)
                {
                    num = 9;
                }
                // Each harmonic record is (36 × 2 + 30 + 30) = 132 bytes times 7 or 9 quantities.
                // At a 900 s rate on version 39 or later, that is 4 × 132 × 9 = 4752 bytes per
                // hour.
                spanSecs += (3600f / m_SysConfigNew.harmlograte) * (36 * 2 + 30 + 30) * num;
            }

            // If harms log...
            if (m_SysConfigNew.enablethd != 0)
            {
                int num = 7;
                if (m_SysConfigNew.ver >= 39)
                {
                    num = 9;
                }
                // THD records are 28 bytes per quantity, with 9 quantities from version 39 on.
                spanSecs += (3600f / m_SysConfigNew.thdlograte) * 28 * num;
            }

            // if enable symcomp
            if (m_SysConfigNew.enablesymcomp != 0)
            {
                // Symmetrical-component records add a flat 32 bytes each.
                spanSecs += (3600f / m_SysConfigNew.symcomplograte) * 32;
            }

            // Snapshot size in bytes at the base rate. cmbSnapSPC stores 0 for its "256/128"
            // choice, which keeps this base size.
            float snapshotbytes = 46080;

            // Before firmware 49 the size ignores snapshotspc. From 49 on, 512 doubles it to 92160
            // and 1024 quadruples it to 184320. Any other value keeps 46080.
            if (m_SysConfigNew.ver >= 49)
            {
                if (m_SysConfigNew.snapshotspc == 512)
                {
                    snapshotbytes *= 2;
                }
                else if (m_SysConfigNew.snapshotspc == 1024)
                {
                    snapshotbytes *= 4;
                }
            }

            // if psnapshot - V+I, up to 96 words/cycle
            if (m_SysConfigNew.enablepsnapshot != 0)
            {
                // psnapshottime is in minutes (ValidatePSTime allows 1–60), so 60 divided by it
                // gives snapshots per hour. For example, 15 minutes gives 4 × 46080 = 184320 bytes
                // per hour at the base size.
                spanSecs += (60f / m_SysConfigNew.psnapshottime) * snapshotbytes;       // 46k bytes
            }

            // If PA log enabled...
            if (m_SysConfigNew.enablepa != 0)
            {
                int num = 4;
                if (m_SysConfigNew.ver >= 39)
                {
                    num = 6;
                }
                // Phase angle records are 16 bytes times 4 quantities, or 6 from version 39 on.
                // palograte is held in seconds.
                spanSecs += (3600f / m_SysConfigNew.palograte) * 16 * num;
            }

            // Only 80% of the free bytes count as usable. For example, 100,000,000 free bytes at
            // 200,000 bytes per hour gives 400 hours.
            float numHoursAvail = m_BytesFree * 0.8f / spanSecs;

            // Estimated Max Transients
            float count = 2 * (float)m_SysConfigNew.sagsurgelimit;
            // Each sag/surge and current trigger limit counts twice, while ground and neutral
            // current limits count once. For example, sagsurgelimit 100 with current triggers on
            // at 50 gives count = 300.
            if (m_SysConfigNew.currtrigenable > 0)
            {
                count += 2 * (float)m_SysConfigNew.currtriglimit;
            }
            if (m_SysConfigNew.gcurrtrigenable > 0)
            {
                count += (float)m_SysConfigNew.gcurrlimit;
            }
            if (m_SysConfigNew.neutrigenable > 0)
            {
                count += (float)m_SysConfigNew.neutriglimit;
            }

            // Transient waveform size is 15 cycles × wcspc samples × 4 bytes. With wcspc = 128
            // that is 1920 × 4 = 7680 bytes. With count 200 and swellmaxdur 1, bytesPerDay is
            // 1,536,000, and that amount is taken off the 80% budget before the hours are worked
            // out.
            float wccycles = 15 * (float)m_SysConfigNew.wcspc;
            float transbytes = wccycles * 4;
            float bytesPerDay = count * m_SysConfigNew.swellmaxdur * transbytes;
            float waveformHours = (m_BytesFree * 0.8f - bytesPerDay) / spanSecs;
            // Fraction of the usable space reserved for waveforms. It is shown as a percentage, so
            // 1,536,000 of 80,000,000 displays as "2%".
            float waveformSpace = bytesPerDay / (m_BytesFree * 0.8f);

            // When reserved waveform bytes exceed the usable space, the display is capped at 99%
            // and hours are recomputed with a large fixed waveform cost per hour. This keeps the
            // result positive.
            if (waveformHours < 0)
            {
                waveformSpace = .99f;
                waveformHours = (m_BytesFree * 0.8f) / (spanSecs + transbytes * 60 * 60 * 60);
            }

            string text;
            // Values under 10 hours show one decimal, values under 96 show whole hours, and larger
            // values show whole days. For example, 4.25 gives "4.3 Hours", 50.6 gives "51 Hours"
            // and 150 gives "6 Days".
            if (waveformHours < 96)
            {
                if (waveformHours < 10)
                {
                    text = waveformHours.ToString("0.0") + " Hours";
                }
                else
                {
                    text = waveformHours.ToString("0") + " Hours";
                }
            }
            else
            {
                text = (waveformHours / 24).ToString("0") + " Days";
            }

            text += " - ";

            // That part is for quantities. Now we need an estimate of duration
            if (numHoursAvail < 96)
            {
                // The second half shows the estimate without the waveform reservation, rounded to
                // whole hours below 96 and whole days above.
                text += numHoursAvail.ToString("0") + " Hours";
            }
            else
            {
                text += (numHoursAvail / 24).ToString("0") + " Days";
            }

            text += "\r\nWaveforms: " + waveformSpace.ToString("0%");

            // Both text boxes always receive the same text.
            txtEstDuration.Text = text;
            txtEstDuration2.Text = text;
        }
        #endregion

        #region Device polling
        /// <summary>
        /// The 1–60 minute range check applies only while periodic snapshots are enabled. With the
        /// box unchecked, any integer passes.
        /// </summary>
        private bool ValidatePSTime(int val)
        {
            if (chkEnablePS.Checked)
            {
                if (val < 1 || val > 60)
                {
                    System.Windows.Forms.MessageBox.Show(PSTIME_RANGE, "Invalid Setup Parameter",
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Runs when focus leaves the box. Non-numeric, empty or out-of-int-range text makes
        /// Convert.ToInt32 throw, and the catch shows a message box before psnapshottime or the
        /// estimate is touched.
        /// </summary>
        private void edPSTime_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edPSTime.Text);
                // Validate
                ValidatePSTime(val);
                m_ConfigChanged = true;
                m_SysConfigNew.psnapshottime = val;
                UpdateSurveyDuration();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n",
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// The time box is editable only while snapshots are on. The 1/0 flag decides whether the
        /// snapshot term enters the estimate.
        /// </summary>
        private void chkEnablePS_CheckedChanged(object sender, System.EventArgs e)
        {
            this.edPSTime.Enabled = this.chkEnablePS.Checked;
            this.m_ConfigChanged = true;
            if (chkEnablePS.Checked)
            {
                m_SysConfigNew.enablepsnapshot = 1;
            }
            else
            {
                m_SysConfigNew.enablepsnapshot = 0;
            }
            UpdateSurveyDuration();
        }
        #endregion

        #region Gnd Current / Sag/Surge
        /// <summary>
        /// ppvolttrigenable is not read by UpdateSurveyDuration, so no recompute follows.
        /// </summary>
        private void chkPPVoltsOnly_CheckedChanged(object sender, EventArgs e)
        {
            this.m_ConfigChanged = true;
            if (chkPPVoltsOnly.Checked)
            {
                m_SysConfigNew.ppvolttrigenable = 1;
            }
            else
            {
                m_SysConfigNew.ppvolttrigenable = 0;
            }
        }

        /// <summary>
        /// Enabling ground current triggers adds gcurrlimit to the transient count, so the estimate
        /// is refreshed.
        /// </summary>
        private void butEnableGCurr_CheckedChanged(object sender, System.EventArgs e)
        {
            this.edGCurrThresh.Enabled = this.edGCurrLimit.Enabled = this.butEnableGCurr.Checked;
            this.m_ConfigChanged = true;
            if (butEnableGCurr.Checked)
            {
                m_SysConfigNew.gcurrtrigenable = 1;
            }
            else
            {
                m_SysConfigNew.gcurrtrigenable = 0;
            }
            UpdateSurveyDuration();
        }
        #endregion

        #region Current
        /// <summary>
        /// currtrigenable decides whether twice currtriglimit joins the transient count.
        /// </summary>
        private void chkEnableCurrTrig_CheckedChanged(object sender, System.EventArgs e)
        {
            this.edCurrTrig.Enabled = this.edCurrLimit.Enabled = chkEnableCurrTrig.Checked;
            this.m_ConfigChanged = true;
            if (chkEnableCurrTrig.Checked)
            {
                m_SysConfigNew.currtrigenable = 1;
            }
            else
            {
                m_SysConfigNew.currtrigenable = 0;
            }
            UpdateSurveyDuration();
        }
        #endregion

        #region Neutral Current
        /// <summary>
        /// neutrigenable decides whether neutriglimit joins the transient count.
        /// </summary>
        private void chkEnableNCurr_CheckedChanged(object sender, EventArgs e)
        {
            this.edNCurrThresh.Enabled = this.edNCurrLimit.Enabled = chkEnableNCurr.Checked;
            this.m_ConfigChanged = true;
            if (chkEnableNCurr.Checked)
            {
                m_SysConfigNew.neutrigenable = 1;
            }
            else
            {
                m_SysConfigNew.neutrigenable = 0;
            }
            UpdateSurveyDuration();
        }
        #endregion

        #region Event Transients
        /// <summary>
        /// enabletransients is not an input to the estimate, so this handler redraws the form
        /// instead.
        /// </summary>
        private void chkEnableTransients_CheckedChanged(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            if (chkEnableTransients.Checked)
            {
                m_SysConfigNew.enabletransients = 1;
            }
            else
            {
                m_SysConfigNew.enabletransients = 0;
            }
            DrawForm();
        }
        #endregion

        #region Get/Set BGCurr
        /// <summary>
        /// Accepts 1 to 1000 inclusive and shows the VOLT_LIMIT_RANGE text otherwise.
        /// </summary>
        private bool ValidateVoltLimit(int val)
        {
            if (val < 1 || val > 1000)
            {
                System.Windows.Forms.MessageBox.Show(VOLT_LIMIT_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// sagsurgelimit feeds the transient count (doubled), so the estimate is refreshed even
        /// after a parse failure. In that case the stored value is unchanged. Writing the parsed
        /// number back normalises the text, for example "007" becomes "7".
        /// </summary>
        private void edVoltLimit_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edVoltLimit.Text);
                this.ValidateVoltLimit(val);
                m_ConfigChanged = true;
                m_SysConfigNew.sagsurgelimit = val;
                edVoltLimit.Text = val.ToString();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + VOLT_LIMIT_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Returning focus to the box keeps the user on the bad entry.
                edVoltLimit.Focus();
            }
            UpdateSurveyDuration();
        }

        /// <summary>
        /// Accepts 10 to 600 inclusive.
        /// </summary>
        private bool ValidateVoltRenomLimit(int val)
        {
            if (val < 10 || val > 600)
            {
                System.Windows.Forms.MessageBox.Show(VOLT_RENOM_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// renomlimit does not feed the estimate, so there is no recompute here.
        /// </summary>
        private void edVoltRenomLimit_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edVoltRenomLimit.Text);
                this.ValidateVoltRenomLimit(val);
                m_ConfigChanged = true;
                m_SysConfigNew.renomlimit = val;
                edVoltRenomLimit.Text = val.ToString();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + VOLT_RENOM_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edVoltRenomLimit.Focus();
            }
        }

        /// <summary>
        /// Float range check from 1 up to CURRTRIG_MAX inclusive.
        /// </summary>
        private bool ValidateCurrTrig(float val)
        {
            if (val < 1 || val > CURRTRIG_MAX)
            {
                System.Windows.Forms.MessageBox.Show(CURRTRIG_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void edCurrTrig_Leave(object sender, System.EventArgs e)
        {
            try
            {
                // Convert.ToSingle parses with the current culture's decimal separator. The stored
                // value keeps full precision while the box shows one decimal, so "12.34" is stored
                // as 12.34 but shown as "12.3".
                float val = Convert.ToSingle(edCurrTrig.Text);
                this.ValidateCurrTrig(val);
                m_ConfigChanged = true;
                m_SysConfigNew.currtrigamps = val;
                edCurrTrig.Text = val.ToString("0.0");
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + CURRTRIG_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edCurrTrig.Focus();
            }
        }

        /// <summary>
        /// Accepts 1 to 1000 inclusive.
        /// </summary>
        private bool ValidateCurrLimit(int val)
        {
            if (val < 1 || val > 1000)
            {
                System.Windows.Forms.MessageBox.Show(CURR_LIMIT_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// currtriglimit counts twice in the transient estimate, so it is refreshed after every
        /// leave, including failed parses.
        /// </summary>
        private void edCurrLimit_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edCurrLimit.Text);
                this.ValidateCurrLimit(val);
                m_ConfigChanged = true;
                m_SysConfigNew.currtriglimit = val;
                edCurrLimit.Text = val.ToString();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + CURR_LIMIT_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edCurrLimit.Focus();
            }
            UpdateSurveyDuration();
        }

        /// <summary>
        /// Accepts 2 to 600 inclusive.
        /// </summary>
        private bool ValidateCurrRenomLimit(int val)
        {
            if (val < 2 || val > 600)
            {
                System.Windows.Forms.MessageBox.Show(CURR_RENOM_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void edCurrRenomLimit_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edCurrRenomLimit.Text);
                this.ValidateCurrRenomLimit(val);
                m_ConfigChanged = true;
                m_SysConfigNew.currrenomlimit = val;
                edCurrRenomLimit.Text = val.ToString();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + CURR_RENOM_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edCurrRenomLimit.Focus();
            }
        }

        /// <summary>
        /// Accepts 5 to 100 inclusive.
        /// </summary>
        private bool ValidateCurrSettle(int val)
        {
            if (val < 5 || val > 100)
            {
                System.Windows.Forms.MessageBox.Show(CURR_SETTLE_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void edCurrSettle_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edCurrSettle.Text);
                this.ValidateCurrSettle(val);
                m_ConfigChanged = true;
                m_SysConfigNew.currsettle = val;
                edCurrSettle.Text = val.ToString();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + CURR_SETTLE_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edCurrSettle.Focus();
            }
        }
        #endregion

        #region Main Advanced
        /// <summary>
        /// Stores the list position, not the text, and only when focus leaves the combo. With
        /// nothing selected, SelectedIndex is −1.
        /// </summary>
        private void cmbSwellEnd_Leave(object sender, System.EventArgs e)
        {
            m_ConfigChanged = true;
            m_SysConfigNew.swellend = cmbSwellEnd.SelectedIndex;
        }

        /// <summary>
        /// wcspc sets the samples per cycle used for transient waveform size. The combo text must
        /// parse as an integer, because there is no catch here.
        /// </summary>
        private void cmbSampCycle_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            m_SysConfigNew.wcspc = Convert.ToInt32(cmbSampCycle.Text);
            UpdateSurveyDuration();
        }

        /// <summary>
        /// "256/128" is the one non-numeric choice and is stored as 0. Every other item is parsed
        /// as the number itself.
        /// </summary>
        private void cmbSnapSPC_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            if (cmbSnapSPC.Text == "256/128")
            {
                m_SysConfigNew.snapshotspc = 0;
            }
            else
            {
                m_SysConfigNew.snapshotspc = Convert.ToInt32(cmbSnapSPC.Text);
            }
            UpdateSurveyDuration();
        }

        private void gridPeriphs_Validated(object sender, EventArgs e)
        {
        }

        #region Medium Voltage Mult
        /// <summary>
        /// The upper bound is inclusive, while zero and negatives are rejected.
        /// </summary>
        private bool ValidateMedVoltMult(float val)
        {
            if (val <= 0 || val > 3000)
            {
                System.Windows.Forms.MessageBox.Show(MEDVOLT_VMULT_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The multiplier is stored as typed, and the box is re-shown with two decimals, for
        /// example "2" becomes "2.00".
        /// </summary>
        private void txtVoltMult_Leave(object sender, System.EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(txtVoltMult.Text);
                this.ValidateMedVoltMult(val);
                m_ConfigChanged = true;
                m_SysConfigNew.mvvmult = val;
                txtVoltMult.Text = val.ToString("0.00");
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + MEDVOLT_VMULT_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtVoltMult.Focus();
            }
        }
        #endregion
        #region Medium Current Mult
        /// <summary>
        /// Same bounds as the voltage multiplier, with its own message text.
        /// </summary>
        private bool ValidateMedCurrMult(float val)
        {
            if (val <= 0 || val > 3000)
            {
                System.Windows.Forms.MessageBox.Show(MEDVOLT_CMULT_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        private void txtCurrMult_Leave(object sender, System.EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(txtCurrMult.Text);
                this.ValidateMedCurrMult(val);
                m_ConfigChanged = true;
                m_SysConfigNew.mvcmult = val;
                txtCurrMult.Text = val.ToString("0.00");
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n" + MEDVOLT_CMULT_RANGE,
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                txtCurrMult.Focus();
            }
        }
        #endregion
        #region Medium Voltage Log
        /// <summary>
        /// Both multiplier boxes are editable only while medium-voltage logging is on. enablemv
        /// does not affect the estimate.
        /// </summary>
        private void chkMedVolt_CheckedChanged(object sender, System.EventArgs e)
        {
            this.txtVoltMult.Enabled = this.txtCurrMult.Enabled = chkMedVolt.Checked;
            this.m_ConfigChanged = true;
            if (chkMedVolt.Checked)
            {
                m_SysConfigNew.enablemv = 1;
            }
            else
            {
                m_SysConfigNew.enablemv = 0;
            }
        }
        #endregion

        #region Phase Angle Log
        /// <summary>
        /// The rate box and its unit button follow the checkbox. enablepa adds the phase angle term
        /// to the estimate.
        /// </summary>
        private void chkPhaseAngle_CheckedChanged(object sender, System.EventArgs e)
        {
            this.edPALogRate.Enabled = this.butPA_MS.Enabled = chkPhaseAngle.Checked;
            this.m_ConfigChanged = true;
            if (chkPhaseAngle.Checked)
            {
                m_SysConfigNew.enablepa = 1;
            }
            else
            {
                m_SysConfigNew.enablepa = 0;
            }
            UpdateSurveyDuration();
        }

        /// <summary>
        /// The range is in seconds, 10 to 1800, that is 10 s to 30 min.
        /// </summary>
        private bool ValidatePALogRate(int val)
        {
            if (val < 10 || val > 1800)
            {
                System.Windows.Forms.MessageBox.Show(PALOGRATE_RANGE, "Invalid Setup Parameter",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Typed values are taken as minutes unless the button reads "Secs", and are converted so
        /// palograte always holds seconds. For example, "5" in minutes becomes 300.
        /// </summary>
        private void edPALogRate_Leave(object sender, System.EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edPALogRate.Text);
                if (butPA_MS.Text != "Secs")
                {
                    val = val * 60;
                }
                // Validate
                ValidatePALogRate(val);
                m_ConfigChanged = true;
                m_SysConfigNew.palograte = val;
                UpdateSurveyDuration();
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid value.\n",
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Toggles the unit label and rescales the stored palograte. Going to "Mins" multiplies by
        /// 60 (30 becomes 1800), and going back divides by 60 with integer truncation (90 becomes
        /// 1).
        /// </summary>
        private void butPA_MS_Click(object sender, System.EventArgs e)
        {
            this.m_ConfigChanged = true;
            int val = m_SysConfigNew.palograte;
            if (butPA_MS.Text == "Secs")
            {
                butPA_MS.Text = "Mins";
                val = val * 60;
            }
            else
            {
                butPA_MS.Text = "Secs";
                val = val / 60;
            }
            m_SysConfigNew.palograte = val;
            ValidatePALogRate(m_SysConfigNew.palograte);
            UpdateSurveyDuration();
        }
        #endregion

        #region Power Check
        /// <summary>
        /// netpower is not an estimate input, so only the change flag and field are set.
        /// </summary>
        private void chkNetPower_CheckedChanged(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            if (chkNetPower.Checked)
            {
                m_SysConfigNew.netpower = 1;
            }
            else
            {
                m_SysConfigNew.netpower = 0;
            }
        }
        #endregion

        #region View / Load / Save Setup
        /// <summary>
        /// The chosen folder is written to the registry before the file is written, so the next
        /// dialog opens there. The system configuration saved comes from MainMenu.GetSysCfgBuff(),
        /// not from m_SysConfigNew, together with the edited alarm config.
        /// </summary>
        private void butSaveSetup_Click(object sender, System.EventArgs e)
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.InitialDirectory = m_SetupPath;
            saveFileDialog1.Filter = "RxSetup|*.RxSetup";
            saveFileDialog1.CheckFileExists = false;

            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string fileName = saveFileDialog1.FileName;
                // Store the path
                m_SetupPath = System.IO.Path.GetDirectoryName(fileName);
                Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, SETUP_PATH, m_SetupPath);
                SetupFile.WriteFile(MainMenu.GetSysCfgBuff(), m_AlarmConfigNew, fileName);
            }
        }

        /// <summary>
        /// Requires an existing file. The folder is remembered in the same registry value that the
        /// save handler uses.
        /// </summary>
        private void butLoadSetup_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = m_SetupPath;
            openFileDialog1.Filter = "RxSetup|*.RxSetup";
            openFileDialog1.CheckFileExists = true;

            if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                string fileName = openFileDialog1.FileName;
                m_SetupPath = System.IO.Path.GetDirectoryName(fileName);
                // Store the path
                Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, SETUP_PATH, m_SetupPath);

                // SetupFile is built for the current system type from MainMenu.
                SetupFile setup = new SetupFile(MainMenu.GetSysType());
                // Loads into a copy of the edited alarm config, whose version the file's alarm
                // block is brought up to; a failed load (negative return) leaves it untouched.
                MSG_ALARM_CONFIG Alarm = m_AlarmConfigNew;
                if (setup.Load(fileName, ref m_SysConfigNew, ref Alarm) >= 0)
                {
                    // After a successful load, the controls are refilled from the loaded
                    // configuration, the form is redrawn, and both the system and alarm configs
                    // are marked changed.
                    m_AlarmConfigNew = Alarm;
                    FillForm(m_SysConfigNew);
                    DrawForm();
                    UpdateLogsFree();
                    m_ConfigChanged = true;
                    m_AlarmConfigChanged = true;
                }
            }
        }
        #endregion

        #region Site Parameters
        /// <summary>
        /// Maps the combo text to codes 0–3. Text that matches none of the four leaves fpinfo as it
        /// was. The change flag is set only when the code differs, so reselecting the current item
        /// does not mark the setup dirty.
        /// </summary>
        private void cmbFPInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            int prev = m_SysConfigNew.fpinfo;
            if (cmbFPInfo.Text == FPINFO_NONE)
            {
                m_SysConfigNew.fpinfo = 0;
            }
            else if (cmbFPInfo.Text == FPINFO_PA)
            {
                m_SysConfigNew.fpinfo = 1;
            }
            else if (cmbFPInfo.Text == FPINFO_DCVA)
            {
                m_SysConfigNew.fpinfo = 2;
            }
            else if (cmbFPInfo.Text == FPTOT_KVAKW)
            {
                m_SysConfigNew.fpinfo = 3;
            }

            if (m_SysConfigNew.fpinfo != prev)
            {
                m_ConfigChanged = true;
            }
        }

        /// <summary>
        /// Index 0 maps to 0, and any other index, including −1 for no selection, maps to 1. The
        /// flag is set only on a real change.
        /// </summary>
        private void cmbTempMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            int prev = m_SysConfigNew.tempmode;
            if (cmbTempMode.SelectedIndex == 0)
            {
                m_SysConfigNew.tempmode = 0;
            }
            else
            {
                m_SysConfigNew.tempmode = 1;
            }

            if (prev != m_SysConfigNew.tempmode)
            {
                m_ConfigChanged = true;
            }
        }

        /// <summary>
        /// Marks the config changed on every toggle, even if the value is unchanged, and redraws
        /// the form.
        /// </summary>
        private void chkFullCycleVRMS_CheckedChanged(object sender, EventArgs e)
        {
            m_ConfigChanged = true;
            int fullcyclerms = 0;
            if (chkFullCycleVRMS.Checked)
            {
                fullcyclerms = 1;
            }

            m_SysConfigNew.fullcyclerms = fullcyclerms;
            DrawForm();
        }
        #endregion

        #region Add/Del apid
        /// <summary>
        /// Returns false without touching the grid when ValidPidNum rejects the text. IDs from
        /// 50000 to 50999 become 11 rows of type DCX. For example, 50012 gives "50012-01" through
        /// "50012-10" and then "50012-bat". Column 0 numbers rows on from the current count.
        /// UpdateSurveyDuration relies on the "-01" suffix and the "DCX" type set here.
        /// </summary>
        private bool AddPidToGrid()
        {
            // Verify validity, determine type
            uint pid = 0;
            string strTmp = edPeriphID.Text;

            if (ValidPidNum(strTmp, ref pid))
            {
                int rowNum = PeriphTable.Rows.Count;

                if (pid >= 50000 && pid < 51000)
                {
                    // DCX, add the strings, bat string first
                    for (uint strnum = 1; strnum <= 11; strnum++)
                    {
                        string idstr;
                        if (strnum < 11)
                        {
                            idstr = pid.ToString() + "-" + strnum.ToString("D2");
                        }
                        else
                        {
                            idstr = pid.ToString() + "-bat";
                        }
                        PeriphTable.Rows.Add(rowNum, idstr, "", "DCX", "");
                        rowNum++;
                    }
                }
                else
                {
                    // Any other valid ID becomes one row with an empty type, which the estimate
                    // counts at the default sample size.
                    PeriphTable.Rows.Add(rowNum, pid.ToString(), "", "", "");
                    rowNum++;
                }
            }
            else
            {
                return false;
            }

            // The count is refreshed only after a successful add.
            UpdatePidCount();
            return true;
        }

        /// <summary>
        /// Changes are refused while MainMenu.Sampling() reports the system running. After an add,
        /// the ID box is cleared, both changed flags are set, the peripheral config is validated
        /// and written, and the front-panel peripheral list and form are refreshed. On failure,
        /// focus returns to the ID box.
        /// </summary>
        private void butAdd_Click(object sender, System.EventArgs e)
        {
            if (MainMenu.Sampling())
            {
                System.Windows.Forms.MessageBox.Show("Setup cannot be changed while the system is running." +
                    "\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            if (AddPidToGrid())
            {
                edPeriphID.Text = "";
                m_ConfigChanged = true;
                m_PeriphConfigChanged = true;
                ValidateWritePeriphConfig();
                FillFPPeriphs();
                DrawForm();
            }
            else
            {
                edPeriphID.Focus();
            }
        }

        /// <summary>
        /// Pressing Enter in the ID box runs the same add sequence as the Add button. Other keys
        /// pass through untouched.
        /// </summary>
        private void edPeriphID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (MainMenu.Sampling())
                {
                    System.Windows.Forms.MessageBox.Show("Setup cannot be changed while the system is running." +
                        "\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
                if (AddPidToGrid())
                {
                    edPeriphID.Text = "";
                    m_ConfigChanged = true;
                    m_PeriphConfigChanged = true;
                    // A negative result stops here, before the front-panel list and form are
                    // refreshed.
                    if (ValidateWritePeriphConfig() < 0)
                    {
                        return;
                    }
                    FillFPPeriphs();
                    DrawForm();
                }
                else
                {
                    edPeriphID.Focus();
                }
            }
        }
        #endregion

        /// <summary>
        /// Parses "id" or "id-channel" text, with a 1-based channel turned 0-based. For example,
        /// "50012-03" gives id 50012 and channel 2. Empty text gives 0 and 0. A non-numeric part
        /// such as "-bat", or a trailing dash, throws and shows the message.
        /// </summary>
        private void cmbFPPeriphID_TextChanged(object sender, EventArgs e)
        {
            int prevID = m_SysConfigNew.fpperiphid;
            int prevChan = m_SysConfigNew.fpperiphchan;
            try
            {
                int chan = 0;
                int id = 0;
                string text = this.cmbFPPeriphID.Text.Trim();
                if (text != "")
                {
                    if (text.Contains('-'))
                    {
                        chan = Convert.ToInt32(text.Substring(text.IndexOf('-') + 1)) - 1;
                        text = text.Substring(0, text.IndexOf('-'));
                    }
                    id = Convert.ToInt32(text);
                }
                m_SysConfigNew.fpperiphid = id;
                m_SysConfigNew.fpperiphchan = chan;
                // TextChanged fires on each keystroke, so the system config is written only when
                // the parsed ID or channel actually differs from before.
                if ((m_SysConfigNew.fpperiphid != prevID) ||
                    (m_SysConfigNew.fpperiphchan != prevChan))
                {
                    m_ConfigChanged = true;
                    ValidateWriteSysConfig();
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Not a valid Peripheral ID.",
                    "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                this.cmbFPPeriphID.Focus();
            }
        }
        #endregion

        #region Networking IP
        #region Default
        /// <summary>
        /// Switches the wired interface to automatic addressing and clears the static address
        /// fields.
        /// </summary>
        private void DefaultNetConfig()
        {
            m_NetConfigChanged = true;
            m_NetConfig.autoip = 1;
            m_NetConfig.ipaddress = "";
            m_NetConfig.gateway = "";
            m_NetConfig.subnetmask = "";
        }
        #endregion
        #endregion

        #region Wireless Networking IP
        #region Default
        /// <summary>
        /// Derives the last two octets of a link-local address from a serial number. d3 is (sernum
        /// / 256 − 10) mod 256, and d4 is sernum mod 256. Results below 2 or equal to 255 become 2.
        /// For example, 40400 gives d3 = 157 − 10 = 147 and d4 = 208.
        /// </summary>
        private void GetDefaultWiFiIP(uint sernum, ref uint d3, ref uint d4)
        {
            if (sernum == 0)
            {
                // Avoid the 255.255 assignment
                sernum = (10 * 256) + 1;
            }
            // The subtraction is unsigned. In the default unchecked context, serials below 2560
            // wrap around before the mod, for example 100 gives d3 = 246.
            d3 = ((sernum / 256) - 10) % 256;
            if (d3 < 2 || d3 == 255)
            {
                d3 = 2;
            }
            d4 = sernum % 256;
            if (d4 < 2 || d4 == 255)
            {
                d4 = 2;
            }
        }

        private void DefaultWiFiConfig()
        {
            m_WiFiConfigChanged = true;
            m_WiFiConfig.mode = 1;
            m_WiFiConfig.network = "EPAWireless";
            m_WiFiConfig.key = "";
            m_WiFiConfig.autoip = 0;

            // Base the IP on the serial number
            uint d3 = 100, d4 = 100;
            uint sernum = 40400;
            string id = m_SysConfigNew.systemid;
            if (id.Length > 5)
            {
                id = id.Substring(3);
                try
                {
                    sernum = Convert.ToUInt32(id);
                }
                catch { }
            }
            GetDefaultWiFiIP(sernum, ref d3, ref d4);
            string ipaddr = "169.254." + d3.ToString() + "." + d4.ToString();
            m_WiFiConfig.ipaddress = ipaddr;
            m_WiFiConfig.subnetmask = "255.255.0.0";
            m_WiFiConfig.gateway = "169.254.1.1";
        }
        #endregion

        /// <summary>
        /// Resets the edited alarm config to fixed defaults and marks it changed so the new values
        /// are treated as edits.
        /// </summary>
        private void DefaultAlarmConfig()
        {
            m_AlarmConfigChanged = true;

            m_AlarmConfigNew.starttime = 0;
            m_AlarmConfigNew.endtime = 0;

            m_AlarmConfigNew.quiettime = 60;
            m_AlarmConfigNew.enableflags = 3;

            // A fresh 10-slot recipient array is created, with only the first slot filled and the
            // other nine set to empty strings.
            m_AlarmConfigNew.toemailsaddr = new ALARM_EMAIL_TYPE[10];
            m_AlarmConfigNew.toemailsaddr[0].str = "alarms@monitor.example";
            for (int count = 1; count < 10; count++)
            {
                m_AlarmConfigNew.toemailsaddr[count].str = "";
            }

            m_AlarmConfigNew.sagthresh = 10;
            m_AlarmConfigNew.surgethresh = 10;

            m_AlarmConfigNew.ngtranspeak = 10;
            m_AlarmConfigNew.transsplit = 100;
            m_AlarmConfigNew.translow = 100;
            m_AlarmConfigNew.transhigh = 100;

            m_AlarmConfigNew.mintemp = 50;
            m_AlarmConfigNew.maxtemp = 80;

            m_AlarmConfigNew.minhum = 30;
            m_AlarmConfigNew.maxhum = 70;

            m_AlarmConfigNew.minairp = 20;
            m_AlarmConfigNew.maxairp = 60;

            m_AlarmConfigNew.emaildispname = "Alarm";
            m_AlarmConfigNew.fromemailaddr = "alarms@monitor.example";
            m_AlarmConfigNew.emailserver = "mail.monitor.example";
            m_AlarmConfigNew.emailusername = "alarm@monitor.example";
            m_AlarmConfigNew.emailpass = "<email-password>";
            m_AlarmConfigNew.emailport = 25;
            m_AlarmConfigNew.useauth = 1;

            // The storage-full alarm threshold defaults to 80.
            m_AlarmConfigNew.logsfull = 80;

            m_AlarmConfigNew.emailsubject = "";
        }
        #endregion

        #endregion
    }
}
