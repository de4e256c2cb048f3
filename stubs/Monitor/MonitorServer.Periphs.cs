// Stand-in for the monitor's peripherals (probes not available here): the probes of its peripheral config answer with readings of their type that drift over minutes.
using System;
using System.IO;
using System.Linq;
using AlveLix;
using DCWProbeStandIn;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    public partial class MonitorServer
    {
        // The room, the DC plant and the probes' batteries the readings drift around. The probes
        // report Fahrenheit; the program converts when the config's tempmode asks for Celsius.
        private const float AMBIENT_F = 72.5F;
        private const float AMBIENT_RH = 40F;
        private const float AIRP_INHG = 29.92F;
        private const float HIGHTEMP_F = 160F;
        private const float PLANT_VDC = 48F;
        private const float PLANT_IDC = 25F;
        private const float STRING_VDC = 12.6F;     // each channel of a ten-channel (DCVX) probe
        private const int DCVX_CHANS = 10;

        /// <summary>
        /// Configures the probes of a list "pid[:type],..." (type 0 or none: not read yet), each
        /// with a blank note per channel, and enables the wireless peripherals while there are
        /// any, as the Setup dialog's Peripherals tab would.
        /// </summary>
        public void ConfigurePeriphs(string list)
        {
            lock (m_Lock)
            {
                m_Periphs = list.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Split(':'))
                    .Select(a => new PeriphConfig { pid = uint.Parse(a[0]), ptype = a.Length > 1 ? int.Parse(a[1]) : 0 }).ToList();
                m_PeriphNotes = m_Periphs.Select(p => new PeriphConfig
                {
                    pid = p.pid,
                    notes = Enumerable.Repeat("", p.pid >= 50000 && p.pid < 51000 ? DCVX_CHANS : 1).ToList()
                }).ToList();
                MSG_SYS_CONFIG cfg = FromBytes<MSG_SYS_CONFIG>(m_SysConfig);
                cfg.enablewireless = m_Periphs.Count > 0 ? 1 : 0;
                m_SysConfig = ToBytes(cfg);
            }
        }

        /// <summary>
        /// The peripheral reads: each takes the pid and gives the readings, then the status (0
        /// found, -1 not found, the readings then float.MaxValue); the type reads give 0 for a
        /// pid the monitor does not know.
        /// </summary>
        partial void AnswerPeriphs(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            PeriphType type;
            switch (cmd)
            {
                case G3Cmd.ReadPType:
                case G3Cmd.GetPTypeCache:
                    // The monitor keeps the type it has read in its peripheral config.
                    uint pid = rq.ReadUInt32();
                    int ptype = ProbeType(pid, cfg);
                    m_Periphs.FindAll(p => p.pid == pid).ForEach(p => p.ptype = ptype);
                    w.Write(ptype);
                    rc = RC.OK;
                    return;
                case G3Cmd.ReadTempHum:
                case G3Cmd.GetTempHumCache: type = PeriphType.TEMPHUM; break;
                case G3Cmd.ReadAirP:
                case G3Cmd.GetAirPCache: type = PeriphType.AIRPRESS; break;
                case G3Cmd.ReadDust:
                case G3Cmd.GetDustCache: type = PeriphType.DUST; break;
                case G3Cmd.ReadDCV:
                case G3Cmd.GetDCVCache:
                case G3Cmd.GetDCVCache2: type = PeriphType.DCVOLTS; break;
                case G3Cmd.GetHighTempCache: type = PeriphType.HIGHTEMP; break;
                case G3Cmd.GetDCAmpsCache: type = PeriphType.DCAMPS; break;
                case G3Cmd.GetDCWCache: type = PeriphType.DCW; break;
                case G3Cmd.GetDCVXCache: type = PeriphType.DCVOLTS10; break;
                default: return;
            }
            float[] vals = ProbeVals(rq.ReadUInt32(), type, cfg);
            int stat = vals == null ? -1 : 0;
            if (vals == null)
            {
                vals = ProbeVals(0, type, cfg);
                for (int i = 0; i < vals.Length; i++)
                    vals[i] = float.MaxValue;
            }
            if (type == PeriphType.DUST)
                w.Write(stat < 0 ? int.MaxValue : (int)vals[0]);
            else if (type == PeriphType.DCW || type == PeriphType.DCVOLTS10)
            {
                w.Write(vals.Length);
                foreach (float v in vals)
                    w.Write(v);
            }
            else
            {
                // Temperature and humidity, or the DC volts with the probe's battery volts (the
                // 2 form only), or one reading.
                int n = type == PeriphType.TEMPHUM || cmd == G3Cmd.GetDCVCache2 ? 2 : 1;
                for (int i = 0; i < n; i++)
                    w.Write(vals[i]);
            }
            w.Write(stat);
            rc = RC.OK;
        }

        /// <summary>
        /// The type a probe reports: the wired T/H probe is pid 1 while the config enables it;
        /// a configured probe has its configured type or, while that is 0 (not read yet), DCVX
        /// for IDs 50000-50999 and else the type its ID's last digit names (T/H for 0, 1 and 8).
        /// 0 for a pid the monitor does not poll.
        /// </summary>
        private int ProbeType(uint pid, MSG_SYS_CONFIG cfg)
        {
            if (pid == 1 && cfg.enabletemphum != 0)
                return (int)PeriphType.TEMPHUM;
            PeriphConfig p = m_Periphs.Find(x => x.pid == pid);
            if (p == null || pid == 0)
                return 0;
            if (p.ptype != 0)
                return p.ptype;
            if (pid >= 50000 && pid < 51000)
                return (int)PeriphType.DCVOLTS10;
            int digit = (int)(pid % 10);
            return digit >= 2 && digit <= 9 && digit != 8 ? digit : (int)PeriphType.TEMPHUM;
        }

        /// <summary>
        /// The readings of a probe of the given type now, or null when pid is no such probe (pid
        /// 0 gives the shape). Each probe drifts in its own phase and has its own battery level.
        /// T/H: temperature, humidity. DCV: volts, battery volts. DCW: the reading's time in
        /// seconds, VDC, VAC, IDC, IAC, watts. DCVX: ten channel volts, battery volts.
        /// </summary>
        private float[] ProbeVals(uint pid, PeriphType type, MSG_SYS_CONFIG cfg)
        {
            if (pid != 0 && ProbeType(pid, cfg) != (int)type)
                return null;
            double mins = Now() / 60;
            Func<double, double, float> drift = (amp, period) => (float)(amp * Math.Sin(2 * Math.PI * mins / period + pid % 97));
            float battery = 2.35F + 0.1F * (pid % 9) + drift(0.005, 1);
            switch (type)
            {
                case PeriphType.TEMPHUM: return new float[] { AMBIENT_F + drift(1.5, 20), AMBIENT_RH + drift(5, 30) };
                case PeriphType.AIRPRESS: return new float[] { AIRP_INHG + drift(0.15, 60) };
                case PeriphType.DUST: return new float[] { (float)Math.Round(35 + drift(15, 7)) };
                case PeriphType.DCVOLTS: return new float[] { PLANT_VDC + drift(0.8, 5), battery };
                case PeriphType.HIGHTEMP: return new float[] { HIGHTEMP_F + drift(8, 10) };
                case PeriphType.DCAMPS: return new float[] { PLANT_IDC + drift(4, 3) };
                case PeriphType.DCW:
                    // What the probe itself reads (stubs/DCWProbe).
                    return pid == 0 ? new float[6] : DCWProbe.At(DCWAddr(pid)).DispVals();
                default:
                    float[] vals = new float[DCVX_CHANS + 1];
                    for (int i = 0; i < DCVX_CHANS; i++)
                        vals[i] = STRING_VDC + drift(0.2, 5 + i);
                    vals[DCVX_CHANS] = battery;
                    return vals;
            }
        }
    }
}
