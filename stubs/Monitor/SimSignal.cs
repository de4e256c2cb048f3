// Stand-in for the networked power-quality monitor (a device not available here): its simulated three-phase input and the meter that measures it.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using AlveLix;

namespace MonitorStandIn
{
    /// <summary>
    /// Five voltage sources and five currents (L1, L2, L3, N, G, the order RxDebugDialog uses),
    /// each a sine at the AC frequency, plus two harmonics added to a voltage source, all set by
    /// RxDebugDialog's DebugData commands. Measure samples the waveforms over whole cycles and
    /// keeps the values the Get*DispVals commands return. The owner serialises all calls.
    /// </summary>
    public partial class SimSignal
    {
        private const int SPC = 256;
        // The ten voltage channels as source pairs: L1-L2, L3-L1, L1-N, L1-G, L2-L3, L2-N, L2-G,
        // L3-N, L3-G, N-G (Snapshot.Designer.cs chkChan1..10, MeterForm.VChans).
        private static readonly int[,] VPAIRS = { { 0, 1 }, { 2, 0 }, { 0, 3 }, { 0, 4 }, { 1, 2 }, { 1, 3 }, { 1, 4 }, { 2, 3 }, { 2, 4 }, { 3, 4 } };
        // Power slots (MeterForm.PowerVChans): wye L1..L3, single phase, delta L1..L3.
        private static readonly int[] SLOTV = { 3, 6, 8, 0, 0, 4, 1 };
        private static readonly int[] SLOTI = { 0, 1, 2, 0, 0, 1, 2 };
        // MSG_POWER_DISPVALS2.phaseangle holds the slots without the delta L1 one (same as single).
        private static readonly int[] PASLOT = { 0, 1, 2, 3, 5, 6 };
        // Fundamentals in PhasorForm's order: MeterForm.VChans[0..5], then the currents L1..L3.
        private static readonly int[] FUNDV = { 3, 6, 8, 0, 4, 1 };
        // MSG_POWER_DISPVALS2.thd order (MeterForm swaps its columns 4 and 5 to read it).
        private static readonly int[] THD2V = { 3, 6, 8, 0, 1, 4 };
        // Per-phase frequency and the v1 THD / phase angle channels: L1-G, L2-G, L3-G.
        private static readonly int[] PHASEV = { 3, 6, 8 };

        private class Harm
        {
            public uint enable;
            public float freq;      // Hz
            public float mag;       // volts RMS
            public uint chan;
            public float duration;  // ms; 0 = until switched off
            public double start;
        }

        private float m_ACFreq = 60F;
        private float[] m_VMag = { 120F, 120F, 120F, 0F, 0F };
        private float[] m_VAngle = { 0F, 240F, 120F, 0F, 0F };     // 0/-120/120 in the dialog's 0..360
        private float[] m_IMag = { 10F, 10F, 10F, 0F, 0F };
        private float[] m_IAngle = { 0F, 240F, 120F, 0F, 0F };
        private bool m_Enabled = true;
        public float[] Invert = { 1F, 1F, 1F, 1F, 1F };    // the meter's current multipliers (SetInvertCurr)
        private Harm[] m_Harms = { new Harm(), new Harm() };

        private MSG_DISPVALS m_Disp;
        private MSG_POWER_DISPVALS m_Power;
        private MSG_POWER_DISPVALS2 m_Power2;
        private MSG_FUND_DISPVALS m_Fund;
        private bool m_Fresh;

        public SimSignal()
        {
            Clear();
        }

        public MSG_DISPVALS DispVals { get { return m_Disp; } }
        public MSG_POWER_DISPVALS PowerDispVals { get { return m_Power; } }
        public MSG_POWER_DISPVALS2 PowerDispVals2 { get { return m_Power2; } }
        public MSG_FUND_DISPVALS FundDispVals { get { return m_Fund; } }

        /// <summary>
        /// Length in seconds of a measuring window: the whole cycles nearest 200 ms.
        /// </summary>
        public double WindowSecs
        {
            get { return Cycles() / (double)m_ACFreq; }
        }

        /// <summary>
        /// All values zero, as when not sampling; the next Measure starts new min/max values.
        /// </summary>
        public void Clear()
        {
            m_Disp = NewMsg<MSG_DISPVALS>();
            m_Power = NewMsg<MSG_POWER_DISPVALS>();
            m_Power2 = NewMsg<MSG_POWER_DISPVALS2>();
            m_Fund = NewMsg<MSG_FUND_DISPVALS>();
            m_Fresh = true;
        }

        /// <summary>
        /// 0 (MeterForm's one Reset Min/Max button) restarts every min/max the Meter shows (volts,
        /// frequency, THD and currents) from the present values, 2 (MeterForm's currents Reset
        /// button) the current ones alone; any other value restarts them all.
        /// </summary>
        public void ResetMinMax(int which)
        {
            if (!m_Fresh)
                Track(m_Disp, m_Power, m_Power2, which != 2, true);
        }

        /// <summary>
        /// Answers one RxDebugDialog request (first UInt32 = its DBGCMD). Returns the reply bytes
        /// the dialog parses (none for the Set commands), or null for a request it cannot take.
        /// </summary>
        public byte[] DebugData(byte[] tx, double now)
        {
            if (tx == null || tx.Length < 4)
                return null;
            BinaryReader br = new BinaryReader(new MemoryStream(tx));
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            try
            {
                uint cmd = br.ReadUInt32();
                float[][] five = { m_VAngle, m_IAngle, m_VMag, m_IMag };
                Harm h = cmd == 13 || cmd == 14 ? GetHarm(br.ReadUInt32()) : null;
                switch (cmd)
                {
                    case 1:     // SET_AC_FREQ (the dialog allows 45..65)
                        float f = br.ReadSingle();
                        if (!(f >= 45F && f <= 65F))
                            return null;
                        m_ACFreq = f;
                        break;
                    case 2:     // SET_VPHASE_ANGLE, SET_IPHASE_ANGLE, SET_VMAG, SET_IMAG
                    case 3:
                    case 4:
                    case 5:
                        float[] vals = new float[5];
                        for (int i = 0; i < 5; i++)
                            vals[i] = br.ReadSingle();
                        vals.CopyTo(five[cmd - 2], 0);
                        break;
                    case 6:     // GET_AC_FREQ
                        bw.Write(m_ACFreq);
                        break;
                    case 7:     // GET_VPHASE_ANGLE, GET_IPHASE_ANGLE, GET_VMAG, GET_IMAG
                    case 8:
                    case 9:
                    case 10:
                        Array.ForEach(five[cmd - 7], bw.Write);
                        break;
                    case 11:    // GET_ENABLE
                        bw.Write(m_Enabled ? 1 : 0);
                        break;
                    case 12:    // SET_ENABLE
                        m_Enabled = br.ReadInt32() != 0;
                        break;
                    case 13:    // GET_HARMS: a timed burst reads as off once its duration is over
                        if (h == null)
                            return null;
                        if (h.duration > 0 && now >= h.start + h.duration / 1000.0)
                            h.enable = 0;
                        bw.Write(h.enable);
                        bw.Write(h.freq);
                        bw.Write(h.mag);
                        bw.Write(h.chan);
                        bw.Write(h.duration);
                        break;
                    case 14:    // SET_HARMS (chan 0..4; an unselected combo sends 0xFFFFFFFF)
                        Harm n = new Harm { enable = br.ReadUInt32(), freq = br.ReadSingle(), mag = br.ReadSingle(), chan = br.ReadUInt32(), duration = br.ReadSingle(), start = now };
                        if (h == null || n.chan > 4)
                            return null;
                        m_Harms[Array.IndexOf(m_Harms, h)] = n;
                        break;
                    default:
                        return null;
                }
            }
            catch (EndOfStreamException)
            {
                return null;
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Samples one window of whole cycles starting at t0 (seconds on the owner's clock, which
        /// also times the harmonic bursts) and updates the meter values.
        /// </summary>
        public void Measure(double t0)
        {
            int cycles = Cycles();
            int n = cycles * SPC;
            double dt = 1.0 / (m_ACFreq * SPC);
            double[][] ch = Sample(t0, cycles);

            float[] rms = new float[15], fmag = new float[15], fang = new float[15], thd = new float[15];
            for (int c = 0; c < 15; c++)
            {
                Analyse(ch[c], cycles, out rms[c], out fmag[c], out fang[c]);
                if (fmag[c] > 0.001F)
                    thd[c] = (float)(Math.Sqrt(Math.Max(0.0, (double)rms[c] * rms[c] - (double)fmag[c] * fmag[c])) / fmag[c]);
            }

            MSG_DISPVALS d = NewMsg<MSG_DISPVALS>();
            MSG_POWER_DISPVALS p = NewMsg<MSG_POWER_DISPVALS>();
            MSG_POWER_DISPVALS2 p2 = NewMsg<MSG_POWER_DISPVALS2>();
            MSG_FUND_DISPVALS fv = NewMsg<MSG_FUND_DISPVALS>();
            Array.Copy(rms, d.volts, 10);
            Array.Copy(rms, 10, d.curr, 0, 5);
            for (int j = 0; j < 3; j++)
            {
                d.acfreqchans[j] = ZeroCrossFreq(ch[PHASEV[j]], dt);
                if (d.masteracfreq == 0F)
                    d.masteracfreq = d.acfreqchans[j];
                d.phaseangle[j] = PhaseDiff(fmag, fang, PHASEV[j], 10 + j);
                p.thd[j] = thd[PHASEV[j]];
                p.thd[4 + j] = thd[10 + j];
                fv.mag[6 + j] = fmag[10 + j];
                fv.angle[6 + j] = fang[10 + j];
            }
            // Old-style angles: L2-G and L3-G relative to L1-G.
            d.voltsangle[0] = (fang[6] - fang[3] + 360F) % 360F;
            d.voltsangle[1] = (fang[8] - fang[3] + 360F) % 360F;
            for (int j = 0; j < 6; j++)
            {
                p2.thd[j] = thd[THD2V[j]];
                fv.mag[j] = fmag[FUNDV[j]];
                fv.angle[j] = fang[FUNDV[j]];
            }

            float[] pa = new float[7];
            for (int s = 0; s < 7; s++)
            {
                double[] vs = ch[SLOTV[s]], cs = ch[10 + SLOTI[s]];
                double real = 0;
                for (int k = 0; k < n; k++)
                    real += vs[k] * cs[k];
                real /= n;
                double app = (double)rms[SLOTV[s]] * rms[10 + SLOTI[s]];
                pa[s] = PhaseDiff(fmag, fang, SLOTV[s], 10 + SLOTI[s]);
                p2.apppower[s] = (float)app;
                p2.realpower[s] = (float)real;
                // All that is not real power, signed by the fundamental phase (lagging positive).
                p2.reacpower[s] = (float)(Math.Sqrt(Math.Max(0.0, app * app - real * real)) * (pa[s] < 0 ? -1 : 1));
                p2.pf[s] = app > 0 ? (float)(real / app) : 0F;
                if (s < 3)
                    p.fundpf[s] = (float)Math.Cos(pa[s] * Math.PI / 180.0);
            }
            for (int j = 0; j < PASLOT.Length; j++)
                p2.phaseangle[j] = pa[PASLOT[j]];
            // The first-generation power values: wye L1..L3 only.
            Array.Copy(p2.apppower, p.apppower, 3);
            Array.Copy(p2.realpower, p.realpower, 3);
            Array.Copy(p2.reacpower, p.reacpower, 3);
            Array.Copy(p2.pf, p.pf, 3);
            Array.Copy(pa, p.phaseangle, 3);

            Track(d, p, p2, m_Fresh, m_Fresh);
            m_Fund = fv;
            m_Fresh = false;
        }

        /// <summary>
        /// The waveforms over whole cycles from t0, SPC samples a cycle: 0..9 the voltage
        /// channels, 10..14 the currents L1, L2, L3, N, G.
        /// </summary>
        private double[][] Sample(double t0, int cycles)
        {
            float f = m_ACFreq;
            int n = cycles * SPC;
            double dt = 1.0 / (f * SPC);
            double[][] ch = new double[15][];
            for (int c = 0; c < 15; c++)
                ch[c] = new double[n];
            double[] v = new double[5];
            for (int k = 0; k < n; k++)
            {
                double t = k * dt;
                for (int s = 0; s < 5; s++)
                {
                    v[s] = m_Enabled ? Wave(m_VMag[s], m_VAngle[s], f, t) : 0;
                    ch[10 + s][k] = m_Enabled ? Invert[s] * Wave(m_IMag[s], m_IAngle[s], f, t) : 0;
                }
                foreach (Harm h in m_Harms)
                {
                    if (m_Enabled && h.enable != 0 && (h.duration <= 0 || (t0 + t >= h.start && t0 + t < h.start + h.duration / 1000.0)))
                        v[h.chan] += Wave(h.mag, 0F, h.freq, t);
                }
                for (int c = 0; c < 10; c++)
                    ch[c][k] = v[VPAIRS[c, 0]] - v[VPAIRS[c, 1]];
            }
            return ch;
        }

        /// <summary>
        /// Publishes new values with min/max carried on from those published so far, or restarted
        /// from the new values for a group. New arrays each time, so values handed out never change.
        /// </summary>
        private void Track(MSG_DISPVALS d, MSG_POWER_DISPVALS p, MSG_POWER_DISPVALS2 p2, bool resetv, bool reseti)
        {
            d.minvolts = Fold(d.volts, m_Disp.minvolts, resetv, Math.Min, 0, 10);
            d.maxvolts = Fold(d.volts, m_Disp.maxvolts, resetv, Math.Max, 0, 10);
            d.minacfreq = Fold(d.acfreqchans, m_Disp.minacfreq, resetv, Math.Min, 0, 3);
            d.maxacfreq = Fold(d.acfreqchans, m_Disp.maxacfreq, resetv, Math.Max, 0, 3);
            d.mincurr = Fold(d.curr, m_Disp.mincurr, reseti, Math.Min, 0, 5);
            d.maxcurr = Fold(d.curr, m_Disp.maxcurr, reseti, Math.Max, 0, 5);
            p2.maxthd = Fold(p2.thd, m_Power2.maxthd, resetv, Math.Max, 0, 6);
            p.maxthd = Fold(p.thd, Fold(p.thd, m_Power.maxthd, resetv, Math.Max, 0, 3), reseti, Math.Max, 4, 7);
            m_Disp = d;
            m_Power = p;
            m_Power2 = p2;
        }

        private static float[] Fold(float[] cur, float[] prev, bool reset, Func<float, float, float> pick, int from, int to)
        {
            float[] r = (float[])prev.Clone();
            for (int i = from; i < to; i++)
                r[i] = reset ? cur[i] : pick(prev[i], cur[i]);
            return r;
        }

        private int Cycles()
        {
            return Math.Max(1, (int)Math.Round(m_ACFreq / 5.0));
        }

        private Harm GetHarm(uint idx)
        {
            return idx < m_Harms.Length ? m_Harms[idx] : null;
        }

        private static double Wave(float rmsmag, float angle, float freq, double t)
        {
            return Math.Sqrt(2.0) * rmsmag * Math.Cos(2.0 * Math.PI * freq * t + angle * Math.PI / 180.0);
        }

        /// <summary>
        /// RMS, and the fundamental's RMS magnitude and angle (0..360 degrees, cosine reference)
        /// from the DFT bin of the window's cycle count.
        /// </summary>
        private static void Analyse(double[] x, int cycles, out float rms, out float fmag, out float fang)
        {
            int n = x.Length;
            double sum2 = 0, re = 0, im = 0;
            for (int k = 0; k < n; k++)
            {
                double a = 2.0 * Math.PI * cycles * k / n;
                sum2 += x[k] * x[k];
                re += x[k] * Math.Cos(a);
                im -= x[k] * Math.Sin(a);
            }
            rms = (float)Math.Sqrt(sum2 / n);
            fmag = (float)(Math.Sqrt(re * re + im * im) * 2.0 / n / Math.Sqrt(2.0));
            fang = fmag > 0.001F ? (float)(Math.Atan2(im, re) * 180.0 / Math.PI + 360.0) % 360F : 0F;
        }

        /// <summary>
        /// Voltage angle minus current angle in -180..180 degrees (current lagging is positive),
        /// 0 while either fundamental is absent.
        /// </summary>
        private static float PhaseDiff(float[] fmag, float[] fang, int vc, int ic)
        {
            if (fmag[vc] <= 0.001F || fmag[ic] <= 0.001F)
                return 0F;
            float d = (fang[vc] - fang[ic] + 360F) % 360F;
            return d > 180F ? d - 360F : d;
        }

        /// <summary>
        /// Frequency from the rising zero crossings (interpolated; re-armed only below -10% of the
        /// peak, so harmonics add no crossings). 0 below 1 V peak or with fewer than two.
        /// </summary>
        private static float ZeroCrossFreq(double[] x, double dt)
        {
            double peak = 0, first = 0, last = 0;
            foreach (double s in x)
                peak = Math.Max(peak, Math.Abs(s));
            if (peak < 1.0)
                return 0F;
            bool armed = false;
            int count = 0;
            for (int k = 1; k < x.Length; k++)
            {
                armed |= x[k - 1] < -0.1 * peak;
                if (armed && x[k - 1] < 0 && x[k] >= 0)
                {
                    last = (k - 1 + x[k - 1] / (x[k - 1] - x[k])) * dt;
                    if (count++ == 0)
                        first = last;
                    armed = false;
                }
            }
            return count > 1 ? (float)((count - 1) / (last - first)) : 0F;
        }

        /// <summary>
        /// A message struct with every array field allocated at its marshalled size.
        /// </summary>
        public static T NewMsg<T>() where T : struct
        {
            object o = new T();
            foreach (FieldInfo fi in typeof(T).GetFields())
            {
                MarshalAsAttribute ma = fi.GetCustomAttribute<MarshalAsAttribute>();
                if (fi.FieldType.IsArray && ma != null)
                    fi.SetValue(o, Array.CreateInstance(fi.FieldType.GetElementType(), ma.SizeConst));
            }
            return (T)o;
        }
    }
}
