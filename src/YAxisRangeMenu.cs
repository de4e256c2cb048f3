/*
 * Builds and handles a context menu for a chart's left Y axis (index 0) and its optional right Y
 * axis (index 1). Each axis has an AxisRange, made of an auto flag and min and max strings, where
 * a value such as "10%" is taken relative to the data limits, and a RangeList of saved "min/max"
 * strings kept in the registry as Range000, Range001 and so on. Init and SetValues must be called
 * for both indices first. MouseDown then hit-tests the plot area, sets m_YIdx and rebuilds the
 * menu. Each menu handler edits the chosen AxisRange and calls the FillChart callback so the owner
 * can redraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Microsoft.Win32;

namespace AlveLix
{
    public class YAxisRangeMenu
    {
        public delegate void FillChartFunc();

        public class AxisRange
        {
            public bool auto = true;
            public string min = "";
            public string max = "";
        }

        public class RangeList
        {
            public string regid = "";
            public List<string> list = new List<string>();
        }

        private ContextMenuStrip m_MenuStrip = null;
        private C1Chart m_Chart = null;
        private FillChartFunc FillChart;

        // private member vars
        private AxisRange[] m_RangeVals = new AxisRange[2];
        /// <summary>
        /// Both arrays hold nulls until SetValues fills them, and every getter and handler
        /// dereferences the entry at the index it uses.
        /// </summary>
        private RangeList[] m_RangeList = new RangeList[2];
        private bool m_Y2Active = false;

        /// <summary>
        /// Set by MouseDown to -1, 0 or 1, and read by every menu handler to pick which axis to
        /// change.
        /// </summary>
        int m_YIdx = 0;
        private ToolStripComboBox m_ComboBox;
        private ToolStripTextBox m_edMin;
        private ToolStripTextBox m_edMax;
        string m_ChartID;


        // Public API

        public void SetChart(C1Chart ch)
        {
            m_Chart = ch;
        }

        public void Init(string chartid, ContextMenuStrip strip, C1Chart chart, FillChartFunc f)
        {
            m_ChartID = chartid;
            m_MenuStrip = strip;
            m_Chart = chart;
            FillChart = f;
            m_Y2Active = false;
        }

        public void SetValues(int yidx, AxisRange ar, RangeList rangelist)
        {
            m_RangeVals[yidx] = ar;
            m_RangeList[yidx] = rangelist;
        }

        public void GetValues(int yidx, ref bool auto, ref string min, ref string max)
        {
            auto = m_RangeVals[yidx].auto;
            min = m_RangeVals[yidx].min;
            max = m_RangeVals[yidx].max;
        }

        /// <summary>
        /// Copies into the caller's own object, which must not be null, so later edits to ar do not
        /// touch the stored range.
        /// </summary>
        public void GetValues(int yidx, ref AxisRange ar)
        {
            ar.auto = m_RangeVals[yidx].auto;
            ar.min = m_RangeVals[yidx].min;
            ar.max = m_RangeVals[yidx].max;
        }

        public void GetRangeList(ref RangeList rangelist)
        {
            GetRangeList(m_ChartID, ref rangelist);
        }
        public static void GetRangeList(string chartname, ref RangeList rangelist)
        {
            // Registry.GetValue needs a full path whose first segment names the root key, so
            // ProgKey must begin with one.
            string rkey = MainForm.ProgKey + "\\" + chartname + "\\" + rangelist.regid;
            rangelist.list = new List<string>();

            // Reads Range000, Range001 and so on until the first missing name, so a gap ends the
            // list: with Range000 and Range002 present, only one entry is read. If the key itself
            // is missing, the list comes back empty.
            for (int i = 0; ; i++)
            {
                // add to list
                string ename = "Range" + i.ToString("000");
                if (Registry.GetValue(rkey, ename, null) == null)
                    break;

                string str = (string)Registry.GetValue(rkey, ename, "");
                rangelist.list.Add(str);
            }


        }

        public void SaveRangeList(RangeList rangelist)
        {
            SaveRangeList(m_ChartID, rangelist);
        }
        /// <summary>
        /// Old values are deleted before the new ones are written, so a shorter list leaves no
        /// stale entries at the end. The cleanup opens rkey's path under HKEY_CURRENT_USER.
        /// </summary>
        public static void SaveRangeList(string chartname, RangeList rangelist)
        {
            string rkey = MainForm.ProgKey + "\\" + chartname + "\\" + rangelist.regid;
            // Drops the root segment so the rest can be opened under CurrentUser; for example,
            // "A\B\C" becomes "B\C".
            string key = rkey.Substring(rkey.IndexOf('\\') + 1);

            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key, true);
            if (regkey != null)
            {
                // remove old values
                for (int i=0; ; i++)
                {
                    string ename = "Range" + i.ToString("000");
                    if ((string)regkey.GetValue(ename) == null)
                        break;

                    regkey.DeleteValue(ename);
                }
                regkey.Close();
            }
            else
                regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(key);


            // Writes entries 0 to Count-1 as Range000 upward; an empty list writes nothing, which
            // leaves the key with no range values.
            for (int i=0; i<rangelist.list.Count; i++)
            {
                string ename = "Range" + i.ToString("000");
                Registry.SetValue(rkey, ename, rangelist.list[i]);
            }

        }

        public static bool ValidateRangeValues(string minstr, string maxstr)
        {
            // Blank input fails without showing a message; every other failure below shows a
            // message box.
            if (minstr.Trim() == "" || maxstr.Trim() == "") return false;

            float min = float.MaxValue;
            float max = float.MinValue;

            try
            {
                // see if it's a percent range...
                int index = minstr.IndexOf('%');
                // '%' must come after at least one character: "10%" parses the "10" and ignores
                // anything after the '%', while "%10" has index 0 and falls through to a full
                // parse, which throws. The parsed percent is only checked for being a number.
                if (index > 0)
                {
                    float percent = Convert.ToSingle(minstr.Substring(0, index));
                }
                else
                {
                    min = Convert.ToSingle(minstr);
                }

                index = maxstr.IndexOf('%');
                if (index > 0)
                {
                    float percent = Convert.ToSingle(maxstr.Substring(0, index));
                }
                else
                {
                    max = Convert.ToSingle(maxstr);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                MessageBox.Show("Invalid Range value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            // Min and max are compared only when neither side is a percentage, because a
            // percentage has no value until the data limits are known; "10" and "5" fails, while
            // "10%" and "5" passes.
            if (minstr.IndexOf('%') <= 0 && maxstr.IndexOf('%') <= 0 && min > max)
            {
                System.Windows.Forms.MessageBox.Show("The Min value needs to be less than the Max value.",
                    "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return false;
            }

            return true;

        }

        public static bool GetRangeValues(
            AxisRange ar,
            float datlo,
            float dathi,
            ref float rnglo,
            ref float rnghi)
        {
            float min = float.MaxValue;
            float max = float.MinValue;

            // Unlike ValidateRangeValues, no failure here shows a message, and rnglo and rnghi are
            // left untouched whenever it returns false.
            if (ar.min.Trim() == "" || ar.max.Trim() == "") return false;

            try
            {
                int index = ar.min.IndexOf('%');
                if (index > 0)
                {
                    float percent = Convert.ToSingle(ar.min.Substring(0, index));
                    // A percentage moves the data limit by a share of its own size: datlo 200 with
                    // "-10%" gives 200 - 20 = 180. When datlo is float.MaxValue, min keeps
                    // float.MaxValue and the min > max check below rejects the range.
                    if (datlo != float.MaxValue)
                        min = datlo + (Math.Abs(datlo) * (percent/100.0f));
                }
                else
                {
                    min = Convert.ToSingle(ar.min);
                }

                index = ar.max.IndexOf('%');
                if (index > 0)
                {
                    float percent = Convert.ToSingle(ar.max.Substring(0, index));
                    // dathi 50 with "20%" gives 50 + 10 = 60; when dathi is float.MaxValue, max
                    // stays float.MinValue and the range is rejected.
                    if (dathi != float.MaxValue)
                        max = dathi + (Math.Abs(dathi) * (percent/100.0f));
                }
                else
                {
                    max = Convert.ToSingle(ar.max);
                }
            }
            catch (Exception)
            {
                return false;
            }

            if (min > max) return false;

            rnglo = min;
            rnghi = max;
            return true;
        }

        public void SetY2Active(bool state)
        {
            m_Y2Active = state;
        }

        public bool GetY2Active()
        {
            return m_Y2Active;
        }

        // private API

        private void YAxisAuto_Clicked(Object sender, EventArgs e)
        {
            // Choosing Auto also clears both stored strings and both text boxes, so no stale
            // limits reappear when the menu opens again.
            m_RangeVals[m_YIdx].auto = true;

            m_edMin.Text = m_RangeVals[m_YIdx].min = "";
            m_edMax.Text = m_RangeVals[m_YIdx].max = "";

            FillChart();
        }

        /// <summary>
        /// The left axis is any point left of the plot area and strictly between its top and bottom
        /// edges. The right axis is at or beyond the right edge, and it counts only when Y2 is
        /// active.
        /// </summary>
        private bool OnYAxis(int yidx, C1Chart ch, int x, int y)
        {
            int left = ch.ChartArea.PlotArea.Location.X;
            int right = left + ch.ChartArea.PlotArea.Size.Width;
            int top = ch.ChartArea.PlotArea.Location.Y;
            int bottom = top + ch.ChartArea.PlotArea.Size.Height;

            if (yidx == 0)
            {
                if (x < left && y > top && y < bottom)
                    return true;
            }
            else if (m_Y2Active == true && x >= right && y > top && y < bottom)
            {
                return true;
            }

            return false;

        }

        private void YAxis_SelectedIndexChanged(Object sender, EventArgs e)
        {

            // Auto is switched off before the '/' check, so picking an item without '/' turns off
            // auto but does not redraw.
            m_RangeVals[m_YIdx].auto = false;

            string str = ((ToolStripComboBox)sender).SelectedItem.ToString();
            int index = str.IndexOf('/');
            if (index < 0) return;

            // Splits at the first '/': "-5/10" gives min "-5" and max "10", and both the stored
            // values and the text boxes are updated.
            m_RangeVals[m_YIdx].min = m_edMin.Text = str.Substring(0, index);
            m_RangeVals[m_YIdx].max = m_edMax.Text = str.Substring(index + 1);

            FillChart();

        }

        /// <summary>
        /// Appends every saved range for the current axis without clearing the box first.
        /// </summary>
        private void UpdateRangeListComboBox()
        {
            for (int i = 0; i < m_RangeList[m_YIdx].list.Count; i++)
            {
                m_ComboBox.Items.Add(m_RangeList[m_YIdx].list[i]);

            }
        }

        private void YAxisEditRanges_Click(Object sender, EventArgs e)
        {
            RangeListDialog dlg = new RangeListDialog();

            // The dialog receives the stored List object itself, and the save after it writes
            // whatever that list holds when the dialog closes.
            dlg.SetRangeList(m_RangeList[m_YIdx].list);
            dlg.SetInitialMinMax(m_edMin.Text, m_edMax.Text);
            dlg.ShowDialog();

            if (dlg.m_Canceled == false)
            {
                string str = dlg.GetSelectedItem();

                UpdateRangeListComboBox();
                SaveRangeList(m_ChartID, m_RangeList[m_YIdx]);

                // update
                int index = str.IndexOf('/');
                if (index >= 0)
                {
                    m_RangeVals[m_YIdx].auto = false;
                    m_RangeVals[m_YIdx].min = m_edMin.Text = str.Substring(0, index);
                    m_RangeVals[m_YIdx].max = m_edMax.Text = str.Substring(index + 1);
                    FillChart();
                }

            }

        }

        private void YAxisMin_LostFocus(object sender, EventArgs e)
        {
            // Trims first, so a value made only of spaces is treated as empty and skips the number
            // check.
            m_edMin.Text = m_edMin.Text.Trim();

            if (m_edMin.Text != "")
            {
                try
                {
                    string minstr = m_edMin.Text;

                    int i = minstr.IndexOf('%');
                    if (i > 0)
                    {
                        Convert.ToSingle(minstr.Substring(0, i));
                    }
                    else
                    {
                        Convert.ToSingle(minstr);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    MessageBox.Show("Invalid Range value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    return;
                }
            }

            // An unchanged value returns here, so leaving the box without an edit does not trigger
            // a redraw.
            if (m_edMin.Text == m_RangeVals[m_YIdx].min) return;

            ValidateRangeValues(m_edMin.Text, m_edMax.Text);

            m_RangeVals[m_YIdx].auto = false;
            m_RangeVals[m_YIdx].min = m_edMin.Text;

            FillChart();

        }

        private void YAxisMax_LostFocus(object sender, EventArgs e)
        {
            // Mirrors YAxisMin_LostFocus for the max value: a value that does not parse shows a
            // message and leaves the stored max as it was.
            m_edMax.Text = m_edMax.Text.Trim();

            if (m_edMax.Text != "")
            {
                try
                {
                    string maxstr = m_edMax.Text;

                    int i = maxstr.IndexOf('%');
                    if (i > 0)
                    {
                        Convert.ToSingle(maxstr.Substring(0, i));
                    }
                    else
                    {
                        Convert.ToSingle(maxstr);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    MessageBox.Show("Invalid Range value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);

                    return;
                }

            }

            // As with min, leaving the box without a change causes no redraw.
            if (m_edMax.Text == m_RangeVals[m_YIdx].max) return;

            ValidateRangeValues(m_edMin.Text, m_edMax.Text);

            m_RangeVals[m_YIdx].auto = false;
            m_RangeVals[m_YIdx].max = m_edMax.Text;

            FillChart();
        }

        /// <summary>
        /// Returns true only when the click hits an axis and the menu was rebuilt for it; on false
        /// the menu is left as it was.
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e)
        {
            bool onaxis0 = OnYAxis(0, m_Chart, e.X, e.Y);
            bool onaxis1 = false;
            if (m_Y2Active == true)
            {
                onaxis1 = OnYAxis(1, m_Chart, e.X, e.Y);
            }

            // The left axis is checked first. The two hit areas cannot overlap, since one needs x
            // < left and the other x >= right.
            m_YIdx = -1;
            if (onaxis0 == true)
                m_YIdx = 0;
            else if (onaxis1 == true)
                m_YIdx = 1;

            if (m_YIdx >= 0)
            {
                ContextMenuStrip m = m_MenuStrip;
                // The old items are disposed: a text box only removed from the menu is still painted.
                while (m.Items.Count > 0)
                    m.Items[0].Dispose();

                // AutoSize is turned off so the fixed 130 by 200 size is used.
                m.AutoSize = false;
                m.Width = 130;
                m.Height = 200;
                m.ShowImageMargin = false;
                m.ShowCheckMargin = false;
                m.BackColor = System.Drawing.Color.Moccasin;

                ToolStripButton but = 
                    new ToolStripButton("Auto", null, new EventHandler(YAxisAuto_Clicked));
                System.Drawing.Font f = new System.Drawing.Font("Segoe UI", 9, FontStyle.Bold);
                but.Font = f;
                m.Items.Add(but);
                m.Items.Add("-");

                // add combobox
                ToolStripLabel lab = new ToolStripLabel("Ranges:");
                m.Items.Add(lab);
                // A new combo box replaces the previous one on each click, so it starts empty
                // before UpdateRangeListComboBox fills it.
                m_ComboBox = new ToolStripComboBox("Range");

                m_ComboBox.AutoSize = false;
                m_ComboBox.Width = 110;

                m_ComboBox.SelectedIndexChanged += new EventHandler(YAxis_SelectedIndexChanged);

                UpdateRangeListComboBox();

                m.Items.Add(m_ComboBox);

                // add edit ranges button
                ToolStripButton editbut = 
                    new ToolStripButton("Edit Ranges...", null, new EventHandler(YAxisEditRanges_Click));
                editbut.Font = f;
                m.Items.Add(editbut);
                m.Items.Add("-");

                // add min
                ToolStripLabel minlab = new ToolStripLabel("Min:");
                m.Items.Add(minlab);
                m_edMin = new ToolStripTextBox();
                m_edMin.AutoSize = false;
                m_edMin.Width = 50;
                m_edMin.BorderStyle = BorderStyle.FixedSingle;
                // The box is seeded from the stored min before LostFocus is wired, so setting Text
                // here does not fire the handler.
                m_edMin.Text = m_RangeVals[m_YIdx].min;
                m_edMin.LostFocus += new EventHandler(YAxisMin_LostFocus);
                m.Items.Add(m_edMin);

                //add max label
                ToolStripLabel maxlab = new ToolStripLabel("Max:");
                m.Items.Add(maxlab);
                m_edMax = new ToolStripTextBox();
                m_edMax.AutoSize = false;
                m_edMax.Width = 50;
                m_edMax.BorderStyle = BorderStyle.FixedSingle;
                m_edMax.Text = m_RangeVals[m_YIdx].max;
                m_edMax.LostFocus += new EventHandler(YAxisMax_LostFocus);
                m.Items.Add(m_edMax);

                return true;
            }

            return false;

        }

    }
}
