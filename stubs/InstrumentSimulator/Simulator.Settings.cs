/*
 * Keeps the model's settings in one dictionary keyed by the upper-cased header, plus "#" and the
 * channel for per-channel ones, and runs the integration and hold commands. ResetSettings fills it
 * from SettingSpecs, which rebuilds the family's list on every call (an unknown family gets the
 * last, default list), giving each key its first allowed value or an empty string for free text.
 * Each setting command passes its header to QuerySetting or ChangeSetting, which find the spec and
 * read the channel from the arguments when needed; a change stores the allowed value in its listed
 * spelling after a case-insensitive match, or the text with quotes trimmed, which a query then
 * returns quoted. ChangeSetting throws unless the integration state is RESET and hold is off, so
 * STOP also blocks changes until :INTEGrate:RESet, which itself is refused while started. Starting
 * and stopping first advance the integration to the present, so time before the switch is counted
 * under the old state.
 */
namespace InstrumentSimulator
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    /// <summary>
    /// Instrument settings as the instrument setting dialog sees them: each setting keeps a value,
    /// answers its query and accepts a change to one of the values the model allows. Changes are
    /// refused (execution error) while integration runs or is stopped, and while the display is
    /// held. The integration state and the hold are set by commands of this file.
    /// </summary>
    public partial class Simulator
    {
        /// <summary>
        /// One setting of a model: its name (the header without '?'), whether it is set per
        /// channel, and the values it allows; the first value is the default. A null list allows
        /// any text (e.g. the CSV item list).
        /// </summary>
        private sealed class SettingSpec
        {
            public SettingSpec(string name, bool per_channel, params string[] values)
            {
                Name = name;
                PerChannel = per_channel;
                Values = (values.Length > 0) ? values : null;
            }

            public string Name { get; private set; }

            public bool PerChannel { get; private set; }

            public string[] Values { get; private set; }
        }

        private Dictionary<string, string> m_Settings;
        private string m_IntegState;
        private bool m_Hold;

        /// <summary>
        /// Integration state: "RESET", "START" (integrating) or "STOP" (stopped, values kept).
        /// </summary>
        public string IntegState
        {
            get { lock (m_StateLock) { return m_IntegState; } }
        }

        /// <summary>True while the display (measured values) is held.</summary>
        public bool Hold
        {
            get { lock (m_StateLock) { return m_Hold; } }
        }

        /// <summary>
        /// Value of a setting, e.g. Setting(":WIRing") or Setting(":VOLTage:RANGe", 2); null when
        /// the model has no such setting.
        /// </summary>
        /// <param name="name">Long-form header of the setting without '?'.</param>
        /// <param name="ch">Channel from 1 for a per-channel setting; 0 otherwise.</param>
        public string Setting(string name, int ch = 0)
        {
            lock (m_StateLock)
            {
                string value;
                return m_Settings.TryGetValue(SettingKey(name, ch), out value) ? value : null;
            }
        }

        [Reset]
        private void ResetSettings()
        {
            m_Settings = new Dictionary<string, string>();
            foreach (SettingSpec spec in SettingSpecs())
            {
                string value = (spec.Values != null) ? spec.Values[0] : string.Empty;
                if (spec.PerChannel)
                {
                    for (int ch = 1; ch <= Model.Channels; ch++)
                    {
                        m_Settings[SettingKey(spec.Name, ch)] = value;
                    }
                }
                else
                {
                    m_Settings[SettingKey(spec.Name, 0)] = value;
                }
            }
            m_IntegState = "RESET";
            m_Hold = false;
        }

        private static string SettingKey(string name, int ch)
        {
            return (ch > 0) ? name.ToUpperInvariant() + "#" + ch.ToString(CultureInfo.InvariantCulture) : name.ToUpperInvariant();
        }

        /// <summary>
        /// The settings of the model.
        /// </summary>
        private List<SettingSpec> SettingSpecs()
        {
            List<SettingSpec> specs = new List<SettingSpec>();
            string[] avg = { "OFF", "2", "5", "10", "20", "50", "100" };
            switch (Model.Family)
            {
                case "PW3335":
                    specs.Add(new SettingSpec(":VOLTage:RANGe", true, "AUTO", "6", "15", "30", "60", "150", "300", "600", "1000"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20"));
                    specs.Add(new SettingSpec(":SYNChronize:SOURce", true, "U1", "I1", "DC"));
                    specs.Add(new SettingSpec(":AVERage", false, avg));
                    break;
                case "PW3336":
                case "PW3336S001":
                case "PW3337":
                    bool three = Model.Family == "PW3337";
                    specs.Add(new SettingSpec(":WIRing", false, three
                        ? new string[] { "1P2W*3", "1P3W&1P2W", "3P3W&1P2W", "3P3W2M", "3V3A", "3P3W3M", "3P4W" }
                        : new string[] { "1P2W*2", "1P3W", "3P3W", "3P3W2M" }));
                    specs.Add(new SettingSpec(":VOLTage:RANGe", true, "AUTO", "15", "30", "60", "150", "300", "600", "1000"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20", "50", "100", "200", "500", "1000"));
                    specs.Add(new SettingSpec(":SYNChronize:SOURce", true, three
                        ? new string[] { "U1", "U2", "U3", "I1", "I2", "I3", "DC" }
                        : new string[] { "U1", "U2", "I1", "I2", "DC" }));
                    specs.Add(new SettingSpec(":AVERage", false, avg));
                    break;
                case "PW6001":
                    specs.Add(new SettingSpec(":WIRing", false, "1P2W", "1P3W", "3P3W2M", "3V3A", "3P3W3M", "3P4W"));
                    specs.Add(new SettingSpec(":VOLTage:RANGe", true, "AUTO", "6", "15", "30", "60", "150", "300", "600", "1500"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "0.4", "0.8", "2", "4", "8", "20", "40", "80", "200", "400"));
                    specs.Add(new SettingSpec(":SYNChronize:SOURce", true, "U1", "U2", "U3", "U4", "U5", "U6", "I1", "I2", "I3", "I4", "I5", "I6", "EXT", "DC"));
                    specs.Add(new SettingSpec(":AVERage", false, avg));
                    specs.Add(new SettingSpec(":RATE", false, "50", "10", "200"));
                    specs.Add(new SettingSpec(":CSV:ITEM", false));
                    break;
                case "3332":
                case "3333":
                    specs.Add(new SettingSpec(":VOLTage:RANGe", true, "AUTO", "15", "30", "60", "150", "300", "600", "1000"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "0.2", "0.5", "1", "2", "5", "10", "20", "50"));
                    specs.Add(new SettingSpec(":AVERage", false, avg));
                    break;
                case "PQ3100":
                    specs.Add(new SettingSpec(":WIRing", false, "1P2W", "1P3W", "3P3W2M", "3P3W3M", "3P4W"));
                    specs.Add(new SettingSpec(":FREQuency", false, "50", "60"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "5", "50", "500", "5000"));
                    specs.Add(new SettingSpec(":RATE", false, "200", "1000", "10000", "60000"));
                    break;
                default:
                    // PW3390 and 3390
                    specs.Add(new SettingSpec(":WIRing", false, "1P2W", "1P3W", "3P3W2M", "3V3A", "3P3W3M", "3P4W"));
                    specs.Add(new SettingSpec(":VOLTage:RANGe", true, "AUTO", "15", "30", "60", "150", "300", "600", "1500"));
                    specs.Add(new SettingSpec(":CURRent:RANGe", true, "AUTO", "0.1", "0.2", "0.5", "1", "2", "5", "10", "20", "50"));
                    specs.Add(new SettingSpec(":SYNChronize:SOURce", true, "U1", "U2", "U3", "U4", "I1", "I2", "I3", "I4", "EXT", "DC"));
                    specs.Add(new SettingSpec(":AVERage", false, avg));
                    specs.Add(new SettingSpec(":RATE", false, "50", "200"));
                    break;
            }
            return specs;
        }

        /// <summary>
        /// Answers the query of a setting; args holds the channel for a per-channel setting.
        /// </summary>
        private string QuerySetting(string name, string args)
        {
            SettingSpec spec = FindSpec(name);
            int ch = spec.PerChannel ? ParseChannel(args) : 0;
            string value = m_Settings[SettingKey(name, ch)];
            return (spec.Values == null) ? "\"" + value + "\"" : value;
        }

        /// <summary>
        /// Changes a setting; args is "value" or, per channel, "ch,value". Refused while
        /// integrating or holding, and for a value the model does not allow.
        /// </summary>
        private string ChangeSetting(string name, string args)
        {
            if (m_IntegState != "RESET")
            {
                throw new InvalidOperationException("settings cannot change while integrating");
            }
            if (m_Hold)
            {
                throw new InvalidOperationException("settings cannot change while holding");
            }
            SettingSpec spec = FindSpec(name);
            int ch = 0;
            string value = args.Trim();
            if (spec.PerChannel)
            {
                int comma = value.IndexOf(',');
                if (comma < 0)
                {
                    throw new ArgumentException("channel and value expected: " + args);
                }
                ch = ParseChannel(value.Substring(0, comma));
                value = value.Substring(comma + 1).Trim();
            }
            if (spec.Values == null)
            {
                value = value.Trim('"');
            }
            else
            {
                string allowed = Array.Find(spec.Values, v => string.Equals(v, value, StringComparison.OrdinalIgnoreCase));
                if (allowed == null)
                {
                    throw new ArgumentException("value not allowed: " + value);
                }
                value = allowed;
            }
            m_Settings[SettingKey(name, ch)] = value;
            return null;
        }

        private SettingSpec FindSpec(string name)
        {
            SettingSpec spec = SettingSpecs().Find(s => s.Name == name);
            if (spec == null)
            {
                throw new InvalidOperationException("the model has no setting " + name);
            }
            return spec;
        }

        private int ParseChannel(string text)
        {
            int ch = int.Parse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
            if ((ch < 1) || (Model.Channels < ch))
            {
                throw new ArgumentException("no channel " + text);
            }
            return ch;
        }

        [Command(":WIRing")]
        private string CmdWiring(Session session, string args)
        {
            return ChangeSetting(":WIRing", args);
        }

        [Command(":WIRing?")]
        private string CmdWiringQuery(Session session, string args)
        {
            return QuerySetting(":WIRing", args);
        }

        [Command(":VOLTage:RANGe")]
        private string CmdVoltageRange(Session session, string args)
        {
            return ChangeSetting(":VOLTage:RANGe", args);
        }

        [Command(":VOLTage:RANGe?")]
        private string CmdVoltageRangeQuery(Session session, string args)
        {
            return QuerySetting(":VOLTage:RANGe", args);
        }

        [Command(":CURRent:RANGe")]
        private string CmdCurrentRange(Session session, string args)
        {
            return ChangeSetting(":CURRent:RANGe", args);
        }

        [Command(":CURRent:RANGe?")]
        private string CmdCurrentRangeQuery(Session session, string args)
        {
            return QuerySetting(":CURRent:RANGe", args);
        }

        [Command(":SYNChronize:SOURce")]
        private string CmdSyncSource(Session session, string args)
        {
            return ChangeSetting(":SYNChronize:SOURce", args);
        }

        [Command(":SYNChronize:SOURce?")]
        private string CmdSyncSourceQuery(Session session, string args)
        {
            return QuerySetting(":SYNChronize:SOURce", args);
        }

        [Command(":AVERage")]
        private string CmdAverage(Session session, string args)
        {
            return ChangeSetting(":AVERage", args);
        }

        [Command(":AVERage?")]
        private string CmdAverageQuery(Session session, string args)
        {
            return QuerySetting(":AVERage", args);
        }

        [Command(":RATE")]
        private string CmdRate(Session session, string args)
        {
            return ChangeSetting(":RATE", args);
        }

        [Command(":RATE?")]
        private string CmdRateQuery(Session session, string args)
        {
            return QuerySetting(":RATE", args);
        }

        [Command(":FREQuency")]
        private string CmdFrequency(Session session, string args)
        {
            return ChangeSetting(":FREQuency", args);
        }

        [Command(":FREQuency?")]
        private string CmdFrequencyQuery(Session session, string args)
        {
            return QuerySetting(":FREQuency", args);
        }

        [Command(":CSV:ITEM")]
        private string CmdCsvItem(Session session, string args)
        {
            return ChangeSetting(":CSV:ITEM", args);
        }

        [Command(":CSV:ITEM?")]
        private string CmdCsvItemQuery(Session session, string args)
        {
            return QuerySetting(":CSV:ITEM", args);
        }

        [Command(":INTEGrate:STARt")]
        private string CmdIntegStart(Session session, string args)
        {
            AdvanceIntegToNow();
            m_IntegState = "START";
            return null;
        }

        [Command(":INTEGrate:STOP")]
        private string CmdIntegStop(Session session, string args)
        {
            if (m_IntegState == "START")
            {
                AdvanceIntegToNow();
                m_IntegState = "STOP";
            }
            return null;
        }

        [Command(":INTEGrate:RESet")]
        private string CmdIntegReset(Session session, string args)
        {
            if (m_IntegState == "START")
            {
                throw new InvalidOperationException("stop the integration before resetting it");
            }
            ResetInteg();
            m_IntegState = "RESET";
            return null;
        }

        [Command(":INTEGrate:STATe?")]
        private string CmdIntegStateQuery(Session session, string args)
        {
            return m_IntegState;
        }

        [Command(":HOLD")]
        private string CmdHold(Session session, string args)
        {
            bool on = string.Equals(args, "ON", StringComparison.OrdinalIgnoreCase);
            if (!on && !string.Equals(args, "OFF", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("ON or OFF: " + args);
            }
            m_Hold = on;
            return null;
        }

        [Command(":HOLD?")]
        private string CmdHoldQuery(Session session, string args)
        {
            return m_Hold ? "ON" : "OFF";
        }
    }
}
