/*
 * Drives the side menu of the monitor client and holds the connection state behind it: connect and
 * disconnect, start and stop sampling, and reading or writing the monitor's system, alarm and
 * peripheral settings through G3Client and G3Commands. All of that state is static, so the views
 * reach it through the static getters, while the first MainMenu built is kept in m_this for static
 * members that touch controls. Connect(string) must succeed first, because it fills the raw config
 * buffer and the config version that every later read, write and version test relies on.
 * UpdateStates then asks the monitor for its sampling, storage and time-sync state, and DrawForm
 * turns those flags into enabled buttons, labels and colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;

namespace AlveLix
{
    public partial class MainMenu : UserControl
    {
        /// <summary>
        /// Holds the first MainMenu constructed; static code such as UpdateStates and
        /// SetDCWSnapshotMode reaches the controls only through this reference, so it must be set
        /// before either is called.
        /// </summary>
        static MainMenu m_this = null;

        public enum SnapshotMode { Snapshot, Harmonics };

        /// <summary>
        /// Sampling state as last reported by the monitor or set by the Start/Stop button; the
        /// monitor's sample state 1 maps to true.
        /// </summary>
        static bool m_Sampling;
        static bool m_Connected;
        /// <summary>
        /// True while the monitor is synchronising its clock before sampling starts; the Start/Stop
        /// button then shows "Time Sync..." and Setup stays disabled.
        /// </summary>
        static bool m_NTPSyncing = false;
        /// <summary>
        /// Set when the monitor reports sample state 2; it takes priority over every other
        /// Start/Stop label and blocks starting.
        /// </summary>
        static bool m_LogsFull;
        static bool m_Downloading;
        /// <summary>
        /// Set when Start is pressed so the button reads "Stop" at once, before the monitor
        /// confirms; DrawForm clears it once m_Sampling is true or a time sync is shown.
        /// </summary>
        static bool m_StartPending = false;
        /// <summary>
        /// Free log space as a percentage of the total, refreshed by UpdateStates only when the
        /// config version is 43 or higher.
        /// </summary>
        static float m_LogsAvail = 0;
        /// <summary>
        /// Width the menu needs, computed in DrawForm from the Connect button width plus a margin
        /// and a scroll bar.
        /// </summary>
        public static int m_Width;
        static MainMenu.SnapshotMode m_SnapshotMode = MainMenu.SnapshotMode.Snapshot;

        /// <summary>
        /// Indexed by the peripheral type code: position 9 is "DCW", so GetPeriphStr(9) gives "DCW"
        /// and GetPeriphPType("DCW") gives 9; empty entries have no name.
        /// </summary>
        public static string[] periphsstr = { "", "Host", "T/H", "Dust", "AirP", "DCV", "HTemp", "DCA", "DCX", "DCW", "", "" };
        static List<PeriphConfig> m_PeriphConfig = new List<PeriphConfig>();

        /// <summary>
        /// Decoded copy of m_SysCfgBuff; its ver field selects which commands and features are used
        /// throughout this class.
        /// </summary>
        static MSG_SYS_CONFIG m_SysConfig;
        static MSG_ALARM_CONFIG m_AlarmConfig;
        /// <summary>
        /// Raw system config bytes as read from the monitor; WriteSysConfig overlays the edited
        /// structure onto these bytes and sends the whole buffer back.
        /// </summary>
        static byte[] m_SysCfgBuff;

        /// <summary>
        /// System type codes compared with the value GetSysType returns after Connect has read it
        /// from the monitor.
        /// </summary>
        public const int SYSTYPE_EPA1500 = 0;
        public const int SYSTYPE_FLEX = 1;
        public const int SYSTYPE_G6 = 3;

        /// <summary>
        /// Delegate types used with Invoke so that calls arriving on another thread are re-run on
        /// the control's UI thread.
        /// </summary>
        private delegate void ConnectCallback(string ipaddr);
        private delegate void DrawFormCallback();
        private delegate void GUIDisconnectCallback();

        /// <summary>
        /// Filled by Connect from the monitor; until then it reads as SYSTYPE_EPA1500.
        /// </summary>
        static int m_SysType = SYSTYPE_EPA1500;

        /// <summary>
        /// The single simulator window, created on demand by the Simulator button and closed and
        /// cleared on disconnect.
        /// </summary>
        static RxDebugDialog m_SimulatorDialog = null;
        public enum PowerSourceType { WYE, DELTA, SINGLE };
        private static PowerSourceType m_PowerSource = PowerSourceType.WYE;



        /// <summary>
        /// Builds the controls, claims m_this when no instance exists yet, and resets the shared
        /// state to disconnected with a Wye source and an empty peripheral list.
        /// SetDCWSnapshotMode(false) relies on m_this, so it must come after the assignment above.
        /// </summary>
        public MainMenu()
        {
	        InitializeComponent();
            if (m_this == null)
		        m_this = this;
	        m_Connected = false;
            cmbSource.Enabled = false;
            // The "Single" power source choice is offered only in in-house mode; the list
            // otherwise holds just Wye and Delta.
            if(MainForm.m_InHouse)
                cmbSource.Items.Add("Single");
            cmbSource.Text = "Wye";
            m_PowerSource = PowerSourceType.WYE;
            labVersion.Text = MainForm.version;
            
            m_PeriphConfig = new List<PeriphConfig>();

            SetDCWSnapshotMode(false);

	        DrawForm();
        }


        public static int GetSysType()
	    {
            return m_SysType;
        }

        public static bool Connected()
        {
            return m_Connected;
        }

        public static bool Sampling()
        {
            return m_Sampling;
        }

        /// <summary>
        /// Closes the simulator window if one was opened, without clearing the reference.
        /// </summary>
        public void Done()
        {
            if (m_SimulatorDialog != null)
                m_SimulatorDialog.Close();
        }

        public static MSG_SYS_CONFIG GetSysConfig()
	    {
	        return m_SysConfig;
	    }

        public static byte[] GetSysCfgBuff()
	    {
	        return m_SysCfgBuff;
	    }

        public static MSG_ALARM_CONFIG GetAlarmConfig()
	    {
	        return m_AlarmConfig;
	    }

        public static void SetAlarmConfig(MSG_ALARM_CONFIG alarmconfig)
	    {
            m_AlarmConfig = alarmconfig;
        }

        public static bool Downloading()
        {
            return m_Downloading;
        }
        
        public static void SetDownloading(bool state)
        {
            m_Downloading = state;
        }

        public static List<PeriphConfig> GetPeriphConfig()
        {
            return m_PeriphConfig;
        }

        /// <summary>
        /// Any id outside 0 to 10 yields the empty name in slot 0 instead of indexing past the
        /// table.
        /// </summary>
        public static string GetPeriphStr(int id)
        {
            if(id < 0 || id > 10)
                return periphsstr[0];
            return periphsstr[id];
        }

        /// <summary>
        /// Linear search returning the first matching slot; an unknown name returns 0, and so does
        /// the empty string, since slot 0 is empty.
        /// </summary>
        public static int GetPeriphPType(string str)
        {
            for (int i = 0; i < periphsstr.Length; ++i)
            {
                if (periphsstr[i] == str)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Sends an edited system config to the monitor, retrying on comm or command errors until
        /// the user cancels; returns true only when the monitor accepts it, and only then replaces
        /// m_SysConfig. m_SysCfgBuff must already hold bytes from a prior read, since the write
        /// sends that buffer.
        /// </summary>
        public static bool WriteSysConfig(MSG_SYS_CONFIG syscfg)
        {
            int retstat = 0;

            // Each pass opens a new connection; Retry loops back, Cancel returns false, and a
            // successful command leaves the loop.
            for (; ; )
            {
                bool issueError = false;

                G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
                if (g3c.Connect() < 0)
                {
                    issueError = true;
                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                        return false;
                }

                if (!issueError)
                {
                    // The structure is marshalled into a scratch array pinned for the copy, then
                    // copied over the start of the stored raw buffer.
                    int syscfglen = Marshal.SizeOf(syscfg);
                    int origlen = m_SysCfgBuff.Length;
                    byte[] syscfgbuff = new byte[Marshal.SizeOf(syscfg)];
                    GCHandle handle = GCHandle.Alloc(syscfgbuff, GCHandleType.Pinned);
                    Marshal.StructureToPtr(syscfg, handle.AddrOfPinnedObject(), false);
                    handle.Free();
                    int copylen = syscfglen;
                    // Copies no more than the stored buffer holds. Example: a 100-byte structure
                    // over a 120-byte buffer replaces bytes 0 to 99 and keeps the last 20 as read;
                    // a 130-byte structure over the same buffer copies only its first 120 bytes.
                    if (syscfglen > origlen)
                    {
                        copylen = origlen;
                    }
                    for (int i = 0; i < copylen; ++i)
                        m_SysCfgBuff[i] = syscfgbuff[i];

                    G3Commands g3cmds = new G3Commands();
                    G3Commands.ReturnCodes retcode = g3cmds.WriteSysConfig(g3c, m_SysCfgBuff, ref retstat);

                    g3c.Disconnect();

                    if (retcode == G3Commands.ReturnCodes.OK)
                        break;
                    else
                        issueError = true;
                    if (issueError)
                    {
                        if (MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                            return false;
                    }
                }
            }

            // retstat is the monitor's own status, separate from the transport return code: -2 and
            // -3 get specific messages, any other negative value a generic one.
            if (retstat < 0)
            {
                if (retstat == -2)
                    MessageBox.Show("This version of LiveView is incompatible with the software\non the monitor. Please update the Live-View software.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                else if (retstat == -3)
                    MessageBox.Show("Setup cannot be changed while the system is running.\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                    MessageBox.Show("OOPS - Config not written. retstat: " + retstat.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            m_SysConfig = syscfg;
            return true;
        }

        /// <summary>
        /// Reads the raw config from the monitor into m_SysCfgBuff and decodes it into syscfg,
        /// retrying on errors until the user cancels. Callers pass m_SysConfig itself so it is
        /// refreshed in place.
        /// </summary>
        public static bool ReadSysConfig(ref MSG_SYS_CONFIG syscfg)
        {
            for (; ; )
            {
                bool issueError = false;
                G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
                if (g3c.Connect() < 0)
                {
                    issueError = true;
                    if (MessageBox.Show("Comm Error.", "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                        return false;
                }

                if (!issueError)
                {
                    G3Commands g3cmds = new G3Commands();
                    G3Commands.ReturnCodes retcode = g3cmds.ReadSysConfig(g3c, out m_SysCfgBuff);

                    Disconnect(ref g3c);

                    if (retcode == G3Commands.ReturnCodes.OK)
                        break;
                    else
                    {
                        issueError = true;
                        if (MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                            return false;
                    }
                }
            }

            // The buffer is pinned so PtrToStructure can read the bytes at a fixed address; the
            // handle is freed right after.
            GCHandle handle = GCHandle.Alloc(m_SysCfgBuff, GCHandleType.Pinned);
            syscfg = (MSG_SYS_CONFIG)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MSG_SYS_CONFIG));
            handle.Free();
            return true;
        }

        /// <summary>
        /// Fills the given list with the peripheral settings. Older monitors (EPA1500 or version
        /// below 28) have them inside the system config, so the list is rebuilt from the first ten
        /// pconfig entries with empty notes and no network call.
        /// </summary>
        static bool ReadPeriphConfig(ref List<PeriphConfig> periphconfig)
        {
            int retstat = 0;
            if (GetSysType() == SYSTYPE_EPA1500 || m_SysConfig.ver < 28)
            {
                retstat = 0;
                periphconfig.Clear();
                for (int i = 0; i < 10; i++)
                {
                    PeriphConfig data = new PeriphConfig();
                    data.pid = m_SysConfig.pconfig[i].pid;
                    data.ptype = m_SysConfig.pconfig[i].ptype;
                    data.notes = new List<string>();
                    periphconfig.Add(data);
                }
            }
            else
            {
                // Newer monitors are asked directly; the list is cleared before the request, so on
                // any failure it is left empty or partly filled and false is returned after a
                // message.
                G3Client g3c = new G3Client();
                if (Connect(ref g3c) < 0)
                {
                    MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
                G3Commands g3cmds = new G3Commands();
                periphconfig.Clear();
                // Within this branch the system type is never EPA1500, so this selects the newer
                // command format exactly when the version is 42 or higher.
                bool useNew = m_SysConfig.ver >= 42 && GetSysType() != SYSTYPE_EPA1500;
                G3Commands.ReturnCodes retcode = g3cmds.GetPeriphConfig(g3c, ref periphconfig, ref retstat, useNew);
                if (retcode != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                Disconnect(ref g3c);
                if (retstat < 0)
                {
                    MessageBox.Show("Unable to read the Peripheral Configuration.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            return true;
        }
        
        /// <summary>
        /// Sends the peripheral list to monitors that store it separately (not EPA1500, version 28
        /// or higher), retrying until success or Cancel. On older monitors nothing is sent and the
        /// list is just stored, so it only reaches the monitor with the next system config write.
        /// </summary>
        public static bool WritePeriphConfig(List<PeriphConfig> periphconfig)
        {
            if (GetSysType() != SYSTYPE_EPA1500 && m_SysConfig.ver >= 28)
            {
                int retstat = 0;
                for (; ; )
                {
                    bool issueError = false;
                    G3Client g3c = new G3Client();
                    if (Connect(ref g3c) < 0)
                    {
                        issueError = true;
                        if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                            return false;
                    }

                    if (!issueError)
                    {
                        retstat = 0;
                        G3Commands g3cmds = new G3Commands();
                        G3Commands.ReturnCodes retcode = G3Commands.ReturnCodes.OK;
                        // Version 42 moved to the second form of the set command; older versions
                        // use the first.
                        if(m_SysConfig.ver < 42)
                            retcode = g3cmds.SetPeriphConfig(g3c, periphconfig, ref retstat);
                        else
                            retcode = g3cmds.SetPeriphConfig2(g3c, periphconfig, ref retstat);

                        Disconnect(ref g3c);

                        if (retcode == G3Commands.ReturnCodes.OK)
                            break;
                        else
                            issueError = true;
                        if (issueError)
                        {
                            if (MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                                return false;
                        }
                    }
                }

                // A nonzero monitor status after a good transfer counts as failure, and
                // m_PeriphConfig keeps its old value.
                if (retstat != 0)
                {
                    MessageBox.Show("The Peripheral Configuration Write failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }
            }
            m_PeriphConfig = periphconfig;
            return true;
        }

        /// <summary>
        /// Adds notes to the entries of the given list; versions below 29 have no notes, so true is
        /// returned with the list untouched.
        /// </summary>
        static bool ReadPeriphNotes(ref List<PeriphConfig> peripconfig)
        {
            if (m_SysConfig.ver < 29)
            {
                return true;
            }

            G3Client g3c = new G3Client();
            if (Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            G3Commands g3cmds = new G3Commands();
            int retstat = 0;
            bool useNew = m_SysConfig.ver >= 42 && GetSysType() != SYSTYPE_EPA1500;
            G3Commands.ReturnCodes retcode = g3cmds.GetPeriphNotes(g3c, ref peripconfig, ref retstat, useNew);
            if (retcode != G3Commands.ReturnCodes.OK)
            {
                Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            Disconnect(ref g3c);
            if (retstat < 0)
            {
                MessageBox.Show("Unable to read the Peripheral Notes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the notes held in the list, retrying until success or Cancel; below version 29
        /// this is a no-op that reports success.
        /// </summary>
        public static bool WritePeriphNotes(ref List<PeriphConfig> periphconfig)
        {
            if (m_SysConfig.ver < 29)
            {
                return true;
            }

            int retstat = 0;
            for (; ; )
            {
                bool issueError = false;
                G3Client g3c = new G3Client();
                if (Connect(ref g3c) < 0)
                {
                    issueError = true;
                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                        return false;
                }

                if (!issueError)
                {
                    retstat = 0;
                    G3Commands g3cmds = new G3Commands();
                    G3Commands.ReturnCodes retcode = G3Commands.ReturnCodes.OK;
                    // The second notes command is used only for non-EPA1500 monitors at version 42
                    // or higher, matching the format ReadPeriphNotes asks for.
                    if(m_SysConfig.ver < 42 || GetSysType() == SYSTYPE_EPA1500)
                        retcode = g3cmds.SetPeriphNotes(g3c, periphconfig, ref retstat);
                    else
                        retcode = g3cmds.SetPeriphNotes2(g3c, periphconfig, ref retstat);

                    Disconnect(ref g3c);

                    if (retcode == G3Commands.ReturnCodes.OK)
                        break;
                    else
                        issueError = true;

                    if (issueError)
                    {
                        if (MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Stop) == DialogResult.Cancel)
                            return false;
                    }
                }
            }
            if (retstat != 0)
            {
                MessageBox.Show("The Peripheral Notes Write failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Refreshes sampling, free-space and time-sync state from the monitor and redraws; returns
        /// false on any comm or command failure without changing the flags read so far. Requires
        /// m_this and a config read by Connect.
        /// </summary>
        public static bool UpdateStates()
        {
            G3Client g3c = new G3Client();
            if (Connect(ref g3c) < 0)
            {
                return false;
            }

            ushort state = 0;
            G3Commands g3cmds = new G3Commands();
            // Sample state codes: 1 means sampling and 2 means the logs are full; any other value
            // means idle.
            G3Commands.ReturnCodes retcode = g3cmds.GetSampleState(g3c, ref state);

            if (retcode != G3Commands.ReturnCodes.OK)
            {
                Disconnect(ref g3c);
                return false;
            }

            if (m_SysConfig.ver >= 43)
            {
                long avail = 0;
                long total = 0;
                if ((retcode = g3cmds.GetBytesFree(g3c, ref avail, ref total)) != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    return false;
                }
                // Percentage of free log space. Example: avail 250 and total 1000 give 25;
                // DrawForm caps anything above 100.
                m_LogsAvail = (((float)avail) / total) * 100;
            }

            // Time sync status is asked only when NTP is enabled in the config on a non-EPA1500
            // monitor of version 45 or later; a positive reply means a sync is still running.
            if (m_SysConfig.ver >= 45 && m_SysConfig.ntpenable > 0 && GetSysType() != MainMenu.SYSTYPE_EPA1500)
            {
                int st = 0;
                if ((retcode = g3cmds.GetNTPSyncState(g3c, ref st)) != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    return false;
                }
                m_NTPSyncing = (st > 0);
            }

            Disconnect(ref g3c);
            m_LogsFull = state == 2;
            // Work below runs only when sampling starts or stops, not on every call. On a start
            // the system config is re-read, then the peripheral config and notes, and the meter
            // and both snapshot views are told the new state.
            if (m_Sampling != (state == 1))
            {
                m_Sampling = state == 1;
                if (m_Sampling)
                {
                    ReadSysConfig(ref m_SysConfig);
                }

                ReadPeriphConfig(ref m_PeriphConfig);
                ReadPeriphNotes(ref m_PeriphConfig);

                MainForm.m_MeterForm.StartStop(m_Sampling);
                MainForm.m_SnapshotForm.StartStop(m_Sampling);
                MainForm.m_DCWSnapshotForm.StartStop(m_Sampling);
            }
            // Always redraws, so label and colour changes show even when the sampling state is
            // unchanged.
            m_this.DrawForm();
	        return true;
        }

        /// <summary>
        /// Turns the static flags into control states. If called off the UI thread it re-invokes
        /// itself there and returns, so control properties are only set on the owning thread.
        /// </summary>
        void DrawForm()
	    {
	        if (txtSystemID.InvokeRequired)
		    {
                DrawFormCallback d = new DrawFormCallback(DrawForm);
                this.Invoke(d, new object[] { });
                return;
            }
            tspPhasor.Enabled = m_Connected;
            tspDownload.Enabled = m_Connected;
            tspMeter.Enabled = m_Connected;
            tspCharts.Enabled = m_Connected;
            tspFieldNotes.Enabled = m_Connected && FieldNotesForm.FeatureAvail();
                // Setup is blocked while sampling or time-syncing, since the monitor refuses
                // config changes while running.
                tspSetup.Enabled = m_Connected && !m_Sampling & !m_NTPSyncing;
            tspSnapshot.Enabled = m_Connected;
            tspSnapshot2.Enabled = m_Connected;
            tspStartStop.Enabled = m_Connected;
            cmbMultiWindow.Enabled = m_Connected;
            cmbSource.Enabled = m_Connected;
            butRxSetup.Enabled = m_Connected;

            // The free-space label exists only from config version 43, the version UpdateStates
            // needs before it asks for the value.
            if (m_SysConfig.ver < 43)
            {
                labUsed.Visible = false;
                labUsedVal.Visible = false;
            }
            else
            {
                labUsed.Visible = true;
                labUsedVal.Visible = true;
                if (!m_Connected)
                {
                    labUsedVal.Text = "";
                }
                else
                {
                    // The shown value is capped at 100 while the threshold test below uses the raw
                    // value. Example: 7.5 shows "7.5%" on yellow; with logs full the text becomes
                    // "Logs Full" on red whatever the number.
                    float val = m_LogsAvail;
                    if (val > 100)
                        val = 100;
                    labUsedVal.Text = val.ToString("0.0") + "%";
                    if (m_LogsFull)
                    {
                        labUsedVal.BackColor = Color.Red;
                        labUsedVal.Text = "Logs Full";
                    }
                    else if (m_LogsAvail < 10)
                    {
                        labUsedVal.BackColor = Color.Yellow;
                    }
                    else
                    {
                        labUsedVal.BackColor = SystemColors.Control;
                    }
                }
                labUsedVal.Invalidate();
            }

            // When disconnected, identity fields and the window title go back to defaults; when
            // connected they show the IDs and calibration expiry that Connect stored on MainForm.
            if (!m_Connected)
            {
                tspConnect.Text = "Connect...";
                txtSystemID.Text = "";
                txtSiteID.Text = "";
                tspStartStop.BackColor = SystemColors.Control;
                txtCalExp.Text = "";
                txtCalExp.BackColor = SystemColors.Control;
                MainForm.Get().Text = "Live-View";
            }
	        else
	        {
	            tspConnect.Text = "Disconnect";
                txtSystemID.Text = MainForm.m_EPAID;
                txtSiteID.Text = MainForm.m_SiteID;

                string calexp = "";
                Color color = SystemColors.Control;
                MainForm.GetCalExp(ref calexp, ref color);
                txtCalExp.Text = calexp;
                txtCalExp.BackColor = color;
                MainForm.Get().Text = MainForm.m_EPAID + " - " + MainForm.m_SiteID;
            }
            // Start/Stop label priority: logs full, then time sync, then sampling or pending start
            // ("Stop", red), then idle ("Start", green); colours are applied only when connected.
            if (m_LogsFull)
            {
                tspStartStop.Text = "Logs Full";
                tspStartStop.BackColor = Color.Yellow;
            }
            else if(m_NTPSyncing)
            {
                m_StartPending = false;
                tspStartStop.Text = "Time Sync...";
                if(m_Connected)
                    tspStartStop.BackColor = Color.Yellow;

            }
            else if (m_Sampling || m_StartPending)
            {
                if (m_Sampling)
                    m_StartPending = false;
                tspStartStop.Text = "Stop";
                if (m_Connected)
                    tspStartStop.BackColor = Color.Red;
            }
            else if (!m_StartPending)
            {
                tspStartStop.Text = "Start";
                if (m_Connected)
                    tspStartStop.BackColor = Color.Green;
            }

            // 14 is a fixed margin added to the Connect button width plus the system scroll bar
            // width.
            m_Width = tspConnect.Width + 14 + SystemInformation.VerticalScrollBarWidth;

            // The Jalrono Setup button shows only for in-house use when not in setup mode. A
            // double click on the logo toggles that mode.
            butRxSetup.Visible = MainForm.m_InHouse && !MainForm.m_SetupMode;
            // The simulator button is usable only while sampling; its visibility is decided in
            // Connect and GUIDisconnect.
            butSimulateLoadbank.Enabled = m_Sampling;
	    }

        /// <summary>
        /// Opens a connection to the address stored in MainForm.m_MonIPAddr; returns -1 on failure
        /// and 0 on success, and the caller must disconnect afterwards.
        /// </summary>
        public static int Connect(ref G3Client g3c)
	    {
	        g3c.SetIPAddress(MainForm.m_MonIPAddr);
	        if (g3c.Connect() < 0)
		        return -1;
	        else
		        return 0;
	    }

        public static int Disconnect(ref G3Client g3c)
	    {
            g3c.Disconnect();
            return 0;
	    }

        /// <summary>
        /// Marks the client disconnected, tells each view to drop its connection, closes the
        /// simulator window, and redraws; re-invokes itself on the UI thread when needed.
        /// </summary>
        public void GUIDisconnect()
	    {
	        if (txtSystemID.InvokeRequired)
            {
                GUIDisconnectCallback d = new GUIDisconnectCallback(GUIDisconnect);
                this.Invoke(d, new object[] { });
                return;
            }
            m_Connected = false;
            MainForm.m_SnapshotForm.Disconnect();
            MainForm.m_DCWSnapshotForm.Disconnect();
            MainForm.m_HarmonicsForm.Disconnect();
            MainForm.m_MeterForm.Disconnect();
            MainForm.m_FieldNotesForm.Disconnect();
            MainForm.m_RMSVoltsChart.Disconnect();
            MainForm.m_RMSCurrentChart.Disconnect();
            MainForm.m_PeriphsChart.Disconnect();
            MainForm.m_ACFreqChart.Disconnect();
            MainForm.m_PowerChart.Disconnect();
            if (m_SimulatorDialog != null)
            {
                m_SimulatorDialog.Close();
                m_SimulatorDialog = null;
            }
            butSimulateLoadbank.Visible = false;

            DrawForm();
	    }

        public static void SetSnapshotMode(SnapshotMode sm)
	    {
            m_SnapshotMode = sm;
        }

        private void label1_Click(object sender, EventArgs e)
        {

        }

        private void tspPhasor_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_PhasorForm);
            DrawForm();
        }

        private void tspSnapshot_Click(object sender, EventArgs e)
        {
            
            MainForm.Get().ActivateForm(MainForm.m_SnapshotForm);
            DrawForm();
        }

        private void tspMonSnapshot_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_SnapshotForm);
            DrawForm();

        }

        private void tspDCWSnapshot_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_DCWSnapshotForm);
            DrawForm();

        }

        private void tspMeter_Click(object sender, EventArgs e)
	    {
            MainForm.Get().ActivateForm(MainForm.m_MeterForm);
	        DrawForm();	
	    }

        private void tspFieldNotes_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_FieldNotesForm);
            DrawForm();
        }

        /// <summary>
        /// Re-reads the system config first so the dialog starts from the monitor's current values;
        /// if the read is cancelled nothing opens.
        /// </summary>
        private void tspSetup_Click(object sender, EventArgs e)
        {
            if (!MainMenu.ReadSysConfig(ref m_SysConfig))
            return;

            SetupDialog sd = new SetupDialog();

            // The dialog sets m_Failed when it cannot load; only after a shown dialog are the site
            // ID copied back and the meter and snapshot views told to refresh.
            if (!sd.m_Failed)
            {
                sd.ShowDialog(this);
                MainForm.m_SiteID = sd.m_SiteID;
                txtSiteID.Text = MainForm.m_SiteID;

                MainForm.m_MeterForm.AfterSetup();
                MainForm.m_SnapshotForm.AfterSetup();
                MainForm.m_DCWSnapshotForm.AfterSetup();
            }
            DrawForm();
	    }

        /// <summary>
        /// Connects to a monitor and loads what the views need, in order: sampling state, raw
        /// system config, header info, system type, G6 RAID, revision and hardware status,
        /// calibration expiry, alarm config, then the peripheral data and each view's own
        /// connection. Any command failure before the views shows a message and returns with
        /// m_Connected unchanged.
        /// </summary>
        public void Connect(string ipaddr)
	    {
	        if (txtSystemID.InvokeRequired)
            {
                ConnectCallback d = new ConnectCallback(Connect);
                this.Invoke(d, new object[] {ipaddr});
                return;
            }
            MainForm.m_MonIPAddr = ipaddr;
            G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
            // On failure the address and IDs are cleared so DrawForm and the next Connect dialog
            // start empty.
            if (g3c.Connect() < 0)
            {
                if (MainForm.m_RemoteMode)
                    MessageBox.Show("Remote Access connect failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                else
                    MessageBox.Show("Connect to " + MainForm.m_MonIPAddr + " Failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                MainForm.m_MonIPAddr = "";
                MainForm.m_EPAID = "";
                MainForm.m_SiteID = "";
                return;
            }
            ushort state = 0;
            int retstat = 0;
            G3Commands g3cmds = new G3Commands();

            G3Commands.ReturnCodes retcode = g3cmds.GetSysConfigVer(g3c, ref retstat);
            // Only the sample state result is checked before going on.
            retcode = g3cmds.GetSampleState(g3c, ref state);

            if (retcode != G3Commands.ReturnCodes.OK)
            {
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                Disconnect(ref g3c);
                return;
            }

            m_Sampling = state == 1;
            m_LogsFull = state == 2;
            m_NTPSyncing = false;

            retcode = g3cmds.ReadSysConfig(g3c, out m_SysCfgBuff);

            if (retcode != G3Commands.ReturnCodes.OK)
            {
                Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
   
            // Decodes the raw bytes into m_SysConfig; the version from it then gates the optional
            // steps below.
            GCHandle handle = GCHandle.Alloc(m_SysCfgBuff, GCHandleType.Pinned);
            m_SysConfig = (MSG_SYS_CONFIG)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(MSG_SYS_CONFIG));
            handle.Free();

            MainForm.SetConfigVer(m_SysConfig.ver);

            MainForm.m_EPAID = "";
            MainForm.m_SiteID = "";
            MainForm.m_EPAVersion = "";
            MainForm.m_Model = "";
            // Header info exists from config version 24; older monitors leave the IDs, version and
            // model empty.
            if (MainForm.GetConfigVer() >= 24)
            {
                MSG_GET_HEADERINFO_RESP headerinfo = new MSG_GET_HEADERINFO_RESP();
                retcode = g3cmds.GetHeaderInfo(g3c, ref headerinfo);
                if (retcode != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                MainForm.m_EPAID = headerinfo.epaid;
                MainForm.m_SiteID = headerinfo.siteid;
                MainForm.m_EPAVersion = headerinfo.version;
                MainForm.m_Model = headerinfo.model;
            }

            retcode = g3cmds.GetSysType(g3c, ref m_SysType);
            if (retcode != G3Commands.ReturnCodes.OK)
            {
                Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            MSG_G6RAIDSTATUS_RESP raidstatus = new MSG_G6RAIDSTATUS_RESP();
            raidstatus.status = 0;
            if (GetSysType() == SYSTYPE_G6 && m_SysConfig.ver >= 52)
            {
                retcode = g3cmds.GetG6RaidStatus(g3c, ref raidstatus);
                if (retcode != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
            }

            if (GetSysType() == SYSTYPE_G6)
            {
                string[] revarr = new string[1];
                retcode = g3cmds.GetRevs(g3c, ref revarr);
                if (retcode != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // The fourth revision entry marks a G6.1 system when it is above 128; any other
                // system type clears the flag.
                if (Convert.ToInt32(revarr[3]) > 128)
                    MainForm.m_G61_SYS = true;
                else
                    MainForm.m_G61_SYS = false;
            }
            else
                MainForm.m_G61_SYS = false;

            bool hwfailed = false;
            // G6 monitors from version 54 report a hardware fault status; nonzero sets hwfailed,
            // whose warning is shown only after the connection is finished.
            if (GetSysType() == SYSTYPE_G6 && m_SysConfig.ver >= 54)
            {
                int failstat = 0;
                retcode = g3cmds.GetHWFailStatus(g3c, ref failstat);
                if(retcode != G3Commands.ReturnCodes.OK)
                {
                    Disconnect(ref g3c);
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                if (failstat != 0)
                    hwfailed = true;
            }

            // In setup-mode command use the expiry date comes from the database by system ID;
            // otherwise from the config at version 55 or later, where 0 means no date and maps to
            // DateTime.MinValue.
            if(MainForm.m_SetupModeCmd)
            {
                MainForm.m_CalExpDate = DBConnection.GetCalDueDate(m_SysConfig.systemid);
            }
            else if (m_SysConfig.ver >= 55)
            {
                if (m_SysConfig.calexpdate == 0)
                    MainForm.m_CalExpDate = DateTime.MinValue;
                else
                    MainForm.m_CalExpDate = SiteAnalyzer.Utils.Time_T2DateTime(m_SysConfig.calexpdate);
            }
            else
                MainForm.m_CalExpDate = DateTime.MinValue;

            MSG_ALARM_CONFIG_RESP alarmresponse = new MSG_ALARM_CONFIG_RESP();
            retcode = g3cmds.GetAlarmConfig(g3c, ref alarmresponse);
            if (retcode != G3Commands.ReturnCodes.OK)
            {
                Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            else if (alarmresponse.retcode < 0)
            {
                MessageBox.Show("Unable to read the Alarm Config.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            else
                m_AlarmConfig = alarmresponse.alarmcfg;
            
            // In setup-mode command use the monitor's system log is saved to MonSys.log in the
            // temp folder and scanned for a marker string that triggers the repair warning.
            if(MainForm.m_SetupModeCmd)
            {
                string tempPath = System.IO.Path.GetTempPath();
                if (!tempPath.EndsWith("\\"))
                    tempPath += "\\";
                tempPath += "MonSys.log";
                retcode = g3cmds.ReadMonSysLog(g3c, tempPath);
                if (retcode != G3Commands.ReturnCodes.OK)
                    MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                else
                {
                    string monsysfile = System.IO.File.ReadAllText(tempPath);
                    if(monsysfile.Contains("Ultra Fit"))
                    {
                        MessageBox.Show("Monitor may have obsolete hardware. \r\nPlease put in repair and notify Engineering.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                }
            }
            
            // The monitor session is closed before the views connect, since each view opens its
            // own connection.
            Disconnect(ref g3c);
            m_Connected = true;
            MainForm.GUIConnect();

            bool commerr = false;

            // Each step runs only while no earlier one has failed, so the first failure skips the
            // rest and the client goes back to disconnected.
            if (!ReadPeriphConfig(ref m_PeriphConfig))
                commerr = true;

            if (!commerr && !ReadPeriphNotes(ref m_PeriphConfig))
                commerr = true;
            // The meter view is given the sampling state before the views connect; the two
            // snapshot views get it after.
            MainForm.m_MeterForm.StartStop(state == 1);
            if (!commerr && !MainForm.m_PhasorForm.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_FieldNotesForm.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_SnapshotForm.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_DCWSnapshotForm.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_MeterForm.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_RMSVoltsChart.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_RMSCurrentChart.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_PeriphsChart.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_ACFreqChart.Connect())
                commerr = true;
            if (!commerr && !MainForm.m_PowerChart.Connect())
                commerr = true;

            MainForm.m_SnapshotForm.StartStop(state == 1);
            MainForm.m_DCWSnapshotForm.StartStop(state == 1);

            if(commerr)
            {
                m_Connected = false;
                MainForm.GUIDisconnect();
                
            }
            else
            {
                MainForm.RestoreActiveForm();
                // With auto start on, a good connection stores the address in the list and the
                // monitor ID in the registry, which tspConnect_Click reads back to preselect it
                // next time.
                if(MainForm.m_AutoStart)
                {
                    SiteAnalyzer.Utils.AddIPAddrToList(ipaddr);
                    Registry.SetValue(MainForm.ProgKey, "ConnectSelectedMonID", MainForm.m_EPAID);
                }
            }

            // The simulator button appears only when the config enables the simulator at version
            // 56 or later.
            butSimulateLoadbank.Visible = m_SysConfig.simulator != 0 && m_SysConfig.ver >= 56;
            butSimulateLoadbank.Enabled = m_Connected && m_SysConfig.ver >= 56;
            m_Sampling = state == 1;
            // RAID status 0 and 1 show nothing; 2 reports degraded storage and 3 or 4 a recovery
            // in progress, and only in in-house mode.
            if (MainForm.m_InHouse && raidstatus.status != 0 && raidstatus.status != 1 )
            {
                if (raidstatus.status == 2)
                {
                    MessageBox.Show("The RAID storage on this monitor is degraded.\nPlease return to LanvaLix at your convenience for repair.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
                else if (raidstatus.status == 3 || raidstatus.status == 4)
                {
                    MessageBox.Show("The RAID storage on this monitor is currently Recovering/Resyncing.\nPlease refer to the Raid tab in RxSetup for more details.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            if (hwfailed)
            {
                MessageBox.Show("The monitor has detected an inernal hardware failure that\ncould prevent the monitor from recording accurate readings.\nPlease reboot the monitor and if the error persists,\ncontact LanvaLix for a replacement.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            // For in-house FLEX systems a zero clock adjust or RTC offset means the clock has not
            // been calibrated.
            if (MainForm.m_InHouse && GetSysType() == SYSTYPE_FLEX)
            {
                if (m_SysConfig.dspclockadj == 0.0 || m_SysConfig.rtcoffset == 0)
                {
                    MessageBox.Show("The Clock Adjust values are Zero and need to be calibrated.\nPlease return the unit to engineering for Clock Calibration.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    
                }

            }

            DrawForm();
	    }

        /// <summary>
        /// Remote access connects through the local loopback address.
        /// </summary>
        public void RemoteConnect()
        {
            Connect("127.0.0.1");
        }

        /// <summary>
        /// Toggles the connection. When disconnected it connects straight through the loopback in
        /// remote mode, otherwise shows the connect dialog preselecting the current ID or the one
        /// saved in the registry.
        /// </summary>
        private void tspConnect_Click(object sender, EventArgs e)
        {
            toolStrip1.Focus();
	        if (!m_Connected)
            {
                if( MainForm.m_RemoteMode)
                {
                    RemoteConnect();
                    return;
                }
                ConnectDialog cdlg = new ConnectDialog();
                string selmonid = MainForm.m_EPAID;
                if(selmonid == "")
                    selmonid = (string) Registry.GetValue(MainForm.ProgKey, "ConnectSelectedMonID", "");
                cdlg.m_SelectedMonID = selmonid;
		        cdlg.ShowDialog(this);
		        if (cdlg.Canceled())
		            return;
                MainForm.m_MonIPAddr = cdlg.GetSystemID();
                // A non-local choice in the dialog also goes through the loopback address.
                if(cdlg.m_ConnectModeLocal)
                    Connect(MainForm.m_MonIPAddr);
                else
                    Connect("127.0.0.1");
	        }
	        else
	        {
                // disconnect
                MainForm.GUIDisconnect();
		        // MainForm's disconnect runs first, then this control's own teardown and redraw.
		        GUIDisconnect();
            }
	        DrawForm();
        }

        /// <summary>
        /// The download dialog is told the config version and opens only if it did not fail while
        /// loading.
        /// </summary>
        private void tspDownload_Click(object sender, EventArgs e)
        {
            toolStrip1.Focus();
            DownloadDialog dlgDownload = new DownloadDialog();
            dlgDownload.m_SysConfigVer = MainMenu.GetSysConfig().ver;
            if (!dlgDownload.m_failed)
            {
                dlgDownload.ShowDialog(this);
            }
        }

        /// <summary>
        /// Sends start (1) or stop (0) to the monitor. It is refused with a message when the logs
        /// are full and ignored while a time sync runs; the flags are set before sending so
        /// DrawForm shows the new state at once.
        /// </summary>
        private void tspStartStop_Click(object sender, EventArgs e)
        {
            if (m_LogsFull)
            {
                MessageBox.Show("The logs on the monitor are full. Please go to Setup/Site Management\nand remove some sites from the monitor.", "Logs Full", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (m_NTPSyncing)
                return;
            Cursor cu = Cursor;
            Cursor = Cursors.WaitCursor;
            G3Client g3c = new G3Client();
            if (Connect(ref g3c) < 0)
            {
                Cursor = cu;
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            ushort state = 1;
            if (m_Sampling)
            {
                // The local flag and a start still pending are cleared before the command is sent.
                // The next UpdateStates sets it again from the monitor's reported state.
                m_Sampling = false;
                m_StartPending = false;
                state = 0;
            }
            else
            {
                m_StartPending = true;
                // When the monitor will do an NTP sync first, m_NTPSyncing shows "Time Sync..."
                // until UpdateStates sees the sync finish.
                if (m_SysConfig.ver >= 45 && m_SysConfig.ntpenable > 0 && GetSysType() != MainMenu.SYSTYPE_EPA1500)
                {
                    m_NTPSyncing = true;
                }
                else
                    m_StartPending = true;
            }
            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes retcode = g3cmds.SetSampleState(g3c, state);
            Disconnect(ref g3c);
            Cursor = cu;

            if (retcode != G3Commands.ReturnCodes.OK)
            {
                MessageBox.Show(G3Commands.GetErrString(retcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            DrawForm();

            // On success the meter and snapshot views follow the requested state without waiting
            // for the monitor to confirm it.
            MainForm.m_MeterForm.StartStop(state == 1);
            MainForm.m_SnapshotForm.StartStop(state == 1);
            MainForm.m_DCWSnapshotForm.StartStop(state == 1);
        }

        /// <summary>
        /// Shows splitter mode 0, 1 or 2 as Single, Double or Triple in the combo of MainForm's
        /// menu; any other value sets empty text.
        /// </summary>
        public static void DrawSplitterMode(int spm)
        {
            string newText = "";
            if (spm == 0)
                newText = "Single";
            else if (spm == 1)
                newText = "Double";
            else if (spm == 2)
                newText = "Triple";
            MainForm.m_MainMenu.cmbMultiWindow.Text = newText;
        }

        /// <summary>
        /// Maps the chosen text back to splitter mode 0, 1 or 2 on MainForm.
        /// </summary>
        private void cmbMultiWindow_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbMultiWindow.Text == "Single")
                MainForm.Get().SetSplitterMode(0);
            else if (cmbMultiWindow.Text == "Double")
                MainForm.Get().SetSplitterMode(1);
            else if (cmbMultiWindow.Text == "Triple")
                MainForm.Get().SetSplitterMode(2);
        }

        /// <summary>
        /// Only a real change of source type notifies the snapshot view and the power chart, which
        /// use it to compute power values.
        /// </summary>
        private void cmbSource_SelectedIndexChanged(object sender, EventArgs e)
        {
            PowerSourceType old = m_PowerSource;
            if (cmbSource.Text == "Wye")
                m_PowerSource = PowerSourceType.WYE;
            else if (cmbSource.Text == "Delta")
                m_PowerSource = PowerSourceType.DELTA;
            else if (cmbSource.Text == "Single")
                m_PowerSource = PowerSourceType.SINGLE;
            if(old != m_PowerSource)
            {
                MainForm.m_SnapshotForm.PowerSourceChanged();
                MainForm.m_PowerChart.PowerSourceChanged();
            }

        }

        public static PowerSourceType GetPowerSource()
        {
            return m_PowerSource;
        }

        /// <summary>
        /// Same pattern as Setup: refresh the system config, then show the dialog only if it
        /// loaded.
        /// </summary>
        private void butRxSetup_Click(object sender, EventArgs e)
        {
            if (!MainMenu.ReadSysConfig(ref m_SysConfig))
                return;

            RxSetupDialog sd = new RxSetupDialog();
            if (!sd.m_Failed)
            {
                sd.ShowDialog(this);
            }
        }

        private void butRxDebug_Click(object sender, EventArgs e)
        {

        }

        private void pictureBox1_DoubleClick(object sender, EventArgs e)
        {
            if (MainForm.m_InHouse)
            {
                // In-house only, this toggles setup mode, which hides or shows the Jalrono Setup
                // button on the redraw.
                MainForm.m_SetupMode = !MainForm.m_SetupMode;
                DrawForm();
            }
        }

        private void tspRMSVoltsChart_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_RMSVoltsChart);
            DrawForm();
        }

        private void tspRMSCurrent_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_RMSCurrentChart);
            DrawForm();
        }

        private void tspPeripherals_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_PeriphsChart);
            DrawForm();
        }

        private void tspACFreq_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_ACFreqChart);
            DrawForm();
        }

        private void tspPowerChart_Click(object sender, EventArgs e)
        {
            MainForm.Get().ActivateForm(MainForm.m_PowerChart);
            DrawForm();
        }

        /// <summary>
        /// Swaps the single Snapshot button and its separator for the Snapshot drop-down
        /// (Monitor/DCW) and its separator, and shows or hides the DCW snapshot view if it exists.
        /// Works on m_this, so it needs a constructed menu.
        /// </summary>
        public static void SetDCWSnapshotMode(bool mode)
        {
            m_this.tspSnapshot.Visible = !mode;
            m_this.toolStripSeparator2.Visible = !mode;
            m_this.tspSnapshot2.Visible = mode;
            m_this.toolStripSeparator11.Visible = mode;

            if (MainForm.m_DCWSnapshotForm != null)
                MainForm.m_DCWSnapshotForm.Visible = mode;
        }

        private void butSimulateLoadbank_Click(object sender, EventArgs e)
        {
            // Does nothing unless the config enables the simulator.
            if (m_SysConfig.simulator == 0)
                return;
            // Only one simulator window is allowed: closing it only hides it, so it is shown again,
            // refilled from the monitor. A disposed window counts as closed.
            if (m_SimulatorDialog == null || m_SimulatorDialog.IsDisposed)
                m_SimulatorDialog = new RxDebugDialog();
            m_SimulatorDialog.Connect();
            m_SimulatorDialog.Show(this);
        }
    }
}
