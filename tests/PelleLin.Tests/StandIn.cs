using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Scripts;
using CommClassLib.ViewManager;

namespace PelleLin.Tests
{
    // Starts the device stand-in (stubs/DeviceStandIn, built with the solution) on free loopback ports,
    // the way README says: `mono DeviceStandIn.exe <port> <launcher port>`.
    static class StandIn
    {
        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static Process Start(int port, int launcherPort)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "PelleLin.sln")))
                root = Path.GetDirectoryName(root);
            string exe = Path.Combine(root, "stubs", "DeviceStandIn", "bin", "Debug", "net48", "DeviceStandIn.exe");
            if (!File.Exists(exe))
                throw new Exception("device stand-in not built: " + exe);
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + port + " " + launcherPort) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            Process p = Process.Start(psi);
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    using (new TcpClient("127.0.0.1", launcherPort))
                        return p;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            p.Kill();
            throw new Exception("device stand-in did not start");
        }
    }

    // The program's forms and panels stay subscribed to its singletons; once a test is done with them
    // their handlers come off, so later tests' link changes don't reach disposed controls.
    static class Singletons
    {
        /// <summary>Takes the handlers of the matching controls off the singletons' delegates and events.</summary>
        public static void Detach(Func<Control, bool> match)
        {
            foreach (object owner in new object[] { RequestManager_t.Instance, RequestManager_t.Instance.Launcher, ScriptMachine.Instance, ViewManager.Instance, CommClassLib.ReportManager.ReportManager.Instance, Device_t.Instance })
            {
                for (Type t = owner.GetType(); t != null; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!(f.GetValue(owner) is Delegate d))
                            continue;
                        foreach (Delegate h in d.GetInvocationList())
                        {
                            if (h.Target is Control c && match(c))
                                d = Delegate.Remove(d, h);
                        }
                        f.SetValue(owner, d);
                    }
                }
            }
        }

        /// <summary>Controls that earlier tests disposed or left off any form.</summary>
        public static void DetachDisposed()
        {
            Detach(c => c.IsDisposed || c.FindForm() == null);
        }

        /// <summary>A form or panel and all the controls on it.</summary>
        public static void Detach(Control target)
        {
            Detach(c => c == target || target.Contains(c));
        }
    }

    // Under Mono every WinForms synchronization context posts to the thread that made the first one; the
    // program has one UI thread, a test a thread of its own: the request manager's worker ends on this one.
    internal sealed class ThisThread : SynchronizationContext
    {
        private readonly Control pump = new Control();

        public ThisThread()
        {
            IntPtr handle = pump.Handle;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            pump.BeginInvoke(d, state);
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            pump.Invoke(d, state);
        }

        /// <summary>Runs a test's window work on an STA thread of its own (StartTests.RunUi) that has this context.</summary>
        public static void Run(Action body, int timeoutMs)
        {
            StartTests.RunUi(() =>
            {
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(new ThisThread());
                try
                {
                    body();
                }
                finally
                {
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                }
                return 0;
            }, timeoutMs);
        }
    }
}
