/*
 * Builds a debug dialog that reads and writes test-signal settings over a request/response
 * channel. The settings are AC frequency, per-channel voltage and current angles and RMS
 * magnitudes, two harmonic injectors and a master enable. Each Get/Set helper packs a command code
 * and payload into a byte array with Marshal, then hands it to SendReceiveDebugData. That method
 * opens a G3Client, exchanges the data, disconnects and offers retry on failure. Connect fills the
 * controls from the device, the button handlers validate the text and send it back, and
 * UpdateEnabled plus SetButton keep the controls in step with the cached enable flags.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace AlveLix
{
    public partial class RxDebugDialog : Form
    {
        /// <summary>
        /// Command codes that go first in every request as a 32-bit unsigned value; Get codes send
        /// only that value, while Set codes append a payload laid out by the structs below.
        /// </summary>
        private enum DBGCMD
        {
          SET_AC_FREQ = 1, SET_VPHASE_ANGLE = 2, SET_IPHASE_ANGLE = 3,
          SET_VMAG = 4, SET_IMAG = 5, GET_AC_FREQ = 6, GET_VPHASE_ANGLE = 7,
          GET_IPHASE_ANGLE = 8, GET_VMAG = 9, GET_IMAG = 10, GET_ENABLE = 11,
          SET_ENABLE = 12, GET_HARMS = 13, SET_HARMS = 14
        } ;

        /// <summary>
        /// Pack = 1 with sequential layout puts the fields back to back with no padding, so the
        /// 4-byte cmd is followed by the 4-byte float for an 8-byte message.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct SetACFreqMsg
        {
          public UInt32 cmd ;
          public float acfreq ;
        } ;

        /// <summary>
        /// Laid out as a 4-byte cmd followed by five inline floats, 24 bytes in all; the array
        /// order is L1, L2, L3, N, G, matching the TextBox arrays built in the constructor.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct SetPhaseAngleMsg
        {
          public UInt32 cmd ;
          /// <summary>
          /// ByValArray with SizeConst 5 writes exactly five floats inline; the Set helpers always
          /// allocate five elements before marshalling.
          /// </summary>
          [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
          public float[] phaseangle;
        } ;

        /// <summary>
        /// Same 24-byte shape as SetPhaseAngleMsg, used with SET_VMAG or SET_IMAG.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct SetMagMsg
        {
          public UInt32 cmd ;
          [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
          public float[] mag ;
        } ;

        /// <summary>
        /// The enable flag goes out as a 32-bit int, 1 or 0, after the command, for 8 bytes in all.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct SetEnabledMsg
        {
          public UInt32 cmd ;
          public Int32 enabled ;
        } ;

        /// <summary>
        /// 28 bytes in total: the command, then the harmonic slot index (0 or 1 from this dialog),
        /// then enable, frequency, RMS magnitude, channel index and duration.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct SetHarmsMsg
        {
          public UInt32 cmd ;
          public UInt32 harmidx ;
          public UInt32 enable ;
          public float freq ;
          public float mag ;
          public UInt32 chan ;
          public float duration;
        } ;

        /// <summary>
        /// Request for one harmonic slot's settings: the command followed by the slot index, 8
        /// bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct GetHarmsMsg
        {
          public UInt32 cmd ;
          public UInt32 harmidx ;
        } ;

        /// <summary>
        /// Field order matches the offsets GetHarms reads from the reply by hand: enable at 0, freq
        /// at 4, mag at 8, chan at 12, duration at 16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential,Pack = 1)]
        struct GetHarmsRespMsg
        {
          public UInt32 enable ;
          public float freq ;
          public float mag ;
          public UInt32 chan ;
          public float duration;
        } ;

        /// <summary>
        /// Lookup tables over the designer text boxes, indexed 0..4 as L1, L2, L3, N, G, so loops
        /// can pair element i of a wire array with the matching box.
        /// </summary>
        private TextBox[] m_txtVAngle ;
        private TextBox[] m_txtIAngle ;
        private TextBox[] m_txtVMag ;
        private TextBox[] m_txtIMag ;

        /// <summary>
        /// Cached master enable; it is read from the device in Connect, flipped by butEnable_Click
        /// and pushed to the controls by UpdateEnabled.
        /// </summary>
        private bool m_Enabled ;

        /// <summary>
        /// Cached enable state for each harmonic slot; it becomes the enable field of the next
        /// SET_HARMS for that slot and drives the button text.
        /// </summary>
        private bool m_Harm1Enable ;
        private bool m_Harm2Enable ;

        public RxDebugDialog()
        {
            // Must run first, since the designer fields assigned below are null until
            // InitializeComponent creates them.
            InitializeComponent();
            
            m_txtVAngle = new TextBox[5] ;
            m_txtVAngle[0] = txtL1VAngle ;
            m_txtVAngle[1] = txtL2VAngle ;
            m_txtVAngle[2] = txtL3VAngle ;
            m_txtVAngle[3] = txtNVAngle ;
            m_txtVAngle[4] = txtGVAngle ;
          
            m_txtIAngle = new TextBox[5] ;
            m_txtIAngle[0] = txtL1IAngle ;
            m_txtIAngle[1] = txtL2IAngle ;
            m_txtIAngle[2] = txtL3IAngle ;
            m_txtIAngle[3] = txtNIAngle ;
            m_txtIAngle[4] = txtGIAngle ;
          
            m_txtVMag = new TextBox[5] ;
            m_txtVMag[0] = txtL1VMag ;
            m_txtVMag[1] = txtL2VMag ;
            m_txtVMag[2] = txtL3VMag ;
            m_txtVMag[3] = txtNVMag ;
            m_txtVMag[4] = txtGVMag ;
          
            m_txtIMag = new TextBox[5] ;
            m_txtIMag[0] = txtL1IMag ;
            m_txtIMag[1] = txtL2IMag ;
            m_txtIMag[2] = txtL3IMag ;
            m_txtIMag[3] = txtNIMag ;
            m_txtIMag[4] = txtGIMag ;
        }

        private void RxDebugDialog_Load(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// The button shows the action a click will take: when the state is on it reads Disable on
        /// red, and when it is off it reads Enable on green.
        /// </summary>
        private void SetButton(bool state, ref Button b)
        {
          if (state == true)
          {
            b.Text = "Disable" ;
            b.BackColor = Color.Red ;
          }
          else
          {
            b.Text = "Enable" ;
            b.BackColor = Color.Green ;
          }
        }
        
        /// <summary>
        /// Greys out or enables every editable group as a whole according to m_Enabled, and
        /// relabels the master button to match.
        /// </summary>
        private void UpdateEnabled()
        {
          grpVoltage.Enabled = m_Enabled;
          grpCurrent.Enabled = m_Enabled;
          txtACFreq.Enabled = m_Enabled;
          butSetACFreq.Enabled = m_Enabled;
          
          SetButton(m_Enabled, ref butEnable) ;
          
          grpHarm1.Enabled = m_Enabled;
          grpHarm2.Enabled = m_Enabled;
        }

        /// <summary>
        /// Returns true with no device exchange when the config version is below 49 or the system
        /// type is not SYSTYPE_G6; the controls then keep whatever they held before.
        /// </summary>
        public bool Connect()
        {
          if ((MainMenu.GetSysConfig().ver < 49) || (MainMenu.GetSysType() != MainMenu.SYSTYPE_G6))
            return true ;
          
          float fval = 0F ;
          // Each core read that fails stops Connect with false, so the fields filled before the
          // failure keep their new values and the later ones keep their old values.
          if (!GetACFreq(ref fval))
            return false ;
            
          // The frequency is shown with three decimals, for example 50 becomes "50.000"; angles
          // and magnitudes below use one decimal.
          txtACFreq.Text = fval.ToString("0.000") ;

          float[] angle;
          angle = new float[5] ;
          if (!GetVPhaseAngle(ref angle))
            return false ;
          
          for (int i=0; i< 5; i++)
          {
            m_txtVAngle[i].Text = angle[i].ToString("0.0") ;
          }
            
          angle = new float[5] ;
          if (!GetIPhaseAngle(ref angle))
            return false ;

          for (int i=0; i< 5; i++)
          {
            m_txtIAngle[i].Text = angle[i].ToString("0.0") ;
          }

          float[] vmag;
          vmag = new float[5] ;
          if (!GetVMag(ref vmag))
            return false ;
          
          for (int i=0; i< 5; i++)
          {
            m_txtVMag[i].Text = vmag[i].ToString("0.0") ;
          }
            
          float[] imag;
          imag = new float[5] ;
          if (!GetIMag(ref imag))
            return false ;

          for (int i=0; i< 5; i++)
          {
            m_txtIMag[i].Text = imag[i].ToString("0.0") ;
          }

          UInt32 enable = 0 ;
          float freq = 0F ;
          float mag = 0F ;
          UInt32 chan = 0;
          float duration = 0F;
          
          // A failed harmonic read does not make Connect fail; that group's fields and button are
          // simply left unchanged.
          if (GetHarms(0, ref enable, ref freq, ref mag, ref chan, ref duration))
          {
            txtHarm1Freq.Text = freq.ToString("0.0") ;
            txtHarm1Mag.Text = mag.ToString("0.0") ;
            // The combo holds five items, L1 to G, so the channel value from the reply is used
            // directly as an index from 0 to 4.
            cmbHarm1Chan.SelectedIndex = (int)chan;
            txtHarm1Dur.Text = duration.ToString("0.0");
            m_Harm1Enable = (enable != 0) ;
            SetButton(m_Harm1Enable, ref butHarm1Enable) ;
          }
          
          // The same locals are reused for slot 1; GetHarms zeroes them first, so nothing carries
          // over from slot 0.
          if (GetHarms(1, ref enable, ref freq, ref mag, ref chan, ref duration))
          {
            txtHarm2Freq.Text = freq.ToString("0.0") ;
            txtHarm2Mag.Text = mag.ToString("0.0") ;
            txtHarm2Dur.Text = duration.ToString("0.0");
            cmbHarm2Chan.SelectedIndex = (int)chan;
            m_Harm2Enable = (enable != 0) ;
            SetButton(m_Harm2Enable, ref butHarm2Enable) ;
          }

          // Reset before the read because GetEnabled's result is ignored here; on failure
          // GetEnabled leaves false anyway, so the controls end up disabled.
          m_Enabled = false ;
          GetEnabled(ref m_Enabled) ;
          UpdateEnabled() ;
          return true ;
        }

        /// <summary>
        /// Closing only hides the form and cancels the close, so the same instance and its cached
        /// state survive and can be shown and reconnected later.
        /// </summary>
        private void RxDebugDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
          this.Hide() ;
          e.Cancel = true ;
        }

        private void labL1V_Click(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Connects, sends inbuff, receives outbuff and disconnects, returning true only on
        /// NO_ERROR. On a failed connect the user chooses Retry, which loops, or Cancel, which
        /// returns false. On a failed exchange Retry calls the whole method again, including a
        /// fresh connection.
        /// </summary>
        private bool SendReceiveDebugData(byte[] inbuff, out byte[] outbuff)
        {
          bool error ;
          G3Client dlg;
          do
          {
            // outbuff is reset to a single zero byte on every attempt, so the out parameter is
            // assigned even on the Cancel path; callers only parse it when true comes back.
            outbuff = new byte[1] { (byte)0 };
            error = false ;
            dlg = new G3Client();
            // A negative result from MainMenu.Connect is treated as a failed connection.
            if (MainMenu.Connect(ref dlg) < 0)
            {
              error = true;
              if (MessageBox.Show(MainForm.COMM_ERROR, "Error",
                  MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Cancel)
                return false ;
            }
          } while (error == true);
          
          G3Commands G3Cmds = new G3Commands();
          G3Commands.ReturnCodes ret = G3Cmds.DebugData(dlg, inbuff, out outbuff) ;
          // The client is disconnected before the return code is checked, so it is released on
          // both the success and the error path.
          MainMenu.Disconnect(ref dlg) ;
          if (ret != G3Commands.ReturnCodes.NO_ERROR)
          {
            error = true;
            if (MessageBox.Show(G3Commands.GetErrString(ret), "Error",
                MessageBoxButtons.RetryCancel, MessageBoxIcon.Hand) == DialogResult.Retry)
              return SendReceiveDebugData(inbuff, out outbuff) ;
            return false ;
          }
          return true;
        }

        private bool GetACFreq(ref float acfreq)
        {
          // Preset to 0 so the caller sees 0 if the exchange fails.
          acfreq = 0F ;
          UInt32 cmd = (int)DBGCMD.GET_AC_FREQ ;
          // A bare UInt32 command gives a 4-byte request with no payload.
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          // The buffer is pinned only while StructureToPtr copies the value into it, and freed
          // right after; inbuff then holds the serialized bytes as an ordinary array.
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          if (ret == true)
            acfreq = BitConverter.ToSingle(outbuff,0) ;
          return ret ;
        }

        /// <summary>
        /// Sends an 8-byte SetACFreqMsg; the range check is done by the caller, butSetACFreq_Click.
        /// </summary>
        private bool SetACFreq(float acfreq)
        {
          SetACFreqMsg msg;
          msg.acfreq = acfreq ;
          msg.cmd = (UInt32)DBGCMD.SET_AC_FREQ ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// The reply is read as five consecutive floats at offsets 0, 4, 8, 12 and 16, in the order
        /// L1, L2, L3, N, G.
        /// </summary>
        private bool GetVPhaseAngle(ref float[] vphaseangle)
        {
          UInt32 cmd = (int)DBGCMD.GET_VPHASE_ANGLE ;
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          // The caller's array is always replaced with a fresh five-element array, which stays all
          // zero when the exchange fails.
          vphaseangle = new float[5] ;
          if (ret == true)
          {
            for (int i=0; i<5; i++)
              vphaseangle[i] = BitConverter.ToSingle(outbuff,i*4) ;
          }
          return ret ;
        }
        
        /// <summary>
        /// Copies the first five entries of the argument into the message, so the caller must pass
        /// at least five values.
        /// </summary>
        private bool SetVPhaseAngle(float[] vphaseangle)
        {
          SetPhaseAngleMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_VPHASE_ANGLE ;
          msg.phaseangle = new float[5];
          for (int i=0; i<5; i++)
            msg.phaseangle[i] = vphaseangle[i] ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// Same reply layout as GetVPhaseAngle, but requested with GET_IPHASE_ANGLE.
        /// </summary>
        private bool GetIPhaseAngle(ref float[] vphaseangle)
        {
          UInt32 cmd = (int)DBGCMD.GET_IPHASE_ANGLE ;
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          vphaseangle = new float[5] ;
          if (ret == true)
          {
            for (int i=0; i<5; i++)
              vphaseangle[i] = BitConverter.ToSingle(outbuff,i*4) ;
          }
          return ret ;
        }
        
        /// <summary>
        /// Same packing as SetVPhaseAngle, tagged SET_IPHASE_ANGLE.
        /// </summary>
        private bool SetIPhaseAngle(float[] vphaseangle)
        {
          SetPhaseAngleMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_IPHASE_ANGLE ;
          msg.phaseangle = new float[5];
          for (int i=0; i<5; i++)
            msg.phaseangle[i] = vphaseangle[i] ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// Reads five RMS voltage magnitudes in the order L1, L2, L3, N, G; the array stays zero on
        /// failure.
        /// </summary>
        private bool GetVMag(ref float[] vmag)
        {
          UInt32 cmd = (int)DBGCMD.GET_VMAG ;
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          vmag = new float[5] ;
          if (ret == true)
          {
            for (int i=0; i<5; i++)
              vmag[i] = BitConverter.ToSingle(outbuff,i*4) ;
          }
          return ret ;
        }
        
        /// <summary>
        /// Packs five voltage magnitudes into SetMagMsg under SET_VMAG.
        /// </summary>
        private bool SetVMag(float[] vmag)
        {
          SetMagMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_VMAG ;
          msg.mag = new float[5];
          for (int i=0; i<5; i++)
            msg.mag[i] = vmag[i] ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// Reads five RMS current magnitudes in the same slot order as the voltage reply.
        /// </summary>
        private bool GetIMag(ref float[] imag)
        {
          UInt32 cmd = (int)DBGCMD.GET_IMAG ;
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          imag = new float[5] ;
          if (ret == true)
          {
            for (int i=0; i<5; i++)
              imag[i] = BitConverter.ToSingle(outbuff,i*4) ;
          }
          return ret ;
        }
        
        /// <summary>
        /// Packs five current magnitudes into SetMagMsg under SET_IMAG.
        /// </summary>
        private bool SetIMag(float[] imag)
        {
          SetMagMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_IMAG ;
          msg.mag = new float[5];
          for (int i=0; i<5; i++)
            msg.mag[i] = imag[i] ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        private bool GetEnabled(ref bool enabled)
        {
          enabled = false ;
          UInt32 cmd = (int)DBGCMD.GET_ENABLE ;
          byte[] inbuff = new byte[Marshal.SizeOf(cmd)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(cmd, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          // Any nonzero 32-bit value in the reply counts as enabled; a failed exchange leaves
          // false.
          if (ret && (BitConverter.ToInt32(outbuff,0) != 0))
              enabled = true ;
          return ret ;
        }
        
        /// <summary>
        /// The flag is sent as 1 or 0.
        /// </summary>
        private bool SetEnabled(bool enabled)
        {
          SetEnabledMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_ENABLE ;
          if (enabled)
            msg.enabled = 1 ;
          else
            msg.enabled = 0 ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// All outputs are zeroed first, so on failure the caller sees enable 0, channel 0 and zero
        /// values.
        /// </summary>
        private bool GetHarms(UInt32 harmidx,
            ref UInt32 enable, ref float freq, ref float mag, 
            ref UInt32 chan, ref float duration)
        {
          enable = 0 ;
          freq = 0F ;
          mag = 0F ;
          chan = 0;
          duration = 0F;
          GetHarmsMsg msg ;
          msg.cmd = (UInt32)DBGCMD.GET_HARMS ;
          msg.harmidx = harmidx ;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          bool ret = SendReceiveDebugData(inbuff, out outbuff) ;
          if (ret == true)
          {
            int i = 0 ;
            // i advances by 4 after each field, reading the 20-byte reply in the GetHarmsRespMsg
            // order.
            enable = BitConverter.ToUInt32(outbuff,i); i+=4 ;
            freq = BitConverter.ToSingle(outbuff,i); i+=4 ;
            mag = BitConverter.ToSingle(outbuff,i); i+=4 ;
            chan = BitConverter.ToUInt32(outbuff,i); i+=4 ;
            duration = BitConverter.ToSingle(outbuff,i); i+=4 ;
          }
          return ret ;
        }
        
        /// <summary>
        /// The payload is written as given; this method does no range checks, and its callers check
        /// only that the text parses.
        /// </summary>
        private bool SetHarms(UInt32 harmidx,
            UInt32 enable, float freq, float mag, UInt32 chan,
            float duration)
        {
          SetHarmsMsg msg ;
          msg.cmd = (UInt32)DBGCMD.SET_HARMS ;
          msg.harmidx = harmidx ;
          msg.enable= enable ;
          msg.freq = freq ;
          msg.mag = mag ;
          msg.chan = chan ;
          msg.duration = duration;
          byte[] inbuff = new byte[Marshal.SizeOf(msg)];
          byte[] outbuff = new byte[1] ;
          GCHandle gch = GCHandle.Alloc(inbuff, GCHandleType.Pinned);
          Marshal.StructureToPtr(msg, gch.AddrOfPinnedObject(), false);
          gch.Free();
          return SendReceiveDebugData(inbuff, out outbuff) ;
        }
        
        /// <summary>
        /// Parses the text and accepts 45 to 65 inclusive before sending. For example, "50" is sent
        /// as 50.0, while "70" or "abc" shows a message, puts focus back on the box and sends
        /// nothing.
        /// </summary>
        private void butSetACFreq_Click(object sender, EventArgs e)
        {
          float acfreq ;
          try
          {
            acfreq = Convert.ToSingle(txtACFreq.Text);
          }
          catch
          {
            MessageBox.Show("Not a valid AC Frequency",
              "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            txtACFreq.Focus();
            return;
          }
          if (acfreq < 45F || acfreq > 65F)
          {
            MessageBox.Show("AC Frequency must be between 45.0 and 65.0",
              "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            txtACFreq.Focus();
            return;
          }
          SetACFreq(acfreq) ;
        }

        /// <summary>
        /// All five angles must parse and fall within 0 to 360 inclusive before one combined
        /// message goes out; the first bad box gets focus, and nothing is sent. For example, "-10"
        /// in the N box stops the send with focus on N.
        /// </summary>
        private void butSetVAngles_Click(object sender, EventArgs e)
        {
          float[] vphaseangle = new float[5] ;
          for (int i=0; i<5; i++)
          {
            try
            {
              vphaseangle[i] = Convert.ToSingle(m_txtVAngle[i].Text);
            }
            catch
            {
              MessageBox.Show("Not a valid Voltage Angle",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtVAngle[i].Focus();
              return;
            }
            if (vphaseangle[i] < 0F || vphaseangle[i] > 360F)
            {
              MessageBox.Show("Voltage Angle must be between 0.0 and 360.0",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtVAngle[i].Focus();
              return;
            }
          }
          SetVPhaseAngle(vphaseangle) ;
        }

        /// <summary>
        /// Same checks as the voltage angles, applied to the current boxes and sent with
        /// SET_IPHASE_ANGLE.
        /// </summary>
        private void butSetIAngles_Click(object sender, EventArgs e)
        {
          float[] iphaseangle = new float[5] ;
          for (int i=0; i<5; i++)
          {
            try
            {
              iphaseangle[i] = Convert.ToSingle(m_txtIAngle[i].Text);
            }
            catch
            {
              MessageBox.Show("Not a valid Current Angle",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtIAngle[i].Focus();
              return;
            }
            if (iphaseangle[i] < 0F || iphaseangle[i] > 360F)
            {
              MessageBox.Show("Current Angle must be between 0.0 and 360.0",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtIAngle[i].Focus();
              return;
            }
          }
          SetIPhaseAngle(iphaseangle) ;
        }

        /// <summary>
        /// Each voltage magnitude must parse and lie within 0 to 1000 inclusive; only then are all
        /// five sent together.
        /// </summary>
        private void butSetVMag_Click(object sender, EventArgs e)
        {
          float[] vmag = new float[5] ;
          for (int i=0; i<5; i++)
          {
            try
            {
              vmag[i] = Convert.ToSingle(m_txtVMag[i].Text);
            }
            catch
            {
              MessageBox.Show("Not a valid Voltage Magnitude",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtVMag[i].Focus();
              return;
            }
            if (vmag[i] < 0F || vmag[i] > 1000F)
            {
              MessageBox.Show("Voltage Magnitude must be between 0.0 and 1000.0",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtVMag[i].Focus();
              return;
            }
          }
          SetVMag(vmag) ;
        }

        /// <summary>
        /// Same 0 to 1000 check for the current magnitudes, sent with SET_IMAG.
        /// </summary>
        private void butSetIMag_Click(object sender, EventArgs e)
        {
          float[] imag = new float[5] ;
          for (int i=0; i<5; i++)
          {
            try
            {
              imag[i] = Convert.ToSingle(m_txtIMag[i].Text);
            }
            catch
            {
              MessageBox.Show("Not a valid Current Magnitude",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtIMag[i].Focus();
              return;
            }
            if (imag[i] < 0F || imag[i] > 1000F)
            {
              MessageBox.Show("Current Magnitude must be between 0.0 and 1000.0",
                "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              m_txtIMag[i].Focus();
              return;
            }
          }
          SetIMag(imag) ;
        }

        /// <summary>
        /// The local flag is flipped before sending and the controls follow it, whatever SetEnabled
        /// returns.
        /// </summary>
        private void butEnable_Click(object sender, EventArgs e)
        {
          m_Enabled = !m_Enabled ;
          SetEnabled(m_Enabled) ;
          UpdateEnabled() ;
        }
        
        /// <summary>
        /// Sends slot 0's settings with the current m_Harm1Enable as the enable field, so both the
        /// Set and Enable buttons share this path.
        /// </summary>
        private void SendSetHarms1()
        {
          UInt32 enable = 0 ;
          if (m_Harm1Enable)
            enable = 1 ;
            
          float freq = 0F;
          float mag = 0F;
          // SelectedIndex is -1 when no channel is chosen, and the cast turns that into
          // 4294967295.
          UInt32 chan = (UInt32)cmbHarm1Chan.SelectedIndex;
          float duration = 0F;

          try
          {
            // All three boxes must parse; the first failure shows one generic message and nothing
            // is sent.
            freq = Convert.ToSingle(txtHarm1Freq.Text);
            mag = Convert.ToSingle(txtHarm1Mag.Text);
            duration = Convert.ToSingle(txtHarm1Dur.Text);
          }
          catch
          {
            MessageBox.Show("Not a valid value",
              "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
          }
          SetHarms(0, enable, freq, mag, chan, duration) ;
          // A positive duration clears the local enable flag and resets the button to Enable right
          // after the send. For example, a 200 ms burst leaves the button ready to fire again, and
          // the next Enable click sends enable=1 once more.
          if (duration > 0)
          {
            m_Harm1Enable = false;
            SetButton(m_Harm1Enable, ref butHarm1Enable);
          }
        }

        /// <summary>
        /// Mirror of SendSetHarms1 for slot 1, using the Harm 2 controls and flag.
        /// </summary>
        private void SendSetHarms2()
        {
          UInt32 enable = 0 ;
          if (m_Harm2Enable)
            enable = 1 ;
          
          float freq = 0F;
          float mag = 0F;
          UInt32 chan = (UInt32)cmbHarm2Chan.SelectedIndex;
          float duration = 0F;

          try
          {
            freq = Convert.ToSingle(txtHarm2Freq.Text);
            mag = Convert.ToSingle(txtHarm2Mag.Text);
            duration = Convert.ToSingle(txtHarm2Dur.Text);
          }
          catch
          {
            MessageBox.Show("Not a valid value",
              "Invalid value", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            return;
          }
          SetHarms(1, enable, freq, mag, chan, duration) ;
          if (duration > 0)
          {
            m_Harm2Enable = false;
            SetButton(m_Harm2Enable, ref butHarm2Enable);
          }
        }

        /// <summary>
        /// The flag is flipped before sending. If parsing fails, nothing is sent but the flipped
        /// state still shows, and a positive duration will already have cleared the flag by the
        /// time the button is relabelled.
        /// </summary>
        private void butHarm1Enable_Click(object sender, EventArgs e)
        {
          m_Harm1Enable = !m_Harm1Enable ;
          SendSetHarms1();
          SetButton(m_Harm1Enable, ref butHarm1Enable) ;
        }

        private void butHarm2Enable_Click(object sender, EventArgs e)
        {
          m_Harm2Enable = !m_Harm2Enable ;
          SendSetHarms2();
          SetButton(m_Harm2Enable, ref butHarm2Enable) ;
        }
        
        /// <summary>
        /// Resends slot 0's values with its current enable flag, so parameters change without
        /// toggling the enable state.
        /// </summary>
        private void butHarm1Set_Click(object sender, EventArgs e)
        {
          SendSetHarms1();
        }

        private void butHarm2Set_Click(object sender, EventArgs e)
        {
          SendSetHarms2();
        }
    }
}
