using System;
using System.Windows.Forms;
using HIOKI_PWlink;

namespace PW_Communicator
{
    /// <summary>
    /// Modal dialog that has the instrument save its waveform data to its USB memory.
    /// </summary>
    public class USBWaveSave : Form
    {
        private CCommTarget m_CommTarget;

        public USBWaveSave(CCommTarget target)
        {
            m_CommTarget = target;
            throw new NotImplementedException();
        }
    }
}
