namespace PW_Communicator
{
  partial class CalcSettingDetail
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalcSettingDetail));
      this.lblDigitNum = new System.Windows.Forms.Label();
      this.lblDisplayUnit = new System.Windows.Forms.Label();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.btnOk = new System.Windows.Forms.Button();
      this.txtbxUnitString = new System.Windows.Forms.TextBox();
      this.cmbbxSubUnit = new System.Windows.Forms.ComboBox();
      this.cmbbxKeta = new System.Windows.Forms.ComboBox();
      this.lblExample = new System.Windows.Forms.Label();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblDigitNum
      // 
      this.lblDigitNum.AutoEllipsis = true;
      resources.ApplyResources(this.lblDigitNum, "lblDigitNum");
      this.lblDigitNum.Name = "lblDigitNum";
      // 
      // lblDisplayUnit
      // 
      resources.ApplyResources(this.lblDisplayUnit, "lblDisplayUnit");
      this.lblDisplayUnit.AutoEllipsis = true;
      this.tableLayoutPanel1.SetColumnSpan(this.lblDisplayUnit, 2);
      this.lblDisplayUnit.Name = "lblDisplayUnit";
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.btnOk, 3, 2);
      this.tableLayoutPanel1.Controls.Add(this.txtbxUnitString, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.lblDisplayUnit, 1, 0);
      this.tableLayoutPanel1.Controls.Add(this.cmbbxSubUnit, 1, 1);
      this.tableLayoutPanel1.Controls.Add(this.cmbbxKeta, 3, 1);
      this.tableLayoutPanel1.Controls.Add(this.lblDigitNum, 3, 0);
      this.tableLayoutPanel1.Controls.Add(this.lblExample, 0, 1);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // btnOk
      // 
      resources.ApplyResources(this.btnOk, "btnOk");
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Name = "btnOk";
      this.btnOk.UseVisualStyleBackColor = true;
      // 
      // txtbxUnitString
      // 
      resources.ApplyResources(this.txtbxUnitString, "txtbxUnitString");
      this.txtbxUnitString.Name = "txtbxUnitString";
      this.txtbxUnitString.TextChanged += new System.EventHandler(this.txtbxUnitString_TextChanged);
      // 
      // cmbbxSubUnit
      // 
      resources.ApplyResources(this.cmbbxSubUnit, "cmbbxSubUnit");
      this.cmbbxSubUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbbxSubUnit.FormattingEnabled = true;
      this.cmbbxSubUnit.Name = "cmbbxSubUnit";
      this.cmbbxSubUnit.SelectedIndexChanged += new System.EventHandler(this.cmbbxSubUnit_SelectedIndexChanged);
      // 
      // cmbbxKeta
      // 
      this.cmbbxKeta.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbbxKeta.FormattingEnabled = true;
      resources.ApplyResources(this.cmbbxKeta, "cmbbxKeta");
      this.cmbbxKeta.Name = "cmbbxKeta";
      this.cmbbxKeta.SelectedIndexChanged += new System.EventHandler(this.cmbbxKeta_SelectedIndexChanged);
      // 
      // lblExample
      // 
      resources.ApplyResources(this.lblExample, "lblExample");
      this.lblExample.Name = "lblExample";
      // 
      // CalcSettingDetail
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ControlBox = false;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "CalcSettingDetail";
      this.Load += new System.EventHandler(this.CalcSettingDetail_Load);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Label lblDigitNum;
    private System.Windows.Forms.Label lblDisplayUnit;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.TextBox txtbxUnitString;
    private System.Windows.Forms.ComboBox cmbbxSubUnit;
    private System.Windows.Forms.ComboBox cmbbxKeta;
    private System.Windows.Forms.Button btnOk;
    private System.Windows.Forms.Label lblExample;
  }
}
