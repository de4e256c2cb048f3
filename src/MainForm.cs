using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NorvoRoFunctions;

namespace AlveLix
{
    /// <summary>
    /// The main window: MainMenu on the left and a view area of one, two or three panes, each
    /// showing one of the borderless views. It also holds the state the other files share.
    /// </summary>
    public partial class MainForm : Form, IMessageFilter
    {
        public const string ProgKey = "HKEY_CURRENT_USER\\Software\\PrileVo.\\LiveView";
        public const string COMM_ERROR = "Unable to communicate with the monitor.";
        public static readonly string version = typeof(MainForm).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Divides the Flex and G6 M2 noise limits: 150 gives the Flex limit of 30 and 500 the G6
        /// limit of 100, as RxSetupDialog's offset ranges.
        /// </summary>
        public const int FLEX_M2_MULT = 5;

        public enum SystemTypes { G30_FLEX = MainMenu.SYSTYPE_FLEX, G61_FLEX = MainMenu.SYSTYPE_G6 };

        /// <summary>
        /// Registry value naming the remote-access SSH server.
        /// </summary>
        const string RA_SERVER = "RAServer";
        const int SNAPSHOT_CYCLES = 10;
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;
        const int WM_MBUTTONDOWN = 0x0207;

        // Command-line switches: /inhouse, /setup, /remote and /autostart.
        public static bool m_InHouse;
        public static bool m_SetupModeCmd;
        public static bool m_RemoteMode;
        public static bool m_AutoStart;
        /// <summary>
        /// Toggled by a double click on the menu logo (in-house only).
        /// </summary>
        public static bool m_SetupMode;
        public static bool m_DebugLoopRate;
        public static bool m_G61_SYS;
        /// <summary>
        /// Set while the monitor in use is reached through the remote-access server.
        /// </summary>
        public static bool m_RARemoteConnected;

        public static string m_EPAID = "";
        public static string m_SiteID = "";
        public static string m_MonIPAddr = "";
        public static string m_EPAVersion = "";
        public static string m_Model = "";
        // ConnectDialog loads these from the registry only while the user is "".
        public static string m_RAMonUser = "";
        public static string m_RAMonPass = "";
        public static DateTime m_CalExpDate = DateTime.MinValue;
        public static DateTime m_DateTimeLimit;

        public static SiteAnalyzer.AnnotationFile m_AnnotFile;
        public static Image AnnotMarker;
        public static Cursor GrabCursor;
        public static RxSSHLauncher.SSHConnection m_mySSH = null;

        public static MainMenu m_MainMenu;
        public static PhasorForm m_PhasorForm;
        public static Snapshot m_SnapshotForm;
        public static HarmonicsForm m_HarmonicsForm;
        public static DCWSnapshotForm m_DCWSnapshotForm;
        public static MeterForm m_MeterForm;
        public static FieldNotesForm m_FieldNotesForm;
        public static RMSVoltsChart m_RMSVoltsChart;
        public static RMSCurrentChart m_RMSCurrentChart;
        public static PeriphsChart m_PeriphsChart;
        public static ACFreqChart m_ACFreqChart;
        public static PowerChart m_PowerChart;

        public ColorRegionListManager m_RegionManager;

        static MainForm m_this = null;
        static bool m_GUIConnected = false;
        static int m_ConfigVer = 0;
        static float m_ACFreq = 0;

        static readonly string[] VoltChanLabels = { "L1->L2", "L3->L1", "L1->N", "L1->G", "L2->L3", "L2->N", "L2->G", "L3->N", "L3->G", "N->G" };
        static readonly string[] CurrChanLabels = { "L1 Current", "L2 Current", "L3 Current", "N Current", "G Current", "Residual" };
        static readonly string[] ShortCurrChanLabels = { "L1", "L2", "L3", "N", "G", "Residual" };

        /// <summary>
        /// The panes of the view area, the view each one holds, and the pane that takes the next
        /// view. Panes beyond the splitter mode are collapsed but keep their view.
        /// </summary>
        Control[] m_Panes;
        Form[] m_PaneForms = new Form[3];
        int m_ActivePane = 0;
        int m_SplitterMode = -1;

        public MainForm()
        {
            m_this = this;
            ReadCommandLine();
            m_AnnotFile = new SiteAnalyzer.AnnotationFile();
            AnnotMarker = Properties.Resources.marker1;
            GrabCursor = new Cursor(new MemoryStream(Properties.Resources.grab));
            m_RegionManager = new ColorRegionListManager(new List<ColorRegion>());
            m_RegionManager.LoadFromRegistry();

            InitializeComponent();
            m_Panes = new Control[] { splitOuter.Panel1, splitInner.Panel1, splitInner.Panel2 };

            // MainMenu's constructor calls MainForm.Get(), so the instance and flags come first.
            m_MainMenu = new MainMenu();
            m_MainMenu.Dock = DockStyle.Left;
            m_MainMenu.AutoScroll = true;
            m_MainMenu.Width = MainMenu.m_Width;
            Controls.Add(m_MainMenu);

            // The harmonics view comes before Snapshot, whose thread fills it.
            m_HarmonicsForm = new HarmonicsForm();
            m_PhasorForm = new PhasorForm();
            m_SnapshotForm = new Snapshot();
            m_DCWSnapshotForm = new DCWSnapshotForm();
            m_MeterForm = new MeterForm();
            m_FieldNotesForm = new FieldNotesForm();
            m_RMSVoltsChart = new RMSVoltsChart();
            m_RMSCurrentChart = new RMSCurrentChart();
            m_PeriphsChart = new PeriphsChart();
            m_ACFreqChart = new ACFreqChart();
            m_PowerChart = new PowerChart();

            Form[] views = { m_PhasorForm, m_SnapshotForm, m_HarmonicsForm, m_DCWSnapshotForm, m_MeterForm,
                m_FieldNotesForm, m_RMSVoltsChart, m_RMSCurrentChart, m_PeriphsChart, m_ACFreqChart, m_PowerChart };
            foreach (Form f in views)
            {
                f.TopLevel = false;
                f.FormBorderStyle = FormBorderStyle.None;
                f.Dock = DockStyle.Fill;
                f.Visible = false;
                pnlParking.Controls.Add(f);
            }
            // From the main window down, so a parked view's window lies in the hidden parking panel's.
            CreateWindows(this);

            SetSplitterMode(0);
            Application.AddMessageFilter(this);
        }

        /// <summary>
        /// Makes the window of c and of each control in it, on the UI thread. Under Mono a control
        /// without a window answers InvokeRequired with false, so the views' threads would otherwise
        /// draw on their controls themselves.
        /// </summary>
        static void CreateWindows(Control c)
        {
            IntPtr handle = c.Handle;
            foreach (Control child in c.Controls)
                CreateWindows(child);
        }

        /// <summary>
        /// Reads the four switches from the command line; '/' or '-', any case.
        /// </summary>
        static void ReadCommandLine()
        {
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length; i++)
            {
                string a = args[i].TrimStart('/', '-').ToLowerInvariant();
                if (a == "inhouse")
                    m_InHouse = true;
                else if (a == "setup")
                    m_SetupModeCmd = true;
                else if (a == "remote")
                    m_RemoteMode = true;
                else if (a == "autostart")
                    m_AutoStart = true;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
                return;
            Application.RemoveMessageFilter(this);
            m_MainMenu.Done();
            m_PhasorForm.Done();
            m_MeterForm.Done();
            m_SnapshotForm.Done();
            m_DCWSnapshotForm.Done();
            m_FieldNotesForm.Done();
            RADisconnect();
        }

        public static MainForm Get()
        {
            return m_this;
        }

        #region View area

        /// <summary>
        /// Shows f in the active pane. A view already in another pane swaps places with the one in
        /// the active pane; otherwise the active pane's view is put away.
        /// </summary>
        public void ActivateForm(Form f)
        {
            int from = Array.IndexOf(m_PaneForms, f);
            Form old = m_PaneForms[m_ActivePane];
            if (from != m_ActivePane)
            {
                m_PaneForms[m_ActivePane] = f;
                if (from >= 0)
                {
                    m_PaneForms[from] = old;
                    ShowPaneForm(from);
                }
                else if (old != null)
                {
                    old.Visible = false;
                    pnlParking.Controls.Add(old);
                }
            }
            ShowPaneForm(m_ActivePane);
        }

        void ShowPaneForm(int pane)
        {
            Form f = m_PaneForms[pane];
            if (f == null)
                return;
            if (f.Parent != m_Panes[pane])
                m_Panes[pane].Controls.Add(f);
            f.Visible = true;
            f.BringToFront();
        }

        /// <summary>
        /// Shows again the views the panes held before the last disconnect.
        /// </summary>
        public static void RestoreActiveForm()
        {
            for (int i = 0; i < m_this.m_PaneForms.Length; i++)
                m_this.ShowPaneForm(i);
        }

        /// <summary>
        /// 0, 1 or 2 shows one, two or three panes. The menu's combo is set to match; the guard
        /// stops the combo's change event from coming back here.
        /// </summary>
        public void SetSplitterMode(int mode)
        {
            if (mode == m_SplitterMode)
                return;
            m_SplitterMode = mode;
            splitOuter.Panel2Collapsed = mode == 0;
            splitInner.Panel2Collapsed = mode < 2;
            // The visible panes share the height equally.
            if (mode > 0)
                splitOuter.SplitterDistance = splitOuter.Height / (mode + 1);
            if (mode == 2)
                splitInner.SplitterDistance = (splitInner.Height - splitInner.SplitterWidth) / 2;
            if (m_ActivePane > mode)
                m_ActivePane = 0;
            DrawPanes();
            MainMenu.DrawSplitterMode(mode);
        }

        /// <summary>
        /// With more than one pane showing, the active pane gets a highlighted frame.
        /// </summary>
        void DrawPanes()
        {
            for (int i = 0; i < m_Panes.Length; i++)
            {
                m_Panes[i].Padding = m_SplitterMode > 0 ? new Padding(2) : Padding.Empty;
                m_Panes[i].BackColor = (m_SplitterMode > 0 && i == m_ActivePane) ? SystemColors.Highlight : SystemColors.Control;
            }
        }

        /// <summary>
        /// A mouse click anywhere inside a pane makes it the active pane. Messages are never
        /// swallowed.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_LBUTTONDOWN && m.Msg != WM_RBUTTONDOWN && m.Msg != WM_MBUTTONDOWN)
                return false;
            for (Control c = Control.FromChildHandle(m.HWnd); c != null; c = c.Parent)
            {
                int pane = Array.IndexOf(m_Panes, c);
                if (pane >= 0)
                {
                    if (pane <= m_SplitterMode && pane != m_ActivePane)
                    {
                        m_ActivePane = pane;
                        DrawPanes();
                    }
                    break;
                }
            }
            return false;
        }

        private delegate void SetWCStatusCallback(bool active, string status);

        /// <summary>
        /// Shows the waveform-capture state in the status line while a capture is active.
        /// </summary>
        public void SetWCStatus(bool active, string status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new SetWCStatusCallback(SetWCStatus), new object[] { active, status });
                return;
            }
            labWCStatus.Text = "Waveform Capture: " + status;
            statusStrip1.Visible = active;
        }

        #endregion

        #region Connection state

        public static void GUIConnect()
        {
            m_GUIConnected = true;
        }

        private delegate void GUIDisconnectCallback();

        /// <summary>
        /// Puts the views away and returns the menu and every view to the disconnected state.
        /// </summary>
        public static void GUIDisconnect()
        {
            if (m_this.InvokeRequired)
            {
                m_this.Invoke(new GUIDisconnectCallback(GUIDisconnect));
                return;
            }
            m_GUIConnected = false;
            foreach (Form f in m_this.m_PaneForms)
            {
                if (f != null)
                    f.Visible = false;
            }
            m_MainMenu.GUIDisconnect();
        }

        public static bool GUIConnected()
        {
            return m_GUIConnected;
        }

        public static void SetConfigVer(int ver)
        {
            m_ConfigVer = ver;
        }

        public static int GetConfigVer()
        {
            return m_ConfigVer;
        }

        /// <summary>
        /// The calibration due date for the menu: empty when there is none, red once it has
        /// passed. color is left as given otherwise.
        /// </summary>
        public static void GetCalExp(ref string text, ref Color color)
        {
            if (m_CalExpDate == DateTime.MinValue)
            {
                text = "";
                return;
            }
            text = m_CalExpDate.ToShortDateString();
            if (m_CalExpDate < DateTime.Now)
                color = Color.Red;
        }

        #endregion

        #region Shared view settings

        /// <summary>
        /// Pushes one zoom window to every chart.
        /// </summary>
        public static void ZoomSetAll(DateTime start, DateTime end)
        {
            m_RMSVoltsChart.ZoomAdd(start, end);
            m_RMSCurrentChart.ZoomAdd(start, end);
            m_PeriphsChart.ZoomAdd(start, end);
            m_ACFreqChart.ZoomAdd(start, end);
            m_PowerChart.ZoomAdd(start, end);
        }

        /// <summary>
        /// Gives every view's capture button the mode chosen on one of them.
        /// </summary>
        public static void SetPicSaveType(PictureButton.SaveType pt)
        {
            m_PhasorForm.SetPicSaveType(pt);
            m_SnapshotForm.SetPicSaveType(pt);
            m_MeterForm.SetPicSaveType(pt);
            m_RMSVoltsChart.SetPicSaveType(pt);
            m_RMSCurrentChart.SetPicSaveType(pt);
            m_PeriphsChart.SetPicSaveType(pt);
            m_ACFreqChart.SetPicSaveType(pt);
            m_PowerChart.SetPicSaveType(pt);
        }

        public static int GetSnapshotCycles()
        {
            return SNAPSHOT_CYCLES;
        }

        public static void SetACFreq(float freq)
        {
            m_ACFreq = freq;
        }

        public static float GetACFreq()
        {
            return m_ACFreq;
        }

        /// <summary>
        /// Channel names are 1-based, in the monitor's channel order.
        /// </summary>
        public static string GetVoltChanLabel(int chan)
        {
            return VoltChanLabels[chan - 1];
        }

        public static string GetCurrChanLabel(int chan)
        {
            return CurrChanLabels[chan - 1];
        }

        public static string GetShortCurrChanLabel(int chan)
        {
            return ShortCurrChanLabels[chan - 1];
        }

        #endregion

        #region Remote access

        /// <summary>
        /// The port pair forwarded for a monitor: "EPA00123" uses local port 30123 and remote port
        /// 20123. Other names leave both ports as they are.
        /// </summary>
        public static void GetPFP(string epaid, ref uint localPort, ref uint remotePort)
        {
            string id = epaid.ToUpper();
            uint serial;
            if (id.StartsWith("EPA") && uint.TryParse(id.Substring(3), out serial))
            {
                localPort = serial + 30000;
                remotePort = serial + 20000;
            }
        }

        /// <summary>
        /// Opens the SSH session to the remote-access server named in the registry. On failure
        /// the reason is shown and m_mySSH stays null.
        /// </summary>
        public static void RAConnect()
        {
            RADisconnect();
            string host = (string)Registry.GetValue(ProgKey, RA_SERVER, "") ?? "";
            try
            {
                m_mySSH = new RxSSHLauncher.SSHConnection(host, m_RAMonUser, m_RAMonPass);
                m_mySSH.MakeConnection();
            }
            catch (Exception ex)
            {
                RADisconnect();
                MessageBox.Show("Remote Access connect failed.\n" + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        public static void RADisconnect()
        {
            if (m_mySSH != null)
            {
                m_mySSH.DestroyConnection();
                m_mySSH = null;
            }
            m_RARemoteConnected = false;
        }

        /// <summary>
        /// Forwards the monitor's port over the session; the next connect to 127.0.0.1 reaches it.
        /// </summary>
        public static void RAMonConnect(string epaid)
        {
            uint localPort = 0, remotePort = 0;
            GetPFP(epaid, ref localPort, ref remotePort);
            if (m_mySSH != null)
                m_mySSH.AddPortForward(localPort, remotePort);
            G3Client.SetDefaultPort((int)localPort);
            m_RARemoteConnected = true;
        }

        /// <summary>
        /// In-house users see every monitor on the server, including ones silent for an hour.
        /// </summary>
        public static bool RASuperUser()
        {
            return m_InHouse;
        }

        #endregion
    }
}
