/*
 * Describes the low-level link behind a connection: an empty base type plus three subclasses whose
 * ToString gives display text, Ethernet as IP:port and USB HID or CDC as fixed labels.
 */
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.Communication.USB_HID;
using CommClassLib.Interfaces;
using CommClassLib.Communication;

namespace CommClassLib.Communication
{
    public class LoLevelDetails
    {

    }
    
    public class Eth_Details:LoLevelDetails
    {
        public string IP;
        public int Port;

        public override string ToString()
        {
            // Returns NULL whenever IP is unset, whatever Port holds. Otherwise Port 502, for
            // example, gives the IP followed by :502.
            if (this.IP != null)
            {
                return (IP + ":" + Port.ToString());
            }
            else
            {
                return ("NULL");
            }
        }


    }
    public class USB_HID_Details : LoLevelDetails
    {

        public override string ToString()
        {
            return ("USB-HID устройство");
        }
    }
    public class USB_CDC_Details : LoLevelDetails
    {
        public override string ToString()
        {
            return("USB-CDC устройство");
        }
    }
}
