// Stand-in for the networked power-quality monitor (a device not available here): what the Setup dialog sets on it.
using System;
using System.IO;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// The clock and its time zone, the Ethernet and WiFi settings, remote access, NTP and the
    /// alarm test e-mail, and the site commands of SetupDialog. The stand-in talks to no other
    /// machine: NTP and e-mail fail as a monitor that reaches no server reports it, and remote
    /// access never gets through to a gateway.
    /// </summary>
    public partial class MonitorServer
    {
        // The clock runs as the PC's, moved by what SetTime sent; its zone starts as the PC's.
        private TimeSpan m_ClockOffset = TimeSpan.Zero;
        private TimeZoneInformation m_TimeZone = LocalZone();
        private MSG_NETCONFIG m_NetConfig = new MSG_NETCONFIG { autoip = 1, ipaddress = "127.0.0.1", subnetmask = "255.0.0.0", gateway = "0.0.0.0" };
        private MSG_WIFICONFIG m_WiFiConfig = new MSG_WIFICONFIG { autoip = 1, network = "", key = "", ipaddress = "", subnetmask = "", gateway = "" };
        // GetNTPSyncState: 0 not syncing, above 0 syncing, below 0 the last sync failed.
        private int m_NTPSyncState;

        /// <summary>
        /// The settings a monitor leaves the factory with: every value SetupDialog checks within
        /// its range, as its Rx site defaults (RxDefaultConfig, DefaultAlarmConfig) set them;
        /// the features themselves stay off.
        /// </summary>
        private static void FactorySetup(ref MSG_SYS_CONFIG cfg, ref MSG_ALARM_CONFIG alarm)
        {
            cfg.rmsvlograte = cfg.rmsclograte = cfg.acfreqlograte = cfg.harmlograte = cfg.powerlograte = 300;
            cfg.thdlograte = cfg.symcomplograte = cfg.palograte = cfg.temphumlogratesecs = cfg.snapshotdelay = 300;
            cfg.temphumlograte = cfg.psnapshottime = cfg.onbatterytime = 5;
            cfg.hfsensmin = cfg.shapesensmin = 14;
            cfg.hfsensminng = cfg.shapesensminng = cfg.zerovoltlimit = 10;
            cfg.gcurrthresh = cfg.mvvmult = cfg.mvcmult = 1F;
            cfg.gcurrlimit = cfg.currsettle = cfg.ntptimeout = 15;
            cfg.sagstart = cfg.surgestart = 0.05F;
            cfg.sagend = cfg.surgeend = 0.04F;
            cfg.sagsurgelimit = 100;
            cfg.renomlimit = 120;
            cfg.swellprebuff = 5;
            cfg.swellpostbuff = 10;
            cfg.swellmaxdur = 360;
            cfg.wcspc = 64;
            cfg.acfreqmode = 2;
            cfg.acfreqband = 2F;
            cfg.acfreqtime = 30;
            cfg.currtrigamps = cfg.neutrigamps = 10F;
            cfg.currtriglimit = cfg.neutriglimit = 50;
            cfg.currrenomlimit = 4;
            cfg.weeklylogslimit = 26;
            alarm.quiettime = 60;
            alarm.sagthresh = alarm.surgethresh = 10F;
            alarm.ngtranspeak = 10;
            alarm.transsplit = alarm.translow = alarm.transhigh = 100;
            alarm.mintemp = 50;
            alarm.maxtemp = 80;
            alarm.minhum = 30;
            alarm.maxhum = 70;
            alarm.minairp = 20;
            alarm.maxairp = 60;
            alarm.logsfull = 80;
            alarm.emailserver = "mail.monitor.example";
            alarm.emailport = 25;
        }

        private static TimeZoneInformation LocalZone()
        {
            TimeZoneInformation tz = SimSignal.NewMsg<TimeZoneInformation>();
            tz.Bias = -(int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes;
            tz.StandardName = TimeZoneInfo.Local.StandardName;
            tz.DaylightName = TimeZoneInfo.Local.DaylightName;
            tz.DaylightBias = TimeZoneInfo.Local.SupportsDaylightSavingTime ? -60 : 0;
            return tz;
        }

        /// <summary>
        /// The monitor's UTC clock.
        /// </summary>
        public DateTime MonitorUtc()
        {
            return DateTime.UtcNow + m_ClockOffset;
        }

        /// <summary>
        /// The monitor's wall time: UTC less the zone's bias (minutes west), and less the
        /// daylight bias while the config's DST flag (set by SetupDialog with the time) is on.
        /// </summary>
        public DateTime MonitorLocal(MSG_SYS_CONFIG cfg)
        {
            return MonitorUtc().AddMinutes(-(m_TimeZone.Bias + (cfg.isdst != 0 ? m_TimeZone.DaylightBias : 0)));
        }

        partial void AnswerSetup(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            switch (cmd)
            {
                case G3Cmd.GetTimeZone:
                    WriteStruct(w, m_TimeZone);
                    break;
                case G3Cmd.SetTime:
                    // Unix seconds (UTC), the zone, then the milliseconds.
                    DateTime set = new DateTime(1970, 1, 1).AddSeconds(rq.ReadUInt64());
                    TimeZoneInformation tz = FromBytes<TimeZoneInformation>(ReadBytes(rq));
                    m_ClockOffset = set.AddMilliseconds(rq.ReadInt32()) - DateTime.UtcNow;
                    m_TimeZone = tz;
                    break;
                case G3Cmd.GetNetConfig:
                    WriteStruct(w, m_NetConfig);
                    break;
                case G3Cmd.SetNetConfig:
                    // Kept as sent; the monitor takes it up at its next start.
                    m_NetConfig = FromBytes<MSG_NETCONFIG>(ReadBytes(rq));
                    m_NetConfig.retval = 0;
                    w.Write(0);
                    break;
                case G3Cmd.GetWiFiConfig:
                    WriteStruct(w, m_WiFiConfig);
                    break;
                case G3Cmd.SetWiFiConfig:
                    m_WiFiConfig = FromBytes<MSG_WIFICONFIG>(ReadBytes(rq));
                    m_WiFiConfig.retval = 0;
                    w.Write(0);
                    break;
                case G3Cmd.ResetAutoStart:
                    break;      // the stand-in never starts sampling on its own, so no countdown runs
                case G3Cmd.DeleteSite:
                    // Done at once: stat 1 ends the client's polling. Its field notes go with it.
                    string site = rq.ReadString();
                    Directory.Delete(SiteDir(site), true);
                    if (site == m_FieldNotesSite)
                        m_FieldNotesSite = null;
                    SysLog(MON_SYSLOG, "Site deleted");
                    w.Write(1);
                    break;
                case G3Cmd.ContinueSite:
                    // Logging goes on in the site's folder; bufferfull reports the logs full.
                    SiteDir(rq.ReadString());
                    w.Write(BytesFree()[0] < LogsFullBytes ? 1 : 0);
                    break;
                case G3Cmd.ResetEventID:
                    // A new site: its folder, and event IDs from 1 again.
                    SiteDir(cfg.siteid);
                    m_EventID = 0;
                    break;
                case G3Cmd.NTPStart:
                    // Enabling starts a sync that fails at once: no time server can be reached.
                    m_NTPSyncState = rq.ReadInt32() != 0 ? -1 : 0;
                    rq.ReadString();
                    w.Write(0);
                    break;
                case G3Cmd.NTPSyncTest:
                    rq.ReadString();
                    m_NTPSyncState = -1;
                    w.Write(0);
                    break;
                case G3Cmd.GetNTPOffset:
                    // offset, then stat: below 0 when the server did not answer.
                    rq.ReadString();
                    w.Write(0F);
                    w.Write(-1);
                    break;
                case G3Cmd.SendTestEmail:
                    w.Write(0);     // accepted; GetTestEmailStat tells how it went
                    break;
                case G3Cmd.GetTestEmailStat:
                    MSG_ALARM_CONFIG alarm = FromBytes<MSG_ALARM_CONFIG>(m_AlarmConfig);
                    WriteStruct(w, new MSG_GET_TESTEMAIL_STAT_MSG { retstat = 1, errtxt = "Could not connect to the mail server " + alarm.emailserver + ":" + alarm.emailport + "." });
                    break;
                case G3Cmd.SetRAConfig:
                    // Remote access lives in the system config (remoteaccess, rauser).
                    cfg.remoteaccess = rq.ReadInt32();
                    cfg.rauser = rq.ReadString();
                    m_SysConfig = ToBytes(cfg);
                    w.Write(0);
                    break;
                case G3Cmd.GetRAState:
                    w.Write(-2);    // not connected: no remote access gateway can be reached
                    break;
                default:
                    return;
            }
            rc = RC.OK;
        }
    }
}
