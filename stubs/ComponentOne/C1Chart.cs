// Stands in for the ComponentOne C1Chart control: a plain stand-in written from the program's calls, not the vendor's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// The library's enum also lists marker shapes such as boxes and dots; this stub defines only
    /// None.
    /// </summary>
    public enum SymbolShapeEnum { None }

    /// <summary>Show: drawn, holes break the line; Hide: not drawn but still ranged; Exclude: ignored;
    /// ExcludeHoles: drawn straight across holes.</summary>
    public enum SeriesDisplayEnum { Show, Hide, Exclude, ExcludeHoles }

    public enum CompassEnum { North, South, East, West }

    /// <summary>Manual formats take Axis.AnnoFormatString (a .NET numeric or DateTime format).</summary>
    public enum FormatEnum { NumericGeneral, NumericManual, DateGeneral, DateManual }

    /// <summary>
    /// The library's enum lists many more chart types, such as Pie and Area; this stub defines only
    /// XYPlot and Bar.
    /// </summary>
    public enum Chart2DTypeEnum { XYPlot, Bar }

    public delegate void ShowTooltipEventHandler(object sender, ShowTooltipEventArgs e);

    public class ShowTooltipEventArgs : EventArgs
    {
        internal ShowTooltipEventArgs(int group, int series, int point, string text)
        {
            GroupIndex = group;
            SeriesIndex = series;
            PointIndex = point;
            TooltipText = text;
        }

        public int GroupIndex { get; private set; }
        public int SeriesIndex { get; private set; }
        public int PointIndex { get; private set; }
        public string TooltipText { get; set; }
    }

    /// <summary>
    /// An XY line chart: two chart groups (group 0 on AxisY, group 1 on AxisY2) sharing AxisX, a
    /// legend and a hover tooltip. All positions are in the control's client coordinates.
    /// </summary>
    public class C1Chart : Control, ISupportInitialize
    {
        internal static readonly Graphics s_Measure = Graphics.FromImage(new Bitmap(1, 1));

        // The views add data from their worker threads, so the shared measuring surface is locked.
        internal static SizeF Measure(string s, Font font)
        {
            lock (s_Measure)
                return s_Measure.MeasureString(s, font);
        }

        private ChartArea m_ChartArea;
        private Legend m_Legend;
        private ChartGroups m_ChartGroups;
        private ChartToolTip m_ToolTip = new ChartToolTip();
        private int m_UpdateCount;
        private bool m_Dirty = true;
        private bool m_InLayout;
        private Rectangle m_AreaRect;
        private Rectangle m_PlotRect;

        private System.Windows.Forms.ToolTip m_Tip;
        private Timer m_HoverTimer;
        private int m_HitGroup = -1, m_HitSeries = -1, m_HitPoint = -1;
        private Point m_HoverPos;

        public C1Chart()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            m_ChartArea = new ChartArea(this);
            m_Legend = new Legend(this);
            m_ChartGroups = new ChartGroups(this);
        }

        /// <summary>Saved designer layout. This stand-in keeps the string but applies nothing from it.</summary>
        public string PropBag { get; set; }

        public ChartToolTip ToolTip { get { return m_ToolTip; } }
        public Legend Legend { get { return m_Legend; } }
        public ChartArea ChartArea { get { return m_ChartArea; } }
        public ChartGroups ChartGroups { get { return m_ChartGroups; } }

        /// <summary>Raised after the plot background is painted and before the series are drawn.</summary>
        public event PaintEventHandler PaintPlotArea;

        /// <summary>Raised when the mouse rests on a data point; the handler may replace TooltipText.</summary>
        public event ShowTooltipEventHandler ShowTooltip;

        public void BeginUpdate()
        {
            m_UpdateCount++;
        }

        public void EndUpdate()
        {
            if (m_UpdateCount > 0)
                m_UpdateCount--;
            if (m_UpdateCount == 0)
                Changed();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginUpdate();
        }

        void ISupportInitialize.EndInit()
        {
            EndUpdate();
        }

        /// <summary>Marks the layout stale and repaints unless updates are suspended.</summary>
        internal void Changed()
        {
            m_Dirty = true;
            if (m_UpdateCount == 0 && IsHandleCreated && !InvokeRequired)
                Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            m_Dirty = true;
            base.OnResize(e);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            m_Dirty = true;
            base.OnFontChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_HoverTimer != null)
                    m_HoverTimer.Dispose();
                if (m_Tip != null)
                    m_Tip.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Layout

        internal Axis YAxisOf(int group)
        {
            return group == 0 ? m_ChartArea.AxisY : m_ChartArea.AxisY2;
        }

        internal static bool Drawn(ChartDataSeries s)
        {
            return s.Display == SeriesDisplayEnum.Show || s.Display == SeriesDisplayEnum.ExcludeHoles;
        }

        internal bool Y2Shown()
        {
            foreach (ChartDataSeries s in m_ChartGroups[1].ChartData.SeriesList)
            {
                if (s.Display != SeriesDisplayEnum.Exclude)
                    return true;
            }
            return false;
        }

        internal Rectangle AreaRect { get { EnsureLayout(); return m_AreaRect; } }
        internal Rectangle PlotRect { get { EnsureLayout(); return m_PlotRect; } }

        /// <summary>Brings legend, chart area, plot area and axis scales up to date.</summary>
        internal void EnsureLayout()
        {
            if (!m_Dirty || m_InLayout)
                return;
            m_InLayout = true;
            try
            {
                DoLayout();
                m_Dirty = false;
            }
            finally
            {
                m_InLayout = false;
            }
        }

        private void DoLayout()
        {
            Font font = Font;
            int fh = font.Height;
            Size client = ClientSize;
            m_Legend.Arrange(font, client.Width);

            // Chart area: as set, or the client area less the legend band on the compass side.
            Point loc = m_ChartArea.m_Location;
            Rectangle area;
            if (!m_ChartArea.m_Size.IsEmpty)
                area = new Rectangle(loc, m_ChartArea.m_Size);
            else
            {
                area = new Rectangle(loc.X, loc.Y, client.Width - loc.X, client.Height - loc.Y);
                Size ls = m_Legend.m_Size;
                if (m_Legend.Visible && ls.Height > 0)
                {
                    switch (m_Legend.Compass)
                    {
                        case CompassEnum.South: area.Height -= ls.Height + 4; break;
                        case CompassEnum.North: area.Y += ls.Height + 4; area.Height -= ls.Height + 4; break;
                        case CompassEnum.East: area.Width -= ls.Width + 4; break;
                        case CompassEnum.West: area.X += ls.Width + 4; area.Width -= ls.Width + 4; break;
                    }
                }
            }
            m_AreaRect = area;
            Margins m = m_ChartArea.Margins;
            Rectangle inner = new Rectangle(area.X + m.Left, area.Y + m.Top,
                area.Width - m.Left - m.Right, area.Height - m.Top - m.Bottom);

            // Data extents: X over both groups, Y over group 0, Y2 over group 1; holes never count.
            double[] lo = { double.MaxValue, double.MaxValue, double.MaxValue };
            double[] hi = { double.MinValue, double.MinValue, double.MinValue };
            bool xDates = false;
            for (int g = 0; g < 2; g++)
            {
                foreach (ChartDataSeries s in m_ChartGroups[g].ChartData.SeriesList)
                {
                    if (s.Display == SeriesDisplayEnum.Exclude)
                        continue;
                    int n = s.Length;
                    for (int i = 0; i < n; i++)
                    {
                        double x, y;
                        if (!s.GetPoint(i, out x, out y))
                            continue;
                        xDates |= s.X[i] is DateTime;
                        lo[0] = Math.Min(lo[0], x);
                        hi[0] = Math.Max(hi[0], x);
                        lo[g + 1] = Math.Min(lo[g + 1], y);
                        hi[g + 1] = Math.Max(hi[g + 1], y);
                    }
                }
            }
            Axis ax = m_ChartArea.AxisX, ay = m_ChartArea.AxisY, ay2 = m_ChartArea.AxisY2;
            ax.m_DateData = xDates;
            bool y2 = Y2Shown();

            // Two passes: the label sizes of the first fit decide the plot size of the second.
            Rectangle plot = inner;
            for (int pass = 0; pass < 2; pass++)
            {
                ax.Fit(lo[0], hi[0], plot.Width, false, font);
                ay.Fit(lo[1], hi[1], plot.Height, true, font);
                ay2.Fit(lo[2], hi[2], plot.Height, true, font);
                int left = ay.m_LabelWidth + 8 + (string.IsNullOrEmpty(ay.Text) ? 0 : fh + 4);
                int right = y2 ? ay2.m_LabelWidth + 8 + (string.IsNullOrEmpty(ay2.Text) ? 0 : fh + 4)
                    : Math.Max(8, ax.m_LastLabelWidth / 2 + 2);
                int top = fh / 2 + 2;
                int bottom = fh + 8 + (string.IsNullOrEmpty(ax.Text) ? 0 : fh + 4);
                plot = new Rectangle(inner.X + left, inner.Y + top, inner.Width - left - right, inner.Height - top - bottom);
            }
            m_PlotRect = plot;
        }

        #endregion

        #region Coordinates

        /// <summary>Data to client pixels on the given group's axes (X may be an OLE date).</summary>
        internal bool DataToPixel(int group, double dx, double dy, out double px, out double py)
        {
            EnsureLayout();
            Rectangle p = m_PlotRect;
            Axis ax = m_ChartArea.AxisX, ay = YAxisOf(group);
            px = py = 0;
            if (p.Width <= 0 || p.Height <= 0)
                return false;
            px = p.X + (dx - ax.m_Lo) * p.Width / (ax.m_Hi - ax.m_Lo);
            py = p.Y + (ay.m_Hi - dy) * p.Height / (ay.m_Hi - ay.m_Lo);
            return !double.IsNaN(px) && !double.IsNaN(py);
        }

        internal bool PixelToData(int group, int x, int y, out double dx, out double dy)
        {
            EnsureLayout();
            Rectangle p = m_PlotRect;
            Axis ax = m_ChartArea.AxisX, ay = YAxisOf(group);
            dx = dy = 0;
            if (p.Width <= 0 || p.Height <= 0)
                return false;
            dx = ax.m_Lo + (x - p.X) * (ax.m_Hi - ax.m_Lo) / p.Width;
            dy = ay.m_Hi - (y - p.Y) * (ay.m_Hi - ay.m_Lo) / p.Height;
            return true;
        }

        internal static int ToInt(double v)
        {
            return (int)Math.Round(Math.Max(-1000000.0, Math.Min(1000000.0, v)));
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            EnsureLayout();
            Graphics g = e.Graphics;
            Rectangle plot = m_PlotRect;
            if (plot.Width > 0 && plot.Height > 0)
            {
                GraphicsState st = g.Save();
                PaintPlotArea?.Invoke(this, e);
                g.Restore(st);

                st = g.Save();
                g.SetClip(plot);
                g.SmoothingMode = SmoothingMode.AntiAlias;
                for (int grp = 0; grp < 2; grp++)
                {
                    foreach (ChartDataSeries s in m_ChartGroups[grp].ChartData.SeriesList)
                    {
                        if (Drawn(s))
                            DrawSeries(g, grp, s);
                    }
                }
                g.Restore(st);
                DrawAxes(g);
            }
            if (m_Legend.Visible)
                m_Legend.Draw(g, Font, ForeColor, ClientSize);
            base.OnPaint(e);
        }

        private void DrawSeries(Graphics g, int grp, ChartDataSeries s)
        {
            ChartLineStyle ls = s.LineStyle;
            int n = s.Length;
            List<PointF> run = new List<PointF>();
            using (Pen pen = new Pen(ls.Color, Math.Max(1, ls.Thickness)))
            using (Brush br = new SolidBrush(ls.Color))
            {
                pen.MiterLimit = Math.Max(1f, ls.MiterLimit);
                for (int i = 0; i <= n; i++)
                {
                    double x = 0, y = 0, px, py;
                    bool ok = i < n && s.GetPoint(i, out x, out y);
                    if (ok && DataToPixel(grp, x, y, out px, out py))
                    {
                        run.Add(new PointF(ToInt(px * 16) / 16f, ToInt(py * 16) / 16f));
                        continue;
                    }
                    if (i < n && s.Display == SeriesDisplayEnum.ExcludeHoles)
                        continue;
                    // End of the data or a hole: draw the run so far.
                    if (run.Count > 1)
                        g.DrawLines(pen, run.ToArray());
                    else if (run.Count == 1)
                    {
                        float r = Math.Max(1, ls.Thickness);
                        g.FillEllipse(br, run[0].X - r, run[0].Y - r, 2 * r, 2 * r);
                    }
                    run.Clear();
                }
            }
        }

        private void DrawAxes(Graphics g)
        {
            Rectangle p = m_PlotRect;
            Font font = Font;
            Axis ax = m_ChartArea.AxisX, ay = m_ChartArea.AxisY, ay2 = m_ChartArea.AxisY2;
            bool y2 = Y2Shown();
            using (Pen pen = new Pen(ForeColor))
            using (Brush br = new SolidBrush(ForeColor))
            {
                g.DrawRectangle(pen, p.X, p.Y, p.Width, p.Height);
                StringFormat sf = new StringFormat();

                // X axis along the bottom
                sf.Alignment = StringAlignment.Center;
                sf.LineAlignment = StringAlignment.Near;
                foreach (double v in ax.Ticks(ax.m_Minor))
                {
                    float x = (float)(p.X + (v - ax.m_Lo) * p.Width / (ax.m_Hi - ax.m_Lo));
                    g.DrawLine(pen, x, p.Bottom, x, p.Bottom + 2);
                }
                for (int i = 0; i < ax.m_TickVals.Count; i++)
                {
                    float x = (float)(p.X + (ax.m_TickVals[i] - ax.m_Lo) * p.Width / (ax.m_Hi - ax.m_Lo));
                    g.DrawLine(pen, x, p.Bottom, x, p.Bottom + 4);
                    g.DrawString(ax.m_TickText[i], font, br, x, p.Bottom + 5, sf);
                }
                if (!string.IsNullOrEmpty(ax.Text))
                    g.DrawString(ax.Text, font, br, p.X + p.Width / 2f, p.Bottom + 6 + font.Height, sf);

                DrawYAxis(g, pen, br, ay, p.X, -1);
                if (y2)
                    DrawYAxis(g, pen, br, ay2, p.Right, 1);
            }
        }

        /// <summary>Draws a vertical axis at x; side -1 puts ticks and labels left, +1 right.</summary>
        private void DrawYAxis(Graphics g, Pen pen, Brush br, Axis a, int x, int side)
        {
            Rectangle p = m_PlotRect;
            Font font = Font;
            StringFormat sf = new StringFormat();
            sf.Alignment = side < 0 ? StringAlignment.Far : StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;
            foreach (double v in a.Ticks(a.m_Minor))
            {
                float y = (float)(p.Y + (a.m_Hi - v) * p.Height / (a.m_Hi - a.m_Lo));
                g.DrawLine(pen, x, y, x + 2 * side, y);
            }
            for (int i = 0; i < a.m_TickVals.Count; i++)
            {
                float y = (float)(p.Y + (a.m_Hi - a.m_TickVals[i]) * p.Height / (a.m_Hi - a.m_Lo));
                g.DrawLine(pen, x, y, x + 4 * side, y);
                g.DrawString(a.m_TickText[i], font, br, x + 6 * side, y, sf);
            }
            if (string.IsNullOrEmpty(a.Text))
                return;
            // Title turned to run along the axis, outside the labels.
            GraphicsState st = g.Save();
            float tx = x + side * (a.m_LabelWidth + 8 + font.Height / 2f);
            g.TranslateTransform(tx, p.Y + p.Height / 2f);
            g.RotateTransform(side < 0 ? -90 : 90);
            sf.Alignment = StringAlignment.Center;
            g.DrawString(a.Text, font, br, 0, 0, sf);
            g.Restore(st);
        }

        #endregion

        #region Tooltip

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!m_ToolTip.Enabled)
                return;
            int grp, ser, pt;
            HitPoint(e.Location, out grp, out ser, out pt);
            m_HoverPos = e.Location;
            if (grp == m_HitGroup && ser == m_HitSeries && pt == m_HitPoint)
                return;
            HideTip();
            m_HitGroup = grp;
            m_HitSeries = ser;
            m_HitPoint = pt;
            if (pt < 0)
                return;
            if (m_HoverTimer == null)
            {
                m_HoverTimer = new Timer();
                m_HoverTimer.Tick += HoverTimer_Tick;
            }
            m_HoverTimer.Interval = Math.Max(1, m_ToolTip.InitialDelay);
            m_HoverTimer.Start();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HideTip();
            m_HitGroup = m_HitSeries = m_HitPoint = -1;
        }

        private void HideTip()
        {
            if (m_HoverTimer != null)
                m_HoverTimer.Stop();
            if (m_Tip != null)
                m_Tip.Hide(this);
        }

        private void HoverTimer_Tick(object sender, EventArgs e)
        {
            m_HoverTimer.Stop();
            if (m_HitGroup < 0)
                return;
            SeriesList list = m_ChartGroups[m_HitGroup].ChartData.SeriesList;
            if (m_HitSeries >= list.Count || m_HitPoint >= list[m_HitSeries].Length)
                return;
            ChartDataSeries s = list[m_HitSeries];
            double x, y;
            s.GetPoint(m_HitPoint, out x, out y);
            string text = m_ChartArea.AxisX.Format(x) + ", " + YAxisOf(m_HitGroup).Format(y);
            ShowTooltipEventArgs args = new ShowTooltipEventArgs(m_HitGroup, m_HitSeries, m_HitPoint, text);
            ShowTooltip?.Invoke(this, args);
            if (string.IsNullOrEmpty(args.TooltipText))
                return;
            if (m_Tip == null)
                m_Tip = new System.Windows.Forms.ToolTip();
            int px = m_HoverPos.X + 12, py = m_HoverPos.Y + 18;
            if (m_ToolTip.AutoPopDelay > 0)
                m_Tip.Show(args.TooltipText, this, px, py, m_ToolTip.AutoPopDelay);
            else
                m_Tip.Show(args.TooltipText, this, px, py);
        }

        /// <summary>Finds the drawn data point nearest to p within a few pixels.</summary>
        private void HitPoint(Point p, out int grp, out int ser, out int pt)
        {
            grp = ser = pt = -1;
            EnsureLayout();
            Rectangle plot = m_PlotRect;
            plot.Inflate(4, 4);
            if (!plot.Contains(p))
                return;
            double best = double.MaxValue;
            for (int g = 0; g < 2; g++)
            {
                SeriesList list = m_ChartGroups[g].ChartData.SeriesList;
                for (int si = 0; si < list.Count; si++)
                {
                    ChartDataSeries s = list[si];
                    if (!Drawn(s))
                        continue;
                    double r = 5 + s.LineStyle.Thickness / 2.0;
                    int n = s.Length;
                    for (int i = 0; i < n; i++)
                    {
                        double x, y, px, py;
                        if (!s.GetPoint(i, out x, out y) || !DataToPixel(g, x, y, out px, out py))
                            continue;
                        double d = (px - p.X) * (px - p.X) + (py - p.Y) * (py - p.Y);
                        if (d <= r * r && d < best)
                        {
                            best = d;
                            grp = g;
                            ser = si;
                            pt = i;
                        }
                    }
                }
            }
        }

        #endregion
    }

    public class ChartToolTip
    {
        public bool Enabled { get; set; }
        public int InitialDelay { get; set; } = 500;
        public int AutoPopDelay { get; set; } = 5000;
    }

    public class Margins
    {
        private C1Chart m_Chart;

        internal Margins(C1Chart chart)
        {
            m_Chart = chart;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public void SetMargins(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
            m_Chart.Changed();
        }
    }

    public class ChartArea
    {
        private C1Chart m_Chart;
        internal Point m_Location;
        internal Size m_Size;

        internal ChartArea(C1Chart chart)
        {
            m_Chart = chart;
            Margins = new Margins(chart);
            PlotArea = new PlotArea(chart);
            AxisX = new Axis(chart);
            AxisY = new Axis(chart);
            AxisY2 = new Axis(chart);
        }

        public Margins Margins { get; private set; }
        public PlotArea PlotArea { get; private set; }
        public Axis AxisX { get; private set; }
        public Axis AxisY { get; private set; }
        public Axis AxisY2 { get; private set; }

        public Point Location
        {
            get { return m_Location; }
            set { m_Location = value; m_Chart.Changed(); }
        }

        /// <summary>Until set, the chart area fills the control less the legend band.</summary>
        public Size Size
        {
            get { return m_Chart.AreaRect.Size; }
            set { m_Size = value; m_Chart.Changed(); }
        }
    }

    /// <summary>The rectangle the data is plotted in, inside the axes' labels (client coordinates).</summary>
    public class PlotArea
    {
        private C1Chart m_Chart;

        internal PlotArea(C1Chart chart)
        {
            m_Chart = chart;
        }

        public Point Location
        {
            get { return m_Chart.PlotRect.Location; }
        }

        public Size Size
        {
            get { return m_Chart.PlotRect.Size; }
        }
    }

    public class Axis
    {
        private static readonly double[] s_TimeSteps =
        {
            1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800, 3600, 7200, 10800, 21600, 43200, 86400, 172800, 604800
        };

        private C1Chart m_Chart;
        private double m_Min, m_Max = 10, m_UnitMajor, m_UnitMinor;
        private bool m_AutoMin = true, m_AutoMax = true, m_AutoMajor = true, m_AutoMinor = true;
        private FormatEnum m_AnnoFormat;
        private string m_AnnoFormatString = "";
        private string m_Text = "";

        // Scale worked out by the last layout.
        internal bool m_DateData;
        internal double m_Lo, m_Hi = 1, m_Unit = 1, m_Minor;
        internal List<double> m_TickVals = new List<double>();
        internal List<string> m_TickText = new List<string>();
        internal int m_LabelWidth, m_LastLabelWidth;

        internal Axis(C1Chart chart)
        {
            m_Chart = chart;
        }

        /// <summary>Lowest value shown; setting it turns AutoMin off. Dates are OLE automation dates.</summary>
        public double Min
        {
            get { m_Chart.EnsureLayout(); return m_Lo; }
            set { m_Min = value; m_AutoMin = false; m_Chart.Changed(); }
        }

        public double Max
        {
            get { m_Chart.EnsureLayout(); return m_Hi; }
            set { m_Max = value; m_AutoMax = false; m_Chart.Changed(); }
        }

        public void SetMinMax(double min, double max)
        {
            m_Min = min;
            m_Max = max;
            m_AutoMin = m_AutoMax = false;
            m_Chart.Changed();
        }

        public bool AutoMin
        {
            get { return m_AutoMin; }
            set { m_AutoMin = value; m_Chart.Changed(); }
        }

        public bool AutoMax
        {
            get { return m_AutoMax; }
            set { m_AutoMax = value; m_Chart.Changed(); }
        }

        public bool AutoMajor
        {
            get { return m_AutoMajor; }
            set { m_AutoMajor = value; m_Chart.Changed(); }
        }

        public bool AutoMinor
        {
            get { return m_AutoMinor; }
            set { m_AutoMinor = value; m_Chart.Changed(); }
        }

        /// <summary>Spacing of labelled ticks; setting it turns AutoMajor off.</summary>
        public double UnitMajor
        {
            get { m_Chart.EnsureLayout(); return m_Unit; }
            set { m_UnitMajor = value; m_AutoMajor = false; m_Chart.Changed(); }
        }

        /// <summary>Spacing of small ticks, 0 for none; setting it turns AutoMinor off.</summary>
        public double UnitMinor
        {
            get { m_Chart.EnsureLayout(); return m_Minor; }
            set { m_UnitMinor = value; m_AutoMinor = false; m_Chart.Changed(); }
        }

        public FormatEnum AnnoFormat
        {
            get { return m_AnnoFormat; }
            set { m_AnnoFormat = value; m_Chart.Changed(); }
        }

        public string AnnoFormatString
        {
            get { return m_AnnoFormatString; }
            set { m_AnnoFormatString = value ?? ""; m_Chart.Changed(); }
        }

        /// <summary>Axis title.</summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; m_Chart.Changed(); }
        }

        /// <summary>Date labels when a date format is chosen, or by default when the X data are DateTime.</summary>
        private bool IsDate
        {
            get
            {
                return m_AnnoFormat == FormatEnum.DateGeneral || m_AnnoFormat == FormatEnum.DateManual
                    || (m_AnnoFormat == FormatEnum.NumericGeneral && m_DateData);
            }
        }

        internal string Format(double v)
        {
            if (IsDate && v > -657435.0 && v < 2958466.0)
            {
                DateTime dt = DateTime.FromOADate(v);
                return m_AnnoFormat == FormatEnum.DateManual && m_AnnoFormatString != ""
                    ? dt.ToString(m_AnnoFormatString) : dt.ToString("g");
            }
            if (m_AnnoFormat == FormatEnum.NumericManual && m_AnnoFormatString != "")
                return v.ToString(m_AnnoFormatString);
            // General: as many decimals as the tick unit needs; huge values in exponent form.
            if (Math.Abs(v) >= 1e15)
                return v.ToString("G3");
            int dec = Math.Max(0, Math.Min(10, -(int)Math.Floor(Math.Log10(m_Unit) + 1e-9)));
            if (Math.Abs(v) < m_Unit * 1e-9)
                v = 0;
            return v.ToString("F" + dec);
        }

        /// <summary>
        /// Sets the scale from the data extent (lo > hi when there is none) and the axis length in
        /// pixels: the range (auto ends of a vertical axis rounded out to the major unit), the units
        /// and the labelled ticks.
        /// </summary>
        internal void Fit(double dataLo, double dataHi, int length, bool vertical, Font font)
        {
            bool date = IsDate;
            if (dataLo > dataHi)
            {
                dataLo = m_AutoMax ? 0 : m_Max - 1;
                dataHi = m_AutoMin ? dataLo + 1 : m_Min + 1;
            }
            double lo = m_AutoMin ? dataLo : m_Min;
            double hi = m_AutoMax ? dataHi : m_Max;
            if (lo > hi && !m_AutoMin && !m_AutoMax)
            {
                double t = lo;
                lo = hi;
                hi = t;
            }
            if (hi <= lo)
            {
                double pad = date ? 1.0 / 1440 : (lo == 0 ? 0.5 : Math.Abs(lo) * 0.05);
                if (m_AutoMax || !m_AutoMin)
                    hi = lo + pad;
                if (m_AutoMin || !m_AutoMax)
                    lo = hi - 2 * pad;
            }

            double spacing = vertical ? font.Height * 2.5 : Math.Max(m_LabelWidth, 30) + 24;
            double ticks = Math.Max(1, length / spacing);
            double unit = m_UnitMajor;
            if (m_AutoMajor || unit <= 0 || (hi - lo) / unit > 1000)
                unit = date ? TimeUnit(hi - lo, ticks) : NiceUnit(hi - lo, ticks);
            if (vertical)
            {
                if (m_AutoMin)
                    lo = Math.Floor(lo / unit + 1e-9) * unit;
                if (m_AutoMax)
                    hi = Math.Ceiling(hi / unit - 1e-9) * unit;
            }
            m_Lo = lo;
            m_Hi = hi;
            m_Unit = unit;
            m_Minor = m_AutoMinor ? unit / 5 : m_UnitMinor;
            if (m_Minor > 0 && (hi - lo) / m_Minor > Math.Max(1, length) / 2.0)
                m_Minor = 0;

            m_TickVals.Clear();
            m_TickText.Clear();
            m_LabelWidth = 0;
            m_LastLabelWidth = 0;
            foreach (double v in Ticks(unit))
            {
                string s = Format(v);
                int w = (int)Math.Ceiling(C1Chart.Measure(s, font).Width);
                m_TickVals.Add(v);
                m_TickText.Add(s);
                m_LabelWidth = Math.Max(m_LabelWidth, w);
                m_LastLabelWidth = w;
            }
        }

        /// <summary>Multiples of step inside the current range.</summary>
        internal IEnumerable<double> Ticks(double step)
        {
            if (step <= 0 || (m_Hi - m_Lo) / step > 2000)
                yield break;
            double eps = step * 1e-6;
            for (double k = Math.Ceiling((m_Lo - eps) / step); k * step <= m_Hi + eps; k++)
                yield return k * step;
        }

        private static double NiceUnit(double span, double ticks)
        {
            double raw = span / ticks;
            double mag = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double n = raw / mag;
            return (n <= 1 ? 1 : n <= 2 ? 2 : n <= 5 ? 5 : 10) * mag;
        }

        /// <summary>A whole number of seconds, minutes, hours or days, in days.</summary>
        private static double TimeUnit(double span, double ticks)
        {
            double raw = span * 86400 / ticks;
            foreach (double s in s_TimeSteps)
            {
                if (s >= raw)
                    return s / 86400;
            }
            return NiceUnit(span, ticks);
        }
    }

    /// <summary>
    /// The series key: one line sample and label per series that is not excluded. Entries run in
    /// rows that wrap at the control's width; Compass places the legend while Location is unset.
    /// </summary>
    public class Legend
    {
        private C1Chart m_Chart;
        private bool m_Visible;
        private CompassEnum m_Compass = CompassEnum.East;
        private Point m_Location;
        private bool m_LocationSet;
        internal Size m_Size;
        private List<ChartDataSeries> m_Entries = new List<ChartDataSeries>();
        private List<Point> m_EntryPos = new List<Point>();
        private const int SampleWidth = 20;

        internal Legend(C1Chart chart)
        {
            m_Chart = chart;
        }

        public bool Visible
        {
            get { return m_Visible; }
            set { m_Visible = value; m_Chart.Changed(); }
        }

        public CompassEnum Compass
        {
            get { return m_Compass; }
            set { m_Compass = value; m_Chart.Changed(); }
        }

        public Point Location
        {
            get
            {
                if (m_LocationSet)
                    return m_Location;
                m_Chart.EnsureLayout();
                return AutoLocation(m_Chart.ClientSize);
            }
            set { m_Location = value; m_LocationSet = true; m_Chart.Changed(); }
        }

        public Size Size
        {
            get { m_Chart.EnsureLayout(); return m_Size; }
        }

        private Point AutoLocation(Size client)
        {
            switch (m_Compass)
            {
                case CompassEnum.North: return new Point((client.Width - m_Size.Width) / 2, 2);
                case CompassEnum.South: return new Point((client.Width - m_Size.Width) / 2, client.Height - m_Size.Height - 2);
                case CompassEnum.West: return new Point(2, (client.Height - m_Size.Height) / 2);
                default: return new Point(client.Width - m_Size.Width - 2, (client.Height - m_Size.Height) / 2);
            }
        }

        /// <summary>Lays the entries out in rows no wider than the control.</summary>
        internal void Arrange(Font font, int width)
        {
            m_Entries.Clear();
            m_EntryPos.Clear();
            for (int g = 0; g < 2; g++)
            {
                foreach (ChartDataSeries s in m_Chart.ChartGroups[g].ChartData.SeriesList)
                {
                    if (s.Display != SeriesDisplayEnum.Exclude)
                        m_Entries.Add(s);
                }
            }
            int rowh = font.Height + 4;
            int x = 4, y = 2, w = 0;
            foreach (ChartDataSeries s in m_Entries)
            {
                int ew = SampleWidth + 4 + (int)Math.Ceiling(C1Chart.Measure(s.Label ?? "", font).Width);
                if (x > 4 && x + ew > width - 8)
                {
                    x = 4;
                    y += rowh;
                }
                m_EntryPos.Add(new Point(x, y));
                x += ew + 12;
                w = Math.Max(w, x - 8);
            }
            m_Size = m_Entries.Count == 0 ? Size.Empty : new Size(w + 4, y + rowh + 2);
        }

        internal void Draw(Graphics g, Font font, Color fore, Size client)
        {
            if (m_Entries.Count == 0)
                return;
            Point o = m_LocationSet ? m_Location : AutoLocation(client);
            // A set location is kept inside the control.
            o.X = Math.Max(0, Math.Min(o.X, client.Width - m_Size.Width));
            o.Y = Math.Max(0, Math.Min(o.Y, client.Height - m_Size.Height));
            using (Brush br = new SolidBrush(fore))
            {
                for (int i = 0; i < m_Entries.Count; i++)
                {
                    ChartLineStyle ls = m_Entries[i].LineStyle;
                    int x = o.X + m_EntryPos[i].X, y = o.Y + m_EntryPos[i].Y;
                    int mid = y + font.Height / 2;
                    using (Pen pen = new Pen(ls.Color, Math.Max(1, ls.Thickness)))
                        g.DrawLine(pen, x, mid, x + SampleWidth, mid);
                    g.DrawString(m_Entries[i].Label ?? "", font, br, x + SampleWidth + 4, y);
                }
            }
        }
    }

    public class ChartGroupsCollection
    {
        private ChartGroup[] m_Groups;

        internal ChartGroupsCollection(ChartGroup[] groups)
        {
            m_Groups = groups;
        }

        public ChartGroup this[int index] { get { return m_Groups[index]; } }
        public int Count { get { return m_Groups.Length; } }
    }

    /// <summary>Always two groups: 0 plotted against AxisY, 1 against AxisY2.</summary>
    public class ChartGroups
    {
        internal ChartGroups(C1Chart chart)
        {
            ChartGroupsCollection = new ChartGroupsCollection(new[] { new ChartGroup(chart, 0), new ChartGroup(chart, 1) });
        }

        public ChartGroupsCollection ChartGroupsCollection { get; private set; }
        public ChartGroup this[int index] { get { return ChartGroupsCollection[index]; } }
        public int Count { get { return ChartGroupsCollection.Count; } }
    }

    public class ChartGroup
    {
        private C1Chart m_Chart;
        private int m_Index;

        internal ChartGroup(C1Chart chart, int index)
        {
            m_Chart = chart;
            m_Index = index;
            ChartData = new ChartData(chart);
        }

        public ChartData ChartData { get; private set; }

        /// <summary>This stand-in draws XY line plots only.</summary>
        public Chart2DTypeEnum ChartType { get { return Chart2DTypeEnum.XYPlot; } }

        /// <summary>Client pixel to data values on this group's axes; false while the plot has no size.</summary>
        public bool CoordToDataCoord(int x, int y, ref double dx, ref double dy)
        {
            double a, b;
            if (!m_Chart.PixelToData(m_Index, x, y, out a, out b))
                return false;
            dx = a;
            dy = b;
            return true;
        }

        /// <summary>Data values to the client pixel (rounded); the inverse of CoordToDataCoord.</summary>
        public bool DataCoordToCoord(double dx, double dy, ref int x, ref int y)
        {
            double px, py;
            if (!m_Chart.DataToPixel(m_Index, dx, dy, out px, out py))
                return false;
            x = C1Chart.ToInt(px);
            y = C1Chart.ToInt(py);
            return true;
        }

        /// <summary>Client pixel of a point of a series in this group; false for a hole or a bad index.</summary>
        public bool DataIndexToCoord(int series, int point, ref int x, ref int y)
        {
            SeriesList list = ChartData.SeriesList;
            double dx, dy;
            if (series < 0 || series >= list.Count || point < 0 || point >= list[series].Length
                || !list[series].GetPoint(point, out dx, out dy))
                return false;
            return DataCoordToCoord(dx, dy, ref x, ref y);
        }
    }

    public class ChartData
    {
        internal ChartData(C1Chart chart)
        {
            SeriesList = new SeriesList(chart);
        }

        public SeriesList SeriesList { get; private set; }
    }

    public class SeriesList : Collection<ChartDataSeries>
    {
        private C1Chart m_Chart;

        internal SeriesList(C1Chart chart)
        {
            m_Chart = chart;
        }

        public void RemoveAll()
        {
            Clear();
        }

        protected override void InsertItem(int index, ChartDataSeries item)
        {
            base.InsertItem(index, item);
            item.m_Chart = m_Chart;
            m_Chart.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_Chart.Changed();
        }
    }

    public class ChartLineStyle
    {
        public Color Color { get; set; } = Color.Black;
        public int Thickness { get; set; } = 1;
        public float MiterLimit { get; set; } = 10f;
    }

    /// <summary>Point markers; with Shape None (the only shape used) no marker is drawn.</summary>
    public class ChartSymbolStyle
    {
        public SymbolShapeEnum Shape { get; set; }
        public Color Color { get; set; } = Color.Black;
    }

    public class ChartDataSeries
    {
        internal C1Chart m_Chart;
        private string m_Label = "";
        private SeriesDisplayEnum m_Display;

        public ChartDataSeries()
        {
            X = new ChartDataArray(this);
            Y = new ChartDataArray(this);
            PointData = new ChartPointData(this);
        }

        public ChartDataArray X { get; private set; }
        public ChartDataArray Y { get; private set; }
        public ChartPointData PointData { get; private set; }
        public ChartLineStyle LineStyle { get; set; } = new ChartLineStyle();
        public ChartSymbolStyle SymbolStyle { get; set; } = new ChartSymbolStyle();

        public SeriesDisplayEnum Display
        {
            get { return m_Display; }
            set { m_Display = value; Touch(); }
        }

        public string Label
        {
            get { return m_Label; }
            set { m_Label = value; Touch(); }
        }

        /// <summary>Number of points: those with both an X and a Y value.</summary>
        public int Length { get { return Math.Min(X.Length, Y.Length); } }

        internal void Touch()
        {
            if (m_Chart != null)
                m_Chart.Changed();
        }

        /// <summary>Point i as doubles (DateTime X as an OLE date); false for a hole.</summary>
        internal bool GetPoint(int i, out double x, out double y)
        {
            x = ChartDataArray.ToDouble(X[i]);
            y = ChartDataArray.ToDouble(Y[i]);
            return !IsHole(x) && !IsHole(y);
        }

        /// <summary>float.MaxValue (and anything not finite) marks a gap in the data.</summary>
        private static bool IsHole(double v)
        {
            return double.IsNaN(v) || Math.Abs(v) >= float.MaxValue;
        }
    }

    /// <summary>The X and Y data together; clearing it empties both.</summary>
    public class ChartPointData
    {
        private ChartDataSeries m_Series;

        internal ChartPointData(ChartDataSeries series)
        {
            m_Series = series;
        }

        public void Clear()
        {
            m_Series.X.Clear();
            m_Series.Y.Clear();
        }
    }

    /// <summary>One coordinate of a series. Values are kept boxed exactly as stored (DateTime, float…).</summary>
    public class ChartDataArray
    {
        private ChartDataSeries m_Series;
        private List<object> m_Data = new List<object>();

        internal ChartDataArray(ChartDataSeries series)
        {
            m_Series = series;
        }

        public int Length { get { return m_Data.Count; } }

        public object this[int index] { get { return m_Data[index]; } }

        public void Add(object value)
        {
            m_Data.Add(value);
            m_Series.Touch();
        }

        public void Clear()
        {
            m_Data.Clear();
            m_Series.Touch();
        }

        /// <summary>Replaces the contents with the elements of an array.</summary>
        public void CopyDataIn(object data)
        {
            m_Data.Clear();
            foreach (object o in (IEnumerable)data)
                m_Data.Add(o);
            m_Series.Touch();
        }

        internal static double ToDouble(object v)
        {
            if (v is DateTime)
                return ((DateTime)v).ToOADate();
            return v == null ? double.NaN : Convert.ToDouble(v);
        }
    }
}
