// Stand-in for a networked temperature probe (a device not available here): announces its reading by UDP broadcast and keeps its settings over TCP.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MonitorStandIn
{
    /// <summary>
    /// Every BCast milliseconds it sends {cmd, size 8, probe ID, temperature} (UInt32s and a
    /// float) to UDP 5770. Linux gives a broadcast only to sockets bound to the wildcard address,
    /// so it also sends each one to the addresses of this machine's name, where RxSetupDialog
    /// listens. On TCP 6606 of its own address it takes {cmd, size, data}: 20000 reads the
    /// settings (version, probe ID, BCast), 20002 writes probe ID and BCast; the reply is
    /// {cmd, size, data}.
    /// </summary>
    public class TempProbeDevice : TcpDevice
    {
        public static readonly IPAddress ADDRESS = IPAddress.Parse("127.0.0.5");     // its own, beside the monitor's 127.0.0.1
        public const int BCAST_PORT = 5770;
        public const int CONFIG_PORT = 6606;
        private const uint TEMPCMD_GET_CONFIG = 20000;
        private const uint TEMPCMD_BCAST = 20001;
        private const uint TEMPCMD_SET_CONFIG = 20002;
        private const string VERSION = "TP 1.0";
        private const float TEMP_C = 22.5F;     // the room the monitor stand-in sits in (72.5 F)

        public uint ProbeID;
        public uint BCast = 2000;
        private UdpClient m_Udp;

        public TempProbeDevice(uint probeid)
        {
            ProbeID = probeid;
        }

        public void Start(IPAddress addr)
        {
            m_Udp = new UdpClient(new IPEndPoint(addr, 0)) { EnableBroadcast = true };
            Start(addr, CONFIG_PORT);
            new Thread(BroadcastThread) { IsBackground = true }.Start();
        }

        private void BroadcastThread()
        {
            try
            {
                while (true)
                {
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter w = new BinaryWriter(ms);
                    w.Write(TEMPCMD_BCAST);
                    w.Write(8U);
                    w.Write(ProbeID);
                    w.Write(TEMP_C);
                    byte[] msg = ms.ToArray();
                    m_Udp.Send(msg, msg.Length, new IPEndPoint(IPAddress.Broadcast, BCAST_PORT));
                    foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()).Where(a => a.AddressFamily == AddressFamily.InterNetwork))
                        m_Udp.Send(msg, msg.Length, new IPEndPoint(a, BCAST_PORT));
                    Thread.Sleep((int)Math.Max(100, BCast));
                }
            }
            catch (Exception)
            {
                // A send failed; the probe goes quiet.
            }
        }

        protected override void Serve(TcpClient c)
        {
            try
            {
                BinaryReader r = new BinaryReader(c.GetStream());
                uint cmd = r.ReadUInt32();
                BinaryReader data = new BinaryReader(new MemoryStream(r.ReadBytes((int)r.ReadUInt32())));
                MemoryStream reply = new MemoryStream();
                BinaryWriter w = new BinaryWriter(reply);
                if (cmd == TEMPCMD_GET_CONFIG)
                {
                    w.Write(Encoding.ASCII.GetBytes(VERSION.PadRight(32, '\0')));
                    w.Write(ProbeID);
                    w.Write(BCast);
                }
                else if (cmd == TEMPCMD_SET_CONFIG)
                {
                    ProbeID = data.ReadUInt32();
                    BCast = data.ReadUInt32();
                    w.Write(0);
                }
                BinaryWriter o = new BinaryWriter(c.GetStream());
                o.Write(cmd);
                o.Write((uint)reply.Length);
                o.Write(reply.ToArray());
            }
            catch (IOException)
            {
                // A short or broken request.
            }
            c.Close();
        }
    }
}
