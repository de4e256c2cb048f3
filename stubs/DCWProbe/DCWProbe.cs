// Stand-in for a DC-wattmeter (DCW) probe, a device not available here: answers the probe's own protocol
// (DCWSnapshotForm.cs) on TCP 5769 at a 127.x address of its own.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DCWProbeStandIn
{
    /// <summary>
    /// One probe: it measures a DC level with a sine ripple (RMS) on top, volts and amps alike, and
    /// keeps both as its state. A request is uint cmd, int dsz and dsz bytes; a reply is the cmd, a
    /// 4-byte little-endian length and that many bytes: int stat, then 13014 (snapshot) 768 samples
    /// of volts and amps over 200 ms, or 13012 (display values) six floats: the reading's time in
    /// seconds, VDC, VAC, IDC, IAC and watts. A probe lives as long as the process; Stop switches it off.
    /// </summary>
    public class DCWProbe
    {
        public const int PORT = 5769;
        public const int SAMPLES = 768;
        public const double SNAPSHOT_SECS = 0.2;
        private const uint CMD_GET_DISPVALS = 13012;
        private const uint CMD_GET_SNAPSHOT = 13014;

        private static readonly Dictionary<string, DCWProbe> s_Probes = new Dictionary<string, DCWProbe>();
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();

        public readonly string Address;
        public float Volts, VoltsRipple, Amps, AmpsRipple;
        public float RippleHz = 120F;      // a full-wave rectified 60 Hz supply
        private TcpListener m_Listener;

        private DCWProbe(string ipaddr)
        {
            Address = ipaddr;
            // Each probe reads its own level, by the last octet of its address.
            int step = IPAddress.Parse(ipaddr).GetAddressBytes()[3] % 8;
            Volts = 48F + 4F * step;
            VoltsRipple = 0.5F + 0.1F * step;
            Amps = 20F + 5F * step;
            AmpsRipple = 1F + 0.2F * step;
        }

        /// <summary>
        /// The probe at ipaddr, switched on when it is first asked for.
        /// </summary>
        public static DCWProbe At(string ipaddr)
        {
            lock (s_Probes)
            {
                DCWProbe p;
                if (!s_Probes.TryGetValue(ipaddr, out p))
                {
                    s_Probes[ipaddr] = p = new DCWProbe(ipaddr);
                    p.Start();
                }
                return p;
            }
        }

        public void Start()
        {
            m_Listener = new TcpListener(IPAddress.Parse(Address), PORT);
            m_Listener.Start();
            TcpListener l = m_Listener;
            new Thread(() => AcceptThread(l)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_Listener.Stop();
        }

        private void AcceptThread(TcpListener l)
        {
            try
            {
                while (true)
                {
                    TcpClient c = l.AcceptTcpClient();
                    new Thread(() => ClientThread(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // Switched off.
            }
        }

        private void ClientThread(TcpClient c)
        {
            using (c)
            {
                try
                {
                    BinaryReader r = new BinaryReader(c.GetStream());
                    BinaryWriter w = new BinaryWriter(c.GetStream());
                    while (true)
                    {
                        uint cmd = r.ReadUInt32();
                        r.ReadBytes(r.ReadInt32());
                        if (cmd != CMD_GET_SNAPSHOT && cmd != CMD_GET_DISPVALS)
                            return;     // a command this probe does not know: it hangs up
                        float[][] s = Snapshot();
                        w.Write(cmd);
                        w.Write(cmd == CMD_GET_SNAPSHOT ? 4 + 8 * SAMPLES : 4 + 4 * 6);
                        w.Write(0);
                        if (cmd == CMD_GET_SNAPSHOT)
                        {
                            for (int i = 0; i < SAMPLES; i++)
                            {
                                w.Write(s[0][i]);
                                w.Write(s[1][i]);
                            }
                        }
                        else
                        {
                            foreach (float v in DispVals(s))
                                w.Write(v);
                        }
                        w.Flush();
                    }
                }
                catch (Exception)
                {
                    // The client hung up.
                }
            }
        }

        /// <summary>
        /// The six display values of the last 200 ms, as 13012 answers them (the monitor's DCW
        /// cache holds the same).
        /// </summary>
        public float[] DispVals()
        {
            return DispVals(Snapshot());
        }

        private static float[] DispVals(float[][] s)
        {
            double[] mean = new double[3], ac = new double[2];
            for (int i = 0; i < SAMPLES; i++)
            {
                mean[0] += s[0][i] / (double)SAMPLES;
                mean[1] += s[1][i] / (double)SAMPLES;
                mean[2] += s[0][i] * (double)s[1][i] / SAMPLES;
            }
            for (int i = 0; i < SAMPLES; i++)
            {
                ac[0] += Math.Pow(s[0][i] - mean[0], 2) / SAMPLES;
                ac[1] += Math.Pow(s[1][i] - mean[1], 2) / SAMPLES;
            }
            return new double[] { Math.Floor(s_Clock.Elapsed.TotalSeconds), mean[0], Math.Sqrt(ac[0]), mean[1], Math.Sqrt(ac[1]), mean[2] }
                .Select(v => (float)v).ToArray();
        }

        /// <summary>
        /// Volts and amps over the last 200 ms: the level plus the ripple, in phase.
        /// </summary>
        private float[][] Snapshot()
        {
            float[][] s = { new float[SAMPLES], new float[SAMPLES] };
            double t0 = s_Clock.Elapsed.TotalSeconds - SNAPSHOT_SECS;
            for (int i = 0; i < SAMPLES; i++)
            {
                double sin = Math.Sqrt(2) * Math.Sin(2 * Math.PI * RippleHz * (t0 + i * SNAPSHOT_SECS / SAMPLES));
                s[0][i] = (float)(Volts + VoltsRipple * sin);
                s[1][i] = (float)(Amps + AmpsRipple * sin);
            }
            return s;
        }
    }
}
