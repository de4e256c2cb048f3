// Stand-ins for the in-house bench devices (not available here): starts them beside the monitor stand-in, whose inputs they are wired to.
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace MonitorStandIn
{
    /// <summary>
    /// The AC test fixture and the setup fixture, each at the address its host name has
    /// (testfixture, setupfixture), and a temperature probe at 127.0.0.5. Only the namespace
    /// scripts/netns.sh makes maps those names, to loopback addresses; elsewhere nothing starts,
    /// so the probe never broadcasts on the machine's own interfaces.
    /// </summary>
    public static class Bench
    {
        public static void Start(MonitorServer monitor, int port)
        {
            IPAddress ac = Resolve("testfixture"), setup = Resolve("setupfixture");
            if (ac != null)
                new ACFixtureDevice(monitor).Start(ac, ACFixtureDevice.PORT);
            // The program reaches the setup fixture on the port it uses for the monitor.
            if (setup != null)
                new SetupFixtureDevice(monitor).Start(setup, port);
            if (ac != null)
                new TempProbeDevice(1).Start(TempProbeDevice.ADDRESS);
            Console.WriteLine("Bench: AC test fixture " + (ac != null ? ac + ":" + ACFixtureDevice.PORT : "off") +
                ", setup fixture " + (setup != null ? setup + ":" + port : "off") + ", temperature probe " + (ac != null ? TempProbeDevice.ADDRESS.ToString() : "off"));
        }

        /// <summary>
        /// The loopback address a host name has, or null.
        /// </summary>
        private static IPAddress Resolve(string host)
        {
            try
            {
                return Dns.GetHostAddresses(host).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && IPAddress.IsLoopback(a));
            }
            catch (SocketException)
            {
                return null;
            }
        }
    }
}
