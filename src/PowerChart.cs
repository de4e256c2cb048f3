/*
 * Shows a live, zoomable power chart. Each sample of apparent, real and reactive power enters
 * through AddChartData, which can be called from another thread and is marshalled onto the UI
 * thread. The sample is appended to nine chart series per quantity and to parallel backing lists
 * that are used to trim old data. FillChart picks the plotted series from the checkboxes and the
 * power source type, recomputes the Y range from the points inside the zoom window and re-lays out
 * the form. Zoom windows form a back/forward history in ZoomList indexed by ZoomIdx; mouse drags,
 * date pickers and zoom buttons change m_ZoomStart/m_ZoomEnd and then call FillChart. Layout is
 * recomputed in Paint handlers, and a shared Annotations object gets first claim on chart mouse
 * and paint events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.C1Chart;
 using NorvoRoFunctions;
using SiteAnalyzer;

namespace AlveLix
{
    public partial class PowerChart : Form
    {
        /// <summary>
        /// Columns per quantity in the channel grid: L1, L2, L3 and Tot, matching the four
        /// checkboxes per row wired up in the constructor.
        /// </summary>
        const int POWER_CHANS = 4;
        /// <summary>
        /// Nine data slots per quantity: 0-2 are per-line values, 3 is their sum, 4 is a separately
        /// reported total, 5-7 are a second per-line set and 8 is that set's sum. For example, 4 *
        /// 2 + 1 = 9.
        /// </summary>
        const int POWER_DATA_CHANS = (POWER_CHANS * 2) + 1;

        /// <summary>
        /// True only between a left-button press on the plot and its release; it gates the
        /// rubber-band drawing and the zoom on mouse up.
        /// </summary>
        bool m_ZoomActive = false;
        /// <summary>
        /// Pixel x positions of the rubber band, kept inside the plot area so the rectangle drawn
        /// in c1Chart1_PaintPlotArea stays inside the plot.
        /// </summary>
        int m_ZoomStartX = 0;
        int m_ZoomEndX = 0;
        /// <summary>
        /// The visible time window. DateTime.MinValue and DateTime.MaxValue mean unbounded on that
        /// side, and every range check and label test compares against these exact values.
        /// </summary>
        DateTime m_ZoomStart = DateTime.MinValue;
        /// <summary>
        /// Data time under the cursor at mouse down; it becomes one end of the zoom window when the
        /// drag ends.
        /// </summary>
        DateTime m_DragZoomStart = DateTime.MinValue;
        DateTime m_ZoomEnd = DateTime.MaxValue;
        
        /// <summary>
        /// One label per data slot, indexed like the series arrays, so slot 4 and slot 8 both read
        /// "Tot".
        /// </summary>
        String[] POWERCHAN_LABELS = { "L1", "L2", "L3", "Tot", "Tot", "L1", "L2", "L3", "Tot"};
        /// <summary>
        /// Set when a manual Y range resolves to lo &gt; hi; while it is set, SetYRange leaves the
        /// axis untouched.
        /// </summary>
        bool m_YRangeInvalid = false;
        /// <summary>
        /// Limits the "Invalid Number" message box to one showing per FillChart, because SetYRange
        /// also runs on every incoming sample.
        /// </summary>
        bool m_YRangeErrShown = false;


        int m_SelectedChan = 1;

        /// <summary>
        /// Colors are handed out round robin across all 27 series, so they wrap. Slot i gets KVA
        /// color 3i mod 16; for slot 5 that is index 15 for KVA, then 0 (Red, the same as L1 KVA)
        /// for KW and 1 for KVAR.
        /// </summary>
        Color[] SeriesColorTable = 
        {
            Color.Red,
            Color.Black,
            Color.Blue,
            Color.DarkKhaki,
            Color.DarkMagenta,
            Color.DarkOliveGreen,
            Color.DarkOrange,
            Color.DarkOrchid,
            Color.DarkRed,
            Color.DarkSalmon,
            Color.DarkSeaGreen,
            Color.DarkSlateBlue,
            Color.DarkTurquoise,
            Color.GreenYellow,
            Color.DeepPink,
            Color.DarkGoldenrod
        };

        YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();

        /// <summary>
        /// Fourteen range settings are created and defaulted to auto in the constructor, but only
        /// entry 0 is passed to the menu here.
        /// </summary>
        YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[14];

        /// <summary>
        /// The regid set in the constructor is the key GetRangeList uses to load the saved range
        /// list.
        /// </summary>
        YAxisRangeMenu.RangeList m_RangeList = new YAxisRangeMenu.RangeList();
        /// <summary>
        /// Y axis mode and bounds pulled from the range menu on each FillChart. Min/max are user
        /// strings that may be a plain number or a percentage with a trailing %.
        /// </summary>
        bool m_YAxisAuto = true;
        String m_YAxisMin = "";
        String m_YAxisMax = "";

        /// <summary>
        /// Each array holds POWER_DATA_CHANS series that keep points even while not plotted, so
        /// toggling a checkbox only changes which series are in the chart's SeriesList.
        /// </summary>
        ChartDataSeries[] m_KVADataSeries;
        ChartDataSeries[] m_KWDataSeries;
        ChartDataSeries[] m_KVARDataSeries;

        private delegate void AddChartDataCallback(MSG_POWER_DISPVALS2 powervals);
        private delegate void InitChartCallback();
        /// <summary>
        /// Runs the first fill once enough samples exist; called from AddChartData, possibly off
        /// the UI thread.
        /// </summary>
        void InitChart()
        {
            // label1 serves only as a handle for the thread check; any control created on the
            // form's thread would do the same.
            if (label1.InvokeRequired)
            {
                InitChartCallback cb = new InitChartCallback(InitChart);
                try
                {
                    this.Invoke(cb);
                }
                catch (System.ObjectDisposedException e)
                {
                    // An ObjectDisposedException means the form was closed while a worker was
                    // still delivering; the call is dropped after logging.
                    Console.WriteLine(e);
                }
                return; // must return to INVOKE because the callback will handle it
            }
            
            FillChart();
            this.Invalidate(true);

            // From now on AddChartData trims and rescales on each sample instead of waiting to
            // initialise.
            m_InitComplete = true;
        }

        private delegate void UpdateHeaderCallback();
        /// <summary>
        /// Clears the three heading labels after every sample, using the same marshal-to-UI-thread
        /// pattern as InitChart.
        /// </summary>
        void UpdateHeader()
        {
            if (labHeading1.InvokeRequired)
            {
                UpdateHeaderCallback cb = new UpdateHeaderCallback(UpdateHeader);
                try
                {
                    this.Invoke(cb);
                }
                catch (System.ObjectDisposedException e)
                {
                    Console.WriteLine(e);
                }
                return; // must return to INVOKE because the callback will handle it
            }

            labHeading1.Text = "";
            labHeading2.Text = "";
            labHeading3.Text = "";
        }

        /// <summary>
        /// Set after the first non-sampling sample so that only one gap marker is inserted per stop
        /// in sampling; cleared when sampling resumes.
        /// </summary>
        bool m_GapFlag = false;
        bool m_InitComplete = false;

        /// <summary>
        /// StartDate and EndDate are not referenced anywhere in this class.
        /// </summary>
        DateTime StartDate;
        DateTime EndDate;
        /// <summary>
        /// Position in ZoomList of the window currently shown; back/forward move it without
        /// changing the list.
        /// </summary>
        int ZoomIdx;

        List<ZoomLoc> ZoomList = new List<ZoomLoc>();

        SiteAnalyzer.Annotations m_c1Chart1Annot;

        /// <summary>
        /// One entry in the zoom history, holding the window bounds with the same MinValue/MaxValue
        /// convention as m_ZoomStart/m_ZoomEnd.
        /// </summary>
        class ZoomLoc
        {
            public DateTime start;
            public DateTime end;

            public ZoomLoc()
            { }
        }
            
        /// <summary>
        /// Backing copies of every point, index-aligned with each other and with the series, so
        /// CheckDataSeriesSize can drop the same count from all of them and copy the rest back into
        /// the series.
        /// </summary>
        List<DateTime> m_DateVals;
        List<float>[] m_KVAData;
        List<float>[] m_KWData;
        List<float>[] m_KVARData;

        /// <summary>
        /// Checkbox grids per quantity, indexed 0-3 as L1, L2, L3, Tot, so index 3 always means the
        /// total column.
        /// </summary>
        CheckBox[] m_chkKVAData = new CheckBox[POWER_CHANS];
        CheckBox[] m_chkKWData = new CheckBox[POWER_CHANS];
        CheckBox[] m_chkKVARData = new CheckBox[POWER_CHANS];


        /// <summary>
        /// Running min/max. A reset sets lo to float.MaxValue and hi to float.MinValue so the first
        /// real value replaces both.
        /// </summary>
        class LoHiVals
        {
            public float lo;
            public float hi;
            public LoHiVals()
            { }
        }

        LoHiVals m_KVALoHiVals = new LoHiVals();
        LoHiVals m_KWLoHiVals = new LoHiVals();
        LoHiVals m_KVARLoHiVals = new LoHiVals();
        /// <summary>
        /// Union of the three per-quantity ranges; SetYRange sizes the Y axis from it.
        /// </summary>
        LoHiVals m_ChartLoHiVals = new LoHiVals();

        public PowerChart()
        {
            // InitializeComponent must come first because InitChartData and the checkbox arrays
            // below reference designer controls.
            InitializeComponent();

            InitChartData();

            m_chkKVAData[0] = chkL1KVA;
            m_chkKVAData[1] = chkL2KVA;
            m_chkKVAData[2] = chkL3KVA;
            m_chkKVAData[3] = chkTotKVA;

            m_chkKWData[0] = chkL1KW;
            m_chkKWData[1] = chkL2KW;
            m_chkKWData[2] = chkL3KW;
            m_chkKWData[3] = chkTotKW;

            m_chkKVARData[0] = chkL1KVAR;
            m_chkKVARData[1] = chkL2KVAR;
            m_chkKVARData[2] = chkL3KVAR;
            m_chkKVARData[3] = chkTotKVAR;

            // The range menu is given FillChart as a callback, so choosing a Y range from the
            // context menu refills and rescales the chart.
            m_YAxisRangeMenu.Init("Power", contextMenuStrip1, c1Chart1, new YAxisRangeMenu.FillChartFunc(this.FillChart));
            
            for (int i = 0; i < m_AxisRanges.Length; i++)
            {
                m_AxisRanges[i] = new YAxisRangeMenu.AxisRange();
                m_AxisRanges[i].auto = true;
                m_AxisRanges[i].min = "";
                m_AxisRanges[i].max = "";
            }

            m_RangeList.regid = "PowerRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_RangeList);
            m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_RangeList);

            // Annotations share the chart's context menu and the hidden AnnotEdit box; vertical
            // readouts have no unit and two decimals.
            m_c1Chart1Annot = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1Chart1Annot.SetVertUnit("");
            m_c1Chart1Annot.SetVerRulerDecPlaces(2);

            labDate.Text = "";
        }
        /// <summary>
        /// Taken by ref because it replaces the array slot with a new instance; the caller then
        /// sets color and label on that instance.
        /// </summary>
        void InitChartDataSeries(ref ChartDataSeries cds)
        {
            cds = new ChartDataSeries();
            ChartSymbolStyle css = new ChartSymbolStyle();
            ChartLineStyle cls = new ChartLineStyle();

            css.Shape = SymbolShapeEnum.None;
            cds.SymbolStyle = css;

            cls.Thickness = 2;
            cds.LineStyle = cls;

            cds.Display = SeriesDisplayEnum.Show;

            cds.LineStyle.MiterLimit = 0;
            cds.PointData.Clear();
        }

        /// <summary>
        /// Builds all 27 series and their backing lists once, at construction; later code only adds
        /// or clears points, never recreates them.
        /// </summary>
        void InitChartData()
        {
            int i;

            m_KVADataSeries = new ChartDataSeries[POWER_DATA_CHANS];
            m_KWDataSeries = new ChartDataSeries[POWER_DATA_CHANS];
            m_KVARDataSeries = new ChartDataSeries[POWER_DATA_CHANS];

            int colorindex = 0;
            for (i = 0; i < POWER_DATA_CHANS; i++)
            {
                InitChartDataSeries(ref m_KVADataSeries[i]);
                m_KVADataSeries[i].LineStyle.Color = SeriesColorTable[colorindex];
                m_KVADataSeries[i].Label = POWERCHAN_LABELS[i] + " KVA";
                // Advancing after each series rather than each slot gives KVA, KW and KVAR of one
                // slot three different colors.
                colorindex = (colorindex + 1) % SeriesColorTable.Length;

                InitChartDataSeries(ref m_KWDataSeries[i]);
                m_KWDataSeries[i].LineStyle.Color = SeriesColorTable[colorindex];
                m_KWDataSeries[i].Label = POWERCHAN_LABELS[i] + " KW";
                colorindex = (colorindex + 1) % SeriesColorTable.Length;

                InitChartDataSeries(ref m_KVARDataSeries[i]);
                m_KVARDataSeries[i].LineStyle.Color = SeriesColorTable[colorindex];
                m_KVARDataSeries[i].Label = POWERCHAN_LABELS[i] + " KVAR";
                colorindex = (colorindex + 1) % SeriesColorTable.Length;
            }

            c1Chart1.Legend.Visible = true;
            c1Chart1.Legend.Compass = CompassEnum.East;
            // X values are DateTimes, shown with the manual date format; SetXRange feeds the axis
            // OLE Automation dates to match.
            c1Chart1.ChartArea.AxisX.AnnoFormat = FormatEnum.DateManual;
            c1Chart1.ChartArea.AxisX.AnnoFormatString = "MM/dd HH:mm:ss";

            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0;
            c1Chart1.ChartArea.AxisX.AutoMin = true;
            c1Chart1.ChartArea.AxisX.AutoMax = true;

            m_DateVals = new List<DateTime>();
            m_KVAData = new List<float>[POWER_DATA_CHANS];
            m_KWData = new List<float>[POWER_DATA_CHANS];
            m_KVARData = new List<float>[POWER_DATA_CHANS];

            for (int index = 0; index < m_KVAData.Length; index++)
            {
                m_KVAData[index] = new List<float>();
                m_KWData[index] = new List<float>();
                m_KVARData[index] = new List<float>();
            }

        }


        void CheckLoHi(MSG_POWER_DISPVALS2 powervals)
        {
        }
        /// <summary>
        /// Widens lohivals to include val. float.MaxValue is the no-data marker used for failed
        /// reads and gaps and is skipped, so those points never stretch the axis.
        /// </summary>
        void GetLoHiValue(float val, LoHiVals lohivals)
        {
            if (val != float.MaxValue)
            {
                if (val < lohivals.lo)
                {
                    lohivals.lo = val;
                }
                if (val > lohivals.hi)
                {
                    lohivals.hi = val;
                }
            }

        }

        /// <summary>
        /// Appends one sample for one quantity to all nine slots. Inputs are divided by 1000 and
        /// made absolute. powervals[0..2] fill slots 0-2 and their sum fills 3; powervals[3] fills
        /// 4; powervals[4..6] fill 5-7 and their sum fills 8. For example, inputs 1500, -2000 and
        /// 500 give 1.5, 2 and 0.5, with total 4. Only the slots that match the current power
        /// source and are checked widen lohivals, and this per-sample widening does not look at the
        /// zoom window.
        /// </summary>
        void AddChartDataToSeries(ChartDataSeries[] cds, List<float>[] datavals, float[] powervals, LoHiVals lohivals, CheckBox[] chks)
        {
            int i;
            DateTime dtnow = DateTime.Now;
            float[] power_data = new float[POWER_CHANS];

            // The sum starts at zero and is accumulated in the loop, unless a failed read forces
            // it to the no-data marker.
            power_data[3] = 0;
            for (i = 0; i < 3; i++)
            {
                cds[i].X.Add(dtnow);

                // On a failed read every point of this sample is float.MaxValue, so the X and Y
                // arrays and backing lists still grow in step.
                if (MeterForm.m_GetDispValsFail == true)
                {
                    power_data[i] = float.MaxValue;
                    power_data[3] = float.MaxValue;
                }
                else {
                    power_data[i] = Math.Abs(powervals[i] / 1000.0F);
                    power_data[3] += power_data[i];
                }
                cds[i].Y.Add(power_data[i]);

                datavals[i].Add(power_data[i]);
            }
            i = 3;
            cds[i].X.Add(dtnow);
            cds[i].Y.Add(power_data[3]);

            datavals[i].Add(power_data[3]);

            // For WYE, the four checked columns map directly to slots 0-3, which power_data holds
            // at this point.
            if (MainMenu.GetPowerSource() == MainMenu.PowerSourceType.WYE)
            {
                for (int index = 0; index < chks.Length; index++)
                {
                    if (chks[index].Checked == true)
                    {
                        GetLoHiValue(power_data[index], lohivals);
                    }
                }
            }

            i = 4;
            cds[i].X.Add(dtnow);
            float sum = float.MaxValue;
            if (MeterForm.m_GetDispValsFail == false)
            {
                sum = Math.Abs(powervals[3] / 1000.0F);
            }
            cds[i].Y.Add(sum);

            datavals[i].Add(sum);
            // For SINGLE only the total column is used, and it maps to slot 4, the separately
            // reported total.
            if ((MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE) && (chks[3].Checked == true))
            {
                GetLoHiValue(sum, lohivals);
            }

            // power_data is reused for the second set, so after this loop it holds slots 5-8 for
            // the DELTA check below.
            power_data[3] = 0;
            for(i=5;i<8;i++)
            {
                cds[i].X.Add(dtnow);

                if (MeterForm.m_GetDispValsFail == true)
                {
                    power_data[i - 5] = float.MaxValue;
                    power_data[3] = float.MaxValue;
                }
                else {
                    power_data[i - 5] = Math.Abs(powervals[i - 1] / 1000.0F);
                    power_data[3] += power_data[i - 5];
                }
                
                cds[i].Y.Add(power_data[i - 5]);

                datavals[i].Add(power_data[i - 5]);
            }
            i = 8;
            cds[i].X.Add(dtnow);
            cds[i].Y.Add(power_data[3]);

            datavals[i].Add(power_data[3]);

            
            if (MainMenu.GetPowerSource() == MainMenu.PowerSourceType.DELTA)
            {
                for(int index=0;index<chks.Length;index++)
                {
                    if (chks[index].Checked == true)
                    {
                        GetLoHiValue(power_data[index], lohivals);
                    }
                }
            }
        }

        /// <summary>
        /// Trims points older than MainForm.m_DateTimeLimit while sampling. For example, with a
        /// limit of 10:00 and dates 09:58, 09:59, 10:00, 10:01, n becomes 2 and the first two
        /// entries go from every list. The trimmed lists are then copied back over the series, and
        /// range, axis, annotations and date label are refreshed.
        /// </summary>
        void CheckDataSeriesSize()
        {
            int i;
            if (MainMenu.Sampling() == false)
            {
                return;
            }

            // Nothing to trim when even the oldest plotted point is newer than the limit.
            if (System.Convert.ToDateTime(m_KVADataSeries[0].X[0]) > MainForm.m_DateTimeLimit)
            {
                return;
            }

            int n = 0;
            while (m_DateVals[0] < MainForm.m_DateTimeLimit)
            {
                m_DateVals.RemoveAt(0);
                n++;
            }
            // Removing the same n from every backing list keeps them index-aligned with
            // m_DateVals.
            for (int index = 0; index < m_KVAData.Length; index++)
            {
                m_KVAData[index].RemoveRange(0, n);
                m_KWData[index].RemoveRange(0, n);
                m_KVARData[index].RemoveRange(0, n);
            }

            for (i = 0; i < m_KVADataSeries.Length; i++)
            {
                // CopyDataIn replaces the series' contents with the trimmed arrays, which rebuilds
                // each series from the backing lists.
                m_KVADataSeries[i].X.CopyDataIn(m_DateVals.ToArray());
                m_KVADataSeries[i].Y.CopyDataIn(m_KVAData[i].ToArray());

                m_KWDataSeries[i].X.CopyDataIn(m_DateVals.ToArray());
                m_KWDataSeries[i].Y.CopyDataIn(m_KWData[i].ToArray());

                m_KVARDataSeries[i].X.CopyDataIn(m_DateVals.ToArray());
                m_KVARDataSeries[i].Y.CopyDataIn(m_KVARData[i].ToArray());
            }
            GetLoHiVals();

            SetXRange();
            RMSVoltsChart.CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);
            RMSVoltsChart.CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);

            UpdateLabDate();

        }

        /// <summary>
        /// Entry point for each power sample. It marshals to the UI thread, then either appends
        /// real data or, once per pause in sampling, a float.MaxValue gap marker. After that it
        /// initialises the chart on the third point or, once initialised, trims and rescales.
        /// BeginUpdate/EndUpdate bracket all series changes so the chart redraws once.
        /// </summary>
        public void AddChartData(MSG_POWER_DISPVALS2 powervals)
        {
            if (label1.InvokeRequired)
            {
                AddChartDataCallback cb = new AddChartDataCallback(AddChartData);
                try
                {
                    // The sample is passed through Invoke's argument array so the marshalled call
                    // receives the same values.
                    this.Invoke(cb, new object[] { powervals });
                }
                catch (ObjectDisposedException e)
                {
                    Console.WriteLine(e);
                }
                return; // must return to INVOKE because the callback will handle it
            }

            c1Chart1.BeginUpdate();
            DateTime dtnow = DateTime.Now;

            if (MainMenu.Sampling())
            {
                m_GapFlag = false;
                m_DateVals.Add(dtnow);

                AddChartDataToSeries(m_KVADataSeries, m_KVAData, powervals.apppower, m_KVALoHiVals, m_chkKVAData);
                AddChartDataToSeries(m_KWDataSeries, m_KWData, powervals.realpower, m_KWLoHiVals, m_chkKWData);
                AddChartDataToSeries(m_KVARDataSeries, m_KVARData, powervals.reacpower, m_KVARLoHiVals, m_chkKVARData);

                // Folds the per-quantity ranges widened above into the chart range without
                // resetting it first.
                GetChartLoHiVals();
            }
            else
            {
                if (m_GapFlag == false)
                {
                    m_GapFlag = true;
                    // Gap markers are only added to series that already have points, so an empty
                    // chart does not start with a marker.
                    for (int i = 0; i < m_KVADataSeries.Length; i++)
                    {
                        int dscnt = m_KVADataSeries[i].X.Length;
                        if (dscnt > 0)
                        {
                            // Only one date is added per gap, since all series share m_DateVals;
                            // the lists stay aligned because every series has the same length.
                            if (i == 0)
                            {
                                m_DateVals.Add(dtnow);
                            }

                            m_KVADataSeries[i].X.Add(dtnow);
                            m_KVADataSeries[i].Y.Add(float.MaxValue);
                            m_KVAData[i].Add(float.MaxValue);

                            m_KWDataSeries[i].X.Add(dtnow);
                            m_KWDataSeries[i].Y.Add(float.MaxValue);
                            m_KWData[i].Add(float.MaxValue);

                            m_KVARDataSeries[i].X.Add(dtnow);
                            m_KVARDataSeries[i].Y.Add(float.MaxValue);
                            m_KVARData[i].Add(float.MaxValue);
                        }
                    }
                }
            }
            if (m_InitComplete == false)
            {
                // Matches FillChart's early return for two or fewer points. For example, the third
                // sample makes Length 3, which triggers the first fill.
                if (m_KVADataSeries[0].X.Length > 2)
                {
                    InitChart();
                }

            }
            else
            {
                CheckDataSeriesSize();

                SetYRange();
                Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
                Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
            }

            c1Chart1.EndUpdate();

            UpdateHeader();
        }

        /// <summary>
        /// Lays out the form from the client area; it runs on every paint of the form and of
        /// panel1. For example, with the designer's 861x538 client, the chart panel becomes
        /// 861-(17+75+17)-36 = 716 wide and 538-68-24 = 446 high, each clamped to at least 400 wide
        /// and 118+88 = 206 high.
        /// </summary>
        void DrawForm()
        {
            Rectangle r = this.DisplayRectangle;
            Rectangle formrect = this.ClientRectangle;

            int cheight = formrect.Height - grpZoomSettings.Height - 24;
            int cwidth = formrect.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width) - 36;
            int minheight = grpChannels.Height + (butResetZoom.Height + 16 + 2 + 8 + 8 + butCapture.Height);
            if (cheight < minheight)
            {
                cheight = minheight;
            }
            if (cwidth < 400)
            {
                cwidth = 400;
            }

            panel1.Location = new Point(r.X + 12, r.Top + 8);
            panel1.Size = new Size(cwidth, cheight);

            // Title and date label are centred in the panel, and the chart fills what remains
            // below them, minus a 2px border.
            label1.Location = new Point((panel1.Width - label1.Width) / 2, 8);
            labDate.Location = new Point((panel1.Width - labDate.Width) / 2, label1.Location.Y + label1.Height + 8);
            c1Chart1.Location = new Point(0, labDate.Location.Y + labDate.Height + 8);
            c1Chart1.Size = new Size(panel1.Width - 2, panel1.Height - c1Chart1.Location.Y - 2);
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new Point(0, 0);
            // The chart area leaves room at the bottom for the legend, which is then placed
            // directly under it.
            c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);
            c1Chart1.Legend.Location = new Point(c1Chart1.Legend.Location.X, c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

            Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            // The channel grid, zoom buttons and capture button stack down the right of the panel;
            // the zoom settings group is centred below it.
            grpChannels.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);
            butZoomBack.Location = new Point(grpChannels.Location.X, grpChannels.Location.Y + grpChannels.Height + 8);
            butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
            butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);
            butCapture.Location = new Point(butResetZoom.Location.X + (butResetZoom.Width - butCapture.Width) / 2, butZoomForward.Location.Y+butZoomForward.Height+8);

            int temp = grpZoomSettings.Width;
            grpZoomSettings.Location = new Point(panel1.Location.X + (panel1.Width - temp) / 2, panel1.Location.Y + panel1.Height + 8);


        }

        /// <summary>
        /// Starts a new session: drops annotations and resets zoom history to a single full-range
        /// entry.
        /// </summary>
        public Boolean Connect()
        {
            m_c1Chart1Annot.m_AnnotList.Clear();
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);

            return true;
        }

        /// <summary>
        /// Removes all series from the chart and empties their points. With m_InitComplete cleared,
        /// AddChartData waits again for more than two points before the next fill.
        /// </summary>
        public void Disconnect()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            for (int i = 0; i < m_KVADataSeries.Length; i++)
            {
                m_KVADataSeries[i].X.Clear();
                m_KVADataSeries[i].Y.Clear();

                m_KWDataSeries[i].X.Clear();
                m_KWDataSeries[i].Y.Clear();

                m_KVARDataSeries[i].X.Clear();
                m_KVARDataSeries[i].Y.Clear();
            }
            m_InitComplete = false;
        }
        /// <summary>
        /// Sets the Y axis from m_ChartLoHiVals. In auto mode, or with either bound blank, it pads
        /// by 10% of the span, using at least 1 as the span: lo 2 and hi 12 give 1 to 13, while lo
        /// 5 and hi 5.4 give 4.9 to 5.5. Manual bounds are absolute numbers or percentages relative
        /// to the data, such as "-10%" turning lo 50 into 45.
        /// </summary>
        void SetYRange()
        {
            float lo = m_ChartLoHiVals.lo;
            float hi = m_ChartLoHiVals.hi;

            if ((m_YAxisAuto == true) || (m_YAxisMin.Trim() == "") || (m_YAxisMax.Trim() == ""))
            {
                float range = hi - lo;
                if (range < 1.0f)
                {
                    range = 1;
                }
                float min = lo - (range * 0.1f);
                float max = hi + (range * 0.1f);

                c1Chart1.ChartArea.AxisY.SetMinMax(min, max);
            }
            else {
                try {
                     int loc = m_YAxisMin.IndexOf('%');
                     // The % must follow at least one character (loc > 0); a leading % falls
                     // through to ToSingle, which throws and leads to the message below.
                     if (loc > 0)
                     {
                         String t1 = m_YAxisMin.Substring(0, loc);

                         float val = System.Convert.ToSingle(t1);

                         // Percent bounds are skipped when no visible value was found, since lo is
                         // then still the reset marker.
                         if (lo != float.MaxValue)
                         {
                             lo += (Math.Abs(lo) * (val / 100.0f));
                         }
                     }
                     else {
                         lo = System.Convert.ToSingle(m_YAxisMin);
                     }

                     loc = m_YAxisMax.IndexOf('%');
                     if (loc > 0)
                     {
                         String t1 = m_YAxisMax.Substring(0, loc);
                         float val = System.Convert.ToSingle(t1);
                         if (hi != float.MaxValue)
                         {
                             hi += (Math.Abs(hi) * (val / 100.0f));
                         }
                     }
                     else {
                         hi = System.Convert.ToSingle(m_YAxisMax);
                     }
                     
                     // The axis is changed only when data exists and the bounds are ordered;
                     // otherwise the previous range stays.
                     if (lo != float.MaxValue)
                     {
                         if (lo > hi)
                         {
                             if (m_YRangeInvalid == false)
                             {
                                 m_YRangeInvalid = true;
                             }
                         }
                         else {
                             m_YRangeInvalid = false;
                             c1Chart1.ChartArea.AxisY.Min = lo;
                             c1Chart1.ChartArea.AxisY.Min = lo;
                             c1Chart1.ChartArea.AxisY.Max = hi;
                         }
                     }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        MessageBox.Show("Invalid Number");
                    }
                }
            }
        }
        /// <summary>
        /// Sets the X axis from the zoom window. An open start uses the first sample's time and an
        /// open end lets the chart pick its maximum. Axis values are OLE Automation dates.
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
            else
            {
                // Reads X[0] of slot 0 and needs at least one point; callers reach this only after
                // FillChart's >2 check or after trimming.
                DateTime mintime = System.Convert.ToDateTime(m_KVADataSeries[0].X[0]);
                c1Chart1.ChartArea.AxisX.Min = mintime.ToOADate();
                c1Chart1.ChartArea.AxisX.Min = mintime.ToOADate();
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
        /// Widens lohivals with every point of cds whose time lies in the zoom window; the
        /// MinValue/MaxValue defaults make the check include everything.
        /// </summary>
        void GetLoHiVals(ChartDataSeries cds, LoHiVals lohivals)
        {
            for (int i = 0; i < cds.X.Length; i++)
            {
                DateTime dtval = System.Convert.ToDateTime(cds.X[i]);
                if ((dtval >= m_ZoomStart) && (dtval <= m_ZoomEnd))
                {
                    GetLoHiValue(Convert.ToSingle(cds.Y[i]), lohivals);
                }
            }
            
        }

        /// <summary>
        /// Only widens, never narrows; callers that need a fresh range reset m_ChartLoHiVals first,
        /// as GetLoHiVals does.
        /// </summary>
        void GetChartLoHiVals()
        {
            if (m_KVALoHiVals.lo < m_ChartLoHiVals.lo)
                m_ChartLoHiVals.lo = m_KVALoHiVals.lo;
            if (m_KWLoHiVals.lo < m_ChartLoHiVals.lo)
                m_ChartLoHiVals.lo = m_KWLoHiVals.lo;
            if (m_KVARLoHiVals.lo < m_ChartLoHiVals.lo)
                m_ChartLoHiVals.lo = m_KVARLoHiVals.lo;
            if (m_KVALoHiVals.hi > m_ChartLoHiVals.hi)
                m_ChartLoHiVals.hi = m_KVALoHiVals.hi;
            if (m_KWLoHiVals.hi > m_ChartLoHiVals.hi)
                m_ChartLoHiVals.hi = m_KWLoHiVals.hi;
            if (m_KVARLoHiVals.hi > m_ChartLoHiVals.hi)
                m_ChartLoHiVals.hi = m_KVARLoHiVals.hi;
        }

        /// <summary>
        /// Full rescan of the visible, selected series. It resets all ranges, chooses slots the
        /// same way FillChart does, then merges them into the chart range.
        /// </summary>
        void GetLoHiVals()
        {
            m_KVALoHiVals.lo = float.MaxValue;
            m_KVALoHiVals.hi = float.MinValue;
            m_KWLoHiVals.lo = float.MaxValue;
            m_KWLoHiVals.hi = float.MinValue;
            m_KVARLoHiVals.lo = float.MaxValue;
            m_KVARLoHiVals.hi = float.MinValue;

            m_ChartLoHiVals.lo = float.MaxValue;
            m_ChartLoHiVals.hi = float.MinValue;

            // Slot offset by power source: WYE uses slots 0-3, DELTA slots 5-8, SINGLE uses only
            // index 3 giving slot 1+3 = 4. Any other value keeps offset 0.
            int baseindex = 0;
            if (MainMenu.GetPowerSource() == MainMenu.PowerSourceType.DELTA)
            {
                baseindex = 5;
            }
            else if(MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE)
            {
                baseindex = 1;
            }
            for (int index = 0; index < m_chkKVAData.Length; index++)
            {
                if (m_chkKVAData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        GetLoHiVals(m_KVADataSeries[baseindex + index], m_KVALoHiVals);
                    }
                }
            }

            for (int index = 0; index < m_chkKWData.Length; index++)
            {
                if (m_chkKWData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        GetLoHiVals(m_KWDataSeries[baseindex + index], m_KWLoHiVals);
                    }
                }
            }

            for (int index = 0; index < m_chkKVARData.Length; index++)
            {
                if (m_chkKVARData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        GetLoHiVals(m_KVARDataSeries[baseindex + index], m_KVARLoHiVals);
                    }
                }
            }

            GetChartLoHiVals();
        }
        /// <summary>
        /// In SINGLE mode only the Tot column stays enabled, mirroring the index == 3 rule in
        /// FillChart and GetLoHiVals.
        /// </summary>
        void UpdateChannelBoxes() 
        {
            for (int index = 0; index < 3; index++)
            {
                m_chkKVAData[index].Enabled = !(MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE);
                m_chkKWData[index].Enabled = !(MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE);
                m_chkKVARData[index].Enabled = !(MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE);
            }
        }
        /// <summary>
        /// Shows the visible window in labDate and copies it into the pickers. An open end leaves
        /// the end picker's format as a single space; butSetZoom, butSetAll and dtZoomEnd_MouseDown
        /// read that space as "no end".
        /// </summary>
        void UpdateLabDate()
        {
            DateTime mintime = System.Convert.ToDateTime(m_KVADataSeries[0].X[0]);

            String d1 = "";
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";

            if (m_ZoomStart == DateTime.MinValue)
            {
                d1 = mintime.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = mintime;
            }
            else {
                d1 = m_ZoomStart.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = m_ZoomStart;
            }
            d1 += " - ";
            if (m_ZoomEnd == DateTime.MaxValue)
            {
                d1 += "";
                dtZoomEnd.CustomFormat = " ";
            }
            else {
                d1 += m_ZoomEnd.ToString("MMM dd, yy HH:mm:ss");
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = m_ZoomEnd;
            }
            labDate.Text = d1;
        }
        /// <summary>
        /// Rebuilds the plotted series from the checkboxes and power source, then reloads Y range
        /// settings, rescans ranges, sets both axes, refreshes labels and channel boxes, and
        /// re-lays out the form. Every checkbox, zoom and range-menu change routes through here.
        /// </summary>
        public void FillChart()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            // With two or fewer points the series list is left empty, which also makes the mouse
            // zoom handlers return early.
            if (m_KVADataSeries[0].X.Length <= 2)
                return;
            int baseindex = 0;
            if (MainMenu.GetPowerSource() == MainMenu.PowerSourceType.DELTA)
            {
                baseindex = 5;
            }
            else if(MainMenu.GetPowerSource() == MainMenu.PowerSourceType.SINGLE)
            {
                baseindex = 1;
            }

            for (int index = 0; index < m_chkKVAData.Length; index++)
            {
                if (m_chkKVAData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_KVADataSeries[baseindex + index]);
                    }
                }
            }

            for (int index = 0; index < m_chkKWData.Length; index++)
            {
                if (m_chkKWData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_KWDataSeries[baseindex + index]);
                    }
                }
            }

            for (int index = 0; index < m_chkKVARData.Length; index++)
            {
                if (m_chkKVARData[index].Checked == true)
                {
                    if ((index == 3) || (MainMenu.GetPowerSource() != MainMenu.PowerSourceType.SINGLE))
                    {
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_KVARDataSeries[baseindex + index]);
                    }
                }
            }

            m_YAxisRangeMenu.GetValues(0, ref m_YAxisAuto, ref m_YAxisMin, ref m_YAxisMax);
            // Allows one "Invalid Number" message again for the range settings just loaded.
            m_YRangeErrShown = false;

            GetLoHiVals();

            SetXRange();
            SetYRange();

            Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
            UpdateLabDate();
            m_c1Chart1Annot.ClearLastToolTip();
            UpdateChannelBoxes();

            Invalidate(true);

            DrawForm();
        }


        /// <summary>
        /// Enables back/forward by position in the history; reset is enabled whenever there is more
        /// than the base entry.
        /// </summary>
        void RefreshZoomButtons()
        {
            butZoomForward.Enabled = (ZoomIdx < (ZoomList.Count - 1));
            butResetZoom.Enabled = (ZoomList.Count > 1);
            butZoomBack.Enabled = (ZoomIdx > 0);
        }
        /// <summary>
        /// Writes a zoom window at idx. Past the end it appends; otherwise it overwrites and
        /// discards any forward history. For example, with [all, A, B, C] while viewing A (index
        /// 1), a new zoom at index 2 replaces B and removes C (4-2-1 = 1 entry).
        /// </summary>
        void ZoomSet(int idx, DateTime dtstart, DateTime dtend)
        {
            ZoomIdx = idx;
            if (ZoomIdx >= ZoomList.Count)
            {
                ZoomLoc newzl = new ZoomLoc();
                newzl.start = dtstart;
                newzl.end = dtend;
                ZoomList.Add(newzl);
            }
            else {
                ZoomList[ZoomIdx].start = dtstart;
                ZoomList[ZoomIdx].end = dtend;
                int cnt = ZoomList.Count - ZoomIdx - 1;
                if (cnt > 0)
                {
                    ZoomList.RemoveRange(ZoomIdx + 1, cnt);
                }
            }
            m_ZoomStart = dtstart;
            m_ZoomEnd = dtend;
            RefreshZoomButtons();
        }

        /// <summary>
        /// Pushes a window after the current one unless it equals what is already shown, then
        /// redraws.
        /// </summary>
        public void ZoomAdd(DateTime dtStart, DateTime dtEnd)
        {
            if ((m_ZoomStart == dtStart) && (m_ZoomEnd == dtEnd))
            {
                return;
            }

            ZoomIdx++;
            ZoomSet(ZoomIdx, dtStart, dtEnd);
            FillChart();
        }

        void ResetForm()
        {

        }

        public void NewSite()
        {
            ResetForm();
        }

        public void PowerSourceChanged()
        {
            FillChart();
        }

        /// <summary>
        /// Shared by all twelve channel checkboxes; any toggle rebuilds the plotted series.
        /// </summary>
        private void chkChannel_CheckedChanged(object sender, EventArgs e)
        {
            FillChart();
        }
        /// <summary>
        /// Layout is recomputed on every paint, so the resize, scroll and visibility handlers below
        /// only need to invalidate.
        /// </summary>
        private void PowerChart_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void PowerChart_Resize(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void PowerChart_Scroll(object sender, ScrollEventArgs e)
        {
            Invalidate(true);
        }

        private void PowerChart_SizeChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void PowerChart_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Annotation handling takes priority, then a right click may open the Y range menu. Only a
        /// left press on a chart with plotted series starts a drag zoom, with x clamped to one
        /// pixel around the plot area before being converted to a time.
        /// </summary>
        private void c1Chart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseDown(e))
            {
                return;
            }


            if ((e.Button == MouseButtons.Right) && (m_YAxisRangeMenu.MouseDown(sender, e) == true))
            {
                return;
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

            // The ±1 px slack lets a press on the plot border still map to a data coordinate.
            int left = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int right = left + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            double yval = 0.0;
            double xval = 0.0;


            int x = e.X;
            if (x < left)
            {
                x = left;
            }
            if (x > right)
            {
                x = right;
            }

            if (c1Chart1.ChartGroups[0].CoordToDataCoord(x, 0, ref xval, ref yval) == true)
            {
                m_DragZoomStart = DateTime.FromOADate(xval);
                m_ZoomActive = true;

                m_ZoomStartX = x;
                m_ZoomEndX = x;
            }

        }

        /// <summary>
        /// While dragging, it updates the rubber band's end, clamped to the plot area, and
        /// repaints. Otherwise it lets annotations choose the cursor.
        /// </summary>
        private void c1Chart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseMove(e) == true)
                return;

            if (m_ZoomActive)
            {
                int left = c1Chart1.ChartArea.PlotArea.Location.X;
                int right = left + c1Chart1.ChartArea.PlotArea.Size.Width;
                if (e.X < left)
                {
                    m_ZoomEndX = left;
                }
                else if (e.X > right)
                {
                    m_ZoomEndX = right;
                }
                else {
                    m_ZoomEndX = e.X;
                }
                c1Chart1.Invalidate(true);
                return;
            }
            Cursor xCursor = this.Cursor;
            if (m_c1Chart1Annot.AnnotCursor(e, ref xCursor) == true)
            {
                this.Cursor = xCursor;
            }
        }

        /// <summary>
        /// Ends a drag zoom. A release past the plot's right edge gives an open-ended window;
        /// reversed drags are swapped. Only spans longer than 5 seconds become a new history entry,
        /// but the chart is always refilled so the rubber band disappears.
        /// </summary>
        private void c1Chart1_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseUp(e))
            {
                return;
            }


            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            if (m_ZoomActive == false)
            {
                return;
            }
            m_ZoomActive = false;

            int left = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int right = left + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            DateTime dtstart = m_DragZoomStart;
            DateTime dtend;
            double yval = 0.0;
            double xval = 0.0;

            int x = e.X;

            // Handle zoom to end
            if (x > right)
            {
                // The open end keeps the window growing with new samples; dtstart can never reach
                // MaxValue, so the swap below does not apply.
                dtend = DateTime.MaxValue;
            }
            else
            {
                if (x < left)
                {
                    x = left;
                }

                if (c1Chart1.ChartGroups[0].CoordToDataCoord(x, 0, ref xval, ref yval) == false)
                    return;

                dtend = DateTime.FromOADate(xval);
            }

            if (dtstart >= dtend)
            {

                DateTime dt = dtstart;
                dtstart = dtend;
                dtend = dt;
            }

            TimeSpan ts = new TimeSpan(0);
            ts = dtend.Subtract(dtstart);
            // For example, a drag from 10:00:00 to 10:00:03 spans 3 seconds and adds no zoom
            // level.
            if (Math.Abs(ts.TotalSeconds) > 5)
            {
                ZoomIdx++;
                ZoomSet(ZoomIdx, dtstart, dtend);
            }

            FillChart();

            Invalidate(true);
        }

        /// <summary>
        /// Annotations are painted over the finished chart.
        /// </summary>
        private void c1Chart1_Paint(object sender, PaintEventArgs e)
        {
            m_c1Chart1Annot.Annot_PaintPlotArea(c1Chart1, e.Graphics);
        }

        /// <summary>
        /// Draws the rubber band across the full plot height between the two drag x positions,
        /// whichever is on the left.
        /// </summary>
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            if (m_ZoomActive == false)
                return;

            Pen p = new Pen(Color.DarkGray);
            p.Width = 2;
            int startx;

            if (m_ZoomStartX < m_ZoomEndX)
            {
                startx = m_ZoomStartX;
            }
            else
            {
                startx = m_ZoomEndX;
            }

            Rectangle rect = new Rectangle(startx, c1Chart1.ChartArea.PlotArea.Location.Y,
                Math.Abs(m_ZoomStartX - m_ZoomEndX),
                c1Chart1.ChartArea.PlotArea.Size.Height);

            e.Graphics.DrawRectangle(p, rect);
        }

        /// <summary>
        /// Builds a two-line tooltip of time and "label: value" with two decimals, and records it
        /// with the annotations so they can reuse the last hovered point.
        /// </summary>
        private void c1Chart1_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {
            if (e.PointIndex >= 0)
            {
                if (c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Count == 0)
                    return;

                ChartDataSeries cds = c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[e.SeriesIndex];
                String ttext;

                ttext = System.Convert.ToDateTime(cds.X[e.PointIndex]).ToString("MMM dd, yy HH:mm:ss") + "\r\n";
                ttext += cds.Label + ": ";
                float val = (float)cds.Y[e.PointIndex];
                ttext += val.ToString("0.00");
                e.TooltipText = ttext;

                m_c1Chart1Annot.SetLastToolTip(e, ttext, 0, cds);
            }
        }



        #region "Zoom buttons"

        /// <summary>
        /// Steps back one entry without changing the history, so forward can return to it.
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
        /// Truncates the history to a single full-range entry.
        /// </summary>
        private void butResetZoom_Click(object sender, EventArgs e)
        {
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            FillChart();
        }

        private void butZoomForward_Click(object sender, EventArgs e)
        {
            if ((ZoomIdx + 1) >= ZoomList.Count)
            {
                return;
            }
            ZoomIdx += 1;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;

            RefreshZoomButtons();
            FillChart();
        }
        #endregion
        /// <summary>
        /// Zooms to the pickers' range. A blank end picker means open-ended, and a start after the
        /// end is refused with a message.
        /// </summary>
        private void butSetZoom_Click(object sender, EventArgs e)
        {
             DateTime dtStart = dtZoomStart.Value;
             DateTime dtEnd = dtZoomEnd.Value;

             if (dtZoomEnd.CustomFormat == " ")
             {
                 dtEnd = DateTime.MaxValue;
             }

             if (dtStart > dtEnd)
             {
                 MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                 return;
             }

             ZoomAdd(dtStart, dtEnd);
        }

        /// <summary>
        /// Same validation as butSetZoom, but it hands the range to MainForm.ZoomSetAll rather than
        /// calling ZoomAdd on this chart directly.
        /// </summary>
        private void butSetAll_Click(object sender, EventArgs e)
        {

            DateTime dtStart = dtZoomStart.Value;
            DateTime dtEnd = dtZoomEnd.Value;

            if (dtZoomEnd.CustomFormat == " ")
            {
                dtEnd = DateTime.MaxValue;
            }

            if (dtStart > dtEnd)
            {
                MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                return;
            }

            MainForm.ZoomSetAll(dtStart, dtEnd);
        }


        /// <summary>
        /// Restores the normal format so the picker shows its value once the user interacts with
        /// it.
        /// </summary>
        private void dtZoomStart_MouseDown(object sender, MouseEventArgs e)
        {
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
        }

        /// <summary>
        /// Turns a blank (open-ended) end picker into a real value, starting from the current time.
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
        /// Renders panel1, with its title, dates, headings and chart, into a 32bpp bitmap of the
        /// panel's size and hands it to the capture button to save in the chosen way.
        /// </summary>
        private void butCapture_Click(object sender, PictureButton.PictureButtonEventArgs e)
        {
            Rectangle r = new Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);
            Bitmap b = new Bitmap(r.Width, r.Height, PixelFormat.Format32bppArgb);

            panel1.DrawToBitmap(b, new Rectangle(0, 0, panel1.Width, panel1.Height));

            butCapture.SaveBitmap(b, e.SavingType);
        }

        /// <summary>
        /// Lets the main form push a save type here; the handler below reports user changes back,
        /// keeping the two in step.
        /// </summary>
        public void SetPicSaveType(PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }

        private void butCapture_SaveTypeChanged(object sender, PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(butCapture.SavingType);
        }
        /// <summary>
        /// The annotation text box's key, leave and text events are forwarded to the Annotations
        /// object that owns the editing.
        /// </summary>
        private void AnnotEdit_KeyDown(object sender, KeyEventArgs e)
        {
            m_c1Chart1Annot.AnnotEdit_KeyDown(sender, e);
        }

        private void AnnotEdit_Leave(object sender, EventArgs e)
        {
            m_c1Chart1Annot.AnnotEdit_Leave(sender, e);
        }

        private void AnnotEdit_TextChanged(object sender, EventArgs e)
        {
            m_c1Chart1Annot.Annot_TextChanged(sender, e);
        }

    }
}
