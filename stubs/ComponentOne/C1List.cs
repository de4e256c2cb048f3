// Stands in for the ComponentOne C1List and C1Combo controls (C1.Win.C1List): a plain Windows Forms multi-column list
// and drop-down combo written from the program's calls, not the vendor's code. Items are added in AddItem mode as text
// rows split into columns by AddItemSeparator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1List
{
    /// <summary>What C1List and C1Combo share: the items, the columns and their styles, painted by a ListPane.</summary>
    public class ListBase : Control, ISupportInitialize
    {
        internal readonly List<string[]> m_Items = new List<string[]>();
        internal readonly List<C1DisplayColumn> m_Cols = new List<C1DisplayColumn>();
        internal readonly Style m_Normal, m_Heading;
        internal ListPane m_Pane;
        internal int m_Sel = -1;
        private int m_Init, m_ItemHeight, m_ColumnWidth;
        private string m_Caption;
        private Color m_DeadArea;

        public ListBase()
        {
            m_Normal = new Style(this, null) { BackColor = SystemColors.Window };
            m_Heading = new Style(this, m_Normal) { BackColor = SystemColors.Control };
            Splits = new SplitCollection(new Split(new C1DisplayColumnCollection(this)));
            Columns = new C1DataColumnCollection(this);
        }

        public void BeginInit() { m_Init++; }
        public void EndInit() { m_Init = Math.Max(0, m_Init - 1); Changed(); }

        public void AddItem(string item)
        {
            string[] fields = item.Split(AddItemSeparator);
            EnsureCols(fields.Length);
            m_Items.Add(fields);
            Changed();
        }

        public void ClearItems() { m_Items.Clear(); m_Sel = -1; Changed(); }

        /// <summary>Names and heads the columns; the titles are split at ';' as well as at AddItemSeparator.</summary>
        public void AddItemTitles(string titles)
        {
            string[] t = titles.Split(';', AddItemSeparator);
            EnsureCols(t.Length);
            for (int i = 0; i < t.Length; i++)
            {
                m_Cols[i].m_Name = t[i];
                m_Cols[i].DataColumn.Caption = t[i];
            }
            Changed();
        }

        public void SetAddItemData(int row, int col, string val)
        {
            string[] item = m_Items[row];
            if (col >= item.Length)
            {
                Array.Resize(ref item, col + 1);
                m_Items[row] = item;
            }
            item[col] = val;
            EnsureCols(col + 1);
            Changed();
        }

        public string GetItemText(int row, int col) =>
            row >= 0 && row < m_Items.Count && col >= 0 && col < m_Items[row].Length ? m_Items[row][col] ?? "" : "";

        public int ListCount => m_Items.Count;

        public virtual int SelectedIndex
        {
            get => m_Sel;
            set
            {
                m_Sel = value >= 0 && value < m_Items.Count ? value : -1;
                m_Pane?.ShowItem(m_Sel);
                Changed();
            }
        }

        public char AddItemSeparator { get; set; } = ';';
        /// <summary>
        /// AllowColMove, AllowColSelect, AllowSort, AllowRowSizing, DataMode, MatchEntryTimeout,
        /// ShowHeaderCheckBox, RowSubDividerColor and PropBag are only stored in this stub, and
        /// nothing here reads them. In ComponentOne they change the control's behaviour; for
        /// example, AllowColMove lets the user drag columns and MatchEntryTimeout governs matching
        /// items while typing.
        /// </summary>
        public bool AllowColMove { get; set; }
        public bool AllowColSelect { get; set; }
        public bool AllowSort { get; set; }
        public RowSizingEnum AllowRowSizing { get; set; }
        public DataModeEnum DataMode { get; set; }
        public long MatchEntryTimeout { get; set; }
        public bool ShowHeaderCheckBox { get; set; }
        public Color RowSubDividerColor { get; set; }
        public string PropBag { get; set; }
        /// <summary>
        /// Images added here are kept but never drawn by this stub.
        /// </summary>
        public ImageCollection Images { get; } = new ImageCollection();
        /// <summary>
        /// PreviewInfo and PrintInfo only hold values in this stub, which has no printing or print
        /// preview, unlike the ComponentOne list.
        /// </summary>
        public PrintPreviewInfo PreviewInfo { get; } = new PrintPreviewInfo();
        public PrintInfo PrintInfo { get; } = new PrintInfo();
        public GridLines RowDivider { get; } = new GridLines();
        public SplitCollection Splits { get; }
        public C1DataColumnCollection Columns { get; }

        public Color DeadAreaBackColor { get => m_DeadArea; set { m_DeadArea = value; Changed(); } }
        public int ItemHeight { get => m_ItemHeight > 0 ? m_ItemHeight : Font.Height + 3; set { m_ItemHeight = value; Changed(); } }

        /// <summary>Shown as a title bar over the column headings of a C1List.</summary>
        public string Caption { get => m_Caption; set { m_Caption = value; Changed(); } }

        /// <summary>The width of columns whose own width is not set (100 when this is 0).</summary>
        public int ColumnWidth { get => m_ColumnWidth; set { m_ColumnWidth = value; Changed(); } }

        public event OwnerDrawCellEventHandler OwnerDrawCell;
        public event FormatTextEventHandler FormatText;

        internal virtual bool ShowHeaders => true;
        internal virtual string PaneCaption => null;

        internal void EnsureCols(int n)
        {
            while (m_Cols.Count < n)
                m_Cols.Add(new C1DisplayColumn(this, m_Cols.Count));
        }

        internal void Changed() { if (m_Init == 0) m_Pane?.Sync(); }

        internal virtual void Pick(int index) { SelectedIndex = index; }

        /// <summary>The cell's text, passed through FormatText when its column's NumberFormat asks for it.</summary>
        internal string CellText(int row, int col)
        {
            string s = GetItemText(row, col);
            if (m_Cols[col].DataColumn.NumberFormat == "FormatText Event" && FormatText != null)
            {
                FormatTextEventArgs e = new FormatTextEventArgs(s, col);
                FormatText(this, e);
                s = e.Value;
            }
            return s;
        }

        /// <summary>A copy of the column style for one cell, given to OwnerDrawCell when the column is owner drawn.</summary>
        internal Style CellStyle(int row, int col)
        {
            Style st = new Style(this, m_Cols[col].Style) { m_Quiet = true };
            if (m_Cols[col].OwnerDraw)
                OwnerDrawCell?.Invoke(this, new OwnerDrawCellEventArgs(row, col, st));
            return st;
        }
    }

    public class C1List : ListBase
    {
        public C1List()
        {
            m_Pane = new ListPane(this) { Dock = DockStyle.Fill };
            Controls.Add(m_Pane);
            Size = new Size(150, 100);
        }

        internal override string PaneCaption => Caption;
    }

    /// <summary>A text box with a button that drops the item list down; picking an item puts its first column in the text.</summary>
    public class C1Combo : ListBase
    {
        private readonly TextBox m_Text = new TextBox { BorderStyle = BorderStyle.None };
        private readonly Form m_Drop = new Form { FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual };
        private ComboStyleEnum m_ComboStyle;
        private int m_ClosedAt;

        public C1Combo()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            m_Pane = new ListPane(this) { Dock = DockStyle.Fill };
            m_Drop.Controls.Add(m_Pane);
            m_Drop.Deactivate += (s, e) => CloseDrop();
            m_Text.TextChanged += (s, e) =>
            {
                m_Sel = m_Items.FindIndex(it => it.Length > 0 && it[0] == m_Text.Text);
                OnTextChanged(e);
            };
            m_Text.KeyDown += OnTextKeyDown;
            m_Text.MouseDown += (s, e) => { if (m_ComboStyle == ComboStyleEnum.DropdownList) DropDown(); };
            Controls.Add(m_Text);
            Size = new Size(121, 21);
        }

        public bool ColumnHeaders { get; set; } = true;
        /// <summary>
        /// DropDownWidth is honoured, but DropdownPosition is stored and ignored: this stub always
        /// opens the list below the left edge of the box.
        /// </summary>
        public int DropDownWidth { get; set; }
        public DropdownPositionEnum DropdownPosition { get; set; }
        public int MaxDropDownItems { get; set; } = 8;
        /// <summary>
        /// LimitToList is stored only: typed text is never checked against the items here, whereas
        /// the ComponentOne combo keeps the text to entries in the list when it is set.
        /// </summary>
        public bool LimitToList { get; set; }

        public CharacterCasing CharacterCasing { get => m_Text.CharacterCasing; set => m_Text.CharacterCasing = value; }
        public int MaxLength { get => m_Text.MaxLength; set => m_Text.MaxLength = value; }
        public Cursor MouseCursor { get => Cursor; set => Cursor = value; }
        public string SelectedText { get => m_Text.SelectedText; set => m_Text.SelectedText = value; }
        public override string Text { get => m_Text.Text; set => m_Text.Text = value ?? ""; }

        /// <summary>DropdownList makes the text read-only: it changes only by picking from the list.</summary>
        public ComboStyleEnum ComboStyle
        {
            get => m_ComboStyle;
            set
            {
                m_ComboStyle = value;
                m_Text.ReadOnly = value == ComboStyleEnum.DropdownList;
                m_Text.BackColor = SystemColors.Window;
            }
        }

        public override int SelectedIndex
        {
            get => m_Sel;
            set
            {
                m_Text.Text = GetItemText(value, 0);
                m_Sel = value >= 0 && value < m_Items.Count ? value : -1;
            }
        }

        public event EventHandler SelectionChangeCommitted;

        internal override bool ShowHeaders => ColumnHeaders;

        internal override void Pick(int index)
        {
            SelectedIndex = index;
            CloseDrop();
            m_Text.Focus();
            SelectionChangeCommitted?.Invoke(this, EventArgs.Empty);
        }

        private Rectangle ButtonRect => new Rectangle(Width - SystemInformation.VerticalScrollBarWidth - 2, 2,
            SystemInformation.VerticalScrollBarWidth, Height - 4);

        /// <summary>Opens the list under the box (a click that has just closed it by taking focus does not reopen it).</summary>
        private void DropDown()
        {
            if (m_Drop.Visible || unchecked(Environment.TickCount - m_ClosedAt) < 200)
            {
                CloseDrop();
                return;
            }
            int rows = Math.Max(1, Math.Min(m_Items.Count, MaxDropDownItems));
            Size sz = new Size(DropDownWidth > 0 ? DropDownWidth : Width, (ColumnHeaders ? ItemHeight : 0) + rows * ItemHeight + 2);
            m_Drop.Bounds = new Rectangle(PointToScreen(new Point(0, Height)), sz);
            m_Pane.ShowItem(m_Sel);
            m_Drop.Show(FindForm());
            m_Drop.Bounds = new Rectangle(PointToScreen(new Point(0, Height)), sz);
        }

        private void CloseDrop()
        {
            if (!m_Drop.Visible)
                return;
            m_Drop.Hide();
            m_ClosedAt = Environment.TickCount;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                m_Drop.Dispose();
            base.Dispose(disposing);
        }

        private void OnTextKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
                DropDown();
            else if ((e.KeyCode == Keys.Down && m_Sel < m_Items.Count - 1) || (e.KeyCode == Keys.Up && m_Sel > 0))
                Pick(m_Sel + (e.KeyCode == Keys.Down ? 1 : -1));
            else
                return;
            e.Handled = true;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            m_Text.Bounds = new Rectangle(3, Math.Max(2, (Height - m_Text.PreferredHeight) / 2),
                Math.Max(1, ButtonRect.Left - 4), m_Text.PreferredHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Enabled ? SystemBrushes.Window : SystemBrushes.Control, ClientRectangle);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Sunken);
            ControlPaint.DrawComboButton(e.Graphics, ButtonRect, Enabled ? ButtonState.Normal : ButtonState.Inactive);
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && (ButtonRect.Contains(e.Location) || m_ComboStyle == ComboStyleEnum.DropdownList))
                DropDown();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            m_Text.Focus();
        }
    }

    /// <summary>Paints a list's caption, column headings and items, scrolls them, and hands clicked items to the owner.</summary>
    internal class ListPane : Control
    {
        private readonly ListBase m_Owner;
        private readonly VScrollBar m_Bar = new VScrollBar();
        private int m_Top;

        internal ListPane(ListBase owner)
        {
            m_Owner = owner;
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            m_Bar.Visible = false;
            m_Bar.ValueChanged += (s, e) => { m_Top = m_Bar.Value; Invalidate(); };
            Controls.Add(m_Bar);
        }

        private int IH => m_Owner.ItemHeight;

        private int BodyTop => 1 + (string.IsNullOrEmpty(m_Owner.PaneCaption) ? 0 : IH) + (m_Owner.ShowHeaders ? IH : 0);

        private int VisibleRows => Math.Max(1, (ClientSize.Height - 1 - BodyTop) / IH);

        internal void Sync()
        {
            int n = m_Owner.ListCount, vis = VisibleRows;
            m_Top = Math.Max(0, Math.Min(m_Top, n - vis));
            m_Bar.Visible = n > vis;
            if (m_Bar.Visible)
            {
                int w = SystemInformation.VerticalScrollBarWidth;
                m_Bar.Bounds = new Rectangle(ClientSize.Width - 1 - w, BodyTop, w, Math.Max(1, ClientSize.Height - 1 - BodyTop));
                m_Bar.Maximum = n - 1;
                m_Bar.LargeChange = vis;
                m_Bar.Value = m_Top;
            }
            Invalidate();
        }

        internal void ShowItem(int i)
        {
            if (i >= 0 && i < m_Top)
                m_Top = i;
            else if (i >= m_Top + VisibleRows)
                m_Top = i - VisibleRows + 1;
            Sync();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Sync();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int ih = IH, y = 1, right = ClientSize.Width - 1 - (m_Bar.Visible ? m_Bar.Width : 0);
            g.FillRectangle(SystemBrushes.Window, ClientRectangle);
            string caption = m_Owner.PaneCaption;
            if (!string.IsNullOrEmpty(caption))
            {
                Rectangle rc = new Rectangle(1, y, ClientSize.Width - 2, ih);
                g.FillRectangle(SystemBrushes.Control, rc);
                DrawText(g, caption, m_Owner.m_Heading.Font, SystemColors.ControlText, rc, AlignHorzEnum.Center);
                g.DrawLine(SystemPens.ControlDark, rc.Left, rc.Bottom - 1, rc.Right, rc.Bottom - 1);
                y += ih;
            }
            int x = 1;
            foreach (C1DisplayColumn col in m_Owner.m_Cols)
                x += col.Width;
            if (x < right && !m_Owner.DeadAreaBackColor.IsEmpty)
            {
                using (SolidBrush br = new SolidBrush(m_Owner.DeadAreaBackColor))
                    g.FillRectangle(br, x, y, right - x, ClientSize.Height - y);
            }
            g.SetClip(new Rectangle(1, y, right - 1, ClientSize.Height - y - 1));
            if (m_Owner.ShowHeaders)
            {
                x = 1;
                foreach (C1DisplayColumn col in m_Owner.m_Cols)
                {
                    Rectangle rc = new Rectangle(x, y, col.Width, ih);
                    using (SolidBrush br = new SolidBrush(col.HeadingStyle.BackColor))
                        g.FillRectangle(br, rc);
                    DrawText(g, col.DataColumn.Caption, col.HeadingStyle.Font, SystemColors.ControlText, rc, col.HeadingStyle.HorizontalAlignment);
                    ControlPaint.DrawBorder3D(g, rc, Border3DStyle.RaisedInner);
                    x += col.Width;
                }
                y += ih;
            }
            for (int i = m_Top; i < m_Owner.ListCount && y < ClientSize.Height; i++, y += ih)
            {
                bool sel = i == m_Owner.m_Sel;
                x = 1;
                for (int c = 0; c < m_Owner.m_Cols.Count; c++)
                {
                    int w = m_Owner.m_Cols[c].Width;
                    Style st = m_Owner.CellStyle(i, c);
                    Rectangle rc = new Rectangle(x, y, w, ih);
                    using (SolidBrush br = new SolidBrush(sel ? SystemColors.Highlight : st.BackColor))
                        g.FillRectangle(br, rc);
                    DrawText(g, m_Owner.CellText(i, c), st.Font, sel ? SystemColors.HighlightText : SystemColors.WindowText, rc, st.HorizontalAlignment);
                    g.DrawLine(SystemPens.ControlLight, rc.Right - 1, rc.Top, rc.Right - 1, rc.Bottom - 1);
                    x += w;
                }
                if (m_Owner.RowDivider.Style != LineStyleEnum.None)
                    g.DrawLine(SystemPens.ControlLight, 1, y + ih - 1, x - 1, y + ih - 1);
            }
            g.ResetClip();
            ControlPaint.DrawBorder(g, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }

        private static void DrawText(Graphics g, string s, Font font, Color color, Rectangle rc, AlignHorzEnum align)
        {
            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            using (SolidBrush br = new SolidBrush(color))
            {
                sf.Alignment = align == AlignHorzEnum.Center ? StringAlignment.Center : align == AlignHorzEnum.Far ? StringAlignment.Far : StringAlignment.Near;
                sf.LineAlignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(s ?? "", font, br, new RectangleF(rc.Left + 2, rc.Top, rc.Width - 4, rc.Height), sf);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int i = m_Top + (e.Y - BodyTop) / IH;
            if (e.Button == MouseButtons.Left && e.Y >= BodyTop && i < m_Owner.ListCount)
                m_Owner.Pick(i);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            m_Top -= e.Delta / 120 * 3;
            Sync();
            base.OnMouseWheel(e);
        }

        protected override bool IsInputKey(Keys keyData) =>
            (keyData & Keys.KeyCode) == Keys.Up || (keyData & Keys.KeyCode) == Keys.Down || base.IsInputKey(keyData);

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int i = m_Owner.m_Sel + (e.KeyCode == Keys.Down ? 1 : e.KeyCode == Keys.Up ? -1 : 0);
            if (e.KeyCode == Keys.Enter && i >= 0)
                m_Owner.Pick(i);
            else if (i != m_Owner.m_Sel && i >= 0 && i < m_Owner.ListCount)
                m_Owner.Pick(i);
        }
    }

    public class ImageCollection
    {
        private readonly List<object> m_List = new List<object>();

        public int Add(object img) { m_List.Add(img); return m_List.Count - 1; }
    }

    public class PrintPreviewInfo
    {
        public Point Location { get; set; }
        public Size Size { get; set; }
        public double ZoomFactor { get; set; } = 100;
    }

    public class PrintInfo
    {
        public PageSettings PageSettings { get; set; }
    }

    public class GridLines
    {
        public LineStyleEnum Style { get; set; } = LineStyleEnum.Single;
    }

    public class SplitCollection
    {
        private readonly Split m_Split;

        internal SplitCollection(Split split) { m_Split = split; }

        /// <summary>The list has one split.</summary>
        public Split this[int i] => i == 0 ? m_Split : throw new ArgumentOutOfRangeException(nameof(i));
    }

    public class Split
    {
        internal Split(C1DisplayColumnCollection cols) { DisplayColumns = cols; }

        public C1DisplayColumnCollection DisplayColumns { get; }
    }

    /// <summary>Columns are made on demand: asking for column i of an AddItem list creates columns up to i.</summary>
    public class C1DisplayColumnCollection
    {
        private readonly ListBase m_Owner;

        internal C1DisplayColumnCollection(ListBase owner) { m_Owner = owner; }

        public C1DisplayColumn this[int i] { get { m_Owner.EnsureCols(i + 1); return m_Owner.m_Cols[i]; } }

        public C1DisplayColumn this[string name] =>
            m_Owner.m_Cols.Find(c => c.m_Name == name) ?? m_Owner.m_Cols.Find(c => c.DataColumn.Caption == name)
            ?? throw new ArgumentException("No column named '" + name + "'.");
    }

    public class C1DisplayColumn
    {
        private readonly ListBase m_Owner;
        internal string m_Name;
        private int m_Width = -1;
        private Style m_Style, m_HeadingStyle;
        private bool m_OwnerDraw;

        internal C1DisplayColumn(ListBase owner, int index)
        {
            m_Owner = owner;
            m_Style = new Style(owner, owner.m_Normal);
            m_HeadingStyle = new Style(owner, owner.m_Heading);
            DataColumn = new C1DataColumn(owner, index);
        }

        public C1DataColumn DataColumn { get; }
        public bool AllowSizing { get; set; } = true;

        public int Width { get => m_Width >= 0 ? m_Width : m_Owner.ColumnWidth > 0 ? m_Owner.ColumnWidth : 100; set { m_Width = value; m_Owner.Changed(); } }
        public Style Style { get => m_Style; set { m_Style = value; m_Owner.Changed(); } }
        public Style HeadingStyle { get => m_HeadingStyle; set { m_HeadingStyle = value; m_Owner.Changed(); } }

        /// <summary>When set, OwnerDrawCell is raised for each cell of the column before it is painted.</summary>
        public bool OwnerDraw { get => m_OwnerDraw; set { m_OwnerDraw = value; m_Owner.Changed(); } }
    }

    /// <summary>Values left unset come from the parent style; the root falls back to the list's Font.</summary>
    public class Style
    {
        private readonly ListBase m_Owner;
        private readonly Style m_Parent;
        private AlignHorzEnum? m_Align;
        private Font m_Font;
        private Color? m_Back;
        internal bool m_Quiet;

        internal Style(ListBase owner, Style parent) { m_Owner = owner; m_Parent = parent; }

        /// <summary>Styles made for painting one cell do not repaint the list when changed.</summary>
        private void Set() { if (!m_Quiet) m_Owner.Changed(); }

        public AlignHorzEnum HorizontalAlignment { get => m_Align ?? m_Parent?.HorizontalAlignment ?? AlignHorzEnum.Near; set { m_Align = value; Set(); } }
        public Font Font { get => m_Font ?? m_Parent?.Font ?? m_Owner.Font; set { m_Font = value; Set(); } }
        public Color BackColor { get => m_Back ?? m_Parent?.BackColor ?? SystemColors.Window; set { m_Back = value; Set(); } }
    }

    public class C1DataColumnCollection
    {
        private readonly ListBase m_Owner;

        internal C1DataColumnCollection(ListBase owner) { m_Owner = owner; }

        public C1DataColumn this[int i] => m_Owner.Splits[0].DisplayColumns[i].DataColumn;
    }

    public class C1DataColumn
    {
        private readonly ListBase m_Owner;
        private readonly int m_Index;
        private string m_Caption = "";

        internal C1DataColumn(ListBase owner, int index) { m_Owner = owner; m_Index = index; }

        public string Caption { get => m_Caption; set { m_Caption = value ?? ""; m_Owner.Changed(); } }

        /// <summary>"FormatText Event" has the list raise FormatText for the column's cells.</summary>
        public string NumberFormat { get; set; }

        /// <summary>The column's text in the selected item.</summary>
        public string Text => m_Owner.GetItemText(m_Owner.SelectedIndex, m_Index);
    }

    public class OwnerDrawCellEventArgs : EventArgs
    {
        internal OwnerDrawCellEventArgs(int row, int col, Style style) { Row = row; Col = col; Style = style; }

        public int Row { get; }
        public int Col { get; }
        public Style Style { get; }
    }

    public class FormatTextEventArgs : EventArgs
    {
        internal FormatTextEventArgs(string value, int colIndex) { Value = value; ColIndex = colIndex; }

        public string Value { get; set; }
        public int ColIndex { get; }
    }

    public delegate void OwnerDrawCellEventHandler(object sender, OwnerDrawCellEventArgs e);
    public delegate void FormatTextEventHandler(object sender, FormatTextEventArgs e);

    /// <summary>
    /// Only AddItem exists in this stub's DataModeEnum, and the list cannot be bound to a data
    /// source. The ComponentOne enum also has a normal bound mode, among others.
    /// </summary>
    public enum DataModeEnum { AddItem }
    public enum DropdownPositionEnum { LeftDown }
    public enum LineStyleEnum { None, Single }
    public enum RowSizingEnum { None }
    public enum AlignHorzEnum { Near, Center, Far }
    public enum ComboStyleEnum { DropdownCombo, DropdownList }
}
