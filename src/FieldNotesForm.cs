/*
 * Shows field notes in a grid bound to an in-memory DataTable and keeps them in step with a
 * connected device. A static worker thread, started by the first instance, wakes once a second and
 * calls Export on that instance whenever no cell edit is in progress and a connection exists.
 * Depending on FieldNotesRecordFeature, Export either pushes and pulls individual notes with
 * field-note commands, or writes the whole table to a temporary log file and uploads it once
 * m_SaveFile is set. Connect imports notes and then binds the grid, and Disconnect runs one last
 * Export. The static flags are shared between grid event handlers on the UI thread and the worker
 * thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Threading;
using SitePrep;


namespace AlveLix
{
    public class FieldNotesForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;        
        private System.ComponentModel.IContainer components;        


        

        /// <summary>
        /// Holds the notes the grid shows. Its column order (TimeStamp, EventID, FieldNote,
        /// FieldNoteID, Changed) is what the grid code relies on when it addresses columns 0 to 4
        /// by index.
        /// </summary>
        DataTable FieldNotesTable = null;
        DataView FieldNotesDataView = null;
        
        public const string FIELDNOTES_FNAME = "FieldNotes.lgd";
        public const string FIELDNOTES_TEMPFNAME = "FieldNotesX.lgd";
        

        /// <summary>
        /// Polled by SyncThread at the top of each loop; Done sets it so the loop ends.
        /// </summary>
        private static bool m_threadexit = false;
        private static bool m_running = false;
        private static Thread m_thread = null;
        /// <summary>
        /// Only the first constructed form is stored here, and SyncThread always exports through
        /// it, so later instances are never synced by the worker.
        /// </summary>
        private static FieldNotesForm m_this = null;

        private const int m_fver = 1;

        /// <summary>
        /// Taken from the dialog's "always" choice. While it is set, DownloadFieldNotes no longer
        /// asks about a differing local file, and m_AlwaysMerge then chooses between merging and
        /// overwriting. Connect clears both.
        /// </summary>
        private static bool m_Always = false;
        private static bool m_AlwaysMerge = false;
        /// <summary>
        /// Set by StartEdit and cleared by AfterEdit. While it is set, the worker skips Export, so
        /// a reload cannot replace rows during an edit.
        /// </summary>
        private static bool m_UserEditing = false;
        
        /// <summary>
        /// The last status word read from the device. Notes are reread only when the status
        /// differs, and Import resets this to 0 to force a full reread unless the device also
        /// reports 0.
        /// </summary>
        private static uint m_LastStatus = 0;
        /// <summary>
        /// Captured in BeforeDeleteRow, because the row is gone by the time AfterDeleteRow runs.
        /// AfterDeleteRow consumes it and puts it back to -1.
        /// </summary>
        private static int m_DeletedFNID = -1;
        private static int m_DeletedRow = -1;
        /// <summary>
        /// Set by every edit, add and delete. In file mode, Export uploads only while it is set and
        /// clears it only after an upload succeeds.
        /// </summary>
        private static bool m_SaveFile = false;
        private System.Windows.Forms.BindingSource fieldNotesFormBindingSource;
        private C1.Win.C1FlexGrid.C1FlexGrid gridFieldNotes;
        private Button butDelete;


        /// <summary>
        /// Used with Invoke so that methods entered on the worker thread re-run themselves on the
        /// UI thread.
        /// </summary>
        private delegate void AddRowsCallback(System.Collections.Generic.List<DataRow> rows);
        private delegate void ExportCallback();
        private delegate int SyncFieldNotesCallback();



        public FieldNotesForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The field is static, so only the first form becomes the worker's target.
            if (m_this == null) m_this = this;

            // The table must exist before the thread starts, because the worker's first pass can
            // already reach SyncFieldNotes or Export on m_this.
            CreateFieldNotesTable();

            // m_thread is static, so one worker serves the whole process however many forms are
            // built.
            if (m_thread == null)
            {
                m_thread = new Thread(new ThreadStart(SyncThread));
                m_thread.Start();
            }
        }


        private void CreateFieldNotesTable()
        {
            FieldNotesTable = new DataTable("FieldNotesTable");
            DataColumn column;

            column = new DataColumn();
            // TimeStamp rejects DBNull, so any row added without a time throws. AfterAddRow and
            // AddFieldNote both fill it.
            column.DataType = System.Type.GetType("System.DateTime");
            column.ColumnName = "TimeStamp";
            column.ReadOnly = false;
            column.Unique = false;
            column.AllowDBNull = false;
            FieldNotesTable.Columns.Add(column);
            
            column = new System.Data.DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "EventID";
            column.ReadOnly = false;
            column.Unique = false;
            FieldNotesTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.String");
            column.ColumnName = "FieldNote";
            column.ReadOnly = false;
            column.Unique = false;
            FieldNotesTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Int32");
            column.ColumnName = "FieldNoteID";
            column.ReadOnly = false;
            column.Unique = false;
            FieldNotesTable.Columns.Add(column);

            column = new DataColumn();
            column.DataType = System.Type.GetType("System.Boolean");
            column.ColumnName = "Changed";
            column.ReadOnly = false;
            column.Unique = false;
            FieldNotesTable.Columns.Add(column);

            // A second view on the same table. Export re-points it and sorts it before writing the
            // log file.
            FieldNotesDataView = new DataView(FieldNotesTable);
        }



        /// <summary>
        /// The first two columns take 140 + 80 = 220 pixels and the notes column gets the rest of
        /// the scrollable width. For example, a width of 600 gives the notes 380. Zero widths hide
        /// the ID and Changed columns.
        /// </summary>
        private void SizeGridColumns()
        {
            gridFieldNotes.Cols[0].Width = (int)(140);
            gridFieldNotes.Cols[1].Width = (int)(80);

            Rectangle r = gridFieldNotes.ScrollableRectangle;

            gridFieldNotes.Cols[2].Width = (int)(r.Width - 220);

            gridFieldNotes.Cols[3].Width = (int)(0);
            gridFieldNotes.Cols[4].Width = (int)(0);
            
            // Row heights depend on how the notes wrap at the new width, so they are recomputed
            // after every resize.
            gridFieldNotes.AutoSizeRows();
        }


        /// <summary>
        /// The grid columns only exist once DataSource is bound, so this must run after FillForm
        /// binds the table.
        /// </summary>
        private void FormatGrid()
        {
            gridFieldNotes.Cols[0].Caption = "Date/Time";
            gridFieldNotes.Cols[0].DataType = typeof(DateTime);
            gridFieldNotes.Cols[0].AllowResizing = false;
            gridFieldNotes.Cols[0].AllowEditing = false;
            gridFieldNotes.Cols[0].Format = "MM/dd/yy HH:mm:ss";
            
            
            

            gridFieldNotes.Cols[1].Caption = "Event ID";
            gridFieldNotes.Cols[1].AllowEditing = false;
            gridFieldNotes.Cols[1].AllowResizing = false;
            gridFieldNotes.Cols[1].Style.BackColor = Color.LightGray;
                        
                        
                        

            gridFieldNotes.Cols[2].Caption = "Field Notes";
            gridFieldNotes.Cols[2].AllowResizing = false;
            gridFieldNotes.Cols[2].AllowEditing = true;
            
            gridFieldNotes.Cols[3].Caption = "Field Notes ID";
            gridFieldNotes.Cols[3].AllowResizing = false;
            gridFieldNotes.Cols[3].AllowEditing = false;
            gridFieldNotes.Cols[3].Visible = false;
            
            gridFieldNotes.Cols[4].Caption = "Changed";
            gridFieldNotes.Cols[4].AllowResizing = false;
            gridFieldNotes.Cols[4].AllowEditing = false;
            gridFieldNotes.Cols[4].Visible = false;

            SizeGridColumns();

            // Word wrap combined with automatic row sizing lets a multi-line note show in full.
            gridFieldNotes.Styles.Normal.WordWrap = true;
            gridFieldNotes.AutoSizeRows();
            // Owner draw is needed for OwnerDrawCell to fire; that handler blanks event IDs of -1.
            gridFieldNotes.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;


            gridFieldNotes.Cols[0].Sort = C1.Win.C1FlexGrid.SortFlags.Ascending;
        }

        private void FillForm()
        {

            // Uses the same version threshold as FeatureAvail. Below it, the grid is never bound
            // or formatted.
            if (MainForm.GetConfigVer() < 24) //need setting
            {
                return;
            }
            // Sorting the default view makes the bound grid list rows in time order.
            FieldNotesTable.DefaultView.Sort = "TimeStamp ASC";
            gridFieldNotes.DataSource = FieldNotesTable;
            FormatGrid();
        }
 


        /// <summary>
        /// Runs on every Paint. It places the title at the top centre, the grid below it, and the
        /// delete button centred under the grid.
        /// </summary>
        private void DrawForm()
        {
            Rectangle DR = this.DisplayRectangle;
            Rectangle CR = this.ClientRectangle;

            
            this.SuspendLayout();
            gridFieldNotes.Location = new Point(DR.Left + 12, DR.Top + label1.Height + 16);

            // The height takes the client height minus the label, the button and 32 pixels of
            // margins, with a floor of 400. For example, 444 - (37 + 41 + 32) = 334, which is
            // raised to 400.
            int h = (CR.Height - (label1.Height + butDelete.Height + 32));
            int minheight = 400;
            if (h < minheight) h = minheight;
            int w = CR.Width - 24;

            int minwidth = 400;
            if (w < minwidth) w = minwidth;

            
            gridFieldNotes.Size = new Size(w, h);

            // Centring uses the grid's width, so the grid has to be sized first.
            label1.Location = new Point(gridFieldNotes.Location.X + (gridFieldNotes.Width - label1.Width) / 2, DR.Top + 8);

            butDelete.Location = new Point(gridFieldNotes.Location.X + (gridFieldNotes.Width - butDelete.Width) / 2, gridFieldNotes.Location.Y + gridFieldNotes.Height + 8);

            SizeGridColumns();

            ResumeLayout();
            
        }

        /// <summary>
        /// Runs for the life of the process until Done sets m_threadexit. Export and SyncFieldNotes
        /// move their UI work onto the UI thread themselves.
        /// </summary>
        public static void SyncThread()
        {
            m_running = true;
            while (!m_threadexit)
            {
                if (!m_UserEditing && MainMenu.Connected())
                {
                    // Export is called from the worker thread here; its file-mode path reads
                    // m_SaveFile before switching threads, so the UI is interrupted only when
                    // there is something to save.
                    m_this.Export();
                }
                Thread.Sleep(1000);
            }
        }


        /// <summary>
        /// Builds the union of two log files and writes it to destfname. Both imports share hdr by
        /// reference, so the header written out is whatever hdr holds after the second import.
        /// </summary>
        static bool MergeFieldNotes(string fpath1, string fpath2, string destfname)
        {
            System.Collections.Generic.List<FieldNotesLogFile.FieldNote> fns1
                = new System.Collections.Generic.List< FieldNotesLogFile.FieldNote>();
            System.Collections.Generic.List<FieldNotesLogFile.FieldNote> fns2
                = new System.Collections.Generic.List<FieldNotesLogFile.FieldNote>();

            FileHeader hdr = new FileHeader();

            FieldNotesLogFile.ImportFieldNotes(fpath1, ref hdr, fns1);
            FieldNotesLogFile.ImportFieldNotes(fpath2, ref hdr, fns2);

            

            // A note from the second file is appended unless one with the same time, event ID and
            // text is already in the list. The list grows as notes are appended, so duplicates
            // inside the second file collapse too. Example: first A,B and second B,C,C give A,B,C.
            for (int i = 0; i < fns2.Count; i++)
            {
                int j;
                for (j = 0; j < fns1.Count; j++)
                {
                    if ((fns1[j].dt == fns2[i].dt) && (fns1[j].evid == fns2[i].evid) && (fns1[j].fieldnote == fns2[i].fieldnote))
                    {
                        break; //match found
                    }

                }

                // j equals Count only when the inner loop finished without a break, meaning no
                // match was found.
                if (j == fns1.Count)
                {
                    fns1.Add(fns2[i]);
                }

            }
            
            bool B = FieldNotesLogFile.ExportFieldNotes(fns1, hdr, destfname);
            return B;
        }



        /// <summary>
        /// Downloads the device's log under a temporary name in destpath, then replaces or merges
        /// the local copy. It returns false with errtxt set only when the download fails; a cancel
        /// in the dialog counts as success.
        /// </summary>
        public static bool DownloadFieldNotes(ref G3Client g3c, string siteid, string destpath, ref string errtxt)
        {
            errtxt = "";

            G3Commands g3 = new G3Commands();

            G3Commands.ReturnCodes rc = g3.DownloadFile(g3c, siteid, FIELDNOTES_FNAME, destpath, FIELDNOTES_TEMPFNAME);
            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            {
                errtxt = G3Commands.GetErrString(rc);
                return false;
            }

            string fnpath = destpath;
            // Makes sure a backslash separates the folder from the two file names.
            if (!fnpath.EndsWith("\\")) fnpath += "\\";

            string temppath = fnpath;

            fnpath += FIELDNOTES_FNAME;
            temppath += FIELDNOTES_TEMPFNAME;

            bool merge = false;
            // The user is asked only when a local file exists, m_Always is off and the two files
            // differ.
            if (File.Exists(fnpath) && !m_Always)
            {
                if (!SiteAnalyzer.Utils.FileEquals(fnpath, temppath))
                {
                    FieldNotesExistsDialog fd = new FieldNotesExistsDialog();
                    CodeProject.Dialog.DlgBox.ShowDialog(fd);
                    

                    FieldNotesExistsDialog.Result R = fd.GetResult();
                    if (R == FieldNotesExistsDialog.Result.CANCEL)
                    {
                        return true; //cancel file import
                    }
                    // m_AlwaysMerge changes only when Merge is chosen. Choosing Replace with
                    // "always" therefore makes later downloads overwrite without asking.
                    m_Always = fd.m_Always;
                    if (R == FieldNotesExistsDialog.Result.MERGE)
                    {
                        merge = true;
                        m_AlwaysMerge = m_Always;
                    }
                }
            }

            if (merge || m_AlwaysMerge)
            {
                // The merged result overwrites the local file in place; the returned success flag
                // is not checked.
                MergeFieldNotes(fnpath, temppath, fnpath);
            
            }
            else
            {
                File.Copy(temppath, fnpath, true);     
            }

            File.Delete(temppath);

            return true;

        
        }



        /// <summary>
        /// Returns 1 when the file was downloaded, 0 when the device has no such file, and -1 after
        /// showing an error. Example: "C:\Temp\a.tmp" splits into the folder "C:\Temp\" and the
        /// name "a.tmp"; with no backslash, both folder and name are the whole path.
        /// </summary>
        int DownloadFieldNotes(string fpath)
        {
            string fname = FIELDNOTES_FNAME;
            string destpath;
            
            int i = fpath.LastIndexOf('\\') + 1;

            if (i > 0)
            {
                destpath = fpath.Substring(0, i);
            }
            else
            {
                destpath = fpath;
            }

            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            G3Commands g3 = new G3Commands();

            string currsite = "";
            G3Commands.ReturnCodes rc = g3.GetCurrSiteID(g3c, ref currsite);
            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            rc = g3.DownloadFile(g3c, currsite, fname, destpath, fpath.Substring(fpath.LastIndexOf('\\') + 1));
           
            // Disconnects before the result is checked, so the connection is closed on every path
            // after the download.
            MainMenu.Disconnect(ref g3c);

            if (rc == G3Commands.ReturnCodes.FILE_NOT_FOUND)
                return 0; //Empty


            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            { 
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            return 1;


            
        }



        /// <summary>
        /// Replaces every row of the table with rows, then restores the selected grid row, clamped
        /// to the last row when the list has become shorter.
        /// </summary>
        void AddRows(System.Collections.Generic.List<System.Data.DataRow> rows)
        {
            if (label1.InvokeRequired)
            {
                AddRowsCallback d = new AddRowsCallback(AddRows);
                Invoke(d, new object[] { rows });
            }
            else
            {
                
                
                // Begin/EndUpdate hold repainting while the table is emptied and refilled.
                gridFieldNotes.BeginUpdate();

                int row = gridFieldNotes.Row;
                //save the row that was selected
                
                //delete all the rows
                 FieldNotesTable.Rows.Clear();
                

                //Add all the rows
                foreach (DataRow rowval in rows)
                {
                    
                    // Each row must come from FieldNotesTable.NewRow and not yet belong to a
                    // table, or Add throws.
                    FieldNotesTable.Rows.Add(rowval);
                }

                

                //reset the selected row
                if (row >= gridFieldNotes.Rows.Count)
                {
                    gridFieldNotes.Row = gridFieldNotes.Rows.Count - 1;
                }
                else //selected row is still there
                {
                    gridFieldNotes.Row = row;
                }

                

                gridFieldNotes.EndUpdate();

                // Runs after EndUpdate, because the heights depend on the new text.
                gridFieldNotes.AutoSizeRows();
                

               
            }
        }

        /// <summary>
        /// On the worker thread this marshals itself to the UI thread and always returns 0,
        /// whatever the real result was. Only a direct call on the UI thread returns 1 for done,
        /// -1 for a failed connection or command, or 0 while the user edits.
        /// </summary>
        int SyncFieldNotes()
        {
            if (label1.InvokeRequired)
            {
                SyncFieldNotesCallback d = new SyncFieldNotesCallback(SyncFieldNotes);
                Invoke(d, new object[] { });
                return 0;
            }
            else
            {
                // An edit may have started while this call waited for the UI thread. A row added
                // in the grid stays pending in the view until committed, and the reload below
                // would drop it, so it is committed first.
                if (m_UserEditing) return 0;
                foreach (DataRowView drv in FieldNotesTable.DefaultView)
                    if (drv.IsNew) drv.EndEdit();

                // Each sync opens its own connection and closes it on every return path below, the
                // exception path included.
                G3Client g3c = new G3Client();
                
                
                if (MainMenu.Connect(ref g3c) < 0)
                {
                    return -1;
                }

                try
                {


                    // Pushes every row marked Changed to the device. WriteFieldNote hands back the
                    // stored ID by reference, so a new note sent with -1 gets its real ID here.
                    // The first failure returns -1, and rows already sent keep Changed cleared.
                    int numrows = this.FieldNotesTable.Rows.Count;
                    G3Commands g3 = new G3Commands();
                    G3Commands.ReturnCodes rc;
                    for (int i = 0; i < numrows; i++)
                    {
                        // Deleted and detached rows are skipped because reading fields from them
                        // throws.
                        if (FieldNotesTable.Rows[i].RowState != DataRowState.Deleted &&
                            FieldNotesTable.Rows[i].RowState != DataRowState.Detached &&
                            Convert.ToBoolean(FieldNotesTable.Rows[i]["Changed"]))
                        {
                            //send this row to the plugger
                            int fnid = Convert.ToInt32(FieldNotesTable.Rows[i]["FieldNoteID"]);
                            DateTime fndt = Convert.ToDateTime(FieldNotesTable.Rows[i]["TimeStamp"]);
                            int evid = Convert.ToInt32(FieldNotesTable.Rows[i]["EventID"]);
                            string fn = Convert.ToString(FieldNotesTable.Rows[i]["FieldNote"]);
                            
                            rc = g3.WriteFieldNote(g3c, ref fnid, fndt, evid, fn);


                            if (rc != G3Commands.ReturnCodes.NO_ERROR)
                            {
                                MainMenu.Disconnect(ref g3c);
                                return -1;
                            }

                            FieldNotesTable.Rows[i]["FieldNoteID"] = fnid;
                            FieldNotesTable.Rows[i]["Changed"] = false;
                            
                        }
                    }

                    uint FNStatus = 0;

                    // One status read per pass. When the status is unchanged, that read is the
                    // only traffic besides any pending writes.
                    rc = g3.GetFieldNotesStatus(g3c, ref FNStatus);
                    if (rc != G3Commands.ReturnCodes.NO_ERROR)
                    {
                        //Error!  Lost connection?



                        MainMenu.Disconnect(ref g3c);
                        return -1;
                    }

                    if (FNStatus != m_LastStatus) //something changed - get new notes
                    {
                        m_LastStatus = FNStatus;

                        int numread = 0;
                        System.Collections.Generic.List<DataRow> rows = new System.Collections.Generic.List<DataRow>();
                        // Each ReadFieldNote call yields one note, and a negative numread marks
                        // the end. Rows are collected off-table first and then swap in together,
                        // so the grid never shows a half-read list.
                        while (true)
                        {
                            int fid = 0;
                            DateTime fd = DateTime.Now;
                            int evid = 0;
                            string txt = "";
                            rc = g3.ReadFieldNote(g3c, ref fid, ref fd, ref evid, ref txt, ref numread);
                            if (rc != G3Commands.ReturnCodes.NO_ERROR)
                            {
                                MainMenu.Disconnect(ref g3c);
                                return -1;
                            }

                            if (numread < 0)
                            {
                                break; //done
                            }

                            DataRow dr = FieldNotesTable.NewRow();
                            dr["FieldNoteID"] = fid;
                            dr["TimeStamp"] = fd;
                            dr["EventID"] = evid;
                            dr["FieldNote"] = txt;
                            dr["Changed"] = false;
                            rows.Add(dr);
                            
                        }

                        // This already runs on the UI thread, so AddRows goes straight to its
                        // update branch.
                        AddRows(rows);

                    }



                    MainMenu.Disconnect(ref g3c);
                    
                    
                    
                    

                }
                catch (Exception e)
                {
                    // Any exception is only written to the console, and the method still returns
                    // 1.
                    Console.WriteLine(e);
                    MainMenu.Disconnect(ref g3c);
                }
                return 1;
            }
           
        

           

        }





        /// <summary>
        /// Keeps retrying until the upload succeeds (true) or the user presses Cancel in any error
        /// box (false). A failed connect skips the site and upload steps and loops straight back.
        /// </summary>
        bool UploadFieldNotes(string fpath)
        {
            while (true)
            {
                G3Client g3c = new G3Client();

                bool error = false;
                if (MainMenu.Connect(ref g3c) < 0)
                {
                    error = true;

                    if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                G3Commands g3 = new G3Commands();


                string currsite = "";
                if (!error)
                {
                    G3Commands.ReturnCodes rc = g3.GetCurrSiteID(g3c, ref currsite);
                    if (rc != G3Commands.ReturnCodes.NO_ERROR)
                    {
                        MainMenu.Disconnect(ref g3c);
                        error = true;
                        if (MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                        {
                            return false;
                        }


                    }


                }

                if (!error)
                {
                    string FN = FIELDNOTES_FNAME;
                    string cachepath = Path.GetTempPath();

                    //if file exists already, don't overwrite


                    G3Commands.ReturnCodes rc = g3.UploadFile(g3c, currsite, fpath, FN, false);
                    

                    // Disconnected before the result is checked, so each retry opens a fresh
                    // connection.
                    MainMenu.Disconnect(ref g3c);

                    if (rc == G3Commands.ReturnCodes.NO_ERROR)
                        break;
                    error = true;
                    if (MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Cancel)
                        return false;
                }
            }
            return true;


        }


        /// <summary>
        /// In record mode, every pass syncs through SyncFieldNotes. Otherwise a pass does nothing
        /// until m_SaveFile is set, then writes the sorted table to a temporary file with a header
        /// taken from MainForm and uploads it.
        /// </summary>
        void Export()
        {
            if (FieldNotesRecordFeature())
            {
                SyncFieldNotes();
                return;
            }

            if (m_SaveFile)
            {
                if (label1.InvokeRequired)
                {
                    // The table and grid belong to the UI thread, so the worker re-runs Export
                    // there and returns.
                    Invoke(new ExportCallback(Export));
                    return;
                }

                string fpath = System.IO.Path.GetTempFileName();

                

                FieldNotesDataView.Table = FieldNotesTable;
                FieldNotesDataView.Sort = "TimeStamp ASC";

                FileHeader hdr = new FileHeader();
                hdr.m_EPAID = MainForm.m_EPAID;
                hdr.m_SiteID = MainForm.m_SiteID;
                hdr.m_EPAVersion = MainForm.m_EPAVersion;
                hdr.m_Model = MainForm.m_Model;

                bool cancel = !FieldNotesLogFile.ExportFieldNotes(FieldNotesDataView, hdr, fpath);

                // A failed write leaves m_SaveFile set, so the worker tries again on its next
                // pass.
                if (cancel) return;


                // On cancel, m_SaveFile stays set, so the worker's next pass tries the upload
                // again.
                if (!UploadFieldNotes(fpath)) return;
                
                File.Delete(fpath);

                m_SaveFile = false;


            }

        }




        


        /// <summary>
        /// Returns false only when the file download fails. An unavailable feature, an empty device
        /// or a record-mode sync all return true, whatever the sync's result.
        /// </summary>
        bool Import()
        {

            if (!FeatureAvail()) return true;

            if (FieldNotesRecordFeature())
            {
                FieldNotesTable.Clear();
                // Clearing the remembered status makes the sync below reread every note into the
                // emptied table.
                m_LastStatus = 0;
                SyncFieldNotes();


            }
            else
            {
                FieldNotesTable.Clear();
                
                
                string fpath = System.IO.Path.GetTempFileName();
                int j = DownloadFieldNotes(fpath);
                if (j == 0) return true; //empty
                if (j < 0) return false; //error

                
                
                FileHeader hdr = new FileHeader();
                // Loads the downloaded file straight into the bound table.
                FieldNotesLogFile.ImportFieldNotes(fpath, ref hdr, FieldNotesTable);
                


                File.Delete(fpath);

                
            }
            return true;
  
        }



        /// <summary>
        /// Import must come before FillForm so the grid binds to a filled table. The "always"
        /// choices are cleared here, so each connection asks again.
        /// </summary>
        public bool Connect()
        {
            if (!FeatureAvail()) return true;
            
            if (!Import()) return false;
            FillForm();
            m_Always = false;
            m_AlwaysMerge = false;

            return true;
        }

        public void Disconnect()
        {
            // A final save on the calling thread. In file mode it uploads only if m_SaveFile is
            // set.
            Export();
        }





        /// <summary>
        /// Resizes the row to the new text. In record mode it also flags the row in the hidden
        /// Changed column so the next sync writes it. Clearing m_UserEditing lets the worker
        /// resume.
        /// </summary>
        private void gridFieldNotes_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            gridFieldNotes.AutoSizeRow(e.Row);
            
            if (FieldNotesRecordFeature())
            {

                gridFieldNotes.Rows[e.Row][4] = true; //changed = true
            }

            m_UserEditing = false;
            m_SaveFile = true;
        }

        /// <summary>
        /// Grows the row while the user types: the editor text is measured at the column width
        /// minus 2, and 4 pixels are added. It only grows the row; AfterEdit's AutoSizeRow sets the
        /// final height.
        /// </summary>
        private void gridFieldNotes_ChangeEdit(object sender, EventArgs e)
        {
            

            using (Graphics g = this.gridFieldNotes.CreateGraphics())
            {
                StringFormat sf = new StringFormat();

                int colWidth = gridFieldNotes.Cols[gridFieldNotes.Col].WidthDisplay - 2;
                string s = gridFieldNotes.Editor.Text;

                SizeF size = g.MeasureString(s, gridFieldNotes.Font, colWidth, sf);
                
                int i = gridFieldNotes.Row;

                C1.Win.C1FlexGrid.Row rw = gridFieldNotes.Rows[i];
               
                    
                if (size.Height + 4 > rw.HeightDisplay)
                {
                    rw.HeightDisplay = (int)size.Height + 4;
                }
            }
        }


        private void gridFieldNotes_RowValidated(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }

        
        /// <summary>
        /// Adds a note with ID -1 and Changed true, so record mode writes it on the next sync and
        /// stores the returned ID, while file mode saves it through m_SaveFile.
        /// </summary>
        public void AddFieldNote(DateTime dt, int evid, string str)
        {
            DataRow dr = FieldNotesTable.NewRow();

            dr["TimeStamp"] = dt;

            dr["EventID"] = evid;
            dr["FieldNote"] = str;
            dr["FieldNoteID"] = -1;
            dr["Changed"] = true;

            FieldNotesTable.Rows.Add(dr);
            gridFieldNotes.AutoSizeRows();
            m_SaveFile = true;
            


        }


        /// <summary>
        /// Stamps a row the user adds with the device's current time. Event ID and note ID are -1
        /// and Changed is true, so the next sync creates the note on the device. If the connection
        /// or a command fails, an error is shown and the row is left as it is.
        /// </summary>
        private void gridFieldNotes_AfterAddRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            
            G3Client g3c = new G3Client();
            
            
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands g3 = new G3Commands();

            string currsite = "";
            G3Commands.ReturnCodes rc = g3.GetCurrSiteID(g3c, ref currsite);
            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            
            string[] result = new string[0];
            rc = g3.GetTime(g3c, ref result);

            // Disconnects before GetTime's result is checked, so the connection is closed either
            // way.
            MainMenu.Disconnect(ref g3c);

            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            {
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }



            // Only the first string GetTime returns is used as the timestamp.
            gridFieldNotes.Rows[e.Row][0] = result[0];
            gridFieldNotes.Rows[e.Row][1] = -1;
            gridFieldNotes.Rows[e.Row][3] = -1;
            gridFieldNotes.Rows[e.Row][4] = true;

        
        }

        private void gridFieldNotes_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
        }



        /// <summary>
        /// Removes one note on the device by ID. Failures are shown and not retried.
        /// </summary>
        private void DeleteFieldNote(int fnid)
        {
            G3Client g3c = new G3Client();
            
            if (MainMenu.Connect(ref g3c) < 0) 
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands g3 = new G3Commands();

            G3Commands.ReturnCodes rc = g3.DeleteFieldNote(g3c, fnid);
            if (rc != G3Commands.ReturnCodes.NO_ERROR)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(rc), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            MainMenu.Disconnect(ref g3c);
        
        }



        private void butDelete_Click(object sender, EventArgs e)
        {

            // A negative Row means nothing is selected.
            if (gridFieldNotes.Row < 0) return;


            if (FieldNotesRecordFeature())
            {
                
                // Column 3 is the hidden FieldNoteID column.
                int fnid = Convert.ToInt32(gridFieldNotes.Rows[gridFieldNotes.Row][3]);
                
                DeleteFieldNote(fnid);
                
            }

            gridFieldNotes.BeginUpdate();
            // The row is removed from the grid even when the device delete failed, because
            // DeleteFieldNote reports nothing back.
            gridFieldNotes.Rows.Remove(gridFieldNotes.Row);
            gridFieldNotes.EndUpdate();


            m_SaveFile = true;


            SizeGridColumns();
        }

        private void gridFieldNotes_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Event ID -1 marks a note added by hand, and it is drawn blank.
            if (e.Col == 1 && e.Text == "-1") e.Text = "";
        }

        private void gridFieldNotes_Paint(object sender, PaintEventArgs e)
        {
        }

        private void FieldNotesForm_Resize(object sender, EventArgs e)
        {
            // Invalidating repaints the form, and Paint calls DrawForm, so each of these handlers
            // ends in a new layout.
            Invalidate(true);
        }


        private void FieldNotesForm_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        private void FieldNotesForm_SizeChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void FieldNotesForm_VisibleChanged(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void FieldNotesForm_Scroll(object sender, ScrollEventArgs e)
        {
            Invalidate(true);
        }

        private void FieldNotesForm_Activated(object sender, EventArgs e)
        {
            Invalidate(true);
        }

        private void gridFieldNotes_KeyPressEdit(object sender, C1.Win.C1FlexGrid.KeyPressEditEventArgs e)
        {
            // A typed double quote is swallowed in the notes column.
            if (e.Col == 2 && e.KeyChar == '\"') e.Handled = true;
        }

        public void NewSite()
        {
            // Clears and rebinds the grid, but only when the config version supports field notes.
            if (!FeatureAvail()) return;
            FieldNotesTable.Clear();
            FillForm();
        }


        public static bool FeatureAvail()
        {
            if (MainForm.GetConfigVer() < 24) //need setting
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses per-note sync (config version 50 or later, on any system type other than
        /// SYSTYPE_EPA1500) over whole-file transfer. Every mode check in the form goes through
        /// this.
        /// </summary>
        public static bool FieldNotesRecordFeature()
        {
            if (MainForm.GetConfigVer() < 50 || MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
                return false;
            return true;
        }


        


        private void gridFieldNotes_Click(object sender, EventArgs e)
        {
        }

        private void gridFieldNotes_StartEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Pauses the worker's exports until AfterEdit clears the flag.
            m_UserEditing = true;
            
        }

        private void gridFieldNotes_AfterDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // The ID of -1 that unsaved notes carry fails the >= 0 test, so no delete is sent for
            // them.
            if (FieldNotesRecordFeature() && m_DeletedFNID >= 0)
            {
                DeleteFieldNote(m_DeletedFNID);
                m_DeletedFNID = -1;
            }
        }



        private void gridFieldNotes_BeforeDeleteRow(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            if (e.Row < 0) return;

            if (FieldNotesRecordFeature())
            {
                // The ID is read from hidden column 3 before the row disappears.
                m_DeletedFNID = Convert.ToInt32(gridFieldNotes.Rows[e.Row][3]);
                
            }
            m_DeletedRow = e.Row;

            m_SaveFile = true;

            

            
        }

        public bool Done()
        {
            // The flag lets the loop end on its own; Abort stops the thread even while it is
            // sleeping.
            m_threadexit = true;
            m_thread.Abort();
            
            return !m_running;
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldNotesForm));
            this.label1 = new System.Windows.Forms.Label();
            this.gridFieldNotes = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.butDelete = new System.Windows.Forms.Button();
            this.fieldNotesFormBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridFieldNotes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldNotesFormBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(223, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(191, 37);
            this.label1.TabIndex = 16;
            this.label1.Text = "Field Notes";
            // 
            // gridFieldNotes
            // 
            this.gridFieldNotes.AllowAddNew = true;
            this.gridFieldNotes.AllowDelete = true;
            this.gridFieldNotes.ColumnInfo = resources.GetString("gridFieldNotes.ColumnInfo");
            this.gridFieldNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.gridFieldNotes.Location = new System.Drawing.Point(31, 91);
            this.gridFieldNotes.Name = "gridFieldNotes";
            this.gridFieldNotes.Rows.DefaultSize = 19;
            this.gridFieldNotes.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.gridFieldNotes.Size = new System.Drawing.Size(522, 254);
            this.gridFieldNotes.StyleInfo = resources.GetString("gridFieldNotes.StyleInfo");
            this.gridFieldNotes.TabIndex = 17;
            this.gridFieldNotes.BeforeDeleteRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_BeforeDeleteRow);
            this.gridFieldNotes.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_BeforeEdit);
            this.gridFieldNotes.AfterAddRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_AfterAddRow);
            this.gridFieldNotes.AfterDeleteRow += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_AfterDeleteRow);
            this.gridFieldNotes.RowValidated += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_RowValidated);
            this.gridFieldNotes.StartEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_StartEdit);
            this.gridFieldNotes.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.gridFieldNotes_AfterEdit);
            this.gridFieldNotes.ChangeEdit += new System.EventHandler(this.gridFieldNotes_ChangeEdit);
            this.gridFieldNotes.KeyPressEdit += new C1.Win.C1FlexGrid.KeyPressEditEventHandler(this.gridFieldNotes_KeyPressEdit);
            this.gridFieldNotes.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.gridFieldNotes_OwnerDrawCell);
            this.gridFieldNotes.Click += new System.EventHandler(this.gridFieldNotes_Click);
            this.gridFieldNotes.Paint += new System.Windows.Forms.PaintEventHandler(this.gridFieldNotes_Paint);
            // 
            // butDelete
            // 
            this.butDelete.Location = new System.Drawing.Point(230, 353);
            this.butDelete.Name = "butDelete";
            this.butDelete.Size = new System.Drawing.Size(69, 41);
            this.butDelete.TabIndex = 18;
            this.butDelete.Text = "Delete\r\nField Note";
            this.butDelete.UseVisualStyleBackColor = true;
            this.butDelete.Click += new System.EventHandler(this.butDelete_Click);
            // 
            // fieldNotesFormBindingSource
            // 
            this.fieldNotesFormBindingSource.DataSource = typeof(AlveLix.FieldNotesForm);
            // 
            // FieldNotesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(651, 444);
            this.Controls.Add(this.gridFieldNotes);
            this.Controls.Add(this.butDelete);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FieldNotesForm";
            this.Text = " ";
            this.Activated += new System.EventHandler(this.FieldNotesForm_Activated);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.FieldNotesForm_Scroll);
            this.SizeChanged += new System.EventHandler(this.FieldNotesForm_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.FieldNotesForm_VisibleChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FieldNotesForm_Paint);
            this.Resize += new System.EventHandler(this.FieldNotesForm_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridFieldNotes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldNotesFormBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
