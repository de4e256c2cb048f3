/*
 * Saves and loads a binary setup file that holds a system-config block and an alarm-config block,
 * and merges a loaded file into the caller's configuration. Writing puts a header string, a
 * version integer, and then each block as a length prefix followed by the struct's marshalled
 * bytes. Reading checks the header, reads each length-prefixed block through ReadBlock, which
 * zero-pads short blocks to the struct's size, and unmarshals the bytes from pinned memory. Load
 * reads into local structs and copies them field by field into the caller's structs, using
 * defaults chosen by each struct's stored ver and by the system type given to the constructor.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace AlveLix
{
    /// <summary>
    /// Instances carry only the system type; the read/write helpers are static, and Load is the
    /// instance entry point that applies system-type rules.
    /// </summary>
    class SetupFile
    {

        // These structures and constants define the structure of a 
        // setup file for the Rx3000.

        private const int SETUP_VER = 0;
        private static List<SetupFileSizeType> m_SetupSizes = new List<SetupFileSizeType>
        {
            new SetupFileSizeType(54, 0),
            new SetupFileSizeType(55, 0),
            new SetupFileSizeType(56, 0),
            new SetupFileSizeType(57, 0),
        };

        public class SetupFileSizeType
        {
            public int ver;
            public int size;

            public SetupFileSizeType(int version, int versize)
            {
                ver = version;
                size = versize;
            }
        }
        /// <summary>
        /// Values compared against m_SysType; Load only tests for SYSTYPE_EPA1500, which forces
        /// several fields to fixed values whatever the file holds.
        /// </summary>
        private const int SYSTYPE_EPA1500 = 0;
        private const int SYSTYPE_FLEX = 1;
        private const int SYSTYPE_G6 = 3;

        /// <summary>
        /// Set once by the constructor and read only by Load.
        /// </summary>
        private int m_SysType;

        public SetupFile (int systype)
        {
            m_SysType = systype;
        }

        // Convert an array of bytes to an MSG_SYS_CONFIG structure
        private static MSG_SYS_CONFIG ByteArray2SysConfig
        (byte [] ba)
        {
            // Pinning keeps the garbage collector from moving the array while PtrToStructure reads
            // from its address; ba must be at least Marshal.SizeOf(MSG_SYS_CONFIG) bytes long,
            // which ReadFile ensures through ReadBlock's minsize.
            GCHandle gch = GCHandle.Alloc (ba, GCHandleType.Pinned);
            var val = (MSG_SYS_CONFIG) Marshal.PtrToStructure
            (gch.AddrOfPinnedObject(), typeof (MSG_SYS_CONFIG));
            gch.Free();
            return val;
        }

        // Convert a MSG_SYS_CONFIG structure to an array of bytes
        private static byte [] SysConfig2ByteArray (MSG_SYS_CONFIG syscfg)
        {
            // Marshal.SizeOf gives the unmanaged layout size, which is what StructureToPtr writes,
            // so the buffer is exactly one marshalled struct long.
            int size = Marshal.SizeOf (syscfg);
            byte [] buffer = new byte [size];
            GCHandle gch = GCHandle.Alloc (buffer, GCHandleType.Pinned);
            // fDeleteOld is false because the target is a freshly allocated zeroed array with no
            // earlier unmanaged contents to release.
            Marshal.StructureToPtr (syscfg, gch.AddrOfPinnedObject(), false);
            gch.Free();
            return buffer;
        }

        // Convert a MSG_ALARM_CONFIG structure to an array of bytes
        private static byte [] AlarmConfig2ByteArray 
        (MSG_ALARM_CONFIG alarmcfg)
        {
            // Same pin-and-marshal steps as SysConfig2ByteArray, applied to the alarm struct;
            // WriteFile pairs this with a length prefix of the same size.
            int size = Marshal.SizeOf (alarmcfg);
            byte [] buffer = new byte [size];
            GCHandle gch = GCHandle.Alloc (buffer, GCHandleType.Pinned);
            Marshal.StructureToPtr (alarmcfg, gch.AddrOfPinnedObject(), false);
            gch.Free();
            return buffer;
        }

        // Convert an array of bytes to an MSG_ALARM_CONFIG structure
        private static MSG_ALARM_CONFIG ByteArray2AlarmConfig (byte [] ba)
        {
            // ba must hold at least Marshal.SizeOf(MSG_ALARM_CONFIG) bytes; ReadFile pads the
            // block to that size before calling here.
            GCHandle gch = GCHandle.Alloc (ba, GCHandleType.Pinned);
            var val = (MSG_ALARM_CONFIG) Marshal.PtrToStructure (
                    gch.AddrOfPinnedObject(), typeof (MSG_ALARM_CONFIG));
            gch.Free();
            return val;
        }

        private static void ValidateSetupSize (ref MSG_SYS_CONFIG syscfg, int sz)
        {
        }

        // Read a block of the given size from the file into a buffer that is
        // at least minsize bytes long; shorter blocks are zero padded.
        private static byte[] ReadBlock(BinaryReader br, int size, int minsize)
        {
            // A negative length prefix yields null, which ReadFile reports as an invalid setup
            // file.
            if (size < 0) return null;
            Stream s = br.BaseStream;
            // On a seekable stream, a length larger than the bytes left is rejected before any
            // allocation; for example, with 100 bytes remaining and a prefix of 5000, the result
            // is null.
            if (s.CanSeek && size > s.Length - s.Position) return null;
            // The buffer is never shorter than minsize, so unmarshalling a whole struct stays
            // inside the array; with size 400 and minsize 512 the buffer is 512 bytes and the last
            // 112 stay zero.
            byte[] buf = new byte[Math.Max(size, minsize)];
            // Any bytes that Read does not fill remain zero, as do the padding bytes past size.
            br.Read(buf, 0, size);
            return buf;
        }


        /// <summary>
        /// Returns true only after both blocks decode; every failure shows a message box except a
        /// null stream from MyFileOpen. The ref parameters are assigned as each block decodes, so a
        /// failure in the alarm block leaves syscfg already overwritten.
        /// </summary>
        private bool ReadFile(string fpath, ref MSG_SYS_CONFIG syscfg, ref MSG_ALARM_CONFIG alarmcfg)
        {
            Stream fs = null;
            BinaryReader br = null;
            byte[] databuf;
            try
            {
                // A null stream is treated as failure without a message of its own.
                fs = SiteAnalyzer.Utils.MyFileOpen(fpath, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fs == null) return false;
                br = new BinaryReader(fs);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                if (br != null)
                    br.Close();
                if (fs != null)
                    fs.Close();
                MessageBox.Show(@"Unable to Open file: " + fpath + "\n\n" + ex.Message, @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                // ReadString expects the length-prefixed form that BinaryWriter.Write(string)
                // produces, which matches the header WriteFile writes.
                string hdr = br.ReadString();
                if (hdr != @"RxSetupFile")
                {
                    br.Close();
                    fs.Close();
                    MessageBox.Show(@"File " + fpath + @" not a valid setup file.", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // The version integer is read to move past it; Load's version choices go by the
                // ver fields inside the decoded structs instead.
                var ver = br.ReadInt32();
                int sz1 = br.ReadInt32();
                // The system block comes first and the alarm block second; this order must match
                // the one WriteFile uses.
                databuf = ReadBlock(br, sz1, Marshal.SizeOf(typeof(MSG_SYS_CONFIG)));
                if (databuf == null)
                {
                    br.Close();
                    fs.Close();
                    MessageBox.Show(@"File " + fpath + @" not a valid setup file.", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                syscfg = ByteArray2SysConfig(databuf);

                // The alarm block's length prefix follows directly after the system block's bytes.
                int sz2 = br.ReadInt32();
                databuf = ReadBlock(br, sz2, Marshal.SizeOf(typeof(MSG_ALARM_CONFIG)));
                if (databuf == null)
                {
                    br.Close();
                    fs.Close();
                    MessageBox.Show(@"File " + fpath + @" not a valid setup file.", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                alarmcfg = ByteArray2AlarmConfig(databuf);

                br.Close();
                fs.Close();
                return true;
            }
            catch (Exception ex)
            {
                // Any read exception ends here, including EndOfStreamException from a file cut off
                // inside a length prefix or the header.
                Console.WriteLine(ex);
                br.Close();
                fs.Close();
                MessageBox.Show(@"File " + fpath + @" not a valid setup file.", @"Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Writes header, SETUP_VER, then system and alarm blocks, each preceded by its byte count;
        /// ReadFile expects exactly this sequence. Returns false on open failure; exceptions after
        /// the stream opens are not caught here.
        /// </summary>
        public static bool WriteFile (
        MSG_SYS_CONFIG syscfg,
        MSG_ALARM_CONFIG alarmcfg,
        string fpath)
        {
            Stream fs = null;
            BinaryWriter bw = null;
            try
            {
                // FileMode.Create replaces any existing file at fpath with the new contents.
                fs = SiteAnalyzer.Utils.MyFileOpen (fpath, FileMode.Create,
                        FileAccess.Write, FileShare.Write);
                if (fs == null)
                    return false;
                bw = new BinaryWriter (fs);
            }
            catch (Exception ex)
            {
                Console.WriteLine (ex);
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
                MessageBox.Show (
                        "Unable to Open file: " + fpath + "\n\n" + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //Write the file header
            bw.Write (@"RxSetupFile");
            // SETUP_VER is 0; ReadFile reads this integer but does not compare it.
            bw.Write (SETUP_VER);
            // The prefix equals the marshalled size, so ReadBlock knows how many bytes belong to
            // this block.
            bw.Write (Marshal.SizeOf (syscfg));
            bw.Write (SysConfig2ByteArray (syscfg));
            bw.Write (Marshal.SizeOf (alarmcfg));
            bw.Write (AlarmConfig2ByteArray (alarmcfg));
            // Closing the writer flushes its buffered bytes to the stream.
            bw.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// Variant for a system block that is already serialized; the prefix is the array's own
        /// length, so any byte count is written and ReadFile pads a shorter block to the struct's
        /// size on load.
        /// </summary>
        public static bool WriteFile (
        byte [] syscfg,
        MSG_ALARM_CONFIG alarmcfg,
        string fpath)
        {
            Stream fs = null;
            BinaryWriter bw = null;
            try
            {
                fs = SiteAnalyzer.Utils.MyFileOpen (fpath, FileMode.Create,
                        FileAccess.Write, FileShare.Write);
                if (fs == null)
                    return false;
                bw = new BinaryWriter (fs);
            }
            catch (Exception ex)
            {
                Console.WriteLine (ex);
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
                MessageBox.Show (
                        "Unable to Open file: " + fpath + "\n\n" + ex.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            //Write the file header
            bw.Write (@"RxSetupFile");
            bw.Write (SETUP_VER);
            // syscfg.Length is written unchanged, so the prefix always describes exactly the bytes
            // that follow.
            bw.Write (syscfg.Length);
            bw.Write (syscfg);
            bw.Write (Marshal.SizeOf (alarmcfg));
            bw.Write (AlarmConfig2ByteArray (alarmcfg));
            bw.Close();
            fs.Close();
            return true;
        }

        /// <summary>
        /// Returns 0 on success and -1 when ReadFile fails; because reading goes into locals, the
        /// caller's structs are left untouched on failure. SysConfig.ver is never assigned, so the
        /// caller keeps its own struct version.
        /// </summary>
        public int Load(string fpath, ref MSG_SYS_CONFIG SysConfig, ref MSG_ALARM_CONFIG AlarmConfig)
        {
            MSG_SYS_CONFIG lsyscfg = new MSG_SYS_CONFIG();
            MSG_ALARM_CONFIG lalarmcfg = new MSG_ALARM_CONFIG();

            //If we have a valid data file, store it here..
            if (ReadFile(fpath, ref lsyscfg, ref lalarmcfg) != true) return -1;

            //Copy all values
            SysConfig.acfreq = lsyscfg.acfreq;
            SysConfig.vsamprate = lsyscfg.vsamprate;
            SysConfig.csamprate = lsyscfg.csamprate;
            SysConfig.dustsamprate = lsyscfg.dustsamprate;
            SysConfig.dcvsamprate = lsyscfg.dcvsamprate;
            SysConfig.thsamprate = lsyscfg.thsamprate;
            SysConfig.acfreqlograte = lsyscfg.acfreqlograte;
            SysConfig.rmsvlograte = lsyscfg.rmsvlograte;
            SysConfig.rmsclograte = lsyscfg.rmsclograte;
            SysConfig.dclograte = lsyscfg.dclograte;
            SysConfig.dustlograte = lsyscfg.dustlograte;
            SysConfig.airplograte = lsyscfg.airplograte;
            SysConfig.temphumlograte = lsyscfg.temphumlograte;
            SysConfig.snapshottime = lsyscfg.snapshottime;
            SysConfig.snapshotdelay = lsyscfg.snapshotdelay;
            SysConfig.gaintestlimit = lsyscfg.gaintestlimit;
            SysConfig.renomlimit = lsyscfg.renomlimit;
            SysConfig.zerovoltlimit = lsyscfg.zerovoltlimit;
            SysConfig.sagstart = lsyscfg.sagstart;
            SysConfig.sagend = lsyscfg.sagend;
            SysConfig.surgestart = lsyscfg.surgestart;
            SysConfig.surgeend = lsyscfg.surgeend;
            SysConfig.hfmaxevts = lsyscfg.hfmaxevts;
            SysConfig.hfminevts = lsyscfg.hfminevts;
            SysConfig.hftimelimit = lsyscfg.hftimelimit;
            SysConfig.autostart = lsyscfg.autostart;
            // weeklog is always cleared, whatever the file holds.
            SysConfig.weeklog = 0;
            SysConfig.currmax = lsyscfg.currmax;
            SysConfig.hfsensmin = lsyscfg.hfsensmin;
            SysConfig.shapesensmin = lsyscfg.shapesensmin;
            SysConfig.weeklylogslimit = lsyscfg.weeklylogslimit;
            SysConfig.hfsensminng = lsyscfg.hfsensminng;
            SysConfig.shapesensminng = lsyscfg.shapesensminng;
            SysConfig.sagsurgelimit = lsyscfg.sagsurgelimit;
            SysConfig.enablewireless = lsyscfg.enablewireless;
            SysConfig.enabletemphum = lsyscfg.enabletemphum;
            SysConfig.tempmode = lsyscfg.tempmode;
            SysConfig.enableairp = lsyscfg.enableairp;
            SysConfig.enabledcv = lsyscfg.enabledcv;
            SysConfig.enablealarms = lsyscfg.enablealarms;
            SysConfig.resetonusb = lsyscfg.resetonusb;
            SysConfig.gcurrthresh = lsyscfg.gcurrthresh;
            SysConfig.gcurrlimit = lsyscfg.gcurrlimit;
            SysConfig.phaseangle = lsyscfg.phaseangle;
            SysConfig.enableharms = lsyscfg.enableharms;
            SysConfig.harmlograte = lsyscfg.harmlograte;
            SysConfig.enablepower = lsyscfg.enablepower;
            SysConfig.powerlograte = lsyscfg.powerlograte;
            SysConfig.usbdloadtype = lsyscfg.usbdloadtype;
            SysConfig.extendedcurr = lsyscfg.extendedcurr;
            SysConfig.sagsurgequiettime = lsyscfg.sagsurgequiettime;
            SysConfig.pfailquiettime = lsyscfg.pfailquiettime;
            // EPA1500 systems always get a swell maximum duration of 10 and a pre-buffer of 1.
            if (m_SysType == SYSTYPE_EPA1500)
            {
                SysConfig.swellmaxdur = 10;
                SysConfig.swellprebuff = 1;
            }
            else
            {
                SysConfig.swellmaxdur = lsyscfg.swellmaxdur;
                SysConfig.swellprebuff = lsyscfg.swellprebuff;
            }
            SysConfig.acfreqmode = lsyscfg.acfreqmode;
            SysConfig.acfreqband = lsyscfg.acfreqband;
            SysConfig.acfreqtime = lsyscfg.acfreqtime;
            SysConfig.onbatterytime = lsyscfg.onbatterytime;
            SysConfig.enablethd = lsyscfg.enablethd;
            SysConfig.thdlograte = lsyscfg.thdlograte;

            // EPA1500 systems get enablemv off and both multipliers set to 1.0, so multiplying by
            // them leaves values unchanged.
            if (m_SysType == SYSTYPE_EPA1500)
            {
                SysConfig.enablemv = 0;
                SysConfig.mvvmult = 1.0f;
                SysConfig.mvcmult = 1.0f;
            }
            else
            {
                SysConfig.enablemv = lsyscfg.enablemv;
                SysConfig.mvvmult = lsyscfg.mvvmult;
                SysConfig.mvcmult = lsyscfg.mvcmult;
            }
            SysConfig.enablepsnapshot = lsyscfg.enablepsnapshot;
            SysConfig.psnapshottime = lsyscfg.psnapshottime;
            SysConfig.enablesymcomp = lsyscfg.enablesymcomp;
            SysConfig.symcomplograte = lsyscfg.symcomplograte;
            SysConfig.currtrigenable = lsyscfg.currtrigenable;
            SysConfig.gcurrtrigenable = lsyscfg.gcurrtrigenable;
            SysConfig.currtrigamps = lsyscfg.currtrigamps;
            SysConfig.currtriglimit = lsyscfg.currtriglimit;
            SysConfig.currrenomlimit = lsyscfg.currrenomlimit;
            SysConfig.swellend = lsyscfg.swellend;
            SysConfig.enablepa = lsyscfg.enablepa;
            SysConfig.palograte = lsyscfg.palograte;
            SysConfig.netpower = lsyscfg.netpower;
            SysConfig.remotesync = lsyscfg.remotesync;
            // Each ver threshold from here on decides between the file's value and a default; a
            // file with ver 38, for example, keeps enableresetswell but gets 0 for symmcompseq and
            // symmcompmode.
            if (lsyscfg.ver >= 37)
                SysConfig.enableresetswell = lsyscfg.enableresetswell;
            else
                SysConfig.enableresetswell = 0;
            if (lsyscfg.ver >= 39)
            {
                SysConfig.symmcompseq = lsyscfg.symmcompseq;
                SysConfig.symmcompmode = lsyscfg.symmcompmode;
                // digint is set to 0 in both branches.
                SysConfig.digint = 0;
            }
            else
            {
                SysConfig.symmcompseq = 0;
                SysConfig.symmcompmode = 0;
                SysConfig.digint = 0;
            }
            if (lsyscfg.ver >= 40)
            {
                SysConfig.neutrigenable = lsyscfg.neutrigenable;
                SysConfig.neutrigamps = lsyscfg.neutrigamps;
                SysConfig.neutriglimit = lsyscfg.neutriglimit;
            }
            else
            {
                // Before ver 40, the neutral trigger settings are copied from the current trigger
                // settings of the same file.
                SysConfig.neutrigenable = lsyscfg.currtrigenable;
                SysConfig.neutrigamps = lsyscfg.currtrigamps;
                SysConfig.neutriglimit = lsyscfg.currtriglimit;
            }
            if (lsyscfg.ver >= 41)
            {
                SysConfig.fpinfo = lsyscfg.fpinfo;
                SysConfig.fpperiphid = lsyscfg.fpperiphid;
            }
            else
            {
                SysConfig.fpinfo = 0;
                SysConfig.fpperiphid = 0;
            }
            if (lsyscfg.ver >= 42)
            {
                SysConfig.fpperiphchan = lsyscfg.fpperiphchan;
                SysConfig.temphumlogratesecs = lsyscfg.temphumlogratesecs;
            }
            else
            {
                SysConfig.fpperiphchan = 0;
                // Older files get the seconds value from temphumlograte times 60; a stored 5
                // becomes 300.
                SysConfig.temphumlogratesecs = lsyscfg.temphumlograte * 60;
            }
            // swellpostbuff takes the file's value only when ver is 44 or above and the system is
            // not EPA1500; every other case gets 1.
            if (lsyscfg.ver >= 44)
            {
                if (m_SysType == SYSTYPE_EPA1500)
                {
                    SysConfig.swellpostbuff = 1;
                }
                else
                {
                    SysConfig.swellpostbuff = lsyscfg.swellpostbuff;
                }
            }
            else
                SysConfig.swellpostbuff = 1;
            // NTP settings are taken only from ver 45 files on non-EPA1500 systems; otherwise NTP
            // is disabled with an empty server and zero timeout.
            if (lsyscfg.ver >= 45 && (m_SysType != SYSTYPE_EPA1500))
            {
                SysConfig.ntpenable = lsyscfg.ntpenable;
                SysConfig.ntpserver = lsyscfg.ntpserver;
                SysConfig.ntptimeout = lsyscfg.ntptimeout;
            }
            else
            {
                SysConfig.ntpenable = 0;
                SysConfig.ntpserver = "";
                SysConfig.ntptimeout = 0;
            }
            if (lsyscfg.ver >= 47)
            {
                SysConfig.currsettle = lsyscfg.currsettle;
                SysConfig.fullcyclerms = lsyscfg.fullcyclerms;
            }
            else
            {
                // Files before ver 47 get a current settle of 15 and fullcyclerms 0.
                SysConfig.currsettle = 15;
                SysConfig.fullcyclerms = 0;
            }
            if (lsyscfg.ver >= 49)
            {
                SysConfig.snapshotspc = lsyscfg.snapshotspc;
                SysConfig.wcspc = lsyscfg.wcspc;
            }
            else
            {
                // Files before ver 49 get 1024 for snapshotspc and 64 for wcspc.
                SysConfig.snapshotspc = 1024;
                SysConfig.wcspc = 64;
            }
            // Defaults are set first; from ver 57 on, only a stored 1 turns ppvolttrigenable on
            // and only a stored 0 turns transients off, so a stored 2 in either field keeps the
            // default.
            SysConfig.ppvolttrigenable = 0;
            SysConfig.enabletransients = 1;
            if (lsyscfg.ver >= 57)
            {
                if (lsyscfg.ppvolttrigenable == 1)
                    SysConfig.ppvolttrigenable = 1;
                if (lsyscfg.enabletransients == 0)
                    SysConfig.enabletransients = 0;
            }

            // The caller's AlarmConfig.ver is the target version; an older file gets logsfull 80
            // when moving to ver 2 or above and an empty emailsubject when moving to ver 3 or
            // above. A newer file changes no fields here and only has its ver lowered to the
            // caller's.
            if ((AlarmConfig.ver != lalarmcfg.ver))
            {
                if ((AlarmConfig.ver >= 2) && (lalarmcfg.ver < 2))
                {
                    lalarmcfg.logsfull = 80;
                }
                if ((AlarmConfig.ver >= 3) && (lalarmcfg.ver < 3))
                {
                    lalarmcfg.emailsubject = "";
                }
                // Version is taken from AlarmConfig.ver.
                lalarmcfg.ver = AlarmConfig.ver;
            }

            // Unlike SysConfig, the whole alarm struct is replaced, including its adjusted ver.
            AlarmConfig = lalarmcfg;

            return 0;
        }
    }

}
