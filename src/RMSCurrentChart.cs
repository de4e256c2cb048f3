/*
 * Displays five channels of RMS current over time on a chart, with zooming, Y-axis range settings,
 * annotations and image capture. AddChartData may be called from another thread; it re-invokes
 * itself on the UI thread. Each sample's timestamp and values go into the raw lists m_DateVals and
 * m_CurrVals and into the chart series, and float.MaxValue marks a sample with no value. Once
 * series 0 holds more than two points, InitChart runs FillChart once. After that, each new sample
 * trims data older than the limit and rescales the axes. FillChart chooses the visible series,
 * recomputes the low and high values inside the zoom window, sets both axes and lays out the form.
 * Zoom windows are kept as a history in ZoomList and ZoomIdx, fed by mouse drags, the Set button
 * and the back, reset and forward buttons.
 */
namespace AlveLix
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Windows.Forms;

    /// <summary>
    /// Channel index i (0 to 4) means the same channel in m_ChartData, m_CurrVals, m_radbChans and
    /// m_chkChans, so all four arrays must stay the same length and order.
    /// </summary>
    public class RMSCurrentChart : Form
    {
        /// <summary>
        /// Line colour by series index; InitChartData reads only indices 0 to 4, one per channel
        /// series.
        /// </summary>
        private Color[] SeriesColorTable = new Color[] { Color.Red, Color.Black, Color.Blue, Color.DarkKhaki, Color.DarkMagenta, Color.DarkOliveGreen, Color.DarkOrange, Color.DarkOrchid, Color.DarkRed, Color.DarkSalmon, Color.DarkSeaGreen, Color.DarkSlateBlue, Color.DarkTurquoise, Color.GreenYellow, Color.DeepPink, Color.DarkGoldenrod };
        /// <summary>
        /// The current zoom window. DateTime.MinValue as start and DateTime.MaxValue as end mean
        /// open-ended, so the X axis falls back to the first sample and to an automatic maximum.
        /// </summary>
        private DateTime m_ZoomStart = DateTime.MinValue;
        /// <summary>
        /// Data-space time under the cursor when a left-button drag began; it becomes the zoom
        /// start on mouse up.
        /// </summary>
        private DateTime m_DragZoomStart = DateTime.MinValue;
        private DateTime m_ZoomEnd = DateTime.MaxValue;
        /// <summary>
        /// True between a left-button press on the plot and its release. While it is set, mouse
        /// moves update m_ZoomEndX and the plot-area paint draws the drag rectangle between the two
        /// pixel positions.
        /// </summary>
        private bool m_ZoomActive;
        private int m_ZoomStartX;
        private int m_ZoomEndX;
        private SiteAnalyzer.Annotations m_c1Chart1Annot;
        private bool[] m_MultiChart = new bool[5];
        /// <summary>
        /// Zoom history with ZoomIdx as the current entry. Back and forward only move the index;
        /// ZoomSet overwrites an entry and drops every entry after it.
        /// </summary>
        private List<ZoomLoc> ZoomList = new List<ZoomLoc>();
        private int ZoomIdx;
        private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();
        /// <summary>
        /// Nine range slots, each initialised to automatic with empty bounds; the constructor hands
        /// only slot 0 to the range menu.
        /// </summary>
        private YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[9];
        private YAxisRangeMenu.RangeList m_RangeList = new YAxisRangeMenu.RangeList();
        /// <summary>
        /// Set when manual bounds give min greater than max, in which case the axis is left as it
        /// was.
        /// </summary>
        private bool m_YRangeInvalid;
        /// <summary>
        /// Keeps the "Invalid Number" box to one showing per FillChart; FillChart clears it so a
        /// fresh bad entry is reported again.
        /// </summary>
        private bool m_YRangeErrShown;
        /// <summary>
        /// Copied from the range menu by FillChart. When auto is off, each bound string is either a
        /// plain number or a number followed by "%" that shifts the data low or high value.
        /// </summary>
        private bool m_YAxisAuto = true;
        private string m_YAxisMin = "";
        private string m_YAxisMax = "";
        /// <summary>
        /// Lowest and highest plotted values inside the zoom window. float.MaxValue and
        /// float.MinValue are their "nothing found" starting values, and UpdateHeader tests them.
        /// </summary>
        private float m_RMSCurrentLoVal;
        private float m_RMSCurrentHiVal;
        /// <summary>
        /// Raw copies of the samples kept beside the chart series. Every channel list shares the
        /// index of m_DateVals, so the series can be rebuilt after old points are trimmed.
        /// </summary>
        private List<DateTime> m_DateVals = new List<DateTime>();
        private List<float>[] m_CurrVals = new List<float>[5];
        private RadioButton[] m_radbChans;
        private CheckBox[] m_chkChans;
        /// <summary>
        /// One series per channel; only the ones selected by FillChart are added to the chart's
        /// series list.
        /// </summary>
        private C1.Win.C1Chart.ChartDataSeries[] m_ChartData;
        private bool m_NeuAvail = true;
        private bool m_GndAvail = true;
        private bool m_DCAAvail = false;
        private bool m_ResidAvail = false;
        /// <summary>
        /// Set after one placeholder point has been added while not sampling, so a long pause adds
        /// only one gap point; cleared by the next real sample.
        /// </summary>
        private bool m_GapFlag = false;
        /// <summary>
        /// False until InitChart has filled the chart. Until then AddChartData only collects
        /// points; afterwards it trims and rescales on each sample. Disconnect clears it.
        /// </summary>
        private bool m_InitComplete;
        private bool m_DCAEnabled;
        private IContainer components = null;
        private Panel panel1;
        private TextBox AnnotEdit;
        private Label labChannel;
        private Label labDate;
        private Label label1;
        private C1.Win.C1Chart.C1Chart c1Chart1;
        private GroupBox grpZoomSettings;
        private Button butSetAll;
        private Button butSetZoom;
        private Label labZoomEnd;
        private Label labZoomStart;
        private DateTimePicker dtZoomEnd;
        private DateTimePicker dtZoomStart;
        private GroupBox groupBox1;
        private CheckBox chkNCurrent;
        private CheckBox chkGCurrent;
        private CheckBox chkL2Current;
        private CheckBox chkL3Current;
        private CheckBox chkL1Current;
        private CheckBox chkMultiChan;
        private RadioButton radioButton5;
        private RadioButton radioButton4;
        private RadioButton radioButton3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Button butZoomForward;
        private Button butZoomBack;
        private Button butResetZoom;
        private NorvoRoFunctions.PictureButton butCapture;
        private ContextMenuStrip contextMenuStrip1;
        private ToolTip toolTip1;
        private Label labHeading3;
        private Label labHeading2;
        private Label labHeading1;

        /// <summary>
        /// InitializeComponent must run first because InitChartData and the wiring below use the
        /// designer-created controls.
        /// </summary>
        public RMSCurrentChart()
        {
            this.InitializeComponent();
            InitChartData();
            // Radio buttons and check boxes are indexed the same as the series, L1 through G, so
            // FillChart and GetLoHIVals can pair a control with m_ChartData[i].
            this.m_radbChans = new RadioButton[5];
            this.m_radbChans[0] = this.radioButton1;
            this.m_radbChans[1] = this.radioButton2;
            this.m_radbChans[2] = this.radioButton3;
            this.m_radbChans[3] = this.radioButton4;
            this.m_radbChans[4] = this.radioButton5;
            this.m_chkChans = new CheckBox[5];
            this.m_chkChans[0] = this.chkL1Current;
            this.m_chkChans[1] = this.chkL2Current;
            this.m_chkChans[2] = this.chkL3Current;
            this.m_chkChans[3] = this.chkNCurrent;
            this.m_chkChans[4] = this.chkGCurrent;
            this.radioButton1.Checked = true;
            // Each check box is placed over its radio button; RefreshChannelButtons then shows
            // only one of the two sets, depending on the Multi box.
            for (int i = 0; i < this.m_chkChans.Length; i++)
                this.m_chkChans[i].Location = this.m_radbChans[i].Location;
            this.chkMultiChan.Checked = false;
            RefreshChannelButtons();
            // The range menu gets FillChart as its callback, so changing the Y range from the
            // context menu redraws through the same path as a channel change.
            this.m_YAxisRangeMenu.Init("RMSCurrent", this.contextMenuStrip1, this.c1Chart1, new YAxisRangeMenu.FillChartFunc(this.FillChart));
            for (int j = 0; j < this.m_AxisRanges.Length; j++)
            {
                this.m_AxisRanges[j] = new YAxisRangeMenu.AxisRange();
                this.m_AxisRanges[j].auto = true;
                this.m_AxisRanges[j].min = "";
                this.m_AxisRanges[j].max = "";
            }
            // The saved range list is read under this id and then applied, with slot 0, as the
            // menu's current values.
            this.m_RangeList.regid = "RMSCurrentRangeList";
            this.m_YAxisRangeMenu.GetRangeList(ref this.m_RangeList);
            this.m_YAxisRangeMenu.SetValues(0, this.m_AxisRanges[0], this.m_RangeList);
            // Annotations share the chart, the hidden edit box and the context menu; the mouse,
            // paint and key handlers below pass their events to this object first.
            this.m_c1Chart1Annot = new SiteAnalyzer.Annotations(this.c1Chart1, true, this.AnnotEdit, this.contextMenuStrip1);
            this.m_c1Chart1Annot.SetVertUnit("Amps");
            this.labChannel.Text = "";
            this.labDate.Text = "";
        }

        /// <summary>
        /// Builds five styled series with no symbols and 2-pixel lines, plus empty raw lists. Only
        /// series 0 is added to the chart here; FillChart later replaces the series list with the
        /// selected channels.
        /// </summary>
        private void InitChartData()
        {
            m_ChartData = new C1.Win.C1Chart.ChartDataSeries[5];

            for (int i = 0; i < m_ChartData.Length; i++)
            {
                m_ChartData[i] = new C1.Win.C1Chart.ChartDataSeries();
                C1.Win.C1Chart.ChartSymbolStyle SymbolStyle = new C1.Win.C1Chart.ChartSymbolStyle();
                C1.Win.C1Chart.ChartLineStyle LineStyle = new C1.Win.C1Chart.ChartLineStyle();
                SymbolStyle.Shape = C1.Win.C1Chart.SymbolShapeEnum.None;
                m_ChartData[i].SymbolStyle = SymbolStyle;
                LineStyle.Color = SeriesColorTable[i];
                LineStyle.Thickness = 2;
                m_ChartData[i].LineStyle = LineStyle;
                m_ChartData[i].Display = C1.Win.C1Chart.SeriesDisplayEnum.Show;
                // Channel labels are fetched with 1-based channel numbers, so series 0 asks for
                // channel 1.
                m_ChartData[i].Label = MainForm.GetCurrChanLabel(i + 1);
                m_ChartData[i].LineStyle.MiterLimit = 0;
                m_ChartData[i].PointData.Clear();
            }

            c1Chart1.Legend.Visible = true;
            c1Chart1.Legend.Compass = C1.Win.C1Chart.CompassEnum.South;
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[0]);

            // The X values are DateTime samples, so the axis is formatted as dates with manual
            // tick text.
            c1Chart1.ChartArea.AxisX.AnnoFormat =
                C1.Win.C1Chart.FormatEnum.DateManual;
            c1Chart1.ChartArea.AxisX.AnnoFormatString =
                    "MM/dd HH:mm:ss";
            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0.0;
            c1Chart1.ChartArea.AxisX.AutoMin = true;
            c1Chart1.ChartArea.AxisX.AutoMax = true;
            // Both raw stores are replaced, so anything collected before this call is dropped.
            m_DateVals = new List<DateTime>();
            m_CurrVals = new List<float>[5];
            for (int i = 0; i < m_CurrVals.Length; i++)
                m_CurrVals[i] = new List<float>();
        }

        /// <summary>
        /// Fills the chart for the first time on the UI thread. Called from another thread, it
        /// re-invokes itself through Invoke; an ObjectDisposedException, raised when the form is
        /// already gone, is written to the console and dropped.
        /// </summary>
        private void InitChart()
        {
            if (this.label1.InvokeRequired)
            {
                InitChartCallback d = new InitChartCallback(this.InitChart);
                try
                {
                    this.Invoke(d, new object[0]);
                }
                catch (ObjectDisposedException ex)
                {
                    Console.WriteLine(ex);
                }
            }
            else
            {
                FillChart();
                this.Invalidate(true);
                // Set only after FillChart, so AddChartData takes the trimming and rescaling path
                // from the next sample on.
                m_InitComplete = true;
            }
        }

        /// <summary>
        /// Clears annotations and resets the zoom history to a single full-range entry at index 0;
        /// the collected data is kept.
        /// </summary>
        public bool Connect()
        {
            m_c1Chart1Annot.m_AnnotList.Clear();
            ZoomSet(0, DateTime.MinValue, DateTime.MaxValue);
            return true;
        }

        /// <summary>
        /// Empties the chart's series list and the X and Y data of every series. Clearing
        /// m_InitComplete makes AddChartData wait for more than two new points before filling the
        /// chart again.
        /// </summary>
        public void Disconnect()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            for (int i = 0; i < m_ChartData.Length; i++)
            {
                m_ChartData[i].X.Clear();
                m_ChartData[i].Y.Clear();
            }
            m_InitComplete = false;
        }

        /// <summary>
        /// Lays the form out by hand from the current client size; it runs on every paint of the
        /// form and of panel1 and at the end of FillChart.
        /// </summary>
        private void DrawForm()
        {
            System.Drawing.Rectangle DispRect = this.DisplayRectangle;
            System.Drawing.Rectangle ClientRect = this.ClientRectangle;

            // The panel takes the height above the zoom-settings group and the width left of the
            // three zoom buttons. With the designer sizes (client 764x564, zoom group 68 high,
            // buttons 17+75+17 wide) that is 564-68-24 = 472 high and 764-109-36 = 619 wide.
            int availHeight = ClientRect.Height - grpZoomSettings.Height - 24;
            int availWidth = ClientRect.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width) - 36;
            // Lower limits on the panel size: a height that fits the channel box, the zoom buttons
            // and the capture button (145+23+18+31 = 217 with designer sizes), and a width of 400.
            int minHeight = groupBox1.Height + butResetZoom.Height + 8 + 2 + 8 + butCapture.Height;
            if (availHeight < minHeight) availHeight = minHeight;
            if (availWidth < 400) availWidth = 400;

            this.panel1.Location = new System.Drawing.Point(DispRect.X + 12, DispRect.Top + 8);
            this.panel1.Size = new System.Drawing.Size(availWidth, availHeight);

            // Label 1
            this.label1.Location = new System.Drawing.Point((this.panel1.Width - this.label1.Width) / 2, 8);
            this.labDate.Location = new System.Drawing.Point((this.panel1.Width - this.labDate.Width) / 2, this.label1.Location.Y + this.label1.Height + 8);
            this.labChannel.Location = new System.Drawing.Point((this.panel1.Width - this.labChannel.Width) / 2, this.labDate.Location.Y + this.labDate.Height + 2);

            // C1 Chart
            this.c1Chart1.Location = new System.Drawing.Point(0, this.labChannel.Location.Y + this.labChannel.Height + 8);
            this.c1Chart1.Size = new System.Drawing.Size(this.panel1.Width - 2, this.panel1.Height - this.c1Chart1.Location.Y - 2);

            // Chart Area
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new System.Drawing.Point(0, 0);
            // The plotting area leaves room at the bottom for the legend plus 8 pixels, and the
            // legend is moved to start right below it, keeping its X position.
            c1Chart1.ChartArea.Size = new System.Drawing.Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);

            // Chart Legend
            int x = c1Chart1.Legend.Location.X;
            c1Chart1.Legend.Location = new System.Drawing.Point(x, c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

            // Major tick units depend on the chart size, so they are recomputed after every
            // resize.
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);

            // Zoom Buttons
            groupBox1.Location = new System.Drawing.Point(this.panel1.Location.X + this.panel1.Width + 12, this.panel1.Location.Y);

            butZoomBack.Location = new System.Drawing.Point(this.groupBox1.Location.X, this.groupBox1.Location.Y + this.groupBox1.Height + 8);
            butResetZoom.Location = new System.Drawing.Point(this.butZoomBack.Location.X + this.butZoomBack.Width, this.butZoomBack.Location.Y);
            butZoomForward.Location = new System.Drawing.Point(this.butResetZoom.Location.X + this.butResetZoom.Width, this.butZoomBack.Location.Y);
            butCapture.Location = new System.Drawing.Point(this.butResetZoom.Location.X + (this.butResetZoom.Width - this.butCapture.Width) / 2, this.butZoomForward.Location.Y + butZoomForward.Height + 8);

            int y = this.grpZoomSettings.Width;
            // Centres the zoom-settings group 8 pixels below the panel.
            this.grpZoomSettings.Location = new System.Drawing.Point(this.panel1.Location.X + (this.panel1.Width - y) / 2, this.panel1.Location.Y + this.panel1.Height + 8);

            MSG_SYS_CONFIG cfg = MainMenu.GetSysConfig();
            // When the configured neucurrtype is 5 or 6, channel 4's radio button and check box
            // are both labelled "DC Current"; otherwise they take the normal label for channel 4.
            if (cfg.neucurrtype == 5 || cfg.neucurrtype == 6)
                this.radioButton4.Text = chkNCurrent.Text = "DC Current";
            else
                this.radioButton4.Text = chkNCurrent.Text = MainForm.GetCurrChanLabel(4);
        }

        /// <summary>
        /// Shows the low and high values in heading 1, re-invoked on the UI thread when needed.
        /// Example: low 3.14 and high 17.96 give "Lo/Hi: 3.1/18.0". If either value is still at its
        /// starting value, only "Lo/Hi: " appears.
        /// </summary>
        private void UpdateHeader()
        {
            if (labHeading1.InvokeRequired)
            {
                UpdateHeaderCallback d = new UpdateHeaderCallback(UpdateHeader);
                try
                {
                    this.Invoke(d, new object[0]);
                }
                catch (ObjectDisposedException ex)
                {
                    Console.WriteLine(ex);
                }
            }
            else
            {
                if (m_RMSCurrentLoVal != float.MaxValue && m_RMSCurrentHiVal != float.MinValue)
                    labHeading1.Text = "Lo/Hi: " + m_RMSCurrentLoVal.ToString("0.0") + "/" + m_RMSCurrentHiVal.ToString("0.0");
                else
                    labHeading1.Text = "Lo/Hi: ";
                labHeading2.Text = "";
                labHeading3.Text = "";
            }
        }

        /// <summary>
        /// Trims samples older than MainForm.m_DateTimeLimit. It does nothing unless
        /// MainMenu.Sampling() is true and the first plotted time is at or before the limit.
        /// </summary>
        private void CheckDataSeriesSize()
        {
            if (!MainMenu.Sampling())
                return;
            if (Convert.ToDateTime(m_ChartData[0].X[0]) > MainForm.m_DateTimeLimit)
                return;
            int cnt = 0;
            // Counts the leading timestamps older than the limit and removes the same count from
            // every channel list, so all lists stay index-aligned. Example: with times 9:58, 9:59,
            // 10:00, 10:01 and a limit of 10:00, cnt is 2 and the 10:00 point is kept.
            while (m_DateVals[0] < MainForm.m_DateTimeLimit)
            {
                m_DateVals.RemoveAt(0);
                cnt++;
            }
            for (int i = 0; i < m_CurrVals.Length; i++)
                m_CurrVals[i].RemoveRange(0, cnt);

            for (int i = 0; i < m_ChartData.Length; i++)
            {
                // The series are reloaded from the trimmed raw lists rather than trimmed in place.
                m_ChartData[i].X.CopyDataIn(m_DateVals.ToArray());
                m_ChartData[i].Y.CopyDataIn(m_CurrVals[i].ToArray());
            }

            // Refresh min and max variables
            GetLoHIVals();

            // Refresh X, Y Ranges
            SetXRange();

            // Remove annotations that are no longer in data range
            RMSVoltsChart.CleanupAnnotations(m_c1Chart1Annot, MainForm.m_DateTimeLimit);

            // Refresh header
            UpdateLabDate();
        }

        /// <summary>
        /// Appends one sample, amps[i] being the value for channel i, on the UI thread. BeginUpdate
        /// and EndUpdate batch the chart changes so the chart redraws once per sample.
        /// </summary>
        public void AddChartData(float[] amps)
        {
            if (this.label1.InvokeRequired)
            {
                AddChartDataCallback d = new AddChartDataCallback(this.AddChartData);
                try
                {
                    this.Invoke(d, new object[] { amps });
                }
                catch (ObjectDisposedException ex)
                {
                    Console.WriteLine(ex);
                }
            }
            else
            {
                c1Chart1.BeginUpdate();
                DateTime dtNow = DateTime.Now;
                // While sampling, each series gets the same timestamp.
                if (MainMenu.Sampling())
                {
                    m_GapFlag = false;
                    m_DateVals.Add(dtNow);

                    for (int i = 0; i < m_ChartData.Length; i++)
                    {
                        m_ChartData[i].X.Add(dtNow);
                        if (i < amps.Length)
                        {
                            // If the display-value fetch failed, float.MaxValue is stored as a
                            // placeholder. Every low and high scan skips that value, so it does
                            // not affect the Y range.
                            if (MeterForm.m_GetDispValsFail)
                            {
                                m_ChartData[i].Y.Add(float.MaxValue);
                                m_CurrVals[i].Add(float.MaxValue);
                            }
                            else
                            {
                                float val = amps[i];
                                m_ChartData[i].Y.Add(val);
                                m_CurrVals[i].Add(val);

                                // Set the low/high globals only if the zoom range contains this value and if it's visible
                                if (dtNow < m_ZoomEnd && val != float.MaxValue)
                                {
                                    if (chkMultiChan.Checked && m_chkChans[i].Checked)
                                    {
                                        if (val < m_RMSCurrentLoVal) m_RMSCurrentLoVal = val;
                                        if (val > m_RMSCurrentHiVal) m_RMSCurrentHiVal = val;
                                    }
                                    else if (!chkMultiChan.Checked && m_radbChans[i].Checked)
                                    {
                                        if (val < m_RMSCurrentLoVal) m_RMSCurrentLoVal = val;
                                        if (val > m_RMSCurrentHiVal) m_RMSCurrentHiVal = val;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (!m_GapFlag)
                {
                    m_GapFlag = true;
                    for (int i = 0; i < m_ChartData.Length; i++)
                    {
                        if (m_ChartData[i].X.Length > 0)
                        {
                            m_ChartData[i].X.Add(dtNow);
                            m_ChartData[i].Y.Add(float.MaxValue);
                            if (i == 0)
                                m_DateVals.Add(dtNow);
                            m_CurrVals[i].Add(float.MaxValue);
                        }
                    }
                }
                // Before the first fill, it waits for more than two points in series 0; FillChart
                // refuses to draw with two or fewer.
                if (!m_InitComplete)
                {
                    if (m_ChartData[0].X.Length > 2)
                        InitChart();
                }
                else
                {
                    // Trimming runs before SetYRange because trimming recomputes low and high from
                    // what remains.
                    CheckDataSeriesSize();
                    SetYRange();
                    SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
                    SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
                }
                c1Chart1.EndUpdate();
                // The header is refreshed after EndUpdate so it shows the low and high values
                // including this sample.
                UpdateHeader();
            }
        }

        /// <summary>
        /// In automatic mode (or when either bound is blank) the axis spans low to high padded by
        /// 10% of the range, with the range at least 1 and the minimum not below 0. Example: low 12
        /// and high 20 give 11.2 to 20.8; low 5 and high 5.4 use range 1 and give 4.9 to 5.5.
        /// </summary>
        private void SetYRange()
        {
            float sngYMin = m_RMSCurrentLoVal;
            float sngYMax = m_RMSCurrentHiVal;

            if (m_YAxisAuto || this.m_YAxisMin.Trim() == "" || this.m_YAxisMax.Trim() == "")
            {
                float yRange = sngYMax - sngYMin;
                if (yRange < 1) yRange = 1;
                float pctRange = yRange * 0.1f;
                float yMin = sngYMin - pctRange;
                if (yMin < 0) yMin = 0;
                float yMax = sngYMax + pctRange;
                c1Chart1.ChartArea.AxisY.SetMinMax(yMin, yMax);
            }
            else
            {
                try
                {
                    // A bound like "-10%" moves the data value by that share of its magnitude: low
                    // 20 gives 20 + 20 × -0.1 = 18, and "10%" on high 50 gives 55. A "%" at
                    // position 0 is not treated as a percent, so the whole string goes to
                    // Convert.ToSingle.
                    int pos = m_YAxisMin.IndexOf('%');
                    if (pos > 0)
                    {
                        float val = Convert.ToSingle(m_YAxisMin.Substring(0, pos));
                        if (sngYMin != float.MaxValue) sngYMin += Math.Abs(sngYMin) * (val / 100f);
                    }
                    else
                        sngYMin = Convert.ToSingle(this.m_YAxisMin);

                    pos = m_YAxisMax.IndexOf('%');
                    if (pos > 0)
                    {
                        float val = Convert.ToSingle(m_YAxisMax.Substring(0, pos));
                        if (sngYMax != float.MaxValue) sngYMax += Math.Abs(sngYMax) * (val / 100f);
                    }
                    else
                        sngYMax = Convert.ToSingle(this.m_YAxisMax);

                    // Manual bounds are applied only when a low value exists; if min exceeds max,
                    // the axis keeps its previous range.
                    if (sngYMin != float.MaxValue)
                    {
                        if (sngYMin > sngYMax)
                        {
                            if (!m_YRangeInvalid)
                                m_YRangeInvalid = true;
                        }
                        else
                        {
                            m_YRangeInvalid = false;
                            c1Chart1.ChartArea.AxisY.Min = sngYMin;
                            c1Chart1.ChartArea.AxisY.Min = sngYMin;
                            c1Chart1.ChartArea.AxisY.Max = sngYMax;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    if (!m_YRangeErrShown)
                    {
                        m_YRangeErrShown = true;
                        MessageBox.Show("Invalid Number");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the X axis from the zoom window, converted to OLE Automation dates because the axis
        /// is numeric. An open start uses the first sample of series 0; an open end switches the
        /// axis to an automatic maximum.
        /// </summary>
        private void SetXRange()
        {
            c1Chart1.ChartArea.AxisX.AutoMajor = true;
            c1Chart1.ChartArea.AxisX.AutoMinor = false;
            c1Chart1.ChartArea.AxisX.UnitMinor = 0.0;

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
        /// Rescans the displayed series for the lowest and highest values with times inside the
        /// zoom window, both ends included. The default MinValue/MaxValue window covers every
        /// point, and float.MaxValue placeholders are skipped.
        /// </summary>
        private void GetLoHIVals()
        {
            // Refresh min and max variables
            m_RMSCurrentLoVal = float.MaxValue;
            m_RMSCurrentHiVal = float.MinValue;

            if (chkMultiChan.Checked)
            {
                for (int j = 0; j < m_chkChans.Length; j++)
                {
                    if (m_chkChans[j].Checked)
                    {
                        for (int i = 0; i < m_ChartData[j].X.Length; i++)
                        {
                            DateTime dtVal = Convert.ToDateTime(m_ChartData[j].X[i]);
                            if (dtVal >= m_ZoomStart && dtVal <= m_ZoomEnd)
                            {
                                float val = Convert.ToSingle(m_ChartData[j].Y[i]);
                                if (val != float.MaxValue)
                                {
                                    if (val < m_RMSCurrentLoVal) m_RMSCurrentLoVal = val;
                                    if (val > m_RMSCurrentHiVal) m_RMSCurrentHiVal = val;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // In single-channel mode only the first checked radio button is scanned; the break
                // stops the loop after it.
                for (int j = 0; j < m_radbChans.Length; j++)
                {
                    if (m_radbChans[j].Checked)
                    {
                        for (int i = 0; i < m_ChartData[j].X.Length; i++)
                        {
                            DateTime dtVal = Convert.ToDateTime(m_ChartData[j].X[i]);
                            if (dtVal >= m_ZoomStart && dtVal <= m_ZoomEnd)
                            {
                                float val = Convert.ToSingle(m_ChartData[j].Y[i]);
                                if (val != float.MaxValue)
                                {
                                    if (val < m_RMSCurrentLoVal) m_RMSCurrentLoVal = val;
                                    if (val > m_RMSCurrentHiVal) m_RMSCurrentHiVal = val;
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the visible range into the date label and the two pickers, with dates shown as
        /// "MMM dd, yy HH:mm:ss". An open start shows the first sample time.
        /// </summary>
        private void UpdateLabDate()
        {
            DateTime dt = Convert.ToDateTime(m_ChartData[0].X[0]);

            string str = "";
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            if (m_ZoomStart == DateTime.MinValue)
            {
                str = dt.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = dt;
            }
            else
            {
                str = m_ZoomStart.ToString("MMM dd, yy HH:mm:ss");
                dtZoomStart.Value = m_ZoomStart;
            }
            str += " - ";
            // An open end leaves the label as "start - " and gives the end picker a single-space
            // format, so it shows blank. butSetZoom, butSetAll and dtZoomEnd_MouseDown test for
            // that exact " " to mean "no end".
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
        /// Rebuilds the chart from the current channel, zoom and Y-range settings. Called by every
        /// control that changes them and by the range menu. With two or fewer points it leaves the
        /// series list empty and returns.
        /// </summary>
        public void FillChart()
        {
            c1Chart1.ChartGroups[0].ChartData.SeriesList.Clear();
            if (m_ChartData[0].X.Length <= 2)
                return;

            this.labChannel.Text = "";
            for (int i = 0; i < m_ChartData.Length; i++)
            {
                // Multi mode adds every checked channel and leaves the channel label blank. Single
                // mode adds only the first checked radio button's series and shows its label.
                if (chkMultiChan.Checked && i < m_chkChans.Length)
                {
                    if (m_chkChans[i].Checked)
                        c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[i]);
                }
                else if (m_radbChans[i].Checked)
                {
                    labChannel.Text = (m_ChartData[i].Label);
                    c1Chart1.ChartGroups[0].ChartData.SeriesList.Add(m_ChartData[i]);
                    break;
                }
            }

            // Order matters here. Y settings and the low and high values must be current before
            // SetYRange, and SetXRange must run before the tick units and date label are computed
            // from the axis.
            m_YAxisRangeMenu.GetValues(0, ref m_YAxisAuto, ref m_YAxisMin, ref m_YAxisMax);
            m_YRangeErrShown = false;
            GetLoHIVals();
            SetXRange();
            SetYRange();
            SiteAnalyzer.Utils.CalcYMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisY);
            SiteAnalyzer.Utils.CalcXMajorUnit(c1Chart1, c1Chart1.ChartArea.AxisX);
            UpdateLabDate();
            m_c1Chart1Annot.ClearLastToolTip();
            this.Invalidate(true);
            DrawForm();
        }

        private void RMSCurrentChart_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// All layout happens in DrawForm at paint time; the resize, scroll, size and visibility
        /// handlers below only invalidate so that a paint follows.
        /// </summary>
        private void RMSCurrentChart_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void RMSCurrentChart_Resize(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void RMSCurrentChart_Scroll(object sender, ScrollEventArgs e)
        {
            this.Invalidate(true);
        }

        private void RMSCurrentChart_SizeChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        private void RMSCurrentChart_VisibleChanged(object sender, EventArgs e)
        {
            this.Invalidate(true);
        }

        /// <summary>
        /// Back is enabled when there is an earlier entry, forward when there is a later one, and
        /// reset whenever the history has more than one entry. Example: 3 entries at index 1 enable
        /// all three buttons.
        /// </summary>
        private void RefreshZoomButtons()
        {
            butZoomForward.Enabled = ZoomIdx < (ZoomList.Count - 1);
            butResetZoom.Enabled = ZoomList.Count > 1;
            butZoomBack.Enabled = ZoomIdx > 0;
        }

        /// <summary>
        /// Makes entry idx the current zoom. Past the end of the list it appends; otherwise it
        /// overwrites and drops every later entry. Example: with [A,B,C] and back at index 0,
        /// ZoomAdd writes D at index 1 and removes C, leaving [A,D].
        /// </summary>
        private void ZoomSet(int idx, DateTime dtstart, DateTime dtend)
        {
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
                int remain = ZoomList.Count - ZoomIdx - 1;
                if (remain > 0)
                    ZoomList.RemoveRange(ZoomIdx + 1, remain);

            }
            m_ZoomStart = dtstart;
            m_ZoomEnd = dtend;
            RefreshZoomButtons();
        }

        /// <summary>
        /// Steps back through the history without changing it, then redraws.
        /// </summary>
        private void butZoomBack_Click(object sender, EventArgs e)
        {
            if (ZoomIdx == 0) return;
            ZoomIdx--;
            this.m_ZoomStart = ZoomList[ZoomIdx].start;
            this.m_ZoomEnd = ZoomList[ZoomIdx].end;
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
            if (ZoomIdx + 1 >= ZoomList.Count) return;
            ZoomIdx++;
            this.m_ZoomStart = ZoomList[ZoomIdx].start;
            this.m_ZoomEnd = ZoomList[ZoomIdx].end;
            RefreshZoomButtons();
            FillChart();
        }

        /// <summary>
        /// Pushes a new zoom window after the current one and redraws; a window equal to the
        /// current one is ignored, so no duplicate entry is made.
        /// </summary>
        public void ZoomAdd(DateTime dtStart, DateTime dtEnd)
        {
            if (m_ZoomStart == dtStart && m_ZoomEnd == dtEnd)
                return;

            ZoomIdx++;
            ZoomSet(ZoomIdx, dtStart, dtEnd);
            FillChart();
        }

        /// <summary>
        /// Zooms to the pickers' range. A blank end picker means an open end (MaxValue), and a
        /// start after the end is rejected with a message.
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
        /// Checks the picker range the same way, then hands it to MainForm.ZoomSetAll instead of
        /// zooming this chart directly.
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

        private void radioButton_Click(object sender, EventArgs e)
        {
            FillChart();
        }

        private void chkChan_CheckedChanged(object sender, EventArgs e)
        {
            FillChart();
        }

        /// <summary>
        /// The annotation handler gets first refusal, then a right click goes to the Y-range menu.
        /// Only a left press left over starts a zoom drag.
        /// </summary>
        private void c1Chart1_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseDown(e))
                return;

            if (e.Button == MouseButtons.Right && m_YAxisRangeMenu.MouseDown(sender, e))
            {
                return;
            }

            if (e.Button != MouseButtons.Left)
                return;

            // With no series shown or a negative plot width there is nothing to map pixels
            // against, so no drag starts.
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;
            if (c1Chart1.ChartArea.PlotArea.Size.Width < 0)
                return;
            // The press position is clamped to one pixel around the plot area and converted to a
            // data X, which is an OLE Automation date. The drag starts only if that conversion
            // succeeds.
            int left = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int right = left + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            double x = 0;
            double y = 0;
            int posX = e.X;
            if (posX < left) posX = left;
            if (posX > right) posX = right;
            if (c1Chart1.ChartGroups[0].CoordToDataCoord(posX, 0, ref x, ref y))
            {
                m_DragZoomStart = DateTime.FromOADate(x);
                m_ZoomActive = true;
                m_ZoomStartX = posX;
                m_ZoomEndX = posX;
            }
        }

        /// <summary>
        /// During a drag the end pixel is clamped to the plot area and the chart is invalidated so
        /// the rectangle follows the mouse. Otherwise the annotations may change the cursor.
        /// </summary>
        private void c1Chart1_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_c1Chart1Annot.Annot_MouseMove(e))
                return;

            if (m_ZoomActive)
            {
                int left = c1Chart1.ChartArea.PlotArea.Location.X;
                int right = c1Chart1.ChartArea.PlotArea.Location.X + c1Chart1.ChartArea.PlotArea.Size.Width;
                if (e.X < left)
                    m_ZoomEndX = left;
                else if (e.X > right)
                    m_ZoomEndX = right;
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
        /// Ends a zoom drag. Releasing right of the plot keeps the current zoom end, which may be
        /// open. A reversed drag is swapped so start precedes end.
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
            int left = c1Chart1.ChartArea.PlotArea.Location.X - 1;
            int right = left + c1Chart1.ChartArea.PlotArea.Size.Width + 1;
            DateTime dtStart = m_DragZoomStart;
            DateTime dtEnd;
            double x = 0;
            double y = 0;
            int posX = e.X;
            if (posX > right)
            {
                dtEnd = m_ZoomEnd;
            }
            else
            {
                if (posX < left) posX = left;
                if (!c1Chart1.ChartGroups[0].CoordToDataCoord(posX, 0, ref x, ref y))
                    return;
                dtEnd = DateTime.FromOADate(x);
            }
            if (dtStart >= dtEnd)
            {
                DateTime dttemp = dtStart;
                dtStart = dtEnd;
                dtEnd = dttemp;
            }
            TimeSpan diff = new TimeSpan(0);
            diff = dtEnd.Subtract(dtStart);
            // Only spans longer than 5 seconds become a new zoom entry; a drag from 10:00:00 to
            // 10:00:03 just redraws at the current zoom.
            if (Math.Abs(diff.TotalSeconds) > 5.0)
            {
                ZoomIdx++;
                ZoomSet(ZoomIdx, dtStart, dtEnd);
            }
            FillChart();
            this.Invalidate(true);
        }

        /// <summary>
        /// Annotations are drawn on every chart paint.
        /// </summary>
        private void c1Chart1_Paint(object sender, PaintEventArgs e)
        {
            m_c1Chart1Annot.Annot_PaintPlotArea(c1Chart1, e.Graphics);
        }

        /// <summary>
        /// Draws the drag rectangle, 2 pixels wide and dark grey, between the two drag pixels and
        /// over the full plot height; it draws nothing when no drag is active.
        /// </summary>
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            if (!m_ZoomActive)
                return;
            Pen pen = new Pen(Color.DarkGray);
            pen.Width = 2;
            int x;
            if (m_ZoomStartX < m_ZoomEndX)
                x = m_ZoomStartX;
            else
                x = m_ZoomEndX;
            Rectangle r = new Rectangle(x, c1Chart1.ChartArea.PlotArea.Location.Y, Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
            e.Graphics.DrawRectangle(pen, r);
        }

        /// <summary>
        /// Tooltip text is the point's time, the series label and the value to one decimal. It is
        /// also passed to the annotations, which ClearLastToolTip in FillChart later resets.
        /// </summary>
        private void c1Chart1_ShowTooltip(object sender, C1.Win.C1Chart.ShowTooltipEventArgs e)
        {
            if (e.PointIndex >= 0)
            {
                if (c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Count == 0)
                    return;
                C1.Win.C1Chart.ChartDataSeries series = c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[e.SeriesIndex];
                string strTip;
                strTip = Convert.ToDateTime(series.X[e.PointIndex]).ToString("MMM dd, yy HH:mm:ss") + "\r\n";
                strTip += series.Label + ": ";
                float val = (float)series.Y[e.PointIndex];
                strTip += val.ToString("0.0");
                e.TooltipText = strTip;
                m_c1Chart1Annot.SetLastToolTip(e, strTip, 0, series);
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Radio buttons are shown in single mode and check boxes in Multi mode; because they share
        /// positions, only one set is visible at a time.
        /// </summary>
        private void RefreshChannelButtons()
        {
            for (int i = 0; i < m_radbChans.Length; i++)
            {
                this.m_radbChans[i].Visible = !this.chkMultiChan.Checked;
                this.m_chkChans[i].Visible = this.chkMultiChan.Checked;
            }
        }

        private void chkMultiChan_CheckedChanged(object sender, EventArgs e)
        {
            RefreshChannelButtons();
            FillChart();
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

        /// <summary>
        /// Renders panel1, which holds the titles, labels and chart, into a 32-bit ARGB bitmap of
        /// the same size and saves it in the way the event's save type selects.
        /// </summary>
        private void butCapture_Click(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);
            Bitmap bm = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            panel1.DrawToBitmap(bm, new Rectangle(0, 0, panel1.Width, panel1.Height));
            // Capture the image and save it
            butCapture.SaveBitmap(bm, e.SavingType);
        }

        public void SetPicSaveType(NorvoRoFunctions.PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }

        /// <summary>
        /// Passes the capture button's save type to MainForm when the user changes it.
        /// </summary>
        private void butCapture_SaveTypeChanged(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            MainForm.SetPicSaveType(this.butCapture.SavingType);
        }

        private void dtZoomStart_MouseDown(object sender, MouseEventArgs e)
        {
            dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
        }

        /// <summary>
        /// Clicking a blank end picker gives it a visible format and the current time, so the user
        /// starts from a real end value instead of the open-end marker.
        /// </summary>
        private void dtZoomEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (dtZoomEnd.CustomFormat == " ")
            {
                dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
                dtZoomEnd.Value = System.DateTime.Now;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls with starting positions and sizes that DrawForm later replaces, and
        /// wires every event handler in this form. The chart's settings are loaded from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager componentResourceManager =
                new System.ComponentModel.ComponentResourceManager(typeof(RMSCurrentChart));
            this.panel1 = new System.Windows.Forms.Panel();
            this.labHeading3 = new System.Windows.Forms.Label();
            this.labHeading2 = new System.Windows.Forms.Label();
            this.labHeading1 = new System.Windows.Forms.Label();
            this.AnnotEdit = new System.Windows.Forms.TextBox();
            this.labChannel = new System.Windows.Forms.Label();
            this.labDate = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.c1Chart1 = new C1.Win.C1Chart.C1Chart();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.grpZoomSettings = new System.Windows.Forms.GroupBox();
            this.butSetAll = new System.Windows.Forms.Button();
            this.butSetZoom = new System.Windows.Forms.Button();
            this.labZoomEnd = new System.Windows.Forms.Label();
            this.labZoomStart = new System.Windows.Forms.Label();
            this.dtZoomEnd = new System.Windows.Forms.DateTimePicker();
            this.dtZoomStart = new System.Windows.Forms.DateTimePicker();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkNCurrent = new System.Windows.Forms.CheckBox();
            this.chkGCurrent = new System.Windows.Forms.CheckBox();
            this.chkL2Current = new System.Windows.Forms.CheckBox();
            this.chkL3Current = new System.Windows.Forms.CheckBox();
            this.chkL1Current = new System.Windows.Forms.CheckBox();
            this.chkMultiChan = new System.Windows.Forms.CheckBox();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.butZoomForward = new System.Windows.Forms.Button();
            this.butZoomBack = new System.Windows.Forms.Button();
            this.butResetZoom = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butCapture = new NorvoRoFunctions.PictureButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).BeginInit();
            this.grpZoomSettings.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labHeading3);
            this.panel1.Controls.Add(this.labHeading2);
            this.panel1.Controls.Add(this.labHeading1);
            this.panel1.Controls.Add(this.AnnotEdit);
            this.panel1.Controls.Add(this.labChannel);
            this.panel1.Controls.Add(this.labDate);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.c1Chart1);
            this.panel1.Location = new System.Drawing.Point(12, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(572, 474);
            this.panel1.TabIndex = 0x37;
            this.panel1.Paint += new PaintEventHandler(panel1_Paint);
            // 
            // labHeading3
            // 
            this.labHeading3.AutoSize = true;
            this.labHeading3.Location = new System.Drawing.Point(9, 44);
            this.labHeading3.Name = "labHeading3";
            this.labHeading3.Size = new System.Drawing.Size(54, 13);
            this.labHeading3.TabIndex = 79;
            this.labHeading3.Text = "heading 3";
            // 
            // labHeading2
            // 
            this.labHeading2.AutoSize = true;
            this.labHeading2.Location = new System.Drawing.Point(9, 26);
            this.labHeading2.Name = "labHeading2";
            this.labHeading2.Size = new System.Drawing.Size(54, 13);
            this.labHeading2.TabIndex = 78;
            this.labHeading2.Text = "heading 2";
            // 
            // labHeading1
            // 
            this.labHeading1.AutoSize = true;
            this.labHeading1.Location = new System.Drawing.Point(9, 8);
            this.labHeading1.Name = "labHeading1";
            this.labHeading1.Size = new System.Drawing.Size(54, 13);
            this.labHeading1.TabIndex = 77;
            this.labHeading1.Text = "heading 1";
            // 
            // AnnotEdit
            // 
            this.AnnotEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AnnotEdit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AnnotEdit.Location = new System.Drawing.Point(477, 16);
            this.AnnotEdit.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.AnnotEdit.Multiline = true;
            this.AnnotEdit.Name = "AnnotEdit";
            this.AnnotEdit.Size = new System.Drawing.Size(63, 33);
            this.AnnotEdit.TabIndex = 74;
            this.AnnotEdit.Visible = false;
            this.AnnotEdit.WordWrap = false;
            this.AnnotEdit.TextChanged += new EventHandler(AnnotEdit_TextChanged);
            this.AnnotEdit.KeyDown += new KeyEventHandler(AnnotEdit_KeyDown);
            this.AnnotEdit.Leave += new EventHandler(AnnotEdit_Leave);
            // 
            // labChannel
            // 
            this.labChannel.AutoSize = true;
            this.labChannel.Location = new System.Drawing.Point(269, 55);
            this.labChannel.Name = "labChannel";
            this.labChannel.Size = new System.Drawing.Size(0x2e, 13);
            this.labChannel.TabIndex = 9;
            this.labChannel.Text = "Channel";
            // 
            // labDate
            // 
            this.labDate.AutoSize = true;
            this.labDate.Location = new System.Drawing.Point(265, 38);
            this.labDate.Name = "labDate";
            this.labDate.Size = new System.Drawing.Size(0x4c, 13);
            this.labDate.TabIndex = 8;
            this.labDate.Text = "StartEndDates";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(190, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(0xd4, 0x25);
            this.label1.TabIndex = 7;
            this.label1.Text = "RMS Current";
            // 
            // c1Chart1
            // 
            this.c1Chart1.BackColor = System.Drawing.Color.White;
            this.c1Chart1.ContextMenuStrip = this.contextMenuStrip1;
            this.c1Chart1.Font = new System.Drawing.Font("Arial", 8.25F);
            this.c1Chart1.Location = new System.Drawing.Point(3, 80);
            this.c1Chart1.Name = "c1Chart1";
            this.c1Chart1.PropBag = componentResourceManager.GetString("c1Chart1.PropBag");
            this.c1Chart1.Size = new System.Drawing.Size(560, 389);
            this.c1Chart1.TabIndex = 5;
            this.c1Chart1.ToolTip.AutoPopDelay = 15000;
            this.c1Chart1.ToolTip.Enabled = true;
            this.c1Chart1.ToolTip.InitialDelay = 100;
            this.c1Chart1.Paint += new PaintEventHandler(c1Chart1_Paint);
            this.c1Chart1.ShowTooltip += new C1.Win.C1Chart.ShowTooltipEventHandler(c1Chart1_ShowTooltip);
            this.c1Chart1.MouseUp += new MouseEventHandler(c1Chart1_MouseUp);
            this.c1Chart1.MouseMove += new MouseEventHandler(c1Chart1_MouseMove);
            this.c1Chart1.MouseDown += new MouseEventHandler(c1Chart1_MouseDown);
            this.c1Chart1.PaintPlotArea += new PaintEventHandler(c1Chart1_PaintPlotArea);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // grpZoomSettings
            // 
            this.grpZoomSettings.Controls.Add(this.butSetAll);
            this.grpZoomSettings.Controls.Add(this.butSetZoom);
            this.grpZoomSettings.Controls.Add(this.labZoomEnd);
            this.grpZoomSettings.Controls.Add(this.labZoomStart);
            this.grpZoomSettings.Controls.Add(this.dtZoomEnd);
            this.grpZoomSettings.Controls.Add(this.dtZoomStart);
            this.grpZoomSettings.Location = new System.Drawing.Point(210, 492);
            this.grpZoomSettings.Name = "grpZoomSettings";
            this.grpZoomSettings.Size = new System.Drawing.Size(216, 68);
            this.grpZoomSettings.TabIndex = 0x38;
            this.grpZoomSettings.TabStop = false;
            this.grpZoomSettings.Text = "Zoom Settings";
            // 
            // butSetAll
            // 
            this.butSetAll.Location = new System.Drawing.Point(173, 40);
            this.butSetAll.Name = "butSetAll";
            this.butSetAll.Size = new System.Drawing.Size(0x23, 0x17);
            this.butSetAll.TabIndex = 6;
            this.butSetAll.Text = "All";
            this.butSetAll.UseVisualStyleBackColor = true;
            this.butSetAll.Click += new EventHandler(this.butSetAll_Click);
            // 
            // butSetZoom
            // 
            this.butSetZoom.Location = new System.Drawing.Point(173, 14);
            this.butSetZoom.Name = "butSetZoom";
            this.butSetZoom.Size = new System.Drawing.Size(0x23, 0x17);
            this.butSetZoom.TabIndex = 4;
            this.butSetZoom.Text = "Set";
            this.butSetZoom.UseVisualStyleBackColor = true;
            this.butSetZoom.Click += new EventHandler(this.butSetZoom_Click);
            // 
            // labZoomEnd
            // 
            this.labZoomEnd.AutoSize = true;
            this.labZoomEnd.Location = new System.Drawing.Point(7, 43);
            this.labZoomEnd.Name = "labZoomEnd";
            this.labZoomEnd.Size = new System.Drawing.Size(0x1d, 13);
            this.labZoomEnd.TabIndex = 3;
            this.labZoomEnd.Text = "End:";
            // 
            // labZoomStart
            // 
            this.labZoomStart.AutoSize = true;
            this.labZoomStart.Location = new System.Drawing.Point(4, 20);
            this.labZoomStart.Name = "labZoomStart";
            this.labZoomStart.Size = new System.Drawing.Size(0x20, 13);
            this.labZoomStart.TabIndex = 2;
            this.labZoomStart.Text = "Start:";
            // 
            // dtZoomEnd
            // 
            this.dtZoomEnd.CustomFormat = "MM/dd/yy HH:mm:ss";
            this.dtZoomEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtZoomEnd.Location = new System.Drawing.Point(0x24, 40);
            this.dtZoomEnd.Name = "dtZoomEnd";
            this.dtZoomEnd.Size = new System.Drawing.Size(0x84, 20);
            this.dtZoomEnd.TabIndex = 1;
            this.dtZoomEnd.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtZoomEnd_MouseDown);
            // 
            // dtZoomStart
            // 
            this.dtZoomStart.CustomFormat = "MM/dd/yy HH:mm:ss";
            this.dtZoomStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtZoomStart.Location = new System.Drawing.Point(0x24, 17);
            this.dtZoomStart.Name = "dtZoomStart";
            this.dtZoomStart.Size = new System.Drawing.Size(0x84, 20);
            this.dtZoomStart.TabIndex = 0;
            this.dtZoomStart.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dtZoomStart_MouseDown);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkNCurrent);
            this.groupBox1.Controls.Add(this.chkGCurrent);
            this.groupBox1.Controls.Add(this.chkL2Current);
            this.groupBox1.Controls.Add(this.chkL3Current);
            this.groupBox1.Controls.Add(this.chkL1Current);
            this.groupBox1.Controls.Add(this.chkMultiChan);
            this.groupBox1.Controls.Add(this.radioButton5);
            this.groupBox1.Controls.Add(this.radioButton4);
            this.groupBox1.Controls.Add(this.radioButton3);
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Font = new System.Drawing.Font("Arial", 8.25F,
                System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupBox1.Location = new System.Drawing.Point(603, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(0x63, 0x91);
            this.groupBox1.TabIndex = 0x39;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Channel";
            // 
            // chkNCurrent
            // 
            this.chkNCurrent.AutoSize = true;
            this.chkNCurrent.Location = new System.Drawing.Point(0x5c, 0x4e);
            this.chkNCurrent.Name = "chkNCurrent";
            this.chkNCurrent.Size = new System.Drawing.Size(0x48, 18);
            this.chkNCurrent.TabIndex = 0x39;
            this.chkNCurrent.Text = "N Current";
            this.chkNCurrent.UseVisualStyleBackColor = true;
            this.chkNCurrent.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkGCurrent
            // 
            this.chkGCurrent.AutoSize = true;
            this.chkGCurrent.Location = new System.Drawing.Point(0x5c, 0x62);
            this.chkGCurrent.Name = "chkGCurrent";
            this.chkGCurrent.Size = new System.Drawing.Size(0x49, 18);
            this.chkGCurrent.TabIndex = 0x3a;
            this.chkGCurrent.Text = "G Current";
            this.chkGCurrent.UseVisualStyleBackColor = true;
            this.chkGCurrent.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkL2Current
            // 
            this.chkL2Current.AutoSize = true;
            this.chkL2Current.Location = new System.Drawing.Point(0x5c, 0x26);
            this.chkL2Current.Name = "chkL2Current";
            this.chkL2Current.Size = new System.Drawing.Size(0x4d, 18);
            this.chkL2Current.TabIndex = 0x1d;
            this.chkL2Current.Text = "L2 Current";
            this.chkL2Current.UseVisualStyleBackColor = true;
            this.chkL2Current.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkL3Current
            // 
            this.chkL3Current.AutoSize = true;
            this.chkL3Current.Location = new System.Drawing.Point(0x5c, 0x3a);
            this.chkL3Current.Name = "chkL3Current";
            this.chkL3Current.Size = new System.Drawing.Size(0x4d, 18);
            this.chkL3Current.TabIndex = 30;
            this.chkL3Current.Text = "L3 Current";
            this.chkL3Current.UseVisualStyleBackColor = true;
            this.chkL3Current.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkL1Current
            // 
            this.chkL1Current.AutoSize = true;
            this.chkL1Current.Location = new System.Drawing.Point(0x5c, 0x12);
            this.chkL1Current.Name = "chkL1Current";
            this.chkL1Current.Size = new System.Drawing.Size(0x4d, 18);
            this.chkL1Current.TabIndex = 0x1c;
            this.chkL1Current.Text = "L1 Current";
            this.chkL1Current.UseVisualStyleBackColor = true;
            this.chkL1Current.CheckedChanged += new System.EventHandler(this.chkChan_CheckedChanged);
            // 
            // chkMultiChan
            // 
            this.chkMultiChan.AutoSize = true;
            this.chkMultiChan.Location = new System.Drawing.Point(13, 0x7a);
            this.chkMultiChan.Name = "chkMultiChan";
            this.chkMultiChan.Size = new System.Drawing.Size(0x2f, 18);
            this.chkMultiChan.TabIndex = 0x1b;
            this.chkMultiChan.Text = "Multi";
            this.chkMultiChan.UseVisualStyleBackColor = true;
            this.chkMultiChan.CheckedChanged += new System.EventHandler(this.chkMultiChan_CheckedChanged);
            // 
            // radioButton5
            // 
            this.radioButton5.AutoSize = true;
            this.radioButton5.Location = new System.Drawing.Point(19, 0x62);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(72, 18);
            this.radioButton5.TabIndex = 4;
            this.radioButton5.TabStop = true;
            this.radioButton5.Text = "G Current";
            this.radioButton5.UseVisualStyleBackColor = true;
            this.radioButton5.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(0x13, 0x4e);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(0x47, 18);
            this.radioButton4.TabIndex = 3;
            this.radioButton4.TabStop = true;
            this.radioButton4.Text = "N Current";
            this.radioButton4.UseVisualStyleBackColor = true;
            this.radioButton4.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(0x13, 0x3a);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(0x4c, 18);
            this.radioButton3.TabIndex = 2;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "L3 Current";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(0x13, 0x26);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(0x4c, 18);
            this.radioButton2.TabIndex = 1;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "L2 Current";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(0x13, 0x12);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(0x4c, 18);
            this.radioButton1.TabIndex = 0;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "L1 Current";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Click += new System.EventHandler(this.radioButton_Click);
            // 
            // butZoomForward
            // 
            this.butZoomForward.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomForward.Location = new System.Drawing.Point(0x2b6, 0xca);
            this.butZoomForward.Name = "butZoomForward";
            this.butZoomForward.Size = new System.Drawing.Size(0x11, 0x17);
            this.butZoomForward.TabIndex = 0x3c;
            this.butZoomForward.Text = ">";
            this.butZoomForward.UseVisualStyleBackColor = true;
            this.butZoomForward.Click += new System.EventHandler(this.butZoomForward_Click);
            // 
            // butZoomBack
            // 
            this.butZoomBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,
                System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butZoomBack.Location = new System.Drawing.Point(0x25a, 0xca);
            this.butZoomBack.Name = "butZoomBack";
            this.butZoomBack.Size = new System.Drawing.Size(0x11, 0x17);
            this.butZoomBack.TabIndex = 0x3b;
            this.butZoomBack.Text = "<";
            this.butZoomBack.UseVisualStyleBackColor = true;
            this.butZoomBack.Click += new System.EventHandler(this.butZoomBack_Click);
            // 
            // butResetZoom
            // 
            this.butResetZoom.Location = new System.Drawing.Point(0x26a, 0xca);
            this.butResetZoom.Name = "butResetZoom";
            this.butResetZoom.Size = new System.Drawing.Size(0x4b, 0x17);
            this.butResetZoom.TabIndex = 0x3a;
            this.butResetZoom.Text = "Reset Zoom";
            this.butResetZoom.UseVisualStyleBackColor = true;
            this.butResetZoom.Click += new System.EventHandler(this.butResetZoom_Click);
            // 
            // butCapture
            // 
            this.butCapture.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.butCapture.ButtonDisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.butCapture.ButtonImage = AlveLix.Properties.Resources.j0441489;
            this.butCapture.ButtonScalling = new System.Drawing.Size(0x18, 0x18);
            this.butCapture.ButtonText = "Capture";
            this.butCapture.Dock = System.Windows.Forms.DockStyle.None;
            this.butCapture.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.butCapture.ImageScalingSize = new System.Drawing.Size(0x18, 0x18);
            this.butCapture.LastFileName = "";
            this.butCapture.Location = new System.Drawing.Point(620, 0xe4);
            this.butCapture.Name = "butCapture";
            this.butCapture.SavingType = NorvoRoFunctions.PictureButton.SaveType.SaveToClipBoard;
            this.butCapture.Size = new System.Drawing.Size(0x2b, 0x1f);
            this.butCapture.Stretch = true;
            this.butCapture.TabIndex = 0x56;
            this.butCapture.Text = "Save To Clipboard";
            this.butCapture.SaveTypeChanged += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(butCapture_SaveTypeChanged);
            this.butCapture.Click += new System.EventHandler<NorvoRoFunctions.PictureButton.PictureButtonEventArgs>(this.butCapture_Click);
            // 
            // RMSCurrentChart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(0x2fc, 0x234);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.butZoomForward);
            this.Controls.Add(this.butCapture);
            this.Controls.Add(this.butZoomBack);
            this.Controls.Add(this.butResetZoom);
            this.Controls.Add(this.grpZoomSettings);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "RMSCurrentChart";
            this.Text = "RMS Current";
            this.Paint += new PaintEventHandler(RMSCurrentChart_Paint);
            this.Scroll += new ScrollEventHandler(RMSCurrentChart_Scroll);
            this.SizeChanged += new System.EventHandler(RMSCurrentChart_SizeChanged);
            this.Activated += new EventHandler(RMSCurrentChart_Activated);
            this.VisibleChanged += new System.EventHandler(RMSCurrentChart_VisibleChanged);
            this.Resize += new System.EventHandler(RMSCurrentChart_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1Chart1)).EndInit();
            this.grpZoomSettings.ResumeLayout(false);
            this.grpZoomSettings.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Lets AddChartData re-invoke itself through Invoke with the same values on the UI thread.
        /// </summary>
        private delegate void AddChartDataCallback(float[] amps);

        /// <summary>
        /// One zoom-history entry. It is a class, so ZoomSet can change start and end of an entry
        /// in place through the list indexer.
        /// </summary>
        private class ZoomLoc
        {
            public DateTime start;
            public DateTime end;
            public ZoomLoc()
            {
            }
        }

        /// <summary>
        /// Used by InitChart and UpdateHeader, the next delegate, to re-invoke themselves on the UI
        /// thread.
        /// </summary>
        private delegate void InitChartCallback();

        private delegate void UpdateHeaderCallback();
    }
}
