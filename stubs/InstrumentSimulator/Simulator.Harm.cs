namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Harmonics and ranges, computed from the signal model at the moment of the query as the
    /// measured values are (held while :HOLD is ON).
    /// </summary>
    /// <remarks>
    /// A harmonic name is "H", then U, I or P, then nothing (level: V, A, W), "C" (content in %
    /// of the fundamental) or "PH" (phase angle in degrees, -180 to 180; for P the lag of the
    /// current harmonic behind the voltage harmonic), then one input channel: "HU1", "HIC2",
    /// "HPPH3". Each name gives the values of orders 0 to 50.
    /// </remarks>
    public partial class Simulator
    {
        /// <summary>
        /// ":HARMonic? NAME,NAME,..." answers orders 0 to 50 of each name in turn, all joined by
        /// ','; an unknown name is an execution error.
        /// </summary>
        [Command(":HARMonic?")]
        private string CmdHarmonic(Session session, string args)
        {
            if (!Hold)
            {
                m_LastMeasureTime = m_MeasureClock.Elapsed.TotalSeconds;
            }
            List<string> values = new List<string>();
            foreach (string item in args.Split(','))
            {
                string name = item.Trim().ToUpperInvariant();
                int digits = name.Length;
                while ((digits > 0) && char.IsDigit(name[digits - 1]))
                {
                    digits--;
                }
                int ch;
                if (!name.StartsWith("H", StringComparison.Ordinal) || (digits == name.Length)
                    || !int.TryParse(name.Substring(digits), NumberStyles.Integer, CultureInfo.InvariantCulture, out ch)
                    || (ch < 1) || (ch > Signals.Length))
                {
                    throw new ArgumentException("unknown harmonic name: " + name);
                }
                SignalModel s = Signals[ch - 1].At(m_LastMeasureTime);
                string key = name.Substring(1, digits - 1);
                for (int n = 0; n <= SignalModel.MaxOrder; n++)
                {
                    values.Add(HarmonicValue(s, key, n).ToString("+0.00000E+00;-0.00000E+00", CultureInfo.InvariantCulture));
                }
            }
            return string.Join(",", values);
        }

        /// <summary>
        /// Value of harmonic order n of a key (U, UC, UPH, I, IC, IPH, P, PC, PPH).
        /// </summary>
        private static double HarmonicValue(SignalModel s, string key, int n)
        {
            bool present_u = (s.VoltageHarmonics[n] != 0.0);
            bool present_i = (s.CurrentHarmonics[n] != 0.0);
            switch (key)
            {
                case "U":
                    return s.HarmonicVoltage(n);
                case "UC":
                    return (s.VoltageHarmonics[1] == 0.0) ? 0.0 : s.VoltageHarmonics[n] / s.VoltageHarmonics[1] * 100.0;
                case "UPH":
                    return ((n == 0) || !present_u) ? 0.0 : Wrap(n * s.VoltagePhaseDeg);
                case "I":
                    return s.HarmonicCurrent(n);
                case "IC":
                    return (s.CurrentHarmonics[1] == 0.0) ? 0.0 : s.CurrentHarmonics[n] / s.CurrentHarmonics[1] * 100.0;
                case "IPH":
                    return ((n == 0) || !present_i) ? 0.0 : Wrap(n * s.VoltagePhaseDeg - s.PhaseShiftDeg);
                case "P":
                    return s.HarmonicPower(n);
                case "PC":
                    return (s.HarmonicPower(1) == 0.0) ? 0.0 : s.HarmonicPower(n) / s.HarmonicPower(1) * 100.0;
                case "PPH":
                    return ((n == 0) || !present_u || !present_i) ? 0.0 : Wrap(s.PhaseShiftDeg);
            }
            throw new ArgumentException("unknown harmonic name: H" + key);
        }

        /// <summary>
        /// An angle brought into -180 (exclusive) to 180 degrees.
        /// </summary>
        private static double Wrap(double deg)
        {
            deg %= 360.0;
            if (deg > 180.0)
            {
                deg -= 360.0;
            }
            else if (deg <= -180.0)
            {
                deg += 360.0;
            }
            return deg;
        }

        /// <summary>
        /// ":MEASure:RANGe? CH" answers the voltage and current ranges of input channel CH (from
        /// 1) in V and A joined by ','; a range set to AUTO is the smallest of the model's ranges
        /// holding the present RMS value.
        /// </summary>
        [Command(":MEASure:RANGe?")]
        private string CmdMeasureRange(Session session, string args)
        {
            int ch = ParseChannel(args);
            SignalModel s = Signals[ch - 1].At(m_MeasureClock.Elapsed.TotalSeconds);
            return ActualRange(":VOLTage:RANGe", ch, s.Urms) + "," + ActualRange(":CURRent:RANGe", ch, s.Irms);
        }

        /// <summary>
        /// The range in effect: the set one, or with AUTO (or a model without the setting, which
        /// then ranges over 1-2-5 steps) the smallest holding the value.
        /// </summary>
        private string ActualRange(string name, int ch, double value)
        {
            SettingSpec spec = SettingSpecs().Find(x => x.Name == name);
            string set = (spec == null) ? "AUTO" : Setting(name, ch);
            if (set != "AUTO")
            {
                return set;
            }
            if (spec == null)
            {
                double step = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Max(value, 1e-3))));
                foreach (double m in new double[] { 1.0, 2.0, 5.0, 10.0 })
                {
                    if (m * step >= value)
                    {
                        return (m * step).ToString("G", CultureInfo.InvariantCulture);
                    }
                }
            }
            string range = spec.Values[spec.Values.Length - 1];
            for (int i = spec.Values.Length - 1; i >= 1; i--)
            {
                if (double.Parse(spec.Values[i], CultureInfo.InvariantCulture) >= value)
                {
                    range = spec.Values[i];
                }
            }
            return range;
        }
    }
}
