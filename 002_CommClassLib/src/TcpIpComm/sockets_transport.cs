/*
 * Client-side TCP transport for i_comm_transport. init builds an IPv4 endpoint from RemoteIP and
 * RemotePort, opens a keep-alive socket and connects. put_tx_arr sends, and get_rx_arr drains
 * whatever bytes are already buffered. Every failure path ends in deinit, which closes and nulls
 * Socket, and callers see the drop through IsConnected, empty_rx or get_status. The mutex
 * serializes the connection probe in IsConnected with teardown in deinit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Net;
using CommClassLib.Utils;
using CommClassLib.Interfaces;
using System.Threading;
using CommClassLib.Communication;


namespace CommClassLib.TcpIpComm
{
    public class sockets_transport : i_comm_transport
    {

        /// <summary>
        /// Null whenever there is no live connection: init assigns it, and deinit sets it back to
        /// null.
        /// </summary>
        private Socket Socket = null;
        /// <summary>
        /// Held by IsConnected and deinit. A Mutex is reentrant for its owning thread, so
        /// IsConnected can call deinit while already holding it.
        /// </summary>
        private Mutex mutex = null;
        private IPAddress _RemoteIP = null;

        /// <summary>
        /// get_rx_arr caps one read at this buffer's length, 8092 bytes.
        /// </summary>
        byte[] bytes_rx = new byte[8092];
        byte[] bytes_tx = new byte[8092];
        /// <summary>
        /// Filled by init with the target address and port, and returned as the same instance by
        /// GetDetails.
        /// </summary>
        CommClassLib.Communication.Eth_Details Details = new CommClassLib.Communication.Eth_Details();
        
        public sockets_transport()
        {
            Log = new Utils.Log();
            bytes_rx.Initialize();
            bytes_tx.Initialize();
            mutex = new Mutex();
        }

        /// <summary>
        /// Creates an IPv4 TCP socket with 8192-byte buffers, 1000 ms send and receive timeouts and
        /// Nagle's algorithm turned off.
        /// </summary>
        private Socket GetNewSocket()
        {
            Socket tmpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
            {
                ReceiveBufferSize = 8192,
                ReceiveTimeout = 1000,
                SendBufferSize = 8192,
                SendTimeout = 1000,
                NoDelay = true,
                Ttl = 42,
    
            };

            tmpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, true);


            uint dummy = 0;
            // Builds the three-uint keep-alive block for IOControl. Each uint is 4 bytes, giving
            // offsets 0, 4 and 8 in a 12-byte array: keep-alive on, first probe after 10000 ms
            // idle, then a probe every 1000 ms.
            byte[] inOptionValues = new byte[System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes((uint)1).CopyTo(inOptionValues, 0);
            BitConverter.GetBytes((uint)10000).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy));
            BitConverter.GetBytes((uint)1000).CopyTo(inOptionValues, System.Runtime.InteropServices.Marshal.SizeOf(dummy) * 2);
            tmpSocket.IOControl(IOControlCode.KeepAliveValues, inOptionValues, null);

            return tmpSocket;
        }

        public string RemoteIP
        {
            get
            {
                return _RemoteIP.ToString();
            }

            set
            {
                // TryParse sets _RemoteIP to null on bad input. A later init then throws inside
                // its try, logs "Init failed" and calls deinit.
                IPAddress.TryParse(value, out _RemoteIP);
            }
        }

        public int RemotePort { get; set; }
        public Log Log { get; set; }

        /// <summary>
        /// Hands the whole array to a single Send call and then logs every byte in decimal. Any
        /// exception, including a null Socket before init, is logged and tears the connection down
        /// through deinit.
        /// </summary>
        public void put_tx_arr(byte[] byte_array)
        {

            try
            {
                Socket.Send(byte_array);


                string dbg_trace = "Put TX arr: ";
                for (int i = 0; i < byte_array.Length; i++)
                {
                    dbg_trace += " " + byte_array[i].ToString();

                }
                Log.AddString(dbg_trace);

                dbg_tx_counter++;
                Console.WriteLine("<-- " + dbg_tx_counter.ToString() + " Send msg to ethernet: size = " + byte_array.Length.ToString());
                

            }
            catch (Exception)
            {
                Log.AddString("Put tx arr failed");
                deinit();
            }
        }

        /// <summary>
        /// There is no outgoing queue, because put_tx_arr sends at once. So this reports true,
        /// ready for more, exactly while the link tests as connected.
        /// </summary>
        public bool empty_tx()
        {
            if (IsConnected())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts calls to put_tx_arr. get_rx_arr prints it too, so each receive line carries the
        /// number of the last send.
        /// </summary>
        int dbg_tx_counter = 0;
        int txBytesCount = 0;
        public byte[] get_rx_arr()
        {

            int rcv = 0;
            byte[] packet = null;

            Log.AddString("Start receiving pckt");


            // Reads only what is already buffered, one byte at a time, with no framing, up to the
            // size of bytes_rx; the rest stays for the next call. Returns an empty array when
            // nothing waits, and null after a failure.
            while (Socket.Available > 0 && rcv < bytes_rx.Length)
            {
                try
                {
                    Socket.Receive(bytes_rx, rcv, 1, SocketFlags.None);
                }
                catch (Exception)
                {
                    Log.AddString("Get rx arr failed");
                    deinit();
                    return null;
                }
                rcv++;
            }

            // Copies only the bytes actually read, so the result length equals rcv.
            packet = new byte[rcv];

            Array.Copy(bytes_rx, packet, rcv);

            string dbg_str = String.Empty;
            foreach (byte b in packet)
            {
                dbg_str += " " + b.ToString();

            }
            Log.AddString("Received as byte array: " + dbg_str);

            Console.WriteLine("--> " + dbg_tx_counter.ToString() + " Recv msg from ethernet: size = " + rcv.ToString());

            return packet;

        }

        /// <summary>
        /// Poll with a 1-microsecond timeout reports readable either when data is waiting or when
        /// the peer has closed. Readable with nothing available therefore means closed, giving
        /// false. A null Socket gives false, and any exception tears the link down.
        /// </summary>
        public bool IsConnected()
        {
            bool bIsConnected = false;

            mutex.WaitOne();

            try
            {
                if (Socket != null)
                    bIsConnected = !(Socket.Poll(1, SelectMode.SelectRead) && Socket.Available == 0);
            }
            catch(SocketException)
            {
                Log.AddString("Socket receive err...");
                deinit();
            }
            catch
            {
                deinit();
            }
            mutex.ReleaseMutex();
            return bIsConnected;
        }

        /// <summary>
        /// True means nothing to read. A lost link or an exception also returns true after deinit,
        /// so a caller that waits for data does not go on to read a dead socket.
        /// </summary>
        public bool empty_rx()
        {
            try
            {
                if (IsConnected())
                {
                    if (Socket.Available > 0)
                        return false;

                    return true;
                }
                else
                {
                    Log.AddString("Socket receive err...");
                    deinit();
                    return true;
                }
            }
            catch (Exception)
            {
                Log.AddString("Socket receive err...");
                deinit();
                return true;
            }
        }

        public void clear()
        {
        }

        /// <summary>
        /// Shutdown may throw on a socket that never connected; that exception is swallowed, and
        /// finally still closes and nulls it. When Socket is already null, only the log line
        /// remains.
        /// </summary>
        public void deinit()
        {
            mutex.WaitOne();
            Log.AddString("deinit...");

            try
            {
                Socket?.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {

            }
            finally
            {
                Socket?.Close();
                Socket = null;
            }
            mutex.ReleaseMutex();
        }

        /// <summary>
        /// RemoteIP and RemotePort must be set first. Details is filled before connecting, so it
        /// names the attempted endpoint even when Connect fails and deinit leaves Socket null.
        /// </summary>
        public void init()
        {
            try
            {
                Details.IP = _RemoteIP.ToString();
                Details.Port = RemotePort;

                EndPoint pEndPoint = new IPEndPoint(_RemoteIP, RemotePort);
                
                Log.AddString("Try to connect: " + _RemoteIP.ToString() + ":" + RemotePort.ToString());

                Socket = GetNewSocket();
                Socket.Connect(pEndPoint);
                Log.AddString("Connected: " + _RemoteIP.ToString() + ":" + RemotePort.ToString());
        }
            catch (Exception )
            {
                Log.AddString("Init failed");
                deinit();
            }
        }

        /// <summary>
        /// Unlike IsConnected, this does not probe the link. It reads only Socket.Connected, which
        /// reflects the last socket operation.
        /// </summary>
        public t_status get_status()
        {
            // After deinit Socket is null: the link is down.
            if (Socket != null && Socket.Connected)
            {
                return t_status.status_success;
            }
            else
                return t_status.status_error;
            
        }

        public LoLevelDetails GetDetails()
        {
                 return Details;
        }
    }
}
