// Stand-in for the networked power-quality monitor (a device not available here): its DC-wattmeter probes.
using System.IO;
using AlveLix;
using DCWProbeStandIn;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// Each DCW peripheral of the config is a probe (stubs/DCWProbe) at 127.1.(pid / 256 % 256).(pid % 256),
    /// switched on when its address is first asked for. A stored snapshot goes into the current site
    /// as DCW(event id).lgd: pid, time (ticks), count, then volts and amps per sample.
    /// </summary>
    public partial class MonitorServer
    {
        private static string DCWAddr(uint pid)
        {
            return "127.1." + ((pid >> 8) & 0xFF) + "." + (pid & 0xFF);
        }

        partial void AnswerDCW(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            switch (cmd)
            {
                case G3Cmd.GetPerIPAddr:
                    // The address as little-endian octets (the first octet in the low byte); stat -1 for no such probe.
                    uint pid = rq.ReadUInt32();
                    bool dcw = ProbeType(pid, cfg) == (int)PeriphType.DCW;
                    if (dcw)
                        DCWProbe.At(DCWAddr(pid));
                    w.Write(dcw ? 127u | 1u << 8 | ((pid >> 8) & 0xFF) << 16 | (pid & 0xFF) << 24 : 0u);
                    w.Write(dcw ? 0 : -1);
                    rc = RC.OK;
                    break;
                case G3Cmd.StoreDCWSnapshot:
                    // stat 0 and the event id that the snapshot's field note refers to.
                    uint spid = rq.ReadUInt32();
                    long ticks = rq.ReadInt64();
                    DCW_VALS[] vals = new DCW_VALS[rq.ReadInt32()];
                    for (int i = 0; i < vals.Length; i++)
                        vals[i] = FromBytes<DCW_VALS>(ReadBytes(rq));
                    using (BinaryWriter f = new BinaryWriter(File.Create(SiteFile(cfg.siteid, "DCW" + ++m_EventID + ".lgd"))))
                    {
                        f.Write(spid);
                        f.Write(ticks);
                        f.Write(vals.Length);
                        foreach (DCW_VALS v in vals)
                        {
                            f.Write(v.dcv);
                            f.Write(v.dci);
                        }
                    }
                    w.Write(0);
                    w.Write((int)m_EventID);
                    rc = RC.OK;
                    break;
            }
        }
    }
}
