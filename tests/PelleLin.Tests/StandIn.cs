using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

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
}
