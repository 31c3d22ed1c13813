namespace PW_Communicator
{
    partial class HarmListOption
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HarmListOption));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpOrder = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel_Order = new System.Windows.Forms.TableLayoutPanel();
            this.lblItemNumLabel = new System.Windows.Forms.Label();
            this.lblItemNumData = new System.Windows.Forms.Label();
            this.lblUpper = new System.Windows.Forms.Label();
            this.cmbbxDataSel = new System.Windows.Forms.ComboBox();
            this.lblLower = new System.Windows.Forms.Label();
            this.lblDataSel = new System.Windows.Forms.Label();
            this.numudUpper = new System.Windows.Forms.NumericUpDown();
            this.numudLower = new System.Windows.Forms.NumericUpDown();
            this.grpOrder.SuspendLayout();
            this.tableLayoutPanel_Order.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudLower)).BeginInit();
            this.SuspendLayout();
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
            // grpOrder
            // 
            this.grpOrder.Controls.Add(this.tableLayoutPanel_Order);
            resources.ApplyResources(this.grpOrder, "grpOrder");
            this.grpOrder.Name = "grpOrder";
            this.grpOrder.TabStop = false;
            // 
            // tableLayoutPanel_Order
            // 
            resources.ApplyResources(this.tableLayoutPanel_Order, "tableLayoutPanel_Order");
            this.tableLayoutPanel_Order.Controls.Add(this.lblItemNumLabel, 3, 0);
            this.tableLayoutPanel_Order.Controls.Add(this.lblItemNumData, 3, 1);
            this.tableLayoutPanel_Order.Controls.Add(this.lblUpper, 2, 0);
            this.tableLayoutPanel_Order.Controls.Add(this.cmbbxDataSel, 0, 1);
            this.tableLayoutPanel_Order.Controls.Add(this.lblLower, 1, 0);
            this.tableLayoutPanel_Order.Controls.Add(this.lblDataSel, 0, 0);
            this.tableLayoutPanel_Order.Controls.Add(this.numudUpper, 2, 1);
            this.tableLayoutPanel_Order.Controls.Add(this.numudLower, 1, 1);
            this.tableLayoutPanel_Order.Name = "tableLayoutPanel_Order";
            // 
            // lblItemNumLabel
            // 
            resources.ApplyResources(this.lblItemNumLabel, "lblItemNumLabel");
            this.lblItemNumLabel.Name = "lblItemNumLabel";
            // 
            // lblItemNumData
            // 
            resources.ApplyResources(this.lblItemNumData, "lblItemNumData");
            this.lblItemNumData.Name = "lblItemNumData";
            // 
            // lblUpper
            // 
            resources.ApplyResources(this.lblUpper, "lblUpper");
            this.lblUpper.Name = "lblUpper";
            // 
            // cmbbxDataSel
            // 
            resources.ApplyResources(this.cmbbxDataSel, "cmbbxDataSel");
            this.cmbbxDataSel.DisplayMember = "ORD_SEL.EVEN";
            this.cmbbxDataSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxDataSel.FormattingEnabled = true;
            this.cmbbxDataSel.Items.AddRange(new object[] {
            resources.GetString("cmbbxDataSel.Items"),
            resources.GetString("cmbbxDataSel.Items1"),
            resources.GetString("cmbbxDataSel.Items2")});
            this.cmbbxDataSel.Name = "cmbbxDataSel";
            this.cmbbxDataSel.SelectedIndexChanged += new System.EventHandler(this.cmbbxDataSel_SelectedIndexChanged);
            // 
            // lblLower
            // 
            resources.ApplyResources(this.lblLower, "lblLower");
            this.lblLower.Name = "lblLower";
            // 
            // lblDataSel
            // 
            resources.ApplyResources(this.lblDataSel, "lblDataSel");
            this.lblDataSel.Name = "lblDataSel";
            // 
            // numudUpper
            // 
            resources.ApplyResources(this.numudUpper, "numudUpper");
            this.numudUpper.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numudUpper.Name = "numudUpper";
            this.numudUpper.ValueChanged += new System.EventHandler(this.numudUpper_ValueChanged);
            // 
            // numudLower
            // 
            resources.ApplyResources(this.numudLower, "numudLower");
            this.numudLower.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numudLower.Name = "numudLower";
            this.numudLower.ValueChanged += new System.EventHandler(this.numudLower_ValueChanged);
            // 
            // HarmListOption
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.btnCancel;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.grpOrder);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "HarmListOption";
            this.TopMost = true;
            this.grpOrder.ResumeLayout(false);
            this.tableLayoutPanel_Order.ResumeLayout(false);
            this.tableLayoutPanel_Order.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudLower)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpOrder;
        private System.Windows.Forms.Label lblLower;
        private System.Windows.Forms.Label lblUpper;
        private System.Windows.Forms.NumericUpDown numudUpper;
        private System.Windows.Forms.NumericUpDown numudLower;
        private System.Windows.Forms.Label lblItemNumLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Order;
        private System.Windows.Forms.ComboBox cmbbxDataSel;
        private System.Windows.Forms.Label lblItemNumData;
        private System.Windows.Forms.Label lblDataSel;
    }
}
