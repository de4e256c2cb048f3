/*
 * Drives the in-house Rx setup dialog through its private handlers while the test thread watches
 * from outside. Open posts the menu handler with BeginInvoke because the dialog is modal. Each
 * later Click posts a handler the same way, which leaves the test thread free to poll with Ui and
 * WaitUntil, answer message boxes with Box and finish progress windows with CloseProgress. The
 * monitor's state is read and written over a fresh Client for each call. Tests that change
 * calibration, sampling, the signal or a probe restore it in finally blocks, because the whole App
 * collection shares one monitor.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using MonitorStandIn;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The in-house Rx Setup dialog ("Jalrono Setup") against the monitor stand-in and the bench
    /// devices wired to its inputs (AC test fixture, setup fixture, temperature probe).
    /// </summary>
    [Collection("App")]
    public class RxSetupTests : AppTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this static flag makes sure the bench
        /// devices are started on the shared monitor just once per process.
        /// </summary>
        static bool s_Bench;

        public RxSetupTests(AppFixture app) : base(app)
        {
            if (!s_Bench)
                Bench.Start(m_App.Monitor, m_App.Port);
            s_Bench = true;
        }

        [Fact]
        public void OpenShowsTheVersionsTheRaidStateAndTheProbes()
        {
            RxSetupDialog dlg = Open();
            try
            {
                // The text boxes show what the monitor reports, so they are compared with
                // MonitorServer's own constants.
                Assert.Equal(MonitorServer.OS_VERSION, Ui(() => Ctl(dlg, "txtOSVer").Text));
                Assert.Equal(MonitorServer.REVS[4], Ui(() => Ctl(dlg, "txtPALVer").Text));
                // The RAID state and the probe table fill in after the dialog appears, so they are
                // polled rather than read once.
                WaitUntil(() => Ui(() => Ctl(dlg, "labG6RaidStateVal").Text) == "Clean");
                WaitUntil(() => Ui(() => ((DataTable)Field(dlg, "TempProbeTable")).Rows.Count) == 1);
                Assert.Equal(22.5F, Ui(() => ((DataTable)Field(dlg, "TempProbeTable")).Rows[0]["Temp"]));
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void AnFpgaImageArrivesWhole()
        {
            // Seeded random bytes give a 10000-byte image that is the same on every run and is
            // unlikely to match by chance.
            byte[] image = new byte[10000];
            new Random(7).NextBytes(image);
            string src = Path.Combine(Path.GetTempPath(), "rxsetup.rbf");
            File.WriteAllBytes(src, image);
            RxSetupDialog dlg = Open();
            try
            {
                // Choosing Digital sends the image to FPGADigital.rbf, the file that the
                // byte-for-byte comparison reads.
                Ui(() => ((RadioButton)Field(dlg, "radDigital")).Checked = true);
                Ui(() => Ctl(dlg, "txtFPGAPath").Text = src);
                Click(dlg, "butUpdateFPGA_Click");
                // The update reports through a progress window whose OK button is enabled when it
                // ends, so the file is compared only after that point.
                CloseProgress();
                Assert.Equal(image, File.ReadAllBytes(Path.Combine(Path.GetTempPath(), "alvelix-ui", "FPGADigital.rbf")));
                // An empty path, the first run's, is refused with a message and ends the update.
                Ui(() => Ctl(dlg, "txtFPGAPath").Text = "");
                Click(dlg, "butUpdateFPGA_Click");
                // Box joins the caption and the text with ": ", so "Error" here is the caption.
                Assert.Equal("Error: Unable to open FPGA file.", Box());
                CloseProgress();
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void ASamplingMonitorRefusesAFirmwareWrite()
        {
            // The destination is deleted first, so its absence afterwards shows the refused update
            // wrote nothing.
            string dest = Path.Combine(Path.GetTempPath(), "alvelix-ui", "FPGAAnalog.rbf");
            File.Delete(dest);
            // A file of its own: the refused update leaves it open until the stream is finalized.
            string src = Path.Combine(Path.GetTempPath(), "rxsetup-refused.rbf");
            File.WriteAllBytes(src, new byte[100]);
            RxSetupDialog dlg = Open();
            try
            {
                // Sampling state 1 makes the monitor refuse the write. The finally block sets it
                // back to 0 for the tests that follow.
                SetSampling(1);
                Ui(() => Ctl(dlg, "txtFPGAPath").Text = src);
                Click(dlg, "butUpdateFPGA_Click");
                Assert.Equal("Error: Update FPGA failed!\nCannot update while sampling.", Box());
                CloseProgress();
                Assert.False(File.Exists(dest));
            }
            finally
            {
                SetSampling(0);
                Close(dlg);
            }
        }

        [Fact]
        public void ASetupValueOutOfRangeIsRefusedAndNotWritten()
        {
            const string RANGE = "Invalid Config Parameter: The HF Adjust Min value must be between 1 and 10 events.";
            RxSetupDialog dlg = Open();
            try
            {
                // 11 is one above the allowed range of 1 to 10 events.
                Ui(() => Ctl(dlg, "edHFAdjMin").Text = "11");
                Click(dlg, "edHFAdjMin_Leave");
                Assert.Equal(RANGE, Box());
                // The handler marks the change after its message box returns.
                WaitUntil(() => (bool)Field(dlg, "m_ConfigChanged"));
                // Closing validates again: the range message shows a second time, then an Invalid
                // Setup error follows, and the dialog still closes.
                m_App.Form.BeginInvoke((Action)(() => dlg.Close()));
                Assert.Equal(RANGE, Box());
                Assert.StartsWith("Error: Invalid Setup.", Box());
                WaitUntil(() => Ui(() => !dlg.Visible));
                // The refused 11 never reached the monitor, which still holds 2.
                Assert.Equal(2, Config().hfminevts);
                // The loop writes 5 and then 2 (5 − 3), leaving the monitor as it started; the
                // next value, −1, ends the loop.
                for (int v = 5; v >= 2; v -= 3)
                {
                    // Each pass opens a new dialog, because the previous one was closed.
                    dlg = Open();
                    Ui(() => Ctl(dlg, "edHFAdjMin").Text = v.ToString());
                    Click(dlg, "edHFAdjMin_Leave");
                    Close(dlg);
                    Assert.Equal(v, Config().hfminevts);
                }
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void TheOffsetTestFailsOnASignalAndStoresTheOffsetsWhenItPasses()
        {
            RxSetupDialog dlg = Open();
            try
            {
                // With the signal on, the test fails and the stored LF offset stays the factory
                // value.
                Assert.True(OffsetTest(dlg));
                Assert.Equal(SimSignal.FactoryCal().lfcal[0].offset, Cal().lfcal[0].offset);
                // With the signal off, the test passes and stores the measured offsets. The LF
                // value is polled because it may arrive after the result is read.
                SetSignal(false);
                Assert.False(OffsetTest(dlg));
                WaitUntil(() => Math.Abs(Cal().lfcal[0].offset + 0x20000) < 500);
                Assert.InRange(Cal().hfcal[0].offset, -0x1FE7 - 40, -0x1FE7 + 40);
            }
            finally
            {
                // The signal and the factory calibration are put back so that other tests see the
                // usual monitor.
                SetSignal(true);
                SaveCal(SimSignal.FactoryCal());
                Close(dlg);
            }
        }

        [Fact]
        public void AutoCalFindsEveryChannelsGainFromTheFixturesLevels()
        {
            HFLFChanCalType cal = SimSignal.FactoryCal();
            // Every LF and HF gain is set to 1 first, so any gain the calibration finds stands out
            // from it.
            Array.ForEach(new[] { cal.lfcal, cal.hfcal }, a => { for (int c = 0; c < a.Length; c++) a[c].gain = 1F; });
            SaveCal(cal);
            RxSetupDialog dlg = Open();
            try
            {
                Click(dlg, "butACLFCalAll_Click");
                // The file error comes first, with up to 60 s allowed for the full run to reach
                // it. The calibration carries on after it and ends with the completion box.
                Assert.StartsWith("Error: Unable to open file: \\\\fileserver.example\\", Box(60));
                Assert.Equal(": Full Calibration Complete!", Box());
                cal = Cal();
                // Each of the 15 LF channels must land within 2 % of the gain that SimSignal
                // applies to it.
                for (int c = 0; c < 15; c++)
                    Assert.InRange(cal.lfcal[c].gain / SimSignal.LFGain(c), 0.98F, 1.02F);
                Click(dlg, "butACHFCal_Click");
                // The HF result is read from the dialog's m_HFLFCal rather than from the monitor,
                // and it is polled until it moves away from 1.
                WaitUntil(() => Ui(() => ((HFLFChanCalType)Field(dlg, "m_HFLFCal")).hfcal[0].gain) != 1F);
                Assert.InRange(Ui(() => ((HFLFChanCalType)Field(dlg, "m_HFLFCal")).hfcal[0].gain) / SimSignal.HFGain(0), 0.97F, 1.03F);
            }
            finally
            {
                Close(dlg);
                SaveCal(SimSignal.FactoryCal());
            }
        }

        [Fact]
        public void TheGainTestComparesTheMonitorWithTheSetupFixture()
        {
            Connect();
            RxSetupDialog.GainTestResults gtr = new RxSetupDialog.GainTestResults();
            // PerformGainTest is static and blocks, so it runs on a pool thread with a 60 s limit.
            // A return of 0 means it finished.
            Task<int> run = Task.Run(() => RxSetupDialog.PerformGainTest(gtr, 0));
            Assert.True(run.Wait(60000));
            Assert.Equal(0, run.Result);
            // Fixture channel 2 reads 120 V, and each of the ten monitor channels must match its
            // fixture channel to the volt.
            Assert.Equal(120F, gtr.fixturermsvolts[2], 0);
            for (int c = 0; c < 10; c++)
                Assert.Equal(gtr.fixturermsvolts[c], gtr.rmsvolts[c], 0);
            // Currents must match the fixture's 5 A to a tenth, and every point difference must
            // lie between 0 and 0.5.
            Assert.Equal(5F, gtr.fixturermscurr, 1);
            Assert.All(gtr.rmscurr, i => Assert.Equal(gtr.fixturermscurr, i, 1));
            Assert.All(gtr.currptdiffvals, d => Assert.InRange(d, 0F, 0.5F));
            // The monitor and the fixture read the same room.
            Assert.Equal(gtr.fixturetemp, gtr.temp);
            Assert.Equal(gtr.fixturehum, gtr.hum);
        }

        [Fact]
        public void TheMonitorCountTestReportsItsRate()
        {
            RxSetupDialog dlg = Open();
            try
            {
                Ui(() => Ctl(dlg, "txtBlockSize").Text = "1000");
                Ui(() => Ctl(dlg, "txtReps").Text = "20");
                Click(dlg, "butMonCountTest_Click");
                string box = Box();
                // The report's caption is Complete, followed by a seconds line and a megabits
                // line.
                Assert.StartsWith("Complete: Test Complete.\n   secs: ", box);
                Assert.Contains("\n   mbits: ", box);
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void TheClockDifferenceCountsWholeSeconds()
        {
            RxSetupDialog dlg = Open();
            try
            {
                Click(dlg, "butGetClockDiff_Click");
                // The label stays empty until the handler fills it; then it holds a whole number
                // of seconds that int.Parse must accept.
                WaitUntil(() => Ui(() => Ctl(dlg, "labClockDiff").Text) != "");
                Assert.InRange(int.Parse(Ui(() => Ctl(dlg, "labClockDiff").Text)), 1600, 1751);
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void TheRaidTabFollowsARepairEverySecond()
        {
            RxSetupDialog dlg = Open();
            try
            {
                // The RAID tab is brought forward before the repair starts.
                Ui(() => ((TabControl)Field(dlg, "tabRxSetup")).SelectedTab = (TabPage)Field(dlg, "tabRaid"));
                Click(dlg, "butG6RaidRepair_Click");
                WaitUntil(() => Ui(() => Ctl(dlg, "labG6RaidStateVal").Text) == "Resyncing");
                string progress = Ui(() => Ctl(dlg, "labG6RaidProgressVal").Text);
                Assert.EndsWith("%", progress);
                // Time remaining shows as mm:ss below ten seconds. The progress text must change
                // before the state returns to Clean.
                Assert.Matches("^00:0[0-9]$", Ui(() => Ctl(dlg, "labG6RaidTimeRemVal").Text));
                WaitUntil(() => Ui(() => Ctl(dlg, "labG6RaidProgressVal").Text) != progress);
                WaitUntil(() => Ui(() => Ctl(dlg, "labG6RaidStateVal").Text) == "Clean");
            }
            finally
            {
                Close(dlg);
            }
        }

        [Fact]
        public void AProbesConfigIsWritten()
        {
            // The probe is addressed by the long that IP2Long makes from its dotted form.
            long probe = SiteAnalyzer.Utils.IP2Long(TempProbeDevice.ADDRESS.ToString());
            try
            {
                int stat;
                // A return of 0 and a stat of 0 both mean success. Reading back must then give the
                // id 9 and the broadcast value 1500 that were just set.
                Assert.Equal(0, RxSetupDialog.SetTempProbeConfig(probe, 9, 1500, out stat));
                Assert.Equal(0, stat);
                string ver = "";
                uint id = 0, bcast = 0;
                Assert.Equal(0, RxSetupDialog.GetTempProbeConfig(probe, ref ver, ref id, ref bcast));
                Assert.Equal(9U, id);
                Assert.Equal(1500U, bcast);
            }
            finally
            {
                int stat;
                // Restores id 1 and broadcast 2000 even when an assertion above failed.
                RxSetupDialog.SetTempProbeConfig(probe, 1, 2000, out stat);
            }
        }

        // ---- helpers ----

        /// <summary>
        /// Connects and presses "Jalrono Setup"; the dialog is modal, so the click runs on its own.
        /// </summary>
        RxSetupDialog Open()
        {
            Connect();
            Click(m_Menu, "butRxSetup_Click");
            // WaitForForm returns once the posted click has shown the dialog.
            return (RxSetupDialog)WaitForForm(f => f is RxSetupDialog && f.Visible);
        }

        void Close(Form dlg)
        {
            // An already hidden dialog is left alone, so a finally block after a test that closed
            // the dialog itself does nothing.
            if (!Ui(() => dlg.Visible))
                return;
            // The close is posted to the window's thread, and the wait then confirms that the
            // dialog is hidden.
            m_App.Form.BeginInvoke((Action)(() => dlg.Close()));
            WaitUntil(() => Ui(() => !dlg.Visible));
        }

        void Click(object o, string handler)
        {
            // Handlers are private instance methods found by name and called with a null sender.
            // BeginInvoke returns at once, so a handler that shows a modal box does not block the
            // test thread.
            MethodInfo m = o.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
            m_App.Form.BeginInvoke((Action)(() => m.Invoke(o, new object[] { null, EventArgs.Empty })));
        }

        static Control Ctl(Form f, string name)
        {
            return (Control)Field(f, name);
        }

        /// <summary>
        /// Waits for a message box, closes it and returns "caption: text".
        /// </summary>
        string Box(int secs = 20)
        {
            Form box = null;
            // secs × 20 tries of 50 ms each give secs seconds. The box is recognised as a form
            // whose type is nested in MessageBox.
            for (int i = 0; i < secs * 20 && box == null; i++)
            {
                Thread.Sleep(50);
                box = OpenForms().FirstOrDefault(f => f.GetType().DeclaringType == typeof(MessageBox));
            }
            Assert.True(box != null, "no message box; open: " + string.Join(", ", OpenForms().Select(f => f.GetType().Name)));
            // The caption and the private msgbox_text field are read on the window's thread, and
            // then the box is closed.
            string s = Ui(() => box.Text + ": " + Field(box, "msgbox_text"));
            Ui(() => box.Close());
            return s;
        }

        /// <summary>
        /// Waits for the firmware update's progress window to finish and presses its OK.
        /// </summary>
        void CloseProgress()
        {
            Form prg = WaitForForm(f => f is ProgressDialog && f.Visible);
            // OK becomes enabled when the update has ended, whether it succeeded or was refused.
            WaitUntil(() => Ui(() => Ctl(prg, "butOK").Enabled));
            Ui(() => ((Button)Field(prg, "butOK")).PerformClick());
        }

        /// <summary>
        /// Runs the Offset test, paints its result list and closes it; true when it failed.
        /// </summary>
        bool OffsetTest(RxSetupDialog dlg)
        {
            Click(dlg, "butOffsetTest_Click");
            OffsetTestDialog od = (OffsetTestDialog)WaitForForm(f => f is OffsetTestDialog && f.Visible);
            // Refreshing the list's first child paints the results before the dialog is asked
            // whether the test failed.
            Ui(() => Ctl(od, "c1List1").Controls[0].Refresh());
            bool failed = Ui(() => od.OffsetTestFailed());
            Ui(() => od.Close());
            return failed;
        }

        void SetSampling(ushort state)
        {
            // Each command opens its own Client, and using disposes it, so the helpers share no
            // connection.
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, state);
        }

        /// <summary>
        /// Switches the simulated signal on or off (the debug dialog's SET_ENABLE).
        /// </summary>
        void SetSignal(bool on)
        {
            byte[] rx;
            // The payload is two 4-byte ints from BitConverter: 12, then 1 or 0.
            using (Client c = new Client(m_App.Port))
                c.Cmds.DebugData(c.G3, BitConverter.GetBytes(12).Concat(BitConverter.GetBytes(on ? 1 : 0)).ToArray(), out rx);
        }

        HFLFChanCalType Cal()
        {
            HFLFChanCalType cal = new HFLFChanCalType();
            using (Client c = new Client(m_App.Port))
                Assert.Equal(G3Commands.ReturnCodes.OK, c.Cmds.GetCal(c.G3, ref cal));
            return cal;
        }

        void SaveCal(HFLFChanCalType cal)
        {
            using (Client c = new Client(m_App.Port))
                Assert.Equal(G3Commands.ReturnCodes.OK, c.Cmds.SaveCal(c.G3, cal));
        }

        MSG_SYS_CONFIG Config()
        {
            byte[] buf;
            using (Client c = new Client(m_App.Port))
                c.Cmds.ReadSysConfig(c.G3, out buf);
            // EPAMsg decodes the raw configuration bytes into MSG_SYS_CONFIG.
            return new EPAMsg(0, buf).GetObject<MSG_SYS_CONFIG>();
        }
    }
}
