/*
 * Builds the device setup dialog. The constructor first composes the range-error messages and
 * tooltip texts, sets field defaults and creates the controls. It then opens a G3Client connection
 * and reads the time zone, alarm configuration and, on newer firmware, the network and WiFi
 * configuration from the device. It disconnects before doing any local work. A failed device read
 * sets m_Failed, shows an error and stops construction, and each such exit after a successful
 * connect disconnects first. Once the device is released, it loads calibration data, builds the
 * peripheral grid, selects the device's time zone, applies the saved sort order and fills the
 * form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;

using System.Text.RegularExpressions;
using System.Net.Mail;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using C1.Win.C1FlexGrid;
using SiteAnalyzer;

namespace AlveLix
{
    public partial class SetupDialog : Form
    {
        /// <summary>
        /// If construction stops early, m_Failed is set and every control and field not yet reached
        /// keeps its default value.
        /// </summary>
        public SetupDialog()
        {
            // Range messages are built at run time with ToString, so the numbers follow the
            // current culture. Some also embed constants such as SAGSURGE_MAX. A float with no
            // format string prints without decimals, so 1f gives "1".
            HFMIN_RANGE = "HF Trigger must be between " + 10.ToString() + "% and " + 200.ToString() + "%.";
            SHAPEMIN_RANGE = "Shape Trigger must be between " + 10.ToString() + "% and " + 200.ToString() + "%."; ;
            HF0V_RANGE = "HF 0V Rms Trigger must be between " + 1.ToString() + " and " + 5000.ToString() + " volts.";
            SHAPE0V_RANGE = "Shape 0V Rms Trigger must be between " + 1.ToString() + " and " + 5000.ToString() + " volts.";;
            SAGSTART_RANGE = "Sag Start value must be between " + 1f.ToString() + "% and " + SAGSURGE_MAX.ToString() + "%.";
            SAGEND_RANGE = "Sag End value must be between " + 1f.ToString() + "% and " + SAGSURGE_MAX.ToString() + "%.";
            SURGESTART_RANGE = "Surge Start value must be between " + 1f.ToString() + "% and " + SAGSURGE_MAX.ToString() + "%.";
            SURGEEND_RANGE = "Surge End value must be between " + 1f.ToString() + "% and " + SAGSURGE_MAX.ToString() + "%.";
            // These two messages state an ordering rule between a pair of values rather than a
            // range.
            SAGSTARTEND_INVALID = "The Sag End must be less than or equal to the Sag Start.";
            SURGESTARTEND_INVALID = "The Surge End must be less than or equal to the Surge Start.";
            GCURRTHRESH_RANGE = "Ground Current trigger must be between " + 0f.ToString() + " and " + 100f.ToString() + " amps.";
            GCURRLIMIT_RANGE = "Ground Current must be between " + 1.ToString() + " and " + 100.ToString() + " events.";
            RMSVILOGRATE_RANGE = "RMS V/I log rate must be between " + 1.ToString() + " seconds and " + 30.ToString() + " minutes.";
            ACFREQLOGRATE_RANGE = "AC Frequency log rate must be between " + 1.ToString() + " seconds and " + 30.ToString() + " minutes.";
             // There are two peripheral log-rate messages: one for a range in minutes only, and
             // one whose lower limit is 4 seconds.
             PERIPHLOGRATE_RANGE = "Peripheral log rate must be between " + 1.ToString() + " and " + 30.ToString() + " minutes.";
            PERIPHLOGRATE2_RANGE = "Peripheral log rate must be between " + 4.ToString() + " seconds and " + 30.ToString() + " minutes.";
            POWERLOGRATE_RANGE = "Power log rate must be between " + 1.ToString() + " seconds and " + 30.ToString() + " minutes.";
            HARMSLOGRATE_RANGE = "Harmonics log rate must be between " + 10.ToString() + " seconds and " + 30.ToString() + " minutes.";
            THDLOGRATE_RANGE = "THD log rate must be between " + 10.ToString() + " seconds and " + 30.ToString() + " minutes.";
            SYMMCOMPLOGRATE_RANGE = "Symmetrical Components log rate must be between " + 1.ToString() + " seconds and " + 30.ToString() + " minutes.";
            WEEKS_RANGE = "Weekly Logs limit must be between " + 5.ToString() + " and " + 30.ToString() + " weeks.";
           QUIET_TIME_RANGE = "The Alarms Quiet Time must be between " + 2.ToString() + " and " + QUIET_TIME_MAX.ToString() + " secs.";
            // The "0.0" format forces one decimal place, so 5f prints as "5.0" and 100f as
            // "100.0".
            ALARM_SAGSURGE_RANGE = "The Alarm Sag/Surge threshold must be between " + 5f.ToString("0.0") + "% and " + 100f.ToString("0.0") + "%.";
            ALARM_TEMPMINMAX_RANGE = "The Alarm Temperature Min/Max values must be between " + 0.ToString() + " and " + ALARM_TEMPMINMAX_MAX.ToString() + " degrees.";
            ALARM_HUMMINMAX_RANGE = "The Alarm Humidity Min/Max values must be between " + 0.ToString() + "% and " + 100.ToString() + "%.";
            ALARM_AIRPMINMAX_RANGE = "The Alarm Air Pressure Min/Max values must be between " + ALARM_AIRPMINMAX_MIN.ToString() + " and " + ALARM_AIRPMINMAX_MAX.ToString() + ".";
            ALARM_TRANSSPLIT_RANGE = "The Transient Split time value must be between " + 0.ToString() + " and " + ALARM_TRANSSPLIT_MAX.ToString() + " uSecs.";
            ALARM_TRANS0V_RANGE = "The 0 Volt Channel Transient Alarm threshold must be between " + 0.ToString() + " and " + 1000.ToString() + " volts.";
            ALARM_TRANSLOWHIGH_RANGE = "The Transient Alarm threshold must be between\n" + 0.ToString() + " and " + 1000.ToString() + " % of Nominal.";
            SWELL_PREBUFF_RANGE = "The Waveform Capture Pre Buffer must be between " + 1.ToString() + " and " + 10.ToString() + " cycles.";
            SWELL_POSTBUFF_RANGE = "The Waveform Capture Post Buffer must be between " + 1.ToString() + " and " + 200.ToString() + " cycles.";
            // The Maximum Duration message comes in two forms that differ only in their upper
            // limit, SWELL_MAXDUR_MAX_OLD versus SWELL_MAXDUR_MAX.
            SWELL_MAXDUR_RANGE_OLD = "The Waveform Capture Maximum Duration must be between " + 10.ToString() + " and " + SWELL_MAXDUR_MAX_OLD.ToString() + " cycles.";
            SWELL_MAXDUR_RANGE = "The Waveform Capture Maximum Duration must be between " + 10.ToString() + " and " + SWELL_MAXDUR_MAX.ToString() + " cycles.";
            ACFREQTIME_RANGE = "The AC Frequency Time must be between " + 10.ToString() + " seconds and " + 30.ToString() + " minutes.";
            ACFREQBAND_RANGE = "The AC Frequency Band must be between " + 0.5f.ToString("0.0") + "Hz and " + 5f.ToString("0.0") + "Hz.";
            SHUTDOWN_RANGE = "The Shutdown Time must be between " + 5.ToString() + " and " + 600.ToString() + " secs.";
            PSTIME_RANGE = "The Periodic Snapshot Time must be between " + 1.ToString() + " and " + 60.ToString() + " minutes.";
            VOLT_LIMIT_RANGE = "The Maximum number of Sag/Surge triggers must be between " + 1.ToString() + " and " + 1000.ToString() + " events.";
            VOLT_RENOM_RANGE = "The Sag/Surge Renominal Limit must be between " + 10.ToString() + " and " + 600.ToString() + " seconds.";
            CURRTRIG_RANGE = "The Current Trigger must be between " + 1f.ToString("0.0") + " and " + CURRTRIG_MAX.ToString("0.0") + " amps.";
            CURR_LIMIT_RANGE = "The Maximum number of Current triggers must be between " + 1.ToString() + " and " + 1000.ToString() + " events.";
            CURR_RENOM_RANGE = "The Current Renominal Limit must be between " + 2.ToString() + " and " + 600.ToString() + " seconds.";
            CURR_SETTLE_RANGE = "The Current Trigger Settle Time must be between " + 5.ToString() + " and " + 100.ToString() + " cycles.";
            MEDVOLT_VMULT_RANGE = "The Medium Voltage Voltage Multiplier must be between  " + 0f.ToString() + " and " + 3000f.ToString() + ".";
            MEDVOLT_CMULT_RANGE = "The Medium Voltage Current Multiplier must be between  " + 0f.ToString() + " and " + 3000f.ToString() + ".";
            PALOGRATE_RANGE = "Phase Angle log rate must be between " + 10.ToString() + " seconds and " + 30.ToString() + " minutes.";
            NTP_TIMEOUT_RANGE = "NTP Server Timeout must be between " + 5.ToString() + " and " + 60.ToString() + " seconds.";
            LOGSFULL_RANGE = "Logs Full threshold must be between " + 40.ToString() + " and " + LOGSFULL_MAX.ToString() + " %.";
            EMAILPORT_RANGE = "Alarm Email Port must be between " + 1.ToString() + " and " + EMAILPORT_MAX.ToString() + ".";

            // Tooltip text is kept as fragments. The " - " and "\r\n" prefixes let a probe-type
            // heading, the option list and the per-option descriptions be appended to one another.
            ttPhaseCurr = "Phase Current Probe Type\r\n";
            ttNeuCurr = "Neutral Current Probe Type\r\n";
            ttGndCurr = "Ground Current Probe Type\r\n";
            ttCurrOptions = "200A Clamp-On - 10A Clamp-On - 3000A Rope - 6000A Rope";
            ttCurrOptDigInt = " - Gen-2 Rope";
            ttCurrOptGen3 = " - Gen-3 Rope";
            ttCurrOptDCA = " - DC Amps";
            // This description covers only the four standard probe options in ttCurrOptions. The
            // Gen-2, Gen-3 and DC Amps descriptions are kept separately so they can be added only
            // where they apply.
            ttCurrSTD = "\r\nThis option specifies the type of probe for this port.\r\n200A Clamp-On - Clamp on CT that has a fixed output of 10mV/Amp.\r\n10A Clamp-On - Clamp on CT that has a fixed output of 100mV/Amp.\r\n3000A Rope - 3000 Amp Rogowski coils - Probes must be set to 1 mV/Amp.\r\n6000A Rope - 6000 Amp Rogowski coils - Probes must be set to 0.5 mv/Amp.";
            ttCurrDigInt = "\r\nGen-2 Rope - Second Gen Rogowski coils - Without box.";
            ttCurrGen3 = "\r\nGen-3 Rope - Third Gen Rogowski coils.";
            ttCurrDCA = "\r\nDCA 2000/4000 - Measure DC Current with probe plugged into\r\nNeutral Current. Specify either 2000 or 4000 amp probe.";
            ttGCurrThresh = "Ground Current Trigger Threshold\r\nRange: 1.0 - 100.0 Amps\r\nAny change in full-cycle RMS Current on the Ground Current\r\nchannel greater than this value causes a Current Trigger\r\nevent and a Waveform Capture to be recorded.";
            ttDCVThresh = "DC Volts Trigger Threshold\r\nRange: 1.0 - 100.0 volts\r\nAny change in full-cycle average DC Voltage greater than this\r\nvalue causes a DCV Trigger event and a Waveform Capture to be recorded.";
            ttNCurrThresh = "Neutral Current Trigger Threshold\r\nRange: 1.0 - 1000.0 Amps\r\nAny change in full-cycle RMS Current on the Neutral Current\r\nchannel greater than this value causes a Current Trigger\r\nevent and a Waveform Capture to be recorded.";
            ttDCAThresh = "DC Current Trigger Threshold\r\nRange: 1.0 - 100.0 Amps\r\nAny change in full-cycle average DC Current greater than this\r\nvalue causes a DCA Trigger event and a Waveform Capture to be recorded.";
            ttEnableNCurr = "Enable Neutral Current Trigger\r\nUsed to capture changes in Neutral RMS Current on the Neutral channel";
            ttEnableDCA = "Enable DC Current Trigger\r\nUsed to capture changes in DC Current on the Neutral channel";
            ttEnableGCurr = "Enable Ground Current Trigger\r\nUsed to capture changes in Ground RMS Current on the Ground channel";
            ttEnableDCV = "Enable DC Volts Trigger\r\nUsed to capture changes in DC Volts on the Ground channel";
            // The peripheral log-rate tooltip follows the same split as the messages above: a
            // shared heading plus a minutes-only text or a text starting at 4 seconds.
            ttPeriphLogRate1 = "Peripherals Log Rate\r\n";
            ttPeriphLogRateold = "Range: 1 - 30 Minutes\r\nThe interval at which the peripheral readings\r\nare taken and logged.";
            ttPeriphLogRateNew = "Range: 4 secs to 30 Minutes\r\nThe interval at which the peripheral readings\r\nare taken and logged.";
            // With -1 for m_TimeZoneIdx, no zone counts as selected until the device's zone is
            // matched further down.
            m_PeriphReadings = new List<PeriphReading>();
            m_TempHum = "";
            m_TimeZoneIdx = -1;
            m_SetupPath = "";
            m_PeriphSortCol = 2;
            m_PeriphConfig = new List<PeriphConfig>();
            m_SiteID = "";
            // Entry 0 of SAT_TYPES is an empty string, so index 0 shows no type, 1 shows "AC" and
            // 2 shows "Battery".
            SAT_TYPES = new string[] {"", "AC", "Battery" };
            m_LabelPrinter = LABEL_PRINTER_DEF;
            m_LabelDPI = LABEL_DPI_DEF;
            m_LabelPrintRate = 4;
            m_LabelDarkness = LABEL_DARKNESS_DEF;

            // InitializeComponent must run before any of the code below that touches cmbTimeZone,
            // gridPeriphs or grpCurrentProbes.
            InitializeComponent();

            // m_this is assigned only if it is still null, so the first dialog created keeps that
            // reference.
            if (m_this == null) m_this = this;

            FormatSiteListBox();

            // Get the time zone list
            m_TimeZones = new List<TimeZoneInfo>(TimeZoneInfo.GetSystemTimeZones());

            // Zones are ordered by base UTC offset, then by ordinal display name. For example, two
            // zones at UTC-05:00 are ordered by comparing their display names character by
            // character.
            m_TimeZones.Sort(delegate (TimeZoneInfo left, TimeZoneInfo right)
            {
                int result = left.BaseUtcOffset.CompareTo(right.BaseUtcOffset);
                if (result != 0) return result;
                return string.CompareOrdinal(left.DisplayName, right.DisplayName);
            });

            // Combo box items are added in the sorted list order, so a combo index is also an
            // index into m_TimeZones. The selection loop below relies on this.
            foreach (TimeZoneInfo tzi in m_TimeZones)
            {
                cmbTimeZone.Items.Add(tzi.DisplayName);
            }

            G3Client g3;

            g3 = new G3Client(); // Initialize client structure 
            // A negative result means no connection was made, so this exit does not call
            // Disconnect.
            if (MainMenu.Connect(ref g3) < 0)
            {
                m_Failed = true;
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            TimeZoneInformation tzinfo = new TimeZoneInformation();
            G3Commands g3c = new G3Commands();

            G3Commands.ReturnCodes ret;

            // Get the current time zone info
            ret = g3c.GetTimeZone(g3, ref tzinfo);
            // A ReturnCodes failure here is a communication failure and is fatal to the dialog.
            // This differs from a negative retcode inside a reply, which some reads below
            // tolerate.
            if (ret != G3Commands.ReturnCodes.SUCCESS)
            {
                m_Failed = true;
                MainMenu.Disconnect(ref g3);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The current and edited ("New") system configurations both start from the one held by
            // MainMenu. Later code can change m_SysConfigNew and compare it against m_SysConfig.
            m_SysConfig = MainMenu.GetSysConfig();
            m_SysConfigNew = m_SysConfig;

            // Get the alarm configuration
            MSG_ALARM_CONFIG_RESP alam = new MSG_ALARM_CONFIG_RESP();
            ret = g3c.GetAlarmConfig(g3, ref alam);
            if (ret != G3Commands.ReturnCodes.SUCCESS)
            {
                m_Failed = true;
                MainMenu.Disconnect(ref g3);
                MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // If the device answers but reports an error, the dialog still opens.
            // DefaultAlarmConfig fills m_AlarmConfigNew, which is then taken as the current
            // config, so both start out equal.
            if (alam.retcode < 0)
            {
                MessageBox.Show("Unable to read the Alarm Config.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DefaultAlarmConfig();
                m_AlarmConfig = m_AlarmConfigNew;
            }
            else
            {
                // An alarm configuration with version 0 is handled as version 2 from here on.
                if (alam.alarmcfg.ver == 0)
                {
                    alam.alarmcfg.ver = 2;
                }
                m_AlarmConfigNew = m_AlarmConfig = alam.alarmcfg;
            }

            // Both flags stay false unless the firmware version is at least 26 and the
            // corresponding read returns a non-negative retval.
            m_NetEnabled = false;
            m_WiFiEnabled = false;

            if (m_SysConfig.ver >= 26)
            {
                // Get the network configuration
                MSG_NETCONFIG net = new MSG_NETCONFIG();
                ret = g3c.GetNetConfig(g3, ref net);
                if (ret != G3Commands.ReturnCodes.SUCCESS)
                {
                    m_Failed = true;
                    MainMenu.Disconnect(ref g3);
                    MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A negative retval for the network config shows a message but continues with
                // networking disabled. A negative WiFi retval below is skipped silently.
                if (net.retval < 0)
                {
                    MessageBox.Show("Unable to read the Network Configuration.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    m_NetEnabled = true;
                    m_NetConfig = net;
                }

                MSG_WIFICONFIG wifi = new MSG_WIFICONFIG();
                ret = g3c.GetWiFiConfig(g3, ref wifi);
                if (ret != G3Commands.ReturnCodes.SUCCESS)
                {
                    m_Failed = true;
                    MainMenu.Disconnect(ref g3);
                    MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (wifi.retval >= 0)
                {
                    m_WiFiEnabled = true;
                    m_WiFiConfig = wifi;
                }

                // The current-probe group is usable only on firmware version 26 or later, the same
                // version that gates the network reads.
                grpCurrentProbes.Enabled = true;
            }
            else
            {
                grpCurrentProbes.Enabled = false;
            }

            // The first table column holds uint values. Every other column holds strings, whatever
            // the peripheral data is.
            PeriphTable = new DataTable("PeripheralTable");

            PeriphTable.Columns.Add(PeriphCols[0], typeof(uint));
            for (int i = 1; i < PeriphCols.Length; i++)
            {
                PeriphTable.Columns.Add(PeriphCols[i], typeof(string));
            }

            // On firmware version 45 or later, opening setup also resets the device's auto-start
            // parameters. That reset is a device write, not just a read.
            if (m_SysConfig.ver >= 45)
            {
                // Reset the auto start parameters
                ret = g3c.ResetAutoStart(g3);
                if (ret != G3Commands.ReturnCodes.SUCCESS)
                {
                    m_Failed = true;
                    MainMenu.Disconnect(ref g3);
                    MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Only in setup mode on firmware 55 or later, the calibration due date is read from
            // the database. It is converted to a time_t value and written into both system
            // configurations so they stay equal.
            if (MainForm.m_SetupModeCmd && m_SysConfig.ver >= 55)
            {
                DateTime calDueDate;
                calDueDate = DBConnection.GetCalDueDate(m_SysConfig.systemid);
                m_SysConfig.calexpdate = m_SysConfigNew.calexpdate = Utils.DateTime2Time_T(calDueDate);
            }

            // The device is released here. Everything after this point works only on local data,
            // the database or the registry.
            MainMenu.Disconnect(ref g3);

            // A calibration-load failure ends construction with m_Failed set. No message is shown
            // at this point.
            if (!RxSetupDialog.GetHFLFCal(ref m_HFLFCal))
            {
                m_Failed = true;
                return;
            }

            if (!FillPeriphsTable())
            {
                m_Failed = true;
                return;
            }

            // Grid column 0 is the fixed header column. Data column i therefore appears at grid
            // column i+1, which is why the caption loop offsets by one. Grid column 1, the uint
            // column, is hidden along with column 0.
            gridPeriphs.DataSource = PeriphTable;
            gridPeriphs.AllowEditing = true;
            gridPeriphs.AllowSorting = AllowSortingEnum.SingleColumn;
            gridPeriphs.AllowAddNew = false;
            gridPeriphs.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            gridPeriphs.Cols[0].Visible = false;
            gridPeriphs.Cols[1].Visible = false;

            for (int i = 0; i < PeriphCols.Length; i++)
            {
                gridPeriphs.Cols[i+1].Caption = PeriphCols[i];
            }

            //Set Fonts and colors for the headers.
            Font hdrFont = new Font(gridPeriphs.Cols[0].StyleDisplay.Font, FontStyle.Bold);
            gridPeriphs.Rows[0].StyleDisplay.Font = hdrFont;
            gridPeriphs.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridPeriphs.Cols[1].StyleDisplay.Font = hdrFont;
            gridPeriphs.Cols[1].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;

            gridPeriphs.Cols[1].AllowEditing = false;
            gridPeriphs.Cols[1].Style.BackColor = Color.LightGray;

            gridPeriphs.Cols[2].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridPeriphs.Cols[2].AllowEditing = false;
            gridPeriphs.Cols[2].Style.BackColor = Color.LightGray;

            gridPeriphs.Cols[3].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            // Before firmware 29, column 3 is grey and read-only, and its width is set to 0 below,
            // so it is effectively hidden. From 29 onward it is editable with a white background.
            if (m_SysConfig.ver < 29)
            {
                gridPeriphs.Cols[3].AllowEditing = false;
                gridPeriphs.Cols[3].Style.BackColor = Color.LightGray;
            }
            else
            {
                gridPeriphs.Cols[3].AllowEditing = true;
                gridPeriphs.Cols[3].Style.BackColor = Color.White;
            }

            gridPeriphs.Cols[4].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridPeriphs.Cols[4].AllowEditing = false;
            gridPeriphs.Cols[4].Style.BackColor = Color.LightGray;

            gridPeriphs.Cols[5].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridPeriphs.Cols[5].AllowEditing = false;
            gridPeriphs.Cols[5].Style.BackColor = Color.LightGray;
 
            gridPeriphs.Cols[2].Width = 60;
            if (m_SysConfig.ver < 29)
            {
                gridPeriphs.Cols[3].Width = 0;
            }
            else
            {
                gridPeriphs.Cols[3].Width = 170;
            }
            // Column 4's width is taken from the NUM_SAMPLES constant.
            gridPeriphs.Cols[4].Width = NUM_SAMPLES;
            gridPeriphs.Cols[5].Width = 70;

            // m_IgnoreInit stays true while SelectedIndex is set from the device's zone. If the
            // device reports an empty standard name, the flag is cleared first and "Eastern
            // Standard Time" is selected with the flag false.
            m_IgnoreInit = true;
            if (tzinfo.StandardName == "")
            {
                m_IgnoreInit = false;
                tzinfo.StandardName = "Eastern Standard Time";
            }
            // Zones are matched on StandardName, and the first match wins. If none matches, the
            // combo selection and m_TimeZoneIdx are left unchanged, which is -1 at first.
            for (int i = 0; i < m_TimeZones.Count; i++)
            {
                if (m_TimeZones[i].StandardName == tzinfo.StandardName)
                {
                    cmbTimeZone.SelectedIndex = m_TimeZoneIdx = i;
                    break;
                }
            }
            m_IgnoreInit = false;

            // The site ID comes from the system configuration read earlier, not from the device
            // reads in this constructor.
            m_SiteID = m_SysConfig.siteid;
            labCurrSiteID.Text = "Current Site ID: " + m_SiteID;

            txtWiredTempHum.Text = "";

            // GetRegistryVals runs before the sort, and the sort reads m_PeriphSortOrder and
            // m_PeriphSortCol. Column 2 is the default sort column set above.
            GetRegistryVals();

            SortFlags sf;
            // A sort order of 0 means ascending. Any other value means descending.
            if (m_PeriphSortOrder == 0)
            {
                sf = SortFlags.Ascending;
            }
            else
            {
                sf = SortFlags.Descending;
            }

            gridPeriphs.Sort(sf, m_PeriphSortCol);

            // The counts, free-log figure and site list are refreshed before FillForm copies
            // m_SysConfig into the controls. DrawForm runs last, after the peripheral lists are
            // filled.
            UpdatePidCount();
            UpdateLogsFree();
            UpdateSiteList();

            FillForm(m_SysConfig);
            FillFPPeriphs();
            DrawForm();
        }
    }
}
