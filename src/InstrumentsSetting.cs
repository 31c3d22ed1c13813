/*
 * Builds a tabbed settings screen from the setting groups held by an instrument's communication
 * target, fills it from the instrument, and lets the user send settings, read them back, save or
 * load them as files, or refresh the current tab on a timer. The constructor has the target build
 * its setting items. On Shown, the screen is built from those items, settings are downloaded,
 * enable states are restored and the target's notification events are subscribed. Every button
 * handler first passes the EnabledTimeSpanCheck guard, which is driven by m_EnabledTime. While an
 * operation runs, the auto-update timer is stopped and then restored, and controls are disabled
 * and re-enabled. FormClosing stops the timer, closes the connection and unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using HIOKI_PWlink;
using PW_Communicator.Properties;
using System.Runtime.InteropServices;
using System.Data.SqlTypes;
using System.Threading;

namespace PW_Communicator {
   public partial class InstrumentsSetting : Form {
      /// <summary>
      /// The target must not be null when passed to the constructor, because the constructor calls
      /// into it straight away; later handlers still check it for null before use.
      /// </summary>
      public CCommTarget m_CommTarget = null;
      /// <summary>
      /// Parameterless delegate that lets the notification handlers run their dialog code on the UI
      /// thread through Invoke.
      /// </summary>
      delegate void DialogDispDelegate();
      #region サポート Declarations
      /// <summary>
      /// Win32 message that turns painting of a window off (wParam 0) or back on (wParam 1). It is
      /// used to hide flicker while the screen is rebuilt or a file is loaded.
      /// </summary>
      private const int WM_SETREDRAW = 0x0000B;
      /// <summary>
      /// P/Invoke for SendMessage. HandleRef keeps the form reachable for the whole duration of the
      /// native call.
      /// </summary>
      [DllImport("User32.dll")]
      public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
      #endregion
      #region サポート Private Constants
      /// <summary>
      /// ラベル表示列幅
      /// </summary>
      private int LABEL_COLMN_WIDTH = 150;

      /// <summary>
      /// Time of the last change to control enable state; any click that arrives within 100 ms of
      /// it is ignored by EnabledTimeSpanCheck.
      /// </summary>
      private DateTime m_EnabledTime = DateTime.Now;
      #endregion

      #region メソッド
      /// <summary>
      /// 初期化
      /// </summary>
      /// <param name="target">通信対象</param>
      public InstrumentsSetting( CCommTarget target ) {
         // The target is stored before InitializeComponent so that it is already set when any
         // designer-wired handler runs.
         m_CommTarget = target;
         InitializeComponent();

         // The setting items must exist before Shown, because BuildSettingScreen reads
         // SettingGroupNum and m_SettingItems from the target.
         m_CommTarget.BuildSettingItems( false );

         // Iconの変更
         Icon = m_CommTarget.TargetIcon;
      }

      /// <summary>
      /// FormLoadイベント発生時
      /// </summary>
      /// <param name="sender">イベント発生オブジェクト</param>
      /// <param name="e">イベントハンドラの情報</param>
      private void InstrumentsSetting_Load( object sender, EventArgs e ) {
      }

      /// <summary>
      /// FormShownイベント発生時
      /// </summary>
      /// <param name="sender">イベント発生オブジェクト</param>
      /// <param name="e">イベントハンドラの情報</param>
      private void InstrumentsSetting_Shown( object sender, EventArgs e ) {

         // ドロー抑止
         SendMessage( new HandleRef( this, this.Handle ), WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero );
         // 設定画面の構築
         BuildSettingScreen();
         // The screen is built first, so each item has registered its controls before the settings
         // are fetched. If the fetch fails, an error box is shown and the Shown sequence carries
         // on.
         DownloadSetting();
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // With update_status false, this only restores each group's control enable status and
         // does not recompute the controls.
         SettingControlRestore();
         // Subscribing only after the build and the first download means no notification dialog
         // can open over a half-built screen; both handlers are removed again in FormClosing.
         m_CommTarget.ServiceNotifyEvent += ServiceNotifyEventHandler;
         m_CommTarget.ServiceNotifyEvent_FileDownLoad += ServiceNotifyEventHandler_FileDownload;
         // Replaces the index 0 that BuildSettingScreen leaves selected. The index counts visible
         // tabs only, and groups with no items get no tab, so it can differ from a group id.
         tabconInstrumentSetting.SelectedIndex = m_CommTarget.InstumentSettingInitialPage;
         // ドロー開始
         SendMessage( new HandleRef( this, this.Handle ), WM_SETREDRAW, new IntPtr( 1 ), IntPtr.Zero );
         
         // Turning redraw back on does not repaint by itself, so Refresh forces a full repaint of
         // everything built while painting was off.
         this.Refresh();

         // Cursorを元に戻す
         this.Cursor = Cursors.Default;
      }

      /// <summary>
      /// Form終了
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
      private void InstrumentsSetting_FormClosing( object sender, System.Windows.Forms.FormClosingEventArgs e ) {
         // Any exception is only logged and the close is never cancelled, so the form always
         // closes even if the target throws.
         try {
            // The timer is stopped first so that a tick cannot start a download while the
            // connection is being closed.
            m_Timer.Enabled = false;

            // The connection is closed only if it is currently open.
            if ( m_CommTarget.m_Opened ) {
               m_CommTarget.Close();
            }

            // The subscriptions added in Shown are removed, so the target no longer holds
            // references to this closed form.
            m_CommTarget.ServiceNotifyEvent -= ServiceNotifyEventHandler;
            m_CommTarget.ServiceNotifyEvent_FileDownLoad -= ServiceNotifyEventHandler_FileDownload;

            // Runs last, after the connection is closed and the handlers are detached.
            m_CommTarget.NormalizeSaveSetting();
         }
         catch ( Exception ex ) {
            Console.WriteLine( "InstrumentsSetting.InstrumentsSetting_FormClosing():" + ex.Message + "\n" + ex.TargetSite );
         }
      }
      /// <summary>
      /// 閉じるボタン押下時
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void btnClose_Click( object sender, EventArgs e ) {
         // Ignores the click if controls were enabled or restored less than 100 ms ago.
         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }
         Close();
      }

      /// <summary>
      /// 設定操作コントロール群の有効無効制御
      /// </summary>
      /// <param name="enable">if set to <c>true</c> [enable].</param>
      private void OperationControlEnable( bool enable ) {
         // Enables or disables only the operation buttons and the auto-update box; the setting
         // controls themselves are not touched.
         chkbxAutoUpdate.Enabled = enable;
         btnFileLoad.Enabled = enable;
         btnFileSave.Enabled = enable;
         btnRecieveSetting.Enabled = enable;
         btnSendSetting.Enabled = enable;
         btnClose.Enabled = enable;
         // Every enable change restarts the 100 ms click guard, which includes re-enabling.
         m_EnabledTime = DateTime.Now;
      }

      /// <summary>
      /// Returns false while no more than 100 ms have passed since m_EnabledTime. For example, with
      /// controls enabled at t=0, a click at t=80 ms gives 80 &lt;= 100 and is rejected; a click at
      /// t=150 ms passes. A click at exactly 100 ms is also rejected.
      /// </summary>
      private bool EnabledTimeSpanCheck() {
         bool rslt = true;

         TimeSpan sw_interval = TimeSpan.FromMilliseconds(100);
         if ((DateTime.Now - m_EnabledTime)<= sw_interval ) {
            rslt = false;
         }
         return rslt;
      }

      /// <summary>
      /// 設定コントロール群の有効無効制御
      /// </summary>
      /// <param name="enable">if set to <c>true</c> [enable].</param>
      private void SettingControlEnable( bool enable ) {
         // Disables the whole form, including all its child controls.
         this.Enabled = enable;
         // Pending messages are pumped twice, around a 50 ms pause, so the new enable state is
         // processed and painted before the long synchronous work that follows.
         Application.DoEvents();
         System.Threading.Thread.Sleep( 50 );
         Application.DoEvents();
         // Restarts the click guard, so clicks right after re-enabling are ignored.
         m_EnabledTime = DateTime.Now;
      }

      /// <summary>
      /// 設定コントロールの有効無効制御復帰
      /// </summary>
      private void SettingControlRestore(bool update_status=false) {
         // Nothing is restored if the target or its item array is null, but the form is still
         // updated and the guard timestamp is still reset.
         if ( m_CommTarget != null ) {
            CSettingItems[] setting_items = m_CommTarget.m_SettingItems;
            if ( setting_items != null ) {
               if ( update_status == true ) {
                  // An IndexOf result of 0 means the model name starts with "PW6001"; only in that
                  // case is the target cast to CPw6001.
                  if ( m_CommTarget.m_IdnData.ModelName.IndexOf( "PW6001" ) == 0 ) {
                     ((CPw6001)m_CommTarget).SettingFlag = true; // 設定フラグを立てて、各アイテムの再計算を抑制する
                     // Runs between setting the flag to true and back to false, so the flag is
                     // raised only for the duration of this update.
                     m_CommTarget.UpdateSettingControls();
                     ((CPw6001)m_CommTarget).SettingFlag = false;
                  } else {
                     // For other models, the controls are updated without any flag.
                     m_CommTarget.UpdateSettingControls();
                  }
               }
               // Each group's enable status is restored on every call, whether or not
               // update_status is set.
               foreach ( CSettingItems items in setting_items ) {
                  items.RestoreControlEnableStatus();
               }
            }
         }
         // Update paints any invalidated areas synchronously, so the restored states show at once.
         this.Update();
         // Stamps the end of the restore, so the click guard counts from here.
         m_EnabledTime = DateTime.Now;
      }

      /// <summary>
      /// 受信ボタン押下時
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void btnRecieveSetting_Click(
         object sender, 
         EventArgs e 
         ) {

         // Ignores clicks within 100 ms of the last enable change.
         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }


         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // The whole form is disabled while the full download runs on the UI thread.
         SettingControlEnable( false );
         // 測定値の取得処理を一時的に停止する
         bool bPW_CommTargetTimerEnable = m_Timer.Enabled;
         // The current timer state is saved and the timer stopped, so a tab refresh cannot
         // interleave with the full download; the saved state is put back afterwards.
         m_Timer.Enabled = false;

         // On failure, DownloadSetting shows its own error box. Its result is not checked here,
         // and the same re-enable path runs either way.
         DownloadSetting();

         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // 測定値の取得処理を再開する
         m_Timer.Enabled = bPW_CommTargetTimerEnable;
         // The form is re-enabled before the restore, so each group's enable status is reapplied
         // after the form-level enable.
         SettingControlEnable( true );

         // 登録されている設定関連項目を再帰検索する
         SettingControlRestore(false);

         // A full repaint after the form-level enable change.
         this.Refresh();

         // Cursorを元に戻す
         this.Cursor = Cursors.Default;
      }

      /// <summary>
      /// 設定ボタン押下時
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void btnSendSetting_Click(
         object sender,
         EventArgs e
         ) {

         // Ignores clicks within 100 ms of the last enable change.
         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }

         // Integ中は設定をしない
         if ( m_CommTarget.IntegState != CCommTarget.INTEG_STATE.OFF ) {

            // Sending is refused while the target's integration state is anything other than OFF;
            // the timer and controls are not touched in that case.
            MessageBox.Show(
               Resources.IDS_INTEGRATING,
               Resources.IDS_CANNOT_SEND,
               MessageBoxButtons.OK,
               MessageBoxIcon.Error
               );
            return;
         }

         // HoldかHold解除直後の場合は設定をしない
         if ( m_CommTarget.HoldState != CCommTarget.HOLD_STATE.OFF 
           && m_CommTarget.HoldState != CCommTarget.HOLD_STATE.POST_HOLD_RELEASE ) {

            // Sending is allowed only when the hold state is OFF or POST_HOLD_RELEASE; every other
            // hold state is refused with an error box.
            MessageBox.Show(
               Resources.IDS_HOLDING,
               Resources.IDS_CANNOT_SEND,
               MessageBoxButtons.OK,
               MessageBoxIcon.Error
               );
            return;
         }
         // 測定値の取得処理を一時的に停止する
         bool timer_enable = m_Timer.Enabled;
         // The timer is stopped for the upload and read-back, and its earlier state is restored
         // afterwards.
         m_Timer.Enabled = false;

         // The buttons are disabled before the upload; the whole form is disabled only after the
         // upload returns.
         OperationControlEnable( false );

         // 設定情報の送信
         bool bResult = UploadSetting();
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // The form stays disabled both for the optional read-back and for the one-second wait.
         SettingControlEnable( false );

         // The settings are read back only after a successful upload, with a one-second pause
         // first. On failure, UploadSetting has already shown its error and nothing is read back.
         if ( bResult == true ) {
            // Cursorを待機状態にする
            this.Cursor = Cursors.WaitCursor;
            // １秒待機
            Thread.Sleep( 1000 );

            // 設定情報を一旦受信する
            DownloadSetting();
         }
         // 測定値の取得処理を再開する
         m_Timer.Enabled = timer_enable;
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // Re-enabling runs in this order: the form first, then each group's status is restored,
         // then the buttons. That way the buttons' re-enable sets m_EnabledTime last.
         SettingControlEnable( true );
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // 登録されている設定関連項目を再帰検索する
         SettingControlRestore(false);
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // Because this resets m_EnabledTime, clicks in the 100 ms after the whole send sequence
         // are ignored.
         OperationControlEnable( true );
         // Cursorを待機状態にする
         this.Cursor = Cursors.WaitCursor;
         // Repaints once, after all the enable changes above.
         this.Refresh();
         // Cursorを元に戻す
         this.Cursor = Cursors.Default;
      }

      /// <summary>
      /// Saves the target's current settings to a file the user picks; the timer is paused only
      /// while the dialog and the save run.
      /// </summary>
      private void btnFileSave_Click( object sender, EventArgs e ) {

         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }


         // 測定値の取得処理を一時的に停止する
         bool bWorkimer = m_Timer.Enabled;
         m_Timer.Enabled = false;
         // The fixed default name is used only when there is no target; otherwise it is replaced
         // below.
         SaveFileDialog sfd = new SaveFileDialog();
         sfd.FileName = "PW333xSetting.txt";

         if ( m_CommTarget != null ) {
            // The name is built as the model name, then "_" plus the options if they are not
            // blank, then "Setting.txt". For example, model "PW6001" with options "X" gives
            // "PW6001_XSetting.txt", and with blank options gives "PW6001Setting.txt".
            string options = m_CommTarget.m_IdnData.OptionString;
            sfd.FileName = m_CommTarget.m_IdnData.ModelName;
            if ( !string.IsNullOrWhiteSpace( options ) ) {
               sfd.FileName += "_" + options;
            }

            sfd.FileName += "Setting.txt";
         }

         //[ﾌｧｲﾙの種類]に表示される選択肢を指定する
         //指定しないとすべてのファイルが表示される
         sfd.Filter = "Text files (*.txt)|*.txt|Binary files (*.bin)|*.bin|All files (*.*)|*.*";
         // If the dialog is cancelled, nothing is saved, but the timer is still restored.
         if ( sfd.ShowDialog() == DialogResult.OK ) {
            // SaveSetting returns false both on a false result and on an exception, and both cases
            // show the same error box.
            if ( SaveSetting( sfd.FileName ) == false ) {
               MessageBox.Show(
                  Resources.IDS_FILE_SAVE_FAIL,
                  Resources.IDS_ERROR,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error
                  );
            }
         }
         // 測定値の取得処理を再開する
         m_Timer.Enabled = bWorkimer;
      }

      /// <summary>
      /// Loads settings from a file into the target, then recomputes and restores all setting
      /// controls.
      /// </summary>
      private void btnFileLoad_Click( object sender, EventArgs e ) {

         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }

         // 測定値の取得処理を一時的に停止する
         bool bWorkimer = m_Timer.Enabled;
         m_Timer.Enabled = false;

         OpenFileDialog ofd = new OpenFileDialog();
         //[ファイルの種類]に表示される選択肢を指定する
         ofd.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
         if ( ofd.ShowDialog() == DialogResult.OK ) {
            // Painting is turned off around the load and turned back on before Refresh and before
            // any error box, so the box appears over a painted form.
            SendMessage( new HandleRef( this, this.Handle ), WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero );
            bool loaded = LoadSetting( ofd.FileName );
            SendMessage( new HandleRef( this, this.Handle ), WM_SETREDRAW, new IntPtr( 1 ), IntPtr.Zero );
            this.Refresh();
            // On failure, the error box shows the file name as its message.
            if ( loaded == false ) {
               MessageBox.Show(
                  ofd.FileName,
                  Resources.IDS_ERROR,
                  MessageBoxButtons.OK,
                  MessageBoxIcon.Error
                  );
            }
         }
         // 測定値の取得処理を再開する
         m_Timer.Enabled = bWorkimer;

         // 登録されている設定関連項目を再帰検索する
         bool update_status = true;
         // With update_status true, the controls are recomputed from the target. This runs even if
         // the dialog was cancelled or the load failed.
         SettingControlRestore(update_status);
      }

      /// <summary>
      /// タイトルバーのテキスト書き換えメソッド
      /// </summary>
      private void SetTitleBar( bool isBooting = false ) {
         // Any exception is logged and the title is left as it was.
         try {
            if ( m_CommTarget != null ) {
               // Everything from the first '<' onward is removed before the new suffix is added,
               // so calls never stack suffixes. For example, "Title<old>" becomes "Title<new>". A
               // '<' in the base title would also be cut.
               if ( isBooting ) {
                  int dul_str_start_pos = Text.IndexOf( '<' );
                  if ( 0 <= dul_str_start_pos ) {
                     Text = Text.Remove( dul_str_start_pos );
                  }
                  Text += "<" + Resources.IDS_BOOTING_SETTING + ">";
               } else {
                  int dul_str_start_pos = Text.IndexOf( '<' );
                  if ( 0 <= dul_str_start_pos ) {
                     Text = Text.Remove( dul_str_start_pos );
                  }
                  // After building, the suffix is the target's information string in place of the
                  // booting text.
                  Text += "<" + m_CommTarget.m_InformationString + ">";
               }
            }
         }
         catch ( Exception e ) {
            Console.WriteLine( "InstrumentsSetting.SetTitleBar():" + e.Message + "\n" + e.TargetSite );
         }
      }

      /// <summary>
      /// 設定画面の構築処理
      /// </summary>
      private void BuildSettingScreen() {
         // Any exception is logged. The finally block always resumes layout and resets the cursor,
         // including on the early null-target return.
         try {
            // Removes every page, including the designer-made ones, so only pages built from the
            // setting groups remain.
            ClearSettingScreen();


            if ( m_CommTarget == null ) {
               return;
            }

            // Cursorを待機状態にする
            this.Cursor = Cursors.WaitCursor;

            // レイアウト一時停止
            this.SuspendLayout();
            // タイトルバーの表示
            SetTitleBar( true );

            // Groups are visited in id order. tab_page_num counts only the pages actually added,
            // so it stays equal to the index of the page being built.
            int group_num = m_CommTarget.SettingGroupNum;
            int tab_page_num = 0;    // 表示ページ数
            for ( int group_id = 0; group_id < group_num; group_id++ ) {

               CSettingItems group = m_CommTarget.m_SettingItems[group_id]; // 群の取得

               // タブページ群の登録を行う
               if ( 0 < group.ItemNum ) { // 群に設定が紐付いている
                  // A group with no items gets no page. TabPages.Add(string) creates a page with
                  // the group's label as its text.
                  tabconInstrumentSetting.TabPages.Add( group.m_TabLabel );
                  TabPage tab_page = tabconInstrumentSetting.TabPages[tab_page_num];
                  tabconInstrumentSetting.SelectedIndex = tab_page_num;

                  // Each page gets one docked panel holding every control of its group.
                  TableLayoutPanelEx tableLayoutPanel_Basic = new TableLayoutPanelEx();
                  tab_page.Controls.Add( tableLayoutPanel_Basic );
                  tableLayoutPanel_Basic.Dock = DockStyle.Fill;

                  tableLayoutPanel_Basic.AutoScroll = true;
                  tableLayoutPanel_Basic.AutoSize = false;
                  tableLayoutPanel_Basic.AutoSizeMode = AutoSizeMode.GrowOnly;
                  // Column 0 holds labels and the last column is an auto-size filler, so ColmnNum
                  // item columns plus 2. There is one row more than RowNum.
                  tableLayoutPanel_Basic.ColumnCount = group.ColmnNum + 2;
                  tableLayoutPanel_Basic.RowCount = group.RowNum + 1;
                  tableLayoutPanel_Basic.SetColumnStyle( tableLayoutPanel_Basic.ColumnCount - 1 , SizeType.AutoSize , 0 );

                  // The label column has a fixed width of 150 px.
                  tableLayoutPanel_Basic.SetColumnStyle( 0 , SizeType.Absolute , LABEL_COLMN_WIDTH );
                  // This is the label column's share of the panel's current width. If Width were
                  // 600, it would be 25%, leaving 100 − 25 − 10 = 65% to share among the item
                  // columns. A zero width would make this float division yield infinity rather
                  // than throw.
                  float label_width_percent = LABEL_COLMN_WIDTH * 100f / tableLayoutPanel_Basic.Width;
                  int columns_end = 0;
                  float columns_rserved_width_ratio = 10.0f;
                  float columns_width_ratio = 100.0f - label_width_percent - columns_rserved_width_ratio;

                  // PW6001以外は全ページ割合指定とする
                  int layout_page_num = ( m_CommTarget.m_IdnData.ModelName.IndexOf( "PW6001" ) == 0 ) ? tab_page_num : -1;
                  // The value columns are 1 through ColumnCount−2. When ColmnNum is 0, the loops
                  // below assign no column.
                  switch (layout_page_num) {
                     // Interface,表示設定, 測定設定, サーチ設定, システムステータスはスクロールバーを禁止する
                  case 1: //表示設定
                  // This fixed layout splits the width left after the label column evenly and
                  // turns scrolling off. For example, Width 600 with ColumnCount 4 gives (600 −
                  // 150) / 2 = 225 px per value column.
                  case 3: // サーチ設定
                  {
                        columns_width_ratio = ( tableLayoutPanel_Basic.Width - LABEL_COLMN_WIDTH );
                        columns_width_ratio /= ( tableLayoutPanel_Basic.ColumnCount - 2 );
                        columns_end = 1;
                        for ( ; columns_end < tableLayoutPanel_Basic.ColumnCount - 1; columns_end++ ) {
                           tableLayoutPanel_Basic.SetColumnStyle( columns_end , SizeType.Absolute , columns_width_ratio );
                        }
                        tableLayoutPanel_Basic.AutoScroll = false;
                        tableLayoutPanel_Basic.HorizontalScroll.Visible = false;
                        tableLayoutPanel_Basic.VerticalScroll.Visible = false;
                        break;
                     }
                  // These pages use the same fixed-pixel, no-scroll layout as pages 1 and 3.
                  case 2: //測定設定
                  case 10: //Interface設定
                  case 11:
                  case 12: // Data Out
                  case 13: // システムステータス
                  {
                        columns_width_ratio = ( tableLayoutPanel_Basic.Width - LABEL_COLMN_WIDTH );
                        columns_width_ratio /= ( tableLayoutPanel_Basic.ColumnCount - 2 );
                        columns_end = 1;
                        for ( ; columns_end < tableLayoutPanel_Basic.ColumnCount - 1; columns_end++ ) {
                           tableLayoutPanel_Basic.SetColumnStyle( columns_end , SizeType.Absolute , columns_width_ratio );
                        }
                        tableLayoutPanel_Basic.AutoScroll = false;
                        tableLayoutPanel_Basic.HorizontalScroll.Visible = false;
                        tableLayoutPanel_Basic.VerticalScroll.Visible = false;
                        break;
                     }
                  default: {
                        // The remaining percent is split evenly. For example, 65% over 2 value
                        // columns gives 32.5% each, and scrollbars stay available.
                        columns_width_ratio /= ( tableLayoutPanel_Basic.ColumnCount - 2 );
                        columns_end = 1;
                        for ( ; columns_end < tableLayoutPanel_Basic.ColumnCount - 1; columns_end++ ) {
                           tableLayoutPanel_Basic.SetColumnStyle( columns_end , SizeType.Percent , columns_width_ratio );
                        }
                        tableLayoutPanel_Basic.AutoScroll = true;
                        tableLayoutPanel_Basic.HorizontalScroll.Visible = true;
                        tableLayoutPanel_Basic.VerticalScroll.Visible = true;
                        break;
                     }
                  }



                  // Incremented only after the layout switch, because the switch needs the index
                  // of the page being built.
                  tab_page_num++;

                  // RegistControl returns how many rows it used, and the running total gives the
                  // next item's starting row. For example, an item using 2 rows at row 0 makes the
                  // next item start at row 2. Null items are skipped and take no rows.
                  int row_num = 0;
                  int item_end = group.ItemNum;
                  for ( int item_id = 0; item_id < item_end; item_id++ ) {
                     CSettingItem item = group.m_Items[ item_id ];
                     if ( item == null ) {
                        continue;
                     }
                     row_num += item.RegistControl( tableLayoutPanel_Basic , row_num );
                  }
               }
            }
            // Leaves the first page selected. The caller may then select another page.
            tabconInstrumentSetting.SelectedIndex = 0;
            // タイトルバーの表示
            SetTitleBar( false );
         }
         catch ( Exception e ) {
            Console.WriteLine( "InstrumentsSetting.BuildSettingScreen():" + e.Message + "\n" + e.TargetSite );
         }
         finally {
            // レイアウト再開
            this.ResumeLayout( false );

            // Cursorを元に戻す
            this.Cursor = Cursors.Default;
         }
      }

      /// <summary>
      /// The only removal of pages; it does not clear the target's setting items.
      /// </summary>
      private void ClearSettingScreen() {
         tabconInstrumentSetting.TabPages.Clear();
      }

      /// <summary>
      /// Setting情報の取得メソッド
      /// </summary>
      private bool DownloadSetting() {
         // Returns false and shows the receive-error box when there is no target, when the target
         // reports failure, or when an exception occurs. The box is shown from finally, so it
         // appears in all three cases.
         bool bResult = false;
         try {
            if ( m_CommTarget != null ) {
               // Cursorを待機状態にする
               this.Cursor = Cursors.WaitCursor;
               // -1 is passed for a full download; the timer tick instead passes a single tab
               // index.
               bResult = m_CommTarget.DownloadSetting( -1 );
            }
         }
         catch ( Exception ec ) {
            Console.WriteLine( "InstrumentsSetting.LoadSetting():" + ec.Message + "\n" + ec.TargetSite );
         }
         finally {
            // Cursorを元に戻す
            this.Cursor = Cursors.Default;
            if ( bResult == false ) {

               MessageBox.Show(
                  Resources.IDS_FAIL_RCV_SETTING ,
                  Resources.IDS_ERROR ,
                  MessageBoxButtons.OK ,
                  MessageBoxIcon.Error
                  );
            }
         }

         return bResult;
      }

      /// <summary>
      /// Mirrors DownloadSetting: any failure, a missing target included, shows the send-error box
      /// from finally and returns false.
      /// </summary>
      private bool UploadSetting() {
         bool bResult = false;
         try {
            if ( m_CommTarget != null ) {
               // Cursorを待機状態にする
               this.Cursor = Cursors.WaitCursor;
               bResult = m_CommTarget.UploadSetting();
            }
         }
         catch ( Exception ec ) {
            Console.WriteLine( "InstrumentsSetting.LoadSetting():" + ec.Message + "\n" + ec.TargetSite );
         }
         finally {
            // Cursorを元に戻す
            this.Cursor = Cursors.Default;
            if ( bResult == false ) {

               MessageBox.Show(
                  Resources.IDS_FAIL_SND_SETTING ,
                  Resources.IDS_ERROR ,
                  MessageBoxButtons.OK ,
                  MessageBoxIcon.Error
                  );
            }
         }

         return bResult;
      }
      /// <summary>
      /// Settingのﾌｧｲﾙ保存処理 
      /// </summary>
      private bool SaveSetting( string file_name ) {
         // Shows no message itself; the caller reports a false result.
         bool bResult = false;
         try {
            if ( m_CommTarget != null ) {
               bResult = m_CommTarget.SaveSettingFile( file_name );
            }
         }
         catch ( Exception ec ) {
            Console.WriteLine( "InstrumentsSetting.SaveSetting():" + ec.Message + "\n" + ec.TargetSite );
         }

         return bResult;
      }

      /// <summary>
      /// 設定ファイルの読込処理
      /// </summary>
      private bool LoadSetting( string file_name ) {
         // Returns false if there is no target or on an exception; the caller shows the error box.
         bool flg_result = false;

         try {
            if ( m_CommTarget != null ) {
               flg_result = m_CommTarget.LoadSettingFile( file_name );
            }
         }
         catch ( Exception ec ) {
            Console.WriteLine( "InstrumentsSetting.LoadSetting():" + ec.Message + "\n" + ec.TargetSite );
         }

         return flg_result;
      }
      /// <summary>
      /// Form全体にわたるタイマ処理
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void m_Timer_Tick( object sender, EventArgs e ) {
         // Refreshes only the selected tab's settings on each tick.
         if ( m_CommTarget != null ) {
            int tab_index = tabconInstrumentSetting.SelectedIndex;

            bool bltGetOnlyTab = true;
            // The timer is stopped for the duration of the synchronous download, so ticks cannot
            // pile up.
            m_Timer.Enabled = false;

            m_CommTarget.DownloadSetting( tab_index, bltGetOnlyTab );

            // The timer is re-armed from the checkbox, so unchecking it during a download stops
            // further ticks.
            m_Timer.Enabled = chkbxAutoUpdate.Checked;
         }
      }

      /// <summary>
      /// 自動更新チェックボックス
      /// </summary>
      /// <param name="sender">The source of the event.</param>
      /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
      private void chkbxAutoUpdate_CheckedChanged( object sender , EventArgs e ) {
         CheckBox chk = (CheckBox)sender;

         // The same 500 ms interval that the designer sets; the timer runs exactly while the box
         // is checked.
         int meas_interval = 500;
         m_Timer.Interval = meas_interval;
         m_Timer.Enabled = chk.Checked;


      }
      /// <summary>
      /// The designer sets AutoCheck to false, so the box toggles only here and only once the 100
      /// ms click guard has passed. The toggle then raises CheckedChanged, which starts or stops
      /// the timer.
      /// </summary>
      private void chkbxAutoUpdate_Click( object sender , EventArgs e ) {
         CheckBox chk = (CheckBox)sender;

         if ( EnabledTimeSpanCheck() == false ) {
            return;
         }
         chk.Checked = !chk.Checked;
      }
      #endregion
      #region デバイス通知メソッド

      /// <summary>
      /// 立ち上げ
      /// </summary>
      /// <param name="sender"></param>
      private void ServiceNotifyEventHandler( object sender ) {
         // The target may raise this from another thread. Invoke runs the dialog on the UI thread
         // and blocks the caller until the dialog closes; any exception is logged.
         try {
            if ( this.InvokeRequired == true ) {
               this.Invoke( new DialogDispDelegate( DialogDisplayHandler ) );
            } else {
               DialogDisplayHandler();
            }
         }
         catch ( Exception ex ) {
            System.Console.WriteLine( "InstrumentsSetting:ServiceNotifyEventHandler() " + ex.Message );
         }
      }
      /// <summary>
      /// Shows a modal item-setting dialog sized to the target's item width and at most 1000 px
      /// tall. If the user presses OK, the dialog's target settings are copied back.
      /// </summary>
      private void DialogDisplayHandler() {


         if ( m_CommTarget != null ) {
            int item_width = m_CommTarget.WidthOfSaveItemSetting;

            // PW6001 targets get CsvSaveMeasItemSetting; all other targets get SaveItemSetting,
            // which is told it was opened from this form.
            if ( m_CommTarget is CPw6001 ) {

               CsvSaveMeasItemSetting csv = new CsvSaveMeasItemSetting( m_CommTarget );
               csv.MaximumSize = new Size( item_width, 1000 );
               csv.Width = item_width;

               if ( csv.ShowDialog( this ) == DialogResult.OK ) {

                  m_CommTarget.CopyCSVSaveSetting( csv.m_CommTarget );

               }
               // A form shown with ShowDialog is not disposed when it closes, so it is disposed
               // here explicitly.
               csv.Dispose();
            } else {
               bool called_by_instrument_setting = true;
               SaveItemSetting csv = new SaveItemSetting( m_CommTarget, called_by_instrument_setting );
               csv.MaximumSize = new Size( item_width, 1000 );
               csv.Width = item_width;

               if ( csv.ShowDialog( this ) == DialogResult.OK ) {

                  m_CommTarget.CopyCSVSaveSetting( csv.m_CommTarget );
               }
               csv.Dispose();
            }
         }
      }

      /// <summary>
      /// 立ち上げ
      /// </summary>
      /// <param name="sender"></param>
      private void ServiceNotifyEventHandler_FileDownload( object sender ) {
         // Same marshalling as ServiceNotifyEventHandler, but opens the file-download dialog
         // instead.
         try {
            if ( this.InvokeRequired == true ) {
               this.Invoke( new DialogDispDelegate( FileDownloadDialogDisplayHandler ) );
            } else {
               FileDownloadDialogDisplayHandler();
            }
         }
         catch ( Exception ex ) {
            System.Console.WriteLine( "InstrumentsSetting:ServiceNotifyEventHandler_FileDownload() " + ex.Message );
         }
      }
      /// <summary>
      /// Opens the file-download dialog for the target, modal and owned by this form, at 650 px
      /// wide and at most 650×400.
      /// </summary>
      private void FileDownloadDialogDisplayHandler() {
         // 規定のアイテム幅
         if ( m_CommTarget != null ) {
            FileDownLoad fd = new FileDownLoad( m_CommTarget );
            fd.MaximumSize = new Size( 650, 400);
            fd.Width = 650;

            fd.ShowDialog( this );
         }
      }
      #endregion
   }
}
