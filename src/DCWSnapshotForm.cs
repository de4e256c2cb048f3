/*
 * Takes a sample snapshot from each selected DCW peripheral over a direct network connection,
 * plots its volts and amps traces, and lists averages computed from the samples in a grid.
 * Peripheral IDs, their IP addresses and a timestamp come from the main unit through MainMenu.
 * TakeSnapshot then starts one worker thread per selected peripheral, holds them until every one
 * has connected, and releases them together; results land on a shared static item list that
 * FillChart turns into chart series and grid rows. In continuous mode a static background thread
 * repeats this every 800 ms and calls back into the first form instance. Mouse handlers add
 * drag-zoom with back/forward history and a two-line ruler with a movable label.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.C1Chart;
using System.IO;
using SiteAnalyzer;
using System.Data;
using C1.Win.C1FlexGrid;
using System.Threading;
using System.Drawing;
using System.Net;
using System.Runtime.InteropServices;

// ____________________________________________________________________________________________________________________________________________________
namespace AlveLix
  {
  public partial class DCWSnapshotForm : Form
    {
    /// <summary>
    /// Command numbers for the peripheral protocol; building a request uses the uint constants
    /// below, which carry the same values as GET_DISP_VALS and GET_SNAPSHOT.
    /// </summary>
    public enum DCW_CMDS
      {
      GET_VERSION = 13000,
      GET_DISP_VALS = 13012,
      GET_SNAPSHOT = 13014,
      GET_SYSLOGS = 13016,
      CLEAR_SYSLOGS = 13018,
      }

    private const uint CMD_GET_DISPALS = 13012;
    private const uint CMD_GET_DCWSNAPSHOT = 13014;
    /// <summary>
    /// Default port for direct peripheral connections; DCWConnect reads the copy in m_DCWPort, not
    /// this constant.
    /// </summary>
    private const int PERIPH_CMDS_PORT = 5769;
    /// <summary>
    /// Packed RGB value used as the background of the serial-number cell when a peripheral's
    /// ethernet link failed.
    /// </summary>
    private const int PERIPH_BLUE = 9474303;
    private static int m_DCWPort = PERIPH_CMDS_PORT;

    /// <summary>
    /// Per-peripheral state shared between the UI thread and snapshot worker threads. Index 0 of
    /// ac, dc, ripple and seriescolor is volts and index 1 is amps. connected and complete form the
    /// handshake that TakeSnapshot polls, and selected mirrors the list box selection as last
    /// applied by UpdateDCWValsTable.
    /// </summary>
    private class DCWSnapshotItem
      {
      public uint pid;
      public DateTime dt;
      /// <summary>
      /// Set by UpdateDCWValsTable; only selected items get a snapshot thread, a chart series and a
      /// grid row.
      /// </summary>
      public bool selected;
      public bool connected;
      public Thread thread;
      /// <summary>
      /// Set true by the worker on every exit path, including a failed connect, so the waits in
      /// TakeSnapshot end.
      /// </summary>
      public bool complete;
      /// <summary>
      /// Drives the serial-cell colour and the tooltip text; false after a failed connect or a
      /// negative snapshot status.
      /// </summary>
      public bool ethactive;
      public string ipaddr;
      public G3Commands.ReturnCodes retstat;
      public string error;
      public string note;
      public float[] ac;
      public float[] dc;
      public float[] ripple;
      public float kwatt;
      /// <summary>
      /// Raw samples returned by the peripheral; null until a snapshot succeeds, which FillChart
      /// and FillInDCWValsTable use to skip or blank the item.
      /// </summary>
      public DCW_VALS[] dcwvals;
      public Color[] seriescolor;
      }

    /// <summary>
    /// Colours are handed out two at a time (volts, then amps) to each new item and wrap after the
    /// sixteenth, so the first item gets Red/Black and the second Blue/DarkKhaki.
    /// </summary>
    Color[] SeriesColorTable = new Color[]
      {
      Color.Red, Color.Black, Color.Blue, Color.DarkKhaki, Color.DarkMagenta, Color.DarkOliveGreen,
      Color.DarkOrange, Color.DarkOrchid, Color.DarkRed, Color.DarkSalmon, Color.DarkSeaGreen,
      Color.DarkSlateBlue, Color.DarkTurquoise, Color.GreenYellow, Color.DeepPink, Color.DarkGoldenrod
      };

    /// <summary>
    /// Only the first constructed form is kept here; the static snapshot thread calls FillChart on
    /// this instance.
    /// </summary>
    private static DCWSnapshotForm m_this = null;
    private static Thread m_thread = null;
    /// <summary>
    /// Polled by SnapshotThread; Done sets it to end the loop.
    /// </summary>
    private static bool m_threadexit = false;
    private static bool m_running = false;
    private static bool m_cancel = false;
    private static bool m_havedata = false;
    private static bool m_Stopping = false;
    private static bool m_Continuous = false;
    private static string m_LastError = "";
    /// <summary>
    /// Start gate for worker threads: TakeSnapshot clears it before starting workers, which spin
    /// until it is set once all have connected.
    /// </summary>
    private static bool gosnapshot = false;
    /// <summary>
    /// Static, so every form instance and the background thread see the same items; additions and
    /// clears take m_ListLock, and TakeSnapshot iterates a copy taken under the lock.
    /// </summary>
    private static List<DCWSnapshotItem> m_DCWSnapshotList = new List<DCWSnapshotItem>();
    private static readonly object m_ListLock = new object();
    /// <summary>
    /// One entry of the zoom history: start and end indices into m_PtCt.
    /// </summary>
    private class ZoomLoc
      {
      public int start;
      public int end;
      }
    /// <summary>
    /// Zoom history; entry 0 is always the full range once ZoomSet has run, and ZoomIdx points at
    /// the entry being shown.
    /// </summary>
    private static List<ZoomLoc> ZoomList = new List<ZoomLoc>();
    private static int ZoomIdx = 0;
    /// <summary>
    /// ZoomStart and ZoomEnd are x values in chart data units; ZoomEnd equal to float.MaxValue
    /// means no zoom has been made since the last reset, and FillChart then shows indices 0 to 767.
    /// </summary>
    private static float ZoomStart;
    private static float ZoomEnd = float.MaxValue;
    /// <summary>
    /// Index range of m_PtCt that FillChart plots; set by ZoomSet or the back/forward buttons.
    /// </summary>
    private static int ZoomStartIdx;
    private static int ZoomEndIdx = int.MaxValue;
    /// <summary>
    /// True between a left mouse-down on the plot and the matching mouse-up; m_ZoomStartX and
    /// m_ZoomEndX hold pixel x positions for the selection box drawn in c1Chart1_PaintPlotArea.
    /// </summary>
    private static bool m_ZoomActive = false;
    private static int m_ZoomStartX = 0;
    private static int m_ZoomEndX = 0;

    /// <summary>
    /// Data table columns; the grid shows them shifted one to the right, because grid column 0 is
    /// its row-header column, so grid column 1 is "Serial #" and grid columns 4 to 10 are VDC
    /// through kWatt.
    /// </summary>
    private static string[] SnapshotValsCols = new string[]
      {
      "Serial #", "Note", "Time", "VDC", "VAC", "VRip%", "IDC", "IAC", "IRip%", "kWatt",
      };
    /// <summary>
    /// Columns 0 to 2 hold strings and 3 to 9 hold floats; float.MaxValue in a float column means
    /// no value and DrawPeriphVal leaves such cells blank.
    /// </summary>
    private static DataTable DCWSnapshotValsTable = null;
    /// <summary>
    /// Decimal places for each numeric grid column (grid column minus 4), cycled by double-clicking
    /// a column.
    /// </summary>
    private static int[] m_NumDigs = new int[7];

    /// <summary>
    /// X-axis value for each of the 768 sample positions, i * 200 / 768, so index 384 maps to 100.0
    /// and index 767 to about 199.74.
    /// </summary>
    private static float[] m_PtCt;

    /// <summary>
    /// Label drag state: m_AnnotDatX/Y is the label anchor in data units, m_AnnotLocX/Y and
    /// m_AnnotSize the box last painted for hit tests, and the offsets keep the label from jumping
    /// to the cursor when a drag starts.
    /// </summary>
    private bool m_AnnotMoveActive = false;
    private Point m_AnnotMoveStart;
    private double m_AnnotDatX;
    private double m_AnnotDatY;
    private int m_AnnotLocX;
    private int m_AnnotLocY;
    private double m_AnnotMoveDatX;
    private double m_AnnotMoveDatY;
    private Size m_AnnotSize;
    private int m_AnnotMoveOffX;
    private int m_AnnotMoveOffY;
    private System.Drawing.Font m_LabelFont;
    private int m_StartLocX;
    private int m_StartLocY;
    private bool m_HandCursor = false;
    private Cursor m_OrigCursor;
    public Cursor GrabCursor;

    /// <summary>
    /// Ruler state: m_RulerLocs holds the x data value of both lines, m_RulerMoveID the line being
    /// dragged, m_DisplayRuler whether lines and label are painted, and m_RulerMode whether mouse
    /// moves keep moving the ruler without a button held.
    /// </summary>
    private string m_RulerVal = "";
    private int m_RulerMoveID = -1;
    private double[] m_RulerLocs = new double[2];
    private bool m_DisplayRuler = false;
    Color m_RulerColor = Color.Red;
    float m_RulerWidth = 3.0f;
    bool m_RulerMode = false;
    bool m_RulerMoveActive = false;
    private Pen m_RulerPen;

    /// <summary>
    /// Saved Y-axis range lists for volts and amps, loaded by regid in the constructor;
    /// m_AxisRanges[0] is volts and [1] is amps.
    /// </summary>
    private YAxisRangeMenu.RangeList m_VoltsRangeList = new YAxisRangeMenu.RangeList();
    private YAxisRangeMenu.RangeList m_AmpsRangeList = new YAxisRangeMenu.RangeList();
    private YAxisRangeMenu.AxisRange[] m_AxisRanges = new YAxisRangeMenu.AxisRange[2];
    private YAxisRangeMenu m_YAxisRangeMenu = new YAxisRangeMenu();

    #region DCWSnapshotList Functions

    /// <summary>
    /// Sets up one form; static state is shared, so the snapshot thread starts only once and m_this
    /// stays the first instance.
    /// </summary>
    public DCWSnapshotForm()
      {
      InitializeComponent();
      if (m_this == null)
        {
        m_this = this;
        }
      // On the first instance m_PtCt is still null here, so ResetZoom only refreshes the zoom
      // buttons; m_PtCt is filled further down.
      ResetZoom();

      if (m_thread == null)
        {
        // The thread runs until Done sets m_threadexit; it takes snapshots only while continuous
        // mode is on.
        m_thread = new Thread(SnapshotThread);
        m_thread.Start();
        }

      GrabCursor = new Cursor(new MemoryStream(Properties.Resources.grab));
      m_RulerPen = new Pen(m_RulerColor);
      m_RulerPen.Width = m_RulerWidth;
      m_LabelFont = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Regular);

      //-----------------------------------------------
      m_YAxisRangeMenu.Init("DCW Snapshot", contextMenuStrip1, c1Chart1, new YAxisRangeMenu.FillChartFunc(FillChart));

      for (int i = 0; i < m_AxisRanges.Length; i++)
        {
        m_AxisRanges[i] = new YAxisRangeMenu.AxisRange();
        }

      m_VoltsRangeList.regid = "DCWVoltsRangeList";
      m_YAxisRangeMenu.GetRangeList(ref m_VoltsRangeList);
      m_AmpsRangeList.regid = "DCWAmpsRangeList";
      m_YAxisRangeMenu.GetRangeList(ref m_AmpsRangeList);

      m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_VoltsRangeList);
      m_YAxisRangeMenu.SetValues(1, m_AxisRanges[1], m_AmpsRangeList);
      //-----------------------------------------------
      DCWSnapshotValsTable = new DataTable("DCWSnapshotValsTable");
      DCWSnapshotValsTable.Columns.Add(SnapshotValsCols[0], typeof(string));
      DCWSnapshotValsTable.Columns.Add(SnapshotValsCols[1], typeof(string));
      DCWSnapshotValsTable.Columns.Add(SnapshotValsCols[2], typeof(string));
      // Columns 3 onward (VDC through kWatt) are typed float so they can hold the float.MaxValue
      // placeholder.
      for (var i = 3; i < SnapshotValsCols.Length; i++)
        {
        DCWSnapshotValsTable.Columns.Add(SnapshotValsCols[i], typeof(float));
        }

      //-----------------------------------------------
      m_PtCt = new float[768];
      for (var i = 0; i < 768; i++)
        {
        m_PtCt[i] = ((float)i / 768.0f) * 200.0f;
        }
      //-----------------------------------------------
      m_NumDigs = new int[7];
      // Every numeric column starts with one decimal place.
      for (var i = 0; i < m_NumDigs.Length; i++)
        {
        m_NumDigs[i] = 1;
        }

      }

    /// <summary>
    /// Writes current values into the rows that UpdateDCWValsTable created. Row k belongs to the
    /// k-th selected item in list order, so the selection flags must not change between the two
    /// calls or values land in the wrong rows.
    /// </summary>
    private void FillInDCWValsTable()
      {
      gridPeripherals.BeginUpdate();
      int row = 0;
      for (var i = 0; i < m_DCWSnapshotList.Count; i++)
        {
        if (m_DCWSnapshotList[i].selected)
          {
          DCWSnapshotValsTable.Rows[row][0] = m_DCWSnapshotList[i].pid.ToString();
          DCWSnapshotValsTable.Rows[row][1] = m_DCWSnapshotList[i].note;
          // Items without a snapshot yet get an empty time and float.MaxValue placeholders, which
          // the grid shows as blank cells.
          if (m_DCWSnapshotList[i].dcwvals != null)
            {
            DCWSnapshotValsTable.Rows[row][2] = m_DCWSnapshotList[i].dt.ToString("HH:mm:ss");
            DCWSnapshotValsTable.Rows[row][3] = m_DCWSnapshotList[i].dc[0];
            DCWSnapshotValsTable.Rows[row][4] = m_DCWSnapshotList[i].ac[0];
            DCWSnapshotValsTable.Rows[row][5] = m_DCWSnapshotList[i].ripple[0];
            DCWSnapshotValsTable.Rows[row][6] = m_DCWSnapshotList[i].dc[1];
            DCWSnapshotValsTable.Rows[row][7] = m_DCWSnapshotList[i].ac[1];
            DCWSnapshotValsTable.Rows[row][8] = m_DCWSnapshotList[i].ripple[1];
            DCWSnapshotValsTable.Rows[row][9] = m_DCWSnapshotList[i].kwatt;
            }
          else
            {
            DCWSnapshotValsTable.Rows[row][2] = "";
            DCWSnapshotValsTable.Rows[row][3] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][4] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][5] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][6] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][7] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][8] = float.MaxValue;
            DCWSnapshotValsTable.Rows[row][9] = float.MaxValue;
            }
          row++;
          }
        }
      gridPeripherals.EndUpdate();
      }

    /// <summary>
    /// Rebuilds the table with one placeholder row for each peripheral whose serial number is
    /// selected in the list box, and copies that selection into each item's selected flag;
    /// FillChart and TakeSnapshot read the flag, not the list box.
    /// </summary>
    private void UpdateDCWValsTable()
      {
      gridPeripherals.BeginUpdate();
      DCWSnapshotValsTable.Clear();
      for (var i = 0; i < m_DCWSnapshotList.Count; i++)
        {
        // List box entries are the pid as a string, so the match is by string equality.
        if (listDCWPeriphs.SelectedItems.Contains(m_DCWSnapshotList[i].pid.ToString()))
          {
          DCWSnapshotValsTable.Rows.Add(new object[]
            {
             "",
             "",
             "",
            float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue, float.MaxValue
            });
          m_DCWSnapshotList[i].selected = true;
          }
        else
          {
          m_DCWSnapshotList[i].selected = false;
          }
        }
      DrawGridPeripherals();
      gridPeripherals.EndUpdate();
      }

    /// <summary>
    /// Binds the table and sizes the grid to fit its columns and rows; with nothing selected the
    /// grid is only cleared and DrawForm hides it.
    /// </summary>
    private void DrawGridPeripherals()
      {
      gridPeripherals.Clear();
      if (listDCWPeriphs.SelectedIndex < 0)
        {
        return;
        }

      gridPeripherals.DataSource = DCWSnapshotValsTable;
      gridPeripherals.AllowEditing = false;

      gridPeripherals.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

      Font f = new Font(gridPeripherals.Cols[0].StyleDisplay.Font, FontStyle.Bold);
      gridPeripherals.Rows[0].StyleDisplay.Font = f;
      gridPeripherals.Rows[0].TextAlign = TextAlignEnum.CenterCenter;

      gridPeripherals.Cols[0].TextAlign = TextAlignEnum.CenterCenter;
      // Grid column 0 is the row-header column and is hidden.
      gridPeripherals.Cols[0].Width = 0;
      gridPeripherals.Cols[0].Visible = false;
      gridPeripherals.Cols[1].TextAlign = TextAlignEnum.CenterCenter;
      gridPeripherals.Cols[1].Width = 60;
      gridPeripherals.Cols[2].TextAlign = TextAlignEnum.LeftCenter;
      gridPeripherals.Cols[2].Width = 150;
      gridPeripherals.Cols[3].TextAlign = TextAlignEnum.CenterCenter;
      gridPeripherals.Cols[3].Width = 60;
      // Covers grid columns 4 through 9, one below SnapshotValsCols.Length.
      for (var i = 4; i < SnapshotValsCols.Length; i++)
        {
        gridPeripherals.Cols[i].TextAlign = TextAlignEnum.CenterCenter;
        gridPeripherals.Cols[i].Width = 60;
        gridPeripherals.Cols[i].Visible = true;
        }
      // Width is the sum of displayed column widths after the hidden header column plus 2 for the
      // border.
      int w = 2;
      for (var i = 1; i < gridPeripherals.Cols.Count; i++)
        {
        w += gridPeripherals.Cols[i].WidthDisplay;
        }
      gridPeripherals.Width = w;

      // Rows.Count includes the header row: two selected peripherals with a 17-pixel row height
      // give 3 * 17 + 2 = 53 pixels.
      gridPeripherals.Height = (gridPeripherals.Rows[0].HeightDisplay * gridPeripherals.Rows.Count) + 2;
      }

    #endregion
    //-------------------------------------------------------------------------------------------------------------
    #region Chart Display Functions

    private delegate void DrawFormCallback();
    /// <summary>
    /// Lays out the form from its client size: the chart panel fills the space left of the channel
    /// box and above the snapshot box, the chart takes the panel minus the title, the optional
    /// field note and the grid, and the side buttons stack under the channel box. Calls from other
    /// threads are sent to the UI thread; if the form is already disposed the call is dropped.
    /// </summary>
    private void DrawForm()
      {
      if (c1Chart1.InvokeRequired)
        {
        DrawFormCallback d = new DrawFormCallback(DrawForm);
        try
          {
          c1Chart1.Invoke(d, new object[] { });
          }
        catch (ObjectDisposedException eo)
          {
          return;
          }
        return;
        }
      SuspendLayout();

      Rectangle r1 = DisplayRectangle;
      Rectangle r2 = ClientRectangle;
      // With the designer sizes, a 889 x 602 client area gives a 724 x 445 panel; the minimum
      // height is (187 + 8) + (23 + 8) + 31 = 257 and the minimum width is the snapshot box width
      // of 250.
      int height = r2.Height - grpSnapshot.Height - 24;
      int width = r2.Width - groupBox1.Width - 36;
      int formminwidth = grpSnapshot.Width;
      MainMenu.GetSysConfig();
      int minheight = (groupBox1.Height + 8) + (butResetZoom.Height + 8) + butCapture.Height;
      if (height < minheight)
        {
        height = minheight;
        }

      if (width < formminwidth)
        {
        width = formminwidth;
        }
      panel1.Location = new Point(r1.X + 12, r1.Top + 8);
      panel1.Size = new Size(width, height);
      label1.Location = new Point((panel1.Width - label1.Width) / 2, 8);

      if (chkDisplayFN.Checked)
        {
        labFieldNote.Visible = true;
        // When the field note is shown the chart moves down by the label's height so the note sits
        // between title and chart.
        c1Chart1.Location = new Point(0, label1.Location.Y + label1.Height + 8 + labFieldNote.Height);
        }
      else
        {
        labFieldNote.Visible = false;
        c1Chart1.Location = new Point(0, label1.Location.Y + label1.Height + 8);
        }
      int h = panel1.Height - (c1Chart1.Location.Y) - 2;

      // Room for the grid plus a 16-pixel gap is kept only when a peripheral is selected, matching
      // whether DrawGridPeripherals filled the grid.
      if (listDCWPeriphs.SelectedIndex >= 0)
        {
        h = h - gridPeripherals.Height - 16;
        }
      c1Chart1.Size = new Size(panel1.Width - 2, h);
      c1Chart1.ChartArea.Margins.SetMargins(5, 5, 5, 5);
      c1Chart1.ChartArea.Location = new Point(0, 0);
      // The plot area leaves space below it for the legend, which is centred under it.
      c1Chart1.ChartArea.Size = new Size(c1Chart1.Size.Width, c1Chart1.Size.Height - c1Chart1.Legend.Size.Height - 8);
      c1Chart1.Legend.Location = new Point((c1Chart1.ChartArea.Size.Width - c1Chart1.Legend.Size.Width) / 2,
         c1Chart1.ChartArea.Location.Y + c1Chart1.ChartArea.Size.Height);

      if (listDCWPeriphs.SelectedIndex >= 0)
        {
        gridPeripherals.Visible = true;
        gridPeripherals.Location = new Point((panel1.Width - gridPeripherals.Width) / 2,
        c1Chart1.Location.Y + c1Chart1.Height + 8);
        }
      else
        {
        gridPeripherals.Visible = false;
        }

      groupBox1.Location = new Point(panel1.Location.X + panel1.Width + 12, panel1.Location.Y);

      int dx = (groupBox1.Width - (butZoomBack.Width + butResetZoom.Width + butZoomForward.Width)) / 2;
      butZoomBack.Location = new Point(groupBox1.Location.X + dx, groupBox1.Location.Y + groupBox1.Size.Height + 8);
      butResetZoom.Location = new Point(butZoomBack.Location.X + butZoomBack.Width, butZoomBack.Location.Y);
      butZoomForward.Location = new Point(butResetZoom.Location.X + butResetZoom.Width, butZoomBack.Location.Y);
      butCapture.Location = new Point(groupBox1.Location.X + (groupBox1.Width - butCapture.Width) / 2, butZoomForward.Location.Y + butZoomForward.Height + 8);
      labNote.Location = new Point(groupBox1.Location.X, butCapture.Location.Y + butCapture.Height + 8);

      // The snapshot box is centred under the panel using its own width.
      grpSnapshot.Location = new Point(panel1.Location.X + ((panel1.Width - formminwidth) / 2),
         panel1.Location.Y + panel1.Height + 8);
      // Get is disabled while continuous mode runs.
      butSnapshot.Enabled = !m_Continuous;
      ResumeLayout();
      }

    #endregion
    //---------------------------------------------------------------------------------------------------------
    #region Form Load/Unload Functions
    public bool Done()
      {
      // The flag ends the loop normally; Abort then stops the thread even if it is mid-sleep or
      // mid-snapshot.
      m_threadexit = true;
      m_thread.Abort();
      return true;
      }

    /// <summary>
    /// Returns the form to an empty state: no data, field note controls disabled, one-shot mode, no
    /// series, an empty list box and an empty shared item list.
    /// </summary>
    private void ResetForm()
      {
      m_havedata = false;
      butStoreSnapshot.Enabled = false;
      txtFieldNote.Enabled = false;
      txtFieldNote.Text = "";
      labFieldNote.Text = "";
      labDateTime.Text = ""; ;
      MainMenu.GetSysConfig();

      // SetMode(false) sets m_cancel and turns continuous snapshots off.
      SetMode(false);
      ClearChart();
      labDateTime.Visible = true;
      labDateTime.Text = "";

      listDCWPeriphs.Items.Clear();
      lock (m_ListLock)
        {
        m_DCWSnapshotList.Clear();
        }
      }

    //.................................................................
    public bool DCWMode()
      {
      // DCW snapshots are offered only when wireless is enabled in the system configuration and at
      // least one DCW peripheral is in the list box.
      if (MainMenu.GetSysConfig().enablewireless == 0 ||
       listDCWPeriphs.Items.Count <= 0)
        {
        // DCW not enabled or no DCW peripheral configured
        return false;
        }
      return true;
      }
    //...........................................................
    public bool Connect()
      {
      // Order matters: the item list must exist before UpdateDCWValsTable can mark items selected,
      // and the table must be rebuilt before FillChart writes values into it.
      ResetForm();
      UpdateDCWSnapshotList();
      RefreshDCWListBox();
      UpdateDCWValsTable();
      FillChart();

      MainMenu.SetDCWSnapshotMode(DCWMode());
      return true;
      }

    public void Disconnect()
      {
      ResetForm();
      }

    //................................................................
    public void StartStop(bool sampling)
      {
      // Reapplies the current mode so button states are refreshed; the sampling argument is not
      // read.
      SetMode(m_Continuous);
      DrawForm();
      }

    //................................................................
    public void AfterSetup()
      {
      UpdateDCWSnapshotList();
      RefreshDCWListBox();
      UpdateDCWValsTable();
      FillChart();
      MainMenu.SetDCWSnapshotMode(DCWMode());

      DrawForm();
      }

    //................................................................
    public void NewSite()
      {
      ResetForm();
      RefreshDCWListBox();
      UpdateDCWSnapshotList();
      UpdateDCWValsTable();
      FillChart();
      }

    //.....................................................................................
    private delegate void RefreshDCWListBoxCallback();
    /// <summary>
    /// Syncs the list box with the configured peripherals: entries whose pid no longer appears in
    /// the configuration are removed, then DCW pids not yet listed are added. Calls from other
    /// threads are sent to the UI thread.
    /// </summary>
    private void RefreshDCWListBox()
      {
      if (listDCWPeriphs.InvokeRequired)
        {
        RefreshDCWListBoxCallback d = new RefreshDCWListBoxCallback(RefreshDCWListBox);
        try
          {
          this.Invoke(d, new object[] { });
          }
        catch (ObjectDisposedException eo)
          {
          Console.WriteLine(eo.ToString());
          }

        return;
        }

      List<PeriphConfig> pclist = MainMenu.GetPeriphConfig();
      // Walks backwards so removing an entry does not shift entries still to be checked; a pid is
      // kept if any configured peripheral, of any type, has it.
      for (int i = listDCWPeriphs.Items.Count - 1; i >= 0; i--)
        {
        string id = listDCWPeriphs.Items[i].ToString();
        int pidx = -1;
        for (var j = 0; j < pclist.Count; j++)
          {
          if (pclist[j].pid.ToString() == id)
            {
            pidx = j;
            break;
            }
          }
        if (pidx < 0)
          {
          listDCWPeriphs.Items.Remove(id);
          }
        }

      for (int i = 0; i < pclist.Count; i++)
        {
        if (pclist[i].ptype != (int)PeriphType.DCW)
          {
          continue;
          }

        string pid = pclist[i].pid.ToString();
        if (listDCWPeriphs.Items.Contains(pid))
          {
          continue;
          }
        // The list box is sorted, so entries order as strings ("10" before "9").
        listDCWPeriphs.Items.Add(pid);
        }
      }

    //..................................................................................
    private void UpdateDCWSnapshotList()
      {

      List<PeriphConfig> pc = MainMenu.GetPeriphConfig();
      // Restarts at zero on every call, so colours depend only on the order of items that are new
      // in this call.
      int colorindx = 0;
      for (int i = 0; i < pc.Count; i++)
        {
        if (pc[i].ptype != (int)PeriphType.DCW)
          {
          continue;
          }
        int idx;
        idx = -1;
        for (var j = 0; j < m_DCWSnapshotList.Count; j++)
          {
          if ((uint)pc[i].pid == m_DCWSnapshotList[j].pid)
            {
            idx = j;
            break;
            }
          }
        if (idx < 0)
          {
          DCWSnapshotItem dcw = new DCWSnapshotItem();
          dcw.pid = (uint)pc[i].pid;
          dcw.seriescolor = new Color[2];
          // New items start as ethernet-active so their serial cell is not coloured before any
          // snapshot has been tried.
          dcw.ethactive = true;
          for (var ci = 0; ci < 2; ci++)
            {
            dcw.seriescolor[ci] = SeriesColorTable[colorindx++];
            if (colorindx >= SeriesColorTable.Length)
              {
              colorindx = 0;
              }
            }
          // The first configuration note, or an empty string, becomes the grid's Note column.
          if (pc[i].notes.Count > 0)
            {
            dcw.note = pc[i].notes[0];
            }
          else
            {
            dcw.note = "";
            }
          dcw.connected = false;
          lock (m_ListLock)
            {
            m_DCWSnapshotList.Add(dcw);
            }
          }
        else
          {
          DCWSnapshotItem d = m_DCWSnapshotList[idx];
          d.note = pc[i].notes.Count > 0 ? pc[i].notes[0] : "";
          }
        }
      }

    private static string IPAddrToString( uint ipaddr)
      {
      return ((ipaddr & 0xFF)).ToString() + "." + (((ipaddr >> 8) & 0xFF)).ToString() + "." +
        (((ipaddr >> 16) & 0xFF)).ToString() + "." + (((ipaddr >> 24) & 0xFF)).ToString();
      }

    /// <summary>
    /// Asks the main unit for a peripheral's IP address over a short-lived connection. Returns
    /// false when the connection or command fails, leaving ipaddrstr unchanged, or when the
    /// peripheral status is negative, in which case ipaddrstr has already been set.
    /// </summary>
    private static bool GetPerIPAddr(uint pid, ref string ipaddrstr, ref int stat)
      {
      G3Client g3c = new G3Client();
      if (MainMenu.Connect(ref g3c) < 0)
        {
        return false;
        }

      //------------------------
      uint ipaddr = 0;
      G3Commands g3cmds;
      g3cmds = new G3Commands();
      if (g3cmds.GetPerIPAddr(g3c,pid, ref ipaddr, ref stat) != G3Commands.ReturnCodes.OK)
        {
        MainMenu.Disconnect(ref g3c);
        return false;
        }
      MainMenu.Disconnect(ref g3c);
      ipaddrstr = IPAddrToString(ipaddr);
      if (stat < 0)
        {
        return false;
        }
      return true;
      }

    private static string IPToString(uint ipval)
      {
      return IPAddress.Parse(ipval.ToString()).ToString();
      }


    #endregion
    //--------------------------------------------------------------------------------------------------
    #region Chart Display Events
    private void ClearChart()
      {
      // Group 0 holds series plotted on the Y axis and group 1 those on Y2.
      c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.RemoveAll();
      c1Chart1.ChartGroups.ChartGroupsCollection[1].ChartData.SeriesList.RemoveAll();
      }

    private delegate void FillChartCallback();
    /// <summary>
    /// Rebuilds the chart from the shared item list for the current zoom range, then sets axis
    /// ranges, relayouts the form and writes grid values. Calls from other threads are sent to the
    /// UI thread, and the background thread reaches this through m_this.
    /// </summary>
    private void FillChart()
      {
      if (c1Chart1.InvokeRequired)
        {
        FillChartCallback d = new FillChartCallback(FillChart);
        try
          {
          this.Invoke(d, new object[] { });
          }
        catch (ObjectDisposedException eo)
          {
          return;
          }
        return;
        }
      c1Chart1.BeginUpdate();
      //-------------------------------
      ClearChart();

      int chYaxis = 0;
      // The float.MaxValue sentinel means no zoom has been made since the last reset, so all 768
      // samples are shown.
      if (ZoomEnd == float.MaxValue)
        {
        ZoomStartIdx = 0;
        ZoomEndIdx = 767;
        }
      // Inclusive range: indices 192 to 384 give 193 points.
      int ptct = (ZoomEndIdx - ZoomStartIdx) + 1;


      // Minimum and maximum are gathered across every plotted peripheral so all traces share one
      // scale per axis; they are tracked even when a trace's check box is off.
      float minv = float.MaxValue;
      float maxv = float.MinValue;
      float mini = float.MaxValue;
      float maxi = float.MinValue;
      int atleast1 = 0;
      for (var p = 0; p < m_DCWSnapshotList.Count; p++)
        {

        // Unselected items and items without a snapshot are skipped; atleast1 counts the rest and
        // gates the axis updates below.
        if (!m_DCWSnapshotList[p].selected || m_DCWSnapshotList[p].dcwvals == null)
          {
          continue;
          }

        atleast1++;

        float[] pdtval = new float[ptct];
        float[] dcv = new float[ptct];
        float[] dci = new float[ptct];
        int j = ZoomStartIdx;
        for (int i = 0; i < ptct; i++)
          {
          // X values come from m_PtCt so zoomed and full views use the same x units.
          pdtval[i] = m_PtCt[j];
          float v = dcv[i] = m_DCWSnapshotList[p].dcwvals[j].dcv;
          if (v < minv)
            {
            minv = v;
            }
          if (v > maxv)
            {
            maxv = v;
            }
          v = dci[i] = m_DCWSnapshotList[p].dcwvals[j].dci;
          if (v < mini)
            {
            mini = v;
            }
          if (v > maxi)
            {
            maxi = v;
            }
          j++;
          }

        if (chkDCWVolts.Checked)
          {
          ChartDataSeries cds = new ChartDataSeries();
          ChartSymbolStyle cstyle = new ChartSymbolStyle();
          ChartLineStyle cline = new ChartLineStyle();
          cstyle.Shape = SymbolShapeEnum.None;
          cds.SymbolStyle = cstyle;
          cline.Color = m_DCWSnapshotList[p].seriescolor[0];
          cline.Thickness = 2;
          cds.LineStyle = cline;
          cds.Label = m_DCWSnapshotList[p].pid.ToString() + " - volts";
          cds.Display = SeriesDisplayEnum.Show;
          cds.X.CopyDataIn(pdtval);
          cds.Y.CopyDataIn(dcv);
          c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Add(cds);
          c1Chart1.ChartArea.AxisY.Text = "Volts";

          // Once volts are plotted, amps series go to group 1 on the Y2 axis; with volts off they
          // use group 0 and the main Y axis.
          chYaxis = 1;
          }
        if (chkDCWAmps.Checked)
          {
          ChartDataSeries cds = new ChartDataSeries();
          ChartSymbolStyle cstyle = new ChartSymbolStyle();
          ChartLineStyle cline = new ChartLineStyle();
          cstyle.Shape = SymbolShapeEnum.None;
          cds.SymbolStyle = cstyle;
          cline.Color = m_DCWSnapshotList[p].seriescolor[1];
          cline.Thickness = 2;
          cds.LineStyle = cline;
          cds.Label = m_DCWSnapshotList[p].pid.ToString() + " - Amps";
          cds.Display = SeriesDisplayEnum.Show;
          cds.X.CopyDataIn(pdtval);
          cds.Y.CopyDataIn(dci);
          c1Chart1.ChartGroups.ChartGroupsCollection[chYaxis].ChartData.SeriesList.Add(cds);
          if (chYaxis == 0)
            {
            c1Chart1.ChartArea.AxisY.Text = "Amps";
            }
          else
            {
            c1Chart1.ChartArea.AxisY2.Text = "Amps";
            }
          }
        }

      //------------------------------------------------------------
      // Update scales and max/mins on Chart
      //
      if (atleast1 > 0)
        {
        c1Chart1.ChartArea.AxisX.Min = m_PtCt[ZoomStartIdx];
        // Guards against a zero end index, which would give an empty x range.
        if (ZoomEndIdx > 0)
          {
          c1Chart1.ChartArea.AxisX.Max = m_PtCt[ZoomEndIdx];
          }

        // The range menu's first slot follows whichever quantity owns the main Y axis, and Y2 is
        // enabled only when both quantities are shown.
        if (chkDCWVolts.Checked)
          {
          m_YAxisRangeMenu.SetValues(0, m_AxisRanges[0], m_VoltsRangeList);
          if (chkDCWAmps.Checked)
            {
            m_YAxisRangeMenu.SetY2Active(true);
            m_YAxisRangeMenu.SetValues(1, m_AxisRanges[1], m_AmpsRangeList);
            }
          else
            {
            m_YAxisRangeMenu.SetY2Active(false);
            }
          }
        else
          {
          m_YAxisRangeMenu.SetY2Active(false);
          if (chkDCWAmps.Checked)
            {
            m_YAxisRangeMenu.SetValues(0, m_AxisRanges[1], m_AmpsRangeList);
            }
          }

        // Y range
        if (chkDCWVolts.Checked)
          {
          bool manual = false;
          if (!m_AxisRanges[0].auto)
            {
            float minval = float.MaxValue;
            float maxval = float.MinValue;
            // A manual range is applied when GetRangeValues accepts it; otherwise the auto range
            // below is used.
            if (YAxisRangeMenu.GetRangeValues(m_AxisRanges[0], minv, maxv, ref minval, ref maxval))
              {
              c1Chart1.ChartArea.AxisY.SetMinMax(minval, maxval);
              }
            else
              {
              manual = true;
              }
            }
          if (m_AxisRanges[0].auto || manual)
            {
            // Auto range pads 10% of the span on each side: min 10 and max 20 give 9 to 21. A flat
            // trace has zero span, so min and max are the same.
            float valrange = (maxv - minv);
            float miny = minv - valrange * 0.1f;
            float maxy = maxv + valrange * 0.1f;
            c1Chart1.ChartArea.AxisY.SetMinMax(miny, maxy);
            }
          }
        if (chkDCWAmps.Checked)
          {
          bool manual = false;
          if (!m_AxisRanges[1].auto)
            {
            float minval = float.MaxValue;
            float maxval = float.MinValue;
            if (YAxisRangeMenu.GetRangeValues(m_AxisRanges[1], mini, maxi, ref minval, ref maxval))
              {
              if (chkDCWVolts.Checked)
                {
                c1Chart1.ChartArea.AxisY2.SetMinMax(minval, maxval);
                }
              else
                {
                c1Chart1.ChartArea.AxisY.SetMinMax(minval, maxval);
                }
              }
            else
              {
              manual = true;
              }
            }
          if (m_AxisRanges[1].auto || manual)
            {
            // Same 10% padding for amps, put on Y2 when volts own the main axis.
            float valrange = (maxi - mini);
            float miny = mini - valrange * 0.1f;
            float maxy = maxi + valrange * 0.1f;
            if (chkDCWVolts.Checked)
              {
              c1Chart1.ChartArea.AxisY2.SetMinMax(miny, maxy);
              }
            else
              {
              c1Chart1.ChartArea.AxisY.SetMinMax(miny, maxy);
              }
            }
          }
        }

      // Set even when no series was drawn; SetMode reads it to decide whether storing is allowed.
      m_havedata = true;
      //-------------------------------
      c1Chart1.EndUpdate();
      c1Chart1.Update();

      DrawForm();
      FillInDCWValsTable();
      }

    #endregion

    //--------------------------------------------------------------------------------------------------
    #region Command Functions

    private static void ComputeDCWVals(DCWSnapshotItem dcwsnap)
      {
      dcwsnap.ac = new float[] { 0.0f, 0.0f };
      dcwsnap.dc = new float[] { 0.0f, 0.0f };
      dcwsnap.ripple = new float[] { 0.0f, 0.0f };
      double[] dcsum = { 0.0, 0.0 };
      double kwatt = 0.0;
      double[] acsumsq = { 0.0, 0.0 };

      // An empty sample array makes count zero, and the double divisions below then give NaN
      // rather than throwing.
      int count = dcwsnap.dcwvals.Length;

      for (int i = 0; i < count; i++)
        {
        var v = (double)dcwsnap.dcwvals[i].dcv;
        dcsum[0] += v;
        var i1 = (double)dcwsnap.dcwvals[i].dci;
        dcsum[1] += i1;
        kwatt += Math.Abs(v * i1);
        }
      dcwsnap.dc[0] = (float)(dcsum[0] / count);
      dcwsnap.dc[1] = (float)(dcsum[1] / count);
      dcwsnap.kwatt = ((float)(kwatt / count)) / 1000.0f;
      // A second pass is needed because the deviations use the means computed in the first.
      for (int i = 0; i < count; i++)
        {
        var diffk0 = (double)dcwsnap.dcwvals[i].dcv - dcwsnap.dc[0];
        acsumsq[0] += diffk0 * diffk0;
        var diffk1 = (double)dcwsnap.dcwvals[i].dci - dcwsnap.dc[1];
        acsumsq[1] += diffk1 * diffk1;
        }
        dcwsnap.ac[0] = (float)Math.Sqrt(acsumsq[0] / count);
        dcwsnap.ac[1] = (float)Math.Sqrt(acsumsq[1] / count);
      // Below the minimum mean the percent would be meaningless or huge, so float.MaxValue marks
      // it as no value, which the grid shows blank.
      if (Math.Abs(dcwsnap.dc[0]) > MeterForm.RIPPLE_DCVAVG_MIN)
        {
        dcwsnap.ripple[0] = (float)(Math.Abs(dcwsnap.ac[0] / dcwsnap.dc[0]) * 100.0);
        }
      else
        {
        dcwsnap.ripple[0] = float.MaxValue;
        }
      if (Math.Abs(dcwsnap.dc[1]) > MeterForm.RIPPLE_DCIAVG_MIN)
        {
        dcwsnap.ripple[1] = (float)(Math.Abs(dcwsnap.ac[1] / dcwsnap.dc[1]) * 100.0);
        }
      else
        {
        dcwsnap.ripple[1] = float.MaxValue;
        }
      }

    //--------------------------------------------------------------------------------
    public static int DCWConnect(ref G3Client g3c, string ipaddr)
      {
      g3c.SetIPAddress(ipaddr);
      g3c.SetPort(m_DCWPort);
      if (g3c.Connect() < 0)
        {
        return -1;
        }
      return 0;
      }

    //........................................................
    private static byte[] GetBytes<T>(T data)
      {
      int ssize = Marshal.SizeOf(data);
      byte[] bytes = new byte[ssize];
      IntPtr ptr = Marshal.AllocHGlobal(ssize);
      Marshal.StructureToPtr(data, ptr, true);
      Marshal.Copy(ptr, bytes, 0, ssize);
      Marshal.FreeHGlobal(ptr);
      return bytes;
      }

    //..................................................................
    private static t GetObject<t>(byte[] data)
      {
      GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
      t obj = (t)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(t));
      handle.Free();
      return obj;
      }

    //...............................................................
    public static int GetDCWSnapshot(G3Client g3c, uint pid, ref DCW_VALS []dcwsnap, ref int stat)
      {
      stat = -1;
      dcwsnap = null;
      byte[] bytes = DCWSnapshotForm.GetBytes(new DCWMSG_TAKE_SNAPSHOT
        {
        cmd = CMD_GET_DCWSNAPSHOT,
        dsz = 0
        });
      if (g3c.Write(bytes, bytes.Length) < 0)
        {
        return -1;
        }
      // ---- Length
      bytes = new byte[4];
      if (g3c.Read(bytes, bytes.Length) < 0)
        {
        return -1;
        }

      // The length used is taken from this second four-byte read, whose result is not checked.
      g3c.Read(bytes, bytes.Length);
      // Little-endian length: bytes 0x10, 0x02, 0x00, 0x00 give 16 + 512 = 528.
      int len = bytes[0] + (bytes[1] << 0x08) + (bytes[2] << 0x10) + (bytes[3] << 0x18);

      bytes = new byte[len];
      if (g3c.Read(bytes, len) < 0)
        {
        return -1;
        }
      DCWMSG_GET_DCWSNAPSHOT_RESP resp = DCWSnapshotForm.GetObject<DCWMSG_GET_DCWSNAPSHOT_RESP>(bytes);
      stat = resp.stat;
      if (stat < 0)
        {
        dcwsnap = null;
        }
      else
        {
        dcwsnap = resp.dcwvals;
        }
      return 0;
      }

    //.............................................................
    public static int GetDCWDispVals(G3Client g3c, ref float []vals, ref int stat)
      {
      stat = -1;
      byte[] bytes = DCWSnapshotForm.GetBytes(new DCWMSG_TAKE_SNAPSHOT
        {
        cmd = CMD_GET_DISPALS,
        dsz = 0
        });
      if (g3c.Write(bytes, bytes.Length) < 0)
        {
        return -1;
        }
      // ---- Length
      bytes = new byte[4];
      if (g3c.Read(bytes, bytes.Length) < 0)
        {
        return -1;
        }

      g3c.Read(bytes, bytes.Length);
      int len = bytes[0] + (bytes[1] << 0x08) + (bytes[2] << 0x10) + (bytes[3] << 0x18);

      bytes = new byte[len];
      if (g3c.Read(bytes, len) < 0)
        {
        return -1;
        }
      DCWMSG_GET_DISPVALS_RESP resp;
      resp = DCWSnapshotForm.GetObject<DCWMSG_GET_DISPVALS_RESP>(bytes);
      stat = resp.stat;
      vals = resp.vals;
      return 0;
      }


    //................................................................
    private static void TakeSnapshotThread(object o)
      {
      DCWSnapshotItem dcwsnap = (DCWSnapshotItem)o;
      dcwsnap.dcwvals = null;
      dcwsnap.connected = false;
      dcwsnap.complete = false;
      G3Client g3c = new G3Client();

      if (DCWConnect(ref g3c, dcwsnap.ipaddr) < 0)
        {
        dcwsnap.error = MainForm.COMM_ERROR;
        dcwsnap.retstat = G3Commands.ReturnCodes.CONNECT_FAILED;
        dcwsnap.complete = true;
        dcwsnap.ethactive = false;
        return;
        }

      // This flag tells TakeSnapshot that this peripheral is ready for the simultaneous start.
      dcwsnap.connected = true;

      // Spins until every selected peripheral has connected so all snapshots are requested at
      // nearly the same moment.
      while (!gosnapshot)
        {
        Thread.Sleep(0);
        }
      int stat = 0;
      if (GetDCWSnapshot(g3c, dcwsnap.pid, ref dcwsnap.dcwvals, ref stat) < 0)
        {
        g3c.Disconnect();
        dcwsnap.error = "Comm Error";
        dcwsnap.retstat = G3Commands.ReturnCodes.WRITE_FAILED;
        dcwsnap.complete = true;
        return;
        }
      g3c.Disconnect();
      dcwsnap.connected = false;

      if (dcwsnap.dcwvals != null)
        {
        ComputeDCWVals(dcwsnap);
        }

      // A negative peripheral status marks the link as failed in the grid even though the exchange
      // itself worked.
      dcwsnap.ethactive = stat >= 0 ? true : false;

      dcwsnap.complete = true;
      dcwsnap.error = "";
      dcwsnap.retstat = G3Commands.ReturnCodes.OK;
      }


    //.................................................................
    private static bool TakeSnapshot()
      {
      G3Client g3c = new G3Client();

      if (MainMenu.Connect(ref g3c) < 0)
        {
        m_LastError = MainForm.COMM_ERROR;
        return false;
        }

      // The main unit's time becomes the timestamp of every snapshot in this round.
      MSG_GET_TIME gt = new MSG_GET_TIME();
      G3Commands g3cmds;
      g3cmds = new G3Commands();
      G3Commands.ReturnCodes rc = g3cmds.GetTime(g3c, ref gt);
      if (rc != G3Commands.ReturnCodes.OK)
        {
        MainMenu.Disconnect(ref g3c);
        m_LastError = G3Commands.GetErrString(rc);
        return false;
        }
      MainMenu.Disconnect(ref g3c);

      // Kick off each getting thread
      gosnapshot = false;
      // Works on a copy so concurrent list changes under m_ListLock cannot disturb the loops; the
      // items themselves are shared.
      List<DCWSnapshotItem> snaplist;
      lock (m_ListLock)
        {
        snaplist = new List<DCWSnapshotItem>(m_DCWSnapshotList);
        }
      for (var i = 0; i < snaplist.Count; i++)
        {
        int stat = 0;
        // Addresses are refreshed for every item, selected or not; the return value is not
        // checked, so a failed lookup leaves the previous address.
        GetPerIPAddr(snaplist[i].pid, ref snaplist[i].ipaddr, ref stat);
        if (snaplist[i].selected)
          {
          snaplist[i].complete = false;
          snaplist[i].thread = new Thread(TakeSnapshotThread);
          snaplist[i].thread.Start(snaplist[i]);
          snaplist[i].dt = SiteAnalyzer.Utils.Time_T2DateTime(gt.montime);
          }
        else
          {
          // Unselected items count as complete so neither wait loop waits on them.
          snaplist[i].complete = true;
          }
        }

      // wait until all are connected
      while (true)
        {
        bool allconnected = true;
        for (var i = 0; i < snaplist.Count; i++)
          {
          if (snaplist[i].selected)
            {
            if (!snaplist[i].connected && !snaplist[i].complete)
              {
              allconnected = false;
              }
            }
          }
        if (allconnected)
          {
          break;
          }
        Thread.Sleep(10);
        }

      // all connected
      gosnapshot = true;

      // wait until all have completed
      while (true)
        {
        bool allcomplete = true;
        for (var i = 0; i < snaplist.Count; i++)
          {
          if (snaplist[i].thread != null)
            {
            if (!snaplist[i].complete)
              {
              allcomplete = false;
              break;
              }
            else
              {
              snaplist[i].thread = null;
              }
            }
          }
        if (allcomplete)
          {
          break;
          }
        Thread.Sleep(10);
        }
      return true;
      }
    #endregion
    //--------------------------------------------------------------------------------------------------
    #region Buttons
    private delegate void SetModeCallback(bool continuous);
    /// <summary>
    /// Switches between continuous and one-shot mode and updates button states; calls from other
    /// threads are sent to the UI thread. Storing snapshots and typing a field note are allowed
    /// only in one-shot mode, when the field notes feature is available and data has been drawn.
    /// </summary>
    public void SetMode(bool continuous)
      {
      if (butContinuous.InvokeRequired)
        {
        SetModeCallback d = new SetModeCallback(SetMode);
        try
          {
          this.Invoke(d, new object[] { continuous });
          }
        catch (ObjectDisposedException eo)
          {
          return;
          }
        return;
        }
      if (continuous)
        {
        m_cancel = false;
        // The button shows the mode a click would switch to.
        butContinuous.Text = "One-Shot";
        }
      else
        {
        m_cancel = true;
        butContinuous.Text = "Continuous";
        }
      m_Continuous = continuous;
      butSnapshot.Enabled = !m_Continuous;
      butContinuous.Enabled = true;

      butStoreSnapshot.Enabled = (!m_Continuous && FieldNotesForm.FeatureAvail() && m_havedata);
      txtFieldNote.Enabled = (!m_Continuous && FieldNotesForm.FeatureAvail() && m_havedata);
      }


    /// <summary>
    /// Background loop for continuous mode: every 800 ms, while continuous mode is on, the main
    /// unit is connected and no download runs, it takes a snapshot and redraws the first form
    /// instance.
    /// </summary>
    public static void SnapshotThread()
      {
      m_running = true;
      while (!m_threadexit)
        {
        if (m_Continuous && MainMenu.Connected())
          {
          if (!MainMenu.Downloading())
            {
            if (TakeSnapshot())
              {
              m_this.FillChart();
              }
            }
          }
        m_cancel = false;
        Thread.Sleep(800);
        }
      m_running = false;
      }
    #endregion
    //........................................................................................................
    #region Event Handlers
    private void butCapture_Click(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
      {
      // Renders the whole chart panel, including title, field note and grid, into a 32-bit bitmap
      // that the picture button saves by the chosen method.
      Rectangle rect = new Rectangle(panel1.Location.X, panel1.Location.Y, panel1.Width, panel1.Height);
      Bitmap bm = new Bitmap(rect.Width, rect.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
      panel1.DrawToBitmap(bm, new Rectangle(0, 0, panel1.Width, panel1.Height));

      butCapture.SaveBitmap(bm, e.SavingType);
      }
    private void butCapture_SaveTypeChanged(object sender, NorvoRoFunctions.PictureButton.PictureButtonEventArgs e)
      {
      // Remembers the chosen save method across the application.
      MainForm.SetPicSaveType(butCapture.SavingType);
      }

    private void DCWSnapshotForm_Load(object sender, EventArgs e)
      {
      }

    /// <summary>
    /// Layout is recomputed on every paint, so resizes and mode changes take effect on the next
    /// repaint.
    /// </summary>
    private void DCWSnapshotForm_Paint(object sender, PaintEventArgs e)
      {
      DrawForm();
      }

    private void DCWSnapshotForm_Resize(object sender, EventArgs e)
      {
      // Invalidating children too makes the form and its controls repaint, which reruns DrawForm.
      this.Invalidate(true);
      }

    private void DCWSnapshotForm_Scroll(object sender, ScrollEventArgs e)
      {
      this.Invalidate(true);
      }

    /// <summary>
    /// One-shot snapshot on the UI thread; does nothing when no peripheral is selected and shows
    /// the main-unit error when TakeSnapshot fails.
    /// </summary>
    private void butSnapshot_Click(object sender, EventArgs e)
      {
      if (listDCWPeriphs.SelectedIndex < 0)
        {
        return;
        }
      Cursor saveCursor = this.Cursor;
      this.Cursor = Cursors.WaitCursor;
      bool ret = TakeSnapshot();
      this.Cursor = saveCursor;
      if (ret)
        {
        FillChart();
        butStoreSnapshot.Enabled = FieldNotesForm.FeatureAvail();
        txtFieldNote.Enabled = FieldNotesForm.FeatureAvail();
        }
      else
        {
        butStoreSnapshot.Enabled = false;
        txtFieldNote.Enabled = false;
        MessageBox.Show(m_LastError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
      }

    private void chkDCWVolts_CheckedChanged(object sender, EventArgs e)
      {
      FillChart();
      }

    private void chkDCWAmps_CheckedChanged(object sender, EventArgs e)
      {
      FillChart();
      }

    private void butContinuous_Click(object sender, EventArgs e)
      {
      SetMode(!m_Continuous);
      }

    /// <summary>
    /// The table and selection flags must be rebuilt before FillChart so the chart and grid follow
    /// the new selection.
    /// </summary>
    private void listDCWPeriphs_SelectedIndexChanged(object sender, EventArgs e)
      {
      UpdateDCWValsTable();
      FillChart();
      }
    #endregion


    #region Annotate/Ruler Chart Functions
    private void DeleteRuler_Click(Object sender, EventArgs e)
      {
      m_DisplayRuler = false;
      c1Chart1.Invalidate();
      }

    private void EndRuler_Click(Object sender, EventArgs e)
      {
      m_RulerMode = false;
      c1Chart1.Invalidate();
      }

    /// <summary>
    /// The label belongs to the ruler, so deleting it hides both.
    /// </summary>
    private void AnnotDelete_Click(Object sender, EventArgs e)
      {
      m_DisplayRuler = false;
      c1Chart1.Invalidate();
      }

    /// <summary>
    /// Left button starts dragging the label, recording the offset between the cursor and the
    /// label's anchor pixel so HandleLabelMove keeps that offset; right button adds Delete to the
    /// menu that Ruler_MouseDown just emptied.
    /// </summary>
    private void Label_Click(MouseEventArgs e, int annotid)
      {
      if (e.Button == MouseButtons.Left)
        {
        m_AnnotMoveActive = true;
        m_AnnotMoveStart = new Point(e.X, e.Y);
        m_AnnotMoveDatX = m_AnnotDatX;
        m_AnnotMoveDatY = m_AnnotDatY;
        int xc = 0;
        int yc = 0;
        c1Chart1.ChartGroups[0].DataCoordToCoord(m_AnnotDatX, m_AnnotDatY, ref xc, ref yc);
        m_AnnotMoveOffX = e.X - xc;
        m_AnnotMoveOffY = e.Y - yc;
        return;
        }
      if (e.Button == MouseButtons.Right)
        {
        contextMenuStrip1.Items.Add("Delete", null, AnnotDelete_Click);
        }
      }

    /// <summary>
    /// Left button starts dragging the hit ruler line; right button offers End Ruler while ruler
    /// mode is on and Delete Ruler otherwise.
    /// </summary>
    private void Ruler_Click(MouseEventArgs e, int rulerid)
      {
      if (e.Button == MouseButtons.Left)
        {
        m_RulerMoveActive = true;
        m_RulerMoveID = rulerid;
        c1Chart1.Invalidate();
        return;
        }
      if (e.Button == MouseButtons.Right)
        {
        if (m_RulerMode)
          contextMenuStrip1.Items.Add("End Ruler", null, EndRuler_Click);
        else
          contextMenuStrip1.Items.Add("Delete Ruler", null, DeleteRuler_Click);
        }
      }

    /// <summary>
    /// Hit test against the label box recorded by the last DrawLabels call; returns 1 on a hit and
    /// -1 otherwise.
    /// </summary>
    private int OnLabel(int x, int y)
      {
      int boxx = m_AnnotLocX, boxy = m_AnnotLocY;
      int w = m_AnnotSize.Width;
      int h = m_AnnotSize.Height;
      if (x >= boxx && x <= boxx + w &&
          y >= boxy && y <= boxy + h)
        {
        return 1;
        }
      return -1;
      }

    /// <summary>
    /// Returns 0 or 1 when x lies within 2 pixels of that ruler line and -1 otherwise; y is
    /// ignored, so the whole line height is grabbable.
    /// </summary>
    private int OnRuler(int x, int y)
      {
      if (!m_DisplayRuler)
        return -1;

      double yv = 0.0;
      int x0 = 0;
      int y0 = 0;
      int loff = 2;
      c1Chart1.ChartGroups[0].DataCoordToCoord(m_RulerLocs[0], yv, ref x0, ref y0);
      if (x >= (x0 - loff) && x <= (x0 + loff))
        return 0;
      c1Chart1.ChartGroups[0].DataCoordToCoord(m_RulerLocs[1], yv, ref x0, ref y0);
      if (x >= (x0 - loff) && x <= (x0 + loff))
        return 1;
      return -1;
      }

    /// <summary>
    /// Measures the ruler label: width is 2 plus the wider of the bold header and the body, height
    /// is header + 1 + body + 2 + 3. A 40 x 13 header over a 20 x 13 body gives 42 x 32.
    /// </summary>
    private void GetRulerLabelSize(string strheader, string strbody, ref Size sz, ref Size szheader, ref Size szbody)
      {
      TextFormatFlags flags = TextFormatFlags.TextBoxControl;
      Font f = new Font(m_LabelFont, FontStyle.Bold);
      szheader = TextRenderer.MeasureText(strheader, f, szheader, flags);
      szbody = TextRenderer.MeasureText(strbody, m_LabelFont, szbody, flags);
      int height = 3;
      int sep = 2;
      sz.Height = szheader.Height + 1 + szbody.Height + sep + height;
      sz.Width = sep;
      if (szheader.Width > szbody.Width)
        {
        sz.Width += szheader.Width;
        }
      else
        {
        sz.Width += szbody.Width;
        }
      }

    private void StartRuler_Click(Object sender, EventArgs e)
      {
      m_RulerVal = "";
      Size szLabel = new Size();
      Size szHeader = new Size();
      Size szBody = new Size();
      GetRulerLabelSize(m_RulerVal, "", ref szLabel, ref szHeader, ref szBody);

      double xvalue = 0.0, yvalue = 0.0;
      c1Chart1.ChartGroups[0].CoordToDataCoord(m_StartLocX, m_StartLocY, ref xvalue, ref yvalue);
      m_RulerLocs[0] = m_RulerLocs[1] = xvalue;
      c1Chart1.ChartGroups[0].CoordToDataCoord(m_StartLocX + szLabel.Width / 2, m_StartLocY, ref xvalue, ref yvalue);
      m_AnnotDatX = xvalue;
      m_AnnotDatY = yvalue;

      m_RulerMode = true;
      m_DisplayRuler = true;
      m_RulerMoveID = 1;
      c1Chart1.Invalidate();
      }

    /// <summary>
    /// True when the point is inside the plot area, edges included.
    /// </summary>
    bool InChartArea(C1Chart ch, int x, int y)
      {
      int xs = ch.ChartArea.PlotArea.Location.X;
      int xe = xs + ch.ChartArea.PlotArea.Size.Width;
      int ys = ch.ChartArea.PlotArea.Location.Y;
      int ye = ys + ch.ChartArea.PlotArea.Size.Height;
      if (x < xs || x > xe || y < ys || y > ye)
        {
        return false;
        }
      return true;
      }

    /// <summary>
    /// Rebuilds the shared context menu for each click and routes it: label hits first, then ruler
    /// lines, then a right-click on a plot with series to offer starting or ending the ruler.
    /// Returns true when handled, so c1Chart1_MouseDown stops there.
    /// </summary>
    bool Ruler_MouseDown(MouseEventArgs e)
      {
      // The Y-range menu's items are disposed too: a text box only removed from the menu is still painted.
      while (contextMenuStrip1.Items.Count > 0)
        contextMenuStrip1.Items[0].Dispose();
      contextMenuStrip1.AutoSize = true;
      contextMenuStrip1.ShowImageMargin = false;
      contextMenuStrip1.ShowCheckMargin = false;
      Color br;
      br = new Color();
      br = Color.FromArgb(240, 240, 240);
      contextMenuStrip1.BackColor = br;

      int annotno = OnLabel(e.X, e.Y);
      int rulerno = OnRuler(e.X, e.Y);
      if (annotno >= 0)
        {
        Label_Click(e, annotno);
        return true;
        }

      if (rulerno >= 0)
        {
        Ruler_Click(e, rulerno);
        return true;
        }

      if (e.Button == MouseButtons.Right &&
        InChartArea(c1Chart1, e.X, e.Y) && (c1Chart1.ChartGroups[0].ChartData.SeriesList).Count > 0)
        {
        if (m_RulerMode)
          contextMenuStrip1.Items.Add("End Ruler", null, EndRuler_Click);
        else
          {
          contextMenuStrip1.Items.Add("Start Ruler", null, StartRuler_Click);
          m_StartLocX = e.X;
          m_StartLocY = e.Y;
          }
        return true;
        }
      return false;
      }

    /// <summary>
    /// Mouse-down order: ruler and label handling, then the Y-range menu on right-click, then a
    /// left press on a chart with series starts a zoom drag.
    /// </summary>
    private void c1Chart1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
      {
      if (Ruler_MouseDown(e))
        return;

      if (e.Button == MouseButtons.Right)
        {
        if (m_YAxisRangeMenu.MouseDown(sender, e))
          {
          return;
          }
        }

      if (e.Button != MouseButtons.Left)
        {
        return;
        }

      if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
        {
        return;
        }
      int sx = c1Chart1.ChartArea.PlotArea.Location.X;
      int ex = sx + c1Chart1.ChartArea.PlotArea.Size.Width;
      double xvalue = 0.0;
      double yvalue = 0.0;
      // The press is clamped to the plot area so the zoom start is always a valid x value.
      int mouseX = e.X;
      if (mouseX < sx)
        {
        mouseX = sx;
        }
      if (mouseX > ex)
        {
        mouseX = ex;
        }
      c1Chart1.ChartGroups[0].CoordToDataCoord(mouseX, 0, ref xvalue, ref yvalue);

      ZoomStart = (float)xvalue;
      m_ZoomActive = true;
      m_ZoomEndX = m_ZoomStartX = mouseX;
      }

    /// <summary>
    /// Moves the label with the mouse, keeping it inside the plot area by half its size, and stores
    /// the result in data units so the label stays on the same data point when the axes rescale.
    /// </summary>
    private void HandleLabelMove(MouseEventArgs e)
      {
      double xvalue = 0.0, yvalue = 0.0;

      int mouseX = e.X - m_AnnotMoveOffX;
      int mouseY = e.Y - m_AnnotMoveOffY;
      c1Chart1.ChartGroups[0].CoordToDataCoord(mouseX, mouseY, ref xvalue, ref yvalue);

      int w = m_AnnotSize.Width;
      int xs = c1Chart1.ChartArea.PlotArea.Location.X + (w / 2);
      int xe = xs + c1Chart1.ChartArea.PlotArea.Size.Width - w - 1;
      int h = m_AnnotSize.Height;
      int ys = c1Chart1.ChartArea.PlotArea.Location.Y + (h / 2);
      int ye = ys + c1Chart1.ChartArea.PlotArea.Size.Height - h;

      int xc = 0;
      int yc = 0;
      c1Chart1.ChartGroups[0].DataCoordToCoord(xvalue, yvalue, ref xc, ref yc);

      if (xc < xs)
        {
        xc = xs;
        }
      else if (xc > xe)
        {
        xc = xe;
        }
      if (yc < ys)
        {
        yc = ys;
        }
      else if (yc > ye)
        {
        yc = ye;
        }

      c1Chart1.ChartGroups[0].CoordToDataCoord(xc, yc, ref xvalue, ref yvalue);
      m_AnnotMoveDatX = xvalue;
      m_AnnotMoveDatY = yvalue;
      m_AnnotDatX = m_AnnotMoveDatX;
      m_AnnotDatY = m_AnnotMoveDatY;
      c1Chart1.Invalidate();
      return;
      }

    /// <summary>
    /// Moves the active ruler line to the mouse x, kept 2 pixels inside the plot area, and rewrites
    /// the label as the distance between the lines: lines at 20.0 and 32.5 read "12.5 ms". Any text
    /// after the first line break of the old label is kept.
    /// </summary>
    private void HandleRulerMove(MouseEventArgs e)
      {
      double xvalue = 0.0, yvalue = 0.0;

      int mouseX = e.X;
      int minrangelimit = 2;
      int sx = c1Chart1.ChartArea.PlotArea.Location.X + minrangelimit;
      int ex = sx + c1Chart1.ChartArea.PlotArea.Size.Width - minrangelimit;
      if (mouseX < sx)
        {
        mouseX = sx;
        }
      else if (mouseX > ex)
        {
        mouseX = ex;
        }
      c1Chart1.ChartGroups[0].CoordToDataCoord(mouseX, e.Y, ref xvalue, ref yvalue);
      m_RulerLocs[m_RulerMoveID] = xvalue;
      string annot = m_RulerVal;
      int pos = annot.IndexOf("\r\n");
      if (pos >= 0)
        {
        annot = annot.Substring(pos);
        }
      else
        {
        annot = "";
        }
      m_RulerVal = Math.Abs(m_RulerLocs[0] - m_RulerLocs[1]).ToString("0.0") + " ms" + annot;
      c1Chart1.Invalidate();
      return;
      }

    /// <summary>
    /// Label dragging takes precedence; in ruler mode every move drags the ruler even with no
    /// button held.
    /// </summary>
    bool Ruler_MouseMove(MouseEventArgs e)
      {
      if (m_AnnotMoveActive)
        {
        HandleLabelMove(e);
        return true;
        }

      if (m_RulerMoveActive || m_RulerMode)
        {
        HandleRulerMove(e);
        return true;
        }
      return false;
      }

    /// <summary>
    /// Swaps in the grab cursor over a label or ruler line and restores the saved cursor on
    /// leaving; returns true only when the cursor should change.
    /// </summary>
    public bool AnnotCursor(MouseEventArgs e, ref Cursor c)
      {
      if (OnLabel(e.X, e.Y) >= 0 || OnRuler(e.X, e.Y) >= 0)
        {
        if (!m_HandCursor)
          {
          m_OrigCursor = c;
          c = GrabCursor;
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
      }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Ruler and label moves come first; during a zoom drag the end x is clamped to the plot area
    /// and the selection box repainted; otherwise only the cursor is updated.
    /// </summary>
    private void c1Chart1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
      {
      if (Ruler_MouseMove(e))
        return;

      if (m_ZoomActive)
        {
        int sx = c1Chart1.ChartArea.PlotArea.Location.X;
        int ex = sx + c1Chart1.ChartArea.PlotArea.Size.Width;
        if (e.X < sx)
          {
          m_ZoomEndX = sx;
          }
        else if (e.X > ex)
          {
          m_ZoomEndX = ex;
          }
        else
          {
          m_ZoomEndX = e.X;
          }
        c1Chart1.Invalidate();
        return;
        }

      Cursor c = this.Cursor;
      if (AnnotCursor(e, ref c))
        {
        this.Cursor = c;
        }
      }

    /// <summary>
    /// Ends a label or ruler drag and returns true so the zoom logic is skipped; ruler mode itself
    /// stays on until End Ruler.
    /// </summary>
    public bool Ruler_MouseUp(MouseEventArgs e)
      {
      if (m_AnnotMoveActive)
        {
        m_AnnotMoveActive = false;
        return true;
        }

      if (m_RulerMoveActive)
        {
        m_RulerMoveActive = false;
        return true;
        }

      return false;
      }

    /// <summary>
    /// Finishes a zoom drag: clamps the release to the plot area, turns the two x values into an
    /// index range of m_PtCt, pushes it onto the zoom history and redraws.
    /// </summary>
    private void c1Chart1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
      {
      if (Ruler_MouseUp(e))
        return;

      if (!m_ZoomActive)
        {
        return;
        }
      m_ZoomActive = false;

      if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
        {
        return;
        }
      if (m_PtCt == null)
        {
        return;
        }
      double xvalue = 0.0;
      double yvalue = 0.0;
      int sx = c1Chart1.ChartArea.PlotArea.Location.X;
      int ex = sx + c1Chart1.ChartArea.PlotArea.Size.Width;
      int mouseX = e.X;
      if (mouseX < sx)
        {
        mouseX = sx;
        }
      if (mouseX > ex)
        {
        mouseX = ex;
        }
      c1Chart1.ChartGroups[0].CoordToDataCoord(mouseX, 0, ref xvalue, ref yvalue);

      ZoomEnd = (float)xvalue;

      // Single Click = no value
      if (Math.Abs(ZoomStart - ZoomEnd) < 0.500)
        {
        c1Chart1.Invalidate();
        return;
        }

      // Dragging right to left is allowed; the ends are swapped.
      if (ZoomStart >= ZoomEnd)
        {
        float tmp = ZoomStart;
        ZoomStart = ZoomEnd;
        ZoomEnd = tmp;
        }
      if (ZoomStart < m_PtCt[0])
        {
        ZoomStart = m_PtCt[0];
        }

      if (ZoomEnd > m_PtCt[m_PtCt.Length - 1])
        {
        ZoomEnd = m_PtCt[m_PtCt.Length - 1];
        }

      // Determine start/end locations.
      int zstart = 0;
      int zend = int.MaxValue;
      for (var i = 0; i < m_PtCt.Length; i++)
        {
        if (m_PtCt[i] <= ZoomStart)
          {
          zstart = i;
          }
        if (m_PtCt[i] >= ZoomEnd)
          {
          zend = i;
          break;
          }
        }
      if (zend == int.MaxValue)
        {
        zend = m_PtCt.Length - 1;
        }

      // The new range goes one step past the current history position; ZoomSet drops any forward
      // entries beyond it.
      ZoomIdx++;
      ZoomSet(ZoomIdx, zstart, zend);
      FillChart();
      }

    /// <summary>
    /// Maps a data point to chart pixels through the given chart group, treating a negative group
    /// as 0; always returns 0.
    /// </summary>
    private int DataCoordToCoord(C1Chart chart, int grpidx, double dx, double dy, ref int x, ref int y)
      {
      if (grpidx < 0)
        {
        grpidx = 0;
        }
      chart.ChartGroups[grpidx].DataCoordToCoord(dx, dy, ref x, ref y);
      return 0;
      }

    /// <summary>
    /// Draws both ruler lines from the Y minimum to the Y maximum, then a double-arrowed line
    /// between them at the label's height, clamped to the plot area.
    /// </summary>
    private void DrawRulers(Graphics g)
      {
      if (!m_DisplayRuler)
        {
        return;
        }
      int x1 = 0;
      int y1 = 0;
      int x2 = 0;
      int y2 = 0;
      // The lines are shifted left by half the pen width so they are centred on the data x.
      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], c1Chart1.ChartArea.AxisY.Min, ref x1, ref y1);
      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], c1Chart1.ChartArea.AxisY.Max, ref x2, ref y2);
      g.DrawLine(m_RulerPen, x1 - m_RulerPen.Width / 2, y1, x2 - m_RulerPen.Width / 2, y2);
      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], c1Chart1.ChartArea.AxisY.Min, ref x1, ref y1);
      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], c1Chart1.ChartArea.AxisY.Max, ref x2, ref y2);

      g.DrawLine(m_RulerPen, x1 - m_RulerPen.Width / 2, y1, x2 - m_RulerPen.Width / 2, y2);

      double ay = m_AnnotDatY;

      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[0], ay, ref x1, ref y1);
      DataCoordToCoord(c1Chart1, 0, m_RulerLocs[1], ay, ref x2, ref y2);

      int h = m_AnnotSize.Height;
      int ys = c1Chart1.ChartArea.PlotArea.Location.Y + (h / 2);
      int ye = ys + c1Chart1.ChartArea.PlotArea.Size.Height - h;
      int yc = y1;
      if (yc > ye)
        {
        yc = ye;
        }
      else if (yc < ys)
        {
        yc = ys;
        }

      float wC = 2, hC = 3;

      Pen pen = new Pen(m_RulerColor);
      pen.Width = m_RulerWidth;
      pen.StartCap = System.Drawing.Drawing2D.LineCap.Custom;
      pen.CustomStartCap = new System.Drawing.Drawing2D.AdjustableArrowCap(wC, hC, false);
      pen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
      pen.CustomEndCap = new System.Drawing.Drawing2D.AdjustableArrowCap(wC, hC, false);
      int r1 = x1;
      int r2 = x2;
      // Arrows are drawn left to right whichever line is further right.
      if (x1 > x2)
        {
        r1 = x2;
        r2 = x1;
        }
      g.DrawLine(pen, r1 + m_RulerWidth, yc, r2 - m_RulerWidth * 2, yc);
      }
    /// <summary>
    /// Draws the ruler label centred on its anchor x and clamped vertically to the plot area,
    /// records the box for OnLabel, and writes the clamped position back as the new anchor.
    /// </summary>
    private void DrawLabels(Graphics g)
      {
      if (!m_DisplayRuler)
        {
        return;
        }
      Pen pen = new Pen(Color.Black, 1.0f);
      Pen penred = new Pen(Color.Red, 1.0f);

      SolidBrush brBk = new SolidBrush(Color.LightGoldenrodYellow);
      SolidBrush br = new SolidBrush(Color.Black);

      double xv = m_AnnotDatX;
      double yv = m_AnnotDatY;
      int x = 0;
      int y = 0;
      DataCoordToCoord(c1Chart1, 0, xv, yv, ref x, ref y);

      Size szLabel = new Size();
      Size szHeader = new Size();
      Size szBody = new Size();
      GetRulerLabelSize(m_RulerVal, "", ref szLabel, ref szHeader, ref szBody);
      // The measured size is saved for hit testing and drag clamping.
      int w = m_AnnotSize.Width = szLabel.Width;
      int h = m_AnnotSize.Height = szLabel.Height;

      // Location
      x -= (w / 2);

      int posx = c1Chart1.ChartArea.PlotArea.Location.X;
      int posx2 = posx + c1Chart1.ChartArea.PlotArea.Size.Width;
      int centy = h / 2;
      int posy = c1Chart1.ChartArea.PlotArea.Location.Y + centy;
      int posy2 = posy + c1Chart1.ChartArea.PlotArea.Size.Height - h;

      if (y < posy)
        {
        y = posy;
        }
      else if (y > posy2)
        {
        y = posy2;
        }

      m_AnnotLocX = x;
      m_AnnotLocY = y - h / 2;

      c1Chart1.ChartGroups[0].CoordToDataCoord(x + w / 2, y, ref xv, ref yv);
      m_AnnotDatX = xv;
      m_AnnotDatY = yv;

      g.FillRectangle(brBk, x, y - h / 2, w, h);
      g.DrawRectangle(penred, x, y - h / 2, w, h);

      Font valfont = new Font(m_LabelFont, FontStyle.Bold);
      int wpos = x;
      if (szBody.Width > szHeader.Width)
        {
        wpos += ((szBody.Width - szHeader.Width) / 2) + 2;
        }
      g.DrawString(m_RulerVal, valfont, br, new Point(wpos, y - h / 2 + 2));
      }

    /// <summary>
    /// Clips painting to the plot area so rulers and labels never spill over the axes; nothing is
    /// drawn when the chart has no series.
    /// </summary>
    private void Rulers_PaintPlotArea(PaintEventArgs e)
      {
      if (c1Chart1.ChartGroups[0].ChartData.SeriesList.Count == 0)
        {
        return;
        }
      Rectangle r = new Rectangle(c1Chart1.ChartArea.PlotArea.Location.X, c1Chart1.ChartArea.PlotArea.Location.Y,
         c1Chart1.ChartArea.PlotArea.Size.Width, c1Chart1.ChartArea.PlotArea.Size.Height);
      e.Graphics.Clip = new Region(r);
      DrawRulers(e.Graphics);
      DrawLabels(e.Graphics);
      }

    private void c1Chart1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
      {
      Rulers_PaintPlotArea(e);
      }

    /// <summary>
    /// While a zoom drag is active, draws a gray box between the press and current x across the
    /// full plot height.
    /// </summary>
    private void c1Chart1_PaintPlotArea(object sender, System.Windows.Forms.PaintEventArgs e)
      {

      if (m_ZoomActive)
        {
        Pen SelectPen = new Pen(Color.DarkGray);
        SelectPen.Width = 2;
        int xs = 0;
        if (m_ZoomStartX < m_ZoomEndX)
          {
          xs = m_ZoomStartX;
          }
        else
          {
          xs = m_ZoomEndX;
          }
        Rectangle box = new Rectangle(xs, c1Chart1.ChartArea.PlotArea.Location.Y,
          Math.Abs(m_ZoomStartX - m_ZoomEndX), c1Chart1.ChartArea.PlotArea.Size.Height);
        e.Graphics.DrawRectangle(SelectPen, box);
        }
      }

    private void c1Chart1_ShowTooltip(object sender, C1.Win.C1Chart.ShowTooltipEventArgs e)
      {

      }
    #endregion

    //----------------------------------------------------------------------------------------------------
    #region Plot Zoom Functions
    private delegate void RefreshZoomButtonsCallback();
    /// <summary>
    /// Enables the zoom buttons from the history: forward needs a later entry, back an earlier one,
    /// reset more than one entry. Calls from other threads are sent to the UI thread.
    /// </summary>
    private void RefreshZoomButtons()
      {
      if (butZoomForward.InvokeRequired)
        {
        RefreshZoomButtonsCallback d = new RefreshZoomButtonsCallback(RefreshZoomButtons);
        this.Invoke(d, new object[] { });
        return;
        }
      butZoomForward.Enabled = ZoomIdx < ZoomList.Count - 1;
      butResetZoom.Enabled = ZoomList.Count > 1;
      butZoomBack.Enabled = ZoomIdx > 0;
      }

    /// <summary>
    /// Stores a zoom range at history position idx and makes it current. Entry 0 is created as the
    /// full range if the history is empty; a position past the end appends, otherwise the entry is
    /// overwritten and all later entries dropped. With entries [full, A, B] at position 0, a new
    /// zoom replaces A and removes B.
    /// </summary>
    private void ZoomSet(int idx, int start, int end)
      {
      ZoomIdx = idx;

      if (ZoomList.Count == 0)
        {
        ZoomLoc zl = new ZoomLoc();
        zl.start = 0;
        zl.end = m_PtCt.Length - 1;
        ZoomList.Add(zl);
        }
      if (ZoomIdx >= ZoomList.Count)
        {
        ZoomLoc zl = new ZoomLoc();
        zl.start = start;
        zl.end = end;
        ZoomList.Add(zl);
        }
      else
        {
        ZoomList[ZoomIdx].start = start;
        ZoomList[ZoomIdx].end = end;

        int dif = ZoomList.Count - ZoomIdx - 1;
        if (dif > 0)
          {
          ZoomList.RemoveRange(ZoomIdx + 1, dif);
          }
        }
      ZoomStartIdx = start;
      ZoomEndIdx = end;

      RefreshZoomButtons();
      }

    /// <summary>
    /// Returns to the full range: the float.MaxValue sentinel makes FillChart use all 768 points,
    /// and ZoomSet at position 0 discards the rest of the history.
    /// </summary>
    public void ResetZoom()
      {
      ZoomStart = 0.0f;
      ZoomEnd = float.MaxValue;

      if (m_PtCt != null)
        {
        ZoomSet(0, 0, m_PtCt.Length - 1);
        return;
        }
      RefreshZoomButtons();
      }

    /// <summary>
    /// Steps back one history entry and redraws; the first entry is the limit.
    /// </summary>
    private void butZoomBack_Click(object sender, EventArgs e)
      {
      if (ZoomIdx == 0)
        return;
      ZoomIdx--;
      ZoomStartIdx = ZoomList[ZoomIdx].start;
      ZoomEndIdx = ZoomList[ZoomIdx].end;
      RefreshZoomButtons();
      FillChart();
      }

    /// <summary>
    /// Steps forward to the next history entry if there is one.
    /// </summary>
    private void butZoomForward_Click(object sender, EventArgs e)
      {
      if ((ZoomIdx + 1) >= ZoomList.Count)
        return;
      ZoomIdx++;
      ZoomStartIdx = ZoomList[ZoomIdx].start;
      ZoomEndIdx = ZoomList[ZoomIdx].end;
      RefreshZoomButtons();
      FillChart();
      }

    private void butResetZoom_Click(object sender, EventArgs e)
      {
      ResetZoom();
      FillChart();
      }

    #endregion

    //--------------------------------------------------------------------------------------------------
    #region Grid Functions
    private void DrawPeriphID(OwnerDrawCellEventArgs e)
      {
      // Grid column 1 holds the serial number, which is matched against the items as a string.
      string pid = (string)gridPeripherals.Rows[e.Row][1];
      int idx = -1;
      for (int i = 0; i < m_DCWSnapshotList.Count; i++)
        {
        if (m_DCWSnapshotList[i].pid.ToString() == pid)
          {
          idx = i;
          break;
          }
        }
      if (idx < 0)
        {
        return;
        }
      if (!m_DCWSnapshotList[idx].ethactive)
        {
        e.Handled = true;
        e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(255, Color.FromArgb(PERIPH_BLUE))), e.Bounds);
        e.DrawCell(DrawCellFlags.Content);
        e.DrawCell(DrawCellFlags.Border);
        }
      }

    /// <summary>
    /// Draws a numeric cell from the item's live values rather than the table text, using the
    /// column's decimal-place setting. A placeholder of float.MaxValue or float.MinValue, or a row
    /// without a matching item, leaves a blank bordered cell.
    /// </summary>
    private void DrawPeriphVal(OwnerDrawCellEventArgs e)
      {
      e.Handled = true;
      // Find PeriphID
      string pid = (string)gridPeripherals.Rows[e.Row][1];
      int idx = -1;
      for (int i = 0; i < m_DCWSnapshotList.Count; i++)
        {
        if (m_DCWSnapshotList[i].pid.ToString() == pid)
          {
          idx = i;
          break;
          }
        }
      if (idx < 0)
        {
        e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
        e.DrawCell(DrawCellFlags.Border);
        return;
        }

      // SnapshotVal
      var valflt = Convert.ToSingle(gridPeripherals.Rows[e.Row][e.Col]);
      bool noval = false;
      if (valflt == float.MaxValue || valflt == float.MinValue)
        {
        noval = true;
        }

      Brush textbrush = new SolidBrush(Color.Black);
      if (noval)
        {
        e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
        e.DrawCell(DrawCellFlags.Border);
        return;
        }

      StringFormat sf = new StringFormat();
      sf.LineAlignment = StringAlignment.Center;
      sf.Alignment = StringAlignment.Center;

      string fmtstr = "0";
      // Grid columns 4 to 10 map to m_NumDigs entries 0 to 6; two digits give the format "0.00"
      // and zero digits give "0".
      int colptr = e.Col - 4;
      if (m_NumDigs[colptr] > 0)
        {
        fmtstr += ".";
        for (int i = 0; i < m_NumDigs[colptr]; i++)
          {
          fmtstr += "0";
          }
        }

      e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
      if (e.Col == 4)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].dc[0].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 5)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].ac[0].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 6)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].ripple[0].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 7)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].dc[1].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 8)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].ac[1].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 9)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].ripple[1].ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      else if (e.Col == 10)
        {
        e.Graphics.DrawString(m_DCWSnapshotList[idx].kwatt.ToString(fmtstr), gridPeripherals.Font, textbrush, e.Bounds, sf);
        }
      e.DrawCell(DrawCellFlags.Border);
      }

    /// <summary>
    /// The header row and the Note and Time columns use default drawing; serial and value cells are
    /// owner-drawn. An exception from a value cell, such as a value that cannot convert to float,
    /// leaves the cell blank instead of failing the paint.
    /// </summary>
    private void gridPeripherals_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
      {
      e.Handled = false;
      if (e.Row == 0)
        {
        return;
        }
      // PeriphID
      if (e.Col == 1)
        {
        DrawPeriphID(e);
        }
      // SnapshotValsCols
      else if (e.Col > 3 && gridPeripherals.Rows[e.Row][e.Col] != null)
        {
        try
          {
          DrawPeriphVal(e);
          }
        catch  (Exception)
          {
          e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);
          e.DrawCell(DrawCellFlags.Border);
          }
        }
      }

    /// <summary>
    /// Double-clicking a value column cycles its decimal places 1, 2, 3, 4, 0 and repaints.
    /// </summary>
    private void gridPeripherals_DoubleClick(object sender, EventArgs e)
      {
      HitTestInfo ht = gridPeripherals.HitTest();
      if (ht.Column >= 4)
        {
        int colptr = ht.Column - 4;
        m_NumDigs[colptr]++;
        if (m_NumDigs[colptr] > 4)
          {
          m_NumDigs[colptr] = 0;
          }
        }
      gridPeripherals.Invalidate();
      }
    #endregion

    /// <summary>
    /// Stores each selected peripheral's last snapshot on the main unit over one connection,
    /// stopping at the first command failure. Each stored snapshot with a non-negative status also
    /// gets the typed field note, linked by the note number the store returns, when the GUI is
    /// connected.
    /// </summary>
    private void butStoreSnapshot_Click(object sender, EventArgs e)
      {
      G3Client g3c = new G3Client();

      if (MainMenu.Connect(ref g3c) < 0)
        {
        return;
        }

      for (var i = 0; i < m_DCWSnapshotList.Count; i++)
        {
        if (!listDCWPeriphs.SelectedItems.Contains(m_DCWSnapshotList[i].pid.ToString()))
          {
          continue;
          }

        //........................
        int stat = 0;
        int fieldnote = 0;
        var v = m_DCWSnapshotList[i];
        G3Commands g3cmds;
        g3cmds = new G3Commands();
        if (g3cmds.StoreDCWSnapshot(g3c, v.pid,
          v.dt, v.dcwvals, ref stat, ref fieldnote) != G3Commands.ReturnCodes.OK)
          {
          MainMenu.Disconnect(ref g3c);
          return;
          }
        // Text goes in for all Snapshots.
        if (stat >= 0 && MainForm.GUIConnected())
          {
          MainForm.m_FieldNotesForm.AddFieldNote(v.dt, fieldnote, txtFieldNote.Text);
          }
        }
      MainMenu.Disconnect(ref g3c);
      }

    private void chkDisplayFN_CheckedChanged(object sender, EventArgs e)
      {
      DrawForm();
      }

    private void txtFieldNote_Leave(object sender, EventArgs e)
      {
      // Copies the note into the panel label so it appears on screen and in captures when Display
      // is checked.
      labFieldNote.Text = "Field Note: " + txtFieldNote.Text;
      }

    /// <summary>
    /// A left click on a serial cell sets the grid tooltip to the serial number and whether
    /// ethernet communication worked.
    /// </summary>
    private void gridPeripherals_MouseDown(object sender, MouseEventArgs e)
      {
      // Display tool tip
      if (e.Button == MouseButtons.Left)
        {
        HitTestInfo ht = gridPeripherals.HitTest(e.Location);
        if (ht.Row >= 1 && ht.Column == 1)
          {
          string pid = (string)gridPeripherals.Rows[ht.Row][1];
          int idx = -1;
          for (int i = 0; i < m_DCWSnapshotList.Count; i++)
            {
            if (m_DCWSnapshotList[i].pid.ToString() == pid)
              {
              idx = i;
              break;
              }
            }
          if (idx < 0)
            {
            return;
            }
          string tooltip = pid + "\r\n";
          if (m_DCWSnapshotList[idx].ethactive)
            {
            tooltip += "Eth Comms: Good";
            }
          else
            {
            tooltip += "Eth Comms: Fail";
            }
          toolTip1.SetToolTip(gridPeripherals, tooltip);
          }
        }
      }

    /// <summary>
    /// The tooltip is cleared once the mouse moves off the serial column or onto the header row.
    /// </summary>
    private void gridPeripherals_MouseMove(object sender, MouseEventArgs e)
      {
      HitTestInfo ht = gridPeripherals.HitTest(e.Location);
      if (ht.Row == 0 || ht.Column != 1)
        {
        toolTip1.SetToolTip(gridPeripherals, "");
        }
      }
    }
  }
