// Stand-in for the networked power-quality monitor (a device not available here): the log files it writes in the current site while sampling.
using System;
using System.IO;
using AlveLix;
using SiteAnalyzer;
using SitePrep;

namespace MonitorStandIn
{
    /// <summary>
    /// While sampling, the monitor logs into the current site's folder: RMSV1.lgd, a record per
    /// measuring window (UInt32 time_t, then the ten voltage channels' RMS as floats), and
    /// Event.lgd, a record per event (UInt32 time_t, Int32 event ID, string), as
    /// SitePrep.EventLogFile reads it; both start with a SitePrep.FileHeader. The RMS records
    /// wait in a cache that is written out when it fills, when sampling stops and on
    /// FlushCaches. Fault.log gets a text line per fault: the logs filling up, after which
    /// nothing more is logged.
    /// </summary>
    public partial class MonitorServer
    {
        public const string RMS_LOG = "RMSV1.lgd";
        public const string FAULT_LOG = "Fault.log";
        private const int RMS_RECORD = 4 + 10 * 4;
        private const int RMS_CACHE_BYTES = 50 * RMS_RECORD;     // ten seconds of windows
        private readonly MemoryStream m_RMSCache = new MemoryStream();
        private bool m_LogsFullNoted;

        /// <summary>
        /// Logs the start or stop of sampling as an event of the current site.
        /// </summary>
        private void LogSampling(MSG_SYS_CONFIG cfg)
        {
            m_LogsFullNoted = false;
            if (!m_Sampling)
                FlushLogs(cfg);
            LogEvent(cfg, ++m_EventID, m_Sampling ? "Sampling started" : "Sampling stopped");
        }

        /// <summary>
        /// Appends an event to the current site's Event.lgd.
        /// </summary>
        public void LogEvent(MSG_SYS_CONFIG cfg, uint evid, string text)
        {
            using (BinaryWriter bw = LogWriter(cfg, EventLogFile.EVENTLOG_FNAME))
            {
                bw.Write(Utils.DateTime2Time_T(DateTime.Now));
                bw.Write((int)evid);
                bw.Write(text);
            }
        }

        /// <summary>
        /// Adds the window just measured to the RMS cache (meter thread, under the lock). Once the
        /// logs are full the fault is noted once and nothing more is logged.
        /// </summary>
        private void LogWindow()
        {
            MSG_SYS_CONFIG cfg = FromBytes<MSG_SYS_CONFIG>(m_SysConfig);
            try
            {
                if (BytesFree()[0] < LogsFullBytes)
                {
                    if (!m_LogsFullNoted)
                        File.AppendAllText(SiteFile(cfg.siteid, FAULT_LOG), DateTime.Now.ToString("MM/dd/yy HH:mm:ss ") + "Logs full, logging stopped\r\n");
                    m_LogsFullNoted = true;
                    return;
                }
                BinaryWriter bw = new BinaryWriter(m_RMSCache);
                bw.Write(Utils.DateTime2Time_T(DateTime.Now));
                foreach (float v in m_Signal.DispVals.volts)
                    bw.Write(v);
                if (m_RMSCache.Length >= RMS_CACHE_BYTES)
                    FlushLogs(cfg);
            }
            catch (IOException)
            {
                // The site's folder cannot be written: the window goes unlogged.
            }
        }

        /// <summary>
        /// Writes the cached RMS records to the current site's RMS log; returns their count.
        /// </summary>
        public int FlushLogs(MSG_SYS_CONFIG cfg)
        {
            int records = (int)(m_RMSCache.Length / RMS_RECORD);
            if (records == 0)
                return 0;
            using (BinaryWriter bw = LogWriter(cfg, RMS_LOG))
                m_RMSCache.WriteTo(bw.BaseStream);
            m_RMSCache.SetLength(0);
            return records;
        }

        /// <summary>
        /// Opens a log file of the current site for appending; a new one gets the file header.
        /// </summary>
        private BinaryWriter LogWriter(MSG_SYS_CONFIG cfg, string file)
        {
            string path = SiteFile(cfg.siteid, file);
            bool header = !File.Exists(path);
            BinaryWriter bw = new BinaryWriter(new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read));
            if (header)
                SiteHeader(cfg).WriteBinaryHeader(bw);
            return bw;
        }

        private static FileHeader SiteHeader(MSG_SYS_CONFIG cfg)
        {
            return new FileHeader { m_EPAID = cfg.systemid, m_SiteID = cfg.siteid, m_EPAVersion = VERSION, m_Model = MODEL };
        }
    }
}
