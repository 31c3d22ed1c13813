namespace InstrumentSimulator
{
    using System;

    /// <summary>
    /// The signals of one channel, from which the simulator computes its answers: a voltage and a
    /// current with a fundamental and harmonics. Harmonic n of the voltage has the RMS value
    /// <c>VoltageRms * VoltageHarmonics[n]</c> and the phase <c>n * VoltagePhaseDeg</c>; harmonic n
    /// of the current has <c>CurrentRms * CurrentHarmonics[n]</c> and lags its voltage harmonic by
    /// <c>PhaseShiftDeg</c>. Index 0 of the harmonic arrays is the DC part, index 1 is 1.0.
    /// </summary>
    public sealed class SignalModel
    {
        /// <summary>Highest harmonic order modelled.</summary>
        public const int MaxOrder = 50;

        /// <summary>RMS voltage of the fundamental in V.</summary>
        public double VoltageRms = 100.0;

        /// <summary>RMS current of the fundamental in A.</summary>
        public double CurrentRms = 5.0;

        /// <summary>Fundamental frequency in Hz.</summary>
        public double Frequency = 50.0;

        /// <summary>Phase of the voltage fundamental in degrees (e.g. -120 for a second phase).</summary>
        public double VoltagePhaseDeg = 0.0;

        /// <summary>Lag of each current harmonic behind its voltage harmonic in degrees.</summary>
        public double PhaseShiftDeg = 30.0;

        /// <summary>Voltage harmonics relative to the fundamental, by order.</summary>
        public double[] VoltageHarmonics = new double[MaxOrder + 1];

        /// <summary>Current harmonics relative to the fundamental, by order.</summary>
        public double[] CurrentHarmonics = new double[MaxOrder + 1];

        /// <summary>
        /// Makes the default signals of channel <paramref name="channel"/> (from 1): a 100 V
        /// system whose channels are phases 120 degrees apart, currents growing with the channel,
        /// a little 3rd, 5th and 7th harmonic content.
        /// </summary>
        public static SignalModel Default(int channel)
        {
            SignalModel s = new SignalModel();
            s.CurrentRms = 5.0 * channel;
            s.VoltagePhaseDeg = -120.0 * ((channel - 1) % 3);
            s.VoltageHarmonics[1] = 1.0;
            s.VoltageHarmonics[3] = 0.02;
            s.VoltageHarmonics[5] = 0.03;
            s.VoltageHarmonics[7] = 0.01;
            s.CurrentHarmonics[1] = 1.0;
            s.CurrentHarmonics[3] = 0.10;
            s.CurrentHarmonics[5] = 0.06;
            s.CurrentHarmonics[7] = 0.03;
            return s;
        }

        /// <summary>Relative swing of the voltage over time (see <see cref="At"/>).</summary>
        public double VoltageSwing = 0.005;

        /// <summary>Relative swing of the current over time (see <see cref="At"/>).</summary>
        public double CurrentSwing = 0.05;

        /// <summary>Swing of the frequency over time in Hz (see <see cref="At"/>).</summary>
        public double FrequencySwing = 0.05;

        /// <summary>Swing of the phase shift over time in degrees (see <see cref="At"/>).</summary>
        public double PhaseSwingDeg = 2.0;

        /// <summary>Period of the swings in seconds.</summary>
        public double SwingPeriod = 10.0;

        /// <summary>
        /// The signals as they are <paramref name="t"/> seconds after the simulator started: a
        /// copy whose fundamental voltage, current, frequency and phase shift swing slowly around
        /// their values (sinusoidally by VoltageSwing, CurrentSwing, FrequencySwing and
        /// PhaseSwingDeg over SwingPeriod; the current a quarter period later), so the measured
        /// values move with time.
        /// </summary>
        public SignalModel At(double t)
        {
            SignalModel s = (SignalModel)MemberwiseClone();
            s.VoltageHarmonics = (double[])VoltageHarmonics.Clone();
            s.CurrentHarmonics = (double[])CurrentHarmonics.Clone();
            double angle = 2.0 * Math.PI * t / SwingPeriod;
            s.VoltageRms = VoltageRms * (1.0 + VoltageSwing * Math.Sin(angle));
            s.CurrentRms = CurrentRms * (1.0 + CurrentSwing * Math.Cos(angle));
            s.Frequency = Frequency + FrequencySwing * Math.Sin(angle);
            s.PhaseShiftDeg = PhaseShiftDeg + PhaseSwingDeg * Math.Sin(angle);
            return s;
        }

        /// <summary>RMS voltage of harmonic <paramref name="order"/> (0 = DC).</summary>
        public double HarmonicVoltage(int order)
        {
            return VoltageRms * VoltageHarmonics[order];
        }

        /// <summary>RMS current of harmonic <paramref name="order"/> (0 = DC).</summary>
        public double HarmonicCurrent(int order)
        {
            return CurrentRms * CurrentHarmonics[order];
        }

        /// <summary>Active power of harmonic <paramref name="order"/> in W.</summary>
        public double HarmonicPower(int order)
        {
            double cos = (order == 0) ? 1.0 : Math.Cos(PhaseShiftDeg * Math.PI / 180.0);
            return HarmonicVoltage(order) * HarmonicCurrent(order) * cos;
        }

        /// <summary>Instantaneous voltage at time <paramref name="t"/> in seconds.</summary>
        public double VoltageAt(double t)
        {
            double v = HarmonicVoltage(0);
            for (int n = 1; n <= MaxOrder; n++)
            {
                v += Math.Sqrt(2.0) * HarmonicVoltage(n) * Math.Sin(Angle(n, t, VoltagePhaseDeg * n));
            }
            return v;
        }

        /// <summary>Instantaneous current at time <paramref name="t"/> in seconds.</summary>
        public double CurrentAt(double t)
        {
            double i = HarmonicCurrent(0);
            for (int n = 1; n <= MaxOrder; n++)
            {
                i += Math.Sqrt(2.0) * HarmonicCurrent(n) * Math.Sin(Angle(n, t, VoltagePhaseDeg * n - PhaseShiftDeg));
            }
            return i;
        }

        /// <summary>True RMS voltage (all harmonics and DC).</summary>
        public double Urms
        {
            get { return SquareSum(VoltageRms, VoltageHarmonics); }
        }

        /// <summary>True RMS current (all harmonics and DC).</summary>
        public double Irms
        {
            get { return SquareSum(CurrentRms, CurrentHarmonics); }
        }

        /// <summary>Active power in W.</summary>
        public double P
        {
            get
            {
                double p = 0.0;
                for (int n = 0; n <= MaxOrder; n++)
                {
                    p += HarmonicPower(n);
                }
                return p;
            }
        }

        /// <summary>Apparent power in VA.</summary>
        public double S
        {
            get { return Urms * Irms; }
        }

        /// <summary>Reactive power in var (sign of the fundamental: positive when the current lags).</summary>
        public double Q
        {
            get
            {
                double q = Math.Sqrt(Math.Max(0.0, S * S - P * P));
                return (PhaseShiftDeg >= 0.0) ? q : -q;
            }
        }

        /// <summary>Power factor.</summary>
        public double PF
        {
            get { return (S == 0.0) ? 0.0 : P / S; }
        }

        /// <summary>Total harmonic distortion of the voltage (orders 2 and up) relative to the fundamental.</summary>
        public double VoltageThd
        {
            get { return Thd(VoltageHarmonics); }
        }

        /// <summary>Total harmonic distortion of the current (orders 2 and up) relative to the fundamental.</summary>
        public double CurrentThd
        {
            get { return Thd(CurrentHarmonics); }
        }

        private double Angle(int order, double t, double phase_deg)
        {
            return 2.0 * Math.PI * Frequency * order * t + phase_deg * Math.PI / 180.0;
        }

        private static double SquareSum(double fundamental, double[] ratios)
        {
            double sum = 0.0;
            foreach (double r in ratios)
            {
                sum += (fundamental * r) * (fundamental * r);
            }
            return Math.Sqrt(sum);
        }

        private static double Thd(double[] ratios)
        {
            double sum = 0.0;
            for (int n = 2; n < ratios.Length; n++)
            {
                sum += ratios[n] * ratios[n];
            }
            return (ratios[1] == 0.0) ? 0.0 : Math.Sqrt(sum) / ratios[1];
        }
    }
}
