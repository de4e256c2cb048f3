// Stand-in for the networked power-quality monitor (a device not available here): its waveform snapshots.
using System;
using System.IO;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    public partial class MonitorServer
    {
        /// <summary>
        /// TakeSnapshot (mode; reply sampling, event id, time). Sampling is -1 while halted, and
        /// nothing is taken. Mode 0 writes the live snapshot ESX.lgd into the current site's folder,
        /// mode 1 a snapshot under a new event id, ES[evid].lgd; mode 2 only gives a new event id and
        /// time, for the snapshot the program then uploads under that name.
        /// </summary>
        partial void AnswerSnapshot(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            if (cmd != G3Cmd.TakeSnapshot)
                return;
            uint mode = rq.ReadUInt32();
            if (mode > 2)
            {
                rc = RC.COMMAND_FAILED;
                return;
            }
            uint evid = m_Sampling && mode != 0 ? ++m_EventID : 0u;
            if (m_Sampling && mode != 2)
            {
                string epaid = string.IsNullOrEmpty(cfg.systemid) ? EPA_ID : cfg.systemid;
                string name = mode == 1 ? "ES" + evid + ".lgd" : "ESX.lgd";
                m_Signal.WriteSnapshot(SiteFile(cfg.siteid, name), Now(), epaid, cfg.siteid, VERSION, MODEL);
            }
            w.Write(m_Sampling ? 1 : -1);
            w.Write(evid);
            w.Write(DateTime.Now.Ticks);
            rc = RC.OK;
        }
    }
}
