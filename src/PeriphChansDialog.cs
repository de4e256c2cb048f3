/*
 * Lets the user choose, for one peripheral data type at a time, which channels each peripheral in
 * m_PeriphList shows, edit its note and, for current probes, its multiplier. On load the content
 * combo is filled and a type chosen; CreateTable copies the matching list items into the static
 * DataTable, and CreateGrid binds that table to the C1FlexGrid, sets column styles and widths, and
 * restores the sort. Cell edits pass through ValidateEdit, BeforeEdit and AfterEdit;
 * UpdatePeriphList then writes the table back into the list items, matching rows by serial string,
 * and the peripheral chart is redrawn. DCW items appear under the DCV and DCI types as well as
 * their own, each view using its own dispvals slots. Sort column and order are kept in static
 * fields and, with the form size, stored in the registry under MainForm.ProgKey.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.C1FlexGrid.Util;
using System.Collections.Generic;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using IPAddressControlLib;
using System.Drawing.Drawing2D;

namespace AlveLix {
    /// <summary>
    /// Shows a peripheral list as a grid whose columns and rows depend on m_PeriphType, and pushes
    /// edits straight back into the shared list items.
    /// </summary>
    public class PeriphChansDialog : Form {
        /// <summary>
        /// Selects the column layout and the row filter; NONE gives a table with no columns and an
        /// empty grid.
        /// </summary>
        public PeriphsChart.PERIPH_DATA_TYPE m_PeriphType;
        /// <summary>
        /// Read by the Load handler, so the caller must fill it before showing the form; its items
        /// are changed in place by UpdatePeriphList.
        /// </summary>
        public List<PeriphsChart.PeriphItem> m_PeriphList = new List<PeriphsChart.PeriphItem>();
        /// <summary>
        /// Static, so it is shared by every instance of the dialog; CreateTable replaces it each
        /// time the type changes.
        /// </summary>
        static DataTable m_PeriphTable;
        /// <summary>
        /// Column names in table order: index 0 is always the serial column and index 1 the note
        /// column. CreateGrid also uses these names as grid captions by column index.
        /// </summary>
        List<string> m_ColumnList = new List<string>();
        const string PERIPH_SORT_COL = "PeriphSortCol";     // registry setting string
        const string PERIPH_SORT_ORDER = "PeriphSortOrder"; // registry setting string
        /// <summary>
        /// Static so the value outlives the form and can be read through GetSortSettings(ref, ref)
        /// without an instance.
        /// </summary>
        static int m_PeriphSortCol;                         // column to sort 
        /// <summary>
        /// 0 means ascending and any other value descending, both when restored and when captured
        /// by RefreshSort.
        /// </summary>
        static int m_PeriphSortOrder;                       // order in which to sort
        const string PERIPHCHANS_HEIGHT = "PeriphChansHeight"; // registry setting string
        const string PERIPHCHANS_WIDTH = "PeriphChansWidth";    // registry setting string
        /// <summary>
        /// Loaded from the registry; 0 means no saved size, in which case the constructor keeps the
        /// designer size.
        /// </summary>
        static int m_Width;
        static int m_Height;
        /// <summary>
        /// 0 selects the first entry of cmbTempMode and any other value the second;
        /// cmbTempMode_SelectedIndexChanged writes the chosen index back.
        /// </summary>
        public int m_TempMode;

        private System.ComponentModel.IContainer components;
        private Label labTitle;
        private Label label1;
        private ComboBox cmbContent;
        private Button butOK;
        private C1FlexGrid gridPeriphs;
        private ToolTip toolTip1;
        private Button butClearAll;
        private ContextMenuStrip contextMenuStrip1;
        private Label labTemperature;
        private ComboBox cmbTempMode;

        /// <summary>
        /// Restores the saved size and sort before Load runs; the sort is repeated after the table
        /// is bound.
        /// </summary>
        public PeriphChansDialog() {
            InitializeComponent();

            GetRegistryVals();
            // Both saved values must be positive, because a never-saved setting reads back as 0.
            if ( (m_Width > 0) && (m_Height > 0) ) {
                Width = m_Width;
                Height = m_Height;
            }

            // sort the grid
            if ( m_PeriphSortOrder == 0 ) {
                // At this point no data source is bound yet, so CreateGrid and the Load handler
                // apply the same sort again once the table is in place.
                gridPeriphs.Sort(SortFlags.Ascending, m_PeriphSortCol);
            } else {
                gridPeriphs.Sort(SortFlags.Descending, m_PeriphSortCol);
            }
        } // end PeriphChansDialog


        // check if any DCW probes are in the m_PeriphList
        bool DCWProbePresent() {
            // Scans the whole list, not just the rows of the current type, and stops at the first
            // DCW item.
            for ( int i = 0; i < m_PeriphList.Count; i++ ) {
                if ( m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW )
                    return true;
            } // end for
            return false;
        } // end DCWProbePresent


        // setup the table with the needed columns & rows
        void CreateTable() {
            // A fresh table is built even for NONE, so no rows or columns from an earlier type
            // remain.
            m_PeriphTable = new DataTable("PeriphConfigTable");
            if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.NONE )
                return;

            // Cleared so that switching type several times does not keep adding names.
            m_ColumnList.Clear();
            m_ColumnList.Add("Serial #");
            m_ColumnList.Add("Note");
            m_PeriphTable.Columns.Add(m_ColumnList[0], typeof(string));
            m_PeriphTable.Columns.Add(m_ColumnList[1], typeof(string));
            // Layouts built below: DU, AP and DCW get one Enable column; TH gets Temp and Hum; DCV
            // gets VDC plus VAC and VRip; DCI gets Mult, IDC plus IAC and IRip. The AC and ripple
            // columns are added only when a DCW item exists somewhere in the list. For example,
            // DCI with a DCW present gives 6 columns: Serial #, Note, Mult, IDC, IAC, IRip.
            if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DU) ||
                (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.AP) ||
                (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW) ) {
                m_ColumnList.Add("Enable");
                m_PeriphTable.Columns.Add(m_ColumnList[2], typeof(bool));
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                m_ColumnList.Add("Temp");
                m_PeriphTable.Columns.Add(m_ColumnList[2], typeof(bool));
                m_ColumnList.Add("Hum");
                m_PeriphTable.Columns.Add(m_ColumnList[3], typeof(bool));
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                m_ColumnList.Add("VDC");
                m_PeriphTable.Columns.Add(m_ColumnList[2], typeof(bool));
                // Without a DCW item the DCV table stays at 3 columns, which butClearAll_Click and
                // CellDisabled check for.
                if ( DCWProbePresent() ) {
                    m_ColumnList.Add("VAC");
                    m_ColumnList.Add("VRip");
                    m_PeriphTable.Columns.Add(m_ColumnList[3], typeof(bool));
                    m_PeriphTable.Columns.Add(m_ColumnList[4], typeof(bool));
                }
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                m_ColumnList.Add("Mult");
                // A float column, so UpdatePeriphList can cast it straight back to imult.
                m_PeriphTable.Columns.Add(m_ColumnList[2], typeof(float));
                m_ColumnList.Add("IDC");
                m_PeriphTable.Columns.Add(m_ColumnList[3], typeof(bool));
                if ( DCWProbePresent() ) {
                    m_ColumnList.Add("IAC");
                    m_ColumnList.Add("IRip");
                    m_PeriphTable.Columns.Add(m_ColumnList[4], typeof(bool));
                    m_PeriphTable.Columns.Add(m_ColumnList[5], typeof(bool));
                }
            }

            // Row filter: items of the same type, plus HTEMP items under TH and DCW items under
            // DCV and DCI. UpdatePeriphList uses the same condition to write rows back.
            for ( int i = 0; i < m_PeriphList.Count; i++ ) {
                if ( (m_PeriphList[i].perdatatype == m_PeriphType) ||
                    ((m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.HTEMP) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH)) ||
                    ((m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV)) ||
                    ((m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI)) ) {
                    DataRow dr;
                    dr = m_PeriphTable.NewRow();
                    // The serial string is the key UpdatePeriphList later uses to find the list
                    // item for this row.
                    dr[m_ColumnList[0]] = m_PeriphList[i].pidstr;
                    dr[m_ColumnList[1]] = m_PeriphList[i].note;
                    if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DU ) {
                        dr[m_ColumnList[2]] = m_PeriphList[i].dispvals[0];
                    } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                        dr[m_ColumnList[2]] = m_PeriphList[i].dispvals[0];
                        if ( m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.TH)
                            dr[m_ColumnList[3]] = m_PeriphList[i].dispvals[1];
                        else
                            dr[m_ColumnList[3]] = false;
                    } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.AP ) {
                        dr[m_ColumnList[2]] = m_PeriphList[i].dispvals[0];
                    } else if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV) ||
                        (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI) ||
                        (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW) ) {
                        // begIdx is the next column to fill; under DCI the Mult column takes index
                        // 2, so the on/off columns start at 3.
                        int begIdx = 2;
                        if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                            dr[m_ColumnList[begIdx]] = m_PeriphList[i].imult;
                            begIdx++;
                        }
                        // any DCW in the list can also act as a DCV or DCI
                        if ( m_PeriphList[i].perdatatype != PeriphsChart.PERIPH_DATA_TYPE.DCW ) {
                            dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[0];
                            begIdx++;
                        } else {
                            // A DCW item keeps all its channels in one dispvals array: 0 VDC, 1
                            // VAC, 2 VRip, 3 IDC, 4 IAC, 5 IRip and 6 the Enable shown under the
                            // DCW type. UpdatePeriphList reads them back into the same slots.
                            if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV )
                                dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[0];
                            else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI )
                                dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[3];
                            else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW )
                                dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[6];
                            begIdx++;
                        }
                        // Every cell of the extra columns is filled, so the bool casts in
                        // UpdatePeriphList never meet an empty cell. The DCW type is skipped
                        // because its table has no extra columns.
                        if ( DCWProbePresent() && (m_PeriphType != PeriphsChart.PERIPH_DATA_TYPE.DCW) ) {
                            if ( m_PeriphList[i].perdatatype != PeriphsChart.PERIPH_DATA_TYPE.DCW ) {
                                // Non-DCW probes have no AC or ripple channel, so these cells are
                                // fixed at false and hidden by CellDisabled.
                                dr[m_ColumnList[begIdx]] = false;   // VAC or IAC
                                begIdx++;
                                dr[m_ColumnList[begIdx]] = false;   // VRIP or IRIP
                                begIdx++;
                            } else {
                                if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                                    dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[1];  // VAC
                                    begIdx++;
                                    dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[2];  // VRIP
                                    begIdx++;
                                } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                                    // Example under DCI for a DCW item: Mult = imult at 2, IDC =
                                    // dispvals[3] at 3, IAC = dispvals[4] at 4, IRip = dispvals[5]
                                    // at 5.
                                    dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[4];  // IAC
                                    begIdx++;
                                    dr[m_ColumnList[begIdx]] = m_PeriphList[i].dispvals[5];  // IRIP
                                    begIdx++;
                                }
                            }
                        } // end if DCWProbePresent
                    } // end if DCx
                    // Rows follow list order; the grid sort is applied later, in CreateGrid.
                    m_PeriphTable.Rows.Add(dr);
                } // end if perdatatype matches
            } // end for
        } // end CreateTable


        // save the current sorting settings
        void RefreshSort() {
            // Skipped when the grid has no columns, for example after the NONE type emptied it, so
            // the saved values are kept.
            if ( gridPeriphs.Cols.Count > 0 ) {
                // Copies the grid's current sort into the static fields, which SaveSortSettings
                // and GetSortSettings then report.
                m_PeriphSortCol = (int)gridPeriphs.SortColumn.Index;
                if ( gridPeriphs.SortColumn.Sort == SortFlags.Ascending )
                    m_PeriphSortOrder = 0;
                else
                    m_PeriphSortOrder = 1;
            }
        } // end RefreshSort


        /// <summary>
        /// Rebuilds the grid from m_PeriphTable and m_ColumnList, so CreateTable must run first. It
        /// also fixes column widths and restores the sort.
        /// </summary>
        void CreateGrid() {
            // Must come before Clear, because clearing the columns loses the user's sort column.
            RefreshSort();
            gridPeriphs.Clear();
            // Removes every column; for NONE the grid is left empty and nothing below runs.
            gridPeriphs.Cols.RemoveRange(0, gridPeriphs.Cols.Count);
            if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.NONE )
                return;
            gridPeriphs.Cols.Add(m_ColumnList.Count);

            gridPeriphs.DataSource = m_PeriphTable;
            gridPeriphs.AllowEditing = true;
            gridPeriphs.AllowDragging = AllowDraggingEnum.None;
            gridPeriphs.AllowResizing = AllowResizingEnum.None;
            gridPeriphs.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

            // Captions are taken from m_ColumnList by grid column index, so the grid must not have
            // more columns than that list has names.
            for ( int i = 0; i < gridPeriphs.Cols.Count; i++ ) {
                gridPeriphs.Cols[i].Caption = m_ColumnList[i];
            } // end for

            Font ft;
            // setup first column - left justified and bold
            int gw;
            // Row 0 is the header row; it and the serial column share one bold font.
            ft = new Font(gridPeriphs.Cols[0].StyleDisplay.Font, FontStyle.Bold);
            gridPeriphs.Rows[0].StyleDisplay.Font = ft;
            gridPeriphs.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridPeriphs.Cols[0].StyleDisplay.Font = ft;
            gridPeriphs.Cols[0].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            // make Serial # read-only
            gridPeriphs.Cols[0].AllowEditing = false;
            gridPeriphs.Cols[0].Style.BackColor = Color.LightGray;
            // fix width to something suitable
            gridPeriphs.Cols[0].Width = 65;
            // gw collects the widths needed for the grid. Example: 65+1 for the serial and 170+1
            // for the note give 237; a DU table adds 50 for 287.
            gw = gridPeriphs.Cols[0].Width + 1;

            // set up second column - Note
            ft = new Font(gridPeriphs.Cols[0].StyleDisplay.Font, FontStyle.Regular);
            gridPeriphs.Cols[1].StyleDisplay.Font = ft;
            gridPeriphs.Cols[1].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
            gridPeriphs.Cols[1].AllowEditing = true;
            gridPeriphs.Cols[1].Style.BackColor = Color.White;
            gridPeriphs.Cols[1].Width = 170;
            gw += gridPeriphs.Cols[1].Width + 1;

            // Keeps the temperature combo in step with m_TempMode on each rebuild; setting the
            // index raises cmbTempMode_SelectedIndexChanged.
            if ( m_TempMode == 0 ) // F
                cmbTempMode.SelectedIndex = 0;
            else
                cmbTempMode.SelectedIndex = 1;

            // setup Enable/Disable/Temp/Hum/etc columns
            if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DU ) {
                gridPeriphs.Cols[2].AllowEditing = true;
                gridPeriphs.Cols[2].Width = 50;
                // The on/off columns are not sortable; a header click there instead selects the
                // column, in gridPeriphs_MouseDown.
                gridPeriphs.Cols[2].AllowSorting = false;
                gw += gridPeriphs.Cols[2].Width;
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                gridPeriphs.Cols[2].AllowEditing = true;
                gridPeriphs.Cols[2].Width = 50;
                gridPeriphs.Cols[2].AllowSorting = false;
                gridPeriphs.Cols[3].AllowEditing = true;
                gridPeriphs.Cols[3].Width = 50;
                gridPeriphs.Cols[3].AllowSorting = false;
                gw += gridPeriphs.Cols[2].Width + gridPeriphs.Cols[3].Width;
            } else if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.AP) ||
                        (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW) ) {
                gridPeriphs.Cols[2].AllowEditing = true;
                gridPeriphs.Cols[2].Width = 50;
                gridPeriphs.Cols[2].AllowSorting = false;
                gw += gridPeriphs.Cols[2].Width;
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                gridPeriphs.Cols[2].AllowEditing = true;
                gridPeriphs.Cols[2].Width = 50;
                gridPeriphs.Cols[2].AllowSorting = false;
                gw += gridPeriphs.Cols[2].Width;
                // The count shows whether CreateTable added the VAC and VRip columns.
                if ( gridPeriphs.Cols.Count > 3 ) {
                    gridPeriphs.Cols[3].AllowEditing = true;
                    gridPeriphs.Cols[3].Width = 50;
                    gridPeriphs.Cols[3].AllowSorting = false;
                    gw += gridPeriphs.Cols[3].Width;

                    gridPeriphs.Cols[4].AllowEditing = true;
                    gridPeriphs.Cols[4].Width = 50;
                    gridPeriphs.Cols[4].AllowSorting = false;
                    gw += gridPeriphs.Cols[4].Width;
                }
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                gridPeriphs.Cols[2].AllowEditing = true;
                gridPeriphs.Cols[2].Width = 50;
                gridPeriphs.Cols[2].AllowSorting = false;
                gw += gridPeriphs.Cols[2].Width;

                gridPeriphs.Cols[3].AllowEditing = true;
                gridPeriphs.Cols[3].Width = 50;
                gridPeriphs.Cols[3].AllowSorting = false;
                gw += gridPeriphs.Cols[3].Width;
                // For DCI the AC and ripple columns are at indexes 4 and 5, after Mult and IDC.
                if ( gridPeriphs.Cols.Count > 4 ) {
                    gridPeriphs.Cols[4].AllowEditing = true;
                    gridPeriphs.Cols[4].Width = 50;
                    gridPeriphs.Cols[4].AllowSorting = false;
                    gw += gridPeriphs.Cols[4].Width;

                    gridPeriphs.Cols[5].AllowEditing = true;
                    gridPeriphs.Cols[5].Width = 50;
                    gridPeriphs.Cols[5].AllowSorting = false;
                    gw += gridPeriphs.Cols[5].Width;
                }
            }

            // Ten or more rows are taken to need a vertical scrollbar, so its width is added.
            if ( m_PeriphTable.Rows.Count >= 10 ) {
                gw += SystemInformation.VerticalScrollBarWidth;
            }

            // DrawForm, which runs on every paint, then sets the width again from the client area.
            gridPeriphs.Width = gw;

            // resort the grid
            if ( m_PeriphSortOrder == 0 ) {
                gridPeriphs.Sort(SortFlags.Ascending, m_PeriphSortCol);
            } else {
                gridPeriphs.Sort(SortFlags.Descending, m_PeriphSortCol);
            }
        } // end CreateGrid


        /// <summary>
        /// Lays out the grid and buttons from the client area, giving all spare width to the note
        /// column (index 1). Example: a 419 px client gives w = 395; with DU columns of 65 and 50,
        /// stretchw = 395 - 115 - 2 = 278, less the scrollbar width when one is shown. It never
        /// goes below 50.
        /// </summary>
        void DrawForm() {
            Rectangle r = DisplayRectangle;
            Rectangle cr = ClientRectangle;
            // Leaves room under the grid for the buttons, the 8 px gap above them and a margin.
            int ht = cr.Height - gridPeriphs.Location.Y - butClearAll.Height - 16;
            int w = cr.Width - 24;
            int fixedw = 0;
            int stretchw;
            for ( int i = 0; i < gridPeriphs.Cols.Count; i++ ) {
                // Column 1 is skipped because it is the one being stretched.
                if ( i != 1 )
                    fixedw += gridPeriphs.Cols[i].Width;
            }
            stretchw = w - fixedw - 2;
            if ( (gridPeriphs.ScrollBarsVisible == ScrollBars.Vertical) || (gridPeriphs.ScrollBarsVisible == ScrollBars.Both) )
                stretchw -= SystemInformation.VerticalScrollBarWidth;
            // min width
            if ( stretchw < 50 )
                stretchw = 50;
            if ( gridPeriphs.Cols.Count > 0 )
                gridPeriphs.Cols[1].Width = stretchw;
            // The grid fills the width less a 12 px margin on each side, overriding the width set
            // in CreateGrid.
            gridPeriphs.Width = w;
            gridPeriphs.Height = ht;

            // the Clear All and OK buttons
            int butX = (gridPeriphs.Width - butClearAll.Width - butOK.Width - 12) / 2;
            butClearAll.Location = new Point(gridPeriphs.Location.X + butX, gridPeriphs.Location.Y + ht + 8);
            butOK.Location = new Point(butClearAll.Location.X + butClearAll.Width + 12, gridPeriphs.Location.Y + ht + 8);
        } // end DrawForm


        // sort columns & order for the Peripheral Channels grid, static since we need it for saving the file
        public static void GetSortSettings(ref int col, ref int order) {
            // Gives the values last loaded from the registry or captured by RefreshSort, without
            // needing a form instance.
            col = m_PeriphSortCol;
            order = m_PeriphSortOrder;
        }

        // public static so it can be accessed in GetRegistryVals() before this form is initialized
        public static void GetSortSettings() {
            // sort stuff
            if ( Registry.GetValue(MainForm.ProgKey, PERIPH_SORT_COL, 0) == null )
                Registry.SetValue(MainForm.ProgKey, PERIPH_SORT_COL, 0);
            // Registry.GetValue returns null when the key itself is missing and the default when
            // only the value is missing. SetValue therefore creates the key with 0 first, so the
            // int cast never gets null.
            m_PeriphSortCol = (int)Registry.GetValue(MainForm.ProgKey, PERIPH_SORT_COL, 0);

            if ( Registry.GetValue(MainForm.ProgKey, PERIPH_SORT_ORDER, 0) == null )
                Registry.SetValue(MainForm.ProgKey, PERIPH_SORT_ORDER, 0);
            // 0 is read as ascending, any other value as descending.
            m_PeriphSortOrder = (int)Registry.GetValue(MainForm.ProgKey, PERIPH_SORT_ORDER, 0);
        } // end GetSortSettings


        // Getting width/height/and sorting column/order from the registry
        void GetRegistryVals() {
            if ( Registry.GetValue(MainForm.ProgKey, PERIPHCHANS_WIDTH, 0) == null )
                Registry.SetValue(MainForm.ProgKey, PERIPHCHANS_WIDTH, 0);
            // Same pattern as the sort settings: the value is written as 0 first if the key is
            // missing.
            m_Width = (int)Registry.GetValue(MainForm.ProgKey, PERIPHCHANS_WIDTH, 2);

            if ( Registry.GetValue(MainForm.ProgKey, PERIPHCHANS_HEIGHT, 0) == null )
                Registry.SetValue(MainForm.ProgKey, PERIPHCHANS_HEIGHT, 0);
            // A stored 0 tells the constructor to keep the designer size.
            m_Height = (int)Registry.GetValue(MainForm.ProgKey, PERIPHCHANS_HEIGHT, 0);

            // sort info
            GetSortSettings();
        } // end GetRegistryVals


        /// <summary>
        /// Static, so the sort can be stored without an open dialog; it writes whatever the static
        /// fields hold.
        /// </summary>
        public static void SaveSortSettings() {
            Registry.SetValue(MainForm.ProgKey, PERIPH_SORT_COL, m_PeriphSortCol);
            Registry.SetValue(MainForm.ProgKey, PERIPH_SORT_ORDER, m_PeriphSortOrder);
        } // end SaveSortSettings

        // save the width, height, & column/order for this form to the registry
        void SaveRegistryVals() {
            // Stores the outer form size, matching the constructor, which restores Width and
            // Height.
            Registry.SetValue(MainForm.ProgKey, PERIPHCHANS_WIDTH, Width);
            Registry.SetValue(MainForm.ProgKey, PERIPHCHANS_HEIGHT, Height);
            SaveSortSettings();
        } // end SaveRegistryVals


        // fill the 'content' dropdown list
        // create the table, create the grid, and sort
        void PeriphChansDialog_Load(object sender, EventArgs e) {
            // The combo's entries come from the list, so an empty list leaves it empty and the
            // type stays NONE.
            PeriphsChart.FillContentComboBox(cmbContent, m_PeriphList);
            if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.NONE) && (cmbContent.Items.Count > 0) )
                m_PeriphType = PeriphsChart.GetPeriphDataType(cmbContent.Items[0].ToString());

            // The table must exist before CreateGrid binds it.
            CreateTable();
            CreateGrid();

            // Looks up the label for the current type; setting SelectedIndex to a new value raises
            // cmbContent_SelectedIndexChanged, which saves, rebuilds and updates the chart combo.
            cmbContent.SelectedIndex = cmbContent.Items.IndexOf(PeriphsChart.m_PerTypeLabels[(int)m_PeriphType]);

            // sort
            SortFlags order;
            if ( m_PeriphSortOrder == 0 )
                order = SortFlags.Ascending;
            else
                order = SortFlags.Descending;
            // The final sort, applied once the table is bound.
            gridPeriphs.Sort(order, m_PeriphSortCol);
        } // end PeriphChansDialog_Load


        // update the main list of peripheral sensors
        void UpdatePeriphList() {
            // For each row, finds the list item with the same serial string and the type filter
            // used in CreateTable, copies the note and checkbox values into it, then stops
            // searching for that row. The work grows with rows times items.
            for ( int rw = 0; rw < m_PeriphTable.Rows.Count; rw++ ) {
                for ( int pr = 0; pr < m_PeriphList.Count; pr++ ) {
                    if ( ((string)m_PeriphTable.Rows[rw]["Serial #"]) == m_PeriphList[pr].pidstr ) {
                        // keep sensors shown for both (DCI or DCW <-> DCV)
                        if ( (m_PeriphList[pr].perdatatype == m_PeriphType) ||
                            ((m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.HTEMP) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH)) ||
                            ((m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV)) ||
                            ((m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) && (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI)) ) {
                            // notes
                            string note = ((string)m_PeriphTable.Rows[rw]["Note"]).Trim();
                            // notechanged is only ever set here, never reset.
                            if ( m_PeriphList[pr].note != note )
                                m_PeriphList[pr].notechanged = true;
                            m_PeriphList[pr].note = note;

                            // Which cells are read depends on the item's own type, except for DCW
                            // items, whose slots depend on the view being edited.
                            if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DU ) {
                                m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["Enable"];
                            } else if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.AP ) {
                                m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["Enable"];
                            } else if ( (m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.TH) ||
                                (m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.HTEMP) ) {
                                m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["Temp"];
                                if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.TH)
                                    m_PeriphList[pr].dispvals[1] = (bool)m_PeriphTable.Rows[rw]["Hum"];
                            } else if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                                m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["VDC"];
                            } else if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                                // The float cast matches the column type set in CreateTable;
                                // ValidateEdit keeps empty and zero values out.
                                m_PeriphList[pr].imult = (float)m_PeriphTable.Rows[rw]["Mult"];
                                m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["IDC"];
                            } else if ( m_PeriphList[pr].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW ) {
                                // it's a DCW, check m_PeriphType of the chart we're dealing with
                                if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW) {
                                    m_PeriphList[pr].dispvals[6] = (bool)m_PeriphTable.Rows[rw]["Enable"];
                                } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                                    m_PeriphList[pr].dispvals[0] = (bool)m_PeriphTable.Rows[rw]["VDC"];
                                    m_PeriphList[pr].dispvals[1] = (bool)m_PeriphTable.Rows[rw]["VAC"];
                                    m_PeriphList[pr].dispvals[2] = (bool)m_PeriphTable.Rows[rw]["VRip"];
                                } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                                    m_PeriphList[pr].imult = (float)m_PeriphTable.Rows[rw]["Mult"];
                                    m_PeriphList[pr].dispvals[3] = (bool)m_PeriphTable.Rows[rw]["IDC"];
                                    m_PeriphList[pr].dispvals[4] = (bool)m_PeriphTable.Rows[rw]["IAC"];
                                    m_PeriphList[pr].dispvals[5] = (bool)m_PeriphTable.Rows[rw]["IRip"];
                                }
                            }
                            // Only the first matching item per row is updated.
                            break;
                        } // end perdatatype match
                    } // end serial number match
                } // end for pr
            } // end for rw
        } // end UpdatePeriphList


        void butOK_Click(object sender, EventArgs e) {
            // Captures the sort before Close, because FormClosing then saves it through
            // SaveRegistryVals.
            RefreshSort();
            UpdatePeriphList();
            Close();
        }

        private void cmbContent_SelectedIndexChanged(object sender, EventArgs e) {
            // Must run while m_PeriphType still holds the old type, because UpdatePeriphList
            // matches and reads columns by that type.
            UpdatePeriphList(); // save current list
            m_PeriphType = PeriphsChart.GetPeriphDataType(cmbContent.Text);
            CreateTable();
            CreateGrid();
            // Switches the peripheral chart window to the same type.
            MainForm.m_PeriphsChart.cmbContentSet(cmbContent.Text);   // update peripheral chart window to match
        }

        private void gridPeriphs_MouseDown(object sender, MouseEventArgs e) {
            if ( e.Button != MouseButtons.Left )
                return;

            HitTestInfo hti = gridPeriphs.HitTest(e.X, e.Y);
            int row = hti.Row;
            int col = hti.Column;

            // Acts only on a header click (row 0) over columns 2 to 4.
            if ( (col < 2) || (col > 4) || (row != 0) )
                return;

            int toprow = gridPeriphs.TopRow;
            int maxrw = gridPeriphs.Rows.Count;
            // Selects the column from row 1 to the last row, so the whole column is highlighted.
            gridPeriphs.Select(1, col, maxrw - 1, col);
            // Selecting a range can scroll the grid; restoring TopRow keeps the view where it was.
            gridPeriphs.TopRow = toprow;
        }


        // get index of peripheral in list: pidstr is a string
        int GetPeriphListIdx(string pidstr) {
            // Returns the first item with that serial, or -1 when none matches.
            for ( int i = 0; i < m_PeriphList.Count; i++ ) {
                if ( m_PeriphList[i].pidstr == pidstr ) {
                    return i;
                }
            }
            return -1;
        } // end GetPeriphLisdtIdx


        // checks/clears all checkboxes for current column in this dialog
        private void butClearAll_Click(object sender, EventArgs e) {
            // clearAll holds the value written into each check box. When the button reads Clear
            // All it writes false and relabels to Set All; when it reads Set All it writes true
            // and relabels back.
            bool clearAll = false;

            if ( butClearAll.Text != "Clear All" ) {
                clearAll = true;
                butClearAll.Text = "Clear All";
            } else
                butClearAll.Text = "Set All";

            if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DU) ||
                (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.AP) ||
                (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCW) ) {
                for ( int i = 0; i < m_PeriphTable.Rows.Count; i++ ) {
                    m_PeriphTable.Rows[i]["Enable"] = clearAll;
                }
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                for ( int i = 0; i < m_PeriphTable.Rows.Count; i++ ) {
                    m_PeriphTable.Rows[i]["Temp"] = clearAll;

                    // Hum is set only for true TH items; HTEMP rows, whose Hum cell is hidden, are
                    // forced to false.
                    string ID = m_PeriphTable.Rows[i]["Serial #"].ToString();
                    int pidx = GetPeriphListIdx(ID);
                    if ( pidx >= 0 ) {
                        if ( m_PeriphList[pidx].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.TH) {
                            m_PeriphTable.Rows[i]["Hum"] = clearAll;
                        } else {
                            m_PeriphTable.Rows[i]["Hum"] = false;
                        }
                    }
                }
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV ) {
                for ( int i = 0; i < m_PeriphTable.Rows.Count; i++ ) {
                    m_PeriphTable.Rows[i]["VDC"] = clearAll;

                    string ID = m_PeriphTable.Rows[i]["Serial #"].ToString();
                    int pidx = GetPeriphListIdx(ID);
                    if ( pidx >= 0 ) {
                        if ( m_PeriphList[pidx].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) {
                            m_PeriphTable.Rows[i]["VAC"] = clearAll;
                            m_PeriphTable.Rows[i]["VRip"] = clearAll;
                        } else if ( m_PeriphTable.Columns.Count > 3 ) {
                            m_PeriphTable.Rows[i]["VAC"] = false;
                            m_PeriphTable.Rows[i]["VRip"] = false;
                        }
                    }
                }
            } else if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI ) {
                for ( int i = 0; i < m_PeriphTable.Rows.Count; i++ ) {
                    m_PeriphTable.Rows[i]["IDC"] = clearAll;

                    string ID = m_PeriphTable.Rows[i]["Serial #"].ToString();
                    int pidx = GetPeriphListIdx(ID);
                    if ( pidx >= 0 ) {
                        if ( m_PeriphList[pidx].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW) {
                            m_PeriphTable.Rows[i]["IAC"] = clearAll;
                            m_PeriphTable.Rows[i]["IRip"] = clearAll;
                        } else if ( m_PeriphTable.Columns.Count > 4 ) {
                            m_PeriphTable.Rows[i]["IAC"] = false;
                            m_PeriphTable.Rows[i]["IRip"] = false;
                        }
                    }
                }
            }

            // Commits the change and redraws the chart at once, without waiting for OK.
            UpdatePeriphList();
            MainForm.m_PeriphsChart.FillChart();
        }

        private void cmbTempMode_SelectedIndexChanged(object sender, EventArgs e) {
            // Index 0 is the first entry (°F), matching the mapping used in CreateGrid.
            m_TempMode = cmbTempMode.SelectedIndex;
        }


        private void PeriphChansDialog_Paint(object sender, PaintEventArgs e) {
            // Layout is redone on every paint, so size changes take effect through the Resize and
            // SizeChanged handlers below.
            DrawForm();
        }


        private void PeriphChansDialog_Resize(object sender, EventArgs e) {
            // Forcing a repaint runs DrawForm with the new client size.
            Invalidate();
        }


        private void PeriphChansDialog_SizeChanged(object sender, EventArgs e) {
            Invalidate();
        }


        /// <summary>
        /// Runs on every close, including the one from butOK_Click, so size and sort are saved each
        /// time.
        /// </summary>
        private void PeriphChansDialog_FormClosing(object sender, FormClosingEventArgs e) {
            // save this width and height to the registry
            SaveRegistryVals();
        }


        /// <summary>
        /// Tells whether a cell has no channel for its peripheral: Hum (column 3) for non-TH rows
        /// under TH, VAC/VRip (columns 3 and up) under DCV and IAC/IRip (4 and up) under DCI for
        /// non-DCW rows. The header row and every other type are never disabled. Example: under
        /// DCI, a DCI item's IDC at column 3 is enabled, while its IAC at column 4 is disabled.
        /// </summary>
        bool CellDisabled(int row, int col) {
            if ( (m_PeriphType != PeriphsChart.PERIPH_DATA_TYPE.DCV) &&
                (m_PeriphType != PeriphsChart.PERIPH_DATA_TYPE.DCI) &&
                (m_PeriphType != PeriphsChart.PERIPH_DATA_TYPE.TH) )
                return false;

            // check if this col < min index
            string ID = gridPeriphs.Rows[row][0].ToString();
            if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                // Row 0 is the header, and columns below 3 hold serial, note and Temp, which every
                // TH or HTEMP row has.
                if ( (col < 3) || (row == 0) )
                    return false;
                for ( int i = 0; i < m_PeriphList.Count; i++ ) {
                    if ( m_PeriphList[i].pidstr == ID ) {
                        if ( m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.TH ) {
                            return false;
                        } else {
                            return true;
                        }
                    }
                }
            } else {
                if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCV )
                    if ( (col < 3) || (row == 0) )
                        return false;
                if ( m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI )
                    if ( (col < 4) || (row == 0) )
                        return false;
                // The row's serial, read from grid column 0, is looked up in the list.
                for ( int i = 0; i < m_PeriphList.Count; i++ ) {
                    if ( m_PeriphList[i].pidstr == ID ) {
                        if ( m_PeriphList[i].perdatatype == PeriphsChart.PERIPH_DATA_TYPE.DCW ) {
                            return false;
                        } else {
                            return true;
                        }
                    }
                }
            }
            // A row whose serial is not found in the list is treated as disabled.
            return true;
        } // end CellDisabled


        private void gridPeriphs_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
            if ( CellDisabled(e.Row, e.Col) ) {
                // Cancels the edit and forces the value to false, so a hidden box cannot be
                // ticked.
                e.Cancel = true;
                gridPeriphs.Rows[e.Row][e.Col] = false;
            }
        }

        private void gridPeriphs_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e) {
            // Resets a disabled cell to false; otherwise every edit is pushed into the list and
            // the chart redrawn.
            if ( CellDisabled(e.Row, e.Col) ) {
                gridPeriphs.Rows[e.Row][e.Col] = false;
            } else {
                UpdatePeriphList();
                // Column 2 under DCI is the multiplier column.
                if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI) && (e.Col == 2) ) {
                    MainForm.m_PeriphsChart.UpdateChartDataSeries();    // removes the chart data series for the channel
                }
                MainForm.m_PeriphsChart.FillChart();
            }
        } // end gridPeriphs_AfterEdit


        private void gridPeriphs_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e) {
            if ( CellDisabled(e.Row, e.Col) ){
                // Disabled cells draw neither text nor check box; other cells draw both.
                e.Style.Display = DisplayEnum.None;
            } else
                e.Style.Display = DisplayEnum.Stack;
        } // end gridPeriphs_OwnerDrawCell


        private void gridPeriphs_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e) {
            // Under DCI, column 2 is the multiplier. Empty text is refused with no message, zero
            // shows a message, and text Convert.ToSingle cannot parse throws and is refused in the
            // catch block.
            if ( (m_PeriphType == PeriphsChart.PERIPH_DATA_TYPE.DCI) && (e.Col == 2) ) {
                try {
                    if ( gridPeriphs.Editor.Text.Trim() == "" )
                        e.Cancel = true;
                    else if ( Convert.ToSingle(gridPeriphs.Editor.Text) == 0.0F ) {
                        MessageBox.Show("Please enter a non-zero multiplier.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        e.Cancel = true;
                    }
                } catch {
                    e.Cancel = true;
                }
            }
            // Applies to the note column under every type. Example: a 31-character note is refused
            // and its length is shown in the message.
            if ( (e.Col == 1) && (gridPeriphs.Editor.Text.Length > 30) ) {
                MessageBox.Show("Peripheral Notes are limited to 30 characters.\nYour note is " + gridPeriphs.Editor.Text.Length.ToString() + " characters.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
            }
        } // end gridPeriphs_ValidateEdit


        protected override void Dispose(bool disposing) {
            // Releases the tooltip and context menu created on the components container.
            if ( disposing && (components != null) ) {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // end Dispose


        /// <summary>
        /// Designer setup: OwnerDraw mode is what makes gridPeriphs_OwnerDrawCell run, and
        /// CellRange selection allows the column selection made in gridPeriphs_MouseDown. The
        /// temperature label and combo start hidden, and with ControlBox off the title bar has no
        /// close button.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PeriphChansDialog));
            this.labTitle = new Label();
            this.label1 = new Label();
            this.cmbContent = new ComboBox();
            this.butOK = new Button();
            this.gridPeriphs = new C1FlexGrid();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.butClearAll = new Button();
            this.labTemperature = new Label();
            this.cmbTempMode = new ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridPeriphs)).BeginInit();
            this.SuspendLayout();
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new Font("Microsoft Sans Serif", 18F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new Point(47, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new Size(251, 29);
            this.labTitle.TabIndex = 13;
            this.labTitle.Text = "Peripheral Channels";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(58, 44);
            this.label1.Name = "label1";
            this.label1.Size = new Size(34, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "Type:";
            // 
            // cmbContent
            // 
            this.cmbContent.FormattingEnabled = true;
            this.cmbContent.Location = new Point(92, 41);
            this.cmbContent.Name = "cmbContent";
            this.cmbContent.Size = new Size(89, 21);
            this.cmbContent.TabIndex = 14;
            this.cmbContent.SelectedIndexChanged += new EventHandler(this.cmbContent_SelectedIndexChanged);
            // 
            // butOK
            // 
            this.butOK.AutoSize = true;
            this.butOK.Location = new Point(278, 297);
            this.butOK.Name = "butOK";
            this.butOK.Size = new Size(75, 23);
            this.butOK.TabIndex = 59;
            this.butOK.Text = "OK";
            this.butOK.UseVisualStyleBackColor = true;
            this.butOK.Click += new EventHandler(this.butOK_Click);
            // 
            // gridPeriphs
            // 
            this.gridPeriphs.AutoResize = true;
            this.gridPeriphs.ColumnInfo = "3,1,0,0,0,95,Columns:";
            this.gridPeriphs.ContextMenuStrip = this.contextMenuStrip1;
            this.gridPeriphs.DrawMode = DrawModeEnum.OwnerDraw;
            this.gridPeriphs.Location = new Point(12, 83);
            this.gridPeriphs.Name = "gridPeriphs";
            this.gridPeriphs.Rows.DefaultSize = 19;
            this.gridPeriphs.SelectionMode = SelectionModeEnum.CellRange;
            this.gridPeriphs.Size = new Size(342, 209);
            this.gridPeriphs.TabIndex = 60;
            this.toolTip1.SetToolTip(this.gridPeriphs, resources.GetString("gridPeriphs.ToolTip"));
            this.gridPeriphs.BeforeEdit += new RowColEventHandler(this.gridPeriphs_BeforeEdit);
            this.gridPeriphs.AfterEdit += new RowColEventHandler(this.gridPeriphs_AfterEdit);
            this.gridPeriphs.ValidateEdit += new ValidateEditEventHandler(this.gridPeriphs_ValidateEdit);
            this.gridPeriphs.OwnerDrawCell += new OwnerDrawCellEventHandler(this.gridPeriphs_OwnerDrawCell);
            this.gridPeriphs.MouseDown += new MouseEventHandler(this.gridPeriphs_MouseDown);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(61, 4);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // butClearAll
            // 
            this.butClearAll.AutoSize = true;
            this.butClearAll.Location = new Point(145, 297);
            this.butClearAll.Name = "butClearAll";
            this.butClearAll.Size = new Size(75, 23);
            this.butClearAll.TabIndex = 61;
            this.butClearAll.Text = "Clear All";
            this.butClearAll.UseVisualStyleBackColor = true;
            this.butClearAll.Click += new EventHandler(this.butClearAll_Click);
            // 
            // labTemperature
            // 
            this.labTemperature.AutoSize = true;
            this.labTemperature.Location = new Point(210, 44);
            this.labTemperature.Name = "labTemperature";
            this.labTemperature.Size = new Size(37, 13);
            this.labTemperature.TabIndex = 63;
            this.labTemperature.Text = "Temp:";
            this.labTemperature.Visible = false;
            // 
            // cmbTempMode
            // 
            this.cmbTempMode.FormattingEnabled = true;
            this.cmbTempMode.Items.AddRange(new object[] {
            " °F",
            " °C"});
            this.cmbTempMode.Location = new Point(248, 41);
            this.cmbTempMode.Name = "cmbTempMode";
            this.cmbTempMode.Size = new Size(50, 21);
            this.cmbTempMode.TabIndex = 62;
            this.cmbTempMode.Visible = false;
            this.cmbTempMode.SelectedIndexChanged += new EventHandler(this.cmbTempMode_SelectedIndexChanged);
            // 
            // PeriphChansDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new Size(419, 333);
            this.ControlBox = false;
            this.Controls.Add(this.labTemperature);
            this.Controls.Add(this.cmbTempMode);
            this.Controls.Add(this.gridPeriphs);
            this.Controls.Add(this.butClearAll);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.cmbContent);
            this.Controls.Add(this.labTitle);
            this.Name = "PeriphChansDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Peripheral Channels";
            this.FormClosing += new FormClosingEventHandler(this.PeriphChansDialog_FormClosing);
            this.Load += new EventHandler(this.PeriphChansDialog_Load);
            this.SizeChanged += new EventHandler(this.PeriphChansDialog_SizeChanged);
            this.Paint += new PaintEventHandler(this.PeriphChansDialog_Paint);
            this.Resize += new EventHandler(this.PeriphChansDialog_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.gridPeriphs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        } // end InitializeComponent
    }
}
