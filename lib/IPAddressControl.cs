using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Entry field for an IPv4 address: four boxes of up to three digits separated by dots.
    /// Typing '.' or a third digit moves to the next box. Text reads and writes the dotted form.
    /// </summary>
    public class IPAddressControl : UserControl
    {
        private const int OCTET_NUM = 4;
        private readonly TextBox[] m_Octets = new TextBox[OCTET_NUM];

        /// <summary>
        /// Areas between the boxes where the dots are painted.
        /// </summary>
        private readonly Rectangle[] m_DotAreas = new Rectangle[OCTET_NUM - 1];

        public IPAddressControl()
        {
            this.SuspendLayout();
            this.BorderStyle = BorderStyle.Fixed3D;
            this.BackColor = SystemColors.Window;

            for (int i = 0; i < OCTET_NUM; i++)
            {
                TextBox box = new TextBox();
                box.BorderStyle = BorderStyle.None;
                box.MaxLength = 3;
                box.TextAlign = HorizontalAlignment.Center;
                box.Tag = i;
                box.KeyPress += new KeyPressEventHandler(Octet_KeyPress);
                box.TextChanged += new EventHandler(Octet_TextChanged);
                m_Octets[i] = box;
                this.Controls.Add(box);
            }
            this.ResumeLayout(true);
        }

        /// <summary>
        /// The address in the boxes. An empty box counts as 0 and a number over 255 as 255.
        /// </summary>
        public System.Net.IPAddress IPAddress
        {
            get
            {
                byte[] bytes = new byte[OCTET_NUM];
                for (int i = 0; i < OCTET_NUM; i++)
                {
                    int value;
                    // The boxes are null while the base class is still being constructed.
                    if (m_Octets[i] != null && int.TryParse(m_Octets[i].Text, NumberStyles.None, CultureInfo.InvariantCulture, out value))
                    {
                        bytes[i] = (byte)Math.Min(value, 255);
                    }
                }
                return new System.Net.IPAddress(bytes);
            }
        }

        /// <summary>
        /// The dotted address ("192.168.1.1"). Setting it fills the boxes from the dotted parts;
        /// missing parts leave their boxes empty.
        /// </summary>
        public override string Text
        {
            get
            {
                return this.IPAddress.ToString();
            }
            set
            {
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < OCTET_NUM; i++)
                {
                    m_Octets[i].Text = (i < parts.Length) ? parts[i].Trim() : string.Empty;
                }
            }
        }

        /// <summary>
        /// Empties all four boxes.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < OCTET_NUM; i++)
            {
                m_Octets[i].Text = string.Empty;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (m_Octets[OCTET_NUM - 1] == null)
            {
                return;
            }

            // Four equal boxes with narrow dot areas between them, centred vertically.
            Rectangle area = this.ClientRectangle;
            int dot_width = TextRenderer.MeasureText(".", this.Font).Width;
            int box_width = Math.Max(1, (area.Width - dot_width * (OCTET_NUM - 1)) / OCTET_NUM);
            int box_height = m_Octets[0].PreferredHeight;
            int top = Math.Max(0, (area.Height - box_height) / 2);
            int x = area.X;
            for (int i = 0; i < OCTET_NUM; i++)
            {
                m_Octets[i].SetBounds(x, top, box_width, box_height);
                x += box_width;
                if (i < OCTET_NUM - 1)
                {
                    m_DotAreas[i] = new Rectangle(x, top, dot_width, box_height);
                    x += dot_width;
                }
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = 0; i < OCTET_NUM - 1; i++)
            {
                TextRenderer.DrawText(e.Graphics, ".", this.Font, m_DotAreas[i], this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom | TextFormatFlags.NoPadding);
            }
        }

        private void Octet_KeyPress(object sender, KeyPressEventArgs e)
        {
            TextBox box = (TextBox)sender;
            int index = (int)box.Tag;
            if (e.KeyChar == '.')
            {
                // A dot ends the part: focus moves on when this box holds a number.
                e.Handled = true;
                if (box.TextLength > 0 && index < OCTET_NUM - 1)
                {
                    m_Octets[index + 1].Focus();
                    m_Octets[index + 1].SelectAll();
                }
            }
            else if (e.KeyChar == '\b' && box.TextLength == 0 && index > 0)
            {
                // Backspace in an empty box goes back to the end of the previous one.
                e.Handled = true;
                TextBox prev = m_Octets[index - 1];
                prev.Focus();
                prev.SelectionStart = prev.TextLength;
            }
            else if (!char.IsControl(e.KeyChar) && (e.KeyChar < '0' || '9' < e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void Octet_TextChanged(object sender, EventArgs e)
        {
            TextBox box = (TextBox)sender;
            int index = (int)box.Tag;
            // The third digit typed moves on to the next box.
            if (box.Focused && box.TextLength == box.MaxLength && box.SelectionStart == box.MaxLength && index < OCTET_NUM - 1)
            {
                m_Octets[index + 1].Focus();
                m_Octets[index + 1].SelectAll();
            }
            this.OnTextChanged(EventArgs.Empty);
        }
    }
}
