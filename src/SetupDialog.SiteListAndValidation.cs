/*
 * Keeps the setup dialog's controls in step with the pending configuration copies, fills the site
 * list, and validates and writes the system, alarm and network settings to the monitor. DrawForm
 * reads m_SysConfigNew and m_AlarmConfigNew, and the firmware version in m_SysConfig.ver, to
 * decide which widgets are enabled or visible. UpdateSiteList fetches the site IDs on the UI
 * thread, then starts UpdateSiteListThread, which fills the date and size cells through
 * SetSiteListItem; m_UpdateSiteListActive and m_KillUpdateSiteList coordinate the two threads.
 * Each ValidateWrite method checks its pending copy first and only then talks to the monitor, with
 * Retry/Cancel prompts on communication errors. These methods return 1 when written, 0 when
 * nothing was written for a validation or device reason, and -1 on cancel or write failure.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Data;
using System.Net.Sockets;
using System.Windows.Forms;

namespace AlveLix
{
    public partial class SetupDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Recomputes enable and visibility state from the pending config copies, so it must run
		/// again after any of those change. It also closes the dialog when UpdateLogsFree reports
		/// failure.
		/// </summary>
		private void DrawForm()
		{
			//------------------------------------------------------------
			//	Peripherals control
			//------------------------------------------------------------
			bool wireless_enabled = (m_SysConfigNew.enablewireless != 0);
			// The temperature/humidity read button works the opposite way from the
			// peripheral-table controls below it: it is enabled only when wireless is off.
			butReadTempHum.Enabled = (m_SysConfigNew.enablewireless == 0);
			butReadPeriphs.Enabled = wireless_enabled;
			butRemove.Enabled = wireless_enabled;
			// Choosing the peripheral ID for the front panel also needs system config version 41
			// or later.
			cmbFPPeriphID.Enabled = ((wireless_enabled) && (m_SysConfig.ver >= 41));
			butAdd.Enabled = wireless_enabled;
			edPeriphID.Enabled = wireless_enabled;
			gridPeriphs.AllowEditing = wireless_enabled;
			gridPeriphs.Enabled = wireless_enabled;
			butClear.Enabled = wireless_enabled;
			labCount.Enabled = wireless_enabled;
			if (wireless_enabled)
			{
				// Columns 2 and 3 are shaded white when the grid is editable and light gray when
				// it is not, so the disabled state is visible.
				gridPeriphs.Cols[2].Style.BackColor = Color.White;
				gridPeriphs.Cols[3].Style.BackColor = Color.White;
			}
			else
			{
				gridPeriphs.Cols[2].Style.BackColor = Color.LightGray;
				gridPeriphs.Cols[3].Style.BackColor = Color.LightGray;
			}
			#region Alarms
			bool alarms_enabled = (m_SysConfigNew.enablealarms != 0);

			txtQuietTime.Enabled = alarms_enabled;
			ChkPowerFailure.Enabled = alarms_enabled;
			chkTransients.Enabled = alarms_enabled;
			chk0VTransients.Enabled = alarms_enabled;
			chkSagSurge.Enabled = alarms_enabled;
			// The logs-full alarm needs alarm config version 2 or later, and the email controls
			// further down need version 3 or later.
			chkLogsFull.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 2));
			chkTemp.Enabled = alarms_enabled;
			chkHumidity.Enabled = alarms_enabled;
			chkAirP.Enabled = alarms_enabled;

			txtSagPerc.Enabled = alarms_enabled;
			txtSurgePerc.Enabled = alarms_enabled;
			txtTempMin.Enabled = alarms_enabled;
			txtTempMax.Enabled = alarms_enabled;
			txtHumidityMin.Enabled = alarms_enabled;
			txtHumidityMax.Enabled = alarms_enabled;
			txtAirPMin.Enabled = alarms_enabled;
			txtAirPMax.Enabled = alarms_enabled;
			txtLogsFull.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 2));
			txtTransSplit.Enabled = alarms_enabled;
			txtTrans0V.Enabled = alarms_enabled;
			txtTransLow.Enabled = alarms_enabled;
			txtTransHigh.Enabled = alarms_enabled;

			txtAlarmEmail.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3));
			butAddEmail.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3));
			butRemoveEmail.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3));
			listAlarmEmail.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3));
			txtEmailSubject.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3));
			// Only G6 systems get the remote-access note; every other system type is told that
			// alarm emails are unsupported.
			string str = "Please note, Alarm emails will only be sent if Remote Access is enabled and connected to the Remote Access server.";
			if ( MainMenu.GetSysType() != MainMenu.SYSTYPE_G6 ){
				str = "This generation of monitor no longer supports Alarm Emails";
			}
			labAlarmEmailNotes.Text = str;
			if (m_SysConfig.ver >= 29)
			{
				// The email test needs alarms on, alarm config version 3 or later, and remote
				// access enabled in the pending config. Below system version 29 the button is
				// always disabled.
				butTest.Enabled = ((alarms_enabled) && (m_AlarmConfigNew.ver >= 3) && (m_SysConfigNew.remoteaccess != 0));
			}
			else
			{
				butTest.Enabled = false;
			}
			#endregion

			//------------------------------------------------------------
			//	Set periph grid widget
			//------------------------------------------------------------
			int pgWidth = 2;
			// The width starts at 2 and adds every column except column 0. For example, columns
			// 1–3 at 60, 80 and 100 give 242. Past 12 rows a vertical scroll bar appears, so its
			// width is added to keep the last column uncovered.
			for(int i=1; i<gridPeriphs.Cols.Count; i++)
				pgWidth += gridPeriphs.Cols[i].WidthDisplay;
			if (gridPeriphs.Rows.Count > 12)
				pgWidth += SystemInformation.VerticalScrollBarWidth;
			gridPeriphs.Width = pgWidth;

			FormatFPComboBox();
			//------------------------------------------------------------
			//	update space remaining on logs drive all sites
			//------------------------------------------------------------
			if (!UpdateLogsFree()) Close();
			//------------------------------------------------------------
			//	Admin menu
			//------------------------------------------------------------
			labCurrSiteID.Text = "Current Site ID: " + m_SiteID;
			// These admin controls are for in-house use only. butNewSite is changed only when
			// in-house, and is then shown unless the program is in setup mode.
			butNewRxSite.Visible = MainForm.m_InHouse;
			butClearLogs.Visible = MainForm.m_InHouse;
			grpCalTests.Visible = MainForm.m_InHouse;
			if (MainForm.m_InHouse) butNewSite.Visible = !MainForm.m_SetupMode;
			// display firmware rev on admin menu
			string resp_str = "";
			string[] resp_arr = new string[1];
			// The revision label takes the text of the second returned element up to its first
			// space; for example, "1.23 build" becomes "Rev: 1.23".
			if (RxSetupDialog.GetVers(ref resp_str, ref resp_arr))
			{
				labVer.Text = "Rev: " + resp_arr[1].Substring(0, resp_arr[1].IndexOf(' '));
			}

			// With NTP on, the manual set-time button is disabled and the NTP fields are enabled;
			// with NTP off, the reverse. Below version 45 these controls keep whatever state they
			// already had.
			if (m_SysConfig.ver >= 45) // NTP features added
			{
				butSetTime.Enabled = (m_SysConfigNew.ntpenable == 0);
				txtNTPServer.Enabled = (m_SysConfigNew.ntpenable != 0);
				butNTPOffset.Enabled = (m_SysConfigNew.ntpenable != 0);
				txtNTPTimeout.Enabled = (m_SysConfigNew.ntpenable != 0);
				butNTPTest.Enabled = (m_SysConfigNew.ntpenable != 0);
			}
			// From version 57, the minimum-threshold edits follow the transient enable flag; on
			// older firmware they are always editable.
			if (m_SysConfig.ver >= 57) // HF/0V MIN Thresholds Removed
			{
				edHFMin.Enabled = (m_SysConfigNew.enabletransients != 0);
				ed0VHFMin.Enabled = (m_SysConfigNew.enabletransients != 0);
				edShapeMin.Enabled = (m_SysConfigNew.enabletransients != 0);
				ed0VShapeMin.Enabled = (m_SysConfigNew.enabletransients != 0);
			}
			else
			{
				edHFMin.Enabled = true;
				ed0VHFMin.Enabled = true;
				edShapeMin.Enabled = true;
				ed0VShapeMin.Enabled = true;
			}
			// The full-cycle RMS group is shown only for firmware below version 49.
			grpFullCycleRMS.Visible = (m_SysConfig.ver < 49);

			// A single chained assignment gives the same remote-access state to the test button,
			// its label and the user text box.
			txtRAUser.Enabled = (labRATest.Enabled = butRATest.Enabled = (m_SysConfigNew.remoteaccess != 0));

			// In-house setup mode removes the network and both alarm tabs and disables saving and
			// the trigger settings. Outside that mode, only non-G6 systems lose the two alarm
			// tabs.
			if (MainForm.m_SetupMode && MainForm.m_InHouse)
			{
				tabControl1.TabPages.Remove(tabNetwork);
                tabControl1.TabPages.Remove(tabAlarms1);
                tabControl1.TabPages.Remove(tabAlarms2);
				butSaveSetup.Enabled = false;
				butGainTestView.Visible = false;
				grpTransient.Visible = false;
				grpMediumVoltage.Visible = false;
				labFPInfo.Enabled = false;
				cmbFPInfo.Enabled = false;
				grpVoltTriggers.Enabled = false;
				labACFreqBand.Enabled = false;
				txtACFreqBand.Enabled = false;
				labACFreqTime.Enabled = false;
				txtACFreqTime.Enabled = false;
				butACFreqTime_MS.Enabled = false;
			}
			else
            {
                if (MainMenu.GetSysType() != MainMenu.SYSTYPE_G6)
                {
                    tabControl1.TabPages.Remove(tabAlarms1);
                    tabControl1.TabPages.Remove(tabAlarms2);
                }
			}
		}

		// format the site list box
		private void FormatSiteListBox()
		{
			// In AddItem mode, each row starts with only its site ID. The date and size cells are
			// filled later by SetSiteListItem from the worker thread.
			c1List1.DataMode=(C1.Win.C1List.DataModeEnum)(C1.Win.C1List.DataModeEnum.AddItem);
			c1List1.AddItemTitles("Site ID;Start Date;End Date;Size %");

			// Site ID
			c1List1.Splits[0].DisplayColumns["Site ID"].DataColumn.Caption="Site ID";
			c1List1.Splits[0].DisplayColumns["Site ID"].Width=140;
			c1List1.Splits[0].DisplayColumns["Site ID"].HeadingStyle.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Center);
			c1List1.Splits[0].DisplayColumns["Site ID"].Style.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Far);
			// This NumberFormat value makes the list pass each cell's text through the FormatText
			// event, where c1List1_FormatText turns the raw numbers into dates.
			c1List1.Splits[0].DisplayColumns["Site ID"].DataColumn.NumberFormat="FormatText Event";
			c1List1.Splits[0].DisplayColumns["Site ID"].OwnerDraw=true;
			// col0Width adds up the first three column widths: 140 + 110 + 110 = 360. The Size %
			// column then takes whatever width is left.
			int col0Width = c1List1.Splits[0].DisplayColumns["Site ID"].Width;

			// Start Date
			c1List1.Splits[0].DisplayColumns["Start Date"].DataColumn.Caption="Start Date";
			c1List1.Splits[0].DisplayColumns["Start Date"].Width=110;
			c1List1.Splits[0].DisplayColumns["Start Date"].HeadingStyle.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Center);
			c1List1.Splits[0].DisplayColumns["Start Date"].Style.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Far);
			c1List1.Splits[0].DisplayColumns["Start Date"].DataColumn.NumberFormat="FormatText Event";
			c1List1.Splits[0].DisplayColumns["Start Date"].OwnerDraw=true;
			col0Width += c1List1.Splits[0].DisplayColumns["Start Date"].Width;

			// End Date
			c1List1.Splits[0].DisplayColumns["End Date"].DataColumn.Caption="End Date";
			c1List1.Splits[0].DisplayColumns["End Date"].Width=110;
			c1List1.Splits[0].DisplayColumns["End Date"].HeadingStyle.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Center);
			c1List1.Splits[0].DisplayColumns["End Date"].Style.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Far);
			c1List1.Splits[0].DisplayColumns["End Date"].DataColumn.NumberFormat="FormatText Event";
			c1List1.Splits[0].DisplayColumns["End Date"].OwnerDraw=true;
			col0Width += c1List1.Splits[0].DisplayColumns["End Date"].Width;

			// Size %
			c1List1.Splits[0].DisplayColumns["Size %"].DataColumn.Caption="Size %";
			c1List1.Splits[0].DisplayColumns["Size %"].AllowSizing=true;
			// The last column fills the rest of the list less 8 pixels; for example, a list 460
			// wide leaves 460 − 360 − 8 = 92.
			c1List1.Splits[0].DisplayColumns["Size %"].Width=c1List1.Width - col0Width - 8;
			c1List1.Splits[0].DisplayColumns["Size %"].HeadingStyle.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Center);
			c1List1.Splits[0].DisplayColumns["Size %"].Style.HorizontalAlignment=(C1.Win.C1List.AlignHorzEnum)(C1.Win.C1List.AlignHorzEnum.Far);
			c1List1.Splits[0].DisplayColumns["Size %"].DataColumn.NumberFormat="FormatText Event";
			c1List1.Splits[0].DisplayColumns["Size %"].OwnerDraw=true;
		}

		// format the date format on the site list box
		private void c1List1_FormatText(object sender, C1.Win.C1List.FormatTextEventArgs e)
		{
			// Cells the worker has not filled yet are empty and are left alone, so those rows show
			// blank dates until their data arrives.
			if(e.Value == "") return;
			// Only the Start Date and End Date columns hold raw time values. A value of 0 shows as
			// blank; any other value goes through Time_T2DateTime and is shown as "MM/dd/yy
			// HH:mm:ss".
			if((e.ColIndex == 1) || (e.ColIndex == 2))
			{
				string val;
				// Convert.ToUInt32 throws on text that is not a non-negative whole number, so
				// these columns must only ever receive numeric strings.
				uint uval = Convert.ToUInt32(e.Value);
				if(uval == 0)
					val = "";
				else
				{
					DateTime dt = new DateTime();
					dt = SiteAnalyzer.Utils.Time_T2DateTime(uval);
					val = dt.ToString("MM/dd/yy HH:mm:ss");
				}
				e.Value = val;
			}
		}

		// set site list item
		public void SetSiteListItem(int row, int col, string val)
		{
			// The worker thread calls this method, so the call is marshalled onto the UI thread by
			// invoking itself. The else branch then runs on the UI thread. Exceptions from Invoke,
			// such as the form being gone, are only written to the console, so the worker keeps
			// going.
			if (c1List1.InvokeRequired)
			{
				try
				{
					SetSiteListItemCallback d = new SetSiteListItemCallback(SetSiteListItem);
					this.Invoke(d, new object[] { row, col, val });
				}
				catch (Exception ex)
				{
					System.Console.WriteLine(ex);
				}
			}
			else
				c1List1.SetAddItemData(row, col, val);
		}

		// update site list thread
		private void UpdateSiteListThread()
		{
			// Runs on the thread started by UpdateSiteList and does nothing below version 36 or
			// with no site list. While it runs it sets m_UpdateSiteListActive; it checks
			// m_KillUpdateSiteList between requests and stops as soon as that is set.
			if ((m_SysConfig.ver < 36) || (m_SiteList == null)) return;

			m_UpdateSiteListActive = true;
			m_KillUpdateSiteList = false;
			bool abort = false;
			G3Client client = new G3Client();
			// A failed connect is tried again on Retry; Cancel ends the thread.
			while (MainMenu.Connect(ref client) < 0)
			{
				if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel)
				{
					m_UpdateSiteListActive = false;
					return;
				}
			}

			// get the site infor for the sitelist
			m_SiteInfoList = new MSG_GET_SITEINFO_RESP[m_SiteList.Length];
			long totSiteSize = 0;
			G3Commands g3Commands = new G3Commands();
			for (int i = 0; i < m_SiteList.Length; i++)
			{
				m_SiteInfoList[i] = new MSG_GET_SITEINFO_RESP();
				bool done = false;
				while ((!done) && (!m_KillUpdateSiteList))
				{
					// GetSiteInfo is polled every 100 ms until it reports done or a kill is
					// requested. Any status other than OK shows the error and ends the whole
					// fetch.
					G3Commands.ReturnCodes status = g3Commands.GetSiteInfo(client, m_SiteList[i], m_SysConfig.ver , ref done, ref m_SiteInfoList[i]);
					if (status != G3Commands.ReturnCodes.STATUS_OK)
					{
						abort = true;
						MessageBox.Show(G3Commands.GetErrString(status), "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
						break;
					}
					if (!done) Thread.Sleep(100);
				}
				// After an error or kill, rows already processed keep their dates, but no size
				// percentages are written.
				if (m_KillUpdateSiteList) abort = true;
				if (abort) break;

				SetSiteListItem(i, 1, m_SiteInfoList[i].startdate.ToString());
				SetSiteListItem(i, 2, m_SiteInfoList[i].enddate.ToString());
				totSiteSize += m_SiteInfoList[i].sitesz;
			}

			// update sizes
			if (!abort)
			{
				// Each site's percentage is measured against all site data plus free space. For
				// example, with a site of 200, sites totalling 600 and 400 free, the site shows
				// 200/1000×100 = "20.0".
				long totSpace = totSiteSize + m_BytesFree;
				m_BytesUsed = totSiteSize;
				for (int i = 0; i < m_SiteList.Length; i++)
				{
					float frac = (float)m_SiteInfoList[i].sitesz / (float)totSpace * 100;
					SetSiteListItem(i, 3, frac.ToString("0.0"));
				}
			}

			// The thread opens its own connection, and it is closed on both the success and abort
			// paths. The active flag is cleared before UpdateLogsFree runs, and UpdateLogsFree
			// runs only after a full success.
			MainMenu.Disconnect(ref client);
			m_UpdateSiteListActive = false;
			if (!abort) UpdateLogsFree();
		}

		// update site list
		private bool UpdateSiteList()
		{
			// Waits for any earlier worker to finish before clearing the rows it might still be
			// writing to.
			WaitForSiteListActive();
			c1List1.ClearItems();
			m_SiteList = null;
			G3Client client = new G3Client();
			bool failed = false;
			// A failed connect or a failed site-list request asks Retry/Cancel, and Cancel returns
			// false. The loop exits only on STATUS_OK, so failed is always false after it.
			while (true)
			{
				failed = false;
				int rval = MainMenu.Connect(ref client);
				if (rval < 0)
				{
					failed = true;
					if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel) return false;
				}
				if (!failed)
				{
					G3Commands g3Commands = new G3Commands();
					G3Commands.ReturnCodes status = g3Commands.GetSiteList(client, ref m_SiteList);
					if (status == G3Commands.ReturnCodes.STATUS_OK) break;
					failed = true;
					MainMenu.Disconnect(ref client);
					if (MessageBox.Show(G3Commands.GetErrString(status), "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel) return false;
				}
			}
			// A null list after a successful request means the monitor has no sites. Otherwise
			// each row gets only its ID, and the worker fills the rest over its own connection
			// while this one is closed.
			if (m_SiteList == null)
			{
				if (!failed)
				{
					m_BytesUsed = 0;	// site information deleted, so reset the used counter
					UpdateLogsFree();
				}
			}
			else
			{
				for (int i = 0; i < m_SiteList.Length; i++)
				{
					string data = m_SiteList[i] + ":::";
					c1List1.AddItem(data);
				}
				Thread updateSiteListThread = new Thread(UpdateSiteListThread);
				updateSiteListThread.Start();
			}
			MainMenu.Disconnect(ref client);
			return true;
		}

		/// <summary>
		/// Every check runs even after one fails, and the result is their combined AND. Sag and
		/// surge values are scaled by 100 for their individual checks but passed raw to
		/// ValidateSagSurge. The version gates read m_SysConfig.ver, except the peripheral log
		/// rate, which reads m_SysConfigNew.ver. Below version 42 that rate is in minutes and is
		/// converted to seconds, so 5 becomes 300.
		/// </summary>
		private bool ValidateSysConfig()
		{
			bool success = true;

			if(!ValidateHFMin(m_SysConfigNew.hfsensmin))
				success = false;
			if(!ValidateShapeMin(m_SysConfigNew.shapesensmin))
				success = false;
			if(!Validate0VHFMin(m_SysConfigNew.hfsensminng))
				success = false;
			if(!Validate0VShapeMin(m_SysConfigNew.shapesensminng))
				success = false;
			if(!ValidateGCurrLimit(m_SysConfigNew.gcurrlimit))
				success = false;
			if(!ValidateGCurrThresh(m_SysConfigNew.gcurrthresh))
				success = false;
			if(!ValidateHarmsLogRate(m_SysConfigNew.harmlograte))
				success = false;
			if(!ValidateRMSVILogRate(m_SysConfigNew.rmsvlograte))
				success = false;
			if(!ValidateACFreqLogRate(m_SysConfigNew.acfreqlograte))
				success = false;
			if(!ValidatePowerLogRate(m_SysConfigNew.powerlograte))
				success = false;
			if(!ValidateSagEnd(m_SysConfigNew.sagend*100))
				success = false;
			if(!ValidateSagStart(m_SysConfigNew.sagstart*100))
				success = false;
			if(!ValidateSurgeStart(m_SysConfigNew.surgestart*100))
				success = false;
			if(!ValidateSurgeEnd(m_SysConfigNew.surgeend*100))
				success = false;
			if(!ValidateSagSurge(m_SysConfigNew.sagstart, m_SysConfigNew.sagend, m_SysConfigNew.surgestart, m_SysConfigNew.surgeend))
				success = false;
			if(m_SysConfig.ver >= 27)
			{
				if(!ValidateSwellPreBuff(m_SysConfigNew.swellprebuff))
					success = false;
				if(!ValidateSwellMaxDur(m_SysConfigNew.swellmaxdur))
					success = false;
				if(!ValidateACFreqBand(m_SysConfigNew.acfreqband))
					success = false;
				if(!ValidateACFreqBand(m_SysConfigNew.acfreqband))
					success = false;
			}
			if(m_SysConfig.ver >= 29)
			{
				if(!ValidateShutdownTime(m_SysConfigNew.onbatterytime))
					success = false;
				if(!ValidateTHDLogRate(m_SysConfigNew.thdlograte))
					success = false;
				if(!ValidateMedVoltMult(m_SysConfigNew.mvvmult))
					success = false;
				if(!ValidateMedCurrMult(m_SysConfigNew.mvcmult))
					success = false;
			}
			if(m_SysConfig.ver >= 30)
			{
				if(!ValidatePSTime(m_SysConfigNew.psnapshottime))
					success = false;
				if(!ValidateSymmCompLogRate(m_SysConfigNew.symcomplograte))
					success = false;
			}
			if(m_SysConfig.ver >= 32)
			{
				if(!ValidateVoltLimit(m_SysConfigNew.sagsurgelimit))
					success = false;
				if(!ValidateVoltRenomLimit(m_SysConfigNew.renomlimit))
					success = false;
				if(!ValidateCurrTrig(m_SysConfigNew.currtrigamps))
					success = false;
				if(!ValidateCurrLimit(m_SysConfigNew.currtriglimit))
					success = false;
				if(!ValidateCurrRenomLimit(m_SysConfigNew.currrenomlimit))
					success = false;
			}
			if(m_SysConfig.ver >= 34)
			{
				if(!ValidatePALogRate(m_SysConfigNew.palograte))
					success = false;
			}
			if(m_SysConfigNew.ver < 42)
			{
				if(!ValidatePeriphLogRate(m_SysConfigNew.temphumlograte*60))
					success = false;
			}
			else
			{
				if(!ValidatePeriphLogRate(m_SysConfigNew.temphumlogratesecs))
					success = false;
			}
			if(m_SysConfig.ver >= 44)
			{
				if(!ValidateSwellPostBuff(m_SysConfigNew.swellpostbuff))
					success = false;
			}
			// The remote-access user is checked only on G6 systems with version 53 or later.
			if(m_SysConfig.ver >= 53 && MainMenu.GetSysType() == MainMenu.SYSTYPE_G6 )
			{
				if(!ValidateRAUser(m_SysConfigNew.rauser))
					success = false;
			}

			return success;
		}

		/// <summary>
		/// Reads the config currently on the monitor and compares system IDs with the pending copy.
		/// On a mismatch it disconnects the GUI and closes the dialog. If the read itself fails, it
		/// returns false without a message from here.
		/// </summary>
		private bool VerifySystemID()
		{
			MSG_SYS_CONFIG g3SysConfig = new MSG_SYS_CONFIG();
			if(MainMenu.ReadSysConfig(ref g3SysConfig))
			{
				if(g3SysConfig.systemid != m_SysConfigNew.systemid)
				{
					MessageBox.Show(
						"The monitor you are currently connected to is not\r\n"
						+ "the same monitor you originally connected to.\r\n\r\n"
						+ "Please reconnect to the monitor and try again.",
						"Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					MainForm.GUIDisconnect();
					this.Close();
					return false;
				}
				return true;
			}
			else
				return false;
		}
		/// <summary>
		/// Returns 0 if nothing changed or validation failed; validation failure leaves
		/// m_ConfigChanged set so the user can correct it. Returns -1 on an ID mismatch or a failed
		/// write, and clears the flag only for the ID case. Returns 1 once written.
		/// </summary>
		private int ValidateWriteSysConfig()
		{
			if(!m_ConfigChanged)
				return 0;

			if(!VerifySystemID())
			{
                m_ConfigChanged = false;
				return -1;
			}

			//	If this is G3 Monitor, fill id's and types from the peripheral table
			if(MainMenu.GetSysType() == MainMenu.SYSTYPE_EPA1500)
			{
				// For EPA1500 systems, each pconfig slot is rebuilt from PeriphTable: column 1
				// holds the ID and column 3 the type name. Slots with a blank ID, or past the end
				// of the table, are zeroed; for example, 3 rows and 8 slots zero slots 3–7.
				for (int n = 0; n < m_SysConfigNew.pconfig.Length; n++)
				{
					if (n < PeriphTable.Rows.Count)
					{
						if (PeriphTable.Rows[n][1].ToString() != "")
						{
							m_SysConfigNew.pconfig[n].pid = Convert.ToUInt32(PeriphTable.Rows[n][1]);
							m_SysConfigNew.pconfig[n].ptype = MainMenu.GetPeriphPType(PeriphTable.Rows[n][3].ToString());
						}
						else
						{
							m_SysConfigNew.pconfig[n].pid = 0;
							m_SysConfigNew.pconfig[n].ptype = 0;
						}
					}
					else
					{
						m_SysConfigNew.pconfig[n].pid = 0;
						m_SysConfigNew.pconfig[n].ptype = 0;
					}
				}
			}
			// m_SysConfig takes the pending copy before the write, so after a failed write it
			// already holds the new values while m_ConfigChanged stays set.
			if(ValidateSysConfig())
				m_SysConfig = m_SysConfigNew;
			else
				return 0;
			//
			//	Write it to the G3 Monitor
			//
			if(!MainMenu.WriteSysConfig(m_SysConfig))
				return -1;
			//
			//	success - clear changed flag
			//
			m_ConfigChanged = false;
			return 1;
		}

		/// <summary>
		/// Each minimum and maximum is checked on its own by the same range check. The logs-full
		/// threshold is checked only from alarm config version 2.
		/// </summary>
		private bool ValidateAlarmConfig()
		{
			bool success = true;

			if(!ValidateQuietTime(m_AlarmConfigNew.quiettime))
				success = false;
			if(!ValidateAlarmSagSurge(m_AlarmConfigNew.sagthresh))
				success = false;
			if(!ValidateAlarmSagSurge(m_AlarmConfigNew.surgethresh))
				success = false;
			if(!ValidateTempMinMax(m_AlarmConfigNew.mintemp))
				success = false;
			if(!ValidateTempMinMax(m_AlarmConfigNew.maxtemp))
				success = false;
			if(!ValidateHumMinMax(m_AlarmConfigNew.minhum))
				success = false;
			if(!ValidateHumMinMax(m_AlarmConfigNew.maxhum))
				success = false;
			if(!ValidateAirPMinMax(m_AlarmConfigNew.minairp))
				success = false;
			if(!ValidateAirPMinMax(m_AlarmConfigNew.maxairp))
				success = false;
			if(!ValidateTrans0V(m_AlarmConfigNew.ngtranspeak))
				success = false;
			if(!ValidateTransSplit(m_AlarmConfigNew.transsplit))
				success = false;
			if(!ValidateTransLowHigh(m_AlarmConfigNew.translow))
				success = false;
			if(!ValidateTransLowHigh(m_AlarmConfigNew.transhigh))
				success = false;
			if(!ValidateAlarmEmailSubject(m_AlarmConfigNew.emailsubject))
				success = false;
			if ((m_AlarmConfigNew.ver >= 2) && (!ValidateLogsFull(m_AlarmConfigNew.logsfull)))
				success = false;
			return success;
		}

		/// <summary>
		/// Each attempt opens a new connection and closes it right after the write. A non-zero
		/// currstate means the monitor refused the write: -2 means the config is invalid or the
		/// software is outdated, and any other value means the monitor is sampling. Only on a clean
		/// write is the shared alarm config updated and m_AlarmConfigChanged cleared.
		/// </summary>
		private int ValidateWriteAlarmConfig()
		{
			if(ValidateAlarmConfig())
				m_AlarmConfig = m_AlarmConfigNew;
			else
				return 0;

			bool failed;
			G3Client client;
			int currstate = 0;
			while (true)
			{
				failed = false;
				client = new G3Client();
				int rval = MainMenu.Connect(ref client);
				if (rval < 0)
				{
					failed = true;
					if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel) return -1;
				}
				if (!failed)
				{
					currstate = 0;
					G3Commands g3Commands = new G3Commands();
					G3Commands.ReturnCodes status = g3Commands.WriteAlarmConfig(client, m_AlarmConfig, ref currstate);
					MainMenu.Disconnect(ref client);
					if (status == G3Commands.ReturnCodes.STATUS_OK)
						break;
					if (MessageBox.Show(G3Commands.GetErrString(status), "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel) return -1;
				}
			}
			if (currstate != 0)
			{
				if (currstate == -2)
					MessageBox.Show("The Alarm Configuration is invalid or you have an obsolete version of Live-View.\nPlease check your alarm setting and update your Live-View software.", "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				else
					MessageBox.Show("The Alarm Configuration Write failed because the monitor is sampling.\nPlease leave Setup and stop sampling to make changes.", "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				return 0;
			}

			MainMenu.SetAlarmConfig(m_AlarmConfig);
			//
			//	success - clear changed flag
			//
			m_AlarmConfigChanged = false;
			return 1;
		}

		#region Network Configuration Validation
		/// <summary>
		/// Only a blank value is rejected; the address format is not checked here.
		/// </summary>
		private bool ValidateNetCfgIPAddress(string val)
		{
			if(val == "")
			{
				System.Windows.Forms.MessageBox.Show("Ethernet IP Address must be non-blank", "Invalid Setup Parameter", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}
			return true;
		}
		private bool ValidateNetCfgNetMask(string val)
		{
			if(val == "")
			{
				System.Windows.Forms.MessageBox.Show("Ethernet Net Mask must be non-blank", "Invalid Setup Parameter", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}
			return true;
		}
		private bool ValidateNetCfgGateway(string val)
		{
			if(val == "")
			{
				System.Windows.Forms.MessageBox.Show("Ethernet Gateway must be non-blank", "Invalid Setup Parameter", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Addresses are checked only when automatic IP is off. The || short-circuits, so only the
		/// first blank field produces a message.
		/// </summary>
		private bool ValidateNetConfig()
		{
			if(m_NetConfig.autoip == 0)
			{
				if( (!ValidateNetCfgIPAddress(m_NetConfig.ipaddress))	||
					(!ValidateNetCfgNetMask(m_NetConfig.subnetmask))	||
					(!ValidateNetCfgGateway(m_NetConfig.gateway))	)
					return false;
			}
			return true;
		}
		#endregion

		/// <summary>
		/// The inner loop retries the connect until it succeeds or the user cancels. The outer loop
		/// repeats the write while the status is not OK and the user chooses Retry. If the status
		/// is OK but currstate is non-zero, it returns 0 and leaves m_NetConfigChanged set.
		/// </summary>
		private int ValidateWriteNetConfig()
		{
			if(!ValidateNetConfig())
				return 0;

			bool failed;
			G3Client client;
			int currstate = 0;
			G3Commands.ReturnCodes status;
			do
			{
				do
				{
					failed = false;
					client = new G3Client();
					int rval = MainMenu.Connect(ref client);
					if (rval < 0)
					{
						failed = true;
						if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel) return -1;
					}
				}
				while (failed);
				currstate = 0;
				G3Commands g3Commands = new G3Commands();
				status = g3Commands.SetNetConfig(client, m_NetConfig, ref currstate);
				MainMenu.Disconnect(ref client);
				if (status != G3Commands.ReturnCodes.STATUS_OK)
				{
					if (MessageBox.Show(G3Commands.GetErrString(status), "Error", MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) == DialogResult.Cancel)
					    return -1;
				}
				else if (currstate != 0)
				{
					MessageBox.Show("The Ethernet Configuration Write failed.", "Error", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return 0;
				}
			}
			while (status != G3Commands.ReturnCodes.STATUS_OK);
			//
			//	success - clear changed flag
			//
			m_NetConfigChanged = false;
			return 1;
		}
	}
}
