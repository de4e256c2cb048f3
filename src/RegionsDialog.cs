/*
 * Edits the color regions of one chart. Setup must run first: it shares the caller's region list
 * and custom colors, stores the redraw callback and chart id, and fills the list box so that item
 * i shows the name of m_RegionList[i]. Each edit handler writes into the selected region and then
 * calls DrawForm, which refreshes the editors and invokes the callback. Adding, removing, saving,
 * import and export go through MainForm's region manager. ReOrder renumbers orderidx to match list
 * position before saving or exporting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace AlveLix
{
    public partial class RegionsDialog : Form
    {
        /// <summary>
        /// NONE is 0 and the other members count up from 1 in the order listed; Setup shows a label
        /// for only some of them.
        /// </summary>
        public enum ChartID
        {
            NONE = 0,
            Peripherals_TempHum,
            Peripherals_DCV,
            Trending_RMSVolts,
            WC_RMSDev,
            WC_RMS,
            WC_ACFreq,
            WC_ACFreqDev,
            Peripherals_DCI,
            Peripherals_DCW,
            Peripherals_Dust,
            Peripherals_AirP
        };

        /// <summary>
        /// Registry value name under MainForm.ProgKey that holds the full path of the last imported
        /// or exported region file.
        /// </summary>
        private string KEY_REGIONS_FPATH = "RegionsFPath";

        /// <summary>
        /// Called by DrawForm after every refresh so the owner can repaint its chart with the
        /// edited regions.
        /// </summary>
        public delegate void RedrawFunc();

        ChartID m_ChartID;
        /// <summary>
        /// After Setup this refers to the caller's list, so edits made here change the caller's
        /// region objects directly.
        /// </summary>
        private List<ColorRegion> m_RegionList = new List<ColorRegion>();
        /// <summary>
        /// Array of 16 entries passed to ColorDialog; GetCustomColors returns it so the caller can
        /// keep the user's choices.
        /// </summary>
        private int[] m_CustomColors = new int[16];

        /// <summary>
        /// Index of the item under the mouse when it was pressed, or -1 when the press missed every
        /// item.
        /// </summary>
        int m_DragIdx;
        /// <summary>
        /// Item under the cursor during a drag; reset to -1 after a drop or a mouse release.
        /// </summary>
        int m_DropIdx;
        /// <summary>
        /// Dead zone around the press point, sized by SystemInformation.DragSize; Rectangle.Empty
        /// means no drag is armed.
        /// </summary>
        Rectangle m_DragRec;
        RedrawFunc m_Redraw;

        public RegionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting item 0 raises SelectedIndexChanged, which runs DrawForm; an empty list leaves
        /// nothing selected. Chart ids with no branch below, such as WC_ACFreqDev, get a blank
        /// label, and both RMS chart ids share the same text.
        /// </summary>
        public void Setup( ref List<ColorRegion> rl, ChartID chartid, RedrawFunc redrawfunc, int[] customcolors )
        {
            m_RegionList = rl;
            m_CustomColors = customcolors;
            m_Redraw = redrawfunc;
            m_ChartID = chartid;

            listRegions.Items.Clear();
            for( int i = 0; i < m_RegionList.Count; i++ )
                listRegions.Items.Add(m_RegionList[i].name);

            if( listRegions.Items.Count > 0 )
                listRegions.SelectedIndex = 0;

            if( chartid == ChartID.Peripherals_DCV ) {
                labRegionType.Text = "DC Volts";
            } else if( chartid == ChartID.Peripherals_TempHum ) {
                labRegionType.Text = "Temp/Hum";
            } else if( chartid == ChartID.Trending_RMSVolts ) {
                labRegionType.Text = "RMS Volts";
            } else if( chartid == ChartID.WC_ACFreq ) {
                labRegionType.Text = "AC Frequency";
            } else if( chartid == ChartID.WC_RMS ) {
                labRegionType.Text = "RMS Volts";
            } else if( chartid == ChartID.WC_RMSDev ) {
                labRegionType.Text = "RMS Deviation";
            } else if( chartid == ChartID.Peripherals_DCI) {
                labRegionType.Text = "DC Amps";
            } else {
                labRegionType.Text = "";
            }
        }

        /// <summary>
        /// Returns the current array, which may be the one from ColorDialog rather than the one
        /// passed to Setup.
        /// </summary>
        public int[] GetCustomColors()
        {
            return m_CustomColors;
        }

        /// <summary>
        /// With nothing selected (idx -1), the editors are disabled and cleared and the color
        /// button turns gray. Otherwise they show the selected region's values.
        /// </summary>
        private void DrawForm()
        {
            int idx = listRegions.SelectedIndex;

            chkEnable.Enabled = (idx >= 0);
            txtMin.Enabled = (idx >= 0);
            txtMax.Enabled = (idx >= 0);
            butColor.Enabled = (idx >= 0);
            txtRegionName.Enabled = (idx >= 0);

            if( idx >= 0 ) {
                chkEnable.Checked = m_RegionList[idx].enable;
                txtMin.Text = m_RegionList[idx].ymin.ToString();
                txtMax.Text = m_RegionList[idx].ymax.ToString();
                butColor.BackColor = Color.FromArgb(m_RegionList[idx].color);
                txtRegionName.Text = m_RegionList[idx].name;
            } else {
                chkEnable.Checked = false;
                txtMin.Text = "";
                txtMax.Text = "";
                butColor.BackColor = Color.Gray;
                txtRegionName.Text = "";
            }

            if( m_Redraw != null ) {
                m_Redraw();
            }
        }

        /// <summary>
        /// The name is trimmed and compared with == against the stored names, so the comparison is
        /// case-sensitive: "Low" and "low" can both exist.
        /// </summary>
        private void butAdd_Click(object sender, EventArgs e)
        {
            ColorRegion buf;
            string regionname = txtAddRegionName.Text.Trim();
            if( regionname == "" ) {
                MessageBox.Show("Please enter a non-blank region name.","Error",MessageBoxButtons.OK,MessageBoxIcon.Error);
                txtAddRegionName.Focus();
                return;
            }
            for( int i = 0; i < m_RegionList.Count; i++ ) {
                if( m_RegionList[i].name == regionname ) {
                    MessageBox.Show("This region name is already in the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txtAddRegionName.Focus();
                    return;
                } 
            }

            // The region manager supplies the new record for this chart; its name, enable flag and
            // y bounds are then overwritten.
            buf = MainForm.Get().m_RegionManager.GetNew(m_ChartID);
            buf.name = regionname;
            buf.enable = true;
            buf.ymin = 0;
            buf.ymax = 0;

            m_RegionList.Add(buf);
            ReOrder();

            // The item count before adding is the new item's index. Selecting it raises
            // SelectedIndexChanged, which runs DrawForm.
            int dropidx = listRegions.Items.Count;
            listRegions.Items.Add(buf.name);
            listRegions.SelectedIndex = dropidx;
            txtAddRegionName.Text = "";
        }

        /// <summary>
        /// Makes orderidx equal to list position. For example, removing B from [A,B,C] gives C an
        /// orderidx of 1.
        /// </summary>
        private void ReOrder()
        {
            for( int i = 0; i < m_RegionList.Count; i++ )
                m_RegionList[i].orderidx = i;
        }

        private void butRemove_Click(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;

            // The manager is told to delete the record while it is still at idx, before it leaves
            // the local list.
            MainForm.Get().m_RegionManager.Delete(m_RegionList[idx]);
            m_RegionList.RemoveAt(idx);
            ReOrder();
            listRegions.Items.RemoveAt(idx);

            // Selection moves to the previous item, or to 0 when the first item was removed.
            // DrawForm runs afterwards so the editors also match an emptied list.
            if( listRegions.Items.Count > 0 ) {
                int buf = idx - 1;
                if( buf < 0 )
                    buf = 0;
                listRegions.SelectedIndex = buf;
            }

            DrawForm();
        }

        private void listRegions_SelectedIndexChanged(object sender, EventArgs e)
        {
            DrawForm();
        }

        private void butColor_Click(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;

            // A wrong-length array is replaced by 16 fresh entries. The first three slots are set
            // to fixed values every time the dialog opens.
            ColorDialog cd = new ColorDialog();
            if( m_CustomColors.Length != 16 ) {
                m_CustomColors = new int[16];
                for( int i = 0; i < m_CustomColors.Length; i++ )
                    m_CustomColors[i] = 0xFFFFFF;
            }

            m_CustomColors[0] = 0xE5E5FF;
            m_CustomColors[1] = 0xAAFFFF;
            m_CustomColors[2] = 0xC8FFC8;
            cd.CustomColors = m_CustomColors;
            cd.Color = Color.FromArgb(m_RegionList[idx].color);

            // On OK the chosen color is stored as ARGB and the dialog's custom colors are kept.
            // Cancel changes nothing but still redraws.
            if( cd.ShowDialog() == DialogResult.OK ) {
                m_RegionList[idx].color = cd.Color.ToArgb();
                m_CustomColors = cd.CustomColors;
            }
            DrawForm();
        }

        private void butOK_Click(object sender, EventArgs e)
        {

            // Renumbering first means the saved order matches the list box order.
            ReOrder();
            MainForm.Get().m_RegionManager.SaveToRegistry();
            Close();
        }

        private void chkEnable_Click(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;

            // CheckBox toggles Checked before raising Click, so this reads the new state.
            m_RegionList[idx].enable = chkEnable.Checked;
            DrawForm();
        }

        /// <summary>
        /// Runs when focus leaves the box. Unparsable text leaves v at 0; for example, typing "abc"
        /// stores ymin 0, and DrawForm then shows "0".
        /// </summary>
        private void txtMin_Leave(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;
            float v = 0;
            try {
                v = Convert.ToSingle(txtMin.Text);
            } catch( Exception ex ) {
                Console.WriteLine(ex);
                txtMin.Text = "";
            }

            m_RegionList[idx].ymin = v;
            DrawForm();
        }

        /// <summary>
        /// Same handling as txtMin_Leave, applied to the upper y bound.
        /// </summary>
        private void txtMax_Leave(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;
            float v = 0;
            try {
                v = Convert.ToSingle(txtMax.Text);
            } catch( Exception ex ) {
                Console.WriteLine(ex);
                txtMax.Text = "";
            }

            m_RegionList[idx].ymax = v;
            DrawForm();
        }

        private void txtRegionName_Leave(object sender, EventArgs e)
        {
            int idx = listRegions.SelectedIndex;
            if( idx < 0 )
                return;
            string name = txtRegionName.Text.Trim();
            // The trimmed name is written to both the region and its list box item so the two stay
            // in step.
            m_RegionList[idx].name = name;
            listRegions.Items[listRegions.SelectedIndex] = name;
            DrawForm();
        }

        private void listRegions_DragDrop(object sender, DragEventArgs e)
        {
            if( e.Data.GetDataPresent(DataFormats.StringFormat) ) {
                // m_DropIdx was measured before this removal, so an index at or past the shrunken
                // count means append. For example, in [A,B,C], dragging A onto C removes A to give
                // [B,C]; 2 is not less than 2, so A is appended, giving [B,C,A].
                listRegions.Items.RemoveAt(m_DragIdx);
                if( m_DropIdx >= 0 && m_DropIdx < listRegions.Items.Count ) {
                    listRegions.Items.Insert(m_DropIdx, e.Data.GetData(DataFormats.Text));
                    listRegions.SelectedIndex = m_DropIdx;
                } else {
                    listRegions.Items.Add(e.Data.GetData(DataFormats.Text));
                    listRegions.SelectedIndex = listRegions.Items.Count - 1;
                }

                // Applies the same move to m_RegionList: with [A,B,C], dragging C onto A removes
                // it and inserts it at 0, giving [C,A,B] in both lists.
                ColorRegion buf = m_RegionList[m_DragIdx];
                m_RegionList.RemoveAt(m_DragIdx);
                if( m_DropIdx < 0 ) {
                    m_RegionList.Add(buf);
                } else {
                    m_RegionList.Insert(m_DropIdx, buf);
                }
                ReOrder();

                m_DragRec = Rectangle.Empty;
                DrawForm();
                m_DropIdx = -1;
            }
        }

        private void listRegions_DragOver(object sender, DragEventArgs e)
        {
            if( e.Data.GetDataPresent(DataFormats.Text) ) {
                e.Effect = DragDropEffects.Move;
            }
            // Drag coordinates are in screen space, so they are converted to client space before
            // the hit test. A point on no item gives -1.
            Point buf = listRegions.PointToClient(new Point(e.X, e.Y));
            m_DropIdx = listRegions.IndexFromPoint(buf.X, buf.Y);

            if( m_DropIdx >= 0 && m_DropIdx < listRegions.Items.Count ) {
                Int16 n = 0;
                // n is the number of rows that fit in the visible area. For example, Height 134
                // with ItemHeight 13 gives 10; with TopIndex 0, hovering over item 9 gives 9 - 0 +
                // 1 = 10 >= 10, so the list scrolls down one row.
                n = System.Convert.ToInt16((listRegions.Height / listRegions.ItemHeight));
                int intTopIndex = listRegions.TopIndex;

                // Hovering over the top visible row scrolls up one row, unless the list is already
                // at its top.
                if( m_DropIdx == intTopIndex && intTopIndex != 0 ) {
                    listRegions.TopIndex -= 1;
                    return;
                }

                if( ((m_DropIdx - intTopIndex) + 1) >= n ) {
                    listRegions.TopIndex += 1;
                }
            }
        }

        private void listRegions_MouseDown(object sender, MouseEventArgs e)
        {
            m_DragIdx = listRegions.IndexFromPoint(e.X, e.Y);
            if( m_DragIdx != -1 ) {
                Size dragsize = SystemInformation.DragSize;
                // Centers a DragSize rectangle on the press point; the drag starts only once the
                // mouse leaves it.
                m_DragRec = new Rectangle(new Point(e.X - (dragsize.Width / 2), e.Y - (dragsize.Height / 2)), dragsize);
            } else
                m_DragRec = Rectangle.Empty;
        }

        private void listRegions_MouseMove(object sender, MouseEventArgs e)
        {
            // The dragged data is the item's name string, which satisfies the StringFormat check
            // in listRegions_DragDrop. DoDragDrop does not return until the drop ends.
            if( (e.Button & MouseButtons.Left) == MouseButtons.Left && m_DragRec != Rectangle.Empty && !m_DragRec.Contains(e.X, e.Y) ) {
                listRegions.DoDragDrop(listRegions.Items[m_DragIdx], DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
            }
        }

        private void listRegions_MouseUp(object sender, MouseEventArgs e)
        {
            // Disarms any pending drag and clears the drop target.
            m_DragRec = Rectangle.Empty;
            m_DropIdx = -1;
        }

        private string GetRegionsPath()
        {
            // When GetValue reports null, the user's Personal folder is written as the starting
            // path, and the stored value is then read back as a string.
            string fpath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            object buf = Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, KEY_REGIONS_FPATH, 0);
            if( buf == null ) {
                Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, KEY_REGIONS_FPATH, fpath);
            }
            fpath = (string)Microsoft.Win32.Registry.GetValue(MainForm.ProgKey, KEY_REGIONS_FPATH, "");
            return fpath;
        }

        private void SaveRegionsPath( string fpath )
        {
            // Stores the full file name, so the next file dialog opens in that folder with that
            // name.
            Microsoft.Win32.Registry.SetValue(MainForm.ProgKey, KEY_REGIONS_FPATH, fpath);
        }

        private void butExport_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            string fpath = GetRegionsPath();

            dlg.InitialDirectory = "";
            // GetDirectoryName can throw on a malformed path; the initial directory then stays
            // blank.
            try {
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(fpath);
            } catch( Exception ex ) {
                Console.WriteLine(ex);
            }

            dlg.Filter = "Rx Region|*.RxRegion";
            dlg.CheckFileExists = false;
            dlg.FileName = System.IO.Path.GetFileName(fpath);

            if( dlg.ShowDialog() != DialogResult.OK )
                return;

            fpath = dlg.FileName;
            // The path is remembered as soon as the user confirms, before the old file is deleted.
            SaveRegionsPath(dlg.FileName);

            // An existing file is deleted first. An access or IO failure shows a message and stops
            // the export with nothing written.
            if( System.IO.File.Exists(fpath) ) {
                try {
                    System.IO.File.Delete(fpath);
                } catch( System.UnauthorizedAccessException ex ) {
                    Console.WriteLine(ex);
                    MessageBox.Show("You do not have access to file: " + fpath + "\r\nIt may currently be open. Please check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                } catch( System.IO.IOException ex ) {
                    Console.WriteLine(ex);
                    MessageBox.Show("Unable to open file: " + fpath + "\r\nIt may currently be open. Please check and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Renumbering first makes the exported order match the list box.
            ReOrder();
            MainForm.Get().m_RegionManager.Export(fpath, m_ChartID);
        }

        private void butImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            string fpath = GetRegionsPath();

            dlg.InitialDirectory = "";
            try {
                dlg.InitialDirectory = System.IO.Path.GetDirectoryName(fpath);
            } catch( Exception ex ) {
                Console.WriteLine(ex);
            }

            dlg.Filter = "Rx Region|*.RxRegion";
            dlg.CheckFileExists = true;
            dlg.RestoreDirectory = true;

            // Only a confirmed choice is remembered and imported. The list box is rebuilt from the
            // manager even after Cancel.
            if( dlg.ShowDialog(this) == DialogResult.OK ) {
                SaveRegionsPath(dlg.FileName);
                MainForm.Get().m_RegionManager.Import( dlg.FileName, m_ChartID);
            }
            listRegions.Items.Clear();
            // Refills m_RegionList from the manager for this chart, then mirrors it into the list
            // box and renumbers orderidx.
            MainForm.Get().m_RegionManager.GetList(m_ChartID, ref m_RegionList);
            for( int i = 0; i < m_RegionList.Count; i++ )
                listRegions.Items.Add(m_RegionList[i].name);

            ReOrder();
            if( listRegions.Items.Count > 0 )
                listRegions.SelectedIndex = 0;
        }
    }
}
