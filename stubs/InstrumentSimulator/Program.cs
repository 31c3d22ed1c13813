/*
 * Reads the command line (model first, each option taking the next argument, any other argument
 * parsed as the TCP port, else the model's LAN port), starts a Simulator with it and serves until
 * Ctrl+C; bad arguments print the usage and return 2.
 */
namespace InstrumentSimulator
{
    using System;
    using System.Net;
    using System.Threading;

    /// <summary>
    /// Command line of the instrument simulator.
    /// </summary>
    public static class Program
    {
        private const string Usage =
            "usage: InstrumentSimulator.exe MODEL [PORT] [--serial S] [--options A,B] [--fw V1.00]\n"
            + "                               [--media DIR] [--address 127.0.0.1] [--verbose]\n"
            + "  MODEL: PW3335, PW3336, PW3336S001, PW3337, PW6001, 3332, 3333, PQ3100, PW3390, 3390\n"
            + "         (any name starting with one of these; PW3336...S001 names the S001 variant)\n"
            + "  PORT : TCP port (default: the model's LAN port: 3300, 23 for PW6001, 3390, 3100 for PQ3100)\n"
            + "  --options: what *OPT? answers, e.g. OPT243,MOTOR (motor analysis, motor signal input)";

        /// <summary>
        /// Starts one simulator and serves until Ctrl+C.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length < 1 || args[0].StartsWith("-"))
            {
                Console.Error.WriteLine(Usage);
                return 2;
            }
            string model = args[0];
            int port = -1;
            string serial = null;
            string options = null;
            string firmware = null;
            string media = null;
            string address = null;
            bool verbose = false;
            try
            {
                for (int i = 1; i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case "--serial":
                            serial = args[++i];
                            break;
                        case "--options":
                            options = args[++i];
                            break;
                        case "--fw":
                            firmware = args[++i];
                            break;
                        case "--media":
                            media = args[++i];
                            break;
                        case "--address":
                            address = args[++i];
                            break;
                        case "--verbose":
                            verbose = true;
                            break;
                        default:
                            port = int.Parse(args[i]);
                            break;
                    }
                }
                if (port < 0)
                {
                    port = ModelInfo.Find(model).DefaultPort;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }

            Simulator sim = new Simulator(model, port, serial, options, media);
            if (firmware != null)
            {
                sim.Firmware = firmware;
            }
            if (address != null)
            {
                sim.Address = IPAddress.Parse(address);
            }
            sim.Verbose = verbose;
            sim.Start();
            Console.WriteLine("{0} {1} serial {2} options \"{3}\" listening on {4}:{5}",
                Simulator.Maker, sim.ModelName, sim.Serial, sim.Options, sim.Address, sim.Port);

            ManualResetEvent done = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                // Cancelling keeps the process alive, so Stop runs and Main returns 0.
                e.Cancel = true;
                done.Set();
            };
            done.WaitOne();
            sim.Stop();
            return 0;
        }
    }
}
