namespace PW_Communicator
{
    partial class CalcItemSetting
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalcItemSetting));
            this.numudConstant = new System.Windows.Forms.NumericUpDown();
            this.lblConstant = new System.Windows.Forms.Label();
            this.lblUnaryOpe = new System.Windows.Forms.Label();
            this.cmbbxUnaryOpe = new System.Windows.Forms.ComboBox();
            this.grpHarmOrder = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.lblItemNumLabel = new System.Windows.Forms.Label();
            this.lblHarmOrdNumData = new System.Windows.Forms.Label();
            this.lblUpper = new System.Windows.Forms.Label();
            this.cmbbxHarmOrdDataSel = new System.Windows.Forms.ComboBox();
            this.lblLower = new System.Windows.Forms.Label();
            this.lblDataSel = new System.Windows.Forms.Label();
            this.numudHarmOrdUpper = new System.Windows.Forms.NumericUpDown();
            this.numudHarmOrdLower = new System.Windows.Forms.NumericUpDown();
            this.lblHarmOrdNote = new System.Windows.Forms.Label();
            this.btnCalcItem = new System.Windows.Forms.Button();
            this.lblCalcItem = new System.Windows.Forms.Label();
            this.btnAccept = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lblTestValue = new System.Windows.Forms.Label();
            this.txtbxTestValue = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numudConstant)).BeginInit();
            this.grpHarmOrder.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudHarmOrdUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudHarmOrdLower)).BeginInit();
            this.SuspendLayout();
            // 
            // numudConstant
            // 
            this.numudConstant.DecimalPlaces = 3;
            this.numudConstant.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            resources.ApplyResources(this.numudConstant, "numudConstant");
            this.numudConstant.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numudConstant.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.numudConstant.Name = "numudConstant";
            this.numudConstant.Value = new decimal(new int[] {
            100,
            0,
            0,
            131072});
            this.numudConstant.ValueChanged += new System.EventHandler(this.numudConstant_ValueChanged);
            // 
            // lblConstant
            // 
            resources.ApplyResources(this.lblConstant, "lblConstant");
            this.lblConstant.Name = "lblConstant";
            // 
            // lblUnaryOpe
            // 
            resources.ApplyResources(this.lblUnaryOpe, "lblUnaryOpe");
            this.lblUnaryOpe.Name = "lblUnaryOpe";
            // 
            // cmbbxUnaryOpe
            // 
            this.cmbbxUnaryOpe.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxUnaryOpe.FormattingEnabled = true;
            this.cmbbxUnaryOpe.Items.AddRange(new object[] {
            resources.GetString("cmbbxUnaryOpe.Items")});
            resources.ApplyResources(this.cmbbxUnaryOpe, "cmbbxUnaryOpe");
            this.cmbbxUnaryOpe.Name = "cmbbxUnaryOpe";
            this.cmbbxUnaryOpe.SelectedIndexChanged += new System.EventHandler(this.cmbbxUnaryOpe_SelectedIndexChanged);
            // 
            // grpHarmOrder
            // 
            this.grpHarmOrder.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.grpHarmOrder, "grpHarmOrder");
            this.grpHarmOrder.Name = "grpHarmOrder";
            this.grpHarmOrder.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.lblItemNumLabel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblHarmOrdNumData, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblUpper, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.cmbbxHarmOrdDataSel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblLower, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.lblDataSel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.numudHarmOrdUpper, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.numudHarmOrdLower, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblHarmOrdNote, 0, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // lblItemNumLabel
            // 
            resources.ApplyResources(this.lblItemNumLabel, "lblItemNumLabel");
            this.lblItemNumLabel.Name = "lblItemNumLabel";
            // 
            // lblHarmOrdNumData
            // 
            resources.ApplyResources(this.lblHarmOrdNumData, "lblHarmOrdNumData");
            this.lblHarmOrdNumData.Name = "lblHarmOrdNumData";
            // 
            // lblUpper
            // 
            resources.ApplyResources(this.lblUpper, "lblUpper");
            this.lblUpper.Name = "lblUpper";
            // 
            // cmbbxHarmOrdDataSel
            // 
            resources.ApplyResources(this.cmbbxHarmOrdDataSel, "cmbbxHarmOrdDataSel");
            this.cmbbxHarmOrdDataSel.DisplayMember = "ORD_SEL.EVEN";
            this.cmbbxHarmOrdDataSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbxHarmOrdDataSel.FormattingEnabled = true;
            this.cmbbxHarmOrdDataSel.Items.AddRange(new object[] {
            resources.GetString("cmbbxHarmOrdDataSel.Items"),
            resources.GetString("cmbbxHarmOrdDataSel.Items1"),
            resources.GetString("cmbbxHarmOrdDataSel.Items2")});
            this.cmbbxHarmOrdDataSel.Name = "cmbbxHarmOrdDataSel";
            this.cmbbxHarmOrdDataSel.SelectedIndexChanged += new System.EventHandler(this.cmbbxDataSel_SelectedIndexChanged);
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
            // numudHarmOrdUpper
            // 
            resources.ApplyResources(this.numudHarmOrdUpper, "numudHarmOrdUpper");
            this.numudHarmOrdUpper.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numudHarmOrdUpper.Name = "numudHarmOrdUpper";
            this.numudHarmOrdUpper.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numudHarmOrdUpper.ValueChanged += new System.EventHandler(this.numudUpper_ValueChanged);
            // 
            // numudHarmOrdLower
            // 
            resources.ApplyResources(this.numudHarmOrdLower, "numudHarmOrdLower");
            this.numudHarmOrdLower.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numudHarmOrdLower.Name = "numudHarmOrdLower";
            this.numudHarmOrdLower.ValueChanged += new System.EventHandler(this.numudLower_ValueChanged);
            // 
            // lblHarmOrdNote
            // 
            this.lblHarmOrdNote.AutoEllipsis = true;
            this.tableLayoutPanel1.SetColumnSpan(this.lblHarmOrdNote, 4);
            resources.ApplyResources(this.lblHarmOrdNote, "lblHarmOrdNote");
            this.lblHarmOrdNote.Name = "lblHarmOrdNote";
            this.tableLayoutPanel1.SetRowSpan(this.lblHarmOrdNote, 2);
            // 
            // btnCalcItem
            // 
            resources.ApplyResources(this.btnCalcItem, "btnCalcItem");
            this.btnCalcItem.Name = "btnCalcItem";
            this.btnCalcItem.UseVisualStyleBackColor = true;
            this.btnCalcItem.Click += new System.EventHandler(this.btnCalcItem_Click);
            // 
            // lblCalcItem
            // 
            resources.ApplyResources(this.lblCalcItem, "lblCalcItem");
            this.lblCalcItem.Name = "lblCalcItem";
            // 
            // btnAccept
            // 
            resources.ApplyResources(this.btnAccept, "btnAccept");
            this.btnAccept.Name = "btnAccept";
            this.btnAccept.UseVisualStyleBackColor = true;
            this.btnAccept.Click += new System.EventHandler(this.btnAccept_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lblTestValue
            // 
            this.lblTestValue.AutoEllipsis = true;
            resources.ApplyResources(this.lblTestValue, "lblTestValue");
            this.lblTestValue.Name = "lblTestValue";
            // 
            // txtbxTestValue
            // 
            resources.ApplyResources(this.txtbxTestValue, "txtbxTestValue");
            this.txtbxTestValue.Name = "txtbxTestValue";
            this.txtbxTestValue.ReadOnly = true;
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // CalcItemSetting
            // 
            this.AcceptButton = this.btnAccept;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ControlBox = false;
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.txtbxTestValue);
            this.Controls.Add(this.lblTestValue);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnAccept);
            this.Controls.Add(this.lblCalcItem);
            this.Controls.Add(this.btnCalcItem);
            this.Controls.Add(this.grpHarmOrder);
            this.Controls.Add(this.cmbbxUnaryOpe);
            this.Controls.Add(this.lblUnaryOpe);
            this.Controls.Add(this.lblConstant);
            this.Controls.Add(this.numudConstant);
            this.Name = "CalcItemSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.CalcItemSetting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numudConstant)).EndInit();
            this.grpHarmOrder.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numudHarmOrdUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numudHarmOrdLower)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown numudConstant;
        private System.Windows.Forms.Label lblConstant;
        private System.Windows.Forms.Label lblUnaryOpe;
        private System.Windows.Forms.ComboBox cmbbxUnaryOpe;
        private System.Windows.Forms.GroupBox grpHarmOrder;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lblItemNumLabel;
        private System.Windows.Forms.Label lblHarmOrdNumData;
        private System.Windows.Forms.Label lblUpper;
        private System.Windows.Forms.ComboBox cmbbxHarmOrdDataSel;
        private System.Windows.Forms.Label lblLower;
        private System.Windows.Forms.Label lblDataSel;
        private System.Windows.Forms.NumericUpDown numudHarmOrdUpper;
        private System.Windows.Forms.NumericUpDown numudHarmOrdLower;
        private System.Windows.Forms.Button btnCalcItem;
        private System.Windows.Forms.Label lblCalcItem;
        private System.Windows.Forms.Button btnAccept;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label lblTestValue;
        private System.Windows.Forms.TextBox txtbxTestValue;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Label lblHarmOrdNote;
    }
}
