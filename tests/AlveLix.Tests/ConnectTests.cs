using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using SiteAnalyzer;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// Opens the Connect dialog from the menu and clicks its grids' rows.
    /// </summary>
    public abstract class ConnectDialogTests : AppTests
    {
        protected ConnectDialogTests(AppFixture app) : base(app)
        {
        }

        /// <summary>
        /// Opens the dialog from the menu on the tab given (0 Local, 1 Remote).
        /// </summary>
        protected ConnectDialog OpenDialog(int tab)
        {
            m_App.Form.BeginInvoke((Action)(() => Item("tspConnect").PerformClick()));
            ConnectDialog dlg = (ConnectDialog)WaitForForm(f => f is ConnectDialog);
            Ui(() => ((TabControl)Field(dlg, "tabLocalRemote")).SelectedIndex = tab);
            return dlg;
        }

        /// <summary>
        /// A left click on a grid row, as the mouse gives it (the pointer is moved there too), and a
        /// second one that makes it a double click.
        /// </summary>
        protected static void ClickRow(C1FlexGrid grid, int row, bool twice)
        {
            int y = Enumerable.Range(0, grid.Height).First(v => grid.HitTest(20, v).Row == row);
            Cursor.Position = grid.PointToScreen(new Point(20, y));
            MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, 20, y, 0);
            foreach (string on in twice ? new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick", "OnDoubleClick" } : new[] { "OnMouseDown", "OnMouseUp", "OnMouseClick" })
                typeof(Control).GetMethod(on, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { e });
        }
    }

    /// <summary>
    /// The Connect dialog's Local tab (the monitors that answer the discovery broadcast, which needs
    /// the namespace), its address entry, and the remote switch.
    /// </summary>
    [Collection("App")]
    public class ConnectTests : ConnectDialogTests
    {
        public ConnectTests(AppFixture app) : base(app)
        {
        }

        [Fact]
        public void LocalListShowsTheMonitorsThatAnswerTheBroadcast()
        {
            string site = "";
            using (Client c = new Client(m_App.Port))
                c.Cmds.GetCurrSiteID(c.G3, ref site);
            ConnectDialog dlg = OpenDialog(0);
            C1FlexGrid grid = (C1FlexGrid)Field(dlg, "gridMonitors");
            WaitUntil(() => Ui(() => grid.Rows.Count == 2 && (string)grid.Rows[1]["Status"] == "Halted"));
            Assert.Equal("EPA00042", Ui(() => grid.Rows[1]["MonID"]));
            Assert.Equal("127.0.0.1", Ui(() => Utils.LongToIP((long)grid.Rows[1]["IPAddr"])));
            Assert.Equal(site, Ui(() => grid.Rows[1]["SiteID"]));

            // Refresh asks again.
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            Ui(() => ((Button)Field(dlg, "butSearchMonList")).PerformClick());
            WaitUntil(() => Ui(() => (string)grid.Rows[1]["Status"]) == "Sampling");

            // The sort goes to the registry when the dialog closes; a click takes the row's address
            // and a double click connects to it.
            Ui(() =>
            {
                grid.Sort(SortFlags.Descending, 2);
                ((ComboBox)Field(dlg, "cmbSystemID")).Text = "";
                ((TextBox)Field(dlg, "txtPort")).Text = m_App.Port.ToString();
                ClickRow(grid, 1, false);
            });
            Assert.Equal("127.0.0.1", Ui(() => ((ComboBox)Field(dlg, "cmbSystemID")).Text));
            Ui(() => ClickRow(grid, 1, true));
            Assert.Null(CloseBoxOrWaitIdle());
            Assert.True(MainMenu.Connected());
            Assert.Equal("127.0.0.1", MainForm.m_MonIPAddr);
            Assert.Equal(2, Registry.GetValue(MainForm.ProgKey, "MonSortCol", 0));
            Assert.Equal(1, Registry.GetValue(MainForm.ProgKey, "MonSortOrder", 0));
        }

        [Fact]
        public void AddressEntryRefusesABlankAddressAndKeepsTheLastAddressesFirst()
        {
            Utils.SaveIPAddrList(new List<string> { "127.0.0.7", "127.0.0.1" });
            ConnectDialog dlg = OpenDialog(0);
            ComboBox cmb = (ComboBox)Field(dlg, "cmbSystemID");
            Assert.Equal(new object[] { "127.0.0.7", "127.0.0.1" }, Ui(() => cmb.Items.Cast<object>().ToArray()));

            Ui(() => cmb.Text = " ");
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butConnect")).PerformClick()));
            Assert.Equal("Error", CloseBoxOrWaitIdle());
            Assert.True(Ui(() => dlg.Visible));

            // Enter connects to the address typed, which goes to the top of the list once.
            Ui(() =>
            {
                cmb.Text = "127.0.0.1";
                ((TextBox)Field(dlg, "txtPort")).Text = m_App.Port.ToString();
            });
            dlg.BeginInvoke((Action)(() => typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(cmb, new object[] { new KeyPressEventArgs('\r') })));
            Assert.Null(CloseBoxOrWaitIdle());
            Assert.True(MainMenu.Connected());
            List<string> list = null;
            Utils.GetIPAddrList(ref list);
            Assert.Equal(new[] { "127.0.0.1", "127.0.0.7" }, list);

            // An empty Port box gives the monitor's own port.
            Press("tspConnect");
            ConnectDialog again = Ui(() => { ConnectDialog d = new ConnectDialog(); d.Show(); return d; });
            Ui(() => ((Button)Field(again, "butConnect")).PerformClick());
            Assert.Equal(6606, typeof(G3Client).GetField("m_DefaultPort", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null));
            Assert.Equal("127.0.0.1", again.GetSystemID());
        }

        [Fact]
        public void RemoteModeConnectsStraightToTheLoopbackAddress()
        {
            MainForm.m_RemoteMode = true;
            try
            {
                G3Client.SetDefaultPort(m_App.Port);
                Press("tspConnect");
                Assert.True(MainMenu.Connected());
                Assert.Equal("127.0.0.1", MainForm.m_MonIPAddr);
                Assert.Empty(OpenForms().OfType<ConnectDialog>());
            }
            finally
            {
                MainForm.m_RemoteMode = false;
            }
        }
    }
}
