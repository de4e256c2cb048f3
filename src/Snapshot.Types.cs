/*
 * Declares the shared state of the Snapshot form: small nested types plus static fields for
 * channel selections, sample rates, result arrays, ripple figures, capture status, zoom history
 * and worker thread flags. Because the fields are static, every Snapshot instance reads and writes
 * one copy of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace AlveLix
{
    public partial class Snapshot : Form
    {
        /// <summary>
        /// Delegate types for parameterless UI steps, plus three that carry arguments: a mode flag,
        /// message box text and caption, and a state and time pair.
        /// </summary>
        private delegate void SetModeCallback(bool continuous);
        private delegate void UpdatePowerDisplayCallback();
        private delegate void RefreshZoomButtonsCallback();
        private delegate void DrawFormCallback();
        private delegate void FillChartCallback();
        private delegate void ModalMessageBoxCallback(string text, string caption);
        private delegate void UpdateWaveformCaptureCallback(int state, int time);

        public class SymVector : object
        {
            public float mag;
            public float angle;
            public SymVector()
            {
            }
        }

        /// <summary>
        /// One zoom window, with start and end kept separately for voltage and for current;
        /// ZoomList collects these and ZoomIdx indexes into it.
        /// </summary>
        private class ZoomLoc
        {
            public int vstart;
            public int vend;
            public int cstart;
            public int cend;
        }

        public enum InfoTypeEnum
        {
            NONE,
            POWER,
            SYMM_COMP,
            DC
        }

        /// <summary>
        /// VChans has 11 entries, and CChans and CChanInv have 6 each, all false at start, so any
        /// channel index used with them must stay below those lengths.
        /// </summary>
        static bool[] VChans = new bool[11] {false, false, false, false, false, false, false, false, false, false, false};
        static bool[] CChans = new bool[6] {false, false, false, false, false, false};
        static bool[] CChanInv = new bool[6] {false, false, false, false, false, false};
        /// <summary>
        /// ChanOrder lists each index from 0 to 10 exactly once, one per VChans entry; for example,
        /// position 1 maps to channel 4.
        /// </summary>
        public static int[] ChanOrder = new int[] {0,4,1,2,5,7,3,6,8,9,10};
        public static int m_VShift = 0;
        public static int m_CShift = 0;
        static float m_VShiftAngle = 0.0f;

        static short m_SnapshotFileVer = 0;
        /// <summary>
        /// The voltage rate per cycle is twice the current rate, 256 against 128; m_SnapshotSPC
        /// stays 0 until it is set.
        /// </summary>
        static int m_VoltsSamplesPerCycle = 256;
        static int m_CurrSamplesPerCycle = 128;
        static int m_SnapshotSPC = 0;
        public static DateTime m_dt = DateTime.MinValue;

        static string m_LastError = "";

        /// <summary>
        /// A single static form reference, a worker thread and its control flags, all shared across
        /// instances.
        /// </summary>
        static Snapshot m_this = null;
        static Thread m_thread = null;
        static bool m_threadexit = false;
        static bool m_running = false;
        static bool m_cancel = false;
        static bool m_havedata = false;
        static bool m_Stopping = false;

        /// <summary>
        /// Each result array has three slots, indexed 0 to 2.
        /// </summary>
        static float[] vrmsvals    = new float[3];
        static float[] crmsvals    = new float[3];
        static float[] kvavals     = new float[3];
        static float[] kwvals      = new float[3];
        static float[] kvarvals    = new float[3];
        static float[] pfvals      = new float[3];
        static float[] cfvvals     = new float[3];
        static float[] cfivals     = new float[3];
        static float[] vianglevals = new float[3];
        /// <summary>
        /// ripplechans names channels 3, 6 and 8 out of the 11 voltage channels; displayripplevolts
        /// and the three rippledcv arrays line up with it by position, while the rippledca fields
        /// hold a single value each.
        /// </summary>
        static int[] ripplechans            = new int[3] {3,6,8};
        static bool[] displayripplevolts    = new bool[3] {false,false,false};
        static float[] rippledcvavg         = new float[3];
        static float[] rippledcvrms         = new float[3];
        static float[] rippledcvperc        = new float[3];
        static float rippledcaavg           = 0.0f;
        static float rippledcarms           = 0.0f;
        static float rippledcaperc          = 0.0f;
        static bool displayrippleamps = false;

        static int m_WCState = 0;
        static int m_WCTime = 0;
        static string m_WCStatus = "";

        static int m_RMSVNumDecs = 0;
        static int m_RMSINumDecs = 0;

        static bool m_ZoomActive = false;
        static int m_ZoomStartX = 0;
        static int m_ZoomEndX = 0;

        static List<ZoomLoc> ZoomList = new List<ZoomLoc>();
        static int ZoomIdx = 0;

        static bool m_Continuous = false;
    }
}
