using System;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Detail list of the measured values of one target (window type 1 of its display
    /// settings), opened from the main window's display menu.
    /// </summary>
    public class DispMeasValueList : Form
    {
        /// <summary>
        /// Slot number of the target shown, read by the main window when the form closes.
        /// </summary>
        public int m_TargetNo;

        private CCommTarget m_CommTarget;
        private Calculator m_Calculator;

        /// <summary>
        /// True while the communication thread runs.
        /// </summary>
        public bool IsCommActive { get; set; }

        public DispMeasValueList(int target_no, CCommTarget target, Calculator calculator)
        {
            m_TargetNo = target_no;
            m_CommTarget = target;
            m_Calculator = calculator;
            throw new NotImplementedException();
        }

        /// <summary>
        /// Places the form at the stored position and size. Null keeps the default placement.
        /// </summary>
        public void SetLocationAndSize(CFormSizeInformation form_size_info)
        {
            if (form_size_info != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.DesktopLocation = form_size_info.Location;
                this.Size = form_size_info.Size;
            }
        }

        /// <summary>
        /// The normal (not minimized) position and size of the form.
        /// </summary>
        public CFormSizeInformation GetLocationAndSize()
        {
            if (this.WindowState != FormWindowState.Minimized)
            {
                return new CFormSizeInformation(this.Bounds);
            }
            return new CFormSizeInformation(this.RestoreBounds);
        }

        /// <summary>
        /// Locks (true) or unlocks the item selection while a file save runs.
        /// </summary>
        public void OperatonLock(bool do_lock)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Rebuilds the item selection menu from the target's current item tables.
        /// </summary>
        public void BuildContextMenu()
        {
            throw new NotImplementedException();
        }
    }
}
