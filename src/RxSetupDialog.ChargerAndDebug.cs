/*
 * Handles the parts of the RxSetupDialog form that deal with temperature probes, the charger and
 * debug actions: editing a probe threshold in the grid sends it to the probe, and the grid draws
 * two of its columns itself. Each charger and debug handler creates its own G3Client and connects
 * through MainMenu.Connect, showing MainForm.COMM_ERROR if that fails. It then sends one or two
 * G3Commands requests and calls MainMenu.Disconnect on both the error path and the normal path.
 * The Start/Stop button's text also records the charger state: G61ChargeGet sets it from the
 * device, and butG61StartStopCharge_Click reads it to choose which command to send.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using SiteAnalyzer;


namespace AlveLix
{
	/// <summary>
	/// Summary description for RxSetupDialog.
	/// </summary>
	public partial class RxSetupDialog : System.Windows.Forms.Form
	{
      //*********************************************************************
      //*********************************************************************
      private void gridTempProbes_AfterEdit(object sender, RowColEventArgs e)
      {
         // The fall and rise thresholds come from grid columns 2 and 3, and the probe address from
         // column 1.
         uint iFallTemp = 0;
         uint iRiseTemp = 0;
         bool bSendCfg = false;

         // Only edits to column 2 or 3 send anything; an edit in any other column returns before
         // the device is contacted.
         if (e.Col == 2) bSendCfg = true;
         else if (e.Col == 3) bSendCfg = true;

         if (bSendCfg == false)
         {
            return;
         }

         int iErr = 0;

         // These are Convert calls, so an entry that cannot be converted (for example a negative
         // number going to ToUInt32) throws instead of reaching SetTempProbeConfig.
         long iAddr = System.Convert.ToInt64(gridTempProbes.Rows[e.Row][1]);
         iFallTemp = System.Convert.ToUInt32(gridTempProbes.Rows[e.Row][2]);
         iRiseTemp = System.Convert.ToUInt32(gridTempProbes.Rows[e.Row][3]);
         // A negative return counts as failure, and iErr is not examined; the edited value stays
         // in the grid even when sending fails.
         if (SetTempProbeConfig(iAddr, iFallTemp, iRiseTemp, out iErr) < 0)
         {
            MessageBox.Show("Unable to send config to temperature probe.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }
      }

      //**********************************************************************
		//**********************************************************************
		private void gridTempProbes_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
		{
         // Row 0 is the header row and is left to the grid's default drawing; columns other than 2
         // and 4 also fall through and are drawn normally.
         if (e.Row <= 0) return;

         if (e.Col == 2)
         {
            // Column 2 is drawn as a plain unsigned integer, left-aligned and vertically centred,
            // on a white background.
            StringFormat NumberFormat = new StringFormat();

            NumberFormat.LineAlignment = StringAlignment.Center;
            NumberFormat.Alignment = StringAlignment.Near;

            e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);

            if (e.Row > 0)
            {
               // This is an unboxing cast, so the cell must hold a boxed UInt32 exactly; a cell
               // holding an int or a string would throw InvalidCastException here.
               UInt32 iTemp = (UInt32)gridTempProbes.Rows[e.Row][e.Col];
               string NumberString = iTemp.ToString();
               e.Graphics.DrawString(NumberString, gridTempProbes.Font, new SolidBrush(Color.Black), e.Bounds, NumberFormat);
            }

            // Borders are drawn after the custom fill so they stay visible, and Handled = true
            // stops the grid from drawing the cell content a second time over the text.
            e.DrawCell(DrawCellFlags.Border);
            e.Handled = true;
         }
         else if (e.Col == 4)
         {
            // Column 4 is drawn centred with two decimals, so a stored 3.456 appears as "3.46".
            StringFormat NumberFormat = new StringFormat();

            NumberFormat.LineAlignment = StringAlignment.Center;
            NumberFormat.Alignment = StringAlignment.Center;

            e.Graphics.FillRectangle(new SolidBrush(Color.White), e.Bounds);

            if (e.Row > 0)
            {
               string ChgString;
               // Column 6 holds a wire-error flag; while it is true the column 4 value is hidden
               // and "N/A" is shown instead.
               bool bWireErr = System.Convert.ToBoolean(gridTempProbes.Rows[e.Row][6]);
               if (bWireErr)
               {
                 ChgString = "N/A";
               }
               else
               {
                 Single fChg = System.Convert.ToSingle(gridTempProbes.Rows[e.Row][4]);
                 ChgString = fChg.ToString("0.00");
               }
               e.Graphics.DrawString(ChgString, gridTempProbes.Font, new SolidBrush(Color.Black), e.Bounds, NumberFormat);
            }

            e.DrawCell(DrawCellFlags.Border);
            e.Handled = true;
         }

		}

      //**********************************************************************
      //**********************************************************************
      private void G61ChargeGet()
		{
         // A new client is created for each request, and no connection is kept between handlers.
         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // Read charger information
			G3Commands g3Commands = new G3Commands();
         int iChargeTime = 0;
         int iChargeState = 0;
			// GetChargerInfo fills the charge time and charge state through its ref arguments.
			G3Commands.ReturnCodes enRetCode = g3Commands.GetChargerInfo(g3Client, ref iChargeTime, ref iChargeState);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            // Disconnecting before the message box keeps the link from staying open while the user
            // reads the error.
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         MainMenu.Disconnect(ref g3Client);

         // Check for error
         if (iChargeState < 0)
         {
           // A negative charge state counts as an error reported by the device; the method returns
           // without a message and leaves the text box and the button unchanged.
           return;
         }

         txtChargeTime.Text =  iChargeTime.ToString();

         // State 0 means stopped, so the button offers Start; any positive state shows Stop.
         if (iChargeState == 0) butG61StartStopCharge.Text =  "Start";  // stopped
         else butG61StartStopCharge.Text =  "Stop";  // running
      }

      //*********************************************************************
      //*********************************************************************
      private void butG61ChargeGet_Click(object sender, System.EventArgs e)
		{
         // The Get button only reruns the read so that the text box and the button label refresh
         // from the device.
         G61ChargeGet();
      }

      //**********************************************************************
		//**********************************************************************
		private void butG61ChargeSet_Click(object sender, System.EventArgs e)
		{
         string theStr = edG61ChargeTime.Text.Trim();
         // ParseTime uses int.MaxValue to mean the text could not be parsed, so that check comes
         // first; a negative result is rejected next, and zero passes both checks.
         int iChargeTime = SiteAnalyzer.Utils.ParseTime(theStr);

         if (iChargeTime == int.MaxValue)
         {
            MessageBox.Show("Invalid Time.\nNot a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
         }

         if (iChargeTime < 0)
         {
            MessageBox.Show("Time must be greater than zero\nNot a valid value.", "Invalid Value", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return;
         }

         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // set param
         int iErr = 0;
			G3Commands g3Commands = new G3Commands();
			// The connection opens only after the time has passed validation, so an invalid entry
			// never contacts the device.
			G3Commands.ReturnCodes enRetCode = g3Commands.SetChargerTime(g3Client, iChargeTime, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Even when the request succeeds, a negative iErr means the device refused the new time;
         // the message is shown and the connection is still closed below.
         if (iErr < 0)
         {
            MessageBox.Show("Charging must be stopped before the time can be set.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
         }

         // Close connection
         MainMenu.Disconnect(ref g3Client);
      }

      //**********************************************************************
		//**********************************************************************
		private void butG61StartStopCharge_Click(object sender, System.EventArgs e)
		{
         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // The button text decides the command: "Start" sends 1 (run) and changes the label to
         // Stop; any other text sends 0 and changes it to Start. The label changes before the
         // device answers, and G61ChargeGet reads the real state again.
         int iCharge = 0;
         if (butG61StartStopCharge.Text == "Start")
         {
           iCharge = 1;  // run
           butG61StartStopCharge.Text =  "Stop";
         }
         else butG61StartStopCharge.Text =  "Start";

         int iErr = 0;
			G3Commands g3Commands = new G3Commands();
			// Only the return code is checked here; the value written to iErr is not used.
			G3Commands.ReturnCodes enRetCode = g3Commands.SetChargerState(g3Client, iCharge, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Close connection
         MainMenu.Disconnect(ref g3Client);
      }

      //**********************************************************************
      //**********************************************************************
      private void butTest1_Click(object sender, System.EventArgs e)
      {
         int iState = 0;
         // The field flips before connecting, so a click that fails to connect still toggles
         // m_OverTempState, and the next click sends the opposite state.
         m_OverTempState = !m_OverTempState;
         if (m_OverTempState) iState = 1;

         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

			G3Commands g3Commands = new G3Commands();
         int iErr = 0;
			// The new state goes out as 1 or 0, and iErr is not examined after the call.
			G3Commands.ReturnCodes enRetCode = g3Commands.DebugTest1(g3Client, iState, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Close connection
         MainMenu.Disconnect(ref g3Client);
      }

      //**********************************************************************
      //**********************************************************************
      private void butTest2_Click(object sender, System.EventArgs e)
      {
         int iState = 0;
         // The same toggle-before-connect order applies here: m_HBDisableState changes even when
         // the connection fails.
         m_HBDisableState = !m_HBDisableState;
         if (m_HBDisableState) iState = 1;

         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

			G3Commands g3Commands = new G3Commands();
         int iErr = 0;
			// As with DebugTest1, only the return code decides success; iErr is ignored.
			G3Commands.ReturnCodes enRetCode = g3Commands.DebugTest2(g3Client, iState, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Close connection
         MainMenu.Disconnect(ref g3Client);
      }

      //**********************************************************************
      //**********************************************************************
		private void butTest3_Click(object sender, System.EventArgs e)
		{
         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // First get the struct so we fill it all in
			G3Commands g3Commands = new G3Commands();
         // The current configuration is read first so that SetCurrConfig gets a fully populated
         // structure, not a default one.
         MSG_GET_CURRCONFIG g3CurrCfgInfo = new MSG_GET_CURRCONFIG();
			G3Commands.ReturnCodes enRetCode = g3Commands.GetCurrConfig(g3Client, ref g3CurrCfgInfo);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Set the new configuration

         int iErr = 0;
			// The structure is sent back exactly as it was read, and iErr is not checked after the
			// write.
			enRetCode = g3Commands.SetCurrConfig(g3Client, g3CurrCfgInfo, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Close connection
         MainMenu.Disconnect(ref g3Client);

      }

      //**********************************************************************
      //**********************************************************************
      private void edCalExpDate_Leave(object sender, System.EventArgs e)
      {
      }

      //**********************************************************************
      //**********************************************************************
      private void butDSPFault_Click(object sender, System.EventArgs e)
      {
         G3Client g3Client = new G3Client();

         // Connect to the G3N
         if (MainMenu.Connect(ref g3Client) < 0)
         {
				MessageBox.Show(MainForm.COMM_ERROR, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
         }

         // Generate DSP Fault
         int iErr = 0;
			G3Commands g3Commands = new G3Commands();
			// The argument is always 1 here; the request is sent once per click, with no
			// confirmation step.
			G3Commands.ReturnCodes enRetCode = g3Commands.GenerateDSPFaultTest(g3Client, 1, ref iErr);

         if (enRetCode != G3Commands.ReturnCodes.SUCCESS)
			{
            MainMenu.Disconnect(ref g3Client);
				MessageBox.Show(G3Commands.GetErrString(enRetCode), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return;
			}

         // Close connection
         MainMenu.Disconnect(ref g3Client);
      }

      //**********************************************************************
      //**********************************************************************
      protected override void Dispose(bool disposing)
      {
         // components may be null when the form has no designer-managed components, so it is
         // disposed only when present and only on an explicit Dispose.
         if (disposing && components != null)
         {
            components.Dispose();
         }
         // The base Form cleanup runs on every path, including finalizer-driven calls where
         // disposing is false.
         base.Dispose(disposing);
      }
  }
}
