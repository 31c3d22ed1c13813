using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Menu item that carries the measurement items it selects.
    /// </summary>
    public class ToolStripMenuItemWithMeasItemInfo : ToolStripMenuItem
    {
        /// <summary>
        /// Items selected by this menu item
        /// </summary>
        public CDispSetting.MEAS_ITEM_LIST_ELEMENT[] m_MeasItemInfo;

        /// <summary>
        /// Text describing the selection, shown once it is chosen
        /// </summary>
        public string m_InfoString;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">menu text</param>
        /// <param name="meas_item_info">items selected by this menu item</param>
        /// <param name="info_string">text describing the selection, also the tool tip; null for none</param>
        public ToolStripMenuItemWithMeasItemInfo(string text, CDispSetting.MEAS_ITEM_LIST_ELEMENT[] meas_item_info, string info_string = null)
            : base(text)
        {
            m_MeasItemInfo = meas_item_info;
            m_InfoString = info_string;
            if (info_string != null)
            {
                ToolTipText = info_string;
            }
        }
    }

    /// <summary>
    /// Menu item that carries the harmonic row it selects.
    /// </summary>
    public class ToolStripMenuItemWithHarmItemInfo : ToolStripMenuItem
    {
        /// <summary>
        /// Harmonic row selected by this menu item
        /// </summary>
        public CDispSetting.HARM_ITEM_LIST_ELEMENT m_HarmItemInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="text">menu text</param>
        /// <param name="harm_item_info">harmonic row selected by this menu item</param>
        public ToolStripMenuItemWithHarmItemInfo(string text, CDispSetting.HARM_ITEM_LIST_ELEMENT harm_item_info)
            : base(text)
        {
            m_HarmItemInfo = harm_item_info;
        }
    }
}
