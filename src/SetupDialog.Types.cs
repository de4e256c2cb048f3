using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Classic;
using IPAddressControlLib; //Wildcard import allows us to use IPAddressControl

namespace AlveLix
{
  public partial class SetupDialog : Form
  {
    /// <summary>
    /// Single instance kept so static callbacks can reach the open dialog from other threads.
    /// </summary>
    private static SetupDialog m_this = null;
    /// <summary>
    /// Matches the signature used to update one site list cell through Invoke when called off the
    /// UI thread.
    /// </summary>
    private delegate void SetSiteListItemCallback(int row, int col, string val);
    /// <summary>
    /// Values are written as integers, so existing numbers must not be renumbered; add new probes
    /// at the end.
    /// </summary>
    public enum CurrProbeType
    {
      PROBE_AEMC = 0,
      PROBE_3000AMP = 1,
      PROBE_6000AMP = 2,
      PROBE_DIGINT = 3,
      PROBE_DCVOLTS = 4,
      PROBE_DCA_2000 = 5,
      PROBE_DCA_4000 = 6,
      PROBE_10A_AEMC = 7,
      PROBE_GEN3_ROPE = 8,
      PROBE_1000A_AEMC = 9,
    }
    //Site Control info
    private static DataTable PeriphTable = null;
    private static string[] m_SiteList = null;
    /// <summary>
    /// Column headings for PeriphTable, in display order.
    /// </summary>
    private static string[] PeriphCols =
{
      "Chan", "Serial #", "Note", "Type", "Reading"
};
    /// <summary>
    /// One peripheral's type code and its reading strings, one per displayed value.
    /// </summary>
    public class PeriphReading
    {
      public int ptype;
      public List<string> vals;
    };
    /*******************************************************************/
    /* Control stuff requires a delegate and invoke since we are
     * 
     * accessing controls created on another thread...
     */
    private delegate bool UpdateLogsFreeCallback();
  }

}//namespace
