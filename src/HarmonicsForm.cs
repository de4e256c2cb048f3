using System;
using System.Windows.Forms;

namespace AlveLix
{
    /// <summary>
    /// Harmonic magnitudes of every channel of the last snapshot, one row per harmonic. Snapshot
    /// hands over its waveforms through VoltValsReal and CurrValsReal and calls FillForm.
    /// </summary>
    public class HarmonicsForm : Form
    {
        const int MAX_HARMONIC = 50;

        /// <summary>
        /// The snapshot waveforms: 10 voltage channels and the current channels, each holding
        /// GetSnapshotCycles() cycles at the snapshot's samples per cycle.
        /// </summary>
        public float[][] VoltValsReal;
        public float[][] CurrValsReal;

        private bool m_Continuous = false;

        private System.ComponentModel.IContainer components = null;
        private Label labHeading;
        private ListView listHarmonics;

        private delegate void FillFormCallback();
        private delegate void SetModeCallback(bool continuous);

        public HarmonicsForm()
        {
            InitializeComponent();

            listHarmonics.Columns.Add("Harmonic", 70);
            for (int i = 0; i < 10; i++)
                listHarmonics.Columns.Add(MainForm.GetVoltChanLabel(i + 1), 60, HorizontalAlignment.Right);
            for (int i = 0; i < (int)ChanNum.CC_SUM; i++)
                listHarmonics.Columns.Add(MainForm.GetCurrChanLabel(i + 1), 70, HorizontalAlignment.Right);
        }

        /// <summary>
        /// Recomputes the table from the waveforms. It may be called from the snapshot thread;
        /// the work is done on the UI thread. Before the view is first shown there is nothing to
        /// draw on: showing it fills the table.
        /// </summary>
        public void FillForm()
        {
            if (!listHarmonics.IsHandleCreated)
                return;
            if (listHarmonics.InvokeRequired)
            {
                BeginInvoke(new FillFormCallback(FillForm));
                return;
            }
            listHarmonics.BeginUpdate();
            listHarmonics.Items.Clear();
            if (VoltValsReal != null && CurrValsReal != null)
            {
                // Each voltage array holds exactly cycles * samples per cycle; the current arrays
                // are as long but filled only to their own, possibly lower, rate.
                int cycles = MainForm.GetSnapshotCycles();
                int vspc = VoltValsReal[0].Length / cycles;
                int cspc = Math.Min(Snapshot.GetCurrSamplesPerCycle(), CurrValsReal[0].Length / cycles);

                float[][] mags = new float[10 + (int)ChanNum.CC_SUM][];
                for (int i = 0; i < 10; i++)
                    mags[i] = HarmonicMags(VoltValsReal[i], vspc, cycles);
                for (int i = 0; i < (int)ChanNum.CC_SUM; i++)
                    mags[10 + i] = HarmonicMags(CurrValsReal[i], cspc, cycles);

                int rows = Math.Min(MAX_HARMONIC, Math.Max(vspc, cspc) / 2 - 1);
                for (int h = 1; h <= rows; h++)
                {
                    ListViewItem item = new ListViewItem(h.ToString());
                    for (int c = 0; c < mags.Length; c++)
                        item.SubItems.Add(h < mags[c].Length ? mags[c][h].ToString("0.00") : "");
                    listHarmonics.Items.Add(item);
                }
            }
            listHarmonics.EndUpdate();
        }

        /// <summary>
        /// RMS magnitude of each harmonic below the Nyquist limit, averaged over the cycles:
        /// index h is harmonic h.
        /// </summary>
        private static float[] HarmonicMags(float[] vals, int spc, int cycles)
        {
            int nh = spc / 2;
            float[] mags = new float[nh];
            float[] cycle = new float[spc];
            float[] imag = new float[spc];
            float[] outr, outi;
            float scale = (float)(spc / 2 * Math.Sqrt(2.0) * cycles);

            for (int c = 0; c < cycles; c++)
            {
                Array.Copy(vals, c * spc, cycle, 0, spc);
                Harmonics.FourierTransform((uint)spc, cycle, imag, out outr, out outi, false);
                for (int h = 1; h < nh; h++)
                    mags[h] += (float)Math.Sqrt(outr[h] * outr[h] + outi[h] * outi[h]) / scale;
            }
            return mags;
        }

        /// <summary>
        /// Continuous mode refreshes the table with every snapshot; the heading says which mode
        /// the snapshot view is in.
        /// </summary>
        public void SetMode(bool continuous)
        {
            if (labHeading.InvokeRequired)
            {
                BeginInvoke(new SetModeCallback(SetMode), new object[] { continuous });
                return;
            }
            m_Continuous = continuous;
            labHeading.Text = m_Continuous ? "Harmonics - Continuous" : "Harmonics";
        }

        public void Disconnect()
        {
            VoltValsReal = null;
            CurrValsReal = null;
            listHarmonics.Items.Clear();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The Harmonics button hands over the waveforms without filling the table.
            FillForm();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labHeading = new System.Windows.Forms.Label();
            this.listHarmonics = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // labHeading
            // 
            this.labHeading.Dock = System.Windows.Forms.DockStyle.Top;
            this.labHeading.Font = new System.Drawing.Font("Arial", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labHeading.Location = new System.Drawing.Point(0, 0);
            this.labHeading.Name = "labHeading";
            this.labHeading.Size = new System.Drawing.Size(800, 44);
            this.labHeading.TabIndex = 0;
            this.labHeading.Text = "Harmonics";
            this.labHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // listHarmonics
            // 
            this.listHarmonics.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listHarmonics.FullRowSelect = true;
            this.listHarmonics.GridLines = true;
            this.listHarmonics.Location = new System.Drawing.Point(0, 44);
            this.listHarmonics.Name = "listHarmonics";
            this.listHarmonics.Size = new System.Drawing.Size(800, 456);
            this.listHarmonics.TabIndex = 1;
            this.listHarmonics.UseCompatibleStateImageBehavior = false;
            this.listHarmonics.View = System.Windows.Forms.View.Details;
            // 
            // HarmonicsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 500);
            this.Controls.Add(this.listHarmonics);
            this.Controls.Add(this.labHeading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "HarmonicsForm";
            this.Text = "Harmonics";
            this.ResumeLayout(false);

        }
    }
}
