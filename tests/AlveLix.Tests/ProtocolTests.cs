/*
 * Checks that an EPAMsg built from a status struct reports a size equal to its data length, gives
 * back the struct's field values, and throws on a payload one byte short; two helpers call a
 * method by name through reflection and find a free loopback port.
 */
using System;
using System.IO;
using AlveLix;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlveLix.Tests
{
    public class ProtocolTests
    {
        [Fact]
        public void EPAMsgCarriesAStructAndGivesItBack()
        {
            MSG_G6RAIDSTATUS_RESP r = new MSG_G6RAIDSTATUS_RESP();
            r.status = 2;
            r.recsecs = 77;
            EPAMsg msg = new EPAMsg((ushort)G3Cmd.GetG6RaidStatus, r);
            Assert.Equal(msg.GetData().Length, msg.GetSz());
            MSG_G6RAIDSTATUS_RESP back = msg.GetObject<MSG_G6RAIDSTATUS_RESP>();
            Assert.Equal(2, back.status);
            Assert.Equal(77, back.recsecs);
            // A payload shorter than the struct is refused, not read past its end.
            EPAMsg shortmsg = new EPAMsg(msg.GetCmd(), new byte[msg.GetSz() - 1]);
            Assert.Throws<InvalidDataException>(() => shortmsg.GetObject<MSG_G6RAIDSTATUS_RESP>());
        }

        internal static object Call(object target, string name, params object[] args)
        {
            // NonPublic lets a test reach private instance methods; an unknown name makes
            // GetMethod return null, so Invoke then throws.
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }

        internal static int FreePort()
        {
            // Port 0 asks the OS for any free port, which is read back, then released by Stop for
            // the caller to bind.
            System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
