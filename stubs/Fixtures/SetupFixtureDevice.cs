// Stand-in for the setup fixture (a reference instrument, not available here): speaks the monitor protocol, switches its load onto the monitor stand-in's inputs and measures them.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// Frames as the monitor's (ushort cmd, ushort size, payload; the reply an Int32 return code,
    /// then the outputs). GainTestEnable switches a load across L1-G whose current runs through all
    /// five of the monitor's current inputs; GetDispVals is its own meter's reading of the volts
    /// and that current (current 5); GainTestGetCurr(4) one cycle of the current.
    /// </summary>
    public class SetupFixtureDevice : TcpDevice
    {
        private readonly MonitorServer m_Monitor;

        public SetupFixtureDevice(MonitorServer monitor)
        {
            m_Monitor = monitor;
        }

        protected override void Serve(TcpClient c)
        {
            try
            {
                BinaryReader r = new BinaryReader(c.GetStream());
                while (true)
                {
                    ushort cmd = r.ReadUInt16();
                    byte[] data = r.ReadBytes(r.ReadUInt16());
                    MemoryStream reply = new MemoryStream();
                    Answer((G3Cmd)cmd, new BinaryReader(new MemoryStream(data)), new BinaryWriter(reply));
                    BinaryWriter w = new BinaryWriter(c.GetStream());
                    w.Write(cmd);
                    w.Write((ushort)reply.Length);
                    w.Write(reply.ToArray());
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            c.Close();
        }

        private void Answer(G3Cmd cmd, BinaryReader rq, BinaryWriter w)
        {
            switch (cmd)
            {
                case G3Cmd.GetDispVals:
                    w.Write(0);
                    WriteStruct(w, m_Monitor.BenchReading());
                    break;
                case G3Cmd.GainTestEnable:
                    bool on = rq.ReadInt32() != 0;
                    m_Monitor.OnInputs((s, now) => s.BenchLoad = on);
                    w.Write(0);
                    w.Write(0);
                    break;
                case G3Cmd.GainTestGetCurr:
                    bool load = rq.ReadInt32() == 4;
                    w.Write(0);
                    WriteStruct(w, new GAINTEST_CURR_MSG { vals = load ? m_Monitor.OnInputs((s, now) => s.LoadCycle(now)) : new float[128] });
                    break;
                default:
                    w.Write((int)RC.UNKNOWN_COMMAND);
                    break;
            }
        }

        private static void WriteStruct(BinaryWriter w, object s)
        {
            byte[] b = new EPAMsg(0, s).GetData();
            w.Write(b.Length);
            w.Write(b);
        }
    }
}
