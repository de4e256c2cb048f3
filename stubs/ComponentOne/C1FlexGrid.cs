// Stands in for the ComponentOne C1FlexGrid control (C1.Win.C1FlexGrid): a plain Windows Forms grid written from the
// program's calls, not the vendor's code. Row 0 is the fixed header; the first Cols.Fixed columns are row headers.
// Bound to a DataTable, grid row r (r >= 1) is row r-1 of the table's DefaultView and the data columns follow the
// table's columns after the fixed ones.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using BorderStyleEnum = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum;

namespace C1.Win.C1FlexGrid
{
    public class C1FlexGrid : Control, ISupportInitialize
    {
        internal readonly RowCollection m_Rows;
        internal readonly ColumnCollection m_Cols;
        internal DataView m_View;
        private readonly CellStyleCollection m_Styles;
        private readonly Dictionary<long, CellStyle> m_CellStyles = new Dictionary<long, CellStyle>();
        private readonly VScrollBar m_VScroll = new VScrollBar { Visible = false };
        private object m_DataSource;
        private DataRowView m_NewRow;
        private int m_Row = -1, m_Col, m_RowSel = -1, m_ColSel, m_TopRow = 1, m_SortCol = -1, m_Update, m_DownHeaderCol = -1;
        private int m_EditRow, m_EditCol;
        private SortFlags m_SortOrder;
        private bool m_VScrollOn, m_Dragging, m_InChanged, m_Editing, m_Finishing, m_AllowAddNew;
        private Control m_Editor, m_Hooked;
        private ScrollBars m_ScrollBars = ScrollBars.Both;
        private BorderStyleEnum m_BorderStyle = BorderStyleEnum.Fixed3D;
        private HighLightEnum m_HighLight = HighLightEnum.Always;
        private SelectionModeEnum m_SelectionMode;
        private string m_ColumnInfo;

        public C1FlexGrid()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            TabStop = true;
            m_Styles = new CellStyleCollection(this);
            m_Cols = new ColumnCollection(this);
            m_Rows = new RowCollection(this);
            m_Cols.Count = 10;
            m_Cols.m_Fixed = 1;
            m_Rows.Count = 50;
            m_VScroll.ValueChanged += (s, e) =>
            {
                if (m_InChanged || m_TopRow == m_VScroll.Value)
                    return;
                FinishEdit(false);
                m_TopRow = m_VScroll.Value;
                Invalidate();
            };
            Controls.Add(m_VScroll);
        }

        void ISupportInitialize.BeginInit() { m_Update++; }
        void ISupportInitialize.EndInit() { EndUpdate(); }

        public RowCollection Rows => m_Rows;
        public ColumnCollection Cols => m_Cols;
        public CellStyleCollection Styles => m_Styles;
        public bool AllowEditing { get; set; } = true;
        public bool AllowDelete { get; set; }
        /// <summary>
        /// Stored only: this stub never lets the user drag columns to reorder them, unlike
        /// C1FlexGrid, which allows mouse dragging of columns when this is Columns.
        /// </summary>
        public AllowDraggingEnum AllowDragging { get; set; } = AllowDraggingEnum.Columns;
        /// <summary>
        /// Stored only: the stub has no mouse resizing of columns, unlike C1FlexGrid, which lets
        /// the user drag column borders in the header when this is Columns.
        /// </summary>
        public AllowResizingEnum AllowResizing { get; set; } = AllowResizingEnum.Columns;
        public AllowSortingEnum AllowSorting { get; set; } = AllowSortingEnum.SingleColumn;
        /// <summary>
        /// Stored only: this stub draws no sort mark in the sorted column's heading, unlike
        /// C1FlexGrid, which shows one there.
        /// </summary>
        public ShowSortPositionEnum ShowSortPosition { get; set; } = ShowSortPositionEnum.Both;
        public DrawModeEnum DrawMode { get; set; }
        public EditFlags EditOptions { get; set; }
        public ScrollFlags ScrollOptions { get; set; }
        /// <summary>
        /// Stored only: binding never adjusts column widths in this stub, unlike C1FlexGrid, which
        /// fits the bound columns to their data when this is set.
        /// </summary>
        public bool AutoResize { get; set; }
        /// <summary>
        /// Stored only: the string is kept but never parsed, so it changes no style, unlike
        /// C1FlexGrid, which applies the style definitions it holds to Styles.
        /// </summary>
        public string StyleInfo { get; set; }
        public bool AllowAddNew { get => m_AllowAddNew; set { m_AllowAddNew = value; Changed(); } }
        public HighLightEnum HighLight { get => m_HighLight; set { m_HighLight = value; Invalidate(); } }
        public SelectionModeEnum SelectionMode { get => m_SelectionMode; set { m_SelectionMode = value; Invalidate(); } }
        public BorderStyleEnum BorderStyle { get => m_BorderStyle; set { m_BorderStyle = value; Changed(); } }
        public ScrollBars ScrollBars { get => m_ScrollBars; set { m_ScrollBars = value; Changed(); } }
        /// <summary>
        /// Never reports Horizontal: this stub has no horizontal scroll bar at all, unlike
        /// C1FlexGrid, which shows one when the columns are wider than the grid and ScrollBars
        /// allows it.
        /// </summary>
        public ScrollBars ScrollBarsVisible => m_VScrollOn ? ScrollBars.Vertical : ScrollBars.None;
        public int Row { get => m_Row; set => SetSel(value, m_Col, value, m_Col, true); }
        public int Col { get => m_Col; set => SetSel(m_Row, value, m_Row, value, true); }
        public int RowSel { get => m_RowSel; set => SetSel(m_Row, m_Col, value, m_ColSel, true); }
        public int TopRow { get => m_TopRow; set { m_TopRow = value; Changed(); } }
        public Column SortColumn => m_SortCol >= 0 && m_SortCol < m_Cols.Count ? m_Cols[m_SortCol] : null;
        public object this[int row, int col] { get => GetData(row, col); set => SetData(row, col, value); }

        /// <summary>The cell editor while a cell is being edited, else null. Setting it replaces the text box used.</summary>
        public Control Editor { get => m_Editing ? m_Editor : null; set { FinishEdit(true); m_Editor = value; } }

        /// <summary>The area of the scrollable cells: the client area less border, scroll bar, header row and fixed columns.</summary>
        public Rectangle ScrollableRectangle
        {
            get
            {
                Rectangle a = CellArea();
                int fw = 0, fh = RowHeight(0);
                for (int c = 0; c < m_Cols.m_Fixed && c < m_Cols.Count; c++)
                    fw += m_Cols[c].WidthDisplay;
                return new Rectangle(a.Left + fw, a.Top + fh, Math.Max(0, a.Width - fw), Math.Max(0, a.Height - fh));
            }
        }

        /// <summary>Only the first two numbers are read (column count, fixed columns); the string is kept.</summary>
        public string ColumnInfo
        {
            get => m_ColumnInfo;
            set
            {
                m_ColumnInfo = value;
                string[] p = value?.Split(',');
                if (p != null && p.Length > 1 && int.TryParse(p[0], out int n) && int.TryParse(p[1], out int f))
                {
                    m_Cols.Count = n;
                    m_Cols.m_Fixed = Math.Min(f, n);
                    ClampSel(false);
                }
            }
        }

        public object DataSource
        {
            get => m_DataSource;
            set
            {
                FinishEdit(true);
                CommitNewRow();
                if (m_View != null)
                    m_View.ListChanged -= OnListChanged;
                // The same source again keeps its bound columns (captions, formats) and refreshes the rows.
                bool same = value != null && value == m_DataSource;
                m_DataSource = value;
                // Only a DataView or a DataTable binds in this stub; any other source leaves the
                // grid unbound. C1FlexGrid also binds other list sources, such as a BindingSource.
                m_View = value as DataView ?? (value as DataTable)?.DefaultView;
                if (m_View != null)
                {
                    m_View.ListChanged += OnListChanged;
                    if (!same)
                        BindColumns();
                }
                SyncRows();
            }
        }

        public event RowColEventHandler AfterAddRow, AfterDeleteRow, AfterEdit, BeforeDeleteRow, BeforeEdit, RowValidated, StartEdit;
        public event RangeEventHandler AfterSelChange;
        public event SortColEventHandler AfterSort, BeforeSort;
        public event EventHandler ChangeEdit;
        public event KeyPressEditEventHandler KeyPressEdit;
        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public event ValidateEditEventHandler ValidateEdit;

        /// <summary>Clears unbound cell contents and the cell styles set through CellRange.StyleNew.</summary>
        public void Clear()
        {
            FinishEdit(true);
            foreach (Row r in m_Rows.m_List)
                r.m_Values.Clear();
            m_CellStyles.Clear();
            Invalidate();
        }

        public void BeginUpdate() { m_Update++; }

        public void EndUpdate()
        {
            if (m_Update > 0)
                m_Update--;
            Changed();
        }

        public void Select(CellRange rg, bool show) { SetSel(rg.m_R1, rg.m_C1, rg.m_R2, rg.m_C2, show); }
        public void Select(int r1, int c1, int r2, int c2) { SetSel(r1, c1, r2, c2, true); }
        public CellRange GetCellRange(int row, int col) => new CellRange(this, row, col, row, col);
        public CellRange GetCellRange(int r1, int c1, int r2, int c2) => new CellRange(this, r1, c1, r2, c2);
        public HitTestInfo HitTest(Point pt) => HitTest(pt.X, pt.Y);
        public HitTestInfo HitTest() => HitTest(PointToClient(MousePosition));

        public HitTestInfo HitTest(int x, int y)
        {
            HitCell(new Point(x, y), out int r, out int c);
            return new HitTestInfo(r >= m_Rows.Count ? -1 : r, c);
        }

        /// <summary>Bound grids sort their view (so later table changes stay sorted); unbound rows are reordered.</summary>
        public void Sort(SortFlags flags, int col)
        {
            FinishEdit(false);
            CommitNewRow();
            SortFlags order = flags & (SortFlags.Ascending | SortFlags.Descending);
            if (order == 0)
                return;
            m_SortCol = col;
            m_SortOrder = order;
            for (int c = 0; c < m_Cols.Count; c++)
                m_Cols[c].Sort = c == col ? order : 0;
            if (col < m_Cols.m_Fixed || col >= m_Cols.Count)
                return;
            bool desc = order == SortFlags.Descending;
            DataColumn dc = m_Cols[col].m_Bound;
            if (m_View != null)
            {
                if (dc != null)
                    m_View.Sort = "[" + dc.ColumnName.Replace("]", "\\]") + "]" + (desc ? " DESC" : " ASC");
                return;
            }
            Column key = m_Cols[col];
            List<Row> data = m_Rows.m_List.GetRange(1, m_Rows.Count - 1);
            Comparer<object> cmp = Comparer<object>.Create(CompareValues);
            data = (desc ? data.OrderByDescending(r => r.Get(key), cmp) : data.OrderBy(r => r.Get(key), cmp)).ToList();
            m_Rows.m_List.RemoveRange(1, data.Count);
            m_Rows.m_List.AddRange(data);
            Invalidate();
        }

        public void AutoSizeRows()
        {
            for (int r = 0; r < m_Rows.Count; r++)
                AutoSizeRow(r);
        }

        /// <summary>Fits the row height to its tallest cell (wrapped text where the style wraps), never below Rows.DefaultSize.</summary>
        public void AutoSizeRow(int row)
        {
            int h = m_Rows.DefaultSize;
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                for (int c = 0; c < m_Cols.Count; c++)
                {
                    if (m_Cols[c].WidthDisplay <= 0)
                        continue;
                    CellStyle st = GetStyle(row, c);
                    string s = st.WordWrap ? FormatCell(row, c, st) : "";
                    SizeF sz = g.MeasureString(s.Length == 0 ? "X" : s, st.Font, Math.Max(1, m_Cols[c].WidthDisplay - 4));
                    h = Math.Max(h, (int)Math.Ceiling(sz.Height) + 4);
                }
            }
            m_Rows[row].m_Height = h;
            Changed();
        }

        private void BindColumns()
        {
            int f = Math.Min(m_Cols.m_Fixed, m_Cols.Count);
            m_Cols.m_List.RemoveRange(f, m_Cols.Count - f);
            foreach (DataColumn dc in m_View.Table.Columns)
                m_Cols.m_List.Add(new Column(this) { m_Bound = dc, m_Name = dc.ColumnName, Caption = dc.ColumnName, DataType = dc.DataType });
            if (m_SortCol >= 0 && m_SortCol < m_Cols.Count)
                m_Cols[m_SortCol].Sort = m_SortOrder;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted)
                BindColumns();
            if (e.ListChangedType == ListChangedType.ItemChanged)
                Invalidate();
            else
                SyncRows();
        }

        /// <summary>Bound: one row object per view row after the header. Unbound rows are left as they are.</summary>
        private void SyncRows()
        {
            if (m_View != null)
            {
                if (m_Editing && m_EditRow - 1 >= m_View.Count)
                    FinishEdit(true);
                m_Rows.m_List.RemoveRange(1, m_Rows.Count - 1);
                for (int i = 0; i < m_View.Count; i++)
                    m_Rows.m_List.Add(new Row(this));
            }
            ClampSel(true);
            Changed();
        }

        internal int ColIndex(string name)
        {
            int i = m_Cols.m_List.FindIndex(c => c.m_Name == name);
            return i >= 0 ? i : throw new ArgumentException("No column named '" + name + "'.");
        }

        /// <summary>Row 0 holds the captions; bound cells read the view (DBNull reads as null).</summary>
        internal object GetData(int row, int col)
        {
            Column c = m_Cols[col];
            if (row == 0)
                return c.Caption;
            if (m_View != null && c.m_Bound != null && row - 1 < m_View.Count)
            {
                object v = m_View[row - 1][c.m_Bound.Ordinal];
                return v == DBNull.Value ? null : v;
            }
            return m_Rows[row].Get(c);
        }

        internal void SetData(int row, int col, object value)
        {
            Column c = m_Cols[col];
            if (row == 0)
                c.Caption = value?.ToString();
            else if (m_View != null && c.m_Bound != null && row - 1 < m_View.Count)
                m_View[row - 1][c.m_Bound.Ordinal] = value ?? DBNull.Value;
            else
                m_Rows[row].m_Values[c] = value;
            Invalidate();
        }

        internal void RemoveRow(int index)
        {
            FinishEdit(true);
            if (m_View != null && index >= 1)
            {
                DataRowView drv = m_View[index - 1];
                if (drv.Row == m_NewRow?.Row)
                {
                    m_NewRow = null;
                    drv.CancelEdit();
                }
                else
                    drv.Delete();
                return;
            }
            m_Rows.m_List.RemoveAt(index);
            SyncRows();
        }

        private void AddNewRow(int col)
        {
            CommitNewRow();
            if (m_View != null)
                m_NewRow = m_View.AddNew();
            else
            {
                m_Rows.m_List.Add(new Row(this));
                SyncRows();
            }
            int r = m_Rows.Count - 1;
            AfterAddRow?.Invoke(this, new RowColEventArgs(r, col));
            SetSel(r, col, r, col, true);
            StartEditing(r, col, null);
        }

        /// <summary>A row added through the new-row line stays pending in the view until the selection leaves it.</summary>
        private void CommitNewRow()
        {
            DataRowView drv = m_NewRow;
            m_NewRow = null;
            try
            {
                drv?.EndEdit();
            }
            catch (Exception ex) when (ex is DataException || ex is ArgumentException)
            {
                drv.CancelEdit();
            }
        }

        private static int CompareValues(object a, object b)
        {
            if (a == null || b == null)
                return a == null ? (b == null ? 0 : -1) : 1;
            if (a.GetType() == b.GetType() && a is IComparable ca)
                return ca.CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }

        private Type ColType(int col) => m_Cols[col].DataType ?? m_Cols[col].m_Bound?.DataType;

        internal string FormatCell(int row, int col, CellStyle st)
        {
            object v = row < m_Rows.Count ? GetData(row, col) : null;
            string fmt = st.Format;
            return v == null ? "" : !string.IsNullOrEmpty(fmt) && v is IFormattable f ? f.ToString(fmt, CultureInfo.CurrentCulture) : v.ToString();
        }

        internal void SetCellStyle(int r, int c, CellStyle st) { m_CellStyles[((long)r << 32) | (uint)c] = st; }

        internal CellStyle BaseStyle(int r, int c) => r == 0 || c < m_Cols.m_Fixed ? m_Styles.m_Fixed : m_Styles.Normal;

        /// <summary>A fresh style for one cell: cell style over row style over column style over Normal (Fixed for headers).</summary>
        internal CellStyle GetStyle(int r, int c)
        {
            CellStyle s = new CellStyle(this, BaseStyle(r, c)) { m_Quiet = true };
            if (r > 0 && c < m_Cols.Count)
                s.Merge(m_Cols[c].m_Style);
            if (r < m_Rows.Count)
                s.Merge(m_Rows[r].m_Style);
            m_CellStyles.TryGetValue(((long)r << 32) | (uint)c, out CellStyle cs);
            s.Merge(cs);
            return s;
        }

        private bool ShowNewRow => m_AllowAddNew && AllowEditing && (m_View == null || m_View.AllowNew);
        private int RowCountShown => m_Rows.Count + (ShowNewRow ? 1 : 0);
        private int RowHeight(int r) => r < m_Rows.Count ? m_Rows[r].HeightDisplay : m_Rows.DefaultSize;

        private Rectangle Inner()
        {
            int b = m_BorderStyle == BorderStyleEnum.Fixed3D ? 2 : 1;
            Rectangle rc = ClientRectangle;
            rc.Inflate(-b, -b);
            return rc;
        }

        private Rectangle CellArea()
        {
            Rectangle rc = Inner();
            if (m_VScrollOn)
                rc.Width -= m_VScroll.Width;
            return rc;
        }

        private int ColLeft(int col)
        {
            int x = CellArea().Left;
            for (int c = 0; c < col; c++)
                x += m_Cols[c].WidthDisplay;
            return x;
        }

        /// <summary>The row's top edge, or -1 when it is scrolled out above.</summary>
        private int RowTop(int row)
        {
            int y = CellArea().Top;
            if (row == 0)
                return y;
            if (row < m_TopRow)
                return -1;
            y += RowHeight(0);
            for (int r = m_TopRow; r < row; r++)
                y += RowHeight(r);
            return y;
        }

        private void HitCell(Point pt, out int row, out int col)
        {
            row = col = -1;
            Rectangle a = CellArea();
            if (!a.Contains(pt))
                return;
            for (int c = 0, x = a.Left; c < m_Cols.Count && col < 0; c++)
            {
                x += m_Cols[c].WidthDisplay;
                if (pt.X < x)
                    col = c;
            }
            int y = a.Top + RowHeight(0);
            if (pt.Y < y)
                row = 0;
            for (int r = m_TopRow; r < RowCountShown && row < 0; r++)
            {
                y += RowHeight(r);
                if (pt.Y < y)
                    row = r;
            }
        }

        /// <summary>Recomputes the scroll range (rows scroll one at a time) and repaints, unless updates are suspended.</summary>
        internal void Changed()
        {
            if (m_Update > 0)
                return;
            Rectangle inner = Inner();
            int avail = inner.Height - RowHeight(0);
            int n = RowCountShown, maxTop = 1, h = 0;
            for (int r = n - 1; r >= 1; r--)
            {
                h += RowHeight(r);
                if (h > avail)
                {
                    maxTop = Math.Min(r + 1, n - 1);
                    break;
                }
            }
            m_VScrollOn = maxTop > 1 && (m_ScrollBars & ScrollBars.Vertical) != 0;
            m_TopRow = Math.Max(1, Math.Min(m_TopRow, maxTop));
            m_VScroll.Visible = m_VScrollOn;
            if (m_VScrollOn)
            {
                m_InChanged = true;
                int w = SystemInformation.VerticalScrollBarWidth;
                m_VScroll.Bounds = new Rectangle(inner.Right - w, inner.Top, w, inner.Height);
                m_VScroll.Minimum = 1;
                m_VScroll.Maximum = n - 1;
                m_VScroll.LargeChange = Math.Max(1, n - maxTop);
                m_VScroll.Value = m_TopRow;
                m_InChanged = false;
            }
            if (m_Editing)
                PlaceEditor();
            Invalidate();
        }

        private void ShowCell(int row)
        {
            if (row < 1 || row >= RowCountShown)
                return;
            if (row < m_TopRow)
                m_TopRow = row;
            for (int bottom = CellArea().Bottom; m_TopRow < row && RowTop(row) + RowHeight(row) > bottom; )
                m_TopRow++;
            Changed();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Changed();
        }

        /// <summary>Moves the selection (clamped to the data cells); leaving a row commits a pending new row and raises RowValidated.</summary>
        private void SetSel(int row, int col, int rowSel, int colSel, bool show)
        {
            int last = m_Rows.Count - 1, lastCol = m_Cols.Count - 1, first = Math.Min(m_Cols.m_Fixed, lastCol);
            row = last < 1 ? -1 : Math.Max(1, Math.Min(row, last));
            rowSel = last < 1 ? -1 : Math.Max(1, Math.Min(rowSel, last));
            col = Math.Max(first, Math.Min(col, lastCol));
            colSel = Math.Max(first, Math.Min(colSel, lastCol));
            if (row == m_Row && col == m_Col && rowSel == m_RowSel && colSel == m_ColSel)
                return;
            int old = m_Row;
            if (row != old && !FinishEdit(false))
                return;
            m_Row = row;
            m_Col = col;
            m_RowSel = rowSel;
            m_ColSel = colSel;
            if (row != old && old >= 1)
            {
                if (row != m_Rows.Count - 1)
                    CommitNewRow();
                RowValidated?.Invoke(this, new RowColEventArgs(old, -1));
            }
            if (show)
                ShowCell(m_Row);
            Invalidate();
            AfterSelChange?.Invoke(this, new RangeEventArgs());
        }

        /// <summary>Keeps the selection inside the rows and columns after they change; a grid with data rows always has one selected.</summary>
        internal void ClampSel(bool show)
        {
            int row = m_Row < 1 ? 1 : m_Row;
            SetSel(row, m_Col, m_RowSel < 1 ? row : m_RowSel, m_ColSel, show && m_Row != row);
        }

        private bool IsSelected(int r, int c)
        {
            if (m_Row < 1 || r < 1 || c < m_Cols.m_Fixed || r < Math.Min(m_Row, m_RowSel) || r > Math.Max(m_Row, m_RowSel))
                return false;
            return m_SelectionMode == SelectionModeEnum.Row || (c >= Math.Min(m_Col, m_ColSel) && c <= Math.Max(m_Col, m_ColSel));
        }

        private bool WholeRowSelected => m_SelectionMode == SelectionModeEnum.Row
            || (Math.Min(m_Col, m_ColSel) <= m_Cols.m_Fixed && Math.Max(m_Col, m_ColSel) >= m_Cols.Count - 1);

        protected override void OnPaint(PaintEventArgs pe)
        {
            Graphics g = pe.Graphics;
            Rectangle a = CellArea();
            g.FillRectangle(SystemBrushes.Window, ClientRectangle);
            if (m_Update == 0)
            {
                Region clip = g.Clip;
                g.SetClip(a);
                for (int r = 0, y = a.Top; r < RowCountShown && y < a.Bottom; r = r == 0 ? m_TopRow : r + 1)
                {
                    int h = RowHeight(r);
                    for (int c = 0, x = a.Left; c < m_Cols.Count && h > 0 && x < a.Right; c++)
                    {
                        int w = m_Cols[c].WidthDisplay;
                        if (w > 0)
                            PaintCell(g, r, c, new Rectangle(x, y, w, h));
                        x += w;
                    }
                    y += h;
                }
                g.Clip = clip;
            }
            if (m_BorderStyle == BorderStyleEnum.Fixed3D)
                ControlPaint.DrawBorder3D(g, ClientRectangle, Border3DStyle.Sunken);
            else
                ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.WindowFrame, ButtonBorderStyle.Solid);
            base.OnPaint(pe);
        }

        /// <summary>OwnerDrawCell (in OwnerDraw mode) may change the style and text, or draw the cell itself and set Handled.</summary>
        private void PaintCell(Graphics g, int r, int c, Rectangle rc)
        {
            CellStyle st = GetStyle(r, c);
            if (IsSelected(r, c) && m_HighLight != HighLightEnum.Never)
            {
                st.BackColor = m_Styles.Highlight.BackColor;
                st.m_Fore = m_Styles.Highlight.ForeColor;
            }
            OwnerDrawCellEventArgs e = new OwnerDrawCellEventArgs(this, g, r, c, rc, st, FormatCell(r, c, st));
            if (DrawMode == DrawModeEnum.OwnerDraw && r < m_Rows.Count)
            {
                OwnerDrawCell?.Invoke(this, e);
                if (e.Handled)
                    return;
            }
            e.DrawCell(DrawCellFlags.Background | DrawCellFlags.Border | DrawCellFlags.Content);
        }

        internal void DrawCellParts(OwnerDrawCellEventArgs e, DrawCellFlags flags)
        {
            Graphics g = e.Graphics;
            Rectangle rc = e.Bounds;
            CellStyle st = e.Style ?? GetStyle(e.Row, e.Col);
            if ((flags & DrawCellFlags.Background) != 0)
            {
                using (SolidBrush br = new SolidBrush(st.BackColor))
                    g.FillRectangle(br, rc);
            }
            object v = e.Row > 0 && e.Row < m_Rows.Count ? GetData(e.Row, e.Col) : null;
            if ((flags & DrawCellFlags.Content) != 0 && st.Display != DisplayEnum.None && v is bool on)
            {
                Rectangle box = new Rectangle(rc.Left + (rc.Width - 13) / 2, rc.Top + (rc.Height - 13) / 2, 13, 13);
                ControlPaint.DrawCheckBox(g, box, (on ? ButtonState.Checked : ButtonState.Normal) | ButtonState.Flat);
            }
            else if ((flags & DrawCellFlags.Content) != 0 && st.Display != DisplayEnum.None && !string.IsNullOrEmpty(e.Text))
            {
                TextAlignEnum al = st.TextAlign;
                bool num = v is IConvertible && !(v is string || v is char || v is DateTime);
                using (StringFormat sf = new StringFormat(st.WordWrap ? 0 : StringFormatFlags.NoWrap))
                using (SolidBrush br = new SolidBrush(st.ForeColor))
                {
                    sf.Alignment = al == TextAlignEnum.CenterCenter ? StringAlignment.Center
                        : al == TextAlignEnum.RightCenter || (al == TextAlignEnum.GeneralCenter && num) ? StringAlignment.Far : StringAlignment.Near;
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    g.DrawString(e.Text, st.Font, br, new RectangleF(rc.Left + 2, rc.Top + 1, rc.Width - 4, rc.Height - 2), sf);
                }
            }
            if ((flags & DrawCellFlags.Border) != 0)
            {
                Pen p = e.Row == 0 || e.Col < m_Cols.m_Fixed ? SystemPens.ControlDark : SystemPens.ControlLight;
                g.DrawLine(p, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                g.DrawLine(p, rc.Left, rc.Bottom - 1, rc.Right - 1, rc.Bottom - 1);
            }
        }

        private bool CanEdit(int r, int c) => AllowEditing && r >= 1 && r < m_Rows.Count && c >= m_Cols.m_Fixed && c < m_Cols.Count
            && m_Cols[c].AllowEditing && m_Cols[c].WidthDisplay > 0;

        /// <summary>Bool cells toggle at once; other cells get the editor, seeded with the typed character when there is one.</summary>
        private void StartEditing(int r, int c, char? typed)
        {
            if (m_Editing || !CanEdit(r, c))
                return;
            RowColEventArgs e = new RowColEventArgs(r, c);
            BeforeEdit?.Invoke(this, e);
            if (e.Cancel)
                return;
            object v = GetData(r, c);
            if (v is bool || ColType(c) == typeof(bool))
            {
                SetData(r, c, !(v is bool b && b));
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                return;
            }
            e = new RowColEventArgs(r, c);
            StartEdit?.Invoke(this, e);
            if (e.Cancel)
                return;
            if (m_Editor == null)
                m_Editor = new TextBox { BorderStyle = System.Windows.Forms.BorderStyle.None };
            if (m_Hooked != m_Editor)
            {
                m_Editor.TextChanged += OnEditorTextChanged;
                m_Editor.KeyPress += OnEditorKeyPress;
                m_Editor.KeyDown += OnEditorKeyDown;
                m_Editor.Leave += OnEditorLeave;
                m_Hooked = m_Editor;
            }
            CellStyle st = GetStyle(r, c);
            if (m_Editor is TextBox tb)
            {
                tb.Multiline = tb.WordWrap = st.WordWrap;
                tb.TextAlign = st.TextAlign == TextAlignEnum.CenterCenter ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            }
            m_Editor.Font = st.Font;
            m_Editor.BackColor = st.BackColor;
            m_EditRow = r;
            m_EditCol = c;
            m_Editor.Text = typed.HasValue ? "" : FormatCell(r, c, st);
            m_Editing = true;
            ShowCell(r);
            PlaceEditor();
            if (m_Editor.Parent != this)
                Controls.Add(m_Editor);
            m_Editor.Visible = true;
            m_Editor.Focus();
            if (typed.HasValue)
            {
                KeyPressEditEventArgs k = new KeyPressEditEventArgs(r, c, typed.Value);
                KeyPressEdit?.Invoke(this, k);
                if (!k.Handled)
                    m_Editor.Text = typed.Value.ToString();
            }
            if (m_Editor is TextBox t)
                t.Select(t.Text.Length, 0);
        }

        private void PlaceEditor()
        {
            int y = RowTop(m_EditRow);
            m_Editor.Bounds = y < 0 ? Rectangle.Empty
                : new Rectangle(ColLeft(m_EditCol) + 2, y + 2, m_Cols[m_EditCol].WidthDisplay - 4, RowHeight(m_EditRow) - 4);
        }

        private void OnEditorTextChanged(object sender, EventArgs e)
        {
            if (!m_Editing)
                return;
            ChangeEdit?.Invoke(this, EventArgs.Empty);
            Changed();
        }

        private void OnEditorKeyPress(object sender, KeyPressEventArgs e)
        {
            if (!m_Editing || char.IsControl(e.KeyChar))
                return;
            KeyPressEditEventArgs k = new KeyPressEditEventArgs(m_EditRow, m_EditCol, e.KeyChar);
            KeyPressEdit?.Invoke(this, k);
            e.Handled = k.Handled;
        }

        /// <summary>Enter or Tab ends the edit; Escape drops the typed text, and AfterEdit still closes the StartEdit.</summary>
        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            int r = m_EditRow, c = m_EditCol;
            if (e.KeyCode == Keys.Escape && FinishEdit(true))
                AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
            else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
                FinishEdit(false);
            else
                return;
            e.Handled = e.SuppressKeyPress = true;
        }

        /// <summary>Focus leaving the editor ends the edit; if validation refuses, the editor takes the focus back.</summary>
        private void OnEditorLeave(object sender, EventArgs e)
        {
            if (m_Editing && !m_Finishing && !FinishEdit(false))
                BeginInvoke((Action)(() => m_Editor.Focus()));
        }

        /// <summary>Ends editing: ValidateEdit may cancel (the editor stays open), then the converted text is stored and AfterEdit raised.</summary>
        private bool FinishEdit(bool cancel)
        {
            if (!m_Editing || m_Finishing)
                return !m_Finishing;
            m_Finishing = true;
            try
            {
                int r = m_EditRow, c = m_EditCol;
                if (!cancel && !StoreEdit(r, c))
                {
                    m_Editor.Focus();
                    return false;
                }
                m_Editing = false;
                if (m_Editor.ContainsFocus)
                    Focus();
                m_Editor.Visible = false;
                if (!cancel)
                    AfterEdit?.Invoke(this, new RowColEventArgs(r, c));
                Invalidate();
                return true;
            }
            finally
            {
                m_Finishing = false;
            }
        }

        private bool StoreEdit(int r, int c)
        {
            ValidateEditEventArgs ve = new ValidateEditEventArgs(r, c);
            ValidateEdit?.Invoke(this, ve);
            if (ve.Cancel)
                return false;
            try
            {
                string text = m_Editor.Text;
                Type t = ColType(c);
                t = t == null ? null : Nullable.GetUnderlyingType(t) ?? t;
                SetData(r, c, t == null || t == typeof(string) || t == typeof(object) ? text
                    : text.Trim().Length == 0 ? null : Convert.ChangeType(text, t, CultureInfo.CurrentCulture));
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException
                || ex is ArgumentException || ex is DataException)
            {
                MessageBox.Show(ex.Message, Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // After a refused edit the editor is taking the focus back; the click must not validate it a second time.
            bool refocusing = m_Editing && !m_Editor.ContainsFocus;
            if (!m_Editing)
                Focus();
            if (e.Button == MouseButtons.Left && !refocusing && FinishEdit(false))
            {
                HitCell(e.Location, out int r, out int c);
                m_DownHeaderCol = r == 0 ? c : -1;
                if (r >= m_Rows.Count && c >= 0)
                    AddNewRow(Math.Max(c, m_Cols.m_Fixed));
                else if (r >= 1 && c >= 0 && c < m_Cols.m_Fixed)
                    SetSel(r, m_Cols.m_Fixed, r, m_Cols.Count - 1, true);
                else if (r >= 1 && c >= 0)
                {
                    bool extend = (ModifierKeys & Keys.Shift) != 0 && m_SelectionMode != SelectionModeEnum.Row;
                    SetSel(extend ? m_Row : r, extend ? m_Col : c, r, c, true);
                    m_Dragging = m_SelectionMode != SelectionModeEnum.Row;
                    if (GetData(r, c) is bool)
                        StartEditing(r, c, null);
                }
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            HitCell(e.Location, out int r, out int c);
            if (m_Dragging && e.Button == MouseButtons.Left && r >= 1 && r < m_Rows.Count && c >= 0)
                SetSel(m_Row, m_Col, r, c, true);
            base.OnMouseMove(e);
        }

        /// <summary>A click on a column heading sorts by it (ascending, or descending when it already is ascending).</summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            m_Dragging = false;
            HitCell(e.Location, out int r, out int c);
            if (e.Button == MouseButtons.Left && r == 0 && c >= m_Cols.m_Fixed && c == m_DownHeaderCol
                && AllowSorting != AllowSortingEnum.None && m_Cols[c].AllowSorting)
            {
                SortFlags order = m_SortCol == c && m_SortOrder == SortFlags.Ascending ? SortFlags.Descending : SortFlags.Ascending;
                BeforeSort?.Invoke(this, new SortColEventArgs(c, order));
                Sort(order, c);
                AfterSort?.Invoke(this, new SortColEventArgs(c, order));
            }
            m_DownHeaderCol = -1;
            base.OnMouseUp(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            HitCell(PointToClient(MousePosition), out int r, out int c);
            if (r >= 1 && r == m_Row && c == m_Col && !(GetData(r, c) is bool))
                StartEditing(r, c, null);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            FinishEdit(false);
            TopRow = m_TopRow - e.Delta / 120 * 3;
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Up: case Keys.Down: case Keys.Left: case Keys.Right:
                case Keys.PageUp: case Keys.PageDown: case Keys.Home: case Keys.End: case Keys.Enter:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>Arrows, pages, Home and End move (Shift extends); F2 or Enter edits; Delete removes the selected row when AllowDelete.</summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Handled || m_Editing)
                return;
            int page = Math.Max(1, ScrollableRectangle.Height / Math.Max(1, m_Rows.DefaultSize));
            int r = e.Shift ? m_RowSel : m_Row, c = e.Shift ? m_ColSel : m_Col;
            switch (e.KeyCode)
            {
                case Keys.Up: r--; break;
                case Keys.Down: r++; break;
                case Keys.Left: do c--; while (c > m_Cols.m_Fixed && m_Cols[c].WidthDisplay == 0); break;
                case Keys.Right: do c++; while (c < m_Cols.Count - 1 && m_Cols[c].WidthDisplay == 0); break;
                case Keys.PageUp: r -= page; break;
                case Keys.PageDown: r += page; break;
                case Keys.Home: r = 1; break;
                case Keys.End: r = m_Rows.Count - 1; break;
                case Keys.F2:
                case Keys.Enter:
                    StartEditing(m_Row, m_Col, null);
                    e.Handled = true;
                    return;
                case Keys.Delete:
                    if (AllowDelete && m_Row >= 1 && WholeRowSelected)
                    {
                        int row = m_Row;
                        RowColEventArgs be = new RowColEventArgs(row, -1);
                        BeforeDeleteRow?.Invoke(this, be);
                        if (!be.Cancel)
                        {
                            RemoveRow(row);
                            AfterDeleteRow?.Invoke(this, new RowColEventArgs(row, -1));
                        }
                        e.Handled = true;
                    }
                    return;
                default:
                    return;
            }
            bool extend = e.Shift && m_SelectionMode != SelectionModeEnum.Row;
            SetSel(extend ? m_Row : r, extend ? m_Col : c, r, c, true);
            e.Handled = true;
        }

        /// <summary>Typing starts editing with the typed character; Space toggles a bool cell.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled || m_Editing || m_Row < 1 || char.IsControl(e.KeyChar))
                return;
            bool isBool = GetData(m_Row, m_Col) is bool;
            if (isBool && e.KeyChar != ' ')
                return;
            StartEditing(m_Row, m_Col, isBool ? (char?)null : e.KeyChar);
            e.Handled = true;
        }

        protected override void OnLeave(EventArgs e)
        {
            if (!m_Editing)
                CommitNewRow();
            base.OnLeave(e);
        }
    }

    public abstract class RowColCollection
    {
        internal readonly C1FlexGrid m_Grid;
        private int m_DefaultSize;

        internal RowColCollection(C1FlexGrid grid, int defaultSize) { m_Grid = grid; m_DefaultSize = defaultSize; }

        public abstract int Count { get; set; }
        public int DefaultSize { get => m_DefaultSize; set { m_DefaultSize = value; m_Grid.Changed(); } }
    }

    public class RowCollection : RowColCollection
    {
        internal readonly List<Row> m_List = new List<Row>();

        internal RowCollection(C1FlexGrid grid) : base(grid, 17) { }

        public Row this[int index] => m_List[index];
        public void Remove(int index) { m_Grid.RemoveRow(index); }

        /// <summary>Bound grids take their row count from the data; setting it then has no effect.</summary>
        public override int Count
        {
            get => m_List.Count;
            set
            {
                if (m_Grid.m_View != null)
                    return;
                while (m_List.Count < Math.Max(1, value))
                    m_List.Add(new Row(m_Grid));
                if (m_List.Count > Math.Max(1, value))
                    m_List.RemoveRange(Math.Max(1, value), m_List.Count - Math.Max(1, value));
                m_Grid.ClampSel(false);
                m_Grid.Changed();
            }
        }
    }

    public class ColumnCollection : RowColCollection
    {
        internal readonly List<Column> m_List = new List<Column>();
        internal int m_Fixed;

        internal ColumnCollection(C1FlexGrid grid) : base(grid, 75) { }

        public Column this[int index] => m_List[index];

        public override int Count
        {
            get => m_List.Count;
            set
            {
                if (value > m_List.Count)
                    Add(value - m_List.Count);
                else
                    RemoveRange(value, m_List.Count - value);
            }
        }

        public void Add(int count)
        {
            for (int i = 0; i < count; i++)
                m_List.Add(new Column(m_Grid));
            m_Grid.ClampSel(false);
            m_Grid.Invalidate();
        }

        /// <summary>Removing fixed columns lowers the fixed count, so after RemoveRange(0, Count) no column is fixed.</summary>
        public void RemoveRange(int index, int count)
        {
            m_Fixed -= Math.Max(0, Math.Min(m_Fixed, index + count) - index);
            m_List.RemoveRange(index, count);
            m_Grid.ClampSel(false);
            m_Grid.Invalidate();
        }
    }

    public abstract class RowCol
    {
        internal readonly C1FlexGrid m_Grid;
        internal CellStyle m_Style;
        private bool m_Visible = true;

        internal RowCol(C1FlexGrid grid) { m_Grid = grid; }

        public abstract int Index { get; }
        public abstract object this[int index] { get; set; }
        public bool AllowEditing { get; set; } = true;
        public bool AllowResizing { get; set; } = true;
        public bool AllowSorting { get; set; } = true;
        public bool Visible { get => m_Visible; set { m_Visible = value; m_Grid.Changed(); } }
        public CellStyle StyleDisplay => Style;
        public TextAlignEnum TextAlign { get => Style.TextAlign; set => Style.TextAlign = value; }
        public string Format { get => Style.Format; set => Style.Format = value; }

        /// <summary>The row's or column's own style, made on first use; unset values come from Normal (Fixed for row 0 and fixed columns).</summary>
        public CellStyle Style
        {
            get => m_Style ?? (m_Style = new CellStyle(m_Grid, this is Row ? m_Grid.BaseStyle(Index, m_Grid.Cols.m_Fixed) : m_Grid.BaseStyle(1, Index)));
            set { m_Style = value; m_Grid.Invalidate(); }
        }
    }

    public class Row : RowCol
    {
        internal readonly Dictionary<Column, object> m_Values = new Dictionary<Column, object>();
        internal int m_Height = -1;

        internal Row(C1FlexGrid grid) : base(grid) { }

        public override int Index => m_Grid.m_Rows.m_List.IndexOf(this);
        public override object this[int col] { get => m_Grid.GetData(Index, col); set => m_Grid.SetData(Index, col, value); }
        public object this[string colName] { get => this[m_Grid.ColIndex(colName)]; set => this[m_Grid.ColIndex(colName)] = value; }
        public int HeightDisplay { get => Visible ? (m_Height >= 0 ? m_Height : m_Grid.m_Rows.DefaultSize) : 0; set { m_Height = value; m_Grid.Changed(); } }
        internal object Get(Column c) => m_Values.TryGetValue(c, out object v) ? v : null;
    }

    public class Column : RowCol
    {
        internal DataColumn m_Bound;
        internal string m_Name;
        private string m_Caption;
        private int m_Width = -1;

        internal Column(C1FlexGrid grid) : base(grid) { }

        public override int Index => m_Grid.m_Cols.m_List.IndexOf(this);
        public override object this[int row] { get => m_Grid.GetData(row, Index); set => m_Grid.SetData(row, Index, value); }
        public int Width { get => m_Width >= 0 ? m_Width : m_Grid.m_Cols.DefaultSize; set { m_Width = value; m_Grid.Changed(); } }
        public int WidthDisplay { get => Visible ? Width : 0; set => Width = value; }
        public string Caption { get => m_Caption ?? ""; set { m_Caption = value; m_Grid.Invalidate(); } }
        public Type DataType { get; set; }

        /// <summary>The column's sort order; Sort(SortFlags, int) sets it. Setting it does not reorder the rows.</summary>
        public SortFlags Sort { get; set; }
    }

    public class CellStyleCollection
    {
        /// <summary>
        /// Internal here, so callers cannot reach the header style, unlike C1FlexGrid, which
        /// exposes it as Styles.Fixed.
        /// </summary>
        internal readonly CellStyle m_Fixed;

        internal CellStyleCollection(C1FlexGrid grid)
        {
            Normal = new CellStyle(grid, null) { BackColor = SystemColors.Window };
            m_Fixed = new CellStyle(grid, Normal) { BackColor = SystemColors.Control, m_Fore = SystemColors.ControlText };
            Highlight = new CellStyle(grid, Normal) { BackColor = SystemColors.Highlight, m_Fore = SystemColors.HighlightText };
        }

        public CellStyle Normal { get; }
        public CellStyle Highlight { get; }
    }

    /// <summary>Values left unset come from the parent style; the root falls back to the grid's Font and ForeColor.</summary>
    public class CellStyle
    {
        private readonly C1FlexGrid m_Grid;
        private readonly CellStyle m_Parent;
        private Color? m_Back;
        private Font m_Font;
        private TextAlignEnum? m_Align;
        private DisplayEnum? m_Display;
        private string m_Format;
        private bool? m_Wrap;
        internal Color? m_Fore;
        internal bool m_Quiet;

        internal CellStyle(C1FlexGrid grid, CellStyle parent) { m_Grid = grid; m_Parent = parent; }

        public Color BackColor { get => m_Back ?? m_Parent?.BackColor ?? SystemColors.Window; set { m_Back = value; Set(); } }
        public Font Font { get => m_Font ?? m_Parent?.Font ?? m_Grid.Font; set { m_Font = value; Set(); } }
        public TextAlignEnum TextAlign { get => m_Align ?? m_Parent?.TextAlign ?? TextAlignEnum.GeneralCenter; set { m_Align = value; Set(); } }
        public DisplayEnum Display { get => m_Display ?? m_Parent?.Display ?? DisplayEnum.Stack; set { m_Display = value; Set(); } }
        public string Format { get => m_Format ?? m_Parent?.Format; set { m_Format = value; Set(); } }
        public bool WordWrap { get => m_Wrap ?? m_Parent?.WordWrap ?? false; set { m_Wrap = value; Set(); } }
        internal Color ForeColor => m_Fore ?? m_Parent?.ForeColor ?? m_Grid.ForeColor;

        /// <summary>Styles made for painting one cell do not repaint the grid when changed.</summary>
        private void Set() { if (!m_Quiet) m_Grid.Invalidate(); }

        internal void Merge(CellStyle o)
        {
            if (o == null)
                return;
            m_Back = o.m_Back ?? m_Back;
            m_Font = o.m_Font ?? m_Font;
            m_Align = o.m_Align ?? m_Align;
            m_Display = o.m_Display ?? m_Display;
            m_Format = o.m_Format ?? m_Format;
            m_Wrap = o.m_Wrap ?? m_Wrap;
            m_Fore = o.m_Fore ?? m_Fore;
        }
    }

    public struct CellRange
    {
        private readonly C1FlexGrid m_Grid;
        internal readonly int m_R1, m_C1, m_R2, m_C2;

        internal CellRange(C1FlexGrid grid, int r1, int c1, int r2, int c2) { m_Grid = grid; m_R1 = r1; m_C1 = c1; m_R2 = r2; m_C2 = c2; }

        /// <summary>A new style given to every cell of the range (replacing any style they had).</summary>
        public CellStyle StyleNew
        {
            get
            {
                CellStyle st = new CellStyle(m_Grid, m_Grid.Styles.Normal);
                for (int r = Math.Min(m_R1, m_R2); r <= Math.Max(m_R1, m_R2); r++)
                    for (int c = Math.Min(m_C1, m_C2); c <= Math.Max(m_C1, m_C2); c++)
                        m_Grid.SetCellStyle(r, c, st);
                return st;
            }
        }
    }

    /// <summary>
    /// Carries only the row and column; C1FlexGrid's HitTestInfo also reports what kind of grid
    /// element was hit.
    /// </summary>
    public class HitTestInfo
    {
        internal HitTestInfo(int row, int col) { Row = row; Column = col; }

        public int Row { get; }
        public int Column { get; }
    }

    public class OwnerDrawCellEventArgs : EventArgs
    {
        private readonly C1FlexGrid m_Grid;

        internal OwnerDrawCellEventArgs(C1FlexGrid grid, Graphics g, int row, int col, Rectangle bounds, CellStyle style, string text)
        {
            m_Grid = grid;
            Graphics = g;
            Row = row;
            Col = col;
            Bounds = bounds;
            Style = style;
            Text = text;
        }

        public int Row { get; }
        public int Col { get; }
        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public CellStyle Style { get; set; }
        public string Text { get; set; }
        public bool Handled { get; set; }

        public void DrawCell(DrawCellFlags flags) { m_Grid.DrawCellParts(this, flags); }
    }

    public class RowColEventArgs : EventArgs
    {
        public RowColEventArgs(int row, int col) { Row = row; Col = col; }

        public int Row { get; }
        public int Col { get; }
        public bool Cancel { get; set; }
    }

    public class ValidateEditEventArgs : RowColEventArgs
    {
        public ValidateEditEventArgs(int row, int col) : base(row, col) { }
    }

    public class SortColEventArgs : EventArgs
    {
        public SortColEventArgs(int col, SortFlags order) { Col = col; Order = order; }

        public int Col { get; }
        public SortFlags Order { get; }
    }

    public class RangeEventArgs : EventArgs { }

    public class KeyPressEditEventArgs : KeyPressEventArgs
    {
        public KeyPressEditEventArgs(int row, int col, char keyChar) : base(keyChar) { Row = row; Col = col; }

        public int Row { get; }
        public int Col { get; }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
    public delegate void RowColEventHandler(object sender, RowColEventArgs e);
    public delegate void ValidateEditEventHandler(object sender, ValidateEditEventArgs e);
    public delegate void SortColEventHandler(object sender, SortColEventArgs e);
    public delegate void RangeEventHandler(object sender, RangeEventArgs e);
    public delegate void KeyPressEditEventHandler(object sender, KeyPressEditEventArgs e);

    public enum DrawModeEnum { Normal, OwnerDraw }
    /// <summary>
    /// Only two of the library's modes exist here, and CellRange, as the first value, is the grid's
    /// starting mode; C1FlexGrid starts in SelectionModeEnum.Default.
    /// </summary>
    public enum SelectionModeEnum { CellRange, Row }
    public enum AllowDraggingEnum { None, Columns }
    public enum AllowResizingEnum { None, Columns }
    public enum AllowSortingEnum { None, SingleColumn }
    public enum ShowSortPositionEnum { None, Both }
    /// <summary>
    /// Lacks the library's WithFocus value, which shows the highlight only while the grid has the
    /// focus.
    /// </summary>
    public enum HighLightEnum { Never, Always }
    public enum TextAlignEnum { GeneralCenter, LeftCenter, CenterCenter, RightCenter }
    public enum DisplayEnum { None, Stack }
    /// <summary>
    /// Lacks the library's other flags, such as IgnoreCase; the stub's Sort reads only Ascending
    /// and Descending.
    /// </summary>
    [Flags] public enum SortFlags { Ascending = 1, Descending = 2 }
    [Flags] public enum ScrollFlags { DelayedScroll = 1 }
    [Flags] public enum EditFlags { }
    [Flags] public enum DrawCellFlags { Background = 1, Border = 2, Content = 4 }
}

namespace C1.Win.C1FlexGrid.Util.BaseControls
{
    /// <summary>
    /// Lacks the library's None value, so a grid without a border cannot be asked for here.
    /// </summary>
    public enum BorderStyleEnum { FixedSingle, Fixed3D }
}

namespace C1.Win.C1FlexGrid.Classic
{
    // Only imported by the program (no type of it is used); a namespace exists only with a type in it.
    internal static class NamespaceHolder { }
}

namespace C1.C1Zip
{
    // Only imported by the program (no type of it is used); a namespace exists only with a type in it.
    internal static class NamespaceHolder { }
}
