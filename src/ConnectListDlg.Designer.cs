namespace PW_Communicator
{
  partial class ConnectListDlg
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
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectListDlg));
      this.listViewConnect = new System.Windows.Forms.ListView();
      this.IndexNo = new System.Windows.Forms.ColumnHeader();
      this.ModelName = new System.Windows.Forms.ColumnHeader();
      this.SerialNo = new System.Windows.Forms.ColumnHeader();
      this.FarmVer = new System.Windows.Forms.ColumnHeader();
      this.IfType = new System.Windows.Forms.ColumnHeader();
      this.Address = new System.Windows.Forms.ColumnHeader();
      this.btnAdd = new System.Windows.Forms.Button();
      this.contextMenuStrip_Connect = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.btnCancel = new System.Windows.Forms.Button();
      this.contextMenuStrip_Connect.SuspendLayout();
      this.SuspendLayout();
      // 
      // listViewConnect
      // 
      this.listViewConnect.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.IndexNo,
            this.ModelName,
            this.SerialNo,
            this.FarmVer,
            this.IfType,
            this.Address});
      this.listViewConnect.FullRowSelect = true;
      this.listViewConnect.GridLines = true;
      resources.ApplyResources(this.listViewConnect, "listViewConnect");
      this.listViewConnect.MultiSelect = false;
      this.listViewConnect.Name = "listViewConnect";
      this.listViewConnect.UseCompatibleStateImageBehavior = false;
      this.listViewConnect.View = System.Windows.Forms.View.Details;
      this.listViewConnect.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listViewConnect_MouseClick);
      this.listViewConnect.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewConnect_MouseDoubleClick);
      // 
      // IndexNo
      // 
      resources.ApplyResources(this.IndexNo, "IndexNo");
      // 
      // ModelName
      // 
      resources.ApplyResources(this.ModelName, "ModelName");
      // 
      // SerialNo
      // 
      resources.ApplyResources(this.SerialNo, "SerialNo");
      // 
      // FarmVer
      // 
      resources.ApplyResources(this.FarmVer, "FarmVer");
      // 
      // IfType
      // 
      resources.ApplyResources(this.IfType, "IfType");
      // 
      // Address
      // 
      resources.ApplyResources(this.Address, "Address");
      // 
      // btnAdd
      // 
      resources.ApplyResources(this.btnAdd, "btnAdd");
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
      // 
      // contextMenuStrip_Connect
      // 
      this.contextMenuStrip_Connect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editToolStripMenuItem,
            this.deleteToolStripMenuItem});
      this.contextMenuStrip_Connect.Name = "contextMenuStrip_Connect";
      resources.ApplyResources(this.contextMenuStrip_Connect, "contextMenuStrip_Connect");
      // 
      // editToolStripMenuItem
      // 
      this.editToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.editToolStripMenuItem.Name = "editToolStripMenuItem";
      resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
      this.editToolStripMenuItem.Click += new System.EventHandler(this.editToolStripMenuItem_Click);
      // 
      // deleteToolStripMenuItem
      // 
      this.deleteToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
      resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
      this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // ConnectListDlg
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.listViewConnect);
      this.Name = "ConnectListDlg";
      this.TopMost = true;
      this.contextMenuStrip_Connect.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.ListView listViewConnect;
    private System.Windows.Forms.ColumnHeader IndexNo;
    private System.Windows.Forms.ColumnHeader ModelName;
    private System.Windows.Forms.ColumnHeader SerialNo;
    private System.Windows.Forms.ColumnHeader IfType;
    private System.Windows.Forms.ColumnHeader Address;
    private System.Windows.Forms.Button btnAdd;
    private System.Windows.Forms.ColumnHeader FarmVer;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip_Connect;
    private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
    private System.Windows.Forms.Button btnCancel;
  }
}
