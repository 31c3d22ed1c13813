/*
 * Builds a dialog in which the user picks which measurement values are saved, for each measurement
 * group, channel and data type. The constructor prepares m_CommTarget from the given target.
 * MakeSaveItemList then replaces the designer tabs with one tab per non-empty group; each tab
 * holds a header panel of channel labels above a grid with one CheckedListBox per item and
 * channel. Every check change goes through chklstbss_ItemCheck into UpdateSaveSetting, which is
 * the one place that writes save flags, including per-harmonic-order flags, into CMeasItem; the
 * handler then refreshes the total count and the tab title. Three things together tell which item
 * and channel a list belongs to: the selected tab, the m_GrpNo2TabNo map and the list's grid cell
 * position.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using HIOKI_PWlink;

namespace PW_Communicator
{
    // 保存項目選択フォームクラス
    public partial class SaveItemSetting : Form
    {
        /// <summary>保存項目選択フォームクラス</summary>
        public SaveItemSetting(CCommTarget target, bool called_by_instrument_setting = false)
        {
            // The designer tab pages created here are all cleared by MakeSaveItemList, so tabs
            // added in the designer never reach the user.
            InitializeComponent();

            // Any exception during setup is only written to the console, so the form can still
            // open with m_CommTarget or the group panel array left null; later methods check
            // m_CommTarget for null for this reason.
            try
            {
                // USBで取得される測定項目名称の文字列が変わるのを吸収
                target.NormalizeSaveSetting(); //保存項目をモデルに依存しない文字列表現に変換する
                // From here on the form reads and writes m_CommTarget, not the target parameter.
                // The choices made in the dialog end up in this public field's measurement items.
                this.m_CommTarget = MainWindow.CreateCommTargetLookModel(target, true);

                // Stored before MakeSaveItemList runs, so that IsMeasItemEntryTarget and
                // IsMeasItemEnable see which caller opened the form while the grids are built.
                m_CalldByInstrumentSetting = called_by_instrument_setting;
                // PreProcess4SaveItemSetting runs twice: with type 0 before the communication
                // setting and measurement items are copied from target, and with type 1 after that
                // copy. The order of these calls is part of the setup.
                int processType = 0;
                m_CommTarget.PreProcess4SaveItemSetting(called_by_instrument_setting, processType);

                this.m_CommTarget.SetCommSetting(target.m_CommSetting, true);
                this.m_CommTarget.SetMeasItems(target.m_MeasItems);

                processType = 1;
                m_CommTarget.PreProcess4SaveItemSetting(called_by_instrument_setting, processType);

                // 測定項目群を求める
                m_MeasItemGroupNum = m_CommTarget.GetGroupNum();
                // The array must exist before MakeSaveItemList, which fills one slot per group
                // that has items. Slots of empty groups stay null.
                m_MeasItemGroupPanel = new TableLayoutPanelEx[m_MeasItemGroupNum];
                // 保存項目リスト作成
                MakeSaveItemList();
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.SaveItemSetting: {0}", ex.Message);
            }
        }

        /// <summary>装置と通信する</summary>
        public CCommTarget m_CommTarget; // 装置

        /// <summary>測定項目群ごとのベースパネル</summary>
        private TableLayoutPanelEx[] m_MeasItemGroupPanel;
        /// <summary>測定項目群の数</summary>
        private int m_MeasItemGroupNum;
        /// <summary>保存項目数</summary>
        private int m_SaveItemNum;
        /// <summary>装置設定から呼び出されたか</summary>
        private bool m_CalldByInstrumentSetting;
        /// <summary>グループ番号からタブ番号への対応表</summary>
        private int[] m_GrpNo2TabNo;

        /// <summary>現在選択されているタブ番号を戻す</summary>
        private int GetSelectedTabNo()
        {
            // Returns -1 when the tab control has no selected tab.
            return (tabconSaveItemSetting.SelectedIndex);
        }

        /// <summary>
        /// Win32 WM_SETREDRAW message. SaveItemSetting_Shown sends it with wParam 0 to stop
        /// painting and with 1 to resume it.
        /// </summary>
        private const int WM_SETREDRAW = 11;
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        /// <summary>タイトルバーに表示文字列をセットする</summary>
        private void SetTitleBar()
        {
            // タイトルバーにUSB-機種-バージョン を設定
            if (m_CommTarget != null)
            {
                // Appends to the current title on each call, so the device tag is added once per
                // MakeSaveItemList run.
                this.Text = this.Text + "<" + m_CommTarget.m_InformationString + ">";
            }
        }

        /// <summary>
        /// タブ番号（リストで表示される番号）からグループ番号を得る
        /// </summary>
        /// <param name="tab_no">タブ番号</param>
        /// <returns>グループ番号。ない場合は-1</returns>
        private int TabNo2GrpNo(int tab_no)
        {
            // Inverse lookup by linear search. Example: groups with item counts 5, 0 and 2 give
            // the map {0, -1, 1}; tab 1 is found at index 2, so it belongs to group 2. A tab
            // number that is not in the map gives -1.
            return (Array.IndexOf(m_GrpNo2TabNo, tab_no));
        }

        /// <summary>
        /// 保存項目リストを作る
        /// （装置のモデル、オプションに応じて）
        /// </summary>
        private void MakeSaveItemList()
        {
            try
            {
                if (m_CommTarget == null)
                {
                    return;
                }

                SetTitleBar();

                // Form layout is suspended while tabs and panels are built; the finally block
                // resumes it even when building throws.
                SuspendLayout();
                // タブページに、項目群ごとにデータグリッドをはめ込んでいく
                tabconSaveItemSetting.TabPages.Clear();
                // tp_idx counts only the tabs actually created, so tab numbers have no gaps while
                // group numbers can; m_GrpNo2TabNo records the link between them.
                int tp_idx = 0;
                m_GrpNo2TabNo = new int[m_MeasItemGroupNum];
                for (int grp = 0; grp < m_MeasItemGroupNum; grp++)
                {
                    int groupItemNum = m_CommTarget.GetGroupItemNum(grp); //グループに属する測定項目数
                    // タブページ上のデータグリッドにのせ込む
                    m_GrpNo2TabNo[grp] = -1;

                    // A group with no items gets no tab and keeps -1 in the map.
                    if (groupItemNum > 0)
                    {
                        // The first title is made from the group's current saved count. It is made
                        // again after building, because building can uncheck settings.
                        tabconSaveItemSetting.TabPages.Insert(tp_idx, MakeTabTitle(grp));
                        m_GrpNo2TabNo[grp] = tp_idx;

                        // グリッドビューを随所に持つベースパネルを作る
                        m_MeasItemGroupPanel[grp] = new TableLayoutPanelEx();
                        // Each base panel has two rows: row 0 is the channel header and row 1 is
                        // the item grid. AdjustLayaut, SetAllItemState, basePanel_MouseEnter and
                        // the ItemCheck handler all find these by cell position, so this layout
                        // must not change.
                        tabconSaveItemSetting.TabPages[tp_idx].Controls.Add(
                            m_MeasItemGroupPanel[grp]);
                        // On every resize, AdjustLayaut makes the header columns follow the grid
                        // column widths.
                        m_MeasItemGroupPanel[grp].SizeChanged += SaveItemSetting_SizeChanged;
                        m_MeasItemGroupPanel[grp].Dock = DockStyle.Fill;
                        m_MeasItemGroupPanel[grp].ColumnCount = 1;
                        m_MeasItemGroupPanel[grp].RowCount = 2;

                        // ヘッダ用
                        TableLayoutPanelEx hdext = new TableLayoutPanelEx();
                        m_MeasItemGroupPanel[grp].Controls.Add(hdext, 0, 0);

                        // 測定コントロール用
                        TableLayoutPanelEx mitem = new TableLayoutPanelEx();
                        m_MeasItemGroupPanel[grp].Controls.Add(mitem, 0, 1);

                        // The tab is selected before its lists are built because
                        // chklstbss_ItemCheck works out the group from the selected tab. Lists
                        // that are unchecked during building raise that handler, and it must
                        // resolve to this group.
                        tabconSaveItemSetting.SelectedIndex = tp_idx;
                        MakeSaveItemListGrp(grp);
                        // Set again because MakeSaveItemListGrp may clear selections, which
                        // changes the group's count.
                        tabconSaveItemSetting.TabPages[tp_idx].Text = MakeTabTitle(grp);
                        ++tp_idx;
                    }
                }

                UpdateSaveItemNum();
                tabconSaveItemSetting.SelectedIndex = 0;

                // For the model whose name starts with the checked string, every tab title is
                // recomputed once all groups are built.
                if (m_CommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                {
                    TabListHeaderText_ReDraw();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.MakeSaveItemList: {0}", ex.Message);
            }
            finally
            {
                // Resumes layout without forcing an immediate layout pass.
                ResumeLayout(false);
            }
        }

        /// <summary>テーブルのカラムサイズを調整する</summary>
        private void AdjustLayaut(TableLayoutPanelEx grp_panel)
        {
            // Row 0 holds the header panel and row 1 the item grid. Both are hard casts, so any
            // other control type in those cells throws.
            TableLayoutPanelEx hdext = (TableLayoutPanelEx)grp_panel.
                GetControlFromPosition(0, 0);
            TableLayoutPanelEx mitem = (TableLayoutPanelEx)grp_panel.
                GetControlFromPosition(0, 1);
            if (hdext == null)
                return;
            if (mitem == null)
                return;
            // Each header column gets the grid column's actual width minus one pixel; for example,
            // a grid column 120 px wide gives a 119 px header column, which keeps the channel
            // labels over their grid columns.
            int[] cw = mitem.GetColumnWidths();
            for (int i = 0; i < mitem.ColumnCount; ++i)
            {
                hdext.SetColumnStyle(i, SizeType.Absolute, cw[i] - 1);
            }
        }

        // データの表示パネルサイズが変更されたイベント
        private void SaveItemSetting_SizeChanged(object sender, EventArgs e)
        {
            // The sender is always one of the base panels, because only those have this handler
            // attached.
            TableLayoutPanelEx grp_panel = (TableLayoutPanelEx)sender;
            AdjustLayaut(grp_panel);
        }


        /// <summary>フォームの表示開始位置とサイズ設定</summary>
        public void SetLocationAndSize(CFormSizeInformation form_size_info)
        {
            // A null argument keeps the designer's start position. Manual positioning only takes
            // effect if this is called before the form is shown.
            if (form_size_info != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopLocation = form_size_info.Location;
                this.Size = form_size_info.Size;
            }
        }

        /// <summary>フォームの表示開始位置とサイズ取得</summary>
        public CFormSizeInformation GetLocationAndSize()
        {
            CFormSizeInformation form_size_info;
            // Chooses which bounds to remember. When not minimized, the current Bounds are used
            // unless their X is negative, in which case RestoreBounds is used. When minimized,
            // RestoreBounds is used unless its X is negative, in which case Bounds is used. For
            // example, a minimized form whose RestoreBounds lie at X 100 stores those.
            if (this.WindowState != FormWindowState.Minimized)
            {
                if (this.Bounds.Location.X >= 0)
                {
                    form_size_info = new CFormSizeInformation(this.Bounds);
                }
                else
                {
                    form_size_info = new CFormSizeInformation(this.RestoreBounds);
                }
            }
            else
            {
                if (this.RestoreBounds.Location.X >= 0)
                {
                    form_size_info = new CFormSizeInformation(this.RestoreBounds);
                }
                else
                {
                    form_size_info = new CFormSizeInformation(this.Bounds);
                }
            }

            return (form_size_info);
        }

        private void basePanel_MouseEnter(object sender, EventArgs e)
        {
            // When the mouse enters the grid, input focus moves to the grid of the visible tab.
            int tab_no = GetSelectedTabNo();
            int grp_no = TabNo2GrpNo(tab_no);

            TableLayoutPanelEx mitem = (TableLayoutPanelEx)m_MeasItemGroupPanel[grp_no].
                GetControlFromPosition(0, 1);
            mitem.Focus();
        }

        private bool IsMeasItemEntryTarget(CMeasItem meas_item)
        {
            // Items are selectable by default. When opened from the instrument setting, items
            // flagged SAVE are excluded; otherwise items flagged NOT_SAVE are excluded. In each
            // case the other flag is ignored.
            bool result = true;

            if (m_CalldByInstrumentSetting)
            {
                if (meas_item.Option.HasFlag(CMeasItem.OPTION.SAVE))
                {
                    // 装置設定から呼び出された場合は選択不可
                    result = false;
                }
            }
            else
            {
                // データ保存不可
                if (meas_item.Option.HasFlag(CMeasItem.OPTION.NOT_SAVE))
                {
                    result = false;
                }
            }

            return (result);
        }

        /// <summary>
        /// 保存項目リストを作る
        /// （装置のモデル、オプションに応じて）
        /// </summary>
        private void MakeSaveItemListGrp(int grp)
        {
            // Declared outside the try block and reused as the column index by several loops
            // below.
            int ch = 0;
            try
            {
                TableLayoutPanelEx mgp = m_MeasItemGroupPanel[grp];
                TableLayoutPanelEx hdext = (TableLayoutPanelEx)mgp.GetControlFromPosition(0, 0);
                TableLayoutPanelEx mitem = (TableLayoutPanelEx)mgp.GetControlFromPosition(0, 1);
                mitem.MouseEnter += new EventHandler(
                this.basePanel_MouseEnter);
                // コントロールを順に並べていくにあたって、データグリッドビューに
                // 項目数、ch数を設定する
                int mitemnum = m_CommTarget.GetMeasItemNum(grp);
                // ColumnCount is first set to 0, so that columns from an earlier build are dropped
                // before the new count is applied: one label column plus one column per channel.
                hdext.ColumnCount = 0;
                mitem.ColumnCount = 0;
                hdext.ColumnCount = m_CommTarget.m_ChNum + 1;
                mitem.ColumnCount = m_CommTarget.m_ChNum + 1;
                hdext.RowCount = 1;
                // One row per item plus one spare row.
                mitem.RowCount = mitemnum + 1;

                // コントロールを強制的にクリアする
                hdext.Controls.Clear();
                mitem.Controls.Clear();
                // コントロールが大きい時にFillをしても隙間が空く時があるため
                // フィット
                hdext.Dock = DockStyle.Fill;
                mitem.Dock = DockStyle.Fill;
                mitem.AutoScroll = true;

                mitem.CellBorderStyle =
                    System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;

                // 測定項目の左の列を広く取りたいけど、動的な装置の列数に応じた幅にしたい
                // ヘッダ含めた列の幅をまず求めてから、列ラベルを置いていくことにする

                int i;
                // Column 0 takes 20 percent and the channels share the rest evenly. With 4
                // channels, w = (100 − 20) / 4 = 20 percent each; with 1 channel, w = 80.
                const float origin0 = 20.0f;
                mitem.SetColumnStyle(0, SizeType.Percent, origin0);
                float w = (100.0f - origin0) / m_CommTarget.m_ChNum;
                for (ch = 1; ch < mitem.ColumnCount; ++ch)
                {
                    Label lblHeader = new Label();
                    lblHeader.Text = m_CommTarget.GetMeasItemChLabel(ch - 1, false); // 位置とfor文のインデックスのオフセットを解消する
                    lblHeader.Anchor = AnchorStyles.Bottom;
                    lblHeader.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
                    // Header labels are added in column order, so hdext.Controls[chIdx] is the
                    // label above grid column chIdx + 1; the channel check further down relies on
                    // this.
                    hdext.Controls.Add(lblHeader, ch, 0);
                    mitem.SetColumnStyle(ch, SizeType.Percent, w);
                }

                // Fixes the height of the base panel's header row (row 0).
                mgp.SetRowStyle(0, SizeType.Absolute, 35); // 左の普通タイトル入りセルのサイズ
                hdext.SetRowStyle(0, SizeType.Absolute, 30); // 上の右入りヘッダのサイズ
                //測定項目データグリッドビューの数だけ作る
                int row = 0;
                for (i = 0; i < mitemnum; ++i)
                {
                    // 行にはどの測定項目か
                    CMeasItem item = m_CommTarget.GetMeasItem(grp, i);

                    Label lblMeasItem = new Label();
                    lblMeasItem.Text = item.m_DispLabel;
                    ch = 0;
                    mitem.Controls.Add(lblMeasItem, ch, row);
                    lblMeasItem.Anchor = AnchorStyles.Left | AnchorStyles.Right;

                    //チャンネル数、測定項目から サイズを求める
                    float baseHaight = (item.m_DataTypeNum < 4) ? 18 : 16;

                    //行に列ヘッダ（項目があれば）
                    for (ch = 1; ch < mitem.ColumnCount; ++ch)
                    {
                        int chIdx = ch - 1;
                        // An enabled channel gets a live list. Otherwise it gets either a disabled
                        // placeholder (for the checked model) or no control at all, with any saved
                        // checks cleared.
                        if (m_CommTarget.IsMeasItemEnable(m_CalldByInstrumentSetting, item, chIdx, 0))
                        {
                            //CheckedListBoxでDataGridViewCheckBoxCellを再現
                            CheckedListBox cclbCell = new CheckedListBox();
                            cclbCell.IntegralHeight = false;
                            for (int j = 0; j < item.m_DataTypeNum; ++j)
                            {
                                cclbCell.Items.Insert(j, item.GetDataTypeString(j, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.FOR_SAVE_SETTING));
                                CheckState checkState = item.GetSaveSetting(chIdx, j);
                                cclbCell.SetItemCheckState(j, checkState);
                            }
                            mitem.Controls.Add(cclbCell, ch, row);
                            cclbCell.ItemCheck +=
                                new ItemCheckEventHandler(this.chklstbss_ItemCheck);
                            cclbCell.CheckOnClick = true;
                            cclbCell.Dock = DockStyle.Left;
                            cclbCell.BackColor = System.Drawing.SystemColors.Window;

                            // With a single channel, the list fills the wide cell and shows its
                            // entries side by side in 80-px columns.
                            if (mitem.ColumnCount == 2)
                            {
                                cclbCell.Dock = DockStyle.Fill;
                                cclbCell.MultiColumn = true;
                                cclbCell.ColumnWidth = 80;
                            }

                            // 保存対象外の測定項目は選択不可にする
                            if (!IsMeasItemEntryTarget(item))
                            {
                                // An item outside the save target greys out both its row label and
                                // this list.
                                lblMeasItem.Enabled = false;
                                cclbCell.Enabled = false;
                            }

                            // A channel that is not available on the device disables the list and
                            // also the header label above it.
                            if (!m_CommTarget.IsAvailableCh(chIdx))
                            {
                                cclbCell.Enabled = false;
                                // ヘッダーも連動してグレーアウトさせる
                                hdext.Controls[chIdx].Enabled = false;
                            }

                            // 選択できないセルはチェックを外す
                            if (!cclbCell.Enabled)
                            {
                                // The ItemCheck handler is already attached here, so each change
                                // runs chklstbss_ItemCheck. That handler writes Unchecked into the
                                // item through UpdateSaveSetting and refreshes the count and the
                                // tab title.
                                for (int j = 0; j < item.m_DataTypeNum; ++j)
                                {
                                    cclbCell.SetItemCheckState(j, CheckState.Unchecked);
                                }
                            }
                        }
                        else
                        {
                            // とりあえず注意喚起ということで
                            if (m_CommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                            {
                                // A placeholder is made only where the item actually has this
                                // channel. For the four unbalance labels, only channels 10 and 11
                                // get one; their other channel cells stay empty.
                                if ((item != null) && (item.m_ChNum > chIdx))
                                {
                                    if ((item.m_DispLabel == "Uunb") || (item.m_DispLabel == "Iunb") ||
                                        (item.m_DispLabel == "SlvUunb") || (item.m_DispLabel == "SlvIunb"))
                                    {
                                        if ((chIdx != 10) && (chIdx != 11))
                                        {
                                            // Skips only this channel cell; the loop goes on with
                                            // the next channel.
                                            continue;
                                        }
                                        else
                                        {
                                            Console.WriteLine("");
                                        }
                                    }
                                    //CheckedListBoxでDataGridViewCheckBoxCellを再現
                                    CheckedListBox cclbCell = new CheckedListBox();
                                    cclbCell.IntegralHeight = false;
                                    for (int j = 0; j < item.m_DataTypeNum; ++j)
                                    {
                                        cclbCell.Items.Insert(j, item.GetDataTypeString(j, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.FOR_SAVE_SETTING));
                                        cclbCell.SetItemCheckState(j, CheckState.Unchecked);
                                        // No handler is attached to the placeholder, so the item's
                                        // setting is cleared directly.
                                        item.SetSaveSetting(CheckState.Unchecked, chIdx, j);
                                    }
                                    mitem.Controls.Add(cclbCell, ch, row);
                                    // The last control added is cclbCell, so this disables the
                                    // placeholder just added.
                                    mitem.Controls[mitem.Controls.Count - 1]
                                        .Enabled = false;
                                    cclbCell.Dock = DockStyle.Left;
                                    cclbCell.BackColor = System.Drawing.SystemColors.Control;

                                    if (mitem.ColumnCount == 2)
                                    {
                                        cclbCell.Dock = DockStyle.Fill;
                                        cclbCell.MultiColumn = true;
                                        cclbCell.ColumnWidth = 80;
                                    }
                                }
                            }
                            else
                            { // PW装置など
                                // 測定項目キャンセルと、項目の割愛
                                for (int j = 0; j < item.m_DataTypeNum; ++j)
                                {
                                    // For other models, a disabled channel gets no list. Any
                                    // Checked data type there is cleared through
                                    // UpdateSaveSetting, so no saved choice remains on a channel
                                    // the grid does not show.
                                    CheckState chkStat = item.GetSaveSetting(chIdx, j);
                                    if (chkStat == CheckState.Checked)
                                    {
                                        UpdateSaveSetting(item, chIdx, j, CheckState.Unchecked);
                                    }
                                }
                            }
                        }

                    }

                    {
                        // Examples with several channels: 3 types give 18 × 3 = 54 px; 2 types
                        // give 18 × 2 + 6 = 42 px; 4 types give 16 × 4 = 64 px. With a single
                        // channel (2 columns), 3 types give 54 / 2 = 27 px because the entries sit
                        // side by side, and 1 type gives 18 × 2 = 36 px.
                        baseHaight *= item.m_DataTypeNum;

                        // PWの時はデータが折り返しストリングなので
                        if (mitem.ColumnCount == 2)
                        {
                            if (item.m_DataTypeNum > 1)
                            {
                                baseHaight = baseHaight / 2.0f;
                            }
                            else
                            {
                                baseHaight = baseHaight * 2.0f;
                            }

                        }
                        else if (item.m_DataTypeNum < 3)
                        {
                            baseHaight += 6;
                        }

                        mitem.SetRowStyle(i, SizeType.Absolute, baseHaight);
                    }
                    ++row;
                }

                // 項目の列とヘッダの列の幅を合わせる
                int[] wds = mitem.GetColumnWidths();
                for (ch = 0; ch < mitem.ColumnCount; ++ch)
                {
                    hdext.SetColumnStyle(ch, SizeType.Absolute, wds[ch] - 1);

                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.MakeSaveItemList: {0}", ex.Message);
            }
        }

        /// <summary>データ保存項目チェック変更処理</summary>
        private void chklstbss_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            CheckedListBox chklstb = (CheckedListBox)sender;

            try
            {
                // The cell position gives the item index (the row) and the channel (the column
                // minus the label column). The group comes from the selected tab, which is why the
                // building code selects each tab before filling it.
                TableLayoutPanelCellPosition tplp = ((TableLayoutPanel)chklstb.Parent).GetCellPosition(chklstb);
                int tab_no = GetSelectedTabNo();
                int grp_no = TabNo2GrpNo(tab_no);
                int disp_row = tplp.Row;
                int disp_col = tplp.Column - 1;
                // e.Index is the data-type index. ItemCheck is raised before the list applies its
                // own change, so e.NewValue, not the list's state, is the value to store.
                int disp_itm_idx = e.Index;
                if (m_CommTarget != null)
                {
                    // 保存設定を更新する
                    CMeasItem meas_item = m_CommTarget.GetMeasItem(grp_no, disp_row);
                    UpdateSaveSetting(meas_item, disp_col, disp_itm_idx, e.NewValue);

                    if (m_CommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                    {
                        // On PW6001, checking a "msec" row also checks the first entry of the row
                        // directly above it, on the same channel. This relies on the partner row
                        // sitting right before "msec" in the group. SetItemChecked raises
                        // ItemCheck on that list, so this handler runs again for it.
                        if (meas_item.m_DispLabel == "msec" && e.NewValue == CheckState.Checked)
                        {
                            CMeasItem face_item = m_CommTarget.GetMeasItem(grp_no, disp_row - 1);
                            UpdateSaveSetting(face_item, disp_col, disp_itm_idx, e.NewValue);
                            TableLayoutPanel tlp = (TableLayoutPanelEx)
                                m_MeasItemGroupPanel[grp_no].GetControlFromPosition(0, 1);
                            CheckedListBox cb = (CheckedListBox)tlp.GetControlFromPosition(disp_col + 1, disp_row - 1);
                            cb.SetItemChecked(0, true);
                        }
                        else if ((meas_item.m_DispLabel == "ETIME")
                                && (e.NewValue == CheckState.Unchecked))
                        {
                            // Reverse link: unchecking an "ETIME" row also unchecks the first
                            // entry of the row directly below it, on the same channel.
                            // SetItemChecked re-enters this handler for that list.
                            CMeasItem faze_item = m_CommTarget.GetMeasItem(grp_no, disp_row + 1);
                            UpdateSaveSetting(faze_item, disp_col, disp_itm_idx, e.NewValue);
                            TableLayoutPanel tlp = (TableLayoutPanelEx)
                                m_MeasItemGroupPanel[grp_no].GetControlFromPosition(0, 1);
                            CheckedListBox cb = (CheckedListBox)tlp.GetControlFromPosition(disp_col + 1, disp_row + 1);
                            cb.SetItemChecked(0, false);
                        }
                    }

                    // After each change, the total and this tab's title are recomputed; this also
                    // happens in the nested calls made for linked rows.
                    UpdateSaveItemNum();
                    tabconSaveItemSetting.TabPages[tab_no].Text = MakeTabTitle(grp_no);
                    // Clears the selection highlight left by the click.
                    chklstb.ClearSelected();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.chklstbss_ItemCheckU: {0}", ex.Message);
            }
        }

        /// <summary>データ保存設定変更処理</summary>
        private void UpdateSaveSetting(CMeasItem meas_item, int ch, int type, CheckState update_chk_state)
        {
            // CMeasItemクラスの書き込みはこの関数内のみにする
            HARM_ORD_RANGE harm_ord = m_CommTarget.m_DispSetting[2].HarmOrd; // 高調波ウインドウ

            // The data-type flag is set first. Items with m_MaxOrd > 0 then also get per-order
            // flags from the harmonic range of display window 2, the same window that
            // buttonHarmonicOption_Click edits outside the instrument-setting case.
            meas_item.SetSaveSetting(update_chk_state, ch, type);
            if (meas_item.m_MaxOrd > 0)
            {
                // 次数を範囲に応じて保存する
                uint i;
                // i moves once from lower_limit to upper_limit across these loops. Example:
                // lower_limit 0, lower 1, upper 5, upper_limit 50, ODD and Checked: order 0 is
                // cleared, orders 1, 3 and 5 are checked, orders 2 and 4 are cleared, and orders 6
                // to 50 are cleared.
                for (i = harm_ord.lower_limit; i < harm_ord.lower; ++i)
                {
                    meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)i);
                }

                if (harm_ord.sel == HARM_ORD_RANGE.ORD_SEL.ALL)
                {
                    for (; i <= harm_ord.upper; ++i)
                    {
                        meas_item.SetSaveSettingOrd(update_chk_state, ch, type, (int)i);
                    }
                }
                else if (harm_ord.sel == HARM_ORD_RANGE.ORD_SEL.EVEN)
                {
                    for (; i <= harm_ord.upper; ++i)
                    {
                        CheckState even_chk_state = (i % 2 == 0) ?
                            update_chk_state : CheckState.Unchecked;
                        meas_item.SetSaveSettingOrd(even_chk_state, ch, type, (int)i);
                    }
                }
                else if (harm_ord.sel == HARM_ORD_RANGE.ORD_SEL.ODD)
                {
                    for (; i <= harm_ord.upper; ++i)
                    {
                        CheckState odd_chk_state = (i % 2 != 0) ?
                            update_chk_state : CheckState.Unchecked;
                        meas_item.SetSaveSettingOrd(odd_chk_state, ch, type, (int)i);
                    }
                }
                // If sel is none of ALL, EVEN or ODD, i is still at lower here, so this loop
                // clears every order from lower up to upper_limit.
                for (; i <= harm_ord.upper_limit; ++i)
                {
                    meas_item.SetSaveSettingOrd(CheckState.Unchecked, ch, type, (int)i);
                }
            }
        }

        /// <summary>データ保存数を取得する</summary>
        private void UpdateSaveItemNum()
        {
            if (m_CommTarget != null)
            {
                // Count over all groups, shown in the selected-count label.
                m_SaveItemNum = m_CommTarget.GetMeasDataCsvItemNum();
            }
            else
            {
                m_SaveItemNum = 0;
            }
            lblSelectedItemNum.Text = m_SaveItemNum.ToString();
        }

        /// <summary>表示タブ文字列を作る</summary>
        private string MakeTabTitle(int grp)
        {
            string title = string.Empty;
            if (m_CommTarget != null)
            {
                // For example, a group label L with 3 saved data gives the title "L(3)".
                int grp_save_item = m_CommTarget.GetMeasDataCsvItemNum(grp);
                title = m_CommTarget.GetGroupLabal(grp) + "(" + grp_save_item.ToString() + ")";
            }
            return (title);
        }

        /// <summary>
        /// 各タブ表示文字列を更新する。
        /// 保存数を更新したらタブの表示文字列も更新
        /// </summary>
        private void TabListHeaderText_ReDraw()
        {
            for (int tab_no = 0; tab_no < tabconSaveItemSetting.TabCount; tab_no++)
            {
                // Each tab is mapped back to its group, so groups without a tab are skipped.
                tabconSaveItemSetting.TabPages[tab_no].Text = MakeTabTitle(TabNo2GrpNo(tab_no));
            }
        }

        /// <summary>
        /// 各CheckedListBox内をすべて指定したstateの保存に設定する
        /// ・表示中の装置情報と対応する測定項目にデータ保存設定を行う
        /// ・表示中の装置情報と対応そのチェックボックスを選択する
        /// </summary>
        private void SetAllItemState(CheckState state)
        {
            try
            {
                // Acts only on the group of the selected tab.
                int tab_no = tabconSaveItemSetting.SelectedIndex;
                int grp_no = TabNo2GrpNo(tab_no);

                TableLayoutPanel mitem = null;
                if (grp_no < m_MeasItemGroupPanel.GetLength(0))
                {
                    mitem = (TableLayoutPanelEx)m_MeasItemGroupPanel[grp_no]
                    .GetControlFromPosition(0, 1);
                }

                if (mitem != null)
                {
                    // The rows include the spare last row; the null and m_ChNum checks skip rows
                    // and channels that have no item.
                    for (int row = 0; row < mitem.RowCount; ++row)
                    {
                        for (int col = 1; col < mitem.ColumnCount; ++col)
                        {
                            int disp_row = row;
                            int disp_col = col - 1;

                            CheckedListBox chklstb = (CheckedListBox)mitem.GetControlFromPosition(col, row);
                            CMeasItem meas_item = m_CommTarget.GetMeasItem(grp_no, disp_row);
                            if ((meas_item != null) && (meas_item.m_ChNum > disp_col))
                            {
                                for (int type = 0; type < meas_item.m_DataTypeNum; ++type)
                                {
                                    // Missing or disabled lists always get Unchecked, so
                                    // select-all never marks data the user could not pick in the
                                    // grid.
                                    if ((chklstb != null) && (chklstb.Enabled))
                                    {
                                        meas_item.SetSaveSetting(state, disp_col, type);
                                        // The item is written first. SetItemCheckState then raises
                                        // ItemCheck only when the state really changes; that runs
                                        // UpdateSaveSetting again for the harmonic orders and
                                        // refreshes the count and title.
                                        chklstb.SetItemCheckState(type, state);
                                    }
                                    else
                                    {
                                        meas_item.SetSaveSetting(CheckState.Unchecked, disp_col, type);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.SetAllItemState: {0}", ex.Message);
            }
        }

        /// <summary>測定項目全部選択ボタンイベントハンドラ</summary>
        private void btnAllItemSelect_Click(object sender, EventArgs e)
        {
            SetAllItemState(CheckState.Checked);
        }

        /// <summary>測定項目全部解除ボタンイベントハンドラ</summary>
        private void btnAllItemDeselect_Click(object sender, EventArgs e)
        {
            SetAllItemState(CheckState.Unchecked);
        }


        private void tableLayoutPanel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void SaveItemSetting_Load(object sender, EventArgs e)
        {
        }

        private void SaveItemSetting_Shown(object sender, System.EventArgs e)
        {
            try
            {
                // WM_SETREDRAW with 0 stops the form from painting while tabs are cycled and
                // Multiline is switched. The call in finally with 1 turns painting back on, also
                // after an error.
                SendMessage(new HandleRef(this, this.Handle),
                            WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);

                if (m_CommTarget.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                {
                    // The select-all button is shown only for the checked model; the other models
                    // get the harmonic-order button instead.
                    btnAllChselct.Visible = true;
                    btnAllChselct.Enabled = true;
                    // 初回選択時の表示にはグリッドビューのサイズ取得が間に合わないので
                    // いったん全てのタブを選択してから先頭のタブを表示する
                    for (int i = 1; i < tabconSaveItemSetting.TabCount; ++i)
                    {
                        tabconSaveItemSetting.SelectedIndex = i;
                    }
                    tabconSaveItemSetting.SelectedIndex = 0;
                }
                else
                {
                    btnAllChselct.Enabled = false;
                    btnAllChselct.Visible = false;

                    // PW6001以外は次数設定ボタンを表示する
                    buttonHarmonicOption.Visible = true;
                }
                // Switched to multiline while painting is still off, so the tab rows change
                // without flicker.
                tabconSaveItemSetting.Multiline = true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.SaveItemSetting_Load: {0}", ex.Message);
            }
            finally
            {
                SendMessage(new HandleRef(this, this.Handle),
                            WM_SETREDRAW, new IntPtr(1), IntPtr.Zero);
                // Repaints the whole form after painting is turned back on.
                this.Refresh();
            }
        }

        private void buttonHarmonicOption_Click(object sender, EventArgs e)
        {
            try
            {
                // 次数のSingle設定が失われないように、
                // 次数設定を開く前にバインド処理を強制実行する
                HarmList hl = new HarmList(m_CommTarget);
                hl.UpdateOrderSettingAll();
                hl.BuildHarmDataList();
                int window_no = 2; // 高調波ウインドウ
                HARM_ORD_RANGE harm_order;
                // The range edited depends on the caller: HarmOrdTmp when opened from the
                // instrument setting, otherwise the display window 2 range that UpdateSaveSetting
                // reads.
                if (m_CalldByInstrumentSetting)
                {
                    harm_order = m_CommTarget.HarmOrdTmp;
                }
                else
                {
                    harm_order = m_CommTarget.m_DispSetting[window_no].HarmOrd;
                }
                HarmListOption f = new HarmListOption(harm_order);

                // On Cancel, both ranges stay as they were.
                if (f.ShowDialog(this) == DialogResult.OK)
                {
                    if (m_CalldByInstrumentSetting)
                    {
                        // In this path the HarmList update is not run again after the new range is
                        // stored; only the display-setting path below does that.
                        m_CommTarget.HarmOrdTmp = f.m_HarmOrd;
                    }
                    else
                    {
                        m_CommTarget.m_DispSetting[window_no].HarmOrd = f.m_HarmOrd;
                        // 次数Single設定値を保存する
                        hl.UpdateOrderSettingAll();
                        hl.BuildHarmDataList();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("SaveItemSetting.buttonHarmonicOption_Click: {0}", ex.Message);
            }
        }

    }
}
