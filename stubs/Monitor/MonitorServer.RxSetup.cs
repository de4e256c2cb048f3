// Stand-in for the networked power-quality monitor (a device not available here): the in-house setup's commands (firmware, calibration, A/D, gain and comm tests, clocks, debug, charger, RAID).
using System;
using System.IO;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// Answers RxSetupDialog. Firmware images are kept as files in the data folder, the calibration
    /// and the settings in memory; A/D and HF readings come from the SimSignal's converters. A stat
    /// of -1 (-10 for the gain test and HF reads, -2 for the DSP log clears) means "not while
    /// sampling". The bench fixtures (stubs/Fixtures) reach the inputs through OnInputs.
    /// </summary>
    public partial class MonitorServer
    {
        private const int DSP_SECTORS = 6;
        private const int MAX_LOG_BYTES = 64 * 1024;
        private const double GAINTEST_SECS = 4.0;      // longer than the 3 s the program waits to switch a slow probe's fixture in
        private const double RAID_RESYNC_SECS = 6.0;
        private const double DSP_LAG_SECS = 1.75;      // the DSP's clock, set as it booted, is this far behind the monitor's
        private const float DSP_DRIFT = 2.6F;          // seconds a day the DSP's clock gains with no adjustment

        private HFLFChanCalType m_Cal = SimSignal.FactoryCal();
        private ushort[] m_TrigLo = new ushort[10];
        private ushort[] m_TrigHi = { 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF, 0xFFFF };
        private double m_GainTestEnd = -1;
        private double m_RaidResyncStart = -1;
        private MSG_DEBUG_VALS m_DebugVals = SimSignal.NewMsg<MSG_DEBUG_VALS>();
        private byte[] m_CurrConfig = ToBytes(new MSG_GET_CURRCONFIG());
        private int m_ChargeTime = 4 * 3600;
        private int m_ChargeState;

        /// <summary>
        /// Runs f on this monitor's signal under its lock, with the time on its clock: how the bench
        /// fixtures drive and measure its inputs.
        /// </summary>
        public T OnInputs<T>(Func<SimSignal, double, T> f)
        {
            lock (m_Lock)
                return f(m_Signal, Now());
        }

        /// <summary>
        /// The setup fixture's meter reading of the bench, in the monitor's room.
        /// </summary>
        public MSG_DISPVALS BenchReading()
        {
            MSG_DISPVALS d = OnInputs((s, now) => s.BenchReading(now));
            d.temp = AMBIENT_F;
            d.hum = AMBIENT_RH;
            return d;
        }

        /// <summary>
        /// The DSP's clock for the monitor's UTC time: behind by its boot lag, drifting by its daily
        /// gain less the configured adjustment since the stand-in started.
        /// </summary>
        private DateTime DspClock(DateTime utc, MSG_SYS_CONFIG cfg)
        {
            return utc.AddSeconds(-DSP_LAG_SECS + (DSP_DRIFT + cfg.dspclockadj) * Now() / 86400.0);
        }

        /// <summary>
        /// Clean, or resyncing (4) with its progress and seconds left during a repair.
        /// </summary>
        private MSG_G6RAIDSTATUS_RESP RaidStatus()
        {
            double done = m_RaidResyncStart < 0 ? 1 : (Now() - m_RaidResyncStart) / RAID_RESYNC_SECS;
            if (done >= 1)
                return new MSG_G6RAIDSTATUS_RESP { status = RAID_OK };
            return new MSG_G6RAIDSTATUS_RESP { status = 4, recprg = (float)(done * 100), recsecs = (int)Math.Ceiling(RAID_RESYNC_SECS * (1 - done)) };
        }

        partial void AnswerRxSetup(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            switch (cmd)
            {
                case G3Cmd.GetCal: WriteStruct(w, m_Cal); break;
                case G3Cmd.SaveCal: m_Cal = FromBytes<HFLFChanCalType>(ReadBytes(rq)); break;
                case G3Cmd.WriteFPGA:
                    string fpga = rq.ReadInt32() == 0 ? "FPGAAnalog.rbf" : "FPGADigital.rbf";
                    if (!m_Sampling)
                        ReceiveChunk(Path.Combine(m_DataDir, fpga), rq);
                    w.Write(m_Sampling ? -1 : 0);
                    break;
                case G3Cmd.EraseDSPSector:
                    // Sector 0 starts the erase; the reply is the next sector, 0 once all are done.
                    int sector = rq.ReadInt32();
                    if (sector == 0 && !m_Sampling)
                        File.Delete(Path.Combine(m_DataDir, "DSP.bin"));
                    w.Write(m_Sampling ? -1 : (sector + 1) % DSP_SECTORS);
                    break;
                case G3Cmd.WriteDSP:
                    if (!m_Sampling)
                        ReceiveChunk(Path.Combine(m_DataDir, "DSP.bin"), rq);
                    w.Write(m_Sampling ? -1 : 0);
                    break;
                case G3Cmd.Reboot: SysLog(MON_SYSLOG, "Restart requested"); break;
                case G3Cmd.ReadADs: WriteList(w, SimSignal.View12(m_Signal.ReadADs2(Now()), 32), w.Write); break;
                case G3Cmd.ReadADs2: WriteList(w, m_Signal.ReadADs2(Now()), w.Write); break;
                case G3Cmd.ReadCalADs: WriteList(w, SimSignal.View12(m_Signal.ReadCalADs2(Now()), 16), w.Write); break;
                case G3Cmd.ReadCalADs2: WriteList(w, m_Signal.ReadCalADs2(Now()), w.Write); break;
                case G3Cmd.SetHFTrigVals:
                    MSG_SET_HF_TRIG trig = FromBytes<MSG_SET_HF_TRIG>(ReadBytes(rq));
                    if (trig.chan < m_TrigLo.Length)
                    {
                        m_TrigLo[trig.chan] = trig.lotrig;
                        m_TrigHi[trig.chan] = trig.hitrig;
                    }
                    w.Write(trig.chan < m_TrigLo.Length ? 0 : -1);
                    break;
                case G3Cmd.ReadHFVals:
                    int hfc = rq.ReadInt32();
                    HFDataValsType hf = hfc >= 0 && hfc < m_TrigLo.Length ? m_Signal.ReadHF(hfc, m_TrigLo[hfc], m_TrigHi[hfc], Now()) : m_Signal.ReadHF(10, 0, 0, Now());
                    hf.retval = m_Sampling ? -10 : hf.retval;
                    WriteStruct(w, hf);
                    break;
                case G3Cmd.GainTest:
                    if (!m_Sampling)
                        m_GainTestEnd = Now() + GAINTEST_SECS;
                    w.Write(m_Sampling ? -10 : 0);
                    break;
                case G3Cmd.GetGainTest:
                    // 1 while the test runs (no sets yet), 0 with the sets, -1 with no test started.
                    bool ready = m_GainTestEnd >= 0 && Now() >= m_GainTestEnd;
                    float[][] sets = ready ? m_Signal.GainTestSets(Now()) : new float[0][];
                    WriteList(w, sets, s => WriteList(w, s, w.Write));
                    w.Write(ready ? 0 : m_GainTestEnd < 0 ? -1 : 1);
                    break;
                case G3Cmd.MonCommTest:
                case G3Cmd.DSPCommTest:
                    // The block comes back as sent when it holds the ramp 0, 1, ... 255, 0, ...
                    // (and fits the DSP's 4000 bytes); else 0xFF throughout.
                    byte[] tx = ReadBytes(rq);
                    bool good = cmd == G3Cmd.MonCommTest || tx.Length <= 4000;
                    for (int i = 0; i < tx.Length; i++)
                        good &= tx[i] == (byte)i;
                    if (!good)
                        tx = Array.ConvertAll(tx, b => (byte)0xFF);
                    WriteBytes(w, tx);
                    break;
                case G3Cmd.ClearSysLog:
                case G3Cmd.ClearSysFaultLog:
                case G3Cmd.ClearMonSysLog:
                    // The reply is the log's percent full after clearing.
                    string log = cmd == G3Cmd.ClearSysLog ? DSP_SYSLOG : cmd == G3Cmd.ClearSysFaultLog ? FAULT_SYSLOG : MON_SYSLOG;
                    bool refuse = m_Sampling && log != MON_SYSLOG;
                    if (!refuse)
                        File.WriteAllText(Path.Combine(m_DataDir, log), "");
                    w.Write(refuse ? -2 : 0);
                    break;
                case G3Cmd.GetLogsPFull:
                    WriteStruct(w, new MSG_LOGS_PFULL_RESP { dspsyslog = PercentFull(DSP_SYSLOG), dspfaultlog = PercentFull(FAULT_SYSLOG), monsyslog = PercentFull(MON_SYSLOG) });
                    break;
                case G3Cmd.UploadFile2:
                    // Kept in the data folder under the file's own name.
                    ReceiveChunk(Path.Combine(m_DataDir, Path.GetFileName(rq.ReadString().Replace('\\', '/'))), rq);
                    break;
                case G3Cmd.ClockTestStart:
                    int hours = rq.ReadInt32();
                    bool correct = rq.ReadInt32() != 0;
                    if (hours > 0)
                        SysLog(MON_SYSLOG, "Clock test started for " + hours + " h" + (correct ? ", correcting" : ""));
                    w.Write(hours > 0 ? 0 : -1);
                    break;
                case G3Cmd.GetNTPDailyCorr:
                    // The DSP clock's daily gain as NTP measures it; -1 with NTP off.
                    w.Write(DSP_DRIFT + cfg.dspclockadj);
                    w.Write(cfg.ntpenable != 0 ? 0 : -1);
                    break;
                case G3Cmd.SetDebugLoopRate: SysLog(DSP_SYSLOG, "Loop rate output " + (rq.ReadInt32() != 0 ? "on" : "off")); break;
                case G3Cmd.GetDebugVals: WriteStruct(w, m_DebugVals); break;
                case G3Cmd.SetDebugVals: m_DebugVals = FromBytes<MSG_DEBUG_VALS>(ReadBytes(rq)); break;
                case G3Cmd.GetG6DispVals:
                    // The battery gauge: on charge while the charger runs.
                    WriteStruct(w, new MSG_G6_DISPVALS { ver = 2, batgagevolts = m_ChargeState != 0 ? 13.8F : 12.9F, batgageamps = m_ChargeState != 0 ? 1.5F : 0F, batgagetempc = (AMBIENT_F - 32F) * 5F / 9F });
                    break;
                case G3Cmd.RecoverG6Raid:
                    // A repair of a clean array resyncs it.
                    m_RaidResyncStart = Now();
                    SysLog(MON_SYSLOG, "RAID repair started");
                    w.Write(0);
                    break;
                case G3Cmd.GetChargerInfo:
                    w.Write(m_ChargeTime);
                    w.Write(m_ChargeState);
                    break;
                case G3Cmd.SetChargerTime:
                    int ctime = rq.ReadInt32();
                    if (m_ChargeState == 0)
                        m_ChargeTime = ctime;
                    w.Write(m_ChargeState == 0 ? 0 : -1);
                    break;
                case G3Cmd.SetChargerState:
                    m_ChargeState = rq.ReadInt32() != 0 ? 1 : 0;
                    w.Write(0);
                    break;
                case G3Cmd.DebugTest1:
                    SysLog(MON_SYSLOG, "Over-temperature test " + (rq.ReadInt32() != 0 ? "on" : "off"));
                    w.Write(0);
                    break;
                case G3Cmd.DebugTest2:
                    SysLog(MON_SYSLOG, "HB disable test " + (rq.ReadInt32() != 0 ? "on" : "off"));
                    w.Write(0);
                    break;
                case G3Cmd.GetCurrConfig: WriteBytes(w, m_CurrConfig); break;
                case G3Cmd.SetCurrConfig:
                    byte[] curr = ReadBytes(rq);
                    if (curr.Length == m_CurrConfig.Length)
                        m_CurrConfig = curr;
                    w.Write(curr.Length == m_CurrConfig.Length ? 0 : -2);
                    break;
                case G3Cmd.GenerateDSPFaultTest:
                    SysLog(FAULT_SYSLOG, "DSP fault test " + rq.ReadInt32());
                    w.Write(0);
                    break;
                default:
                    return;
            }
            rc = RC.OK;
        }

        private float PercentFull(string log)
        {
            FileInfo f = new FileInfo(Path.Combine(m_DataDir, log));
            return f.Exists ? Math.Min(100F, f.Length * 100F / MAX_LOG_BYTES) : 0F;
        }

        private static void WriteList<T>(BinaryWriter w, T[] list, Action<T> write)
        {
            w.Write(list.Length);
            Array.ForEach(list, write);
        }
    }
}
