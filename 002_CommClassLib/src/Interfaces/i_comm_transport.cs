/*
 * Contract for a low-level byte transport: callers queue outgoing arrays with put_tx_arr, fetch
 * received ones with get_rx_arr, poll the empty_* checks, and control lifetime through init, clear
 * and deinit.
 */
using CommClassLib.Utils;

namespace CommClassLib.Interfaces
{
    public interface i_comm_transport
    {
        void put_tx_arr(byte[] byte_array);
        bool empty_tx();
        byte[] get_rx_arr();
        bool empty_rx();
        void clear();
        void deinit();
        void init();
        t_status get_status();
        CommClassLib.Utils.Log Log
        {
            get;
            set;
        }

        // Get Interface details
        //--------------------------------------------
        Communication.LoLevelDetails GetDetails();
        //--------------------------------------------

    }
}
