/*
 * Shows offset test results as a grid of channel readings, colouring each checked cell green or
 * red against limits supplied by the caller. The constructor builds the seven grid columns. The
 * caller sets the public m_G61Sys flag, calls SetTestLimits, then SetTestResults (which adds one
 * row per channel label), and shows the form. Pass or fail is decided while the grid paints its
 * owner-drawn cells, which latch m_OffsetFailed, so OffsetTestFailed means something only after
 * the grid has been drawn. Each form paint also re-centres the controls and resizes the form.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1List;
using System.ComponentModel;

namespace AlveLix
{
    /// <summary>
    /// Summary description for OffsetTestDialog.
    /// </summary>
    public class OffsetTestDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Fifteen row labels, and the first ten rows carry HF readings. So the result arrays need
        /// at least 15 entries, and the HF arrays at least 10 unless m_G61Sys is set.
        /// </summary>
        private string[] chanlabels = new string[] {"1  L1-L2","2  L3-L1","3  L1-N","4  L1-G",
                    "5  L2-L3","6  L2-N","7  L2-G","8  L3-N",
                    "9  L3-G","10 N-G","L1 Curr","L2 Curr","L3 Curr","N Curr","G Curr"};

        //Variables for the data to be decoded
        private int[] m_NewVals;
        private int[] m_OldVals;
        private int[] m_Noise;

        //Test limits
        private int m_NormalOffset;
        /// <summary>
        /// All limits are tested with strict greater-than, so a reading exactly at a limit passes.
        /// </summary>
        private int m_MaxOffsetDiff;
        private int m_MaxNoise;
        private int m_MaxHFOffsetDiff;
        private int m_MaxHFNoise;

        private ushort[] m_HFOffset;
        private ushort[] m_HFNoise;

        /// <summary>
        /// Default expected HF offset; SetTestLimits resets it and may replace it by system type.
        /// </summary>
        private int m_NormalHFOffset = 0x0800;
        private int m_NormalG6HFOffset = 0x1FE7;
        /// <summary>
        /// Set by the cell painter on any failing cell and never cleared within this class.
        /// </summary>
        private bool m_OffsetFailed;

        /// <summary>
        /// When true, HF cells show N/A and are coloured green without testing.
        /// </summary>
        public bool m_G61Sys;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labTitle;
        private C1.Win.C1List.C1List c1List1;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Label labInfo;

        public OffsetTestDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Must run after InitializeComponent, which sets the ';' separator that AddItemTitles
            // and the later AddItem rows are split on.
            FormatListBox();
        }

        private void FormatListBox()
        {
            c1List1.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
            // These titles become the column keys used in every DisplayColumns lookup below.
            c1List1.AddItemTitles("Channel;New;Old;Diff;Noise;HF Offset;HF Noise");
            Font font = new Font( this.c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font, FontStyle.Bold);

            c1List1.Splits[0].DisplayColumns["Channel"].DataColumn.Caption = "Channel";
            c1List1.Splits[0].DisplayColumns["Channel"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Channel"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Channel"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["Channel"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["Channel"].Style.Font = font;
            int nTotal = c1List1.Splits[0].DisplayColumns["Channel"].Width;

            c1List1.Splits[0].DisplayColumns["New"].DataColumn.Caption = "New";
            c1List1.Splits[0].DisplayColumns["New"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["New"].Width = 60;
            c1List1.Splits[0].DisplayColumns["New"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["New"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["New"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            // Only New, Noise, HF Offset and HF Noise are owner-drawn; they are columns 1, 4, 5
            // and 6, which c1List1_OwnerDrawCell colours.
            c1List1.Splits[0].DisplayColumns["New"].OwnerDraw = true;
            nTotal += c1List1.Splits[0].DisplayColumns["New"].Width;

            c1List1.Splits[0].DisplayColumns["Old"].DataColumn.Caption = "Old";
            c1List1.Splits[0].DisplayColumns["Old"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Old"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Old"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Old"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["Old"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            nTotal += c1List1.Splits[0].DisplayColumns["Old"].Width;

            c1List1.Splits[0].DisplayColumns["Diff"].DataColumn.Caption = "Diff";
            c1List1.Splits[0].DisplayColumns["Diff"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Diff"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Diff"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Diff"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["Diff"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            nTotal += c1List1.Splits[0].DisplayColumns["Diff"].Width;

            c1List1.Splits[0].DisplayColumns["Noise"].DataColumn.Caption = "Noise";
            c1List1.Splits[0].DisplayColumns["Noise"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["Noise"].Width = 60;
            c1List1.Splits[0].DisplayColumns["Noise"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["Noise"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["Noise"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["Noise"].OwnerDraw = true;
            nTotal += c1List1.Splits[0].DisplayColumns["Noise"].Width;

            c1List1.Splits[0].DisplayColumns["HF Offset"].DataColumn.Caption = "HF Offset";
            c1List1.Splits[0].DisplayColumns["HF Offset"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["HF Offset"].Width = 60;
            c1List1.Splits[0].DisplayColumns["HF Offset"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["HF Offset"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["HF Offset"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["HF Offset"].OwnerDraw = true;
            nTotal += c1List1.Splits[0].DisplayColumns["HF Offset"].Width;

            c1List1.Splits[0].DisplayColumns["HF Noise"].DataColumn.Caption = "HF Noise";
            c1List1.Splits[0].DisplayColumns["HF Noise"].AllowSizing = false;
            c1List1.Splits[0].DisplayColumns["HF Noise"].Width = 60;
            c1List1.Splits[0].DisplayColumns["HF Noise"].HeadingStyle.HorizontalAlignment = AlignHorzEnum.Center;
            c1List1.Splits[0].DisplayColumns["HF Noise"].HeadingStyle.Font = font;
            c1List1.Splits[0].DisplayColumns["HF Noise"].Style.HorizontalAlignment = AlignHorzEnum.Near;
            c1List1.Splits[0].DisplayColumns["HF Noise"].OwnerDraw = true;
            nTotal += c1List1.Splits[0].DisplayColumns["HF Noise"].Width;

            // Seven 60-pixel columns total 420, so the list is 433 wide with the 13-pixel margin.
            // The height fits 17 item heights, two more than the 15 channel rows.
            c1List1.Width = nTotal + 13;
            c1List1.Height = c1List1.ItemHeight*17 + 8;
        }

        private void DrawListBox()
        {
            for (int i = 0; i < chanlabels.Length; i++)
            {
                // Diff is the change from the old reading, e.g. new 2050 and old 2040 give 10. The
                // pass test in the cell painter instead compares New with the normal offset.
                int q = Math.Abs(m_NewVals[i] - m_OldVals[i]);
                String s = chanlabels[i] + ";" + m_NewVals[i].ToString() + ";" + m_OldVals[i].ToString() + 
                    ";" + q.ToString() + ";" + m_Noise[i].ToString() + ";";
                // Rows 10 to 14 end just after the noise field's separator, leaving both HF cells
                // empty.
                if (i < 10)
                {
                    if (m_G61Sys)
                    {
                        s += "N/A;N/A";
                    }
                    else
                    {
                        s += m_HFOffset[i].ToString() + ";";
                        s += m_HFNoise[i].ToString();
                    }
                }
                c1List1.AddItem(s);
            }
        }

        //Centre the controls on the form
        private void DrawForm()
        {
            //Work out how big we need to be
            int nHeight = 10 + labTitle.Height + 10 + c1List1.Height + 
                10 + labInfo.Height + 10 + butOK.Height + 10;
            // Adds a 10-pixel margin on the left of the grid and 20 on the right.
            int nWidth = 10 + c1List1.Width + 10 + 10;

            //Put them in the middle
            labTitle.Location = new Point((nWidth-labTitle.Width)/2, 10);
            c1List1.Location = new Point(10, labTitle.Location.Y + labTitle.Height + 10);
            labInfo.Location = new Point(c1List1.Location.X, c1List1.Location.Y + c1List1.Height + 10);
            butOK.Location = new Point((nWidth-butOK.Width)/2, labInfo.Location.Y + labInfo.Height + 10);

            //Make main window right size - width accounts for window frame
            this.Height = nHeight + 40;
            this.Width = nWidth + 6;
        }

        public void SetTestLimits(int normaloffset, int maxoffsetdiff, int maxnoise, 
            int maxhfoffsetdiff, int maxhfnoise)
        {
            m_NormalOffset = normaloffset;
            m_MaxOffsetDiff = maxoffsetdiff;
            m_MaxNoise = maxnoise;
            m_MaxHFOffsetDiff = maxhfoffsetdiff;
            m_MaxHFNoise = maxhfnoise;
            m_NormalHFOffset = 0x0800;
            // The expected HF offset depends on the system type reported by MainMenu; the info
            // text below shows whichever value was chosen.
            if (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6)
                m_NormalHFOffset = 0x1FE7;
            labInfo.Text = "Offset must be within " + m_MaxOffsetDiff.ToString() +
                " counts of " + m_NormalOffset.ToString() + ".\nNoise must be less than than " +
                m_MaxNoise.ToString() + " counts." +
                "\nHF Offset must be within " + m_MaxHFOffsetDiff.ToString() + " counts of " +
                m_NormalHFOffset.ToString() + "\nHF Noise must be less than " + m_MaxHFNoise.ToString() +
                " counts.";
        }

        /// <summary>
        /// Keeps the caller's arrays and adds the rows at once. A second call appends another 15
        /// rows rather than replacing them.
        /// </summary>
        public void SetTestResults(int[] newvals, int[] oldvals, int[] noise, 
            ushort[] hfoffset, ushort[] hfnoise)
        {
            m_NewVals = newvals;
            m_OldVals = oldvals;
            m_Noise = noise;
            m_HFOffset = hfoffset;
            m_HFNoise = hfnoise;
            DrawListBox();
        }

        public bool OffsetTestFailed()
        {
            return m_OffsetFailed;
        }

        private void butOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void c1List1_OwnerDrawCell(object sender, C1.Win.C1List.OwnerDrawCellEventArgs e)
        {
            int q = 0;

            int col = e.Col;
            int row = e.Row;
            // Deviation is measured from the normal offset, not the old reading. With normal
            // offset 2048 and limit 20, a new value of 2075 gives 27 and turns the cell red.
            q = Math.Abs(m_NewVals[row] - m_NormalOffset);
            if (col == 1)
            {
                if (q > m_MaxOffsetDiff)
                {
                    e.Style.BackColor = Color.Red;
                    m_OffsetFailed = true;
                }
                else
                    e.Style.BackColor = Color.LightGreen;
            }

            if (col == 4)
            {
                if (m_Noise[row] > m_MaxNoise)
                {
                    e.Style.BackColor = Color.Red;
                    m_OffsetFailed = true;
                }
                else
                    e.Style.BackColor = Color.LightGreen;
            }

            // The row check keeps rows 10 to 14, which have no HF data, from reading the HF
            // arrays.
            if (col==5 && row < 10)
            {
                // The ushort reading is promoted to int before subtracting, so a reading below the
                // normal offset gives a negative difference that Math.Abs makes positive instead
                // of wrapping.
                if ((!m_G61Sys) && (Math.Abs(m_HFOffset[row] - m_NormalHFOffset) > m_MaxHFOffsetDiff))
                {
                    e.Style.BackColor = Color.Red;
                    m_OffsetFailed = true;
                }
                else
                    e.Style.BackColor = Color.LightGreen;
            }

            if (col == 6 && row < 10)
            {
                if ((!m_G61Sys) && (m_HFNoise[row] > m_MaxHFNoise))
                {
                    e.Style.BackColor = Color.Red;
                    m_OffsetFailed = true;
                }
                else
                    e.Style.BackColor = Color.LightGreen;
            }
        }

        /// <summary>
        /// Layout runs on every paint, so positions and form size follow the current list and label
        /// sizes, including the info text set by SetTestLimits.
        /// </summary>
        private void OffsetTestDialog_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OffsetTestDialog));
            this.labTitle = new System.Windows.Forms.Label();
            this.c1List1 = new C1.Win.C1List.C1List();
            this.butOK = new System.Windows.Forms.Button();
            this.labInfo = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.c1List1)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(82, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(184, 37);
            this.labTitle.TabIndex = 18;
            this.labTitle.Text = "Offset Test";
            // 
            // c1List1
            // 
            this.c1List1.AddItemSeparator = ';';
            this.c1List1.AllowColMove = false;
            this.c1List1.AllowColSelect = false;
            this.c1List1.AllowRowSizing = C1.Win.C1List.RowSizingEnum.None;
            this.c1List1.AllowSort = false;
            this.c1List1.Caption = "Offset Test Results";
            this.c1List1.ColumnWidth = 78;
            this.c1List1.DeadAreaBackColor = System.Drawing.SystemColors.ControlDark;
            this.c1List1.Images.Add(((System.Drawing.Image)(resources.GetObject("c1List1.Images"))));
            this.c1List1.Location = new System.Drawing.Point(17, 62);
            this.c1List1.MatchEntryTimeout = ((long)(2000));
            this.c1List1.Name = "c1List1";
            this.c1List1.PreviewInfo.Location = new System.Drawing.Point(0, 0);
            this.c1List1.PreviewInfo.Size = new System.Drawing.Size(0, 0);
            this.c1List1.PreviewInfo.ZoomFactor = 75D;
            this.c1List1.PrintInfo.PageSettings = ((System.Drawing.Printing.PageSettings)(resources.GetObject("c1List1.PrintInfo.PageSettings")));
            this.c1List1.RowDivider.Style = C1.Win.C1List.LineStyleEnum.None;
            this.c1List1.RowSubDividerColor = System.Drawing.Color.DarkGray;
            this.c1List1.ShowHeaderCheckBox = false;
            this.c1List1.Size = new System.Drawing.Size(466, 266);
            this.c1List1.TabIndex = 19;
            this.c1List1.Text = "c1List1";
            this.c1List1.OwnerDrawCell += new C1.Win.C1List.OwnerDrawCellEventHandler(this.c1List1_OwnerDrawCell);
            this.c1List1.PropBag = resources.GetString("c1List1.PropBag");
            // 
            // butOK
            // 
            this.butOK.Location = new System.Drawing.Point(137, 373);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 20;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // labInfo
            // 
            this.labInfo.AutoSize = true;
            this.labInfo.Location = new System.Drawing.Point(21, 340);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(25, 13);
            this.labInfo.TabIndex = 21;
            this.labInfo.Text = "Info";
            // 
            // OffsetTestDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(596, 450);
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.c1List1);
            this.Controls.Add(this.labTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OffsetTestDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Offset Test Results";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OffsetTestDialog_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.c1List1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
    }
}
