namespace HIOKI_PWlink
{
    // The models whose functions include MEASFUNC measure harmonics: their item tables get the
    // harmonic group (see CCommTarget.Harm.cs). The 3332 and 3333 have none.

    /// <summary>
    /// Harmonics of the PW3335: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw3335
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PW3336: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw3336
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PW3336S001: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw3336S001
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PW3337: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw3337
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PW6001: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw6001
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PQ3100: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPq3100
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the PW3390: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class CPw3390
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }

    /// <summary>
    /// Harmonics of the 3390: voltage, current and power, orders 0 to 50 on the input channels.
    /// </summary>
    public partial class C3390
    {
        /// <summary>The model measures harmonics.</summary>
        protected override bool HasHarmItems
        {
            get { return true; }
        }
    }
}
