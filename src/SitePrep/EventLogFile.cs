using System;
using System.IO;

namespace SitePrep
{
    /// <summary>
    /// A site's event log, Event.lgd. Format: a FileHeader, then records to the end of the file,
    /// each a UInt32 time (Unix seconds, UTC), an Int32 event ID and a BinaryWriter string
    /// holding the event's text.
    /// </summary>
    public static class EventLogFile
    {
        public const string EVENTLOG_FNAME = "Event.lgd";
        public const string EVENTLOG_ASCII_FNAME = "Event.log";

        /// <summary>
        /// Writes dir's Event.lgd as the text file Event.log beside it, one line per event:
        /// local time, event ID and text, separated by tabs. Returns 0, or -1 when Event.lgd
        /// cannot be read or Event.log cannot be written.
        /// </summary>
        public static int ToASCII(string dir)
        {
            try
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(dir, EVENTLOG_FNAME))))
                using (StreamWriter sw = new StreamWriter(Path.Combine(dir, EVENTLOG_ASCII_FNAME), false))
                {
                    FileHeader hdr = new FileHeader();
                    if (hdr.ReadBinaryHeader(br) < 0)
                        return -1;
                    while (br.BaseStream.Position < br.BaseStream.Length)
                    {
                        DateTime dt = SiteAnalyzer.Utils.Time_T2DateTime(br.ReadUInt32());
                        int evid = br.ReadInt32();
                        string text = br.ReadString();
                        sw.WriteLine(dt.ToString("MM/dd/yy HH:mm:ss") + "\t" + evid + "\t" + text);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return -1;
            }
            return 0;
        }
    }
}
