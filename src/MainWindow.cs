/*
 * Runs the main form: it registers up to eight measuring targets in a grid, polls them on a
 * background communication thread, and writes their readings as CSV rows from a save thread.
 * Display windows and saves call RequestDataReceiveThread, which restarts that thread, and later
 * call CancelDataReceiveThread, which stops it once m_CommReqCounter reaches zero. Each cycle
 * rebuilds the CSV fragments in m_StringsForCsv under its lock, and the save loop reads them at
 * its own interval. Dialogs that talk to instruments stop the thread first and restart it unless
 * it was already stopped. A 100 ms UI timer refreshes statuses and restarts the thread after a
 * failure.
 */
using HIOKI_PWlink;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime;

namespace PW_Communicator
{
    /// <summary>
    /// メインウィンドウフォーム
    /// </summary>
    public class MainWindow : Form
    {
        ////////////////////////////////
        /// 定数

        /// <summary>
        /// 測定対象として登録可能な最大数
        /// </summary>
        public const int m_MaxTargetNum = 8;
        /// <summary>
        /// Row and slot count used by most loops. Only LoadSetting changes it, and it takes
        /// Math.Max with the stored TargetNum, so the count starts at m_MaxTargetNum and never
        /// drops below it.
        /// </summary>
        public int m_TargetNum = m_MaxTargetNum;

        /// <summary>
        /// 測定対象リスト
        /// </summary>
        private CCommTargets m_CommSaveTargets = new CCommTargets(m_MaxTargetNum);

        /// <summary>
        /// 実行時の通信対象リスト・保存対象～計算設定に対象が登録されていれば、有効
        /// 作成ルール MakeCommTargetList()
        /// </summary>
        private CCommTarget[] m_CommExecTargetTable = new CCommTarget[m_MaxTargetNum];

        /// <summary>
        /// 測定器通信スレッド
        /// </summary>
        private volatile Thread m_DataReceiveThread = null;

        /// <summary>
        /// 測定器通信状態
        /// </summary>
        private MainWindow.STS_DATA_RCV m_DataReceive = STS_DATA_RCV.STOP;

        /// <summary>
        /// The negative values are the two failure states; the display timer restarts the thread
        /// only for NEED_REBOOT.
        /// </summary>
        private enum STS_DATA_RCV
        {
            /// <summary>
            /// Set after an exception in the thread body; m_DispUpdateTimer_Tick starts a new
            /// thread once the old one is dead.
            /// </summary>
            NEED_REBOOT = -2,
            /// <summary>
            /// Set when MakeCommTargetList returns no target; RequestDataReceiveThread stops
            /// waiting when it sees this value.
            /// </summary>
            ERR = -1,
            STOP,
            START,
        }

        /// <summary>
        /// 測定器通信更新インターバル
        /// </summary>
        private const int m_DataRecieveIntervalMs = 200;

        /// <summary>
        /// 測定器通信更新インターバル最速値
        /// </summary>
        private const int m_DataRecieveIntervalMsFastest = 50;

        /// <summary>
        /// 測定器通信更新インターバル---.VPが絡むときの値
        /// </summary>
        private const int m_DataRecieveIntervalMsForSyncMode = 500;

        /// <summary>
        /// 測定器通信更新インターバル----5Hz設定専用
        /// </summary>
        private const int m_DataRecieveIntervalMs_Slow = 1000;
        
        /// <summary>
        /// 測定器通信スレッド停止要求
        /// </summary>
        private bool m_ReqCommStop = false;

        /// <summary>
        /// Number of open requests for communication. RequestDataReceiveThread adds one and
        /// CancelDataReceiveThread takes one away, then stops the thread once the count is zero or
        /// less. Each shown display window and each running save holds one request.
        /// </summary>
        private int m_CommReqCounter = 0;

        /// <summary>
        /// 最新測定データID
        /// </summary>
        private volatile int m_UpdateMeasValueCounter = 0;

        /// <summary>
        /// 表示ごとの測定データID更新回数
        /// </summary>
        private int[] m_MeasValueCounter = new int[m_MaxTargetNum] { 0, 0, 0, 0, 0, 0, 0, 0 };

        /// <summary>
        /// ファイルセーブスレッド
        /// </summary>
        private volatile Thread m_FileSaveThread = null;

        /// <summary>
        /// ファイルセーブ状態
        /// </summary>
        private bool m_SaveStatus = false;

        /// <summary>
        /// ファイルセーブ停止要求
        /// </summary>
        private bool m_ReqFileSaveAbort = false;

        /// <summary>
        /// タイマ値の表示更新契機
        /// </summary>
        private bool m_bUpdateCountDownTimer = false;


        /// <summary>
        /// ファイル保存間隔
        /// </summary>
        private int m_FileSaveIntervalMs;

        /// <summary>
        /// Integration linkage during an interval save moves through NONE, REQUEST_START, START,
        /// REQUEST_STOP and STOP. ExecIntervalSave sets the request, CommunicationThread acts on it
        /// at its start or inside its loop, and CancelDataReceiveThread turns START into
        /// REQUEST_STOP.
        /// </summary>
        private enum INTEG_LINKAGE_STATE
        {
            /// <summary>
            /// No linkage. Manual saves and saves with the linkage checkbox off use this value.
            /// </summary>
            NONE = 0,
            /// <summary>
            /// At start, CommunicationThread stops, resets and restarts integration on every slot
            /// once, then moves to START.
            /// </summary>
            REQUEST_START,
            START,
            /// <summary>
            /// Picked up after the next acquisition cycle, which stops integration on every slot
            /// and moves to STOP.
            /// </summary>
            REQUEST_STOP,
            STOP
        };

        /// <summary>
        /// 積算連動設定有効時の連動状態
        /// </summary>
        private INTEG_LINKAGE_STATE m_IntegLingageStartRequest = INTEG_LINKAGE_STATE.NONE;

        /// <summary>
        /// 手動ファイル保存：ヘッダの有無
        /// </summary>
        private bool m_ManualSaveNoHeader;

        /// <summary>
        /// 測定値の文字列
        /// </summary>
        private struct STRINGS_FOR_CSV
        {
            /// <summary>
            /// Monitor object shared by two threads: the communication thread writes the strings
            /// and MakeMeasDataString on the save thread reads them. Holding it keeps a row from
            /// mixing two cycles. The struct is only used through the m_StringsForCsv field, so
            /// writes reach the field itself.
            /// </summary>
            public object lock_object;
            /// <summary>
            /// Cycle number copied from m_UpdateMeasValueCounter after all fragments of a round are
            /// written.
            /// </summary>
            public int m_DataId;
            /// <summary>
            /// One CSV fragment per slot, indexed by target number and rebuilt by UpdateMeasValue;
            /// a slot stays null until its first reading.
            /// </summary>
            public string[] DataStringForCsv;
            /// <summary>
            /// Calculation results. MakeMeasDataString appends this text as it is, with no
            /// delimiter added in front.
            /// </summary>
            public string CalcDataStringForCsv;

            /// <summary>
            /// Starts with an empty calculation string; the caller supplies the lock object and the
            /// per-slot array.
            /// </summary>
            public STRINGS_FOR_CSV(Object _lock, int data_id, string[] strings)
            {
                lock_object = _lock;
                m_DataId = data_id;
                DataStringForCsv = strings;
                CalcDataStringForCsv = string.Empty;
            }
        }
        /// <summary>
        /// Holds id -1 and eight null fragments until the communication thread finishes its first
        /// round.
        /// </summary>
        private STRINGS_FOR_CSV m_StringsForCsv = new STRINGS_FOR_CSV(new object(), -1, new string[m_MaxTargetNum]);

        /// <summary>
        /// ファイルセーブ開始時間
        /// </summary>
        private DateTime m_FileSaveStartTime;
        
        /// <summary>
        /// ファイルセーブ終了時間
        /// </summary>
        private DateTime m_FileSaveFinishTime = DateTime.Now.AddYears(100);

        /// <summary>
        /// 行数での、ファイルセーブ終了条件チェッカ
        /// </summary>
        private class FileChangeTimingChecker
        {
            /// <summary>
            /// Rows per file; zero or less turns splitting off.
            /// </summary>
            public int m_LineLimit;
            public FileChangeTimingChecker(int line_limit = 0)
            {
                m_LineLimit = line_limit;
            }

            /// <summary>
            /// Returns true once line_no reaches a positive limit. With a limit of 3600, row 3599
            /// gives false and row 3600 gives true, and ExecFileSave then closes that file and
            /// opens the next.
            /// </summary>
            public bool CheckFileChangeTiming(int line_no)
            {
                bool to_break = false;
                if (0 < m_LineLimit)
                {
                    if (m_LineLimit <= line_no)
                    {
                        to_break = true;
                    }
                }
                return to_break;
            }
        };
        /// <summary>
        /// ファイルセーブの分割条件
        /// </summary>
        private FileChangeTimingChecker m_FileChangeTimingChecker;

        /// <summary>
        /// 描画更新用のタイマ
        /// </summary>
        private System.Windows.Forms.Timer m_DispUpdateTimer;
        /// <summary>
        /// Tick interval of the display timer in ms. It is also the polling step wherever this form
        /// waits on a thread.
        /// </summary>
        private const int DISP_UPDATE_PERIOD = 100; // 描画契機用のタイマインターバル

        public const int m_MeasDispNum = 3;

        /// <summary>
        /// 表示対象とした装置indexをコンテキストメニュー表示前に変更するために使う
        /// </summary>
        private int m_TargetNo = 0;

        /// <summary>
        /// 表示プッシュボタンで開いた表示ウィンドウ
        /// </summary>
        private static CDispInstForm[] m_DispInstDlg = new CDispInstForm[m_MaxTargetNum];

        /// <summary>
        /// 詳細表示プッシュボタンで開いた表示ウィンドウ
        /// </summary>
        private static DispMeasValueList[] m_DispDetailDlg = new DispMeasValueList[m_MaxTargetNum];     

        /// <summary>
        /// 高調波表示プッシュボタンで開いた表示ウィンドウ
        /// </summary>
        private static HarmList[] m_HarmListDlg = new HarmList[m_MaxTargetNum];

        /// <summary>
        /// 装置個別設定プッシュボタンで開いた表示ウィンドウ
        /// </summary>
        private static InstrumentsSetting[] m_InstrumentSettingDlg = new InstrumentsSetting[m_MaxTargetNum];

        /// <summary>
        /// 演算処理
        /// </summary>
        private Calculator m_Calculator;

        /// <summary>
        /// メインウィンドウ表示位置
        /// </summary>
        private CFormSizeInformation m_FormSizeInfomation;

        /// <summary>
        /// Number of calculation slots handed to Calculator and to the calculation settings dialog.
        /// </summary>
        private int m_CalcExecNum = 32;


        /// <summary>
        /// Count of C3390 targets set to SAMPLE_SLAVE. UpdateAllTargetStatus recounts it before
        /// drawing rows, and while it is zero UpdateTargetStatus leaves the sync cell of C3390
        /// targets blank.
        /// </summary>
        private int m_3390SlaveNum = 0;
        /// <summary>
        /// Save checkbox per slot. dgvTargetList_CellValueChanged keeps it in step with the grid,
        /// and it is persisted on closing.
        /// </summary>
        private bool[] m_SaveOnOffs = new bool[m_MaxTargetNum] {false, false, false, false, false, false, false, false};

        /// <summary>
        /// Set from any thread when the interval list may need new marks. The display timer then
        /// runs UpdateTimeIntervalList on the UI thread, which clears the flag.
        /// </summary>
        private bool m_RequestTimeIntervalList = false;

        /// <summary>
        /// Delegates for Control.Invoke, so that worker threads run these UI updates on the UI
        /// thread.
        /// </summary>
        private delegate void UpdateAllTargetStatusDelegate();
        private delegate void UpdateTimeIntervalListDelegate();
        private delegate void set_timer_value_from_timespan_Delegate(System.TimeSpan ts);

        /// <summary>
        /// Working copy edited by the registration dialog; RegistCommTarget builds it from the
        /// slot's current target.
        /// </summary>
        public CCommTarget m_CommTargetWork = new CCommTarget();
        /// <summary>
        /// メインウィンドウの初期化処理
        /// </summary>
        public MainWindow()
        {
            // Load() → LoadSetting() で言語設定を読み出すと、Resxで言語切り替えをしても、GUIが正しく更新されない。
            // 元の言語のカルチャを初期化時に与えた状態では、resxで指定した言語の文字列が初期化済みとして、Load()後のchangeLanguage()では無視される
            // そのため、保存していた言語を適用した状態でInitializeComponent()を実行する。
            try
            {
                // Applied before InitializeComponent so the resource lookups there already use the
                // saved culture, as the note above explains. An empty name keeps the system
                // culture.
                string lang = PW_Communicator.Properties.MainSetting.Default.Language;
                if (lang.Length > 0)
                {
                    ChangeLanguage(lang);
                }

                //コンポーネントの初期化
                this.InitializeComponent();

                // タイトルバーにバージョン番号を表示する
                this.Text = this.Text + " (Ver." + Application.ProductVersion + ")";

                // These captions come from resources in the culture set above.
                // ButtonLockForFileSave switches the interval button between this text and the
                // abort text.
                btnExecIntervalSave.Text = PW_Communicator.Properties.Resources.IDS_START;
                chkbxCountDownTimer.Text = PW_Communicator.Properties.Resources.IDS_COUNT_DOWN_TIMER;

                // The menu is rebuilt at each opening, so the Ctrl key state at that moment
                // decides whether the language item appears.
                contextMenuStrip_Main.Opening += new CancelEventHandler(this.contextMenuStrip_Main_Opening);
                // Initial build, without the language item.
                BuildMainContextMenu();

                // Mono's DataGridView neither raises CellContextMenuStripNeeded nor shows a column's
                // ContextMenuStrip (the sync column's menu), so a right-click on a cell does both here.
                if (Type.GetType("Mono.Runtime") != null)
                {
                    dgvTargetList.CellMouseClick += (s, e) =>
                    {
                        // Header clicks have negative indexes and are ignored.
                        if ((e.Button == MouseButtons.Right) && (e.RowIndex >= 0) && (e.ColumnIndex >= 0))
                        {
                            // Starts with the column's own menu, as the grid event would. The
                            // shared handler then records the row in m_TargetNo and sets the
                            // display items.
                            DataGridViewCellContextMenuStripNeededEventArgs args = new DataGridViewCellContextMenuStripNeededEventArgs(e.ColumnIndex, e.RowIndex);
                            args.ContextMenuStrip = dgvTargetList.Columns[e.ColumnIndex].ContextMenuStrip;
                            dgvTargetList_CellContextMenuStripNeeded(dgvTargetList, args);
                            // Columns without a menu leave it null, and nothing is shown.
                            if (args.ContextMenuStrip != null)
                            {
                                args.ContextMenuStrip.Show(Cursor.Position);
                            }
                        }
                    };
                    // Mono then opens the window's menu too, over the cell's: not while a column's menu is open.
                    contextMenuStrip_Main.Opening += (s, e) =>
                    {
                        // The or keeps a cancel that another handler has already set.
                        e.Cancel |= contextMenuStrip_SyncState.Visible || contextMenuStrip_DispMeasValue.Visible;
                    };
                    // Mono's NumericUpDown keeps its Value for the first key typed after the code set its
                    // text, so the countdown boxes take their Value from the text they show when left.
                    foreach (NumericUpDown box in new[] { numudDay, numudHour, numudMinute, numudSec })
                    {
                        // Runs when focus leaves the box, before any later code reads Value.
                        box.Leave += (s, e) =>
                        {
                            decimal value;
                            // Text that cannot be parsed or is out of range is ignored, and the
                            // old Value stays.
                            if (decimal.TryParse(box.Text, out value) && (box.Minimum <= value) && (value <= box.Maximum))
                            {
                                box.Value = value;
                            }
                        };
                    }
                }

                // Per-slot display request counts start at zero; RequestDataReceiveThread and
                // CancelDataReceiveThread change them.
                for (int i = 0; i < m_MaxTargetNum; i++)
                {
                    m_MeasValueCounter[i] = 0;
                }

                //設定の読み込み
                DateTime time1 = DateTime.Now;
                // Must follow InitializeComponent because it writes to the controls. It must also
                // come before InitTargetList, which reads the restored targets and save flags.
                LoadSetting();
                DateTime time2 = DateTime.Now;
                // Only used for the console timing lines below.
                System.TimeSpan span1 = new TimeSpan(time2.Ticks - time1.Ticks);

                //測定器リストの初期化
                time1 = DateTime.Now;
                InitTargetList();
                time2 = DateTime.Now;
                System.TimeSpan span2 = new TimeSpan(time2.Ticks - time1.Ticks);
                System.Console.WriteLine("MainWindow::MainWindow():LoadSetting() {0}sec", span1.TotalSeconds);
                System.Console.WriteLine("MainWindow::MainWindow():InitTargetList() {0}sec", span2.TotalSeconds);

                // Enables the countdown boxes to match the restored checkbox.
                UpdateSaveSetting();

                // The timer is created disabled and switched on here, once the grid and targets
                // are ready for the first tick.
                CreateTimer();
                m_DispUpdateTimer.Enabled = true;

                // The save buttons stay disabled while no destination path is set.
                UpdateSaveExcecButton();

                // Comes last because an auto start begins saving at once and needs the restored
                // settings.
                StartupOption();

                // From here on only list items can be chosen; LoadSetting has already put the
                // stored texts in.
                cmbIntervalTime.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbbxFileSplit.DropDownStyle = ComboBoxStyle.DropDownList;

                // Lets the first timer tick mark the interval items that the current targets
                // cannot reach.
                m_RequestTimeIntervalList = true;
            }
            catch (NullReferenceException err)
            {
                // Errors are only logged; the form still opens in whatever state it reached.
                System.Console.WriteLine("MainWindow():" + err.Message + "\n" + err.TargetSite + "\n" + err.StackTrace);
            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow():" + err.Message + "\n" + err.TargetSite );
            }
        }

        /// <summary>
        /// Looks through every argument, the program path included, and starts a scheduled save for
        /// each -AUTO_START match.
        /// </summary>
        private void StartupOption()
        {
            // 起動時オプションに-AUTO_STARTが付与されている場合は、自動でスケジュールファイルセーブを開始する。

            string[] args = System.Environment.GetCommandLineArgs();

            for (int i = 0; i < args.GetLength(0); i++)
            {
                if ( args[i] == "-AUTO_START")
                {
                    // The save thread Invokes onto this window, which needs its handle: made here.
                    IntPtr window_handle = this.Handle;
                    // Called on the UI thread during construction, before the form is shown.
                    ExecIntervalSave();
                }
            }
        }

        /// <summary>
        /// Sets the stop request first. The communication thread leaves its loop after its current
        /// cycle, and the save loop, which checks IsCommActive, then ends too.
        /// </summary>
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                m_ReqCommStop = true;

                // Stops status refreshes while the form is torn down.
                StopTimer();

                int sleep_time_ms = DISP_UPDATE_PERIOD;
                if (m_FileSaveThread != null)
                {
                    // Pumps messages while waiting because the save thread's finally block calls
                    // Invoke on this form. Sleeping alone would keep those calls from running and
                    // the thread from ending.
                    while (m_FileSaveThread.IsAlive)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(sleep_time_ms);
                    }
                }

                // Takes the current position and size before the settings are written.
                m_FormSizeInfomation = new CFormSizeInformation(this.DesktopLocation, this.Size);

                // Closing the display windows runs their FormClosed handlers, which store each
                // window's geometry in its target. This must therefore come before ConnectTargets
                // is saved.
                for (int no = 0; no < m_MaxTargetNum; no++)
                {
                    CloseTargetWindow(no);
                }

                //設定の保存
                PW_Communicator.Properties.MainSetting.Default.ConnectTargets = m_CommSaveTargets;
                PW_Communicator.Properties.MainSetting.Default.SaveOnOffs = m_SaveOnOffs;

                PW_Communicator.Properties.MainSetting.Default.CalcucatorObject = m_Calculator;

                PW_Communicator.Properties.MainSetting.Default.FormSizeInfomation = m_FormSizeInfomation;

                // Writes all the values assigned above in one save; any exception is logged and
                // closing goes on.
                PW_Communicator.Properties.MainSetting.Default.Save();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow Close():" + ex.Message);
            }
        }

        /// <summary>
        /// Fills the controls and the target list from stored settings. It runs once, from the
        /// constructor, between InitializeComponent and InitTargetList.
        /// </summary>
        private void LoadSetting()
        {
            try
            {
                // アップグレードしていない場合はアップグレード
                if (!PW_Communicator.Properties.MainSetting.Default.IsUpgrade)
                {
                    // 1回のみ実行。このアセンブリのSettingsをアップグレード。
                    PW_Communicator.Properties.MainSetting.Default.Upgrade();

                    // アップグレードした事を記憶し次回から起動しない様にする
                    PW_Communicator.Properties.MainSetting.Default.IsUpgrade = true;

                    // Saved at once, so the flag is stored even if the form never reaches its
                    // closing handler.
                    PW_Communicator.Properties.MainSetting.Default.Save();
                }

                // A stored count below eight changes nothing.
                m_TargetNum = Math.Max(m_TargetNum, PW_Communicator.Properties.MainSetting.Default.TargetNum);

                //保存インターバル
                // Stored with the "*" mark the list may have had then; the list items have none yet.
                cmbIntervalTime.Text = PW_Communicator.Properties.MainSetting.Default.SaveInterval.Replace("*", "");

                //保存タイマ設定
                chkbxCountDownTimer.CheckState = PW_Communicator.Properties.MainSetting.Default.TimerEnable;
                // A negative stored span shows as zeros.
                set_timer_value_from_timespan(PW_Communicator.Properties.MainSetting.Default.TimerValue);

                //保存先
                txtbxSaveTo.Text = PW_Communicator.Properties.MainSetting.Default.SaveTo;

                //保存改ファイル条件
                cmbbxFileSplit.Text = PW_Communicator.Properties.MainSetting.Default.FileSplit;

                chkbxIntegLinkage.CheckState = PW_Communicator.Properties.MainSetting.Default.IntegLinkage;

                {
                    DateTime time1 = DateTime.Now;
                    // Null when nothing has been stored; then every slot keeps its default.
                    CCommTargets stored_connect_target = PW_Communicator.Properties.MainSetting.Default.ConnectTargets;
                    if (stored_connect_target != null)
                    {
                        for (int i = 0; i < m_TargetNum; i++)
                        {
                            CCommTarget raw_target = stored_connect_target.GetTarget(i);
                            if (raw_target != null)
                            {
                                // Restores the interface on the raw object, with true as argument,
                                // before conversion.
                                raw_target.RestoreCommIf(true);

                                // CreateCommTarget replaces the raw object with the class that
                                // matches its IDN data, and keeps the base class when none
                                // matches.
                                m_CommSaveTargets.SetTarget(i, CreateCommTarget(raw_target));

                                // Display settings come from the raw stored object, not from the
                                // converted one.
                                m_CommSaveTargets.m_CommTarget[i].InitializeDispSetting(raw_target);
                            }
                            // A null stored array leaves every save flag false.
                            if (PW_Communicator.Properties.MainSetting.Default.SaveOnOffs != null)
                            {
                                m_SaveOnOffs[i] = PW_Communicator.Properties.MainSetting.Default.SaveOnOffs[i];
                            }
                        }
                    }
                    DateTime time2 = DateTime.Now;
                    System.TimeSpan span1 = new TimeSpan(time2.Ticks - time1.Ticks);
                    System.Console.WriteLine("CPw6001::LoadSetting():m_CommSaveTargets.SetTarget {0}sec", span1.TotalSeconds);
                }

                // A stored calculator is repaired against the restored targets and the slot count;
                // otherwise a new one is built over them.
                m_Calculator = PW_Communicator.Properties.MainSetting.Default.CalcucatorObject;

                if (m_Calculator == null)
                {
                    //Create default object
                    m_Calculator = new Calculator(m_CalcExecNum, m_CommSaveTargets);
                }
                else
                {
                    m_Calculator.Repair(m_CalcExecNum, m_CommSaveTargets);
                }

                // Builds the execution table without calling ExecIDN on the targets.
                MakeCommTargetList(false);
                // Marks the interval items against the restored targets.
                UpdateTimeIntervalList();

                m_FormSizeInfomation = PW_Communicator.Properties.MainSetting.Default.FormSizeInfomation;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow Close():" + ex.Message);
            }
        }

        #region //言語設定
        /// <summary>
        /// Sets the UI culture of the calling thread and stores the name in settings. An unknown
        /// name throws inside CreateSpecificCulture; the exception is logged and nothing is stored.
        /// Controls built earlier keep their texts, so a change from the menu shows fully at the
        /// next start, when the constructor applies it before InitializeComponent.
        /// </summary>
        private void ChangeLanguage(string lang)
        {
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(lang);
                PW_Communicator.Properties.MainSetting.Default.Language = lang;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow ChangeLanguage():" + e.Message);
            }
        }

        /// <summary>
        /// メインウィンドウのコンテキストメニューを構築する
        /// </summary>
        private void BuildMainContextMenu(bool IsLangageDispEnable = false)
        {
            try
            {
                contextMenuStrip_Main.Items.Clear();

                Image image = null;
                bool is_link = false;

                if (IsLangageDispEnable)
                {
                    ToolStripLabel lang_item = new ToolStripLabel(PW_Communicator.Properties.Resources.IDS_LANG, image, is_link, new EventHandler(languageToolStripMenuItem_Click));
                    contextMenuStrip_Main.Items.Add(lang_item);
                    ToolStripSeparator separator = new ToolStripSeparator();
                    contextMenuStrip_Main.Items.Add(separator);
                }

                ToolStripLabel ver_item = new ToolStripLabel(PW_Communicator.Properties.Resources.IDS_VER_INFO, image, is_link, new EventHandler(ver_info_ToolStripMenuItem_Click));
                contextMenuStrip_Main.Items.Add(ver_item);
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow ChangeLanguage():" + e.Message);
            }
        }

        private void contextMenuStrip_Main_Opening(object sender, CancelEventArgs e)
        {
            // Ctrlキーを押しながら開いた場合のみ、言語選択を表示する
            bool lang_disp = false;
            // Holding Ctrl while the menu opens is the only way to reach the language item.
            if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
            {
                lang_disp = true;
            }
            BuildMainContextMenu(lang_disp);
        }
        #endregion

        #region // TimeSpanを表示形式に変換して代入
        /// <summary>
        /// Splits a span into the four countdown boxes, and shows zeros for a negative span.
        /// Example: 1 day 2:03:04 gives 1, 2, 3 and 4. Each Value write raises ValueChanged, so
        /// callers that must not store the shown value detach chkbxCountDownTimer_TimerValueChanged
        /// first, as ExecFileSave does.
        /// </summary>
        private void set_timer_value_from_timespan(System.TimeSpan ts)
        {
            if (0 <= ts.Ticks)
            {
                numudDay.Value = ts.Days;
                numudHour.Value = ts.Hours;
                numudMinute.Value = ts.Minutes;
                numudSec.Value = ts.Seconds;
            }
            else
            {
                numudDay.Value = 0;
                numudHour.Value = 0;
                numudMinute.Value = 0;
                numudSec.Value = 0;
            }
        }
        #endregion

        // クロックアップデートタイマ
        public void CreateTimer()
        {
            // A Windows Forms timer raises Tick on the UI thread, so m_DispUpdateTimer_Tick may
            // touch controls directly.
            this.m_DispUpdateTimer = new System.Windows.Forms.Timer();
            this.m_DispUpdateTimer.Tick += new System.EventHandler(this.m_DispUpdateTimer_Tick);
            this.m_DispUpdateTimer.Interval = DISP_UPDATE_PERIOD;
            // Left disabled; the constructor enables it once setup is done.
            this.m_DispUpdateTimer.Enabled = false;
        }
        public void StopTimer()
        {
            this.m_DispUpdateTimer.Enabled = false;
        }

        /// <summary>
        /// 測定器リストの初期化
        /// </summary>
        private void InitTargetList()
        {
            // Rebuilds the grid with one row per slot from m_CommSaveTargets; the user cannot add
            // rows.
            dgvTargetList.Rows.Clear();
            dgvTargetList.AllowUserToAddRows = false;

            for (int i = 0; i < m_TargetNum; i++)
            {
                dgvTargetList.Rows.Add();

                DataGridViewTextBoxCell cellId = (DataGridViewTextBoxCell)(dgvTargetList.Rows[i].Cells["colmnId"]);
                // Row letters follow the slot: row 0 is 'A' and row 2 is 'C'. RegistCommTarget
                // passes this text to the registration dialog.
                cellId.Value = (char)('A' + i);

                DataGridViewDisableButtonCell cellRegist = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[i].Cells["colmnRegist"]);
                // Per-cell text is used instead of the column text, so each button shows its own
                // caption.
                cellRegist.UseColumnTextForButtonValue = false;
                cellRegist.Value = PW_Communicator.Properties.Resources.IDS_REGIST_CHECK;

                DataGridViewDisableButtonCell cellDisp = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[i].Cells["colmnDispMeasValue"]);
                cellDisp.UseColumnTextForButtonValue = false;
                cellDisp.Value = PW_Communicator.Properties.Resources.IDS_SELECT;

                DataGridViewDisableButtonCell cellSetting = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[i].Cells["colmnInstrumentSetting"]);
                cellSetting.Value = PW_Communicator.Properties.Resources.IDS_DISP;

                CCommTarget target = m_CommSaveTargets.GetTarget(i);
                // Fills the status and info cells and sets which buttons of the row work.
                UpdateTargetList(i, target);

                // Writing the value raises CellValueChanged, which copies it back into
                // m_SaveOnOffs unchanged.
                dgvTargetList.Rows[i].Cells["colmnDataSaveOnOff"].Value = m_SaveOnOffs[i];

                DataGridViewDisableButtonCell cellSaveSetting = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[i].Cells["colmnSaveSetting"]);
                cellSaveSetting.UseColumnTextForButtonValue = false;
                cellSaveSetting.Value = PW_Communicator.Properties.Resources.IDS_SELECT;

                // The column width comes from each row's target, so the last row sets it.
                dgvTargetList.Columns["colmnSaveSetting"].Width = target.WidthcolumnSaveSettingDlg;

                // For a reachable target, opens a session, sets the items to read and closes
                // again; Close runs even when Open fails.
                if (target.IsAliveTarget())
                {
                    if (target.Open())
                    {
                        target.SetItemListForDataUpdate();
                    }
                    target.Close();
                }
            }

            for (int col = 0; col < dgvTargetList.Columns.Count; col++)
            {
                dgvTargetList.Columns[col].HeaderCell.Style.Alignment = DataGridViewContentAlignment.BottomCenter;
            }

            // These header captions come from resources after InitializeComponent has run.
            dgvTargetList.Columns["colmnDispMeasValue"].HeaderText = PW_Communicator.Properties.Resources.IDS_DISP_MEAS_VALUE;
            dgvTargetList.Columns["colmnInstrumentSetting"].HeaderText = PW_Communicator.Properties.Resources.IDS_INSTRUMENT_SETTING;

            // The save buttons start locked if the restored sync settings are inconsistent.
            ButtonLockByCommSyncState();
            UpdateAllTargetStatus();
        }

        private void listViewConnect_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the class that matches the IDN data. The maker must equal one string, and the
        /// model name is tested by prefix (IndexOf == 0). Within one prefix, a name that also
        /// contains a variant code anywhere picks the variant class. With no match the base class
        /// is returned, or null when retrun_default_object is false. The result gets its own
        /// CIdnData copy, and default window settings if it has none.
        /// </summary>
        public static CCommTarget CreateCommTargetLookModel(HIOKI_PWlink.CCommTarget original, bool retrun_default_object = true)
        {
            CCommTarget connect_target = null;
            CIdnData idn = original.m_IdnData;

            // Without IDN data no model can match, and the fallback below applies.
            if (idn != null)
            {
                if (idn.Maker == "BRILAVEL")
                {
                    if (idn.ModelName.IndexOf("PW3335") == 0)
                    {
                        connect_target = new CPw3335(original);
                    }
                    else if (idn.ModelName.IndexOf("PW3336") == 0)
                    {
                        if (0 <= idn.ModelName.IndexOf("PW3336S001"))
                        {
                            connect_target = new CPw3336S001(original);
                        }
                        else
                        {
                            connect_target = new CPw3336(original);
                        }
                    }
                    else if (idn.ModelName.IndexOf("PW3337") == 0)
                    {
                        connect_target = new CPw3337(original);
                    }
                    else if (idn.ModelName.IndexOf("PW6001") == 0)
                    {
                        connect_target = new CPw6001(original);
                    }
                    else if (idn.ModelName.IndexOf("3332") == 0)
                    {
                        connect_target = new C3332(original);
                    }
                    else if (idn.ModelName.IndexOf("3333") == 0)
                    {
                        connect_target = new C3333(original);
                    }
                    else if (idn.ModelName.IndexOf("PQ3100") == 0)
                    {
                        connect_target = new CPq3100(original);
                    }
                    else if (idn.ModelName.IndexOf("PW3390") == 0)
                    {
                        connect_target = new CPw3390(original);
                    }
                    else if (idn.ModelName.IndexOf("3390") == 0)
                    {
                        connect_target = new C3390(original);
                    }
                }
            }

            // Subクラスが定義されていない場合は、Superクラスの情報を返す
            if (connect_target == null)
            {
                // A base-class copy or null, as the caller asked.
                connect_target = (retrun_default_object ? new CCommTarget(original) : null);
            }

            if ( connect_target != null )
            {
                if (idn != null)
                {
                    connect_target.m_IdnData = new CIdnData( idn ); // この項目はDeepCopyされていないので
                }
                // Only fills window settings when they are missing and the target is alive.
                InitializeTargetWindowSizePosInfo(connect_target);
            }

            return connect_target;
        }

        /// <summary>
        /// Returns false if another slot already holds a target whose IsYourSelf accepts the new
        /// one. The slot being replaced and empty slots are skipped, and the scan stops at the
        /// first match.
        /// </summary>
        public bool CheckTargetDuplicate(int target_no, CCommTarget new_target)
        {
            bool to_regist = true;
            // ident返信内容が同じ場合に、登録を抑止
            {
                for (int i = 0; i < m_MaxTargetNum; i++)
                {
                    if (m_CommSaveTargets.GetTarget(i) != null)
                    {
                        if (i != target_no && m_CommSaveTargets.GetTarget(i).IsYourSelf(new_target))
                        {
                            to_regist = false;
                            break;
                        }
                    }
                }
            }
            return to_regist;
        }

        /// <summary>
        /// Always asks for the base-class fallback, so a converted target comes back even for an
        /// unknown model.
        /// </summary>
        private CCommTarget CreateCommTarget(CCommTarget original_target)
        {
            return CreateCommTargetLookModel(original_target);
        }

        /// <summary>
        /// Runs the registration dialog for one slot. The display timer and the communication
        /// thread stop first, so nothing reads the slot while it is replaced. On OK with no
        /// duplicate, the slot's windows close, calculator operands pointing at the slot are
        /// cleared, the new target is set up if reachable, and its row is redrawn. The thread
        /// restarts only if it was not stopped before and MakeCommTargetList, this time with IDN
        /// queries, finds targets.
        /// </summary>
        private void RegistCommTarget( int target_no)
        {
            try
            {
                m_DispUpdateTimer.Enabled=false;
                // Returns the state from before the stop; that state decides the restart at the
                // end.
                MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

                DataGridViewTextBoxCell cellTargetId = (DataGridViewTextBoxCell)(dgvTargetList.Rows[target_no].Cells["colmnId"]);

                // The dialog edits a new copy, so cancelling leaves the stored target untouched.
                m_CommTargetWork = CreateCommTarget(m_CommSaveTargets.GetTarget(target_no));

                AddDlg dlgAdd = new AddDlg(cellTargetId.Value.ToString(), m_CommTargetWork );

                //ダイアログを表示する
                if (dlgAdd.ShowDialog(this) == DialogResult.OK)
                {
                    if (CheckTargetDuplicate(target_no, m_CommTargetWork))
                    {
                        // Converted again from the edited copy, so the class follows its IDN data
                        // as it is now.
                        CCommTarget new_target = CreateCommTarget(m_CommTargetWork);

                        if ((null == new_target) && m_CommTargetWork.IsAliveTarget())
                        {
                            System.Windows.Forms.MessageBox.Show(PW_Communicator.Properties.Resources.IDS_UNKNOWN_TARGET_TYPE);
                        }
                        else
                        {
                            //設定値・構築中の表示ウィンドウを設定
                            CloseTargetWindow(target_no);

                            // Forces new default window settings for the new target.
                            bool force_renew = true;
                            InitializeTargetWindowSizePosInfo( new_target, force_renew );

                            {
                                m_CommSaveTargets.SetTarget(target_no, new_target);

                                // 演算設定のターゲット設定を削除する
                                if (m_Calculator != null)
                                {
                                    // Operations whose factors refer to this slot lose those
                                    // factors, because the slot now holds a different target.
                                    for (int n = 0; n < m_Calculator.m_CalcNum; n++)
                                    {
                                        CalcOperationBase op = m_Calculator.m_Operations[n];
                                        if ( null != op )
                                        {
                                           if ((op.m_Factor1 != null) && (op.m_Factor1.m_TargetNo == target_no))
                                            {
                                                op.m_Factor1 = null;
                                            }
                                            if ((op.m_Factor2 != null) && (op.m_Factor2.m_TargetNo == target_no))
                                            {
                                                op.m_Factor2 = null;
                                            }
                                        }
                                    }
                                }

                                // A reachable target is set up once: its item list and sync state
                                // are read, then the session closes.
                                if (new_target.IsAliveTarget())
                                {
                                    if (new_target.Open())
                                    {
                                        new_target.SetItemListForDataUpdate();
                                        new_target.UpdateSyncState();
                                        new_target.Close();
                                    }
                                }
                                UpdateTargetList(target_no, m_CommSaveTargets.GetTarget(target_no));
                            }
                        }

                        // This slot's windows were closed above, so its display request count
                        // starts again at zero.
                        m_MeasValueCounter[target_no] = 0;
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(PW_Communicator.Properties.Resources.IDS_TARGET_DUPLICATE);
                    }
                }

                // Redraws every row.
                UpdateAllTargetStatus();

                // なぜか、値が更新されないので、明にRefleshを実行
                this.Refresh ();

                // Here MakeCommTargetList also sends IDN queries to the accepted targets.
                if ((MainWindow.STS_DATA_RCV.STOP != status) && (MakeCommTargetList() > 0))
                {
                    StartDataReceiveThread();
                }

                m_RequestTimeIntervalList = true;
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow.RegistCommTarget: err: {0}", e);
            }
            finally
            {
                // Runs even after an exception, so the display timer is not left off.
                m_DispUpdateTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Opens the save item dialog for one slot. The button cell is disabled while it runs,
        /// which also keeps a second click from entering, and its earlier state is restored in
        /// finally. An empty slot or an already disabled cell returns at once. The dialog's
        /// geometry is stored even when it is cancelled.
        /// </summary>
        private void RegistSaveItem(int target_no)
        {
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[target_no].Cells["colmnSaveSetting"]);
            bool button_lock_status = cell.Enabled;
            cell.Enabled = false;
            try
            {
                CCommTarget connect_target = m_CommSaveTargets.GetTarget(target_no);
                if (null == connect_target)
                {
                    cell.Enabled = button_lock_status;
                    return;
                }
                // A disabled cell means the button was already locked, so the click is ignored.
                if (false == button_lock_status)
                {
                    cell.Enabled = button_lock_status;
                    return;
                }
                m_DispUpdateTimer.Enabled = false;
                MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

                // Reads the valid channels before the dialog lists them.
                connect_target.Open();
                connect_target.UpdateValidCH();
                connect_target.Close();

                using (SaveItemSetting save_item_setting = new SaveItemSetting(connect_target))
                {
                    // Key under which this dialog's geometry is stored in the target.
                    int window_type_no = 4;
                    int window_width = connect_target.WidthOfSaveItemSetting;

                    // The width comes from the target; the height is capped at 1000 pixels.
                    save_item_setting.MaximumSize = new Size(window_width, 1000);
                    save_item_setting.Width = window_width;

                    if (connect_target.m_DispSetting != null)
                    {
                        CFormSizeInformation dispsizeinfo = connect_target.GetDispFormSizeAndPosition(window_type_no);
                        save_item_setting.SetLocationAndSize(dispsizeinfo);
                    }

                    if (save_item_setting.ShowDialog() == DialogResult.OK)
                    {
                        // Copies the chosen items and sends the item list again in a short
                        // session.
                        connect_target.CopySaveSetting(save_item_setting.m_CommTarget);
                        connect_target.Open();
                        connect_target.SetItemListForDataUpdate();
                        connect_target.Close();

                        UpdateTargetStatus(target_no, connect_target);

                        // Open detail windows repaint so they show the new item selection.
                        for (int n = 0; n < m_MaxTargetNum; n++)
                        {
                            if (m_DispDetailDlg[n] != null && !m_DispDetailDlg[n].IsDisposed)
                            {
                                m_DispDetailDlg[n].Invalidate();
                            }
                        }
                    }

                    //get formsize
                    connect_target.SetDispFormSizeAndPosition(window_type_no, save_item_setting.GetLocationAndSize());
                }

                // 測定器の数が0にならない限り、何度でも呼んでOK
                if (MainWindow.STS_DATA_RCV.STOP != status)
                {
                    StartDataReceiveThread();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow RegistSaveItem():" + e.Message);
            }
            finally
            {
                m_DispUpdateTimer.Enabled = true;
                // セルのロック解除
                cell.Enabled = button_lock_status;
            }
        }

        //装置個別設定変更時の表示の更新とタイマ設定の計算
        private void DispSettingForm(int target_no)
        {
            // Same pattern as RegistSaveItem: the button cell is disabled during the dialog and
            // restored in finally.
            DataGridViewDisableButtonCell cell = (DataGridViewDisableButtonCell)(dgvTargetList.Rows[target_no].Cells["colmnInstrumentSetting"]);
            bool button_lock_status = cell.Enabled;
            cell.Enabled = false;           
            try
            {
                CCommTarget connect_target = m_CommSaveTargets.GetTarget(target_no);
                if (null == connect_target)
                {
                    cell.Enabled = button_lock_status;
                    return;
                }
                if (false == button_lock_status)
                {
                    cell.Enabled = button_lock_status;
                    return;
                }

                m_DispUpdateTimer.Enabled = false;
                MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

                // The dialog is created once per slot and reused until it is disposed.
                if (m_InstrumentSettingDlg[m_TargetNo] == null || m_InstrumentSettingDlg[m_TargetNo].IsDisposed)
                {
                    m_InstrumentSettingDlg[target_no] = new InstrumentsSetting(connect_target);
                    m_InstrumentSettingDlg[target_no].Width = connect_target.WidthInstrumentSettingDlg;
                }


                // Modal, so the refresh below runs after the user closes it.
                m_InstrumentSettingDlg[target_no].ShowDialog();

                // Every registered target, not only this one, reads its sync state and item list
                // again in a short session.
                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget pCon = m_CommSaveTargets.GetTarget(i);
                    if (pCon != null)
                    {
                        pCon.Open();
                        pCon.UpdateSyncState();
                        pCon.SetItemListForDataUpdate();
                        pCon.Close();
                    }
                }

                UpdateAllTargetStatus();

                // 測定器の数が0にならない限り、何度でも呼んでOK
                if ( MainWindow.STS_DATA_RCV.STOP != status)
                {
                    StartDataReceiveThread();
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow DispSettingForm():" + e.Message);
            }
            finally
            {
                m_DispUpdateTimer.Enabled = true;
                // セルのロック解除
                cell.Enabled = button_lock_status;

                // Runs in finally because update rates, and so the reachable intervals, may have
                // changed.
                UpdateTimeIntervalList();
            }
        }

        /// <summary>
        /// Dispatches a click on a button cell by its column. The row goes into m_TargetNo first
        /// because the menu handlers read the slot from there.
        /// </summary>
        private void dgvTargetList_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (e.RowIndex >= 0)
                {
                    m_TargetNo = e.RowIndex;

                    CCommTarget target = m_CommSaveTargets.GetTarget(e.RowIndex);

                    //registボタンが押されたときの処理
                    if (e.ColumnIndex == dgvTargetList.Columns["colmnRegist"].Index)
                    {
                        RegistCommTarget( e.RowIndex );
                    }

                    //測定値を表示ボタンが押されたときの処理
                    else if (e.ColumnIndex == dgvTargetList.Columns["colmnDispMeasValue"].Index)
                    {
                        // targetがnullの場合、contextMenuStrip_DispMeasValueを使わない
                        if ( null != target)
                        { 
                            {
                                // The detail list is hidden for targets with WAVE_MONITOR; the
                                // harmonics item and its separator need MEASFUNC.
                                bool wave_on = ((target.Func & CCommTarget.FUNCTION.WAVE_MONITOR) != 0);
                                // These indexes follow the order in which the designer adds items
                                // to contextMenuStrip_DispMeasValue; reordering that list changes
                                // what these lines hide.
                                this.contextMenuStrip_DispMeasValue.Items[1/* detail list */].Visible = !wave_on;
                            }
                            {
                                bool measfn_on = ((target.Func & CCommTarget.FUNCTION.MEASFUNC) != 0);
                                this.contextMenuStrip_DispMeasValue.Items[2/* separator */].Visible = measfn_on;
                                this.contextMenuStrip_DispMeasValue.Items[3 /* harmonics */].Visible = measfn_on;
                            }

                            // The remote, download and USB save items and their separators follow
                            // the target's capability flags.
                            this.contextMenuStrip_DispMeasValue.Items[4/* separator */].Visible = target.IsRemoteControlEnable;
                            this.contextMenuStrip_DispMeasValue.Items[5/* Remote */].Visible = target.IsRemoteControlEnable;

                            this.contextMenuStrip_DispMeasValue.Items[6/* separator */].Visible = target.IsMediaFileDownLoadEnable;
                            this.contextMenuStrip_DispMeasValue.Items[7/* Download */].Visible = target.IsMediaFileDownLoadEnable;

                            this.contextMenuStrip_DispMeasValue.Items[8/* separator */].Visible = target.IsWaveFileSaveEnable;
                            this.contextMenuStrip_DispMeasValue.Items[9/* USB save */].Visible = target.IsWaveFileSaveEnable;

                            // Shown at the pointer; contextMenuStrip_DispMeasValue_Opened then
                            // enables or disables the display items.
                            this.contextMenuStrip_DispMeasValue.Show(Cursor.Position);
                        }
                    }

                    //装置個別設定ボタンが押されたときの処理
                    else if (e.ColumnIndex == dgvTargetList.Columns["colmnInstrumentSetting"].Index)
                    {
                        DispSettingForm(e.RowIndex);
                    }

                    //保存項目選択ボタンが押されたときの処理
                    else if (e.ColumnIndex == dgvTargetList.Columns["colmnSaveSetting"].Index)
                    {
                        RegistSaveItem( e.RowIndex );
                    }
                    else if (e.ColumnIndex == dgvTargetList.Columns["colmnRemote"].Index)
                    {
                        // Opens a remote dialog without an interface string, unlike the menu item,
                        // which passes the target's inf1.
                        if (null != target)
                        {
                            RemoteDialog remote = new RemoteDialog();
                            remote.Show();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow dgvTargetList_CellContentClick():" + ex.Message);
            }
        }

        private void dgvTargetList_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // For the two listed columns the edit is committed at once, so CellValueChanged fires
            // on the click itself rather than when the cell loses focus.
            int col_on_off = dgvTargetList.Columns["colmnDataSaveOnOff"].Index;
            int col_save_setting = dgvTargetList.Columns["colmnSaveSetting"].Index;
            //checkboxの値を変更時に、値を一度コミットし、次のセルでのするコードを実行できるようにする
            if (dgvTargetList.IsCurrentCellDirty)
            {
                if (dgvTargetList.CurrentCellAddress.X == col_on_off || dgvTargetList.CurrentCellAddress.X == col_save_setting)
                {
                    dgvTargetList.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }

        /// <summary>
        /// Copies grid edits into the model: the info text into the target, and the save checkbox
        /// into m_SaveOnOffs, after which the execution table and the interval list are rebuilt.
        /// </summary>
        private void dgvTargetList_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int row_no = e.RowIndex;

            try
            {
                // Guards calls made while the columns are still being set up.
                if (dgvTargetList.Columns["colmnDataSaveOnOff"] == null)
                {
                    return;
                }

                int valid_row_no = (e.RowIndex < 0 ? -1 : e.RowIndex);

                CCommTarget target = (valid_row_no < 0 ? null : m_CommSaveTargets.GetTarget(e.RowIndex));

                if (e.ColumnIndex == dgvTargetList.Columns["colmnTargetInfo"].Index)
                {
                    if ((0 <= row_no) && (null != target))
                    {
                        DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)(dgvTargetList.Rows[row_no].Cells["colmnTargetInfo"]);
                        // An emptied cell holds null and is stored as an empty string.
                        if (null != cell.Value)
                        {
                            target.m_InformationString = cell.Value.ToString();
                        }
                        else
                        {
                            target.m_InformationString = "";
                        }
                    }
                }
                else if (e.ColumnIndex == dgvTargetList.Columns["colmnDataSaveOnOff"].Index)
                {
                    // Header rows have index -1 and fall outside this range.
                    if ((0 <= row_no) && (row_no < m_SaveOnOffs.GetLength(0)))
                    {
                        m_SaveOnOffs[row_no] = (bool)dgvTargetList.Rows[row_no].Cells["colmnDataSaveOnOff"].Value;

                        // No IDN queries here; the next thread start uses the new table.
                        MakeCommTargetList(false);
                        UpdateTimeIntervalList();
                    }
                }
            }
            catch (Exception err)
            {
                Console.WriteLine("MainWindow.dgvTargetList_CellValueChanged:{0}", err);
            }
        }

        /// <summary>
        /// Fills the status, sync and item count cells of one row. Returns true only when the
        /// target has an interface and its status is not ERROR. A null target shows NONE on white
        /// with empty cells. BUSY shows on light blue and other states as READY on deep sky blue;
        /// the sync cell turns light grey while integration is not reset.
        /// </summary>
        private bool UpdateTargetStatus( int no, CCommTarget target)
        {
            bool alive = false;
            string status = "NONE";
            Color col_status = Color.White;
            Color col_timing = Color.White;
            string timing_info = string.Empty;
            string items_num = string.Empty;

            try
            {
                if (target != null)
                {
                    //接続状態を更新
                    alive = (target.GetIf() != null);

                    if (alive)
                    {
                        switch (target.m_Status)
                        {
                            case CCommTarget.STATUS.ERROR:
                            {
                                status = "ERROR";
                                col_status = Color.Red;
                                // An error makes the row count as unusable for the caller.
                                alive = false;
                            }
                            break;

                            case CCommTarget.STATUS.BUSY:
                            {
                                status = "BUSY";
                                col_status = Color.LightBlue;
                            }
                            break;

                            default:
                            {
                                status = "READY";
                                col_status = Color.DeepSkyBlue; 
                            }
                            break;
                        }

                        timing_info = target.SyncStateString;
                        // Needs m_3390SlaveNum as counted by UpdateAllTargetStatus.
                        if (((target is C3390) && (m_3390SlaveNum <= 0)))
                        {
                            timing_info = "";
                        }

                        if (target.IntegState != CCommTarget.INTEG_STATE.RESET)
                        {
                            col_timing = Color.LightGray;
                        }
                        // Total number of items the target reads.
                        items_num = target.GetCommItemNumAll().ToString();
                    }
                }

                {
                    DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)(this.dgvTargetList.Rows[no].Cells["colmnStatus"]);
                    cell.Value = status;
                    cell.Style.BackColor = col_status;
                }

                {
                    DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)(this.dgvTargetList.Rows[no].Cells["colmnSync"]);
                    cell.Value = timing_info;
                    cell.Style.BackColor = col_timing;
                }

                {
                    DataGridViewTextBoxCell item_num = (DataGridViewTextBoxCell)(this.dgvTargetList.Rows[no].Cells["colmnItemNum"]);
                    item_num.Value = items_num;
                }

                // ここではセーブの値を更新しない！　ユーザ入力を更新してしまう不具合を修正
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow UpdateTargetStatus():" + e.Message);
            }
            return alive;
        }

        /// <summary>
        /// Recounts sample slaves before drawing, because UpdateTargetStatus reads that count. Rows
        /// of empty slots are not touched and keep their last text. Outside a save, both save
        /// buttons follow CheakCommCondition_Sync.
        /// </summary>
        private void UpdateAllTargetStatus()
        {
            try
            {
                m_3390SlaveNum = 0;
                for (int j = 0; j < m_TargetNum; j++)
                {
                    CCommTarget target = m_CommSaveTargets.GetTarget(j);
                    if (target != null)
                    { 
                        if(target is C3390)
                        {
                            if( target.m_SyncControl == CCommTarget.SYNC_CONT.SAMPLE_SLAVE )
                            {
                                m_3390SlaveNum++;
                            }
                        }                       
                    }
                }

                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget target = m_CommSaveTargets.GetTarget(i);
                    if (target != null)
                    {
                        UpdateTargetStatus(i, target);
                    }
                }

                // During a save, ButtonLockForFileSave sets these buttons.
                if (false == m_SaveStatus)
                {
                    bool sync_ok = CheakCommCondition_Sync();
                    btnExecIntervalSave.Enabled = sync_ok;
                    btnExecOneShotSave.Enabled = sync_ok;
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("MainWindow UpdateAllTargetStatus():" + e.Message);
            }
        }

        /// <summary>
        /// Redraws one row and sets which of its cells work, from the alive flag that
        /// UpdateTargetStatus returns. An unusable row gets a grey, read-only info cell and a
        /// cleared save box; clearing the box goes through CellValueChanged and also clears
        /// m_SaveOnOffs for that slot.
        /// </summary>
        private void UpdateTargetList(int no, CCommTarget target)
        {
            bool isValid = UpdateTargetStatus(no, target);

            //測定対象の情報
            DataGridViewTextBoxCell cell = (DataGridViewTextBoxCell)(this.dgvTargetList.Rows[no].Cells["colmnTargetInfo"]);
            cell.Value = ((target != null) ? target.m_InformationString : string.Empty);
            cell.ReadOnly = !(isValid);

            cell.Style.BackColor = isValid ? Color.White : Color.Gray;

            //測定値を表示タブ
            DataGridViewDisableButtonCell disp_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[no].Cells["colmnDispMeasValue"]);
            disp_cell.ReadOnly = !(isValid);
            disp_cell.Enabled = isValid;

            //装置個別設定タブ
            DataGridViewDisableButtonCell setting_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[no].Cells["colmnInstrumentSetting"]);
            setting_cell.ReadOnly = !(isValid);
            setting_cell.Enabled = isValid;

            //保存ON/OFFチェック
            DataGridViewDisableCheckBoxCell save_on_off_cell = (DataGridViewDisableCheckBoxCell)(this.dgvTargetList.Rows[no].Cells["colmnDataSaveOnOff"]);
            save_on_off_cell.ReadOnly = !(isValid);
            save_on_off_cell.Enabled = isValid;
            if (isValid == false)
            {
                save_on_off_cell.Value = false;
            }

            //保存項目選択タブ
            DataGridViewDisableButtonCell save_setting_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[no].Cells["colmnSaveSetting"]);
            save_setting_cell.Enabled = isValid;

            // 計算処理
            target.m_Calculator = m_Calculator;

            // Marks may change because the set of targets changed.
            UpdateTimeIntervalList();
        }

        // 同期設定の状態により、保存ボタンの有効・無効を切り替える
        private void ButtonLockByCommSyncState()
        {
            // Both save buttons follow the sync check alone.
            bool do_unlock = true;
            if (CheakCommCondition_Sync() == false)
            {
                do_unlock = false;
            }

            btnExecOneShotSave.Enabled = do_unlock;
            btnExecIntervalSave.Enabled = do_unlock;
        }

        private delegate void MessageBoxShowDelegete(string message);
        /// <summary>
        /// Invoked from worker threads so that the UI thread shows the box.
        /// </summary>
        private void MessageBoxShow(string message)
        {
            System.Windows.Forms.MessageBox.Show(message);
        }

        private delegate void ButtonLockForFileSaveDelegate(bool do_lock);
        /// <summary>
        /// Locks the form for a save when do_lock is true and unlocks it when false. On unlock, the
        /// display, settings and save item buttons of a row come back only for reachable targets.
        /// On unlock, the countdown display also stops, and UpdateSaveSetting disables the
        /// countdown boxes again if the checkbox is off, because the lines below enabled them all.
        /// btnExecIntervalSave stays enabled; its caption turns to abort so it can stop the save.
        /// </summary>
        private void ButtonLockForFileSave(bool do_lock)
        {
            bool unlock = (false == do_lock);
            this.dgvTargetList.Enabled = unlock;

            for (int i = 0; i < m_TargetNum; i++)
            {
                DataGridViewDisableButtonCell regsit_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[i].Cells["colmnRegist"]);
                regsit_cell.Enabled = unlock;

                bool row_unlock = false;
                CCommTarget target = m_CommSaveTargets.GetTarget(i);
                if (target != null && target.IsAliveTarget())
                {
                    row_unlock = unlock;
                }
                //測定値を表示ボタン
                DataGridViewDisableButtonCell disp_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[i].Cells["colmnDispMeasValue"]);
                disp_cell.Enabled = row_unlock;                 

                DataGridViewDisableButtonCell setting_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[i].Cells["colmnInstrumentSetting"]);
                setting_cell.Enabled = row_unlock;

                DataGridViewDisableButtonCell save_setting_cell = (DataGridViewDisableButtonCell)(this.dgvTargetList.Rows[i].Cells["colmnSaveSetting"]);
                save_setting_cell.Enabled = row_unlock;
            }
            // Redraws the custom button cells in their new state.
            dgvTargetList.Invalidate();
            
            this.btnClose.Enabled = unlock;
            this.btnCalcSetting.Enabled = unlock;
            this.lblInterval.Enabled = unlock;

            this.cmbIntervalTime.Enabled = unlock;
            this.chkbxCountDownTimer.Enabled = unlock;
            this.numudDay.Enabled = unlock;
            this.lblDay.Enabled = unlock;
            this.numudHour.Enabled = unlock;
            this.lblHour.Enabled = unlock;
            this.numudMinute.Enabled = unlock;
            this.lblMinute.Enabled = unlock;
            this.numudSec.Enabled = unlock;
            this.lblSec.Enabled = unlock;
            this.lblSaveTo.Enabled = unlock;
            this.txtbxSaveTo.Enabled = unlock;
            this.btnSaveTo.Enabled = unlock;
            this.lblFileSplit.Enabled = unlock;
            this.cmbbxFileSplit.Enabled = unlock;
            this.btnExecOneShotSave.Enabled = unlock;
            chkbxIntegLinkage.Enabled = unlock;
            chkbxNoHeader.Enabled = unlock;

            // Open display windows lock their own save operations at the same time.
            NotifyOperationLockForFileSave(do_lock);

            if (unlock)
            {
                m_bUpdateCountDownTimer = false;
                UpdateSaveSetting();
            }

            this.btnExecIntervalSave.Text = (do_lock ? PW_Communicator.Properties.Resources.IDS_ABORT : PW_Communicator.Properties.Resources.IDS_START);
        }
        
        /// <summary>
        /// Picks a starting name for the save dialog. With an empty path, the name is the model
        /// name of the single target with a model-specific class if there is exactly one, and the
        /// generic name otherwise. The date as yyyyMMdd and .csv follow, and the dialog opens in
        /// the Documents folder. With a path already set, the dialog starts from that path.
        /// </summary>
        private void btnSaveTo_Click(object sender, EventArgs e)
        { 
            try
            {
                string date = System.DateTime.Now.ToString("yyyyMMdd");

                saveFileDialog1.Filter = "CSV File|*.csv|AllType(*.*)|*.*";

                if (this.txtbxSaveTo.Text.Length == 0)
                {
                    /*
                        ファイル出力対象が、1つの機種のみのときには、機種情報を入れる
                 　　  それ以外は、Communicatorを入れる
                    */

                    CCommTarget found_target = null;
                    CCommTarget default_found = null;
                    int found_num = 0;

                    {
                        for(int i = 0; i < m_CommSaveTargets.m_TargetNum; i++)
                        {
                            found_target = m_CommSaveTargets.m_CommTarget[i];
                            // Type names containing CCommTarget mark base-class objects of
                            // unrecognised models, which do not count.
                            if ((null != found_target) && !(found_target.GetType().Name.Contains("CCommTarget")))
                            {
                                found_num++;
                                if (found_num > 1)
                                {
                                    // The count is already above one, so further slots cannot
                                    // change the result.
                                    break;
                                }
                                default_found = found_target;
                            }
                        }
                    }

                    string filename = string.Empty;
                    if (found_num == 1)
                    {
                        filename = (default_found.GetModelNameForFileName() + "_");
                    }
                    else
                    {
                        filename = "PWCommunicator_";
                    }
                    saveFileDialog1.FileName = filename + date + ".csv";
                    saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }
                else
                {
                    // テキストボックスにパスが入っていれば、ファイル名とパスを指定する
                    saveFileDialog1.FileName = Path.GetFileName(this.txtbxSaveTo.Text);
                    saveFileDialog1.InitialDirectory = Path.GetDirectoryName(this.txtbxSaveTo.Text);
                }

                //ダイアログが閉じる前に現在のディレクトリを復元するかどうかを示す値を取得または設定する
                saveFileDialog1.RestoreDirectory = true;

                //ダイアログを表示する
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // TextChanged also stores the path and refreshes the save buttons.
                    this.txtbxSaveTo.Text = saveFileDialog1.FileName;
                    PW_Communicator.Properties.MainSetting.Default.SaveTo = this.txtbxSaveTo.Text;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow btnSaveTo_Click():" + ex.Message);
            }
        }

        private void tableLayoutPanel_Main_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Stops the communication thread while the calculation settings are edited. If the thread
        /// was not stopped before, open windows rebuild their menus for the new operations and the
        /// thread starts again.
        /// </summary>
        private void btnCalcSetting_Click(object sender, EventArgs e)
        {
            MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

            CalcSetting dlgCalcSetting = new CalcSetting( m_CalcExecNum, m_Calculator);

            dlgCalcSetting.ShowDialog();
            // The rows' operand menus belong to the form and go with it.
            dlgCalcSetting.Dispose();

            if (MainWindow.STS_DATA_RCV.STOP != status)
            {
                RequestMenuRenewalToSubForm();
                StartDataReceiveThread();
            }            
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        
        /// <summary>
        /// Gives a reachable target three default window settings when it has none or force_renew
        /// is set. Index 0 is for the instantaneous window, 1 for the detail list and 2 for
        /// harmonics, as the display handlers use them. ResetDispItemAll then runs on the new
        /// settings.
        /// </summary>
        static private void InitializeTargetWindowSizePosInfo(CCommTarget target, bool force_renew = false) 
        {
            if (force_renew || target.m_DispSetting == null)
            {
                if (target.IsAliveTarget())
                {
                    target.m_DispSetting = new CDispSetting[3];

                    bool wave_disp_transmit_mode_default = true;
                    target.m_DispSetting[0] = new CDispSetting(32, 5, false);
                    target.m_DispSetting[1] = new CDispSetting(64, 0, wave_disp_transmit_mode_default);
                    target.m_DispSetting[2] = new CDispSetting(3, 0, false);

                    target.ResetDispItemAll();
                }
            }
        }

        /// <summary>
        /// Closes each window of one slot that still exists. Three of these window kinds have
        /// FormClosed handlers here that store geometry and release a communication request.
        /// </summary>
        private void CloseTargetWindow( int target_no)
        {
            if (m_DispInstDlg[target_no] != null && !m_DispInstDlg[target_no].IsDisposed)
            {
                m_DispInstDlg[target_no].Close();
            }
            if (m_DispDetailDlg[target_no] != null && !m_DispDetailDlg[target_no].IsDisposed)
            {
                m_DispDetailDlg[target_no].Close();
            }
            if (m_HarmListDlg[target_no] != null && !m_HarmListDlg[target_no].IsDisposed)
            {
                m_HarmListDlg[target_no].Close();
            }
            if (m_InstrumentSettingDlg[target_no] != null && !m_InstrumentSettingDlg[target_no].IsDisposed)
            {
                m_InstrumentSettingDlg[target_no].Close();
            }

            //　スレッドに付与しているUIが残ることがあるので、GCを呼ぶ
            System.GC.Collect();
        }

        /// <summary>
        /// Shows the instantaneous window for the slot in m_TargetNo. The window is created once
        /// and reused until disposed, and its FormClosed handler is attached only at creation. A
        /// hidden window first requests communication, which restarts the thread and waits up to 20
        /// s for data, so the cursor shows busy meanwhile; the window is then positioned from
        /// setting 0 and shown modeless.
        /// </summary>
        private void measValueToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {                
                CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
                if( target != null && target.IsAliveTarget())
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (m_DispInstDlg[m_TargetNo] == null || m_DispInstDlg[m_TargetNo].IsDisposed)
                    {
                        m_DispInstDlg[m_TargetNo] = new CDispInstForm(m_TargetNo, target, m_Calculator);
                        m_DispInstDlg[m_TargetNo].FormClosed += new FormClosedEventHandler(DispInstClosed);
                    }
                    if (m_DispInstDlg[m_TargetNo].Visible == false)
                    {
                        RequestDataReceiveThread(m_TargetNo);

                        if (target.m_DispSetting != null)
                        {
                            const int window_type_no = 0;
                            CFormSizeInformation dispsizeinfo = target.m_DispSetting[window_type_no].FormSizeInfo;
                            m_DispInstDlg[m_TargetNo].SetLocationAndSize(dispsizeinfo);
                        }

                        //モードレス表示
                        m_DispInstDlg[m_TargetNo].Show(this);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow measValueToolStripMenuItem_Click():" + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the closed window's geometry in setting 0 of its target, then releases the
        /// request taken when the window opened.
        /// </summary>
        private void DispInstClosed(object sender, FormClosedEventArgs e)
        {
            int target_no = ((CDispInstForm)sender).m_TargetNo;
            const int window_type_no = 0;
            m_CommSaveTargets.GetTarget(target_no).m_DispSetting[window_type_no].FormSizeInfo = m_DispInstDlg[target_no].GetLocationAndSize();
            CancelDataReceiveThread(target_no); 
        }

        /// <summary>
        /// Same pattern as measValueToolStripMenuItem_Click, for the detail list, using setting 1.
        /// </summary>
        private void detailListToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
                if( target != null && target.IsAliveTarget())
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (m_DispDetailDlg[m_TargetNo] == null || m_DispDetailDlg[m_TargetNo].IsDisposed)
                    {
                        m_DispDetailDlg[m_TargetNo] = new DispMeasValueList(m_TargetNo, target, m_Calculator);
                        m_DispDetailDlg[m_TargetNo].FormClosed += new FormClosedEventHandler(DispDetailClosed);
                    }
                    if (m_DispDetailDlg[m_TargetNo].Visible == false)
                    {
                        if (target.m_DispSetting != null)
                        {
                            const int window_type_no = 1;
                            CFormSizeInformation dispsizeinfo = target.m_DispSetting[window_type_no].FormSizeInfo;
                            m_DispDetailDlg[m_TargetNo].SetLocationAndSize(dispsizeinfo);
                        }

                        RequestDataReceiveThread( m_TargetNo );
                        //モードレス表示
                        m_DispDetailDlg[m_TargetNo].Show(this);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow detailListToolStripMenuItem_Click_1():" + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the geometry in setting 1 and releases the request.
        /// </summary>
        private void DispDetailClosed(object sender, FormClosedEventArgs e)
        {
            int target_no = ((DispMeasValueList)sender).m_TargetNo;
            const int window_type_no = 1;
            m_CommSaveTargets.GetTarget(target_no).m_DispSetting[window_type_no].FormSizeInfo = m_DispDetailDlg[target_no].GetLocationAndSize();
            CancelDataReceiveThread(target_no);
        }

        /// <summary>
        /// Same pattern, for the harmonics window, using setting 2.
        /// </summary>
        private void harmonicsToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
                if( target != null && target.IsAliveTarget())
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (m_HarmListDlg[m_TargetNo] == null || m_HarmListDlg[m_TargetNo].IsDisposed)
                    {
                        m_HarmListDlg[m_TargetNo] = new HarmList(m_TargetNo, target);
                        m_HarmListDlg[m_TargetNo].FormClosed += new FormClosedEventHandler(HarmListClosed);
                    }
                    if (m_HarmListDlg[m_TargetNo].Visible == false)
                    {
                        if (target.m_DispSetting != null)
                        {
                            const int window_type_no = 2;
                            CFormSizeInformation dispsizeinfo = target.m_DispSetting[window_type_no].FormSizeInfo;
                            m_HarmListDlg[m_TargetNo].SetLocationAndSize(dispsizeinfo);
                        }

                        RequestDataReceiveThread( m_TargetNo);
                        //モードレス表示
                        m_HarmListDlg[m_TargetNo].Show(this);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow detailListToolStripMenuItem_Click_1():" + ex.Message);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores the geometry in setting 2 and releases the request.
        /// </summary>
        private void HarmListClosed(object sender, FormClosedEventArgs e)
        {
            int target_no = ((HarmList)sender).m_TargetNo;
            const int window_type_no = 2;
            m_CommSaveTargets.GetTarget(target_no).m_DispSetting[window_type_no].FormSizeInfo = m_HarmListDlg[target_no].GetLocationAndSize();
            CancelDataReceiveThread(target_no);
        }

        /// <summary>
        /// The countdown boxes work for any checkbox state except Unchecked, while ExecIntervalSave
        /// applies the countdown only when the box is Checked. The state is stored in settings.
        /// </summary>
        private void UpdateSaveSetting()
        {
            bool enable = (CheckState.Unchecked != chkbxCountDownTimer.CheckState);

            numudDay.Enabled = enable;
            numudHour.Enabled = enable;
            numudMinute.Enabled = enable;
            numudSec.Enabled = enable;

            PW_Communicator.Properties.MainSetting.Default.TimerEnable = chkbxCountDownTimer.CheckState;
        }

        /// <summary>
        /// The save buttons need a destination path that is not blank.
        /// </summary>
        private void UpdateSaveExcecButton()
        {
            bool enable = true;

            if (string.IsNullOrWhiteSpace(this.txtbxSaveTo.Text))
            {
                enable = false;
            }          
          
            btnExecIntervalSave.Enabled = enable;
            btnExecOneShotSave.Enabled = enable;
        }
        
        #region // ターゲットを標準的に扱えるプロパティの追加
        /// <summary>
        /// Registered target count from the list, or zero when there is no list.
        /// </summary>
        private int RegistedTargetNum
        {
            get
            {
                int num = 0;
                if (null != m_CommSaveTargets)
                {    
                    num = m_CommSaveTargets.RegistedTargetNum;
                }
                return num;
            }
        }
        #endregion

        #region // 測定器をリモート操作する機能のダイアログを開く
        /// <summary>
        /// Opens a remote dialog for a reachable target and passes inf1 from its communication
        /// setting.
        /// </summary>
        private void RemoteToolStripMenuItem_Click_1(object sender, EventArgs e)
        {
            try
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
                if (null != target)
                {
                    if (target.IsAliveTarget())
                    {
                        string if_string = target.m_CommSetting.inf1;
                        RemoteDialog remote = new RemoteDialog( if_string );
                        remote.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow RemoteToolStripMenuItem_Click_1():" + ex.Message);
            }
        }
        #endregion

        private void chkbxCountDownTimer_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Applies the enable state of the countdown boxes again.
                UpdateSaveSetting();
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow chkbxCountDownTimer_CheckStateChanged():" + ex.Message);
            }
        }

        /// <summary>
        /// Normalises the countdown after any box changes, then stores it. The four values are
        /// summed as a TimeSpan, clamped to the range 0 through 99 days 23:59:59, and written back.
        /// The boxes allow -1 and a full unit, so carries work: 0 days 24 hours becomes 1, 0, 0, 0,
        /// and 5 minutes -1 seconds becomes 0, 0, 4, 59. The handler is detached while writing so
        /// the writes do not enter it again.
        /// </summary>
        private void chkbxCountDownTimer_TimerValueChanged(object sender, EventArgs e)
        {
            try
            {
                System.TimeSpan time_limit = new System.TimeSpan(99,23,59,59); 
                System.TimeSpan min = new System.TimeSpan(0, 0, 0, 0); 
                SetTimerValueChangeEventEnable(false);
                System.TimeSpan ts_locked;
                {
                    System.TimeSpan ts_input = new System.TimeSpan((int)numudDay.Value, (int)numudHour.Value, (int)numudMinute.Value, (int)numudSec.Value);

                    ts_locked = ts_input;

                    if( ts_input > time_limit)
                    {
                        ts_locked = time_limit;
                    }
                    else if (ts_input < min)
                    {
                        ts_locked = min;
                    }                     
                }

                set_timer_value_from_timespan(ts_locked);

                SetTimerValueChangeEventEnable(true);
                
                PW_Communicator.Properties.MainSetting.Default.TimerValue = ts_locked;
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow chkbxCountDownTimer_TimerValueChanged():" + ex.Message);
            }
        }

        /// <summary>
        /// Calls must pair: each true adds one more subscription per box, and each false removes
        /// one.
        /// </summary>
        private void SetTimerValueChangeEventEnable(bool on_off)
        {
            if (on_off)
            {                
                this.numudDay.ValueChanged += new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudHour.ValueChanged += new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudMinute.ValueChanged += new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudSec.ValueChanged += new EventHandler(chkbxCountDownTimer_TimerValueChanged);
            }
            else
            {
                this.numudDay.ValueChanged -= new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudHour.ValueChanged -= new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudMinute.ValueChanged -= new EventHandler(chkbxCountDownTimer_TimerValueChanged);
                this.numudSec.ValueChanged -= new EventHandler(chkbxCountDownTimer_TimerValueChanged);
            }
        }

        /// <summary>
        /// Stores the shown text, mark included, and converts it to ms for the next save.
        /// </summary>
        private void cmbIntervalTime_SelectedValueChanged(object sender, EventArgs e)
        {
            PW_Communicator.Properties.MainSetting.Default.SaveInterval = cmbIntervalTime.Text;

            m_FileSaveIntervalMs = get_file_save_interval();
        }

        /// <summary>
        /// Marks with '*' every interval item shorter than the shortest cycle the communication
        /// thread can run now, and removes the mark from items that are long enough. That cycle
        /// comes from determine_interval_ms starting at 50 ms with the slowest interface speed.
        /// </summary>
        private void UpdateTimeIntervalList()
        {
            int slowest_available = m_DataRecieveIntervalMsFastest;
            ArrayList interval_list = System.Collections.ArrayList.Adapter(this.cmbIntervalTime.Items);

            bool need_stop = false;
            // need_stop is passed as use_interval_setting, so the chosen save interval does not
            // raise the limit.
            slowest_available = determine_interval_ms(slowest_available, this.SlowestIfSpeed, need_stop);

            //数字以外
            System.Text.RegularExpressions.Regex non_digit = new System.Text.RegularExpressions.Regex("[^0-9]");
            //アルファベット以外
            System.Text.RegularExpressions.Regex non_letter = new System.Text.RegularExpressions.Regex("[^a-z]");

            for (int i = 0; i < interval_list.Count; i++)
            {
                string item_text = interval_list[i].ToString();
                //数字
                string digits = non_digit.Replace(item_text, "");
                //アルファベット
                string letters = non_letter.Replace(item_text, "");
                int item_ms;
                // Items without 'ms' are in seconds, or in minutes when they contain 'min': 500ms
                // gives 500, 1s gives 1000 and 5min gives 300000. The letter filter keeps only
                // lowercase letters.
                if (int.TryParse(digits, out item_ms) && 0 > letters.IndexOf("ms"))
                {
                    item_ms *= m_DataRecieveIntervalMs_Slow; //単位をsからmsに変更
                    if (0 <= letters.IndexOf("min"))
                    {
                        item_ms *= 60;//単位をminからsに変更
                    }
                }
                // With a limit of 200 ms, 50ms and 100ms get the mark and 200ms keeps none.
                if (item_ms < slowest_available)
                {
                    if (0 > item_text.IndexOf("*"))
                    {
                        interval_list[i] = item_text + "*";
                    }
                }
                else if (0 <= item_text.IndexOf("*"))
                {
                    interval_list[i] = item_text.Replace("*", "");
                }

                // Keeps the selection on the renamed item, so the shown text gains or loses the
                // mark with it.
                if (0 == cmbIntervalTime.Text.IndexOf(item_text))
                {
                    this.cmbIntervalTime.Text = interval_list[i].ToString();
                }
            }

            m_RequestTimeIntervalList = false;
        }

        // 登録されている測定器の中で、最も遅い通信速度
        private int SlowestIfSpeed
        {
            get
            {            
                int min_speed = int.MaxValue;
                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget tgt = m_CommSaveTargets.GetTarget(i);
                    if ((null != tgt) && (tgt.GetIf() != null))
                    {
                        int speed = tgt.GetIf().KBytePerSec();
                        min_speed = Math.Min(min_speed, speed);
                    }
                }
                return min_speed;
            }
        }

        /// <summary>
        /// Reads the wave display flag of the slot's instantaneous window whenever that window
        /// object has been created.
        /// </summary>
        private bool IsWaveDisp(int target_no)
        {
            bool is_wave_disp = false;
            CDispInstForm disp_inst = m_DispInstDlg[target_no];
            if (disp_inst != null)
            {
                is_wave_disp = disp_inst.IsWaveDispEnable;
            }
            return is_wave_disp;
        }

        /// <summary>
        /// Longest DataUpdateRate_Ms among registered targets, set to 1000 ms while a target has
        /// wave display. Example: rates 200 and 500 give 500. With wave display on the first target
        /// the value becomes 1000, and the second target's 500 leaves it there.
        /// </summary>
        private int SlowestInterval
        {
            get
            {
                int slowest_ms = 0;
                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget tgt = m_CommSaveTargets.GetTarget(i);
                    if (null != tgt)
                    {
                        int tgt_ms = (int)(tgt.DataUpdateRate_Ms);
                        slowest_ms = Math.Max(slowest_ms, tgt_ms);
                        if( IsWaveDisp( i) )
                        {
                            slowest_ms = m_DataRecieveIntervalMs_Slow;
                        }
                    }
                }
                return slowest_ms;
            }
        }

        /// <summary>
        /// RegistedTargetNum counts registered targets. With none, 50 ms is allowed. With one, it is
        /// allowed only if that target's update rate is 50 ms or less. With two or more, it is
        /// never allowed.
        /// </summary>
        private bool Is50msIntervalAvailable
        {
            get
            {
                // 50[ms]が使えるかどうかを調べる
                bool ret50ms = false;
                if (RegistedTargetNum == 1)
                {
                    if (SlowestInterval <= m_DataRecieveIntervalMsFastest)
                    {
                        ret50ms = true;
                    }
                }
                else if ( RegistedTargetNum == 0 )
                {
                    ret50ms = true;
                }
                return ret50ms;
            }
        }

        #region // ファイル保存方法設定関連のイベントハンドラ
        private void cmbbxFileSplit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Persists the split choice; SetFileChangeTiming reads the text when a save starts.
            PW_Communicator.Properties.MainSetting.Default.FileSplit = cmbbxFileSplit.Text;
        }
        private void txtbxSaveTo_TextChanged(object sender, EventArgs e)
        {
            // Persists the path and checks again whether saving is possible.
            PW_Communicator.Properties.MainSetting.Default.SaveTo = txtbxSaveTo.Text;

            UpdateSaveExcecButton();
        }
        private void chkbxIntegLinkage_CheckStateChanged(object sender, EventArgs e)
        {
            PW_Communicator.Properties.MainSetting.Default.IntegLinkage = chkbxIntegLinkage.CheckState;
        }
        #endregion

        // cmbIntervalTime.textから、インターバルを計算する
        private int get_file_save_interval()
        {
            int msInterval = 0;
            string strCurSelectedTime = cmbIntervalTime.Text;
            //スケジュールファイルセーブのインターバルをmsに直して保存
            int end_index_of_time;
            int multiply = 0;
            if((end_index_of_time = strCurSelectedTime.IndexOf("ms")) >= 1)
            {
                multiply = 1;
            }
            else if((end_index_of_time = strCurSelectedTime.IndexOf("s")) >= 1)
            {
                multiply = m_DataRecieveIntervalMs_Slow;
            }
            else if((end_index_of_time = strCurSelectedTime.IndexOf("min")) >= 1)
            {
                multiply = 60000;
            }
            else
            {
                end_index_of_time = -1;
            }

            if(end_index_of_time > 0)
            {
                // int.Parse throws if the text in front of the unit is not a plain number.
                msInterval = int.Parse(strCurSelectedTime.Substring(0, end_index_of_time)) * multiply;
            }
            return msInterval;
        }

        /// <summary>
        /// Rebuilds m_CommExecTargetTable and returns how many slots it holds. A reachable target
        /// is taken if its save box is on, a display window of it is open, it is the sync master,
        /// or its IsCalcTarget is true. Example: save on for A, an open window for B and nothing
        /// for C gives 2. Targets in ERROR are closed first, and with exec_idn each accepted target
        /// runs ExecIDN.
        /// </summary>
        private int MakeCommTargetList(bool exec_idn = true)
        {
            int reach_target_num = 0;

            //各対象に対しての保存･表示ONの対象かの判定
            for (int i = 0; i < m_MaxTargetNum; i++)
            {
                m_CommExecTargetTable[i] = null;
            }

            // Looked up once, from the sync texts in the grid.
            int master_no = GetMasterNo();
            for (int i = 0; i < m_TargetNum; i++)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(i);
                if ((target != null) && target.IsAliveTarget())
                {
                    bool accept = false;
                    if (m_SaveOnOffs[i])
                    {
                        accept = true;
                    }
                    else if (m_MeasValueCounter[i] > 0)
                    {
                        accept = true;
                    }
                    else if (i == master_no)
                    {
                        accept = true;
                    }
                    else if (target.IsCalcTarget)
                    {
                        accept = true;
                    }
                    m_CommExecTargetTable[i] = null;
                    if (accept)
                    {
                        if (target.m_Status == CCommTarget.STATUS.ERROR)
                        {
                            target.Close();
                        }
                        if (exec_idn)
                        {
                            target.ExecIDN();
                        }
                        m_CommExecTargetTable[i] = target;
                        reach_target_num++;
                    }
                }
            }
            return reach_target_num;
        }

        /// <summary>
        /// Counts registered slots with the save box on, reachable or not, plus one if any
        /// calculation is set to be saved. ExecFileSave refuses to start when the count is zero.
        /// </summary>
        private int FileOutputRequestTargetNum()
        {
            //各対象に対しての保存･表示ONの対象かの判定
            int reach_target_num = 0;
            for (int i = 0; i < m_TargetNum; i++)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(i);
                if (target != null)
                {
                    if (m_SaveOnOffs[i])
                    {
                        reach_target_num++;
                    }
                }
            }
            if ((m_Calculator != null) && m_Calculator.FileSaveCalcNum > 0)
            {
                reach_target_num++;
            }
            return reach_target_num;
        }

        #region // 手動ファイル保存プッシュ時の挙動
        /// <summary>
        /// 手動ファイル保存：保存対象の測定値を1行だけファイルに保存する。
        /// </summary>
        private void btnExecOneShotSave_Click(object sender, EventArgs e)
        {
            try
            {
                bool no_condition = true;
                // A manual save writes into one file, so no split condition is set.
                SetFileChangeTiming(no_condition);

                // 手動保存では積算連動を行わない
                m_IntegLingageStartRequest = INTEG_LINKAGE_STATE.NONE;

                // Read here on the UI thread and handed to the save thread through the field.
                m_ManualSaveNoHeader = chkbxNoHeader.Checked;

                // A finish time of now makes update_file_save_condition return true right after
                // the first row, so a single row is written once data has arrived.
                m_FileSaveFinishTime = DateTime.Now; // インターバル0が手動セーブ設定

                m_FileSaveThread = new Thread(new ThreadStart(ManualFileSaveThread));
                m_FileSaveThread.Name = "OneShotFileSaveThread" + System.DateTime.Now.ToString();
                m_FileSaveThread.Start();
            }
            catch (Exception ez)
            {
                System.Console.WriteLine("MainWindow():btnExecOneShotSave_Click" + ez.Message + " " + ez.TargetSite);
            }
        }
        #endregion
        
        private void btnExecIntervalSave_Click(object sender, EventArgs e)
        {
            ExecIntervalSave();
        }
        
        /// <summary>
        /// Toggles the scheduled save. While a save runs, it sets the abort flag and blocks the UI
        /// thread until m_SaveStatus clears. Otherwise it captures the interval, linkage, start and
        /// finish times and the split rule, then starts the save thread.
        /// </summary>
        private void ExecIntervalSave()
        {
            const int sleep_time_ms = DISP_UPDATE_PERIOD;

            try
            {
                if (true == m_SaveStatus)
                {
                    m_ReqFileSaveAbort = true;

                    // ExecFileSave clears m_SaveStatus before its Invoke calls, so this wait ends
                    // before those calls need the UI thread.
                    while (true == m_SaveStatus)
                    {
                        Thread.Sleep(sleep_time_ms);
                    }
                }
                else
                {
                    //保存間隔時間をインスタンス変数に保存
                    m_FileSaveIntervalMs = get_file_save_interval();

                    // The communication thread acts on this once, when it starts.
                    m_IntegLingageStartRequest = (chkbxIntegLinkage.Checked ? INTEG_LINKAGE_STATE.REQUEST_START : INTEG_LINKAGE_STATE.NONE);

                    //ファイルセーブスタート時間
                    m_FileSaveStartTime = DateTime.Now;

                    //ファイルセーブ終了時間
                    if (chkbxCountDownTimer.CheckState == System.Windows.Forms.CheckState.Checked)
                    { 
                        // Countdown taken from the four boxes; ExecFileSave computes it again once
                        // the first data has arrived.
                        TimeSpan countdown_time = new TimeSpan((int)numudDay.Value, (int)numudHour.Value, (int)numudMinute.Value, (int)numudSec.Value);

                        //ファイルセーブ終了時間。現在時刻とタイマ設定値の和をとる。
                        m_FileSaveFinishTime = DateTime.Now.Add(countdown_time);
                    }
                    else
                    {
                        // タイマ無効時は100年後
                        m_FileSaveFinishTime = System.DateTime.Now.AddYears(100);
                    }

                    // Reads the split rule from the combo box.
                    SetFileChangeTiming();

                    //保存契機を持っているスレッドの生成と実行開始
                    m_FileSaveThread = new Thread(new ThreadStart(IntervalFileSaveThread));
                    m_FileSaveThread.Name = "IntervalFileSaveThread" + System.DateTime.Now.ToString();
                    m_FileSaveThread.Start();
                }
            }
            catch (Exception ez)
            {
                System.Console.WriteLine("MainWindow():ExecIntervalSave" + ez.Message + " " + ez.TargetSite);
            }
        }

        // スケジュール、手動のスレッド実行を分離
        private void ManualFileSaveThread()
        {
            // Appends one row, with the header choice taken from the checkbox.
            int interval_ms = 0;
            bool appned_save = true;
            ExecFileSave(interval_ms, appned_save, m_ManualSaveNoHeader);
        }

        private void IntervalFileSaveThread()
        {
            // Repeats rows at the chosen interval with append off, and writes a header.
            int interval_ms = m_FileSaveIntervalMs;
            bool appned_save = false;
            ExecFileSave(interval_ms, appned_save);
        }

        /// <summary>
        /// Sets the rows-per-file limit. There is none for a manual save or when the choice is
        /// 'OFF'; otherwise the digits of the chosen text are joined, so an item reading 60000 rows
        /// gives 60000. Text without digits leaves the limit at -1.
        /// </summary>
        private void SetFileChangeTiming( bool no_cond = false ,int line_limit = -1)
        {
            if (no_cond)
            {
                line_limit = -1;
            }
            else if (cmbbxFileSplit.Text != "OFF")
            {
                string number_text = string.Empty;
                foreach (char ch in cmbbxFileSplit.Text)//数値があったら格納
                {
                    if ((0 <= ch.CompareTo('0')) && (ch.CompareTo('9') <= 0))
                    {
                        number_text += ch;
                    }
                }

                int file_split_number;
                if (int.TryParse(number_text, out file_split_number))
                {
                    line_limit = file_split_number;
                }
            }
            m_FileChangeTimingChecker = new FileChangeTimingChecker(line_limit);
        }

        /// <summary>
        /// True only for a rooted path that starts with two separators, or with a drive letter, a
        /// colon and a separator. With Windows separators, C:\data\a.csv and \\host\share\a.csv
        /// pass, while \data\a.csv and C:a.csv fail.
        /// </summary>
        public static bool IsAbsolatePath( string check_path)
        {
            int len =  check_path.Length;
            bool is_absolate = false;
            try
            {

            if (Path.IsPathRooted(check_path))
            {
                if (2 <= len && (((check_path[0] == Path.DirectorySeparatorChar) || (check_path[0] == Path.AltDirectorySeparatorChar)) &&
                                 ((check_path[1] == Path.DirectorySeparatorChar) || (check_path[1] == Path.AltDirectorySeparatorChar))) ||
                    (3 <= len && (check_path[1] == Path.VolumeSeparatorChar) && ((check_path[2] == Path.DirectorySeparatorChar) || (check_path[2] == Path.AltDirectorySeparatorChar))))
                {
                    is_absolate = true;
                }
            }
            }
            catch (Exception err)
            {
                Console.WriteLine("MainWindow():IsAbsolatePath():" + err.Message + " " + err.TargetSite);   
            }
            return is_absolate;
        }

        /// <summary>
        /// Body of both save threads. It checks that there is something to save and a valid
        /// absolute path, locks the UI and requests communication. It then loops: take the next
        /// file name, write a header when needed, and append one row per interval until a stop
        /// condition holds, moving to a new file whenever the line limit is reached. finally
        /// releases the request when one was taken, restores the countdown boxes and unlocks the
        /// UI.
        /// </summary>
        private bool ExecFileSave( int interval_ms, bool append = true, bool no_header = false)
        {
            bool to_exec = true;
            int records_line_no = 0;
            // Cleared on entry so an abort left from an earlier save does not end this one at
            // once.
            m_ReqFileSaveAbort = false;

            // The countdown display writes the boxes during the save. Detaching the handler keeps
            // those writes out of the stored TimerValue, which is kept here to restore the boxes
            // afterwards.
            SetTimerValueChangeEventEnable(false);
            System.TimeSpan old_ts_value = Properties.MainSetting.Default.TimerValue;

            string tmpFileName = txtbxSaveTo.Text;
            try
            {
                // This thread looks up the resource strings for its messages, so it takes the
                // saved UI culture.
                string strLanguage = Properties.MainSetting.Default.Language;
                if (strLanguage != string.Empty)
                {
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(strLanguage);
                }

                // The checks run in this order, and each failure shows its message through the UI
                // thread.
                if (FileOutputRequestTargetNum() <= 0)
                {
                    this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_SAVE_TARGET_NONE);
                    to_exec = false;
                }
                else if (tmpFileName.Length == 0)
                {
                    to_exec = false;
                    this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_SAVE_TO_NONE);
                }
                else if ( ! IsAbsolatePath(tmpFileName))
                {
                    to_exec = false;
                    this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_ELLEGAL_SAVE_PATH);
                }
                else
                {
                    if (m_SaveStatus == true)
                    {
                        to_exec = false;
                        return to_exec;
                    }

                    // Manual saves append; scheduled saves open or create.
                    FileMode open_mode = append ? FileMode.Append : FileMode.OpenOrCreate;
                    FileNameMaker file_name_maker = new FileNameMaker(tmpFileName, open_mode);


                    DateTime save_start_time = System.DateTime.Now;
                    // Set before the UI lock so ExecIntervalSave sees a running save and aborts it
                    // on the next click.
                    m_SaveStatus = true;

                    // スレッド関数から、UIを操作したければ以下のInvokeが必要
                    this.Invoke(new MainWindow.ButtonLockForFileSaveDelegate(this.ButtonLockForFileSave), true);

                    //通信が有効な保存対象のみ測定値取得要求のリストに格納
                    if (RequestDataReceiveThreadForFileSave( ))
                    {
                        // Taken again after the wait, so the START line in the header shows when
                        // rows actually begin.
                        save_start_time = System.DateTime.Now; // セーブ開始時刻を再取得

                        bool to_break_file_save = false;

                        System.Text.Encoding encode = CCommTarget.GetEncodeForFileOutput();

                        // スケジュールセーブの場合だけ、カウントダウンがある
                        if ((0 < interval_ms) && (System.Windows.Forms.CheckState.Checked == chkbxCountDownTimer.CheckState))
                        {
                            // ファイル保存開始時に設定値を再取得する
                            System.TimeSpan countdown_time = new TimeSpan((int)numudDay.Value, (int)numudHour.Value, (int)numudMinute.Value, (int)numudSec.Value);
                            m_FileSaveFinishTime = DateTime.Now.Add(countdown_time);
                            m_FileSaveStartTime = DateTime.Now;
                            m_bUpdateCountDownTimer = true;
                            m_DispUpdateTimer.Enabled = true;
                        }

                        // Elapsed-time limit, used as a second stop check beside the wall-clock
                        // finish time.
                        System.TimeSpan max_save_time = m_FileSaveFinishTime - m_FileSaveStartTime;

                        System.Diagnostics.Stopwatch file_save_loop_time = new System.Diagnostics.Stopwatch();
                        file_save_loop_time.Restart();

                        // 保存終了条件を満たすまで、ファイルを切り替えながら保存を繰り返す
                        while (false == to_break_file_save)
                        {
                            // Each file gets its name here, so each split gets its own name.
                            file_name_maker.PreparePath();
                            string file_name = file_name_maker.GetUsableFileName();
                            using (System.IO.StreamWriter OutputFile = new System.IO.StreamWriter(file_name, append, encode))
                            {
                                bool to_change_file = false;
                                records_line_no = 0;

                                FileInfo fileinfo = new FileInfo(file_name);

                                // A new or empty file always gets a header, even when no_header
                                // was asked for.
                                if (0 == fileinfo.Length)
                                {
                                    no_header = false;
                                }

                                if (false == no_header)
                                {
                                    // A blank line separates a new header from rows already in the
                                    // file.
                                    if (0 < fileinfo.Length)
                                    {
                                        OutputFile.WriteLine("");
                                    }
                                    // 1行目を表示します。
                                    string MeasLabelString = MakeMeasLabel(save_start_time);
                                    OutputFile.WriteLine(MeasLabelString);
                                }

                                // Zero for a manual save.
                                System.TimeSpan ts_interval = new TimeSpan(0, 0, 0, 0, interval_ms);

                                System.Diagnostics.Stopwatch sw_lap = new System.Diagnostics.Stopwatch();
                                sw_lap.Restart();

                                System.TimeSpan prev_finish_time = sw_lap.Elapsed;
                                System.TimeSpan next_start_time = ts_interval;

                                // ファイルの切替条件を満たすまで、1行ずつ保存する
                                for (; (false == to_break_file_save) && (false == to_change_file); next_start_time += ts_interval)
                                {
                                    // Time since the previous row, written as the lap columns.
                                    System.TimeSpan lap_time = sw_lap.Elapsed - prev_finish_time;
                                    prev_finish_time = sw_lap.Elapsed;

                                    //測定値文字列を作成する-(測定器, 演算式)-
                                    string measDataString = MakeMeasDataString(lap_time);

                                    OutputFile.WriteLine(measDataString);

                                    records_line_no++;

                                    // Ends on the finish time, an abort, a dead communication
                                    // thread or the elapsed limit.
                                    to_break_file_save = update_file_save_condition(max_save_time < file_save_loop_time.Elapsed);

                                    // Leaves the inner loop after the row that reaches the limit;
                                    // the outer loop then opens the next file.
                                    to_change_file = m_FileChangeTimingChecker.CheckFileChangeTiming(records_line_no);

                                    // Flushed after every row, so each row reaches the file as
                                    // soon as it is written.
                                    OutputFile.Flush();

                                    if (!to_break_file_save)
                                    {
                                        System.TimeSpan one_communication_time = prev_finish_time - sw_lap.Elapsed;
                                        System.TimeSpan time_adjust_resolution = new TimeSpan(0, 0, 0, 0, 400);

                                        // Time left until the next row is due; negative when the
                                        // row ran late.
                                        System.TimeSpan wait_time = next_start_time - sw_lap.Elapsed; // 現在から次の保存までの時間

                                        if (ts_interval >= one_communication_time)
                                        {
                                            // Waits under 400 ms are done in one call; continue
                                            // still advances next_start_time.
                                            if (wait_time < time_adjust_resolution)
                                            {
                                                waiting(wait_time);
                                                continue;
                                            }

                                            // 次の保存時刻まで、分解能単位で待ちながら終了条件を確認する
                                            while (false == to_break_file_save)
                                            {
                                                waiting(time_adjust_resolution);

                                                to_break_file_save = update_file_save_condition(max_save_time < file_save_loop_time.Elapsed);

                                                if (next_start_time <= sw_lap.Elapsed)
                                                {
                                                    break;
                                                }

                                                if (time_adjust_resolution > (next_start_time - sw_lap.Elapsed))
                                                {
                                                    time_adjust_resolution = (next_start_time - sw_lap.Elapsed);
                                                }
                                            }
                                            // A stop seen while waiting is dropped here; the next
                                            // row is written, and the check after it ends the
                                            // loop.
                                            to_break_file_save = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (AggregateException err)
            {
                // Any failure is reported with its message through the UI thread.
                this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_FILE_SAVE_FAIL + ":" + err.Message);
            }
            catch (NullReferenceException err)
            {
                this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_FILE_SAVE_FAIL + ":" + err.Message);
            }
            catch (Exception err)
            {
                this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_FILE_SAVE_FAIL + ":" + err.Message);
            }
            finally
            {
                // Releases the file save request only when this call took it.
                if (true == m_SaveStatus)
                {
                    CancelDataReceiveThreadForFileSave();
                }
                // Cleared before the Invoke calls below, so a UI thread blocked in
                // ExecIntervalSave can return and serve them.
                m_SaveStatus = false;

                // ウィンドウが消去されている場合は、処理を行わない。
                if (!this.IsDisposed)
                {
                    //タイマ表示を戻す
                    m_bUpdateCountDownTimer = false;
                    // Shows the countdown value from before the save again.
                    this.Invoke(new MainWindow.set_timer_value_from_timespan_Delegate(set_timer_value_from_timespan), old_ts_value);
                    Thread.Sleep(DISP_UPDATE_PERIOD);

                    //タイマイベントを再度有効に
                    SetTimerValueChangeEventEnable(true);

                    this.Invoke(new ButtonLockForFileSaveDelegate(this.ButtonLockForFileSave), false);

                    NotifyOperationLockForFileSave(false);
                }
            }
            return to_exec;
        }
        /// <summary>
        /// Waits precisely: it sleeps all but the last 20 ms, then spins on a stopwatch. Example:
        /// 130 ms sleeps 110 ms and spins the rest, 15 ms only spins, and zero or negative returns
        /// at once.
        /// </summary>
        private void waiting(System.TimeSpan wait_time)
        {
            if( TimeSpan.Zero < wait_time)
            { 
                System.TimeSpan min_proc_time = new TimeSpan(/* days */ 0, /* hours */ 0, /* minutes */ 0, /* seconds */ 0, /* milliseconds */ 20);
                Stopwatch sw_idling = new Stopwatch();
                sw_idling.Restart();
                if( min_proc_time < wait_time )
                { 
                    Thread.Sleep(wait_time - min_proc_time);
                }
                do
                {
                } while (sw_idling.Elapsed <= wait_time);                
                sw_idling.Stop();
            }            
        }


        /// <summary>
        /// Any one of the four conditions ends the save.
        /// </summary>
        private bool update_file_save_condition( bool force_stop = false)
        {
            bool to_break = false;
            if (DateTime.Now >= m_FileSaveFinishTime)
            {
                to_break = true;
            }
            else if (m_ReqFileSaveAbort == true)
            {
                to_break = true;
            }
            else if (IsCommActive == false)
            {
                to_break = true;
            }
            else if (force_stop == true)
            {
                to_break = true;
            }
            return to_break;
        }

        #region // メソッド化した処理
        /// <summary>
        /// Opens the slot's target for a run with m_timeout 3 and resets its data id; empty slots
        /// are skipped.
        /// </summary>
        private void OpenCommTarget(int target_no)
        {
            if( m_CommExecTargetTable[target_no] != null)
            { 
                m_CommExecTargetTable[target_no].m_timeout = 3;

                m_CommExecTargetTable[target_no].Open();

                m_CommExecTargetTable[target_no].m_DataId = 0;
            }
        }

        /// <summary>
        /// Sets m_timeout to 1 before closing.
        /// </summary>
        private void CloseCommTarget(int target_no)
        {
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].m_timeout = 1;
                m_CommExecTargetTable[target_no].Close();
            }
        }

        /// <summary>
        /// Each helper names the thread only while it has no name, so a pool thread used by
        /// Parallel.For keeps the first name it got.
        /// </summary>
        private void OperationExecute(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "OperationExecPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].ExecOperationRequest();
            }
        }

        /// <summary>
        /// Counts every registered, reachable target, not just the slots in this run; the notify
        /// and sync calls receive this count.
        /// </summary>
        private int AliveTargetNum
        {
            get
            {
                int result = 0;
                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget target = m_CommSaveTargets.GetTarget(i);
                    if (target != null && target.IsAliveTarget())
                    {
                        result++;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Like the helpers around it, acts on one slot of the execution table and does nothing for
        /// an empty one, so Parallel.For and plain loops can pass every slot number.
        /// </summary>
        private void DataRecieveStartNotify(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "DataRecieveStartNotifyPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].DataAquisitionStartNotify(AliveTargetNum);
            }
        }

        private void SendSyncStartToTarget(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "SendSyncStartPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].SyncStart(AliveTargetNum);
            }
        }

        private void SendSyncEndPreprocessToTarget(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "SendSyncEndPreprocessPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].SyncFin_Preprocess(AliveTargetNum);
            }
        }

        private void SendSyncEndToTarget(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "SendSyncEndPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].SyncFin();
            }
        }

        private void SetItemListForDataUpdate(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "SetItemListForDataUpdatePara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].SetItemListForDataUpdate();
            }
        }

        /// <summary>
        /// Reads new values, stamps them with the current cycle number and rebuilds the slot's CSV
        /// fragment. Callers hold the lock on m_StringsForCsv.
        /// </summary>
        private void UpdateMeasValue(int target_no)
        {
            // スレッド名の設定。呼び出し側で、スレッド名が未設定のケースは、非同期スレッドなので、パラメータも付与している
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "UpdateMeasValuePara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }

            if (m_CommExecTargetTable[target_no] != null)
            {
                //測定値取得
                m_CommExecTargetTable[target_no].UpdateMeasValue( AliveTargetNum );
                m_CommExecTargetTable[target_no].m_DataId = m_UpdateMeasValueCounter;

                // データ出力部のstringを再構成
                m_StringsForCsv.DataStringForCsv[target_no] = m_CommExecTargetTable[target_no].GetMeasDataCsvString();
            }
        }
        /// <summary>
        /// Returns whether the target reports that a waveform update ran.
        /// </summary>
        private bool UpdateWaveformData(int target_no)
        {
            bool execed = false;

            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "UpdateWaveformDataPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }

            if (m_CommExecTargetTable[target_no] != null)
            {
                execed = m_CommExecTargetTable[target_no].UpdateWaveformData(); 
            }
            return execed;
        }
        /// <summary>
        /// Wrapper with no result, as Parallel.For needs.
        /// </summary>
        private void UpdateWaveformData4Multi(int target_no)
        {
            UpdateWaveformData(target_no);
        }

        /// <summary>
        /// Resets and then starts integration, except on sync slaves.
        /// </summary>
        private void IntegRestart(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "IntegRestartPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                CCommTarget target = m_CommExecTargetTable[target_no];
                if (false == target.IsSyncSlave)
                {
                    target.SetIntegState(CCommTarget.INTEG_STATE.RESET);
                    target.SetIntegState(CCommTarget.INTEG_STATE.START);
                }
            }
        }

        /// <summary>
        /// Stops integration on each slot in the run.
        /// </summary>
        private void IntegStop(int target_no)
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "IntegStopPara_" + target_no.ToString() + "_" + DateTime.Now.ToString();
            }
            if (m_CommExecTargetTable[target_no] != null)
            {
                m_CommExecTargetTable[target_no].SetIntegState(CCommTarget.INTEG_STATE.STOP);
            }
        }
        #endregion

        /// <summary>
        /// Builds the three header lines. Line one has 'SERIAL' and four delimiters, then each
        /// saved target's info text followed by one delimiter per label column, then one delimiter
        /// per saved calculation. Line two holds the start date, time and START. Line three names
        /// Date, Time, Laptime and Laptime(ms), then each target's labels, then each calculation as
        /// Id:Info(Unit).
        /// </summary>
        private string MakeMeasLabel(System.DateTime dt)
        {
            //時間
            TimeSpan ts = new TimeSpan(dt.TimeOfDay.Hours, dt.Minute, dt.Second);
            bool unit_disp = false;

            string csvBase = NumStringUtility.GetCsvDelim();
            string csvItemName = "SERIAL" + csvBase + csvBase + csvBase + csvBase;
            string startString = dt.Date.ToShortDateString() + csvBase + ts.ToString("g") + csvBase + "START";
            string csvItemNameUnit = "Date" + csvBase + "Time" + csvBase + "Laptime" + csvBase + "Laptime(ms)";

            // ターゲットごとの測定項目
            for (int target_no = 0; target_no < m_TargetNum; target_no++)
            {
                if ((m_CommExecTargetTable[target_no] != null) && m_SaveOnOffs[target_no])
                {
                    csvItemName = csvItemName + m_CommExecTargetTable[target_no].m_InformationString;

                    string measValueLavel = m_CommExecTargetTable[target_no].GetMeasDataLabelCsvString(unit_disp);
                    csvItemNameUnit = csvItemNameUnit + csvBase + measValueLavel;

                    // Counts the delimiters in the label: 'U1,I1,P1' with a comma has 2, so the
                    // loop adds 3 delimiters, which puts the info text above the target's first
                    // column.
                    int update_num = (measValueLavel.Length - measValueLavel.Replace(csvBase, "").Length);
                    for (int i = 0; i <= update_num; i++)
                    {
                        csvItemName = csvItemName + csvBase;
                    }
                }
            }

            // 演算項目
            if (m_Calculator != null)
            {
                for (int i = 0; i < m_Calculator.m_CalcNum; i++)
                {
                    CalcOperationBase calc_op = m_Calculator.GetCalcOperation(i);
                    // Only enabled calculations marked for saving get a column.
                    if ((calc_op.Enable) && calc_op.m_FileSaveEnable)
                    {
                        string newCsvItemName = calc_op.m_IdString;
                        if( ! string.IsNullOrWhiteSpace(calc_op.m_InfoString))
                        {
                            newCsvItemName = newCsvItemName + ":" + calc_op.m_InfoString;
                        }
                        if( ! string.IsNullOrWhiteSpace(calc_op.UnitString))
                        {
                            newCsvItemName = newCsvItemName + "(" + calc_op.UnitString + ")";
                        }

                        csvItemNameUnit = csvItemNameUnit + csvBase + newCsvItemName;
                        csvItemName += csvBase;
                    }
                }
            }

            string retString = csvItemName + System.Environment.NewLine +
                               startString + System.Environment.NewLine +
                               csvItemNameUnit;

            return retString;
        }

        /// <summary>
        /// Builds one data row: date, time of day to the second, lap in whole seconds and lap
        /// milliseconds, then each saved target's fragment with a delimiter in front, then the
        /// calculation string. The fragments are read under the lock, so they all come from one
        /// cycle.
        /// </summary>
        private string MakeMeasDataString(System.TimeSpan laptime)
        {
            string csvBase = NumStringUtility.GetCsvDelim();
            string measString = string.Empty;

            lock (m_StringsForCsv.lock_object)
            {
                for (int target_no = 0; target_no < m_TargetNum; target_no++)
                {
                    if ((m_CommExecTargetTable[target_no] != null) && (m_SaveOnOffs[target_no]))
                    {
                        measString = measString + csvBase + m_StringsForCsv.DataStringForCsv[target_no];
                    }
                }

                // 計算対象の値
                if (m_Calculator != null)
                {
                    measString += m_StringsForCsv.CalcDataStringForCsv;
                }
            }

            //年月日csvBase時分秒
            DateTime dt = DateTime.Now;
            TimeSpan dataTimeofDay = dt.TimeOfDay;
            TimeSpan lap_seconds = new TimeSpan(laptime.Days, laptime.Hours, laptime.Minutes, laptime.Seconds);
            TimeSpan now_seconds = new TimeSpan(0, dataTimeofDay.Hours, dataTimeofDay.Minutes, dataTimeofDay.Seconds);
            string timeText = dt.Date.ToString("d") + csvBase + now_seconds.ToString("g");

            //ファイル保存ラップタイム
            TimeSpan lap_fraction = laptime - new TimeSpan(laptime.Hours, laptime.Minutes, laptime.Seconds);
            int milliseconds = (int)Math.Round(lap_fraction.TotalMilliseconds);

            if (milliseconds >= m_DataRecieveIntervalMs_Slow)
            {
                lap_seconds = lap_seconds + new TimeSpan(0, 0, 1);
                milliseconds = 0;
            }

            //ファイル保存ラップタイム文字列
            string laptimeString = timeText + csvBase + lap_seconds.ToString("g") + csvBase + milliseconds.ToString();

            string retString = laptimeString + measString;
            return retString;
        }

        // 通信スレッドの更新インターバルを決定する
        private int determine_interval_ms(int initial_value = m_DataRecieveIntervalMs, int slowest_if_speed_kb_sec = 1024, bool use_interval_setting = true)
        {
            int next_interval_ms = Math.Min(initial_value, m_DataRecieveIntervalMs);
            
            if (slowest_if_speed_kb_sec < 10)
            {
                next_interval_ms = Math.Max(next_interval_ms, m_DataRecieveIntervalMs_Slow);
            }
            else
            {
                if ((0 < this.GetSyncMasterNum()) && (0 < this.GetSyncSlaveNum()))
                {
                    next_interval_ms = Math.Max(next_interval_ms, m_DataRecieveIntervalMsForSyncMode);
                }
                else if (Is50msIntervalAvailable)
                {
                    next_interval_ms = Math.Max(m_DataRecieveIntervalMsFastest, SlowestInterval);
                    if (use_interval_setting)
                    {
                        // One target at 50 ms with a 1000 ms save interval gives max(50, min(1000,
                        // 200)) = 200; with a 100 ms save interval the result is 100.
                        if (next_interval_ms < m_FileSaveIntervalMs)
                        {
                            next_interval_ms = Math.Max(next_interval_ms, Math.Min(m_FileSaveIntervalMs, m_DataRecieveIntervalMs));
                        }
                    }
                }
                else
                {
                    // Two targets at 200 and 500 ms give 500.
                    next_interval_ms = Math.Max(initial_value, m_DataRecieveIntervalMs);
                    next_interval_ms = Math.Max(SlowestInterval, next_interval_ms);
                }
            }

            return next_interval_ms;
        }

        /// <summary>
        /// Body of the communication thread. It builds the execution table, then opens and prepares
        /// every slot in parallel phases. It runs acquisition cycles of interval_ms until
        /// m_ReqCommStop is set, computing the interval again each cycle. Exceptions set
        /// NEED_REBOOT; finally ends sync, closes all slots and clears the stop request.
        /// </summary>
        private void CommunicationThread()
        {
            int interval_ms = m_DataRecieveIntervalMs;
            bool thread_sequence_aborted = false;

            // Held for the whole run; see m_DataReceiveThread.
            lock (m_DataReceiveThread)
            {
                try
                {
                    // RequestDataReceiveThread waits for this to rise above zero as the sign of
                    // the first data.
                    m_UpdateMeasValueCounter = 0;
                    bool forced_idn = false;
                    // No IDN queries at thread start.
                    int execTargetNum = MakeCommTargetList(forced_idn);
                    if (execTargetNum <= 0)
                    {
                        this.Invoke(new MainWindow.MessageBoxShowDelegete(this.MessageBoxShow), PW_Communicator.Properties.Resources.IDS_SAVE_TARGET_NONE);
                        m_DataReceive = STS_DATA_RCV.ERR;
                        // finally still runs, closing the slots and leaving ERR in place.
                        return;
                    }

                    {
                        System.Console.WriteLine("MainWindow.CommunicationThread: start");
                        // Set before opening, so a stop request during setup sees a running
                        // thread.
                        m_DataReceive = STS_DATA_RCV.START;

                        System.Console.WriteLine("MainWindow.CommunicationThread: parallel open");
                        // Each Parallel.For returns only when all slots are done, so the phases
                        // open, notify, set items and end sync run one after another.
                        Parallel.For(0, m_TargetNum, OpenCommTarget);

                        System.Console.WriteLine("MainWindow.CommunicationThread: parallel data recieve notify");
                        Parallel.For(0, m_TargetNum, DataRecieveStartNotify);

                        System.Console.WriteLine("MainWindow.CommunicationThread: parallel set_datalist_update");
                        Parallel.For(0, m_TargetNum, SetItemListForDataUpdate);

                        System.Console.WriteLine("MainWindow.CommunicationThread: parallel hold off");
                        Parallel.For(0, m_TargetNum, SendSyncEndToTarget);
                    }

                    // First interval, used for the limit below; it is computed again in every
                    // cycle.
                    interval_ms = determine_interval_ms(interval_ms, this.SlowestIfSpeed);

                    System.TimeSpan max_interval = new TimeSpan( /* days */ 0, /* hours */ 0, /* minutes */ 0, /* seconds */ 0, /* milliseconds */ interval_ms );
                    {
                        bool comm_active = true;
                        NotifyCommThreadStatusToSubForm(comm_active);
                    }                      

                    // 積算連動：積算を停止後、リセットして再開する
                    if( this.m_IntegLingageStartRequest == INTEG_LINKAGE_STATE.REQUEST_START )
                    {
                        System.Console.WriteLine("MainWindow.CommunicationThread: Exec IntegReStart. ");
                        Parallel.For(0, m_TargetNum, IntegStop);

                        Parallel.For(0, m_TargetNum, IntegRestart);
                        this.m_IntegLingageStartRequest = INTEG_LINKAGE_STATE.START;
                    }

                    Stopwatch sw_lap = new Stopwatch();
                    sw_lap.Reset();

                    // Running extremes of the cycle time, used only for console logs.
                    TimeSpan max_lap_time = TimeSpan.MinValue; 
                    TimeSpan min_lap_time = TimeSpan.MaxValue;

                    do
                    {
                        sw_lap.Restart();

                        DataAcquisitionInCommunicationThread(execTargetNum);

                        //インターバルを取得
                        interval_ms = determine_interval_ms(m_DataRecieveIntervalMs, this.SlowestIfSpeed);
                        max_interval = new TimeSpan(/* days */ 0, /* hours */ 0, /* minutes */ 0, /* seconds */ 0, /* milliseconds */ interval_ms);
                        m_RequestTimeIntervalList = true;

                        m_UpdateMeasValueCounter++;
                        // Wraps to 0 after 1,000,000 cycles.
                        if (m_UpdateMeasValueCounter > 1000000)
                        {
                            m_UpdateMeasValueCounter = 0;
                        }

                        if (m_IntegLingageStartRequest == INTEG_LINKAGE_STATE.REQUEST_STOP)
                        {
                            System.Console.WriteLine("MainWindow.CommunicationThread: Exec IntegStop. ");
                            Parallel.For(0, m_TargetNum, IntegStop);
                            this.m_IntegLingageStartRequest = INTEG_LINKAGE_STATE.STOP;
                        }

                        // Checked after a full cycle, so a stop waits for the current acquisition
                        // to finish.
                        if (m_ReqCommStop == true)
                        {
                            thread_sequence_aborted = true;
                            break;
                        }

                        TimeSpan now_lap = sw_lap.Elapsed;
                        // 処理時間の最大値の更新
                        if (max_lap_time.TotalMilliseconds < now_lap.TotalMilliseconds)
                        {
                            max_lap_time = now_lap;
                            System.Console.WriteLine("MainWindow.CommunicationThread: update lap_max={0}", max_lap_time.TotalMilliseconds);
                        }
                        // 処理時間の最小値の更新
                        if (min_lap_time.TotalMilliseconds > now_lap.TotalMilliseconds)
                        {
                            System.Console.WriteLine("MainWindow.CommunicationThread: update lap_min={0}", min_lap_time.TotalMilliseconds);
                            min_lap_time = now_lap;
                        }
                        // Overlong cycles are only logged.
                        if (max_interval.TotalMilliseconds < now_lap.TotalMilliseconds)
                        {
                            System.Console.WriteLine("MainWindow.CommunicationThread: time over lap={0} > {1}", now_lap.TotalMilliseconds, max_interval.TotalMilliseconds);
                            now_lap = max_interval;
                        }

                        TimeSpan time_adjust_resolution = new TimeSpan(/* days */ 0, /* hours */ 0, /* minutes */ 0, /* seconds */ 0, /* milliseconds */ 20);

                        // インターバルの残り時間を待つ
                        if (max_interval - sw_lap.Elapsed > time_adjust_resolution)
                        {
                            Thread.Sleep(max_interval - sw_lap.Elapsed);
                        }
                        do
                        {
                        }
                        while (sw_lap.Elapsed < max_interval);
                    }
                    while (false == thread_sequence_aborted);
                }
                catch (AggregateException predicted_throw)
                {
                    System.Console.WriteLine("CommunicationThread():" + predicted_throw.Message + "\n" + predicted_throw.TargetSite + "\n" + predicted_throw.StackTrace);

                    // Every inner exception counts as handled; the status below makes the display
                    // timer start a new thread.
                    predicted_throw.Handle((err) =>
                    {

                        if (err is IndexOutOfRangeException)
                        {
                            System.Console.WriteLine("IndexOutOfRangeException:" + err.Message + "\n" + predicted_throw.TargetSite + "\n" + predicted_throw.StackTrace);
                            return true;
                        }
                        return true;
                    });
                    predicted_throw.Flatten();
                    m_DataReceive = MainWindow.STS_DATA_RCV.NEED_REBOOT;

                }
                catch (NullReferenceException err)
                {
                    System.Console.WriteLine("CommunicationThread():" + err.Message + "\n" + err.TargetSite + "\n" + err.StackTrace);
                    m_DataReceive = MainWindow.STS_DATA_RCV.NEED_REBOOT;
                }
                catch (Exception err)
                {
                    System.Console.WriteLine("CommunicationThread():" + err.Message + "\n" + err.TargetSite + "\n" + err.StackTrace);
                    m_DataReceive = MainWindow.STS_DATA_RCV.NEED_REBOOT;
                }
                finally
                {
                    // Runs after success, a stop or a failure: ends sync on every slot, then
                    // closes them.
                    Parallel.For(0, m_TargetNum, SendSyncEndToTarget);
                    System.Console.WriteLine("MainWindow.CommunicationThread: parallel close");
                    Parallel.For(0, m_TargetNum, CloseCommTarget);

                    // ERR and NEED_REBOOT are kept so callers can see them.
                    if( MainWindow.STS_DATA_RCV.START == m_DataReceive)
                    {                        
                        m_DataReceive = MainWindow.STS_DATA_RCV.STOP;
                    }
                    // Cleared so the next thread does not stop at once.
                    m_ReqCommStop = false;

                    {
                        bool comm_active = false;
                        NotifyCommThreadStatusToSubForm(comm_active);
                    }

                    System.Console.WriteLine("MainWindow.CommunicationThread: fin");
                }
            }
        }

        /// <summary>
        /// Runs one acquisition cycle over the execution table. With one target everything runs in
        /// sequence under the calculator and string locks. With several targets, operations and
        /// waveform updates run in parallel, while sync start, measurement, end preprocessing and
        /// sync end run slot by slot, with measurement under the string lock. Returns true only for
        /// one target whose waveform update did not run.
        /// </summary>
        private bool DataAcquisitionInCommunicationThread(int target_num)
        {
            bool op_serial = true;

            if (target_num == 1)
            {
                int target_no = 0;
                // Finds the first non-null slot of the table.
                for (; m_CommExecTargetTable[target_no] == null; target_no++) // 通信対象を探す
                {
                }

                OperationExecute(target_no);
                SendSyncStartToTarget(target_no);

                // The calculator lock is taken first, then the string lock.
                lock (m_Calculator)
                {
                    lock (m_StringsForCsv.lock_object)
                    {
                        UpdateMeasValue(target_no);
                        m_StringsForCsv.m_DataId = m_UpdateMeasValueCounter;
                        ExecCaluclation();
                    }
                }               

                if( UpdateWaveformData( target_no))
                {
                    op_serial = false;
                }

                SendSyncEndPreprocessToTarget(target_no);

                SendSyncEndToTarget(target_no);
            }
            else
            {
                op_serial = false;

                Parallel.For(0, m_TargetNum, OperationExecute);

                for (int i = 0; i < m_TargetNum; i++)
                {
                    SendSyncStartToTarget(i);
                }

                // All fragments and the calculation string of a cycle are written under one hold
                // of the lock.
                lock (m_StringsForCsv.lock_object)
                {
                    for (int target_no = 0; target_no < m_TargetNum; target_no++)
                    {
                        UpdateMeasValue(target_no);
                    }
                    m_StringsForCsv.m_DataId = m_UpdateMeasValueCounter;
                    ExecCaluclation();
                }

                Parallel.For(0, m_TargetNum, UpdateWaveformData4Multi);

                for (int i = 0; i < m_TargetNum; i++)
                {
                    SendSyncEndPreprocessToTarget(i);
                }

                for (int i = 0; i < m_TargetNum; i++)
                {
                    SendSyncEndToTarget(i);
                }
            }
            return op_serial;
        }

        #region //測定器通信スレッドをコントロールするメソッド
        /// <summary>
        /// True while the communication thread object exists and is alive.
        /// </summary>
        private bool IsCommActive
        {
            get
            {
                bool is_active = false;
                if ((m_DataReceiveThread != null) && m_DataReceiveThread.IsAlive)
                {
                    is_active = true;
                }
                return is_active;
            }
        }

        /// <summary>
        /// Starts a new communication thread once the old one, if any, has ended: Join waits for
        /// the thread and the empty lock waits for its body to leave. The new thread takes the
        /// saved UI culture and runs at above-normal priority.
        /// </summary>
        private void StartDataReceiveThread()
        {
            try
            {
                if ( m_DataReceiveThread != null)
                {
                    m_DataReceiveThread.Join(); // 前回のスレッドの終了を待つ
                    lock (m_DataReceiveThread)
                    {
                    }
                }
                m_DataReceiveThread = new Thread(new ThreadStart(this.CommunicationThread));
                m_DataReceiveThread.Name = "DataReceiveThread" + System.DateTime.Now.ToString();
                string strLanguage = PW_Communicator.Properties.MainSetting.Default.Language;
                if (strLanguage != string.Empty)
                {
                    m_DataReceiveThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(strLanguage);
                }

                m_DataReceiveThread.Priority = System.Threading.ThreadPriority.AboveNormal;

                m_DataReceiveThread.Start();
            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow():StartDataReceiveThread():" + err.Message + " " + err.TargetSite);
            }
        }

        /// <summary>
        /// Stops a running communication thread and returns the status from before the call. It
        /// acts only for START with a live thread: it sets the stop flag, joins the thread and
        /// takes its lock. Callers restart the thread when the returned value is not STOP, so ERR
        /// and NEED_REBOOT also lead to a new thread.
        /// </summary>
        private MainWindow.STS_DATA_RCV StopDataReceiveThread()
        {
            const int WAIT_INTERVAL = DISP_UPDATE_PERIOD;
            MainWindow.STS_DATA_RCV status = m_DataReceive;
            try
            {
                if (MainWindow.STS_DATA_RCV.START == m_DataReceive)
                {
                    if (this.IsCommActive)
                    {
                        m_ReqCommStop = true;

                        // スレッド 終了待
                        if (m_DataReceiveThread != null)
                        {
                            System.Console.WriteLine("MainWindow:StopDataRecieveThread(): Check Previous Thread{0} status. ", m_DataReceiveThread.Name);
                            m_DataReceiveThread.Join();
                            lock (m_DataReceiveThread)
                            {
                                System.Console.WriteLine("MainWindow:StopDataRecieveThread(): Previous Thread{0} is fin. ", m_DataReceiveThread.Name);
                            }
                        }

                        while (this.IsCommActive)
                        {
                            Thread.Sleep(WAIT_INTERVAL);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow():StopDataRecieveThread():" + err.Message + " " + err.TargetSite);
            }
            return status;
        }

        #region //非同期通信契機
        /// <summary>
        /// ファイルセーブ用の非同期通信を行う。
        /// </summary>
        /// <returns>true：通信開始</returns>
        private bool RequestDataReceiveThreadForFileSave()
        {
            // Slot 0 is ignored because file_save skips the per-slot counter.
            return RequestDataReceiveThread( 0, true);
        }

        // 通信スレッドを再起動し、最初の測定データの取得を待つ
        private bool RequestDataReceiveThread(int target_no, bool file_save = false)
        {
            bool isTransmitRequested = false;
            if (false == file_save)
            {
                m_MeasValueCounter[target_no]++; // 測定値カウンタを増やす
            }

            m_CommReqCounter++;

            if (IsCommActive)
            {
                StopDataReceiveThread();
            }
            dgvTargetList.ClearSelection();
            // Reset before the start, so the wait below sees only this thread's cycles.
            m_UpdateMeasValueCounter = 0;

            // Set before the start, so an ERR left from an earlier thread does not end the waits.
            m_DataReceive = MainWindow.STS_DATA_RCV.STOP;
            StartDataReceiveThread();

            if (m_DataReceiveThread != null)
            {
                int polling_interval = DISP_UPDATE_PERIOD;

                int polling_end_time = 0;
                int POLLING_OVER_TIME = 20000;

                // 通信スレッドの起動待ち
                while (IsCommActive == false)
                {
                    Thread.Sleep(polling_interval);
                    polling_end_time += polling_interval;

                    if ((polling_end_time > POLLING_OVER_TIME) || (m_DataReceive == MainWindow.STS_DATA_RCV.ERR))
                    {
                        break;
                    }
                }

                if (IsCommActive == true)
                {
                    Thread.Sleep(polling_interval);

                    // 最初の測定データの取得待ち
                    while (m_UpdateMeasValueCounter <= 0)
                    {
                        Thread.Sleep(polling_interval);
                        polling_end_time += polling_interval;

                        if ((polling_end_time > POLLING_OVER_TIME) || (m_DataReceive == MainWindow.STS_DATA_RCV.ERR))
                        {
                            break;
                        }
                    }
                    Console.WriteLine("MainWindow RequestDataReceiveThread(): Update Counter {0}", m_UpdateMeasValueCounter);

                    if (m_DataReceive == MainWindow.STS_DATA_RCV.START)
                    {
                        isTransmitRequested = true;
                    }
                }
            }
            return isTransmitRequested;
        }
        #endregion
        

        #region //非同期通信停止契機
        private void CancelDataReceiveThreadForFileSave()
        {
            // Slot 0 is ignored because file_save skips the per-slot counter.
            CancelDataReceiveThread(0, true);
        }
        
        /// <summary>
        /// Releases a request taken by RequestDataReceiveThread. A running linkage becomes a stop
        /// request for the next cycle, and the thread stops only when no requests are left.
        /// </summary>
        private void CancelDataReceiveThread(int target_no, bool file_save = false)
        {
            if (false == file_save)
            {
                m_MeasValueCounter[target_no]--; // 測定値カウンタを減らす
            }
            m_CommReqCounter--;

            if (m_IntegLingageStartRequest == INTEG_LINKAGE_STATE.START)
	        {
                m_IntegLingageStartRequest = INTEG_LINKAGE_STATE.REQUEST_STOP;
            }

            // 通信要求がなくなったら停止
            if (IsCommActive &&
                (m_CommReqCounter <= 0))
            {
                StopDataReceiveThread();
            }            
        }
        #endregion


        #endregion

        /// <summary>
        /// Runs every 100 ms on the UI thread. It restarts a failed communication thread once that
        /// thread has died, shows the remaining countdown during a save, refreshes the interval
        /// marks when asked, and redraws all rows. Invoke called from the UI thread runs the call
        /// directly.
        /// </summary>
        private void m_DispUpdateTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (   m_DataReceive == MainWindow.STS_DATA_RCV.NEED_REBOOT 
                    && m_DataReceiveThread.IsAlive == false )
                {
                    Console.WriteLine("MainWindow m_DispUpdateTimer_Tick(): Restart Communication Thread!");
                    StartDataReceiveThread();
                }

                if (m_bUpdateCountDownTimer)
                {
                    // Negative once the finish time has passed; set_timer_value_from_timespan then
                    // shows zeros.
                    System.TimeSpan remain = m_FileSaveFinishTime - DateTime.Now;
                    this.Invoke(new MainWindow.set_timer_value_from_timespan_Delegate(set_timer_value_from_timespan), remain);
                }
                if (m_RequestTimeIntervalList)
                {
                    this.Invoke(new MainWindow.UpdateTimeIntervalListDelegate(UpdateTimeIntervalList));
                }

                this.Invoke(new MainWindow.UpdateAllTargetStatusDelegate(this.UpdateAllTargetStatus));
            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow m_DispUpdateTimer_Tick():" + err.Message);
            }
        }

        private void grpIntervalSave_Enter(object sender, EventArgs e)
        {

        }

        // 保存ON/OFF列のヘッダにアイコンを描画する
        private void dgvTargetList_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Only the background paint of this column's header is taken over.
            if (e.ColumnIndex == dgvTargetList.Columns["colmnDataSaveOnOff"].Index && e.RowIndex == -1 &&
                (e.PaintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
            {
                // Built and disposed on every header paint.
                ImageList icon_list = new ImageList();
                int icon_no_Shell32;

                icon_no_Shell32 = 258;
                // Tries one icon index of the system icon library, then a second index if the
                // first is missing.
                bool isIconExists = IconUtility.ImageAddIcon("Shell32.dll", icon_no_Shell32, icon_list);
                
                icon_no_Shell32 = 194;
                if (isIconExists == false)
                {
                    isIconExists = IconUtility.ImageAddIcon("Shell32.dll", icon_no_Shell32, icon_list);
                }

                if (isIconExists ) 
                {
                    // With an icon, the header text is cleared so that only the icon shows.
                    dgvTargetList.Columns["colmnDataSaveOnOff"].HeaderText = "";

                    // Paints the background, draws the 16x16 icon in the centre, then paints the
                    // remaining parts. The event is marked handled, so the grid draws nothing
                    // more.
                    DataGridViewPaintParts parts = e.PaintParts & (DataGridViewPaintParts.Background | DataGridViewPaintParts.SelectionBackground);
                    e.Paint(e.ClipBounds, parts);
                    Size size = new Size(16, 16);
                    // Centring offsets: a 60x24 cell gives x = 22 and y = 4.
                    int x = (e.CellBounds.Size.Width - size.Width) / 2;
                    int y = (e.CellBounds.Size.Height - size.Height) / 2;

                    Point pt = e.CellBounds.Location;   // start at the beginning of the column/row
                    pt.Offset(x, y);                    // move to position within the cell


                    e.Graphics.DrawImage(icon_list.Images[0], new Rectangle(pt, size));
                    DataGridViewPaintParts other_parts = e.PaintParts & ~(parts);
                    e.Paint(e.ClipBounds, other_parts);
                    e.Handled = true;
                }
                else
                {
                    // Without an icon the header falls back to the text label.
                    dgvTargetList.Columns["colmnDataSaveOnOff"].HeaderText = PW_Communicator.Properties.Resources.IDS_FILE_SAVE;
                }
                icon_list.Dispose();
            }
        }

        /// <summary>
        /// Returns the first slot whose target reports IsSyncMaster and whose sync text in the grid
        /// contains MASTER, or -1. That text comes from UpdateTargetStatus, so the answer follows
        /// the last row refresh.
        /// </summary>
        private int GetMasterNo()
        {
            int sync_master_no = -1;

            for (int i = 0; i < m_TargetNum; i++)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(i);
                if ((target != null) && target.IsSyncMaster && (i < dgvTargetList.Rows.Count))
                {
                    if (((string)(this.dgvTargetList.Rows[i].Cells["colmnSync"].Value)).IndexOf("MASTER") >= 0)
                    {
                        sync_master_no = i;
                        break;
                    }
                }
            }
            return sync_master_no;
        }

        /// <summary>
        /// Counts registered targets whose m_SyncControl equals check_state.
        /// </summary>
        private int GetSyncStateNum( CCommTarget.SYNC_CONT check_state)
        {
            int sync_target_num = 0;
            {
                for (int i = 0; i < m_TargetNum; i++)
                {
                    CCommTarget target = m_CommSaveTargets.GetTarget(i);
                    if ((target != null) && (target.m_SyncControl == check_state))
                    {
                        sync_target_num++;
                    }
                }               
            }
            return sync_target_num;       
        }

        /// <summary>
        /// Counts rows whose sync text contains MASTER, whatever else the text holds; rows past the
        /// end of the grid are skipped.
        /// </summary>
        private int GetSyncMasterNum()
        {
            int sync_target_num = 0;

            for (int i = 0; i < m_TargetNum; i++)
            {
                if ( i < dgvTargetList.Rows.Count )
                { 
                    if (((string)(this.dgvTargetList.Rows[i].Cells["colmnSync"].Value)).IndexOf("MASTER") >= 0)
                    {
                        sync_target_num++;
                    }
                }
            }
            return sync_target_num;
        }

        /// <summary>
        /// Same count for SLAVE.
        /// </summary>
        private int GetSyncSlaveNum()
        {
            int sync_target_num = 0;

            for (int i = 0; i < m_TargetNum; i++)
            {
                if (i < dgvTargetList.Rows.Count)
                { 
                    if (((string)(this.dgvTargetList.Rows[i].Cells["colmnSync"].Value)).IndexOf("SLAVE") >= 0)
                    {
                        sync_target_num++;
                    }
                }
            }

            return sync_target_num;
        }

        // 同期設定が通信可能な組み合わせか判定する（マスターは1台まで、スレーブがあればマスター必須）
        private bool CheakCommCondition_Sync()
        {
            // Two masters, or slaves with no master, fail the check; no sync at all passes.
            bool enable_operation = true;

            int master_num = GetSyncMasterNum();
            {
                if (1 < master_num)
                {
                    enable_operation = false;
                }
                else if ((0 < GetSyncSlaveNum()) && (master_num < 1))
                {
                    enable_operation = false;
                }
            }
            return enable_operation;
        }

        /// <summary>
        /// 装置に同期設定を行う。エラー時はエラーメッセージを返す。
        /// </summary>
        private string SetSyncCont2Target( CCommTarget target, CCommTarget.SYNC_CONT sync_state)
        {
            string err_string = string.Empty;
            if ((target != null))
            {
                // A target with VPEAK asked to become SYNC_MASTER, or a target with WAVEFORM asked
                // for either master variant, is refused while GetMasterNo finds a master, even if
                // that master is this target.
                bool allow_set = true;

                {
                    // マスターは1台のみ
                    if (target.Func.HasFlag(CCommTarget.FUNCTION.VPEAK) && (CCommTarget.SYNC_CONT.SYNC_MASTER == sync_state) && (GetMasterNo() >= 0))
                    {
                        allow_set = false;
                        err_string = PW_Communicator.Properties.Resources.IDS_SYNC_SET_ERR_MASTER_NUM;
                    }

                    if (target.Func.HasFlag(CCommTarget.FUNCTION.WAVEFORM))
                    {
                        if ((CCommTarget.SYNC_CONT.SYNC_MASTER_MEAS == sync_state) || (CCommTarget.SYNC_CONT.SYNC_MASTER_WAVE == sync_state))
                        {
                            if (GetMasterNo() >= 0)
                            {
                                allow_set = false;
                                err_string = PW_Communicator.Properties.Resources.IDS_SYNC_SET_ERR_MASTER_NUM;
                            }
                        }
                    }


                    if (allow_set)
                    {
                        // The target is closed afterwards only if it was not open before, so an
                        // existing session stays as it was.
                        bool opened = target.m_Opened;
                        if (target.SetSyncState(sync_state) == false)
                        {
                            err_string = PW_Communicator.Properties.Resources.IDS_SYNC_SET_ERR;
                        }
                        if (!opened)
                        {
                            target.Close();
                        }
                    }
                }

            }
            // Empty on success or for a null target.
            return err_string;
        }
        
        /// <summary>
        /// Sync changes are accepted only while the communication thread is not running. Afterwards
        /// the row, the save buttons and the interval marks are refreshed, because sync affects the
        /// cycle length.
        /// </summary>
        private void toolStripMenuItem_SyncState_Off_Click(object sender, EventArgs e)
        {
            int ix = m_TargetNo;
            if (false == IsCommActive)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(ix);

                string err_smg = SetSyncCont2Target( target, CCommTarget.SYNC_CONT.OFF);
                if (err_smg.Length > 0)
                { 
                    System.Windows.Forms.MessageBox.Show(err_smg);                         
                }
                //表示を更新する。
                UpdateTargetStatus(m_TargetNo, target);

                
                ButtonLockByCommSyncState();
                UpdateTimeIntervalList();
            }
        }

        /// <summary>
        /// Targets with WAVEFORM get the measurement master variant.
        /// </summary>
        private void toolStripMenuItem_SyncState_Master_Click(object sender, EventArgs e)
        {
            int ix = m_TargetNo;
            if (false == IsCommActive)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(ix);
                string err_smg = string.Empty;

                if (target.Func.HasFlag(CCommTarget.FUNCTION.WAVEFORM))
                {
                    err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SYNC_MASTER_MEAS);
                }
                else
                {
                    err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SYNC_MASTER);
                }

                if (err_smg.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(err_smg);
                    
                }
                //表示を更新する。
                UpdateTargetStatus(m_TargetNo, target);

                ButtonLockByCommSyncState();
                UpdateTimeIntervalList();
            }
        }

        /// <summary>
        /// Targets with WAVEFORM get the measurement slave variant.
        /// </summary>
        private void toolStripMenuItem_SyncState_Slave_Click(object sender, EventArgs e)
        {
            int ix = m_TargetNo;
            if (false == IsCommActive)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(ix);

                string err_smg = string.Empty;

                if (target.Func.HasFlag(CCommTarget.FUNCTION.WAVEFORM))
                {
                    err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SAMPLE_SLAVE_MEAS);
                }
                else
                {
                    err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SYNC_SLAVE);
                }
                
                if (err_smg.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(err_smg);
                    
                }
                //表示を更新する。
                UpdateTargetStatus(m_TargetNo, target);

                ButtonLockByCommSyncState();
                UpdateTimeIntervalList();
            }
        }

        /// <summary>
        /// Wave master; the menu shows this item only for WAVEFORM targets.
        /// </summary>
        private void toolStripMenuItem_SyncState_MasterWAVE_Click(object sender, EventArgs e)
        {
            int ix = m_TargetNo;
            if (false == IsCommActive)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(ix);

                string err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SYNC_MASTER_WAVE);

                if (err_smg.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(err_smg);
                    
                }
                //表示を更新する。
                UpdateTargetStatus(m_TargetNo, target);


                ButtonLockByCommSyncState();
                UpdateTimeIntervalList();
            }
        }

        /// <summary>
        /// Wave slave; the menu shows this item only for WAVEFORM targets.
        /// </summary>
        private void toolStripMenuItem_SyncState_SlaveWAVE_Click(object sender, EventArgs e)
        {
            int ix = m_TargetNo;
            if (false == IsCommActive)
            {
                CCommTarget target = m_CommSaveTargets.GetTarget(ix);

                string err_smg = SetSyncCont2Target(target, CCommTarget.SYNC_CONT.SAMPLE_SLAVE_WAVE);
                if (err_smg.Length > 0)
                {
                    System.Windows.Forms.MessageBox.Show(err_smg);
                    
                }
                //表示を更新する。
                UpdateTargetStatus(m_TargetNo, target);

                ButtonLockByCommSyncState();
                UpdateTimeIntervalList();
            }
        }

        private void contextMenuStrip_SyncState_Opening(object sender, CancelEventArgs e)
        {
            try
            { 
                // Cancelled when no row is selected.
                if (dgvTargetList.SelectedRows.Count <= 0)
                {
                    e.Cancel = true;// 行が選択されていない
                }
            }
            catch (Exception err)
            {
                Console.WriteLine("MainWindow.contextMenuStrip_SyncState_Opening():" + err.Message + "\n" + err.TargetSite);
            }
        }

        /// <summary>
        /// Sets up the sync menu for the slot in m_TargetNo. Empty slots, dead targets and targets
        /// with neither VPEAK nor WAVEFORM get every item disabled. Otherwise items are disabled
        /// while communication runs or integration is not reset. WAVEFORM targets show the wave
        /// items and MEAS captions, and their master items need no row to show MASTER. Other
        /// targets hide the wave items, and their master item needs GetMasterNo to find none.
        /// </summary>
        private void contextMenuStrip_SyncState_Opened(object sender, EventArgs e)
        {
            if (dgvTargetList.SelectedRows.Count > 0)
            {
                int ix = m_TargetNo;

                CCommTarget target = m_CommSaveTargets.GetTarget(ix);

                bool enb = true;
                if ((target != null) && (target.IsAliveTarget()) )
                {
                    if (target.Func.HasFlag(CCommTarget.FUNCTION.VPEAK) || target.Func.HasFlag(CCommTarget.FUNCTION.WAVEFORM))
                    {
                        if (IsCommActive == true)
                        {
                            enb = false;
                        }
                        else
                        {
                            if ( target.IntegState != CCommTarget.INTEG_STATE.RESET)
                            {
                                enb = false;
                            }
                        }

                        if (target.Func.HasFlag(CCommTarget.FUNCTION.WAVEFORM ))
                        {
                            toolStripMenuItem_SyncState_MasterWAVE.Visible = true;
                            toolStripMenuItem_SyncState_MasterWAVE.Enabled = enb;
                            toolStripMenuItem_SyncState_SlaveWAVE.Visible = true;
                            toolStripMenuItem_SyncState_SlaveWAVE.Enabled = enb;

                            toolStripMenuItem_SyncState_Master.Text = "MASTER MEAS.";
                            toolStripMenuItem_SyncState_Slave.Text = "SLAVE MEAS.";

                            toolStripMenuItem_SyncState_Off.Enabled = enb;
                            toolStripMenuItem_SyncState_Slave.Enabled = enb;
                            if (enb)
                            {
                                enb = (GetSyncMasterNum() <= 0);
                            }
                            toolStripMenuItem_SyncState_Master.Enabled = enb;
                            toolStripMenuItem_SyncState_MasterWAVE.Enabled = enb;
                        }
                        else
                        {
                            toolStripMenuItem_SyncState_MasterWAVE.Visible = false;
                            toolStripMenuItem_SyncState_MasterWAVE.Enabled = false;
                            toolStripMenuItem_SyncState_SlaveWAVE.Visible = false;
                            toolStripMenuItem_SyncState_SlaveWAVE.Enabled = false;

                            toolStripMenuItem_SyncState_Master.Text = "MASTER";
                            toolStripMenuItem_SyncState_Slave.Text = "SLAVE";

                            toolStripMenuItem_SyncState_Off.Enabled = enb;
                            toolStripMenuItem_SyncState_Slave.Enabled = enb;

                            // 他の装置がマスターの場合は、マスターを選択不可
                            if (enb)
                            {
                                enb = (GetMasterNo() < 0);
                            }
                            toolStripMenuItem_SyncState_Master.Enabled = enb;
                        }
                    }
                    else
                    {
                        toolStripMenuItem_SyncState_Off.Enabled = false;
                        toolStripMenuItem_SyncState_Slave.Enabled = false;
                        toolStripMenuItem_SyncState_Master.Enabled = false;
                        toolStripMenuItem_SyncState_SlaveWAVE.Enabled = false;
                        toolStripMenuItem_SyncState_MasterWAVE.Enabled = false;
                    }
                }
                else
                {
                    toolStripMenuItem_SyncState_Off.Enabled = false;
                    toolStripMenuItem_SyncState_Slave.Enabled = false;
                    toolStripMenuItem_SyncState_Master.Enabled = false;
                    toolStripMenuItem_SyncState_SlaveWAVE.Enabled = false;
                    toolStripMenuItem_SyncState_MasterWAVE.Enabled = false;
                }
            }
            else
            {
                toolStripMenuItem_SyncState_Off.Enabled = false;
                toolStripMenuItem_SyncState_Slave.Enabled = false;
                toolStripMenuItem_SyncState_Master.Enabled = false;
                toolStripMenuItem_SyncState_SlaveWAVE.Enabled = false;
                toolStripMenuItem_SyncState_MasterWAVE.Enabled = false;
            }
        }

        // 測定値表示メニューの有効・無効を設定する
        private void contextMenuStrip_DispMeasValue_Opened(object sender, EventArgs e)
        {
            // Also disabled when the slot is empty, unreachable or in ERROR.
            bool disp_enable = CheakCommCondition_Sync();
            CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
            if (target == null || target.IsAliveTarget() == false || target.m_Status == CCommTarget.STATUS.ERROR)
            {
                disp_enable = false;
            }
            measValueToolStripMenuItem.Enabled = disp_enable;
            detailListToolStripMenuItem.Enabled = disp_enable;
            harmonicsToolStripMenuItem.Enabled = disp_enable;
        }

        /// <summary>
        /// On a right-click in any cell, records the row for the menu handlers and presets the
        /// display items from the sync check alone; the Opened handler then refines them.
        /// </summary>
        private void dgvTargetList_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                m_TargetNo = e.RowIndex;

                bool disp_enable = CheakCommCondition_Sync();
                measValueToolStripMenuItem.Enabled = disp_enable;
                detailListToolStripMenuItem.Enabled = disp_enable;
                harmonicsToolStripMenuItem.Enabled = disp_enable;
            }
        }
        #region //言語変更メニュー
        /// <summary>
        /// 言語設定をファイルへ保存
        /// </summary>
        private void languageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts on the current UI culture name.
            LanguageSelect dlgLanguageSelect = new LanguageSelect(System.Threading.Thread.CurrentThread.CurrentUICulture.Name);
            dlgLanguageSelect.StartPosition = FormStartPosition.CenterParent;
            if (dlgLanguageSelect.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                string strLanguage = dlgLanguageSelect.m_Language;
                // Stores the new name; see ChangeLanguage for when it takes effect.
                ChangeLanguage(strLanguage);
            }
        }
        #endregion

        #region //バージョン情報メニュー
        /// <summary>
        /// バージョン情報
        /// </summary>
        private void ver_info_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Shown modal and centred on this form.
            Splash splash = new Splash();
            splash.StartPosition = FormStartPosition.CenterParent;
            splash.ShowDialog();
        }
        #endregion

        #region //各画面表示中に、ファイルセーブ禁止化するためのメソッド
        /// <summary>
        /// 各機種の表示画面にファイル保存禁止化の指示を出す。
        /// </summary>
        private void NotifyOperationLockForFileSave(bool do_lock)
        {
            {
                // Applies only to slots below m_TargetNum and skips disposed windows.
                for (int target_no = 0; target_no < m_TargetNum; target_no++)
                {
                    if (m_DispInstDlg[target_no] != null && !m_DispInstDlg[target_no].IsDisposed)
                    {
                        m_DispInstDlg[target_no].OperatonLock(do_lock);
                    }
                    if (m_DispDetailDlg[target_no] != null && !m_DispDetailDlg[target_no].IsDisposed)
                    {
                        m_DispDetailDlg[target_no].OperatonLock(do_lock);
                    }
                    if (m_HarmListDlg[target_no] != null && !m_HarmListDlg[target_no].IsDisposed)
                    {
                        m_HarmListDlg[target_no].OperatonLock(do_lock);
                    }
                }
            }
        }
        /// <summary>
        /// 演算を実行し、CSV出力用の演算結果文字列を更新する
        /// </summary>
        private void ExecCaluclation()
        {
            try
            {
                if (m_Calculator != null)
                {
                    m_Calculator.ExecAllCalc();
                    m_StringsForCsv.CalcDataStringForCsv = m_Calculator.GetCalcDataCsvString();
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow().ExecCaluclation():" + ex.Message + "\n" + ex.TargetSite);
            }
        }
        /// <summary>
        /// 各機種の表示画面に通信スレッドの動作有無を通知する
        /// </summary>
        private void NotifyCommThreadStatusToSubForm(bool comm_thrad_active)
        {
            {
                // Tells each open window of the three kinds whether the thread runs; the
                // communication thread calls this at its start and end.
                for (int target_no = 0; target_no < m_MaxTargetNum; target_no++)
                {
                    if (m_DispInstDlg[target_no] != null && !m_DispInstDlg[target_no].IsDisposed)
                    {
                        m_DispInstDlg[target_no].IsCommActive = comm_thrad_active; 
                    }
                    if (m_DispDetailDlg[target_no] != null && !m_DispDetailDlg[target_no].IsDisposed)
                    {
                        m_DispDetailDlg[target_no].IsCommActive = comm_thrad_active;
                    }
                    if (m_HarmListDlg[target_no] != null && !m_HarmListDlg[target_no].IsDisposed)
                    {
                        m_HarmListDlg[target_no].IsCommActive = comm_thrad_active;
                    }
                }
            }
        }

        /// <summary>
        /// 各機種の表示画面にメニュー更新指令を出す。
        /// </summary>
        private void RequestMenuRenewalToSubForm()
        {
            {
                // Only instantaneous and detail windows rebuild their menus; detail windows also
                // repaint.
                for (int target_no = 0; target_no < m_MaxTargetNum; target_no++)
                {
                    if (m_DispInstDlg[target_no] != null && !m_DispInstDlg[target_no].IsDisposed)
                    {
                        m_DispInstDlg[target_no].BuildContextMenu();
                    }
                    if (m_DispDetailDlg[target_no] != null && !m_DispDetailDlg[target_no].IsDisposed)
                    {
                        m_DispDetailDlg[target_no].BuildContextMenu();
                        m_DispDetailDlg[target_no].Invalidate();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Index 1 is the download item, shown only for LAN interfaces. With an empty slot the
        /// lookup throws, and the exception is only logged.
        /// </summary>
        private void contextMenuStrip_Setting_Opened(object sender, EventArgs e)
        {

            try
            {
                if (m_CommSaveTargets.GetTarget(m_TargetNo).m_CommSetting.if_type != "LAN")
                {
                    contextMenuStrip_Setting.Items[1].Visible = false;
                }
                else
                {
                    contextMenuStrip_Setting.Items[1].Visible = true;
                }

            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow.contextMenuStrip_Setting_Opened():" + err.Message);
            }
        }

        private void toolStripMenuItemSetting_Click(object sender, EventArgs e)
        {
            try
            {
                DispSettingForm(m_TargetNo);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine("MainWindow toolStripMenuItemSetting_Click():" + ex.Message);
            }
        }

        // 波形データのUSB保存ダイアログを開く
        private void USBSaveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Stops the display timer and the thread around the modal dialog, and restarts the
            // thread when it was not stopped before.
            CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
            if ((target != null) && target.IsAliveTarget())
            {
                m_DispUpdateTimer.Enabled = false;
                MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

                USBWaveSave usbWaveDlg = new USBWaveSave(target);
                usbWaveDlg.ShowDialog();

                m_DispUpdateTimer.Enabled = true;

                if (MainWindow.STS_DATA_RCV.STOP != status)
                {
                    StartDataReceiveThread();
                }
            }
        }

        #region // メディアファイルのダウンロード
          /// <summary>
          /// Same stop and restart pattern around the download dialog, which receives this form.
          /// After the dialog closes, the form is set back to normal window state.
          /// </summary>
          private void DownloadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                //選択中の装置情報取得
                CCommTarget target = m_CommSaveTargets.GetTarget(m_TargetNo);
                if ((target != null) && target.IsAliveTarget())
                {
                    m_DispUpdateTimer.Enabled = false;
                    MainWindow.STS_DATA_RCV status = StopDataReceiveThread();

                    Download dwnldDlg = new Download(target,this);
                    dwnldDlg.ShowDialog();

                    WindowState = FormWindowState.Normal;

                    m_DispUpdateTimer.Enabled = true;

                    if (MainWindow.STS_DATA_RCV.STOP != status)
                    {
                        StartDataReceiveThread();
                    }
                }
            }
            catch (Exception err)
            {
                System.Console.WriteLine("MainWindow.DownLoadToolStringMenuItem_Click: err: {0}", err);
            }
           
        }
        #endregion

        #region // フォームデザイナ
        /// <summary>
        /// Designer container; the context menus are created in it and disposed with it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// One row per slot; the row index is the target number.
        /// </summary>
        private System.Windows.Forms.DataGridView dgvTargetList;
        private System.Windows.Forms.GroupBox grpbxDataSave;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Interval choices; their texts may carry the '*' mark set by UpdateTimeIntervalList.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbIntervalTime;
        private System.Windows.Forms.CheckBox chkbxCountDownTimer;
        private System.Windows.Forms.Label lblHour;
        private System.Windows.Forms.Label lblMinute;
        private System.Windows.Forms.Label lblSec;
        /// <summary>
        /// The hour box runs from -1 to 24, the minute and second boxes from -1 to 60, and the day
        /// box from -1 to 99, so chkbxCountDownTimer_TimerValueChanged can carry one step past a
        /// unit.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numudHour;
        private System.Windows.Forms.NumericUpDown numudMinute;
        private System.Windows.Forms.NumericUpDown numudSec;
        private System.Windows.Forms.Label lblSaveTo;
        private System.Windows.Forms.TextBox txtbxSaveTo;
        private System.Windows.Forms.Button btnSaveTo;
        private System.Windows.Forms.Button btnExecIntervalSave;
        private System.Windows.Forms.Button btnExecOneShotSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnCalcSetting;
        /// <summary>
        /// The item order set in InitializeComponent is what the index-based code in
        /// dgvTargetList_CellContentClick depends on.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_DispMeasValue;
        private System.Windows.Forms.ToolStripMenuItem measValueToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailListToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem harmonicsToolStripMenuItem;
        private System.Windows.Forms.Label lblDay;
        private System.Windows.Forms.NumericUpDown numudDay;
        private System.Windows.Forms.Label lblFileSplit;
        private System.Windows.Forms.ComboBox cmbbxFileSplit;
        private System.Windows.Forms.GroupBox grpIntervalSave;
        private System.Windows.Forms.Label lblInterval;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_SyncState;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SyncState_Off;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SyncState_Master;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SyncState_Slave;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Main;
        private System.Windows.Forms.ToolStripMenuItem languageToolStripMenuItem;
        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;
        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn2;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn3;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn2;
        private DataGridViewDisableButtonColumn colmnRegist;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnTargetInfo;
        private DataGridViewDisableButtonColumn colmnDispMeasValue;
        private DataGridViewDisableButtonColumn colmnInstrumentSetting;
        /// <summary>
        /// Save flag column; dgvTargetList_CellPainting draws its header.
        /// </summary>
        private DataGridViewDisableCheckBoxColumn colmnDataSaveOnOff;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnItemNum;
        private DataGridViewDisableButtonColumn colmnSaveSetting;
        /// <summary>
        /// Sync text column; the sync counts read their MASTER and SLAVE words from it.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnSync;
        private System.Windows.Forms.DataGridViewButtonColumn colmnRemote;
        private System.Windows.Forms.CheckBox chkbxIntegLinkage;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SyncState_MasterWAVE;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_SyncState_SlaveWAVE;
        private DataGridViewDisableCheckBoxColumn dataGridViewDisableCheckBoxColumn1;
        private DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn4;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Setting;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSetting;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDownload;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem RemoteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem USBSaveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DownloadToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        /// <summary>
        /// Header choice for manual saves.
        /// </summary>
        private System.Windows.Forms.CheckBox chkbxNoHeader;

        /// <summary>
        /// Disposes the designer container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The column names set here are the keys the grid code uses,
        /// and the item order of each context menu fixes the indexes used in
        /// dgvTargetList_CellContentClick and contextMenuStrip_Setting_Opened.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgvTargetList = new System.Windows.Forms.DataGridView();
            this.colmnRegist = new DataGridViewDisableButtonColumn();
            this.colmnId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnTargetInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnDispMeasValue = new DataGridViewDisableButtonColumn();
            this.contextMenuStrip_DispMeasValue = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.measValueToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.harmonicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.RemoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.DownloadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.USBSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colmnInstrumentSetting = new DataGridViewDisableButtonColumn();
            this.colmnDataSaveOnOff = new DataGridViewDisableCheckBoxColumn();
            this.colmnItemNum = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnSaveSetting = new DataGridViewDisableButtonColumn();
            this.colmnSync = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip_SyncState = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_SyncState_Off = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_SyncState_Master = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_SyncState_MasterWAVE = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_SyncState_Slave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_SyncState_SlaveWAVE = new System.Windows.Forms.ToolStripMenuItem();
            this.colmnRemote = new System.Windows.Forms.DataGridViewButtonColumn();
            this.grpbxDataSave = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblSaveTo = new System.Windows.Forms.Label();
            this.txtbxSaveTo = new System.Windows.Forms.TextBox();
            this.grpIntervalSave = new System.Windows.Forms.GroupBox();
            this.chkbxIntegLinkage = new System.Windows.Forms.CheckBox();
            this.lblInterval = new System.Windows.Forms.Label();
            this.lblSec = new System.Windows.Forms.Label();
            this.btnExecIntervalSave = new System.Windows.Forms.Button();
            this.numudSec = new System.Windows.Forms.NumericUpDown();
            this.cmbbxFileSplit = new System.Windows.Forms.ComboBox();
            this.lblMinute = new System.Windows.Forms.Label();
            this.lblFileSplit = new System.Windows.Forms.Label();
            this.numudMinute = new System.Windows.Forms.NumericUpDown();
            this.chkbxCountDownTimer = new System.Windows.Forms.CheckBox();
            this.cmbIntervalTime = new System.Windows.Forms.ComboBox();
            this.lblDay = new System.Windows.Forms.Label();
            this.numudDay = new System.Windows.Forms.NumericUpDown();
            this.lblHour = new System.Windows.Forms.Label();
            this.numudHour = new System.Windows.Forms.NumericUpDown();
            this.btnSaveTo = new System.Windows.Forms.Button();
            this.btnExecOneShotSave = new System.Windows.Forms.Button();
            this.chkbxNoHeader = new System.Windows.Forms.CheckBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.btnCalcSetting = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.contextMenuStrip_Main = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.languageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataGridViewDisableButtonColumn1 = new DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn2 = new DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn3 = new DataGridViewDisableButtonColumn();
            this.dataGridViewDisableCheckBoxColumn1 = new DataGridViewDisableCheckBoxColumn();
            this.dataGridViewDisableButtonColumn4 = new DataGridViewDisableButtonColumn();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.dataGridViewButtonColumn2 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.contextMenuStrip_Setting = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemDownload = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTargetList)).BeginInit();
            this.contextMenuStrip_DispMeasValue.SuspendLayout();
            this.contextMenuStrip_SyncState.SuspendLayout();
            this.grpbxDataSave.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.grpIntervalSave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudHour)).BeginInit();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.contextMenuStrip_Main.SuspendLayout();
            this.contextMenuStrip_Setting.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvTargetList
            // 
            this.dgvTargetList.AllowDrop = true;
            this.dgvTargetList.AllowUserToAddRows = false;
            this.dgvTargetList.AllowUserToDeleteRows = false;
            this.dgvTargetList.AllowUserToResizeRows = false;
            this.dgvTargetList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTargetList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colmnRegist,
            this.colmnId,
            this.colmnStatus,
            this.colmnTargetInfo,
            this.colmnDispMeasValue,
            this.colmnInstrumentSetting,
            this.colmnDataSaveOnOff,
            this.colmnItemNum,
            this.colmnSaveSetting,
            this.colmnSync,
            this.colmnRemote});
            this.tableLayoutPanel_Main.SetColumnSpan(this.dgvTargetList, 2);
            resources.ApplyResources(this.dgvTargetList, "dgvTargetList");
            this.dgvTargetList.MultiSelect = false;
            this.dgvTargetList.Name = "dgvTargetList";
            this.dgvTargetList.RowHeadersVisible = false;
            this.dgvTargetList.RowTemplate.Height = 21;
            this.dgvTargetList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvTargetList.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTargetList_CellContentClick);
            this.dgvTargetList.CellContextMenuStripNeeded += new System.Windows.Forms.DataGridViewCellContextMenuStripNeededEventHandler(this.dgvTargetList_CellContextMenuStripNeeded);
            this.dgvTargetList.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvTargetList_CellPainting);
            this.dgvTargetList.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvTargetList_CellValueChanged);
            this.dgvTargetList.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvTargetList_CurrentCellDirtyStateChanged);
            // 
            // colmnRegist
            // 
            resources.ApplyResources(this.colmnRegist, "colmnRegist");
            this.colmnRegist.Name = "colmnRegist";
            this.colmnRegist.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnId
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnId.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.colmnId, "colmnId");
            this.colmnId.Name = "colmnId";
            this.colmnId.ReadOnly = true;
            this.colmnId.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colmnId.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnStatus
            // 
            resources.ApplyResources(this.colmnStatus, "colmnStatus");
            this.colmnStatus.Name = "colmnStatus";
            this.colmnStatus.ReadOnly = true;
            this.colmnStatus.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnTargetInfo
            // 
            resources.ApplyResources(this.colmnTargetInfo, "colmnTargetInfo");
            this.colmnTargetInfo.Name = "colmnTargetInfo";
            this.colmnTargetInfo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnDispMeasValue
            // 
            this.colmnDispMeasValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colmnDispMeasValue.ContextMenuStrip = this.contextMenuStrip_DispMeasValue;
            resources.ApplyResources(this.colmnDispMeasValue, "colmnDispMeasValue");
            this.colmnDispMeasValue.Name = "colmnDispMeasValue";
            this.colmnDispMeasValue.ReadOnly = true;
            this.colmnDispMeasValue.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // contextMenuStrip_DispMeasValue
            // 
            this.contextMenuStrip_DispMeasValue.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.measValueToolStripMenuItem,
            this.detailListToolStripMenuItem,
            this.toolStripSeparator1,
            this.harmonicsToolStripMenuItem,
            this.toolStripSeparator2,
            this.RemoteToolStripMenuItem,
            this.toolStripSeparator3,
            this.DownloadToolStripMenuItem,
            this.toolStripSeparator4,
            this.USBSaveToolStripMenuItem});
            this.contextMenuStrip_DispMeasValue.Name = "contextMenuStrip_DispMeasValue";
            resources.ApplyResources(this.contextMenuStrip_DispMeasValue, "contextMenuStrip_DispMeasValue");
            this.contextMenuStrip_DispMeasValue.Opened += new System.EventHandler(this.contextMenuStrip_DispMeasValue_Opened);
            // 
            // measValueToolStripMenuItem
            // 
            this.measValueToolStripMenuItem.Name = "measValueToolStripMenuItem";
            resources.ApplyResources(this.measValueToolStripMenuItem, "measValueToolStripMenuItem");
            this.measValueToolStripMenuItem.Click += new System.EventHandler(this.measValueToolStripMenuItem_Click);
            // 
            // detailListToolStripMenuItem
            // 
            this.detailListToolStripMenuItem.Name = "detailListToolStripMenuItem";
            resources.ApplyResources(this.detailListToolStripMenuItem, "detailListToolStripMenuItem");
            this.detailListToolStripMenuItem.Click += new System.EventHandler(this.detailListToolStripMenuItem_Click_1);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // harmonicsToolStripMenuItem
            // 
            this.harmonicsToolStripMenuItem.Name = "harmonicsToolStripMenuItem";
            resources.ApplyResources(this.harmonicsToolStripMenuItem, "harmonicsToolStripMenuItem");
            this.harmonicsToolStripMenuItem.Click += new System.EventHandler(this.harmonicsToolStripMenuItem_Click_1);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // RemoteToolStripMenuItem
            // 
            this.RemoteToolStripMenuItem.Name = "RemoteToolStripMenuItem";
            resources.ApplyResources(this.RemoteToolStripMenuItem, "RemoteToolStripMenuItem");
            this.RemoteToolStripMenuItem.Click += new System.EventHandler(this.RemoteToolStripMenuItem_Click_1);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // DownloadToolStripMenuItem
            // 
            this.DownloadToolStripMenuItem.Name = "DownloadToolStripMenuItem";
            resources.ApplyResources(this.DownloadToolStripMenuItem, "DownloadToolStripMenuItem");
            this.DownloadToolStripMenuItem.Click += new System.EventHandler(this.DownloadToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // USBSaveToolStripMenuItem
            // 
            this.USBSaveToolStripMenuItem.Name = "USBSaveToolStripMenuItem";
            resources.ApplyResources(this.USBSaveToolStripMenuItem, "USBSaveToolStripMenuItem");
            this.USBSaveToolStripMenuItem.Click += new System.EventHandler(this.USBSaveToolStripMenuItem_Click);
            // 
            // colmnInstrumentSetting
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colmnInstrumentSetting.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colmnInstrumentSetting, "colmnInstrumentSetting");
            this.colmnInstrumentSetting.Name = "colmnInstrumentSetting";
            this.colmnInstrumentSetting.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnDataSaveOnOff
            // 
            this.colmnDataSaveOnOff.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.colmnDataSaveOnOff, "colmnDataSaveOnOff");
            this.colmnDataSaveOnOff.Name = "colmnDataSaveOnOff";
            this.colmnDataSaveOnOff.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnItemNum
            // 
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnItemNum.DefaultCellStyle = dataGridViewCellStyle3;
            resources.ApplyResources(this.colmnItemNum, "colmnItemNum");
            this.colmnItemNum.Name = "colmnItemNum";
            this.colmnItemNum.ReadOnly = true;
            this.colmnItemNum.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colmnSaveSetting
            // 
            resources.ApplyResources(this.colmnSaveSetting, "colmnSaveSetting");
            this.colmnSaveSetting.Name = "colmnSaveSetting";
            this.colmnSaveSetting.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colmnSync
            // 
            this.colmnSync.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colmnSync.ContextMenuStrip = this.contextMenuStrip_SyncState;
            resources.ApplyResources(this.colmnSync, "colmnSync");
            this.colmnSync.Name = "colmnSync";
            this.colmnSync.ReadOnly = true;
            this.colmnSync.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.colmnSync.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // contextMenuStrip_SyncState
            // 
            this.contextMenuStrip_SyncState.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_SyncState_Off,
            this.toolStripMenuItem_SyncState_Master,
            this.toolStripMenuItem_SyncState_MasterWAVE,
            this.toolStripMenuItem_SyncState_Slave,
            this.toolStripMenuItem_SyncState_SlaveWAVE});
            this.contextMenuStrip_SyncState.Name = "contextMenuStrip_SyncState";
            resources.ApplyResources(this.contextMenuStrip_SyncState, "contextMenuStrip_SyncState");
            this.contextMenuStrip_SyncState.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_SyncState_Opening);
            this.contextMenuStrip_SyncState.Opened += new System.EventHandler(this.contextMenuStrip_SyncState_Opened);
            // 
            // toolStripMenuItem_SyncState_Off
            // 
            this.toolStripMenuItem_SyncState_Off.Name = "toolStripMenuItem_SyncState_Off";
            resources.ApplyResources(this.toolStripMenuItem_SyncState_Off, "toolStripMenuItem_SyncState_Off");
            this.toolStripMenuItem_SyncState_Off.Click += new System.EventHandler(this.toolStripMenuItem_SyncState_Off_Click);
            // 
            // toolStripMenuItem_SyncState_Master
            // 
            this.toolStripMenuItem_SyncState_Master.Name = "toolStripMenuItem_SyncState_Master";
            resources.ApplyResources(this.toolStripMenuItem_SyncState_Master, "toolStripMenuItem_SyncState_Master");
            this.toolStripMenuItem_SyncState_Master.Click += new System.EventHandler(this.toolStripMenuItem_SyncState_Master_Click);
            // 
            // toolStripMenuItem_SyncState_MasterWAVE
            // 
            this.toolStripMenuItem_SyncState_MasterWAVE.Name = "toolStripMenuItem_SyncState_MasterWAVE";
            resources.ApplyResources(this.toolStripMenuItem_SyncState_MasterWAVE, "toolStripMenuItem_SyncState_MasterWAVE");
            this.toolStripMenuItem_SyncState_MasterWAVE.Click += new System.EventHandler(this.toolStripMenuItem_SyncState_MasterWAVE_Click);
            // 
            // toolStripMenuItem_SyncState_Slave
            // 
            this.toolStripMenuItem_SyncState_Slave.Name = "toolStripMenuItem_SyncState_Slave";
            resources.ApplyResources(this.toolStripMenuItem_SyncState_Slave, "toolStripMenuItem_SyncState_Slave");
            this.toolStripMenuItem_SyncState_Slave.Click += new System.EventHandler(this.toolStripMenuItem_SyncState_Slave_Click);
            // 
            // toolStripMenuItem_SyncState_SlaveWAVE
            // 
            this.toolStripMenuItem_SyncState_SlaveWAVE.Name = "toolStripMenuItem_SyncState_SlaveWAVE";
            resources.ApplyResources(this.toolStripMenuItem_SyncState_SlaveWAVE, "toolStripMenuItem_SyncState_SlaveWAVE");
            this.toolStripMenuItem_SyncState_SlaveWAVE.Click += new System.EventHandler(this.toolStripMenuItem_SyncState_SlaveWAVE_Click);
            // 
            // colmnRemote
            // 
            resources.ApplyResources(this.colmnRemote, "colmnRemote");
            this.colmnRemote.Name = "colmnRemote";
            this.colmnRemote.Text = "Remote";
            this.colmnRemote.UseColumnTextForButtonValue = true;
            // 
            // grpbxDataSave
            // 
            resources.ApplyResources(this.grpbxDataSave, "grpbxDataSave");
            this.grpbxDataSave.Controls.Add(this.tableLayoutPanel1);
            this.grpbxDataSave.Name = "grpbxDataSave";
            this.tableLayoutPanel_Main.SetRowSpan(this.grpbxDataSave, 3);
            this.grpbxDataSave.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblSaveTo, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtbxSaveTo, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.grpIntervalSave, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.btnSaveTo, 9, 0);
            this.tableLayoutPanel1.Controls.Add(this.btnExecOneShotSave, 7, 4);
            this.tableLayoutPanel1.Controls.Add(this.chkbxNoHeader, 5, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblSaveTo
            // 
            resources.ApplyResources(this.lblSaveTo, "lblSaveTo");
            this.lblSaveTo.Name = "lblSaveTo";
            // 
            // txtbxSaveTo
            // 
            resources.ApplyResources(this.txtbxSaveTo, "txtbxSaveTo");
            this.tableLayoutPanel1.SetColumnSpan(this.txtbxSaveTo, 8);
            this.txtbxSaveTo.Name = "txtbxSaveTo";
            this.txtbxSaveTo.TextChanged += new System.EventHandler(this.txtbxSaveTo_TextChanged);
            // 
            // grpIntervalSave
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.grpIntervalSave, 9);
            this.grpIntervalSave.Controls.Add(this.chkbxIntegLinkage);
            this.grpIntervalSave.Controls.Add(this.lblInterval);
            this.grpIntervalSave.Controls.Add(this.lblSec);
            this.grpIntervalSave.Controls.Add(this.btnExecIntervalSave);
            this.grpIntervalSave.Controls.Add(this.numudSec);
            this.grpIntervalSave.Controls.Add(this.cmbbxFileSplit);
            this.grpIntervalSave.Controls.Add(this.lblMinute);
            this.grpIntervalSave.Controls.Add(this.lblFileSplit);
            this.grpIntervalSave.Controls.Add(this.numudMinute);
            this.grpIntervalSave.Controls.Add(this.chkbxCountDownTimer);
            this.grpIntervalSave.Controls.Add(this.cmbIntervalTime);
            this.grpIntervalSave.Controls.Add(this.lblDay);
            this.grpIntervalSave.Controls.Add(this.numudDay);
            this.grpIntervalSave.Controls.Add(this.lblHour);
            this.grpIntervalSave.Controls.Add(this.numudHour);
            resources.ApplyResources(this.grpIntervalSave, "grpIntervalSave");
            this.grpIntervalSave.Name = "grpIntervalSave";
            this.tableLayoutPanel1.SetRowSpan(this.grpIntervalSave, 3);
            this.grpIntervalSave.TabStop = false;
            this.grpIntervalSave.Enter += new System.EventHandler(this.grpIntervalSave_Enter);
            // 
            // chkbxIntegLinkage
            // 
            resources.ApplyResources(this.chkbxIntegLinkage, "chkbxIntegLinkage");
            this.chkbxIntegLinkage.Name = "chkbxIntegLinkage";
            this.chkbxIntegLinkage.UseVisualStyleBackColor = true;
            this.chkbxIntegLinkage.CheckStateChanged += new System.EventHandler(this.chkbxIntegLinkage_CheckStateChanged);
            // 
            // lblInterval
            // 
            resources.ApplyResources(this.lblInterval, "lblInterval");
            this.lblInterval.Name = "lblInterval";
            // 
            // lblSec
            // 
            resources.ApplyResources(this.lblSec, "lblSec");
            this.lblSec.Name = "lblSec";
            // 
            // btnExecIntervalSave
            // 
            resources.ApplyResources(this.btnExecIntervalSave, "btnExecIntervalSave");
            this.btnExecIntervalSave.Name = "btnExecIntervalSave";
            this.btnExecIntervalSave.UseVisualStyleBackColor = true;
            this.btnExecIntervalSave.Click += new System.EventHandler(this.btnExecIntervalSave_Click);
            // 
            // numudSec
            // 
            resources.ApplyResources(this.numudSec, "numudSec");
            this.numudSec.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numudSec.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numudSec.Name = "numudSec";
            this.numudSec.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numudSec.ValueChanged += new System.EventHandler(this.chkbxCountDownTimer_TimerValueChanged);
            // 
            // cmbbxFileSplit
            // 
            resources.ApplyResources(this.cmbbxFileSplit, "cmbbxFileSplit");
            this.cmbbxFileSplit.FormattingEnabled = true;
            this.cmbbxFileSplit.Items.AddRange(new object[] {
            resources.GetString("cmbbxFileSplit.Items"),
            resources.GetString("cmbbxFileSplit.Items1"),
            resources.GetString("cmbbxFileSplit.Items2"),
            resources.GetString("cmbbxFileSplit.Items3"),
            resources.GetString("cmbbxFileSplit.Items4"),
            resources.GetString("cmbbxFileSplit.Items5"),
            resources.GetString("cmbbxFileSplit.Items6")});
            this.cmbbxFileSplit.Name = "cmbbxFileSplit";
            this.cmbbxFileSplit.SelectedIndexChanged += new System.EventHandler(this.cmbbxFileSplit_SelectedIndexChanged);
            // 
            // lblMinute
            // 
            resources.ApplyResources(this.lblMinute, "lblMinute");
            this.lblMinute.Name = "lblMinute";
            // 
            // lblFileSplit
            // 
            resources.ApplyResources(this.lblFileSplit, "lblFileSplit");
            this.lblFileSplit.Name = "lblFileSplit";
            // 
            // numudMinute
            // 
            resources.ApplyResources(this.numudMinute, "numudMinute");
            this.numudMinute.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numudMinute.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numudMinute.Name = "numudMinute";
            this.numudMinute.ValueChanged += new System.EventHandler(this.chkbxCountDownTimer_TimerValueChanged);
            // 
            // chkbxCountDownTimer
            // 
            resources.ApplyResources(this.chkbxCountDownTimer, "chkbxCountDownTimer");
            this.chkbxCountDownTimer.Name = "chkbxCountDownTimer";
            this.chkbxCountDownTimer.UseVisualStyleBackColor = true;
            this.chkbxCountDownTimer.CheckStateChanged += new System.EventHandler(this.chkbxCountDownTimer_CheckStateChanged);
            // 
            // cmbIntervalTime
            // 
            resources.ApplyResources(this.cmbIntervalTime, "cmbIntervalTime");
            this.cmbIntervalTime.FormattingEnabled = true;
            this.cmbIntervalTime.Items.AddRange(new object[] {
            resources.GetString("cmbIntervalTime.Items"),
            resources.GetString("cmbIntervalTime.Items1"),
            resources.GetString("cmbIntervalTime.Items2"),
            resources.GetString("cmbIntervalTime.Items3"),
            resources.GetString("cmbIntervalTime.Items4"),
            resources.GetString("cmbIntervalTime.Items5"),
            resources.GetString("cmbIntervalTime.Items6"),
            resources.GetString("cmbIntervalTime.Items7"),
            resources.GetString("cmbIntervalTime.Items8"),
            resources.GetString("cmbIntervalTime.Items9"),
            resources.GetString("cmbIntervalTime.Items10"),
            resources.GetString("cmbIntervalTime.Items11"),
            resources.GetString("cmbIntervalTime.Items12"),
            resources.GetString("cmbIntervalTime.Items13")});
            this.cmbIntervalTime.Name = "cmbIntervalTime";
            this.cmbIntervalTime.SelectedValueChanged += new System.EventHandler(this.cmbIntervalTime_SelectedValueChanged);
            // 
            // lblDay
            // 
            resources.ApplyResources(this.lblDay, "lblDay");
            this.lblDay.Name = "lblDay";
            // 
            // numudDay
            // 
            resources.ApplyResources(this.numudDay, "numudDay");
            this.numudDay.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numudDay.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numudDay.Name = "numudDay";
            this.numudDay.ValueChanged += new System.EventHandler(this.chkbxCountDownTimer_TimerValueChanged);
            // 
            // lblHour
            // 
            resources.ApplyResources(this.lblHour, "lblHour");
            this.lblHour.Name = "lblHour";
            // 
            // numudHour
            // 
            resources.ApplyResources(this.numudHour, "numudHour");
            this.numudHour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.numudHour.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numudHour.Name = "numudHour";
            this.numudHour.ValueChanged += new System.EventHandler(this.chkbxCountDownTimer_TimerValueChanged);
            // 
            // btnSaveTo
            // 
            resources.ApplyResources(this.btnSaveTo, "btnSaveTo");
            this.btnSaveTo.Name = "btnSaveTo";
            this.btnSaveTo.UseVisualStyleBackColor = true;
            this.btnSaveTo.Click += new System.EventHandler(this.btnSaveTo_Click);
            // 
            // btnExecOneShotSave
            // 
            resources.ApplyResources(this.btnExecOneShotSave, "btnExecOneShotSave");
            this.tableLayoutPanel1.SetColumnSpan(this.btnExecOneShotSave, 2);
            this.btnExecOneShotSave.Name = "btnExecOneShotSave";
            this.btnExecOneShotSave.UseVisualStyleBackColor = true;
            this.btnExecOneShotSave.Click += new System.EventHandler(this.btnExecOneShotSave_Click);
            // 
            // chkbxNoHeader
            // 
            resources.ApplyResources(this.chkbxNoHeader, "chkbxNoHeader");
            this.tableLayoutPanel1.SetColumnSpan(this.chkbxNoHeader, 2);
            this.chkbxNoHeader.Name = "chkbxNoHeader";
            this.chkbxNoHeader.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel_Main
            // 
            resources.ApplyResources(this.tableLayoutPanel_Main, "tableLayoutPanel_Main");
            this.tableLayoutPanel_Main.Controls.Add(this.grpbxDataSave, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.dgvTargetList, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.btnCalcSetting, 1, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.btnClose, 1, 3);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel_Main_Paint);
            // 
            // btnCalcSetting
            // 
            resources.ApplyResources(this.btnCalcSetting, "btnCalcSetting");
            this.btnCalcSetting.Name = "btnCalcSetting";
            this.btnCalcSetting.UseVisualStyleBackColor = true;
            this.btnCalcSetting.Click += new System.EventHandler(this.btnCalcSetting_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // contextMenuStrip_Main
            // 
            this.contextMenuStrip_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.languageToolStripMenuItem});
            resources.ApplyResources(this.contextMenuStrip_Main, "contextMenuStrip_Main");
            this.contextMenuStrip_Main.Name = "contextMenuStrip_Main";
            // 
            // languageToolStripMenuItem
            // 
            this.languageToolStripMenuItem.Name = "languageToolStripMenuItem";
            resources.ApplyResources(this.languageToolStripMenuItem, "languageToolStripMenuItem");
            this.languageToolStripMenuItem.Click += new System.EventHandler(this.languageToolStripMenuItem_Click);
            // 
            // dataGridViewDisableButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewDisableButtonColumn1, "dataGridViewDisableButtonColumn1");
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            this.dataGridViewDisableButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn2
            // 
            this.dataGridViewDisableButtonColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewDisableButtonColumn2.ContextMenuStrip = this.contextMenuStrip_DispMeasValue;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn2, "dataGridViewDisableButtonColumn2");
            this.dataGridViewDisableButtonColumn2.Name = "dataGridViewDisableButtonColumn2";
            this.dataGridViewDisableButtonColumn2.ReadOnly = true;
            this.dataGridViewDisableButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn3
            // 
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewDisableButtonColumn3.DefaultCellStyle = dataGridViewCellStyle4;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn3, "dataGridViewDisableButtonColumn3");
            this.dataGridViewDisableButtonColumn3.Name = "dataGridViewDisableButtonColumn3";
            this.dataGridViewDisableButtonColumn3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableCheckBoxColumn1
            // 
            this.dataGridViewDisableCheckBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(this.dataGridViewDisableCheckBoxColumn1, "dataGridViewDisableCheckBoxColumn1");
            this.dataGridViewDisableCheckBoxColumn1.Name = "dataGridViewDisableCheckBoxColumn1";
            this.dataGridViewDisableCheckBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn4
            // 
            resources.ApplyResources(this.dataGridViewDisableButtonColumn4, "dataGridViewDisableButtonColumn4");
            this.dataGridViewDisableButtonColumn4.Name = "dataGridViewDisableButtonColumn4";
            this.dataGridViewDisableButtonColumn4.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.Text = "Instruments Setting";
            this.dataGridViewButtonColumn1.UseColumnTextForButtonValue = true;
            // 
            // dataGridViewButtonColumn2
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn2, "dataGridViewButtonColumn2");
            this.dataGridViewButtonColumn2.Name = "dataGridViewButtonColumn2";
            this.dataGridViewButtonColumn2.Text = "Remote";
            this.dataGridViewButtonColumn2.UseColumnTextForButtonValue = true;
            // 
            // contextMenuStrip_Setting
            // 
            this.contextMenuStrip_Setting.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSetting,
            this.toolStripMenuItemDownload});
            this.contextMenuStrip_Setting.Name = "contextMenuStrip_Setting";
            resources.ApplyResources(this.contextMenuStrip_Setting, "contextMenuStrip_Setting");
            this.contextMenuStrip_Setting.Opened += new System.EventHandler(this.contextMenuStrip_Setting_Opened);
            // 
            // toolStripMenuItemSetting
            // 
            this.toolStripMenuItemSetting.Name = "toolStripMenuItemSetting";
            resources.ApplyResources(this.toolStripMenuItemSetting, "toolStripMenuItemSetting");
            this.toolStripMenuItemSetting.Click += new System.EventHandler(this.toolStripMenuItemSetting_Click);
            // 
            // toolStripMenuItemDownload
            // 
            this.toolStripMenuItemDownload.Name = "toolStripMenuItemDownload";
            resources.ApplyResources(this.toolStripMenuItemDownload, "toolStripMenuItemDownload");
            // 
            // MainWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.contextMenuStrip_Main;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainWindow";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgvTargetList)).EndInit();
            this.contextMenuStrip_DispMeasValue.ResumeLayout(false);
            this.contextMenuStrip_SyncState.ResumeLayout(false);
            this.grpbxDataSave.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.grpIntervalSave.ResumeLayout(false);
            this.grpIntervalSave.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudHour)).EndInit();
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.tableLayoutPanel_Main.PerformLayout();
            this.contextMenuStrip_Main.ResumeLayout(false);
            this.contextMenuStrip_Setting.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
