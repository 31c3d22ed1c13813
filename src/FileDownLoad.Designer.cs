namespace PW_Communicator
{
    partial class FileDownLoad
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileDownLoad));
            this.treeViewFolders = new System.Windows.Forms.TreeView();
            this.listBoxFiles = new System.Windows.Forms.ListBox();
            this.lblFolders = new System.Windows.Forms.Label();
            this.lblFiles = new System.Windows.Forms.Label();
            this.lblSaveTo = new System.Windows.Forms.Label();
            this.lblGuide = new System.Windows.Forms.Label();
            this.txtFolderPath = new System.Windows.Forms.TextBox();
            this.btnSaveFolder = new System.Windows.Forms.Button();
            this.btnDownLoad = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeViewFolders
            // 
            resources.ApplyResources(this.treeViewFolders, "treeViewFolders");
            this.treeViewFolders.Name = "treeViewFolders";
            this.treeViewFolders.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewFolders_AfterSelect);
            // 
            // listBoxFiles
            // 
            resources.ApplyResources(this.listBoxFiles, "listBoxFiles");
            this.listBoxFiles.FormattingEnabled = true;
            this.listBoxFiles.Name = "listBoxFiles";
            this.listBoxFiles.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            // 
            // lblFolders
            // 
            resources.ApplyResources(this.lblFolders, "lblFolders");
            this.lblFolders.Name = "lblFolders";
            // 
            // lblFiles
            // 
            resources.ApplyResources(this.lblFiles, "lblFiles");
            this.lblFiles.Name = "lblFiles";
            // 
            // lblSaveTo
            // 
            resources.ApplyResources(this.lblSaveTo, "lblSaveTo");
            this.lblSaveTo.Name = "lblSaveTo";
            // 
            // lblGuide
            // 
            resources.ApplyResources(this.lblGuide, "lblGuide");
            this.lblGuide.Name = "lblGuide";
            // 
            // txtFolderPath
            // 
            resources.ApplyResources(this.txtFolderPath, "txtFolderPath");
            this.txtFolderPath.Name = "txtFolderPath";
            // 
            // btnSaveFolder
            // 
            resources.ApplyResources(this.btnSaveFolder, "btnSaveFolder");
            this.btnSaveFolder.Name = "btnSaveFolder";
            this.btnSaveFolder.UseVisualStyleBackColor = true;
            this.btnSaveFolder.Click += new System.EventHandler(this.btnSaveFolder_Click);
            // 
            // btnDownLoad
            // 
            resources.ApplyResources(this.btnDownLoad, "btnDownLoad");
            this.btnDownLoad.Name = "btnDownLoad";
            this.btnDownLoad.UseVisualStyleBackColor = true;
            this.btnDownLoad.Click += new System.EventHandler(this.btnDownLoad_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FileDownLoad
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnDownLoad);
            this.Controls.Add(this.btnSaveFolder);
            this.Controls.Add(this.txtFolderPath);
            this.Controls.Add(this.lblGuide);
            this.Controls.Add(this.lblSaveTo);
            this.Controls.Add(this.lblFiles);
            this.Controls.Add(this.lblFolders);
            this.Controls.Add(this.listBoxFiles);
            this.Controls.Add(this.treeViewFolders);
            this.Name = "FileDownLoad";
            this.Load += new System.EventHandler(this.FileDownLoad_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TreeView treeViewFolders;
        private System.Windows.Forms.ListBox listBoxFiles;
        private System.Windows.Forms.Label lblFolders;
        private System.Windows.Forms.Label lblFiles;
        private System.Windows.Forms.Label lblSaveTo;
        private System.Windows.Forms.Label lblGuide;
        private System.Windows.Forms.TextBox txtFolderPath;
        private System.Windows.Forms.Button btnSaveFolder;
        private System.Windows.Forms.Button btnDownLoad;
        private System.Windows.Forms.Button btnClose;
    }
}
