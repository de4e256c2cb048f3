/*
 * Wraps three one-shot requests to a device reached through G3Client under the name held in
 * SETUP_FIXTURE. Each public method opens its own connection, makes one G3Commands call and
 * disconnects on both success and failure. A failed connect or any nonzero command status is
 * reported as -1. No connection is kept between calls, so the methods can be called in any order.
 */
using C1.Win.C1FlexGrid;
using System.Net.Sockets;

namespace AlveLix
{
    class SetupFixture
    {
        public static string SETUP_FIXTURE = "setupfixture";
        
        static int SETUP_FIXTURE_PORT = 6606;
        static int TCP_TIMEOUT = 4000;

        private TcpClient m_client;
        private NetworkStream m_stream;

        public int GetDispVals(ref MSG_DISPVALS dispvals)
        {
            int ret = 0;
            G3Client g3client = new G3Client(SetupFixture.SETUP_FIXTURE);

            ret = g3client.Connect();
            if (ret < 0)
            {
                return -1;
            }


            G3Commands g3 = new G3Commands();
            // The command status is cast to int and any nonzero value, whatever it is, becomes -1
            // after disconnecting.
            ret = (int)g3.GetDispVals(g3client, ref dispvals);
            if (ret != 0)
            {
                g3client.Disconnect();
                return -1;
            }

            g3client.Disconnect();
            return 0;
        }

        public int GainEnable(int state)
        {
            int ret = 0;
            G3Client g3client = new G3Client(SETUP_FIXTURE);
            
            ret = g3client.Connect();
            if (ret < 0)
            {
                return -1;
            }

            // g3ret starts at -1 and is returned on success, so the value the device writes back
            // passes straight to the caller.
            int g3ret = -1;
            G3Commands g3 = new G3Commands();
            ret = (int)g3.GainTestEnable(g3client, state, ref g3ret);
            if (ret != 0)
            {
                g3client.Disconnect();
                return -1;
            }

            g3client.Disconnect();
            return g3ret;
        }

        public int GainTestGetCurr(int chan, ref GAINTEST_CURR_MSG gtmsg)
        {
            int ret = 0;
            G3Client g3client = new G3Client(SETUP_FIXTURE);

            ret = g3client.Connect();
            if (ret < 0)
            {
                return -1;
            }

            int g3ret = 0;
            G3Commands g3 = new G3Commands();
            ret = (int)g3.GainTestGetCurr(g3client, chan, ref gtmsg);
            if (ret != 0)
            {
                g3client.Disconnect();
                return -1;
            }

            g3client.Disconnect();
            // g3ret is never written in this method, so a successful call returns 0; the reading
            // itself comes back through gtmsg.
            return g3ret;

        }

    }

}
