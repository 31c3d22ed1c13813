namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// Measured values, computed from the signal model as it is at the moment of the query
    /// (<see cref="SignalModel.At"/>), so they move with time; while the display is held
    /// (:HOLD ON) they stay as at the last query before.
    /// </summary>
    /// <remarks>
    /// A value name is a base, an optional data type sign and the input channels it covers:
    /// "U1" (Urms of CH1), "UPK+2" (positive peak of CH2), "P123" (sum of CH1 to CH3).
    /// Bases: U, UFND, UPK+/UPK-, UTHD (%), UUNB (%, three channels), the same with I, and
    /// P, S, Q, PF, DEG (phase angle, positive when the current lags) and FREQ. A sum over
    /// several channels gives the mean of U, UFND, I, IFND, the sum of P, S, Q and from them PF
    /// and DEG; peaks, THD and frequency exist for single channels only.
    /// </remarks>
    public partial class Simulator
    {
        private readonly Stopwatch m_MeasureClock = Stopwatch.StartNew();
        private double m_LastMeasureTime;

        /// <summary>
        /// Valid input channels, one bit each (bit 0 = CH1); all of them unless a test narrows
        /// it. Change it under <see cref="StateLock"/>.
        /// </summary>
        public int ValidInputChannels { get; set; }

        [Reset]
        private void ResetMeasure()
        {
            ValidInputChannels = (1 << Model.Channels) - 1;
        }

        [Command(":MEASure?")]
        private string CmdMeasure(Session session, string args)
        {
            if (!Hold)
            {
                m_LastMeasureTime = m_MeasureClock.Elapsed.TotalSeconds;
            }
            SignalModel[] now = new SignalModel[Signals.Length];
            for (int i = 0; i < Signals.Length; i++)
            {
                now[i] = Signals[i].At(m_LastMeasureTime);
            }
            List<string> values = new List<string>();
            foreach (string name in args.Split(','))
            {
                double value;
                if (!TryIntegValue(name.Trim().ToUpperInvariant(), m_LastMeasureTime, out value))
                {
                    value = MeasureValue(now, name.Trim().ToUpperInvariant());
                }
                values.Add(value.ToString("+0.00000E+00;-0.00000E+00", CultureInfo.InvariantCulture));
            }
            return string.Join(",", values);
        }

        [Command(":MEASure:CHANnel?")]
        private string CmdMeasureChannel(Session session, string args)
        {
            return ValidInputChannels.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Value of one name; an unknown name is an execution error.
        /// </summary>
        private static double MeasureValue(SignalModel[] now, string name)
        {
            int digits = name.Length;
            while ((digits > 0) && char.IsDigit(name[digits - 1]))
            {
                digits--;
            }
            if ((digits == 0) || (digits == name.Length))
            {
                throw new ArgumentException("no channel: " + name);
            }
            string key = name.Substring(0, digits);
            List<SignalModel> ch = new List<SignalModel>();
            foreach (char c in name.Substring(digits))
            {
                int index = c - '1';
                if ((index < 0) || (index >= now.Length))
                {
                    throw new ArgumentException("no such channel: " + name);
                }
                ch.Add(now[index]);
            }
            bool single = (ch.Count == 1);
            SignalModel s = ch[0];
            switch (key)
            {
                case "U":
                    return Mean(ch, x => x.Urms);
                case "UFND":
                    return Mean(ch, x => x.VoltageRms);
                case "I":
                    return Mean(ch, x => x.Irms);
                case "IFND":
                    return Mean(ch, x => x.CurrentRms);
                case "P":
                    return Sum(ch, x => x.P);
                case "S":
                    return Sum(ch, x => x.S);
                case "Q":
                    return Sum(ch, x => x.Q);
                case "PF":
                    return PowerFactor(ch);
                case "DEG":
                    double q = Sum(ch, x => x.Q);
                    double deg = Math.Acos(Math.Min(1.0, Math.Abs(PowerFactor(ch)))) * 180.0 / Math.PI;
                    return (q < 0.0) ? -deg : deg;
                case "UUNB":
                case "IUNB":
                    if (ch.Count != 3)
                    {
                        break;
                    }
                    return Unbalance(ch, key == "UUNB");
            }
            if (single)
            {
                switch (key)
                {
                    case "UPK+":
                        return Peak(s, true, true);
                    case "UPK-":
                        return Peak(s, true, false);
                    case "IPK+":
                        return Peak(s, false, true);
                    case "IPK-":
                        return Peak(s, false, false);
                    case "UTHD":
                        return s.VoltageThd * 100.0;
                    case "ITHD":
                        return s.CurrentThd * 100.0;
                    case "FREQ":
                        return s.Frequency;
                }
            }
            throw new ArgumentException("unknown value name: " + name);
        }

        private static double Mean(List<SignalModel> ch, Func<SignalModel, double> f)
        {
            return Sum(ch, f) / ch.Count;
        }

        private static double Sum(List<SignalModel> ch, Func<SignalModel, double> f)
        {
            double sum = 0.0;
            foreach (SignalModel s in ch)
            {
                sum += f(s);
            }
            return sum;
        }

        private static double PowerFactor(List<SignalModel> ch)
        {
            double p = Sum(ch, x => x.P);
            double s = Sum(ch, x => x.S);
            return (s == 0.0) ? 0.0 : p / s;
        }

        /// <summary>
        /// Highest (or lowest) instantaneous value over one period of the fundamental.
        /// </summary>
        private static double Peak(SignalModel s, bool voltage, bool positive)
        {
            const int points = 512;
            double peak = positive ? double.MinValue : double.MaxValue;
            for (int i = 0; i < points; i++)
            {
                double t = i / (points * s.Frequency);
                double v = voltage ? s.VoltageAt(t) : s.CurrentAt(t);
                peak = positive ? Math.Max(peak, v) : Math.Min(peak, v);
            }
            return peak;
        }

        /// <summary>
        /// Unbalance factor in %: negative over positive sequence of the three fundamentals.
        /// </summary>
        private static double Unbalance(List<SignalModel> ch, bool voltage)
        {
            double pos_re = 0.0, pos_im = 0.0, neg_re = 0.0, neg_im = 0.0;
            for (int k = 0; k < 3; k++)
            {
                SignalModel s = ch[k];
                double mag = voltage ? s.VoltageRms : s.CurrentRms;
                double phase = voltage ? s.VoltagePhaseDeg : s.VoltagePhaseDeg - s.PhaseShiftDeg;
                // Positive sequence turns phase k by +120 k degrees, negative by -120 k.
                double a_pos = (phase + 120.0 * k) * Math.PI / 180.0;
                double a_neg = (phase - 120.0 * k) * Math.PI / 180.0;
                pos_re += mag * Math.Cos(a_pos);
                pos_im += mag * Math.Sin(a_pos);
                neg_re += mag * Math.Cos(a_neg);
                neg_im += mag * Math.Sin(a_neg);
            }
            double pos = Math.Sqrt(pos_re * pos_re + pos_im * pos_im);
            double neg = Math.Sqrt(neg_re * neg_re + neg_im * neg_im);
            return (pos == 0.0) ? 0.0 : neg / pos * 100.0;
        }
    }
}
