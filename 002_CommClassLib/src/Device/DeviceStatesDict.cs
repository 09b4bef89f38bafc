/*
 * Builds state objects for network devices and stores them keyed by the device's one-byte address.
 * Both the device type and the subtype are taken from the address itself. Only recognised kinds
 * get a CommonDevProperties and CommonDevStates pair, which is then stored in the dictionary.
 */
using System.Collections.Generic;

using CommClassLib.Utils;


namespace CommClassLib.Device
{
    public class DeviceStatesDict : Dictionary<byte, Device_t.CommonDevStates>
    {
        /// <summary>
        /// Returns the new states object. It returns null for RXTX addresses, for COMMON devices of
        /// any subtype other than FPA, INPUT or OUTPUT, and for every other type. A null result
        /// leaves the dictionary unchanged.
        /// </summary>
        public Device_t.CommonDevStates Create(byte addr)
        {
            Device_t.CommonDevProperties devProperties = null;
            Device_t.CommonDevStates devStates = null;

            var type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            var subType = Device_t.GetDeviceSubTypeFromDevAdd(addr);

            switch (type)
            {
                case t_cbnt_ntwrk_dev_type.CCM:
                    devProperties = new Device_t.CommonDevProperties(type, subType);
                    devStates = new Device_t.CommonDevStates(type, subType, devProperties);
                    break;

                // RXTX addresses get no state object, so Create returns null for them.
                case t_cbnt_ntwrk_dev_type.RXTX:
                    break;

                case t_cbnt_ntwrk_dev_type.COMMON:
                    switch (subType)
                    {
                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                            devProperties = new Device_t.CommonDevProperties(type, subType);
                            devStates = new Device_t.CommonDevStates(type, subType, devProperties);
                            break;

                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:
                            devProperties = new Device_t.CommonDevProperties(type, subType);
                            devStates = new Device_t.CommonDevStates(type, subType, devProperties);
                            break;

                        case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:
                            devProperties = new Device_t.CommonDevProperties(type, subType);
                            devStates = new Device_t.CommonDevStates(type, subType, devProperties);
                            break;
                    }
                    break;
            }

            if (devStates != null)
            {
                // The indexer overwrites any entry already stored for this address, so calling
                // Create twice for one address replaces the earlier states object.
                base[addr] = devStates;
            }

            return devStates;
        }
    } 
}
