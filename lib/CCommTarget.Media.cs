using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Storage media part of a target: the files on the instrument's media (USB memory and the
    /// others its model has), listed, read in parts and deleted for the download window.
    /// </summary>
    /// <remarks>
    /// <para>A path on the instrument names the medium first, then the folders, joined by '/':
    /// "USB", "USB/DATA/SUB". Commands (each answers one line):</para>
    /// <list type="bullet">
    /// <item>":FILE:MEDIa? medium": "1" when the medium is inserted, "0" when not.</item>
    /// <item>":FILE:FOLDer? path": the folder names in the folder, joined by ','; empty when none.</item>
    /// <item>":FILE:FILE? path": name,size pairs of the files in the folder, joined by ','; empty when none.</item>
    /// <item>":FILE:SIZE? path/name": the size of a file in bytes.</item>
    /// <item>":FILE:PICK? name,offset,length,path": the bytes of the file from offset, then "\r\n".</item>
    /// <item>":FILE:DELete? path[/name]": deletes a file or an empty folder; "1" when done, "0" when not.</item>
    /// </list>
    /// <para>The models that offer media access override <see cref="IsMediaFileDownLoadEnable"/>,
    /// <see cref="MFDDisp"/> and <see cref="GetUseMediaNameList"/> (Models.Media.cs).</para>
    /// </remarks>
    public partial class CCommTarget
    {
        #region Types

        /// <summary>
        /// Buttons the media file download window shows.
        /// </summary>
        [Flags]
        public enum MediaFileDownloadDisp
        {
            /// <summary>[Contents]: lists the media.</summary>
            disp_Media_Information = 0x01,
            /// <summary>[Save]: downloads a file or folder.</summary>
            disp_Media_Download = 0x02,
            /// <summary>[Delete]: deletes a file or folder.</summary>
            disp_Media_delete = 0x04,
            /// <summary>[Cancel]: stops a download.</summary>
            disp_UnderDownloading = 0x08,
        }

        /// <summary>
        /// Names a file or folder on the instrument's storage media.
        /// </summary>
        public class ExecQueryEvenArgs : EventArgs
        {
            /// <summary>
            /// Folder path on the media, without the medium; "" for its top folder.
            /// </summary>
            public string m_FolderPath;

            /// <summary>
            /// File name in the folder; "" when the folder itself is meant.
            /// </summary>
            public string m_FileName;

            /// <summary>
            /// Separator used between the folders of m_FolderPath ('/' is taken as one too).
            /// </summary>
            public string treeView_PathSeparator = "\\";

            /// <summary>
            /// Names a file or folder.
            /// </summary>
            /// <param name="folder_path">Folder path on the media.</param>
            /// <param name="file_name">File name in the folder.</param>
            public ExecQueryEvenArgs(string folder_path, string file_name)
            {
                m_FolderPath = folder_path;
                m_FileName = file_name;
            }
        }

        #endregion

        /// <summary>
        /// Separator of the folders in a path sent to the instrument.
        /// </summary>
        private const string MEDIA_PATH_SEPARATOR = "/";

        /// <summary>
        /// Smallest part <see cref="DownloadFilePart"/> asks for, in bytes.
        /// </summary>
        private const int MIN_DOWNLOAD_PART_SIZE = 4096;

        /// <summary>
        /// Message about the last failed DownloadFilePart; blank when none.
        /// </summary>
        [NonSerialized]
        public string m_DownloadFilePart_ErrorMsg = string.Empty;

        /// <summary>
        /// True when files can be downloaded from the instrument's storage media.
        /// </summary>
        public virtual bool IsMediaFileDownLoadEnable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Buttons the download window shows: [Contents], [Save], [Delete] and [Cancel] for a model
        /// with media access, none for the others.
        /// </summary>
        public virtual MediaFileDownloadDisp MFDDisp
        {
            get
            {
                if (!IsMediaFileDownLoadEnable)
                {
                    return 0;
                }
                return MediaFileDownloadDisp.disp_Media_Information | MediaFileDownloadDisp.disp_Media_Download
                    | MediaFileDownloadDisp.disp_Media_delete | MediaFileDownloadDisp.disp_UnderDownloading;
            }
        }

        /// <summary>
        /// Names of the storage media the instrument can have, in the order the download window
        /// lists them: "USB" (USB memory) and "CF" (CF card) for a model with media access, none for
        /// the others.
        /// </summary>
        public virtual List<string> GetUseMediaNameList
        {
            get
            {
                return IsMediaFileDownLoadEnable ? new List<string> { "USB", "CF" } : new List<string>();
            }
        }

        /// <summary>
        /// True when a medium is inserted (":FILE:MEDIa?" answers "1").
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        public virtual bool IsMediaExist(string media_name)
        {
            if (string.IsNullOrEmpty(media_name))
            {
                return false;
            }
            return ExecQuery(":FILE:MEDIa? " + media_name).Trim() == "1";
        }

        /// <summary>
        /// Comma-separated names of the folders in a folder; "" when it has none or the instrument
        /// did not answer.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The folder.</param>
        public virtual string CmdExecQueryFolderName(string media_name, ExecQueryEvenArgs args)
        {
            return ExecQuery(":FILE:FOLDer? " + MediaPath(media_name, args.m_FolderPath, args.treeView_PathSeparator));
        }

        /// <summary>
        /// Names and sizes of the files in a folder, "name,size,name,size..."; "" when it has none
        /// or the instrument did not answer.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The folder.</param>
        public virtual string CmdExecQueryFileName(string media_name, ExecQueryEvenArgs args)
        {
            return ExecQuery(":FILE:FILE? " + MediaPath(media_name, args.m_FolderPath, args.treeView_PathSeparator));
        }

        /// <summary>
        /// Size of a file in bytes, as decimal text; "" when the instrument did not answer.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The file.</param>
        public virtual string CmdExecQueryFileSize(string media_name, ExecQueryEvenArgs args)
        {
            return ExecQuery(":FILE:SIZE? " + MediaPath(media_name, args.m_FolderPath, args.treeView_PathSeparator, args.m_FileName));
        }

        /// <summary>
        /// Deletes a file, or a folder when the file name is empty (the folder must be empty).
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="args">The file or folder.</param>
        /// <returns>"1" when deleted; "0" or "" when not.</returns>
        public virtual string CmdExecQueryFileDelete(string media_name, ExecQueryEvenArgs args)
        {
            return ExecQuery(":FILE:DELete? " + MediaPath(media_name, args.m_FolderPath, args.treeView_PathSeparator, args.m_FileName)).Trim();
        }

        /// <summary>
        /// Reads the instrument's event status register (which the read clears).
        /// </summary>
        /// <returns>The register as decimal text; "" when the instrument did not answer.</returns>
        public virtual string CmdExecSESR()
        {
            return ExecQuery("*ESR?").Trim();
        }

        /// <summary>
        /// True when a folder is shown in the download window: every named folder except the
        /// "." and ".." entries.
        /// </summary>
        /// <param name="folder_name">Name of the folder.</param>
        public virtual bool IsFolderDisplayEnable(string folder_name)
        {
            return IsMediaEntryName(folder_name);
        }

        /// <summary>
        /// True when a file is shown in the download window: every named file.
        /// </summary>
        /// <param name="file_name">Name of the file.</param>
        public virtual bool IsFileDisplayEnable(string file_name)
        {
            return IsMediaEntryName(file_name);
        }

        /// <summary>
        /// True when a folder may be downloaded: every folder, the top folder of a medium ("")
        /// included.
        /// </summary>
        /// <param name="folder_path">Path of the folder without separators.</param>
        public virtual bool IsFolderDownloadEnable(string folder_path)
        {
            return folder_path != null;
        }

        /// <summary>
        /// True when a file may be downloaded: every file that is shown.
        /// </summary>
        /// <param name="file_name">Name of the file.</param>
        public virtual bool IsFileDownloadEnable(string file_name)
        {
            return IsFileDisplayEnable(file_name);
        }

        /// <summary>
        /// True when a folder may be deleted: any folder but the top folder of a medium, which
        /// only has its contents deleted.
        /// </summary>
        /// <param name="folder_path">Path of the folder, without the medium.</param>
        /// <param name="path_separator">Separator used in folder_path.</param>
        public virtual bool IsFolderDeletePermission(string folder_path, string path_separator)
        {
            return SplitMediaPath(folder_path, path_separator).Count > 0;
        }

        /// <summary>
        /// Downloads the next part of a file (":FILE:PICK?") and writes it to a stream. A part is
        /// about a second's worth of the interface's speed, so a download can be cancelled
        /// between parts.
        /// </summary>
        /// <param name="fs">Stream to write to.</param>
        /// <param name="offset">Bytes received so far.</param>
        /// <param name="total_size">Size of the file.</param>
        /// <param name="file_name">Name of the file.</param>
        /// <param name="folder_path">Folder of the file.</param>
        /// <param name="media_name">Name of the medium.</param>
        /// <returns>Bytes written (above 0); negative on failure, with
        /// <see cref="m_DownloadFilePart_ErrorMsg"/> telling why.</returns>
        public virtual int DownloadFilePart(FileStream fs, int offset, int total_size, string file_name, string folder_path, string media_name)
        {
            m_DownloadFilePart_ErrorMsg = string.Empty;
            int length = Math.Min(DownloadPartSize, total_size - offset);
            if ((offset < 0) || (length <= 0))
            {
                m_DownloadFilePart_ErrorMsg = string.Format(CultureInfo.InvariantCulture,
                    "{0}: nothing to read from byte {1} of {2}.", file_name, offset, total_size);
                return -1;
            }
            string command = string.Format(CultureInfo.InvariantCulture, ":FILE:PICK? {0},{1},{2},{3}",
                file_name, offset, length, MediaPath(media_name, folder_path, "\\"));
            byte[] data;
            lock (CommLock)
            {
                if (SendCommand(command) <= 0)
                {
                    m_DownloadFilePart_ErrorMsg = string.Format(CultureInfo.InvariantCulture,
                        "{0}: the instrument could not be reached.", file_name);
                    return -1;
                }
                // The part is followed by "\r\n".
                data = RecieveData(length + 2, false);
            }
            if ((data.Length < length + 2) || (data[length] != (byte)'\r') || (data[length + 1] != (byte)'\n'))
            {
                m_DownloadFilePart_ErrorMsg = string.Format(CultureInfo.InvariantCulture,
                    "{0}: the instrument sent {1} of {2} bytes from byte {3}.", file_name, Math.Min(data.Length, length), length, offset);
                // Whatever else comes belongs to this part; it must not be taken for a later reply.
                Close();
                return -1;
            }
            fs.Write(data, 0, length);
            return length;
        }

        /// <summary>
        /// Bytes asked for by one <see cref="DownloadFilePart"/>: what the interface carries in
        /// about a second.
        /// </summary>
        protected virtual int DownloadPartSize
        {
            get
            {
                IComm comm = GetIf();
                int kbyte_per_sec = (comm != null) ? comm.KBytePerSec() : 0;
                return Math.Max(MIN_DOWNLOAD_PART_SIZE, kbyte_per_sec * 1024);
            }
        }

        /// <summary>
        /// The path of a folder, or of a file in it, as the instrument takes it: the medium, the
        /// folders and the file joined by '/'.
        /// </summary>
        /// <param name="media_name">Name of the medium.</param>
        /// <param name="folder_path">Folder path on the medium, separated by path_separator or '/'.</param>
        /// <param name="path_separator">Separator used in folder_path.</param>
        /// <param name="file_name">File name, or null or "" for the folder itself.</param>
        protected static string MediaPath(string media_name, string folder_path, string path_separator, string file_name = null)
        {
            List<string> parts = SplitMediaPath(folder_path, path_separator);
            parts.Insert(0, media_name ?? string.Empty);
            if (!string.IsNullOrEmpty(file_name))
            {
                parts.Add(file_name);
            }
            return string.Join(MEDIA_PATH_SEPARATOR, parts.ToArray());
        }

        /// <summary>
        /// The folder names of a path. The download window joins them with its tree's separator
        /// ("\") and sometimes with the system's ('/'), so both split it.
        /// </summary>
        private static List<string> SplitMediaPath(string folder_path, string path_separator)
        {
            List<string> separators = new List<string> { "\\", "/" };
            if (!string.IsNullOrEmpty(path_separator))
            {
                separators.Add(path_separator);
            }
            string[] parts = (folder_path ?? string.Empty).Split(separators.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            return new List<string>(parts);
        }

        /// <summary>
        /// True for the name of a file or folder in a listing: not blank, not "." or "..".
        /// </summary>
        private static bool IsMediaEntryName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && (name != ".") && (name != "..");
        }
    }
}
