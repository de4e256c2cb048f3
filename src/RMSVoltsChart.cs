/*
 * Plots RMS voltage readings, and two voltage-imbalance percentages computed from them, against
 * time on a C1Chart. It shows either the one series picked with a radio button or every voltage
 * series ticked in multi mode. AddChartData takes each sample, marshalling onto the UI thread if
 * needed, and appends it to twelve series that share one time axis and to the local lists
 * m_DateVals and m_VoltVals. It also updates running low/high values that feed the Y axis and
 * header. FillChart is the common redraw path for channel, zoom and Y-range changes. Zoom ranges
 * are kept in a back/forward history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1Chart;

namespace AlveLix
{
    public partial class RMSVoltsChart : Form // this form displays volt readings vs time
    {
        /// <summary>
        /// One line color per series slot: InitChartData reads entry i for m_ChartData[i], so only
        /// the first twelve entries are used with the current series count.
        /// </summary>
        private Color[] SeriesColorTable = {Color.Red, Color.Black, Color.Blue,
                                Color.DarkKhaki, Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, Color.DarkOrchid, Color.DarkRed,
                                Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateBlue, Color.DarkTurquoise, Color.GreenYellow,
                                Color.DeepPink, Color.DarkGoldenrod};
        private int[] PhaseVImbChans = { 1, 2, 5 };
        private int[] LineVImbChans = { 3, 6, 8 };
        private int[] ChanOrder = { 0, 4, 1, 2, 5, 7, 3, 6, 8, 9, 10, 11, 12 };
        private const float IMBALANCE_VOLTAGE_MIN = 10.0F; // voltage imbalance is meaningless when below this threshold
        private bool[] m_MultiChart = new bool[12];

        /// <summary>
        /// Start of the active zoom window; DateTime.MinValue means no lower bound, in which case
        /// SetXRange and UpdateLabDate fall back to the first sample time.
        /// </summary>
        private DateTime m_ZoomStart = DateTime.MinValue;
        /// <summary>
        /// Data time under the mouse when a drag zoom started; it becomes one end of the new range
        /// in c1Chart1_MouseUp.
        /// </summary>
        private DateTime m_DragZoomStart = DateTime.MinValue;
        /// <summary>
        /// End of the active zoom window; DateTime.MaxValue means open-ended, so the X axis
        /// auto-scales to the newest samples and the end date picker is shown blank.
        /// </summary>
        private DateTime m_ZoomEnd = DateTime.MaxValue;
        /// <summary>
        /// True only between a left-button press inside the plot and the matching release; while
        /// set, MouseMove tracks the drag and PaintPlotArea draws the selection rectangle.
        /// </summary>
        private bool m_ZoomActive;
        /// <summary>
        /// Pixel columns of the drag start and the current drag end, kept within the plot area and
        /// used only to draw the selection rectangle.
        /// </summary>
        private int m_ZoomStartX;
        private int m_ZoomEndX;
        /// <summary>
        /// Compared against 10 and 11 in c1Chart1_ShowTooltip to choose the percentage tooltip
        /// format.
        /// </summary>
        private int m_SelectedChan = 1;
        /// <summary>
        /// Right-click Y-axis scaling menu; it shares contextMenuStrip1 with the annotation handler
        /// and is given FillChart as its callback.
        /// </summary>
        private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();
        /// <summary>
        /// Fourteen axis ranges, all initialised to auto in the constructor; entry 0 is the one
        /// handed to the range menu.
        /// </summary>
        private YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[14];
        /// <summary>
        /// Saved range presets, filled through GetRangeList in the constructor after regid is set.
        /// </summary>
        private YAxisRangeMenu.RangeList m_RangeList = new YAxisRangeMenu.RangeList();
        /// <summary>
        /// Index i of both arrays matches m_ChartData[i]; radio buttons cover all 12 slots, check
        /// boxes only the 10 voltage slots, so imbalance slots 10 and 11 cannot be shown in multi
        /// mode.
        /// </summary>
        private RadioButton[] m_radbChans;
        private CheckBox[] m_chkChans;
        /// <summary>
        /// Y-axis settings copied from m_YAxisRangeMenu at the start of every FillChart; min and
        /// max are free text, either a plain number or a percentage such as "5%" applied to the
        /// observed extreme.
        /// </summary>
        private bool m_YAxisAuto = true;
        private string m_YAxisMin = "";
        private string m_YAxisMax = "";
        /// <summary>
        /// Set when manual limits resolve to a minimum above the maximum; the axis then keeps its
        /// previous limits.
        /// </summary>
        private bool m_YRangeInvalid = false;
        /// <summary>
        /// Limits the "Invalid Number" message box to once per FillChart, since SetYRange also runs
        /// on every incoming sample.
        /// </summary>
        private bool m_YRangeErrShown = false;
        /// <summary>
        /// These four are recomputed over the zoom window by GetLoHIVals and extended sample by
        /// sample in AddChartData; the RMS pair serves the voltage slots and the VImb pair the
        /// imbalance slots.
        /// </summary>
        private float m_RMSVoltsLoVal = Single.MaxValue;  // equals Single.MaxValue if all vals are Single.MaxValue
        private float m_RMSVoltsHiVal = Single.MinValue;  // equals Single.MinValue if all vals are Single.MinValue
        private float m_VImbLoVal = Single.MaxValue;  // equals Single.MaxValue if all vals are Single.MaxValue
        private float m_VImbHiVal = Single.MinValue;  // equals Single.MinValue if all vals are Single.MinValue

        /// <summary>
        /// Set after one gap point has been written while sampling is off, so a pause produces
        /// exactly one gap entry; cleared again by the next real sample.
        /// </summary>
        private bool m_GapFlag;
        /// <summary>
        /// False until InitChart has run; while false, AddChartData only collects points, and
        /// Disconnect clears it so the next session re-initialises once three points exist.
        /// </summary>
        private bool m_InitComplete;

        /// <summary>
        /// One zoom history entry: a start/end pair using the same MinValue/MaxValue conventions as
        /// m_ZoomStart and m_ZoomEnd.
        /// </summary>
        class ZoomLoc
        {
            public DateTime start;
            public DateTime end;
        }
        /// <summary>
        /// Zoom history navigated like browser history; ZoomIdx is the current entry, and entry 0
        /// is set to the full range by Connect and Reset Zoom.
        /// </summary>
        private List<ZoomLoc> ZoomList = new List<ZoomLoc>();
        private int ZoomIdx;
        private DateTime StartDate;
        private DateTime EndDate;

        /// <summary>
        /// Master copy of the sample times; every m_VoltVals list holds one value per entry here,
        /// and CheckDataSeriesSize relies on that alignment when it trims both by the same count
        /// and re-copies them into the chart series.
        /// </summary>
        private List<DateTime> m_DateVals = new List<DateTime>();
        private List<float>[] m_VoltVals = new List<float>[12]; // two additional slots for the voltage imbalance channels

        /// <summary>
        /// Slots 0 to 9 hold the voltage channels and slots 10 and 11 the phase and line imbalance
        /// percentages; all twelve receive an X value for every sample so they stay index-aligned.
        /// </summary>
        private ChartDataSeries[] m_ChartData;  // array of plotted data for a single channel

        // annotations
        private SiteAnalyzer.Annotations m_c1Chart1Annot;

        /// <summary>
        /// Order matters: the controls must exist before InitChartData touches c1Chart1, and the
        /// channel arrays must be filled before visibility and the range menu are set up.
        /// </summary>
        public RMSVoltsChart()
        {
            InitializeComponent();
            InitChartData();

            // This mapping fixes series index i to radioButton(i+1) and chkChan(i+1); FillChart,
            // GetLoHIVals and AddChartData all look controls up by series index through these
            // arrays.
            m_radbChans = new RadioButton[12];
            m_radbChans[ 0] = radioButton1;
            m_radbChans[ 1] = radioButton2;
            m_radbChans[ 2] = radioButton3;
            m_radbChans[ 3] = radioButton4;
            m_radbChans[ 4] = radioButton5;
            m_radbChans[ 5] = radioButton6;
            m_radbChans[ 6] = radioButton7;
            m_radbChans[ 7] = radioButton8;
            m_radbChans[ 8] = radioButton9;
            m_radbChans[ 9] = radioButton10;
            m_radbChans[10] = radioButton11;
            m_radbChans[11] = radioButton12;

            m_chkChans = new CheckBox[10];
            m_chkChans[0] = chkChan1;
            m_chkChans[1] = chkChan2;
            m_chkChans[2] = chkChan3;
            m_chkChans[3] = chkChan4;
            m_chkChans[4] = chkChan5;
            m_chkChans[5] = chkChan6;
            m_chkChans[6] = chkChan7;
            m_chkChans[7] = chkChan8;
            m_chkChans[8] = chkChan9;
            m_chkChans[9] = chkChan10;

            radioButton1.Checked = true;
            // Each check box is moved onto its radio button's spot, overriding the designer
            // positions, so toggling multi mode swaps one control set for the other in the same
            // layout.
            for (int i = 0; i < m_chkChans.Length; ++ i)
                m_chkChans[i].Location = m_radbChans[i].Location;
            // Setting false on an already unchecked box raises no CheckedChanged, so the loops
            // below apply the single-channel visibility directly instead of relying on the
            // handler.
            chkMultiChan.Checked = false;
            for (int i = 0; i < m_radbChans.Length; ++i)
                m_radbChans[i].Visible = !chkMultiChan.Checked;
            for (int i = 0; i < m_chkChans.Length; ++i)
                m_chkChans[i].Visible = chkMultiChan.Checked;

            // set up the YAxisRangeMenu control
            m_YAxisRangeMenu.Init("RMSVolts", contextMenuStrip1, c1Chart1, FillChart);

            // init the auto range vals to whatever
            for (int i = 0; i < m_AxisRanges.Length; ++i)
            {
                m_AxisRanges[i] = new YAxisRangeMenu.AxisRange();
                m_AxisRanges[i].auto = true;
                m_AxisRanges[i].min = "";
                m_AxisRanges[i].max = "";
            }

            // load the range list
            m_RangeList.regid = "RMSVoltsRangeList";
            m_YAxisRangeMenu.GetRangeList(ref m_RangeList);
            // get the axis range associated with the scaling mode
            m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_RangeList);

            // The annotation handler gets the same context menu as the range menu plus the hidden
            // AnnotEdit box for text entry; the chart mouse and paint handlers forward to it
            // first.
            m_c1Chart1Annot = new SiteAnalyzer.Annotations(c1Chart1, true, AnnotEdit, contextMenuStrip1);
            m_c1Chart1Annot.SetVertUnit("Volts");

            // Placeholder designer texts are blanked; FillChart, UpdateLabDate and UpdateHeader
            // fill them once data exists.
            labChannel.Text = "";
            labDate.Text = "";
            labHeading1.Text = "";
            labHeading2.Text = "";
            labHeading3.Text = "";
        }
        private void RMSVoltsChart_Activated(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Builds the twelve series (no markers, 2 px lines, color and label by slot) and fresh
        /// empty local lists. Only series 0 is put into the chart here; FillChart later replaces
        /// the chart's series list with the selected slots.
        /// </summary>
        private void InitChartData()
        {
            m_ChartData = new ChartDataSeries[12]; // two additional slots for the voltage imbalance channels
            for (int i = 0; i < m_ChartData.Length; i ++)
            {
                m_ChartData[i] = new ChartDataSeries();
                ChartSymbolStyle sStyle = new ChartSymbolStyle();
                ChartLineStyle lStyle = new ChartLineStyle();

                sStyle.Shape = SymbolShapeEnum.None;
                m_ChartData[i].SymbolStyle = sStyle;
                lStyle.Color = SeriesColorTable[i];
                lStyle.Thickness = 2;
                m_ChartData[i].LineStyle = lStyle;
                m_ChartData[i].Display = SeriesDisplayEnum.Show;
                // Voltage slots take their labels from MainForm.GetVoltChanLabel with a 1-based
                // channel number; both imbalance slots share the label "Vimb".
                if (i < 10)
                    m_ChartData[i].Label = MainForm.GetVoltChanLabel(i + 1);
                else
                    m_ChartData[i].Label = "Vimb";
                m_ChartData[i].LineStyle.MiterLimit = 0;
                m_ChartData[i].PointData.Clear();
            }

            // setup the actual Chart
            c1Chart1.Legend.Visible = true;
            c1Chart1.Legend.Compass = CompassEnum.East;
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[0]);

            // X values are DateTimes shown with a manual date format; automatic min and max stay
            // on until SetXRange applies a zoom window.
            c1Chart1.ChartArea.AxisX.AnnoFormat = FormatEnum.DateManual;
            c1Chart1.ChartArea.AxisX.AnnoFormatString = "MM/dd HH:mm:ss";
            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0;
            c1Chart1.ChartArea.AxisX.AutoMin = true;
            c1Chart1.ChartArea.AxisX.AutoMax = true;

            // init the chart dataset
            m_DateVals = new List<DateTime>();
            m_VoltVals = new List<float>[12]; // two additional slots for the voltage imbalance channels
            for (int i = 0; i < m_VoltVals.Length; ++ i)
                m_VoltVals[i] = new List<float>();
        }
        private delegate void InitChartCallback();
        /// <summary>
        /// Marshals onto the UI thread when needed, then does the first full FillChart and marks
        /// initialisation done. Invoke is synchronous; if the form has been disposed in the
        /// meantime, the ObjectDisposedException is written to the console and the call is dropped.
        /// </summary>
        private void InitChart()
        {
            if (label1.InvokeRequired)
            {
                InitChartCallback d = new InitChartCallback(InitChart);
                try { Invoke(d); }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                FillChart();
                Invalidate(true);
                m_InitComplete = true;
            }
        }
        private delegate void UpdateHeaderCallback();
        /// <summary>
        /// Writes the low/high summary into labHeading1 and blanks the other two headings. In
        /// single mode with an imbalance slot selected it shows the VImb pair, otherwise the RMS
        /// pair; a pair still at its sentinels leaves the heading empty. Example: lo 118.04 and hi
        /// 121.96 format as "RMS V Lo/Hi: 118.0/122.0".
        /// </summary>
        private void UpdateHeader()
        {
            if (labHeading1.InvokeRequired)
            {
                UpdateHeaderCallback d = new UpdateHeaderCallback(UpdateHeader);
                try { Invoke(d); }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                string s = "";
                if (!chkMultiChan.Checked)
                {
                    if ((m_radbChans[10].Checked == true || m_radbChans[11].Checked == true)) // voltage imbalance chart - expected V imb vals are not equal to vals in the m_ChartData dataset
                    {
                        if (m_VImbLoVal != Single.MaxValue && m_VImbHiVal != Single.MinValue)
                            s = "VImb Lo/Hi: " + m_VImbLoVal.ToString("0.0") + "/" + m_VImbHiVal.ToString("0.0");
                    }
                    else if (m_RMSVoltsLoVal != Single.MaxValue && m_RMSVoltsHiVal != Single.MinValue)
                        s = "RMS V Lo/Hi: " + m_RMSVoltsLoVal.ToString("0.0") + "/" + m_RMSVoltsHiVal.ToString("0.0");
                }
                else
                {
                    if (m_RMSVoltsLoVal != Single.MaxValue && m_RMSVoltsHiVal != Single.MinValue)
                        s = "RMS V Lo/Hi: " + m_RMSVoltsLoVal.ToString("0.0") + "/" + m_RMSVoltsHiVal.ToString("0.0");
                }

                labHeading1.Text = s;
                labHeading2.Text = "";
                labHeading3.Text = "";
            }
        }
        /// <summary>
        /// Hides, without removing, every visible annotation anchored before dt. Free-text
        /// annotations are tested on datx, others on datxpt, and horizontal rulers additionally on
        /// datypt; all these fields are read as OLE Automation dates. Vertical rulers are never
        /// hidden here.
        /// </summary>
        public static void CleanupAnnotations(SiteAnalyzer.Annotations annot, DateTime dt)
        {
            for (int i = annot.m_AnnotList.Count - 1; i >= 0; i--)
            {
                if (annot.m_AnnotList[i].visible)
                {
                    if (annot.m_AnnotList[i].type == SiteAnalyzer.Annotations.AnnotType.VERT_RULER) // vertical ruler - no clean up done for vertical rulers
                        continue;

                    if (annot.m_AnnotList[i].type == SiteAnalyzer.Annotations.AnnotType.NORMAL) // for free text case, only one anchor (the text point)
                    {
                        DateTime dt1 = DateTime.FromOADate(annot.m_AnnotList[i].datx);
                        if (dt1 < dt)
                            annot.m_AnnotList[i].visible = false;
                    }
                    else
                    {
                        DateTime dt1 = DateTime.FromOADate(annot.m_AnnotList[i].datxpt);
                        if (dt1 < dt)
                            annot.m_AnnotList[i].visible = false;
                        else if (annot.m_AnnotList[i].type == SiteAnalyzer.Annotations.AnnotType.HORIZ_RULER)
                        {
                            DateTime dt2 = DateTime.FromOADate(annot.m_AnnotList[i].datypt);
                            if (dt2 < dt)
                                annot.m_AnnotList[i].visible = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// While sampling, drops samples older than MainForm.m_DateTimeLimit from the front of all
        /// datasets. The count removed from m_DateVals is removed from every m_VoltVals list, then
        /// each chart series is rewritten from the trimmed lists. Lo/hi, X range, annotations and
        /// the date label are refreshed because the earliest time changed.
        /// </summary>
        private void CheckDataSeriesSize()  // limits the size of the data series to the limit specified in the Main form
        {
            // - no clean up needed if data collection is off since data is not being collected
            if (!MainMenu.Sampling())
                return;

            // - no clean up if the first entry is valid
            if (Convert.ToDateTime(m_ChartData[0].X[0]) > MainForm.m_DateTimeLimit)
                return;

            // get the number of entires to remove from the dataset
            int numEntriesToRem = 0;
            // Example: with times 10:00, 10:01 and 10:02 and a limit of 10:01:30, the first two
            // are removed and numEntriesToRem is 2.
            while (m_DateVals[0] < MainForm.m_DateTimeLimit)
            {
                m_DateVals.RemoveAt(0);
                numEntriesToRem++;
            }

            // remove the entries from the m_VoltVals datasets
            for (int i = 0; i < m_VoltVals.Length; ++i)
                m_VoltVals[i].RemoveRange(0, numEntriesToRem);

            // update the m_ChartData structure from the local datasets
            for (int i = 0; i < m_ChartData.Length; ++i)
            {
                // Each series is rewritten in full from the local lists rather than trimmed in
                // place.
                m_ChartData[i].X.CopyDataIn(m_DateVals.ToArray());
                m_ChartData[i].Y.CopyDataIn(m_VoltVals[i].ToArray());
            }

            GetLoHIVals();
            SetXRange();

            // clean up the annotations
            CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);

            UpdateLabDate();
        }
        private delegate void AddChartDataCallback(float[] volts);
        /// <summary>
        /// Appends one sample stamped with DateTime.Now. When reading succeeded, volts must hold at
        /// least ten values indexed like the series slots; when MeterForm.m_GetDispValsFail is set
        /// it is not read and every slot gets Single.MaxValue, which the lo/hi scans skip. When
        /// sampling is off, one Single.MaxValue gap point is added per pause.
        /// </summary>
        public void AddChartData(float[] volts)
        {
            if (label1.InvokeRequired)
            {
                AddChartDataCallback d = new AddChartDataCallback(AddChartData);
                try { Invoke(d, new object[] { volts }); }
                catch (ObjectDisposedException e) { Console.WriteLine(e); }
            }
            else
            {
                c1Chart1.BeginUpdate();
                DateTime dt = DateTime.Now;
                if (MainMenu.Sampling())  // add a voltage value
                {
                    m_GapFlag = false;

                    // add the current time to the dateTime dataset
                    m_DateVals.Add(dt);

                    // X is appended to every slot including 11, while slot 11's Y is appended
                    // during the i == 10 pass; together this keeps all twelve X and Y arrays the
                    // same length.
                    for (int i = 0; i < m_ChartData.Length; ++i)  // add the current time to each chart's dateTime dataset
                    {
                        m_ChartData[i].X.Add(dt);

                        // determine what values to add to the chart dataset and add them
                        if (i < 10) // all channels except voltage imbalance
                        {
                            if (MeterForm.m_GetDispValsFail) // no voltage reading taken
                            {
                                m_ChartData[i].Y.Add(Single.MaxValue);
                                m_VoltVals[i].Add(Single.MaxValue);  // add voltage val to the dataset
                            }
                            else
                            {
                                float v = volts[i];
                                m_ChartData[i].Y.Add(v);
                                m_VoltVals[i].Add(v);  // add voltage val to the dataset
                                // A new sample is always the newest time, so only the end of the
                                // zoom window is checked before extending the running lo/hi.
                                if (dt < m_ZoomEnd) // only track min/max if the date/time is within the valid Zoom range
                                {
                                    // Only shown series contribute: ticked boxes in multi mode, or
                                    // the single checked radio button otherwise.
                                    if (chkMultiChan.Checked && m_chkChans[i].Checked)
                                    {
                                        if (v < m_RMSVoltsLoVal)
                                            m_RMSVoltsLoVal = v;
                                        if (v > m_RMSVoltsHiVal)
                                            m_RMSVoltsHiVal = v;
                                    }
                                    else if (!chkMultiChan.Checked && m_radbChans[i].Checked)
                                    {
                                        if (v < m_RMSVoltsLoVal)
                                            m_RMSVoltsLoVal = v;
                                        if (v > m_RMSVoltsHiVal)
                                            m_RMSVoltsHiVal = v;
                                    }
                                }
                            }
                        }
                        else if (i == 10) // voltage imbalance - this is a calculated channel (not directly in the ChartData structure)
                        {
                            if (MeterForm.m_GetDispValsFail) // no voltage reading taken
                            {
                                m_ChartData[10].Y.Add(Single.MaxValue);
                                m_ChartData[11].Y.Add(Single.MaxValue);
                                m_VoltVals[10].Add(Single.MaxValue);
                                m_VoltVals[11].Add(Single.MaxValue);
                            }
                            else
                            {
                                // phase-to-neutral
                                float v = (volts[0] + volts[1] + volts[4]) / 3;
                                // Imbalance is the largest absolute deviation from the mean, as a
                                // percent of the mean. Example: 118, 120 and 122 give mean 120,
                                // largest deviation 2, and 2 / 120 * 100 = 1.67 %; a mean below 10
                                // gives Single.MaxValue instead.
                                float max = Math.Abs(volts[0] - v);
                                float dv = Math.Abs(volts[1] - v);
                                if (dv > max)
                                    max = dv;
                                dv = Math.Abs(volts[4] - v);
                                if (dv > max)
                                    max = dv;
                                // Below IMBALANCE_VOLTAGE_MIN the imbalance is stored as a
                                // Single.MaxValue gap.
                                float phsVimb = (v < IMBALANCE_VOLTAGE_MIN) ? Single.MaxValue : max / v * 100; // voltage imbalance as a percentage

                                // line-to-line
                                v = (volts[2] + volts[5] + volts[7]) / 3;
                                // Same computation for slot 11 using volts[2], volts[5] and
                                // volts[7].
                                max = Math.Abs(volts[2] - v);
                                dv = Math.Abs(volts[5] - v);
                                if (dv > max)
                                    max = dv;
                                dv = Math.Abs(volts[7] - v);
                                if (dv > max)
                                    max = dv;
                                float lineVimb = (v < IMBALANCE_VOLTAGE_MIN) ? Single.MaxValue : max / v * 100; // voltage imbalance as a percentage

                                // add the voltage imbalance values to the dataset and to the chart dataset
                                m_ChartData[10].Y.Add(phsVimb);
                                m_ChartData[11].Y.Add(lineVimb);
                                m_VoltVals[10].Add(phsVimb);
                                m_VoltVals[11].Add(lineVimb);

                                if (dt < m_ZoomEnd)
                                {
                                    // only track min/max if the date/time is within the valid Zoom range
                                    float testVal = Single.MaxValue;
                                    // When neither imbalance radio button is checked, testVal
                                    // stays Single.MaxValue and nothing is tracked; the same
                                    // happens when the selected imbalance value is itself the gap
                                    // value.
                                    if (m_radbChans[10].Checked == true)
                                        testVal = phsVimb;
                                    else if (m_radbChans[11].Checked )
                                        testVal = lineVimb;
                                    if (testVal != Single.MaxValue) // applies if one of the voltage imbalance channels is selected
                                    {
                                        if (testVal < m_VImbLoVal)
                                            m_VImbLoVal = testVal;
                                        if (testVal > m_VImbHiVal)
                                            m_VImbHiVal = testVal;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (!m_GapFlag)  // Not Sampling, add a GAP so the Chart draws a gap in the data lines
                {
                    m_GapFlag = true;
                    for (int i = 0; i < m_ChartData.Length; ++ i)
                    {
                        // Because of this check, no gap point is written to an emptied series
                        // after Disconnect; m_DateVals gets its entry only when slot 0 holds data.
                        if (m_ChartData[i].X.Length > 0) // the chart gets cleared when something goes wrong and X and Y have a length of zero, so need this check
                        {
                            m_ChartData[i].X.Add(dt);
                            m_ChartData[i].Y.Add(Single.MaxValue);
                            if (i == 0) // all the local datasets use the same datetime values, so just need to add the dates in the X dataset when i == 0
                                m_DateVals.Add(dt);
                            m_VoltVals[i].Add(Single.MaxValue);
                        }
                    }
                }

                // if the first item has been added, then init the chart
                if (!m_InitComplete)
                {
                    // The first FillChart waits for more than two points, matching FillChart's own
                    // early return at two or fewer.
                    if (m_ChartData[0].X.Length > 2)  // initialize the Chart (two elements are required)
                        InitChart();
                }
                else
                {
                    // After initialisation each sample may trim old data and rescales Y with the
                    // updated lo/hi; the X range is reset only when trimming happened.
                    CheckDataSeriesSize(); // make sure dataseries are not too large
                    SetYRange();

                    SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
                    SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
                }

                c1Chart1.EndUpdate();
                UpdateHeader(); // Update the current heading (Lowest/Highest Volts)
            }

        }
        /// <summary>
        /// Lays out the form from the current client size: panel1 with title, labels and chart
        /// fills the left area, the channel group and zoom buttons stack to its right, and the zoom
        /// settings group is centred beneath. It runs from both Paint handlers and FillChart, so
        /// resize, scroll and visibility changes only need Invalidate.
        /// </summary>
        private void DrawForm()
        {
            Rectangle r = this.DisplayRectangle;
            Rectangle r2 = this.ClientRectangle;
            // Example with the designer sizes: a 736 x 540 client gives height 540 - 68 - 24 = 448
            // and width 736 - (17 + 75 + 17) - 36 = 591; the right-hand column needs 284 + 23 + 26
            // + 31 = 364, less than 448, so the panel is 591 x 448.
            int height = r2.Height - grpZoomSettings.Height - 24;
            int width = r2.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width) - 36;

            // The panel is never shorter than the right-hand column (channel group, zoom buttons,
            // capture button) and never narrower than 400 px.
            int height2 = groupBox1.Height + butResetZoom.Height + 16 + 2 + 8 + butCapture.Height;
            if (height < height2)
                height = height2;
            if (width < 400)
                width = 400;

            // - size/place the chart
            panel1.Location = new Point(r.X + 12, r.Top + 8);
            panel1.Size = new Size(width, height);

            // Title, date range and channel label are centred horizontally and stacked, and the
            // chart fills the rest of the panel below them.
            label1.Location = new Point((panel1.Width - label1.Width) / 2, 8);
            labDate.Location = new Point((panel1.Width - labDate.Width) / 2, label1.Location.Y + label1.Height + 8);
            labChannel.Location = new Point((panel1.Width - labChannel.Width) / 2, labDate.Location.Y + labDate.Height + 2);

            c1Chart1.Location = new Point(0, labChannel.Location.Y + labChannel.Height + 8);
            c1Chart1.Size = new Size(panel1.Width - 2, panel1.Height - c1Chart1.Location.Y - 2);

            // set chart area margins
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new Point(0, 0);
            // The plot area leaves room at the bottom for the legend, which is then moved just
            // below it while keeping its X position.
            c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);

            int legendXPos = c1Chart1.Legend.Location.X;
            c1Chart1.Legend.Location = new Point(legendXPos, c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            groupBox1.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);
            butZoomBack.Location = new Point(groupBox1.Location.X, groupBox1.Location.Y + groupBox1.Height + 8);
            butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
            butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);

            butCapture.Location = new Point(butResetZoom.Location.X + ((butResetZoom.Width - butCapture.Width) / 2), butZoomForward.Location.Y + butZoomForward.Height + 8);

            // - place the grp zoom boxes
            int numButWidth = grpZoomSettings.Width;
            grpZoomSettings.Location = new Point(panel1.Location.X + ((panel1.Width - numButWidth) / 2), panel1.Location.Y + panel1.Height + 8);
        }



        // Event Handlers //
        //
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }
        /// <summary>
        /// Starts a session by clearing all annotations and resetting the zoom history to a single
        /// full-range entry; always returns true.
        /// </summary>
        public bool Connect()
        {
            // clear the annotations list
            m_c1Chart1Annot.m_AnnotList.Clear();

            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            return true;
        }
        /// <summary>
        /// Takes all series off the chart, empties their X and Y arrays and clears m_InitComplete
        /// so the next samples trigger InitChart again; m_DateVals and m_VoltVals are not touched
        /// here.
        /// </summary>
        public void Disconnect()
        {
            // Remove all the chart data
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            for (int i = 0; i < m_ChartData.Length; ++ i)
            {
                m_ChartData[i].X.Clear();
                m_ChartData[i].Y.Clear();
            }
            m_InitComplete = false;
        }
        /// <summary>
        /// Sets Y limits from the lo/hi pair of the current view. Auto mode, or either manual bound
        /// blank, pads the observed range by 10 % on each side with a minimum span of 1 and a floor
        /// of 0: lo 118 and hi 122 give 117.6 to 122.4, and lo = hi = 120 gives 119.9 to 120.1.
        /// </summary>
        private void SetYRange()
        {
            // - get lo/hi values
            float yloVal = Single.MaxValue;
            float yhiVal = 0.0F;
            if (!chkMultiChan.Checked && (m_radbChans[10].Checked == true || m_radbChans[11].Checked == true)) // voltage imbalance chart - expected V imb vals are not equal to vals in the m_ChartData dataset
            {
                yloVal = m_VImbLoVal;
                yhiVal = m_VImbHiVal;
            }
            else
            {
                yloVal = m_RMSVoltsLoVal;
                yhiVal = m_RMSVoltsHiVal;
            }

            if (m_YAxisAuto || m_YAxisMin.Trim() == "" || m_YAxisMax.Trim() == "")  // auto range
            {
                // - calc min/max from lo/hi
                {
                    float range = yhiVal - yloVal;
                    if (range < 1.0)
                        range = 1.0F;

                    float ymin = yloVal - (range * .1F);
                    if (ymin < 0)
                        ymin = 0;

                    float ymax = yhiVal + (range * .1F);
                    c1Chart1.ChartArea.AxisY.SetMinMax(ymin, ymax);
                }
            }
            else
            {
                // A number is used as is; text with '%' after the first character shifts the
                // observed extreme by that percent of its magnitude, e.g. min "-5%" with lo 118
                // gives 112.1 and max "5%" with hi 122 gives 128.1. A leading '%' is not treated
                // as a percentage and fails to parse.
                try // since textbox strings are editable by user, might have errors
                {
                    int perPos = m_YAxisMin.IndexOf('%');
                    if (perPos > 0)
                    {
                        // is percentage
                        float perVal = Convert.ToSingle(m_YAxisMin.Substring(0, perPos));
                        if (yloVal != Single.MaxValue)
                            yloVal = yloVal + (Math.Abs(yloVal) * (perVal / 100.0F));
                    }
                    else
                        yloVal = Convert.ToSingle(m_YAxisMin);

                    perPos = m_YAxisMax.IndexOf('%');
                    if (perPos > 0)
                    {
                        // is percentage
                        float perVal = Convert.ToSingle(m_YAxisMax.Substring(0, perPos));
                        if (yhiVal != Single.MaxValue)
                            yhiVal = yhiVal + (Math.Abs(yhiVal) * (perVal / 100.0F));
                    }
                    else
                        yhiVal = Convert.ToSingle(m_YAxisMax);


                    // If the low bound is still the Single.MaxValue sentinel the axis is left
                    // alone; if it ends above the high bound the range is flagged invalid and the
                    // previous limits stay.
                    if (yloVal != Single.MaxValue)
                    {
                        if (yloVal > yhiVal)
                        {
                            if (!m_YRangeInvalid)
                                m_YRangeInvalid = true;
                        }
                        else
                        {
                            m_YRangeInvalid = false;
                            c1Chart1.ChartArea.AxisY.Min = yloVal;
                            c1Chart1.ChartArea.AxisY.Min = yloVal;
                            c1Chart1.ChartArea.AxisY.Max = yhiVal;
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    // The message box appears once per FillChart; later failures from incoming
                    // samples are only logged.
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        MessageBox.Show("Invalid Number");
                    }
                }
            }
        }
        /// <summary>
        /// Applies the zoom window to the X axis in OLE Automation date units. An unset start uses
        /// the first X value of slot 0, which must exist; an open end (MaxValue) switches back to
        /// automatic maximum so the axis follows new samples.
        /// </summary>
        private void SetXRange()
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
                DateTime dt = Convert.ToDateTime(m_ChartData[0].X[0]);
                c1Chart1.ChartArea.AxisX.Min = dt.ToOADate();
                c1Chart1.ChartArea.AxisX.Min = dt.ToOADate();
            }

            if (m_ZoomEnd != DateTime.MaxValue)
            {
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();
                c1Chart1.ChartArea.AxisX.Max = m_ZoomEnd.ToOADate();
            }
            else
                c1Chart1.ChartArea.AxisX.AutoMax = true;
        }
        /// <summary>
        /// Resets all four extremes to their sentinels, then rescans the visible series over the
        /// inclusive window [m_ZoomStart, m_ZoomEnd], skipping Single.MaxValue gaps. Multi mode
        /// scans ticked voltage slots into the RMS pair. Single mode scans only the first checked
        /// radio button's slot, feeding the RMS pair for slots 0 to 9 and the VImb pair for 10 and
        /// 11, so the other pair stays at its sentinels.
        /// </summary>
        private void GetLoHIVals()
        {
            m_RMSVoltsLoVal = Single.MaxValue;
            m_RMSVoltsHiVal = Single.MinValue;
            m_VImbLoVal = Single.MaxValue;
            m_VImbHiVal = Single.MinValue;

            if (chkMultiChan.Checked)
            {
                for (int i = 0; i < 10; ++i)
                {
                    if (m_chkChans[i].Checked == true)
                    {
                        for (int j = 0; j < m_ChartData[i].X.Length; ++j)
                        {
                            DateTime dt = Convert.ToDateTime(m_ChartData[i].X[j]);
                            if (dt >= m_ZoomStart && dt <= m_ZoomEnd)
                            {
                                float val = Convert.ToSingle(m_ChartData[i].Y[j]);
                                if (val != Single.MaxValue)
                                {
                                    if (val < m_RMSVoltsLoVal)
                                        m_RMSVoltsLoVal = val;
                                    if (val > m_RMSVoltsHiVal)
                                        m_RMSVoltsHiVal = val;
                                }
                            }
                        }
                    }
                }
                return;
            }

            for (int i = 0; i < 12; ++i)
            {
                if (m_radbChans[i].Checked == true)
                {
                    for (int j = 0; j < m_ChartData[i].X.Length; ++j)
                    {
                        DateTime dt = Convert.ToDateTime(m_ChartData[i].X[j]);
                        if (dt >= m_ZoomStart && dt <= m_ZoomEnd)
                        {
                            float val = Convert.ToSingle(m_ChartData[i].Y[j]);
                            if (val != Single.MaxValue)
                            {
                                if (i < 10)
                                {
                                    if (val < m_RMSVoltsLoVal)
                                        m_RMSVoltsLoVal = val;
                                    if (val > m_RMSVoltsHiVal)
                                        m_RMSVoltsHiVal = val;
                                }
                                else
                                {
                                    if (val < m_VImbLoVal)
                                        m_VImbLoVal = val;
                                    if (val > m_VImbHiVal)
                                        m_VImbHiVal = val;
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Writes "start - end" into labDate and mirrors the zoom window into the two date pickers.
        /// An open end leaves the label ending in " - " and sets dtZoomEnd's CustomFormat to a
        /// single space, the marker that the Set and All buttons read as no end and that
        /// dtZoomEnd_MouseDown replaces.
        /// </summary>
        private void UpdateLabDate()
        {
            DateTime startDate = Convert.ToDateTime(m_ChartData[0].X[0]);
            string startEndDates = "";
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            if (m_ZoomStart == DateTime.MinValue)
            {
                startEndDates = startDate.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = startDate;
            }
            else
            {
                startEndDates = m_ZoomStart.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = m_ZoomStart;
            }

            startEndDates += " - ";
            if (m_ZoomEnd == DateTime.MaxValue)
            {
                startEndDates = startEndDates ?? "";
                dtZoomEnd.CustomFormat = " ";
            }
            else
            {
                startEndDates += m_ZoomEnd.ToString("MMM dd, yy HH:mm:ss");
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = m_ZoomEnd;
            }
            labDate.Text = startEndDates;
        }
        /// <summary>
        /// Rebuilds the chart from the current selection and zoom; with two or fewer points the
        /// chart is left empty. Single mode shows the first checked radio button's slot and writes
        /// its label; multi mode adds each ticked voltage slot and leaves labChannel blank. It then
        /// reloads Y settings, rescans lo/hi, sets both axis ranges, tick units and the date label,
        /// and relays out the form.
        /// </summary>
        public void FillChart()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();

            if (m_ChartData[0].X.Length <= 2)
                return;

            labChannel.Text = "";
            for (int i = 0; i < m_ChartData.Length; ++i)
            {
                if (!chkMultiChan.Checked)
                {
                    if (m_radbChans[i].Checked)
                    {
                        labChannel.Text = m_ChartData[i].Label;
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[i]);
                        break;
                    }
                }
                else
                {
                    if (i < m_chkChans.Length /* this is to deal with the voltage imbalance case */ && m_chkChans[i].Checked)
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[i]);
                }
            }

            // Rereading the settings here picks up any change made through the range menu before
            // SetYRange uses them; clearing m_YRangeErrShown re-arms the one-time error message.
            m_YAxisRangeMenu.GetValues(0, ref m_YAxisAuto, ref m_YAxisMin, ref m_YAxisMax);
            m_YRangeErrShown = false;

            GetLoHIVals();
            SetXRange();
            SetYRange();

            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            UpdateLabDate();
            m_c1Chart1Annot.ClearLastToolTip();

            Invalidate(true);
            DrawForm();
        }
        private void ResetForm()
        {
        }
        public void NewSite() // called from the mainform, if a new site has been reset at any time
        {
            ResetForm();
        }
        private void radioButton_Click(object sender, EventArgs e)
        {
            FillChart();
        }
        private void chkChan_CheckedChanged(object sender, EventArgs e)
        {
            FillChart();
        }
        /// <summary>
        /// Swaps which control set is visible and redraws; each set keeps its own checked state, so
        /// switching back restores the earlier selection.
        /// </summary>
        private void chkMultiChan_CheckedChanged(object sender, EventArgs e)
        {
            radioButton1.Visible = !chkMultiChan.Checked;
            radioButton2.Visible = !chkMultiChan.Checked;
            radioButton3.Visible = !chkMultiChan.Checked;
            radioButton4.Visible = !chkMultiChan.Checked;
            radioButton5.Visible = !chkMultiChan.Checked;
            radioButton6.Visible = !chkMultiChan.Checked;
            radioButton7.Visible = !chkMultiChan.Checked;
            radioButton8.Visible = !chkMultiChan.Checked;
            radioButton9.Visible = !chkMultiChan.Checked;
            radioButton10.Visible = !chkMultiChan.Checked;
            radioButton11.Visible = !chkMultiChan.Checked;
            radioButton12.Visible = !chkMultiChan.Checked;
            chkChan1.Visible = chkMultiChan.Checked;
            chkChan2.Visible = chkMultiChan.Checked;
            chkChan3.Visible = chkMultiChan.Checked;
            chkChan4.Visible = chkMultiChan.Checked;
            chkChan5.Visible = chkMultiChan.Checked;
            chkChan6.Visible = chkMultiChan.Checked;
            chkChan7.Visible = chkMultiChan.Checked;
            chkChan8.Visible = chkMultiChan.Checked;
            chkChan9.Visible = chkMultiChan.Checked;
            chkChan10.Visible = chkMultiChan.Checked;

            FillChart();
        }
        /// <summary>
        /// Starts a drag zoom. The annotation handler sees the event first, then a right click goes
        /// to the Y-range menu; only a left click on a chart with series begins the drag. The pixel
        /// is clamped to one pixel beyond each plot edge and converted to a data X value (an OLE
        /// Automation date); if conversion fails no drag starts.
        /// </summary>
        private void c1Chart1_MouseDown(object sender, MouseEventArgs e)
        {
            // if annotation mouse event needs processing
            if (m_c1Chart1Annot.Annot_MouseDown(e))
                return;

            // if right mouse click, then this process the y-scaling related stuff
            if (e.Button == MouseButtons.Right && m_YAxisRangeMenu.MouseDown(sender, e))
                return;

            if (e.Button != MouseButtons.Left)
                return;

            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            // ignore any mouse down events that happen outside the plot area
            if (c1Chart1.ChartArea.PlotArea.Size.Width < 0)
                return;
            int xval1 = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int xval2 = xval1 + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            double rval1 = 0;
            double rval2 = 0;

            // get the datetime val
            int xval = e.X;
            if (xval < xval1)
                xval = xval1;
            if (xval > xval2)
                xval = xval2;
            if (c1Chart1.ChartGroups[0].CoordToDataCoord(xval, 0, ref rval1, ref rval2))
            {
                m_DragZoomStart = DateTime.FromOADate(rval1);
                m_ZoomActive = true;
                m_ZoomStartX = xval; // which pixel on the screen to start the zoom
                m_ZoomEndX = xval;
            }
        }
        /// <summary>
        /// During a drag, the end pixel is clamped to the plot area and the chart repainted so
        /// PaintPlotArea redraws the selection; otherwise the annotation handler may change the
        /// cursor.
        /// </summary>
        private void c1Chart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseMove(e))
                return;

            if (m_ZoomActive)
            {
                Point p = c1Chart1.ChartArea.PlotArea.Location;
                int xval1 = p.X;
                Size s = c1Chart1.ChartArea.PlotArea.Size;
                int xval2 = xval1 + s.Width;

                if (e.X < xval1)
                    m_ZoomEndX = xval1;
                else if (e.X > xval2)
                    m_ZoomEndX = xval2;
                else
                    m_ZoomEndX = e.X;

                c1Chart1.Invalidate(true);
            }
            else
            {
                Cursor cursor = this.Cursor;
                if (m_c1Chart1Annot.AnnotCursor(e, ref cursor))
                    this.Cursor = cursor;
            }
        }
        /// <summary>
        /// Example: with three history entries and ZoomIdx 1, back and forward are both enabled,
        /// and Reset Zoom is enabled because there is more than one entry.
        /// </summary>
        private void RefreshZoomButtons()
        {
            butZoomForward.Enabled = (ZoomIdx < (ZoomList.Count - 1));
            butResetZoom.Enabled = (ZoomList.Count > 1);
            butZoomBack.Enabled = (ZoomIdx > 0);
        }
        /// <summary>
        /// Stores a range at history position idx and makes it current. An idx past the end
        /// appends; otherwise the entry is overwritten and every later entry discarded. Example:
        /// entries [full, A, B] with ZoomIdx moved back to 0, then a new drag calls ZoomSet(1,
        /// ...), replacing A and removing B, leaving two entries.
        /// </summary>
        private void ZoomSet(int idx, DateTime dtstart, DateTime dtend)
        {
            ZoomIdx = idx;

            // set zoom
            if (ZoomIdx >= ZoomList.Count)
            {
                ZoomLoc zoomLoc = new ZoomLoc();
                zoomLoc.start = dtstart;
                zoomLoc.end = dtend;
                ZoomList.Add(zoomLoc);
            }
            else
            {
                ZoomList[ZoomIdx].start = dtstart;
                ZoomList[ZoomIdx].end = dtend;
                int count = ZoomList.Count - ZoomIdx - 1;
                if (count > 0)
                    ZoomList.RemoveRange(ZoomIdx + 1, count);
            }
            m_ZoomStart = dtstart;
            m_ZoomEnd = dtend;
            RefreshZoomButtons();
        }
        /// <summary>
        /// Finishes a drag zoom. Releasing right of the plot makes the range open-ended so it keeps
        /// following new data; otherwise the release pixel is clamped and converted, and the ends
        /// are swapped so start comes first. The chart is redrawn in every case that gets past the
        /// conversion, which also clears the selection rectangle.
        /// </summary>
        private void c1Chart1_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseUp(e))
                return;

            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            if (!m_ZoomActive)
                return;
            m_ZoomActive = false;

            // get the datetime val
            int xval1 = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int xval2 = xval1 + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            DateTime start = m_DragZoomStart;
            DateTime end;

            double rval1 = 0;
            double rval2 = 0;
            int xval = e.X;
            if (xval > xval2)
                end = DateTime.MaxValue;
            else
            {
                if (xval < xval1)
                    xval = xval1;
                if (!c1Chart1.ChartGroups[0].CoordToDataCoord(xval, 0, ref rval1, ref rval2))
                    return;
                end = DateTime.FromOADate(rval1);
            }

            // ensure start is lowest time value
            if (start >= end)
            {
                DateTime dtTemp = start;
                start = end;
                end = dtTemp;
            }

            // insure the zoom  range is at least 5 sec
            TimeSpan span = new TimeSpan(0);
            span = end.Subtract(start);
            // Example: a drag covering 3 s adds no zoom level, while 6 s increments ZoomIdx and
            // calls ZoomSet, discarding any forward history.
            if (Math.Abs(span.TotalSeconds) > 5)
            {
                ZoomIdx++;
                ZoomSet(ZoomIdx, start, end);
            }

            FillChart();
            Invalidate(true);
        }
        /// <summary>
        /// Draws the selection as a rectangle from the leftmost of the two drag pixels, spanning
        /// the full plot height.
        /// </summary>
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            if (!m_ZoomActive)
                return;

            Pen dashed_pen = new Pen(Color.DarkGray);
            dashed_pen.Width = 2.0F;

            int x;
            if (m_ZoomStartX < m_ZoomEndX)
                x = m_ZoomStartX;
            else
                x = m_ZoomEndX;
            Rectangle rect = new Rectangle(x, c1Chart1.ChartArea.PlotArea.Location.Y, Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
            e.Graphics.DrawRectangle(dashed_pen, rect);
        }
        /// <summary>
        /// Back and forward only move ZoomIdx and load the stored range; the history itself is
        /// unchanged, so forward can return to a level left with back.
        /// </summary>
        private void butZoomBack_Click(object sender, EventArgs e)
        {
            if (ZoomIdx == 0)
                return;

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
        private void butZoomForward_Click(object sender, EventArgs e)
        {
            if ((ZoomIdx + 1) >= ZoomList.Count)
                return;

            ZoomIdx++;
            m_ZoomStart = ZoomList[ZoomIdx].start;
            m_ZoomEnd = ZoomList[ZoomIdx].end;

            RefreshZoomButtons();
            FillChart();
        }
        /// <summary>
        /// Builds tooltip text for the hovered point: its time, then either an imbalance percentage
        /// with two decimals taken from the first series in the chart (when m_SelectedChan is 10 or
        /// 11) or the series label and value with one decimal. The text is also handed to the
        /// annotation handler as its last tooltip.
        /// </summary>
        private void c1Chart1_ShowTooltip(object sender, ShowTooltipEventArgs e)
        {
            if (e.PointIndex >= 0)
            {
                if (c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Count == 0)
                    return;

                // format the tooltip text
                ChartDataSeries chart = c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[e.SeriesIndex];
                string s = Convert.ToDateTime(chart.X[e.PointIndex]).ToString("MMM dd, yy HH:mm:ss") + "\r\n";
                if (m_SelectedChan == 10 || m_SelectedChan == 11) // voltage imbalance percentages
                {
                    float fVal = (float)c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[0].Y[e.PointIndex];
                    s += "V Imb " + fVal.ToString("0.00") + "%";
                }
                else
                {
                    s += chart.Label + ": ";
                    float fVal = (float)chart.Y[e.PointIndex];
                    s += fVal.ToString("0.0");
                }
                e.TooltipText = s;

                m_c1Chart1Annot.SetLastToolTip(e, s, 0, chart);
            }
        }
        private void c1Chart1_Paint(object sender, PaintEventArgs e)
        {
            m_c1Chart1Annot.Annot_PaintPlotArea(c1Chart1, e.Graphics);
        }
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
        private void RMSVoltsChart_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void RMSVoltsChart_Resize(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void RMSVoltsChart_Scroll(object sender, ScrollEventArgs e)
        {
            Invalidate(true);
        }

        private void RMSVoltsChart_SizeChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void RMSVoltsChart_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }


        //----
        // public zoom functions - called by external interface forms
        public void ZoomAdd(DateTime dtStart, DateTime dtEnd)
        {
            // don't add an end list entry if the new End DateTime is equal to the old DateTime (overshot things in ExportGridChart)
            if (m_ZoomStart == dtStart && m_ZoomEnd == dtEnd)
                return;

            // A request equal to the current range is ignored; otherwise it becomes the next
            // history level, dropping any forward entries, and the chart is redrawn.
            ZoomIdx++;
            ZoomSet(ZoomIdx, dtStart, dtEnd);
            FillChart();
        }
        /// <summary>
        /// Reads the pickers, treating a blank end (CustomFormat " ") as open-ended; equal start
        /// and end pass this check, only a start after the end is rejected.
        /// </summary>
        private void butSetZoom_Click(object sender, EventArgs e)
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
            ZoomAdd(dtStart, dtEnd);
        }
        /// <summary>
        /// Same validation as the Set button, but the range goes to MainForm.ZoomSetAll instead of
        /// this form's ZoomAdd.
        /// </summary>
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

            MainForm.ZoomSetAll(dtStart, dtEnd);
        }

        private void dtZoomStart_MouseDown(object sender, MouseEventArgs e)
        {
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
        }

        /// <summary>
        /// Clicking a blank end picker gives it a visible format and the current time, so from then
        /// on the Set and All buttons treat the end as a real time.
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
        /// Renders panel1, which holds the title, date and channel labels, headings and chart, into
        /// a 32-bit ARGB bitmap of the panel's size and passes it to butCapture with the save type
        /// carried by the event.
        /// </summary>
        private void butCapture_Click(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            Rectangle r1 = new Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);
            Bitmap bm = new Bitmap(r1.Width, r1.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            
            panel1.DrawToBitmap(bm, new Rectangle(0, 0, panel1.Width, panel1.Height));

            // save file to disk
            butCapture.SaveBitmap(bm, e.SavingType);
        }
        /// <summary>
        /// Sets the capture button's save type from outside the form; a change made on the button
        /// itself is passed on through MainForm.SetPicSaveType in butCapture_SaveTypeChanged.
        /// </summary>
        public void SetPicSaveType(NorvoRoFunctions.PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }
        private void butCapture_SaveTypeChanged(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(butCapture.SavingType);
        }
    }
}
