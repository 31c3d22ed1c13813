using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using PW_Communicator.Properties;
using System.Linq;
using System.Threading;
using HIOKI_PWlink;
using ChartElement = HIOKI_PWlink.ChartElement;

namespace PW_Communicator
{
    public partial class CDispInstForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Key for every display-option and display-list call on the target, so all settings of
        /// this form are stored under slot 0.
        /// </summary>
        private const int m_DispID = 0;
        /// <summary>
        /// 計測機データ用
        /// </summary>
        private CCommTarget m_CommTarget;
        /// <summary>
        /// Target index written into each device-item menu entry built by BuildContextMenu;
        /// calculation entries carry -1 instead.
        /// </summary>
        public int m_TargetNo;
        //演算データ保持用
        private Calculator m_Calculator;

        /// <summary>
        /// 利用チャネル数上限
        /// </summary>
        private const int m_ChNum = 3;

        /// <summary>
        /// 計測項目表示数
        /// </summary>
        public int m_InstItemNum;

        /// <summary>
        /// Row title text, sized to the 32-row limit rather than to the current row count.
        /// SetInstDispItemLabel writes it, and update_disp_value copies it into the name column.
        /// </summary>
        private string[] m_MeasValueTitles = new string[m_DispNumLimit];
        /// <summary>
        /// Per row, whether the title cell wraps. SetDataListRowStyle sets it, and
        /// SetInstDispItemLabel uses it to join label parts with a line break instead of a space.
        /// </summary>
        private bool[] m_MeasValueTitlesMulti = new bool[m_DispNumLimit]; // 复数行表示

        /// <summary>
        /// 選択された表示位置
        /// </summary>
        private int m_SelectedDispItemNo;

        /// <summary>
        /// 計測項目表示数デフォルト
        /// </summary>
        private const int m_DispNumDefault = 4;

        /// <summary>
        /// 計測項目表示数上限
        /// </summary>
        public const int m_DispNumLimit = 32;

        /// <summary>
        /// フォントサイズ下限
        /// </summary>
        private const int MIN_FONT_SIZE = 8;

        /// <summary>
        /// 演算グループのインデックス
        /// </summary>
        private const int CALCULATION_GRP_IDX = 1000;

        /// <summary>
        /// Σチャネル属性
        /// </summary>
        private const uint CH_SIGMA_EXIST = 0x80000000;

        /// <summary>
        /// 通信エラー状態
        /// </summary>
        private const int STATUS_ERROR = -1;

        /// <summary>
        /// 選択された表示対象情報
        /// </summary>
        private CDispSetting.MEAS_ITEM_LIST_ELEMENT m_ContextMenuSelectInfo;
        /// <summary>
        /// The target timestamp that was last shown. update_disp_value_all returns early while it
        /// equals the target's value, so assigning DateTime.MinValue forces the next pass to
        /// refill.
        /// </summary>
        private DateTime m_MeasValueTimeStamp;

        /// <summary>
        /// 表示要素自動更新フラグ
        /// </summary>

        private bool m_UpdateDispNow;


        /// <summary>
        /// 最後の表示更新要求フラグ(表示波形の更新が実行中は波形表示チェックボックスをEnableにしない)
        /// </summary>
        private bool m_RequestLastUpdate;

        /// <summary>
        /// First sample index of the visible wave window. GetWaveDispChartPW6001 uses it for the
        /// X-axis minimum; the previous/next handlers move it, and each new wave load resets it to
        /// 0.
        /// </summary>
        private int m_start_data_num;

        /// <summary>
        /// 波形表示取得中フラグ
        /// </summary>
        private bool m_GettingWaveDispChart;

        /// <summary>
        /// Set when closing is refused because a wave fetch is running. The worker's finally block
        /// checks it and calls Close again once the fetch has ended.
        /// </summary>
        private bool m_WaveCancel4Close;
        /// <summary>
        /// 波形表示取得中断要求フラグ
        /// </summary>
        private bool m_AbortWaveUpdate;
        /// <summary>
        /// FormClosedで必要な処理が実行された場合true
        /// </summary>
        private bool m_ClosedFlag;

        /// <summary>
        /// 波形表示領域のパネルサイズ
        /// </summary>
        private int m_WavePanelWidth;

        /// <summary>
        /// Static, so chart workers from every open instance of this form run one after another,
        /// not just the workers of a single form.
        /// </summary>
        private static object lockObj = new Object();

        /// <summary>
        /// Used only to scale the dummy test waveforms in the INPUT_DUMMY_DATA path.
        /// </summary>
        private Random m_rnd = new Random();

        /// <summary>
        /// Indexed [wave index][channel] and created in BuildWaveArea. ChartAppearanceSetting
        /// copies each box's checked state and text into its chart element as display-enable and
        /// label.
        /// </summary>
        private CheckBox[][] m_chkbxChartChOnOff;
        /// <summary>
        /// Same indexing as the checkboxes; each button's BackColor is the colour applied to the
        /// matching series.
        /// </summary>
        private Button[][] m_btnChartChColor;
        private System.Windows.Forms.DataVisualization.Charting.Series m_U1wave = new System.Windows.Forms.DataVisualization.Charting.Series();
        private ChartElement[][] m_ChartElement;

        /// <summary>
        /// マウス押下位置
        /// </summary>
        private Point m_MouseDownPoint;

        /// <summary>
        /// Model-specific helper chosen in CreateDispInstUIControl. Chart setup, control placement,
        /// chart menus and the wave drawing itself go through it.
        /// </summary>
        CDispInstUI_Base m_DispInstUIControl;

        /// <summary>
        /// The LOAD_WAVE_DATA path waits for device data only while this is true; when it is false,
        /// that path sets no request and reports no new data.
        /// </summary>
        public bool IsCommActive
        {
            get;
            set;
        }

        /// <summary>
        /// 更新単位
        /// </summary>
        private enum UPDATE_CHART_ITEM : uint
        {
            /// <summary>
            /// Bit flags: the low bits choose the data source or action, and the 0x1000-0x4000 bits
            /// choose which charts are touched. Callers OR them together, for example CHART_U |
            /// APPEARANCE.
            /// </summary>
            NONE = 0,
            /// <summary>
            /// ダミーデータ
            /// 基本的はテスト用。波形取得処理が負荷がかかるため
            /// </summary>
            INPUT_DUMMY_DATA = 0x01,

            /// <summary>
            /// 外部から波形データ取得 
            /// </summary>
            LOAD_WAVE_DATA = 0x02,

            /// <summary>
            /// 表示点数変更
            /// </summary>
            POINT_NUM = 0x04,
            /// <summary>
            /// 波形データ外観更新
            /// </summary>
            APPEARANCE = 0x08,

            /// <summary>
            /// Chart-selection bits that the worker and the helper test with HasFlag.
            /// </summary>
            CHART_U = 0x1000,
            CHART_I = 0x2000,
            CHART_MOTOR = 0x4000,
            CHART_ALL = CHART_U | CHART_I | CHART_MOTOR,
            /// <summary>
            /// Every bit except dummy data. Because the worker tests LOAD_WAVE_DATA before
            /// POINT_NUM in an else-if chain, the default UpdateChart() fetches real data and then
            /// redraws and restyles all charts.
            /// </summary>
            ALL = 0xFFFFFFFF & ~INPUT_DUMMY_DATA,
        }

        /// <summary>
        /// ディスプレイ表示情報保存バッファインデックス
        /// </summary>
        public enum DISP_OPTION
        {
            /// <summary>
            /// 計測値部分項目数
            /// </summary>
            ITEM_NUM = 0,
            /// <summary>
            /// 波形表示 0:非表示、1:表示
            /// </summary>
            GRAPH_DISP_ENABLE,
            /// <summary>
            /// 計測値情報エリアサイズ
            /// </summary>
            NUM_WAVE_SPLIT_POS,
            /// <summary>
            /// 波形表示UI-I間サイズ
            /// </summary>
            NUM_WAVEU_WAVEI_SPLIT_POS,
            /// <summary>
            /// 波形表示UI-モータ間サイズ
            /// </summary>
            NUM_WAVE_MOTOR_SPLIT_POS,

            /// <summary>
            /// One past the last option index, which gives the number of option slots.
            /// </summary>
            TOTAL,         //全長
        }

        /// <summary>
        ///  InvokeするときのDelegate
        /// </summary>
        private delegate void UpDateAllValueDelegate();

        /// <summary>
        /// All parameters have defaults. InitializeComponent runs first so the controls exist.
        /// Index 0 is set before the item-count handler is attached in Load, so this does not
        /// rebuild the grid.
        /// </summary>
        public CDispInstForm(int target_no = 0, CCommTarget target = null, Calculator calculator = null)
        {
            InitializeComponent();
            cmbbxDispItemNum.SelectedIndex = 0;

            m_TargetNo = target_no;
            m_CommTarget = target;
            m_Calculator = calculator;
            m_ChartElement = new ChartElement[3][];
            //表示内容を所得
            try
            {
                // Adds the target's extra text to the wave-display checkbox caption.
                if (m_CommTarget != null)
                {
                    chkbxDispWave.Text += m_CommTarget.WaveDispLabelAddInfoString;
                }
                // Reads m_CommTarget.m_IdnData, so with a null target the call throws here and the
                // catch only logs it; m_DispInstUIControl then stays unset.
                CreateDispInstUIControl();
            }
            catch (Exception e)
            {
                // Construction errors are written to the console and not rethrown, so the form can
                // still be created.
                Console.WriteLine("DispInst.CDispInstForm()" + e.Message + "\n" + e.TargetSite);
            }
        }

        /// <summary>
        /// Picks the helper from the device identity. When the maker string matches, a model name
        /// that starts with the prefix tested below gets CDispInstUI_PW6001 and every other model
        /// gets CDispInstUI_PW3390; any other maker leaves the helper unset.
        /// </summary>
        void CreateDispInstUIControl()
        {
            CIdnData idn_data = m_CommTarget.m_IdnData;
            if (idn_data != null && idn_data.Maker == "BRILAVEL")
            {
                if (idn_data.ModelName.IndexOf("PW6001") == 0)
                {
                    m_DispInstUIControl = new CDispInstUI_PW6001(this, m_CommTarget);
                }
                else
                {
                    m_DispInstUIControl = new CDispInstUI_PW3390(this, m_CommTarget);
                }
            }
        }


        /// <summary>
        /// フォームロード時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CDispInstForm_Load(object sender, EventArgs e)
        {
            try
            {
                // Hides the trigger-wait and auto-save checkboxes and lets the helper set up the
                // unit-wave button; it must run before the helper-based chart setup below.
                BuildDispInstControl();
                if (m_CommTarget != null)
                {
                    if (m_CommTarget.m_Opened)
                    {
                        // Asks the target to read the device settings, but only while its link is
                        // open.
                        m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.GetSetting);
                    }
                    if (m_CommTarget.m_InstWave != null)
                    {
                        // Clears a cancel request that an earlier close of this form may have left
                        // on the shared wave data.
                        m_CommTarget.m_InstWave.m_CancelFlag = false;
                    }
                }
                m_ClosedFlag = false;

                //計測項目表示設定復元
                RestoreDispItem(m_CommTarget);
                // Built after the rows are restored so the menu reflects the target's current
                // groups and calculations.
                BuildContextMenu();
                {
                    //
                    // 分割サイズ復帰
                    //
                    uint split_pos; //分割位置
                    // A stored zero means no position was ever saved, so the designer's splitter
                    // distance is kept.
                    split_pos = m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVE_SPLIT_POS);
                    if (split_pos > 0)
                    {
                        splitContainer_DispInst.SplitterDistance = (int)split_pos;
                    }

                    split_pos = m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVE_MOTOR_SPLIT_POS);
                    if (split_pos > 0)
                    {
                        // The chart split and the matching control-table split get the same
                        // distance so channel controls stay level with their charts.
                        splitContainer_WaveMotor.SplitterDistance = (int)split_pos;

                        splitContainer_tblLayout_WaveMotor.SplitterDistance = (int)split_pos;
                    }

                    split_pos = m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVEU_WAVEI_SPLIT_POS);
                    if (split_pos > 0)
                    {
                        splitContainer_Wave.SplitterDistance = (int)split_pos;
                        splitContainer_tblLayout_Wave.SplitterDistance = (int)split_pos;
                    }
                }

                // Lets the helper adjust the chart context menu before the charts are built.
                BuildContextMenuStrip_Chart();
                // Reads GRAPH_DISP_ENABLE and sets the wave checkbox; a change there fires
                // chkbxDispWave_CheckedChanged, which resizes the form.
                BuildWaveArea();
                if (chkbxAutoUpdate.Checked)
                {
                    // The timer is started only when auto update is ticked; otherwise values
                    // change only through the update buttons.
                    timer1.Start();
                }

                // A target without wave data gets the wave checkbox unticked and hidden and the
                // wave area collapsed.
                if (m_CommTarget != null && !m_CommTarget.WaveDataCondition)
                {
                    chkbxDispWave.Enabled = false;
                    chkbxDispWave.Checked = false;
                    chkbxDispWave.Visible = false;
                    ControlChartAreaDispSize(false, false);
                }
                // Restricts the count box to its listed items. The handler is attached last, so
                // the Text assignments made while restoring above never reach
                // cmbbxDispItemNum_SelectedIndexChanged.
                cmbbxDispItemNum.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbbxDispItemNum.SelectedIndexChanged += new System.EventHandler(this.cmbbxDispItemNum_SelectedIndexChanged);
            }
            catch (Exception ex)
            {
                // Load failures are only logged, so the form still opens with whatever parts were
                // built.
                Console.WriteLine("DispInst.CDispInstForm_Load: {0}", ex.Message);
            }
        }


        /// <summary>
        /// フォーム破棄時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CDispInstForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // While a worker is fetching, the close is cancelled and the fetch is told to
                // stop. The worker's finally block sees m_WaveCancel4Close and closes the form
                // after cleanup.
                if (m_GettingWaveDispChart)
                {
                    m_WaveCancel4Close = true;
                    m_CommTarget.m_InstWave.m_CancelFlag = true;
                    this.Text = Resources.IDS_WAITING_CANCEL;
                    e.Cancel = true;
                    return;
                }

                // Stops periodic updates before any teardown.
                timer1.Stop();
                // Makes the next update_disp_value_all pass untick auto update.
                m_RequestLastUpdate = true;
                if (m_CommTarget.m_InstWave != null)
                {
                    // The worker waits in a loop while m_UpdateRequest is true; clearing it ends
                    // that wait.
                    m_CommTarget.m_InstWave.m_UpdateRequest = false;   //波形送信の中断判定用
                }

                // A second closing pass, such as the one the worker triggers, skips the teardown
                // already done.
                if (m_ClosedFlag)
                {
                    return;
                }

                // The size work below runs on a restored, non-minimised window that is at least
                // 200 px high.
                if (this.WindowState == FormWindowState.Minimized)
                {
                    this.WindowState = FormWindowState.Normal;
                }
                if (this.Height < 200)
                {
                    this.Height = 200;

                }
                // Hiding first makes the worker's Visible checks skip their Invoke calls; DoEvents
                // and the short sleep let pending messages run.
                this.Visible = false;
                Application.DoEvents();
                Thread.Sleep(50);
                // Unticking fires chkbxDispWave_CheckedChanged, which collapses the wave area.
                chkbxDispWave.Checked = false;

                if (!chkbxDispWave.Checked)
                {
                    // With fromClosing true, ControlChartAreaDispSize takes its wave-shown branch:
                    // it reopens the panel without fetching and stores the three splitter
                    // distances as display options.
                    ControlChartAreaDispSize(false, true);
                }
                else
                {
                    m_CommTarget.SetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVE_SPLIT_POS, (uint)splitContainer_DispInst.SplitterDistance);
                    m_CommTarget.SetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVE_MOTOR_SPLIT_POS, (uint)splitContainer_WaveMotor.SplitterDistance);
                    m_CommTarget.SetDispOption(m_DispID, (int)DISP_OPTION.NUM_WAVEU_WAVEI_SPLIT_POS, (uint)splitContainer_Wave.SplitterDistance);
                }
                // Releases the target's waveform buffers once the wave area is closed.
                m_CommTarget.DisposeWaveformData(true, true);

                // Marks the teardown as done for any later FormClosing pass.
                m_ClosedFlag = true;
            }
            catch (Exception fe)
            {
                Console.WriteLine("DispInst.CDispInstForm_FormClosing()" + fe.Message + "\n" + fe.TargetSite);

            }
        }

        /// <summary>
        /// ウィンドウ初期化（復元）
        /// </summary>
        /// <param name="form_size_info"></param>
        public void SetLocationAndSize(CFormSizeInformation form_size_info)
        {
            //桁数復帰
            int item_num = (int)m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.ITEM_NUM);
            // Puts the saved row count into the combo box text. Unlike RestoreDispItem, this does
            // not range-check the value.
            cmbbxDispItemNum.Text = item_num.ToString();

            if (form_size_info != null)
            {
                // Manual start position is needed for DesktopLocation to take effect when the form
                // is shown.
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopLocation = form_size_info.Location;
                this.Size = form_size_info.Size;
            }
        }
        /// <summary>
        /// Returns the bounds to save. A negative X on the chosen bounds is treated as unusable and
        /// the other bounds are used instead. A minimised window normally saves RestoreBounds,
        /// because Bounds then describe the minimised state and not the normal window.
        /// </summary>
        public CFormSizeInformation GetLocationAndSize()
        {
            CFormSizeInformation form_size_info;
            //位置サイズ更新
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
            return form_size_info;
        }

        /// <summary>
        /// 表示要素の復元
        /// </summary>
        private void RestoreDispItem(CCommTarget target)
        {
            try
            {
                String model_name = string.Empty;
                // A null target leaves the form unchanged.
                if (target == null)
                {
                    return;
                }
                if (m_CommTarget == null)
                {
                    model_name = target.m_InformationString;
                }
                else
                {
                    model_name = m_CommTarget.m_InformationString;
                }
                // Cuts the title at its first '<' so repeated calls replace the device suffix
                // instead of adding to it; for example, "Values<old>" becomes "Values<new>".
                int cr = this.Text.IndexOf('<');    //CR
                if (0 <= cr)
                {
                    this.Text = this.Text.Remove(cr);
                }
                this.Text = this.Text + "<" + model_name + ">";
                // The given target becomes the form's target from here on.
                m_CommTarget = target;
                this.Icon = m_CommTarget.TargetIcon;
                m_InstItemNum = m_DispNumLimit;
                uint item_num = m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.ITEM_NUM);
                // A count of zero or above the 32-row limit is replaced by the default of 4, and
                // that value is stored back to the target.
                if (item_num == 0 || item_num > m_DispNumLimit)
                {
                    item_num = m_DispNumDefault;
                    m_CommTarget.SetDispOption(m_DispID, (int)DISP_OPTION.ITEM_NUM, item_num);
                }
                this.cmbbxDispItemNum.Text = item_num.ToString();
                m_InstItemNum = (int)item_num;
                // Builds the grid rows without a wave redraw so the titles below have cells to go
                // into.
                update_meas_value_disp_format(this.m_InstItemNum, false);
                int row = 0;
                // Rows within the count load their saved item with set_target false, so the target
                // is not written back to.
                for (; row < this.m_InstItemNum; row++)
                {
                    CDispSetting.MEAS_ITEM_LIST_ELEMENT SelectInfo = target.GetDispListItem(m_DispID, row);
                    SetInstDispItem(SelectInfo, row, false);
                }
                // Rows from the count up to 32 get an empty selection with group -1. These rows
                // are at or beyond m_InstItemNum, so SetInstDispItem updates only their stored
                // titles and leaves the grid alone.
                CDispSetting.MEAS_ITEM_LIST_ELEMENT NoneSelInfo
                  = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0, 0, 0);
                for (; row < m_DispNumLimit; row++)
                {
                    SetInstDispItem(NoneSelInfo, row, false);

                }

                // Rebuilds the grid from the combo text, this time allowing a wave redraw; text
                // that is not a number throws and is caught below.
                int item_num_new = int.Parse(this.cmbbxDispItemNum.Text);
                if (item_num_new > 0)
                {
                    update_meas_value_disp_format(item_num_new, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CDispInstForm::RestoreDispItem():" + e.Message);
            }
        }

        /// <summary>
        /// UI初期化
        /// </summary>
        private void BuildWaveArea()
        {
            if (m_CommTarget == null)
            {
                Console.WriteLine("CDispInstForm::BuildWaveArea() NoTarget!!");
                return;
            }
            if (m_CommTarget.m_InstWave == null)
            {
                // Creates the target's wave data on demand; the second null check covers the case
                // where creation fails.
                m_CommTarget.InisializeInstWaveData();
            }
            if (m_CommTarget.m_InstWave == null)
            {
                Console.WriteLine("CDispInstForm::BuildWaveArea() NoWaveFormData!!");
                return;
            }

            // The helper prepares the three charts before their series are trimmed below.
            m_DispInstUIControl.initialize_Chart(chartU, chartI, chartMotor);

            //波形表示

            int chart_num;
            chart_num = 0;

            // Any non-zero stored value ticks the wave checkbox, which raises
            // chkbxDispWave_CheckedChanged if the state changes.
            UInt32 option_flag = m_CommTarget.GetDispOption(m_DispID, (int)DISP_OPTION.GRAPH_DISP_ENABLE);
            chkbxDispWave.Checked = option_flag != 0;

            // チャートサイズ調整
            m_WavePanelWidth = tableLayoutPanel_Wave.Width;
            // Runs after storing the panel width, because the shown branch widens the form by that
            // width.
            ControlChartAreaDispSize();

            // Binds the point-count choices: the Label property is shown, PointNum is the value,
            // and the target's current display count is preselected.
            cmbbxPointNum.DataSource = m_CommTarget.m_InstWave.m_PointNumList;
            cmbbxPointNum.DisplayMember = "Label";
            cmbbxPointNum.ValueMember = "PointNum";
            cmbbxPointNum.SelectedValue = m_CommTarget.m_InstWave.WavePointNumForDisp;
            cmbbxPointNum.Dock = DockStyle.Fill;

            m_chkbxChartChOnOff = new CheckBox[3][];
            m_btnChartChColor = new Button[3][];

            //Ｕ_自動ＳＩＺＥ表示
            {
                TableLayoutPanelEx tab = this.tableLayoutPanel_WaveU;
                tab.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                chart_num = (int)InstWave.WAVE_INDEX.U;
                m_ChartElement[chart_num] = m_CommTarget.GetInstWave(chart_num);
                // A null element array gives 0 channels, so only the header and the filler row are
                // laid out.
                int valid_ch_num = m_ChartElement[chart_num] == null ? 0 : m_ChartElement[chart_num].GetLength(0);
                int row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                // Up to 3 channels use one column with each checkbox and its colour button on
                // alternate rows: 3 channels give 1 + 3*2 + 1 = 8 rows. More channels use two
                // columns with both controls on one row: 4 channels give 1 + 4 + 1 = 6 rows.
                if (valid_ch_num > 3)
                {
                    row_num = 1 + valid_ch_num + 1;
                    tab.ColumnCount = 2;
                    tab.SetColumnSpan(chartU, 2);
                    // In the two-column layout the checkbox column is 45 px wide and the colour
                    // column is 20 px wide.
                    tab.SetColumnStyle(0, SizeType.Absolute, 45);
                    tab.SetColumnStyle(1, SizeType.Absolute, 20);
                }
                else
                {
                    row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                }
                tab.RowCount = row_num;
                tab.SetRowSpan(chartU, row_num);
                // The header row is fixed at 20 px, and the last row autosizes as a filler below
                // the channel controls.
                tab.SetRowStyle(0, SizeType.Absolute, 20);	      // 見出し行
                tab.SetRowStyle(row_num - 1, SizeType.AutoSize);  // 最終行の空き行

                m_chkbxChartChOnOff[chart_num] = new CheckBox[valid_ch_num];
                m_btnChartChColor[chart_num] = new Button[valid_ch_num];

                // Bold header label in column 0 of the first row.
                Label label = new Label();              //Ｕ
                label.Text = "U";
                label.TextAlign = ContentAlignment.BottomCenter;
                label.Font = new Font(label.Font.FontFamily, label.Font.Size, label.Font.Style | FontStyle.Bold);

                const int label_col = 0;
                tab.Controls.Add(label, label_col, 0);
                int ch;
                for (ch = 0; ch < valid_ch_num; ch++)
                {
                    // Null elements are skipped, so their slots in the checkbox and button arrays
                    // stay null.
                    if (m_ChartElement[chart_num][ch] != null)
                    {
                        int tab_row = 0;
                        int bool_col2 = 0;
                        int color_col2 = 0;
                        int color_row = 0;
                        // Example: channel 1 with 3 or fewer channels gets its checkbox on row 3
                        // and its button on row 4; with more than 3 channels both go on row 2, in
                        // columns 0 and 1.
                        if (valid_ch_num > 3)
                        {
                            tab_row = 1 + ch;
                            bool_col2 = 0;
                            color_col2 = 1;
                            color_row = 1 + ch;
                        }
                        else
                        {
                            tab_row = 1 + ch * 2;
                            bool_col2 = 0;
                            color_col2 = 0;
                            color_row = 1 + ch * 2 + 1;
                        }

                        CheckBox check = new CheckBox();
                        m_chkbxChartChOnOff[chart_num][ch] = check;
                        check.Text = m_ChartElement[chart_num][ch].m_Label;
                        // The helper places the checkbox and gives it the element's display-enable
                        // state.
                        m_DispInstUIControl.AddChkControl(tab, bool_col2, tab_row, ch, check, m_ChartElement[chart_num][ch].m_DispEnable);
                        check.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
                        // The handler is attached after the initial state is set, so building the
                        // controls does not start a redraw.
                        check.CheckedChanged += new System.EventHandler(this.chkbxU_CheckedChanged);

                        Button button = new Button();
                        m_btnChartChColor[chart_num][ch] = button;
                        // The button colour starts from the element's stored wave colour.
                        button.BackColor = m_ChartElement[chart_num][ch].WaveColor;
                        button.Anchor = ((AnchorStyles.Top));
                        m_DispInstUIControl.AddBtnControl(tab, color_col2, color_row, ch, button);
                        button.Click += new System.EventHandler(this.btnWaveChColor_Click);
                    }
                }

                // 使われていないシリーズを削除
                int series_num = chartU.Series.Count;
                // The first unused index stays fixed, because each RemoveAt shifts the next series
                // down into it. With 6 designer series and 3 channels, index 3 is removed three
                // times, which leaves U1-U3. GetTargetSeries looks series up by these names.
                int series_idx = ch;
                for (; ch < series_num; ch++)
                {
                    chartU.Series.RemoveAt(series_idx);
                }
            }

            //Ｉ
            {
                // Same layout as U; here the checkbox is anchored right and the colour button
                // fills its cell.
                TableLayoutPanelEx tab = this.tableLayoutPanel_WaveI;
                tab.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                chart_num = (int)InstWave.WAVE_INDEX.I;
                m_ChartElement[chart_num] = m_CommTarget.GetInstWave(chart_num);
                int valid_ch_num = m_ChartElement[chart_num] == null ? 0 : m_ChartElement[chart_num].GetLength(0);
                int row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                if (valid_ch_num > 3)
                {
                    row_num = 1 + valid_ch_num + 1;
                    tab.ColumnCount = 2;
                    tab.SetColumnSpan(chartI, 2);
                    tab.SetColumnStyle(0, SizeType.Absolute, 45);
                    tab.SetColumnStyle(1, SizeType.Absolute, 20);
                }
                else
                {
                    row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                }
                tab.RowCount = row_num;
                tab.SetRowSpan(chartI, row_num);
                tab.SetRowStyle(0, SizeType.Absolute, 20);		// 見出し行
                tab.SetRowStyle(row_num - 1, SizeType.AutoSize);	// 最終行の空き行

                m_chkbxChartChOnOff[chart_num] = new CheckBox[valid_ch_num];
                m_btnChartChColor[chart_num] = new Button[valid_ch_num];

                Label label = new Label();              //Ｉ
                label.Text = "I";
                label.TextAlign = ContentAlignment.BottomCenter;
                label.Font = new Font(label.Font.FontFamily, label.Font.Size, label.Font.Style | FontStyle.Bold);

                const int label_col = 0;
                tab.Controls.Add(label, label_col, 0);
                int ch;
                for (ch = 0; ch < valid_ch_num; ch++)
                {
                    if (m_ChartElement[chart_num][ch] != null)
                    {
                        int tab_row = 0;
                        int bool_col2 = 0;
                        int color_col2 = 0;
                        int color_row = 0;
                        if (valid_ch_num > 3)
                        {
                            tab_row = 1 + ch;
                            bool_col2 = 0;
                            color_col2 = 1;
                            color_row = 1 + ch;
                        }
                        else
                        {
                            tab_row = 1 + ch * 2;
                            bool_col2 = 0;
                            color_col2 = 0;
                            color_row = 1 + ch * 2 + 1;
                        }

                        CheckBox check = new CheckBox();
                        m_chkbxChartChOnOff[chart_num][ch] = check;
                        check.Text = m_ChartElement[chart_num][ch].m_Label;
                        m_DispInstUIControl.AddChkControl(tab, bool_col2, tab_row, ch, check, m_ChartElement[chart_num][ch].m_DispEnable);
                        check.Anchor = ((AnchorStyles.Right));
                        check.CheckedChanged += new System.EventHandler(this.chkbxI_CheckedChanged);

                        Button button = new Button();
                        m_btnChartChColor[chart_num][ch] = button;
                        button.BackColor = m_ChartElement[chart_num][ch].WaveColor;
                        button.Dock = DockStyle.Fill;
                        m_DispInstUIControl.AddBtnControl(tab, color_col2, color_row, ch, button);
                        button.Click += new System.EventHandler(this.btnWaveChColor_Click);
                    }
                }

                // 使われていないシリーズを削除
                int series_num = chartI.Series.Count;
                int series_idx = ch;
                for (; ch < series_num; ch++)
                {
                    chartI.Series.RemoveAt(series_idx);
                }
            }

            //Ｍ
            {
                // The motor block places its controls itself with a fixed 9-point font instead of
                // going through the helper.
                TableLayoutPanelEx tab = this.tableLayoutPanel_WaveMotor;
                tab.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;

                chart_num = (int)InstWave.WAVE_INDEX.MOTOR;
                m_ChartElement[chart_num] = m_CommTarget.GetInstWave(chart_num);
                int valid_ch_num = m_ChartElement[chart_num] == null ? 0 : m_ChartElement[chart_num].GetLength(0);
                int row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                if (valid_ch_num > 3)
                {
                    row_num = 1 + valid_ch_num + 1;
                    tab.ColumnCount = 2;
                    tab.SetColumnSpan(chartMotor, 2);
                    tab.SetColumnStyle(0, SizeType.Absolute, 45);
                    tab.SetColumnStyle(1, SizeType.Absolute, 20);
                }
                else
                {
                    row_num = 1 + valid_ch_num * 2 + 1; // 見出し行 + (各項目数 * チャネル数) + 空行
                }
                tab.RowCount = row_num;
                tab.SetRowSpan(chartMotor, row_num);
                tab.SetRowStyle(0, SizeType.Absolute, 20);		// 見出し行
                tab.SetRowStyle(row_num - 1, SizeType.AutoSize);	// 最終行の空き行

                m_chkbxChartChOnOff[chart_num] = new CheckBox[valid_ch_num];
                m_btnChartChColor[chart_num] = new Button[valid_ch_num];

                Label label = new Label();              //Ｔ
                label.Text = "Motor";
                label.TextAlign = ContentAlignment.BottomCenter;
                label.Font = new Font("MS UI Gothic", 9, label.Font.Style | FontStyle.Bold);

                const int label_col = 0;
                tab.Controls.Add(label, label_col, 0);
                int ch;
                for (ch = 0; ch < valid_ch_num; ch++)
                {
                    if (m_ChartElement[chart_num][ch] != null)
                    {
                        int tab_row = 0;
                        int bool_col2 = 0;
                        int color_col2 = 0;
                        int color_row = 0;
                        if (valid_ch_num > 3)
                        {
                            tab_row = 1 + ch;
                            bool_col2 = 0;
                            color_col2 = 1;
                            color_row = 1 + ch;
                        }
                        else
                        {
                            tab_row = 1 + ch * 2;
                            bool_col2 = 0;
                            color_col2 = 0;
                            color_row = 1 + ch * 2 + 1;
                        }

                        CheckBox check = new CheckBox();
                        m_chkbxChartChOnOff[chart_num][ch] = check;
                        check.Text = m_ChartElement[chart_num][ch].m_Label;
                        check.Font = new Font("MS UI Gothic", 9);
                        tab.Controls.Add(check, bool_col2, tab_row);
                        check.Anchor = ((AnchorStyles.Right));
                        // The initial checked state is set before the handler below is attached,
                        // so it does not trigger a redraw.
                        check.Checked = m_ChartElement[chart_num][ch].m_DispEnable;
                        check.CheckedChanged += new System.EventHandler(this.chkbxMotor_CheckedChanged);

                        Button button = new Button();
                        m_btnChartChColor[chart_num][ch] = button;
                        button.BackColor = m_ChartElement[chart_num][ch].WaveColor;
                        button.Dock = DockStyle.Fill;
                        tab.Controls.Add(button, color_col2, color_row);
                        button.Click += new System.EventHandler(this.btnWaveChColor_Click);
                    }
                }

                // 使われていないシリーズを削除
                int series_num = chartMotor.Series.Count;
                int series_idx = ch;
                for (; ch < series_num; ch++)
                {
                    // Same trimming as for U: this leaves the series from CH A up to the motor
                    // channel count.
                    chartMotor.Series.RemoveAt(series_idx);
                }
            }
            // Attached only after DataSource and SelectedValue are set, so binding the point list
            // does not start a redraw.
            cmbbxPointNum.SelectedValueChanged += new System.EventHandler(this.cmbbxPointNum_SelectedIndexChanged);
        }

        /// <summary>
        /// 波形コンテキストメニュー構築
        /// </summary>
        private void BuildContextMenuStrip_Chart()
        {
            // The helper adjusts the chart menu and receives the two motor image entries.
            m_DispInstUIControl.BuildContextMenuStrip_Chart(contextMenuStrip_Chart, saveChartImageMotorToolStripMenuItem, copyChartImageMotorToolStripMenuItem);
        }


        /// <summary>
        /// 計測値表示項目コンテキストメニュー構築
        /// </summary>
        public void BuildContextMenu()
        {
            try
            {
                // Clears the current menu instance; if the target supplies a menu below, that new
                // menu replaces the instance.
                this.contextMenu_DispItemSel.Items.Clear();
                if (m_CommTarget != null)
                {
                    // A menu from the target replaces the field, and the fallback build below is
                    // skipped; the calculation group is still appended after it.
                    ContextMenuStrip menu = m_CommTarget.CreateMeasItemMenu(new EventHandler(this.MenuSelEvent));
                    if (menu != null)
                    {
                        contextMenu_DispItemSel = menu;
                    }
                    else//UI_XMLファイルが存在しないor異常
                    {
                        // Fallback menu: first an OFF entry whose group -1 clears the row.
                        CDispSetting.MEAS_ITEM_LIST_ELEMENT[] SelectInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1];
                        SelectInfo[0] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0, 0, 0);
                        ToolStripMenuItemWithMeasItemInfo menu_item = new ToolStripMenuItemWithMeasItemInfo("OFF",
                                                             SelectInfo);
                        contextMenu_DispItemSel.Items.Add(menu_item);
                        menu_item.Click += new EventHandler(this.MenuSelEvent);

                        // Lists each group that has items and is not a harmonic group; each item
                        // is listed only when its channel-existence attribute is non-zero.
                        int group_num = m_CommTarget.GetGroupNum();
                        for (int grp = 0; grp < group_num; grp++)
                        {
                            int item_num = m_CommTarget.GetGroupItemNum(grp);
                            if (item_num > 0 && !m_CommTarget.IsHarmonicGourp(grp))
                            {
                                String group_name = m_CommTarget.GetGroupLabal(grp);
                                ToolStripMenuItem group = new ToolStripMenuItem(group_name);

                                contextMenu_DispItemSel.Items.Add(group);

                                for (int item = 0; item < item_num; item++)
                                {
                                    CMeasItem meas_item = m_CommTarget.GetMeasItem(grp, item);
                                    if (meas_item != null && meas_item.m_ChExistAttr != 0)
                                    {
                                        String group_item = meas_item.m_DispLabel;
                                        SelectInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1];
                                        // The item-level entry selects channel 0 and type 0, but
                                        // MenuSelEvent ignores it once it has child entries.
                                        SelectInfo[0] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_TargetNo, grp, item, 0, 0, 0, 0);
                                        ToolStripMenuItemWithMeasItemInfo item_group = new ToolStripMenuItemWithMeasItemInfo(group_item,
                                                                                                                         SelectInfo);
                                        group.DropDownItems.Add(item_group);
                                        item_group.Click += new EventHandler(this.MenuSelEvent);

                                        // For each channel: an available item with several data
                                        // types gets a channel submenu that holds the types,
                                        // except that a single-channel item takes the types
                                        // directly. An available item with one type gets a
                                        // selectable channel entry when it has several channels.
                                        // An unavailable channel is skipped unless the attribute
                                        // is exactly CH_SIGMA_EXIST.
                                        for (int ch = 0; ch < meas_item.m_ChNum; ch++)
                                        {
                                            // A channel is listed only if the item enables it and
                                            // the target reports that channel as available.
                                            bool is_avail = meas_item.IsEnable(ch, false) && m_CommTarget.IsAvailableCh(ch);
                                            string group_item_ch = is_avail ? m_CommTarget.GetMeasItemChLabel(meas_item, ch, false) : string.Empty;

                                            ToolStripMenuItem group_item_ch_type = item_group;
                                            if (is_avail)
                                            {
                                                if (meas_item.m_DataTypeNum > 1)
                                                {
                                                    if (meas_item.m_ChNum > 1)
                                                    {
                                                        ToolStripMenuItem item_group_item_ch = new ToolStripMenuItem(group_item_ch);
                                                        item_group.DropDownItems.Add(item_group_item_ch);
                                                        group_item_ch_type = item_group_item_ch;
                                                    }
                                                    else
                                                    {
                                                        group_item_ch_type = item_group;
                                                    }
                                                }
                                                else
                                                {
                                                    if (meas_item.m_ChNum > 1)
                                                    {
                                                        SelectInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1];
                                                        SelectInfo[0] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_TargetNo, grp, item, ch, 0, 0, 0);
                                                        ToolStripMenuItemWithMeasItemInfo item_group_item_ch = new ToolStripMenuItemWithMeasItemInfo(group_item_ch,
                                                                                                                                                     SelectInfo);
                                                        item_group.DropDownItems.Add(item_group_item_ch);
                                                        item_group_item_ch.Click += new EventHandler(this.MenuSelEvent);
                                                    }
                                                    // Single-type items need no type entries, so the
                                                    // loop moves on to the next channel.
                                                    continue;
                                                }
                                            }
                                            else if (meas_item.m_ChExistAttr != CH_SIGMA_EXIST)
                                            {
                                                continue;
                                            }
                                            // Each type gets its own selectable entry; types with
                                            // an empty name are left out.
                                            if (meas_item.m_DataTypeNum > 1)
                                            {
                                                for (int type = 0; type < meas_item.m_DataTypeNum; type++)
                                                {
                                                    SelectInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1];
                                                    SelectInfo[0] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(m_TargetNo, grp, item, ch, type, 0, 0);
                                                    string group_item_ch_type_name = meas_item.GetDataTypeString(type);
                                                    if (!string.IsNullOrEmpty(group_item_ch_type_name))
                                                    {
                                                        ToolStripMenuItemWithMeasItemInfo item_group_item_ch_type = new ToolStripMenuItemWithMeasItemInfo(group_item_ch_type_name,
                                                                                                                                                           SelectInfo);
                                                        group_item_ch_type.DropDownItems.Add(item_group_item_ch_type);
                                                        item_group_item_ch_type.Click += new EventHandler(this.MenuSelEvent);
                                                    }
                                                }
                                            }
                                            if (meas_item.m_ChExistAttr == CH_SIGMA_EXIST)
                                            {
                                                // Items with the sigma attribute get one pass,
                                                // whatever their channel count.
                                                ch = meas_item.m_ChNum;//exit loop.
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Calculation entries use group CALCULATION_GRP_IDX and target -1. Disabled
                // operations stay in the list but cannot be clicked.
                if (m_Calculator != null && m_Calculator.m_CalcNum > 0)
                {
                    ToolStripMenuItem calc_group = new ToolStripMenuItem(Resources.IDS_CAL);
                    this.contextMenu_DispItemSel.Items.Add(calc_group);

                    for (int idx = 0; idx < m_Calculator.m_CalcNum; idx++)
                    {
                        CalcOperationBase calc_operation = m_Calculator.GetCalcOperation(idx);
                        string calc_item_name = calc_operation.m_IdString;
                        if (!String.IsNullOrWhiteSpace(calc_operation.m_InfoString))
                        {
                            // The label becomes "id:info" when the info text is not blank.
                            calc_item_name += ":" + calc_operation.m_InfoString;
                        }
                        CDispSetting.MEAS_ITEM_LIST_ELEMENT[] SelectInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT[1];
                        SelectInfo[0] = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, CALCULATION_GRP_IDX, idx, 0, 0, 0, 0);
                        string tooltip_text = calc_item_name;
                        ToolStripMenuItemWithMeasItemInfo menu_item = new ToolStripMenuItemWithMeasItemInfo(calc_item_name,
                                                                                                           SelectInfo,tooltip_text);
                        calc_group.DropDownItems.Add(menu_item);
                        menu_item.Enabled = calc_operation.Enable;
                        menu_item.Click += new EventHandler(this.MenuSelEvent);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("CDispInstForm::BuildContextMenu():" + e.Message);
            }
        }

        /// <summary>
        /// メニュー項目選択イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuSelEvent(object sender, EventArgs e)
        {
            // Attached only to entries that carry selection info, so the cast holds for these
            // menus.
            ToolStripMenuItemWithMeasItemInfo menu_item = (ToolStripMenuItemWithMeasItemInfo)sender;
            if (m_CommTarget != null)
            {
                CDispSetting.MEAS_ITEM_LIST_ELEMENT[] SelectInfo = menu_item.m_MeasItemInfo;
                // Entries with children only open their submenu; a leaf writes its selection into
                // the row recorded when the grid button was clicked.
                if (!menu_item.HasDropDownItems)
                {
                    SetInstDispItem(SelectInfo[0], m_SelectedDispItemNo);
                }
            }
        }

        /// <summary>
        /// グループオープン時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrp_Opening(object sender, EventArgs e)
        {
            // The Opening and Click handlers below build m_ContextMenuSelectInfo from the top
            // down: group, then item, channel and type, each found from the menu text. Each level
            // resets the fields beneath it to 0.
            ToolStripMenuItem grp_item = (ToolStripMenuItem)sender;
            if (m_CommTarget != null)
            {
                m_ContextMenuSelectInfo.group = m_CommTarget.GetGroupIndex(grp_item.Text);
            }
            else
            {
                m_ContextMenuSelectInfo.group = 0;
            }
            m_ContextMenuSelectInfo.item_no = 0;
            m_ContextMenuSelectInfo.ch = 0;
            m_ContextMenuSelectInfo.type = 0;
        }

        /// <summary>
        /// グループ項目選択時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrp_Click(object sender, EventArgs e)
        {
            // Only a group with no children selects directly, using the info gathered so far.
            if (!((ToolStripMenuItem)sender).HasDropDownItems)
            {
                //group item nodeがdropdown items持たない場合,set disp display item
                SetInstDispItem(m_ContextMenuSelectInfo, m_SelectedDispItemNo);
            }
        }
        /// <summary>
        /// グループ項目オープン時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrpItem_Opening(object sender, EventArgs e)
        {
            ToolStripMenuItem grp_item = (ToolStripMenuItem)sender;
            if (m_CommTarget != null)
            {
                int group = m_ContextMenuSelectInfo.group;
                // The item index is looked up within the group that the group-level handler
                // stored.
                m_ContextMenuSelectInfo.item_no = m_CommTarget.GetGroupItemIndex(group, grp_item.Text);
            }
            else
            {
                m_ContextMenuSelectInfo.item_no = 0;
            }
            m_ContextMenuSelectInfo.ch = 0;
            m_ContextMenuSelectInfo.type = 0;
        }

        /// <summary>
        /// グループ項目選択時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrpItem_Click(object sender, EventArgs e)
        {
            // A childless item entry selects with channel and type still at 0.
            if (!((ToolStripMenuItem)sender).HasDropDownItems)
            {
                SetInstDispItem(m_ContextMenuSelectInfo, m_SelectedDispItemNo);
            }
        }

        /// <summary>
        /// グループ項目チャネルオープン時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrpItemCh_Opening(object sender, EventArgs e)
        {
            ToolStripMenuItem grp_item_ch = (ToolStripMenuItem)sender;

            if (m_CommTarget != null)
            {
                // The channel number is found from the entry's text.
                m_ContextMenuSelectInfo.ch = m_CommTarget.GetMeasItemChNo(grp_item_ch.Text);
            }
            else
            {
                m_ContextMenuSelectInfo.ch = 0;
            }
            m_ContextMenuSelectInfo.type = 0;
        }

        /// <summary>
        /// グループ項目チャネル選択時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrpItemCh_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem grp_item_ch = (ToolStripMenuItem)sender;
            if (m_CommTarget != null)
            {
                // The channel is set again on click, so a direct click without an Opening event
                // still selects the right channel.
                m_ContextMenuSelectInfo.ch = m_CommTarget.GetMeasItemChNo(grp_item_ch.Text);
                if (!grp_item_ch.HasDropDownItems)
                {
                    SetInstDispItem(m_ContextMenuSelectInfo, m_SelectedDispItemNo);
                }
            }
        }
        /// <summary>
        /// グループ項目チャネル種別選択時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuGrpItemChType_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem grp_item = (ToolStripMenuItem)sender;

            m_ContextMenuSelectInfo.type = m_CommTarget.GetMeasItemChNo(grp_item.Text);

            if (m_CommTarget != null)
            {
                int group = m_ContextMenuSelectInfo.group;
                int item = m_ContextMenuSelectInfo.item_no;
                // Group and item come from the earlier Opening handlers; the type is then looked
                // up by this entry's text.
                CMeasItem meas_item = m_CommTarget.GetMeasItem(group, item);
                m_ContextMenuSelectInfo.type = meas_item.GetDataType(grp_item.Text);
            }
            if (!grp_item.HasDropDownItems)
            {
                SetInstDispItem(m_ContextMenuSelectInfo, m_SelectedDispItemNo);
            }
        }

        /// <summary>
        /// Pixel font size that fits char_num characters across width_px and line_num lines into
        /// height_px. The width term is max(8, width / char_num) * 2 and the height term is max(16,
        /// height / line_num) * 0.75, so a line fits its row (a text taller than its cell is not
        /// drawn at all under Mono) and the result is never below 12. Example: 120 px wide with 8
        /// characters and 60 px high with 3 lines gives min(30, 15) = 15.
        /// </summary>
        private int CalcFontSize(int height_px, int width_px, int char_num, int line_num = 1)
        {
            // With zero char_num or line_num the division throws, the catch logs it and the result
            // stays 8. The margins are zero.
            int font_size = MIN_FONT_SIZE;
            int margin_w = 0;
            int margin_h = 0;
            float correct_rate = 0.75f;
            try
            {
                int font_size_x = Math.Max(MIN_FONT_SIZE, (width_px - margin_w) / char_num) * 2;
                int font_size_y = Math.Max(2 * MIN_FONT_SIZE, (height_px - margin_h) / line_num);
                // The cast truncates. Example: 40 px wide with 13 characters gives max(8, 3) * 2 =
                // 16; 30 px high with 1 line gives 30 * 0.75 = 22.5; the result is 16.
                font_size = (int)Math.Min(font_size_x, font_size_y * correct_rate);
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::CalcFontSize():" + e.Message);
            }
            return font_size;
        }

        /// <summary>
        /// 行のスタイル変更
        /// </summary>
        /// <param name="row"></param>
        private void SetDataListRowStyle(int row)
        {
            try
            {
                // Rows outside the current grid are ignored.
                if (row < dgvInstNumDisp.Rows.Count)//destinguish whether item exist with row index
                {
                    int margin = 0;
                    int height = dgvInstNumDisp.Rows[row].Height - margin;
                    const int items_per_line = 3;
                    int char_num = 8;
                    int char_num2 = 13;
                    // The name column is sized for 8 characters on 3 lines, the value column for
                    // 13 characters on one line; both fonts use pixel units.
                    int font_size = CalcFontSize(height, dgvInstNumDisp.Columns[0].Width, char_num, items_per_line);
                    int font_size2 = CalcFontSize(height, dgvInstNumDisp.Columns[1].Width, char_num2);
                    bool one_more_area = false;
                    dgvInstNumDisp[0, row].Style.Font = new Font(dgvInstNumDisp.Font.Name, font_size, dgvInstNumDisp.Font.Style, GraphicsUnit.Pixel);
                    dgvInstNumDisp[1, row].Style.Font = new Font(dgvInstNumDisp.Font.Name, font_size2, dgvInstNumDisp.Font.Style, GraphicsUnit.Pixel);

                    // Wrapping turns on when three lines of the name font fit in the row. For
                    // example, a line spacing of 17 in a 60 px row gives 51 < 60.
                    if (dgvInstNumDisp[0, row].Style.Font.GetHeight() * 3 < height)
                    {
                        one_more_area = true;
                    }
                    if (one_more_area)
                    {
                        dgvInstNumDisp[0, row].Style.WrapMode = DataGridViewTriState.True;
                        one_more_area = true;
                    }
                    else
                    {
                        dgvInstNumDisp[0, row].Style.WrapMode = DataGridViewTriState.False;
                    }
                    // Stored so the title below is rebuilt with line breaks or spaces to match.
                    m_MeasValueTitlesMulti[row] = one_more_area;

                    if (m_CommTarget != null)
                    {
                        CDispSetting.MEAS_ITEM_LIST_ELEMENT SelectInfo
                          = m_CommTarget.GetDispListItem(m_DispID, row);

                        // The title is rebuilt because its separator may have changed with the
                        // wrap setting.
                        SetInstDispItemLabel(SelectInfo, row);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst.SetDataListRowStyle" + e.Message);
            }
        }

        /// <summary>
        /// 計測値領域フォーマット更新
        /// </summary>
        /// <param name="ItemNum"></param>
        /// <param name="waveUpdateFlag"></param>
        private void update_meas_value_disp_format(int ItemNum, bool waveUpdateFlag)
        {
            try
            {
                this.SuspendLayout();
                // Clearing drops all row contents; the titles and values are refilled by
                // update_disp_value_all at the end.
                dgvInstNumDisp.Rows.Clear();
                dgvInstNumDisp.AllowUserToAddRows = false;
                int ClientRectangle_height = dgvInstNumDisp.ClientRectangle.Height - 3;
                if (ItemNum <= 0)
                {
                    // A count of zero or less falls back to the default of 4 rows.
                    ItemNum = m_DispNumDefault;
                }
                // The client height minus 3 is split evenly, with at least 20 px per row. For
                // example, 403 px with 4 rows gives 100 px; with 32 rows 400 / 32 = 12, so rows
                // get 20 px and the grid scrolls.
                int height = Math.Max(ClientRectangle_height / ItemNum, 20);
                for (int i = 0; i < ItemNum; i++)
                {
                    dgvInstNumDisp.Rows.Add();

                    // Setting the height also raises RowHeightChanged, which runs
                    // SetDataListRowStyle for this row.
                    dgvInstNumDisp.Rows[i].Height = height;
                    SetDataListRowStyle(i);
                    // Puts the ">" caption on the settings button cell of each row.
                    dgvInstNumDisp.Rows[i].Cells["colmnSetting"].Value = ">";
                }
                m_InstItemNum = ItemNum;
                if (m_CommTarget != null)
                {
                    // The new count is stored so the next open restores it.
                    m_CommTarget.SetDispOption(m_DispID, (int)DISP_OPTION.ITEM_NUM, (uint)(m_InstItemNum));
                }
                // The new rows are empty, so they are filled even without a new measurement.
                m_MeasValueTimeStamp = DateTime.MinValue;
                update_disp_value_all(waveUpdateFlag);
                this.ResumeLayout(false);
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::update_meas_value_disp_format():" + e.Message);
            }
        }

        /// <summary>
        /// チャート更新
        /// </summary>
        /// <param name="option"></param>
        void UpdateChart(UPDATE_CHART_ITEM option = UPDATE_CHART_ITEM.ALL)
        {
            try
            {
                // A request that arrives while a worker is running is dropped, not queued.
                if (m_GettingWaveDispChart)
                {
                    return;
                }
                if (m_CommTarget == null)
                {
                    Console.WriteLine("DispInst::UpdateGraphData() Target None!! ");
                    return;
                }
                if (!m_CommTarget.WaveDataCondition)
                {
                    // A target without wave data has the wave checkbox unticked and disabled.
                    // m_UpdateDispNow is cleared because no worker will run to clear it.
                    chkbxDispWave.Checked = false;
                    chkbxDispWave.Enabled = false;
                    Console.WriteLine("DispInst::UpdateGraphData() Waveform None!! ");
                    m_UpdateDispNow = false;
                    return;
                }
                if (m_CommTarget.m_InstWave == null)
                {
                    Console.WriteLine("DispInst::UpdateGraphData() Waveform None!! ");
                    m_UpdateDispNow = false;
                    return;
                }
                // Input is disabled while a fetch runs; the worker's finally block re-enables it
                // through Invoke.
                this.btnUpdate.Enabled = false;
                chkbxDispWave.Enabled = false;
                tableLayoutPanel_Wave.Enabled = false;
                labelWaveState.Visible = true;
                labelWaveState.Text = "";


                this.dgvInstNumDisp.Enabled = false;
                this.cmbbxDispItemNum.Enabled = false;

                // The matching ResumeLayout runs in the worker's finally block, and only while the
                // form is visible.
                this.SuspendLayout();

                // The option flags travel to the worker as its state object.
                ThreadPool.QueueUserWorkItem(this.UpdateChartWorkerThread, option);
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::UpdateGraphData():" + e.Message);
            }
        }

        private void UpdateChartWorkerThread(object stateInfo)
        {
            // m_GettingWaveDispChart is set inside the lock, so any UpdateChart call made from
            // here on returns at once.
            lock (lockObj)
            {
                var option = (UPDATE_CHART_ITEM)stateInfo;

                bool update_wave_data = false;
                m_GettingWaveDispChart = true;
                int chart_u;
                int chart_i;
                int chart_motor;
                try
                {
                    if (!this.Visible)
                    {
                        // A hidden form skips all work; the finally block still clears the flags.
                        return;
                    }
                    InstWave inst_wave = this.m_CommTarget.m_InstWave;

                    DateTime dt_start = DateTime.Now;

                    chart_u = (int)InstWave.WAVE_INDEX.U;

                    chart_i = (int)InstWave.WAVE_INDEX.I;
                    chart_motor = (int)InstWave.WAVE_INDEX.MOTOR;
                    ChartElement[] cm = m_CommTarget.GetInstWave(chart_motor);

                    // Test path: 10 samples for each of the 3 channels are written straight into
                    // the chart elements, with no device access.
                    if (option.HasFlag(UPDATE_CHART_ITEM.INPUT_DUMMY_DATA))
                    {
                        int maxPoint = 10;
                        inst_wave.SampligRate = 1.0;
                        if (option.HasFlag(UPDATE_CHART_ITEM.CHART_U))
                        {
                            int test_DS = 100;
                            for (int ch = 0; ch < m_ChNum; ch++)
                            {
                                short[] dumy = new short[maxPoint];
                                double test_value = m_rnd.NextDouble();
                                if (ch == 0)
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = (short)i;
                                    }
                                }
                                else if (ch == 1)
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = 0;
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = 0;
                                    }
                                }

                                inst_wave.m_ChartElements[chart_u][ch].SetData(string.Format("DUMMY_U{0}", ch + 1), test_DS, dumy, 1.00, 1.0, -1);
                            }
                        }
                        if (option.HasFlag(UPDATE_CHART_ITEM.CHART_I))
                        {
                            int test_DI = 10;
                            for (int ch = 0; ch < m_ChNum; ch++)
                            {
                                short[] dumy = new short[maxPoint];
                                double test_value = m_rnd.NextDouble() * 100;
                                if (ch == 0)
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = (short)(Math.Cos(i * 0.01 / Math.PI) * test_value);
                                    }
                                }
                                else if (ch == 1)
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = (short)(Math.Sin(i * 0.01 / Math.PI) * test_value);
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < maxPoint; i++)
                                    {
                                        dumy[i] = (short)(Math.Cos(i * 0.005 / Math.PI) * test_value);
                                    }
                                }

                                inst_wave.m_ChartElements[chart_i][ch].SetData(string.Format("DUMMY_I{0}", ch + 1), 1.0f, dumy, test_DI, 1.0, -1);
                            }
                        }
                        update_wave_data = true;
                    }
                    else if (option.HasFlag(UPDATE_CHART_ITEM.LOAD_WAVE_DATA))
                    {
                        if (IsCommActive)
                        {
                            // Requests a wave transfer, then polls every 100 ms until the request
                            // flag is cleared elsewhere or an abort is requested.
                            m_CommTarget.m_InstWave.m_UpdateRequest = true;     //波形送信の中断判定用
                            int icnt = 0;
                            while (m_CommTarget.m_InstWave.m_UpdateRequest)
                            {
                                Thread.Sleep(100);
                                if (m_AbortWaveUpdate) break;
                                // On every 10th poll, roughly once a second, the trigger-wait
                                // checkbox is copied into m_WaitTrgFlag and the wait state is
                                // shown; both run on the UI thread.
                                if (icnt % 10 == 0 && this.Visible)//1秒毎にステータス表示
                                {
                                    this.Invoke(
                                      (MethodInvoker)delegate ()
                                  {
                                      if (checkBoxWaitTrigger.Checked)
                                      {
                                          m_CommTarget.m_InstWave.m_WaitTrgFlag = true;
                                      }
                                      else
                                      {
                                          m_CommTarget.m_InstWave.m_WaitTrgFlag = false;
                                      }

                                      labelWaveState.Text = Resources.IDS_WAITING_WAVE + m_CommTarget.m_InstWave.WaveState;
                                      labelWaveState.Update();
                                  }
                                      );
                                }
                                icnt++;
                            }


                            // A new load moves the window back to the first sample.
                            m_start_data_num = 0;
                            // The data counts as new only when the request was completed, not when
                            // the wait ended because of an abort.
                            update_wave_data = !m_CommTarget.m_InstWave.m_UpdateRequest;

                            if (!m_CommTarget.bWaveDispUpdate)
                            {
                                // btnUnitWaveUpdate_Click clears bWaveDispUpdate. After this
                                // fetch, drawing is then skipped, and the finally block sets the
                                // flag back to true.
                                m_AbortWaveUpdate = true;
                            }
                        }
                    }
                    else if (option.HasFlag(UPDATE_CHART_ITEM.POINT_NUM))
                    {
                        // POINT_NUM rebuilds the series from the data already held.
                        update_wave_data = true;
                    }

                    if (this.Visible && !m_AbortWaveUpdate)
                    {
                        // Invoke waits for the UI thread, so lockObj stays held until drawing
                        // finishes.
                        this.Invoke(
                          (MethodInvoker)
                      delegate ()
                      {
                          DateTime dt_finish = DateTime.Now;
                          // The series are rebuilt for new data and for any LOAD request, even
                          // when no fetch took place.
                          if (update_wave_data || option.HasFlag(UPDATE_CHART_ITEM.LOAD_WAVE_DATA))
                          {
                              // The zoom is reset first; the series are then rebuilt under the
                              // target's measurement-data lock.
                              m_DispInstUIControl.ChartAreaAxisZoomReset(chartU, chartI, chartMotor);

                              lock (m_CommTarget.GetMeasDataSyncObject())
                              {
                                  int maxCh = m_ChartElement[chart_u].GetLength(0);

                                  m_DispInstUIControl.initialize_Chart2(chartU, chartI, chartMotor);
                                  m_DispInstUIControl.GetWaveDataAndDisplayChart(inst_wave, (uint)option);
                              }
                          }
                          // APPEARANCE restyles only the charts whose bits are set.
                          if (option.HasFlag(UPDATE_CHART_ITEM.APPEARANCE))
                          {
                              if (option.HasFlag(UPDATE_CHART_ITEM.CHART_U))
                              {
                                  // 始点と終点を描画繋がず描画するときはonにする
                                  // 　間引き時のエフェクト、始終点消えを防止
                                  m_DispInstUIControl.ChartOnceEnable(this.tableLayoutPanel_Wave);

                                  ChartAppearanceSetting(chartU, inst_wave, InstWave.WAVE_INDEX.U, 1.0, 1.0);
                                  chartU.ChartAreas[0].RecalculateAxesScale();
                              }
                              if (option.HasFlag(UPDATE_CHART_ITEM.CHART_I))
                              {
                                  // 始点と終点を描画繋がず描画するときはonにする
                                  // 　間引き時のエフェクト、始終点消えを防止
                                  m_DispInstUIControl.ChartOnceEnable(this.tableLayoutPanel_Wave);

                                  ChartAppearanceSetting(chartI, inst_wave, InstWave.WAVE_INDEX.I, 1.0, 1.0);
                                  chartI.ChartAreas[0].RecalculateAxesScale();
                              }

                              // The motor chart is restyled only when the target reports the
                              // OPT243 option.
                              if (option.HasFlag(UPDATE_CHART_ITEM.CHART_MOTOR) && m_CommTarget.OptInfo.HasFlag(CCommTarget.OPT_INFO.OPT243) == true)
                              {
                                  m_DispInstUIControl.ChartOnceEnable(this.tableLayoutPanel_Wave);
                                  ChartAppearanceSetting(chartMotor, inst_wave, InstWave.WAVE_INDEX.MOTOR, 1.0, 1.0);
                                  chartMotor.Legends[0].IsDockedInsideChartArea = false;
                                  if (m_CommTarget.OptInfo.HasFlag(CCommTarget.OPT_INFO.OPT243))
                                  {
                                      int motor_ch_num = m_ChartElement[chart_motor].GetLength(0);
                                      chartMotor.ChartAreas[0].RecalculateAxesScale();
                                      for (int ch = 0; ch < motor_ch_num; ch++)
                                      {
                                          if (option.HasFlag(UPDATE_CHART_ITEM.CHART_MOTOR))
                                          {
                                              Series motor_series = GetTargetSeries(InstWave.WAVE_INDEX.MOTOR, ch);
                                              if (cm != null)
                                              {
                                                  if (!cm[ch].IsWaveLogic)
                                                  {
                                                      // Analog channels show "header:grid interval
                                                      // unit/div"; for example, header "Tq" with interval
                                                      // 5 and unit "Nm" gives "Tq:5Nm/div". Logic channels
                                                      // show "name:Pulse".
                                                      motor_series.LegendText = string.Format("{0}:{1}{2}/div", cm[ch].m_LegendHeaderString, chartMotor.ChartAreas[0].AxisY.MajorGrid.Interval, cm[ch].m_UnitString);
                                                  }
                                                  else
                                                  {
                                                      motor_series.LegendText = motor_series.Name + ":Pulse";
                                                  }
                                              }
                                          }
                                      }
                                  }
                              }
                              // The target's waveform buffers are released once the charts are
                              // drawn.
                              m_CommTarget.DisposeWaveformData(true, false);
                              // (Option 243対応)
                              // 自動ファイル保存
                              if (checkBoxAutoSave.Checked)
                              {
                                  string path_name = textBoxSaveto.Text;
                                  FileNameMaker fm = new FileNameMaker(path_name, FileMode.OpenOrCreate);
                                  string file_name = fm.GetUsableFileName();
                                  // Auto-save writes the CSV inline on the UI thread inside this
                                  // Invoke, to a name that FileNameMaker derives from the path in
                                  // the text box.
                                  CsvOutput(file_name, false);
                              }
                              DateTime dt = DateTime.Now;
                              TimeSpan span = new TimeSpan(dt.Ticks - dt_start.Ticks);
                              TimeSpan span2 = new TimeSpan(dt.Ticks - dt_finish.Ticks);
                              // Logs the total time since the worker started and the drawing time.
                              Console.WriteLine("CDispInstForm::UpdateChartWorker()  {0}msec:total {1}msec:draw disp_num={2}"
                                  , span.TotalMilliseconds, span2.TotalMilliseconds
                                  , m_CommTarget.m_InstWave.WavePointNumForDisp);
                          }
                      }
                      );
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("DispInst::UpdateChartWorker():" + e.Message);
                }
                finally
                {
                    // UI state is restored on the UI thread, and only while the form is visible.
                    if (this.Visible)
                    {
                        this.Invoke(
                          (MethodInvoker)
                      delegate ()
                      {
                          labelWaveState.Visible = false;
                          labelWaveState.Text = "";
                          this.btnUpdate.Enabled = true;
                          chkbxDispWave.Enabled = true;
                          tableLayoutPanel_Wave.Enabled = true;
                          ControlEnableForWaveformUpdate();
                          this.ResumeLayout(false);
                          this.Refresh();
                      }
                      );
                    }
                    // The flags are cleared after the UI work; StopWaveAutoUpdate polls them and
                    // then stops waiting.
                    m_GettingWaveDispChart = false;
                    m_UpdateDispNow = false;
                    m_AbortWaveUpdate = false;
                    // Completes a close that FormClosing refused earlier; this time FormClosing
                    // finds no fetch running.
                    if (m_WaveCancel4Close && this.Visible)
                    {
                        this.Invoke(
                          (MethodInvoker)
                      delegate ()
                      {
                          this.Close();
                      }
                      );
                    }
                    // Both flags go back to true, so the next run loads unit and motor waves
                    // again.
                    m_CommTarget.bUnitWaveDataUpdate = true;
                    m_CommTarget.bWaveDispUpdate = true;
                }
            }
        }

        void GetWaveDispChartPW6001(InstWave anInst_wave, UPDATE_CHART_ITEM anOption)
        {
            int chart_u = (int)InstWave.WAVE_INDEX.U;
            int chart_i = (int)InstWave.WAVE_INDEX.I;
            int chart_motor = (int)InstWave.WAVE_INDEX.MOTOR;
            ChartElement[] chart_elements_motor = m_CommTarget.GetInstWave(chart_motor);
            // SkipPoint is the number of points to show per series; the full data is reduced to
            // this many by max/min blocks.
            int SkipPoint = anInst_wave.WavePointNumForDisp;
            int ch = 0;
            int i = 0;

            // chart_u/i間引き取得じゃない時用
            int u_valid_ch_num = m_ChartElement[chart_u].GetLength(0);
            // X step per sample; X values advance by this step times the block size.
            double sampling_rate_i = anInst_wave.SampligRate;

            long num_of_plot = 0;

            Series seriesMotor = GetTargetSeries(InstWave.WAVE_INDEX.MOTOR, ch);

            try
            {
                for (ch = 0; ch < u_valid_ch_num; ch++)
                {
                    if (anOption.HasFlag(UPDATE_CHART_ITEM.CHART_U))
                    {
                        num_of_plot += MakeChartPoint(ch, chart_u, anInst_wave);
                    }
                    if (anOption.HasFlag(UPDATE_CHART_ITEM.CHART_I))
                    {
                        num_of_plot += MakeChartPoint(ch, chart_i, anInst_wave);
                    }
                }

                if (m_CommTarget.OptInfo.HasFlag(CCommTarget.OPT_INFO.OPT243) == true)
                {
                    int motor_num = m_ChartElement[chart_motor].GetLength(0);
                    for (ch = 0; ch < motor_num; ch++)
                    {
                        if (anOption.HasFlag(UPDATE_CHART_ITEM.CHART_MOTOR))
                        {
                            seriesMotor = GetTargetSeries(InstWave.WAVE_INDEX.MOTOR, ch);
                            if (chart_elements_motor[ch].IsWaveLogic)
                            {
                                // Logic channels carry four Y values: offset max and min for
                                // drawing, and the raw max and min that the tooltips read as
                                // #VALY3 and #VALY4.
                                seriesMotor.YValuesPerPoint = 4;
                            }
                            if (chart_elements_motor != null)
                            {
                                int point_num = chart_elements_motor[ch].GetDataMAXMIN().GetLength(0);
                                double[] maxData = new double[Math.Min(SkipPoint, point_num)];
                                double[] minData = new double[Math.Min(SkipPoint, point_num)];
                                // Block size; for example, 10000 samples shown as 1000 points
                                // gives 10, so each point advances X by 10 sample steps.
                                int SkipNum = (int)Math.Ceiling((double)point_num / (double)SkipPoint);
                                MakeChartPointSkip(chart_elements_motor[ch], anInst_wave, maxData, minData);
                                if (minData != null)
                                {
                                    int mini_length = minData.GetLength(0);
                                    double x_value = 0;
                                    for (i = 0; i < mini_length; i++)
                                    {
                                        if (i < mini_length)
                                        {
                                            int iLogicGraphDispHoseiValue = 0;
                                            if (chart_elements_motor[ch].IsWaveLogic)
                                            {
                                                // Offset 2 - 2*ch gives +2, 0, -2 and -4 for
                                                // channels A-D, which stacks the pulse traces on the
                                                // secondary axis fixed at -5..5.
                                                iLogicGraphDispHoseiValue = iLogicData_GraphDispHoseiValue(ch);
                                            }

                                            if (!chart_elements_motor[ch].IsWaveLogic)
                                            {
                                                seriesMotor.Points.AddXY(x_value,
                                                        maxData[i] ,
                                                        minData[i]);
                                            }
                                            else
                                            {
                                                seriesMotor.Points.AddXY(x_value,
                                                        maxData[i] + iLogicGraphDispHoseiValue,
                                                        minData[i] + iLogicGraphDispHoseiValue,
                                                        maxData[i],
                                                        minData[i]);
                                            }
                                        }
                                        else
                                        {
                                            seriesMotor.Points.AddXY(x_value,
                                                    double.NaN, double.NaN
                                                    );
                                        }
                                        x_value += sampling_rate_i * SkipNum;
                                    }
                                }
								// A label of 3 or more characters shows only its third character;
								// for example, "CHB" shows "B".
								if (3 <= chart_elements_motor[ch].m_Label.Length)
								{
									m_chkbxChartChOnOff[chart_motor][ch].Text = chart_elements_motor[ch].m_Label.Substring(2,1);
								}
								else
								{
									m_chkbxChartChOnOff[chart_motor][ch].Text = chart_elements_motor[ch].m_Label;
								}
							}
                            num_of_plot += seriesMotor.Points.Count;
                            if (chart_elements_motor[ch].IsWaveLogic)
                            {
                                // Logic traces use the secondary axis so they keep their own fixed
                                // scale.
                                seriesMotor.YAxisType = AxisType.Secondary;
                            }
                            else
                            {
                                seriesMotor.YAxisType = AxisType.Primary;
                            }

                            // ToolTip設定
                            if (!chart_elements_motor[ch].IsWaveLogic)
                            {
                                // Storage mode 0 holds a max and a min per point, so the tooltip
                                // shows two Y values; other modes show one.
                                if (anInst_wave.WaveStrageMode == 0)
                                {
                                    chart_elements_motor[ch].m_ToolTip =
                                    chart_elements_motor[ch].m_LegendHeaderString
                                    + "(Data No.#INDEX) \n #VALX{F2}ms \n #VALY1{F5}" + chart_elements_motor[ch].m_UnitString
                                    + ",#VALY2{F5}" + chart_elements_motor[ch].m_UnitString;
                                }
                                else
                                {
                                    chart_elements_motor[ch].m_ToolTip =
                                    chart_elements_motor[ch].m_LegendHeaderString
                                    + "(Data No.#INDEX) \n #VALX{F2}ms \n #VALY{F5}" + chart_elements_motor[ch].m_UnitString;
                                }
                            }
                            else
                            {
                                if (anInst_wave.WaveStrageMode == 0)
                                {
                                    chart_elements_motor[ch].m_ToolTip =
                                    "#SERIESNAME(Data No.#INDEX) \n #VALX{F2}ms \n #VALY3,#VALY4";
                                }
                                else
                                {
                                    chart_elements_motor[ch].m_ToolTip =
                                    "#SERIESNAME(Data No.#INDEX) \n #VALX{F2}ms \n #VALY4";
                                }
                            }
                        }
                    }
                }

                // 始点設定 (ウィンドウの左端を始点に)
                chartU.ChartAreas[0].AxisX.Minimum = m_start_data_num * m_CommTarget.m_InstWave.SampligRate;
                // The left edge is the window start times the sampling step, and the right edge is
                // the full point count times that step; for example, with step 0.01 and 10000
                // points the range is 0 to 100.
                chartI.ChartAreas[0].AxisX.Minimum = m_start_data_num * m_CommTarget.m_InstWave.SampligRate;
                chartMotor.ChartAreas[0].AxisX.Minimum = m_start_data_num * m_CommTarget.m_InstWave.SampligRate;

                // 終点設定 (ウィンドウの右端を終点に)
                chartU.ChartAreas[0].AxisX.Maximum = anInst_wave.WavePointNum * m_CommTarget.m_InstWave.SampligRate;
                chartI.ChartAreas[0].AxisX.Maximum = anInst_wave.WavePointNum * m_CommTarget.m_InstWave.SampligRate;
                chartMotor.ChartAreas[0].AxisX.Maximum = anInst_wave.WavePointNum * m_CommTarget.m_InstWave.SampligRate;
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::GetWaveDispChartPW6001():" + e.Message);
            }
        }


        internal void GetWaveDispChartPW6001(InstWave anInst_wave, uint _Option)
        {
          // Converts the helper's uint flags back to the enum.
          var option = (UPDATE_CHART_ITEM)_Option;
          GetWaveDispChartPW6001(anInst_wave, option);
        }

        
        internal void GetWaveDispChartPW333x(InstWave anInst_wave, uint _Option)
        {
            int chart_u = (int)InstWave.WAVE_INDEX.U;
            int chart_i = (int)InstWave.WAVE_INDEX.I;
            ChartElement[] cu = m_CommTarget.GetInstWave(chart_u);
            ChartElement[] ci = m_CommTarget.GetInstWave(chart_i);

            var option = (UPDATE_CHART_ITEM)_Option;

            int ch = 0;

            int valid_ch_num = m_ChartElement[chart_u].GetLength(0);

            for (ch = 0; ch < valid_ch_num; ch++)
            {
                if (option.HasFlag(UPDATE_CHART_ITEM.CHART_U))
                {
                    Series series = GetTargetSeries(InstWave.WAVE_INDEX.U, ch);
                    if (cu != null)
                    {
                        cu[ch].Regist2Series(series, anInst_wave.WavePointNum);
                        m_chkbxChartChOnOff[chart_u][ch].Text = cu[ch].m_Label;
                    }
                }
                if (option.HasFlag(UPDATE_CHART_ITEM.CHART_I))
                {
                    Series series = GetTargetSeries(InstWave.WAVE_INDEX.I, ch);
                    if (ci != null)
                    {
                        ci[ch].Regist2Series(series, anInst_wave.WavePointNum);
                        m_chkbxChartChOnOff[chart_i][ch].Text = ci[ch].m_Label;
                    }
                }
            }
        }

        private long MakeChartPoint(int ch, int chartUIType, InstWave aInstWave)
        {
            Series series = null;

            try
            {
                ChartElement[] chart_element = m_CommTarget.GetInstWave(chartUIType);
                int SkipPoint = aInstWave.WavePointNumForDisp;
                double SampliongRate = aInstWave.SampligRate;
                int StrageMode = aInstWave.WaveStrageMode;
                int loop_i = 0;
                int loop_u = 0;
                if (chartUIType == (int)InstWave.WAVE_INDEX.U)
                {
                    series = GetTargetSeries(InstWave.WAVE_INDEX.U, ch);
                }
                else
                {
                    series = GetTargetSeries(InstWave.WAVE_INDEX.I, ch);
                }

                // A channel is filled only when its element holds data in the ELECTNRIC_V slot.
                if (chart_element != null && chart_element[ch].GetData(ChartElement.DATA_INDEX.ELECTNRIC_V) != null)
                {
                    // 間引き位置のマックスミン取得
                    {
                        int point_num = chart_element[ch].GetDataMAXMIN().GetLength(0);
                        // There are at most SkipPoint output points, and fewer when the channel
                        // has fewer samples.
                        double[] maxData = new double[Math.Min(SkipPoint, point_num)];
                        double[] minData = new double[Math.Min(SkipPoint, point_num)];
                        int SkipNum = (int)Math.Ceiling((double)point_num / (double)SkipPoint);
                        MakeChartPointSkip(chart_element[ch], aInstWave, maxData, minData);
                        if (minData != null)
                        {
                            int mini_length = minData.GetLength(0);
                            double x_value = 0;
                            for (loop_i = 0; loop_i < mini_length; loop_i++)
                            {
                                series.Points.AddXY(x_value,
                                     maxData[loop_i], minData[loop_i]);
                                // X advances by one block of samples per point.
                                x_value += SampliongRate * SkipNum;
                            }

                            // 始点から終点までデータがない場合 NaN埋め
                            loop_u = Math.Min(point_num, SkipPoint);
                            for (loop_i = mini_length; loop_i < loop_u; loop_i++)
                            {
                                series.Points.AddXY(x_value,
                                     double.NaN, double.NaN
                                     );
                                x_value += SampliongRate * SkipNum;
                            }
                        }
                    }
                    // The checkbox caption follows the element's current label.
                    m_chkbxChartChOnOff[chartUIType][ch].Text = chart_element[ch].m_Label;

                    // ToolTip設定
                    const string tooltip_max_min = "#SERIESNAME(Data No.#INDEX) \n #VALX{F2}ms \n #VALY1";
                    const string tooltip_value = "#SERIESNAME(Data No.#INDEX) \n #VALX{F2}ms \n #VALY";
                    // Storage mode 0 shows max and min in the tooltip; other modes show a single
                    // value, both formatted with the element's Y format.
                    if (StrageMode == 0)
                    {
                        chart_element[ch].m_ToolTip =
                        tooltip_max_min + chart_element[ch].m_LabelFormatY + ",#VALY2" + chart_element[ch].m_LabelFormatY;
                    }
                    else
                    {
                        chart_element[ch].m_ToolTip =
                         tooltip_value + chart_element[ch].m_LabelFormatY;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::MakeChartPoint():" + e.Message);
            }
            return series.Points.Count;
        }

        /// <summary>
        /// Reduces one channel to block-wise extremes: the data is cut into blocks of ceil(points /
        /// SkipPoint) samples, and each block yields one min and one max.
        /// </summary>
        private void MakeChartPointSkip(ChartElement aChartElement, InstWave aInstWave, double[] aMaxSkipedData, double[] aMinSkipedData)
        {
            try
            {
                int SkipPoint = aInstWave.WavePointNumForDisp;
                int StrageMode = aInstWave.WaveStrageMode;
                double[] MinData = null;
                double[] MaxData = null;

                // 生データ取得と代入
                // HzAveの場合は計算してMinData[0]にMaxData[0]と同じデータをいれる
                if (StrageMode == 0)
                {
                    // In storage mode 0 the two source arrays come from separate slots; in other
                    // modes only the combined MAXMIN array is read.
                    MinData = aChartElement.GetData(ChartElement.DATA_INDEX.ELECTNRIC_V);
                    MaxData = aChartElement.GetData(ChartElement.DATA_INDEX.CURRENT_A);
                }
                else
                {
                    MaxData = aChartElement.GetDataMAXMIN();
                }

                if (MinData == null)
                {
                    // A one-element array stands in when there is no min source.
                    MinData = new double[1];
                }

                int PointNum = MaxData.GetLength(0);
                int SkipNum = (int)Math.Ceiling((double)PointNum / (double)SkipPoint);
                int wari_i = 0;
                int wari_k = 0;
                // Example: 25 samples with 10 display points gives blocks of 3 starting at 0, 3,
                // ..., 24, which is 9 blocks, the last holding 1 sample; output slot 9 becomes NaN
                // below.
                while (wari_k < PointNum)
                {
                    // The last block holds what is left when PointNum is not a multiple of SkipNum.
                    int BlockNum = Math.Min(SkipNum, PointNum - wari_k);
                    double[] workMin = new double[BlockNum];
                    double[] workMax = new double[BlockNum];
                    // The block minimum is always taken from MaxData; the block maximum comes from
                    // MaxData in mode 1 and from MinData otherwise.
                    Array.Copy(MaxData, wari_k, workMin, 0, BlockNum); // MaxData配列から、
                    if (StrageMode == 1)
                    {
                        Array.Copy(MaxData, wari_k, workMax, 0, BlockNum); // MAXデータをコピー 
                    }
                    else
                    {
                        Array.Copy(MinData, wari_k, workMax, 0, BlockNum); // MinデータまたはMaxデータをそのまま
                    }

                    // 最大値最小値を取得
                    aMinSkipedData[wari_i] = workMin.Min();
                    aMaxSkipedData[wari_i] = workMax.Max();

                    wari_k += SkipNum;
                    wari_i++;
                }
                // Slots past the last block have no data and are drawn as gaps.
                for (; wari_i < aMinSkipedData.Length; wari_i++)
                {
                    aMinSkipedData[wari_i] = aMaxSkipedData[wari_i] = double.NaN;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::MakeChartPointSkip():" + e.Message);
            }
        }

        private Series GetTargetSeries(InstWave.WAVE_INDEX wave_index, int ch)
        {
            Series series = null;
            string chart_legend;
            string series_name = string.Empty;
            switch (wave_index)
            {
                case InstWave.WAVE_INDEX.U:
                    {
                        chart_legend = "U";
                        series_name = chart_legend + (ch + 1).ToString();
                        series = chartU.Series[series_name];
                        break;
                    }
                case InstWave.WAVE_INDEX.I:
                    {
                        chart_legend = "I";
                        series_name = chart_legend + (ch + 1).ToString();
                        series = chartI.Series[series_name];
                        break;
                    }
                case InstWave.WAVE_INDEX.MOTOR:
                    {
                        chart_legend = "CH";
						if (ch == 0) { chart_legend = "CH A"; }
						if (ch == 1) { chart_legend = "CH B"; }
						if (ch == 2) { chart_legend = "CH C"; }
						if (ch == 3) { chart_legend = "CH D"; }
						series_name = chart_legend;
						series = chartMotor.Series[series_name];
                        break;
                    }
            }

            return series;
        }

        /// <summary>
        /// チャートスケール設定
        /// </summary>
        /// <param name="chart"></param>
        private void ChartAppearanceSetting(Chart chart, InstWave inst_wave, InstWave.WAVE_INDEX wave_index, double x_disp_rate = 1.0, double y_disp_rate = 1.0)
        {
            if (chart == null)
            {
                return;
            }
            try
            {

                ChartArea chart_area = chart.ChartAreas[0];
                Axis axis = chart_area.AxisX;
                ChartElement[] chart_element = inst_wave.m_ChartElements[(int)wave_index];
                // Charts without element data keep their current look.
                if (chart_element == null) return;
                // The target supplies scroll, cursor, tooltip and legend settings, keyed by the
                // chart's X axis.
                InstWaveChartSetting instc_setting = m_CommTarget.GetInstWaveChartSetting(axis);
                Series series;
                int ch = 0;
                int ch_num = chart_element.GetLength(0);
                int disp_enable_ch = 0;
                double max_value = 0;
                double min_value = 0;
                double sampling_rate = 0;
                // The checkbox and colour-button state is copied into each element. A hidden
                // channel's series is detached by giving it an empty ChartArea name.
                for (ch = 0; ch < ch_num; ch++)
                {
                    series = GetTargetSeries(wave_index, ch);
                    chart_element[ch].m_DispEnable = m_chkbxChartChOnOff[(int)wave_index][ch].Checked;
                    chart_element[ch].m_Label = m_chkbxChartChOnOff[(int)wave_index][ch].Text;
                    chart_element[ch].WaveColor = m_btnChartChColor[(int)wave_index][ch].BackColor;
                    if (chart_element[ch].m_DispEnable == true)
                    {
                        disp_enable_ch++;
                    }
                    series.ChartArea = (chart_element[ch].m_DispEnable == true) ? chart_area.Name : "";
                    series.Color = m_btnChartChColor[(int)wave_index][ch].BackColor;
                    // Plotting uses real X values (time), which overrides the designer's indexed
                    // setting.
                    series.IsXValueIndexed = false;
                    series.ToolTip = (instc_setting.ToolTip == true) ? chart_element[ch].m_ToolTip : "";

                    // The Y range is the envelope of all channels and starts from 0, so 0 is
                    // always inside it; for example, uppers 10 and 5 with lower -3 give -3..10.
                    max_value = Math.Max(max_value, chart_element[ch].m_Upper);
                    min_value = Math.Min(min_value, chart_element[ch].m_Lower);
                    sampling_rate = chart_element[ch].SamplingRate;
                }
                // Zoom and cursor selection are enabled only while at least one channel is shown.
                bool scrl_ena = disp_enable_ch > 0;
                bool cursor_enable = scrl_ena;
                // Channel 0 supplies the Y label format and the series used for the cursor
                // interval below.
                ch = 0;
                series = GetTargetSeries(wave_index, ch);

                // 横軸設定
                LabelStyle xlstyle = axis.LabelStyle;
                if (!String.IsNullOrWhiteSpace(inst_wave.m_LabelFormatX))
                {
                    xlstyle.Format = inst_wave.m_LabelFormatX;
                }
                xlstyle.IsEndLabelVisible = true;

                // 縦軸設定
                Axis yaxis = chart_area.AxisY;

                // The display rates scale the Y range; every call in this form passes 1.0.
                yaxis.Maximum = max_value * y_disp_rate;
                yaxis.Minimum = min_value * y_disp_rate;

                LabelStyle ylstyle = yaxis.LabelStyle;
                if (!String.IsNullOrWhiteSpace(chart_element[ch].m_LabelFormatY))
                {
                    ylstyle.Format = chart_element[ch].m_LabelFormatY;
                    // On the motor chart the Y format comes from the first analog channel, and the
                    // secondary axis for logic traces is fixed at -5..5 with its labels and grids
                    // hidden.
                    if (wave_index == InstWave.WAVE_INDEX.MOTOR)
                    {
                        for (ch = 0; ch < ch_num; ch++)
                        {
                            if (!chart_element[ch].IsWaveLogic)
                            {
                                ylstyle.Format = chart_element[ch].m_LabelFormatY;
                                break;
                            }
                        }

                        for (ch = 0; ch < ch_num; ch++)
                        {
                            if (chart_element[ch].m_DispEnable == true && !chart_element[ch].IsWaveLogic)
                            {
                                break;
                            }
                        }
                        chart_area.AxisY2.LabelStyle.Format = "";
                        chart_area.AxisY2.LabelStyle.Enabled = false;
                        chart_area.AxisY2.Minimum = -5;
                        chart_area.AxisY2.Maximum = 5;
                        chart_area.AxisY2.MajorGrid.Enabled = false;
                        chart_area.AxisY2.MinorGrid.Enabled = false;
                    }
                    else
                    {
                        ylstyle.Enabled = true;
                    }
                }
                yaxis.ScaleView.Zoomable = scrl_ena;
                if (!yaxis.ScaleView.IsZoomed)
                {
                    // Smallest Y scroll step is 1/2000 of the range; for example, a range of 200
                    // gives 0.1.
                    double min_size = (yaxis.Maximum - yaxis.Minimum) / 2000;
                    yaxis.ScaleView.SmallScrollMinSize = min_size;
                }

                // (Option 243対応)
                AxisScaleView x_view = chart_area.AxisX.ScaleView;
                x_view.SmallScrollSize = instc_setting.SmallScrollSize;
                x_view.SmallScrollMinSize = instc_setting.SmallScrollMinSize;

                // End (Option 243対応)
                int top_point_num = inst_wave.WavePointNum;
                double top_disp_time = sampling_rate * top_point_num;
                // The X view is sent back to the axis minimum when it is unset or lies past the
                // end of the data.
                if (double.IsNaN(x_view.Position))
                {
                    x_view.Position = axis.Minimum;
                }
                else if (top_disp_time < x_view.Position)
                {
                    x_view.Position = axis.Minimum;
                }
                x_view.Zoomable = scrl_ena;

                // (Option 243対応)
                System.Windows.Forms.DataVisualization.Charting.Cursor cursor = chart_area.CursorX;    //表示グリッドON
                cursor.AutoScroll = true;
                cursor.IsUserEnabled = cursor_enable;
                cursor.IsUserSelectionEnabled = cursor_enable;
                double cursor_rate = instc_setting.CursorIntervalXRate;
                // Cursor step = X span * rate / number of points in channel 0's series; for
                // example, span 100 with rate 1 and 1000 points gives 0.1.
                cursor.Interval = ((axis.Maximum - axis.Minimum) * cursor_rate) / series.Points.Count;

                System.Windows.Forms.DataVisualization.Charting.Cursor cursor_y = chart_area.CursorY;    //表示グリッドON
                cursor_y.AutoScroll = true;
                cursor_y.IsUserEnabled = cursor_enable;
                cursor_y.IsUserSelectionEnabled = cursor_enable;
                if (!yaxis.ScaleView.IsZoomed)
                {
                    // The Y cursor step is 1/2000 of the range unless the axis is zoomed.
                    cursor_y.Interval = (yaxis.Maximum - yaxis.Minimum) / 2000;
                }
                // End(Option 243対応)

                Legend legend = chart.Legends[0];
                // The legend is styled here but left disabled; the image save and copy handlers
                // turn it on only while rendering.
                legend.DockedToChartArea = chart_area.Name;
                legend.IsDockedInsideChartArea = instc_setting.IsDockedInsideChartArea;
                legend.BackColor = Color.LightYellow;
                legend.BackSecondaryColor = Color.White;
                legend.BackGradientStyle = GradientStyle.LeftRight;
                legend.ShadowOffset = 2;
                legend.Enabled = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::ChartApperanceSetting():" + e.Message);
            }

        }

        /// <summary>
        /// Restyles all three charts without fetching data.
        /// </summary>
        private void cmbbxVerticalAxis_SelectedValueChanged(object sender, EventArgs e)
        {
            // (Option 243対応)
            UpdateChart(UPDATE_CHART_ITEM.CHART_ALL | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void cmbbxPointNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // (Option 243対応)
            int point_num = (int)cmbbxPointNum.SelectedValue;
            if (m_CommTarget != null && m_CommTarget.m_InstWave != null)
            {
                m_CommTarget.m_InstWave.WavePointNumForDisp = point_num;
            }
            // POINT_NUM rebuilds points from the data already held, without a new fetch.
            // Appearance is reapplied too: the PW6001 rebuilds its series, which then plot by
            // index with default colours and every channel shown until appearance is set.
            UpdateChart(UPDATE_CHART_ITEM.CHART_ALL | UPDATE_CHART_ITEM.POINT_NUM | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void splitContainer1_Panel2_Paint(object sender, PaintEventArgs e)
        {

        }

        private void chartHU_Click(object sender, EventArgs e)
        {

        }

        //表示要素選択
        private void dgvInstNumDisp_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Only the ">" column opens the item menu, and the clicked row becomes the target of
            // the selection.
            if (e.ColumnIndex == dgvInstNumDisp.Columns["colmnSetting"].Index)
            {
                m_SelectedDispItemNo = e.RowIndex;

                // Asks the target for an output-item update, then blocks the UI thread in 100 ms
                // steps while that request is still pending.
                this.NotifyOutputItems();

                int icnt = 0;
                while (m_CommTarget.GetOperationRequest
                       == CCommTarget.OPE_REQ.SetOutputItem)
                {
                    icnt++;
                    // After 600 polls, about 60 s, the request is cleared, which ends the wait.
                    if (icnt > 600)
                    {
                        m_CommTarget.ClearOperationRequest();
                    }
                    Console.WriteLine("DispInst.dgvInstNumDisp_CellContentClick(): icnt={0}", icnt);
                    Thread.Sleep(100);
                }
                // The menu is rebuilt so it reflects the target's state after the update, then
                // shown at the mouse position.
                BuildContextMenu();
                this.contextMenu_DispItemSel.Show(System.Windows.Forms.Cursor.Position);

            }
        }

        /// <summary>
        /// 表示要素ラベル変更
        /// </summary>
        /// <param name="SelectInfo"></param>
        /// <param name="row"></param>
        private void SetInstDispItemLabel(CDispSetting.MEAS_ITEM_LIST_ELEMENT SelectInfo, int row)
        {
            try
            {
                if (m_CommTarget != null)
                {
                    // Calculation rows are titled "id:info", or just the id when the info text is
                    // blank.
                    if (SelectInfo.group == CALCULATION_GRP_IDX)
                    {
                        CalcOperationBase calc = m_Calculator.GetCalcOperation(SelectInfo.item_no);

                        m_MeasValueTitles[row] = calc.m_IdString;
                        if (!String.IsNullOrWhiteSpace(calc.m_InfoString))
                        {
                            m_MeasValueTitles[row] += ":" + calc.m_InfoString;
                        }
                    }
                    else
                    {
                        bool withMeasValue = false;
                        string SEP = m_MeasValueTitlesMulti[row] ? "\r\n" : " ";
                        bool ddc_output = true;
                        // Device rows get their label from the target, without the value and with
                        // the separator chosen from the row's wrap state.
                        m_MeasValueTitles[row] = m_CommTarget.GetMeasItemLabel(SelectInfo, withMeasValue, SEP, ddc_output);
                      }
                  }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::SetInstDispItemLabel():" + e.Message);
            }
        }

        /// <summary>
        /// Sets a row's title, optionally stores the selection on the target, and refreshes the row
        /// when it is inside the current row count.
        /// </summary>
        private void SetInstDispItem(CDispSetting.MEAS_ITEM_LIST_ELEMENT SelectInfo, int row, bool set_target = true)
        {
            try
            {
                SetInstDispItemLabel(SelectInfo, row);

                if (m_CommTarget != null)
                {
                  if (set_target)
                  {
                    // set_target false is used when restoring, so saved selections are not written
                    // back.
                    m_CommTarget.SetDispListItem(m_DispID, row, SelectInfo);
                  }

                    if (row < m_InstItemNum)
                    {
                        // Only visible rows ask the target for output items and refresh their
                        // cells.
                        NotifyOutputItems();
                        update_disp_value(row);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::SetInstDispItem():" + e.Message);
            }
        }

        /// <summary>
        /// 行単位計測値更新
        /// </summary>
        /// <param name="row"></param>
        private void update_disp_value(int row)
        {
            try
            {
                if (m_CommTarget == null)
                {
                    return;
                }
                // The value cell is emptied first, so a row whose item cannot be resolved shows a
                // blank value.
                dgvInstNumDisp.Rows[row].Cells["colmnDataName"].Value = m_MeasValueTitles[row];
                CDispSetting.MEAS_ITEM_LIST_ELEMENT SelectInfo = m_CommTarget.GetDispListItem(m_DispID, row);
                DataGridViewCell value_cell = dgvInstNumDisp.Rows[row].Cells["colmnMeasValue"];
                value_cell.Value = string.Empty;
                // 計測値取得
                if (SelectInfo.group == CALCULATION_GRP_IDX)
                {
                    if (m_Calculator != null)
                    {
                        // Calculation rows show the operation's result string with unit and
                        // omission enabled.
                        CalcOperationBase calc = m_Calculator.GetCalcOperation(SelectInfo.item_no);
                        bool unit = true;
                        bool omit = true;
                        value_cell.Value = calc.GetResultValueString(unit, omit);
                    }
                }
                else
                {
                    CMeasItem meas_item = m_CommTarget.GetMeasItem(SelectInfo.group, SelectInfo.item_no);
                    if (meas_item != null)
                    {
                        // Device rows show the item's value for the stored channel, type and
                        // order.
                        value_cell.Value = meas_item.GetMeasValueString(SelectInfo.ch, SelectInfo.type, SelectInfo.ord, true);
                    }
                }
                // In the error state, the selection is cleared so the status colour set below is
                // visible.
                if ((int)m_CommTarget.m_Status == STATUS_ERROR)
                {
                    dgvInstNumDisp.ClearSelection();
                }
                value_cell.Style.BackColor = m_CommTarget.GetStatusColor();
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::update_disp_value():" + e.Message);
            }
        }

        /// <summary>
        /// 計測値全体更新
        /// </summary>
        private void update_disp_value_all(bool waveUpdateFlag = true)
        {
            try
            {
                // m_UpdateDispNow blocks overlapping passes, and an unchanged target timestamp
                // makes the pass return without touching the grid.
                if (m_CommTarget != null && !m_UpdateDispNow)
                {
                    if (m_CommTarget.m_MeasValueTimeStamp == m_MeasValueTimeStamp)
                    {
                        return;
                    }
                    // The flag stays set if UpdateChart queues a worker, and the worker clears it;
                    // until then, timer ticks skip all work.
                    m_UpdateDispNow = true;

                    //表示デバイスの演算結果を再計算
                    //外部直接外部制御アプリケーションから要素参照しているため、外で処理させる。
                    lock (m_Calculator ?? m_CommTarget.GetMeasDataSyncObject())
                    {
                        // Lock order is m_Calculator first, then the measurement-data object. Code
                        // that takes both must use the same order. A form built without a
                        // calculator takes the measurement-data object alone.
                        lock (m_CommTarget.GetMeasDataSyncObject())
                        {
                            // The timestamp is taken under the data lock, together with the values
                            // it describes.
                            m_MeasValueTimeStamp = m_CommTarget.m_MeasValueTimeStamp;
                            for (int row = 0; row < m_InstItemNum; row++)
                            {
                                update_disp_value(row);
                            }
                        }
                    }
                    // The waves are redrawn only when the wave checkbox is on and the caller
                    // allows it.
                    if (chkbxDispWave.Checked && (waveUpdateFlag != false))
                    {
                        UpdateChart();
                    }
                    else
                    {
                        m_UpdateDispNow = false;
                    }
                    if (m_RequestLastUpdate)
                    {
                        m_RequestLastUpdate = false;
                        chkbxAutoUpdate.Checked = false;
                    }

                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::update_disp_value_all():" + e.Message);
            }
        }

        /// <summary>
        /// 波形表示切替
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkbxDispWave_CheckedChanged(object sender, EventArgs e)
        {
            // Resizes for the new state without suspending layout.
            ControlChartAreaDispSize(false, false);
            if (chkbxAutoUpdate.Checked)
            {
                // With auto update on, the next update pass unticks auto update.
                m_RequestLastUpdate = true;
            }
        }

        /// <summary>
        /// モーター波形等の表示チェックボックスの波形表示プロパティ
        /// </summary>
        public bool IsWaveDispEnable
        {
            get
            {
                // Exposes whether the wave checkbox is ticked.
                return chkbxDispWave.Checked;
            }
        }
        /// <summary>
        /// 波形表示領域の表示及び非表示に伴い、サイズ調整を行う
        /// </summary>
        private void ControlChartAreaDispSize(bool suspend_layout = false, bool fromClosing = false)
        {
            // Shows or hides the wave panel and changes the form width by the remembered panel
            // width, keeping the splitter positions in step.
            Size form_size = this.Size;
            const int SpliterWidth = 2;
            if (suspend_layout)
            {
                this.SuspendLayout();
            }
            try
            {
                if (chkbxDispWave.Checked || fromClosing)// 波形表示enabled
                {
                    splitContainer_DispInst.Panel2Collapsed = false;
                    // 波形更新時の最小サイズ(コントロール配置サイズ)の半分、パネル左端に空きスペースを付ける
                    this.Width += m_WavePanelWidth;
                    // Moves the splitter left by the panel width less both splitter widths; if the
                    // splitter is nearer the edge than that, it goes to 100 px from the left, or
                    // to 0. Example: width 400 with splitter width 4 gives 394; a distance of 300
                    // is less, so the splitter goes to 100.
                    int panel_size = m_WavePanelWidth - splitContainer_DispInst.SplitterWidth - SpliterWidth;
                    if (splitContainer_DispInst.SplitterDistance < panel_size)
                    {
                        panel_size = (splitContainer_DispInst.SplitterDistance > 100) ? (splitContainer_DispInst.SplitterDistance - 100) : 0;
                    }
                    splitContainer_DispInst.SplitterDistance -= panel_size;
                    splitContainer_DispInst.Panel2.Enabled = true;
                    tableLayoutPanel_Wave.Visible = true;
                    // Without auto update, a single draw is done here; the closing path skips it.
                    if (!chkbxAutoUpdate.Checked && !fromClosing)
                    {
                        UpdateChart();
                    }

                    // 各種、設定ファイルに保存
                    m_CommTarget.SetDispOption(m_DispID,
                      (int)DISP_OPTION.NUM_WAVE_SPLIT_POS, (uint)splitContainer_DispInst.SplitterDistance);
                    // All three splitter positions are stored each time the wave panel is shown.
                    m_CommTarget.SetDispOption(m_DispID,
                      (int)DISP_OPTION.NUM_WAVE_MOTOR_SPLIT_POS, (uint)splitContainer_WaveMotor.SplitterDistance);
                    m_CommTarget.SetDispOption(m_DispID,
                      (int)DISP_OPTION.NUM_WAVEU_WAVEI_SPLIT_POS, (uint)splitContainer_Wave.SplitterDistance);

                    // Without the OPT243 option, both motor panels are pushed to the bottom,
                    // disabled and collapsed.
                    if (!m_CommTarget.OptInfo.HasFlag(CCommTarget.OPT_INFO.OPT243))
                    {
                        splitContainer_WaveMotor.SplitterDistance = splitContainer_WaveMotor.Height;
                        splitContainer_WaveMotor.SplitterDistance += splitContainer_WaveMotor.Panel2.Height;
                        splitContainer_WaveMotor.Panel2.Enabled = false;
                        splitContainer_WaveMotor.Panel2Collapsed = true;

                        splitContainer_tblLayout_WaveMotor.SplitterDistance = splitContainer_tblLayout_WaveMotor.Height;
                        splitContainer_tblLayout_WaveMotor.SplitterDistance += splitContainer_tblLayout_WaveMotor.Panel2.Height;
                        splitContainer_tblLayout_WaveMotor.Panel2.Enabled = false;
                        splitContainer_tblLayout_WaveMotor.Panel2Collapsed = true;
                    }
                }
                else// 波形表示disabled
                {
                    // The current panel width is remembered so showing the panel again widens the
                    // form by the same amount.
                    m_WavePanelWidth = splitContainer_DispInst.Panel2.Width;
                    splitContainer_DispInst.SplitterDistance += splitContainer_DispInst.Panel2.Width;
                    splitContainer_DispInst.Panel2.Enabled = false;
                    // DoEvents lets the splitter move take effect before the form width is
                    // reduced.
                    Application.DoEvents();


                    this.Width -= (m_WavePanelWidth - tableLayoutPanel_Wave.Width);
                    splitContainer_DispInst.Panel2Collapsed = true;
                    // Hiding the waves also releases the target's waveform buffers.
                    m_CommTarget.DisposeWaveformData(true, true);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::ControlChartAreaDispSize():" + e.Message);

            }
            finally
            {
                if (suspend_layout)
                {
                    this.ResumeLayout(false);
                }
            }
        }

        private void btnWaveChColor_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            ColorDialog cdlg = new ColorDialog();
            if (cdlg.ShowDialog() == DialogResult.OK)
            {
                // The new colour takes effect through the appearance pass in
                // ChartAppearanceSetting.
                button.BackColor = cdlg.Color;
                UpdateChart(UPDATE_CHART_ITEM.CHART_ALL | UPDATE_CHART_ITEM.APPEARANCE);
            }
        }


        /// <summary>
        /// 計測値更新
        /// IODスペック上は異なる構造に見えるが、結果的に波形取得無しで計測値のみ更新した場合と同一処理となる
        /// もともと2912では計測値の表示のみのプロパティとして提案されたらしいので、
        ///	上記ロジックは導出時のままとしている。
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Asks the target for the current outputs, then refreshes the values; this returns
            // early if the timestamp has not changed.
            NotifyOutputItems();
            update_disp_value_all(true);
        }
        /// <summary>
        /// 計測値更新要求
        /// </summary>
        private void NotifyOutputItems()
        {
            try
            {
                // Sends the request only while the target's link is open.
                if (m_CommTarget != null && m_CommTarget.m_Opened)
                {
                    m_CommTarget.OperationRequest(CCommTarget.OPE_REQ.SetOutputItem);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::NotifyOutputItems():" + e.Message);

            }
        }
        /// <summary>
        /// 計測値表示要素更新
        /// </summary>
        private void cmbbxDispItemNum_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the grid for the chosen count without a wave redraw.
            update_meas_value_disp_format(int.Parse(this.cmbbxDispItemNum.Text), false);
        }

        private void chkbxAutoUpdate_CheckedChanged(object sender, EventArgs e)
        {
            if (chkbxAutoUpdate.Checked)
            {
                NotifyOutputItems();
                // With auto update on, the wave controls are disabled; the chart worker's finally
                // block re-enables them.
                tableLayoutPanel_Wave.Enabled = false;
                timer1.Start();
            }
            else
            {
                timer1.Stop();
            }
            ControlEnableForWaveformUpdate();
        }

        /// <summary>
        /// 波形表示のON/OFF切り替えを拒否する条件
        /// </summary>
        private void ControlEnableForWaveformUpdate()
        {
            // While auto update and the wave display are both on, the row count and row selection
            // are locked.
            if (chkbxAutoUpdate.Checked && chkbxDispWave.Checked)
            {
                this.cmbbxDispItemNum.Enabled = false;
                dgvInstNumDisp.Enabled = false;
            }
            else
            {
                this.cmbbxDispItemNum.Enabled = true;
                dgvInstNumDisp.Enabled = true;
            }
        }

        /// <summary>
        /// 定期的な計測値更新
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Runs every timer tick; the timestamp check in update_disp_value_all keeps unchanged
            // ticks cheap.
            update_disp_value_all();
        }

        /// <summary>
        /// リサイズ時に合わせて行サイズ調整
        /// </summary>
        private void CDispInstForm_Resize(object sender, EventArgs e)
        {
            // Row 2 of the left table is made absolute and fills what the first two rows leave;
            // for example, a 500 px table with 30 px rows gives 440. A negative result is clamped
            // to 2.
            int item_num = int.Parse(this.cmbbxDispItemNum.Text);
            float resize_pre_height = tableLayoutPanel_DispInst.RowStyles[2].Height;
            var row_height = tableLayoutPanel_DispInst.GetRowHeights();
            row_height[2] = tableLayoutPanel_DispInst.Height - (row_height[0] + row_height[1]);
            //負数行指摘対応
            if (row_height[2] < 0)
            {
                row_height[2] = 2;
            }
            this.tableLayoutPanel_DispInst.RowStyles[2].SizeType = SizeType.Absolute;
            this.tableLayoutPanel_DispInst.RowStyles[2].Height = row_height[2];


            // The grid is rebuilt only when the height of that row actually changed.
            if (resize_pre_height != row_height[2])
            {

                update_meas_value_disp_format(item_num, false);
            }
        }

        private void chkbxU_CheckedChanged(object sender, EventArgs e)
        {
            // A channel toggle restyles only its own chart.
            UpdateChart(UPDATE_CHART_ITEM.CHART_U | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void chkbxI_CheckedChanged(object sender, EventArgs e)
        {
            UpdateChart(UPDATE_CHART_ITEM.CHART_I | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void chkbxMotor_CheckedChanged(object sender, EventArgs e)
        {
            UpdateChart(UPDATE_CHART_ITEM.CHART_MOTOR | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void AllDispItemOff()
        {
            // Clears all 32 stored rows, including those beyond the current count, and then sends
            // one more output request.
            CDispSetting.MEAS_ITEM_LIST_ELEMENT NoneSelInfo = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, -1, 0, 0, 0, 0, 0);
            for (int row = 0; row < m_DispNumLimit; row++)
            {
                SetInstDispItem(NoneSelInfo, row);
            }
            NotifyOutputItems();
        }
        private void DispItemReset()
        {
            if (m_CommTarget != null)
            {
                // The target restores its default items, which are then reloaded into the grid and
                // announced.
                m_CommTarget.ResetDispItem(m_DispID);
                RestoreDispItem(m_CommTarget);
                NotifyOutputItems();
            }
        }
        private void toolStripMenuItem_AllOff_Click(object sender, EventArgs e)
        {
            AllDispItemOff();

        }

        private void toolStripMenuItem_Reset_Click(object sender, EventArgs e)
        {
            DispItemReset();
        }

        /// <summary>
        /// 行高さ変更
        /// </summary>
        private void dgvInstNumDisp_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            // Keeps the row font and wrap state in line with the new row height.
            SetDataListRowStyle(e.Row.Index);
        }

        /// <summary>
        /// 列幅変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvInstNumDisp_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            // Column widths change the font fit for every visible row.
            for (int row = 0; row < m_InstItemNum; row++)
            {
                SetDataListRowStyle(row);
            }
        }

        /// <summary>
        /// フォーカスの無いときに選択を解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dgvInstNumDisp_Leave(object sender, EventArgs e)
        {
            // Leaving the grid clears its selection.
            dgvInstNumDisp.ClearSelection();
        }

        /// <summary>
        /// 右クリックメニュー表示時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_RightClick_Opened(object sender, EventArgs e)
        {
            // Opening the right-click menu clears the grid selection.
            dgvInstNumDisp.ClearSelection();
        }

        /// <summary>
        /// 波形表示の自動更新OFF (更新中や進行中波形取得終了まで待つ)
        /// </summary>
        private void StopWaveAutoUpdate()
        {
            // Waits with DoEvents because the worker's finally uses Invoke onto this thread. The
            // loop ends once no worker is queued or running (the worker clears both flags).
            if (chkbxDispWave.Checked)
            {
                if (chkbxAutoUpdate.Checked || m_GettingWaveDispChart)
                {
                    // Unticking stops the timer through its handler; the abort flag makes a
                    // waiting worker leave its poll loop and skip drawing.
                    chkbxAutoUpdate.Checked = false;
                    m_AbortWaveUpdate = true;
                    m_RequestLastUpdate = true;
                    while (m_UpdateDispNow || m_GettingWaveDispChart)
                    {
                        Thread.Sleep(100);
                        Application.DoEvents();
                    }
                    // The abort flag is cleared once no worker is queued or running.
                    m_AbortWaveUpdate = false;
                }
            }
        }

        /// <summary>
        /// 表示の情報抜き取り防止のための操作禁止処理
        /// (不通になった(USBケーブル抜け等)場合は呼び出し側から通知されるので、UI処理のみ記述中)
        /// </summary>
        /// <param name="do_lock"></param>
        public void OperatonLock(bool do_lock)
        {
            // Locking waits for wave work to end, hides the waves, and then restores the
            // auto-update box to its earlier state, which restarts the timer if it was on.
            bool do_unlock = !do_lock;
            if (do_lock)
            {
                bool autoUpdate = chkbxAutoUpdate.Checked;
                this.StopWaveAutoUpdate();  //更新終了、取得終了待ち
                System.Threading.Thread.Sleep(100);
                Application.DoEvents();
                chkbxDispWave.Checked = false;
                // Cleared so the next update pass does not untick auto update.
                m_RequestLastUpdate = false;
                chkbxAutoUpdate.Checked = autoUpdate;
            }
            // The grid and the wave checkbox stay disabled until the form is unlocked.
            dgvInstNumDisp.Enabled = do_unlock;
            chkbxDispWave.Enabled = do_unlock;
        }

        private void chartU_CursorPositionChanged(object sender, CursorEventArgs e)
        {
        }



        /// <summary>
        /// 波形描画領域からフォーカスが外れた時、選択範囲を解除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chartUI_Leave(object sender, EventArgs e)
        {
            // Setting NaN clears the X and Y selection ranges.
            Chart chart = (Chart)sender;
            chart.ChartAreas[0].CursorX.SelectionStart = double.NaN;
            chart.ChartAreas[0].CursorX.SelectionEnd = double.NaN;
            chart.ChartAreas[0].CursorY.SelectionStart = double.NaN;
            chart.ChartAreas[0].CursorY.SelectionEnd = double.NaN;
        }
        /// <summary>
        /// 計測値CSV出力要求
        /// </summary>
        private void CsvOutput(string file_name, bool aThread)
        {
            // Writes the waveform CSV either on a pool thread or inline, depending on aThread.
            if (m_CommTarget == null)
            {
                Console.WriteLine("CDispInstForm::CsvOutput() NoTarget!!");
                return;
            }
            if (m_CommTarget.m_InstWave == null)
            {
                Console.WriteLine("CDispInstForm::CsvOutput() NoWave!!");
                return;
            }

            try
            {
                CCommTarget.GetEncodeForFileOutput(true);

                labelWaveState.Visible = true;
                labelWaveState.Text = Resources.IDS_SAVEING_WAVE;
                labelWaveState.Update();
                // The form stays disabled until MakeCsvFile's finally block re-enables it through
                // Invoke, which happens only when the form is visible.
                this.Enabled = false;
                if (aThread)
                {
                    ThreadPool.QueueUserWorkItem(this.MakeCsvFile, file_name);
                }
                else
                {
                    this.MakeCsvFile(file_name);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst::CsvOutput():" + e.Message);
            }
        }

        private void MakeCsvFile(object stateInfo)
        {
            try
            {
                string file_name = (string)stateInfo;

                int ch;
                Encoding code = CCommTarget.GetEncodeForFileOutput(true);
                ChartElement[] CsvOutInstWave;
                ArrayList SeriesList = new ArrayList();
                Series CsvOut_series;
                string wave_csv_delim = NumStringUtility.GetCsvDelim();
                const long msec_per_sec = 1000;

                // Creates the target's CSV copy of the wave data if it is missing, then fills it.
                if (m_CommTarget.m_InstWaveforCSVOut == null)
                {
                    m_CommTarget.InitializeInstWaveformDataforCSVOut();
                }
                m_CommTarget.MakeWaveformDataforCSVOut();


                // An existing file is overwritten.
                const bool append_mode = false;

                using (StreamWriter outStreamWriter =
                            new StreamWriter(file_name, append_mode, code))
                {
                    //グラフとリストから詳細な情報を入手
                    string lstHeader = string.Empty;
                    string wave_val_header = string.Empty;
                    string Label = string.Empty;

                    // ヘッダー部分
                    lstHeader += "(Time)" + wave_csv_delim;
                    for (int wave_idx = 0; wave_idx < 3; wave_idx++)
                    {
                        CsvOutInstWave = m_CommTarget.GetInstWaveforCSVOut(wave_idx);

                        if (CsvOutInstWave != null)
                        {
                            int ch_num = CsvOutInstWave.GetLength(0);
                            for (ch = 0; ch < ch_num; ch++)
                            {
                                if (CsvOutInstWave[ch].DataNum > 0 && CsvOutInstWave[ch].m_DispEnable)
                                {
                                    string strunit;
                                    // Motor logic channels get no unit; other channels show their
                                    // unit in parentheses when one is set.
                                    if (wave_idx == (int)InstWave.WAVE_INDEX.MOTOR)
                                    {
                                        if (!CsvOutInstWave[ch].IsWaveLogic && CsvOutInstWave[ch].m_UnitString != null && CsvOutInstWave[ch].m_UnitString.Length > 0)
                                        {
                                            strunit = "(" + CsvOutInstWave[ch].m_UnitString + ")";
                                        }
                                        else
                                        {
                                            strunit = "";
                                        }
                                    }
                                    else
                                    {
                                        if (CsvOutInstWave[ch].m_UnitString != null && CsvOutInstWave[ch].m_UnitString.Length > 0)
                                        {
                                            strunit = "(" + CsvOutInstWave[ch].m_UnitString + ")";
                                        }
                                        else
                                        {
                                            strunit = "";
                                        }
                                    }

                                    if (wave_idx == (int)InstWave.WAVE_INDEX.MOTOR && !CsvOutInstWave[ch].IsWaveLogic)
                                    {
                                        // Analog motor columns use the legend header with spaces
                                        // removed, logic columns use "CH" plus the label, and U/I
                                        // columns use the label.
                                        Label = CsvOutInstWave[ch].m_LegendHeaderString.Replace(" ", "");
                                    }
                                    else if (wave_idx == (int)InstWave.WAVE_INDEX.MOTOR && CsvOutInstWave[ch].IsWaveLogic)
                                    {
                                        Label = "CH" + CsvOutInstWave[ch].m_Label;
                                    }
                                    else
                                    {
                                        Label = CsvOutInstWave[ch].m_Label;
                                    }
                                    lstHeader += Label + strunit;
                                    if (m_CommTarget.m_InstWave.WaveStrageMode == 0)
                                    {
                                        lstHeader += "(MAX)" + wave_csv_delim + Label + strunit + "(MIN)";
                                    }
                                    lstHeader += wave_csv_delim;
                                    CsvOut_series = GetTargetSeries((InstWave.WAVE_INDEX)wave_idx, ch);

                                    // (Option 243対応)
                                    if (wave_idx == (int)InstWave.WAVE_INDEX.MOTOR)
                                    {
                                        // For motor series the Tag records whether the channel is
                                        // logic, as "True" or "False".
                                        CsvOut_series.Tag = (CsvOutInstWave[ch].IsWaveLogic).ToString();
                                    }

                                    SeriesList.Add(CsvOut_series);
                                }
                            }
                        }
                    }
                    // Removes the trailing delimiter before the line is written.
                    if (lstHeader.EndsWith(wave_csv_delim)) lstHeader = lstHeader.Remove(lstHeader.Length - 1);
                    outStreamWriter.WriteLine(lstHeader);


                    // csv
                    CsvOutInstWave = m_CommTarget.GetInstWaveforCSVOut(0);
                    int data_size = 0;
                    if (CsvOutInstWave != null)
                    {
                        data_size = CsvOutInstWave[0].GetDataMAXMIN().GetLength(0);
                    }
                    double sampling_rate = CsvOutInstWave[0].SamplingRate;
                    // データ部分
                    {
                        for (int i = 0; i < data_size; i++)
                        {
                            string OutputCSVLine = string.Empty;
                            // Time column = sampling step * index / 1000 in scientific format; for
                            // example, step 0.01 at index 500 gives "5.000000E-03".
                            OutputCSVLine = (sampling_rate * i / msec_per_sec).ToString("0.000000E+00") + wave_csv_delim;

                            for (int wave_idx = 0; wave_idx < 3; wave_idx++)
                            {
                                CsvOutInstWave = m_CommTarget.GetInstWaveforCSVOut(wave_idx);

                                if (CsvOutInstWave != null)
                                {
                                    int ch_num = CsvOutInstWave.GetLength(0);
                                    for (ch = 0; ch < ch_num; ch++)
                                    {
                                        if (CsvOutInstWave[ch].DataNum > 0 && CsvOutInstWave[ch].m_DispEnable)
                                        {
                                            string output_val = string.Empty;
                                            ChartElement ce = CsvOutInstWave[ch];

                                            // In storage mode 0 the ELECTNRIC_V slot is written
                                            // before the MAXMIN value, in the same order as the
                                            // header's "(MAX)" and "(MIN)".
                                            if (m_CommTarget.m_InstWave.WaveStrageMode == 0)
                                            {
                                                OutputCSVLine += ce.GetData(ChartElement.DATA_INDEX.ELECTNRIC_V)[i].ToString("0.00000E+00") + wave_csv_delim;
                                            }
                                            OutputCSVLine += ce.GetDataMAXMIN()[i].ToString("0.00000E+00") + wave_csv_delim;
                                        }
                                    }
                                }
                            }
                            if (OutputCSVLine.EndsWith(wave_csv_delim)) OutputCSVLine = OutputCSVLine.Remove(OutputCSVLine.Length - 1);
                            outStreamWriter.WriteLine(OutputCSVLine);
                        }
                        // A blank line ends the data block.
                        outStreamWriter.WriteLine("");
                    }
                }
                // The CSV copy is released after a successful write.
                m_CommTarget.ClearWaveformDataforCSVOut();
            }
            catch (IOException e)
            {
                this.Invoke(
                  (MethodInvoker)
                  delegate
                  {
                      System.Windows.Forms.MessageBox.Show(Resources.IDS_FILE_USED);
                  }
                  );
                // Exceptionから抜けると、this.Enabled = true;が実行されるが、MessageBox.Show()の結果が決まるまで成らないので、そこではthis.Enabled = true;は実行されない。

                Console.WriteLine("DispInst.MageCsvFile: : {0}", e);
            }
            catch (Exception e)
            {
                Console.WriteLine("DispInst.MageCsvFile: err: {0}", e);
            }
            finally
            {
                // The label is hidden and the form re-enabled only while it is visible.
                if (this.Visible)
                {
                    this.Invoke(
                      (MethodInvoker)
                      delegate
                      {
                          labelWaveState.Visible = false;
                          labelWaveState.Text = "";
                          this.Enabled = true;
                      }
                      );
                }
            }
        }

        // CSV出力ボタンが押されたときの動作
        private void csvOutputToolStripMenuItem_Click(object sender, EventArgs e)
        {

            try
            {
                // Suggests a name of model prefix + "Waveform_" + date (yyyyMMdd) + ".csv" and
                // writes it on a pool thread.
                SaveFileDialog save_file_dialog = saveFileDialog1;
                string now = System.DateTime.Now.ToString("yyyyMMdd");
                //----- 書き出しボタン押したときに最初書いてた時刻をファイル名に追加
                save_file_dialog.Filter = "CSV File|*.csv|AllType(*.*)|*.*";
                save_file_dialog.FilterIndex = 0;
                save_file_dialog.FileName = GetFileHeaderName() + "Waveform_" + now + ".csv";
                save_file_dialog.RestoreDirectory = true;

                if (save_file_dialog.ShowDialog() == DialogResult.OK)
                {
                    CsvOutput(save_file_dialog.FileName, true);
                }

            }
            catch (Exception ee)
            {
                Console.WriteLine("DispInst csvOutputToolStripMenuItem_Click():" + ee.Message);
            }
        }

        // 波形グラフ画像出力----
        private void saveChartImageUToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExecSaveChartImage(chartU);
        }

        private void saveChartImageIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExecSaveChartImage(chartI);
        }

        private void ExecSaveChartImage(Chart chart)
        {
            // FilterIndex is 1-based, so 2 preselects JPEG; the format is chosen from the file
            // ending, and Bmp is used when no listed ending matches.
            SaveFileDialog save_file_dialog = saveFileDialog1;
            save_file_dialog.FileName = GetFileHeaderName() + "WaveformImage";
            save_file_dialog.Filter = "Bitmap (*.bmp)|*.bmp|JPEG (*.jpg)|*.jpg|EMF (*.emf)|*.emf|PNG (*.png)|*.png|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            save_file_dialog.FilterIndex = 2;
            save_file_dialog.RestoreDirectory = true;

            if (save_file_dialog.ShowDialog() == DialogResult.OK)
            {
                ChartImageFormat img_format = ChartImageFormat.Bmp;
                if (save_file_dialog.FileName.EndsWith("bmp")) img_format = ChartImageFormat.Bmp;
                if (save_file_dialog.FileName.EndsWith("jpg")) img_format = ChartImageFormat.Jpeg;
                if (save_file_dialog.FileName.EndsWith("emf")) img_format = ChartImageFormat.Emf;
                if (save_file_dialog.FileName.EndsWith("gif")) img_format = ChartImageFormat.Gif;
                if (save_file_dialog.FileName.EndsWith("png")) img_format = ChartImageFormat.Png;
                if (save_file_dialog.FileName.EndsWith("tif")) img_format = ChartImageFormat.Tiff;

                Legend legend = chart.Legends[0];
                // The legend is shown only while the image is rendered, then hidden again.
                legend.Enabled = true;
                chart.SaveImage(save_file_dialog.FileName, img_format);
                legend.Enabled = false;
            }
        }

        private void copyChartImageUToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImage(chartU);
        }

        private void copyChartImageIToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImage(chartI);
        }


        private void CopyChartImage(Chart chart)
        {
            // Renders the chart as BMP into memory and puts a bitmap of it on the clipboard, with
            // the legend shown only for the render.
            Legend legend = chart.Legends[0];
            legend.Enabled = true;
            MemoryStream memStream = new MemoryStream();
            chart.SaveImage(memStream, ImageFormat.Bmp);
            Clipboard.SetDataObject(new Bitmap(memStream));

            legend.Enabled = false;
        }

        // 「<-前へ」データ点の少ないほうのindex分を減らす
        private void btn_BeforeWaveDisp_Click(object sender, EventArgs e)
        {
            // Moves back one window, but not below 0; for example, start 1500 with a 1000-point
            // window gives 500.
            m_start_data_num = Math.Max(m_start_data_num - m_CommTarget.m_InstWave.WavePointNumForDisp, 0);
            UpdateChart(UPDATE_CHART_ITEM.CHART_ALL | UPDATE_CHART_ITEM.POINT_NUM | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void btn_NextWaveDisp_Click(object sender, EventArgs e)
        {
            // Moves forward one window, capped so the window ends at the last sample; for example,
            // with 5000 samples and a 1000-point window the start stops at 4000.
            m_start_data_num = Math.Min(m_start_data_num + m_CommTarget.m_InstWave.WavePointNumForDisp,
                m_CommTarget.m_InstWave.WavePointNum - m_CommTarget.m_InstWave.WavePointNumForDisp);
            UpdateChart(UPDATE_CHART_ITEM.CHART_ALL | UPDATE_CHART_ITEM.POINT_NUM | UPDATE_CHART_ITEM.APPEARANCE);
        }

        private void saveChartImageMotorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ExecSaveChartImage(chartMotor);
        }

        private void copyChartImageMotorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyChartImage(chartMotor);
        }

        private string GetFileHeaderName()
        {
            // Without a target the prefix is empty, so file names start directly with their fixed
            // part.
            String model_name = string.Empty;
            if (m_CommTarget != null)
            {
                model_name = m_CommTarget.GetModelNameForFileName();
            }
            return model_name;
        }


        private int iLogicData_GraphDispHoseiValue(int ch)
        {
            // Vertical offset for logic trace ch: 0 gives +2, 1 gives 0, 2 gives -2 and 3 gives
            // -4.
            int Value = 2 - ch * 2;
            return Value;
        }
        private int iLogicData_GraphDispHoseiValue(string chName)
        {
            // Maps "A"-"D" to channels 0-3; any other name is treated as channel 1, which gives
            // offset 0.
            var ch = 0;
            switch (chName)
            {
                case "A":
                    ch = 0;
                    break;
                case "B":
                    ch = 1;
                    break;
                case "C":
                    ch = 2;
                    break;
                case "D":
                    ch = 3;
                    break;
                default:
                    ch = 1;
                    break;
            }
            return iLogicData_GraphDispHoseiValue(ch);
        }

        private void chartU_SelectionRangeChanged(object sender, CursorEventArgs e)
        {
            ScaleViewSizeCheckandChange(e);
        }

        private void chartI_SelectionRangeChanged(object sender, CursorEventArgs e)
        {
            ScaleViewSizeCheckandChange(e);
        }

        private void chartMotor_SelectionRangeChanged(object sender, CursorEventArgs e)
        {
            ScaleViewSizeCheckandChange(e);
        }

        /// <summary>
        /// 変更後のView範囲を見て次回表示用のView範囲の最大を決める
        /// 必要があればVIEW範囲最小値の値を変更する
        /// </summary>
        /// <param name="e"></param>
        private void ScaleViewSizeCheckandChange(CursorEventArgs e)
        {
            // A zoomed view cannot be narrower than 1/10000 of the axis range; for example, range
            // 100 gives a minimum view of 0.01.
            if (e.Axis.ScaleView.IsZoomed)
            {
                if ((e.Axis.Maximum - e.Axis.Minimum) / 10000 > e.Axis.ScaleView.Size)
                {
                    e.Axis.ScaleView.Size = (e.Axis.Maximum - e.Axis.Minimum) / 10000;
                }
            }
        }

        /// <summary>
        /// チャートのクリック時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chartU_MouseClick(object sender, MouseEventArgs e)
        {
            charts_MouseClick(sender, e, chartU);
        }

        private void chartI_MouseClick(object sender, MouseEventArgs e)
        {
            charts_MouseClick(sender, e, chartI);
        }

        private void chartMotor_MouseClick(object sender, MouseEventArgs e)
        {
            charts_MouseClick(sender, e, chartMotor);
        }

        private void charts_MouseClick(object sender, MouseEventArgs e, Chart aChartType)
        {
            // The click popup is used only when chart tooltips are turned off in the target's
            // chart settings.
            if (m_CommTarget != null)
            {
                Axis axis = aChartType.ChartAreas[0].AxisX;
                if (m_CommTarget.GetInstWaveChartSetting(axis).ToolTip == false)
                {
                    DispPointedValuePopup(e, aChartType);
                }
            }
        }

        /// <summary>
        /// 座標の値表示
        /// </summary>
        /// <param name="e"></param>
        /// <param name="aChartType"></param>
        private void DispPointedValuePopup(MouseEventArgs e, Chart aChartType)
        {
            try
            {
                // A popup appears only for a hit on a data point when the mouse was released where
                // it was pressed, so drag selections do not trigger it.
                this.Activate();
                HitTestResult hit_test = aChartType.HitTest(e.X, e.Y);
                if (hit_test.ChartElementType == ChartElementType.DataPoint
                    && m_MouseDownPoint == new Point(e.X, e.Y))
                {
                    string message = string.Empty;

                    DataPoint dpl = hit_test.Series.Points[hit_test.PointIndex];
                    if (hit_test.Series.YAxisType == AxisType.Primary)
                    {
                        string name = string.Empty;
                        string leg = hit_test.Series.LegendText;
                        if (leg != "") name = leg; else name = hit_test.Series.Name;

                        // Primary-axis points show the legend text, or the series name when the
                        // legend text is empty, followed by X and the first two Y values as max
                        // and min.
                        message = string.Format("{0}\n{1:F2}ms, MAX{2:F2}, MIN{3:F2}", name, dpl.XValue, dpl.YValues[0], dpl.YValues[1]);
                    }
                    else
                    {
                        // (Option 243対応)
                        message = string.Format("{0}\n{1:F2}ms, MAX{2:F2}, MIN{3:F2}", hit_test.Series.Name, dpl.XValue, dpl.YValues[2], dpl.YValues[3]);
                    }

                    // マウスのクリック位置にcalloutを表示する
                    Point mouse_pos = new Point(Control.MousePosition.X, Control.MousePosition.Y + 15);
                    // The popup is shown 15 px below the mouse position.
                    Help.ShowPopup(this, message, mouse_pos);
                }
            }
            catch (Exception me)
            {
                Console.WriteLine("DispInst cs charts_MouseClick():" + me.Message);
            }
        }

        private void chartU_MouseDown(object sender, MouseEventArgs e)
        {
            charts_MouseDown(sender, e, chartU);
        }

        private void chartI_MouseDown(object sender, MouseEventArgs e)
        {
            charts_MouseDown(sender, e, chartI);
        }

        private void chartMotor_MouseDown(object sender, MouseEventArgs e)
        {
            charts_MouseDown(sender, e, chartMotor);
        }

        private void charts_MouseDown(object sender, MouseEventArgs e, Chart aChartType)
        {
            try
            {
                // Records the press position that DispPointedValuePopup compares against to tell a
                // click from a drag.
                m_MouseDownPoint = new Point(e.X, e.Y);
            }
            catch (Exception me)
            {
                Console.WriteLine("DispInst.cs charts_MouseDown():" + me.Message);
            }
        }


        // (Option 243対応)
        // CSVデータの自動ファイル保存
        private void checkBoxAutoSave_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // The dialog suggests the current save path, or a default name when the path is
                // empty; cancelling unticks the box, and that second CheckedChanged does nothing.
                if (checkBoxAutoSave.Checked)
                {
                    SaveFileDialog save_file_dialog = saveFileDialogAuto;
                    string now = DateTime.Now.ToString("yyyyMMdd");
                    save_file_dialog.Filter = "CSV File|*.csv|AllType(*.*)|*.*";

                    if (textBoxSaveto.Text.Length == 0)
                    {
                        save_file_dialog.FileName = GetFileHeaderName() + "Waveform_" + now + ".csv";
                    }
                    else
                    {
                        save_file_dialog.FileName = Path.GetFileName(textBoxSaveto.Text);
                        save_file_dialog.InitialDirectory = Path.GetDirectoryName(textBoxSaveto.Text);
                    }
                    save_file_dialog.RestoreDirectory = true;
                    if (save_file_dialog.ShowDialog() == DialogResult.OK)
                    {
                        textBoxSaveto.Text = save_file_dialog.FileName;
                    }
                    else
                    {
                        checkBoxAutoSave.Checked = false;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("DispInst.checkBoxAutoSave_CheckedChanged: err: {0}", ex);
            }
        }


        private void BuildDispInstControl()
        {
            // Both checkboxes are hidden, so auto-save and trigger-wait stay in their designer
            // state unless other code changes them.
            this.checkBoxWaitTrigger.Visible = false;
            this.checkBoxAutoSave.Visible = false; 
            m_DispInstUIControl.Initialize_DispInstControl(btnUnitWaveUpdate);

            btnWaveDispUpdate.Enabled = true;
            btnWaveDataSave.Enabled = true;
        }

        /// <summary>
        /// 【 U・I波形　表示更新】ボタンの追加		(Option 243対応)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUnitWaveUpdate_Click(object sender, EventArgs e)
        {
            // Unit waves only: the worker fetches, finds bWaveDispUpdate false, skips drawing and
            // then sets both flags back to true.
            this.m_CommTarget.bUnitWaveDataUpdate = true;
            this.m_CommTarget.bWaveDispUpdate = false;
            update_disp_value_all();
        }
        /// <summary>
        /// 【モータ表示更新】ボタンの追加		(Option 243対応)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaveDispUpdate_Click(object sender, EventArgs e)
        {
            // The motor-display flag stays true, so the worker draws after its fetch.
            this.m_CommTarget.bUnitWaveDataUpdate = false;
            this.m_CommTarget.bWaveDispUpdate = true;
            update_disp_value_all();
        }
        /// <summary>
        /// 【波形データファイル保存】ボタンの追加		(Option 243対応)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaveDataSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Starts from the auto-save path when one is set, stores the chosen path back into
                // the text box, and writes the CSV on a pool thread.
                SaveFileDialog save_file_dialog = saveFileDialog1;
                string now = System.DateTime.Now.ToString("yyyyMMdd");
                //----- 書き出しボタン押したときに最初書いてた時刻をファイル名に追加
                save_file_dialog.Filter = "CSV File|*.csv|AllType(*.*)|*.*";
                save_file_dialog.FilterIndex = 0;
                if (textBoxSaveto.Text.Length == 0)
                {
                    save_file_dialog.FileName = GetFileHeaderName() + "Waveform_" + now + ".csv";
                }
                else
                {
                    save_file_dialog.FileName = Path.GetFileName(textBoxSaveto.Text);
                    save_file_dialog.InitialDirectory = Path.GetDirectoryName(textBoxSaveto.Text);
                }

                save_file_dialog.RestoreDirectory = true;

                if (save_file_dialog.ShowDialog() == DialogResult.OK)
                {
                    textBoxSaveto.Text = save_file_dialog.FileName;
                    CsvOutput(save_file_dialog.FileName, true);
                }

            }
            catch (Exception ee)
            {
                Console.WriteLine("DispInst btnWaveDataSave_Click():" + ee.Message);
            }

        }
    }
}
