/*
 * Shows the program's name and version, both taken from Application properties, in a borderless
 * box framed with a raised 3D border. Clicking on the box or on either label closes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// Version information: a borderless box with the program name and version. A click
    /// anywhere on it closes it.
    /// </summary>
    public class Splash : Form
    {
        private Label lblProductName;
        private Label lblVersion;

        public Splash()
        {
            InitializeComponent();

            lblProductName.Text = Application.ProductName;
            lblVersion.Text = PW_Communicator.Properties.Resources.IDS_VERSION + " " + Application.ProductVersion;
        }

        private void InitializeComponent()
        {
            this.lblProductName = new Label();
            this.lblVersion = new Label();
            this.SuspendLayout();
            // 
            // lblProductName
            // 
            this.lblProductName.AutoSize = false;
            this.lblProductName.Font = new Font(SystemFonts.DialogFont.FontFamily, 16F, FontStyle.Bold);
            this.lblProductName.Location = new Point(12, 24);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new Size(336, 40);
            this.lblProductName.TextAlign = ContentAlignment.MiddleCenter;
            this.lblProductName.Click += new EventHandler(this.Splash_Click);
            // 
            // lblVersion
            // 
            this.lblVersion.AutoSize = false;
            this.lblVersion.Location = new Point(12, 72);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(336, 40);
            this.lblVersion.TextAlign = ContentAlignment.MiddleCenter;
            this.lblVersion.Click += new EventHandler(this.Splash_Click);
            // 
            // Splash
            // 
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(360, 128);
            this.Controls.Add(this.lblProductName);
            this.Controls.Add(this.lblVersion);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "Splash";
            this.ShowInTaskbar = false;
            this.Click += new EventHandler(this.Splash_Click);
            this.Paint += new PaintEventHandler(this.Splash_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both labels are wired to this handler too, because they cover most of the form and a
        /// click on a label does not raise the form's Click.
        /// </summary>
        private void Splash_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// A frame round the borderless window.
        /// </summary>
        private void Splash_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder3D(e.Graphics, this.ClientRectangle, Border3DStyle.Raised);
        }
    }
}
