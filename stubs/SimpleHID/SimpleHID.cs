// Replacement for the SimpleHID library, which no package registry serves: the members that
// usb_hid_transport (CommClassLib) calls, handing on to HidSharp. Not part of the product.
using System.Collections.Generic;
using System.Linq;
using HidSharp;

namespace SimpleHID
{
    /// <summary>
    /// Description of one HID device found by HIDManager
    /// </summary>
    public class HIDInfoSet
    {
        public string ProductString { get; private set; }
        public string SerialNumberString { get; private set; }
        public string DevicePath { get; private set; }
        public int VendorID { get; private set; }
        public int ProductID { get; private set; }
        public int VersionNumber { get; private set; }

        public HIDInfoSet(string productString, string serialNumberString, string devicePath, int vendorID, int productID, int versionNumber)
        {
            ProductString = productString;
            SerialNumberString = serialNumberString;
            DevicePath = devicePath;
            VendorID = vendorID;
            ProductID = productID;
            VersionNumber = versionNumber;
        }
    }

    public static class HIDManager
    {
        /// <summary>
        /// HID devices of this machine
        /// </summary>
        public static HIDInfoSet[] GetInfoSets()
        {
            var sets = new List<HIDInfoSet>();
            foreach (var dev in DeviceList.Local.GetHidDevices())
            {
                string product = "", serial = "";
                try { product = dev.GetProductName() ?? ""; } catch { }
                try { serial = dev.GetSerialNumber() ?? ""; } catch { }
                sets.Add(new HIDInfoSet(product, serial, dev.DevicePath, dev.VendorID, dev.ProductID, dev.ReleaseNumberBcd));
            }
            return sets.ToArray();
        }
    }

    /// <summary>
    /// One opened HID device: raw reports, byte 0 is the report ID
    /// </summary>
    public class HIDDevice
    {
        private HidStream Stream;

        public bool Init(string devicePath)
        {
            Close();
            var dev = DeviceList.Local.GetHidDevices().FirstOrDefault(d => d.DevicePath == devicePath);
            if (dev == null || !dev.TryOpen(out Stream))
                return false;
            Stream.ReadTimeout = System.Threading.Timeout.Infinite;
            return true;
        }

        /// <summary>
        /// Waits for the next input report
        /// </summary>
        public byte[] ReadRawData()
        {
            return Stream.Read();
        }

        public void WriteRawOutputReport(byte[] report)
        {
            Stream.Write(report);
        }

        public void Close()
        {
            if (Stream != null)
            {
                Stream.Dispose();
                Stream = null;
            }
        }
    }
}
