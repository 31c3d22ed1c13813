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
    }
}
