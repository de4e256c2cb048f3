// Stands in for IPAddressControlLib.IPAddressControl, outside code from the web: a control editing an IPv4
// address in four numeric fields separated by dots, built on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IPAddressControlLib
{
    public class IPAddressControl : UserControl
    {
        private TextBox[] m_Fields = new TextBox[4];
        private Label[] m_Dots = new Label[3];
        private bool m_AllowInternalTab;
        private bool m_AutoHeight;

        public IPAddressControl()
        {
            SuspendLayout();
            for (int i = 0; i < m_Fields.Length; i++)
            {
                TextBox field = new TextBox();
                field.BorderStyle = BorderStyle.None;
                field.MaxLength = 3;      // left aligned: a centred Mono TextBox can throw on a key after a click
                field.KeyPress += Field_KeyPress;
                field.Leave += Field_Leave;
                m_Fields[i] = field;
                Controls.Add(field);
                if (i < m_Dots.Length)
                {
                    m_Dots[i] = new Label();
                    m_Dots[i].AutoSize = true;
                    m_Dots[i].Text = ".";
                    Controls.Add(m_Dots[i]);
                }
            }
            AllowInternalTab = false;
            ResumeLayout();
        }

        /// <summary>When false, Tab leaves the control instead of moving between its four fields.</summary>
        public bool AllowInternalTab
        {
            get { return m_AllowInternalTab; }
            set
            {
                m_AllowInternalTab = value;
                for (int i = 1; i < m_Fields.Length; i++)
                {
                    m_Fields[i].TabStop = value;
                }
            }
        }

        /// <summary>When true, the height follows the font.</summary>
        public bool AutoHeight
        {
            get { return m_AutoHeight; }
            set
            {
                m_AutoHeight = value;
                SetBoundsCore(Left, Top, Width, Height, BoundsSpecified.Height);
            }
        }

        public bool ReadOnly
        {
            get { return m_Fields[0].ReadOnly; }
            set
            {
                foreach (TextBox box in m_Fields)
                {
                    box.ReadOnly = value;
                }
            }
        }

        /// <summary>The address as "a.b.c.d"; a blank field gives an empty part, so an empty address is "...".</summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return string.Join(".", Array.ConvertAll(m_Fields, f => f.Text)); }
            set
            {
                string[] parts = (value ?? "").Split('.');
                for (int i = 0; i < m_Fields.Length; i++)
                {
                    m_Fields[i].Text = i < parts.Length ? parts[i].Trim() : "";
                }
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (m_AutoHeight)
            {
                height = Height - ClientSize.Height + m_Fields[0].PreferredHeight;
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int dotWidth = m_Dots[0].PreferredWidth;
            int fieldWidth = Math.Max(0, (ClientSize.Width - dotWidth * m_Dots.Length) / m_Fields.Length);
            int y = Math.Max(0, (ClientSize.Height - m_Fields[0].PreferredHeight) / 2);
            int x = 0;
            for (int i = 0; i < m_Fields.Length; i++)
            {
                m_Fields[i].SetBounds(x, y, fieldWidth, m_Fields[0].PreferredHeight);
                x += fieldWidth;
                if (i < m_Dots.Length)
                {
                    m_Dots[i].Location = new Point(x, y);
                    x += dotWidth;
                }
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (TextBox box in m_Fields)
            {
                box.BackColor = BackColor;
            }
        }

        // Digits only; a dot or space moves to the next field.
        private void Field_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '.' || e.KeyChar == ' ')
            {
                e.Handled = true;
                int next = Array.IndexOf(m_Fields, sender) + 1;
                if (next < m_Fields.Length)
                {
                    m_Fields[next].Focus();
                    m_Fields[next].SelectAll();
                }
            }
            else if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        // A field holds 0 to 255 without leading zeros: a larger number becomes 255, anything not
        // a number is cleared.
        private void Field_Leave(object sender, EventArgs e)
        {
            TextBox field = (TextBox)sender;
            int val;
            if (!int.TryParse(field.Text, out val) || val < 0)
            {
                field.Text = "";
            }
            else
            {
                field.Text = Math.Min(val, 255).ToString();
            }
        }
    }
}
