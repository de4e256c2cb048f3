/*
 * Keeps an in-memory list of chart annotations, each tagged with a global ID, a chart, an event
 * ID, and for custom pages a page definition and chart index. It also converts a saved binary
 * annotation file into readable text. New records come from GetNewAnnotItem, which reserves a
 * fresh ID and a blank entry; callers then fill that entry through UpdateAnnotItem, matched by the
 * ID. The GetAnnotList overloads copy matching entries out as AnnotationItem objects. The
 * page-definition methods rename, delete or renumber entries when custom pages or their charts
 * change, and ToASCII works on files directly without touching the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SiteAnalyzer
{
    public class AnnotationFile
    {
        private const int ANNOT_FILE_VER = 0;

        /// <summary>
        /// The numeric values are what the annotation file stores for a record's chart, read back
        /// by casting a 32-bit integer, so renumbering them changes how saved records decode.
        /// </summary>
        public enum ChartID
        {
            SwellSnapshot1 = 0,
            SwellSnapshot2 = 1,
            Snapshot = 2,
            RMSVolts = 3,
            RMSCurrent = 4,
            CBEMA = 5,
            TransientPlot = 6,
            ACFreq = 7,
            Peripherals = 8,
            HarmonicLogs = 9,
            THD = 10,
            Power = 11,
            TransientHF = 12,
            TransientLF = 13,
            SnapshotHarm = 14,
            PhaseAngle = 15,
            SymmCompImbalance = 16,
            SymmCompMagAngle1 = 17,
            SymmCompMagAngle2 = 18,
            CustomWaveForm = 19,
        }

        public class AnnotationFileItem
        {
            public int afid;                // global ID of annotation
            public AnnotationFile.ChartID chartid;
            public Annotations.AnnotType type;
            /// <summary>
            /// Event the annotation belongs to; the event-specific GetAnnotList overloads match on
            /// it.
            /// </summary>
            public int evid;
            public string str;
            public string chan;
            public string pagedef;          // page definition, this stops annotations for custom pages from being inserted on the wrong page
            public int chidx;               // chart index,  this stops annotations for  custom pages from being inserted on the wrong chart
            public double datx;             // x-axis data point     
            public double daty;             // y-axis data point
            public double datxpt;               // x-axis end data point    
            public double datypt;               // y-axis end data point

            public AnnotationFileItem() {}
        }

        /// <summary>
        /// Every annotation known to this object; GetNewAFID never hands out an afid already
        /// present here, and all lookups scan the list linearly.
        /// </summary>
        private List<AnnotationFileItem> m_List = new List<AnnotationFileItem>();

        private const string m_fname = "Annotations.dat";
        private const string m_tempfname = "AnnotationsX.dat";

        /// <summary>
        /// ToASCII reads a file with the second layout, which adds a page definition and chart
        /// index to each record, only when the name equals this exactly.
        /// </summary>
        private const string m_fname2 = "Annotations2.dat";
        private const string m_tempfname2 = "Annotations2X.dat";
        public AnnotationFile()
        { }

        /// <summary>
        /// Last ID handed out; it starts at zero, so the first ID tried is 1.
        /// </summary>
        int m_CurrentAFID;

        /// <summary>
        /// Starts just above the last ID handed out and steps past any ID already in the list. For
        /// example, with m_CurrentAFID 4 and records 5 and 6 present, it tries 5 and 6, returns 7
        /// and remembers 7.
        /// </summary>
        int GetNewAFID()
        {
            int afid = m_CurrentAFID + 1;

            while(true)
            {
                bool diditfind = false;
                for (int i = 0; i < m_List.Count; i++)
                {
                    if (m_List[i].afid == afid)
                    {
                        diditfind = true;
                        break;
                    }
                }

                if (!diditfind)
                {
                    m_CurrentAFID = afid;
                    return afid;
                }
                afid++;
            }
        }

        /// <summary>
        /// Copies every entry for the chart regardless of event or page, but gives the copies an
        /// empty page definition and chart index -1 rather than the stored values. It returns true
        /// even when nothing matches and the list is left empty.
        /// </summary>
        public bool GetAnnotList(ChartID id, ref List<Annotations.AnnotationItem> alist)
        {
            alist.Clear();

            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].chartid == id)
                {
                    Annotations.AnnotationItem litem = new Annotations.AnnotationItem();
                    litem.afid = m_List[i].afid;
                    litem.type = m_List[i].type;
                    litem.evid = m_List[i].evid;
                    litem.str = m_List[i].str;
                    litem.chan = m_List[i].chan;
                    litem.pagedef = "";
                    litem.chidx = -1;

                    litem.datx = m_List[i].datx;
                    litem.daty = m_List[i].daty;
                    litem.datxpt = m_List[i].datxpt;
                    litem.datypt = m_List[i].datypt;

                    alist.Add(litem);
                }
            }

            return true;
        }

        /// <summary>
        /// Event-specific lookup for charts that are not on a custom page, that is, entries with an
        /// empty page definition and chart index -1, as GetNewAnnotItem creates them.
        /// </summary>
        public bool GetAnnotList(ChartID id, int evid, ref List<Annotations.AnnotationItem> alist)
        {
            return GetAnnotList(id, evid, "", -1, ref alist);
        }

        /// <summary>
        /// Only entries matching all four keys exactly are copied, so an annotation tied to one
        /// page or chart index is never returned for another. A null list is replaced by a new one,
        /// which reaches the caller through ref.
        /// </summary>
        public bool GetAnnotList(ChartID id, int evid, string pagedef,int chidx, ref List<Annotations.AnnotationItem> alist)
        {
            if (alist == null)
                alist = new List<Annotations.AnnotationItem>();

            alist.Clear();

            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].chartid == id && m_List[i].evid == evid && m_List[i].pagedef == pagedef && m_List[i].chidx == chidx)
                {
                    Annotations.AnnotationItem litem = new Annotations.AnnotationItem();
                    litem.afid = m_List[i].afid;
                    litem.type = m_List[i].type;
                    litem.evid = m_List[i].evid;
                    litem.str = m_List[i].str;
                    litem.chan = m_List[i].chan;
                    litem.pagedef = m_List[i].pagedef;
                    litem.chidx = m_List[i].chidx;

                    litem.datx = m_List[i].datx;
                    litem.daty = m_List[i].daty;
                    litem.datxpt = m_List[i].datxpt;
                    litem.datypt = m_List[i].datypt;

                    alist.Add(litem);
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the caller's fields onto the stored entry with the same afid. The chart ID is not
        /// among them, so it stays as GetNewAnnotItem set it. Returns false when no entry has that
        /// afid.
        /// </summary>
        public bool UpdateAnnotItem(Annotations.AnnotationItem ann)
        {
            bool gotcha = false;

            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].afid == ann.afid)
                {
                    m_List[i].afid = ann.afid;
                    m_List[i].type = ann.type;
                    m_List[i].evid = ann.evid;
                    m_List[i].str = ann.str;
                    m_List[i].chan = ann.chan;
                    m_List[i].pagedef = ann.pagedef;
                    m_List[i].chidx = ann.chidx;

                    m_List[i].datx = ann.datx;
                    m_List[i].daty = ann.daty;
                    m_List[i].datxpt = ann.datxpt;
                    m_List[i].datypt = ann.datypt;

                    gotcha = true;
                    break;
                }
            }

            if (!gotcha)
                return false;

            return true;
        }

        /// <summary>
        /// Reserves a new ID and adds a blank entry for the chart, so the ID counts as taken at
        /// once. The returned item carries only that afid and must go through UpdateAnnotItem for
        /// its content to be stored.
        /// </summary>
        public Annotations.AnnotationItem GetNewAnnotItem(ChartID chartid)
        {
            Annotations.AnnotationItem n = new Annotations.AnnotationItem();
            n.afid = GetNewAFID();
            AnnotationFileItem ct = new AnnotationFileItem();
            ct.afid = n.afid;
            ct.chartid = chartid;
            ct.pagedef = "";
            ct.chidx = -1;
            m_List.Add(ct);
            return n;
        }

        /// <summary>
        /// Removes the first entry with the item's afid; returns false if no entry has it.
        /// </summary>
        public bool DeleteAnnotItem(Annotations.AnnotationItem ann)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].afid == ann.afid)
                {
                    m_List.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves every annotation of a renamed custom page to the new name so that page-and-chart
        /// lookups keep finding them.
        /// </summary>
        public void RenamePageDef(string oldpagedef, string newpagedef)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].pagedef == oldpagedef)
                    m_List[i].pagedef = newpagedef;
            }
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift an unvisited entry into the index just
        /// checked.
        /// </summary>
        public void DeletePageDef(string pagedef)
        {
            for (int i = m_List.Count - 1; i >= 0; i--)
            {
                if (m_List[i].pagedef == pagedef)
                    m_List.RemoveAt(i);
            }
        }
        /// <summary>
        /// Removes the annotations on one chart of a page and closes the gap in chart indexes. For
        /// example, deleting chart 1 out of charts 0 to 3 removes its entries and renumbers charts
        /// 2 and 3 to 1 and 2. Entries on other pages are untouched.
        /// </summary>
        public void DeletePageDefChart(string pagedef, int chidx)
        {
            for (int i = m_List.Count - 1; i >= 0; i--)
            {
                if (m_List[i].pagedef == pagedef)
                {
                    if (m_List[i].chidx == chidx)
                        m_List.RemoveAt(i);
                    else if (m_List[i].chidx > chidx)
                        m_List[i].chidx--;
                }
            }
        }

        /// <summary>
        /// Renumbers chart indexes on a page as if one chart moved from oldidx to newidx and the
        /// charts in between shifted one step to fill the gap. Moving 1 to 3 puts chart 1's entries
        /// at 3 and moves charts 2 and 3 down to 1 and 2. Moving 3 to 1 puts chart 3 at 1 and moves
        /// charts 1 and 2 up to 2 and 3.
        /// </summary>
        public void MovePageDefChart(string pagedef, int oldidx, int newidx)
        {
            for (int i = 0; i < m_List.Count; i++)
            {
                if (m_List[i].pagedef == pagedef)
                {
                    int t = m_List[i].chidx;
                    if (t == oldidx)
                        m_List[i].chidx = newidx;
                    else if ((t > oldidx && t <= newidx) || (t < oldidx && t >= newidx))
                    {
                        if (oldidx > newidx)
                            m_List[i].chidx++;
                        else
                            m_List[i].chidx--;
                    }
                }
            }
        }


        /// <summary>
        /// Writes a text copy of a binary annotation file. On entry fname names the source in
        /// srcpath; on return it holds the text file's name in dstpath, with its last three
        /// characters replaced by txt, so Annotations2.dat becomes Annotations2.txt. Returns false
        /// when the source is missing or either file cannot be opened, and shows an error box for
        /// open or access failures.
        /// </summary>
        public static bool ToASCII(string srcpath, string dstpath, ref string fname)
        {
            bool ver2 = (fname == m_fname2);

            string fname2 = fname.Substring(0, fname.Length - 3) + "txt";

            string fpath1 = srcpath;
            // Paths are joined with a backslash only when the folder does not already end in one.
            if (!fpath1.EndsWith("\\"))
                fpath1 += "\\";

            fpath1 += fname;

            string fpath2 = dstpath;
            if (!fpath2.EndsWith("\\"))
                fpath2 += "\\";

            fpath2 += fname2;

            fname = fname2;

            System.IO.Stream fis = null;
            System.IO.BinaryReader br = null;

            if (!File.Exists(fpath1))  // Does the file exist?
                return false;

            int V = -1; // Version number

            try
            {
                fis = System.IO.File.Open(fpath1, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                br = new System.IO.BinaryReader(fis);
                // The file starts with a 32-bit version number, which is copied into the text
                // header.
                V = br.ReadInt32();
            }
            catch (IOException e)
            {
                Console.WriteLine(e);                                       // Display error in console
                MessageBox.Show("Unable to Open file: " + fpath1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                Console.WriteLine(e);                                       // Display error in console
                MessageBox.Show("You do not have access to file: " + fpath1, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            StreamWriter sw = null;

            try
            {
                // Clears attributes such as read-only so that an existing text file can be
                // overwritten.
                if (File.Exists(fpath2))
                    File.SetAttributes(fpath2, FileAttributes.Normal);

                sw = new StreamWriter(fpath2, false);
                string header = ",,Version: " + V.ToString();

                sw.WriteLine(header);

            }
            catch (IOException e)
            {
                // The source reader is already open at this point, so it is closed before
                // returning.
                br.Close();
                fis.Close();
                Console.WriteLine(e);
                MessageBox.Show("Unable to Open file: " + fpath2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            catch (UnauthorizedAccessException e)
            {
                br.Close();
                fis.Close();
                Console.WriteLine(e);
                MessageBox.Show("You do not have access to file: " + fpath2, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }


            bool endofstream = false;
            // Records carry no count, so reading continues until the reader runs out of bytes; a
            // record cut short at the end is dropped.
            while (!endofstream)
            {
                try
                {
                   // Record layout: four 32-bit integers, two length-prefixed strings for text and
                   // channel, and four doubles, followed in the second layout by a page definition
                   // string and a 32-bit chart index.
                   int afid = br.ReadInt32();
                    ChartID chartid = (ChartID)br.ReadInt32();
                    Annotations.AnnotType type =  (Annotations.AnnotType)br.ReadInt32();
                    int evid = br.ReadInt32();
                    string t = br.ReadString();
                    string chan = br.ReadString();

                    double datx = br.ReadDouble();
                    double daty = br.ReadDouble();
                    double datxpt = br.ReadDouble();
                    double datypt = br.ReadDouble();

                    string pagedef = "";
                    int chidx = -1;

                    if (ver2)
                    {
                        pagedef = br.ReadString();
                        chidx = br.ReadInt32();
                    }

                    // The annotation text is kept out of this comma-separated line.
                    string datastr = afid.ToString() + ", " + chartid.ToString()  + ", " + type.ToString()  + ", " + evid.ToString() + ", " + 
                        chan + ", " + datx.ToString("0.0000") + ", " + daty.ToString("0.0000") + ", " + datxpt.ToString("0.0000") + ", " + datypt.ToString("0.0000");

                    if (ver2)
                    {
                        datastr += ", " + pagedef + ", " + chidx.ToString();
                    }

                    // The embedded line break puts the quoted text on its own line, and a dashed
                    // line separates records.
                    sw.WriteLine(datastr + "\r\n\"" + t + "\"");
                    sw.WriteLine("-------------------------------------------------");
                }
                catch (EndOfStreamException)
                {
                    endofstream = true;
                }
            }

            br.Close();
            fis.Close();
            sw.Close();

            return true;
        }
    }
}
