/*
 * Copies a device system configuration record into the setup dialog's controls. It also builds the
 * front-panel peripheral drop-down from the peripherals grid and shows a probe count from that
 * grid. FillForm goes through the record group by group. It gates each group on the record's ver
 * number and on MainMenu.GetSysType(), filling and enabling controls for configs that support a
 * feature, and disabling and blanking them for configs that don't. Where FillForm itself changes a
 * value (digital integrator, phase current multiplier, alarms), it collects that in bSaveConfig
 * and leaves it in m_ConfigChanged as the last step. FillFPPeriphs rebuilds the drop-down's items
 * and then reapplies FormatFPComboBox's column layout.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;

namespace AlveLix
{
    public partial class SetupDialog : Form
    {
        /// <summary>
        /// Reads everything from sysconfig, except the alarm step and the alarm fill at the end,
        /// which use m_SysConfigNew. Some controls are set in one step and overridden by a later
        /// version check, so the order of the blocks matters.
        /// </summary>
        private void FillForm(MSG_SYS_CONFIG sysconfig)
        {
            // Logging 

            int log_secs = sysconfig.rmsvlograte;
            // Rates are stored in seconds and shown in minutes when they divide evenly. For
            // example, 300 shows "5" with "Mins", 90 shows "90" with "Secs", and 0 shows "0" with
            // "Mins".
            if (log_secs % 60 == 0)
            {
                edRMSLogRate.Text = (log_secs / 60).ToString();
                butRMSVI_MS.Text = "Mins";
            }
            else
            {
                edRMSLogRate.Text = log_secs.ToString();
                butRMSVI_MS.Text = "Secs";
            }

            log_secs = sysconfig.acfreqlograte;
            if (log_secs % 60 == 0)
            {
                edACFreqLogRate.Text = (log_secs / 60).ToString();
                butACFreq_MS.Text = "Mins";
            }
            else
            {
                edACFreqLogRate.Text = log_secs.ToString();
                butACFreq_MS.Text = "Secs";
            }

            // Configs older than version 42, and every EPA1500, hold this rate already in minutes
            // in temphumlograte. The unit button is disabled so the unit can't be switched to
            // seconds.
            if ((sysconfig.ver < 42) || (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500))
            {
                // PeriphLogRate is in Mins
                edPeriphLogRate.Text = sysconfig.temphumlograte.ToString();
                // The else branch below does not touch Enabled, so the button keeps whatever state
                // it had before.
                butPeriph_MS.Enabled = false;
                butPeriph_MS.Text = "Mins";
            }
            else
            {
                // PeriphLogRate is in Secs or Mins

                log_secs = sysconfig.temphumlogratesecs;
                if (log_secs % 60 == 0)
                {
                    edPeriphLogRate.Text = (log_secs / 60).ToString();
                    butPeriph_MS.Text = "Mins";
                }
                else
                {
                    edPeriphLogRate.Text = log_secs.ToString();
                    butPeriph_MS.Text = "Secs";
                }
            }

            chkHarms.Checked = sysconfig.enableharms != 0;
            // The chained assignment gives the rate box and its unit button the same enabled
            // state, which follows the harmonics flag.
            edHarmsLogRate.Enabled = butHARMS_MS.Enabled = (sysconfig.enableharms != 0);
            
            log_secs = sysconfig.harmlograte;
            if (log_secs % 60 == 0)
            {
                edHarmsLogRate.Text = (log_secs / 60).ToString();
                butHARMS_MS.Text = "Mins";
            }
            else
            {
                edHarmsLogRate.Text = log_secs.ToString();
                butHARMS_MS.Text = "Secs";
            }

            chkPower.Checked = sysconfig.enablepower != 0;
            edPowerLogRate.Enabled = butPOWER_MS.Enabled = (sysconfig.enablepower != 0);

            log_secs = sysconfig.powerlograte;
            if (log_secs % 60 == 0)
            {
                edPowerLogRate.Text = (log_secs / 60).ToString();
                butPOWER_MS.Text = "Mins";
            }
            else
            {
                edPowerLogRate.Text = log_secs.ToString();
                butPOWER_MS.Text = "Secs";
            }

            // Sag and surge thresholds are stored as fractions and shown as percentages with one
            // decimal, so 0.9 shows as "90.0".
            edSagStart.Text = (sysconfig.sagstart * 100.0f).ToString("0.0");
            edSagEnd.Text = (sysconfig.sagend * 100.0f).ToString("0.0");

            edSurgeStart.Text = (sysconfig.surgestart * 100.0f).ToString("0.0");
            edSurgeEnd.Text = (sysconfig.surgeend * 100.0f).ToString("0.0");

            edGCurrThresh.Text = sysconfig.gcurrthresh.ToString("0.0");
            edGCurrLimit.Text = sysconfig.gcurrlimit.ToString();

            edHFMin.Text = sysconfig.hfsensmin.ToString();
            edShapeMin.Text = sysconfig.shapesensmin.ToString();
            ed0VHFMin.Text = sysconfig.hfsensminng.ToString();
            ed0VShapeMin.Text = sysconfig.shapesensminng.ToString();
            cmbACFrequency.Text = sysconfig.acfreq.ToString();
            chkResetOnUSB.Checked = (sysconfig.resetonusb != 0);
            // Reset-on-USB and the weekly-log count box are enabled in opposite cases:
            // reset-on-USB only while weekly logging is off, the week count only while it is on.
            chkResetOnUSB.Enabled = (sysconfig.weeklog == 0);
            edWeeks.Text = sysconfig.weeklylogslimit.ToString();
            edWeeks.Enabled = (sysconfig.weeklog != 0);
            chkWeeklyLogs.Checked = (sysconfig.weeklog != 0);
            // usbdloadtype is used directly as the list index. A value outside -1 to Items.Count-1
            // makes ComboBox.SelectedIndex throw ArgumentOutOfRangeException.
            cmbUSBDownload.SelectedIndex = sysconfig.usbdloadtype;
            edVoltLimit.Text = sysconfig.sagsurgelimit.ToString();
            edVoltRenomLimit.Text = sysconfig.renomlimit.ToString();
            chkEnableWireless.Checked = (sysconfig.enablewireless != 0);

            // The phase probe list and its tooltip are built together, so each option added to the
            // list also gets its tooltip text.
            string sToolTip = ttPhaseCurr + ttCurrOptions;
            // Clearing first keeps repeated FillForm calls from piling up duplicate entries.
            cmbCurrMult.Items.Clear();
            cmbCurrMult.Items.Add(CURRSTR_AEMC);
            cmbCurrMult.Items.Add(CURRSTR_10A_AEMC);
            cmbCurrMult.Items.Add(CURRSTR_3000AMP);
            cmbCurrMult.Items.Add(CURRSTR_6000AMP);
            // Below version 39 there are four entries. Version 39 adds the digital integrator, 57
            // adds Gen3, and 58 adds the 1000A probe, so a version 57 config lists six items.
            if (sysconfig.ver >= 39)
            {
                cmbCurrMult.Items.Add(CURRSTR_DIGINTEG);
                if (sysconfig.ver >= 57)
                {
                    sToolTip = sToolTip + ttCurrOptDigInt + ttCurrOptGen3 + ttCurrSTD + ttCurrDigInt + ttCurrGen3;
                    cmbCurrMult.Items.Add(CURRSTR_GEN3);
                }
                else
                {
                    sToolTip = sToolTip + ttCurrOptDigInt + ttCurrSTD + ttCurrDigInt;
                }
            }
            else
            {
                sToolTip += ttCurrSTD;
            }
            // This check sits outside the version 39 block, but version 58 is also at least 39, so
            // the 1000A entry always follows the others.
            if (sysconfig.ver >= 58)
            {
                cmbCurrMult.Items.Add(CURRSTR_1000A_AEMC);
            }
            toolTip1.SetToolTip(cmbCurrMult, sToolTip);


            // The peripheral rate tooltip uses the old wording below version 42, matching the
            // minutes-only handling of that rate above.
            sToolTip = ttPeriphLogRate1;
            if (sysconfig.ver < 42)
            {
                sToolTip += ttPeriphLogRateold;
            }
            else
            {
                sToolTip += ttPeriphLogRateNew;
            }
            toolTip1.SetToolTip(edPeriphLogRate, sToolTip);


            string sNeuToolTip = ttNeuCurr;
            string sGndToolTip = ttGndCurr;

            // The neutral and ground probe lists are rebuilt only for non-EPA1500 systems at
            // version 40 or above. Otherwise their items stay as they were, and their tooltips
            // keep only the base text.
            if (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500 && (sysconfig.ver >= 40))
            {
                sNeuToolTip += ttCurrOptions;
                sGndToolTip += ttCurrOptions;
                cmbCurrMult.Enabled = true;
                cmbNeuMult.Enabled = true;
                cmbGndMult.Enabled = true;

                cmbNeuMult.Items.Clear();
                cmbNeuMult.Items.Add(CURRSTR_AEMC);
                cmbNeuMult.Items.Add(CURRSTR_10A_AEMC);
                cmbNeuMult.Items.Add(CURRSTR_3000AMP);
                cmbNeuMult.Items.Add(CURRSTR_6000AMP);
                cmbGndMult.Items.Clear();
                cmbGndMult.Items.Add(CURRSTR_AEMC);
                cmbGndMult.Items.Add(CURRSTR_10A_AEMC);
                cmbGndMult.Items.Add(CURRSTR_3000AMP);
                cmbGndMult.Items.Add(CURRSTR_6000AMP);

                // Both lists get the same entries up to this point. Version 57 and 58 add Gen3 and
                // 1000A to both, as they do for the phase list.
                sNeuToolTip += ttCurrOptDigInt;
                sGndToolTip += ttCurrOptDigInt;
                cmbNeuMult.Items.Add(CURRSTR_DIGINTEG);
                cmbGndMult.Items.Add(CURRSTR_DIGINTEG);
                if (sysconfig.ver >= 57)
                {
                    cmbNeuMult.Items.Add(CURRSTR_GEN3);
                    cmbGndMult.Items.Add(CURRSTR_GEN3);
                }
                if (sysconfig.ver >= 58)
                {
                    cmbNeuMult.Items.Add(CURRSTR_1000A_AEMC);
                    cmbGndMult.Items.Add(CURRSTR_1000A_AEMC);
                }
                // Only the neutral list gets the two DCA entries added below, so only the neutral
                // tooltip gains the DCA option text.
                sNeuToolTip = sNeuToolTip + ttCurrOptDCA + ttCurrSTD;
                sNeuToolTip += ttCurrDigInt;
                sGndToolTip += ttCurrDigInt;
                if (sysconfig.ver >= 57)
                {
                    sNeuToolTip += ttCurrGen3;
                    sGndToolTip += ttCurrGen3;
                }
                sNeuToolTip += ttCurrDCA;
                cmbNeuMult.Items.Add(CURRSTR_DCA_2000);
                cmbNeuMult.Items.Add(CURRSTR_DCA_4000);


            }
            toolTip1.SetToolTip(cmbNeuMult, sNeuToolTip);
            toolTip1.SetToolTip(cmbGndMult, sGndToolTip);

            // bDigIntFixed stops the multiplier mapping below once the digital integrator has been
            // chosen. bSaveConfig records any value FillForm changes in the record, so the dialog
            // treats it as needing a save.
            bool bDigIntFixed = false;
            bool bSaveConfig = false;
            // Before version 40, a config has a single phase multiplier (currmult) and no
            // per-channel probe types. The neutral and ground probe lists and the neutral trigger
            // are therefore disabled.
            if (sysconfig.ver < 40)
            {
                if (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500)
                {
                    cmbCurrMult.Enabled = true;
                }
                else
                {
                    cmbCurrMult.Enabled = false;
                }
                cmbNeuMult.Enabled = false;
                cmbGndMult.Enabled = false;
                chkEnableNCurr.Enabled = false;
                edNCurrThresh.Enabled = false;
                edNCurrLimit.Enabled = false;
                // With digint set at version 39 or 38: at 39, the digital integrator is selected
                // and currmult is forced to 1.0 unless it holds -1, and this is marked for saving
                // even when it was already 1.0. Below 39, digint is cleared and marked for saving
                // instead.
                if (sysconfig.digint > 0)
                {
                    if (sysconfig.ver >= 39)
                    {
                        cmbCurrMult.Text = CURRSTR_DIGINTEG;
                        bDigIntFixed = true;
                        if (sysconfig.currmult != -1)
                        {
                            sysconfig.currmult = 1.0f;
                            bSaveConfig = true;
                        }
                    }
                    else
                    {
                        sysconfig.digint = 0;
                        bSaveConfig = true;
                    }
                }
                if (!bDigIntFixed)
                {
                    // The comparisons are exact floating-point matches: 10.0 selects 3000A, 20.0
                    // selects 6000A, and any other value, such as 1.0, falls back to the AEMC
                    // entry.
                    if (sysconfig.currmult == 10.0f)
                    {
                        cmbCurrMult.Text = CURRSTR_3000AMP;
                    }
                    else if (sysconfig.currmult == 20.0f)
                    {
                        cmbCurrMult.Text = CURRSTR_6000AMP;
                    }
                    else
                    {
                        cmbCurrMult.Text = CURRSTR_AEMC;
                    }
                }
            }
            else
            {
                // From version 40 on, each channel stores a probe type code, which GetCurrProbStr
                // turns into the list's display string.
                if (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500)
                {
                    cmbCurrMult.Enabled = true;
                    cmbNeuMult.Enabled = true;
                    cmbGndMult.Enabled = true;
                    cmbCurrMult.Text = GetCurrProbStr(sysconfig.phasecurrtype);
                    cmbNeuMult.Text = GetCurrProbStr(sysconfig.neucurrtype);
                    cmbGndMult.Text = GetCurrProbStr(sysconfig.gndcurrtype);
                }
                else
                {
                    cmbCurrMult.Enabled = false;
                    cmbNeuMult.Enabled = false;
                    cmbGndMult.Enabled = false;
                    // An EPA1500 shows no probe choice at all, so all three lists are blanked as
                    // well as disabled.
                    cmbCurrMult.Text = "";
                    cmbNeuMult.Text = "";
                    cmbGndMult.Text = "";
                }
                chkEnableNCurr.Enabled = true;
                // Neutral trigger amps and limit are shown with no decimals, and both boxes follow
                // the trigger checkbox.
                bool bNTrigEnabled = (sysconfig.neutrigenable > 0);
                chkEnableNCurr.Checked = bNTrigEnabled;
                edNCurrThresh.Enabled = bNTrigEnabled;
                edNCurrThresh.Text = sysconfig.neutrigamps.ToString("0");
                edNCurrLimit.Enabled = bNTrigEnabled;
                edNCurrLimit.Text = sysconfig.neutriglimit.ToString("0");
            }

            if (sysconfig.ver >= 27)
            {
                edSwellPreBuff.Text = sysconfig.swellprebuff.ToString();
                edSwellPreBuff.Enabled = (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500);
                edSwellMax.Text = sysconfig.swellmaxdur.ToString();
                edSwellMax.Enabled = (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500);

                // acfreqmode 0, 1 and 2 map to fixed, auto and auto 50/60. Any other value leaves
                // the combo's text as it was.
                if (sysconfig.acfreqmode == 0)
                {
                    cmbACFreqMode.Text = ACFREQ_MODE_STRFIXED;
                }
                else if (sysconfig.acfreqmode == 1)
                {
                    cmbACFreqMode.Text = ACFREQ_MODE_STRAUTO;
                }
                else if (sysconfig.acfreqmode == 2)
                {
                    cmbACFreqMode.Text = ACFREQ_MODE_STRAUTO5060;
                }

                // This uses the same seconds-or-minutes display as the log rates, so 120 shows "2"
                // with "Mins".
                log_secs = sysconfig.acfreqtime;
                if (log_secs % 60 == 0)
                {
                    txtACFreqTime.Text = (log_secs / 60).ToString();
                    butACFreqTime_MS.Text = "Mins";
                }
                else
                {
                    txtACFreqTime.Text = log_secs.ToString();
                    butACFreqTime_MS.Text = "Secs";
                }

                txtACFreqBand.Text = sysconfig.acfreqband.ToString("0.0");
            }
            else
            {
                // Besides blanking the swell and AC frequency settings, this branch clears and
                // disables the AC frequency log rate that was filled near the top.
                edSwellPreBuff.Text = "";
                edSwellPreBuff.Enabled = false;
                edSwellMax.Text = "";
                edSwellMax.Enabled = false;
                cmbACFreqMode.Enabled = false;
                txtACFreqBand.Enabled = false;
                txtACFreqBand.Text = "";
                txtACFreqTime.Enabled = false;
                txtACFreqTime.Text = "";
                butACFreqTime_MS.Enabled = false;
                edACFreqLogRate.Enabled = false;
                edACFreqLogRate.Text = "";
                butACFreq_MS.Enabled = false;
            }

            // Version 29 adds battery shutdown time, THD logging and medium voltage. The THD rate
            // controls follow enablethd.
            if (sysconfig.ver >= 29)
            {
                edShutdownTime.Text = sysconfig.onbatterytime.ToString();
                edShutdownTime.Enabled = true;
                chkTHD.Enabled = true;
                chkTHD.Checked = (sysconfig.enablethd != 0);

                log_secs = sysconfig.thdlograte;
                if (log_secs % 60 == 0)
                {
                    edTHDLogRate.Text = (log_secs / 60).ToString();
                    butTHD_MS.Text = "Mins";
                }
                else
                {
                    edTHDLogRate.Text = log_secs.ToString();
                    butTHD_MS.Text = "Secs";
                }

                edTHDLogRate.Enabled = (sysconfig.enablethd != 0);
                butTHD_MS.Enabled = (sysconfig.enablethd != 0);

                // The medium voltage group is enabled only on non-EPA1500 systems. Inside it, the
                // two multiplier boxes follow the checkbox that was just set from enablemv.
                grpMediumVoltage.Enabled = (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500);
                chkMedVolt.Checked = (sysconfig.enablemv != 0);
                txtVoltMult.Text = sysconfig.mvvmult.ToString("0.00");
                txtVoltMult.Enabled = chkMedVolt.Checked;
                txtCurrMult.Text = sysconfig.mvcmult.ToString("0.00");
                txtCurrMult.Enabled = chkMedVolt.Checked;
            }
            else
            {
                edShutdownTime.Text = "";
                edShutdownTime.Enabled = false;
                chkTHD.Enabled = false;
                chkTHD.Checked = false;
                edTHDLogRate.Text = "";
                edTHDLogRate.Enabled = false;
                butTHD_MS.Enabled = false;
                grpMediumVoltage.Enabled = false;
                chkMedVolt.Checked = false;
                txtVoltMult.Text = "";
                txtCurrMult.Text = "";
            }

            // The periodic snapshot time box follows the snapshot checkbox, and the checkbox is
            // set first.
            if (sysconfig.ver >= 30)
            {
                chkEnablePS.Enabled = true;
                chkEnablePS.Checked = (sysconfig.enablepsnapshot != 0);
                edPSTime.Enabled = chkEnablePS.Checked;
                edPSTime.Text = sysconfig.psnapshottime.ToString();
            }
            else
            {
                chkEnablePS.Enabled = false;
                edPSTime.Enabled = false;
                edPSTime.Text = "";
            }

            // Symmetrical components logging uses the same seconds-or-minutes display. Its rate
            // controls follow enablesymcomp.
            if (sysconfig.ver >= 31)
            {
                chkSymmComp.Enabled = true;
                chkSymmComp.Checked = (sysconfig.enablesymcomp != 0);
                log_secs = sysconfig.symcomplograte;
                if (log_secs % 60 == 0)
                {
                    edSymmCompLogRate.Text = (log_secs / 60).ToString();
                    butSymmComp_MS.Text = "Mins";
                }
                else
                {
                    edSymmCompLogRate.Text = log_secs.ToString();
                    butSymmComp_MS.Text = "Secs";
                }
                edSymmCompLogRate.Enabled = (sysconfig.enablesymcomp != 0);
                butSymmComp_MS.Enabled = (sysconfig.enablesymcomp != 0);
            }
            else
            {
                chkSymmComp.Enabled = false;
                edSymmCompLogRate.Enabled = false;
                butSymmComp_MS.Enabled = false;
                edSymmCompLogRate.Text = "";
            }

            // Version 32 adds the current trigger and ground current trigger. The trigger amps and
            // limit boxes follow currtrigenable, and the renominal limit is always filled.
            if (sysconfig.ver >= 32)
            {
                chkEnableCurrTrig.Enabled = true;
                bool bCTrigEnabled = (sysconfig.currtrigenable != 0);
                chkEnableCurrTrig.Checked = bCTrigEnabled;
                edCurrTrig.Enabled = bCTrigEnabled;
                edCurrTrig.Text = sysconfig.currtrigamps.ToString("0.0");
                edCurrLimit.Enabled = bCTrigEnabled;
                edCurrLimit.Text = sysconfig.currtriglimit.ToString();
                edCurrRenomLimit.Text = sysconfig.currrenomlimit.ToString();

                // Current settle time and full-cycle RMS exist only from version 47. Below that
                // they are cleared and disabled.
                if (sysconfig.ver < 47)
                {
                    edCurrSettle.Enabled = false;
                    edCurrSettle.Text = "";
                    chkFullCycleVRMS.Enabled = false;
                    chkFullCycleVRMS.Checked = false;
                }
                else
                {
                    edCurrSettle.Text = sysconfig.currsettle.ToString();
                    chkFullCycleVRMS.Checked = (sysconfig.fullcyclerms != 0);
                }

                bool bGCTrigEnabled = (sysconfig.gcurrtrigenable != 0);
                butEnableGCurr.Enabled = true;
                butEnableGCurr.Checked = bGCTrigEnabled;
                edGCurrThresh.Enabled = bGCTrigEnabled;
                edGCurrLimit.Enabled = bGCTrigEnabled;

                cmbSwellEnd.Enabled = true;
                // swellend 0 reuses the automatic-mode string from the AC frequency list, and any
                // nonzero value shows "Max".
                if (sysconfig.swellend == 0)
                {
                    cmbSwellEnd.Text = ACFREQ_MODE_STRAUTO;
                }
                else
                {
                    cmbSwellEnd.Text = "Max";
                }
            }
            else
            {
                chkEnableCurrTrig.Enabled = false;
                edCurrTrig.Enabled = false;
                edCurrTrig.Text = "";
                edCurrLimit.Enabled = false;
                edCurrLimit.Text = "";
                edCurrRenomLimit.Enabled = false;
                edCurrRenomLimit.Text = "";
                edCurrSettle.Enabled = false;
                edCurrSettle.Text = "";
                chkFullCycleVRMS.Enabled = false;
                chkFullCycleVRMS.Checked = false;

                // On configs before version 32, the ground current trigger is shown checked but
                // can't be changed.
                butEnableGCurr.Enabled = false;
                butEnableGCurr.Checked = true;
                cmbSwellEnd.Enabled = false;
                cmbSwellEnd.Text = ACFREQ_MODE_STRAUTO;
            }

            // The phase angle log rate uses the same seconds-or-minutes display, and its controls
            // follow enablepa.
            if (sysconfig.ver >= 34)
            {
                chkPhaseAngle.Enabled = true;
                chkPhaseAngle.Checked = (sysconfig.enablepa != 0);
                log_secs = sysconfig.palograte;
                if (log_secs % 60 == 0)
                {
                    edPALogRate.Text = (log_secs / 60).ToString();
                    butPA_MS.Text = "Mins";
                }
                else
                {
                    edPALogRate.Text = log_secs.ToString();
                    butPA_MS.Text = "Secs";
                }
                edPALogRate.Enabled = (sysconfig.enablepa != 0);
                butPA_MS.Enabled = (sysconfig.enablepa != 0);
            }
            else
            {
                chkPhaseAngle.Enabled = false;
                chkPhaseAngle.Checked = false;
                edPALogRate.Enabled = false;
                butPA_MS.Enabled = false;
            }

            if (sysconfig.ver >= 35)
            {
                chkNetPower.Enabled = true;
                chkNetPower.Checked = (sysconfig.netpower != 0);
            }
            else
            {
                chkNetPower.Enabled = false;
                chkNetPower.Checked = false;
            }

            // Channel pairing and phase sequence are shown from version 39. They are enabled only
            // while symmetrical components is on: mode 0 shows P-G, sequence 0 shows ABC, and
            // nonzero values show P-P and ACB.
            if (sysconfig.ver >= 39)
            {
                cmbSymmChans.Enabled = (sysconfig.enablesymcomp != 0);
                if (sysconfig.symmcompmode == 0)
                {
                    cmbSymmChans.Text = "P-G";
                }
                else
                {
                    cmbSymmChans.Text = "P-P";
                }

                cmbSymmSeq.Enabled = (sysconfig.enablesymcomp != 0);
                if (sysconfig.symmcompseq == 0)
                {
                    cmbSymmSeq.Text = "ABC";
                }
                else
                {
                    cmbSymmSeq.Text = "ACB";
                }
            }
            else
            {
                cmbSymmChans.Enabled = false;
                cmbSymmChans.Text = "";
                cmbSymmSeq.Enabled = false;
                cmbSymmSeq.Text = "";
            }

            if (sysconfig.ver < 41)
            {
                cmbFPInfo.Enabled = false;
                cmbFPPeriphID.Enabled = false;
                cmbFPPeriphID.Text = "";
            }
            else
            {
                // The front-panel info list is rebuilt on each fill. The DCVA entry is added only
                // for non-EPA1500 systems, and the kVA/kW entry only when such a system is also at
                // version 44 or above.
                cmbFPInfo.Enabled = true;
                cmbFPInfo.Items.Clear();
                cmbFPInfo.Items.Add(FPINFO_NONE);
                cmbFPInfo.Items.Add(FPINFO_PA);
                if (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500)
                {
                    cmbFPInfo.Items.Add(FPINFO_DCVA);
                    if (sysconfig.ver >= 44)
                    {
                        cmbFPInfo.Items.Add(FPTOT_KVAKW);
                    }
                }
                // fpinfo codes 1 to 3 pick an entry, and any other value falls back to None.
                if (sysconfig.fpinfo == 1)
                {
                    cmbFPInfo.Text = FPINFO_PA;
                }
                else if (sysconfig.fpinfo == 2)
                {
                    cmbFPInfo.Text = FPINFO_DCVA;
                }
                else if (sysconfig.fpinfo == 3)
                {
                    cmbFPInfo.Text = FPTOT_KVAKW;
                }
                else
                {
                    cmbFPInfo.Text = FPINFO_NONE;
                }
                // The front-panel peripheral can be chosen only when enablewireless equals 2.
                cmbFPPeriphID.Enabled = (sysconfig.enablewireless == 2);
                int iTmpPeriphID = sysconfig.fpperiphid;
                string sTmpPeriphIDStr = "";
                // An ID of 0 means no peripheral and shows as empty text. IDs from 50000 to 50999
                // get a two-digit channel suffix from the zero-based fpperiphchan, so ID 50012
                // with channel 0 shows "50012-01".
                if (iTmpPeriphID != 0)
                {
                    sTmpPeriphIDStr = iTmpPeriphID.ToString();
                    if (iTmpPeriphID >= 50000 && iTmpPeriphID < 51000)
                    {
                        sTmpPeriphIDStr = sTmpPeriphIDStr + "-" + (sysconfig.fpperiphchan + 1).ToString("00");
                    }
                }
                cmbFPPeriphID.Text = sTmpPeriphIDStr;
            }

            if (sysconfig.ver < 44)
            {
                edSwellPostBuff.Enabled = false;
                edSwellPostBuff.Text = "";
            }
            else
            {
                edSwellPostBuff.Text = sysconfig.swellpostbuff.ToString();
                edSwellPostBuff.Enabled = (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500);
            }

            // NTP settings exist from version 45 on non-EPA1500 systems. Otherwise the group is
            // disabled and the manual set-time button is enabled.
            if (sysconfig.ver < 45 || (MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500))
            {
                butSetTime.Enabled = true;
                grpNTP.Enabled = false;
                txtNTPServer.Text = "";
                txtNTPTimeout.Text = "";
                labNTPOffset.Text = "";
            }
            else
            {
                // m_IgnoreInit is true only while the NTP controls below are being set, and it is
                // cleared again straight after.
                m_IgnoreInit = true;
                grpNTP.Enabled = true;
                chkNTPEnable.Checked = (sysconfig.ntpenable != 0);
                txtNTPServer.Text = sysconfig.ntpserver;
                txtNTPTimeout.Text = sysconfig.ntptimeout.ToString();
                labNTPOffset.Text = "";
                m_IgnoreInit = false;
            }

            // Snapshot samples per cycle and waveform capture settings apply only to G6 systems at
            // version 49 or later.
            if (sysconfig.ver < 49 || MainMenu.GetSysType() != MainMenu.SYSTYPE_G6)
            {
                cmbSnapSPC.Enabled = false;
                cmbSnapSPC.Text = "";
                cmbSampCycle.Enabled = false;
                cmbSampCycle.Text = "";
            }
            else
            {
                labRATest.Text = "";
                cmbSnapSPC.Enabled = true;
                // The list order is fixed: 256, 512 and 1024 map to indexes 1 to 3, and any other
                // value selects index 0.
                if (sysconfig.snapshotspc == 256)
                {
                    cmbSnapSPC.SelectedIndex = 1;
                }
                else if (sysconfig.snapshotspc == 512)
                {
                    cmbSnapSPC.SelectedIndex = 2;
                }
                else if (sysconfig.snapshotspc == 1024)
                {
                    cmbSnapSPC.SelectedIndex = 3;
                }
                else
                {
                    cmbSnapSPC.SelectedIndex = 0;
                }
                cmbSampCycle.Text = sysconfig.wcspc.ToString();
            }

            // Remote access is hidden completely, not just disabled, unless the system is a G6 at
            // version 53 or later.
            if (sysconfig.ver < 53 || MainMenu.GetSysType() != MainMenu.SYSTYPE_G6)
            {
                grpRemoteAccess.Visible = false;
            }
            else
            {
                // The chained assignment checks the box and enables the user name box from the
                // same remoteaccess flag.
                chkRAEnable.Checked = txtRAUser.Enabled = (sysconfig.remoteaccess != 0);
                txtRAUser.Text = sysconfig.rauser;
            }

            // Outside G6 at version 57, phase-to-phase-only triggering is shown off and transients
            // are shown on, and neither can be changed.
            if ((sysconfig.ver < 57) || (MainMenu.GetSysType() != MainMenu.SYSTYPE_G6))
            {
                chkPPVoltsOnly.Enabled = false;
                chkPPVoltsOnly.Checked = false;
                chkEnableTransients.Enabled = false;
                chkEnableTransients.Checked = true;
            }
            else
            {
                chkPPVoltsOnly.Enabled = true;
                chkPPVoltsOnly.Checked = (sysconfig.ppvolttrigenable != 0);
                chkEnableTransients.Enabled = true;
                chkEnableTransients.Checked = (sysconfig.enabletransients != 0);
            }


            // Alarms are supported only on G6. On other systems, any enabled alarm flag in
            // m_SysConfigNew is cleared and marked for saving, so FillAlarmConfig below sees it
            // off.
            if (MainMenu.GetSysType() != MainMenu.SYSTYPE_G6)
            {
                butEnableAlarms.Enabled = false;
                if (m_SysConfigNew.enablealarms > 0)
                {
                    m_SysConfigNew.enablealarms = 0;    // disable alarms
                    bSaveConfig = true;
                }
            }

            // tempmode 0 selects index 0, and any other value selects index 1.
            if (sysconfig.tempmode == 0)
            {
                cmbTempMode.SelectedIndex = 0;
            }
            else
            {
                cmbTempMode.SelectedIndex = 1;
            }

            // The front-panel peripheral column layout is applied after the combo's text has been
            // set above.
            FormatFPComboBox();

            // The alarm fill takes m_SysConfigNew, not sysconfig, so it sees the alarm flag as
            // cleared by the step above.
            FillAlarmConfig(m_SysConfigNew);
            FillNetwork();

            // reset config changed because combo selections will cause event function to be called which causes config changes to be saved
            m_ConfigChanged = bSaveConfig;
        }



        /// <summary>
        /// Gives the peripheral combo two display columns: a centered "Periph ID" column 58 wide
        /// and a left-aligned "Note" column 125 wide, inside a 205-wide drop-down. AddItem mode
        /// lets items be added as semicolon-separated strings, one part per column. The split must
        /// already have at least two display columns.
        /// </summary>
        private void FormatFPComboBox()
        {
            cmbFPPeriphID.BeginInit();
            cmbFPPeriphID.DropDownWidth = 205;
            cmbFPPeriphID.Splits[0].DisplayColumns[0].DataColumn.Caption = "Periph ID";
            cmbFPPeriphID.Splits[0].DisplayColumns[0].Width = 58;
            cmbFPPeriphID.Splits[0].DisplayColumns[0].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            cmbFPPeriphID.Splits[0].DisplayColumns[0].Style.HorizontalAlignment = AlignHorzEnum.Center;
            cmbFPPeriphID.Splits[0].DisplayColumns[1].DataColumn.Caption = "Note";
            cmbFPPeriphID.Splits[0].DisplayColumns[1].Width = 125;
            cmbFPPeriphID.Splits[0].DisplayColumns[1].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            cmbFPPeriphID.Splits[0].DisplayColumns[1].Style.HorizontalAlignment = AlignHorzEnum.Near;
            cmbFPPeriphID.DataMode = DataModeEnum.AddItem;
            cmbFPPeriphID.EndInit();
        }

        /// <summary>
        /// Rebuilds the combo's items from gridPeriphs while trying to keep the current choice. The
        /// text is saved first because ClearItems and the new items could change it.
        /// </summary>
        private void FillFPPeriphs()
        {
            string sText = cmbFPPeriphID.Text;
            cmbFPPeriphID.BeginInit();
            cmbFPPeriphID.ClearItems();
            // The first item has two empty columns, so the list always offers a blank "no
            // peripheral" choice.
            cmbFPPeriphID.AddItem(";");
            bool bPIDMatch = false;
            // Starting at 1 skips the first grid row, which is the grid's fixed header row by
            // default. Column 2 holds the peripheral ID and column 3 its note.
            for (int ii = 1; ii < gridPeriphs.Rows.Count; ii++)
            {
                string sPID = Convert.ToString(gridPeriphs.Rows[ii][2]);
                string sNote = Convert.ToString(gridPeriphs.Rows[ii][3]);
                string sBadPacket = Convert.ToString(gridPeriphs.Rows[ii][4]);
                if (!bPIDMatch && sText == sPID)
                {
                    bPIDMatch = true;
                }
                // IDs containing "-bat" are left out of the list.
                if (!sPID.Contains("-bat"))
                {
                    cmbFPPeriphID.AddItem(sPID + ";" + sNote);
                }

            }
            // The old text is restored only if some grid row still has that exact ID. Otherwise it
            // is cleared so the combo can't show a peripheral that no longer exists.
            if (bPIDMatch)
            {
                cmbFPPeriphID.Text = sText;
            }
            else
            {
                cmbFPPeriphID.Text = "";
            }
            cmbFPPeriphID.EndInit();
            // The layout is applied again after the items are rebuilt, so captions, widths and
            // alignment stay as FormatFPComboBox sets them.
            FormatFPComboBox();
        }

        /// <summary>
        /// Counts probes in gridPeriphs, skipping the header row and rows with an empty ID, then
        /// shows the count in labCount.
        /// </summary>
        private void UpdatePidCount()
        {
            int iCount = 0;
            for (int ii = 1; ii < gridPeriphs.Rows.Count; ii++)
            {
                if (gridPeriphs.Rows[ii][2] != null && gridPeriphs.Rows[ii][2].ToString() != "")
                {
                    string sPID = gridPeriphs.Rows[ii][2].ToString();
                    // A hyphenated ID is a channel of a multi-channel unit, so only its "-01" row
                    // is counted. For example, rows "50012-01", "50012-02" and "1234" give a count
                    // of 2. IDs such as "x-bat" contain a hyphen but not "-01", so they are not
                    // counted.
                    if (sPID.Contains('-'))
                    {
                        // Counting for AIR periph(s)
                        // Count only the base PID (Ch1) which is used to identify the AIR
                        if (sPID.Contains("-01"))
                        {
                            iCount++;
                        }
                    }
                    else
                    {
                        iCount++;
                    }
                }
            }
            // The label is left blank only when wireless is off and no probes were found.
            // Otherwise it shows the count, even when that count is zero.
            if (m_SysConfigNew.enablewireless == 0 && iCount == 0)
            {
                labCount.Text = "";
            }
            else
            {
                labCount.Text = "Probes: " + iCount;
            }              
        }
                
    }
}
