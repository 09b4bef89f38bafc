using System;

namespace CommClassLib.TcpIpComm
{
    /// <summary>
    /// The values are implicit, and both client and server must use the same numbering.
    /// </summary>
    public enum CommandType
    {
        // PC Tasks
        UserExit,
        UserExitWithTimer,
        PCLock,
        PCLockWithTimer,
        PCRestart,
        PCRestartWithTimer,
        PCLogOFF,
        PCLogOFFWithTimer,
        PCShutDown,
        PCShutDownWithTimer,

        // Messages
        Message,

        // Client tasks
        ClientLoginInform, //Client to Server
        ClientLogOffInform,//Client to Server

        IsNameExists,      //Client to Server <--> Server To Client

        // Server tasks
        SendClientList,    //Server to Client

        /// <summary>
        /// Carries raw bytes with no fixed meaning.
        /// </summary>
        FreeCommand,        //Общая команда для отправки любых байт по TCP/IP
        
        //Client <--> Server
        Client2DevDataTX,      //сообщение для передачи данных в прибор
        Dev2ClientDataRX      //сообщение для передачи данных от прибора
    }

    public delegate void CommandReceivedEventHandler(object sender, CommandEventArgs e);
    public delegate void CommandSentEventHandler(object sender, EventArgs e);
    public delegate void CommandSendingFailedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// A command of the client/server layer and the bytes it carries
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        public CommandType Command { get; private set; }
        public byte[] Data { get; private set; }

        public CommandEventArgs(CommandType _command, byte[] _data)
        {
            Command = _command;
            Data = _data;
        }
    }
}
