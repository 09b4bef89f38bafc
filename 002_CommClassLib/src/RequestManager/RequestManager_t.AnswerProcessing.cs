/*
 * Turns each answer frame from a device into updates of the shared device model, the view refresh
 * queue and the request manager's own state. An answer whose id differs from the pending request
 * makes the pending request be re-stamped and resent. Otherwise the frame is routed first by
 * application type, then by command type, and where needed by sub-command, block type or the
 * pending outgoing request. Most branches parse the frame payload into a structure and store it in
 * the device's per-address dictionaries. A handled answer ends with AnswReceived and a switch of
 * Mode to ready, which fires ModeChanged through the Mode setter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CommClassLib.Comm_client;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.Bootload;
using CommClassLib.ViewManager;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region PrivateMethods
        /// <summary>
        /// Entry point for one received frame. All state changes depend on the order of the early
        /// returns: id mismatch, then app-type delegation, then the Checked test. Only a checked
        /// frame that is not being repeated reaches AnswReceived and sets Mode to ready.
        /// </summary>
        private void CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
        {
            // Once resources are closed, incoming frames are ignored entirely, so nothing is
            // written into a device model that is being torn down.
            if (!ResourcesClosed)
            {
                // Holds struct sizes computed in a few branches; it is not read again in this
                // method.
                int sizeEx_fram = 0;
                // Set only by the reconnect branch. It stops the final AnswReceived call and the
                // Mode change, so the request that was just resent stays pending.
                bool isRepeatFlag = false;
                // Compares the answer id with the id of the request this manager is waiting for.
                var frame_id_wrong = (_frame.id != current_req_id ? true : false);
                // On a mismatch the pending request takes the frame's id, gets a fresh CRC because
                // the id is part of the checked content, and is sent again. Nothing from this
                // frame is stored, and Mode is left unchanged.
                if(frame_id_wrong)
                {
                    current_req_id = _frame.id;
                    current_req.id = current_req_id;
                    current_req.PutCRC();
                    req_repeat_current();
                    return;
                }
                // For the three application types below, the whole answer is handed to a
                // type-specific handler and this method returns. None of the generic steps that
                // follow run for them, including Unlost, answer_req, AnswReceived and the Mode
                // change.
                switch (device.CommonDevInfo.AppType)
                {
                    case t_app_type.t_APP_TYPE_ACS_CONTROLLER:
                        Controller_61850_CommClientDevAnswerProcessing(_frame);
                        return;
                    case t_app_type.t_APP_TYPE_ACS_CONVERTER:
                        Converter_101_104_CommClientDevAnswerProcessing(_frame);
                        return;
                    case t_app_type.t_APP_TYPE_PACS:
                        PACS_CommClientDevAnswerProcessing(_frame);
                        return;

                }

                // Any answer marks its source address as reachable again. The one exception is a
                // session-init frame with param 2, which does not clear the lost mark.
                if (!(_frame.type == (byte)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk_session_init && _frame.param == 2))
                {
                    device.LostDevices.Unlost(_frame.to_device);
                }

                // The payload is extracted once here and shared by most branches; the FRAM branch
                // extracts it again.
                byte[] frame_data = _frame.GetData();
                // Address-derived values computed for every frame. Only dev_type is used below, by
                // the dev_state branch.
                byte dev_add_bus = Device_t.CBNT_NTWRK_DEV_ADD_GET(_frame.to_device);
                byte dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                DataStorageKey key = new DataStorageKey(_frame.to_device);
                // Kept in a field so that later branches, such as the matrix read and
                // write-command dispatch, and code outside this method can look at the last
                // answer.
                answer_req = _frame;
                // Frames that fail their check skip every storage step, AnswReceived and the Mode
                // change, so the manager keeps waiting as if no answer had arrived.
                if (_frame.Checked)
                {
                    // While a PC-to-device transfer test runs, each checked answer stamps the end
                    // time of the current transfer.
                    if (PC2DEVTranslTestInProgress())
                    {
                        _current_transl_test_result.EndCurrTranslTime = DateTime.Now;
                    }
                    // When the last transmitted request was addressed to device 0, the address
                    // carried by the received request is taken as the connected device address.
                    if(Client.tx_request.to_device == 0)
                    {
                        device.ConnectedDevAddr = Client.rx_request.to_device;
                    }

                    switch ((t_rem_dbg_cmd_type)_frame.type)
                    {
                        #region t_rem_cbnt_ntwrk
                        // Network commands: the sub-command travels in the frame's addr field.
                        case t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                            switch ((t_rem_cbnt_ntwrk_cmd_type)_frame.addr)
                            {
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_softbrake_cmd:
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_softcpureset_cmd:
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_structure_version_info:
                                    // Parses the payload into a structure-version record for the
                                    // sending address. Later parameter and settings parsing for
                                    // that address relies on a known structure version.
                                    device.SetStructureVersion(_frame.to_device, new Device_t.StructuresVersion(_frame.to_device, frame_data));
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_link_ver_info:
                                    device.SupportedLinkVerRead(_frame.to_device, frame_data);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_cntxt_data:
                                    // Stores the network context for the sender, then reads the
                                    // master address out of it.
                                    Device_t.CbntNtwrkContext context = new Device_t.CbntNtwrkContext(frame_data);
                                    device.CbntNtwrkContexts.Set(new DataStorageKey(_frame.to_device), context); 
                                    var addr = context.GetCbntNtwrkMstrAddr();
                                    // Only a change of master address triggers the follow-up. The
                                    // block type is derived from the new address, the application
                                    // type is reset from that block type, and the view is told a
                                    // master was found. Repeated context frames with the same
                                    // master cause no refresh.
                                    if (device.MstrDevID.DevAddr != addr)
                                    {
                                        device.MstrDevID.DevAddr = addr;
                                        device.MstrDevID.DevType = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr);
                                        device.CommonDevInfo.AppTypeSet(device.MstrDevID.DevType);
                                        view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_mstr_dev_finded);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_get_cur_dev_addr:
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_specification:
                                    // Replaces the whole network specification object and asks the
                                    // view to redraw it.
                                    device.CbntNtwrkSpec = new Device_t.CbntNtwrkSpecification(frame_data);
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_spec);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_info:
                                    sizeEx_fram = Marshal.SizeOf(device.cbnt_info);
                                    // The payload is marshalled straight onto the fixed-layout
                                    // info struct, replacing the previous value.
                                    device.cbnt_info = (Device_t.t_cbnt_info_struct)CommonUtils.MarshallArrayToStruct(frame_data, typeof(Device_t.t_cbnt_info_struct));
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_id:
                                    // Only the master's own UID is kept. A dev_id answer from any
                                    // other address is accepted but discarded.
                                    if (_frame.to_device == device.MstrDevID.DevAddr)
                                    {
                                        sizeEx_fram = Marshal.SizeOf(device.MstrDevID.DevUID);
                                        device.MstrDevID.DevUID = (Device_t.UID)CommonUtils.MarshallArrayToStruct(frame_data, typeof(Device_t.UID));
                                        view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params:
                                    var blockType_General = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    // Hardware parameters can be parsed only with a known
                                    // structure version for that address. Without one the frame is
                                    // dropped and any existing entry is kept. Otherwise the entry
                                    // is replaced or added.
                                    if (device.DictBlockStructureVersion.ContainsKey(_frame.to_device))
                                    {
                                        BlockSettingsAbstract bs_hwr = new BlockHWRParameters(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device]);
                                        if (device.BlockHWRParametersDict.ContainsKey(_frame.to_device))
                                            device.BlockHWRParametersDict[_frame.to_device] = bs_hwr;
                                        else
                                            device.BlockHWRParametersDict.Add(_frame.to_device, bs_hwr);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_mx_reaction:
                                    // The block type is taken from the address and picks the
                                    // settings class. Nothing is built or stored unless a
                                    // structure version is known for the address.
                                    var blockType = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    BlockSettingsAbstract bl_sett = null;
                                    if (device.DictBlockStructureVersion.ContainsKey(_frame.to_device))
                                    {
                                        Device_t.CommonDevProperties prop;
                                        switch (blockType)
                                        {
                                            case 1:
                                                bl_sett = new BlockSettingsERM(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device]);
                                                break;
                                            case 2:
                                                bl_sett = new BlockSettingsMM(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device]);
                                                break;
                                            // Type 3 splits further on the subtype encoded in the
                                            // address: the HF channel subtype gets the Rx HF
                                            // settings, and every other subtype gets the digital
                                            // Rx settings.
                                            case 3:
                                                if (Device_t.GetDeviceSubTypeFromDevAdd(_frame.to_device) == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL)
                                                {
                                                    bl_sett = new BlockSettingsRxHf(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device]);
                                                }
                                                else
                                                {
                                                    bl_sett = new BlockSettingsRxDGTL(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device]);
                                                }
                                                break;
                                            case 4:
                                                // Type 4 needs the device's properties. Without them
                                                // bl_sett stays null and nothing is stored for this
                                                // frame.
                                                if (device.PropertiesDict.ContainsKey(_frame.to_device))
                                                    bl_sett = new BlockSettingsCommon(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device], device.PropertiesDict[_frame.to_device]);
                                                break;
                                            case 5:
                                                // Type 5 and any unlisted type both use the CCM
                                                // settings class. The properties are optional here
                                                // and are passed as null when absent.
                                                prop = null;
                                                device.PropertiesDict.TryGetValue(_frame.to_device, out prop);
                                                bl_sett = new BlockSettingsCCM(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device], prop);
                                                break;
                                            default:
                                                Device_t.CommonDevProperties prop_ = null;
                                                device.PropertiesDict.TryGetValue(_frame.to_device, out prop_);
                                                bl_sett = new BlockSettingsCCM(_frame.to_device, frame_data, device.DictBlockStructureVersion[_frame.to_device], prop_);
                                                break;
                                        }
                                        // An existing settings entry for the address is replaced;
                                        // otherwise one is added. A null result, from type 4
                                        // without properties, leaves the dictionary unchanged.
                                        if (bl_sett != null)
                                        {
                                            if(device.BlockSettingsDict.ContainsKey(_frame.to_device))
                                            {
                                                device.BlockSettingsDict[_frame.to_device] = bl_sett;
                                            }
                                            else
                                            {
                                                device.BlockSettingsDict.Add(_frame.to_device, bl_sett);
                                            }
                                        }
                                    }
                                    // The settings-read notification is sent even when nothing was
                                    // parsed or stored.
                                    device.CommonDevInfo.SettingsReadFromDev(_frame.to_device);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sw_version:

                                    // The bridge versions are tied to three addresses: to_device
                                    // 209 to 211 give idx 81 to 83.
                                    int idx = _frame.to_device - 128;
                                    if(idx >= 81 && idx <= 83)
                                    {
                                        // The bridge version string is built from the raw data
                                        // buffer byte by byte, one char per byte, up to the first
                                        // zero byte. For example, bytes of "1.2" followed by 0
                                        // give "1.2". With no zero byte the whole buffer is used.
                                        string current_ver = "";
                                        foreach (byte b in _frame.data)
                                        {
                                            if (b == 0)
                                                break;
                                            current_ver += ((char)b).ToString();
                                        }
                                        Device_t.FirmwareVersion fv_bridge = new Device_t.FirmwareVersion(current_ver);
                                        device.BlocksBridgeDict[_frame.to_device] = fv_bridge;
                                    }
                                    // Independently of the bridge step, param selects how the
                                    // version is stored. With 0 it goes through
                                    // FirmwareVersionRead; with 2 it goes into the PLIS dictionary
                                    // keyed by address. Any other value stores nothing more, but
                                    // the view is still refreshed.
                                    if(_frame.param == 0)
                                        device.FirmwareVersionRead(_frame.to_device, _frame.data);
                                    else if (_frame.param == 2)
                                    {
                                        Device_t.FirmwareVersion fv_pl = new Device_t.FirmwareVersion(_frame.data);
                                        device.BlocksPLISDict[_frame.to_device] = fv_pl;
                                    }
                                    else{}
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);

                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_hw_version:
                                    // The raw data buffer is passed on, not the extracted payload.
                                    device.HardwareVersionRead(_frame.to_device, _frame.data);
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devinfo);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_state:
                                    // Device states can be built only from known properties,
                                    // because the CommonDevStates constructor takes them. Types 1,
                                    // 4 and 5 replace or add the entry, types 2 and 3 store
                                    // nothing, and the advanced-states notification below fires in
                                    // every case.
                                    switch(dev_type)
                                    {
                                        case 2:
                                            break;
                                        case 3:
                                            break;
                                        case 1:
                                        case 4:
                                            if (device.PropertiesDict.ContainsKey(_frame.to_device))
                                            {
                                                Device_t.CommonDevStates state = new Device_t.CommonDevStates(_frame.to_device, _frame.data, device.PropertiesDict[_frame.to_device]);
                                                if (device.StatesDict.ContainsKey(_frame.to_device))
                                                {
                                                    device.StatesDict[_frame.to_device] = state;
                                                }
                                                else device.StatesDict.Add(_frame.to_device, state);
                                            }
                                            break;
                                        case 5:
                                            if (device.PropertiesDict.ContainsKey(_frame.to_device))
                                            {
                                                Device_t.CommonDevStates state = new Device_t.CommonDevStates(_frame.to_device, _frame.data, device.PropertiesDict[_frame.to_device]);
                                                if (device.StatesDict.ContainsKey(_frame.to_device))
                                                {
                                                    device.StatesDict[_frame.to_device] = state;
                                                }
                                                else device.StatesDict.Add(_frame.to_device, state);
                                            }
                                            break;
                                    }
                                    device.CommonDevInfo.AdvancedStatesReadFromDev(_frame.to_device);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params_send:
                                    // The properties object is built for every block type from the
                                    // raw data, with the type and subtype taken from the address.
                                    // It is stored only for types 1, 4 and 5, where a newer one
                                    // replaces the older.
                                    var blockType_general = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    var subType = Device_t.GetDeviceSubTypeFromDevAdd(_frame.to_device);
                                    var dev_props = new Device_t.CommonDevProperties((t_cbnt_ntwrk_dev_type)blockType_general, subType, _frame.data);
                                    switch (blockType_general)
                                    {
                                        case 2:
                                            break;
                                        case 3:
                                            break;
                                        case 1:
                                        case 4:
                                            if (device.PropertiesDict.ContainsKey(_frame.to_device))
                                            {
                                                device.PropertiesDict[_frame.to_device] = dev_props;
                                            }
                                            else device.PropertiesDict.Add(_frame.to_device, dev_props);
                                            break;
                                        case 5:
                                            if (device.PropertiesDict.ContainsKey(_frame.to_device))
                                            {
                                                device.PropertiesDict[_frame.to_device] = dev_props;
                                            }
                                            else device.PropertiesDict.Add(_frame.to_device, dev_props);
                                            break;
                                    }
                                    // Fires even for types whose properties were not stored.
                                    device.CommonDevInfo.AdvancedPropertiesReadFromDev(_frame.to_device);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_key_lock_state:
                                    // The key-lock state keeps a reference to the payload array.
                                    device.cbnt_key_state.bKey = frame_data;
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_get_mode_words:
                                    // Mode words are stored only for type 1 blocks. The slot index
                                    // is the address minus 18, so address 20 fills
                                    // erm_mx_reaction[2]. Other types are ignored.
                                    byte dev_type_rcv = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    byte fram_index = 0;
                                    switch (dev_type_rcv)
                                    {
                                        case 1:
                                            fram_index = (byte)(_frame.to_device - 18);
                                            device.erm_mx_reaction[fram_index] = (Device_t.t_mx_reaction_struct)CommonUtils.MarshallArrayToStruct(frame_data, typeof(Device_t.t_mx_reaction_struct));
                                            break;
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_dev_ntwrk_session_info:
                                    // The session record carries its own CRC. CRC16 is computed
                                    // over all payload bytes except the last two and compared with
                                    // the record's crc field. Only matching records are appended
                                    // to login_list, so a corrupted record is dropped silently.
                                    var info = (Device_t.t_cbnt_session_info_struct)CommonUtils.MarshallArrayToStruct(frame_data, typeof(Device_t.t_cbnt_session_info_struct));
                                    var computed_crc = CrcTool.CRC16ArrTable(frame_data, frame_data.Length - 2);
                                    if (computed_crc == info.crc)
                                    {
                                        device.login_list.Add(info);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_info_list:
                                // Both list kinds share one struct layout. The addr value decides
                                // whether the list goes to the message lists or to the error lists
                                // for the sender.
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_list:
                                    byte dev_type_sys = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    Device_t.t_indi_list ind_list = (Device_t.t_indi_list)CommonUtils.MarshallArrayToStruct(frame_data, typeof(Device_t.t_indi_list));
                                    if ((t_rem_cbnt_ntwrk_cmd_type)_frame.addr == t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_info_list)
                                    {
                                        device.DevMessLists.Set(new DataStorageKey(_frame.to_device), ind_list);
                                    }
                                    if ((t_rem_cbnt_ntwrk_cmd_type)_frame.addr == t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_sys_error_list)
                                    {
                                        device.DevErrLists.Set(new DataStorageKey(_frame.to_device), ind_list);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_fram_read_req:
                                    frame_data = _frame.GetData();
                                    byte fram_index_ = 0;
                                    byte dev_add_bus_ = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                    // The start address comes from the pending request's data, not
                                    // from the answer, because the answer carries only the bytes
                                    // that were read.
                                    t_FRAM_read_req_struct fram_args = (t_FRAM_read_req_struct)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_FRAM_read_req_struct));
                                    // fram_index_ is computed per block type here but is not used
                                    // by the loop below.
                                    switch (dev_add_bus_)
                                    {
                                        case 1:
                                            fram_index_ = (byte)(_frame.to_device - 18);
                                            break;
                                        case 2:
                                            fram_index_ = (byte)(_frame.to_device - 33 + 12);
                                            break;
                                    }
                                    // Each returned byte is stored with consecutive addresses from
                                    // the requested start. A read at 100 that returns three bytes
                                    // yields entries 100, 101 and 102 for the sender.
                                    for (int i = 0; i < frame_data.Length; i++)
                                    {
                                        Device_t.t_fram fram = new Device_t.t_fram();
                                        fram._addr = (uint)(fram_args.fram_read_addr + i);
                                        fram._value = frame_data[i];
                                        device.FRAM_Value_Add(fram, _frame.to_device);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_all_states_read_resp:
                                    // The full states answer shares its parsing with the
                                    // write-command t_dev_info_retr branch.
                                    DevStateFromDevSet(_frame);
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_dev_logs:
                                    Device_t.t_dev_logs_class dev_logs = new Device_t.t_dev_logs_class(_frame.GetData(), _frame.to_device);
                                    // Log entries are appended only if an equal one is not already
                                    // in the list, so re-reading logs does not duplicate them.
                                    if (!device.LogMessAlreadyInList(dev_logs))
                                    {
                                        device.dev_logs.Add(dev_logs);
                                    }
                                    break;
                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_all_states_ext_read_resp:
                                    byte[] data = _frame.GetData();
                                    // Payloads of one byte or less are ignored. Otherwise the
                                    // extended states object for the address is created on first
                                    // use and then updated in place. Its type and subtype are set
                                    // from the address before Parse, which may depend on them.
                                    if (data.Length > 1)
                                    {
                                        byte dev_addr = _frame.to_device;
                                        t_cbnt_ntwrk_dev_type dev_type_ = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_addr);
                                        DevStatesExt dev_states_v2_3_0;
                                        if (!device.ExtStatesDict.TryGetValue(dev_addr, out dev_states_v2_3_0))
                                        {
                                            dev_states_v2_3_0 = new DevStatesExt();
                                            device.ExtStatesDict[dev_addr] = dev_states_v2_3_0;
                                        }

                                        dev_states_v2_3_0.DevType = dev_type_;
                                        dev_states_v2_3_0.DevSubtype = Device_t.GetDeviceSubTypeFromDevAdd(dev_addr);
                                        dev_states_v2_3_0.Parse(data);
                                    }
                                    break;
                            }
                            break;
                        #endregion
                        #region t_rem_read_mx_cmd
                        // Matrix read answers hold a whole number of fixed-size records starting
                        // at the index in answer_req.addr. Trailing bytes shorter than one record
                        // are ignored by the integer division.
                        case t_rem_dbg_cmd_type.t_rem_read_mx_cmd:
                            if (frame_data == null) break; // a page past the last entry carries no records
                            // First pass, for addresses 18 to 30: each record whose first sw_str
                            // byte is not 0xFF is turned into an ExCommand. Its Num is 1-based, so
                            // with addr 10 the first record gets Num 11, and its Module is the
                            // sending address.
                            if (answer_req.to_device >= 18 && answer_req.to_device <= 30)
                            {
                                Device_t.t_erm_pa_comm_mx_v2_struct mx_tmp = new Device_t.t_erm_pa_comm_mx_v2_struct();
                                int mx_size = Marshal.SizeOf(mx_tmp);
                                int num = (frame_data.Length / mx_size);
                                for (int i = 0; i < num; i++)
                                {
                                    byte[] fr_tmp = new byte[mx_size];
                                    Array.Copy(frame_data, (i * mx_size), fr_tmp, 0, mx_size);
                                    int com_num = answer_req.addr + (i + 1);
                                    int to_device = answer_req.to_device;
                                    if (((to_device - 18) < 64) && ((answer_req.to_device >= 18) && (answer_req.to_device <= 30)))
                                    {
                                        mx_tmp = (Device_t.t_erm_pa_comm_mx_v2_struct)CommonUtils.MarshallArrayToStruct(fr_tmp, typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                                        if (!(mx_tmp.sw_str[0] == 0xFF))
                                        {
                                            ExCommand ts = ExCommand.FromBytes(mx_tmp.sw_str);
                                            ts.Num = com_num;
                                            ts.Module = to_device;
                                            device.ExSch.Add(ts);
                                        }
                                    }
                                }
                            }


                            // Second pass over the same records fills the per-device matrix arrays
                            // with 0-based indices, so with addr 10 the first record lands in slot
                            // 10. Two separate unmarshalled copies are made so that clearing one
                            // does not change the comparison copy.
                            Device_t.t_erm_pa_comm_mx_v2_struct rcv_tmp = new Device_t.t_erm_pa_comm_mx_v2_struct();
                            Device_t.t_erm_pa_comm_mx_v2_struct rcv_tmp_cirt = new Device_t.t_erm_pa_comm_mx_v2_struct();
                            sizeEx_fram = Marshal.SizeOf(rcv_tmp);
                            int mx_num = frame_data.Length / sizeEx_fram;
                            if (mx_num > 0)
                            {
                                for (int i = 0; i < mx_num; i++)
                                {
                                    byte[] fr_tmp = new byte[sizeEx_fram];
                                    Array.Copy(frame_data, (i * sizeEx_fram), fr_tmp, 0, sizeEx_fram);
                                    rcv_tmp = (Device_t.t_erm_pa_comm_mx_v2_struct)CommonUtils.MarshallArrayToStruct(fr_tmp, typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                                    rcv_tmp_cirt = (Device_t.t_erm_pa_comm_mx_v2_struct)CommonUtils.MarshallArrayToStruct(fr_tmp, typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                                    int com_num = answer_req.addr + i;
                                    int to_device = answer_req.to_device;
                                    // Any matrix answer from addresses 18 to 30 marks that
                                    // device's matrix as read, even when its records fall outside
                                    // 0 to 63. Indices outside 0 to 63 are skipped so they cannot
                                    // overrun the per-device array.
                                    if (to_device >= 18 && to_device <= 30)
                                    {
                                        device.CommMxWasRead[to_device - 18] = true;
                                        if (com_num >= 0 && com_num < 64)
                                        {
                                            // Invalid records are cleared in the working copy
                                            // only. The comparison copy keeps the record exactly
                                            // as received.
                                            if (Device_t.Comm_MX_PA_IsInvalid(rcv_tmp))
                                            {
                                                Device_t.Comm_MX_PA_Clear(ref rcv_tmp);
                                            }
                                            device.devices_comm_mx[to_device - 18][com_num] = rcv_tmp;
                                            device.devices_comm_mx_for_compare[to_device - 18][com_num] = rcv_tmp_cirt;
                                        }
                                    }
                                }
                            }


                            break;
                        #endregion
                        case t_rem_dbg_cmd_type.t_rem_write_mx_cmd:
                            break;
                        #region t_rem_session_management
                        // Session-init frames carry their result code in param. Several results
                        // are interpreted against the pending outgoing request in current_req
                        // rather than the answer.
                        case t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk_session_init:
                            switch ((t_rem_cbnt_ntwrk_session_init_cmd_type)_frame.param)
                            {
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_success:
                                    // A success answer confirms the pending request. A power-on
                                    // request marks the block as powered, and a store-to-flash
                                    // request clears the master-backup-in-progress flag.
                                    switch (current_req.type)
                                    {
                                        case (int)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                                            switch ((t_rem_cbnt_ntwrk_cmd_type)current_req.addr)
                                            {
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_power_on:
                                                    byte dev_t = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                                    int index_pwr = 0;
                                                    // The power-state index depends on block type. Type
                                                    // 1 uses address - 18 + 12, so 18 maps to 12; type 2
                                                    // uses address - 34, so 34 maps to 0. Other types
                                                    // fall through to index 0.
                                                    switch(dev_t)
                                                    {
                                                        case 1:
                                                            index_pwr = _frame.to_device - 18 + 12;
                                                            break;
                                                        case 2:
                                                            index_pwr = _frame.to_device - 34;
                                                            break;
                                                    }
                                                    device.PwrState[index_pwr] = true;
                                                    break;
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_store_to_flash:
                                                    device.CommonDevInfo.isMstrStoreBackUpNow = false;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                #region t_rem_pwr_off
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_pwr_off:
                                    // A power-off result for a pending power-on request records
                                    // the block as unpowered, using the same index rule as the
                                    // success branch.
                                    switch (current_req.type)
                                    {
                                        case (int)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                                            switch ((t_rem_cbnt_ntwrk_cmd_type)current_req.addr)
                                            {
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_power_on:
                                                    byte dev_t = Device_t.CBNT_NTWRK_DEV_TYPE_GET(_frame.to_device);
                                                    int index_pwr = 0;
                                                    switch (dev_t)
                                                    {
                                                        case 1:
                                                            index_pwr = _frame.to_device - 18 + 12;
                                                            break;
                                                        case 2:
                                                            index_pwr = _frame.to_device - 34;
                                                            break;
                                                    }
                                                    device.PwrState[index_pwr] = false;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                #endregion
                                #region t_rem_reconnect
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_reconnect:
                                    // The counter is incremented before the test. Starting from 0,
                                    // the first two reconnect answers resend the request, and the
                                    // third marks the device lost. Setting isRepeatFlag keeps the
                                    // request pending by skipping AnswReceived and the Mode
                                    // change.
                                    if ((++req_repeat_cntr) < 3)
                                    {
                                        req_repeat_current();
                                        isRepeatFlag = true;
                                        // During a transfer test, each resend counts as an
                                        // unanswered transfer.
                                        if (PC2DEVTranslTestInProgress())
                                        {
                                            PC2DEVTranslTestNoAnswerInc();
                                        }
                                    }
                                    else
                                    {
                                        device.LostDevices.Lost(_frame.to_device);
                                    }
                                    break;
                                #endregion
                                #region t_rem_init_session
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_init_session:
                                    break;
                                #endregion
                                #region t_rem_finish_session
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_finish_session:
                                    break;
                                #endregion
                                #region t_rem_store_to_flash
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_store_to_flash:
                                    // This result sets the master-backup-in-progress flag when the
                                    // pending request was store-to-flash. The success branch
                                    // clears it again.
                                    switch (current_req.type)
                                    {
                                        case (int)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                                            switch ((t_rem_cbnt_ntwrk_cmd_type)current_req.addr)
                                            {
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_store_to_flash:
                                                    device.CommonDevInfo.isMstrStoreBackUpNow = true;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                #endregion
                                #region t_rem_use_rx_tx_calib
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_use_rx_tx_calib:
                                    switch (current_req.type)
                                    {
                                        case (int)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                                            switch ((t_rem_cbnt_ntwrk_cmd_type)current_req.addr)
                                            {
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_dev_params_send:
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                #endregion
                                #region t_rem_right_error
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_right_error:
                                    // A rights error cancels the running action before listeners
                                    // are told, so handlers see the cancelled state.
                                    CancelAction();
                                    if (OnEventOccured != null)
                                    {
                                        OnEventOccured(t_ReqManagerMssg.user_rights_err);
                                    }
                                    break;
                                #endregion
                                #region t_rem_clear_flash
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_clear_flash:
                                    switch (current_req.type)
                                    {
                                        case (int)t_rem_dbg_cmd_type.t_rem_cbnt_ntwrk:
                                            switch ((t_rem_cbnt_ntwrk_cmd_type)current_req.addr)
                                            {
                                                case t_rem_cbnt_ntwrk_cmd_type.t_rem_cbnt_ntwrk_erase_all_flash:
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                                #endregion
                                #region t_rem_need_confirmation
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_need_confirmation:
                                    // Listeners are told a confirmation is needed; the pending
                                    // action is not cancelled here, unlike the rights-error
                                    // branch.
                                    if (OnEventOccured != null)
                                    {
                                        OnEventOccured(t_ReqManagerMssg.wrong_pass);
                                    }
                                    break;
                                #endregion
                                #region t_rem_long_request
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_rem_long_request:
                                    break;
                                #endregion
                                #region t_fw_rd_only
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_only:
                                    // Each login level result sets the manager's UserLevel and a
                                    // matching numeric session state: read-only 2, switches 3,
                                    // read-write 4, admin 5, staff 6.
                                    UserLevel = cntxt_session_state_t.t_LINK_SESSION_READONLY;
                                    device.session_info.State = 2;
                                    break;
                                #endregion
                                #region t_fw_rd_switch
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_switch:
                                    UserLevel = cntxt_session_state_t.t_LINK_SESSION_WRITE_SWITCHES;
                                    device.session_info.State = 3;
                                    break;
                                #endregion
                                #region t_fw_rd_write
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_write:
                                    UserLevel = cntxt_session_state_t.t_LINK_SESSION_READWRITE;
                                    device.session_info.State = 4;
                                    break;
                                #endregion
                                #region t_fw_rd_admin
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_rd_admin:
                                    UserLevel = cntxt_session_state_t.t_LINK_SESSION_ADMIN;
                                    device.session_info.State = 5;
                                    break;
                                #endregion
                                #region t_fw_login_staff
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_login_staff:
                                    UserLevel = cntxt_session_state_t.t_LINK_SESSION_STAFF;
                                    device.session_info.State = 6;
                                    break;
                                #endregion
                                #region t_ftp_op_ok
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_ftp_op_ok:
                                    // The verify results of a firmware transfer set the
                                    // VerifyResult flag of the firmware in process to true or
                                    // false.
                                    device.FirmwareInProcess.VerifyResult = true;
                                    break;
                                #endregion
                                #region t_ftp_op_bad
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_ftp_op_bad:
                                    device.FirmwareInProcess.VerifyResult = false;
                                    break;
                                #endregion
                                
                                #region t_fw_wr_err
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_err:
                                    // A firmware write error cancels the current action, then
                                    // raises the firmware process error event.
                                    CancelAction();
                                    if (OnEventOccured != null)
                                    {
                                        OnEventOccured(t_ReqManagerMssg.fw_process_err);
                                    }
                                    break;
                                #endregion
                                #region t_fw_erase
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_erase:
                                    break;
                                #endregion
                                #region t_fw_no_erase
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_no_erase:
                                    break;
                                #endregion
                                #region t_fw_erase_err
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_erase_err:
                                    break;
                                #endregion
                                #region t_fw_wr
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr:
                                    break;
                                #endregion
                                #region t_fw_wr_eof_data
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_eof_data:
                                    break;
                                #endregion
                                #region t_fw_wr_ok
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_wr_ok:
                                    break;
                                #endregion
                                #region t_fw_disconnect
                                case t_rem_cbnt_ntwrk_session_init_cmd_type.t_fw_disconnect:
                                    break;
                                    #endregion
                            }
                            break;
                        #endregion
                            #region t_rem_firmware_load_get_flash_start_addr
                        case t_rem_dbg_cmd_type.t_rem_firmware_load_get_flash_start_addr:
                            // At least four payload bytes are needed. The start address is read
                            // with BitConverter, so it uses the host's byte order. It becomes the
                            // current read address and is also recorded under the addr and param
                            // values of the frame, each cast to byte.
                            byte[] flash_start_data = _frame.GetData();
                            if (flash_start_data != null && flash_start_data.Length >= sizeof(uint))
                            {
                                uint flash_addr_start = BitConverter.ToUInt32(flash_start_data, 0);
                                device.FirmwareInProcess.CrrntReadedFlashAddr = flash_addr_start;
                                device.FirmwareInProcess.SetFlashStartAddr((byte)_frame.addr, (byte)_frame.param, flash_addr_start);
                            }
                            break;
                        #endregion
                        #region t_rem_firmware_load_read_start_flash_executable_area
                        case t_rem_dbg_cmd_type.t_rem_firmware_load_read_start_flash_executable_area:
                            // The executable area is the first payload byte. It updates both the
                            // firmware in process and, when one exists, the stored firmware entry
                            // for the sender; the entry is written back with Set.
                            if (frame_data != null && frame_data.Length > 0)
                            {
                                device.FirmwareInProcess.CrrntExeArea = frame_data[0];
                                var fw_tmp = device.DevFirmware.Get(new DataStorageKey(_frame.to_device));
                                if (fw_tmp != null)
                                {
                                    fw_tmp.CrrntExeArea = frame_data[0];
                                    device.DevFirmware.Set(new DataStorageKey(_frame.to_device), fw_tmp);
                                }
                            }
                            break;
                        #endregion
                        #region t_rem_firmware_load_read_part_data_to_device
                        case t_rem_dbg_cmd_type.t_rem_firmware_load_read_part_data_to_device:
                            // The requested read address is taken from the pending request. Only
                            // reads that start at one of the two header addresses are handled;
                            // other chunks are acknowledged without storing anything.
                            var args = (t_fw_read_args)CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_fw_read_args));
                            if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart || args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                            {
                                if (frame_data != null)
                                {
                                    // The chunk is parsed as a header and assigned to Header1 or
                                    // Header2 by matching address. The byte counter grows by the
                                    // chunk length, and a new Firmware built from the in-process
                                    // state is stored for the sender.
                                    t_header_struct header = (t_header_struct)CommonUtils.MarshallArrayToStruct(frame_data, typeof(t_header_struct));
                                    if (args.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
                                    {
                                        device.FirmwareInProcess.Header1 = header;
                                    }
                                    else if (args.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart) device.FirmwareInProcess.Header2 = header;
                                    device.FirmwareInProcess.BytesReaded += (uint)frame_data.Length;
                                    device.DevFirmware.Set(new DataStorageKey(_frame.to_device), new Firmware(device.FirmwareInProcess));
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                                }
                            }
                            break;
                        #endregion
                        #region t_rem_firmware_load_write_part_data_to_flash
                        case t_rem_dbg_cmd_type.t_rem_firmware_load_write_part_data_to_flash:
                            break;
                        #endregion
                        #region t_rem_events
                        case t_rem_dbg_cmd_type.t_rem_storage_data_read_req_grp_num_1:
                            byte[] A = _frame.GetData();
                            // Events are parsed with the flag set to true, unlike the group 2
                            // branch, which passes false.
                            List<Device_t.t_Event_simple> tmp_list = device.GetEventsFromByteArray(A, true);
                            List<Device_t.t_Event> evnt_list = new List<Device_t.t_Event>();
                            if (tmp_list.Count > 0)
                            {
                                foreach (var item in tmp_list)
                                {
                                    bool valid_yy = true;
                                    // With date rejection on, the event's year field is compared
                                    // with RejectDate.Year - 2000, so event years are two-digit
                                    // values. An event is valid when its year, then month, then
                                    // day is not before the reject date; on the same day it is
                                    // valid.
                                    if (NeedRejectByDate)
                                    {
                                        if (item.time.Year == RejectDate.Year - 2000)
                                        {
                                            if (item.time.Month == RejectDate.Month)
                                            {
                                                if (item.time.Day >= RejectDate.Day)
                                                {
                                                    valid_yy = true;
                                                }
                                                else valid_yy = false;
                                            }
                                            else if (item.time.Month > RejectDate.Month)
                                            {
                                                valid_yy = true;
                                            }
                                            else valid_yy = false;
                                        }
                                        else if (item.time.Year > RejectDate.Year - 2000)
                                        {
                                            valid_yy = true;
                                        }
                                        else valid_yy = false;
                                    }
                                    // Each event is copied and tagged with the sender address and
                                    // journal number. EvRejected is overwritten per event, so
                                    // after the loop it holds the verdict for the last event only.
                                    Device_t.t_Event evn_tmp = Device_t.CopyStructEvent(item);
                                    evn_tmp.lb_add_ie = _frame.to_device;
                                    evn_tmp.jrnl_num = (byte)_frame.addr;
                                    EvRejected = !valid_yy;
                                }
                            }

                            break;
                        case t_rem_dbg_cmd_type.t_rem_storage_data_read_req_grp_num_2:
                            // Group 2 with addr 4 carries a 32-bit level in little-endian order:
                            // bytes 01 02 03 04 give 0x04030201. Fewer than four bytes, or a frame
                            // whose size exceeds its buffer, leaves the stored value unchanged.
                            if (answer_req.addr == 4)
                            {
                                byte[] fr_data = GetDataFromFrame(_frame);
                                if (fr_data != null && fr_data.Length >= 4)
                                {
                                    uint res_tmp = ((uint)fr_data[3] << 24) | ((uint)fr_data[2] << 16) | ((uint)fr_data[1] << 8) | ((uint)fr_data[0]);
                                    device.rxtx_tmp_calib_signal_lvl = res_tmp;
                                }
                            }
                            else
                            {
                                // Other group 2 answers are test events. They are appended with
                                // the journal number and trigger a clock view refresh only when at
                                // least one event was parsed.
                                List<Device_t.t_Event_simple> tmp_list_ = device.GetEventsFromByteArray(_frame.GetData(), false);
                                if (tmp_list_.Count > 0)
                                {
                                    foreach (var item in tmp_list_)
                                    {
                                        Device_t.t_Event evn_tmp = Device_t.CopyStructEvent(item);
                                        evn_tmp.jrnl_num = (byte)_frame.addr;
                                        device.dev_test_events.Add(evn_tmp);
                                    }
                                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_ntwrk_devclock);
                                }
                            }
                            break;
                        #endregion
                        #region t_rem_write_cmd
                        case t_rem_dbg_cmd_type.t_rem_write_cmd:
                            // Write commands are dispatched on the addr of the stored answer,
                            // which this method set from the same frame above.
                            switch ((t_rem_write_cmd_type)answer_req.addr)
                            {
                                #region t_clocks
                                case t_rem_write_cmd_type.t_clocks:
                                    break;
                                #endregion
                                #region ind_list
                                case t_rem_write_cmd_type.t_dev_info_retr:
                                    DevStateFromDevSet(_frame);
                                    break;

                                #endregion

                                #region tmp_writes
                                case t_rem_write_cmd_type.t_mx_1b_tmp_wr:
                                    break;
                                case t_rem_write_cmd_type.t_tmp_wr:
                                    break;
                                #endregion
                                #region rxtx
                                case t_rem_write_cmd_type.t_rxtx_temp_wr:
                                    device.RxTxTempSet(frame_data);
                                    break;
                                #endregion
                                #region t_rdr_i_q_shiffts_wr
                                // All four shift write types store their answer through the same
                                // RxTx_Tx_I_Q_ShiftSet call.
                                case t_rem_write_cmd_type.t_rdr_tg_tx_wr:
                                    device.RxTx_Tx_I_Q_ShiftSet(frame_data);
                                    break;
                                #endregion
                                #region t_rdr_tg_rx_wr
                                case t_rem_write_cmd_type.t_rdr_tg_rx_wr:
                                    device.RxTx_Tx_I_Q_ShiftSet(frame_data);
                                    break;
                                #endregion
                                #region t_rdr_fs_tx_wr
                                case t_rem_write_cmd_type.t_rdr_fs_tx_wr:
                                    device.RxTx_Tx_I_Q_ShiftSet(frame_data);
                                    break;
                                #endregion
                                #region t_rdr_fs_rx_wr
                                case t_rem_write_cmd_type.t_rdr_fs_rx_wr:
                                    device.RxTx_Tx_I_Q_ShiftSet(frame_data);
                                    break;
                                #endregion

                            }
                            break;
                        #endregion
                        #region t_rem_internal_service
                        case t_rem_dbg_cmd_type.t_rem_internal_service:
                            // The device time arrives as a CP56-style struct. It is stored as
                            // received and also converted to a DateTime for display.
                            sizeEx_fram = Marshal.SizeOf(device.dev_time_BCD);
                            device.dev_time_BCD = (sCP56)CommonUtils.MarshallArrayToStruct(frame_data, typeof(sCP56));
                            device.dev_time = CommonUtils.GetDateTimeFromCP56(device.dev_time_BCD);
                            break;
                        case t_rem_dbg_cmd_type.t_rem_clean_conf_cmd:
                            // After a configuration clean, the session state is set to 0xFF,
                            // outside the 2 to 6 range used by the login levels.
                            device.session_info.State = 0xFF;
                            break;
                        #endregion
                        #region t_rem_test_device_cmd
                        case t_rem_dbg_cmd_type.t_rem_test_device_cmd:
                            break;
                        #endregion
                    }

                    // A repeated request must stay pending, so completion runs only when no resend
                    // happened. Any exception from AnswReceived is caught and discarded so that
                    // Mode still becomes ready.
                    if (!isRepeatFlag)
                    {
                        try
                        {
                            AnswReceived();
                        }
                        catch (Exception e)
                        {

                        }

                        Mode = t_mode.ready;
                    }
                }
            }
        }
        #endregion

        #region OtherDevTransl
        /// <summary>
        /// Copies exactly size bytes from the start of the frame's data buffer; a size of 4 on a
        /// 64-byte buffer gives 4 bytes. It returns null when size is zero, data is null or size is
        /// larger than the buffer, so callers must check for null.
        /// </summary>
        public byte[] GetDataFromFrame(comm_client.pc2device_frame _frame)
        {
            byte[] ret = null;
            if(_frame.size > 0 && _frame.data != null && _frame.size <= _frame.data.Length)
            {
                ret = new byte[_frame.size];
                Array.Copy(_frame.data, 0, ret, 0, _frame.size);
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Delegates to the communication client's ping and returns its result unchanged.
        /// </summary>
        public bool PingApp()
        {
            return Client.ping_app();
        }
        #region OnModeChanged
        /// <summary>
        /// Mode can be set only inside this class. The setter calls OnModeChanged only on a real
        /// change, so setting ready twice in a row notifies once.
        /// </summary>
        public t_mode Mode
        {
            get
            {
                return _Mode;
            }
            private set
            {
                t_mode oldValue = _Mode;
                t_mode newValue = value;

                if (oldValue != newValue)
                {
                    _Mode = value;
                    OnModeChanged(oldValue, newValue);
                }
            }
        }
        /// <summary>
        /// Raised through OnModeChanged with the old and new mode when Mode changes.
        /// </summary>
        public event ChangedEventHandler<t_mode> ModeChanged;
        #endregion
    }
}
