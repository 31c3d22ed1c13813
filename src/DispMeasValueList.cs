using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Detail list of the measured values of one target (window type 1 of its display
    /// settings), opened from the main window's display menu: one row per item of the window's
    /// item list (OFF rows are left out) with its value, refreshed while the communication
    /// thread delivers new values. A right click on a row chooses another item for it.
    /// </summary>
    public class DispMeasValueList : Form
    {
        /// <summary>
        /// Window type of this form in the target's display settings.
        /// </summary>
        private const int m_DispID = 1;

        /// <summary>
        /// Slot number of the target shown, read by the main window when the form closes.
        /// </summary>
        public int m_TargetNo;

        private CCommTarget m_CommTarget;
        private Calculator m_Calculator;

        private DataGridView dgvMeasValue;
        private DataGridViewTextBoxColumn colmnItem;
        private DataGridViewTextBoxColumn colmnValue;
        private Timer timerUpdate;

        /// <summary>
        /// Item menu of the rows; null while none is built.
        /// </summary>
        private ContextMenuStrip m_ItemMenu;

        /// <summary>
        /// Position in the item list of each row shown.
        /// </summary>
        private List<int> m_RowListIndex = new List<int>();

        /// <summary>
        /// Position in the item list of the row whose menu is open.
        /// </summary>
        private int m_SelectedListIndex = -1;

        /// <summary>
        /// True while a file save runs: the items cannot be changed.
        /// </summary>
        private bool m_OperationLocked;

        /// <summary>
        /// Time stamp of the values shown.
        /// </summary>
        private DateTime m_MeasValueTimeStamp;

        /// <summary>
        /// True while the communication thread runs.
        /// </summary>
        public bool IsCommActive { get; set; }

        /// <summary>
        /// Makes the list of a target.
        /// </summary>
        /// <param name="target_no">Slot of the target.</param>
        /// <param name="target">The target.</param>
        /// <param name="calculator">The program's calculator.</param>
        public DispMeasValueList(int target_no, CCommTarget target, Calculator calculator)
        {
            m_TargetNo = target_no;
            m_CommTarget = target;
            m_Calculator = calculator;

            dgvMeasValue = new DataGridView();
            colmnItem = new DataGridViewTextBoxColumn();
            colmnValue = new DataGridViewTextBoxColumn();
            timerUpdate = new Timer();

            colmnItem.Name = "colmnItem";
            colmnItem.HeaderText = PW_Communicator.Properties.Resources.IDS_ITEM;
            colmnItem.Width = 150;
            colmnValue.Name = "colmnValue";
            colmnValue.HeaderText = PW_Communicator.Properties.Resources.IDS_VALUE;
            colmnValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colmnValue.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // The rows are filled and looked up by position in the item list: no column sorts them.
            colmnItem.SortMode = DataGridViewColumnSortMode.NotSortable;
            colmnValue.SortMode = DataGridViewColumnSortMode.NotSortable;
            dgvMeasValue.Columns.AddRange(new DataGridViewColumn[] { colmnItem, colmnValue });
            dgvMeasValue.Dock = DockStyle.Fill;
            dgvMeasValue.ReadOnly = true;
            dgvMeasValue.AllowUserToAddRows = false;
            dgvMeasValue.AllowUserToDeleteRows = false;
            dgvMeasValue.AllowUserToResizeRows = false;
            dgvMeasValue.RowHeadersVisible = false;
            dgvMeasValue.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMeasValue.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dgvMeasValue_CellMouseDown);

            timerUpdate.Interval = 200;
            timerUpdate.Tick += new EventHandler(this.timerUpdate_Tick);

            this.Controls.Add(dgvMeasValue);
            this.ClientSize = new Size(340, 480);
            this.Text = PW_Communicator.Properties.Resources.IDS_DETAIL_LIST + " <" + target.m_InformationString + ">";
            if (target.TargetIcon != null)
            {
                this.Icon = target.TargetIcon;
            }
            this.Load += new EventHandler(this.DispMeasValueList_Load);
            this.FormClosing += new FormClosingEventHandler(this.DispMeasValueList_FormClosing);
        }

        /// <summary>
        /// Places the form at the stored position and size. Null keeps the default placement.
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
        /// The normal (not minimized) position and size of the form.
        /// </summary>
        public CFormSizeInformation GetLocationAndSize()
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                return new CFormSizeInformation(this.Bounds);
            }
            return new CFormSizeInformation(this.RestoreBounds);
        }

        /// <summary>
        /// Locks (true) or unlocks the item selection while a file save runs.
        /// </summary>
        public void OperatonLock(bool do_lock)
        {
            m_OperationLocked = do_lock;
        }

        /// <summary>
        /// Rebuilds the item selection menu from the target's current item tables.
        /// </summary>
        public void BuildContextMenu()
        {
            m_ItemMenu = m_CommTarget.CreateMeasItemMenu(new EventHandler(this.MenuSelEvent));
        }

        private void DispMeasValueList_Load(object sender, EventArgs e)
        {
            m_CommTarget.m_DetailListShown = true;
            BuildRows();
            BuildContextMenu();
            RequestOutputItems();
            timerUpdate.Start();
        }

        private void DispMeasValueList_FormClosing(object sender, FormClosingEventArgs e)
        {
            timerUpdate.Stop();
            m_CommTarget.m_DetailListShown = false;
            RequestOutputItems();
        }

        /// <summary>
        /// One row per item of the list that is not OFF, then the values.
        /// </summary>
        private void BuildRows()
        {
            CDispSetting.MEAS_ITEM_LIST_ELEMENT[] list = m_CommTarget.m_DispSetting[m_DispID].m_DispItemList;
            dgvMeasValue.Rows.Clear();
            m_RowListIndex.Clear();
            for (int index = 0; index < list.Length; index++)
            {
                if (list[index].group < 0)
                {
                    continue;
                }
                dgvMeasValue.Rows.Add(m_CommTarget.GetMeasItemLabel(list[index], false, " ", true), string.Empty);
                m_RowListIndex.Add(index);
            }
            m_MeasValueTimeStamp = DateTime.MinValue;
            UpdateValues();
        }

        /// <summary>
        /// Shows the values when new ones have arrived, on the target's status colour.
        /// </summary>
        private void UpdateValues()
        {
            if (m_CommTarget.m_MeasValueTimeStamp == m_MeasValueTimeStamp)
            {
                return;
            }
            CDispSetting.MEAS_ITEM_LIST_ELEMENT[] list = m_CommTarget.m_DispSetting[m_DispID].m_DispItemList;
            Color color = m_CommTarget.GetStatusColor();
            lock (m_CommTarget.GetMeasDataSyncObject())
            {
                m_MeasValueTimeStamp = m_CommTarget.m_MeasValueTimeStamp;
                for (int row = 0; row < m_RowListIndex.Count; row++)
                {
                    CDispSetting.MEAS_ITEM_LIST_ELEMENT element = list[m_RowListIndex[row]];
                    CMeasItem item = m_CommTarget.GetMeasItem(element.group, element.item_no);
                    DataGridViewCell cell = dgvMeasValue.Rows[row].Cells[1];
                    cell.Value = (item != null) ? item.GetMeasValueString(element.ch, element.type, element.ord, true) : string.Empty;
                    cell.Style.BackColor = color;
                }
            }
        }

        /// <summary>
        /// Asks the communication thread to read the items of the list.
        /// </summary>
        private void RequestOutputItems()
        {
            if (m_CommTarget.m_Opened)
            {
                m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.SetOutputItem);
            }
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            UpdateValues();
        }

        /// <summary>
        /// A right click on a row opens the item menu for that row.
        /// </summary>
        private void dgvMeasValue_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if ((e.Button != MouseButtons.Right) || (e.RowIndex < 0) || (e.RowIndex >= m_RowListIndex.Count))
            {
                return;
            }
            if (m_OperationLocked || (m_ItemMenu == null))
            {
                return;
            }
            m_SelectedListIndex = m_RowListIndex[e.RowIndex];
            m_ItemMenu.Show(Cursor.Position);
        }

        /// <summary>
        /// An item chosen in the menu replaces the item of the selected row.
        /// </summary>
        private void MenuSelEvent(object sender, EventArgs e)
        {
            ToolStripMenuItemWithMeasItemInfo menu_item = (ToolStripMenuItemWithMeasItemInfo)sender;
            if (menu_item.HasDropDownItems || (m_SelectedListIndex < 0))
            {
                return;
            }
            m_CommTarget.SetDispListItem(m_DispID, m_SelectedListIndex, menu_item.m_MeasItemInfo[0]);
            m_SelectedListIndex = -1;
            BuildRows();
            RequestOutputItems();
        }
    }
}
