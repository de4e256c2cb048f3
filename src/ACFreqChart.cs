/*
 * Plots three AC frequency channels (L1 to L3) live on a C1 chart, with drag-to-zoom, a
 * back/forward zoom history, per-channel checkboxes and a y-axis range menu. Samples arrive
 * through AddChartData, which can be called from another thread and re-invokes itself on the UI
 * thread. Each sample appends one timestamp to m_DateVals and one value per channel to both the
 * chart series and m_ACFreqVals, so all these lists stay index-aligned. Pauses in sampling are
 * marked with float.MaxValue points. Once series 0 holds more than two points InitChart does the
 * first fill; after that every sample trims old points and rescales the axes. FillChart is the
 * central redraw, and zoom bounds of DateTime.MinValue and DateTime.MaxValue mean "no limit"
 * throughout.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using C1.Win.C1Chart;
using NorvoRoFunctions;

namespace AlveLix
{
    public partial class ACFreqChart : Form
    {
        #region variables
        /// <summary>
        /// One series per channel, always three; FillChart attaches only the checked ones to chart
        /// group 0.
        /// </summary>
        private ChartDataSeries[] m_ChartData = null;
        /// <summary>
        /// Timestamps aligned by index with each list in m_ACFreqVals; CheckDataSeriesSize rebuilds
        /// the series from these lists after dropping old entries.
        /// </summary>
        private List<DateTime> m_DateVals = null;

        /// <summary>
        /// Line colours by series index; with three series only the first three entries are taken.
        /// </summary>
        private Color[] SeriesColorTable = {Color.Red, Color.Black, Color.Blue, Color.DarkKhaki,
                                    Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, Color.DarkOrchid, Color.DarkRed,
                                    Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateBlue, Color.DarkTurquoise,
                                    Color.GreenYellow, Color.DeepPink, Color.DarkGoldenrod};

        // Zoom info
        private bool m_ZoomActive;
        /// <summary>
        /// Pixel x of the drag start and of the current drag end, used to draw the selection
        /// rectangle.
        /// </summary>
        private int m_ZoomStartX, m_ZoomEndX;
        /// <summary>
        /// MinValue means no left bound, so SetXRange starts the axis at the first data point
        /// instead.
        /// </summary>
        private DateTime m_ZoomStart = DateTime.MinValue;
        /// <summary>
        /// Kept apart from m_ZoomStart so a drag that is too short or fails to convert leaves the
        /// current zoom untouched.
        /// </summary>
        private DateTime m_DragZoomStart = DateTime.MinValue;
        /// <summary>
        /// MaxValue means open-ended: the axis max is automatic and AddChartData keeps widening
        /// lo/hi with each new sample.
        /// </summary>
        private DateTime m_ZoomEnd = DateTime.MaxValue;

        private int m_SelectedChan = 1;

        /// <summary>
        /// Same index order as m_ChartData, so chkL1 gates series 0.
        /// </summary>
        private CheckBox[] m_chkChans;

        /// <summary>
        /// Supplies the y-axis min/max settings from the chart's context menu; FillChart reads them
        /// back on each redraw.
        /// </summary>
        private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();
        /// <summary>
        /// Fourteen slots, all set to automatic in the constructor; only slot 0 is passed to the
        /// menu.
        /// </summary>
        private YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[14];
        /// <summary>
        /// Its regid set in the constructor is the key GetRangeList uses to load the stored list.
        /// </summary>
        private YAxisRangeMenu.RangeList m_RangeList = new YAxisRangeMenu.RangeList();

        /// <summary>
        /// Copied from the menu in FillChart. The min/max strings hold either a plain number or a
        /// percentage ending in '%'.
        /// </summary>
        private bool m_YAxisAuto = true;
        private string m_YAxisMin = "";
        private string m_YAxisMax = "";

        /// <summary>
        /// Set when a manual min exceeds the max; SetYRange then leaves the axis as it was until
        /// the values are corrected.
        /// </summary>
        private bool m_YRangeInvalid = false;
        /// <summary>
        /// Limits the "Invalid Number" box to one showing per FillChart, which clears it.
        /// </summary>
        private bool m_YRangeErrShown = false;

        /// <summary>
        /// Sentinels: lo starts at MaxValue and hi at MinValue so the first real value replaces
        /// both; UpdateHeader shows them only once both were replaced.
        /// </summary>
        private float m_ACFreqLoVal = float.MaxValue;
        private float m_ACFreqHiVal = float.MinValue;

        /// <summary>
        /// Raw per-channel values, with float.MaxValue marking a failed read or a sampling gap.
        /// </summary>
        private List<float>[] m_ACFreqVals;

        /// <summary>
        /// Zoom history; entry 0 is the full range after Connect or Reset Zoom.
        /// </summary>
        List<ZoomLoc> ZoomList = new List<ZoomLoc>();

        /// <summary>
        /// One start/end pair in the zoom history.
        /// </summary>
        private class ZoomLoc
        {
            public DateTime start, end;
            public ZoomLoc()
            {
            }
        }

        /// <summary>
        /// Set on the first non-sampling call so only one gap marker is added per pause; cleared on
        /// the next sample.
        /// </summary>
        private bool m_GapFlag;
        /// <summary>
        /// False until the first fill; while false, AddChartData skips trimming and rescaling.
        /// </summary>
        private bool m_InitComplete = false;
        /// <summary>
        /// Delegates used to re-invoke the methods below on the UI thread.
        /// </summary>
        private delegate void InitChartCallback();
        private delegate void UpdateHeaderCallback();
        private delegate void AddChartDataCallback(float[] te);

        private DateTime StartDate;
        private DateTime EndDate;

        /// <summary>
        /// Position of the current zoom in ZoomList; the back and forward buttons move it without
        /// changing the list.
        /// </summary>
        int ZoomIdx;

        SiteAnalyzer.Annotations m_c1Chart1Annot;

        #endregion

        /// <summary>
        /// Contructor
        /// </summary>
        public ACFreqChart()
        {
            // Must run first because InitChartData configures c1Chart1, which it creates.
            InitializeComponent();

            InitChartData();

            // Built after InitChartData; the early return in FillChart keeps the checkbox events
            // below from reaching this array before all three slots are filled.
            m_chkChans = new CheckBox[3];

            m_chkChans[0] = chkL1;
            m_chkChans[1] = chkL2;
            m_chkChans[2] = chkL3;

            // Each change raises chkChan_CheckedChanged and so FillChart, which returns at once
            // here because the series are still empty.
            m_chkChans[0].Checked = true;
            m_chkChans[1].Checked = true;
            m_chkChans[2].Checked = true;

            // Hands FillChart to the menu as its callback, along with the context menu and chart
            // it works on.
            m_YAxisRangeMenu.Init("ACFreq", contextMenuStrip1, c1Chart1, new YAxisRangeMenu.FillChartFunc(FillChart));
            // Every range slot starts as automatic with blank bounds.
            for (int i = 0; i < m_AxisRanges.Length; i++)
            {
                m_AxisRanges[i] = new YAxisRangeMenu.AxisRange();
                m_AxisRanges[i].auto = true;
                m_AxisRanges[i].min = "";
                m_AxisRanges[i].max = "";
            }

            m_RangeList.regid = "ACFreqRangeList";
            // Loads the stored range list, then pushes slot 0 and that list into the menu.
            m_YAxisRangeMenu.GetRangeList(ref m_RangeList);
            m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_RangeList);

            // Annotation helper shares the hidden AnnotEdit box and the context menu with this
            // form.
            m_c1Chart1Annot = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            // Rulers show Hz with two decimals, matching the tooltip's "0.00" format.
            m_c1Chart1Annot.SetVertUnit("Hz");
            m_c1Chart1Annot.SetVerRulerDecPlaces(2);

            // Clears the designer placeholder until UpdateLabDate fills in real dates.
            labDate.Text = "";
        }

        private void InitChartData()
        {
            // Three series, one per channel, each drawn as a 2 px line with no point symbols.
            m_ChartData = new ChartDataSeries[3];
            for (int i = 0; i < m_ChartData.Length; i++)
            {
                m_ChartData[i] = new ChartDataSeries();
                ChartSymbolStyle SymbolStyle = new C1.Win.C1Chart.ChartSymbolStyle();
                C1.Win.C1Chart.ChartLineStyle LineStyle = new C1.Win.C1Chart.ChartLineStyle();
                SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
                m_ChartData[i].SymbolStyle = SymbolStyle;
                LineStyle.Color = SeriesColorTable[i];
                LineStyle.Thickness = 2;
                m_ChartData[i].LineStyle = LineStyle;
                m_ChartData[i].Display = SeriesDisplayEnum.Show;
                // With three series every index passes, so each gets the short label for channel i
                // + 1.
                if (i < 10)           // For 10 channel meter
                {
                    m_ChartData[i].Label = MainForm.GetShortCurrChanLabel(i + 1);
                }
                m_ChartData[i].LineStyle.MiterLimit = (float)0.0;

                m_ChartData[i].PointData.Clear();
            }

            c1Chart1.Legend.Visible = true;

            c1Chart1.Legend.Compass = CompassEnum.South;

            // Only series 0 is attached here; FillChart later replaces the list with the checked
            // series.
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[0]);
            // X values are DateTimes, which the axis treats as OLE Automation dates (SetXRange
            // sets bounds through ToOADate).
            c1Chart1.ChartArea.AxisX.AnnoFormat = FormatEnum.DateManual;
            c1Chart1.ChartArea.AxisX.AnnoFormatString = "MM/dd HH:mm:ss";
            // Automatic major and minor tick units - 2/11/15

            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            // Major ticks are automatic and minor ticks are off; SetXRange repeats this on each
            // redraw.
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0.0;
            c1Chart1.ChartArea.AxisX.AutoMin = true;
            c1Chart1.ChartArea.AxisX.AutoMax = true;

            // The raw value lists start empty and grow alongside the series.
            m_DateVals = new List<DateTime>();
            m_ACFreqVals = new List<float>[3];

            for (int i = 0; i < m_ACFreqVals.Length; i++)
            {
                m_ACFreqVals[i] = new List<float>();
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void InitChart()
        {
            // If called off the UI thread it re-invokes itself there; an ObjectDisposedException
            // from a closed form is logged and dropped.
            if (label1.InvokeRequired)
            {
                InitChartCallback d = new InitChartCallback(InitChart);
                try
                {
                    this.Invoke(d);
                }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                // After the first fill, marking init complete switches AddChartData to the
                // trim-and-rescale path.
                FillChart();
                Invalidate(true);
                m_InitComplete = true;
            }
        }
        private void UpdateHeader()
        {
            if (labHeading1.InvokeRequired)
            {
                UpdateHeaderCallback d = new UpdateHeaderCallback(UpdateHeader);
                try
                {
                    this.Invoke(d);
                }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                // Shown only once both sentinels were replaced, e.g. lo 59.9 and hi 60.1 give
                // "Lo/Hi: 59.9/60.1".
                if (m_ACFreqLoVal != float.MaxValue && m_ACFreqHiVal != float.MinValue)
                {
                    labHeading1.Text = "Lo/Hi: " + m_ACFreqLoVal.ToString("0.0") + "/" + m_ACFreqHiVal.ToString("0.0");
                }
                labHeading2.Text = "";
                labHeading3.Text = "";
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void CheckDataSeriesSize()
        {
            // Trimming only happens while sampling.
            if (!MainMenu.Sampling())
                return;

            // If the oldest plotted point is already after MainForm.m_DateTimeLimit there is
            // nothing to drop.
            if (Convert.ToDateTime(m_ChartData[0].X[0]) > MainForm.m_DateTimeLimit)
                return;

            int cnt = 0;

            // Counts the leading timestamps older than the limit while removing them.
            while (m_DateVals[0] < MainForm.m_DateTimeLimit)
            {
                m_DateVals.RemoveAt(0);
                cnt++;
            }

            // Drops the same count from each value list so index i still matches m_DateVals[i].
            for (int j = 0; j < m_ACFreqVals.Length; j++)
            {
                m_ACFreqVals[j].RemoveRange(0, cnt);
            }

            // Rebuilds every series wholesale from the trimmed lists rather than removing points
            // one by one.
            for (int j = 0; j < m_ChartData.Length; j++)
            {
                // Trying a quick copy function, 7/9/12
                m_ChartData[j].X.CopyDataIn(m_DateVals.ToArray());
                m_ChartData[j].Y.CopyDataIn(m_ACFreqVals[j].ToArray());
            }

            // Lo/hi are rescanned because the dropped points may have held the extremes;
            // annotations older than the limit are removed too.
            GetLoHIVals();
            SetXRange();

            RMSVoltsChart.CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);

            UpdateLabDate();
        }
        /// <summary>
        /// 
        /// </summary>
        public void AddChartData(float[] acfreq)
        {
            // Same marshaling pattern as InitChart; the array is passed through Invoke as the
            // single argument.
            if (label1.InvokeRequired)
            {
                AddChartDataCallback d = new AddChartDataCallback(AddChartData);
                try
                {
                    this.Invoke(d, new object[] { acfreq });
                }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                // BeginUpdate/EndUpdate batch all series changes into one chart redraw.
                this.c1Chart1.BeginUpdate();

                DateTime CurDateTime;

                CurDateTime = DateTime.Now;

                if (MainMenu.Sampling())
                {

                    // Clearing the flag lets the next pause add a fresh gap marker.
                    m_GapFlag = false;
                    // Add current time to both date time list here
                    m_DateVals.Add(CurDateTime);

                    for (int i = 0; i < m_ChartData.Length; i++)
                    {
                        // On a failed read every channel gets a float.MaxValue point at this time,
                        // and lo/hi are left alone.
                        if (MeterForm.m_GetDispValsFail == true)
                        {
                            m_ChartData[i].X.Add(CurDateTime);
                            m_ChartData[i].Y.Add(float.MaxValue);
                            m_ACFreqVals[i].Add(float.MaxValue);
                        }
                        else
                        {
                            m_ChartData[i].X.Add(CurDateTime);
                            // acfreq is indexed by channel and must hold at least three values.
                            float val = acfreq[i];
                            m_ChartData[i].Y.Add(val);
                            m_ACFreqVals[i].Add(val);

                            // Widens lo/hi incrementally without a rescan: only checked channels,
                            // real values and times before the zoom end count, e.g. lo 59.95 and a
                            // new 59.90 give lo 59.90.
                            if (CurDateTime < m_ZoomEnd && val != float.MaxValue && m_chkChans[i].Checked)
                            {
                                if (val < m_ACFreqLoVal)
                                    m_ACFreqLoVal = val;
                                if (val > m_ACFreqHiVal)
                                    m_ACFreqHiVal = val;
                            }
                        }
                    }
                }
                else  //Not sampling
                {
                    // Only the first non-sampling call adds a float.MaxValue point to each
                    // non-empty series; later calls add nothing until sampling resumes.
                    if (m_GapFlag == false)
                    {
                        m_GapFlag = true;
                        for (int k = 0; k < m_ChartData.Length; k++)
                        {
                            if (m_ChartData[k].X.Length > 0)
                            {
                                m_ChartData[k].X.Add(CurDateTime);
                                m_ChartData[k].Y.Add(float.MaxValue);
                                // The timestamp is added once, not once per channel, so m_DateVals
                                // stays the length of each value list.
                                if (k == 0)
                                    m_DateVals.Add(CurDateTime); // This is added so that the vector lengths are the same for all channels
                                m_ACFreqVals[k].Add(float.MaxValue);
                            }
                        }
                    }
                }
                // First fill waits for more than two points, the same threshold below which
                // FillChart returns early.
                if (m_InitComplete == false)
                {
                    // Allow more time for data to fill before initializing chart
                    if (m_ChartData[0].X.Length > 2)
                    {
                        InitChart();
                    }
                }
                else
                {
                    // After init, each sample trims old data, rescales the y axis and recomputes
                    // tick units.
                    CheckDataSeriesSize();
                    SetYRange();
                    SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
                    SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
                }
                this.c1Chart1.EndUpdate();
                // Header is refreshed after EndUpdate with the lo/hi just updated.
                UpdateHeader();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void DrawForm()
        {
            // Lays out every control from the client size; it runs on each Paint of the form or
            // panel.
            Rectangle r = this.DisplayRectangle;
            Rectangle r2 = this.ClientRectangle;

            // w1 is the panel height and w2 its width. With the designer client size 776x549, w1 =
            // 549 - 68 - 24 = 457 and w2 = 776 - (17 + 75 + 17) - 36 = 631.
            int w1 = r2.Height - grpZoomSettings.Height - 24;
            int w2 = r2.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width) - 36;
            // Minimum panel height that fits the right-hand column: channel group, zoom buttons,
            // capture button and gaps.
            int w6 = grpFreqChannels.Height + butResetZoom.Height + 16 + 2 + 8 + 8 + butCapture.Height;
            if (w1 < w6)
                w1 = w6;
            // Panel is never narrower than 400 px.
            if (w2 < 400)
                w2 = 400;

            panel1.Location = new Point(r.X + 12, r.Top + 8);
            panel1.Size = new Size(w2, w1);

            // Title is centred, the date label sits 8 px below it, and the chart fills the rest of
            // the panel.
            label1.Location = new Point((panel1.Width - label1.Width) / 2, 8);
            labDate.Location = new Point((panel1.Width - labDate.Width) / 2, label1.Location.Y + label1.Height + 8);
            c1Chart1.Location = new Point(0, labDate.Location.Y + labDate.Height + 8);

            c1Chart1.Size = new Size(panel1.Width - 2, panel1.Height - c1Chart1.Location.Y - 2);
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new Point(0, 0); 
            // Plot area leaves room at the bottom for the legend, which is moved to just below it
            // keeping its x.
            c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);
            int x = c1Chart1.Legend.Location.X;
            c1Chart1.Legend.Location = new Point(x, c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            // Channel group, zoom buttons and capture button stack to the right of the panel.
            grpFreqChannels.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);

            butZoomBack.Location = new Point(grpFreqChannels.Location.X, grpFreqChannels.Location.Y + grpFreqChannels.Height + 8);
            butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
            butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);
            butCapture.Location = new Point(butResetZoom.Location.X + (butResetZoom.Width - butCapture.Width) / 2, butZoomForward.Location.Y + butZoomForward.Height + 8);

            int width = grpZoomSettings.Width;
            // Zoom settings group is centred under the panel.
            grpZoomSettings.Location = new Point(panel1.Location.X + (panel1.Width - width) / 2, panel1.Location.Y + panel1.Height + 8);
        }

        /// <summary>
        /// 
        /// </summary>
        public bool Connect()
        {
            // Clears annotations and resets the zoom history to one full-range entry.
            m_c1Chart1Annot.m_AnnotList.Clear();

            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            return true;
        }
        /// <summary>
        /// 
        /// </summary>
        public void Disconnect()
        {
            // Detaches and empties the series; the next AddChartData calls rerun InitChart once
            // more than two points exist.
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            for (int i = 0; i < m_ChartData.Length; i++)
            {
                m_ChartData[i].X.Clear();
                m_ChartData[i].Y.Clear();
            }
            m_InitComplete = false;
        }

        /// <summary>
        /// 
        /// </summary>
        private void SetYRange()
        {
            float aft_min = m_ACFreqLoVal;
            float aft_max = m_ACFreqHiVal;
            // Automatic when the flag is set or either bound is blank: pad by 10% of the span,
            // with a 0.1 minimum span and a floor of 0. Lo 59.8, hi 60.2 give 59.76 to 60.24; lo =
            // hi = 60 gives 59.99 to 60.01.
            if (m_YAxisAuto || m_YAxisMin.Trim() == "" || m_YAxisMax.Trim() == "")
            {
                float range = aft_max - aft_min;
                if (range < 0.1F)
                    range = 0.1F;
                float new_aft_min = aft_min - range * 0.1F;
                if (new_aft_min < 0.0)
                    new_aft_min = 0.0F;
                float new_aft_max = aft_max + range * 0.1F;
                c1Chart1.ChartArea.AxisY.SetMinMax(new_aft_min, new_aft_max);

            }
            else
            {
                try
                {
                    // A '%' after at least one character means relative to the data: "-5%" with lo
                    // 60 gives 60 + 60 * -0.05 = 57.
                    int pcti = m_YAxisMin.IndexOf('%');          // Look for the % character
                    if (pcti > 0)
                    {
                        float pct = System.Convert.ToSingle(m_YAxisMin.Substring(0, pcti));
                        if (aft_min != float.MaxValue)
                            aft_min += Math.Abs(aft_min) * (pct / 100.0f);
                    }
                    else
                    {
                        // Otherwise an absolute value; unparseable text throws and lands in the
                        // catch below.
                        aft_min = System.Convert.ToSingle(m_YAxisMin);
                    }
                    // Same rule for the max: "5%" with hi 60 gives 63.
                    pcti = m_YAxisMax.IndexOf('%');          // Look for the % character
                    if (pcti > 0)
                    {
                        float pct = System.Convert.ToSingle(m_YAxisMax.Substring(0, pcti));
                        if (aft_max != float.MaxValue)
                            aft_max += Math.Abs(aft_max) * (pct / 100.0f);
                    }
                    else
                    {
                        aft_max = System.Convert.ToSingle(m_YAxisMax);
                    }
                    // Skipped while lo is still its MaxValue sentinel, which only happens in
                    // percentage mode with no qualifying data.
                    if (aft_min != float.MaxValue)
                    {
                        // A min above the max leaves the axis unchanged and flags the range
                        // invalid.
                        if (aft_min > aft_max)
                        {
                            if (m_YRangeInvalid == false)
                            {
                                m_YRangeInvalid = true;
                            }
                            // Do not update range, wait until it's fixed
                        }
                        else
                        {
                            m_YRangeInvalid = false;
                            c1Chart1.ChartArea.AxisY.Min = aft_min;
                            c1Chart1.ChartArea.AxisY.Min = aft_min;
                            c1Chart1.ChartArea.AxisY.Max = aft_max;

                        }
                    }
                }
                catch (Exception exc)
                {
                    // The message box appears once until the next FillChart clears
                    // m_YRangeErrShown.
                    Console.WriteLine(exc);
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        MessageBox.Show("Invalid Number");
                    }
                }
            }
        }
        /// <summary>
        /// 
        /// </summary>
        private void SetXRange()
        {
            // Automatic major and minor tick units - 2/11/15

            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0.0;

            // Left edge is the zoom start, or the first data point when the start is open.
            if (m_ZoomStart != DateTime.MinValue)
            {
                c1Chart1.ChartArea.AxisX.Min = m_ZoomStart.ToOADate();           // Time axis label is hard coded in the chart now
                c1Chart1.ChartArea.AxisX.Min = m_ZoomStart.ToOADate();           // Time axis label is hard coded in the chart now
            }
            else
            {
                DateTime x = (DateTime)m_ChartData[0].X[0];
                c1Chart1.ChartArea.AxisX.Min = x.ToOADate();
                c1Chart1.ChartArea.AxisX.Min = x.ToOADate();
            }

            // Right edge is the zoom end, or automatic when open-ended.
            if (m_ZoomEnd != DateTime.MaxValue)
            {
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();        // Time axis label is hard coded in the chart now
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();        // Time axis label is hard coded in the chart now
            }
            else
            {
                c1Chart1.ChartArea.AxisX.AutoMax = true;
            }
        }

        /// <summary>
        /// Full rescan of lo/hi over checked channels and points within the zoom window, both ends
        /// inclusive, skipping float.MaxValue gaps.
        /// </summary>
        private void GetLoHIVals()
        {
            m_ACFreqLoVal = float.MaxValue;
            m_ACFreqHiVal = float.MinValue;
            for (int j = 0; j < m_ChartData.Length; j++)
            {
                if (m_chkChans[j].Checked)
                {
                    for (int i = 0; i < m_ChartData[j].X.Length; i++)
                    {
                        DateTime dt = (DateTime)m_ChartData[j].X[i];
                        if (dt >= m_ZoomStart && dt <= m_ZoomEnd)
                        {
                            float val = (float)m_ChartData[j].Y[i];
                            if (val != float.MaxValue)
                            {
                                if (val < m_ACFreqLoVal)
                                    m_ACFreqLoVal = val;
                                if (val > m_ACFreqHiVal)
                                    m_ACFreqHiVal = val;
                            }
                        }
                    }
                }
            }
        }

        private void UpdateLabDate()
        {
            // Time of the first point, shown and put in the start picker when the zoom start is
            // open.
            DateTime dt_min = (DateTime)m_ChartData[0].X[0];

            string buf = "";
            this.dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            if (m_ZoomStart == DateTime.MinValue)
            {
                buf = dt_min.ToString("MMM dd, yy HH:mm:ss");
                this.dtZoomStart.Value = dt_min; ;
            }
            else
            {
                buf = m_ZoomStart.ToString("MMM dd, yy HH:mm:ss");
                this.dtZoomStart.Value = m_ZoomStart;
            }
            buf += " - ";
            // An open end blanks the end picker with the " " format, which the Set, All and picker
            // handlers test for as "no end"; the label then ends with " - ".
            if (m_ZoomEnd == DateTime.MaxValue)
            {
                this.dtZoomEnd.CustomFormat = " ";
            }
            else
            {
                buf += m_ZoomEnd.ToString("MMM dd, yy HH:mm:ss");
                this.dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                this.dtZoomEnd.Value = m_ZoomEnd;
            }

            labDate.Text = buf;
        }

        /// <summary>
        /// 
        /// </summary>
        public void FillChart()
        {
            // Clears the chart first, so with two points or fewer it stays empty.
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            if (m_ChartData[0].X.Length <= 2)
                return;

            for (int i = 0; i < m_ChartData.Length; i++)
            {
                // Only checked channels are plotted, so series indices in the chart can differ
                // from channel indices.
                if (m_chkChans[i].Checked)
                {
                    c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[i]);
                }
            }

            // Reads the menu settings and clears the error flag so a new bad entry shows the
            // message again.
            m_YAxisRangeMenu.GetValues(0, ref m_YAxisAuto, ref m_YAxisMin, ref m_YAxisMax);
            m_YRangeErrShown = false;
            // Lo/hi must be computed before SetYRange, which derives the y axis from them.
            GetLoHIVals();
            SetXRange();
            SetYRange();

            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            // Date label and pickers follow the new zoom window, and the layout is redone.
            UpdateLabDate();
            m_c1Chart1Annot.ClearLastToolTip();
            DrawForm();
            Invalidate(true);
        }

        /// <summary>
        /// 
        /// </summary>
        private void RefreshZoomButtons()
        {
            // E.g. three entries with ZoomIdx 1 enable all three buttons; at index 0 of one entry
            // all are disabled.
            butZoomForward.Enabled = ZoomIdx < ZoomList.Count - 1;
            butResetZoom.Enabled = ZoomList.Count > 1;
            butZoomBack.Enabled = ZoomIdx > 0;
        }
        /// <summary>
        /// 
        /// </summary>
        private void ZoomSet(int idx, DateTime dtstart, DateTime dtend)
        {
            // An index past the end appends a new entry. Otherwise it overwrites that entry and
            // drops every later one: from [full, A, B] at index 0, a new zoom at index 1 gives
            // [full, new].
            ZoomIdx = idx;
            if (ZoomIdx >= ZoomList.Count)
            {
                ZoomLoc z = new ZoomLoc();
                z.start = dtstart;
                z.end = dtend;
                ZoomList.Add(z);
            }
            else
            {
                ZoomList[ZoomIdx].start = dtstart;
                ZoomList[ZoomIdx].end = dtend;
                int cnt = ZoomList.Count - ZoomIdx - 1;
                if (cnt > 0)
                {
                    ZoomList.RemoveRange(ZoomIdx + 1, cnt);
                }
            }
            // The chosen window becomes the live zoom that FillChart and AddChartData use.
            m_ZoomStart = dtstart;
            m_ZoomEnd = dtend;

            RefreshZoomButtons();
        }
        /// <summary>
        /// 
        /// </summary>
        public void ZoomAdd(DateTime dtStart, DateTime dtEnd)
        {
            // Re-zooming to the current window does nothing, so the history gets no duplicate
            // entries.
            if (m_ZoomStart == dtStart && m_ZoomEnd == dtEnd)
                return;
            ZoomIdx++;
            ZoomSet(ZoomIdx, dtStart, dtEnd);
            FillChart();
        }

        /// <summary>
        /// 
        /// </summary>
        private void ResetForm()
        {
        }

        /// <summary>
        /// 
        /// </summary>
        public void NewSite()
        {
            ResetForm();
        }

        /// <summary>
        /// All three checkboxes share this handler; any toggle refills the chart and its lo/hi.
        /// </summary>
        private void chkChan_CheckedChanged(object sender, EventArgs e)
        {
            FillChart();
        }

        /// <summary>
        /// Layout follows every paint; the size, scroll and visibility handlers below only
        /// invalidate to trigger it.
        /// </summary>
        private void ACFreqChart_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void ACFreqChart_Resize(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void ACFreqChart_Scroll(object sender, ScrollEventArgs e)
        {
            Invalidate(true);
        }

        private void ACFreqChart_SizeChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void ACFreqChart_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }
        private void c1Chart1_MouseDown(object sender, MouseEventArgs e)
        {
            // Annotations get the first chance at the click, then a right click goes to the
            // y-range menu; only the left button starts a zoom drag.
            if (m_c1Chart1Annot.Annot_MouseDown(e))
                return;
            if (e.Button == MouseButtons.Right)
            {
                if (m_YAxisRangeMenu.MouseDown(sender, e))
                    return;
            }

            if (e.Button != MouseButtons.Left)
                return;

            // No drag without plotted series or with a negative plot width.
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            if (c1Chart1.ChartArea.PlotArea.Size.Width < 0)
                return;

            // Clamps the click to the plot area plus one pixel each side, then converts it to a
            // date via the OADate in v1.
            int x1 = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int x2 = x1 + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            double v1 = 0.0;
            double v2 = 0.0;
            int x = e.X;
            if (x < x1)
                x = x1;
            if (x > x2)
                x = x2;
            if (c1Chart1.ChartGroups[0].CoordToDataCoord(x, 0, ref v1, ref v2))
            {
                // Start and end pixels both begin at the click, so the rectangle starts with zero
                // width.
                m_DragZoomStart = DateTime.FromOADate(v1);
                m_ZoomActive = true;
                m_ZoomStartX = x;
                m_ZoomEndX = x;
            }
        }
        private void c1Chart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseMove(e))
                return;

            // During a drag the end is clamped to the plot area and the chart repainted to redraw
            // the rectangle.
            if (m_ZoomActive)
            {
                Point p = c1Chart1.ChartArea.PlotArea.Location;
                int x1 = p.X;
                Size s = c1Chart1.ChartArea.PlotArea.Size;
                int x2 = x1 + s.Width;
                if (e.X < x1)
                    m_ZoomEndX = x1;
                else if (e.X > x2)
                    m_ZoomEndX = x2;
                else
                    m_ZoomEndX = e.X;
                c1Chart1.Invalidate();
            }
            else
            {
                // Outside a drag the annotation helper may change the cursor.
                Cursor cursor = Cursor;
                if (m_c1Chart1Annot.AnnotCursor(e, ref cursor))
                {
                    Cursor = cursor;
                }
            }
        }
        private void c1Chart1_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseUp(e))
                return;

            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            if (!m_ZoomActive)
                return;

            // Cleared first so the rectangle stops drawing even if the conversion below fails.
            m_ZoomActive = false;
            int x1 = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int x2 = x1 + c1Chart1.ChartArea.PlotArea.Size.Width + 1;

            // m_DragZoomStart holds the date under the mouse-down point. m_ZoomStart is set only when
            // a zoom is committed.
            DateTime dt1 = m_DragZoomStart;
            DateTime dt2;
            double v1 = 0.0;
            double v2 = 0.0;
            int x = e.X;
            // Releasing right of the plot area gives an open-ended zoom; releasing left of it
            // clamps to the left edge.
            if (x > x2)
            {
                dt2 = DateTime.MaxValue;
            }
            else
            {
                if (x < x1)
                    x = x1;
                if (c1Chart1.ChartGroups[0].CoordToDataCoord(x, 0, ref v1, ref v2))
                {
                    dt2 = DateTime.FromOADate(v1);
                }
                else
                    return;
            }

            // Swapping lets drags run right to left.
            if (dt1 >= dt2)
            {
                DateTime x3 = dt1;
                dt1 = dt2;
                dt2 = x3;
            }

            TimeSpan ts = new TimeSpan(0);
            ts = dt2.Subtract(dt1);
            // Only spans over 5 seconds commit a zoom, so a plain click just refreshes; an open
            // end always passes.
            if (Math.Abs(ts.TotalSeconds) > 5)
            {
                ZoomIdx++;
                ZoomSet(ZoomIdx, dt1, dt2);
            }
            // Refresh values
            FillChart();
            Invalidate(true);
        }
        private void c1Chart1_Paint(object sender, PaintEventArgs e)
        {
            m_c1Chart1Annot.Annot_PaintPlotArea(c1Chart1, e.Graphics);
        }
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            // Draws the drag rectangle from the smaller of the two x values, across the full plot
            // height.
            if (!m_ZoomActive)
                return;

            // Draw selection rectangle.
            Pen pen = new Pen(Color.DarkGray);
            pen.Width = 2;
            int x;
            if (m_ZoomStartX < m_ZoomEndX)
                x = m_ZoomStartX;
            else
                x = m_ZoomEndX;
            Rectangle rect = new Rectangle(x, c1Chart1.ChartArea.PlotArea.Location.Y,
                Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
            e.Graphics.DrawRectangle(pen, rect);
        }
        private void c1Chart1_ShowTooltip(object sender, C1.Win.C1Chart.ShowTooltipEventArgs e)
        {
            // A negative PointIndex means the mouse is not over a point.
            if (e.PointIndex >= 0)
            {
                if (c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Count == 0)
                {
                    return;
                }
                // The series index refers to the chart's current list of checked series, not to
                // the channel number.
                ChartDataSeries series = c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[e.SeriesIndex];
                // Text is the point time, then "label: value" with two decimals, also passed to
                // the annotation helper.
                string str = ((DateTime)(series.X[e.PointIndex])).ToString("MMM dd, yy HH:mm:ss") + "\r\n";
                str += series.Label + ": ";
                float v = (float)(series.Y[e.PointIndex]);
                str += v.ToString("0.00");
                e.TooltipText = str;
                m_c1Chart1Annot.SetLastToolTip(e, str, 0, series);
            }
        }
        private void butZoomBack_Click(object sender, EventArgs e)
        {
            // Moving the index without editing the list keeps the forward entries available.
            if (ZoomIdx == 0)
            {
                return;
            }
            ZoomIdx--;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;
            RefreshZoomButtons();
            // Refresh values
            FillChart();
        }

        private void butResetZoom_Click(object sender, EventArgs e)
        {
            // Truncates the history to a single full-range entry.
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            // Refresh values
            FillChart();
        }

        private void butZoomForward_Click(object sender, EventArgs e)
        {
            if (ZoomIdx + 1 >= ZoomList.Count)
            {
                return;
            }
            ZoomIdx++;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;
            RefreshZoomButtons();
            // Refresh values
            FillChart();
        }

        private void butSetZoom_Click(object sender, EventArgs e)
        {
            DateTime dtStart = dtZoomStart.Value;
            DateTime dtEnd = dtZoomEnd.Value;
            // A blank end picker (" " format) means an open end.
            if (dtZoomEnd.CustomFormat == " ")
                dtEnd = DateTime.MaxValue;
            // A start after the end is rejected with a message.
            if (dtStart > dtEnd)
            {
                MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                return;
            }
            ZoomAdd(dtStart, dtEnd);
        }

        private void butSetAll_Click(object sender, EventArgs e)
        {
            DateTime dtStart = dtZoomStart.Value;
            DateTime dtEnd = dtZoomEnd.Value;
            if (dtZoomEnd.CustomFormat == " ")
                dtEnd = DateTime.MaxValue;
            if (dtStart > dtEnd)
            {
                MessageBox.Show("The End Date/Time must occur after the Start.", "Error");
                return;
            }
            // Passes the range to MainForm.ZoomSetAll rather than calling ZoomAdd here.
            MainForm.ZoomSetAll(dtStart, dtEnd);
        }

        private void dtZoomStart_MouseDown(object sender, MouseEventArgs e)
        {
            // Restores the visible format on the start picker when it is clicked.
            this.dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
        }

        private void dtZoomEnd_MouseDown(object sender, MouseEventArgs e)
        {
            // On first click of a blank end picker it becomes visible with the current time as its
            // value.
            if (dtZoomEnd.CustomFormat == " ")
            {
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = DateTime.Now;
            }
        }

        private void butCapture_Click(object sender, PictureButton.PictureButtonEventArgs e)
        {
            // Renders the whole panel (title, dates and chart) into a 32-bit bitmap and hands it
            // to the button with the chosen save type.
            Rectangle r = new Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);
            Bitmap bm1 = new Bitmap(r.Width, r.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            panel1.DrawToBitmap(bm1, new Rectangle(0,0,panel1.Width,panel1.Height));
            butCapture.SaveBitmap(bm1, e.SavingType);
        }
        /// <summary>
        /// Lets other code set the save type shown by the capture button.
        /// </summary>
        public void SetPicSaveType(PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }
        /// <summary>
        /// Passes a save type chosen here on to MainForm.SetPicSaveType.
        /// </summary>
        private void butCapture_SaveTypeChanged(object sender, PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(this.butCapture.SavingType);
        }
        /// <summary>
        /// The annotation edit box events are all forwarded to the annotation helper.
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
