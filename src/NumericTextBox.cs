using System.Windows.Forms;

namespace PW_Communicator
{
    /// <summary>
    /// Text box that takes only the digits 0 to 9, the characters in AllowKeyChars, and control
    /// keys such as Backspace from the keyboard.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private char[] m_AllowKeyChars = new char[0];

        /// <summary>
        /// Characters accepted besides the digits. Null accepts none.
        /// </summary>
        public char[] AllowKeyChars
        {
            get
            {
                return m_AllowKeyChars;
            }
            set
            {
                m_AllowKeyChars = (value ?? new char[0]);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;
            bool accept = ('0' <= c && c <= '9') || char.IsControl(c) || System.Array.IndexOf(m_AllowKeyChars, c) >= 0;
            if (!accept)
            {
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }
    }
}
