/*
 * Moves byte messages over a USB HID device by splitting them into 64-byte raw packets. Each
 * packet carries a usage page, the total packet count, the packet index and the payload size. init
 * finds the device by product string, opens it and starts a background worker whose loop reads
 * reports and reassembles them into input_arr. put_tx_arr sends synchronously on the caller's
 * thread. The receive loop and callers share input_arr, input_arr_length and rx_empty: a message
 * is ready when empty_rx turns false, and get_rx_arr copies it out and sets rx_empty back to true.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using CommClassLib.Utils;
using SimpleHID;
using System.ComponentModel;
using CommClassLib.Interfaces;
using CommClassLib.Communication;

namespace CommClassLib.Communication.USB_HID
{
    class usb_hid_transport : i_comm_transport
    {
        /////// Const size
        const int RAWHID_MAX_DATASIZE = 57;
        private BackgroundWorker _tx_wrkr;
        private BackgroundWorker _rx_wrkr;
        private HIDDevice UsbDev;
        /// <summary>
        /// Starts as a placeholder with empty strings so the error log lines can read ProductString
        /// before a device has been found.
        /// </summary>
        private HIDInfoSet DeviceInfo = new HIDInfoSet(string.Empty, string.Empty, string.Empty, 0, 0, 0);
        private HIDInfoSet UsbHidDeviceInfo;
        byte[] input_arr;
        private int input_arr_length = 0;
        private bool rx_ongoing = false;
        private bool rx_empty = false;
        private bool isRxEnabled = false;
        private bool isInitiated = false;

        /// <summary>
        /// Pack = 1 removes padding, giving 2 + 2 + 2 + 1 + 57 = 64 bytes, the size the receive
        /// loop reads into raw_struct.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        struct raw_hid_pckt_t
        {
            public UInt16 UsagePage;
            public UInt16 PcktCount;
            public UInt16 PcktNum;
            public byte DataSize;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = RAWHID_MAX_DATASIZE)]
            public byte[] Data;
        }
        public usb_hid_transport()
        {
            UsbDev = new HIDDevice();
            Log = new CommClassLib.Utils.Log();
            input_arr = new byte[4096];
            _rx_wrkr = new BackgroundWorker();
            _tx_wrkr = new BackgroundWorker();
            _rx_wrkr.WorkerSupportsCancellation = true;
            _rx_wrkr.WorkerReportsProgress = true;
            _tx_wrkr.WorkerSupportsCancellation = true;
            _tx_wrkr.WorkerReportsProgress = true;
            _tx_wrkr.WorkerSupportsCancellation = true;
            _tx_wrkr.WorkerReportsProgress = true;
            _tx_wrkr.DoWork += _tx_wrkr_DoWork;
            _rx_wrkr.DoWork += _rx_wrkr_DoWork;
            _tx_wrkr.ProgressChanged += _tx_wrkr_ProgressChanged;
            _rx_wrkr.ProgressChanged += _rx_wrkr_ProgressChanged;
        }

        private void _rx_wrkr_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void _tx_wrkr_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void _rx_wrkr_DoWork(object sender, DoWorkEventArgs e)
        {
            raw_hid_pckt_t t;
            byte[] raw_struct;
            t = new raw_hid_pckt_t();
            raw_struct = new Byte[64];
            
            // Runs until deinit clears isRxEnabled. CancelAsync alone would not stop it, since
            // this loop never checks CancellationPending.
            while (isRxEnabled)
            {
                try
                {
                    // The first byte of each read is skipped and the next 64 go into raw_struct,
                    // matching the leading zero byte put_tx_arr adds before each outgoing packet.
                    Array.Copy(UsbDev.ReadRawData(), 1, raw_struct, 0, raw_struct.Length);
                }
                catch(Exception)
                {
                    Log.AddString("UsbHID: Error on rx buf, deinit. Device:" + DeviceInfo.ProductString);
                    deinit();
                }

                if (raw_struct != null)
                {
                    t = (raw_hid_pckt_t)CommonUtils.MarshallArrayToStruct(raw_struct, typeof(raw_hid_pckt_t));
                    // A packet arriving while no message is in progress starts a new one,
                    // overwriting any earlier bytes still in input_arr.
                    if (!rx_ongoing)
                    {
                        input_arr_length = 0; // primarily
                        Array.Copy(t.Data, 0, input_arr, input_arr_length, t.DataSize);
                        input_arr_length += t.DataSize;
                        rx_ongoing = true;
                    }
                    else
                    {
                        // Continuation packets that would push the total past the 4096-byte buffer
                        // are dropped, but the completion check below still runs.
                        if ((input_arr_length + t.DataSize <= input_arr.Length))
                        {
                            Array.Copy(t.Data, 0, input_arr, input_arr_length, t.DataSize);
                            input_arr_length += t.DataSize;
                        }
                    }
                    // Completion example: with PcktCount 3, packets numbered 0, 1 and 2 arrive and
                    // the test is true only for 2. A one-packet message (PcktCount 1, PcktNum 0)
                    // completes at once.
                    if (t.PcktCount == (t.PcktNum + 1))
                    {
                        rx_empty = false;
                        rx_ongoing = false;
                    }
                }
            }
        }

        private void _tx_wrkr_DoWork(object sender, DoWorkEventArgs e)
        {

        }
        /// <summary>
        /// Example: a 120-byte payload gives PcktCount = (120 - 2)/56 + 1 = 3 and chunks of 56, 56 and 8
        /// bytes.
        /// </summary>
        public void put_tx_arr(byte[] byte_array)
        {
            if (byte_array != null)
            {
                int curr_old_index=0;
                int curr_dlen = 0;
                raw_hid_pckt_t t;
                t = new raw_hid_pckt_t();
                t.UsagePage = 0xff00;
                t.PcktCount = (UInt16)((byte_array.Length - 2) / (RAWHID_MAX_DATASIZE - 1) + 1);
                // t.Data is reused for every chunk. Bytes past DataSize left from an earlier chunk
                // are still sent, but the receiver copies only DataSize bytes.
                t.Data = new byte[RAWHID_MAX_DATASIZE];
                t.PcktNum = 0;
                while (curr_old_index < byte_array.Length)
                {
                    // Full chunks carry RAWHID_MAX_DATASIZE - 1 = 56 bytes, and a tail of up to 57
                    // bytes goes out whole as the final chunk; for example, 113 bytes go out as 56
                    // + 57 in two packets, matching PcktCount = 111/56 + 1 = 2.
                    if ((byte_array.Length > (curr_old_index + RAWHID_MAX_DATASIZE)))
                    {
                        curr_dlen = RAWHID_MAX_DATASIZE - 1;
                    }
                    else
                    {
                        curr_dlen = (byte_array.Length - curr_old_index);
                    }
                    Array.Copy(byte_array, curr_old_index, t.Data, 0, curr_dlen);
                    t.DataSize = (byte)curr_dlen;
                    byte[] t_marshaled = CommonUtils.MarshallStructToArray(t);

                    // лишний байт вначале
                    byte[] t_marshaled_st = new Byte[t_marshaled.Length + 1];
                    t_marshaled_st[0] = 0x00;
                    Array.Copy(t_marshaled, 0, t_marshaled_st, 1, t_marshaled.Length);

                    try
                    {
                        UsbDev.WriteRawOutputReport(t_marshaled_st);
                    }
                    catch (Exception)
                    {
                        Log.AddString("UsbHID: Error on tx buf, deinit. Device:" + DeviceInfo.ProductString);
                        deinit();
                    }
                    curr_old_index += curr_dlen;
                    t.PcktNum++;
                }
                string hs = "Tx array: ";
                hs += CommClassLib.Utils.CommonUtils.ByteArrayToString(byte_array, " ");
                Log.AddString(hs);
            }
        }
        /// <summary>
        /// Always true: put_tx_arr writes every report before returning, so nothing is queued.
        /// </summary>
        public bool empty_tx()
        {
            return true;
        }
        /// <summary>
        /// Returns null when nothing has been received yet. input_arr_length is left as is, so a
        /// second call before the next completed message returns the same bytes; rx_empty becomes
        /// true either way.
        /// </summary>
        public byte[] get_rx_arr()
        {
            byte[] arr = null;
            if (input_arr_length > 0)
            {
                arr = new byte[input_arr_length];
                Array.Copy(input_arr, 0, arr, 0, input_arr_length);
                string hs = "Rx array: ";
                hs += CommClassLib.Utils.CommonUtils.ByteArrayToString(arr, " ");
                Log.AddString(hs);
               
            }
            rx_empty = true;
            return arr;
        }
        /// <summary>
        /// False from the moment the last packet of a message is stored until get_rx_arr is called.
        /// </summary>
        public bool empty_rx()
        {
            return rx_empty;
        }
        public void clear()
        {
        }
        /// <summary>
        /// Clears both flags, so get_status reports an error and the receive loop exits after its
        /// current pass.
        /// </summary>
        public void deinit()
        {
            isRxEnabled = false;
            isInitiated = false;
            _rx_wrkr.CancelAsync();
        }
        /// <summary>
        /// Opens every HID device whose product string contains the literal and marks the transport
        /// ready. With no match nothing changes and get_status keeps reporting an error. Any
        /// exception from enumeration or opening falls back to deinit.
        /// </summary>
        public void init()
        {
            try
            {
                var hidSets = HIDManager.GetInfoSets();

                foreach (var set in hidSets)
                {
                    if (set.ProductString.Contains("UES Custom Human interface"))
                    {
                        UsbDev.Init(set.DevicePath);
                        DeviceInfo = set;
                        Log.AddString("UsbHID successfully initiated. Device:" + DeviceInfo.ProductString);
                        UsbHidDeviceInfo = set;
                        isRxEnabled = true;
                        isInitiated = true;
                        _rx_wrkr.RunWorkerAsync();
                    }
                }
            }
            catch (Exception)
            {
                deinit();
            }
        }
        public t_status get_status()
        {
            if (isInitiated)
            {
                return t_status.status_success;
            }
            else
                return t_status.status_error;
        }

        public Log Log { get; set; }
        /// <summary>
        /// Returns a new USB_HID_Details on each call; its ToString gives the display text.
        /// </summary>
        public LoLevelDetails GetDetails()
        {
            return new USB_HID_Details();
        }
    }
}
