/*
 * Plots timed readings from peripheral devices in a chart, one content category at a time:
 * temperature/humidity, dust, air pressure, DC volts, DC current or DC kilowatts. AddChartData
 * takes each batch of readings, moves itself onto the UI thread if needed, appends raw values to
 * per-channel lists and the (possibly scaled) values to the chart series, and widens running
 * low/high fields. FillChart rebuilds the displayed series, axis assignment, axis ranges, labels
 * and heading for the category chosen in cmbContent. Zoom windows live in a history list with a
 * current index that the buttons, date pickers and mouse drags move through. The low/high fields,
 * the zoom bounds and m_DataStart are shared by the range, header and label methods. Connect
 * resets state before a session and Disconnect drops the collected data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Chart;
using NorvoRoFunctions;

namespace AlveLix
{
    public partial class PeriphsChart : Form
    {
        /// <summary>
        /// Combo box texts, indexed by PERIPH_DATA_TYPE value. GetPeriphDataType(string) returns
        /// the first matching index, so "T/H" yields TH (index 1) even though HTEMP at index 5
        /// carries the same text; HTEMP items therefore show under the TH content.
        /// </summary>
        public static string[] m_PerTypeLabels = { "None", "T/H", "Dust", "AirP", "DCV", "T/H", "DCI", "DC Watts", "dcwSetup" };
        /// <summary>
        /// Indexed by the integer value of a PeriphType and giving the chart category. There are 11
        /// entries, matching the bound check in GetPeriphDataType(PeriphType), and several indices
        /// share one category (two give DCV and two give DCW).
        /// </summary>
        public static PERIPH_DATA_TYPE[] XLatePeriphType = { PERIPH_DATA_TYPE.NONE, PERIPH_DATA_TYPE.NONE,
                                                             PERIPH_DATA_TYPE.TH, PERIPH_DATA_TYPE.DU, PERIPH_DATA_TYPE.AP,
                                                             PERIPH_DATA_TYPE.DCV, PERIPH_DATA_TYPE.HTEMP, PERIPH_DATA_TYPE.DCI,
                                                             PERIPH_DATA_TYPE.DCV, PERIPH_DATA_TYPE.DCW, PERIPH_DATA_TYPE.DCW };
       
        /// <summary>
        /// The values index m_PerTypeLabels and m_LegendVisible, whose length of 8 equals the
        /// number of values. HTEMP items are drawn in the TH view, and DCW items feed the DCV, DCI
        /// and DCW views.
        /// </summary>
        public enum PERIPH_DATA_TYPE { NONE, TH, DU, AP, DCV, HTEMP, DCI, DCW };
        
        /// <summary>
        /// Sixteen line colors. FillChart hands them out in display order through m_ColorIdx modulo
        /// the length, so the 17th visible series gets Red again.
        /// </summary>
        Color[] SeriesColorTable = new Color[]{ Color.Red, Color.Black, Color.Blue, Color.DarkKhaki,
                                             Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, 
                                             Color.DarkOrchid, Color.DarkRed, Color.DarkSalmon, 
                                             Color.DarkSeaGreen, Color.DarkSlateBlue, Color.DarkTurquoise, 
                                             Color.GreenYellow, Color.DeepPink, Color.DarkGoldenrod};

        /// <summary>
        /// One entry of the zoom history. A start of DateTime.MinValue or an end of
        /// DateTime.MaxValue means that side is unbounded.
        /// </summary>
        private class ZoomLoc
        {
            public DateTime start;
            public DateTime end;
        }

        /// <summary>
        /// One device in m_ChartData, keyed by pidstr. dispvals, chartdataseries, datetime and vals
        /// are parallel arrays sized by channel count: 2 for TH, 7 for DCW and 1 otherwise.
        /// datetime/vals keep the raw readings, while chartdataseries holds what is plotted, with
        /// current channels multiplied by imult.
        /// </summary>
        public class PeriphItem
        {
            /// <summary>
            /// butChannels_Click reads pidstr as a numeric id with an optional "-n" channel suffix,
            /// and treats ids containing "-bat" separately. A non-empty note is inserted into
            /// series labels.
            /// </summary>
            public string               pidstr, note;
            public PERIPH_DATA_TYPE     perdatatype;
            public string               label;
            /// <summary>
            /// Per-channel show flags, all true when the item is created. m_ChartData, and with it
            /// these flags, is handed to PeriphChansDialog by butChannels_Click.
            /// </summary>
            public bool[]               dispvals;
            /// <summary>
            /// butChannels_Click uses notechanged to pick which notes to write back, then clears
            /// it. gapflag is set when a batch arrives while not sampling, so only one gap marker
            /// per channel is added per pause.
            /// </summary>
            public bool                 notechanged, gapflag;
            /// <summary>
            /// Both start at 1. imult multiplies the DCI channel and DCW channels 3, 4 and 6 when
            /// they are copied into chart series.
            /// </summary>
            public float                vmult, imult;
            public ChartDataSeries[]    chartdataseries;
            /// <summary>
            /// Raw history per channel. CopyChartDataSeries rebuilds the series from these lists
            /// and CheckDataSeriesSize trims them, so datetime[i] and vals[i] must stay the same
            /// length.
            /// </summary>
            public List<DateTime>[]     datetime;
            public List<float>[]        vals;
        }

        /// <summary>
        /// Suffixes for the seven DCW channels by index. Indices 0-2 are voltages, 3-5 currents and
        /// 6 kilowatts; FillChart, UpdateDispFlags and the low/high scans rely on that split.
        /// </summary>
        static public string[] m_DCWChanLabels = new string[] { "VDC", "VAC", "VRip", "IDC", "IAC", "IRip", "kWatt" };
        /// <summary>
        /// MinValue here and MaxValue in m_ZoomEnd mean no zoom bound. The range test in
        /// GetLoHiVals then admits every point.
        /// </summary>
        private DateTime m_ZoomStart = DateTime.MinValue;
        /// <summary>
        /// Data time under the mouse when a drag zoom begins, read again on mouse up.
        /// </summary>
        private DateTime m_DragZoomStart = DateTime.MinValue;
        private DateTime m_ZoomEnd = DateTime.MaxValue;
        /// <summary>
        /// Earliest first timestamp among the displayed series, or MaxValue when none has points.
        /// SetXRange uses it as the X minimum while no zoom start is set.
        /// </summary>
        private DateTime m_DataStart = DateTime.MaxValue;
        /// <summary>
        /// Zoom history navigated by ZoomIdx. Entry 0 is the full range after Connect or Reset, and
        /// a new zoom discards every entry after the current one.
        /// </summary>
        private List<ZoomLoc> ZoomList = new List<ZoomLoc>();
        /// <summary>
        /// True from a left press inside the plot until mouse up. While it is set,
        /// c1Chart1_PaintPlotArea draws the drag rectangle.
        /// </summary>
        private bool m_ZoomActive = false;
        /// <summary>
        /// Pixel x positions of the drag, clamped to the plot area.
        /// </summary>
        private int m_ZoomStartX;
        private int m_ZoomEndX;
        /// <summary>
        /// One annotation set per category, all sharing the chart, the edit box and the context
        /// menu. GetActiveAnnotations picks the set for m_PeriphDataType; categories without their
        /// own set use the TH set.
        /// </summary>
        SiteAnalyzer.Annotations m_c1ChartAnnotTH;
        SiteAnalyzer.Annotations m_c1ChartAnnotDCW;
        SiteAnalyzer.Annotations m_c1ChartAnnotDCV;
        SiteAnalyzer.Annotations m_c1ChartAnnotDCI;
        SiteAnalyzer.Annotations m_c1ChartAnnotDU;
        SiteAnalyzer.Annotations m_c1ChartAnnotAP;
        private int ZoomIdx;
        /// <summary>
        /// Y-axis range context menu. The constructor registers FillChart with it, so a range
        /// change rebuilds the chart.
        /// </summary>
        private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();
        /// <summary>
        /// Range settings per category. m_DCRange and m_DCIRange hold three slots, [0] DC, [1] AC
        /// and [2] ripple, as FillChart selects them; the constructor fills their slots because
        /// array elements start null.
        /// </summary>
        private YAxisRangeMenu.AxisRange m_THRange = new YAxisRangeMenu.AxisRange();
        private YAxisRangeMenu.AxisRange m_DURange = new YAxisRangeMenu.AxisRange();
        private YAxisRangeMenu.AxisRange m_APRange = new YAxisRangeMenu.AxisRange();
        private YAxisRangeMenu.AxisRange[] m_DCRange = new YAxisRangeMenu.AxisRange[3];
        private YAxisRangeMenu.AxisRange m_HTRange = new YAxisRangeMenu.AxisRange();
        private YAxisRangeMenu.AxisRange[] m_DCIRange = new YAxisRangeMenu.AxisRange[3];
        private YAxisRangeMenu.AxisRange m_DCWattRange = new YAxisRangeMenu.AxisRange();

        /// <summary>
        /// Stored range choices per quantity. Each list gets its regid in the constructor before
        /// GetRangeList fills it.
        /// </summary>
        private YAxisRangeMenu.RangeList    m_THRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DURangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_APRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DCVRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DCVRipRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_HTRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DCIRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DCIRipRangeList = new YAxisRangeMenu.RangeList();
        private YAxisRangeMenu.RangeList    m_DCWattRangeList = new YAxisRangeMenu.RangeList();

        /// <summary>
        /// Colored value bands per category, loaded by UpdateColorRegionLists and drawn by
        /// c1Chart1_PaintPlotArea. There is no DCW list, so the DCW view draws no bands.
        /// </summary>
        private List<ColorRegion> m_THRegionList = new List<ColorRegion>();
        private List<ColorRegion> m_DCVRegionList = new List<ColorRegion>();
        private List<ColorRegion> m_DCIRegionList = new List<ColorRegion>();
        private List<ColorRegion> m_DURegionList = new List<ColorRegion>();
        private List<ColorRegion> m_APRegionList = new List<ColorRegion>();

        /// <summary>
        /// Y and Y2 settings copied from the range menu in FillChart. A min or max string is either
        /// a plain number or a percentage such as "10%", applied relative to the data by
        /// SetYRange/SetY2Range.
        /// </summary>
        bool m_YAxisAuto = true;
        string m_YAxisMin = "";
        string m_YAxisMax = "";
        bool m_Y2AxisAuto = true;
        string m_Y2AxisMin = "";
        string m_Y2AxisMax = "";

        /// <summary>
        /// Running low/high per measured quantity. A Lo field still at MaxValue means no value was
        /// seen; GetChartMinMax, UpdateHeader and SetYRange test for that.
        /// </summary>
        float    m_TempLoVal = Single.MaxValue,
                 m_TempHiVal = Single.MinValue,
                 m_HumLoVal = Single.MaxValue,
                 m_HumHiVal = Single.MinValue,
                 m_DCVLoVal = Single.MaxValue,
                 m_DCVHiVal = Single.MinValue,
                 m_DCVRMSLoVal = Single.MaxValue,
                 m_DCVRMSHiVal = Single.MinValue,
                 m_DCVRipLoVal = Single.MaxValue,
                 m_DCVRipHiVal = Single.MinValue,
                 m_DCILoVal = Single.MaxValue,
                 m_DCIHiVal = Single.MinValue,
                 m_DCIRMSLoVal = Single.MaxValue,
                 m_DCIRMSHiVal = Single.MinValue,
                 m_DCIRipLoVal = Single.MaxValue,
                 m_DCIRipHiVal = Single.MinValue,
                 m_DCWattLoVal = Single.MaxValue,
                 m_DCWattHiVal = Single.MinValue,
                 m_DustLoVal = Single.MaxValue,
                 m_DustHiVal = Single.MinValue,
                 m_AirPLoVal = Single.MaxValue,
                 m_AirPHiVal = Single.MinValue;
        /// <summary>
        /// The three info labels, filled from the top by UpdateHeader.
        /// </summary>
        Label[] m_HeaderLines = new Label[3];

        /// <summary>
        /// All devices seen since the last Disconnect. m_PeriphOrder holds indices into this list.
        /// </summary>
        List<PeriphItem> m_ChartData = new List<PeriphItem>();
        /// <summary>
        /// Current content category. The combo box changes it and everything drawn depends on it.
        /// </summary>
        PERIPH_DATA_TYPE m_PeriphDataType = PERIPH_DATA_TYPE.TH;
        /// <summary>
        /// Set by UpdateDispFlags. They decide whether a DC series goes on Y or Y2, and which axis
        /// titles and low/high fields apply.
        /// </summary>
        bool m_DispDCV = false, m_DispDCVRMS = false, m_DispDCVRip = false;
        bool m_DispDCI = false, m_DispDCIRMS = false, m_DispDCIRip = false;
        /// <summary>
        /// m_YRangeErrShown limits the "Invalid Number" box to one per FillChart, for Y and Y2
        /// together.
        /// </summary>
        bool m_YRangeInvalid = false, m_Y2RangeInvalid = false, m_YRangeErrShown = false;
        /// <summary>
        /// Next color slot, reset to 0 at the start of each FillChart.
        /// </summary>
        int m_ColorIdx = 0;
        /// <summary>
        /// Passed to PeriphChansDialog and compared with its result.
        /// </summary>
        int m_TempMode = 0;
        /// <summary>
        /// When set, the next sampled batch empties cmbContent before the category labels are added
        /// again.
        /// </summary>
        bool m_ClearContentCombo = false;
        /// <summary>
        /// False until InitChart has run, which happens once a series passes two points. While
        /// false, AddChartData skips trimming and range updates; Disconnect resets it.
        /// </summary>
        bool m_InitComplete = false;
        /// <summary>
        /// Legend on/off per category, indexed by PERIPH_DATA_TYPE and swapped in and out when the
        /// category changes.
        /// </summary>
        bool[] m_LegendVisible = new bool[8];

        /// <summary>
        /// Static device indices into m_ChartData, sorted by FillChart using PeriphChansDialog's
        /// sort settings. Each entry must be a valid index, because the comparer indexes
        /// m_ChartData with it.
        /// </summary>
        static private List<int> m_PeriphOrder = new List<int>();

        /// <summary>
        /// The order matters: controls must exist before the chart is set up and before annotations
        /// and the range menu bind to c1Chart1, AnnotEdit and contextMenuStrip1.
        /// </summary>
        public PeriphsChart()
        {
            InitializeComponent();
            InitChartData();
            // Every annotation set gets the same chart, edit box and menu. Only the active set
            // receives the forwarded mouse, paint and edit events.
            m_c1ChartAnnotTH = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotTH.SetVertUnit("");
            m_c1ChartAnnotDCW = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotDCW.SetVertUnit("");
            m_c1ChartAnnotDCV = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotDCV.SetVertUnit("");
            m_c1ChartAnnotDCI = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotDCI.SetVertUnit("");
            m_c1ChartAnnotDU = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotDU.SetVertUnit("");
            m_c1ChartAnnotAP = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1ChartAnnotAP.SetVertUnit("");
            // FillChart is registered as the callback, so choosing a range from the menu rebuilds
            // the chart with the new limits.
            m_YAxisRangeMenu.Init("Periphs", contextMenuStrip1, c1Chart1, FillChart);
            // Fills the null slots of both three-element arrays; FillChart passes these entries to
            // SetValues.
            for (int i = 0; i < m_DCRange.Length; i++)
            {
                m_DCRange[i] = new YAxisRangeMenu.AxisRange();
            }
            for (int i = 0; i < m_DCIRange.Length; i++)
            {
                m_DCIRange[i] = new YAxisRangeMenu.AxisRange();
            }
            // Each list is tagged with its regid before it is passed to GetRangeList.
            m_THRangeList.regid = "THRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_THRangeList);
            m_DURangeList.regid = "DURangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DURangeList);
            m_APRangeList.regid = "APRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_APRangeList);
            m_DCVRangeList.regid = "DCRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DCVRangeList);
            m_DCVRipRangeList.regid = "DCRipRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DCVRipRangeList);
            m_HTRangeList.regid = "HTRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_HTRangeList);
            m_DCIRangeList.regid = "DARangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DCIRangeList);
            m_DCIRipRangeList.regid = "DARipRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DCIRipRangeList);
            m_DCWattRangeList.regid = "DCWattRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_DCWattRangeList);

            // Lets UpdateHeader address the info labels by line number.
            m_HeaderLines[0] = labInfoLine1;
            m_HeaderLines[1] = labInfoLine2;
            m_HeaderLines[2] = labInfoLine3;
        }

        /// <summary>
        /// Makes the region manager reload its stored regions, then empties and refills each
        /// category's band list from it. Called from Connect, so a new session picks up edits saved
        /// since the last one.
        /// </summary>
        void UpdateColorRegionLists()
        {
            MainForm.Get().m_RegionManager.LoadFromRegistry();
            m_THRegionList.Clear();
            m_DCVRegionList.Clear();
            m_DCIRegionList.Clear();
            m_DURegionList.Clear();
            m_APRegionList.Clear();
            MainForm.Get().m_RegionManager.GetList(RegionsDialog.ChartID.Peripherals_TempHum, ref m_THRegionList);
            MainForm.Get().m_RegionManager.GetList(RegionsDialog.ChartID.Peripherals_DCV, ref m_DCVRegionList);
            MainForm.Get().m_RegionManager.GetList(RegionsDialog.ChartID.Peripherals_DCI, ref m_DCIRegionList);
            MainForm.Get().m_RegionManager.GetList(RegionsDialog.ChartID.Peripherals_Dust, ref m_DURegionList);
            MainForm.Get().m_RegionManager.GetList(RegionsDialog.ChartID.Peripherals_AirP, ref m_APRegionList);
        }

        /// <summary>
        /// Sets the X axis to show dates in a fixed "MM/dd HH:mm:ss" form with automatic major
        /// ticks and no minor unit, and places the legend below the plot. Min and max start
        /// automatic until SetXRange sets them.
        /// </summary>
        void InitChartData()
        {
            c1Chart1.Legend.Visible = true;
            c1Chart1.Legend.Compass = CompassEnum.South;
            c1Chart1.ChartArea.AxisX.AnnoFormat = FormatEnum.DateManual;
            c1Chart1.ChartArea.AxisX.AnnoFormatString = "MM/dd HH:mm:ss";
            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0;
            c1Chart1.ChartArea.AxisX.AutoMin = true;
            c1Chart1.ChartArea.AxisX.AutoMax = true;
        }

        /// <summary>
        /// Lets InitChart re-invoke itself on the UI thread.
        /// </summary>
        delegate void InitChartCallback();

        /// <summary>
        /// If called off the UI thread, re-runs itself there through a blocking Invoke. label1
        /// stands in for the form, since all controls share one thread. An ObjectDisposedException
        /// from a closed form is written to the console and ignored. On the UI thread it builds the
        /// chart, repaints, and sets m_InitComplete, which turns on range updates in AddChartData.
        /// </summary>
        void InitChart()
        {
            if (label1.InvokeRequired)
            {
                InitChartCallback d = new InitChartCallback(InitChart);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (ObjectDisposedException e)
                {
                    Console.WriteLine(e);  //Ignore error
                }
            }
            else
            {
                FillChart();
                this.Invalidate(true);
                m_InitComplete = true;
            }
        }

        /// <summary>
        /// Maps the current category to its annotation set. TH, and any category without its own
        /// set, falls through to the TH set.
        /// </summary>
        SiteAnalyzer.Annotations GetActiveAnnotations()
        {
            if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
            {
                return m_c1ChartAnnotDCW;
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
            {
                return m_c1ChartAnnotDCV;
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
            {
                return m_c1ChartAnnotDCI;
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
            {
                return m_c1ChartAnnotDU;
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
            {
                return m_c1ChartAnnotAP;
            }
            return m_c1ChartAnnotTH;
        }

        /// <summary>
        /// Registry.GetValue returns null when the key itself is missing and the default 0 when
        /// only the value is missing. The cast expects an integer value, and the value is read a
        /// second time for the return.
        /// </summary>
        int GetTempMode()
        {
            if (Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, "TempMode", 0) == null)
            {
                return 0;
            }
            return (int)Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, "TempMode", 0);
        }

        /// <summary>
        /// Stores the temperature mode chosen in PeriphChansDialog as an integer under
        /// MainForm.ProgKey.
        /// </summary>
        void SaveTempMode(int mode)
        {
            Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, "TempMode", mode);
        }

        /// <summary>
        /// Lets cmbContentAdd re-invoke itself on the UI thread.
        /// </summary>
        delegate void cmbContentAddCallback(string str);

        /// <summary>
        /// Adds a category label to cmbContent, moving onto the UI thread through a blocking Invoke
        /// when needed.
        /// </summary>
        void cmbContentAdd(string str)
        {
            if (cmbContent.InvokeRequired)
            {
                cmbContentAddCallback d = new cmbContentAddCallback(cmbContentAdd);
                this.Invoke(d, new object[] { str });
            }
            else
            {
                cmbContent.Items.Add(str);
            }
        }

        /// <summary>
        /// Lets cmbContentSet re-invoke itself on the UI thread.
        /// </summary>
        delegate void cmbContentSetCallback(string str);

        /// <summary>
        /// Selects a category by text, on the UI thread. Setting Text on a drop-down list selects
        /// the matching item, which raises SelectedIndexChanged and so switches the view and runs
        /// FillChart.
        /// </summary>
        public void cmbContentSet(string str)
        {
            if (cmbContent.InvokeRequired)
            {
                cmbContentSetCallback d = new cmbContentSetCallback(cmbContentSet);
                this.Invoke(d, new object[] { str });
            }
            else
            {
                cmbContent.Text = str;
            }
        }
        /// <summary>
        /// Prepares for a new session: empties every annotation set, resets zoom to a single
        /// full-range entry, empties the content combo, reloads band lists and turns the legend on
        /// for all categories. It has no failing path and returns true.
        /// </summary>
        public bool Connect()
        {
            m_c1ChartAnnotTH.m_AnnotList.Clear();
            m_c1ChartAnnotDCW.m_AnnotList.Clear();
            m_c1ChartAnnotDCV.m_AnnotList.Clear();
            m_c1ChartAnnotDCI.m_AnnotList.Clear();
            m_c1ChartAnnotDU.m_AnnotList.Clear();
            m_c1ChartAnnotAP.m_AnnotList.Clear();
            // Index 0 with both bounds open overwrites the first history entry and drops the rest.
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            cmbContent.Items.Clear();
            UpdateColorRegionLists();
            // Raises CheckedChanged only if the box was off. The loop below then marks every
            // category's legend visible.
            chkLegend.Checked = true;
            for (int i = 0; i < m_LegendVisible.Length; i++)
            {
                m_LegendVisible[i] = true;
            }
            return true;
        }
        /// <summary>
        /// Empties the Y series list and replaces m_ChartData with a new list. Clearing
        /// m_InitComplete makes the next session run InitChart again once a series passes two
        /// points.
        /// </summary>
        public void Disconnect()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            m_ChartData = new List<PeriphItem>();
            m_InitComplete = false;
        }

        /// <summary>
        /// Lays out the form by hand on every paint. The panel takes the client area minus the
        /// right-hand column and the zoom box, with floors of the column height and 600 px width.
        /// With the designer sizes (client 765x536, grpSetup 117 wide, grpZoomSettings 68 high): hh
        /// = 536 - 92 = 444, ww = 765 - 117 - 36 = 612, and the floor hhmin = 99 + 8 + 23 + 8 + 31
        /// = 169.
        /// </summary>
        void DrawForm()
        {
            Rectangle lr = this.DisplayRectangle;
            Rectangle lr2 = this.ClientRectangle;

            int hh = lr2.Height - (grpZoomSettings.Height + 24);
            int ww = lr2.Width - grpSetup.Width - 36;
            int hhmin = grpSetup.Height + 8 + butResetZoom.Height + 8 + butCapture.Height;
            if (hh < hhmin)
            {
                hh = hhmin;
            }
            if (ww < 600)
            {
                ww = 600;
            }
            // DisplayRectangle shifts with the AutoScroll position, so the panel moves with
            // scrolling.
            panel1.Location = new Point(lr.X + 12, lr.Top + 8);
            panel1.Size = new Size(ww, hh);

            // Centers the heading and the date line across the panel width.
            labFormHeading.Location = new Point((panel1.Width - labFormHeading.Width) / 2, 8);
            labDate.Location = new Point((panel1.Width - labDate.Width) / 2, labFormHeading.Location.Y + labFormHeading.Height + 8);

            // The chart fills the panel below the date line, 2 px smaller for the panel border.
            c1Chart1.Location = new Point(0, labDate.Location.Y + labDate.Height + 8);
            c1Chart1.Size = new Size(panel1.Width - 2, panel1.Height - c1Chart1.Location.Y - 2);
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new Point(0, 0);
            // With the legend on, the plot area gives up the legend height plus 8 px and the
            // legend is moved directly below it. With the legend off only the 8 px margin is
            // taken.
            if (chkLegend.Checked)
            {
                c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);
                c1Chart1.Legend.Location = new Point(c1Chart1.Legend.Location.X, c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);
            }
            else
            {
                c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - 8);
            }

            // Tick spacing is recomputed after every resize, for both Y axes and the time axis.
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY2);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            // Right-hand column: grpSetup beside the panel, then the back/reset/forward buttons in
            // one row, the capture button centered under Reset, and the legend box below it.
            grpSetup.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);
            butChannels.Enabled = true;

            butZoomBack.Location = new Point(grpSetup.Location.X, grpSetup.Location.Y + grpSetup.Height + 8);
            butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
            butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);

            butCapture.Location = new Point(butResetZoom.Location.X + (butResetZoom.Width - butCapture.Width) / 2,
                                            butZoomBack.Location.Y + butZoomBack.Height + 8);
            chkLegend.Location = new Point(butZoomBack.Location.X, butCapture.Location.Y + butCapture.Height + 8);

            // Centers the zoom box under the panel.
            int w = grpZoomSettings.Width;
            grpZoomSettings.Location = new Point(panel1.Location.X + (panel1.Width - w) / 2, panel1.Location.Y + panel1.Height + 8);
        }

        /// <summary>
        /// Picks the low/high fields for one axis (chidx 0 = Y, 1 = Y2), following the same axis
        /// assignment that FillChart makes for the current category and display flags. When no case
        /// applies, such as DU with chidx 1, min and max are left as passed in, so the caller's
        /// sentinel check returns early.
        /// </summary>
        void GetChartMinMax(int chidx, ref float min, ref float max)
        {
            if (chidx == 0)
            {
                // Temperature and humidity share the Y axis, so both spans are merged: temperature
                // 20..25 with humidity 40..60 gives 20..60.
                if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                {
                    if (m_TempLoVal < m_HumLoVal)
                    {
                        min = m_TempLoVal;
                    }
                    else
                    {
                        min = m_HumLoVal;
                    }
                    if (m_TempHiVal > m_HumHiVal)
                    {
                        max = m_TempHiVal;
                    }
                    else
                    {
                        max = m_HumHiVal;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
                {
                    min = m_DustLoVal;
                    max = m_DustHiVal;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
                {
                    min = m_AirPLoVal;
                    max = m_AirPHiVal;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                {
                    // DC volts take Y. AC joins them on Y only when ripple is also shown, because
                    // ripple then occupies Y2.
                    if (m_DispDCV)
                    {
                        min = m_DCVLoVal;
                        max = m_DCVHiVal;
                        if (m_DispDCVRMS && m_DispDCVRip)
                        {
                            if (m_DCVRMSLoVal < min) min = m_DCVRMSLoVal;
                            if (m_DCVRMSHiVal > max) max = m_DCVRMSHiVal;
                        }
                    }
                    else if (m_DispDCVRMS)
                    {
                        min = m_DCVRMSLoVal;
                        max = m_DCVRMSHiVal;
                    }
                    else
                    {
                        // Ripple alone: with no ripple value seen, 8..92 is used. After
                        // SetYRange's 10% padding this becomes -0.4..100.4.
                        if (m_DCVRipLoVal == float.MaxValue)
                        {
                            min = 8F;
                            max = 92F;
                        }
                        else
                        {
                            min = m_DCVRipLoVal;
                            max = m_DCVRipHiVal;
                        }
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                {
                    // Same rules as the DCV branch, applied to the current fields.
                    if (m_DispDCI)
                    {
                        min = m_DCILoVal;
                        max = m_DCIHiVal;
                        if (m_DispDCIRMS && m_DispDCIRip)
                        {
                            if (m_DCIRMSLoVal < min) min = m_DCIRMSLoVal;
                            if (m_DCIRMSHiVal > max) max = m_DCIRMSHiVal;
                        }
                    }
                    else if (m_DispDCIRMS)
                    {
                        min = m_DCIRMSLoVal;
                        max = m_DCIRMSHiVal;
                    }
                    else
                    {
                        if (m_DCIRipLoVal == float.MaxValue)
                        {
                            min = 8F;
                            max = 92F;
                        }
                        else
                        {
                            min = m_DCIRipLoVal;
                            max = m_DCIRipHiVal;
                        }
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
                {
                    min = m_DCWattLoVal;
                    max = m_DCWattHiVal;
                }
            }
            else if (chidx == 1)
            {
                if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                {
                    if (m_DispDCVRMS && !m_DispDCVRip)
                    {
                        min = m_DCVRMSLoVal;
                        max = m_DCVRMSHiVal;
                    }
                    else
                    {
                        if (m_DCVRipLoVal == float.MaxValue)
                        {
                            min = 8F;
                            max = 92F;
                        }
                        else
                        {
                            min = m_DCVRipLoVal;
                            max = m_DCVRipHiVal;
                        }
                    }
                }
                if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                {
                    if (m_DispDCIRMS && !m_DispDCIRip)
                    {
                        min = m_DCIRMSLoVal;
                        max = m_DCIRMSHiVal;
                    }
                    else
                    {
                        if (m_DCIRipLoVal == float.MaxValue)
                        {
                            min = 8F;
                            max = 92F;
                        }
                        else
                        {
                            min = m_DCIRipLoVal;
                            max = m_DCIRipHiVal;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Y range from GetChartMinMax(0); nothing changes when there is no data. In auto
        /// mode, or when either bound text is blank, the range is padded by 10% of its span, with
        /// the span floored at 1. Example: 20..25 gives 19.5..25.5, and a flat 3..3 gives 2.9..3.1.
        /// </summary>
        void SetYRange()
        {
            float min = Single.MaxValue;
            float max = Single.MinValue;
            GetChartMinMax(0, ref min, ref max);
            if (min == Single.MaxValue || max == Single.MinValue)
                return;

            if (m_YAxisAuto || m_YAxisMin.Trim() == "" || m_YAxisMax.Trim() == "")
            {
                float diff = max - min;
                if (diff < 1F) diff = 1F;
                float min2 = min - diff * 0.10F;
                float max2 = max + diff * 0.10F;
                c1Chart1.ChartArea.AxisY.SetMinMax(min2, max2);
                c1Chart1.ChartArea.AxisY.SetMinMax(min2, max2);
            }
            else
            {
                // Each typed bound is either an absolute number or "N%" applied to the data value:
                // min += |min| * N / 100. Example: data min 200 with "-5%" gives 190, and data max
                // 250 with "10%" gives 275. The '%' must follow at least one character; otherwise
                // the whole string goes to Convert.ToSingle.
                try
                {
                    int idx = m_YAxisMin.IndexOf('%');
                    if (idx > 0)
                    {
                        float percMin = Convert.ToSingle(m_YAxisMin.Substring(0, idx));
                        if (min != Single.MaxValue)
                        {
                            min += Math.Abs(min) * (percMin / 100);
                        }
                    }
                    else
                    {
                        min = Convert.ToSingle(m_YAxisMin);
                    }
                    idx = m_YAxisMax.IndexOf('%');
                    if (idx > 0)
                    {
                        float percMax = Convert.ToSingle(m_YAxisMax.Substring(0, idx));
                        if (max != Single.MaxValue)
                        {
                            max += Math.Abs(max) * (percMax / 100);
                        }
                    }
                    else
                    {
                        max = Convert.ToSingle(m_YAxisMax);
                    }
                    // If the bounds cross (min > max), the axis is left as it was and
                    // m_YRangeInvalid is set. Otherwise both limits are applied.
                    if (min != Single.MaxValue)
                    {
                        if (min > max)
                        {
                            if (!m_YRangeInvalid)
                            {
                                m_YRangeInvalid = true;
                            }
                        }
                        else
                        {
                            m_YRangeInvalid = false;
                            c1Chart1.ChartArea.AxisY.Min = min;
                            c1Chart1.ChartArea.AxisY.Min = min;
                            c1Chart1.ChartArea.AxisY.Max = max;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);  //Ignore error
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        System.Windows.Forms.MessageBox.Show("Invalid Number");
                    }
                }
            }
        }

        /// <summary>
        /// Same computation as SetYRange, applied to Y2 with GetChartMinMax(1) and the Y2 settings.
        /// It shares m_YRangeErrShown with Y, so one bad entry produces one message.
        /// </summary>
        void SetY2Range()
        {
            float min = Single.MaxValue;
            float max = Single.MinValue;
            GetChartMinMax(1, ref min, ref max);
            if (min == Single.MaxValue || max == Single.MinValue)
                return;

            if (m_Y2AxisAuto || m_Y2AxisMin.Trim() == "" || m_Y2AxisMax.Trim() == "")
            {
                float diff = max - min;
                if (diff < 1F) diff = 1F;
                float min2 = min - diff * 0.10F;
                float max2 = max + diff * 0.10F;
                c1Chart1.ChartArea.AxisY2.SetMinMax(min2, max2);
                c1Chart1.ChartArea.AxisY2.SetMinMax(min2, max2);
            }
            else
            {
                try
                {
                    int idx = m_Y2AxisMin.IndexOf('%');
                    if (idx > 0)
                    {
                        float percMin = Convert.ToSingle(m_Y2AxisMin.Substring(0, idx));
                        if (min != Single.MaxValue)
                        {
                            min += Math.Abs(min) * (percMin / 100);
                        }
                    }
                    else
                    {
                        min = Convert.ToSingle(m_Y2AxisMin);
                    }
                    idx = m_Y2AxisMax.IndexOf('%');
                    if (idx > 0)
                    {
                        float percMax = Convert.ToSingle(m_Y2AxisMax.Substring(0, idx));
                        if (max != Single.MaxValue)
                        {
                            max += Math.Abs(max) * (percMax / 100);
                        }
                    }
                    else
                    {
                        max = Convert.ToSingle(m_Y2AxisMax);
                    }
                    if (min != Single.MaxValue)
                    {
                        if (min > max)
                        {
                            if (!m_Y2RangeInvalid)
                            {
                                m_Y2RangeInvalid = true;
                            }
                        }
                        else
                        {
                            m_Y2RangeInvalid = false;
                            c1Chart1.ChartArea.AxisY2.Min = min;
                            c1Chart1.ChartArea.AxisY2.Min = min;
                            c1Chart1.ChartArea.AxisY2.Max = max;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);  //Ignore error
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        System.Windows.Forms.MessageBox.Show("Invalid Number");
                    }
                }
            }
        }

        /// <summary>
        /// The X minimum is the zoom start if set, else the earliest data point, else automatic.
        /// The maximum is the zoom end or automatic. The axis takes dates as OLE Automation values,
        /// hence ToOADate.
        /// </summary>
        void SetXRange()
        {
            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0;
            if (m_ZoomStart != DateTime.MinValue)
            {
                c1Chart1.ChartArea.AxisX.Min = m_ZoomStart.ToOADate();
                c1Chart1.ChartArea.AxisX.Min = m_ZoomStart.ToOADate();
            }
            else if (m_DataStart != DateTime.MaxValue)
            {
                DateTime t = m_DataStart;
                c1Chart1.ChartArea.AxisX.Min = t.ToOADate();
                c1Chart1.ChartArea.AxisX.Min = t.ToOADate();
            }
            else
            {
                c1Chart1.ChartArea.AxisX.AutoMin = true;
            }

            if (m_ZoomEnd != DateTime.MaxValue)
            {
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();
            }
            else
            {
                c1Chart1.ChartArea.AxisX.AutoMax = true;
            }
        }

        /// <summary>
        /// Widens loval/hival with the series points whose time lies inside the zoom window.
        /// MaxValue gap markers are skipped. Callers reset the fields to their sentinels first, so
        /// the result covers only the shown channels.
        /// </summary>
        void GetLoHiVals(ChartDataSeries cds, ref float loval, ref float hival)
        {
            for (int i = 0; i < cds.X.Length; i++)
            {
                DateTime dt = Convert.ToDateTime(cds.X[i]);
                if (dt >= m_ZoomStart && dt <= m_ZoomEnd)
                {
                    float v = Convert.ToSingle(cds.Y[i]);
                    if (v != Single.MaxValue)
                    {
                        if (v <= loval)
                        {
                            loval = v;
                        }
                        if (v >= hival)
                        {
                            hival = v;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Channel 0 of TH and HTEMP items counts as temperature, and channel 1 of TH items as
        /// humidity. The length check guards items with a single channel.
        /// </summary>
        void GetTempHumLoHiVals()
        {
            m_TempLoVal = Single.MaxValue;
            m_TempHiVal = Single.MinValue;
            m_HumLoVal = Single.MaxValue;
            m_HumHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.TH || m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.HTEMP)
                {
                    if (m_ChartData[j].dispvals[0])
                    {
                        GetLoHiVals(m_ChartData[j].chartdataseries[0], ref m_TempLoVal, ref m_TempHiVal);
                    }
                }
                if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.TH)
                {
                    if (m_ChartData[j].dispvals[1] && m_ChartData[j].chartdataseries.Length > 1)
                    {
                        GetLoHiVals(m_ChartData[j].chartdataseries[1], ref m_HumLoVal, ref m_HumHiVal);
                    }
                }
            }
        }
        /// <summary>
        /// Only channel 0 of shown dust items counts.
        /// </summary>
        void GetDustLoHiVals()
        {
            m_DustLoVal = Single.MaxValue;
            m_DustHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DU)
                {
                    if (m_ChartData[j].dispvals[0])
                    {
                        GetLoHiVals(m_ChartData[j].chartdataseries[0], ref m_DustLoVal, ref m_DustHiVal);
                    }
                }
            }
        }
        /// <summary>
        /// Only channel 0 of shown air-pressure items counts.
        /// </summary>
        void GetAirPressLoHiVals()
        {
            m_AirPLoVal = Single.MaxValue;
            m_AirPHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.AP)
                {
                    if (m_ChartData[j].dispvals[0])
                    {
                        GetLoHiVals(m_ChartData[j].chartdataseries[0], ref m_AirPLoVal, ref m_AirPHiVal);
                    }
                }
            }
        }
        /// <summary>
        /// A DCI item's single channel counts as DC current. DCW channels 3, 4 and 5 count as DC,
        /// AC and ripple current. DCI items have one dispvals entry, so their scan runs once.
        /// Values are read from the chart series, so they already include imult scaling.
        /// </summary>
        void GetDCAmpsLoHiVals()
        {
            m_DCILoVal = Single.MaxValue;
            m_DCIHiVal = Single.MinValue;
            m_DCIRMSLoVal = Single.MaxValue;
            m_DCIRMSHiVal = Single.MinValue;
            m_DCIRipLoVal = Single.MaxValue;
            m_DCIRipHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                for (int i = 0; i < m_ChartData[j].dispvals.Count(); i++)
                {
                    if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DCI)
                    {
                        if (m_ChartData[j].dispvals[0])
                        {
                            GetLoHiVals(m_ChartData[j].chartdataseries[0], ref m_DCILoVal, ref m_DCIHiVal);
                        }
                    }
                    else if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DCW)
                    {
                        if (m_ChartData[j].dispvals[i])
                        {
                            if (i == 3)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCILoVal, ref m_DCIHiVal);
                            }
                            else if (i == 4)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCIRMSLoVal, ref m_DCIRMSHiVal);
                            }
                            else if (i == 5)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCIRipLoVal, ref m_DCIRipHiVal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every shown channel of a DCV item counts as DC volts, except items that DCVBatChan
        /// flags. DCW channels 0, 1 and 2 count as DC, AC and ripple volts.
        /// </summary>
        void GetDCVoltsLoHiVals()
        {
            m_DCVLoVal = Single.MaxValue;
            m_DCVHiVal = Single.MinValue;
            m_DCVRMSLoVal = Single.MaxValue;
            m_DCVRMSHiVal = Single.MinValue;
            m_DCVRipLoVal = Single.MaxValue;
            m_DCVRipHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                for (int i = 0; i < m_ChartData[j].dispvals.Count(); i++)
                {
                    if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DCV)
                    {
                        if (m_ChartData[j].dispvals[i])
                        {
                            if (!DCVBatChan(m_ChartData[j]))
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCVLoVal, ref m_DCVHiVal);
                            }
                        }
                    }
                    else if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DCW)
                    {
                        if (m_ChartData[j].dispvals[i])
                        {
                            if (i == 0)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCVLoVal, ref m_DCVHiVal);
                            }
                            else if (i == 1)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCVRMSLoVal, ref m_DCVRMSHiVal);
                            }
                            else if (i == 2)
                            {
                                GetLoHiVals(m_ChartData[j].chartdataseries[i], ref m_DCVRipLoVal, ref m_DCVRipHiVal);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only channel 6, kilowatts, of DCW items counts.
        /// </summary>
        void GetDCWattsLoHiVals()
        {
            m_DCWattLoVal = Single.MaxValue;
            m_DCWattHiVal = Single.MinValue;

            for (int j = 0; j < m_ChartData.Count; j++)
            {
                if (m_ChartData[j].perdatatype == PERIPH_DATA_TYPE.DCW)
                {
                    if (m_ChartData[j].dispvals[6])
                    {
                        GetLoHiVals(m_ChartData[j].chartdataseries[6], ref m_DCWattLoVal, ref m_DCWattHiVal);
                    }
                }
            }
        }
        /// <summary>
        /// Recomputes the low/high fields for the current category only. Fields of other categories
        /// keep their old values.
        /// </summary>
        void GetLoHiVals()
        {
            if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
            {
                GetTempHumLoHiVals();
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
            {
                GetDCAmpsLoHiVals();
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
            {
                GetDCVoltsLoHiVals();
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
            {
                GetDCWattsLoHiVals();
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
            {
                GetDustLoHiVals();
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
            {
                GetAirPressLoHiVals();
            }
        }

        /// <summary>
        /// Builds "pid - note - suffix", leaving out the note when it is empty. Example: pid
        /// "12-2", note "Rack A", TH channel 1 gives "12-2 - Rack A - %Hum". Only TH and DCW get a
        /// channel suffix. FixAnnotations splits labels on these " - " separators.
        /// </summary>
        string GetChanLabel(PeriphItem periph, int chan)
        {
            string str = periph.pidstr;
            if (periph.note != "")
            {
                str += " - " + periph.note;
            }
            if (periph.perdatatype == PERIPH_DATA_TYPE.TH)
            {
                if (chan == 0)
                {
                    str += " - Temp";
                }
                else
                {
                    str += " - %Hum";
                }
            }
            else if (periph.perdatatype == PERIPH_DATA_TYPE.DCW)
            {
                str += " - " + m_DCWChanLabels[chan];
            }
            return str;
        }

        /// <summary>
        /// Writes the shown time span to labDate and syncs the zoom pickers. Without a zoom start
        /// the data start is shown, and the start picker is set only when data exists. An open end
        /// blanks the end picker with CustomFormat " ", which the Set and All buttons read as "no
        /// end".
        /// </summary>
        void UpdateLabDate()
        {
            string str = "";
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            if (m_ZoomStart == DateTime.MinValue)
            {
                str = m_DataStart.ToString("MMM dd, yy HH:mm:ss");
                if (m_DataStart != DateTime.MaxValue)
                {
                    dtZoomStart.Value = m_DataStart;
                }
            }
            else
            {
                str = m_ZoomStart.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = m_ZoomStart;
            }

            str += " - ";
            if (m_ZoomEnd == DateTime.MaxValue)
            {
                str = str ?? "";
                dtZoomEnd.CustomFormat = " ";
            }
            else
            {
                str += m_ZoomEnd.ToString("MMM dd, yy HH:mm:ss");
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = m_ZoomEnd;
            }
            labDate.Text = str;
        }

        /// <summary>
        /// Recomputes the six DC display flags from the shown channels of the items visible in the
        /// current view. A shown DCV channel sets m_DispDCV and a shown DCI channel sets m_DispDCI.
        /// DCW channels map by index: 0-2 to the volt flags in the DCV view, 3-5 to the current
        /// flags in the DCI view. In the DCW view every flag stays false.
        /// </summary>
        void UpdateDispFlags()
        {
            m_DispDCV = false;
            m_DispDCVRMS = false;
            m_DispDCVRip = false;
            m_DispDCI = false;
            m_DispDCIRMS = false;
            m_DispDCIRip = false;

            for (int i = 0; i < m_ChartData.Count; i++)
            {
                if (m_ChartData[i].perdatatype == m_PeriphDataType
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.HTEMP && m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCI))
                {
                    for (int j = 0; j < m_ChartData[i].chartdataseries.Length; j++)
                    {
                        bool dispval = m_ChartData[i].dispvals[j];
                        if (dispval && m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCV)
                        {
                            m_DispDCV = true;
                        }
                        else if (dispval && m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCI)
                        {
                            m_DispDCI = true;
                        }
                        else if (dispval && m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW)
                        {
                            if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                            {
                                if (j == 0)
                                {
                                    m_DispDCV = true;
                                }
                                else if (j == 1)
                                {
                                    m_DispDCVRMS = true;
                                }
                                else if (j == 2)
                                {
                                    m_DispDCVRip = true;
                                }
                            }
                            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                            {
                                if (j == 3)
                                {
                                    m_DispDCI = true;
                                }
                                else if (j == 4)
                                {
                                    m_DispDCIRMS = true;
                                }
                                else if (j == 5)
                                {
                                    m_DispDCIRip = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the chart for the current category from scratch. It clears both series groups
        /// and stops if there is no data, sorts the device order, places each shown series on Y or
        /// Y2 with a color and label, and picks the range settings and axis titles. It then
        /// recomputes low/high values, axis ranges, tick units, the date line and the heading, and
        /// finally redraws.
        /// </summary>
        public void FillChart()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            c1Chart1.ChartGroups[1].ChartData.SeriesList.Clear();
            m_ColorIdx = 0;

            if (m_ChartData.Count() == 0)
            {
                return;
            }

            PeriphChansDialog.GetSortSettings();

            int sortcol = 0;
            int sortorder = 0;   //0 = Inc, 1 = Dec
            PeriphChansDialog.GetSortSettings(ref sortcol, ref sortorder);
            // Sort column 0 orders by pidstr, ascending or descending. Otherwise items order by
            // note and fall back to pidstr ascending. The tiebreak is not reversed in descending
            // mode, so equal notes stay in ascending pid order.
            m_PeriphOrder.Sort(delegate (int left, int right)
            {
                if (sortcol == 0)  //PID
                {
                    if (sortorder == 0)  //Inc
                    {
                        return (string.Compare(m_ChartData[left].pidstr, m_ChartData[right].pidstr));
                    }
                    else  //Dec
                    {
                        return (string.Compare(m_ChartData[right].pidstr, m_ChartData[left].pidstr));
                    }
                }
                else  //Note
                {
                    int cmp = string.Compare(m_ChartData[left].pidstr, m_ChartData[right].pidstr);
                    if (sortorder == 0) //Inc
                    {
                        int cmp2 = string.Compare(m_ChartData[left].note, m_ChartData[right].note);
                        if (cmp2 != 0)
                        {
                            return (cmp2);
                        }
                    }
                    else
                    {
                        int cmp2 = string.Compare(m_ChartData[right].note, m_ChartData[left].note);
                        if (cmp2 != 0)
                        {
                            return (cmp2);
                        }
                    }
                    return (cmp);
                }
            });
            
            // Recomputed below from the series actually shown in this view.
            m_DataStart = DateTime.MaxValue;
            // The flags must be current before the loop, because the Y/Y2 choice reads them.
            UpdateDispFlags();

            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                if (m_ChartData[i].perdatatype == m_PeriphDataType
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.HTEMP && m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCI))
                {
                    for (int j = 0; j < m_ChartData[i].chartdataseries.Length; j++)
                    {
                        bool dispval = m_ChartData[i].dispvals[j];
                        // DCW items appear in three views; the channel index decides which
                        // channels each view may show.
                        if (dispval && m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW)
                        {
                            if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                            {
                                dispval = (j < 3); //Only show voltage values
                            }
                            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                            {
                                dispval = (j >= 3 && j < 6); //Only show current values
                            }
                            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
                            {
                                dispval = (j == 6);   //Only display kWatts
                            }
                        }

                        if (dispval)
                        {
                            // Ripple (channel 2 or 5) goes to Y2 when DC or AC is also shown. AC
                            // (1 or 4) goes to Y2 when DC is shown without ripple. Example, DCV
                            // view with DC, AC and ripple: DC and AC on Y, ripple on Y2. With DC
                            // and AC only: DC on Y, AC on Y2.
                            int chidx = 0;
                            if ((j == 2 && (m_DispDCV || m_DispDCVRMS)) || (j == 5 && (m_DispDCI || m_DispDCIRMS)))
                            {
                                chidx = 1;
                            }
                            if ((j == 1 && m_DispDCV && !m_DispDCVRip) || (j == 4 && m_DispDCI && !m_DispDCIRip))
                            {
                                chidx = 1;
                            }

                            // The same series object stays in m_ChartData, so points appended
                            // later by AddChartData appear without another FillChart.
                            c1Chart1.ChartGroups[chidx].ChartData.SeriesList.Add(m_ChartData[i].chartdataseries[j]);
                            // Colors follow display position and replace the colors set at
                            // creation.
                            m_ChartData[i].chartdataseries[j].LineStyle.Color = SeriesColorTable[m_ColorIdx % SeriesColorTable.Length];
                            m_ColorIdx++;
                            m_ChartData[i].chartdataseries[j].Label = GetChanLabel(m_ChartData[i], j);

                            if (m_ChartData[i].chartdataseries[j].X.Length > 0)
                            {
                                DateTime d = Convert.ToDateTime(m_ChartData[i].chartdataseries[j].X[0]);
                                if (d < m_DataStart)
                                {
                                    m_DataStart = d;
                                }
                            }
                        }
                    }
                }
            }
            // For each category, hands the range menu the AxisRange and stored list for Y (index
            // 0) and, where used, Y2 (index 1), and sets the axis titles.
            if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
            {
                m_YAxisRangeMenu.SetValues(0, m_THRange, m_THRangeList);
                c1Chart1.ChartArea.AxisY.Text = "Temperature/% Humidity";
                m_YAxisRangeMenu.SetY2Active(false);
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
            {
                m_YAxisRangeMenu.SetValues(0, m_DURange, m_DURangeList);
                c1Chart1.ChartArea.AxisY.Text = "Particle Count / Cubic FT";
                m_YAxisRangeMenu.SetY2Active(false);
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
            {
                m_YAxisRangeMenu.SetValues(0, m_APRange, m_APRangeList);
                c1Chart1.ChartArea.AxisY.Text = "Air Pressure (PSI)";
                m_YAxisRangeMenu.SetY2Active(false);
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
            {
                // With ripple shown alongside DC or AC, ripple goes to Y2 and the Y title names
                // what remains ("AC-DC Volts" for both). DC with AC but no ripple puts AC on Y2.
                // AC alone, or ripple alone, uses Y.
                if (m_DispDCV || m_DispDCVRMS)
                {
                    if (m_DispDCVRip)
                    {
                        m_YAxisRangeMenu.SetValues(1, m_DCRange[2], m_DCVRipRangeList);
                        c1Chart1.ChartArea.AxisY2.Text = "% Ripple";
                        m_YAxisRangeMenu.SetY2Active(true);

                        if (m_DispDCV && m_DispDCVRMS)
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCRange[0], m_DCVRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "AC-DC Volts";
                        }
                        else if (m_DispDCV)
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCRange[0], m_DCVRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "DC Volts";
                        }
                        else
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCRange[1], m_DCVRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "AC Volts";
                        }
                    }
                    else if (m_DispDCV)
                    {
                        m_YAxisRangeMenu.SetValues(0, m_DCRange[0], m_DCVRangeList);
                        c1Chart1.ChartArea.AxisY.Text = "DC Volts";
                        if (m_DispDCVRMS)
                        {
                            m_YAxisRangeMenu.SetValues(1, m_DCRange[1], m_DCVRangeList);
                            c1Chart1.ChartArea.AxisY2.Text = "AC Volts";
                            m_YAxisRangeMenu.SetY2Active(true);
                        }
                    }
                    else
                    {
                        m_YAxisRangeMenu.SetValues(0, m_DCRange[1], m_DCVRangeList);
                        c1Chart1.ChartArea.AxisY.Text = "AC Volts";
                    }
                }
                else if (m_DispDCVRip)
                {
                    m_YAxisRangeMenu.SetValues(0, m_DCRange[2], m_DCVRipRangeList);
                    c1Chart1.ChartArea.AxisY.Text = "% Ripple";
                }
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
            {
                if (m_DispDCI || m_DispDCIRMS)
                {
                    if (m_DispDCIRip)
                    {
                        m_YAxisRangeMenu.SetValues(1, m_DCIRange[2], m_DCIRipRangeList);
                        c1Chart1.ChartArea.AxisY2.Text = "% Ripple";
                        m_YAxisRangeMenu.SetY2Active(true);

                        if (m_DispDCI && m_DispDCIRMS)
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCIRange[0], m_DCIRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "AC-DC Current";
                        }
                        else if (m_DispDCI)
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCIRange[0], m_DCIRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "DC Current";
                        }
                        else
                        {
                            m_YAxisRangeMenu.SetValues(0, m_DCIRange[1], m_DCIRangeList);
                            c1Chart1.ChartArea.AxisY.Text = "AC Current";
                        }
                    }
                    else if (m_DispDCI)
                    {
                        m_YAxisRangeMenu.SetValues(0, m_DCIRange[0], m_DCIRangeList);
                        c1Chart1.ChartArea.AxisY.Text = "DC Current";
                        if (m_DispDCIRMS)
                        {
                            m_YAxisRangeMenu.SetValues(1, m_DCIRange[1], m_DCIRangeList);
                            c1Chart1.ChartArea.AxisY2.Text = "AC Current";
                            m_YAxisRangeMenu.SetY2Active(true);
                        }
                    }
                    else
                    {
                        m_YAxisRangeMenu.SetValues(0, m_DCIRange[1], m_DCIRangeList);
                        c1Chart1.ChartArea.AxisY.Text = "AC Current";
                    }
                }
                else if (m_DispDCIRip)
                {
                    m_YAxisRangeMenu.SetValues(0, m_DCIRange[2], m_DCIRipRangeList);
                    c1Chart1.ChartArea.AxisY.Text = "% Ripple";
                }
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
            {
                m_YAxisRangeMenu.SetValues(0, m_DCWattRange, m_DCWattRangeList);
                c1Chart1.ChartArea.AxisY.Text = "DC kWatts";
                m_YAxisRangeMenu.SetY2Active(false);
            }
            else
            {
                // Categories without a branch, such as NONE, stop here after their series were
                // cleared, leaving axes and labels as they were.
                return;
            }

            // Read after SetValues, so the settings belong to the category just chosen. Clearing
            // the error flag lets a bad value raise one new message.
            m_YAxisRangeMenu.GetValues(0, ref m_YAxisAuto, ref m_YAxisMin, ref m_YAxisMax);
            m_YRangeErrShown = false;
            if (m_YAxisRangeMenu.GetY2Active())
            {
                m_YAxisRangeMenu.GetValues(1, ref m_Y2AxisAuto, ref m_Y2AxisMin, ref m_Y2AxisMax);
            }
            // Low/high values must be current before the range methods read them.
            GetLoHiVals();
            SetXRange();
            SetYRange();
            if (m_YAxisRangeMenu.GetY2Active())
            {
                SetY2Range();
            }
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY2);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            UpdateLabDate();
            if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
            {
                labFormHeading.Text = "Temp/Hum";
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
            {
                labFormHeading.Text = "DC Volts";
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
            {
                labFormHeading.Text = "DC Current";
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
            {
                labFormHeading.Text = "DC Watts";
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
            {
                labFormHeading.Text = "Particle Count";
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
            {
                labFormHeading.Text = "Air Pressure";
            }
            else
            {
                labFormHeading.Text = "";
            }
            // Cached tooltips refer to series that may have changed, so every set drops its cache.
            m_c1ChartAnnotTH.ClearLastToolTip();
            m_c1ChartAnnotDCW.ClearLastToolTip();
            m_c1ChartAnnotDCV.ClearLastToolTip();
            m_c1ChartAnnotDCI.ClearLastToolTip();
            m_c1ChartAnnotDU.ClearLastToolTip();
            m_c1ChartAnnotAP.ClearLastToolTip();
            // DrawForm re-applies the layout, including the legend space, after the titles and
            // ranges changed.
            this.Invalidate(true);
            DrawForm();
        }
        /// <summary>
        /// Linear search by exact pidstr. The first match wins and -1 means not found.
        /// </summary>
        int FindPeripheralIdx(string pidstr)
        {
            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                if (pidstr == m_ChartData[i].pidstr)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Values outside 0..10 have no entry in XLatePeriphType and map to NONE.
        /// </summary>
        private PERIPH_DATA_TYPE GetPeriphDataType(PeriphType pt)
        {
            if ((int)pt >= 11 || (int)pt < 0)
                return PERIPH_DATA_TYPE.NONE;
            return XLatePeriphType[(int)pt];
        }

        public PERIPH_DATA_TYPE GetPeriphDataType()
        {
            return m_PeriphDataType;
        }

        /// <summary>
        /// Returns the first label index that matches, cast to the enum. Example: "T/H" gives TH,
        /// "DCV" gives DCV, and unknown text gives NONE.
        /// </summary>
        public static PERIPH_DATA_TYPE GetPeriphDataType(string ptypestr)
        {
            for (int i = 0; i < m_PerTypeLabels.Length; i++)
            {
                if (ptypestr == m_PerTypeLabels[i])
                {
                    return (PERIPH_DATA_TYPE)i;
                }
            }
            return PERIPH_DATA_TYPE.NONE;
        }

        /// <summary>
        /// imult of the first item with this pidstr, or 1 when none matches.
        /// </summary>
        public float GetIMult(string pidstr)
        {
            for (int i = 0; i < m_ChartData.Count; i++)
            {
                if (m_ChartData[i].pidstr == pidstr)
                {
                    return m_ChartData[i].imult;
                }
            }
            return 1F;
        }

        delegate void UpdateHeaderCallback();

        void UpdateHeader()
        {
            if (label1.InvokeRequired)
            {
                UpdateHeaderCallback d = new UpdateHeaderCallback(UpdateHeader);
                try
                {
                    this.Invoke(d, new object[] { });
                }
                catch (ObjectDisposedException e)
                {
                    Console.WriteLine(e);  //Ignore error
                }
            }
            else
            {
                int m_HeaderLineNum = 0;
                if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                {
                    if (m_TempLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Temp Lo/Hi: " + m_TempLoVal.ToString("0.0") + "/" + m_TempHiVal.ToString("0.0");
                        m_HeaderLineNum++;
                    }
                    if (m_HumLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Hum Lo/Hi: " + m_HumLoVal.ToString("0.0") + "/" + m_HumHiVal.ToString("0.0");
                        m_HeaderLineNum++;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                {
                    if (m_DCILoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "DC Lo/Hi: " + m_DCILoVal.ToString("0.00") + "/" + m_DCIHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                    if (m_DCIRMSLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "AC Lo/Hi: " + m_DCIRMSLoVal.ToString("0.00") + "/" + m_DCIRMSHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                    if (m_DCIRipLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Rip Lo/Hi: " + m_DCIRipLoVal.ToString("0.00") + "/" + m_DCIRipHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                {
                    if (m_DCVLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "DC Lo/Hi: " + m_DCVLoVal.ToString("0.00") + "/" + m_DCVHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                    if (m_DCVRMSLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "AC Lo/Hi: " + m_DCVRMSLoVal.ToString("0.00") + "/" + m_DCVRMSHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                    if (m_DCVRipLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Rip Lo/Hi: " + m_DCVRipLoVal.ToString("0.00") + "/" + m_DCVRipHiVal.ToString("0.00");
                        m_HeaderLineNum++;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
                {
                    if (m_DCWattLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "kWatt Lo/Hi: " + m_DCWattLoVal.ToString("0.0") + "/" + m_DCWattHiVal.ToString("0.0");
                        m_HeaderLineNum++;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
                {
                    if (m_DustLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Lo/Hi: " + m_DustLoVal.ToString("0") + "/" + m_DustHiVal.ToString("0");
                        m_HeaderLineNum++;
                    }
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
                {
                    if (m_AirPLoVal != Single.MaxValue)
                    {
                        m_HeaderLines[m_HeaderLineNum].Text = "Lo/Hi: " + m_AirPLoVal.ToString("0.0") + "/" + m_AirPHiVal.ToString("0.0");
                        m_HeaderLineNum++;
                    }
                }
                for (int i = m_HeaderLineNum; i < 3; i++)
                {
                    m_HeaderLines[i].Text = "";
                }
            }
        }

        /// <summary>
        /// Creates an item whose channel count follows its category (TH 2, DCW 7, else 1), with all
        /// channels shown and multipliers at 1. Each channel gets an empty series with no symbols
        /// and a 2 px line colored by the item's index; the third item (index 2) draws Blue.
        /// Returns the new index.
        /// </summary>
        int AddChartDataSeries(MeterForm.PERIPH_VALS periphvals)
        {
            PeriphItem item = new PeriphItem();
            item.pidstr = periphvals.pidstr;
            item.note = periphvals.note;
            item.perdatatype = GetPeriphDataType(periphvals.ptype);
            item.label = item.pidstr;           //Can't call GetChanLabel until chartseriesdata is allocated
            if (item.note != "")
            {
                item.label += " - " + item.note;
            }
            item.vmult = 1;
            item.imult = 1;

            int numchan = 1;
            if (item.perdatatype == PERIPH_DATA_TYPE.TH)
            {
                numchan = 2;
            }
            else if (item.perdatatype == PERIPH_DATA_TYPE.DCW)
            {
                numchan = 7;
            }
            item.dispvals = new bool[numchan];
            for (int i = 0; i < numchan; i++)
            {
                item.dispvals[i] = true;
            }

            int chidx = m_ChartData.Count();

            item.chartdataseries = new ChartDataSeries[numchan];
            item.datetime = new List<DateTime>[numchan];
            item.vals = new List<float>[numchan];
            for (int i = 0; i < numchan; i++)
            {
                ChartDataSeries cds = new ChartDataSeries();
                ChartSymbolStyle symStyle = new ChartSymbolStyle();
                ChartLineStyle lineStyle = new ChartLineStyle();
                symStyle.Shape = SymbolShapeEnum.None;
                cds.SymbolStyle = symStyle;
                lineStyle.Color = SeriesColorTable[chidx % SeriesColorTable.Length];
                lineStyle.Thickness = 2;
                cds.LineStyle = lineStyle;
                cds.Display = SeriesDisplayEnum.Show;
                cds.Label = item.label;
                cds.LineStyle.MiterLimit = 0F;
                cds.PointData.Clear();
                item.chartdataseries[i] = cds;
                item.datetime[i] = new List<DateTime>();
                item.vals[i] = new List<float>();
            }
            m_ChartData.Add(item);
            return chidx;
        }

        /// <summary>
        /// True for DCV items whose pidstr contains "-bat". Their values are left out of the
        /// DC-volt low/high fields.
        /// </summary>
        bool DCVBatChan(PeriphItem p)
        {
            return ((p.perdatatype == PERIPH_DATA_TYPE.DCV) && p.pidstr.Contains("-bat"));
        }

        /// <summary>
        /// Finds the earliest first timestamp among the shown channels of the items in the current
        /// view, using the same item filter as FillChart but without touching the chart.
        /// </summary>
        void FindDataStart()
        {
            m_DataStart = DateTime.MaxValue;
            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                if (m_ChartData[i].perdatatype == m_PeriphDataType
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.HTEMP && m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                    || (m_ChartData[i].perdatatype == PERIPH_DATA_TYPE.DCW && m_PeriphDataType == PERIPH_DATA_TYPE.DCI))
                {
                    for (int j = 0; j < m_ChartData[i].dispvals.Length; j++)
                    {
                        if (m_ChartData[i].dispvals[j] && m_ChartData[i].chartdataseries[j].X.Length > 0)
                        {
                            DateTime d = Convert.ToDateTime(m_ChartData[i].chartdataseries[j].X[0]);
                            if (d < m_DataStart)
                            {
                                m_DataStart = d;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refills one chart series from the raw lists. DCI and DCW channels 3, 4 and 6 are
        /// multiplied by imult, skipping MaxValue gap markers: raw 2.5 with imult 40 plots as 100.
        /// The series is cleared first, so an empty raw list leaves it empty.
        /// </summary>
        void CopyChartDataSeries(int chartidx, int dsidx)
        {
            m_ChartData[chartidx].chartdataseries[dsidx].X.Clear();
            m_ChartData[chartidx].chartdataseries[dsidx].Y.Clear();
            if (m_ChartData[chartidx].datetime[dsidx].Count > 0)
            {
                m_ChartData[chartidx].chartdataseries[dsidx].X.CopyDataIn(m_ChartData[chartidx].datetime[dsidx].ToArray());
                if (m_ChartData[chartidx].perdatatype == PERIPH_DATA_TYPE.DCI || (m_ChartData[chartidx].perdatatype == PERIPH_DATA_TYPE.DCW && (dsidx == 3 || dsidx == 4 || dsidx == 6)))
                {
                    float imult = m_ChartData[chartidx].imult;
                    float[] modarray = new float[m_ChartData[chartidx].vals[dsidx].Count];
                    for (int j = 0; j < m_ChartData[chartidx].vals[dsidx].Count; j++)
                    {
                        float v = m_ChartData[chartidx].vals[dsidx][j];
                        if (v != float.MaxValue) v *= imult;
                        modarray[j] = v;
                    }
                    m_ChartData[chartidx].chartdataseries[dsidx].Y.CopyDataIn(modarray);
                }
                else
                {
                    m_ChartData[chartidx].chartdataseries[dsidx].Y.CopyDataIn(m_ChartData[chartidx].vals[dsidx].ToArray());
                }
            }
        }

        /// <summary>
        /// Rebuilds every channel of every item from the raw lists. It then recomputes the data
        /// start, low/high values and X range, drops annotations older than
        /// MainForm.m_DateTimeLimit from every set, and refreshes the date line. The Y ranges are
        /// not recomputed here.
        /// </summary>
        public void UpdateChartDataSeries()
        {
            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                for (int j = 0; j < m_ChartData[i].vals.Length; j++)
                {
                    CopyChartDataSeries(i, j);
                }
            }
            FindDataStart();
            GetLoHiVals();
            SetXRange();
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotTH, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotDCW, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotDCV, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotDCI, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotDU, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1ChartAnnotAP, MainForm.m_DateTimeLimit);
            UpdateLabDate();
        }

        /// <summary>
        /// While sampling, drops readings older than MainForm.m_DateTimeLimit. The first pass only
        /// checks whether any channel starts before the limit; its break leaves just the inner
        /// loop. The second pass removes the old leading points, and the chart series are then
        /// rebuilt from the trimmed lists.
        /// </summary>
        void CheckDataSeriesSize()
        {
            if (!MainMenu.Sampling())
            {
                return;
            }

            bool issmall = false;
            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                for (int j = 0; j < m_ChartData[i].datetime.Length; j++)
                {
                    if (m_ChartData[i].datetime[j].Count > 0)
                    {
                        if (m_ChartData[i].datetime[j][0] < MainForm.m_DateTimeLimit)
                        {
                            issmall = true;
                            break;
                        }
                    }
                }
            }
            if (!issmall)
            {
                return;
            }

            for (int i = 0; i < m_ChartData.Count(); i++)
            {
                for (int j = 0; j < m_ChartData[i].datetime.Length; j++)
                {
                    // Counts leading datetimes older than the limit and removes the same number of
                    // vals, keeping both lists aligned. Example: limit 10:00 with points 09:58,
                    // 09:59, 10:01 gives rmv = 2.
                    int rmv = 0;
                    while (m_ChartData[i].datetime[j].Count > 0)
                    {
                        if (m_ChartData[i].datetime[j][0] >= MainForm.m_DateTimeLimit)
                            break;
                        m_ChartData[i].datetime[j].RemoveAt(0);
                        rmv++;
                    }
                    m_ChartData[i].vals[j].RemoveRange(0, rmv);
                }
            }
            UpdateChartDataSeries();
        }

        /// <summary>
        /// Lets AddChartData re-invoke itself on the UI thread.
        /// </summary>
        delegate void AddChartDataCallback(List<MeterForm.PERIPH_VALS> periphvals);

        /// <summary>
        /// Takes one batch of readings. Entries with null values, NONE type, or DCVOLTS10 with
        /// "-bat" are skipped. A new item is created for an unknown pid or for a pid whose category
        /// changed. While sampling, each value goes to the raw lists and the chart at one timestamp
        /// and widens the low/high fields. When not sampling, one gap marker per channel is added.
        /// The content combo is kept complete, and after InitChart the data is trimmed and ranges
        /// refreshed.
        /// </summary>
        public void AddChartData(List<MeterForm.PERIPH_VALS> periphvals)
        {
            if (label1.InvokeRequired)
            {
                AddChartDataCallback d = new AddChartDataCallback(AddChartData);
                try
                {
                    this.Invoke(d, new object[] { periphvals });
                }
                catch (ObjectDisposedException e)
                {
                    Console.WriteLine(e);  //Ignore error
                }
            }
            else
            {
                // BeginUpdate/EndUpdate batch all point additions into one chart refresh.
                c1Chart1.BeginUpdate();
                // One timestamp for the whole batch keeps the channels of all devices aligned in
                // time.
                DateTime now = DateTime.Now;
                for (int i = 0; i < periphvals.Count(); i++)
                {
                    bool validdata = (periphvals[i].vals != null);
                    if (periphvals[i].ptype == PeriphType.NONE) validdata = false;
                    if (validdata) validdata = !(periphvals[i].ptype == PeriphType.DCVOLTS10 && periphvals[i].pidstr.Contains("-bat"));

                    if (validdata)
                    {
                        int idx = FindPeripheralIdx(periphvals[i].pidstr);
                        try
                        {
                            // A pid already known under another category gets a fresh item
                            // appended. The earlier item stays in m_ChartData.
                            if (idx < 0 || (m_ChartData[idx].perdatatype != GetPeriphDataType(periphvals[i].ptype)))
                            {
                                idx = AddChartDataSeries(periphvals[i]);
                                m_ChartData[idx].pidstr = periphvals[i].pidstr;
                                m_ChartData[idx].perdatatype = GetPeriphDataType(periphvals[i].ptype);
                            }
                            // The note may change between batches, so the item label is rebuilt
                            // every time.
                            m_ChartData[idx].note = periphvals[i].note;
                            m_ChartData[idx].label = m_ChartData[idx].pidstr;
                            if (m_ChartData[idx].note != "")
                            {
                                m_ChartData[idx].label += " - " + m_ChartData[idx].note;
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);  //Ignore error
                        }
                        if (MainMenu.Sampling() && idx >= 0)
                        {
                            if (m_ClearContentCombo)
                            {
                                m_ClearContentCombo = false;
                                cmbContent.Items.Clear();
                            }

                            // Cleared so the next pause adds a fresh gap marker.
                            m_ChartData[idx].gapflag = false;
                            // Values index the item's channel arrays, so a batch must not carry
                            // more values than the category's channel count.
                            for (int j = 0; j < periphvals[i].vals.Length; j++)
                            {
                                // When fetching display values failed, every channel gets a
                                // MaxValue marker at this time. The low/high scans and the imult
                                // scaling skip such markers.
                                if (MeterForm.m_GetDispValsFail)
                                {
                                    m_ChartData[idx].chartdataseries[j].X.Add(now);
                                    m_ChartData[idx].chartdataseries[j].Y.Add(float.MaxValue);
                                    m_ChartData[idx].datetime[j].Add(now);
                                    m_ChartData[idx].vals[j].Add(float.MaxValue);
                                }
                                else
                                {
                                    float val = periphvals[i].vals[j];
                                    float modval = val;

                                    // Current channels are plotted scaled by imult while the raw
                                    // list keeps the unscaled value, so CopyChartDataSeries can
                                    // rescale later.
                                    if (m_ChartData[idx].perdatatype == PERIPH_DATA_TYPE.DCI || (m_ChartData[idx].perdatatype == PERIPH_DATA_TYPE.DCW && (j == 3 || j == 4 || j == 6)))
                                    {
                                        modval = val;
                                        if (val != float.MaxValue) modval *= m_ChartData[idx].imult;
                                    }
                                    m_ChartData[idx].chartdataseries[j].X.Add(now);
                                    m_ChartData[idx].chartdataseries[j].Y.Add(modval);
                                    m_ChartData[idx].datetime[j].Add(now);
                                    m_ChartData[idx].vals[j].Add(val);

                                    // InitChart runs the first time any channel passes two points.
                                    // It sets m_InitComplete, so this happens once per connection.
                                    if (!m_InitComplete && m_ChartData[idx].chartdataseries[j].X.Length > 2)
                                    {
                                        InitChart();
                                    }
                                    m_ChartData[idx].chartdataseries[j].Label = GetChanLabel(m_ChartData[idx], j);

                                    // From here the running low/high fields are widened, counting
                                    // only shown channels, points before the zoom end, and real
                                    // values. For TEMPHUM channel 0 is temperature and channel 1
                                    // humidity. For HIGHTEMP only channel 0 counts.
                                    if (periphvals[i].ptype == PeriphType.TEMPHUM || periphvals[i].ptype == PeriphType.HIGHTEMP)
                                    {
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (val != Single.MaxValue))
                                        {
                                            if (j == 0)
                                            {
                                                if (val < m_TempLoVal)
                                                {
                                                    m_TempLoVal = val;
                                                }
                                                if (val > m_TempHiVal)
                                                {
                                                    m_TempHiVal = val;
                                                }
                                            }
                                            else if (periphvals[i].ptype == PeriphType.TEMPHUM)
                                            {
                                                if (val < m_HumLoVal)
                                                {
                                                    m_HumLoVal = val;
                                                }
                                                if (val > m_HumHiVal)
                                                {
                                                    m_HumHiVal = val;
                                                }
                                            }
                                        }
                                    }
                                    else if (periphvals[i].ptype == PeriphType.DUST)
                                    {
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (val != Single.MaxValue))
                                        {
                                            if (val < m_DustLoVal)
                                            {
                                                m_DustLoVal = val;
                                            }
                                            if (val > m_DustHiVal)
                                            {
                                                m_DustHiVal = val;
                                            }
                                        }
                                    }
                                    else if (periphvals[i].ptype == PeriphType.AIRPRESS)
                                    {
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (val != Single.MaxValue))
                                        {
                                            if (val < m_AirPLoVal)
                                            {
                                                m_AirPLoVal = val;
                                            }
                                            if (val > m_AirPHiVal)
                                            {
                                                m_AirPHiVal = val;
                                            }
                                        }
                                    }
                                    else if (periphvals[i].ptype == PeriphType.DCVOLTS || periphvals[i].ptype == PeriphType.DCVOLTS10)
                                    {
                                        // "-bat" DCV items are left out, as in GetDCVoltsLoHiVals.
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (!DCVBatChan(m_ChartData[idx])) && (val != Single.MaxValue))
                                        {
                                            if (val < m_DCVLoVal)
                                            {
                                                m_DCVLoVal = val;
                                            }
                                            if (val > m_DCVHiVal)
                                            {
                                                m_DCVHiVal = val;
                                            }
                                        }
                                    }
                                    else if (periphvals[i].ptype == PeriphType.DCW || periphvals[i].ptype == PeriphType.DCW_TEST_FIXTURE)
                                    {
                                        // DCW channels map to separate fields by index. Currents
                                        // (3, 4) and kilowatts (6) use the scaled modval so the
                                        // header matches the plot; voltages and current ripple (5)
                                        // use the raw value.
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (val != Single.MaxValue))
                                        {
                                            if (j == 0)
                                            {
                                                if (val < m_DCVLoVal)
                                                {
                                                    m_DCVLoVal = val;
                                                }
                                                if (val > m_DCVHiVal)
                                                {
                                                    m_DCVHiVal = val;
                                                }
                                            }
                                            else if (j == 1)
                                            {
                                                if (val < m_DCVRMSLoVal)
                                                {
                                                    m_DCVRMSLoVal = val;
                                                }
                                                if (val > m_DCVRMSHiVal)
                                                {
                                                    m_DCVRMSHiVal = val;
                                                }
                                            }
                                            else if (j == 2)
                                            {
                                                if (val < m_DCVRipLoVal)
                                                {
                                                    m_DCVRipLoVal = val;
                                                }
                                                if (val > m_DCVRipHiVal)
                                                {
                                                    m_DCVRipHiVal = val;
                                                }
                                            }
                                            else if (j == 3)
                                            {
                                                if (modval < m_DCILoVal)
                                                {
                                                    m_DCILoVal = modval;
                                                }
                                                if (modval > m_DCIHiVal)
                                                {
                                                    m_DCIHiVal = modval;
                                                }
                                            }
                                            else if (j == 4)
                                            {
                                                if (modval < m_DCIRMSLoVal)
                                                {
                                                    m_DCIRMSLoVal = modval;
                                                }
                                                if (modval > m_DCIRMSHiVal)
                                                {
                                                    m_DCIRMSHiVal = modval;
                                                }
                                            }
                                            else if (j == 5)
                                            {
                                                if (val < m_DCIRipLoVal)
                                                {
                                                    m_DCIRipLoVal = val;
                                                }
                                                if (val > m_DCIRipHiVal)
                                                {
                                                    m_DCIRipHiVal = val;
                                                }
                                            }
                                            else if (j == 6)
                                            {
                                                if (modval < m_DCWattLoVal)
                                                {
                                                    m_DCWattLoVal = modval;
                                                }
                                                if (modval > m_DCWattHiVal)
                                                {
                                                    m_DCWattHiVal = modval;
                                                }
                                            }
                                        }
                                    }
                                    else if (periphvals[i].ptype == PeriphType.DCAMPS)
                                    {
                                        // Current uses the scaled value, as plotted.
                                        if ((m_ChartData[idx].dispvals[j]) && (now < m_ZoomEnd) && (modval != Single.MaxValue))
                                        {
                                            if (modval < m_DCILoVal)
                                            {
                                                m_DCILoVal = modval;
                                            }
                                            if (modval > m_DCIHiVal)
                                            {
                                                m_DCIHiVal = modval;
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        else if (idx >= 0)
                        {
                            if (!m_ChartData[idx].gapflag)
                            {
                                for (int j = 0; j < periphvals[i].vals.Length; j++)
                                {
                                    if (m_ChartData[idx].chartdataseries[j].X.Length > 0)
                                    {
                                        m_ChartData[idx].chartdataseries[j].X.Add(now);
                                        m_ChartData[idx].chartdataseries[j].Y.Add(Single.MaxValue);
                                        m_ChartData[idx].datetime[j].Add(now);
                                        m_ChartData[idx].vals[j].Add(float.MaxValue);
                                    }
                                }
                            }
                            m_ChartData[idx].gapflag = true;
                        }

                        // Keeps the combo listing every category seen. The first label added is
                        // selected through cmbContentSet, which switches the view. DCW devices
                        // also add the DCV and DCI labels, but only DCV can be auto-selected.
                        if (periphvals[i].ptype != PeriphType.NONE)
                        {
                            string str = m_PerTypeLabels[(int)GetPeriphDataType(periphvals[i].ptype)];
                            if (cmbContent.Items.IndexOf(str) < 0)
                            {
                                cmbContentAdd(str);
                                if (cmbContent.Items.Count == 1)
                                {
                                    cmbContentSet(str);
                                }
                            }
                            if (periphvals[i].ptype == PeriphType.DCW || periphvals[i].ptype == PeriphType.DCW_TEST_FIXTURE)
                            {
                                str = m_PerTypeLabels[(int)PERIPH_DATA_TYPE.DCV];
                                if (cmbContent.Items.IndexOf(str) < 0)
                                {
                                    cmbContentAdd(str);
                                    if (cmbContent.Items.Count == 1)
                                    {
                                        cmbContentSet(str);
                                    }
                                }
                                str = m_PerTypeLabels[(int)PERIPH_DATA_TYPE.DCI];
                                if (cmbContent.Items.IndexOf(str) < 0)
                                {
                                    cmbContentAdd(str);
                                }
                            }
                        }
                    }
                }
                // Before InitChart the axes have not been assigned, so trimming and range updates
                // wait for m_InitComplete.
                if (m_InitComplete)
                {
                    CheckDataSeriesSize();
                    SetYRange();
                    if (m_YAxisRangeMenu.GetY2Active())
                    {
                        SetY2Range();
                    }
                    SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
                    SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY2);
                    SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
                }
                c1Chart1.EndUpdate();

                // Header text comes from the low/high fields just updated.
                UpdateHeader();
            }
        }

        /// <summary>
        /// Every repaint re-runs the manual layout; the resize, scroll and visibility handlers only
        /// invalidate to get here.
        /// </summary>
        private void PeriphsChart_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Steps back one zoom entry. Forward entries are kept, so butZoomForward can return to
        /// them.
        /// </summary>
        private void butZoomBack_Click(object sender, EventArgs e)
        {
            if (ZoomIdx == 0)
            {
                return;
            }
            ZoomIdx--;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;
            RefreshZoomButtons();
            FillChart();
        }

        /// <summary>
        /// Collapses the history to one full-range entry and redraws.
        /// </summary>
        private void butResetZoom_Click(object sender, EventArgs e)
        {
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            FillChart();
        }

        /// <summary>
        /// Steps forward one entry if there is one.
        /// </summary>
        private void butZoomForward_Click(object sender, EventArgs e)
        {
            if ((ZoomIdx + 1) >= ZoomList.Count())
            {
                return;
            }
            ZoomIdx++;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;
            RefreshZoomButtons();
            FillChart();
        }

        /// <summary>
        /// Pushes a new zoom window after the current one and discards any forward entries; a
        /// window equal to the current one is ignored. Example: list [full, A, B] at index 1;
        /// ZoomAdd(C) moves to index 2 and replaces B with C.
        /// </summary>
        public void ZoomAdd(DateTime dtStart, DateTime dtEnd)
        {
            if (m_ZoomStart == dtStart && m_ZoomEnd == dtEnd)
            {
                return;
            }
            ZoomIdx++;
            ZoomSet(ZoomIdx, dtStart, dtEnd);
            FillChart();
        }

        /// <summary>
        /// Forward needs an entry past the index, Back needs index &gt; 0, and Reset needs more
        /// than one entry.
        /// </summary>
        void RefreshZoomButtons()
        {
            butZoomForward.Enabled = (ZoomIdx < ZoomList.Count() - 1);
            butResetZoom.Enabled = (ZoomList.Count() > 1);
            butZoomBack.Enabled = (ZoomIdx > 0);
        }

        /// <summary>
        /// An index at or past the end appends a new entry. Otherwise the entry is overwritten and
        /// everything after it removed. Callers pass at most ZoomList.Count, so ZoomIdx stays a
        /// valid index.
        /// </summary>
        void ZoomSet(int idx, DateTime dtstart, DateTime dtend)
        {
            ZoomIdx = idx;

            if (ZoomIdx >= ZoomList.Count)
            {
                ZoomLoc zl = new ZoomLoc();
                zl.start = dtstart;
                zl.end = dtend;
                ZoomList.Add(zl);
            }
            else
            {
                ZoomList[ZoomIdx].start = dtstart;
                ZoomList[ZoomIdx].end = dtend;
                int rmcnt = ZoomList.Count - ZoomIdx - 1;
                if (rmcnt > 0)
                {
                    ZoomList.RemoveRange(ZoomIdx + 1, rmcnt);
                }
            }
            m_ZoomStart = dtstart;
            m_ZoomEnd = dtend;
            RefreshZoomButtons();
        }

        /// <summary>
        /// A blanked end picker (CustomFormat " ") means an open end. Start after end is refused
        /// with a message.
        /// </summary>
        private void butSetZoom_Click(object sender, EventArgs e)
        {
            DateTime dtstart = this.dtZoomStart.Value;
            DateTime dtend = this.dtZoomEnd.Value;
            if (dtZoomEnd.CustomFormat == " ")
            {
                dtend = DateTime.MaxValue;
            }
            if (dtstart > dtend)
            {
                MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                return;
            }
            ZoomAdd(dtstart, dtend);
        }

        /// <summary>
        /// Same checks as the Set button, but the window goes to MainForm.ZoomSetAll instead of
        /// this chart's history.
        /// </summary>
        private void butSetAll_Click(object sender, EventArgs e)
        {
            DateTime dtstart = this.dtZoomStart.Value;
            DateTime dtend = this.dtZoomEnd.Value;
            if (dtZoomEnd.CustomFormat == " ")
            {
                dtend = DateTime.MaxValue;
            }
            if (dtstart > dtend)
            {
                MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                return;
            }
            MainForm.ZoomSetAll(dtstart, dtend);
        }
        /// <summary>
        /// Repaint callback handed to RegionsDialog.
        /// </summary>
        void Redraw()
        {
            this.c1Chart1.Invalidate();
        }

        /// <summary>
        /// Opens the band editor on the current category's list, passed by ref so edits land in the
        /// field that c1Chart1_PaintPlotArea draws. The DCW view has no band list, so Setup is not
        /// called for it. Afterwards the custom colors are stored and the region manager saves.
        /// </summary>
        private void Regions_Click(object sender, EventArgs e)
        {
            RegionsDialog rd = new RegionsDialog();
            if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
            {
                rd.Setup(ref m_THRegionList, RegionsDialog.ChartID.Peripherals_TempHum, Redraw, MainForm.Get().m_RegionManager.GetRegionColorList());
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
            {
                rd.Setup(ref m_DCVRegionList, RegionsDialog.ChartID.Peripherals_DCV, Redraw, MainForm.Get().m_RegionManager.GetRegionColorList());
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
            {
                rd.Setup(ref m_DCIRegionList, RegionsDialog.ChartID.Peripherals_DCI, Redraw, MainForm.Get().m_RegionManager.GetRegionColorList());
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
            {
                rd.Setup(ref m_DURegionList, RegionsDialog.ChartID.Peripherals_Dust, Redraw, MainForm.Get().m_RegionManager.GetRegionColorList());
            }
            else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
            {
                rd.Setup(ref m_APRegionList, RegionsDialog.ChartID.Peripherals_AirP, Redraw, MainForm.Get().m_RegionManager.GetRegionColorList());
            }
            rd.ShowDialog();
            MainForm.Get().m_RegionManager.SetRegionColorList(rd.GetCustomColors());
            MainForm.Get().m_RegionManager.SaveToRegistry();
            DrawForm();
        }

        /// <summary>
        /// Annotations get the click first. When they take it, a "Regions" entry is added to the
        /// context menu for categories that have band lists. A right click then goes to the Y-axis
        /// range menu. A left click on a chart with series starts a drag zoom at the data time
        /// under the cursor.
        /// </summary>
        private void c1Chart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (GetActiveAnnotations().Annot_MouseDown(e))
            {
                if (m_PeriphDataType == PERIPH_DATA_TYPE.TH ||
                    m_PeriphDataType == PERIPH_DATA_TYPE.DCV ||
                    m_PeriphDataType == PERIPH_DATA_TYPE.DCI ||
                    m_PeriphDataType == PERIPH_DATA_TYPE.DU ||
                    m_PeriphDataType == PERIPH_DATA_TYPE.AP)
                {
                    contextMenuStrip1.Items.Add("Regions", null, Regions_Click);
                }
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                if (m_YAxisRangeMenu.MouseDown(sender, e))
                {
                    return;
                }
            }
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
            {
                return;
            }
            if (c1Chart1.ChartArea.PlotArea.Size.Width < 0)
            {
                return;
            }
            // Widened by 1 px each side so a press on the plot border still maps to a time. X is
            // clamped into this span.
            int plotXStart = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int plotXEnd = plotXStart + c1Chart1.ChartArea.PlotArea.Size.Width + 1;

            double xt = 0, yt = 0;
            int X = e.X;
            if (X < plotXStart)
            {
                X = plotXStart;
            }
            if (X > plotXEnd)
            {
                X = plotXEnd;
            }
            // X becomes a data coordinate; the time axis value is an OLE Automation date. The drag
            // starts only if the conversion reports success.
            if (c1Chart1.ChartGroups[0].CoordToDataCoord(X, 0, ref xt, ref yt))
            {
                m_DragZoomStart = DateTime.FromOADate(xt);
                m_ZoomActive = true;
                m_ZoomStartX = X;
                m_ZoomEndX = X;
            }
        }

        /// <summary>
        /// A moving annotation takes priority. During a drag zoom the end x is clamped to the plot
        /// area and the chart invalidated so the rectangle follows the mouse. Otherwise the
        /// annotation set may change the cursor.
        /// </summary>
        private void c1Chart1_MouseMove(object sender, MouseEventArgs e)
        {
            Cursor tmpCursor;
            SiteAnalyzer.Annotations c1a = GetActiveAnnotations();
            //Call this first so that if moving an Annotation is occurring we can abort further processing
            if (c1a.Annot_MouseMove(e))
                return;
            if (m_ZoomActive)
            {
                int plotXStart = c1Chart1.ChartArea.PlotArea.Location.X;
                int plotXEnd = plotXStart + c1Chart1.ChartArea.PlotArea.Size.Width;
                if (e.X < plotXStart)
                {
                    m_ZoomEndX = plotXStart;
                }
                else if (e.X > plotXEnd)
                {
                    m_ZoomEndX = plotXEnd;
                }
                else
                {
                    m_ZoomEndX = e.X;
                }
                c1Chart1.Invalidate(true);
            }
            else
            {
                //Call this after m_ZoomActive because moving an annotation has higher priority than adding an Annotation Line
                tmpCursor = Cursor;
                if (c1a.AnnotCursor(e, ref tmpCursor))
                {
                    this.Cursor = tmpCursor;
                }
            }
        }

        /// <summary>
        /// Ends a drag zoom. Releasing past the plot's right edge keeps the current zoom end,
        /// possibly open-ended. Reversed drags are swapped: a drag from 12:00 back to 11:00 zooms
        /// 11:00-12:00. Only spans over 5 s create a history entry, so a 3 s drag just redraws.
        /// </summary>
        private void c1Chart1_MouseUp(object sender, MouseEventArgs e)
        {
            if (GetActiveAnnotations().Annot_MouseUp(e))
                return;
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
            {
                return;
            }
            if (!m_ZoomActive)
            {
                return;
            }
            m_ZoomActive = false;

            int plotXStart = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int plotXEnd = plotXStart + c1Chart1.ChartArea.PlotArea.Size.Width + 1;

            DateTime start = m_DragZoomStart;
            DateTime end;
            double xt = 0;
            double yt = 0;
            int X = e.X;
            if (X > plotXEnd)
            {
                end = m_ZoomEnd;
            }
            else
            {
                if (X < plotXStart)
                {
                    X = plotXStart;
                }
                if (!c1Chart1.ChartGroups[0].CoordToDataCoord(X, 0, ref xt, ref yt))
                {
                    return;
                }
                end = DateTime.FromOADate(xt);
            }

            if (start >= end)
            {
                DateTime t = start;
                start = end;
                end = t;
            }
            TimeSpan ts = new TimeSpan();
            ts = end.Subtract(start);
            if ((Math.Abs(ts.TotalSeconds)) > 5)
            {
                ZoomIdx++;
                ZoomSet(ZoomIdx, start, end);
            }

            FillChart();
            this.Invalidate(true);
        }

        /// <summary>
        /// The active annotation set draws its marks on the chart.
        /// </summary>
        private void c1Chart1_Paint(object sender, PaintEventArgs e)
        {
            GetActiveAnnotations().Annot_PaintPlotArea(c1Chart1, e.Graphics);
        }

        /// <summary>
        /// Fills a horizontal band between two Y values, ordered and clamped to the Y axis, then
        /// mapped to pixels linearly from the plot top. Example: axis 0..100, plot 200 px high,
        /// band 20..50 gives ymxy = 100 and ymny = 160, so a 60 px rectangle starting 100 px down.
        /// </summary>
        void DrawRegion(C1Chart ch, Graphics g, float min, float max, Color c)
        {
            if (min > max)
            {
                float t = min;
                min = max;
                max = t;
            }
            float axisMin = (float)ch.ChartArea.AxisY.Min;
            float axisMax = (float)ch.ChartArea.AxisY.Max;

            if (min < axisMin)
            {
                min = axisMin;
            }
            else if (min > axisMax)
            {
                min = axisMax;
            }
            if (max > axisMax)
            {
                max = axisMax;
            }
            else if (max < axisMin)
            {
                max = axisMin;
            }
            int x = ch.ChartArea.PlotArea.Location.X;
            int y = ch.ChartArea.PlotArea.Location.Y;
            int w = ch.ChartArea.PlotArea.Size.Width;
            int h = ch.ChartArea.PlotArea.Size.Height;

            float d = axisMax - axisMin;
            float ymxy = (axisMax - max) / d * (float)(h);
            float ymny = (axisMax - min) / d * (float)(h);

            Brush br = new SolidBrush(c);
            g.FillRectangle(br, x, y + ymxy, w, ymny - ymxy);
        }

        /// <summary>
        /// Draws the enabled value bands of the current category behind the data when series exist,
        /// then the drag rectangle while a zoom drag is active.
        /// </summary>
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count > 0)
            {
                List<ColorRegion> regionlist = new List<ColorRegion>();
                if (m_PeriphDataType == PERIPH_DATA_TYPE.TH)
                {
                    regionlist = m_THRegionList;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                {
                    regionlist = m_DCVRegionList;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                {
                    regionlist = m_DCIRegionList;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
                {
                    regionlist = m_DURegionList;
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.AP)
                {
                    regionlist = m_APRegionList;
                }
                if (regionlist.Count() > 0)
                {
                    for (int i = 0; i < regionlist.Count(); i++)
                    {
                        if (regionlist[i].enable)
                        {
                            DrawRegion(c1Chart1, e.Graphics, regionlist[i].ymin, regionlist[i].ymax, Color.FromArgb(regionlist[i].color));
                        }
                    }
                }
            }

            if (!m_ZoomActive)
            {
                return;
            }
            Pen p = new Pen(Color.DarkGray);
            p.Width = 2;
            int pox;
            if (m_ZoomStartX < m_ZoomEndX)
            {
                pox = m_ZoomStartX;
            }
            else
            {
                pox = m_ZoomEndX;
            }
            Rectangle rr = new Rectangle(pox, c1Chart1.ChartArea.PlotArea.Location.Y,
                                         Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
            e.Graphics.DrawRectangle(p, rr);
        }

        /// <summary>
        /// Builds the tooltip text: point time, series label and value with decimals by category
        /// (DCV and DCI 2, DU 0, others 1). It also hands the text to the active annotation set.
        /// </summary>
        private void c1Chart1_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {

            if (e.PointIndex >= 0)
            {
                if (c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Count == 0)
                {
                    return;
                }
                ChartDataSeries s = c1Chart1.ChartGroups.ChartGroupsCollection[e.GroupIndex].ChartData.SeriesList[e.SeriesIndex];
                string ttstr = Convert.ToDateTime(s.X[e.PointIndex]).ToString("MMM dd, yy HH:mm:ss") + "\r\n";
                ttstr += s.Label + ": ";
                float val = (float)s.Y[e.PointIndex];
                if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV)
                {
                    ttstr += val.ToString("0.00");
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DU)
                {
                    ttstr += val.ToString("0");
                }
                else if (m_PeriphDataType == PERIPH_DATA_TYPE.DCI)
                {
                    ttstr += val.ToString("0.00");
                }
                else
                {
                    ttstr += val.ToString("0.0");
                }
                e.TooltipText = ttstr;
                GetActiveAnnotations().SetLastToolTip(e, ttstr, 0, s);
            }
        }

        /// <summary>
        /// When leaving a DC view, the other two DC annotation sets copy the horizontal rulers of
        /// the set being left, so rulers carry across the DCV, DCI and DCW views. It saves the
        /// legend state of the old category, switches, and restores the new category's legend
        /// before rebuilding. Setting Checked raises CheckedChanged, which writes back the same
        /// value and sets the legend.
        /// </summary>
        private void cmbContent_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_PeriphDataType == PERIPH_DATA_TYPE.DCV || m_PeriphDataType == PERIPH_DATA_TYPE.DCI || m_PeriphDataType == PERIPH_DATA_TYPE.DCW)
            {
                PERIPH_DATA_TYPE lastType = m_PeriphDataType;
                SiteAnalyzer.Annotations c1ap = GetActiveAnnotations();
                if (lastType != PERIPH_DATA_TYPE.DCV)
                    m_c1ChartAnnotDCV.SyncHorizRulers(c1ap);
                if (lastType != PERIPH_DATA_TYPE.DCI)
                    m_c1ChartAnnotDCI.SyncHorizRulers(c1ap);
                if (lastType != PERIPH_DATA_TYPE.DCW)
                    m_c1ChartAnnotDCW.SyncHorizRulers(c1ap);
            }
            m_LegendVisible[(int)m_PeriphDataType] = chkLegend.Checked;
            m_PeriphDataType = GetPeriphDataType(cmbContent.Text);
            chkLegend.Checked = m_LegendVisible[(int)m_PeriphDataType];
            FillChart();
        }

        /// <summary>
        /// Refills a combo with one label per category present, adding DCV and DCI for DCW items.
        /// HTEMP items add "T/H", which merges with TH.
        /// </summary>
        public static void FillContentComboBox(ComboBox combobox, List<PeriphItem> periphlist)
        {
            combobox.Items.Clear();
            for (int i=0;i<periphlist.Count;i++)
            {
                string str = m_PerTypeLabels[(int)periphlist[i].perdatatype];
                if (combobox.Items.IndexOf(str) < 0)
                {
                    combobox.Items.Add(str);
                }
                if (periphlist[i].perdatatype == PERIPH_DATA_TYPE.DCW)
                {
                    str = m_PerTypeLabels[(int)PERIPH_DATA_TYPE.DCV];
                    if (combobox.Items.IndexOf(str) < 0)
                    {
                        combobox.Items.Add(str);
                    }
                    str = m_PerTypeLabels[(int)PERIPH_DATA_TYPE.DCI];
                    if (combobox.Items.IndexOf(str) < 0)
                    {
                        combobox.Items.Add(str);
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the channel labels of the active annotations after note edits. The pid is taken
        /// before the first " - " and the suffix after the last. Example: "12-2 - Old - Temp" with
        /// note "New" becomes "12-2 - New - Temp". A label without " - " gives an empty pid and
        /// matches no item unless one has an empty pidstr.
        /// </summary>
        void FixAnnotations()
        {
            SiteAnalyzer.Annotations c1a = GetActiveAnnotations();
            for (int i = 0; i < c1a.m_AnnotList.Count(); i++)
            {
                string chan = c1a.m_AnnotList[i].chan;
                int idx = chan.IndexOf(" - ");
                string pidstr = "";
                if (idx > 0)
                {
                    pidstr = chan.Substring(0, idx);
                }
                idx = chan.LastIndexOf(" - ");
                string pid2 = "";
                if (idx > 0)
                {
                    pid2 = chan.Substring(idx + 3);
                }
                for (int j = 0; j < m_ChartData.Count(); j++)
                {
                    if (m_ChartData[j].pidstr == pidstr)
                    {
                        string newchan = pidstr + " - ";
                        if (m_ChartData[j].note != "")
                        {
                            newchan += m_ChartData[j].note + " - ";
                        }
                        newchan += pid2;
                        c1a.m_AnnotList[i].chan = newchan;
                    }
                }
            }
        }

        void ChangeTempMode(int tempmode)
        {
        }

        /// <summary>
        /// The dialog gets m_ChartData itself, so its edits apply directly. The temp mode is saved.
        /// For each item with a changed note, "pid-chan" is parsed into a numeric pid and a
        /// zero-based channel, and the note is stored in the matching PeriphConfig. Example: "17-3"
        /// gives pid 17, channel 2; "17" gives channel 0.
        /// </summary>
        private void butChannels_Click(object sender, EventArgs e)
        {
            PeriphChansDialog d = new PeriphChansDialog();
            d.m_TempMode = m_TempMode;
            d.m_PeriphList = m_ChartData;
            d.m_PeriphType = GetPeriphDataType();
            d.ShowDialog();
            int newtempmode = d.m_TempMode;
            SaveTempMode(newtempmode);
            if (newtempmode != m_TempMode)
            {
                ChangeTempMode(newtempmode);
            }
            int i;
            bool written = false;
            List<PeriphConfig> pcfglist = MainMenu.GetPeriphConfig();
            for (i = 0; i < m_ChartData.Count(); i++)
            {
                UInt32 pid = 0;
                int channum = 0;
                string ps = m_ChartData[i].pidstr, chanstr = "", note = "";
                if (m_ChartData[i].notechanged)
                {
                    m_ChartData[i].notechanged = false;
                    written = true;
                    // "-bat" items skip parsing, so pid stays 0 and the note written is empty.
                    if (!ps.Contains("-bat"))
                    {
                        if (ps.Contains('-'))
                        {
                            int idx = ps.IndexOf('-');
                            chanstr = ps.Substring(idx + 1);
                            ps = ps.Substring(0, idx);
                        }
                        try
                        {
                            pid = Convert.ToUInt32(ps);
                            if (chanstr.Length > 0)
                            {
                                channum = Convert.ToInt32(chanstr) - 1;
                            }
                            note = m_ChartData[i].note;
                        }
                        catch
                        { }
                    }
                    for (int j = 0; j < pcfglist.Count(); j++)
                    {
                        if (pcfglist[j].pid == pid)
                        {
                            pcfglist[j].notes[channum] = note;
                            break;
                        }
                    }
                }
            }
            // Annotation labels are updated, the notes written only if any changed, and the chart
            // rebuilt so new labels show.
            FixAnnotations();
            if (written)
            {
                MainMenu.WritePeriphNotes(ref pcfglist);
            }
            FillChart();
        }

        /// <summary>
        /// Renders the whole panel (heading, info lines and chart) into a 32-bit bitmap and passes
        /// it to the button to save in the chosen way. r serves only for its size.
        /// </summary>
        private void butCapture_Click(object sender, PictureButton.PictureButtonEventArgs e)
        {
            Rectangle r = new Rectangle(this.panel1.Location.X, this.panel1.Location.Y, this.panel1.Width, this.panel1.Height);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            this.panel1.DrawToBitmap(bmp, new Rectangle(0, 0, panel1.Width, panel1.Height));
            butCapture.SaveBitmap(bmp, e.SavingType);
        }

        /// <summary>
        /// Lets other code set this chart's save type.
        /// </summary>
        public void SetPicSaveType(PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }

        /// <summary>
        /// Reports a save-type change made on this button to MainForm.SetPicSaveType.
        /// </summary>
        private void butCapture_SaveTypeChanged(object sender, PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(butCapture.SavingType);
        }

        /// <summary>
        /// Invalidating leads to PeriphsChart_Paint, which re-runs the layout.
        /// </summary>
        private void PeriphsChart_SizeChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void PeriphsChart_Resize(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void PeriphsChart_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate(true);
        }

        private void PeriphsChart_VisibleChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Restores the normal date format when the start picker is clicked.
        /// </summary>
        private void dtZoomStart_MouseDown(object sender, MouseEventArgs e)
        {
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
        }

        /// <summary>
        /// A blanked end picker becomes a real date, set to now, on first click, so the open end
        /// can be edited.
        /// </summary>
        private void dtZoomEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (dtZoomEnd.CustomFormat == " ")
            {
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = DateTime.Now;
            }
        }

        /// <summary>
        /// The shared edit box forwards keys to the active annotation set.
        /// </summary>
        private void AnnotEdit_KeyDown(object sender, KeyEventArgs e)
        {
            GetActiveAnnotations().AnnotEdit_KeyDown(sender, e);
        }

        /// <summary>
        /// Forwards leaving the shared edit box to the active annotation set.
        /// </summary>
        private void AnnotEdit_Leave(object sender, EventArgs e)
        {
            GetActiveAnnotations().AnnotEdit_Leave(sender, e);
        }

        /// <summary>
        /// Forwards text changes in the shared edit box to the active annotation set.
        /// </summary>
        private void AnnotEdit_TextChanged(object sender, EventArgs e)
        {
            GetActiveAnnotations().Annot_TextChanged(sender, e);
        }
        
        /// <summary>
        /// Stores the choice for the current category and applies it. The repaint runs DrawForm,
        /// which resizes the plot area for the legend.
        /// </summary>
        private void chkLegend_CheckedChanged(object sender, EventArgs e)
        {
            m_LegendVisible[(int)m_PeriphDataType] = chkLegend.Checked;
            c1Chart1.Legend.Visible = chkLegend.Checked;
            Invalidate();
        }

    }
}
