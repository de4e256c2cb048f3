using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using C1.Win.C1Chart;
using Microsoft.Win32;

namespace SiteAnalyzer
{
    /// <summary>
    /// Helpers shared by the views and dialogs: number formats, chart tick units, time_t and IP
    /// conversions, the most-recent address list and small file helpers.
    /// </summary>
    public static class Utils
    {
        private const string IPADDR_LIST = "IPAddrList";
        private const int IPADDR_LIST_MAX = 10;

        private static readonly DateTime m_Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Major X units in seconds, for a time axis held as OLE dates (days).
        private static readonly double[] m_TimeUnits = { 1, 2, 5, 10, 15, 30, 60, 120, 300, 600, 900, 1800,
                                                         3600, 7200, 10800, 21600, 43200, 86400 };

        /// <summary>
        /// Format string that shows val with digs significant digits, for example 3 gives "0"
        /// for 123.4, "0.00" for 1.234 and "0.000" for 0.1234, never more than digs decimals.
        /// Zero and non-finite values count as one whole digit.
        /// </summary>
        public static string NumFmt(float val, int digs)
        {
            double a = Math.Abs((double)val);
            int whole = 1;
            if (a > 0 && !double.IsInfinity(a) && !double.IsNaN(a))
                whole = (int)Math.Floor(Math.Log10(a)) + 1;
            int decs = Math.Min(digs, digs - whole);
            return decs > 0 ? "0." + new string('0', decs) : "0";
        }

        /// <summary>
        /// Sets a value axis to a 1, 2 or 5 times a power of ten major unit, about one every 40
        /// pixels of plot height, with a minor tick halfway.
        /// </summary>
        public static void CalcYMajorUnit(C1Chart chart, Axis axis)
        {
            int ticks = Math.Max(2, chart.ChartArea.PlotArea.Size.Height / 40);
            double unit = NiceUnit((axis.Max - axis.Min) / ticks);
            if (unit <= 0)
                return;
            axis.AutoMajor = false;
            axis.AutoMinor = false;
            axis.UnitMajor = unit;
            axis.UnitMinor = unit / 2;
        }

        /// <summary>
        /// Sets a time axis (OLE dates) to a whole second, minute, hour or day major unit, about
        /// one label every 100 pixels of plot width. The minor unit is left as the chart set it.
        /// </summary>
        public static void CalcXMajorUnit(C1Chart chart, Axis axis)
        {
            int ticks = Math.Max(2, chart.ChartArea.PlotArea.Size.Width / 100);
            double secs = (axis.Max - axis.Min) * 86400.0 / ticks;
            if (!(secs > 0))
                return;
            double unit = 0;
            foreach (double u in m_TimeUnits)
            {
                if (u >= secs)
                {
                    unit = u;
                    break;
                }
            }
            if (unit == 0)
                unit = Math.Ceiling(NiceUnit(secs / 86400.0)) * 86400.0;
            axis.AutoMajor = false;
            axis.UnitMajor = unit / 86400.0;
        }

        private static double NiceUnit(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw))
                return 0;
            double p = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double m = raw / p;
            return (m <= 1 ? 1 : m <= 2 ? 2 : m <= 5 ? 5 : 10) * p;
        }

        /// <summary>
        /// Unix seconds (UTC) to local time.
        /// </summary>
        public static DateTime Time_T2DateTime(uint t)
        {
            return m_Epoch.AddSeconds(t).ToLocalTime();
        }

        /// <summary>
        /// A time to Unix seconds. Local and unspecified times are taken as local, UTC as UTC.
        /// Times up to 1970 give 0, the value read back as "no date".
        /// </summary>
        public static uint DateTime2Time_T(DateTime dt)
        {
            DateTime utc = dt.ToUniversalTime();
            if (utc <= m_Epoch)
                return 0;
            return (uint)(utc - m_Epoch).TotalSeconds;
        }

        /// <summary>
        /// a.b.c.d to a*2^24 + b*2^16 + c*2^8 + d, so addresses sort in their natural order.
        /// </summary>
        public static long IP2Long(string ip)
        {
            string[] parts = ip.Split('.');
            long val = 0;
            for (int i = 0; i < 4; i++)
                val = (val << 8) | byte.Parse(parts[i]);
            return val;
        }

        public static string LongToIP(long ip)
        {
            return ((ip >> 24) & 0xFF) + "." + ((ip >> 16) & 0xFF) + "." + ((ip >> 8) & 0xFF) + "." + (ip & 0xFF);
        }

        public static FileStream MyFileOpen(string path, FileMode mode, FileAccess access, FileShare share)
        {
            return new FileStream(path, mode, access, share);
        }

        /// <summary>
        /// Reads a time as whole units, or as m:s or h:m:s with each later part 0-59, into the
        /// smallest unit ("90", "1:30" and "0:1:30" all give 90). Returns int.MaxValue for text
        /// that is none of these or too large.
        /// </summary>
        public static int ParseTime(string text)
        {
            string[] parts = text.Split(':');
            if (parts.Length > 3)
                return int.MaxValue;
            long total = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                int v;
                if (!int.TryParse(parts[i], out v) || (i > 0 && (v < 0 || v > 59)))
                    return int.MaxValue;
                total = total * 60 + (total < 0 ? -v : v);
            }
            if (total >= int.MaxValue || total < int.MinValue)
                return int.MaxValue;
            return (int)total;
        }

        public static byte[] StrToByteArray(string str)
        {
            return Encoding.ASCII.GetBytes(str);
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            return Encoding.ASCII.GetString(bytes);
        }

        /// <summary>
        /// The monitor addresses last connected to, most recent first.
        /// </summary>
        public static void GetIPAddrList(ref List<string> list)
        {
            string[] vals = Registry.GetValue(AlveLix.MainForm.ProgKey, IPADDR_LIST, null) as string[];
            list = new List<string>(vals ?? new string[0]);
        }

        /// <summary>
        /// Keeps the first IPADDR_LIST_MAX addresses of list.
        /// </summary>
        public static void SaveIPAddrList(List<string> list)
        {
            string[] vals = list.GetRange(0, Math.Min(list.Count, IPADDR_LIST_MAX)).ToArray();
            Registry.SetValue(AlveLix.MainForm.ProgKey, IPADDR_LIST, vals, RegistryValueKind.MultiString);
        }

        public static void AddIPAddrToList(string ipaddr)
        {
            List<string> list = null;
            GetIPAddrList(ref list);
            list.Remove(ipaddr);
            list.Insert(0, ipaddr);
            SaveIPAddrList(list);
        }

        /// <summary>
        /// The hardware address the ARP table holds for ip, or "" when there is none.
        /// </summary>
        public static string GetMacByIp(string ip)
        {
            const string arpfile = "/proc/net/arp";
            if (!File.Exists(arpfile))
                return "";
            // Columns: IP address, HW type, Flags, HW address, Mask, Device.
            foreach (string line in File.ReadAllLines(arpfile))
            {
                string[] cols = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (cols.Length >= 4 && cols[0] == ip && cols[3] != "00:00:00:00:00:00")
                    return cols[3];
            }
            return "";
        }

        /// <summary>
        /// True when both files hold the same bytes.
        /// </summary>
        public static bool FileEquals(string path1, string path2)
        {
            byte[] a = File.ReadAllBytes(path1);
            byte[] b = File.ReadAllBytes(path2);
            if (a.Length != b.Length)
                return false;
            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                    return false;
            }
            return true;
        }
    }
}
