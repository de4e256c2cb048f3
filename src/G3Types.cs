/*
 * Declares plain data structs with no behaviour of their own; each field's position and width come
 * only from declaration order and the marshalling attributes, so a struct's byte image is fixed by
 * its field list. Every struct uses sequential layout, single-byte characters and 4-byte packing.
 * Larger messages embed smaller ones inline: PCONFIG in MSG_SYS_CONFIG, ALARM_EMAIL_TYPE in
 * MSG_ALARM_CONFIG, MSG_ALARM_CONFIG in its reply, CHANCAL in HFLFChanCalType, SYSTEMTIME in
 * TimeZoneInformation and DCW_VALS in the snapshot reply.
 */
using System.Runtime.InteropServices;

namespace AlveLix
{
    // The message structs of the monitor protocol. Each one travels as its marshalled byte image,
    // so every array and string has a fixed size.

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct PCONFIG
    {
        /// <summary>
        /// Two 4-byte fields give an 8-byte image, so the ten entries in MSG_SYS_CONFIG take 80
        /// bytes back to back.
        /// </summary>
        public uint pid;
        public int ptype;
    }

    /// <summary>
    /// The monitor's system configuration. MainMenu keeps it as the raw bytes read from the
    /// monitor and copies this image over them before writing them back.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_SYS_CONFIG
    {
        /// <summary>
        /// The whole image is 860 bytes: every numeric field is 4 bytes and each inline string or
        /// array is a multiple of 4, so no padding is inserted. Adding, removing or reordering a
        /// field shifts every later offset, and the bytes then no longer line up with the raw
        /// configuration they are laid over.
        /// </summary>
        public int ver;
        /// <summary>
        /// ByValTStr with SizeConst 64 stores the string inline as 64 single-byte characters
        /// including its terminating null, so at most 63 characters survive marshalling and a
        /// longer value is cut short.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string systemid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string siteid;
        public uint calexpdate;
        public float acfreq;
        public float acfreqband;
        public int acfreqlograte;
        public int acfreqmode;
        public int acfreqtime;
        public int airplograte;
        public int autostart;
        public int csamprate;
        public int currmax;
        public float currmult;
        public int currrenomlimit;
        public int currsettle;
        public float currtrigamps;
        public int currtrigenable;
        public int currtriglimit;
        public int dclograte;
        public int dcvsamprate;
        public int digint;
        public float dspclockadj;
        public int dustlograte;
        public int dustsamprate;
        public int enableairp;
        public int enablealarms;
        public int enabledcv;
        public int enableharms;
        public int enablemv;
        public int enablepa;
        public int enablepower;
        public int enablepsnapshot;
        public int enableresetswell;
        public int enablesymcomp;
        public int enabletemphum;
        public int enablethd;
        public int enabletransients;
        public int enablewireless;
        public int extendedcurr;
        public int fpinfo;
        public int fpperiphchan;
        public int fpperiphid;
        public int fullcyclerms;
        public float gaintestlimit;
        public int gcurrlimit;
        public float gcurrthresh;
        public int gcurrtrigenable;
        public int gndcurrtype;
        public float gndmult;
        public int harmlograte;
        public int hfmaxevts;
        public int hfminevts;
        public int hfsensmin;
        public int hfsensminng;
        public int hftimelimit;
        /// <summary>
        /// Five floats, 20 bytes, the same length as the array in MSG_INVERTCURR; an array shorter
        /// than SizeConst cannot be marshalled to bytes, so a replacement array must keep five
        /// elements.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] invertcurr;
        public int isdst;
        public float mvcmult;
        public float mvvmult;
        public int netpower;
        public int neucurrtype;
        public float neumult;
        public float neutrigamps;
        public int neutrigenable;
        public int neutriglimit;
        public int ntpenable;
        /// <summary>
        /// 128 bytes inline, so up to 127 characters plus the null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string ntpserver;
        public int ntptimeout;
        public int onbatterytime;
        public int palograte;
        /// <summary>
        /// Ten PCONFIG values laid out inline rather than as references, 8 bytes each.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public PCONFIG[] pconfig;
        public int pfailquiettime;
        public int phaseangle;
        public int phasecurrtype;
        public int powerlograte;
        public int ppvolttrigenable;
        public int psnapshottime;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string rauser;
        public int remoteaccess;
        public int remotesync;
        public int renomlimit;
        public int resetonusb;
        public int rmsclograte;
        public int rmsvlograte;
        public float rtcoffset;
        public float sagend;
        public float sagstart;
        public int sagsurgelimit;
        public int sagsurgequiettime;
        public int shapesensmin;
        public int shapesensminng;
        public int simulator;
        public int snapshotdelay;
        public int snapshotspc;
        public int snapshottime;
        public float surgeend;
        public float surgestart;
        public int swellend;
        public int swellmaxdur;
        public int swellpostbuff;
        public int swellprebuff;
        public int symcomplograte;
        public int symmcompmode;
        public int symmcompseq;
        public int temphumlograte;
        public int temphumlogratesecs;
        public int tempmode;
        public int thdlograte;
        public int thsamprate;
        public int usbdloadtype;
        public int vsamprate;
        public int wcspc;
        public int weeklog;
        public int weeklylogslimit;
        public int zerovoltlimit;
    }

    /// <summary>
    /// Wraps a single 128-byte inline string so that toemailsaddr can hold ten of them back to
    /// back, 1280 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct ALARM_EMAIL_TYPE
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string str;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_ALARM_CONFIG
    {
        /// <summary>
        /// The image is 1936 bytes: eighteen 4-byte fields (72), ten recipient strings (1280), five
        /// name, address, server and credential strings (448), two more ints (8) and a 128-byte
        /// subject.
        /// </summary>
        public int ver;
        public uint enableflags;
        public int starttime;
        public int endtime;
        public int quiettime;
        public int logsfull;
        public float sagthresh;
        public float surgethresh;
        public int ngtranspeak;
        public int transsplit;
        public int translow;
        public int transhigh;
        public int mintemp;
        public int maxtemp;
        public int minhum;
        public int maxhum;
        public int minairp;
        public int maxairp;
        /// <summary>
        /// Ten inline 128-byte entries; each keeps at most 127 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public ALARM_EMAIL_TYPE[] toemailsaddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string emaildispname;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string fromemailaddr;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string emailserver;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string emailusername;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string emailpass;
        public int emailport;
        public int useauth;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string emailsubject;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_ALARM_CONFIG_RESP
    {
        /// <summary>
        /// retcode takes offset 0, so the embedded alarm configuration starts at offset 4 and the
        /// reply is 1940 bytes, with the nested struct laid out inline field for field.
        /// </summary>
        public int retcode;
        public MSG_ALARM_CONFIG alarmcfg;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_DISPVALS
    {
        /// <summary>
        /// Eleven 10-float arrays plus three single floats make a 452-byte image; masteracfreq sits
        /// after the eight leading arrays at offset 320, between phaseangle and acfreqchans, so the
        /// fields cannot be regrouped by kind.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] volts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] minvolts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] maxvolts;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] voltsangle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] curr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] mincurr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] maxcurr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] phaseangle;
        public float masteracfreq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] acfreqchans;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] minacfreq;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] maxacfreq;
        public float temp;
        public float hum;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_POWER_DISPVALS
    {
        /// <summary>
        /// Eight 10-float arrays, 320 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] apppower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] realpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] reacpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] pf;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] fundpf;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] phaseangle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] thd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] maxthd;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_POWER_DISPVALS2
    {
        /// <summary>
        /// Seven arrays of seven floats, 196 bytes, with no fundpf array; shared fields sit at
        /// different offsets from MSG_POWER_DISPVALS, for example realpower starts at 28 here but
        /// at 40 there, so the two images are not interchangeable.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] apppower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] realpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] reacpower;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] pf;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] phaseangle;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] thd;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public float[] maxthd;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_FUND_DISPVALS
    {
        /// <summary>
        /// Two 10-float arrays, 80 bytes, with mag first.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] mag;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] angle;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_GET_HEADERINFO_RESP
    {
        /// <summary>
        /// Four 64-byte strings, 256 bytes, each holding at most 63 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string epaid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string siteid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string model;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_G6RAIDSTATUS_RESP
    {
        /// <summary>
        /// Three 4-byte fields, 12 bytes.
        /// </summary>
        public int status;
        public float recprg;
        public int recsecs;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_GET_SITEINFO_RESP
    {
        /// <summary>
        /// The long follows two uints at offset 8, which is already 8-aligned, so 4-byte packing
        /// changes nothing here and the image is 16 bytes.
        /// </summary>
        public uint startdate;
        public uint enddate;
        public long sitesz;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_GET_TIME
    {
        /// <summary>
        /// Pack 4 caps alignment at 4 bytes, so montimemillis starts at offset 4 rather than 8: the
        /// offsets are 0, 4, 12 and 16 and the image is 24 bytes, where natural 8-byte alignment
        /// would give 32.
        /// </summary>
        public uint montime;
        public double montimemillis;
        public uint dsptime;
        public double dsptimemillis;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_INVERTCURR
    {
        /// <summary>
        /// Five floats, 20 bytes, matching the invertcurr array inside MSG_SYS_CONFIG.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] invertcurr;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_NETCONFIG
    {
        public int retval;
        public int autoip;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string ipaddress;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subnetmask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string gateway;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_WIFICONFIG
    {
        public int retval;
        public int mode;
        /// <summary>
        /// Two 64-byte strings follow the two ints, so autoip and the three address fields of
        /// MSG_NETCONFIG start at offset 136 here instead of 4, giving 188 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string network;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string key;
        public int autoip;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string ipaddress;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string subnetmask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string gateway;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_GET_TESTEMAIL_STAT_MSG
    {
        public int retstat;
        /// <summary>
        /// 256 bytes inline after the 4-byte status, 260 in all; text beyond 255 characters is
        /// lost.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
        public string errtxt;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_LOGS_PFULL_RESP
    {
        /// <summary>
        /// Three floats, 12 bytes.
        /// </summary>
        public float dspsyslog;
        public float dspfaultlog;
        public float monsyslog;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_DEBUG_VALS
    {
        /// <summary>
        /// Ten floats, 40 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] vals;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_G6_DISPVALS
    {
        /// <summary>
        /// Four 4-byte fields, 16 bytes, with ver first.
        /// </summary>
        public int ver;
        public float batgagevolts;
        public float batgageamps;
        public float batgagetempc;
    }

    /// <summary>
    /// The current-channel configuration. The program reads it and writes it back unchanged, so
    /// it names no fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_GET_CURRCONFIG
    {
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct MSG_SET_HF_TRIG
    {
        /// <summary>
        /// Three ushorts and no wider member, so the struct aligns to 2 and its image is 6 bytes;
        /// Pack only lowers alignment, never raises it.
        /// </summary>
        public ushort chan;
        public ushort lotrig;
        public ushort hitrig;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct GAINTEST_CURR_MSG
    {
        /// <summary>
        /// 128 floats, 512 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public float[] vals;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct CHANCAL
    {
        /// <summary>
        /// gain precedes offset, 8 bytes per entry.
        /// </summary>
        public float gain;
        public float offset;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct HFLFChanCalType
    {
        /// <summary>
        /// The arrays differ in length: 10 hfcal entries (80 bytes) then 16 lfcal entries (128
        /// bytes), so lfcal starts at offset 80 and the image is 208 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public CHANCAL[] hfcal;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public CHANCAL[] lfcal;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct HFDataValsType
    {
        /// <summary>
        /// retval then 512 inline ushorts, 1028 bytes.
        /// </summary>
        public int retval;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public ushort[] hfvals;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct SYSTEMTIME
    {
        /// <summary>
        /// Eight shorts give a 16-byte image in the field order of the Win32 SYSTEMTIME struct,
        /// with DayOfWeek between Month and Day.
        /// </summary>
        public short Year;
        public short Month;
        public short DayOfWeek;
        public short Day;
        public short Hour;
        public short Minute;
        public short Second;
        public short Milliseconds;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct TimeZoneInformation
    {
        /// <summary>
        /// With CharSet.Ansi each name is 32 single-byte characters, so the offsets are Bias 0,
        /// StandardName 4, StandardDate 36, StandardBias 52, DaylightName 56, DaylightDate 88 and
        /// DaylightBias 104, for a 108-byte image.
        /// </summary>
        public int Bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string StandardName;
        public SYSTEMTIME StandardDate;
        public int StandardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string DaylightName;
        public SYSTEMTIME DaylightDate;
        public int DaylightBias;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct DCW_VALS
    {
        /// <summary>
        /// Two floats, 8 bytes per entry.
        /// </summary>
        public float dcv;
        public float dci;
    }

    // The DC-wattmeter probe's own protocol (TCP 5769): a command, then a 4-byte length and the
    // reply struct.
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct DCWMSG_TAKE_SNAPSHOT
    {
        /// <summary>
        /// Two 4-byte fields, 8 bytes, cmd first.
        /// </summary>
        public uint cmd;
        public int dsz;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct DCWMSG_GET_DCWSNAPSHOT_RESP
    {
        /// <summary>
        /// stat then 768 inline DCW_VALS entries, 4 + 768 × 8 = 6148 bytes.
        /// </summary>
        public int stat;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 768)]
        public DCW_VALS[] dcwvals;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 4)]
    public struct DCWMSG_GET_DISPVALS_RESP
    {
        /// <summary>
        /// stat then six floats, 28 bytes.
        /// </summary>
        public int stat;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public float[] vals;
    }
}
