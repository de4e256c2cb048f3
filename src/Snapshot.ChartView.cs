/*
 * Drives the chart on the snapshot form: ruler and label dragging, drag-to-zoom selection,
 * tooltips, form layout, waveform-capture controls, and binary import and export of snapshot
 * samples. Mouse moves go first to ruler/label handling; otherwise they either track the zoom
 * rectangle or switch the hover cursor. On mouse up, a zoom drag becomes index ranges into the
 * VPtCt and CPtCt sample-time arrays. ZoomSet records those ranges in ZoomList, and FillChart
 * redraws. ZoomList is a history of index ranges with ZoomIdx as the current position: entry 0 is
 * the full range, and the back and forward buttons step through the list. Import and export share
 * one record layout, sized for 10 voltage and 5 current values per sample.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using NorvoRoFunctions;
namespace AlveLix
{
	public partial class Snapshot: System.Windows.Forms.Form
	{
        /// <summary>
        /// Clamps the pointer X to [minx, maxx] around the plot area and converts it to a data X
        /// (ms). It stores that value in the ruler being moved, then rebuilds m_RulerVal from the
        /// gap between the two rulers. For example, rulers at 12.34 and 20.0 give "7.7 ms".
        /// </summary>
        private void HandleRulerMove(MouseEventArgs e)
        {
            // Both must be assigned before being passed by ref to CoordToDataCoord.
            double xval, yval;
            xval = yval = 0;

            int x = e.X;
            int pad = 2; // number of pixels in from plotarea edge; cannot move past this
            int minx = c1Chart1.ChartArea.PlotArea.Location.X + pad;
            int maxx = minx + c1Chart1.ChartArea.PlotArea.Size.Width - pad;
            if (x < minx)
                x = minx;
            else if (x > maxx)
                x = maxx;

            // Only the X result is used; the converted Y is ignored.
            c1Chart1.ChartGroups[0].CoordToDataCoord(x, e.Y, ref xval, ref yval);

            // Only slots 0 and 1 are read back below, so the text always measures the distance
            // between the first two rulers.
            m_RulerLocs[m_RulerMoveID] = xval;

            // Keeps everything from the first "\r\n" onward, including the break, so only the
            // first line of the ruler text is replaced. With no break there is nothing to keep.
            string suffix = m_RulerVal;
            int idx = suffix.IndexOf("\r\n");
            if (idx >= 0)
                suffix = suffix.Substring(idx);
            else
                suffix = "";
            m_RulerVal = Math.Abs(m_RulerLocs[0] - m_RulerLocs[1]).ToString("0.0") + " ms" + suffix;

            // Forces a repaint so the ruler is drawn at its new position.
            c1Chart1.Invalidate();
        }

        /// <summary>
        /// Returns true when the move is consumed, so the chart handler skips its zoom and cursor
        /// logic. A label drag takes priority over a ruler. In ruler mode the ruler follows the
        /// pointer even without an active drag flag.
        /// </summary>
        private bool Ruler_MouseMove(MouseEventArgs e)
        {
            if (m_AnnotMoveActive)
            {
                HandleLabelMove(e);
                return true;
            }
            if (m_RulerMoveActive || m_RulerMode)
            {
                HandleRulerMove(e);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Switches to GrabCursor when the pointer is over a label or ruler (OnLabel/OnRuler return
        /// an index of 0 or more) and saves the previous cursor. It restores that cursor once the
        /// pointer leaves. Returns true only when the cursor actually changed, so the caller
        /// assigns it only then; m_HandCursor stops the saved cursor being overwritten while the
        /// pointer stays over a target.
        /// </summary>
        public bool AnnotCursor(MouseEventArgs e, ref Cursor c)
        {
            if ((OnLabel(e.X, e.Y) >= 0) ||
                (OnRuler(e.X, e.Y) >= 0))
            {
                if (!m_HandCursor)
                {
                    m_OrigCursor = c;
                    c = GrabCursor;
                    m_HandCursor = true;
                    return true;
                }
            }
            else if (m_HandCursor)
            {
                c = m_OrigCursor;
                m_HandCursor = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Ruler and label handling comes first. During a zoom drag only the end X is tracked;
        /// otherwise only the hover cursor is updated.
        /// </summary>
        private void c1Chart1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Ruler_MouseMove(e))
                return;

            int startx, endx, starty, endy;
            if (m_ZoomActive)
            {
                startx = endx = starty = endy = 0;

                // Finds the pixel X of the first and last points of the first series. This keeps
                // the selection end from going outside the plotted data.
                c1Chart1.ChartGroups[0].DataIndexToCoord(0, 0, ref startx, ref starty);
                c1Chart1.ChartGroups[0].DataIndexToCoord(0, c1Chart1.ChartGroups[0].ChartData.SeriesList[0].Length - 1, ref endx, ref endy);
                
                if (e.X < startx)
                    m_ZoomEndX = startx;
                else if (e.X > endx)
                    m_ZoomEndX = endx;
                else
                    m_ZoomEndX = e.X;
                
                // Repaint so PaintPlotArea redraws the selection rectangle at the new end X.
                c1Chart1.Invalidate();
            }
            else
            {
                System.Windows.Forms.Cursor c = this.Cursor;
                if (AnnotCursor(e, ref c))
                    this.Cursor = c;
            }
        }

        /// <summary>
        /// Ends a label drag or a ruler drag, in that priority, and returns true if one ended.
        /// m_RulerMode is left as it is, so in ruler mode the ruler keeps following the pointer.
        /// </summary>
        public bool Ruler_MouseUp(MouseEventArgs e)
        {
            if (m_AnnotMoveActive)
            {
                m_AnnotMoveActive = false;
                return true;
            }
            if (m_RulerMoveActive)
            {
                m_RulerMoveActive = false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Completes a zoom drag. The release X, clamped to the plot area, is turned into a time,
        /// and the selected span becomes sample-index ranges for voltage and current. The new range
        /// is pushed one step past the current zoom level.
        /// </summary>
        private void c1Chart1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Ruler_MouseUp(e))
                return;
            if (!m_ZoomActive)
                return;

            // Cleared before any early return, so the selection rectangle stops being drawn
            // whatever happens next.
            m_ZoomActive = false;
            if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
                return;

            if (VPtCt == null)
                return;

            double endx, endy;
            endx = endy = 0;

            int startx = c1Chart1.ChartArea.PlotArea.Location.X;
            int endx2 = startx + c1Chart1.ChartArea.PlotArea.Size.Width;

            int x = e.X;
            if (x < startx)
                x = startx;
            if (x > endx2)
                x = endx2;

            // Only the X value matters here, so a Y pixel of 0 is passed.
            c1Chart1.ChartGroups[0].CoordToDataCoord(x , 0, ref endx, ref endy);

            ZoomEnd = (float)endx;
            // A span under 0.5 data units is treated as a click, not a zoom. The repaint just
            // removes the rectangle and the zoom state is unchanged.
            if (Math.Abs(ZoomStart - ZoomEnd) < 0.5)
            {
                c1Chart1.Invalidate();
                return;
            }
            // A right-to-left drag is swapped so that ZoomStart is the earlier time.
            if (ZoomStart >= ZoomEnd)
            {
                float temp = ZoomStart;
                ZoomStart = ZoomEnd;
                ZoomEnd = temp;
            }

            // Clamping ZoomStart and ZoomEnd here changes the stored fields, not a local copy.
            if (ZoomStart < VPtCt[0])
                ZoomStart = VPtCt[0];
            if (ZoomEnd > VPtCt[VPtCt.Length - 1])
                ZoomEnd = VPtCt[VPtCt.Length - 1];
            int vs, ve;
            vs = 0;
            ve = int.MaxValue;
            // vs becomes the last index whose time is at or before ZoomStart, and ve the first
            // index at or after ZoomEnd, so the range widens outward to cover the selection. For
            // VPtCt = 0, 0.5, 1.0, 1.5 and a selection of 0.7 to 1.2, this gives vs=1 and ve=3.
            for (int i = 0; i < VPtCt.Length; i++)
            {
                if (VPtCt[i] <= ZoomStart)
                    vs = i;
                if (VPtCt[i] >= ZoomEnd)
                {
                    ve = i;
                    break;
                }
            }
            // If no sample reaches ZoomEnd, the range runs to the last index.
            if (ve == int.MaxValue)
                ve = VPtCt.Length - 1;

            // The same bracketing is repeated on the current-sample times. Their spacing can
            // differ from the voltage times, so the current range is found separately.
            if (ZoomStart < CPtCt[0])
                ZoomStart = CPtCt[0];
            if (ZoomEnd > CPtCt[CPtCt.Length - 1])
                ZoomEnd = CPtCt[CPtCt.Length - 1];
            int cs, ce;
            cs = 0;
            ce = int.MaxValue;
            for (int i = 0; i < CPtCt.Length; i++)
            {
                if (CPtCt[i] <= ZoomStart)
                    cs = i;
                if (CPtCt[i] >= ZoomEnd)
                {
                    ce = i;
                    break;
                }
            }
            if (ce == int.MaxValue)
                ce = CPtCt.Length - 1;

            // Increments the index first so ZoomSet stores this range after the current level. Any
            // later entries are discarded there.
            ZoomIdx++;
            ZoomSet(ZoomIdx, vs, ve, cs, ce);
            FillChart();
        }
        /// <summary>
        /// Draws the zoom selection only while a drag is active. It is a 2-pixel outline that spans
        /// the full plot height, between the press X and the current end X, whichever is smaller on
        /// the left.
        /// </summary>
        private void c1Chart1_PaintPlotArea(object sender, PaintEventArgs e)
        {
            if (!m_ZoomActive)
                return;

            Pen pen = new Pen(Color.DarkGray);
            pen.Width = 2;
            int left;
            if (m_ZoomStartX < m_ZoomEndX)
                left = m_ZoomStartX;
            else
                left = m_ZoomEndX;

            Rectangle rect = new Rectangle(left, c1Chart1.ChartArea.PlotArea.Location.Y, Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
            e.Graphics.DrawRectangle(pen, rect);
        }
        /// <summary>
        /// A negative PointIndex means no data point is under the pointer, so the default tooltip
        /// is left unchanged. Otherwise the tooltip shows the series label and the point's Y value
        /// to one decimal.
        /// </summary>
        private void c1Chart1_ShowTooltip(object sender, C1.Win.C1Chart.ShowTooltipEventArgs e)
        {
            if (e.PointIndex >= 0)
            {
                C1.Win.C1Chart.ChartDataSeries chartData = c1Chart1.ChartGroups.ChartGroupsCollection[e.GroupIndex].ChartData.SeriesList[e.SeriesIndex];
                string msg = chartData.Label + "\r\n" + Convert.ToSingle(chartData.Y[e.PointIndex]).ToString("0.0");
                e.TooltipText = msg;
            }
        }

        /// <summary>
        /// Sets the waveform-capture controls for one of three states: not sampling (everything
        /// disabled, blank status), stopped (ready to start), or running. The resulting status is
        /// then reported to the main form.
        /// </summary>
        private void UpdateWaveformCapture()
        {
            if (!MainMenu.Sampling())
            {
                m_WCStatus = "";
                butStartWC.Enabled = false;
                butStopWC.Enabled = false;
                txtWCFieldNote.Enabled = false;
                edWCDuration.Enabled = false;
            }
            else if (m_WCState == 0)
            {
                m_WCStatus = "Stopped";
                butStartWC.Enabled = true;
                butStopWC.Enabled = false;
                txtWCFieldNote.Enabled = true;
                edWCDuration.Enabled = true;
                // Leaving the running state clears m_Stopping, so the next capture can enable its
                // stop button again.
                m_Stopping = false;
            }
            else
            {
                // m_WCTime is shown as minutes and zero-padded seconds; for example, 125 becomes
                // "2:05".
                int m = m_WCTime / 60;
                int s = m_WCTime % 60;
                m_WCStatus = m.ToString() + ":" + s.ToString("00");
                butStartWC.Enabled = false;
                // Once a stop is in progress, the stop button is not re-enabled here.
                if (!m_Stopping)
                    butStopWC.Enabled = true;
                edWCDuration.Enabled = false;
                txtWCFieldNote.Enabled = false;
            }
            MainForm.Get().SetWCStatus(m_WCState != 0, m_WCStatus);
        }
        /// <summary>
        /// Lays out the whole form: the chart panel on the left, the zoom column on the right, and
        /// a row of groups underneath. Calls from other threads are re-run on the UI thread through
        /// Invoke.
        /// </summary>
        private void DrawForm()
        {
            // if accessing chart from another thread
            if (c1Chart1.InvokeRequired)
            {
                DrawFormCallback d = new DrawFormCallback(DrawForm);
                try
                {
                    // If the form is already disposed, the redraw is silently dropped.
                    Invoke(d, new object[] {});
                }
                catch (System.ObjectDisposedException)
                {   // main form probably closed during operation
                }
                return;
            }
            SuspendLayout();

            Rectangle dispRect = this.DisplayRectangle;
            Rectangle clientRect = this.ClientRectangle;
            int h, w, mw, desiredH, desiredW, totGrpWidth;
            // The panel takes the client area minus the right-hand column and the bottom row, but
            // never less than the minimums below. For example, a 1000-pixel-wide client with a
            // 200-pixel groupBox1 gives w=764, unless the bottom groups need more.
            h = clientRect.Height - grpSnapshot.Height - 24;
            w = clientRect.Width - groupBox1.Width - 36;
                
            // do not allow h to be less than desiredH or w less than desiredW
            totGrpWidth = grpSnapshot.Width + grpInfoMode.Width + 12;
            // The waveform group is included in the bottom-row width only under the same version
            // and system-type condition that later makes it visible.
            int ver = MainMenu.GetSysConfig().ver;
            if (ver >= 43 && MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500) // not PQMII
                totGrpWidth += grpWaveform.Width + 12;
            // The minimum height is the height of the right-hand column: the zoom group plus three
            // button rows with 8-pixel gaps.
            desiredH = groupBox1.Height + 8 + butResetZoom.Height + 8 + butHarmonics.Height + 8 + butCapture.Height;
            if (h < desiredH)
                h = desiredH;
            desiredW = totGrpWidth;
            if (w < desiredW)
                w = desiredW;

            // first set up group that houses the chart and labels
            panel1.Location = new Point(dispRect.X + 12, dispRect.Top + 8);
            panel1.Size = new Size(w, h);

            // make a title
            label1.Location = new Point((panel1.Width - label1.Width) / 2, 8);

            // if displaying field note, pad the top of chart accordingly
            if (chkDisplayFN.Checked)
            {
                labFieldNote.Visible = true;
                c1Chart1.Location = new Point(0,  label1.Location.Y + label1.Height + 8 + labFieldNote.Height);
            }
            else
            {
                labFieldNote.Visible = false;
                c1Chart1.Location = new Point(0, label1.Location.Y + label1.Height + 8);
            }

            // now determine amount of room to display the chart
            int availHeight = panel1.Height - c1Chart1.Location.Y - 2;
            // Only one info group sits below the chart, so only its height is subtracted, plus 16
            // pixels of spacing.
            if (m_DisplayType != InfoTypeEnum.NONE)
            {
                if (m_DisplayType == InfoTypeEnum.POWER)
                    availHeight -= grpInfo.Height;
                else if (m_DisplayType == InfoTypeEnum.SYMM_COMP)
                    availHeight -= grpSymComp.Height;
                else if (m_DisplayType == InfoTypeEnum.DC)
                    availHeight -= grpDC.Height;
                availHeight -= 16; // allow separator both above and below
            }
            c1Chart1.Size = new Size(panel1.Width - 2, availHeight);
            c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
            c1Chart1.ChartArea.Location = new Point(0, 0);
            // The chart area leaves room at the bottom for the legend plus 8 pixels. The legend is
            // then centred in that space.
            c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);
            c1Chart1.Legend.Location = new Point((c1Chart1.ChartArea.Size.Width - c1Chart1.Legend.Size.Width) / 2 , c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

            grpInfo.Visible = (m_DisplayType == InfoTypeEnum.POWER);
            grpSymComp.Visible = (m_DisplayType == InfoTypeEnum.SYMM_COMP);
            grpDC.Visible = (m_DisplayType == InfoTypeEnum.DC);
            // All three info groups are placed at the same spot under the chart; the Visible flags
            // above ensure only the one that matches m_DisplayType shows.
            grpInfo.Location = new Point((panel1.Width - grpInfo.Width) / 2, c1Chart1.Location.Y + c1Chart1.Height + 8);
            grpSymComp.Location = new Point((panel1.Width - grpSymComp.Width) / 2, c1Chart1.Location.Y + c1Chart1.Height + 8);
            grpDC.Location = new Point((panel1.Width - grpDC.Width) / 2 , c1Chart1.Location.Y + c1Chart1.Height + 8);

            // show zoom button group
            groupBox1.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);

            // allow some room around each zoom button
            int left = (groupBox1.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width)) / 2;
            butZoomBack.Location = new Point(groupBox1.Location.X + left, groupBox1.Location.Y + groupBox1.Size.Height + 12);
            butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
            butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);
            butHarmonics.Location = new Point(groupBox1.Location.X + (groupBox1.Size.Width - butHarmonics.Width) / 2, butResetZoom.Location.Y + butResetZoom.Height + 12);
            butCapture.Location = new Point(groupBox1.Location.X + (groupBox1.Width - butCapture.Width) / 2, butHarmonics.Location.Y + butHarmonics.Height + 12);

            // show more buttons
            grpSnapshot.Location = new Point(panel1.Location.X + (panel1.Width - totGrpWidth) / 2, panel1.Location.Y + panel1.Height + 8);
            grpInfoMode.Location = new Point(grpSnapshot.Location.X + grpSnapshot.Width + 12, grpSnapshot.Location.Y);

            bool WCAvail = ver >= 43 && MainMenu.GetSysType() != MainMenu.SYSTYPE_EPA1500;
            grpWaveform.Visible = WCAvail;
            if (WCAvail)
                grpWaveform.Location = new Point(grpInfoMode.Location.X + grpInfoMode.Width + 12, grpSnapshot.Location.Y);

            // A delta source gets line-to-line labels. Otherwise the per-line labels are set only
            // when an info display is active; with NONE they are left unchanged.
            if (m_PowerSource == MainMenu.PowerSourceType.DELTA)
            {
                labL1Power.Text = "L1-L2";
                labL2Power.Text = "L2-L3";
                labL3Power.Text = "L3-L1";
            }
            else if (m_DisplayType != InfoTypeEnum.NONE)
            {
                labL1Power.Text = "L1";
                labL2Power.Text = "L2";
                labL3Power.Text = "L3";
            }

            // symm component fields
            labPhaseSeq.Enabled = (m_DisplayType == InfoTypeEnum.SYMM_COMP);
            cmbPhaseSeq.Enabled = (m_DisplayType == InfoTypeEnum.SYMM_COMP);
            cmbSymmChans.Enabled = (m_DisplayType == InfoTypeEnum.SYMM_COMP);
            labSymmChans.Enabled = (m_DisplayType == InfoTypeEnum.SYMM_COMP);

            // The snapshot button works only while sampling and not in continuous mode.
            butSnapshot.Enabled = !m_Continuous && MainMenu.Sampling();

            MSG_SYS_CONFIG m = MainMenu.GetSysConfig();
            // For neucurrtype values 5 and 6 the checkbox is relabelled "DC Current".
            if (m.neucurrtype == 5 || m.neucurrtype == 6)
                chkNCurrent.Text = "DC Current";
            else
                chkNCurrent.Text = "N Current";

            // Channel 11 and ground current are exclusive. Whichever checkbox is disabled is also
            // unchecked, so it cannot stay selected.
            if (m.gndcurrtype == 4)
            {
                chkChan11.Enabled = true;
                chkGCurrent.Enabled = false;
                chkGCurrent.Checked = false;
            }
            else
            {
                chkChan11.Enabled = false;
                chkChan11.Checked = false;
                chkGCurrent.Enabled = true;
            }
            // set up Waveform Capture 
            UpdateWaveformCapture();

            // Pairs with SuspendLayout above. Every path that reaches the layout code ends here.
            ResumeLayout();
        }

        /// <summary>
        /// Returns 0 and fills all four arrays on success, or -1 with the outputs possibly left
        /// null. The file is opened through the static m_stream and m_br fields, and every return
        /// path closes both.
        /// </summary>
        private static int ImportBinarySnapshot(string fname, out float[][] voltvals, out float[][] currvals, out float[] vptct, out float[] cptct)
        {
            voltvals = null;
            currvals = null;
            vptct = null;
            cptct = null;
            try
            {
                m_stream = SiteAnalyzer.Utils.MyFileOpen(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                if (m_stream == null)
                    return -1;
                m_br =  new BinaryReader(m_stream);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                if (m_br != null)
                    m_br.Close();
                if (m_stream != null)
                    m_stream.Close();
                return -1;
            }
            SitePrep.FileHeader fhdr = new SitePrep.FileHeader();
            if (fhdr.ReadBinaryHeader(m_br) < 0)
            {
                m_br.Close();
                m_stream.Close();
                return -1;
            }
            
            // Files carrying the 0x1234 marker store a file version next. Version 3 or higher also
            // stores a samples-per-cycle count, where 0 keeps the defaults for both channels.
            Int16 version = m_br.ReadInt16();

            m_VoltsSamplesPerCycle = DEFAULT_VSPC;
            m_CurrSamplesPerCycle = DEFAULT_CSPC;
            m_SnapshotSPC = 0;
            if (version == 0x1234)
            {
                m_SnapshotFileVer = m_br.ReadInt16();
                if (m_SnapshotFileVer >= 3)
                {
                    m_SnapshotSPC = (int)m_br.ReadInt16();
                    if (m_SnapshotSPC != 0)
                    {
                        m_VoltsSamplesPerCycle = m_CurrSamplesPerCycle = m_SnapshotSPC;
                    }
                }
            }
            else
            {
                m_SnapshotFileVer = 0;
                // Without the marker the file is treated as version 0, and the stream steps back 2
                // bytes so that Int16 is read again as sample data.
                m_stream.Seek(-2, SeekOrigin.Current);
            }

            // Version 0 records hold 15 Int16 values (30 bytes); later versions hold 15 floats (60
            // bytes). Integer division drops any trailing partial record. For example, 60,000
            // remaining bytes in a version 1 file give 1000 records.
            int rem = 0;
            if (m_SnapshotFileVer == 0)
                rem = (int)(m_stream.Length - m_stream.Position) / (10*2 + 5*2);
            else
                rem = (int)(m_stream.Length - m_stream.Position) / (10 * 4 + 5 * 4);

            int cycs = MainForm.GetSnapshotCycles();
            // The record count must equal voltage samples per cycle times the configured snapshot
            // cycles, or the file is rejected.
            if (rem != (m_VoltsSamplesPerCycle * cycs))
            {
                m_br.Close();
                m_stream.Close();
                return -1;
            }

            float freq = MainForm.GetACFreq();
            // Frequencies below 20 are replaced by 60 for computing sample times.
            if (freq < 20)
                freq = 60;
            
            int i;
            voltvals = new float[10][];
            for (i = 0; i < 10; i++)
                voltvals[i] = new float[rem];
            
            currvals = new float[(int)ChanNum.CC_MAX][];
            for (i = 0; i < (int)ChanNum.CC_MAX; i++)
                currvals[i] = new float[rem];

            vptct = new float[rem];
            // Sized to the number of current samples: rem × currSPC / voltSPC, which equals
            // currSPC × cycles.
            cptct = new float[rem * m_CurrSamplesPerCycle / m_VoltsSamplesPerCycle];
            for (i = 0; i < rem; i++)
            {
                // Sample time in ms. For example, with 128 samples per cycle at 60 Hz, sample 64
                // is at 64 / 7680 × 1000 ≈ 8.33 ms.
                vptct[i] = (float)i / ((float)m_VoltsSamplesPerCycle * freq) * 1000f;

                for (int j = 0; j < 10; j++)
                {
                    if (m_SnapshotFileVer == 0)
                        voltvals[j][i] = (float)m_br.ReadInt16() / 10.0f;
                    else
                        voltvals[j][i] = m_br.ReadSingle();
                }
                // Only the first currSPC × cycles records have their current fields read. In later
                // records those bytes are skipped, and the current arrays keep their default zeros
                // there.
                if (i < (m_CurrSamplesPerCycle * cycs))
                {
                    // append Sample Time to list
                    cptct[i] = (float)i / ((float)m_CurrSamplesPerCycle * freq) * 1000f;

                    // extract 5 current values
                    currvals[(int)ChanNum.CC_SUM][i] = 0;
                    int num_adds = 4;
                    if (MeterForm.m_DCAmpsEnabled)
                        num_adds = 3;
                    for (int j = 0; j < (int)ChanNum.CC_SUM; j++)
                    {
                        float cv = 0;
                        if (m_SnapshotFileVer == 0)
                            cv = (float)m_br.ReadInt16() / 10.0f;
                        else
                            cv = (float)m_br.ReadSingle();
                        currvals[j][i] = cv;
                        if (j < num_adds)
                            currvals[(int)ChanNum.CC_SUM][i] += cv;
                    }
                }
                else
                {
                    // Skips the 5 current values: 10 bytes as Int16 in version 0, 20 bytes as
                    // floats otherwise.
                    if (m_SnapshotFileVer == 0)
                        m_stream.Seek(10, SeekOrigin.Current);
                    else
                        m_stream.Seek(10 * 2, SeekOrigin.Current);
                }
            }
            m_br.Close();
            m_stream.Close();
            return 0;
        }

        /// <summary>
        /// Writes a header, the 0x1234 marker and a file version, then one record per voltage
        /// sample. Every value is written as a float. Returns 0 on success or -1; once the file is
        /// open, the writer and stream are closed on every path.
        /// </summary>
        private static int ExportBinarySnapshot(string fname)
        {
            Stream stream = null;
            System.IO.BinaryWriter bw = null;
            int retcode = 0;
            try
            {
                stream = SiteAnalyzer.Utils.MyFileOpen(fname, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Write);
                if (stream == null)
                    return -1;
                bw = new BinaryWriter(stream);
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
                if (bw != null)
                    bw.Close();
                if (stream != null)
                    stream.Close();
                return -1;
            }

            try
            {
                // write file header
                SitePrep.FileHeader fhdr = new SitePrep.FileHeader();
                fhdr.m_EPAID = MainForm.m_EPAID;
                fhdr.m_SiteID = MainForm.m_SiteID;
                fhdr.m_EPAVersion = MainForm.m_EPAVersion;
                fhdr.m_Model = MainForm.m_Model;
                if (fhdr.WriteBinaryHeader(bw) < 0)
                {
                    bw.Close();
                    stream.Close();
                    return -1;
                }

                // write version of waveform file (v5.00.1 and above)
                bw.Write((Int16)0x1234);

                int ver = MainMenu.GetSysConfig().ver;
                // if prior to v5.01 write file version 1
                if (ver < 49)
                    bw.Write((Int16)1);
                else
                {
                    bw.Write(m_SnapshotFileVer);
                    if (m_SnapshotFileVer >= 3)
                        bw.Write((Int16)m_SnapshotSPC);
                }
                
                int vcnt = VoltVals[0].Length;
                int ccnt = CurrVals[0].Length;
                int currspc = GetCurrSamplesPerCycle();
                int currcyc = MainForm.GetSnapshotCycles();

                for (int i=0; i < vcnt; i++)
                {
                    for (int j = 0; j < 10; j++)
                        bw.Write(VoltVals[j][(i + m_VShift) % VoltVals[j].Length]);
                    for (int j = 0; j < (int)ChanNum.CC_SUM; j++)
                    {
                        // Current data uses m_CShift and wraps at currSPC × cycles. Records past
                        // the current count are padded with zeros, so every record keeps the same
                        // size.
                        if (i < ccnt)
                            bw.Write(CurrVals[j][(i + m_CShift) % (currspc * currcyc) ]);
                        else
                            bw.Write((float) 0);
                    }
                }
                // One trailing float follows the records. It is shorter than a record, so the
                // importer's integer division leaves the record count unchanged.
                bw.Write((float)0);
            }
            catch (IOException e)
            {
                System.Console.WriteLine(e);
                retcode = -1;
            }

            // Reached after an IOException as well, so the file is closed before -1 is returned.
            bw.Close();
            stream.Close();
            return retcode;
        }

        /// <summary>
        /// Runs on the UI thread. Forward is enabled when a later history entry exists, reset when
        /// there is any entry beyond the base, and back when not at the base.
        /// </summary>
        private void RefreshZoomButtons()
        {
            if (butZoomForward.InvokeRequired)
            {
                RefreshZoomButtonsCallback d = new RefreshZoomButtonsCallback(RefreshZoomButtons);
                Invoke(d, new object[]{});
                return;
            }

            butZoomForward.Enabled = (ZoomIdx < (ZoomList.Count - 1));
            butResetZoom.Enabled = (ZoomList.Count > 1);
            butZoomBack.Enabled = (ZoomIdx > 0);            
        }
        /// <summary>
        /// On first use, entry 0 is seeded with the full range, using the array lengths as the
        /// ends. An index past the end appends a new entry; otherwise that entry is overwritten and
        /// all later ones are removed. For example, zooming from level 1 in a four-entry list
        /// overwrites entry 2 and drops entry 3. The active range fields then take the new values.
        /// </summary>
        private void ZoomSet(int idx, int vstart, int vend, int cstart, int cend)
        {
            ZoomIdx = idx;
            if (ZoomList.Count == 0)
            {
                // first time tracking zoom list; start with reset state
                ZoomLoc zl = new ZoomLoc();
                zl.vstart = 0;
                zl.vend   = VPtCt.Length;
                zl.cstart = 0;
                zl.cend   = CPtCt.Length;
                ZoomList.Add(zl);
            }
            if (ZoomIdx >= ZoomList.Count)
            {
                ZoomLoc zl = new ZoomLoc();
                zl.vstart = vstart;
                zl.vend = vend;
                zl.cstart = cstart;
                zl.cend = cend;
                ZoomList.Add(zl);
            }
            else
            {
                ZoomList[ZoomIdx].vstart = vstart;
                ZoomList[ZoomIdx].vend = vend;
                ZoomList[ZoomIdx].cstart = cstart;
                ZoomList[ZoomIdx].cend = cend;

                // new zoom level invalidates any steps back remaining (only maintain a single forward path)
                int rem = ZoomList.Count - ZoomIdx - 1;
                if (rem > 0)
                    ZoomList.RemoveRange(ZoomIdx + 1, rem);
            }

            ZoomVStartIdx = vstart;
            ZoomVEndIdx = vend;
            ZoomCStartIdx = cstart;
            ZoomCEndIdx = cend;

            RefreshZoomButtons();
        }
        public void ResetZoom()
        {
            // ZoomEnd = float.MaxValue stands for an unbounded end. ZoomSet(0, ...) overwrites the
            // base entry and removes every later entry, so the zoom history is cleared.
            ZoomStart = 0;
            ZoomEnd = float.MaxValue;
            if (VPtCt != null)
            {
                ZoomSet(0, 0, VPtCt.Length, 0, CPtCt.Length);
            }
            else
                RefreshZoomButtons();
        }
        /// <summary>
        /// Steps back one level and restores its stored ranges. The list itself is unchanged, so
        /// forward can return to the same level.
        /// </summary>
        private void butZoomBack_Click(object sender, System.EventArgs e)
        {
            if (ZoomIdx == 0)
                return;
            ZoomIdx--;
            ZoomVStartIdx = ZoomList[ZoomIdx].vstart;
            ZoomVEndIdx = ZoomList[ZoomIdx].vend;
            ZoomCStartIdx = ZoomList[ZoomIdx].cstart;
            ZoomCEndIdx = ZoomList[ZoomIdx].cend;
            RefreshZoomButtons();
            FillChart();
        }

        private void butZoomForward_Click(object sender, System.EventArgs e)
        {
            // Moves forward only if a later entry exists. The entry's ranges are restored as they
            // were stored.
            if ((ZoomIdx+1) >= ZoomList.Count)
                return;
            ZoomIdx++;
            ZoomVStartIdx = ZoomList[ZoomIdx].vstart;
            ZoomVEndIdx = ZoomList[ZoomIdx].vend;
            ZoomCStartIdx = ZoomList[ZoomIdx].cstart;
            ZoomCEndIdx = ZoomList[ZoomIdx].cend;
            RefreshZoomButtons();
            FillChart();
        }
        private void butResetZoom_Click(object sender, System.EventArgs e)
        {
            ResetZoom();
            FillChart();
        }

        /// <summary>
        /// Removes every series from the first two chart groups and clears the power,
        /// symmetrical-component and DC displays.
        /// </summary>
        private void ClearChart()
        {
            c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.RemoveAll();
            c1Chart1.ChartGroups.ChartGroupsCollection[1].ChartData.SeriesList.RemoveAll();
            UpdatePowerDisplay();
            ClearSymmComp();
            ClearDC();
        }
    }         	
}
