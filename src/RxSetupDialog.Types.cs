/*
 * Nested types for RxSetupDialog: fixed-layout messages for reading and setting temperature probe
 * configuration and receiving probe broadcasts, a container for gain test measurements, voltage
 * channel labels, settings key names and static state shared by all dialog instances. Pack = 1
 * keeps fields adjacent without padding, so marshaled layout follows field order exactly.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data;
using System.Xml.Serialization;
using Renci.SshNet;
using Renci.SshNet.Sftp;
using IPAddressControlLib;
using System.Windows;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Marshals to 16 bytes: three 4-byte unsigned integers followed by a 4-byte float reading.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public class TEMPPROBE_BCAST_MSG
        {
            public UInt32 cmd;
            public UInt32 dsz;
            public UInt32 probeid;
            public float tval;
        }

        public class GainTestResults
        {
            public float fixturermscurr;
            /// <summary>
            /// Both voltage arrays are allocated with 15 slots when the object is created.
            /// </summary>
            public float[] rmsvolts = new float[15];
            public float temp;
            public float hum;
            public float fixturetemp;
            public float fixturehum;
            public float[] fixturermsvolts = new float[15];
            public float[] rmscurr = new float[5];
            public float[] currptdiffvals = new float[5];
        }
        /// <summary>
        /// Ten channel names covering line-to-line, line-to-neutral, line-to-ground and
        /// neutral-to-ground pairs.
        /// </summary>
        static string[] VChanLabels = new string[] { "L1-L2", "L3-L1", "L1-N", "L1-G",
                                        "L2-L3", "L2-N", "L2-G", "L3-N", "L3-G", "N-G" };

        public static string KEY_GAINTESTLIMIT_V = "GainTestLimitV";
        public static string KEY_GAINTESTLIMIT_I = "GainTestLimitI";

        static bool m_threadexit = false;

        static DataTable TempProbeTable = null;
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct GETTCONFIG_RESP_MSG
        {
            /// <summary>
            /// Marshaled as a fixed 32-character inline string rather than a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string ver;
            public UInt32 probeid;
            public UInt32 bcast;
        };

        public struct GETTCONFIG_MSG
        {
            public UInt32 cmd;
            public UInt32 dsz;
        }

        /// <summary>
        /// Structs without StructLayout still default to sequential layout in C#.
        /// </summary>
        public struct SETTCONFIG_MSG
        {
            public UInt32 cmd;
            public UInt32 dsz;
            public UInt32 probeid;
            public UInt32 bcast;
        }

        public struct SETTCONFIG_RESP_MSG
        {
            public Int32 status;
        }
    }
}
