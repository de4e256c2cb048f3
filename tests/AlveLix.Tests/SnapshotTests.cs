/*
 * Exercises the Snapshot, Harmonics and Phasor views by clicking their controls and reading their
 * private fields, against the local monitor's simulated signal. ShowChartsOnce and LeaveHalted are
 * static so that SimulatorTests can share them: charts are shown once per process, and each test
 * ends with the monitor halted and the signal reset. Most tests begin with StartSampling, which
 * connects, starts sampling, opens the Snapshot view and waits until a Get will not be dropped.
 * Click queues a button press and returns the caption of any message box. Chart data is read from
 * the C1Chart series, and monitor state through Client commands.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Microsoft.Win32;
using MonitorStandIn;
using NorvoRoFunctions;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The Snapshot, Harmonics and Phasor views against the monitor stand-in's simulated signal
    /// (60 Hz, balanced 120 V and 10 A in phase).
    /// </summary>
    [Collection("App")]
    public class SnapshotTests : AppTests, IDisposable
    {
        /// <summary>
        /// The view is a static form shared by every test, so anything a test changes on it has to
        /// be put back.
        /// </summary>
        readonly Snapshot m_Snap = MainForm.m_SnapshotForm;

        /// <summary>
        /// The flag is static so the charts are shown only once for the whole test run, whichever
        /// test class constructs first.
        /// </summary>
        static bool s_ChartsShown;

        public SnapshotTests(AppFixture app) : base(app)
        {
            ShowChartsOnce(m_App.Form);
        }

        /// <summary>
        /// Until a trend chart has been shown once (and so has its window), the meter's poll fills
        /// it on its own thread, where a disconnect that empties it can meet it.
        /// </summary>
        internal static void ShowChartsOnce(MainForm form)
        {
            if (s_ChartsShown)
                return;
            s_ChartsShown = true;
            // Invoke waits for the UI thread, so every chart window has been activated before the
            // constructor returns.
            form.Invoke((Action)(() =>
            {
                foreach (Form f in new Form[] { MainForm.m_RMSVoltsChart, MainForm.m_RMSCurrentChart, MainForm.m_PeriphsChart, MainForm.m_ACFreqChart, MainForm.m_PowerChart })
                    form.ActivateForm(f);
            }));
        }

        public void Dispose()
        {
            LeaveHalted(m_App);
            SimulatorTests.ResetSignal(m_App.Port);
        }

        /// <summary>
        /// Halts the monitor and waits until the window knows, so that the next test's disconnect
        /// does not meet the meter's poll adding to the charts; drops the live snapshot file that
        /// Get leaves in the site's folder.
        /// </summary>
        internal static void LeaveHalted(AppFixture app)
        {
            G3Client c = new G3Client("127.0.0.1");
            c.SetPort(app.Port);
            c.Connect();
            // The halt goes straight to the monitor over its own connection, so it works whether
            // or not the app is connected.
            new G3Commands().SetSampleState(c, 0);
            c.Disconnect();
            if (MainMenu.Connected())
                WaitUntil(() => !MainMenu.Sampling());
            // File.Delete does not throw when the file is simply absent, so tests that never took
            // a snapshot also pass through here.
            File.Delete(app.Monitor.SiteFile(MonitorServer.SITE_ID, "ESX.lgd"));
        }

        [Fact]
        public void GetDrawsTheTickedChannelsAndSummarisesTheMonitorsSignal()
        {
            StartSampling();
            OnlyTick("chkChan4", "chkChan7", "chkChan9", "chkL1Current");
            Ui(() => Control("cmbDisplayInfo").Text = "Power");
            Assert.Null(Click("butSnapshot"));
            // The fourth voltage channel holds 2560 samples.
            Assert.Equal(10 * 256, Volts()[3].Length);
            // Three voltage boxes are ticked, so there are three series in group 0, and the single
            // current box gives one series in group 1.
            Assert.Equal(3, Series(0).Count);
            Assert.Equal(1, Series(1).Count);
            // A sine of 120 V RMS peaks at 120 × √2 ≈ 169.7, which is compared to 0 decimal
            // places.
            Assert.Equal(120F * (float)Math.Sqrt(2), Y(0, 0).Max(), 0);
            Assert.Equal("120", Text("txtRMSV1"));
            Assert.Equal("120", Text("txtRMSV3"));
            Assert.Equal("10", Text("txtRMSI2"));
            // The signal is in phase, so each phase carries 120 V × 10 A = 1200 W, shown as 1.20
            // kW; three phases give 3.60 kVA.
            Assert.Equal("1.20", Text("txtKW1"));
            Assert.Equal("3.60", Text("txtTotalKVA"));
            // A single-phase source, which the in-house start offers.
            Ui(() => Combo("cmbSource").Items.Add("Single"));
            Ui(() => Combo("cmbSource").Text = "Single");
            Assert.Null(Click("butSnapshot"));
            // A pure sine has a crest factor of √2 ≈ 1.414, shown as 1.4.
            Assert.Equal("1.4", Text("txtCFV1"));       // a sine's crest factor
            Ui(() => Combo("cmbSource").Text = "Wye");
            Ui(() => Combo("cmbSource").Items.Remove("Single"));
            Ui(() => Control("cmbDisplayInfo").Text = "Symm Comp");
            Assert.Equal("120.0", Text("txtV1Mag"));
            Assert.Equal("0.0", Text("txtV2Mag"));
            Assert.Equal("240.0", Text("txtVBAngle"));
            // The balanced signal runs in ABC order: positive sequence 120 and negative 0.
            // Treating it as ACB swaps them, so negative sequence reads 120.
            Ui(() => ((ComboBox)Control("cmbPhaseSeq")).Text = "ACB");
            Assert.Equal("120.0", Text("txtV2Mag"));
            Ui(() => ((ComboBox)Control("cmbPhaseSeq")).Text = "ABC");
            Assert.True(Ui(() => Control("butStoreSnapshot").Enabled));
        }

        [Fact]
        public void ContinuousRepeatsGetWhileSamplingAndOneShotStopsIt()
        {
            StartSampling();
            // In continuous mode, Get repeats until stopped; two newer m_dt stamps prove at least
            // two further snapshots landed.
            Ui(() => ((Button)Control("butContinuous")).PerformClick());
            Assert.Equal("One-Shot", Text("butContinuous"));
            Assert.False(Ui(() => Control("butSnapshot").Enabled));
            DateTime first = Snapshot.m_dt;
            WaitUntil(() => Snapshot.m_dt > first);
            DateTime second = Snapshot.m_dt;
            WaitUntil(() => Snapshot.m_dt > second);
            Ui(() => ((Button)Control("butContinuous")).PerformClick());
            Assert.Equal("Continuous", Text("butContinuous"));
            // A Get already under way may still land during the first pause; after that, m_dt must
            // not change.
            Thread.Sleep(700);
            DateTime stopped = Snapshot.m_dt;
            Thread.Sleep(1200);
            Assert.Equal(stopped, Snapshot.m_dt);
        }

        [Fact]
        public void ChannelAndInvertBoxesChangeWhatIsDrawn()
        {
            StartSampling();
            OnlyTick("chkChan1", "chkL1Current");
            Assert.Null(Click("butSnapshot"));
            Assert.Equal(new[] { "L1->L2" }, Labels(0));
            Assert.Equal(new[] { "L1 Current" }, Labels(1));
            float[] amps = Y(1, 0);
            // Inverting L1 negates every current sample, and the zero-sequence box adds a second
            // current series.
            Tick("chkChan10", "chkL1CurrentInv", "chkZSequence");
            Assert.Equal(2, Series(0).Count);
            Assert.Equal(amps.Select(a => -a), Y(1, 0));
            // Residual: the sum of the balanced phase currents.
            Assert.True(Y(1, 1).All(a => Math.Abs(a) < 0.01F));
            // Only chkChan10 remains ticked in the voltage group.
            Ui(() => ((CheckBox)Control("chkChan1")).Checked = false);
            Assert.Equal(1, Series(0).Count);
        }

        [Fact]
        public void DragZoomsTheChartBackForwardResetAndTheRulerAndAxisMenuWork()
        {
            StartSampling();
            OnlyTick("chkChan4");
            Assert.Null(Click("butSnapshot"));
            C1Chart c = (C1Chart)Control("c1Chart1");
            // Axis limits are read through the UI thread each time, since zoom changes them.
            Func<double> min = () => Ui(() => c.ChartArea.AxisX.Min), max = () => Ui(() => c.ChartArea.AxisX.Max);
            double full = max();
            // Data points 40 and 90 on the x axis are turned into pixels, so the drag covers
            // exactly that span.
            Point a = Ui(() => Pixel(c, 40, 0)), b = Ui(() => Pixel(c, 90, 0));
            Ui(() => { Mouse(c, "OnMouseDown", MouseButtons.Left, a); Mouse(c, "OnMouseMove", MouseButtons.Left, b); Mouse(c, "OnMouseUp", MouseButtons.Left, b); });
            // Within a pixel of the drag's ends.
            Assert.InRange(min(), 39.6, 40.4);
            Assert.InRange(max(), 89.6, 90.4);
            // Back returns to the full view, and Forward re-applies the 40–90 zoom.
            Ui(() => ((Button)Control("butZoomBack")).PerformClick());
            Assert.Equal(full, max());
            Ui(() => ((Button)Control("butZoomForward")).PerformClick());
            Assert.InRange(max(), 89.6, 90.4);
            Ui(() => ((Button)Control("butResetZoom")).PerformClick());
            Assert.Equal(0, min());
            Assert.Equal(full, max());
            Assert.False(Ui(() => Control("butZoomBack").Enabled));

            // Ruler: started at one point and dragged to another, it shows the time between.
            ContextMenuStrip menu = (ContextMenuStrip)Control("contextMenuStrip1");
            Func<Point, string> rightClick = p => Ui(() => { Mouse(c, "OnMouseDown", MouseButtons.Right, p); return string.Join(",", menu.Items.Cast<ToolStripItem>().Select(i => i.Text)); });
            Assert.Equal("Start Ruler", rightClick(a));
            // The ruler runs from a to the mouse; 40 to 90 on the x axis reads about 50 ms.
            Ui(() => { menu.Items[0].PerformClick(); Mouse(c, "OnMouseMove", MouseButtons.None, b); });
            Assert.InRange(double.Parse(((string)Field(m_Snap, "m_RulerVal")).Replace(" ms", "")), 49.5, 50.5);
            // While a ruler is running, a right-click offers End Ruler instead of Start Ruler.
            Assert.Equal("End Ruler", rightClick(new Point((a.X + b.X) / 2, a.Y)));
            Ui(() => menu.Items[0].PerformClick());
            // On a ruler line, away from its label.
            Assert.Equal("Delete Ruler", rightClick(new Point(a.X, Ui(() => c.ChartArea.PlotArea.Location.Y) + 5)));
            Ui(() => menu.Items[0].PerformClick());
            Assert.False((bool)Field(m_Snap, "m_DisplayRuler"));

            // The volts axis menu sets a saved range and Auto goes back.
            YAxisRangeMenu.RangeList ranges = (YAxisRangeMenu.RangeList)Field(m_Snap, "m_VoltsRangeList");
            // The saved ranges are replaced with a single known entry and restored in finally, so
            // other tests and later runs keep their own list.
            List<string> saved = ranges.list;
            ranges.list = new List<string> { "-100/100" };
            try
            {
                // A right-click 10 pixels left of the plot area lands on the volts axis, which
                // fills the menu with the axis items; item 3 is the range combo.
                Point axis = Ui(() => new Point(c.ChartArea.PlotArea.Location.X - 10, a.Y));
                Ui(() => { Mouse(c, "OnMouseDown", MouseButtons.Right, axis); menu.Show(c, axis); });
                Ui(() => ((ToolStripComboBox)menu.Items[3]).SelectedIndex = 0);
                Assert.Equal(100, Ui(() => c.ChartArea.AxisY.Max), 3);
                // Item 0 is Auto, which fits the axis to the data, so the maximum lies between the
                // 169.7 peak and 250.
                Ui(() => { menu.Items[0].PerformClick(); menu.Close(); });
                Assert.InRange(Ui(() => c.ChartArea.AxisY.Max), 120 * Math.Sqrt(2), 250);
                // The ruler menu then disposes the axis menu's items that it clears.
                ToolStripItem[] axisItems = Ui(() => menu.Items.Cast<ToolStripItem>().ToArray());
                Assert.Equal("Start Ruler", rightClick(a));
                Assert.All(axisItems, i => Assert.True(i.IsDisposed));
            }
            finally
            {
                ranges.list = saved;
            }
        }

        [Fact]
        public void StoreUploadsTheDisplayedSnapshotAndAddsItsFieldNote()
        {
            StartSampling();
            Assert.Null(Click("butSnapshot"));
            Ui(() => Control("txtFieldNote").Text = "stored by a test");
            // Store shows no message box, and it adds a field-notes row whose EventID names the
            // uploaded file.
            Assert.Null(Click("butStoreSnapshot"));
            DataTable notes = (DataTable)Field(MainForm.m_FieldNotesForm, "FieldNotesTable");
            // Read on the UI thread: the field-notes view reloads its table on its own.
            var (text, evid) = Ui(() => { DataRow note = notes.Rows.Cast<DataRow>().Last(); return (note["FieldNote"], note["EventID"]); });
            Assert.Equal("stored by a test", text);
            string file = m_App.Monitor.SiteFile(MonitorServer.SITE_ID, "ES" + evid + ".lgd");
            // The file holds the displayed data: the samples as imported, rotated by the shifts.
            object[] args = { file, null, null, null, null };
            // ImportBinarySnapshot is private and static. Reflection writes its out values back
            // into args, so args[1] and args[2] hold the volts and amps read from the file, and a
            // return of 0 is required.
            Assert.Equal(0, typeof(Snapshot).GetMethod("ImportBinarySnapshot", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args));
            float[][] volts = (float[][])args[1], amps = (float[][])args[2];
            float[][] shown = Volts(), shownAmps = (float[][])Field(m_Snap, "CurrVals");
            int n = shown[0].Length, vshift = Snapshot.GetVShift(), cshift = Snapshot.GetCShift();
            // File sample i equals shown sample (i + shift) mod n. With n = 2560 and a shift of
            // 10, for example, file sample 0 is shown sample 10, and file sample 2555 is shown
            // sample 5.
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < 10; j++)
                    Assert.Equal(shown[j][(i + vshift) % n], volts[j][i]);
                for (int j = 0; j < 5; j++)
                    Assert.Equal(shownAmps[j][(i + cshift) % n], amps[j][i]);
            }
        }

        [Fact]
        public void WaveformCaptureStartsAndStopsOnTheMonitorAndShowsItsTimeLeft()
        {
            StartSampling();
            Ui(() => { Control("edWCDuration").Text = "600"; Control("txtWCFieldNote").Text = "capture by a test"; });
            Assert.Null(Click("butStartWC"));
            // The duration is kept in the registry, and the monitor reports swell state 1 while a
            // capture runs.
            Assert.Equal(600, Registry.GetValue(MainForm.ProgKey, "WaveformDuration", 0));
            Assert.Equal(1, SwellState());
            Control status = (Control)Field(m_App.Form, "statusStrip1");
            ToolStripItem label = (ToolStripItem)Field(m_App.Form, "labWCStatus");
            // The status strip appears and counts down the time left, with text beginning
            // "Waveform Capture: 0:".
            WaitUntil(() => Ui(() => status.Visible && label.Text.StartsWith("Waveform Capture: 0:")));
            DataTable notes = (DataTable)Field(MainForm.m_FieldNotesForm, "FieldNotesTable");
            Assert.Equal("capture by a test", Ui(() => notes.Rows.Cast<DataRow>().Last()["FieldNote"]));
            // Stopping returns the monitor to state 0, and the status strip hides again.
            Assert.Null(Click("butStopWC"));
            Assert.Equal(0, SwellState());
            WaitUntil(() => !Ui(() => status.Visible));
        }

        [Fact]
        public void GetFailsAndSaysWhyWhenTheMonitorIsHaltedOrUnreachable()
        {
            // No connect here: the monitor was left halted by the last Dispose, so the first Get
            // fails on state. Pointing the default port at a free port then makes the second fail
            // on communication.
            MainForm.m_MonIPAddr = "127.0.0.1";
            G3Client.SetDefaultPort(m_App.Port);
            Assert.False(m_Snap.TakeSnapshot());
            Assert.Equal("The monitor must be running to Get a snapshot.", Snapshot.GetLastError());
            G3Client.SetDefaultPort(ProtocolTests.FreePort());
            try
            {
                Assert.False(m_Snap.TakeSnapshot());
                Assert.Equal(MainForm.COMM_ERROR, Snapshot.GetLastError());
            }
            finally
            {
                // The default port is static, so it is put back even if an assertion fails.
                G3Client.SetDefaultPort(m_App.Port);
            }
        }

        [Fact]
        public void PhasorShowsImbalanceAndPhaseSequenceFromTheMetersValues()
        {
            StartSampling();
            // Voltage magnitudes of 110, 120 and 130 put L1 10 V below the 120 V average: 10 / 120
            // ≈ 0.0833.
            SimulatorTests.Debug(m_App.Port, 4, 110F, 120F, 130F, 0F, 0F);
            Press("tspPhasor");
            float[] imb = (float[])Field(MainForm.m_PhasorForm, "m_Imbalance");
            // The wait rereads the array fetched once, so it relies on the view updating that
            // array in place.
            WaitUntil(() => Math.Abs(imb[0] - 10F / 120F) < 0.001F && (string)Field(MainForm.m_PhasorForm, "m_PhaseSeq") == "CW(ABC)");
            float[] angle = (float[])Field(MainForm.m_PhasorForm, "m_Angle");
            Assert.Equal(240F, angle[1], 1);
            // Changing the voltage angles from 0, 240, 120 to 0, 120, 240 reverses the rotation,
            // so the view must report CCW.
            SimulatorTests.Debug(m_App.Port, 2, 0F, 120F, 240F, 0F, 0F);
            WaitUntil(() => (string)Field(MainForm.m_PhasorForm, "m_PhaseSeq") == "CCW(CBA)");
        }

        [Fact]
        public void PhasorInvertWritesTheMonitorAndReadsItBack()
        {
            Connect();
            Press("tspPhasor");
            bool[] inverted = (bool[])Field(MainForm.m_PhasorForm, "m_InvertCurrent");
            try
            {
                // The button writes the inversion to the monitor, and InvertCurr reads it back as
                // -1 for L1.
                Ui(() => ((Button)Field(MainForm.m_PhasorForm, "butInvertL1")).PerformClick());
                Assert.True(inverted[0]);
                Assert.Equal(-1F, InvertCurr()[0]);
                using (Client c = new Client(m_App.Port))
                {
                    int stat = 0;
                    // Here L2 is inverted directly on the monitor, and Connect must reload the
                    // flags from it.
                    c.Cmds.SetInvertCurr(c.G3, new MSG_INVERTCURR { invertcurr = new float[] { 1F, -1F, 1F, 1F, 1F } }, ref stat);
                }
                Assert.True(Ui(() => MainForm.m_PhasorForm.Connect()));
                Assert.False(inverted[0]);
                Assert.True(inverted[1]);
            }
            finally
            {
                // The monitor is reset to no inversion, and the view reconnects, so both agree for
                // later tests.
                using (Client c = new Client(m_App.Port))
                {
                    int stat = 0;
                    c.Cmds.SetInvertCurr(c.G3, new MSG_INVERTCURR { invertcurr = new float[] { 1F, 1F, 1F, 1F, 1F } }, ref stat);
                }
                Ui(() => MainForm.m_PhasorForm.Connect());
            }
        }

        [Fact]
        public void CaptureOfTheSnapshotAndPhasorViewsReachesTheClipboard()
        {
            StartSampling();
            foreach (Form view in new Form[] { MainForm.m_SnapshotForm, MainForm.m_PhasorForm })
            {
                PictureButton button = (PictureButton)Field(view, "butCapture");
                // The menu item sets the capture button to copy to the clipboard before the
                // capture is clicked.
                Ui(() => ((ToolStripItem)Field(button, "tsmiSaveToClipboard")).PerformClick());
                // The view is activated and repainted so there is something to capture, and the
                // clipboard is cleared so an image found can only come from this capture.
                Ui(() => { MainForm.Get().ActivateForm(view); view.Refresh(); });
                Ui(() => Clipboard.Clear());
                Ui(() => ((ToolStripSplitButton)Field(button, "tssb1")).PerformButtonClick());
                Assert.True(Ui(() => Clipboard.ContainsImage()));
            }
        }

        // ---- helpers ----

        static Point Pixel(C1Chart c, double x, double y)
        {
            int px = 0, py = 0;
            // Converts chart data coordinates to pixel coordinates in the first chart group.
            c.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py);
            return new Point(px, py);
        }

        static void Mouse(Control c, string what, MouseButtons b, Point p)
        {
            // The protected OnMouse... handlers are called through reflection with one click and
            // no wheel delta, acting as if the mouse had done it.
            typeof(Control).GetMethod(what, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(c, new object[] { new MouseEventArgs(b, 1, p.X, p.Y, 0) });
        }

        void StartSampling()
        {
            Connect();
            Press("tspStartStop");
            Press("tspSnapshot");
            // The poll that sees the start tells the view, which then drops a snapshot in flight
            // until its thread next passes.
            WaitUntil(() => MainMenu.Sampling());
            WaitForPollToLand();
            // The Snapshot button must be enabled and m_cancel cleared, or the next Get would be
            // dropped.
            WaitUntil(() => Ui(() => Control("butSnapshot").Enabled) && !(bool)Field(m_Snap, "m_cancel"));
        }

        Control Control(string name) { return (Control)Field(m_Snap, name); }
        string Text(string name) { return Ui(() => Control(name).Text); }
        float[][] Volts() { return (float[][])Field(m_Snap, "VoltVals"); }

        void Tick(params string[] boxes)
        {
            Ui(() => Array.ForEach(boxes, b => ((CheckBox)Control(b)).Checked = true));
        }

        void OnlyTick(params string[] boxes)
        {
            string[] all = { "chkL1Current", "chkL2Current", "chkL3Current", "chkNCurrent", "chkGCurrent", "chkZSequence", "chkL1CurrentInv" };
            // Every current box and chkChan1 through chkChan11 are cleared first, so only the
            // boxes passed in end up ticked.
            Ui(() => Array.ForEach(all.Concat(Enumerable.Range(1, 11).Select(i => "chkChan" + i)).ToArray(), b => ((CheckBox)Control(b)).Checked = false));
            Tick(boxes);
        }

        /// <summary>
        /// Clicks a button of the view and waits until it is done; returns the caption of a
        /// message box it raised (closed again), or null.
        /// </summary>
        string Click(string button)
        {
            // BeginInvoke queues the click, so a modal box it raises cannot block the test thread
            // that has to close it.
            m_App.Form.BeginInvoke((Action)(() => ((Button)Control(button)).PerformClick()));
            return CloseBoxOrWaitIdle();
        }

        SeriesList Series(int group)
        {
            C1Chart chart = (C1Chart)Control("c1Chart1");
            // The series of group 0 are voltages and those of group 1 are currents.
            return Ui(() => chart.ChartGroups.ChartGroupsCollection[group].ChartData.SeriesList);
        }

        float[] Y(int group, int series)
        {
            // ChartDataArray values are copied into a plain float array on the UI thread, so they
            // can be compared off it.
            return Ui(() => { ChartDataArray y = Series(group)[series].Y; return Enumerable.Range(0, y.Length).Select(i => (float)y[i]).ToArray(); });
        }

        string[] Labels(int group) { return Ui(() => Series(group).Select(s => s.Label).ToArray()); }

        int SwellState()
        {
            // state stays -1 if the call does not fill it in.
            int state = -1, secs = 0;
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetSwellState(c.G3, ref state, ref secs);
            return state;
        }

        float[] InvertCurr()
        {
            MSG_INVERTCURR inv = new MSG_INVERTCURR();
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetInvertCurr(c.G3, ref inv);
            return inv.invertcurr;
        }
    }
}
