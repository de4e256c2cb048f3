/*
 * Drives a networked test fixture by sending one HTTP-style GET command line per call and waiting
 * for its reply. Each public command opens a new connection, writes a request ending in a blank
 * line, reads until two consecutive newlines arrive, then closes. It returns 0 on success and -1
 * if connecting, writing or reading fails; the reply text is thrown away. Connect, Write, Read and
 * Disconnect share the client and stream fields, so they must run in that order within one
 * command.
 */
using System;
using System.IO;
using System.Net.Sockets;
using SiteAnalyzer;

namespace AlveLix
{
	class ACFixture
	{
		/// <summary>
		/// The port is fixed; only the host can be changed, through the constructor.
		/// </summary>
		int m_Port = ACFIXTURE_PORT;
		string m_IPAddress = "testfixture";
		public ACFixture(string ipaddress)
		{
			m_IPAddress = ipaddress;
		}
		public ACFixture()
		{
			m_IPAddress = "testfixture";
		}
		const int ACFIXTURE_PORT = 12345;
		const int TCP_TIMEOUT = 4000;
		private TcpClient m_client;
		private NetworkStream m_stream;
		private int Connect()
		{
			int ret = -1;
			try
			{
				// TCP_TIMEOUT (4000 ms) is passed to the connect helper and also set for receive,
				// read and write, so a silent fixture makes the command fail instead of hanging.
				m_client = new TcpClientWithTimeout(m_IPAddress, m_Port, TCP_TIMEOUT).Connect();
				m_client.NoDelay = true;
				m_client.ReceiveTimeout = TCP_TIMEOUT;
				m_stream = m_client.GetStream();
				m_stream.ReadTimeout = TCP_TIMEOUT;
				m_stream.WriteTimeout = TCP_TIMEOUT;
				// Set only after every step succeeds; callers treat any value above 0 as
				// connected.
				ret = 1;
			}
			catch (SocketException e)
			{
				Console.WriteLine("SocketException: {0}", e);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: {0}", e);
			}
			return ret;
		}
		private int Disconnect()
		{
			m_stream.Close();
			m_client.Close();
			return 0;
		}
		private int Write(string str)
		{
			try
			{
				m_stream.Write(Utils.StrToByteArray(str), 0, str.Length);
			}
			catch (SocketException e)
			{
				Console.WriteLine("SocketException: {0}", e);
				return -1;
			}
			catch (IOException e)
			{
				Console.WriteLine("IOException: {0}", e);
				return -1;
			}
			catch (ObjectDisposedException e)
			{
				Console.WriteLine("ObjectDisposedException: {0}", e);
				return -1;
			}
			return 0;
		}
		/// <summary>
		/// Reads one byte at a time and counts consecutive newlines, resetting the count on any
		/// other byte. For a reply of "OK\n\n", the count reaches 2 on the second newline and both
		/// newlines are removed, leaving "OK". A closed stream (0 bytes read) or an I/O error
		/// returns -1.
		/// </summary>
		private int Read(ref string str)
		{
			Int32 loopCounter = 0;
			string strInput;
			Byte[] readBuf = new Byte[1];
			str = "";
			while (true)
			{
				int bytesRead = 0;
				try
				{
					bytesRead = m_stream.Read(readBuf, 0, 1);
				}
				catch (SocketException e)
				{
					Console.WriteLine("SocketException: {0}", e);
					return -1;
				}
				catch (IOException e)
				{
					Console.WriteLine("IOException: {0}", e);
					return -1;
				}
				catch (ObjectDisposedException e)
				{
					Console.WriteLine("ObjectDisposedException: {0}", e);
					return -1;
				}
				if (bytesRead <= 0)
					return -1;
				strInput = Utils.ByteArrayToString(readBuf);
				str = str + strInput;
				if (strInput == "\n")
				{
					loopCounter++;
					if (loopCounter >= 2)
					{
						//removing last /n , /n from '/n/n'
						str = str.Substring(0, str.Length - 2);
						break;
					}
				}
				else
				{
					loopCounter = 0;
				}
			}
			return 0;
		}
		const string OUTPUTS_DISABLE = "GET /OffsetAll";
		public int OutputsDisable()
		{
			int status = -1;
			string str;
			if (Connect() > 0)
			{
				// The trailing space and blank line end the request, the same terminator Read
				// waits for in the reply.
				str = OUTPUTS_DISABLE + " \n\n"; // fake a CR-LF
				if (Write(str) >= 0)
				{
					if (Read(ref str) >= 0)
						status = 0;
				}
				Disconnect();
			}
			else
				status = -1;
			return status;
		}
		const string HFSETUP = "GET /MainLoop";
		const string AMPLITUDE_ARG = "?Amplitude=";
		const string NUMSAMPLES_ARG = "&NumSamples=";
		const string FREQHZ_ARG = "&FreqHz=";
		public int HFSetup(float volts, int numsamps, float freq)
		{
			int status = -1;
			string str;
			if (Connect() > 0)
			{
				// The "0" format rounds to a whole number. For example, HFSetup(10f, 256, 1000f)
				// sends "GET /MainLoop?Amplitude=10&NumSamples=256&FreqHz=1000" followed by the
				// terminator.
				str = HFSETUP + AMPLITUDE_ARG + volts.ToString("0") + NUMSAMPLES_ARG + numsamps.ToString() + FREQHZ_ARG + freq.ToString("0") + " \n\n"; // fake a CR-LF
				if (Write(str) >= 0)
				{
					if (Read(ref str) >= 0)
						status = 0;
				}
				Disconnect();
			}
			return status;
		}
		const string LFVOLTS = "GET /cgi-bin/MakeOutput?";
		const string HFVOLTS = "GET /MakeHF";
		/// <summary>
		/// The HF channel constants include the leading '?' because they are appended directly to
		/// the path.
		/// </summary>
		public const string HF_L1 = "?PhaseL1";
		public const string HF_L2 = "?PhaseL2";
		public const string HF_L3 = "?PhaseL3";
		public const string HF_N = "?Neutral";
		public const string HF_G = "?Ground";
		const string PORT_ARG = "Port=";
		const string VAL_ARG = "Value=";
		public int HFVolts(string chan)
		{
			int status = -1;
			string str;
			if (Connect() > 0)
			{
				str = HFVOLTS + chan + " \n\n"; // fake a CR-LF
				if (Write(str) >= 0)
				{
					if (Read(ref str) >= 0)
						status = 0;
				}
				Disconnect();
			}
			return status;
		}
		/// <summary>
		/// The LF channel constants have no '?' because they follow "Port=" in an existing query
		/// string.
		/// </summary>
		public const string LF_L1 = "L1";
		public const string LF_L2 = "L2";
		public const string LF_L3 = "L3";
		public const string LF_N = "N";
		public const string LF_G = "G";
		public int LFVolts(string chan, float range)
		{
			int status = -1;
			string str;
			if (Connect() > 0)
			{
				// The value is half of range, truncated toward zero: range 230 sends Value=115,
				// and range 5 sends Value=2.
				str = LFVOLTS + PORT_ARG + chan + "&" + VAL_ARG + ((int)(range / 2f)).ToString() + " \n\n"; // fake a CR-LF
				if (Write(str) >= 0)
				{
					if (Read(ref str) >= 0)
						status = 0;
				}
				Disconnect();
			}
			return status;
		}
		const string CURRENT = "GET /MakeCurrent";
		const string DCV = "GET /MakeDC";
		const string AIR_DUST = "GET /MakeAirDust";
		public const string CURR_HIGH = "?High";
		public const string CURR_LOW = "?Low";
		/// <summary>
		/// lohi is appended as is, so it should be CURR_HIGH or CURR_LOW, which carry their own
		/// '?'.
		/// </summary>
		public int Current(string lohi)
		{
			int status = -1;
			string str;
			if (Connect() > 0)
			{
				str = CURRENT + lohi + " \n\n"; // fake a CR-LF
				if (Write(str) >= 0)
				{
					if (Read(ref str) >= 0)
						status = 0;
				}
				Disconnect();
			}
			return status;
		}
	}
}
