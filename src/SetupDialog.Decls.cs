using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AlveLix
{
    public partial class SetupDialog : Form
    {
        // Limits. The tooltips in the designer state the same ranges.
        const float SAGSURGE_MAX = 30f;             // Sag/surge start and end, percent of nominal
        const float CURRTRIG_MAX = 1000f;           // Current trigger, amps
        const int QUIET_TIME_MAX = 300;             // Alarm quiet time, seconds
        const int ALARM_TEMPMINMAX_MAX = 120;       // Alarm temperature min/max, degrees
        const int ALARM_AIRPMINMAX_MIN = -75;       // Alarm air pressure min/max, psi
        const int ALARM_AIRPMINMAX_MAX = 175;
        const int ALARM_TRANSSPLIT_MAX = 1000;      // Transient split time, uSecs
        const int SWELL_MAXDUR_MAX_OLD = 600;       // Waveform capture duration, cycles, before version 33
        const int SWELL_MAXDUR_MAX = 2400;          // Waveform capture duration, cycles
        const int LOGSFULL_MAX = 90;                // Logs full alarm threshold, percent
        const int EMAILPORT_MAX = 65535;            // Alarm e-mail port

        // Offset test limits, the same values RxSetupDialog uses.
        const int NUM_SAMPLES = 50;
        const int FLEX_NORMAL_OFFSET = 0x8000;
        const int FLEX_MAX_OFFSET_DIFF = 260;
        const int G6_NORMAL_OFFSET = 0x20000;
        const int G6_MAX_OFFSET_DIFF = 500;

        // DCX battery voltage for 100% and 0%, as MeterForm shows it.
        const float BAT_VOLTS_100PERC = 3.15f;
        const float BAT_VOLTS_ZEROPERC = 2.3f;

        // Alarm enable bits above the four fixed ones (1 power fail, 2 sag/surge, 4 0V transients, 8 transients).
        const uint ALARMS_TEMP = 16u;
        const uint ALARMS_HUM = 32u;
        const uint ALARMS_AIRP = 64u;
        const uint ALARMS_LOGSFULL = 128u;

        // Current probe names, as the probe lists show them, and their multipliers.
        const string CURRSTR_AEMC = "Clamp-On";
        const string CURRSTR_10A_AEMC = "10A Clamp-On";
        const string CURRSTR_1000A_AEMC = "1000A Clamp-On";
        const string CURRSTR_10A_GARDAVEL = CURRSTR_10A_AEMC;       // Same probe (type 7) on the neutral and ground lists
        const string CURRSTR_1000A_GARDAVEL = CURRSTR_1000A_AEMC;   // Same probe (type 9) on the neutral and ground lists
        const string CURRSTR_3000AMP = "3000 Amp";
        const string CURRSTR_6000AMP = "6000 Amp";
        const string CURRSTR_DIGINTEG = "Dig Integ";
        const string CURRSTR_GEN3 = "Gen-3";
        const string CURRSTR_DCA_2000 = "DCA 2000";
        const string CURRSTR_DCA_4000 = "DCA 4000";
        const string CURRSTR_DCVOLTS = "DC Volts";
        const float CURRMULT_10A_AEMC = 0.25f;                      // 4V = 1000A
        const float CURRMULT_10A_GARDAVEL = CURRMULT_10A_AEMC;
        const float CURRMULT_GEN3 = 3.0f / 26.3f;                   // 26.3V = 3000A

        // AC frequency modes and front panel choices, as the designer lists them.
        const string ACFREQ_MODE_STRFIXED = "Fixed";
        const string ACFREQ_MODE_STRAUTO = "Auto";
        const string ACFREQ_MODE_STRAUTO5060 = "Auto-50/60";
        const string FPINFO_NONE = "None";
        const string FPINFO_PA = "Phase Angle";
        const string FPINFO_DCVA = "DC (V, A)";
        const string FPTOT_KVAKW = "Total (kVA, kW)";

        // Registry value names under MainForm.ProgKey, and the cal label printer defaults.
        const string SETUP_PATH = "SetupPath";
        const string SETUP_PERIPH_SORT_COL = "SetupPeriphSortCol";
        const string SETUP_PERIPH_SORT_ORDER = "SetupPeriphSortOrder";
        const string LABEL_PRINTER = "LabelPrinter";
        const string LABEL_DPI = "LabelDPI";
        const string LABEL_PRINT_RATE = "LabelPrintRate";
        const string LABEL_DARKNESS = "LabelDarkness";
        const string LABEL_PRINTER_DEF = "Label Printer";
        const int LABEL_DPI_DEF = 203;
        const int LABEL_DARKNESS_DEF = 15;

        // Range messages and tooltip texts, built in the constructor.
        string HFMIN_RANGE, SHAPEMIN_RANGE, HF0V_RANGE, SHAPE0V_RANGE;
        string SAGSTART_RANGE, SAGEND_RANGE, SURGESTART_RANGE, SURGEEND_RANGE, SAGSTARTEND_INVALID, SURGESTARTEND_INVALID;
        string GCURRTHRESH_RANGE, GCURRLIMIT_RANGE;
        string RMSVILOGRATE_RANGE, ACFREQLOGRATE_RANGE, PERIPHLOGRATE_RANGE, PERIPHLOGRATE2_RANGE, POWERLOGRATE_RANGE;
        string HARMSLOGRATE_RANGE, THDLOGRATE_RANGE, SYMMCOMPLOGRATE_RANGE, PALOGRATE_RANGE, WEEKS_RANGE;
        string QUIET_TIME_RANGE, ALARM_SAGSURGE_RANGE, ALARM_TEMPMINMAX_RANGE, ALARM_HUMMINMAX_RANGE, ALARM_AIRPMINMAX_RANGE;
        string ALARM_TRANSSPLIT_RANGE, ALARM_TRANS0V_RANGE, ALARM_TRANSLOWHIGH_RANGE, LOGSFULL_RANGE, EMAILPORT_RANGE;
        string SWELL_PREBUFF_RANGE, SWELL_POSTBUFF_RANGE, SWELL_MAXDUR_RANGE_OLD, SWELL_MAXDUR_RANGE;
        string ACFREQTIME_RANGE, ACFREQBAND_RANGE, SHUTDOWN_RANGE, PSTIME_RANGE, NTP_TIMEOUT_RANGE;
        string VOLT_LIMIT_RANGE, VOLT_RENOM_RANGE, CURRTRIG_RANGE, CURR_LIMIT_RANGE, CURR_RENOM_RANGE, CURR_SETTLE_RANGE;
        string MEDVOLT_VMULT_RANGE, MEDVOLT_CMULT_RANGE;
        string ttPhaseCurr, ttNeuCurr, ttGndCurr, ttCurrOptions, ttCurrOptDigInt, ttCurrOptGen3, ttCurrOptDCA;
        string ttCurrSTD, ttCurrDigInt, ttCurrGen3, ttCurrDCA, ttGCurrThresh, ttDCVThresh, ttNCurrThresh, ttDCAThresh;
        string ttEnableNCurr, ttEnableDCA, ttEnableGCurr, ttEnableDCV, ttPeriphLogRate1, ttPeriphLogRateold, ttPeriphLogRateNew;
        string[] SAT_TYPES;

        /// <summary>
        /// Set when the constructor could not read what the dialog needs; the dialog is then not shown.
        /// </summary>
        public bool m_Failed = false;
        public string m_SiteID;

        // The configs as read from the monitor, and the copies being edited.
        MSG_SYS_CONFIG m_SysConfig, m_SysConfigNew;
        MSG_ALARM_CONFIG m_AlarmConfig, m_AlarmConfigNew;
        MSG_NETCONFIG m_NetConfig;
        MSG_WIFICONFIG m_WiFiConfig;
        HFLFChanCalType m_HFLFCal;
        bool m_ConfigChanged, m_AlarmConfigChanged, m_NetConfigChanged, m_WiFiConfigChanged, m_PeriphConfigChanged;
        bool m_NetEnabled, m_WiFiEnabled, m_IgnoreInit;

        MSG_GET_SITEINFO_RESP[] m_SiteInfoList;
        // Shared with the site list thread.
        volatile bool m_UpdateSiteListActive, m_KillUpdateSiteList;
        long m_BytesFree, m_TotalBytes, m_BytesUsed;

        List<PeriphConfig> m_PeriphConfig;
        List<PeriphReading> m_PeriphReadings;
        List<TimeZoneInfo> m_TimeZones;
        int m_TimeZoneIdx;
        string m_SetupPath, m_TempHum;
        int m_PeriphSortCol, m_PeriphSortOrder;
        string m_LabelPrinter;
        int m_LabelDPI, m_LabelPrintRate, m_LabelDarkness;
        float m_GainTestLimitV, m_GainTestLimitI;

        /// <summary>
        /// Builds PeriphTable from the monitor's peripheral config: one row per probe, and for a
        /// DCX probe (50000-50999) one row per string, "-01" to "-10", then its "-bat" row, as
        /// AddPidToGrid adds them. Notes are one per row, in row order.
        /// </summary>
        private bool FillPeriphsTable()
        {
            List<PeriphConfig> config = MainMenu.GetPeriphConfig();
            if (config == null)
                return false;

            m_PeriphConfig.Clear();
            PeriphTable.Rows.Clear();
            for (int i = 0; i < config.Count && m_PeriphConfig.Count < GetMaxSats(); i++)
            {
                PeriphConfig pc = new PeriphConfig();
                pc.pid = config[i].pid;
                pc.ptype = config[i].ptype;
                pc.notes = new List<string>(config[i].notes);
                m_PeriphConfig.Add(pc);
                if (pc.pid == 0)
                    continue;

                if (pc.pid >= 50000 && pc.pid < 51000)
                {
                    for (int j = 1; j <= 10; j++)
                    {
                        string note = (j <= pc.notes.Count) ? pc.notes[j - 1] : "";
                        PeriphTable.Rows.Add(PeriphTable.Rows.Count, pc.pid.ToString() + "-" + j.ToString("D2"), note, "DCX", "");
                    }
                    PeriphTable.Rows.Add(PeriphTable.Rows.Count, pc.pid.ToString() + "-bat", "", "DCX", "");
                }
                else
                {
                    string note = (pc.notes.Count > 0) ? pc.notes[0] : "";
                    PeriphTable.Rows.Add(PeriphTable.Rows.Count, pc.pid.ToString(), note, MainMenu.GetPeriphStr(pc.ptype), "");
                }
            }
            return true;
        }

        /// <summary>
        /// Puts the readings of butReadPeriphs into the table. m_PeriphReadings holds one entry per
        /// probe of m_PeriphConfig with a nonzero pid, in the same order. The type found is written
        /// too, so it is saved with the peripheral config. A DCX probe has 11 values: strings 1-10,
        /// then the battery.
        /// </summary>
        private void FillPeriphs()
        {
            int r = 0;
            for (int i = 0; i < m_PeriphConfig.Count && r < m_PeriphReadings.Count; i++)
            {
                if (m_PeriphConfig[i].pid == 0)
                    continue;

                PeriphReading pr = m_PeriphReadings[r++];
                string pid = m_PeriphConfig[i].pid.ToString();
                foreach (DataRow row in PeriphTable.Rows)
                {
                    string sernum = row[1].ToString();
                    int val = -1;
                    if (sernum == pid)
                        val = 0;
                    else if (sernum == pid + "-bat")
                        val = 10;
                    else if (sernum.StartsWith(pid + "-") && int.TryParse(sernum.Substring(pid.Length + 1), out val))
                        val--;
                    if (val < 0)
                        continue;

                    row[3] = MainMenu.GetPeriphStr(pr.ptype);
                    row[4] = (val < pr.vals.Count) ? pr.vals[val] : "";
                }
            }
        }

        /// <summary>
        /// Shows the alarm config being edited. The enable box follows sysconfig.enablealarms.
        /// Setting the boxes runs their handlers, which leave the config as it is, so the changed
        /// flag is put back afterwards.
        /// </summary>
        private void FillAlarmConfig(MSG_SYS_CONFIG sysconfig)
        {
            bool changed = m_AlarmConfigChanged;

            butEnableAlarms.Checked = (sysconfig.enablealarms != 0);
            txtQuietTime.Text = m_AlarmConfigNew.quiettime.ToString();

            uint flags = m_AlarmConfigNew.enableflags;
            ChkPowerFailure.Checked = (flags & 1u) != 0;
            chkSagSurge.Checked = (flags & 2u) != 0;
            chk0VTransients.Checked = (flags & 4u) != 0;
            chkTransients.Checked = (flags & 8u) != 0;
            chkTemp.Checked = (flags & ALARMS_TEMP) != 0;
            chkHumidity.Checked = (flags & ALARMS_HUM) != 0;
            chkAirP.Checked = (flags & ALARMS_AIRP) != 0;
            chkLogsFull.Checked = (flags & ALARMS_LOGSFULL) != 0;

            txtSagPerc.Text = m_AlarmConfigNew.sagthresh.ToString("0.0");
            txtSurgePerc.Text = m_AlarmConfigNew.surgethresh.ToString("0.0");
            txtTempMin.Text = m_AlarmConfigNew.mintemp.ToString();
            txtTempMax.Text = m_AlarmConfigNew.maxtemp.ToString();
            txtHumidityMin.Text = m_AlarmConfigNew.minhum.ToString();
            txtHumidityMax.Text = m_AlarmConfigNew.maxhum.ToString();
            txtAirPMin.Text = m_AlarmConfigNew.minairp.ToString();
            txtAirPMax.Text = m_AlarmConfigNew.maxairp.ToString();
            txtLogsFull.Text = (m_AlarmConfigNew.ver >= 2) ? m_AlarmConfigNew.logsfull.ToString() : "";
            txtTransSplit.Text = m_AlarmConfigNew.transsplit.ToString();
            txtTrans0V.Text = m_AlarmConfigNew.ngtranspeak.ToString();
            txtTransLow.Text = m_AlarmConfigNew.translow.ToString();
            txtTransHigh.Text = m_AlarmConfigNew.transhigh.ToString();

            listAlarmEmail.Items.Clear();
            if (m_AlarmConfigNew.toemailsaddr != null)
            {
                foreach (ALARM_EMAIL_TYPE email in m_AlarmConfigNew.toemailsaddr)
                {
                    if (!string.IsNullOrEmpty(email.str))
                        listAlarmEmail.Items.Add(email.str);
                }
            }
            txtEmailSubject.Text = m_AlarmConfigNew.emailsubject;

            m_AlarmConfigChanged = changed;
        }

        /// <summary>
        /// Shows the Ethernet config. The group is usable only when the monitor answered it (version
        /// 26 and up); the address fields only in static mode. There are no Wi-Fi controls.
        /// </summary>
        private void FillNetwork()
        {
            grpEthernet.Enabled = m_NetEnabled;
            radEthAuto.Checked = (m_NetConfig.autoip != 0);
            radEthStatic.Checked = !radEthAuto.Checked;
            ctrEthIPAddress.Text = m_NetConfig.ipaddress;
            ctrlEthNetMask.Text = m_NetConfig.subnetmask;
            ctrlEthGateway.Text = m_NetConfig.gateway;
            ctrEthIPAddress.Enabled = radEthStatic.Checked;
            ctrlEthNetMask.Enabled = radEthStatic.Checked;
            ctrlEthGateway.Enabled = radEthStatic.Checked;
        }

        /// <summary>
        /// The probe list text for a probe type code (CurrProbeType), or "" for an unknown code.
        /// </summary>
        private string GetCurrProbStr(int probeType)
        {
            switch ((CurrProbeType)probeType)
            {
                case CurrProbeType.PROBE_AEMC: return CURRSTR_AEMC;
                case CurrProbeType.PROBE_3000AMP: return CURRSTR_3000AMP;
                case CurrProbeType.PROBE_6000AMP: return CURRSTR_6000AMP;
                case CurrProbeType.PROBE_DIGINT: return CURRSTR_DIGINTEG;
                case CurrProbeType.PROBE_DCVOLTS: return CURRSTR_DCVOLTS;
                case CurrProbeType.PROBE_DCA_2000: return CURRSTR_DCA_2000;
                case CurrProbeType.PROBE_DCA_4000: return CURRSTR_DCA_4000;
                case CurrProbeType.PROBE_10A_AEMC: return CURRSTR_10A_AEMC;
                case CurrProbeType.PROBE_GEN3_ROPE: return CURRSTR_GEN3;
                case CurrProbeType.PROBE_1000A_AEMC: return CURRSTR_1000A_AEMC;
                default: return "";
            }
        }

        /// <summary>
        /// Reads a value under MainForm.ProgKey, first writing def if the value is missing.
        /// </summary>
        private static object GetRegistryVal(string name, object def)
        {
            if (Registry.GetValue(MainForm.ProgKey, name, null) == null)
                Registry.SetValue(MainForm.ProgKey, name, def);
            return Registry.GetValue(MainForm.ProgKey, name, def);
        }

        /// <summary>
        /// Peripheral sort, setup file folder and label printer settings, with the current values
        /// as defaults; the gain test limits are RxSetupDialog's.
        /// </summary>
        private void GetRegistryVals()
        {
            m_PeriphSortCol = (int)GetRegistryVal(SETUP_PERIPH_SORT_COL, m_PeriphSortCol);
            m_PeriphSortOrder = (int)GetRegistryVal(SETUP_PERIPH_SORT_ORDER, m_PeriphSortOrder);
            m_SetupPath = (string)GetRegistryVal(SETUP_PATH, m_SetupPath);
            m_LabelPrinter = (string)GetRegistryVal(LABEL_PRINTER, m_LabelPrinter);
            m_LabelDPI = (int)GetRegistryVal(LABEL_DPI, m_LabelDPI);
            m_LabelPrintRate = (int)GetRegistryVal(LABEL_PRINT_RATE, m_LabelPrintRate);
            m_LabelDarkness = (int)GetRegistryVal(LABEL_DARKNESS, m_LabelDarkness);
            try
            {
                m_GainTestLimitV = Convert.ToSingle(GetRegistryVal(RxSetupDialog.KEY_GAINTESTLIMIT_V, 4f));
                m_GainTestLimitI = Convert.ToSingle(GetRegistryVal(RxSetupDialog.KEY_GAINTESTLIMIT_I, 4f));
            }
            catch
            {
                m_GainTestLimitV = m_GainTestLimitI = 4f;
            }
        }

        private void SaveRegistryVals()
        {
            Registry.SetValue(MainForm.ProgKey, SETUP_PERIPH_SORT_COL, m_PeriphSortCol);
            Registry.SetValue(MainForm.ProgKey, SETUP_PERIPH_SORT_ORDER, m_PeriphSortOrder);
        }
    }
}
