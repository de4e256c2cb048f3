using System;

namespace AlveLix
{
    /// <summary>
    /// Discrete Fourier transform of sampled waveforms.
    /// </summary>
    public static class Harmonics
    {
        /// <summary>
        /// Transforms n samples (re, im) into n bins (outRe, outIm), with bin k = sum of
        /// x[j]*e^(+2*pi*i*j*k/n). The forward result is not scaled: callers divide by n/2 for a
        /// peak amplitude. For one cycle of A*sin(wt + phi), bin 1 has the angle pi/2 - phi. The
        /// inverse uses the opposite sign and divides by n. A power-of-two n takes the radix-2
        /// path; any other n the direct sum.
        /// </summary>
        public static void FourierTransform(uint n, float[] re, float[] im, out float[] outRe, out float[] outIm, bool inverse)
        {
            int num = (int)n;
            outRe = new float[num];
            outIm = new float[num];
            double sign = inverse ? -1.0 : 1.0;

            if (num > 0 && (num & (num - 1)) == 0)
            {
                double[] xr = new double[num];
                double[] xi = new double[num];
                // Load in bit-reversed order.
                int bits = 0;
                while ((1 << bits) < num)
                    bits++;
                for (int j = 0; j < num; j++)
                {
                    int r = 0;
                    for (int b = 0; b < bits; b++)
                        r |= ((j >> b) & 1) << (bits - 1 - b);
                    xr[r] = re[j];
                    xi[r] = im[j];
                }
                for (int size = 2; size <= num; size <<= 1)
                {
                    double ang = sign * 2.0 * Math.PI / size;
                    for (int start = 0; start < num; start += size)
                    {
                        for (int k = 0; k < size / 2; k++)
                        {
                            double wr = Math.Cos(ang * k);
                            double wi = Math.Sin(ang * k);
                            int a = start + k;
                            int b = a + size / 2;
                            double tr = wr * xr[b] - wi * xi[b];
                            double ti = wr * xi[b] + wi * xr[b];
                            xr[b] = xr[a] - tr;
                            xi[b] = xi[a] - ti;
                            xr[a] += tr;
                            xi[a] += ti;
                        }
                    }
                }
                for (int k = 0; k < num; k++)
                {
                    outRe[k] = (float)xr[k];
                    outIm[k] = (float)xi[k];
                }
            }
            else
            {
                // Twiddle table: e^(sign*2*pi*i*m/n) for m = j*k mod n.
                double[] cs = new double[num];
                double[] sn = new double[num];
                for (int m = 0; m < num; m++)
                {
                    cs[m] = Math.Cos(2.0 * Math.PI * m / num);
                    sn[m] = sign * Math.Sin(2.0 * Math.PI * m / num);
                }
                for (int k = 0; k < num; k++)
                {
                    double sr = 0, si = 0;
                    for (int j = 0; j < num; j++)
                    {
                        int m = (int)((long)j * k % num);
                        sr += re[j] * cs[m] - im[j] * sn[m];
                        si += re[j] * sn[m] + im[j] * cs[m];
                    }
                    outRe[k] = (float)sr;
                    outIm[k] = (float)si;
                }
            }

            if (inverse)
            {
                for (int k = 0; k < num; k++)
                {
                    outRe[k] /= num;
                    outIm[k] /= num;
                }
            }
        }
    }
}
