/*
 * Shows the harmonic measurements of one communication target in a window with two panes. The
 * upper grid has m_ItemNumLimit rows; each row picks a harmonic item, channel and data type from a
 * context menu, shows three summary values and offers three sub-item check boxes. The lower
 * owner-drawn list has a Save row followed by one row per harmonic order, with a column for each
 * checked sub-item. Row choices are kept in the target's display setting at
 * m_DispSetting[m_DispID], so SetDispItem writes there and BuildHarmDataList rebuilds the list
 * from it. A timer refreshes the values only when the target's measurement timestamp changes, and
 * each change of choice asks the target for fresh item data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Globalization;

using HIOKI_PWlink;



using PW_Communicator.Properties;


namespace PW_Communicator
{
    using Brush = System.Drawing.Brush;

    public class HarmList : Form
    {
        /// <summary>
        /// Slot in the target's display settings that belongs to this window. Every
        /// GetDispHarmItem, SetDispHarmItem, ClearDispItem and HarmOrd access below goes through
        /// it.
        /// </summary>
        private const int m_DispID = 2;
        /// <summary>
        /// Number of rows in the upper grid, and the size passed to PrepareHarmItemList.
        /// BuildHarmDataList also uses this count as the number of sub-items per item: 0 level, 1
        /// content rate, 2 phase angle.
        /// </summary>
        public const int m_ItemNumLimit = 3;
        const int m_MaxHarmOrder = 50;

        /// <summary>
        /// Stays null until RestoreDispItem receives a non-null target, which is why most methods
        /// test it before doing anything.
        /// </summary>
        private CCommTarget m_CommTarget;
        /// <summary>
        /// Set only by the first constructor.
        /// </summary>
        public int m_TargetNo;
        /// <summary>
        /// Stays false while the constructors fill the grid, so dgvHarmItem_CellValueChanged
        /// ignores those writes.
        /// </summary>
        private bool m_Initilized = false;

        public bool IsCommActive { get; set; }

        /// <summary>
        /// The order of the calls matters. The controls must exist before RestoreDispItem fills
        /// them, and m_CommTarget must be set before BuildContextMenu reads it. The data request
        /// and the timer start come last. The timer must be started here because filling the grid
        /// through SetDispItem with update_display false leaves it stopped.
        /// </summary>
        public HarmList(int target_no = 0, CCommTarget target = null)
        {
            InitializeComponent();

            m_TargetNo = target_no;

            RestoreDispItem(target);
            BuildContextMenu();
            NotifyOutputItems();
            m_Initilized = true;
            timer1.Start();
        }

        /// <summary>
        /// Unlike the other constructor, this one sends no data request and does not start timer1.
        /// Values first appear after a later SetDispItem call with update_display true, such as a
        /// menu choice. Exceptions are logged and leave the form partly set up.
        /// </summary>
        public HarmList(CCommTarget target)
        {
            try
            {
                InitializeComponent();

                RestoreDispItem(target);
                BuildContextMenu();

                m_Initilized = true;
            }
            catch (Exception e)
            {
                Console.WriteLine("DispMeasValueList::HarmList():" + e.Message);
            }
        }

        /// <summary>
        /// A null argument keeps the default position. StartPosition must be Manual for the given
        /// location to be used when the form is first shown.
        /// </summary>
        public void SetLocationAndSize(CFormSizeInformation form_size_info)
        {
            if (form_size_info != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopLocation = form_size_info.Location;
                this.Size = form_size_info.Size;
            }
        }

        /// <summary>
        /// While the window is minimized, Bounds describes the minimized window, so RestoreBounds
        /// is saved instead. That way the stored size reopens a usable window.
        /// </summary>
        public CFormSizeInformation GetLocationAndSize()
        {
            CFormSizeInformation fi;

            if (this.WindowState != FormWindowState.Minimized)
            {
                fi = new CFormSizeInformation(this.Bounds);
            }
            else
            {
                fi = new CFormSizeInformation(this.RestoreBounds);
            }

            return fi;
        }

        /// <summary>
        /// Binds the form to the target and fills both panes. A null target returns at once and
        /// leaves the form empty. The device name is added to the title only when no target was
        /// bound yet, so binding again does not repeat it.
        /// </summary>
        private void RestoreDispItem(CCommTarget target)
        {
            try
            {
                if (target == null)
                {
                    return;
                }

                if (m_CommTarget == null)
                {
                    // display device name at parent-window title
                    Text = Text + "<" + target.m_InformationString + ">";
                }
                m_CommTarget = target;
                Icon = m_CommTarget.TargetIcon;
                // GetDispHarmItem is later asked for rows 0 to m_ItemNumLimit-1, so the list is
                // created with that many entries when it is missing.
                if (m_CommTarget.m_DispSetting[m_DispID].m_DispHarmItemList == null)
                {
                    m_CommTarget.m_DispSetting[m_DispID].PrepareHarmItemList(m_ItemNumLimit);
                }

                // The grid has to be filled before the list is built; BuildHarmDataList reads the
                // same stored row elements.
                InitHarmItemList();
                BuildHarmDataList();
            }
            catch (Exception e)
            {
                Console.WriteLine("DispMeasValueList::RestoreDispItem():" + e.Message);
            }
        }

        /// <summary>
        /// Build pop-up-menu when selected "itemselect-column"
        /// </summary>
        private void BuildContextMenu()
        {
            try
            {
                // Runs on every click of an item cell, so the old entries are removed first.
                // Otherwise each click would add the menu again.
                contextMenuStrip_ItemSel.Items.Clear();//Reset context menu

                if (m_CommTarget != null)
                {
                    // When the target supplies its own menu, that menu replaces the strip and
                    // nothing below is built. Its items call MenuItemChType_Click.
                    ContextMenuStrip cm = m_CommTarget.CreateHarmMeasItemMenu(new EventHandler(MenuItemChType_Click));
                    if (cm != null)
                    {
                        contextMenuStrip_ItemSel = cm;
                    }
                    else
                    {
                        // "Non-display"-Menu
                        ToolStripMenuItem menuItemOff
                            = new ToolStripMenuItemWithHarmItemInfo("OFF", new CDispSetting.HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0));
                        // The OFF entry carries group -1, which SetDispItem and BuildHarmDataList
                        // treat as an empty row.
                        contextMenuStrip_ItemSel.Items.Add(menuItemOff);
                        menuItemOff.Click += new EventHandler(MenuItemCh_Click);

                        // "Measument Item" - Menu
                        int harmonic_group_no = m_CommTarget.GetHarmItemNum();
                        // With no harmonic items the menu holds only OFF.
                        if (harmonic_group_no > 0)
                        {
                            for (int i = 0; i < harmonic_group_no; i++)
                            {
                                // The loop index i goes into each element as the item number.
                                // SetDispItem and BuildHarmDataList later use that number to index
                                // m_MeasHarmItems.
                                CHarmItem hmi = m_CommTarget.m_MeasHarmItems[i];

                                int gid = hmi.GetHarmGroupNo();

                                // With one channel and one type the category item is the leaf,
                                // so it carries the row of the only channel.
                                ToolStripMenuItem submenuItemCategory
                                    = new ToolStripMenuItemWithHarmItemInfo(hmi.m_Label, new CDispSetting.HARM_ITEM_LIST_ELEMENT(m_CommTarget.m_ID, gid, i, 0, 0));

                                contextMenuStrip_ItemSel.Items.Add(submenuItemCategory);

                                // Whether a channel is offered depends on sub-item 0 (level) only,
                                // through IsEnable and IsAvailableCh. Channels that fail either
                                // check get no menu entry.
                                for (int ch = 0; ch < m_CommTarget.m_ChNum; ch++)
                                {
                                    CMeasItem measItem
                                        = hmi.GetHarmMeasItem(m_CommTarget, 0);

                                    bool use_old_setting = true;

                                    if (measItem.IsEnable(ch, use_old_setting) == true && m_CommTarget.IsAvailableCh(ch) == true)
                                    {
                                        ToolStripMenuItem submenuCh = submenuItemCategory;
                                        // With several channels the tree is category, then
                                        // channel, then type. For example, 3 channels with 2 types
                                        // each give 3 channel entries under the category and 6
                                        // clickable type leaves.
                                        if (m_CommTarget.m_ChNum > 1)
                                        {
                                            CDispSetting.HARM_ITEM_LIST_ELEMENT DispItem
                                                = new CDispSetting.HARM_ITEM_LIST_ELEMENT(m_CommTarget.m_ID, gid, i, ch, 0);
                                            CMeasItem item = hmi.GetHarmMeasItem(m_CommTarget, 0);
                                            ToolStripMenuItemWithHarmItemInfo submenuItemCh
                                                = new ToolStripMenuItemWithHarmItemInfo(m_CommTarget.GetMeasItemChLabel(item, ch, false), DispItem);
                                            submenuItemCategory.DropDownItems.Add(submenuItemCh);
                                            submenuCh = submenuItemCh;
                                        }

                                        // Each type leaf stores its own type index t, so the click
                                        // handler receives the full item/channel/type choice.
                                        if (measItem.m_DataTypeNum > 1)
                                        {
                                            for (int t = 0; t < measItem.m_DataTypeNum; t++)
                                            {
                                                CDispSetting.HARM_ITEM_LIST_ELEMENT type_item
                                                    = new CDispSetting.HARM_ITEM_LIST_ELEMENT(m_CommTarget.m_ID, gid, i, ch, t);
                                                ToolStripMenuItem submenuType
                                                    = new ToolStripMenuItemWithHarmItemInfo(measItem.GetDataTypeString(t, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.HARMONIC), type_item);
                                                submenuCh.DropDownItems.Add(submenuType);
                                                submenuType.Click += MenuItemChType_Click;
                                            }
                                        }
                                        // Click handlers go only on leaf items: the type items, or
                                        // the channel (or, with one channel, the category) item
                                        // when there is a single type.
                                        if (measItem.m_DataTypeNum == 1)
                                        {
                                            submenuCh.Click += new EventHandler(MenuItemChNum_Click);
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::BuildContextMenu():" + e.Message);
            }
        }

        /// <summary>
        /// Rebuilds the grid rows from the stored elements. Both flags passed to SetDispItem are
        /// false, so nothing is written back to the target and the list is not rebuilt once per
        /// row. The last SetDispItem call leaves timer1 stopped.
        /// </summary>
        private void InitHarmItemList()
        {
            try
            {
                this.SuspendLayout();
                dgvHarmItem.Rows.Clear();
                for (int i = 0; i < m_ItemNumLimit; i++)
                {
                    // The row must exist before SetDispItem looks up its cells by index.
                    dgvHarmItem.Rows.Add();
                    CDispSetting.HARM_ITEM_LIST_ELEMENT new_item = m_CommTarget.GetDispHarmItem(m_DispID, i);

                    bool disp_enable = false;
                    bool set2target = false;
                    SetDispItem(new_item, i, disp_enable, set2target);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::InitHarmItemList():" + e.Message);
            }
            finally
            {
                // Runs even after an exception, so SuspendLayout is always balanced.
                this.ResumeLayout(false);
            }
        }
        /// <summary>
        /// Rebuilds the lower list from the stored row elements. Column 0 holds the order. Each
        /// active row adds one column per checked sub-item. Row 0 is the Save row, and the rows
        /// after it hold the harmonic orders in the configured range. Each data column is a
        /// ColumnHeaderHarmData whose constructor waits for the target to answer, so a rebuild can
        /// take noticeably long.
        /// </summary>
        public void BuildHarmDataList()
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                this.SuspendLayout();

                listHarmData.Clear();
                // The list stays disabled unless some row below holds a real item (group >= 0).
                listHarmData.Enabled = false;

                ColumnHeader colmnHeaderOrder = new ColumnHeader();
                colmnHeaderOrder.Text = Resources.IDS_ORDER;
                colmnHeaderOrder.Width = 80;
                colmnHeaderOrder.TextAlign = HorizontalAlignment.Center;
                listHarmData.Columns.Add(colmnHeaderOrder);

                // Counts columns including the order column. It ends as the width of every row's
                // string array.
                int column_idx = 1;

                if (m_CommTarget != null)
                {
                    int item_num = m_ItemNumLimit;

                    for (int p = 0; p < item_num; p++)
                    {
                        CDispSetting.HARM_ITEM_LIST_ELEMENT DispItem = m_CommTarget.GetDispHarmItem(m_DispID, p);

                        // A row set to OFF (group < 0) adds no columns.
                        if (DispItem.group >= 0)
                        {
                            CHarmItem group = m_CommTarget.m_MeasHarmItems[DispItem.item_no];
                            int ch = DispItem.ch;
                            int type = DispItem.type;

                            listHarmData.Enabled = true;

                            // add "Measurement Harmonics Value" column for each display item
                            for (int i = 0; i < item_num; i++)
                            {
                                CMeasItem meas_item = group.GetHarmMeasItem(m_CommTarget, i);
                                if (DispItem.IsDispEnable(i))
                                {
                                    ColumnHeaderHarmData colmnHeaderHarm
                                        = new ColumnHeaderHarmData(m_CommTarget, m_DispID, DispItem, DispItem.item_no, i);
                                    string cn_label = m_CommTarget.GetMeasItemChLabel(meas_item, ch, false);
                                    colmnHeaderHarm.TextAlign = HorizontalAlignment.Center;
                                    colmnHeaderHarm.Text = meas_item.m_DispLabel;
                                    // The header reads label, then "_" and the channel label, then
                                    // the type in parentheses. Empty parts are left out together
                                    // with their separator.
                                    if (!string.IsNullOrWhiteSpace(cn_label))
                                    {
                                        colmnHeaderHarm.Text += ("_" + cn_label);
                                    }
                                    if (!string.IsNullOrWhiteSpace(meas_item.GetDataTypeString(type, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.HARMONIC)))
                                    {
                                        colmnHeaderHarm.Text += ("(" + meas_item.GetDataTypeString(type, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.HARMONIC) + ")");
                                    }
                                    colmnHeaderHarm.Width = 120;
                                    // Starts the header's save flag from the stored save state, so
                                    // the Save row's check box matches the target as soon as the
                                    // list is built.
                                    colmnHeaderHarm.SaveSetting
                                        = (meas_item.GetSaveSetting(ch, type) == CheckState.Checked);

                                    listHarmData.Columns.Add(colmnHeaderHarm);
                                    column_idx++;
                                }
                            }
                        }
                    }

                    // Add "Harmonics Order" column for each harmonic data
                    if (column_idx > 1)
                    {
                        int row_idx;
                        string[] value_str_items = new string[column_idx];
                        value_str_items[0] = Resources.IDS_FILE_SAVE;           // Title of Row - Save button
                        for (row_idx = 1; row_idx < column_idx; row_idx++)
                        {
                            // These placeholder texts are never shown. listHarmData_DrawSubItem
                            // paints row 0 as a title cell plus check boxes.
                            value_str_items[row_idx] = "r0_" + row_idx.ToString();
                        }

                        listHarmData.Items.Add(new ListViewItem(value_str_items));

                        HARM_ORD_RANGE harm_Setting = m_CommTarget.m_DispSetting[m_DispID].HarmOrd;
                        UInt32 harm_order = harm_Setting.lower;
                        UInt32 harm_range = 1;

                        // limit the order for even or odd order
                        if (harm_Setting.sel == HARM_ORD_RANGE.ORD_SEL.EVEN)
                        {
                            harm_range = 2;
                            if ((harm_order % 2) != 0)
                            {
                                harm_order ++;
                            }
                        }
                        else if (harm_Setting.sel == HARM_ORD_RANGE.ORD_SEL.ODD)
                        {
                            harm_range = 2;
                            if ((harm_order % 2) == 0)
                            {
                                harm_order ++;
                            }
                        }

                        // Add all values based on harmonics order
                        for (UInt32 i = harm_order; i <= harm_Setting.upper; i += harm_range)
                        {
                            string[] value_str_items_meas = new string[column_idx];
                            // Only the order text is stored now. update_disp_value_harm_data
                            // parses it back to fetch each row's values.
                            value_str_items_meas[0] = i.ToString();
                            listHarmData.Items.Add(new ListViewItem(value_str_items_meas));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::InitHarmItemList():" + e.Message);
            }
            finally
            {
                this.ResumeLayout(false);
                // Restored in finally so the wait cursor does not remain after an exception.
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Grid row whose item button was last clicked. The menu handlers below write the chosen
        /// element into this row.
        /// </summary>
        private int m_SelectedDispItemNo;
        /// <summary>
        /// Handles the OFF entry. All three menu handlers do the same work: store the element on
        /// the selected row through SetDispItem (which saves it, redraws the row and rebuilds the
        /// list), then request fresh data.
        /// </summary>
        private void MenuItemCh_Click(Object sender, EventArgs e)
        {
            ToolStripMenuItemWithHarmItemInfo menuItem = (ToolStripMenuItemWithHarmItemInfo)sender;
            if (m_CommTarget != null)
            {
                SetDispItem(menuItem.m_HarmItemInfo, m_SelectedDispItemNo);
                NotifyOutputItems();
            }
        }

        /// <summary>
        /// Used for channel or category leaves that have a single data type.
        /// </summary>
        private void MenuItemChNum_Click(object sender, EventArgs e)
        {
            ToolStripMenuItemWithHarmItemInfo menuItem = (ToolStripMenuItemWithHarmItemInfo)sender;
            if (m_CommTarget != null)
            {
                SetDispItem(menuItem.m_HarmItemInfo, m_SelectedDispItemNo);
                NotifyOutputItems();
            }
        }

        /// <summary>
        /// Used for type leaves and for every item of a menu that the target builds itself.
        /// </summary>
        private void MenuItemChType_Click(object sender, EventArgs e)
        {
            ToolStripMenuItemWithHarmItemInfo menuItem = (ToolStripMenuItemWithHarmItemInfo)sender;
            if (m_CommTarget != null)
            {
                SetDispItem(menuItem.m_HarmItemInfo, m_SelectedDispItemNo);
                NotifyOutputItems();
            }
        }

        /// <summary>
        /// Renames the three summary columns from the target's titles, in the order Freq, Thd, PF,
        /// which is also the order of GetNormMeasItem 0..2. A missing or empty title keeps the
        /// current header. For example, a two-entry array renames only Freq and Thd.
        /// </summary>
        private void UpdateHarmTitleHeader()
        {
            if (m_CommTarget != null)
            {
                string[] ColmnTitle = m_CommTarget.GetHarmDataTitles();
                if (ColmnTitle != null)
                {
                    int count = ColmnTitle.GetLength(0);
                    int idx = 0;
                    if (count > idx && !string.IsNullOrEmpty(ColmnTitle[idx]))
                    {
                        dgvHarmItem.Columns["colmnFreq"].HeaderText = ColmnTitle[idx];
                    }
                    idx++;
                    if (count > idx && !string.IsNullOrEmpty(ColmnTitle[idx]))
                    {
                        dgvHarmItem.Columns["colmnThd"].HeaderText = ColmnTitle[idx];
                    }
                    idx++;
                    if (count > idx && !string.IsNullOrEmpty(ColmnTitle[idx]))
                    {
                        dgvHarmItem.Columns["colmnPF"].HeaderText = ColmnTitle[idx];
                    }
                    idx++;
                }
            }
        }

        /// <summary>
        /// True while SetDispItem writes cell values. dgvHarmItem_CellValueChanged then skips those
        /// programmatic check-box changes instead of saving them back.
        /// </summary>
        private bool m_SettingNow = false;

        /// <summary>
        /// Puts one element into a grid row. The row is first reset to OFF with blank values and
        /// locked check boxes, so an OFF element leaves it cleared. The element is then saved to
        /// the target if set2target is true. For a real item the label is built, each check box is
        /// unlocked only when that sub-item is enabled on the channel, and the boxes are set from
        /// IsDispEnable.
        /// </summary>
        private void SetDispItem(CDispSetting.HARM_ITEM_LIST_ELEMENT update_harm_item, int row, bool set2target = true, bool update_display = true)
        {
            try
            {
                DataGridViewButtonCell colmnItem = (DataGridViewButtonCell)dgvHarmItem.Rows[row].Cells["colmnItem"];
                DataGridViewTextBoxCell colmnFreq = (DataGridViewTextBoxCell)dgvHarmItem.Rows[row].Cells["colmnFreq"];
                DataGridViewTextBoxCell colmnThd = (DataGridViewTextBoxCell)dgvHarmItem.Rows[row].Cells["colmnThd"];
                DataGridViewTextBoxCell colmnPF = (DataGridViewTextBoxCell)dgvHarmItem.Rows[row].Cells["colmnPf"];
                DataGridViewDisableCheckBoxCell colmnLevel = (DataGridViewDisableCheckBoxCell)dgvHarmItem.Rows[row].Cells["colmnLevel"];
                DataGridViewDisableCheckBoxCell colmnPercent = (DataGridViewDisableCheckBoxCell)dgvHarmItem.Rows[row].Cells["colmnPercent"];
                DataGridViewDisableCheckBoxCell colmnPhaseAngle = (DataGridViewDisableCheckBoxCell)dgvHarmItem.Rows[row].Cells["colmnPhaseAngle"];

                this.SuspendLayout();
                m_SettingNow = true;
                // Stopped so a tick cannot write values into cells that are being reset. It is
                // restarted in finally only when update_display is true.
                timer1.Stop();
                colmnFreq.Value = string.Empty;
                colmnThd.Value = string.Empty;
                colmnPF.Value = string.Empty;
                colmnLevel.ReadOnly = true;
                colmnLevel.Enabled = false;
                colmnPercent.ReadOnly = true;
                colmnPercent.Enabled = false;
                colmnPhaseAngle.ReadOnly = true;
                colmnPhaseAngle.Enabled = false;
                colmnLevel.Value = false;
                colmnPercent.Value = false;
                colmnPhaseAngle.Value = false;
                colmnItem.Value = "OFF";

                if (m_CommTarget != null)
                {
                    UpdateHarmTitleHeader();
                    if (set2target == true)
                    {
                        m_CommTarget.SetDispHarmItem(m_DispID, row, update_harm_item);
                    }
                    CHarmItem group = m_CommTarget.m_MeasHarmItems[update_harm_item.item_no];
                    if (update_harm_item.group >= 0)
                    {
                        int ch = update_harm_item.ch;
                        int type = update_harm_item.type;
                        string item_ch_type = group.m_Label;
                        // The label is the group label, then "_" and the channel label, then
                        // "(type)" when the type string is not blank.
                        string type_string = group.GetHarmMeasItem(m_CommTarget, 0).GetDataTypeString(type, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.HARMONIC);
                        if (!string.IsNullOrWhiteSpace(type_string))
                        {
                            item_ch_type += ("_" + m_CommTarget.GetMeasItemChLabel(group.GetHarmMeasItem(m_CommTarget, 0), ch, false) + "(" + type_string + ")");
                        }
                        else
                        {
                            item_ch_type += ("_" + m_CommTarget.GetMeasItemChLabel(group.GetHarmMeasItem(m_CommTarget, 0), ch, false));
                        }
                        colmnItem.Value = item_ch_type;

                        if (update_harm_item.group >= 0)
                        {
                            bool use_old_setting = true;

                            // Enabled is kept equal to the inverse of ReadOnly for each of the
                            // three check boxes. Sub-items 0, 1 and 2 map to level, content rate
                            // and phase angle.
                            colmnLevel.ReadOnly = !group.GetHarmMeasItem(m_CommTarget, 0).IsEnable(ch, use_old_setting);
                            colmnLevel.Enabled = !colmnLevel.ReadOnly;
                            colmnPercent.ReadOnly = !group.GetHarmMeasItem(m_CommTarget, 1).IsEnable(ch, use_old_setting);
                            colmnPercent.Enabled = !colmnPercent.ReadOnly;
                            colmnPhaseAngle.ReadOnly = !group.GetHarmMeasItem(m_CommTarget, 2).IsEnable(ch, use_old_setting);
                            colmnPhaseAngle.Enabled = !colmnPhaseAngle.ReadOnly;

                            colmnLevel.Value = update_harm_item.IsDispEnable(0);
                            colmnPercent.Value = update_harm_item.IsDispEnable(1);
                            colmnPhaseAngle.Value = update_harm_item.IsDispEnable(2);
                        }
                    }
                    dgvHarmItem.InvalidateRow(row);
                    if (update_display == true)
                    {
                        // Needed because the element's check states decide which data columns
                        // exist.
                        BuildHarmDataList();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::SetDispItem():" + e.Message);
            }
            finally
            {
                this.ResumeLayout(false);
                // Cleared in finally so that, even after an exception, later user edits reach
                // dgvHarmItem_CellValueChanged.
                m_SettingNow = false;
                if (update_display == true)
                {
                    timer1.Start();
                }
            }
        }

        /// <summary>
        /// Sends a request only to an opened target. CellContentClick and the column header
        /// constructor then poll GetOperationRequest until it no longer reads GET_ITEMDATA.
        /// </summary>
        private void NotifyOutputItems()
        {
            try
            {
                if (m_CommTarget != null && m_CommTarget.m_Opened == true)
                {
                    m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.GET_ITEMDATA);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::NotifyOutputItems():" + e.Message);
            }
        }

        /// <summary>
        /// Fills the Freq, Thd and PF cells of one grid row from the group's normal items 0, 1 and
        /// 2. It uses the row's channel and type and paints each cell with the target's status
        /// color. A null item leaves its cell unchanged, and OFF rows are skipped.
        /// </summary>
        private void update_disp_value_harm_item(int harm_item_no)
        {
            try
            {
                if (m_CommTarget != null)
                {
                    this.SuspendLayout();
                    Color status = m_CommTarget.GetStatusColor();
                    CDispSetting.HARM_ITEM_LIST_ELEMENT harmItem = m_CommTarget.GetDispHarmItem(m_DispID, harm_item_no);
                    if (harmItem.group >= 0)
                    {
                        CHarmItem group = m_CommTarget.m_MeasHarmItems[harmItem.item_no];
                        int ch = harmItem.ch;
                        int type = harmItem.type;

                        CMeasItem meas_item = group.GetNormMeasItem(m_CommTarget, 0);
                        if (meas_item != null)
                        {
                            DataGridViewTextBoxCell colmnFreq = (DataGridViewTextBoxCell)dgvHarmItem.Rows[harm_item_no].Cells["colmnFreq"];
                            colmnFreq.Value = meas_item.GetMeasValueString(ch, type, 0, false);
                            colmnFreq.Style.BackColor = status;
                        }
                        meas_item = group.GetNormMeasItem(m_CommTarget, 1);
                        if (meas_item != null)
                        {
                            DataGridViewTextBoxCell colmnThd = (DataGridViewTextBoxCell)dgvHarmItem.Rows[harm_item_no].Cells["colmnThd"];
                            colmnThd.Value = meas_item.GetMeasValueString(ch, type, 0, false);
                            colmnThd.Style.BackColor = status;
                        }

                        meas_item = group.GetNormMeasItem(m_CommTarget, 2);
                        if (meas_item != null)
                        {
                            DataGridViewTextBoxCell colmnPF = (DataGridViewTextBoxCell)dgvHarmItem.Rows[harm_item_no].Cells["colmnPF"];
                            colmnPF.Value = meas_item.GetMeasValueString(ch, type, 0, false);
                            colmnPF.Style.BackColor = status;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::update_disp_value_harm_item():" + e.Message);
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Refreshes the list in two passes; it needs at least the Save row plus one order row. The
        /// first pass copies each measurement item's save state into its header and repaints when
        /// any header changed. The second pass parses each row's order and writes one value string
        /// per column.
        /// </summary>
        private void update_disp_value_harm_data()
        {
            try
            {
                if (m_CommTarget != null)
                {
                    this.SuspendLayout();

                    Color status = m_CommTarget.GetStatusColor();
                    listHarmData.BackColor = status;

                    int item_num = listHarmData.Items.Count;

                    if (item_num > 1)
                    {
                        ListView.ColumnHeaderCollection headers = listHarmData.Columns;

                        // Update save flag
                        bool need_to_refresh_column_header = false;
                        int row_idx = 0;
                        // Column 0 is a plain header, so both passes start at column 1 before
                        // casting to ColumnHeaderHarmData.
                        int column_num = listHarmData.Items[row_idx].SubItems.Count;
                        for (int j = 1; j < column_num; j++)
                        {
                            ColumnHeaderHarmData header = (ColumnHeaderHarmData)headers[j];
                            CDispSetting.HARM_ITEM_LIST_ELEMENT harm_item_elem = header.m_HarmItemListElem;
                            CMeasItem meas_item = header.MeasItem;
                            int ch = harm_item_elem.ch;
                            int type = harm_item_elem.type;
                            if (meas_item.GetSaveSetting(ch, type) == CheckState.Checked != header.SaveSetting)
                            {
                                header.SaveSetting = meas_item.GetSaveSetting(ch, type) == CheckState.Checked;
                                need_to_refresh_column_header = true;
                            }
                        }
                        if (need_to_refresh_column_header)
                        {
                            listHarmData.Invalidate();
                        }

                        // Update measured data
                        for (int i = 1; i < item_num; i++)
                        {
                            // The parsed order is passed to GetMeasValueString. Rows are read top
                            // to bottom, and the first row whose text is not an integer ends the
                            // pass.
                            if (NumStringUtility.TryParseIntByInvariantCulture(listHarmData.Items[i].SubItems[0].Text, out row_idx, NumberStyles.Integer) == false)
                            {
                                break;
                            }

                            column_num = listHarmData.Items[i].SubItems.Count;
                            for (int j = 1; j < column_num; j++)
                            {
                                ColumnHeaderHarmData header = (ColumnHeaderHarmData)headers[j];
                                CDispSetting.HARM_ITEM_LIST_ELEMENT harm_item_elem = header.m_HarmItemListElem;
                                CMeasItem meas_item = header.MeasItem;

                                listHarmData.Items[i].SubItems[j].Text
                                    = meas_item.GetMeasValueString(harm_item_elem.ch, harm_item_elem.type, row_idx, true);

                                // Limited to the first data row, so each open graph is redrawn
                                // once per refresh rather than once per order row.
                                if (i == 1)
                                {
                                    HarmGraph graph_obj = header.m_HarmGraph;
                                    if (graph_obj != null && !graph_obj.IsDisposed)
                                    {
                                        //グラフだけ更新する。
                                        graph_obj.UpdateGraph();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::update_disp_value_harm_data():" + e.Message);
            }
            finally
            {
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Timestamp of the data shown last. It starts as the default DateTime, so the first
        /// differing target timestamp triggers a refresh.
        /// </summary>
        private DateTime m_MeasValueTimeStamp;

        /// <summary>
        /// Holds the target's measurement lock while reading, so values cannot change halfway
        /// through a refresh. The early return leaves the lock through the lock block. The grid
        /// rows are refreshed first, then the list.
        /// </summary>
        private void update_disp_value_all()
        {
            try
            {
                if (m_CommTarget != null)
                {
                    CCommTarget target = m_CommTarget;
                    lock (target.GetMeasDataSyncObject())
                    {
                        //測定日時が更新されているか確認
                        if (target.m_MeasValueTimeStamp == m_MeasValueTimeStamp)
                        {
                            return;
                        }
                        m_MeasValueTimeStamp = target.m_MeasValueTimeStamp;

                        for (int i = 0; i < m_ItemNumLimit; i++)
                        {
                            update_disp_value_harm_item(i);
                        }

                        update_disp_value_harm_data();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::update_disp_value_all():" + e.Message);
            }
        }

        /// <summary>
        /// Fires every 500 ms (Interval set in InitializeComponent) while the timer runs.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            update_disp_value_all();
        }

        private void dgvHarmListSetting_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (e.RowIndex < 0)
            {
                return;
            }
        }

        /// <summary>
        /// Runs only for the item button column. It records the row and requests fresh data, then
        /// polls every 500 ms on the calling thread while the request is pending. After 120 polls
        /// (about 60 s) it calls ClearOperationRequest. The menu is then rebuilt from current data
        /// and shown at the cursor.
        /// </summary>
        private void dgvHarmItem_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == dgvHarmItem.Columns["colmnItem"].Index)
                {

                    m_SelectedDispItemNo = e.RowIndex;
                    NotifyOutputItems();
                    // Waiting response time
                    int counter = 0;

                    while (m_CommTarget.GetOperationRequest == CCommTarget.OPE_REQ.GET_ITEMDATA)
                    {
                        counter++;
                        if (counter > 120)
                        {
                            m_CommTarget.ClearOperationRequest();
                        }

                        Console.WriteLine("HarmList.dgvHarmItem_CellContentClick(): icnt={0}", counter);
                        System.Threading.Thread.Sleep(500);
                    }

                    BuildContextMenu();
                    contextMenuStrip_ItemSel.Show(System.Windows.Forms.Cursor.Position);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HarmList::dgvMeasValueList_CellContentClick():" + ex.Message);
            }
        }

        /// <summary>
        /// Saves a check-box change in a grid row into that row's stored element. Changes made
        /// during construction, with no target, without the columns or rows, or while SetDispItem
        /// is writing are ignored. Other columns leave chkCell null and do nothing.
        /// </summary>
        private void dgvHarmItem_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (m_Initilized == false)
                {
                    return;
                }
                if (m_CommTarget == null)
                {
                    return;
                }
                if (dgvHarmItem.Columns["colmnLevel"] == null)
                {
                    return;
                }
                if (dgvHarmItem.Rows.Count <= 0)
                {
                    return;
                }
                if (m_SettingNow == true)
                {
                    return;
                }

                CDispSetting.HARM_ITEM_LIST_ELEMENT new_item
                    = m_CommTarget.GetDispHarmItem(m_DispID, e.RowIndex);
                DataGridViewCheckBoxCell chkCell = null;
                int sub_item = 0;

                // sub_item is the sub-item index used by SetDisp and IsDispEnable: 0 level, 1 content
                // rate, 2 phase angle.
                if (e.ColumnIndex == dgvHarmItem.Columns["colmnLevel"].Index)
                {
                    chkCell = (DataGridViewCheckBoxCell)dgvHarmItem.Rows[e.RowIndex].Cells["colmnLevel"];
                    sub_item = 0;
                }
                else if (e.ColumnIndex == dgvHarmItem.Columns["colmnPercent"].Index)
                {
                    chkCell = (DataGridViewCheckBoxCell)dgvHarmItem.Rows[e.RowIndex].Cells["colmnPercent"];
                    sub_item = 1;
                }
                else if (e.ColumnIndex == dgvHarmItem.Columns["colmnPhaseAngle"].Index)
                {
                    chkCell = (DataGridViewCheckBoxCell)dgvHarmItem.Rows[e.RowIndex].Cells["colmnPhaseAngle"];
                    sub_item = 2;
                }

                if (chkCell != null)
                {
                    // After storing the element, the list is rebuilt so the column for this
                    // sub-item appears or disappears, and new data is requested.
                    new_item.SetDisp(sub_item, (bool)chkCell.Value);
                    m_CommTarget.SetDispHarmItem(m_DispID, e.RowIndex, new_item);
                    BuildHarmDataList();
                    NotifyOutputItems();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HarmList::dgvHarmItem_CellValueChanged():" + ex.Message);
            }

        }

        /// <summary>
        /// A check-box cell raises CellValueChanged only after its edit is committed. Committing as
        /// soon as one of the three columns is dirty makes each click take effect at once.
        /// </summary>
        private void dgvHarmItem_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            try
            {
                if (dgvHarmItem.IsCurrentCellDirty == true)
                {
                    int levelcol = dgvHarmItem.Columns["colmnLevel"].Index;
                    int pecent = dgvHarmItem.Columns["colmnPercent"].Index;
                    int phasecol = dgvHarmItem.Columns["colmnPhaseAngle"].Index;
                    if ((dgvHarmItem.CurrentCellAddress.X == levelcol) || (dgvHarmItem.CurrentCellAddress.X == pecent) || (dgvHarmItem.CurrentCellAddress.X == phasecol))
                    {
                        dgvHarmItem.CommitEdit(DataGridViewDataErrorContexts.Commit);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HarmList::dgvHarmItem_CurrentCellDirtyStateChanged():" + ex.Message);
            }
        }

        //Draw Column header
        private void listHarmData_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            // Only cells are owner-drawn; headers use the default look.
            e.DrawDefault = true;
        }

        //Draw Item
        private void listHarmData_DrawItem(object sender, DrawListViewItemEventArgs e)
        {

        }

        /// <summary>
        /// Row 0 gets a light-blue background, with the title text in column 0 and the header's
        /// save check box in every other column. Data rows show the order computed by trans_row2Ord
        /// in column 0, not the stored text. Their backgrounds are highlight when selected, light
        /// gray at even indices (2, 4, ...) and the window color at odd ones. Data rows are drawn
        /// only when a target is bound.
        /// </summary>
        private void listHarmData_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            string item_string = string.Empty;
            Graphics g = e.Graphics;
            if (e.ItemIndex == 0)
            {
                Brush fb = Brushes.LightBlue; //Save列およびOrder列の文字の背景色
                e.Graphics.FillRectangle(fb, e.Bounds);
                if (e.ColumnIndex == 0)
                {
                    // first column, title
                    StringFormat sf = new StringFormat();
                    sf.Alignment = StringAlignment.Center;
                    sf.LineAlignment = StringAlignment.Center;
                    item_string = listHarmData.Items[0].Text;
                    e.Graphics.DrawString(item_string, e.Item.Font, SystemBrushes.WindowText,
                                e.Bounds, sf);
                }
                else
                {
                    // only column header of harm data
                    ColumnHeaderHarmData column_header = (ColumnHeaderHarmData)e.Header;
                    // The check box sits 10 pixels left of the cell center.
                    // listHarmData_MouseClick uses the same formula for its hit box, so the two
                    // must change together.
                    int x_pos = e.Bounds.X + e.Bounds.Width / 2 - 10;
                    CheckBoxRenderer.DrawCheckBox(g, new Point(x_pos, e.Bounds.Y), column_header.SaveSetting ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal);

                }

            }
            else if (e.ItemIndex != 0)// 列表第2行
            {//偶数行のバックグラウンドカラーを設定
                StringFormat sf = new StringFormat();
                sf.Alignment = StringAlignment.Center;        //文字左右の位置を示す
                sf.LineAlignment = StringAlignment.Center;    //文字上下の位置を示す
                // Rows after the Save row start at 0, which is why one is subtracted.
                int order = trans_row2Ord(e.ItemIndex - 1);
                item_string = e.ColumnIndex == 0 ? order.ToString() : listHarmData.Items[e.ItemIndex].SubItems[e.ColumnIndex].Text;

                Brush SelectedItemColor = SystemBrushes.Highlight;      //選択時の色
                Brush WinRow1ItemColor = Brushes.LightGray;             //偶数行の選択していないとき色
                Brush WinRow2ItemColor = SystemBrushes.Window;          //奇数行のデフォルトの色

                if (m_CommTarget != null)
                {
                    // An error status paints every data row red, whether selected or not.
                    if (m_CommTarget.m_Status == CCommTarget.STATUS.ERROR)
                    {
                        SelectedItemColor = Brushes.Red;
                        WinRow1ItemColor = Brushes.Red;
                        WinRow2ItemColor = Brushes.Red;
                    }
                }

                if (m_CommTarget != null)
                {

                    if ((e.ItemState & ListViewItemStates.Selected) == ListViewItemStates.Selected)
                    {
                        e.Graphics.FillRectangle(SelectedItemColor, e.Bounds);
                        e.Graphics.DrawString(item_string, e.Item.Font, SystemBrushes.HighlightText,
                                    e.Bounds, sf);
                    }
                    else if (e.ItemIndex % 2 == 0)
                    {
                        e.Graphics.FillRectangle(WinRow1ItemColor, e.Bounds);
                        e.Graphics.DrawString(item_string, e.Item.Font, SystemBrushes.WindowText, e.Bounds, sf);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(WinRow2ItemColor, e.Bounds);
                        e.Graphics.DrawString(item_string, e.Item.Font, SystemBrushes.WindowText, e.Bounds, sf);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a data row index (0 = first order row) to its harmonic order with the same parity
        /// rule as BuildHarmDataList. For example, lower 3 with ODD and row 2 gives 3 + 2*2 = 7.
        /// Lower 3 with EVEN starts at 4, so row 2 gives 8. With neither selection, lower 1 and row
        /// 4 give 5.
        /// </summary>
        private int trans_row2Ord(int row_no)
        {
            HARM_ORD_RANGE harm_ord_range = m_CommTarget.m_DispSetting[m_DispID].HarmOrd;
            int order = (int)harm_ord_range.lower;
            int order_plus = 1;
            if (harm_ord_range.sel == HARM_ORD_RANGE.ORD_SEL.EVEN)
            {
                order_plus = 2;
                if ((order % 2) != 0)
                {
                    order++;
                }
            }
            else if (harm_ord_range.sel == HARM_ORD_RANGE.ORD_SEL.ODD)
            {
                order_plus = 2;
                if ((order % 2) == 0)
                {
                    order++;
                }
            }
            return order + (row_no * order_plus);
        }

        //"Saveのチェックボックスのクリック"のイベント
        private void listHarmData_MouseClick(object sender, MouseEventArgs e)
        {
            // A click toggles a column's save flag only when the Save row is selected, the click
            // lies in the 12-pixel-wide box drawn by listHarmData_DrawSubItem, and the cell is not
            // in the order column.
            ListViewHitTestInfo hit_info = listHarmData.HitTest(e.X, e.Y);

            ListViewItem listViewItem = hit_info.Item;
            ListViewItem.ListViewSubItem listViewSubItem = hit_info.SubItem;
            if (listViewItem == null || listViewSubItem == null)
            {
                return;
            }

            int x_pos = listViewSubItem.Bounds.X + listViewSubItem.Bounds.Width / 2 - 10;
            Rectangle column0 = new Rectangle(x_pos, listViewSubItem.Bounds.Y, 12, listViewSubItem.Bounds.Height);
            Point MouseClick_Point = new Point(e.X, e.Y);
            // Only a click while the Save row (item 0) is the selected item toggles a column; the
            // order column (0) has no check box. MultiSelect is off, so at most one item is selected.
            if (listHarmData.SelectedItems.Count > 0 && listHarmData.SelectedItems[0].Index == 0 && column0.Contains(MouseClick_Point) && listViewItem.SubItems.IndexOf(listViewSubItem) > 0)
            {
                ListView.ColumnHeaderCollection headers = listHarmData.Columns;
                int idx = listViewItem.SubItems.IndexOf(listViewSubItem);
                ColumnHeaderHarmData column_header = (ColumnHeaderHarmData)headers[idx];
                bool save_flag = column_header.SaveSetting;


                // Invalidate only queues a repaint, which runs after this handler returns, so the
                // flag flipped below is what gets drawn.
                listHarmData.Invalidate();


                UpdateSaveSetting(column_header, save_flag ? CheckState.Unchecked : CheckState.Checked);
            }
        }

        /// <summary>
        /// A right button press clears the selection in both panes, and with it the Save-row
        /// condition used by listHarmData_MouseClick.
        /// </summary>
        private void listHarmData_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// Shift+click on a data column header opens that column's graph, or shows it again if
        /// still open. Each column keeps at most one live graph. The title joins the group label,
        /// the type name and, with several input channels, the channel label. Column 0 is a plain
        /// header, so a click on it makes the cast throw and is only logged.
        /// </summary>
        private void listHarmData_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            try
            {
                ColumnHeaderHarmData column_header
                    = (ColumnHeaderHarmData)listHarmData.Columns[e.Column];
                CDispSetting.HARM_ITEM_LIST_ELEMENT harm_item_elem = column_header.m_HarmItemListElem;
                CMeasItem meas_item = column_header.MeasItem;

                if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    // Harmonic Graph
                    HarmGraph graph_obj = column_header.m_HarmGraph;
                    if (graph_obj == null || graph_obj.IsDisposed)
                    {
                        // The header's sub-index (0 level, 1 content rate, 2 phase angle) is cast
                        // directly to HARM_ITEM_TYPE.
                        HARM_ITEM_TYPE type = (HARM_ITEM_TYPE)column_header.m_HarmSubIndex;

                        double range = column_header.m_RangeValue;

                        string ch_number = (m_CommTarget.m_InputChNum > 1) ? " " + m_CommTarget.GetMeasItemChLabel(harm_item_elem.ch, false) : string.Empty;

                        CHarmItem group = m_CommTarget.m_MeasHarmItems[harm_item_elem.item_no];

                        string strtype = CHarmItem.GetHarmTypeString(type);

                        string title = group.m_Label + " " + strtype + " " + ch_number;

                        column_header.m_HarmGraph = new HarmGraph(m_CommTarget, title, harm_item_elem, meas_item, type);
                        graph_obj = column_header.m_HarmGraph;
                    }
                    graph_obj.Show();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("HarmList::listHarmData_ColumnClick():" + ex.Message);
            }
        }

        /// <summary>
        /// Closes each live graph owned by a data column and drops the reference. Row 0's sub-item
        /// count gives the number of columns.
        /// </summary>
        private void CloseAllHarmGraph()
        {
            try
            {
                ListView.ColumnHeaderCollection headers = listHarmData.Columns;
                if (listHarmData.Items.Count > 0)
                {
                    int colmn_n = listHarmData.Items[0].SubItems.Count;
                    for (int j = 1; j < colmn_n; j++)
                    {
                        ColumnHeaderHarmData header = (ColumnHeaderHarmData)headers[j];
                        HarmGraph graph_obj = header.m_HarmGraph;
                        if (graph_obj != null && !graph_obj.IsDisposed)
                        {
                            graph_obj.Close();
                            header.m_HarmGraph = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("HarmList::CloseAllHarmGraph():" + e.Message);
            }
        }

        /// <summary>
        /// Stores the new save state on the measurement item, spreads it over the per-order flags,
        /// then mirrors it into the header for drawing.
        /// </summary>
        private void UpdateSaveSetting(ColumnHeaderHarmData header, CheckState update_chk_state)
        {
            CMeasItem meas_item = header.MeasItem;
            CDispSetting.HARM_ITEM_LIST_ELEMENT harm_item_elem = header.m_HarmItemListElem;

            int ch = harm_item_elem.ch;
            int type = harm_item_elem.type;

            meas_item.SetSaveSetting(update_chk_state, ch, type);
            UpdateOrderSetting(meas_item, ch, type);

            header.SaveSetting = (update_chk_state == CheckState.Checked);
        }

        /// <summary>
        /// Sets per-order save flags over the full range from lower_limit to upper_limit. Orders
        /// outside lower..upper are unchecked, and orders inside take save_state when they match
        /// the parity selection. For example, limits 0..50, range 2..9, ODD and Checked give orders
        /// 3, 5, 7 and 9 checked and all others unchecked. One counter runs through every loop, so
        /// each order is written once.
        /// </summary>
        private void UpdateOrderSetting(CMeasItem meas_item, int ch, int type)
        {
            HARM_ORD_RANGE harmOrderInfo = m_CommTarget.m_DispSetting[m_DispID].HarmOrd;
            CheckState save_state = meas_item.GetSaveSetting(ch, type);
            UInt32 order = harmOrderInfo.lower_limit;

            for (; order < harmOrderInfo.lower; order++)
            {
                meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)order);
            }
            if (harmOrderInfo.sel == HARM_ORD_RANGE.ORD_SEL.ALL)
            {
                for (; order <= harmOrderInfo.upper; order++)
                {
                    meas_item.SetSaveSettingOrd(save_state, ch, type, (int)order);
                }
            }
            else if (harmOrderInfo.sel == HARM_ORD_RANGE.ORD_SEL.EVEN)
            {
                for (; order <= harmOrderInfo.upper; order++)
                {
                    CheckState state = (order % 2) == 0 ? save_state : CheckState.Unchecked;
                    meas_item.SetSaveSettingOrd(state, ch, type, (int)order);
                }
            }
            else if (harmOrderInfo.sel == HARM_ORD_RANGE.ORD_SEL.ODD)
            {
                for (; order <= harmOrderInfo.upper; order++)
                {
                    CheckState state = (order % 2) != 0 ? save_state : CheckState.Unchecked;
                    meas_item.SetSaveSettingOrd(state, ch, type, (int)order);
                }
            }
            // When sel is none of ALL, EVEN and ODD, no middle loop runs, and this loop unchecks
            // everything from lower to upper_limit.
            for (; order <= harmOrderInfo.upper_limit; order++)
            {
                meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)order);
            }
        }

        /// <summary>
        /// Applies UpdateOrderSetting to every channel and type of every measurement item in the
        /// harmonic group, so that a changed order range reaches all per-order save flags.
        /// </summary>
        public void UpdateOrderSettingAll()
        {
            if (m_CommTarget != null)
            {
                int harmonic_group_no = m_CommTarget.GetHarmonicGourpNo();
                int item_num = m_CommTarget.GetMeasItemNum(harmonic_group_no);
                for (int j = 0; j < item_num; j++)
                {
                    CMeasItem meas_item = m_CommTarget.GetMeasItem(harmonic_group_no, j);
                    if (meas_item != null)
                    {
                        int ch_num = meas_item.m_ChNum;
                        int type_num = meas_item.m_DataTypeNum;
                        for (int ch = 0; ch < ch_num; ch++)
                        {
                            for (int t = 0; t < type_num; t++)
                            {
                                UpdateOrderSetting(meas_item, ch, t);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks an opened target first for the item selection and then for item data. It then
        /// enables double buffering on the list by reading, OR-ing and writing back its extended
        /// style, which reduces flicker from the 500 ms refresh.
        /// </summary>
        private void HarmList_Load(object sender, EventArgs e)
        {
            try
            {
                if (m_CommTarget != null && m_CommTarget.m_Opened == true)
                {
                    m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.SET_ITEM_SELECT);
                    m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.GET_ITEMDATA);
                }

                int exStyle = NativeMethods.SendMessage(listHarmData.Handle, LVM_GETEXTENDEDLISTVIEWSTYLE, 0, IntPtr.Zero);
                exStyle |= LVS_EX_DOUBLEBUFFER;
                NativeMethods.SendMessage(listHarmData.Handle, LVM_SETEXTENDEDLISTVIEWSTYLE, 0, (IntPtr)exStyle);
            }
            catch (Exception ex)
            {
                Console.WriteLine("HarmList.HarmList_Load: {0}", ex.Message);
            }
        }

        /// <summary>
        /// Only OK applies the dialog's range. The range is stored, the per-order save flags are
        /// applied again, the order rows are rebuilt for the new range, and new data is requested.
        /// </summary>
        private void btnOption_Click(Object sender, EventArgs e)
        {
            HarmListOption harmOption = new HarmListOption(m_CommTarget.m_DispSetting[m_DispID].HarmOrd);
            if (harmOption.ShowDialog(this) == DialogResult.OK)
            {
                m_CommTarget.m_DispSetting[m_DispID].HarmOrd = harmOption.m_HarmOrd;
                UpdateOrderSettingAll();
                BuildHarmDataList();
                NotifyOutputItems();
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void HarmList_SizeChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets every grid row to OFF, clears the window's display items and the harmonic group's
        /// save items, then rebuilds both panes and requests data. The harmonic group number comes
        /// from the first harmonic item. HarmOrd is reset around ClearSaveItem, and the value read
        /// before the reset is assigned back afterwards.
        /// </summary>
        private void AllDispSaveClear()
        {
            try
            {
                CDispSetting.HARM_ITEM_LIST_ELEMENT new_item = new CDispSetting.HARM_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0);
                if (m_CommTarget != null)
                {
                    int harmonic_group_no = m_CommTarget.m_MeasHarmItems[0].GetHarmGroupNo();
                    int countdownLimit = -1;
                    m_CommTarget.ClearDispItem(m_DispID, countdownLimit);

                    for (int i = 0; i < m_ItemNumLimit; i++)
                    {
                        m_CommTarget.SetDispHarmItem(m_DispID, i, new_item);
                    }
                    HARM_ORD_RANGE harm_ord_range_backup = m_CommTarget.m_DispSetting[m_DispID].HarmOrd;
                    m_CommTarget.m_DispSetting[m_DispID].HarmOrd.Reset();
                    m_CommTarget.ClearSaveItem(harmonic_group_no);
                    m_CommTarget.m_DispSetting[m_DispID].HarmOrd = harm_ord_range_backup;

                    InitHarmItemList();
                    BuildHarmDataList();
                    NotifyOutputItems();
                    dgvHarmItem.ClearSelection();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispMeasValueList::AllClear():" + e.Message);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            AllDispSaveClear();
        }

        private void dgvHarmItem_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                dgvHarmItem.ClearSelection();
                listHarmData.SelectedItems.Clear();
            }
        }

        /// <summary>
        /// Shared by the right-button handlers of the form and the list.
        /// </summary>
        private void ClearSelection()
        {
            dgvHarmItem.ClearSelection();
            listHarmData.SelectedItems.Clear();
        }

        private void HarmList_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ClearSelection();
            }
        }

        /// <summary>
        /// Locking disables both panes and unlocking enables them again. BuildHarmDataList also
        /// sets the list's Enabled state.
        /// </summary>
        public void OperatonLock(bool do_lock)
        {
            bool new_state = !do_lock;
            dgvHarmItem.Enabled = new_state;
            listHarmData.Enabled = new_state;
        }

        /// <summary>
        /// Graphs are closed before the window goes away, because each one is held by a list
        /// column.
        /// </summary>
        private void HarmList_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            CloseAllHarmGraph();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Owns timer1 and contextMenuStrip_ItemSel, which are disposed together in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOption;
        private System.Windows.Forms.SplitContainer splitContainer_HarmList;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_HarmList;
        private System.Windows.Forms.DataGridView dgvHarmItem;
        private System.Windows.Forms.ListView listHarmData;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_ItemSel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.DataGridViewButtonColumn colmnItem;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnFreq;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnThd;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnPF;
        private DataGridViewDisableCheckBoxColumn colmnLevel;
        private DataGridViewDisableCheckBoxColumn colmnPercent;
        private DataGridViewDisableCheckBoxColumn colmnPhaseAngle;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the panes and buttons and wires their events. The grid sits in the split
        /// container's fixed upper panel and the list in the lower one. The grid column names are
        /// the strings that the methods above look up. The list is owner-drawn, uses Details view,
        /// selects full rows and allows one selection only. timer1 ticks every 500 ms, and Close is
        /// the accept button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarmList));
            System.Windows.Forms.DataGridViewCellStyle freqCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle thdCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle pfCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.splitContainer_HarmList = new System.Windows.Forms.SplitContainer();
            this.dgvHarmItem = new System.Windows.Forms.DataGridView();
            this.colmnItem = new System.Windows.Forms.DataGridViewButtonColumn();
            this.colmnFreq = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnThd = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnPF = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnLevel = new DataGridViewDisableCheckBoxColumn();
            this.colmnPercent = new DataGridViewDisableCheckBoxColumn();
            this.colmnPhaseAngle = new DataGridViewDisableCheckBoxColumn();
            this.listHarmData = new System.Windows.Forms.ListView();
            this.btnOption = new System.Windows.Forms.Button();
            this.tableLayoutPanel_HarmList = new System.Windows.Forms.TableLayoutPanel();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.contextMenuStrip_ItemSel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_HarmList)).BeginInit();
            this.splitContainer_HarmList.Panel1.SuspendLayout();
            this.splitContainer_HarmList.Panel2.SuspendLayout();
            this.splitContainer_HarmList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvHarmItem)).BeginInit();
            this.tableLayoutPanel_HarmList.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer_HarmList
            // 
            resources.ApplyResources(this.splitContainer_HarmList, "splitContainer_HarmList");
            this.tableLayoutPanel_HarmList.SetColumnSpan(this.splitContainer_HarmList, 4);
            this.splitContainer_HarmList.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer_HarmList.Name = "splitContainer_HarmList";
            // 
            // splitContainer_HarmList.Panel1
            // 
            resources.ApplyResources(this.splitContainer_HarmList.Panel1, "splitContainer_HarmList.Panel1");
            this.splitContainer_HarmList.Panel1.Controls.Add(this.dgvHarmItem);
            // 
            // splitContainer_HarmList.Panel2
            // 
            resources.ApplyResources(this.splitContainer_HarmList.Panel2, "splitContainer_HarmList.Panel2");
            this.splitContainer_HarmList.Panel2.Controls.Add(this.listHarmData);
            // 
            // dgvHarmItem
            // 
            resources.ApplyResources(this.dgvHarmItem, "dgvHarmItem");
            this.dgvHarmItem.AllowUserToAddRows = false;
            this.dgvHarmItem.AllowUserToDeleteRows = false;
            this.dgvHarmItem.AllowUserToResizeRows = false;
            this.dgvHarmItem.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvHarmItem.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colmnItem,
            this.colmnFreq,
            this.colmnThd,
            this.colmnPF,
            this.colmnLevel,
            this.colmnPercent,
            this.colmnPhaseAngle});
            this.dgvHarmItem.Name = "dgvHarmItem";
            this.dgvHarmItem.RowHeadersVisible = false;
            this.dgvHarmItem.RowTemplate.Height = 21;
            this.dgvHarmItem.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHarmItem_CellContentClick);
            this.dgvHarmItem.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvHarmItem_CellValueChanged);
            this.dgvHarmItem.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvHarmItem_CurrentCellDirtyStateChanged);
            this.dgvHarmItem.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dgvHarmItem_MouseDown);
            // 
            // colmnItem
            // 
            resources.ApplyResources(this.colmnItem, "colmnItem");
            this.colmnItem.Name = "colmnItem";
            this.colmnItem.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnFreq
            // 
            freqCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnFreq.DefaultCellStyle = freqCellStyle;
            resources.ApplyResources(this.colmnFreq, "colmnFreq");
            this.colmnFreq.Name = "colmnFreq";
            this.colmnFreq.ReadOnly = true;
            this.colmnFreq.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnThd
            // 
            thdCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnThd.DefaultCellStyle = thdCellStyle;
            resources.ApplyResources(this.colmnThd, "colmnThd");
            this.colmnThd.Name = "colmnThd";
            this.colmnThd.ReadOnly = true;
            this.colmnThd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnPF
            // 
            pfCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnPF.DefaultCellStyle = pfCellStyle;
            resources.ApplyResources(this.colmnPF, "colmnPF");
            this.colmnPF.Name = "colmnPF";
            this.colmnPF.ReadOnly = true;
            this.colmnPF.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnLevel
            // 
            this.colmnLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colmnLevel, "colmnLevel");
            this.colmnLevel.Name = "colmnLevel";
            this.colmnLevel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnPercent
            // 
            this.colmnPercent.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colmnPercent, "colmnPercent");
            this.colmnPercent.Name = "colmnPercent";
            this.colmnPercent.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnPhaseAngle
            // 
            this.colmnPhaseAngle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(this.colmnPhaseAngle, "colmnPhaseAngle");
            this.colmnPhaseAngle.Name = "colmnPhaseAngle";
            this.colmnPhaseAngle.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // listHarmData
            // 
            resources.ApplyResources(this.listHarmData, "listHarmData");
            this.listHarmData.FullRowSelect = true;
            this.listHarmData.GridLines = true;
            this.listHarmData.MultiSelect = false;
            this.listHarmData.Name = "listHarmData";
            this.listHarmData.OwnerDraw = true;
            this.listHarmData.ShowGroups = false;
            this.listHarmData.UseCompatibleStateImageBehavior = false;
            this.listHarmData.View = System.Windows.Forms.View.Details;
            this.listHarmData.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listHarmData_ColumnClick);
            this.listHarmData.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.listHarmData_DrawColumnHeader);
            this.listHarmData.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.listHarmData_DrawItem);
            this.listHarmData.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.listHarmData_DrawSubItem);
            this.listHarmData.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listHarmData_MouseClick);
            this.listHarmData.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listHarmData_MouseDown);
            // 
            // btnOption
            // 
            resources.ApplyResources(this.btnOption, "btnOption");
            this.btnOption.Name = "btnOption";
            this.btnOption.UseVisualStyleBackColor = true;
            this.btnOption.Click += new System.EventHandler(this.btnOption_Click);
            // 
            // tableLayoutPanel_HarmList
            // 
            resources.ApplyResources(this.tableLayoutPanel_HarmList, "tableLayoutPanel_HarmList");
            this.tableLayoutPanel_HarmList.Controls.Add(this.splitContainer_HarmList, 0, 0);
            this.tableLayoutPanel_HarmList.Controls.Add(this.btnClear, 0, 1);
            this.tableLayoutPanel_HarmList.Controls.Add(this.btnOption, 2, 1);
            this.tableLayoutPanel_HarmList.Controls.Add(this.btnClose, 3, 1);
            this.tableLayoutPanel_HarmList.Name = "tableLayoutPanel_HarmList";
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // contextMenuStrip_ItemSel
            // 
            resources.ApplyResources(this.contextMenuStrip_ItemSel, "contextMenuStrip_ItemSel");
            this.contextMenuStrip_ItemSel.Name = "contextMenuStrip1";
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // HarmList
            // 
            this.AcceptButton = this.btnClose;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_HarmList);
            this.Name = "HarmList";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HarmList_FormClosing);
            this.Load += new System.EventHandler(this.HarmList_Load);
            this.SizeChanged += new System.EventHandler(this.HarmList_SizeChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HarmList_MouseDown);
            this.splitContainer_HarmList.Panel1.ResumeLayout(false);
            this.splitContainer_HarmList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_HarmList)).EndInit();
            this.splitContainer_HarmList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvHarmItem)).EndInit();
            this.tableLayoutPanel_HarmList.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// One data column of the list. It remembers which row element and which sub-item it shows,
        /// keeps the graph opened from it, and holds a range value read from the target when the
        /// column is created.
        /// </summary>
        class ColumnHeaderHarmData : ColumnHeader
        {
            private CCommTarget m_CommTarget;
            private int m_DispID;
            /// <summary>
            /// The item number from the row element, used by MeasItem to index m_MeasHarmItems.
            /// </summary>
            public int m_HarmDispIndex = 0;
            /// <summary>
            /// Sub-item index: 0 level, 1 content rate, 2 phase angle.
            /// </summary>
            public int m_HarmSubIndex = 0;
            public CDispSetting.HARM_ITEM_LIST_ELEMENT m_HarmItemListElem;
            public HarmGraph m_HarmGraph = null;
            /// <summary>
            /// Stays -1 until the constructor reads the range from the target.
            /// </summary>
            public double m_RangeValue = -1;

            /// <summary>
            /// Blocks until the target answers. It points the target's range query at this column's
            /// channel, requests item data, and polls every 500 ms while the request is pending.
            /// After 120 polls (about 60 s) it calls ClearOperationRequest. The range is then
            /// chosen by item number: 0 takes the voltage range, 1 the current range, and any other
            /// the product. For example, 300 and 5 give 1500.
            /// </summary>
            public ColumnHeaderHarmData(CCommTarget target, int disp_id, CDispSetting.HARM_ITEM_LIST_ELEMENT harm_list_elem, int disp_index = 0, int sub_index = 0)
            {
                m_CommTarget = target;
                m_DispID = disp_id;

                m_HarmItemListElem = harm_list_elem;
                m_HarmDispIndex = disp_index;
                m_HarmSubIndex = sub_index;

                int ch = harm_list_elem.ch;
                //切り替えると動作が止まるので一旦待機処理。
                target.Get_RangeValue_Ch = ch;
                NotifyOutputItems();

                // Waiting response time
                int counter = 0;

                while (target.GetOperationRequest == CCommTarget.OPE_REQ.GET_ITEMDATA)
                {
                    counter++;
                    if (counter > 120)
                    {
                        target.ClearOperationRequest();
                    }

                    Console.WriteLine("ColumnHeaderHarmData.ColumnHeaderHarmData(): icnt={0}", counter);
                    System.Threading.Thread.Sleep(500);
                }

                double voltage = target.Range_value_u;
                double ampare = target.Range_value_i;
                switch (harm_list_elem.item_no)
                {
                    case 0:
                        m_RangeValue = voltage;
                        break;
                    case 1:
                        m_RangeValue = ampare;
                        break;
                    default:
                        m_RangeValue = voltage * ampare;
                        break;
                }
            }

            /// <summary>
            /// Reads and writes the save flag for this column's sub-index inside the element the
            /// header holds. The getter returns false when no target is bound or when reading
            /// throws.
            /// </summary>
            public bool SaveSetting
            {
                get
                {
                    bool enable = false;
                    try
                    {
                        if (m_CommTarget != null)
                        {
                            enable = m_HarmItemListElem.IsSaveEnable(m_HarmSubIndex);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ColumnHeaderHarmData::SaveSetting.get:" + e.Message);
                    }

                    return enable;
                }

                set
                {
                    try
                    {
                        if (m_CommTarget != null)
                        {
                            m_HarmItemListElem.SetSave(m_HarmSubIndex, value);
                        }
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ColumnHeaderHarmData::SaveSetting.set:" + e.Message);
                    }
                }
            }

            /// <summary>
            /// Resolved again on each access from the display index and sub-index, so it follows
            /// the target's current item objects. It returns null without a target.
            /// </summary>
            public CMeasItem MeasItem
            {
                get
                {
                    CMeasItem mi = null;
                    if (m_CommTarget != null)
                    {
                        mi = m_CommTarget.m_MeasHarmItems[m_HarmDispIndex].GetHarmMeasItem(m_CommTarget, m_HarmSubIndex);
                    }
                    return mi;
                }
            }

            /// <summary>
            /// Same request as the form's NotifyOutputItems, needed here because the header cannot
            /// reach the form.
            /// </summary>
            private void NotifyOutputItems()
            {
                try
                {
                    if (m_CommTarget != null && m_CommTarget.m_Opened == true)
                    {
                        m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.GET_ITEMDATA);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("HarmList::NotifyOutputItems():" + e.Message);
                }
            }
        }

        /// <summary>
        /// Gives access to the Win32 SendMessage call used by HarmList_Load to set the list's
        /// extended style.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        internal class NativeMethods
        {
            [System.Runtime.InteropServices.DllImport("user32.dll")]
            public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
        }
        /// <summary>
        /// List-view message numbers and the double-buffer style flag passed to SendMessage in
        /// HarmList_Load.
        /// </summary>
        private const int LVM_FIRST = 0x1000;
        private const int LVM_SETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 54;
        private const int LVM_GETEXTENDEDLISTVIEWSTYLE = LVM_FIRST + 55;
        private const int LVS_EX_DOUBLEBUFFER = 0x00010000;

    }

}
