/*
 * Shows the results of a gain test in a fixed dialog with three C1List grids: ten voltage
 * channels, five current channels and a temperature/humidity pair. It can also append the same
 * results to a text log. Callers pass limits through the SetXxxTestLimits methods, which store
 * them and fill the info labels. They pass readings through the SetXxxTestResults methods, which
 * store the values and add one grid row per channel. The OwnerDrawCell handlers read the stored
 * limits and readings whenever a value cell is drawn, painting it red when out of limit and light
 * green otherwise, so both must be set before the grids render. Each Paint of the form reruns the
 * layout from the controls' current sizes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using C1.Win.C1List;

namespace AlveLix
{
	public class GainTestDialog:System.Windows.Forms.Form
	{
		/// <summary>
		/// Current readings indexed by data channel; only indices 0 to 4 are read, and display row
		/// i shows index i except that 0 and 2 are swapped. SetCurrentTestResults stores the
		/// caller's array reference, not a copy.
		/// </summary>
		float[] m_RMSCurrVals;
		float[] m_PtDiffCurrVals;

        /// <summary>
        /// The single fixture RMS current reading that every current channel is compared against.
        /// </summary>
        float m_RMSCurrFixture;
        /// <summary>
        /// Percent of m_RMSCurrFixture allowed as the RMS difference; it is read again each time a
        /// cell is drawn.
        /// </summary>
        float m_RMSCurrLimit;
        float m_PtDiffCurrLimit;

		/// <summary>
		/// Monitor voltage readings; they pair by index 0 to 9 with m_RMSVoltFixture in VChanLabels
		/// order, and both arrays need at least ten entries.
		/// </summary>
		float[] m_RMSVoltVals;
        float[] m_RMSVoltFixture;
        float m_RMSVoltLimit;

        /// <summary>
        /// The fixture values fill the LAB row and the monitor values below fill the EPA row.
        /// </summary>
        float m_FixtureTemp;
        float m_FixtureHum;

        float m_MonitorTemp;
        float m_MonitorHum;

        /// <summary>
        /// Allowed absolute differences between monitor and fixture, compared with &gt;, so a
        /// difference equal to the limit passes.
        /// </summary>
        float m_TempLimit;
        float m_HumLimit;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labTitle;
        private C1.Win.C1List.C1List c1List1;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Label labCurrInfo;
        private C1.Win.C1List.C1List c1List2;
        private System.Windows.Forms.Label labTempHumInfo;
        private C1.Win.C1List.C1List c1List3;
        private System.Windows.Forms.Label labVoltsInfo;

        /// <summary>
        /// Shared by the dialog and the log; entry i labels display row i, which reads data index i
        /// except that 0 and 2 are swapped, so data index 0 appears as L1.
        /// </summary>
        public static string[] IChanLabels = { "L3", "L2", "L1", "N", "G" };
        /// <summary>
        /// Labels for voltage rows 0 to 9; the grid and the log prefix each one with its 1-based
        /// number, e.g. row 2 shows "3 L1-N".
        /// </summary>
        public static string[] VChanLabels = { "L1-L2", "L3-L1", "L1-N", "L1-G", "L2-L3", "L2-N", "L2-G", "L3-N", "L3-G", "N-G" };

        /// <summary>
        /// Columns are formatted here, before any results method adds rows, because AddItemTitles
        /// creates the named columns that the rows fill.
        /// </summary>
        public GainTestDialog()
			{
			InitializeComponent();
			FormatListBoxs();
		}

		/// <summary>
		/// Sets up the columns of the three grids. AddItemTitles creates columns named by the
		/// ';'-separated titles, and each DisplayColumns lookup uses those exact strings, so
		/// renaming a title means changing every lookup. Each grid's width is the sum of its
		/// 60-pixel columns plus a small margin, e.g. 4 × 60 + 8 = 248 for the voltage grid.
		/// </summary>
		void FormatListBoxs()
		{
            c1List2.DataMode = DataModeEnum.AddItem;
            c1List2.AddItemTitles("Channel;Monitor;Fixture;RMS Diff");

            // Bold copy of this grid's heading font, used for the headings and for the label
            // column's cells.
            Font titlefont = new Font(c1List2.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font,FontStyle.Bold);
            c1List2.Splits[0].DisplayColumns["Channel"].DataColumn.Caption = "Channel";
            c1List2.Splits[0].DisplayColumns["Channel"].AllowSizing = false;
            c1List2.Splits[0].DisplayColumns["Channel"].Width = 60;
            c1List2.Splits[0].DisplayColumns["Channel"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List2.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font = titlefont;
            c1List2.Splits[0].DisplayColumns["Channel"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List2.Splits[0].DisplayColumns["Channel"].Style.Font = titlefont;
            int tsize = c1List2.Splits[0].DisplayColumns["Channel"].Width;

            c1List2.Splits[0].DisplayColumns["Monitor"].DataColumn.Caption = "Monitor";
            c1List2.Splits[0].DisplayColumns["Monitor"].AllowSizing = false;
            c1List2.Splits[0].DisplayColumns["Monitor"].Width = 60;
            c1List2.Splits[0].DisplayColumns["Monitor"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List2.Splits[0].DisplayColumns["Monitor"].HeadingStyle.Font = titlefont;
            c1List2.Splits[0].DisplayColumns["Monitor"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            // OwnerDraw makes the grid raise OwnerDrawCell for this column; the label column does
            // not set it, so it is never colored.
            c1List2.Splits[0].DisplayColumns["Monitor"].OwnerDraw = true;
            tsize += c1List2.Splits[0].DisplayColumns["Monitor"].Width;

            c1List2.Splits[0].DisplayColumns["Fixture"].DataColumn.Caption = "Fixture";
            c1List2.Splits[0].DisplayColumns["Fixture"].AllowSizing = false;
            c1List2.Splits[0].DisplayColumns["Fixture"].Width = 60;
            c1List2.Splits[0].DisplayColumns["Fixture"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List2.Splits[0].DisplayColumns["Fixture"].HeadingStyle.Font = titlefont;
            c1List2.Splits[0].DisplayColumns["Fixture"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List2.Splits[0].DisplayColumns["Fixture"].OwnerDraw = true;
            tsize += c1List2.Splits[0].DisplayColumns["Fixture"].Width;

            c1List2.Splits[0].DisplayColumns["RMS Diff"].DataColumn.Caption = "RMS Diff";
            c1List2.Splits[0].DisplayColumns["RMS Diff"].AllowSizing = false;
            c1List2.Splits[0].DisplayColumns["RMS Diff"].Width = 60;
            c1List2.Splits[0].DisplayColumns["RMS Diff"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List2.Splits[0].DisplayColumns["RMS Diff"].HeadingStyle.Font = titlefont;
            c1List2.Splits[0].DisplayColumns["RMS Diff"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List2.Splits[0].DisplayColumns["RMS Diff"].OwnerDraw = true;
            tsize += c1List2.Splits[0].DisplayColumns["RMS Diff"].Width;

            c1List2.Width = tsize + 8;
            // The height is fixed at twelve item heights plus 8, whatever the row count; c1List1
            // keeps its initial height because no height is set for it here.
            c1List2.Height = c1List2.ItemHeight * 12 + 8;

            c1List1.DataMode = DataModeEnum.AddItem;
            c1List1.AddItemTitles("Channel;RMS;RMS Diff;Pt Diff");

            titlefont = new Font(c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font, FontStyle.Bold);
            c1List1.Splits[0].DisplayColumns["Channel"].DataColumn.Caption = "Channel";
            c1List1.Splits[0].DisplayColumns["Channel"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Channel"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font = titlefont;
            c1List1.Splits[0].DisplayColumns["Channel"].Style.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Channel"].Style.Font = titlefont;
            tsize = c1List1.Splits[0].DisplayColumns["Channel"].Width;

            c1List1.Splits[0].DisplayColumns["RMS"].DataColumn.Caption = "RMS";
            c1List1.Splits[0].DisplayColumns["RMS"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["RMS"].Width = 60;
            c1List1.Splits[0].DisplayColumns["RMS"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["RMS"].HeadingStyle.Font = titlefont;
            c1List1.Splits[0].DisplayColumns["RMS"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["RMS"].OwnerDraw = true;
            tsize += c1List1.Splits[0].DisplayColumns["RMS"].Width;

            c1List1.Splits[0].DisplayColumns["RMS Diff"].DataColumn.Caption = "RMS Diff";
            c1List1.Splits[0].DisplayColumns["RMS Diff"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["RMS Diff"].Width = 60;
            c1List1.Splits[0].DisplayColumns["RMS Diff"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["RMS Diff"].HeadingStyle.Font = titlefont;
            c1List1.Splits[0].DisplayColumns["RMS Diff"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["RMS Diff"].OwnerDraw = true;
            tsize += c1List1.Splits[0].DisplayColumns["RMS Diff"].Width;

            c1List1.Splits[0].DisplayColumns["Pt Diff"].DataColumn.Caption = "Pt Diff";
            c1List1.Splits[0].DisplayColumns["Pt Diff"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Pt Diff"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Pt Diff"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Pt Diff"].HeadingStyle.Font = titlefont;
            c1List1.Splits[0].DisplayColumns["Pt Diff"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["Pt Diff"].OwnerDraw = true;
            tsize += c1List1.Splits[0].DisplayColumns["Pt Diff"].Width;

            c1List1.Width = tsize + 8;

            c1List3.DataMode = DataModeEnum.AddItem;
            c1List3.AddItemTitles("Source;Temp;Hum");

            titlefont = new Font(c1List3.Splits[0].DisplayColumns["Source"].HeadingStyle.Font, FontStyle.Bold);
            c1List3.Splits[0].DisplayColumns["Source"].DataColumn.Caption = "Source";
            c1List3.Splits[0].DisplayColumns["Source"].AllowSizing = false;
            c1List3.Splits[0].DisplayColumns["Source"].Width = 60;
            c1List3.Splits[0].DisplayColumns["Source"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List3.Splits[0].DisplayColumns["Source"].HeadingStyle.Font = titlefont;
            c1List3.Splits[0].DisplayColumns["Source"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List3.Splits[0].DisplayColumns["Source"].Style.Font = titlefont;
            tsize = c1List3.Splits[0].DisplayColumns["Source"].Width;

            c1List3.Splits[0].DisplayColumns["Temp"].DataColumn.Caption = "Temp";
            c1List3.Splits[0].DisplayColumns["Temp"].AllowSizing = false;
            c1List3.Splits[0].DisplayColumns["Temp"].Width = 60;
            c1List3.Splits[0].DisplayColumns["Temp"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List3.Splits[0].DisplayColumns["Temp"].HeadingStyle.Font = titlefont;
            c1List3.Splits[0].DisplayColumns["Temp"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List3.Splits[0].DisplayColumns["Temp"].OwnerDraw = true;
            tsize += c1List3.Splits[0].DisplayColumns["Temp"].Width;

            c1List3.Splits[0].DisplayColumns["Hum"].DataColumn.Caption = "Hum";
            c1List3.Splits[0].DisplayColumns["Hum"].AllowSizing = false;
            c1List3.Splits[0].DisplayColumns["Hum"].Width = 60;
            c1List3.Splits[0].DisplayColumns["Hum"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List3.Splits[0].DisplayColumns["Hum"].HeadingStyle.Font = titlefont;
            c1List3.Splits[0].DisplayColumns["Hum"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List3.Splits[0].DisplayColumns["Hum"].OwnerDraw = true;
            tsize += c1List3.Splits[0].DisplayColumns["Hum"].Width;

            // Three columns give 180 + 7 = 187 pixels; the height fits four item heights plus 8.
            c1List3.Width = tsize + 7;
            c1List3.Height = c1List3.ItemHeight * 4 + 8;
         }

		/// <summary>
		/// Appends one row per current channel to c1List1, five in all, so calling
		/// SetCurrentTestResults twice shows ten rows. RMS Diff is shown signed (reading minus
		/// fixture), e.g. 4.9 − 5.0 shows -0.1, while the cell color tests its absolute value.
		/// </summary>
		void DrawCurrentListBox()
		{
            for (int i = 0; i < 5; i++)
            {
                int index = i;
                // Row 0 (label L3) shows data index 2 and row 2 (label L1) shows index 0;
                // c1List1_OwnerDrawCell applies the same swap to find a row's data.
                if (index == 0) index = 2;
                else if (index == 2) index = 0;
                float diff = m_RMSCurrVals[index] - m_RMSCurrFixture;
                string lstr = GainTestDialog.IChanLabels[i] + ";" + m_RMSCurrVals[index].ToString("0.0") + ";" +
                    diff.ToString("0.0") + ";" + m_PtDiffCurrVals[index].ToString("0.0");
                c1List1.AddItem(lstr);
            }
		}

        /// <summary>
        /// Appends ten rows to c1List2; the difference shown is absolute, the same value the cell
        /// color tests.
        /// </summary>
        void DrawVoltListBox()
        {
            for (int i = 0; i < 10; i++)
            {
                string lstr = (i + 1).ToString() + " " + GainTestDialog.VChanLabels[i] + ";" + m_RMSVoltVals[i].ToString("0.0") + ";" +
                    m_RMSVoltFixture[i].ToString("0.0") + ";" +
                    Math.Abs(m_RMSVoltFixture[i] - m_RMSVoltVals[i]).ToString("0.0");
                c1List2.AddItem(lstr);
            }
        }

        /// <summary>
        /// Row 0 is LAB (fixture) and row 1 is EPA (monitor); c1List3_OwnerDrawCell colors only row
        /// 1, so this order must be kept.
        /// </summary>
        void DrawTempHumListBox()
        {
            string lstr = "LAB;" + m_FixtureTemp.ToString("0.0") + ";" +
                m_FixtureHum.ToString("0.0");
            c1List3.AddItem(lstr);
            lstr = "EPA;" + m_MonitorTemp.ToString("0.0") + ";" +
                m_MonitorHum.ToString("0.0");
            c1List3.AddItem(lstr);
        }

        /// <summary>
        /// Places the title centered on top, the voltage grid on the left, and the current grid to
        /// its right with its label. The temperature grid goes below that label, and OK is centered
        /// at the bottom. The computed height follows only the right-hand column. Labels auto-size,
        /// so rerunning on Paint picks up sizes changed by their text.
        /// </summary>
        void DrawForm()
        {
            int height = 10 + labTitle.Height + 10 + c1List1.Height + 5 +
                            labCurrInfo.Height + 10 +
                            c1List3.Height + 5 + labTempHumInfo.Height + 10 +
                            butOK.Height + 10;
            int width = 10 + c1List2.Width + 10 + c1List1.Width + 10;
            labTitle.Location = new Point((width - labTitle.Width) / 2, 10);
            c1List2.Location = new Point(10, labTitle.Location.Y + labTitle.Height + 10);
            labVoltsInfo.Location = new Point(c1List2.Location.X, c1List2.Location.Y + c1List2.Height + 5);

            c1List1.Location = new Point(c1List2.Location.X + c1List2.Width + 10, c1List2.Location.Y);
            labCurrInfo.Location = new Point(c1List1.Location.X, c1List1.Location.Y + c1List1.Height + 5);

            c1List3.Location = new Point(labCurrInfo.Location.X, labCurrInfo.Location.Y + labCurrInfo.Height + 10);
            labTempHumInfo.Location = new Point(c1List3.Location.X, c1List3.Location.Y + c1List3.Height + 5);

            butOK.Location = new Point((width - butOK.Width) / 2, labTempHumInfo.Location.Y + labTempHumInfo.Height + 10);

            // Height and Width are the outer form size, which includes the caption and borders, so
            // extra pixels are added beyond the computed content.
            Height = height + 40;
            Width = width + 6;
        }

        public void SetVoltTestLimits(float rmsvoltlimit)
        {
            m_RMSVoltLimit = rmsvoltlimit;
            // Only the label changes here; the stored limit is read when c1List2 cells are drawn.
            labVoltsInfo.Text = "RMS Volts Spec: " + m_RMSVoltLimit.ToString("0.0") + "% of reading.";
        }

        /// <summary>
        /// The absolute limit is fixture × percent / 100, e.g. 5.0 at 2.0% gives 0.1; the point
        /// difference limit is shown without decimals.
        /// </summary>
        public void SetCurrentTestLimits(float rmsfixture, float ptdifflimit, float rmscurrlimit)
		{
            m_RMSCurrFixture = rmsfixture;
			m_PtDiffCurrLimit = ptdifflimit;
            m_RMSCurrLimit = rmscurrlimit;


            float limit = rmsfixture * (rmscurrlimit / 100f);
            labCurrInfo.Text = "RMS Fixture: " + m_RMSCurrFixture.ToString("0.0") +
                "  Spec: " + rmscurrlimit.ToString("0.0") +
                "%  Limit: " + limit.ToString("0.0") +
                "\nPt Diff Limit: " + ptdifflimit.ToString("0");
        }

        public void SetTempHumTestLimits(float templimit, float humlimit)
        {
            m_TempLimit = templimit;
            m_HumLimit = humlimit;
            labTempHumInfo.Text = "Temp Limit: +/- " + templimit.ToString("0.0") +
    "\nHum Limit: +/- " + humlimit.ToString("0.0");
        }
        /// <summary>
        /// Stores both arrays as given and appends the voltage rows; fewer than ten entries makes
        /// row building throw IndexOutOfRangeException.
        /// </summary>
        public void SetVoltTestResults(float[] voltvals, float[] fixturevals)
        {
            m_RMSVoltVals = voltvals;
            m_RMSVoltFixture = fixturevals;
            DrawVoltListBox();
        }

        public void SetCurrentTestResults(float[] rmsvals, float[] ptdiffvals)
		{
			m_RMSCurrVals = rmsvals;
			m_PtDiffCurrVals = ptdiffvals;

			DrawCurrentListBox();
		}

        /// <summary>
        /// Argument order is monitor values first, fixture values second.
        /// </summary>
        public void SetTempHumTestResults(float montemp, float monhum, float fixtemp, float fixhum)
        {
            m_MonitorTemp = montemp;
            m_MonitorHum = monhum;
            m_FixtureTemp = fixtemp;
            m_FixtureHum = fixhum;

            DrawTempHumListBox();
        }

		void butOK_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Colors c1List1's RMS Diff (column 2) and Pt Diff (column 3) cells, mapping the row back
		/// to its data index with the same 0↔2 swap as DrawCurrentListBox. RMS Diff fails when
		/// |reading − fixture| exceeds fixture × percent / 100: with fixture 5.0 and 2%, a reading
		/// of 5.15 differs by 0.15 &gt; 0.1 and turns red. Pt Diff is compared as stored, without
		/// an absolute value.
		/// </summary>
		void c1List1_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
			int col = e.Col;
			int row = e.Row;
            if (row == 2) row = 0;
            else if (row == 0) row = 2;

            if (col == 2)       //current rms diff
            {
                float limit = m_RMSCurrFixture * (m_RMSCurrLimit / 100f);
                if (Math.Abs(m_RMSCurrVals[row] - m_RMSCurrFixture) > limit)
                    e.Style.BackColor = Color.Red;
                else e.Style.BackColor = Color.LightGreen;
            }
            if (col == 3)       // pt diff
            {
                if (m_PtDiffCurrVals[row] > m_PtDiffCurrLimit)
                    e.Style.BackColor = Color.Red;
                else e.Style.BackColor = Color.LightGreen;
            }

        }

        /// <summary>
        /// Colors column 3, where the allowed difference is a percent of the fixture reading:
        /// fixture 120.0 at 1.0% allows 1.2, so a monitor reading of 121.5 (difference 1.5) turns
        /// red. Rows map straight to data indices.
        /// </summary>
        void c1List2_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            int col = e.Col;
            int row = e.Row;

            if (col == 3)
            {
                if (Math.Abs(m_RMSVoltFixture[row] - m_RMSVoltVals[row]) > (m_RMSVoltFixture[row] * (m_RMSVoltLimit / 100f)))
                    e.Style.BackColor = Color.Red;
                else e.Style.BackColor = Color.LightGreen;
            }
        }

        /// <summary>
        /// Only the EPA row (row 1) is colored; its temperature and humidity are each compared with
        /// the LAB values using the absolute limits, e.g. 23.0 against 21.5 with a 1.0 limit turns
        /// red.
        /// </summary>
        void c1List3_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            int col = e.Col;
            int row = e.Row;

            if (col == 1)
            {
                if (row == 1)
                {
                    if (Math.Abs(m_MonitorTemp - m_FixtureTemp) > m_TempLimit)
                        e.Style.BackColor = Color.Red;
                    else e.Style.BackColor = Color.LightGreen;
                }
            }
            else if (col == 2)
            {
                if (row == 1)
                {
                    if (Math.Abs(m_MonitorHum - m_FixtureHum) > m_HumLimit)
                        e.Style.BackColor = Color.Red;
                    else e.Style.BackColor = Color.LightGreen;
                }
            }
        }


        /// <summary>
        /// Layout runs on every repaint rather than once, so it always reflects the current control
        /// sizes.
        /// </summary>
        private void GainTestDialog_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Appends results to a text file named from MainForm.m_EPAID. It writes a timestamp
        /// banner, then tab-separated voltage, current and temperature/humidity sections in the
        /// dialog's order and number format. Only an IOException on opening is caught; it shows a
        /// message and returns with nothing written. gtr's voltage arrays need ten entries and its
        /// current arrays five.
        /// </summary>
        public static void LogGainTestResults(string epaid, RxSetupDialog.GainTestResults gtr)
        {
            string fname = "\\\\fileserver.example\\Data\\GainTestLogs\\" + MainForm.m_EPAID + ".txt";

            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(fname, true);
            }
            catch (System.IO.IOException ex)
            {
                Console.WriteLine(ex);
                MessageBox.Show("Unable to open file: " + fname, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DateTime dt = DateTime.Now;
            sw.WriteLine("*************************************************");
            // Month abbreviation, day, two-digit year and 24-hour time.
            sw.WriteLine("*****  " + dt.ToString("MMM dd, yy HH:mm:ss"));
            sw.WriteLine("*************************************************");

            sw.WriteLine("Volts\tMonitor\tFixture\tRMS Diff");

            for (int i = 0; i < 10; i++)
            {
                // Absolute difference, as in the voltage grid.
                float diff = Math.Abs(gtr.rmsvolts[i] - gtr.fixturermsvolts[i]);
                sw.WriteLine((i + 1).ToString() + " " + GainTestDialog.VChanLabels[i] + "\t" + gtr.rmsvolts[i].ToString("0.0") + "\t" +
                    gtr.fixturermsvolts[i].ToString("0.0") + "\t" + diff.ToString("0.0"));
            }

            sw.WriteLine("Current\tRMS\tRMSDiff\tPT. Diff");

            for (int i = 0; i < 5; i++)
            {
                // This logs the signed RMS difference, labelled from IChanLabels[i]. Indices 0 and 2
                // are swapped the same way as in DrawCurrentListBox, so the log matches the dialog.
                int index = i;
                if (index == 0) index = 2;
                else if (index == 2) index = 0;
                float rmsdiff = gtr.rmscurr[index] - gtr.fixturermscurr;
                sw.WriteLine((i + 1).ToString() + " " + GainTestDialog.IChanLabels[i] + "\t" + gtr.rmscurr[index].ToString("0.0") + "\t" +
                    rmsdiff.ToString("0.0") + "\t" + gtr.currptdiffvals[index].ToString("0.0"));
            }

            sw.WriteLine("TempHum\tTemp\tHum");
            // LAB takes the fixture values and EPA the monitor values, matching
            // DrawTempHumListBox.
            sw.WriteLine("LAB\t" + gtr.fixturetemp.ToString("0.0") + "\t" + gtr.fixturehum.ToString("0.0"));
            sw.WriteLine("EPA\t" + gtr.temp.ToString("0.0") + "\t" + gtr.hum.ToString("0.0"));

            sw.Close();
        }

        /// <summary>
        /// When disposing is true, releases the components container before the base form disposes
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, loads the grids' resources, and wires the three OwnerDrawCell
        /// handlers, the OK Click and the form's Paint handler. All locations and most list sizes
        /// set here are later replaced by FormatListBoxs and DrawForm.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GainTestDialog));
            this.labTitle = new System.Windows.Forms.Label();
            this.c1List1 = new C1.Win.C1List.C1List();
            this.butOK = new System.Windows.Forms.Button();
            this.labCurrInfo = new System.Windows.Forms.Label();
            this.c1List2 = new C1.Win.C1List.C1List();
            this.labTempHumInfo = new System.Windows.Forms.Label();
            this.c1List3 = new C1.Win.C1List.C1List();
            this.labVoltsInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1List1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1List2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1List3)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(16, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(288, 37);
            this.labTitle.TabIndex = 18;
            this.labTitle.Text = "Gain Test Results";
            // 
            // c1List1
            // 
            this.c1List1.AddItemSeparator = ';';
            this.c1List1.AllowColMove = false;
            this.c1List1.AllowColSelect = false;
            this.c1List1.AllowRowSizing = C1.Win.C1List.RowSizingEnum.None;
            this.c1List1.AllowSort = false;
            this.c1List1.Caption = "Current";
            this.c1List1.ColumnWidth = 78;
            this.c1List1.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
            this.c1List1.Images.Add(((System.Drawing.Image)(resources.GetObject("c1List1.Images"))));
            this.c1List1.Location = new System.Drawing.Point(289, 49);
            this.c1List1.MatchEntryTimeout = ((long)(2000));
            this.c1List1.Name = "c1List1";
            this.c1List1.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1List1.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1List1.PreviewInfo.ZoomFactor = 75D;
            this.c1List1.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1List1.PrintInfo.PageSettings")));
            this.c1List1.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.c1List1.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.c1List1.ShowHeaderCheckBox = false;
            this.c1List1.Size = new System.Drawing.Size(271, 113);
            this.c1List1.TabIndex = 19;
            this.c1List1.Text = "c1List1";
            this.c1List1.OwnerDrawCell += new C1.Win.C1List.OwnerDrawCellEventHandler(this.c1List1_OwnerDrawCell);
            this.c1List1.PropBag = resources.GetString("c1List1.PropBag");
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(117, 332);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 20;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // labCurrInfo
            // 
            this.labCurrInfo.AutoSize = true;
            this.labCurrInfo.Location = new System.Drawing.Point(286, 177);
            this.labCurrInfo.Name = "labCurrInfo";
            this.labCurrInfo.Size = new System.Drawing.Size(25, 13);
            this.labCurrInfo.TabIndex = 21;
            this.labCurrInfo.Text = "Info";
            // 
            // c1List2
            // 
            this.c1List2.AddItemSeparator = ';';
            this.c1List2.AllowColMove = false;
            this.c1List2.AllowColSelect = false;
            this.c1List2.AllowRowSizing = C1.Win.C1List.RowSizingEnum.None;
            this.c1List2.AllowSort = false;
            this.c1List2.Caption = "Volts";
            this.c1List2.ColumnWidth = 78;
            this.c1List2.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
            this.c1List2.Images.Add(((System.Drawing.Image)(resources.GetObject("c1List2.Images"))));
            this.c1List2.Location = new System.Drawing.Point(12, 49);
            this.c1List2.MatchEntryTimeout = ((long)(2000));
            this.c1List2.Name = "c1List2";
            this.c1List2.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1List2.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1List2.PreviewInfo.ZoomFactor = 75D;
            this.c1List2.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1List2.PrintInfo.PageSettings")));
            this.c1List2.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.c1List2.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.c1List2.ShowHeaderCheckBox = false;
            this.c1List2.Size = new System.Drawing.Size(271, 113);
            this.c1List2.TabIndex = 22;
            this.c1List2.Text = "c1List2";
            this.c1List2.OwnerDrawCell += new C1.Win.C1List.OwnerDrawCellEventHandler(this.c1List2_OwnerDrawCell);
            this.c1List2.PropBag = resources.GetString("c1List2.PropBag");
            // 
            // labTempHumInfo
            // 
            this.labTempHumInfo.AutoSize = true;
            this.labTempHumInfo.Location = new System.Drawing.Point(285, 319);
            this.labTempHumInfo.Name = "labTempHumInfo";
            this.labTempHumInfo.Size = new System.Drawing.Size(25, 13);
            this.labTempHumInfo.TabIndex = 23;
            this.labTempHumInfo.Text = "Info";
            // 
            // c1List3
            // 
            this.c1List3.AddItemSeparator = ';';
            this.c1List3.AllowColMove = false;
            this.c1List3.AllowColSelect = false;
            this.c1List3.AllowRowSizing = C1.Win.C1List.RowSizingEnum.None;
            this.c1List3.AllowSort = false;
            this.c1List3.Caption = "Temperature/Humidity";
            this.c1List3.ColumnWidth = 78;
            this.c1List3.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
            this.c1List3.Images.Add(((System.Drawing.Image)(resources.GetObject("c1List3.Images"))));
            this.c1List3.Location = new System.Drawing.Point(285, 203);
            this.c1List3.MatchEntryTimeout = ((long)(2000));
            this.c1List3.Name = "c1List3";
            this.c1List3.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1List3.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1List3.PreviewInfo.ZoomFactor = 75D;
            this.c1List3.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1List3.PrintInfo.PageSettings")));
            this.c1List3.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.c1List3.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.c1List3.ShowHeaderCheckBox = false;
            this.c1List3.Size = new System.Drawing.Size(271, 113);
            this.c1List3.TabIndex = 24;
            this.c1List3.Text = "c1List3";
            this.c1List3.OwnerDrawCell += new C1.Win.C1List.OwnerDrawCellEventHandler(this.c1List3_OwnerDrawCell);
            this.c1List3.PropBag = resources.GetString("c1List3.PropBag");
            // 
            // labVoltsInfo
            // 
            this.labVoltsInfo.AutoSize = true;
            this.labVoltsInfo.Location = new System.Drawing.Point(12, 177);
            this.labVoltsInfo.Name = "labVoltsInfo";
            this.labVoltsInfo.Size = new System.Drawing.Size(25, 13);
            this.labVoltsInfo.TabIndex = 25;
            this.labVoltsInfo.Text = "Info";
            // 
            // GainTestDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(568, 394);
            this.Controls.Add(this.labVoltsInfo);
            this.Controls.Add(this.c1List3);
            this.Controls.Add(this.labTempHumInfo);
            this.Controls.Add(this.c1List2);
            this.Controls.Add(this.labCurrInfo);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.c1List1);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GainTestDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Offset Test Results";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GainTestDialog_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.c1List1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1List2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1List3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
