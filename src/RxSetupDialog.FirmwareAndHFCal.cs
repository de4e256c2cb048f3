#region Using directives

using System;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using Microsoft.Win32;
using C1.Win.C1FlexGrid;

#endregion

namespace AlveLix
{
   public partial class RxSetupDialog : System.Windows.Forms.Form
   {
      /// <summary>
      /// Loads the persisted settings into the fields the rest of the dialog uses, and seeds any
      /// missing registry entries so later reads find them. Each setting follows the same steps:
      /// probe, create if absent, read, and for numbers fall back to the built-in default if
      /// conversion throws. It also writes the cycle test values into txtBlockSize and txtReps, so
      /// it needs those controls to exist.
      /// </summary>
      private void GetRegistryVals()
      {
         // Get path of FPGA file
         if (Registry.GetValue(MainForm.ProgKey, KEY_FPGAANA_FPATH, 0) == null)
         {
            // Registry.GetValue returns null only when the key named by MainForm.ProgKey itself is
            // missing; a missing value under an existing key yields the default instead. So this
            // SetValue mainly creates the key on first run, and each later probe in this method
            // then sees a non-null result.
            Registry.SetValue(MainForm.ProgKey, KEY_FPGAANA_FPATH, "");
         }
         // The cast assumes a string value; an empty string means no analog FPGA file has been
         // chosen yet.
         m_FPGAAnaFPath = (string)Registry.GetValue(MainForm.ProgKey, KEY_FPGAANA_FPATH, "");

         if (Registry.GetValue(MainForm.ProgKey, KEY_FPGADIG_FPATH, 0) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_FPGADIG_FPATH, "");
         }
         m_FPGADigFPath = (string)Registry.GetValue(MainForm.ProgKey, KEY_FPGADIG_FPATH, "");

         // Get path of DSP file
         if (Registry.GetValue(MainForm.ProgKey, KEY_DSP_FPATH, 0) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_DSP_FPATH, "");
         }
         m_DSPFPath = (string)Registry.GetValue(MainForm.ProgKey, KEY_DSP_FPATH, "");

         // Get test fixture name
         if (Registry.GetValue(MainForm.ProgKey, KEY_TESTFIXTURE, 0) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_TESTFIXTURE, "");
         }
         // When the key exists but this value does not, the read returns "testfixture" rather than
         // an empty string.
         m_TestFixture = (string)Registry.GetValue(MainForm.ProgKey, KEY_TESTFIXTURE, "testfixture");


         // Get AC Test Settings
         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_VOLTS, AC_DEFRANGE_VOLTS) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_VOLTS, AC_DEFRANGE_VOLTS.ToString("0.000000"));
         }
         // SaveRegistryVals stores floats as strings such as "2.500000", so Convert.ToSingle
         // parses them; any conversion failure drops to the default rather than stopping the
         // dialog.
         try
         {
            m_LFRangeVolts = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_VOLTS, AC_DEFRANGE_VOLTS));
         }
         catch
         {
            m_LFRangeVolts = AC_DEFRANGE_VOLTS;
         }
         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_NGVOLTS, AC_DEFRANGE_NGVOLTS) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_NGVOLTS, AC_DEFRANGE_NGVOLTS.ToString("0.000000"));
         }
         try
         {
            m_LFRangeNGVolts = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_NGVOLTS, AC_DEFRANGE_NGVOLTS));
         }
         catch
         {
            m_LFRangeNGVolts = AC_DEFRANGE_NGVOLTS;
         }

         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_CURR, AC_DEFRANGE_CURR) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_CURR, AC_DEFRANGE_CURR);
         }
         try
         {
            m_LFRangeCurr = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_CURR, AC_DEFRANGE_CURR));
         }
         catch
         {
            m_LFRangeCurr = AC_DEFRANGE_CURR;
         }
         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_GCURR, AC_DEFRANGE_GCURR) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_GCURR, AC_DEFRANGE_GCURR);
         }
         try
         {
            m_LFRangeGCurr = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_RANGE_GCURR, AC_DEFRANGE_GCURR));
         }
         catch
         {
            m_LFRangeGCurr = AC_DEFRANGE_GCURR;
         }

         // Get HF AC Test Settings
         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_HFRANGE_VOLTS, AC_DEFRANGE_HFVOLTS) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_HFRANGE_VOLTS, AC_DEFRANGE_HFVOLTS);
         }
         try
         {
            m_HFRangeVolts = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_HFRANGE_VOLTS, AC_DEFRANGE_HFVOLTS));
         }
         catch
         {
            m_HFRangeVolts = AC_DEFRANGE_HFVOLTS;
         }
         if (Registry.GetValue(MainForm.ProgKey, KEY_AC_HFRANGE_NGVOLTS, AC_DEFRANGE_HFNGVOLTS) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_AC_HFRANGE_NGVOLTS, AC_DEFRANGE_HFNGVOLTS);
         }
         try
         {
            m_HFRangeNGVolts = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_AC_HFRANGE_NGVOLTS, AC_DEFRANGE_HFNGVOLTS));
         }
         catch
         {
            m_HFRangeNGVolts = AC_DEFRANGE_HFNGVOLTS;
         }


         // Get Gain Reset Threshold Settings
         if (Registry.GetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_V, 4f) == null)
         {
            // Both gain test limits default to 4 when nothing is stored or the stored value cannot
            // be converted.
            Registry.SetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_V, 4f);
         }
         try
         {
            m_GainTestLimitV = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_V, 4f));
         }
         catch
         {
            m_GainTestLimitV = 4f;
         }
         if (Registry.GetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_I, 4f) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_I, 4f);
         }
         try
         {
            m_GainTestLimitI = Convert.ToSingle(Registry.GetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_I, 4f));
         }
         catch
         {
            m_GainTestLimitI = 4f;
         }


         // Get Cycle Test block size and reps
         if (Registry.GetValue(MainForm.ProgKey, KEY_CT_BLOCKSIZE, 0) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_CT_BLOCKSIZE, 0);
         }
         try
         {
            // SaveRegistryVals writes this as an integer, which reads back as a boxed int so the
            // cast succeeds; a value of any other type throws here and the catch uses 0.
            m_CTBlockSize = (int)Registry.GetValue(MainForm.ProgKey, KEY_CT_BLOCKSIZE, 0);
         }
         catch
         {
            m_CTBlockSize = 0;
         }
         // Shows the loaded value, which is 0 when nothing usable was stored.
         txtBlockSize.Text = m_CTBlockSize.ToString();

         if (Registry.GetValue(MainForm.ProgKey, KEY_CT_REPS, 0) == null)
         {
            Registry.SetValue(MainForm.ProgKey, KEY_CT_REPS, 0);
         }
         try
         {
            m_CTReps = (int)Registry.GetValue(MainForm.ProgKey, KEY_CT_REPS, 0);
         }
         catch
         {
            m_CTReps = 0;
         }
         txtReps.Text = m_CTReps.ToString();
      }


      /// <summary>
      /// Opens its own connection, reads the HF and LF calibration block into hflfcal, and
      /// disconnects whether or not the read worked. Returns false after showing a message box on
      /// either a connection failure or a non-OK return code, so callers only need the bool.
      /// </summary>
      public static bool GetHFLFCal(ref HFLFChanCalType hflfcal)
      {
         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes errcode = g3cmds.GetCal(g3c, ref hflfcal);
         if (errcode != G3Commands.ReturnCodes.RET_OK)
         {
            MainMenu.Disconnect(ref g3c);
            MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         MainMenu.Disconnect(ref g3c);
         return true;
      }
      /// <summary>
      /// Mirror of GetHFLFCal that sends hflfcal to the device with SaveCal, with the same connect,
      /// report and disconnect handling and the same bool result.
      /// </summary>
      public static bool SaveHFLFCal(HFLFChanCalType hflfcal)
      {
         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes errcode = g3cmds.SaveCal(g3c, hflfcal);
         if (errcode != G3Commands.ReturnCodes.RET_OK)
         {
            MainMenu.Disconnect(ref g3c);
            MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         MainMenu.Disconnect(ref g3c);
         return true;
      }



      /// <summary>
      /// Writes every setting field back in one pass, whatever changed. Floats are formatted with
      /// six decimals, so 0.25 becomes "0.250000", which GetRegistryVals parses back; the two cycle
      /// test integers are stored as numbers so the int cast on load works.
      /// </summary>
      private void SaveRegistryVals()
      {
         // Save FPGA path
         Registry.SetValue(MainForm.ProgKey, KEY_FPGAANA_FPATH, m_FPGAAnaFPath);
         Registry.SetValue(MainForm.ProgKey, KEY_FPGADIG_FPATH, m_FPGADigFPath);

         // Save DSP path
         Registry.SetValue(MainForm.ProgKey, KEY_DSP_FPATH, m_DSPFPath);

         // Save Test Fixture
         Registry.SetValue(MainForm.ProgKey, KEY_TESTFIXTURE, m_TestFixture);

         // Save AC Test settings
         Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_VOLTS, m_LFRangeVolts.ToString("0.000000"));
         Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_NGVOLTS, m_LFRangeNGVolts.ToString("0.000000"));
         Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_CURR, m_LFRangeCurr.ToString("0.000000"));
         Registry.SetValue(MainForm.ProgKey, KEY_AC_RANGE_GCURR, m_LFRangeGCurr.ToString("0.000000"));

         // Save HF AC Test settings
         Registry.SetValue(MainForm.ProgKey, KEY_AC_HFRANGE_VOLTS, m_HFRangeVolts.ToString("0.000000"));
         Registry.SetValue(MainForm.ProgKey, KEY_AC_HFRANGE_NGVOLTS, m_HFRangeNGVolts.ToString("0.000000"));

         // Save AC Gain Test Limits
         Registry.SetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_V, m_GainTestLimitV.ToString("0.000000"));
         Registry.SetValue(MainForm.ProgKey, KEY_GAINTESTLIMIT_I, m_GainTestLimitI.ToString("0.000000"));

         // Save Cycle Test block size and number of reps
         Registry.SetValue(MainForm.ProgKey, KEY_CT_BLOCKSIZE, m_CTBlockSize);
         Registry.SetValue(MainForm.ProgKey, KEY_CT_REPS, m_CTReps);
      }


      /// <summary>
      /// Lets the user pick an .rbf image and stores it as the digital or analog FPGA path,
      /// depending on which radio button is checked, then persists all settings at once.
      /// </summary>
      private void butBrowseFPGA_Click(object sender, System.EventArgs e)
      {
         OpenFileDialog FDialog = new OpenFileDialog();

         string fpath = txtFPGAPath.Text;
         // Only a backslash past the first character gives a usable folder. A bare file name such
         // as "fw.rbf" has LastIndexOf -1, so InitialDirectory is left unset and the +1 below
         // yields the whole string as the file name.
         if (fpath.LastIndexOf('\\') > 0)
         {
            FDialog.InitialDirectory = fpath.Substring(0, fpath.LastIndexOf('\\'));
         }
         FDialog.Filter = "rbf|*.rbf";
         FDialog.CheckFileExists = true;
         FDialog.FileName = fpath.Substring(fpath.LastIndexOf('\\') + 1);

         if (fpath.EndsWith("rbf"))
         {
            FDialog.FilterIndex = 0;
         }
         else
         {
            FDialog.FilterIndex = 2;
         }

         if (FDialog.ShowDialog() != DialogResult.OK)
         {
            // Cancelling the picker leaves the text box, the fields and the registry unchanged.
            return;
         }
         txtFPGAPath.Text = FDialog.FileName;
         if (radDigital.Checked)
         {
            m_FPGADigFPath = FDialog.FileName;
         }
         else
         {
            m_FPGAAnaFPath = FDialog.FileName;
         }
         SaveRegistryVals();
      }
      /// <summary>
      /// Runs on the worker thread started by butUpdateFPGA_Click and drives m_ProgressDialog from
      /// there, using ThreadMessageBox for errors. It opens the file named in txtFPGAPath,
      /// connects, then sends the file in chunks with WriteFPGA. Every exit path ends with a call
      /// to Complete on the dialog.
      /// </summary>
      private void UpdateFPGAThread()
      {
         bool iserr = false;


         string path = txtFPGAPath.Text;

         // Read the FPGA program from a file
         Stream fstream = null;
         BinaryReader br = null;
         try
         {
            // FileShare.Read lets other readers open the image while it is being sent. An empty
            // path throws ArgumentException, which the last catch handles.
            fstream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            br = new BinaryReader(fstream);
         }
         catch (IOException)
         {
            iserr = true;
            if (fstream != null)
            {
               fstream.Close();
            }
            m_ProgressDialog.SetFailed();
            ThreadMessageBox("Unable to open FPGA file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         catch (UnauthorizedAccessException e)
         {
            iserr = true;
            if (fstream != null)
            {
               fstream.Close();
            }
            Console.WriteLine(e);
            ThreadMessageBox("Unauthorized Access to FPGA file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         catch (ArgumentException e)
         {
            iserr = true;
            Console.WriteLine(e);
            ThreadMessageBox("Unable to open FPGA file.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         // All three open failures land here. Only the IOException branch also called SetFailed
         // earlier, so failure is marked on each of these paths before Complete.
         if (iserr)
         {
            m_ProgressDialog.SetFailed();
            m_ProgressDialog.Complete();
            return;
         }


         // Open the socket
         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            m_ProgressDialog.SetFailed();
            ThreadMessageBox(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_ProgressDialog.SetFailed();
            m_ProgressDialog.Complete();
            return;
         }


         // Convert from radio button selection to command protocol type
         int ftype = 0;
         // WriteFPGA takes 1 for the digital image and 0 for the analog one.
         if (radDigital.Checked)
         {
            ftype = 1;
         }

         // The cast limits the length to the int range; the progress range runs from 0 to this
         // byte count.
         int numBytes = (int)fstream.Length;
         int count = 0;

         // Initialize the Progress Dialog
         m_ProgressDialog.SetTitle("Update FPGA");
         m_ProgressDialog.SetStatus("Erasing Flash...");
         m_ProgressDialog.Init(count, numBytes);

         // Sets the chunk size per WriteFPGA call. For a 9000-byte file the loop sends 4000 bytes
         // at offset 0, 4000 at offset 4000 and 1000 at offset 8000; then count reaches 9000 and
         // the loop stops. An empty file still sends one empty chunk at offset 0 before stopping.
         int maxBytes = 4000;
         while (true)
         {
            int nb = numBytes - count;
            if (nb > maxBytes)
            {
               nb = maxBytes;
            }
            byte[] bytes = new byte[nb];

            // Read may return fewer bytes than asked, and count advances by the number it returns.
            nb = br.Read(bytes, 0, nb);

            // Send bytes to G6
            G3Commands g3cmds = new G3Commands();
            int busy = 0;
            // count is the byte offset of this chunk within the image. A negative busy value means
            // the device refused because it is sampling.
            G3Commands.ReturnCodes errcode = g3cmds.WriteFPGA(g3c, ftype, count, bytes, ref busy);
            if (errcode != G3Commands.ReturnCodes.RET_OK)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            else if (busy < 0)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox("Update FPGA failed!\nCannot update while sampling.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }



            // The cancel check runs after each chunk, even one that just failed. When an error has
            // already disconnected, the second Disconnect is skipped; a cancel then exits through
            // the break without SetFailed.
            if (m_ProgressDialog.Canceled())
            {
               if (!iserr)
               {
                  MainMenu.Disconnect(ref g3c);
               }
               iserr = true;
               break;
            }
            if (iserr)
            {
               m_ProgressDialog.SetFailed();
               m_ProgressDialog.Complete();
               return;
            }

            // Progress is not set for the final chunk; the call to Complete after the loop follows
            // instead. The status switches from the erase message to the write message only after
            // the first chunk is accepted.
            count += nb;
            if (count >= numBytes)
            {
               MainMenu.Disconnect(ref g3c);
               break;
            }

            m_ProgressDialog.SetProgress(count);
            m_ProgressDialog.SetStatus("Writing FPGA...");
         }


         m_ProgressDialog.Complete();
         return;
      }
      /// <summary>
      /// m_ProgressDialog must be assigned before the thread starts, because UpdateFPGAThread reads
      /// the field. ShowDialog then keeps this handler waiting while the worker runs and reports
      /// through that dialog.
      /// </summary>
      private void butUpdateFPGA_Click(object sender, System.EventArgs e)
      {
         // Set up the progress bar
         m_ProgressDialog = new ProgressDialog();
         m_ProgressDialog.StartPosition = FormStartPosition.CenterScreen;

         Thread DSPThrd = new Thread(UpdateFPGAThread);
         DSPThrd.Start();
         m_ProgressDialog.ShowDialog(this.Parent);
      }

      /// <summary>
      /// Switching to analog shows the stored analog path, and the matching handler below does the
      /// same for digital, so the text box follows the selected type.
      /// </summary>
      private void radAnalog_CheckedChanged(object sender, System.EventArgs e)
      {
         if (radAnalog.Checked)
         {
            txtFPGAPath.Text = m_FPGAAnaFPath;
         }
      }

      private void radDigital_CheckedChanged(object sender, System.EventArgs e)
      {
         if (radDigital.Checked)
         {
            txtFPGAPath.Text = m_FPGADigFPath;
         }
      }

      /// <summary>
      /// Same picker as butBrowseFPGA_Click, but for the .bin DSP image, with a single stored path
      /// and the same immediate save of all settings.
      /// </summary>
      private void butBrowseDSP_Click(object sender, System.EventArgs e)
      {
         OpenFileDialog FDialog = new OpenFileDialog();

         string fpath = txtDSPPath.Text;
         if (fpath.LastIndexOf('\\') > 0)
         {
            FDialog.InitialDirectory = fpath.Substring(0, fpath.LastIndexOf('\\'));
         }
         FDialog.Filter = "bin|*.bin";
         FDialog.CheckFileExists = true;
         FDialog.FileName = fpath.Substring(fpath.LastIndexOf('\\') + 1);

         if (fpath.EndsWith("bin"))
         {
            FDialog.FilterIndex = 0;
         }
         else
         {
            FDialog.FilterIndex = 2;
         }

         if (FDialog.ShowDialog() != DialogResult.OK)
         {
            return;
         }
         txtDSPPath.Text = FDialog.FileName;
         m_DSPFPath = FDialog.FileName;
         SaveRegistryVals();
      }
      /// <summary>
      /// DSP counterpart of UpdateFPGAThread, with an erase phase before the writes. The same
      /// connection is kept from the first erase to the last write, and every exit path calls
      /// Complete on m_ProgressDialog.
      /// </summary>
      private void UpdateDSPThread()
      {
         bool iserr = false;


         string path = txtDSPPath.Text;

         // Read the DSP program from a file
         Stream fstream = null;
         BinaryReader br = null;
         try
         {
            fstream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            br = new BinaryReader(fstream);
         }
         catch (IOException e)
         {
            iserr = true;
            if (fstream != null)
            {
               fstream.Close();
            }

            Console.WriteLine(e);
            ThreadMessageBox("Unable to open DSP file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         catch (UnauthorizedAccessException e)
         {
            iserr = true;
            if (fstream != null)
            {
               fstream.Close();
            }
            Console.WriteLine(e);
            ThreadMessageBox("Unauthorized Access to DSP file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         catch (ArgumentException e)
         {
            iserr = true;
            Console.WriteLine(e);
            ThreadMessageBox("Unable to open DSP file", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }
         if (iserr)
         {
            m_ProgressDialog.SetFailed();
            m_ProgressDialog.Complete();
            return;
         }

         // Open the socket
         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            ThreadMessageBox(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            m_ProgressDialog.SetFailed();
            m_ProgressDialog.Complete();
            return;
         }

         // Initialize the Progress Dialog
         m_ProgressDialog.SetTitle("Update DSP");
         m_ProgressDialog.SetStatus("Erasing Flash...");
         int count = 0;
         // The erase phase uses a progress range of 0 to 6 and moves it up once per sector erased;
         // the write phase later resets the range to the file size.
         m_ProgressDialog.Init(count, 6);


         // Erase DSP Flash
         int currSect = 0;
         // currSect is passed by ref and updated on each call. A negative value means the device
         // is sampling and 0 means erasing is finished, so the loop repeats until one of those, an
         // error or a cancel.
         while (true)
         {
            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes errcode = g3cmds.EraseDSPSector(g3c, ref currSect);
            if (errcode != G3Commands.ReturnCodes.RET_OK)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               m_ProgressDialog.SetFailed();
               break;
            }

            if (currSect < 0)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox("Update DSP failed!\nCannot update while sampling.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               m_ProgressDialog.SetFailed();
               break;
            }

            if (m_ProgressDialog.Canceled())
            {
               MainMenu.Disconnect(ref g3c);
               iserr = true;
               break;
            }

            // Break out of while loop when we've erased all the sectors
            if (currSect == 0)
            {
               break;
            }

            count++;
            m_ProgressDialog.SetProgress(count);
         }
         // An erase error or cancel ends here. Errors have already disconnected and called
         // SetFailed, while a cancel has only disconnected.
         if (iserr)
         {
            m_ProgressDialog.Complete();
            return;
         }



         // Send DSP program
         int numBytes = (int)fstream.Length;
         // Uses the same chunking as the FPGA path: a 10000-byte image goes out at offsets 0, 4000
         // and 8000, the last chunk 2000 bytes long.
         int maxBytes = 4000;
         count = 0;

         // Initialize the Progress Dialog
         m_ProgressDialog.SetStatus("Writing DSP...");
         m_ProgressDialog.Init(count, numBytes);


         while (true)
         {
            int nb = numBytes - count;
            if (nb > maxBytes)
            {
               nb = maxBytes;
            }
            byte[] bytes = new byte[nb];

            nb = br.Read(bytes, 0, nb);

            // Send bytes to G3
            G3Commands g3cmds = new G3Commands();
            int busy = 0;
            G3Commands.ReturnCodes errcode = g3cmds.WriteDSP(g3c, count, bytes, ref busy);
            // Unlike the FPGA path, errors in this loop call SetFailed and break instead of
            // returning, so the Complete call after the loop covers them too.
            if (errcode != G3Commands.ReturnCodes.RET_OK)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               m_ProgressDialog.SetFailed();
               break;
            }
            else if (busy < 0)
            {
               iserr = true;
               MainMenu.Disconnect(ref g3c);
               ThreadMessageBox("Update DSP failed!\nCannot update while sampling.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               m_ProgressDialog.SetFailed();
               break;
            }

            // Cancel is checked after each accepted chunk and leaves without SetFailed.
            if (m_ProgressDialog.Canceled())
            {
               MainMenu.Disconnect(ref g3c);
               iserr = true;
               break;
            }

            // The final chunk disconnects and breaks before SetProgress, as in the FPGA loop.
            count += nb;
            if (count >= numBytes)
            {
               MainMenu.Disconnect(ref g3c);
               break;
            }

            m_ProgressDialog.SetProgress(count);
         }
         m_ProgressDialog.Complete();
      }
      /// <summary>
      /// Same launch sequence as butUpdateFPGA_Click: the shared dialog field is set before the DSP
      /// worker starts, then the dialog is shown modally.
      /// </summary>
      private void butUpdateDSP_Click(object sender, System.EventArgs e)
      {
         // Set up the progress bar
         m_ProgressDialog = new ProgressDialog();
         m_ProgressDialog.StartPosition = FormStartPosition.CenterScreen;

         Thread DSPThrd = new Thread(UpdateDSPThread);
         DSPThrd.Start();
         m_ProgressDialog.ShowDialog(this.Parent);
      }

      /// <summary>
      /// Sends the reboot command over a short-lived connection and disconnects on both the success
      /// and error paths; nothing else in the dialog changes.
      /// </summary>
      private void butRestart_Click(object sender, System.EventArgs e)
      {

         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes errcode = g3cmds.Reboot(g3c);
         if (errcode != G3Commands.ReturnCodes.RET_OK)
         {
            MainMenu.Disconnect(ref g3c);
            MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         MainMenu.Disconnect(ref g3c);
         return;
      }

      /// <summary>
      /// Reads the device's A/D values and lists them in txtReadADVals, one line per value with the
      /// index, a tab, then the value. The command and the count depend on the system type.
      /// </summary>
      private void butReadADs_Click(object sender, System.EventArgs e)
      {

         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         string advals = "";
         // Systems other than MainMenu.SYSTYPE_G6 return ushort values read with ReadADs, and 32
         // of them are listed. SYSTYPE_G6 uses ReadADs2 with int values and lists 15.
         if (MainMenu.GetSysType() != MainMenu.SYSTYPE_G6)
         {
            // The one-element array is only a starting value; it is passed by ref so ReadADs can
            // replace it, and the loop below indexes up to 31.
            ushort[] tempadvals = new ushort[1];
            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes errcode = g3cmds.ReadADs(g3c, ref tempadvals);
            if (errcode != G3Commands.ReturnCodes.RET_OK)
            {
               MainMenu.Disconnect(ref g3c);
               MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               return;
            }

            // The connection is closed before formatting, since the values are already in memory.
            MainMenu.Disconnect(ref g3c);
            for (int i = 0; i < 32; i++)
            {
               advals += i.ToString() + "\t" + tempadvals[i].ToString() + "\r\n";
            }
         }
         else
         {
            int[] tempadvals = new int[1];
            G3Commands g3cmds = new G3Commands();
            G3Commands.ReturnCodes errcode = g3cmds.ReadADs2(g3c, ref tempadvals);
            if (errcode != G3Commands.ReturnCodes.RET_OK)
            {
               MainMenu.Disconnect(ref g3c);
               MessageBox.Show(G3Commands.GetErrString(errcode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
               return;
            }

            MainMenu.Disconnect(ref g3c);
            for (int i = 0; i < 15; i++)
            {
               advals += i.ToString() + "\t" + tempadvals[i].ToString() + "\r\n";
            }
         }
         txtReadADVals.Text = advals;
      }


      /// <summary>
      /// Dumps one HF channel's current sample block to fpath without changing its trigger levels,
      /// using the caller's open connection. Returns 0 on success, -2 on a command error, -1 when
      /// the channel has not triggered and -4 when the file cannot be created; each failure shows
      /// its own message box.
      /// </summary>
      private int HFCalRead(G3Client g3c, int chan, string fpath)
      {
         HFDataValsType hfd = new HFDataValsType();

         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes ret = g3cmds.ReadHFVals(g3c, chan, ref hfd);
         if (ret != G3Commands.ReturnCodes.RET_OK)
         {
            MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -2;
         }
         else if (hfd.retval < 0)
         {
            MessageBox.Show("Channel has not triggered yet.", "No Data", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return -1;
         }

         // Write values to file
         StreamWriter sw = null;
         try
         {
            // false overwrites an existing file. Only IOException is caught here; other exceptions
            // from opening the file reach the caller.
            sw = new StreamWriter(fpath, false);
         }
         catch (IOException e)
         {
            Console.WriteLine(e);
            MessageBox.Show("Unable to open file: " + fpath, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -4;
         }

         ushort val = 0;
         // Writes one masked sample per line, NUM_HF_SAMPLES lines in all.
         for (int j = 0; j < NUM_HF_SAMPLES; j++)
         {
            // The sample bits are kept as in HFCalGetOffset: 14 on type 3, 13 on other types.
            val = (ushort)(hfd.hfvals[j] & (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6 ? 0x3FFF : 0x1FFF));
            sw.WriteLine(val.ToString());
         }

         sw.Flush();
         sw.Close();
         return 0;
      }


      /// <summary>
      /// Measures one channel's resting level. It sets both trigger values to the same default
      /// level, reads a sample block, writes it to a temp file and reduces it to an average
      /// (offset) and a spread (noise). It is static so HFOffsetTestAll can call it for each
      /// channel over one connection; the caller owns that connection and its Disconnect.
      /// </summary>
      private static int HFCalGetOffset(G3Client g3c, int chan, ref ushort offset, ref ushort noise)
      {
         // Only channels 0 to 10 are accepted; any other index returns -1 without a message.
         if (chan < 0 || chan > 10)
         {
            return -1;
         }

         // MainMenu.SYSTYPE_G6 uses G6_HF_DEFAULT_OFFSET for both values, and other systems use
         // 2048 for both.
         if (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6)
         {
            if (SetHFTrigVals(g3c, (ushort)chan, G6_HF_DEFAULT_OFFSET, G6_HF_DEFAULT_OFFSET) < 0)
            {
               return -1;
            }
         }
         else
         {
            if (SetHFTrigVals(g3c, (ushort)chan, 2048, 2048) < 0)
            {
               return -1;
            }
         }

         HFDataValsType hfd = new HFDataValsType();

         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes ret = g3cmds.ReadHFVals(g3c, chan, ref hfd);
         if (ret != G3Commands.ReturnCodes.RET_OK)
         {
            MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -2;
         }
         else if (hfd.retval == -10)
         {
            // A retval of -10 is handled apart from other negatives: offset and noise are zeroed
            // and no message box is shown. Any other negative retval reports the channel by its
            // 1-based number and returns -3.
            offset = 0;
            noise = 0;
            return -10;
         }
         else if (hfd.retval < 0)
         {
            MessageBox.Show("HF Channel " + (chan + 1) + " did not trigger.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -3;
         }

         // The file name uses the 1-based channel number, so channel 0 writes OFFSET_HFC1.dat in
         // the temp folder, replacing any earlier run.
         string ftemp = "OFFSET_HFC" + (chan + 1) + ".dat";
         string path = System.IO.Path.GetTempPath();
         if (!path.EndsWith("\\")) path += "\\";
         path += ftemp;

         // Write values to file
         StreamWriter sw = null;
         try
         {
            sw = new StreamWriter(path, false);
         }
         catch (IOException e)
         {
            Console.WriteLine(e);
            MessageBox.Show("Unable to open file: " + path, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -4;
         }

         // Get the average, minimum and maximum
         int sum = 0;
         // min tracks the largest sample and max the smallest. min starts at 0 and is raised to
         // each larger sample, and max starts at 10000 and is lowered to each smaller one. For
         // samples 2040, 2052 and 2047, min becomes 2052 and max 2040.
         ushort min = 0;
         ushort max = 10000;
         ushort val = 0;
         for (int j = 0; j < NUM_HF_SAMPLES; j++)
         {
            // Keeps the low 14 bits on MainMenu.SYSTYPE_G6 and the low 13 bits elsewhere, so bits
            // above the sample field do not reach the sum or the extremes.
            if (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6)
            {
               val = (ushort)(hfd.hfvals[j] & 0x3FFF);
            }
            else
            {
               val = (ushort)(hfd.hfvals[j] & 0x1FFF);
            }
            sum += (int)val;
            if (val > min)
            {
               min = val;
            }
            if (val < max)
            {
               max = val;
            }
            sw.WriteLine(val.ToString());
         }

         // There is no Flush call here; Close writes out the buffered lines.
         sw.Close();

         // offset is the mean sample level and noise the peak-to-peak spread. With the three
         // samples above, sum is 6139, offset becomes 2046 and noise is 2052 - 2040 = 12.
         float avg = sum / NUM_HF_SAMPLES;
         offset = (ushort)avg;
         noise = (ushort)(min - max);

         return 0;
      }
      /// <summary>
      /// Captures one channel's signal swing. It sets the trigger window to one count either side
      /// of the stored calibration offset, reads a sample block, writes it to a temp file and
      /// returns the smallest and largest masked samples. Return codes follow HFCalGetOffset (-1,
      /// -2, -3, -4, 0), but there is no channel range check and no -10 case. It reads m_HFLFCal,
      /// so it is an instance method.
      /// </summary>
      private int HFCalGetGain(G3Client g3c, int chan, ref ushort hfmin, ref ushort hfmax)
      {
         // Math.Abs turns a negative stored offset into its magnitude; for an offset of 2050 the
         // window is 2049 to 2051.
         ushort offset = (ushort)Math.Abs(m_HFLFCal.hfcal[chan].offset);
         // If the offset is 0, offset - 1 wraps to 65535 as a ushort.
         if (SetHFTrigVals(g3c, (ushort)chan, (ushort)(offset - 1), (ushort)(offset + 1)) < 0)
         {
            return -1;
         }

         HFDataValsType hfd = new HFDataValsType();
         G3Commands g3cmds = new G3Commands();
         G3Commands.ReturnCodes ret = g3cmds.ReadHFVals(g3c, chan, ref hfd);
         if (ret != G3Commands.ReturnCodes.RET_OK)
         {
            MessageBox.Show(G3Commands.GetErrString(ret), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -2;
         }
         else if (hfd.retval < 0)
         {
            MessageBox.Show("HF Channel " + (chan + 1) + " did not trigger.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -3;
         }

         // Channel 0 writes GAIN_HFC1.dat in the temp folder, next to the offset capture.
         string ftemp = "GAIN_HFC" + (chan + 1) + ".dat";
         string path = System.IO.Path.GetTempPath();
         if (!path.EndsWith("\\")) path += "\\";
         path += ftemp;

         // Write values to file
         StreamWriter sw = null;
         try
         {
            sw = new StreamWriter(path, false);
         }
         catch (IOException e)
         {
            Console.WriteLine(e);
            MessageBox.Show("Unable to open file: " + path, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return -4;
         }

         // Get the maximum and the minimum
         hfmax = 0;
         // hfmax and hfmin are reset only after the file opens, so on any earlier return the
         // caller's values are left as they were. Starting at 0 and ushort.MaxValue makes the
         // first sample set both.
         hfmin = ushort.MaxValue;
         ushort val = 0;
         for (int j = 0; j < NUM_HF_SAMPLES; j++)
         {
            // The same bit mask as the offset path keeps the flag bits above the sample bits out
            // of the min and max.
            if (MainMenu.GetSysType() == MainMenu.SYSTYPE_G6)
            {
               val = (ushort)(hfd.hfvals[j] & 0x3FFF);
            }
            else
            {
               val = (ushort)(hfd.hfvals[j] & 0x1FFF);
            }
            if (val > hfmax)
            {
               hfmax = val;
            }
            if (val < hfmin)
            {
               hfmin = val;
            }
            sw.WriteLine(val.ToString());
         }

         sw.Close();

         return 0;
      }
      /// <summary>
      /// Runs HFCalGetOffset for channels 0 up to hfoffset.Length - 1 on one connection and fills
      /// both arrays by index, so hfnoise must be at least as long as hfoffset. A failing channel
      /// sets the result to false, but the loop continues and that channel's entries keep their
      /// previous values. This includes the -10 case, whose zeroed results stay in the locals.
      /// Entries past index 10 always fail.
      /// </summary>
      public static bool HFOffsetTestAll(ref ushort[] hfoffset, ref ushort[] hfnoise)
      {
         // Open socket connection to G3
         G3Client g3c = new G3Client();
         if (MainMenu.Connect(ref g3c) < 0)
         {
            MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
         }

         bool ok = true;
         for (int i = 0; i < hfoffset.Length; i++)
         {
            ushort offset = 0, noise = 0;
            // Offset and noise are copied only on a non-negative return.
            if (HFCalGetOffset(g3c, i, ref offset, ref noise) < 0)
            {
               ok = false;
            }
            else
            {
               hfoffset[i] = offset;
               hfnoise[i] = noise;
            }
         }

         // Disconnect runs once after all channels, whether or not any of them failed.
         MainMenu.Disconnect(ref g3c);
         return ok;
      }
   }
}
