// Stand-in for the networked power-quality monitor (a device not available here): its answer to the discovery broadcast.
using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using AlveLix;

namespace MonitorStandIn
{
    /// <summary>
    /// The Connect dialog broadcasts a MONSTATUS_BCAST (cmd 1) to UDP 15463; the monitor sends its
    /// sender a MONSTATUS_RESP with its ID, current site and sampling state (0 halted, 1 sampling).
    /// The port is shared, so every stand-in answers; only senders on loopback get an answer.
    /// </summary>
    public partial class MonitorServer
    {
        public const int MONITOR_STATUS_PORT = 15463;
        private UdpClient m_Discovery;

        private void StartDiscovery()
        {
            m_Discovery = new UdpClient();
            m_Discovery.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_Discovery.Client.Bind(new IPEndPoint(IPAddress.Any, MONITOR_STATUS_PORT));
            new Thread(DiscoveryThread) { IsBackground = true }.Start();
        }

        private void StopDiscovery()
        {
            m_Discovery.Close();
        }

        private void DiscoveryThread()
        {
            try
            {
                while (m_Running)
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    byte[] rq = m_Discovery.Receive(ref from);
                    if (rq.Length < 4 || BitConverter.ToUInt16(rq, 0) != 1 || !IPAddress.IsLoopback(from.Address))
                        continue;
                    ConnectDialog.MONSTATUS_RESP r = new ConnectDialog.MONSTATUS_RESP();
                    lock (m_Lock)
                    {
                        MSG_SYS_CONFIG cfg = FromBytes<MSG_SYS_CONFIG>(m_SysConfig);
                        r.monid = string.IsNullOrEmpty(cfg.systemid) ? EPA_ID : cfg.systemid;
                        r.siteid = string.IsNullOrEmpty(cfg.siteid) ? SITE_ID : cfg.siteid;
                        r.status = m_Sampling ? 1 : 0;
                    }
                    r.cmd = 1;
                    r.dsz = (ushort)(Marshal.SizeOf(r) - 4);
                    byte[] resp = ToBytes(r);
                    m_Discovery.Send(resp, resp.Length, from);
                }
            }
            catch (Exception)
            {
                // The socket was closed.
            }
        }
    }
}
