using System;
using System.IO;
using AlveLix;
using MonitorStandIn;
using System.Reflection;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AlveLix.Tests
{
    public class ProtocolTests : IDisposable
    {
        readonly MonitorServer m_Mon;
        readonly G3Client m_Client;
        readonly G3Commands m_Cmds = new G3Commands();
        readonly int m_Port;

        public ProtocolTests()
        {
            m_Mon = new MonitorServer(Path.Combine(Path.GetTempPath(), "alvelix-tests"));
            m_Client = new G3Client("127.0.0.1");
            m_Port = m_Mon.Start(0);
            m_Client.SetPort(m_Port);
            Assert.True(m_Client.Connect() >= 0);
        }

        public void Dispose()
        {
            m_Client.Disconnect();
            m_Mon.Stop();
        }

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
        }

        [Fact]
        public void SysConfigSurvivesAWriteAndARead()
        {
            byte[] cfg;
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.ReadSysConfig(m_Client, out cfg));
            cfg[cfg.Length - 1] ^= 0x5A;
            int stat = -1;
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.WriteSysConfig(m_Client, cfg, ref stat));
            byte[] back;
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.ReadSysConfig(m_Client, out back));
            Assert.Equal(cfg, back);
        }
    
        [Fact]
        public void StartAndStopChangeTheSampleState()
        {
            ushort state = 9;
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.SetSampleState(m_Client, 1));
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.GetSampleState(m_Client, ref state));
            Assert.Equal(1, state);
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.SetSampleState(m_Client, 0));
            m_Cmds.GetSampleState(m_Client, ref state);
            Assert.Equal(0, state);
        }

        [Fact]
        public void DisplayedValuesFollowWhatTheDebugDialogSets()
        {
            MainForm.m_MonIPAddr = "127.0.0.1";
            G3Client.SetDefaultPort(m_Port);
            using (RxDebugDialog dlg = new RxDebugDialog())
            {
                Call(dlg, "SetACFreq", 50F);
                Call(dlg, "SetVMag", new float[] { 230F, 230F, 230F, 0F, 0F });
            }
            m_Cmds.SetSampleState(m_Client, 1);
            Thread.Sleep(700);
            MSG_DISPVALS v = new MSG_DISPVALS();
            Assert.Equal(G3Commands.ReturnCodes.OK, m_Cmds.GetDispVals(m_Client, ref v));
            Assert.Equal(50F, v.masteracfreq, 1);
            Assert.Equal(230F, v.volts[MeterForm.VChans[0]], 0);
        }

        [Fact]
        public void ARefusedConnectionAndAnUnknownCommandGiveTheirFailureCodes()
        {
            G3Client closed = new G3Client("127.0.0.1");
            closed.SetPort(FreePort());
            Assert.True(closed.Connect() < 0);
            // A frame with a command code outside the list, and no payload.
            byte[] reply = new byte[8];
            Assert.Equal(4, m_Client.Write(new byte[] { 0xE7, 0x03, 0, 0 }, 4));
            Assert.Equal(8, m_Client.Read(reply, 8));
            Assert.Equal((int)G3Commands.ReturnCodes.UNKNOWN_COMMAND, BitConverter.ToInt32(reply, 4));
        }

        internal static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }

        internal static int FreePort()
        {
            System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            l.Start();
            int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
