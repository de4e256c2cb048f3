/*
 * Runs the dialog for copying recorded sites from a monitor, reached at MainForm.m_MonIPAddr
 * through G3Client and G3Commands, into a local or network folder. The constructor connects once
 * to flush the monitor's caches, restores the saved destination from the registry and, in setup
 * mode, builds a destination from database site records. On load, a worker thread fetches site
 * names and sizes and hands the list to the UI thread, which fills the combo box. Download buttons
 * validate the inputs, save the destination and run a shared DownloadStatusDialog modally, once
 * per site when downloading them all. Size and free-space labels are refreshed whenever the site
 * or destination changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using Microsoft.Win32;
using Microsoft.VisualBasic.FileIO;
using C1.Win.C1List;


namespace AlveLix
{
    public partial class DownloadDialog : Form
    {
		public static string UViewKey = "HKEY_CURRENT_USER\\Software\\Fabrikam Instruments\\SiteAnalyzer";
		public static string ArchPath = "\\\\archive.example\\Volume_1\\ARCHIVE\\EPALogs\\";

		private string m_DownloadDir = "";
		private string m_DBSerNum = "";
		/// <summary>
		/// Static, so one status dialog instance is shared by all dialogs. It is replaced on every
		/// download.
		/// </summary>
		private static DownloadStatusDialog m_StatusDlg;
		/// <summary>
		/// Entries look like "name; 3.0 MB". Built on the worker thread and read on the UI thread
		/// only after the list is complete.
		/// </summary>
		private List<string> m_SiteList = new List<string>();
		private string m_CurrSite = "";

		private List<string> m_WindowsMRU = new List<string>();
		private List<string> m_RxMRU = new List<string>();

		private int m_MRUCountMax = 20;

		public bool m_failed = false;
		public Int32 m_SysConfigVer = MainMenu.GetSysConfig().ver;

		const string REGPATH_RXMRU = "HKEY_CURRENT_USER\\Software\\Fabrikam Instruments\\FolderHistory";

		const string KEY_DOWNLOAD_DEST = "MonitorDestination";
		const string KEY_DOWNLOAD_ARCHIVE = "DownloadArchive";

		private bool m_Archive = false;
		private bool m_DBMultiMonitor = false;
		private int m_DBSiteID = 0;
		/// <summary>
		/// Free bytes on the destination's drive, or 0 when the drive could not be matched.
		/// </summary>
		private Int64 m_SpaceAvail = 0;

		/// <summary>
		/// Loads the destination folder and archive flag from MainForm.ProgKey. Registry.GetValue
		/// returns null only when the key itself is missing. In that case each value is written
		/// first, so the later reads and the int cast see a stored value.
		/// </summary>
		private void GetRegistryVals()
		{
			if (Registry.GetValue(MainForm.ProgKey, 
								  KEY_DOWNLOAD_DEST, 
								  "" ) == null)
			{
				Registry.SetValue(MainForm.ProgKey, 
								  KEY_DOWNLOAD_DEST,
								  "");
			}

			m_DownloadDir = (string)Registry.GetValue(MainForm.ProgKey, 
													  KEY_DOWNLOAD_DEST, 
													  "");


			// Archive box is "on" by default.

			if (Registry.GetValue(MainForm.ProgKey, 
								  KEY_DOWNLOAD_ARCHIVE, 
								  1) == null)
			{
				Registry.SetValue(MainForm.ProgKey, 
								  KEY_DOWNLOAD_ARCHIVE, 
								  1);
			}
			
			if ((int)Registry.GetValue(MainForm.ProgKey, 
									   KEY_DOWNLOAD_ARCHIVE, 
									   1) == 0)
			{
				m_Archive = false;
			}
			else 
			{
				m_Archive = true;
			}
		}


		/// <summary>
		/// Stores the destination and the archive flag, saved as 1 or 0 to match the read in
		/// GetRegistryVals.
		/// </summary>
		private void SaveRegistryVals()
		{
			Registry.SetValue(MainForm.ProgKey, 
							  KEY_DOWNLOAD_DEST,
							  m_DownloadDir);

			int archive = 0;
			if (m_Archive)
			{
				archive = 1;
			}

			Registry.SetValue(MainForm.ProgKey, 
							  KEY_DOWNLOAD_ARCHIVE,
							  archive);
		}


		private delegate void UpdateSiteListComboBoxCallback();

		/// <summary>
		/// Runs on the thread started in DownloadDialog_Load and opens its own connection. If the
		/// connection or either query fails, it returns without touching the combo box, so the list
		/// stays empty.
		/// </summary>
		private void GetSiteListThread()
		{									
			m_SiteList = new List<string>();								

			G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
			if (g3c.Connect() < 0) return;

			string[] names = null;

			G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes ret = g3cmds.GetSiteList(g3c, ref names);
			if (ret != G3Commands.ReturnCodes.OK)
			{
				g3c.Disconnect();
				return;
			}

			if (names != null)
			{
				string units = "";

				for (int i=0; i<names.Length; i++)
				{
					units = "";
					// Site names come back padded with NUL characters, which are stripped before
					// display or reuse.
					string name = names[i].Replace("\0", "");
					// Worked example: a size of 3,145,728 gives 3072, which is at least 1024.
					// Dividing again gives 3.0 with units "MB", so the entry reads "name; 3.0 MB".
					// Values under 1024 after the first division get no unit text.
					float siteKB = GetSiteSize(g3c, name) / 1024f;
					if (siteKB >= 1024.0)
					{
						siteKB /= 1024f;
						if (siteKB > 1024) 
						{
							siteKB /= 1024f;
							units = "GB";
						} else {
							units = "MB";
						}
					}

					m_SiteList.Add(name + "; " + siteKB.ToString("0.0 ") + units);  
				}
			}		
	
			ret = g3cmds.GetCurrSiteID(g3c, ref m_CurrSite);
			if (ret != G3Commands.ReturnCodes.OK)
			{
				g3c.Disconnect();
				return;
			}

			g3c.Disconnect();
	
			UpdateSiteListComboBox();
		}

		/// <summary>
		/// Re-enters itself on the UI thread through Invoke when called from the worker. If the
		/// form was disposed meanwhile, the call is dropped. An InvalidOperationException is
		/// rethrown only when a window handle exists.
		/// </summary>
		private void UpdateSiteListComboBox()
		{
			// Multi-threading GUI fun:
			if (this.InvokeRequired)
			{
				UpdateSiteListComboBoxCallback callback = new UpdateSiteListComboBoxCallback(UpdateSiteListComboBox);
				try
				{
					this.Invoke(callback);
				}
				catch (ObjectDisposedException)
				{
				}
				catch (InvalidOperationException)
				{
					if (this.IsHandleCreated) throw;
				}
				return;
			}

			cmbSiteList.BeginInit();
			cmbSiteList.ClearItems();

			cmbSiteList.ColumnHeaders = true;
			// AddItem mode treats each "; "-separated entry as a row of columns: site name in
			// column 0 and size in column 1, which butDownloadAll reads back by index.
			cmbSiteList.DataMode = C1.Win.C1List.DataModeEnum.AddItem;
			cmbSiteList.DropdownPosition = C1.Win.C1List.DropdownPositionEnum.LeftDown;
			cmbSiteList.SelectedText = "";

			// Add sites to combobox list:
			if (m_SiteList != null)
			{
				for (int i=0; i<m_SiteList.Count; i++)
				{
					cmbSiteList.AddItem(m_SiteList[i]);
				}
			}

			cmbSiteList.Splits[0].DisplayColumns[0].Width = cmbSiteList.Width;
			cmbSiteList.Splits[0].DisplayColumns[1].Width = 80;
			// The drop-down is sized to show both columns plus a vertical scroll bar and a small
			// margin.
			cmbSiteList.DropDownWidth = (cmbSiteList.Splits[0].DisplayColumns[0].Width + 
										cmbSiteList.Splits[0].DisplayColumns[1].Width +
										System.Windows.Forms.SystemInformation.VerticalScrollBarWidth + 5);
			cmbSiteList.EndInit();

			// If a site exists, select the current one:
			if (cmbSiteList.ListCount > 0)
			{
				// Setting Text to the monitor's current site ID selects that row, so downloads
				// default to the active site.
				cmbSiteList.Text = m_CurrSite;
			}

			labCurrSite.Text = "Current Site ID: " + m_CurrSite;
			labSizeVal.Text = "";
			labSizeVal.Text = "";
			// Opens a new connection on the UI thread to fetch the selected site's size.
			UpdateSiteSize();
		}

		/// <summary>
		/// Builds a folder name from the year, two-digit month and two-digit day of the local
		/// clock, concatenated without separators.
		/// </summary>
		private static string GetDateFolder()
		{
			DateTime dt = DateTime.Now;
			string fpath = dt.Year.ToString() + dt.Month.ToString("00") + dt.Day.ToString("00");
			return fpath;
		}

		/// <summary>
		/// Site listing can be slow, since each site's size is polled, so it runs off the UI thread
		/// to keep the dialog responsive.
		/// </summary>
		private void DownloadDialog_Load(object sender, EventArgs e)
		{
			Thread listthread = new Thread(GetSiteListThread);
			listthread.Start();
		}


		/// <summary>
		/// Any connection or cache-flush failure shows an error, sets the public m_failed and
		/// returns early, leaving the destination unset. On the flush failure path the connection
		/// is closed before returning.
		/// </summary>
		public DownloadDialog()
		{
			InitializeComponent();

			labSiteInfo.Text = "";

			m_failed = false;
			G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
			if (g3c.Connect() < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR,
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				m_failed = true;
				return;
			}

			G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes ret;

			// Get latest data before download:

			Int32 sites_deleted = 0;
			// The cache flush is sent only to monitors whose system configuration version is at
			// least 46.
			if (m_SysConfigVer >= 46)
			{
				ret = g3cmds.FlushCaches(g3c, ref sites_deleted);
				if (ret != G3Commands.ReturnCodes.OK)
				{
					g3c.Disconnect();
					MessageBox.Show(G3Commands.GetErrString(ret),
									"Error",
									MessageBoxButtons.OK,
									MessageBoxIcon.Error);
					m_failed = true;
					return;
				}
			}

			// Here the destination box is still empty, so this shows "N/A". Assigning
			// edDestination.Text below fires TextChanged, which recomputes the figure.
			UpdateAvail();

			GetRegistryVals();

			// Default the download destination to folder with EPA ID:

			m_DBMultiMonitor = false;

			if (MainForm.m_SetupModeCmd)
			{
				m_DBSerNum = MainForm.m_EPAID;
					
				// Strip out leading "EPA" when followed by "4":
				if (m_DBSerNum.StartsWith("EPA4"))
				{
					// Example: "EPA4123" becomes "4123" before the serial-number lookup. IDs not
					// starting with "EPA4" are used unchanged.
					m_DBSerNum = m_DBSerNum.Substring(3, m_DBSerNum.Length-3);
				}

				m_DBSiteID = DBConnection.GetLastSiteIDFromSerNum(m_DBSerNum);
				string destpath = "";
				if (m_DBSiteID > 0)
				{
					DataTable sitetable = DBConnection.GetSiteExtFromID(m_DBSiteID);
					// The site's ReportRequired column chooses between two network roots. Only the
					// first row of the returned table is read.
					if (Convert.ToInt32(sitetable.Rows[0]["ReportRequired"]) != 0)
					{
						destpath = "\\\\reports.example\\Data\\Epalogs\\";
						labSiteInfo.Text = "Report Required";
					}
					else
					{
						destpath = "\\\\data.example\\Data\\Epalogs\\";
						labSiteInfo.Text = "No Report Required";
					}
					destpath += "Site" + m_DBSiteID.ToString();

					// Create monitor folder for sites with multiple monitors:
					sitetable = DBConnection.GetMonitorListFromSiteID(m_DBSiteID);
					// When more than one monitor belongs to the site, the monitor's ID gets its
					// own subfolder under SiteN.
					m_DBMultiMonitor = (sitetable.Rows.Count > 1);
					if (m_DBMultiMonitor)
					{
						destpath += "\\" + MainForm.m_EPAID;
						if (labSiteInfo.Text != "") labSiteInfo.Text += " - ";
						labSiteInfo.Text += "Multiple Monitors";
					}
				}
				else
				{
					// no last site, use saved path from registry
					destpath = m_DownloadDir;
				}
				edDestination.Text = destpath;
			} 
			else
			{
				edDestination.Text = m_DownloadDir;
			}

			g3c.Disconnect();
			// Hide the archive checkbox for now.
			chkCopyToArchive.Visible = false;
			butFaultLog.Visible = MainForm.m_InHouse;
		}

		/// <summary>
		/// Computes free space on the drive holding the destination. A path whose FileInfo
		/// construction throws, for example one with illegal characters, shows "N/A".
		/// </summary>
		private void UpdateAvail()
		{
			m_SpaceAvail = 0;

			string destpath = edDestination.Text;
			if (destpath == "")
			{
				labAvailVal.Text = "N/A";
				return;
			}

			try 
			{
				FileInfo fi = new FileInfo(destpath);
			}
			catch (Exception)
			{
				labAvailVal.Text = "N/A";
				return;
			}

			DriveInfo[] AllDrives = DriveInfo.GetDrives();

			// take the first part of the path name ("C:\") and 
			// find the drive that matches
			string availspace = "N/A";
			foreach (DriveInfo d in AllDrives)
			{
				// Path.GetPathRoot gives "C:\" for drive paths but "\\server\share" for UNC paths.
				// A UNC destination therefore matches no DriveInfo name and shows "N/A" unless it
				// is reached through a mapped drive letter.
				string driveName = Path.GetPathRoot(destpath);
				if (driveName != null && driveName.ToLower() == d.Name.ToLower())
				{
					string units = "KB";
					m_SpaceAvail = d.AvailableFreeSpace;
					// Worked example: 5,368,709,120 free bytes give 5,242,880 K, then 5120, which
					// is over 1024. A third division gives "5.0 GB".
					double availK = d.AvailableFreeSpace / 1024d;
					if (availK >= 1024.0)
					{
						availK /= 1024d;
						if (availK > 1024.0) 
						{
							availK /= 1024d;
							units = "GB";
						} else {
							units = "MB";
						}
					}		
					availspace = availK.ToString("0.0 ") + units;
					break;
				}
			}

			labAvailVal.Text = availspace;
		}

		/// <summary>
		/// Polls the monitor until it reports the site info as complete. Each incomplete or failed
		/// reply counts once, with a 100 ms pause. After six such replies the loop gives up and 0
		/// is returned.
		/// </summary>
		private float GetSiteSize(G3Client g3c, string siteid)
		{
			int failure_cnt = 0;
			bool complete = false;
			float szkb = 0;

			G3Commands g3cmds = new G3Commands();
            MSG_GET_SITEINFO_RESP siteinfo = new MSG_GET_SITEINFO_RESP();

			while (complete == false)
			{
                if (g3cmds.GetSiteInfo(g3c, siteid,
                         56, ref complete,
                         ref siteinfo) == G3Commands.ReturnCodes.OK)
                {
                    if (complete == true)
                    {
                        szkb = (float)siteinfo.sitesz;
                    }
                }

				if (complete == false)
				{
					failure_cnt++;
					if (failure_cnt > 5)
					{
						break;
					}
					Thread.Sleep(100); // give site a chance to update the recording
				}
			}
			return szkb;
		}

		/// <summary>
		/// Opens a short-lived connection for a single size query. An empty ID or a failed connect
		/// yields 0, which UpdateSiteSize shows as "N/A".
		/// </summary>
		private float GetSiteSize(string siteid)
		{
			if (siteid == "") return 0f;

			float szkb= 0f;
			G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
			if (g3c.Connect() == 0)
			{
				szkb = GetSiteSize(g3c, siteid);
				g3c.Disconnect();
			}
			return szkb;

		}

		/// <summary>
		/// Scales the raw size by 1024 up to two more times. Worked example: 2,097,152 becomes
		/// 2048, not under 1024, so it becomes 2.0 and is labelled "MB".
		/// </summary>
		private void UpdateSiteSize()
		{
			string siteSize = "N/A";

			float szkb = GetSiteSize(cmbSiteList.Text);

			if (szkb > 0.0)
			{
				string units = "";
				szkb /= 1024f;
				if (szkb < (float)1024)
				{
					units = "KB";                
				} 
				else 
				{                                
					szkb /= 1024f;
					if (szkb < (float)1024) 
					{
						units = "MB";
					} 
					else 
					{
						szkb /= 1024f;
						units = "GB";
					}
				}
                siteSize = szkb.ToString("0.0 ") + units;
            }
			labSizeVal.Text = siteSize;
		}

		/// <summary>
		/// Walks backwards to the longest prefix of the path that exists as a directory, returned
		/// with a trailing backslash. Worked example: for "C:\a\b" with only "C:\a" present, it
		/// tests "C:\a\b", then trims to "C:\a\" and stops. A path with no existing parent trims to
		/// an empty string.
		/// </summary>
		public static string FindPath(string path)
		{
			string newpath = path;
			if (!newpath.EndsWith("\\")) newpath += '\\';
			int b = newpath.LastIndexOf("\\");
			if (b >= 0)
			{
				while ((b > 0) && (!Directory.Exists(newpath.Substring(0, b))))
				{
					b = newpath.Substring(0, b - 1).LastIndexOf("\\");
					newpath = newpath.Substring(0, b + 1);
				}
			}
			return newpath;
		}

		private void butBrowse_Click(object sender, EventArgs e)
		{
			FolderSelect.FolderSelectDialog fd = new FolderSelect.FolderSelectDialog();
			fd.InitialDirectory = edDestination.Text;
			if (fd.ShowDialog())
			{
				edDestination.Text = fd.FileName;
				// A picked folder is saved immediately, even if the dialog is later closed without
				// downloading.
				m_DownloadDir = fd.FileName;
				SaveRegistryVals();
			}
		}

		private void butDownload_Click(object sender, EventArgs e)
		{
			string destpath = edDestination.Text;
			string siteid = cmbSiteList.Text;
			string ipaid = MainForm.m_MonIPAddr;

			if (destpath == "") 
			{
				MessageBox.Show("Please specify a valid non-blank path\non your computer to donwload to.",
							    "Error",
							    MessageBoxButtons.OK,
							    MessageBoxIcon.Error);
				return;
			}

			if (siteid == "")
			{
				MessageBox.Show("Select a site to download.",
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}

			m_DownloadDir = destpath;
			SaveRegistryVals();

			m_StatusDlg = new DownloadStatusDialog();
			m_StatusDlg.m_ZipSite = false;
			m_StatusDlg.m_ZipFPath = "";
			if (chkZipSiteFolder.Checked)
			{
				m_StatusDlg.m_ZipSite = true;

				// The zip is named from the monitor ID and site ID and placed directly in the
				// destination folder.
				string zipfpath = m_DownloadDir;
				if (!zipfpath.EndsWith("\\")) zipfpath += "\\";
				zipfpath += MainForm.m_EPAID + "_" + siteid + ".zip";

				m_StatusDlg.m_ZipFPath = zipfpath;
			}
			// Launch is given the job before ShowDialog, so the modal status window runs the
			// download. SetDownloading brackets the modal call so MainMenu knows a transfer is in
			// progress.
			m_StatusDlg.Launch(ipaid, MainForm.m_EPAID, siteid, destpath);

			MainMenu.SetDownloading(true);
			m_StatusDlg.ShowDialog(this);
			MainMenu.SetDownloading(false);
		}

		/// <summary>
		/// Returns the "SiteN" or "SiteN\monitorID" part that the constructor appended in setup
		/// mode, or an empty string outside setup mode.
		/// </summary>
		private string GetDestFolder(string destpath)
		{
			if (!MainForm.m_SetupModeCmd) return "";

			string subfolder = "Site" + m_DBSiteID.ToString();
			if (m_DBMultiMonitor) subfolder += "\\" + MainForm.m_EPAID;
			return subfolder;
		}

		/// <summary>
		/// Picks the first name that does not exist yet: destpath itself, then destpath.1,
		/// destpath.2 and so on.
		/// </summary>
		private string FindArchiveFolder(string destpath)
		{
			int num = 0;
			string folder = "";
			do
			{
				folder = destpath;
				if (num > 0) folder += "." + num.ToString();
				num++;
			}
			while (Directory.Exists(folder));
			return folder;
		}

		/// <summary>
		/// CopyDirectory shows the system progress and conflict dialogs. A user cancel is only
		/// written to the console, while other errors are also shown in a message box.
		/// </summary>
		private void ArchiveFolder(string srcfpath, 
								   string destfpath)
		{
			if (srcfpath == "" || destfpath == "") return;

			try {
				FileSystem.CopyDirectory(srcfpath, 
										 destfpath,
										 UIOption.AllDialogs);
			}
			catch (OperationCanceledException exc) {
				Console.WriteLine(exc);
			}
			catch(Exception exc) {
                Console.WriteLine(exc);
                MessageBox.Show(exc.Message);
			}
		}

		// Download all sites in current site box:
		private void butDownloadAll(object sender, EventArgs e)
		{
			string rootpath = edDestination.Text;

			if (rootpath == "") 
			{
				MessageBox.Show("Please specify a valid non-blank path\non your computer to donwload to.",
							    "Error",
							    MessageBoxButtons.OK,
							    MessageBoxIcon.Error);
				return;
			}

			int sitecount = cmbSiteList.ListCount;
			if (sitecount == 0)
			{
				MessageBox.Show("There are no sites\non the monitor to download.",
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}

			MainMenu.SetDownloading(true);

			m_DownloadDir = rootpath;
			SaveRegistryVals();

			m_StatusDlg = new DownloadStatusDialog();
			bool overwriteall = false;
			bool createfolder = false;
			bool zipsite = chkZipSiteFolder.Checked;
			// Each site runs through the same status dialog in turn. The Overwrite All and Create
			// Folder choices read back after each run are passed to the next site, so a choice
			// made once sticks for the rest of the batch.
			for (int i=0; i<sitecount; i++)
			{
				string siteid = cmbSiteList.GetItemText(i, 0);
				string fpath = rootpath;
				// Without zipping, each site gets its own subfolder named by its site ID. When
				// zipping, the root is passed and the zip path carries the site ID.
				if (!zipsite)
				{
					if (!fpath.EndsWith("\\")) fpath += '\\';
					fpath += siteid;
				}

				// Tells the status dialog whether this is the final site of the batch.
				m_StatusDlg.SetLastSite(i==(sitecount-1));
				m_StatusDlg.SetOverWriteAll(overwriteall);
				m_StatusDlg.SetCreateFolder(createfolder);
				m_StatusDlg.m_ZipSite = false;
				m_StatusDlg.m_ZipFPath = "";
				if (chkZipSiteFolder.Checked)
				{
					m_StatusDlg.m_ZipSite = true;

					string zipfpath = m_DownloadDir;
					if (!zipfpath.EndsWith("\\")) zipfpath += "\\";
					zipfpath += MainForm.m_EPAID + "_" + siteid + ".zip";

					m_StatusDlg.m_ZipFPath = zipfpath;
				}

				string heading = "(" + (i+1).ToString() + "/" + sitecount + ") " + siteid;
				m_StatusDlg.SetHeading(heading);
    
				m_StatusDlg.Launch(MainForm.m_MonIPAddr, MainForm.m_EPAID, siteid, fpath);
				
				m_StatusDlg.ShowDialog(this);

				// Cancel stops the batch at the current site, and the archive copy below is then
				// skipped.
				if (m_StatusDlg.Canceled()) break;

				// criteria is changed in dialog box to be sticky..
				overwriteall = m_StatusDlg.OverwriteAll();
				createfolder = m_StatusDlg.CreateFolder();
			}
			MainMenu.SetDownloading(false);
			if (!m_StatusDlg.Canceled() && MainForm.m_InHouse && chkCopyToArchive.Checked)
			{
				string srcfpath = rootpath;
				string destfpath = GetDestFolder(rootpath);
				// Outside setup mode GetDestFolder is empty, so the archive target is ArchPath
				// itself.
				rootpath = ArchPath + destfpath;
				
				if (Directory.Exists(rootpath))
				{
					// folder already exists in archive, ask whether to archive again:
					if (MessageBox.Show("Archive folder " + destfpath + " already exists in the archive\n" +
										"Archive again?",
											"Error",
											MessageBoxButtons.OKCancel,
											MessageBoxIcon.Warning) != DialogResult.OK)
					{
						// Declining clears rootpath, which skips the copy. Accepting copies into a
						// fresh numbered folder chosen by FindArchiveFolder.
						rootpath = "";
					}
				}
				if (rootpath != "")
				{
					ArchiveFolder(srcfpath, 
								  FindArchiveFolder(rootpath));
				}
			}
		}

		private void butViewEventLog_Click(object sender, EventArgs e)
		{
			const string evtfname = "Event.lgd";
			const string evtname = "Event.log";
			string tmpdir = Path.GetTempPath();
			string tmppath = tmpdir;
			if (!tmppath.EndsWith("\\")) tmppath += "\\";
			tmppath += evtfname;
			G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
			if (g3c.Connect() < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR,
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}
			G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes ret;
			// Fetches the raw event log of the selected site into the user's temp folder.
			ret = g3cmds.DownloadFile(g3c, cmbSiteList.Text, evtfname, tmpdir);
			
			g3c.Disconnect();
			
			if (ret != G3Commands.ReturnCodes.OK)
			{
				MessageBox.Show(G3Commands.GetErrString(ret),
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}

			// Converts the downloaded file, after which Event.log in the same folder is opened.
			SitePrep.EventLogFile.ToASCII(tmpdir);
			
			string evtpath = tmpdir;
			if (!evtpath.EndsWith("\\")) evtpath += "\\";
			evtpath += evtname;

			try
			{
				System.Diagnostics.Process.Start(evtpath);
			}
			catch (Exception exc)
			{
				// Only the no-associated-application error is handled, by showing the shell's
				// "Open with" dialog. Any other failure to open is silently ignored.
				if (exc.Message == "No application is associated with the specified file for this operation")
				{
					// If notepad not install
					System.Diagnostics.Process.Start( new ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
						{Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + evtpath});
				}
			}		
		}

		private void butFaultLog_Click(object sender, EventArgs e)
		{
			const string fltfname = "Fault.log";
			string tmpdir = Path.GetTempPath();
			G3Client g3c = new G3Client(MainForm.m_MonIPAddr);
			if (g3c.Connect() < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR,
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}
			G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes ret;
			ret = g3cmds.DownloadFile(g3c, cmbSiteList.Text, fltfname, tmpdir);
			
			g3c.Disconnect();
			
			if (ret != G3Commands.ReturnCodes.OK)
			{
				MessageBox.Show(G3Commands.GetErrString(ret),
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error);
				return;
			}

			string fltpath = tmpdir;
			if (!fltpath.EndsWith("\\")) fltpath += "\\";
			fltpath += fltfname;
			try
			{
				System.Diagnostics.Process.Start(fltpath);
			}
			catch (Exception exc)
			{
				if (exc.Message == "No application is associated with the specified file for this operation")
				{
					// If notepad not installed.
					System.Diagnostics.Process.Start( new ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe")
						{Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + fltpath});
				}
			}		
		}

		private void butOK_Click(object sender, EventArgs e)
		{
			m_DownloadDir = edDestination.Text;
			SaveRegistryVals();
			this.Close();
		}

		private void chkCopyToArchive_CheckedChanged(object sender, EventArgs e)
		{
			m_Archive = chkCopyToArchive.Checked;
			SaveRegistryVals();
		}

		/// <summary>
		/// Starts the external viewer whose executable path is stored under UViewKey. If the file
		/// is missing, it shows install instructions with a Help button instead.
		/// </summary>
		private void butUView_Click(object sender, EventArgs e)
		{
			string exepath = (string)Registry.GetValue(UViewKey,
													   "ExePath",
													   "");
			System.Diagnostics.Process proc = new System.Diagnostics.Process();

			if (!File.Exists(exepath))
			{
				MessageBox.Show("U-View is not installed.\r\n" +
								"Go to http://www.fabrikam.example/U-View.html or\r\n" +
								"click on Help to download the software.\r\n" +
								"Then launch U-View to complete installation.",
								"Error",
								MessageBoxButtons.OK,
								MessageBoxIcon.Error,
								MessageBoxDefaultButton.Button1,
                                (MessageBoxOptions)0,
                                "http://www.fabrikam.example/U-View.html");
				return;
			}

            proc.StartInfo.FileName = exepath;
			// Double quotes are removed from the destination and IP address so neither value can
			// end its quoted argument early. Each value is passed with a trailing space inside its
			// quotes.
			proc.StartInfo.Arguments = "-d \"" + edDestination.Text.Replace("\"", "") + " \" " + "-i \"" + MainForm.m_MonIPAddr.Replace("\"", "") + " \"";
			proc.Start();
		}

		private void cmbSites_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateSiteSize();
			UpdateAvail();
		}

		/// <summary>
		/// A committed site choice refreshes both the size label and the free-space label.
		/// </summary>
		private void cmbSiteList_SelectionChangeCommitted(object sender, EventArgs e)
		{
			UpdateSiteSize();
			UpdateAvail();
		}

		private void edDestination_Leave(object sender, EventArgs e)
		{
			UpdateAvail();
		}

		/// <summary>
		/// This runs on every keystroke in the destination box, so the free-space label follows the
		/// text as it is typed.
		/// </summary>
		private void edDestination_TextChanged(object sender, EventArgs e)
		{
			UpdateAvail();
		}
    }
}
