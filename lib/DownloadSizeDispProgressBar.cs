using System.Drawing;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Progress bar that draws DisplayString (such as the downloaded size) centred over the bar.
    /// </summary>
    public class DownloadSizeDispProgressBar : ProgressBar
    {
        private string m_DisplayString = string.Empty;

        public DownloadSizeDispProgressBar()
        {
            // The whole bar is drawn in OnPaint, so the text is not painted over by the
            // native control.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>
        /// Text drawn over the bar. Empty draws the bar alone.
        /// </summary>
        public string DisplayString
        {
            get
            {
                return m_DisplayString;
            }
            set
            {
                m_DisplayString = (value ?? string.Empty);
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = this.ClientRectangle;
            Graphics g = e.Graphics;

            g.FillRectangle(SystemBrushes.Control, bounds);

            // Filled part in proportion to Value between Minimum and Maximum.
            int range = this.Maximum - this.Minimum;
            if (range > 0 && bounds.Width > 2 && bounds.Height > 2)
            {
                long done = (long)(this.Value - this.Minimum) * (bounds.Width - 2) / range;
                Rectangle bar = new Rectangle(bounds.X + 1, bounds.Y + 1, (int)done, bounds.Height - 2);
                g.FillRectangle(SystemBrushes.Highlight, bar);
            }
            ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);

            if (m_DisplayString.Length > 0)
            {
                TextRenderer.DrawText(g, m_DisplayString, this.Font, bounds, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
            }
        }
    }
}
