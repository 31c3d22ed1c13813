/*
 * Shows a grid with one row per calculation slot of a Calculator and lets the user edit each row's
 * label, enable and file-save flags, operation and two operands, and run a test computation. The
 * constructor fills each row from the Calculator through UpdateOperationInfo and gives the operand
 * cells a context menu from BuildContextMenu, which lists the measurement items of each live
 * communication target plus the results of the rows above. Grid edits go through
 * dgvCalcSetting_CellValueChanged, and menu picks go through MenuSelEvent and SetCalcFactor, into
 * Calculator calls, after which the row is redrawn from the Calculator's state. The row and column
 * of the last clicked cell are kept in fields so that a later menu pick knows where to apply. On
 * closing, the factor communication settings are rebuilt and the data-update item list is sent to
 * each target that opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HIOKI_PWlink;
using PW_Communicator.Properties;

namespace PW_Communicator
{
    public class CalcSetting : Form
    {
        /// <summary>
        /// Number of grid rows, one per calculation slot. It is set from the constructor argument
        /// and bounds every row loop in this form.
        /// </summary>
        private int m_CalcNum = 4;

        private const int m_DispID = 3;

        /// <summary>
        /// Row of the last cell content click. MenuSelEvent reads it to decide which operation a
        /// menu pick changes.
        /// </summary>
        private int m_SelectedCalcNo;

        /// <summary>
        /// Column index of the last cell content click. SetCalcFactor compares this column's name
        /// with colmnFactX to choose which operand to replace.
        /// </summary>
        private int m_SelectedCalcColmn;

        /// <summary>
        /// May be null. In that case the constructor adds no rows, and most handlers skip their
        /// work behind null checks.
        /// </summary>
        private Calculator m_Calculator;

        /// <summary>
        /// Stays false while the constructor fills the rows, so the CellValueChanged events raised
        /// by that filling are not sent back into the Calculator.
        /// </summary>
        private bool m_Inisilized;

        private IContainer components;

        private TableLayoutPanel tableLayoutPanel_CalcSetting;

        private DataGridView dgvCalcSetting;

        private Button btnClear;

        private ContextMenuStrip contextMenuStrip_CalcSetting;

        private ToolStripMenuItem aToolStripMenuItem;

        private ToolStripMenuItem uToolStripMenuItem;

        private ToolStripMenuItem uacdcToolStripMenuItem;

        private ToolStripMenuItem uacdc1ToolStripMenuItem;

        private ToolStripMenuItem menuUacdc1Inst;

        private ToolStripMenuItem menuUacdc1Max;

        private ToolStripMenuItem menuUacdc1Min;

        private ToolStripMenuItem uacdc2ToolStripMenuItem;

        private ToolStripMenuItem uacdc3ToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripMenuItem uacdc0ToolStripMenuItem;

        private ToolStripMenuItem umeanToolStripMenuItem;

        private ToolStripMenuItem uacToolStripMenuItem;

        private ToolStripMenuItem udcToolStripMenuItem;

        private ToolStripMenuItem ufbdToolStripMenuItem;

        private ToolStripMenuItem iToolStripMenuItem;

        private ToolStripMenuItem pToolStripMenuItem;

        private ToolStripMenuItem bToolStripMenuItem;

        private ToolStripMenuItem cToolStripMenuItem;

        private ToolStripMenuItem dToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripMenuItem temp_ToolStripMenuItem;

        private DataGridViewButtonColumn dataGridViewButtonColumn1;

        private DataGridViewButtonColumn dataGridViewButtonColumn2;

        private DataGridViewButtonColumn dataGridViewButtonColumn3;

        private Button btnClose;

        private DataGridViewDisableComboBoxColumn dataGridViewDisableComboBoxColumn1;

        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;

        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn2;

        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn3;

        /// <summary>
        /// The grid columns are looked up by these Name strings throughout the form, so renaming a
        /// column in the designer breaks those lookups.
        /// </summary>
        private DataGridViewTextBoxColumn colmnID;

        private DataGridViewTextBoxColumn colmnLabel;

        private DataGridViewCheckBoxColumn colmnEnableCheck;

        private DataGridViewDisableCheckBoxColumn colmnSaveEnable;

        private DataGridViewDisableComboBoxColumn colmnCalcSelect;

        private DataGridViewDisableButtonColumn colmnFactX;

        private DataGridViewDisableButtonColumn colmnFactY;

        private DataGridViewDisableButtonColumn colmnExecCheck;

        private DataGridViewTextBoxColumn colmnTestDataX;

        private DataGridViewTextBoxColumn colmnTestDataY;

        private DataGridViewTextBoxColumn colmnTestCalcValue;

        private DataGridViewDisableButtonColumn colmnOption;

        /// <summary>
        /// Set on every cell mouse press from the current button state. While it is true,
        /// fact_menu_Opening cancels the operand context menu.
        /// </summary>
        private bool m_RightClick;

        public bool RightClick
        {
            get
            {
                return m_RightClick;
            }
            set
            {
                m_RightClick = value;
            }
        }

        /// <summary>
        /// Both arguments are optional. With no calculator the grid stays empty and m_CalcNum is
        /// only stored.
        /// </summary>
        public CalcSetting(int calc_num = 4, Calculator calculator = null)
        {
            m_Inisilized = false;
            m_CalcNum = calc_num;
            m_Calculator = calculator;
            RightClick = false;
            InitializeComponent();
            // Removes any designer rows and blocks the new-row line, so row index i matches
            // calculation slot i in every later lookup.
            dgvCalcSetting.Rows.Clear();
            dgvCalcSetting.AllowUserToAddRows = false;
            if (m_Calculator != null)
            {
                for (int i = 0; i < m_CalcNum; i++)
                {
                    dgvCalcSetting.Rows.Add();
                    // The ID cell is greyed because its column is read-only and its text comes
                    // from the Calculator.
                    dgvCalcSetting.Rows[i].Cells["colmnId"].Style.BackColor = Color.LightGray;
                    DataGridViewComboBoxCell dgvcb = (DataGridViewComboBoxCell)dgvCalcSetting.Rows[i].Cells["colmnCalcSelect"];
                    dgvcb.Items.Clear();
                    // Each row's combo box gets its own copy of the operation names.
                    // UpdateOperationInfo relies on the list being filled when it falls back to
                    // Items[0].
                    dgvcb.Items.AddRange(m_Calculator.GetOperationStrings());
                    DateTime dtStart = DateTime.MinValue;
                    DateTime dtEnd = DateTime.MinValue;
                    TimeSpan ts = TimeSpan.MinValue;
                    dtStart = DateTime.Now;
                    // Row i's menu lists the result entries of rows 0 to i-1 and reads their ID
                    // cells. Those cells were filled by UpdateOperationInfo in earlier passes of
                    // this loop, so building the menu must stay before this row's own update and
                    // after the earlier rows' updates.
                    ContextMenuStrip factMenu = BuildContextMenu(i);
                    DataGridViewButtonCell dgvbc1 = (DataGridViewButtonCell)dgvCalcSetting.Rows[i].Cells["colmnFactX"];
                    DataGridViewButtonCell dgvbc2 = (DataGridViewButtonCell)dgvCalcSetting.Rows[i].Cells["colmnFactY"];
                    // The same menu instance is attached to both operand cells of this row, so its
                    // Opening check and its enabled state are shared by X and Y.
                    factMenu.Opening += fact_menu_Opening;
                    dgvbc1.ContextMenuStrip = factMenu;
                    dgvbc2.ContextMenuStrip = factMenu;
                    dtEnd = DateTime.Now;
                    // Elapsed build time for this row's menu, computed from tick differences and
                    // written only to the console.
                    ts = new TimeSpan(dtEnd.Ticks - dtStart.Ticks);
                    Console.WriteLine("CalcSetting::CalcSetting():演算項目コンテキストメニュー１回あたりの構築時間 {0}sec:totaltimes={1}", ts.TotalSeconds, i);
                    // The execute cell is a button column, so its caption is stored as the cell
                    // value.
                    dgvCalcSetting.Rows[i].Cells["colmnExecCheck"].Value = Resources.IDS_EXEC;
                    DataGridViewTextBoxCell dgvtb1 = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestDataX"];
                    DataGridViewTextBoxCell dgvtb2 = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestDataY"];
                    DataGridViewTextBoxCell dgvtb3 = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestCalcValue"];
                    dgvtb1.Style.BackColor = Color.LightGray;
                    dgvtb2.Style.BackColor = Color.LightGray;
                    dgvtb3.Style.BackColor = Color.LightGray;
                    // Loads ID, label, flags, operation and operand texts from the Calculator and
                    // sets which cells are editable.
                    UpdateOperationInfo(i);
                }
            }

            // Only from here on does dgvCalcSetting_CellValueChanged act on edits.
            m_Inisilized = true;
            dgvCalcSetting.ClearSelection();
        }

        /// <summary>
        /// Returns null when there is no Calculator. Otherwise it returns whatever the Calculator
        /// returns for that slot, which callers still null-check.
        /// </summary>
        private CalcOperationBase GetCalcOperation(int calc_no)
        {
            CalcOperationBase cob = null;
            if (m_Calculator != null)
            {
                cob = m_Calculator.GetCalcOperation(calc_no);
            }

            return cob;
        }

        /// <summary>
        /// Builds the operand menu for row calc_no as a tree: an OFF entry, then one lettered
        /// submenu per live target, then a submenu of earlier rows' results. Leaves carry a
        /// one-element MEAS_ITEM_LIST_ELEMENT array that SetCalcFactor turns into a CalcFactor. It
        /// reads m_Calculator without a null check, so callers must have one. On an exception it
        /// shows a message and returns the menu as built so far.
        /// </summary>
        private ContextMenuStrip BuildContextMenu(int calc_no)
        {
            ContextMenuStrip contextMenuStrip = null;
            try
            {
                // The menu is created in the form's components container, so Dispose releases it
                // along with the form.
                contextMenuStrip = new ContextMenuStrip(components);
                CalcFactor factor;
                int targetNum = m_Calculator.m_CommTargets.m_TargetNum;
                // The OFF entry uses target number -1. In SetCalcFactor a negative target that is
                // not CALC_RESULT_TARGET_NO leaves the factor null, so picking OFF clears that
                // operand and blanks its cell.
                CDispSetting.MEAS_ITEM_LIST_ELEMENT[] itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, 0, 0, 0, 0, 0, 0) };
                ToolStripMenuItemWithMeasItemInfo offItem = new ToolStripMenuItemWithMeasItemInfo("OFF", itemInfo);
                contextMenuStrip.Items.Add(offItem);
                offItem.Click += MenuSelEvent;
                for (int i = 0; i < targetNum; i++)
                {
                    CCommTarget cCommTarget = m_Calculator.m_CommTargets.m_CommTarget[i];
                    // Targets that are missing or not alive get no submenu. Their letters are
                    // still used, because the letter comes from the slot index, not from a count
                    // of shown targets.
                    if (cCommTarget == null || !cCommTarget.IsAliveTarget())
                    {
                        continue;
                    }

                    // The slot index is turned into a letter: index 0 gives "A" and index 2 gives
                    // "C". That letter also prefixes each leaf's info string.
                    string targetLetter = ((char)('A' + i)).ToString();
                    // A target may build its own menu. The generic tree below is built only when
                    // it returns null.
                    ToolStripMenuItem targetMenu = cCommTarget.CreateCalcFactorItemMenu(targetLetter, MenuSelEvent);
                    if (targetMenu == null)
                    {
                        targetMenu = new ToolStripMenuItem(targetLetter);
                        int groupNum = cCommTarget.GetGroupNum();
                        // Targets whose model name starts with this prefix have their items read
                        // through the model-specific cast and accessor. Every other target uses
                        // the generic GetMeasItem branch.
                        if (cCommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                        {
                            for (int j = 0; j < groupNum; j++)
                            {
                                int groupItemNum = cCommTarget.GetGroupItemNum(j);
                                // Empty groups and harmonic groups get no submenu.
                                if (groupItemNum <= 0 || cCommTarget.IsHarmonicGourp(j))
                                {
                                    continue;
                                }

                                ToolStripMenuItem groupMenu = new ToolStripMenuItem(cCommTarget.GetGroupLabal(j));
                                targetMenu.DropDownItems.Add(groupMenu);
                                for (int k = 0; k < groupItemNum; k++)
                                {
                                    CMeasItemPw6001 cMeasItemPw = (CMeasItemPw6001)((CPw6001)cCommTarget).GetMeasItem_Pw6001(j, k);
                                    if (cMeasItemPw == null)
                                    {
                                        continue;
                                    }

                                    itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, j, k) };
                                    ToolStripMenuItemWithMeasItemInfo itemMenu = new ToolStripMenuItemWithMeasItemInfo(cMeasItemPw.m_DispLabel, itemInfo);
                                    groupMenu.DropDownItems.Add(itemMenu);
                                    itemMenu.Click += MenuSelEvent;
                                    // These two flags stay fixed in both branches and are only
                                    // passed to GetDispString to format the info strings.
                                    bool eachPhaseFlag = false;
                                    bool isDefaultImage = true;
                                    for (int ch = 0; ch < cMeasItemPw.m_ChNum; ch++)
                                    {
                                        // Items labelled Uunb or Iunb list only their last two
                                        // channels. With m_ChNum = 5, only ch 3 and ch 4 pass.
                                        // Every other item passes each channel.
                                        if ((cMeasItemPw.m_DispLabel != "Uunb" && cMeasItemPw.m_DispLabel != "Iunb") || ch >= cMeasItemPw.m_ChNum - 2)
                                        {
                                            string measItemChLabel = cCommTarget.GetMeasItemChLabel(cMeasItemPw, ch);
                                            itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, j, k, ch) };
                                            factor = new CalcFactor(cCommTarget, itemInfo[0]);
                                            string infoString = targetLetter + ":" + factor.GetDispString(eachPhaseFlag, isDefaultImage);
                                            // A multi-channel item gets one clickable leaf per
                                            // channel. A single-channel item gets no children, so
                                            // the item entry itself is the leaf and carries the
                                            // info string.
                                            if (cMeasItemPw.m_ChNum > 1)
                                            {
                                                ToolStripMenuItemWithMeasItemInfo chItem = new ToolStripMenuItemWithMeasItemInfo(measItemChLabel, itemInfo, infoString);
                                                itemMenu.DropDownItems.Add(chItem);
                                                chItem.Click += MenuSelEvent;
                                            }
                                            else
                                            {
                                                factor = new CalcFactor(cCommTarget, itemInfo[0]);
                                                itemMenu.m_InfoString = targetLetter + ":" + factor.GetDispString(eachPhaseFlag, isDefaultImage);
                                            }

                                            // When the channel attribute equals this flag value,
                                            // setting ch to m_ChNum ends the channel loop after
                                            // this pass, so only the first listed channel gets an
                                            // entry.
                                            if (cMeasItemPw.m_ChExistAttr == 0x80000000)
                                            {
                                                ch = cMeasItemPw.m_ChNum;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int grp = 0; grp < groupNum; grp++)
                            {
                                int groupItemNum = cCommTarget.GetGroupItemNum(grp);
                                if (groupItemNum <= 0 || cCommTarget.IsHarmonicGourp(grp))
                                {
                                    continue;
                                }

                                ToolStripMenuItem groupMenu = new ToolStripMenuItem(cCommTarget.GetGroupLabal(grp));
                                targetMenu.DropDownItems.Add(groupMenu);
                                for (int item = 0; item < groupItemNum; item++)
                                {
                                    CMeasItem measItem = cCommTarget.GetMeasItem(grp, item);
                                    // Items that are absent or have a zero channel attribute are
                                    // left out of the menu.
                                    if (measItem == null || measItem.m_ChExistAttr == 0)
                                    {
                                        continue;
                                    }

                                    itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item) };
                                    ToolStripMenuItemWithMeasItemInfo itemMenu = new ToolStripMenuItemWithMeasItemInfo(measItem.m_DispLabel, itemInfo);
                                    groupMenu.DropDownItems.Add(itemMenu);
                                    itemMenu.Click += MenuSelEvent;
                                    bool eachPhaseFlag = false;
                                    bool isDefaultImage = true;
                                    // Passed to IsEnable in the availability test only. The label
                                    // test on the next line uses the single-argument IsEnable.
                                    bool useOldSetting = true;
                                    ToolStripMenuItem dataTypeParent = itemMenu;
                                    for (int ch = 0; ch < measItem.m_ChNum; ch++)
                                    {
                                        // A channel is listed only when the item enables it under
                                        // useOldSetting and the target reports the channel as
                                        // available.
                                        bool isAvailable = measItem.IsEnable(ch, useOldSetting) && cCommTarget.IsAvailableCh(ch);
                                        // The label is empty for a channel the item does not
                                        // enable. Such a channel can still reach the data-type
                                        // loop below through the flag branch, and then adds no
                                        // channel submenu of its own.
                                        string chLabel = (measItem.IsEnable(ch) ? cCommTarget.GetMeasItemChLabel(measItem, ch) : string.Empty);
                                        if (!isAvailable)
                                        {
                                            continue;
                                        }

                                        // With several data types, each type becomes a leaf. For
                                        // an enabled channel of a multi-channel item, the types go
                                        // under a new channel submenu. Otherwise they go under
                                        // dataTypeParent, which keeps the last parent used
                                        // across channels.
                                        if (measItem.m_DataTypeNum > 1)
                                        {
                                            if (measItem.IsEnable(ch))
                                            {
                                                if (measItem.m_ChNum > 1)
                                                {
                                                    ToolStripMenuItem chMenu = new ToolStripMenuItem(chLabel);
                                                    itemMenu.DropDownItems.Add(chMenu);
                                                    dataTypeParent = chMenu;
                                                }
                                            }
                                            else if (measItem.m_ChExistAttr != 0x80000000)
                                            {
                                                continue;
                                            }

                                            // One leaf per data type, each keyed by all five
                                            // indices. For example, m_DataTypeNum = 3 on channel 1
                                            // of item 2 in group 0 of target 0 gives leaves
                                            // (0,0,2,1,0), (0,0,2,1,1) and (0,0,2,1,2).
                                            for (int dataType = 0; dataType < measItem.m_DataTypeNum; dataType++)
                                            {
                                                itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, ch, dataType) };
                                                string dataTypeString = measItem.GetDataTypeString(dataType);
                                                factor = new CalcFactor(cCommTarget, itemInfo[0]);
                                                string infoString = targetLetter + ":" + factor.GetDispString(eachPhaseFlag, isDefaultImage);
                                                ToolStripMenuItemWithMeasItemInfo dataTypeItem = new ToolStripMenuItemWithMeasItemInfo(dataTypeString, itemInfo, infoString);
                                                dataTypeParent.DropDownItems.Add(dataTypeItem);
                                                dataTypeItem.Click += MenuSelEvent;
                                            }
                                        }
                                        else
                                        {
                                            // With a single data type the key has four indices,
                                            // and the data type is left to the constructor's
                                            // default.
                                            itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, ch) };
                                            factor = new CalcFactor(cCommTarget, itemInfo[0]);
                                            string infoString = targetLetter + ":" + factor.GetDispString(eachPhaseFlag, isDefaultImage);
                                            // Only an enabled channel of a multi-channel item gets
                                            // its own leaf. Otherwise the item entry becomes the
                                            // leaf, and its info string is overwritten by each
                                            // such channel, so the last one wins.
                                            if (measItem.IsEnable(ch) && measItem.m_ChNum > 1)
                                            {
                                                ToolStripMenuItemWithMeasItemInfo chItem = new ToolStripMenuItemWithMeasItemInfo(chLabel, itemInfo, infoString);
                                                itemMenu.DropDownItems.Add(chItem);
                                                chItem.Click += MenuSelEvent;
                                            }
                                            else
                                            {
                                                factor = new CalcFactor(cCommTarget, itemInfo[0]);
                                                itemMenu.m_InfoString = targetLetter + ":" + factor.GetDispString(eachPhaseFlag, isDefaultImage);
                                            }
                                        }

                                        // Same early stop as in the other branch: with the flag
                                        // value, only the first channel that gets past the
                                        // availability test is handled.
                                        if (measItem.m_ChExistAttr == 0x80000000)
                                        {
                                            ch = measItem.m_ChNum;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // The target submenu is added even when no group added anything to it.
                    contextMenuStrip.Items.Add(targetMenu);
                }

                // Row 0 gets no results submenu. Row n lists rows 0 to n-1, so an operand can only
                // refer to a result from a row above it.
                if (m_Calculator != null && calc_no > 0)
                {
                    ToolStripMenuItem calcMenu = new ToolStripMenuItem(Resources.IDS_CAL);
                    contextMenuStrip.Items.Add(calcMenu);
                    for (int calcNo = 0; calcNo < calc_no; calcNo++)
                    {
                        string calcId = (string)dgvCalcSetting.Rows[calcNo].Cells["colmnId"].Value;
                        // The key uses CALC_RESULT_TARGET_NO as the target and the row number as
                        // the next index. SetCalcFactor recognises this and builds a CalcFactor
                        // with no target.
                        itemInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1] { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(CalcFactor.CALC_RESULT_TARGET_NO, calcNo) };
                        CalcOperationBase calcOperation = GetCalcOperation(calcNo);
                        // Rows with no operation are left out, but the submenu itself stays even
                        // if it ends up empty.
                        if (calcOperation != null)
                        {
                            ToolStripMenuItemWithMeasItemInfo calcItem = new ToolStripMenuItemWithMeasItemInfo(calcId, itemInfo, calcId);
                            calcMenu.DropDownItems.Add(calcItem);
                            calcItem.Click += MenuSelEvent;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CalcSetting::BuildContextMenu():" + ex.Message);
                MessageBox.Show("CalcSetting::BuildContextMenu():" + ex.Message);
            }

            return contextMenuStrip;
        }

        /// <summary>
        /// Copies one slot's state from the Calculator into its row and sets each cell's editable
        /// and enabled state. The enable check is always editable. The save cell and the operands
        /// follow Enable, while the operation combo follows m_ExecEnable. X needs at least one
        /// factor, Y needs two, and execute and option need at least one. For example, with
        /// m_FactNum = 1 and Enable true, X, execute and option are on and Y is off. Exceptions are
        /// logged to the console and the row is left partly updated.
        /// </summary>
        private void UpdateOperationInfo(int ope_no)
        {
            try
            {
                bool enabled;
                CalcOperationBase calcOperation = GetCalcOperation(ope_no);
                if (calcOperation != null)
                {
                    dgvCalcSetting.Rows[ope_no].Cells["colmnId"].Value = calcOperation.m_IdString;
                    dgvCalcSetting.Rows[ope_no].Cells["colmnLabel"].Value = calcOperation.m_InfoString;
                    DataGridViewCheckBoxCell enableCell = (DataGridViewCheckBoxCell)dgvCalcSetting.Rows[ope_no].Cells["colmnEnableCheck"];
                    // Written only when it differs: Mono raises CellValueChanged for an equal value
                    // too, and its handler calls back here.
                    if (!Equals(enableCell.Value, calcOperation.m_ExecEnable))
                    {
                        enableCell.Value = calcOperation.m_ExecEnable;
                    }
                    enableCell.ReadOnly = false;
                    DataGridViewDisableCheckBoxCell saveCell = (DataGridViewDisableCheckBoxCell)dgvCalcSetting.Rows[ope_no].Cells["colmnSaveEnable"];
                    if (!Equals(saveCell.Value, calcOperation.m_FileSaveEnable))
                    {
                        saveCell.Value = calcOperation.m_FileSaveEnable;
                    }
                    saveCell.ReadOnly = !calcOperation.Enable;
                    saveCell.Enabled = calcOperation.Enable;
                    DataGridViewDisableComboBoxCell calcSelectCell = (DataGridViewDisableComboBoxCell)dgvCalcSetting.Rows[ope_no].Cells["colmnCalcSelect"];
                    // If the stored operation name is not in the list, the cell shows the first
                    // entry. The Calculator is not changed here.
                    if (calcSelectCell.Items.IndexOf(calcOperation.m_OperationString) >= 0)
                    {
                        calcSelectCell.Value = calcOperation.m_OperationString;
                    }
                    else
                    {
                        calcSelectCell.Value = calcSelectCell.Items[0];
                    }

                    calcSelectCell.ReadOnly = !calcOperation.m_ExecEnable;
                    calcSelectCell.Enabled = calcOperation.m_ExecEnable;
                    DataGridViewDisableButtonCell factXCell = (DataGridViewDisableButtonCell)dgvCalcSetting.Rows[ope_no].Cells["colmnFactX"];
                    factXCell.Value = calcOperation.GetFactInfoString(0);
                    enabled = calcOperation.m_FactNum > 0;
                    if (!calcOperation.Enable)
                    {
                        enabled = false;
                    }

                    factXCell.ReadOnly = !enabled;
                    factXCell.Enabled = enabled;
                    // The cell's menu is the row's shared X/Y menu, so its Enabled state also
                    // applies when the other operand cell opens it.
                    factXCell.ContextMenuStrip.Enabled = enabled;
                    DataGridViewDisableButtonCell factYCell = (DataGridViewDisableButtonCell)dgvCalcSetting.Rows[ope_no].Cells["colmnFactY"];
                    factYCell.Value = calcOperation.GetFactInfoString(1);
                    enabled = calcOperation.m_FactNum > 1;
                    if (!calcOperation.Enable)
                    {
                        enabled = false;
                    }

                    factYCell.ReadOnly = !enabled;
                    factYCell.Enabled = enabled;
                    factYCell.ContextMenuStrip.Enabled = enabled;
                    DataGridViewDisableButtonCell execCell = (DataGridViewDisableButtonCell)dgvCalcSetting.Rows[ope_no].Cells["colmnExecCheck"];
                    enabled = calcOperation.m_FactNum > 0;
                    if (!calcOperation.Enable)
                    {
                        enabled = false;
                    }

                    execCell.ReadOnly = !enabled;
                    execCell.Enabled = enabled;
                    DataGridViewDisableButtonCell optionCell = (DataGridViewDisableButtonCell)dgvCalcSetting.Rows[ope_no].Cells["colmnOption"];
                    optionCell.Value = Resources.IDS_OPTION;
                    enabled = calcOperation.m_FactNum > 0;
                    if (!calcOperation.Enable)
                    {
                        enabled = false;
                    }

                    optionCell.ReadOnly = !enabled;
                    optionCell.Enabled = enabled;
                    // Repaints the row so the custom disabled cells show their new state at once.
                    dgvCalcSetting.InvalidateRow(ope_no);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CalcSetting.UpdateOperationInfo():" + ex.Message + "\n" + ex.TargetSite);
            }
        }

        /// <summary>
        /// Only leaf entries change anything. A click on an entry that has a submenu is ignored.
        /// The target row and column come from the last cell content click, not from where the menu
        /// was opened.
        /// </summary>
        private void MenuSelEvent(object sender, EventArgs e)
        {
            ToolStripMenuItemWithMeasItemInfo menuItem = (ToolStripMenuItemWithMeasItemInfo)sender;
            if (m_Calculator != null)
            {
                if (!menuItem.HasDropDownItems)
                {
                    SetCalcFactor(menuItem, m_SelectedCalcNo, m_SelectedCalcColmn);
                }
            }
        }

        /// <summary>
        /// Turns a picked menu entry into a CalcFactor and stores it as operand X or Y of the row,
        /// keeping the other operand unchanged. It then writes the entry's info string to the cell,
        /// readies the row's calculation and clears all test results. Any exception is logged to
        /// the console and the rest of the steps are skipped.
        /// </summary>
        private void SetCalcFactor(ToolStripMenuItemWithMeasItemInfo tsmi, int row, int colmn)
        {
            CalcFactor calcFactor = null;
            bool isDefaultImage = true;
            try
            {
                if (m_Calculator != null)
                {
                    CDispSetting.MEAS_ITEM_LIST_ELEMENT itemInfo = tsmi.m_MeasItemInfo[0];
                    // A result entry gets no target, a measurement entry gets the target at its
                    // index, and any other negative index, such as OFF, leaves calcFactor null.
                    if (itemInfo.target_no == CalcFactor.CALC_RESULT_TARGET_NO)
                    {
                        calcFactor = new CalcFactor(null, itemInfo);
                    }
                    else if (itemInfo.target_no >= 0)
                    {
                        calcFactor = new CalcFactor(m_Calculator.m_CommTargets.m_CommTarget[itemInfo.target_no], itemInfo);
                    }

                    CalcOperationBase calcOperation = m_Calculator.GetCalcOperation(row);
                    // For any column other than X, operand 0 is kept and the new factor becomes
                    // operand 1. For the X column, operand 1 is kept and the new factor becomes
                    // operand 0.
                    if (dgvCalcSetting.Columns[colmn].Name != "colmnFactX")
                    {
                        CalcFactor factor = calcOperation.GetFactor(0);
                        m_Calculator.SetCalcFactor(row, factor, calcFactor);
                    }
                    else
                    {
                        CalcFactor factor = calcOperation.GetFactor(1);
                        m_Calculator.SetCalcFactor(row, calcFactor, factor);
                    }

                    DataGridViewButtonCell cell = (DataGridViewButtonCell)dgvCalcSetting.Rows[row].Cells[colmn];
                    // A cleared operand shows an empty cell, and the same text is copied onto the
                    // factor so the factor's later displays match the cell.
                    string text = ((calcFactor != null) ? tsmi.m_InfoString : string.Empty);
                    cell.Value = text;
                    if (calcFactor != null)
                    {
                        calcFactor.m_InfoString = text;
                    }

                    m_Calculator.StandbyCalculation(row, isDefaultImage);
                    // Clears every row, not only this one, and also drops each operation's stored
                    // result.
                    ClearCheckData();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CalcSetting.SetCalcFactor():" + ex.Message + "\n" + ex.TargetSite);
            }
        }

        /// <summary>
        /// Records the clicked cell for later menu picks, then does nothing more for rows whose
        /// operation is missing or not enabled. Because enable can only be true when an operation
        /// exists, m_Calculator is non-null in the branches below.
        /// </summary>
        private void dgvCalcSetting_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            m_SelectedCalcNo = e.RowIndex;
            m_SelectedCalcColmn = e.ColumnIndex;
            bool enable = false;
            CalcOperationBase calcOperation = GetCalcOperation(m_SelectedCalcNo);
            if (calcOperation != null)
            {
                enable = calcOperation.Enable;
            }

            if (!enable)
            {
                return;
            }

            if (e.ColumnIndex == dgvCalcSetting.Columns["colmnFactX"].Index || e.ColumnIndex == dgvCalcSetting.Columns["colmnFactY"].Index)
            {
                // The Y column maps to factor 1 and the X column to factor 0. The modal dialog
                // edits the Calculator directly, and afterwards the cell is refreshed from
                // m_Factor1 or m_Factor2.
                int factNo = ((e.ColumnIndex == dgvCalcSetting.Columns["colmnFactY"].Index) ? 1 : 0);
                CalcItemSetting calcItemSetting = new CalcItemSetting(m_SelectedCalcNo, factNo, m_Calculator);
                calcItemSetting.ShowDialog();
                DataGridViewButtonCell cell = (DataGridViewButtonCell)dgvCalcSetting.Rows[e.RowIndex].Cells[e.ColumnIndex];
                CalcOperationBase calcOperationBase = m_Calculator.m_Operations[m_SelectedCalcNo];
                CalcFactor calcFactor = ((factNo != 0) ? calcOperationBase.m_Factor2 : calcOperationBase.m_Factor1);
                if (calcFactor != null)
                {
                    cell.Value = calcFactor.m_InfoString;
                }
                else
                {
                    cell.Value = string.Empty;
                }
            }
            else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnCalcSelect"].Index)
            {
            }
            else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnExecCheck"].Index)
            {
                // Its result is not used here. A failure only shows up as unchanged test cells.
                ExecCalcCheck(m_SelectedCalcNo);
            }
            else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnOption"].Index)
            {
                ExecOptionSetting(m_SelectedCalcNo);
            }
        }

        /// <summary>
        /// Runs a test computation for one row. It readies the calculation, shows each operand's
        /// current value, runs the operation only when StandbyCalculation reports it ready, and
        /// then shows the result string. Operand cells whose factor is null keep their previous
        /// text. The result is shown even when the operation was not run. Returns false only when
        /// an exception was caught and logged.
        /// </summary>
        private bool ExecCalcCheck(int calc_no)
        {
            bool result = true;
            try
            {
                DataGridViewTextBoxCell testDataXCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[calc_no].Cells["colmnTestDataX"];
                DataGridViewTextBoxCell testDataYCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[calc_no].Cells["colmnTestDataY"];
                DataGridViewTextBoxCell testCalcValueCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[calc_no].Cells["colmnTestCalcValue"];
                bool isDefaultImage = true;
                if (m_Calculator != null)
                {
                    CalcOperationBase calcOperation = m_Calculator.GetCalcOperation(calc_no);
                    bool isReady = m_Calculator.StandbyCalculation(calc_no, isDefaultImage);
                    CalcFactor factor = calcOperation.m_Factor1;
                    if (factor != null)
                    {
                        testDataXCell.Value = factor.GetValueStringEng();
                    }

                    CalcFactor factor2 = calcOperation.m_Factor2;
                    if (factor2 != null)
                    {
                        testDataYCell.Value = factor2.GetValueStringEng();
                    }

                    if (isReady)
                    {
                        calcOperation.ExecOperation(factor, factor2);
                    }

                    bool omit = true;
                    testCalcValueCell.Value = calcOperation.GetResultValueString(isDefaultImage, omit);
                }
            }
            catch (Exception ex)
            {
                result = false;
                Console.WriteLine("CalcSetting.ExecCalcCheck():" + ex.Message + "\n" + ex.TargetSite);
            }

            return result;
        }

        /// <summary>
        /// For each non-null target it opens the connection, sends the data-update item list only
        /// if Open succeeded, and always calls Close afterwards.
        /// </summary>
        private void SetItemList()
        {
            int targetNum = m_Calculator.m_CommTargets.m_TargetNum;
            for (int i = 0; i < targetNum; i++)
            {
                CCommTarget cCommTarget = m_Calculator.m_CommTargets.m_CommTarget[i];
                if (cCommTarget != null)
                {
                    if (cCommTarget.Open())
                    {
                        cCommTarget.SetItemListForDataUpdate();
                    }

                    cCommTarget.Close();
                }
            }
        }

        /// <summary>
        /// Blanks the three test cells of every row and clears each operation's stored result. The
        /// row loop uses m_Calculator without a null check, so callers must have one.
        /// </summary>
        private void ClearCheckData(int calc_no = -1)
        {
            for (int i = 0; i < m_CalcNum; i++)
            {
                DataGridViewTextBoxCell testDataXCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestDataX"];
                DataGridViewTextBoxCell testDataYCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestDataY"];
                DataGridViewTextBoxCell testCalcValueCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[i].Cells["colmnTestCalcValue"];
                testDataXCell.Value = string.Empty;
                testDataYCell.Value = string.Empty;
                testCalcValueCell.Value = string.Empty;
                CalcOperationBase calcOperation = m_Calculator.GetCalcOperation(i);
                if (calcOperation != null)
                {
                    calcOperation.ClearResult();
                }
            }
        }

        /// <summary>
        /// Opens the detail dialog owned by this form. After it closes, the result text is
        /// refreshed only if a result was already shown, so a blank cell stays blank. The cast
        /// allows a null value, which IsNullOrWhiteSpace treats as blank.
        /// </summary>
        private void ExecOptionSetting(int calc_no)
        {
            CalcOperationBase calcOperation = GetCalcOperation(calc_no);
            CalcSettingDetail calcSettingDetail = new CalcSettingDetail(calcOperation);
            calcSettingDetail.ShowDialog(this);
            DataGridViewTextBoxCell testCalcValueCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[calc_no].Cells["colmnTestCalcValue"];
            if (!string.IsNullOrWhiteSpace((string)testCalcValueCell.Value))
            {
                bool isDefaultImage = true;
                testCalcValueCell.Value = calcOperation.GetResultValueString(isDefaultImage, true);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The order matters: the factor communication settings are cleared, rebuilt from the
        /// current operations, and only then is the item list sent to the targets.
        /// </summary>
        private void CalcSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (m_Calculator != null)
            {
                m_Calculator.ClearFactorCommSetting();
                m_Calculator.UpdateFactorCommSetting();
                SetItemList();
            }
        }

        /// <summary>
        /// Draws an icon in place of the save column's header text. If no icon can be loaded, the
        /// header shows text instead. A new ImageList is loaded on every repaint of that header
        /// and disposed after it.
        /// </summary>
        private void dgvCalcSetting_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the save column's header cell is handled, and only when its background is to be
            // painted. Every other cell keeps the default painting.
            if (e.ColumnIndex == dgvCalcSetting.Columns["colmnSaveEnable"].Index && e.RowIndex == -1 && (e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                ImageList imageList = new ImageList();
                int iIcon = 258;
                int iIcon2 = 194;
                bool isLoaded = IconUtility.ImageAddIcon("Shell32.dll", iIcon, imageList);
                if (!isLoaded)
                {
                    isLoaded = IconUtility.ImageAddIcon("Shell32.dll", iIcon2, imageList);
                }

                if (isLoaded)
                {
                    dgvCalcSetting.Columns["colmnSaveEnable"].HeaderText = "";
                    // Only the background parts that were requested are painted before the icon.
                    // The rest, such as the border and the now empty text, is painted over it, and
                    // Handled stops the grid's own painting.
                    DataGridViewPaintParts excludeParts = e.PaintParts & (DataGridViewPaintParts.Background | DataGridViewPaintParts.SelectionBackground);
                    e.Paint(e.ClipBounds, excludeParts);
                    Size size = new Size(16, 16);
                    // Centres the 16x16 icon. A 40x25 cell gives offsets of 12 and 4.
                    int offsetX = (e.CellBounds.Size.Width - size.Width) / 2;
                    int offsetY = (e.CellBounds.Size.Height - size.Height) / 2;
                    Point location = e.CellBounds.Location;
                    location.Offset(offsetX, offsetY);
                    e.Graphics.DrawImage(imageList.Images[0], new Rectangle(location, size));
                    DataGridViewPaintParts paintParts = e.PaintParts & ~excludeParts;
                    e.Paint(e.ClipBounds, paintParts);
                    e.Handled = true;
                }
                else
                {
                    dgvCalcSetting.Columns["colmnSaveEnable"].HeaderText = Resources.IDS_FILE_SAVE;
                }
                imageList.Dispose();
            }
        }

        /// <summary>
        /// Pushes an edited cell value into the Calculator and then redraws the row. It returns
        /// early while columns are still being created, before the constructor has finished, and
        /// for the header row. Label edits are stored without a row refresh. Exceptions are logged
        /// to the console.
        /// </summary>
        private void dgvCalcSetting_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int rowIndex = e.RowIndex;
            if (dgvCalcSetting.Columns["colmnOption"] == null)
            {
                return;
            }

            if (!m_Inisilized)
            {
                return;
            }

            if (rowIndex < 0)
            {
                return;
            }

            try
            {
                CalcOperationBase calcOperation = GetCalcOperation(rowIndex);
                bool updateRow = false;
                bool isRefused = false;
                if (m_Calculator != null)
                {
                    if (e.ColumnIndex == dgvCalcSetting.Columns["colmnLabel"].Index)
                    {
                        DataGridViewTextBoxCell labelCell = (DataGridViewTextBoxCell)dgvCalcSetting.Rows[rowIndex].Cells["colmnLabel"];
                        m_Calculator.SetLabelString(rowIndex, (string)labelCell.Value);
                    }
                    else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnEnableCheck"].Index)
                    {
                        // The cast needs a bool value. dgvCalcSetting_CurrentCellDirtyStateChanged
                        // commits the check box at once, so this runs on the click itself.
                        bool isEnable = (bool)dgvCalcSetting.Rows[rowIndex].Cells["colmnEnableCheck"].Value;
                        // Unchecking is refused when CheckRelation reports the row in use, and the
                        // check is set back (a space key sent to the check box did not reach it
                        // under Mono).
                        if (!isEnable && m_Calculator.CheckRelation(rowIndex))
                        {
                            isRefused = true;
                        }

                        if (!isRefused)
                        {
                            m_Calculator.SetCalcEnable(rowIndex, isEnable);
                            updateRow = true;
                        }
                        else
                        {
                            MessageBox.Show(Resources.IDS_RESULT_OTHER_USE);
                            // Writing true raises this event again with isEnable true, which calls
                            // SetCalcEnable(rowIndex, true) and refreshes the row.
                            dgvCalcSetting.Rows[rowIndex].Cells["colmnEnableCheck"].Value = true;
                        }
                    }
                    else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnSaveEnable"].Index)
                    {
                        bool isSaveEnable = (bool)dgvCalcSetting.Rows[rowIndex].Cells["colmnSaveEnable"].Value;
                        m_Calculator.SetFileSaveEnable(rowIndex, isSaveEnable);
                        updateRow = true;
                    }
                    else if (e.ColumnIndex == dgvCalcSetting.Columns["colmnCalcSelect"].Index)
                    {
                        DataGridViewComboBoxCell calcSelectCell = (DataGridViewComboBoxCell)dgvCalcSetting.Rows[rowIndex].Cells["colmnCalcSelect"];
                        if (calcSelectCell != null)
                        {
                            string opeTypeName = (string)calcSelectCell.Value;
                            Calculator.OpeType opeType = m_Calculator.String2OpeType(opeTypeName);
                            // Only a change to the invalid operation type is tested against
                            // CheckRelation. Changes between valid types are always accepted.
                            if (opeType == Calculator.OpeType.INVALID && m_Calculator.CheckRelation(rowIndex))
                            {
                                isRefused = true;
                            }

                            if (!isRefused)
                            {
                                // Test results are cleared before the operation changes, so no row
                                // keeps a result from the old operation.
                                ClearCheckData();
                                m_Calculator.UpdateOperation(rowIndex, opeType);
                            }
                            else
                            {
                                MessageBox.Show(Resources.IDS_RESULT_OTHER_USE);
                                CalcOperationBase calcOperation2 = GetCalcOperation(rowIndex);
                                int index = calcSelectCell.Items.IndexOf(calcOperation2.m_OperationString);
                                if (index >= 0)
                                {
                                    calcSelectCell.Value = calcOperation2.m_OperationString;
                                    // After the stored name is restored, one DOWN key is sent per
                                    // list position and then ESC. For index 2 the keys are DOWN,
                                    // DOWN, ESC.
                                    for (int i = 0; i < index; i++)
                                    {
                                        SendKeys.Send("{DOWN}");
                                    }

                                    SendKeys.Send("{ESC}");
                                }
                            }

                            // The row is redrawn whether the change was accepted or refused.
                            updateRow = true;
                        }
                    }

                    if (updateRow)
                    {
                        UpdateOperationInfo(rowIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CalcSetting.dgvCalcSetting_CellValueChanged():" + ex.Message + "\n" + ex.TargetSite);
            }
        }

        private void dgvCalcSetting_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
        }

        private void dgvCalcSetting_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.ColumnIndex == dgvCalcSetting.Columns["colmnCalcSelect"].Index)
                {
                    // Sends F4 so the operation drop-down opens as soon as its cell is entered.
                    SendKeys.Send("{F4}");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CaclSetting::dgvMeasValueList_CellEnter():" + ex.Message);
            }
        }

        private void dgvCalcSetting_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            int enableIndex = dgvCalcSetting.Columns["colmnEnableCheck"].Index;
            int saveIndex = dgvCalcSetting.Columns["colmnSaveEnable"].Index;
            int calcSelectIndex = dgvCalcSetting.Columns["colmnCalcSelect"].Index;
            // Check boxes and the operation combo are committed as soon as they become dirty, so
            // CellValueChanged fires on the click or pick instead of when the cell is left.
            if (dgvCalcSetting.IsCurrentCellDirty && (dgvCalcSetting.CurrentCellAddress.X == enableIndex || dgvCalcSetting.CurrentCellAddress.X == saveIndex || dgvCalcSetting.CurrentCellAddress.X == calcSelectIndex))
            {
                dgvCalcSetting.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Cancels the opening of the operand menu when the last cell mouse press was a right
        /// click.
        /// </summary>
        private void fact_menu_Opening(object sender, CancelEventArgs e)
        {
            if (RightClick)
            {
                e.Cancel = true;
            }
        }

        private void dgvCalcSetting_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Reads the global button state at the time of the event rather than the event's own
            // button value.
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                RightClick = true;
            }
            else
            {
                RightClick = false;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. The column order in AddRange sets the column indices, and each column's
        /// Name is the key used by the string lookups elsewhere in this form. Only btnClose and the
        /// grid events are wired here. The form's resource set supplies the header texts and
        /// layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PW_Communicator.CalcSetting));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.tableLayoutPanel_CalcSetting = new System.Windows.Forms.TableLayoutPanel();
            this.dgvCalcSetting = new System.Windows.Forms.DataGridView();
            this.colmnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnEnableCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colmnSaveEnable = new PW_Communicator.DataGridViewDisableCheckBoxColumn();
            this.colmnCalcSelect = new PW_Communicator.DataGridViewDisableComboBoxColumn();
            this.colmnFactX = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.colmnFactY = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.colmnExecCheck = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.colmnTestDataX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnTestDataY = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnTestCalcValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnOption = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.contextMenuStrip_CalcSetting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.aToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uacdcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uacdc1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUacdc1Inst = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUacdc1Max = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUacdc1Min = new System.Windows.Forms.ToolStripMenuItem();
            this.uacdc2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uacdc3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.uacdc0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.umeanToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uacToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.udcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ufbdToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.iToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.temp_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewDisableComboBoxColumn1 = new PW_Communicator.DataGridViewDisableComboBoxColumn();
            this.dataGridViewDisableButtonColumn1 = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn2 = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn3 = new PW_Communicator.DataGridViewDisableButtonColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn3 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.tableLayoutPanel_CalcSetting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalcSetting)).BeginInit();
            this.contextMenuStrip_CalcSetting.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_CalcSetting
            // 
            resources.ApplyResources(this.tableLayoutPanel_CalcSetting, "tableLayoutPanel_CalcSetting");
            this.tableLayoutPanel_CalcSetting.Controls.Add(this.dgvCalcSetting, 0, 0);
            this.tableLayoutPanel_CalcSetting.Controls.Add(this.btnClear, 0, 1);
            this.tableLayoutPanel_CalcSetting.Controls.Add(this.btnClose, 1, 1);
            this.tableLayoutPanel_CalcSetting.Name = "tableLayoutPanel_CalcSetting";
            // 
            // dgvCalcSetting
            // 
            resources.ApplyResources(this.dgvCalcSetting, "dgvCalcSetting");
            this.dgvCalcSetting.AllowUserToAddRows = false;
            this.dgvCalcSetting.AllowUserToDeleteRows = false;
            this.dgvCalcSetting.AllowUserToResizeRows = false;
            this.dgvCalcSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvCalcSetting.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colmnID,
            this.colmnLabel,
            this.colmnEnableCheck,
            this.colmnSaveEnable,
            this.colmnCalcSelect,
            this.colmnFactX,
            this.colmnFactY,
            this.colmnExecCheck,
            this.colmnTestDataX,
            this.colmnTestDataY,
            this.colmnTestCalcValue,
            this.colmnOption});
            this.tableLayoutPanel_CalcSetting.SetColumnSpan(this.dgvCalcSetting, 2);
            this.dgvCalcSetting.Name = "dgvCalcSetting";
            this.dgvCalcSetting.RowHeadersVisible = false;
            // 23 rather than 21: Mono draws no text of the result column's 12-point font in a
            // lower row.
            this.dgvCalcSetting.RowTemplate.Height = 23;
            this.dgvCalcSetting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvCalcSetting.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCalcSetting_CellContentClick);
            this.dgvCalcSetting.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCalcSetting_CellEnter);
            this.dgvCalcSetting.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvCalcSetting_CellMouseDown);
            this.dgvCalcSetting.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvCalcSetting_CellPainting);
            this.dgvCalcSetting.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvCalcSetting_CellValidating);
            this.dgvCalcSetting.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvCalcSetting_CellValueChanged);
            this.dgvCalcSetting.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvCalcSetting_CurrentCellDirtyStateChanged);
            // 
            // colmnID
            // 
            this.colmnID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnID.DefaultCellStyle = dataGridViewCellStyle1;
            this.colmnID.FillWeight = 50F;
            this.colmnID.Frozen = true;
            resources.ApplyResources(this.colmnID, "colmnID");
            this.colmnID.Name = "colmnID";
            this.colmnID.ReadOnly = true;
            this.colmnID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnLabel
            // 
            this.colmnLabel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colmnLabel.FillWeight = 80F;
            resources.ApplyResources(this.colmnLabel, "colmnLabel");
            this.colmnLabel.Name = "colmnLabel";
            this.colmnLabel.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnEnableCheck
            // 
            this.colmnEnableCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colmnEnableCheck.FillWeight = 50F;
            resources.ApplyResources(this.colmnEnableCheck, "colmnEnableCheck");
            this.colmnEnableCheck.Name = "colmnEnableCheck";
            // 
            // colmnSaveEnable
            // 
            this.colmnSaveEnable.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colmnSaveEnable.FillWeight = 30F;
            resources.ApplyResources(this.colmnSaveEnable, "colmnSaveEnable");
            this.colmnSaveEnable.Name = "colmnSaveEnable";
            this.colmnSaveEnable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnCalcSelect
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnCalcSelect.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colmnCalcSelect, "colmnCalcSelect");
            this.colmnCalcSelect.Name = "colmnCalcSelect";
            this.colmnCalcSelect.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnFactX
            // 
            this.colmnFactX.FillWeight = 180F;
            resources.ApplyResources(this.colmnFactX, "colmnFactX");
            this.colmnFactX.Name = "colmnFactX";
            this.colmnFactX.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnFactY
            // 
            this.colmnFactY.FillWeight = 180F;
            resources.ApplyResources(this.colmnFactY, "colmnFactY");
            this.colmnFactY.Name = "colmnFactY";
            this.colmnFactY.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnExecCheck
            // 
            this.colmnExecCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            resources.ApplyResources(this.colmnExecCheck, "colmnExecCheck");
            this.colmnExecCheck.Name = "colmnExecCheck";
            this.colmnExecCheck.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnTestDataX
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnTestDataX.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.colmnTestDataX, "colmnTestDataX");
            this.colmnTestDataX.Name = "colmnTestDataX";
            this.colmnTestDataX.ReadOnly = true;
            this.colmnTestDataX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnTestDataY
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnTestDataY.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.colmnTestDataY, "colmnTestDataY");
            this.colmnTestDataY.Name = "colmnTestDataY";
            this.colmnTestDataY.ReadOnly = true;
            this.colmnTestDataY.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnTestCalcValue
            // 
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.colmnTestCalcValue.DefaultCellStyle = dataGridViewCellStyle5;
            this.colmnTestCalcValue.FillWeight = 140F;
            resources.ApplyResources(this.colmnTestCalcValue, "colmnTestCalcValue");
            this.colmnTestCalcValue.Name = "colmnTestCalcValue";
            this.colmnTestCalcValue.ReadOnly = true;
            this.colmnTestCalcValue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnOption
            // 
            this.colmnOption.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colmnOption.FillWeight = 80F;
            resources.ApplyResources(this.colmnOption, "colmnOption");
            this.colmnOption.Name = "colmnOption";
            this.colmnOption.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // btnClear
            // 
            resources.ApplyResources(this.btnClear, "btnClear");
            this.btnClear.Name = "btnClear";
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // contextMenuStrip_CalcSetting
            // 
            resources.ApplyResources(this.contextMenuStrip_CalcSetting, "contextMenuStrip_CalcSetting");
            this.contextMenuStrip_CalcSetting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aToolStripMenuItem,
            this.bToolStripMenuItem,
            this.cToolStripMenuItem,
            this.dToolStripMenuItem,
            this.toolStripSeparator1,
            this.temp_ToolStripMenuItem});
            this.contextMenuStrip_CalcSetting.Name = "contextMenuStrip_CalcSetting";
            // 
            // aToolStripMenuItem
            // 
            resources.ApplyResources(this.aToolStripMenuItem, "aToolStripMenuItem");
            this.aToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uToolStripMenuItem,
            this.iToolStripMenuItem,
            this.pToolStripMenuItem});
            this.aToolStripMenuItem.Name = "aToolStripMenuItem";
            // 
            // uToolStripMenuItem
            // 
            resources.ApplyResources(this.uToolStripMenuItem, "uToolStripMenuItem");
            this.uToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uacdcToolStripMenuItem,
            this.umeanToolStripMenuItem,
            this.uacToolStripMenuItem,
            this.udcToolStripMenuItem,
            this.ufbdToolStripMenuItem});
            this.uToolStripMenuItem.Name = "uToolStripMenuItem";
            // 
            // uacdcToolStripMenuItem
            // 
            resources.ApplyResources(this.uacdcToolStripMenuItem, "uacdcToolStripMenuItem");
            this.uacdcToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uacdc1ToolStripMenuItem,
            this.uacdc2ToolStripMenuItem,
            this.uacdc3ToolStripMenuItem,
            this.toolStripSeparator2,
            this.uacdc0ToolStripMenuItem});
            this.uacdcToolStripMenuItem.Name = "uacdcToolStripMenuItem";
            // 
            // uacdc1ToolStripMenuItem
            // 
            resources.ApplyResources(this.uacdc1ToolStripMenuItem, "uacdc1ToolStripMenuItem");
            this.uacdc1ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUacdc1Inst,
            this.menuUacdc1Max,
            this.menuUacdc1Min});
            this.uacdc1ToolStripMenuItem.Name = "uacdc1ToolStripMenuItem";
            // 
            // menuUacdc1Inst
            // 
            resources.ApplyResources(this.menuUacdc1Inst, "menuUacdc1Inst");
            this.menuUacdc1Inst.Name = "menuUacdc1Inst";
            // 
            // menuUacdc1Max
            // 
            resources.ApplyResources(this.menuUacdc1Max, "menuUacdc1Max");
            this.menuUacdc1Max.Name = "menuUacdc1Max";
            // 
            // menuUacdc1Min
            // 
            resources.ApplyResources(this.menuUacdc1Min, "menuUacdc1Min");
            this.menuUacdc1Min.Name = "menuUacdc1Min";
            // 
            // uacdc2ToolStripMenuItem
            // 
            resources.ApplyResources(this.uacdc2ToolStripMenuItem, "uacdc2ToolStripMenuItem");
            this.uacdc2ToolStripMenuItem.Name = "uacdc2ToolStripMenuItem";
            // 
            // uacdc3ToolStripMenuItem
            // 
            resources.ApplyResources(this.uacdc3ToolStripMenuItem, "uacdc3ToolStripMenuItem");
            this.uacdc3ToolStripMenuItem.Name = "uacdc3ToolStripMenuItem";
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // uacdc0ToolStripMenuItem
            // 
            resources.ApplyResources(this.uacdc0ToolStripMenuItem, "uacdc0ToolStripMenuItem");
            this.uacdc0ToolStripMenuItem.Name = "uacdc0ToolStripMenuItem";
            // 
            // umeanToolStripMenuItem
            // 
            resources.ApplyResources(this.umeanToolStripMenuItem, "umeanToolStripMenuItem");
            this.umeanToolStripMenuItem.Name = "umeanToolStripMenuItem";
            // 
            // uacToolStripMenuItem
            // 
            resources.ApplyResources(this.uacToolStripMenuItem, "uacToolStripMenuItem");
            this.uacToolStripMenuItem.Name = "uacToolStripMenuItem";
            // 
            // udcToolStripMenuItem
            // 
            resources.ApplyResources(this.udcToolStripMenuItem, "udcToolStripMenuItem");
            this.udcToolStripMenuItem.Name = "udcToolStripMenuItem";
            // 
            // ufbdToolStripMenuItem
            // 
            resources.ApplyResources(this.ufbdToolStripMenuItem, "ufbdToolStripMenuItem");
            this.ufbdToolStripMenuItem.Name = "ufbdToolStripMenuItem";
            // 
            // iToolStripMenuItem
            // 
            resources.ApplyResources(this.iToolStripMenuItem, "iToolStripMenuItem");
            this.iToolStripMenuItem.Name = "iToolStripMenuItem";
            // 
            // pToolStripMenuItem
            // 
            resources.ApplyResources(this.pToolStripMenuItem, "pToolStripMenuItem");
            this.pToolStripMenuItem.Name = "pToolStripMenuItem";
            // 
            // bToolStripMenuItem
            // 
            resources.ApplyResources(this.bToolStripMenuItem, "bToolStripMenuItem");
            this.bToolStripMenuItem.Name = "bToolStripMenuItem";
            // 
            // cToolStripMenuItem
            // 
            resources.ApplyResources(this.cToolStripMenuItem, "cToolStripMenuItem");
            this.cToolStripMenuItem.Name = "cToolStripMenuItem";
            // 
            // dToolStripMenuItem
            // 
            resources.ApplyResources(this.dToolStripMenuItem, "dToolStripMenuItem");
            this.dToolStripMenuItem.Name = "dToolStripMenuItem";
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // temp_ToolStripMenuItem
            // 
            resources.ApplyResources(this.temp_ToolStripMenuItem, "temp_ToolStripMenuItem");
            this.temp_ToolStripMenuItem.Name = "temp_ToolStripMenuItem";
            // 
            // dataGridViewDisableComboBoxColumn1
            // 
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewDisableComboBoxColumn1.DefaultCellStyle = dataGridViewCellStyle6;
            resources.ApplyResources(this.dataGridViewDisableComboBoxColumn1, "dataGridViewDisableComboBoxColumn1");
            this.dataGridViewDisableComboBoxColumn1.Name = "dataGridViewDisableComboBoxColumn1";
            this.dataGridViewDisableComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn1
            // 
            this.dataGridViewDisableButtonColumn1.FillWeight = 130F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn1, "dataGridViewDisableButtonColumn1");
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            this.dataGridViewDisableButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn2
            // 
            this.dataGridViewDisableButtonColumn2.FillWeight = 130F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn2, "dataGridViewDisableButtonColumn2");
            this.dataGridViewDisableButtonColumn2.Name = "dataGridViewDisableButtonColumn2";
            this.dataGridViewDisableButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn3
            // 
            this.dataGridViewDisableButtonColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn3, "dataGridViewDisableButtonColumn3");
            this.dataGridViewDisableButtonColumn3.Name = "dataGridViewDisableButtonColumn3";
            this.dataGridViewDisableButtonColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewButtonColumn1
            // 
            this.dataGridViewButtonColumn1.FillWeight = 130F;
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            // 
            // dataGridViewButtonColumn2
            // 
            this.dataGridViewButtonColumn2.FillWeight = 130F;
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            this.dataGridViewButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewButtonColumn3
            // 
            this.dataGridViewButtonColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            resources.ApplyResources(this.dataGridViewButtonColumn3, "dataGridViewButtonColumn3");
            this.dataGridViewButtonColumn3.Name = "dataGridViewButtonColumn3";
            // 
            // CalcSetting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_CalcSetting);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalcSetting";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CalcSetting_FormClosing);
            this.tableLayoutPanel_CalcSetting.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvCalcSetting)).EndInit();
            this.contextMenuStrip_CalcSetting.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
