/*
 * Event signatures and argument types that hand a client's or the server's Socket to disconnect
 * handlers; the setters are private, so handlers read the socket but cannot replace it.
 */
using System.Net.Sockets;

namespace CommClassLib.TcpIpComm
{
    public delegate void ClientDisconnectedEventHandler(object sender, ClientEventArgs e);
    public delegate void ServerDisconnectedEventHandler(object sender, ServerEventArgs e);

    public class ClientEventArgs : System.EventArgs
    {
        public Socket ClientSocket { get; private set; }

        public ClientEventArgs(Socket _client_socket)
        {
            ClientSocket = _client_socket;
        }
    }

    public class ServerEventArgs : System.EventArgs
    {
        public Socket ServerSocket { get; private set; }

        public ServerEventArgs(Socket _server_socket)
        {
            ServerSocket = _server_socket;
        }
    }
}
