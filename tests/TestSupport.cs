using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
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

    /// <summary>
    /// What the test files share: reflection on the program's non-public members, finding
    /// controls and menu entries, keeping the windows alive while waiting, and a main window
    /// whose slots hold simulated instruments. Used through <c>using static</c>.
    /// </summary>
    internal static class TestHelpers
    {
        public const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Calls the method of that name that takes as many parameters as args.</summary>
        public static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().GetMethods(Any).Single(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(obj, args);
        }

        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, Any).GetValue(obj);
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>A string of the program's Properties.Resources, in the current language.</summary>
        public static string ResourceText(string id)
        {
            return (string)typeof(MainWindow).Assembly.GetType("PW_Communicator.Properties.Resources").GetProperty(id, Any).GetValue(null);
        }

        /// <summary>Hands a window message (a key, a click at the point lparam) to a control, as the system does.</summary>
        public static void Send(Control control, int msg, int wparam, int lparam)
        {
            typeof(Control).GetMethod("WndProc", Any).Invoke(control, new object[] { Message.Create(control.Handle, msg, (IntPtr)wparam, (IntPtr)lparam) });
        }

        /// <summary>The menu entry at the end of a path of entry texts.</summary>
        public static ToolStripMenuItem Entry(ToolStripItemCollection items, params string[] path)
        {
            ToolStripMenuItem entry = items.OfType<ToolStripMenuItem>().Single(i => i.Text == path[0]);
            return (path.Length == 1) ? entry : Entry(entry.DropDownItems, path.Skip(1).ToArray());
        }

        /// <summary>Keeps the windows alive until a condition holds; fails after the given time.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Keeps the windows alive for a while.</summary>
        public static void Pump(int ms)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>The main window's targets, slot A first.</summary>
        public static CCommTargets Targets(MainWindow window)
        {
            return Field<CCommTargets>(window, "m_CommSaveTargets");
        }

        /// <summary>Window sizes and display settings of a freshly registered target, as MainWindow makes them.</summary>
        public static void InitializeWindowInfo(CCommTarget target)
        {
            typeof(MainWindow).GetMethod("InitializeTargetWindowSizePosInfo", Any).Invoke(null, new object[] { target, true });
        }

        /// <summary>Display settings and the polled list of a freshly registered target, as MainWindow makes them.</summary>
        public static void PrepareAsRegistered(CCommTarget target)
        {
            InitializeWindowInfo(target);
            target.SetItemListForDataUpdate();
        }

        /// <summary>Makes a slot the one the main window's menus act on, as a click on its row does.</summary>
        public static void SelectTarget(MainWindow window, int slot)
        {
            typeof(MainWindow).GetField("m_TargetNo", Any).SetValue(window, slot);
        }

        /// <summary>
        /// Runs a test on a main window whose slots A, B, ... hold the given instruments, as if
        /// they were registered (each target first given to prepare, when not null); the slots are
        /// emptied before the window closes and stores them.
        /// </summary>
        public static void WithWindow(SimulatedInstrument[] instruments, Action<CCommTarget> prepare, Action<MainWindow> test)
        {
            using (MainWindow window = new MainWindow())
            {
                window.Show();
                Application.DoEvents();
                CCommTargets targets = Targets(window);
                try
                {
                    for (int i = 0; i < instruments.Length; i++)
                    {
                        if (prepare != null)
                        {
                            prepare(instruments[i].Target);
                        }
                        targets.SetTarget(i, instruments[i].Target);
                    }
                    Call(window, "UpdateAllTargetStatus");
                    test(window);
                }
                finally
                {
                    for (int i = 0; i < instruments.Length; i++)
                    {
                        targets.SetTarget(i, new CCommTarget());
                    }
                    window.Close();
                }
            }
        }
    }
}
