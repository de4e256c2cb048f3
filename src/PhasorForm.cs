/*
 * Shows a live phasor diagram for nine channels: three line-to-ground voltages, three line-to-line
 * voltages and three currents, with a footer table of RMS, angle, imbalance and phase sequence. A
 * static background thread polls every 750 ms while the GUI is connected and sampling; it reads
 * the current-inversion flags from the device, then FillForm moves onto the UI thread, updates the
 * shared static arrays, copies them into m_PhasorTable and invalidates the form. Painting runs in
 * two stages: the form's Paint handler calls DrawForm to size and place the controls, and DrawForm
 * refreshes panel1, whose Paint handler calls DrawPhasor to render into an off-screen bitmap.
 * Channel, relative and label choices are loaded from the registry in the constructor and written
 * back by Done. The invert buttons send the toggled flag set to the device and flip the local flag
 * only when the send succeeds.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace AlveLix
{
    public partial class PhasorForm : Form
    {
        /// <summary>
        /// First PhasorForm constructed; later instances do not replace it, and the polling thread
        /// and Connect act on this instance.
        /// </summary>
        private static PhasorForm m_this = null;

        /// <summary>
        /// The nine-slot arrays share one index: 0-2 are L1-G..L3-G, 3-5 are L1-L2..L3-L1, 6-8 are
        /// L1..L3 current, matching m_SeriesLabel.
        /// </summary>
        private static bool[] m_Enabled = new bool[9];
        private static float[] m_RMS = new float[9];
        private static float[] m_Angle = new float[9];
        /// <summary>
        /// Each group of three uses the same colours in the same phase order, except the
        /// line-to-line group, which has its own three.
        /// </summary>
        private static Color[] m_Color = new Color[] {
            System.Drawing.Color.Black, System.Drawing.Color.Red, 
            System.Drawing.Color.Blue, System.Drawing.Color.Gray, 
            System.Drawing.Color.HotPink, System.Drawing.Color.DodgerBlue,
            System.Drawing.Color.Black, System.Drawing.Color.Red, 
            System.Drawing.Color.Blue };
        private static string[] m_SeriesLabel = new string[] { "L1-G", "L2-G", "L3-G", "L1-L2", "L2-L3", "L3-L1",
                                                "L1 Amps", "L2 Amps", "L3 Amps" };

        /// <summary>
        /// Index 0 is line-to-ground voltage imbalance, 1 line-to-line, 2 current; DrawFooter
        /// prints them by column group.
        /// </summary>
        private static float[] m_Imbalance = new float[3];
        /// <summary>
        /// Stays empty unless all three line-to-ground voltages exceed 10 when FillForm runs.
        /// </summary>
        private static string m_PhaseSeq = "";
        /// <summary>
        /// Five flags are exchanged with the device, but only the first three have buttons; slots 3
        /// and 4 are sent back unchanged.
        /// </summary>
        private static bool[] m_InvertCurrent = new bool[5];

        /// <summary>
        /// Top-left of the chart inside panel1 and its square size, both set by DrawForm; m_Dia is
        /// derived from the width in DrawPhasor.
        /// </summary>
        private static Point m_PhasorLoc;
        private static Size m_PhasorSize;
        private static int m_Dia = 0;
        private static bool m_SinglePhase = false;

        /// <summary>
        /// Thread control is static, so one polling thread serves the whole process no matter how
        /// many forms are built.
        /// </summary>
        private static bool m_threadexit = false;
        private static bool m_running = false;
        private static Thread m_thread = null;

        /// <summary>
        /// Rebuilt on every panel paint; the previous bitmap is disposed first.
        /// </summary>
        private static Bitmap m_bmp = null;

        /// <summary>
        /// Set by DrawFooter from the measured text height; CalcFooterHeight reads it, so it is 0
        /// until the footer has been drawn once.
        /// </summary>
        private static int m_RowHeight = 0;
        private static int m_FooterHeight = 0;

        /// <summary>
        /// One cell of the footer table, holding a snapshot of a channel's state taken by
        /// FillPhasorTable.
        /// </summary>
        public class PhasorTableEntry
        {
            public bool enabled;
            public string chan;
            public Color color;
            public bool filled;
            public float rms;
            public float angle;
        }
        /// <summary>
        /// Indexed [phase][group]: the first index is L1/L2/L3 and the second is line-to-ground,
        /// line-to-line or current.
        /// </summary>
        public PhasorTableEntry[][] m_PhasorTable = new PhasorTableEntry[3][];

        public PhasorForm()
        {
            InitializeComponent();

            // Only the first instance is recorded, so a second form does not redirect the polling
            // thread.
            if (m_this == null)
            {
                m_this = this;
            }

            // Fallback text, replaced below by the registry value.
            cmbRelative.Text = "L1-G";

            // All nine entries are allocated up front so FillPhasorTable and DrawFooter can index
            // them without null checks.
            m_PhasorTable[0] = new PhasorTableEntry[3];
            m_PhasorTable[1] = new PhasorTableEntry[3];
            m_PhasorTable[2] = new PhasorTableEntry[3];

            for (int i = 0; i < 3; i++)
            {
                m_PhasorTable[0][i] = new PhasorTableEntry();
                m_PhasorTable[1][i] = new PhasorTableEntry();
                m_PhasorTable[2][i] = new PhasorTableEntry();
            }

            //////////////////////////////////////
            // Get registry settings
            //////////////////////////////////////
            string key, sub;
            // Settings live under the program's registry key in a Phasor subkey, with values
            // Chan1..Chan9, Relative and Label.
            key = MainForm.ProgKey + "\\Phasor";
            sub = "";
            int lvl;

            for (int i = 0; i < 9; i++)
            {
                sub = ("Chan");
                sub += (i + 1).ToString();
                // Registry.GetValue returns null when the key itself does not exist; writing a 0
                // creates it so the cast below reads a DWORD.
                if (Registry.GetValue(key, sub, 0) == null)
                {
                    Registry.SetValue(key, sub, 0);
                }
                lvl = (int)Registry.GetValue(key, sub, 0);
                // Any positive stored value enables the channel, so 0 or a negative value leaves
                // it off.
                if (lvl > 0)
                {
                    m_Enabled[i] = true;
                }
                else
                {
                    m_Enabled[i] = false;
                }
            }

            // Setting Checked raises the CheckedChanged handlers, which write the same values back
            // into m_Enabled.
            chkL1G.Checked = m_Enabled[0];
            chkL2G.Checked = m_Enabled[1];
            chkL3G.Checked = m_Enabled[2];
            chkL1L2.Checked = m_Enabled[3];
            chkL2L3.Checked = m_Enabled[4];
            chkL3L1.Checked = m_Enabled[5];
            chkL1Curr.Checked = m_Enabled[6];
            chkL2Curr.Checked = m_Enabled[7];
            chkL3Curr.Checked = m_Enabled[8];

            if (Registry.GetValue(key, "Relative", "") == null)
            {
                // A missing Relative value is created as "P-G"; FillForm rebases angles only when
                // the text is exactly "L1-L2", so any other text leaves them absolute.
                Registry.SetValue(key, "Relative", "P-G");
            }
            string rel = (string)Registry.GetValue(key, "Relative", "P-G");
            cmbRelative.Text = rel;

            if (Registry.GetValue(key, "Label", 0) == null)
            {
                Registry.SetValue(key, "Label", 0);
            }
            // Same pattern as the channels: a positive value turns arrow labels on.
            int label = (int)Registry.GetValue(key, "Label", 0);
            if (label > 0)
            {
                chkLabel.Checked = true;
            }
            else
            {
                chkLabel.Checked = false;
            }

            //
            // Start display thread
            //
            if (m_thread == null)
            {
                // Started once per process because m_thread is static; it runs until Done sets
                // m_threadexit or aborts it.
                m_thread = new Thread(new ThreadStart(DisplayThread));
                m_thread.Start();
            }
        }

        /// <summary>
        /// Writes the current choices back under the same key and value names the constructor
        /// reads, as 1 or 0 for each channel and for Label.
        /// </summary>
        private void SaveRegSettings()
        {
            string key, sub;
            key = MainForm.ProgKey + "\\Phasor";

            for (int i = 0; i < 9; i++)
            {
                sub = "Chan";
                sub += (i + 1).ToString();
                int val = 0;
                if (m_Enabled[i])
                {
                    val = 1;
                }
                Registry.SetValue(key, sub, val);
            }

            Registry.SetValue(key, "Relative", cmbRelative.Text);

            int lvl = 0;
            if (chkLabel.Checked)
            {
                lvl = 1;
            }
            Registry.SetValue(key, "Label", lvl);
        }

        /// <summary>
        /// Converts degrees to radians and scales the arrow to len times the radius, so len 1
        /// reaches the outer ring. Y is subtracted because screen Y grows downward, making angles
        /// run counterclockwise from 3 o'clock. Example: angle 90, len 1, m_Dia 400 gives x 0, y
        /// 200, an arrow straight up 200 px.
        /// </summary>
        private void DrawLine(Graphics g, Point center, float angle, Color color, float len, bool filled)
        {
            float rad_angle = (float)(angle * Math.PI / 180.0);
            float x = (float)(Math.Cos(rad_angle) * (len * (float)m_Dia) / 2);
            float y = (float)(Math.Sin(rad_angle) * (len * (float)m_Dia) / 2);
            DrawLine(g, center, new Point(center.X + (int)x, center.Y - (int)y), color, filled);
        }

        /// <summary>
        /// Pushes a label 8 px off the arrow tip. Angles under 180 use (8 sin, -8 cos), with 8 more
        /// added to y above 90; from 180 up the offset is mirrored, with 8 added above 280.
        /// Example: angle 90 gives (8, 0), which moves the text 8 px right of the tip.
        /// </summary>
        private void GetLabelOffset(float angle, out float x, out float y)
        {
            float len = 8;

            x = (float)(len * Math.Sin(angle * Math.PI / 180.0));
            y = (float)(-len * Math.Cos(angle * Math.PI / 180.0));

            if (angle < 180)
            {
                if (angle > 90)
                {
                    y += len;
                }
            }
            else
            {
                x = -x; y = -y;
                if (angle > 280)
                {
                    y += len;
                }
            }
        }

        /// <summary>
        /// Places the text at 90 % of the arrow length plus the offset from GetLabelOffset,
        /// flipping Y the same way DrawLine does.
        /// </summary>
        private void DrawLabel(Graphics g, string txt, Color color, Point center, float angle, float len)
        {
            Font font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            float rad_angle = (float)(angle * Math.PI / 180.0);
            float xo = 0, yo=0;
            GetLabelOffset(angle, out xo, out yo);
            float x = (float)(Math.Cos(rad_angle) * (len * (float)m_Dia * 0.9f) / 2) + xo;
            float y = (float)(Math.Sin(rad_angle) * (len * (float)m_Dia * 0.9f) / 2) + yo;
            Brush txtBrush = new SolidBrush(color);
            g.DrawString(txt, font, txtBrush, new Point(center.X + (int)x, center.Y - (int)y));
        }

        /// <summary>
        /// Three-pixel line with a round start and a 4 by 5 arrowhead; filled heads mark currents
        /// and open heads mark voltages.
        /// </summary>
        private void DrawLine(Graphics g, Point startpt, Point endpt, Color color, bool filled)
        {
            float width = 4;
            float height = 5;
            Pen p = new Pen(color, 3);
            p.StartCap = LineCap.Round;
            p.EndCap = LineCap.Custom;            
            p.CustomEndCap = new AdjustableArrowCap(width, height, filled);

            g.DrawLine(p, startpt, endpt);
            p.Dispose();
        }

        private void DrawText(Graphics g, string txt, Point pt, Font f, Color color)
        {
            Brush brush = new SolidBrush(color);
            g.DrawString(txt, f, brush, pt);
        }

        /// <summary>
        /// Drops the decimal above 1000 so large voltages fit the 45 px column: 230.04 gives
        /// "230.0", 1234.7 gives "1235", and exactly 1000 still gives "1000.0".
        /// </summary>
        private string FormatRMSVolts(float val)
        {
            string fmt = "0.0";
            if (val > 1000)
            {
                fmt = "0";
            }
            return val.ToString(fmt);
        }

        /// <summary>
        /// Counts phases that have any enabled channel, adds one for the imbalance row when all
        /// three phases are present, and one for the header row when any are present. Examples: all
        /// phases enabled gives 5, one phase gives 2, none gives 0.
        /// </summary>
        private int GetFooterNumRows()
        {
            int rows = 0;
            for (int rms = 0; rms < 3; rms++)
            {
                if (m_PhasorTable[rms][0].enabled || m_PhasorTable[rms][1].enabled || m_PhasorTable[rms][2].enabled)
                {
                    rows++;
                }
            }

            if (rows == 3)
            {
                rows++;
            }

            if (rows > 0)
            {
                rows++;
            }
            return rows;
        }

        private void DrawFooter(Graphics g)
        {
            int cols = 0;
            int rows = GetFooterNumRows();
            // Given GetFooterNumRows, this returns only when nothing is enabled, since any enabled
            // channel yields at least 2 rows.
            if (rows <= 1)
            {
                return;
            }

            // Columns are channel groups that have any enabled phase, and each group takes three
            // sub-columns of width 55, 45 and 45.
            for (int c = 0; c < 3; c++)
            {
                if (m_PhasorTable[0][c].enabled || m_PhasorTable[1][c].enabled || m_PhasorTable[2][c].enabled)
                {
                    cols++;
                }
            }

            int[] colw = new int[3];
            colw[0] = 55;
            colw[1] = 45;
            colw[2] = 45;

            int totw = 0;
            for (int i = 0; i < colw.Length; i++)
            {
                totw += colw[i];
            }
            // Example: two active groups give 145 * 2 = 290 px, centred under the chart by the X
            // offset below.
            totw *= cols;

            Font f = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            string txt = "RMS";
            Size sz = TextRenderer.MeasureText(txt, f);
            m_RowHeight = sz.Height + 4;

            // The footer starts at the bottom edge of the chart area inside the bitmap.
            Point pt = new Point((m_PhasorSize.Width - totw) / 2, m_PhasorSize.Height);

            Pen pen2 = new Pen(Color.Black, 1);
            int stY = pt.Y;
            // rows + 1 horizontal rules close both the top and the bottom of the grid.
            for (int x = 0; x < rows + 1; x++)
            {
                g.DrawLine(pen2, pt.X, stY, pt.X + totw, stY);
                stY += m_RowHeight;
            }

            int endY = pt.Y + (m_RowHeight * rows);
            int colX = pt.X;
            for (int c = 0; c < cols; c++)
            {
                for (int d = 0; d < colw.Length; d++)
                {
                    g.DrawLine(pen2, colX, pt.Y, colX, endY);
                    colX += colw[d];
                }
            }
            // Closing right-hand border after the last sub-column.
            g.DrawLine(pen2, colX, pt.Y, colX, endY);

            txt = "Phase Seq: " + m_PhaseSeq;
            colX = pt.X;
            // The phase sequence text sits one row above the grid, inside the bottom of the chart
            // area.
            stY = pt.Y - m_RowHeight;
            DrawText(g, txt, new Point(colX, stY), f, Color.Black);

            stY = pt.Y + 2;
            colX = pt.X;
            // The header row leaves the first sub-column of each group blank (it holds channel
            // names below) and labels the other two.
            for (int c = 0; c < cols; c++)
            {
                txt = "RMS";
                colX += colw[0];
                DrawText(g, txt, new Point(colX, stY), f, Color.Black);

                txt = "Angle";
                colX += colw[1];
                DrawText(g, txt, new Point(colX, stY), f, Color.Black);

                colX += colw[2];
            }

            stY = pt.Y + m_RowHeight + 2;
            colX = pt.X;
            Point offs = new Point(colX, stY);
            f = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

            // Each data row is one phase; a phase with nothing enabled gets no row, so stY
            // advances only for rows that are drawn.
            for (int rms = 0; rms < 3; rms++)
            {
                colX = pt.X;
                if (m_PhasorTable[rms][0].enabled || m_PhasorTable[rms][1].enabled || m_PhasorTable[rms][2].enabled)
                {
                    for (int c = 0; c < 3; c++)
                    {
                        // Inactive groups are skipped entirely, keeping cells aligned with the
                        // columns counted above; an inactive cell in an active group is skipped by
                        // width instead.
                        if (m_PhasorTable[0][c].enabled || m_PhasorTable[1][c].enabled || m_PhasorTable[2][c].enabled)
                        {
                            if (m_PhasorTable[rms][c].enabled)
                            {
                                txt = m_PhasorTable[rms][c].chan;
                                sz = TextRenderer.MeasureText(txt, f);
                                offs = new Point(colX, stY);
                                DrawText(g, txt, offs, f, m_PhasorTable[rms][c].color);
                                Point rectOff = new Point(offs.X + sz.Width, offs.Y + sz.Height / 2);
                                colX += colw[0];

                                txt = "";
                                // An rms of float.MaxValue leaves both value cells blank while
                                // still showing the channel name.
                                if (m_PhasorTable[rms][c].rms != float.MaxValue)
                                {
                                    txt = FormatRMSVolts(m_PhasorTable[rms][c].rms);
                                }
                                sz = TextRenderer.MeasureText(txt, f);
                                offs = new Point(colX, stY);
                                DrawText(g, txt, offs, f, m_PhasorTable[rms][c].color);
                                colX += colw[1];

                                txt = "";
                                if (m_PhasorTable[rms][c].rms != float.MaxValue)
                                {
                                    txt = m_PhasorTable[rms][c].angle.ToString("0.0");
                                }
                                sz = TextRenderer.MeasureText(txt, f);
                                offs = new Point(colX, stY);
                                DrawText(g, txt, offs, f, m_PhasorTable[rms][c].color);
                                colX += colw[2];
                            }
                            else
                            {
                                colX += colw[0]+colw[1]+colw[2];
                            }
                        }
                    }
                    stY += m_RowHeight;
                }
            }

            // Five rows means all three phases are present, the only case where the imbalance row
            // exists.
            if (rows == 5)
            {
                stY = pt.Y + (m_RowHeight * (rows - 1)) + 2;
                colX = pt.X;
                txt = "Imb %";

                Font fb = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
                DrawText(g, txt, new Point(colX, stY), fb, Color.Black);
                colX += colw[0];

                // The first imbalance value is drawn one 55 px sub-column in; each later active
                // group moves 145 px, one full group width.
                for (int i = 0; i < m_Imbalance.Length; i++)
                {
                    if (m_PhasorTable[0][i].enabled || m_PhasorTable[1][i].enabled || m_PhasorTable[2][i].enabled)
                    {
                        txt = m_Imbalance[i].ToString("0.00%");
                        DrawText(g, txt, new Point(colX, stY), f, Color.Black);
                        colX += colw[1] + colw[2] + colw[0];
                    }
                }
            }
        }

        /// <summary>
        /// Draws the whole chart and footer into m_bmp, then copies it to the panel in one call.
        /// The centre uses the width for both coordinates because DrawForm keeps the chart area
        /// square. Rings are drawn at full, 2/3 and 1/3 of m_Dia, with m_Dia 50 px less than the
        /// width to leave room for the degree labels.
        /// </summary>
        private void DrawPhasor(Graphics gr)
        {
            Rectangle r = new Rectangle(m_PhasorLoc, m_PhasorSize);
            if (m_bmp != null)
            {
                m_bmp.Dispose();
            }
            // The bitmap is tall enough for the footer, which DrawFooter draws below
            // m_PhasorSize.Height.
            m_bmp = new Bitmap(m_PhasorSize.Width, m_PhasorSize.Height + m_FooterHeight);
            Graphics g = Graphics.FromImage((Image)m_bmp);
            SolidBrush myBrush = new SolidBrush(System.Drawing.Color.White);
            g.FillRectangle(myBrush, 0, 0, m_PhasorSize.Width, m_PhasorSize.Height + m_FooterHeight);

            Point center = new Point(m_PhasorSize.Width / 2, m_PhasorSize.Width / 2);
            m_Dia = m_PhasorSize.Width - 50;
            r = new Rectangle(center.X - m_Dia / 2, center.Y - (m_Dia / 2), m_Dia, m_Dia);
            Rectangle outer = r;

            Pen pen = new Pen(Color.Black, 1);
            g.DrawEllipse(pen, r);
            g.DrawLine(pen, center.X, r.Y, center.X, r.Y + r.Height);
            g.DrawLine(pen, r.X, center.Y, r.X + r.Width, center.Y);

            int dia = (m_Dia * 2) / 3;
            int margin = (m_Dia - dia) / 2;
            r = new Rectangle(center.X - dia / 2, center.Y - dia / 2, dia, dia);
            g.DrawEllipse(pen, r);

            dia = m_Dia / 3;
            margin = (m_Dia - dia) / 2;
            r = new Rectangle(center.X - dia / 2, center.Y - dia / 2, dia, dia);
            g.DrawEllipse(pen, r);

            float angle;
            // A channel is drawn only when it is enabled and its RMS exceeds the meter's display
            // minimum; currents use the current minimum, two-thirds length and filled arrowheads.
            for (int i = 0; i < m_RMS.Length; i++)
            {
                float scl = 1.0f;
                float min = MeterForm.m_VoltDisplayMin;
                bool filled = false;
                if (i >= 6)
                {
                    min = MeterForm.m_CurrDisplayMin;
                    scl = 2.0f / 3.0f;
                    filled = true;
                }
                if (m_RMS[i] > min)
                {
                    if (m_Enabled[i])
                    {
                        DrawLine(g, center, m_Angle[i], m_Color[i], scl, filled);
                        if (chkLabel.Checked)
                        {
                            DrawLabel(g, m_SeriesLabel[i], m_Color[i], center, m_Angle[i], scl);
                        }
                    }
                }
            }

            Font font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            string txt = "0°";
            Size sz = TextRenderer.MeasureText(txt, font);
            // The 0° mark sits 4 px right of the outer ring, vertically centred on the horizontal
            // axis.
            DrawText(g, txt, new Point(outer.X + outer.Width + 4, center.Y - sz.Height / 2), font, Color.Black);

            angle = (float)(2.0943951023931954923084289221863 /* 120 degrees */);
            int x = (int)(Math.Cos(angle) * (float)m_Dia / 2);
            int y = (int)(Math.Sin(angle) * (float)m_Dia / 2);
            txt = "120°";
            sz = TextRenderer.MeasureText(txt, font);
            // The 120° label is centred on the ring point and lifted above it; the 240° label
            // further down is placed below its point.
            Point pt = new Point(center.X + x - sz.Width / 2, center.Y - y - sz.Height - 4);
            DrawText(g, txt, pt, font, Color.Black);

            // The dashed grey lines at 120° and 240° mark the ideal positions of the other two
            // phases relative to 0°.
            float[] dashValues = { 2, 2 };
            Pen blackPen = new Pen(Color.Gray, 2);
            blackPen.DashPattern = dashValues;
            g.DrawLine(blackPen, center.X, center.Y, center.X + x, center.Y - y);

            angle = (float)(4.1887902047863909846168578443727 /* 240 degrees */);
            x = (int)(Math.Cos(angle) * (float)m_Dia / 2);
            y = (int)(Math.Sin(angle) * (float)m_Dia / 2);
            txt = "240°";
            sz = TextRenderer.MeasureText(txt, font);
            pt = new Point(center.X + x - sz.Width / 2, center.Y - y + 4);
            DrawText(g, txt, pt, font, Color.Black);
            g.DrawLine(blackPen, center.X, center.Y, center.X + x, center.Y - y);
            // The footer is drawn into the same bitmap, so it is captured and cleared together
            // with the chart.
            DrawFooter(g);

            g.Dispose();
            gr.DrawImage((Image)m_bmp, m_PhasorLoc);
        }

        /// <summary>
        /// Uses m_RowHeight from the last DrawFooter run, so before the first footer draw this
        /// gives 8 px for any non-zero row count. Example: 5 rows of 17 px give 8 + 85 = 93.
        /// </summary>
        private void CalcFooterHeight()
        {
            m_FooterHeight = 0;
            if (GetFooterNumRows() > 0)
            {
                m_FooterHeight = 8 + (GetFooterNumRows() * m_RowHeight);
            }
        }

        /// <summary>
        /// Lays out the form around a square chart and refreshes the panel. It runs from the form's
        /// Paint handler, so every form repaint also re-lays out the controls and repaints the
        /// chart.
        /// </summary>
        private void DrawForm()
        {
            this.SuspendLayout();

            Rectangle dispRect = this.DisplayRectangle;
            Rectangle clientRect = this.ClientRectangle;
            int rightSideControls = 0;
            CalcFooterHeight();

            int wd = 0, maxWd = 0, ht = 0, maxHt = 0;
            // rightSideControls is the local 0 above, so the second branch runs: controls sit to
            // the right of the chart.
            if (rightSideControls != 0)
            {
                wd = clientRect.Width - 24;
                maxWd = grpVolts.Width+12+grpInvert.Width+12+butCapture.Width;
                ht = clientRect.Height - ((8 + label1.Height + 8) + m_FooterHeight);
                maxHt = maxWd;
            }
            else
            {
                // The chart height is the client height minus the title band (8 + title + 8) and
                // the footer; the width is what is left after the 131 px channel group and 36 px
                // of margin. The minimum of both is the height of the two stacked control groups,
                // 179 + 8 + 105 + 8 = 300 at designer sizes.
                ht = clientRect.Height - ((8 + label1.Height + 8) + m_FooterHeight);
                maxHt = grpVolts.Height + 8 + grpInvert.Height + 8;
                wd = clientRect.Width - (grpVolts.Width + 36);
                maxWd = maxHt;
            }

            if (wd < maxWd)
            {
                wd = maxWd;
            }
            if (ht < maxHt)
            {
                ht = maxHt;
            }

            // Both sides are set to the smaller one so the chart stays square. Example: a 650 by
            // 514 client with a 37 px title and an 8 px footer gives ht 453 and wd 483, so both
            // become 453.
            if (ht < wd)
            {
                wd = ht;
            }
            else
            if (wd < ht)
            {
                ht = wd;
            }

            //
            // Position all controls
            //
            label1.Location = new Point((wd - label1.Width) / 2, 8);

            panel1.Location = new Point(dispRect.X+12, dispRect.Top + 8);
            // The panel height is the chart plus the title height plus the footer, for example 453
            // + 37 + 8 = 498.
            panel1.Size = new Size(wd, ht + 8 + label1.Height - 8 + m_FooterHeight);

            // The chart starts 25 px above the title's bottom edge plus 8, so its top overlaps the
            // title band; with the title at y 8 and 37 px high that is y 28.
            m_PhasorLoc = new Point(0, label1.Location.Y + label1.Height - 25 + 8);
            m_PhasorSize = new Size(wd, ht);

            if (rightSideControls != 0)
            {
                int panelDiffWd = panel1.Width - (grpVolts.Width + 12 + grpInvert.Width + 12 + butCapture.Width);
                grpVolts.Location = new Point(panel1.Location.X+panelDiffWd/2, panel1.Location.Y + panel1.Height + 8);
                grpInvert.Location = new Point(grpVolts.Location.X + grpVolts.Width+12, grpVolts.Location.Y);
                butCapture.Location = new Point(grpInvert.Location.X + grpInvert.Width+12, grpVolts.Location.Y);
            }
            else
            {
                grpVolts.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);
                grpInvert.Location = new Point(grpVolts.Location.X, grpVolts.Location.Y + grpVolts.Height + 8);
                butCapture.Location = new Point(grpInvert.Location.X + grpInvert.Width + 12, grpInvert.Location.Y);
            }

            // A pressed, dark look shows that a phase's current is inverted; DrawForm is re-run
            // after each invert click to update it.
            if (m_InvertCurrent[0])
            {
                butInvertL1.FlatStyle = FlatStyle.Flat;
                butInvertL1.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                butInvertL1.FlatStyle = FlatStyle.Standard;
                butInvertL1.BackColor = System.Drawing.SystemColors.Control;
            }
            if (m_InvertCurrent[1])
            {
                butInvertL2.FlatStyle = FlatStyle.Flat;
                butInvertL2.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                butInvertL2.FlatStyle = FlatStyle.Standard;
                butInvertL2.BackColor = System.Drawing.SystemColors.Control;
            }
            if (m_InvertCurrent[2])
            {
                butInvertL3.FlatStyle = FlatStyle.Flat;
                butInvertL3.BackColor = System.Drawing.SystemColors.ControlDark;
            }
            else
            {
                butInvertL3.FlatStyle = FlatStyle.Standard;
                butInvertL3.BackColor = System.Drawing.SystemColors.Control;
            }
             
            this.ResumeLayout(true);
            // Refresh repaints the panel at once, so DrawPhasor uses the layout just computed.
            panel1.Refresh();
        }

        private void ClearForm()
        {
            Invalidate();
        }

        /// <summary>
        /// Flattens the nine-slot arrays into the [phase][group] table: slot i goes to [i % 3][i /
        /// 3]. Example: slot 7 (L2 Amps) lands at [1][2]. Entries from slot 6 up are marked filled.
        /// </summary>
        private void FillPhasorTable()
        {
            for (int i = 0; i < m_RMS.Length; i++)
            {
                m_PhasorTable[i % 3][i / 3].enabled = m_Enabled[i];
                m_PhasorTable[i % 3][i / 3].filled = (i < 6)?false:true;
                m_PhasorTable[i % 3][i / 3].color = m_Color[i];
                m_PhasorTable[i % 3][i / 3].chan = m_SeriesLabel[i];
                m_PhasorTable[i % 3][i / 3].rms = m_RMS[i];
                m_PhasorTable[i % 3][i / 3].angle = m_Angle[i];
            }
        }

        delegate void FillFormCallback();
        /// <summary>
        /// Called from the polling thread; it re-enters itself on the UI thread through Invoke
        /// before touching controls or the shared arrays.
        /// </summary>
        private void FillForm()
        {
            try
            {
                if (label1.InvokeRequired)
                {
                    FillFormCallback d = new FillFormCallback(FillForm);
					try
					{
						// Invoke blocks the polling thread until the UI call finishes; the catch
						// covers a form that has already been disposed.
						this.Invoke(d, new object[] { });
					}
					catch(System.ObjectDisposedException ode)
					{
						Console.WriteLine(ode);
					}
                }
                else
                {
                    MSG_DISPVALS dispvals = new MSG_DISPVALS();

                    //
                    // If v6 or greater, we have fundamental values for Phasor also
                    //
                    if (MainMenu.GetSysConfig().ver >= 39)
                    {
                        // Both the RMS and the fundamental-value requests must succeed or nothing
                        // is updated for this poll.
                        if (!MeterForm.GetDispVals(ref dispvals))
                        {
                            return;
                        }

                        MSG_FUND_DISPVALS fundvals = new MSG_FUND_DISPVALS();
                        if (!MeterForm.GetFundDispVals(ref fundvals))
                        {
                            return;
                        }

                        for (int i = 0; i < m_RMS.Length; i++)
                        {
                            m_Angle[i] = fundvals.angle[i];
                            if (cmbRelative.Text == "L1-L2")
                            {
                            	// Rebases each angle on the L1-L2 angle and wraps it into 0..360.
                            	// Example: angle 30 with L1-L2 at 60 gives (30 - 60 + 360) % 360 =
                            	// 330. The reference is read from fundvals, so overwriting
                            	// m_Angle[3] in this loop does not shift later slots.
                            	m_Angle[i] = (m_Angle[i] - fundvals.angle[3] + 360) % 360;
                            }
                            if (i < 6)
                            {
                                // Voltage slots are mapped through MeterForm.VChans; currents use
                                // slots 6-8 minus 6.
                                m_RMS[i] = dispvals.volts[MeterForm.VChans[i]];
                            }
                            else
                            {
                                m_RMS[i] = dispvals.curr[i-6];
                            }
                        }
                    }
                    else
                    //
                    // If < v6, compute angle and imbalance from rms values, and use Volts offset for current
                    // offset
                    //

                    {
                        if (!MeterForm.GetDispVals(ref dispvals))
                        {
                            return;
                        }

                        // Without the fundamental values only line-to-ground voltages and currents
                        // are available; the line-to-line slots are zeroed.
                        m_RMS[0] = dispvals.volts[MeterForm.VChans[0]];
                        m_RMS[1] = dispvals.volts[MeterForm.VChans[1]];
                        m_RMS[2] = dispvals.volts[MeterForm.VChans[2]];
                        m_RMS[3] = 0;
                        m_RMS[4] = 0;
                        m_RMS[5] = 0;
                        m_RMS[6] = dispvals.curr[0];
                        m_RMS[7] = dispvals.curr[1];
                        m_RMS[8] = dispvals.curr[2];

                        // L1 is the 0° reference, and L2 and L3 come from the reported voltage
                        // angles.
                        m_Angle[0] = 0;
                        m_Angle[1] = dispvals.voltsangle[0];
                        m_Angle[2] = dispvals.voltsangle[1];
                        m_Angle[3] = 0;
                        m_Angle[4] = 0;
                        m_Angle[5] = 0;
                        // Each current angle is its phase voltage angle minus the reported phase
                        // angle, wrapped into 0..360. Example: voltage 240 and phase angle 30 give
                        // 210.
                        m_Angle[6] = (m_Angle[0] - dispvals.phaseangle[0] + 360) % 360;
                        m_Angle[7] = (m_Angle[1] - dispvals.phaseangle[1] + 360) % 360;
                        m_Angle[8] = (m_Angle[2] - dispvals.phaseangle[2] + 360) % 360;
                    }

                    float avg;
                    float max;

                    // Imbalance is the largest deviation from the mean divided by the mean.
                    // Example: 230, 240, 250 give mean 240 and max deviation 10, so 0.0417,
                    // printed as 4.17%. With all three at 0 the float division gives NaN.
                    avg = (m_RMS[0] + m_RMS[1] + m_RMS[2]) / 3;
                    max = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        if (Math.Abs(m_RMS[i] - avg) > max)
                        {
                            max = Math.Abs(m_RMS[i] - avg);
                        }
                    }
                    m_Imbalance[0] = max / avg;

                    // The line-to-line imbalance is only recomputed when those values exist;
                    // otherwise it keeps its previous static value.
                    if (MainMenu.GetSysConfig().ver >= 39)
                    {
                        avg = (m_RMS[3] + m_RMS[4] + m_RMS[5]) / 3;
                        max = 0;
                        for (int i = 0; i < 3; i++)
                        {
                            if (Math.Abs(m_RMS[i + 3] - avg) > max)
                            {
                                max = Math.Abs(m_RMS[i + 3] - avg);
                            }
                        }
                        m_Imbalance[1] = max / avg;
                    }

                    avg = (m_RMS[6] + m_RMS[7] + m_RMS[8]) / 3;
                    max = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        if (Math.Abs(m_RMS[i + 6] - avg) > max)
                        {
                            max = Math.Abs(m_RMS[i + 6] - avg);
                        }
                    }
                    m_Imbalance[2] = max / avg;

                    //
                    // Determine phase rotation
                    //
                    if (m_RMS[0] > 10 && m_RMS[1] > 10 && m_RMS[2] > 10)
                    {
                        // With L2 at a larger angle than L3 (for example 240 versus 120), the
                        // rotation is reported as ABC; otherwise as CBA.
                        if (m_Angle[1] > m_Angle[2])
                        {
                            m_PhaseSeq = "CW(ABC)";
                        }
                        else
                        {
                            m_PhaseSeq = "CCW(CBA)";
                        }
                    }
                    else
                    {
                        m_PhaseSeq = "";
                    }

                    FillPhasorTable();

                    //
                    // Draw phasor
                    //
                    Invalidate();
                }
                return;
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed so one bad poll does not end the polling
                // loop.
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Polls every 750 ms. Each pass first reads the inversion flags through the main form's
        /// phasor instance, then fills the form through m_this; both calls are made from this
        /// worker thread.
        /// </summary>
        public static void DisplayThread()
        {
            while (!m_threadexit)
            {
                // Set on every pass so Done can tell whether the loop ever ran; it is cleared only
                // when the loop ends by seeing m_threadexit.
                m_running = true;
                if (MainForm.GUIConnected() && MainMenu.Sampling())
                {
                    MainForm.m_PhasorForm.GetInvertCurrVals();
                    m_this.FillForm();
                }
                Thread.Sleep(750);
            }
            m_running = false;
        }

        //
        // Called from MainForm prior to exiting
        //
        public bool Done()
        {
            // Settings are saved before the thread is stopped. The return value reports whether
            // the thread had cleared m_running at the moment of the check.
            SaveRegSettings();
            m_threadexit = true;
            m_thread.Abort();
            return !m_running;
        }

        private void PhasorForm_Paint(object sender, PaintEventArgs e)
        {
            // A zero-sized clip rectangle needs no drawing, so layout and chart rendering are
            // skipped.
            if (e.ClipRectangle.Width == 0  || e.ClipRectangle.Height == 0 )
            {
                return;
            }
            DrawForm();
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            if (e.ClipRectangle.Width == 0 || e.ClipRectangle.Height == 0)
            {
                return;
            }
            DrawPhasor(e.Graphics);
        }

        /// <summary>
        /// Builds a copy of all five flags with L1 toggled and sends it; the local flag flips only
        /// when the device accepted it, and DrawForm then updates the button look. The L2 and L3
        /// handlers do the same for slots 1 and 2.
        /// </summary>
        private void butInvertL1_Click(object sender, EventArgs e)
        {
            bool[] vals = new bool[5];
            for (int i = 0; i < m_InvertCurrent.Length; i++)
            {
                vals[i] = m_InvertCurrent[i];
            }
            vals[0] = !vals[0];

            if (SendInvertCurrVals(vals) >= 0)
            {
                m_InvertCurrent[0] = !m_InvertCurrent[0];
            }

            DrawForm();
        }

        private void butInvertL2_Click(object sender, EventArgs e)
        {
            bool[] vals = new bool[5];
            for (int i = 0; i < m_InvertCurrent.Length; i++)
            {
                vals[i] = m_InvertCurrent[i];
            }
            vals[1] = !vals[1];

            if (SendInvertCurrVals(vals) >= 0)
            {
                m_InvertCurrent[1] = !m_InvertCurrent[1];
            }

            DrawForm();
        }

        private void butInvertL3_Click(object sender, EventArgs e)
        {
            bool[] vals = new bool[5];
            for (int i = 0; i < m_InvertCurrent.Length; i++)
            {
                vals[i] = m_InvertCurrent[i];
            }
            vals[2] = !vals[2];

            if (SendInvertCurrVals(vals) >= 0)
            {
                m_InvertCurrent[2] = !m_InvertCurrent[2];
            }

            DrawForm();
        }

        /// <summary>
        /// Maps each flag to a multiplier, -1 for inverted and 1 for normal. It opens a connection
        /// just for this call and always disconnects before checking the result. It returns -1 on a
        /// connection or command failure after showing a message, otherwise the command's local
        /// error code; callers treat any negative value as failure.
        /// </summary>
        private Int32 SendInvertCurrVals(bool[] invvals)
        {
            MSG_INVERTCURR vals = new MSG_INVERTCURR();
            vals.invertcurr = new float[5];
            for (int i = 0; i < 5; i++)
            {
                if (invvals[i])
                {
                    vals.invertcurr[i] = -1;
                }
                else
                {
                    vals.invertcurr[i] = 1;
                }
            }

            //
            // Connect, set values, and disconnect
            //
            G3Client g3 = new G3Client();
            if (MainMenu.Connect(ref g3) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            Int32 localerr = 0;
            G3Commands g3comm = new G3Commands();
            G3Commands.ReturnCodes ret = g3comm.SetInvertCurr(g3, vals, ref localerr);

            MainMenu.Disconnect(ref g3);

            //
            // Error check results
            //
            if (ret != G3Commands.ReturnCodes.MSG_OK)
            {
                MeterForm.ModalMessageBox(G3Commands.GetErrString(ret), "Error");
                return -1;
            }

            return localerr;
        }

        /// <summary>
        /// Reads the flags from the device over a short-lived connection. On any failure it returns
        /// false and leaves m_InvertCurrent unchanged; a value of -1 means inverted, and 1 or
        /// anything else means normal.
        /// </summary>
        private bool GetInvertCurrVals()
        {
            G3Client g3 = new G3Client();
            if (MainMenu.Connect(ref g3) < 0)
            {
                return false;
            }

            G3Commands g3comm = new G3Commands();
            MSG_INVERTCURR invcurr = new MSG_INVERTCURR();
            G3Commands.ReturnCodes ret = g3comm.GetInvertCurr(g3, ref invcurr);

            MainMenu.Disconnect(ref g3);

            if (ret != G3Commands.ReturnCodes.MSG_OK)
            {
                return false;
            }

            for (int i = 0; i < 5; i++)
            {
                if (invcurr.invertcurr[i] == 1)
                {
                    m_InvertCurrent[i] = false;
                }
                else
                if (invcurr.invertcurr[i] == -1)
                {
                    m_InvertCurrent[i] = true;
                }
                else
                {
                    m_InvertCurrent[i] = false;
                }
            }
            return true;
        }

        /// <summary>
        /// Line-to-line channels are usable only from config version 39 up; below that they are
        /// disabled and unchecked, which through CheckedChanged also clears m_Enabled[3..5].
        /// </summary>
        public bool Connect()
        {
            bool v39 = MainMenu.GetSysConfig().ver >= 39;
            chkL1L2.Enabled = v39;
            chkL2L3.Enabled = v39;
            chkL3L1.Enabled = v39;
            if (MainMenu.GetSysConfig().ver < 39)
            {
                chkL1L2.Checked = false;
                chkL2L3.Checked = false;
                chkL3L1.Checked = false;
            }
            // The result is whether the inversion flags could be read, and it acts on the first
            // instance rather than necessarily this one.
            return m_this.GetInvertCurrVals();
        }

        /// <summary>
        /// Keeps this form's capture button in step with the save type chosen on the main form; the
        /// handler below sends changes made here back the other way.
        /// </summary>
        public void SetPicSaveType(NorvoRoFunctions.PictureButton.SaveType pt)
        {
            butCapture.SavingType = pt;
        }

        private void butCapture_SaveTypeChanged(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            // Update the Main Form member
            MainForm.SetPicSaveType(this.butCapture.SavingType);
        }

        /// <summary>
        /// Renders the whole panel, chart, footer and title, into a 32-bit bitmap of the panel's
        /// size and hands it to the button to save with the chosen save type.
        /// </summary>
        private void butCapture_Click(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
        {
            Rectangle savedSize = new Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);

            System.Drawing.Bitmap bitmap = new Bitmap(savedSize.Width, savedSize.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            panel1.DrawToBitmap(bitmap, new Rectangle(0, 0, panel1.Width, panel1.Height));
            butCapture.SaveBitmap(bitmap, e.SavingType);
        }
        /// <summary>
        /// Each checkbox handler writes its own slot of m_Enabled, which DrawPhasor reads directly
        /// and FillPhasorTable copies into the footer table on the next poll.
        /// </summary>
        private void chkL1G_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[0] = chkL1G.Checked;
        }

        private void chkL2G_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[1] = chkL2G.Checked;
        }

        private void chkL3G_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[2] = chkL3G.Checked;
            // Also asks for an immediate repaint of the chart panel.
            panel1.Invalidate();
        }

        private void chkL1L2_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[3] = chkL1L2.Checked;
        }

        private void chkL2L3_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[4] = chkL2L3.Checked;
        }

        private void chkL3L1_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[5] = chkL3L1.Checked;
        }

        private void chkL1Curr_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[6] = chkL1Curr.Checked;
        }

        private void chkL2Curr_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[7] = chkL2Curr.Checked;
        }

        private void chkL3Curr_CheckedChanged(object sender, EventArgs e)
        {
            m_Enabled[8] = chkL3Curr.Checked;
        }
    }
}
