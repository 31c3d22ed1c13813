namespace PW_Communicator {
   partial class InstrumentsSetting {
      /// <summary>
      /// 必要なデザイナー変数です。
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// 使用中のリソースをすべてクリーンアップします。
      /// </summary>
      /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
      protected override void Dispose( bool disposing ) {
         if ( disposing && ( components != null ) ) {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      #region Windows フォーム デザイナーで生成されたコード

      /// <summary>
      /// デザイナー サポートに必要なメソッドです。
      /// </summary>
      private void InitializeComponent() {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( InstrumentsSetting ) );
         this.tableLayoutPanel_InstumentSetting = new System.Windows.Forms.TableLayoutPanel();
         this.tabconInstrumentSetting = new System.Windows.Forms.TabControl();
         this.tabInputSetting = new System.Windows.Forms.TabPage();
         this.tableLayoutPanel_InputSetting = new System.Windows.Forms.TableLayoutPanel();
         this.lblCh1 = new System.Windows.Forms.Label();
         this.lblCh2 = new System.Windows.Forms.Label();
         this.lblCh3 = new System.Windows.Forms.Label();
         this.lblWiring = new System.Windows.Forms.Label();
         this.cmbbxWiring = new System.Windows.Forms.ComboBox();
         this.lblSyncSource = new System.Windows.Forms.Label();
         this.lblVolageRange = new System.Windows.Forms.Label();
         this.cmbbxSyncSource1 = new System.Windows.Forms.ComboBox();
         this.cmbSyncSource2 = new System.Windows.Forms.ComboBox();
         this.cmbSyncSource3 = new System.Windows.Forms.ComboBox();
         this.cmbbxVoltRange1 = new System.Windows.Forms.ComboBox();
         this.cmbbxVoltRange2 = new System.Windows.Forms.ComboBox();
         this.cmbbxVoltRange = new System.Windows.Forms.ComboBox();
         this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
         this.tabMeasureSetting = new System.Windows.Forms.TabPage();
         this.tabInterface = new System.Windows.Forms.TabPage();
         this.tabOutput = new System.Windows.Forms.TabPage();
         this.gpbxFile = new System.Windows.Forms.GroupBox();
         this.btnFileSave = new System.Windows.Forms.Button();
         this.btnFileLoad = new System.Windows.Forms.Button();
         this.btnClose = new System.Windows.Forms.Button();
         this.grpComm = new System.Windows.Forms.GroupBox();
         this.btnSendSetting = new System.Windows.Forms.Button();
         this.btnRecieveSetting = new System.Windows.Forms.Button();
         this.chkbxAutoUpdate = new System.Windows.Forms.CheckBox();
         this.m_Timer = new System.Windows.Forms.Timer( this.components );
         this.tableLayoutPanel_InstumentSetting.SuspendLayout();
         this.tabconInstrumentSetting.SuspendLayout();
         this.tabInputSetting.SuspendLayout();
         this.tableLayoutPanel_InputSetting.SuspendLayout();
         ( (System.ComponentModel.ISupportInitialize)( this.numericUpDown1 ) ).BeginInit();
         this.gpbxFile.SuspendLayout();
         this.grpComm.SuspendLayout();
         this.SuspendLayout();
         // 
         // tableLayoutPanel_InstumentSetting
         // 
         resources.ApplyResources( this.tableLayoutPanel_InstumentSetting, "tableLayoutPanel_InstumentSetting" );
         this.tableLayoutPanel_InstumentSetting.Controls.Add( this.tabconInstrumentSetting, 0, 0 );
         this.tableLayoutPanel_InstumentSetting.Controls.Add( this.gpbxFile, 0, 1 );
         this.tableLayoutPanel_InstumentSetting.Controls.Add( this.btnClose, 3, 2 );
         this.tableLayoutPanel_InstumentSetting.Controls.Add( this.grpComm, 2, 1 );
         this.tableLayoutPanel_InstumentSetting.Controls.Add( this.chkbxAutoUpdate, 0, 2 );
         this.tableLayoutPanel_InstumentSetting.Name = "tableLayoutPanel_InstumentSetting";
         // 
         // tabconInstrumentSetting
         // 
         this.tableLayoutPanel_InstumentSetting.SetColumnSpan( this.tabconInstrumentSetting, 4 );
         this.tabconInstrumentSetting.Controls.Add( this.tabInputSetting );
         this.tabconInstrumentSetting.Controls.Add( this.tabMeasureSetting );
         this.tabconInstrumentSetting.Controls.Add( this.tabInterface );
         this.tabconInstrumentSetting.Controls.Add( this.tabOutput );
         resources.ApplyResources( this.tabconInstrumentSetting, "tabconInstrumentSetting" );
         this.tabconInstrumentSetting.Name = "tabconInstrumentSetting";
         this.tabconInstrumentSetting.SelectedIndex = 0;
         // 
         // tabInputSetting
         // 
         this.tabInputSetting.Controls.Add( this.tableLayoutPanel_InputSetting );
         resources.ApplyResources( this.tabInputSetting, "tabInputSetting" );
         this.tabInputSetting.Name = "tabInputSetting";
         this.tabInputSetting.UseVisualStyleBackColor = true;
         // 
         // tableLayoutPanel_InputSetting
         // 
         resources.ApplyResources( this.tableLayoutPanel_InputSetting, "tableLayoutPanel_InputSetting" );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblCh1, 1, 0 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblCh2, 2, 0 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblCh3, 3, 0 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblWiring, 0, 1 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbbxWiring, 1, 1 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblSyncSource, 0, 2 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.lblVolageRange, 0, 3 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbbxSyncSource1, 1, 2 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbSyncSource2, 2, 2 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbSyncSource3, 3, 2 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbbxVoltRange1, 1, 3 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbbxVoltRange2, 2, 3 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.cmbbxVoltRange, 3, 3 );
         this.tableLayoutPanel_InputSetting.Controls.Add( this.numericUpDown1, 3, 5 );
         this.tableLayoutPanel_InputSetting.Name = "tableLayoutPanel_InputSetting";
         // 
         // lblCh1
         // 
         resources.ApplyResources( this.lblCh1, "lblCh1" );
         this.lblCh1.Name = "lblCh1";
         // 
         // lblCh2
         // 
         resources.ApplyResources( this.lblCh2, "lblCh2" );
         this.lblCh2.Name = "lblCh2";
         // 
         // lblCh3
         // 
         resources.ApplyResources( this.lblCh3, "lblCh3" );
         this.lblCh3.Name = "lblCh3";
         // 
         // lblWiring
         // 
         resources.ApplyResources( this.lblWiring, "lblWiring" );
         this.lblWiring.Name = "lblWiring";
         // 
         // cmbbxWiring
         // 
         this.tableLayoutPanel_InputSetting.SetColumnSpan( this.cmbbxWiring, 3 );
         resources.ApplyResources( this.cmbbxWiring, "cmbbxWiring" );
         this.cmbbxWiring.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbbxWiring.FormattingEnabled = true;
         this.cmbbxWiring.Items.AddRange( new object[] {
            resources.GetString( "cmbbxWiring.Items" )} );
         this.cmbbxWiring.Name = "cmbbxWiring";
         // 
         // lblSyncSource
         // 
         resources.ApplyResources( this.lblSyncSource, "lblSyncSource" );
         this.lblSyncSource.Name = "lblSyncSource";
         // 
         // lblVolageRange
         // 
         resources.ApplyResources( this.lblVolageRange, "lblVolageRange" );
         this.lblVolageRange.Name = "lblVolageRange";
         // 
         // cmbbxSyncSource1
         // 
         resources.ApplyResources( this.cmbbxSyncSource1, "cmbbxSyncSource1" );
         this.cmbbxSyncSource1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbbxSyncSource1.FormattingEnabled = true;
         this.cmbbxSyncSource1.Items.AddRange( new object[] {
            resources.GetString( "cmbbxSyncSource1.Items" ),
            resources.GetString( "cmbbxSyncSource1.Items1" ),
            resources.GetString( "cmbbxSyncSource1.Items2" ),
            resources.GetString( "cmbbxSyncSource1.Items3" ),
            resources.GetString( "cmbbxSyncSource1.Items4" ),
            resources.GetString( "cmbbxSyncSource1.Items5" ),
            resources.GetString( "cmbbxSyncSource1.Items6" )} );
         this.cmbbxSyncSource1.Name = "cmbbxSyncSource1";
         // 
         // cmbSyncSource2
         // 
         resources.ApplyResources( this.cmbSyncSource2, "cmbSyncSource2" );
         this.cmbSyncSource2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbSyncSource2.FormattingEnabled = true;
         this.cmbSyncSource2.Items.AddRange( new object[] {
            resources.GetString( "cmbSyncSource2.Items" ),
            resources.GetString( "cmbSyncSource2.Items1" ),
            resources.GetString( "cmbSyncSource2.Items2" ),
            resources.GetString( "cmbSyncSource2.Items3" ),
            resources.GetString( "cmbSyncSource2.Items4" ),
            resources.GetString( "cmbSyncSource2.Items5" ),
            resources.GetString( "cmbSyncSource2.Items6" )} );
         this.cmbSyncSource2.Name = "cmbSyncSource2";
         // 
         // cmbSyncSource3
         // 
         resources.ApplyResources( this.cmbSyncSource3, "cmbSyncSource3" );
         this.cmbSyncSource3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbSyncSource3.FormattingEnabled = true;
         this.cmbSyncSource3.Items.AddRange( new object[] {
            resources.GetString( "cmbSyncSource3.Items" ),
            resources.GetString( "cmbSyncSource3.Items1" ),
            resources.GetString( "cmbSyncSource3.Items2" ),
            resources.GetString( "cmbSyncSource3.Items3" ),
            resources.GetString( "cmbSyncSource3.Items4" ),
            resources.GetString( "cmbSyncSource3.Items5" ),
            resources.GetString( "cmbSyncSource3.Items6" )} );
         this.cmbSyncSource3.Name = "cmbSyncSource3";
         // 
         // cmbbxVoltRange1
         // 
         this.cmbbxVoltRange1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbbxVoltRange1.FormattingEnabled = true;
         this.cmbbxVoltRange1.Items.AddRange( new object[] {
            resources.GetString( "cmbbxVoltRange1.Items" ),
            resources.GetString( "cmbbxVoltRange1.Items1" ),
            resources.GetString( "cmbbxVoltRange1.Items2" ),
            resources.GetString( "cmbbxVoltRange1.Items3" ),
            resources.GetString( "cmbbxVoltRange1.Items4" ),
            resources.GetString( "cmbbxVoltRange1.Items5" ),
            resources.GetString( "cmbbxVoltRange1.Items6" ),
            resources.GetString( "cmbbxVoltRange1.Items7" )} );
         resources.ApplyResources( this.cmbbxVoltRange1, "cmbbxVoltRange1" );
         this.cmbbxVoltRange1.Name = "cmbbxVoltRange1";
         // 
         // cmbbxVoltRange2
         // 
         this.cmbbxVoltRange2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbbxVoltRange2.FormattingEnabled = true;
         this.cmbbxVoltRange2.Items.AddRange( new object[] {
            resources.GetString( "cmbbxVoltRange2.Items" ),
            resources.GetString( "cmbbxVoltRange2.Items1" ),
            resources.GetString( "cmbbxVoltRange2.Items2" ),
            resources.GetString( "cmbbxVoltRange2.Items3" ),
            resources.GetString( "cmbbxVoltRange2.Items4" ),
            resources.GetString( "cmbbxVoltRange2.Items5" ),
            resources.GetString( "cmbbxVoltRange2.Items6" ),
            resources.GetString( "cmbbxVoltRange2.Items7" )} );
         resources.ApplyResources( this.cmbbxVoltRange2, "cmbbxVoltRange2" );
         this.cmbbxVoltRange2.Name = "cmbbxVoltRange2";
         // 
         // cmbbxVoltRange
         // 
         this.cmbbxVoltRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbbxVoltRange.FormattingEnabled = true;
         this.cmbbxVoltRange.Items.AddRange( new object[] {
            resources.GetString( "cmbbxVoltRange.Items" ),
            resources.GetString( "cmbbxVoltRange.Items1" ),
            resources.GetString( "cmbbxVoltRange.Items2" ),
            resources.GetString( "cmbbxVoltRange.Items3" ),
            resources.GetString( "cmbbxVoltRange.Items4" ),
            resources.GetString( "cmbbxVoltRange.Items5" ),
            resources.GetString( "cmbbxVoltRange.Items6" ),
            resources.GetString( "cmbbxVoltRange.Items7" )} );
         resources.ApplyResources( this.cmbbxVoltRange, "cmbbxVoltRange" );
         this.cmbbxVoltRange.Name = "cmbbxVoltRange";
         // 
         // numericUpDown1
         // 
         resources.ApplyResources( this.numericUpDown1, "numericUpDown1" );
         this.numericUpDown1.Name = "numericUpDown1";
         // 
         // tabMeasureSetting
         // 
         resources.ApplyResources( this.tabMeasureSetting, "tabMeasureSetting" );
         this.tabMeasureSetting.Name = "tabMeasureSetting";
         this.tabMeasureSetting.UseVisualStyleBackColor = true;
         // 
         // tabInterface
         // 
         resources.ApplyResources( this.tabInterface, "tabInterface" );
         this.tabInterface.Name = "tabInterface";
         this.tabInterface.UseVisualStyleBackColor = true;
         // 
         // tabOutput
         // 
         resources.ApplyResources( this.tabOutput, "tabOutput" );
         this.tabOutput.Name = "tabOutput";
         this.tabOutput.UseVisualStyleBackColor = true;
         // 
         // gpbxFile
         // 
         this.tableLayoutPanel_InstumentSetting.SetColumnSpan( this.gpbxFile, 2 );
         this.gpbxFile.Controls.Add( this.btnFileSave );
         this.gpbxFile.Controls.Add( this.btnFileLoad );
         resources.ApplyResources( this.gpbxFile, "gpbxFile" );
         this.gpbxFile.Name = "gpbxFile";
         this.gpbxFile.TabStop = false;
         // 
         // btnFileSave
         // 
         resources.ApplyResources( this.btnFileSave, "btnFileSave" );
         this.btnFileSave.Name = "btnFileSave";
         this.btnFileSave.UseVisualStyleBackColor = true;
         this.btnFileSave.Click += new System.EventHandler( this.btnFileSave_Click );
         // 
         // btnFileLoad
         // 
         resources.ApplyResources( this.btnFileLoad, "btnFileLoad" );
         this.btnFileLoad.Name = "btnFileLoad";
         this.btnFileLoad.UseVisualStyleBackColor = true;
         this.btnFileLoad.Click += new System.EventHandler( this.btnFileLoad_Click );
         // 
         // btnClose
         // 
         resources.ApplyResources( this.btnClose, "btnClose" );
         this.btnClose.Name = "btnClose";
         this.btnClose.UseVisualStyleBackColor = true;
         this.btnClose.Click += new System.EventHandler( this.btnClose_Click );
         // 
         // grpComm
         // 
         this.tableLayoutPanel_InstumentSetting.SetColumnSpan( this.grpComm, 2 );
         this.grpComm.Controls.Add( this.btnSendSetting );
         this.grpComm.Controls.Add( this.btnRecieveSetting );
         resources.ApplyResources( this.grpComm, "grpComm" );
         this.grpComm.Name = "grpComm";
         this.grpComm.TabStop = false;
         // 
         // btnSendSetting
         // 
         resources.ApplyResources( this.btnSendSetting, "btnSendSetting" );
         this.btnSendSetting.Name = "btnSendSetting";
         this.btnSendSetting.UseVisualStyleBackColor = true;
         this.btnSendSetting.Click += new System.EventHandler( this.btnSendSetting_Click );
         // 
         // btnRecieveSetting
         // 
         resources.ApplyResources( this.btnRecieveSetting, "btnRecieveSetting" );
         this.btnRecieveSetting.Name = "btnRecieveSetting";
         this.btnRecieveSetting.UseVisualStyleBackColor = true;
         this.btnRecieveSetting.Click += new System.EventHandler( this.btnRecieveSetting_Click );
         // 
         // chkbxAutoUpdate
         // 
         resources.ApplyResources( this.chkbxAutoUpdate, "chkbxAutoUpdate" );
         this.chkbxAutoUpdate.AutoCheck = false;
         this.chkbxAutoUpdate.Name = "chkbxAutoUpdate";
         this.chkbxAutoUpdate.UseVisualStyleBackColor = true;
         this.chkbxAutoUpdate.CheckedChanged += new System.EventHandler( this.chkbxAutoUpdate_CheckedChanged );
         this.chkbxAutoUpdate.Click += new System.EventHandler( this.chkbxAutoUpdate_Click );
         // 
         // m_Timer
         // 
         this.m_Timer.Interval = 500;
         this.m_Timer.Tick += new System.EventHandler( this.m_Timer_Tick );
         // 
         // InstrumentsSetting
         // 
         resources.ApplyResources( this, "$this" );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add( this.tableLayoutPanel_InstumentSetting );
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "InstrumentsSetting";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.InstrumentsSetting_FormClosing );
         this.Load += new System.EventHandler( this.InstrumentsSetting_Load );
         this.Shown += new System.EventHandler( this.InstrumentsSetting_Shown );
         this.tableLayoutPanel_InstumentSetting.ResumeLayout( false );
         this.tableLayoutPanel_InstumentSetting.PerformLayout();
         this.tabconInstrumentSetting.ResumeLayout( false );
         this.tabInputSetting.ResumeLayout( false );
         this.tableLayoutPanel_InputSetting.ResumeLayout( false );
         this.tableLayoutPanel_InputSetting.PerformLayout();
         ( (System.ComponentModel.ISupportInitialize)( this.numericUpDown1 ) ).EndInit();
         this.gpbxFile.ResumeLayout( false );
         this.grpComm.ResumeLayout( false );
         this.ResumeLayout( false );

      }

      #endregion

      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_InstumentSetting;
      private System.Windows.Forms.TabControl tabconInstrumentSetting;
      private System.Windows.Forms.TabPage tabInputSetting;
      private System.Windows.Forms.TabPage tabMeasureSetting;
      private System.Windows.Forms.TabPage tabInterface;
      private System.Windows.Forms.TabPage tabOutput;
      private System.Windows.Forms.Button btnFileSave;
      private System.Windows.Forms.Button btnFileLoad;
      private System.Windows.Forms.Button btnSendSetting;
      private System.Windows.Forms.Button btnRecieveSetting;
      private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_InputSetting;
      private System.Windows.Forms.Label lblCh1;
      private System.Windows.Forms.Label lblCh2;
      private System.Windows.Forms.Label lblCh3;
      private System.Windows.Forms.Label lblWiring;
      private System.Windows.Forms.ComboBox cmbbxWiring;
      private System.Windows.Forms.Label lblSyncSource;
      private System.Windows.Forms.Label lblVolageRange;
      private System.Windows.Forms.ComboBox cmbbxSyncSource1;
      private System.Windows.Forms.ComboBox cmbSyncSource2;
      private System.Windows.Forms.ComboBox cmbSyncSource3;
      private System.Windows.Forms.ComboBox cmbbxVoltRange1;
      private System.Windows.Forms.ComboBox cmbbxVoltRange2;
      private System.Windows.Forms.ComboBox cmbbxVoltRange;
      private System.Windows.Forms.Button btnClose;
      private System.Windows.Forms.GroupBox gpbxFile;
      private System.Windows.Forms.GroupBox grpComm;
      private System.Windows.Forms.NumericUpDown numericUpDown1;
      private System.Windows.Forms.Timer m_Timer;
      private System.Windows.Forms.CheckBox chkbxAutoUpdate;
   }
}
