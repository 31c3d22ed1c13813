namespace InstrumentSimulator
{
    using System;

    /// <summary>
    /// What differs per simulated model. The model name is matched by its start, the way the
    /// program tells models apart: "PW3336S001" (or any "PW3336..." name containing it) is the
    /// S001 variant of the PW3336.
    /// </summary>
    public sealed class ModelInfo
    {
        private static readonly ModelInfo[] s_Models =
        {
            // Longer names first, so a prefix does not hide them.
            new ModelInfo("PW3336S001", 2, 3300),
            new ModelInfo("PW3335", 1, 3300),
            new ModelInfo("PW3336", 2, 3300),
            new ModelInfo("PW3337", 3, 3300),
            new ModelInfo("PW6001", 6, 23),
            new ModelInfo("PW3390", 4, 3390),
            new ModelInfo("PQ3100", 4, 3100),
            new ModelInfo("3332", 1, 3300),
            new ModelInfo("3333", 1, 3300),
            new ModelInfo("3390", 4, 3390),
        };

        private ModelInfo(string family, int channels, int port)
        {
            Family = family;
            Channels = channels;
            DefaultPort = port;
            Firmware = "V1.00";
            DefaultOptions = string.Empty;
        }

        /// <summary>Model family, e.g. "PW3336S001" or "3390".</summary>
        public string Family { get; private set; }

        /// <summary>Number of measurement channels.</summary>
        public int Channels { get; private set; }

        /// <summary>LAN port the program looks for this model on.</summary>
        public int DefaultPort { get; private set; }

        /// <summary>Firmware version given by *IDN?.</summary>
        public string Firmware { get; private set; }

        /// <summary>Options installed unless the command line names others.</summary>
        public string DefaultOptions { get; private set; }

        /// <summary>
        /// Finds the family of a model name.
        /// </summary>
        /// <exception cref="ArgumentException">No family matches.</exception>
        public static ModelInfo Find(string model)
        {
            foreach (ModelInfo m in s_Models)
            {
                bool match = (m.Family == "PW3336S001")
                    ? (model.StartsWith("PW3336") && model.Contains("PW3336S001"))
                    : model.StartsWith(m.Family);
                if (match)
                {
                    return m;
                }
            }
            throw new ArgumentException("unknown model: " + model);
        }
    }
}
