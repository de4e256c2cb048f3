/*
 * Drives the snapshot window: a background loop and button handlers open a short-lived connection
 * to the monitor and ask it to capture a waveform snapshot. They pull the resulting file into a
 * temp file, decode it into per-channel voltage and current arrays, and hand those to the chart
 * and the harmonics form. StoreSnapshot runs the reverse path: it exports the arrays in memory to
 * a temp file and uploads it, so a field note can be tied to its event id and time. The flags
 * m_Continuous and m_cancel are shared between the UI thread and SnapshotThread; SetMode sets
 * them, and the loop and TakeSnapshot read and clear m_cancel. The rest wires the channel
 * checkboxes, ruler painting on the chart, waveform-capture start and stop, and
 * symmetrical-component and phasor math.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Resources;
using C1.Win.C1Chart;
using C1.C1Zip;
using Microsoft.Win32;
using NorvoRoFunctions;
using CodeProject.Dialog;

namespace AlveLix
{
    public partial class Snapshot : System.Windows.Forms.Form
    {
        //
        // Archive and Recall of Snapshot Files....
        //
        static private bool StoreSnapshot(ref UInt32 evid, ref DateTime dt, ref string errtxt)
        {
            // Asks the monitor for a snapshot with mode 2 to get an event id and time, then
            // uploads the snapshot held in memory under the name ES<evid>.lgd. The id and time
            // flow back through evid and dt for the field note. Every exit after a successful
            // Connect calls Disconnect and sets errtxt, so any new early return must do the same.
            G3Client client = new G3Client();
            int retval = MainMenu.Connect(ref client);
            if (retval < 0)
            {
                errtxt = MainForm.COMM_ERROR;
                return false;
            }
            G3Commands cmds = new G3Commands();
            int sampling = 0;
            G3Commands.ReturnCodes ret = cmds.TakeSnapshot(client, 2, ref sampling, ref evid, ref dt);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                errtxt = G3Commands.GetErrString(ret);
                return false;
            }
            // A negative sampling value means the monitor is not recording, so nothing is stored
            // even though the command itself returned OK.
            if (sampling < 0)
            {
                MainMenu.Disconnect(ref client);
                errtxt = "The monitor must be running to Store a snapshot.";
                return false;
            }
            //
            // Get the Site ID for the directory
            //
            string siteid = "";
            // The site id is used only by the plain UploadFile path below, which needs the target
            // directory.
            ret = cmds.GetCurrSiteID(client, ref siteid);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                errtxt = G3Commands.GetErrString(ret);
                return false;
            }
            // The uploaded name carries the event id: evid 1234 gives ES1234.lgd.
            string basename = "ES" + evid.ToString() + ".lgd";
            string localpath = System.IO.Path.GetTempPath();
            if (!localpath.EndsWith("\\"))
                localpath += "\\";
            localpath += basename;
            // Use GetTempFileName() + 
            // Upload Snapshot file command for Post Version 50
            localpath = System.IO.Path.GetTempFileName();
            // Writes the arrays currently loaded in the form to the temp file; a negative result
            // stops before any upload is tried.
            if (ExportBinarySnapshot(localpath) < 0)
            {
                MainMenu.Disconnect(ref client);
                errtxt = "Unable to export the snapshot to temp.";
                return false;
            }
            int numretries = 0;
            while (true)
            {
                // Monitors below version 50 and EPA1500 systems take a plain file upload into the
                // site directory; the others take the dedicated snapshot upload, which needs no
                // site id.
                if (MainMenu.GetSysConfig().ver < 50 ||
                    MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
                {
                    ret = cmds.UploadFile(client, siteid, localpath, basename, false);
                }
                else
                {
                    ret = cmds.UploadSnapshotFile(client, localpath, basename);
                }
                if (ret == G3Commands.ReturnCodes.OK)
                    break;
                else if (ret == G3Commands.ReturnCodes.FILE_NOT_FOUND)
                {
                    // FILE_NOT_FOUND is treated as not ready yet and retried. The 21st such reply
                    // gives up, so there are at most 21 attempts with 20 pauses of 200 ms, about 4
                    // seconds in all. Any other error stops at once.
                    numretries++;
                    if (numretries > 20)
                    {
                        MainMenu.Disconnect(ref client);
                        errtxt = "Unable to download Snapshot file.";
                        return false;
                    }
                    System.Threading.Thread.Sleep(200);
                }
                else
                {
                    MainMenu.Disconnect(ref client);
                    errtxt = G3Commands.GetErrString(ret);
                    return false;
                }
            }
            MainMenu.Disconnect(ref client);
            File.Delete(localpath);
            return true;
        }
        /*
	     *  Local functions
	     */
        static private bool TakeSnapshot(UInt32 mode)
        {
            // Captures a snapshot on the monitor and downloads its file. Unless cancelled
            // meanwhile, it decodes the file into VoltVals, CurrVals, VPtCt and CPtCt and redraws
            // the chart and the harmonics form. It is static because SnapshotThread calls it, so
            // it reaches the form through m_this and reports failure through m_LastError, which
            // GetLastError returns. m_dt receives the capture time.
            G3Client client = new G3Client();
            int retval = MainMenu.Connect(ref client);
            if (retval < 0)
            {
                m_LastError = MainForm.COMM_ERROR;
                return false;
            }
            G3Commands cmds = new G3Commands();
            uint evid = 0;
            int sampling = 0;
            G3Commands.ReturnCodes ret = cmds.TakeSnapshot(client, mode, ref sampling, ref evid, ref m_dt);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = G3Commands.GetErrString(ret);
                return false;
            }
            if (sampling < 0)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = "The monitor must be running to Get a snapshot.";
                return false;
            }
            //
            // Get the Site ID for the directory
            //
            string siteid = "";
            ret = cmds.GetCurrSiteID(client, ref siteid);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = G3Commands.GetErrString(ret);
                return false;
            }
            string basename = "";
            basename = "ES";
            // Mode 1 names the file after the event id (ES1234.lgd for evid 1234). Every other
            // mode, including the 0 passed by both callers here, reads ESX.lgd.
            if (mode == 1)
                basename += evid.ToString();
            else
                basename += "X";
            basename += ".lgd";
            string localpath = Path.GetTempPath();
            // GetTempFileName creates an empty file and returns its full path. The download is
            // given the temp directory plus that path's bare file name, so both point at this same
            // file, which is later decoded and deleted.
            string newfile = Path.GetTempFileName();
            int numretries = 0;
            while (true)
            {
                ret = cmds.DownloadFile(client, siteid, basename, localpath, newfile.Substring(newfile.LastIndexOf('\\') + 1));
                if (ret == G3Commands.ReturnCodes.OK)
                    break;
                else if (ret == G3Commands.ReturnCodes.FILE_NOT_FOUND)
                {
                    // Same retry rule as StoreSnapshot: up to 21 attempts, 200 ms apart, while the
                    // monitor reports the file missing.
                    numretries++;
                    if (numretries > 20)
                    {
                        MainMenu.Disconnect(ref client);
                        m_LastError = "Unable to download Snapshot file.";
                        return false;
                    }
                    System.Threading.Thread.Sleep(200);
                }
                else
                {
                    MainMenu.Disconnect(ref client);
                    m_LastError = G3Commands.GetErrString(ret);
                    return false;
                }
            }
            MainMenu.Disconnect(ref client);
            // m_cancel is set by SetMode(false) and by Done. A capture already in flight is then
            // not decoded or drawn, and the flag is cleared so the next capture proceeds.
            if (!m_cancel)
            {
                float[][] voltvals, currvals;
                float[] vptct, cptct;
                if (ImportBinarySnapshot(newfile, out voltvals, out currvals, out vptct,
                                    out cptct) < 0)
                {
                    m_LastError = "Unable to load Snapshot file.";
                    return false;
                }
                // The arrays are replaced only after a successful import, so a failed load leaves
                // the previous snapshot in place.
                VoltVals = voltvals;
                CurrVals = currvals;
                VPtCt = vptct;
                CPtCt = cptct;
                File.Delete(newfile);
                // m_havedata gates the Store button and the field note box in SetMode.
                m_havedata = true;
                m_this.FillChart();

                //
                // Update Harmonics
                //
                MainForm.m_HarmonicsForm.VoltValsReal = VoltVals;
                MainForm.m_HarmonicsForm.CurrValsReal = CurrVals;
                MainForm.m_HarmonicsForm.FillForm();
            }
            else
            {
                m_cancel = false;
            }

            return true;
        }

        private void butSnapshot_Click(object sender, System.EventArgs e)
        {
            // Runs one capture on the UI thread under a wait cursor, restoring the cursor before
            // any message box. On failure the store button and note box are disabled; on success
            // they follow the field-notes feature.
            Cursor cur = Cursor;
            Cursor = Cursors.WaitCursor;

            bool b = TakeSnapshot(0);
            Cursor = cur;
            if (!b)
            {
                butStoreSnapshot.Enabled = false;
                txtFieldNote.Enabled = false;
                MessageBox.Show(GetLastError(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            butStoreSnapshot.Enabled = FieldNotesForm.FeatureAvail();
            txtFieldNote.Enabled = FieldNotesForm.FeatureAvail();
        }

        static private void ProcWaveformCapture()
        {
            // Polls the monitor's waveform-capture state into m_WCState and m_WCTime, then redraws
            // the form from them. Both are zeroed before the call, and errors land only in
            // m_LastError.
            G3Client client = new G3Client();
            int retval = MainMenu.Connect(ref client);
            if (retval < 0)
            {
                m_LastError = MainForm.COMM_ERROR;
                return;
            }
            G3Commands cmds = new G3Commands();
            m_WCState = 0;
            m_WCTime = 0;
            G3Commands.ReturnCodes ret = cmds.GetSwellState(client, ref m_WCState, ref m_WCTime);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = G3Commands.GetErrString(ret);
                return;

            }
            MainMenu.Disconnect(ref client);
            m_this.DrawForm();
        }

        public static void SnapshotThread()
        {
            // Background loop that wakes every 500 ms until Done sets m_threadexit. m_running is
            // true while the loop is active, and Done reports it back.
            m_running = true;
            while (!m_threadexit)
            {
                // Continuous captures run only while the monitor is connected, sampling and not
                // downloading. In one-shot mode the loop still runs, but only for the polling
                // below.
                if (m_Continuous && MainMenu.Connected() && MainMenu.Sampling() && !MainMenu.Downloading())
                {
                    TakeSnapshot(0);
                }
                // Waveform-capture status is polled in either mode whenever connected, on firmware
                // version 43 and later, except on EPA1500 systems.
                if (MainMenu.GetSysConfig().ver >= 43 && MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500 &&
                    MainMenu.Connected())
                {
                    ProcWaveformCapture();
                }
                // Clearing m_cancel on each pass limits a switch to one-shot to cancelling only
                // the capture in flight during that pass.
                m_cancel = false;
                System.Threading.Thread.Sleep(500);
            }
            m_running = false;
        }

        private void chkChan1_CheckedChanged(object sender, System.EventArgs e)
        {
            // VChans[0..10] mirror chkChan1..chkChan11. Each toggle redraws the chart from the
            // data already loaded, without a new capture.
            VChans[0] = chkChan1.Checked;
            FillChart();
        }

        private void chkChan2_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[1] = chkChan2.Checked;
            FillChart();
        }

        private void chkChan3_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[2] = chkChan3.Checked;
            FillChart();
        }

        private void chkChan4_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[3] = chkChan4.Checked;
            FillChart();
        }

        private void chkChan5_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[4] = chkChan5.Checked;
            FillChart();
        }

        private void chkChan6_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[5] = chkChan6.Checked;
            FillChart();
        }

        private void chkChan7_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[6] = chkChan7.Checked;
            FillChart();
        }

        private void chkChan8_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[7] = chkChan8.Checked;
            FillChart();
        }

        private void chkChan9_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[8] = chkChan9.Checked;
            FillChart();
        }

        private void chkChan10_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[9] = chkChan10.Checked;
            FillChart();
        }

        private void chkChan11_CheckedChanged(object sender, System.EventArgs e)
        {
            VChans[10] = chkChan11.Checked;
            FillChart();
        }

        private void chkL1Current_CheckedChanged(object sender, System.EventArgs e)
        {
            // CChans[0..4] hold the L1, L2, L3, N and G current flags, and CChans[5] is set by
            // chkZSequence.
            CChans[0] = chkL1Current.Checked;
            FillChart();
        }

        private void chkL2Current_CheckedChanged(object sender, System.EventArgs e)
        {
            CChans[1] = chkL2Current.Checked;
            FillChart();
        }

        private void chkL3Current_CheckedChanged(object sender, System.EventArgs e)
        {
            CChans[2] = chkL3Current.Checked;
            FillChart();
        }

        private void chkNCurrent_CheckedChanged(object sender, System.EventArgs e)
        {
            CChans[3] = chkNCurrent.Checked;
            FillChart();
        }

        private void chkGCurrent_CheckedChanged(object sender, System.EventArgs e)
        {
            CChans[4] = chkGCurrent.Checked;
            FillChart();
        }

        private void chkL1CurrentInv_CheckedChanged(object sender, System.EventArgs e)
        {
            // CChanInv[0..4] use the same order as CChans; each toggle redraws the chart.
            CChanInv[0] = chkL1CurrentInv.Checked;
            FillChart();
        }

        private void chkL2CurrentInv_CheckedChanged(object sender, System.EventArgs e)
        {
            CChanInv[1] = chkL2CurrentInv.Checked;
            FillChart();
        }

        private void chkL3CurrentInv_CheckedChanged(object sender, System.EventArgs e)
        {
            CChanInv[2] = chkL3CurrentInv.Checked;
            FillChart();
        }

        private void chkNCurrentInv_CheckedChanged(object sender, System.EventArgs e)
        {
            CChanInv[3] = chkNCurrentInv.Checked;
            FillChart();
        }

        private void chkGCurrentInv_CheckedChanged(object sender, System.EventArgs e)
        {
            CChanInv[4] = chkGCurrentInv.Checked;
            FillChart();
        }

        private void chkZSequence_CheckedChanged(object sender, System.EventArgs e)
        {
            CChans[5] = chkZSequence.Checked;
            FillChart();
        }

        private void cmbPhaseSeq_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any text other than ABC selects mode 1; ComputePowerStuff then recomputes from the
            // new setting.
            if (cmbPhaseSeq.Text == "ABC")
                m_SymmCompMode = 0;
            else
                m_SymmCompMode = 1;
            ComputePowerStuff();
        }

        private void cmbSymmChans_SelectedValueChanged(object sender, EventArgs e)
        {
            // Any text other than P-G selects channel set 1 before the recompute.
            if (cmbSymmChans.Text == "P-G")
                m_SymmChans = 0;
            else
                m_SymmChans = 1;
            ComputePowerStuff();
        }

        public void SetMode(bool continuous)
        {
            // SetMode is called from other forms and threads as well as the UI. Off the UI thread
            // it re-enters itself through Invoke, and an ObjectDisposedException means the form is
            // gone, so the call is dropped.
            if (butContinuous.InvokeRequired)
            {
                SetModeCallback d = new SetModeCallback(SetMode);
                try
                {
                    Invoke(d, new object[] { continuous });
                }
                catch (ObjectDisposedException)
                {

                }
            }
            else
            {
                if (continuous)
                {
                    m_cancel = false;
                    // The button caption names the mode a click switches to, not the current one.
                    butContinuous.Text = "One-Shot";
                }
                else
                {
                    // Leaving continuous mode sets m_cancel, so a capture the loop has in flight
                    // is discarded instead of replacing the chart.
                    m_cancel = true;
                    butContinuous.Text = "Continuous";
                }
                m_Continuous = continuous;
                // Manual Snapshot works only in one-shot mode while sampling. Store and the note
                // box also need the field-notes feature and loaded data.
                butSnapshot.Enabled = (!m_Continuous && MainMenu.Sampling());
                butContinuous.Enabled = MainMenu.Sampling();
                butStoreSnapshot.Enabled = (!m_Continuous && FieldNotesForm.FeatureAvail()
                    && MainMenu.Sampling() && m_havedata);
                txtFieldNote.Enabled = (!m_Continuous && FieldNotesForm.FeatureAvail()
                    && MainMenu.Sampling() && m_havedata);
                // The harmonics form is switched into the same mode.
                MainForm.m_HarmonicsForm.SetMode(m_Continuous);
            }
        }

        public bool GetMode()
        {
            return m_Continuous;
        }

        private void butContinuous_Click(object sender, System.EventArgs e)
        {
            SetMode(!m_Continuous);
        }


        public bool Done()
        {
            // Signals the loop to stop, aborts the thread, and returns whether m_running was
            // already false at that instant. m_cancel keeps a capture still finishing from being
            // drawn.
            m_cancel = true;
            m_threadexit = true;
            m_thread.Abort();
            return (!m_running);
        }

        //
        // Interface to other forms programming
        // Object based interface
        //
        private void ResetForm()
        {
            // Returns the form to its no-data state; Connect, Disconnect and NewSite all route
            // here.
            m_havedata = false;
            butStoreSnapshot.Enabled = false;
            txtFieldNote.Enabled = false;
            txtFieldNote.Text = "";
            labFieldNote.Text = "";
            labDateTime.Text = "";

            MSG_SYS_CONFIG cfg = MainMenu.GetSysConfig();
            // An empty or zero duration is refilled from the monitor's configured swellmaxdur; any
            // other value the user typed is kept.
            if (edWCDuration.Text == "" || edWCDuration.Text.Trim() == "0")
            {
                edWCDuration.Text = cfg.swellmaxdur.ToString();
            }

            // Drops back to one-shot and, through m_cancel, discards any capture in flight.
            SetMode(false);

            // Have to do this after setting the text or 
            // the zoom levels are deleted!!!
            ResetZoom();
            ClearChart();

            //
            //  Draw everything as empty
            //
            VoltVals = null;
            CurrVals = null;
            VPtCt = null;
            CPtCt = null;

            m_WCState = 0;
            m_WCStatus = "";
            // With m_WCState at 0, the main form is told no waveform capture is active.
            MainForm.Get().SetWCStatus(m_WCState != 0, m_WCStatus);
        }
        public bool Connect()
        {
            ResetForm();
            return true;
        }
        public void Disconnect()
        {
            ResetForm();
        }
        public void StartStop(bool sampling)
        {
            //
            //  If Started, we clear the zoom so you can see the whole thing!
            //
            if (sampling)
            {
                ResetZoom();
            }
            // Re-applies the current mode so the button states follow the new sampling state.
            SetMode(m_Continuous);
            DrawForm();
        }
        public void NewSite()
        {
            ResetForm();
        }
        private void butHarmonics_Click(object sender, EventArgs e)
        {
            // Hands over the current arrays before switching forms, so the harmonics view shows
            // the same snapshot.
            MainForm.m_HarmonicsForm.VoltValsReal = VoltVals;
            MainForm.m_HarmonicsForm.CurrValsReal = CurrVals;
            MainMenu.SetSnapshotMode(MainMenu.SnapshotMode.Harmonics);
            MainForm.Get().ActivateForm(MainForm.m_HarmonicsForm);
        }

        private void butCapture_Click(object sender, PictureButton.PictureButtonEventArgs e)
        {
            // Only the width and height of r are used. The panel is drawn from the bitmap's
            // origin, so the image holds panel1 alone, saved in the format chosen on the button.
            Rectangle r = new Rectangle(this.panel1.Location.X,
                                this.panel1.Location.Y,
                                this.panel1.Width,
                                this.panel1.Height);
            Bitmap bmp = new Bitmap(r.Width, r.Height,
                System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            panel1.DrawToBitmap(bmp, new Rectangle(0, 0, panel1.Width, panel1.Height));
            butCapture.SaveBitmap(bmp, e.SavingType);

        }

        private void butStoreSnapshot_Click(object sender, EventArgs e)
        {
            // Nothing happens without the field-notes feature. VoltVals stays null after ResetForm
            // until a capture succeeds.
            if (!FieldNotesForm.FeatureAvail()) return;

            if (VoltVals == null)
            {
                MsgBox.Show("You need to capture a snapshot before it can be stored.");
                return;
            }
            Cursor cur = Cursor;
            Cursor = Cursors.WaitCursor;
            uint evid = 0;
            DateTime dt = new DateTime();
            string errtxt = "";
            bool b = StoreSnapshot(ref evid, ref dt, ref errtxt);
            Cursor = cur;
            if (!b)
            {
                MessageBox.Show(errtxt, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            // The note is recorded only while the GUI is connected; the upload has already
            // happened either way.
            if (MainForm.GUIConnected())
            {
                MainForm.m_FieldNotesForm.AddFieldNote(dt, (int)evid, txtFieldNote.Text);
            }
        }

        private void txtFieldNote_TextChanged(object sender, EventArgs e)
        {
            // KeyPress blocks typed double quotes, and this replaces any that arrive by other
            // means, such as paste, with single quotes.
            txtFieldNote.Text = txtFieldNote.Text.Replace('"', '\'');
        }

        private void txtFieldNote_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '"')
                e.Handled = true;
        }

        private void chkDisplayFN_CheckedChanged(object sender, EventArgs e)
        {
            DrawForm();
        }

        private void txtFieldNote_Leave(object sender, EventArgs e)
        {
            // The label copy is refreshed only when the box loses focus, not on every keystroke.
            labFieldNote.Text = "Field Note: " + txtFieldNote.Text;
        }
        public static string GetLastError()
        {
            return m_LastError;
        }

        public static int GetVShift()
        {
            return m_VShift;
        }

        public static int GetCShift()
        {
            return m_CShift;
        }

        public static void ComputeSymmCompPos(SymVector[] invecvals, bool rev, ref SymVector outvec)
        {
            // RAD_120 is 120 degrees in radians. The positive-sequence component is (Va + a·Vb +
            // a²·Vc)/3, where a is a 120-degree rotation; d and e are those rotations for phases B
            // and C, and rev swaps them. Each phasor is split into real and imaginary parts,
            // summed, then turned back into magnitude and angle. For the balanced set 1∠0,
            // 1∠-120°, 1∠120°, the rotated angles are 0, 0 and 360 degrees, so the sum is 3 and
            // mag is 1.
            float RAD_120 = 2.0943952f;
            float d = RAD_120;
            float e = RAD_120 * 2;
            if (rev)
            {
                d = RAD_120 * 2;
                e = RAD_120;
            }
            float reval = (float)(invecvals[0].mag * Math.Cos(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Cos(invecvals[1].angle + d) +
                                 invecvals[2].mag * Math.Cos(invecvals[2].angle + e));
            float imval = (float)(invecvals[0].mag * Math.Sin(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Sin(invecvals[1].angle + d) +
                                 invecvals[2].mag * Math.Sin(invecvals[2].angle + e));
            outvec.mag = (float)(Math.Sqrt((double)(reval * reval + imval * imval)) / 3);
            outvec.angle = (float)Math.Atan2((double)imval, (double)reval);
        }

        public static void ComputeSymmCompNeg(SymVector[] invecvals, bool rev, ref SymVector outvec)
        {
            // Negative sequence uses the opposite rotations, 240 degrees on B and 120 on C. The
            // same balanced set gives angles 0, 120 and 240 degrees, which cancel to mag 0; with
            // rev set, the positive and negative functions trade results.
            float RAD_120 = 2.0943952f;
            float d = RAD_120 * 2;
            float e = RAD_120;
            if (rev)
            {
                d = RAD_120;
                e = RAD_120 * 2;
            }
            float reval = (float)(invecvals[0].mag * Math.Cos(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Cos(invecvals[1].angle + d) +
                                 invecvals[2].mag * Math.Cos(invecvals[2].angle + e));
            float imval = (float)(invecvals[0].mag * Math.Sin(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Sin(invecvals[1].angle + d) +
                                 invecvals[2].mag * Math.Sin(invecvals[2].angle + e));
            outvec.mag = (float)(Math.Sqrt((double)(reval * reval + imval * imval)) / 3);
            outvec.angle = (float)Math.Atan2((double)imval, (double)reval);
        }

        public static void ComputeSymmCompZero(SymVector[] invecvals, ref SymVector outvec)
        {
            // Zero sequence is the plain average of the three phasors. The balanced set sums to 0,
            // while three in-phase phasors of magnitude 1 give mag 1.
            float reval = (float)(invecvals[0].mag * Math.Cos(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Cos(invecvals[1].angle) +
                                 invecvals[2].mag * Math.Cos(invecvals[2].angle));
            float imval = (float)(invecvals[0].mag * Math.Sin(invecvals[0].angle) +
                                 invecvals[1].mag * Math.Sin(invecvals[1].angle) +
                                 invecvals[2].mag * Math.Sin(invecvals[2].angle));
            outvec.mag = (float)(Math.Sqrt((double)(reval * reval + imval * imval)) / 3);
            outvec.angle = (float)Math.Atan2((double)imval, (double)reval);
        }
        public static void ComputeSymmComp(SymVector[] invecvals, bool rev, ref SymVector[] outvecvals)
        {
            // outvecvals must hold at least three entries: [0] positive, [1] negative, [2] zero
            // sequence. Angles come from Atan2 in radians, in the range -π to π.
            ComputeSymmCompPos(invecvals, rev, ref outvecvals[0]);
            ComputeSymmCompNeg(invecvals, rev, ref outvecvals[1]);
            ComputeSymmCompZero(invecvals, ref outvecvals[2]);
        }

        public static void ComputePhasor(float[] dat1, ref SymVector vec)
        {
            // Takes bin 1 of dat1's transform, so dat1 must hold at least two samples. The phase
            // is π/2 minus the bin angle. The magnitude is the bin length divided by n/2 (integer
            // division) and then by √2; for n = 128 the divisor is 64 × 1.414 ≈ 90.5.
            int n = dat1.Length;
            float[] inr = new float[n];
            float[] outr = new float[n];
            float[] outi = new float[n];
            Harmonics.FourierTransform((uint)n, dat1, inr, out outr, out outi, false);
            float angle = (float)Math.Atan2((double)outi[1], outr[1]);
            vec.angle = (float)(Math.PI / 2 - angle);
            int hhalf = n / 2;
            float s2 = (float)Math.Sqrt(2);
            vec.mag = (float)Math.Sqrt((double)(outr[1] * outr[1] + outi[1] * outi[1])) / hhalf / s2;
        }

        public static float DEG2RAD(float val)
        {
            // Degrees to radians: 90 gives π/2 ≈ 1.5708.
            return (float)((val / 180.0) * Math.PI);
        }

        public static float NormalizeAngle(float val)
        {
            // Maps a degree angle into 0..360 by adding 720 before the remainder: -30 gives 690 %
            // 360 = 330, and 400 gives 1120 % 360 = 40. Inputs below -720 stay negative, because
            // C# % keeps the dividend's sign.
            int d = 360;
            return (d * 2 + val) % d;
        }

        public void SetPicSaveType(PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }

        private void butCapture_SaveTypeChanged(object sender, PictureButton.PictureButtonEventArgs e)
        {
            // Copies the type chosen here to the main form; SetPicSaveType carries it the other
            // way.
            MainForm.SetPicSaveType(butCapture.SavingType);
        }

        private int DataCoordToCoord(C1Chart chart, int grpidx, double dx, double dy, ref int x, ref int y)
        {
            // A negative group index falls back to group 0, and the result is always 0.
            if (grpidx < 0)
                grpidx = 0;
            chart.ChartGroups[grpidx].DataCoordToCoord(dx, dy, ref x, ref y);
            return 0;
        }


        private void DrawRulers(System.Drawing.Graphics g)
        {
            // Draws two vertical rulers at the data x positions m_RulerLocs[0] and [1], spanning
            // the Y axis range. Between them it draws a double-headed arrow at the label's height.
            if (!m_DisplayRuler)
                return;
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;
            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], c1Chart1.ChartArea.AxisY.Min, ref x1, ref y1);
            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], c1Chart1.ChartArea.AxisY.Max, ref x2, ref y2);
            // Shifting left by half the pen width centres the line on the data x.
            g.DrawLine(m_RulerPen, x1 - m_RulerPen.Width / 2, y1, x2 - m_RulerPen.Width / 2, y2);

            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], c1Chart1.ChartArea.AxisY.Min, ref x1, ref y1);
            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], c1Chart1.ChartArea.AxisY.Max, ref x2, ref y2);
            g.DrawLine(m_RulerPen, x1 - m_RulerPen.Width / 2, y1, x2 - m_RulerPen.Width / 2, y2);

            double ry = m_AnnotDatY;
            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], ry, ref x1, ref y1);
            DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], ry, ref x2, ref y2);

            // m_AnnotSize is set by DrawLabels, which runs after this in Rulers_PaintPlotArea, so
            // this is the size measured on the previous paint. The arrow y is clamped so a box of
            // height h stays inside the plot: with plot top 20, height 200 and h 30, topy is 35
            // and bottomy is 205, so a y of 250 becomes 205.
            int h = m_AnnotSize.Height;
            int topy = c1Chart1.ChartArea.PlotArea.Location.Y + h / 2;
            int bottomy = topy + c1Chart1.ChartArea.PlotArea.Size.Height - h;
            int finaly = y1;
            if (finaly > bottomy)
                finaly = bottomy;
            else if (finaly < topy)
                finaly = topy;
            float cw = 2;
            float ch = 3;


            System.Drawing.Pen p = new System.Drawing.Pen(m_RulerColor);
            p.Width = m_RulerWidth;
            p.StartCap = System.Drawing.Drawing2D.LineCap.Custom;
            p.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(cw, ch, false);
            p.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
            p.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(cw, ch, false);

            int fs = x1;
            int fe = x2;
            // Ordering the ends lets the insets below apply to the left and right ends, whichever
            // ruler lies further right.
            if (x1 > x2)
            {
                fs = x2;
                fe = x1;
            }

            // The ends are pulled in by one and two pen widths so the arrowheads sit between the
            // rulers.
            g.DrawLine(p, fs + m_RulerWidth, finaly, fe - m_RulerWidth * 2, finaly);
        }

        private void DrawLabels(System.Drawing.Graphics g)
        {
            // Draws the ruler value in a yellow, red-edged box centred on the stored data position
            // m_AnnotDatX/Y. The box is clamped into the plot area the same way DrawRulers clamps
            // its arrow.
            if (!m_DisplayRuler)
                return;
            System.Drawing.Pen redPen = new System.Drawing.Pen(System.Drawing.Color.Red, 1);
            System.Drawing.SolidBrush lgrBrush = new System.Drawing.SolidBrush(System.Drawing.Color.LightGoldenrodYellow);
            System.Drawing.SolidBrush blackBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            double dx = m_AnnotDatX;
            double dy = m_AnnotDatY;
            int x1 = 0;
            int y1 = 0;
            DataCoordToCoord(c1Chart1, 0, dx, dy, ref x1, ref y1);
            Size asz = new Size();
            string txt = m_RulerVal;
            Size txtsz = new Size();
            Size datesz = new Size();

            GetRulerLabelSize(txt, "", ref asz, ref txtsz, ref datesz);

            // The measured size is kept in m_AnnotSize for DrawRulers on the next paint.
            int w = m_AnnotSize.Width = (int)asz.Width;
            int h = m_AnnotSize.Height = (int)asz.Height;
            x1 = x1 - w / 2;
            int topy = c1Chart1.ChartArea.PlotArea.Location.Y + h / 2;
            int bottomy = topy + c1Chart1.ChartArea.PlotArea.Size.Height - h;
            int finaly = y1;
            if (finaly < topy)
                finaly = topy;
            else if (finaly > bottomy)
                finaly = bottomy;

            // m_AnnotLocX and m_AnnotLocY keep the box's top-left corner in pixels.
            m_AnnotLocX = x1;
            m_AnnotLocY = finaly - h / 2;

            // The clamped pixel centre is converted back into data coordinates and stored. After a
            // clamp, the saved position itself moves inside the plot, and later paints start from
            // there.
            c1Chart1.ChartGroups[0].CoordToDataCoord(x1 + (int)w / 2, finaly, ref dx, ref dy);
            m_AnnotDatX = dx;
            m_AnnotDatY = dy;


            g.FillRectangle(lgrBrush, x1, finaly - h / 2, w, h);
            g.DrawRectangle(redPen, x1, finaly - h / 2, w, h);
            System.Drawing.Font f = new System.Drawing.Font(m_LabelFont, System.Drawing.FontStyle.Bold);
            int fx = x1;
            // When the date part measures wider than the value text, the value is indented by half
            // the difference plus 2 pixels: widths 80 and 50 give an indent of 17.
            if (datesz.Width > txtsz.Width)
                fx += (datesz.Width - txtsz.Width) / 2 + 2;
            g.DrawString(txt, f, blackBrush,
                    new System.Drawing.Point(fx,
                    finaly - h / 2 + 2));
        }


        private void Rulers_PaintPlotArea(System.Windows.Forms.PaintEventArgs e)
        {
            // Nothing is drawn until the chart holds at least one series.
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;
            // Set clipping region
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle(
                c1Chart1.ChartArea.PlotArea.Location.X,
                c1Chart1.ChartArea.PlotArea.Location.Y,
                c1Chart1.ChartArea.PlotArea.Size.Width,
                c1Chart1.ChartArea.PlotArea.Size.Height);
            // Clipping to the plot rectangle keeps rulers and label inside the plot, off the axes
            // and margins.
            e.Graphics.Clip = new Region(rect);

            DrawRulers(e.Graphics);
            DrawLabels(e.Graphics);

        }

        private void c1Chart1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rulers_PaintPlotArea(e);
        }

        public void PowerSourceChanged()
        {
            MainMenu.PowerSourceType type = MainMenu.GetPowerSource();
            // Redraw and recompute happen only when the source actually changed.
            if (type == m_PowerSource)
                return;
            m_PowerSource = type;
            DrawForm();
            ComputePowerStuff();
        }

        private void cmbDisplayInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            InfoTypeEnum infotype = InfoTypeEnum.NONE;
            // Any other text maps to NONE, and an unchanged choice does nothing.
            if (cmbDisplayInfo.Text == "Power")
                infotype = InfoTypeEnum.POWER;
            else if (cmbDisplayInfo.Text == "Symm Comp")
                infotype = InfoTypeEnum.SYMM_COMP;
            else if (cmbDisplayInfo.Text == "DC")
                infotype = InfoTypeEnum.DC;
            if (infotype == m_DisplayType)
                return;
            m_DisplayType = infotype;
            DrawForm();
            ComputePowerStuff();
        }

        public void AfterSetup()
        {
            DrawForm();
        }

        public void StartWC()
        {
            int dur = 0;
            bool validdur = false;
            try
            {
                // Convert.ToInt32 throws on empty, non-numeric or overflowing text, and the catch
                // turns that into the same message as an out-of-range number. Both 10 and 20000
                // are accepted.
                dur = Convert.ToInt32(edWCDuration.Text);
                if (dur >= 10 && dur <= 20000)
                {
                    validdur = true;
                }
               
            }
            catch
            {
  
            }
            if (!validdur)
            {
                System.Windows.Forms.MessageBox.Show("Not a valid Duration.\nPlease enter a value between 10 and 20000 cycles.",
                    "Invalid Waveform Capture Duration", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                edWCDuration.Focus();
                return;

            }
            // SaveRegistryVals runs before the monitor is contacted, so it runs even when starting
            // fails.
            m_WaveformDuration = dur;
            SaveRegistryVals();
            G3Client client = new G3Client();
            int retval = MainMenu.Connect(ref client);
            if (retval < 0)
            {
                m_LastError = MainForm.COMM_ERROR;
                return;
            }
            G3Commands cmds = new G3Commands();
            int sampling = 0;
            UInt32 evid = 0;
            DateTime date = new DateTime();
            // State 1 with the duration starts a capture. A returned sampling value of 0 or more
            // comes with the event id and date the field note is filed under. Errors land only in
            // m_LastError; no message is shown.
            G3Commands.ReturnCodes ret = cmds.SetSwellState(client, 1, dur, ref sampling, ref evid, ref date);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = G3Commands.GetErrString(ret);
                return;
            }
            if ((sampling >= 0) && MainForm.GUIConnected())
            {
                MainForm.m_FieldNotesForm.AddFieldNote(date, (int)evid, txtWCFieldNote.Text);
            }
            MainMenu.Disconnect(ref client);
        }

        public void StopWC()
        {
            G3Client client = new G3Client();
            int retval = MainMenu.Connect(ref client);
            if (retval < 0)
            {
                m_LastError = MainForm.COMM_ERROR;
                return;
            }
            G3Commands cmds = new G3Commands();
            int sampling = 0;
            UInt32 evid = 0;
            DateTime date = new DateTime();

            // State 0 with duration 0 stops the capture. m_Stopping is set and the stop button
            // disabled only after the monitor accepts the command.
            G3Commands.ReturnCodes ret = cmds.SetSwellState(client, 0, 0, ref sampling, ref evid, ref date);
            if (ret != G3Commands.ReturnCodes.OK)
            {
                MainMenu.Disconnect(ref client);
                m_LastError = G3Commands.GetErrString(ret);
                return;
            }
            m_Stopping = true;
            butStopWC.Enabled = false;
            MainMenu.Disconnect(ref client);
        }

        private void butStartWC_Click(object sender, EventArgs e)
        {
            StartWC();
        }

        private void butStopWC_Click(object sender, EventArgs e)
        {
            StopWC();
        }
        public int GetWCState()
        {
            return m_WCState;
        }

        private void txtRMSV_DoubleClick(object sender, EventArgs e)
        {
            // Each double-click cycles the voltage decimals 0, 1, 2 and back to 0.
            m_RMSVNumDecs++;
            if (m_RMSVNumDecs > 2)
                m_RMSVNumDecs = 0;
            UpdatePowerDisplay();
        }

        private void txtRMSI_DoubleClick(object sender, EventArgs e)
        {
            // Same 0, 1, 2 cycle for the current decimals.
            m_RMSINumDecs++;
            if (m_RMSINumDecs > 2)
                m_RMSINumDecs = 0;
            UpdatePowerDisplay();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
