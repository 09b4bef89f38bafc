// Stand-in for the device (the cabinet of communication and protection blocks) and for the launcher
// that "pacs" mode connects to: not the device's firmware, only what lets the program's own code run
// on a machine without the cabinet.
// Start: mono stubs/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe <port> [<launcher port>]
// It listens on 127.0.0.1:<port> and, as the launcher, on 127.0.0.1:<launcher port> (default 7778, the
// port "pacs" mode uses; the program reaches the launcher with the same frames, RequestManager_t.Init
// with kl3); both ends reach the same cabinet. Each frame comm_client sends gets one answer,
// computed from the cabinet's memory (Cabinet.cs) by Handler.cs.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommClassLib.Comm_client;
using CommClassLib.Utils;

namespace DeviceStandIn
{
    internal static class Program
    {
        private const int LauncherPortDefault = 7778;

        private static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port <= 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe <port> [<launcher port>]");
                return 2;
            }
            int launcherPort = LauncherPortDefault;
            if (args.Length > 1 && (!int.TryParse(args[1], out launcherPort) || launcherPort <= 0 || launcherPort > 65535))
            {
                Console.Error.WriteLine("bad launcher port: " + args[1]);
                return 2;
            }

            var cabinet = new Cabinet();
            var listeners = new List<TcpListener>();

            listeners.Add(Listen(port, cabinet, "device"));
            if (launcherPort != port)
            {
                try
                {
                    listeners.Add(Listen(launcherPort, cabinet, "launcher"));
                }
                catch (SocketException e)
                {
                    Console.WriteLine("launcher port " + launcherPort + " not served: " + e.Message);
                }
            }
            Console.WriteLine("device stand-in ready");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static TcpListener Listen(int port, Cabinet cabinet, string role)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine(role + " listening on 127.0.0.1:" + port);
            var t = new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    // a session per link: the device's opens with a password; the launcher has identified its
                    // user itself, and the stand-in playing it grants the lowest level (read only)
                    var handler = new Handler(cabinet, role == "launcher" ? cntxt_session_state_t.t_LINK_SESSION_READONLY : cntxt_session_state_t.t_LINK_SESSION_NONE);
                    var ct = new Thread(() => Serve(client, handler, role)) { IsBackground = true };
                    ct.Start();
                }
            }) { IsBackground = true };
            t.Start();
            return listener;
        }

        /// <summary>Reads whole frames (9-byte header, data, 0xFF padding to 4, CRC32) and writes one answer each.</summary>
        private static void Serve(TcpClient client, Handler handler, string role)
        {
            Console.WriteLine(role + ": connection from " + client.Client.RemoteEndPoint);
            try
            {
                client.NoDelay = true;
                NetworkStream s = client.GetStream();
                var frames = new List<byte>();
                byte[] chunk = new byte[8192];
                while (true)
                {
                    int n = s.Read(chunk, 0, chunk.Length);
                    if (n <= 0)
                        break;
                    for (int i = 0; i < n; i++)
                        frames.Add(chunk[i]);
                    while (frames.Count >= 9)
                    {
                        int size = frames[7] | (frames[8] << 8);
                        int total = comm_client.pc2device_frame.PacketConstPartSize + size;
                        if (total % 4 != 0)
                            total += 4 - total % 4;
                        if (frames.Count < total)
                            break;
                        byte[] one = frames.GetRange(0, total).ToArray();
                        frames.RemoveRange(0, total);

                        var req = new comm_client.pc2device_frame();
                        req.ToStruct(one);
                        if (!req.CheckCRC())
                        {
                            // as the device does: a damaged frame gets no answer, the program repeats it
                            Console.WriteLine(role + ": bad CRC, frame dropped");
                            continue;
                        }
                        byte[] outArr = handler.Answer(req).ToArray();
                        s.Write(outArr, 0, outArr.Length);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(role + ": " + e.GetType().Name + ": " + e.Message);
            }
            finally
            {
                client.Close();
                Console.WriteLine(role + ": connection closed");
            }
        }
    }
}
