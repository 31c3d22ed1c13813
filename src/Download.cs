/*
 * Lets the user browse the media on the target reached through m_CommTarget, save a file or a
 * whole folder to local disk, and delete a file or folder, all from one tree view. Tree nodes are
 * filled on demand: selecting or expanding a folder node queries its subfolders and files, and
 * ImageIndex 0 is what marks a node as a folder everywhere in this class. A download shows a save
 * dialog, builds one DownloadClass per file (recursively for folders, creating local directories
 * on the way) and starts one thread for each. Those threads take the static m_lockObj in turn and
 * share m_cancelFlag and the m_downNum/m_downCount counters. A folder delete walks the media tree
 * depth first on the UI thread, starts a DeleteThread per file, pumps messages until
 * Download_threadFinishEventHandler reports that every entry of that folder has finished, and then
 * deletes the folder itself; worker threads touch controls only through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Dialog form that needs a non-null CCommTarget before construction, since InitializeControl
    /// reads its MFDDisp flags to decide which of the Contents, Save, Delete and Cancel buttons are
    /// visible.
    /// </summary>
    public class Download : Form
    {
        //--------------------
        //Class
        //--------------------
        #region << Class >>
        private class DownloadClass
        {
            /// <summary>
            /// One entry per file to transfer; buttonDownload_Click and GetDownLoadInformation
            /// create them, and DownloadThread reads the save path, file name, folder path and
            /// media name from it.
            /// </summary>
            public string m_USBFileName;                 //USB上のファイル名
            public string m_USBFolderPath;               //USB上のフォルダパス
            public string m_savePath;                    //保存先のファイル名
            public int m_downNum;                        //総ファイル数
            public int m_downCount;                      //ダウンロード済みファイル数
            public string m_MediaName;                   //Media名
            public string m_PathSeparator;

            /// <summary>
            /// Leaves m_MediaName and m_PathSeparator null; the download paths in this class use
            /// the five-argument constructor instead.
            /// </summary>
            public DownloadClass(string savePath, string usbFile, string usbFolder)
            {
                m_savePath = savePath;
                m_USBFileName = usbFile;
                m_USBFolderPath = usbFolder;
                m_downNum = 0;
                m_downCount = 0;
            }

            /// <summary>
            /// Used for both single-file and folder downloads; m_savePath is the full local target,
            /// for example the dialog path for a single file or the dialog folder combined with the
            /// file name for a folder download.
            /// </summary>
            public DownloadClass(string savePath, string usbFile, string usbFolder, string mediaName, string pathSeparator)
            {
                m_savePath = savePath;
                m_USBFileName = usbFile;
                m_USBFolderPath = usbFolder;
                m_downNum = 0;
                m_downCount = 0;
                m_MediaName = mediaName;
                m_PathSeparator = pathSeparator;
            }
        }
        #endregion

        /// <summary>
        /// Work item for DeleteThread, and also the argument that threadFinishEventHandler passes
        /// back, so the handler can find the same object in deleteInfoList by reference.
        /// </summary>
        private class DeleteClass : EventArgs
        {
            public string m_USBFullPath;                     //USB上のパス
            public TreeNode m_treeNode;                  //含まれているTreeNode
            public string m_MediaName;
            public string m_FolderPath;
            public string m_FileName;
            /// <summary>
            /// Set by Download_threadFinishEventHandler once the DeleteThread for this entry has
            /// ended, whether or not the delete succeeded.
            /// </summary>
            public bool m_FileDeleteFinished;       //ファイル削除終了状態(TRUE：削除終了)
            public bool m_SelectedNodeIsFolder;              //選択Nodeがフォルダ
            public bool m_IsFolder;
            /// <summary>
            /// True only for the folder entry whose tree node was the selected one; the finish
            /// handler shows the failure message only for that entry.
            /// </summary>
            public bool m_IsSelectedFolder;
            public string m_PathSeparator;
            /// <summary>
            /// Set by DeleteThread when DeleteFile returned true, before the finish event is
            /// raised, so the handler can read it.
            /// </summary>
            public bool m_DeleteSuccess;            //削除成功フラグ

            /// <summary>
            /// Stores only the node and its FullPath; the media, folder and file fields stay null
            /// or false.
            /// </summary>
            public DeleteClass(TreeNode tn)
            {
                m_USBFullPath = tn.FullPath;
                m_treeNode = tn;
            }
            /// <summary>
            /// Single-file delete: m_SelectedNodeIsFolder false makes DeleteFile work the media,
            /// folder and file names out of the node again.
            /// </summary>
            public DeleteClass(TreeNode tn, string mediaName)
            {
                m_USBFullPath = tn.FullPath;
                m_treeNode = tn;
                m_MediaName = mediaName;
                m_SelectedNodeIsFolder = false;
            }
            /// <summary>
            /// Folder-walk delete: m_SelectedNodeIsFolder true makes DeleteFile use the stored
            /// names, so tn may be null when the file or folder has no loaded node; folderDelete
            /// marks the entry for the folder itself rather than a file in it.
            /// </summary>
            public DeleteClass(TreeNode tn, string mediaName, string FolderPath, string FileName, string pathSeparator, bool folderDelete)
            {
                m_treeNode = tn;
                m_MediaName = mediaName;
                m_FolderPath = FolderPath;
                m_FileName = FileName;
                m_FileDeleteFinished = false;
                m_PathSeparator = pathSeparator;
                m_DeleteSuccess = false;
                m_SelectedNodeIsFolder = true;
                m_IsFolder = folderDelete;
            }
        }

        /// <summary>
        /// Cleared at the start of each folder download and filled depth first by
        /// GetDownLoadInformation, subfolder files before the files of their parent.
        /// </summary>
        private List<DownloadClass> sendInfoList = new List<DownloadClass>();          //フォルダ内ファイルダウンロードスレッド引数
        /// <summary>
        /// Cleared for each confirmed delete so the finish handler only sees entries of the current
        /// run; for a single-file delete it stays empty.
        /// </summary>
        private List<DeleteClass> deleteInfoList = new List<DeleteClass>();            //ファイル削除スレッド引数
        /// <summary>
        /// Connection used for every query, transfer and delete; closed when the form closes.
        /// </summary>
        public CCommTarget m_CommTarget;                //Logger情報
        /// <summary>
        /// Polled by the folder-delete walk; the finish handler sets it when every entry of a
        /// folder has ended, and the walk itself sets it when a folder holds no files.
        /// </summary>
        private bool _bthreadFinished = false;          //スレッド削除終了状態(TRUE：削除終了)
        /// <summary>
        /// Cleared when a download or delete starts, set by the Cancel button or by a failed
        /// transfer; every worker checks it before doing its work, so once set, all threads still
        /// waiting on the lock skip their file.
        /// </summary>
        private bool m_cancelFlag = false;              //キャンセルボタンフラグ(TRUE：キャンセル)
        /// <summary>
        /// Number of files the current download will fetch: 1 for a single file, the count of
        /// enabled files for a folder.
        /// </summary>
        private int m_downNum = 0;                      //総ファイル数
        /// <summary>
        /// Incremented on the UI thread as each download thread ends without cancellation; when it
        /// equals m_downNum the completion message appears.
        /// </summary>
        private int m_downCount = 0;                    //ダウンロード済みファイル数
        private Form m_parentForm;                      //親メニュー
        /// <summary>
        /// Set when a download starts and cleared after the first cancel or completion message, so
        /// several threads ending after a cancel show the message once.
        /// </summary>
        private bool m_DownloadCancel_MessageDisp = false;        //ダウンロードキャンセル メッセージ表示状態(TRUE：表示)
        /// <summary>
        /// Static, so it is shared by every Download form; DownloadThread and DeleteThread hold it
        /// for their whole body, which lets only one transfer or delete run at a time although one
        /// thread is started per file.
        /// </summary>
        private static object m_lockObj = new object();

        //--------------------
        //イベント
        //--------------------
        #region << イベント >>

        private event EventHandler<DeleteClass> threadFinishEventHandler;

        #endregion

        /// <summary>
        /// InitializeComponent must run before InitializeControl because the latter sets the
        /// visibility of the buttons it creates.
        /// </summary>
        public Download(CCommTarget comTarget, Form parent)
        {
            m_CommTarget = comTarget;
            m_parentForm = parent;
            InitializeComponent();
            InitializeControl();
        }

        /// <summary>
        /// コントロールの初期化
        /// </summary>
        private void InitializeControl()
        {
            //--- [Contents]ボタン表示 or 非表示
            buttonContents.Visible = m_CommTarget.MFDDisp.HasFlag(CCommTarget.MediaFileDownloadDisp.disp_Media_Information);
            //--- [Save]ボタン表示 or 非表示
            buttonDownload.Visible = m_CommTarget.MFDDisp.HasFlag(CCommTarget.MediaFileDownloadDisp.disp_Media_Download);
            //--- [Delete]ボタン表示 or 非表示
            buttonDelete.Visible = m_CommTarget.MFDDisp.HasFlag(CCommTarget.MediaFileDownloadDisp.disp_Media_delete);
            //--- [Cancel]ボタン表示 or 非表示
            buttonCancel.Visible = m_CommTarget.MFDDisp.HasFlag(CCommTarget.MediaFileDownloadDisp.disp_UnderDownloading);

            //--- イベントハンドルの追加
            threadFinishEventHandler += new System.EventHandler<Download.DeleteClass>(Download_threadFinishEventHandler);
        }

        /// <summary>
        /// Downloadフォーム閉じた後の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form also closes the connection, including when buttonClose_Click calls
            // Close.
            if (m_CommTarget != null)
            {
                m_CommTarget.Close();
            }
        }

        /// <summary>
        /// [Contents]ボタンのクリックイベント処理
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void buttonContents_Click(object sender, EventArgs e)
        {
            // Any exception here is only written to the console; the tree stays as far as it got.
            try
            {
                // Clearing the tree and its selection (Mono keeps SelectedNode when the nodes are
                // cleared) makes AddFolderNode rebuild the media list from the top.
                treeViewUSB.Nodes.Clear();
                treeViewUSB.SelectedNode = null;

                // With no selected node AddFolderNode takes its media branch and lists the
                // available media at the top level.
                AddFolderNode(treeViewUSB);

            }
            catch (Exception err)
            {
                // Errors are logged to the console and not shown to the user.
                Console.WriteLine("Download.buttonContents_Click: err: {0}", err);
            }
        }

        /// <summary>
        /// TreeViewにフォルダ名の追加
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void AddFolderNode(TreeView treeView)
        {

            // Works in two modes: with a selected node it lists that node's subfolders under it;
            // without one it adds a top-level node for each usable media.
            try
            {
                List<string> MediaNameLst = new List<string>();
                string MediaName = string.Empty;
                string FolderPath = string.Empty;
                // FullPath is split on this separator in GetMediaFolderFileNameFromSelectedNode,
                // so it is fixed before any path is read.
                treeView.PathSeparator = "\\";

                // A selected node means a folder or media node is being opened; its children are
                // fetched from the target.
                if (treeView.SelectedNode != null)
                {
                    // Removes the dummy child and any earlier listing, so selecting the same
                    // folder again refreshes it instead of adding duplicates.
                    treeView.SelectedNode.Nodes.Clear();        //ダウンロード1回目の時は、TreeNodeクリア

                    string strFileName;
                    // For a media node FolderPath comes back empty; for a folder it is the path
                    // below the media, for example "DATA\SUB".
                    GetMediaFolderFileNameFromTreeView(treeView, out MediaName, out FolderPath, out strFileName);

                    // 選択Nodeのメディアが存在するかチェック
                    if (!m_CommTarget.IsMediaExist(MediaName))
                    {
                        // A vanished media disables the tree and the Save and Delete buttons until
                        // a later check finds media again.
                        treeViewUSB.Enabled = false;
                        buttonDownload.Enabled = false;
                        buttonDelete.Enabled = false;
                        MessageBox.Show(string.Format(Properties.Resources.IDS_MediaNotFound, MediaName));

                        return;
                    }
                    // Re-enables the controls a previous failed check may have disabled.
                    treeViewUSB.Enabled = true;
                    buttonDownload.Enabled = true;
                    buttonDelete.Enabled = true;

                    //--- Media名、フォルダパスを引数に、Media上のフォルダ情報を問い合わせる
                    var args = new CCommTarget.ExecQueryEvenArgs(FolderPath, strFileName);
                    // Passes the tree separator so the query can interpret FolderPath, which was
                    // built with the same separator.
                    args.treeView_PathSeparator = treeViewUSB.PathSeparator;
                    // The reply is a comma-separated name list; removing "\r\n" keeps the line end
                    // off the last name, so "DATA,LOG\r\n" gives "DATA" and "LOG".
                    string[] FolderName = m_CommTarget.CmdExecQueryFolderName(MediaName, args).Replace("\r\n", "").Split(',');

                    //--- 指定のMediaにあるフォルダを先に追加
                    foreach (string str in FolderName)
                    {
                        // "NO_FOLDER" or an empty item ends the listing; an empty item in the
                        // middle, as in "A,,B", also stops it after "A".
                        if (str == "NO_FOLDER" || str == "")
                        {
                            break;
                        }

                        // 表示対象のフォルダ名かチェックする
                        if (m_CommTarget.IsFolderDisplayEnable(str))
                        {
                            // 表示対象だったら、TreeViewに登録する
                            var GenFolderNode = new TreeNode(str);
                            // ImageIndex 0 is the folder marker that AfterSelect, the download and
                            // delete paths and GetNodesIndex test.
                            GenFolderNode.ImageIndex = 0;               //フォルダアイコン
                            // A placeholder child gives the folder an expand glyph before its
                            // contents are known; it is removed by Nodes.Clear when the folder is
                            // selected.
                            TreeNode TreeNodeDummy = new TreeNode("TreeNodeDummy");
                            GenFolderNode.Nodes.Add(TreeNodeDummy);

                            // The new folder goes under the node being opened.
                            if (treeView.SelectedNode != null)
                            {
                                treeView.SelectedNode.Nodes.Add(GenFolderNode);
                            }
                            else
                            {
                                // Adds at the top level when there is no selected node.
                                treeView.Nodes.Add(GenFolderNode);
                            }
                        }
                    }

                }
                else
                {
                    // ダウンロードする目的は第一項層の表示処理のので
                    // 利用できるMediaを定期的に確認する。

                    // Mediaの列挙体を取得する
                    MediaNameLst = m_CommTarget.GetUseMediaNameList;

                    // An empty media list adds nothing and leaves the buttons as they were.
                    if (MediaNameLst.Count > 0)
                    {
                        // Tracks whether at least one listed media answered, to decide between
                        // enabling the controls and the error message.
                        bool mediaFound = false;
                        string notFound = string.Empty;
                        // Each media is checked separately; missing ones are skipped, existing
                        // ones get a node.
                        foreach (string str in MediaNameLst)
                        {
                            // 選択Nodeのメディアが存在するかチェック
                            if (m_CommTarget.IsMediaExist(str))
                            {
                                // One existing media is enough for the controls to be enabled
                                // below.
                                mediaFound = true;
                            }
                            else
                            {
                                // Missing names are gathered with a trailing comma, for example
                                // "A,B,".
                                notFound += str + ",";
                                // Skips adding a node for a media that did not answer.
                                continue;
                            }

                            // Media nodes carry ImageIndex 0 too, so they are treated as folders
                            // when selected, downloaded or deleted.
                            var GenFolderNode = new TreeNode(str);
                            GenFolderNode.ImageIndex = 0;               //フォルダアイコン
                            // Media nodes are always added at the top level, as this branch runs
                            // only without a selection.
                            treeView.Nodes.Add(GenFolderNode);
                            // Selecting each new node in turn raises AfterSelect, which lists that
                            // media's folders and files; the last existing media stays selected.
                            treeView.SelectedNode = GenFolderNode;
                        }

                        // どのメディアも存在しない場合はメッセージ表示& ダウンロード関係ボタン無効化
                        if (!mediaFound)
                        {
                            // Reached only when none of a non-empty list exists, so notFound ends
                            // in a comma and Substring drops it: "A,B," becomes "A,B".
                            MessageBox.Show(string.Format(Properties.Resources.IDS_MediaNotFound, notFound.Substring(0, notFound.Length - 1)));
                            // With no media at all the tree and the Save and Delete buttons are
                            // disabled.
                            treeViewUSB.Enabled = false;
                            buttonDownload.Enabled = false;
                            buttonDelete.Enabled = false;
                            return;
                        }
                        // At least one media exists, so the controls are enabled again.
                        treeViewUSB.Enabled = true;
                        buttonDownload.Enabled = true;
                        buttonDelete.Enabled = true;
                    }
                }


            }
            catch (Exception err)
            {
                // Errors, including those from the queries, are only logged to the console.
                Console.WriteLine("Download.AddFolderNode: err: {0}", err);
            }
        }

        /// <summary>
        /// TreeViewにファイル名の追加
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void AddFileNode(TreeView treeView)
        {
            // Lists the files of the selected folder or media under its node; AfterSelect calls it
            // right after AddFolderNode, so files follow folders.
            try
            {
                // Same separator as AddFolderNode, required by the FullPath split.
                treeView.PathSeparator = "\\";
                // Without a selected node there is no folder to list, so nothing happens.
                if (treeView.SelectedNode != null)
                {
                    string Media = string.Empty;
                    string Folder = string.Empty;
                    string FileName = string.Empty;

                    // Splits the selected node's path into media, folder and file name; for a
                    // folder node the file name is empty.
                    GetMediaFolderFileNameFromTreeView(treeView, out Media, out Folder, out FileName);

                    // 選択Nodeのメディアが存在するかチェック
                    if (!m_CommTarget.IsMediaExist(Media))
                    {
                        // Returns silently; AddFolderNode, called just before, has already shown
                        // the missing-media message.
                        return;
                    }

                    //--- Media名、フォルダパスを引数に、Media上に保存されているファイル情報を問い合わせる
                    var args = new CCommTarget.ExecQueryEvenArgs(Folder, FileName);
                    // Separator passed for the folder path, as in AddFolderNode.
                    args.treeView_PathSeparator = treeViewUSB.PathSeparator;
                    // The reply alternates a name and another field, so the loop reads every
                    // second item: "A.CSV,100,B.BMP,200" yields "A.CSV" and "B.BMP".
                    string[] strFile = (m_CommTarget.CmdExecQueryFileName(Media, args)).Replace("\r\n", "").Split(',');

                    //--- 指定のMediaにあるファイルを追加
                    for (int i = 0; i < strFile.Length; i += 2)
                    {
                        // Only the first item is tested, so "NO_FILE" or an empty reply ends the
                        // loop at once.
                        if ((strFile[0] == "NO_FILE") || (strFile[0] == ""))
                        {
                            break;
                        }

                        // Even positions hold the names.
                        var TempFileName = strFile[i];

                        // 表示対象のファイル名かチェックする
                        if (m_CommTarget.IsFileDisplayEnable(TempFileName))
                        {
                            // 表示対象だったら、TreeViewに登録する
                            var FileNode = new TreeNode(TempFileName);

                            //--- 各種ファイルのアイコン表示
                            if (TempFileName.Contains(".CSV"))
                            {
                                // The icon comes from a case-sensitive substring test checked in
                                // the order CSV, BMP, SET, BIN, so "X.CSV.BIN" gets the CSV icon;
                                // any index other than 0 marks the node as a file.
                                FileNode.ImageIndex = 1;               //CSVファイルアイコン
                                FileNode.SelectedImageIndex = 1;       //CSVファイルアイコン
                            }
                            else if (TempFileName.Contains(".BMP"))
                            {
                                // BMP icon at position 2 of the image list.
                                FileNode.ImageIndex = 2;               //BMPファイルアイコン
                                FileNode.SelectedImageIndex = 2;       //BMPファイルアイコン
                            }
                            else if (TempFileName.Contains(".SET"))
                            {
                                // SET icon at position 3.
                                FileNode.ImageIndex = 3;           //設定ファイルアイコン
                                FileNode.SelectedImageIndex = 3;   //設定ファイルアイコン
                            }
                            else if (TempFileName.Contains(".BIN"))
                            {
                                // BIN icon at position 4.
                                FileNode.ImageIndex = 4;            //バイナリファイルアイコン
                                FileNode.SelectedImageIndex = 4;    //バイナリファイルアイコン
                            }
                            else
                            {
                                // Any other name gets index 5, which still counts as a file since
                                // it is not 0.
                                FileNode.ImageIndex = 5;             //その他ファイルアイコン
                                FileNode.SelectedImageIndex = 5;     //その他ファイルアイコン
                            }

                            // Files go under the selected folder node.
                            if (treeView.SelectedNode != null)
                            {
                                treeView.SelectedNode.Nodes.Add(FileNode);
                            }
                            else
                            {
                                // Top-level fallback, as in AddFolderNode.
                                treeView.Nodes.Add(FileNode);
                            }
                        }
                    }

                }

                else
                {
                    // No selection, nothing to list.
                    return;
                }

            }
            catch (Exception err)
            {
                // Query or parse errors are only logged.
                Console.WriteLine("Download.AddFileNode: err: {0}", err);
            }
        }

        /// <summary>
        /// ファイルサイズの取得
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void GetFileSize(TreeView treeView)
        {
            // Shows the selected file's size in whole kilobytes in textBoxFileSize.
            try
            {
                // No selection leaves the text box unchanged.
                if (treeView.SelectedNode == null)
                {
                    return;
                }

                // Same separator rule as the listing methods.
                treeView.PathSeparator = "\\";

                string strMediaName;
                string strFolderName;
                string strFileName;
                // For a file node this gives its media, its folder below the media and its name.
                GetMediaFolderFileNameFromTreeView(treeView, out strMediaName, out strFolderName, out strFileName);

                var args = new CCommTarget.ExecQueryEvenArgs(strFolderName, strFileName);
                // int.Parse throws on a reply that is not a number; the catch below then leaves
                // the previous text in the box.
                int sFileSize = int.Parse(m_CommTarget.CmdExecQueryFileSize(strMediaName, args).Replace("\r\n", ""));
                // Rounds up to whole kilobytes: 1500 bytes is 1.46 KB and shows 2, 2048 shows 2,
                // and 0 stays 0.
                var kbyte = ToRoundUp(sFileSize / 1024.0d, 0);
                // The "#,#" format groups digits, so 1234567 shows as "1,234,567" with the current
                // culture's separator, and 0 shows as an empty string.
                textBoxFileSize.Text = string.Format("{0:#,#}", (int)kbyte);
            }
            catch (Exception err)
            {
                // Errors are only logged.
                Console.WriteLine("Download.GetFileSize: err: {0}", err);
            }

        }

        /// <summary>
        /// TreeViewで選択したNodeへのダウンロード実行
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void treeViewUSB_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // A non-zero ImageIndex means a file: only its size is shown; folders and media
            // instead get their children listed below.
            if (treeViewUSB.SelectedNode.ImageIndex != 0)       //ファイル名の場合、表示フォルダ変更処理を行わない
            {
                //--- X:/Media名　存在チェック  
                string strPath;
                string strFolderName;
                string fileName;
                // strPath receives the media name.
                GetMediaFolderFileNameFromTreeView(treeViewUSB, out strPath, out strFolderName, out fileName);

                // 選択Nodeのメディアが存在するかチェック
                if (!m_CommTarget.IsMediaExist(strPath))
                {
                    // The message names the missing media, and the controls stay disabled until a
                    // later check succeeds.
                    MessageBox.Show(string.Format(Properties.Resources.IDS_MediaNotFound, strPath));
                    treeViewUSB.Enabled = false;
                    buttonDownload.Enabled = false;
                    buttonDelete.Enabled = false;

                    return;
                }
                // The size query runs on the UI thread.
                GetFileSize(treeViewUSB);
                // Files have no children to list.
                return;
            }

            // Clears a size left from an earlier file selection.
            textBoxFileSize.Text = "";
            // Folders are listed before files, and AddFolderNode clears the children first, so
            // each selection rebuilds the node.
            AddFolderNode(treeViewUSB);
            // Files follow the subfolders under the same node.
            AddFileNode(treeViewUSB);
        }

        /// <summary>
        /// フォームロード処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Download_Load(object sender, EventArgs e)
        {
            // Removes the nodes InitializeComponent loaded from resources, so the tree is empty
            // until Contents is pressed.
            treeViewUSB.Nodes.Clear();
        }

        /// <summary>
        /// ダウンロードボタンの処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonDownload_Click(object sender, EventArgs e)
        {
            // Downloads the selected file, or the whole selected folder or media, to a path chosen
            // in a save dialog.
            try
            {
                // Nothing is selected, so there is nothing to download.
                if (treeViewUSB.SelectedNode == null)
                {
                    return;
                }

                //--- X:/Media名　存在チェック  
                string MediaName = string.Empty;
                string FolderPath = string.Empty;
                string fileName = string.Empty;
                // A node with a parent is a folder or file under a media; a top-level node is the
                // media itself and its text is the media name.
                if (treeViewUSB.SelectedNode.Parent != null)
                {
                    GetMediaFolderFileNameFromTreeView(treeViewUSB, out MediaName, out FolderPath, out fileName);
                }
                else
                {
                    // Top-level node: the media name is the node text.
                    MediaName = treeViewUSB.SelectedNode.Text;
                }


                //--- Mediaが存在するかチェックする
                if (!m_CommTarget.IsMediaExist(MediaName))
                {
                    // Same disabling as in AddFolderNode when the media has gone.
                    treeViewUSB.Enabled = false;
                    buttonDownload.Enabled = false;
                    buttonDelete.Enabled = false;
                    // The message names the media that did not answer.
                    MessageBox.Show(string.Format(Properties.Resources.IDS_MediaNotFound, MediaName));

                    // Stops before the save dialog opens.
                    return;
                }

                //--- 名前を付けて保存ダイアログ表示
                SaveFileDialog sfd = saveFileDialog1;
                // The node name becomes the suggested save name, for a folder or media as well as
                // for a file.
                if (treeViewUSB.SelectedNode != null)
                {
                    fileName = treeViewUSB.SelectedNode.Text;
                }
                // Suggests the node name in the dialog.
                sfd.FileName = fileName;
                // Makes the dialog restore the working directory when it closes.
                sfd.RestoreDirectory = true;
                // Cancelling the dialog ends the click with nothing started.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The flag and counters are reset before any thread starts, since the threads
                    // read them.
                    m_cancelFlag = false;

                    // Progress display starts empty for the new transfer.
                    progressBarDownload.Value = 0;
                    progressBarDownload.DisplayString = "";

                    // Counters for the new run; m_downNum is set below, m_downCount by the
                    // threads.
                    m_downNum = 0;
                    m_downCount = 0;

                    // Fixed before GetMediaFolderFileNameFromTreeView splits FullPath again.
                    treeViewUSB.PathSeparator = "\\";
                    // A file node: one thread for one file.
                    if (treeViewUSB.SelectedNode.ImageIndex != 0)      //ファイル名のダウンロード
                    {
                        // m_downNum becomes 1, so the single thread's count reaches it and the
                        // completion message shows.
                        ++m_downNum;
                        // The "n / total" label is hidden for a single file.
                        labelProgressNum.Visible = false;
                        // A file always sits under a media, so its names are re-read from the
                        // tree.
                        if (treeViewUSB.SelectedNode.Parent != null)
                        {
                            GetMediaFolderFileNameFromTreeView(treeViewUSB, out MediaName, out FolderPath, out fileName);
                        }

                        // The dialog path is the full local file name for this single file.
                        var SendInfoCls = new DownloadClass(sfd.FileName, fileName, FolderPath, MediaName, treeViewUSB.PathSeparator);

                        var thread = new System.Threading.Thread(this.DownloadThread);
                        // The thread name is only a label and takes no part in the transfer.
                        thread.Name = string.Format("{0}{2}{1}", FolderPath, fileName, MediaName, treeViewUSB.PathSeparator);
                        // Allows one cancel or completion message for this run.
                        m_DownloadCancel_MessageDisp = true;
                        // The thread runs DownloadThread with the entry built above.
                        thread.Start(SendInfoCls);
                    }
                    else     //フォルダのダウンロード
                    {
                        // For a folder or media, FolderPath is its path below the media ("" for a
                        // media) and fileName is empty.
                        GetMediaFolderFileNameFromTreeView(treeViewUSB, out MediaName, out FolderPath, out fileName);
                        // Drops entries from an earlier folder download.
                        sendInfoList.Clear();

                        //--- フォルダ情報取得
                        GetDownLoadInformation(sfd.FileName, MediaName, FolderPath, fileName, treeViewUSB.PathSeparator);

                        // The label shows progress as files done over files in total.
                        labelProgressNum.Visible = true;
                        // For example "0 / 12" before the first file ends.
                        labelProgressNum.Text = "0 / " + m_downNum.ToString();

                        // One thread per file, all waiting on m_lockObj, so they transfer one at a
                        // time; the order in which they take the lock is not set by this code, and
                        // an empty list starts no thread and leaves "0 / 0".
                        foreach (DownloadClass sendInfo in sendInfoList)
                        {
                            // Each thread gets its own DownloadClass entry.
                            var thread = new System.Threading.Thread(this.DownloadThread);
                            // Label only, built from the entry's folder, file name and separator.
                            thread.Name = string.Format("{0}{2}{1}", sendInfo.m_USBFolderPath, sendInfo.m_USBFileName, sendInfo.m_PathSeparator);
                            // Set on every start; it is cleared after the first message.
                            m_DownloadCancel_MessageDisp = true;
                            // Threads start at once and block on the lock inside DownloadThread.
                            thread.Start(sendInfo);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Errors before any thread starts are only logged.
                Console.WriteLine("Download.buttonDownload_Click: err: {0}", err);
            }
        }

        /// <summary>
        /// ダウンロード処理スレッド
        /// </summary>
        /// <param name="args">(I) : 引数(CommandLine)</param>
        /// <param name="">(O) :  </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void DownloadThread(Object args)
        {
            // Held for the whole body, so a second download or delete thread waits here until this
            // one has finished its file and its UI updates.
            lock (m_lockObj)
            {
                // Any failure is only logged; the controls are then not re-enabled by this thread.
                try
                {
                    // The argument is the DownloadClass built by the click handler.
                    DownloadClass info = (DownloadClass)args;

                    // Invoke runs the delegate on the UI thread and waits for it; only Cancel
                    // stays usable during the transfer.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // [LOAD] 便宜的にボタンをDisabledに
                        buttonContents.Enabled = false;
                        // The tree is locked so the selection cannot change during the transfer.
                        treeViewUSB.Enabled = false;
                        buttonDownload.Enabled = false;
                        buttonDelete.Enabled = false;

                        // [Cancel]有効
                        buttonCancel.Enabled = true;

                        // [Close]無効 
                        buttonClose.Enabled = false;
                    }));

                    // Set when the name could not be used as a local file name.
                    bool invalidChar = false;

                    //------ ファイル名に / や / を付けないようにチェックする
                    char[] invalidFilechars = Path.GetInvalidFileNameChars();
                    // A name containing any character from Path.GetInvalidFileNameChars is skipped
                    // without transfer, yet still counted as done below.
                    if (info.m_USBFileName.IndexOfAny(invalidFilechars) >= 0)
                    {
                        // The file is skipped but the thread goes on to update the counters.
                        invalidChar = true;
                    }

                    // After a cancel or a failed transfer, threads still waiting on the lock do no
                    // transfer and fall through to the cancel branch.
                    if (m_cancelFlag == false && !invalidChar)
                    {
                        // Transfers the file in parts; a failure inside sets m_cancelFlag rather
                        // than throwing.
                        DownloadFile(info.m_savePath, info.m_USBFileName, info.m_USBFolderPath, info.m_MediaName);
                    }

                    // Re-enables the controls on the UI thread whether this file succeeded, was
                    // skipped or was cancelled.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // [LOAD] 便宜的にボタンをEnabledに
                        buttonContents.Enabled = true;
                        // The tree becomes usable again after each file.
                        treeViewUSB.Enabled = true;
                        buttonDownload.Enabled = true;
                        buttonDelete.Enabled = true;

                        // Cancel is disabled until the next thread disables the other controls
                        // again.
                        buttonCancel.Enabled = false;

                        // [Close]有効
                        buttonClose.Enabled = true;

                        // A cancelled run resets the progress bar and returns before counting, so
                        // m_downCount never reaches m_downNum and no completion message appears.
                        if (m_cancelFlag)
                        {
                            // This Invoke is called on the UI thread itself, so the inner delegate
                            // runs inline.
                            this.Invoke(new MethodInvoker(delegate()
                            {
                                // Clears the bar after a cancel.
                                progressBarDownload.Value = 0;
                                progressBarDownload.DisplayString = "";
                                //--- ダウンロードがキャンセルされた時の表示
                                if (m_DownloadCancel_MessageDisp)
                                {
                                    // A non-blank error text from the transfer is shown above the
                                    // cancel text.
                                    if (string.IsNullOrWhiteSpace(m_CommTarget.m_DownloadFilePart_ErrorMsg))
                                    {
                                        MessageBox.Show(Properties.Resources.IDS_MediaFileDownloadCancelled);
                                    }
                                    else
                                    {
                                        // Error text, a line break, then the cancel text.
                                        MessageBox.Show(string.Format("{0}{1}{2}",
                                            m_CommTarget.m_DownloadFilePart_ErrorMsg,
                                            "\r\n",
                                            Properties.Resources.IDS_MediaFileDownloadCancelled));
                                    }
                                    // Threads ending later in the same cancelled run skip the
                                    // message.
                                    m_DownloadCancel_MessageDisp = false;
                                }
                            }));
                            // Leaves the delegate only; the thread then releases the lock.
                            return;
                        }

                        //--- 総ダウンロード済み件数 +1(100%にするため)
                        ++m_downCount;
                        // Counts skipped invalid names too: with three files of which one is
                        // skipped, the label goes 1/3, 2/3, 3/3 and the completion message shows.
                        labelProgressNum.Text = m_downCount.ToString() + " / " + m_downNum.ToString();

                        //---全ファイルダウンロードが終わったということ
                        if (m_downCount == m_downNum)
                        {
                            // Shown once, by the thread that brings the count to the total.
                            MessageBox.Show(Properties.Resources.IDS_MediaFileDownloadCompleted);
                            // Stops a later cancel in the same run from showing a message.
                            m_DownloadCancel_MessageDisp = false;
                        }
                    }));
                }
                catch (Exception err)
                {
                    // Logged only; controls disabled at the start stay disabled if the failure
                    // came before the second Invoke.
                    Console.WriteLine("Download.DownloadThread: err: {0}", err);
                }
            }
        }

        /// <summary>
        /// ダウンロード実行
        /// </summary>
        /// <param name="fileName">(I)   :File name as Save</param>
        /// <param name=""></param>
        /// <returns></returns>
        private void DownloadFile(string aFileFullPass, string fileName, string folderPath, string MediaName)
        {
            // Bytes the target reports for the file.
            int downloadSize;
            // Bytes written so far; also the offset of the next part.
            int recvDataTotalSize;

            try
            {
                // Both start at zero for each file.
                downloadSize = 0;
                recvDataTotalSize = 0;

                // Reopens the connection with a 5 timeout for the transfer; the finally block sets
                // it back to 1 on every exit.
                m_CommTarget.Close();
                m_CommTarget.m_timeout = 5;
                m_CommTarget.Open();

                //--- クエリ時に引数として何のファイルを指示するか
                var args = new CCommTarget.ExecQueryEvenArgs(folderPath, fileName);

                //--- ファイルサイズをクエリで取得
                // A reply that is no size ends the transfer in the catch, as a failed part does.
                if (!int.TryParse(m_CommTarget.CmdExecQueryFileSize(MediaName, args), out downloadSize))
                {
                    // Handled by the catch below, which turns the failure into a cancel.
                    throw new System.InvalidOperationException("No file size.");
                }

                // The bar's maximum is the file size in bytes, so Value below is bytes received.
                this.Invoke(new MethodInvoker(delegate()
                {
                    // A 0-byte file skips the loop below and leaves an empty local file.
                    progressBarDownload.Maximum = downloadSize;
                }));

                // FileMode.Create replaces an existing local file of the same name; the stream
                // closes on every exit, leaving any partial data on disk.
                using (var fs = new FileStream(aFileFullPass, FileMode.Create, FileAccess.Write))
                {
                    //--- ファイルが終わるまでMAXデータサイズファイルを分割して受信し続ける
                    while (recvDataTotalSize < downloadSize)
                    {
                        // Reset for each part so only this part's count is added.
                        int readSize = 0;

                        //--- キャンセルボタンが押された場合は強制終了
                        if (m_cancelFlag)
                        {
                            // Checked before every part, so Cancel stops at the next part boundary
                            // and leaves the partial file.
                            break;
                        }

                        //--- 分割ファイルダウンロード実行(引数：次取得先 Media名 ファイル名 フォルダ名)
                        readSize += m_CommTarget.DownloadFilePart(fs, recvDataTotalSize, downloadSize, fileName, folderPath, MediaName);

                        // A negative count from DownloadFilePart marks a failed part.
                        if (readSize < 0)
                        {
                            // Caught below, which sets the cancel flag for the whole run.
                            throw new System.InvalidOperationException("Connection fail.");
                        }

                        //--- 次にデータを取得するときの先頭位置にセット
                        recvDataTotalSize += readSize;

                        //--- ProgressBarの値 更新
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            // ダウンロードサイズの計算
                            int mbyte = recvDataTotalSize / 1024 / 1024;
                            if (mbyte >= 1)
                            {
                                // Shows whole megabytes with digit grouping.
                                progressBarDownload.DisplayString = string.Format("{0}(Mbyte)", mbyte.ToString("#,##0"));
                            }
                            else
                            {
                                // Below 1 MB the bar carries no text.
                                progressBarDownload.DisplayString = "";
                            }

                            //--- データサイズ
                            progressBarDownload.Value = recvDataTotalSize;
                        }));
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure, including a bad size reply, ends as a cancel, so threads still
                // waiting skip their files and DownloadThread shows the cancel message.
                Console.WriteLine("Download.DownloadFile: err: {0}", err);
                // キャンセル扱いで終了する。
                m_cancelFlag = true;
            }
            finally
            {
                // 例外アウト等でのタイムアウトを元に戻す
                m_CommTarget.m_timeout = 1;
            }

        }

        /// <summary>
        /// フォルダダウンロード実行
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void GetDownLoadInformation(string sfdDialogPath, string MediaName, string folderPath, string fileName, string strPathSeparator)
        {
            #region << Log >>

            // Log line for each folder visited.
            Console.WriteLine(
                 "GetDownLoadInformation　sfdDialogPath = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                 , sfdDialogPath, MediaName, folderPath, fileName);

            #endregion

            //--- ダウンロード菅加フォルダの場合は、以下を無視する
            if (!m_CommTarget.IsFolderDownloadEnable(folderPath.Replace(strPathSeparator, "")))
            {
                // A folder that may not be downloaded is skipped with its whole subtree, and no
                // local directory is made for it; the check gets the path with separators removed,
                // so "DATA\SUB" is passed as "DATASUB".
                return;
            }
            //--- 指定のMedia上のフォルダをローカルに作る
            Directory.CreateDirectory(sfdDialogPath);

            //--- フォルダパス、ファイル名を引数に、フォルダの存在チェック
            var args = new CCommTarget.ExecQueryEvenArgs(folderPath, fileName);
            // Separator passed with the folder path, as in the listing methods.
            args.treeView_PathSeparator = treeViewUSB.PathSeparator;
            // Subfolder names of this folder, comma-separated.
            string[] result = m_CommTarget.CmdExecQueryFolderName(MediaName, args).Replace("\r\n", "").Split(',');

            //--- 該当のフォルダ名が返ってきたら続ける、ないなかったら入り口に戻る
            foreach (string str in result)
            {
                // Same sentinel rule as AddFolderNode.
                if (str == "NO_FOLDER" || str == "")
                {
                    break;
                }

                //--- Media上のフォルダパスをローカル保存場所を作る
                string sFileFullPass = Path.Combine(sfdDialogPath, str);
                // Path.Combine joins with the platform's directory separator.
                string sFolderPath = Path.Combine(folderPath, str);

                // Subfolder queries carry an empty file name.
                string sFileName = string.Empty;

                //---Media上のフォルダパスすべてを渡し、配下のフォルダ名を取得し、ローカルフォルダを再帰的に作成
                GetDownLoadInformation(sFileFullPass, MediaName, sFolderPath, sFileName, strPathSeparator);
            }
            #region << Log >>

            // Logged after the subfolders are done.
            Console.WriteLine(
                "GetDownLoadInformation_FileDownLoad　sfdDialogPath = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                , sfdDialogPath, MediaName, folderPath, fileName);

            #endregion
            //--- フォルダ配下にあるファイルのダウンロード
            result = (m_CommTarget.CmdExecQueryFileName(MediaName, args)).Replace("\r\n", "").Split(',');

            // Name and one more field per file, so every second item is a name.
            for (int i = 0; i < result.Length; i += 2)
            {
                // Only the first item is tested for "NO_FILE" or an empty reply.
                if ((result[0] == "NO_FILE") || (result[0] == ""))
                {
                    break;
                }
                // Even positions hold the names.
                var TempFileName = result[i];

                //--- downloadディレクトリにあるファイルはパス
                if (m_CommTarget.IsFileDownloadEnable(TempFileName))
                {
                    // Local path of the file inside this folder's local directory.
                    string sFileFullPass = Path.Combine(sfdDialogPath, TempFileName);

                    //--- ダウンロード引数リストに格納
                    var SendInfoCls = new DownloadClass(sFileFullPass, TempFileName, folderPath, MediaName, strPathSeparator);
                    // DownloadThread reads this list's entries once the click handler starts a
                    // thread per entry.
                    sendInfoList.Add(SendInfoCls);

                    //--- 全体のファイル数をカウント
                    ++m_downNum;
                }
            }
        }

        /// <summary>
        /// [キャンセル]ボタンのクリックイベント処理
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only sets the flag: a running transfer stops before its next part, threads waiting
            // on the lock skip their file, and a DeleteThread that has not yet deleted skips its
            // delete.
            m_cancelFlag = true;
        }

        /// <summary>
        /// [ファイル削除]ボタンのクリックイベント処理
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            // Deletes the selected file, or the selected folder or media contents, after a
            // confirmation.
            try
            {
                //--- X:/Media名　存在チェック  
                string strFolderName = string.Empty;
                string strFileName = string.Empty;

                // Nothing is selected, so nothing is deleted.
                if (treeViewUSB.SelectedNode == null)
                {
                    return;
                }
                string strMediaName = string.Empty;
                // A top-level node is a media and its text is the media name.
                if (treeViewUSB.SelectedNode.Parent != null)
                {
                    GetMediaFolderFileNameFromTreeView(treeViewUSB, out strMediaName, out strFolderName, out strFileName);
                }
                else
                {
                    // Media node: the node text is the media name.
                    strMediaName = treeViewUSB.SelectedNode.Text;
                }

                // Same missing-media handling as the download button.
                if (!m_CommTarget.IsMediaExist(strMediaName))
                {
                    treeViewUSB.Enabled = false;
                    buttonDownload.Enabled = false;
                    buttonDelete.Enabled = false;
                    MessageBox.Show(string.Format(Properties.Resources.IDS_MediaNotFound, strMediaName));

                    // No confirmation is shown for a missing media.
                    return;
                }
                //--- ファイル削除確認メッセージ表示
                DialogResult result = MessageBox.Show(Properties.Resources.IDS_ConfirmDeleteFile, "",
                                                    MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Warning,
                                                    MessageBoxDefaultButton.Button2);

                // Only "Yes" deletes; the default button is "No".
                if (result == System.Windows.Forms.DialogResult.Yes)
                {
                    //--- ファイル削除
                    m_cancelFlag = false;

                    // Fixed before FullPath is split again in the delete path.
                    treeViewUSB.PathSeparator = "\\";
                    // Old entries would make the finish handler wait for deletes that are not part
                    // of this run.
                    deleteInfoList.Clear();
                    // A file node: one thread deletes it and removes its node on success.
                    if (treeViewUSB.SelectedNode.ImageIndex != 0)    //ファイルの場合は、即削除
                    {
                        // deleteInfoList stays empty here, so the finish handler returns at once
                        // for this delete.
                        var delCls = new DeleteClass(treeViewUSB.SelectedNode, strMediaName);
                        // The delete runs on its own thread and waits on m_lockObj like a
                        // download.
                        var thread = new System.Threading.Thread(this.DeleteThread);
                        // Label only.
                        thread.Name = treeViewUSB.SelectedNode.Text;
                        // The button handler returns at once; DeleteThread updates the tree later.
                        thread.Start(delCls);
                    }
                    else          //フォルダの場合は、ファイルから削除
                    {
                        // The walk pumps messages while it waits for its threads, and each thread
                        // enables the buttons when it ends, so the form takes no clicks until the
                        // walk has ended.
                        this.Enabled = false;
                        // The walk runs here on the UI thread and returns only after every delete
                        // it started has ended.
                        try
                        {
                            // Deletes the files and subfolders under the selected node, then the
                            // node's folder itself.
                            GetDeleteFolderInformation(treeViewUSB);
                        }
                        finally
                        {
                            // Runs even if the walk throws, so the form cannot stay disabled.
                            this.Enabled = true;
                        }
                    }
                }
                else
                {
                    //--- キャンセルが押された場合はなにもしない
                }

            }
            catch (Exception err)
            {
                // Errors are only logged.
                Console.WriteLine("Download.buttonDelete_Click: err: {0}", err);
            }
        }

        /// <summary>
        /// ファイル削除処理スレッド
        /// </summary>
        /// <param name="args">(I) : 引数(CommandLine)</param>
        /// <param name="">(O) :  </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void DeleteThread(Object args)
        {
            // Shares the lock with DownloadThread, so deletes and downloads never overlap.
            lock (m_lockObj)
            {
                try
                {
                    // Result of DeleteFile for this entry.
                    bool bret;
                    // The argument is the DeleteClass built by the click handler or the folder
                    // walk.
                    DeleteClass delCls = (DeleteClass)args;

                    // The controls stay disabled while the delete command runs.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // [LOAD] 便宜的にボタンをDisabledに
                        buttonContents.Enabled = false;
                        treeViewUSB.Enabled = false;
                        buttonDownload.Enabled = false;
                        buttonDelete.Enabled = false;

                        // [Close]無効 
                        buttonClose.Enabled = false;
                    }));

                    // After a cancel the delete is skipped, but the finally block still re-enables
                    // the controls and raises the finish event.
                    if (m_cancelFlag == false)
                    {
                        // Sends the delete command and checks the status reply.
                        bret = DeleteFile(delCls);
                        if (bret)
                        {
                            // Recorded on the shared entry, which is also in deleteInfoList, so
                            // the finish handler sees it.
                            delCls.m_DeleteSuccess = true;
                        }
                        // Node removal happens on the UI thread.
                        this.Invoke(new MethodInvoker(delegate()
                        {
                            // The node is removed only after a successful delete and only when the
                            // entry has one; entries for unloaded folders carry null.
                            if (bret && delCls.m_treeNode != null)
                            {
                                delCls.m_treeNode.Remove();
                            }
                        }));
                    }
                }
                catch (Exception err)
                {
                    // Errors are only logged; the finally block still runs.
                    Console.WriteLine("Download.DeleteThread: err: {0}", err);
                }
                finally
                {
                    // Re-enables the controls after every delete, including failed and cancelled
                    // ones.
                    this.Invoke(new MethodInvoker(delegate()
                    {
                        // [LOAD] 便宜的にボタンをEnabledに
                        buttonContents.Enabled = true;
                        treeViewUSB.Enabled = true;
                        buttonDownload.Enabled = true;
                        buttonDelete.Enabled = true;
                        // [Close]有効
                        buttonClose.Enabled = true;
                    }));
                    // The event is raised on this worker thread while it still holds m_lockObj, so
                    // the handler runs here, not on the UI thread.
                    if (threadFinishEventHandler != null)
                    {
                        // Signals that this entry has ended.
                        threadFinishEventHandler(this, (DeleteClass)args);
                    }
                }
            }
        }

        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void GetDeleteFolderInformation(TreeNode tn, string MediaName, string folderPath,
                                                                    string fileName, string strPathSeparator)
        {
            // Deletes one media folder depth first: its subfolders by recursion, then each file on
            // its own DeleteThread, then the folder itself if the target permits it, waiting after
            // each stage; tn is the folder's node or null when the folder was never loaded.
            if (tn == null)
            {
                Console.WriteLine(
                    "GetDeleteFolderInformation_TreeNode　TreeNode = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                    , "null", MediaName, folderPath, fileName);
            }
            else
            {
                // Logs the node text when there is a node.
                Console.WriteLine(
                    "GetDeleteFolderInformation_TreeNode　TreeNode = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                    , tn.Text, MediaName, folderPath, fileName);
            }
            //--- フォルダパス、ファイル名を引数に、フォルダの存在チェック
            var args = new CCommTarget.ExecQueryEvenArgs(folderPath, fileName);
            // The same args object is used for the file query below, so both queries name this
            // folder.
            args.treeView_PathSeparator = treeViewUSB.PathSeparator;
            // Subfolder names of this folder, comma-separated.
            string[] result = m_CommTarget.CmdExecQueryFolderName(MediaName, args).Replace("\r\n", "").Split(',');

            //--- 該当のフォルダ名が返ってきたら続ける、ないなかったら入り口に戻る
            foreach (string str in result)
            {
                // Same sentinel rule as the folder listings.
                if (str == "NO_FOLDER" || str == "")
                {
                    // Reset again before the file stage below.
                    _bthreadFinished = true;
                    break;
                }

                // Media path of the subfolder, for example "DATA" combined with "SUB".
                string sFolderPath = Path.Combine(folderPath, str);
                // Subfolder entries carry an empty file name.
                string sFileName = string.Empty;

                // Overwritten by GetNodesIndex below.
                int iGetNodesIndex = -1;

                // Finds the loaded child folder node by text so its node can be removed after
                // deletion; -1 when tn is null or the folder was never listed.
                iGetNodesIndex = GetNodesIndex(tn, str, true);
                if (iGetNodesIndex != -1)
                {
                    // Recurses with the matching child node.
                    GetDeleteFolderInformation(tn.Nodes[iGetNodesIndex], MediaName, sFolderPath, sFileName,
                                                    strPathSeparator);
                }
                else
                {
                    // Recurses without a node; the deletes still go out by name.
                    GetDeleteFolderInformation(null, MediaName, sFolderPath, sFileName,
                                                    strPathSeparator);
                }
            }

            #region << Log >>

            if (tn == null)
            {
                Console.WriteLine(
                    "GetDeleteFolderInformation_FileDownLoad_TreeNode　TreeNode = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                    , "null", MediaName, folderPath, fileName);
            }
            else
            {
                Console.WriteLine(
                    "GetDeleteFolderInformation_FileDownLoad_TreeNode　TreeNode = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                    , tn.Text, MediaName, folderPath, fileName);
            }

            #endregion

            //--- フォルダ配下にあるファイルの削除
            //フォルダクエリ発行時の「引数」はもう使われないので、ファイルクエリに変更する：
            result = (m_CommTarget.CmdExecQueryFileName(MediaName, args)).Replace("\r\n", "").Split(',');
            // Cleared so the wait below lasts until the finish handler reports that this folder's
            // files are done.
            _bthreadFinished = false;
            // Name and one more field per file, so every second item is a name.
            for (int i = 0; i < result.Length; i += 2)
            {
                // No files: nothing to wait for, so the flag is set and the wait below ends at
                // once.
                if ((result[0] == "NO_FILE") || (result[0] == ""))
                {
                    // Lets the wait loop below end immediately.
                    _bthreadFinished = true;
                    break;
                }
                // Even positions hold the names.
                var TempFileName = result[i];
                // Built either with a matching node or with null.
                DeleteClass fileDelCls;
                // Overwritten by GetNodesIndex below.
                int iGetNodesIndex = -1;
                // Looks for a file node, not a folder node, with this name.
                iGetNodesIndex = GetNodesIndex(tn, TempFileName, false);
                if (iGetNodesIndex != -1)
                {
                    // File entry with its node; a successful delete removes the node.
                    fileDelCls = new DeleteClass(tn.Nodes[iGetNodesIndex], MediaName, folderPath, TempFileName,
                                                        strPathSeparator, false);
                }
                else
                {
                    // File entry without a node; only the target is changed.
                    fileDelCls = new DeleteClass(null, MediaName, folderPath, TempFileName,
                                                        strPathSeparator, false);
                }
                // Added before the thread starts so the finish handler can find it by reference.
                deleteInfoList.Add(fileDelCls);

                // One thread per file, serialized by m_lockObj.
                var thread = new System.Threading.Thread(this.DeleteThread);
                // Label only.
                thread.Name = string.Format("{0}{2}{1}", folderPath, TempFileName, strPathSeparator);
                // Each thread raises the finish event when it ends.
                thread.Start(fileDelCls);
            }
            // DeleteThread updates controls through Invoke, which only completes while the UI
            // thread handles messages, so this wait pumps them with DoEvents; it ends when every
            // entry with this folder path has finished, for example after both A and B in a folder
            // holding A and B.
            while (!_bthreadFinished)
            {
                // Lets queued Invoke calls from the delete threads run.
                System.Windows.Forms.Application.DoEvents();
                // Short sleep between checks.
                System.Threading.Thread.Sleep(1);
            }

            //--- 空フォルダかどうか
            if (!m_CommTarget.IsFolderDeletePermission(folderPath, strPathSeparator))
            {
                // The folder is kept, along with its node, when the target does not permit
                // deleting it.
                return;
            }

            //--- データ取得スレッド終了待機してフォルダ削除
            //--- フォルダ削除
            _bthreadFinished = false;
            // The folder entry has the same m_FolderPath as this folder's files, all already
            // finished, so its own end alone releases the wait below.
            var folderDelCls = new DeleteClass(tn, MediaName, folderPath, fileName, strPathSeparator, true);

            // Marks the folder the user chose, so only its failure shows a message.
            if (tn != null && tn.IsSelected)
            {
                // Read by the finish handler.
                folderDelCls.m_IsSelectedFolder = true;
            }
            // Added before the thread starts, as with the files.
            deleteInfoList.Add(folderDelCls);

            // Deletes the folder itself, with m_FileName empty.
            var folderDelThread = new System.Threading.Thread(this.DeleteThread);
            // Label only.
            folderDelThread.Name = string.Format("{0}{2}{1}", folderPath, fileName, strPathSeparator);
            // The thread raises the finish event when it ends.
            folderDelThread.Start(folderDelCls);
            // Waits for the folder delete, pumping messages for the same reason as above.
            while (!_bthreadFinished)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(1);
            }
        }

        /// <summary>
        /// 削除フォルダパス情報取得(親フォルダからたどる)
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void GetDeleteFolderInformation(TreeView treeViewUSB)
        {
            // The caller has already checked that a node is selected.
            TreeNode tn = treeViewUSB.SelectedNode;
            string MediaName = string.Empty;
            string FolderPath = string.Empty;
            string fileName = string.Empty;
            // For a media node FolderPath is "", so the walk starts at the media root.
            GetMediaFolderFileNameFromTreeView(treeViewUSB, out MediaName, out FolderPath, out fileName);

            Console.WriteLine(
                "GetDeleteFolderInformation_TreeView　TreeNode = {0}, MadiaName = {1}, FolderPath = {2}, fileName = {3}"
                , tn.Text, MediaName, FolderPath, fileName);

            //--- 再帰呼出しで削除フォルダパス情報を取得
            GetDeleteFolderInformation(tn, MediaName, FolderPath, fileName, treeViewUSB.PathSeparator);
        }

        /// <summary>
        ///フォルダ削除完了のハンドラ
        /// </summary>
        /// <param name="">(I) : sender</param>
        /// <param name="">(I) : args</param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        public void Download_threadFinishEventHandler(object sender, object args)
        {
            // An empty list means a single-file delete, which needs no tracking.
            if (deleteInfoList.Count <= 0)
            {
                return;
            }

            // The entry DeleteThread just finished.
            DeleteClass delCls = (DeleteClass)args;
            // Found by reference, since the same object was added to the list and passed to the
            // thread.
            int index = deleteInfoList.IndexOf(delCls);

            if (index >= 0)
            {
                // Marks this entry as done.
                deleteInfoList[index].m_FileDeleteFinished = true;
            }

            // Returns while any entry with the same folder path is unfinished, leaving the walk
            // waiting. Once none remain, a failure message is shown only when the finished entry
            // is the selected folder, its delete failed and no cancel was requested; then the wait
            // is released.
            foreach (DeleteClass del in deleteInfoList)
            {
                if (del.m_FolderPath == delCls.m_FolderPath && !del.m_FileDeleteFinished)
                {
                    // Leaves _bthreadFinished false, so the walk keeps waiting.
                    return;
                }
            }

            //--- 最後、フォルダの削除結果通知
            if (!m_cancelFlag && deleteInfoList.Count > 0 && deleteInfoList[index].m_IsFolder == true &&
                deleteInfoList[index].m_IsSelectedFolder == true && !deleteInfoList[index].m_DeleteSuccess)
            {
                //--- ファイル削除失敗メッセージを表示
                this.Invoke((MethodInvoker)(() => MessageBox.Show(this, Properties.Resources.IDS_DeleteFileFailure)));
            }

            // Ends the walk's current wait loop.
            _bthreadFinished = true;
        }

        /// <summary>
        ///指定Nodeのインデックスを返します
        /// </summary>
        /// <param name="">(I) : tn</param>
        /// <param name="">(I) : NodeTextString</param>
        /// <param name="">(I) : IsFolder</param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns>戻り値:int</returns>
        private int GetNodesIndex(TreeNode tn, string NodeTextString, bool IsFolder)
        {
            // -1 means no matching child.
            int iRet = -1;
            // The walk passes null for folders that were never loaded.
            if (tn == null)
            {
                return iRet;
            }
            // A node without children has no match.
            if (tn.Nodes.Count > 0)
            {
                for (int i = 0; i < tn.Nodes.Count; i++)
                {
                    // Takes the first child with the same text and the right kind, so a folder and
                    // a file of the same name are told apart by ImageIndex 0.
                    if (tn.Nodes[i].Text == NodeTextString)
                    {
                        //フォルダ利用時
                        if ((IsFolder == true) && (tn.Nodes[i].ImageIndex == 0))
                        {
                            // Folder match.
                            iRet = i;
                            break;
                        }
                        //ファイル利用時
                        else if ((IsFolder == false) && (tn.Nodes[i].ImageIndex != 0))
                        {
                            // File match.
                            iRet = i;
                            break;
                        }
                    }
                }
            }
            // Index into tn.Nodes, or -1.
            return iRet;

        }

        /// <summary>
        ///Media名、フォルダ名、ファイル名を返します
        /// </summary>
        /// <param name="">(I) : tn</param>
        /// <param name="">(O) : Media名</param>
        /// <param name="">(O) : フォルダ名</param>
        /// <param name="">(O) : ファイル名</param>
        /// <param name="">(I/O) : </param>
        private void GetMediaFolderFileNameFromTreeView(TreeView tv, out string MediaName, out string folderPath, out string fileName)
        {
            // With no selected node all three outputs are empty strings.
            GetMediaFolderFileNameFromSelectedNode(tv.SelectedNode, out MediaName, out folderPath, out fileName);
        }
        /// <summary>
        ///Media名、フォルダ名、ファイル名を返します
        /// </summary>
        /// <param name="">(I) : tn</param>
        /// <param name="">(O) : Media名</param>
        /// <param name="">(O) : フォルダ名</param>
        /// <param name="">(O) : ファイル名</param>
        /// <param name="">(I/O) : </param>
        private void GetMediaFolderFileNameFromSelectedNode(TreeNode tn, out string MediaName, out string folderPath, out string fileName)
        {
            // Splits a node's FullPath into media name, folder path below the media and file name;
            // outputs start empty, so a null node yields three empty strings.
            string FullPath = string.Empty;
            MediaName = string.Empty;
            folderPath = string.Empty;
            fileName = string.Empty;
            // Null node: all outputs stay empty.
            if (tn == null)
            {
                return;
            }

            // FullPath joins node texts from the root with the tree's separator, for example
            // "SD\DATA\A.CSV".
            FullPath = tn.FullPath;
            // A level-0 node is a media: the whole path is its name, and folder and file stay
            // empty.
            if (tn.Level == 0)
            {
                // The whole path is the media name.
                MediaName = FullPath;
            }
            else
            {
                // The first separator splits the media from the rest: "SD" and "DATA\A.CSV".
                var index = FullPath.IndexOf(tn.TreeView.PathSeparator);
                // Text before the first separator.
                MediaName = FullPath.Substring(0, index);
                // Everything after the separator, including a file name that is removed below.
                folderPath = FullPath.Substring(index+1);


                // Files are told from folders by a non-zero ImageIndex.
                if (tn.ImageIndex != 0)         //ファイルの時
                {
                    // Last place of the file name within "DATA\A.CSV".
                    index = folderPath.LastIndexOf(tn.Text);
                    // The name ends the path, and a folder may begin with the same text, so its
                    // last place is taken. Index 0 means the file sits directly under the media,
                    // so there is no folder part.
                    if (index > 0)
                    {
                        // Path.GetDirectoryName("DATA\A.CSV") gives "DATA".
                        folderPath = Path.GetDirectoryName(folderPath);
                    }
                    else
                    {
                        // A file directly under the media, such as "A.CSV", has no folder part.
                        folderPath = "";
                    }
                    // The file name is the node text itself.
                    fileName = tn.Text;
                }
                else
                {
                    // For a folder, folderPath keeps its full path below the media, for example
                    // "DATA\SUB".
                    fileName = string.Empty;
                }
            }
        }

        /// <summary>
        ///ファイル削除処理(Media内のファイルを消します)
        /// </summary>
        /// <param name="">(I) : Treenode</param>
        /// <param name="">(I) : Media名</param>
        /// <param name="">(I) : フォルダパス</param>
        /// <param name="">(I) : ファイル名</param>
        /// <param name="">(I) : ファイルオール削除状態</param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        private bool DeleteFile(DeleteClass DelCls)
        {
            // Returns true only when the delete reply is "1" and the status read afterwards parses
            // to 0; any other case, including an exception, returns false.
            bool ret = false;
            try
            {
                //--- ファイル削除クエリ発行
                if (DelCls != null)
                {
                    string MediaName = string.Empty;
                    string FolderPath = string.Empty;
                    string FileName = string.Empty;
                    
                    // Single-file entries work their names out from the node; folder-walk entries
                    // use the names stored when the entry was built.
                    if (!DelCls.m_SelectedNodeIsFolder)
                    {
                        // Splits the entry's node path the same way the tree views do.
                        GetMediaFolderFileNameFromSelectedNode(DelCls.m_treeNode, out MediaName, out FolderPath, out FileName);
                    }
                    else
                    {
                        // Stored names from the folder walk; FileName is empty for a folder entry.
                        MediaName = DelCls.m_MediaName;
                        FolderPath = DelCls.m_FolderPath;
                        FileName = DelCls.m_FileName;
                    }
                    // デバイスに届いていない可能性があるので、
                    // ここではESRを読み取らず捨てておく。
                    m_CommTarget.CmdExecSESR();

                    //--- Media名、パス、ファイル名を引数に、Media上のファイルを削除する
                    var args = new CCommTarget.ExecQueryEvenArgs(FolderPath, FileName);
                    // Sends the delete for media, folder and file name.
                    string deleteReply = m_CommTarget.CmdExecQueryFileDelete(MediaName, args);
                    // Any reply but "1" returns false without reading the status.
                    if (deleteReply != "1")
                    {
                        // ret is still false here.
                        return ret;
                    }

                    //--- コマンド実行後のESRの確認を行う
                    var stat = m_CommTarget.CmdExecSESR();
                    int iNumber;
                    // Parses the status with the invariant culture, so the result does not depend
                    // on the user's locale.
                    if (NumStringUtility.TryParseIntByInvariantCulture(stat, out iNumber,
                                                System.Globalization.NumberStyles.Integer))
                    {
                        // A non-zero status counts as a failed delete.
                        if (iNumber != 0)
                        {
                            // Logged with the status text.
                            Console.WriteLine("DeleteFile(CmdExecSESR) Fail!!: result: false esr={0}", stat);
                        }
                        else
                        {
                            // Status 0: the delete succeeded.
                            ret = true;
                        }
                    }
                    else
                    {
                        // A status that is not a number also returns false; pending responses are
                        // read and discarded until an empty one comes back.
                        Console.WriteLine("DeleteFile(CmdExecSESR) Fail!!: result: {0} *ESR? result none", stat);
                        do
                        {
                            // Reads the next pending response.
                            stat = m_CommTarget.RecieveResponse(false);
                        } while (stat.Length > 0);
                    }

                }
            }
            catch (Exception err)
            {
                // Errors are logged and the method returns false.
                Console.WriteLine("Download.DeleteFile: err: {0}", err);
            }
            // true only after a "1" reply and a zero status.
            return ret;
        }

        /// <summary>
        /// [閉じる]ボタンのクリックイベント処理
        /// </summary>
        /// <param name="">(I) : </param>
        /// <param name="">(O) : </param>
        /// <param name="">(I/O) : </param>
        /// <returns></returns>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Close raises FormClosed, which closes m_CommTarget.
            Close();
        }


        /// <summary>
        /// ダイアログにシステムメニューを表示させないように
        /// フォームのクラススタイルのビットCS_NOCLOSEをONにする
        /// </summary>
        protected override CreateParams CreateParams
        {
            // Reading CreateParams demands the unmanaged-code permission.
            [System.Security.Permissions.SecurityPermission(
                System.Security.Permissions.SecurityAction.Demand,
                Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
            get
            {
                // The base parameters keep every other style the form needs.
                CreateParams cp = base.CreateParams;
                // ORs the bit into the existing class style so the other style bits stay set;
                // ControlBox is also set false in InitializeComponent.
                cp.ClassStyle = cp.ClassStyle | 0x200;
                // Read by the platform when the window is created.
                return cp;
            }
        }

        /// <summary>
        /// 三角アイコン折りたたみ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeViewUSB_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Expanding selects the node, which raises AfterSelect and replaces the placeholder
            // child with the folder's real contents; expanding again queries the target again.
            treeViewUSB.SelectedNode = e.Node;
        }

        /// <summary>
        /// 小数第一位で捨て四捨五入する
        /// </summary>
        /// <param name="dValue">(I) : 丸める前の倍精度浮動小数点数</param>
        /// <param name="iDigits">小数点以下第一位で捨て</param>
        /// <returns> 浮動小数点数</returns>
        private double ToHalfAdjust(double dValue, int iDigits)
        {
            // Scale factor 10 to the power of iDigits.
            double dCoefficient = System.Math.Pow(10, iDigits);

            // Rounds the scaled value to one decimal, away from zero at the midpoint, so the
            // result keeps one more decimal than iDigits: 1.26 with iDigits 0 gives 1.3.
            return System.Math.Round(dValue * dCoefficient, 1, MidpointRounding.AwayFromZero) / dCoefficient;
        }

        /// <summary>
        /// 小数第一位以下を切り上げする
        /// </summary>
        /// <param name="dValue">(I) : 丸める前の倍精度浮動小数点数</param>
        /// <param name="iDigits">(I) : 戻り値の有効桁数の精度</param>
        /// <returns> 浮動小数点数</returns>
        private double ToRoundUp(double dValue, int iDigits)
        {
            // Scale factor 10 to the power of iDigits.
            double dCoefficient = System.Math.Pow(10, iDigits);

            // Rounds away from zero: 1.2 gives 2, -1.2 gives -2, 0 gives 0; with iDigits 1, 1.23
            // becomes 12.3, then 13, then 1.3.
            return dValue > 0 ? System.Math.Ceiling(dValue * dCoefficient) / dCoefficient :
                                System.Math.Floor(dValue * dCoefficient) / dCoefficient;
        }

        /// <summary>
        /// 小数第一位以下を切り捨てする
        /// </summary>
        /// <param name="dValue">(I) : 丸める前の倍精度浮動小数点数</param>
        /// <param name="iDigits">(I) : 戻り値の有効桁数の精度</param>
        /// <returns> 浮動小数点数</returns>
        private double ToRoundDown(double dValue, int iDigits)
        {
            // Scale factor 10 to the power of iDigits.
            double dCoefficient = System.Math.Pow(10, iDigits);

            // Rounds toward zero: 1.8 gives 1 and -1.8 gives -1.
            return dValue > 0 ? System.Math.Floor(dValue * dCoefficient) / dCoefficient:
                                System.Math.Ceiling(dValue * dCoefficient) / dCoefficient;
        }

        #region << Windows フォーム デザイナー >>

        /// <summary>
        /// Container that owns the image list and is disposed with the form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelProgressNum;
        /// <summary>
        /// Progress bar with a DisplayString text, set to the megabytes received during a transfer.
        /// </summary>
        private HIOKI_PWlink.DownloadSizeDispProgressBar progressBarDownload;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonDownload;
        private System.Windows.Forms.TextBox textBoxFileSize;
        private System.Windows.Forms.Label labelFileSize;
        private System.Windows.Forms.Button buttonContents;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        /// <summary>
        /// Also read directly by methods that take a TreeView argument, and shadowed by the
        /// parameter of GetDeleteFolderInformation(TreeView).
        /// </summary>
        private System.Windows.Forms.TreeView treeViewUSB;
        private System.Windows.Forms.Button buttonDelete;
        private System.Windows.Forms.Button buttonClose;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the components container only when called from Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Lets the base form release its own resources.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the click, tree and form events. The image list's
        /// positions 0 to 5 are the ImageIndex values used for folders, CSV, BMP, SET, BIN and
        /// other files. The two nodes loaded from resources are cleared again in Download_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Download));
            this.labelProgressNum = new System.Windows.Forms.Label();
            this.progressBarDownload = new HIOKI_PWlink.DownloadSizeDispProgressBar();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonDownload = new System.Windows.Forms.Button();
            this.textBoxFileSize = new System.Windows.Forms.TextBox();
            this.labelFileSize = new System.Windows.Forms.Label();
            this.buttonContents = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.treeViewUSB = new System.Windows.Forms.TreeView();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // labelProgressNum
            // 
            resources.ApplyResources(this.labelProgressNum, "labelProgressNum");
            this.labelProgressNum.Name = "labelProgressNum";
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.DisplayString = "";
            resources.ApplyResources(this.progressBarDownload, "progressBarDownload");
            this.progressBarDownload.Name = "progressBarDownload";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonDownload
            // 
            resources.ApplyResources(this.buttonDownload, "buttonDownload");
            this.buttonDownload.Name = "buttonDownload";
            this.buttonDownload.UseVisualStyleBackColor = true;
            this.buttonDownload.Click += new System.EventHandler(this.buttonDownload_Click);
            // 
            // textBoxFileSize
            // 
            resources.ApplyResources(this.textBoxFileSize, "textBoxFileSize");
            this.textBoxFileSize.Name = "textBoxFileSize";
            this.textBoxFileSize.ReadOnly = true;
            // 
            // labelFileSize
            // 
            resources.ApplyResources(this.labelFileSize, "labelFileSize");
            this.labelFileSize.Name = "labelFileSize";
            // 
            // buttonContents
            // 
            resources.ApplyResources(this.buttonContents, "buttonContents");
            this.buttonContents.Name = "buttonContents";
            this.buttonContents.UseVisualStyleBackColor = true;
            this.buttonContents.Click += new System.EventHandler(this.buttonContents_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "folder.jpg");
            this.imageList1.Images.SetKeyName(1, "CSV.jpg");
            this.imageList1.Images.SetKeyName(2, "BMP.jpg");
            this.imageList1.Images.SetKeyName(3, "SETTING.jpg");
            this.imageList1.Images.SetKeyName(4, "BIN.jpg");
            this.imageList1.Images.SetKeyName(5, "other2.jpg");
            // 
            // treeViewUSB
            // 
            resources.ApplyResources(this.treeViewUSB, "treeViewUSB");
            this.treeViewUSB.ImageList = this.imageList1;
            this.treeViewUSB.Name = "treeViewUSB";
            this.treeViewUSB.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewUSB.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewUSB.Nodes1")))});
            this.treeViewUSB.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeViewUSB_AfterExpand);
            this.treeViewUSB.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeViewUSB_AfterSelect);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(this.buttonDelete, "buttonDelete");
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.buttonDelete_Click);
            // 
            // buttonClose
            // 
            resources.ApplyResources(this.buttonClose, "buttonClose");
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // Download
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ControlBox = false;
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.treeViewUSB);
            this.Controls.Add(this.labelProgressNum);
            this.Controls.Add(this.progressBarDownload);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonDownload);
            this.Controls.Add(this.textBoxFileSize);
            this.Controls.Add(this.labelFileSize);
            this.Controls.Add(this.buttonContents);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Download";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Download_FormClosed);
            this.Load += new System.EventHandler(this.Download_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
