using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace SitePrep
{
    /// <summary>
    /// A site's field notes file, FieldNotes.lgd. Format: a FileHeader, then records to the end
    /// of the file, each a UInt32 time (Unix seconds, UTC), an Int32 event ID (-1 for none) and
    /// a BinaryWriter string holding the note.
    /// </summary>
    public static class FieldNotesLogFile
    {
        public class FieldNote
        {
            public DateTime dt;
            public int evid;
            public string fieldnote;
        }

        /// <summary>
        /// Appends the notes of fpath to fns and puts the file's header in hdr. Returns 0, or -1
        /// when the file cannot be read, leaving hdr and fns as they were.
        /// </summary>
        public static int ImportFieldNotes(string fpath, ref FileHeader hdr, List<FieldNote> fns)
        {
            List<FieldNote> read = new List<FieldNote>();
            FileHeader fhdr = new FileHeader();
            try
            {
                using (BinaryReader br = new BinaryReader(File.OpenRead(fpath)))
                {
                    if (fhdr.ReadBinaryHeader(br) < 0)
                        return -1;
                    while (br.BaseStream.Position < br.BaseStream.Length)
                    {
                        FieldNote fn = new FieldNote();
                        fn.dt = SiteAnalyzer.Utils.Time_T2DateTime(br.ReadUInt32());
                        fn.evid = br.ReadInt32();
                        fn.fieldnote = br.ReadString();
                        read.Add(fn);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return -1;
            }
            hdr = fhdr;
            fns.AddRange(read);
            return 0;
        }

        /// <summary>
        /// Adds the notes of fpath to table as unchanged rows with no note ID (-1).
        /// </summary>
        public static int ImportFieldNotes(string fpath, ref FileHeader hdr, DataTable table)
        {
            List<FieldNote> fns = new List<FieldNote>();
            if (ImportFieldNotes(fpath, ref hdr, fns) < 0)
                return -1;
            foreach (FieldNote fn in fns)
            {
                DataRow dr = table.NewRow();
                dr["TimeStamp"] = fn.dt;
                dr["EventID"] = fn.evid;
                dr["FieldNote"] = fn.fieldnote;
                dr["FieldNoteID"] = -1;
                dr["Changed"] = false;
                table.Rows.Add(dr);
            }
            return 0;
        }

        /// <summary>
        /// Writes hdr and fns to fpath, replacing it. Returns false when it cannot be written.
        /// </summary>
        public static bool ExportFieldNotes(List<FieldNote> fns, FileHeader hdr, string fpath)
        {
            try
            {
                using (BinaryWriter bw = new BinaryWriter(File.Create(fpath)))
                {
                    if (hdr.WriteBinaryHeader(bw) < 0)
                        return false;
                    foreach (FieldNote fn in fns)
                    {
                        bw.Write(SiteAnalyzer.Utils.DateTime2Time_T(fn.dt));
                        bw.Write(fn.evid);
                        bw.Write(fn.fieldnote ?? "");
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the view's rows (TimeStamp, EventID, FieldNote columns) in the view's order.
        /// </summary>
        public static bool ExportFieldNotes(DataView view, FileHeader hdr, string fpath)
        {
            List<FieldNote> fns = new List<FieldNote>();
            foreach (DataRowView rv in view)
            {
                FieldNote fn = new FieldNote();
                fn.dt = Convert.ToDateTime(rv["TimeStamp"]);
                fn.evid = Convert.ToInt32(rv["EventID"]);
                fn.fieldnote = Convert.ToString(rv["FieldNote"]);
                fns.Add(fn);
            }
            return ExportFieldNotes(fns, hdr, fpath);
        }
    }
}
