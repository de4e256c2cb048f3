/*
 * Drives the Setup dialog against a MonitorServer that each test builds fresh in its own temp
 * folder. The default port is switched to that server and switched back in Dispose. Open presses
 * the Setup menu item and waits for the site list thread. Handlers then run on the window's thread
 * through Start, Do and Call, while Finish polls from the test thread, answers each message box,
 * fills any file dialog and returns the box texts for comparison. Results are checked by reading
 * the monitor back through m_Cl after Close, which waits until the menu has taken the dialog's
 * results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1List;
using MonitorStandIn;
using SitePrep;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// The Setup dialog's jobs, opened from the main window's Setup... against a monitor stand-in
    /// of the test's own, so the sites and settings it changes start fresh each time.
    /// </summary>
    [Collection("App")]
    public class SetupTests : AppTests, IDisposable
    {
        /// <summary>
        /// xUnit makes one instance for each test, so every test gets a new monitor of its own.
        /// </summary>
        readonly MonitorServer m_Mon;
        readonly Client m_Cl;

        public SetupTests(AppFixture app) : base(app)
        {
            // The folder is deleted first so that sites and settings from an earlier run are gone.
            string dir = Path.Combine(Path.GetTempPath(), "alvelix-setup");
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
            m_Mon = new MonitorServer(dir);
            // Port 0 lets the system choose a free port, which Start returns.
            int port = m_Mon.Start(0);
            MainForm.m_MonIPAddr = "127.0.0.1";
            // New G3 clients default to this port; Dispose puts back the shared monitor's port.
            G3Client.SetDefaultPort(port);
            Ui(() => m_Menu.Connect("127.0.0.1"));
            Assert.True(MainMenu.Connected());
            // A second connection serves the test's own reads and writes, alongside the menu's
            // connection.
            m_Cl = new Client(port);
        }

        public void Dispose()
        {
            // The client and the menu's connection are dropped before the port is restored and the
            // server stops.
            m_Cl.Dispose();
            Disconnect();
            G3Client.SetDefaultPort(m_App.Port);
            m_Mon.Stop();
        }

        [Fact]
        public void OpenFillsTheDialogFromTheMonitor()
        {
            // OLDSITE sorts before SITE0001, the monitor's current site, which therefore appears
            // second.
            m_Mon.SiteDir("OLDSITE");
            int stat = 0;
            // A static address set beforehand must appear in the Ethernet field.
            m_Cl.Cmds.SetNetConfig(m_Cl.G3, new MSG_NETCONFIG { autoip = 0, ipaddress = "10.0.0.9", subnetmask = "255.0.0.0", gateway = "10.0.0.1" }, ref stat);
            SetupDialog d = Open();
            C1List sites = Get<C1List>(d, "c1List1");
            Assert.Equal(new[] { "OLDSITE", "SITE0001" }, Ui(() => Enumerable.Range(0, sites.ListCount).Select(i => sites.GetItemText(i, 0)).ToArray()));
            // The second column of the current site's row must be filled in.
            Assert.NotEqual("", Ui(() => sites.GetItemText(1, 1)));
            Assert.Equal("Current Site ID: SITE0001", Text(d, "labCurrSiteID"));
            Assert.Equal("5", Text(d, "edRMSLogRate"));
            Assert.Equal("Mins", Text(d, "butRMSVI_MS"));
            Assert.Equal("60", Text(d, "txtQuietTime"));
            Assert.Equal("10.0.0.9", Text(d, "ctrEthIPAddress"));
            Assert.StartsWith("Used: ", Text(d, "txtPercFull"));
            Assert.Matches("(Hours|Days) - ", Text(d, "txtEstDuration"));
            Close(d);
        }

        [Fact]
        public void NewSiteStartsItContinuesItAndTheCloseBoxCancels()
        {
            SetupDialog d = Open();
            // An existing site, in any case, is continued in its own folder.
            Assert.Equal(new[] { "Site folder already exists.\n\nContinue logging in this folder?" }, NewSite(d, "butNewSite_Click", "site0001", DialogResult.Yes));
            // Answering Yes continues logging in SITE0001, spelled as the monitor spells it.
            Assert.Equal("SITE0001", Config().siteid);
            // A new name shows no box and becomes both a listed site and the current site.
            Assert.Empty(NewSite(d, "butNewSite_Click", "PUMP-A", DialogResult.OK));
            Assert.Contains("PUMP-A", SiteList());
            Assert.Equal("PUMP-A", Config().siteid);
            // The title-bar X leaves the site as it was.
            Assert.Empty(NewSite(d, "butNewSite_Click", null, DialogResult.OK));
            Assert.Equal("PUMP-A", Config().siteid);
            Close(d);
            // After OK, MainForm holds the new site as well.
            Assert.Equal("PUMP-A", MainForm.m_SiteID);
        }

        [Fact]
        public void DeleteSiteAndClearLogsRemoveSites()
        {
            m_Mon.SiteDir("OLDSITE");
            m_Mon.SiteDir("OTHER");
            SetupDialog d = Open();
            // Index 0 is OLDSITE, the first entry in the sorted list.
            Ui(() => Get<C1List>(d, "c1List1").SelectedIndex = 0);
            // The delete asks for confirmation first and then reports completion; both boxes are
            // answered OK.
            Assert.Equal(new[] { "Delete Site: OLDSITE", "Delete Site Complete." }, Do(() => Click(d, "butDeleteSite"), DialogResult.OK));
            Assert.Equal(new[] { "OTHER", "SITE0001" }, SiteList());
            // The site list is refilled on a thread, and the clear must wait until that thread has
            // finished.
            WaitUntil(() => Ui(() => Get<C1List>(d, "c1List1").ListCount) == 2 && !(bool)Field(d, "m_UpdateSiteListActive"));
            // Clear Logs opens a modal confirmation, so the handler is started without waiting and
            // its button is pressed from here.
            Func<bool> done = Start(() => Call(d, "butClearLogs_Click"));
            Form confirm = WaitForForm(f => f is ConfClearLogsDialog);
            Ui(() => Get<Button>(confirm, "butClear").PerformClick());
            Assert.Contains("Clear Logs Complete.", Finish(done, DialogResult.OK));
            // The current site's folder is there again as soon as the monitor logs to it.
            Assert.Equal(new[] { "SITE0001" }, SiteList());
            Close(d);
        }

        [Fact]
        public void ViewEventLogConvertsTheSitesEventLog()
        {
            // The event log is written as a file header followed by one entry: a uint time, an int
            // id and a length-prefixed string.
            using (BinaryWriter bw = new BinaryWriter(File.Create(m_Mon.SiteFile("SITE0001", EventLogFile.EVENTLOG_FNAME))))
            {
                new FileHeader { m_EPAID = "EPA00042", m_SiteID = "SITE0001" }.WriteBinaryHeader(bw);
                bw.Write(1700000000u);
                bw.Write(7);
                bw.Write("Sag on L1");
            }
            string log = Path.Combine(Path.GetTempPath(), EventLogFile.EVENTLOG_ASCII_FNAME);
            // The ASCII output is deleted first, so the text read afterwards is the newly
            // converted one.
            File.Delete(log);
            SetupDialog d = Open();
            Ui(() => Get<C1List>(d, "c1List1").SelectedIndex = 0);
            Assert.Empty(Do(() => Click(d, "butViewEventLog")));
            // The converted line ends with the id and the text, separated by tabs.
            Assert.EndsWith("\t7\tSag on L1", File.ReadAllText(log).Trim());
            Close(d);
        }

        [Fact]
        public void LogRatesAndTriggersReachTheMonitorsConfig()
        {
            SetupDialog d = Open();
            // The estimated duration depends on the RMS rate, so it changes when the rate goes
            // from 5 to 1.
            string estimate = Text(d, "txtEstDuration");
            Edit(d, "edRMSLogRate", "1");
            Assert.NotEqual(estimate, Text(d, "txtEstDuration"));
            // Secs/Mins reads the number in the other unit, for V and I alike.
            Assert.Empty(Do(() => Click(d, "butRMSVI_MS")));
            // Sag start is typed as a percentage: 6 is stored as 0.06.
            Edit(d, "edSagStart", "6");
            Close(d);
            MSG_SYS_CONFIG cfg = Config();
            Assert.Equal(1, cfg.rmsvlograte);
            Assert.Equal(1, cfg.rmsclograte);
            Assert.Equal(0.06F, cfg.sagstart, 4);
        }

        [Fact]
        public void EachValidatorRefusesAValueOutOfRange()
        {
            SetupDialog d = Open();
            // A log that is off takes any rate.
            bool ok = false;
            Assert.Empty(Do(() => ok = (bool)Call(d, "ValidateHarmsLogRate", 9)));
            Assert.True(ok);
            // Ticking these turns on the logs whose rates and limits are validated below.
            foreach (string box in new[] { "chkPower", "chkHarms", "chkTHD", "chkSymmComp", "chkEnablePS" })
                Ui(() => Get<CheckBox>(d, box).Checked = true);
            // Each value sits just outside its validator's range. Every call must return false and
            // show exactly one box, and the validator's name labels the failure.
            object[][] cases =
            {
                new object[] { "ValidateHFMin", 9 }, new object[] { "ValidateShapeMin", 201 }, new object[] { "Validate0VHFMin", 0 },
                new object[] { "Validate0VShapeMin", 5001 }, new object[] { "ValidateSagStart", 31F }, new object[] { "ValidateSagEnd", 0.5F },
                new object[] { "ValidateSurgeStart", 31F }, new object[] { "ValidateSurgeEnd", 0F }, new object[] { "ValidateGCurrThresh", 101F },
                new object[] { "ValidateGCurrLimit", 0 }, new object[] { "ValidateRMSVILogRate", 1801 }, new object[] { "ValidateACFreqLogRate", 0 },
                new object[] { "ValidatePowerLogRate", 0 }, new object[] { "ValidateHarmsLogRate", 9 }, new object[] { "ValidateTHDLogRate", 9 },
                new object[] { "ValidateSymmCompLogRate", 0 }, new object[] { "ValidatePALogRate", 9 }, new object[] { "ValidatePeriphLogRate", 3 },
                new object[] { "ValidateSwellPreBuff", 11 }, new object[] { "ValidateSwellPostBuff", 0 }, new object[] { "ValidateSwellMaxDur", 2401 },
                new object[] { "ValidateACFreqBand", 0.4F }, new object[] { "ValidateACFreqTime", 9 }, new object[] { "ValidatePSTime", 61 },
                new object[] { "ValidateVoltLimit", 1001 }, new object[] { "ValidateVoltRenomLimit", 9 }, new object[] { "ValidateCurrTrig", 0.5F },
                new object[] { "ValidateCurrLimit", 0 }, new object[] { "ValidateCurrRenomLimit", 1 }, new object[] { "ValidateCurrSettle", 101 },
                new object[] { "ValidateMedVoltMult", 3001F }, new object[] { "ValidateMedCurrMult", 3001F }, new object[] { "ValidateNTPTimeout", 61 },
                new object[] { "ValidateQuietTime", 1 }, new object[] { "ValidateAlarmSagSurge", 4F }, new object[] { "ValidateTempMinMax", 121 },
                new object[] { "ValidateHumMinMax", 101 }, new object[] { "ValidateAirPMinMax", -76 }, new object[] { "ValidateLogsFull", 91 },
                new object[] { "ValidateTrans0V", 1001 }, new object[] { "ValidateTransSplit", 1001 }, new object[] { "ValidateTransLowHigh", -1 },
                new object[] { "ValidateAlarmEmailSubject", new string('s', 65) },
            };
            foreach (object[] c in cases)
            {
                ok = true;
                List<string> boxes = Do(() => ok = (bool)Call(d, (string)c[0], c[1]));
                Assert.False(ok, (string)c[0]);
                Assert.Single(boxes);
            }
            // The shutdown message is checked with in-house mode off, where the range reads 5 to
            // 600 s.
            Assert.False(MainForm.m_InHouse);
            Assert.Equal(new[] { "The Shutdown Time must be between 5 and 600 secs." }, Do(() => ok = (bool)Call(d, "ValidateShutdownTime", 4)));
            Assert.False(ok);
            Close(d);
        }

        [Fact]
        public void TimeZoneAndSetTimeMoveTheMonitorsClock()
        {
            SetupDialog d = Open();
            // The zone furthest east: the clock moves forward, past the site's last log entry.
            List<TimeZoneInfo> zones = (List<TimeZoneInfo>)Field(d, "m_TimeZones");
            // The last zone in m_TimeZones is the one furthest east.
            int east = zones.Count - 1;
            Assert.Empty(Do(() => Get<ComboBox>(d, "cmbTimeZone").SelectedIndex = east));
            Assert.Empty(Do(() => Click(d, "butSetTime")));
            Assert.Empty(Do(() => Click(d, "butGetTime")));
            DateTime shown = DateTime.ParseExact(Text(d, "edMonitorTime"), "MM/dd/yy HH:mm:ss", CultureInfo.InvariantCulture);
            // The time read back is UTC plus that zone's base offset, to within a minute.
            Assert.InRange((shown - DateTime.UtcNow - zones[east].BaseUtcOffset).TotalMinutes, -1, 1);
            // The zone furthest west would put the clock before that entry.
            Assert.Single(Do(() => Get<ComboBox>(d, "cmbTimeZone").SelectedIndex = 0));
            Assert.Equal(east, Ui(() => Get<ComboBox>(d, "cmbTimeZone").SelectedIndex));
            Close(d);
        }

        [Fact]
        public void PeripheralsAddedNotedAndRemovedReachTheMonitor()
        {
            SetupDialog d = Open();
            // Setting Checked raises no Click, so the handler is called by hand; enablewireless
            // then reads 2.
            Ui(() => Get<CheckBox>(d, "chkEnableWireless").Checked = true);
            Call(d, "chkEnableWireless_Click", d, EventArgs.Empty);
            Assert.Equal(2, Config().enablewireless);
            Ui(() => Get<TextBox>(d, "edPeriphID").Text = "1234");
            // Enter in the ID box adds 1234; 50001 goes in through Add.
            Ui(() => Protected(Get<TextBox>(d, "edPeriphID"), "OnKeyPress", new KeyPressEventArgs('\r')));
            Ui(() => Get<TextBox>(d, "edPeriphID").Text = "50001");
            Assert.Empty(Do(() => Click(d, "butAdd")));
            C1FlexGrid grid = Get<C1FlexGrid>(d, "gridPeriphs");
            // The grid has 13 rows after both adds, counting the header row that Row skips.
            Assert.Equal(13, Ui(() => grid.Rows.Count));
            Assert.Equal(new uint[] { 1234, 50001 }, Periphs().Select(p => p.pid));
            // F2, the note, Enter: as typed into the grid.
            Ui(() =>
            {
                // Column 3 of the 1234 row takes the note: F2 opens its editor and Enter commits
                // the text.
                grid.Select(Row(grid, "1234"), 3, Row(grid, "1234"), 3);
                Protected(grid, "OnKeyDown", new KeyEventArgs(Keys.F2));
                grid.Editor.Text = "Pump room";
                Protected(grid.Editor, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                // With the 50001-03 row selected, Remove takes out peripheral 50001.
                grid.Select(Row(grid, "50001-03"), 2, Row(grid, "50001-03"), 2);
            });
            Assert.Empty(Do(() => Click(d, "butRemove")));
            Assert.Equal(new uint[] { 1234 }, Periphs().Select(p => p.pid));
            Close(d);
            List<PeriphConfig> cfg = Periphs();
            int stat = 0;
            // The notes are fetched into the configuration read after Close; the note typed for
            // 1234 comes first.
            m_Cl.Cmds.GetPeriphNotes(m_Cl.G3, ref cfg, ref stat, true);
            Assert.Equal(new[] { "Pump room" }, cfg[0].notes);
        }

        [Fact]
        public void NetworkSettingsReachTheMonitorAndNTPAndRemoteAccessTellTheyReachNoServer()
        {
            SetupDialog d = Open();
            // OnClick is raised directly so that the static-address handler runs.
            Ui(() => Protected(Get<RadioButton>(d, "radEthStatic"), "OnClick", EventArgs.Empty));
            Edit(d, "ctrEthIPAddress", "10.1.2.50");
            Edit(d, "ctrlEthNetMask", "255.255.255.0");
            Edit(d, "ctrlEthGateway", "10.1.2.1");
            Ui(() => Get<CheckBox>(d, "chkNTPEnable").Checked = true);
            Edit(d, "txtNTPServer", "time.example");
            // Each NTP check fails with its own message, because no NTP server answers.
            Assert.Equal(new[] { "The monitor could not get the time from NTP server.\nPlease check the server name or IP Address and try again." },
                Do(() => Click(d, "butNTPTest")));
            Assert.Equal(new[] { "Monitor could not get the offset from NTP server.\nPlease check the server name or IP Address and try again." },
                Do(() => Click(d, "butNTPOffset")));
            Ui(() => Get<CheckBox>(d, "chkRAEnable").Checked = true);
            Edit(d, "txtRAUser", "fielduser");
            Assert.Empty(Do(() => Click(d, "butRATest")));
            // The remote-access test shows no box; its result appears in the label.
            Assert.Equal("Not connected", Text(d, "labRATest"));
            // OK reports that the network change needs a reboot.
            Assert.Equal(new[] { "You will need to reboot your monitor for your network changes to take affect." }, Close(d));
            MSG_NETCONFIG net = new MSG_NETCONFIG();
            m_Cl.Cmds.GetNetConfig(m_Cl.G3, ref net);
            Assert.Equal(new object[] { 0, "10.1.2.50", "255.255.255.0", "10.1.2.1" }, new object[] { net.autoip, net.ipaddress, net.subnetmask, net.gateway });
            MSG_SYS_CONFIG cfg = Config();
            Assert.Equal(new object[] { 1, "time.example", 1, "fielduser" }, new object[] { cfg.ntpenable, cfg.ntpserver, cfg.remoteaccess, cfg.rauser });
            // Network time switched off stays off on the monitor.
            d = Open();
            Ui(() => Get<CheckBox>(d, "chkNTPEnable").Checked = false);
            Close(d);
            int sync = 1;
            m_Cl.Cmds.GetNTPSyncState(m_Cl.G3, ref sync);
            Assert.Equal(new[] { 0, 0 }, new[] { Config().ntpenable, sync });
        }

        [Fact]
        public void AlarmSettingsReachTheMonitorAndTheTestEmailTellsItReachesNoServer()
        {
            SetupDialog d = Open();
            Ui(() => Get<CheckBox>(d, "butEnableAlarms").Checked = true);
            Edit(d, "txtQuietTime", "120");
            Ui(() => Get<CheckBox>(d, "chkTemp").Checked = true);
            Edit(d, "txtTempMax", "90");
            Ui(() => Get<TextBox>(d, "txtAlarmEmail").Text = "ops@example.com");
            Assert.Empty(Do(() => Click(d, "butAddEmail")));
            Ui(() => Get<CheckBox>(d, "chkRAEnable").Checked = true);
            // The test email cannot reach a mail server, and the box reports the connection error.
            Assert.Equal(new[] { "Test email failed with the following error:\nCould not connect to the mail server mail.monitor.example:25." },
                Do(() => Click(d, "butTest")));
            Close(d);
            MSG_ALARM_CONFIG_RESP alarm = new MSG_ALARM_CONFIG_RESP();
            m_Cl.Cmds.GetAlarmConfig(m_Cl.G3, ref alarm);
            // Of enableflags, just bit 16 is compared, together with the quiet time, the maximum
            // temperature, the first address and version 3.
            Assert.Equal(new object[] { 120, 90, 16u, "ops@example.com", 3 },
                new object[] { alarm.alarmcfg.quiettime, alarm.alarmcfg.maxtemp, alarm.alarmcfg.enableflags & 16u, alarm.alarmcfg.toemailsaddr[0].str, alarm.alarmcfg.ver });
            Assert.Equal(1, Config().enablealarms);
        }

        [Fact]
        public void SaveAsThenLoadGivesBackTheSameSetup()
        {
            // A GUID in the file name keeps runs from sharing a setup file.
            string path = Path.Combine(Path.GetTempPath(), "alvelix-" + Guid.NewGuid().ToString("N") + ".RxSetup");
            SetupDialog d = Open();
            Edit(d, "txtQuietTime", "90");
            Assert.Empty(Do(() => Click(d, "butSaveSetup"), DialogResult.OK, path));
            // The setup as saved, kept for comparison with what Load puts back.
            MSG_SYS_CONFIG saved = (MSG_SYS_CONFIG)Field(d, "m_SysConfigNew");
            Edit(d, "edRMSLogRate", "20");
            Edit(d, "txtQuietTime", "30");
            // Loading the file replaces both later edits, 20 and 30, with 5 and 90.
            Assert.Empty(Do(() => Click(d, "butLoadSetup"), DialogResult.OK, path));
            Assert.Equal("5", Text(d, "edRMSLogRate"));
            Assert.Equal("90", Text(d, "txtQuietTime"));
            MSG_SYS_CONFIG loaded = (MSG_SYS_CONFIG)Field(d, "m_SysConfigNew");
            MSG_ALARM_CONFIG alarm = (MSG_ALARM_CONFIG)Field(d, "m_AlarmConfigNew");
            Assert.Equal(new object[] { saved.rmsvlograte, saved.sagstart, saved.swellmaxdur, saved.acfreqmode, 3 },
                new object[] { loaded.rmsvlograte, loaded.sagstart, loaded.swellmaxdur, loaded.acfreqmode, alarm.ver });
            // Loading marks both the system settings and the alarm settings as changed.
            Assert.True((bool)Field(d, "m_ConfigChanged") && (bool)Field(d, "m_AlarmConfigChanged"));
            // A file cut short inside its header is refused with a message.
            File.WriteAllBytes(path, File.ReadAllBytes(path).Take(14).ToArray());
            Assert.Equal(new[] { "File " + path + " not a valid setup file." }, Do(() => Click(d, "butLoadSetup"), DialogResult.OK, path));
            Close(d);
            File.Delete(path);
        }

        [Fact]
        public void InHouseNewRxSiteWritesTheDefaultsAndTheLabelGoesToThePrinter()
        {
            SetupDialog d = Open();
            // Each box that follows is answered with Cancel.
            List<string> boxes = NewSite(d, "butNewRxSite_Click", "RX-0042", DialogResult.Cancel);
            // The database and the certificate share are not reachable: the code's own messages.
            Assert.Contains("Unable to connect to SQL Server. Try Again?", boxes);
            Assert.Contains(boxes, b => b.StartsWith("Could not find the Cal Cert for EPA00042."));
            MSG_SYS_CONFIG cfg = Config();
            // The new Rx site is written to the monitor with the default values checked here.
            Assert.Equal(new object[] { "RX-0042", 1, 1, 26, 64 }, new object[] { cfg.siteid, cfg.enablepower, cfg.enabletemphum, cfg.weeklylogslimit, cfg.wcspc });
            MSG_WIFICONFIG wifi = new MSG_WIFICONFIG();
            m_Cl.Cmds.GetWiFiConfig(m_Cl.G3, ref wifi);
            Assert.Equal("EPAWireless", wifi.network);
            // The label goes to a file in the temp folder named after m_LabelPrinter. Its text
            // must start with ^XA and contain the system ID.
            string prn = Path.Combine(Path.GetTempPath(), (string)Field(d, "m_LabelPrinter") + ".prn");
            File.Delete(prn);
            Assert.Empty(Do(() => Call(d, "butPrintCalExp_Click", d, EventArgs.Empty)));
            string zpl = File.ReadAllText(prn);
            Assert.StartsWith("^XA", zpl);
            Assert.Contains("System ID: EPA00042", zpl);
            Close(d);
        }

        [Fact]
        public void AnInvalidSiteIDIsRefused()
        {
            // The dialog is shown without ShowDialog, so the test thread keeps control, and it
            // stays open through every case.
            NewSiteDialog n = Ui(() => { NewSiteDialog f = new NewSiteDialog(); f.Show(m_App.Form); return f; });
            // A blank ID, 20 characters, a slash and a non-ASCII letter are each refused with
            // their own message, and the dialog stays open.
            foreach (string[] c in new[]
            {
                new[] { "  ", "The Site ID must be non-blank." },
                new[] { new string('x', 20), "The Site ID must be less than 20 characters long." },
                new[] { "a/b", "Invalid Site ID.\nMust be printable ASCII characters and\ncannot include \\ / : * ? \" < > | characters." },
                new[] { "caf\u00e9", "Invalid Site ID.\nMust be printable ASCII characters and\ncannot include \\ / : * ? \" < > | characters." },
            })
            {
                Ui(() => Get<TextBox>(n, "txtSiteID").Text = c[0]);
                Assert.Equal(new[] { c[1] }, Do(() => Click(n, "butOK")));
                Assert.True(Ui(() => n.Visible));
            }
            // ".." is refused when ValidSiteID is called directly.
            Assert.False(Ui(() => n.ValidSiteID("..")));
            Ui(() => n.Close());
            // Closing without OK counts as a cancel.
            Assert.True(n.Canceled());
        }

        // ---- helpers ----

        MSG_SYS_CONFIG Config()
        {
            byte[] buf;
            m_Cl.Cmds.ReadSysConfig(m_Cl.G3, out buf);
            return new EPAMsg(0, buf).GetObject<MSG_SYS_CONFIG>();
        }

        string[] SiteList()
        {
            string[] names = null;
            m_Cl.Cmds.GetSiteList(m_Cl.G3, ref names);
            return names;
        }

        List<PeriphConfig> Periphs()
        {
            List<PeriphConfig> cfg = null;
            int stat = 0;
            m_Cl.Cmds.GetPeriphConfig(m_Cl.G3, ref cfg, ref stat, true);
            return cfg;
        }

        /// <summary>
        /// Setup... as the menu opens it; the dialog once its site list thread has filled the list.
        /// </summary>
        SetupDialog Open()
        {
            m_App.Form.BeginInvoke((Action)(() => Item("tspSetup").PerformClick()));
            SetupDialog d = (SetupDialog)WaitForForm(f => f is SetupDialog);
            // m_SiteInfoList being set and m_UpdateSiteListActive being false show that the list
            // thread has finished.
            WaitUntil(() => Field(d, "m_SiteInfoList") != null && !(bool)Field(d, "m_UpdateSiteListActive"));
            return d;
        }

        /// <summary>
        /// OK, then waits until the menu has taken the dialog's results; returns the boxes on the way.
        /// </summary>
        List<string> Close(SetupDialog d)
        {
            List<string> boxes = Do(() => Click(d, "butOK"));
            // Waiting until neither the dialog nor any modal form remains means the menu has
            // finished with the results.
            WaitUntil(() => !OpenForms().Any(f => f is SetupDialog || f.Modal));
            return boxes;
        }

        /// <summary>
        /// Runs a new-site handler and answers its NewSiteDialog with id (null closes it with the
        /// title-bar X); returns the message boxes that followed, each answered with answer.
        /// </summary>
        List<string> NewSite(SetupDialog d, string handler, string id, DialogResult answer)
        {
            // The handler shows NewSiteDialog modally, so it is started without waiting for it.
            Func<bool> done = Start(() => Call(d, handler, d, EventArgs.Empty));
            NewSiteDialog n = (NewSiteDialog)WaitForForm(f => f is NewSiteDialog);
            List<string> boxes = new List<string>();
            // null closes the dialog without OK, the same way the title-bar X does.
            if (id == null)
                Ui(() => n.Close());
            else
            {
                Ui(() => Get<TextBox>(n, "txtSiteID").Text = id);
                // Boxes raised by OK are answered first, then any raised later in the handler.
                boxes.AddRange(Do(() => Click(n, "butOK"), answer));
            }
            boxes.AddRange(Finish(done, answer));
            return boxes;
        }

        static T Get<T>(object o, string name) { return (T)Field(o, name); }

        string Text(Control d, string name) { return Ui(() => Get<Control>(d, name).Text); }

        /// <summary>
        /// A click on an enabled button, on whichever tab it sits.
        /// </summary>
        static void Click(Control d, string button)
        {
            Button b = Get<Button>(d, button);
            // A disabled button fails the test. OnClick is raised directly, so the button need not
            // be on the visible tab.
            Assert.True(b.Enabled, button);
            Protected(b, "OnClick", EventArgs.Empty);
        }

        object Call(object o, string method, params object[] args)
        {
            // With no arguments, a handler is assumed, called with the object itself as sender and
            // EventArgs.Empty.
            if (args.Length == 0)
                args = new object[] { o, EventArgs.Empty };
            return Ui(() => o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, args));
        }

        static void Protected(Control c, string method, EventArgs e)
        {
            // Reaches a protected Control method, such as OnClick or OnLeave, by reflection.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        static int Row(C1FlexGrid grid, string serial)
        {
            // Row 0 is skipped as the header, and column 2 holds the serial. First throws when no
            // row matches.
            return Enumerable.Range(1, grid.Rows.Count - 1).First(r => (string)grid[r, 2] == serial);
        }

        /// <summary>
        /// Types text into a field and leaves it, as the user does; no message box may follow.
        /// </summary>
        void Edit(Control d, string field, string text)
        {
            Control c = Get<Control>(d, field);
            Ui(() => c.Text = text);
            // OnLeave runs the field's validation, and any box it shows fails the test.
            Assert.Empty(Do(() => Protected(c, "OnLeave", EventArgs.Empty)));
        }

        Func<bool> Start(Action a)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            // done is set in a finally block, so a handler that throws still ends the wait. The
            // returned function polls without blocking.
            m_App.Form.BeginInvoke((Action)(() => { try { a(); } finally { done.Set(); } }));
            return () => done.WaitOne(0);
        }

        /// <summary>
        /// Runs a on the window's thread; each message box it brings up is answered and its text
        /// returned; a file dialog is given file.
        /// </summary>
        List<string> Do(Action a, DialogResult answer = DialogResult.OK, string file = null)
        {
            return Finish(Start(a), answer, file);
        }

        List<string> Finish(Func<bool> done, DialogResult answer, string file = null)
        {
            List<string> boxes = new List<string>();
            // 1200 passes with a 50 ms sleep when no box is up give about a minute; a pass that
            // handles a box does not sleep.
            for (int i = 0; i < 1200 && !done(); i++)
            {
                Form box = OpenForms().FirstOrDefault(f => f.Visible && (f.GetType().Name == "MessageBoxForm" || f.GetType().Name == "DialogForm"));
                if (box == null)
                    Thread.Sleep(50);
                else if (box.GetType().Name == "DialogForm")
                    Ui(() => FileDialog(box, file));
                else
                {
                    boxes.Add(Ui(() => Get<string>(box, "msgbox_text")));
                    // Setting DialogResult closes the box with that answer.
                    Ui(() => box.DialogResult = answer);
                }
            }
            // Fails when the action is still running after the passes run out.
            Assert.True(done());
            return boxes;
        }

        /// <summary>
        /// Types the path into a file dialog's file name box and presses Save or Open.
        /// </summary>
        static void FileDialog(Form box, string file)
        {
            List<Control> all = new List<Control>();
            // A breadth-first walk collects every control in the file dialog.
            for (Queue<Control> q = new Queue<Control>(new[] { box }); q.Count > 0;)
            {
                Control c = q.Dequeue();
                all.Add(c);
                foreach (Control k in c.Controls)
                    q.Enqueue(k);
            }
            // The file name box is the one whose type is exactly ComboBox with the DropDown style;
            // subclasses are skipped.
            all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
            all.OfType<Button>().First(b => b.Text == "Save" || b.Text == "Open").PerformClick();
        }
    }
}
