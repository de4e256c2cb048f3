 /*
  * Handles the receiver setup dialog's clock, debug, RAID and temperature-probe work, plus
  * uploading a calibration certificate to the unit. Most handlers follow one pattern: open a
  * G3Client through MainMenu.Connect, make one G3Commands call, disconnect, then show the result
  * or a message box. Two worker loops run until the shared m_threadexit flag is set. One polls G6
  * RAID status into m_G6RaidStatus, and the other listens for UDP broadcasts from temperature
  * probes. Both send their UI changes back to the form thread through Invoke. Probes are
  * configured over their own TCP exchange: a command header goes out, then a 4-byte word, a 4-byte
  * little-endian length and a payload of that length come back, and the payload is marshalled into
  * a struct.
  */
 using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using System.IO;

using SiteAnalyzer;
using static SiteAnalyzer.Utils;
using System.Threading;

using C1.Win.C1List;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Net;
using Renci.SshNet;

namespace AlveLix
{
    public partial class RxSetupDialog : Form
    {
        /// <summary>
        /// Looks up the unit's certificate PDF on the calibration share and uploads the first match
        /// to the unit; returns 0 on success and -1 after showing an error box on any failure. When
        /// systemid has a '4' at index 3, the first three characters are dropped, so "ABC4123"
        /// becomes "4123". The shortened id is used both for the database date lookup and in the
        /// file name.
        /// </summary>
        public static int FetchCert(string systemid)
        {
            string calpath = @"\\calsheets.example\Documentation\calibration_sheets\Monitor\";
            string sysid = systemid;
            if ((systemid.Length > 3) && (systemid[3] == '4'))
                sysid = sysid.Substring(3);
            string calfilename = "cert_Rx" + sysid;
            DateTime calDate = DBConnection.GetInventoryCalDate(sysid);
            // In setup mode the file name must carry the exact calibration date from the inventory
            // database. Otherwise any dated certificate for the unit is accepted through a
            // wildcard.
            if (MainForm.m_SetupModeCmd)
            {
                // DateTime.MinValue is how a missing or uncalibrated unit comes back from the
                // database lookup, so the upload stops here.
                if (calDate == DateTime.MinValue)
                {
                    MessageBox.Show("This unit has not been calibrated or cannot be found in the database: " + systemid + ".", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return -1;
                }
                // Builds a "-MMDDYY.pdf" suffix: month and day are zero-padded to two digits, and
                // Year - 2000 gives the two-digit year.
                calfilename += "-" + calDate.Month.ToString("00") + calDate.Day.ToString("00") + (calDate.Year - 2000).ToString("00") + ".pdf";
            }
            else
            {
                calfilename += "-*.pdf";
            }

            string filePath;

            // Flex and G6 units take a forward-slash destination path; every other system type
            // takes a backslash path.
            if ((MainMenu.GetSysType() == MainMenu.SYSTYPE_FLEX) || (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6))
            {
                filePath = "/mnt/NAND/NorvoRo/RxCalCert.pdf";
            }
            else
            {
                filePath = "\\NAND_Flash\\NorvoRo\\RxCalCert.pdf";
            }

            string[] filenames = new string[0];
            bool fetchcert = false;
            try
            {
                // GetFiles treats calfilename as a search pattern, so the "-*.pdf" form can match
                // several certificates.
                filenames = System.IO.Directory.GetFiles(calpath, calfilename);
            }
            catch (Exception e)
            {
                // An unreachable share or a bad path lands here and is reported the same way as
                // finding no file.
                Console.WriteLine(e);
                fetchcert = true;
            }

            if (fetchcert || (filenames.Length == 0))
            {
                MessageBox.Show("Could not find the Cal Cert for " + sysid + ".\nFilename: " + calfilename, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }

            G3Commands g3com = new G3Commands();
            // Only filenames[0] is uploaded, even when the wildcard matched more than one file.
            G3Commands.ReturnCodes retstat = g3com.UploadFile2(g3c, filenames[0], filePath);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return -1;
            }
     
            MainMenu.Disconnect(ref g3c);
            return 0;
        }

        void butACFetchCert_Click(object sender, EventArgs e)
        {
            // The return code is ignored because FetchCert has already shown any error to the
            // user.
            FetchCert(m_SysConfig.systemid);
            
        }


        void butStartClockTest_Click(object sender, EventArgs e)
        {
            // With automatic correction checked, the stored DSP clock adjustment is zeroed before
            // the test starts.
            if(chkCorrectClock.Checked) m_SysConfigNew.dspclockadj = 0;
            // m_ConfigChanged is raised so ValidateWriteSysConfig treats the NTP change as
            // pending, and it is cleared only if that call succeeds. If validation fails, the
            // handler returns before any connection is made.
            m_ConfigChanged = true;
            m_SysConfigNew.ntpenable = 1;
            if (!ValidateWriteSysConfig()) return;
            m_ConfigChanged = false;

            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int duration = 0;
            try
            {
                // Convert.ToInt32 throws on empty, non-numeric or out-of-range text. The catch
                // turns that into a warning, and the test is not started.
                duration = Convert.ToInt32(edClockTestDuration.Text);
            }
            catch
            {
                MessageBox.Show("Clock Test Duration not a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            int retcode = 0;
            G3Commands g3com = new G3Commands();
            // retstat reports the transport result, while retcode carries the unit's own answer to
            // the start request. The two are checked separately.
            G3Commands.ReturnCodes retstat = g3com.ClockTestStart(g3c, duration, chkCorrectClock.Checked, out retcode);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MainMenu.Disconnect(ref g3c);

            // A negative retcode means the unit refused or failed the test start even though the
            // exchange itself succeeded.
            if (retcode < 0)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show("StartClockTest returned an error: " + retcode.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DrawForm();
            
        }

        void butGetClockDiff_Click(object sender, EventArgs e)
        {
            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MSG_GET_TIME gettimemsg = new MSG_GET_TIME();
            G3Commands g3com = new G3Commands();
            G3Commands.ReturnCodes retstat = g3com.GetTime(g3c, ref gettimemsg);
            // Time_T2DateTime turns the whole-second values into DateTimes, and the millisecond
            // fields are then added for sub-second precision.
            DateTime comp_time = DateTime.Now;
            MainMenu.Disconnect(ref g3c);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            DateTime montime = Time_T2DateTime(gettimemsg.montime);
            montime = montime.AddMilliseconds((double)gettimemsg.montimemillis);

            DateTime dsptime = Time_T2DateTime(gettimemsg.dsptime);
            dsptime = dsptime.AddMilliseconds((double)gettimemsg.dsptimemillis);

            TimeSpan timediff = new TimeSpan();
            // The result is montime minus dsptime. For example, 12:00:00.250 against 11:59:59.900
            // gives 350 ms. A negative value means montime is behind, and the cast truncates any
            // fractional milliseconds.
            timediff = montime.Subtract(dsptime);
            int mscorrect = (int)timediff.TotalMilliseconds;

            labClockDiff.Text = mscorrect.ToString();
        }

        private void butLoopRate_Click(object sender, EventArgs e)
        {
            // The local flag and the button colour are switched first, and the new flag value is
            // what gets sent to the unit.
            MainForm.m_DebugLoopRate = !MainForm.m_DebugLoopRate;

            if (MainForm.m_DebugLoopRate)
            {
                butLoopRate.BackColor = Color.Green;
            }
            else
            {
                butLoopRate.BackColor = SystemColors.Control;
            }

            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands g3com = new G3Commands();
            G3Commands.ReturnCodes retstat = g3com.SetDebugLoopRate(g3c, MainForm.m_DebugLoopRate);
            MainMenu.Disconnect(ref g3c);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
       
        }

        /// <summary>
        /// Reads the unit's debug values and shows the first five in the five debug text boxes. A
        /// connection or command failure shows a message and leaves the boxes unchanged.
        /// </summary>
        void UpdateDebugValues()
        {
            MSG_DEBUG_VALS getDebugValsMsg = new MSG_DEBUG_VALS();
            getDebugValsMsg.vals = new float[10];

            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            G3Commands g3com = new G3Commands();
            // Because this is an out parameter, the reply replaces the message built above.
            G3Commands.ReturnCodes retstat = g3com.GetDebugVals(g3c, out getDebugValsMsg);
            MainMenu.Disconnect(ref g3c);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            txtDebug1.Text = getDebugValsMsg.vals[0].ToString();
            txtDebug2.Text = getDebugValsMsg.vals[1].ToString();
            txtDebug3.Text = getDebugValsMsg.vals[2].ToString();
            txtDebug4.Text = getDebugValsMsg.vals[3].ToString();
            txtDebug5.Text = getDebugValsMsg.vals[4].ToString();
        }


        void butSendDebug_Click(object sender, EventArgs e)
        {
            MSG_DEBUG_VALS setDebugValsMsg = new MSG_DEBUG_VALS();
            // Only the first five of the ten floats come from the text boxes; the rest stay at the
            // array default of 0.
            setDebugValsMsg.vals = new float[10];

            try
            {
                // Convert.ToSingle throws on text that is not a number, which jumps to the catch
                // before any connection is opened.
                setDebugValsMsg.vals[0] = Convert.ToSingle(txtDebug1.Text);
                setDebugValsMsg.vals[1] = Convert.ToSingle(txtDebug2.Text);
                setDebugValsMsg.vals[2] = Convert.ToSingle(txtDebug3.Text);
                setDebugValsMsg.vals[3] = Convert.ToSingle(txtDebug4.Text);
                setDebugValsMsg.vals[4] = Convert.ToSingle(txtDebug5.Text);

                // connect Tcp
                G3Client g3c = new G3Client();
                if (MainMenu.Connect(ref g3c) < 0)
                {
                    MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                G3Commands g3com = new G3Commands();
                G3Commands.ReturnCodes retstat = g3com.SetDebugVals(g3c, setDebugValsMsg);
                MainMenu.Disconnect(ref g3c);
                if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
                {
                    MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            catch 
            {
                MessageBox.Show("Not a valid value.", "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// Asks the unit for its NTP-derived daily clock correction in seconds per day and keeps it
        /// in m_NTPClockAdj for the Save button.
        /// </summary>
        void butGetClockCorr_Click(object sender, EventArgs e)
        {
            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int errcode = 0;
            float ntpdaily = 0;

            G3Commands g3com = new G3Commands();
            G3Commands.ReturnCodes retstat = g3com.GetNTPDailyCorr(g3c, out ntpdaily, out errcode);
            MainMenu.Disconnect(ref g3c);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                // The label is blanked on both failure paths, so an old correction is not left on
                // screen.
                labNTPDailyCorr.Text = "";
                
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // A negative errcode means the unit could not produce a correction even though the
            // exchange worked, so the user is pointed at the NTP settings.
            if (errcode < 0)
            {
                labNTPDailyCorr.Text = "";
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show("Check to make sure NTP is enable\nand configured correctly.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // Save is enabled only after a correction has been read successfully.
            butSaveClockAdj.Enabled = true;
            m_NTPClockAdj = ntpdaily;
            labNTPDailyCorr.Text = ntpdaily.ToString("0.000") + " s/day";
            DrawForm();
        }

        /// <summary>
        /// Applies the last NTP correction to the pending configuration: rtcoffset takes the value
        /// and dspclockadj takes its negation. For example, 1.5 s/day gives an RTC offset of 1.500
        /// and a DSP adjustment of -1.500.
        /// </summary>
        void butSaveClockAdj_Click(object sender, EventArgs e)
        {
            m_SysConfigNew.rtcoffset = m_NTPClockAdj;
            edRTCOffset.Text = m_SysConfigNew.rtcoffset.ToString("0.000");

            m_SysConfigNew.dspclockadj = -m_NTPClockAdj;
            edDSPAdj.Text = m_SysConfigNew.dspclockadj.ToString("0.000");


            // Only marks the configuration as changed; nothing is sent to the unit here.
            m_ConfigChanged = true;
            DrawForm();
        }

        /// <summary>
        /// Reads G6 display values and writes the battery gauge readings to the console.
        /// </summary>
        void butTest_Click(object sender, EventArgs e)
        {
            G3Client g3c = new G3Client();
            MainMenu.Connect(ref g3c);

            MSG_G6_DISPVALS dispvalsg6msg = new MSG_G6_DISPVALS();
            G3Commands g3com = new G3Commands();
            G3Commands.ReturnCodes retstat = g3com.GetG6DispVals(g3c, out dispvalsg6msg);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MainMenu.Disconnect(ref g3c);
                G3Commands.GetErrString(retstat);
            }

            MainMenu.Disconnect(ref g3c);
            // The battery gauge fields are printed only when the reply's ver is 2 or higher.
            if (dispvalsg6msg.ver >= 2)
            {
                Console.WriteLine("BatGage Volts: " + dispvalsg6msg.batgagevolts.ToString("0.00") + " Amps: " + dispvalsg6msg.batgageamps.ToString("0.00") + " TempC: " + dispvalsg6msg.batgagetempc.ToString("0.00"));
            }

        }

        /// <summary>
        /// Sends the RAID recovery command to a G6 unit. Progress is then shown by the status
        /// thread, not by this handler.
        /// </summary>
        void butG6RaidRepair_Click(object sender, EventArgs e)
        {
            // connect Tcp
            G3Client g3c = new G3Client();
            if (MainMenu.Connect(ref g3c) < 0)
            {
                // ThreadMessageBox is used for the connection failure here, while the command
                // failure below uses MessageBox.Show directly.
                ThreadMessageBox(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            int exitstatus = 0;

            G3Commands g3com = new G3Commands();
            G3Commands.ReturnCodes retstat = g3com.RecoverG6Raid(g3c, out exitstatus);
            if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
            {
                MainMenu.Disconnect(ref g3c);
                MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            MainMenu.Disconnect(ref g3c);
        }

        delegate void UpdateG6RaidDisplayCallback();
        /// <summary>
        /// Shows m_G6RaidStatus in the RAID labels and enables or disables the repair button to
        /// match. It is safe to call from the polling thread because it re-invokes itself on the UI
        /// thread.
        /// </summary>
        void UpdateG6RaidDisplay()
        {
            if (labG6RaidState.InvokeRequired)
            {
                try
                {
                    UpdateG6RaidDisplayCallback d = new UpdateG6RaidDisplayCallback(UpdateG6RaidDisplay);
                    // Invoke blocks until the UI thread has run the update. If the form's handle
                    // is gone, Invoke throws and the exception is only logged.
                    Invoke(d, new object[] { });
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            else
            {
                if ((MainMenu.GetSysType() != MainMenu.SYSTYPE_G6) || (m_SysConfig.ver < 52))
                {
                    labG6RaidStateVal.Text = "No Raid";
                    labG6RaidProgressVal.Text = "";
                    labG6RaidTimeRemVal.Text = "";
                    butG6RaidRepair.Enabled = false;
                }

                // Status codes as handled below: 0 no RAID, 1 clean, 2 degraded, 3 recovering, 4
                // resyncing. Repair is enabled only for 0 and 2, and any other value leaves the
                // labels unchanged.
                if (m_G6RaidStatus.status == 0) // no raid
                {
                    labG6RaidStateVal.Text = "No Raid";
                    labG6RaidProgressVal.Text = "";
                    labG6RaidTimeRemVal.Text = "";
                    butG6RaidRepair.Enabled = true;
                }
                else if (m_G6RaidStatus.status == 1) // clean
                {
                    labG6RaidStateVal.Text = "Clean";
                    labG6RaidProgressVal.Text = "";
                    labG6RaidTimeRemVal.Text = "";
                    butG6RaidRepair.Enabled = false;
                }
                else if (m_G6RaidStatus.status == 2) // degraded
                {
                    labG6RaidStateVal.Text = "Degraded";
                    labG6RaidProgressVal.Text = "";
                    labG6RaidTimeRemVal.Text = "";
                    butG6RaidRepair.Enabled = true;
                }
                else if ((m_G6RaidStatus.status == 4) || (m_G6RaidStatus.status == 3)) // resyncing
                {
                    if (m_G6RaidStatus.status == 4)
                    {
                        labG6RaidStateVal.Text = "Resyncing";
                    }
                    else if (m_G6RaidStatus.status == 3)
                    {
                        labG6RaidStateVal.Text = "Recovering";
                    }
                    // recprg is shown with one decimal place, for example 42.37 becomes "42.4%".
                    labG6RaidProgressVal.Text = m_G6RaidStatus.recprg.ToString("0.0") + "%";
                    // recsecs is split into minutes and seconds, so 125 shows as "02:05". Minutes
                    // are not capped, so 6000 seconds shows as "100:00".
                    int mins = m_G6RaidStatus.recsecs / 60;
                    int secs = m_G6RaidStatus.recsecs % 60;
                    labG6RaidTimeRemVal.Text = mins.ToString("00") + ":" + secs.ToString("00");
                    butG6RaidRepair.Enabled = false;
                }
            }

}

        /// <summary>
        /// Polls G6 RAID status about once a second and redraws the RAID display until m_threadexit
        /// is set. Every exit path clears m_G6RaidStatusThread so the field shows the thread has
        /// stopped.
        /// </summary>
        void G6RaidStatusThread()
        {
            // Drawn once up front so that units with no RAID support still get their labels set
            // before the thread quits.
            UpdateG6RaidDisplay();

            // Only G6 units with a configuration version of 52 or higher are polled.
            if ((MainMenu.GetSysType() != MainMenu.SYSTYPE_G6) || (m_SysConfig.ver < 52))
            {
                m_G6RaidStatusThread = null;
                return;
            }
            

            while (!m_threadexit)
            {
                // The unit is queried only while the RAID tab is showing, or once when
                // m_InitRaidStatus asks for a first reading. The flag is cleared so that request
                // is served just once.
                if ((m_ActiveTabName == "tabRaid") || m_InitRaidStatus)
                {
                    m_InitRaidStatus = false;

                    // connect Tcp
                    G3Client g3c = new G3Client();
                    if (MainMenu.Connect(ref g3c) < 0)
                    {
                        ThreadMessageBox(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_G6RaidStatusThread = null;
                        return;
                    }

                    // The status is reset to 0 before the request, so fields the reply does not
                    // fill in start from "no raid".
                    m_G6RaidStatus.status = 0;
                    G3Commands g3com = new G3Commands();
                    G3Commands.ReturnCodes retstat = g3com.GetG6RaidStatus(g3c, ref m_G6RaidStatus);
                    if (retstat != G3Commands.ReturnCodes.RETURN_VALID)
                    {
                        MainMenu.Disconnect(ref g3c);
                        MessageBox.Show(G3Commands.GetErrString(retstat), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        m_G6RaidStatusThread = null;
                        return;
                    }
                    MainMenu.Disconnect(ref g3c);
                }

                // Checked again after the network round trip so a shutdown that began during the
                // request does not touch the display.
                if (m_threadexit)
                {
                    m_G6RaidStatusThread = null;
                    return;
                }

                UpdateG6RaidDisplay();

                try
                {
                    Thread.Sleep(1000);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }

            m_G6RaidStatusThread = null;
        }




        /// <summary>
        /// Copies a byte array into a struct of type t by pinning the array and marshalling from
        /// its address. The array must be at least as long as the struct's marshalled size. The
        /// handle is freed once PtrToStructure has copied the data into the returned value.
        /// </summary>
        static t GetObject<t>(byte[] data)
        {
            GCHandle pinnedPacket = GCHandle.Alloc(data, GCHandleType.Pinned);
            t obval = (t)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(t));
            pinnedPacket.Free();
            return obval;
        }

        /// <summary>
        /// The reverse of GetObject: marshals a struct into a new byte array sized by
        /// Marshal.SizeOf. A null argument returns null.
        /// </summary>
        static byte[] GetBytes(object t)
        {
            if (t == null) return null;
            int rawsize = Marshal.SizeOf(t);
            byte[] rawdatas = new byte[rawsize];
            GCHandle handle = GCHandle.Alloc(rawdatas, GCHandleType.Pinned);
            IntPtr buffer = handle.AddrOfPinnedObject();
            // fDeleteOld is false because the target is a freshly allocated byte array with
            // nothing in it to release.
            Marshal.StructureToPtr(t, buffer, false);
            handle.Free();
            return rawdatas;
        }

        /// <summary>
        /// Points the client at a probe's address, converted from its long form by Utils.LongToIP,
        /// on the fixed probe port. Returns -1 if the TCP connect fails and 0 otherwise. The caller
        /// owns the client and must disconnect it.
        /// </summary>
        public static int TempProbeConnect(ref G3Client g3c, long ipaddr)
        {
            g3c.SetIPAddress(Utils.LongToIP(ipaddr));
            g3c.SetPort(TEMPPROBE_IP_PORT);
            if (g3c.Connect() < 0)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Queries one probe for its version string, probe id and broadcast setting, and fills the
        /// ref arguments only when the whole exchange succeeds. Returns -1 for a connect, write or
        /// read failure, and 0 otherwise.
        /// </summary>
        public static int GetTempProbeConfig(long ipaddr, ref string version, ref uint probeid, ref uint bcast)
        {
            GETTCONFIG_MSG getcfgmsg = new GETTCONFIG_MSG();
            getcfgmsg.cmd = TEMPCMD_GET_CONFIG;
            // The get-config command has no payload, so its size field is 0.
            getcfgmsg.dsz = 0;

            bool exiterror = false;

            // connect to TempProbe
            G3Client g3c = new G3Client();
            if (TempProbeConnect(ref g3c, ipaddr) >= 0)
            {
                byte[] sendMsg = GetBytes(getcfgmsg);
                if (g3c.Write(sendMsg, sendMsg.Length) < 0)
                {
                    exiterror = true;
                }

                
                GETTCONFIG_RESP_MSG resp = new GETTCONFIG_RESP_MSG();
                int datasize = 0;
                if (!exiterror)
                {
                    // This first 4-byte word of the reply is read and thrown away; only the length
                    // word after it is used.
                    byte[] recvbuff = new byte[4];
                    if (g3c.Read(recvbuff, recvbuff.Length) < 0)
                    {
                        exiterror = true;
                    }
                }


                if (!exiterror)
                {
                    byte[] recvbuff = new byte[4];
                    if (g3c.Read(recvbuff, recvbuff.Length) < 0)
                    {
                        exiterror = true;
                    }
                    else
                    {
                        // The length is little-endian: bytes 10 00 00 00 give 16, and 00 01 00 00
                        // give 256.
                        datasize = (int)(recvbuff[0] + (recvbuff[1] << 8) + (recvbuff[2] << 16) + (recvbuff[3] << 24));
                    }
                }

                if (!exiterror)
                {
                    // Exactly datasize bytes are read and then reinterpreted as the response
                    // struct.
                    byte[] recvbuff = new byte[datasize];
                    if (g3c.Read(recvbuff, datasize) < 0)
                    {
                        exiterror = true;
                    }
                    else
                    {
                        resp = GetObject<GETTCONFIG_RESP_MSG>(recvbuff);

                        version = resp.ver;
                        probeid = resp.probeid;
                        bcast = resp.bcast;
                    }

                }
                // Disconnect runs after any connected exchange, whether or not it failed.
                g3c.Disconnect();

            }
            else
            {
                exiterror = true;
            }
            if (exiterror) return -1;
            return 0;
        }

        /// <summary>
        /// Sends a new probe id and broadcast setting to one probe and returns the probe's reply
        /// status through retstat. retstat stays 0 unless a full response is parsed. Returns -1 for
        /// any connect, write or read failure.
        /// </summary>
        public static int SetTempProbeConfig(long ipaddr, uint probeid, uint bcast, out int retstat)
        {
            bool exiterror = false;
            G3Client g3c = new G3Client();
           
            retstat = 0;

            // connect to TempProbe
            if (TempProbeConnect(ref g3c, ipaddr) >= 0)
            {
                SETTCONFIG_MSG setcfgmsg = new SETTCONFIG_MSG();
                setcfgmsg.cmd = TEMPCMD_SET_CONFIG;
                // dsz counts only the bytes after the first eight bytes of the message, so it
                // gives the payload length that follows the header fields.
                setcfgmsg.dsz = (uint)(Marshal.SizeOf(typeof(SETTCONFIG_MSG)) - 8);
                setcfgmsg.probeid = probeid;
                setcfgmsg.bcast = bcast;

                byte[] sendMsg = GetBytes(setcfgmsg);
                if (g3c.Write(sendMsg, sendMsg.Length) < 0)
                {
                    exiterror = true;
                }


                SETTCONFIG_RESP_MSG resp = new SETTCONFIG_RESP_MSG();

                int datasize = 0;
                if (!exiterror)
                {
                    // Like the get-config reply, the first 4-byte word is skipped and the second
                    // gives the payload length.
                    byte[] recvbuff = new byte[4];
                    if (g3c.Read(recvbuff, recvbuff.Length) < 0)
                    {
                        exiterror = true;
                    }
                }

                if (!exiterror)
                {
                    byte[] recvbuff = new byte[4];
                    if (g3c.Read(recvbuff, recvbuff.Length) < 0)
                    {
                        exiterror = true;
                    }
                    else
                    {
                        // Same little-endian decoding as in GetTempProbeConfig.
                        datasize = (int)(recvbuff[0] + (recvbuff[1] << 8) + (recvbuff[2] << 16) + (recvbuff[3] << 24));
                    }
                }


                if (!exiterror)
                {
                    byte[] recvbuff = new byte[datasize];
                    if (g3c.Read(recvbuff, datasize) < 0)
                    {
                        exiterror = true;
                    }
                    else
                    {
                        resp = GetObject<SETTCONFIG_RESP_MSG>(recvbuff);
                        retstat = resp.status;
                       
                    }

                }
                g3c.Disconnect();

            }
            else
            {
                exiterror = true;
            }

            if (exiterror) return -1;
            return 0;
        }




        /// <summary>
        /// Builds the table behind the probe grid and binds it. The grid's fixed column takes index
        /// 0, so table columns appear from index 1 in the order they are added. IPAddr and
        /// BadTempValue stay hidden, and only ProbeID and BCastRate can be edited.
        /// </summary>
        void FormatTempProbeListBox()
        {
            TempProbeTable = new DataTable("TempProbeTable");

            TempProbeTable.Columns.Add("IPAddr", typeof(long));
            TempProbeTable.Columns.Add("ProbeID", typeof(uint));
            TempProbeTable.Columns.Add("BCastRate", typeof(uint));
            TempProbeTable.Columns.Add("Temp", typeof(float));
            TempProbeTable.Columns.Add("Ver", typeof(string));
            TempProbeTable.Columns.Add("BadTempValue", typeof(bool));

            gridTempProbes.Clear();
            gridTempProbes.DataSource = TempProbeTable;

            gridTempProbes.AllowEditing = true;
            gridTempProbes.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
            gridTempProbes.AllowAddNew = false;


            Font gridFont = new Font(gridTempProbes.Cols[0].StyleDisplay.Font, FontStyle.Bold);
            // setup Captions
            gridTempProbes.Rows[0].StyleDisplay.Font = gridFont;
            gridTempProbes.Rows[0].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;


            gridTempProbes.Cols[0].Visible = false;
            gridTempProbes.Cols[1].Visible = false;


            gridTempProbes.Cols[2].Visible = true;
            gridTempProbes.Cols[2].Caption = "Probe ID";
            gridTempProbes.Cols[2].Width = 60;
            gridTempProbes.Cols[2].AllowEditing = true;
            gridTempProbes.Cols[2].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            int widthsum = gridTempProbes.Cols[2].Width;

            gridTempProbes.Cols[3].Visible = true;
            gridTempProbes.Cols[3].Caption = "BCast";
            gridTempProbes.Cols[3].Width = NUM_SAMPLES;
            gridTempProbes.Cols[3].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            gridTempProbes.Cols[3].AllowEditing = true;
            widthsum += gridTempProbes.Cols[3].Width;

            gridTempProbes.Cols[4].Visible = true;
            gridTempProbes.Cols[4].Caption = "Temp";
            gridTempProbes.Cols[4].Width = NUM_SAMPLES;
            gridTempProbes.Cols[4].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.CenterCenter;
            gridTempProbes.Cols[4].StyleDisplay.Format = "0.00";
            gridTempProbes.Cols[4].AllowEditing = false;
            widthsum += gridTempProbes.Cols[4].Width;

            gridTempProbes.Cols[5].Visible = true;
            gridTempProbes.Cols[5].Caption = "Ver";
            // The Ver column fills the remaining width: the grid width minus the columns to its
            // left, minus 8.
            gridTempProbes.Cols[5].Width = gridTempProbes.Width - widthsum - 8;
            gridTempProbes.Cols[5].StyleDisplay.TextAlign = C1.Win.C1FlexGrid.TextAlignEnum.LeftCenter;
            gridTempProbes.Cols[5].AllowEditing = false;

            gridTempProbes.Cols[6].Visible = false;
        }


        /// <summary>
        /// Delegate matching UpdateTempProbeReading, used to call it again on the UI thread.
        /// </summary>
        delegate void UpdateTempProbeReadingCallback(int idx, long ipaddr, uint probeid, uint bcast, float tempval, string ver, bool badvalue);
        /// <summary>
        /// Writes one probe's reading into TempProbeTable on the UI thread. An idx of 0 or more
        /// overwrites that row's fields and leaves its IPAddr alone. A negative idx appends a new
        /// row keyed by ipaddr.
        /// </summary>
        void UpdateTempProbeReading(int idx, long ipaddr, uint probeid, uint bcast, float tempval, string ver, bool badvalue)
        {
            if (gridTempProbes.InvokeRequired)
            {
                UpdateTempProbeReadingCallback d = new UpdateTempProbeReadingCallback(UpdateTempProbeReading);
                // Invoke blocks the listener thread until the UI thread has applied the row
                // change.
                Invoke(d, new object[] { idx, ipaddr, probeid, bcast, tempval, ver, badvalue });
            }
            else
            {
                if (idx >= 0)
                {
                    TempProbeTable.Rows[idx]["ProbeID"] = probeid;
                    TempProbeTable.Rows[idx]["BCastRate"] = bcast;
                    TempProbeTable.Rows[idx]["Temp"] = tempval;
                    TempProbeTable.Rows[idx]["Ver"] = ver;
                    TempProbeTable.Rows[idx]["BadTempValue"] = badvalue;
                }
                else
                {
                    TempProbeTable.Rows.Add(new object[]
                    {
                       ipaddr, probeid, bcast, tempval, ver, badvalue
                    });
                }
            }
        }

        /// <summary>
        /// Listens for probe broadcasts on every local IPv4 address until m_threadexit is set, then
        /// closes all the sockets. For each valid packet it queries the sending probe over TCP and
        /// adds or refreshes that probe's row in TempProbeTable.
        /// </summary>
        void TempProbeListenerThread()
        {
            foreach (IPAddress addr in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (addr.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    UdpClient udpclnt = new UdpClient();
                    // Broadcast reception and address reuse are turned on so this socket can share
                    // the probe port with other listeners on the same address.
                    udpclnt.Client.EnableBroadcast = true;
                    udpclnt.Client.ExclusiveAddressUse = false;
                    udpclnt.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    udpclnt.Client.Bind(new IPEndPoint(addr, TEMP_PROBE_UDP_PORT));
                    m_UDPClientList.Add(udpclnt);
                }
            }

            // Used for socket.receive
            IPEndPoint groupEP = new IPEndPoint(IPAddress.Any, TEMP_PROBE_UDP_PORT);
            
            // As a do-while loop, at least one pass over the sockets runs, and m_threadexit is
            // checked only after a full pass.
            do
            {
                for (int i = 0; i < m_UDPClientList.Count; i++)
                {
                    if (m_UDPClientList[i].Available > 0)
                    {
                        // Receive overwrites groupEP with the sender's endpoint, which is how the
                        // probe's IP address is found below.
                        byte[] packet = m_UDPClientList[i].Receive(ref groupEP);
                        // Packets shorter than the broadcast struct are dropped so GetObject never
                        // reads past the end of the array.
                        if (packet == null || packet.Length < Marshal.SizeOf(typeof(TEMPPROBE_BCAST_MSG)))
                        {
                            continue;
                        }
                        TEMPPROBE_BCAST_MSG tpBMsg = GetObject<TEMPPROBE_BCAST_MSG>(packet);
                        long ipaddr = Utils.IP2Long(groupEP.Address.ToString());

                        try
                        {
                            bool found = false;

                            bool badtempval = false;
                            uint bcast = 2000;
                            float tempval = 0;
                            uint probeid = 0;

                            // A NaN temperature is flagged as bad and stored as 0 rather than
                            // passed to the table.
                            if (float.IsNaN(tpBMsg.tval))
                            {
                                badtempval = true;
                            }
                            else
                            {
                                tempval = tpBMsg.tval;
                            }
                            string ver = "";

                            // A probe is added or updated only when the TCP config query succeeds,
                            // so probes that broadcast but do not answer never appear in the grid.
                            if (GetTempProbeConfig(ipaddr, ref ver, ref probeid, ref bcast) >= 0)
                            {
                                for (int j = 0; j < TempProbeTable.Rows.Count; j++)
                                {
                                    // Rows are matched by IPAddr, and only the first matching row
                                    // is updated.
                                    if (Convert.ToInt64(TempProbeTable.Rows[j]["IPAddr"]) == ipaddr)
                                    {
                                        // The row takes its probe id from the broadcast packet,
                                        // and its broadcast rate and version from the config
                                        // query.
                                        UpdateTempProbeReading(j, ipaddr, tpBMsg.probeid, bcast, tempval, ver, badtempval);
                                        found = true;
                                        break;
                                    }
                                }
                                if (!found)
                                {

                                    UpdateTempProbeReading(-1, ipaddr, tpBMsg.probeid, bcast, tempval, ver, badtempval);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures while handling one packet are logged, and the loop carries
                            // on with the next socket.
                            Console.WriteLine(ex.ToString());
                        }

                    }
                    else
                    {
                        // Each idle socket adds a 250 ms wait, so with three idle addresses one
                        // pass takes about 750 ms.
                        Thread.Sleep(250);
                    }
                }
            }
            while (!m_threadexit);
            for (int i = 0; i < m_UDPClientList.Count; i++)
            {
                m_UDPClientList[i].Close();
            }
            
        }






    }
}
