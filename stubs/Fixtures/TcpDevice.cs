// Part of the bench-device stand-ins: the TCP listener they share; each connection is served on a thread of its own.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MonitorStandIn
{
    public abstract class TcpDevice
    {
        private TcpListener m_Listener;

        public void Start(IPAddress addr, int port)
        {
            m_Listener = new TcpListener(addr, port);
            m_Listener.Start();
            new Thread(AcceptThread) { IsBackground = true }.Start();
        }

        private void AcceptThread()
        {
            try
            {
                while (true)
                {
                    TcpClient c = m_Listener.AcceptTcpClient();
                    new Thread(() => Serve(c)) { IsBackground = true }.Start();
                }
            }
            catch (Exception)
            {
                // The listener failed.
            }
        }

        protected abstract void Serve(TcpClient c);
    }
}
