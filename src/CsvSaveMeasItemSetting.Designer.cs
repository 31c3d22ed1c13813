using System;
namespace PW_Communicator
{
    partial class CsvSaveMeasItemSetting
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_SeveItemSetting;
        private System.Windows.Forms.Label lblSaveItemSelectTitle;
        private System.Windows.Forms.Label lblSeletedItemNumTitle;
        private System.Windows.Forms.Label lblSelectedItemNum;
        private System.Windows.Forms.Button btnAllChDeselct;
        private System.Windows.Forms.TabControl tabconCsvSaveMeasItemSetting;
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
        private System.Windows.Forms.Button btnOption;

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

        #region フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsvSaveMeasItemSetting));
            this.tableLayoutPanel_SeveItemSetting = new System.Windows.Forms.TableLayoutPanel();
            this.btnOption = new System.Windows.Forms.Button();
            this.btnAllChselct = new System.Windows.Forms.Button();
            this.lblSaveItemSelectTitle = new System.Windows.Forms.Label();
            this.lblSeletedItemNumTitle = new System.Windows.Forms.Label();
            this.lblSelectedItemNum = new System.Windows.Forms.Label();
            this.tabconCsvSaveMeasItemSetting = new System.Windows.Forms.TabControl();
            this.tabVoltage = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel_VoltageAll = new System.Windows.Forms.TableLayoutPanel();
            this.tlp_VoltageList = new PW_Communicator.TableLayoutPanelEx();
            this.tlp_VoltageHeader = new PW_Communicator.TableLayoutPanelEx();
            this.tabCurrent = new System.Windows.Forms.TabPage();
            this.tabPower = new System.Windows.Forms.TabPage();
            this.tabIntegrate = new System.Windows.Forms.TabPage();
            this.tabHarmonics = new System.Windows.Forms.TabPage();
            this.tabEtc = new System.Windows.Forms.TabPage();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnAllChDeselct = new System.Windows.Forms.Button();
            this.tableLayoutPanel_SeveItemSetting.SuspendLayout();
            this.tabconCsvSaveMeasItemSetting.SuspendLayout();
            this.tabVoltage.SuspendLayout();
            this.tableLayoutPanel_VoltageAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_SeveItemSetting
            // 
            resources.ApplyResources(this.tableLayoutPanel_SeveItemSetting, "tableLayoutPanel_SeveItemSetting");
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnOption, 0, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnAllChselct, 0, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSaveItemSelectTitle, 0, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSeletedItemNumTitle, 4, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.lblSelectedItemNum, 5, 0);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.tabconCsvSaveMeasItemSetting, 0, 1);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnCancel, 5, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnOK, 4, 2);
            this.tableLayoutPanel_SeveItemSetting.Controls.Add(this.btnAllChDeselct, 0, 2);
            this.tableLayoutPanel_SeveItemSetting.Name = "tableLayoutPanel_SeveItemSetting";
            // 
            // btnOption
            // 
            resources.ApplyResources(this.btnOption, "btnOption");
            this.btnOption.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.btnOption.Name = "btnOption";
            this.btnOption.UseVisualStyleBackColor = true;
            this.btnOption.Click += new System.EventHandler(this.btnOption_Click);
            // 
            // btnAllChselct
            // 
            resources.ApplyResources(this.btnAllChselct, "btnAllChselct");
            this.btnAllChselct.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.btnAllChselct.Name = "btnAllChselct";
            this.btnAllChselct.UseVisualStyleBackColor = true;
            this.btnAllChselct.Click += new System.EventHandler(this.btnAllChselct_Click);
            // 
            // lblSaveItemSelectTitle
            // 
            resources.ApplyResources(this.lblSaveItemSelectTitle, "lblSaveItemSelectTitle");
            this.tableLayoutPanel_SeveItemSetting.SetColumnSpan(this.lblSaveItemSelectTitle, 3);
            this.lblSaveItemSelectTitle.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.lblSaveItemSelectTitle.Name = "lblSaveItemSelectTitle";
            // 
            // lblSeletedItemNumTitle
            // 
            resources.ApplyResources(this.lblSeletedItemNumTitle, "lblSeletedItemNumTitle");
            this.lblSeletedItemNumTitle.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.lblSeletedItemNumTitle.Name = "lblSeletedItemNumTitle";
            // 
            // lblSelectedItemNum
            // 
            resources.ApplyResources(this.lblSelectedItemNum, "lblSelectedItemNum");
            this.lblSelectedItemNum.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.lblSelectedItemNum.Name = "lblSelectedItemNum";
            // 
            // tabconCsvSaveMeasItemSetting
            // 
            resources.ApplyResources(this.tabconCsvSaveMeasItemSetting, "tabconCsvSaveMeasItemSetting");
            this.tableLayoutPanel_SeveItemSetting.SetColumnSpan(this.tabconCsvSaveMeasItemSetting, 6);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabVoltage);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabCurrent);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabPower);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabIntegrate);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabHarmonics);
            this.tabconCsvSaveMeasItemSetting.Controls.Add(this.tabEtc);
            this.tabconCsvSaveMeasItemSetting.Name = "tabconCsvSaveMeasItemSetting";
            this.tabconCsvSaveMeasItemSetting.SelectedIndex = 0;
            // 
            // tabVoltage
            // 
            resources.ApplyResources(this.tabVoltage, "tabVoltage");
            this.tabVoltage.Controls.Add(this.tableLayoutPanel_VoltageAll);
            this.tabVoltage.Name = "tabVoltage";
            this.tabVoltage.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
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
            this.tabCurrent.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.tabCurrent.UseVisualStyleBackColor = true;
            // 
            // tabPower
            // 
            resources.ApplyResources(this.tabPower, "tabPower");
            this.tabPower.Name = "tabPower";
            this.tabPower.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.tabPower.UseVisualStyleBackColor = true;
            // 
            // tabIntegrate
            // 
            resources.ApplyResources(this.tabIntegrate, "tabIntegrate");
            this.tabIntegrate.Name = "tabIntegrate";
            this.tabIntegrate.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.tabIntegrate.UseVisualStyleBackColor = true;
            // 
            // tabHarmonics
            // 
            resources.ApplyResources(this.tabHarmonics, "tabHarmonics");
            this.tabHarmonics.Name = "tabHarmonics";
            this.tabHarmonics.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.tabHarmonics.UseVisualStyleBackColor = true;
            // 
            // tabEtc
            // 
            resources.ApplyResources(this.tabEtc, "tabEtc");
            this.tabEtc.Name = "tabEtc";
            this.tabEtc.ToolTipText = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.tabEtc.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnAllChDeselct
            // 
            resources.ApplyResources(this.btnAllChDeselct, "btnAllChDeselct");
            this.btnAllChDeselct.ImageKey = global::PW_Communicator.Properties.Resources.IDS_EXEC;
            this.btnAllChDeselct.Name = "btnAllChDeselct";
            this.btnAllChDeselct.UseVisualStyleBackColor = true;
            this.btnAllChDeselct.Click += new System.EventHandler(this.btnAllItemDeselect_Click);
            // 
            // CsvSaveMeasItemSetting
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ControlBox = false;
            this.Controls.Add(this.tableLayoutPanel_SeveItemSetting);
            this.DoubleBuffered = true;
            this.Name = "CsvSaveMeasItemSetting";
            this.Load += new System.EventHandler(this.CsvSaveMeasItemSetting_Load);
            this.tableLayoutPanel_SeveItemSetting.ResumeLayout(false);
            this.tableLayoutPanel_SeveItemSetting.PerformLayout();
            this.tabconCsvSaveMeasItemSetting.ResumeLayout(false);
            this.tabVoltage.ResumeLayout(false);
            this.tableLayoutPanel_VoltageAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
