/*
 * Checks how the program polls and shows the peripheral probes the monitor server is configured
 * with. It looks at the Meter form's value list and grid, the Peripherals chart's views, axes,
 * annotations and context menu, the Channels and Regions dialogs, and the temperature mode. Each
 * PeriphTests test configures probes as a comma list of serials, each with an optional colon and
 * number, then waits in ConnectWithProbes until every probe has a reading. Its Dispose disconnects
 * and empties the probe list again. Tests that start sampling stop it in finally. ColorRegionTests
 * uses ColorRegionListManager directly, carrying regions through the registry and an export file.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The peripherals: the Meter's poll of the probes the monitor has configured, the
    /// Peripherals chart and its Channels dialog, colour regions and the temperature mode.
    /// </summary>
    [Collection("App")]
    public class PeriphTests : AppTests, IDisposable
    {
        public PeriphTests(AppFixture app) : base(app)
        {
        }

        /// <summary>
        /// xUnit calls this after each test of the class; configuring an empty probe string keeps
        /// one test's probes out of the next.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            m_App.Monitor.ConfigurePeriphs("");
        }

        /// <summary>
        /// Configures the probes on the monitor, connects and waits until the Meter's poll has a
        /// reading of each; returns the Meter's values by serial.
        /// </summary>
        Dictionary<string, MeterForm.PERIPH_VALS> ConnectWithProbes(string probes)
        {
            m_App.Monitor.ConfigurePeriphs(probes);
            Connect();
            Dictionary<string, MeterForm.PERIPH_VALS> vals = null;
            // The poll that learns a probe's type reads it without comms; the next one has them.
            WaitUntil(() => (vals = MeterVals()).Count > 0 && vals.Values.All(v => v.ptype != PeriphType.NONE && v.vals[0] != 0 && v.commsactive));
            return vals;
        }

        Dictionary<string, MeterForm.PERIPH_VALS> MeterVals()
        {
            // The Meter form's private list is read by reflection and locked while it is copied,
            // so a poll cannot change it mid-copy; ToDictionary throws if two entries share a
            // pidstr.
            List<MeterForm.PERIPH_VALS> list = (List<MeterForm.PERIPH_VALS>)Field(MainForm.m_MeterForm, "m_PeriphVals");
            lock (list)
                return list.ToDictionary(v => v.pidstr);
        }

        [Fact]
        public void TheMetersPollReadsEachConfiguredProbe()
        {
            // Seven probes are configured, but 50012 expands into ten entries keyed 50012-01 to
            // 50012-10, as the check on the last line shows.
            Dictionary<string, MeterForm.PERIPH_VALS> v = ConnectWithProbes("1002,2003:3,2004:4,3015:5,3007:7,3009:9,50012");
            Assert.All(v.Values, p => Assert.True(p.commsactive, p.pidstr));
            // 1002 was configured without a type: the poll learned it from the monitor.
            Assert.Equal(PeriphType.TEMPHUM, v["1002"].ptype);
            Assert.InRange(v["1002"].vals[0], 70F, 75F);    // Fahrenheit, the monitor's default
            Assert.InRange(v["1002"].vals[1], 34F, 46F);
            Assert.InRange(v["2003"].vals[0], 19F, 51F);
            Assert.InRange(v["2004"].vals[0], 29.7F, 30.1F);
            Assert.InRange(v["3015"].vals[0], 47F, 49F);
            Assert.True(v["3015"].battery);
            Assert.InRange(v["3015"].batlevel, 0F, 10F);    // a low battery, drawn red
            Assert.InRange(v["3007"].vals[0], 20F, 30F);
            // The DCW probe gives seven values. Index 2 is |vals[1] / vals[0]| as a percentage:
            // for example 0.5 over 50 gives 1.0.
            float[] dcw = v["3009"].vals;
            Assert.Equal(7, dcw.Length);
            Assert.Equal(Math.Abs(dcw[1] / dcw[0]) * 100, dcw[2], 3);
            // kW: the probe's mean of volts times amps, its ripples in phase.
            Assert.Equal((dcw[0] * dcw[3] + dcw[1] * dcw[4]) / 1000, dcw[6], 3);
            // Range(1, 10) with the D2 format builds the keys 50012-01 through 50012-10.
            Assert.All(Enumerable.Range(1, 10), j => Assert.InRange(v["50012-" + j.ToString("D2")].vals[0], 12F, 13F));

            // The DC tab lists the DC probes, with the DCW's seven columns.
            C1FlexGrid grid = (C1FlexGrid)Field(MainForm.m_MeterForm, "gridPeripherals");
            Assert.Equal("DC", Ui(() => ((ComboBox)Field(MainForm.m_MeterForm, "cmbMeterPeriphType")).Text));
            // A kWatt caption in column 11 shows the grid has taken on the DCW probe's extra
            // columns.
            Assert.Equal("kWatt", Ui(() => grid.Cols[11].Caption));
            // Rows.Count includes the header row, so this counts 13 probe rows on the DC tab.
            Assert.Equal(13, Ui(() => grid.Rows.Count - 1));
        }

        [Fact]
        public void AProbeTheMonitorDoesNotKnowShowsAsNotFound()
        {
            ConnectWithProbes("1012:2");
            // The monitor's list changes behind the program's back: it still polls 1012.
            m_App.Monitor.ConfigurePeriphs("1013:2");
            // The new list only takes effect after the next poll, so the test waits for 1012's
            // comms to drop before reading its value.
            WaitUntil(() => !MeterVals()["1012"].commsactive);
            Assert.Equal(float.MaxValue, MeterVals()["1012"].vals[0]);

            // The PID cell's tooltip tells of it.
            C1FlexGrid grid = (C1FlexGrid)Field(MainForm.m_MeterForm, "gridPeripherals");
            // The grid's private MouseDown handler is called by reflection so the tooltip can be
            // raised without a real mouse.
            MethodInfo down = typeof(MeterForm).GetMethod("gridPeripherals_MouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            string tip = Ui(() =>
            {
                // X 30 falls in the first (PID) column. Y is 2 plus one and a half header heights,
                // the middle of the first data row; for example, 20 px rows give y = 32.
                Point cell = new Point(30, 2 + grid.Rows[0].HeightDisplay * 3 / 2);
                down.Invoke(MainForm.m_MeterForm, new object[] { grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X, cell.Y, 0) });
                return ((ToolTip)Field(MainForm.m_MeterForm, "toolTip1")).GetToolTip(grid);
            });
            // The tip joins the serial, the type label and the comms state with CRLF.
            Assert.Equal("1012\r\nT/H\r\nComms: Fail", tip);
        }

        [Fact]
        public void TheChartKeepsSeriesPerProbeForEachView()
        {
            ConnectWithProbes("1002:2,3015:5,3009:9");
            PeriphsChart chart = MainForm.m_PeriphsChart;
            C1Chart c1 = (C1Chart)Field(chart, "c1Chart1");
            ComboBox content = (ComboBox)Field(chart, "cmbContent");
            // Sampling is started here and stopped in finally, so a failed assertion does not
            // leave the monitor sampling for the next test.
            Press("tspStartStop");
            try
            {
                // Waits until the content list offers all four views and the first chart group has
                // series.
                WaitUntil(() => Ui(() => content.Items.Count == 4 && c1.ChartGroups[0].ChartData.SeriesList.Count > 0));
                // labels(g) reads the series labels of chart group g. The DCV case shows group 0
                // on the main Y axis and group 1 on Y2.
                Func<int, string[]> labels = g => Ui(() => Enumerable.Range(0, c1.ChartGroups[g].ChartData.SeriesList.Count)
                    .Select(i => c1.ChartGroups[g].ChartData.SeriesList[i].Label).ToArray());
                Assert.Equal(new[] { "T/H", "DCV", "DC Watts", "DCI" }, Ui(() => content.Items.Cast<string>().ToArray()));
                Assert.Equal(new[] { "1002 - Temp", "1002 - %Hum" }, labels(0));

                // DC volts: the DCV probe and the DCW's volts, its ripple on the Y2 axis.
                Ui(() => content.Text = "DCV");
                Assert.Equal(new[] { "3015", "3009 - VDC", "3009 - VAC" }, labels(0));
                Assert.Equal(new[] { "3009 - VRip" }, labels(1));
                Assert.Equal("% Ripple", Ui(() => c1.ChartArea.AxisY2.Text));
                Ui(() => content.Text = "DC Watts");
                Assert.Equal(new[] { "3009 - kWatt" }, labels(0));

                // The legend choice is per view: after it is hidden on DC Watts, switching to T/H
                // finds the box ticked and the legend visible again.
                CheckBox legend = (CheckBox)Field(chart, "chkLegend");
                Ui(() => legend.Checked = false);
                Assert.False(Ui(() => c1.Legend.Visible));
                Ui(() => content.Text = "T/H");
                Assert.True(Ui(() => legend.Checked && c1.Legend.Visible));
            }
            finally
            {
                Press("tspStartStop");
            }
        }

        [Fact]
        public void ChannelsClearsAllAndWritesAChangedNoteToTheMonitor()
        {
            // Sampling from the connect on: a start seen later by the poll re-reads the
            // peripheral config on its thread while OK writes the notes from it.
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            ConnectWithProbes("3007:7");
            PeriphsChart chart = MainForm.m_PeriphsChart;
            Press("tspPeripherals");
            Form dlg = null;
            try
            {
                // With 3007 as the only probe, the content box settles on DCI; the test waits for
                // that before opening the dialog.
                WaitUntil(() => Ui(() => ((ComboBox)Field(chart, "cmbContent")).Text) == "DCI");
                // The click goes through BeginInvoke because it opens a modal dialog, which would
                // block a direct call. The IAsyncResult later tells when the click handler has
                // returned.
                IAsyncResult channels = m_App.Form.BeginInvoke((Action)(() => ((Button)Field(chart, "butChannels")).PerformClick()));
                dlg = WaitForForm(f => f is PeriphChansDialog);
                C1FlexGrid grid = (C1FlexGrid)Field(dlg, "gridPeriphs");
                Assert.Equal(new[] { "Serial #", "Note", "Mult", "IDC" }, Ui(() => Enumerable.Range(0, grid.Cols.Count).Select(c => grid.Cols[c].Caption).ToArray()));
                // Clear All on DC current without a DCW probe unticks the IDC column.
                Ui(() => ((Button)Field(dlg, "butClearAll")).PerformClick());
                // grid[1, 3] is the IDC tick of the first data row.
                Assert.False(Ui(() => (bool)grid[1, 3]));
                Ui(() => grid[1, 1] = "Battery room");
                // A poll landing between OK and the dialog's return would put the old note back.
                WaitForPollToLand();
                Ui(() => ((Button)Field(dlg, "butOK")).PerformClick());
                // The dialog hides at once; the click ends once OK has written the notes.
                Assert.True(channels.AsyncWaitHandle.WaitOne(15000));
                // With every channel unticked, the chart has no series left to draw.
                Assert.Equal(0, Ui(() => ((C1Chart)Field(chart, "c1Chart1")).ChartGroups[0].ChartData.SeriesList.Count));

                // OK wrote the note through MainMenu.WritePeriphNotes.
                List<PeriphConfig> notes = new List<PeriphConfig> { new PeriphConfig { pid = 3007 } };
                int stat = -1;
                using (Client c = new Client(m_App.Port))
                    c.Cmds.GetPeriphNotes(c.G3, ref notes, ref stat, true);
                Assert.Equal(new[] { "Battery room" }, notes[0].notes);
            }
            finally
            {
                // dlg is still null if the wait for the dialog failed, hence the null-conditional
                // close.
                Ui(() => dlg?.Close());
                Press("tspStartStop");
            }
        }

        /// <summary>
        /// Shows the Peripherals chart on the given view once it plots; returns the plot rectangle.
        /// </summary>
        Rectangle ShowView(string view)
        {
            PeriphsChart chart = MainForm.m_PeriphsChart;
            C1Chart c1 = (C1Chart)Field(chart, "c1Chart1");
            ComboBox content = (ComboBox)Field(chart, "cmbContent");
            // Waits until the view is offered before choosing it.
            WaitUntil(() => Ui(() => content.Items.Contains(view)));
            Ui(() => content.Text = view);
            // Requires more than two points in the first series and a plot over 100 px wide, so
            // the rectangle returned belongs to a laid-out chart with data.
            WaitUntil(() => Ui(() => c1.ChartGroups[0].ChartData.SeriesList.Count > 0
                && c1.ChartGroups[0].ChartData.SeriesList[0].Length > 2 && c1.ChartArea.PlotArea.Size.Width > 100));
            return Ui(() => new Rectangle(c1.ChartArea.PlotArea.Location, c1.ChartArea.PlotArea.Size));
        }

        /// <summary>Right-clicks the chart at p and returns the context menu's item texts.</summary>
        string[] RightClick(Point p)
        {
            PeriphsChart chart = MainForm.m_PeriphsChart;
            ContextMenuStrip menu = (ContextMenuStrip)Field(chart, "contextMenuStrip1");
            // MeterChartsTests.Mouse raises the chart's protected OnMouseDown with the right
            // button at p, which builds the context menu for that spot.
            Ui(() => MeterChartsTests.Mouse((C1Chart)Field(chart, "c1Chart1"), "OnMouseDown", MouseButtons.Right, p));
            return Ui(() => menu.Items.Cast<ToolStripItem>().Select(t => t.Text).ToArray());
        }

        ToolStripItem MenuItem(int i)
        {
            // Indexes the menu as the last RightClick left it; which item sits at an index depends
            // on where that click landed.
            return Ui(() => ((ContextMenuStrip)Field(MainForm.m_PeriphsChart, "contextMenuStrip1")).Items[i]);
        }

        [Fact]
        public void TheRippleAxisTakesARangeOfItsOwnThatTheViewKeeps()
        {
            ConnectWithProbes("1002:2,3009:9");
            PeriphsChart chart = MainForm.m_PeriphsChart;
            C1Chart c1 = (C1Chart)Field(chart, "c1Chart1");
            // The ripple axis's saved ranges are replaced by the single entry "0/3", which the
            // checks show sets Y2 to 0 through 3. The list is put back in finally.
            YAxisRangeMenu.RangeList ripple = (YAxisRangeMenu.RangeList)Field(chart, "m_DCVRipRangeList");
            List<string> saved = ripple.list;
            ripple.list = new List<string> { "0/3" };
            Press("tspPeripherals");
            Press("tspStartStop");
            try
            {
                Rectangle p = ShowView("DCV");
                // Right of the plot is the ripple axis (Y2): its saved range applies there only.
                RightClick(new Point(p.Right + 10, p.Y + p.Height / 2));
                // Item 3 of the menu raised over Y2 is a range combo; choosing its first entry
                // applies the saved range to Y2 alone.
                Ui(() => ((ToolStripComboBox)MenuItem(3)).SelectedIndex = 0);
                Assert.Equal(3, Ui(() => c1.ChartArea.AxisY2.Max), 3);
                Assert.Equal(0, Ui(() => c1.ChartArea.AxisY2.Min), 3);
                // The main Y axis keeps a range of its own set by the DCV data.
                Assert.InRange(Ui(() => c1.ChartArea.AxisY.Max), 48, 60);

                // Switching away and back checks that the DCV view keeps the Y2 range it was
                // given.
                ShowView("T/H");
                ShowView("DCV");
                Assert.Equal(3, Ui(() => c1.ChartArea.AxisY2.Max), 3);
                RightClick(new Point(p.Right + 10, p.Y + p.Height / 2));
                // Item 0 of the same Y2 menu drops the fixed range, so Y2 follows the ripple data
                // again.
                Ui(() => MenuItem(0).PerformClick());
                Assert.InRange(Ui(() => c1.ChartArea.AxisY2.Max), 0.6, 2);  // ripple of 0.6 to 1.5 %
            }
            finally
            {
                ripple.list = saved;
                Press("tspStartStop");
            }
        }

        [Fact]
        public void EachViewKeepsItsAnnotationsAndTheDCViewsShareHorizontalRulers()
        {
            ConnectWithProbes("1002:2,3009:9");
            PeriphsChart chart = MainForm.m_PeriphsChart;
            // annots reads a view's annotation list from the field named m_c1ChartAnnot plus the
            // view's suffix: DCV, DCI, TH or DCW.
            Func<string, List<SiteAnalyzer.Annotations.AnnotationItem>> annots = view =>
                ((SiteAnalyzer.Annotations)Field(chart, "m_c1ChartAnnot" + view)).m_AnnotList;
            Press("tspPeripherals");
            Press("tspStartStop");
            try
            {
                Rectangle p = ShowView("DCV");
                Point at = new Point(p.X + p.Width / 3, p.Y + p.Height / 3);
                // A third of the way across and down the plot, with no ruler in progress, the menu
                // offers five items.
                Assert.Equal(new[] { "Drop Tooltip", "New Annotation", "Horiz Ruler", "Vert Ruler", "Regions" }, RightClick(at));
                // Item 2 (Horiz Ruler) starts a ruler; the next right-click, a third further
                // right, offers End Ruler as item 0 to finish it.
                Ui(() => MenuItem(2).PerformClick());
                Assert.Equal(new[] { "End Ruler", "Regions" }, RightClick(at + new Size(p.Width / 3, 0)));
                Ui(() => MenuItem(0).PerformClick());
                SiteAnalyzer.Annotations.AnnotationItem ruler = Assert.Single(annots("DCV"));

                ShowView("DCI");
                // Assert.Same shows that DCV, DCI and DC Watts hold the very same ruler object,
                // while T/H keeps its own list.
                Assert.Same(ruler, Assert.Single(annots("DCI")));
                ShowView("T/H");
                Assert.Empty(annots("TH"));
                // DC Watts has no colour regions.
                ShowView("DC Watts");
                Assert.Same(ruler, Assert.Single(annots("DCW")));
                Assert.Equal(new[] { "Drop Tooltip", "New Annotation", "Horiz Ruler", "Vert Ruler" },
                    RightClick(new Point(p.X + p.Width * 5 / 6, p.Y + p.Height * 5 / 6)));
            }
            finally
            {
                Press("tspStartStop");
            }
        }

        [Fact]
        public void RegionsFromThePlotMenuAreAddedDraggedIntoPlaceAndSavedOnOK()
        {
            ConnectWithProbes("1002:2");
            PeriphsChart chart = MainForm.m_PeriphsChart;
            // The chart's live T/H region list is held so its order can be checked after the drag.
            List<ColorRegion> th = (List<ColorRegion>)Field(chart, "m_THRegionList");
            // Each T/H region is saved as a subkey named after it under this key.
            string key = MainForm.ProgKey + "\\Regions\\Peripherals_TempHum\\";
            Press("tspPeripherals");
            Press("tspStartStop");
            Form dlg = null;
            // button reads a named button from whichever dialog open last stored in dlg.
            Func<string, Button> button = name => (Button)Field(dlg, name);
            // open shows T/H and right-clicks the plot centre, where Regions is the last of five
            // items. It then clicks item 4 through BeginInvoke, since the Regions dialog is modal.
            Func<Form> open = () =>
            {
                Rectangle p = ShowView("T/H");
                Assert.Equal("Regions", RightClick(new Point(p.X + p.Width / 2, p.Y + p.Height / 2)).Last());
                m_App.Form.BeginInvoke((Action)(() => MenuItem(4).PerformClick()));
                return dlg = WaitForForm(f => f is RegionsDialog);
            };
            try
            {
                open();
                ListBox list = (ListBox)Field(dlg, "listRegions");
                foreach (string name in new[] { "Warm", "Cool" })
                    Ui(() =>
                    {
                        ((TextBox)Field(dlg, "txtAddRegionName")).Text = name;
                        button("butAdd").PerformClick();
                    });
                // "Cool", added last, is dragged onto the first row.
                Ui(() =>
                {
                    // The drag is simulated by calling the list's private handlers in order: a
                    // mouse-down on the last row, then DragOver and DragDrop at the first row.
                    Rectangle from = list.GetItemRectangle(list.Items.Count - 1), to = list.GetItemRectangle(0);
                    ProtocolTests.Call(dlg, "listRegions_MouseDown", list, new MouseEventArgs(MouseButtons.Left, 1, from.X + 5, from.Y + 2, 0));
                    Point drop = list.PointToScreen(new Point(to.X + 5, to.Y + 2));
                    // DragEventArgs takes screen coordinates, hence PointToScreen; keyState 1 is
                    // the left mouse button held down.
                    DragEventArgs e = new DragEventArgs(new DataObject("Cool"), 1, drop.X, drop.Y, DragDropEffects.Move, DragDropEffects.None);
                    ProtocolTests.Call(dlg, "listRegions_DragOver", list, e);
                    ProtocolTests.Call(dlg, "listRegions_DragDrop", list, e);
                });
                Assert.Equal("Cool", Ui(() => list.Items[0]));
                // The drop reorders the chart's own list as well as the ListBox.
                Assert.Equal(new[] { "Cool", "Warm" }, th.Select(r => r.name).Where(n => n == "Cool" || n == "Warm"));
                Ui(() => button("butOK").PerformClick());
                // After OK the registry holds each region's place: Cool at index 0 and Warm at the
                // last index of the chart's list.
                Assert.Equal(0, Registry.GetValue(key + "Cool", "orderidx", -1));
                Assert.Equal(th.Count - 1, Registry.GetValue(key + "Warm", "orderidx", -1));

                open();
                foreach (string name in new[] { "Warm", "Cool" })
                    Ui(() =>
                    {
                        ((ListBox)Field(dlg, "listRegions")).SelectedItem = name;
                        button("butRemove").PerformClick();
                    });
                Ui(() => button("butOK").PerformClick());
                // Removing both regions and pressing OK deletes their subkeys, so the value reads
                // back as null.
                Assert.Null(Registry.GetValue(key + "Cool", "orderidx", null));
            }
            finally
            {
                Ui(() => dlg?.Close());
                Press("tspStartStop");
                // throwOnMissingSubKey false lets the cleanup run without error even when a failed
                // run never saved the regions.
                foreach (string name in new[] { "Warm", "Cool" })
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\PrileVo.\LiveView\Regions\Peripherals_TempHum\" + name, false);
            }
        }

        [Fact]
        public void CelsiusModeShowsTemperaturesInCelsius()
        {
            ConnectWithProbes("1002:2,1006:6");
            // The current config is read and only tempmode is changed. The checks show that 1
            // gives Celsius, and finally writes 0 back.
            MSG_SYS_CONFIG cfg = MainMenu.GetSysConfig();
            cfg.tempmode = 1;
            Assert.True(MainMenu.WriteSysConfig(cfg));
            try
            {
                // About 72.5 °F and 160 °F in the room and at the hot probe.
                WaitUntil(() => MeterVals()["1002"].vals[0] < 30);
                Assert.InRange(MeterVals()["1002"].vals[0], 21F, 24F);
                Assert.InRange(MeterVals()["1006"].vals[0], 66F, 76F);
                // The displayed string is the converted value to one decimal, not the Fahrenheit
                // reading.
                Assert.Equal(MeterVals()["1002"].vals[0].ToString("0.0"), MeterVals()["1002"].valstr[0]);
            }
            finally
            {
                cfg.tempmode = 0;
                MainMenu.WriteSysConfig(cfg);
            }
        }
    }

    /// <summary>
    /// Colour regions: the registry keeps them between runs, a .RxRegion file carries them to
    /// another chart's list.
    /// </summary>
    public class ColorRegionTests
    {
        /// <summary>
        /// The region comes from the manager for the T/H chart, so it already appears in the
        /// manager's list while its fields are set; the colour is stored as an ARGB int.
        /// </summary>
        static ColorRegion Add(ColorRegionListManager m, string name, float ymin, float ymax, Color c)
        {
            ColorRegion r = m.GetNew(RegionsDialog.ChartID.Peripherals_TempHum);
            r.name = name;
            r.enable = true;
            r.ymin = ymin;
            r.ymax = ymax;
            r.color = c.ToArgb();
            return r;
        }

        /// <summary>
        /// GetList fills the list passed by ref; starting from an empty list returns only the T/H
        /// chart's regions.
        /// </summary>
        static List<ColorRegion> List(ColorRegionListManager m)
        {
            List<ColorRegion> l = new List<ColorRegion>();
            m.GetList(RegionsDialog.ChartID.Peripherals_TempHum, ref l);
            return l;
        }

        [Fact]
        public void RegionsSurviveTheRegistryAndMergeByNameOnImport()
        {
            ColorRegionListManager saved = new ColorRegionListManager(new List<ColorRegion>());
            Add(saved, "Hot", 70, 76, Color.Salmon);
            // Cold is given orderidx 1, and the loaded order, Hot then Cold, follows it.
            Add(saved, "Cold", 40, 50, Color.LightBlue).orderidx = 1;
            saved.SaveToRegistry();
            ColorRegionListManager loaded = new ColorRegionListManager(new List<ColorRegion>());
            loaded.LoadFromRegistry();
            List<ColorRegion> back = List(loaded);
            // Mono's registry gives key names back in lower case.
            Assert.Equal(new[] { "hot", "cold" }, back.Select(r => r.name.ToLowerInvariant()));
            Assert.Equal(new[] { 76F, 50F }, back.Select(r => r.ymax));
            Assert.Equal(Color.LightBlue.ToArgb(), back[1].color);

            // A GUID in the file name keeps one run from reusing another's file.
            string file = Path.Combine(Path.GetTempPath(), "alvelix-regions-" + Guid.NewGuid() + ".RxRegion");
            try
            {
                // Export and Import return 0 when they succeed.
                Assert.Equal(0, saved.Export(file, RegionsDialog.ChartID.Peripherals_TempHum));
                Assert.Contains("<chartid>Peripherals_TempHum</chartid>", File.ReadAllText(file));

                // The other list has its own "Hot": the import updates it and appends "Cold".
                ColorRegionListManager other = new ColorRegionListManager(new List<ColorRegion>());
                // The other list's own Hot is held so that Assert.Same can show the import updated
                // that object in place instead of adding a second Hot.
                ColorRegion hot = Add(other, "Hot", 0, 1, Color.Gray);
                Assert.Equal(0, other.Import(file, RegionsDialog.ChartID.Peripherals_TempHum));
                List<ColorRegion> merged = List(other);
                Assert.Equal(new[] { "Hot", "Cold" }, merged.Select(r => r.name));
                Assert.Same(hot, merged[0]);
                Assert.Equal(76F, hot.ymax);
                Assert.Equal(Color.Salmon.ToArgb(), hot.color);
                // The appended Cold is given a region ID that differs from Hot's.
                Assert.NotEqual(hot.regionid, merged[1].regionid);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
