/*
 * Signatures for connection lifecycle and network-liveness events; all take a plain EventArgs, so
 * handlers learn only which event fired and who raised it.
 */
using System;

namespace CommClassLib.TcpIpComm
{
    public delegate void ConnectingFailedEventHandler(object sender, EventArgs e);
    public delegate void ConnectingSuccessedEventHandler(object sender, EventArgs e);
    public delegate void DisconnectedEventHandler(object sender, EventArgs e);
    public delegate void NetworkAlivedEventHandler(object sender, EventArgs e);
    public delegate void NetworkDeadEventHandler(object sender, EventArgs e);
}
