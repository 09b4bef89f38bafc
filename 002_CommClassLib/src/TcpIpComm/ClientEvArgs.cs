using System.Net.Sockets;

namespace CommClassLib.TcpIpComm
{
    /// <summary>
    /// Raised when a client or the server side drops.
    /// </summary>
    public delegate void ClientDisconnectedEventHandler(object sender, ClientEventArgs e);
    public delegate void ServerDisconnectedEventHandler(object sender, ServerEventArgs e);
}
