/*
 * Drives the running application's meter view and trend charts through their private controls,
 * reached with Field and run on the UI thread through Ui, and checks what they show against the
 * monitor's values. Each test that needs live data first sets the monitor sampling through a
 * Client on the fixture's port and then connects, so the views fill from the poll loop. WaitUntil
 * then polls until an expected cell or series point appears. Helpers read DataTable cells and
 * chart series, raise mouse events by calling Control's protected handlers, and answer modal
 * boxes. Tests that change static fields, registry keys or monitor values restore them in finally
 * blocks, because tests in the App collection run against the same application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Microsoft.Win32;
using NorvoRoFunctions;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The meter view and the trend charts it feeds, with their zoom, Y ranges, annotations and
    /// capture, on the stand-in's computed values.
    /// </summary>
    [Collection("App")]
    public class MeterChartsTests : AppTests
    {
        public MeterChartsTests(AppFixture app) : base(app)
        {
        }

        /// <summary>
        /// The sample state is set through its own Client, which is disposed before Connect, so the
        /// app's connection finds the monitor already sampling and the menu can report Sampling at
        /// once.
        /// </summary>
        void ConnectSampling()
        {
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            Connect();
            Assert.True(MainMenu.Sampling());
        }

        /// <summary>
        /// Reads one cell of a DataTable held in a private field of the meter form. The as cast
        /// gives null for a cell that is not a string, such as DBNull, so a WaitUntil on it keeps
        /// waiting instead of throwing.
        /// </summary>
        static string Cell(string table, int row, int col)
        {
            DataTable t = (DataTable)Field(MainForm.m_MeterForm, table);
            return t.Rows[row][col] as string;
        }

        /// <summary>
        /// Returns a chart form's series array. The default is m_ChartData; forms with more than
        /// one array are read by name, such as the power chart's m_KVADataSeries.
        /// </summary>
        static ChartDataSeries[] Series(Form chart, string name = "m_ChartData")
        {
            return (ChartDataSeries[])Field(chart, name);
        }

        /// <summary>
        /// Y of the series' last point; the cast assumes float Y values. float.MaxValue there is
        /// the gap marker the tests below look for.
        /// </summary>
        static float Last(ChartDataSeries s)
        {
            return (float)s.Y[s.Length - 1];
        }

        /// <summary>
        /// The chart control inside a chart form, read from its private c1Chart1 field.
        /// </summary>
        static C1Chart Chart(Form chart) { return (C1Chart)Field(chart, "c1Chart1"); }

        /// <summary>
        /// Clicks a form's button by field name through PerformClick; every caller here wraps it in
        /// Ui.
        /// </summary>
        static void Click(Form f, string button) { ProtocolTests.Call(Field(f, button), "PerformClick"); }

        /// <summary>
        /// Raises a mouse event by invoking Control's protected handler named by what, with a
        /// single-click MouseEventArgs at p in client coordinates. Only the control's own handlers
        /// run; the real pointer does not move.
        /// </summary>
        internal static void Mouse(Control c, string what, MouseButtons b, Point p)
        {
            typeof(Control).GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(b, 1, p.X, p.Y, 0) });
        }

        /// <summary>Shows the chart view and waits for data and a laid out plot; returns the plot rectangle.</summary>
        Rectangle ShowChart(string button, Form chart)
        {
            // The wait needs more than two points in the first series and a plot wider than 100
            // pixels, so points computed from the returned rectangle fall inside a laid-out plot.
            Press(button);
            C1Chart c = Chart(chart);
            WaitUntil(() => Ui(() => Series(chart)[0].Length > 2 && c.ChartArea.PlotArea.Size.Width > 100));
            // Location and Size are read on the UI thread and returned as one rectangle in the
            // chart's client coordinates.
            return Ui(() => new Rectangle(c.ChartArea.PlotArea.Location, c.ChartArea.PlotArea.Size));
        }

        /// <summary>Presses the button of the message box that comes up.</summary>
        void Answer(string button)
        {
            // Takes the first modal form. Captions are matched with '&' removed, so a mnemonic
            // caption such as "&Yes" matches "Yes".
            Form box = WaitForForm(f => f.Modal);
            Ui(() => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick());
        }

        [Fact]
        public void MeterGridsShowTheMonitorsValuesForEachSource()
        {
            ConnectSampling();
            Press("tspMeter");
            // The wait on the L1 voltage cell ensures the meter tables have filled at least once
            // before their other cells and scroll bars are checked.
            WaitUntil(() => Ui(() => Cell("VoltsTable", 0, 1)) == "120");
            // Each grid is sized to show all its cells.
            foreach (string grid in new[] { "gridVolts", "gridCurrent", "gridPower" })
                Assert.Equal(ScrollBars.None, Ui(() => ((C1.Win.C1FlexGrid.C1FlexGrid)Field(MainForm.m_MeterForm, grid)).ScrollBarsVisible));
            MSG_DISPVALS v = new MSG_DISPVALS();
            // GetDispVals fills the struct and reports success; VChans maps the first voltage
            // channel to its slot in volts.
            Assert.True(MeterForm.GetDispVals(ref v));
            Assert.Equal(120F, v.volts[MeterForm.VChans[0]], 0);
            // All cells are read in one Ui call, so they come from the same fill. Worked numbers:
            // 120 V x 10 A = 1.20 kVA per phase, and three phases give 3.60.
            Ui(() =>
            {
                Assert.Equal("208", Cell("VoltsTable", 0, 4));      // L1-L2
                Assert.Equal("60.000", Cell("VoltsTable", 5, 1));   // AC frequency
                Assert.Equal("0.0", Cell("VoltsTable", 3, 1));      // %THD
                Assert.Equal("10", Cell("CurrentTable", 0, 1));
                Assert.Equal("1.20", Cell("PowerTable", 0, 1));     // kVA L1
                Assert.Equal("3.60", Cell("PowerTable", 0, 4));     // kVA total
                Assert.Equal("1.000", Cell("PowerTable", 4, 4));    // PF total
                // KVAR in phase: a float rest of a few millionths shows no more than 3 decimals.
                for (int c = 1; c <= 4; c++)
                    Assert.Matches(@"^-?0\.000?$", Cell("PowerTable", 2, c));
            });
            // Delta takes the line-to-line slots: 208 V x 10 A.
            Ui(() => Combo("cmbSource").Text = "Delta");
            // In Delta, 208 V x 10 A = 2080 VA per phase, which the grid shows in kVA with two
            // decimals as 2.08.
            WaitUntil(() => Ui(() => Cell("PowerTable", 0, 1)) == "2.08");
            // Source goes back to Wye so the later steps and tests see the default wiring.
            Ui(() => Combo("cmbSource").Text = "Wye");
            // A first poll whose meter values came but whose power record did not is skipped,
            // not drawn from the missing record.
            FieldInfo power = typeof(MeterForm).GetField("m_PowerDispVals2", BindingFlags.Static | BindingFlags.NonPublic);
            // The static power record is kept here and written back in finally, because later
            // polls and tests read the same field.
            object kept = power.GetValue(null);
            try
            {
                Assert.Null(Record.Exception(() => Ui(() =>
                {
                    // An empty record in the static field makes FillForm meet a poll without power
                    // values. A null Record.Exception means the fill passed it by without
                    // throwing.
                    power.SetValue(null, new MSG_POWER_DISPVALS2());
                    ProtocolTests.Call(MainForm.m_MeterForm, "FillForm");
                })));
            }
            finally
            {
                power.SetValue(null, kept);
            }
        }

        [Fact]
        public void ResetMinMaxRestartsTheMinimumFromThePresentValue()
        {
            ConnectSampling();
            Press("tspMeter");
            // Row 1 of each table holds the minimum and row 2 the maximum, as the assertions below
            // show. The wait starts once the minimum reads 120.
            WaitUntil(() => Ui(() => Cell("VoltsTable", 1, 1)) == "120");
            try
            {
                using (RxDebugDialog dlg = new RxDebugDialog())
                {
                    // The debug dialog's setters change the magnitudes the monitor reports: L1
                    // voltage goes to 130 and L1 current to 12, with the other phases unchanged.
                    ProtocolTests.Call(dlg, "SetVMag", new float[] { 130F, 120F, 120F, 0F, 0F });
                    ProtocolTests.Call(dlg, "SetIMag", new float[] { 12F, 10F, 10F, 0F, 0F });
                }
                // The maxima follow to 130 and 12, while the minima keep the earlier 120 and 10.
                WaitUntil(() => Ui(() => Cell("VoltsTable", 2, 1) == "130" && Cell("CurrentTable", 2, 1) == "12"));
                Assert.Equal("120", Ui(() => Cell("VoltsTable", 1, 1)));
                Assert.Equal("10", Ui(() => Cell("CurrentTable", 1, 1)));
                // The one button restarts the currents' min/max too.
                Ui(() => Click(MainForm.m_MeterForm, "butResetVMinMax"));
                // After the reset, both minima restart from the present values, 130 and 12.
                WaitUntil(() => Ui(() => Cell("VoltsTable", 1, 1) == "130" && Cell("CurrentTable", 1, 1) == "12"));
            }
            finally
            {
                // Restores 120 V and 10 A on every phase even after a failed assertion, so later
                // tests read the usual values.
                using (RxDebugDialog dlg = new RxDebugDialog())
                {
                    ProtocolTests.Call(dlg, "SetVMag", new float[] { 120F, 120F, 120F, 0F, 0F });
                    ProtocolTests.Call(dlg, "SetIMag", new float[] { 10F, 10F, 10F, 0F, 0F });
                }
            }
        }

        [Fact]
        public void EachTrendChartPlotsEveryPollAndAGapWhenSamplingStops()
        {
            ConnectSampling();
            Form volts = MainForm.m_RMSVoltsChart, power = MainForm.m_PowerChart;
            // Only the volts chart is shown, but the wait also covers the current, frequency and
            // power series, so every chart is shown to take points from each poll.
            ShowChart("tspRMSVoltsChart", volts);
            WaitUntil(() => Ui(() => Series(MainForm.m_RMSCurrentChart)[0].Length > 2
                && Series(MainForm.m_ACFreqChart)[0].Length > 2 && Series(power, "m_KVADataSeries")[0].Length > 2));
            Ui(() =>
            {
                // 207.8 is 120 x sqrt(3), the line-to-line value of balanced 120 V phases; with
                // all phases equal, the imbalance is 0.
                Assert.Equal(207.8F, Last(Series(volts)[0]), 1);        // L1->L2
                Assert.Equal(120F, Last(Series(volts)[3]), 1);          // L1->G
                Assert.Equal(0F, Last(Series(volts)[10]), 1);           // phase imbalance %
                Assert.Equal(10F, Last(Series(MainForm.m_RMSCurrentChart)[0]), 1);
                Assert.Equal(60F, Last(Series(MainForm.m_ACFreqChart)[2]), 2);
                Assert.Equal(1.2F, Last(Series(power, "m_KVADataSeries")[0]), 2);
                Assert.Equal(3.6F, Last(Series(power, "m_KVADataSeries")[3]), 2);
            });

            // shown is the chart's live SeriesList, so it is read again after each change.
            SeriesList shown = Chart(volts).ChartGroups[0].ChartData.SeriesList;
            // radioButton4 selects one channel, which leaves only L1->G in the plot.
            Ui(() => Click(volts, "radioButton4"));
            Assert.Equal(new[] { "L1->G" }, Ui(() => shown.Select(s => s.Label).ToArray()));
            // With multi-channel on, each channel checkbox adds its series, and the labels come
            // out as L1->L2 then L1->G.
            Ui(() => ((CheckBox)Field(volts, "chkMultiChan")).Checked = true);
            Ui(() => ((CheckBox)Field(volts, "chkChan1")).Checked = true);
            Ui(() => ((CheckBox)Field(volts, "chkChan4")).Checked = true);
            Assert.Equal(new[] { "L1->L2", "L1->G" }, Ui(() => shown.Select(s => s.Label).ToArray()));
            Ui(() => ((CheckBox)Field(volts, "chkMultiChan")).Checked = false);

            // With Tot KW checked, switching the source to Single leaves Tot KW as the only
            // plotted series.
            Ui(() => ((CheckBox)Field(power, "chkTotKW")).Checked = true);
            Ui(() => Combo("cmbSource").Text = "Single");
            Assert.Equal(new[] { "Tot KW" }, Ui(() => Chart(power).ChartGroups[0].ChartData.SeriesList.Select(s => s.Label).ToArray()));
            Ui(() => Combo("cmbSource").Text = "Wye");

            // Stopping adds one gap point, however many polls follow.
            Press("tspStartStop");
            ChartDataSeries freq = Series(MainForm.m_ACFreqChart)[0];
            // The wait ends when the frequency series' last point is the gap value float.MaxValue.
            WaitUntil(() => Ui(() => Last(freq)) == float.MaxValue);
            int n = Ui(() => freq.Length);
            // After 1.6 s more of polls the length is unchanged and the point before the gap is a
            // real value, so exactly one gap point was added.
            Thread.Sleep(1600);
            Assert.Equal(n, Ui(() => freq.Length));
            Assert.NotEqual(float.MaxValue, Ui(() => (float)freq.Y[n - 2]));
        }

        [Fact]
        public void ValuesOlderThanTheWindowAreTrimmedAndAFailedPollLeavesAGap()
        {
            // Disconnected after a sampling connect: the charts still take points, and only these.
            ConnectSampling();
            Disconnect();
            ACFreqChart chart = MainForm.m_ACFreqChart;
            ChartDataSeries s = Series(chart)[0];
            DateTime limit = MainForm.m_DateTimeLimit;
            try
            {
                // Points are 20 ms apart so their timestamps differ and the limit can land exactly
                // on the second one.
                for (int i = 0; i < 3; i++)
                {
                    Thread.Sleep(20);
                    Ui(() => chart.AddChartData(new float[] { 60F, 60F, 60F }));
                }
                DateTime second = Ui(() => (DateTime)s.X[1]);
                // With the limit at the second point's time, the next add trims the first point: 3
                // points plus 1 new, minus 1 trimmed, leaves 3, with the second point now first.
                MainForm.m_DateTimeLimit = second;
                Ui(() => chart.AddChartData(new float[] { 60F, 60F, 60F }));
                Assert.Equal(3, Ui(() => s.Length));
                Assert.Equal(second, Ui(() => (DateTime)s.X[0]));

                // With GetDispVals forced to fail, the 50 values are not plotted. Every series
                // ends in the gap value, and the Lo/Hi heading still reflects only the 60 values.
                MeterForm.m_GetDispValsFail = true;
                Ui(() => chart.AddChartData(new float[] { 50F, 50F, 50F }));
                Assert.All(Series(chart), c => Assert.Equal(float.MaxValue, Ui(() => Last(c))));
                Assert.Equal("Lo/Hi: 60.0/60.0", Ui(() => ((Label)Field(chart, "labHeading1")).Text));
            }
            finally
            {
                // Both statics are restored so later tests poll and trim normally.
                MeterForm.m_GetDispValsFail = false;
                MainForm.m_DateTimeLimit = limit;
            }
        }

        [Fact]
        public void ZoomByDragButtonsDatesAndAllCharts()
        {
            ConnectSampling();
            ACFreqChart chart = MainForm.m_ACFreqChart;
            C1Chart c = Chart(chart);
            Rectangle p = ShowChart("tspACFreq", chart);
            // a is the start of the previous hour and b two hours later. At 14:25, for example, a
            // is 13:00 and b is 15:00.
            DateTime a = DateTime.Today.AddHours(DateTime.Now.Hour - 1), b = a.AddHours(2);
            Func<DateTime> start = () => (DateTime)Field(chart, "m_ZoomStart"), end = () => (DateTime)Field(chart, "m_ZoomEnd");

            Ui(() => chart.ZoomAdd(a, b));
            // ZoomAdd sets the X axis to the OADate of both ends, compared here to 6 decimals.
            Assert.Equal(a.ToOADate(), Ui(() => c.ChartArea.AxisX.Min), 6);
            Assert.Equal(b.ToOADate(), Ui(() => c.ChartArea.AxisX.Max), 6);

            // A left drag over the middle half of the plot zooms to the middle hour.
            int y = p.Y + p.Height / 2;
            Ui(() =>
            {
                // A drag from a quarter to three quarters of the plot width covers the middle half
                // of the two-hour span, 13:30 to 14:30 in the example. The checks allow a minute
                // either way for pixel rounding.
                Mouse(c, "OnMouseDown", MouseButtons.Left, new Point(p.X + p.Width / 4, y));
                Mouse(c, "OnMouseMove", MouseButtons.Left, new Point(p.X + 3 * p.Width / 4, y));
                Mouse(c, "OnMouseUp", MouseButtons.Left, new Point(p.X + 3 * p.Width / 4, y));
            });
            Assert.InRange((start() - a.AddMinutes(30)).TotalSeconds, -60, 60);
            Assert.InRange((end() - a.AddMinutes(90)).TotalSeconds, -60, 60);
            DateTime dragged = start();

            // Back returns to the ZoomAdd range and Forward to the drag; Forward is then disabled
            // at the end of the history.
            Ui(() => Click(chart, "butZoomBack"));
            Assert.Equal(a, start());
            Ui(() => Click(chart, "butZoomForward"));
            Assert.Equal(dragged, start());
            Assert.False(Ui(() => ((Button)Field(chart, "butZoomForward")).Enabled));
            // Reset sets the start to MinValue and leaves one entry in ZoomList.
            Ui(() => Click(chart, "butResetZoom"));
            Assert.Equal(DateTime.MinValue, start());
            Assert.Equal(1, ((IList)Field(chart, "ZoomList")).Count);

            // Set Zoom with the end picker still blank leaves the end open; a click on it gives it a value.
            Ui(() =>
            {
                ((DateTimePicker)Field(chart, "dtZoomStart")).Value = a;
                ((DateTimePicker)Field(chart, "dtZoomEnd")).Value = b;
                Click(chart, "butSetZoom");
            });
            // The end stays DateTime.MaxValue, meaning open, because the picker's value was set in
            // code and not through the control.
            Assert.Equal(DateTime.MaxValue, end());
            Ui(() =>
            {
                DateTimePicker picker = (DateTimePicker)Field(chart, "dtZoomEnd");
                // A mouse down on the end picker counts as entering it, so the next Set Zoom takes
                // its value.
                Mouse(picker, "OnMouseDown", MouseButtons.Left, Point.Empty);
                picker.Value = b;
                Click(chart, "butSetZoom");
            });
            Assert.Equal(b, end());
            // Set All copies this chart's zoom range to the other charts; the power and volts
            // charts are checked.
            Ui(() => Click(chart, "butSetAll"));
            Assert.Equal(a, (DateTime)Field(MainForm.m_PowerChart, "m_ZoomStart"));
            Assert.Equal(b, (DateTime)Field(MainForm.m_RMSVoltsChart, "m_ZoomEnd"));
        }

        [Fact]
        public void AnAxisRightClickOffersTheSavedRangesAndAuto()
        {
            ConnectSampling();
            ACFreqChart chart = MainForm.m_ACFreqChart;
            C1Chart c = Chart(chart);
            Rectangle p = ShowChart("tspACFreq", chart);
            // The chart's saved range list is replaced with the single entry 55/65 and put back in
            // finally.
            YAxisRangeMenu.RangeList ranges = (YAxisRangeMenu.RangeList)Field(chart, "m_RangeList");
            List<string> saved = ranges.list;
            ranges.list = new List<string> { "55/65" };
            ContextMenuStrip menu = (ContextMenuStrip)Field(chart, "contextMenuStrip1");
            try
            {
                // A point 10 pixels left of the plot, halfway up, lies on the Y axis.
                Point axis = new Point(p.X - 10, p.Y + p.Height / 2);
                for (int i = 0; i < 2; i++)     // the menu is built anew on each click
                {
                    // Each pass raises the mouse down that builds the menu, then shows and closes
                    // it; two passes check that the items are not doubled.
                    Ui(() => Mouse(c, "OnMouseDown", MouseButtons.Right, axis));
                    Ui(() => menu.Show(c, axis));
                    Ui(() => menu.Close());
                }
                // Combo and text box items map to an empty string so only captions are compared;
                // index 3 is the ranges combo.
                Assert.Equal(new[] { "Auto", "", "Ranges:", "", "Edit Ranges...", "", "Min:", "", "Max:", "" },
                    Ui(() => menu.Items.Cast<ToolStripItem>().Select(t => t is ToolStripComboBox || t is ToolStripTextBox ? "" : t.Text).ToArray()));
                // Picking 55/65 sets the axis limits to those values. Auto then rescales to the 60
                // Hz data, so Max lands between 60 and 60.1.
                Ui(() => ((ToolStripComboBox)menu.Items[3]).SelectedIndex = 0);
                Assert.Equal(55, Ui(() => c.ChartArea.AxisY.Min), 3);
                Assert.Equal(65, Ui(() => c.ChartArea.AxisY.Max), 3);
                Ui(() => menu.Items[0].PerformClick());
                Assert.InRange(Ui(() => c.ChartArea.AxisY.Max), 60, 60.1);
            }
            finally
            {
                ranges.list = saved;
            }
        }

        [Fact]
        public void RangeListDialogEditsTheListAndTheRegistryKeepsIt()
        {
            // Trace of the steps: Add gives [1/2, -5%/5%], then Add gives [.., 3/4]. Move Up gives
            // [1/2, 3/4, -5%/5%], Edit makes row 0 1/9, and Remove drops 3/4. Save then writes
            // [1/9, -5%/5%].
            List<string> list = new List<string> { "1/2" };
            using (RangeListDialog dlg = new RangeListDialog())
            {
                TextBox min = (TextBox)Field(dlg, "edMinVal"), max = (TextBox)Field(dlg, "edMaxVal");
                ListBox box = (ListBox)Field(dlg, "listRangeList");
                // Handlers are called directly with a null sender and empty arguments.
                Action<string> press = name => ProtocolTests.Call(dlg, name, null, EventArgs.Empty);
                dlg.SetRangeList(list);
                dlg.SetInitialMinMax("-5%", "5%");
                press("butAdd_Click");
                min.Text = "3";
                max.Text = "4";
                press("butAdd_Click");
                box.SelectedIndex = 2;
                press("butMoveUp_Click");
                box.SelectedIndex = 0;
                Assert.Equal("1", min.Text);
                max.Text = "9";
                press("butEdit_Click");
                box.SelectedIndex = 1;
                press("butRemove_Click");
                // Until Save, the caller's list is untouched.
                Assert.Equal(new[] { "1/2" }, list);
                press("butSave_Click");
            }
            Assert.Equal(new[] { "1/9", "-5%/5%" }, list);

            // Save and Get go through the registry under ProgKey\RangeTest\TestRangeList. The
            // second save has one entry; Get then returns only 7/8 and Range000 holds it, so no
            // old entries remain.
            YAxisRangeMenu.RangeList rl = new YAxisRangeMenu.RangeList { regid = "TestRangeList", list = list };
            YAxisRangeMenu.RangeList back = new YAxisRangeMenu.RangeList { regid = "TestRangeList" };
            try
            {
                YAxisRangeMenu.SaveRangeList("RangeTest", rl);
                YAxisRangeMenu.GetRangeList("RangeTest", ref back);
                Assert.Equal(list, back.list);
                rl.list = new List<string> { "7/8" };
                YAxisRangeMenu.SaveRangeList("RangeTest", rl);
                YAxisRangeMenu.GetRangeList("RangeTest", ref back);
                Assert.Equal(new[] { "7/8" }, back.list);
                Assert.Equal("7/8", Registry.GetValue(MainForm.ProgKey + "\\RangeTest\\TestRangeList", "Range000", null));
            }
            finally
            {
                // With false, DeleteSubKeyTree does not throw when the key is already gone.
                Registry.CurrentUser.DeleteSubKeyTree("Software\\PrileVo.\\LiveView\\RangeTest", false);
            }
        }

        [Fact]
        public void AnAnnotationIsAddedAndDeletedThroughTheAnnotationFile()
        {
            ConnectSampling();
            ACFreqChart chart = MainForm.m_ACFreqChart;
            C1Chart c = Chart(chart);
            Rectangle p = ShowChart("tspACFreq", chart);
            ContextMenuStrip menu = (ContextMenuStrip)Field(chart, "contextMenuStrip1");
            TextBox edit = (TextBox)Field(chart, "AnnotEdit");
            SiteAnalyzer.Annotations annot = (SiteAnalyzer.Annotations)Field(chart, "m_c1Chart1Annot");
            // file is the annotation file's private list; each check matches on afid to tie the
            // chart item to its filed record.
            IList file = (IList)Field(MainForm.m_AnnotFile, "m_List");
            Func<string[]> items = () => Ui(() => menu.Items.Cast<ToolStripItem>().Select(t => t.Text).ToArray());

            // A right mouse down inside the plot, away from any annotation, builds the chart's own
            // menu.
            Ui(() => Mouse(c, "OnMouseDown", MouseButtons.Right, new Point(p.X + p.Width / 3, p.Y + p.Height / 3)));
            Assert.Equal(new[] { "Drop Tooltip", "New Annotation", "Horiz Ruler", "Vert Ruler" }, items());
            Ui(() => menu.Items[1].PerformClick());
            Assert.True(Ui(() => edit.Visible));
            // Typing, then moving on to the chart, leaves the edit box and files the text.
            Ui(() =>
            {
                edit.Text = "Breaker opened";
                // Moving focus to the chart ends the edit and files the text as one annotation.
                c.Focus();
            });
            SiteAnalyzer.Annotations.AnnotationItem item = Assert.Single(annot.m_AnnotList);
            Assert.Equal("Breaker opened", item.str);
            Assert.Contains(file.Cast<SiteAnalyzer.AnnotationFile.AnnotationFileItem>(), f => f.afid == item.afid && f.str == item.str);

            // The label's box is known once it has been painted; a left drag moves it.
            Func<Point> label = () => Ui(() => { c.Refresh(); return new Point(item.x + item.size.Width / 2, item.y + item.size.Height / 2); });
            // label() repaints first so item.x, item.y and the size are current, then gives the
            // label's center.
            Point at = label();
            double datx = item.datx;
            Ui(() =>
            {
                Mouse(c, "OnMouseDown", MouseButtons.Left, at);
                Mouse(c, "OnMouseMove", MouseButtons.Left, at + new Size(40, 30));
                Mouse(c, "OnMouseUp", MouseButtons.Left, at + new Size(40, 30));
            });
            // A drag 40 pixels to the right moves datx later, and the filed record takes the new
            // datx.
            Assert.True(item.datx > datx);
            Assert.Contains(file.Cast<SiteAnalyzer.AnnotationFile.AnnotationFileItem>(), f => f.afid == item.afid && f.datx == item.datx);
            // A right click on the label gives the annotation's own menu instead.
            Ui(() => Mouse(c, "OnMouseDown", MouseButtons.Right, label()));
            Assert.Equal(new[] { "Delete", "Edit", "", "Bring To Front", "Send To Back" }, items());
            // Delete is clicked through BeginInvoke because it opens a modal Yes/No box that would
            // block a Ui call; Answer presses Yes from the test thread.
            m_App.Form.BeginInvoke((Action)(() => menu.Items[0].PerformClick()));
            Answer("Yes");
            WaitUntil(() => Ui(() => annot.m_AnnotList.Count) == 0);
            Assert.DoesNotContain(file.Cast<SiteAnalyzer.AnnotationFile.AnnotationFileItem>(), f => f.afid == item.afid);
        }

        [Fact]
        public void CaptureModeChosenOnOneViewGoesToAllAndACaptureReachesTheClipboard()
        {
            // Connects without setting sampling, since only the capture mode and the clipboard are
            // checked here.
            Connect();
            Press("tspRMSCurrent");
            Form[] views = { MainForm.m_PhasorForm, MainForm.m_SnapshotForm, MainForm.m_MeterForm, MainForm.m_RMSVoltsChart,
                MainForm.m_RMSCurrentChart, MainForm.m_PeriphsChart, MainForm.m_ACFreqChart, MainForm.m_PowerChart };
            PictureButton button = (PictureButton)Field(MainForm.m_RMSCurrentChart, "butCapture");
            // modes reads the capture setting of every listed view.
            Func<PictureButton.SaveType[]> modes = () => views.Select(v => ((PictureButton)Field(v, "butCapture")).SavingType).ToArray();
            // Picking a mode in one view's menu is expected to set the same mode on all eight
            // views.
            Ui(() => ((ToolStripItem)Field(button, "tsmiSaveToFile")).PerformClick());
            Assert.All(modes(), m => Assert.Equal(PictureButton.SaveType.SaveToFile, m));
            Ui(() => ((ToolStripItem)Field(button, "tsmiSaveToClipboard")).PerformClick());
            Assert.All(modes(), m => Assert.Equal(PictureButton.SaveType.SaveToClipBoard, m));

            // The clipboard is cleared first, so ContainsImage shows that this capture put the
            // image there.
            Ui(() => Clipboard.Clear());
            Ui(() => ((ToolStripSplitButton)Field(button, "tssb1")).PerformButtonClick());
            Assert.True(Ui(() => Clipboard.ContainsImage()));
        }
    }
}
