namespace PW_Communicator
{
    partial class CDispInstForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CDispInstForm));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea1 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend1 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series1 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series2 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series3 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series4 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series5 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series6 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea2 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend2 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series7 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series8 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series9 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series10 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series11 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series12 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.ChartArea chartArea3 = new System.Windows.Forms.DataVisualization.Charting.ChartArea();
            System.Windows.Forms.DataVisualization.Charting.Legend legend3 = new System.Windows.Forms.DataVisualization.Charting.Legend();
            System.Windows.Forms.DataVisualization.Charting.Series series13 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series14 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series15 = new System.Windows.Forms.DataVisualization.Charting.Series();
            System.Windows.Forms.DataVisualization.Charting.Series series16 = new System.Windows.Forms.DataVisualization.Charting.Series();
            this.splitContainer_DispInst = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel_DispInst = new PW_Communicator.TableLayoutPanelEx();
            this.chkbxAutoUpdate = new System.Windows.Forms.CheckBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.dgvInstNumDisp = new System.Windows.Forms.DataGridView();
            this.colmnDataName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnMeasValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colmnSetting = new System.Windows.Forms.DataGridViewButtonColumn();
            this.contextMenuStrip_RightClick = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem_AllOff = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem_Reset = new System.Windows.Forms.ToolStripMenuItem();
            this.lblDispItemNum = new System.Windows.Forms.Label();
            this.chkbxDispWave = new System.Windows.Forms.CheckBox();
            this.cmbbxDispItemNum = new System.Windows.Forms.ComboBox();
            this.checkBoxWaitTrigger = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel_Wave = new PW_Communicator.TableLayoutPanelEx();
            this.btnWaveDataSave = new System.Windows.Forms.Button();
            this.btnWaveDispUpdate = new System.Windows.Forms.Button();
            this.btnUnitWaveUpdate = new System.Windows.Forms.Button();
            this.splitContainer_WaveMotor = new System.Windows.Forms.SplitContainer();
            this.splitContainer_Wave = new System.Windows.Forms.SplitContainer();
            this.chartU = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.contextMenuStrip_Chart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.csvOutputToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveChartImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveChartImageUToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveChartImageIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveChartImageMotorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyChartImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyChartImageUToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyChartImageIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyChartImageMotorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartI = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.chartMotor = new System.Windows.Forms.DataVisualization.Charting.Chart();
            this.splitContainer_tblLayout_WaveMotor = new System.Windows.Forms.SplitContainer();
            this.splitContainer_tblLayout_Wave = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel_WaveU = new PW_Communicator.TableLayoutPanelEx();
            this.tableLayoutPanel_WaveI = new PW_Communicator.TableLayoutPanelEx();
            this.tableLayoutPanel_WaveMotor = new PW_Communicator.TableLayoutPanelEx();
            this.cmbbxPointNum = new System.Windows.Forms.ComboBox();
            this.labelWaveState = new System.Windows.Forms.Label();
            this.checkBoxAutoSave = new System.Windows.Forms.CheckBox();
            this.textBoxSaveto = new System.Windows.Forms.TextBox();
            this.comboBoxAutoBMP = new System.Windows.Forms.ComboBox();
            this.contextMenu_DispItemSel = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.saveFileDialogAuto = new System.Windows.Forms.SaveFileDialog();
            this.dataGridViewButtonColumn1 = new System.Windows.Forms.DataGridViewButtonColumn();
            this.cDispInstFormBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_DispInst)).BeginInit();
            this.splitContainer_DispInst.Panel1.SuspendLayout();
            this.splitContainer_DispInst.Panel2.SuspendLayout();
            this.splitContainer_DispInst.SuspendLayout();
            this.tableLayoutPanel_DispInst.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInstNumDisp)).BeginInit();
            this.contextMenuStrip_RightClick.SuspendLayout();
            this.tableLayoutPanel_Wave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_WaveMotor)).BeginInit();
            this.splitContainer_WaveMotor.Panel1.SuspendLayout();
            this.splitContainer_WaveMotor.Panel2.SuspendLayout();
            this.splitContainer_WaveMotor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Wave)).BeginInit();
            this.splitContainer_Wave.Panel1.SuspendLayout();
            this.splitContainer_Wave.Panel2.SuspendLayout();
            this.splitContainer_Wave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartU)).BeginInit();
            this.contextMenuStrip_Chart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chartI)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartMotor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_tblLayout_WaveMotor)).BeginInit();
            this.splitContainer_tblLayout_WaveMotor.Panel1.SuspendLayout();
            this.splitContainer_tblLayout_WaveMotor.Panel2.SuspendLayout();
            this.splitContainer_tblLayout_WaveMotor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_tblLayout_Wave)).BeginInit();
            this.splitContainer_tblLayout_Wave.Panel1.SuspendLayout();
            this.splitContainer_tblLayout_Wave.Panel2.SuspendLayout();
            this.splitContainer_tblLayout_Wave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cDispInstFormBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer_DispInst
            // 
            resources.ApplyResources(this.splitContainer_DispInst, "splitContainer_DispInst");
            this.splitContainer_DispInst.Name = "splitContainer_DispInst";
            // 
            // splitContainer_DispInst.Panel1
            // 
            this.splitContainer_DispInst.Panel1.Controls.Add(this.tableLayoutPanel_DispInst);
            // 
            // splitContainer_DispInst.Panel2
            // 
            resources.ApplyResources(this.splitContainer_DispInst.Panel2, "splitContainer_DispInst.Panel2");
            this.splitContainer_DispInst.Panel2.Controls.Add(this.tableLayoutPanel_Wave);
            // 
            // tableLayoutPanel_DispInst
            // 
            resources.ApplyResources(this.tableLayoutPanel_DispInst, "tableLayoutPanel_DispInst");
            this.tableLayoutPanel_DispInst.Controls.Add(this.chkbxAutoUpdate, 0, 0);
            this.tableLayoutPanel_DispInst.Controls.Add(this.btnUpdate, 1, 0);
            this.tableLayoutPanel_DispInst.Controls.Add(this.dgvInstNumDisp, 0, 2);
            this.tableLayoutPanel_DispInst.Controls.Add(this.lblDispItemNum, 0, 1);
            this.tableLayoutPanel_DispInst.Controls.Add(this.chkbxDispWave, 2, 0);
            this.tableLayoutPanel_DispInst.Controls.Add(this.cmbbxDispItemNum, 1, 1);
            this.tableLayoutPanel_DispInst.Controls.Add(this.checkBoxWaitTrigger, 2, 1);
            this.tableLayoutPanel_DispInst.Name = "tableLayoutPanel_DispInst";
            // 
            // chkbxAutoUpdate
            // 
            resources.ApplyResources(this.chkbxAutoUpdate, "chkbxAutoUpdate");
            this.chkbxAutoUpdate.Checked = true;
            this.chkbxAutoUpdate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkbxAutoUpdate.Name = "chkbxAutoUpdate";
            this.chkbxAutoUpdate.UseVisualStyleBackColor = true;
            this.chkbxAutoUpdate.CheckedChanged += new System.EventHandler(this.chkbxAutoUpdate_CheckedChanged);
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // dgvInstNumDisp
            // 
            this.dgvInstNumDisp.AllowUserToAddRows = false;
            this.dgvInstNumDisp.AllowUserToDeleteRows = false;
            this.dgvInstNumDisp.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvInstNumDisp.ColumnHeadersVisible = false;
            this.dgvInstNumDisp.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colmnDataName,
            this.colmnMeasValue,
            this.colmnSetting});
            this.tableLayoutPanel_DispInst.SetColumnSpan(this.dgvInstNumDisp, 3);
            this.dgvInstNumDisp.ContextMenuStrip = this.contextMenuStrip_RightClick;
            resources.ApplyResources(this.dgvInstNumDisp, "dgvInstNumDisp");
            this.dgvInstNumDisp.Name = "dgvInstNumDisp";
            this.dgvInstNumDisp.ReadOnly = true;
            this.dgvInstNumDisp.RowHeadersVisible = false;
            this.dgvInstNumDisp.RowTemplate.Height = 21;
            this.dgvInstNumDisp.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvInstNumDisp.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvInstNumDisp_CellContentClick);
            this.dgvInstNumDisp.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.dgvInstNumDisp_ColumnWidthChanged);
            this.dgvInstNumDisp.RowHeightChanged += new System.Windows.Forms.DataGridViewRowEventHandler(this.dgvInstNumDisp_RowHeightChanged);
            this.dgvInstNumDisp.Leave += new System.EventHandler(this.dgvInstNumDisp_Leave);
            // 
            // colmnDataName
            // 
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.colmnDataName.DefaultCellStyle = dataGridViewCellStyle1;
            resources.ApplyResources(this.colmnDataName, "colmnDataName");
            this.colmnDataName.Name = "colmnDataName";
            this.colmnDataName.ReadOnly = true;
            // 
            // colmnMeasValue
            // 
            this.colmnMeasValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.colmnMeasValue.DefaultCellStyle = dataGridViewCellStyle2;
            resources.ApplyResources(this.colmnMeasValue, "colmnMeasValue");
            this.colmnMeasValue.Name = "colmnMeasValue";
            this.colmnMeasValue.ReadOnly = true;
            // 
            // colmnSetting
            // 
            resources.ApplyResources(this.colmnSetting, "colmnSetting");
            this.colmnSetting.Name = "colmnSetting";
            this.colmnSetting.ReadOnly = true;
            this.colmnSetting.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colmnSetting.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.colmnSetting.Text = ">";
            // 
            // contextMenuStrip_RightClick
            // 
            this.contextMenuStrip_RightClick.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_AllOff,
            this.toolStripMenuItem_Reset});
            this.contextMenuStrip_RightClick.Name = "contextMenuStrip_RightClick";
            resources.ApplyResources(this.contextMenuStrip_RightClick, "contextMenuStrip_RightClick");
            this.contextMenuStrip_RightClick.Opened += new System.EventHandler(this.contextMenuStrip_RightClick_Opened);
            // 
            // toolStripMenuItem_AllOff
            // 
            this.toolStripMenuItem_AllOff.Name = "toolStripMenuItem_AllOff";
            resources.ApplyResources(this.toolStripMenuItem_AllOff, "toolStripMenuItem_AllOff");
            this.toolStripMenuItem_AllOff.Click += new System.EventHandler(this.toolStripMenuItem_AllOff_Click);
            // 
            // toolStripMenuItem_Reset
            // 
            this.toolStripMenuItem_Reset.Name = "toolStripMenuItem_Reset";
            resources.ApplyResources(this.toolStripMenuItem_Reset, "toolStripMenuItem_Reset");
            this.toolStripMenuItem_Reset.Click += new System.EventHandler(this.toolStripMenuItem_Reset_Click);
            // 
            // lblDispItemNum
            // 
            resources.ApplyResources(this.lblDispItemNum, "lblDispItemNum");
            this.lblDispItemNum.Name = "lblDispItemNum";
            // 
            // chkbxDispWave
            // 
            this.chkbxDispWave.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            resources.ApplyResources(this.chkbxDispWave, "chkbxDispWave");
            this.chkbxDispWave.Name = "chkbxDispWave";
            this.chkbxDispWave.UseVisualStyleBackColor = true;
            this.chkbxDispWave.CheckedChanged += new System.EventHandler(this.chkbxDispWave_CheckedChanged);
            // 
            // cmbbxDispItemNum
            // 
            resources.ApplyResources(this.cmbbxDispItemNum, "cmbbxDispItemNum");
            this.cmbbxDispItemNum.FormattingEnabled = true;
            this.cmbbxDispItemNum.Items.AddRange(new object[] {
            resources.GetString("cmbbxDispItemNum.Items"),
            resources.GetString("cmbbxDispItemNum.Items1"),
            resources.GetString("cmbbxDispItemNum.Items2"),
            resources.GetString("cmbbxDispItemNum.Items3")});
            this.cmbbxDispItemNum.Name = "cmbbxDispItemNum";
            // 
            // checkBoxWaitTrigger
            // 
            resources.ApplyResources(this.checkBoxWaitTrigger, "checkBoxWaitTrigger");
            this.checkBoxWaitTrigger.Name = "checkBoxWaitTrigger";
            this.checkBoxWaitTrigger.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel_Wave
            // 
            resources.ApplyResources(this.tableLayoutPanel_Wave, "tableLayoutPanel_Wave");
            this.tableLayoutPanel_Wave.Controls.Add(this.btnWaveDataSave, 1, 1);
            this.tableLayoutPanel_Wave.Controls.Add(this.btnWaveDispUpdate, 2, 0);
            this.tableLayoutPanel_Wave.Controls.Add(this.btnUnitWaveUpdate, 1, 0);
            this.tableLayoutPanel_Wave.Controls.Add(this.splitContainer_WaveMotor, 0, 2);
            this.tableLayoutPanel_Wave.Controls.Add(this.splitContainer_tblLayout_WaveMotor, 5, 2);
            this.tableLayoutPanel_Wave.Controls.Add(this.cmbbxPointNum, 5, 0);
            this.tableLayoutPanel_Wave.Controls.Add(this.labelWaveState, 0, 0);
            this.tableLayoutPanel_Wave.Controls.Add(this.checkBoxAutoSave, 3, 0);
            this.tableLayoutPanel_Wave.Controls.Add(this.textBoxSaveto, 2, 1);
            this.tableLayoutPanel_Wave.Controls.Add(this.comboBoxAutoBMP, 4, 0);
            this.tableLayoutPanel_Wave.Name = "tableLayoutPanel_Wave";
            // 
            // btnWaveDataSave
            // 
            resources.ApplyResources(this.btnWaveDataSave, "btnWaveDataSave");
            this.btnWaveDataSave.Name = "btnWaveDataSave";
            this.btnWaveDataSave.UseVisualStyleBackColor = true;
            this.btnWaveDataSave.Click += new System.EventHandler(this.btnWaveDataSave_Click);
            // 
            // btnWaveDispUpdate
            // 
            resources.ApplyResources(this.btnWaveDispUpdate, "btnWaveDispUpdate");
            this.btnWaveDispUpdate.Name = "btnWaveDispUpdate";
            this.btnWaveDispUpdate.UseVisualStyleBackColor = true;
            this.btnWaveDispUpdate.Click += new System.EventHandler(this.btnWaveDispUpdate_Click);
            // 
            // btnUnitWaveUpdate
            // 
            resources.ApplyResources(this.btnUnitWaveUpdate, "btnUnitWaveUpdate");
            this.btnUnitWaveUpdate.Name = "btnUnitWaveUpdate";
            this.btnUnitWaveUpdate.UseVisualStyleBackColor = true;
            this.btnUnitWaveUpdate.Click += new System.EventHandler(this.btnUnitWaveUpdate_Click);
            // 
            // splitContainer_WaveMotor
            // 
            this.tableLayoutPanel_Wave.SetColumnSpan(this.splitContainer_WaveMotor, 5);
            resources.ApplyResources(this.splitContainer_WaveMotor, "splitContainer_WaveMotor");
            this.splitContainer_WaveMotor.Name = "splitContainer_WaveMotor";
            // 
            // splitContainer_WaveMotor.Panel1
            // 
            this.splitContainer_WaveMotor.Panel1.Controls.Add(this.splitContainer_Wave);
            // 
            // splitContainer_WaveMotor.Panel2
            // 
            this.splitContainer_WaveMotor.Panel2.Controls.Add(this.chartMotor);
            this.tableLayoutPanel_Wave.SetRowSpan(this.splitContainer_WaveMotor, 3);
            // 
            // splitContainer_Wave
            // 
            resources.ApplyResources(this.splitContainer_Wave, "splitContainer_Wave");
            this.splitContainer_Wave.Name = "splitContainer_Wave";
            // 
            // splitContainer_Wave.Panel1
            // 
            this.splitContainer_Wave.Panel1.Controls.Add(this.chartU);
            // 
            // splitContainer_Wave.Panel2
            // 
            this.splitContainer_Wave.Panel2.Controls.Add(this.chartI);
            // 
            // chartU
            // 
            this.chartU.BorderlineColor = System.Drawing.Color.Black;
            this.chartU.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea1.AxisX.Minimum = 0D;
            chartArea1.Name = "ChartArea1";
            this.chartU.ChartAreas.Add(chartArea1);
            this.chartU.ContextMenuStrip = this.contextMenuStrip_Chart;
            resources.ApplyResources(this.chartU, "chartU");
            legend1.Enabled = false;
            legend1.Name = "Legend1";
            this.chartU.Legends.Add(legend1);
            this.chartU.Name = "chartU";
            series1.ChartArea = "ChartArea1";
            series1.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series1.IsXValueIndexed = true;
            series1.Legend = "Legend1";
            series1.Name = "U1";
            series1.YValuesPerPoint = 2;
            series2.ChartArea = "ChartArea1";
            series2.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series2.IsXValueIndexed = true;
            series2.Legend = "Legend1";
            series2.Name = "U2";
            series3.ChartArea = "ChartArea1";
            series3.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series3.IsXValueIndexed = true;
            series3.Legend = "Legend1";
            series3.Name = "U3";
            series4.ChartArea = "ChartArea1";
            series4.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series4.IsXValueIndexed = true;
            series4.Legend = "Legend1";
            series4.Name = "U4";
            series5.ChartArea = "ChartArea1";
            series5.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series5.IsXValueIndexed = true;
            series5.Legend = "Legend1";
            series5.Name = "U5";
            series6.ChartArea = "ChartArea1";
            series6.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series6.IsXValueIndexed = true;
            series6.Legend = "Legend1";
            series6.Name = "U6";
            this.chartU.Series.Add(series1);
            this.chartU.Series.Add(series2);
            this.chartU.Series.Add(series3);
            this.chartU.Series.Add(series4);
            this.chartU.Series.Add(series5);
            this.chartU.Series.Add(series6);
            this.chartU.SelectionRangeChanged += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.chartU_SelectionRangeChanged);
            this.chartU.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartU_MouseClick);
            this.chartU.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartU_MouseDown);
            // 
            // contextMenuStrip_Chart
            // 
            this.contextMenuStrip_Chart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.csvOutputToolStripMenuItem,
            this.saveChartImageToolStripMenuItem,
            this.copyChartImageToolStripMenuItem});
            this.contextMenuStrip_Chart.Name = "contextMenuStrip_Chart";
            resources.ApplyResources(this.contextMenuStrip_Chart, "contextMenuStrip_Chart");
            // 
            // csvOutputToolStripMenuItem
            // 
            this.csvOutputToolStripMenuItem.Name = "csvOutputToolStripMenuItem";
            resources.ApplyResources(this.csvOutputToolStripMenuItem, "csvOutputToolStripMenuItem");
            this.csvOutputToolStripMenuItem.Click += new System.EventHandler(this.csvOutputToolStripMenuItem_Click);
            // 
            // saveChartImageToolStripMenuItem
            // 
            this.saveChartImageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveChartImageUToolStripMenuItem,
            this.saveChartImageIToolStripMenuItem,
            this.saveChartImageMotorToolStripMenuItem});
            this.saveChartImageToolStripMenuItem.Name = "saveChartImageToolStripMenuItem";
            resources.ApplyResources(this.saveChartImageToolStripMenuItem, "saveChartImageToolStripMenuItem");
            // 
            // saveChartImageUToolStripMenuItem
            // 
            this.saveChartImageUToolStripMenuItem.Name = "saveChartImageUToolStripMenuItem";
            resources.ApplyResources(this.saveChartImageUToolStripMenuItem, "saveChartImageUToolStripMenuItem");
            this.saveChartImageUToolStripMenuItem.Click += new System.EventHandler(this.saveChartImageUToolStripMenuItem_Click);
            // 
            // saveChartImageIToolStripMenuItem
            // 
            this.saveChartImageIToolStripMenuItem.Name = "saveChartImageIToolStripMenuItem";
            resources.ApplyResources(this.saveChartImageIToolStripMenuItem, "saveChartImageIToolStripMenuItem");
            this.saveChartImageIToolStripMenuItem.Click += new System.EventHandler(this.saveChartImageIToolStripMenuItem_Click);
            // 
            // saveChartImageMotorToolStripMenuItem
            // 
            this.saveChartImageMotorToolStripMenuItem.Name = "saveChartImageMotorToolStripMenuItem";
            resources.ApplyResources(this.saveChartImageMotorToolStripMenuItem, "saveChartImageMotorToolStripMenuItem");
            this.saveChartImageMotorToolStripMenuItem.Click += new System.EventHandler(this.saveChartImageMotorToolStripMenuItem_Click);
            // 
            // copyChartImageToolStripMenuItem
            // 
            this.copyChartImageToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyChartImageUToolStripMenuItem,
            this.copyChartImageIToolStripMenuItem,
            this.copyChartImageMotorToolStripMenuItem});
            this.copyChartImageToolStripMenuItem.Name = "copyChartImageToolStripMenuItem";
            resources.ApplyResources(this.copyChartImageToolStripMenuItem, "copyChartImageToolStripMenuItem");
            // 
            // copyChartImageUToolStripMenuItem
            // 
            this.copyChartImageUToolStripMenuItem.Name = "copyChartImageUToolStripMenuItem";
            resources.ApplyResources(this.copyChartImageUToolStripMenuItem, "copyChartImageUToolStripMenuItem");
            this.copyChartImageUToolStripMenuItem.Click += new System.EventHandler(this.copyChartImageUToolStripMenuItem_Click);
            // 
            // copyChartImageIToolStripMenuItem
            // 
            this.copyChartImageIToolStripMenuItem.Name = "copyChartImageIToolStripMenuItem";
            resources.ApplyResources(this.copyChartImageIToolStripMenuItem, "copyChartImageIToolStripMenuItem");
            this.copyChartImageIToolStripMenuItem.Click += new System.EventHandler(this.copyChartImageIToolStripMenuItem_Click);
            // 
            // copyChartImageMotorToolStripMenuItem
            // 
            this.copyChartImageMotorToolStripMenuItem.Name = "copyChartImageMotorToolStripMenuItem";
            resources.ApplyResources(this.copyChartImageMotorToolStripMenuItem, "copyChartImageMotorToolStripMenuItem");
            this.copyChartImageMotorToolStripMenuItem.Click += new System.EventHandler(this.copyChartImageMotorToolStripMenuItem_Click);
            // 
            // chartI
            // 
            this.chartI.BorderlineColor = System.Drawing.Color.Black;
            this.chartI.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea2.AxisX.Crossing = double.MinValue;
            chartArea2.AxisX.Minimum = 0D;
            chartArea2.Name = "ChartArea1";
            this.chartI.ChartAreas.Add(chartArea2);
            this.chartI.ContextMenuStrip = this.contextMenuStrip_Chart;
            resources.ApplyResources(this.chartI, "chartI");
            legend2.Enabled = false;
            legend2.Name = "I1";
            this.chartI.Legends.Add(legend2);
            this.chartI.Name = "chartI";
            series7.ChartArea = "ChartArea1";
            series7.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series7.IsXValueIndexed = true;
            series7.Legend = "I1";
            series7.Name = "I1";
            series8.ChartArea = "ChartArea1";
            series8.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series8.IsXValueIndexed = true;
            series8.Legend = "I1";
            series8.Name = "I2";
            series9.ChartArea = "ChartArea1";
            series9.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series9.IsXValueIndexed = true;
            series9.Legend = "I1";
            series9.Name = "I3";
            series10.ChartArea = "ChartArea1";
            series10.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series10.IsXValueIndexed = true;
            series10.Legend = "I1";
            series10.Name = "I4";
            series11.ChartArea = "ChartArea1";
            series11.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series11.IsXValueIndexed = true;
            series11.Legend = "I1";
            series11.Name = "I5";
            series12.ChartArea = "ChartArea1";
            series12.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series12.IsXValueIndexed = true;
            series12.Legend = "I1";
            series12.Name = "I6";
            this.chartI.Series.Add(series7);
            this.chartI.Series.Add(series8);
            this.chartI.Series.Add(series9);
            this.chartI.Series.Add(series10);
            this.chartI.Series.Add(series11);
            this.chartI.Series.Add(series12);
            this.chartI.SelectionRangeChanged += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.chartI_SelectionRangeChanged);
            this.chartI.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartI_MouseClick);
            this.chartI.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartI_MouseDown);
            // 
            // chartMotor
            // 
            this.chartMotor.BorderlineColor = System.Drawing.Color.Black;
            this.chartMotor.BorderlineDashStyle = System.Windows.Forms.DataVisualization.Charting.ChartDashStyle.Solid;
            chartArea3.AxisX.Crossing = double.MinValue;
            chartArea3.AxisX.Minimum = 0D;
            chartArea3.Name = "ChartArea1";
            this.chartMotor.ChartAreas.Add(chartArea3);
            this.chartMotor.ContextMenuStrip = this.contextMenuStrip_Chart;
            resources.ApplyResources(this.chartMotor, "chartMotor");
            legend3.Enabled = false;
            legend3.Name = "CH A";
            this.chartMotor.Legends.Add(legend3);
            this.chartMotor.Name = "chartMotor";
            series13.ChartArea = "ChartArea1";
            series13.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series13.IsXValueIndexed = true;
            series13.Legend = "CH A";
            series13.Name = "CH A";
            series14.ChartArea = "ChartArea1";
            series14.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series14.IsXValueIndexed = true;
            series14.Legend = "CH A";
            series14.Name = "CH B";
            series15.ChartArea = "ChartArea1";
            series15.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series15.IsXValueIndexed = true;
            series15.Legend = "CH A";
            series15.Name = "CH C";
            series16.ChartArea = "ChartArea1";
            series16.ChartType = System.Windows.Forms.DataVisualization.Charting.SeriesChartType.FastLine;
            series16.IsXValueIndexed = true;
            series16.Legend = "CH A";
            series16.Name = "CH D";
            this.chartMotor.Series.Add(series13);
            this.chartMotor.Series.Add(series14);
            this.chartMotor.Series.Add(series15);
            this.chartMotor.Series.Add(series16);
            this.chartMotor.SelectionRangeChanged += new System.EventHandler<System.Windows.Forms.DataVisualization.Charting.CursorEventArgs>(this.chartMotor_SelectionRangeChanged);
            this.chartMotor.MouseClick += new System.Windows.Forms.MouseEventHandler(this.chartMotor_MouseClick);
            this.chartMotor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.chartMotor_MouseDown);
            // 
            // splitContainer_tblLayout_WaveMotor
            // 
            resources.ApplyResources(this.splitContainer_tblLayout_WaveMotor, "splitContainer_tblLayout_WaveMotor");
            this.splitContainer_tblLayout_WaveMotor.Name = "splitContainer_tblLayout_WaveMotor";
            // 
            // splitContainer_tblLayout_WaveMotor.Panel1
            // 
            this.splitContainer_tblLayout_WaveMotor.Panel1.Controls.Add(this.splitContainer_tblLayout_Wave);
            // 
            // splitContainer_tblLayout_WaveMotor.Panel2
            // 
            this.splitContainer_tblLayout_WaveMotor.Panel2.Controls.Add(this.tableLayoutPanel_WaveMotor);
            this.tableLayoutPanel_Wave.SetRowSpan(this.splitContainer_tblLayout_WaveMotor, 3);
            // 
            // splitContainer_tblLayout_Wave
            // 
            resources.ApplyResources(this.splitContainer_tblLayout_Wave, "splitContainer_tblLayout_Wave");
            this.splitContainer_tblLayout_Wave.Name = "splitContainer_tblLayout_Wave";
            // 
            // splitContainer_tblLayout_Wave.Panel1
            // 
            this.splitContainer_tblLayout_Wave.Panel1.Controls.Add(this.tableLayoutPanel_WaveU);
            // 
            // splitContainer_tblLayout_Wave.Panel2
            // 
            this.splitContainer_tblLayout_Wave.Panel2.Controls.Add(this.tableLayoutPanel_WaveI);
            // 
            // tableLayoutPanel_WaveU
            // 
            resources.ApplyResources(this.tableLayoutPanel_WaveU, "tableLayoutPanel_WaveU");
            this.tableLayoutPanel_WaveU.Name = "tableLayoutPanel_WaveU";
            // 
            // tableLayoutPanel_WaveI
            // 
            resources.ApplyResources(this.tableLayoutPanel_WaveI, "tableLayoutPanel_WaveI");
            this.tableLayoutPanel_WaveI.Name = "tableLayoutPanel_WaveI";
            // 
            // tableLayoutPanel_WaveMotor
            // 
            resources.ApplyResources(this.tableLayoutPanel_WaveMotor, "tableLayoutPanel_WaveMotor");
            this.tableLayoutPanel_WaveMotor.Name = "tableLayoutPanel_WaveMotor";
            // 
            // cmbbxPointNum
            // 
            this.cmbbxPointNum.FormattingEnabled = true;
            resources.ApplyResources(this.cmbbxPointNum, "cmbbxPointNum");
            this.cmbbxPointNum.Name = "cmbbxPointNum";
            // 
            // labelWaveState
            // 
            resources.ApplyResources(this.labelWaveState, "labelWaveState");
            this.labelWaveState.Name = "labelWaveState";
            this.tableLayoutPanel_Wave.SetRowSpan(this.labelWaveState, 2);
            // 
            // checkBoxAutoSave
            // 
            resources.ApplyResources(this.checkBoxAutoSave, "checkBoxAutoSave");
            this.checkBoxAutoSave.Name = "checkBoxAutoSave";
            this.checkBoxAutoSave.UseVisualStyleBackColor = true;
            this.checkBoxAutoSave.CheckedChanged += new System.EventHandler(this.checkBoxAutoSave_CheckedChanged);
            // 
            // textBoxSaveto
            // 
            this.tableLayoutPanel_Wave.SetColumnSpan(this.textBoxSaveto, 4);
            resources.ApplyResources(this.textBoxSaveto, "textBoxSaveto");
            this.textBoxSaveto.Name = "textBoxSaveto";
            // 
            // comboBoxAutoBMP
            // 
            this.comboBoxAutoBMP.FormattingEnabled = true;
            this.comboBoxAutoBMP.Items.AddRange(new object[] {
            resources.GetString("comboBoxAutoBMP.Items")});
            resources.ApplyResources(this.comboBoxAutoBMP, "comboBoxAutoBMP");
            this.comboBoxAutoBMP.Name = "comboBoxAutoBMP";
            // 
            // contextMenu_DispItemSel
            // 
            this.contextMenu_DispItemSel.Name = "contextMenu_DispItemSel";
            this.contextMenu_DispItemSel.ShowImageMargin = false;
            resources.ApplyResources(this.contextMenu_DispItemSel, "contextMenu_DispItemSel");
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 5000;
            this.toolTip1.InitialDelay = 300;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.ShowAlways = true;
            // 
            // dataGridViewButtonColumn1
            // 
            resources.ApplyResources(this.dataGridViewButtonColumn1, "dataGridViewButtonColumn1");
            this.dataGridViewButtonColumn1.Name = "dataGridViewButtonColumn1";
            this.dataGridViewButtonColumn1.ReadOnly = true;
            this.dataGridViewButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewButtonColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.dataGridViewButtonColumn1.Text = ">";
            // 
            // cDispInstFormBindingSource
            // 
            this.cDispInstFormBindingSource.DataSource = typeof(PW_Communicator.CDispInstForm);
            // 
            // CDispInstForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer_DispInst);
            this.Name = "CDispInstForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CDispInstForm_FormClosing);
            this.Load += new System.EventHandler(this.CDispInstForm_Load);
            this.Resize += new System.EventHandler(this.CDispInstForm_Resize);
            this.splitContainer_DispInst.Panel1.ResumeLayout(false);
            this.splitContainer_DispInst.Panel1.PerformLayout();
            this.splitContainer_DispInst.Panel2.ResumeLayout(false);
            this.splitContainer_DispInst.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_DispInst)).EndInit();
            this.splitContainer_DispInst.ResumeLayout(false);
            this.tableLayoutPanel_DispInst.ResumeLayout(false);
            this.tableLayoutPanel_DispInst.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvInstNumDisp)).EndInit();
            this.contextMenuStrip_RightClick.ResumeLayout(false);
            this.tableLayoutPanel_Wave.ResumeLayout(false);
            this.tableLayoutPanel_Wave.PerformLayout();
            this.splitContainer_WaveMotor.Panel1.ResumeLayout(false);
            this.splitContainer_WaveMotor.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_WaveMotor)).EndInit();
            this.splitContainer_WaveMotor.ResumeLayout(false);
            this.splitContainer_Wave.Panel1.ResumeLayout(false);
            this.splitContainer_Wave.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_Wave)).EndInit();
            this.splitContainer_Wave.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartU)).EndInit();
            this.contextMenuStrip_Chart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chartI)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chartMotor)).EndInit();
            this.splitContainer_tblLayout_WaveMotor.Panel1.ResumeLayout(false);
            this.splitContainer_tblLayout_WaveMotor.Panel2.ResumeLayout(false);
            this.splitContainer_tblLayout_WaveMotor.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_tblLayout_WaveMotor)).EndInit();
            this.splitContainer_tblLayout_WaveMotor.ResumeLayout(false);
            this.splitContainer_tblLayout_Wave.Panel1.ResumeLayout(false);
            this.splitContainer_tblLayout_Wave.Panel1.PerformLayout();
            this.splitContainer_tblLayout_Wave.Panel2.ResumeLayout(false);
            this.splitContainer_tblLayout_Wave.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer_tblLayout_Wave)).EndInit();
            this.splitContainer_tblLayout_Wave.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cDispInstFormBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.BindingSource cDispInstFormBindingSource;
        private System.Windows.Forms.CheckBox chkbxAutoUpdate;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.ContextMenuStrip contextMenu_DispItemSel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ComboBox cmbbxDispItemNum;
        private System.Windows.Forms.DataGridView dgvInstNumDisp;
        private System.Windows.Forms.Label lblDispItemNum;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_RightClick;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_AllOff;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Reset;
        private System.Windows.Forms.DataGridViewButtonColumn dataGridViewButtonColumn1;
        private System.Windows.Forms.SplitContainer splitContainer_DispInst;
        private TableLayoutPanelEx tableLayoutPanel_Wave;
        private TableLayoutPanelEx tableLayoutPanel_DispInst;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Chart;
        private System.Windows.Forms.ToolStripMenuItem csvOutputToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveChartImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyChartImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyChartImageUToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyChartImageIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveChartImageUToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveChartImageIToolStripMenuItem;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnDataName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colmnMeasValue;
        private System.Windows.Forms.DataGridViewButtonColumn colmnSetting;
        private System.Windows.Forms.SplitContainer splitContainer_WaveMotor;
        private System.Windows.Forms.SplitContainer splitContainer_Wave;
        private System.Windows.Forms.SplitContainer splitContainer_tblLayout_WaveMotor;
        private System.Windows.Forms.SplitContainer splitContainer_tblLayout_Wave;
        private TableLayoutPanelEx tableLayoutPanel_WaveU;
        private TableLayoutPanelEx tableLayoutPanel_WaveI;
        private TableLayoutPanelEx tableLayoutPanel_WaveMotor;
        private System.Windows.Forms.ToolStripMenuItem saveChartImageMotorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyChartImageMotorToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelWaveState;
        private System.Windows.Forms.ComboBox cmbbxPointNum;
        private System.Windows.Forms.CheckBox checkBoxWaitTrigger;
        private System.Windows.Forms.CheckBox checkBoxAutoSave;
        private System.Windows.Forms.TextBox textBoxSaveto;
        private System.Windows.Forms.ComboBox comboBoxAutoBMP;
        private System.Windows.Forms.SaveFileDialog saveFileDialogAuto;
        private System.Windows.Forms.Button btnWaveDataSave;
        private System.Windows.Forms.Button btnWaveDispUpdate;
        private System.Windows.Forms.Button btnUnitWaveUpdate;
        private System.Windows.Forms.CheckBox chkbxDispWave;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartU;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartI;
        private System.Windows.Forms.DataVisualization.Charting.Chart chartMotor;
    }
}
