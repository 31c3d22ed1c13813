/*
 * Shows a dialog for choosing which measurement values are saved to CSV for each channel, with one
 * tab per measurement group and, inside it, a grid of check lists with one row per item and one
 * column per channel. The constructor builds a separate target object from the one passed in,
 * copies the current CSV save items and harmonic-order range into it, and then builds every tab
 * through MakeSaveItemList and MakeSaveItemListGrp. Each tab is named by its group number, and the
 * check handlers use that name plus a box's cell position to find the item and channel to update.
 * After each change the total-count label and that tab's title are refreshed. UpdateSaveSetting
 * applies the harmonic-order range, which the Option button's dialog can replace.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    public partial class CsvSaveMeasItemSetting : Form
    {
        /// <summary>
        /// All edits in this form are written to this object, not to the target passed to the
        /// constructor; every use casts it to CPw6001.
        /// </summary>
        public CCommTarget m_CommTarget;
        /// <summary>
        /// Indexed by group number, with m_MeasItemGroupNum entries; entries for groups with no
        /// items stay null. Each filled entry is a one-column, two-row panel with the channel
        /// header panel in row 0 and the scrollable item list in row 1.
        /// </summary>
        private TableLayoutPanelEx[] m_MeasItemGroupPanel;
        private int m_MeasItemGroupNum;//計測器機能代表値の数(電流、電力、積算等の項目数)

        /// <summary>
        /// Total number of selected save items as last read by UpdateSaveItemNum; it is what
        /// lblSelectedItemNum shows.
        /// </summary>
        private int m_SaveItemNum;

        /// <summary>
        /// The CPw6001 casts run outside any try, so a target of another type makes construction
        /// throw. The comm setting, save items and harmonic range must be set on m_CommTarget
        /// before MakeSaveItemList, because the tables are built from them.
        /// </summary>
        public CsvSaveMeasItemSetting(CCommTarget target)
        {
            InitializeComponent();
            // 登録済データを待避
            m_CommTarget = MainWindow.CreateCommTargetLookModel(target, true);
            m_CommTarget.SetCommSetting(target.m_CommSetting, true);
            ((CPw6001)m_CommTarget).SetMeasItems_Pw6001(((CPw6001)target).m_MeasCSVSaveItems_Pw6001);
            ((CPw6001)m_CommTarget).m_HarmOrd_CSVSaveSetting = ((CPw6001)target).m_HarmOrd_CSVSaveSetting;

            // 計測器機能代表値の数
            m_MeasItemGroupNum = ((CPw6001)m_CommTarget).GetGroupNum_Pw6001();
            // Sized once here; MakeSaveItemList fills only the slots of groups that have items.
            m_MeasItemGroupPanel = new TableLayoutPanelEx[m_MeasItemGroupNum];

            MakeSaveItemList();
        }

        /// <summary>
        /// With no tab page present, SelectedTab is null and this throws; int.Parse relies on
        /// MakeSaveItemList having used the group number as each page's name.
        /// </summary>
        private int GetSelectedGroupNo()
        {
            // Each tab is named by its group number, since groups with no items get no tab.
            return int.Parse(this.tabconCsvSaveMeasItemSetting.SelectedTab.Name);
        }

        /// <summary>
        /// Appends "&lt;info&gt;" to the current caption, so calling it twice would append the
        /// target information twice; MakeSaveItemList calls it once per build.
        /// </summary>
        private void SetTitleBar()
        {
            if (m_CommTarget != null)
            {
                this.Text += "<" + m_CommTarget.m_InformationString + ">";
            }
        }

        #region CSV保存項目設定表示　テーブル生成
        /// <summary>
        /// CSV保存項目設定表示　テーブル生成
        /// </summary>
        private void MakeSaveItemList()
        {
            // With no target, the method returns before SetTitleBar and SuspendLayout, leaving the
            // form with no tabs.
            try
            {
                if (m_CommTarget == null)
                {
                    return;
                }

                SetTitleBar();

                this.SuspendLayout();
                // タブのクリア
                this.tabconCsvSaveMeasItemSetting.TabPages.Clear();

                //全ての計測項目分ループ
                for (int i = 0; i < m_MeasItemGroupNum; i++)
                {
                    // Groups with zero or fewer items get neither a tab nor a panel, so their
                    // array slot stays null and tab names can skip numbers.
                    if (((CPw6001)m_CommTarget).GetGroupItemNum_Pw6001(i) <= 0)
                    {
                        //計測機能項目にない項目
                        continue;
                    }
                    //　項目名のタブタイトル挿入
                    
                    this.tabconCsvSaveMeasItemSetting.TabPages.Add(i.ToString(), MakeTabTitle(i));

                    // TabPages.Add(key, text) sets the page Name to the key, which is why the page
                    // can be looked up by i.ToString() here and in chklstbss_ItemCheck.
                    m_MeasItemGroupPanel[i] = new TableLayoutPanelEx();
                    this.tabconCsvSaveMeasItemSetting.TabPages[i.ToString()].Controls.Add(m_MeasItemGroupPanel[i]);

                    // Whenever the group panel is resized, the header column widths are copied
                    // again from the list, keeping channel labels over their columns.
                    m_MeasItemGroupPanel[i].SizeChanged += new EventHandler(this.CsvSaveMeasItemSetting_SizeChanged);
            
                    m_MeasItemGroupPanel[i].Dock = DockStyle.Fill;
                    m_MeasItemGroupPanel[i].ColumnCount = 1;
                    m_MeasItemGroupPanel[i].RowCount = 2;
                    //列ヘッダ
                    TableLayoutPanelEx headpanel = new TableLayoutPanelEx();
                    m_MeasItemGroupPanel[i].Controls.Add(headpanel, 0, 0);
                    //リスト
                    TableLayoutPanelEx basePanel = new TableLayoutPanelEx();
                    // AdjustLayaut, MakeSaveItemListGrp, basePanel_MouseEnter and SetAllItemState
                    // all fetch these two panels by cell position (0,0) and (0,1), so the
                    // positions must not change.
                    m_MeasItemGroupPanel[i].Controls.Add(basePanel, 0, 1);
                    //表示する計測項目のリスト生成
                    MakeSaveItemListGrp(i);
                }


                //　データ保存項目数表示
                UpdateSaveItemNum();

                // タブタイトルに保存項目数を書く
                TabListHeaderText_ReDraw();
            }
            catch (Exception ex)       //−−−−　エラー発生
            {
                // Any exception is only written to the console and swallowed, so a failure partway
                // leaves the tabs built so far and skips the count and title updates.
                Console.WriteLine("{0}: {1}", "CsvSaveMeasItemSetting.MakeSaveItemList", ex.Message);
            }
            finally
            {
                // Runs even after an exception, so the layout suspended above is always resumed.
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// Does nothing unless both the header and the list panel are present, which also covers a
        /// SizeChanged event raised before they are added.
        /// </summary>
        private void AdjustLayaut(TableLayoutPanelEx grp_panel)
        {
            TableLayoutPanelEx headpanel = (TableLayoutPanelEx)grp_panel.GetControlFromPosition(0, 0);
            TableLayoutPanelEx basePanel = (TableLayoutPanelEx)grp_panel.GetControlFromPosition(0, 1);
            if (headpanel == null)
            {
                return;
            }
            if (basePanel == null)
            {
                return;
            }

            //列
            int[] basePanelcols = basePanel.GetColumnWidths();
            for (int j = 0; j < basePanel.ColumnCount; j++)
            {
                // Each header column is set to an absolute width one pixel less than the matching
                // list column, e.g. a 120-pixel list column gives a 119-pixel header column.
                headpanel.SetColumnStyle(j, SizeType.Absolute, basePanelcols[j] - 1);
            }
        }

        /// <summary>
        /// The sender is the group panel registered in MakeSaveItemList, so the cast holds only for
        /// that subscription.
        /// </summary>
        private void CsvSaveMeasItemSetting_SizeChanged(object sender, EventArgs e)
        {
            TableLayoutPanelEx grp_panel = (TableLayoutPanelEx)sender;
            AdjustLayaut(grp_panel);
        }

        /// <summary>
        /// Gives focus to the scrollable list panel of the visible tab when the pointer enters it;
        /// the group comes from the selected tab, not from the sender.
        /// </summary>
        private void basePanel_MouseEnter(object sender, EventArgs e)
        {
            int selgno = GetSelectedGroupNo();
            ((TableLayoutPanelEx)m_MeasItemGroupPanel[selgno].GetControlFromPosition(0, 1)).Focus();
        }

       

        /// <summary>
        /// CSV保存項目設定表示　テーブル生成
        /// </summary>
        /// <param name="grp">グループ番号</param>
        private void MakeSaveItemListGrp(int grp)
        {
            #region 以下の内容でテーブル作成する
            // 0列目：項目名表示　他：保存設定用CheckedListBox
            // 0行目：CH#表示　　1行目以降：項目分
            //     |CH1　　|CH2　..　
            //-----+----------------
            // CH# | #1     #2      
            //-----|---------..---------
            //U rms| 
            //-----|---------..---------
            //I rms|
            #endregion
            int i = 0;
            try
            {
                // Expects MakeSaveItemList to have already created this group's panel with its
                // header and list children.
                TableLayoutPanelEx grp_panel = m_MeasItemGroupPanel[grp];

                TableLayoutPanelEx headpanel = (TableLayoutPanelEx)grp_panel.GetControlFromPosition(0, 0);
                TableLayoutPanelEx basePanel = (TableLayoutPanelEx)grp_panel.GetControlFromPosition(0, 1);

                basePanel.MouseEnter += new EventHandler(basePanel_MouseEnter);

                // 表示行数=項目数+1
                int itemnum = ((CPw6001)m_CommTarget).GetMeasItemNum_Pw6001(grp);

                // Dropping the column count to zero first clears the existing column layout before
                // the channel-based count is applied.
                headpanel.ColumnCount = 0;
                basePanel.ColumnCount = 0;

                headpanel.ColumnCount = m_CommTarget.m_ChNum + 1;
                basePanel.ColumnCount = m_CommTarget.m_ChNum + 1;

                headpanel.RowCount = 1;
                // One row per measurement item plus one extra; item i sits in row i, because the
                // channel captions live in the separate header panel.
                basePanel.RowCount = itemnum + 1;

                headpanel.Controls.Clear();
                basePanel.Controls.Clear();

                headpanel.Dock = DockStyle.Fill;
                basePanel.Dock = DockStyle.Fill;
                basePanel.AutoScroll = true;

                basePanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                int j;

                //最初の列は20%
                float fix20 = 20.0f;
                basePanel.SetColumnStyle(0, SizeType.Percent, fix20);

                // The remaining 80 percent is split evenly over the channels, e.g. 6 channels give
                // 80 / 6 ≈ 13.33 percent each; with zero channels the loop below never runs.
                float partConst = (100.0f - fix20) / m_CommTarget.m_ChNum;

                for (j = 1; j < basePanel.ColumnCount; j++)
                {
                    Label label = new Label();
                    // Header column j labels channel j - 1, since column 0 is the item-name
                    // column.
                    label.Text = m_CommTarget.GetMeasItemChLabel(j - 1, false);

                    label.Anchor = AnchorStyles.Bottom;
                    label.TextAlign = ContentAlignment.BottomCenter;

                    headpanel.Controls.Add(label, j, 0);
                    basePanel.SetColumnStyle(j, SizeType.Percent, partConst);
                    
                }
                // Fixes the header row of the group panel at 35 pixels and the header panel's own
                // row at 30.
                grp_panel.SetRowStyle(0, SizeType.Absolute, 35);
                headpanel.SetRowStyle(0, SizeType.Absolute, 30);

               


                for (i = 0; i < itemnum; i++)
                {
                    Label label = new Label();
                    CMeasItem mi = ((CPw6001)m_CommTarget).GetMeasItem_Pw6001(grp, i);
                    label.Text = mi.m_DispLabel;

                    j = 0;
                    basePanel.Controls.Add(label, j, i);
                    label.Anchor = AnchorStyles.Left | AnchorStyles.Right;


                    // Base height per data-type line: 18 pixels when the item has fewer than 4
                    // data types, otherwise 16.
                    float cheight = mi.m_DataTypeNum < 4 ? 18.0f : 16.0f; 

                    // 表示CH数＋１行目
                    for (j = 1; j < basePanel.ColumnCount; j++)
                    {
                        int ch = j - 1;
                        // Only channels the item actually has get a check list; higher channel
                        // columns stay empty, which SetAllItemState treats as unchecked.
                        if (mi != null && mi.m_ChNum > ch)
                        {
                            // For these two items only channel indexes 10 and 11 get a check list,
                            // and every other channel cell is left empty.
                            if (
                                mi.m_DispLabel == "Uunb" || 
                                mi.m_DispLabel == "Iunb")
                            {
                                if (ch != 10 && ch != 11)
                                {
                                    continue;
                                }
                                Console.WriteLine("");
                            }
                            //　設定の行数を調べて、保存設定用CheckedListBoxを表に貼付け
                            CheckedListBox chklstbs = new CheckedListBox();

                            chklstbs.IntegralHeight = false;
                            //　保存データ名（Vdc vac,
                            for (int dt = 0; dt < mi.m_DataTypeNum; dt++)
                            {
                                // One list entry per data type, so the entry index equals the
                                // data-type index that chklstbss_ItemCheck later passes as
                                // e.Index.
                                chklstbs.Items.Insert(dt, mi.GetDataTypeString(dt, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.TYPE_OF_LIST));

                                //チェック有無を設定する
                                CheckState state = mi.GetSaveSetting(ch, dt);
                                chklstbs.SetItemCheckState(dt, state);
                            }

                            basePanel.Controls.Add(chklstbs, j, i);
                            // The handler is attached only after the initial check states are set,
                            // so loading the stored settings does not write them back through
                            // UpdateSaveSetting.
                            chklstbs.ItemCheck += new ItemCheckEventHandler(this.chklstbss_ItemCheck);


                            chklstbs.CheckOnClick = true;
                            chklstbs.Dock = DockStyle.Fill;

                            chklstbs.BackColor = SystemColors.Window;

                            // With a single channel (two columns) the list shows its entries in
                            // 80-pixel columns, which is why the row height below is halved for
                            // such items.
                            if (basePanel.ColumnCount == 2)
                            {
                                chklstbs.Dock = DockStyle.Fill;
                                chklstbs.MultiColumn = true;
                                chklstbs.ColumnWidth = 80;
                            }

                        }
                    }
                    if (mi.m_DataTypeNum != 0)
                    {
                        //データ種類数分の高さにする
                        cheight = cheight * mi.m_DataTypeNum;
                    }
                    // Worked heights: 2 types with several channels give 18*2+6 = 42; 5 types give
                    // 16*5 = 80; with one channel, 3 types give 18*3/2 = 27 and 1 type gives 18*2
                    // = 36.
                    if (basePanel.ColumnCount == 2)
                    {
                        if (mi.m_DataTypeNum > 1)
                        {
                            cheight = cheight / 2;
                        }
                        else
                        {
                            cheight = cheight * 2;
                        }
                    }
                    else if (mi.m_DataTypeNum < 3)
                    {
                        cheight = cheight + 6.0f;
                    }

                    basePanel.SetRowStyle(i, SizeType.Absolute, cheight);
                   
                }
                //列幅を調整する
                int[] basepanelcols = basePanel.GetColumnWidths();
                for (j = 0; j < basePanel.ColumnCount; j++)
                {
                    // Same alignment as AdjustLayaut, done once here because SizeChanged may not
                    // fire after the columns are built.
                    headpanel.SetColumnStyle(j, SizeType.Absolute, basepanelcols[j] - 1);
                }
            }
            catch (Exception ex)      //−−−−　エラー発生
            {
                Console.WriteLine("{0}: {1}", "CsvSaveMeasItemSetting.MakeSaveItemList", ex.Message);
            }

            return;
        }

        /// <summary>
        /// 設定データの更新（LISTボックスクリック)
        /// </summary>
        private void chklstbss_ItemCheck(object sender, ItemCheckEventArgs e)
        {
           // Raised before the box's state changes, so the new state has to be read from
           // e.NewValue rather than from the box.
           CheckedListBox chkbox = (CheckedListBox)sender;
            try
            {
                
                TableLayoutPanelCellPosition cellpos = ((TableLayoutPanel)chkbox.Parent).GetCellPosition(chkbox);
                // The group is taken from the selected tab, which is the tab holding the box that
                // was clicked or set.
                int gno = GetSelectedGroupNo();

                //列は0列目が項目名のため-1する
                int brow = cellpos.Row;
                // Row equals the item index in the group and column minus one equals the channel,
                // matching how MakeSaveItemListGrp placed the box.
                int bcol = cellpos.Column - 1;



                if (m_CommTarget != null)
                {
                    CMeasItem mi = ((CPw6001)m_CommTarget).GetMeasItem_Pw6001(gno, brow);
                    // e.Index is the data-type index, because list entries were inserted in
                    // data-type order.
                    UpdateSaveSetting(mi, bcol, e.Index, e.NewValue);
                    UpdateSaveItemNum();

                    // Only this group's tab title is rebuilt, because a check changes only this
                    // group's count and the overall total.
                    this.tabconCsvSaveMeasItemSetting.TabPages[gno.ToString()].Text = MakeTabTitle(gno);
                    chkbox.ClearSelected();
                }

            }
            catch (Exception ex)       //−−−−　エラー発生
            {
                Console.WriteLine("{0}: {1}", "CsvSaveMeasItemSetting.chklstbss_ItemCheckU", ex.Message);
            }
           
        }

        
        #endregion

        #region CSV保存項目設定内の値を更新
        /// <summary>
        /// CSV保存項目設定内の値を更新
        /// </summary>
        /// <param name="meas_item"></param>
        /// <param name="ch"></param>
        /// <param name="type"></param>
        /// <param name="update_chk_state"></param>
        private void UpdateSaveSetting(CMeasItem  meas_item, int ch, int type, CheckState update_chk_state)
        { 
            // Sets the save flag for one item, channel and data type, and for harmonic items
            // (m_MaxOrd > 0) also sets per-order flags from the current harmonic range.
            HARM_ORD_RANGE ord_sel = ((CPw6001)m_CommTarget).m_HarmOrd_CSVSaveSetting;

            // 全体のチェック
            meas_item.SetSaveSetting(update_chk_state, ch, type);

            // 高調波該当回数、Filter設定があったら、該当回数分もチェック
            if (meas_item.m_MaxOrd > 0)
            {
                // Example: lower_limit 0, lower 2, upper 6, EVEN, new state Checked gives orders
                // 0–1 unchecked, 2, 4 and 6 checked, 3 and 5 unchecked, and 7 up to upper_limit
                // unchecked. If sel matches none of the three modes, ord stays at lower and the
                // final loop unchecks everything from lower up to upper_limit.
                uint ord = ord_sel.lower_limit;
                // ０次 ～ lower
                for (; ord < ord_sel.lower; ++ord)
                {
                    // 未チェック
                    meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)ord);
                }
                // ALL
                if(ord_sel.sel== HARM_ORD_RANGE.ORD_SEL.ORD_ALL)
                {
                    // lower～upper
                    for (; ord <= ord_sel.upper; ++ord)
                    {
                        // 指定回数
                        meas_item.SetSaveSettingOrd(update_chk_state, ch, type, (int)ord);
                    }
                }
                // EVEN
                else if(ord_sel.sel== HARM_ORD_RANGE.ORD_SEL.ORD_EVEN)
                {
                    // lower～upper
                    for (; ord <= ord_sel.upper; ++ord)
                    {
                        // Even orders take the new state and odd orders are cleared; the ODD
                        // branch below does the reverse.
                        CheckState sel = 0==(ord % 2) ? update_chk_state : CheckState.Unchecked;
                        // 指定回数
                        meas_item.SetSaveSettingOrd(sel, ch, type, (int)ord);
                    }
                }
                // ODD
                else if(ord_sel.sel== HARM_ORD_RANGE.ORD_SEL.ORD_ODD)
                {
                    // lower～upper
                    for (; ord <= ord_sel.upper; ++ord)
                    {
                        CheckState sel = 0 != (ord % 2) ? update_chk_state : CheckState.Unchecked;
                        // 指定回数
                        meas_item.SetSaveSettingOrd(sel, ch, type, (int)ord);
                    }
                }
                // upper～upper_limit
                for (; ord <= ord_sel.upper_limit; ++ord)
                {
                    // 未チェック
                    meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)ord);

                }
            }

            return;
        }

        #endregion

        #region CSV保存項目設定表示　保存する項目数　更新
        /// <summary>
        /// CSV保存項目設定表示　保存する項目数　更新
        /// </summary>
        private void UpdateSaveItemNum()
        {
            // The parameterless overload gives the total across all groups, while MakeTabTitle
            // uses the per-group overload.
            if (m_CommTarget != null)
            {
                // 保存する項目数　取得
                m_SaveItemNum = ((CPw6001)m_CommTarget).GetMeasDataCsvItemNum_Pw6001( );
            }
            else
            {
                m_SaveItemNum = 0;
            }

            // 保存する項目数　表示
            this.lblSelectedItemNum.Text = m_SaveItemNum.ToString();
        }
        #endregion

        #region 項目設定タブ タブの題名生成 & ヘッダ再生成 　MakeTabTitle & TabListHeaderText_ReDraw

        /// <summary>
        /// 項目設定タブ タブの題名生成
        /// </summary>
        /// <param name="grp">グループ番号</param>
        /// <returns></returns>
        private string MakeTabTitle(int grp)
        {
            // Produces the group label followed by its selected count in parentheses, e.g. a count
            // of 12 gives "(12)" after the label; without a target it returns an empty string.
            string title = string.Empty;
            if (m_CommTarget != null)
            {
                int cnt = ((CPw6001)m_CommTarget).GetMeasDataCsvItemNum_Pw6001(grp);
                title = ((CPw6001)m_CommTarget).GetGroupLabal_Pw6001(grp) + "(" + cnt + ")";
            }

            return title;

        }

        /// <summary>
        /// 項目設定タブ タブの題名を更新
        /// </summary>
        private void TabListHeaderText_ReDraw()
        {
            // Each page name is parsed back to its group number, so this relies on the names set
            // in MakeSaveItemList.
            foreach (TabPage page in this.tabconCsvSaveMeasItemSetting.TabPages)
            {
                page.Text = MakeTabTitle(int.Parse(page.Name));
            }
        }
        #endregion


#region チェックリストボックス　全クリア
        /// <summary>
        /// チェックリストボックスの設定値を全部、削除/選択
        /// </summary>

        private void SetAllItemState(CheckState state)
        {
            // Applies one state to every data type of every item and channel on the visible tab
            // only; other groups are untouched.
            try
            {
                int selno = GetSelectedGroupNo();
                TableLayoutPanel panel = null;
                // Guards against a tab name outside the panel array, in which case nothing is
                // changed.
                if (selno < m_MeasItemGroupPanel.GetLength(0))
                {
                    panel = (TableLayoutPanelEx)m_MeasItemGroupPanel[selno].GetControlFromPosition(0, 1);
                }

                if (panel != null)
                {
                    //全ての計測項目分ループ
                    for (int row = 0; row < panel.RowCount; row++)
                    {
                        for (int col = 1; col < panel.ColumnCount; col++)
                        {
                            int brow = row;
                            int bcol = col - 1;
                            // Cells left empty by MakeSaveItemListGrp return null here, and those
                            // settings are forced to Unchecked below.
                            CheckedListBox chklstbs = (CheckedListBox)panel.GetControlFromPosition(col, row);
                            CMeasItem mi = ((CPw6001)m_CommTarget).GetMeasItem_Pw6001(selno, brow);
                            if (mi != null && mi.m_ChNum > bcol)
                            {
                                for (int dt = 0; dt < mi.m_DataTypeNum; dt++)
                                {
                                    if (chklstbs != null && chklstbs.Enabled)
                                    {
                                        mi.SetSaveSetting(state, bcol, dt);
                                        // A state change made here raises ItemCheck, so
                                        // chklstbss_ItemCheck also runs, applying the
                                        // harmonic-order range and refreshing the count label and
                                        // tab title.
                                        chklstbs.SetItemCheckState(dt, state);
                                    }
                                    else
                                    {
                                        // CheckedListBoxが無い場合は未チェック状態とする
                                        mi.SetSaveSetting(CheckState.Unchecked, bcol, dt);
                                    }
                                }
                            }

                        }
                    }
                }
            }
            catch (Exception ex)       //−−−−　エラー発生
            {
                Console.WriteLine("{0}: {1}", "CsvSaveMeasItemSetting.SetAllItemState", ex.Message);
            }
        }

        /// <summary>
        /// Wired in the designer to the deselect-all button; btnAllChselct_Click below does the
        /// same with Checked.
        /// </summary>
        private void btnAllItemDeselect_Click(object sender, EventArgs e)
        {
            SetAllItemState(CheckState.Unchecked);
        }

        private void btnAllChselct_Click(object sender, EventArgs e)
        {
            SetAllItemState(CheckState.Checked);
        }



#endregion

       
        #region フォームコントロールイベント
        //---------------------------　ここから下にフォームコントロールイベント
     
        /// <summary>
        /// 高調波次数オプションボタンクリック
        /// </summary>
        private void btnOption_Click(object sender, EventArgs e)
        {
            // On OK, only the stored range is replaced; already stored per-order flags are not
            // recomputed, and the new range takes effect on later checks through
            // UpdateSaveSetting.
            HarmListOption option = new HarmListOption(((CPw6001)m_CommTarget).m_HarmOrd_CSVSaveSetting);
            option.Text = PW_Communicator.Properties.Resources.IDS_HARMLISTOPTION;
            if (option.ShowDialog(this) == DialogResult.OK)
            {
                ((CPw6001)m_CommTarget).m_HarmOrd_CSVSaveSetting = option.m_HarmOrd;
            }
        }

        #endregion

        private void CsvSaveMeasItemSetting_Load(object sender, EventArgs e)
        {
            try
            {
                this.Enabled = false;
                // For models whose name starts with "PW6001", every tab from index 1 on is
                // selected once and then the first tab is selected again. That way each page is
                // shown once and its panels get laid out while the form is disabled.
                if (m_CommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                {
                    for (int i = 1; i < this.tabconCsvSaveMeasItemSetting.TabCount; i++)
                    {
                        this.tabconCsvSaveMeasItemSetting.SelectedIndex = i;
                    }
                    this.tabconCsvSaveMeasItemSetting.SelectedIndex = 0;
                }
            }
            catch (Exception ex)       //−−−−　エラー発生
            {
                Console.WriteLine("{0}: {1}", "CsvSaveMeasItemSetting.CsvSaveMeasItemSetting_Load", ex.Message);
            }
            finally
            {
                // Re-enabled in finally, so an exception during the tab pass does not leave the
                // dialog unusable.
                this.Enabled = true;
            }
        }
    }
}
