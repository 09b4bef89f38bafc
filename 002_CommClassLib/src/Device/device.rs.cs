/*
 * Keeps per-device state that a DeviceDataFlow loads: a key-state record with a list of short
 * names, and a network specification held as an untyped object that is either a v1 or a v2 spec.
 * CbntNtwrk edits that spec in place. AddModule fills the first free ERM or MM slot with the next
 * address, DeleteModule clears the last occupied one, and the list methods read occupied slots
 * back as addresses or UIDs. Each spec-reading method branches on the exact runtime type of
 * spec.data and skips any other type. spec.data must be loaded, for example through
 * NtwrkSpecFromDeviceSet, before those methods run, because they call GetType on it.
 */
using System;
using System.Collections.Generic;

namespace CommClassLib.Device
{
    /// <summary>
    /// Groups a device's key state with a list of short names. The constructor builds both empty,
    /// and the state is filled later through KeyStateFromDeviceSet.
    /// </summary>
    public class CbntKey
    {
        /// <summary>
        /// Passed by ref in KeyStateFromDeviceSet, so the flow object may fill this instance or
        /// swap in another one.
        /// </summary>
        public KeyState cbnt_key;
        public KeyShortName short_name;

        public CbntKey()
        {
            cbnt_key = new KeyState();
            short_name = new KeyShortName();
        }

        public class KeyState
        {
            public Device_t.t_cbnt_key_state_struct data;

            public KeyState()
            {
                // Gives bKey a 12-byte buffer, which stays all zeros until the flow writes device
                // data into the state.
                data.bKey = new byte[12];
            }
        }

        public class KeyShortName
        {
            public List<string> data;

            public KeyShortName()
            {
                data = new List<string>();
            }

            /// <summary>
            /// Stores the caller's list itself, not a copy, so later changes the caller makes to
            /// that list also show through Get.
            /// </summary>
            public void Set(List<string> _name)
            {
                data = _name;
            }

            public List<string> Get()
            {
                return data;
            }
        }

        /// <summary>
        /// Hands cbnt_key over by ref, so GetCbntKeyStateFromDevice may update the existing
        /// KeyState or replace it with a new instance.
        /// </summary>
        public void KeyStateFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            flow.GetCbntKeyStateFromDevice(dev, ref cbnt_key);
        }
    }

    /// <summary>
    /// Holds one device network, made of a spec (slot tables plus master UID) and network
    /// attributes, and offers slot editing and address and UID listing over that spec.
    /// </summary>
    public class CbntNtwrk
    {
        public Specification spec;
        /// <summary>
        /// The constructor sets prefix to 0; no method in this class reads or changes these
        /// attributes.
        /// </summary>
        public Utils.t_as_it_were_ntwrk_attr ntwrk_attr;

        public class Specification
        {
            /// <summary>
            /// Holds either a Device_t.t_cbnt_ntwrk_spec_v1 or a t_cbnt_ntwrk_spec_v2. Every method
            /// compares the exact type with GetType(), so a value of any other type is passed over.
            /// It is null until something assigns it.
            /// </summary>
            public object data;
            public Device_t.DevUID MstrUID;
        }

        public CbntNtwrk()
        {
            // spec.data is left null here; NtwrkSpecFromDeviceSet can fill it through the flow.
            spec = new Specification();
            ntwrk_attr = new Utils.t_as_it_were_ntwrk_attr
            {
                prefix = 0
            };
        }

        /// <summary>
        /// Fills the first free slot of the ERM or MM table and returns that slot's new address. A
        /// slot is free when dev_add is 0 or CBNT_NTWRK_DEV_ADD_GET(dev_add) is 15. Slot 0 gets the
        /// fixed start address (ERM_e2_2 or MM_8_1), and any later slot gets the previous slot's
        /// address plus one. A null table is created with 12 slots and slot 0 is filled. The result
        /// is 0 when every slot is occupied, when the type is neither ERM nor MM, or when spec.data
        /// is neither spec version.
        /// </summary>
        public byte AddModule(Utils.t_cbnt_ntwrk_dev_type type)
        {
            byte adj = 0;

            // The v1 and v2 branches carry out the same steps on the two spec types.
            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
            {
                Device_t.t_cbnt_ntwrk_spec_v1 _spec = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;

                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (_spec.cbnt_ntwrk_unit_erm != null)
                    {
                        int i = 0;

                        // Occupied slots stay packed from index 0, so the first free slot ends the
                        // run and its predecessor holds the highest address. Example: addresses
                        // [A, A+1, 0, ...] stop the loop at i = 2, and that slot gets A+2.
                        for (; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            // Both a zero dev_add and a CBNT_NTWRK_DEV_ADD_GET result of 15 count
                            // as an empty slot; the same test appears in every scan in this class.
                            if (_spec.cbnt_ntwrk_unit_erm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) == 15)
                            {
                                if (i > 0)
                                {
                                    // The new address is the previous address plus one and the
                                    // status is 3; ERM slots always get sub-type ERM_31KPE2.
                                    _spec.cbnt_ntwrk_unit_erm[i].dev_add = (byte)(_spec.cbnt_ntwrk_unit_erm[i - 1].dev_add + 1);
                                    _spec.cbnt_ntwrk_unit_erm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                                    _spec.cbnt_ntwrk_unit_erm[i].status = 0x00000003;
                                }
                                else
                                {
                                    // указывается свободный адрес для добавления из диапазона
                                    _spec.cbnt_ntwrk_unit_erm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.ERM_e2_2;
                                    // Slot 0 never takes previous plus one; it always starts the
                                    // range at ERM_e2_2.
                                    _spec.cbnt_ntwrk_unit_erm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                                    _spec.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                                }

                                // Read after either branch, so it holds the address just written
                                // to slot i.
                                adj = _spec.cbnt_ntwrk_unit_erm[i].dev_add;

                                break;
                            }
                        }
                    }
                    else
                    {
                        // A missing table is created with 12 default slots, all of which pass the
                        // free test, and then slot 0 is filled.
                        _spec.cbnt_ntwrk_unit_erm = new Device_t.t_cbnt_ntwrk_unit_spec[12];

                        // указывается свободный адрес для добавления из диапазона
                        _spec.cbnt_ntwrk_unit_erm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.ERM_e2_2;
                        _spec.cbnt_ntwrk_unit_erm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                        _spec.cbnt_ntwrk_unit_erm[0].status = 0x00000003;

                        adj = _spec.cbnt_ntwrk_unit_erm[0].dev_add;
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (_spec.cbnt_ntwrk_unit_mm != null)
                    {
                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_mm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) == 15)
                            {
                                if (i > 0)
                                {
                                    // Follows the same rule as ERM: previous address plus one and
                                    // status 3, with sub-type MM_31KPS5.
                                    _spec.cbnt_ntwrk_unit_mm[i].dev_add = (byte)(_spec.cbnt_ntwrk_unit_mm[i - 1].dev_add + 1);
                                    _spec.cbnt_ntwrk_unit_mm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                                    _spec.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                }
                                else
                                {
                                    // указывается свободный адрес для добавления из диапазона
                                    _spec.cbnt_ntwrk_unit_mm[i].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1;
                                    _spec.cbnt_ntwrk_unit_mm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                                    _spec.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                }

                                adj = _spec.cbnt_ntwrk_unit_mm[i].dev_add;

                                break;
                            }
                        }
                    }
                    else
                    {
                        _spec.cbnt_ntwrk_unit_mm = new Device_t.t_cbnt_ntwrk_unit_spec[12];

                        // указывается свободный адрес для добавления из диапазона
                        _spec.cbnt_ntwrk_unit_mm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1;
                        _spec.cbnt_ntwrk_unit_mm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                        _spec.cbnt_ntwrk_unit_mm[0].status = 0x00000003;

                        adj = _spec.cbnt_ntwrk_unit_mm[0].dev_add;
                    }
                }

                // Written back to spec.data so the edit is kept even if the cast above produced a
                // copy of a value type.
                spec.data = _spec;
            }
            else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
            {
                // Repeats the v1 steps on the v2 type.
                Device_t.t_cbnt_ntwrk_spec_v2 _spec = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;

                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (_spec.cbnt_ntwrk_unit_erm != null)
                    {
                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_erm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) == 15)
                            {
                                if (i > 0)
                                {
                                    _spec.cbnt_ntwrk_unit_erm[i].dev_add = (byte)(_spec.cbnt_ntwrk_unit_erm[i - 1].dev_add + 1);
                                    _spec.cbnt_ntwrk_unit_erm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                                    _spec.cbnt_ntwrk_unit_erm[i].status = 0x00000003;
                                }
                                else
                                {
                                    // указывается свободный адрес для добавления из диапазона
                                    _spec.cbnt_ntwrk_unit_erm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.ERM_e2_2;
                                    _spec.cbnt_ntwrk_unit_erm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                                    _spec.cbnt_ntwrk_unit_erm[0].status = 0x00000003;
                                }

                                adj = _spec.cbnt_ntwrk_unit_erm[i].dev_add;

                                break;
                            }
                        }
                    }
                    else
                    {
                        // As in the v1 branch, a missing table gets 12 slots and slot 0 takes the
                        // start address.
                        _spec.cbnt_ntwrk_unit_erm = new Device_t.t_cbnt_ntwrk_unit_spec[12];

                        // указывается свободный адрес для добавления из диапазона
                        _spec.cbnt_ntwrk_unit_erm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.ERM_e2_2;
                        _spec.cbnt_ntwrk_unit_erm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.ERM_31KPE2;
                        _spec.cbnt_ntwrk_unit_erm[0].status = 0x00000003;

                        adj = _spec.cbnt_ntwrk_unit_erm[0].dev_add;
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (_spec.cbnt_ntwrk_unit_mm != null)
                    {
                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_mm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) == 15)
                            {
                                if (i > 0)
                                {
                                    _spec.cbnt_ntwrk_unit_mm[i].dev_add = (byte)(_spec.cbnt_ntwrk_unit_mm[i - 1].dev_add + 1);
                                    _spec.cbnt_ntwrk_unit_mm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                                    _spec.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                }
                                else
                                {
                                    // указывается свободный адрес для добавления из диапазона
                                    _spec.cbnt_ntwrk_unit_mm[i].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1;
                                    _spec.cbnt_ntwrk_unit_mm[i].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                                    _spec.cbnt_ntwrk_unit_mm[i].status = 0x00000003;
                                }

                                adj = _spec.cbnt_ntwrk_unit_mm[i].dev_add;

                                break;
                            }
                        }
                    }
                    else
                    {
                        _spec.cbnt_ntwrk_unit_mm = new Device_t.t_cbnt_ntwrk_unit_spec[12];

                        // указывается свободный адрес для добавления из диапазона
                        _spec.cbnt_ntwrk_unit_mm[0].dev_add = (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1;
                        _spec.cbnt_ntwrk_unit_mm[0].sub_type = (byte)Utils.t_cbnt_ntwrk_sub_dev_type.MM_31KPS5;
                        _spec.cbnt_ntwrk_unit_mm[0].status = 0x00000003;

                        adj = _spec.cbnt_ntwrk_unit_mm[0].dev_add;
                    }
                }

                spec.data = _spec;
            }

            return adj;
        }

        /// <summary>
        /// Clears the last occupied slot of the chosen table by setting dev_add, sub_type and
        /// status to 0, which is the counterpart of AddModule. The scan finds the first free slot
        /// and clears the slot before it. A table with no free slot has its last element cleared.
        /// If slot 0 is already free, the ERM branch throws and the MM branch changes nothing. A
        /// null table is left as it is.
        /// </summary>
        public void DeleteModule(Utils.t_cbnt_ntwrk_dev_type type)
        {
            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
            {
                Device_t.t_cbnt_ntwrk_spec_v1 _spec = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;

                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (_spec.cbnt_ntwrk_unit_erm != null)
                    {
                        // Starts at the table length so that a full table, where the loop never
                        // breaks, has its last element cleared.
                        int length = _spec.cbnt_ntwrk_unit_erm.Length;

                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_erm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) == 15)
                            {
                                // Example: [A, A+1, 0, ...] gives length 2, so slot 1 is cleared
                                // and A becomes the highest address.
                                length = i;
                                break;
                            }
                        }

                        if (length > 0)
                        {
                            _spec.cbnt_ntwrk_unit_erm[length - 1].dev_add = 0;
                            _spec.cbnt_ntwrk_unit_erm[length - 1].sub_type = 0;
                            _spec.cbnt_ntwrk_unit_erm[length - 1].status = 0;
                        }
                        else
                        {
                            // Reached only when the first ERM slot is already free, meaning no
                            // module is left to clear.
                            throw new Exception("Модуль для удаления не найден");
                        }
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (_spec.cbnt_ntwrk_unit_mm != null)
                    {
                        int length = _spec.cbnt_ntwrk_unit_mm.Length;

                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_mm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) == 15)
                            {
                                length = i;
                                break;
                            }
                        }

                        // An MM table whose first slot is free is left unchanged, with no
                        // exception.
                        if (length > 0)
                        {
                            _spec.cbnt_ntwrk_unit_mm[length - 1].dev_add = 0;
                            _spec.cbnt_ntwrk_unit_mm[length - 1].sub_type = 0;
                            _spec.cbnt_ntwrk_unit_mm[length - 1].status = 0;
                        }
                    }
                }

                // Stored back, as in AddModule, so the cleared slot is kept.
                spec.data = _spec;
            }
            else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
            {
                Device_t.t_cbnt_ntwrk_spec_v2 _spec = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;

                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (_spec.cbnt_ntwrk_unit_erm != null)
                    {
                        int length = _spec.cbnt_ntwrk_unit_erm.Length;

                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_erm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) == 15)
                            {
                                length = i;
                                break;
                            }
                        }

                        if (length > 0)
                        {
                            _spec.cbnt_ntwrk_unit_erm[length - 1].dev_add = 0;
                            _spec.cbnt_ntwrk_unit_erm[length - 1].sub_type = 0;
                            _spec.cbnt_ntwrk_unit_erm[length - 1].status = 0;
                        }
                        else
                        {
                            throw new Exception("Модуль для удаления не найден");
                        }
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (_spec.cbnt_ntwrk_unit_mm != null)
                    {
                        int length = _spec.cbnt_ntwrk_unit_mm.Length;

                        int i = 0;

                        for (; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            if (_spec.cbnt_ntwrk_unit_mm[i].dev_add == 0
                                || Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) == 15)
                            {
                                length = i;
                                break;
                            }
                        }

                        if (length > 0)
                        {
                            _spec.cbnt_ntwrk_unit_mm[length - 1].dev_add = 0;
                            _spec.cbnt_ntwrk_unit_mm[length - 1].sub_type = 0;
                            _spec.cbnt_ntwrk_unit_mm[length - 1].status = 0;
                        }
                    }
                }

                spec.data = _spec;
            }
        }

        /// <summary>
        /// Both calls take spec by ref, so either may replace it. The master UID lookup runs second
        /// and works on whatever spec the first call left.
        /// </summary>
        public void NtwrkSpecFromDeviceSet(Device_t dev, DeviceDataFlow flow)
        {
            flow.GetCbntNtwrkSpecFromDevice(dev, ref spec);
            flow.GetMstrUIDFromDevice(dev, ref spec);
        }

        /// <summary>
        /// Does not read this object's spec; the result is whatever req_man.GetAddrListFromNwrkSpec
        /// returns.
        /// </summary>
        public List<byte> GetAddList(RequestManager.RequestManager_t req_man)
        {
            return req_man.GetAddrListFromNwrkSpec();
        }

        /// <summary>
        /// Same as the overload above, limited to one device type, and again answered by req_man
        /// alone.
        /// </summary>
        public List<byte> GetAddList(RequestManager.RequestManager_t req_man, Utils.t_cbnt_ntwrk_dev_type type)
        {
            return req_man.GetAddrListFromNwrkSpec(type);
        }

        /// <summary>
        /// Concatenates the occupied addresses of each device type in enum order.
        /// </summary>
        public List<byte> GetAddrsList()
        {
            List<byte> _list = new List<byte>();

            Array types = Enum.GetValues(typeof(Utils.t_cbnt_ntwrk_dev_type));
            // Starts at 1, which skips the member that Enum.GetValues sorts first (the smallest
            // unsigned value). Types other than ERM and MM contribute nothing.
            for (int i = 1; i < types.Length; i++)
            {
                Utils.t_cbnt_ntwrk_dev_type type = (Utils.t_cbnt_ntwrk_dev_type)types.GetValue(i);

                _list.AddRange(GetAddrsList(type));
            }

            return _list;
        }

        public List<byte> GetAddrsList(Utils.t_cbnt_ntwrk_dev_type type)
        {
            // Uses the current spec.data, which must be non-null here.
            List<byte> _list = GetAddrsList(spec.data, type);

            return _list;
        }

        /// <summary>
        /// Returns the dev_add of each occupied slot, in table order, for ERM or MM. For MM, MM_8_1
        /// is put at the front when it is missing, so the MM list of a v1 or v2 spec is never
        /// empty. An unknown spec type or another device type gives an empty list, and a null data
        /// throws at GetType.
        /// </summary>
        public static List<byte> GetAddrsList(object data, Utils.t_cbnt_ntwrk_dev_type type)
        {
            List<byte> _list = new List<byte>();

            if (data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
            {
                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm != null)
                    {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm[i];

                            if (item.dev_add != 0 && Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 15)
                            {
                                _list.Add(((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_erm[i].dev_add);
                            }
                        }
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm != null)
                    {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm[i];

                            if (item.dev_add != 0 && Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 15)
                            {
                                _list.Add(((Device_t.t_cbnt_ntwrk_spec_v1)data).cbnt_ntwrk_unit_mm[i].dev_add);
                            }
                        }
                    }

                    // Example: no occupied MM slots give [MM_8_1]; a list that already contains
                    // MM_8_1 is returned as collected.
                    if (!_list.Exists(itm => itm == (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1))
                    {
                        _list.Insert(0, (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1);
                    }
                }
            }
            else if (data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
            {
                if (type == Utils.t_cbnt_ntwrk_dev_type.ERM)
                {
                    if (((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm != null)
                    {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm.Length; i++)
                        {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm[i];

                            if (item.dev_add != 0 && Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 15)
                            {
                                _list.Add(((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_erm[i].dev_add);
                            }
                        }
                    }
                }
                else if (type == Utils.t_cbnt_ntwrk_dev_type.MM)
                {
                    if (((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm != null)
                    {
                        for (int i = 0; i < ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm.Length; i++)
                        {
                            Device_t.t_cbnt_ntwrk_unit_spec item = ((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm[i];

                            if (item.dev_add != 0 && Device_t.CBNT_NTWRK_DEV_ADD_GET(item.dev_add) != 15)
                            {
                                _list.Add(((Device_t.t_cbnt_ntwrk_spec_v2)data).cbnt_ntwrk_unit_mm[i].dev_add);
                            }
                        }
                    }

                    if (!_list.Exists(itm => itm == (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1))
                    {
                        _list.Insert(0, (byte)Utils.t_cbnt_ntwrk_adds.MM_8_1);
                    }
                }
            }

            return _list;
        }

        /// <summary>
        /// Returns the master UID first, then the id of every occupied ERM slot, then every
        /// occupied MM slot, using the same free test as AddModule. For a spec.data of any other
        /// type only the master UID is returned.
        /// </summary>
        public List<Device_t.DevUID> GetUIDsList()
        {
            List<Device_t.DevUID> _list = new List<Device_t.DevUID>();

            _list.Add(spec.MstrUID);

            // One local is reused for all slots. Each Add stores UID's value at that moment, so
            // every entry keeps its own id.
            Device_t.DevUID UID;

            if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v1))
            {
                Device_t.t_cbnt_ntwrk_spec_v1 _spec = (Device_t.t_cbnt_ntwrk_spec_v1)spec.data;

                if (_spec.cbnt_ntwrk_unit_erm != null)
                {
                    for (int i = 0; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                    {
                        if (_spec.cbnt_ntwrk_unit_erm[i].dev_add != 0 &&
                            Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) != 15)
                        {
                            UID.UID = _spec.cbnt_ntwrk_unit_erm[i].id;
                            _list.Add(UID);
                        }
                    }
                }

                if (_spec.cbnt_ntwrk_unit_mm != null)
                {
                    for (int i = 0; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                    {
                        if (_spec.cbnt_ntwrk_unit_mm[i].dev_add != 0 &&
                            Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) != 15)
                        {
                            UID.UID = _spec.cbnt_ntwrk_unit_mm[i].id;
                            _list.Add(UID);
                        }
                    }
                }
            }
            else if (spec.data.GetType() == typeof(Device_t.t_cbnt_ntwrk_spec_v2))
            {
                Device_t.t_cbnt_ntwrk_spec_v2 _spec = (Device_t.t_cbnt_ntwrk_spec_v2)spec.data;

                if (_spec.cbnt_ntwrk_unit_erm != null)
                {
                    for (int i = 0; i < _spec.cbnt_ntwrk_unit_erm.Length; i++)
                    {
                        if (_spec.cbnt_ntwrk_unit_erm[i].dev_add != 0 &&
                            Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_erm[i].dev_add) != 15)
                        {
                            UID.UID = _spec.cbnt_ntwrk_unit_erm[i].id;
                            _list.Add(UID);
                        }
                    }
                }

                if (_spec.cbnt_ntwrk_unit_mm != null)
                {
                    for (int i = 0; i < _spec.cbnt_ntwrk_unit_mm.Length; i++)
                    {
                        if (_spec.cbnt_ntwrk_unit_mm[i].dev_add != 0 &&
                            Device_t.CBNT_NTWRK_DEV_ADD_GET(_spec.cbnt_ntwrk_unit_mm[i].dev_add) != 15)
                        {
                            UID.UID = _spec.cbnt_ntwrk_unit_mm[i].id;
                            _list.Add(UID);
                        }
                    }
                }
            }

            return _list;
        }
    }
}
