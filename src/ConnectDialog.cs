/*
 * Lets the user pick a monitor to connect to, either on the local network, found by a UDP
 * broadcast, or remotely through the SSH session held by MainForm. The constructor loads saved
 * settings (size, mode, sort, remote credentials) from the registry and fills the address combo.
 * Load then builds two static DataTables bound to the two grids, opens one UdpClient per local
 * IPv4 address, starts MonitorListThread to receive status replies and sends the first broadcast.
 * The receiver thread hands each reply to AddLocMonitor, which uses Invoke to update the table on
 * the UI thread. Connect stores the choice and closes, and FormClosing writes the settings back;
 * m_ThreadExit is the shared flag that stops the receiver.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using C1.Win.C1FlexGrid;
using Renci.SshNet.Sftp;
using RxSSHLauncher;
using SiteAnalyzer;

namespace AlveLix
{
    public partial class ConnectDialog : Form
    {   
        /// <summary>
        /// Destination port of the status broadcast. Replies arrive on the ephemeral ports the
        /// sockets were bound to in Load, not on this port.
        /// </summary>
        private const int MONITOR_STATUS_PORT = 15463;
        /// <summary>
        /// Registry value that SetLastSystem writes with each local address used to connect.
        /// </summary>
        private const string LAST_SYSTEM = "LastSystem";
        private const string IPADDR_LIST = "IPAddrList";
        /// <summary>
        /// Trimmed combo text from the last local connect; it is what GetSystemID returns to the
        /// caller, and RAMonConnect never sets it.
        /// </summary>
        private string m_SystemID;
        /// <summary>
        /// Set only by the Cancel button, so a caller can tell a cancel from a connect once the
        /// dialog has closed.
        /// </summary>
        private bool m_Canceled;
        /// <summary>
        /// Most-recent-first list of typed addresses. It is filled by Utils.GetIPAddrList,
        /// reordered by LocMonConnect and saved again through Utils.SaveIPAddrList.
        /// </summary>
        private List<string> m_IPAddrList = new List<string>();
        /// <summary>
        /// Stop flag shared with the receiver thread. It is set by connect, cancel and closing, and
        /// is read after each full pass over the sockets and inside ReselectActiveMonitor.
        /// </summary>
        private bool m_ThreadExit;
        private Thread m_thread;
        /// <summary>
        /// One socket per local IPv4 address, created in Load. BroadcastMonStatus sends on every
        /// entry and MonitorListThread polls every entry.
        /// </summary>
        private List<UdpClient> m_UDPClientList = new List<UdpClient>();
        /// <summary>
        /// Holds either a MonID taken from a grid click or the raw typed address text.
        /// ReselectActiveMonitor matches a row on either form.
        /// </summary>
        public string m_SelectedMonID = "";
        public const string CONNECT_SELMONID = "ConnectSelectedMonID";
        public const string CONNECT_SELRAMONID = "ConnectSelectedRAMonID";
        /// <summary>
        /// Loaded from the registry and updated by grid clicks. It is the id handed to
        /// MainForm.RAMonConnect.
        /// </summary>
        private string m_SelectedRAMonID = "";
        /// <summary>
        /// Mirrors the selected tab (index 0 means local). It is saved as RA_LOCAL, 0 for local and
        /// 1 for remote.
        /// </summary>
        public bool m_ConnectModeLocal = true;
        /// <summary>
        /// Drives the Connect/Disconnect toggle of butRAConnect and whether the remote buttons are
        /// enabled.
        /// </summary>
        private bool m_RARemoteConnected = false;
        private const string  RA_LOCAL = "RALocal";
        private const string MON_SORT_COL = "MonSortCol";
        private const string MON_SORT_ORDER = "MonSortOrder";
        private const string RAMON_SORT_COL = "RAMonSortCol";
        private const string RAMON_SORT_ORDER = "RAMonSortOrder";
        private const string RAMON_USER = "RAMonUser";
        private const string RAMON_PASS = "RAMonPass";
        /// <summary>
        /// Sort state uses 0 for ascending and 1 for descending. Because these fields are static,
        /// they also carry over between dialog instances in one process.
        /// </summary>
        private static int m_MonSortCol = 0;
        private static int m_MonSortOrder = 0;
        private static int m_RAMonSortCol = 0;
        private static int m_RAMonSortOrder = 0;
        private const string CONNECTDLG_WIDTH = "ConnectDlgWidth";
        private const string CONNECTDLG_HEIGHT = "ConnectDlgHeight";
        /// <summary>
        /// A value of 0 means no saved size, so the designer size is kept.
        /// </summary>
        private static int m_Width = 0;
        private static int m_Height = 0;

        /// <summary>
        /// Delegates used to re-invoke the reselect methods on the UI thread when a call comes from
        /// the receiver thread.
        /// </summary>
        private delegate void ReselectActiveMonitorCallback();
        private delegate void ReselectActiveRAMonitorCallback();

        /// <summary>
        /// Request datagram. Pack = 1 keeps it at exactly 4 bytes (two UInt16 fields) with no
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MONSTATUS_BCAST
        {
            public UInt16 cmd;
            public UInt16 dsz;
        };
        /// <summary>
        /// Reply layout: 2 + 2 + 20 + 20 + 4 = 48 bytes with Pack = 1. Each ByValTStr field takes
        /// 20 bytes under the default ANSI marshalling, and MonitorListThread drops any datagram
        /// shorter than this size.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct MONSTATUS_RESP
        {
            public UInt16 cmd;
            public UInt16 dsz;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string monid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
            public string siteid;
            public int status;
        };

        /// <summary>
        /// Static tables that CreateTables recreates in every Load. AddLocMonitor and AddRAMonitor
        /// return early while they are still null.
        /// </summary>
        private static DataTable m_LocMonTable;
        private static DataTable m_RAMonTable;

        public ConnectDialog()
        {
            // Controls must exist before anything below sets them.
            InitializeComponent();
            // Must run before the size check and the credential fill, because both use values it
            // sets.
            GetRegistryVals();
            // A stored size applies only when both values are positive. Shown applies it again
            // after the form has been laid out.
            if((m_Width > 0)&&(m_Height > 0))
            {
                this.Width = m_Width;
                this.Height = m_Height;
            }
            // MainForm's credentials come either from earlier input in this session or from the
            // registry through GetRegistryVals.
            txtRAUser.Text = MainForm.m_RAMonUser;
            txtRAPassword.Text = MainForm.m_RAMonPass;
            // Applies the remembered sort, although Load sorts both grids again after rebuilding
            // them.
            if (m_MonSortOrder == 0)
            {
                gridMonitors.Sort(SortFlags.Ascending, m_MonSortCol);
            }
            else
            {
                gridMonitors.Sort(SortFlags.Descending, m_MonSortCol);
            }
            if (m_RAMonSortOrder == 0)
            {
                gridRAMonitors.Sort(SortFlags.Ascending, m_RAMonSortCol);
            }
            else
            {
                gridRAMonitors.Sort(SortFlags.Descending, m_RAMonSortCol);
            }
            // Fills the combo with remembered addresses; the first, most recent one becomes the
            // default text.
            Utils.GetIPAddrList(ref m_IPAddrList);
            for (int i = 0; i < m_IPAddrList.Count; ++i )
            {
                cmbSystemID.Items.Add(m_IPAddrList[i]);
            }
            if( m_IPAddrList.Count > 0 )
                cmbSystemID.Text = m_IPAddrList[0];
            // If an SSH session is already open, Shown reloads the remote list straight away.
            if(MainForm.m_mySSH != null)
                m_RARemoteConnected = MainForm.m_mySSH.SSH_isConnected;
        }
        /// <summary>
        /// For each setting, the code writes a default when the read returns null and then reads
        /// the value. Registry.GetValue returns null only when the key itself is missing; a missing
        /// value under an existing key yields the supplied default instead. On a first run, the
        /// width check therefore creates the key with 0, so m_Width = 0 and no saved size is
        /// applied.
        /// </summary>
        private void GetRegistryVals()
        {
            if( Registry.GetValue(MainForm.ProgKey, CONNECTDLG_WIDTH,0) == null )
                Registry.SetValue(MainForm.ProgKey, CONNECTDLG_WIDTH, 0);
            m_Width = (Int32)Registry.GetValue(MainForm.ProgKey, CONNECTDLG_WIDTH, 2);
            if (Registry.GetValue(MainForm.ProgKey, CONNECTDLG_HEIGHT, 0) == null)
                Registry.SetValue(MainForm.ProgKey, CONNECTDLG_HEIGHT, 0);
            m_Height = (Int32)Registry.GetValue(MainForm.ProgKey, CONNECTDLG_HEIGHT, 0);
            // The key exists by now, so a missing RA_LOCAL reads back as 0, which selects local
            // mode.
            if (Registry.GetValue(MainForm.ProgKey, RA_LOCAL, 0) == null)
                Registry.SetValue(MainForm.ProgKey, RA_LOCAL, 0);
            if( (Int32)Registry.GetValue(MainForm.ProgKey, RA_LOCAL, 0) == 0)
                m_ConnectModeLocal = true;
            else
                m_ConnectModeLocal = false;
            // With the key present, a missing sort value reads as the default 0, meaning column 0
            // ascending.
            if (Registry.GetValue(MainForm.ProgKey, MON_SORT_COL, 0) == null)
                Registry.SetValue(MainForm.ProgKey, MON_SORT_COL, "");
            m_MonSortCol = (Int32)Registry.GetValue(MainForm.ProgKey, MON_SORT_COL, 0);
            if (Registry.GetValue(MainForm.ProgKey, MON_SORT_ORDER, 0) == null)
                Registry.SetValue(MainForm.ProgKey, MON_SORT_ORDER, "");
            m_MonSortOrder = (Int32)Registry.GetValue(MainForm.ProgKey, MON_SORT_ORDER, 0);
            if (Registry.GetValue(MainForm.ProgKey, RAMON_SORT_COL, 0) == null)
                Registry.SetValue(MainForm.ProgKey, RAMON_SORT_COL, "");
            m_RAMonSortCol = (Int32)Registry.GetValue(MainForm.ProgKey, RAMON_SORT_COL, 0);
            if (Registry.GetValue(MainForm.ProgKey, RAMON_SORT_ORDER, 0) == null)
                Registry.SetValue(MainForm.ProgKey, RAMON_SORT_ORDER, "");
            m_RAMonSortOrder = (Int32)Registry.GetValue(MainForm.ProgKey, RAMON_SORT_ORDER, 0);
            // Credentials are loaded only when MainForm has none yet, so values entered earlier in
            // the same session take precedence over stored ones. The stored password goes through
            // UnprotectPass.
            if (MainForm.m_RAMonUser == "")
            {
                MainForm.m_RAMonUser = (string)Registry.GetValue(MainForm.ProgKey, RAMON_USER, "");
                MainForm.m_RAMonPass = UnprotectPass((string)Registry.GetValue(MainForm.ProgKey, RAMON_PASS, ""));
            }
            // Restoring the remote selection lets ReselectActiveRAMonitor highlight that monitor
            // once the list loads.
            m_SelectedRAMonID = (string)Registry.GetValue(MainForm.ProgKey, CONNECT_SELRAMONID, "");
        }
        /// <summary>
        /// Writes back the full dialog state. FormClosing calls it after RefreshSort and
        /// RefreshRASort have captured the grids' current sort.
        /// </summary>
        private void SaveRegistryVals()
        {
            Registry.SetValue(MainForm.ProgKey, CONNECTDLG_WIDTH, this.Width);
            Registry.SetValue(MainForm.ProgKey, CONNECTDLG_HEIGHT, this.Height);
            if (m_ConnectModeLocal)
                Registry.SetValue(MainForm.ProgKey, RA_LOCAL, 0);
            else
                Registry.SetValue(MainForm.ProgKey, RA_LOCAL, 1);
            Registry.SetValue(MainForm.ProgKey, MON_SORT_COL, m_MonSortCol);
            Registry.SetValue(MainForm.ProgKey, MON_SORT_ORDER, m_MonSortOrder);
            Registry.SetValue(MainForm.ProgKey, RAMON_SORT_COL, m_RAMonSortCol);
            Registry.SetValue(MainForm.ProgKey, RAMON_SORT_ORDER, m_RAMonSortOrder);
            Registry.SetValue(MainForm.ProgKey, RAMON_USER, MainForm.m_RAMonUser);
            // The password is stored as DPAPI ciphertext in Base64, never as the raw text.
            Registry.SetValue(MainForm.ProgKey, RAMON_PASS, ProtectPass(MainForm.m_RAMonPass));
            Registry.SetValue(MainForm.ProgKey, CONNECT_SELMONID, m_SelectedMonID);
            Registry.SetValue(MainForm.ProgKey, CONNECT_SELRAMONID, m_SelectedRAMonID);
        }
        /// <summary>
        /// Encrypts with DPAPI in CurrentUser scope, so only the same Windows user can decrypt it.
        /// Base64 makes the result fit a registry string. Null or empty input is returned
        /// unchanged, so a blank password stays blank.
        /// </summary>
        private static string ProtectPass(string pass)
        {
            if (string.IsNullOrEmpty(pass))
                return pass;
            byte[] data = ProtectedData.Protect(Encoding.UTF8.GetBytes(pass), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(data);
        }
        /// <summary>
        /// Reverses ProtectPass. A value that is not Base64, or cannot be decrypted for this user,
        /// is returned as it is, so a value stored unprotected still loads.
        /// </summary>
        private static string UnprotectPass(string stored)
        {
            if (string.IsNullOrEmpty(stored))
                return stored;
            try
            {
                byte[] data = ProtectedData.Unprotect(Convert.FromBase64String(stored), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(data);
            }
            catch (FormatException)
            {
                return stored;
            }
            catch (CryptographicException)
            {
                return stored;
            }
        }

        /// <summary>
        /// Column order matches grid columns 0 to 3. IPAddr holds a long that the owner-draw
        /// handler renders with Utils.LongToIP, and LastConn holds a DateTime.
        /// </summary>
        private void CreateTables()
        {
            m_LocMonTable = new DataTable("LocMonitorTable");
            m_LocMonTable.Columns.Add("MonID", typeof(string));
            m_LocMonTable.Columns.Add("IPAddr", typeof(long));
            m_LocMonTable.Columns.Add("SiteID", typeof(string));
            m_LocMonTable.Columns.Add("Status", typeof(string));
            m_RAMonTable = new DataTable("RAMonitorTable");
            m_RAMonTable.Columns.Add("MonID", typeof(string));
            m_RAMonTable.Columns.Add("LastConn", typeof(DateTime));
            m_RAMonTable.Columns.Add("SiteID", typeof(string));
            m_RAMonTable.Columns.Add("Status", typeof(string));
        }
        /// <summary>
        /// Copies the grid's current sort column and direction into the statics. It runs before the
        /// grid is rebuilt and again on closing, so a sort chosen by clicking a header is kept.
        /// </summary>
        void RefreshRASort()
        {
            if (gridRAMonitors.Cols.Count > 0)
            {
                m_RAMonSortCol = gridRAMonitors.SortColumn.Index;
                if (gridRAMonitors.SortColumn.Sort == SortFlags.Ascending)
                    m_RAMonSortOrder = 0;
                else
                    m_RAMonSortOrder = 1;
            }
        }
        /// <summary>
        /// Rebuilds the remote grid. It saves the sort, clears the grid, recreates four columns,
        /// binds the table, styles columns 0 to 3 and then reapplies the saved sort. Column 2's
        /// width here is only a starting value that DrawForm replaces.
        /// </summary>
        private void CreateRAGrid()
        {
            RefreshRASort();
            gridRAMonitors.Clear();
            gridRAMonitors.Cols.RemoveRange(0, gridRAMonitors.Cols.Count);
            gridRAMonitors.Cols.Add(4);
            gridRAMonitors.DataSource = m_RAMonTable;
            gridRAMonitors.AllowEditing = true;
            gridRAMonitors.AllowDragging = AllowDraggingEnum.None;
            gridRAMonitors.AllowResizing = AllowResizingEnum.None;
            gridRAMonitors.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
            // Column 0
            gridRAMonitors.Cols[0].Caption = "Monitor";
            Font ft;
            // Every column uses a Regular font derived from column 0's display font; the header
            // row gets the same font, centered.
            ft = new Font(gridRAMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridRAMonitors.Rows[0].StyleDisplay.Font = ft;
            gridRAMonitors.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridRAMonitors.Cols[0].StyleDisplay.Font = ft;
            gridRAMonitors.Cols[0].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridRAMonitors.Cols[0].AllowEditing = false;
            gridRAMonitors.Cols[0].Style.BackColor = Color.LightGray;
            // Widths for columns 0, 1 and 3 are 85, 150 and 85. DrawForm gives column 2 whatever
            // space remains.
            gridRAMonitors.Cols[0].Width = 85;
            // Column 1
            gridRAMonitors.Cols[1].Caption = "Last Conn";
            ft = new Font(gridRAMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridRAMonitors.Cols[1].StyleDisplay.Font = ft;
            gridRAMonitors.Cols[1].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridRAMonitors.Cols[1].AllowEditing = false;
            gridRAMonitors.Cols[1].Style.BackColor = Color.White;
            gridRAMonitors.Cols[1].Width = 150;
            // Column 2
            gridRAMonitors.Cols[2].Caption = "Site ID";
            ft = new Font(gridRAMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridRAMonitors.Cols[2].StyleDisplay.Font = ft;
            gridRAMonitors.Cols[2].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridRAMonitors.Cols[2].AllowEditing = false;
            gridRAMonitors.Cols[2].Style.BackColor = Color.White;
            gridRAMonitors.Cols[2].Width = 90;
            // Column 3
            gridRAMonitors.Cols[3].Caption = "Status";
            ft = new Font(gridRAMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridRAMonitors.Cols[3].StyleDisplay.Font = ft;
            gridRAMonitors.Cols[3].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridRAMonitors.Cols[3].AllowEditing = false;
            gridRAMonitors.Cols[3].Style.BackColor = Color.White;
            gridRAMonitors.Cols[3].Width = 85;
            if (m_RAMonSortOrder == 0)
            {
                gridRAMonitors.Sort(SortFlags.Ascending, m_RAMonSortCol);
            }
            else
            {
                gridRAMonitors.Sort(SortFlags.Descending, m_RAMonSortCol);
            }
            // Places the grid 8 pixels below the credentials group box.
            grpRemote.Location = new Point((12), (8));
            gridRAMonitors.Location = new Point((12), grpRemote.Location.Y + grpRemote.Height + 8);
        }
        /// <summary>
        /// Local counterpart of RefreshRASort.
        /// </summary>
        private void RefreshSort()
        {
            if (gridMonitors.Cols.Count > 0)
            {
                m_MonSortCol = gridMonitors.SortColumn.Index;
                if (gridMonitors.SortColumn.Sort == SortFlags.Ascending)
                    m_MonSortOrder = 0;
                else
                    m_MonSortOrder = 1;
            }
        }
        /// <summary>
        /// Local counterpart of CreateRAGrid, bound to m_LocMonTable. It uses the same steps and an
        /// 85/100/90/85 column layout.
        /// </summary>
        private void CreateLocGrid()
        {
            RefreshSort();
            gridMonitors.Clear();
            gridMonitors.Cols.RemoveRange(0, gridMonitors.Cols.Count);
            gridMonitors.Cols.Add(4);
            gridMonitors.DataSource = m_LocMonTable;
            gridMonitors.AllowEditing = true;
            gridMonitors.AllowDragging = AllowDraggingEnum.None;
            gridMonitors.AllowResizing = AllowResizingEnum.None;
            gridMonitors.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Fixed3D;
            // Column 0
            gridMonitors.Cols[0].Caption = "Monitor";
            Font ft;
            ft = new Font(gridMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridMonitors.Rows[0].StyleDisplay.Font = ft;
            gridMonitors.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridMonitors.Cols[0].StyleDisplay.Font = ft;
            gridMonitors.Cols[0].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridMonitors.Cols[0].AllowEditing = false;
            gridMonitors.Cols[0].Style.BackColor = Color.LightGray;
            gridMonitors.Cols[0].Width = 85;
            // Column 1
            gridMonitors.Cols[1].Caption = "IP Addr";
            ft = new Font(gridMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridMonitors.Cols[1].StyleDisplay.Font = ft;
            gridMonitors.Cols[1].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridMonitors.Cols[1].AllowEditing = false;
            gridMonitors.Cols[1].Style.BackColor = Color.White;
            gridMonitors.Cols[1].Width = 100;
            // Column 2
            gridMonitors.Cols[2].Caption = "Site ID";
            ft = new Font(gridMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridMonitors.Cols[2].StyleDisplay.Font = ft;
            gridMonitors.Cols[2].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridMonitors.Cols[2].AllowEditing = false;
            gridMonitors.Cols[2].Style.BackColor = Color.White;
            gridMonitors.Cols[2].Width = 90;
            // Column 3
            gridMonitors.Cols[3].Caption = "Status";
            ft = new Font(gridMonitors.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Regular);
            gridMonitors.Cols[3].StyleDisplay.Font = ft;
            gridMonitors.Cols[3].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridMonitors.Cols[3].AllowEditing = false;
            gridMonitors.Cols[3].Style.BackColor = Color.White;
            gridMonitors.Cols[3].Width = 85;
            if (m_MonSortOrder == 0)
            {
                gridMonitors.Sort(SortFlags.Ascending, m_MonSortCol);
            }
            else
            {
                gridMonitors.Sort(SortFlags.Descending, m_MonSortCol);
            }
            grpLocal.Location = new Point((12), (8));
            // Places the grid 8 pixels below the address group box.
            gridMonitors.Location = new Point((12), grpLocal.Location.Y + grpLocal.Height + 8);
        }

        private void ClearLocMonitorList()
        {
            m_LocMonTable.Rows.Clear();
        }
        private void ClearRAMonitorList()
        {
            m_RAMonTable.Rows.Clear();
        }
        /// <summary>
        /// Lays out the form and runs on every paint and resize. The tab control takes the client
        /// height minus its top offset, one button row and 16 pixels; its width is the client width
        /// minus 24, with a minimum of 350. In each grid, column 2 absorbs the width the other
        /// columns leave. For example, a 560-pixel local grid with columns 85 + 100 + 85 gives 560
        /// − 270 − 2 = 288 for Site ID, less the scrollbar width when one shows, and never less
        /// than 50.
        /// </summary>
        private void DrawForm()
        {
            cmbSystemID.Visible = true;

            System.Drawing.Rectangle crect = this.DisplayRectangle;
            Rectangle rect = this.ClientRectangle;
            // DisplayRectangle.Y becomes negative when the form is scrolled (AutoScroll is on),
            // which changes the offset subtracted here.
            int tabheight = rect.Height - (tabLocalRemote.Location.Y - crect.Y) - butSearchMonList.Height - 16;
            int tabwidth = rect.Width - 24;
            if (tabwidth < 350)
                tabwidth = 350;
            tabLocalRemote.Width = tabwidth;
            tabLocalRemote.Height = tabheight;
            int w = 0;
            for (int i = 0; i < gridMonitors.Cols.Count;++i )
            {
                if(i != 2)
                    w += gridMonitors.Cols[i].Width;
            }
            // Both grids share the selected tab's size, minus margins and the group box above
            // them.
            int gridwidth = tabLocalRemote.SelectedTab.Width - 24;
            int gridheight = tabLocalRemote.SelectedTab.Height - grpLocal.Location.Y - grpLocal.Height - 16;
            int w2 = gridwidth - w - 2;
            if ((gridMonitors.ScrollBarsVisible == ScrollBars.Vertical) || (gridMonitors.ScrollBarsVisible == ScrollBars.Both))
                w2 -= SystemInformation.VerticalScrollBarWidth;
            if (w2 < 50)
                w2 = 50;
            gridMonitors.Cols[2].Width = w2;
            w = 0;
            for (int i = 0; i < gridRAMonitors.Cols.Count; ++i)
            {
                if (i != 2)
                    w += gridRAMonitors.Cols[i].Width;
            }
            w2 = gridwidth - w - 2;
            if ((gridRAMonitors.ScrollBarsVisible == ScrollBars.Vertical) || (gridRAMonitors.ScrollBarsVisible == ScrollBars.Both))
                w2 -= SystemInformation.VerticalScrollBarWidth;
            if (w2 < 50)
                w2 = 50;
            gridRAMonitors.Cols[2].Width = w2;
            gridMonitors.Width = gridwidth;
            gridMonitors.Height = gridheight;
            gridRAMonitors.Width = gridwidth;
            gridRAMonitors.Height = gridheight;
            if (gridheight < 360) gridRAMonitors.Height = gridheight;
            //buttons on dialog
            butSearchMonList.Location = new Point(tabLocalRemote.Location.X, tabLocalRemote.Location.Y + tabheight + 8);
            butClearMonList.Location = new Point(butSearchMonList.Location.X + butSearchMonList.Width + 12, butSearchMonList.Location.Y);
            butConnect.Location = new Point(tabLocalRemote.Location.X + tabLocalRemote.Width - butConnect.Width, butSearchMonList.Location.Y);
            butCancel.Location = new Point(butConnect.Location.X - butCancel.Width - 12, butConnect.Location.Y);

            // The port box is shown only when MainForm.m_InHouse is set.
            labPort.Visible = MainForm.m_InHouse;
            txtPort.Visible = MainForm.m_InHouse;
            
        }

        /// <summary>
        /// Pins the array and marshals Marshal.SizeOf(T) bytes from its start into T. Callers must
        /// pass at least that many bytes, which MonitorListThread checks. Freeing the handle
        /// afterwards is fine because the struct holds its own copies.
        /// </summary>
        private static T GetObject<T>(byte[] data)
        {
            GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
            T temp1 = (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            handle.Free();
            return temp1;
        }
        /// <summary>
        /// Inverse of GetObject. Null input yields null, and the buffer is sized by Marshal.SizeOf,
        /// so MONSTATUS_BCAST becomes 4 bytes. The fDeleteOld argument is false because the buffer
        /// is freshly allocated.
        /// </summary>
        private static byte[] GetBytes(object t)
        {
            byte[] ret;
            if (t == null) ret = null;
            else
            {
                ret = new byte[Marshal.SizeOf(t)];
                GCHandle pinnedPacket = GCHandle.Alloc(ret, GCHandleType.Pinned);
                Marshal.StructureToPtr(t, pinnedPacket.AddrOfPinnedObject(), false);
                pinnedPacket.Free();
            }
            return ret;
        }
        /// <summary>
        /// First blanks the status of every known row, so a monitor that no longer answers shows an
        /// empty status. Then it sends one request to the broadcast address from each local socket.
        /// Replies are handled asynchronously by MonitorListThread.
        /// </summary>
        private void BroadcastMonStatus()
        {
            IPEndPoint mc = new IPEndPoint(IPAddress.Broadcast, MONITOR_STATUS_PORT);
            MONSTATUS_BCAST mcb = new MONSTATUS_BCAST();
            byte[] dgram;
            for( int i = 0; i < m_LocMonTable.Rows.Count; ++i)
            {
                m_LocMonTable.Rows[i]["Status"] = "";
            }
            mcb.cmd = 1;
            mcb.dsz = 0;
            dgram = GetBytes(mcb);
            for( int i = 0; i < m_UDPClientList.Count; ++i )
            {
                m_UDPClientList[i].Send(dgram, dgram.Length, mc);
            }
        }

        /// <summary>
        /// Maps 0 to "Halted", 1 to "Sampling" and any negative value to "N/A". GetRAMonitorState
        /// leaves -1 when a query fails. Every other value shows as blank.
        /// </summary>
        private static string ConvertMonStatus(int status)
        {
            if (status == 0)
                return "Halted";
            if (status == 1)
                return "Sampling";
            if (status < 0)
                return "N/A";
            return "";
        }
        private delegate void AddLocMonitorCallback(string monid, long ipaddr, string siteid, int status);
        /// <summary>
        /// Called from the receiver thread. Invoke runs the method again on the UI thread and
        /// blocks the caller until it finishes. A row matches first by MonID, which updates status,
        /// site and any non-zero address. Otherwise it matches by the same non-zero address, which
        /// updates status and renames the row, so a monitor whose id changed keeps a single row.
        /// With no match a new row is added. The highlight is then restored, because the table
        /// change can move rows.
        /// </summary>
        private void AddLocMonitor(string monid, long ipaddr, string siteid, int status)
        {
            // The table is null until Load has run CreateTables.
            if (m_LocMonTable == null)
                return;
            if( this.InvokeRequired )
            {
                AddLocMonitorCallback d = new AddLocMonitorCallback(AddLocMonitor);
                this.Invoke(d, new object[] { monid, ipaddr, siteid, status });
            }
            else
            {
                bool foundrow = false;
                for (int i = 0; i < m_LocMonTable.Rows.Count; ++i)
                {
                    if ((string)m_LocMonTable.Rows[i]["MonID"] == monid)
                    {
                        foundrow = true;
                        m_LocMonTable.Rows[i]["Status"] = ConvertMonStatus(status);
                        m_LocMonTable.Rows[i]["SiteID"] = siteid;
                        if (ipaddr != 0)
                            m_LocMonTable.Rows[i]["IPAddr"] = ipaddr;
                        break;
                    }
                    else if (((Int64)m_LocMonTable.Rows[i]["IPAddr"] == ipaddr)&&(ipaddr != 0))
                    {
                        foundrow = true;
                        m_LocMonTable.Rows[i]["Status"] = ConvertMonStatus(status);
                        if (ipaddr != 0)
                            m_LocMonTable.Rows[i]["MonID"] = monid;
                        break;
                    }
                }
                if( !foundrow )
                {
                    DataRow newrow = m_LocMonTable.NewRow();
                    newrow["MonID"] = monid;
                    newrow["IPAddr"] = ipaddr;
                    newrow["SiteID"] = siteid;
                    newrow["Status"] = ConvertMonStatus(status);
                    m_LocMonTable.Rows.Add(newrow);
                }
                ReselectActiveMonitor();
            }
        }
        private void GetRAMonStatus(string monid)
        {
        }

        private delegate void AddRAMonitorCallback(string monid, DateTime dt, string siteid, int status);
        /// <summary>
        /// Same pattern as AddLocMonitor, but rows match only by MonID, and a match refreshes the
        /// last-connect time, site and status.
        /// </summary>
        private void AddRAMonitor(string monid, DateTime dt, string siteid, int status)
        {
            if (m_RAMonTable == null)
                return;
            if (this.InvokeRequired)
            {
                AddRAMonitorCallback d = new AddRAMonitorCallback(AddRAMonitor);
                this.Invoke(d, new object[] { monid, dt, siteid, status });
            }
            else
            {
                bool foundrow = false;
                for (int i = 0; i < m_RAMonTable.Rows.Count; ++i)
                {
                    if ((string)m_RAMonTable.Rows[i]["MonID"] == monid)
                    {
                        foundrow = true;
                        m_RAMonTable.Rows[i]["LastConn"] = dt;
                        m_RAMonTable.Rows[i]["SiteID"] = siteid;
                        m_RAMonTable.Rows[i]["Status"] = ConvertMonStatus(status);
                        break;
                    }
                }
                if (!foundrow)
                {
                    DataRow newrow = m_RAMonTable.NewRow();
                    newrow["MonID"] = monid;
                    newrow["LastConn"] = dt;
                    newrow["SiteID"] = siteid;
                    newrow["Status"] = ConvertMonStatus(status);
                    m_RAMonTable.Rows.Add(newrow);
                }
                ReselectActiveRAMonitor();
            }
        }

        /// <summary>
        /// Polls Available instead of blocking in Receive, so the loop can notice m_ThreadExit.
        /// Each idle socket adds a 10 ms sleep, so a pass over three idle sockets takes about 30
        /// ms. The flag is checked only after a full pass. Any exception is logged and ends the
        /// thread.
        /// </summary>
        private void MonitorListThread()
        {
            IPEndPoint mc = new IPEndPoint(IPAddress.Any, MONITOR_STATUS_PORT);
            while(true)
            {
                try
                {
                    for (int i = 0; i < m_UDPClientList.Count; ++i)
                    {
                        if (m_UDPClientList[i].Available > 0)
                        {
                            // Receive overwrites mc with the sender's endpoint, which supplies the
                            // monitor's address.
                            byte[] dgram = m_UDPClientList[i].Receive(ref mc); // receive the datagram
                            // Datagrams shorter than 48 bytes are dropped. Longer ones are
                            // accepted and the extra bytes are ignored.
                            if (dgram.Length < Marshal.SizeOf(typeof(MONSTATUS_RESP)))
                                continue;
                            MONSTATUS_RESP r = GetObject<MONSTATUS_RESP>(dgram);
                            // The address comes from the packet's sender, not from its payload.
                            long ipaddr = Utils.IP2Long(mc.Address.ToString());
                            AddLocMonitor(r.monid, ipaddr, r.siteid, r.status);
                        }
                        else
                            Thread.Sleep(10);
                    }
                    if (m_ThreadExit)
                        break;
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    break;
                }
            }
        }
        public static void AddPortForward(string epaid)
        {
            //get the epaid port
            uint scpport = 0, maxport = 0;
            MainForm.GetPFP(epaid, ref scpport, ref maxport);
            if (MainForm.m_mySSH != null)
                MainForm.m_mySSH.AddPortForward(scpport, maxport);
        }
        /// <summary>
        /// Returns 0 on success, -1 if the connect fails, -2 if the site id query fails and -3 if
        /// the sample state query fails. The outputs start as "N/A" and -1, so a failure before
        /// they are set shows N/A in both columns.
        /// </summary>
        private int GetRAMonitorState(string epaid, ref string siteid, ref int sampstate)
        {
            siteid = "N/A";
            sampstate = -1;
            G3Client g3client = new G3Client();
            g3client.SetIPAddress("127.0.0.1");
            uint scpport = 0, maxport = 0;
            //get the epaid port
            MainForm.GetPFP(epaid, ref scpport, ref maxport);
            g3client.SetPort((int)scpport);
            if (g3client.Connect() < 0)
            {
                return -1;
            }
            G3Commands g3commands = new G3Commands();
            if (g3commands.GetCurrSiteID(g3client, ref siteid) != 0)
            {
                return -2;
            }
            UInt16 ss = 0;
            if (g3commands.GetSampleState(g3client, ref ss) != 0)
            {
                return -3;
            }
            sampstate = ss;
            g3client.Disconnect();
            return 0;
        }
        /// <summary>
        /// Runs synchronously on the UI thread, so the wait cursor covers the whole listing, and
        /// success is assumed afterwards.
        /// </summary>
        private void UpdateRAList()
        {
            this.UseWaitCursor = true;
            GetRAMonitors();
            m_RARemoteConnected = true;
            DrawLocalRemote();
            this.UseWaitCursor = false;
        }
        /// <summary>
        /// Treats each non-directory entry in the SSH listing whose name starts with "EPA"
        /// (case-insensitive) as a monitor id. For each, it forwards the port, queries the state
        /// and adds a row if the file changed within the last 60 minutes, or always for a super
        /// user. A file modified 90 minutes ago is skipped for a normal user. The return code of
        /// the query is ignored, and DoEvents keeps the UI responsive between monitors.
        /// </summary>
        private void GetRAMonitors()
        {
            if (MainForm.m_mySSH != null)
                if (MainForm.m_mySSH.SSH_isConnected)
                {
                    foreach (SSHFile file in MainForm.m_mySSH.SSH_ListContents().Files)
                    {
                        if (!file.IsDirectory)
                            if (file.Name.ToUpper().StartsWith("EPA"))
                            {
                                string siteid = "";
                                int sampstate = 0;
                                string epaid = file.Name;
                                AddPortForward(epaid);
                                GetRAMonitorState(epaid, ref siteid, ref sampstate);
                                TimeSpan ts = DateTime.Now - file.Modified;
                                Application.DoEvents();
                                if (ts.TotalMinutes < 60 || MainForm.RASuperUser())
                                    AddRAMonitor(epaid, file.Modified, siteid, sampstate);
                            }
                    }
                }
        }

        /// <summary>
        /// The caller reads this after the dialog closes.
        /// </summary>
        public string GetSystemID()
        {
            return m_SystemID;
        }
        public bool Canceled()
        {
            return m_Canceled;
        }

        private string GetLastSystem()
        {
            return (string)Registry.GetValue(MainForm.ProgKey, LAST_SYSTEM, "");
        }
        /// <summary>
        /// Stores the address used by the last local connect.
        /// </summary>
        private void SetLastSystem(string dir)
        {
            Registry.SetValue(MainForm.ProgKey, LAST_SYSTEM, dir);
        }
        /// <summary>
        /// Connects to the typed or selected address. A blank entry shows an error and leaves the
        /// dialog open. Otherwise the address moves to the front of the saved list and the port is
        /// applied: non-blank text is parsed and passed to G3Client.SetDefaultPort, where a parse
        /// failure is only logged. Blank text sets port 6606.
        /// </summary>
        private void LocMonConnect()
        {
            m_SystemID = cmbSystemID.Text;
            // Stored before trimming, so it matches the text as shown in the combo.
            m_SelectedMonID = cmbSystemID.Text;
            m_SystemID = m_SystemID.Trim();
            if (m_SystemID == "")
            {
                MessageBox.Show("The IP address must be non-blank.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            SetLastSystem(m_SystemID);
            // Puts the address first, then removes later copies. For ["a","b"], connecting to "b"
            // gives ["b","a","b"] and then ["b","a"].
            m_IPAddrList.Insert(0, m_SystemID);
            for (int i = 1; i < m_IPAddrList.Count; ++i)
            {
                if (m_IPAddrList[i] == m_SystemID )
                    m_IPAddrList.RemoveAt(i);
            }
            Utils.SaveIPAddrList(m_IPAddrList);
            if (txtPort.Text.Trim() != "")
            {
                try
                {
                    G3Client.SetDefaultPort(Convert.ToInt32(txtPort.Text));
                }
                catch(Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                }
            }
            else
            {
                G3Client.SetDefaultPort(6606);
            }

            m_ThreadExit = true;
            Close();
        }
        /// <summary>
        /// Hands the selected remote id to MainForm and closes. It does not set m_SystemID.
        /// </summary>
        private void RAMonConnect()
        {
            MainForm.RAMonConnect(m_SelectedRAMonID);
            m_ThreadExit = true;
            Close();
        }

        #region Events 
        /// <summary>
        /// Routes to the local or remote path according to the tab that is active.
        /// </summary>
        private void butConnect_Click(object sender, EventArgs e)
        {
            if(m_ConnectModeLocal)
                LocMonConnect();
            else
                RAMonConnect();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            m_ThreadExit = true;
            m_Canceled = true;
            Close();
        }

        /// <summary>
        /// Pressing Enter (carriage return) in the combo connects, just like the Connect button.
        /// </summary>
        private void cmbSystemID_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 0x0D)
            {
                LocMonConnect();
            }
        }
        #endregion Events

        /// <summary>
        /// The order matters. Tables must exist before the grids bind them, sockets must exist
        /// before the thread starts iterating them, and the thread must run before the broadcast so
        /// no reply is missed. Selecting the tab sets the mode from the saved setting.
        /// </summary>
        private void ConnectDialog_Load(object sender, EventArgs e)
        {
            CreateTables();
            CreateLocGrid();
            CreateRAGrid();
            if (m_MonSortOrder == 0)
            {
                gridMonitors.Sort(SortFlags.Ascending, m_MonSortCol);
            }
            else
            {
                gridMonitors.Sort(SortFlags.Descending, m_MonSortCol);
            }
            if (m_RAMonSortOrder == 0)
            {
                gridRAMonitors.Sort(SortFlags.Ascending, m_RAMonSortCol);
            }
            else
            {
                gridRAMonitors.Sort(SortFlags.Descending, m_RAMonSortCol);
            }
            //populate UDPClientList
            foreach (IPAddress ipa in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                // Only IPv4 addresses can take broadcasts. Binding each address to port 0 lets the
                // system pick a port and sends one request per network interface.
                if (ipa.AddressFamily == AddressFamily.InterNetwork)
                {
                    UdpClient u_udpBroadcastSocket = new UdpClient(new IPEndPoint(ipa, 0));
                    m_UDPClientList.Add(u_udpBroadcastSocket);
                }
            }
            m_ThreadExit = false;
            m_thread = new Thread(MonitorListThread);
            m_thread.Start();
            if(m_ConnectModeLocal)
                tabLocalRemote.SelectedIndex = 0;
            else
                tabLocalRemote.SelectedIndex = 1;
            BroadcastMonStatus();
        }
        /// <summary>
        /// Layout is recomputed on every paint. Resize and SizeChanged only invalidate, which
        /// triggers that paint.
        /// </summary>
        private void ConnectDialog_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void ConnectDialog_Resize(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        private void ConnectDialog_SizeChanged(object sender, EventArgs e)
        {
            this.Invalidate();
        }

        /// <summary>
        /// Stops the receiver, captures the grids' current sort and then saves all settings.
        /// </summary>
        private void ConnectDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_ThreadExit = true;
            RefreshSort();
            RefreshRASort();
            SaveRegistryVals();
        }

        /// <summary>
        /// The Refresh button re-broadcasts in local mode and re-lists over SSH in remote mode.
        /// </summary>
        private void butSearchMonList_Click(object sender, EventArgs e)
        {
            if (m_ConnectModeLocal)
                BroadcastMonStatus();
            else
                UpdateRAList();
        }

        /// <summary>
        /// Hidden in the designer. When shown, it empties the list of the active mode.
        /// </summary>
        private void butClearMonList_Click(object sender, EventArgs e)
        {
            if (m_ConnectModeLocal)
                m_LocMonTable.Rows.Clear();
            else
                m_RAMonTable.Rows.Clear();
        }
        /// <summary>
        /// Scans the data rows (row 0 is the header) for a row whose MonID or dotted address equals
        /// m_SelectedMonID. It selects that row and sets the combo to its address. The loop stops
        /// early once m_ThreadExit is set.
        /// </summary>
        private void ReselectActiveMonitor()
        {
            if (this.InvokeRequired)
            {
                ReselectActiveMonitorCallback d = new ReselectActiveMonitorCallback(ReselectActiveMonitor);
                this.Invoke(d, new object[] { });
            }
            else
            {
                for (int i = 1; i < gridMonitors.Rows.Count; ++i)
                {
                    if (m_ThreadExit)
                        break;
                    string ip2 = Utils.LongToIP((long)gridMonitors.Rows[i]["IPAddr"]);
                    if (((string)gridMonitors.Rows[i]["MonID"] == m_SelectedMonID) || (ip2 == m_SelectedMonID))
                    {
                        CellRange cr = gridMonitors.GetCellRange(i, 1);
                        gridMonitors.Select(cr, true);
                        cmbSystemID.SelectedItem = ip2;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Remote counterpart that matches by MonID only and does not touch the combo.
        /// </summary>
        private void ReselectActiveRAMonitor()
        {
            if (this.InvokeRequired)
            {
                ReselectActiveRAMonitorCallback d = new ReselectActiveRAMonitorCallback(ReselectActiveRAMonitor);
                this.Invoke(d, new object[] { });
            }
            else
            {
                for (int i = 1; i < gridRAMonitors.Rows.Count; ++i)
                {
                    if ((string)gridRAMonitors.Rows[i]["MonID"] == m_SelectedRAMonID)
                    {
                        CellRange cr = gridRAMonitors.GetCellRange(i, 1);
                        gridRAMonitors.Select(cr, true);
                        break;
                    }
                }
            }
        }

        #region FlexGrid Event Handlers
        /// <summary>
        /// Sorting reorders rows, so the selection is re-applied, unless nothing has been chosen
        /// yet.
        /// </summary>
        private void gridMonitors_AfterSort(object sender, SortColEventArgs e)
        {
            if (m_SelectedMonID == "")
                return;
            ReselectActiveMonitor();
        }
        private void gridRAMonitors_AfterSort(object sender, SortColEventArgs e)
        {
            if (m_SelectedRAMonID == "")
                return;
            ReselectActiveRAMonitor();
        }
        /// <summary>
        /// Row 0 is the header. Clicking a data row records its id and puts its address in the
        /// combo, so Connect uses it.
        /// </summary>
        private void gridMonitors_MouseClick(object sender, MouseEventArgs e)
        {
            if (gridMonitors.Row > 0)
            {
                m_SelectedMonID = (string)gridMonitors.Rows[gridMonitors.Row]["MonID"];
                string ip2 = Utils.LongToIP((long)gridMonitors.Rows[gridMonitors.Row]["IPAddr"]);
                cmbSystemID.Text = ip2;
            }
        }
        /// <summary>
        /// Records the clicked row's id for RAMonConnect.
        /// </summary>
        private void gridRAMonitors_MouseClick(object sender, MouseEventArgs e)
        {
            if (gridRAMonitors.Row > 0)
            {
                m_SelectedRAMonID = (string)gridRAMonitors.Rows[gridRAMonitors.Row]["MonID"];
            }
        }
        /// <summary>
        /// Paints the current row with the highlight color and white text, with column 3 centered.
        /// Column 1 holds a long, so in both branches it is drawn through Utils.LongToIP. Setting
        /// Handled replaces the default content, and DrawCell(Border) keeps the grid lines. Other
        /// cells use default drawing.
        /// </summary>
        private void gridMonitors_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == gridMonitors.Row)
            {
                StringFormat Sformat = new StringFormat();
                Sformat.LineAlignment = StringAlignment.Center;
                Sformat.Alignment = StringAlignment.Near;
                if (e.Col == 3)
                    Sformat.Alignment = StringAlignment.Center;
                e.Graphics.FillRectangle(new SolidBrush(gridMonitors.Styles.Highlight.BackColor), e.Bounds);
                if ((e.Row > 0) && (e.Col == 1))
                {
                    string ip2 = Utils.LongToIP((long)gridMonitors.Rows[e.Row][e.Col]);
                    e.Graphics.DrawString(ip2, gridMonitors.Font, new SolidBrush(Color.White), e.Bounds, Sformat);
                }
                else
                    e.Graphics.DrawString((string)gridMonitors.Rows[e.Row][e.Col], gridMonitors.Font, new SolidBrush(Color.White), e.Bounds, Sformat);
                e.DrawCell(DrawCellFlags.Border);
                e.Handled = true;
            }
            else if ((e.Row > 0) && (e.Col == 1))
            {
                StringFormat Sformat = new StringFormat();
                Sformat.LineAlignment = StringAlignment.Center;
                Sformat.Alignment = StringAlignment.Near;
                string ip2 = Utils.LongToIP((long)gridMonitors.Rows[e.Row][e.Col]);
                e.Graphics.DrawString(ip2, gridMonitors.Font, new SolidBrush(Color.Black), e.Bounds, Sformat);
                e.DrawCell(DrawCellFlags.Border);
                e.Handled = true;
            }
        }
        /// <summary>
        /// Same scheme for the remote grid. Column 1 holds a DateTime, formatted with ToString in
        /// the current culture.
        /// </summary>
        private void gridRAMonitors_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == gridRAMonitors.Row)
            {
                StringFormat Sformat = new StringFormat();
                Sformat.LineAlignment = StringAlignment.Center;
                Sformat.Alignment = StringAlignment.Near;
                if (e.Col == 3)
                    Sformat.Alignment = StringAlignment.Center;
                e.Graphics.FillRectangle(new SolidBrush(gridRAMonitors.Styles.Highlight.BackColor), e.Bounds);
                if ((e.Row > 0) && (e.Col == 1))
                {
                    DateTime dt = (DateTime)gridRAMonitors.Rows[e.Row][e.Col];
                    string dt2 = dt.ToString();
                    e.Graphics.DrawString(dt2, gridRAMonitors.Font, new SolidBrush(Color.White), e.Bounds, Sformat);
                }
                else
                    e.Graphics.DrawString((string)gridRAMonitors.Rows[e.Row][e.Col], gridRAMonitors.Font, new SolidBrush(Color.White), e.Bounds, Sformat);
                e.DrawCell(DrawCellFlags.Border);
                e.Handled = true;
            }
            else if ((e.Row > 0) && (e.Col == 1))
            {
                StringFormat Sformat = new StringFormat();
                Sformat.LineAlignment = StringAlignment.Center;
                Sformat.Alignment = StringAlignment.Near;
                DateTime dt = Convert.ToDateTime(gridRAMonitors.Rows[e.Row][e.Col]);
                string dt2 = dt.ToString();
                e.Graphics.DrawString(dt2, gridRAMonitors.Font, new SolidBrush(Color.Black), e.Bounds, Sformat);
                e.DrawCell(DrawCellFlags.Border);
                e.Handled = true;
            }
        }

        /// <summary>
        /// HitTest row 0 is the header, so double-clicking a header to sort does not connect.
        /// </summary>
        private void gridMonitors_DoubleClick(object sender, EventArgs e)
        {
            if (gridMonitors.HitTest().Row > 0)
                LocMonConnect();
        }

        /// <summary>
        /// Double-clicking a data row connects to that remote monitor.
        /// </summary>
        private void gridRAMonitors_DoubleClick(object sender, EventArgs e)
        {
            if (gridRAMonitors.HitTest().Row > 0)
                RAMonConnect();
        }
        #endregion FlexGrid Event Handlers

        #region Remote Console Events
        /// <summary>
        /// Acts as a Connect/Disconnect toggle. The trimmed credentials go to MainForm first, so
        /// SaveRegistryVals will persist them. Connecting lists monitors only if the session
        /// reports itself connected. Disconnecting clears the list, resets the flag and closes the
        /// session.
        /// </summary>
        private void butRAConnect_Click(object sender, EventArgs e)
        {
            MainForm.m_RAMonUser = txtRAUser.Text.Trim();
            MainForm.m_RAMonPass = txtRAPassword.Text.Trim();
            if (!m_RARemoteConnected)
            {
                MainForm.RAConnect();
                if(MainForm.m_mySSH != null)
                    if(MainForm.m_mySSH.SSH_isConnected)
                        UpdateRAList();
            }
            else
            {
                ClearRAMonitorList();
                m_RARemoteConnected = false;
                MainForm.RADisconnect();
            }
            DrawLocalRemote();
            DrawForm();
        }
        private delegate void DrawLocalRemoteCallback();
        /// <summary>
        /// Credential boxes and the show/hide buttons are locked while connected. In remote mode,
        /// Connect and Refresh are enabled only when connected and the grid's RowSel is at least 0.
        /// The method may be called off the UI thread, hence the Invoke path.
        /// </summary>
        private void DrawLocalRemote()
        {
            if( this.InvokeRequired )
            {
                DrawLocalRemoteCallback d = new DrawLocalRemoteCallback(DrawLocalRemote);
                this.Invoke(d, new object[] { });                
            }
            else
            {
                txtRAUser.Enabled = !m_RARemoteConnected;
                txtRAPassword.Enabled = !m_RARemoteConnected;
                if (m_RARemoteConnected)
                    butRAConnect.Text = "Disconnect";
                else
                    butRAConnect.Text = "Connect";
                if (m_ConnectModeLocal)
                {
                    butConnect.Enabled = true;
                    butSearchMonList.Enabled = true;
                }
                else
                {
                    butConnect.Enabled = (m_RARemoteConnected && (gridRAMonitors.RowSel >= 0)) == true;
                    butSearchMonList.Enabled = m_RARemoteConnected && (gridRAMonitors.RowSel >= 0);
                }
                butShowPass.Enabled = !m_RARemoteConnected;
                butHidePass.Enabled = !m_RARemoteConnected;
            }
        }
        #endregion Remote Console Events

        /// <summary>
        /// Tab index 0 means local mode; the buttons and layout are refreshed to match.
        /// </summary>
        private void tabLocalRemote_Selected(object sender, TabControlEventArgs e)
        {
            if (e.TabPageIndex == 0)
                m_ConnectModeLocal = true;
            else
                m_ConnectModeLocal = false;
            DrawLocalRemote();
            DrawForm();
        }

        private void tabLocalRemote_SizeChanged(object sender, EventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Repainting the local tab also reruns the layout.
        /// </summary>
        private void tabLocal_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// A selection change can enable or disable the remote Connect and Refresh buttons.
        /// </summary>
        private void gridRAMonitors_AfterSelChange(object sender, RangeEventArgs e)
        {
            DrawLocalRemote();
        }

        /// <summary>
        /// Re-applies the stored size after the form has been laid out. If a session was already
        /// open when the dialog was built, the remote list loads here.
        /// </summary>
        private void ConnectDialog_Shown(object sender, EventArgs e)
        {
            if ((m_Width > 0) && (m_Height > 0))
            {
                this.Width = m_Width;
                this.Height = m_Height;
            }
            if (m_RARemoteConnected)
                UpdateRAList();
        }

        /// <summary>
        /// Both buttons sit at the same spot, (179, 42). Showing the password brings the hide
        /// button to the front and clears PasswordChar, and '\0' displays plain text.
        /// </summary>
        private void butShowPass_Click(object sender, EventArgs e)
        {
            if (txtRAPassword.PasswordChar == '*')
            {
                butHidePass.BringToFront();
                txtRAPassword.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// Reverses butShowPass_Click: it brings the show button back to the front and masks the
        /// password again with '*'.
        /// </summary>
        private void butHidePass_Click(object sender, EventArgs e)
        {
            if (txtRAPassword.PasswordChar == '\0')
            {
                butShowPass.BringToFront();
                txtRAPassword.PasswordChar = '*';
            }
        }
    }
}
