/*
 * Handles setup actions that reach the connected monitor: resetting the pending system config to
 * defaults, starting a new site, offset and gain tests, NTP, remote access and label printing.
 * Edits go into m_SysConfigNew or m_AlarmConfigNew and raise the matching changed flag; NewSite
 * reads those flags to decide which ValidateWrite calls to make. Each monitor exchange follows one
 * pattern: build a new G3Client, open it with MainMenu.Connect, issue G3Commands calls, then
 * MainMenu.Disconnect. Failures appear in a MessageBox, and some paths offer Retry, which repeats
 * the whole connect-and-command sequence.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using SiteAnalyzer;

namespace AlveLix
{
	public partial class SetupDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Overwrites the pending config with defaults and sets m_ConfigChanged so the reset counts
		/// as a pending edit. Fields are grouped by the config version that introduced them, and
		/// each group is applied only when ver reaches it. For example, a ver 40 config gets the
		/// blocks up to the 40 block plus the network defaults, but not swellpostbuff (44) or the
		/// NTP fields (45).
		/// </summary>
		private void RxDefaultConfig()
		{
			m_ConfigChanged = true;
			for (int i = 0; i < 5; i++)
			{
				m_SysConfigNew.invertcurr[i] = 1.0f;
			}
			m_SysConfigNew.acfreqlograte		= QUIET_TIME_MAX;
			m_SysConfigNew.rmsvlograte			= QUIET_TIME_MAX;
			m_SysConfigNew.rmsclograte			= QUIET_TIME_MAX;
			m_SysConfigNew.harmlograte			= QUIET_TIME_MAX;
			m_SysConfigNew.enableharms			= 0;	// Disable harmonics logging and CONTROL charting
			m_SysConfigNew.powerlograte			= QUIET_TIME_MAX;
			m_SysConfigNew.enablepower			= 1;	// Enable Power logging and CONTROL charting
			m_SysConfigNew.temphumlograte		= 5;
			m_SysConfigNew.tempmode				= 0;
			m_SysConfigNew.temphumlogratesecs	= QUIET_TIME_MAX;
			m_SysConfigNew.usbdloadtype			= 0;
			m_SysConfigNew.sagstart				= 0.05f;
			m_SysConfigNew.sagend				= 0.04f;
			m_SysConfigNew.surgestart			= 0.05f;
			m_SysConfigNew.surgeend				= 0.04f;
			m_SysConfigNew.sagsurgelimit		= 100;
			m_SysConfigNew.gcurrthresh			= 1.0f;
			m_SysConfigNew.gcurrlimit			= 15;
			m_SysConfigNew.hfsensmin			= 14;
			m_SysConfigNew.shapesensmin			= 14;
			m_SysConfigNew.hfsensminng			= 10;
			m_SysConfigNew.shapesensminng		= 10;
			m_SysConfigNew.enablewireless		= 0;	// Default to OFF
			m_SysConfigNew.zerovoltlimit		= 10;
			m_SysConfigNew.weeklylogslimit		= 26;	// Default to 1/2 years
			m_SysConfigNew.snapshotdelay		= QUIET_TIME_MAX;
			m_SysConfigNew.renomlimit			= ALARM_TEMPMINMAX_MAX;
			m_SysConfigNew.enabletemphum		= 1;	// Default to enabled
			m_SysConfigNew.phaseangle			= 0;
			m_SysConfigNew.acfreq				= 60;
			m_SysConfigNew.resetonusb			= 0;
			m_SysConfigNew.snapshotspc			= 0;
			m_SysConfigNew.wcspc				= 64;
			if (m_SysConfigNew.ver >= 27)
			{
				// Swell defaults depend on system type: G2 keeps 10 and 1, and every other type
				// gets 6 * 60 = 360 and 5.
				m_SysConfigNew.swellmaxdur = 10;
				m_SysConfigNew.swellprebuff = 1;
				if (MainMenu.GetSysType() != SysTypeEnum.G2)
				{
					m_SysConfigNew.swellmaxdur = 6 * 60;
					m_SysConfigNew.swellprebuff = 5;
				}
				m_SysConfigNew.acfreqmode = 2;
				m_SysConfigNew.acfreqband = 2;
				m_SysConfigNew.acfreqtime = 30;
			}
			if (m_SysConfigNew.ver >= 29)
			{
				m_SysConfigNew.thdlograte = QUIET_TIME_MAX;
				m_SysConfigNew.enablethd = 1;
				m_SysConfigNew.enablemv = 0;
				m_SysConfigNew.mvvmult = 1.0f;
				m_SysConfigNew.mvcmult = 1.0f;
				m_SysConfigNew.onbatterytime = 5;
			}
			if (m_SysConfigNew.ver >= 30)
			{
				m_SysConfigNew.enablepsnapshot = 0;
				m_SysConfigNew.psnapshottime = 5;
			}
			if (m_SysConfigNew.ver >= 31)
			{
				m_SysConfigNew.enablesymcomp = 1;
				m_SysConfigNew.symcomplograte = QUIET_TIME_MAX;
			}
			if (m_SysConfigNew.ver >= 32)
			{
				m_SysConfigNew.currtrigenable = 0;
				m_SysConfigNew.gcurrtrigenable = 1;
				m_SysConfigNew.currtrigamps = 10.0f;
				m_SysConfigNew.currtriglimit = 50;
				m_SysConfigNew.currrenomlimit = 4;
				m_SysConfigNew.swellend = 0;
			}
			if (m_SysConfigNew.ver >= 34)
			{
				m_SysConfigNew.enablepa = 0;
				m_SysConfigNew.palograte = QUIET_TIME_MAX;
			}
			if (m_SysConfigNew.ver >= 35)
			{
				m_SysConfigNew.netpower = 0;
				m_SysConfigNew.remotesync = 0;
			}
			if (m_SysConfigNew.ver >= 37)
			{
				m_SysConfigNew.enableresetswell = 0;
			}
			if (m_SysConfigNew.ver >= 39)
			{
				m_SysConfigNew.symmcompseq = 0;
				m_SysConfigNew.symmcompmode = 1;
				m_SysConfigNew.digint = 0;
			}
			if (m_SysConfigNew.ver >= 40)
			{
				m_SysConfigNew.neutrigenable = 0;
				m_SysConfigNew.neutrigamps = 10f;
				m_SysConfigNew.neutriglimit = 50;
			}
			if (m_SysConfigNew.ver >= 41)
			{
				m_SysConfigNew.fpinfo = 0;
				m_SysConfigNew.fpperiphid = 0;
			}

			// Network defaults
			if (m_SysConfigNew.ver >= 26)
			{
				DefaultNetConfig();
				DefaultWiFiConfig();
			}

			if (m_SysConfigNew.ver >= 44)
			{
                // Same system-type split as the swell defaults above: G2 gets 1 and all others get
                // 10.
                m_SysConfigNew.swellpostbuff = (MainMenu.GetSysType() == SysTypeEnum.G2) ? 1 : 10;
			}

			if (m_SysConfigNew.ver >= 45)
			{
				m_SysConfigNew.ntpenable = 0;
				m_SysConfigNew.ntpserver = "";
				m_SysConfigNew.ntptimeout = 15;
			}

			if (m_SysConfigNew.ver >= 47)
			{
				m_SysConfigNew.currsettle = 15;
				m_SysConfigNew.fullcyclerms = 0;
			}

			if (m_SysConfigNew.ver >= 49)
			{
				m_SysConfigNew.snapshotspc = 0;
				m_SysConfigNew.wcspc = 64;
			}

			if (m_SysConfigNew.ver >= 53)
			{
				m_SysConfigNew.remoteaccess = 0;
				m_SysConfigNew.rauser = "";
			}

			if (m_SysConfigNew.ver >= 55)
			{
				m_SysConfigNew.calexpdate = 0;
			}

			if (m_SysConfigNew.ver >= 56)
			{
				m_SysConfigNew.simulator = 0;
			}

			if (m_SysConfigNew.ver >= 57)
			{
				m_SysConfigNew.ppvolttrigenable = 0;
				m_SysConfigNew.enabletransients = 1;
			}

			// Alarms are switched off before DefaultAlarmConfig runs, so the alarm defaults are
			// applied with alarms disabled.
			m_SysConfigNew.enablealarms = 0;

			DefaultAlarmConfig();
		}

		// Commit flash cache stuff
		private int FlushCaches()
		{
			// Bail for GIII
			if (m_SysConfig.ver < 46)
				return 1;

			// Returns 1 when the flush succeeds, and also when m_SysConfig (the config read from
			// the monitor, not the pending one) is below version 46. Returns -1 when the user
			// cancels. NewSite treats any negative result as a reason to abort.
			G3Client client;

			bool retry;
			// A new client is built on every pass, and the loop repeats only while Connect fails
			// and the user keeps choosing Retry.
			do{
				client = new G3Client();
				retry = false;

				if (MainMenu.Connect(ref client) < 0)
				{
					retry = true;

					if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)
						== DialogResult.Cancel)
					{
						return -1;
					}
				}
			}while(retry);

			// Flush the caches
			int blocksCommitted = 0;
			G3Commands g3 = new G3Commands();
			G3Commands.ReturnCodes ret = g3.FlushCaches(client, ref blocksCommitted);

			MainMenu.Disconnect(ref client);

			// Choosing Retry runs the whole connect and flush again; Cancel returns -1.
			if (ret != G3Commands.ReturnCodes.OK)
			{
				retry = true;
				if ( MessageBox.Show(G3Commands.GetErrString(ret), "Error", 
					MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)
					== DialogResult.Cancel )
				{
					MainMenu.Disconnect(ref client);
					return -1;
				}
				return FlushCaches();
			}

			MainMenu.Disconnect(ref client);

			return 1;
		}

		/// <summary>
		/// Asks for the new site's details, then commits the monitor's caches, since the comment
		/// below notes they are reset. It applies the site ID, the weekly-log choice and, for Rx
		/// sites, the default config, then writes every config whose changed flag is set. After
		/// that it tells the monitor to continue the named site or to reset its event IDs. Only
		/// when that command succeeds are the snapshot, field-notes and chart forms told that a new
		/// site began.
		/// </summary>
		private void NewSite(bool rxsite)
		{
			// Display the dialog box
			NewSiteDialog n = new NewSiteDialog();
			n.FormBorderStyle = FormBorderStyle.FixedDialog;
			n.Location = this.PointToScreen(new Point(100, 100));
			n.ShowDialog(this);

			if (!n.Canceled())
			{
				// Commit the caches to flash before doing a new site because they are reset under the hood.
				if (FlushCaches() < 0) return;

				m_ConfigChanged = true;
				// The trimmed ID is stored both in the dialog's m_SiteID and in the pending config
				// that is written below.
				m_SiteID = m_SysConfigNew.siteid = n.GetSiteID().Trim();
				if (n.GetWeeklyLogs())
				{
					// Choosing weekly logs forces resetonusb to 0. Choosing no weekly logs leaves
					// resetonusb as it was.
					m_SysConfigNew.weeklog = 1;
					m_SysConfigNew.resetonusb = 0;
				}
				else m_SysConfigNew.weeklog = 0;

				if (rxsite)
				{
					// This runs after the site ID and weekly-log choices. RxDefaultConfig does not
					// touch siteid or weeklog, so those values survive, but it sets resetonusb to
					// 0 in every case.
					this.RxDefaultConfig();
				}

				// A failed system-config write stops the process before the alarm, network and
				// WiFi writes and before the site command. The form is still redrawn from the
				// pending values so it matches what the user entered.
				if (this.ValidateWriteSysConfig() < 0)
				{
					FillForm(m_SysConfigNew);
					DrawForm();
					UpdateLogsFree();
					return;		// Abort the site creation
				}

				if (m_AlarmConfigChanged)
				{
					ValidateWriteAlarmConfig();
				}
				
				if (m_NetConfigChanged)
				{
					ValidateWriteNetConfig();
				}

				if (m_WiFiConfigChanged)
				{
					ValidateWriteWiFiConfig();
				}

				FillForm(m_SysConfigNew);
				DrawForm();
				UpdateLogsFree();

				bool retry;
				// Retry repeats both the connect and the site command. Cancel on a connect error
				// returns, and Cancel on a command error leaves through the break below.
				do{
					retry = false;
					G3Client client = new G3Client();

					if (MainMenu.Connect(ref client) < 0)
					{
						retry = true;

						if (MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)
							== DialogResult.Cancel)
						{
							return;
						}
					}
					if (!retry)
					{
						G3Commands g3 = new G3Commands();
						G3Commands.ReturnCodes ret;
						if (n.GetContinueSite())
						{
							int bufferFull = 0;
							// The buffer-full value returned by ContinueSite is not read here.
							ret = g3.ContinueSite(client, m_SysConfigNew.siteid, ref bufferFull);
						}
						else ret = g3.ResetEventID(client);
						
						MainMenu.Disconnect(ref client);

						if (ret != G3Commands.ReturnCodes.OK)
						{
							retry = true;
							if ( MessageBox.Show(G3Commands.GetErrString(ret), "Error", 
								MessageBoxButtons.RetryCancel, MessageBoxIcon.Error)
								== DialogResult.Cancel )
							{
								// Leaving here skips the form and chart resets, so they reset only
								// after the monitor accepts the command.
								break;
							}
						}
						else
						{
							m_PeriphConfigChanged = true;

							// Reset the snapshot and field notes forms
							MainForm.m_SnapshotForm.NewSite();
							MainForm.m_DCWSnapshotForm.NewSite();
							MainForm.m_FieldNotesForm.NewSite();
							// Notify the charts that we started a new site
							MainForm.m_RMSVoltsChart.NewSite();
							MainForm.m_ACFreqChart.NewSite();
							MainForm.m_PowerChart.NewSite();
						}
					}
				}while(retry);
			}
		}


		private void butNewRxSite_Click(object sender, System.EventArgs e)
		{
			// The certificate fetch and the MAC update run after NewSite returns, whatever it did,
			// including when the new-site dialog was canceled.
			NewSite(true);
			RxSetupDialog.FetchCert(m_SysConfig.systemid);

			// Save off the new MAC
			string newMac = SiteAnalyzer.Utils.GetMacByIp(MainForm.m_MonIPAddr);
			// An empty string from the IP-to-MAC lookup means no address was found, and the stored
			// MAC is left unchanged.
			if (newMac != "")
			{
				DBConnection.SetMacAddr(m_SysConfig.systemid, newMac);
			}
		}

		/// <summary>
		/// Greys the Testing cell (column 3) of any row whose column-2 text ends in "-bat". The
		/// cast assumes column 2 holds a string. BeforeEdit below uses the same test, so grey cells
		/// are exactly the ones that cannot be edited.
		/// </summary>
		private void gridPeriphs_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
		{
			if (e.Col == 3) // Only for Testing Col
			{
				if (((string)gridPeriphs[e.Row, 2]).EndsWith("-bat"))
				{
					e.Style.BackColor = Color.LightGray;
				}
				else
				{
					e.Style.BackColor = Color.White;
				}
			}
		}

		private void gridPeriphs_BeforeEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
		{
			if (e.Col == 3) // Only for Testing Col
			{
				if (((string)gridPeriphs[e.Row, 2]).EndsWith("-bat"))
				{
					e.Cancel = true;		// Cannot edit testing for batteries
				}
			}
		}

		/// <summary>
		/// Runs the LF offset test on all 15 channels and the HF offset test on 10, then shows both
		/// results against limits that depend on system type. LF offsets are saved only if the
		/// dialog reports a pass. HF offsets are saved whenever the HF test itself ran, whatever
		/// the dialog reports.
		/// </summary>
		private void butOffsetTest_Click(object sender, System.EventArgs e)
		{
			// Check the Sampling status
			if (MainMenu.Sampling())
			{
				MessageBox.Show("Stop sampling before performing GainTest.", "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// SetupDialog must get the saved Cal before starting the test,
			// It's a fools errand trying to analyse the test with the current cal values.
			int[] lfcal = new int[15];
			for (int i = 0; i < lfcal.Length; i++)
			{
				// Stored offsets are kept negated, so they are flipped back before comparison; a
				// stored -2050.0 becomes 2050. The int cast drops any fraction.
				lfcal[i] = (int)(m_HFLFCal.lfcal[i].offset * -1);
			}

			int[] offsets = new int[15];
			int[] morms = new int[15];

			// Get all the offsets and MO RMS values
			if (!RxSetupDialog.LFOffsetTestAll(ref offsets, ref morms)) return;

			// Define the offset testing limits
			int normalOffset, maxOffsetDiff, m2Limit;

			// Each branch sets the expected centre offset, the largest allowed deviation from it
			// and the m2 noise limit. Other system types use the fixed literals in the final
			// branch.
			if (MainMenu.GetSysType() == SysTypeEnum.G6)
			{
				normalOffset = G6_NORMAL_OFFSET;
				maxOffsetDiff = G6_MAX_OFFSET_DIFF;		// > 500μV or 0.5mV difference is fail (no retest for G6)
				m2Limit = (500 / MainForm.FLEX_M2_MULT);// 100mV = 500μV
			}
			else if (MainMenu.GetSysType() == SysTypeEnum.GFLEX)
			{
				normalOffset = FLEX_NORMAL_OFFSET;
				maxOffsetDiff = FLEX_MAX_OFFSET_DIFF;	// > 260 is fail (> 1mV @ 25° for Flex has been proven to false fail, so retest)
				m2Limit = (150 / MainForm.FLEX_M2_MULT); // 10mV = 150
			}
			else
			{
				normalOffset = 2048;
				maxOffsetDiff = 40;
				m2Limit = 10;							// 10mV = 10µV
			}

			bool ignoreHFFailure = false;

			ushort[] hfOffsets = new ushort[10];
			ushort[] hfmorms = new ushort[10];

			// A false result only marks the HF results as not to be saved; the dialog is still
			// shown, with whatever values the arrays hold.
			if (!RxSetupDialog.HFOffsetTestAll(ref hfOffsets, ref hfmorms))
			{
				// Don't care about hf offset test failures in the field
				ignoreHFFailure = true;
			}

			// Show the results/limits dialog
			OffsetTestDialog d = new OffsetTestDialog();
			d.m_G61Sys = MainForm.m_G61_SYS;
			// The last two limits are the HF offset and noise limits.
			d.SetTestLimits(normalOffset, maxOffsetDiff, m2Limit, RxSetupDialog.HF_OFFSET_LIMIT, RxSetupDialog.HF_NOISE_LIMIT);
			d.SetTestResults(offsets, lfcal, morms, hfOffsets, hfmorms);
			d.ShowDialog();

			// Save the offsets if the test passed
			if (!d.OffsetTestFailed())
			{
				for (int i = 0; i < offsets.Length; i++)
				{
					// Offsets are negated again on the way back, so the stored sign stays the
					// reverse of the measured sign.
					m_HFLFCal.lfcal[i].offset = offsets[i] * -1;		// Old calibrations will be converted here
				}
				RxSetupDialog.SaveHFLFCal(m_HFLFCal);
			}

			// This check is separate from the LF pass check. When both save, SaveHFLFCal is called
			// twice, and the second call writes both the LF and HF values.
			if (!ignoreHFFailure)
			{
				// Save the HF offsets
				for (int i = 0; i < hfOffsets.Length; i++)
				{
					m_HFLFCal.hfcal[i].offset = hfOffsets[i] * -1;		// Save as - for monitor
				}
				RxSetupDialog.SaveHFLFCal(m_HFLFCal);
			}
		}

		// Perform a gain test
		private void butGainTest_Click(object sender, System.EventArgs e)
		{
			// Make sure the sys config has been validated
			if (this.ValidateWriteSysConfig() < 0) return;

			// Check the Sampling status
			if (MainMenu.Sampling())
			{
				MessageBox.Show("Stop sampling before performing GainTest.", "Warning",
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Declare results class
			RxSetupDialog.GainTestResults r = new RxSetupDialog.GainTestResults();

			int soakTime = 0;
			// A sensor type of 3 on any of the three current inputs adds a 3000 ms soak before the
			// test.
			if (m_SysConfigNew.phasecurrtype == 3
				|| m_SysConfigNew.neucurrtype == 3
				|| m_SysConfigNew.gndcurrtype == 3)
				soakTime = 3000;		// HP clamp needs 3 seconds before setting gain/offset

			int ret = RxSetupDialog.PerformGainTest(r, soakTime);
			
			// Results are shown, and then logged under MainForm.m_EPAID, only when PerformGainTest
			// returns zero or more. The logging happens after the dialog closes.
			if (ret >= 0)
			{
				GainTestDialog g = new GainTestDialog();
				g.SetVoltTestLimits(m_GainTestLimitV);
				g.SetVoltTestResults(r.rmsvolts, r.fixturermsvolts);
				// Current limits combine the fixture's measured RMS current, a fixed 7.0 and the
				// dialog's m_GainTestLimitI.
				g.SetCurrentTestLimits(r.fixturermscurr, 7.0f, m_GainTestLimitI);
				g.SetCurrentTestResults(r.rmscurr, r.currptdiffvals);
				g.SetTempHumTestLimits(5.0f, 5.0f);
				g.SetTempHumTestResults(r.temp, r.hum, r.fixturetemp, r.fixturehum);
				g.ShowDialog(this);

				// Log the results
				GainTestDialog.LogGainTestResults(MainForm.m_EPAID, r);
			}
		}

		// Gain Test Viewer
		private void butGainTestView_Click(object sender, System.EventArgs e)
		{
			string strRegKey = @"HKEY_CURRENT_USER\Software\LanvaLix Svc.\GainTestViewer";

			// GetValue returns null when the key does not exist. In that case the key is created
			// with an empty ExePath, and the empty path then stops the launch until a viewer path
			// is stored.
			if (Microsoft.Win32.Registry.GetValue(strRegKey, "ExePath", 0) == null)
			{
				Microsoft.Win32.Registry.SetValue(strRegKey, "ExePath", "");
			}

			string exePath = (string)Microsoft.Win32.Registry.GetValue(strRegKey, "ExePath", "");
			if (exePath == "") return;

			string fileName = "Gain.dat";
			string tmpPath = System.IO.Path.GetTempPath();
			// Builds a quoted path to Gain.dat in the temp folder. The opening quote does not
			// affect the trailing-backslash check, so a temp path of C:\Temp gives -f
			// "C:\Temp\Gain.dat".
			string fullPath = "\"" + tmpPath;
			if (!fullPath.EndsWith("\\")) fullPath += "\\";
			fullPath = fullPath + fileName + "\"";
			System.Diagnostics.Process.Start(exePath, "-f " + fullPath);
		}

		private bool ValidateNTPTimeout(int val)
		{
			// Accepts 5 through 60 inclusive and shows the range message otherwise.
			if ((val < 5) || (val > 60))
			{
				MessageBox.Show(NTP_TIMEOUT_RANGE, "Invalid Setup Parameter",
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}

			return true;
		}

		// Test the current server, if valid and reachable and timeout in the correct range
		private void butNTPTest_Click(object sender, System.EventArgs e)
		{
			// Checks the server name and timeout, starts a sync test on the monitor, then polls
			// until the monitor reports that syncing has finished. If the time runs out or the
			// state turns negative, NTP is switched off again and an error is shown. On success
			// the measured offset is shown. Every exit after the cursor change restores the cursor
			// and disconnects.
			string server = this.txtNTPServer.Text.Trim();
			if (!ValidateNTPServer(server)) return;

			// Get the timeout
			int timeout = 0;
			try
			{
				// Convert.ToInt32 throws on empty or non-numeric text and on values outside int
				// range. Those cases end in the catch, while numbers outside the allowed range are
				// rejected by ValidateNTPTimeout.
				int t = System.Convert.ToInt32(txtNTPTimeout.Text);
				if (!ValidateNTPTimeout(t))
				{
					txtNTPTimeout.Focus();
					return;
				}
				timeout = t;
			}
			catch
			{
				MessageBox.Show("Not a valid NTP Timeout value.\n" + NTP_TIMEOUT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				txtNTPTimeout.Focus();
				return;
			}

			// See that the NTP server is valid and reachable
			G3Client client = new G3Client();
			if (MainMenu.Connect(ref client) < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			Cursor cursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// Add the server
			int retCode = 0;
			G3Commands g = new G3Commands();
			G3Commands.ReturnCodes ret = g.NTPSyncTest(client, server, ref retCode);
			if (ret != G3Commands.ReturnCodes.OK)
			{
				this.Cursor = cursor;
				MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				MainMenu.Disconnect(ref client);
				return;
			}

			// Poll the sync state every 500ms until the timeout
			int cnt = 0;
			// Two polls are allowed per timeout second, and the loop condition cnt <= lim permits
			// one extra. For example, a timeout of 15 gives lim 30 and at most 31 polls.
			int lim = timeout * 2;
			do
			{
				System.Threading.Thread.Sleep(G6_MAX_OFFSET_DIFF);		// 500ms

				ret = g.GetNTPSyncState(client, ref retCode);
				if (ret != G3Commands.ReturnCodes.OK)
				{
					MainMenu.Disconnect(ref client);
					this.Cursor = cursor;
					labNTPOffset.Text = "";
					MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				// A state of 0 means syncing has finished. A negative state ends the loop through
				// its condition, and positive values keep polling.
				if (retCode == 0)
					break;			// get out on 0 = Not Time Syncing (meaning we have successfully Syncd Up)
				cnt++;

			} while ((cnt <= lim) && (retCode >= 0));

			// Both an exhausted poll count and a negative state reach this point, since only 0
			// counts as success.
			if (retCode != 0)
			{
				// Disable it again
				ret = g.NTPStart(client, 0, server, ref retCode);
				if (ret != G3Commands.ReturnCodes.OK)
				{
					MainMenu.Disconnect(ref client);
					this.Cursor = cursor;
					labNTPOffset.Text = "";
					MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				MainMenu.Disconnect(ref client);
				this.Cursor = cursor;
				labNTPOffset.Text = "";
				MessageBox.Show("The monitor could not get the time from NTP server.\nPlease check the server name or IP Address and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// Show the ntp offset to the user
			float offset = 0.0f;
			ret = g.GetNTPOffset(client, server, ref offset, ref retCode);
			if (ret != G3Commands.ReturnCodes.OK)
			{
				MainMenu.Disconnect(ref client);
				this.Cursor = cursor;
				labNTPOffset.Text = "";
				MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The offset is shown in seconds with six decimal places; 0.0123 shows as 0.012300
			// secs.
			labNTPOffset.Text = offset.ToString("0.000000") + " secs";
			MainMenu.Disconnect(ref client);
			this.Cursor = cursor;

			MessageBox.Show("Time Sync Complete.", "Success", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		private bool ValidateNTPServer(string server)
		{
			// Text made only of whitespace is rejected as well as empty text.
			if (server.Trim() == "")
			{
				MessageBox.Show("Please enter a valid server name or IP Address.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		private void butNTPOffset_Click(object sender, EventArgs e)
		{
			// The server text is passed as typed; ValidateNTPServer trims it only for its
			// emptiness check.
			string server = this.txtNTPServer.Text;
			if (!ValidateNTPServer(server)) return;

			Cursor cursor = this.Cursor;
			// The wait cursor is set before connecting, so the connect-failure branch must restore
			// it too.
			this.Cursor = Cursors.WaitCursor;

			// Get the current ntp offset from the monitor over the serial port
			G3Client client = new G3Client();
			if (MainMenu.Connect(ref client) < 0)
			{
				this.Cursor = cursor;
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			float offset = 0.0f;
			int retCode = 0;
			G3Commands g = new G3Commands();
			G3Commands.ReturnCodes ret = g.GetNTPOffset(client, server, ref offset, ref retCode);
			if (ret != G3Commands.ReturnCodes.OK)
			{
				MainMenu.Disconnect(ref client);
				this.Cursor = cursor;
				MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			MainMenu.Disconnect(ref client);

			// A successful command can still carry a negative retCode, meaning the monitor got no
			// offset from the server.
			if (retCode < 0)
			{
				labNTPOffset.Text = "";
				this.Cursor = cursor;
				MessageBox.Show("Monitor could not get the offset from NTP server.\nPlease check the server name or IP Address and try again.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			labNTPOffset.Text = offset.ToString("0.000000") + " secs";
			this.Cursor = cursor;
		}

		private void txtNTPServer_Leave(object sender, EventArgs e)
		{
			string val = txtNTPServer.Text.Trim();

			// The change flag is raised only when the trimmed text differs from the pending value.
			if (m_SysConfigNew.ntpserver != val)
			{
				m_ConfigChanged = true;
				m_SysConfigNew.ntpserver = val;
			}
		}

		private void txtNTPTimeout_Leave(object sender, EventArgs e)
		{
			int val = 0;
			try
			{
				int t = System.Convert.ToInt32(txtNTPTimeout.Text);
				// An out-of-range number returns focus to the box. Unparsable text only shows the
				// message. Either way the pending timeout is left unchanged.
				if (!ValidateNTPTimeout(t))
				{
					txtNTPTimeout.Focus();
					return;
				}
				val = t;
			}
			catch
			{
				MessageBox.Show("Not a valid NTP Timeout value.\n" + NTP_TIMEOUT_RANGE, "Invalid Setup Parameter", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (m_SysConfigNew.ntptimeout != val)
			{
				m_ConfigChanged = true;
				m_SysConfigNew.ntptimeout = val;
			}
		}

		// Update the monitor NTP server (enable or disable)
		private void UpdateNTP()
		{
			string server = this.txtNTPServer.Text.Trim();
			G3Client client = new G3Client();
			if (MainMenu.Connect(ref client) < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			int retCode = 0;
			G3Commands g = new G3Commands();
			// Sends the checkbox state (enable or disable) with the current server; the
			// result is not checked.
			g.NTPStart(client, m_SysConfigNew.ntpenable, server, ref retCode);

			MainMenu.Disconnect(ref client);
		}

		private void chkNTPEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			// While m_IgnoreInit is set, checkbox changes neither mark the config changed nor
			// contact the monitor.
			if (m_IgnoreInit) return;

			m_ConfigChanged = true;

			int val = 0;
			if (this.chkNTPEnable.Checked) val = 1;

			m_SysConfigNew.ntpenable = val;
			// The old offset text is cleared because it no longer matches the new enable state.
			labNTPOffset.Text = "";

			DrawForm();

			// update the monitor
			UpdateNTP();
		}

		/// <summary>
		/// Unlike the NTP checkbox, this has no m_IgnoreInit guard. Every change of Checked,
		/// including those made by chkRAEnable_Click, sends the remote-access setting and the
		/// current rauser to the monitor at once.
		/// </summary>
		private void chkRAEnable_CheckedChanged(object sender, System.EventArgs e)
		{
			m_ConfigChanged = true;

			if (chkRAEnable.Checked)
			{
				m_SysConfigNew.remoteaccess = 1;
			}
			else m_SysConfigNew.remoteaccess = 0;
			
			SendRAConfig();
			DrawForm();
		}

		private bool ValidateRAUser(string rauser)
		{
			// Rejects 16 or more characters, so at most 15 are allowed, and rejects any of the
			// nine listed characters. Both checks read txtRAUser.Text, and only the first failure
			// is reported.
			if (txtRAUser.Text.Length >= 16)
			{
				MessageBox.Show("The Remote Access User must be less than 16 characters long.", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			char[] invalidChars = { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
			int indx = txtRAUser.Text.IndexOfAny(invalidChars);
			if (indx >= 0)
			{
				MessageBox.Show("Invalid Remote Access User.\nCannot include \\ / : * ? \" < > | characters.", "Error",
								MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			return true;
		}

		// Set the monitor RA User
		private void SendRAConfig()
		{
			// Update the monitor
			G3Client client = new G3Client();
			if (MainMenu.Connect(ref client) < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			int retCode = 0;
			G3Commands g = new G3Commands();
			// The enable flag and user name are sent together, and the result and retCode are not
			// checked.
			g.SetRAConfig(client, m_SysConfigNew.remoteaccess, m_SysConfigNew.rauser, ref retCode);

			MainMenu.Disconnect(ref client);
		}

		private void txtRAUser_Leave(object sender, EventArgs e)
		{
			// Invalid text leaves the pending user name unchanged and sends nothing to the
			// monitor.
			if (ValidateRAUser(txtRAUser.Text))
			{
				m_SysConfigNew.rauser = txtRAUser.Text;
				m_ConfigChanged = true;

				SendRAConfig();
			}
		}

		private void butRATest_Click(object sender, EventArgs e)
		{
			string user = m_SysConfigNew.rauser;
			if (!ValidateRAUser(user)) return;

			// Test the current server
			G3Client client = new G3Client();
			if (MainMenu.Connect(ref client) < 0)
			{
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// GetRAState fills raState. The code maps 0, -2 and -1 to label text, and any other
			// value leaves the label unchanged.
			int raState = 0;
			G3Commands g = new G3Commands();
			g.GetRAState(client, ref raState);
			if (raState == 0) labRATest.Text = "Connected";
			else if (raState == -2) labRATest.Text = "Not connected";
			else if (raState == -1)
			{
				// Bad something
				if (user == "") labRATest.Text = "Connected, Blank User";
				else labRATest.Text = "Connected, Invalid User";
			}
			MainMenu.Disconnect(ref client);
		}

		private void chkRAEnable_Click(object sender, EventArgs e)
		{
			// The handler sets Checked itself. Turning access off while m_RARemoteConnected is set
			// asks for confirmation first, and Cancel leaves it on. Each real change fires
			// chkRAEnable_CheckedChanged, which sends the new state.
			if (this.chkRAEnable.Checked)
			{
				if (MainForm.m_RARemoteConnected)
				{
					if (MessageBox.Show("You are currently remotely connected to this monitor. Disabling Remote Access will immediately disconnect you from this monitor and you will not be able to reconnect until Remote Access is enabled.\n\nAre you sure you want to do this?", "Warning", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
					{
						chkRAEnable.Checked = false;
					}
				}
				else chkRAEnable.Checked = false;
			}
			else chkRAEnable.Checked = true;
		}

		private bool ValidateAlarmEmailSubject(string subj)
		{
			// Accepts up to 64 characters; 65 or more are rejected.
			if (subj.Length > 64)
			{
				MessageBox.Show("The Email Subject must be less than 64 characters long.", "Error",
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}

		private void txtEmailSubject_Leave(object sender, EventArgs e)
		{
			// Validate the email subject first
			if (ValidateAlarmEmailSubject(txtEmailSubject.Text))
			{
				// Set the new to the control
				m_AlarmConfigNew.emailsubject = txtEmailSubject.Text;
				// The alarm change flag is raised on every valid leave, even if the text did not
				// change, so NewSite writes the alarm config the next time a site is created.
				m_AlarmConfigChanged = true;
			}
		}

		// Print an 4x2 Cal Expiration Label
		private void butPrintCalExp_Click(object sender, EventArgs e)
		{
			// Builds the label text from the system ID, the stored calibration expiry date and the
			// configured DPI, print rate and darkness. It then sends the text raw to the printer
			// named by m_LabelPrinter.
			string zpl = NorvoRo.SimpleTestFixture.CalibrationZPL.Create4x2Calibration(
				m_SysConfig.systemid, MainForm.m_CalExpDate, m_LabelDPI, m_LabelPrintRate, m_LabelDarkness);

			NorvoRo.SimpleTestFixture.RawPrinterHelper.SendASCIStringToPrinter("Cal Label", m_LabelPrinter, zpl);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer's components container is released only on the managed-dispose path;
			// base.Dispose runs in both cases.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
