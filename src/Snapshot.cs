/*
 * Shows a chart of captured voltage and current waveforms on a form, alongside per-source and
 * total power readings, with zoom, two draggable rulers and a movable annotation label. The
 * constructor builds the controls, starts one background thread, reads the waveform duration from
 * the registry and wires up a Y-axis range menu that redraws through FillChart. UpdatePowerDisplay
 * can be called from any thread; it moves itself onto the UI thread and fills the labels from the
 * per-source value arrays. Chart mouse presses go first to the label and ruler hit tests, then to
 * the Y-axis menu, then to starting a left-button zoom drag. Label and ruler positions are stored
 * as chart data coordinates and turned back into pixels only for hit tests and clamping.
 */
#define USESHOWTEXT
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.IO;
using System.Drawing;
using C1.C1Zip;
using CodeProject.Dialog;

using NorvoRoFunctions;


namespace AlveLix
{
	/// <summary>
	/// Summary description for Snapshot.
	/// </summary>
	public partial class Snapshot : System.Windows.Forms.Form
	{
		// local data
		int m_WaveformDuration;
		const int CURR_CHANS = 6;                                                // number of current chans we're using

		const float POWER_CURRENT_THRESHOLD = 1.0f;                              // amps cutoff to declare channel existance
		const float CRESTF_RMSVMIN = 90.0f;                                      // vrms, below which crestf is marked NaN
		const float CRESTF_RMSIMIN = 4.0f;                                       // irms, below which crestf is marked NaN

		// we hold different sizes of arrays for the volt and current values, so hold two sets
		static float[][] VoltVals;
		/// <summary>
		/// Per the note above, voltage and current sample sets can differ in length, so each kind
		/// keeps its own array of per-channel arrays.
		/// </summary>
		static float[][] CurrVals;
		static float[] VPtCt;
		static float[] CPtCt;
		const int DEFAULT_VSPC = 256;                                       // this can and will change, from the info header packet
		const int DEFAULT_CSPC = 128;                                       // this can and will change, from the info header packet
		const float RIPPLE_VOLT_LIMT = 5.0f;

		// Registry key names.
		private string KEY_WAVEFORM_DURATION = "WaveformDuration";

		// zoom info
		private float ZoomStart = 0.0f;
		/// <summary>
		/// ZoomStart and ZoomEnd are X values in chart data units. ZoomStart is set from the
		/// pressed pixel in c1Chart1_MouseDown, and every end value starts at its type's maximum,
		/// so the range is open-ended until a zoom sets it.
		/// </summary>
		private float ZoomEnd = float.MaxValue;
		/// <summary>
		/// The start and end indexes are kept separately for voltage and current because their
		/// arrays have different sample counts per cycle, so one X range maps to different indexes
		/// in each.
		/// </summary>
		private int ZoomVStartIdx = 0;
		private int ZoomVEndIdx = int.MaxValue;
		private int ZoomCStartIdx = 0;
		private int ZoomCEndIdx = int.MaxValue;

		protected static BinaryReader m_br;				// connection to ethernet
		protected static Stream m_stream;				// binary reader from ZIP source read shapshot data from

		private InfoTypeEnum m_DisplayType = InfoTypeEnum.NONE;		// initial presentation type
		/// <summary>
		/// Read once at construction. UpdatePowerDisplay compares it with SINGLE to decide whether
		/// to show source 1 alone or sources 1 to 3.
		/// </summary>
		private MainMenu.PowerSourceType m_PowerSource = MainMenu.GetPowerSource();

		// Symmetrical components options.
		private int m_SymmCompMode;                       
		private int m_SymmChans;

		// Annotation label information.
		private bool m_AnnotMoveActive = false;
		private System.Drawing.Point m_AnnotMoveStart;
		/// <summary>
		/// The label anchor is kept in data coordinates, so it stays on the same data point.
		/// DataCoordToCoord turns it into pixels when it is dragged.
		/// </summary>
		private double m_AnnotDatX;
		private double m_AnnotDatY;
		/// <summary>
		/// Pixel position and size of the label as last placed. OnLabel hit-tests against these,
		/// not against the data coordinates.
		/// </summary>
		private int m_AnnotLocX;
		private int m_AnnotLocY;
		private double m_AnnotMoveDatX;
		private double m_AnnotMoveDatY;
		private Size m_AnnotSize;
		/// <summary>
		/// Pixel distance from the click to the label anchor, recorded in Label_Click.
		/// HandleLabelMove subtracts it so the label does not jump to put its anchor under the
		/// cursor.
		/// </summary>
		private int m_AnnotMoveOffX;
		private int m_AnnotMoveOffY;
		private Font m_LabelFont;

		/// <summary>
		/// Pixel position of the right click that added "Start Ruler" to the menu. StartRuler_Click
		/// reads it later, when the menu item is chosen.
		/// </summary>
		private int m_StartLocX;
		private int m_StartLocY;

		// Mouse cursor information.
		private bool m_HandCursor = false;
		private Cursor m_OrigCursor = null;
		public Cursor GrabCursor;

		// Ruler information.
		private string m_RulerVal = "";
		private bool m_DisplayRuler = false;
		private bool m_RulerMode = false;
		/// <summary>
		/// -1 when no ruler is picked; otherwise 0 or 1, the index into m_RulerLocs returned by
		/// OnRuler.
		/// </summary>
		private int m_RulerMoveID = -1;
		private bool m_RulerMoveActive = false;
		/// <summary>
		/// X positions of the two rulers in data units. StartRuler_Click puts both at the same X.
		/// </summary>
		private double[] m_RulerLocs = new double[] {0.0, 0.0};
		private Color m_RulerColor = Color.Red;
		private float m_RulerWidth = 3.0f;
		/// <summary>
		/// Built in the constructor from m_RulerColor and m_RulerWidth, so changing those fields
		/// after construction does not change the pen.
		/// </summary>
		private System.Drawing.Pen m_RulerPen;

		// Form controls.
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkGCurrentInv;
		private System.Windows.Forms.CheckBox chkNCurrentInv;
		private System.Windows.Forms.CheckBox chkL3CurrentInv;
		private System.Windows.Forms.CheckBox chkL2CurrentInv;
		private System.Windows.Forms.CheckBox chkL1CurrentInv;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox chkGCurrent;
		private System.Windows.Forms.CheckBox chkNCurrent;
		private System.Windows.Forms.CheckBox chkL3Current;
		private System.Windows.Forms.CheckBox chkL2Current;
		private System.Windows.Forms.CheckBox chkL1Current;
		private System.Windows.Forms.CheckBox chkChan10;
		private System.Windows.Forms.CheckBox chkChan9;
		private System.Windows.Forms.CheckBox chkChan8;
		private System.Windows.Forms.CheckBox chkChan7;
		private System.Windows.Forms.CheckBox chkChan6;
		private System.Windows.Forms.CheckBox chkChan5;
		private System.Windows.Forms.CheckBox chkChan4;
		private System.Windows.Forms.CheckBox chkChan3;
		private System.Windows.Forms.CheckBox chkChan2;
		private System.Windows.Forms.CheckBox chkChan1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private C1.Win.C1Chart.C1Chart c1Chart1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butZoomForward;
		private System.Windows.Forms.Button butZoomBack;
		private System.Windows.Forms.Button butHarmonics;
		private System.Windows.Forms.Button butResetZoom;
		private System.Windows.Forms.Button butSnapshot;
		private System.Windows.Forms.Button butContinuous;
		private System.Windows.Forms.GroupBox grpSnapshot;
		private System.Windows.Forms.GroupBox grpInfo;
		private System.Windows.Forms.Label txtTotalKVAR;
		private System.Windows.Forms.Label txtTotalKW;
		private System.Windows.Forms.Label txtTotalKVA;
		private System.Windows.Forms.Label labL3;
		private System.Windows.Forms.Label labL2;
		private System.Windows.Forms.Label labL1;
		private System.Windows.Forms.Label txtPF3;
		private System.Windows.Forms.Label txtKVAR3;
		private System.Windows.Forms.Label txtKW3;
		private System.Windows.Forms.Label txtKVA3;
		private System.Windows.Forms.Label txtRMSI3;
		private System.Windows.Forms.Label txtRMSV3;
		private System.Windows.Forms.Label txtPF2;
		private System.Windows.Forms.Label txtKVAR2;
		private System.Windows.Forms.Label txtKW2;
		private System.Windows.Forms.Label txtKVA2;
		private System.Windows.Forms.Label txtRMSI2;
		private System.Windows.Forms.Label txtRMSV2;
		private System.Windows.Forms.Label txtPF1;
		private System.Windows.Forms.Label labPF;
		private System.Windows.Forms.Label txtKVAR1;
		private System.Windows.Forms.Label labKVAR;
		private System.Windows.Forms.Label txtKW1;
		private System.Windows.Forms.Label labKW;
		private System.Windows.Forms.Label txtKVA1;
		private System.Windows.Forms.Label labKVA;
		private System.Windows.Forms.Label txtRMSI1;
		private System.Windows.Forms.Label labRMSI;
		private System.Windows.Forms.Label txtRMSV1;
		private System.Windows.Forms.Label labRMSV;
		private NorvoRoFunctions.PictureButton butCapture;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtFieldNote;
		private System.Windows.Forms.Button butStoreSnapshot;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label labTotalPower;
		private System.Windows.Forms.Label labL3Power;
		private System.Windows.Forms.Label labL2Power;
		private System.Windows.Forms.Label labL1Power;
		private System.Windows.Forms.Label labFieldNote;
		private System.Windows.Forms.Label labDateTime;
		private System.Windows.Forms.CheckBox chkDisplayFN;
		private System.Windows.Forms.Label txtCFI3;
		private System.Windows.Forms.Label txtCFI2;
		private System.Windows.Forms.Label txtCFI1;
		private System.Windows.Forms.Label labCFI;
		private System.Windows.Forms.Label txtCFV3;
		private System.Windows.Forms.Label txtCFV2;
		private System.Windows.Forms.Label txtCFV1;
		private System.Windows.Forms.Label labCFV;
		private System.Windows.Forms.GroupBox grpSymComp;
		private System.Windows.Forms.Label txtIImbalance;
		private System.Windows.Forms.Label txtVImbalance;
		private System.Windows.Forms.Label labIImbalance;
		private System.Windows.Forms.Label labVImbalance;
		private System.Windows.Forms.Label txtI0Angle;
		private System.Windows.Forms.Label txtI0Mag;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label txtI2Angle;
		private System.Windows.Forms.Label txtI1Angle;
		private System.Windows.Forms.Label txtI2Mag;
		private System.Windows.Forms.Label label23;
		private System.Windows.Forms.Label txtI1Mag;
		private System.Windows.Forms.Label label27;
		private System.Windows.Forms.Label txtV0Angle;
		private System.Windows.Forms.Label txtV0Mag;
		private System.Windows.Forms.Label label30;
		private System.Windows.Forms.Label label31;
		private System.Windows.Forms.Label label32;
		private System.Windows.Forms.Label txtV2Angle;
		private System.Windows.Forms.Label txtV1Angle;
		private System.Windows.Forms.Label txtV2Mag;
		private System.Windows.Forms.Label label36;
		private System.Windows.Forms.Label txtV1Mag;
		private System.Windows.Forms.Label label38;
		private System.Windows.Forms.Label txtICAngle;
		private System.Windows.Forms.Label txtICMag;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label txtIBAngle;
		private System.Windows.Forms.Label txtIAAngle;
		private System.Windows.Forms.Label txtIBMag;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label txtIAMag;
		private System.Windows.Forms.Label label20;
		private System.Windows.Forms.Label txtVCAngle;
		private System.Windows.Forms.Label txtVCMag;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label25;
		private System.Windows.Forms.Label label26;
		private System.Windows.Forms.Label txtVBAngle;
		private System.Windows.Forms.Label txtVAAngle;
		private System.Windows.Forms.Label txtVBMag;
		private System.Windows.Forms.Label label48;
		private System.Windows.Forms.Label txtVAMag;
		private System.Windows.Forms.Label label50;
		private System.Windows.Forms.GroupBox grpInfoMode;
		private System.Windows.Forms.Label labPhaseSeq;
		private System.Windows.Forms.ComboBox cmbPhaseSeq;
		private System.Windows.Forms.CheckBox chkZSequence;
		private System.Windows.Forms.Label labSymmChans;
		private System.Windows.Forms.ComboBox cmbSymmChans;
		private System.Windows.Forms.Label txtTotalPF;
		private System.Windows.Forms.TextBox AnnotEdit;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ComboBox cmbDisplayInfo;
		private System.Windows.Forms.CheckBox chkChan11;
		private System.Windows.Forms.GroupBox grpWaveform;
		private System.Windows.Forms.Button butStopWC;
		private System.Windows.Forms.Button butStartWC;
		private System.Windows.Forms.Label labCycles;
		private System.Windows.Forms.TextBox edWCDuration;
		private System.Windows.Forms.Label labDuration;
		private System.Windows.Forms.TextBox edWCStatus;
		private System.Windows.Forms.TextBox txtWCFieldNote;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.GroupBox grpDC;
		private System.Windows.Forms.Label labDCV3;
		private System.Windows.Forms.Label labDCV2;
		private System.Windows.Forms.Label labDCV1;
		private System.Windows.Forms.Label txtL3VRipple;
		private System.Windows.Forms.Label txtL2VRipple;
		private System.Windows.Forms.Label txtL1VRipple;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.Label labDCA1;
		private System.Windows.Forms.Label txtL1ARipple;
		private System.Windows.Forms.Label txtDCARMS;
		private System.Windows.Forms.Label txtL3DCVRMS;
		private System.Windows.Forms.Label txtL2DCVRMS;
		private System.Windows.Forms.Label txtL1DCVRMS;
		private System.Windows.Forms.Label label33;
		private System.Windows.Forms.Label txtDCAAvg;
		private System.Windows.Forms.Label txtL3DCVAvg;
		private System.Windows.Forms.Label txtL2DCVAvg;
		private System.Windows.Forms.Label txtL1DCVAvg;
		private System.Windows.Forms.Label label19;

		// same color as the setup-form
		System.Drawing.Color[] SeriesColorTable = new System.Drawing.Color[] 
		{
			System.Drawing.Color.Red,             // L1 I 
			System.Drawing.Color.Black,           // L1 V
			System.Drawing.Color.Blue,            // L2 I 
			System.Drawing.Color.DarkKhaki,       // L2 V
			System.Drawing.Color.DarkMagenta,     // L3 I
			System.Drawing.Color.DarkOliveGreen,  // L3 V
			System.Drawing.Color.DarkOrange,      // NS I
			System.Drawing.Color.DarkOrchid,       // NS V
			System.Drawing.Color.DarkRed,          // GND I
			System.Drawing.Color.DarkSalmon,       // GND V

			System.Drawing.Color.DarkSeaGreen,      // AUX V1
			System.Drawing.Color.DarkSlateBlue,     // AUX V2
			System.Drawing.Color.DarkTurquoise,     // AUX V3

			System.Drawing.Color.DarkViolet,		// AUX I1
			System.Drawing.Color.DeepPink,          // AUX I2
			System.Drawing.Color.DarkGoldenrod      // AUX I3
		};

		// Chart axis parameters.
		private YAxisRangeMenu.RangeList m_VoltsRangeList = new YAxisRangeMenu.RangeList();
		private YAxisRangeMenu.RangeList m_AmpsRangeList = new YAxisRangeMenu.RangeList();
		/// <summary>
		/// Index 0 is the volts axis and index 1 is the amps axis, matching the SetValues calls in
		/// the constructor.
		/// </summary>
		private YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[2];
		private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();

		/// <summary>
		/// InitializeComponent must run first, because every later step touches controls such as
		/// the combo boxes, edWCDuration and contextMenuStrip1.
		/// </summary>
		public Snapshot()
		{
			InitializeComponent();
			// Only the first instance is stored. ModalMessageBox, being static, marshals through
			// that stored form.
			if (m_this == null)
			{
				m_this = this;
			}

			// init window
			ClearChart();

			cmbPhaseSeq.Text = "ABC";
			cmbSymmChans.Text = "P-G";
			cmbDisplayInfo.Text = "None";

			ResetZoom();

			// start the snapshot thread
			if (m_thread == null)
			{
				// Started only while m_thread is still null, so building another form does not
				// start a second thread.
				m_thread = new System.Threading.Thread(new System.Threading.ThreadStart(SnapshotThread));
				m_thread.Start();
			}

			// Create training cursor for showing different (+/-) data in scope waveform.
			GrabCursor = new Cursor(new MemoryStream(AlveLix.Properties.Resources.grab));
			// Built as a Cursor from the grab resource bytes, read through a MemoryStream.
			m_RulerPen = new System.Drawing.Pen(m_RulerColor);
			m_RulerPen.Width = m_RulerWidth;
			m_LabelFont = new Font("Microsoft Sans Serif", 8.25f);

			// Get our values from the registry.
			GetRegistryVals();

			// Set field values.
			edWCDuration.Text = m_WaveformDuration.ToString();

			// Init for y-axis range changing.
			m_YAxisRangeMenu.Init("Snapshot", contextMenuStrip1, c1Chart1, new YAxisRangeMenu.FillChartFunc(FillChart));
			// The array starts out holding nulls, so every element is created here before
			// SetValues receives it.
			for (int i = 0; i < m_AxisRanges.Length; ++i)
			{
				m_AxisRanges[i] = new YAxisRangeMenu.AxisRange();
			}
			m_VoltsRangeList.regid = "VoltsRangeList";
			// Each list's regid is set before GetRangeList, which takes the list by ref and fills
			// it in.
			m_YAxisRangeMenu.GetRangeList(ref m_VoltsRangeList);
			m_AmpsRangeList.regid = "AmpsRangeList";
			m_YAxisRangeMenu.GetRangeList(ref m_AmpsRangeList);
			m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_VoltsRangeList);
			m_YAxisRangeMenu.SetValues(1, m_AxisRanges[1], m_AmpsRangeList);
		}

		// Registry data transfer functions
		private void GetRegistryVals()
		{
			// First check if key exists, and if not create it.
			if (Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, KEY_WAVEFORM_DURATION, 0) == null)
			{
				// Registry.GetValue returns null when the key itself does not exist, so writing 0
				// here creates the key and the value before the int cast below. Writing an int
				// stores a DWORD, which reads back as a boxed int.
				Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, KEY_WAVEFORM_DURATION, 0);
			}
			// Retrieve values for registry.
			m_WaveformDuration = (int)Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, KEY_WAVEFORM_DURATION, 0);
		}
		/// <summary>
		/// Writes the current duration back as a DWORD under the same key and value name that
		/// GetRegistryVals reads.
		/// </summary>
		private void SaveRegistryVals()
		{
			// Write values to registry.
			Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, KEY_WAVEFORM_DURATION, m_WaveformDuration);
		}

		/// <summary>
		/// Static accessors, so code without a form instance can read the sample-per-cycle counts
		/// shared by all instances.
		/// </summary>
		public static int GetVoltsSamplesPerCycle()
		{
			return m_VoltsSamplesPerCycle;
		}
		public static int GetCurrSamplesPerCycle()
		{
			return m_CurrSamplesPerCycle;
		}

		/// <summary>
		/// Builds a numeric format string with a fixed number of decimals. For example, digs = 2
		/// gives "0.00", and zero or a negative value gives "0" with no decimal point.
		/// </summary>
		private string GetNumFmt(int digs)
		{
			string s = "0";
			if (digs > 0)
			{
				s += ".";
				for (int i = 0; i < digs; ++i)
				{
					s += "0";
				}
			}
			return s;
		}
		/// <summary>
		/// When called off the UI thread, it re-enters itself through a synchronous Invoke and does
		/// nothing further on the calling thread. On the UI thread it blanks every label when there
		/// is no data. Otherwise it shows source 1, shows sources 2 and 3 only when the power
		/// source is not SINGLE, and then computes totals.
		/// </summary>
		public void UpdatePowerDisplay()
		{
			bool OneSource;

			if (grpInfo.InvokeRequired)
			{
				UpdatePowerDisplayCallback d = new UpdatePowerDisplayCallback(UpdatePowerDisplay);
				this.Invoke(d);
			}
			else
			{
				OneSource = (m_PowerSource == MainMenu.PowerSourceType.SINGLE);

				if (!m_havedata)
				{
					// no data, just zero the results

					// power - current-source-1
					txtRMSV1.Text = "";
					txtRMSI1.Text = "";
					txtKVA1.Text = "";
					txtKW1.Text = "";
					txtKVAR1.Text = "";
					txtPF1.Text = "";
					txtCFV1.Text = "";
					txtCFI1.Text = "";

					// power - current-source-2
					txtRMSV2.Text = "";
					txtRMSI2.Text = "";
					txtKVA2.Text = "";
					txtKW2.Text = "";
					txtKVAR2.Text = "";
					txtPF2.Text = "";
					txtCFV2.Text = "";
					txtCFI2.Text = "";

					// power - current-source-3
					txtRMSV3.Text = "";
					txtRMSI3.Text = "";
					txtKVA3.Text = "";
					txtKW3.Text = "";
					txtKVAR3.Text = "";
					txtPF3.Text = "";
					txtCFV3.Text = "";
					txtCFI3.Text = "";

					// totals
					txtTotalKVA.Text = "";
					txtTotalKW.Text = "";
					txtTotalKVAR.Text = "";
					txtTotalPF.Text = "";
				}
				else
				{
					// power - current-source-1
					txtRMSV1.Text = vrmsvals[0].ToString(GetNumFmt(m_RMSVNumDecs));	// volts
					txtRMSI1.Text = crmsvals[0].ToString(GetNumFmt(m_RMSINumDecs));	// current
					txtKVA1.Text = kvavals[0].ToString(SiteAnalyzer.Utils.NumFmt(kvavals[0], 3));
					txtKW1.Text = kwvals[0].ToString(SiteAnalyzer.Utils.NumFmt(kwvals[0], 3));
					txtKVAR1.Text = kvarvals[0].ToString(SiteAnalyzer.Utils.NumFmt(kvarvals[0], 3));
					txtPF1.Text = pfvals[0].ToString(SiteAnalyzer.Utils.NumFmt(pfvals[0], 3));
					txtCFV1.Text = cfvvals[0].ToString(SiteAnalyzer.Utils.NumFmt(cfvvals[0], 2));
					txtCFI1.Text = cfivals[0].ToString(SiteAnalyzer.Utils.NumFmt(cfivals[0], 2));

					// power - current-source-2
					if (OneSource)
					{
						txtRMSV2.Text = "";
						txtRMSI2.Text = "";
						txtKVA2.Text = "";
						txtKW2.Text = "";
						txtKVAR2.Text = "";
						txtPF2.Text = "";
						txtCFV2.Text = "";
						txtCFI2.Text = "";
					}
					else
					{
						txtRMSV2.Text = vrmsvals[1].ToString(GetNumFmt(m_RMSVNumDecs));	// volts
						txtRMSI2.Text = crmsvals[1].ToString(GetNumFmt(m_RMSINumDecs));	// current
						txtKVA2.Text = kvavals[1].ToString(SiteAnalyzer.Utils.NumFmt(kvavals[1], 3));
						txtKW2.Text = kwvals[1].ToString(SiteAnalyzer.Utils.NumFmt(kwvals[1], 3));
						txtKVAR2.Text = kvarvals[1].ToString(SiteAnalyzer.Utils.NumFmt(kvarvals[1], 3));
						txtPF2.Text = pfvals[1].ToString(SiteAnalyzer.Utils.NumFmt(pfvals[1], 3));
						txtCFV2.Text = cfvvals[1].ToString(SiteAnalyzer.Utils.NumFmt(cfvvals[1], 2));
						txtCFI2.Text = cfivals[1].ToString(SiteAnalyzer.Utils.NumFmt(cfivals[1], 2));
					}

					// power - current-source-3
					if (OneSource)
					{
						txtRMSV3.Text = "";
						txtRMSI3.Text = "";
						txtKVA3.Text = "";
						txtKW3.Text = "";
						txtKVAR3.Text = "";
						txtPF3.Text = "";
						txtCFV3.Text = "";
						txtCFI3.Text = "";
					}
					else
					{
						txtRMSV3.Text = vrmsvals[2].ToString(GetNumFmt(m_RMSVNumDecs));	// volts
						txtRMSI3.Text = crmsvals[2].ToString(GetNumFmt(m_RMSINumDecs));	// current
						txtKVA3.Text = kvavals[2].ToString(SiteAnalyzer.Utils.NumFmt(kvavals[2], 3));
						txtKW3.Text = kwvals[2].ToString(SiteAnalyzer.Utils.NumFmt(kwvals[2], 3));
						txtKVAR3.Text = kvarvals[2].ToString(SiteAnalyzer.Utils.NumFmt(kvarvals[2], 3));
						txtPF3.Text = pfvals[2].ToString(SiteAnalyzer.Utils.NumFmt(pfvals[2], 3));
						txtCFV3.Text = cfvvals[2].ToString(SiteAnalyzer.Utils.NumFmt(cfvvals[2], 2));
						txtCFI3.Text = cfivals[2].ToString(SiteAnalyzer.Utils.NumFmt(cfivals[2], 2));
					}

					// totals
					float totalkva = kvavals[0];
					// kW and kvar are summed as absolute values, so readings of opposite sign add
					// up instead of cancelling. kVA is summed as it stands.
					float totalkw = Math.Abs(kwvals[0]);
					float totalkvar = Math.Abs(kvarvals[0]);

					if (!OneSource)
					{
						totalkva += kvavals[1] + kvavals[2];
						totalkw += Math.Abs(kwvals[1]) + Math.Abs(kwvals[2]);
						totalkvar += Math.Abs(kvarvals[1]) + Math.Abs(kvarvals[2]);
					}

					// For example, kW of 10, -5 and 0 gives 15, and kVA of 12, 6 and 1 gives 19,
					// so PF is about 0.789. With zero total kVA this float division gives NaN or
					// infinity rather than throwing.
					float totalpf = totalkw / totalkva;

					txtTotalKVA.Text = totalkva.ToString(SiteAnalyzer.Utils.NumFmt(totalkva, 3));
					txtTotalKW.Text = totalkw.ToString(SiteAnalyzer.Utils.NumFmt(totalkw, 3));
					txtTotalKVAR.Text = totalkvar.ToString(SiteAnalyzer.Utils.NumFmt(totalkvar, 3));
					txtTotalPF.Text = totalpf.ToString(SiteAnalyzer.Utils.NumFmt(totalpf, 3));
				}
			}
		}

		/// <summary>
		/// m_this must already be set by a constructor. InvokeRequired on its label1 decides
		/// whether to marshal the call onto that form's UI thread before showing the box.
		/// </summary>
		private static void ModalMessageBox(string text, string caption)
		{
			if (m_this.label1.InvokeRequired)
			{
				ModalMessageBoxCallback d = new ModalMessageBoxCallback(ModalMessageBox);
				m_this.Invoke(d, new object[] {text, caption});
			}
			else
			{
				MsgBox.Show(text, caption);
			}
		}

		private void Snapshot_Load(object sender, System.EventArgs e)
		{
		}

		private void Snapshot_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// All drawing on paint is delegated to DrawForm.
			DrawForm();
		}

		private void Snapshot_Resize(object sender, System.EventArgs e)
		{
			// repaint it all
			Invalidate(true);
		}

		private void Snapshot_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			// repaint it all
			Invalidate(true);
		}

		private void Snapshot_SizeChanged(object sender, System.EventArgs e)
		{
		}

		private void Snapshot_VisibleChanged(object sender, System.EventArgs e)
		{
		}

		private void DeleteRuler_Click(System.Object sender, System.EventArgs e) 
		{
			// Hides the rulers but keeps m_RulerLocs, so their positions survive until the next
			// StartRuler_Click overwrites them.
			m_DisplayRuler = false;
			c1Chart1.Invalidate();
		}
		private void EndRuler_Click(System.Object sender, System.EventArgs e) 
		{
			// Leaves the rulers on screen but exits ruler mode, so later right clicks offer
			// "Delete Ruler" on a ruler and "Start Ruler" in empty plot area.
			m_RulerMode = false;
			c1Chart1.Invalidate();
		}
		private void AnnotDelete_Click(System.Object sender, System.EventArgs e) 
		{
			m_DisplayRuler = false;
			c1Chart1.Invalidate();
		}
		/// <summary>
		/// A left press starts a drag. It records the press point and the current data anchor, then
		/// the pixel offset between the press and that anchor. A right press only adds "Delete" to
		/// the context menu, which Ruler_MouseDown has just emptied.
		/// </summary>
		private void Label_Click(MouseEventArgs e, int annotid)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_AnnotMoveActive = true;
				m_AnnotMoveStart = new System.Drawing.Point(e.X, e.Y);
				m_AnnotMoveDatX = m_AnnotDatX;
				m_AnnotMoveDatY = m_AnnotDatY;

				int coordX = 0;
				int coordY = 0;
				c1Chart1.ChartGroups[0].DataCoordToCoord(m_AnnotDatX, m_AnnotDatY, ref coordX, ref coordY);
				m_AnnotMoveOffX = e.X - coordX;
				m_AnnotMoveOffY = e.Y - coordY;
			}
			else if (e.Button == MouseButtons.Right)
			{
				this.contextMenuStrip1.Items.Add("Delete", null, new System.EventHandler(AnnotDelete_Click));
			}
		}
		/// <summary>
		/// A left press marks the hit ruler as the one being dragged. A right press adds "End
		/// Ruler" while in ruler mode, otherwise "Delete Ruler".
		/// </summary>
		private void Ruler_Click(MouseEventArgs e, int rulerid)
		{
			if (e.Button == MouseButtons.Left)
			{
				m_RulerMoveActive = true;
				m_RulerMoveID = rulerid;
				c1Chart1.Invalidate();
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (m_RulerMode)
				{
					this.contextMenuStrip1.Items.Add("End Ruler", null, new System.EventHandler(EndRuler_Click));
				}
				else
				{
					this.contextMenuStrip1.Items.Add("Delete Ruler", null, new System.EventHandler(DeleteRuler_Click));
				}
			}
		}
		/// <summary>
		/// Inclusive pixel box test against the single label's last placed position. For example, a
		/// label at (100,50) sized 40x20 is hit for x from 100 to 140 and y from 50 to 70. Returns
		/// 1 on a hit and -1 otherwise.
		/// </summary>
		private int OnLabel(int x, int y)
		{
			int ax = m_AnnotLocX;
			int ay = m_AnnotLocY;
			int awidth = m_AnnotSize.Width;
			int aheight = m_AnnotSize.Height;
			if (x >= ax && x <= (ax+awidth) &&
				y >= ay && y <= (ay+aheight))
			{
				return 1;
			}
			return -1;
		}
		private int OnRuler(int x, int y)
		{
			// Hit tolerance in pixels on each side of a ruler line.
			int rad = 2;

			if (!m_DisplayRuler)
			{
				return -1;
			}
			double xval = 0.0;
			int coordX = 0;
			int coordY = 0;
			// Only the X pixel matters, because rulers are vertical lines. The Y data value passed
			// is simply 0. Ruler 0 is tested first, so it wins where the two overlap. A ruler at
			// pixel 200 is hit for x from 198 to 202.
			c1Chart1.ChartGroups[0].DataCoordToCoord(m_RulerLocs[0], xval, ref coordX, ref coordY);
			if (x >= (coordX-rad) && x <= (coordX+rad))
			{
				return 0;
			}
			c1Chart1.ChartGroups[0].DataCoordToCoord(m_RulerLocs[1], xval, ref coordX, ref coordY);
			if (x >= (coordX-rad) && x <= (coordX+rad))
			{
				return 1;
			}
			return -1;
		}
		/// <summary>
		/// Measures the header in a bold copy of the label font and the body in the regular font.
		/// The height is the header height plus the body height plus 1 + 2 + 3 pixels of spacing,
		/// and the width is 2 plus the wider of the two. For example, a header of 30x13 and a body
		/// of 50x13 give 52x32. szheader and szbody go in as proposed sizes and come back as
		/// measured sizes.
		/// </summary>
		private void GetRulerLabelSize(string strheader, string strbody, ref Size sz, ref Size szheader, ref Size szbody)
		{
			TextFormatFlags flags = TextFormatFlags.TextBoxControl;
			Font fntbold = new Font(m_LabelFont, FontStyle.Bold);
			szheader = TextRenderer.MeasureText(strheader, fntbold, szheader, flags);
			// we must use a fixed number of characters in sizing our displayed number value to get a uniform looking width
			szbody = TextRenderer.MeasureText(strbody, m_LabelFont, szbody, flags);
			int subpixx = 3;
			int sidepix = 2;
			sz.Height = szheader.Height + 1 + szbody.Height + sidepix + subpixx;
			sz.Width = sidepix;
			if (szheader.Width > szbody.Width)
			{
				sz.Width += szheader.Width;
			}
			else
			{
				sz.Width += szbody.Width;
			}
		}

		private void StartRuler_Click(System.Object sender, System.EventArgs e) 
		{
			m_RulerVal = "";
			Size sz = new Size();
			Size szheader = new Size();
			Size szbody = new Size();
			// The size is measured from empty strings, so only padding and the font height are
			// known here. It is used just to offset the label from the ruler.
			GetRulerLabelSize(m_RulerVal, "", ref sz, ref szheader, ref szbody);

			double xval = 0;
			double yval = 0;
			c1Chart1.ChartGroups[0].CoordToDataCoord(m_StartLocX, m_StartLocY, ref xval, ref yval);
			// Both rulers start at the X of the right click that offered this menu item.
			m_RulerLocs[0] = m_RulerLocs[1] = xval;

			// Set up Annotation label.
			c1Chart1.ChartGroups[0].CoordToDataCoord(m_StartLocX+(sz.Width/2), m_StartLocY, ref xval, ref yval);
			m_AnnotDatX = xval;
			m_AnnotDatY = yval;

			m_RulerMode = true;
			m_DisplayRuler = true;
			// Ruler 1 is preselected as the one to move.
			m_RulerMoveID = 1;
			
			c1Chart1.Invalidate();
		}

		// mouse down in Chart area?
		private bool InChartArea(C1.Win.C1Chart.C1Chart ch, int x, int y)
		{
			// Inclusive test of a pixel against the plot area's bounds, in the chart's own pixel
			// coordinates.
			bool inmode = false;
			int locxlo = ch.ChartArea.PlotArea.Location.X;
			int locxhi = locxlo + ch.ChartArea.PlotArea.Size.Width;
			int locylo = ch.ChartArea.PlotArea.Location.Y;
			int locyhi = locylo + ch.ChartArea.PlotArea.Size.Height;
			if ((x >= locxlo && x <= locxhi) &&
				(y >= locylo && y <= locyhi))
			{
				inmode = true;
			}
			return inmode;
		}

		private bool Ruler_MouseDown(MouseEventArgs e) 
		{
			// Returns true when the press was handled here, which stops c1Chart1_MouseDown from
			// trying the Y-axis menu or starting a zoom. The label is tested before the rulers, so
			// a label lying over a ruler takes the click.
			bool res = false;
			// The shared context menu is rebuilt on every press, because its items depend on what
			// was clicked: label, ruler, or empty plot area. The Y-range menu's items are disposed too:
			// a text box only removed from the menu is still painted.
			while (this.contextMenuStrip1.Items.Count > 0)
				this.contextMenuStrip1.Items[0].Dispose();
			// The menu look is set again on every press, after its items have been disposed.
			this.contextMenuStrip1.AutoSize = true;
			this.contextMenuStrip1.ShowImageMargin = false;
			this.contextMenuStrip1.ShowCheckMargin = false;
			Color clr = new Color();
			clr = Color.FromArgb(240, 240, 240);
			this.contextMenuStrip1.BackColor = clr;

			int ret = OnLabel(e.X, e.Y);
			int retr = OnRuler(e.X, e.Y);
			if (ret >= 0)
			{
				Label_Click(e, ret);
				res = true;
			}
			else if (retr >= 0)
			{
				Ruler_Click(e, retr);
				res = true;
			}
			else if (e.Button == MouseButtons.Right &&
				InChartArea(c1Chart1, e.X, e.Y) && 
				c1Chart1.ChartGroups[0].ChartData.SeriesList.Count > 0) 
			{
				if (m_RulerMode)
				{
					this.contextMenuStrip1.Items.Add("End Ruler", null, new System.EventHandler(EndRuler_Click));
				}
				else
				{
					this.contextMenuStrip1.Items.Add("Start Ruler", null, new System.EventHandler(StartRuler_Click));
					// Saved for StartRuler_Click, which runs later when the menu item is chosen
					// and has no mouse position of its own.
					m_StartLocX = e.X;
					m_StartLocY = e.Y;
				}

				// Only a right press inside the plot area with at least one series reaches this
				// point, so empty charts never offer a ruler.
				res = true;
			}
			return res;
		}

		private void c1Chart1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Handlers are tried in order, and each empty branch means the press was consumed or
			// ignored. Only an unhandled left press on a chart with data starts a zoom.
			if (Ruler_MouseDown(e))
			{
				// do nothing
			}
			else if ((e.Button == MouseButtons.Right) &&
				m_YAxisRangeMenu.MouseDown(sender, e))
			{
				// do nothing
			}
			else if (e.Button != System.Windows.Forms.MouseButtons.Left)
			{
				// do nothing
			}
			else if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
			{
				// do nothing
			}
			else
			{
				int locxlo = c1Chart1.ChartArea.PlotArea.Location.X;
				int locxhi = locxlo + c1Chart1.ChartArea.PlotArea.Size.Width;
				double xval = 0;
				double yval = 0;

				int editX = e.X;
				// The press is clamped into the plot area first. For example, with the plot from x
				// 60 to 560, a press at 30 becomes 60, so ZoomStart never falls outside the
				// visible data.
				if (editX < locxlo)
				{
					editX = locxlo;
				}
				else if (editX > locxhi)
				{
					editX = locxhi;
				}

				// Only the X data value is needed. The pixel Y of 0 is arbitrary.
				c1Chart1.ChartGroups[0].CoordToDataCoord(editX,0,ref xval,ref yval);
				ZoomStart = (float)xval;
				m_ZoomActive = true;
				// The start and end pixels begin equal, so the zoom selection starts with zero
				// width until the mouse moves.
				m_ZoomStartX = m_ZoomEndX = editX;
			}
		}
		/// <summary>
		/// Subtracts the grab offset so the anchor follows the cursor, then clamps the anchor in
		/// pixels to keep the label inside the plot area. For example, with the plot at x 50, 400
		/// wide, and a label 60 wide, minx is 80 and maxx is 80 + 400 - 60 - 1 = 419.
		/// </summary>
		private void HandleLabelMove(MouseEventArgs e)
		{
			double xval = 0.0;
			double yval = 0.0;
			int mX = e.X - m_AnnotMoveOffX;
			int mY = e.Y - m_AnnotMoveOffY;
			c1Chart1.ChartGroups[0].CoordToDataCoord(mX, mY, ref xval, ref yval);

			int alabwidth = m_AnnotSize.Width;
			int minx = c1Chart1.ChartArea.PlotArea.Location.X + (alabwidth/2);
			int maxx = minx + c1Chart1.ChartArea.PlotArea.Size.Width - alabwidth - 1;
			int alabheight = m_AnnotSize.Height;
			int miny = c1Chart1.ChartArea.PlotArea.Location.Y + (alabheight/2);
			int maxy = miny + c1Chart1.ChartArea.PlotArea.Size.Height - alabheight;

			int coordX = 0;
			int coordY = 0;
			c1Chart1.ChartGroups[0].DataCoordToCoord(xval, yval, ref coordX, ref coordY);
			if (coordX < minx)
			{
				coordX = minx;
			}
			else if (coordX > maxx)
			{
				coordX = maxx;
			}
			if (coordY < miny)
			{
				coordY = miny;
			}
			else if (coordY > maxy)
			{
				coordY = maxy;
			}
			// Clamping is done in pixels but the result is stored in data units. Both the drag
			// copy and the live anchor get the same value before the chart redraws.
			c1Chart1.ChartGroups[0].CoordToDataCoord(coordX, coordY, ref xval, ref yval);
			m_AnnotMoveDatX = xval;
			m_AnnotMoveDatY = yval;
			m_AnnotDatX = m_AnnotMoveDatX;
			m_AnnotDatY = m_AnnotMoveDatY;
			c1Chart1.Invalidate();
		}
	}
}
