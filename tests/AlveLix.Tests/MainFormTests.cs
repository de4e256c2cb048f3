/*
 * Drives the running main form through its menu and checks what the menu, labels and view panes
 * show before, during and after a connection to the fixture's monitor server. Each test reads or
 * sets controls through helpers it inherits (Ui, Item, Label, Combo, Field), and most first
 * connect with Connect or ConnectByDialog. Where a state only changes after a background poll, the
 * test waits with WaitUntil instead of asserting at once. The App collection is shared with the
 * peripheral and remote-access tests, so xUnit never runs them alongside each other against the
 * same form and monitor.
 */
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
    [Collection("App")]
    public class MainFormTests : AppTests
    {
        public MainFormTests(AppFixture app) : base(app)
        {
        }

        [Fact]
        public void StartShowsTheMenuAndAnEmptyViewArea()
        {
            Assert.True(Ui(() => m_App.Form.Visible && m_Menu.Visible && m_Menu.Dock == DockStyle.Left));
            Assert.Equal("Connect...", Ui(() => Item("tspConnect").Text));
            Assert.False(Ui(() => Item("tspPhasor").Enabled));
            // At start a pane may hold no form yet, so either a null entry or a hidden form counts
            // as an empty pane.
            Assert.All(Ui(() => PaneForms()), f => Assert.True(f == null || !f.Visible));
        }

        [Fact]
        public void ConnectByAddressFillsTheMenuAndEnablesTheViews()
        {
            // Connects through the Connect dialog at the fixture's port, so it is the dialog path
            // that fills the menu.
            ConnectByDialog(m_App.Port);
            Assert.True(MainMenu.Connected());
            // The title joins the system ID and the site ID with " - ", the same two values the
            // labels below show.
            Assert.Equal("EPA00042 - SITE0001", Ui(() => m_App.Form.Text));
            Assert.Equal("EPA00042", Ui(() => Label("txtSystemID").Text));
            Assert.Equal("SITE0001", Ui(() => Label("txtSiteID").Text));
            Assert.Contains(MainForm.version, Ui(() => Label("labVersion").Text));
            // While the logs are not full, the used-space label shows a percentage;
            // FullLogsBlockStart shows it reads "Logs Full" otherwise.
            Assert.EndsWith("%", Ui(() => Label("labUsedVal").Text));
            Assert.True(Ui(() => Item("tspPhasor").Enabled && Item("tspMeter").Enabled && Item("tspStartStop").Enabled));
            Assert.Equal("Disconnect", Ui(() => Item("tspConnect").Text));
        }

        [Fact]
        public void AConnectToAClosedPortShowsTheFailureAndLeavesTheIDsEmpty()
        {
            // The ID is cleared first so that one left by an earlier test cannot satisfy the
            // empty-ID checks below.
            MainForm.m_EPAID = "";
            // FreePort gives a port nothing listens on, and ConnectByDialog returns the caption of
            // the box the failure raises.
            string box = ConnectByDialog(ProtocolTests.FreePort());
            Assert.Equal("Error", box);
            // The monitor address is waited for, not read at once, because it is emptied only
            // after the box is dealt with.
            WaitUntil(() => MainForm.m_MonIPAddr == "");
            Assert.False(MainMenu.Connected());
            Assert.Equal("", MainForm.m_EPAID);
            Assert.Equal("", Ui(() => Label("txtSystemID").Text));
        }

        [Fact]
        public void DisconnectReturnsTheMenuToIdle()
        {
            Connect();
            // After a connect the same button reads Disconnect, so pressing it again ends the
            // connection.
            Press("tspConnect");
            Assert.False(MainMenu.Connected());
            // Both the menu's and the form's connection flags must drop.
            Assert.False(MainForm.GUIConnected());
            Assert.Equal("Connect...", Ui(() => Item("tspConnect").Text));
            Assert.False(Ui(() => Item("tspPhasor").Enabled || Item("tspStartStop").Enabled));
        }

        [Fact]
        public void StartAndStopSwitchTheMonitorsSampling()
        {
            Connect();
            Press("tspStartStop");
            // SampleState reads the monitor's own state, so the start has reached the monitor even
            // though the menu's text has not changed yet.
            Assert.Equal(1, SampleState());
            // The menu learns the monitor's state from its poll before it offers Stop.
            WaitUntil(() => MainMenu.Sampling() && Ui(() => Item("tspStartStop").Text) == "Stop");
            Press("tspStartStop");
            Assert.Equal(0, SampleState());
            // Stop likewise shows in the button only after a poll, hence the wait for "Start".
            WaitUntil(() => Ui(() => Item("tspStartStop").Text) == "Start");
        }

        [Fact]
        public void FullLogsBlockStart()
        {
            // Setting LogsFullBytes to long.MaxValue puts the monitor into the logs-full condition
            // the label and the Start press check for.
            m_App.Monitor.LogsFullBytes = long.MaxValue;
            // Sampling is switched on directly with a client before the program connects, so the
            // program finds the monitor already sampling.
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            Connect();
            Assert.Equal("Logs Full", Ui(() => Label("labUsedVal").Text));
            Assert.Equal("Logs Full", PressExpectingBox("tspStartStop"));
            // The refused start leaves the monitor's state at 2, neither the 0 nor the 1 the
            // Start/Stop test switches between.
            Assert.Equal(2, SampleState());
        }

        [Fact]
        public void ViewButtonsBringTheirViewIntoTheActivePaneAndTheSplitShowsMorePanes()
        {
            Connect();
            // Each button is paired with the form it must put into the active pane; tspSnapshot
            // and tspMonSnapshot both lead to the same snapshot form.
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
                // The button name is passed as the assertion message, so a failure names the view
                // that did not appear.
                Assert.True(Ui(() => ActiveForm() == view && view.Visible), button);
            }
            SplitContainer outer = (SplitContainer)Field(m_App.Form, "splitOuter");
            SplitContainer inner = (SplitContainer)Field(m_App.Form, "splitInner");
            // Triple opens the second panel of both the outer and the inner split; Single
            // collapses the outer one's again.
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
            // The snapshot form's private field is read as well, showing the choice reaches that
            // view and is not only kept by the menu.
            Assert.Equal(MainMenu.PowerSourceType.DELTA, Field(MainForm.m_SnapshotForm, "m_PowerSource"));
            Ui(() => Combo("cmbSource").Text = "Wye");
            Assert.Equal(MainMenu.PowerSourceType.WYE, Field(MainForm.m_SnapshotForm, "m_PowerSource"));
        }
    }
}
