/*
 * Runs one site download on a background thread and shows its progress in this modal form. Launch
 * stores the monitor address, the system and site IDs and the destination, makes sure the window
 * handle exists, and starts DownloadThread. That thread prepares the destination, fetches the
 * site's file list, transfers each file with size lookup and overwrite or sync handling, then
 * reads the system logs and, if asked, zips the result. The worker touches controls only through
 * the setter methods, which marshal themselves onto the form's thread. Cancel sets m_Canceled,
 * which the worker polls between steps and returns through CancelCallback during transfers;
 * DownloadComplete turns the flags into the final heading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using System.IO.Compression;

namespace AlveLix
{
    public partial class DownloadStatusDialog : Form
    {
        /// <summary>
        /// Written by the Cancel button on the UI thread and by the worker when the user picks
        /// Cancel in any prompt; read by the worker between steps.
        /// </summary>
        bool    m_Canceled;
        /// <summary>
        /// Cleared when DownloadThread starts and set by folder or zip errors; DownloadComplete
        /// reports failure only when the run is not also canceled.
        /// </summary>
        bool    m_Failed;
        /// <summary>
        /// Once true, existing files are overwritten without a prompt for the rest of this dialog's
        /// life, since nothing here resets it.
        /// </summary>
        bool    m_OverwriteAll;
        /// <summary>
        /// Once the user picks sync in the file-exists prompt, every later file goes through
        /// SyncFile and no further prompt is shown.
        /// </summary>
        bool m_SyncMode;
        /// <summary>
        /// When true, a missing destination is created without asking; DownloadThread sets it true
        /// after any creation attempt, so the question is asked at most once.
        /// </summary>
        public bool m_CreateFolder;
        /// <summary>
        /// Set when dspfault.log is among the transferred files; read only by the in-house warning
        /// in DownloadComplete.
        /// </summary>
        bool    m_DSPFaultLog;
        bool    m_SysFaultLog;
        /// <summary>
        /// When false, DownloadComplete closes the form instead of showing a completion heading.
        /// </summary>
        bool    m_LastSite = true;
        string  m_SiteID;
        /// <summary>
        /// Site in which fault.log was seen, quoted in the system fault warning.
        /// </summary>
        string m_SysFaultSiteID = "";
        string  m_MonIPAddr = "";
        string  m_SystemID = "";
        /// <summary>
        /// When m_ZipSite is set, DownloadThread appends "\Temp" here, so the rest of the run
        /// writes into that subfolder.
        /// </summary>
        string  m_DestPath;
        public bool m_ZipSite;
        /// <summary>
        /// Full path of the archive written when zipping; an existing file is deleted only after
        /// the user confirms.
        /// </summary>
        public string m_ZipFPath = "";
        /// <summary>
        /// Last byte count drawn on the file bar, used with m_FileProgMax to throttle
        /// SetFileProgress.
        /// </summary>
        long    m_FileProg;
        long    m_FileProgMax;

        public DownloadStatusDialog()
        {
            InitializeComponent();
            // The overall bar uses 0–100 only until ProgressInit sets it to the file count; OK
            // stays disabled until DownloadComplete.
            prgProgress.Minimum = 0;
            prgProgress.Maximum = 100;
            prgProgress.Value = 0;
            m_DSPFaultLog = false;
            m_SysFaultLog = false;
            butCancel.Enabled = true;
            butOK.Enabled = false;
        }

        private void labHeading_TextChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Each public UI method follows this pattern: called off the UI thread, it re-invokes
        /// itself through Control.Invoke, which is synchronous, so the worker waits until the
        /// control is updated.
        /// </summary>
        private delegate void SetDownloadStatusCallback(string str);
        public void SetDownloadStatus(string str)
        {
            if (edFName.InvokeRequired) {
                SetDownloadStatusCallback d = new SetDownloadStatusCallback(SetDownloadStatus);
                this.Invoke(d, new object[] { str });
            }
            else {
                edFName.Text = str;
            }
        }

        private delegate void SetHeadingCallback(string str);
        public void SetHeading(string str)
        {
            if (labHeading.InvokeRequired) {
                SetHeadingCallback d = new SetHeadingCallback(SetHeading);
                this.Invoke(d, new object[] { str });
            }
            else {
                labHeading.Text = str;
            }
        }

        private delegate void CloseDialogCallback();
        public void CloseDialog()
        {
            // labHeading's InvokeRequired answers for the whole form, since all its controls
            // belong to the same thread.
            if (labHeading.InvokeRequired) {
                CloseDialogCallback d = new CloseDialogCallback(CloseDialog);
                this.Invoke(d, new object[] { });
            }
            else {
                Close();
            }
        }

        private delegate void ProgressInitCallback(int min, int max);
        public void ProgressInit(int min, int max)
        {
            if (prgProgress.InvokeRequired) {
                ProgressInitCallback d = new ProgressInitCallback(ProgressInit);
                this.Invoke(d, new object[] { min, max });
            }
            else {
                prgProgress.Minimum = min;
                prgProgress.Maximum = max;
                // Value is reset to min so a bar reused between downloads starts empty.
                prgProgress.Value = min;
            }
        }

        private delegate void FileProgressInitCallback(long min, long max);
        /// <summary>
        /// The file bar works in thousands of bytes so long sizes fit the int range of ProgressBar;
        /// a 2,500,000 byte file gives a range of 0–2500. m_FileProg is reset so throttling starts
        /// from zero for the new file.
        /// </summary>
        public void FileProgressInit(long min, long max)
        {
            if (prgFileProgress.InvokeRequired) {
                FileProgressInitCallback d = new FileProgressInitCallback(FileProgressInit);
                this.Invoke(d, new object[] { min, max });
            }
            else {
                m_FileProg = 0;
                m_FileProgMax = max;
                // Integer division truncates, so any file under 1000 bytes gives a range of 0–0.
                prgFileProgress.Minimum = (int)(min / 1000);
                prgFileProgress.Maximum = (int)(max / 1000);
                prgFileProgress.Value = (int)(min / 1000);
            }
        }

        // To allow for a visual change do it twice
        private delegate void SetProgressCallback(int val);
        public void SetProgress(int val)
        {
            if (prgProgress.InvokeRequired) {
                SetProgressCallback d = new SetProgressCallback(SetProgress);
                this.Invoke(d, new object[] { val });
            }
            else {
                prgProgress.Value = val;
                // The step back one and forward again is skipped when val - 1 would be below
                // Minimum, because setting Value outside Minimum..Maximum throws
                // ArgumentOutOfRangeException.
                if (val - 1 >= prgProgress.Minimum) {
                    prgProgress.Value = val - 1;
                }
                prgProgress.Value = val;
            }
        }


        private delegate void SetFileProgressCallback(long val);
        public void SetFileProgress(long val)
        {
            // Calls are dropped until the transfer has moved at least 1% of the file size past the
            // last drawn value. For a 1,000,000 byte file with m_FileProg at 200,000, a report of
            // 205,000 (0.5%) is skipped and 210,000 (1%) is drawn. The check runs before
            // marshalling, so skipped reports never reach the UI thread.
            if( (float)(val - m_FileProg)/(float)(m_FileProgMax) < 0.01f ) {
                return;
            }

            if (prgFileProgress.InvokeRequired) {
                SetFileProgressCallback d = new SetFileProgressCallback(SetFileProgress);
                this.Invoke(d, new object[] { val });
            }
            else {
                int new_val = (int)(val / 1000);
                // Clamped because the reported count can exceed the size read before the transfer,
                // and a Value above Maximum throws.
                if (new_val > prgFileProgress.Maximum) {
                    new_val = prgFileProgress.Maximum;
                }
                prgFileProgress.Value = new_val;
                // Only drawn reports move m_FileProg, so the 1% threshold is measured from the
                // last visible update.
                m_FileProg = val;
                // Same redraw step as SetProgress, done once bytes have arrived and new_val - 1 is
                // still within the bar's range.
                if (val > 0 && new_val - 1 >= prgFileProgress.Minimum) {
                    prgFileProgress.Value = new_val;
                    prgFileProgress.Value = new_val - 1;
                    prgFileProgress.Value = new_val;
                }
            }
        }

        public bool Canceled()
        {
            return( m_Canceled );
        }

        public bool OverwriteAll()
        {
            return (m_OverwriteAll);
        }

        public void SetOverWriteAll(bool overwrite)
        {
            m_OverwriteAll = overwrite;
        }

        /// <summary>
        /// Reads true after any run that had to create the destination, because DownloadThread sets
        /// the flag then.
        /// </summary>
        public bool CreateFolder()
        {
            return(m_CreateFolder);
        }

        public void SetCreateFolder(bool createfolder) {
            m_CreateFolder = createfolder;
        }

        public void SetFailed()
        {
            // DownloadThread clears m_Failed when it starts, so this only counts for a run already
            // in progress.
            m_Failed = true;
        }

        public void SetLastSite(bool lastsite)
        {
            // When another site follows, false makes DownloadComplete close the form instead of
            // waiting for OK.
            m_LastSite = lastsite;
        }

        private delegate void DownloadCompleteCallback();
        /// <summary>
        /// Called by the worker on every exit path. Canceled wins over failed, and failed wins over
        /// the completion summary. For a site that is not the last, the form closes itself;
        /// otherwise it stays open with the heading set and OK enabled. In-house builds also warn
        /// once about fault logs seen during the transfer.
        /// </summary>
        public void DownloadComplete()
        {
            if (prgProgress.InvokeRequired) {
                DownloadCompleteCallback d = new DownloadCompleteCallback(DownloadComplete);
                this.Invoke(d);
            }
            else {
                if (m_Canceled) {
                    // Already on the UI thread here, so SetHeading and SetDownloadStatus assign
                    // the text directly.
                    SetHeading("Download - Canceled");
                    SetDownloadStatus("");
                }
                else if (m_Failed) {
                    SetHeading("Download - Failed");
                    SetDownloadStatus("");
                }
                else if (m_LastSite) {
                    if (MainForm.m_InHouse) {
                        if (m_DSPFaultLog) {
                            MessageBox.Show("\nDSP Faults were recorded during the survey.\nPlease record this in the Site Notes and notify engineering.\n", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        if (m_SysFaultLog) {
                            MessageBox.Show("\nSystem Faults were recorded in site " + m_SysFaultSiteID + ".\nPlease record this in the Site Notes and notify engineering.\n", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                    }
                    SetHeading("Download - Complete");
                    SetDownloadStatus("");
                }
                else {
                    this.Close();
                }
                butCancel.Enabled = false;
                butOK.Enabled = true;
            }
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            // Only requests cancellation: the worker sees it at its next check or when
            // CancelCallback returns, and the form stays open until DownloadComplete enables OK.
            m_Canceled = true;
            edFName.Text = "Download Canceled. Please wait...";
            butCancel.Enabled = false;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Handed to SyncFile and DownloadFile; each progress report updates the file bar, and
        /// returning true asks the transfer to stop.
        /// </summary>
        private bool CancelCallback( long prg )
        {
            SetFileProgress(prg);
            return( m_Canceled );
        }

        private bool ValidDownloadFile(string fname)
        {
            // GetInvalidFileNameChars includes path separators, so together with the "." and ".."
            // checks a listed name can only name a file directly inside the destination folder.
            if (string.IsNullOrEmpty(fname) || fname == "." || fname == ".." ||
                fname.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0) {
                return (false);
            }
            // Any name containing "ESX", case-sensitive and anywhere in the name, is skipped.
            if (fname.Contains("ESX")) {
                return (false);
            }
            return (true);
        }


        /// <summary>
        /// Worker body. Each network step uses the same loop: connect, run one command, disconnect;
        /// on failure a Retry/Cancel prompt is shown on MainForm's thread. Retry repeats the step;
        /// Cancel, or a cancel already requested, sets m_Canceled, calls DownloadComplete and
        /// returns.
        /// </summary>
        public void DownloadThread()
        {
            G3Commands.ReturnCodes retc;
            List<string> files;
            m_Failed = false;
            m_Canceled = false;

            if (!System.IO.Directory.Exists(m_DestPath)) {
                if (!m_CreateFolder) {
                    string errmsg = "The destination directory " + m_DestPath + " does not exist. Create?";
                    DialogResult createres = DialogResult.OK;
                    // The prompt runs on the main form's thread; the lambda writes createres,
                    // which is read here after Invoke returns.
                    MainForm.Get().Invoke(new Action(() => createres = MessageBox.Show(errmsg, "Create Destination Directory?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question)));
                    if (createres == DialogResult.Cancel) {
                        m_Canceled = true;
                        DownloadComplete();
                        return;
                    }
                }
                // Set before CreateDirectory, so later runs on this dialog skip the question even
                // if creation fails.
                m_CreateFolder = true;
                try {
                    System.IO.Directory.CreateDirectory(m_DestPath);
                }
                catch (UnauthorizedAccessException ex) {
                    System.Console.WriteLine(ex);
                    MessageBox.Show("You do not have access to create the directory:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_Failed = true;
                    DownloadComplete();
                    return;
                }
                catch (System.IO.IOException ex) {
                    System.Console.WriteLine(ex);
                    MessageBox.Show("I/O Exception creating folder:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_Failed = true;
                    DownloadComplete();
                    return;
                }

            }

            if (m_ZipSite) {
                // The run writes into a Temp subfolder, which is zipped to m_ZipFPath and then
                // deleted at the end.
                m_DestPath += "\\Temp";
                try {
                    System.IO.Directory.CreateDirectory(m_DestPath);
                }
                catch (UnauthorizedAccessException ex) {
                    System.Console.WriteLine(ex);
                    MessageBox.Show("You do not have access to create the directory:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_Failed = true;
                    DownloadComplete();
                    return;
                }
                catch (System.IO.IOException ex) {
                    System.Console.WriteLine(ex);
                    MessageBox.Show("I/O Exception creating folder:\n" + m_DestPath, "Create Directory Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    m_Failed = true;
                    DownloadComplete();
                    return;
                }
            }

            files = new List<string>();
            G3Client client = new G3Client(m_MonIPAddr);
            G3Commands cmd = new G3Commands();

            bool filesync = false;

            // Shared by every retry loop. It starts as OK, so when a cancel is already pending no
            // prompt is shown and m_Canceled alone ends the loop.
            DialogResult  res = DialogResult.OK;

            while (true) {
                if (client.Connect() < 0) {
                    if (!m_Canceled) {
                        MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                    }
                    if ((res == DialogResult.Cancel) || m_Canceled) {
                        m_Canceled = true;
                        DownloadComplete();
                        CloseDialog();
                        return;
                    }
                }
                else {
                    int v = 0;
                    cmd.GetSysConfigVer(client, ref v);

                    //Get the file list of the site
                    retc = cmd.GetFileList(client, m_SiteID, ref files);
                    if (retc == G3Commands.ReturnCodes.NO_ERROR) {
                        int v2 = 1;
                        // v2 starts at 1 and filesync becomes true only if ValidateSync leaves it
                        // at 0; filesync decides whether the file-exists prompt offers sync. The
                        // file list is kept whatever this call returns.
                        retc = cmd.ValidateSync(client, m_SiteID, "RMSV1.lgd", m_DestPath, 0x400, ref v2);
                        filesync = v2 == 0;
                        client.Disconnect();
                        break;
                    }

                    if (!m_Canceled) {
                        MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                    }
                    if ((res == DialogResult.Cancel) || m_Canceled) {
                        m_Canceled = true;
                        DownloadComplete();
                        client.Disconnect();
                        CloseDialog();
                        return;
                    }
                }
            }

            int cnt = files.Count;
            // An empty site ends the run as canceled, so the final heading reads "Canceled".
            if (cnt == 0) {
                MessageBox.Show("No data was found in that site folder.\nSelect a different site and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                m_Canceled = true;
                DownloadComplete();
                CloseDialog();
                return;
            }

            // Range is 0..cnt-1 and SetProgress receives the file index, so the bar fills on the
            // last file; a single file gives 0..0.
            ProgressInit(0, cnt - 1);

            //Download each file
            bool fieldnotes = false;
            for (int i = 0; i < cnt; i++) {

                fieldnotes = false;
                // FieldNotes.lgd, in any case, is not transferred as a plain file; it is fetched
                // later in this same iteration through FieldNotesForm.
                if (files[i].ToLower() == "FieldNotes.lgd".ToLower()) {
                    fieldnotes = true;
                }
                else if (ValidDownloadFile(files[i])) {

                    long filesz = 0;
                    // The size is needed before the transfer so the file bar can be scaled.
                    while (true) {
                        if (client.Connect() < 0) {
                            if (!m_Canceled) {
                                MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                            }
                            if ((res == DialogResult.Cancel) || m_Canceled) {
                                m_Canceled = true;
                                DownloadComplete();
                                return;
                            }
                        }
                        else {
                            retc = cmd.GetLogFileSize(client, m_SiteID, files[i], ref filesz);
                            client.Disconnect();
                            if (retc == G3Commands.ReturnCodes.NO_ERROR) {
                                break;
                            }

                            if (!m_Canceled) {
                                MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                            }
                            if ((res == DialogResult.Cancel) || m_Canceled) {
                                m_Canceled = true;
                                DownloadComplete();
                                return;
                            }
                        }
                    }

                    FileProgressInit(0, filesz);

                    SetProgress(i);
                    SetDownloadStatus(files[i]);

                    // These file names only set flags for the warnings shown by DownloadComplete.
                    if (files[i].ToLower() == "dspfault.log") {
                        m_DSPFaultLog = true;
                    }
                    if (files[i].ToLower() == "fault.log") {
                        m_SysFaultSiteID = m_SiteID;
                        m_SysFaultLog = true;
                    }

                    string fpath = m_DestPath;
                    // A separator is added only when missing, so "C:\Data" and "C:\Data\" both
                    // give "C:\Data\name".
                    if (!(fpath.EndsWith("\\"))) {
                        fpath += "\\";
                    }
                    fpath += files[i];


                    bool downlaodfile = true;
                    // The prompt appears only when the file exists and neither overwrite-all nor
                    // sync mode is in effect. Overwrite or sync applies to every remaining file;
                    // any other result besides Cancel downloads just this file with DownloadFile.
                    if (System.IO.File.Exists(fpath) && (!m_OverwriteAll) && (!m_SyncMode)) {
                        FileExistsDialog dlg = new FileExistsDialog();
                        dlg.m_SyncAvailable = filesync;
                        dlg.SetFilePath(m_DestPath);
                        // Shown modally on this form's thread with this form as owner; the worker
                        // waits for it through Invoke.
                        this.Invoke(new Action(() => dlg.ShowDialog(this)));
                        if (dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_CANCEL) {
                            m_Canceled = true;
                            downlaodfile = false;
                        }
                        else if (dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_OVERWRITE) {
                            m_OverwriteAll = true;
                        }
                        else if(dlg.GetResult() == FileExistsDialog.FileExistsResult.FED_SYNC) {
                            m_SyncMode = true;
                        }
                    }

                    if (downlaodfile) {
                        while (true) {
                            if (client.Connect() < 0) {
                                if (!m_Canceled) {
                                    MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                                }
                                if ((res == DialogResult.Cancel) || m_Canceled) {
                                    m_Canceled = true;
                                    DownloadComplete();
                                    return;
                                }
                            }
                            else {
                                if (m_SyncMode) {
                                    retc = cmd.SyncFile(client, m_SiteID, files[i], m_DestPath, CancelCallback); 
                                }
                                else {
                                    retc = cmd.DownloadFile(client, m_SiteID, files[i], m_DestPath, CancelCallback); 
                                }
                                client.Disconnect();
                                // A transfer stopped by cancellation leaves the loop without a
                                // prompt; the check after the loop then ends the file loop.
                                if ((retc == G3Commands.ReturnCodes.NO_ERROR) || m_Canceled) {
                                    break;
                                } 

                                MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(G3Commands.GetErrString(retc), "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                                if (res == DialogResult.Cancel) {
                                    m_Canceled = true;
                                    DownloadComplete();
                                    return;
                                }
                            }
                        }
                    }

                    // Cancel in the file-exists prompt also lands here, so the system logs and zip
                    // are skipped and the final DownloadComplete runs.
                    if (m_Canceled) {
                        break;
                    }
                }


                if(fieldnotes && (!m_Canceled) && (!m_Failed) ) {
                    SetDownloadStatus("FieldNotes.lgd");
                    while (true) {
                        if (client.Connect() < 0) {
                            if (!m_Canceled) {
                                MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                            }
                            if ((res == DialogResult.Cancel) || m_Canceled) {
                                m_Canceled = true;
                                DownloadComplete();
                                return;
                            }
                        }
                        else {
                            string errtxt = "";
                            // The client is passed by reference to DownloadFieldNotes, which fills
                            // errtxt on failure; that text is what the retry prompt shows.
                            bool bret = FieldNotesForm.DownloadFieldNotes(ref client, m_SiteID, m_DestPath, ref errtxt);
                            client.Disconnect();
                            if (bret) {
                                break;
                            }
                            else {
                                if (!m_Canceled) {
                                    MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(errtxt, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                                }
                                if ((res == DialogResult.Cancel) || m_Canceled) {
                                    m_Canceled = true;
                                    DownloadComplete();
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            // Download System Logs 
            if ((!m_Canceled) && (!m_Failed)) {
               // Both logs are written into m_DestPath, so in a zipped run they end up inside the
               // archive.
               SetDownloadStatus("System Logs");
                // Log file are written into the download folder
                // DSP
                while (true) {
                    if (client.Connect() < 0) {
                        if (!m_Canceled) {
                            MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                        }
                        if ((res == DialogResult.Cancel) || m_Canceled) {
                            m_Canceled = true;
                            DownloadComplete();
                            return;
                        }
                    }
                    else {
                        string fp = m_DestPath;
                        if (!(fp.EndsWith("\\"))) {
                            fp += "\\";
                        }
                        fp += "DSPSys.log";
                        retc = cmd.ReadSysLog(client, fp);
                        if (retc == G3Commands.ReturnCodes.NO_ERROR) { 
                            fp = m_DestPath;
                            if (!(fp.EndsWith("\\"))) {
                                fp += "\\";
                            }
                            fp += "MonSys.log";
                            // MonSys.log is read only after DSPSys.log succeeds, and a failure of
                            // either repeats both on retry.
                            retc = cmd.ReadMonSysLog(client, fp);
                        }
                        client.Disconnect();
                        if (retc == G3Commands.ReturnCodes.NO_ERROR) {
                            break;
                        }

                        if (!m_Canceled) {
                            string errtxt = G3Commands.GetErrString(retc);
                            MainForm.Get().Invoke(new Action(() => res = MessageBox.Show(errtxt, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)));
                        }
                        if ((res == DialogResult.Cancel) || m_Canceled) {
                            m_Canceled = true;
                            DownloadComplete();
                            return;
                        }
                    }
                }
            }

            if ((!m_Canceled) && (!m_Failed) && (m_ZipSite)) {
                // Used only for the status text; the archive itself is written to m_ZipFPath.
                // System "SYS" and site "3" show "Zipping SYS_3.zip".
                string zippath = m_SystemID + "_" + m_SiteID + ".zip";
                SetDownloadStatus("Zipping " + zippath);

                bool doit = true;
                if (System.IO.File.Exists(m_ZipFPath)) {
                    // Declining skips zipping; the files stay in the Temp folder and the run still
                    // ends as complete.
                    if (MessageBox.Show("The Zip file already exists. Overwrite?\r\n" + m_ZipFPath, "Overwrite?", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel) {
                        doit = false;
                    }
                    else {
                        try {
                            System.IO.File.Delete(m_ZipFPath); 
                        }
                        catch (UnauthorizedAccessException ex) {
                            doit = false;
                            System.Console.WriteLine(ex);
                            MessageBox.Show("You do not have access to the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        catch (System.IO.IOException ex) {
                            doit = false;
                            System.Console.WriteLine(ex);
                            MessageBox.Show("Unable to Delete the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                }

                if (doit) {
                    try {
                        System.IO.Compression.ZipFile.CreateFromDirectory(m_DestPath, m_ZipFPath);
                        // The Temp folder is removed recursively only after the archive is
                        // created; if creation throws, the folder and its files remain.
                        System.IO.Directory.Delete(m_DestPath, true);
                    }
                    catch (UnauthorizedAccessException ex) {
                        m_Failed = true;
                        System.Console.WriteLine(ex);
                        MessageBox.Show("You do not have access to create the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    catch (System.IO.IOException ex) {
                        m_Failed = true;
                        System.Console.WriteLine(ex);
                        MessageBox.Show("Unable to create the zip file.\r\n" + m_ZipFPath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            // Reached after a normal run and after a cancel that left the file loop through break.
            DownloadComplete();
        }

        /// <summary>
        /// Returns at once after starting the worker; the caller then shows the form, and
        /// DownloadComplete reports the end. The buttons are reset so a dialog can be reused.
        /// </summary>
        public void Launch(string ipaddr, string systemid, string siteid, string destpath)
        {
            m_MonIPAddr = ipaddr;
            m_SystemID = systemid;
            m_SiteID = siteid;
            m_DestPath = destpath;

            butCancel.Enabled = true;
            butOK.Enabled = false;
            // The thread invokes on this form before ShowDialog may have made (or, for a reused
            // dialog, remade) its window.
            if (!IsHandleCreated) CreateHandle();
            // Created with default settings, so it is a foreground thread and no reference to it
            // is kept.
            Thread DownloadThread = new Thread ( new ThreadStart( this.DownloadThread ) );
            DownloadThread.Start();
        }

    }
}
