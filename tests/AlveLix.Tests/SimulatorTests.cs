/*
 * Drives the main menu's Simulator button and its RxDebugDialog window through reflection and
 * UI-thread calls, and checks what it shows against the local monitor on m_App.Port. The
 * constructor shows the trend charts once and turns the simulator flag on in the monitor's system
 * config. Dispose halts sampling, disconnects, turns the flag off and restores the start signal,
 * so each test begins from the same 60 Hz, 120 V, 10 A signal. Every test opens the window through
 * OpenSimulator, which connects and starts sampling first. Debug sends one raw simulator request
 * over its own connection, and SnapshotTests uses it too.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The Simulator button of the main menu and its window (RxDebugDialog) against the monitor
    /// stand-in, whose config has the simulator flag on for these tests.
    /// </summary>
    [Collection("App")]
    public class SimulatorTests : AppTests, IDisposable
    {
        /// <summary>
        /// Charts are shown before anything can disconnect, and the flag is written to the monitor
        /// before any test looks for the button.
        /// </summary>
        public SimulatorTests(AppFixture app) : base(app)
        {
            SnapshotTests.ShowChartsOnce(m_App.Form);
            SetSimulatorFlag(1);
        }

        public void Dispose()
        {
            // The halt comes first, and LeaveHalted waits until the window sees it, so the
            // disconnect that follows cannot meet the meter's poll; the flag and the signal go
            // straight to the monitor and need no app connection.
            SnapshotTests.LeaveHalted(m_App);
            Disconnect();
            SetSimulatorFlag(0);
            ResetSignal(m_App.Port);
        }

        [Fact]
        public void TheSimulatorButtonOpensOneWindowFilledFromTheMonitor()
        {
            RxDebugDialog dlg = OpenSimulator();
            Assert.True(Ui(() => dlg.Visible));
            // These are ResetSignal's start values: frequency is shown with three decimals, and
            // magnitudes and angles with one.
            Assert.Equal("60.000", Text(dlg, "txtACFreq"));
            Assert.Equal("120.0", Text(dlg, "txtL1VMag"));
            Assert.Equal("240.0", Text(dlg, "txtL2VAngle"));
            Assert.Equal("10.0", Text(dlg, "txtL3IMag"));
            Assert.Equal("Disable", Text(dlg, "butEnable"));
            // A second click while the window exists reuses it rather than building a new one.
            Ui(() => SimulatorButton().PerformClick());
            Assert.Same(dlg, Field(m_Menu, "m_SimulatorDialog"));
        }

        [Fact]
        public void AFrequencyAndAMagnitudeSetInTheWindowReadBackAndReachTheMeter()
        {
            RxDebugDialog dlg = OpenSimulator();
            Ui(() => { Control(dlg, "txtACFreq").Text = "50"; ((Button)Control(dlg, "butSetACFreq")).PerformClick(); });
            Ui(() => { Control(dlg, "txtL1VMag").Text = "130"; ((Button)Control(dlg, "butSetVMag")).PerformClick(); });
            // The boxes are emptied so that any value seen after Connect can only have been read
            // back from the monitor.
            Ui(() => { Control(dlg, "txtACFreq").Text = ""; Control(dlg, "txtL1VMag").Text = ""; });
            Assert.True(Ui(() => dlg.Connect()));
            Assert.Equal("50.000", Text(dlg, "txtACFreq"));
            Assert.Equal("130.0", Text(dlg, "txtL1VMag"));
            // The meter's first voltage channel is found through MeterForm.VChans; the tolerances
            // are 0.01 Hz and 0.1 V.
            WaitUntil(() => MeterValues(v => Math.Abs(v.masteracfreq - 50F) < 0.01F && Math.Abs(v.volts[MeterForm.VChans[0]] - 130F) < 0.1F));
        }

        [Fact]
        public void EnableAndDisableSwitchTheSimulatedSignal()
        {
            RxDebugDialog dlg = OpenSimulator();
            // The signal starts enabled, so this first click turns it off; the caption then offers
            // the opposite action.
            Ui(() => ((Button)Control(dlg, "butEnable")).PerformClick());
            Assert.Equal("Enable", Text(dlg, "butEnable"));
            Assert.False(Ui(() => Control(dlg, "grpVoltage").Enabled));
            WaitUntil(() => MeterValues(v => v.volts[MeterForm.VChans[0]] == 0F && v.curr[0] == 0F));
            // Turning the signal back on restores the 120 V that was set before, not zero.
            Ui(() => ((Button)Control(dlg, "butEnable")).PerformClick());
            Assert.Equal("Disable", Text(dlg, "butEnable"));
            WaitUntil(() => MeterValues(v => Math.Abs(v.volts[MeterForm.VChans[0]] - 120F) < 0.1F));
        }

        [Fact]
        public void AHarmonicSetInTheWindowShowsInTheSnapshotsHarmonics()
        {
            RxDebugDialog dlg = OpenSimulator();
            // The harmonics sit on the second tab: a 180 Hz harmonic of magnitude 12 with duration
            // 0 on the first channel in the list, and 180 Hz is three times the 60 Hz fundamental.
            Ui(() =>
            {
                ((TabControl)Control(dlg, "tabControl1")).SelectedIndex = 1;
                Control(dlg, "txtHarm1Freq").Text = "180";
                Control(dlg, "txtHarm1Mag").Text = "12";
                Control(dlg, "txtHarm1Dur").Text = "0";
                ((ComboBox)Control(dlg, "cmbHarm1Chan")).SelectedIndex = 0;
                ((Button)Control(dlg, "butHarm1Enable")).PerformClick();
            });
            Assert.Equal("Disable", Text(dlg, "butHarm1Enable"));
            Press("tspSnapshot");
            // The poll that saw the start told the view, which then drops a snapshot in flight
            // until its thread next passes.
            WaitForPollToLand();
            // The click is made only once the view has stopped cancelling, or the snapshot would
            // be dropped.
            WaitUntil(() => !(bool)Field(MainForm.m_SnapshotForm, "m_cancel"));
            // BeginInvoke queues the click instead of waiting on it, so a modal message box cannot
            // block the test; CloseBoxOrWaitIdle closes any box, and null means none appeared.
            m_App.Form.BeginInvoke((Action)(() => ((Button)Field(MainForm.m_SnapshotForm, "butSnapshot")).PerformClick()));
            Assert.Null(CloseBoxOrWaitIdle());
            Ui(() => ((Button)Field(MainForm.m_SnapshotForm, "butHarmonics")).PerformClick());
            Assert.True(Ui(() => ActiveForm() == MainForm.m_HarmonicsForm));
            ListView list = (ListView)Field(MainForm.m_HarmonicsForm, "listHarmonics");
            // Row 3 is the third harmonic; columns 1..10 are the voltage channels, L1-G is the 4th.
            Assert.Equal("12.00", Ui(() => list.Items[2].SubItems[4].Text));
            // A channel other than the chosen one has no third harmonic, yet its fundamental in
            // row 0 still reads 120.
            Assert.Equal("0.00", Ui(() => list.Items[2].SubItems[7].Text));
            Assert.Equal("120.00", Ui(() => list.Items[0].SubItems[7].Text));
        }

        [Fact]
        public void AnOutOfRangeFrequencyIsRefused()
        {
            RxDebugDialog dlg = OpenSimulator();
            Ui(() => Control(dlg, "txtACFreq").Text = "70");
            // 70 Hz is refused with a message box, and the monitor keeps 60: request 6 answers
            // with the frequency as a float in its first four bytes.
            m_App.Form.BeginInvoke((Action)(() => ((Button)Control(dlg, "butSetACFreq")).PerformClick()));
            Assert.Equal("Invalid value", CloseBoxOrWaitIdle());
            Assert.Equal(60F, BitConverter.ToSingle(Debug(m_App.Port, 6), 0));
        }

        [Fact]
        public void ClosingHidesTheWindowTheButtonShowsItRefilledAndDisconnectClosesIt()
        {
            RxDebugDialog dlg = OpenSimulator();
            // Closing only hides the window: the instance is kept and is not disposed.
            Ui(() => dlg.Close());
            Assert.False(Ui(() => dlg.Visible || dlg.IsDisposed));
            // The frequency is changed on the monitor behind the hidden window, so a 55.000
            // reading proves the window was refilled when it was shown again.
            Debug(m_App.Port, 1, 55F);
            Ui(() => SimulatorButton().PerformClick());
            Assert.Same(dlg, Field(m_Menu, "m_SimulatorDialog"));
            Assert.True(Ui(() => dlg.Visible));
            Assert.Equal("55.000", Text(dlg, "txtACFreq"));
            // While connected, the Connect button disconnects, which closes the window and clears
            // the menu's reference.
            Press("tspConnect");
            Assert.False(Ui(() => dlg.Visible));
            Assert.Null(Field(m_Menu, "m_SimulatorDialog"));
        }

        // ---- helpers ----

        Button SimulatorButton() { return (Button)Field(m_Menu, "butSimulateLoadbank"); }

        /// <summary>
        /// The Simulator button is only waited for after the app is connected and sampling, and the
        /// test waits until it is both visible and enabled before clicking.
        /// </summary>
        RxDebugDialog OpenSimulator()
        {
            Connect();
            Press("tspStartStop");
            WaitUntil(() => MainMenu.Sampling() && Ui(() => SimulatorButton().Visible && SimulatorButton().Enabled));
            Ui(() => SimulatorButton().PerformClick());
            return (RxDebugDialog)Field(m_Menu, "m_SimulatorDialog");
        }

        Control Control(Form f, string name) { return (Control)Field(f, name); }
        string Text(Form f, string name) { return Ui(() => Control(f, name).Text); }

        /// <summary>
        /// If GetDispVals returns false, the &amp;&amp; stops there and the test delegate is never
        /// called.
        /// </summary>
        static bool MeterValues(Func<MSG_DISPVALS, bool> test)
        {
            MSG_DISPVALS v = new MSG_DISPVALS();
            return MeterForm.GetDispVals(ref v) && test(v);
        }

        /// <summary>
        /// Reads the system config as raw bytes and pins the buffer so it can be viewed as
        /// MSG_SYS_CONFIG. Only the simulator field is changed, and the struct is written back into
        /// the same buffer, so every other byte is sent back as it was read. A status of 0 from the
        /// write is required.
        /// </summary>
        void SetSimulatorFlag(int on)
        {
            using (Client c = new Client(m_App.Port))
            {
                byte[] buf;
                c.Cmds.ReadSysConfig(c.G3, out buf);
                GCHandle h = GCHandle.Alloc(buf, GCHandleType.Pinned);
                MSG_SYS_CONFIG cfg = (MSG_SYS_CONFIG)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(MSG_SYS_CONFIG));
                cfg.simulator = on;
                Marshal.StructureToPtr(cfg, h.AddrOfPinnedObject(), false);
                h.Free();
                int stat = -1;
                c.Cmds.WriteSysConfig(c.G3, buf, ref stat);
                Assert.Equal(0, stat);
            }
        }

        /// <summary>
        /// One simulator request: the command (RxDebugDialog's DBGCMD) and its floats and ints.
        /// </summary>
        internal static byte[] Debug(int port, uint cmd, params object[] vals)
        {
            // Each request is the command as a 4-byte uint followed by each value in 4
            // little-endian bytes. A float is written as a float, and any other value is unboxed
            // as an int, which throws if it is not one. For example, Debug(port, 1, 55F) sends 8
            // bytes, and the reply bytes are returned.
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(cmd);
            foreach (object v in vals)
            {
                if (v is float f)
                    w.Write(f);
                else
                    w.Write((int)v);
            }
            G3Client c = new G3Client("127.0.0.1");
            c.SetPort(port);
            c.Connect();
            byte[] rx;
            Assert.Equal(G3Commands.ReturnCodes.OK, new G3Commands().DebugData(c, ms.ToArray(), out rx));
            c.Disconnect();
            return rx;
        }

        /// <summary>
        /// The simulated signal as the stand-in starts: 60 Hz, balanced 120 V and 10 A, on, no
        /// harmonics.
        /// </summary>
        internal static void ResetSignal(int port)
        {
            // Both test classes call this from Dispose, so the next test always meets the start
            // signal, whatever the last one changed.
            Debug(port, 1, 60F);
            Debug(port, 2, 0F, 240F, 120F, 0F, 0F);
            Debug(port, 3, 0F, 240F, 120F, 0F, 0F);
            Debug(port, 4, 120F, 120F, 120F, 0F, 0F);
            Debug(port, 5, 10F, 10F, 10F, 0F, 0F);
            Debug(port, 12, 1);
            Debug(port, 14, 0, 0, 0F, 0F, 0, 0F);
            Debug(port, 14, 1, 0, 0F, 0F, 0, 0F);
        }
    }
}
