/*
 * Handles the setup dialog's writes of wireless, peripheral and system settings to the monitor,
 * its clock and time-zone controls, and the per-field checks of trigger thresholds. Each device
 * exchange follows one pattern: build a G3Client, connect through MainMenu.Connect, issue
 * G3Commands, then MainMenu.Disconnect, with errors shown in message boxes. Field edits go into
 * m_SysConfigNew and raise change flags such as m_ConfigChanged. The closing handler reads those
 * flags and calls the matching ValidateWrite methods in a fixed order, skipping the later guarded
 * writes once one returns a negative result. Setting the clock or zone is refused when it would
 * put the current moment before the selected site's last log entry.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using C1.Win.C1FlexGrid;

using AlveLix;
using SiteAnalyzer;

namespace AlveLix
{
    public partial class SetupDialog : Form
    {
        /// <summary>
        /// Returns 1 after a successful write, and also at once on the EPA1500 system type where no
        /// device write is made. Returns 0 when the device reports a nonzero response, and -1 when
        /// the user cancels a connection or command error. A failed connection loops on a
        /// Retry/Cancel prompt.
        /// </summary>
        private int ValidateWriteWiFiConfig()
        {
            // On the EPA1500 system type no device exchange happens; the method only clears the
            // change flag and reports success.
            if (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500)
            {
                bool retry;
                G3Client client;
                do
                {
                    retry = false;
                    // A fresh client is built on each pass rather than reusing the one that failed
                    // to connect.
                    client = new G3Client();
                    if (MainMenu.Connect(ref client) < 0)
                    {
                        retry = true;
                        if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                            return -1;
                    }
                } while (retry);

                int response = 0;
                G3Commands commands = new G3Commands();
                G3Commands.ReturnCodes errcode = commands.SetWiFiConfig(client, m_WiFiConfig, ref response);
                // The link is closed before any result is examined, so it is not held open while
                // an error dialog waits for the user.
                MainMenu.Disconnect(ref client);

                // If Retry is chosen after a command error, the whole write is attempted again.
                if (errcode != G3Commands.ReturnCodes.RC_OK)
                {
                    if (MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                        return -1;
                    // Each Retry recurses into a complete new attempt, reconnecting from scratch,
                    // so the call depth grows by one per Retry pressed.
                    return ValidateWriteWiFiConfig();
                }
                else if (response != 0)
                {
                    MessageBox.Show("The Write WiFi Configuration failed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return 0;
                }
            }

            // Reached on the skipped EPA1500 path and after a successful write; on a 0 or -1
            // result the flag stays set.
            m_WiFiConfigChanged = false;
            return 1;
        }

        /// <summary>
        /// Linear search by pid that returns the index of the first match, or -1 when the pid is
        /// absent or the list is empty. The callers use it to keep at most one entry per pid.
        /// </summary>
        private int PIDInList(List<PeriphConfig> periphconfig, uint pid)
        {
            for (int i = 0; i < periphconfig.Count; i++)
            {
                if (periphconfig[i].pid == pid)
                    return i;
            }
            return -1;
        }

        private int ValidateWritePeriphConfig()
        {
            // Writing is refused while sampling; the -1 sets abortSave in the closing handler,
            // which then suppresses the reboot notice.
            if (MainMenu.Sampling())
            {
                MessageBox.Show("Setup cannot be changed while the system is running.\nPlease stop sampling to make your changes.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return -1;
            }

            // The list is rebuilt from the grid on every call rather than patched, so rows removed
            // from the grid drop out of the config.
            m_PeriphConfig.Clear();
            for (int row = 0; row < PeriphTable.Rows.Count; row++)
            {
                uint pid = 0;
                // Column 3 holds the type text that MainMenu.GetPeriphPType maps to a number, and
                // column 1 holds the identifier text.
                int ptype = MainMenu.GetPeriphPType(PeriphTable.Rows[row][3].ToString());
                string sptr = PeriphTable.Rows[row][1].ToString();
                // Text from the first hyphen on is cut, so an identifier such as "1234-bat" yields
                // pid 1234 and shares the entry of a plain "1234" row.
                if (sptr.Contains("-"))
                    sptr = sptr.Substring(0, sptr.IndexOf('-'));
                // Text that does not parse leaves pid at 0, and the check below skips pid 0 rows.
                try { pid = Convert.ToUInt32(sptr); }
                catch { }

                // When several rows share a pid, only the first row seen supplies the type.
                if ((pid > 0) && (PIDInList(m_PeriphConfig, pid) < 0))
                {
                    PeriphConfig pconfig = new PeriphConfig();
                    pconfig.pid = pid;
                    pconfig.ptype = ptype;
                    pconfig.notes = new List<string>();
                    m_PeriphConfig.Add(pconfig);
                }
            }

            // Runs after the list is built, so every parsed pid already has an entry to receive
            // its notes before WritePeriphConfig sends the list.
            ValidateWritePeriphNotes();

            // The flag is cleared before the write, so it also stays false when the write fails.
            m_PeriphConfigChanged = false;
            // A failed write returns -1, which the closing handler treats as an abort.
            if (!MainMenu.WritePeriphConfig(m_PeriphConfig))
                return -1;

            return 1;
        }

        private int ValidateWritePeriphNotes()
        {
            // Below version 29 no notes are written, and the notes lists stay as the caller built
            // them.
            if (m_SysConfig.ver < 29)
                return 1;

            // Clearing first makes repeated calls rebuild the notes rather than append to earlier
            // ones.
            for (int i = 0; i < m_PeriphConfig.Count; i++)
                m_PeriphConfig[i].notes.Clear();

            for (int row = 0; row < PeriphTable.Rows.Count; row++)
            {
                uint pid = 0;
                string sptr = PeriphTable.Rows[row][1].ToString();
                string note = "";
                // Rows whose identifier contains "-bat" keep pid 0 and so add no note; other
                // hyphenated identifiers are cut at the hyphen as in ValidateWritePeriphConfig.
                if (!sptr.Contains("-bat"))
                {
                    if (sptr.Contains("-"))
                        sptr = sptr.Substring(0, sptr.IndexOf('-'));
                    try
                    {
                        pid = Convert.ToUInt32(sptr);
                        // The note is read only after the pid parses, so a row with a bad
                        // identifier adds nothing.
                        note = PeriphTable.Rows[row][2].ToString();
                    }
                    catch { }
                }
                if (pid > 0)
                {
                    PeriphConfig pconfig;
                    // Each row adds one note string, so a pid that appears on three rows gets
                    // three notes in grid order.
                    int cfgindex = PIDInList(m_PeriphConfig, pid);
                    if (cfgindex < 0)
                    {
                        // A pid missing from the list gets a new entry with type 0; when called
                        // from ValidateWritePeriphConfig every parsed pid is already present, so
                        // this branch is not taken.
                        pconfig = new PeriphConfig();
                        pconfig.pid = pid;
                        pconfig.ptype = 0;
                        pconfig.notes = new List<string>();
                        pconfig.notes.Add(note);
                        m_PeriphConfig.Add(pconfig);
                    }
                    else
                        m_PeriphConfig[cfgindex].notes.Add(note);
                }
            }

            if (!MainMenu.WritePeriphNotes(ref m_PeriphConfig))
                return -1;

            return 1;
        }

        /// <summary>
        /// Returns 1 when the selected zone is in daylight time at dt, otherwise 0, including when
        /// no zone is selected. butSetTime_Click stores the result in the isdst field.
        /// </summary>
        int IsDST(DateTime dt)
        {
            int idx = m_TimeZoneIdx;
            if (idx < 0)
                return 0;
            return m_TimeZones[idx].IsDaylightSavingTime(dt) ? 1 : 0;
        }

        /// <summary>
        /// Fills the ref structure from the selected TimeZoneInfo as bias minutes plus daylight and
        /// standard transition dates. With no zone selected it shows an error and leaves a new
        /// structure with a daylight bias of 0.
        /// </summary>
        void GetTimeZoneInformation(ref TimeZoneInformation tzi)
        {
            // The caller's structure is replaced, so any earlier contents are discarded.
            tzi = new TimeZoneInformation();

            tzi.DaylightBias = 0;
            int idx = m_TimeZoneIdx;
            if (idx < 0)
            {
                MessageBox.Show("Select a Time Zone before setting the time.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            TimeZoneInfo dd = m_TimeZones[idx];

            // Biases are stored as negated minutes: a zone at UTC-5 gets Bias 300, and a one-hour
            // daylight delta gives DaylightBias -60.
            tzi.Bias = -(int)dd.BaseUtcOffset.TotalMinutes;

            TimeZoneInfo.AdjustmentRule[] rules = dd.GetAdjustmentRules();
            DateTime now = DateTime.Now;
            // Only the first rule whose date span covers the current date is used; if no rule
            // covers it, the transition dates keep their defaults and DaylightBias stays 0.
            foreach (TimeZoneInfo.AdjustmentRule rule in rules)
            {
                if ((now >= rule.DateStart) && (now <= rule.DateEnd))
                {
                    tzi.DaylightBias = -(int)rule.DaylightDelta.TotalMinutes;
                    tzi.DaylightDate.Month = (short)rule.DaylightTransitionStart.Month;
                    // Day receives the rule's week-of-month number, 1 to 5 in
                    // TimeZoneInfo.TransitionTime, rather than a calendar day.
                    tzi.DaylightDate.Day = (short)rule.DaylightTransitionStart.Week;
                    tzi.DaylightDate.Year = 0;
                    tzi.DaylightDate.Hour = (short)rule.DaylightTransitionStart.TimeOfDay.Hour;
                    tzi.DaylightDate.Minute = (short)rule.DaylightTransitionStart.TimeOfDay.Minute;
                    tzi.DaylightDate.Second = (short)rule.DaylightTransitionStart.TimeOfDay.Second;
                    // DayOfWeek is cast from the enum, so Sunday is 0 and Saturday 6.
                    tzi.DaylightDate.DayOfWeek = (short)rule.DaylightTransitionStart.DayOfWeek;
                    tzi.DaylightDate.Milliseconds = (short)rule.DaylightTransitionStart.TimeOfDay.Millisecond;
                    // The standard date is taken from the end of the daylight period, when the
                    // zone returns to standard time.
                    tzi.StandardDate.Month = (short)rule.DaylightTransitionEnd.Month;
                    tzi.StandardDate.Day = (short)rule.DaylightTransitionEnd.Week;
                    tzi.StandardDate.Year = 0;
                    tzi.StandardDate.Hour = (short)rule.DaylightTransitionEnd.TimeOfDay.Hour;
                    tzi.StandardDate.Minute = (short)rule.DaylightTransitionEnd.TimeOfDay.Minute;
                    tzi.StandardDate.Second = (short)rule.DaylightTransitionEnd.TimeOfDay.Second;
                    tzi.StandardDate.DayOfWeek = (short)rule.DaylightTransitionEnd.DayOfWeek;
                    tzi.StandardDate.Milliseconds = (short)rule.DaylightTransitionEnd.TimeOfDay.Millisecond;
                    break;
                }
            }

            tzi.DaylightName = dd.DaylightName;
            tzi.StandardBias = 0;
            tzi.StandardName = dd.StandardName;
        }

        /// <summary>
        /// Finds the current site id in m_SiteList and returns the end date of the entry at the
        /// same index in m_SiteInfoList. Returns DateTime.MinValue when the list is null or no site
        /// matches, which butSetTime_Click tests for.
        /// </summary>
        DateTime GetLastDateTime()
        {
            DateTime lastDT = DateTime.MinValue;
            if (m_SiteList != null)
            {
                for (int s = 0; s < m_SiteList.Length; s++)
                {
                    // NUL characters are removed before comparing, so a padded name still matches
                    // m_SiteID.
                    if (m_SiteList[s].Replace("\0", "") == m_SiteID)
                    {
                        // A wall time of no kind: the callers convert it from the chosen zone.
                        lastDT = DateTime.SpecifyKind(SiteAnalyzer.Utils.Time_T2DateTime(m_SiteInfoList[s].enddate), DateTimeKind.Unspecified);
                        break;
                    }
                }
            }
            return lastDT;
        }

        /// <summary>
        /// Sends the PC's current UTC time and the selected zone's rules to the monitor. It does
        /// nothing when network time is enabled on a version 45+ non-EPA1500 system or when no zone
        /// is selected. On those version 45+ systems network time is stopped before the clock is
        /// set and restarted with the configured ntpenable afterwards.
        /// </summary>
        private void butSetTime_Click(object sender, EventArgs e)
        {
            if ((m_SysConfigNew.ntpenable == 1) && (m_SysConfigNew.ver >= 45) && (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500))
                return;

            if (m_TimeZoneIdx < 0)
                return;
            TimeZoneInfo tzi = m_TimeZones[m_TimeZoneIdx];
            // The PC's current time in UTC, compared below against the last log entry once that is
            // also in UTC.
            DateTime currDT = DateTime.Now.ToUniversalTime();

            DateTime lastDT = GetLastDateTime();
            // MinValue means no matching site, so there is no log end to guard against.
            if (lastDT != DateTime.MinValue)
            {
                // The stored end date is wall time in the chosen zone, and converting with that
                // zone gives UTC: an end of 14:00 in a zone at UTC+2 without daylight becomes
                // 12:00 UTC, so a PC time of 11:59 UTC is refused.
                lastDT = TimeZoneInfo.ConvertTimeToUtc(lastDT, tzi);
                if (currDT < lastDT)
                {
                    MessageBox.Show("Not able set the time.\n\nThe new time is BEFORE the last log entry\nin the logs and could cause data corruption.\n\nPlease create a new site and then set the time.", 
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            G3Commands commands = new G3Commands();
            G3Commands.ReturnCodes errcode;

            if ((m_SysConfigNew.ver >= 45) && (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500))
            {
                int response = 0;
                // Passing 0 stops network time before the manual set; the second NTPStart after
                // SetTime restores the user's ntpenable choice.
                errcode = commands.NTPStart(client, 0, m_SysConfigNew.ntpserver, ref response);
                if (errcode != G3Commands.ReturnCodes.RC_OK)
                {
                    MainMenu.Disconnect(ref client);
                    MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }

            int prevDST = m_SysConfigNew.isdst;
            m_SysConfigNew.isdst = IsDST(DateTime.Now);
            // A changed daylight flag raises m_ConfigChanged and is written at once through
            // ValidateWriteSysConfig, before the clock is sent.
            if (prevDST != m_SysConfigNew.isdst)
            {
                m_ConfigChanged = true;
                ValidateWriteSysConfig();
            }

            TimeZoneInformation tzinfo = new TimeZoneInformation();
            GetTimeZoneInformation(ref tzinfo);
            // Whole seconds since the Unix epoch in UTC; the millisecond part goes separately as
            // the last SetTime argument.
            ulong unixTime = SiteAnalyzer.Utils.DateTime2Time_T(DateTime.Now.ToUniversalTime());

            errcode = commands.SetTime(client, unixTime, tzinfo, DateTime.Now.Millisecond);
            if (errcode != G3Commands.ReturnCodes.RC_OK)
            {
                // A failure here returns with network time still stopped by the first NTPStart;
                // the closing handler's NTPStart starts it again.
                MainMenu.Disconnect(ref client);
                MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if ((m_SysConfigNew.ver >= 45) && (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500))
            {
                int response = 0;
                // Restores the user's network-time setting now that the clock has been set.
                errcode = commands.NTPStart(client, m_SysConfigNew.ntpenable, m_SysConfigNew.ntpserver, ref response);
                if (errcode != G3Commands.ReturnCodes.RC_OK)
                {
                    MainMenu.Disconnect(ref client);
                    MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            MainMenu.Disconnect(ref client);
        }

        /// <summary>
        /// Reads the monitor's clock and shows it beside the PC's local time so the two can be
        /// compared. Both boxes are cleared first, so a failed read leaves them empty.
        /// </summary>
        private void butGetTime_Click(object sender, EventArgs e)
        {
            edMonitorTime.Text = "";
            edPCTime.Text = "";
            G3Client client = new G3Client();
            if (MainMenu.Connect(ref client) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            string[] time = null;
            G3Commands commands = new G3Commands();
            G3Commands.ReturnCodes errcode = commands.GetTime(client, ref time);
            // The PC time is taken right after the reply and before Disconnect, so it is as close
            // as possible to the moment the monitor answered.
            DateTime dt = DateTime.Now;
            MainMenu.Disconnect(ref client);
            if (errcode != G3Commands.ReturnCodes.RC_OK)
            {
                MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            // Only the first string of the reply is shown.
            edMonitorTime.Text = time[0];
            // Two-digit year, 24-hour clock and milliseconds.
            edPCTime.Text = dt.ToString("MM/dd/yy HH:mm:ss.fff");
        }

        /// <summary>
        /// Records the chosen zone and, on version 45+ non-EPA1500 systems with network time off,
        /// sends the zone and current time to the monitor at once. A zone that would put the
        /// current moment before the last log entry is reverted.
        /// </summary>
        private void cmbTimeZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While m_IgnoreInit is set, selection changes are ignored and m_TimeZoneIdx keeps its
            // value.
            if (m_IgnoreInit)
                return;

            int prevIdx = m_TimeZoneIdx;
            // The new index is stored before the check so GetTimeZoneInformation below reads it;
            // prevIdx allows a revert.
            m_TimeZoneIdx = cmbTimeZone.SelectedIndex;
            if ((m_SysConfigNew.ver >= 45) && (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500) && (m_SysConfigNew.ntpenable == 0))
            {
                TimeZoneInfo tzi = m_TimeZones[cmbTimeZone.SelectedIndex];
                DateTime currDT = DateTime.Now.ToUniversalTime();
                DateTime lastDT = GetLastDateTime();

                // The same wall-time to UTC check as in butSetTime_Click, made with the newly
                // chosen zone.
                lastDT = TimeZoneInfo.ConvertTimeToUtc(lastDT, tzi);
                if (currDT < lastDT)
                {
                    m_TimeZoneIdx = prevIdx;
                    // The handler is detached while the index is restored, so setting
                    // SelectedIndex does not re-enter this method and repeat the check.
                    cmbTimeZone.SelectedIndexChanged -= new EventHandler(cmbTimeZone_SelectedIndexChanged);
                    cmbTimeZone.SelectedIndex = m_TimeZoneIdx;
                    cmbTimeZone.SelectedIndexChanged += new EventHandler(cmbTimeZone_SelectedIndexChanged);
                    MessageBox.Show("Cannot set the time zone to that.\n\nIt would set the time BEFORE the last log entry\nin the logs and could cause data corruption.\n\nPlease create a new site and then set the time.", 
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }

                TimeZoneInformation tzi2 = new TimeZoneInformation();
                GetTimeZoneInformation(ref tzi2);

                G3Client client = new G3Client();
                if (MainMenu.Connect(ref client) < 0)
                {
                    MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                G3Commands commands = new G3Commands();
                G3Commands.ReturnCodes errcode;

                ulong unixTime = SiteAnalyzer.Utils.DateTime2Time_T(DateTime.Now.ToUniversalTime());
                errcode = commands.SetTime(client, unixTime, tzi2, DateTime.Now.Millisecond);
                // The link is closed before the result is checked, so it closes on success and
                // failure alike.
                MainMenu.Disconnect(ref client);
                if (errcode != G3Commands.ReturnCodes.RC_OK)
                {
                    MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
        }

        /// <summary>
        /// Sets m_KillUpdateSiteList to ask the site-list update to stop, then polls every 20 ms
        /// until m_UpdateSiteListActive clears. Application.DoEvents keeps window messages
        /// processed while it waits.
        /// </summary>
        private void WaitForSiteListActive()
        {
            if (m_UpdateSiteListActive)
            {
                m_KillUpdateSiteList = true;
                while (m_UpdateSiteListActive)
                {
                    Thread.Sleep(20);
                    Application.DoEvents();
                }
            }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes each changed group in a fixed order: system, network time restart, alarm,
        /// Ethernet, wireless, peripheral. A write returning 0 offers OK to cancel the close and
        /// correct the input, or Cancel to drop the change. A negative return sets abortSave, which
        /// skips the remaining guarded writes and the reboot notice.
        /// </summary>
        private void SetupDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // With the GUI disconnected nothing is written, the sort state is not saved and the
            // site-list wait is skipped.
            if (!MainForm.GUIConnected()) // Disconnected
                return;

            bool abortSave = false;
            int ret = 0;

            if (m_ConfigChanged)
            {
                ret = ValidateWriteSysConfig();
                if (ret == 0)
                {
                    if (MessageBox.Show("Invalid Setup.\nPress OK to correct your changes or\nCancel to abandon your changes", "Error",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        // Cancelling the close does not stop the steps below, so the later groups
                        // are still written.
                        e.Cancel = true;
                    }
                }
                else if (ret < 0)
                    abortSave = true;
            }

            // Network time is restarted here with the user's ntpenable setting. This re-arms
            // network time that butSetTime_Click may have paused.
            if ((m_SysConfig.ver >= 45) && (MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500))
            {
                G3Client client = new G3Client();
                bool cancelled = false;
                // Retries the connection until it succeeds or the user cancels; cancelling also
                // sets abortSave.
                while (!cancelled && MainMenu.Connect(ref client) < 0)
                {
                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                        abortSave = cancelled = true;
                }
                if (!cancelled)
                {
                    int response = 0;
                    G3Commands commands = new G3Commands();
                    // The server comes from m_SysConfig while the enable flag comes from
                    // m_SysConfigNew.
                    String ntpserver = m_SysConfig.ntpserver;
                    G3Commands.ReturnCodes errcode = commands.NTPStart(client, m_SysConfigNew.ntpenable, ntpserver, ref response);
                    if (errcode != G3Commands.ReturnCodes.RC_OK)
                    {
                        MainMenu.Disconnect(ref client);
                        MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        // Saving continues with the later config writes, the sort-state save and
                        // the site-list wait.
                    }
                    else
                        MainMenu.Disconnect(ref client);
                }
            }

            if (!abortSave && m_AlarmConfigChanged)
            {
                ret = ValidateWriteAlarmConfig();
                if (ret == 0)
                {
                    if (MessageBox.Show("Invalid Alarm Configuration.\nPress OK to correct your changes or\nCancel to abandon your changes", "Error",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        e.Cancel = true;
                    }
                }
                else if (ret < 0)
                    abortSave = true;
            }

            // Captured before the writes, because ValidateWriteWiFiConfig clears
            // m_WiFiConfigChanged on success and the reboot notice still needs to know a change
            // was pending.
            bool netchange = (m_NetConfigChanged || m_WiFiConfigChanged);

            if (!abortSave && m_NetConfigChanged)
            {
                ret = ValidateWriteNetConfig();
                if (ret == 0)
                {
                    if (MessageBox.Show("Invalid Ethernet Configuration.\nPress OK to correct your changes or\nCancel to abandon your changes", "Error",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        e.Cancel = true;
                    }
                }
                else if (ret < 0)
                    abortSave = true;
            }

            if (!abortSave && m_WiFiConfigChanged)
            {
                ret = ValidateWriteWiFiConfig();
                if (ret == 0)
                {
                    if (MessageBox.Show("Invalid Wireless Configuration.\nPress OK to correct your changes or\nCancel to abandon your changes", "Error",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        e.Cancel = true;
                    }
                }
                else if (ret < 0)
                    abortSave = true;
            }

            if (!abortSave && m_PeriphConfigChanged)
            {
                ret = ValidateWritePeriphConfig();
                if (ret == 0)
                {
                    if (MessageBox.Show("Invalid Peripheral Configuration.\nPress OK to correct your changes or\nCancel to abandon your changes", "Error",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK)
                    {
                        e.Cancel = true;
                    }
                }
                else if (ret < 0)
                    abortSave = true;
            }
            // The grid's sort column and direction are kept as an index and 0 for ascending, 1
            // otherwise, before SaveRegistryVals runs.
            m_PeriphSortCol = gridPeriphs.SortColumn.Index;
            m_PeriphSortOrder = (gridPeriphs.SortColumn.Sort == SortFlags.Ascending) ? 0 : 1;

            SaveRegistryVals();
            // Blocks the close until the site-list update has stopped.
            WaitForSiteListActive();

            // Shown only when a network or wireless change was pending, no write aborted and the
            // close was not cancelled.
            if (!abortSave && netchange && !e.Cancel)
                MessageBox.Show("You will need to reboot your monitor for your network changes to take affect.", "Notice", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void edHFMin_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Accepts 10 to 200 inclusive; outside that it shows HFMIN_RANGE and returns false.
        /// </summary>
        bool ValidateHFMin(int val)
        {
            if ((val < 10) || (val > 200))
            {
                MessageBox.Show(HFMIN_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Text that does not parse as an integer shows the range message and returns focus to the
        /// box; a parsed value goes into hfsensmin and marks the system config changed.
        /// </summary>
        private void edHFMin_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edHFMin.Text);
                ValidateHFMin(val);

                m_ConfigChanged = true;
                m_SysConfigNew.hfsensmin = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + HFMIN_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edHFMin.Focus();
            }
        }

        /// <summary>
        /// Accepts 10 to 200 inclusive, the same range as the HF minimum.
        /// </summary>
        bool ValidateShapeMin(int val)
        {
            if ((val < 10) || (val > 200))
            {
                MessageBox.Show(SHAPEMIN_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edShapeMin_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edShapeMin.Text);
                ValidateShapeMin(val);

                m_ConfigChanged = true;
                m_SysConfigNew.shapesensmin = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SHAPEMIN_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edShapeMin.Focus();
            }
        }

        /// <summary>
        /// Accepts 1 to 5000 inclusive.
        /// </summary>
        bool Validate0VHFMin(int val)
        {
            if ((val < 1) || (val > 5000))
            {
                MessageBox.Show(HF0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void ed0VHFMin_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(ed0VHFMin.Text);
                Validate0VHFMin(val);

                m_ConfigChanged = true;
                m_SysConfigNew.hfsensminng = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + HF0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ed0VHFMin.Focus();
            }
        }

        /// <summary>
        /// Accepts 1 to 5000 inclusive, the same range as Validate0VHFMin.
        /// </summary>
        bool Validate0VShapeMin(int val)
        {
            if ((val < 1) || (val > 5000))
            {
                MessageBox.Show(SHAPE0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void ed0VShapeMin_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(ed0VShapeMin.Text);
                Validate0VShapeMin(val);

                m_ConfigChanged = true;
                m_SysConfigNew.shapesensminng = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SHAPE0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                ed0VShapeMin.Focus();
            }
        }

        /// <summary>
        /// The value is scaled by CURRTRIG_MAX, truncated toward zero and divided back, so only
        /// whole steps of 1/CURRTRIG_MAX count; the result must lie from 1 to SAGSURGE_MAX. With a
        /// step of 0.1, 1.09 is checked as 1.0.
        /// </summary>
        bool ValidateSagStart(float val)
        {
            float corrval = (float)Math.Truncate(val * CURRTRIG_MAX) / CURRTRIG_MAX;
            if ((corrval < 1f) || (corrval > SAGSURGE_MAX))
            {
                MessageBox.Show(SAGSTART_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edSagStart_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edSagStart.Text);
                ValidateSagStart(val);

                m_ConfigChanged = true;
                // The entered value is divided by 100 before storing: entering 85 stores 0.85.
                m_SysConfigNew.sagstart = ((float)val / 100.0F);
                // Redisplays with one decimal, so 85 shows as 85.0.
                edSagStart.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SAGSTART_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edSagStart.Focus();
            }
        }

        /// <summary>
        /// Same truncation and range as ValidateSagStart, with its own message.
        /// </summary>
        bool ValidateSagEnd(float val)
        {
            float corrval = (float)Math.Truncate(val * CURRTRIG_MAX) / CURRTRIG_MAX;
            if ((corrval < 1f) || (corrval > SAGSURGE_MAX))
            {
                MessageBox.Show(SAGEND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edSagEnd_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edSagEnd.Text);
                ValidateSagEnd(val);

                m_ConfigChanged = true;
                m_SysConfigNew.sagend = ((float)val / 100.0F);
                edSagEnd.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SAGEND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edSagEnd.Focus();
            }
        }

        /// <summary>
        /// Same truncation and range as ValidateSagStart, with the surge start message.
        /// </summary>
        bool ValidateSurgeStart(float val)
        {
            float corrval = (float)Math.Truncate(val * CURRTRIG_MAX) / CURRTRIG_MAX;
            if ((corrval < 1f) || (corrval > SAGSURGE_MAX))
            {
                MessageBox.Show(SURGESTART_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edSurgeStart_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edSurgeStart.Text);
                ValidateSurgeStart(val);

                m_ConfigChanged = true;
                m_SysConfigNew.surgestart = ((float)val / 100.0F);
                edSurgeStart.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SURGESTART_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edSurgeStart.Focus();
            }
        }

        /// <summary>
        /// Same truncation and range as ValidateSagStart, with the surge end message.
        /// </summary>
        bool ValidateSurgeEnd(float val)
        {
            float corrval = (float)Math.Truncate(val * CURRTRIG_MAX) / CURRTRIG_MAX;
            if ((corrval < 1f) || (corrval > SAGSURGE_MAX))
            {
                MessageBox.Show(SURGEEND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edSurgeEnd_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edSurgeEnd.Text);
                ValidateSurgeEnd(val);

                m_ConfigChanged = true;
                m_SysConfigNew.surgeend = ((float)val / 100.0F);
                edSurgeEnd.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + SURGEEND_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edSurgeEnd.Focus();
            }
        }

        /// <summary>
        /// Rejects a sag end above the sag start, then a surge end above the surge start; the sag
        /// check comes first, so at most one message shows. Equal values pass.
        /// </summary>
        bool ValidateSagSurge(float sagstart, float sagend, float surgestart, float surgeend)
        {
            if (sagend > sagstart)
            {
                MessageBox.Show(SAGSTARTEND_INVALID, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            else if (surgeend > surgestart)
            {
                MessageBox.Show(SURGESTARTEND_INVALID, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts 0 to 100 inclusive, and unlike the sag and surge fields the value is stored
        /// without division by 100.
        /// </summary>
        bool ValidateGCurrThresh(float val)
        {
            if ((val < 0f) || (val > 100f))
            {
                MessageBox.Show(GCURRTHRESH_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edGCurrThresh_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edGCurrThresh.Text);
                ValidateGCurrThresh(val);

                m_ConfigChanged = true;
                m_SysConfigNew.gcurrthresh = val;
                edGCurrThresh.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + GCURRTHRESH_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edGCurrThresh.Focus();
            }
        }

        /// <summary>
        /// Accepts 1 to 100 inclusive.
        /// </summary>
        bool ValidateGCurrLimit(int val)
        {
            if ((val < 1) || (val > 100))
            {
                MessageBox.Show(GCURRLIMIT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        private void edGCurrLimit_Leave(object sender, EventArgs e)
        {
            try
            {
                int val = Convert.ToInt32(edGCurrLimit.Text);
                ValidateGCurrLimit(val);

                m_ConfigChanged = true;
                m_SysConfigNew.gcurrlimit = val;
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + GCURRLIMIT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edGCurrLimit.Focus();
            }

            // UpdateSurveyDuration runs after both the success and the failure path.
            UpdateSurveyDuration();
        }

        /// <summary>
        /// Checked with ValidateCurrTrig and CURRTRIG_RANGE, and stored in neutrigamps as entered,
        /// without the division by 100 used for the sag and surge fields.
        /// </summary>
        private void edNCurrThresh_Leave(object sender, EventArgs e)
        {
            try
            {
                float val = Convert.ToSingle(edNCurrThresh.Text);
                ValidateCurrTrig(val);

                m_ConfigChanged = true;
                m_SysConfigNew.neutrigamps = val;
                edNCurrThresh.Text = val.ToString("0.0");
            }
            catch
            {
                MessageBox.Show("Not a valid value.\n" + CURRTRIG_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
                edNCurrThresh.Focus();
            }

            UpdateSurveyDuration();
        }
    }
}
