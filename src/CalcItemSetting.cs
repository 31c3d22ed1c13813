/*
 * Edits one operand, x or y, of one calculation in a Calculator through a dialog that works on
 * private copies until Accept or Test. The constructor builds a work operand from the stored one.
 * Load then sets up the harmonic-order controls from a HARM_ORD_RANGE work copy bounded by the
 * operand's communication target, binds the unary-operation list and builds a context menu of
 * every selectable source: OFF, each live measurement target's groups, items, channels and data
 * types, earlier calculation results and a constant. Picking a leaf of that menu replaces the work
 * operand but keeps the constant and unary operation already chosen. The control handlers keep the
 * work operand, m_HarmOrdWork and the on-screen preview in step. Accept writes the operand back
 * into the calculator beside the other operand, which is left as it was.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Calc item setting
    /// </summary>
    public partial class CalcItemSetting : Form
    {
        #region 固有 小物

        #region UnaryOpeType List
        /// <summary>
        /// コンボボックス用単項演算リスト
        /// </summary>
        class UnaryOpeListItem
        {
            /// <summary>
            /// 単項演算タイプ
            /// </summary>
            public CalcFactor.UnaryOpeType OpeType { get; set; }

            /// <summary>
            /// 表示名
            /// </summary>
            public string DispName { get; set; }

            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="ope_type"></param>
            /// <param name="disp_name"></param>
            public UnaryOpeListItem(
                CalcFactor.UnaryOpeType ope_type, string disp_name)
            {
                // Holds the enum value that the combo box hands back through SelectedValue,
                // because InitializeUnaryOpeList binds OpeType as the ValueMember.
                OpeType = ope_type;
                DispName = disp_name;
            }

            /// <summary>
            /// コンボボックスに表示の際に参照される
            /// </summary>
            /// <returns></returns>
            public override string ToString()
            {
                // Used when the combo box falls back to ToString for display; with DisplayMember
                // set to DispName both routes show the same text.
                return DispName;
            }
        }
        #endregion

        #endregion

        #region フィールド

        #region 測定器本体
        /// <summary>
        /// 測定器
        /// </summary>
        private Calculator m_Calculator;
        #endregion

        #region 編集用作業場所
        /// <summary>
        /// You are currently editing the value of this factor.
        /// </summary>
        private CalcFactor m_CalcFactorWork;

        /// <summary>
        /// Harmonic order sellection range
        /// </summary>
        private HARM_ORD_RANGE m_HarmOrdWork;
        #endregion

        #region フラグ
        /// <summary>
        /// true can set harmonic order, false NOT allowed.
        /// </summary>
        private bool m_EnableHarmOrdSel = true;
        #endregion

        #endregion

        #region プロパティ

        /// <summary>
        /// Operation ID
        /// パターンごとの演算ID 0～
        /// </summary>
        private int CalcNo { get; set; }

        /// <summary>
        /// Variable pattern(x or y)
        /// パターンで使用する変数の種類 0:x 1:y
        /// </summary>
        private int FactNo { get; set; }
        #endregion

        #region コンストラクタ

        /// <summary>
        /// Default constructor
        /// </summary>
        public CalcItemSetting()
        {
            // The controls must exist first: the designer code subscribes the ValueChanged and
            // SelectedIndexChanged handlers once, and later code detaches and reattaches them in
            // pairs.
            InitializeComponent();

            // With these defaults the dialog addresses operand x of the first calculation, and
            // with no calculator or work operand every editing control is disabled after Load.
            CalcNo = 0;
            FactNo = 0;

            // 計算用パラメータ編集用
            m_Calculator = null;
            // A null work operand means OFF throughout the form: the previews show OFF and Accept
            // passes null for this operand.
            m_CalcFactorWork = null;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="calc_no">演算IDNO</param>
        /// <param name="fact_no">計算要素番号</param>
        /// <param name="calculator"></param>
        public CalcItemSetting(int calc_no, int fact_no, HIOKI_PWlink.Calculator calculator = null)
            : this()
        {
            // Kept for SetCalcFactor2Calculator, which writes the result back into the same
            // calculation slot; CalcNo also limits the CAL submenu to earlier calculations.
            CalcNo = calc_no;
            FactNo = fact_no;

            // With no calculator the work operand stays null, menu picks are ignored by
            // MenuSelEvent and Accept writes nothing.
            m_Calculator = calculator;
            if (m_Calculator != null)
            {
                // 編集作業場を用意するためにオリジナル値が必要なため清流する
                var calcoperation = m_Calculator.m_Operations[calc_no];
                // A nonzero fact_no selects the second operand, zero the first; for example
                // fact_no 1 reads m_Factor2, the y operand.
                var fact = fact_no != 0 ? calcoperation.m_Factor2 : calcoperation.m_Factor1;
                if (fact != null)
                {
                    // Control edits are made on this new CalcFactor, and they reach the calculator
                    // only through UpdateCalculationFactor on Test or SetCalcFactor on Accept. A
                    // null stored operand leaves the work operand null, shown as OFF.
                    m_CalcFactorWork = new CalcFactor(fact);
                }
            }

            var x_y = fact_no == 0 ? "x" : "y";
            // The title suffix names the slot one-based; calc_no 2 with fact_no 1 appends ":
            // CAL3-y".
            this.Text += ": CAL" + (calc_no + 1) + "-" + x_y;
        }
        #endregion

        /// <summary>
        /// Load
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CalcItemSetting_Load(object sender, EventArgs e)
        {
            // Order matters: m_HarmOrdWork and the limits of the harmonic boxes must be set before
            // UpdateCalcItemSettingControl reads and clamps against them.
            InitializeHarmOrdContorls();
            InitializeUnaryOpeList();
            UpdateCalcItemSettingControl();

            // Attached as the button's context menu, so right-click shows it, and
            // btnCalcItem_Click shows the same menu at the cursor on a left click.
            var menu = BuildContextMenu();
            btnCalcItem.ContextMenuStrip = menu;
        }

        /// <summary>
        /// 単項演算リストの初期化
        /// </summary>
        private void InitializeUnaryOpeList()
        {
            // Detached while rebinding: assigning DataSource selects the first entry, and the
            // handler would then overwrite the work operand's OpeType with none before the saved
            // value is restored.
            cmbbxUnaryOpe.SelectedIndexChanged -= cmbbxUnaryOpe_SelectedIndexChanged;

            var ope_type =
                m_CalcFactorWork != null
                ? m_CalcFactorWork.OpeType
                : CalcFactor.UnaryOpeType.none;

            // Removes the single entry the designer loaded from resources before the list is
            // bound.
            cmbbxUnaryOpe.Items.Clear();
            // Each entry pairs an operation with its string from CalcFactor.GetUnaryOpeString,
            // padded with leading spaces (six for dB, eight for the others); the array order is
            // the order shown in the list.
            var list_item = new UnaryOpeListItem[]
            {
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.none,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.none)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.abs,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.abs)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.sqrt,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.sqrt)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.log,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.log)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.log10, "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.log10)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.ln,    "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.ln)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.exp,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.exp)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.dB,    "      " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.dB)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.sin,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.sin)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.cos,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.cos)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.tan,   "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.tan)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.sinh,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.sinh)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.cosh,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.cosh)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.tanh,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.tanh)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.asin,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.asin)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.acos,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.acos)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.atan,  "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.atan)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.square,     "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.square)),
                new UnaryOpeListItem(CalcFactor.UnaryOpeType.reciprocal, "        " + CalcFactor.GetUnaryOpeString(CalcFactor.UnaryOpeType.reciprocal)),
            };

            // With DisplayMember and ValueMember set, SelectedValue returns the
            // CalcFactor.UnaryOpeType itself, which the handler and SetCalcFactor cast back
            // directly.
            cmbbxUnaryOpe.DisplayMember = "DispName";
            cmbbxUnaryOpe.ValueMember = "OpeType";
            cmbbxUnaryOpe.DataSource = list_item;

            if (m_CalcFactorWork != null)
            {
                // Selecting by value picks the entry whose OpeType matches; with no work operand,
                // binding has already selected the first entry, none.
                cmbbxUnaryOpe.SelectedValue = ope_type;
            }

            // Reattached only now, so from here on a user choice writes straight into the work
            // operand.
            cmbbxUnaryOpe.SelectedIndexChanged += cmbbxUnaryOpe_SelectedIndexChanged;
        }


        /// <summary>
        /// 高調波次数設定タブの初期化
        /// </summary>
        private void InitializeHarmOrdContorls()
        {
            try
            {
                // Null when there is no work operand or when the operand carries no communication
                // target.
                var comm_target = m_CalcFactorWork?.m_CommTarget;

                // Defaults used when there is no communication target: orders 0 to 1000 with
                // selection mode 0.
                uint setting_upper = 1000;
                uint setting_lower = 0;
                int setting_ord_sel = 0;
                if (comm_target != null)
                {
                    // The target's own harmonic setting gives the outer bounds for this operand:
                    // its upper and lower orders become the limits, and its selection mode, when
                    // nonzero, is forced onto the work copy further down.
                    var harm_ord = comm_target.m_HarmOrd;
                    setting_upper = harm_ord.upper;
                    setting_lower = harm_ord.lower;
                    setting_ord_sel = (int)harm_ord.sel;
                }

                // Only a target selection of 0 leaves the odd/even/all choice to the user; any
                // other value greys out the selector in UpdateHarmOrderSettingList.
                m_EnableHarmOrdSel = (setting_ord_sel == 0);


                if (m_CalcFactorWork == null)
                {
                    if (comm_target != null)
                    {
                        // コミニュキャンセツトの設定値をコピーして作業場所とする
                        m_HarmOrdWork = comm_target.m_HarmOrd;
                    }
                    else
                    {
                        // 入力ソースが測定値演算ではないので演算対象もコミニュケーションターゲットもない
                        // 入力任せなためデフォルト値を設定
                        m_HarmOrdWork.upper_limit = setting_upper;
                        // Without an operand the limits fall back to the defaults 0 and 1000
                        // before Reset is called on the work copy.
                        m_HarmOrdWork.lower_limit = setting_lower;
                        m_HarmOrdWork.Reset();
                    }
                }
                else
                {
                    // Taken as a value copy, so changes made in the dialog stay off the operand
                    // until Accept or Test assigns it back to HarmOrd.
                    m_HarmOrdWork = m_CalcFactorWork.HarmOrd;

                    #region 上限、下限の値を間引きする
                    // NOTE:演算リストならの作った時点の高調波次数の値に含められる次数を参照しチェックする
                    m_HarmOrdWork.upper_limit = Math.Min(m_HarmOrdWork.upper_limit, setting_upper);
                    // Narrows the stored limits to the target's range; stored limits 0 to 1000
                    // with a target set to orders 1 to 50 give limits 1 to 50, never wider than
                    // either.
                    m_HarmOrdWork.lower_limit = Math.Max(m_HarmOrdWork.lower_limit, setting_lower);
                    #endregion

                    //　上限、下限の値が逆転してたら逆転させる
                    m_HarmOrdWork.Normalize(true);
                }

                // 演算リストならの作った時点の高調波次数の抽出方法は一種類に絞られている
                if (setting_ord_sel != 0)
                {
                    // UIを無効にする又は抽出条件が指定されている場合は強制的に値を換える
                    m_HarmOrdWork.sel = (HARM_ORD_RANGE.ORD_SEL)setting_ord_sel;
                }
                // ここまでで m_HarmOrdWork に値が反映

                // イベントを無効にして
                ControlHarmOrderEventHandler(false);

                #region 作業場所を対象にコントロールを初期化する
                // Each box's limits are set before its value so that the value lands inside them.
                // The upper box runs from the current lower order to upper_limit, and the lower
                // box from lower_limit to the current upper order, so the two values cannot cross.
                // With limits 1 to 50, upper 40 and lower 3, the upper box spans 3 to 50 and the
                // lower box 1 to 40.
                numudHarmOrdUpper.Maximum = m_HarmOrdWork.upper_limit;
                numudHarmOrdUpper.Minimum = m_HarmOrdWork.lower;

                numudHarmOrdLower.Maximum = m_HarmOrdWork.upper;
                numudHarmOrdLower.Minimum = m_HarmOrdWork.lower_limit;

                numudHarmOrdUpper.Value = m_HarmOrdWork.upper;
                numudHarmOrdLower.Value = m_HarmOrdWork.lower;
                #endregion


                #region アクセラレーション（押下継続と加速度の設定）
                // Holding an arrow for 2 seconds steps by 5 orders and for 5 seconds by 10. The
                // entries are appended, and this method runs once from Load.
                numudHarmOrdUpper.Accelerations.Add(new NumericUpDownAcceleration(2, 5));    // 2秒継続で5次間
                numudHarmOrdUpper.Accelerations.Add(new NumericUpDownAcceleration(5, 10));   // 5秒継続で10次間

                numudHarmOrdLower.Accelerations.Add(new NumericUpDownAcceleration(2, 5));
                numudHarmOrdLower.Accelerations.Add(new NumericUpDownAcceleration(5, 10));
                #endregion


                #region 抽出条件を選択肢（ODD/EVEN/ALL）に反映する
                // 条件のリストから選択する
                int index = m_EnableHarmOrdSel
                    ? (int)m_HarmOrdWork.sel
                    : setting_ord_sel;
                // Runs while the harmonic handlers are detached, so the selection changes only the
                // combo box and leaves m_HarmOrdWork.sel alone.
                cmbbxHarmOrdDataSel.SelectedIndex = Math.Min(3, Math.Max(0, index));
                #endregion

                // イベントを元に戻す
                ControlHarmOrderEventHandler(true);
            }
            catch (Exception ex)
            {
                // A failure is only logged to the console; the dialog still opens with whatever
                // the controls held when the exception occurred.
                Console.WriteLine(
                    "CalcItemSetting.InitializeHarmOrdContorls():"
                    + ex.Message + "\n" +
                    ex.TargetSite?.ToString()
                    );
            }

        }

        /// <summary>
        /// Contextmenu event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuSelEvent(object sender, EventArgs e)
        {
            // クリックされたアイテムを取得する
            var tsmi = (ToolStripMenuItemWithMeasItemInfo)sender;

            // Every Click subscription in BuildContextMenu is on a
            // ToolStripMenuItemWithMeasItemInfo, which the cast above needs. Without a calculator
            // the only menu item is OFF, and picking it changes nothing.
            if (m_Calculator != null)
            {
                // Group, item and channel entries that open a submenu are ignored. An item whose
                // measurement has a single channel gets no submenu, so it is itself a selectable
                // leaf.
                if (!tsmi.HasDropDownItems)
                {
                    // 項目紐づけの末端だったら演算要素設定に反映する
                    SetCalcFactor(tsmi);
                }

            }
        }

        #region イベントハンドラ

        /// <summary>
        /// 空投稿からメニューを表示する処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCalcItem_Click(object sender, EventArgs e)
        {
            // Null only when BuildContextMenu failed before it created the strip.
            if (btnCalcItem.ContextMenuStrip != null)
            {
                // Cursor.Position is in screen coordinates, which is what this Show overload
                // expects.
                btnCalcItem.ContextMenuStrip.Show(Cursor.Position);
            }
        }

        /// <summary>
        /// 受付ボタンのイベントハンドラ―：HarmOrd
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAccept_Click(object sender, EventArgs e)
        {
            // NOTE:多分、単項演算の設定をすっとばすことはないが初期化の不具合で起こるかもしれないので一応冗長なコードを追加する

            // 作業場に書いてある高調波次数の値を演算要素情報にセット
            if (m_CalcFactorWork != null)
            {
                // m_HarmOrdWork is edited apart from the operand, so it must be copied into
                // HarmOrd here, or harmonic changes made in the dialog would never reach the
                // calculator.
                m_CalcFactorWork.HarmOrd = m_HarmOrdWork;
            }

            // 演算要素情報の反映
            SetCalcFactor2Calculator();
        }

        /// <summary>
        /// 単項演算状態変化時のイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbbxUnaryOpe_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_CalcFactorWork != null)
            {
                // SelectedValue is the bound OpeType, so the cast yields the enum directly.
                m_CalcFactorWork.OpeType = (CalcFactor.UnaryOpeType)cmbbxUnaryOpe.SelectedValue;
            }
            // Rebuilds the preview label, which wraps the operand name in the chosen operation's
            // string and parentheses.
            UpdateCalcItemSettingControl();
        }

        /// <summary>
        /// テストのイベントハンドラー
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // 作業場を反映して、ディスプレイを更新する
            string disp_str = string.Empty;
            // With no work operand the test box is cleared to an empty string.
            if (m_CalcFactorWork != null)
            {
                // m_Calculator.m_CalcFactors を経由してテストする。
                // 本番挙動では計算要素で値を参照している

                // 1. 計算機(calc)に作業場所の値(work)を書き込んで、calc から取得できるようにする
                if (m_Calculator != null)
                {
                    // MEMO:calc から取得する前に必要な要素の更新
                    m_CalcFactorWork.HarmOrd = m_HarmOrdWork;

                    // Both flags are passed as true to UpdateCalculationFactor. With no calculator
                    // this block is skipped, and the value shown is whatever the work operand
                    // already holds.
                    var clear_flag = true;
                    var force_flag = true;
                    m_Calculator.UpdateCalculationFactor(m_CalcFactorWork, clear_flag, force_flag);

                }

                // 2. 計算機(calc)から値を取得して表示する
                disp_str = m_CalcFactorWork.GetValueStringEng();
            }

            // 表示更新
            txtbxTestValue.Text = disp_str;
        }

        /// <summary>
        /// Constant setting changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numudConstant_ValueChanged(object sender, EventArgs e)
        {
            if (m_CalcFactorWork != null)
            {
                // For a constant operand this is the value itself; for any other operand it is a
                // multiplier, shown as a prefix such as 2.5* in the preview when it differs from
                // 1.
                m_CalcFactorWork.Constant = numudConstant.Value;
            }
            // The refresh writes the same number back into numudConstant, which raises no further
            // ValueChanged.
            UpdateCalcItemSettingControl();
        }

        /// <summary>
        /// Harmonic order upper limit changed event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numudUpper_ValueChanged(object sender, EventArgs e)
        {
            // The new upper order becomes the lower box's maximum, so lower can never be raised
            // past upper; an upper of 30 caps the lower box at 30.
            m_HarmOrdWork.upper = (uint)numudHarmOrdUpper.Value;
            numudHarmOrdLower.Maximum = m_HarmOrdWork.upper;
            // The count of selected orders is recomputed from the work range after every change.
            UpdateHarmOrderItemNumString(m_HarmOrdWork);
        }

        /// <summary>
        /// Harmonic order lower limit
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void numudLower_ValueChanged(object sender, EventArgs e)
        {
            // Mirror of the upper handler: the new lower order becomes the upper box's minimum.
            m_HarmOrdWork.lower = (uint)numudHarmOrdLower.Value;
            numudHarmOrdUpper.Minimum = m_HarmOrdWork.lower;
            UpdateHarmOrderItemNumString(m_HarmOrdWork);
        }

        /// <summary>
        /// Harmonic order [odd or even or all] selection event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbbxDataSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo index is cast straight to ORD_SEL, so the order of the combo's entries
            // must match the enum's numbering.
            m_HarmOrdWork.sel = (HARM_ORD_RANGE.ORD_SEL)cmbbxHarmOrdDataSel.SelectedIndex;
            UpdateHarmOrderItemNumString(m_HarmOrdWork);
        }
        #endregion

        #region コントロールの状態を更新
        /// <summary>
        /// Combo-button enabled status
        /// </summary>
        private void UpdateControlStatus()
        {
            // With no operand every editing control is disabled; the source button is never
            // disabled here, so a new source can still be picked.
            if (m_CalcFactorWork == null)
            {
                numudConstant.Enabled = false;
                cmbbxUnaryOpe.Enabled = false;
                grpHarmOrder.Enabled = false;
                btnTest.Enabled = false;
                return;
            }

            // MEMO:ここからはm_CalcFactorWork != null

            // 測定機器を参照して測定値の場合は有効にしたいコントロール
            numudConstant.Enabled = true;
            // Constant, unary operation and Test apply to any operand, so they are enabled once an
            // operand exists.
            cmbbxUnaryOpe.Enabled = true;
            btnTest.Enabled = true;

            // 接続している測定器が高調波測定ができる機能を持ってる機種用コントロール企画で分かりやすくする
            grpHarmOrder.Enabled = false;

            // 測定値の場合
            if (m_CalcFactorWork.IsMeasFactor)
            {
                // The harmonic group is enabled only for a measurement operand whose group is a
                // harmonic group on its communication target; other operands leave it disabled.
                var comm_target = m_CalcFactorWork.m_CommTarget;
                var grp_no = m_CalcFactorWork.m_GrpNo;
                if (comm_target == null)
                {
                    // When the operand carries no target reference, the target is looked up in the
                    // calculator by the operand's target number.
                    var target_no = m_CalcFactorWork.m_TargetNo;
                    comm_target = m_Calculator.m_CommTargets.m_CommTarget[target_no];
                }

                // 対象となるグループが高調波測定ができるグループならば高調波次数UIを有効にする
                if (comm_target.IsHarmonicGourp(grp_no))
                {
                    grpHarmOrder.Enabled = true;
                }

            }
            // ここまでで演算要素情報リストの m_HarmOrder は反映されているのでタブを更新する
            UpdateHarmOrderSettingList(m_HarmOrdWork);
        }
        #endregion

        /// <summary>
        /// 演算要素設定コントロールの値の更新
        /// </summary>
        private void UpdateCalcItemSettingControl()
        {
            // infobase is the operand's name inside the preview and dispstr the button text; both
            // start as OFF for a missing operand.
            var infobase = m_CalcFactorWork != null ? m_CalcFactorWork.m_InfoStringBase : "OFF";
            // 1.0 is the neutral multiplier, so a missing operand puts 1 into the constant box.
            var constant = 1.0m;
            var dispstr = "OFF";

            string calc_str = string.Empty;
            string ope_pre_str = string.Empty;
            string ope_suf_str = string.Empty;
            if (m_CalcFactorWork != null)
            {
                constant = m_CalcFactorWork.Constant;
                dispstr = m_CalcFactorWork.m_InfoStringBase;

                // 単項演算のある場合は
                if (m_CalcFactorWork.OpeType != CalcFactor.UnaryOpeType.none)
                {
                    ope_pre_str = CalcFactor.GetUnaryOpeString(m_CalcFactorWork.OpeType) + "(";
                    ope_suf_str = ")";
                }

                // A constant shows as the number itself; any other operand gets a multiplier
                // prefix when the constant is not 1. With constant 2.5, an operation string S and
                // base name B the label reads 2.5*S(B); a constant operand of 3 with no operation
                // reads 3.
                if (m_CalcFactorWork.IsConstFactor)
                {
                    // 定数の場合
                    infobase = constant.ToString();
                }
                else
                {
                    // 定数以外の演算対象要素の場合

                    // 演算要素は初期値以外は掛け算の効果が入る
                    if (constant != 1.0m)
                    {
                        calc_str = constant.ToString() + "*";
                    }
                }
            }

            // 演算設定ボタンのテキストを更新する
            numudConstant.Value = constant;
            // Setting the constant box just above raises ValueChanged when the number differs; its
            // handler stores the same value and re-enters this method once, and the second pass
            // sets an equal value, so the chain stops there.
            btnCalcItem.Text = dispstr;
            // This label text is copied into the operand's m_InfoString by
            // SetCalcFactor2Calculator on Accept.
            lblTestValue.Text = calc_str + ope_pre_str + infobase + ope_suf_str;

            // 高調波次数設定値反映：目に見えない高調波次数設定は高調波次数設定UIコントロールに反映されているので
            // それをもとに表示
            numudHarmOrdUpper.Value = Math.Min(m_HarmOrdWork.upper, numudHarmOrdUpper.Maximum);
            // These assignments run with the harmonic handlers attached, so whenever a clamped
            // value differs from what a box showed, its handler writes the value into
            // m_HarmOrdWork and moves the other box's limit.
            numudHarmOrdLower.Value = Math.Max(m_HarmOrdWork.lower, numudHarmOrdLower.Minimum);
            // UpdateControlStatus, called next, ends by redrawing the harmonic controls from
            // m_HarmOrdWork with the handlers detached.
            cmbbxHarmOrdDataSel.SelectedIndex = (int)m_HarmOrdWork.sel;

            //単項演算のコントロールの有効のフラグを更新
            UpdateControlStatus();
        }

        /// <summary>
        /// 次数の数を次数設定リストに反映する
        /// </summary>
        /// <param name="harm_ord"></param>
        private void UpdateHarmOrderItemNumString(HARM_ORD_RANGE harm_ord)
        {
            // 集計対象の次数の数を「次数設定」リストに表示する

            var item_num = harm_ord.ItemNum;
            // Shows harm_ord.ItemNum as a plain integer; the harmonic handlers call this after
            // every change so it tracks the work range.
            lblHarmOrdNumData.Text = item_num.ToString();
        }

        /// <summary>
        /// 次数設定コントロールのイベントハンドラの 有効/無効
        /// </summary>
        /// <param name="enable"></param>
        private void ControlHarmOrderEventHandler(bool enable)
        {
            // Calls must alternate: the designer subscribes these handlers once, so disabling then
            // enabling keeps exactly one subscription, while two enabling calls in a row would
            // make each handler run twice per event.
            if (enable)
            {
                numudHarmOrdUpper.ValueChanged += numudUpper_ValueChanged;
                numudHarmOrdLower.ValueChanged += numudLower_ValueChanged;
                cmbbxHarmOrdDataSel.SelectedIndexChanged += cmbbxDataSel_SelectedIndexChanged;
            }
            else
            {
                numudHarmOrdUpper.ValueChanged -= numudUpper_ValueChanged;
                numudHarmOrdLower.ValueChanged -= numudLower_ValueChanged;
                cmbbxHarmOrdDataSel.SelectedIndexChanged -= cmbbxDataSel_SelectedIndexChanged;
            }
        }

        /// <summary>
        /// 次数設定リストの更新
        /// </summary>
        /// <param name="harm_ord">反映元の高調波次数設定コントロールの値を参照して反映する</param>
        private void UpdateHarmOrderSettingList(HARM_ORD_RANGE harm_ord)
        {
            // 構造体なので代入するだけでコピーが起こる
            harm_ord.Normalize(true);

            // 反映元となる高調波次数構造体の値からUIコントロールを初期化する

            // Harmonic order setting changed event handler
            ControlHarmOrderEventHandler(false);
            // harm_ord is a normalized copy, so its values reach the boxes without touching
            // m_HarmOrdWork, and with the handlers detached the boxes do not write back either.
            numudHarmOrdUpper.Maximum = harm_ord.upper_limit;
            numudHarmOrdUpper.Value = harm_ord.upper;
            // The upper box's minimum is the lower order and the lower box's maximum is the upper
            // order, which keeps the two from crossing once the user edits them.
            numudHarmOrdUpper.Minimum = harm_ord.lower;

            numudHarmOrdLower.Maximum = harm_ord.upper;
            numudHarmOrdLower.Value = harm_ord.lower;
            numudHarmOrdLower.Minimum = harm_ord.lower_limit;
            // The mode is selected by item text, so these resource strings must equal the combo
            // entries loaded from the form's resources; any mode other than EVEN or ODD shows ALL.
            switch (harm_ord.sel)
            {
                case HARM_ORD_RANGE.ORD_SEL.EVEN:
                    cmbbxHarmOrdDataSel.Text = Properties.Resources.IDS_HARM_ORDER_EVEN;
                    break;
                case HARM_ORD_RANGE.ORD_SEL.ODD:
                    cmbbxHarmOrdDataSel.Text = Properties.Resources.IDS_HARM_ORDER_ODD;
                    break;
                default:
                    cmbbxHarmOrdDataSel.Text = Properties.Resources.IDS_HARM_ORDER_ALL;
                    break;
            }

            // The selector stays greyed out whenever the target forces a mode, even while the
            // harmonic group itself is enabled.
            cmbbxHarmOrdDataSel.Enabled = m_EnableHarmOrdSel;

            // Uses the normalized copy, so the count matches the values just shown.
            UpdateHarmOrderItemNumString(harm_ord);
            ControlHarmOrderEventHandler(true);
        }


        /// <summary>
        /// 次数設定コントロールの値のセット
        /// </summary>
        /// <param name="copy_base">コピー元の値</param>
        /// <returns>コントロールの値を反映した値</returns>
        private HARM_ORD_RANGE GetHarmOrdSettingFromControl(HARM_ORD_RANGE copy_base)
        {
            // HARM_ORD_RANGE is a value type, so base2 is an independent copy and the caller's
            // value is untouched; only upper, lower and sel are replaced, and the limits carry
            // over from copy_base.
            var base2 = copy_base;

            base2.upper = (uint)numudHarmOrdUpper.Value;
            base2.lower = (uint)numudHarmOrdLower.Value;
            // The same index-to-ORD_SEL cast as the selection handler, relying on the same item
            // order.
            base2.sel = (HARM_ORD_RANGE.ORD_SEL)cmbbxHarmOrdDataSel.SelectedIndex;

            return base2;
        }

        /// <summary>
        /// Calc factor object setting
        /// </summary>
        /// <param name="tsmi"></param>
        private void SetCalcFactor(ToolStripMenuItemWithMeasItemInfo tsmi)
        {
            try
            {
                if (m_Calculator != null)
                {
                    // NOTE:見栄えのためだけのダミーの要素が必ずあるためかならず値は1以上ある
                    var meas_item_list_element = tsmi.m_MeasItemInfo[0];

                    // grp is the chosen item's group; for a calculation result it holds the
                    // calculation number instead. The two special target numbers are tested before
                    // target_no >= 0, so they match whatever their sign, and any other negative
                    // number, such as the -1 of the OFF item, clears the operand.
                    int grp = meas_item_list_element.group;

                    // 高調波次数の初期値の反映
                    if (meas_item_list_element.target_no == CalcFactor.CALC_RESULT_TARGET_NO)
                    {
                        // 演算処理と紐づけられた項目情報は新規で作り直し
                        m_CalcFactorWork = new CalcFactor(null, meas_item_list_element);
                    }
                    else if (meas_item_list_element.target_no == CalcFactor.CONSTANT_TARGET_NO)
                    {
                        // 定数と紐づけられた項目情報は新規で作り直し
                        m_CalcFactorWork = new CalcFactor(null, meas_item_list_element);
                    }
                    else if (meas_item_list_element.target_no >= 0)
                    {
                        // x_y_C以外の演算要素情報用
                        var CommTarget = m_Calculator.m_CommTargets.m_CommTarget[meas_item_list_element.target_no];

                        // 紐づけられた演算要素情報を新規に作る
                        m_CalcFactorWork = new CalcFactor(CommTarget, meas_item_list_element);

                        // グループが高調波グループだったら、作業場の高調波次数に反映する
                        if (CommTarget.IsHarmonicGourp(grp))
                        {
                            // Only upper_limit follows the target's upper order; lower, sel and
                            // the rest of the range carry over from before, brought inside the
                            // new limit. The new operand receives this range only on accept or
                            // test.
                            m_HarmOrdWork.upper_limit = CommTarget.m_HarmOrd.upper;
                            // Runs before the controls are refreshed, so the boxes receive values
                            // that fit the new limit.
                            m_HarmOrdWork.Normalize(true);

                            // 演算要素情報の反映後の高調波次数を高調波次数設定UIコントロールに反映する
                            UpdateHarmOrderSettingList(this.m_HarmOrdWork);
                        }
                    }
                    else
                    {
                        // OFF
                        m_CalcFactorWork = null;
                    }

                    // The new operand inherits the constant and unary operation currently shown,
                    // so changing the source does not reset them.
                    if (m_CalcFactorWork != null)
                    {
                        // 上記で使用した項目情報構造体に対応するコミニュケーションターゲットを
                        // 算出要素情報構造体で使用する

                        // 演算設定を本物の演算要素情報リストに反映
                        // CalcItemSettingの画面項目の値を演算要素情報に反映する
                        m_CalcFactorWork.Constant = numudConstant.Value;
                        m_CalcFactorWork.OpeType = (CalcFactor.UnaryOpeType)cmbbxUnaryOpe.SelectedValue;
                    }

                    /*演算設定ボタンの提示用テキスト*/
                    var info_str = m_CalcFactorWork != null
                        ? tsmi.m_InfoString
                        : string.Empty;

                    // Empty for OFF; UpdateCalcItemSettingControl below then replaces the button
                    // text with m_InfoStringBase, or with OFF when there is no operand.
                    btnCalcItem.Text = info_str;
                    if (m_CalcFactorWork != null)
                    {
                        // 演算は[x or y or c]+[様々な設定値の演算名称]に分けて管理される
                        // ダイアログで変更された際に色々な値で次第要素の名称が変わるのでここで名称をメンバに保持する
                        if (m_CalcFactorWork.IsConstFactor)
                        {
                            // For a constant the full name appends the value; with info text CONST
                            // and constant 2.5 it becomes CONST(2.5).
                            m_CalcFactorWork.m_InfoStringBase = info_str;
                            m_CalcFactorWork.m_InfoString = info_str + "(" + m_CalcFactorWork.Constant + ")";
                        }
                        else
                        {
                            m_CalcFactorWork.m_InfoStringBase = info_str;
                            // Other operands use the menu text for both names; their multiplier
                            // and unary operation enter the name only through the preview label
                            // copied on Accept.
                            m_CalcFactorWork.m_InfoString = info_str;
                        }
                    }

                    // Redraws the preview, enables the controls that suit the new kind of operand
                    // and refreshes the harmonic group.
                    UpdateCalcItemSettingControl();
                }

            }
            catch (Exception ex)
            {
                // Errors are only logged; when a later step throws, the work operand may already
                // have been replaced.
                Console.WriteLine(
                    "CalcItemSetting.SetCalcFactor():"
                    + ex.Message + "\n" +
                    ex.TargetSite?.ToString()
                    );
            }
        }

        /// <summary>
        /// 計算機本体に演算要素情報をセット
        /// </summary>
        private void SetCalcFactor2Calculator()
        {
            try
            {
                // Without a calculator Accept writes nothing.
                if (m_Calculator != null)
                {
                    // 変化前の計算機当たりの計算式1個をゲットする
                    CalcOperationBase calc_operation = m_Calculator.GetCalcOperation(CalcNo);

                    // 変化前の計算機より対象外の計算要素をゲットする
                    CalcFactor fact;
                    // The operand not being edited is read back from the calculation and passed
                    // unchanged, in x, y order; editing y (FactNo 1) keeps factor 0 as x and puts
                    // the work operand in the y slot, and a null work operand sets that slot to
                    // OFF.
                    if (FactNo != 0)
                    {
                        fact = calc_operation.GetFactor(0);
                        m_Calculator.SetCalcFactor(CalcNo, fact, m_CalcFactorWork);
                    }
                    else
                    {
                        fact = calc_operation.GetFactor(1);
                        m_Calculator.SetCalcFactor(CalcNo, m_CalcFactorWork, fact);
                    }

                    // 反映した値を演算要因情報の文字列に付与する
                    if (m_CalcFactorWork != null)
                    {
                        // The stored operand keeps the whole preview text, such as 2.5*S(B), as
                        // its info string.
                        m_CalcFactorWork.m_InfoString = lblTestValue.Text;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only logged; btnAccept_Click gets no signal that writing failed.
                Console.WriteLine(
                    "CalcItemSetting.SetCalcFactor():"
                    + ex.Message + "\n" +
                    ex.TargetSite?.ToString()
                    );
            }
        }

        /// <summary>
        /// Contextmenu build
        /// </summary>
        /// <returns></returns>
        private ContextMenuStrip BuildContextMenu()
        {
            // Stays null only if creating the strip throws; any later failure returns the menu as
            // far as it was built.
            ContextMenuStrip menu = null;
            try
            {
                menu = new ContextMenuStrip();
                CalcFactor calc_fact;

                // With no calculator no targets are listed and the CAL group is skipped, leaving
                // OFF alone.
                var target_num = m_Calculator != null ? m_Calculator.m_CommTargets.m_TargetNum : 0;

                // Create [OFF] item info
                var off_element = new CDispSetting.MEAS_ITEM_LIST_ELEMENT(-1, 0, 0, 0, 0, 0, 0);
                // The OFF element uses target number -1, which SetCalcFactor turns into a null
                // operand.
                var list_element = new List<CDispSetting.MEAS_ITEM_LIST_ELEMENT>() { off_element };
                var off_tsmi = new ToolStripMenuItemWithMeasItemInfo("OFF", list_element.ToArray(), null);

                menu.Items.Add(off_tsmi);
                off_tsmi.Click += new EventHandler(MenuSelEvent);

                // CH
                for (int i = 0; i < target_num; i++)
                {
                    var comm_target = m_Calculator.m_CommTargets.m_CommTarget[i];
                    // Targets that are null or not alive are skipped, yet letters stay tied to the
                    // index: i 0 gives A, and with target 0 skipped, target 1 still appears as B.
                    if (comm_target != null && comm_target.IsAliveTarget())
                    {
                        var target_letter = ((char)('A' + i)).ToString();

                        // グループ
                        var target_item = comm_target.CreateCalcFactorItemMenu(target_letter, MenuSelEvent);
                        // A target may supply its own finished submenu; the groups below are built
                        // only when it returns null.
                        if (target_item == null)
                        {
                            target_item = new ToolStripMenuItem(target_letter);

                            // Targets whose model name starts with PW6001 take the first branch
                            // and read CPw6001 item objects; all others use the generic item list.
                            int group_num = comm_target.GetGroupNum();

                            // テストPW6001
                            if (comm_target.m_IdnData.ModelName.IndexOf("PW6001") == 0)
                            {
                                for (int grp = 0; grp < group_num; grp++)
                                {
                                    // 項目
                                    var item_num_in_grp = comm_target.GetGroupItemNum(grp);

                                    // NOTE:グループ名の抽出したのに項目が0は不正なのでItem_num>0になる
                                    if (item_num_in_grp > 0)
                                    {
                                        // A group becomes a submenu only when it reports at least
                                        // one item; its items then hang under it.
                                        var grp_nm_item = new ToolStripMenuItem(comm_target.GetGroupLabal(grp));
                                        target_item.DropDownItems.Add(grp_nm_item);

                                        for (int item = 0; item < item_num_in_grp; item++)
                                        {
                                            // The cast depends on the model-name check above
                                            // having chosen a CPw6001 target.
                                            var meas_item_pw = (CMeasItemPw6001)(comm_target as CPw6001).GetMeasItem_Pw6001(grp, item);

                                            if (meas_item_pw != null)
                                            {
                                                //引数向けメモリアドレスの移植用配列
                                                CDispSetting.MEAS_ITEM_LIST_ELEMENT[] meas_item_list_element = new[]
                                                    { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, 0, 0, 0, 0) };

                                                // 測定項目名
                                                var meas_item_menu = new ToolStripMenuItemWithMeasItemInfo(meas_item_pw.m_DispLabel, meas_item_list_element, null);
                                                grp_nm_item.DropDownItems.Add(meas_item_menu);
                                                // Item entries get a Click handler too, but
                                                // MenuSelEvent acts on them only when they end up
                                                // without a channel submenu.
                                                meas_item_menu.Click += new EventHandler(MenuSelEvent);

                                                // Ch
                                                // グループ、アイテムで有効CH数が異なる CH1、CH2、4wD、I積算 *6:00:30versionでの修正対象
                                                bool iswithPhaseA = false;
                                                bool iswiththdF = true;
                                                // For items labelled Uunb or Iunb only the last two
                                                // channels are listed; with m_ChNum 5 those are
                                                // channels 3 and 4. Every other item lists all its
                                                // channels.
                                                for (int ch = 0; ch < meas_item_pw.m_ChNum; ch++)
                                                {
                                                    // Note:接地CH（PW6001-20接続時にI unbal/U unbal)は表示除外
                                                    if (!(meas_item_pw.m_DispLabel == "Uunb" || meas_item_pw.m_DispLabel == "Iunb")
                                                     || (ch >= meas_item_pw.m_ChNum - 2))
                                                    {
                                                        var ch_label = comm_target.GetMeasItemChLabel(meas_item_pw, ch, false);

                                                        // 作成段階でメモリアドレスを要素数1で流し込む
                                                        meas_item_list_element = new[]
                                                            { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, ch, 0, 0, 0) };

                                                        // A CalcFactor is built per entry only to produce
                                                        // its display name, which gets the target letter as
                                                        // prefix, as in A: followed by that name.
                                                        calc_fact = new CalcFactor(comm_target, meas_item_list_element[0]);
                                                        var dispstr = target_letter + ":" + calc_fact.GetDispString(iswithPhaseA, iswiththdF);
                                                        // With several channels each channel becomes its own
                                                        // leaf carrying the channel number; with one channel
                                                        // the item itself becomes the leaf and takes the
                                                        // name.
                                                        if (meas_item_pw.m_ChNum > 1)
                                                        {
                                                            var ChMenu = new ToolStripMenuItemWithMeasItemInfo(ch_label, meas_item_list_element, dispstr);
                                                            meas_item_menu.DropDownItems.Add(ChMenu);
                                                            ChMenu.Click += new EventHandler(MenuSelEvent);
                                                        }
                                                        else
                                                        {
                                                            // CHがないメニューでもchレベルで紐づけ数情報を引き継ぐ
                                                            calc_fact = new CalcFactor(comm_target, meas_item_list_element[0]);
                                                            meas_item_menu.m_InfoString = target_letter + ":" + calc_fact.GetDispString(iswithPhaseA, iswiththdF);
                                                        }

                                                        // When m_ChExistAttr equals 0x80000000, ch is pushed
                                                        // to m_ChNum, so the loop ends after the first
                                                        // listed channel.
                                                        if (meas_item_pw.m_ChExistAttr == 0x80000000)
                                                        {
                                                            ch = meas_item_pw.m_ChNum;
                                                        }
                                                    }
                                                }
                                            } // if (meas_item != null)
                                        } // for (int item = 0; item < item_num_in_grp; item++)

                                    }
                                }
                            }
                            else
                            {
                                // 旧機種　PW3365など
                                for (int grp = 0; grp < group_num; grp++)
                                {
                                    // 項目
                                    var item_num_in_grp = comm_target.GetGroupItemNum(grp);

                                    // NOTE:グループ名の抽出したのに項目が0は不正なのでItem_num>0になる
                                    if (item_num_in_grp > 0)
                                    {
                                        var grp_nm_item = new ToolStripMenuItem(comm_target.GetGroupLabal(grp));
                                        target_item.DropDownItems.Add(grp_nm_item);

                                        for (int item = 0; item < item_num_in_grp; item++)
                                        {
                                            // Items that are null or have an m_ChExistAttr of 0
                                            // get no entry.
                                            var meas_item = comm_target.GetMeasItem(grp, item);

                                            if (meas_item != null && meas_item.m_ChExistAttr != 0)
                                            {
                                                //引数向けメモリアドレスの移植用配列
                                                CDispSetting.MEAS_ITEM_LIST_ELEMENT[] meas_item_list_element = new[]
                                                    { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, 0, 0, 0, 0) };

                                                // 測定項目名
                                                var meas_item_menu = new ToolStripMenuItemWithMeasItemInfo(meas_item.m_DispLabel, meas_item_list_element, null);
                                                grp_nm_item.DropDownItems.Add(meas_item_menu);
                                                meas_item_menu.Click += new EventHandler(MenuSelEvent);


                                                // Ch
                                                // グループ、アイテムで有効CH数が異なる CH1、CH2、4wD、I積算 *6:00:30versionでの修正対象
                                                bool iswithPhaseA = false;
                                                bool iswiththdF = true;
                                                // true is passed to IsEnable when deciding whether a
                                                // channel yields entries at all, while the label and
                                                // submenu checks below call IsEnable with false.
                                                bool isAll3PhaseEnabled = true;
                                                // Parent for data-type leaves: it starts at the
                                                // item, moves to a channel submenu whenever one is
                                                // made, and is not reset between channels.
                                                ToolStripMenuItem menuObjectOfCh = meas_item_menu;
                                                for (int ch = 0; ch < meas_item.m_ChNum; ch++)
                                                {
                                                    // 騒音レベル計測グループ、許容瞬時電圧変動計測(IEC)グループの複数結ぶ項目用
                                                    bool IsCalcFactorMakeEnabled = meas_item.IsEnable(ch, isAll3PhaseEnabled) && comm_target.IsAvailableCh(ch);
                                                    // The label is empty for channels that IsEnable(ch,
                                                    // false) rejects; such channels never get a channel
                                                    // submenu.
                                                    var ch_label = meas_item.IsEnable(ch, false) ? comm_target.GetMeasItemChLabel(meas_item, ch, false) : string.Empty;
                                                    // A channel yields entries only if the item enables
                                                    // it and the target reports the channel as
                                                    // available.
                                                    if (IsCalcFactorMakeEnabled == true)
                                                    {
                                                        // 各項目でデータ種類が複数存在する項目
                                                        if (meas_item.m_DataTypeNum > 1)
                                                        {
                                                            // CHの紐づけメニューを作成
                                                            if (meas_item.IsEnable(ch, false))
                                                            {
                                                                // With several data types, an enabled channel of a
                                                                // multi-channel item gets a plain submenu to hold
                                                                // its types. A channel that is not enabled on its
                                                                // own is skipped unless m_ChExistAttr equals
                                                                // 0x80000000, in which case its types go under the
                                                                // current parent.
                                                                if (meas_item.m_ChNum > 1)
                                                                {
                                                                    // CH1,CH2,CH3,PHA出力の場合に利用
                                                                    var ChMenu = new ToolStripMenuItem(ch_label);
                                                                    meas_item_menu.DropDownItems.Add(ChMenu);
                                                                    menuObjectOfCh = ChMenu;
                                                                }
                                                            }
                                                            else if (meas_item.m_ChExistAttr != 0x80000000)
                                                            {
                                                                // 要素ごとの紐づけデータが無い項目はスキップ
                                                                continue;
                                                            }

                                                            // データ種別に関する紐づけメニューの作成
                                                            for (int type = 0; type < meas_item.m_DataTypeNum; type++)
                                                            {
                                                                //引数に使うメモリアドレスの移植用配列
                                                                meas_item_list_element = new[]
                                                                    { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, ch, type, 0, 0) };
                                                                // Each data type becomes a leaf whose element
                                                                // carries target, group, item, channel and type; the
                                                                // entry text is the data-type string, while the name
                                                                // kept for the operand comes from the temporary
                                                                // CalcFactor.
                                                                var data_type_str = meas_item.GetDataTypeString(type, CMeasItem.MEAS_ITEM_TYPE_PURPOSE.ITEM);
                                                                calc_fact = new CalcFactor(comm_target, meas_item_list_element[0]);
                                                                var dispstr = target_letter + ":" + calc_fact.GetDispString(iswithPhaseA, iswiththdF);
                                                                //紐づけるデータ情報の移植用構造体
                                                                var meas_item_type = new ToolStripMenuItemWithMeasItemInfo(data_type_str, meas_item_list_element, dispstr);
                                                                menuObjectOfCh.DropDownItems.Add(meas_item_type);
                                                                meas_item_type.Click += new EventHandler(MenuSelEvent);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // データが1個の場合
                                                            //引数に使うメモリアドレスの移植用配列
                                                            meas_item_list_element = new[]
                                                                { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(i, grp, item, ch, 0, 0, 0) };
                                                            // A single data type uses type 0 in the element.
                                                            calc_fact = new CalcFactor(comm_target, meas_item_list_element[0]);
                                                            var dispstr = target_letter + ":" + calc_fact.GetDispString(iswithPhaseA, iswiththdF);

                                                            // 測定要素
                                                            if (meas_item.IsEnable(ch, false) && meas_item.m_ChNum > 1)
                                                            {
                                                                // CH1,CH2,CH3出力の場合に利用
                                                                var meas_item_ch = new ToolStripMenuItemWithMeasItemInfo(ch_label, meas_item_list_element, dispstr);
                                                                // An enabled channel of a multi-channel item becomes
                                                                // a leaf under the item; otherwise the item itself
                                                                // is the leaf and takes the name.
                                                                meas_item_menu.DropDownItems.Add(meas_item_ch);
                                                                meas_item_ch.Click += new EventHandler(MenuSelEvent);
                                                            }
                                                            else
                                                            {
                                                                // CHがないメニューでもchレベルで紐づけ数情報を引き継ぐ
                                                                calc_fact = new CalcFactor(comm_target, meas_item_list_element[0]);
                                                                meas_item_menu.m_InfoString = target_letter + ":" + calc_fact.GetDispString(iswithPhaseA, iswiththdF);
                                                            }
                                                        }

                                                        if (meas_item.m_ChExistAttr == 0x80000000)
                                                        {
                                                            // The same early exit as in the PW6001 branch: after
                                                            // the first channel that produces entries, the loop
                                                            // stops.
                                                            ch = meas_item.m_ChNum;
                                                        }
                                                    }
                                                }

                                            } // if (meas_item != null)
                                        } // for (int item = 0; item < item_num_in_grp; item++)

                                    } // if (item_num_in_grp > 0)
                                } // for (int grp = 0; grp < group_num; grp++)
                            } // 旧機種　対応　PW3365など
                        }
                        // Added even when no group produced entries; a target entry built here has
                        // no Click handler, so clicking an empty one does nothing.
                        menu.Items.Add(target_item);
                    }  // if(CommTarget !=null)
                } // for (int i = 0; i < target_num; i++)

                if (m_Calculator != null)
                {
                    // 計算式項目(cal)

                    ToolStripMenuItem grp_item = new ToolStripMenuItem(Properties.Resources.IDS_CAL);
                    menu.Items.Add(grp_item);

                    // Only calculations numbered below CalcNo are offered, so an operand can use
                    // only the results of earlier calculations; for CAL1 (CalcNo 0) this list is
                    // empty.
                    for (int calc_no = 0; calc_no < CalcNo; calc_no++)
                    {
                        var calcoperation = m_Calculator.m_Operations[calc_no];

                        // Carries the special calculation target number, with the calculation
                        // number in the group field, which SetCalcFactor reads as grp.
                        var meas_item_list_element = new[]
                            { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(CalcFactor.CALC_RESULT_TARGET_NO, calc_no, 0, 0, 0, 0, 0) };

                        if (calcoperation != null)
                        {
                            string calc_name = calcoperation.m_InfoString;
                            // The entry falls back to m_IdString when the calculation has no info
                            // string.
                            if (string.IsNullOrEmpty(calc_name))
                            {
                                calc_name = calcoperation.m_IdString;
                            }

                            var calc_name_item = new ToolStripMenuItemWithMeasItemInfo(calc_name, meas_item_list_element, calc_name);
                            grp_item.DropDownItems.Add(calc_name_item);
                            calc_name_item.Click += new EventHandler(MenuSelEvent);
                        }
                    }

                    // 定数項目(const)
                    var meas_item_list_element2 = new[]
                        { new CDispSetting.MEAS_ITEM_LIST_ELEMENT(CalcFactor.CONSTANT_TARGET_NO, 0, 0, 0, 0, 0, 0) };
                    // CONST is always offered under CAL with the special constant target number;
                    // picking it creates a constant operand in SetCalcFactor.
                    var constant_item = new ToolStripMenuItemWithMeasItemInfo("CONST", meas_item_list_element2, "CONST");

                    grp_item.DropDownItems.Add(constant_item);
                    constant_item.Click += new EventHandler(MenuSelEvent); //定数が選択され、計算式決定されたときに呼ばれるイベント
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("CalcItemSetting::BuildContextMenu():" + ex.Message);
                // Errors are logged and also shown to the user; the menu built up to that point is
                // still returned.
                MessageBox.Show("CalcItemSetting::BuildContextMenu():" + ex.Message);
            }

            // May be null, which btnCalcItem_Click checks before showing it.
            return menu;
        }

    }
}
