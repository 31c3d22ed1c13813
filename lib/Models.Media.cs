using System.Collections.Generic;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Storage media of the PW6001: USB memory and a CF card, browsed, downloaded and deleted
    /// through the download window.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>
        /// True: files on the instrument's media can be downloaded.
        /// </summary>
        public override bool IsMediaFileDownLoadEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The download window shows [Contents], [Save], [Delete] and [Cancel].
        /// </summary>
        public override MediaFileDownloadDisp MFDDisp
        {
            get
            {
                return MediaFileDownloadDisp.disp_Media_Information | MediaFileDownloadDisp.disp_Media_Download
                    | MediaFileDownloadDisp.disp_Media_delete | MediaFileDownloadDisp.disp_UnderDownloading;
            }
        }

        /// <summary>
        /// "USB" (USB memory) and "CF" (CF card).
        /// </summary>
        public override List<string> GetUseMediaNameList
        {
            get
            {
                return new List<string> { "USB", "CF" };
            }
        }
    }

    /// <summary>
    /// Storage media of the PW3390: USB memory and a CF card, browsed, downloaded and deleted
    /// through the download window.
    /// </summary>
    public partial class CPw3390
    {
        /// <summary>
        /// True: files on the instrument's media can be downloaded.
        /// </summary>
        public override bool IsMediaFileDownLoadEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The download window shows [Contents], [Save], [Delete] and [Cancel].
        /// </summary>
        public override MediaFileDownloadDisp MFDDisp
        {
            get
            {
                return MediaFileDownloadDisp.disp_Media_Information | MediaFileDownloadDisp.disp_Media_Download
                    | MediaFileDownloadDisp.disp_Media_delete | MediaFileDownloadDisp.disp_UnderDownloading;
            }
        }

        /// <summary>
        /// "USB" (USB memory) and "CF" (CF card).
        /// </summary>
        public override List<string> GetUseMediaNameList
        {
            get
            {
                return new List<string> { "USB", "CF" };
            }
        }
    }

    /// <summary>
    /// Storage media of the 3390: USB memory and a CF card, browsed, downloaded and deleted
    /// through the download window.
    /// </summary>
    public partial class C3390
    {
        /// <summary>
        /// True: files on the instrument's media can be downloaded.
        /// </summary>
        public override bool IsMediaFileDownLoadEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The download window shows [Contents], [Save], [Delete] and [Cancel].
        /// </summary>
        public override MediaFileDownloadDisp MFDDisp
        {
            get
            {
                return MediaFileDownloadDisp.disp_Media_Information | MediaFileDownloadDisp.disp_Media_Download
                    | MediaFileDownloadDisp.disp_Media_delete | MediaFileDownloadDisp.disp_UnderDownloading;
            }
        }

        /// <summary>
        /// "USB" (USB memory) and "CF" (CF card).
        /// </summary>
        public override List<string> GetUseMediaNameList
        {
            get
            {
                return new List<string> { "USB", "CF" };
            }
        }
    }
}
