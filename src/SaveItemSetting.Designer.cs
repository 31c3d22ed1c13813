namespace PW_Communicator
{
    partial class SaveItemSetting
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveItemSetting));
            this.tableLayoutPanel_SeveItemSetting = new System.Windows.Forms.TableLayoutPanel();
            this.btnAllChselct = new System.Windows.Forms.Button();
            this.lblSaveItemSelectTitle = new System.Windows.Forms.Label();
            this.lblSeletedItemNumTitle = new System.Windows.Forms.Label();
            this.lblSelectedItemNum = new System.Windows.Forms.Label();
            this.tabconSaveItemSetting = new System.Windows.Forms.TabControl();
            this.tabVoltage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel_VoltageAll = new System.Windows.Forms.TableLayoutPanel();
            this.tlp_VoltageList = new TableLayoutPanelEx();
            this.tlp_VoltageHeader = new TableLayoutPanelEx();
            this.tabCurrent = new System.Windows.Forms.TabPage();
            this.tabPower = new System.Windows.Forms.TabPage();
            this.tabIntegrate = new System.Windows.Forms.TabPage();
            this.tabHarmonics = new System.Windows.Forms.TabPage();
            this.tabEtc = new System.Windows.Forms.TabPage();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAllChDeselct = new System.Windows.Forms.Button();
            this.buttonHarmonicOption = new System.Windows.Forms.Button();
            this.tableLayoutPanel_SeveItemSetting.SuspendLayout();
            this.tabconSaveItemSetting.SuspendLayout();
            this.tabVoltage.SuspendLayout();
            this.tableLayoutPanel_VoltageAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_SeveItemSetting
            // 
            resources.ApplyResources(this.tableLayoutPanel_SeveItemSetting, "tableLayoutPanel_SeveItemSetting");
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnAllChselct, 0, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSaveItemSelectTitle, 0, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSeletedItemNumTitle, 3, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSelectedItemNum, 4, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.tabconSaveItemSetting, 0, 1);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnCancel, 4, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnOK, 3, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnAllChDeselct, 0, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.buttonHarmonicOption, 2, 2);
            this.tableLayoutPanel_SeveItemSetting.Name = "tableLayoutPanel_SeveItemSetting";
            // 
            // btnAllChselct
            // 
            resources.ApplyResources(this.btnAllChselct, "btnAllChselct");
            this.btnAllChselct.ImageKey = Properties.Resources.IDS_EXEC;
            this.btnAllChselct.Name = "btnAllChselct";
            this.btnAllChselct.UseVisualStyleBackColor = true;
            this.btnAllChselct.Click += new System.EventHandler(this.btnAllItemSelect_Click);
            // 
            // lblSaveItemSelectTitle
            // 
            resources.ApplyResources(this.lblSaveItemSelectTitle, "lblSaveItemSelectTitle");
            this.tableLayoutPanel_SeveItemSetting.SetColumnSpan(this.lblSaveItemSelectTitle, 3);
            this.lblSaveItemSelectTitle.ImageKey = Properties.Resources.IDS_EXEC;
            this.lblSaveItemSelectTitle.Name = "lblSaveItemSelectTitle";
            // 
            // lblSeletedItemNumTitle
            // 
            resources.ApplyResources(this.lblSeletedItemNumTitle, "lblSeletedItemNumTitle");
            this.lblSeletedItemNumTitle.ImageKey = Properties.Resources.IDS_EXEC;
            this.lblSeletedItemNumTitle.Name = "lblSeletedItemNumTitle";
            // 
            // lblSelectedItemNum
            // 
            resources.ApplyResources(this.lblSelectedItemNum, "lblSelectedItemNum");
            this.lblSelectedItemNum.ImageKey = Properties.Resources.IDS_EXEC;
            this.lblSelectedItemNum.Name = "lblSelectedItemNum";
            // 
            // tabconSaveItemSetting
            // 
            this.tableLayoutPanel_SeveItemSetting.SetColumnSpan(this.tabconSaveItemSetting, 5);
            this.tabconSaveItemSetting.Controls.Add(this.tabVoltage);
            this.tabconSaveItemSetting.Controls.Add(this.tabCurrent);
            this.tabconSaveItemSetting.Controls.Add(this.tabPower);
            this.tabconSaveItemSetting.Controls.Add(this.tabIntegrate);
            this.tabconSaveItemSetting.Controls.Add(this.tabHarmonics);
            this.tabconSaveItemSetting.Controls.Add(this.tabEtc);
            resources.ApplyResources(this.tabconSaveItemSetting, "tabconSaveItemSetting");
            this.tabconSaveItemSetting.Name = "tabconSaveItemSetting";
            this.tabconSaveItemSetting.SelectedIndex = 0;
            // 
            // tabVoltage
            // 
            this.tabVoltage.Controls.Add(this.tableLayoutPanel_VoltageAll);
            resources.ApplyResources(this.tabVoltage, "tabVoltage");
            this.tabVoltage.Name = "tabVoltage";
            this.tabVoltage.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabVoltage.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel_VoltageAll
            // 
            resources.ApplyResources(this.tableLayoutPanel_VoltageAll, "tableLayoutPanel_VoltageAll");
            this.tableLayoutPanel_VoltageAll.Controls.Add(this.tlp_VoltageList, 0, 1);
            this.tableLayoutPanel_VoltageAll.Controls.Add(this.tlp_VoltageHeader, 0, 0);
            this.tableLayoutPanel_VoltageAll.Name = "tableLayoutPanel_VoltageAll";
            // 
            // tlp_VoltageList
            // 
            resources.ApplyResources(this.tlp_VoltageList, "tlp_VoltageList");
            this.tlp_VoltageList.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tlp_VoltageList.Name = "tlp_VoltageList";
            // 
            // tlp_VoltageHeader
            // 
            resources.ApplyResources(this.tlp_VoltageHeader, "tlp_VoltageHeader");
            this.tlp_VoltageHeader.Name = "tlp_VoltageHeader";
            // 
            // tabCurrent
            // 
            resources.ApplyResources(this.tabCurrent, "tabCurrent");
            this.tabCurrent.Name = "tabCurrent";
            this.tabCurrent.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabCurrent.UseVisualStyleBackColor = true;
            // 
            // tabPower
            // 
            resources.ApplyResources(this.tabPower, "tabPower");
            this.tabPower.Name = "tabPower";
            this.tabPower.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabPower.UseVisualStyleBackColor = true;
            // 
            // tabIntegrate
            // 
            resources.ApplyResources(this.tabIntegrate, "tabIntegrate");
            this.tabIntegrate.Name = "tabIntegrate";
            this.tabIntegrate.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabIntegrate.UseVisualStyleBackColor = true;
            // 
            // tabHarmonics
            // 
            resources.ApplyResources(this.tabHarmonics, "tabHarmonics");
            this.tabHarmonics.Name = "tabHarmonics";
            this.tabHarmonics.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabHarmonics.UseVisualStyleBackColor = true;
            // 
            // tabEtc
            // 
            resources.ApplyResources(this.tabEtc, "tabEtc");
            this.tabEtc.Name = "tabEtc";
            this.tabEtc.ToolTipText = Properties.Resources.IDS_EXEC;
            this.tabEtc.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnAllChDeselct
            // 
            resources.ApplyResources(this.btnAllChDeselct, "btnAllChDeselct");
            this.btnAllChDeselct.ImageKey = Properties.Resources.IDS_EXEC;
            this.btnAllChDeselct.Name = "btnAllChDeselct";
            this.btnAllChDeselct.UseVisualStyleBackColor = true;
            this.btnAllChDeselct.Click += new System.EventHandler(this.btnAllItemDeselect_Click);
            // 
            // buttonHarmonicOption
            // 
            resources.ApplyResources(this.buttonHarmonicOption, "buttonHarmonicOption");
            this.buttonHarmonicOption.Name = "buttonHarmonicOption";
            this.buttonHarmonicOption.UseVisualStyleBackColor = true;
            this.buttonHarmonicOption.Click += new System.EventHandler(this.buttonHarmonicOption_Click);
            // 
            // SaveItemSetting
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel_SeveItemSetting);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SaveItemSetting";
            this.Load += new System.EventHandler(this.SaveItemSetting_Load);
            this.Shown += new System.EventHandler(this.SaveItemSetting_Shown);
            this.tableLayoutPanel_SeveItemSetting.ResumeLayout(false);
            this.tableLayoutPanel_SeveItemSetting.PerformLayout();
            this.tabconSaveItemSetting.ResumeLayout(false);
            this.tabVoltage.ResumeLayout(false);
            this.tableLayoutPanel_VoltageAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_SeveItemSetting;
        private System.Windows.Forms.Label lblSaveItemSelectTitle;
        private System.Windows.Forms.Label lblSeletedItemNumTitle;
        private System.Windows.Forms.Label lblSelectedItemNum;
        private System.Windows.Forms.Button btnAllChDeselct;
        private System.Windows.Forms.TabControl tabconSaveItemSetting;
        private System.Windows.Forms.TabPage tabVoltage;
        private System.Windows.Forms.TabPage tabCurrent;
        private System.Windows.Forms.TabPage tabPower;
        private System.Windows.Forms.TabPage tabIntegrate;
        private System.Windows.Forms.TabPage tabHarmonics;
        private System.Windows.Forms.TabPage tabEtc;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_VoltageAll;
        private TableLayoutPanelEx tlp_VoltageList;
        private TableLayoutPanelEx tlp_VoltageHeader;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnAllChselct;
        private System.Windows.Forms.Button buttonHarmonicOption;
    }
}
