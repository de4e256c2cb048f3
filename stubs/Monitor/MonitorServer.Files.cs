// Stand-in for the networked power-quality monitor (a device not available here): its sites and files.
using System;
using System.IO;
using System.Linq;
using AlveLix;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// Each site is a folder under the data folder's "sites", holding the files the monitor writes
    /// for it; the system logs sit in the data folder itself. Files go out in the chunks
    /// G3Commands.Fetch asks for (offset, max; reply total size and chunk) and come in as
    /// G3Commands.SendChunks sends them (offset, chunk, last).
    /// </summary>
    public partial class MonitorServer
    {
        public const string DSP_SYSLOG = "DSPSys.log";
        public const string MON_SYSLOG = "MonSys.log";
        public const string FAULT_SYSLOG = "SysFault.log";

        /// <summary>
        /// The folder of a site (created on first use); a name that would leave "sites" is refused.
        /// </summary>
        public string SiteDir(string site)
        {
            string root = Path.Combine(m_DataDir, "sites");
            string name = (site ?? "").TrimEnd('\0');
            if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name == "." || name == "..")
                throw new EndOfStreamException();
            string dir = Path.Combine(root, name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// The path of a file in a site's folder; a name with a folder in it is refused.
        /// </summary>
        public string SiteFile(string site, string file)
        {
            if (string.IsNullOrEmpty(file) || file.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || file == "." || file == "..")
                throw new EndOfStreamException();
            return Path.Combine(SiteDir(site), file);
        }

        /// <summary>
        /// Appends a time-stamped line to one of the system logs.
        /// </summary>
        public void SysLog(string log, string line)
        {
            File.AppendAllText(Path.Combine(m_DataDir, log), DateTime.Now.ToString("MM/dd/yy HH:mm:ss ") + line + "\r\n");
        }

        partial void AnswerFiles(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            switch (cmd)
            {
                case G3Cmd.GetSiteList:
                    WriteStrings(w, Directory.GetDirectories(Path.GetDirectoryName(SiteDir(cfg.siteid))).Select(Path.GetFileName).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList());
                    break;
                case G3Cmd.GetSiteInfo:
                    // Start and end are the times (time_t) of the site's oldest and newest file
                    // writes; the monitor has no recording of its own to finish, so done is true.
                    string siteinfo = SiteDir(rq.ReadString());
                    rq.ReadInt32();
                    FileInfo[] files = new DirectoryInfo(siteinfo).GetFiles();
                    DateTime first = files.Length > 0 ? files.Min(f => f.LastWriteTimeUtc) : Directory.GetCreationTimeUtc(siteinfo);
                    DateTime last = files.Length > 0 ? files.Max(f => f.LastWriteTimeUtc) : first;
                    w.Write(1);
                    WriteStruct(w, new MSG_GET_SITEINFO_RESP { startdate = TimeT(first), enddate = TimeT(last), sitesz = files.Sum(f => f.Length) });
                    break;
                case G3Cmd.FlushCaches:
                    w.Write(FlushLogs(cfg));    // the cached records written out
                    break;
                case G3Cmd.GetFileList:
                    WriteStrings(w, Directory.GetFiles(SiteDir(rq.ReadString())).Select(Path.GetFileName).OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToList());
                    break;
                case G3Cmd.GetLogFileSize:
                    string sized = SiteFile(rq.ReadString(), rq.ReadString());
                    if (!File.Exists(sized))
                    {
                        rc = RC.FILE_NOT_FOUND;
                        return;
                    }
                    w.Write(new FileInfo(sized).Length);
                    break;
                case G3Cmd.DownloadFile:
                case G3Cmd.SyncFile:
                case G3Cmd.ValidateSync:
                    rc = SendChunk(SiteFile(rq.ReadString(), rq.ReadString()), rq, w);
                    return;
                case G3Cmd.ReadSysLog:
                    rc = SendChunk(Path.Combine(m_DataDir, DSP_SYSLOG), rq, w);
                    return;
                case G3Cmd.ReadMonSysLog:
                    rc = SendChunk(Path.Combine(m_DataDir, MON_SYSLOG), rq, w);
                    return;
                case G3Cmd.ReadSysFaultLog:
                    rc = SendChunk(Path.Combine(m_DataDir, FAULT_SYSLOG), rq, w);
                    return;
                case G3Cmd.UploadFile:
                    // Every caller passes overwrite false and sends the whole file again after a
                    // change (FieldNotesForm), so the stand-in keeps the newest copy either way.
                    string site = rq.ReadString();
                    string dest = rq.ReadString();
                    rq.ReadInt32();
                    ReceiveChunk(SiteFile(site, dest), rq);
                    break;
                case G3Cmd.UploadSnapshotFile:
                    ReceiveChunk(SiteFile(cfg.siteid, rq.ReadString()), rq);
                    break;
                default:
                    return;
            }
            rc = RC.OK;
        }

        private static uint TimeT(DateTime utc)
        {
            return (uint)Math.Max(0, (utc - new DateTime(1970, 1, 1)).TotalSeconds);
        }

        /// <summary>
        /// Answers a chunk request (Int64 offset, Int32 max) for path with its size and the bytes
        /// from offset; a file the monitor does not have is FILE_NOT_FOUND.
        /// </summary>
        private static RC SendChunk(string path, BinaryReader rq, BinaryWriter w)
        {
            long off = rq.ReadInt64();
            int max = rq.ReadInt32();
            if (!File.Exists(path))
                return RC.FILE_NOT_FOUND;
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (off < 0 || max < 0 || off > fs.Length)
                    return RC.COMMAND_FAILED;
                fs.Position = off;
                w.Write(fs.Length);
                WriteBytes(w, new BinaryReader(fs).ReadBytes((int)Math.Min(max, fs.Length - off)));
            }
            return RC.OK;
        }

        /// <summary>
        /// Writes one uploaded chunk (Int64 offset, bytes, Int32 last); offset 0 starts the file anew.
        /// </summary>
        private static void ReceiveChunk(string path, BinaryReader rq)
        {
            long off = rq.ReadInt64();
            byte[] chunk = ReadBytes(rq);
            rq.ReadInt32();
            using (FileStream fs = new FileStream(path, off == 0 ? FileMode.Create : FileMode.OpenOrCreate, FileAccess.Write))
            {
                fs.Position = Math.Min(off, fs.Length);
                fs.Write(chunk, 0, chunk.Length);
            }
        }
    }
}
