/*
 * Runs a singleton request manager that tracks the device link status and queues ordered groups of
 * worker actions on an ActionLauncher. Each public starter stops and clears the launcher, adds its
 * actions, attaches an OnEndWork handler and starts the launcher. When the group ends, that
 * handler removes itself, stops the launcher, and then either starts the next group or asks the
 * view manager to refresh. The fields _launcher_req_holder and the _fw_process_* fields carry data
 * from a starter to its end handler. Helper methods build device address lists from the network
 * specification, and the Client setter moves the status callback from the old client to the new
 * one.
 */
using CommClassLib.Bootload;
using CommClassLib.Containers;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Recovery;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace CommClassLib.RequestManager {
    public partial class RequestManager_t {
        /// <summary>
        /// The instance is created lazily on first access, and every later access returns that same
        /// object.
        /// </summary>
        public static RequestManager_t Instance => instance ?? (instance = new RequestManager_t());

        /// <summary>
        /// Raised only by OnLinkStatusChanged, so subscribers see a real change and never a
        /// repeated value.
        /// </summary>
        public event ChangedEventHandler<t_status> LinkStatusChanged;

        public t_status LinkStatus {
            get {
                return _LinkStatus;
            }
            // The private setter compares the old and new values and raises the event only when
            // they differ, passing both values. Setting the same status twice therefore notifies
            // nobody.
            private set {
                t_status oldValue = _LinkStatus;
                t_status newValue = value;
                if (oldValue != newValue) {
                    _LinkStatus = value;
                    OnLinkStatusChanged(oldValue, newValue);
                }
            }
        }

        // Связь с устройством есть: её состояние - не "нет" и не "ошибка".
        public bool IsLinked => LinkStatus != t_status.status_none && LinkStatus != t_status.status_error;

        /// <summary>
        /// Builds the event args from the old and new status and invokes the event only when it has
        /// subscribers. Without the null check, a change with no listeners would throw.
        /// </summary>
        protected void OnLinkStatusChanged(t_status o, t_status n) {
            ChangedEventArgs<t_status> e = new ChangedEventArgs<t_status>(o, n);
            if (LinkStatusChanged != null) {
                LinkStatusChanged(this, e);
            }
        }
        /// <summary>
        /// TestLink and ResourcesClosed are public, so outside code can set them. Once
        /// ResourcesClosed is true, CommClientStatusChanged ignores any further status reports.
        /// </summary>
        public bool TestLink = false;
        private bool transl_test_in_progress = false;
        private t_TranslTestResults _current_transl_test_result;
        private bool _fw_process_verify_result = false;
        public bool ResourcesClosed = false;
        /// <summary>
        /// The view manager, recovery manager and device singletons are captured by field
        /// initializers. These run before the constructor body, so view_manager already exists when
        /// the constructor calls CommClientStatusChanged.
        /// </summary>
        public CommClassLib.ViewManager.ViewManager view_manager = CommClassLib.ViewManager.ViewManager.Instance;
        private RecoveryManager recovery_manager = RecoveryManager.Instance;
        private Device_t device = Device_t.Instance;
        private byte req_repeat_cntr = 0;
        public DateTime LastSentTime = DateTime.MinValue;
        private cntxt_session_state_t _UserLevel = cntxt_session_state_t.t_LINK_SESSION_NONE;
        private bool _Initialized = false;
        /// <summary>
        /// Readonly and created here, so Worker is never reassigned after construction. isReady
        /// checks its IsBusy flag.
        /// </summary>
        public readonly ReqMngrWorker Worker = new ReqMngrWorker();
        private ProgressChangedEventHandler req_worker_progress_changed = null;
        private RunWorkerCompletedEventHandler req_worker_completed = null;
        private DoWorkEventHandler req_worker_do_work_handler = null;
        /// <summary>
        /// Protected, so outside code reaches the object only through Instance. The launcher's
        /// OnError is wired to Launcher_OnError before anything is queued. The initial status_none
        /// report sets LinkStatus and refreshes the link-status view, but it raises
        /// LinkStatusChanged only if _LinkStatus differs from status_none at that point.
        /// </summary>
        protected RequestManager_t() {
            ModuleLog = new Log();
            current_req_id = 0;            
            _progress_desc = "";
            transl_test_results = new List<t_TranslTestResults>();
            Launcher = new ActionLauncher(this);
            Launcher.OnError += new ActionLauncher.OnErrorDelegate(Launcher_OnError);
            CommClientStatusChanged(t_status.status_none);
            ConnectionChanged += AutoconnectionTimer_Refresh;
        }
        /// <summary>
        /// This method and the forwarding methods after it pass a completed request's holder on to
        /// the matching public delegate, but only when one is set. With no subscriber, the
        /// notification is dropped silently.
        /// </summary>
        private void IndiLstFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2deviceReqReadIndiLstDelegate != null) {
                From2deviceReqReadIndiLstDelegate(holder);
            }
        }
        private void CommonCbntNtwrkContextFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2deviceReadCommonContextDelegate != null) {
                From2deviceReadCommonContextDelegate(holder);
            }
        }

        private void SupportedStructsVerReaded() {
            From2deviceReqStructVersionsDelegate?.Invoke();
        }

        private void LoginInfoWrited2Device(t_request_manager_req_holder_type holder) {
            if (From2deviceReqLoginInfoWritedDelegate != null) {
                From2deviceReqLoginInfoWritedDelegate(holder);
            }
        }

        private void SupportedLinkVerReaded(t_request_manager_req_holder_type holder) {
            if (From2DevSupportedLinkVerReaded != null) {
                From2DevSupportedLinkVerReaded(holder);
            }
        }

        /// <summary>
        /// Also forwards the list of translation test results, so the subscriber receives the
        /// holder together with the results.
        /// </summary>
        private void TranslTestStateChanged(t_request_manager_req_holder_type holder, List<t_TranslTestResults> result) {
            if (From2DeviceReqTranslTestStateChangedDelegate != null) {
                From2DeviceReqTranslTestStateChangedDelegate(holder, result);
            }
        }

        private void LoginListFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqLoginListSetDelegate != null) {
                From2DeviceReqLoginListSetDelegate(holder);
            }
        }

        private void ClockFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqClockSetDelegate != null) {
                From2DeviceReqClockSetDelegate(holder);
            }
        }

        private void IEC101FromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqIEC101SettingsSetDelegate != null) {
                From2DeviceReqIEC101SettingsSetDelegate(holder);
            }
        }

        private void CommMxFromDevSet(t_request_manager_req_holder_type holder) {
            From2DeviceReqCommMxSetDelegate?.Invoke(holder);
        }

        private void DevConfirmTestInit(t_request_manager_req_holder_type holder) {
            From2DeviceReqConfirmTestInitDelegate?.Invoke(holder);
        }

        private void ERMDevEventTestStartWriteCmplt(t_request_manager_req_holder_type holder) {
            From2DeviceReqERMDevEventTestStartWriteCmpltDelegate?.Invoke(holder);
        }

        private void ERMDevEventTestEndOkWriteCmplt(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqERMDevEventTestEndOkWriteCmpltDelegate != null) {
                From2DeviceReqERMDevEventTestEndOkWriteCmpltDelegate(holder);
            }
        }
        private void MxReactionFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqMxReactionSetDelegate != null) {
                From2DeviceReqMxReactionSetDelegate(holder);
            }
        }

        private void CbntNtwrkSpecFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqCbntNtwrkSpecSetDelegate != null) {
                From2DeviceReqCbntNtwrkSpecSetDelegate(holder);
            }
        }

        private void InfoFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqInfoSetDelegate != null) {
                From2DeviceReqInfoSetDelegate(holder);
            }
        }

        private void SettingsFromDevSet(t_request_manager_req_holder_type holder) {
            From2DeviceReqSettingsSetDelegate?.Invoke(holder);
        }
        private void PropertiesFromDevSet(t_request_manager_req_holder_type holder) {
            From2DeviceReqPropertiesSetDelegate?.Invoke(holder);
        }
        private void FirmwareVerFromDevRead(t_request_manager_req_holder_type holder) {
            From2DeviceReqFirmwareVerReadDelegate?.Invoke(holder);
        }
        private void HardwareVerFromDevRead(t_request_manager_req_holder_type holder) {
            From2DeviceReqHardwareVerReadDelegate?.Invoke(holder);
        }

        private void SettingsFromDevReadAfterSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqSettingsReadAfterSetDelegate != null) {
                From2DeviceReqSettingsReadAfterSetDelegate(holder);
            }
        }

        private void RxTxTempValueFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqRxTxTempValueSetDelegate != null) {
                From2DeviceReqRxTxTempValueSetDelegate(holder);
            }
        }
        private void RxTx_TxI_ShiftValueFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqRxTx_TxI_ShiftValueSetDelegate != null) {
                From2DeviceReqRxTx_TxI_ShiftValueSetDelegate(holder);
            }
        }
        private void RxTx_TxI_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqRxTx_TxI_ShiftDeltaOnDevSetDelegate != null) {
                From2DeviceReqRxTx_TxI_ShiftDeltaOnDevSetDelegate(holder);
            }
        }
        private void RxTx_TxQ_ShiftValueFromDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqRxTx_TxQ_ShiftValueSetDelegate != null) {
                From2DeviceReqRxTx_TxQ_ShiftValueSetDelegate(holder);
            }
        }
        private void RxTx_TxQ_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder) {
            if (From2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSetDelegate != null) {
                From2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSetDelegate(holder);
            }
        }
        /// <summary>
        /// When any launched action fails, this reports action_err to OnEventOccured subscribers
        /// and then clears the lost marks on all devices. The marks are cleared even when no
        /// subscriber exists.
        /// </summary>
        private void Launcher_OnError() {
            if (OnEventOccured != null) {
                OnEventOccured(t_ReqManagerMssg.action_err);
            }
            device.LostDevices.UnlostAll();
        }
        /// <summary>
        /// First sequence of the start-up read. It clears the lost-device marks, cancels whatever
        /// the launcher was running and queues five reads. Every one of these reads is tagged
        /// MAIN_FORM, whatever _holder is.
        /// </summary>
        public void OnStartContextRead(t_request_manager_req_holder_type _holder) {
            device.LostDevices.UnlostAll();
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            // The context is requested for address 0. The value is cast to byte so the boxed
            // argument has the type the handler expects.
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET, new object[] {
                    (byte)0,
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            // Launcher_OnStart_ContextReadEnd runs when these five actions end and chains to
            // PollingActions_ReadCommonDevInfo. The caller's holder is stored in
            // _launcher_req_holder so that the chained step can use it.
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnStart_ContextReadEnd);
            _launcher_req_holder = _holder;
            Launcher.Start();
        }

        /// <summary>
        /// Second step of the start-up read, and also callable on its own. It queues eleven reads
        /// in a fixed order. The network spec is read at the master address, the device info at
        /// address 0, and the rest use either the caller's holder or MAIN_FORM, as the argument
        /// lists show.
        /// </summary>
        public void PollingActions_ReadCommonDevInfo(t_request_manager_req_holder_type _holder) {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET, new object[] {
                    device.MstrDevID.DevAddr,
                    _holder
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_INFO_READ, new object[] {
                    (byte)0,
                    _holder
                });
            Launcher.AddAction(this, t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM
                });
            Launcher.AddAction(this, t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM,
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_SETTINGS_READ, new object[] {
                    _holder
                });
            // This action is queued with an empty argument array, unlike the others, which pass a
            // holder or address.
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_HWRP_READ, new object[] {
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_IEC_SETTINGS_READ, new object[] {
                    _holder
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_SESSION_INFO_READ, new object[] {
                    _holder
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] {
                    _holder
                });
            // When this group ends, the handler refreshes all views and saves the recovery
            // differences by device type.
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnStart_ReadCommonDevInfoEnd);
            Launcher.Start();
        }

        /// <summary>
        /// Queues the same event-read action three times, at ids 0, 1 and 2 in the last argument,
        /// for one device. The device is chosen by _to_device, read either by index or otherwise
        /// according to _by_index, and filtered by rejectDate when needReject is set. When all
        /// three end, the events view is refreshed.
        /// </summary>
        public void PollingActions_ReadEvJournalsFromDev(byte _to_device,
                                                         bool _by_index,
                                                         DateTime rejectDate,
                                                         bool needReject,
                                                         t_request_manager_req_holder_type _holder) {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    0
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    1
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    2
                });
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnEventsJournalReadEnd);
            Launcher.Start();
        }
        /// <summary>
        /// Same three reads as the overload above, but the caller's handler is also attached to
        /// OnEndWork.
        /// </summary>
        public void PollingActions_ReadEvJournalsFromDev(byte _to_device,
                                                         bool _by_index,
                                                         DateTime rejectDate,
                                                         bool needReject,
                                                         t_request_manager_req_holder_type _holder,
                                                         ActionLauncher.OnEndWorkDelegate _onEndWork) {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    0
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    1
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT, new object[] {
                    _to_device,
                    _by_index,
                    rejectDate,
                    needReject,
                    2
                });
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnEventsJournalReadEnd);
            // Handlers of a multicast delegate run in the order they were subscribed, so the
            // events view refresh runs before the caller's handler. The internal handler
            // unsubscribes itself during the call, but the invocation list in use was fixed when
            // the call began, so the caller's handler still runs.
            Launcher.OnEndWork += _onEndWork;
            Launcher.Start();
        }
        /// <summary>
        /// Like the single-device journal read, but uses the variant that reads from all devices.
        /// It queues ids 0, 1 and 2 with the same reject date and flag, and attaches the caller's
        /// handler after the internal one.
        /// </summary>
        public void PollingActions_ReadAllEvJournalsFromAllDev(DateTime rejectDate,
                                                               bool needReject,
                                                               t_request_manager_req_holder_type _holder,
                                                               ActionLauncher.OnEndWorkDelegate _onEndWork) {
            Launcher.Stop();
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT, new object[] {
                        rejectDate,
                        needReject,
                        0
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT, new object[] {
                        rejectDate,
                        needReject,
                        1
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT, new object[] {
                        rejectDate,
                        needReject,
                        2
                });
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnEventsJournalReadEnd);
            Launcher.OnEndWork += _onEndWork;
            Launcher.Start();
        }
        /// <summary>
        /// The address list is built before the launcher is stopped. One firmware-info read is then
        /// queued per address, in ascending order. An empty list queues no actions.
        /// </summary>
        public void PollingActions_ReadDeviceDetails(t_request_manager_req_holder_type _holder) {
            List<byte> addr_list = GetAddrListFromNwrkSpec();

            Launcher.Stop();
            Launcher.Clear();
            foreach (byte dev_add in addr_list) {
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] {
                    dev_add});
            }
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_ReadDeviceDetailsEnd);
            Launcher.Start();
        }

        /// <summary>
        /// A handler is removed with a new delegate built from the same method. This works because
        /// C# delegate removal matches on target and method, not on the delegate object. Removing
        /// the handler first keeps it from firing again when the next group on the launcher ends.
        /// </summary>
        private void Launcher_OnStart_ContextReadEnd() {
            Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_OnStart_ContextReadEnd);
            Launcher.Stop();
            // Starts the second step with the holder saved by OnStartContextRead.
            PollingActions_ReadCommonDevInfo(_launcher_req_holder);
        }
        /// <summary>
        /// Any exception from the refresh or the save is swallowed. A failure here does not
        /// propagate into the launcher that raised OnEndWork.
        /// </summary>
        private void Launcher_OnStart_ReadCommonDevInfoEnd() {
            try {
                Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_OnStart_ReadCommonDevInfoEnd);
                Launcher.Stop();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_all);
                recovery_manager.SaveAllDiffByDevTypes();
            } catch (Exception) {
                // Don`t care, no need to do anything
            }
        }
        private void Launcher_OnEventsJournalReadEnd() {
            try {
                Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_OnEventsJournalReadEnd);
                Launcher.Stop();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_events);
            } catch (Exception) {
                // Don`t care, no need to do anything
            }
        }
        /// <summary>
        /// Resets the stored holder to NONE after the details read, then refreshes only the details
        /// view.
        /// </summary>
        private void Launcher_ReadDeviceDetailsEnd() {
            Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_ReadDeviceDetailsEnd);
            _launcher_req_holder = t_request_manager_req_holder_type.NONE;
            Launcher.Stop();
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_details);
        }
        /// <summary>
        /// First half of a firmware update. It resets FWInfoReaded and VerifyResult, so the install
        /// step proceeds only if this run's info read sets FWInfoReaded again. It then queues a
        /// state read and a firmware-info read for _dev_addr. The address, holder and container are
        /// stored in fields because Launcher_FWInfoReadEnd and FirmwareInstallationActions take no
        /// parameters.
        /// </summary>
        public void BeginFirmwareProcess(t_request_manager_req_holder_type _holder,
                                         byte _dev_addr,
                                         FirmwareContainer _container) {
            device.LostDevices.UnlostAll();

            uint header_size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(new t_header_struct());

            device.FirmwareInProcess.FWInfoReaded = false;
            device.FirmwareInProcess.VerifyResult = false;
            Launcher.Clear();
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM
                });
            Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] {
                            _dev_addr
                        });
            Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_FWInfoReadEnd);
            _fw_process_addr = _dev_addr;
            _fw_process_holder = _holder;
            _fw_process_container = _container;
            Launcher.Start();
        }
        /// <summary>
        /// Called when the state and info reads end. It detaches itself, stops the launcher and
        /// moves on to the install step.
        /// </summary>
        private void Launcher_FWInfoReadEnd() {
            Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_FWInfoReadEnd);
            Launcher.Stop();
            FirmwareInstallationActions();
        }
        /// <summary>
        /// Runs after each install action and clears the lost marks on all devices.
        /// </summary>
        private void LaucnherAfterAction_FW() {
            device.LostDevices.UnlostAll();
        }
        /// <summary>
        /// Does nothing unless the preceding info read set FWInfoReaded, so a failed or missing
        /// read ends the update here. Otherwise it queues the following steps, each followed by
        /// LaucnherAfterAction_FW: erase both header regions, erase the file's sectors, write both
        /// headers, read the header back, write the firmware image, verify it and read the device
        /// state.
        /// </summary>
        public void FirmwareInstallationActions() {
            if (device.FirmwareInProcess.FWInfoReaded) {
                int file_area = 0;
                int write_area = device.FirmwareInProcess.GetAreaToWrite();
                // The header size is measured on record 0's header, because file_area is still 0
                // at this point.
                uint header_size = (uint)System.Runtime.InteropServices.Marshal.SizeOf(_fw_process_container.Records[file_area].Header);
                uint[] start_addr_tab = { 0, 0, 0 };
                uint[] end_addr_tab = { 0, 0, 0 };
                t_header_struct[] headers = new t_header_struct[2];
                // For area 1, the new header is taken from file record 0 and the device's existing
                // Header2 is kept. For area 2, the device's Header1 is kept and the new header
                // comes from file record 1. Either way, both headers are written back together.
                if (write_area == 1) {  // update 1 area
                    file_area = 0;
                    headers[0] = _fw_process_container.Records[file_area].Header;
                    headers[1] = device.FirmwareInProcess.Header2;
                }
                if (write_area == 2) {  // update 2 area
                    file_area = 1;
                    headers[0] = device.FirmwareInProcess.Header1;
                    headers[1] = _fw_process_container.Records[file_area].Header;
                }

                for (int i = 0; i < headers.Length; i++) {
                    // AppArea2Start is set before the CRC is computed, so the checksum covers the
                    // new value.
                    headers[i].AppArea2Start = (byte)write_area;

                    byte[] tmp_array = CommonUtils.MarshallStructToArray(headers[i]);

                    // The last two bytes of the marshalled header are dropped before the CRC, and
                    // the result is stored in crc16. For example, if the struct marshals to 64
                    // bytes, the CRC covers bytes 0 to 61.
                    Array.Resize<byte>(ref tmp_array, tmp_array.Length - 2);
                    headers[i].crc16 = (ushort)CrcTool.CRC16ArrTable(tmp_array, tmp_array.Length);
                }

                Launcher.Clear();
                // Launcher_OnInstallActionsEnd only detaches itself and stops the launcher once
                // the whole install group ends.
                Launcher.OnEndWork += new ActionLauncher.OnEndWorkDelegate(Launcher_OnInstallActionsEnd);

                // erase header
                uint start_addr = device.FirmwareInProcess.Header1FlashAddrStart;
                // Each erase takes two three-slot arrays, and only slot 0 carries a real value.
                // The other slots are filled with Header1's flash start address and with 0.
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE, new object[] {
                            _fw_process_addr,
                            new uint[3] { device.FirmwareInProcess.Header1FlashAddrStart, start_addr, start_addr },
                            new uint[3] { header_size, 0, 0}
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE, new object[] {
                            _fw_process_addr,
                            new uint[3] { device.FirmwareInProcess.Header2FlashAddrStart, start_addr, start_addr },
                            new uint[3] { header_size, 0, 0}
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                // Sector entries are read in order until the first zero offset, and nothing after
                // that point is erased. For example, offsets {0x4000, 0x8000, 0, 0x10000} erase
                // two sectors. The second argument is the sector size minus one, so a sector of
                // 0x4000 passes 0x3FFF.
                for (int i = 0; i < _fw_process_container.Records[file_area].Header.SectorOffSet.Length; i++) {
                    if (_fw_process_container.Records[file_area].Header.SectorOffSet[i] != 0) {
                        uint tmp_start_addr = _fw_process_container.Records[file_area].Header.SectorOffSet[i];
                        uint tmp_end_addr = _fw_process_container.Records[file_area].Header.SectorSize[i] - 1;
                        Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_ERASE, new object[] {
                            _fw_process_addr,
                            new uint[3] { tmp_start_addr, start_addr, start_addr },
                            new uint[3] { tmp_end_addr, 0, 0}
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));
                    } else {
                        break;
                    }
                }
                
                // write hdr
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_WRITE, new object[] {
                            _fw_process_addr,
                            headers,
                            (byte)write_area
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                // read hdr to refresh dev list
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_INFO_READ, new object[] {
                            _fw_process_addr
                        }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                //write fw
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_WRITE, new object[] {
                            _fw_process_addr,
                            _fw_process_container.Records[file_area],
                            (byte)write_area
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                // verify fw
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_FW_VERIFY, new object[] {
                            _fw_process_addr
                            }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                // A final state read after verification, tagged MAIN_FORM.
                Launcher.AddAction(this, t_req_worker_handler_type.DEV_STATE_READ, new object[] {
                    t_request_manager_req_holder_type.MAIN_FORM
                }, new LaucnherAfterActionDelegate(LaucnherAfterAction_FW));

                Launcher.Start();
            }
        }
        private void Launcher_OnInstallActionsEnd() {
            Launcher.OnEndWork -= new ActionLauncher.OnEndWorkDelegate(Launcher_OnInstallActionsEnd);
            Launcher.Stop();
        }

        /// <summary>
        /// Forwards the end-of-update message to OnEndFWUpdateProcess when a subscriber is set.
        /// </summary>
        private void EndFWUpdate(string _mess) {
            if (OnEndFWUpdateProcess != null) {
                OnEndFWUpdateProcess(_mess);
            }
        }
        /// <summary>
        /// Returns true only when Mode is ready and the worker is not busy. Any other mode, or a
        /// running worker, gives false.
        /// </summary>
        public bool isReady() {
            if (Mode == t_mode.ready && Worker != null) {
                if (Worker.IsBusy == false) {
                    return true;
                }
                return false;
            }
            return false;
        }
        /// <summary>
        /// When the master address is 0x0f, the list is empty. Otherwise the master is added first,
        /// then each device type's addresses without the master, and the whole list is sorted.
        /// Duplicates across types are not removed. For example, master 3 with type lists [3, 5]
        /// and [7] gives [3, 5, 7].
        /// </summary>
        public List<byte> GetAddrListFromNwrkSpec() {
            List<byte> array = new List<byte>();
            if (device.MstrDevID.DevAddr != 0x0f) {
                array.Add(device.MstrDevID.DevAddr);
                List<t_cbnt_ntwrk_dev_type> list = device.GetDeviceTypesList();
                foreach (t_cbnt_ntwrk_dev_type type in list) {
                    // the master is added above, whether or not the specification lists it
                    array.AddRange(GetAddrListFromNwrkSpec(type).FindAll(a => a != device.MstrDevID.DevAddr));
                }
                array.Sort();
            }
            return array;
        }

        /// <summary>
        /// Returns the sorted addresses of one device type from the network specification. A unit
        /// is skipped when bit 0x20 of its status is set or when its address is outside the type's
        /// inclusive start-to-end range. If the type is absent or has no units array, the list is
        /// empty.
        /// </summary>
        public List<byte> GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type dev_type) {
            List<byte> array = new List<byte>();
            if (device.CbntNtwrkSpec.ContainsDevType(dev_type)) {
                Device_t.t_cbnt_ntwrk_unit_spec[] unit_spec = device.CbntNtwrkSpec.GetSpecUnits(dev_type);
                if (unit_spec != null) {
                    for (int i = 0; i < unit_spec.Length; i++) {
                        if ((unit_spec[i].status & 0x20u) == 0) {
                                if (unit_spec[i].dev_add >= device.GetStartAddrForDevtype(dev_type)
                                    && unit_spec[i].dev_add <= device.GetEndAddrForDevtype(dev_type)) {
                                    array.Add(unit_spec[i].dev_add);
                                }
                            }
                        }
                    }
                }
            array.Sort();
            return array;
        }

        /// <summary>
        /// Filters the sorted per-type list down to the addresses whose subtype, worked out from
        /// the address itself, matches dev_subtype. The ascending order is kept.
        /// </summary>
        public List<byte> GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type dev_type, t_cbnt_ntwrk_dev_subtype dev_subtype) {
            List<byte> retList1 = GetAddrListFromNwrkSpec(dev_type);
            List<byte> retList2 = new List<byte>();
            foreach (byte addr in retList1) {
                if (Device_t.GetDeviceSubTypeFromDevAdd(addr) == dev_subtype) {
                    retList2.Add(addr);
                }
            }
            return retList2;
        }

        /// <summary>
        /// Returns the lowest matching address, or 0 when none matches. A caller cannot tell "none"
        /// apart from a real address of 0.
        /// </summary>
        public byte GetAddrFromNwrkSpec(t_cbnt_ntwrk_dev_type dev_type, t_cbnt_ntwrk_dev_subtype dev_subtype) {
            byte addr = 0;
            List<byte> list = GetAddrListFromNwrkSpec(dev_type, dev_subtype);
            if (list.Count > 0) {
                addr = list[0];
            }
            return addr;
        }

        /// <summary>
        /// Ignored once ResourcesClosed is set. Otherwise it stores the status, which raises
        /// LinkStatusChanged only on a change, and switches Mode to error for status_error. The
        /// link-status view is refreshed on every accepted call, even when the status is unchanged.
        /// </summary>
        public void CommClientStatusChanged(t_status _status) {
            if (!ResourcesClosed) {
                LinkStatus = _status;
                if (LinkStatus == t_status.status_error) {
                    Mode = t_mode.error;
                }
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_link_status);
            }
        }

        /// <summary>
        /// Every set raises OnActionProgressChanged with the new value, even when the value has not
        /// changed.
        /// </summary>
        public int CurrentProgress {
            get {
                return _progress;
            }
            set {
                _progress = value;
                OnActionProgressChanged?.Invoke(_progress);
            }
        }
        public string CurrentProgressDesc {
            get {
                return _progress_desc;
            }
        }
        public comm_client Client {
            get {
                return _Client;
            }
            // The callback is detached from the previous client and attached to the new one, so
            // only the current client's status changes reach Mode_CommClientStatusChanged.
            // Assigning the same client again removes and re-adds the handler, which leaves a
            // single subscription. Assigning null just detaches the old client.
            set {
                comm_client tmp_Client = _Client;
                comm_client NewValue = value;
                if (tmp_Client != null) {
                    tmp_Client.CommClientStatusChangedDelegate -= new comm_client.CommClientStatusChanged(Mode_CommClientStatusChanged);
                }
                if (NewValue != null) {
                    NewValue.CommClientStatusChangedDelegate += new comm_client.CommClientStatusChanged(Mode_CommClientStatusChanged);
                }
                _Client = NewValue;
            }
        }
    }
}
