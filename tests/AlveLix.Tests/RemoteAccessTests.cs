/*
 * Runs the Connect dialog's Remote tab against a local SSH gateway. The Gateway fixture starts it
 * once for the test class and stops it after the last test. The fixture picks a loopback address
 * from the process ID and runs scripts/gateway.sh. It then waits for port 22, backdates one
 * monitor's check-in file, derives the host key fingerprint and points the program's RAServer
 * setting at the address. Each test pins that fingerprint in its constructor. Dispose drops any
 * SSH session and restores the pinned key, sampling, the default port and RALocal.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using MonitorStandIn;
using RxSSHLauncher;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// A remote-access gateway of the test's own (scripts/gateway.sh: OpenSSH, run as root inside the
    /// namespace) on a 127.x address, pointed at by RAServer. Its ./connected holds a monitor that
    /// checked in just now, whose stand-in listens on the gateway-side port, and one silent for two hours.
    /// </summary>
    public sealed class Gateway : IDisposable
    {
        public const string USER = "alvelixgw";
        public const string PASS = "alvelixgw";
        public const string MONID = "EPA04242";
        public const string STALE_MONID = "EPA04243";
        public readonly string Addr;
        public readonly string Fingerprint;
        public readonly MonitorServer Monitor = new MonitorServer(Path.Combine(Path.GetTempPath(), "alvelix-ra"));
        readonly Process m_Sshd;
        readonly string m_Dir;
        readonly object m_OldServer = Registry.GetValue(MainForm.ProgKey, "RAServer", null);

        public Gateway()
        {
            // An address and folder of this test run's own.
            int pid = Process.GetCurrentProcess().Id;
            // The low two bytes of the process ID become the last two octets; for example, PID
            // 4660 (0x1234) gives 127.22.18.52.
            Addr = "127.22." + ((pid >> 8) & 255) + "." + (pid & 255);
            m_Dir = Path.Combine(Path.GetTempPath(), "alvelix-gateway-" + pid);
            string root = Path.GetDirectoryName(typeof(Gateway).Assembly.Location);
            // Walks up from the test assembly's folder until it finds the directory holding
            // scripts/gateway.sh, and the script runs from there.
            while (!File.Exists(Path.Combine(root, "scripts", "gateway.sh")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            // The folder is single-quoted for bash. Standard error is redirected and read
            // asynchronously, so the script's output cannot fill the pipe and stall it.
            m_Sshd = Process.Start(new ProcessStartInfo("bash", string.Join(" ", "scripts/gateway.sh", Addr, "'" + m_Dir + "'", USER, PASS, MONID, STALE_MONID))
                { WorkingDirectory = root, UseShellExecute = false, RedirectStandardError = true });
            m_Sshd.BeginErrorReadLine();
            // Tries port 22 every 100 ms; once i reaches 100 the filter no longer matches, so the
            // next SocketException propagates and the fixture fails.
            for (int i = 0; ; i++)
            {
                try
                {
                    new TcpClient(Addr, 22).Close();
                    break;
                }
                catch (SocketException) when (i < 100)
                {
                    Thread.Sleep(100);
                }
            }
            // Backdating STALE_MONID's check-in file by two hours makes that monitor one silent
            // for more than an hour.
            File.SetLastWriteTimeUtc(Path.Combine(m_Dir, "home", "connected", STALE_MONID), DateTime.UtcNow.AddHours(-2));
            // hostkey.pub holds the type, the base64 key and a comment. The decoded key blob is
            // hashed with MD5 and written as uppercase hex with no dashes.
            byte[] key = Convert.FromBase64String(File.ReadAllText(Path.Combine(m_Dir, "hostkey.pub")).Split(' ')[1]);
            Fingerprint = BitConverter.ToString(MD5.Create().ComputeHash(key)).Replace("-", "");
            // Port 24242 is the one the remote connect test finds forwarded to local port 34242.
            Monitor.Start(24242);
            // The field initializer has already saved the old RAServer value, and Dispose writes
            // it back, or an empty string if there was none.
            Registry.SetValue(MainForm.ProgKey, "RAServer", Addr);
        }

        public void Dispose()
        {
            m_Sshd.Kill();
            Monitor.Stop();
            Directory.Delete(m_Dir, true);
            Registry.SetValue(MainForm.ProgKey, "RAServer", m_OldServer ?? "");
        }
    }

    /// <summary>
    /// The Connect dialog's Remote tab against the gateway. The tests pin the gateway's own host key
    /// in place of the product's, as a run against it is refused at that check.
    /// </summary>
    [Collection("App")]
    public class RemoteAccessTests : ConnectDialogTests, IClassFixture<Gateway>, IDisposable
    {
        /// <summary>
        /// Holds the fingerprint pinned at class load so every test can restore it.
        /// </summary>
        static readonly string PINNED = SSHConnection.strRxFingerPrint_ed25519;

        public RemoteAccessTests(AppFixture app, Gateway gateway) : base(app)
        {
            // The gateway's fingerprint is pinned for each test instance, and any session a
            // previous test left is dropped first.
            SSHConnection.strRxFingerPrint_ed25519 = gateway.Fingerprint;
            MainForm.RADisconnect();
        }

        public void Dispose()
        {
            MainForm.RADisconnect();
            SSHConnection.strRxFingerPrint_ed25519 = PINNED;
            // Stops sampling on the gateway-side monitor, which the remote connect test switches
            // on.
            using (Client c = new Client(24242))
                c.Cmds.SetSampleState(c.G3, 0);
            MainForm.m_InHouse = false;
            // Points the default client port back at the fixture's monitor after a remote connect.
            G3Client.SetDefaultPort(m_App.Port);
            Registry.SetValue(MainForm.ProgKey, "RALocal", 0);
        }

        /// <summary>
        /// Opens the dialog on the Remote tab, types the login and presses its Connect.
        /// </summary>
        ConnectDialog Login(string pass)
        {
            ConnectDialog dlg = OpenDialog(1);
            Ui(() =>
            {
                ((TextBox)Field(dlg, "txtRAUser")).Text = Gateway.USER;
                ((TextBox)Field(dlg, "txtRAPassword")).Text = pass;
            });
            // BeginInvoke runs the click on the dialog's thread without the test waiting for it,
            // so the test can then watch for the result or for a failure box.
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butRAConnect")).PerformClick()));
            return dlg;
        }

        string[] Listed(ConnectDialog dlg)
        {
            C1FlexGrid grid = (C1FlexGrid)Field(dlg, "gridRAMonitors");
            // Row 0 is the header, so rows 1 to Count-1 are read, each as MonID, SiteID and Status
            // joined by spaces.
            return Ui(() => Enumerable.Range(1, grid.Rows.Count - 1).Select(r => grid.Rows[r]["MonID"] + " " + grid.Rows[r]["SiteID"] + " " + grid.Rows[r]["Status"]).ToArray());
        }

        [Fact]
        public void RemoteLoginListsTheMonitorsTheGatewayHolds()
        {
            // The eye buttons show and hide the password.
            ConnectDialog dlg = OpenDialog(1);
            TextBox pass = (TextBox)Field(dlg, "txtRAPassword");
            Ui(() => ((TextBox)Field(dlg, "txtRAUser")).Text = Gateway.USER);
            Ui(() => pass.Text = Gateway.PASS);
            // PasswordChar '\0' shows the text in plain; '*' masks it again.
            Assert.Equal('\0', Ui(() => { ((Button)Field(dlg, "butShowPass")).PerformClick(); return pass.PasswordChar; }));
            Assert.Equal('*', Ui(() => { ((Button)Field(dlg, "butHidePass")).PerformClick(); return pass.PasswordChar; }));
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butRAConnect")).PerformClick()));
            Button login = (Button)Field(dlg, "butRAConnect");
            WaitUntil(() => Ui(() => login.Text) == "Disconnect");
            Assert.True(MainForm.m_mySSH.SSH_isConnected);
            Assert.Equal(new[] { Gateway.MONID + " SITE0001 Halted" }, Listed(dlg));

            // Those silent for an hour show to a super user only; a monitor that does not answer
            // through its forward shows N/A.
            MainForm.m_InHouse = true;
            Ui(() =>
            {
                ClickRow((C1FlexGrid)Field(dlg, "gridRAMonitors"), 1, false);
                ((Button)Field(dlg, "butSearchMonList")).PerformClick();
            });
            Assert.Equal(new[] { Gateway.MONID + " SITE0001 Halted", Gateway.STALE_MONID + " N/A N/A" }, Listed(dlg));

            // The password is kept protected in the registry.
            Ui(() => ((Button)Field(dlg, "butCancel")).PerformClick());
            // The stored value differs from the typed password. Clearing the in-memory copies and
            // reopening the dialog shows the password is read back from the registry.
            Assert.NotEqual(Gateway.PASS, Registry.GetValue(MainForm.ProgKey, "RAMonPass", ""));
            MainForm.m_RAMonUser = MainForm.m_RAMonPass = "";
            dlg = OpenDialog(1);
            Assert.Equal(Gateway.PASS, Ui(() => ((TextBox)Field(dlg, "txtRAPassword")).Text));
            Ui(() => ((Button)Field(dlg, "butCancel")).PerformClick());
        }

        [Fact]
        public void RemoteConnectGoesThroughThePortForwardAndDisconnectEndsTheSession()
        {
            ConnectDialog dlg = Login(Gateway.PASS);
            C1FlexGrid grid = (C1FlexGrid)Field(dlg, "gridRAMonitors");
            // Two rows means the header plus the one monitor that checked in recently.
            WaitUntil(() => Ui(() => grid.Rows.Count) == 2);
            using (Client c = new Client(24242))
                c.Cmds.SetSampleState(c.G3, 1);
            Ui(() =>
            {
                ClickRow(grid, 1, false);
                ((Button)Field(dlg, "butConnect")).PerformClick();
            });
            // A null return shows the connect raised no message box.
            Assert.Null(CloseBoxOrWaitIdle());
            Assert.True(MainMenu.Connected());
            Assert.True(MainForm.m_RARemoteConnected);
            Assert.Equal("127.0.0.1", MainForm.m_MonIPAddr);
            Assert.Contains(MainForm.m_mySSH.GetMyActivePortForwards(), f => f.BoundPort == 34242 && f.Port == 24242);
            WaitUntil(() => MainMenu.Sampling());

            // Pressing Connect while connected ends the monitor connection, but the Remote tab
            // still shows the SSH session as up.
            Press("tspConnect");
            dlg = OpenDialog(1);
            Button login = (Button)Field(dlg, "butRAConnect");
            Assert.Equal("Disconnect", Ui(() => login.Text));
            Ui(() => login.PerformClick());
            Assert.Null(MainForm.m_mySSH);
            Assert.False(MainForm.m_RARemoteConnected);
            Assert.Equal("Connect", Ui(() => login.Text));
            Ui(() => ((Button)Field(dlg, "butCancel")).PerformClick());
        }

        [Fact]
        public void RemoteLoginFailuresShowTheReason()
        {
            // A wrong password, then a gateway whose key is not the pinned one.
            foreach (bool otherKey in new[] { false, true })
            {
                // The second pass pins PINNED again, so the gateway's own key fails the
                // fingerprint check.
                if (otherKey)
                    SSHConnection.strRxFingerPrint_ed25519 = PINNED;
                ConnectDialog dlg = Login(otherKey ? Gateway.PASS : "wrong");
                // The failure appears as a modal form other than the dialog, and its message is
                // read from that form's msgbox_text field.
                Form box = WaitForForm(f => f.Modal && !(f is ConnectDialog));
                string reason = otherKey ? "Key exchange negotiation failed." : "Permission denied (password).";
                Assert.Equal("Remote Access connect failed.\n" + reason, Ui(() => Field(box, "msgbox_text")));
                Ui(() => box.Close());
                // A failed login leaves no session and an empty monitor list.
                Assert.Null(MainForm.m_mySSH);
                Assert.Empty(Listed(dlg));
                Ui(() => ((Button)Field(dlg, "butCancel")).PerformClick());
            }
        }
    }
}
