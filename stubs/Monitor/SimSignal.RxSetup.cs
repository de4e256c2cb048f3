// Stand-in for the networked power-quality monitor (a device not available here): its A/D converters as the in-house setup reads them, and the bench outputs wired to its inputs.
using System;
using AlveLix;

namespace MonitorStandIn
{
    /// <summary>
    /// The converters behind the signal: 15 LF channels (the ten voltage pairs, then the currents
    /// L1, L2, L3, N, G) and 10 HF channels (the voltage pairs, high frequencies only). Each channel
    /// has its own gain and mid-scale offset, near the nominal values RxSetupDialog checks against,
    /// so a calibration finds them. Besides the simulated signal, the inputs carry what the bench
    /// fixtures drive: DC levels, an HF sine, and the setup fixture's load current.
    /// </summary>
    public partial class SimSignal
    {
        // LF converters: 18 bits around 0x20000; the ushort commands give the 12-bit view (>> 6).
        private const int LF_MID = 0x20000;
        private const int LF_MAX = 0x3FFFF;
        private const int LF_SHIFT = 6;
        private const int LF_NOISE = 12;
        // HF converters: 14 bits around 0x1FE7, sampled at 1 MHz.
        private const int HF_MID = 0x1FE7;
        private const int HF_MAX = 0x3FFF;
        private const int HF_NOISE = 3;
        private const double HF_RATE = 1e6;
        private const int HF_SAMPLES = 512;
        // Gain test sample sets: 128 samples a cycle, 2 cycles of volts, 1 of amps.
        private const int GT_SPC = 128;
        private const int GT_SETS = 16;
        private const int GT_LEN = 256;
        private const double LOAD_OHMS = 24.0;     // the setup fixture's load across L1-G
        // Nominal volts (amps) per 12-bit count: L-L/L-N/L-G volts, N-G volts, phase and N amps, G amps.
        private static readonly float[] LF_NOMINAL = { -0.6F, -0.6F, -0.6F, -0.6F, -0.6F, -0.6F, -0.6F, -0.6F, -0.6F, -0.14F, 0.61F, 0.61F, 0.61F, 0.61F, 0.025F };

        // What the fixtures drive: DC volts on L1, L2, L3, N, G; DC amps through the current
        // inputs; an HF sine (peak volts, Hz) on one source (-1 none); the load switched in.
        public float[] BenchVolts = new float[5];
        public float[] BenchAmps = new float[5];
        public int BenchHFSource = -1;
        public float BenchHFAmp;
        public float BenchHFFreq;
        public bool BenchLoad;

        private readonly Random m_Noise = new Random(1);

        /// <summary>
        /// Volts (amps) per 12-bit count of LF channel c: the nominal value within half a percent.
        /// </summary>
        public static float LFGain(int c)
        {
            return LF_NOMINAL[c] * (1F + ((c * 7) % 11 - 5) / 1000F);
        }

        private static int LFMid(int c)
        {
            return LF_MID + ((c * 5) % 9 - 4) * 50;
        }

        public static float HFGain(int c)
        {
            return (c < 9 ? -1.2F : -0.3F) * (1F + ((c * 3) % 7 - 3) / 1000F);
        }

        private static int HFMid(int c)
        {
            return HF_MID + (c * 3) % 7 - 3;
        }

        /// <summary>
        /// The calibration the monitor leaves the factory with: each channel's own gain, and its
        /// mid-scale negated (12-bit view for LF); the unused 16th LF entry is unity.
        /// </summary>
        public static HFLFChanCalType FactoryCal()
        {
            HFLFChanCalType cal = NewMsg<HFLFChanCalType>();
            for (int c = 0; c < cal.lfcal.Length; c++)
                cal.lfcal[c] = c < 15 ? new CHANCAL { gain = LFGain(c), offset = -LFMid(c) / (float)(1 << LF_SHIFT) } : new CHANCAL { gain = 1F, offset = -(LF_MID >> LF_SHIFT) };
            for (int c = 0; c < cal.hfcal.Length; c++)
                cal.hfcal[c] = new CHANCAL { gain = HFGain(c), offset = -HFMid(c) };
            return cal;
        }

        private double Source(int s, double t)
        {
            return (m_Enabled ? Wave(m_VMag[s], m_VAngle[s], m_ACFreq, t) : 0) + BenchVolts[s];
        }

        /// <summary>
        /// The setup fixture's load current (amps at time t), which runs through all five current
        /// inputs while it is switched in.
        /// </summary>
        public double LoadAmps(double t)
        {
            return BenchLoad ? Source(0, t) / LOAD_OHMS : 0;
        }

        /// <summary>
        /// LF channel c at time t: volts of a source pair, or amps through a current input (the
        /// load while it is switched in, else the simulated current).
        /// </summary>
        private double Chan(int c, double t)
        {
            if (c < 10)
                return Source(VPAIRS[c, 0], t) - Source(VPAIRS[c, 1], t);
            int s = c - 10;
            return (BenchLoad ? LoadAmps(t) : m_Enabled ? Wave(m_IMag[s], m_IAngle[s], m_ACFreq, t) : 0) + BenchAmps[s];
        }

        private int Count(int c, double v)
        {
            double n = LFMid(c) + v / (LFGain(c) / (1 << LF_SHIFT)) + m_Noise.Next(-LF_NOISE, LF_NOISE + 1);
            return (int)Math.Max(0, Math.Min(LF_MAX, Math.Round(n)));
        }

        /// <summary>
        /// One instantaneous 18-bit reading of each of the 15 LF channels (ReadADs2).
        /// </summary>
        public int[] ReadADs2(double now)
        {
            int[] ads = new int[15];
            for (int c = 0; c < ads.Length; c++)
                ads[c] = Count(c, Chan(c, now));
            return ads;
        }

        /// <summary>
        /// The calibration readings (ReadCalADs2): each LF channel averaged over one cycle, so the
        /// AC signal drops out and DC levels remain; the 16th input is unconnected.
        /// </summary>
        public int[] ReadCalADs2(double now)
        {
            int[] ads = new int[16];
            for (int c = 0; c < ads.Length; c++)
            {
                double sum = 0;
                for (int k = 0; k < GT_SPC && c < 15; k++)
                    sum += Chan(c, now + k / (GT_SPC * (double)m_ACFreq));
                ads[c] = c < 15 ? Count(c, sum / GT_SPC) : LF_MID;
            }
            return ads;
        }

        /// <summary>
        /// The 12-bit view of readings, padded with idle inputs at mid-scale to n values.
        /// </summary>
        public static ushort[] View12(int[] ads, int n)
        {
            ushort[] v = new ushort[n];
            for (int c = 0; c < n; c++)
                v[c] = (ushort)((c < ads.Length ? ads[c] : LF_MID) >> LF_SHIFT);
            return v;
        }

        /// <summary>
        /// One capture of HF channel c (ReadHFVals): 512 samples, retval -1 unless a sample lies
        /// above hi or below lo.
        /// </summary>
        public HFDataValsType ReadHF(int c, ushort lo, ushort hi, double now)
        {
            HFDataValsType d = NewMsg<HFDataValsType>();
            d.retval = -1;
            for (int k = 0; k < HF_SAMPLES && c < 10; k++)
            {
                double t = now + k / HF_RATE;
                double v = HFSource(VPAIRS[c, 0], t) - HFSource(VPAIRS[c, 1], t);
                double n = HFMid(c) + v / HFGain(c) + m_Noise.Next(-HF_NOISE, HF_NOISE + 1);
                d.hfvals[k] = (ushort)Math.Max(0, Math.Min(HF_MAX, Math.Round(n)));
                if (d.hfvals[k] > hi || d.hfvals[k] < lo)
                    d.retval = 0;
            }
            return d;
        }

        private double HFSource(int s, double t)
        {
            return s == BenchHFSource ? BenchHFAmp * Math.Sin(2.0 * Math.PI * BenchHFFreq * t) : 0;
        }

        /// <summary>
        /// The gain test's sample sets in volts and amps: 0-9 two cycles of each voltage pair,
        /// 10-14 one cycle of each current; the rest of each set, and set 15, NaN.
        /// </summary>
        public float[][] GainTestSets(double t0)
        {
            float[][] sets = new float[GT_SETS][];
            for (int c = 0; c < GT_SETS; c++)
            {
                sets[c] = new float[GT_LEN];
                for (int k = 0; k < GT_LEN; k++)
                    sets[c][k] = c < 10 || (c < 15 && k < GT_SPC) ? (float)Chan(c, t0 + k / (GT_SPC * (double)m_ACFreq)) : float.NaN;
            }
            return sets;
        }

        /// <summary>
        /// One cycle of the load current, 128 samples from t0 (the setup fixture's current channel).
        /// </summary>
        public float[] LoadCycle(double t0)
        {
            float[] i = new float[GT_SPC];
            for (int k = 0; k < i.Length; k++)
                i[k] = (float)LoadAmps(t0 + k / (GT_SPC * (double)m_ACFreq));
            return i;
        }

        /// <summary>
        /// What the setup fixture's own meter reads on the bench: the RMS of each voltage pair
        /// over one cycle, and the load current as current 5.
        /// </summary>
        public MSG_DISPVALS BenchReading(double t0)
        {
            MSG_DISPVALS d = NewMsg<MSG_DISPVALS>();
            float[] load = LoadCycle(t0);
            for (int c = 0; c < 10; c++)
            {
                double sum2 = 0;
                for (int k = 0; k < GT_SPC; k++)
                    sum2 += Math.Pow(Chan(c, t0 + k / (GT_SPC * (double)m_ACFreq)), 2);
                d.volts[c] = (float)Math.Sqrt(sum2 / GT_SPC);
            }
            double i2 = 0;
            Array.ForEach(load, x => i2 += x * x);
            d.curr[4] = (float)Math.Sqrt(i2 / load.Length);
            return d;
        }
    }
}
