/*
 * Shows a live meter page. A worker loop polls the connected instrument, sleeping 750 ms between
 * passes, for voltage, current, power and peripheral readings, and the form renders them into four
 * C1FlexGrid tables inside a panel that can be captured as a bitmap. DisplayThread is started by
 * the first MeterForm constructed. It fetches readings into static fields, then marshals to the UI
 * thread through Invoke in FillForm and FillFormPeriphs, which copy those fields into the
 * DataTables bound to the grids. Peripheral state lives in the shared m_PeriphVals list:
 * UpdateGridPeripherals rebuilds it from the peripheral configuration and GetPeriphVals refreshes
 * it, and both lock on the list. The peripheral grid shows one device family at a time (T/H, DC or
 * Other), is owner-drawn from PERIPH_VALS, and keeps its sort column and order in the registry
 * between sessions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using System.Threading;
using System.Data;
using Microsoft.Win32;
using SiteAnalyzer;

namespace AlveLix
{
    // ======================================================================
    // MeterForm
    // ======================================================================

    public class MeterForm : Form
    {
        // ===================================
        // constants
        // ===================================

        private const int PERIPH_RED = 0xFF8080;
        /// <summary>
        /// These colour values and PERIPH_RED above carry no alpha byte, so DrawPeriphID wraps them
        /// in Color.FromArgb(255, ...) to make the fill opaque.
        /// </summary>
        private const int PERIPH_YELLOW = 0xFFFF00;
        private const int PERIPH_BLUE = 0x9090FF;
        /// <summary>
        /// Battery thresholds used by DrawPeriphID: a level below 20 paints the serial cell yellow,
        /// below 10 red, otherwise white; e.g. 15 gives yellow and 8 gives red.
        /// </summary>
        private const float BATLEVEL_WARNING = 20.0f;
        private const float BATLEVEL_LOW = 10.0f;
        /// <summary>
        /// Size of the buffer handed to the DCW fetch commands; a stored DCW reading has one more
        /// value (seven), and FillFormPeriphs checks for exactly NumDCWProbeVals + 1 before reading
        /// one.
        /// </summary>
        private const int NumDCWProbeVals = 6;


        // ===================================
        // variables
        // ===================================

        private Brush brWhite;
        private Brush brGreen;
        private Brush brRed;

        /// <summary>
        /// Backing tables for the four grids; the Draw* methods and the constructor recreate and
        /// rebind them, and FillForm/FillFormPeriphs write into them by fixed row and column index.
        /// </summary>
        static DataTable VoltsTable=null;
        static DataTable CurrentTable=null;
        static DataTable PowerTable=null;
        static DataTable PeriphTable=null;

        /// <summary>
        /// Latest meter readings. GetDispVals on the worker thread overwrites them, FillForm reads
        /// them on the UI thread, and the public static getters hand copies to other forms.
        /// </summary>
        private static MSG_POWER_DISPVALS m_PowerDispVals;
        private static MSG_DISPVALS m_DispVals;
        private static MSG_POWER_DISPVALS2 m_PowerDispVals2;
        private static MSG_FUND_DISPVALS m_FundDispVals;

        /// <summary>
        /// Maps volts-table column j (L1-G, L2-G, L3-G, L1-L2, L2-L3, L3-L1, N-G) to the index into
        /// m_DispVals.volts/minvolts/maxvolts; e.g. column 3 (L1-L2) reads volts[0].
        /// </summary>
        public static int[] VChans = {3, 6, 8, 0, 4, 1, 9};
        /// <summary>
        /// Indexed by the power slot k chosen in FillForm, giving the volts index checked against
        /// m_VoltDisplayMin before a PF is shown; e.g. delta slot k=5 checks volts[4].
        /// </summary>
        public static int[] PowerVChans = {3, 6, 8, 0, 0, 4, 1};

        /// <summary>
        /// Entry 0 captions the row-label column; DrawGridVolts leaves off the final "DC" entry
        /// unless m_DCVoltsEnabled is set.
        /// </summary>
        private static string[] VChansStr = { "Volts", "L1-G", "L2-G", "L3-G", "L1-L2", "L2-L3", "L3-L1", "N-G", "DC" };
        private static string[] CChansStr = { "Current", "L1", "L2", "L3", "NEU", "GND" };
        private static string[] PowerChansStr = { "Power", "L1", "L2", "L3", "TOTAL" };
        /// <summary>
        /// FillForm writes these rows by position (0-2 RMS/min/max, 3-4 THD/max, 5-7
        /// frequency/min/max), so reordering this list breaks that mapping.
        /// </summary>
        private static string[] VoltTableRows = {"RMS","  Min", "  Max", "%THD", "  Max", "AC Freq", "  Min", "  Max"};
        private static string[] CurrentTableRows = { "RMS", "  Min", "  Max", "%THD", "  Max" };
        private static string[] PowerTableRows = {"KVA", "KW", "KVAR", "PA", "PF", "DPF"};
		/// <summary>
		/// Columns from index 4 on are float so the grid sorts them numerically; the bound grid
		/// shifts every table column right by one, so table column 4 is grid column 5.
		/// </summary>
		private static string[] PeriphCols={"Chan", "Serial #", "Note", "PType", 
            "Chan 1", "Chan 2", "Chan 3", "Chan 4", "Chan 5", "Chan 6", "Chan 7" };
   

        /// <summary>
        /// m_threadexit asks DisplayThread to leave its loop; m_running is true while the loop is
        /// running and is what Done reports back.
        /// </summary>
        private static bool m_threadexit = false;
        private static bool m_running = false;
        /// <summary>
        /// Static so only one display loop runs and it always talks to the first form built
        /// (m_this), whichever instance later calls into it.
        /// </summary>
        private static Thread m_thread = null;
        private static MeterForm m_this = null;
        /// <summary>
        /// Pixel width given to every data column of the volts, current and power grids; DrawForm
        /// sizes those grids as a multiple of it.
        /// </summary>
        private static int cellwidth = 55;
        /// <summary>
        /// Recomputed from the system config in StartStop, before the volts and current grids are
        /// redrawn, because the column count and captions depend on them.
        /// </summary>
        public static bool m_DCVoltsEnabled = false;
        public static bool m_DCAmpsEnabled = false;
        /// <summary>
        /// Set by GetPeriphVals when a peripheral's type becomes known; the next FillFormPeriphs
        /// rebuilds the grid instead of refilling it and then clears the flag.
        /// </summary>
        private static bool m_ForceUpdateGridPeripherals = false;
        /// <summary>
        /// Reset at the start of each loop pass and set only if a sampling fetch fails, so it
        /// reflects the most recent pass alone.
        /// </summary>
        public static bool m_GetDispValsFail = false;

		/// <summary>
		/// Registry value names under MainForm.ProgKey that hold the peripheral grid's sort column
		/// index and direction (0 ascending, 1 descending).
		/// </summary>
		const string METER_PERIPH_SORT_COL = "MeterPeriphSortCol";
		const string METER_PERIPH_SORT_ORDER = "MeterPeriphSortOrder";


        /// <summary>
        /// Per-row peripheral state; valstr, vals and backcolor are parallel arrays with one slot
        /// per value column, and a vals entry of float.MaxValue means no reading.
        /// </summary>
        public class PERIPH_VALS
        {
            /// <summary>
            /// Display key that the owner-draw and tooltip code match against the grid's serial
            /// column; for ten-channel units it is "pid-NN", so several entries share one pid.
            /// </summary>
            public string pidstr = "";
            public uint pid;
            public PeriphType ptype;
            public string note = "";
            public bool battery;
            /// <summary>
            /// Percentage from 0 to 100 derived from battery volts in GetPeriphVals; it stays
            /// float.MaxValue when no battery reading arrived, which the tooltip reports as N/A.
            /// </summary>
            public float batlevel;
            public bool commsactive;
            public Color[] backcolor;
            public string[] valstr;
            public float[] vals;
        }
        /// <summary>
        /// Shared between the UI thread (UpdateGridPeripherals) and the worker (GetPeriphVals);
        /// both lock this list while rebuilding or filling it.
        /// </summary>
        private static List<PERIPH_VALS> m_PeriphVals = new List<PERIPH_VALS>();
        /// <summary>
        /// False from the moment UpdateGridPeripherals clears the list until GetPeriphVals
        /// completes a pass, and DrawPeriphID draws nothing special meanwhile.
        /// </summary>
        private static bool m_PeriphValsInitComplete = false;
        /// <summary>
        /// Number of value columns (0-7) shown after the PType column; DrawGridPeripherals hides
        /// grid columns 5-11 beyond this count.
        /// </summary>
        private static int m_PeriphNumCols = 0;
        /// <summary>
        /// Counts of DC volt, DC amp and DCW rows from the last rebuild; FillFormPeriphs uses them
        /// to pick which column a DC amps value lands in.
        /// </summary>
        private static int m_PeriphDCVCount = 0;
        private static int m_PeriphDCACount = 0;
        private static int m_PeriphDCWCount = 0;
        /// <summary>
        /// In-house digit overrides toggled by double-clicking the volts/current grids; values of 0
        /// or less leave FillForm's default precision in place.
        /// </summary>
        private static int m_VoltDigs = -1;
        private static int m_CurrDigs = -1;
		/// <summary>
		/// Default sort is grid column 2, the serial number column; GetRegistryVals overwrites both
		/// fields at construction.
		/// </summary>
		private int m_PeriphSortCol = 2;
		private int m_PeriphSortOrder = 0;

		/// <summary>
		/// Battery volts map linearly to percent between these limits; e.g. 2.725 V gives (2.725 -
		/// 2.3) / 0.85 * 100 = 50%.
		/// </summary>
		private const float BAT_VOLTS_ZEROPERC = 2.3f;
        private const float BAT_VOLTS_100PERC = 3.15f;
        /// <summary>
        /// Ripple percent is computed only when the DC average exceeds these magnitudes, keeping a
        /// small denominator from producing huge percentages; e.g. 1.5 V DC leaves voltage ripple
        /// blank.
        /// </summary>
        public static float RIPPLE_DCVAVG_MIN = 2.0f;
        public static float RIPPLE_DCIAVG_MIN = 10.0f;


		/// <summary>
		/// Decimal places per DC value column (index = grid column - 5); indices 0-5 start at 2 and
		/// the kW column at 0, and gridPeripherals_DoubleClick cycles them from 0 to 4.
		/// </summary>
		static int[] m_NumDCWDigs;

        /// <summary>
        /// Readings at or below these floors suppress THD and PF cells; DrawGridVolts recomputes
        /// them from the config each time it runs.
        /// </summary>
        public static float m_VoltDisplayMin = 0;
        public static float m_CurrDisplayMin = 0;
        private const float VOLT_DISPLAY_MIN = 10;
        private const float CURR_DISPLAY_MIN = 1;
        private const float CURR_DISPLAY_MIN_CX = 0.25f;

        /// <summary>
        /// Delegate types used to re-enter these methods on the UI thread through Control.Invoke
        /// when called from the display thread.
        /// </summary>
        private delegate void StartStopCallback( bool sampling );
        private delegate void GridCallback();
        private delegate void DrawGridCallback();
        private delegate void FillFormCallback();
        private delegate void ModalMessageBoxCallback(string text, string caption);

        /// <summary>
        /// Wireless setting seen at the last grid rebuild; FillFormPeriphs rebuilds the grid when
        /// the current setting differs from it.
        /// </summary>
        private bool m_PrevEnableWireless;

        // ======================================================================
        // MeterForm - constructor
        // ======================================================================
		
		public MeterForm()
        {
            // Must run first: every grid, label and combo box used below is created here.
            InitializeComponent();

            // Only the first instance is recorded; the static display thread and the Invoke checks
            // all go through m_this.
            if (m_this == null)
            {
                m_this = this;
            }

            // Bold font taken from the volts grid's first column; it is applied to the header row
            // and label column of each grid.
            Font boldFont = new Font(gridVolts.Cols[0].StyleDisplay.Font, FontStyle.Bold);

            brWhite = new SolidBrush(Color.White);
            brGreen = new SolidBrush(Color.GreenYellow);
            brRed = new SolidBrush(Color.Red);

            // These build and bind VoltsTable and CurrentTable, which FillForm needs to exist
            // before the thread starts writing.
            DrawGridVolts();
            DrawGridCurrent();

            // ----------
            // Power Grid
            // ----------

            PowerTable = new DataTable("PowerTable");
            // One string column per PowerChansStr entry; column 0 holds the row names and columns
            // 1-4 hold L1, L2, L3 and TOTAL.
            for (int i = 0; i < PowerChansStr.Length; i++)
            {
                PowerTable.Columns.Add("Col" + i.ToString(), typeof(string));
            }
            for (int i=0; i<PowerTableRows.Length; i++)
            {
                // Each row is created with only its label; the value cells stay null until
                // FillForm writes them.
                PowerTable.Rows.Add(new object[]{PowerTableRows[i]});
            }

            gridPower.DataSource = PowerTable;
            gridPower.AllowEditing = false;
            gridPower.AllowResizing = AllowResizingEnum.None;
            gridPower.AllowSorting = AllowSortingEnum.None;
            gridPower.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            // Grid column 0 is the fixed column and is hidden, so grid column i+1 displays table
            // column i.
            gridPower.Cols[0].Visible = false;
            for (int i = 0; i < PowerChansStr.Length; i++)
            {
                gridPower.Cols[i + 1].Caption = PowerChansStr[i];
            }

            gridPower.Rows[0].StyleDisplay.Font = boldFont;
            gridPower.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridPower.Cols[1].StyleDisplay.Font = boldFont;
            for (int i = 1; i < gridPower.Cols.Count; i++)
            {
                gridPower.Cols[i].Width = cellwidth;
            }

            CellRange cr;
            // Grid row 4 is table row 3 (PA) and grid column 5 is TOTAL; FillForm never writes a
            // total phase angle, so that cell is shaded like the header.
            cr = gridPower.GetCellRange(4, 5, 4, 5);
            cr.StyleNew.BackColor = gridPower.Rows[0].StyleDisplay.BackColor;


            // ---------------
            // Peripheral Grid
            // ---------------

            PeriphTable = new DataTable("PeripheralTable");

            // The peripheral table's column types set the sort order: Chan is numeric, serial and
            // note are text, and the value columns are float.
            PeriphTable.Columns.Add(PeriphCols[0], typeof(uint));
            PeriphTable.Columns.Add(PeriphCols[1], typeof(string));
			PeriphTable.Columns.Add(PeriphCols[2], typeof(string));
			// Writable so FillFormPeriphs can keep overwriting cells after the rows exist.
			PeriphTable.Columns[2].ReadOnly=false;
			PeriphTable.Columns.Add(PeriphCols[3], typeof(string));
			PeriphTable.Columns[3].ReadOnly=false;
			for (int i=4; i<PeriphCols.Length; i++)
			{
				PeriphTable.Columns.Add(PeriphCols[i], typeof(float));
				PeriphTable.Columns[i].ReadOnly=false;
			}

			// The saved sort column and order must be loaded before DrawGridPeripherals, which
			// sorts with them.
			GetRegistryVals();
            DrawGridPeripherals();

            // Seven digit settings, one per DCW value column; index 6 (kWatt) starts at 0 digits
            // and the rest at 2.
            m_NumDCWDigs = new int[7];
            m_NumDCWDigs[6] = 0;
            for (int i = 0; i < m_NumDCWDigs.Length - 1; i++)
            {
                m_NumDCWDigs[i] = 2;
            }

            // Starts the loop once per process; later instances reuse the running thread and the
            // first instance held in m_this.
            if (m_thread == null)
            {
                m_thread = new Thread(new ThreadStart(DisplayThread));
                m_thread.Start();
            }
        }


        /// <summary>
        /// Rebinds the peripheral grid to PeriphTable and reapplies styling, visibility, widths and
        /// the saved sort; UpdateGridPeripherals calls it after refilling the table.
        /// </summary>
        private void DrawGridPeripherals()
        {
            gridPeripherals.Clear();
            gridPeripherals.DataSource = PeriphTable;
            gridPeripherals.AllowEditing = false;
			gridPeripherals.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

			Font boldFont = new Font(gridVolts.Cols[0].StyleDisplay.Font, FontStyle.Bold);
            gridPeripherals.Rows[0].StyleDisplay.Font = boldFont;
            gridPeripherals.Rows[0].TextAlign = TextAlignEnum.CenterCenter;

			gridPeripherals.Cols[0].Visible = false;
            gridPeripherals.Cols[1].TextAlign = TextAlignEnum.CenterCenter;
            gridPeripherals.Cols[2].TextAlign = TextAlignEnum.CenterCenter;
            gridPeripherals.Cols[3].TextAlign = TextAlignEnum.LeftCenter;
            gridPeripherals.Cols[4].TextAlign = TextAlignEnum.CenterCenter;
            // Grid column 4 (PType) carries the "Type" caption and is shown only for the Other
            // family, where air pressure and dust rows are mixed.
            gridPeripherals.Cols[4].Visible = cmbMeterPeriphType.Text == "Other";
            gridPeripherals.Cols[5].TextAlign = TextAlignEnum.CenterCenter;
            // Value columns 5-11 are shown one by one as m_PeriphNumCols grows; e.g. T/H sets 2,
            // showing Temp and Hum only.
            gridPeripherals.Cols[5].Visible = m_PeriphNumCols >= 1;
            gridPeripherals.Cols[6].TextAlign = TextAlignEnum.CenterCenter;
            gridPeripherals.Cols[6].Visible = m_PeriphNumCols >= 2;
            gridPeripherals.Cols[7].Visible = m_PeriphNumCols >= 3;
            gridPeripherals.Cols[8].Visible = m_PeriphNumCols >= 4;
            gridPeripherals.Cols[9].Visible = m_PeriphNumCols >= 5;
            gridPeripherals.Cols[10].Visible = m_PeriphNumCols >= 6;
            gridPeripherals.Cols[11].Visible = m_PeriphNumCols >= 7;

            gridPeripherals.Visible = true;

			// Zero width hides the Chan column while keeping it in the table.
			gridPeripherals.Cols[1].Width = 0;
			gridPeripherals.Cols[2].Width = 60;
            // With firmware below 29 the note column gets zero width; otherwise it is 190 px wide.
            if (MainMenu.GetSysConfig().ver<29)
            {
				gridPeripherals.Cols[3].Width = 0;
			}
            else
            {
				gridPeripherals.Cols[3].Width = 190;
			}
            if (gridPeripherals.Cols[4].Visible)
            {
                gridPeripherals.Cols[4].Width = 60;
            }
            else
            {
                gridPeripherals.Cols[4].Width = 0;
            }
            gridPeripherals.Cols[5].Width = 60;
            gridPeripherals.Cols[6].Width = 60;
            gridPeripherals.Cols[7].Width = 60;
            gridPeripherals.Cols[8].Width = 60;
            gridPeripherals.Cols[9].Width = 60;
            gridPeripherals.Cols[10].Width = 60;
            gridPeripherals.Cols[11].Width = 60;

            SortFlags sortFlags;
            if (m_PeriphSortOrder == 0)
            {
                sortFlags = SortFlags.Ascending;
            }
            else
            {
                sortFlags = SortFlags.Descending;
            }

            // Re-sorts after every rebuild so the user's chosen column and direction survive a
            // change of peripheral family.
            gridPeripherals.Sort(sortFlags, m_PeriphSortCol);
        }


		/// <summary>
		/// Loads the saved sort settings, first creating each registry value when it is missing; a
		/// missing sort column is seeded with 2.
		/// </summary>
		private void GetRegistryVals()
		{
			if (Registry.GetValue(MainForm.ProgKey, METER_PERIPH_SORT_COL, 0) == null)
				Registry.SetValue(MainForm.ProgKey, METER_PERIPH_SORT_COL, 2);
			m_PeriphSortCol = (int)Registry.GetValue(MainForm.ProgKey, METER_PERIPH_SORT_COL, 2);

			if (Registry.GetValue(MainForm.ProgKey, METER_PERIPH_SORT_ORDER, 0) == null)
				Registry.SetValue(MainForm.ProgKey, METER_PERIPH_SORT_ORDER, "");
			m_PeriphSortOrder = (int)Registry.GetValue(MainForm.ProgKey, METER_PERIPH_SORT_ORDER, 0);
		}

		/// <summary>
		/// Persists the current sort column and order; called when the user sorts and from Done.
		/// </summary>
		private void SaveRegistryVals()
		{
			Registry.SetValue(MainForm.ProgKey, METER_PERIPH_SORT_COL, m_PeriphSortCol);
			Registry.SetValue(MainForm.ProgKey, METER_PERIPH_SORT_ORDER, m_PeriphSortOrder);
		}

        /// <summary>
        /// Always succeeds and returns the last fetched block, which is default-valued until the
        /// first fetch.
        /// </summary>
        public static bool GetPowerDispVals( ref MSG_POWER_DISPVALS powerdispvals )
		{
            powerdispvals = m_PowerDispVals;

            return true;
        }

        /// <summary>
        /// Returns false for firmware below 39, where this block is not fetched by GetDispVals.
        /// </summary>
        public static bool GetPowerDispVals2(ref MSG_POWER_DISPVALS2 powerdispvals)
        {
            if (MainMenu.GetSysConfig().ver < 39)
            {
                return false;
            }

            powerdispvals = m_PowerDispVals2;

            return true;
        }

        /// <summary>
        /// Fails for firmware below 39 and before the first successful fetch, when the magnitude or
        /// angle arrays are still null.
        /// </summary>
        public static bool GetFundDispVals(ref MSG_FUND_DISPVALS dispvals)
        {
            if (MainMenu.GetSysConfig().ver < 39)
            {
                return false;
            }
            if (m_FundDispVals.angle==null || m_FundDispVals.mag==null)
            {
                return false;
            }

            dispvals = m_FundDispVals;

            return true;
        }

        /// <summary>
        /// Returns false until GetDispVals has filled the volts array at least once.
        /// </summary>
        public static bool GetDispVals( ref MSG_DISPVALS dispvals )
        {
            if (m_DispVals.volts == null)
            {
                return false;
            }

            dispvals = m_DispVals;

            return true;
        }


        /// <summary>
        /// Safe to call from either thread: on the worker it re-invokes itself on the UI thread and
        /// blocks until the message box closes.
        /// </summary>
        public static void ModalMessageBox(string text, string caption)
        {
            if (m_this.label1.InvokeRequired)
            {
                ModalMessageBoxCallback d = new ModalMessageBoxCallback( ModalMessageBox );
                m_this.Invoke(d, new object[] { text, caption });
            }
            else
            {
                CodeProject.Dialog.MsgBox.Show(text, caption);
            }
        }


        /// <summary>
        /// Clearing the combo text makes UpdateGridPeripherals pick a default family for the newly
        /// connected system.
        /// </summary>
        public bool Connect()
        {
            DrawGridVolts();
            DrawGridCurrent();
            cmbMeterPeriphType.Text = "";
            UpdateGridPeripherals();
            return true;
        }


        // ======================================================================
        // StartStop
        // ======================================================================

        public void StartStop( bool sampling )
        {
            // Called from other threads too; label1 is used only as a handle to test which thread
            // is running.
            if (m_this.label1.InvokeRequired)
            {
                StartStopCallback d = new StartStopCallback(StartStop);
                try
                {
                    m_this.Invoke(d, new object[] { sampling });
                }
                catch(ObjectDisposedException)
                {
                    // This exception might occur if a connect request is received, but the user hits the exit
                    // before the connection process can complete.
                }
            }
            else
            {
                // DC volts come in on the ground-current type 4 input and DC amps on neutral types
                // 5 or 6; both flags must be set before the grids are redrawn below.
                m_DCVoltsEnabled = MainMenu.GetSysConfig().gndcurrtype==4;
                m_DCAmpsEnabled = (MainMenu.GetSysConfig().neucurrtype==5) || (MainMenu.GetSysConfig().neucurrtype==6);


                if (sampling)
                {
                    UpdateGridPeripherals();
                    DrawGridVolts();
                    DrawGridCurrent();
                }
                
                if (sampling)
                {
                    // Starting sampling sets the chart window start to one hour ago; DisplayThread
                    // then keeps it from lagging more than 3610 s behind.
                    MainForm.m_DateTimeLimit = DateTime.Now.AddMinutes(-60.0f);
                }

                // Repositions the labels so "Not Logging" appears or disappears with the new
                // sampling state.
                DrawForm();
            }
        }

        /// <summary>
        /// Rebuilds the peripheral list and grid after the peripheral configuration has changed,
        /// then repaints.
        /// </summary>
        public void AfterSetup()
        {
            UpdateGridPeripherals();
            Invalidate();
        }


        // ======================================================================
        // GetDispVals
        // ======================================================================

        private bool GetDispVals()
        {
            // Opens one connection, fetches every display block in turn and disconnects; the first
            // failing command disconnects and returns false, skipping the rest.
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                return false;
            }

            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes ret;

            ret = cmds.GetPowerDispVals(g3Client, ref m_PowerDispVals);
            if (ret != G3Commands.ReturnCodes.COMMAND_OK)
            {
                MainMenu.Disconnect(ref g3Client);
                return false;
            }

            G3Commands cmds2 = new G3Commands();
            ret = cmds2.GetDispVals(g3Client, ref m_DispVals);
            if (ret != G3Commands.ReturnCodes.COMMAND_OK)
            {
                MainMenu.Disconnect(ref g3Client);
                return false;
            }

            // Firmware 39 and later also supply the extended power block and the fundamental
            // magnitudes and angles that FillForm needs for THD, PF and DPF.
            if (MainMenu.GetSysConfig().ver >= 39)
            {
                G3Commands cmds2B = new G3Commands();
                ret = cmds2B.GetPowerDispVals2(g3Client, ref m_PowerDispVals2);
                if (ret != G3Commands.ReturnCodes.COMMAND_OK)
                {
                    MainMenu.Disconnect(ref g3Client);
                    return false;
                }

                G3Commands cmds2B2 = new G3Commands();
                ret = cmds2B2.GetFundDispVals(g3Client, ref m_FundDispVals);
                if (ret != G3Commands.ReturnCodes.COMMAND_OK)
                {
                    MainMenu.Disconnect(ref g3Client);
                    return false;
                }
            }

            MainMenu.Disconnect(ref g3Client);

            return true;
        }


        /// <summary>
        /// Updates the shared config list entry with this pid so the learned type persists; only
        /// the first match changes, and an unknown pid is ignored.
        /// </summary>
        private void SetPeriphPType( uint pid, int ptype )
        {
            List<PeriphConfig> pconfigs = MainMenu.GetPeriphConfig();
            for (int i=0; i<pconfigs.Count; i++)
            {
                if (pconfigs[i].pid == pid)
                {
                    pconfigs[i].ptype = ptype;
                    return;
                }
            }
        }


        /// <summary>
        /// Builds a .NET custom format string with the given decimals, e.g. 3 gives "0.000"; 0 or a
        /// negative count gives "0".
        /// </summary>
        private string GetNumFmt( int digs )
        {
            string numfmt = "0";
            if (digs > 0)
            {
                numfmt += ".";
                for (int i=0; i<digs; i++)
                {
                    numfmt += "0";
                }
            }
            return numfmt;
        }


        /// <summary>
        /// Refreshes every m_PeriphVals entry from the instrument over one connection; runs on the
        /// display thread while holding the list lock so a concurrent rebuild cannot change the
        /// list mid-pass.
        /// </summary>
        private void GetPeriphVals()
        {
            // The same lock is taken by UpdateGridPeripherals, which clears and refills this list
            // on the UI thread.
            lock (m_PeriphVals)
            {
                G3Client g3Client = new G3Client();
                G3Commands cmds = new G3Commands();

                if (MainMenu.Connect(ref g3Client) < 0)
                {
                    return;
                }

                List<PeriphConfig> pconfigs = MainMenu.GetPeriphConfig();

                int i = 0;
                int numpconfigs = m_PeriphVals.Count;
                // Without wireless only the single wired T/H entry that UpdateGridPeripherals
                // creates is read.
                if (numpconfigs > 0 && MainMenu.GetSysConfig().enablewireless == 0)
                {
                    numpconfigs = 1;
                }
                // i is advanced inside the body, not here, because a ten-channel unit consumes ten
                // consecutive entries in one pass.
                while (i < numpconfigs)
                {
                    int ptype = 2;       // temp/hum T/H
                    uint pid = 1;        // Default PID for wired T/H

                    // Wired mode ignores the stored entry and always reads a T/H sensor at pid 1.
                    if (MainMenu.GetSysConfig().enablewireless > 0)
                    {
                        ptype = (int)m_PeriphVals[i].ptype;
                        pid = m_PeriphVals[i].pid;
                    }

                    // Entries with pid 0 keep their old values and are skipped.
                    if (pid > 0)
                    {
                        G3Commands.ReturnCodes ret;
                        // Single-value defaults; each type branch below replaces these arrays with
                        // ones sized for its columns.
                        string[] valstr = { "" };
                        float[] vals = { float.MaxValue };
                        Color[] backcolor = { Color.White };
                        bool battery = false;
                        float batlevel = float.MaxValue;
                        bool commsactive = true;

                        // Type 0 means not yet known: the unit is treated as silent until its type
                        // is learned, and a learned type is written back to both the entry and the
                        // shared config.
                        if (ptype == 0)
                        {
                            commsactive = false;
                            // Pids 50000-50999 are taken to be ten-channel DC volt units with a
                            // battery, without asking the device.
                            if (pid >= 50000 && pid < 51000)
                            {
                                ptype = (int)PeriphType.DCVOLTS10;
                                m_PeriphVals[i].ptype = PeriphType.DCVOLTS10;
                                m_PeriphVals[i].battery = true;
                                SetPeriphPType(pid, ptype);
                            }
                            else
                            {
                                int ptype2 = 0;
                                // Firmware below 28 reads the type straight from the device; later
                                // firmware answers from its cached values.
                                if (MainMenu.GetSysConfig().ver < 28)
                                {
                                    ret = cmds.ReadPType(g3Client, pid, ref ptype2);
                                } else
                                {
                                    ret = cmds.GetPTypeCache(g3Client, pid, ref ptype2);
                                }
                                if (ret == G3Commands.ReturnCodes.COMMAND_OK)
                                {
                                    // A nonzero answer means the grid's row set is now stale, so
                                    // the next FillFormPeriphs rebuilds it.
                                    if (ptype2 != 0)
                                    {
                                        m_ForceUpdateGridPeripherals = true;
                                    }
                                    ptype = ptype2;
                                    m_PeriphVals[i].ptype = (PeriphType)ptype2;
                                    SetPeriphPType(pid, ptype);
                                }
                            }
                        }

                        // Two slots, temperature then humidity, matching the Temp and Hum columns.
                        if (ptype == 2)      // T/H
                        {
                            float data = 0;
                            float humdata = 0;
                            int found = 0;

                            valstr = new string[2];
                            vals = new float[2];
                            vals[0] = float.MaxValue;
                            vals[1] = float.MaxValue;
                            backcolor = new Color[2];
                            backcolor[0] = Color.White;
                            backcolor[1] = Color.White;


                            if (MainMenu.GetSysConfig().ver < 28)
                            {
                                ret = cmds.ReadTempHum(g3Client, pid, ref data, ref humdata, ref found);
                            } else
                            {
                                ret = cmds.GetTempHumCache(g3Client, pid, ref data, ref humdata, ref found);
                            }
                            // A failed command, NaN, a float.MaxValue sentinel or a negative found
                            // count marks comms as failed and leaves both values at
                            // float.MaxValue.
                            if (ret != G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(data) || data == float.MaxValue || found<0)
                            {
                                commsactive = false;
                                found = -1;
                            }
                            if (found >= 0)
                            {
                                // With tempmode nonzero the value is converted from Fahrenheit to
                                // Celsius, e.g. 77.0 becomes 25.0.
                                if (MainMenu.GetSysConfig().tempmode != 0)
                                {
                                    data = (data - 32.0f) * 5.0f / 9.0f;
                                }
                                valstr[0] = data.ToString("0.0");
                                valstr[1] = humdata.ToString("0.0");
                                vals[0] = data;
                                vals[1] = humdata;
                                // Cells are painted red when a reading reaches either alarm limit
                                // and its enable bit is set: 0x10 for temperature and 0x20 for
                                // humidity.
                                if (MainMenu.GetSysConfig().enablealarms > 0)
                                {
                                    MSG_ALARM_CONFIG apconfig;
                                    apconfig = MainMenu.GetAlarmConfig();
                                    if (data >= apconfig.maxtemp || data <= apconfig.mintemp)
                                    {
                                        if ((apconfig.enableflags & 0x10) != 0)
                                        {
                                            backcolor[0] = Color.Red;
                                        }
                                    }
                                    if (humdata >= apconfig.maxhum || humdata <= apconfig.minhum)
                                    {
                                        if ((apconfig.enableflags & 0x20) != 0)
                                        {
                                            backcolor[1] = Color.Red;
                                        }
                                    }
                                }
                            }
                        }
                        else if (ptype == 4)    // airpress
                        {
                            float data = 0;
                            int found = 0;

                            vals = new float[1];
                            vals[0] = float.MaxValue;

                            if (MainMenu.GetSysConfig().ver < 28)
                            {
                                ret = cmds.ReadAirP(g3Client, pid, ref data, ref found);
                            } else
                            {
                                ret = cmds.GetAirPCache(g3Client, pid, ref data, ref found);
                            }
                            // Same failure test as T/H: any failure leaves the value at
                            // float.MaxValue and comms marked failed.
                            if (ret != G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(data) || data == float.MaxValue || found<0)
                            {
                                commsactive = false;
                                found = -1;
                            }
                            if (found >= 0)
                            {
                                valstr[0] = data.ToString("0.0");
                                vals[0] = data;
                            }

                            // Air pressure at or beyond its limits paints red when enable bit 0x40
                            // is set.
                            if (MainMenu.GetSysConfig().enablealarms > 0)
                            {
                                MSG_ALARM_CONFIG apconfig;
                                apconfig = MainMenu.GetAlarmConfig();
                                if (data >= apconfig.maxairp || data <= apconfig.minairp)
                                {
                                    if ((apconfig.enableflags & 0x40) != 0)
                                    {
                                        backcolor[0] = Color.Red;
                                    }
                                }
                            }
                        }
                        else if (ptype == 3)    // dust
                        {
                            int dust = 0;
                            int found = 0;

                            vals = new float[1];
                            vals[0] = float.MaxValue;

                            // Dust is read only from the device cache and is an integer;
                            // int.MaxValue marks no reading.
                            ret = cmds.GetDustCache(g3Client, pid, ref dust, ref found);
                            if (ret != G3Commands.ReturnCodes.COMMAND_OK || dust == int.MaxValue || found < 0)
                            {
                                commsactive = false;
                                found = -1;
                            }
                            if (found >= 0)
                            {
                                valstr[0] = dust.ToString("0");
                                vals[0] = dust;
                            }
                        }
                        else if (ptype == 5)    // dc volts
                        {
                            float data = 0;
							float batvolts=float.MaxValue;
							int found = 0;

                            vals = new float[1];
                            vals[0] = float.MaxValue;

                            // Three command generations: direct read below 28, cache below 51, and
                            // from 51 a cache read that also returns battery volts.
                            if (MainMenu.GetSysConfig().ver < 28)
                            {
                                ret = cmds.ReadDCV(g3Client, pid, ref data, ref found);
                            } else if (MainMenu.GetSysConfig().ver < 51)
                            {
                                ret = cmds.GetDCVCache(g3Client, pid, ref data, ref found);
                            }
                            else
                            {
                                ret = cmds.GetDCVCache2(g3Client, pid, ref data, ref batvolts, ref found);
                            }
                            // For this type comms status follows only the found count, so a bad
                            // value with a valid count still shows comms as good.
                            commsactive = found >= 0;
                            if (ret != G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(data) || data == float.MaxValue || found < 0)
                            {
                                found = -1;
                            }
                            if (found >= 0)
                            {
                                valstr[0] = data.ToString(GetNumFmt(m_NumDCWDigs[0]));
                                vals[0] = data;
                            }
                            // Battery percent is clamped to 0-100; e.g. 3.3 V gives 100 and 2.0 V
                            // gives 0.
                            if (batvolts != float.MaxValue)
                            {
                                battery = true;

								if (batvolts > BAT_VOLTS_100PERC)
								{
									batlevel = 100;
								}
								else if (batvolts < BAT_VOLTS_ZEROPERC)
								{
									batlevel = 0;
								} else
								{
									// Span of the battery range, 0.85 V; the reading's offset
									// above 2.3 V is scaled by it.
									float ap = BAT_VOLTS_100PERC - BAT_VOLTS_ZEROPERC;
									batlevel = (batvolts - BAT_VOLTS_ZEROPERC) / ap * 100.0f;
								}
							}
						}
                        else if (ptype == 6)      // high temp
                        {
                            float data = 0;
                            int found = 0;

                            vals = new float[1];
                            vals[0] = float.MaxValue;

                            ret = cmds.GetHighTempCache(g3Client, pid, ref data, ref found);
                            if (ret != G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(data) || data == float.MaxValue || found < 0)
                            {
                                commsactive = false;
                                found = -1;
                            }
                            if (found >= 0)
                            {
                                if (MainMenu.GetSysConfig().tempmode != 0)
                                {
                                    data = (data - 32.0f) * 5.0f / 9.0f;
                                }
                                valstr[0] = data.ToString("0.0");
                                vals[0] = data;
                            }
                            if (MainMenu.GetSysConfig().enablealarms > 0)
                            {
                                MSG_ALARM_CONFIG apconfig;
                                apconfig = MainMenu.GetAlarmConfig();
                                if (data >= apconfig.maxtemp || data <= apconfig.mintemp)
                                {
                                    if ((apconfig.enableflags & 0x10) != 0)
                                    {
                                        backcolor[0] = Color.Red;
                                    }
                                }
                            }
                        }
                        else if (ptype == 7)     // DCAMPS
                        {
                            float data = 0;
                            int found = 0;

                            vals = new float[1];
                            vals[0] = float.MaxValue;

                            // Firmware below 42 gives no DC amps reading, so the cell stays blank.
                            if (MainMenu.GetSysConfig().ver < 42)
                            {
                                valstr[0] = "";
                            }
                            else {
                                ret = cmds.GetDCAmpsCache(g3Client, pid, ref data, ref found);
                                if (ret != G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(data) || data == float.MaxValue || found < 0)
                                {
                                    commsactive = false;
                                    found = -1;
                                }
                                if (found >= 0)
                                {
                                    // The per-pid current multiplier from the peripherals chart
                                    // scales only the displayed text; vals keeps the raw reading,
                                    // which FillFormPeriphs scales again for sorting.
                                    float amult = MainForm.m_PeriphsChart.GetIMult(pid.ToString());
                                    if (data == float.MaxValue)
                                    {
                                        amult = 1.0f;
                                    }
                                    valstr[0] = (data * amult).ToString(GetNumFmt(m_NumDCWDigs[3]));
                                    vals[0] = data;
                                }
                            }
                        }
						else if (ptype==9 || ptype==10)		// DCW
						{
							// Seven columns in this order: VDC, VAC, VRip%, IDC, IAC, IRip%,
							// kWatt, all starting blank with a float.MaxValue sentinel.
							int found = 0;


							vals=new float[7];
							vals[0]=float.MaxValue;
							vals[1]=float.MaxValue;
							vals[2]=float.MaxValue;
							vals[3]=float.MaxValue;
							vals[4]=float.MaxValue;
							vals[5]=float.MaxValue;
							vals[6]=float.MaxValue;
							valstr=new string[] { "", "", "", "", "", "", "" };
							backcolor=new Color[7];
							backcolor[0]=Color.White;
							backcolor[1]=Color.White;
							backcolor[2]=Color.White;
							backcolor[3]=Color.White;
							backcolor[4]=Color.White;
							backcolor[5]=Color.White;
							backcolor[6]=Color.White;

							// Raw probe buffer; only indices 1-5 are used below (DC volts, AC
							// volts, DC amps, AC amps, watts).
							float[] dcws=new float[NumDCWProbeVals];

							// The DCW type reads the device cache; a NaN or float.MaxValue in the
							// DC volts slot counts as no reading.
							if (ptype==(int)PeriphType.DCW)
							{
								ret=cmds.GetDCWCache(g3Client, pid, ref dcws, ref found);
								if (ret!=G3Commands.ReturnCodes.COMMAND_OK || float.IsNaN(dcws[1]) || dcws[1]==float.MaxValue	|| found<0)
								{
									found=-1;
									commsactive=false;
								}
							}
							else if (ptype==(int)PeriphType.DCW_TEST_FIXTURE)
							{
								// The setup fixture is read over a second connection opened by
								// DCWSnapshotForm and closed right after, separate from the main
								// connection.
								G3Client g3Client2 = new G3Client();
								if (DCWSnapshotForm.DCWConnect(ref g3Client2, "dcwSetup") >= 0)
								{
									DCWSnapshotForm.GetDCWDispVals(g3Client2, ref dcws, ref found);
									g3Client2.Disconnect();
								}
								else
								{
									found = -1;
									commsactive = false;
								}
							}

							if (found>=0)
							{
                                float amult = MainForm.m_PeriphsChart.GetIMult(pid.ToString());

								vals[0]=dcws[1];
								valstr[0]=vals[0].ToString(GetNumFmt(m_NumDCWDigs[0]));
								vals[1]=dcws[2];
								valstr[1]=vals[1].ToString(GetNumFmt(m_NumDCWDigs[1]));
                               	// Voltage ripple is AC over DC as a percent, e.g. VDC 48 and VAC
                               	// 0.96 give 2.0%; it stays blank at or below 2 V DC.
                               	if (Math.Abs(dcws[1]) > RIPPLE_DCVAVG_MIN)
                        		{
									vals[2]=Math.Abs(dcws[2]/dcws[1])*100.0f;
									valstr[2]=vals[2].ToString(GetNumFmt(m_NumDCWDigs[2]));
								}
                                if (dcws[3]==float.MaxValue)
                                {
                                    amult = 1.0f;
                                }
								vals[3]=dcws[3];
								valstr[3]=(vals[3]*amult).ToString(GetNumFmt(m_NumDCWDigs[3]));
								vals[4]=dcws[4];
								valstr[4]=(vals[4] * amult).ToString(GetNumFmt(m_NumDCWDigs[4]));
								if (Math.Abs(dcws[3]) > RIPPLE_DCIAVG_MIN)
                        		{
									vals[5]=Math.Abs(dcws[4]/dcws[3])*100.0f;
									valstr[5]=vals[5].ToString(GetNumFmt(m_NumDCWDigs[5]));
								}
								// Watts are divided by 1000 to give kW, and the displayed text is
								// then scaled by the same current multiplier as the amps columns.
								vals[6]=dcws[5] / 1000.0f;
                                valstr[6] = (vals[6] * amult).ToString(GetNumFmt(m_NumDCWDigs[6]));
                            }
						}
						else if (ptype==8)		// DCVX sensor
						{
							// Eleven slots: ten channel voltages followed by one battery voltage.
							int found = 0;

							valstr=new string[11];
							vals=new float[11];
							battery=true;
							backcolor=new Color[11];

							// Firmware below 42 shows N/A in every slot.
							if (MainMenu.GetSysConfig().ver < 42)
							{
								for (int j=0; j<11; j++)
								{
									valstr[j]="N/A";
									vals[j]=float.MaxValue;
									backcolor[j]=Color.White;
								}
							}
							else
							{
								float[] dcvs=new float[11];
								ret=cmds.GetDCVXCache(g3Client, pid, ref dcvs, ref found);
								if (ret != G3Commands.ReturnCodes.COMMAND_OK || found<0)
								{
									found = -1;
									commsactive = false;
								}

								if (found>=0)
								{
									for (int j=0; j<11; j++)
									{
										valstr[j]="";
										vals[j]=float.MaxValue;

										// Slots 0-9 are channel volts, and any missing channel
										// marks the whole unit as failed comms; slot 10 is battery
										// volts, turned into a percent as for single DC volts.
										if (j<10)
										{
											if (!float.IsNaN(dcvs[j]) && dcvs[j]!=float.MaxValue)
											{
												vals[j]=dcvs[j];
												valstr[j]=vals[j].ToString(GetNumFmt(m_NumDCWDigs[0]));
											}
											else
											{
												commsactive=false;
											}
										}
										else
										{
											if (!float.IsNaN(dcvs[j]) && dcvs[j]!=float.MaxValue)
											{
												float v = dcvs[j];
												if (v > BAT_VOLTS_100PERC)
												{
													batlevel = 100;
												}
												else if (v < BAT_VOLTS_ZEROPERC)
												{
													batlevel = 0;
												} else
												{
													float ap = BAT_VOLTS_100PERC - BAT_VOLTS_ZEROPERC;
													batlevel = (v - BAT_VOLTS_ZEROPERC) / ap * 100.0f;
												}
											}
										}
									}
								}
							}
						}

                        
						// With wireless the reading is stored only if its pid is still configured,
						// or for the DCW setup fixture, which has no config entry.
						if (MainMenu.GetSysConfig().enablewireless > 0)
						{
                            int ptfound = -1;
                            for (int j = 0; j < pconfigs.Count; j++)
                            {
                                if (pconfigs[j].pid == m_PeriphVals[i].pid)
                                {
                                    ptfound = j;
                                    break;
                                }
                            }

                            if (ptfound >= 0 || m_PeriphVals[i].pidstr=="dcwSetup")
							{
								if (ptype == 8)		// DCVX sensor
								{
									// The ten channel values go into ten consecutive entries, the
									// ones UpdateGridPeripherals creates for a pid in the 50000
									// range, each holding one value plus the shared battery and
									// comms state; the note comes from the same index in the
									// config's note list.
									for (int j=0; j<10; j++)
									{
										m_PeriphVals[i].valstr=new string[]{valstr[j]};
										m_PeriphVals[i].vals=new float[]{vals[j]};
										m_PeriphVals[i].backcolor=new Color[]{backcolor[j]};
										m_PeriphVals[i].battery = battery;
										m_PeriphVals[i].batlevel = batlevel;
										m_PeriphVals[i].commsactive = commsactive;
                                        if (j < pconfigs[ptfound].notes.Count)
                                        {
                                            m_PeriphVals[i].note = pconfigs[ptfound].notes[j];
                                        }
                                        else
                                        {
                                            m_PeriphVals[i].note = "";
                                        }
                                        i++;
									}
								}
								else
								{
									// Every other type stores its whole arrays in one entry and
									// advances one slot.
									m_PeriphVals[i].valstr=valstr;
									m_PeriphVals[i].vals=vals;
									m_PeriphVals[i].backcolor=backcolor;
									m_PeriphVals[i].battery = battery;
									m_PeriphVals[i].batlevel = batlevel;
									m_PeriphVals[i].commsactive = commsactive;
                                    // The fixture gets a fixed note; configured units use their
                                    // first note, or blank.
                                    if (m_PeriphVals[i].pidstr == "dcwSetup")
                                    {
                                        m_PeriphVals[i].note = "DCW Setup Fixture";
                                    }
									else if (ptfound < pconfigs.Count)
                                    {
                                        if (pconfigs[ptfound].notes.Count > 0)
                                        {
                                            m_PeriphVals[i].note = pconfigs[ptfound].notes[0];
                                        }
                                        else
                                        {
                                            m_PeriphVals[i].note = "";
                                        }
                                    }
                                    else
                                    {
                                        m_PeriphVals[i].note = "";
                                    }
                                    i++;
								}
							} else
							{
								i++;
							}
						}
						else
						{
							// The wired path keeps no battery data and always clears the note.
							m_PeriphVals[i].valstr = valstr;
                            m_PeriphVals[i].vals = vals;
                            m_PeriphVals[i].backcolor = backcolor;
                            m_PeriphVals[i].note = "";
                            m_PeriphVals[i].commsactive = commsactive;
                            i++;
                        }
					} else
					{
						i++;
					}
				}

				// The flag is raised even on a partial pass, letting DrawPeriphID start colouring
				// serial cells.
				MainMenu.Disconnect(ref g3Client);
                m_PeriphValsInitComplete = true;
			}
		}


        // ======================================================================
        // UpdateCharts
        // ======================================================================

        private static void UpdateCharts()
        {
            // Runs on the display thread every connected pass, sampling or not, feeding the latest
            // readings to each chart on MainForm.
            MainForm.m_RMSVoltsChart.AddChartData(m_DispVals.volts);
            MainForm.m_RMSCurrentChart.AddChartData(m_DispVals.curr);
            MainForm.m_PeriphsChart.AddChartData(m_PeriphVals);
            
            MainForm.m_ACFreqChart.AddChartData(m_DispVals.acfreqchans);

            MainForm.m_PowerChart.AddChartData(m_PowerDispVals2);
        }


        // ======================================================================
        // DisplayThread
        // ======================================================================

        public static void DisplayThread()
		{
			// Main polling loop: update instrument state, refresh peripherals, fetch meter values
			// if sampling, fill both grids, then feed the charts.
			m_running = true;

			while (m_threadexit == false)
			{
                // The connection is checked again after UpdateStates, so a pass where the link is
                // no longer up skips all fetching and drawing.
                if (MainMenu.Connected())
                {
                    MainMenu.UpdateStates();
                }

                if (MainMenu.Connected())
				{
					// Peripheral values are fetched before the grid fill, which re-invokes itself
					// onto the UI thread.
					m_this.GetPeriphVals();
					m_this.FillFormPeriphs();
                    m_GetDispValsFail = false;
                    // Meter values are fetched only while sampling; FillForm still runs when not
                    // sampling, to blank the cells.
                    if (MainMenu.Sampling() && !m_this.GetDispVals())
					{
                        m_GetDispValsFail = true;
                    }
                    m_this.FillForm();
					if (MainMenu.Sampling())
					{
						MainForm.SetACFreq( m_DispVals.masteracfreq );
					}

                    // Keeps the chart window start from lagging more than 3610 s behind now by
                    // stepping it 10 s per pass; e.g. a start 3615 s old moves to 3605 s.
                    if (MainForm.m_DateTimeLimit < DateTime.Now.AddSeconds( -3610.0f ))
                    {
                        MainForm.m_DateTimeLimit = MainForm.m_DateTimeLimit.AddSeconds( 10.0f );
                    }

                    UpdateCharts();

				}

                // The loop sleeps whether or not it is connected; setting m_threadexit ends it
                // after the current pass.
                Thread.Sleep( 750 );
			}
			m_running = false;

		}


        // ======================================================================
        // DrawGridVolts
        // ======================================================================

        private void DrawGridVolts()
        {
            // Rebuilds VoltsTable (the column count depends on m_DCVoltsEnabled), rebinds it and
            // recomputes the display floors that FillForm uses to hide THD and PF.
            Font boldFont = new Font(gridVolts.Cols[0].StyleDisplay.Font, FontStyle.Bold);

            gridVolts.BeginUpdate();

			VoltsTable = new DataTable("VoltsTable");
			// Eight columns (labels plus seven channels), or nine when the DC column is added.
			int numcols = VChansStr.Length-1;
			if (m_DCVoltsEnabled)
			{
				numcols++;
			}
			for (int i = 0; i < numcols; i++)
            {
                VoltsTable.Columns.Add("Col" + i.ToString(), typeof(string));
            }
            for (int i=0; i<VoltTableRows.Length; i++)
            {
                VoltsTable.Rows.Add(new object[]{VoltTableRows[i]});
            }

            gridVolts.DataSource = VoltsTable;
            gridVolts.AllowEditing = false;
            // The grids are enabled only for in-house use, so the double-click digit cycling is
            // reachable only then.
            gridVolts.Enabled = MainForm.m_InHouse;
            gridVolts.AllowResizing = AllowResizingEnum.None;
            gridVolts.AllowSorting = AllowSortingEnum.None;
            gridVolts.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            gridVolts.Cols[0].Visible = false;
            for (int i = 0; i < numcols; i++)
            {
                gridVolts.Cols[i + 1].Caption = VChansStr[i];
            }
            gridVolts.Rows[0].StyleDisplay.Font = boldFont;
            gridVolts.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridVolts.Cols[1].StyleDisplay.Font = boldFont;
            for (int i = 1; i < gridVolts.Cols.Count; i++)
            {
                gridVolts.Cols[i].Width = cellwidth;
            }

            CellRange cr;
            // Grid rows 6-8 are the frequency rows and grid column 5 onward is L1-L2 on; FillForm
            // fills frequency only for the three phase-to-ground columns, so those cells are
            // shaded.
            cr = gridVolts.GetCellRange(6, 5, 8, numcols);
            cr.StyleNew.BackColor = gridVolts.Rows[0].StyleDisplay.BackColor;

            // Grid rows 4-5 are the THD rows and grid column 8 onward is N-G and DC, which
            // FillForm never gives THD.
            cr = gridVolts.GetCellRange(4, 8, 5, numcols);
            cr.StyleNew.BackColor = gridVolts.Rows[0].StyleDisplay.BackColor;


            // The voltage floor is 10 and the current floor 1 on the EPA1500 system type or 0.25
            // otherwise, each then scaled by config multipliers.
            m_VoltDisplayMin = VOLT_DISPLAY_MIN;
            if (MainMenu.GetSysType()==MainMenu.SYSTYPE_EPA1500)
            {
                m_CurrDisplayMin = CURR_DISPLAY_MIN;
            } else
            {
                m_CurrDisplayMin = CURR_DISPLAY_MIN_CX;
            }
            // e.g. on a non-EPA1500 unit with currmult 4 the current floor becomes 0.25 * 4 = 1.0,
            // before any mvcmult scaling.
            m_CurrDisplayMin *= MainMenu.GetSysConfig().currmult;

            if (MainMenu.GetSysConfig().enablemv!=0)
            {
                m_VoltDisplayMin *= MainMenu.GetSysConfig().mvvmult;
                m_CurrDisplayMin *= MainMenu.GetSysConfig().mvcmult;
            }

            gridVolts.EndUpdate();
        }


        // ======================================================================
        // DrawGridCurrent
        // ======================================================================

        private void DrawGridCurrent()
        {
            // MSG_DISPVALS.curr Index:
			// 0: L1
			// 1: L2
			// 2: L3
			// 3: N
			// 4: G

			Font boldFont = new Font(gridVolts.Cols[0].StyleDisplay.Font, FontStyle.Bold);

            // Rebuilds CurrentTable the same way as the volts grid; the column count depends on
            // m_DCVoltsEnabled and the NEU caption on m_DCAmpsEnabled.
            gridCurrent.BeginUpdate();

			CurrentTable = new DataTable("CurrentTable");
			int numcols = CChansStr.Length - 1;
			if (!m_DCVoltsEnabled)
			{
				numcols++;
			}
			for (int i = 0; i < numcols; i++)
            {
                CurrentTable.Columns.Add("Col" + i.ToString(), typeof(string));
            }
            for (int i=0; i<CurrentTableRows.Length; i++)
            {
                CurrentTable.Rows.Add(new object[]{CurrentTableRows[i]});
            }

            gridCurrent.DataSource = CurrentTable;
            gridCurrent.AllowEditing = false;
            gridCurrent.Enabled = MainForm.m_InHouse;
            gridCurrent.AllowResizing = AllowResizingEnum.None;
            gridCurrent.AllowSorting = AllowSortingEnum.None;
            gridCurrent.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            gridCurrent.Cols[0].Visible = false;
            for (int i = 0; i < numcols; i++)
            {
                // With DC amps enabled, the caption at index 4 (grid column 5, NEU) reads "DC".
                if (i==4 && m_DCAmpsEnabled)
                {
                    gridCurrent.Cols[i + 1].Caption = "DC";
                } else
                {
                    gridCurrent.Cols[i + 1].Caption = CChansStr[i];
                }
            }
            gridCurrent.Rows[0].StyleDisplay.Font = boldFont;
            gridCurrent.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridCurrent.Cols[1].StyleDisplay.Font = boldFont;
            for (int i = 1; i < gridCurrent.Cols.Count; i++)
            {
                gridCurrent.Cols[i].Width = cellwidth;
            }

            CellRange cr;
            // Grid rows 4-5 are the current THD rows, and from grid column 5 (NEU) onward FillForm
            // writes no THD.
            cr = gridCurrent.GetCellRange(4, 5, 5, numcols);
            cr.StyleNew.BackColor = gridCurrent.Rows[0].StyleDisplay.BackColor;

            gridCurrent.EndUpdate();
        }

        /// <summary>
        /// Picks the initial family: T/H when wired; DC when wireless and any configured unit is DC
        /// amps, DC volts, DCW or in the 50000 pid range; T/H otherwise.
        /// </summary>
        private void DefaultMeterPeriphType()
        {
            if (MainMenu.GetSysConfig().enablewireless == 0)
            {
                cmbMeterPeriphType.Text = "T/H";
            }
            else
            {
                List<PeriphConfig> pconfigs = MainMenu.GetPeriphConfig();
                for (int i = 0; i < pconfigs.Count; i++)
                {
                    if (pconfigs[i].ptype == (int)PeriphType.DCAMPS || pconfigs[i].ptype == (int)PeriphType.DCVOLTS || pconfigs[i].ptype == (int)PeriphType.DCW
                        || (pconfigs[i].pid >= 50000 && pconfigs[i].pid < 51000))
                    {
                        cmbMeterPeriphType.Text = "DC";
                        break;
                    }
                }
            }

            // Falls back to T/H when wireless found no DC unit and the text is still empty.
            if (cmbMeterPeriphType.Text == "")
            {
                cmbMeterPeriphType.Text = "T/H";
            }
        }


        /// <summary>
        /// Rebuilds the combo items from the families present in m_PeriphVals, each added once, and
        /// restores the previous text only if that family is still listed.
        /// </summary>
        public void FillPeriphComboBox()
        {
            string currentsel = cmbMeterPeriphType.Text;

            cmbMeterPeriphType.Items.Clear();

            for (int i = 0; i < m_PeriphVals.Count; i++)
            {
                if (m_PeriphVals[i].ptype == PeriphType.DCAMPS || m_PeriphVals[i].ptype == PeriphType.DCVOLTS || m_PeriphVals[i].ptype == PeriphType.DCVOLTS10 || m_PeriphVals[i].ptype == PeriphType.DCW)
                {
                    if (cmbMeterPeriphType.Items.IndexOf("DC") < 0)
                    {
                        cmbMeterPeriphType.Items.Add("DC");
                    }
                }
                else if (m_PeriphVals[i].ptype == PeriphType.TEMPHUM || m_PeriphVals[i].ptype == PeriphType.HIGHTEMP)
                {
                    if (cmbMeterPeriphType.Items.IndexOf("T/H") < 0)
                    {
                        cmbMeterPeriphType.Items.Add("T/H");
                    }
                }
                else
                {
                    if (cmbMeterPeriphType.Items.IndexOf("Other") < 0)
                    {
                        cmbMeterPeriphType.Items.Add("Other");
                    }
                }
            }

            if (cmbMeterPeriphType.Items.IndexOf(currentsel) >= 0)
            {
                cmbMeterPeriphType.Text = currentsel;
            }
        }


		// ======================================================================
		// UpdateGridPeripherals
		// ======================================================================

		private void UpdateGridPeripherals()
		{
            // Rebuilds both m_PeriphVals and PeriphTable from the peripheral configuration; the
            // list gets every configured unit while the table gets only rows for the selected
            // family.
            if (m_this.label1.InvokeRequired)
            {
                DrawGridCallback d = new DrawGridCallback(UpdateGridPeripherals);
                try
                {
                    m_this.Invoke(d, new object[] { }); 
                }
                catch (ObjectDisposedException)
                {
                    // This exception might occur if a connect request is received, but the user hits the exit
                    // before the connection process can complete.
                }
            }
            else
            {
                // Holding the lock keeps GetPeriphVals from indexing the list while it is cleared
                // and refilled.
                lock (m_PeriphVals)
                {
                    cmbMeterPeriphType.Enabled = MainMenu.GetSysConfig().enablewireless != 0;

                    // A blank selection, or wired mode where the combo is disabled, resets to the
                    // default family.
                    if (cmbMeterPeriphType.Text == "" || MainMenu.GetSysConfig().enablewireless==0)
                    {
                        DefaultMeterPeriphType();
                    }

                    int dcvcount = 0;
                    int dccount = 0;
                    int dcwcount = 0;

                    // Lowered before the clear so DrawPeriphID ignores the new rows until
                    // GetPeriphVals has filled them.
                    m_PeriphValsInitComplete = false; 
                    m_PeriphVals.Clear();

                    gridPeripherals.BeginUpdate();

                    PeriphTable.Clear();

                    if (MainMenu.GetSysConfig().enablewireless == 0)
                    {
                        // Wired mode has a single T/H row at pid 1; unset trailing cells stay null
                        // and are not owner-drawn.
                        PeriphTable.Rows.Add(new object[] { 1, "1", "", "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                        // This entry is the one GetPeriphVals reads in wired mode.
                        m_PeriphVals.Add(new PERIPH_VALS() { pidstr = "1", pid = 1, ptype = PeriphType.TEMPHUM, vals = new float[] { 0 }, valstr = new string[] { "" }, backcolor = new Color[] { Color.White } });
                    }
                    else
                    {

                        List<PeriphConfig> pconfigs = MainMenu.GetPeriphConfig();

                        int peri = 1;
                        for (int i = 0; i < pconfigs.Count; i++)
                        {
                            uint pid = pconfigs[i].pid;
                            if (pid > 0)
                            {
                                // A pid in the 50000 range becomes ten list entries and, in the DC
                                // view, ten rows with serials like "50012-01" to "50012-10".
                                if (pconfigs[i].pid >= 50000 && pconfigs[i].pid < 51000)
                                {
                                    string pidstr;
                                    PERIPH_VALS penew;
                                    for (int j = 1; j <= 10; j++)
                                    {
                                        pidstr = pid.ToString() + "-" + j.ToString("D2");

                                        penew = new PERIPH_VALS();
                                        penew.pid = pid;
                                        penew.pidstr = pidstr;
                                        penew.ptype = PeriphType.DCVOLTS10;
                                        penew.vals = new float[] { 0 };
                                        penew.valstr = new string[] { "" };
                                        penew.backcolor = new Color[] { Color.White };
                                        // Channel j takes note j-1 only when the list has more
                                        // than j notes; otherwise it is blank.
                                        if (j <= 10 && pconfigs[i].notes.Count > j)
                                        {
                                            penew.note = pconfigs[i].notes[j - 1];
                                        }
                                        else
                                        {
                                            penew.note = "";
                                        }
                                        m_PeriphVals.Add(penew);

                                        // Table rows are added only in the DC view, but the ten
                                        // list entries are kept in every view so GetPeriphVals can
                                        // still fill them.
                                        if (cmbMeterPeriphType.Text == "DC")
                                        {
                                            PeriphTable.Rows.Add(new object[] { peri, pidstr, penew.note, "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                                            peri++;
                                            dcvcount++;
                                        }
                                    }
                                }
                                else
                                {
                                    PERIPH_VALS pe = new PERIPH_VALS();
                                    pe.pid = pid;
                                    pe.pidstr = pid.ToString();
                                    pe.ptype = (PeriphType)pconfigs[i].ptype;
                                    pe.vals = new float[] { 0 };
                                    pe.valstr = new string[] { "" };
                                    pe.backcolor = new Color[] { Color.White };
                                    if (MainMenu.GetSysConfig().enablewireless == 0)
                                    {
                                        pe.note = "";
                                    }
                                    else
                                    {
                                        pe.note = "";
                                        if (pconfigs[i].notes.Count > 0)
                                        {
                                            pe.note = pconfigs[i].notes[0];
                                        }
                                    }
                                    m_PeriphVals.Add(pe);

                                    // Type 0 units appear in both the DC and T/H views until their
                                    // real type is learned.
                                    if (cmbMeterPeriphType.Text == "DC" && (pconfigs[i].ptype == (int)PeriphType.DCVOLTS || pconfigs[i].ptype == (int)PeriphType.DCAMPS || pconfigs[i].ptype == 0))
                                    {
                                        PeriphTable.Rows.Add(new object[] { peri, pid.ToString(), pe.note, "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                                        peri++;
                                        if (pconfigs[i].ptype == (int)PeriphType.DCAMPS)
                                        {
                                            dccount++;
                                        }
                                        else
                                        {
                                            dcvcount++;
                                        }
                                    }
                                    else if (cmbMeterPeriphType.Text == "DC" && pconfigs[i].ptype == (int)PeriphType.DCW)
                                    {
                                        PeriphTable.Rows.Add(new object[] { peri, pid.ToString(), pe.note, "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                                        peri++;
                                        // In-house builds add the setup fixture once, right after
                                        // the first DCW row.
                                        if (dcwcount==0 && MainForm.m_InHouse)
                                        {
											PERIPH_VALS pe2 = new PERIPH_VALS();
											pe2.pid = 12345;
											pe2.pidstr = "dcwSetup";
											pe2.ptype = PeriphType.DCW_TEST_FIXTURE;
											pe2.vals = new float[] { 0 };
											pe2.valstr = new string[] { "" };
											pe2.backcolor = new Color[] { Color.White };
											m_PeriphVals.Add(pe2);

											PeriphTable.Rows.Add(new object[] { peri, "dcwSetup", "DCW Setup Fixture", "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });
											peri++;

										}
										dcwcount++;
                                    }
                                    else if (cmbMeterPeriphType.Text == "T/H" && (pconfigs[i].ptype == (int)PeriphType.TEMPHUM || pconfigs[i].ptype == (int)PeriphType.HIGHTEMP || pconfigs[i].ptype == 0))
                                    {
                                        PeriphTable.Rows.Add(new object[] { peri, pid.ToString(), pe.note, "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                                        peri++;
                                    }
                                    else if (cmbMeterPeriphType.Text == "Other" && (pconfigs[i].ptype == (int)PeriphType.AIRPRESS || pconfigs[i].ptype == (int)PeriphType.DUST))
                                    {
                                        PeriphTable.Rows.Add(new object[] { peri, pid.ToString(), pe.note, "", float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue });

                                        peri++;
                                    }
                                }
                            }
                        }
                    }

                    // The DC columns are chosen from the counts: any DCW unit gives seven DCW
                    // columns; otherwise VDC and/or IDC, with IDC in column 6 only when volts are
                    // also present.
                    if (cmbMeterPeriphType.Text == "DC")
                    {
                        m_PeriphDCVCount = dcvcount;
                        m_PeriphDCACount = dccount;
                        m_PeriphDCWCount = dcwcount;

                        m_PeriphNumCols = 0;
                        if (dcwcount>0)
                        {
                            gridPeripherals.Cols[5].Caption = "VDC";
                            gridPeripherals.Cols[6].Caption = "VAC";
                            gridPeripherals.Cols[7].Caption = "VRip%";
                            gridPeripherals.Cols[8].Caption = "IDC";
                            gridPeripherals.Cols[9].Caption = "IAC";
                            gridPeripherals.Cols[10].Caption = "IRip%";
                            gridPeripherals.Cols[11].Caption = "kWatt";

                            m_PeriphNumCols = 7;
                        }
                        else if (dcvcount > 0)
                        {
                            m_PeriphNumCols = 1;
                            gridPeripherals.Cols[5].Caption = "VDC";
                            if (dccount > 0)
                            {
                                m_PeriphNumCols = 2;
                                gridPeripherals.Cols[6].Caption = "IDC";
                            }
                        }
                        else if (dccount > 0)
                        {
                            m_PeriphNumCols = 1;
                            gridPeripherals.Cols[5].Caption = "IDC";
                        }
                    }
                    else if (cmbMeterPeriphType.Text == "T/H")
                    {
                        m_PeriphNumCols = 2;
                        gridPeripherals.Cols[5].Caption = "Temp";
                        gridPeripherals.Cols[6].Caption = "Hum";
                    }
                    else if (cmbMeterPeriphType.Text == "Other")
                    {
                        m_PeriphNumCols = 1;
                        gridPeripherals.Cols[4].Caption = "Type";
                        gridPeripherals.Cols[5].Caption = "Value";
                    }
                    else
                    {
                        m_PeriphNumCols = 0;
                    }

                    DrawGridPeripherals();
                    gridPeripherals.EndUpdate();

                    // Recorded so FillFormPeriphs can detect a later change of the wireless
                    // setting.
                    m_PrevEnableWireless = MainMenu.GetSysConfig().enablewireless > 0;

                    Invalidate();
                }
            }
		}


        // ======================================================================
        // DrawForm
        // ======================================================================

        private void DrawForm()
        {
            // Lays out the panel: volts, current, power and peripheral grids stacked 12 px apart,
            // each sized from its column widths, with the buttons and peripheral group to the
            // panel's right.
            Rectangle myrect = DisplayRectangle;

            SuspendLayout();

            panel1.Location = new Point(myrect.X + 12, myrect.Top + 8);
            gridVolts.Location = new Point(8, label1.Height + 36);
            // Every data column shares one width, e.g. nine grid columns of 55 px give 55 * 8 + 2
            // = 442 px (the hidden column 0 is not counted).
            gridVolts.Width = gridVolts.Cols[1].WidthDisplay * (gridVolts.Cols.Count-1) + 2;
            gridVolts.Height = gridVolts.Rows[0].HeightDisplay * gridVolts.Rows.Count + 2;

            int xsize = gridVolts.Width + 24;
            if (gridPeripherals.Width + 24 > xsize)
            {
                xsize = gridPeripherals.Width + 24;
            }

            // The title is centred over the wider of the volts and peripheral grids; when not
            // sampling, "Not Logging" is placed right after it and both are centred together.
            if (MainMenu.Sampling())
            {
                labHalted.Visible = false;
                label1.Location = new Point(gridVolts.Location.X + (xsize - label1.Width)/2, 12);
            }
            else
            {
                labHalted.Visible = true;
                label1.Location = new Point(gridVolts.Location.X + (xsize - label1.Width - labHalted.Width)/2, 12);
                labHalted.Location = new Point(label1.Location.X - 10 + label1.Width, label1.Location.Y);
            }

            gridCurrent.Location = new Point(gridVolts.Location.X, gridVolts.Location.Y + gridVolts.Height + 12);
            gridCurrent.Width = gridCurrent.Cols[1].WidthDisplay * (gridCurrent.Cols.Count-1) + 2;
            gridCurrent.Height = gridCurrent.Rows[0].HeightDisplay * gridCurrent.Rows.Count + 2;



            gridPower.Location = new Point(gridCurrent.Location.X, gridCurrent.Location.Y + gridCurrent.Height + 12);
            gridPower.Width = gridPower.Cols[1].WidthDisplay * (gridPower.Cols.Count-1) + 2;
            gridPower.Height = gridPower.Rows[0].HeightDisplay * gridPower.Rows.Count + 2;

            int ypanelsize = gridPower.Location.Y + gridPower.Height + 8;


            // The peripheral grid's width is the sum of its visible column widths, since they
            // differ.
            gridPeripherals.Visible = gridPeripherals.Cols.Count>0;
			bool doinval = false;
            if (gridPeripherals.Cols.Count>0)
            {
                gridPeripherals.Location = new Point(gridPower.Location.X, gridPower.Location.Y + gridPower.Height + 12);
                gridPeripherals.Visible = true;

				int oldwidth = gridPeripherals.Width;

				int width = 2;
				for (int i=1; i<gridPeripherals.Cols.Count; i++)
				{
					width += gridPeripherals.Cols[i].WidthDisplay;
				}
				gridPeripherals.Width = width;
				doinval = oldwidth != width;

                gridPeripherals.Height = gridPower.Rows[0].HeightDisplay * gridPeripherals.Rows.Count + 2;
                ypanelsize = gridPeripherals.Location.Y + gridPeripherals.Height + 8;
            }

            panel1.Size = new Size(xsize, ypanelsize);

            butResetVMinMax.Location = new Point(panel1.Location.X + panel1.Width + 8, panel1.Location.Y);

            grpPeriphSetup.Location = new Point(butResetVMinMax.Location.X, butResetVMinMax.Location.Y + butResetVMinMax.Height + 8);

            butCapture.Location = new Point(butResetVMinMax.Location.X + (butResetVMinMax.Width - butCapture.Width)/2, grpPeriphSetup.Location.Y + grpPeriphSetup.Height + 8);

            ResumeLayout();

			// DrawForm runs from Paint, so invalidating only when the peripheral grid width
			// changed avoids a repaint on every paint.
			if (doinval)
			{
				Invalidate();
			}
        }


        // ======================================================================
        // ClearForm
        // ======================================================================

        private void ClearForm()
        {
            // Blanks every value cell of the three meter tables while keeping the row labels in
            // column 0.
            for (int i = 0; i < VoltsTable.Rows.Count; i++)
            {
                for (int j = 1; j < VoltsTable.Columns.Count; j++)
                {
                    VoltsTable.Rows[i][j] = "";
                }
            }

            for (int i = 0; i < CurrentTable.Rows.Count; i++)
            {
                for (int j = 1; j < CurrentTable.Columns.Count; j++)
                {
                    CurrentTable.Rows[i][j] = "";
                }
            }

            for (int i = 0; i < PowerTable.Rows.Count; i++)
            {
                for (int j = 1; j < PowerTable.Columns.Count; j++)
                {
                    PowerTable.Rows[i][j] = "";
                }
            }
        }


        /// <summary>
        /// Rejects NaN and both infinities; used to guard current THD before it is scaled.
        /// </summary>
        private bool IsValid( float f )
        {
            if (float.IsNaN(f) || float.IsInfinity(f))
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// Values that are negative or 20000 and above are shown blank.
        /// </summary>
        private string GetCurrDisp( float val, int digs )
        {
            string s = "";
            if (val >= 0.0f && val < 20000)
            {
                s = val.ToString(GetNumFmt(digs));
            }
            return s;
        }


        /// <summary>
        /// Unlike GetCurrDisp there is no range check, since DC current can be negative; the format
        /// is chosen by Utils.NumFmt from the value and digit count.
        /// </summary>
        private string GetDCCurrDisp(float val, int digs)
		{
            return val.ToString( Utils.NumFmt( val, digs ) );
		}


        // ======================================================================
        // FillForm
        // ======================================================================

        private void FillForm()
        {
            float temp;
            int numdig;
            int j = 0;

            // Called from the display thread, it re-invokes itself on the UI thread; a form
            // disposed during shutdown is ignored.
            if (m_this.label1.InvokeRequired)
            {
                FillFormCallback d = new FillFormCallback( FillForm );
                try
                {
                    m_this.Invoke(d, new object[] { });
                }
                catch (ObjectDisposedException)
                {
                    // This exception might occur if a connect request is received, but the user hits the exit
                    // before the connection process can complete.
                }
            }
            else
            {
				// Nothing is drawn until the first meter fetch succeeds, with its power and
				// fundamental values on firmware 39 and later.
				if (m_DispVals.volts == null || (MainMenu.GetSysConfig().ver >= 39 && (m_PowerDispVals2.thd == null || m_FundDispVals.mag == null)))
				{
					return;
				}

                // Sampling state, firmware version and source wiring are read once so the whole
                // fill uses one consistent view.
                bool isSampling = MainMenu.Sampling();
                int sysver = MainMenu.GetSysConfig().ver;
				MainMenu.PowerSourceType pstype = MainMenu.GetPowerSource();
                bool acsingle = pstype == MainMenu.PowerSourceType.SINGLE;
                bool acdelta = pstype == MainMenu.PowerSourceType.DELTA;
                for (j = 0; j < VChans.Length; j++)
                {
                    int jj = VChans[j];

                    numdig = 0;
                    // In-house digit override first; otherwise N-G (index 9) shows 2 decimals and
                    // every other column shows whole volts.
                    if (MainForm.m_InHouse && m_VoltDigs > 0)
                    {
                        numdig = m_VoltDigs;
                    }
                    else if (jj == 9)
                    {
                        numdig = 2;
                    }

                    // On a single-phase source the columns reading indexes 8, 1 and 4 (L3-G, L3-L1
                    // and L2-L3) are blanked.
                    if (!isSampling || (acsingle && (jj == 8 || jj == 1 || jj == 4)))
                    {
                        VoltsTable.Rows[0][j + 1] = "";
                        VoltsTable.Rows[1][j + 1] = "";
                        VoltsTable.Rows[2][j + 1] = "";
                    }
                    else
                    {
                        VoltsTable.Rows[0][j + 1] = m_DispVals.volts[jj].ToString(GetNumFmt(numdig));
                        VoltsTable.Rows[1][j + 1] = m_DispVals.minvolts[jj].ToString(GetNumFmt(numdig));
                        VoltsTable.Rows[2][j + 1] = m_DispVals.maxvolts[jj].ToString(GetNumFmt(numdig));
                    }
                }




                // The DC volts column shows the ground-current slot (index 4) to one decimal.
                if (m_DCVoltsEnabled)
                {
                    if (!isSampling)
                    {
                        VoltsTable.Rows[0][8] = "";
                        VoltsTable.Rows[1][8] = "";
                        VoltsTable.Rows[2][8] = "";
                    }
                    else
                    {
                        VoltsTable.Rows[0][8] = m_DispVals.curr[4].ToString("0.0");
                        VoltsTable.Rows[1][8] = m_DispVals.mincurr[4].ToString("0.0");
                        VoltsTable.Rows[2][8] = m_DispVals.maxcurr[4].ToString("0.0");
                    }
                }

				temp = 0;
                // THD is filled only for the six line columns; N-G is skipped.
                for (j = 0; j < 6; j++)
                {
                    int jj = VChans[j];

                    if (sysver >= 39)
                    {
                        int k = j;
                        bool isdelta = acsingle && (jj == 8 || jj == 1 || jj == 4);
                        if (isSampling && m_DispVals.volts[jj]>m_VoltDisplayMin && !isdelta)
                        {
                            // The extended THD array holds the last two line-to-line channels in
                            // the other order, so columns 4 and 5 swap: L2-L3 reads thd[5] and
                            // L3-L1 reads thd[4].
                            if (k == 5)
                            {
                                k = 4;
                            }
                            else if (k == 4)
                            {
                                k = 5;
                            }
                            temp = m_PowerDispVals2.thd[k] * 100.0f;
                            VoltsTable.Rows[3][j + 1] = temp.ToString("0.0");
                            temp = m_PowerDispVals2.maxthd[k] * 100.0f;
                            VoltsTable.Rows[4][j + 1] = temp.ToString("0.0");
                        }
                        else
                        {
                            VoltsTable.Rows[3][j + 1] = "";
                            VoltsTable.Rows[4][j + 1] = "";
                        }
                    }
                    else if (j < 3)
                    {
                        // Older firmware has voltage THD only for the three phase-to-ground
                        // columns, and only above the voltage floor.
                        if (isSampling && m_DispVals.volts[jj] > m_VoltDisplayMin && !(acsingle && (jj == 8 || jj == 1 || jj == 4)))
                        {
                            temp = m_PowerDispVals.thd[j] * 100.0f;
                            VoltsTable.Rows[3][j + 1] = temp.ToString("0.0");

                            temp = m_PowerDispVals.maxthd[j] * 100.0f;
                            VoltsTable.Rows[4][j + 1] = temp.ToString("0.0");
                        }
                        else
                        {
                            VoltsTable.Rows[3][j + 1] = "";
                            VoltsTable.Rows[4][j + 1] = "";
                        }
                    }

                    if (j < 3)
                    {

						if (isSampling && sysver>=27)
						{
							float fval;
							fval = m_DispVals.acfreqchans[j];
							// Frequencies outside 30-80 Hz are blanked as implausible, as is the
							// third phase on single-phase sources.
							if (fval<30 || fval>80 || (acsingle && j==2))
							{
								VoltsTable.Rows[5][j + 1]="";
							} else
							{
								VoltsTable.Rows[5][j + 1] = fval.ToString("0.000");
							}
						}
						else
						{
							VoltsTable.Rows[5][j+1]="";
						}

						// Frequency min/max come from firmware 29 onward; the live frequency from
						// 27.
						if (isSampling && sysver>=29)
						{
							float fval;
							fval = m_DispVals.minacfreq[j];
							if (fval<30 || fval>80 || (acsingle && j==2))
							{
								VoltsTable.Rows[6][j + 1]="";
							} else
							{
								VoltsTable.Rows[6][j + 1] = fval.ToString("0.000");
							}
							fval = m_DispVals.maxacfreq[j];
							if (fval<30 || fval>80 || (acsingle && j==2))
							{
								VoltsTable.Rows[7][j + 1]="";
							} else
							{
								VoltsTable.Rows[7][j + 1] = fval.ToString("0.000");
							}
						}
						else
						{
							VoltsTable.Rows[6][j+1]="";
							VoltsTable.Rows[7][j + 1] = "";
						}
					}
				}



				// Loops over the current columns L1, L2, L3, NEU and the fifth column, whose width
				// comes from the table's actual column count.
				for (j=0; j<CurrentTable.Columns.Count-1; j++)
				{
					numdig = 0;
					// The fifth column shows 7 decimals only for in-house users; the other columns
					// take the m_CurrDigs override when it is positive.
					if (j==4)
					{
                        if (MainForm.m_InHouse)
                        {
                            numdig = 7;
                        }
					}
					else if (MainForm.m_InHouse && m_CurrDigs>0)
                    {
                        numdig = m_CurrDigs;
                    }

					// Single-phase sources blank L3 (j==2).
					if (!isSampling || (acsingle && j==2))
					{
						CurrentTable.Rows[0][j+1]="";
						CurrentTable.Rows[1][j+1]="";
						CurrentTable.Rows[2][j+1]="";
					}
					else if (j==3 && m_DCAmpsEnabled)
					{
						// A DC neutral input can be negative, so it goes through GetDCCurrDisp
						// with 2 decimals.
						numdig = 2;
                        CurrentTable.Rows[0][j + 1] = GetDCCurrDisp(m_DispVals.curr[j], numdig);
                        CurrentTable.Rows[1][j + 1] = GetDCCurrDisp(m_DispVals.mincurr[j], numdig);
                        CurrentTable.Rows[2][j + 1] = GetDCCurrDisp(m_DispVals.maxcurr[j], numdig);
                    }
                    else
                    {
						CurrentTable.Rows[0][j+1] = GetCurrDisp(m_DispVals.curr[j], numdig);
						CurrentTable.Rows[1][j+1] = GetCurrDisp(m_DispVals.mincurr[j], numdig);
						CurrentTable.Rows[2][j+1] = GetCurrDisp(m_DispVals.maxcurr[j], numdig);
					}

					// Current THD exists only for the three phases, taken from THD slots 4-6, and
					// is hidden while the current is at or below the display floor.
					if (j<3)
					{
						if (isSampling && m_DispVals.curr[j]>m_CurrDisplayMin)
						{
							if (!IsValid(m_PowerDispVals.thd[j+4]) || (acsingle && j==2))
							{
								CurrentTable.Rows[3][j+1]="";
							} else
							{
								temp = m_PowerDispVals.thd[j+4] * 100.0f;
								CurrentTable.Rows[3][j+1]=temp.ToString("0.0");
							}
							if (!IsValid(m_PowerDispVals.maxthd[j+4]) || (acsingle && j==2))
							{
								CurrentTable.Rows[4][j+1]="";
							} else
							{
								temp = m_PowerDispVals.maxthd[j+4] * 100.0f;
								CurrentTable.Rows[4][j+1]=temp.ToString("0.0");
							}
						}
						else
						{
							CurrentTable.Rows[3][j+1]="";
							CurrentTable.Rows[4][j+1]="";
						}
					}
				}

				

				// Running totals for the TOTAL column: apparent, real and reactive power in kVA,
				// kW and kvar, plus a flag cleared when any phase lacks usable volts or current.
				float dtemp = 0;
				float dtemp2 = 0;
				float dtemp3 = 0;
				bool iscalc = true;
				for (j=0; j<PowerChansStr.Length-1; j++)
				{
					if (j<3)
					{
						if (sysver >= 39)
						{
							// Slot selection in the extended block: delta uses slots 4-6,
							// single-phase L1 uses slot 3, and wye uses slots 0-2.
							int k = j;
							if (acdelta)
							{
								k += 4;
							} else if (acsingle && j==0)
							{
								k = 3;
							}
							if (!isSampling || (acsingle && j>0))
							{
								PowerTable.Rows[0][j+1]="";
								PowerTable.Rows[1][j+1]="";
								PowerTable.Rows[2][j+1]="";
							} else
							{
								temp = m_PowerDispVals2.apppower[k]/1000.0f;
								PowerTable.Rows[0][j+1]=temp.ToString(Utils.NumFmt(temp, 3));
                                dtemp += m_PowerDispVals2.apppower[k] / 1000.0f;

                                temp = m_PowerDispVals2.realpower[k] / 1000.0f;
                                PowerTable.Rows[1][j + 1] = temp.ToString(Utils.NumFmt(temp, 3));
                                // Firmware 39 and later totals add magnitudes of real and reactive
                                // power, so a negative phase does not cancel another.
                                dtemp2 += Math.Abs(m_PowerDispVals2.realpower[k] / 1000.0f);

                                temp = m_PowerDispVals2.reacpower[k] / 1000.0f;
                                PowerTable.Rows[2][j + 1] = temp.ToString(Utils.NumFmt(temp, 3));
                                dtemp3 += Math.Abs(m_PowerDispVals2.reacpower[k] / 1000.0f);
                            }

                            // Phase angles have no entry for slot 3, so slots above 3 step down by
                            // one; e.g. delta L2 uses k=5 and phaseangle[4].
                            int k2 = k;
                            if (k2>3)
                            {
                                k2--;
                            }
                            float pa = m_PowerDispVals2.phaseangle[k2];
							if (!isSampling || (acsingle && j>0))
							{
								PowerTable.Rows[3][j+1]="";
							} else
							{
                                PowerTable.Rows[3][j + 1] = pa.ToString(Utils.NumFmt(pa, 3));
                            }

							// PF and DPF are blanked when not sampling, for single-phase L2/L3, or
							// when volts or current fall below their floors, and blanking also
							// suppresses the total PF.
							if (!isSampling || (acsingle && j>0) || (m_DispVals.volts[PowerVChans[k]]<m_VoltDisplayMin || m_DispVals.curr[j] < m_CurrDisplayMin))
							{
                                iscalc = false;
								PowerTable.Rows[4][j+1]="";
								PowerTable.Rows[5][j+1]="";
							} else
							{
                                // PF takes its sign from the phase angle: a PF of 0.9 with an
                                // angle of -20 shows -0.900.
                                float temp2 = Math.Abs(m_PowerDispVals2.pf[k]) * (pa < 0 ? -1 : 1);
                                PowerTable.Rows[4][j + 1] = temp2.ToString("0.000");

                                // Displacement PF is the cosine of the phase angle, e.g. 25.84
                                // degrees gives 0.900.
                                temp = (float)Math.Cos((pa * 3.1415927f) / 180.0f);
                                PowerTable.Rows[5][j + 1] = temp.ToString("0.000");
                            }
						} 
						else if (!isSampling)
						{
							PowerTable.Rows[1][j+1]="";
							PowerTable.Rows[2][j+1]="";
							PowerTable.Rows[3][j+1]="";
							PowerTable.Rows[4][j+1]="";
							PowerTable.Rows[5][j+1]="";
						} else
						{
							temp = m_PowerDispVals.apppower[j]/1000.0f;
							PowerTable.Rows[0][j+1]=temp.ToString(Utils.NumFmt(temp, 3));
							dtemp += m_PowerDispVals.apppower[j]/1000.0f;

							temp = m_PowerDispVals.realpower[j]/1000.0f;
							PowerTable.Rows[1][j+1]=temp.ToString(Utils.NumFmt(temp, 3));
							// Older firmware totals keep the signed values.
							dtemp2 += m_PowerDispVals.realpower[j]/1000.0f;

							temp = m_PowerDispVals.reacpower[j]/1000.0f;
							PowerTable.Rows[2][j+1]=temp.ToString(Utils.NumFmt(temp, 3));
							dtemp3 += m_PowerDispVals.reacpower[j]/1000.0f;

							temp = m_PowerDispVals.phaseangle[j];
							PowerTable.Rows[3][j+1]=temp.ToString(Utils.NumFmt(temp, 3));

							if (m_DispVals.volts[PowerVChans[j]]>m_VoltDisplayMin && m_DispVals.curr[j]>m_CurrDisplayMin)
							{
								PowerTable.Rows[4][j+1]=m_PowerDispVals.pf[j].ToString("0.000");
								PowerTable.Rows[5][j+1]=m_PowerDispVals.fundpf[j].ToString("0.000");
							} else
							{
								iscalc = false;
								PowerTable.Rows[4][j+1]="";
								PowerTable.Rows[5][j+1]="";
							}
						}
					}
					else if (!isSampling)
					{
						PowerTable.Rows[0][j+1]="";
						PowerTable.Rows[1][j+1]="";
						PowerTable.Rows[2][j+1]="";
					} else
					{
						// TOTAL shows the sums gathered from the three phases in this same pass.
						PowerTable.Rows[0][j+1]=dtemp.ToString(Utils.NumFmt(dtemp, 3));
						PowerTable.Rows[1][j+1]=dtemp2.ToString(Utils.NumFmt(dtemp2, 3));
						PowerTable.Rows[2][j+1]=dtemp3.ToString(Utils.NumFmt(dtemp3, 3));
					}
				}


                // Total PF is summed kW over summed kVA, e.g. (9 + 8 + 7) / (10 + 10 + 10) =
                // 0.800; it is blank if any phase was left out.
                if (!isSampling || !iscalc)
                {
                    PowerTable.Rows[4][4] = "";
                }
                else
                {
                    float pf = dtemp2 / dtemp;
                    PowerTable.Rows[4][4] = pf.ToString("0.000");
                }


                // Total DPF needs firmware 39 fundamentals and is not shown for delta sources.
                if (!isSampling || acdelta || !iscalc || sysver<39)
				{
                    PowerTable.Rows[5][4] = "";
                } 
				else
				{
					float dpfsum=0;
					float numersum=0;
					for (j=0; j<3; j++)
					{
						float phaseamp=m_FundDispVals.mag[j];
						float refamp=m_FundDispVals.mag[6+j];
						float temp2=phaseamp*refamp;
						dpfsum+=temp2;
						// For each phase the weight is the product of its two fundamental
						// magnitudes (slot j and slot 6+j), and the angle difference in radians
						// feeds the cosine.
						float phit=((m_FundDispVals.angle[j])-(m_FundDispVals.angle[6+j]))*3.1415927f/180.0f;
						float temp3=temp2*((float)Math.Cos(phit));
						numersum+=temp3;
					}
					// Weighted mean of the cosines; e.g. all three differences at 0 degrees give
					// 1.000.
					float dpff=numersum/dpfsum;
					PowerTable.Rows[5][4]=dpff.ToString("0.000");
				}
			}
        }

		/// <summary>
		/// Copies m_PeriphVals into PeriphTable rows for the selected family, or rebuilds the grid
		/// entirely when types changed or the wireless setting flipped.
		/// </summary>
		private void FillFormPeriphs()
		{
			if (gridPeripherals.InvokeRequired)
			{
				GridCallback d = new GridCallback( FillFormPeriphs );
                try
                {
                    Invoke(d, new object[] { });
                }
                catch (ObjectDisposedException)
                {
                    // This exception might occur if a connect request is received, but the user hits the exit
                    // before the connection process can complete.
                }
            }
			else
			{
                // A rebuild replaces the rows, so nothing is filled on this pass; the DCW snapshot
                // form is told to refresh its setup too.
                if (m_ForceUpdateGridPeripherals || m_PrevEnableWireless != MainMenu.GetSysConfig().enablewireless > 0)
                {
                    UpdateGridPeripherals();
                    MainForm.m_DCWSnapshotForm.AfterSetup();

                    m_ForceUpdateGridPeripherals = false;
                } else
				{
					// Empty cells hold float.MaxValue when sorting ascending and float.MinValue
					// when descending, so they sort after real values either way.
					float dummyval = float.MaxValue;
					if (m_PeriphSortOrder == 1)
					{
						dummyval = float.MinValue;
					}

                        gridPeripherals.BeginUpdate();

                        // p walks table rows in list order; it lines up with the rows only because
                        // UpdateGridPeripherals adds them with the same family filter and order.
                        int p = 0;

                        for (int i = 0; i < m_PeriphVals.Count; i++)
                        {
                            if (cmbMeterPeriphType.Text == "T/H")
                            {
                                if (m_PeriphVals[i].ptype == PeriphType.TEMPHUM || m_PeriphVals[i].ptype == PeriphType.HIGHTEMP || m_PeriphVals[i].ptype == 0)
                                {
                                    // These cells drive sorting only; DrawPeriphVal paints text
                                    // from valstr, not from the table value.
                                    PeriphTable.Rows[p][0] = p + 1;
                                    PeriphTable.Rows[p][1] = m_PeriphVals[i].pidstr;
                                    PeriphTable.Rows[p][2] = m_PeriphVals[i].note;
                                    PeriphTable.Rows[p][3] = "";
                                    // Units of unknown type get placeholder values in both
                                    // columns.
                                    if (m_PeriphVals[i].ptype == 0)
                                    {
                                        // auto placement
                                        PeriphTable.Rows[p][4] = dummyval;
                                        PeriphTable.Rows[p][5] = dummyval;

                                    } else if (m_PeriphVals[i].ptype == PeriphType.HIGHTEMP)
                                    {
                                        if (m_PeriphVals[i].vals.Length >= 1)
                                        {
                                            PeriphTable.Rows[p][4] = m_PeriphVals[i].vals[0];
                                        } else
                                        {
                                            PeriphTable.Rows[p][4] = dummyval;
                                        }
                                        PeriphTable.Rows[p][5] = dummyval;
                                    }
                                    else
                                    {
                                        // A T/H entry fills Temp and Hum only once its arrays hold
                                        // both values; before the first read they are dummies.
                                        if (m_PeriphVals[i].vals.Length >= 2)
                                        {
                                            PeriphTable.Rows[p][4] = m_PeriphVals[i].vals[0];
                                            PeriphTable.Rows[p][5] = m_PeriphVals[i].vals[1];
                                        }
                                        else
                                        {
                                            PeriphTable.Rows[p][4] = dummyval;
                                            PeriphTable.Rows[p][5] = dummyval;
                                        }
                                    }
                                    PeriphTable.Rows[p][6] = dummyval;
                                    p++;
                                }
                            }
                            else if (cmbMeterPeriphType.Text == "Other")
                            {
                                if (m_PeriphVals[i].ptype == PeriphType.DUST || m_PeriphVals[i].ptype == PeriphType.AIRPRESS)
                                {
                                    PeriphTable.Rows[p][0] = p + 1;
                                    PeriphTable.Rows[p][1] = m_PeriphVals[i].pidstr;
                                    PeriphTable.Rows[p][2] = m_PeriphVals[i].note;
                                    if (m_PeriphVals[i].ptype == PeriphType.AIRPRESS)
                                    {
                                        PeriphTable.Rows[p][3] = "AirP";
                                    }
                                    else if (m_PeriphVals[i].ptype == PeriphType.DUST)
                                    {
                                        PeriphTable.Rows[p][3] = "Dust";
                                    }

                                    // Other-family rows carry one value; the PType column names it
                                    // AirP or Dust.
                                    PeriphTable.Rows[p][4] = m_PeriphVals[i].vals[0];
                                    p++;
                                }
                            }
                            else if (cmbMeterPeriphType.Text == "DC")
                            {
                                // DC volt rows, including each ten-channel entry and units of
                                // unknown type, put their value in the first value column and fill
                                // the rest with dummies.
                                if (m_PeriphVals[i].ptype == PeriphType.DCVOLTS || m_PeriphVals[i].ptype == PeriphType.DCVOLTS10 || m_PeriphVals[i].ptype == 0)
                                {
                                    PeriphTable.Rows[p][0] = p + 1;
                                    PeriphTable.Rows[p][1] = m_PeriphVals[i].pidstr;
                                    PeriphTable.Rows[p][2] = m_PeriphVals[i].note;
                                    PeriphTable.Rows[p][3] = "";
                                    PeriphTable.Rows[p][4] = m_PeriphVals[i].vals[0];
                                    PeriphTable.Rows[p][5] = dummyval;
                                    PeriphTable.Rows[p][6] = dummyval;
                                    PeriphTable.Rows[p][7] = dummyval;
                                    PeriphTable.Rows[p][8] = dummyval;
                                    PeriphTable.Rows[p][9] = dummyval;
                                    PeriphTable.Rows[p][10] = dummyval;
                                    p++;
                                }
                                else if (m_PeriphVals[i].ptype == PeriphType.DCAMPS)
                                {
                                    PeriphTable.Rows[p][0] = p + 1;
                                    PeriphTable.Rows[p][1] = m_PeriphVals[i].pidstr;
                                    PeriphTable.Rows[p][2] = m_PeriphVals[i].note;
									PeriphTable.Rows[p][3] = "";
									// DC amps are scaled by the per-pid multiplier for sorting; a
									// float.MaxValue reading becomes the dummy instead.
									float imult = MainForm.m_PeriphsChart.GetIMult(m_PeriphVals[i].pidstr);
                                    float dval = m_PeriphVals[i].vals[0];
                                    if (dval != float.MaxValue)
                                    {
                                        dval *= imult;
                                    } else
                                    {
                                        dval = dummyval;
                                    }
                                    // The amps value goes under IDC: column 8 when DCW columns are
                                    // shown, column 5 when no DC volt rows exist, and column 6
                                    // otherwise.
                                    if (m_PeriphDCWCount>0)
									{
										PeriphTable.Rows[p][4] = dummyval;
										PeriphTable.Rows[p][5] = dummyval;
										PeriphTable.Rows[p][6] = dummyval;
										PeriphTable.Rows[p][7] = dval;
										PeriphTable.Rows[p][8] = dummyval;
										PeriphTable.Rows[p][9] = dummyval;
										PeriphTable.Rows[p][10] = dummyval;
									}
									else if (m_PeriphDCVCount == 0)
                                    {
                                        PeriphTable.Rows[p][4] = dval;
                                        PeriphTable.Rows[p][5] = dummyval;
                                        PeriphTable.Rows[p][6] = dummyval;
                                    }
                                    else
                                    {
                                        PeriphTable.Rows[p][4] = dummyval;
                                        PeriphTable.Rows[p][5] = dval;
                                        PeriphTable.Rows[p][6] = dummyval;
                                    }
                                    p++;
                                }
                                else if (m_PeriphVals[i].ptype == PeriphType.DCW || m_PeriphVals[i].ptype == PeriphType.DCW_TEST_FIXTURE)
                                {
                                    PeriphTable.Rows[p][0] = p + 1;
                                    PeriphTable.Rows[p][1] = m_PeriphVals[i].pidstr;
                                    PeriphTable.Rows[p][2] = m_PeriphVals[i].note;
                                    PeriphTable.Rows[p][3] = m_PeriphVals[i].note;
                                    float imult = MainForm.m_PeriphsChart.GetIMult(m_PeriphVals[i].pidstr);

                                    // DCW values are written only once the entry holds all seven
                                    // slots; currents and kW are multiplied like the DC amps row.
                                    if (m_PeriphVals[i].vals != null && m_PeriphVals[i].vals.Length == NumDCWProbeVals + 1)
									{
										float d0 = m_PeriphVals[i].vals[3];
										if (d0 != float.MaxValue)
										{
											d0 *= imult;
										}
										else
										{
											d0 = dummyval;
										}
                                        float d1 = m_PeriphVals[i].vals[4];
										if (d1 != float.MaxValue)
										{
											d1 *= imult;
										}
										else
										{
											d1 = dummyval;
										}
                                        float d2 = m_PeriphVals[i].vals[6];
										if (d2 != float.MaxValue)
										{
											d2 *= imult;
										}
										else
										{
											d2 = dummyval;
										}

                                        PeriphTable.Rows[p][4] = m_PeriphVals[i].vals[0];
                                        PeriphTable.Rows[p][5] = m_PeriphVals[i].vals[1];
                                        PeriphTable.Rows[p][6] = m_PeriphVals[i].vals[2];
                                        PeriphTable.Rows[p][7] = d0;
                                        PeriphTable.Rows[p][8] = d1;
                                        PeriphTable.Rows[p][9] = m_PeriphVals[i].vals[5];
                                        PeriphTable.Rows[p][10] = d2;
                                    }
                                    p++;
                                }
                            }

                        }
                        gridPeripherals.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Saves the grid's current sort column and direction, then stops the display loop; returns
        /// true only if the loop has already cleared m_running.
        /// </summary>
        public bool Done()
        {
			m_PeriphSortCol = gridPeripherals.SortColumn.Index;
			if (gridPeripherals.SortColumn.Sort == SortFlags.Ascending)
			{
				m_PeriphSortOrder = 0;
			} else
			{
				m_PeriphSortOrder = 1;
			}
			SaveRegistryVals();

            m_threadexit = true;

            // Aborts the loop immediately instead of waiting out its 750 ms sleep.
            m_thread.Abort();

            return !m_running;
        }

        // ======================================================================
        // MeterForm_Paint
        // ======================================================================

        private void MeterForm_Paint( object sender, PaintEventArgs e )
        {
            // Layout is redone on every paint, so resizing or a change in sampling state is
            // reflected.
            DrawForm();
        }
        /// <summary>
        /// Asks the instrument to reset its min/max values (argument 0); a connect failure and a
        /// command failure are reported in different message boxes.
        /// </summary>
        private void butResetVMinMax_Click(object sender, EventArgs e)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes ret;
            ret = cmds.ResetMinMax( g3Client, 0 );
            MainMenu.Disconnect(ref g3Client);
            if (ret != G3Commands.ReturnCodes.COMMAND_OK)
            {
                ModalMessageBox(G3Commands.GetErrString(ret), "Error");
                return;
            }
        }

        /// <summary>
        /// Same as the voltage reset but sends argument 2.
        /// </summary>
        private void butResetCMinMax_Click(object sender, EventArgs e)
        {
            G3Client g3Client = new G3Client();
            if (MainMenu.Connect(ref g3Client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands cmds = new G3Commands();
            G3Commands.ReturnCodes ret;
            ret = cmds.ResetMinMax(g3Client, 2);
            MainMenu.Disconnect(ref g3Client);
            if (ret != G3Commands.ReturnCodes.COMMAND_OK)
            {
                ModalMessageBox(G3Commands.GetErrString(ret), "Error");
                return;
            }
        }

        /// <summary>
        /// Blanks the meter cells when the instrument disconnects; the peripheral grid keeps its
        /// rows.
        /// </summary>
        public void Disconnect()
        {
            ClearForm();
        }

        /// <summary>
        /// Firmware below 39 reports no line-to-line voltage THD, so those cells (grid rows 4-5,
        /// columns 5-7) are shaded; later firmware shows them white.
        /// </summary>
        private void MeterForm_Activated(object sender, EventArgs e)
        {
            if (MainMenu.GetSysConfig().ver<39)
            {
                CellRange cr;
                cr = gridVolts.GetCellRange(4, 5, 5, 7);
                cr.StyleNew.BackColor = gridVolts.Rows[0].StyleDisplay.BackColor;
            }
            else
            {
                gridVolts.GetCellRange(4, 5, 5, 7).StyleNew.BackColor = Color.White;
            }
        }

        /// <summary>
        /// Renders panel1, with its title and all four grids, into an ARGB bitmap and passes it to
        /// the capture button, which saves it according to the chosen save type.
        /// </summary>
        private void butCapture_Click( object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e )
        {
            Rectangle Rect = new Rectangle( panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height );

            Bitmap bm = new Bitmap(Rect.Width, Rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            panel1.DrawToBitmap(bm, new Rectangle( 0, 0, panel1.Width, panel1.Height ));

            butCapture.SaveBitmap( bm, e.SavingType );
        }

        public void SetPicSaveType( NorvoRoFunctions.PictureButton.SaveType pt )
        {
            butCapture.SavingType = pt;
        }

        /// <summary>
        /// Reports the user's new save type to MainForm so the choice is shared.
        /// </summary>
        private void butCapture_SaveTypeChanged(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(butCapture.SavingType);
        }


		// =============================================================================
		// 
		// ScrollToControl
		//
		// Override is to prevent jump of scrollbar within scroll panel.

		protected override Point ScrollToControl(Control activeControl)
		{
			// Returning the current location prevents the panel from
			// scrolling to the active control when the panel loses and regains focus
			return this.AutoScrollPosition;
		}

		/// <summary>
		/// The current sort column is saved before the rebuild so DrawGridPeripherals re-sorts by
		/// it.
		/// </summary>
		private void cmbMeterPeriphType_SelectedIndexChanged( object sender, EventArgs e )
        {
            m_PeriphSortCol = gridPeripherals.SortColumn.Index;
            UpdateGridPeripherals();
        }


        /// <summary>
        /// Paints the serial cell: blue when comms failed, otherwise a battery colour for
        /// ten-channel or DC volt units that report a battery; other units keep default drawing.
        /// </summary>
        private void DrawPeriphID( OwnerDrawCellEventArgs e )
        {
            if (!m_PeriphValsInitComplete)
            {
                return;
            }

            // Grid column 2 holds pidstr, which is how a sorted row is matched back to its list
            // entry.
            string pid = (string)gridPeripherals.Rows[e.Row][2];
            int piind = -1;
            for (int i = 0; i < m_PeriphVals.Count; i++)
            {
                if (m_PeriphVals[i].pidstr == pid)
                {
                    piind = i;
                    break;
                }
            }
            if (piind < 0)
            {
                return;
            }

            // Comms failure takes priority over battery colouring.
            if (!m_PeriphVals[piind].commsactive)
            {
                e.Handled = true;
                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, Color.FromArgb(PERIPH_BLUE))), e.Bounds);
                e.DrawCell(DrawCellFlags.Content);
                e.DrawCell(DrawCellFlags.Border);
                return;
            }

            // Ten-channel units are recognised by pid range and single DC volt units by type; both
            // use the same 20/10 thresholds.
            if (m_PeriphVals[piind].pid >= 50000 && m_PeriphVals[piind].pid < 51000 && m_PeriphVals[piind].battery)
            {
                e.Handled = true;
                if (m_PeriphVals[piind].batlevel < BATLEVEL_WARNING)
                {
                    if (m_PeriphVals[piind].batlevel < BATLEVEL_LOW)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, Color.FromArgb(PERIPH_RED))), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, Color.FromArgb(PERIPH_YELLOW))), e.Bounds);
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), e.Bounds);
                }
                e.DrawCell(DrawCellFlags.Content);
                e.DrawCell(DrawCellFlags.Border);
            }
            else if (m_PeriphVals[piind].ptype == PeriphType.DCVOLTS && m_PeriphVals[piind].battery)
            {
                e.Handled = true;
                if (m_PeriphVals[piind].batlevel < BATLEVEL_WARNING)
                {
                    if (m_PeriphVals[piind].batlevel < BATLEVEL_LOW)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, Color.FromArgb(PERIPH_RED))), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.FromArgb(255, Color.FromArgb(PERIPH_YELLOW))), e.Bounds);
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), e.Bounds);
                }
                e.DrawCell(DrawCellFlags.Content);
                e.DrawCell(DrawCellFlags.Border);
            }
        }



        /// <summary>
        /// Paints a value cell from the entry's formatted text and background colour instead of the
        /// bound float, which exists only for sorting.
        /// </summary>
        private void DrawPeriphVal(OwnerDrawCellEventArgs e)
        {
            string pid = (string)gridPeripherals.Rows[e.Row][2];
            int piind = -1;
            for (int i = 0; i < m_PeriphVals.Count; i++)
            {
                if (m_PeriphVals[i].pidstr == pid)
                {
                    piind = i;
                    break;
                }
            }
            if (piind < 0)
            {
                return;
            }

            bool nully = false;
            e.Handled = true;

            int coloff = 0;
            // Ten-channel entries have one value, so every column after the first is drawn empty.
            if (m_PeriphVals[piind].pid >= 50000 && m_PeriphVals[piind].pid < 51000)
            {
                coloff = 0;
                if (e.Col > 5)
                {
                    nully = true;
                }
            }
            else if (m_PeriphVals[piind].ptype == PeriphType.DCAMPS)
            {
                coloff = 0;
                // A DC amps entry's value can sit in column 5, 6 or 8, so it always draws
                // valstr[0] and blanks only the dummy cells.
                if (Convert.ToSingle(gridPeripherals.Rows[e.Row][e.Col]) == float.MaxValue ||
                    Convert.ToSingle(gridPeripherals.Rows[e.Row][e.Col]) == float.MinValue)
                {
                    nully = true;
                }
            }
            else
            {
                // For other types the value index is the grid column minus 5, e.g. column 6 is the
                // humidity slot of a T/H entry.
                coloff = e.Col - 5;
            }

            Brush b = new SolidBrush( System.Drawing.Color.Black );

            if (nully)
            {
                e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), e.Bounds);
                e.DrawCell(DrawCellFlags.Border);
            }
            else
            {
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Center;
                // Columns past the entry's value count get only a border.
                if (coloff < m_PeriphVals[piind].valstr.Length)
                {
                    e.Graphics.FillRectangle(new SolidBrush(m_PeriphVals[piind].backcolor[coloff]), e.Bounds);
                    if (m_PeriphVals[piind].valstr[coloff] != null)
                    {
                        e.Graphics.DrawString(m_PeriphVals[piind].valstr[coloff], gridPeripherals.Font, b, e.Bounds, format);
                    }
                }
                e.DrawCell(DrawCellFlags.Border);
            }
        }


        /// <summary>
        /// Header cells use default drawing; the serial column and the value columns with a
        /// non-null cell are custom-drawn, and any drawing error falls back to a plain white cell.
        /// </summary>
        private void gridPeripherals_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Left false so cells not handled below are drawn by the grid itself.
            e.Handled = false;
            if (e.Row == 0)
            {
                return;
            }
            if (e.Col == 2)
            {
                try
                {
                    DrawPeriphID(e);
                }
                catch (Exception)
                {
                    e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), e.Bounds);
                }
            }
            else if (e.Col > 4 && gridPeripherals.Rows[e.Row][e.Col]!=null)
            {
                try
                {
                    DrawPeriphVal(e);
                }
                catch (Exception)
                {
                    e.Graphics.FillRectangle(new SolidBrush(System.Drawing.Color.White), e.Bounds);
                }
            }
        }

		/// <summary>
		/// Records the new direction and persists it, then refills so the empty-cell dummies match
		/// that direction before the grid sorts.
		/// </summary>
		private void gridPeripherals_BeforeSort( object sender, SortColEventArgs e )
		{
			m_PeriphSortCol = gridPeripherals.SortColumn.Index;
            if (e.Order == SortFlags.Ascending)
            {
                m_PeriphSortOrder = 0;
            }
            else
            {
                m_PeriphSortOrder = 1;
            }
            SaveRegistryVals();
            FillFormPeriphs();
        }

        /// <summary>
        /// A left click on a serial cell sets a tooltip with the serial, type name (or Type
        /// Unknown), comms state and, for battery units, the battery level.
        /// </summary>
        private void gridPeripherals_MouseDown( object sender, MouseEventArgs e )
        {
            if (e.Button == MouseButtons.Left)
            {
                var hit = gridPeripherals.HitTest(e.Location);
                if (hit.Row >= 1 && hit.Column == 2)
                {
                    string pid = (string)gridPeripherals.Rows[hit.Row][2];
                    int piind = -1;
                    for (int i = 0; i < m_PeriphVals.Count; i++)
                    {
                        if (m_PeriphVals[i].pidstr == pid)
                        {
                            piind = i;
                            break;
                        }
                    }
                    if (piind < 0)
                    {
                        return;
                    }

                    string val = m_PeriphVals[piind].pidstr + "\r\n";
                    if (m_PeriphVals[piind].ptype == 0)
                    {
                        val += "Type Unknown\r\n";
                    } else
                    {
                        val += MainMenu.GetPeriphStr((int)m_PeriphVals[piind].ptype) + "\r\n";
                    }
                    if (m_PeriphVals[piind].commsactive)
                    {
                        val += "Comms: Good";
                    } else
                    {
                        val += "Comms: Fail";
                    }

                    if (m_PeriphVals[piind].battery)
                    {
                        float bat = m_PeriphVals[piind].batlevel;
                        // A level still at float.MaxValue means no battery reading was received.
                        if (float.IsNaN(bat) || bat==float.MaxValue)
                        {
                            val += "\r\nBattery Level: N/A";
                        } else
                        {
                            val += "\r\nBattery Level: " + m_PeriphVals[piind].batlevel.ToString("0.0") + "%";
                        }
                    }

                    toolTip1.SetToolTip(gridPeripherals, val);

                }
            }
        }

        /// <summary>
        /// Clears the tooltip once the pointer leaves the serial column or is over the header.
        /// </summary>
        private void gridPeripherals_MouseMove( object sender, MouseEventArgs e )
        {
            var hit = gridPeripherals.HitTest(e.Location);
            if (hit.Row == 0 || hit.Column != 2)
            {
                toolTip1.SetToolTip(gridPeripherals, "");
            }

        }

        /// <summary>
        /// Cycles the in-house voltage decimals: default, 1, 2, then back to default (-1).
        /// </summary>
        private void gridVolts_DoubleClick(object sender, EventArgs e)
        {
            if (m_VoltDigs < 0)
            {
                m_VoltDigs = 1;
            }
            else
            {
                m_VoltDigs++;
                if (m_VoltDigs > 2)
                {
                    m_VoltDigs = -1;
                }
            }
        }

        /// <summary>
        /// Cycles current decimals 1, 2, 3, then 0; 0 and below leave FillForm's default.
        /// </summary>
        private void gridCurrent_DoubleClick(object sender, EventArgs e)
        {
            if (m_CurrDigs < 0)
            {
                m_CurrDigs = 1;
            }
            else
            {
                m_CurrDigs++;
                if (m_CurrDigs > 3)
                {
                    m_CurrDigs = 0;
                }
            }
        }

        /// <summary>
        /// In the DC view, double-clicking a value column cycles that column's decimals from 0 to
        /// 4; grid columns 5-11 map to m_NumDCWDigs slots 0-6.
        /// </summary>
        private void gridPeripherals_DoubleClick(object sender, EventArgs e)
        {
            var hit = gridPeripherals.HitTest();
            if (cmbMeterPeriphType.Text=="DC")
            {
                if (hit.Column >= 5)
                {
                    int colind = hit.Column - 5;
                    m_NumDCWDigs[colind]++;
                    if (m_NumDCWDigs[colind] > 4)
                    {
                        m_NumDCWDigs[colind] = 0;
                    }
                }
                gridPeripherals.Invalidate();
            }
        }

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: panel1 holds the title, "Not Logging" label and four grids and is
        /// what gets captured; the peripheral grid is owner-drawn, and the grid, combo box, button
        /// and form events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MeterForm));
            this.label1 = new System.Windows.Forms.Label();
            this.butResetVMinMax = new System.Windows.Forms.Button();
            this.gridVolts = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.gridCurrent = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.gridPower = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.gridPeripherals = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labHalted = new System.Windows.Forms.Label();
            this.grpPeriphSetup = new System.Windows.Forms.GroupBox();
            this.cmbMeterPeriphType = new System.Windows.Forms.ComboBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butCapture = new NorvoRoFunctions.PictureButton();
            ((System.ComponentModel.ISupportInitialize)(this.gridVolts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPeripherals)).BeginInit();
            this.panel1.SuspendLayout();
            this.grpPeriphSetup.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(62, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 37);
            this.label1.TabIndex = 15;
            this.label1.Text = "Meter";
            // 
            // butResetVMinMax
            // 
            this.butResetVMinMax.Location = new System.Drawing.Point(459, 9);
            this.butResetVMinMax.Name = "butResetVMinMax";
            this.butResetVMinMax.Size = new System.Drawing.Size(75, 39);
            this.butResetVMinMax.TabIndex = 34;
            this.butResetVMinMax.Text = "Reset\r\nMin/Max";
            this.butResetVMinMax.UseVisualStyleBackColor = true;
            this.butResetVMinMax.Click += new System.EventHandler(this.butResetVMinMax_Click);
            // 
            // gridVolts
            // 
            this.gridVolts.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridVolts.AllowEditing = false;
            this.gridVolts.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.gridVolts.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridVolts.ColumnInfo = resources.GetString("gridVolts.ColumnInfo");
            this.gridVolts.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridVolts.Location = new System.Drawing.Point(8, 61);
            this.gridVolts.Name = "gridVolts";
            this.gridVolts.Rows.DefaultSize = 17;
            this.gridVolts.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gridVolts.Size = new System.Drawing.Size(373, 70);
            this.gridVolts.TabIndex = 37;
            this.gridVolts.DoubleClick += new System.EventHandler(this.gridVolts_DoubleClick);
            // 
            // gridCurrent
            // 
            this.gridCurrent.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridCurrent.AllowEditing = false;
            this.gridCurrent.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.gridCurrent.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridCurrent.ColumnInfo = resources.GetString("gridCurrent.ColumnInfo");
            this.gridCurrent.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridCurrent.Location = new System.Drawing.Point(8, 157);
            this.gridCurrent.Name = "gridCurrent";
            this.gridCurrent.Rows.DefaultSize = 17;
            this.gridCurrent.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gridCurrent.Size = new System.Drawing.Size(373, 80);
            this.gridCurrent.TabIndex = 38;
            this.gridCurrent.DoubleClick += new System.EventHandler(this.gridCurrent_DoubleClick);
            // 
            // gridPower
            // 
            this.gridPower.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridPower.AllowEditing = false;
            this.gridPower.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.gridPower.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.gridPower.ColumnInfo = resources.GetString("gridPower.ColumnInfo");
            this.gridPower.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridPower.Location = new System.Drawing.Point(8, 270);
            this.gridPower.Name = "gridPower";
            this.gridPower.Rows.DefaultSize = 17;
            this.gridPower.ShowSortPosition = C1.Win.C1FlexGrid.ShowSortPositionEnum.None;
            this.gridPower.Size = new System.Drawing.Size(310, 80);
            this.gridPower.TabIndex = 39;
            // 
            // gridPeripherals
            // 
            this.gridPeripherals.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.gridPeripherals.AllowEditing = false;
            this.gridPeripherals.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.gridPeripherals.ColumnInfo = resources.GetString("gridPeripherals.ColumnInfo");
            this.gridPeripherals.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.gridPeripherals.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Never;
            this.gridPeripherals.Location = new System.Drawing.Point(8, 370);
            this.gridPeripherals.Name = "gridPeripherals";
            this.gridPeripherals.Rows.Count = 2;
            this.gridPeripherals.Rows.DefaultSize = 17;
            this.gridPeripherals.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.gridPeripherals.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridPeripherals.Size = new System.Drawing.Size(373, 80);
            this.gridPeripherals.TabIndex = 40;
            this.gridPeripherals.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.gridPeripherals_BeforeSort);
            this.gridPeripherals.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridPeripherals_OwnerDrawCell);
            this.gridPeripherals.DoubleClick += new System.EventHandler(this.gridPeripherals_DoubleClick);
            this.gridPeripherals.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridPeripherals_MouseDown);
            this.gridPeripherals.MouseMove += new System.Windows.Forms.MouseEventHandler(this.gridPeripherals_MouseMove);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.labHalted);
            this.panel1.Controls.Add(this.gridPeripherals);
            this.panel1.Controls.Add(this.gridPower);
            this.panel1.Controls.Add(this.gridCurrent);
            this.panel1.Controls.Add(this.gridVolts);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(434, 494);
            this.panel1.TabIndex = 42;
            // 
            // labHalted
            // 
            this.labHalted.AutoSize = true;
            this.labHalted.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHalted.ForeColor = System.Drawing.Color.Red;
            this.labHalted.Location = new System.Drawing.Point(154, 5);
            this.labHalted.Name = "labHalted";
            this.labHalted.Size = new System.Drawing.Size(223, 37);
            this.labHalted.TabIndex = 41;
            this.labHalted.Text = "- Not Logging";
            // 
            // grpPeriphSetup
            // 
            this.grpPeriphSetup.Controls.Add(this.cmbMeterPeriphType);
            this.grpPeriphSetup.Location = new System.Drawing.Point(449, 54);
            this.grpPeriphSetup.Name = "grpPeriphSetup";
            this.grpPeriphSetup.Size = new System.Drawing.Size(85, 47);
            this.grpPeriphSetup.TabIndex = 44;
            this.grpPeriphSetup.TabStop = false;
            this.grpPeriphSetup.Text = "Peripherals";
            // 
            // cmbMeterPeriphType
            // 
            this.cmbMeterPeriphType.FormattingEnabled = true;
            this.cmbMeterPeriphType.Items.AddRange(new object[] {
            "T/H",
            "DC",
            "Other"});
            this.cmbMeterPeriphType.Location = new System.Drawing.Point(6, 14);
            this.cmbMeterPeriphType.Name = "cmbMeterPeriphType";
            this.cmbMeterPeriphType.Size = new System.Drawing.Size(68, 21);
            this.cmbMeterPeriphType.TabIndex = 0;
            this.cmbMeterPeriphType.SelectedIndexChanged += new System.EventHandler(this.cmbMeterPeriphType_SelectedIndexChanged);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 1;
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.ReshowDelay = 0;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // butCapture
            // 
            this.butCapture.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butCapture.ButtonDisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butCapture.ButtonImage = global::AlveLix.Properties.Resources.j0441489;
            this.butCapture.ButtonScalling = new System.Drawing.Size(24,24);
            this.butCapture.ButtonText = "Capture";
            this.butCapture.Dock = System.Windows.Forms.DockStyle.None;
            this.butCapture.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.butCapture.ImageScalingSize = new System.Drawing.Size(24,24);
            this.butCapture.LastFileName = "";
            this.butCapture.Location = new System.Drawing.Point(460, 132);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(43, 31);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 43;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_SaveTypeChanged);
            // 
            // MeterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(706, 515);
            this.Controls.Add(this.grpPeriphSetup);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.butResetVMinMax);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "MeterForm";
            this.Text = "MeterForm";
            this.Activated += new System.EventHandler(this.MeterForm_Activated);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MeterForm_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.gridVolts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridPeripherals)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.grpPeriphSetup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container that the designer registers the tooltip with.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butResetVMinMax;
        private C1.Win.C1FlexGrid.C1FlexGrid gridVolts;
        private C1.Win.C1FlexGrid.C1FlexGrid gridCurrent;
        private C1.Win.C1FlexGrid.C1FlexGrid gridPower;
        private C1.Win.C1FlexGrid.C1FlexGrid gridPeripherals;
        private System.Windows.Forms.Panel panel1;
        private NorvoRoFunctions.PictureButton butCapture;
        private System.Windows.Forms.Label labHalted;
        private System.Windows.Forms.GroupBox grpPeriphSetup;
        private System.Windows.Forms.ComboBox cmbMeterPeriphType;
        private System.Windows.Forms.ToolTip toolTip1;
	}
}
