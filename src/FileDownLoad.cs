/*
 * Browses the files on the instrument's USB medium and copies chosen ones to a local folder,
 * sending every request through the CCommTarget given to the constructor. On load, a folder tree
 * is built by querying each folder's subfolders recursively, and the top folder's files are
 * listed. Choosing a tree node lists that folder's files, one list item per name and size. The
 * download button splits each selected item back into name and size, asks the device for that file
 * under the selected node's path, and writes the reply's bytes to the folder named in the text
 * box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace PW_Communicator
{
    public partial class FileDownLoad : Form
    {
        
        /// <summary>
        /// Connection shared by every query and transfer on this form; it comes from the caller and
        /// is not opened or closed here.
        /// </summary>
        HIOKI_PWlink.CCommTarget m_CommTarget = null;

        public FileDownLoad(HIOKI_PWlink.CCommTarget target)
        {
            InitializeComponent();
            m_CommTarget = target;
        }

        

        private void FileDownLoad_Load(object sender, EventArgs e)
        {
            MakeTreeView();
            // The top folder's files are shown before any tree node is selected.
            FileListDisplay("USB");
        }

        private void MakeTreeView()
        {
            TreeNode root = new TreeNode("USB");
            // Folders are asked by their path from the medium's top, which is a node's full path.
            treeViewFolders.PathSeparator = "/";
            GetSubDirectories("USB", ref root);
            treeViewFolders.Nodes.Add(root);
        }

        private void GetSubDirectories(string targetDir, ref TreeNode node)
        {
            // The reply is read as comma-separated folder names; CR and LF are removed so the last
            // name carries no line ending. For example, "A,B\r\n" on "USB" adds nodes A and B,
            // then queries "USB/A" and "USB/B".
            string query = ":FILE:FOLD? " + targetDir;
            string result = m_CommTarget.ExecQuery(query).Replace("\r", "").Replace("\n", "");
            if ((result != null) && (result.Length > 0))
            {
                foreach (string fname in result.Split(','))
                {
                    TreeNode next = new TreeNode(fname);
                    node.Nodes.Add(next);
                    // Recursion stops at a folder whose reply is empty.
                    GetSubDirectories(targetDir + "/" + fname, ref next);
                }
            }
        }

        private void FileListDisplay(string FolderName)
        {
            listBoxFiles.Items.Clear();
            string[] names = null ;

           
                string query = ":FILE:FILE? " + FolderName;
                // The reply alternates names and sizes, e.g. "a.csv,1024,b.csv,2048" gives two
                // items.
                string results = m_CommTarget.ExecQuery(query).Replace("\r", "").Replace("\n", "");


                if ((results != null) && (results.Length > 0))
                {
                    names = results.Split(',');
                    // Steps by two, one name-size pair per item.
                    for (int i = 0; i < names.Length; i += 2)
                    {
                        string tmpName = string.Empty;

                        // With an odd count the last name has no size, so it is listed alone.
                        if (i + 1 == names.Length)
                        {
                            tmpName = names[i].PadRight(30, ' ');

                        }
                        else
                        {
                            // The name fills columns 0 to 29 and the size is right-aligned in the
                            // next 30, e.g. "a.csv" plus 25 spaces, then 26 spaces and "1024"; the
                            // download handler splits at column 30.
                            tmpName = names[i].PadRight(30, ' ') + names[i + 1].PadLeft(30, ' ');
                        }

                        listBoxFiles.Items.Add(tmpName);
                    }
                }
                else
                {
                    // This message is shorter than 30 characters, so the download loop passes over
                    // it.
                    listBoxFiles.Items.Add("ファイルは存在しません。");
                }

          

        }

        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            string strFolder = string.Empty;
            
            //フォルダ存在チェック
            if (!System.IO.Directory.Exists(txtFolderPath.Text))
            {
                MessageBox.Show("保存先フォルダが存在しません。");
                return;
            }
            else
            {
                strFolder = txtFolderPath.Text ;
            }

            string strSelectedFolder = string.Empty;
            // With "/" as separator the path reads like "USB/DATA", which is the last argument of
            // the file request.
            strSelectedFolder = treeViewFolders.SelectedNode.FullPath ;
            
            string[] strSelectedFiles = null;
            strSelectedFiles = new string[listBoxFiles.SelectedItems.Count];

            //ファイルのサイズ取得
            

            string strTarget = string.Empty;
            string strTargetSize = string.Empty;
            for (int i = 0; i < listBoxFiles.SelectedItems.Count; i++)
            {
                strSelectedFiles[i] = listBoxFiles.SelectedItems[i].ToString();
                // Items of 30 characters or fewer, such as a name with no size or the empty-folder
                // message, are skipped.
                if (strSelectedFiles[i].Length > 30)
                {
                    // The first 30 characters trimmed give the name; the rest trimmed gives the
                    // size text.
                    strTarget = strSelectedFiles[i].Substring(0, 30).Trim();
                    strTargetSize = strSelectedFiles[i].Substring(30).Trim();
                    string comm = string.Format(":FILE:PICK? {0},{1},{2},{3}", strTarget, "0", strTargetSize, strSelectedFolder);

                    
                    if (m_CommTarget.SendCommand(comm) > 0)
                    {

                        // The read expects two bytes more than the listed size. A shorter read is
                        // only logged; a whole one is saved without the closing CR LF.
                        int readsize = int.Parse(strTargetSize) + 2;
                        // For a listed size of 1024, 1026 bytes are read and the first 1024 are
                        // written.
                        byte[] data = m_CommTarget.RecieveData(readsize, false);

                        if (data.Length < readsize)
                        {
                            Console.WriteLine("FileDownLoad.btnDownLoad_Click: read_err: strquery:{0}  readsize:{1}", comm, readsize);
                        }
                        else
                        {
                            // The file takes the device's name inside the chosen folder;
                            // File.Create replaces a file already there.
                            using (System.IO.FileStream file = System.IO.File.Create(System.IO.Path.Combine(strFolder, strTarget)))
                            {
                                file.Write(data, 0, readsize - 2);
                            }
                        }
                    }
                    else
                    {
                        Console.WriteLine("FileDownLoad.btnDownLoad_Click: command_err: strquery:{0}", comm);
                    }
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnSaveFolder_Click(object sender, EventArgs e)
        {           
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                fbd.Description = "フォルダを指定してください。";
                fbd.RootFolder = Environment.SpecialFolder.Desktop;
 
                if (fbd.ShowDialog(this) == DialogResult.OK)
                {
                    // The download handler reads this text box, so a path typed by hand works too.
                    this.txtFolderPath.Text = fbd.SelectedPath;
                }
            }
           
        }

        private void treeViewFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The node's path from the medium's top is the listing query argument.
            this.FileListDisplay(e.Node.FullPath);
        }
    }
}
