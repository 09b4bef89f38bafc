/*
 * Drives request and answer exchanges with a device over whatever i_comm_transport is placed in
 * Transport. Callers build a pc2device_frame, mark it Checked and pass it to add_request; a worker
 * thread started by Run then serializes the frame, sends it and waits for the reply. That thread
 * is a polling state machine over Mode (Ready, WaitAnsw, Receive, Stop) that joins replies
 * arriving in pieces, verifies their CRC, and resends on timeout or bad CRC up to the frame's
 * CountRepeat. Results are reported through three delegate fields. find_app and its variants open
 * the transport and probe for a device before the thread is used. Transport must be assigned
 * before any of these calls, and a timeout or transport error ends the worker thread through
 * CloseResources.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using CommClassLib.Interfaces;
using System.IO.Ports;
using CommClassLib.USB_comm;
using CommClassLib.TcpIpComm;
using CommClassLib.Utils;
using CommClassLib.Communication;
using CommClassLib.Communication.Network;
using System.Net.NetworkInformation;
using CommClassLib.Communication.USB_HID;








namespace CommClassLib.Comm_client
{
    /******************************************************************************/

    /// Это основной класс, с которым работает программа.
    /// Он обменивается с устройством пакетами(pc2device_frame), шлет их
    /// транспортному уровню (интерфейсу интерфейса i_comm), получает ответы.
    /// 
    /// Интерфейс не привязан к конкретной реализации (прямой трансмиссии или сокетам)
    /// Нужная реализация уже создается вне класса и затем вкладывается
    /// 
    /// Дополнительно отслеживает таймаут ответа и разрывает транзакцию в случае
    /// превышения мах разрешенной задержки.
    /// 
    /// Свойства статуса интерфейса позволяют реагировать во верхниху уровню на ошибки связи
    /// 
    
    
    // added a count for how many repeats in case not answer
    // and a time to wait for answer. After it - to send another frame if repeat count not zero
    public class comm_client
    {
        /******************************************************************************/

        #region Structures

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct pc2device_frame
        {
            /// <summary>
            /// Validity flag with two roles: add_request accepts only frames where it is true, and
            /// the worker thread treats a true tx_request.Checked as a pending send and clears it
            /// once the frame is sent; on rx_request it holds the result of CheckCRC.
            /// </summary>
            public bool Checked { get; set; }

            /// <summary>
            /// These nine header bytes go on the wire in this order: to_device, id, type, then
            /// addr, param and size as 16-bit values written low byte first (see ToArray).
            /// </summary>
            public byte to_device;
            public byte id;
            public byte type;

            public UInt16 addr;
            public UInt16 param;
            public UInt16 size;

            /// <summary>
            /// ToArray and ToStruct handle a payload of any length. After ToStruct this array also
            /// holds the 0xFF fill bytes that came before the CRC, so its length can exceed size;
            /// GetData trims it back.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
            public byte[] data;

            /// <summary>
            /// CRC32 over the header, data and fill bytes taken as 32-bit words, set by PutCRC; it
            /// is sent last, low byte first.
            /// </summary>
            public UInt32 crc;

            /// <summary>
            /// The 9 header bytes plus the 4 CRC bytes; ToStruct ignores any array shorter than
            /// this.
            /// </summary>
            public const int PacketConstPartSize = 13;


            /// <summary>
            /// Milliseconds the worker thread waits after each send before resending or giving up.
            /// CountRepeat is the number of extra sends allowed, so CountRepeat 2 means up to three
            /// transmissions.
            /// </summary>
            public int TimeOut { get; set; }
            public int CountRepeat { get; set; }
            /// <summary>
            /// Stamped on every send; both the timeout and LastReqProcessingTime are measured from
            /// it.
            /// </summary>
            public DateTime StartProcessingTime { get; set; }

            /// <summary>
            /// Length without fill bytes: 16 for 3 data bytes, 13 with no data. ToArray can return
            /// a longer array because it rounds up to whole 32-bit words.
            /// </summary>
            public int PacketSize
            {
                get
                {
                    if (data != null)
                    {
                        return data.Length + PacketConstPartSize;
                    }
                    else
                    {
                        return PacketConstPartSize;
                    }
                }
            }

            // returns the data part with the length from the SIZE field
            public byte[] GetData()
            {
                byte[] res = null;
                if ((size > 0) && (data != null))
                {
                    // Copies at most size bytes and never more than data holds, so the fill bytes
                    // are dropped; it returns null when size is 0 or data is null.
                    int count = Math.Min((int)size, data.Length);
                    res = new byte[count];
                    Array.Copy(data, 0, res, 0, count);
                }
                return res;
            }

            // преобразует байт-поле в массив байт
            // дополняет до размеров, кратных 4 байта
            // добавляет CRC в конец
            // additional FFs in the end to the 4 bytes rule
            public byte[] ToArray()
            {
                // works always with 32 bit words
                int PacketSize = PacketConstPartSize;
                // DataSize counts every byte written except the fill (header, data and CRC), so
                // PacketSize minus DataSize is the number of 0xFF bytes to add.
                int DataSize = PacketConstPartSize;
                if (data != null)
                {
                    PacketSize += data.Length;
                }
                // Rounds up to a multiple of 4. One data byte gives 14, rounded to 16 with two
                // 0xFF bytes; no data gives 13, rounded to 16 with three; three data bytes give
                // exactly 16 with none.
                if (PacketSize % 4 != 0)
                {
                    PacketSize = PacketSize + 4 - PacketSize % 4;
                }
                
                byte[] res = new byte[PacketSize];

                int i = 0;
                res[i++] = to_device;
                res[i++] = id;
                res[i++] = type;
                // All multi-byte fields are written low byte first.
                res[i++] = (byte)addr;
                res[i++] = (byte)(addr >> 8);
                res[i++] = (byte)param;
                res[i++] = (byte)(param >> 8);
                res[i++] = (byte)size;
                res[i++] = (byte)(size >> 8);


                if (data != null)
                {
                    for (int j = 0; j < data.Length; j++)
                    {
                        res[i++] = data[j];
                    }

                    DataSize += data.Length;


                }

                // add ending FF
                for (int j = 0; j < PacketSize - DataSize; j++)
                {
                    res[i++] = 0xFF;
                }

                // The CRC fills the last four bytes, after the fill bytes, so it always ends on a
                // 32-bit boundary.
                res[i++] = (byte)(crc);
                res[i++] = (byte)(crc >> 8);
                res[i++] = (byte)(crc >> 16);
                res[i] = (byte)(crc >> 24);


                return res;
            }

            // creates the packet structure from the input array
            // extracts DATA (part with the length from the SIZE)
            // FFs
            // CRC is in the end to the word will be 32 bit aligned
            // Packet - variable length corresponds to the length in the SIZE field
            public void ToStruct(byte[] _array)
            {
                // An array that is null or shorter than 13 bytes leaves the struct unchanged.
                if ((_array != null) && (_array.Length >= PacketConstPartSize))
                {
                    int i = 0;

                    to_device = _array[i++];
                    id = _array[i++];
                    type = _array[i++];

                    addr = _array[i++];
                    addr += (UInt16)(_array[i++] << 8);

                    param = _array[i++];
                    param += (UInt16)(_array[i++] << 8);

                    size = _array[i++];
                    size += (UInt16)(_array[i++] << 8);

                    // Everything between the 9 header bytes and the final 4 CRC bytes becomes
                    // data, fill bytes included, and the size field plays no part here. For
                    // example, a 16-byte frame with size 1 gives 3 data bytes.
                    int datasize = _array.Length - i - Marshal.SizeOf(crc);
                    if (datasize > 0)
                    {
                        data = new byte[datasize];
                        for (int j = 0; j < datasize; j++)
                        {
                            data[j] = _array[i++];
                        }
                    }
                    else
                    {
                        // A frame of exactly 13 bytes carries no data.
                        data = null;
                    }


                    crc = _array[i++];
                    crc += (UInt32)(_array[i++] << 8);
                    crc += (UInt32)(_array[i++] << 16);
                    crc += (UInt32)(_array[i] << 24);
                }
            }

            // вычисляет crc и записывает его в соответствующее поле
            // remove FFs and CRC bytes from the array  
            // convert to aligned to 4 bytes array
            public void PutCRC()
            {
                // Serializes with fill bytes, then cuts off the last 4 CRC bytes. The old crc
                // value therefore does not affect the result, and the remaining length is still a
                // multiple of 4: a 16-byte frame leaves 12 bytes, i.e. three words.
                byte[] arr = ToArray();
                Array.Resize(ref arr, arr.Length - 4);
                int size_int = arr.Length / 4;
                uint[] tmp_arr = new uint[size_int];
                for (int i = 0; i < tmp_arr.Length; i++)
                {
                    // BitConverter reads each word in the machine's byte order.
                    tmp_arr[i] = BitConverter.ToUInt32(arr, i * 4);
                }
                // 0xFFFFFFFF is the start value passed to CrcTool; CheckCRC makes the same call,
                // so the two methods must stay identical.
                crc = CrcTool.CRC32ArrayCalc(0xFFFFFFFF, tmp_arr);
            }

            // делает то же, но сравнивает расчетный crc
            // с тем, что получили от устройства
            // does the same, but comparing crc received and got from device
            public bool CheckCRC()
            {
                bool result = false;

                // For a received frame, ToArray gives back the bytes as they arrived, because
                // ToStruct kept the fill bytes in data. The CRC is therefore recomputed over what
                // was received and compared with the received crc field.
                byte[] arr = ToArray();
                Array.Resize(ref arr, arr.Length - 4);

                int size_int = arr.Length / 4;
                uint[] tmp_arr = new uint[size_int];

                for (int i = 0; i < tmp_arr.Length; i++)
                {
                    tmp_arr[i] = BitConverter.ToUInt32(arr, i * 4);
                }

                uint crc_tmp = CrcTool.CRC32ArrayCalc(0xFFFFFFFF, tmp_arr);

                if (crc_tmp == crc)
                {
                    result = true;
                }

                return result;
            }
        }

        /// <summary>
        /// Коды запросов (поле type) преобразователя 101/104, СКУД и загрузчика
        /// </summary>
        public enum Commands : byte
        {
            READ_CONVERTER_SETTINGS = 0,
            READ_T_DEV = 2,
            DEV_LOGIN_PACS = 0x50,
            DEV_LOGOUT_PACS = 0x51,
            WRITE_CONVERTER_RESTORE = 104,
            READ_CONVERTER_EVENT_LOG_INFO = 105,
            READ_CONVERTER_EVENT_LOG = 112,
            READ_CONVERTER_EVENT_SCHEMA = 113,
            WRITE_CONVERTER_ERASE_LOG = 114,
            READ_FLASH = 0x80,
            ERASE_FLASH = 0x84,
            WRITE_FW_INIT = 0x87,
            READ_FW_CURRENT_AREA = 0x88
        }

        /// <summary>
        /// Запрос поиска устройства: чтение регистра 0 у устройства, подключенного к ПК
        /// </summary>
        public enum DispatchPacketAddr : byte
        {
            /// <summary>
            /// Destination 0 with type ReadCmd forms the probe frame that ping_app and _finddev
            /// send.
            /// </summary>
            DevInfoAddr = 0
        }

        public enum DispatchPacketType : byte
        {
            ReadCmd = 0
        }

        #endregion

        /******************************************************************************/

        #region Fields Publics

        // external interfaces are specified here
        public i_comm_transport Transport; // transport without any interfaces = transport_uart, transport_direct...

        // internal variables = mode of this class work
        t_mode Mode;

        /// <summary>
        /// Updated on every send, resend and received chunk; nothing in this class reads it.
        /// </summary>
        public DateTime LastTransactionTime;

        // diagnostic and debug messages are printed by this class
        public Log Log;


        // frames
        public pc2device_frame tx_request;
        /// <summary>
        /// The last fully received answer, overwritten by each complete reception; read it through
        /// get_answer or the answer delegate.
        /// </summary>
        public pc2device_frame rx_request;

        /// <summary>
        /// Time from the last send to the moment a received chunk is handled. It is set on every
        /// pass through Receive, so for a reply that arrives in pieces it reflects the last piece.
        /// </summary>
        public TimeSpan LastReqProcessingTime { get; set; }

        #endregion

        #region Feilds Protected

        int current_request_timeout = 0;
        /// <summary>
        /// Retries left for the current request. It is loaded from tx_request.CountRepeat when the
        /// frame is first sent and decremented on each resend.
        /// </summary>
        int current_count_repeat = 0;
        /// <summary>
        /// The last good transport status seen by ThreadMain. It makes a status event fire only on
        /// change, and it decides whether CloseResources reports status_none.
        /// </summary>
        t_status transport_status_old = t_status.status_none;

        /// <summary>Data is received by chunks.</summary>
        bool PartialRx = false;
        /// <summary>
        /// TmpRxFrame is parsed only to test whether enough data has arrived. RawRxBuf collects the
        /// chunks of the current reply while PartialRx is true.
        /// </summary>
        pc2device_frame TmpRxFrame = new pc2device_frame();
        byte[] RawRxBuf;

        #endregion

        /******************************************************************************/

        // public interface used for request addition
        public void add_request(pc2device_frame _frame)
        {
            // Stores the frame and sets Mode to Ready even if an earlier request is still waiting;
            // the worker thread sends it on its next pass. A rejected frame raises
            // comm_client_non_valid_req, which does not stop the thread.
            Log.AddString("Reqmanager added request. ID: " + _frame.id.ToString());
            if (_frame.Checked == true)
            {
                tx_request = _frame;
                Mode = t_mode.Ready;
                Log.AddString("Start processing request. ID: " + _frame.id.ToString());
            }
            else
            {
                Log.AddString("Request marked as non-valid, refuse. ID: " + _frame.id.ToString());
                OnError(t_comm_client_errors.comm_client_non_valid_req);
            }
        }

        /******************************************************************************/

        // protected internamil procedure to send data
        private void SendFrame()
        {
            // The timestamp comes first so that the WaitAnsw timeout counts from this send; clear
            // drops stale bytes so they are not taken for the answer.
            tx_request.StartProcessingTime = DateTime.Now;
            this.Transport.clear();
            this.Transport.put_tx_arr(tx_request.ToArray());
        }

        /******************************************************************************/

        public pc2device_frame get_answer()
        {
            // Setting Mode to Ready lets the next frame from add_request be sent. The struct is
            // returned by value, but its data array is the same one rx_request holds.
            if (Mode != t_mode.Ready)
                Mode = t_mode.Ready;

            return rx_request;
        }

        //local RX, try to get DevInfo to recognize that SchTool is launched
        public bool ping_app()
        {
            bool result = false;
            pc2device_frame req = new pc2device_frame();

            // Only a usb_transport_cdc transport is probed; with any other transport type the
            // method returns false without sending anything.
            if (Transport.GetType() == typeof(usb_transport_cdc))
            {

                usb_transport_cdc t = Transport as usb_transport_cdc;
                
                req.to_device = (byte)DispatchPacketAddr.DevInfoAddr;
                req.type = (byte)DispatchPacketType.ReadCmd;
                req.addr = 0; // address in destination
                req.param = 0; // Parameter for function marked to SendReq
                req.size = 0; //size of dataword, 16 bit
                req.data = null;// rest 9x32 bit;

                req.id = 0; //comes from reqmanager

                req.Checked = true;
                req.TimeOut = 100;
                req.CountRepeat = 0;


                req.PutCRC();

                // Uses the two-argument overload with logging off, which discards the output
                // buffer rather than the input buffer before writing.
                t.put_tx_arr(req.ToArray(),false);
                
                System.Threading.Thread.Sleep(50);

                // Any byte received within 50 ms counts as success. The reply is neither parsed
                // nor CRC-checked, only discarded; with no reply the transport is closed.
                if (Transport.empty_rx() == false)
                {
                    Mode = t_mode.Ready;
                    t.clear();

                    result = true;
                }
                else
                {
                    if (Transport != null)
                    {
                        Transport.deinit();
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Sends the probe through the interface, waits a fixed second, and succeeds only if the
        /// received bytes parse and their CRC matches. A reply still incomplete after that second
        /// fails the CRC check. When nothing arrived it returns false and leaves the buffers as
        /// they are. Mode becomes Ready whenever any byte arrived, even if the CRC then fails.
        /// </summary>
        private bool _finddev()
        {
            bool result = false;

            pc2device_frame req = new pc2device_frame();

            req.to_device = (byte)DispatchPacketAddr.DevInfoAddr;
            req.type = (byte)DispatchPacketType.ReadCmd;
            req.addr = 0; // address in destination
            req.param = 0; // Parameter for function marked to SendReq
            req.size = 0; //size of dataword, 16 bit
            req.data = null;// rest 9x32 bit;
            req.id = 0; //comes from reqmanager
            req.Checked = true;
            req.TimeOut = 100;
            req.CountRepeat = 0;

            req.PutCRC();

            Transport.put_tx_arr(req.ToArray());

            System.Threading.Thread.Sleep(1000);

            if (Transport.empty_rx() == false)
            {
                Mode = t_mode.Ready;


                pc2device_frame rxframe = new pc2device_frame();
                rxframe.ToStruct(Transport.get_rx_arr());

                result = rxframe.CheckCRC();

                Transport.clear();
            }

            return result;
        }

        /// <summary>
        /// Reopens the port the cdc transport last opened (from GetPortname), probes it and closes
        /// it again on failure; any other transport type gives false.
        /// </summary>
        public bool FindAppSerial()
        {
            bool result = false;

            if (Transport.GetType() == typeof(usb_transport_cdc))
            {
                usb_transport_cdc t = Transport as usb_transport_cdc;
                t.Init(t.GetPortname());
                if (_finddev() == true)
                    result = true;
                else
                {
                    if (t != null)
                        t.deinit();
                }
            }
            if (result == true)
            {
                Log.AddString("Transport succesfully initiated");
                OnStatusChanged(t_status.status_success);
            }
            else
            {
                Log.AddString("Transport not initiated");
            }

            return result;
        }


        /******************************************************************************/

        //recognize devices on network and checks if it DMS placed into
        public bool find_app()
        {
            bool result = false;

            // Types are compared exactly with GetType, so a subclass of these transports matches
            // none of the branches and the result stays false.
            if (Transport.GetType() == typeof(usb_transport_cdc))
            {
                usb_transport_cdc t = Transport as usb_transport_cdc;

                // Opens each serial port the system lists, in turn, and probes it. The first port
                // that answers with a valid CRC stays open; the others are closed again.
                string[] portNames = SerialPort.GetPortNames();
                for (byte i = 0; i < portNames.Length; i++)
                {
                    t.Init(portNames[i]);
                    if (_finddev() == true)
                    {
                        result = true;
                        break;
                    }

                    else
                    {
                        if (t != null)
                            t.deinit();
                    }
                }
            }

            if (Transport.GetType() == typeof(sockets_transport))
            {
                sockets_transport t = Transport as sockets_transport;

                Ping pings = new Ping();

                // The remote host is pinged before any socket is opened. If the ping fails, only
                // an ARP cache clear is requested and no connection is attempted.
                PingReply ping_reply = pings.Send(t.RemoteIP);

                if (ping_reply.Status == IPStatus.Success)
                {
                    t.init();

                    result = _finddev();

                    if (result == false)
                    {
                        t.deinit();
                    }
                }
                else
                {
                    NetUtils.SendARPCacheClear();
                }
            }

            if (Transport.GetType() == typeof(ClientCommTransport))
            {
                ClientCommTransport t = Transport as ClientCommTransport;

                // For this transport and the HID one below, a failed probe does not deinit the
                // transport.
                t.init();

                result = _finddev();
            }

            if (Transport.GetType() == typeof(usb_hid_transport))
            {
                usb_hid_transport t = Transport as usb_hid_transport;

                t.init();

                result = _finddev();
            }


            // Only success raises a status event; a failure is only logged.
            if (result == true)
            {
                Log.AddString("Transport succesfully initiated");
                OnStatusChanged(t_status.status_success);
            }
            else
            {
                Log.AddString("Transport not initiated");
            }
           
            return result;
        }

        /// <summary>
        /// Succeeds on ping and a connected socket alone, with no device query.
        /// </summary>
        public bool find_app_link_launcher()
        {
            bool result = false;

            if (Transport.GetType() == typeof(sockets_transport))
            {
                sockets_transport t = Transport as sockets_transport;

                Ping pings = new Ping();

                PingReply ping_reply = pings.Send(t.RemoteIP);

                if (ping_reply.Status == IPStatus.Success)
                {
                    t.init();

                    // Success is read from the socket's own status after init; no frame is sent.
                    result = (t.get_status() == t_status.status_success);
                }
                else
                {
                    NetUtils.SendARPCacheClear();
                }
            }
            
            if (result == true)
            {
                Log.AddString("Transport succesfully initiated");
                OnStatusChanged(t_status.status_success);
            }
            else
            {
                Log.AddString("Transport not initiated");
            }
           
            return result;
        }

        /******************************************************************************/

        public void ThreadMain()
        {
            // Runs on the thread created by Run and loops until CloseResources clears Running.
            // Every delegate it triggers is invoked on this thread.
            t_status current_transport_status;

            while (Running)
            {
                current_transport_status = Transport.get_status();

                if (Transport is sockets_transport)
                {
                    // A socket that is no longer connected is treated as status_error, which stops
                    // the client further below.
                    if (!((sockets_transport)Transport).IsConnected())
                    {
                        current_transport_status = t_status.status_error;
                    }
                }

                // status_none and status_busy pause the state machine without any event; only
                // status_error stops it.
                if ((current_transport_status != t_status.status_error) &&
                    (current_transport_status != t_status.status_none) &&
                    (current_transport_status != t_status.status_busy))
                {
                    // Raises a status event only when the good status differs from the last one,
                    // for example once when it first becomes status_success.
                    if (transport_status_old != current_transport_status)
                    {
                        OnStatusChanged(current_transport_status);
                    }

                    transport_status_old = current_transport_status;

                    // Reqmanager logic
                    switch (Mode)
                    {
                        case t_mode.Ready:
                            {
                                // A Checked tx_request means add_request supplied a new frame.
                                // Clearing Checked after the send keeps the frame from being sent
                                // again on the next pass.
                                if (tx_request.Checked == true)
                                {
                                    SendFrame();
                                    current_count_repeat = tx_request.CountRepeat;

                                    tx_request.Checked = false;
                                    rx_request.Checked = false;
                                    LastTransactionTime = DateTime.Now;
                                    Mode = t_mode.WaitAnsw;

                                    Log.AddString("Request transmit processed. ID: " + tx_request.id.ToString());
                                }
                                else
                                {
                                    //nothing to do - waiting for request
                                }
                                break;
                            }
                        case t_mode.WaitAnsw:
                            {
                                // Any byte in the receive buffer moves the machine to Receive.
                                // With the cdc transport the thread first sleeps one second, so
                                // more of the reply is there before it is read.
                                if (Transport.empty_rx() == false)// wait the rx buffer has some data
                                {
                                    Mode = t_mode.Receive;

                                    //long wait for validation this DMS by response
                                    if (Transport.GetType() == typeof(usb_transport_cdc))
                                        System.Threading.Thread.Sleep(1000);
                                }
                                else //Answer not come after reques sending     
                                {
                                    // Elapsed time counts from the latest send, so each retry gets
                                    // a full TimeOut. TimeOut 100 with CountRepeat 2 gives three
                                    // sends and a timeout error about 300 ms after the first.
                                    double ProccessingTime = DateTime.Now.Subtract(tx_request.StartProcessingTime).TotalMilliseconds;
                                    if (ProccessingTime > tx_request.TimeOut)
                                    {
                                        if (current_count_repeat > 0)
                                        {
                                            current_count_repeat--;
                                            // A resend starts the reassembly over, and any bytes
                                            // of a partial reply are thrown away with the buffers.
                                            PartialRx = false;
                                            this.Transport.clear();
                                            SendFrame();

                                            LastTransactionTime = DateTime.Now;
                                            Log.AddString("Repeat request. ID: " + tx_request.id.ToString());
                                        }
                                        else
                                        {
                                            Mode = t_mode.Stop;
                                            tx_request.Checked = false;
                                            rx_request.Checked = false;
                                            // comm_client_timeout makes OnError close resources,
                                            // which clears Running. The worker thread therefore
                                            // ends after this pass, and Run must be called again.
                                            OnError(t_comm_client_errors.comm_client_timeout);
                                            Log.AddString("Request rejected by timeout. ID: " + tx_request.id.ToString());
                                        }
                                    }
                                }
                                break;
                            }
                        case t_mode.Receive:
                            {
                                // With any other transport status the machine stays in Receive and
                                // checks again on the next pass.
                                if (Transport.get_status() == t_status.status_success)
                                {
                                    bool remake_transaction = false;

                                    LastReqProcessingTime = DateTime.Now.Subtract(this.tx_request.StartProcessingTime);
                                    string time_string = " (" + Math.Truncate(LastReqProcessingTime.TotalMilliseconds) + " ms)";

                                    byte[] PartRx = Transport.get_rx_arr();
                                    LastTransactionTime = DateTime.Now;

                                    // When there is nothing to read, the machine goes back to
                                    // waiting, and the timeout still counts from the last send.
                                    if (PartRx == null)
                                    {
                                        Mode = t_mode.WaitAnsw;
                                        break;
                                    }

                                    // Rx packet received in 2 stages
                                    if (PartialRx == false)
                                    {
                                        RawRxBuf = new byte[PartRx.Length];
                                        Array.Copy(PartRx, RawRxBuf, PartRx.Length);
                                    }
                                    else
                                    {
                                        int OldBufSize = RawRxBuf.Length;
                                        Array.Resize<byte>(ref RawRxBuf, RawRxBuf.Length + PartRx.Length);
                                        Array.Copy(PartRx, 0, RawRxBuf, OldBufSize, PartRx.Length);
                                    }

                                    // Check received packet size
                                    if (RawRxBuf.Length < pc2device_frame.PacketConstPartSize)
                                    {
                                        PartialRx = true;
                                        Mode = t_mode.WaitAnsw;
                                        break;
                                    }
                                    // Parsing the partial buffer gives a data length equal to the
                                    // bytes received minus 13, fill bytes included. If that is
                                    // below the size field, more chunks are expected. With size 8,
                                    // a first 16-byte chunk gives 3, which is less than 8, so it
                                    // waits; the full 24-byte frame gives 11.
                                    TmpRxFrame.ToStruct(RawRxBuf);
                                    int RxDataLength = (TmpRxFrame.data != null) ? TmpRxFrame.data.Length : 0;
                                    if (RxDataLength < TmpRxFrame.size)
                                    {
                                        PartialRx = true;
                                        Mode = t_mode.WaitAnsw;
                                        break;
                                    }

                                    PartialRx = false;
                                    // Only a buffer that passed both length checks is parsed into
                                    // rx_request, whose Checked then carries the CRC result.
                                    rx_request.ToStruct(RawRxBuf);
                                    rx_request.Checked = rx_request.CheckCRC();


                                    if (rx_request.Checked == false)
                                    {
                                        // Each CRC failure raises comm_client_crc_error, which
                                        // does not stop the thread, and the frame is then resent
                                        // if any retries are left.
                                        Log.AddString("Answer rejected by CRC" + time_string);
                                        OnError(t_comm_client_errors.comm_client_crc_error);
                                        remake_transaction = true;
                                    }
                                    else
                                    {
                                        Log.AddString("Request answer received. ID: " + rx_request.id.ToString() + time_string);

                                        // Ready is set before the answer delegate runs on this
                                        // thread; a new frame given to add_request is sent on a
                                        // later pass.
                                        Mode = t_mode.Ready;
                                        Log.AddString("Reqmanager get answer, ID : " + rx_request.id.ToString());
                                        OnAnswerFromDevReceived(rx_request);

                                    }
                                    if (remake_transaction == true)
                                    {
                                        if (current_count_repeat > 0)
                                        {
                                            current_count_repeat--;
                                            Transport.clear();
                                            // Sent directly rather than through SendFrame, so
                                            // StartProcessingTime is reset here and the next
                                            // timeout check counts from this send.
                                            tx_request.StartProcessingTime = DateTime.Now;
                                            Transport.put_tx_arr(tx_request.ToArray());
                                            Mode = t_mode.WaitAnsw;
                                            current_request_timeout = tx_request.TimeOut;
                                            Log.AddString("Repeat request. ID: " + tx_request.id.ToString());
                                        }
                                        else
                                        {
                                            tx_request.Checked = false;
                                            Mode = t_mode.Stop;
                                            // When the retries run out after bad CRCs, the thread
                                            // keeps running in Stop. Unlike a timeout,
                                            // comm_client_no_answer_error does not close
                                            // resources.
                                            OnError(t_comm_client_errors.comm_client_no_answer_error);
                                        }
                                    }
                                }
                                break;
                            }
                        case t_mode.Stop:
                            {
                                // Stop returns to Ready once the transport reports ready or
                                // success. Nothing is sent until add_request supplies a Checked
                                // frame.
                                if ((Transport.get_status() == t_status.status_ready) ||
                                    (Transport.get_status() == t_status.status_success))
                                {
                                    Mode = t_mode.Ready;
                                }
                                break;
                            }
                    }
                }
                else  // transport status incorrect
                {
                    // A transport error stops the state machine and, through OnError, closes the
                    // transport and ends this loop.
                    if (current_transport_status == t_status.status_error)
                    {
                        Log.AddString("Transport crashed! Stop working");
                        Mode = t_mode.Stop;
                        tx_request.Checked = false;
                        rx_request.Checked = false;
                        OnError(t_comm_client_errors.comm_client_transport_error);
                    }
                }

                // Sleep(0) only gives up the rest of the time slice, so the loop polls the
                // transport without pause.
                Thread.Sleep(0);
            }
        }

        #region Constructors

        // constructor (name should be the same as class)
        public comm_client()
        {
            // Leaves Transport unassigned and Mode at Stop; the caller must set Transport before
            // find_app or Run.
            Log = new Log();

            Log.Title = "comm log created";
            Log.AddString(Log.Title);

            rx_request = new pc2device_frame();
            tx_request = new pc2device_frame();

            LastTransactionTime = DateTime.Now;

            Mode = t_mode.Stop;
        }

        #endregion

        /******************************************************************************/

        // destructor (name should be the same as class, with ~ before)
        ~comm_client()
        {
            // Closes the transport only if the worker is still marked as running.
            CloseResources();
        }
        /// <summary>
        /// Loop flag for ThreadMain: Run sets it and CloseResources clears it.
        /// </summary>
        bool Running = false;

        /******************************************************************************/

        public void Run()
        {
            // Starts at most one worker at a time; calling Run again while Running is true does
            // nothing. The thread is a foreground thread at highest priority, so the process stays
            // alive until CloseResources is called.
            if (Running == false)
            {
                Mode = t_mode.Stop;
                Running = true;
                Thread CommClientThread = new Thread(new ThreadStart(this.ThreadMain));
                CommClientThread.Name = "CommClientThread";
                CommClientThread.Priority = ThreadPriority.Highest;
                CommClientThread.Start();
            }
        }

        /******************************************************************************/

        public void CloseResources()
        {
            // Does nothing when not running. Clearing Running lets ThreadMain exit after its
            // current pass. status_none is reported only if the last good status was neither none
            // nor error.
            if (Running == true)
            {
                Running = false;
                if (Transport != null)
                {
                    Transport.deinit();
                }
                if ((transport_status_old != t_status.status_none) && (transport_status_old != t_status.status_error))
                    if (CommClientStatusChangedDelegate != null)
                        CommClientStatusChangedDelegate(t_status.status_none);
            }
        }

        /******************************************************************************/
        /******************************************************************************/

        public delegate void CommClientOnAnswerFromDevReceived(pc2device_frame _frame);
        /// <summary>
        /// Each of these is a single delegate field: assigning one replaces the earlier handler,
        /// and each is checked for null before it is called.
        /// </summary>
        public CommClientOnAnswerFromDevReceived CommClientAnswerFrovDevReceivedDelegate;

        public delegate void CommClientOnError(t_comm_client_errors _error);
        public CommClientOnError CommClientOnErrorDelegate;

        public delegate void CommClientStatusChanged(t_status _status);
        public CommClientStatusChanged CommClientStatusChangedDelegate;


        // do not delete {} - it is used by events dispatching
        private void OnAnswerFromDevReceived(pc2device_frame _frame)
        {
            if (CommClientAnswerFrovDevReceivedDelegate != null)
            {
                CommClientAnswerFrovDevReceivedDelegate(_frame);
            }
        }

        private void OnError(t_comm_client_errors error)
        {
            // Only timeout and transport errors are fatal: they report status_error and close
            // resources before the error delegate runs. Any other error just reaches the delegate.
            if ((error == t_comm_client_errors.comm_client_timeout) ||
                (error == t_comm_client_errors.comm_client_transport_error))
            {
                OnStatusChanged(t_status.status_error);
                CloseResources();
            }

            if (CommClientOnErrorDelegate != null)
            {
                CommClientOnErrorDelegate(error);
            }
        }

        private void OnStatusChanged(t_status status)
        {
            if (CommClientStatusChangedDelegate != null)
            {
                CommClientStatusChangedDelegate(status);
            }
        }

        /******************************************************************************/

        private enum t_mode { Ready, WaitAnsw, Receive, Stop }

        /******************************************************************************/
    }

    /******************************************************************************/
}
/******************************************************************************/
/******************************************************************************/
