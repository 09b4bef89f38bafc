/*
 * Implements i_comm_transport on a SerialPort, for a USB CDC device that shows up as a COM port. A
 * port is chosen either by scanning every listed port with init or by name with Init. get_status
 * reports status_none until then, status_success once a port opens, and status_error after any
 * deinit. Before each send or buffer check, the port name is looked up in the system port list; a
 * missing port or an I/O exception closes the port, so callers see status_error. Incoming data is
 * polled with empty_rx and get_rx_arr, or pushed through OnDevAnswer from the port's DataReceived
 * event.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using CommClassLib.Interfaces;
using CommClassLib.Utils;
using CommClassLib.Communication;

/*******************************************************************************
* Component :  usb_comm
*
* Title :      USB class
*
* Purpose :    USB communication host side
*              Uses notification from RX buffer to get incoming data
*
******************************************************************************/

/******************************************************************************/

/******************************************************************************/

namespace CommClassLib.USB_comm
{
    /******************************************************************************/

    public class usb_transport_cdc :  i_comm_transport
    {
        /******************************************************************************/
        /******************************************************************************/

        public delegate void OnDevAnswerDelegete(byte[] buff);

        /// <summary>
        /// Raised from the DataReceived handler on the thread SerialPort uses for that event. The
        /// handler reads the buffer itself, so those bytes are no longer there for get_rx_arr
        /// callers.
        /// </summary>
        public event OnDevAnswerDelegete OnDevAnswer;


        public Log Log { get; set; }

        /******************************************************************************/
        SerialPort serial_port;
        t_status current_status;
        string last_opened_port;
        /// <summary>
        /// Candidate port names for try_to_init. The list is filled from the system list only when
        /// it is empty, and it shrinks as ports are opened.
        /// </summary>
        List<string> Ports;       // list for usbtransport_uart

        byte[] InData;

        /// <summary>
        /// Set while deinit calls clear, so that a failing clear does not call deinit again.
        /// </summary>
        bool in_deinit = false;

        /******************************************************************************/
        // Serial Port communication procedures
        /******************************************************************************/

        private bool serialport_is_exist()
        {
            // Does an exact, case-sensitive match of the configured PortName against the ports the
            // system lists right now.
            bool res = false;

            string[] ports = SerialPort.GetPortNames();
            foreach (string port in ports)
            {
                if (port == serial_port.PortName)
                {
                    res = true;
                }
            }

            return res;
        }

        /******************************************************************************/

        // return the byte from RX buffer
        // automaic handle if no data in RX or Tx buffer
        public byte[] get_rx_arr()
        {
            byte[] ByteArray = null;
            // Reads everything buffered at this moment in one call; returns null when nothing is
            // waiting or the read failed.
            int bytes_count = serial_port.BytesToRead;
            if (bytes_count > 0)
            {
                ByteArray = new byte[bytes_count];
                try
                {
                    serial_port.Read(ByteArray, 0, bytes_count);
                }
                catch (Exception)
                {
                    Log.AddString("Exception : get rx buffer");
                    // On a read failure the port is closed and nothing is returned.
                    deinit();
                    ByteArray = null;
                }
            }

            if (ByteArray != null)
            {
                string debug_line = "Rx array: ";
                debug_line += CommonUtils.ByteArrayToString(ByteArray, " ");
                Log.AddString(debug_line);
                
                //Trim DC bytes
                if ((ByteArray.Length % 64 == 1))
                {
                    // A length of one more than a multiple of 64 loses its last byte: 65 bytes
                    // become 64, and a single byte becomes an empty array rather than null.
                    Array.Resize(ref ByteArray, ByteArray.Length - 1);
                }
            }

            return ByteArray;
        }

        /******************************************************************************/

        // put byte_array into TX buffer
        // allows get answers on this data from device
        // automaic handle if no data in RX or Tx buffer
        public void put_tx_arr(byte[] byte_array, bool write_log)
        {
            if (serialport_is_exist())
            {
                try
                {
                    // This overload discards pending output before writing and logs only when
                    // write_log is true; ping_app calls it with logging off.
                    serial_port.DiscardOutBuffer();
                    serial_port.Write(byte_array, 0, byte_array.Length);
                }
                catch (Exception)
                {
                    if (write_log == true)
                    { Log.AddString("Handled exception : put in tx buffer"); }
                    deinit();
                }

                if (write_log == true)
                {
                    string debug_line = "Tx array: " + byte_array.ToString();
                    debug_line += CommonUtils.ByteArrayToString(byte_array, " ");
                    Log.AddString(debug_line);
                }
            }
            else
            {
                deinit();
            }
        }

        // put byte_array into TX buffer
        // allows get answers on this data from device
        // automaic handle if no data in RX or Tx buffer
        public void put_tx_arr(byte[] byte_array)
        {
            if (serialport_is_exist())
            {
                try
                {
                    // Unread input is discarded before writing, so bytes left from an earlier
                    // exchange are not taken for the answer to this one.
                    serial_port.DiscardInBuffer();
                    serial_port.Write(byte_array, 0, byte_array.Length);
                }
                catch (Exception)
                {
                    Log.AddString("Exception : put in tx buffer");
                    deinit();
                }

                // This log line is written even if the write failed.
                string debug_line = "Tx array: ";
                debug_line += CommonUtils.ByteArrayToString(byte_array, " ");
                Log.AddString(debug_line);
            }
            else
            {
                deinit();
            }
        }



        /******************************************************************************/

        public bool empty_tx()
        {
            // Also reports empty when the port is gone or the check throws; in both cases the port
            // has been closed by then.
            bool result = true;

            if (serialport_is_exist())
            {
                try
                {
                    if (serial_port.BytesToWrite != 0) result = false;
                }
                catch (Exception)
                {
                    Log.AddString("Exception : tx buffer empty check");
                    deinit();
                }
            }
            else
            {
                deinit();
            }

            return result;
        }

        /******************************************************************************/

        public bool empty_rx()
        {
            // Also returns true when the port has vanished or the check failed; a poller then sees
            // no data, and get_status gives status_error.
            bool result = true;

            if (serialport_is_exist())
            {
                try
                {
                    if (serial_port.BytesToRead > 0)
                        result = false;
                }
                catch (Exception)
                {
                    Log.AddString("Exception: rx buffer empty checkn");
                    deinit();
                }
            }
            else
            {
                deinit();
            }

            return result;
        }

        /******************************************************************************/

        public void clear()
        {
            try
            {
                // Throws on a closed port; the catch then calls deinit unless deinit is already
                // running, so this does not loop.
                serial_port.DiscardInBuffer();
                serial_port.DiscardOutBuffer();
            }
            catch (Exception)
            {
                Log.AddString("Exception : clear buffers");
                if (!in_deinit) deinit();
            }
        }

        /******************************************************************************/

        public void deinit()
        {
            // Closes the port if it is open, after discarding both buffers. It sets status_error
            // in every case, even if no port was ever opened, and comm_client reads that as a lost
            // connection.
            if (serialport_is_exist() || serial_port.IsOpen)
            {
                if (serial_port.IsOpen)
                {
                    in_deinit = true;
                    clear();
                    in_deinit = false;
                    try
                    {
                        serial_port.Close();

                    }
                    catch (System.IO.IOException)
                    {
                        Log.AddString("SystemIOException : deinit");
                    }

                    // last_opened_port keeps the text "NULL" from the default constructor until a
                    // port has opened; in that case no close line is logged.
                    if (last_opened_port != "NULL")
                        Log.AddString("Port Closed: " + last_opened_port);
                }
            }
            current_status = t_status.status_error;
        }

        /******************************************************************************/

        public void init()
        {
            // Scans every port present now and keeps the first that opens.
            if (serialport_is_exist())
            {
                // Closes an open port first, then empties Ports so try_to_init refills it from the
                // current system list.
                if (serial_port.IsOpen)
                {
                    clear();
                    deinit();
                }
            }
            Ports.Clear();
            try_to_init();
        }


        public void Init(string a_portname)
        {
            if (serialport_is_exist())
            {
                if (serial_port.IsOpen)
                {
                    clear();
                    deinit();
                }
            }

            // Opens only the named port. The status becomes status_error if that port cannot be
            // opened or if a port is still open at this point.
            current_status = try_to_open_port(a_portname);
        }

        /******************************************************************************/

        // finds CDC port (uart over USB)
        private void try_to_init()
        {
            // Attempts stop at the first port that opens, because current_status is then
            // status_success. If none opens, the status is the status_error of the last attempt;
            // with no ports listed, the status is left unchanged.
            if (Ports.Count == 0)
            {
                string[] ports = SerialPort.GetPortNames();
                for (int i = 0; i < ports.Length; i++)
                {
                    Ports.Add(ports[i]);
                }
            }


            for (int i = 0; i < Ports.Count; i++)
            {
                if (current_status != t_status.status_success)
                {
                    current_status = try_to_open_port(Ports[i]);
                }
            }
        }

        /// <summary>
        /// Returns the name of the port last opened, or the name given to the second constructor;
        /// FindAppSerial reopens the port through it.
        /// </summary>
        public string GetPortname()
        {
            return last_opened_port;
        }

        /******************************************************************************/

        // Ports list.Will be full according to all installed COM ports on PC
        // Then during try_to_init will Remove according port from list 
        // When Port Name is ok, try_to_open_port
        t_status try_to_open_port(string a_portname)
        {
            // Acts only while the port is closed: an open port makes it return status_error
            // without changing anything. On success both buffers are emptied, the name is removed
            // from Ports and kept for GetPortname. Failures are logged, not thrown.
            t_status res = t_status.status_error;

            if (serial_port.IsOpen == false)
            {
                serial_port.PortName = a_portname;
                try
                {
                    serial_port.Open();
                }
                catch (Exception e)
                {
                    Log.AddString("Exception: opening port " + serial_port.PortName);
                    Log.AddString("Exception text: " + e.Message);
                    Log.AddString("Exception source: " + e.Source);
                    Log.AddString("Exception Stack trace: " + e.StackTrace);



                }

                if (serial_port.IsOpen)
                {
                    serial_port.DiscardOutBuffer();
                    serial_port.DiscardInBuffer();

                    res = t_status.status_success;
                    Ports.Remove(a_portname);
                    Log.AddString("Succesfully opened port: " + a_portname);
                    last_opened_port = a_portname;
                }
            }

            return res;
        }

        /******************************************************************************/

        public t_status get_status()
        {
            return current_status;
        }

        /******************************************************************************/

        bool rx_buf_flag = false;

        /******************************************************************************/

        #region Constructors

        /******************************************************************************/

        public usb_transport_cdc()
        {
            Log = new Log();

            // CDC driver provides nothing as BaudRate,Parity,Databit and stopsit work

            serial_port = new SerialPort();
            // Only BaudRate and Handshake are set here; all other line settings keep SerialPort's
            // defaults.
            serial_port.BaudRate = 921600;
            serial_port.Handshake = Handshake.None;
            serial_port.DataReceived += new SerialDataReceivedEventHandler(serial_port_DataReceived);

            Log.Title = "usb_transport log created";
            Log.AddString(Log.Title);

            Ports = new List<string>();

            Log.Title = "usb_comm log messages:";
            Log.AddString(Log.Title);

            current_status = t_status.status_none;

            last_opened_port = "NULL";

        }

        private void serial_port_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
      
            // Raises OnDevAnswer only when more than one byte is waiting. A single byte stays in
            // the buffer until more data arrives or it is polled.
            if (serial_port.BytesToRead > 1)
            {
                if (OnDevAnswer != null)
                {
                    OnDevAnswer(get_rx_arr());
                }
            }

        }


        /******************************************************************************/

        public usb_transport_cdc(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            // Sets the full line settings and presets the port name, which GetPortname returns
            // before any port has opened. The port itself is opened only by init or Init.
            Log = new Log();

            serial_port = new SerialPort();
            serial_port.PortName = portName;
            serial_port.BaudRate = baudRate;
            serial_port.Parity = parity;
            serial_port.DataBits = dataBits;
            serial_port.StopBits = stopBits;
            serial_port.Handshake = Handshake.None;
            serial_port.DataReceived += new SerialDataReceivedEventHandler(serial_port_DataReceived);

            Log.Title = "usb_transport log created";
            Log.AddString(Log.Title);

            Ports = new List<string>();

            Log.Title = "usb_comm log messages:";
            Log.AddString(Log.Title);

            current_status = t_status.status_none;
            last_opened_port = portName;
        }

        /******************************************************************************/

        #endregion

        /******************************************************************************/

        ~usb_transport_cdc() { deinit(); }

        /******************************************************************************/

        public LoLevelDetails GetDetails()
        {
            // Returns a new USB_CDC_Details object on each call.
            return new USB_CDC_Details();
        }

        /******************************************************************************/

    }

    /******************************************************************************/

    /******************************************************************************/

}
/******************************************************************************/
/******************************************************************************/
