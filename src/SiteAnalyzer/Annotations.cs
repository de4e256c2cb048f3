using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data.OleDb;
using C1.Win.C1Chart;


namespace SiteAnalyzer
{
	/// <summary>
	/// Owns the annotation items of one chart. Each item is placed twice in data coordinates:
	/// datxpt/datypt give the marker or ruler lines, and datx/daty give the label centre. This
	/// keeps items in place when the axes rescale. List order is drawing order: later items are
	/// drawn on top, and the hit tests scan from the end so the topmost item wins.
	/// </summary>
	public class Annotations
	{
		public enum AnnotType { NORMAL, TOOLTIP, START, END, HORIZ_RULER, EVENT_TOOLTIP, VERT_RULER};

		public delegate bool			EventActiveFunc(int eveid);

		public class AnnotationItem
		{
			/// <summary>
			/// The fields below are written through the annotation file and reloaded from it, so
			/// their meaning has to stay the same for items that are already saved.
			/// </summary>
			public int					afid;
			public AnnotType			type;
			public int					evid;
			/// <summary>
			/// For rulers this holds "header\r\nbody". The header is the measured span, rebuilt on
			/// every ruler move; the body is the user's text. Code that splits or rebuilds it
			/// relies on the first "\r\n" being the separator.
			/// </summary>
			public string				str;
			public string				chan;
			public string 				pagedef;
			public int 					chidx;
			public double 				datx;
			/// <summary>
			/// For TOOLTIP and EVENT_TOOLTIP, datxpt/datypt are the data point the marker sits on.
			/// For HORIZ_RULER, they are the x values of the two vertical lines. For VERT_RULER,
			/// they are the y values of the two horizontal lines.
			/// </summary>
			public double 				daty;
			public double 				datxpt;
			public double				datypt;
			public int 					markerxoffset;
			/// <summary>
			/// x, y and size are the label's last drawn box in chart pixels, written by DrawLabels
			/// and read by OnLabel. They are stale until the first paint.
			/// </summary>
			public int					x;
			public int 					y;
			public bool					visible = true;
			public Size 				size;
			/// <summary>
			/// -1 means the item is neither drawn nor hit-tested on the current chart.
			/// RefreshLabels recomputes it on every paint.
			/// </summary>
			public int 					groupindex;
		};
		public List<AnnotationItem>		m_AnnotList;

		private bool					m_AnnotMoveActive = false;
		private int						m_AnnotMoveID = -1;
		private Point					m_AnnotMoveStart;
		private double 					m_AnnotMoveDatX, m_AnnotMoveDatY;
		private int 					m_AnnotMoveOffX, m_AnnotMoveOffY;

		/// <summary>
		/// This is an index into m_AnnotList, not an id. Any insert, removal or reorder shifts what
		/// it points to, so it only stays valid until the list changes again.
		/// </summary>
		private int						m_AnnotEditID = -1;
		private int						m_AnnotX, m_AnnotY;

		private string					m_OrigAnnot = "";

		private System.Windows.Forms.Cursor m_OrigCursor;
		private bool					m_HandCursor = false;
		private Font					m_LabelFont;

		private string					m_LastTTStr = "";
		private string					m_LastTTChan = "";
		private int						m_LastTTEVID;
		private int						m_EventID = -1;
		private double					m_LastTTX;
		private double					m_LastTTY;
		private int						m_LastTTGroupID;

		/// <summary>
		/// While true, a ruler is being drawn out. Every mouse move drags its second line until
		/// "End Ruler" is chosen, and label clicks are ignored.
		/// </summary>
		private bool					m_RulerMode = false;

		private AnnotationFile.ChartID		m_ChartID;

		private string					m_PageDef = "";
		private int						m_ChIdx = -1;

		private bool					m_RulerMoveActive = false;
		private int						m_RulerMoveID = -1;
		/// <summary>
		/// This is an index into m_AnnotList for the ruler being created or dragged. m_RulerMoveID
		/// selects which of its two lines moves: 0 for datxpt, 1 for datypt.
		/// </summary>
		private int						m_RulerActiveID = -1;

		private Color					m_HorizRulerColor = Color.Red;
		private Color					m_VertRulerColor = Color.Blue;
		private float					m_RulerWidth = 3;
		private Pen						m_HorizRulerPen;
		private Pen						m_VertRulerPen;

		private string					m_HorizUnit = "ms";
		private string					m_VertUnit = "ms";
		private int						m_DecPlaces = 1;
		private float					m_XScaleMult = 1F;

		private bool					m_DisableRuler;

		private C1.Win.C1Chart.C1Chart	m_Chart;
		private bool					m_UseDateTime;
		private TextBox					AnnotEdit;
		private ContextMenuStrip		contextMenuStrip1;

		private bool					m_EventIDType = false;
		private EventActiveFunc			m_EventActive = null;

		public Annotations(C1.Win.C1Chart.C1Chart ch, bool usedatetime, TextBox annotedit, ContextMenuStrip cms)
		{
			m_Chart = ch;
			m_UseDateTime = usedatetime;
			AnnotEdit = annotedit;
			contextMenuStrip1 = cms;

			m_AnnotList = new List<AnnotationItem>();

			m_HorizRulerPen = new Pen(m_HorizRulerColor);
			m_HorizRulerPen.Width = m_RulerWidth;
			m_VertRulerPen = new Pen(m_VertRulerColor);
			m_VertRulerPen.Width = m_RulerWidth;

			//	Set default font used for tooltip and menus
			m_LabelFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular);
		} //	end of SiteAnalyzer.Annotations

		////////////////////////////////////////////////////////////////////////////
		//	Interface routines
		////////////////////////////////////////////////////////////////////////////

		public void EnableRuler(bool stat)
		{
			m_DisableRuler = !stat;
		} //	end of EnableRuler

		public void SetEventActiveFunc(EventActiveFunc f)
		{
			m_EventIDType = true;
			m_EventActive = f;
		} //	end of SetEventActiveFunc

		public void SetHorizUnit(string str)
		{
			m_HorizUnit = str;
		} //	end of SetHorizUnit

		public void SetVertUnit(string str)
		{
			m_VertUnit = str;
		} //	end of SetVertUnit

		public void SetChart(C1.Win.C1Chart.C1Chart ch)
		{
			m_Chart = ch;
		} //	end of SetChart

		public void SetPageDef(string pagedef, int chidx)
		{
			m_PageDef = pagedef;
			m_ChIdx = chidx;
		} //	end of SetPageDef

		public void SetVerRulerDecPlaces(int ct)
		{
			m_DecPlaces = ct;
		} //	end of SetVerRulerDecPlaces

		public void SetXScaleMult(float mult)
		{
			m_XScaleMult = mult;
		} //	end of SetXScaleMult

		////////////////////////////////////////////////////////////////////////////
		//	Helper routines
		////////////////////////////////////////////////////////////////////////////

		private bool FindChannel(C1.Win.C1Chart.C1Chart ch, string chan, ref int groupidx)
		{
			int m, n;
			for (m = 0; m < ch.ChartGroups.Count; m++)
			{
				for (n = 0; n < ch.ChartGroups[m].ChartData.SeriesList.Count; n++)
				{
					C1.Win.C1Chart.ChartDataSeries cds;
					cds = ch.ChartGroups[m].ChartData.SeriesList[n];

					if (cds.Label == chan)
					{
						groupidx = m;
						return true;
					}
				}
			}

			return false;
		} //	end of FindChannel

		/// <summary>
		/// Find all the annot list items for the given chart and add them to the annotation list
		/// </summary>
		public void RefreshLabels(C1.Win.C1Chart.C1Chart ch)
		{
			if (m_AnnotList == null)
				return;

			int i;
			for (i = 0; i < m_AnnotList.Count; i++)
			{
				// Reset first, so any type not matched below, such as START and END, stays hidden.
				m_AnnotList[i].groupindex = -1;

				if (m_AnnotList[i].type == AnnotType.TOOLTIP)
				{
					//	Find channel name
					int groupidx = 0;
					if (FindChannel(ch, m_AnnotList[i].chan, ref groupidx))
						m_AnnotList[i].groupindex = groupidx;
				}
				else if (m_AnnotList[i].type == AnnotType.NORMAL)
				{
					m_AnnotList[i].groupindex = 0;
				}
				else if (m_AnnotList[i].type == AnnotType.HORIZ_RULER)
				{
					m_AnnotList[i].groupindex = 0;
				}
				else if (m_AnnotList[i].type == AnnotType.VERT_RULER)
				{
					m_AnnotList[i].groupindex = 0;
				}
				else if (m_AnnotList[i].type == AnnotType.EVENT_TOOLTIP)
				{
					//	Event tooltips
					if (m_EventActive !=  null && m_EventActive.Invoke(m_AnnotList[i].evid))
						m_AnnotList[i].groupindex = 0;
				}
			}
		}	//	end of RefreshLabels

		////////////////////////////////////////////////////////////////////////////
		//	Context menu event handlers
		////////////////////////////////////////////////////////////////////////////

		public void DropTooltip_Click(object sender, EventArgs e)
		{
			// An empty string means no tooltip has been seen since the last drop or clear, so
			// there is nothing to pin.
			if (m_LastTTStr == "")
				return;

			AnnotationItem dt;
			dt = AlveLix.MainForm.m_AnnotFile.GetNewAnnotItem(m_ChartID);

			if (m_EventIDType)
				dt.type = AnnotType.EVENT_TOOLTIP;
			else
				dt.type = AnnotType.TOOLTIP;
			dt.str = m_LastTTStr;
			dt.chan = m_LastTTChan;
			dt.evid = m_LastTTEVID;
			
			dt.pagedef = m_PageDef;
			dt.chidx = m_ChIdx;
			
			dt.datxpt = m_LastTTX;
			dt.datypt = m_LastTTY;
			Size sz = new Size();
			GetLabelSize(m_LastTTStr, ref sz);
			dt.size.Height = sz.Height;
			dt.size.Width = sz.Width;

			//	Find the nearest free coordinate, within the plot area, for the label. The marker will be put at the original position.
			int plotx = 0, ploty = 0;
			int groupidx;
			groupidx = m_LastTTGroupID;
			if (!m_Chart.ChartGroups[groupidx].DataCoordToCoord(m_LastTTX, m_LastTTY, ref plotx, ref ploty))
				return;

			int pltplotx = m_Chart.ChartArea.PlotArea.Location.X;
			int pltploty = m_Chart.ChartArea.PlotArea.Location.Y;
			int pltplotw = m_Chart.ChartArea.PlotArea.Size.Width;
			int pltploth = m_Chart.ChartArea.PlotArea.Size.Height;
			
			int absright = pltplotx+pltplotw;
			int abstop = pltploty;
			int absbottom = abstop+pltploth;

			if (plotx+sz.Width > absright)
				plotx = absright - sz.Width;
			if (ploty+sz.Height/2 > absbottom)
				ploty = absbottom - sz.Height/2;
			else if (ploty-sz.Height/2 < abstop)
				ploty = abstop + sz.Height/2;

			//	Now adjust plotx, ploty to be the center of the tooltip box
			plotx += sz.Width/2;

			double datx = 0, daty = 0;
			if (!m_Chart.ChartGroups[groupidx].CoordToDataCoord(plotx, ploty, ref datx, ref daty))
				return;

			dt.datx = datx;
			dt.daty = daty;

			// Consumes the tooltip so the same one cannot be dropped twice.
			m_LastTTStr = "";

			//	Add tooltip to annotation list for this chart
			m_AnnotList.Add(dt);
			this.RefreshLabels(m_Chart);

			AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(dt);

			m_Chart.Invalidate();
		} //	end of DropTooltip_Click

		/// <summary>
		/// Opens the edit box at the click and creates an empty NORMAL item straight away, so
		/// AnnotEdit_Leave has an index to fill in. If the text is left empty, Leave deletes the
		/// item again.
		/// </summary>
		private void NewAnnotation_Click(object sender, EventArgs e)
		{
			// The box is in parent coordinates, while m_AnnotX/m_AnnotY are chart-relative. Only Y
			// is offset by the chart's Location; X is not.
			AnnotEdit.Location = new Point(m_AnnotX, m_Chart.Location.Y+m_AnnotY);
			AnnotEdit.Text = "";
			AnnotEdit.Visible = true;
			// Visible is set before resizing because the size comes from the box's own Graphics.
			ResizeTextBox(AnnotEdit);
			AnnotEdit.Visible = true;
			AnnotEdit.Focus();
			AnnotEdit.SelectionStart = AnnotEdit.Text.Length;

			Size sz = new Size();
			GetLabelSize("", ref sz);

			double datx = 0, daty = 0;
			if (!m_Chart.ChartGroups[0].CoordToDataCoord(m_AnnotX+sz.Width/2, m_AnnotY, ref datx, ref daty))
				return;

			AnnotationItem ann;
			ann = AlveLix.MainForm.m_AnnotFile.GetNewAnnotItem(m_ChartID);
			ann.type = AnnotType.NORMAL;
			ann.str = "";
			ann.evid = m_EventID;
			ann.chan = "";
			ann.pagedef = m_PageDef;
			ann.chidx = m_ChIdx;
			ann.datx = datx;
			ann.daty = daty;
			// The new item becomes the edit target. Its index equals the count before it is added.
			m_AnnotEditID = m_AnnotList.Count;
			m_AnnotList.Add(ann);
			this.RefreshLabels(m_Chart);

			AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(ann);

			m_Chart.Invalidate();
		} //	end of NewAnnotation_Click

		/// <summary>
		/// Creates a ruler with both lines at the clicked position, then drags the second line
		/// (m_RulerMoveID = 1) in ruler mode until the user ends it. The item is added before
		/// coordinate conversion, so it stays in the list even if conversion fails.
		/// </summary>
		private void StartRuler(AnnotType annottype)
		{
			AnnotationItem rl = AlveLix.MainForm.m_AnnotFile.GetNewAnnotItem(m_ChartID);
			rl.type = annottype;
			rl.str = "";
			rl.evid = m_EventID;
			rl.chan = "";
			rl.pagedef = m_PageDef;
			rl.chidx = m_ChIdx;

			Size szhoriz = new Size(), szhorizheader = new Size(), szhorizbody = new Size();
			GetRulerLabelSize(rl.str, "", ref szhoriz, ref szhorizheader, ref szhorizbody);

			int endrulidx = m_AnnotList.Count;

			m_RulerActiveID = endrulidx;
			m_AnnotList.Add(rl);

			double datx = 0, daty = 0;
			if (!m_Chart.ChartGroups[0].CoordToDataCoord(m_AnnotX, m_AnnotY, ref datx, ref daty))
				return;

			// A horizontal ruler measures along x, so both lines take the clicked x. A vertical
			// ruler uses y.
			if (annottype == AnnotType.HORIZ_RULER)
				m_AnnotList[endrulidx].datxpt = m_AnnotList[endrulidx].datypt = datx;
			else
				m_AnnotList[endrulidx].datxpt = m_AnnotList[endrulidx].datypt = daty;

			if (!m_Chart.ChartGroups[0].CoordToDataCoord(m_AnnotX + szhoriz.Width/2, m_AnnotY, ref datx, ref daty))
				return;

			rl.datx = datx;
			rl.daty = daty;

			m_RulerMode = true;
			m_RulerMoveID = 1;

			AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(rl);

			m_Chart.Invalidate();
		} //	end of StartRuler

		private void StartHorizRuler_Click(object sender, EventArgs e)
		{
			StartRuler(AnnotType.HORIZ_RULER);
		} //	end of StartHorizRuler_Click

		private void StartVertRuler_Click(object sender, EventArgs e)
		{
			StartRuler(AnnotType.VERT_RULER);
		} //	end of StartVertRuler_Click

		/// <summary>
		/// Escape restores the text as it was before editing, then moves focus to the chart. The
		/// Leave handler then commits that restored text.
		/// </summary>
		public void AnnotEdit_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				// A ruler's text box shows only the body, after the first "\r\n", so only that
				// part is restored here. Without a separator the box is emptied.
				if (m_AnnotList[m_AnnotEditID].type == AnnotType.HORIZ_RULER || m_AnnotList[m_AnnotEditID].type == AnnotType.VERT_RULER)
				{
					//	Field has the vert ruler label
					int split = m_OrigAnnot.IndexOf("\r\n");
					if (split > 0)
						AnnotEdit.Text = m_OrigAnnot.Substring(split+2);
					else
						AnnotEdit.Text = "";
				}
				else
					AnnotEdit.Text = m_OrigAnnot;

				m_Chart.Focus();
			}
		} //	end of AnnotEdit_KeyDown

		/// <summary>
		/// Commits the edit. An empty NORMAL label is deleted from both the file and the list.
		/// Other items keep their text, even when it is empty.
		/// </summary>
		public void AnnotEdit_Leave(object sender, EventArgs e)
		{
			AnnotEdit.Visible = false;
			if (AnnotEdit.Text.Trim() == "" && m_AnnotList[m_AnnotEditID].type == AnnotType.NORMAL)
			{
				//	Main label is empty, delete it
				AlveLix.MainForm.m_AnnotFile.DeleteAnnotItem(m_AnnotList[m_AnnotEditID]);

				m_AnnotList.RemoveAt(m_AnnotEditID);
				this.RefreshLabels(m_Chart);
			}
			else
			{
				if (m_AnnotList[m_AnnotEditID].type == AnnotType.HORIZ_RULER || m_AnnotList[m_AnnotEditID].type == AnnotType.VERT_RULER)
				{
					//	Update main label, keep the horiz ruler label, include the edited vert ruler label
					string horizlbl = AnnotEdit.Text;
					// The header is rebuilt by ruler moves and is never edited, so the old header
					// is kept and the edited text becomes the body.
					string vertlbl = m_OrigAnnot;
					int split = m_OrigAnnot.IndexOf("\r\n");
					if (split > 0)
						vertlbl = m_OrigAnnot.Remove(split);
					m_AnnotList[m_AnnotEditID].str = vertlbl + "\r\n" + horizlbl;
					m_AnnotList[m_AnnotEditID].size.Width = AnnotEdit.Size.Width;
					m_AnnotList[m_AnnotEditID].size.Height = AnnotEdit.Size.Height;
				}
				else
				{
					//	Update main label
					m_AnnotList[m_AnnotEditID].str = AnnotEdit.Text;
					m_AnnotList[m_AnnotEditID].size.Width = AnnotEdit.Size.Width;
					m_AnnotList[m_AnnotEditID].size.Height = AnnotEdit.Size.Height;
				}

				//	Black marker stays in place, move white label
				int plotx, ploty;
				plotx = AnnotEdit.Location.X + AnnotEdit.Size.Width/2;
				ploty = AnnotEdit.Location.Y - m_Chart.Location.Y + AnnotEdit.Size.Height/2;

				double datx = 0, daty = 0;
				if (!m_Chart.ChartGroups[m_AnnotList[m_AnnotEditID].groupindex].CoordToDataCoord(plotx, ploty, ref datx, ref daty))
					return;

				m_AnnotList[m_AnnotEditID].datx = datx;
				m_AnnotList[m_AnnotEditID].daty = daty;

				AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(m_AnnotList[m_AnnotEditID]);
			}

			m_Chart.Invalidate();
		} //	end of AnnotEdit_Leave

		//	Jul 2023
		private void AnnotEdit_Click(object sender, EventArgs e)
		{
			//	Plot pos. for the active annotation item
			double datx = m_AnnotList[m_AnnotEditID].datx;
			double daty = m_AnnotList[m_AnnotEditID].daty;

			//	Plot pos. is center of label string
			int plotx = 0, ploty = 0;
			m_Chart.ChartGroups[m_AnnotList[m_AnnotEditID].groupindex].DataCoordToCoord(datx, daty, ref plotx, ref ploty);

			int editx, edity;
			editx = plotx - m_AnnotList[m_AnnotEditID].size.Width/2;
			edity = m_Chart.Location.Y + ploty - m_AnnotList[m_AnnotEditID].size.Height/2;

			AnnotEdit.Location = new Point(editx, edity);

			m_OrigAnnot = m_AnnotList[m_AnnotEditID].str;
			if (m_AnnotList[m_AnnotEditID].type == AnnotType.HORIZ_RULER || m_AnnotList[m_AnnotEditID].type == AnnotType.VERT_RULER)
			{
				//	Annotation text is stacked, vert over horiz. The vert label was merged into the main text and modified.
				//	Just show what was originally intended
				int split = m_AnnotList[m_AnnotEditID].str.IndexOf("\r\n");
				string horizlbl = "";
				if (split >= 0)
					horizlbl = m_AnnotList[m_AnnotEditID].str.Substring(split+2);
				AnnotEdit.Text = horizlbl;
			}
			else
				AnnotEdit.Text = m_AnnotList[m_AnnotEditID].str;
			AnnotEdit.Visible = true;
			ResizeTextBox(AnnotEdit);
			AnnotEdit.Visible = true;
			AnnotEdit.Focus();
			AnnotEdit.SelectionStart = AnnotEdit.Text.Length;

			m_Chart.Invalidate();
		} //	end of AnnotEdit_Click

		//	Oct 2024
		private void AnnotDelete_Click(object sender, EventArgs e)
		{
			string msgheader = "";
			if (m_AnnotList[m_AnnotEditID].type == AnnotType.TOOLTIP)
				msgheader = "Delete Tooltip?";
			else if (m_AnnotList[m_AnnotEditID].type == AnnotType.NORMAL)
				msgheader = "Delete Annotation?";
			else if (m_AnnotList[m_AnnotEditID].type == AnnotType.HORIZ_RULER || m_AnnotList[m_AnnotEditID].type == AnnotType.VERT_RULER)
				msgheader = "Delete Ruler?";

			DialogResult msgresult = MessageBox.Show(msgheader + "\n" + m_AnnotList[m_AnnotEditID].str, msgheader, MessageBoxButtons.YesNo);
			if (msgresult == DialogResult.No)
				return;

			AlveLix.MainForm.m_AnnotFile.DeleteAnnotItem(m_AnnotList[m_AnnotEditID]);

			m_AnnotList.RemoveAt(m_AnnotEditID);
			this.RefreshLabels(m_Chart);

			m_Chart.Invalidate();
		} //	end of AnnotDelete_Click

		private void AnnotRedraw_Click(object sender, EventArgs e)
		{
			//	Black marker gets redrawn at the new calculated x/y position in the plot area on DataChanged()
			//	Blue label stays in place, may need adjustment if it'd be outside plot area

			int plotx=0, ploty=0;
			int groupidx;
			groupidx = m_LastTTGroupID;
			if (!m_Chart.ChartGroups[groupidx].DataCoordToCoord(m_AnnotList[m_AnnotEditID].datxpt, m_AnnotList[m_AnnotEditID].datypt, ref plotx, ref ploty))
				return;

			//	Apply marker offset to horiz position
			plotx += m_AnnotList[m_AnnotEditID].markerxoffset;

			Size sz = new Size();
			GetLabelSize(m_AnnotList[m_AnnotEditID].str, ref sz);

			//	All safer with size vars, but OK to use coord vars as shorthand for now
			int absright = m_Chart.ChartArea.PlotArea.Location.X+m_Chart.ChartArea.PlotArea.Size.Width;
			int abstop = m_Chart.ChartArea.PlotArea.Location.Y;
			int absbottom = abstop+m_Chart.ChartArea.PlotArea.Size.Height;

			if (plotx+sz.Width > absright)
				plotx = absright - sz.Width;
			if (ploty+sz.Height/2 > absbottom)
				ploty = absbottom - sz.Height/2;
			else if (ploty-sz.Height/2 < abstop)
				ploty = abstop + sz.Height/2;

			//	Now adjust plotx, ploty to be the center of the tooltip box
			plotx += sz.Width/2;

			double datx = 0, daty = 0;
			if (!m_Chart.ChartGroups[groupidx].CoordToDataCoord(plotx, ploty, ref datx, ref daty))
				return;
			m_AnnotList[m_AnnotEditID].datx = datx;
			m_AnnotList[m_AnnotEditID].daty = daty;

			AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(m_AnnotList[m_AnnotEditID]);

			m_Chart.Invalidate();
		} //	end of AnnotRedraw_Click

		/// <summary>
		/// Returns the index of the annotation marker that the screen coordinate falls within
		/// </summary>
		private int OnMarker(int x, int y)
		{
			if (m_AnnotList == null)
				return -1;
			
			for (int i = m_AnnotList.Count-1; i >= 0; i--)
			{
				if (m_AnnotList[i].groupindex >= 0 && m_AnnotList[i].visible)
				{
					int plotx = 0, ploty = 0;
					m_Chart.ChartGroups[m_AnnotList[i].groupindex].DataCoordToCoord(m_AnnotList[i].datxpt, m_AnnotList[i].datypt, ref plotx, ref ploty);

					plotx += m_AnnotList[i].markerxoffset;

					Size szmarkeronly = AlveLix.MainForm.AnnotMarker.Size;
					int w = szmarkeronly.Width;
					int h = szmarkeronly.Height;

					if (x >= plotx-w/2 && x <= plotx+w/2 && y >= ploty-h/2 && y <= ploty+h/2)
						return i;
				}
			}
			return -1;
		} //	end of OnMarker

		/// <summary>
		/// Returns the index of the annotation label that the screen coordinate falls within
		/// </summary>
		private int OnLabel(int x, int y)
		{
			if (m_AnnotList == null)
				return -1;
			
			for (int i = m_AnnotList.Count-1; i >= 0; i--)
			{
				if (m_AnnotList[i].groupindex >= 0 && m_AnnotList[i].visible)
				{
					int plotx, ploty;
					plotx = m_AnnotList[i].x;
					ploty = m_AnnotList[i].y;

					int w = m_AnnotList[i].size.Width;
					int h = m_AnnotList[i].size.Height;

					if (x >= plotx && x <= plotx+w && y >= ploty && y <= ploty+h)
						return i;
				}
			}
			return -1;
		} //	end of OnLabel

		/// <summary>
		/// Returns the annot list index (rulerid lefr/bottom or top/right pin) if the mouse pos touches a horiz or vert ruler
		/// as a return value. rulerid set to the pin identifer, -1 if no match
		/// </summary>
		private int OnRuler(int x, int y, ref int rulerid)
		{
			if (m_AnnotList == null)
				return -1;

			//	Margin to horiz ruler which already starts and ends at plot area border
			int annottouch = 2;
			int groupindex = 0;
			int plotx=0;
			int ploty=0;

			rulerid = -1;

			for (int i = 0; i < m_AnnotList.Count; i++)
			{
				int rulidx = i;

				if (m_AnnotList[rulidx].type == AnnotType.HORIZ_RULER)
				{
					double daty;

					//	The left vert line
					daty = 0;
					m_Chart.ChartGroups[groupindex].DataCoordToCoord(m_AnnotList[rulidx].datxpt, daty, ref plotx, ref ploty);
					if (x >= plotx-annottouch && x <= plotx+annottouch)
					{
						rulerid = 0;
						return rulidx;
					}

					//	The right vert line
					daty = 0;
					m_Chart.ChartGroups[groupindex].DataCoordToCoord(m_AnnotList[rulidx].datypt, daty, ref plotx, ref ploty);
					if (x >= plotx-annottouch && x <= plotx+annottouch)
					{
						rulerid = 1;
						return rulidx;
					}
				}

				if (m_AnnotList[rulidx].type == AnnotType.VERT_RULER)
				{
					double datx;

					//	The top horiz line
					datx = 0;
					m_Chart.ChartGroups[groupindex].DataCoordToCoord(datx, m_AnnotList[rulidx].datxpt, ref plotx, ref ploty);
					if (y >= ploty-annottouch && y <= ploty+annottouch)
					{
						rulerid = 0;
						return rulidx;
					}

					//	The bottom horiz line
					datx = 0;
					m_Chart.ChartGroups[groupindex].DataCoordToCoord(datx, m_AnnotList[rulidx].datypt, ref plotx, ref ploty);
					if (y >= ploty-annottouch && y <= ploty+annottouch)
					{
						rulerid = 1;
						return rulidx;
					}
				}
			}
			return -1;
		} //	end of OnRuler

		/// <summary>
		/// Moving the item to index 0 makes it draw first, so everything else covers it.
		/// m_AnnotEditID is not updated and now points at whatever has moved into that slot.
		/// </summary>
		private void SendToBack_Click(object sender, EventArgs e)
		{
			//	First, stash away what will be made last
			AnnotationItem ai = m_AnnotList[m_AnnotEditID];

			//	Remove it from the orig pos
			m_AnnotList.RemoveAt(m_AnnotEditID);
			
			//	Put it in at the front
			m_AnnotList.Insert(0, ai);	
			this.RefreshLabels(m_Chart);

			m_Chart.Invalidate();
		} //	end of SendToBack_Click

		/// <summary>
		/// Drawn last means on top. The hit tests also find it first because they scan from the
		/// end.
		/// </summary>
		private void BringToFront_Click(object sender, EventArgs e)
		{
			//	First, stash away what will be made first (back is the default)
			AnnotationItem ai = m_AnnotList[m_AnnotEditID];

			//	Remove it from the orig pos
			m_AnnotList.RemoveAt(m_AnnotEditID);
			
			//	Put it at the end - front is the last overlay to be drawn
			m_AnnotList.Add(ai);	
			this.RefreshLabels(m_Chart);

			m_Chart.Invalidate();
		} //	end of BringToFront_Click

		private void DeleteRuler_Click(object sender, EventArgs e)
		{
			DialogResult msgresult = MessageBox.Show("Delete Ruler?" + "\n" + m_AnnotList[m_RulerActiveID].str, "Delete Ruler?", MessageBoxButtons.YesNo);
			if (msgresult == DialogResult.No)
				return;

			AlveLix.MainForm.m_AnnotFile.DeleteAnnotItem(m_AnnotList[m_RulerActiveID]);

			m_AnnotList.RemoveAt(m_RulerActiveID);
			this.RefreshLabels(m_Chart);

			m_Chart.Invalidate();
		} //	end of DeleteRuler_Click

		/// <summary>
		/// Leaving ruler mode freezes the ruler where it is and saves it. Saving happens only here
		/// or on mouse up.
		/// </summary>
		private void EndRuler_Click(object sender, EventArgs e)
		{
			//	Stop responding to mouse moves
			m_RulerMode = false;

			AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(m_AnnotList[m_RulerActiveID]);

			m_Chart.Invalidate();
		} //	end of EndRuler_Click

		/// <summary>
		/// A left click starts a drag and records where the cursor grabbed the label relative to
		/// its centre, so the label does not jump under the cursor. A right click fills the context
		/// menu; Annot_MouseDown has already cleared it.
		/// </summary>
		private void Label_Click(MouseEventArgs e, int annotid)
		{
			if (e.Button == MouseButtons.Left)
			{
				//	Start annotation move
				m_AnnotMoveActive = true;
				m_AnnotMoveStart = new Point(e.X, e.Y);
				m_AnnotMoveDatX = m_AnnotList[annotid].datx;
				m_AnnotMoveDatY = m_AnnotList[annotid].daty;

				//	Compute relative mouse offset from centre of label
				//	Center of label is given by datx, daty
				int plotx = 0, ploty = 0;
				m_Chart.ChartGroups[m_AnnotList[annotid].groupindex].DataCoordToCoord(m_AnnotList[annotid].datx, m_AnnotList[annotid].daty, ref plotx, ref ploty);

				m_AnnotMoveID = annotid;
				m_AnnotMoveOffX = e.X - plotx;
				m_AnnotMoveOffY = e.Y - ploty;
			}
			else if (e.Button == MouseButtons.Right)
			{
				m_AnnotEditID = annotid;
				contextMenuStrip1.Items.Add("Delete", null, AnnotDelete_Click);
				contextMenuStrip1.Items.Add("Edit", null, AnnotEdit_Click);
				contextMenuStrip1.Items.Add("-", null, null);
				contextMenuStrip1.Items.Add("Bring To Front", null, BringToFront_Click);
				contextMenuStrip1.Items.Add("Send To Back", null, SendToBack_Click);
			}
		} //	end of Label_Click

		/// <summary>
		/// In ruler mode a left click does nothing, because the active ruler is already following
		/// the mouse.
		/// </summary>
		private void Ruler_Click(MouseEventArgs e, int rulerid, int rulerannotid)
		{
			if (e.Button == MouseButtons.Left && m_RulerMode == false)
			{
				m_RulerMoveActive = true;
				m_RulerMoveID = rulerid;
				m_RulerActiveID = rulerannotid;

				m_Chart.Invalidate();
			}
			else if (e.Button == MouseButtons.Right)
			{
				if (m_RulerMode == true)
					contextMenuStrip1.Items.Add("End Ruler", null, EndRuler_Click);
				else
				{
					m_RulerActiveID = rulerannotid;
				
					contextMenuStrip1.Items.Add("Delete Ruler", null, DeleteRuler_Click);
				}
			}
		} //	end of Ruler_Click

		private void Marker_Click(MouseEventArgs e, int annotid)
		{
			if (e.Button == MouseButtons.Left)
			{
				//	Do nothing on left-click
			}
			else if (e.Button == MouseButtons.Right)
			{
				m_AnnotEditID = annotid;
				contextMenuStrip1.Items.Add("Delete", null, AnnotDelete_Click);
				contextMenuStrip1.Items.Add("Redraw", null, AnnotRedraw_Click);
			}
		} //	end of Marker_Click

		private bool InChartArea(C1.Win.C1Chart.C1Chart ch, int x, int y)
		{
			int ptx = ch.ChartArea.PlotArea.Location.X;
			int pty = ch.ChartArea.PlotArea.Location.Y;
			int len = ch.ChartArea.PlotArea.Size.Width;
			int ht = ch.ChartArea.PlotArea.Size.Height;

			int xleft = ptx;
			int xright = ptx+len;
			int ytop = pty;
			int ybottom = pty+ht;

			if (x >= xleft && x <= xright && y >= ytop && y <= ybottom)
				return true;
			return false;
		} //	end of InChartArea

		/// <summary>
		/// Rebuilds the context menu on every press. Precedence is label, then ruler line, then
		/// marker (right button only), then empty plot space. Returns true when the press was
		/// consumed; otherwise it returns whether ruler mode is on, so the chart ignores clicks
		/// while a ruler is being drawn out.
		/// </summary>
		public bool Annot_MouseDown(MouseEventArgs e)
		{
			//	The old items are disposed: a text box only removed from the menu is still painted.
			while (contextMenuStrip1.Items.Count > 0)
				contextMenuStrip1.Items[0].Dispose();

			//	AutoSize for contextMenuStrip1 will set the size of the menu as big as it needs to be
			contextMenuStrip1.AutoSize = true;
			contextMenuStrip1.ShowImageMargin = false;
			contextMenuStrip1.ShowCheckMargin = false;

			Color altcolor = new Color();
			altcolor = Color.FromArgb(240, 240, 240);	//	#FFF0F0F0
			contextMenuStrip1.BackColor = altcolor;

			int annotid = OnLabel(e.X, e.Y);
			int rulerid = -1;
			int rulerannotid = OnRuler(e.X, e.Y, ref rulerid);
			int markerid = OnMarker(e.X, e.Y);

			if (annotid >= 0 && m_RulerMode == false)
			{
				Label_Click(e, annotid);
				return true;
			}
			else if (rulerid >= 0)
			{
				Ruler_Click(e, rulerid, rulerannotid);
				return true;
			}
			else if (markerid >= 0 && e.Button == MouseButtons.Right)
			{
				Marker_Click(e, markerid);
				return true;
			}
			else if (e.Button == MouseButtons.Right && InChartArea(m_Chart, e.X, e.Y) && m_Chart.ChartGroups[0].ChartData.SeriesList.Count > 0)
			{
				if (m_RulerMode == true)
					contextMenuStrip1.Items.Add("End Ruler", null, EndRuler_Click);
				else
				{
					contextMenuStrip1.Items.Add("Drop Tooltip", null, DropTooltip_Click);
					contextMenuStrip1.Items.Add("New Annotation", null, NewAnnotation_Click);
					if (m_DisableRuler == false)
					{
						contextMenuStrip1.Items.Add("Horiz Ruler", null, StartHorizRuler_Click);
						contextMenuStrip1.Items.Add("Vert Ruler", null, StartVertRuler_Click);
					}

					// Remembered for the menu handlers, which run later, after the mouse has
					// moved.
					m_AnnotX = e.X;
					m_AnnotY = e.Y;
				}
				return true;
			}

			return m_RulerMode;
		} //	end of Annot_MouseDown

		/// <summary>
		/// Moves the label centre to the cursor minus the grab offset, then clamps it so the box
		/// stays in the plot area. The item is saved on mouse up, not here.
		/// </summary>
		private void HandleLabelMove(MouseEventArgs e)
		{		
			//	Calculate where the given annot is to be moved within the plot area (incomplete: actually we're moving the box center only!)
			double datx = 0, daty = 0;
			int groupidx = m_AnnotList[m_AnnotMoveID].groupindex;

			int tgtx;
			int tgty;

			tgtx = e.X-m_AnnotMoveOffX;
			tgty = e.Y-m_AnnotMoveOffY;

			//	Compute new datx, daty
			if (!m_Chart.ChartGroups[groupidx].CoordToDataCoord(tgtx, tgty, ref datx, ref daty))
				return;

			//	Ensure label doesn't cross plot area border
			int annotsizew = m_AnnotList[m_AnnotMoveID].size.Width;
			int xleft = m_Chart.ChartArea.PlotArea.Location.X + annotsizew/2;
			int xright = xleft-1+m_Chart.ChartArea.PlotArea.Size.Width - annotsizew;
			int annotsizeh = m_AnnotList[m_AnnotMoveID].size.Height;
			int ytop = m_Chart.ChartArea.PlotArea.Location.Y + annotsizeh/2;
			int ybottom = ytop+m_Chart.ChartArea.PlotArea.Size.Height - annotsizeh;

			int plotx = 0, ploty = 0;

			//	Rescale the new coords to get new x, y for label
			if (!m_Chart.ChartGroups[m_AnnotList[m_AnnotMoveID].groupindex].DataCoordToCoord(datx, daty, ref plotx, ref ploty))
				return;
			
			if (plotx < xleft)
				plotx = xleft;
			else if (plotx > xright)
				plotx = xright;

			if (ploty < ytop)
				ploty = ytop;
			else if (ploty > ybottom)
				ploty = ybottom;

			//	Recalculate new coords from x, y
			if (!m_Chart.ChartGroups[m_AnnotList[m_AnnotMoveID].groupindex].CoordToDataCoord(plotx, ploty, ref datx, ref daty))
				return;

			//	Save
			m_AnnotMoveDatX = datx;
			m_AnnotMoveDatY = daty;
			m_AnnotList[m_AnnotMoveID].datx = m_AnnotMoveDatX;
			m_AnnotList[m_AnnotMoveID].daty = m_AnnotMoveDatY;

			m_Chart.Invalidate();
		} //	end of HandleLabelMove

		/// <summary>
		/// Moves the selected ruler line to the cursor, keeping it inside the plot area, and
		/// rewrites the header with the new span while keeping the body.
		/// </summary>
		private void HandleRulerMove(MouseEventArgs e)
		{
			double datx = 0, daty = 0;

			//	Respect the ruler body boundary
			int annottouch = 2;
			int plotx = e.X;
			int ploty = e.Y;

			if (m_AnnotList[m_RulerActiveID].type == AnnotType.HORIZ_RULER)
			{
				int xleft = m_Chart.ChartArea.PlotArea.Location.X + annottouch;
				int xright = xleft+m_Chart.ChartArea.PlotArea.Size.Width - annottouch;

				if (e.X < xleft)
					plotx = xleft;
				else if (e.X > xright)
					plotx = xright;
			}
			else
			{
				int ytop = m_Chart.ChartArea.PlotArea.Location.Y;
				int ybottom = ytop+m_Chart.ChartArea.PlotArea.Size.Height;

				if (e.Y < ytop)
					ploty = ytop;
				else if (e.Y > ybottom)
					ploty = ybottom;
			}

			//	Rescale the new coords to get new x, y for label
			if (!m_Chart.ChartGroups[0].CoordToDataCoord(plotx, ploty, ref datx, ref daty))
				return;
			
			int tgtid = m_RulerActiveID;

			if (m_AnnotList[tgtid].type == AnnotType.HORIZ_RULER)
			{
				if (m_RulerMoveID == 0)
					m_AnnotList[tgtid].datxpt = datx;
				else
					m_AnnotList[tgtid].datypt = datx;
			}
			else
			{
				if (m_RulerMoveID == 0)
					m_AnnotList[tgtid].datxpt = daty;
				else
					m_AnnotList[tgtid].datypt = daty;
			}

			//	Keep the body, including its line break
			string strbody = m_AnnotList[tgtid].str;
			int split = strbody.IndexOf("\r\n");
			if (split >= 0)
				strbody = strbody.Substring(split);
			else
				strbody = "";
	
			double datxpt = m_AnnotList[tgtid].datxpt;
			double datypt = m_AnnotList[tgtid].datypt;

			if (m_UseDateTime && m_AnnotList[tgtid].type == AnnotType.HORIZ_RULER)
			{
				// X values are OLE automation dates when m_UseDateTime is set. The span is
				// absolute, so line order does not matter. For example, 1 day 2 h 3 min 4 s gives
				// "1 day 02:03:04".
				DateTime dt1 = DateTime.FromOADate(datxpt);
				DateTime dt2 = DateTime.FromOADate(datypt);
				TimeSpan ts = (dt2.Subtract(dt1)).Duration();

				//	Update time difference
				string str = "";
				if (ts.Days > 0)
				{
					str = ts.Days.ToString() + " day";
					if (ts.Days > 1)
						str += "s";
					str += " ";
				}
				str += ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");

				m_AnnotList[tgtid].str = str + strbody;
			}
			else
			{
				// Builds a fixed-decimal format. For example, 2 places gives "0.00", and 0 places
				// gives "0".
				string strnum = "0";
				if (m_DecPlaces > 0)
				{
					strnum += ".";
					for (int i = 0; i < m_DecPlaces; i++)
						strnum += "0";
				}

				float diff = (float)Math.Abs(m_AnnotList[tgtid].datxpt-m_AnnotList[tgtid].datypt);

				string str = "";
				if (m_AnnotList[tgtid].type == AnnotType.HORIZ_RULER)
				{
					//	Apply multiplier
					diff *= m_XScaleMult;

					// Millisecond spans of a second or more switch to seconds. For example, 1500
					// ms becomes "1.50 secs". With an empty unit the header is blank.
					if (m_HorizUnit == "ms" && diff >= 1000)
						str = (diff/1000).ToString("0.00") + " secs";
					else if (m_HorizUnit != "")
						str = diff.ToString(strnum) + " " + m_HorizUnit;
					else
						str = "";
				}
				else
				{
					//	Vert
					str = diff.ToString(strnum);
					if (m_VertUnit != "")
						str += " " + m_VertUnit;
				}

				m_AnnotList[tgtid].str = str + strbody;
			}

			m_Chart.Invalidate();
		} //	end of HandleRulerMove

		public bool Annot_MouseMove(MouseEventArgs e)
		{
			if (m_AnnotMoveActive)
			{
				HandleLabelMove(e);

				return true;
			}
			else if (m_RulerMoveActive || m_RulerMode)
			{
				HandleRulerMove(e);

				return true;
			}
			return false;
		} //	end of SiteAnalyzer.Annot_MouseMove

		/// <summary>
		/// Swaps to the grab cursor while over any item, remembering the previous cursor once so it
		/// can be put back on leaving. Returns true only when the cursor changed.
		/// </summary>
		public bool AnnotCursor(MouseEventArgs e, ref Cursor c)
		{
			int rulerid = -1;
			if (OnLabel(e.X, e.Y) >= 0 || OnRuler(e.X, e.Y, ref rulerid) >= 0 || OnMarker(e.X, e.Y) >= 0)
			{
				if (!m_HandCursor)
				{
					m_OrigCursor = c;
					c = AlveLix.MainForm.GrabCursor;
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
		} //	end of AnnotCursor

		/// <summary>
		/// A drag is saved only when it ends, so mouse moves do not write to the file.
		/// </summary>
		public bool Annot_MouseUp(MouseEventArgs e)
		{
			//	End the move mode and leave as is
			if (m_AnnotMoveActive)
			{
				m_AnnotMoveActive = false;
				AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(m_AnnotList[m_AnnotMoveID]);
				return true;
			}
			else if (m_RulerMoveActive)
			{
				m_RulerMoveActive = false;
				AlveLix.MainForm.m_AnnotFile.UpdateAnnotItem(m_AnnotList[m_RulerActiveID]);
				return true;
			}
			return false;
		} //	end of Annot_MouseUp

		/// <summary>
		/// Called in Live when a tooltip is computed for drawing its black normal box
		/// </summary>
		/// <param name="evid">Used only in Live system, path through to LOAD EVENT</param>
		public void SetLastToolTip(ShowTooltipEventArgs e, string str, int evid, C1.Win.C1Chart.ChartDataSeries cds)
		{
			/*
			 * In the live system, tooltip can contain just the event state id and the point properties, not the actual data,
			 * so the channel name needs to be indicated here
			 */
			m_LastTTStr = str;
			m_LastTTChan = cds.Label;
			m_LastTTEVID = evid;
			m_LastTTGroupID = e.GroupIndex;

			if (m_UseDateTime)
			{
				// Converted to OLE date numbers so that X matches the chart's data coordinates in
				// date-time mode.
				DateTime dt = Convert.ToDateTime(cds.X[e.PointIndex]);
				m_LastTTX = dt.ToOADate();
			}
			else
				m_LastTTX = Convert.ToDouble(cds.X[e.PointIndex]);
			m_LastTTY = Convert.ToDouble(cds.Y[e.PointIndex]);
		} //	end of SetLastToolTip
        
        public void ClearLastToolTip()
        {
        	m_LastTTStr = "";
        }

		/// <summary>
		/// Wraps the chart group's conversion so that a negative group index, which marks an item
		/// not placed on this chart, falls back to group 0 instead of indexing out of range. The
		/// return value is always 0.
		/// </summary>
		private int DataCoordToCoord(C1Chart chart, int grpidx, double dx, double dy, ref int x, ref int y)
		{
			if (grpidx < 0)
				grpidx = 0;
			chart.ChartGroups[grpidx].DataCoordToCoord(dx, dy, ref x, ref y);

			return 0;
		} //	end of SiteAnalyzer.C1ChartAnnot.DataCoordToCoord

		
		/// <summary>
		/// Draws label boxes, and it also writes back each item's drawn size and position, which
		/// the hit tests and moves depend on.
		/// </summary>
		private void DrawLabels(C1Chart chart, Graphics g)
		{
			Pen pen1 = new Pen(Color.Black);
			Pen pen2 = new Pen(Color.Red);
			SolidBrush br1 = new SolidBrush(Color.LightGoldenrodYellow);
			SolidBrush br2 = new SolidBrush(Color.Black);

			try
			{
				for (int i = 0; i < m_AnnotList.Count; i++)
				{
					if (m_AnnotList[i].visible)
					{
						//	Skip the active annot edit item
						if (i != m_AnnotEditID || AnnotEdit.Visible == false)
						{
							//	The group index is always set in the annot list
							int grpidx = m_AnnotList[i].groupindex;

							double datx = m_AnnotList[i].datx;
							double daty = m_AnnotList[i].daty;

							int plotx = 0, ploty = 0;
							DataCoordToCoord(chart, grpidx, datx, daty, ref plotx, ref ploty);
							if (m_AnnotList[i].type == AnnotType.NORMAL || ((m_AnnotList[i].type == AnnotType.TOOLTIP || m_AnnotList[i].type == AnnotType.EVENT_TOOLTIP) && grpidx >= 0))
							{
								Size sz = new Size();
								GetLabelSize(g, m_AnnotList[i].str, ref sz);

								int newwidth, newheight;
								newwidth = m_AnnotList[i].size.Width = sz.Width;
								newheight = m_AnnotList[i].size.Height = sz.Height;

								plotx -= m_AnnotList[i].size.Width / 2;

								g.FillRectangle(br1, plotx, ploty - newheight/2, newwidth, newheight);
								g.DrawRectangle(pen1, plotx, ploty - newheight/2, newwidth, newheight);

								g.DrawString(m_AnnotList[i].str, m_LabelFont, br2, new Point(plotx, ploty - newheight/2 + 2));
								m_AnnotList[i].x = plotx;
								m_AnnotList[i].y = ploty - newheight/2;
							}
							else if (m_AnnotList[i].type == AnnotType.HORIZ_RULER || m_AnnotList[i].type == AnnotType.VERT_RULER)
							{
								if (m_DisableRuler == false)
								{
									Pen rulerpen = new Pen(m_VertRulerColor);
									Pen labelpen = pen2;
									if (m_AnnotList[i].type == AnnotType.VERT_RULER)
										labelpen = rulerpen;

									string header, body;
									header = m_AnnotList[i].str;
									body = "";

									//	Split along newline char into header and body lines
									int split = header.IndexOf("\r\n");
									if (split >= 0)
									{
										header = m_AnnotList[i].str.Substring(0, split);
										body = m_AnnotList[i].str.Substring(split+2);
									}

									Size szhoriz, szhorizheader, szhorizbody;
									szhoriz = new Size();
									szhorizheader = new Size();
									szhorizbody = new Size();
									GetRulerLabelSize(g, header, body, ref szhoriz, ref szhorizheader, ref szhorizbody);

									int newwidth, newheight;
									newwidth = m_AnnotList[i].size.Width = szhoriz.Width;
									newheight = m_AnnotList[i].size.Height = szhoriz.Height;

									plotx -= newwidth/2;

									//	Adjust vert position so the horiz ruler doesnt go outside the plotarea
									int plotareax, plotareaw;
									int plotareay, plotareah;

									plotareax = chart.ChartArea.PlotArea.Location.X;
									plotareaw = chart.ChartArea.PlotArea.Size.Width;

									plotareay = chart.ChartArea.PlotArea.Location.Y;
									plotareah = chart.ChartArea.PlotArea.Size.Height;

									int vtop = plotareay + newheight/2;
									int vbottom = vtop + plotareah - newheight;

									// Only horizontal rulers clamp their label vertically.
									// Vertical ruler labels may sit partly outside and are cut by
									// the clip.
									if (m_AnnotList[i].type == AnnotType.HORIZ_RULER)
									{
										if (ploty < vtop)
											ploty = vtop;
										else if (ploty > vbottom)
											ploty = vbottom;
									}

									m_AnnotList[i].x = plotx;
									m_AnnotList[i].y = ploty - newheight/2;

									//	The editing is being a pain in this case, recomputed datx, daty accordingly
									chart.ChartGroups[0].CoordToDataCoord(plotx+newwidth/2, ploty, ref datx, ref daty);
									m_AnnotList[i].datx = datx;
									m_AnnotList[i].daty = daty;

									g.FillRectangle(br1, plotx, ploty - newheight/2, newwidth, newheight);
									g.DrawRectangle(labelpen, plotx, ploty - newheight/2, newwidth, newheight);

									//	Draw a middle divider line only if there is a body portion
									int yofs = 0;
									if (body != "")
									{
										yofs = ploty - newheight/2 + szhorizheader.Height + 2;
										g.DrawLine(labelpen, plotx, yofs, plotx+newwidth, yofs);
									}

									//	Create bold font
									Font boldFont = new Font(m_LabelFont, FontStyle.Bold);

									//	If the body is wider than the header, center the header
									int headerx = plotx;
									if (szhorizbody.Width > szhorizheader.Width)
										headerx += (szhorizbody.Width - szhorizheader.Width)/2 + 2;

									//	Horiz header, bold
									g.DrawString(header, boldFont, br2, new Point(headerx, ploty - newheight/2 + 2));

									if (body != "")
									{
										//	Horiz body, regular font
										g.DrawString(body, m_LabelFont, br2, new Point(plotx, yofs + 2));
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		} //	end of SiteAnalyzer.C1ChartAnnot.DrawLabels

		/// <summary>
		/// Draws each tooltip's marker and a 2 px line from it to the label centre. Markers are
		/// drawn first so that labels cover the line ends.
		/// </summary>
		private void DrawAnnotMarkers(C1Chart chart, Graphics g)
		{
			if (m_AnnotList == null)
				return;

			try
			{
				for (int i = 0; i < m_AnnotList.Count; i++)
				{
					if (m_AnnotList[i].visible)
					{
						if (m_AnnotList[i].type == AnnotType.TOOLTIP || m_AnnotList[i].type == AnnotType.EVENT_TOOLTIP)
						{
							//	All annotations must have a valid groupidx (to support movable annots)
							//	If the target group idx is not found among the current chart, just don't draw it
							//	If at least one channel for the given pt found, draw the annot on that group
							//	Otherwise, do not draw it
							int grpidx = m_AnnotList[i].groupindex;
							if (grpidx >= 0)
							{
								int plotx = 0, ploty = 0;
								DataCoordToCoord(chart, grpidx, m_AnnotList[i].datxpt, m_AnnotList[i].datypt, ref plotx, ref ploty);

								Image img1 = AlveLix.MainForm.AnnotMarker;
								g.DrawImage(AlveLix.MainForm.AnnotMarker, plotx - img1.Width/2 + m_AnnotList[i].markerxoffset, ploty - img1.Height/2);

								//	Marker in new plot pos

								int marklinex = plotx + m_AnnotList[i].markerxoffset;
								int marklinetopy = ploty;

								//	Label also in new plot pos
								int labelx = 0, labely = 0;
								DataCoordToCoord(chart, grpidx, m_AnnotList[i].datx, m_AnnotList[i].daty, ref labelx, ref labely);

								Pen pen = new Pen(Color.Black, 2);
								g.DrawLine(pen, marklinex, marklinetopy, labelx, labely);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
			}
		} //	end of SiteAnalyzer.C1ChartAnnot.DrawAnnotMarkers

		/// <summary>
		/// Each ruler is drawn as two full-height (or full-width) lines through its two data
		/// values, plus an arrowed bar between them at the label's level.
		/// </summary>
		private void DrawRulers(C1Chart chart, Graphics g)
		{
			for (int i = 0; i < m_AnnotList.Count; i++)
			{
				int absx1 = 0, absy1 = 0;
				int absx2 = 0, absy2 = 0;

				//	Red horiz ruler only
				if (m_AnnotList[i].type == AnnotType.HORIZ_RULER && m_AnnotList[i].visible)
				{
					int rulidx = i;

					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datxpt, chart.ChartArea.AxisY.Min, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datxpt, chart.ChartArea.AxisY.Max, ref absx2, ref absy2);

					// Shifted by half the pen width so the thick line is centred on the data
					// value.
					g.DrawLine(m_HorizRulerPen, absx1-m_HorizRulerPen.Width/2, absy1, absx2-m_HorizRulerPen.Width/2, absy2);

					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datypt, chart.ChartArea.AxisY.Min, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datypt, chart.ChartArea.AxisY.Max, ref absx2, ref absy2);
					
					g.DrawLine(m_HorizRulerPen, absx1-m_HorizRulerPen.Width/2, absy1, absx2-m_HorizRulerPen.Width/2, absy2);

					//
					//	Bottom bar - draw middle arrowed line, add some whitespace (MARGIN) at left/right
					//

					double bottombary = m_AnnotList[rulidx].daty;
					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datxpt, bottombary, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, m_AnnotList[rulidx].datypt, bottombary, ref absx2, ref absy2);

					int annotsizeh = m_AnnotList[rulidx].size.Height;
					int ytop = chart.ChartArea.PlotArea.Location.Y + annotsizeh/2;
					int ybottom = ytop+chart.ChartArea.PlotArea.Size.Height - annotsizeh;

					// The bar follows the label's height but is kept inside the plot area, using
					// the same bounds as label moves.
					int drawy = absy1;
					if (drawy > ybottom)
						drawy = ybottom;
					else if (drawy < ytop)
						drawy = ytop;

					float arrstemlen = 2;
					float arrheadlen = 3;
					Pen redpen = new Pen(m_HorizRulerColor);
					redpen.Width = m_RulerWidth;
					redpen.StartCap = System.Drawing.Drawing2D.LineCap.Custom;
					redpen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(arrstemlen, arrheadlen, false);
					redpen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
					redpen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(arrstemlen, arrheadlen, false);

					float left, right;
					left = absx1;
					right = absx2;
					if (absx1 > absx2)
					{
						left = absx2;
						right = absx1;
					}

					// The bar is inset from both lines so the arrow heads do not overlap the thick
					// ruler lines.
					g.DrawLine(redpen, left+m_RulerWidth, drawy, right-m_RulerWidth*2, drawy);
				}
				//	Blue vert ruler only
				if (m_AnnotList[i].type == AnnotType.VERT_RULER && m_AnnotList[i].visible)
				{
					int rulidx = i;

					DataCoordToCoord(chart, 0, chart.ChartArea.AxisX.Min, m_AnnotList[rulidx].datxpt, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, chart.ChartArea.AxisX.Max, m_AnnotList[rulidx].datxpt, ref absx2, ref absy2);

					g.DrawLine(m_VertRulerPen, absx1-m_VertRulerPen.Width/2, absy1, absx2-m_VertRulerPen.Width/2, absy2);

					DataCoordToCoord(chart, 0, chart.ChartArea.AxisX.Min, m_AnnotList[rulidx].datypt, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, chart.ChartArea.AxisX.Max, m_AnnotList[rulidx].datypt, ref absx2, ref absy2);
					
					g.DrawLine(m_VertRulerPen, absx1-m_VertRulerPen.Width/2, absy1, absx2-m_VertRulerPen.Width/2, absy2);

					//
					//	Side bar - draw middle arrowed line
					//

					double rightbary = m_AnnotList[rulidx].datx;
					DataCoordToCoord(chart, 0, rightbary, m_AnnotList[rulidx].datxpt, ref absx1, ref absy1);
					DataCoordToCoord(chart, 0, rightbary, m_AnnotList[rulidx].datypt, ref absx2, ref absy2);

					int annotsizeh = m_AnnotList[rulidx].size.Height;
					int ytop = chart.ChartArea.PlotArea.Location.Y + annotsizeh/2;
					int ybottom = ytop+chart.ChartArea.PlotArea.Size.Height - annotsizeh;

					int drawy = absy1;
					if (drawy > ybottom)
						drawy = ybottom;
					else if (drawy < ytop)
						drawy = ytop;

					float arrstemlen = 2;
					float arrheadlen = 3;
					Pen redpen = new Pen(m_VertRulerColor);
					redpen.Width = m_RulerWidth;
					redpen.StartCap = System.Drawing.Drawing2D.LineCap.Custom;
					redpen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(arrstemlen, arrheadlen, false);
					redpen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
					redpen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(arrstemlen, arrheadlen, false);

					float top, bottom;
					top = absy1;
					bottom = absy2;
					if (absy1 > absy2)
					{
						top = absy2;
						bottom = absy1;
					}

					g.DrawLine(redpen, absx1, top+m_RulerWidth, absx1, bottom-m_RulerWidth*2);
				}
			}
		} //	end of SiteAnalyzer.C1ChartAnnot.DrawRulers

		/// <summary>
		/// Draws annotations and tooltips directly onto graphics area for target chart
		/// </summary>
		public void Annot_PaintPlotArea(C1.Win.C1Chart.C1Chart ch, System.Drawing.Graphics g)
		{
			if (m_AnnotList == null)
				return;
			
			//	For this chart, check that there are any plotted channels
			if (ch.ChartGroups[0].ChartData.SeriesList.Count == 0)
				return;

			Rectangle rect = new Rectangle(ch.ChartArea.PlotArea.Location.X, ch.ChartArea.PlotArea.Location.Y,
				ch.ChartArea.PlotArea.Size.Width, ch.ChartArea.PlotArea.Size.Height);

			//	Ensure no labels can go beyond plot region, for this chart view
			g.Clip = new Region(rect);

			//	Update by finding annots with matching group names OR tooltip
			this.RefreshLabels(ch);

			DrawAnnotMarkers(ch, g);
			DrawRulers(ch, g);
			DrawLabels(ch, g);
		} //	end of Annotations.Annot_PaintPlotArea

		/// <summary>
		/// Text box coordinates are in the parent's space, so the chart's Location is added to the
		/// plot area bounds. Only the right and bottom edges are pulled in; the left and top are
		/// left as they are.
		/// </summary>
		private void ResizeTextBox(TextBox tb)
		{
			Size size = new Size();
			GetTextBoxSize(tb, ref size);

			tb.Height = size.Height;
			tb.Width = size.Width;

			//	Keep the text box inside the plot area
			int newx, newy;
			newx = tb.Location.X;
			newy = tb.Location.Y;

			int absright = m_Chart.Location.X + m_Chart.ChartArea.PlotArea.Location.X+m_Chart.ChartArea.PlotArea.Size.Width;
			int absbottom = m_Chart.Location.Y + m_Chart.ChartArea.PlotArea.Location.Y+m_Chart.ChartArea.PlotArea.Size.Height;

			if (newx+size.Width > absright)
				newx = absright - size.Width;
			if (newy+size.Height > absbottom)
				newy = absbottom - size.Height;

			tb.Location = new Point(newx, newy);
		} //	end of SiteAnalyzer.C1ChartAnnot.ResizeTextBox

		/// <summary>
		/// Computes the size of a textbox from its text, with padding and
		/// extra height if the text ends with a new line
		/// </summary>
		private void GetTextBoxSize(TextBox tb, ref Size sz)
		{
			//	Truncation occurs if widths/padding not enough
			TextFormatFlags fl = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;

			int xpad, ypad;

			xpad = 3;
			ypad = 2;

			string str;
			str = tb.Text;

			sz = TextRenderer.MeasureText(tb.CreateGraphics(), str, m_LabelFont, sz, fl);

			//	Add 12px if the text ends with a new line
			int newheight = sz.Height + ypad + xpad + (str.EndsWith("\r\n") ? 12 : 0);

			if (newheight < 20) newheight = 20;

			int newwidth = sz.Width + ypad + xpad;
			if (newwidth < 20) newwidth = 20;

			sz.Height = newheight;
			sz.Width = newwidth;
		} //	end of SiteAnalyzer.C1ChartAnnot.GetTextBoxSize

		/// <summary>
		/// Returns a best computed size for label str, for drawing in the current chart area
		/// Adds 12px if the string ends with \r\n, and slightly increases the width
		/// and height for padding
		/// </summary>
		private void GetLabelSize(string str, ref Size sz)
		{
			//	Truncation occurs if widths/padding not enough
			TextFormatFlags fl = TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;

			int xpad, ypad;

			xpad = 3;
			ypad = 2;

			sz = TextRenderer.MeasureText(str, m_LabelFont, sz, fl);

			//	Add 12px if the text ends with a new line
			int newheight = sz.Height + ypad + xpad + (str.EndsWith("\r\n") ? 12 : 0);

			if (newheight < 20) newheight = 20;

			int newwidth = sz.Width + ypad + xpad;
			if (newwidth < 20) newwidth = 20;

			sz.Height = newheight;
			sz.Width = newwidth;
		} //	end of SiteAnalyzer.C1Annot.GetLabelSize

		//	Oct 2024
		private void GetLabelSize(Graphics g, string str, ref Size sz)
		{
			int xpad, ypad;

			xpad = 3;
			ypad = 2;

			SizeF sizef = g.MeasureString(str, m_LabelFont, new PointF(0,0), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));
			sz.Width = (int)sizef.Width;
			sz.Height = (int)sizef.Height;
			
			//	Add 12px if the text ends with a new line
			int newheight = sz.Height + ypad + xpad + (str.EndsWith("\r\n") ? 12 : 0);

			if (newheight < 20) newheight = 20;

			int newwidth = sz.Width;
			if (newwidth < 20) newwidth = 20;

			sz.Height = newheight;
			sz.Width = newwidth;
		} //	end of SiteAnalyzer.C1Annot.GetLabelSize

		private void GetRulerLabelSize(string strheader, string strbody, ref Size sz, ref Size szheader, ref Size szbody)
		{
			//	Truncation occurs if widths/padding not enough
			TextFormatFlags fl = TextFormatFlags.TextBoxControl;
			Font boldFont = new Font(m_LabelFont, FontStyle.Bold);

			szheader = TextRenderer.MeasureText(strheader, boldFont, szheader, fl);
			szbody = TextRenderer.MeasureText(strbody, m_LabelFont, szbody, fl);

			int xpad, ypad;

			xpad = 3;
			ypad = 2;

			sz.Height = szheader.Height + 1 + szbody.Height + ypad + xpad;
			sz.Width = ypad;
			if (szheader.Width > szbody.Width)
				sz.Width += szheader.Width;
			else
				sz.Width += szbody.Width;
		} //	end of SiteAnalyzer.C1Annot.GetRulerLabelSize

		//	Oct 2024
		private void GetRulerLabelSize(Graphics g, string strheader, string strbody, ref Size sz, ref Size szheader, ref Size szbody)
		{
			//	Truncation occurs if widths/padding not enough
			Font boldFont = new Font(m_LabelFont, FontStyle.Bold);

			SizeF sizef;
			
			sizef = g.MeasureString(strheader, boldFont, new PointF(0,0), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));
			szheader.Height = (int)sizef.Height;
			szheader.Width = (int)sizef.Width + 2;

			sizef = g.MeasureString(strbody, m_LabelFont, new PointF(0,0), new StringFormat(StringFormatFlags.MeasureTrailingSpaces));
			szbody.Height = (int)sizef.Height;
			szbody.Width = (int)sizef.Width;

			int xpad, ypad;

			xpad = 3;
			ypad = 2;

			sz.Height = szheader.Height + 1 + szbody.Height + ypad + xpad;
			sz.Width = 0;
			if (szheader.Width > szbody.Width)
				sz.Width += szheader.Width;
			else
				sz.Width += szbody.Width;
		} //	end of SiteAnalyzer.C1ChartAnnot.GetRulerLabelSize

		public void Annot_TextChanged(object sender, EventArgs e)
		{
			ResizeTextBox(AnnotEdit);
		} //	end of SiteAnalyzer.Annot_TextChanged

		public List<SiteAnalyzer.Annotations.AnnotationItem> GetAnnotList()
		{
			return this.m_AnnotList;
		}

		/// <summary>
		/// Only in bar charts, shifts each tooltip marker onto its own channel's bar. rng is the
		/// data width of one bar cluster and mag its fill fraction. For example, a 60 px cluster
		/// with 3 channels gives 20 px bars and offsets of -20, 0 and +20.
		/// </summary>
		public void ComputeMarkerOffsets(C1.Win.C1Chart.C1Chart ch, float rng, float mag)
		{
			//	Only offset markers per channel when bar mode is enabled
			if (ch.ChartGroups[0].ChartType != C1.Win.C1Chart.Chart2DTypeEnum.Bar)
				return;

			//	Determine how many channels are being plotted
			int chancount = ch.ChartGroups[0].ChartData.SeriesList.Count;
			if (chancount <= 0)
				return;

			//	Create an array of these references for lookup usage
			string[] chans = new string[chancount];
			for (int i = 0; i < chancount; i++)
			{
				ChartDataSeries cds = ch.ChartGroups[0].ChartData.SeriesList[i];
				chans[i] = cds.Label;
			}

			//	Determine the size of the entire series of bars
			int plotx1 = 0, ploty1 = 0;
			ch.ChartGroups[0].DataCoordToCoord(0, 0, ref plotx1, ref ploty1);
			int plotx2 = 0, ploty2 = 0;
			ch.ChartGroups[0].DataCoordToCoord(rng, 0, ref plotx2, ref ploty2);

			float dy = (plotx2-plotx1)*mag;

			//	Width of one channel's bar
			float wd = dy / chancount;

			//	Iterate through each annot item
			for (int i = 0; i < m_AnnotList.Count; i++)
			{
				//	For this item, determine which channel index it matches
				int chidx = -1;
				for (int j = 0; j < chancount; j++)
				{
					if (m_AnnotList[i].chan == chans[j])
					{
						chidx = j;
						break;
					}
				}

				//	For a matched chidx, offset the marker to the bar of that channel
				if (chidx >= 0)
				{
					//	Compute the original marker position
					int plotxmarker = 0, plotymarker = 0;
					ch.ChartGroups[0].DataCoordToCoord(m_AnnotList[i].datxpt, 0, ref plotxmarker, ref plotymarker);

					int plotx = plotxmarker - (int)(dy/2) + (int)(wd/2);

					//	Save the relative offset to the x position based only on the channel idx
					m_AnnotList[i].markerxoffset = (int)Math.Round((double)(plotx - plotxmarker + wd*chidx));
				}
				else
				{
					//	No offset
					m_AnnotList[i].markerxoffset = 0;
				}
			}
		}//	end of SiteAnalyzer.C1Annot.ComputeMarkerOffsets

		/// <summary>
		/// Replaces this chart's horizontal rulers with those of another set. The same item objects
		/// are added, so later moves on either chart change both.
		/// </summary>
		public void SyncHorizRulers(SiteAnalyzer.Annotations annot)
		{
			for (int i = m_AnnotList.Count-1; i >= 0; i--)
			{
				if (m_AnnotList[i].type == AnnotType.HORIZ_RULER)
					m_AnnotList.RemoveAt(i);
			}
			for (int i = 0; i < annot.m_AnnotList.Count; i++)
			{
				if (annot.m_AnnotList[i].type == AnnotType.HORIZ_RULER)
					m_AnnotList.Add(annot.m_AnnotList[i]);
			}
		} //	end of SyncHorizRulers
	}
}
