// Stand-in for the networked power-quality monitor (a device not available here): answers the monitor protocol on 127.0.0.1 from the state it keeps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// The monitor: a G6 at the newest config version the program tests. Frames are EPAMsg on the
    /// wire (ushort cmd, ushort size, payload); a reply is the Int32 return code, then the
    /// outputs when it is 0 (shared/protocol convention). One thread per client, all state in
    /// memory behind one lock; the data folder's disk gives the free space.
    /// </summary>
    public partial class MonitorServer
    {
        public const string EPA_ID = "EPA00042";
        public const string SITE_ID = "SITE0001";
        public const string VERSION = "1.0";
        public const string MODEL = "G6";
        public const string OS_VERSION = "Linux 4.19";
        // MainMenu reads revs[3] as a number; above 128 would mean a G61. SetupDialog shows
        // revs[1] (the DSP's) up to its first space.
        public static readonly string[] REVS = { "1.0", "1.0 stand-in", "1.0", "100", "1.0" };
        public const int SYSTYPE_G6 = 3;
        public const int CONFIG_VER = 58;       // the highest config version src/ tests (ver >= 58)
        public const int ALARM_VER = 3;         // the highest alarm config version src/ tests
        private const int RAID_OK = 1;
        // Sampling reports the logs full once the data folder's disk has less free space than this.
        public long LogsFullBytes = 1024 * 1024;

        private readonly object m_Lock = new object();
        private readonly string m_DataDir;
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();
        private readonly SimSignal m_Signal = new SimSignal();
        private readonly List<TcpClient> m_Clients = new List<TcpClient>();
        private TcpListener m_Listener;
        private Thread m_MeterThread;
        private volatile bool m_Running;

        private byte[] m_SysConfig;
        private byte[] m_AlarmConfig;
        private List<PeriphConfig> m_Periphs = new List<PeriphConfig>();
        private List<PeriphConfig> m_PeriphNotes = new List<PeriphConfig>();
        private bool m_Sampling;
        // Field notes by id: time, event id, text; the status changes with every change to them.
        private SortedDictionary<int, Tuple<DateTime, int, string>> m_FieldNotes = new SortedDictionary<int, Tuple<DateTime, int, string>>();
        private uint m_FieldNotesStatus = 1;
        private uint m_EventID;
        private double m_CaptureEnd = -1;   // waveform capture (swell) running until this clock time

        public MonitorServer(string datadir)
        {
            m_DataDir = Path.GetFullPath(datadir);
            Directory.CreateDirectory(m_DataDir);
            MSG_SYS_CONFIG cfg = SimSignal.NewMsg<MSG_SYS_CONFIG>();
            cfg.ver = CONFIG_VER;
            cfg.systemid = EPA_ID;
            cfg.siteid = SITE_ID;
            cfg.ntpenable = 0;
            cfg.simulator = 0;
            cfg.acfreq = 60F;
            // In range for the in-house setup's checks (RxSetupDialog.ValidateWriteSysConfig).
            cfg.hfminevts = 2;
            cfg.hfmaxevts = 8;
            cfg.hftimelimit = 60;
            cfg.autostart = 30;
            for (int i = 0; i < cfg.invertcurr.Length; i++)
                cfg.invertcurr[i] = 1F;
            MSG_ALARM_CONFIG alarm = SimSignal.NewMsg<MSG_ALARM_CONFIG>();
            alarm.ver = ALARM_VER;
            FactorySetup(ref cfg, ref alarm);
            m_SysConfig = ToBytes(cfg);
            m_AlarmConfig = ToBytes(alarm);
            SiteDir(SITE_ID);
            SysLog(MON_SYSLOG, "Monitor started");
            SysLog(DSP_SYSLOG, "DSP started");
        }

        /// <summary>
        /// Monitor.exe [port (6606)] [data folder (temp folder\MonitorStandIn)] [probes pid[:type],...];
        /// runs until killed.
        /// </summary>
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 6606;
            string dir = args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "MonitorStandIn");
            MonitorServer monitor = new MonitorServer(dir);
            if (args.Length > 2)
                monitor.ConfigurePeriphs(args[2]);
            port = monitor.Start(port);
            Console.WriteLine("Monitor stand-in listening on 127.0.0.1:" + port + ", data folder " + dir);
            try
            {
                DCWProbeStandIn.DCWProbe.At("127.0.0.4");     // the in-house DCW setup fixture (host dcwSetup)
                Bench.Start(monitor, port);
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
            {
                // The bench devices belong to the first Monitor.exe of the namespace.
                Console.Error.WriteLine("Bench devices are another Monitor.exe's: this one runs without them");
            }
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Listens on 127.0.0.1 at port (0 = any free port) and returns the bound port.
        /// </summary>
        public int Start(int port)
        {
            m_Listener = new TcpListener(IPAddress.Loopback, port);
            m_Listener.Start();
            m_Running = true;
            new Thread(AcceptThread) { IsBackground = true }.Start();
            m_MeterThread = new Thread(MeterThread) { IsBackground = true };
            m_MeterThread.Start();
            StartDiscovery();
            return ((IPEndPoint)m_Listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            m_Running = false;
            m_Listener.Stop();
            StopDiscovery();
            lock (m_Clients)
            {
                m_Clients.ForEach(c => c.Close());
                m_Clients.Clear();
            }
            m_MeterThread.Join();
        }

        private void AcceptThread()
        {
            try
            {
                while (m_Running)
                {
                    TcpClient c = m_Listener.AcceptTcpClient();
                    lock (m_Clients)
                        m_Clients.Add(c);
                    new Thread(() => ClientThread(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void ClientThread(TcpClient c)
        {
            try
            {
                NetworkStream ns = c.GetStream();
                byte[] hdr, data;
                while ((hdr = ReadFull(ns, 4)) != null && (data = ReadFull(ns, hdr[2] | (hdr[3] << 8))) != null)
                {
                    byte[] reply = Dispatch((G3Cmd)(hdr[0] | (hdr[1] << 8)), new BinaryReader(new MemoryStream(data)));
                    byte[] frame = new byte[4 + reply.Length];
                    frame[0] = hdr[0];
                    frame[1] = hdr[1];
                    frame[2] = (byte)reply.Length;
                    frame[3] = (byte)(reply.Length >> 8);
                    Buffer.BlockCopy(reply, 0, frame, 4, reply.Length);
                    ns.Write(frame, 0, frame.Length);
                }
            }
            catch (Exception)
            {
                // The client went away or the server stopped.
            }
            lock (m_Clients)
                m_Clients.Remove(c);
            c.Close();
        }

        private static byte[] ReadFull(Stream s, int n)
        {
            byte[] buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
            {
                if ((r = s.Read(buf, got, n - got)) <= 0)
                    return null;
            }
            return buf;
        }

        /// <summary>
        /// While sampling, measures back-to-back windows of whole cycles (about 200 ms each); a
        /// window missed by more than its length is skipped, not replayed.
        /// </summary>
        private void MeterThread()
        {
            double next = Now();
            while (m_Running)
            {
                double wait = 0.05;
                lock (m_Lock)
                {
                    if (!m_Sampling || Now() - next > m_Signal.WindowSecs)
                        next = Now();
                    if (m_Sampling)
                    {
                        if (Now() >= next)
                        {
                            m_Signal.Measure(next);
                            LogWindow();
                            next += m_Signal.WindowSecs;
                        }
                        wait = next - Now();
                    }
                }
                Thread.Sleep(Math.Max(1, (int)(wait * 1000)));
            }
        }

        private double Now()
        {
            return m_Clock.Elapsed.TotalSeconds;
        }

        private byte[] Dispatch(G3Cmd cmd, BinaryReader rq)
        {
            MemoryStream outs = new MemoryStream();
            RC rc;
            try
            {
                lock (m_Lock)
                    rc = Answer(cmd, rq, new BinaryWriter(outs));
            }
            catch (IOException)
            {
                rc = RC.COMMAND_FAILED;     // a request shorter than its command needs, or a file it cannot use
            }
            MemoryStream reply = new MemoryStream();
            BinaryWriter w = new BinaryWriter(reply);
            w.Write((int)rc);
            if (rc == RC.OK)
                w.Write(outs.ToArray());
            return reply.ToArray();
        }

        private RC Answer(G3Cmd cmd, BinaryReader rq, BinaryWriter w)
        {
            MSG_SYS_CONFIG cfg = FromBytes<MSG_SYS_CONFIG>(m_SysConfig);
            string epaid = string.IsNullOrEmpty(cfg.systemid) ? EPA_ID : cfg.systemid;
            string siteid = string.IsNullOrEmpty(cfg.siteid) ? SITE_ID : cfg.siteid;
            LoadFieldNotes(cfg);
            switch (cmd)
            {
                case G3Cmd.GetHeaderInfo:
                    WriteStruct(w, new MSG_GET_HEADERINFO_RESP { epaid = epaid, siteid = siteid, version = VERSION, model = MODEL });
                    break;
                case G3Cmd.GetSysType: w.Write(SYSTYPE_G6); break;
                case G3Cmd.GetRevs: WriteStrings(w, REVS); break;
                case G3Cmd.GetOSVersion: w.Write(OS_VERSION); break;
                case G3Cmd.GetHWFailStatus: w.Write(0); break;
                case G3Cmd.GetG6RaidStatus: WriteStruct(w, RaidStatus()); break;
                case G3Cmd.GetCurrSiteID: w.Write(siteid); break;
                case G3Cmd.GetSysConfigVer: w.Write(cfg.ver); break;
                case G3Cmd.ReadSysConfig: WriteBytes(w, m_SysConfig); break;
                case G3Cmd.WriteSysConfig:
                    // Kept byte for byte. stat -3 while sampling, -2 for a buffer that is not this
                    // monitor's config (other length or version); MainMenu.WriteSysConfig shows both.
                    byte[] buf = ReadBytes(rq);
                    int stat = m_Sampling ? -3 : buf.Length != m_SysConfig.Length || FromBytes<MSG_SYS_CONFIG>(buf).ver != cfg.ver ? -2 : 0;
                    if (stat == 0)
                        m_SysConfig = buf;
                    w.Write(stat);
                    break;
                case G3Cmd.GetAlarmConfig:
                    WriteStruct(w, new MSG_ALARM_CONFIG_RESP { retcode = 0, alarmcfg = FromBytes<MSG_ALARM_CONFIG>(m_AlarmConfig) });
                    break;
                case G3Cmd.WriteAlarmConfig:
                    byte[] alarm = ReadBytes(rq);
                    if (alarm.Length == m_AlarmConfig.Length)
                        m_AlarmConfig = alarm;
                    w.Write(alarm.Length == m_AlarmConfig.Length ? 0 : -2);
                    break;
                // The bool of the Get forms and the 2 of the Set forms pick the protocol generation
                // (config ver >= 42, MainMenu.cs); this monitor keeps one list for both. stat 0 = ok.
                // Notes are kept apart from the config, by pid: SetupDialog writes them first.
                case G3Cmd.GetPeriphConfig:
                    rq.ReadInt32();
                    WritePeriphs(w, m_Periphs.Select(p => new PeriphConfig { pid = p.pid, ptype = p.ptype }).ToList());
                    w.Write(0);
                    break;
                case G3Cmd.SetPeriphConfig:
                case G3Cmd.SetPeriphConfig2:
                    m_Periphs = ReadPeriphs(rq);
                    m_Periphs.ForEach(p => p.notes = new List<string>());
                    w.Write(0);
                    break;
                case G3Cmd.GetPeriphNotes:
                    // The notes of the peripherals sent; the client merges them by pid.
                    List<PeriphConfig> asked = ReadPeriphs(rq);
                    rq.ReadInt32();
                    foreach (PeriphConfig p in asked)
                    {
                        PeriphConfig n = m_PeriphNotes.Find(x => x.pid == p.pid);
                        p.notes = n != null ? new List<string>(n.notes) : new List<string>();
                    }
                    WritePeriphs(w, asked);
                    w.Write(0);
                    break;
                case G3Cmd.SetPeriphNotes:
                case G3Cmd.SetPeriphNotes2:
                    m_PeriphNotes = ReadPeriphs(rq);
                    w.Write(0);
                    break;
                case G3Cmd.GetSampleState:
                    // 0 halted, 1 sampling, 2 sampling with the logs full (data folder's disk).
                    w.Write((ushort)(!m_Sampling ? 0 : BytesFree()[0] < LogsFullBytes ? 2 : 1));
                    break;
                case G3Cmd.SetSampleState:
                    ushort state = rq.ReadUInt16();
                    if (state > 1)
                        return RC.COMMAND_FAILED;
                    if (m_Sampling != (state == 1))
                    {
                        m_Sampling = state == 1;
                        SysLog(MON_SYSLOG, m_Sampling ? "Sampling started" : "Sampling stopped");
                        LogSampling(cfg);
                        m_Signal.Clear();
                        if (m_Sampling)
                            m_Signal.Measure(Now());
                    }
                    break;
                case G3Cmd.GetNTPSyncState:
                    w.Write(m_NTPSyncState);
                    break;
                case G3Cmd.GetBytesFree:
                    long[] free = BytesFree();
                    w.Write(free[0]);
                    w.Write(free[1]);
                    break;
                case G3Cmd.GetDispVals:
                    // The monitor's own sensor reads the room it sits in, sampling or not.
                    MSG_DISPVALS disp = m_Signal.DispVals;
                    disp.temp = AMBIENT_F;
                    disp.hum = AMBIENT_RH;
                    WriteStruct(w, disp);
                    break;
                case G3Cmd.GetPowerDispVals: WriteStruct(w, m_Signal.PowerDispVals); break;
                case G3Cmd.GetPowerDispVals2: WriteStruct(w, m_Signal.PowerDispVals2); break;
                case G3Cmd.GetFundDispVals: WriteStruct(w, m_Signal.FundDispVals); break;
                case G3Cmd.ResetMinMax: m_Signal.ResetMinMax(rq.ReadInt32()); break;
                case G3Cmd.DebugData:
                    byte[] rx = m_Signal.DebugData(ReadBytes(rq), Now());
                    if (rx == null)
                        return RC.COMMAND_FAILED;
                    WriteBytes(w, rx);
                    break;
                case G3Cmd.GetInvertCurr:
                    WriteStruct(w, new MSG_INVERTCURR { invertcurr = cfg.invertcurr });
                    break;
                case G3Cmd.SetInvertCurr:
                    cfg.invertcurr = m_Signal.Invert = FromBytes<MSG_INVERTCURR>(ReadBytes(rq)).invertcurr;
                    m_SysConfig = ToBytes(cfg);
                    w.Write(0);
                    break;
                case G3Cmd.GetFieldNotesStatus: w.Write(m_FieldNotesStatus); break;
                case G3Cmd.ReadFieldNote:
                    // The cursor is the count read so far; past the last note it comes back -1.
                    int read = rq.ReadInt32();
                    KeyValuePair<int, Tuple<DateTime, int, string>> note = m_FieldNotes.Skip(Math.Max(read, 0)).FirstOrDefault();
                    bool end = read < 0 || read >= m_FieldNotes.Count;
                    w.Write(note.Key);
                    w.Write(end ? 0L : note.Value.Item1.Ticks);
                    w.Write(end ? 0 : note.Value.Item2);
                    w.Write(end ? "" : note.Value.Item3);
                    w.Write(end ? -1 : read + 1);
                    break;
                case G3Cmd.WriteFieldNote:
                    int id = rq.ReadInt32();
                    if (id < 0)
                        id = m_FieldNotes.Count == 0 ? 1 : m_FieldNotes.Keys.Max() + 1;
                    m_FieldNotes[id] = Tuple.Create(new DateTime(rq.ReadInt64()), rq.ReadInt32(), rq.ReadString());
                    m_FieldNotesStatus++;
                    SaveFieldNotes(cfg);
                    w.Write(id);
                    break;
                case G3Cmd.DeleteFieldNote:
                    if (!m_FieldNotes.Remove(rq.ReadInt32()))
                        return RC.COMMAND_FAILED;
                    m_FieldNotesStatus++;
                    SaveFieldNotes(cfg);
                    break;
                case G3Cmd.GetSwellState:
                    // Capture state (1 running) and the seconds it has left.
                    double left = m_Sampling ? m_CaptureEnd - Now() : -1;
                    w.Write(left > 0 ? 1 : 0);
                    w.Write(left > 0 ? (int)Math.Ceiling(left) : 0);
                    break;
                case G3Cmd.SetSwellState:
                    int start = rq.ReadInt32();
                    int cycles = rq.ReadInt32();
                    if (m_Sampling)
                        m_CaptureEnd = start == 1 ? Now() + cycles / (double)cfg.acfreq : -1;
                    w.Write(m_Sampling ? 1 : -1);
                    w.Write(m_Sampling && start == 1 ? ++m_EventID : 0u);
                    w.Write(DateTime.Now.Ticks);
                    break;
                case G3Cmd.GetTime:
                    WriteStrings(w, new string[] { MonitorLocal(cfg).ToString("MM/dd/yy HH:mm:ss", CultureInfo.InvariantCulture) });
                    break;
                case G3Cmd.GetTimeVals:
                    // The monitor's clock, and the DSP's own (DspClock); time_t is UTC seconds.
                    DateTime utc = MonitorUtc(), dsp = DspClock(utc, cfg);
                    MSG_GET_TIME t = new MSG_GET_TIME();
                    t.montime = (uint)(utc - new DateTime(1970, 1, 1)).TotalSeconds;
                    t.dsptime = (uint)(dsp - new DateTime(1970, 1, 1)).TotalSeconds;
                    t.montimemillis = utc.Millisecond;
                    t.dsptimemillis = dsp.Millisecond;
                    WriteStruct(w, t);
                    break;
                default:
                    // The other areas answer in files of their own (MonitorServer.<Area>.cs).
                    RC? rc = null;
                    AnswerFiles(cmd, rq, w, cfg, ref rc);
                    AnswerPeriphs(cmd, rq, w, cfg, ref rc);
                    AnswerSnapshot(cmd, rq, w, cfg, ref rc);
                    AnswerDCW(cmd, rq, w, cfg, ref rc);
                    AnswerFieldNotes(cmd, rq, w, cfg, ref rc);
                    AnswerSites(cmd, rq, w, cfg, ref rc);
                    AnswerSetup(cmd, rq, w, cfg, ref rc);
                    AnswerRxSetup(cmd, rq, w, cfg, ref rc);
                    if (rc.HasValue)
                        return rc.Value;
                    Console.Error.WriteLine("Monitor stand-in: no answer for " + cmd);
                    return RC.UNKNOWN_COMMAND;
            }
            return RC.OK;
        }

        // One per area; an area sets rc for each command it answers and leaves it null otherwise.
        partial void AnswerFiles(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerPeriphs(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerSnapshot(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerDCW(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerFieldNotes(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerSites(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerSetup(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);
        partial void AnswerRxSetup(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc);

        /// <summary>
        /// Free and total bytes of the volume that holds the data folder.
        /// </summary>
        private long[] BytesFree()
        {
            DriveInfo d = DriveInfo.GetDrives()
                .Where(x => m_DataDir.StartsWith(x.RootDirectory.FullName, StringComparison.OrdinalIgnoreCase))
                .OrderByDescending(x => x.RootDirectory.FullName.Length).First();
            return new long[] { d.AvailableFreeSpace, d.TotalSize };
        }

        // The wire forms of the protocol convention.

        private static byte[] ToBytes(object s)
        {
            byte[] b = new byte[Marshal.SizeOf(s)];
            GCHandle h = GCHandle.Alloc(b, GCHandleType.Pinned);
            Marshal.StructureToPtr(s, h.AddrOfPinnedObject(), false);
            h.Free();
            return b;
        }

        private static T FromBytes<T>(byte[] b)
        {
            if (b.Length < Marshal.SizeOf(typeof(T)))
                throw new EndOfStreamException();
            GCHandle h = GCHandle.Alloc(b, GCHandleType.Pinned);
            T s = (T)Marshal.PtrToStructure(h.AddrOfPinnedObject(), typeof(T));
            h.Free();
            return s;
        }

        private static void WriteStruct(BinaryWriter w, object s)
        {
            WriteBytes(w, ToBytes(s));
        }

        private static void WriteBytes(BinaryWriter w, byte[] b)
        {
            w.Write(b.Length);
            w.Write(b);
        }

        private static byte[] ReadBytes(BinaryReader r)
        {
            int n = r.ReadInt32();
            byte[] b = r.ReadBytes(Math.Max(0, n));
            if (b.Length != n)
                throw new EndOfStreamException();
            return b;
        }

        private static void WriteStrings(BinaryWriter w, IList<string> list)
        {
            w.Write(list.Count);
            foreach (string s in list)
                w.Write(s ?? "");
        }

        private static void WritePeriphs(BinaryWriter w, List<PeriphConfig> list)
        {
            w.Write(list.Count);
            foreach (PeriphConfig p in list)
            {
                w.Write(p.pid);
                w.Write(p.ptype);
                WriteStrings(w, p.notes);
            }
        }

        private static List<PeriphConfig> ReadPeriphs(BinaryReader r)
        {
            List<PeriphConfig> list = new List<PeriphConfig>();
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                PeriphConfig p = new PeriphConfig { pid = r.ReadUInt32(), ptype = r.ReadInt32() };
                for (int k = r.ReadInt32(); k > 0; k--)
                    p.notes.Add(r.ReadString());
                list.Add(p);
            }
            return list;
        }
    }
}
