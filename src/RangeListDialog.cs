/*
 * Edits an ordered list of range strings written as "min/max". Static helpers read and write such
 * a list in the registry under a key for each chart, and copy it into a combo box. SetRangeList
 * gives the dialog the caller's list. Add, Modify, Remove, the arrow buttons and drag-and-drop
 * change only the list box. Save copies the list box back into that same list object before
 * closing, while Cancel sets m_Canceled and leaves the list untouched. A min or max containing '%'
 * is a relative value and skips the numeric checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace AlveLix
{
    public class RangeListDialog : Form
    {
        //
        // Tooltips
        //
        public static string m_MinToolTip =
            @"Enter a Min value for the range.
This can be a numerical value or a relative
value of the minimum currently displayed.
For example -5% would set the range to 5%
below the currently displayed minimum reading.";
        public static string m_MaxToolTip =
            @"Enter a Max value for the range.
This can be a numerical value or a relative
value of the maximum currently displayed.
For example +5% would set the range to 5%
above the currently displayed maximum reading.";

        /// <summary>
        /// Holds one axis setting as an auto flag plus min and max kept as text, so relative
        /// entries such as "+5%" fit beside plain numbers.
        /// </summary>
        public class AxisRange
        {
            public bool auto;
            public string min = "";
            public string max = "";

            public AxisRange()
            {
                
            }
        };

        /// <summary>
        /// Stays false when Save closes the dialog, so it tells the two ways out apart.
        /// </summary>
        public bool m_Canceled;
        /// <summary>
        /// After SetRangeList this field refers to the caller's own list, so Save's Clear and Add
        /// write straight into it.
        /// </summary>
        private List<string> m_RangeList = new List<string>();

        /// <summary>
        /// Area around the mouse-down point that the pointer must leave before a drag starts;
        /// Rectangle.Empty means no drag is pending.
        /// </summary>
        private Rectangle dragBoxFromMouseDown;
        /// <summary>
        /// Index of the item under the press; -1 when the press was not over an item.
        /// </summary>
        private int indexOfItemUnderMouseToDrag = -1;
        
        

        #region Windows Form Template Code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Button butCancel;
        private Button butSave;
        private Label labTitle;
        private ListBox listRangeList;
        private TextBox edMinVal;
        private Label labMinVal;
        private TextBox edMaxVal;
        private Label labMaxVal;
        private Button butAdd;
        private Button butRemove;
        private ToolTip toolTip1;
        private Button butMoveUp;
        private Button butMoveDown;
        private Button butEdit;

        public RangeListDialog()
        {
            ///
            /// Required for Windows Form Designer support
            ///
            InitializeComponent();
        }

        #endregion //  Windows Form Template Code

        // Called when the window is closed down.  Get the information from the
        // dialog and store it in the variables, then continue running.
        private void butSave_Click(object sender, System.EventArgs e)
        {
            // Rebuilds the list in the list box's current order, which is the order produced by
            // Move Up, Move Down and drag-and-drop.
            m_RangeList.Clear();
            for (int i = 0; i < listRangeList.Items.Count; i++)
            {
               m_RangeList.Add(listRangeList.Items[i].ToString());
            }
            Close();
        }

        // Called when the window is closed down with Cancel.  Mark the dialog
        // as canceled and leave the range list unchanged.
        private void butCancel_Click(object sender, System.EventArgs e)
        {
            m_Canceled = true;
            Close();
        }

        // Called when they click Add
        private void butAdd_Click(object sender, System.EventArgs e)
        {
            // The trimmed text is written back, so the stored item and the duplicate check both
            // use text without surrounding spaces.
            edMinVal.Text = edMinVal.Text.Trim();
            edMaxVal.Text = edMaxVal.Text.Trim();

            // Make sure there's input in both boxes first.
            if (edMinVal.Text == "" || edMaxVal.Text == "")
            {
                return;
            }

            // Check and make sure this is actually a number
            if (edMinVal.Text.IndexOf('%') < 0 && edMaxVal.Text.IndexOf('%') < 0)
            {
                float curmin = 0.0f;
                float curmax = 0.0f;

                try
                {
                    // Convert.ToSingle parses with the current culture and throws on text such as
                    // "abc"; the catch turns that into a message.
                    curmin = Convert.ToSingle(edMinVal.Text);
                    curmax = Convert.ToSingle(edMaxVal.Text);
                }

                catch (Exception excep)
                {
                    Console.WriteLine(excep);
                    MessageBox.Show("Invalid Number", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // Equal bounds are rejected too: "5" and "5" fail, "5" and "6" pass.
                if (curmin >= curmax)
                {
                    MessageBox.Show("The Min value needs to be less than the Max value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                    return;   
                }
            }

            // Create an item to add from the text fields.
            string itemtoadd = edMinVal.Text + "/" + edMaxVal.Text;

            // Check that the range isn't already listed in the list box.
            if (listRangeList.Items.Contains(itemtoadd))
            {
                MessageBox.Show("This range is already in the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;          
            }

            listRangeList.Items.Add(edMinVal.Text + "/" + edMaxVal.Text);

            edMinVal.Text = "";
            edMaxVal.Text = "";
        }

        // Called when they click Remove
        private void butRemove_Click(object sender, System.EventArgs e)
        {
            if (listRangeList.SelectedItem == null)
            {
                MessageBox.Show("Please select an item in list box to remove.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            string selitem = listRangeList.SelectedItem.ToString();
            // Items.Remove matches by value and drops the first equal entry; Add and Modify keep
            // entries distinct, so that entry is the selected one.
            listRangeList.Items.Remove(selitem);  
        }

        // Called when they click Move Up
		private void butMoveUp_Click(object sender, System.EventArgs e)
        {
            if (listRangeList.SelectedItem == null)
            {
                MessageBox.Show("Please select an item in list box to move up.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Get the index currently selected
            int index = listRangeList.SelectedIndex;

            // The top item stays put. After the move the selection is set again so it follows the
            // item, which also refills the min and max boxes through SelectedIndexChanged.
            if (index > 0)
            {
                string selitem = listRangeList.SelectedItem.ToString();
                listRangeList.Items.RemoveAt(index);
                listRangeList.Items.Insert(index - 1, selitem);
                listRangeList.SelectedIndex = index - 1;
            }
        }

        // Called when they click Move Down
        private void butMoveDown_Click(object sender, System.EventArgs e)
        {
            if (listRangeList.SelectedItem == null)
            {
                MessageBox.Show("Please select an item in list box to move down.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Get the index currently selected
            int index = listRangeList.SelectedIndex;

            // The bottom item stays put; with three items, only indexes 0 and 1 can move down.
            if (index < listRangeList.Items.Count - 1)
            {
                string selitem = listRangeList.SelectedItem.ToString();
                listRangeList.Items.RemoveAt(index);
                listRangeList.Items.Insert(index + 1, selitem);
                listRangeList.SelectedIndex = index + 1;
            }
        }

        /// <summary>
        /// Keeps a reference to the caller's list and appends its entries without clearing the list
        /// box first, so calling it twice lists every entry twice.
        /// </summary>
        public void SetRangeList(List<string> rangelist)
        {
            m_RangeList = rangelist;

            for (int i = 0; i < m_RangeList.Count; i++)
            {
                listRangeList.Items.Add(m_RangeList[i]);
            }
        }

        // This returns the selected item, or an empty string if
        // nothing is selected.
        public string GetSelectedItem()
        {
            if (listRangeList.SelectedItem == null)
            {
                return "";
            }
            else
            {
                return listRangeList.SelectedItem.ToString();
            }
        }

        public void SetInitialMinMax(string strmin, string strmax)
        {
            edMinVal.Text = strmin.Trim();
            edMaxVal.Text = strmax.Trim();
        }

        // ***************** STATIC METHODS *********************** //

        public static void UpdateRangeListComboBox(ComboBox cmb, List<string> rangelist)
        {
            // First clear it
            cmb.Items.Clear();

            // Items are added in list order, so the combo box shows the ranges in their saved
            // order.
            for (int i = 0; i < rangelist.Count; i++)
            {
                cmb.Items.Add(rangelist[i]);
            }
        }


        /// <summary>
        /// Reads the values Range000, Range001 and so on into rangelist, stopping at the first name
        /// that is missing. A gap such as a missing Range001 hides every later value. The "000"
        /// format pads to at least three digits, so index 7 gives "Range007" and index 1000 gives
        /// "Range1000".
        /// </summary>
        public static void GetRangeList(string chartname, List<string> rangelist)
        {
            string basekey = MainForm.ProgKey + "\\" + chartname + "\\RangeList";

            rangelist.Clear();

            int index = 0;

            while (true)
            {
                string keyname = "Range" + index.ToString("000");
                // With null as the default, GetValue returns null both when the value is missing
                // and when the key itself does not exist, so either case ends the loop.
                if (Registry.GetValue(basekey, keyname, null) == null)
                    break;
                string curval = (string) Registry.GetValue(basekey, keyname, "");
                rangelist.Add(curval);
                index++;
            }

        }

        /// <summary>
        /// Clears the old RangeNNN values first, then writes rangelist from Range000 upward; the
        /// deletion walks upward and stops at the first missing name, the same way GetRangeList
        /// reads.
        /// </summary>
        public static void SaveRangeList(string chartname, List<string> rangelist)
        {
            string basekey = MainForm.ProgKey + "\\" + chartname + "\\RangeList";


            // Passing true opens the subkey writable so DeleteValue is allowed; a null result
            // means the subkey does not exist and nothing is deleted.
            RegistryKey rk1 = Registry.CurrentUser.OpenSubKey("Software\\PrileVo.\\SiteAnalyzer\\" + chartname + "\\RangeList", true);
            if (rk1 != null)
            {
                int index1 = 0;

                while (true)
                {
                    string keyname = "Range" + index1.ToString("000");
                    if ((string) rk1.GetValue(keyname) == null)
                        break;
                    rk1.DeleteValue(keyname);
                    index1++;
                }
                rk1.Close();
            }

            // Save the new list
            for (int i = 0; i < rangelist.Count; i++)
            {
                string keyname = "Range" + i.ToString("000");
                // Registry.SetValue creates basekey if it is missing and stores each entry as a
                // string.
                Registry.SetValue(basekey, keyname, rangelist[i]);
            }
        }

        private void listRangeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // For a ListBox, Text is the selected item's text. Picking "-5%/+5%" splits at the
            // first '/' and puts "-5%" and "+5%" into the two boxes.
            string selstr = listRangeList.Text;

            int index = selstr.IndexOf('/');

            // If not found, just leave without doing anything.
            if (index < 0)
                return;

            edMinVal.Text = selstr.Substring(0, index);
            edMaxVal.Text = selstr.Substring(index+1);

        }

        /// <summary>
        /// Runs the same checks as Add, then puts the new "min/max" text in the selected item's
        /// place.
        /// </summary>
        private void butEdit_Click(object sender, EventArgs e)
        {
            if (listRangeList.SelectedItem == null)
            {
                MessageBox.Show("Please select an item in list box to Edit.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            edMinVal.Text = edMinVal.Text.Trim();
            edMaxVal.Text = edMaxVal.Text.Trim();

            // Make sure there's input in both boxes first.
            if (edMinVal.Text == "" || edMaxVal.Text == "")
            {
                return;
            }

            // Check and make sure this is actually a number
            if (edMinVal.Text.IndexOf('%') < 0 && edMaxVal.Text.IndexOf('%') < 0)
            {
                float curmin = 0.0f;
                float curmax = 0.0f;

                try
                {
                    curmin = Convert.ToSingle(edMinVal.Text);
                    curmax = Convert.ToSingle(edMaxVal.Text);
                }

                catch (Exception excep)
                {
                    Console.WriteLine(excep);
                    MessageBox.Show("Invalid Number", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (curmin >= curmax)
                {
                    MessageBox.Show("The Min value needs to be less than the Max value.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Create an item to add from the text fields.
            string itemtoadd = edMinVal.Text + "/" + edMaxVal.Text;

            // Check that the range isn't already listed in the list box.
            if (listRangeList.Items.Contains(itemtoadd))
            {
                MessageBox.Show("This range is already in the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Get the index currently selected
            int index = listRangeList.SelectedIndex;

            // The index is read before RemoveAt, so the replacement goes back into the same slot:
            // editing the second of three items leaves it second.
            listRangeList.Items.RemoveAt(index);
            listRangeList.Items.Insert(index, edMinVal.Text + "/" + edMaxVal.Text);
        }

        /// <summary>
        /// Moves the dragged string to the item under the drop point; e.X and e.Y are screen
        /// coordinates, hence PointToClient. With A, B, C and A dragged onto C, removing A gives B,
        /// C, and inserting at 2 gives B, C, A.
        /// </summary>
        private void listRangeList_DragDrop(object sender, DragEventArgs e)
        {
            //find target
            Point targetPoint = listRangeList.PointToClient(new Point(e.X, e.Y));
            int targetIndex = listRangeList.IndexFromPoint(targetPoint);

            // IndexFromPoint returns -1 below the last item, so such a drop places the item last.
            if (targetIndex < 0) targetIndex = listRangeList.Items.Count - 1; //target not found, so set to bottom of list

            //get data from format
            String data = e.Data.GetData(typeof(String)).ToString();

            // Dropping onto the selected item's own slot changes nothing. The removal is by value,
            // which relies on entries being distinct.
            if (listRangeList.SelectedIndex != targetIndex)
            {
                //drag and drop method
                listRangeList.Items.Remove(data);
                listRangeList.Items.Insert(targetIndex, data);
            }
        }

        private void listRangeList_DragOver(object sender, DragEventArgs e)
        {
            // Only text data gets Move; anything else keeps the default effect of None, which
            // refuses the drop.
            if (e.Data.GetDataPresent(DataFormats.Text))
                e.Effect = DragDropEffects.Move;
        }

        private void listRangeList_MouseDown(object sender, MouseEventArgs e)
        {
            // Get the index of the item the mouse is below.
            indexOfItemUnderMouseToDrag = listRangeList.IndexFromPoint(e.X, e.Y);

            // With a 4 by 4 DragSize and a press at (50, 20), the box spans (48, 18) to (52, 22).
            if (indexOfItemUnderMouseToDrag != -1)
            {
                // Remember the point where the mouse down occurred. The DragSize indicates
                // the size that the mouse can move before a drag event should be started.
                Size dragSize = SystemInformation.DragSize;

                // Create a rectangle using the DragSize, with the mouse position being
                // at the center of the rectangle.
                dragBoxFromMouseDown = new Rectangle(
                    new Point(
                        e.X - (dragSize.Width / 2),
                        e.Y - (dragSize.Height / 2)),
                    dragSize);
            }
            else
                // Reset the rectangle if the mouse is not over an item in the ListBox.
                dragBoxFromMouseDown = Rectangle.Empty;
        }

        /// <summary>
        /// A drag begins only while the left button is held and the pointer has left the box set in
        /// MouseDown. DoDragDrop passes the item itself as the data, and DragDrop reads it back as
        /// a string.
        /// </summary>
        private void listRangeList_MouseMove(object sender, MouseEventArgs e)
        {
            // If the mouse moves outside the rectangle, start the drag.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left && dragBoxFromMouseDown != Rectangle.Empty && !dragBoxFromMouseDown.Contains(e.X, e.Y))
                // Proceed with the drag and drop, passing in the list item.
                listRangeList.DoDragDrop(listRangeList.Items[indexOfItemUnderMouseToDrag], DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
        }

        /// <summary>
        /// Releasing the button clears the box, so no drag is pending until the next press over an
        /// item.
        /// </summary>
        private void listRangeList_MouseUp(object sender, MouseEventArgs e)
        {
            //Clear out the dragbox
            dragBoxFromMouseDown = Rectangle.Empty;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip created in InitializeComponent, so disposing it releases
            // the tooltip as well.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RangeListDialog));
            this.butCancel = new System.Windows.Forms.Button();
            this.butSave = new System.Windows.Forms.Button();
            this.labTitle = new System.Windows.Forms.Label();
            this.listRangeList = new System.Windows.Forms.ListBox();
            this.edMinVal = new System.Windows.Forms.TextBox();
            this.labMinVal = new System.Windows.Forms.Label();
            this.edMaxVal = new System.Windows.Forms.TextBox();
            this.labMaxVal = new System.Windows.Forms.Label();
            this.butAdd = new System.Windows.Forms.Button();
            this.butRemove = new System.Windows.Forms.Button();
            this.butMoveDown = new System.Windows.Forms.Button();
            this.butMoveUp = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.butEdit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butCancel
            // 
            this.butCancel.Location = new System.Drawing.Point(135, 218);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(75, 23);
            this.butCancel.TabIndex = 16;
            this.butCancel.Text = "Cancel";
            this.toolTip1.SetToolTip(this.butCancel, "Cancel Changes\r\nCancels changes to the Range List\r\nsince this window was opened." +
        "");
            this.butCancel.UseVisualStyleBackColor = true;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // butSave
            // 
            this.butSave.Location = new System.Drawing.Point(40, 218);
            this.butSave.Name = "butSave";
            this.butSave.Size = new System.Drawing.Size(75, 23);
            this.butSave.TabIndex = 15;
            this.butSave.Text = "Save";
            this.toolTip1.SetToolTip(this.butSave, "Save Range List\r\nSave the list of ranges displayed.");
            this.butSave.UseVisualStyleBackColor = true;
            this.butSave.Click += new System.EventHandler(this.butSave_Click);
            // 
            // labTitle
            // 
            this.labTitle.AutoSize = true;
            this.labTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labTitle.Location = new System.Drawing.Point(48, 9);
            this.labTitle.Name = "labTitle";
            this.labTitle.Size = new System.Drawing.Size(137, 29);
            this.labTitle.TabIndex = 17;
            this.labTitle.Text = "Range List";
            // 
            // listRangeList
            // 
            this.listRangeList.AllowDrop = true;
            this.listRangeList.FormattingEnabled = true;
            this.listRangeList.Location = new System.Drawing.Point(104, 49);
            this.listRangeList.Name = "listRangeList";
            this.listRangeList.Size = new System.Drawing.Size(97, 160);
            this.listRangeList.TabIndex = 14;
            this.toolTip1.SetToolTip(this.listRangeList, "Range List\r\nSelect items to Modify or remove.\r\nDrag and drop items to change\r\nth" +
        "eir order.");
            this.listRangeList.SelectedIndexChanged += new System.EventHandler(this.listRangeList_SelectedIndexChanged);
            this.listRangeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.listRangeList_DragDrop);
            this.listRangeList.DragOver += new System.Windows.Forms.DragEventHandler(this.listRangeList_DragOver);
            this.listRangeList.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listRangeList_MouseDown);
            this.listRangeList.MouseMove += new System.Windows.Forms.MouseEventHandler(this.listRangeList_MouseMove);
            this.listRangeList.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listRangeList_MouseUp);
            // 
            // edMinVal
            // 
            this.edMinVal.Location = new System.Drawing.Point(40, 49);
            this.edMinVal.Name = "edMinVal";
            this.edMinVal.Size = new System.Drawing.Size(47, 20);
            this.edMinVal.TabIndex = 19;
            this.toolTip1.SetToolTip(this.edMinVal, resources.GetString("edMinVal.ToolTip"));
            // 
            // labMinVal
            // 
            this.labMinVal.AutoSize = true;
            this.labMinVal.Location = new System.Drawing.Point(13, 52);
            this.labMinVal.Name = "labMinVal";
            this.labMinVal.Size = new System.Drawing.Size(27, 13);
            this.labMinVal.TabIndex = 18;
            this.labMinVal.Text = "Min:";
            // 
            // edMaxVal
            // 
            this.edMaxVal.Location = new System.Drawing.Point(40, 74);
            this.edMaxVal.Name = "edMaxVal";
            this.edMaxVal.Size = new System.Drawing.Size(47, 20);
            this.edMaxVal.TabIndex = 21;
            this.toolTip1.SetToolTip(this.edMaxVal, resources.GetString("edMaxVal.ToolTip"));
            // 
            // labMaxVal
            // 
            this.labMaxVal.AutoSize = true;
            this.labMaxVal.Location = new System.Drawing.Point(10, 77);
            this.labMaxVal.Name = "labMaxVal";
            this.labMaxVal.Size = new System.Drawing.Size(30, 13);
            this.labMaxVal.TabIndex = 20;
            this.labMaxVal.Text = "Max:";
            // 
            // butAdd
            // 
            this.butAdd.Location = new System.Drawing.Point(15, 133);
            this.butAdd.Name = "butAdd";
            this.butAdd.Size = new System.Drawing.Size(75, 23);
            this.butAdd.TabIndex = 22;
            this.butAdd.Text = "Add";
            this.toolTip1.SetToolTip(this.butAdd, "Add entry to list\r\nThis adds the Min/Max range to the list.");
            this.butAdd.UseVisualStyleBackColor = true;
            this.butAdd.Click += new System.EventHandler(this.butAdd_Click);
            // 
            // butRemove
            // 
            this.butRemove.Location = new System.Drawing.Point(15, 163);
            this.butRemove.Name = "butRemove";
            this.butRemove.Size = new System.Drawing.Size(75, 23);
            this.butRemove.TabIndex = 23;
            this.butRemove.Text = "Remove";
            this.toolTip1.SetToolTip(this.butRemove, "Remove entry from list\r\nThis removes the currently selected\r\nrange from the list." +
        "");
            this.butRemove.UseVisualStyleBackColor = true;
            this.butRemove.Click += new System.EventHandler(this.butRemove_Click);
            // 
            // butMoveDown
            // 
            this.butMoveDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butMoveDown.BackgroundImage")));
            this.butMoveDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.butMoveDown.Location = new System.Drawing.Point(207, 125);
            this.butMoveDown.Name = "butMoveDown";
            this.butMoveDown.Size = new System.Drawing.Size(28, 23);
            this.butMoveDown.TabIndex = 25;
            this.toolTip1.SetToolTip(this.butMoveDown, "Move Down\r\nThis moves the currently selected item\r\ndown in the list.");
            this.butMoveDown.UseVisualStyleBackColor = true;
            this.butMoveDown.Click += new System.EventHandler(this.butMoveDown_Click);
            // 
            // butMoveUp
            // 
            this.butMoveUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butMoveUp.BackgroundImage")));
            this.butMoveUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.butMoveUp.Location = new System.Drawing.Point(207, 96);
            this.butMoveUp.Name = "butMoveUp";
            this.butMoveUp.Size = new System.Drawing.Size(28, 23);
            this.butMoveUp.TabIndex = 24;
            this.toolTip1.SetToolTip(this.butMoveUp, "Move Up\r\nThis moves the currently selected item\r\nup in the list.");
            this.butMoveUp.UseVisualStyleBackColor = true;
            this.butMoveUp.Click += new System.EventHandler(this.butMoveUp_Click);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 15000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.UseAnimation = false;
            this.toolTip1.UseFading = false;
            // 
            // butEdit
            // 
            this.butEdit.Location = new System.Drawing.Point(15, 103);
            this.butEdit.Name = "butEdit";
            this.butEdit.Size = new System.Drawing.Size(75, 23);
            this.butEdit.TabIndex = 26;
            this.butEdit.Text = "Modify";
            this.toolTip1.SetToolTip(this.butEdit, "Modify item in list\r\nReplaces the currently selected item in the\r\nlist with the cu" +
        "rrent Min/Max values displayed.");
            this.butEdit.UseVisualStyleBackColor = true;
            this.butEdit.Click += new System.EventHandler(this.butEdit_Click);
            // 
            // RangeListDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(241, 258);
            this.ControlBox = false;
            this.Controls.Add(this.butEdit);
            this.Controls.Add(this.butMoveDown);
            this.Controls.Add(this.butMoveUp);
            this.Controls.Add(this.butRemove);
            this.Controls.Add(this.butAdd);
            this.Controls.Add(this.edMaxVal);
            this.Controls.Add(this.labMaxVal);
            this.Controls.Add(this.edMinVal);
            this.Controls.Add(this.labMinVal);
            this.Controls.Add(this.butCancel);
            this.Controls.Add(this.butSave);
            this.Controls.Add(this.labTitle);
            this.Controls.Add(this.listRangeList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RangeListDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Range List";
            this.ResumeLayout(false);
            this.PerformLayout();

        }


 
        #endregion //  Windows Form Designer generated code
    }
}
