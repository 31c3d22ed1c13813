using System;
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
        /// culture is the name of the language in use, shown as the initial choice.
        /// </summary>
        public LanguageSelect(string culture)
        {
            m_Language = culture;
            throw new NotImplementedException();
        }
    }
}
