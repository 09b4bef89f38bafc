/*
 * Adds and removes network devices on a Device_t, keeping its network specification and
 * per-address dictionaries in step. Instance lazily wraps Device_t.Instance on first use and
 * returns that same configurator afterwards. Creating by type and subtype picks a free address,
 * then registers it through the address overload, which adds the block and creates entries in four
 * per-address dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommClassLib.Utils;
using CommClassLib.Device.Consts;

namespace CommClassLib.Device
{
    /// <summary>
    /// Позволяет добавлять/удалять устройства из сети
    /// </summary>
    public class DeviceConfigurator
    {
        protected Device_t Device;

        public DeviceConfigurator(Device_t device)
        {
            this.Device = device;
        }

        private static DeviceConfigurator _Instance;
        public static DeviceConfigurator Instance
        {
            get
            {
                if (_Instance == null)
                {
                    Device_t dev = Device_t.Instance;
                    _Instance = new DeviceConfigurator(dev);
                }
                return _Instance;
            }
        }



        public byte? Create(CommClassLib.Utils.t_cbnt_ntwrk_dev_type devType, CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype devSub)
        {
            byte firstAddr = DevAddrs.FirstByTypeAndSub(devType, devSub);
            byte lastAddr = DevAddrs.LastByTypeAndSub(devType, devSub);

            var addrs = new List<byte>(Device.CbntNtwrkSpec.GetAddrs(devType, devSub));

            byte? newDevAddr = null;
            // Scans the type's address range upward and takes the first unused address. For a
            // range 0x10–0x13 with 0x10 and 0x11 taken it picks 0x12; with every address taken it
            // returns null without creating anything.
            for (byte addr = firstAddr; addr <= lastAddr; addr++)
            {
                if (!addrs.Contains(addr))
                {
                    newDevAddr = addr;
                    break;
                }
            }

            if (newDevAddr != null)
            {
                Create(newDevAddr.Value);
            }

            return newDevAddr;
        }


        public void Create(byte addr)
        {
            var type = (CommClassLib.Utils.t_cbnt_ntwrk_dev_type)CommClassLib.Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            var subType = CommClassLib.Device.Device_t.GetDeviceSubTypeFromDevAdd(addr);

            Device.CbntNtwrkSpec.AddBlock(addr);

            Device.PropertiesDict.Create(addr);
            Device.BlockLoadedSettingsDict.Create(addr);
            Device.StatesDict.Create(addr);
            Device.ExtStatesDict.Create(addr);
        }

        public void Delete(byte addr)
        {
            Device.CbntNtwrkSpec.RemoveBlock(addr);

            Device.BlockLoadedSettingsDict.Remove(addr);
            Device.StatesDict.Remove(addr);
        }

        public void Clear()
        {
            Device.CbntNtwrkSpec.Clear();

            Device.PropertiesDict.Clear();
            Device.BlockLoadedSettingsDict.Clear();
            Device.StatesDict.Clear();
        }
    }
}
