// Stands in for TcpClientWithTimeout, outside code from the web: opens a TcpClient, giving up after a time limit.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AlveLix
{
    public class TcpClientWithTimeout
    {
        private string m_Host;
        private int m_Port;
        private int m_TimeoutMs;

        public TcpClientWithTimeout(string host, int port, int timeoutMs)
        {
            m_Host = host;
            m_Port = port;
            m_TimeoutMs = timeoutMs;
        }

        /// <summary>
        /// Returns a connected TcpClient. A failed connect throws its SocketException; one that takes longer than
        /// the time limit throws a SocketException with SocketError.TimedOut.
        /// </summary>
        public TcpClient Connect()
        {
            TcpClient client = new TcpClient();
            Task connect = client.ConnectAsync(m_Host, m_Port);
            bool done;
            try
            {
                done = connect.Wait(m_TimeoutMs);
            }
            catch (AggregateException e)
            {
                client.Close();
                throw e.GetBaseException();
            }
            if (!done)
            {
                client.Close();
                throw new SocketException((int)SocketError.TimedOut);
            }
            return client;
        }
    }
}
