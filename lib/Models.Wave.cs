namespace HIOKI_PWlink
{
    /// <summary>
    /// Waveforms of the PW6001: a record of 10000 points of every channel, drawn with up to
    /// 10000 points.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>
        /// The PW6001 records waveforms.
        /// </summary>
        public override bool WaveDataCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The PW6001 saves waveforms to its USB memory.
        /// </summary>
        public override bool IsWaveFileSaveEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Creates m_InstWave with a voltage and a current channel per input channel.
        /// </summary>
        public override void InisializeInstWaveData()
        {
            CreateInstWave(m_InputChNum, new int[] { 1000, 2000, 5000, 10000 }, 1000);
        }
    }

    /// <summary>
    /// Waveforms of the PW3390: a record of 5000 points of every channel.
    /// </summary>
    public partial class CPw3390
    {
        /// <summary>
        /// The PW3390 records waveforms.
        /// </summary>
        public override bool WaveDataCondition
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The PW3390 saves waveforms to its USB memory.
        /// </summary>
        public override bool IsWaveFileSaveEnable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Creates m_InstWave with a voltage and a current channel per input channel.
        /// </summary>
        public override void InisializeInstWaveData()
        {
            CreateInstWave(m_InputChNum, new int[] { 500, 1000, 2500, 5000 }, 1000);
        }
    }
}
