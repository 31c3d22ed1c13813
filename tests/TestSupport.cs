using System;
using HIOKI_PWlink;
using InstrumentSimulator;

namespace PW_Communicator.Tests
{
    /// <summary>
    /// A running instrument simulator and a target registered to it over LAN, made as MainWindow
    /// makes one: identified by ExecIDN, then turned into its model class.
    /// </summary>
    public sealed class SimulatedInstrument : IDisposable
    {
        public Simulator Simulator { get; private set; }
        public CCommTarget Target { get; private set; }

        public SimulatedInstrument(string model, string options = null, string mediaFolder = null)
        {
            Simulator = new Simulator(model, 0, null, options, mediaFolder);
            Simulator.Start();
            CCommTarget probe = new CCommTarget();
            probe.SetLanIf("127.0.0.1", Simulator.Port);
            if (!probe.ExecIDN())
            {
                throw new InvalidOperationException("the simulator did not identify");
            }
            Target = MainWindow.CreateCommTargetLookModel(probe);
        }

        public void Dispose()
        {
            Target.Close();
            Simulator.Stop();
        }
    }
}
