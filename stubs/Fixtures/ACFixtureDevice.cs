// Stand-in for the AC test fixture (a programmable source, not available here): answers ACFixture's text requests by driving the monitor stand-in's inputs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MonitorStandIn
{
    /// <summary>
    /// One request per connection, "GET path \n\n"; the reply is a status line and a blank line.
    /// Its outputs are the monitor's inputs: a DC voltage on one port at a time (MakeOutput), a DC
    /// current low or high through all current inputs (MakeCurrent), an HF sine on one port
    /// (MainLoop sets it up, MakeHF switches it to a port); OffsetAll switches everything off.
    /// </summary>
    public class ACFixtureDevice : TcpDevice
    {
        public const int PORT = 12345;
        private static readonly string[] LF_PORTS = { "L1", "L2", "L3", "N", "G" };
        private static readonly string[] HF_PORTS = { "PhaseL1", "PhaseL2", "PhaseL3", "Neutral", "Ground" };
        // High and low currents: half the program's default ranges (1000 A, 38.8 A for G).
        private static readonly float[] CURRENT = { 500F, 500F, 500F, 500F, 19.4F };

        private readonly MonitorServer m_Monitor;

        public ACFixtureDevice(MonitorServer monitor)
        {
            m_Monitor = monitor;
        }

        protected override void Serve(TcpClient c)
        {
            try
            {
                NetworkStream ns = c.GetStream();
                StringBuilder rq = new StringBuilder();
                int b;
                while (!rq.ToString().EndsWith("\n\n") && (b = ns.ReadByte()) >= 0)
                    rq.Append((char)b);
                string[] words = rq.ToString().Split(' ');
                byte[] reply = Encoding.ASCII.GetBytes(words.Length > 1 && words[0] == "GET" && Apply(words[1]) ? "HTTP/1.0 200 OK\n\n" : "HTTP/1.0 400 Bad Request\n\n");
                ns.Write(reply, 0, reply.Length);
            }
            catch (IOException)
            {
                // The client went away.
            }
            c.Close();
        }

        /// <summary>
        /// Sets the outputs a path asks for; false for a path or argument it does not know.
        /// </summary>
        private bool Apply(string path)
        {
            int q = path.IndexOf('?');
            string name = q < 0 ? path : path.Substring(0, q);
            string query = q < 0 ? "" : path.Substring(q + 1);
            ILookup<string, string> args = query.Split('&').Select(a => a.Split('=')).ToLookup(a => a[0], a => a.Length > 1 ? a[1] : "");
            return m_Monitor.OnInputs((s, now) =>
            {
                switch (name)
                {
                    case "/OffsetAll":
                        s.BenchVolts = new float[5];
                        s.BenchAmps = new float[5];
                        s.BenchHFSource = -1;
                        return true;
                    case "/MainLoop":
                        float amp, freq;
                        if (!Parse(args["Amplitude"], out amp) || !Parse(args["FreqHz"], out freq))
                            return false;
                        s.BenchHFAmp = amp;
                        s.BenchHFFreq = freq;
                        return true;
                    case "/MakeHF":
                        int hf = Array.IndexOf(HF_PORTS, query);
                        if (hf >= 0)
                            s.BenchHFSource = hf;
                        return hf >= 0;
                    case "/cgi-bin/MakeOutput":
                        int port = Array.IndexOf(LF_PORTS, args["Port"].FirstOrDefault());
                        float volts;
                        if (port < 0 || !Parse(args["Value"], out volts))
                            return false;
                        s.BenchVolts = new float[5];
                        s.BenchVolts[port] = volts;
                        return true;
                    case "/MakeCurrent":
                        if (query != "High" && query != "Low")
                            return false;
                        s.BenchAmps = CURRENT.Select(i => query == "High" ? i : -i).ToArray();
                        return true;
                }
                return false;
            });
        }

        private static bool Parse(IEnumerable<string> text, out float v)
        {
            return float.TryParse(text.FirstOrDefault(), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
        }
    }
}
