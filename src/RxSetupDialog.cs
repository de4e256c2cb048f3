/*
 * Builds the receiver setup dialog. On construction it reads firmware versions from the connected
 * unit, loads stored settings and the system configuration, and fetches the channel calibration
 * table. It then fills and enables the controls and starts two background threads, one for RAID
 * status and one listening for temperature probes. FillForm copies the configuration into edit
 * boxes and then calls DrawForm, which enables or disables the editing and calibration controls
 * depending on whether the unit is sampling, and chooses which clock-test group to show by system
 * type. GetVers opens a connection, asks for the OS version and a list of revision strings, and
 * disconnects on every exit path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Resources;
using Microsoft.Win32;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Port numbers for temperature probe traffic, one used with UDP and one with IP.
        /// </summary>
        const int TEMP_PROBE_UDP_PORT = 5770;
        const int TEMPPROBE_IP_PORT = 6606;

        const uint TEMPCMD_GET_CONFIG = 20000;
        const uint TEMPCMD_SET_CONFIG = 20002;

        /// <summary>
        /// Channel and sample counts: 16 low-frequency channels, 10 high-frequency channels, 512
        /// high-frequency samples, and 50 samples per reading.
        /// </summary>
        const int NUM_LF_CHANNELS = 16;
        const int NUM_HF_CHANNELS = 10;
        const int NUM_HF_SAMPLES = 512;
        const int NUM_SAMPLES = 50;

        /// <summary>
        /// Three sets of offset limits follow, for the standard, Flex and G6 families. Each set has
        /// a nominal offset, a maximum allowed difference from it, and a maximum allowed range.
        /// </summary>
        const int NORMAL_OFFSET = 2048;
        const int NORMAL_HFOFFSET = 2048;
        const int MAX_OFFSET_DIFF = 40;
        const int MAX_OFFSET_RANGE = 10;

        const int FLEX_NORMAL_OFFSET = 0x8000;
        const int FLEX_MAX_OFFSET_DIFF = 260;
        const int FLEX_MAX_OFFSET_RANGE = 30;

        const int G6_NORMAL_OFFSET = 0x20000;
        const int G6_MAX_OFFSET_DIFF = 500;
        const int G6_MAX_OFFSET_RANGE = 100;

        /// <summary>
        /// Value names for settings kept in the registry: firmware file paths, the test fixture,
        /// fixture ranges and count-test parameters.
        /// </summary>
        const string KEY_FPGAANA_FPATH = "FPGAAnaFPath";
        const string KEY_FPGADIG_FPATH = "FPGADigFPath";
        const string KEY_DSP_FPATH = "DSPFPath";
        const string KEY_TESTFIXTURE = "TestFixture";

        const string KEY_AC_RANGE_VOLTS = "RangeVolts";
        const string KEY_AC_RANGE_NGVOLTS = "RangeNGVolts";
        const string KEY_AC_RANGE_CURR = "RangeCurr";
        const string KEY_AC_RANGE_GCURR = "RangeGCurr";
        const string KEY_AC_HFRANGE_VOLTS = "HFRangeVolts";
        const string KEY_AC_HFRANGE_NGVOLTS = "HFRangeNGVolts";
        const string KEY_AC_IP_ADDRESS = "ACIPAddress";

        const string KEY_CT_BLOCKSIZE = "BlockSize";
        const string KEY_CT_REPS = "Repititions";

        /// <summary>
        /// High-frequency default offset with its noise and offset limits. The G6 set keeps the
        /// same 20 and 40 limits but uses a different default offset.
        /// </summary>
        const int HF_DEFAULT_OFFSET = 2048;
        public const int HF_NOISE_LIMIT = 20;
        public const int HF_OFFSET_LIMIT = 40;

        const int G6_HF_DEFAULT_OFFSET = 0x1FE7;
        public const int G6_HF_NOISE_LIMIT = 20;
        public const int G6_HF_OFFSET_LIMIT = 40;

        /// <summary>
        /// Default gain-test limits in percent. The edit boxes show them with one decimal, for
        /// example 4 shows as "4.0".
        /// </summary>
        public const float DEFAULT_GAINTESTLIMITV = 4;
        public const float DEFAULT_GAINTESTLIMITI = 4;
        /// <summary>
        /// Gain-test limits currently in effect for voltage and current. FillForm displays them, so
        /// they must be set before it runs.
        /// </summary>
        float m_GainTestLimitV;
        float m_GainTestLimitI;

        /// <summary>
        /// Clock adjustment value. The constructor resets it to zero and disables the save button
        /// at the same time.
        /// </summary>
        float m_NTPClockAdj = 0;

        const float PEAK_HFVOLTS = 300;
        const int HFNUMSAMPS = 150;
        const float HFFREQ = 15000;

        // low frequency gains and offsets
        const float VOLTS_GAIN_DEFAULT = (float).6 * (-1);
        /// <summary>
        /// Each gain default is paired with a tolerance limit. The _FLEX variants have defaults of
        /// smaller magnitude and, for most channels, tighter limits.
        /// </summary>
        const float VOLTS_GAIN_LIMIT = (float).02;
        const float VOLTS_GAIN_DEFAULT_FLEX = (float)(-0.0395);
        const float VOLTS_GAIN_LIMIT_FLEX = (float).02;

        /// <summary>
        /// Neutral-to-ground voltage gain: -0.14 with a 0.04 limit, or -0.019 with a 0.002 limit on
        /// Flex.
        /// </summary>
        const float NG_VOLTS_GAIN_DEFAULT = (float).14 * (-1);
        const float NG_VOLTS_GAIN_LIMIT = (float).04;
        const float NG_VOLTS_GAIN_DEFAULT_FLEX = (float)(-0.019);
        const float NG_VOLTS_GAIN_LIMIT_FLEX = (float).002;

        const float CURR_GAIN_DEFAULT = (float).61;
        const float CURR_GAIN_LIMIT = (float).02;
        const float CURR_GAIN_DEFAULT_FLEX = (float)(-0.0192);
        const float CURR_GAIN_LIMIT_FLEX = (float).002;

        /// <summary>
        /// Ground-current gain has the smallest tolerances: 0.0035, and 0.00035 on Flex.
        /// </summary>
        const float G_CURR_GAIN_DEFAULT = (float).025;
        const float G_CURR_GAIN_LIMIT = (float).0035;
        const float G_CURR_GAIN_DEFAULT_FLEX = (float)(-0.0035);
        const float G_CURR_GAIN_LIMIT_FLEX = (float).00035;

        // high frequency gains
        const float HFVOLTS_GAIN_DEFAULT = (float)1.2 * (-1);
        /// <summary>
        /// High-frequency voltage gain defaults to -1.2 with a 0.12 limit. There is only a Flex
        /// variant for the neutral-to-ground channel.
        /// </summary>
        const float HFVOLTS_GAIN_LIMIT = (float).12;
        const float NG_HFVOLTS_GAIN_DEFAULT = (float).3 * (-1);
        const float NG_HFVOLTS_GAIN_LIMIT = (float).01;
        const float NG_HFVOLTS_GAIN_DEFAULT_FLEX = (float)(-0.61);
        const float NG_HFVOLTS_GAIN_LIMIT_FLEX = (float).06;

        // general offsets
        const float GAIN_DEFAULT = 1;
        /// <summary>
        /// Offset defaults are the negated nominal offsets, so -2048 for standard and -32768
        /// (0x8000) for Flex. The limits reuse MAX_OFFSET_DIFF (40) and FLEX_MAX_OFFSET_DIFF (260)
        /// as floats.
        /// </summary>
        const float OFFSET_DEFAULT = (float)NORMAL_OFFSET * (-1);
        const float OFFSET_LIMIT = (float)MAX_OFFSET_DIFF;
        const float OFFSET_DEFAULT_FLEX = (float)FLEX_NORMAL_OFFSET * (-1);
        const float OFFSET_LIMIT_FLEX = (float)FLEX_MAX_OFFSET_DIFF;

        // default ranges
        const float DEFRANGE_VOLTS = 700;
        /// <summary>
        /// Default full-scale ranges per channel type. Voltage is 700, neutral-to-ground voltage
        /// 78.8, current 409.6, ground current 38.8, and the high-frequency ranges 150 and 50.
        /// </summary>
        const float DEFRANGE_NGVOLTS = (float)78.8;
        const float DEFRANGE_CURR = (float)409.6;
        const float DEFRANGE_GCURR = (float)38.8;
        const float DEFRANGE_HFVOLTS = 150;
        const float DEFRANGE_HFNGVOLTS = 50;

        // calibration ranges
        float m_LFRangeVolts;
        /// <summary>
        /// Working low-frequency calibration ranges, separate from the constant defaults above.
        /// </summary>
        float m_LFRangeNGVolts;
        float m_LFRangeCurr;
        float m_LFRangeGCurr;

        /// <summary>
        /// Fixture (AC) defaults match the ranges above except current, which is 1000 instead of
        /// 409.6.
        /// </summary>
        const float AC_DEFRANGE_VOLTS = 700;
        const float AC_DEFRANGE_NGVOLTS = (float)78.8;
        const float AC_DEFRANGE_CURR = 1000;
        const float AC_DEFRANGE_GCURR = (float)38.8;
        const float AC_DEFRANGE_HFVOLTS = 150;
        const float AC_DEFRANGE_HFNGVOLTS = 50;

        // high frequency ranges
        float m_HFRangeVolts;
        /// <summary>
        /// Working high-frequency ranges for voltage and neutral-to-ground voltage.
        /// </summary>
        float m_HFRangeNGVolts;

        /// <summary>
        /// Pause between calibration steps, 400 ms.
        /// </summary>
        const int CAL_WAIT = 400;  // milliseconds

        // high frequency calibration
        int m_CalLow;
        /// <summary>
        /// Low and high raw readings, with the gain and offset derived from them, for the
        /// low-frequency calibration. The HF pair holds the high-frequency readings.
        /// </summary>
        int m_CalHi;
        float m_CalGain;
        float m_CalOffset;
        int m_HFCalLow;
        int m_HFCalHi;

        // band check test globals
        const int HFADJMIN_MIN = 1;
        /// <summary>
        /// Each MIN/MAX pair bounds one configuration field: HF adjust minimum and maximum events 1
        /// to 10, adjust time 30 to 240 minutes, auto start 10 to 240 minutes, gain limit 2 to 10
        /// percent, RTC offset ±30 s, DSP adjust ±200 s, snapshot delay 5 to 600 s.
        /// </summary>
        const int HFADJMIN_MAX = 10;
        const int HFADJMAX_MIN = 1;
        const int HFADJMAX_MAX = 10;
        const int HFADJTIME_MIN = 30;
        const int HFADJTIME_MAX = 240;
        const int AUTOSTART_MIN = 10;
        const int AUTOSTART_MAX = 240;
        const float GAINTESTLIMIT_MIN = 2;
        const float GAINTESTLIMIT_MAX = 10;
        const float RTCOFFSET_MIN = -30;
        const float RTCOFFSET_MAX = 30;
        const float DSPADJ_MIN = -200;
        const float DSPADJ_MAX = 200;
        const int SNAPSHOT_DELAY_MIN = 5;
        const int SNAPSHOT_DELAY_MAX = 600;

        /// <summary>
        /// The range messages are built from the bounds, so their numbers match the constants. For
        /// example, HFADJTIME_RANGE ends "between 30 and 240 minutes." The float bounds use "0.0",
        /// so GAINTESTLIMIT_RANGE shows "2.0" and "10.0".
        /// </summary>
        string HFADJMIN_RANGE = string.Concat("The HF Adjust Min value must be between ", HFADJMIN_MIN.ToString(), " and ", HFADJMIN_MAX.ToString(), " events.");
        string HFADJMAX_RANGE = string.Concat("The HF Adjust Max value must be between ", HFADJMAX_MIN.ToString(), " and ", HFADJMAX_MAX.ToString(), " events.");
        string HFADJTIME_RANGE = string.Concat("The HF Adjust Time value must be between ", HFADJTIME_MIN.ToString(), " and ", HFADJTIME_MAX.ToString(), " minutes.");
        string AUTOSTART_RANGE = string.Concat("The Auto Start time value must be between ", AUTOSTART_MIN.ToString(), " and ", AUTOSTART_MAX.ToString(), " minutes.");
        string GAINTESTLIMIT_RANGE = string.Concat("The Gain Test Limits must be between ", GAINTESTLIMIT_MIN.ToString("0.0"), " and ", GAINTESTLIMIT_MAX.ToString("0.0"), " percent.");
        string RTCOFFSET_RANGE = string.Concat("The RTC offset value must be between ", RTCOFFSET_MIN.ToString("0.0"), " and ", RTCOFFSET_MAX.ToString("0.0"), " seconds.");
        string DSPADJ_RANGE = string.Concat("The DSP Clock Adjust value must be between ", DSPADJ_MIN.ToString("0.0"), " and ", DSPADJ_MAX.ToString("0.0"), " seconds.");
        string SNAPSHOT_DELAY_RANGE = string.Concat("The Snapshot Delay must be between ", SNAPSHOT_DELAY_MIN.ToString(), " and ", SNAPSHOT_DELAY_MAX.ToString(), " seconds.");

        /// <summary>
        /// File paths start empty until stored values are read. The constructor copies m_DSPFPath
        /// into the DSP path box.
        /// </summary>
        string m_FPGAAnaFPath = "";
        string m_FPGADigFPath = "";
        string m_DSPFPath = "";
        string m_FPath_AnalogFPGA;
        string m_FPATH_DigitalFPGA;
        string m_FPATH_DSP;
        /// <summary>
        /// Default fixture address text. FillForm shows it in the fixture IP box.
        /// </summary>
        string m_TestFixture = "testfixture";
        /// <summary>
        /// Name of the active tab, initially empty.
        /// </summary>
        string m_ActiveTabName = "";


        /// <summary>
        /// Background RAID-status thread. m_InitRaidStatus starts true, and the two flags hold
        /// over-temperature and heartbeat-disable states.
        /// </summary>
        Thread m_G6RaidStatusThread;
        bool m_InitRaidStatus=true;
        bool m_OverTempState;
        bool m_HBDisableState;

        /// <summary>
        /// UDP clients kept by the dialog, starting as an empty list.
        /// </summary>
        private List<UdpClient> m_UDPClientList=new List<UdpClient>();

        /// <summary>
        /// Count-test settings (block size and repetitions) and run state: cancel flag, test type
        /// and whether a test is active.
        /// </summary>
        int m_CTBlockSize;
        int m_CTReps;
        bool m_CTCancel;
        int m_CTType;
        bool m_CTActive;

        /// <summary>
        /// Channel calibration table filled by GetHFLFCal during construction. It is public.
        /// </summary>
        public HFLFChanCalType m_HFLFCal;
        ProgressDialog m_ProgressDialog;

        // system configuration
        MSG_SYS_CONFIG m_SysConfig;
        /// <summary>
        /// Edited copy of the configuration, assigned from m_SysConfig when the dialog is
        /// constructed.
        /// </summary>
        MSG_SYS_CONFIG m_SysConfigNew;

        /// <summary>
        /// Set when configuration values have been edited.
        /// </summary>
        bool m_ConfigChanged;

        /// <summary>
        /// Latest RAID status response, and the thread that listens for temperature probes.
        /// </summary>
        MSG_G6RAIDSTATUS_RESP m_G6RaidStatus;
        Thread m_TempProbeListenerThread;

        /// <summary>
        /// Set when reading versions or fetching calibration fails during construction. The dialog
        /// is still built, so callers must check this flag.
        /// </summary>
        public bool m_Failed = false;

        // controls
        private IContainer components;
        private Label label1;
        private TabControl tabRxSetup;
        private TabPage tabSoftware;
        private TabPage tabADTest;
        private TabPage tabCommTest;
        private TabPage tabAutoCal;
        private GroupBox grpVersions;
        private Label labOS;
        private TextBox txtDSPVer;
        private Label labDSPVer;
        private TextBox txtMonVer;
        private Label labMonVer;
        private TextBox txtOSVer;
        private TextBox txtPALVer;
        private Label labPALVer;
        private TextBox txtFPGADigVer;
        private Label labFPGADigVer;
        private TextBox txtFPGAAnaVer;
        private Label labFPGAAnaVer;
        private GroupBox grpUpdateSoftware;
        private GroupBox grpFPGA;
        private RadioButton radDigital;
        private RadioButton radAnalog;
        private TextBox txtFPGAPath;
        private Button butRestart;
        private GroupBox grpDSP;
        private Button butUpdateDSP;
        private Button butBrowseDSP;
        private TextBox txtDSPPath;
        private Button butUpdateFPGA;
        private Button butBrowseFPGA;
        private Button butCancelTest;
        private ProgressBar prgCommTest;
        private GroupBox groupBox1;
        private Button butDSPCountTest;
        private GroupBox grpMonTest;
        private Button butMonCountTest;
        private TextBox txtReps;
        private Label labRepititions;
        private TextBox txtBlockSize;
        private Label labBlockSize;
        private GroupBox grpReadADs;
        private GroupBox grpLFCal;
        private Label labLFCalChan;
        private NumericUpDown numLFCalChan;
        private TextBox txtReadADVals;
        private Button butReadADs;
        private TextBox txtLFCalOffset;
        private Label labLFCalOffset;
        private TextBox txtLFCalGain;
        private Label labLFCalGain;
        private TextBox txtLFCalRange;
        private Label labLFCalRange;
        private Button butLFCalHigh;
        private TextBox txtLFCalHigh;
        private Button butLFCalLow;
        private TextBox txtLFCalLow;
        private GroupBox grpHFCal;
        private TextBox txtHFCalRange;
        private Label labHFCalRange;
        private TextBox txtHFCalOffset;
        private Label labHFCalOffset;
        private TextBox txtHFCalGain;
        private Label labHFCalGain;
        private Label labHFCalChan;
        private NumericUpDown numHFCalChan;
        private Button butHFCalRead;
        private TextBox txtHFCalTrigger;
        private Label labHFCalTrigger;
        private Button butHFCalOffsetAll;
        private Button butHFCalGain;
        private Button butHFCalOffset;
        private Button butOK;
        private Button butStoreCal;
        private Button butSetHFTrigger;
        private GroupBox grpFixture;
        private Button butACConnect;
        private TextBox txtACIP;
        private Button butACExportCal;
        private Button butACStoreCal;
        private Button butACFetchCert;
        private GroupBox grpTFLFCal;
        private TextBox txtACLFCalRange;
        private Label label2;
        private TextBox txtACLFCalOffset;
        private Label label3;
        private TextBox txtACLFCalGain;
        private Label label4;
        private Label label5;
        private NumericUpDown numACLFCalChan;
        private Button butACLFValidate;
        private Button butACLFCalAll;
        private Button butACLFCal;
        private TextBox txtACLFCalLoHi;
        private Label labTFLoHi;
        private GroupBox grpTFHFCal;
        private Button butACHFValidate;
        private Button butACHFCalAll;
        private Button butACHFCal;
        private TextBox txtACHFCalLoHi;
        private Label label6;
        private TextBox txtACHFCalRange;
        private Label label7;
        private TextBox txtACHFCalOffset;
        private Label label8;
        private TextBox txtACHFCalGain;
        private Label label9;
        private Label label10;
        private NumericUpDown numACHFCalChan;
        private Button butACHFCalView;
        private TabPage tabConfig;
        private TextBox edSystemID;
        private Label labSystemID;
        private GroupBox grpDSPSysLog;
        private Label labDSPSysLogPerc;
        private Button butDSPSysLog;
        private Button butViewDSPSysLog;
        private GroupBox grpSysFaultLog;
        private Label labSysFautLogPerc;
        private Button butClearSysFaultLog;
        private Button butViewSysFaultLog;
        private GroupBox grpMonSysLog;
        private Label labMonSysLogPerc;
        private Button butClearMonSysLog;
        private Button butViewMonSysLog;
        private TextBox edHFAdjMin;
        private Label labHFAdjMin;
        private ToolTip toolTip1;
        private TextBox edHFAdjMax;
        private Label labHFAdjMax;
        private TextBox edHFAdjTime;
        private Label labHFAdjTime;
        private TextBox edGainLimitI;
        private TextBox edGainLimitV;
        private Label labGainLimit;
        private Label label12;
        private TextBox edAutoStart;
        private Label labAutoStart;
        private Label label11;
        private Label label14;
        private Label label13;
        private Label label15;
        private TextBox edRTCOffset;
        private Label labRTCOffset;
        private Label label17;
        private Label label16;
        private CheckBox chkMidnightClear;
        private GroupBox grpSysConfig;
        private Label labsecs;
        private TextBox edSnapshotDelay;
        private Label labSnapshotDelay;
        private DateTimePicker dtSnapshotTime;
        private Label labSnapshotTime;
        private GroupBox grpCalTests;
        private Button butGainTestView;
        private Button butGainTest;
        private Button butOffsetTest;
        private Label label18;
        private TextBox edDSPAdj;
        private Label labDSPAdj;
        private TabPage tabClockTest;
        private GroupBox grpClockTest;
        private Label labHours;
        private Label labDuration;
        private TextBox edClockTestDuration;
        private Button butStartClockTest;
        private CheckBox chkCorrectClock;
        private GroupBox groupBox2;
        private Button butGetClockDiff;
        private Label labClockDiff;
        private Button butLoopRate;
        private TabPage tabDebug;
        private Button butSendDebug;
        private Label labDebug5;
        private TextBox txtDebug5;
        private Label labDebug4;
        private TextBox txtDebug4;
        private Label labDebug3;
        private TextBox txtDebug3;
        private Label labDebug2;
        private TextBox txtDebug2;
        private Label labDebug1;
        private TextBox txtDebug1;
        private GroupBox grpG6ClockTest;
        private Label labNTPDailyCorr;
        private Button butSaveClockAdj;
        private Button butGetClockAdj;
        private Button butTest;
        private TabPage tabRaid;
        private Label labG6RaidTimeRem;
        private Label labG6RaidProgress;
        private Label labG6RaidState;
        private Button butG6RaidRepair;
        private Label labG6RaidTimeRemVal;
        private Label labG6RaidProgressVal;
        private Label labG6RaidStateVal;
        private C1.Win.C1FlexGrid.C1FlexGrid gridTempProbes;
        private GroupBox G61Charger;
        private Button butG61ChargeSet;
        private Button butG61ChargeGet;
        private Label txtChargeTime;
        private TextBox edG61ChargeTime;
        private Button butG61StartStopCharge;
        private Button butTest3;
        private Button butTest2;
        private Button butTest1;
        private TextBox edCalExpDate;
        private Label labCalExpDate;
        private CheckBox chkSimulator;
        private Button butDSPFault;


        /// <summary>
        /// Order matters here: UpdateVers → GetRegistryVals → GetSysConfig → GetHFLFCal → FillForm
        /// → start threads.
        /// </summary>
        public RxSetupDialog()
        {
            InitializeComponent();

            // A failed version read only sets m_Failed; construction continues.
            if (!UpdateVers())
            {
                m_Failed = true;
            }

            // Stored values are read before the DSP path box is filled, because that box uses
            // m_DSPFPath.
            GetRegistryVals();
            radAnalog.Checked = true;

            txtDSPPath.Text = m_DSPFPath;
            labClockDiff.Text = "";
            labNTPDailyCorr.Text = "";
            
            m_NTPClockAdj = 0;
            butSaveClockAdj.Enabled = false;

            // get system configuration
            m_SysConfig = MainMenu.GetSysConfig();
            // Both configuration fields start from the same configuration read from MainMenu.
            m_SysConfigNew = m_SysConfig;

            // GetHFLFCal fills m_HFLFCal through ref. Failure sets m_Failed but the form is still
            // filled.
            if (!GetHFLFCal(ref m_HFLFCal))
            {
                m_Failed = true;
            }


            // Runs after the configuration is loaded, because FillForm reads m_SysConfig and the
            // gain-test limits.
            FillForm();

            UpdateLFCalValues();
            UpdateHFCalValues();
            UpdateACLFCalValues();
            UpdateACHFCalValues();
            UpdateDebugValues();

            // The exit flag is cleared before the thread starts, so it is false when
            // G6RaidStatusThread first runs.
            m_threadexit = false;
            m_G6RaidStatusThread = new Thread(G6RaidStatusThread);
            m_G6RaidStatusThread.Start();

            // The probe grid is formatted before the listener thread starts, so the grid has its
            // layout before that thread runs.
            FormatTempProbeListBox();
            m_TempProbeListenerThread = new Thread(TempProbeListenerThread);
            m_TempProbeListenerThread.Start();
        }

        /// <summary>
        /// Copies m_SysConfig and the gain limits into the controls, sets up the G61 charger group,
        /// then calls DrawForm to apply enable states.
        /// </summary>
        private void FillForm()
        {
            edSystemID.Text = m_SysConfig.systemid;
            edHFAdjMin.Text = m_SysConfig.hfminevts.ToString();
            edHFAdjMax.Text = m_SysConfig.hfmaxevts.ToString();
            edHFAdjTime.Text = m_SysConfig.hftimelimit.ToString();
            edAutoStart.Text = m_SysConfig.autostart.ToString();
            edGainLimitV.Text = m_GainTestLimitV.ToString("0.0");
            edGainLimitI.Text = m_GainTestLimitI.ToString("0.0");
            edRTCOffset.Text = m_SysConfig.rtcoffset.ToString("0.000");

            // The DSP clock adjust box stays blank when the configuration version is below 45 or
            // the system type is Normal.
            if (m_SysConfig.ver < 45 || MainMenu.GetSysType() == SystemType.Normal)
            {
                edDSPAdj.Text = "";
            }
            else
            {
                edDSPAdj.Text = m_SysConfig.dspclockadj.ToString("0.000");
            }
            // Any nonzero flag value counts as checked.
            chkMidnightClear.Checked = m_SysConfig.enableresetswell == 0 ? false : true;
            edSnapshotDelay.Text = m_SysConfig.snapshotdelay.ToString();
            chkSimulator.Checked = m_SysConfig.simulator == 0 ? false : true;
            
            // snapshottime is seconds of the day split into h:m:s. For example, 45296 gives h=12,
            // rem=2096, m=34, s=56, so 12:34:56. A value of 86400 or more, or a negative one,
            // makes the DateTime constructor throw ArgumentOutOfRangeException.
            int t = m_SysConfig.snapshottime;
            int h = t / (60 * 60);
            int rem = t - (h * 60 * 60);
            int m = rem / 60;
            rem = rem - (m * 60);
            int s = rem;
            DateTime dt = new DateTime(2000, 1, 1, h, m, s, 0);
            dtSnapshotTime.Value = dt;

            txtACIP.Text = m_TestFixture;

            // G61 Charger
            this.butG61ChargeGet.Enabled = MainForm.m_G61_SYS;
            this.butG61ChargeSet.Enabled = MainForm.m_G61_SYS;
            this.butG61StartStopCharge.Enabled = MainForm.m_G61_SYS;
            this.edG61ChargeTime.Enabled = MainForm.m_G61_SYS;
            if (MainForm.m_G61_SYS)
                G61ChargeGet();

            // Calibration Expiration Date
            dt = SiteAnalyzer.Utils.Time_T2DateTime(m_SysConfig.calexpdate);
            edCalExpDate.Text = dt.ToString("MM/dd/yy");

            DrawForm();
        }

        /// <summary>
        /// Sets enable and visibility states. It does not read or change any values, so it can be
        /// called again whenever the sampling state may have changed.
        /// </summary>
        private void DrawForm()
        {
            // Sampling state is read once, and every control below that edits or runs calibration
            // is disabled while sampling is true.
            bool bSampling = MainMenu.Sampling();

            butUpdateDSP.Enabled = !bSampling;
            butUpdateFPGA.Enabled = !bSampling;
            butClearSysFaultLog.Enabled = !bSampling;
            butDSPSysLog.Enabled = !bSampling;
            edSystemID.Enabled = !bSampling;
            edHFAdjMin.Enabled = !bSampling;
            edHFAdjMax.Enabled = !bSampling;
            edHFAdjTime.Enabled = !bSampling;
            edAutoStart.Enabled = !bSampling;
            edGainLimitV.Enabled = !bSampling;
            edGainLimitI.Enabled = !bSampling;
            edRTCOffset.Enabled = !bSampling;
            chkMidnightClear.Enabled = !bSampling;
            chkSimulator.Enabled = !bSampling;
            edSnapshotDelay.Enabled = !bSampling;
            dtSnapshotTime.Enabled = !bSampling;
            // DSP adjust also needs a non-Normal system, matching the blank text FillForm shows
            // for Normal systems.
            edDSPAdj.Enabled = !(MainMenu.GetSysType() == SystemType.Normal) && !bSampling;

            butReadADs.Enabled = !bSampling;
            butLFCalLow.Enabled = !bSampling;
            butLFCalHigh.Enabled = !bSampling;
            butOffsetTest.Enabled = !bSampling;
            butGainTest.Enabled = !bSampling;
            butGainTestView.Enabled = !bSampling;
            butHFCalOffset.Enabled = !bSampling;
            butHFCalGain.Enabled = !bSampling;
            butHFCalOffsetAll.Enabled = !bSampling;
            butSetHFTrigger.Enabled = !bSampling;
            butHFCalRead.Enabled = !bSampling;
            butStoreCal.Enabled = !bSampling;
            txtLFCalGain.Enabled = !bSampling;
            txtLFCalOffset.Enabled = !bSampling;
            txtLFCalRange.Enabled = !bSampling;
            txtHFCalGain.Enabled = !bSampling;
            txtHFCalOffset.Enabled = !bSampling;
            txtHFCalRange.Enabled = !bSampling;
            txtHFCalTrigger.Enabled = !bSampling;

            // AC Corrections
            txtACLFCalGain.Enabled = !bSampling;
            txtACLFCalOffset.Enabled = !bSampling;
            txtACLFCalRange.Enabled = !bSampling;
            butACLFCal.Enabled = !bSampling;
            butACLFCalAll.Enabled = !bSampling;
            butACLFValidate.Enabled = !bSampling;
            txtACHFCalGain.Enabled = !bSampling;
            txtACHFCalOffset.Enabled = !bSampling;
            txtACHFCalRange.Enabled = !bSampling;
            butACHFCal.Enabled = !bSampling;
            butACHFCalAll.Enabled = !bSampling;
            butACHFValidate.Enabled = !bSampling;
            butACHFCalView.Enabled = !bSampling;
            butACStoreCal.Enabled = !bSampling;

            // On G6 the G6 clock group takes the other group's position and only it is shown.
            // Otherwise the standard group is shown, enabled only for non-Normal systems that are
            // not sampling.
            if (MainMenu.GetSysType() == SystemType.G6)
            {
                grpG6ClockTest.Visible = true;
                grpG6ClockTest.Location = grpClockTest.Location;
                grpClockTest.Visible = false;
            }
            else
            {
                grpClockTest.Visible = true;
                grpClockTest.Enabled = !(MainMenu.GetSysType() == SystemType.Normal) && !bSampling;
                grpG6ClockTest.Visible = false;
            }

            // The loop-rate button turns green while MainForm.m_DebugLoopRate is set.
            if (MainForm.m_DebugLoopRate == true)
            {
                butLoopRate.BackColor = Color.Green;
            }
            else
            {
                butLoopRate.BackColor = SystemColors.Control;
            }
        }

        /// <summary>
        /// Static. Connects, asks for the OS version then the revision list, and disconnects on
        /// each path. Every failure shows a message box and returns false, so the ref values may be
        /// left unchanged.
        /// </summary>
        public static bool GetVers(ref string osver, ref string[] revslist)
        {
            G3Client g3 = new G3Client();
            // A negative result from Connect means no connection. The client is not disconnected
            // on this path.
            if (MainMenu.Connect(ref g3) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            G3Commands comm = new G3Commands();
            {
                // Each call must return ReturnCode_OK. Any other code is shown through
                // GetErrString after disconnecting.
                G3Commands.ReturnCodes rc = comm.GetOSVersion(g3, ref osver);
                if (rc != G3Commands.ReturnCodes.ReturnCode_OK)
                {
                    MainMenu.Disconnect(ref g3);
                    MessageBox.Show(G3Commands.GetErrString(rc),"Error",MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                // revslist is passed by ref, so the array the caller supplied can be replaced by
                // GetRevs.
                rc = comm.GetRevs(g3, ref revslist);
                if (rc != G3Commands.ReturnCodes.ReturnCode_OK)
                {
                    MainMenu.Disconnect(ref g3);
                    MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            MainMenu.Disconnect(ref g3);
            return true;
        }
        private bool UpdateVers()
        {
            string osver = "";
            // Starts as a one-element array. The code below reads entries 0 to 4, so GetRevs must
            // leave at least five entries.
            string[] revslist = new string[1];
            if (!GetVers(ref osver, ref revslist))
            {
                return false;
            }

            // Revision list order is monitor, DSP, analog FPGA, digital FPGA, PAL.
            txtOSVer.Text = osver;
            txtMonVer.Text = revslist[0];
            txtDSPVer.Text = revslist[1];
            txtFPGAAnaVer.Text = revslist[2];
            txtFPGADigVer.Text = revslist[3];
            txtPALVer.Text = revslist[4];
            return true;
        }
    }
}
