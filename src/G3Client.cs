/*
 * Carries bytes over one TCP connection to a monitor, either raw through Write and Read or as
 * frames through SendMsg and RecvMsg, which add a 4-byte little-endian header of command and
 * payload size. Connect resolves the port when it is called: the instance port if positive, else
 * the static default that every client shares. All traffic funnels through the private Send and
 * Receive, which call Disconnect on error and so null the stream. Later calls then return
 * CONNECT_FAILED or CONNECTION_LOST until Connect succeeds again.
 */
using System;
using System.IO;
using System.Net.Sockets;

namespace AlveLix
{
    /// <summary>
    /// A TCP connection to the monitor (or, through Read and Write, to a probe that speaks its own
    /// protocol). Any transport failure closes the connection, so a later call fails cleanly
    /// instead of reading a stale reply.
    /// </summary>
    public class G3Client
    {
        const int CONNECT_TIMEOUT_MS = 5000;
        const int READ_TIMEOUT_MS = 10000;

        /// <summary>
        /// Shared by every instance, so a SetDefaultPort call, as MainForm's RAMonConnect makes
        /// with the forwarded local port, changes the next Connect of any client whose own port is
        /// 0.
        /// </summary>
        static int m_DefaultPort = 6606;

        string m_IPAddr;
        int m_Port;                 // 0 = the default port at the time of Connect
        TcpClient m_Client;
        NetworkStream m_Stream;

        public G3Client()
        {
        }

        public G3Client(string ipaddr)
        {
            m_IPAddr = ipaddr;
        }

        public static void SetDefaultPort(int port)
        {
            m_DefaultPort = port;
        }

        public void SetIPAddress(string ipaddr)
        {
            m_IPAddr = ipaddr;
        }

        public void SetPort(int port)
        {
            m_Port = port;
        }

        /// <summary>
        /// Returns 0 when connected, -1 when the address is missing, refused or does not answer
        /// within the connect timeout.
        /// </summary>
        public int Connect()
        {
            // Drops any earlier socket first, so a failed reconnect leaves the client disconnected
            // rather than on the old connection.
            Disconnect();
            if (string.IsNullOrEmpty(m_IPAddr))
            {
                return (-1);
            }
            TcpClient tc = new TcpClient();
            try
            {
                // With m_Port still 0 this connects to m_DefaultPort, 6606 unless changed.
                IAsyncResult ar = tc.BeginConnect(m_IPAddr, m_Port > 0 ? m_Port : m_DefaultPort, null, null);
                if (!ar.AsyncWaitHandle.WaitOne(CONNECT_TIMEOUT_MS))
                {
                    // Closing the client abandons the pending connect after the 5 second wait.
                    tc.Close();
                    return (-1);
                }
                // Throws when the connect was refused; the catch below turns that into -1.
                tc.EndConnect(ar);
                tc.NoDelay = true;
                // These timeouts hold for every later read and write; a read stalled 10 seconds
                // surfaces in Receive as TIMEOUT.
                tc.ReceiveTimeout = READ_TIMEOUT_MS;
                tc.SendTimeout = READ_TIMEOUT_MS;
                // The stream and client are stored only after success, so a non-null m_Stream
                // means connected.
                m_Stream = tc.GetStream();
                m_Client = tc;
            }
            catch (Exception)
            {
                tc.Close();
                return (-1);
            }
            return (0);
        }

        public void Disconnect()
        {
            if (m_Client != null)
            {
                m_Client.Close();
            }
            m_Client = null;
            m_Stream = null;
        }

        /// <summary>
        /// Sends the first n bytes of buf. Returns n, or -1 on failure.
        /// </summary>
        public int Write(byte[] buf, int n)
        {
            return (Send(buf, n) == G3Commands.ReturnCodes.OK ? n : -1);
        }

        /// <summary>
        /// Fills exactly n bytes of buf. Returns n, or -1 on failure or timeout.
        /// </summary>
        public int Read(byte[] buf, int n)
        {
            return (Receive(buf, n) == G3Commands.ReturnCodes.OK ? n : -1);
        }

        /// <summary>
        /// Sends one frame: ushort command, ushort payload size (little-endian), the payload.
        /// </summary>
        internal G3Commands.ReturnCodes SendMsg(EPAMsg msg)
        {
            if (m_Stream == null)
            {
                return (G3Commands.ReturnCodes.CONNECT_FAILED);
            }
            // A null payload is sent as an empty frame with size 0.
            byte[] data = msg.GetData() ?? new byte[0];
            // The size field is 16 bits; 65536 bytes would wrap to 0.
            if (data.Length > ushort.MaxValue)
            {
                return (G3Commands.ReturnCodes.WRITE_FAILED);
            }
            // Command 0x0102 with a 3-byte payload gives 02 01 03 00 followed by the payload.
            byte[] frame = new byte[4 + data.Length];
            frame[0] = (byte)msg.GetCmd();
            frame[1] = (byte)(msg.GetCmd() >> 8);
            frame[2] = (byte)data.Length;
            frame[3] = (byte)(data.Length >> 8);
            Buffer.BlockCopy(data, 0, frame, 4, data.Length);
            return (Send(frame, frame.Length));
        }

        /// <summary>
        /// Reads one frame.
        /// </summary>
        internal G3Commands.ReturnCodes RecvMsg(out EPAMsg msg)
        {
            msg = null;
            byte[] hdr = new byte[4];
            G3Commands.ReturnCodes rc = Receive(hdr, 4);
            if (rc != G3Commands.ReturnCodes.OK)
            {
                return (rc);
            }
            // A size of zero makes an empty array; Receive's loop then does not run and returns
            // OK.
            byte[] data = new byte[hdr[2] | (hdr[3] << 8)];
            rc = Receive(data, data.Length);
            if (rc == G3Commands.ReturnCodes.OK)
            {
                // msg is built only when the whole payload arrived and stays null on any failure.
                msg = new EPAMsg((ushort)(hdr[0] | (hdr[1] << 8)), data);
            }
            return (rc);
        }

        G3Commands.ReturnCodes Send(byte[] buf, int n)
        {
            if (m_Stream == null)
            {
                return (G3Commands.ReturnCodes.CONNECT_FAILED);
            }
            try
            {
                m_Stream.Write(buf, 0, n);
                return (G3Commands.ReturnCodes.OK);
            }
            catch (Exception)
            {
                Disconnect();
                return (G3Commands.ReturnCodes.WRITE_FAILED);
            }
        }

        G3Commands.ReturnCodes Receive(byte[] buf, int n)
        {
            if (m_Stream == null)
            {
                return (G3Commands.ReturnCodes.CONNECTION_LOST);
            }
            G3Commands.ReturnCodes rc = G3Commands.ReturnCodes.OK;
            try
            {
                // NetworkStream.Read may return fewer bytes than asked, so the loop keeps reading
                // until n bytes are in.
                for (int got = 0; got < n; )
                {
                    int r = m_Stream.Read(buf, got, n - got);
                    // A return of 0 means the peer closed the connection.
                    if (r <= 0)
                    {
                        rc = G3Commands.ReturnCodes.CONNECTION_LOST;
                        break;
                    }
                    got += r;
                }
            }
            catch (IOException e)
            {
                SocketException se = e.InnerException as SocketException;
                // A receive timeout arrives as an IOException wrapping a SocketException, reported
                // here as TIMEOUT rather than READ_FAILED.
                bool timedout = se != null && (se.SocketErrorCode == SocketError.TimedOut || se.SocketErrorCode == SocketError.WouldBlock);
                rc = timedout ? G3Commands.ReturnCodes.TIMEOUT : G3Commands.ReturnCodes.READ_FAILED;
            }
            catch (ObjectDisposedException)
            {
                rc = G3Commands.ReturnCodes.CONNECTION_LOST;
            }
            if (rc != G3Commands.ReturnCodes.OK)
            {
                // After a partial read the stream is out of step with the frame boundaries, so the
                // connection is closed.
                Disconnect();
            }
            return (rc);
        }
    }
}
