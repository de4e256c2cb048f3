using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using DCWProbeStandIn;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The DCW Snapshot view and the Meter's DCW fixture row, against the monitor stand-in and the
    /// DCW probe stand-ins on loopback. Each test has probes of its own (by pid).
    /// </summary>
    [Collection("App")]
    public class DCWSnapshotTests : AppTests, IDisposable
    {
        /// <summary>
        /// The single static instance that the main window keeps, so zoom, selection and list state
        /// carry from one test to the next unless a test resets them.
        /// </summary>
        readonly DCWSnapshotForm m_View = MainForm.m_DCWSnapshotForm;

        public DCWSnapshotTests(AppFixture app) : base(app) { }

        /// <summary>
        /// xUnit disposes each test's instance after it runs. Disconnecting comes first, through
        /// the base helper that waits for the Meter's poll to land, and then an empty Configure
        /// turns wireless off and removes every peripheral.
        /// </summary>
        public void Dispose()
        {
            Disconnect();
            Configure();
        }

        /// <summary>
        /// Wireless peripherals on, with these DCW probes; none turns them off.
        /// </summary>
        void Configure(params uint[] pids)
        {
            using (Client c = new Client(m_App.Port))
            {
                // The config round-trips as raw bytes: read, decoded into MSG_SYS_CONFIG, one
                // field changed, then encoded and written back, so every other setting keeps its
                // value.
                byte[] b;
                c.Cmds.ReadSysConfig(c.G3, out b);
                MSG_SYS_CONFIG cfg = new EPAMsg(0, b).GetObject<MSG_SYS_CONFIG>();
                cfg.enablewireless = pids.Length > 0 ? 1 : 0;
                int stat = -1;
                c.Cmds.WriteSysConfig(c.G3, new EPAMsg(0, cfg).GetData(), ref stat);
                Assert.Equal(0, stat);
                // With no pids the list is empty, which clears the monitor's peripherals; this
                // call's stat is not checked.
                c.Cmds.SetPeriphConfig2(c.G3, pids.Select(p => new PeriphConfig { pid = p, ptype = (int)PeriphType.DCW }).ToList(), ref stat);
            }
        }

        /// <summary>
        /// The probe at the address the monitor gives for pid.
        /// </summary>
        DCWProbe Probe(uint pid)
        {
            // The monitor gives the probe's address as a number; a stat other than 0 fails the
            // test before any probe is looked up.
            uint ip = 0;
            int stat = -1;
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetPerIPAddr(c.G3, pid, ref ip, ref stat);
            Assert.Equal(0, stat);
            return DCWProbe.At(new IPAddress(ip).ToString());
        }

        /// <summary>
        /// Connects with these probes, opens the view and selects them all, volts and amps shown.
        /// </summary>
        void Open(params uint[] pids)
        {
            // The config has to be in place before Connect, because the menu items and the view's
            // probe list are built from what the monitor reports when the connection opens.
            Configure(pids);
            Connect();
            Press("tspDCWSnapshot");
            Ui(() =>
            {
                ListBox list = (ListBox)Field(m_View, "listDCWPeriphs");
                // Selecting every probe and ticking both boxes puts both volts and amps of each
                // probe on the chart, which the chart tests count on.
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetSelected(i, true);
                ((CheckBox)Field(m_View, "chkDCWVolts")).Checked = true;
                ((CheckBox)Field(m_View, "chkDCWAmps")).Checked = true;
            });
        }

        /// <summary>
        /// Clicks a button of the view; returns the caption of a message box it brought up (closed), or null.
        /// </summary>
        string Click(string button)
        {
            // BeginInvoke, not Invoke, so that a modal message box opened by the click cannot
            // block this thread; CloseBoxOrWaitIdle then closes the box or waits for the click to
            // finish.
            m_App.Form.BeginInvoke((Action)(() => ((Button)Field(m_View, button)).PerformClick()));
            return CloseBoxOrWaitIdle();
        }

        /// <summary>
        /// The grid's rows: pid, note, time, VDC, VAC, VRip%, IDC, IAC, IRip%, kWatt.
        /// </summary>
        object[][] Rows()
        {
            // Each row comes back as its ItemArray, so index 3 is VDC and index 9 is kWatt.
            return Ui(() => ((DataTable)Field(m_View, "DCWSnapshotValsTable")).Rows.Cast<DataRow>().Select(r => r.ItemArray).ToArray());
        }

        /// <summary>
        /// The outermost native window that holds c's, in Mono's window tree.
        /// </summary>
        static IntPtr TopWindow(Control c)
        {
            // Mono keeps its native window tree in an internal Hwnd type, reached through
            // reflection; the loop follows Parent until it is null and returns the handle at the
            // top.
            Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            object w = hwnd.GetMethod("ObjectFromHandle", BindingFlags.Static | BindingFlags.Public).Invoke(null, new object[] { c.Handle });
            for (object p; (p = hwnd.GetProperty("Parent").GetValue(w)) != null; )
                w = p;
            return (IntPtr)hwnd.GetProperty("Handle").GetValue(w);
        }

        object Snap(uint pid, string field)
        {
            // Finds the snapshot item whose pid matches and reads one of its fields; First throws
            // if no item has that pid.
            object item = ((IEnumerable)Field(m_View, "m_DCWSnapshotList")).Cast<object>().First(i => (uint)Field(i, "pid") == pid);
            return Field(item, field);
        }

        [Fact]
        public void DCWProbesBringTheSnapshotDropDownAndItsViewListsThem()
        {
            Configure(3001, 3002);
            Connect();
            Assert.True(Ui(() => Item("tspSnapshot2").Available && !Item("tspSnapshot").Available));
            // The DCW mode makes the view Visible; parked, its window still lies in the main window's.
            Ui(() => Assert.All(((Control)Field(m_App.Form, "pnlParking")).Controls.Cast<Control>().Concat(new[] { m_View }),
                v => Assert.Equal(m_App.Form.Handle, TopWindow(v))));
            Press("tspDCWSnapshot");
            Assert.True(Ui(() => ActiveForm() == m_View));
            Assert.Equal(new[] { "3001", "3002" }, Ui(() => ((ListBox)Field(m_View, "listDCWPeriphs")).Items.Cast<string>().ToArray()));
            // Pressing Connect while connected disconnects.
            Press("tspConnect");
            Configure();
            Connect();
            Assert.True(Ui(() => Item("tspSnapshot").Available && !Item("tspSnapshot2").Available));
        }

        [Fact]
        public void GetTakesASnapshotOfEachProbeChartsItAndFillsTheGrid()
        {
            Open(3011, 3012);
            DCWProbe a = Probe(3011), b = Probe(3012);
            a.Volts = 120F; a.VoltsRipple = 2F; a.Amps = 50F; a.AmpsRipple = 5F;
            b.Volts = 24F; b.VoltsRipple = 0.5F; b.Amps = 15F; b.AmpsRipple = 0.3F;
            Assert.Null(Click("butSnapshot"));
            object[][] rows = Rows();
            Assert.Equal(new object[] { "3011", "3012" }, rows.Select(r => r[0]));
            Assert.All(rows, r => Assert.Matches(@"^\d\d:\d\d:\d\d$", (string)r[2]));
            // Expected values for probe 3011 in grid order from VDC: ripple percent 2/120*100 ≈
            // 1.67, current ripple 5/50*100 = 10, and kWatt (120*50 + 2*5)/1000 = 6010/1000 =
            // 6.01.
            float[] want = { 120F, 2F, 2F / 120F * 100F, 50F, 5F, 10F, (120F * 50F + 2F * 5F) / 1000F };
            for (int i = 0; i < want.Length; i++)
                Assert.Equal(want[i], (float)rows[0][3 + i], 2);
            // Probe 3012 adds a ripple term of 0.5*0.3 = 0.15 W, so its kWatt is 0.36015, which
            // matches 0.36 at the two decimal places compared.
            Assert.Equal(24F * 15F / 1000F, (float)rows[1][9], 2);
            C1Chart chart = (C1Chart)Field(m_View, "c1Chart1");
            Ui(() =>
            {
                foreach (int g in new[] { 0, 1 })
                {
                    var list = chart.ChartGroups.ChartGroupsCollection[g].ChartData.SeriesList;
                    Assert.Equal(2, list.Count);
                    // Both chart groups hold two series of 768 points each, one series per probe.
                    Assert.Equal(768, list[0].Length);
                }
                // The first volts sample of probe 3011 has to lie near its 120 V level, with room
                // left for its 2 V ripple.
                Assert.InRange((float)chart.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList[0].Y[0], 117F, 123F);
                // The axis ends at the last point's x: 767 steps of 200/768 gives ≈ 199.74.
                Assert.Equal(200.0 * 767 / 768, chart.ChartArea.AxisX.Max, 3);
            });
        }

        [Fact]
        public void DCWValuesAreMeanRmsAboutItRippleAboveTheLevelFloorAndMeanAbsolutePower()
        {
            Type t = typeof(DCWSnapshotForm).GetNestedType("DCWSnapshotItem", BindingFlags.NonPublic);
            object item = Activator.CreateInstance(t);
            // Two samples, given directly so that the static computation can be checked by hand:
            // volts 10 and 20, amps 1 and -3.
            t.GetField("dcwvals").SetValue(item, new[] { new DCW_VALS { dcv = 10F, dci = 1F }, new DCW_VALS { dcv = 20F, dci = -3F } });
            typeof(DCWSnapshotForm).GetMethod("ComputeDCWVals", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { item });
            // The means: (10+20)/2 = 15 and (1-3)/2 = -1.
            Assert.Equal(new[] { 15F, -1F }, (float[])Field(item, "dc"));
            // RMS about the mean: volts sqrt((25+25)/2) = 5, amps sqrt((4+4)/2) = 2.
            Assert.Equal(new[] { 5F, 2F }, (float[])Field(item, "ac"));
            // Volts ripple is 5/15*100. For the amps, with their mean at -1, the test expects
            // float.MaxValue instead of a percentage.
            Assert.Equal(new[] { 5F / 15F * 100F, float.MaxValue }, (float[])Field(item, "ripple"));
            // Mean absolute power: |10*1| = 10 and |20*-3| = 60 give a mean of 35 W, which is
            // 0.035 kW.
            Assert.Equal(0.035F, (float)Field(item, "kwatt"), 5);
        }

        [Fact]
        public void AProbeThatDoesNotAnswerFailsAloneWithItsMessage()
        {
            Open(3021, 3022);
            // Only probe 3022 stops answering; 3021 has to keep its values.
            Probe(3022).Stop();
            Assert.Null(Click("butSnapshot"));
            Assert.Equal(MainForm.COMM_ERROR, Snap(3022, "error"));
            Assert.Equal(G3Commands.ReturnCodes.CONNECT_FAILED, Snap(3022, "retstat"));
            Assert.False((bool)Snap(3022, "ethactive"));
            // A probe that failed shows float.MaxValue in place of its VDC. Row 1 is 3022, since
            // the rows follow the order of the pids.
            Assert.Equal(float.MaxValue, (float)Rows()[1][3]);
            Assert.NotEqual(float.MaxValue, (float)Rows()[0][3]);
        }

        [Fact]
        public void GetWithoutTheMonitorSaysWhy()
        {
            Open(3031);
            // A blank monitor address makes Get fail before any probe is asked. The field is
            // static and shared with every other test, so finally puts the loopback address back.
            MainForm.m_MonIPAddr = "";
            try
            {
                Assert.Equal("Error", Click("butSnapshot"));
            }
            finally
            {
                MainForm.m_MonIPAddr = "127.0.0.1";
            }
            Assert.Equal(MainForm.COMM_ERROR, Field(m_View, "m_LastError"));
        }

        [Fact]
        public void ContinuousRepeatsGetUntilOneShot()
        {
            Open(3041);
            Click("butContinuous");
            try
            {
                // Waits for a first real reading. The later change to 77 V only appears if the
                // view keeps taking snapshots on its own.
                WaitUntil(() => Rows()[0][3] is float v && v != float.MaxValue);
                Probe(3041).Volts = 77F;
                WaitUntil(() => Math.Abs((float)Rows()[0][3] - 77F) < 0.01F);
            }
            finally
            {
                // The second click stops the repeat. It runs in finally so that a failed wait does
                // not leave the shared view taking snapshots.
                Click("butContinuous");
            }
            Assert.Equal("Continuous", Ui(() => ((Button)Field(m_View, "butContinuous")).Text));
        }

        [Fact]
        public void StoreKeepsEachSnapshotOnTheMonitorAndNotesIt()
        {
            Open(3051, 3052);
            Assert.Null(Click("butSnapshot"));
            // The ticks make the note unique, so the filter on the field-notes table finds only
            // the events stored by this test.
            string text = "dcw store " + DateTime.Now.Ticks;
            Ui(() => ((TextBox)Field(m_View, "txtFieldNote")).Text = text);
            Click("butStoreSnapshot");
            // The field-notes view reloads its table on its own, so the event IDs are read on the UI thread.
            object[] evids = Ui(() => ((DataTable)Field(MainForm.m_FieldNotesForm, "FieldNotesTable")).Select("FieldNote = '" + text + "'").Select(r => r["EventID"]).ToArray());
            Assert.Equal(2, evids.Length);
            string dir = (string)Field(m_App.Monitor, "m_DataDir");
            // The event IDs are paired with the pids in table order. Each probe's file starts with
            // its pid, the snapshot's time in ticks and its sample count, 768.
            foreach (var (evid, pid) in evids.Zip(new uint[] { 3051, 3052 }, (n, p) => (n, p)))
            {
                string file = Directory.GetFiles(dir, "DCW" + evid + ".lgd", SearchOption.AllDirectories).Single();
                using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
                {
                    Assert.Equal(pid, r.ReadUInt32());
                    Assert.Equal(((DateTime)Snap(pid, "dt")).Ticks, r.ReadInt64());
                    Assert.Equal(768, r.ReadInt32());
                }
            }
        }

        void Mouse(string handler, MouseButtons button, int x, int y)
        {
            // Calls the view's private chart handler directly, with the chart as sender, so no
            // real mouse input is needed.
            typeof(DCWSnapshotForm).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(m_View, new object[] { Field(m_View, "c1Chart1"), new MouseEventArgs(button, 1, x, y, 0) });
        }

        [Fact]
        public void ADragZoomsTheChartAndTheButtonsWalkBackAndForth()
        {
            Open(3071);
            Assert.Null(Click("butSnapshot"));
            C1Chart chart = (C1Chart)Field(m_View, "c1Chart1");
            Func<double[]> axis = () => Ui(() => new[] { chart.ChartArea.AxisX.Min, chart.ChartArea.AxisX.Max });
            try
            {
                Ui(() =>
                {
                    int x1 = 0, x2 = 0, y = 0;
                    // Turns data x 50 and 100 into chart pixels, so that the drag covers exactly
                    // that span.
                    chart.ChartGroups[0].DataCoordToCoord(50.0, 0.0, ref x1, ref y);
                    chart.ChartGroups[0].DataCoordToCoord(100.0, 0.0, ref x2, ref y);
                    Mouse("c1Chart1_MouseDown", MouseButtons.Left, x1, y);
                    Mouse("c1Chart1_MouseMove", MouseButtons.Left, x2, y);
                    Mouse("c1Chart1_MouseUp", MouseButtons.Left, x2, y);
                });
                // Pixel rounding can shift the zoomed ends by up to one data unit, so the checks
                // use ranges.
                Assert.InRange(axis()[0], 49.0, 50.0);
                Assert.InRange(axis()[1], 100.0, 101.0);
                Click("butZoomBack");
                Assert.Equal(new[] { 0.0, 199.74 }, axis().Select(v => Math.Round(v, 2)));
                Click("butZoomForward");
                Assert.InRange(axis()[1], 100.0, 101.0);
            }
            finally
            {
                // The view is shared with the other tests, so the zoom is always reset.
                Click("butResetZoom");
            }
        }

        [Fact]
        public void TheRulerMenuDisposesTheYRangeMenuItShares()
        {
            Open(3081);
            Assert.Null(Click("butSnapshot"));
            C1Chart chart = (C1Chart)Field(m_View, "c1Chart1");
            ContextMenuStrip menu = (ContextMenuStrip)Field(m_View, "contextMenuStrip1");
            Ui(() =>
            {
                Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
                // A right click left of the plot area, on the Y axis, brings the Y-range items,
                // text box included.
                Mouse("c1Chart1_MouseDown", MouseButtons.Right, plot.Left - 10, plot.Top + plot.Height / 2);
                ToolStripItem[] range = menu.Items.Cast<ToolStripItem>().ToArray();
                Assert.Contains(range, i => i is ToolStripTextBox);
                // A right click inside the plot replaces the menu with the ruler item; the range
                // items it held must be disposed, not only removed.
                Mouse("c1Chart1_MouseDown", MouseButtons.Right, plot.Left + plot.Width / 2, plot.Top + plot.Height / 2);
                Assert.All(range, i => Assert.True(i.IsDisposed));
                Assert.Equal(new[] { "Start Ruler" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Text));
            });
        }

        [Fact]
        public void TheInHouseMeterReadsTheDCWSetupFixture()
        {
            // The in-house Meter reads a setup fixture at this fixed address, separate from the
            // configured probe 3061.
            DCWProbe fixture = DCWProbe.At("127.0.0.4");
            fixture.Volts = 100F; fixture.VoltsRipple = 1F; fixture.Amps = 30F; fixture.AmpsRipple = 3F;
            Configure(3061);
            MainForm.m_InHouse = true;
            try
            {
                Connect();
                Press("tspMeter");
                DataTable t = (DataTable)Field(MainForm.m_MeterForm, "PeriphTable");
                Func<object[]> row = () => Ui(() => t.Rows.Cast<DataRow>().Select(r => r.ItemArray).FirstOrDefault(r => "dcwSetup".Equals(r[1])));
                // Waits for the fixture's row to show a real VDC value, since the Meter fills it
                // in on its own polling thread.
                WaitUntil(() => row() != null && row()[4] is float v && v != float.MaxValue);
                // Same form as the Get test: 1/100*100 = 1 %, 3/30*100 = 10 %, and (100*30 +
                // 1*3)/1000 = 3.003 kW.
                float[] want = { 100F, 1F, 1F, 30F, 3F, 10F, 3.003F };
                for (int i = 0; i < want.Length; i++)
                    Assert.Equal(want[i], (float)row()[4 + i], 2);
            }
            finally
            {
                // The in-house flag is static, so it is cleared even if the test fails.
                MainForm.m_InHouse = false;
            }
        }
    }
}
