using System;
using System.IO;
using AlveLix;
using MonitorStandIn;
using Xunit;

namespace AlveLix.Tests
{
    public class ProtocolTests : IDisposable
    {
        readonly MonitorServer m_Mon;
        readonly G3Client m_Client;
        readonly G3Commands m_Cmds = new G3Commands();

        public ProtocolTests()
        {
            m_Mon = new MonitorServer(Path.Combine(Path.GetTempPath(), "alvelix-tests"));
            m_Client = new G3Client("127.0.0.1");
            m_Client.SetPort(m_Mon.Start(0));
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
    }
}
