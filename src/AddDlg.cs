/*
 * Lets the user enter and test a connection to a measuring instrument over LAN, GPIB, serial port
 * or USB488, one tab per interface. The constructor stores the index, the target and the options.
 * Load then calls SetTargetInfo to fill the controls from m_CommTarget and selects the tab that
 * matches the interface's TYPE option. The check button runs do_check, which builds a new
 * CCommTarget from the active tab, queries it with ExecIDN and adopts it through SetTargetInfo.
 * Register passes m_CommTarget to an owning MainWindow, and Cancel closes the target and drops it.
 */
namespace PW_Communicator {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO.Ports;
    using System.Windows.Forms;

    /// <summary>
    /// 測定器アドレス登録ダイアログのコードビハインドクラスです。
    /// </summary>
    public partial class AddDlg : Form {
      /// <summary>
      /// インターフェースタイプを表す列挙体です。
      /// </summary>
      private enum IF_TYPE {
        /// <summary>
        /// 無し
        /// </summary>
        IF_NONE,
        /// <summary>
        /// Ethernet(LAN): ※TCP/IP
        /// </summary>
        IF_LAN,
        /// <summary>
        /// RS-232C(Serial)
        /// </summary>
        IF_SERIAL,
        /// <summary>
        /// GPIB(GP-IBユニット + GPIBケーブル)
        /// </summary>
        IF_GPIB
      }

      /// <summary>
      /// オプションを表す列挙体です。
      /// </summary>
      public enum OPTION {
        /// <summary>
        /// オプションなし
        /// </summary>
        NONE = 0,
        /// <summary>
        /// GPIBボードNo入力表示
        /// </summary>
        DISP_GPIB_BOARD_NO = 1 << 0,
      }

      /// <summary>
      /// 測定器通信情報へのアクセサのフィールドです。
      /// </summary>
      public HIOKI_PWlink.CCommTarget m_CommTarget = null;

      /// <summary>
      /// ダイアログの表示オプションを格納するフィールドです。
      /// </summary>
      private OPTION m_Option = OPTION.NONE;

      /// <summary>
      /// Shiftキーの押下状態を格納するフィールドです。
      /// </summary>
      private bool m_Shift = false;

      // LanPortNo変更処理
      // LAN通信でモデルが見つからない場合、該当モデル宛のPort番号で見直しを行う。
      private int LanPortNo = 3300;
      /// <summary>
      /// These are the alternate LAN ports that do_check tries, in the order 23, 3390 and 3100,
      /// after an ExecIDN on LanPortNo fails.
      /// </summary>
      private int LanPortNo_Pw6001 = 23;
      private int LanPortNo_Pq3100 = 3100;
      private int LanPortNo_3390 = 3390;

      /// <summary>
      /// ダイアログのロードイベントハンドラです。
      /// </summary>
      /// <param name="sender">コントロールオブジェクト</param>
      /// <param name="e">イベントオブジェクト</param>
      private void AddDlg_Load(object sender, System.EventArgs e) {
        // BaudRate コンボボックス　タイプ設定  
        cmbBaudRate.SelectedIndex = 1;

        // 初期化
        ipAddressCtrl.Clear();

        // 通信情報を表示に反映
        SetTargetInfo(m_CommTarget, false);
        // 接続情報から、選択中のタブを設定する。
        if (m_CommTarget.GetIf() != null) {
          // SetTargetInfo has already run, so m_CommTarget is non-null here even when the
          // constructor got null. When GetIf returns null, no tab is selected in code, and the
          // designer's SelectedIndex of 0 keeps the LAN tab.
          switch (m_CommTarget.GetIf().GetOptionString("TYPE")) {
            case "LAN":
              tabIfSelect.SelectTab("tabLan");
              break;
            case "GPIB":
              tabIfSelect.SelectTab("tabGpib");
              break;
            case "COM":
              tabIfSelect.SelectTab("tabSerialPort");
              break;
            case "USB488":
              tabIfSelect.SelectTab("tabUsb488");
              break;
            default:
              tabIfSelect.SelectTab("tabLan");
              break;
          }
        }

        // GPIB BoardNo表示/非表示
        bool disp_board_no = this.m_Option.HasFlag(OPTION.DISP_GPIB_BOARD_NO);
        // This applies DISP_GPIB_BOARD_NO only until the GPIB tab is next selected;
        // tabIfSelect_Selected then sets visibility from m_Shift instead.
        lblBoardNo.Visible = disp_board_no;
        numtxtbxGpibBoardNo.Visible = disp_board_no;

        // The handler is attached after SetTargetInfo, so the baud text loaded from inf2 during
        // Load is not filtered, but text set by later SetTargetInfo calls from do_check is.
        cmbBaudRate.TextChanged += new EventHandler(cmbBaudRate_TextChanged);

        // まだ許可しない
        txtBxIndexNo.TabStop = false;
        // These boxes are read-only displays, so clearing TabStop makes the Tab key skip them.
        txtbxModelName.TabStop = false;
        txtbxSerialNo.TabStop = false;
        txtbxFarmVersion.TabStop = false;
        txtbxMacAddress.TabStop = false;
      }

      /// <summary>
      /// ボーレートの入力から数字以外の文字を取り除きます。
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void cmbBaudRate_TextChanged(object sender, EventArgs e) {
        // 数値のチェック
        int baud_rate = 0;
        // Any text that parses as an Int32 is left alone. For example, "96 00" fails to parse and
        // becomes "9600". Writing Text raises this handler again, and that second pass parses and
        // stops.
        if (!Int32.TryParse(cmbBaudRate.Text, out baud_rate)) {
          // 「半角数字以外」を「空文字」に置き換え、
          System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("[^0-9]");
          string adjust_num = reg.Replace(cmbBaudRate.Text, "");

          // 置き換え後の文字列を、コントロールのテキストボックスに書き込む
          cmbBaudRate.Text = adjust_num;

          // 下の行を入れないと、表示は変わるが、カーソル位置が文末にならない。
          cmbBaudRate.SelectionStart = adjust_num.Length;
        }
      }

      /// <summary>
      /// 測定器情報を保持する測定器初期値編集ダイアログのコンストラクタです。
      /// </summary>
      /// <param name="id">測定器インデックスNo</param>
      /// <param name="target">測定器情報のインスタンス</param>
      /// <param name="option">ダイアログオプション</param>
      public AddDlg(string id, HIOKI_PWlink.CCommTarget target = null, OPTION option = OPTION.NONE) {
        // InitializeComponent must run before the controls are touched; the index text written
        // next is read in SetTargetInfo to hide the index row when empty.
        this.InitializeComponent();
        this.txtBxIndexNo.Text = id;
        this.m_CommTarget = target;
        this.m_Option = option;
      }

      /// <summary>
      /// 測定器情報を表示に反映するメソッドです。
      /// </summary>
      /// <param name="target">測定器情報</param>
      /// <param name="update_target">測定器情報に対する反映を行うかのフラグ</param>
      private void SetTargetInfo(HIOKI_PWlink.CCommTarget target, bool update_target = true) {
        // This stays null for a new target, so the interface switch below is skipped.
        HIOKI_PWlink.IComm comm_if = null;

        // 測定器情報が無い場合は、新規に作成する。
        if (target == null) {
          // When a new target is created, comm_if stays null, so none of the interface fields below
          // are filled.
          m_CommTarget = new HIOKI_PWlink.CCommTarget();
        }
        else {
          this.m_CommTarget = target;

          // <IF>      : Interface Object
          // <INF1,></INF1,>: インターフェースタイプによる情報、通信情報１
          // <INF2,></INF2,>: インターフェースタイプによる情報、通信情報２
          comm_if = this.m_CommTarget.GetIf();
        }

        // The id from the constructor decides this; an empty or null id hides both the index label
        // and its box.
        if (string.IsNullOrEmpty(this.txtBxIndexNo.Text)) {
          this.txtBxIndexNo.Visible = false;
          this.lblIndexNo.Visible = false;
        }

        // 測定器情報
        string info = this.m_CommTarget.m_IdnData.Maker;
        // The fields are joined with single spaces, so empty IDN fields still leave the spaces,
        // e.g. "  " when all three are empty.
        info += " " + this.m_CommTarget.m_IdnData.ModelName;
        info += " " + this.m_CommTarget.m_IdnData.OptionString;
        this.txtbxModelName.Text = info;
        this.txtbxSerialNo.Text = this.m_CommTarget.m_IdnData.SerialNo;
        this.txtbxFarmVersion.Text = this.m_CommTarget.m_IdnData.FarmVersion;
        // Ethernetアドレス
        this.txtbxMacAddress.Text = String.Empty; // オプションボードがあるモデルにて有効。

        // COMポートの取得
        // ３つめのタブに利用するコントロール
        this.BuildComPortList(false);

        // USB488 デバイスの取得
        // ４つめのタブに利用するコントロール
        this.BuildUsb488DeviceList(false);

        // Only the fields of the stored interface type are filled; controls for other tabs keep
        // their current values.
        if (comm_if != null) {
          // インターフェースのタイプ情報
          string option_type = comm_if.GetOptionString("TYPE");
          switch (option_type) {
            case "USB488":
              // USB488 接続情報を表示反映済
              break;

            case "LAN":
              SetIpAddressString(this.m_CommTarget.m_CommSetting.inf1);
              // After a check (update_target true), the MAC comes from the interface's MAC option.
              // When loading (false), it comes from the saved inf3. The Load path with a null
              // target never reaches this case because comm_if is null.
              this.txtbxMacAddress.Text
                = (update_target)
                  ? target.GetIfOptionString("MAC")
                  : this.m_CommTarget.m_CommSetting.inf3;
              break;

            case "GPIB":
              this.txtbxGpibAddress.Text = this.m_CommTarget.m_CommSetting.inf1;
              this.numtxtbxGpibBoardNo.Text = this.m_CommTarget.m_CommSetting.inf2;
              break;

            case "COM":
              // COMｘ, 非接続
              int index = 0;
              // The saved port is preselected only if it is among the ports enumerated now;
              // otherwise the current selection is left as it is.
              if (this.cmbbxComPort.Items.Contains(this.m_CommTarget.m_CommSetting.inf1)) {
                index = this.cmbbxComPort.Items.IndexOf(this.m_CommTarget.m_CommSetting.inf1);
                this.cmbbxComPort.SelectedIndex = index;
              }
              // The baud rate is set as free text, not as a list selection, so values outside the
              // list items are kept.
              this.cmbBaudRate.Text = this.m_CommTarget.m_CommSetting.inf2;
              break;

            default :
              // An unknown type is only logged; the identity fields written above still show.
              Console.WriteLine("AddDlg.SetTargetInfo: EllegalIf {0}", option_type);
              break;
          }
        }
      }

      /// <summary>
      /// IPAddressControlコントロールから入力されたIPアドレスの文字列を取得します。
      /// </summary>
      /// <returns>文字列に変換したIPアドレスの値</returns>
      public string GetIpAddressString() {
        // do_check uses this string as the LAN host for every port it tries.
        return this.ipAddressCtrl.IPAddress.ToString();
      }

      /// <summary>
      /// 表示しているIPアドレスを再表示します。
      /// </summary>
      /// <param name="ip_address"></param>
      public void SetIpAddressString(string ip_address) {
        // Errors are only logged. For example, a null address throws at Split and leaves the
        // control unchanged.
        try {
          char[] sp = { '.' };
          string[] temp = ip_address.Split(sp);
          this.ipAddressCtrl.Text = ip_address;
        }
        catch (Exception ex) {
          Console.WriteLine("AddDlg.SetIpAddressString: err: {0} ", ex);
        }
      }

      /// <summary>
      /// COMポートのコントロールから入力したテキストをCOMポート名称に変換します。
      /// </summary>
      /// <returns>COMポート名称</returns>
      public string GetComPortString() {
        string ret = "";
        // This prefixes "COM" unless the text starts with it: "3" becomes "COM3", "COM3" stays as
        // is, and empty text becomes "COM".
        if (this.cmbbxComPort.Text.IndexOf("COM") != 0) {
          ret = "COM" + this.cmbbxComPort.Text;
        }
        else {
          ret = this.cmbbxComPort.Text;
        }
        return ret;
      }

      /// <summary>
      /// ボーレートの値を取り出すメソッドです。
      /// </summary>
      /// <returns>Int型ボーレート値</returns>
      public int GetComBaudRateValue() {
        // A failed TryParse sets baud_rate to 0, so 19200 is never returned. In that case the selected
        // list item is parsed instead.
        int baud_rate = 19200;
        // If the text does not parse and no item is selected, SelectedItem is null and the call
        // throws to the caller; do_check's catch logs it.
        if (!int.TryParse(this.cmbBaudRate.Text, out baud_rate)) {
          baud_rate = int.Parse(this.cmbBaudRate.SelectedItem.ToString());
        }
        return baud_rate;
      }

      /// <summary>
      /// COMポートのリストを作成するメソッドです。
      /// </summary>
      /// <param name="force_update">リストを強制更新するかのフラグ</param>
      private void BuildComPortList(bool force_update = false) {
        // The list is rebuilt only when it is empty or forced. With no serial ports present, Count
        // stays 0, so every call enumerates the ports again.
        if ((this.cmbbxComPort.Items.Count <= 0) | force_update) {
          this.cmbbxComPort.Items.Clear();
          // システムの有効なポート名の配列
          string[] cPortNames = SerialPort.GetPortNames();
          this.cmbbxComPort.Items.AddRange(cPortNames);
          if (cPortNames.Length > 0) {
            cmbbxComPort.SelectedIndex = 0;
          }
        }
      }

      /// <summary>
      /// USB488デバイスのリストを作成するメソッドです。
      /// </summary>
      /// <param name="force_update">リストを強制更新するかのフラグ</param>
      private void BuildUsb488DeviceList(bool force_update = false) {
        try {
          // DataSource is null only before the first successful binding; after that, even an empty
          // table keeps it set, so later unforced calls do not enumerate again.
          if (cmbbxUSB488Dev.DataSource == null | force_update) {
            // The binding is removed first because WinForms does not allow Items to be changed
            // while a DataSource is bound.
            cmbbxUSB488Dev.DataSource = null;
            cmbbxUSB488Dev.Items.Clear();
            List<HIOKI_PWlink.CUsb488If.Usb488Dev> cdev = HIOKI_PWlink.CUsb488If.EnumDevice();
            DataTable dt = new DataTable();
            dt.Columns.Add("DevPath");
            dt.Columns.Add("DispName");
            foreach (HIOKI_PWlink.CUsb488If.Usb488Dev dev in cdev) {
              DataRow dr = dt.NewRow();
              dr["DevPath"] = dev.DevicePath;
              // GetUsb488String relies on this "id: name" format. For example, "5: Meter" splits
              // into "5" and " Meter", keeping the leading space.
              dr["DispName"] = dev.Usb488Id.ToString() + ": " + dev.Name;
              dt.Rows.Add(dr);
            }
            dt.AcceptChanges();
            cmbbxUSB488Dev.DataSource = dt;
            cmbbxUSB488Dev.DisplayMember = "DispName";
            cmbbxUSB488Dev.ValueMember = "DevPath";
            // The first device is preselected so that SelectedValue is set for do_check.
            if (cmbbxUSB488Dev.Items.Count > 0) {
              cmbbxUSB488Dev.SelectedIndex = 0;
            }
          }
        }
        catch (Exception e) {
          Console.WriteLine("AddDlg.BuildUsb488DeviceList(): err: {0} ", e);
        }
      }

      /// <summary>
      /// USB488デバイスのリストから/n区切りのUSB488抽出パラメータを返却します。
      /// </summary>
      /// <remarks>
      /// <para>0: DevicePath
      /// 1: USB488 ID
      /// 2: deviceName
      /// </para>
      /// </remarks>
      public string[] GetUsb488String() {
        string[] ret = new string[3];
        // Through ValueMember, SelectedValue is the DevPath column. With an empty list it is null
        // and this throws; do_check logs it.
        ret[0] = cmbbxUSB488Dev.SelectedValue.ToString();
        string[] devtxt = cmbbxUSB488Dev.Text.ToString().Split(':');
        // Splitting on ':' keeps only the text before a second colon in the name as ret[2].
        ret[1] = devtxt[0];
        ret[2] = devtxt[1];
        return ret;
      }

      /// <summary>
      /// 測定器と通信し、測定器情報を取得するメソッドです。
      /// </summary>
    private void do_check() {
        // ローカルに退避する
        HIOKI_PWlink.CCommTarget new_target = new HIOKI_PWlink.CCommTarget();

        try {
          System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

          // The tab Name strings must match the designer names; Load's SelectTab calls depend on
          // them as well.
          switch (tabIfSelect.SelectedTab.Name) {
            case "tabLan":
              // The first LAN attempt always uses port 3300.
              new_target.SetLanIf(GetIpAddressString(), LanPortNo);
              break;
            case "tabGpib":
              new_target.SetGpibIf(numtxtbxGpibBoardNo.Text, txtbxGpibAddress.Text);
              break;
            case "tabSerialPort":
              new_target.SetSerialPortIf(GetComPortString()
                                       , GetComBaudRateValue()
                                       , Parity.None, 8, StopBits.One);
              break;
            case "tabUsb488":
              string[] dev = GetUsb488String();
              new_target.SetUsb488If(dev[0], dev[1], dev[2]);
              break;
            default:
              Console.WriteLine("AddDlg.do_check:  {0} is not supprot interface.", tabIfSelect.SelectedTab.Name);
              break;
          }

          // Retries happen only for LAN, walking the ports 23, 3390 and 3100. m_InformationString
          // is cleared before each retry so that the next ExecIDN starts empty.
          if (new_target.ExecIDN() == false) {
            if (tabIfSelect.SelectedTab.Name == "tabLan") {
              new_target.SetLanIf(GetIpAddressString(), LanPortNo_Pw6001);
              new_target.m_InformationString = "";
              if (new_target.ExecIDN() == false) {
                new_target.SetLanIf(GetIpAddressString(), LanPortNo_3390);
                new_target.m_InformationString = "";
                new_target.ExecIDN();
                // Only this second ExecIDN on port 3390 decides whether port 3100 is tried; the
                // result of the call just above is not used.
                if (new_target.ExecIDN() == false) {
                  new_target.SetLanIf(GetIpAddressString(), LanPortNo_Pq3100);
                  new_target.m_InformationString = "";
                  new_target.ExecIDN();
                }
              }
            }
          }
        }
        catch (Exception ex) {
          Console.WriteLine("AddDlg.do_check: err: {0} ", ex);
        }
        finally {
          // This always runs, so m_CommTarget is replaced by new_target even when every ExecIDN
          // failed or an exception was caught. update_target is true here, so the LAN MAC is read
          // from the interface.
          SetTargetInfo(new_target);
          System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }
      }

      /// <summary>
      /// 登録ボタンのクリックイベントハンドラです。
      /// </summary>
      /// <param name="sender">コントロールオブジェクト</param>
      /// <param name="e">イベントオブジェクト</param>
      private void btnRegist_Click(object sender, System.EventArgs e) {
        // Only an owner of type MainWindow receives the target. The button's designer DialogResult
        // of OK is what the caller sees after Close.
        if (this.Owner as MainWindow != null) {
          ((MainWindow)this.Owner).m_CommTargetWork = this.m_CommTarget;
        }

        this.Close();
      }

      /// <summary>
      /// キャンセルボタンのクリックイベントハンドラです。
      /// </summary>
      /// <param name="sender">コントロールオブジェクト</param>
      /// <param name="e">イベントオブジェクト</param>
      private void btnCancel_Click(object sender, System.EventArgs e) {
        // 測定器オブジェクトを消しておく（異常対策）
        if (m_CommTarget != null) {
          // The target is closed and set to null so that nothing holds a live connection after the
          // dialog is cancelled.
          m_CommTarget.Close();
          m_CommTarget = null;
        }
        this.Close();
      }

      /// <summary>
      /// クリアボタンのクリックイベントハンドラです。
      /// </summary>
      /// <param name="sender">コントロールオブジェクト</param>
      /// <param name="e">イベントオブジェクト</param>
      private void btnClear_Click(object sender, System.EventArgs e) {
        ipAddressCtrl.Clear();
        txtbxMacAddress.Text = string.Empty;
        numtxtbxGpibBoardNo.Text = string.Empty;
        txtbxGpibAddress.Text = string.Empty;
        cmbbxComPort.Text = string.Empty;
        txtbxModelName.Text = string.Empty;
        txtbxSerialNo.Text = string.Empty;
        txtbxFarmVersion.Text = string.Empty;
        // The baud rate, the USB488 selection and the active tab are not reset here; only these
        // fields and the target itself are.
        m_CommTarget.Clear();
      }

      /// <summary>
      /// チェックボタンのクリックイベントハンドラです。
      /// </summary>
      /// <param name="sender">コントロールオブジェクト</param>
      /// <param name="e">イベントオブジェクト</param>
      /// <remarks>
      /// <para>通信中はダイアログロックとする。</para>
      /// </remarks>
      private void btnCheck_Click(object sender, System.EventArgs e) {
        // do_check runs on the UI thread and blocks it. Disabling the form, refreshing it and
        // pumping messages after the short sleep lets the disabled state paint before the block
        // starts.
        this.Enabled = false;
        this.Refresh();
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();

        // Exceptions from do_check's try block are caught inside it, so the form is re-enabled
        // afterwards.
        do_check();

        // ここまで来ればボタンの応答が完了している
        this.Enabled = true;
        this.Refresh();
      }

      #region "以下、 GP-IBボード番号を表示するのは、 Shift を押しながら"

        /// <summary>
        /// タブ選択時のイベントハンドラです。GPIBタブ選択時にShift押下中であればボードNoを表示します。
        /// </summary>
        /// <param name="sender">コントロールオブジェクト</param>
        /// <param name="e">イベントオブジェクト</param>
        private void tabIfSelect_Selected(object sender, TabControlEventArgs e) {
          // Every time the GPIB tab is selected, the board number fields follow the Shift state,
          // overriding the option applied in Load.
          if (e.TabPage.Name == "tabGpib") {
            if (e.Action == TabControlAction.Selected) {
              lblBoardNo.Visible = m_Shift;
              numtxtbxGpibBoardNo.Visible = m_Shift;
            }
          }
        }

        private void tabIfSelect_KeyDown(object sender, KeyEventArgs e) {
          // Each key event on the tab control copies its Shift flag, so m_Shift holds the modifier
          // state from the last key event seen while the tab control had focus.
          m_Shift = e.Shift;
        }

        private void tabIfSelect_KeyUp(object sender, KeyEventArgs e) {
          m_Shift = e.Shift;
        }
#endregion
  }
}
