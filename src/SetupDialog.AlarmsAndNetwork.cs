/*
 * Event handlers for the setup dialog's logging, alarm and network settings, working on the
 * working copies m_SysConfigNew, m_AlarmConfigNew, m_NetConfig and m_WiFiConfig and raising the
 * matching changed flag after an edit. Text fields are read on Leave: the text is parsed, checked
 * by a range validator that shows the allowed range in a message box, then stored in the working
 * copy and written back to the field. Check boxes set or clear bits in the alarm enable mask, and
 * the Secs/Mins buttons rescale a log rate before UpdateSurveyDuration refreshes the display. Only
 * the event-log and clear-logs buttons act at once, by connecting to the monitor or deleting
 * sites.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Diagnostics;
using Microsoft.VisualBasic;
using C1.Win.C1Chart;
using Renci.SshNet;

namespace AlveLix
{
	public partial class SetupDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Downloads Event.lgd for the selected site into the user's temp folder, converts it to a
		/// text Event.log there, and opens that file with whatever program Windows associates with
		/// it.
		/// </summary>
		private void butViewEventLog_Click(object sender, System.EventArgs e)
		{
			// A negative SelectedIndex means no row is selected, so there is no site name to
			// download.
			if(c1List1.SelectedIndex < 0)
			{
				CodeProject.Dialog.MsgBox.Show("Select a site to view in the listbox.");
				return;
			}

			// The site name is taken from the first column of the list's current row.
			string site = c1List1.Columns[0].Text;

			String filename = "Event.lgd";
			string tempdir = Path.GetTempPath();		// Ends with \

			string fullpath = tempdir;
			if(!fullpath.EndsWith("\\"))
				fullpath += "\\";
			fullpath += filename;

			G3Commands.ReturnCodes ret;
			G3Client myClient;
			G3Commands myCommands;

			myClient = new G3Client();

			// A negative return from Connect means no connection was made, so nothing is
			// downloaded.
			if(MainMenu.Connect(ref myClient) < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			myCommands = new G3Commands();
			// The download goes into tempdir, and the same folder is later passed to ToASCII, so
			// both steps work on the same copy of Event.lgd.
			ret = myCommands.DownloadFile(myClient, site, "Event.lgd", tempdir);
			// Disconnect comes before the result check, so the connection is closed whether or not
			// the download succeeded.
			MainMenu.Disconnect(ref myClient);

			if(ret != G3Commands.ReturnCodes.SUCCESS)
			{
				MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}

			// ToASCII is given only the folder; the next lines build the path of the Event.log
			// file it is expected to write there.
			SitePrep.EventLogFile.ToASCII(tempdir);
			string ascpath = tempdir;
			if(!ascpath.EndsWith("\\"))
				ascpath += "\\";
			ascpath += "Event.log";
			try
			{
				// Passing a document path to Process.Start opens it through the shell with the
				// program registered for the .log extension.
				Process.Start(ascpath);
			}
			catch(Exception err)
			{
				// If no program is registered for the extension, rundll32 runs shell32's
				// OpenAs_RunDLL, which shows the Windows "Open With" chooser for the file.
				if(err.Message == "No application is associated with the specified file for this operation")
				{
					ProcessStartInfo psi = new ProcessStartInfo("C:\\WINDOWS\\system32\\rundll32.exe");
					psi.Arguments = " C:\\WINDOWS\\system32\\shell32.dll, OpenAs_RunDLL " + ascpath;
					Process.Start(psi);
				}
			}
	}

		/// <summary>
		/// After the user confirms in ConfClearLogsDialog, deletes every site in m_SiteList, then
		/// clears the fault, DSP and monitor system logs through RxSetupDialog.
		/// </summary>
		private void butClearLogs_Click(object sender, System.EventArgs e)
		{
			ConfClearLogsDialog CLDialog;
			CLDialog = new ConfClearLogsDialog();
			CLDialog.ShowDialog(this);
			// m_ClearLogs is read only after ShowDialog returns, so it holds the user's answer in
			// the confirmation dialog.
			if(CLDialog.m_ClearLogs)
			{
				if(m_SiteList != null)
				{
					Cursor prevcursor = this.Cursor;
					this.Cursor = Cursors.WaitCursor;
					bool failure = false;
					// Sites are deleted in list order, and the loop stops at the first negative
					// return, so sites after a failed one are left in place.
					for(int i=0; i<m_SiteList.Length; i++)
					{
						if(DeleteSite(m_SiteList[i]) < 0)
						{
							failure = true;
							break;
						}
					}
					// The earlier cursor is restored before any message box appears, whether or
					// not a deletion failed.
					this.Cursor = prevcursor;
					if(!failure)
					{
						// UpdateSiteList runs only when UpdateLogsFree returns true; the
						// completion message is shown either way once every deletion has
						// succeeded.
						if(UpdateLogsFree())
							UpdateSiteList();
						MessageBox.Show("Clear Logs Complete.", "Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
				}
				// These three system logs are cleared whenever the user confirmed, even if
				// m_SiteList is null or a site deletion failed.
				RxSetupDialog.ClearSysFaultLog();
				RxSetupDialog.ClearDSPSysLog();
				RxSetupDialog.ClearMonSysLog();
			}
		}

		/// <summary>
		/// The button text names the unit the rate is shown in; each click switches it and rescales
		/// the stored value, e.g. 5 under "Secs" becomes 300 under "Mins", and 300 back becomes 5.
		/// </summary>
		private void butRMSVI_MS_Click(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			int secs = m_SysConfigNew.rmsvlograte;
			// Going back uses integer division, so a value such as 90 becomes 1 and the leftover
			// 30 is dropped.
			if(butRMSVI_MS.Text == "Secs")
			{
				butRMSVI_MS.Text = "Mins";
				secs = secs * 60;
			}
			else
			{
				butRMSVI_MS.Text = "Secs";
				secs = secs / 60;
			}
			// The RMS voltage and current logs share one rate, so both fields always get the same
			// value here.
			m_SysConfigNew.rmsvlograte = m_SysConfigNew.rmsclograte = secs;
			ValidateRMSVILogRate(m_SysConfigNew.rmsvlograte);
			UpdateSurveyDuration();
		}

		/// <summary>
		/// Same Secs/Mins toggle as the RMS button, applied to the AC frequency log rate only.
		/// </summary>
		private void butACFreq_MS_Click(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			int secs = m_SysConfigNew.acfreqlograte;
			if(butACFreq_MS.Text == "Secs")
			{
				butACFreq_MS.Text = "Mins";
				secs = secs * 60;
			}
			else
			{
				butACFreq_MS.Text = "Secs";
				secs = secs / 60;
			}
			m_SysConfigNew.acfreqlograte = secs;
			ValidateACFreqLogRate(m_SysConfigNew.acfreqlograte);
			UpdateSurveyDuration();
		}

		/// <summary>
		/// Same Secs/Mins toggle for the temperature/humidity peripheral rate, which is also kept
		/// in whole minutes in temphumlograte.
		/// </summary>
		private void butPeriph_MS_Click(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			int secs = m_SysConfigNew.temphumlogratesecs;
			if(butPeriph_MS.Text == "Secs")
			{
				butPeriph_MS.Text = "Mins";
				secs = secs * 60;
			}
			else
			{
				butPeriph_MS.Text = "Secs";
				secs = secs / 60;
			}
			m_SysConfigNew.temphumlogratesecs = secs;
			// The minute value is derived from the seconds value and never drops below 1, e.g. 30
			// seconds gives 30/60 = 0, which is raised to 1.
			m_SysConfigNew.temphumlograte = secs / 60;
			if(m_SysConfigNew.temphumlograte < 1)
				m_SysConfigNew.temphumlograte = 1;

			UpdateSurveyDuration();

			// With wireless probes enabled, the configuration is validated and written at once
			// rather than left for later, and the user is told the probes must be power-cycled.
			if(m_SysConfigNew.enablewireless > 0)
			{
				ValidateWriteSysConfig();
				MessageBox.Show("Any changes to the Peripheral Log Rate require\neach of the wireless probes to be power-cycled.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
		}

		/// <summary>
		/// Same Secs/Mins toggle, applied to the power log rate.
		/// </summary>
		private void butPOWER_MS_Click(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			int secs = m_SysConfigNew.powerlograte;
			if(butPOWER_MS.Text == "Secs")
			{
				butPOWER_MS.Text = "Mins";
				secs = secs * 60;
			}
			else
			{
				butPOWER_MS.Text = "Secs";
				secs = secs / 60;
			}
			m_SysConfigNew.powerlograte = secs;
			ValidatePowerLogRate(m_SysConfigNew.powerlograte);
			UpdateSurveyDuration();
		}

		/// <summary>
		/// Same Secs/Mins toggle, applied to the harmonics log rate.
		/// </summary>
		private void butHARMS_MS_Click(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			int secs = m_SysConfigNew.harmlograte;
			if(butHARMS_MS.Text == "Secs")
			{
				butHARMS_MS.Text = "Mins";
				secs = secs * 60;
			}
			else
			{
				butHARMS_MS.Text = "Secs";
				secs = secs / 60;
			}
			m_SysConfigNew.harmlograte = secs;
			ValidateHarmsLogRate(m_SysConfigNew.harmlograte);
			UpdateSurveyDuration();
		}

		/// <summary>
		/// Stores the combo's index as the USB download type, so the order of the combo's items
		/// must match the codes the monitor expects.
		/// </summary>
		private void cmbUSBDownload_Leave(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			m_SysConfigNew.usbdloadtype = cmbUSBDownload.SelectedIndex;
		}

		/// <summary>
		/// Reset-on-USB and weekly logs cannot both be on: checking this box clears the weekly-logs
		/// box, whose own handler then sets weeklog to 0.
		/// </summary>
		private void chkResetOnUSB_CheckedChanged(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			if(chkResetOnUSB.Checked)
			{
				m_SysConfigNew.resetonusb = 1;
				if(chkWeeklyLogs.Checked)
					chkWeeklyLogs.Checked = false;
			}
			else
				m_SysConfigNew.resetonusb = 0;
		}

		/// <summary>
		/// Accepts a whole number of weeks from 5 to 30 inclusive; out-of-range values show
		/// WEEKS_RANGE and leave weeklylogslimit and the changed flag untouched.
		/// </summary>
		private void edWeeks_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(edWeeks.Text);
				// Empty or non-numeric text makes Convert.ToInt32 throw, which the catch below
				// reports as an invalid value.
				if((val < 5) || (val > 30))
				{
					MessageBox.Show(WEEKS_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
				m_ConfigChanged = true;
				m_SysConfigNew.weeklylogslimit = val;
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// The weeks field is editable only while weekly logs are enabled, and enabling them clears
		/// reset-on-USB, which is the other half of the exclusion set up in the reset-on-USB
		/// handler.
		/// </summary>
		private void chkWeeklyLogs_CheckedChanged(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			edWeeks.Enabled = chkWeeklyLogs.Checked;
			if(chkWeeklyLogs.Checked)
			{
				m_SysConfigNew.weeklog = 1;
				if(chkResetOnUSB.Checked)
					chkResetOnUSB.Checked = false;
			}
			else
				m_SysConfigNew.weeklog = 0;
		}

		/// <summary>
		/// The alarm enable state is written into both the working copy and the current
		/// configuration before DrawForm redraws the form.
		/// </summary>
		private void butEnableAlarms_CheckedChanged(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;
			if(butEnableAlarms.Checked)
				m_SysConfigNew.enablealarms = m_SysConfig.enablealarms = 1;
			else
				m_SysConfigNew.enablealarms = m_SysConfig.enablealarms = 0;
			DrawForm();
		}

		/// <summary>
		/// Shows QUIET_TIME_RANGE and returns false when the value lies outside 2 to QUIET_TIME_MAX
		/// inclusive; true otherwise.
		/// </summary>
		private bool ValidateQuietTime(int val)
		{
			if((val < 2) || (val > QUIET_TIME_MAX))
			{
				MessageBox.Show(QUIET_TIME_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtQuietTime_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// Text that does not parse as an integer throws here and is handled by the catch,
				// which reports the range and returns focus to the field.
				int val = Convert.ToInt32(txtQuietTime.Text);
				ValidateQuietTime(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.quiettime = val;
				txtQuietTime.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + QUIET_TIME_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtQuietTime.Focus();
			}
		}



		/// <summary>
		/// Sag and surge thresholds share this check: 5.0 to 100.0 inclusive, with
		/// ALARM_SAGSURGE_RANGE shown on failure.
		/// </summary>
		private bool ValidateAlarmSagSurge(float val)
		{
			if((val < 5.0f) || (val > 100.0f))
			{
				MessageBox.Show(ALARM_SAGSURGE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtSagPerc_Leave(object sender, System.EventArgs e)
		{
			try
			{
				// The value is shown again with one decimal place, e.g. an entry of 12.34 is
				// displayed as 12.3.
				float val = Convert.ToSingle(txtSagPerc.Text);
				ValidateAlarmSagSurge(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.sagthresh = val;
				txtSagPerc.Text = val.ToString("0.0");		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_SAGSURGE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtSagPerc.Focus();
			}
		}

		private void txtSurgePerc_Leave(object sender, System.EventArgs e)
		{
			try
			{
				float val = Convert.ToSingle(txtSurgePerc.Text);
				ValidateAlarmSagSurge(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.surgethresh = val;
				txtSurgePerc.Text = val.ToString("0.0");		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_SAGSURGE_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtSurgePerc.Focus();
			}
		}

		/// <summary>
		/// Both temperature limits are checked against 0 to ALARM_TEMPMINMAX_MAX inclusive; the
		/// minimum and maximum are not compared with each other here.
		/// </summary>
		private bool ValidateTempMinMax(int val)
		{
			if((val < 0) || (val > ALARM_TEMPMINMAX_MAX))
			{
				MessageBox.Show(ALARM_TEMPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtTempMin_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTempMin.Text);
				ValidateTempMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.mintemp = val;
				txtTempMin.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TEMPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTempMin.Focus();
			}
		}

		private void txtTempMax_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTempMax.Text);
				ValidateTempMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.maxtemp = val;
				txtTempMax.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TEMPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTempMax.Focus();
			}
		}

		/// <summary>
		/// Both humidity limits are checked against 0 to 100 inclusive.
		/// </summary>
		private bool ValidateHumMinMax(int val)
		{
			if((val < 0) || (val > 100))
			{
				MessageBox.Show(ALARM_HUMMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtHumidityMin_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtHumidityMin.Text);
				ValidateHumMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.minhum = val;
				txtHumidityMin.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_HUMMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtHumidityMin.Focus();
			}
		}

		private void txtHumidityMax_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtHumidityMax.Text);
				ValidateHumMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.maxhum = val;
				txtHumidityMax.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_HUMMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtHumidityMax.Focus();
			}
		}

		/// <summary>
		/// Both air-pressure limits share the range ALARM_AIRPMINMAX_MIN to ALARM_AIRPMINMAX_MAX
		/// inclusive.
		/// </summary>
		private bool ValidateAirPMinMax(int val)
		{
			if((val < ALARM_AIRPMINMAX_MIN) || (val > ALARM_AIRPMINMAX_MAX))
			{
				MessageBox.Show(ALARM_AIRPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtAirPMin_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtAirPMin.Text);
				ValidateAirPMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.minairp = val;
				txtAirPMin.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_AIRPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtAirPMin.Focus();
			}
		}

		private void txtAirPMax_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtAirPMax.Text);
				ValidateAirPMinMax(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.maxairp = val;
				txtAirPMax.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_AIRPMINMAX_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtAirPMax.Focus();
			}
		}

		/// <summary>
		/// The logs-full threshold must lie between 40 and LOGSFULL_MAX inclusive.
		/// </summary>
		private bool ValidateLogsFull(int val)
		{
			if((val < 40) || (val > LOGSFULL_MAX))
			{
				MessageBox.Show(LOGSFULL_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtLogsFull_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtLogsFull.Text);
				ValidateLogsFull(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.logsfull = val;
				txtLogsFull.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + LOGSFULL_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtLogsFull.Focus();
			}
		}

		/// <summary>
		/// The 0V transient peak threshold, stored as ngtranspeak, must lie between 0 and 1000
		/// inclusive.
		/// </summary>
		private bool ValidateTrans0V(int val)
		{
			if((val < 0) || (val > 1000))
			{
				MessageBox.Show(ALARM_TRANS0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtTrans0V_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTrans0V.Text);
				ValidateTrans0V(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.ngtranspeak = val;
				txtTrans0V.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TRANS0V_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTrans0V.Focus();
			}
		}

		/// <summary>
		/// The transient split value must lie between 0 and ALARM_TRANSSPLIT_MAX inclusive.
		/// </summary>
		private bool ValidateTransSplit(int val)
		{
			if((val < 0) || (val > ALARM_TRANSSPLIT_MAX))
			{
				MessageBox.Show(ALARM_TRANSSPLIT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtTransSplit_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTransSplit.Text);
				ValidateTransSplit(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.transsplit = val;
				txtTransSplit.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TRANSSPLIT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTransSplit.Focus();
			}
		}

		/// <summary>
		/// The low and high transient thresholds share the range 0 to 1000 inclusive; nothing here
		/// requires low to be below high.
		/// </summary>
		private bool ValidateTransLowHigh(int val)
		{
			if((val < 0) || (val > 1000))
			{
				MessageBox.Show(ALARM_TRANSLOWHIGH_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		private void txtTransLow_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTransLow.Text);
				ValidateTransLowHigh(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.translow = val;
				txtTransLow.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TRANSLOWHIGH_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTransLow.Focus();
			}
		}

		private void txtTransHigh_Leave(object sender, System.EventArgs e)
		{
			try
			{
				int val = Convert.ToInt32(txtTransHigh.Text);
				ValidateTransLowHigh(val);
				m_AlarmConfigChanged = true;
				m_AlarmConfigNew.transhigh = val;
				txtTransHigh.Text = val.ToString();		// Update the edit field with the validated value
			}
			catch
			{
				MessageBox.Show("Not a valid value.\n" + ALARM_TRANSLOWHIGH_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtTransHigh.Focus();
			}
		}

		/// <summary>
		/// Adds the typed address to the first free one of the ten fixed recipient slots and to the
		/// list box, so the slots and the list stay in step.
		/// </summary>
		private void butAddEmail_Click(object sender, System.EventArgs e)
		{
			// The trimmed text is written back to the field, so length checks and the stored value
			// both use the version without surrounding spaces.
			txtAlarmEmail.Text = txtAlarmEmail.Text.Trim();
			if(txtAlarmEmail.Text.Length == 0)
				return;
			// Addresses of up to 63 characters pass this check; 64 or more are rejected.
			if(txtAlarmEmail.Text.Length > 63)
			{
				MessageBox.Show("Email addresses must be less than 63 characters long.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			int i;
			// A slot is free when its string is empty, so removed addresses leave gaps that later
			// additions reuse.
			for(i=0; i<10; i++)
			{
				if(m_AlarmConfigNew.toemailsaddr[i].str.Length == 0)
					break;		// Found empty slot
			}
			// The loop runs to 10 only if no empty slot was found, meaning all ten slots are in
			// use.
			if(i == 10)
			{
				MessageBox.Show("The monitor only supports a maximum of 10 email addresses.", "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			m_AlarmConfigNew.toemailsaddr[i].str = txtAlarmEmail.Text;
			listAlarmEmail.Items.Add(txtAlarmEmail.Text);
			txtAlarmEmail.Text = "";
			m_AlarmConfigChanged = true;
		}

		/// <summary>
		/// Clears every recipient slot whose text equals the selected address, so duplicate entries
		/// are all cleared, then removes the selected item from the list.
		/// </summary>
		private void butRemoveEmail_Click(object sender, System.EventArgs e)
		{
			if(listAlarmEmail.SelectedItem == null)
			{
				CodeProject.Dialog.MsgBox.Show("Please select an email address to be removed.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
				return;
			}
			string selected = listAlarmEmail.SelectedItem.ToString();
			for(int i=0; i<10; i++)
			{
				if(m_AlarmConfigNew.toemailsaddr[i].str == selected)
					m_AlarmConfigNew.toemailsaddr[i].str = "";
			}
			// Only the selected list item is removed, even if the same address appears in the list
			// more than once.
			listAlarmEmail.Items.Remove(listAlarmEmail.SelectedItem);
			m_AlarmConfigChanged = true;
		}

		/// <summary>
		/// Each alarm check box owns one bit of enableflags: power failure is 1, sag/surge 2, 0V
		/// transients 4 and transients 8; setting or clearing one bit leaves the others unchanged.
		/// </summary>
		private void ChkPowerFailure_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(ChkPowerFailure.Checked)
				m_AlarmConfigNew.enableflags |= 1u;
			else
				m_AlarmConfigNew.enableflags &= ~1u;
		}

		private void chkTransients_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkTransients.Checked)
				m_AlarmConfigNew.enableflags |= 8u;
			else
				m_AlarmConfigNew.enableflags &= ~8u;
		}

		private void chk0VTransients_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chk0VTransients.Checked)
				m_AlarmConfigNew.enableflags |= 4u;
			else
				m_AlarmConfigNew.enableflags &= ~4u;
		}

		private void chkSagSurge_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkSagSurge.Checked)
				m_AlarmConfigNew.enableflags |= 2u;
			else
				m_AlarmConfigNew.enableflags &= ~2u;
		}

		/// <summary>
		/// Temperature, humidity, air pressure and logs-full alarms use named bit constants in
		/// place of literal masks, set and cleared in the same way.
		/// </summary>
		private void chkTemp_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkTemp.Checked)
				m_AlarmConfigNew.enableflags |= ALARMS_TEMP;
			else
				m_AlarmConfigNew.enableflags &= ~ALARMS_TEMP;
		}

		private void chkHumidity_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkHumidity.Checked)
				m_AlarmConfigNew.enableflags |= ALARMS_HUM;
			else
				m_AlarmConfigNew.enableflags &= ~ALARMS_HUM;
		}

		private void chkAirP_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkAirP.Checked)
				m_AlarmConfigNew.enableflags |= ALARMS_AIRP;
			else
				m_AlarmConfigNew.enableflags &= ~ALARMS_AIRP;
		}

		private void chkLogsFull_CheckedChanged(object sender, System.EventArgs e)
		{
			m_AlarmConfigChanged = true;
			if(chkLogsFull.Checked)
				m_AlarmConfigNew.enableflags |= ALARMS_LOGSFULL;
			else
				m_AlarmConfigNew.enableflags &= ~ALARMS_LOGSFULL;
		}

		/// <summary>
		/// The automatic and static address radios are kept opposite by hand, and the address, mask
		/// and gateway fields can be edited only while static is chosen.
		/// </summary>
		private void radEthAuto_Click(object sender, System.EventArgs e)
		{
			radEthStatic.Checked = !radEthAuto.Checked;
			ctrEthIPAddress.Enabled = radEthStatic.Checked;
			ctrlEthNetMask.Enabled = radEthStatic.Checked;
			ctrlEthGateway.Enabled = radEthStatic.Checked;
			// autoip is 1 for automatic addressing and 0 for static.
			if(radEthAuto.Checked)
				m_NetConfig.autoip = 1;
			else
				m_NetConfig.autoip = 0;
			m_NetConfigChanged = true;
		}

		/// <summary>
		/// Mirror of the automatic-address handler, starting from the static radio's new state.
		/// </summary>
		private void radEthStatic_Click(object sender, System.EventArgs e)
		{
			radEthAuto.Checked = !radEthStatic.Checked;
			ctrEthIPAddress.Enabled = radEthStatic.Checked;
			ctrlEthNetMask.Enabled = radEthStatic.Checked;
			ctrlEthGateway.Enabled = radEthStatic.Checked;
			if(radEthAuto.Checked)
				m_NetConfig.autoip = 1;
			else
				m_NetConfig.autoip = 0;
			m_NetConfigChanged = true;
		}

		/// <summary>
		/// Address, mask and gateway are stored as trimmed text when each field loses focus.
		/// </summary>
		private void ctrEthIPAddress_Leave(object sender, System.EventArgs e)
		{
			m_NetConfig.ipaddress = ctrEthIPAddress.Text.Trim();
			m_NetConfigChanged = true;
		}

		private void ctrlEthNetMask_Leave(object sender, System.EventArgs e)
		{
			m_NetConfig.subnetmask = ctrlEthNetMask.Text.Trim();
			m_NetConfigChanged = true;
		}

		private void ctrlEthGateway_Leave(object sender, System.EventArgs e)
		{
			m_NetConfig.gateway = ctrlEthGateway.Text.Trim();
			m_NetConfigChanged = true;
		}

		private void cmbWifiMode_Leave(object sender, System.EventArgs e)
		{
			m_WiFiConfig.mode = 1;
			m_WiFiConfigChanged = true;
		}

		/// <summary>
		/// Maps the chosen current-sensor text to a current multiplier and sensor code;
		/// configurations with ver below 40 use a digital-integrator flag, later ones a
		/// phasecurrtype code.
		/// </summary>
		private void cmbCurrMult_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(m_SysConfig.ver < 40)
			{
				float prevmult = m_SysConfigNew.currmult;
				int prevdigint = m_SysConfigNew.digint;
				// digint is reset first so it stays 1 only when the digital-integrator entry is
				// the one selected.
				m_SysConfigNew.digint = 0;

				if(cmbCurrMult.Text == CURRSTR_3000AMP)
					m_SysConfigNew.currmult = 10.0f;		// 100mV = 1000A, MS-3000 Mate CT
				else if(cmbCurrMult.Text == CURRSTR_6000AMP)
					m_SysConfigNew.currmult = 20.0f;		// 50mV  = 1000A, MS-6000 Mate CT
				else if(cmbCurrMult.Text == CURRSTR_DIGINTEG)
				{
					m_SysConfigNew.currmult = 1.0f;
					m_SysConfigNew.digint = 1;				// Digital Integrator
				}
				else if(cmbCurrMult.Text == CURRSTR_10A_AEMC)
					m_SysConfigNew.currmult = CURRMULT_10A_AEMC;		// 4V = 1000A, AEMC 10A S/W
				else
					m_SysConfigNew.currmult = 1.0f;			// Flexi-1000A or MS-45 v4+, MS-330/660/1500 Mate CT

				// The changed flag is raised only when the multiplier or flag actually changes,
				// e.g. reselecting the same 3000A entry leaves it as it was, while moving to 6000A
				// changes 10.0 to 20.0 and raises it.
				if((prevmult != m_SysConfigNew.currmult) || (prevdigint != m_SysConfigNew.digint))
					m_ConfigChanged = true;
			}
			else
			{
				// Newer configurations identify the sensor by phasecurrtype: 0 default, 1 3000A, 2
				// 6000A, 3 digital integrator, 7 10A AEMC, 8 generation-3 CT, 9 1000A AEMC.
				int prevtype = m_SysConfigNew.phasecurrtype;
				float prevmult = m_SysConfigNew.currmult;
				if(cmbCurrMult.Text == CURRSTR_3000AMP)		// 3000 Amp
				{
					m_SysConfigNew.currmult = 10.0f;		// 100mV = 1000A, MS-3000 Mate CT
					m_SysConfigNew.phasecurrtype = 1;
				}
				else if(cmbCurrMult.Text == CURRSTR_6000AMP)	// 6000 Amp
				{
					m_SysConfigNew.currmult = 20.0f;		// 50mV  = 1000A, MS-6000 Mate CT
					m_SysConfigNew.phasecurrtype = 2;
				}
				else if(cmbCurrMult.Text == CURRSTR_DIGINTEG)	// Digital Integrator
				{
					m_SysConfigNew.currmult = 1.0f;
					m_SysConfigNew.phasecurrtype = 3;
				}
				else if(cmbCurrMult.Text == CURRSTR_GEN3)	// Generation-3 MS-xxx Mate CT
				{
					m_SysConfigNew.currmult = CURRMULT_GEN3;			// 26.3V = 3000A, MS-xxx Mate CT
					m_SysConfigNew.phasecurrtype = 8;
				}
				else if(cmbCurrMult.Text == CURRSTR_10A_AEMC)	// 10A AEMC
				{
					m_SysConfigNew.currmult = CURRMULT_10A_AEMC;		// 4V = 1000A, AEMC 10A S/W
					m_SysConfigNew.phasecurrtype = 7;
				}
				else if(cmbCurrMult.Text == CURRSTR_1000A_AEMC)	// 1000A AEMC
				{
					m_SysConfigNew.currmult = 10.0f;				// 100mV = 1000A, AEMC 1000A
					m_SysConfigNew.phasecurrtype = 9;
				}
				else
				{
					m_SysConfigNew.currmult = 1.0f;			// Flexi-1000A or MS-45 v4+
					m_SysConfigNew.phasecurrtype = 0;
				}
				// Any text not matched above falls to type 0 with multiplier 1.0, and only a
				// change in type or multiplier raises the changed flag.
				if((prevtype != m_SysConfigNew.phasecurrtype) || (prevmult != m_SysConfigNew.currmult))
					m_ConfigChanged = true;
			}
		}
	}
}
