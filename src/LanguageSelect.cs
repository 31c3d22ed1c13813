using System;
using System.Drawing;
using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// Dialog choosing the user interface language. After OK, m_Language holds the chosen
    /// culture name; it takes effect at the next start.
    /// </summary>
    public class LanguageSelect : Form
    {
        /// <summary>
        /// Culture name of the chosen language, such as "en-US".
        /// </summary>
        public string m_Language;

        /// <summary>
        /// Languages the program ships: the neutral (English) resources and the Japanese ones.
        /// Culture names, in the order of the list.
        /// </summary>
        private static readonly string[] s_Cultures = { "en-US", "ja-JP" };

        /// <summary>
        /// Names of the languages as shown, in the order of s_Cultures.
        /// </summary>
        private static readonly string[] s_LanguageNames = { "English", "日本語 (Japanese)" };

        private ListBox lstbxLanguage;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// culture is the name of the language in use, shown as the initial choice.
        /// </summary>
        public LanguageSelect(string culture)
        {
            m_Language = culture;
            InitializeComponent();

            lstbxLanguage.Items.AddRange(s_LanguageNames);
            // The language of the culture in use is chosen; any other language than Japanese
            // shows the neutral English resources.
            string language = (culture ?? string.Empty).Split('-')[0];
            int index = Array.FindIndex(s_Cultures, c => c.Split('-')[0] == language);
            lstbxLanguage.SelectedIndex = Math.Max(0, index);
        }

        private void InitializeComponent()
        {
            this.lstbxLanguage = new ListBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstbxLanguage
            // 
            this.lstbxLanguage.Location = new Point(12, 12);
            this.lstbxLanguage.Name = "lstbxLanguage";
            this.lstbxLanguage.Size = new Size(236, 56);
            this.lstbxLanguage.DoubleClick += new EventHandler(this.btnOK_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(92, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(173, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = PW_Communicator.Properties.Resources.IDS_CANCEL;
            // 
            // LanguageSelect
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(260, 117);
            this.Controls.Add(this.lstbxLanguage);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LanguageSelect";
            this.ShowInTaskbar = false;
            this.Text = PW_Communicator.Properties.Resources.IDS_LANG;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Takes the chosen language and closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lstbxLanguage.SelectedIndex >= 0)
            {
                m_Language = s_Cultures[lstbxLanguage.SelectedIndex];
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
    }
}
