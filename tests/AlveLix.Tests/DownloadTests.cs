using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using MonitorStandIn;
using Xunit;

namespace AlveLix.Tests
{
    /// <summary>
    /// Download... (DownloadDialog and DownloadStatusDialog) against the stand-in: the current
    /// site gets its log files by sampling, other sites are folders the tests fill.
    /// </summary>
    [Collection("App")]
    public class DownloadTests : AppTests, IDisposable
    {
        /// <summary>
        /// All tests share this one fixed folder, so they rely on the "App" collection running them
        /// one at a time.
        /// </summary>
        readonly string m_Dest = Path.Combine(Path.GetTempPath(), "alvelix-download");
        string m_Site;

        public DownloadTests(AppFixture app) : base(app)
        {
            // Deleting and recreating the folder leaves it empty. The per-file comparisons and the
            // cancel test's check that only one file exists depend on that.
            if (Directory.Exists(m_Dest))
                Directory.Delete(m_Dest, true);
            Directory.CreateDirectory(m_Dest);
            Connect();
            // Read after Connect, so it holds the site ID of the monitor just connected.
            m_Site = MainForm.m_SiteID;
        }

        public void Dispose()
        {
            // Closes the modal forms in reverse of the order OpenForms lists them, each on the UI
            // thread.
            foreach (Form f in OpenForms().Where(x => x.Modal).Reverse())
                Ui(() => f.Close());
        }

        [Fact]
        public void OpenListsTheSitesWithTheCurrentOneAndFlushesTheMonitorsCache()
        {
            // Sampling is started but not stopped here, so the RMS log's length before the dialog
            // opens can be compared with its length after.
            string rms = m_App.Monitor.SiteFile(m_Site, MonitorServer.RMS_LOG);
            Press("tspStartStop");
            Thread.Sleep(1000);
            // A log file that does not exist yet counts as length 0.
            long cached = File.Exists(rms) ? new FileInfo(rms).Length : 0;
            DownloadDialog dlg = Open();
            // The sampled windows waited in the monitor's cache until the dialog flushed it.
            Assert.True(new FileInfo(rms).Length > cached);
            C1.Win.C1List.C1Combo sites = (C1.Win.C1List.C1Combo)Field(dlg, "cmbSiteList");
            // Reads the first column of every row of the combo on the UI thread; the current site
            // must be one of them and also the selected text.
            Assert.Contains(m_Site, Ui(() => Enumerable.Range(0, sites.ListCount).Select(i => sites.GetItemText(i, 0)).ToList()));
            Assert.Equal(m_Site, Ui(() => sites.Text));
            Assert.Equal("Current Site ID: " + m_Site, Ui(() => ((Label)Field(dlg, "labCurrSite")).Text));
            // Size and free space are shown with one decimal and a unit, for example "12.3 MB".
            Assert.Matches(@"^\d+\.\d (KB|MB|GB)$", Ui(() => ((Label)Field(dlg, "labSizeVal")).Text));
            Assert.Matches(@"^\d+\.\d (KB|MB|GB)$", Ui(() => ((Label)Field(dlg, "labAvailVal")).Text));
        }

        [Fact]
        public void DownloadCopiesTheSitesFilesAndTheSystemLogs()
        {
            // Sampling plus a field note written through a separate client give the site folder
            // both logs and notes to copy.
            Sample();
            int id = -1;
            using (Client c = new Client(m_App.Port))
                c.Cmds.WriteFieldNote(c.G3, ref id, DateTime.Now, -1, "downloaded note");
            DownloadDialog dlg = Open();
            DownloadStatusDialog status = Run(dlg, "butDownload");
            Assert.Equal("Download - Complete", Heading(status));
            ProgressBar files = (ProgressBar)Field(status, "prgProgress");
            // The file progress bar must end full, its Value equal to its Maximum.
            Assert.Equal(Ui(() => files.Maximum), Ui(() => files.Value));
            string site = m_App.Monitor.SiteDir(m_Site);
            // Each file in the monitor's site folder must arrive byte for byte, under its own
            // name, directly in the destination.
            foreach (string f in Directory.GetFiles(site))
                Assert.Equal(File.ReadAllBytes(f), File.ReadAllBytes(Path.Combine(m_Dest, Path.GetFileName(f))));
            // Two levels above the site folder is the monitor's data folder, which holds both
            // system logs; each must be copied next to the site's files.
            string data = Path.GetDirectoryName(Path.GetDirectoryName(site));
            foreach (string log in new[] { MonitorServer.DSP_SYSLOG, MonitorServer.MON_SYSLOG })
                Assert.Equal(File.ReadAllText(Path.Combine(data, log)), File.ReadAllText(Path.Combine(m_Dest, log)));

            // A destination folder that cannot be made ends the download as failed.
            Ui(() => status.Close());
            // A plain file named "x" sits where the folder "x" would have to be, so "x/sub" cannot
            // be created.
            File.WriteAllText(Path.Combine(m_Dest, "x"), "");
            Ui(() => ((TextBox)Field(dlg, "edDestination")).Text = Path.Combine(m_Dest, "x", "sub"));
            // BeginInvoke returns at once, so the test thread is free to answer the two boxes in
            // the order they appear.
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butDownload")).PerformClick()));
            Answer("Create Destination Directory?", "OK");
            Answer("Create Directory Failed", "OK");
            Assert.Equal("Download - Failed", Heading(Finish()));
        }

        [Fact]
        public void ZipSiteFolderLeavesOnlyTheZip()
        {
            Sample();
            DownloadDialog dlg = Open();
            // With zipping on, the Temp folder under the destination must be gone once the
            // download completes.
            Ui(() => ((CheckBox)Field(dlg, "chkZipSiteFolder")).Checked = true);
            Assert.Equal("Download - Complete", Heading(Run(dlg, "butDownload")));
            Assert.False(Directory.Exists(Path.Combine(m_Dest, "Temp")));
            string site = m_App.Monitor.SiteDir(m_Site);
            // The archive is named from EPA_ID and the site ID, joined by an underscore.
            using (ZipArchive zip = new ZipArchive(File.OpenRead(Path.Combine(m_Dest, MonitorServer.EPA_ID + "_" + m_Site + ".zip"))))
            {
                string[] want = Directory.GetFiles(site).Select(Path.GetFileName).Concat(new[] { MonitorServer.DSP_SYSLOG, MonitorServer.MON_SYSLOG }).ToArray();
                // Entry names are compared sorted, so order inside the archive does not matter. It
                // must hold exactly the site's files plus both system logs.
                Assert.Equal(want.OrderBy(n => n), zip.Entries.Select(e => e.Name).OrderBy(n => n));
                // One entry, the RMS log, is also checked in full against the monitor's copy.
                using (Stream s = zip.GetEntry(MonitorServer.RMS_LOG).Open())
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    Assert.Equal(File.ReadAllBytes(Path.Combine(site, MonitorServer.RMS_LOG)), ms.ToArray());
                }
            }
        }

        [Fact]
        public void DownloadAllSitesFillsAFolderPerSiteAskingOnceToCreateThem()
        {
            Sample();
            // A site without files stops the download of all sites ("No data was found").
            string root = Path.GetDirectoryName(m_App.Monitor.SiteDir(m_Site));
            // Removes every empty site folder under the sites root, so each site that remains has
            // files.
            foreach (string d in Directory.GetDirectories(root).Where(d => !Directory.EnumerateFileSystemEntries(d).Any()))
                Directory.Delete(d);
            // Adds a second site with one file of known text.
            File.WriteAllText(m_App.Monitor.SiteFile("OTHERSITE", "Extra.lgd"), "another site's log");
            DownloadDialog dlg = Open();
            // "button1" starts the download of all sites, and only one confirmation box is
            // answered for the whole run.
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "button1")).PerformClick()));
            Answer("Create Destination Directory?", "OK");
            DownloadStatusDialog status = Finish();
            Assert.Equal("Download - Complete", Heading(status));
            // Each site gets its own subfolder. OTHERSITE's copy of MON_SYSLOG shows that every
            // site's folder also receives the system logs.
            Assert.Equal("another site's log", File.ReadAllText(Path.Combine(m_Dest, "OTHERSITE", "Extra.lgd")));
            Assert.True(File.Exists(Path.Combine(m_Dest, m_Site, MonitorServer.RMS_LOG)));
            Assert.True(File.Exists(Path.Combine(m_Dest, "OTHERSITE", MonitorServer.MON_SYSLOG)));
        }

        [Fact]
        public void BrowseSetsTheDestinationAndKeepsItInTheRegistry()
        {
            DownloadDialog dlg = Open();
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butBrowse")).PerformClick()));
            // The folder picker is found as a modal form that contains a TreeView somewhere among
            // its nested controls.
            Form picker = WaitForForm(f => f.Modal && Controls(f).OfType<TreeView>().Any());
            Ui(() =>
            {
                TreeView tree = Controls(picker).OfType<TreeView>().First();
                // Selects the first child of the first root node. The wait below ends once the
                // text box no longer shows the test folder.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Controls(picker).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            });
            WaitUntil(() => Ui(() => ((TextBox)Field(dlg, "edDestination")).Text) != m_Dest);
            string chosen = Ui(() => ((TextBox)Field(dlg, "edDestination")).Text);
            Assert.True(Directory.Exists(chosen));
            // The chosen path is also stored as MonitorDestination under the program's registry
            // key.
            Assert.Equal(chosen, Registry.GetValue(MainForm.ProgKey, "MonitorDestination", ""));
        }

        [Fact]
        public void ViewEventLogWritesTheSitesEventsAsText()
        {
            Sample();
            // The event log goes to Event.log in the temp folder. Deleting it first ensures the
            // lines read below come from this click.
            string log = Path.Combine(Path.GetTempPath(), "Event.log");
            File.Delete(log);
            DownloadDialog dlg = Open();
            // No program is registered for .log files here: the code's own fallback keeps quiet.
            Ui(() => ((Button)Field(dlg, "butViewEventLog")).PerformClick());
            string[] lines = File.ReadAllLines(log);
            // Sample leaves the start and stop events as the last two lines, each tab-separated as
            // time, event number, then text.
            Match start = Regex.Match(lines[lines.Length - 2], @"^(\d\d/\d\d/\d\d \d\d:\d\d:\d\d)\t(\d+)\tSampling started$");
            Match stop = Regex.Match(lines[lines.Length - 1], @"^\d\d/\d\d/\d\d \d\d:\d\d:\d\d\t(\d+)\tSampling stopped$");
            Assert.True(start.Success && stop.Success, string.Join("\n", lines));
            // The stop event's number follows the start's, for example 41 then 42.
            Assert.Equal(int.Parse(start.Groups[2].Value) + 1, int.Parse(stop.Groups[1].Value));
            // The start time uses MM/dd/yy HH:mm:ss and must fall within the last minute.
            Assert.InRange(DateTime.ParseExact(start.Groups[1].Value, "MM/dd/yy HH:mm:ss", null), DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void FaultLogFetchesTheFaultsTheMonitorNoted()
        {
            string fault = m_App.Monitor.SiteFile(m_Site, MonitorServer.FAULT_LOG);
            File.Delete(fault);
            // Along with starting sampling below, this leads the monitor to write the fault log
            // whose last line is checked at the end.
            m_App.Monitor.LogsFullBytes = long.MaxValue;
            using (Client c = new Client(m_App.Port))
                c.Cmds.SetSampleState(c.G3, 1);
            WaitUntil(() => File.Exists(fault));
            string local = Path.Combine(Path.GetTempPath(), MonitorServer.FAULT_LOG);
            File.Delete(local);
            // The fault-log button is pressed with m_InHouse set. The finally clears this static
            // flag even if opening fails, so later tests see it off.
            MainForm.m_InHouse = true;
            try
            {
                DownloadDialog dlg = Open();
                Ui(() => ((Button)Field(dlg, "butFaultLog")).PerformClick());
            }
            finally
            {
                MainForm.m_InHouse = false;
            }
            // The button copies the monitor's fault log to the temp folder under the same file
            // name.
            Assert.Equal(File.ReadAllText(fault), File.ReadAllText(local));
            Assert.EndsWith("Logs full, logging stopped\r\n", File.ReadAllText(local));
        }

        [Fact]
        public void UViewStartsTheRegisteredViewerOrOffersTheDownloadPage()
        {
            string args = Path.Combine(Path.GetTempPath(), "alvelix-uview.txt");
            string viewer = Path.Combine(Path.GetTempPath(), "alvelix-uview.sh");
            File.Delete(args);
            // The viewer is a shell script that writes each argument in brackets, one per line, to
            // the args file. The brackets make trailing spaces visible.
            File.WriteAllText(viewer, "#!/bin/sh\nfor a in \"$@\"; do echo \"[$a]\"; done > '" + args + "'\n");
            // chmod makes the script runnable, so this test needs a Unix-like host.
            Process.Start("chmod", "+x " + viewer).WaitForExit();
            DownloadDialog dlg = Open();
            // ExePath under UViewKey names the program the button starts.
            Registry.SetValue(DownloadDialog.UViewKey, "ExePath", viewer);
            try
            {
                Ui(() => ((Button)Field(dlg, "butUView")).PerformClick());
                WaitUntil(() => File.Exists(args) && File.ReadAllText(args).Contains("127.0.0.1"));
                // Expected arguments are -d with the destination and -i with the monitor address,
                // each value ending in a space.
                Assert.Equal(new[] { "[-d]", "[" + m_Dest + " ]", "[-i]", "[127.0.0.1 ]" }, File.ReadAllLines(args));
            }
            finally
            {
                // UViewKey begins with "HKEY_CURRENT_USER\"; the rest is opened for writing under
                // CurrentUser and ExePath is removed, so the next click finds no viewer.
                Registry.CurrentUser.OpenSubKey(DownloadDialog.UViewKey.Substring("HKEY_CURRENT_USER\\".Length), true).DeleteValue("ExePath");
            }
            // With no viewer set, the click shows a modal box titled "Error", so it goes through
            // BeginInvoke.
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butUView")).PerformClick()));
            // The error box with a Help button that leads to the download page.
            Form box = WaitForForm(f => f.Modal && f.Text == "Error");
            Assert.Contains("Help", Ui(() => Controls(box).Select(c => c.Text)));
        }

        [Fact]
        public void CancelStopsInTheFileInHand()
        {
            // 8 << 20 is 8,388,608 bytes (8 MiB), large enough that copying it is still under way
            // when Cancel is pressed.
            const int big = 8 << 20;
            File.WriteAllBytes(m_App.Monitor.SiteFile("CANCELSITE", "A.lgd"), new byte[big]);
            File.WriteAllText(m_App.Monitor.SiteFile("CANCELSITE", "B.lgd"), "B");
            DownloadDialog dlg = Open();
            // Setting the combo's text to CANCELSITE makes that the site to download.
            Ui(() => ((C1.Win.C1List.C1Combo)Field(dlg, "cmbSiteList")).Text = "CANCELSITE");
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butDownload")).PerformClick()));
            DownloadStatusDialog status = (DownloadStatusDialog)WaitForForm(f => f is DownloadStatusDialog);
            // Waits until the status dialog names A.lgd as the file in hand.
            WaitUntil(() => Ui(() => ((Control)Field(status, "edFName")).Text) == "A.lgd");
            // Holding the UI thread holds the transfer at its next progress report.
            string a = Path.Combine(m_Dest, "A.lgd");
            Ui(() =>
            {
                // For up to 2000 × 5 ms, about 10 s, the UI thread waits until A.lgd has some
                // bytes, then clicks Cancel while the transfer is still held.
                for (int i = 0; i < 2000 && !(File.Exists(a) && new FileInfo(a).Length > 0); i++)
                    Thread.Sleep(5);
                ((Button)Field(status, "butCancel")).PerformClick();
            });
            Assert.Equal("Download - Canceled", Heading(Finish()));
            // Only A.lgd exists, and it is partly written: at least 1 byte and fewer than big.
            // B.lgd is never started.
            Assert.Equal(new[] { "A.lgd" }, Directory.GetFiles(m_Dest).Select(Path.GetFileName));
            Assert.InRange(new FileInfo(a).Length, 1, big - 1);
        }

        [Fact]
        public void SyncKeepsTheLocalCopyAndAddsWhatItLacks()
        {
            // 4096 bytes in a known pattern, each value i * 7 cut to one byte.
            byte[] remote = Enumerable.Range(0, 4096).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(m_App.Monitor.SiteFile("SYNCSITE", MonitorServer.RMS_LOG), remote);
            // The local copy matches the monitor's first 1 KB, which makes it one to sync.
            byte[] local = remote.Take(2048).ToArray();
            // Flipping byte 1500 makes the local copy differ from the monitor's inside its first
            // 2048 bytes.
            local[1500] ^= 0xFF;
            File.WriteAllBytes(Path.Combine(m_Dest, MonitorServer.RMS_LOG), local);
            DownloadDialog dlg = Open();
            Ui(() => ((C1.Win.C1List.C1Combo)Field(dlg, "cmbSiteList")).Text = "SYNCSITE");
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, "butDownload")).PerformClick()));
            Form exists = WaitForForm(f => f is FileExistsDialog);
            Button sync = (Button)Field(exists, "butSync");
            // Sync is clicked only once it becomes enabled.
            WaitUntil(() => Ui(() => sync.Enabled));
            Ui(() => sync.PerformClick());
            Assert.Equal("Download - Complete", Heading(Finish()));
            // The result keeps all 2048 local bytes, flipped byte included, then appends the
            // monitor's bytes 2048 to 4095, giving 4096 bytes in all.
            Assert.Equal(local.Concat(remote.Skip(2048)), File.ReadAllBytes(Path.Combine(m_Dest, MonitorServer.RMS_LOG)));
        }

        // ---- helpers ----

        /// <summary>
        /// Samples for a moment, so the current site has its logs and two events.
        /// </summary>
        void Sample()
        {
            // Starts sampling, waits until the menu reports it, samples for half a second, then
            // stops and waits for sample state 0.
            Press("tspStartStop");
            WaitUntil(() => MainMenu.Sampling());
            Thread.Sleep(500);
            Press("tspStartStop");
            WaitUntil(() => SampleState() == 0);
        }

        /// <summary>
        /// Opens Download... and waits for its site list; the destination is the test's folder.
        /// </summary>
        DownloadDialog Open()
        {
            // The dialog is modal, so it is opened through the main form's BeginInvoke instead of
            // being clicked directly from the test thread.
            m_App.Form.BeginInvoke((Action)(() => Item("tspDownload").PerformClick()));
            DownloadDialog dlg = (DownloadDialog)WaitForForm(f => f is DownloadDialog);
            // The current-site label ending with the site ID is the sign that loading has
            // finished.
            WaitUntil(() => Ui(() => ((Label)Field(dlg, "labCurrSite")).Text).EndsWith(m_Site));
            // Every test downloads into m_Dest unless it changes the text itself.
            Ui(() => ((TextBox)Field(dlg, "edDestination")).Text = m_Dest);
            return dlg;
        }

        DownloadStatusDialog Run(DownloadDialog dlg, string button)
        {
            dlg.BeginInvoke((Action)(() => ((Button)Field(dlg, button)).PerformClick()));
            return Finish();
        }

        /// <summary>
        /// Waits for the status dialog's end heading.
        /// </summary>
        DownloadStatusDialog Finish()
        {
            // Matches only a visible status dialog whose heading starts with "Download - ", which
            // is followed by Complete, Failed or Canceled in these tests.
            return (DownloadStatusDialog)WaitForForm(f => f is DownloadStatusDialog && f.Visible && Heading(f).StartsWith("Download - "));
        }

        string Heading(Form status)
        {
            return Ui(() => ((Control)Field(status, "labHeading")).Text);
        }

        void Answer(string caption, string button)
        {
            // Finds the modal box by its caption, then clicks the button with the given text on
            // the UI thread.
            Form box = WaitForForm(f => f.Modal && f.Text == caption);
            Ui(() => Controls(box).OfType<Button>().First(b => b.Text == button).PerformClick());
        }

        static Control[] Controls(Control c)
        {
            // Depth first: each child control, followed by all of its descendants.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x))).ToArray();
        }
    }
}
