/*
 * Keeps per-slot settings for up to twelve ERM and twelve MM modules and reports the
 * location_in_cbnt of each configured module. The location methods take the module count from a
 * network spec, read either directly or through a RequestManager_t. They then read the locations
 * from that many slots starting at index 0, so they rely on modules filling the slots from index 0
 * upward. AddModule fills a slot with defaults, and DeleteModule drops its arrays and resets its
 * type.
 */
using CommClassLib.RequestManager;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public class Settings
    {
        public ERM_Settings ERM;
        public MM_Settings MM;

        /// <summary>
        /// Returns null, not an empty array, when the spec lists no ERM addresses. Otherwise entry
        /// i is the location held in slot i, matched by position in the list and not by address.
        /// </summary>
        public byte[] ERMLocation(CbntNtwrk spec)
        {
            var list = spec.GetAddrsList(t_cbnt_ntwrk_dev_type.ERM);
            if (list.Count != 0)
            {
                var retval = new byte[list.Count];
                for (byte i = 0; i < list.Count; i++)
                {
                    retval[i] = ERM.data[i].location_in_cbnt;
                }
                return retval;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works like the overload above, but the count comes from the request manager's network
        /// spec and the values come from dev.dev_erm_settings instead of this object's ERM table.
        /// </summary>
        public byte[] ERMLocation(RequestManager_t req_man, Device_t dev)
        {
            var list = req_man.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            if (list.Count != 0)
            {
                var retval = new byte[list.Count];
                for (byte i = 0; i < list.Count; i++)
                {
                    retval[i] = dev.dev_erm_settings[i].location_in_cbnt;
                }
                return retval;
            }
            else
            {
                return null;
            }
        }

        public byte[] MMLocation(CbntNtwrk spec)
        {
            var list = spec.GetAddrsList(t_cbnt_ntwrk_dev_type.MM);
            if (list.Count != 0)
            {
                var retval = new byte[list.Count];
                for (byte i = 0; i < list.Count; i++)
                {
                    retval[i] = MM.data[i].location_in_cbnt;
                }
                return retval;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// MM counterpart of the request-manager overload; it reads dev.dev_mm_settings.
        /// </summary>
        public byte[] MMLocation(RequestManager_t req_man, Device_t dev)
        {
            var list = req_man.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.MM);
            if (list.Count != 0)
            {
                var retval = new byte[list.Count];
                for (byte i = 0; i < list.Count; i++)
                {
                    retval[i] = dev.dev_mm_settings[i].location_in_cbnt;
                }
                return retval;
            }
            else
            {
                return null;
            }
        }

        public class ERM_Settings
        {
            public Device_t.t_erm_settings_struct[] data;

            public ERM_Settings()
            {
                data = new Device_t.t_erm_settings_struct[12];
            }

            /// <summary>
            /// Sets up slot _idx as a new ERM module with 24 on-delays and 24 off-delays of 0 ms,
            /// type 1, self-test period 2, profile 1, fault scenario 1 and a location equal to the
            /// slot index. _idx must be from 0 to 11, or the array access throws
            /// IndexOutOfRangeException.
            /// </summary>
            public void AddModule(int _idx)
            {
                data[_idx].relay_on_delay_ms = new ushort[24];
                data[_idx].relay_off_delay_ms = new ushort[24];

                for (int i = 0; i < 24; i++)
                {
                    data[_idx].relay_on_delay_ms[i] = 0;
                    data[_idx].relay_off_delay_ms[i] = 0;
                }

                data[_idx].t_erm_type = 1;
                data[_idx].relay_self_test_period_ms = 2;
                data[_idx].location_in_cbnt = (byte)_idx;
                data[_idx].profile_exe_pa.profile = 1;
                data[_idx].fault_scenario = 1;
            }

            /// <summary>
            /// Only the delay arrays and the type are reset. Location, profile, self-test period
            /// and fault scenario keep their previous values.
            /// </summary>
            public void DeleteModule(int _idx)
            {
                data[_idx].relay_on_delay_ms = null;
                data[_idx].relay_off_delay_ms = null;
                data[_idx].t_erm_type = 0;
            }
        }

        public class MM_Settings
        {
            public Device_t.t_mm_settings_struct[] data;
            
            public MM_Settings()
            {
                data = new Device_t.t_mm_settings_struct[12];
            }

            /// <summary>
            /// MM defaults are 9 keys with anti-bounce 100 and lock period 200, and 8 upask inputs
            /// with anti-bounce 20 and lock period 200. The module also gets type 1, profile 1,
            /// fault scenario 1 and a location equal to the slot index.
            /// </summary>
            public void AddModule(int _idx)
            {
                data[_idx].key_anti_bounce = new byte[9];
                data[_idx].key_lock_period = new byte[9];
                data[_idx].upask_input_anti_bounce = new byte[8];
                data[_idx].upask_input_lock_period = new byte[8];

                for (int i = 0; i < 9; i++)
                {
                    data[_idx].key_anti_bounce[i] = 100;
                    data[_idx].key_lock_period[i] = 200;
                }
                for (int i = 0; i < 8; i++)
                {
                    data[_idx].upask_input_anti_bounce[i] = 20;
                    data[_idx].upask_input_lock_period[i] = 200;
                }

                data[_idx].location_in_cbnt = (byte)_idx;
                data[_idx].profile_exe_pa.profile = 1;
                data[_idx].mm_type = 1;
                data[_idx].fault_scenario = 1;
            }

            /// <summary>
            /// As with ERM, location, profile and fault scenario survive deletion; only the four
            /// arrays are dropped and mm_type is set to 0.
            /// </summary>
            public void DeleteModule(int _idx)
            {
                data[_idx].key_anti_bounce = null;
                data[_idx].key_lock_period = null;
                data[_idx].upask_input_anti_bounce = null;
                data[_idx].upask_input_lock_period = null;
                data[_idx].mm_type = 0;
            }
        }
    }
}
