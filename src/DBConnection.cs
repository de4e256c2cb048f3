/*
 * Wraps one shared SQL Server connection and offers static lookups and updates over site,
 * inventory, client, notes and monitor tables, returning a DataTable, a scalar or nothing. The
 * connection opens lazily: most methods call InitDB while the shared flag is false, and return
 * null, 0, false or DateTime.MinValue if it is still down. Each query runs inside a do/while whose
 * condition is a Retry/Cancel dialog. Success returns or breaks before the dialog is shown; an
 * exception is printed to the console, and the continue jumps straight to that dialog, so the user
 * chooses whether to run the query again. One instance pair, GetDataSetFromSQL then Update, keeps
 * an adapter and DataSet in fields so that edits to a loaded table can be written back.
 */
using System;
using System.Data;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Text;

namespace AlveLix
{
    /// <summary>
    /// Holds all state in static fields except the adapter/DataSet pair used by GetDataSetFromSQL
    /// and Update, so every caller shares one connection and one connected flag.
    /// </summary>
    class DBConnection
    {
        /// <summary>
        /// Uses Windows integrated authentication (Trusted_Connection) and a 5-second login
        /// timeout, so a failed Open returns quickly to the retry prompt in InitDB.
        /// </summary>
        public const string ConnectionString = "Server=dbserver.example\\SQLEXPRESS;Database=SQL_RxBackEnd;Trusted_Connection=True;Connection Timeout=5";

        /// <summary>
        /// The single connection that every command in this class runs on; InitDB opens it once and
        /// nothing here closes it.
        /// </summary>
        static SqlConnection m_dbcon = new SqlConnection();
        /// <summary>
        /// Becomes true only after Open succeeds in InitDB; InitDB is also the only place that sets
        /// it back to false, before each new attempt.
        /// </summary>
        static bool m_Connected = false;

        public static bool Connected()
        {
            return m_Connected;
        }

        /// <summary>
        /// Pings the server host first, then opens the shared connection. A failed ping raises no
        /// exception, so control falls through to the Retry/Cancel dialog. A throwing ping or Open
        /// is logged and reaches the same dialog. Cancel leaves m_Connected false, and callers
        /// treat that as "no database".
        /// </summary>
        public static void InitDB()
        {
            string strConnection = ConnectionString;

            // test connection to SQL Server
            m_Connected = false;

            // Pinging first means an unreachable host fails within the short ping timeout instead
            // of waiting for the connection timeout.
            Ping pingSender = new Ping();
            // The same string serves as the ping target and as the ASCII payload bytes sent in the
            // echo request.
            string data = "dbserver.example";
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Ping timeout in milliseconds, so each attempt waits at most 0.3 s for a reply.
            int timeout = 300;
            // Time-to-live of 64 hops, with the don't-fragment flag set.
            PingOptions options = new PingOptions(64, true);
            do
            {
                try
                {
                    PingReply reply = pingSender.Send(data, timeout, buffer, options);
                    if (reply.Status == IPStatus.Success)
                    {
                        m_dbcon.ConnectionString = strConnection;
                        m_dbcon.Open();
                        m_Connected = true;
                        // Leaves the loop without showing the retry dialog.
                        break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            } while (MessageBox.Show("Unable to connect to SQL Server. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
        }

        /// <summary>
        /// Runs a stored procedure with the index as its only parameter and returns its result set.
        /// It returns null when no connection can be made or the user cancels after an error.
        /// </summary>
        public static DataTable GetDistrictManagerByID(int DMIndex)
        {
            // The first check may trigger a connection attempt; the second returns at once if that
            // attempt was cancelled, so the query never runs on a closed connection.
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand("GetDistrictManagerByID", m_dbcon) { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@DMIndex", DMIndex);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    // In a do/while, continue jumps to the loop condition, so the retry dialog is
                    // shown and Retry runs the whole query again with a fresh table.
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetDistrictManagerByID. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        public static DataTable GetClientCompanys(bool NotObsolete)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    string strsql;
                    strsql = "SELECT * FROM Clients WHERE ((@NotObsolete =1 AND Obsolete=0) ";
                    strsql += "OR @NotObsolete=0 ) ";
                    strsql += "ORDER BY [Client Company], [ClientID]";
                    SqlCommand cmd = new SqlCommand(strsql, m_dbcon);
                    cmd.Parameters.AddWithValue("@NotObsolete", NotObsolete);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetClientCompanys. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        /// <summary>
        /// Returns the PermInstallTable rows whose SiteNumber equals the id, ordered by SiteDir; an
        /// empty table means no match, not an error.
        /// </summary>
        public static DataTable GetWeeksFromSiteID(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM PermInstallTable WHERE ([SiteNumber]=@siteid) " +
                        "ORDER BY [SiteDir]", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetWeeksFromSiteID. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        /// <summary>
        /// Returns the Site Registration row or rows for one registration number; callers check
        /// Rows.Count, because no match gives an empty table.
        /// </summary>
        public static DataTable GetSiteFromID(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Site Registration] WHERE ([Site Registration #]=@siteid)", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetSiteFromID. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        /// <summary>
        /// Same pattern against SiteRegistrationExt keyed by SiteID, the table that SetReportCount
        /// writes to.
        /// </summary>
        public static DataTable GetSiteExtFromID(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [SiteRegistrationExt] WHERE ([SiteID]=@siteid)", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetSiteExtFromID. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        /// <summary>
        /// Runs arbitrary SQL text and stores both the adapter and the filled DataSet in instance
        /// fields, so a later Update on the same instance can write changes back. Each call
        /// replaces the previous adapter and DataSet.
        /// </summary>
        public DataSet GetDataSetFromSQL(string strsql, string strtable)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);

            do
            {
                try
                {
                    m_SQLDataAdapter = new SqlDataAdapter(strsql, m_dbcon);
                    // The builder attaches to the adapter and supplies the INSERT/UPDATE/DELETE
                    // commands that Update needs. It derives them from the SELECT, so the query
                    // must return a single table with a key for updates to be generated.
                    SqlCommandBuilder cbuilder = new SqlCommandBuilder(m_SQLDataAdapter);
                    m_DataSet = new DataSet();
                    m_SQLDataAdapter.Fill(m_DataSet, strtable);
                    return (m_DataSet);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetDataSetFromSQL. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }

        /// <summary>
        /// Pushes added, changed and deleted rows of the named table through the stored adapter.
        /// GetDataSetFromSQL must run first on this instance; otherwise the adapter and DataSet are
        /// the empty ones created with the fields.
        /// </summary>
        public void Update(string strtable)
        {
            m_SQLDataAdapter.Update(m_DataSet, strtable);
        }

        #region Member Data
        /// <summary>
        /// Per-instance adapter; a new one, bound to the shared connection, is assigned on each
        /// GetDataSetFromSQL call.
        /// </summary>
        SqlDataAdapter m_SQLDataAdapter = new SqlDataAdapter();
        DataSet m_DataSet = new DataSet();
        #endregion

        /// <summary>
        /// Lists the Site ML Table rows for a serial number, joined to their site registration,
        /// ordered by Site Reg Number ascending. GetLastSiteIDFromSerNum relies on the last row
        /// having the highest number.
        /// </summary>
        public static DataTable GetMLHistFromSerNum(string sernum)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);

            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Site ML Table] LEFT JOIN [Site Registration] " +
                        "ON [Site ML Table].[Site Reg Number] = [Site Registration].[Site Registration #] " +
                        "WHERE (([Site ML Table].[Item Serial #]=@sernum) And ([Site Registration].OrigSiteNum=@origsitenum)) " +
                        "ORDER BY [Site ML Table].[Site Reg Number]", m_dbcon);
                    cmd.Parameters.AddWithValue("@sernum", sernum);
                    // Filtering on OrigSiteNum=0 in the WHERE clause also drops ML rows that have
                    // no matching registration, because the joined NULL never equals 0.
                    cmd.Parameters.AddWithValue("@origsitenum", 0);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetMLHistFromSerNum. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }
        /// <summary>
        /// Returns the Site Location of the first inventory row for the serial, or 0 when there is
        /// no connection or the user cancels. If no row matches, Rows[0] throws and the retry
        /// dialog is shown.
        /// </summary>
        public static int GetSiteLocFromInv(string sernum)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (0);
            DataTable dt = new DataTable("");
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Inventory] WHERE ([Serial Number]=@sernum)", m_dbcon);
                    cmd.Parameters.AddWithValue("@sernum", sernum);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (Convert.ToInt32(dt.Rows[0]["Site Location"]));
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetSiteLocFromInv. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (0);
        }

        /// <summary>
        /// Returns CalDueDate from the first matching inventory row. It gives DateTime.MinValue
        /// when nothing matches, with no dialog, and also when disconnected or cancelled, so
        /// callers must treat MinValue as "unknown".
        /// </summary>
        public static DateTime GetCalDueDate(string sernum)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return DateTime.MinValue;
            DataTable dt = new DataTable("");

            // set expiration date to invalid
            DateTime dtd = DateTime.MinValue;
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Inventory] WHERE ([Serial Number]=@sernum)", m_dbcon);
                    cmd.Parameters.AddWithValue("@sernum", sernum);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    // Only this row check lets a missing serial return quietly instead of going to
                    // the retry dialog.
                    if (dt.Rows.Count > 0)
                        dtd = Convert.ToDateTime(dt.Rows[0]["CalDueDate"]);
                    return dtd;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetCalExpDate. Try Again?", 
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return DateTime.MinValue;
        }
        /// <summary>
        /// Returns Last Calibration Date for the serial. Unlike GetCalDueDate it indexes row 0
        /// without checking, so a missing serial goes to the retry dialog, and Cancel yields
        /// DateTime.MinValue.
        /// </summary>
        public static DateTime GetInventoryCalDate(string sernum)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return DateTime.MinValue;
            DataTable dt = new DataTable("");
            // new DateTime() is the same value as DateTime.MinValue.
            DateTime dtd = new DateTime();
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Inventory] WHERE ([Serial Number]=@sernum)", m_dbcon);
                    cmd.Parameters.AddWithValue("@sernum", sernum);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    dtd = Convert.ToDateTime(dt.Rows[0]["Last Calibration Date"]);
                    return dtd;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetInventoryCalDate. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return DateTime.MinValue;
        }

        /// <summary>
        /// Prefers the inventory's current location and falls back to the history. It returns -1
        /// only when the history query gives null, which means no connection or a cancelled retry.
        /// </summary>
        public static int GetLastSiteIDFromSerNum(string sernum)
        {
            DataTable dt = GetMLHistFromSerNum(sernum);
            if (dt == null)
                return (-1);
            int siteid = GetSiteLocFromInv(sernum);
            // GetSiteLocFromInv reports failure or no location as 0, which triggers the fallback.
            // Example: location 0 with history reg numbers 12 and 37 → 37, the last row in
            // ascending order.
            if ((siteid <= 0) && (dt.Rows.Count > 0))
                siteid = Convert.ToInt32(dt.Rows[dt.Rows.Count - 1]["Site Reg Number"]);
            return (siteid);
        }

        /// <summary>
        /// Returns a one-column table of serial numbers. It keeps only items at the site whose
        /// inventory Equipment Type is "Monitor" and whose Model does not match either LIKE
        /// pattern.
        /// </summary>
        public static DataTable GetMonitorListFromSiteID(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return null;
            DataTable dtsermon = new DataTable("");
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT [Site ML Table].[Item Serial #] FROM [Site ML Table] INNER JOIN Inventory " +
                        "ON [Site ML Table].[Item Serial #] = Inventory.[Serial Number] " +
                        "WHERE (((Inventory.[Equipment Type])=@eqtype) AND (Inventory.Model Not Like @model1) AND (Inventory.Model Not Like @model2) AND (([Site ML Table].[Site Reg Number])=@siteid)) " +
                        "ORDER BY [Site ML Table].[Item Serial #]", m_dbcon);
                    // A trailing % makes each pattern a prefix match, so any model starting with
                    // these characters is excluded.
                    cmd.Parameters.AddWithValue("@model1", "Zb%");
                    cmd.Parameters.AddWithValue("@model2", "EL%");
                    cmd.Parameters.AddWithValue("@eqtype", "Monitor");
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dtsermon);
                    return dtsermon;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetMonitorListFromSiteID. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return null;
        }

        /// <summary>
        /// Insert-or-update keyed by serial number. If a row exists, its MACAddress is overwritten;
        /// otherwise a new row is added. adapter.Update then sends an UPDATE or an INSERT depending
        /// on each row's state.
        /// </summary>
        public static void SetMacAddr(string sernum, string macaddr)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return;
            DataTable dt = new DataTable("");
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM MACAddressTable WHERE ([SerNum]=@sernum)", m_dbcon);
                    cmd.Parameters.AddWithValue("@sernum", sernum);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    // The builder generates the SQL used by adapter.Update from the SELECT's
                    // schema; it must be attached before Update is called.
                    SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(adapter);
                    adapter.Fill(dt);
                    SqlCommand updCmd = cmdBuilder.GetUpdateCommand();
                    SqlCommand insCmd = cmdBuilder.GetInsertCommand();
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first matching row is changed if the serial appears more than
                        // once.
                        dt.Rows[0]["MACAddress"] = macaddr;
                    }
                    else
                    {
                        DataRow row = dt.NewRow();
                        row["SerNum"] = sernum;
                        row["MACAddress"] = macaddr;
                        dt.Rows.Add(row);
                    }
                    adapter.Update(dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
                // Reached only when the try finishes without an exception, so success exits the
                // loop without showing the dialog.
                break;
            } while (MessageBox.Show("SQL Server - SetMacAddr. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
        }

        /// <summary>
        /// Sets BillableReports on the SiteRegistrationExt row for the site. If no row exists,
        /// nothing is written and no error or prompt is shown.
        /// </summary>
        public static void SetReportCount(int siteid, int ct)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return;
            DataTable dt = new DataTable("");
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM SiteRegistrationExt WHERE ([SiteID]=@siteid)", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
                    adapter.Fill(dt);
                    SqlCommand updCmd = builder.GetUpdateCommand();
                    SqlCommand insCmd = builder.GetInsertCommand();
                    if (dt.Rows.Count > 0)
                    {
                        dt.Rows[0]["BillableReports"] = ct;
                        adapter.Update(dt);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
                break;
            } while (MessageBox.Show("SQL Server - SetReportCount. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
        }

        /// <summary>
        /// Reads the site's ReportSent column; any nonzero value gives true. A missing site makes
        /// Rows[0] throw, which leads to the retry dialog, and Cancel or no connection gives false.
        /// </summary>
        public static bool GetReportSent(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return false;
            DataTable dt = new DataTable("");
            bool ret_value;
            do
            {
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [Site Registration] WHERE ([Site Registration #]=@siteid)", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    ret_value = Convert.ToInt32(dt.Rows[0]["ReportSent"]) !=  0;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
                // Placed after the try so that it runs only when the read succeeded; the catch
                // path continues to the dialog and never reaches it.
                return ret_value;
            } while (MessageBox.Show("SQL Server - GetReportSent. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return false;
        }
        /// <summary>
        /// Returns every SiteNotesTable row for the site number, unordered, or null when
        /// disconnected or cancelled.
        /// </summary>
        public static DataTable GetSiteNotes(int siteid)
        {
            if (!m_Connected)
                InitDB();
            if (!m_Connected)
                return (null);
            do
            {
                DataTable dt = new DataTable("");
                try
                {
                    SqlCommand cmd = new SqlCommand(
                        "SELECT * FROM [SiteNotesTable] WHERE ([SiteNum]=@siteid)", m_dbcon);
                    cmd.Parameters.AddWithValue("@siteid", siteid);
                    SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                    adapter.Fill(dt);
                    return (dt);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    continue;
                }
            } while (MessageBox.Show("SQL Server - GetSiteNotes. Try Again?",
                "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) != DialogResult.Cancel);
            return (null);
        }
    }
}
