// Stand-in for the networked power-quality monitor (a device not available here): its field notes, per site.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlveLix;
using SitePrep;
using RC = AlveLix.G3Commands.ReturnCodes;

namespace MonitorStandIn
{
    /// <summary>
    /// The record-mode commands work on the current site's notes in memory; after each change
    /// they are written to the site's FieldNotes.lgd (FieldNotesLogFile's format), which a
    /// download fetches and a file-mode client (config versions 24-49) downloads and uploads
    /// whole. Another current site, or an upload, loads the notes from that file again (ids 1,
    /// 2... in file order).
    /// </summary>
    public partial class MonitorServer
    {
        private string m_FieldNotesSite;

        partial void AnswerFieldNotes(G3Cmd cmd, BinaryReader rq, BinaryWriter w, MSG_SYS_CONFIG cfg, ref RC? rc)
        {
            if (cmd == G3Cmd.UploadFile && rc == RC.OK)
                m_FieldNotesSite = null;
        }

        /// <summary>
        /// Loads the current site's notes unless they are the ones in memory.
        /// </summary>
        private void LoadFieldNotes(MSG_SYS_CONFIG cfg)
        {
            if (cfg.siteid == m_FieldNotesSite || string.IsNullOrEmpty(cfg.siteid))
                return;
            string path = SiteFile(cfg.siteid, FieldNotesForm.FIELDNOTES_FNAME);
            List<FieldNotesLogFile.FieldNote> fns = new List<FieldNotesLogFile.FieldNote>();
            FileHeader hdr = new FileHeader();
            if (File.Exists(path))
                FieldNotesLogFile.ImportFieldNotes(path, ref hdr, fns);
            m_FieldNotes.Clear();
            foreach (FieldNotesLogFile.FieldNote fn in fns)
                m_FieldNotes[m_FieldNotes.Count + 1] = Tuple.Create(fn.dt, fn.evid, fn.fieldnote);
            m_FieldNotesSite = cfg.siteid;
            m_FieldNotesStatus++;
        }

        /// <summary>
        /// Writes the current site's notes to its FieldNotes.lgd.
        /// </summary>
        private void SaveFieldNotes(MSG_SYS_CONFIG cfg)
        {
            List<FieldNotesLogFile.FieldNote> fns = m_FieldNotes.Values
                .Select(n => new FieldNotesLogFile.FieldNote { dt = n.Item1, evid = n.Item2, fieldnote = n.Item3 }).ToList();
            if (!FieldNotesLogFile.ExportFieldNotes(fns, SiteHeader(cfg), SiteFile(cfg.siteid, FieldNotesForm.FIELDNOTES_FNAME)))
                throw new IOException("the site's field notes cannot be written");
        }
    }
}
