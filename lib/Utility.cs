using System;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Number and string helpers shared by the forms.
    /// </summary>
    public static class NumStringUtility
    {
        /// <summary>
        /// Delimiter between CSV columns: the current culture's list separator ("," for
        /// English, ";" where the comma is the decimal sign), or "," if the culture has none.
        /// </summary>
        public static string GetCsvDelim()
        {
            string delim = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            if (string.IsNullOrEmpty(delim))
            {
                delim = ",";
            }
            return delim;
        }

        /// <summary>
        /// int.TryParse with the invariant culture, so text written by the instrument or by
        /// this program parses the same under any user culture.
        /// </summary>
        public static bool TryParseIntByInvariantCulture(string s, out int result, NumberStyles style)
        {
            return int.TryParse(s, style, CultureInfo.InvariantCulture, out result);
        }
    }

    /// <summary>
    /// Loads icons from Windows system libraries. Where the library cannot be loaded (no
    /// Windows shell, as under Mono on Linux) nothing is added and callers fall back to text.
    /// </summary>
    public class IconUtility
    {
        /// <summary>
        /// Set after the first failure to reach the library, so repaints do not retry it.
        /// </summary>
        private static bool s_Unavailable = false;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern uint ExtractIconEx(string lpszFile, int nIconIndex, IntPtr[] phiconLarge, IntPtr[] phiconSmall, uint nIcons);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Adds the small (16 x 16) icon number index of the library dll to image_list.
        /// Returns false, adding nothing, when the icon cannot be loaded.
        /// </summary>
        public static bool ImageAddIcon(string dll, int index, ImageList image_list)
        {
            if (s_Unavailable || image_list == null)
            {
                return false;
            }
            try
            {
                IntPtr[] small = new IntPtr[1];
                uint got = ExtractIconEx(dll, index, null, small, 1);
                if (got == 0 || small[0] == IntPtr.Zero)
                {
                    return false;
                }
                try
                {
                    using (Icon icon = Icon.FromHandle(small[0]))
                    {
                        image_list.Images.Add((Icon)icon.Clone());
                    }
                }
                finally
                {
                    DestroyIcon(small[0]);
                }
                return true;
            }
            catch (DllNotFoundException)
            {
                s_Unavailable = true;
            }
            catch (EntryPointNotFoundException)
            {
                s_Unavailable = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("IconUtility.ImageAddIcon(): " + ex.Message);
            }
            return false;
        }
    }
}
