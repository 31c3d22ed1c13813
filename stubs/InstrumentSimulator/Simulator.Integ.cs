namespace InstrumentSimulator
{
    using System;

    /// <summary>
    /// Integration: while the integration state is START (:INTEGrate:STARt, Simulator.Settings.cs)
    /// the simulator integrates the current and the active power of every channel from the signal
    /// model over time, and counts the time integrated. STOP keeps the values, RESET clears them.
    /// They are read as measured values: "IH" + channels (Ah), "WP" + channels (Wh; a sum over
    /// several channels adds them) and "ITIME" (seconds integrated), e.g. ":MEASure? WP1,ITIME".
    /// </summary>
    public partial class Simulator
    {
        /// <summary>Longest step of the integration in seconds.</summary>
        private const double IntegStepSeconds = 0.1;

        /// <summary>Most steps one advance takes; longer spans use longer steps.</summary>
        private const int IntegMaxSteps = 2000;

        private double[] m_IntegAh;
        private double[] m_IntegWh;
        private double m_IntegSeconds;

        /// <summary>Time of the measure clock up to which the integration has been advanced.</summary>
        private double m_IntegTime;

        [Reset]
        private void ResetInteg()
        {
            m_IntegAh = new double[Model.Channels];
            m_IntegWh = new double[Model.Channels];
            m_IntegSeconds = 0.0;
            m_IntegTime = m_MeasureClock.Elapsed.TotalSeconds;
        }

        /// <summary>
        /// Advances the integration to the present; called before the integration state changes.
        /// </summary>
        private void AdvanceIntegToNow()
        {
            AdvanceInteg(m_MeasureClock.Elapsed.TotalSeconds);
        }

        /// <summary>
        /// Advances the integration to time t of the measure clock (never back): while started,
        /// the signals are integrated at the midpoint of each step.
        /// </summary>
        private void AdvanceInteg(double t)
        {
            if (t <= m_IntegTime)
            {
                return;
            }
            if (m_IntegState != "START")
            {
                m_IntegTime = t;
                return;
            }
            double step = Math.Max(IntegStepSeconds, (t - m_IntegTime) / IntegMaxSteps);
            while (m_IntegTime < t)
            {
                double dt = Math.Min(step, t - m_IntegTime);
                double mid = m_IntegTime + (dt / 2.0);
                for (int ch = 0; ch < Signals.Length; ch++)
                {
                    SignalModel s = Signals[ch].At(mid);
                    m_IntegAh[ch] += s.Irms * dt / 3600.0;
                    m_IntegWh[ch] += s.P * dt / 3600.0;
                }
                m_IntegSeconds += dt;
                m_IntegTime += dt;
            }
        }

        /// <summary>
        /// Value of an integration name as of the time of the measured values (t); false for
        /// other names.
        /// </summary>
        private bool TryIntegValue(string name, double t, out double value)
        {
            value = 0.0;
            double[] sums;
            if (name == "ITIME")
            {
                AdvanceInteg(t);
                value = m_IntegSeconds;
                return true;
            }
            else if (name.StartsWith("IH", StringComparison.Ordinal))
            {
                sums = m_IntegAh;
            }
            else if (name.StartsWith("WP", StringComparison.Ordinal))
            {
                sums = m_IntegWh;
            }
            else
            {
                return false;
            }
            string channels = name.Substring(2);
            if (channels.Length == 0)
            {
                return false;
            }
            foreach (char c in channels)
            {
                int index = c - '1';
                if ((index < 0) || (index >= sums.Length))
                {
                    throw new ArgumentException("no such channel: " + name);
                }
            }
            AdvanceInteg(t);
            foreach (char c in channels)
            {
                value += sums[c - '1'];
            }
            return true;
        }
    }
}
