/*
 * Starts a Windows Forms application: Main makes sure a config file exists under the user's
 * Personal folder and points the AppDomain at it, reads optional "pacs" command-line arguments,
 * installs exception logging, prepares a recovery folder, registers the start and main form types
 * with the view manager, and shows the registration form before entering the message loop. In pacs
 * mode the registration form must first set up its launcher connection, or the application exits.
 * Shutdown goes through AppIntendToClose, wired as the view manager's closed callback. A socket
 * helper class and a crash-handler class with its own log file are also defined here.
 */
using CommClassLib.Device;
using CommClassLib.Recovery;
using CommClassLib.ReportManager;
using CommClassLib.RequestManager;
using System;
using System.IO;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Windows.Forms;
using CommClassLib.ViewManager;
using CommClassLib.Utils;
using System.Threading.Tasks;
using System.Threading;
using PelleLin.Properties;
using System.Runtime.ExceptionServices;

namespace PelleLin
{
    /// <summary>
    /// Holds a TCP socket that the constructor binds and puts into listening state, plus static
    /// helpers that act as a client sending one HTTP GET.
    /// </summary>
    internal class MakeSocket
    {
        private Socket serverSocket;
        public MakeSocket()
        {
            
            // The endpoint uses the first address resolved for the local host name on port 4444,
            // so the socket's address family follows whichever address is listed first.
            IPEndPoint ipEndPoint = new IPEndPoint(Dns.GetHostEntry(Dns.GetHostName()).AddressList[0],4444);
            serverSocket = new Socket(ipEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

            //Bind to local IP Address...
            serverSocket.Bind(ipEndPoint);
            //Start listening...
            serverSocket.Listen(10);
        }

        /// <summary>
        /// Tries the resolved addresses in order and returns the first socket that reports
        /// Connected; it returns null only when no address yields a connected socket, for example
        /// when the address list is empty.
        /// </summary>
        private static Socket ConnectSocket(string server, int port)
        {
            Socket s = null;
            IPHostEntry hostEntry = Dns.GetHostEntry(server);

            foreach (IPAddress address in hostEntry.AddressList)
            {
                IPEndPoint ipe = new IPEndPoint(address, port);
                Socket tempSocket =
                    new Socket(ipe.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                tempSocket.Connect(ipe);

                if (tempSocket.Connected)
                {
                    s = tempSocket;
                    break;
                }
                else
                {
                    continue;
                }
            }
            return s;
        }
        /// <summary>
        /// The request asks for the root path with Connection: Close, so the server ends the stream
        /// after the response, which lets the receive loop stop when Receive returns 0.
        /// </summary>
        private static string SocketSendReceive(string server, int port)
        {
            string request = "GET / HTTP/1.1\r\nHost: " + server +
                "\r\nConnection: Close\r\n\r\n";
            Byte[] bytesSent = Encoding.ASCII.GetBytes(request);
            // Chunks of at most 256 bytes are decoded as ASCII and appended, so a 600-byte
            // response arrives as 256, 256 and 88 bytes, and then 0 ends the loop.
            Byte[] bytesReceived = new Byte[256];
            string page = "";

            // Create a socket connection with the specified server and port.
            using (Socket s = ConnectSocket(server, port))
            {
                // A null socket from ConnectSocket produces a text result instead of an exception;
                // a using block over null is allowed in C#.
                if (s == null)
                    return ("Connection failed");

                // Send request to the server.
                s.Send(bytesSent, bytesSent.Length, 0);

                // Receive the server home page content.
                int bytes = 0;
                page = "Default HTML page on " + server + ":\r\n";

                // The following will block until the page is transmitted.
                do
                {
                    bytes = s.Receive(bytesReceived, bytesReceived.Length, 0);
                    page = page + Encoding.ASCII.GetString(bytesReceived, 0, bytes);
                }
                while (bytes > 0);
            }

            return page;
        }
    }

    static class Program
    {
        /// <summary>
        /// Each manager is a singleton instance cached here so that Main and AppIntendToClose act
        /// on the same objects.
        /// </summary>
        static ViewManager view_manager = ViewManager.Instance;
        static RequestManager_t req_manager = RequestManager_t.Instance;
        static ReportManager report_manager = ReportManager.Instance;
        static RecoveryManager recovery_manager = RecoveryManager.Instance;
        /// <summary>
        /// ThreadStatic gives each thread its own guard, so logging on one thread does not block
        /// logging on another.
        /// </summary>
        [ThreadStatic] private static bool isLogging;

        [STAThread]
        static void Main(string[] args)
        {
            string json_file_path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Kedr2Link\\";
            json_file_path += "Release";
            json_file_path += "\\App.config";
            if(File.Exists(json_file_path) == false)
            {
                string dir = Path.GetDirectoryName(json_file_path);
                Directory.CreateDirectory(dir);
                // On first run the embedded default config resource is written out; an existing
                // file is never overwritten.
                File.WriteAllText(json_file_path, Resources.App);

            }
            // This redirects the .NET Framework configuration file for the AppDomain and has to
            // happen before configuration is first read.
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", json_file_path);

            bool pacs_mode = false;
            int pacs_port = 0;
            string surname = "";
            string name = "";
            string patronym = "";
            string company = "";
            string ip = "";

            Device_t.Instance.MachineType = MachineTypes.Kedr2;
            // Arguments after "pacs" take the form key&value, for example "port&0" or "surname&X";
            // unknown keys are ignored, and keys that are not given keep their empty or zero
            // defaults.
            if ((args.Length > 0) && (args[0] == "pacs"))
            {
                pacs_mode = true;
                for (int i = 1; i < args.Length; i++)
                {
                    string[] parms = args[i].Split('&');
                    switch (parms[0])
                    {
                        case "port":
                            // TryParse yields 0 on failure, so both "port&abc" and "port&-5" end
                            // up as 7778.
                            int.TryParse(parms[1], out pacs_port);
                            if (pacs_port <= 0)
                                pacs_port = 7778;
                            break;
                        case "surname":
                            surname = parms[1];
                            // An empty value is replaced by a fixed placeholder string; the same
                            // rule holds for the other text keys below.
                            if (surname == string.Empty)
                                surname = "Н/Д";
                            break;
                        case "name":
                            name = parms[1];
                            if (name == string.Empty)
                                name = "Н/Д";
                            break;
                        case "patronym":
                            patronym = parms[1];
                            if (patronym == string.Empty)
                                patronym = "Н/Д";
                            break;
                        case "company":
                            company = parms[1];
                            if (company == string.Empty)
                                company = "Н/Д";
                            break;

                        case "ip":
                            ip = parms[1];
                            if (ip == string.Empty)
                                ip = "Н/Д";
                            break;
                    }
                }
            }

            // The exception log in the working directory is cleared at each start, so it only
            // covers the current run.
            if (File.Exists("all_exceptions.log"))
                File.Delete("all_exceptions.log");
            // First-chance notifications fire for every thrown exception, even ones caught later,
            // which is why they are logged as handled.
            AppDomain.CurrentDomain.FirstChanceException += (sender, e) =>
            {
                LogException(e.Exception, "FirstChance", true);
            };
            AppDomain.CurrentDomain.UnhandledException += (sender, e) =>
            {
                LogException(e.ExceptionObject as Exception, "Unhandled", false);
            };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string PathToRecoveryFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Kedr2Link\\";
            PathToRecoveryFolder += "Release";
            PathToRecoveryFolder += "\\Recovery";

            if (!Directory.Exists(PathToRecoveryFolder))
            {
                Directory.CreateDirectory(PathToRecoveryFolder);
            }

            recovery_manager.PathToRecoveryFolder = PathToRecoveryFolder;

            // Registration links a form designation to a form type, which lets the view manager
            // create the start and main forms.
            view_manager.RegisteredFormTypes.Add(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, string.Empty, typeof(RegForm)));

            view_manager.RegisteredFormTypes.Add(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_main, string.Empty, typeof(MainForm)));

            view_manager.ViewManClosedDelegate += AppIntendToClose;

            if (pacs_mode == true)
            {
                // The returned object is cast to RegForm to start the launcher connection with the
                // parsed values; Application.Run without a form keeps the message loop alive until
                // Application.Exit is called.
                object f = view_manager.ShowForm(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)), false);
                if ((f as RegForm).InitLinkLauncherConnection(pacs_port, surname, name, patronym, company, ip) == true)
                    Application.Run();
                else Application.Exit();            
            }
            else
            {
                view_manager.ShowForm(new ViewManFormKeyInfo(t_view_man_form_designation.view_man_form_types_start, "RegForm", typeof(RegForm)));
                Application.Run();
            }
        }
        /// <summary>
        /// Null exception objects and calls nested on the same thread are dropped before any
        /// formatting.
        /// </summary>
        static void LogException(Exception ex, string type, bool isHandled)
        {
            if (ex == null || isLogging) return;

            string message = string.Format(
                "\r\n[{0:HH:mm:ss.fff}] [{1}] [Handled: {2}]\r\nType: {3}\r\nMessage: {4}\r\nStack Trace:\r\n{5}\r\n----------------------------------------------\r\n",
                DateTime.Now,
                type,
                isHandled,
                ex.GetType().Name,
                ex.Message,
                ex.StackTrace
            );

            // Записываем в файл в текущей директории
            string logPath = "all_exceptions.log";
            // Write failures are swallowed, and a flag keeps the first-chance event raised by such
            // a throw from re-entering this handler.
            try
            {
                isLogging = true;
                File.AppendAllText(logPath, message);
            }
            catch { /* Если нет прав, игнорируем */ }
            finally { isLogging = false; }
        }
        /// <summary>
        /// Releases the view, request, report and recovery managers in this order, then ends the
        /// message loop started in Main.
        /// </summary>
        public static void AppIntendToClose()
        {
            view_manager.CloseResources();
            req_manager.Deinit();
            report_manager.CloseResources();
            recovery_manager.CloseResources();
            Application.Exit();
        }
    }

    /// <summary>
    /// Adds dialog-showing handlers for UI-thread, unhandled and unobserved task exceptions, each
    /// appending to a separate crash log.
    /// </summary>
    public static class ApplicationCrashHandler
    {
        public static void Enable()
        {
            // Перехватчик исключений в потоке UI
            Application.ThreadException += (s, e) =>
            {
                // ThreadException catches exceptions raised on the Windows Forms UI thread, so the
                // message box lets the application continue running.
                LogException(e.Exception, "UI Thread");
                MessageBox.Show("UI Error: " + e.Exception.Message);
            };

            // Перехватчик исключений в других потоках и вне UI
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // ExceptionObject can be something other than an Exception, in which case ex is
                // null and the message shows nothing after the label.
                var ex = e.ExceptionObject as Exception;
                LogException(ex, "Unhandled");
                MessageBox.Show("Unhandled Error: " + ex?.Message);
            };

            // Обработка задач (Task асинхронность)
            TaskScheduler.UnobservedTaskException += (s, e) =>
            {
                LogException(e.Exception, "Task");
                MessageBox.Show("Task Error: " + e.Exception.Message);
                e.SetObserved(); // Помечаем как обработанное
            };
        }

        private static void LogException(Exception ex, string source)
        {
            // Interpolating ex writes its full ToString output, including type, message, inner
            // exceptions and stack trace, and the timestamp follows the current culture.
            string message = $"[{DateTime.Now}] [{source}] {ex}\n\n";
            // Запись в файл: app_crash.log
            File.AppendAllText("app_crash.log", message);
        }
    }
}
