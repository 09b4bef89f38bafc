/*
 * Clears the Windows ARP cache by launching arp -d * as a hidden child process.
 */
using System.Diagnostics;


namespace CommClassLib.Communication.Network
{
    public static class NetUtils
    {
        /// <summary>
        /// Сбросить ARP-кэш
        /// </summary>
        public static void SendARPCacheClear()
        {
            SendCmd("arp", "-d *");
        }
        /// <summary>
        /// Starts the process without a shell or window and returns at once, without waiting for
        /// exit or reading output or exit code, so the caller gets no result.
        /// </summary>
        private static void SendCmd(string filename, string arguments)
        {
            ProcessStartInfo ProcInfo = new ProcessStartInfo();
            Process proc = new Process();
            ProcInfo.FileName = filename;
            ProcInfo.RedirectStandardInput = false;
            ProcInfo.CreateNoWindow = true;
            ProcInfo.WindowStyle = ProcessWindowStyle.Hidden;
            ProcInfo.RedirectStandardOutput = false;
            ProcInfo.Arguments = arguments;
            ProcInfo.UseShellExecute = false;

            proc = Process.Start(ProcInfo);
        }
    }
}
