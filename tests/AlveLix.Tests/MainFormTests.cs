using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MonitorStandIn;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The program's main window on its own UI thread, against the monitor stand-in on a free
    /// loopback port. The views keep their first instance in static fields, so one window serves
    /// every test; closing it at the end must end its UI thread.
    /// </summary>
    public class AppFixture : IDisposable
    {
        public readonly MonitorServer Monitor = new MonitorServer(Path.Combine(Path.GetTempPath(), "alvelix-ui"));
        public readonly int Port;
        public MainForm Form;
        readonly Thread m_Ui;

        public AppFixture()
        {
            Port = Monitor.Start(0);
            ManualResetEvent shown = new ManualResetEvent(false);
            m_Ui = new Thread(() =>
            {
                Form = new MainForm();
                Form.Shown += (s, e) => shown.Set();
                Application.Run(Form);
            });
            m_Ui.SetApartmentState(ApartmentState.STA);
            m_Ui.IsBackground = true;
            m_Ui.Start();
            Assert.True(shown.WaitOne(60000));
        }

        public void Dispose()
        {
            Form.BeginInvoke((Action)(() => Form.Close()));
            bool ended = m_Ui.Join(30000);
            Monitor.Stop();
            Assert.True(ended, "closing the main window did not end its thread");
        }
    }

    public class MainFormTests : IClassFixture<AppFixture>
    {
        readonly AppFixture m_App;
        readonly MainMenu m_Menu;

        public MainFormTests(AppFixture app)
        {
            m_App = app;
            m_Menu = MainForm.m_MainMenu;
            m_App.Monitor.LogsFullBytes = 1024 * 1024;
            if (MainMenu.Connected())
                Press("tspConnect");
            Assert.False(MainMenu.Connected());
            m_App.Monitor.LogsFullBytes = 1024 * 1024;
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 0);
        }

        [Fact]
        public void StartShowsTheMenuAndAnEmptyViewArea()
        {
            Assert.True(Ui(() => m_App.Form.Visible && m_Menu.Visible && m_Menu.Dock == DockStyle.Left));
            Assert.Equal("Connect...", Ui(() => Item("tspConnect").Text));
            Assert.False(Ui(() => Item("tspPhasor").Enabled));
            Assert.All(Ui(() => PaneForms()), f => Assert.True(f == null || !f.Visible));
        }

        [Fact]
        public void ConnectByAddressFillsTheMenuAndEnablesTheViews()
        {
            ConnectByDialog(m_App.Port);
            Assert.True(MainMenu.Connected());
            Assert.Equal("EPA00042 - SITE0001", Ui(() => m_App.Form.Text));
            Assert.Equal("EPA00042", Ui(() => Label("txtSystemID").Text));
            Assert.Equal("SITE0001", Ui(() => Label("txtSiteID").Text));
            Assert.Contains(MainForm.version, Ui(() => Label("labVersion").Text));
            Assert.EndsWith("%", Ui(() => Label("labUsedVal").Text));
            Assert.True(Ui(() => Item("tspPhasor").Enabled && Item("tspMeter").Enabled && Item("tspStartStop").Enabled));
            Assert.Equal("Disconnect", Ui(() => Item("tspConnect").Text));
        }

        [Fact]
        public void AConnectToAClosedPortShowsTheFailureAndLeavesTheIDsEmpty()
        {
            MainForm.m_EPAID = "";
            string box = ConnectByDialog(ProtocolTests.FreePort());
            Assert.Equal("Error", box);
            WaitUntil(() => MainForm.m_MonIPAddr == "");
            Assert.False(MainMenu.Connected());
            Assert.Equal("", MainForm.m_EPAID);
            Assert.Equal("", Ui(() => Label("txtSystemID").Text));
        }

        [Fact]
        public void DisconnectReturnsTheMenuToIdle()
        {
            Connect();
            Press("tspConnect");
            Assert.False(MainMenu.Connected());
            Assert.False(MainForm.GUIConnected());
            Assert.Equal("Connect...", Ui(() => Item("tspConnect").Text));
            Assert.False(Ui(() => Item("tspPhasor").Enabled || Item("tspStartStop").Enabled));
        }

        [Fact]
        public void StartAndStopSwitchTheMonitorsSampling()
        {
            Connect();
            Press("tspStartStop");
            Assert.Equal(1, SampleState());
            // The menu learns the monitor's state from its poll before it offers Stop.
            WaitUntil(() => MainMenu.Sampling() && Ui(() => Item("tspStartStop").Text) == "Stop");
            Press("tspStartStop");
            Assert.Equal(0, SampleState());
            WaitUntil(() => Ui(() => Item("tspStartStop").Text) == "Start");
        }

        [Fact]
        public void FullLogsBlockStart()
        {
            m_App.Monitor.LogsFullBytes = long.MaxValue;
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            Connect();
            Assert.Equal("Logs Full", Ui(() => Label("labUsedVal").Text));
            Assert.Equal("Logs Full", PressExpectingBox("tspStartStop"));
            Assert.Equal(2, SampleState());
        }

        [Fact]
        public void ViewButtonsBringTheirViewIntoTheActivePaneAndTheSplitShowsMorePanes()
        {
            Connect();
            var views = new (string, Form)[] {
                ("tspPhasor", MainForm.m_PhasorForm), ("tspSnapshot", MainForm.m_SnapshotForm),
                ("tspMonSnapshot", MainForm.m_SnapshotForm), ("tspDCWSnapshot", MainForm.m_DCWSnapshotForm),
                ("tspMeter", MainForm.m_MeterForm), ("tspFieldNotes", MainForm.m_FieldNotesForm),
                ("tspRMSVoltsChart", MainForm.m_RMSVoltsChart), ("tspRMSCurrent", MainForm.m_RMSCurrentChart),
                ("tspPeripherals", MainForm.m_PeriphsChart), ("tspACFreq", MainForm.m_ACFreqChart),
                ("tspPowerChart", MainForm.m_PowerChart) };
            foreach (var (button, view) in views)
            {
                Press(button);
                Assert.True(Ui(() => ActiveForm() == view && view.Visible), button);
            }
            SplitContainer outer = (SplitContainer)Field(m_App.Form, "splitOuter");
            SplitContainer inner = (SplitContainer)Field(m_App.Form, "splitInner");
            Ui(() => Combo("cmbMultiWindow").Text = "Triple");
            Assert.False(Ui(() => outer.Panel2Collapsed || inner.Panel2Collapsed));
            Ui(() => Combo("cmbMultiWindow").Text = "Single");
            Assert.True(Ui(() => outer.Panel2Collapsed));
        }

        [Fact]
        public void SourceChangeTellsTheSnapshotView()
        {
            Connect();
            Ui(() => Combo("cmbSource").Text = "Delta");
            Assert.Equal(MainMenu.PowerSourceType.DELTA, MainMenu.GetPowerSource());
            Assert.Equal(MainMenu.PowerSourceType.DELTA, Field(MainForm.m_SnapshotForm, "m_PowerSource"));
            Ui(() => Combo("cmbSource").Text = "Wye");
            Assert.Equal(MainMenu.PowerSourceType.WYE, Field(MainForm.m_SnapshotForm, "m_PowerSource"));
        }

        // ---- helpers: the window lives on its own thread, so everything goes through Invoke ----

        T Ui<T>(Func<T> f) { return (T)m_App.Form.Invoke(f); }
        void Ui(Action a) { m_App.Form.Invoke(a); }

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                if (f != null)
                    return f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        ToolStripItem Item(string name) { return (ToolStripItem)Field(m_Menu, name); }
        Label Label(string name) { return (Label)Field(m_Menu, name); }
        ComboBox Combo(string name) { return (ComboBox)Field(m_Menu, name); }
        Form[] PaneForms() { return (Form[])Field(m_App.Form, "m_PaneForms"); }
        Form ActiveForm() { return PaneForms()[(int)Field(m_App.Form, "m_ActivePane")]; }

        void Press(string name)
        {
            Ui(() => Item(name).PerformClick());
        }

        void Connect()
        {
            MainForm.m_MonIPAddr = "127.0.0.1";
            G3Client.SetDefaultPort(m_App.Port);
            Ui(() => m_Menu.Connect("127.0.0.1"));
            Assert.True(MainMenu.Connected());
        }

        /// <summary>
        /// Clicks Connect..., types 127.0.0.1 and the port into the dialog and presses its Connect.
        /// Returns the caption of a message box that came up afterwards and was closed, or null.
        /// </summary>
        string ConnectByDialog(int port)
        {
            m_App.Form.BeginInvoke((Action)(() => Item("tspConnect").PerformClick()));
            Form dlg = WaitForForm(f => f is ConnectDialog);
            Ui(() =>
            {
                ((ComboBox)Field(dlg, "cmbSystemID")).Text = "127.0.0.1";
                ((TextBox)Field(dlg, "txtPort")).Text = port.ToString();
                ((Button)Field(dlg, "butConnect")).PerformClick();
            });
            return CloseBoxOrWaitIdle();
        }

        string PressExpectingBox(string name)
        {
            m_App.Form.BeginInvoke((Action)(() => Item(name).PerformClick()));
            return CloseBoxOrWaitIdle();
        }

        /// <summary>
        /// Waits until the click has finished; a message box that comes up meanwhile is closed and
        /// its caption returned.
        /// </summary>
        string CloseBoxOrWaitIdle()
        {
            for (int i = 0; i < 600; i++)
            {
                Form box = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && !(f is ConnectDialog)));
                if (box != null)
                {
                    string caption = Ui(() => box.Text);
                    Ui(() => box.Close());
                    return caption;
                }
                bool idle = Ui(() => !Application.OpenForms.Cast<Form>().Any(f => f.Modal));
                if (idle && i > 10)
                    return null;
                Thread.Sleep(50);
            }
            throw new TimeoutException();
        }

        Form WaitForForm(Func<Form, bool> match)
        {
            Form found = null;
            WaitUntil(() => (found = Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(match))) != null);
            return found;
        }

        static void WaitUntil(Func<bool> cond)
        {
            for (int i = 0; i < 300 && !cond(); i++)
                Thread.Sleep(50);
            Assert.True(cond());
        }

        int SampleState()
        {
            ushort state = 9;
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetSampleState(c.G3, ref state);
            return state;
        }

        sealed class Client : IDisposable
        {
            public readonly G3Client G3 = new G3Client("127.0.0.1");
            public readonly G3Commands Cmds = new G3Commands();
            public Client(int port) { G3.SetPort(port); G3.Connect(); }
            public void Dispose() { G3.Disconnect(); }
        }
    }
}
