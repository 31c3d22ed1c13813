using System;
using System.Windows.Forms;

namespace HIOKI_PWlink
{
    /// <summary>
    /// One group of instrument settings, shown as one tab page of the instrument setting dialog.
    /// </summary>
    public class CSettingItems
    {
        /// <summary>
        /// Text of the tab page.
        /// </summary>
        public string m_TabLabel;

        /// <summary>
        /// The settings of the group in display order. An entry may be null; it takes no rows.
        /// </summary>
        public CSettingItem[] m_Items;

        /// <summary>
        /// Creates a group.
        /// </summary>
        /// <param name="tab_label">Text of the tab page.</param>
        /// <param name="items">The settings in display order.</param>
        /// <param name="colmn_num">Number of value columns the page needs.</param>
        /// <param name="row_num">Number of rows the page needs.</param>
        public CSettingItems(string tab_label, CSettingItem[] items, int colmn_num, int row_num)
        {
            m_TabLabel = tab_label;
            m_Items = items;
            ColmnNum = colmn_num;
            RowNum = row_num;
        }

        /// <summary>
        /// Number of entries in m_Items; 0 means the group gets no page.
        /// </summary>
        public int ItemNum
        {
            get
            {
                return (m_Items != null) ? m_Items.Length : 0;
            }
        }

        /// <summary>
        /// Number of value columns of the page, not counting the label column.
        /// </summary>
        public int ColmnNum { get; private set; }

        /// <summary>
        /// Number of rows of the page.
        /// </summary>
        public int RowNum { get; private set; }

        /// <summary>
        /// Gives every control of the group back the enabled state its setting records.
        /// </summary>
        public void RestoreControlEnableStatus()
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// One instrument setting with the controls that show and edit it.
    /// </summary>
    public class CSettingItem
    {
        /// <summary>
        /// Places the setting's controls into a page from a row on.
        /// </summary>
        /// <param name="panel">The page's layout panel.</param>
        /// <param name="row">First row to use.</param>
        /// <returns>Number of rows used.</returns>
        public virtual int RegistControl(TableLayoutPanel panel, int row)
        {
            throw new NotImplementedException();
        }
    }
}
