using System;
using System.Net;
using HIOKI_PWlink;
using InstrumentSimulator;
using Xunit;

// Under Mono a modal dialog disables every open window of the process, so tests that show
// windows must not run at the same time (xunit.runner.json also turns shadow copying off, so the
// program runs from its own folder with its config and libuser32.so).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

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

        /// <param name="model">Model name the simulator gives in *IDN?.</param>
        /// <param name="options">Option string; null for the model's default.</param>
        /// <param name="mediaFolder">Folder standing for the instrument's media; null for none.</param>
        /// <param name="address">Loopback address to listen on (e.g. 127.0.3.7, to be found on the
        /// LAN ports AddDlg tries); null for 127.0.0.1.</param>
        /// <param name="port">TCP port; 0 for a free one.</param>
        /// <param name="serial">Serial number; null for one derived from model and port.</param>
        public SimulatedInstrument(string model, string options = null, string mediaFolder = null,
            IPAddress address = null, int port = 0, string serial = null)
        {
            Simulator = new Simulator(model, port, serial, options, mediaFolder);
            if (address != null)
            {
                Simulator.Address = address;
            }
            Simulator.Start();
            CCommTarget probe = new CCommTarget();
            probe.SetLanIf(Simulator.Address.ToString(), Simulator.Port);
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
