// Stand-in for the networked power-quality monitor (a device not available here): its waveform snapshot file.
using System;
using System.IO;

namespace MonitorStandIn
{
    public partial class SimSignal
    {
        public const int SNAPSHOT_CYCLES = 10;
        private const short SNAPSHOT_MARKER = 0x1234;
        private const short SNAPSHOT_FILE_VER = 3;      // from 3 on the file carries its samples per cycle

        /// <summary>
        /// Writes a snapshot file of SNAPSHOT_CYCLES cycles from t0: the header strings (EPA ID, site
        /// ID, version, model), the marker, the file version and the samples per cycle, then one row a
        /// sample of the ten voltage channels and the five currents, as floats.
        /// </summary>
        public void WriteSnapshot(string path, double t0, params string[] header)
        {
            double[][] ch = Sample(t0, SNAPSHOT_CYCLES);
            using (BinaryWriter bw = new BinaryWriter(File.Create(path)))
            {
                Array.ForEach(header, bw.Write);
                bw.Write(SNAPSHOT_MARKER);
                bw.Write(SNAPSHOT_FILE_VER);
                bw.Write((short)SPC);
                for (int k = 0; k < ch[0].Length; k++)
                {
                    for (int c = 0; c < ch.Length; c++)
                        bw.Write((float)ch[c][k]);
                }
            }
        }
    }
}
