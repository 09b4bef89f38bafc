/*
 * Handles the end of each background request, and defines the worker type, argument types and
 * delegates the request manager uses. ReloadWorker prepares the shared worker for a new request by
 * swapping in its DoWork handler and raising OnStartAction. When the worker finishes,
 * Worker_RunWorkerCompleted reads which request ran from the worker's DoWorkHandler field and
 * routes a failure to the action launcher or to OnEventOccured. On success it calls the completion
 * method for that request type, raises OnEndAction and lets the launcher move to its next action.
 * ReqMngrWorker adds a polled Ready flag so one thread can wait until another calls Release.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.Reflection;
using CommClassLib.IEC61850;
using CommClassLib.IEC61850.DataTypes;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region Worker
        /// <summary>
        /// Completion path for every request. DoWorkHandler is copied and then cleared to NONE, so
        /// from here on the type that just ran is known only through backupType.
        /// </summary>
        private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ReqMngrWorker tmpWorker = sender as ReqMngrWorker;
            t_req_worker_handler_type backupType = tmpWorker.DoWorkHandler;
            tmpWorker.DoWorkHandler = t_req_worker_handler_type.NONE;

            // A worker that is busy again gets no processing for this completion, though its
            // DoWorkHandler has already been reset to NONE.
            if (tmpWorker.IsBusy)
            {
            }
            else if (e.Error != null)
            {
                // An exception in the DoWork handler counts as a failed action only while the
                // launcher runs a sequence. A standalone request that throws raises no event here.
                if (Launcher.isEnabled)
                    Launcher.ActionError();
            }
            else if (e.Cancelled)
            {
                // A cancelled run is handled the same way as an error.
                if (Launcher.isEnabled)
                    Launcher.ActionError();

            }
            else
            {
                // A DoWork handler reports failure by setting Result to false. Any other result,
                // including null or a non-bool value, is treated as success.
                if (e.Result != null && e.Result.GetType() == typeof(bool))
                {
                    if ((bool)e.Result == false)
                    {
                        if (Launcher.isEnabled)
                            Launcher.ActionError();
                        else
                        {
                            if (OnEventOccured != null)
                                OnEventOccured(t_ReqManagerMssg.action_err);
                        }
                        // A failure leaves here, so neither the per-type handler, OnEndAction nor
                        // ActionEndProcessing runs. The launcher continues only through
                        // ActionError's retry or its OnError.
                        return;
                    }
                }

                // On success, the worker's ReqHolder goes to the completion method that matches
                // the request type. Several types share one method; for example, the four settings
                // and HWRP reads all go to SettingsFromDevSet. Types with a bare break, and types
                // not listed, get no per-type step but still reach OnEndAction and the launcher
                // below.
                switch (backupType)
                {
                    case t_req_worker_handler_type.COMM_MX_GET:
                        {
                            CommMxFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.ERM_DEV_TEST_INIT:
                        {
                            DevConfirmTestInit(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE:
                        {
                            ERMDevEventTestStartWriteCmplt(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_OK_WRITE:
                        {
                            ERMDevEventTestEndOkWriteCmplt(tmpWorker.ReqHolder);
                            break;
                        }
                    // A failed end-of-test write has no completion step of its own.
                    case t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE:
                        {
                            break;
                        }
                    case t_req_worker_handler_type.MX_REACTION_GET:
                        {
                            MxReactionFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET:
                        {
                            CbntNtwrkSpecFromDevSet(tmpWorker.ReqHolder);

                            break;
                        }
                    case t_req_worker_handler_type.DEV_INFO_READ:
                        {
                            InfoFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.READ_BLOCK_PROPERTIES:
                    case t_req_worker_handler_type.READ_ALL_BLOCK_PROPERTIES:
                        {
                            PropertiesFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_SETTINGS_READ:
                    case t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ:
                    case t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ:
                    case t_req_worker_handler_type.DEV_HWRP_READ:
                        {
                            SettingsFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_FIRMWARE_VER_READ:
                    case t_req_worker_handler_type.ALL_DEV_FIRMWARE_VER_READ:
                        {
                            FirmwareVerFromDevRead(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ:
                    case t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ:
                        {
                            HardwareVerFromDevRead(tmpWorker.ReqHolder);
                            break;
                        }
                    // Both settings writes finish in a method separate from the one used for
                    // settings reads.
                    case t_req_worker_handler_type.DEV_SETTINGS_SET:
                    case t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET:
                        {
                            SettingsFromDevReadAfterSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_IEC_SETTINGS_READ:
                        {
                            IEC101FromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_CLOCK_READ:
                        {
                            ClockFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_SESSION_INFO_READ:
                        {
                            LoginListFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ:
                        {
                            SupportedLinkVerReaded(tmpWorker.ReqHolder);
                            break;
                        }
                    // Both struct-version requests call a completion method that takes no holder.
                    case t_req_worker_handler_type.VERSION_STRUCT_GET:
                    case t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL:
                        {
                            SupportedStructsVerReaded();
                            break;
                        }
                    case t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE:
                        {
                            LoginInfoWrited2Device(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET:
                        {
                            CommonCbntNtwrkContextFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_GET_LOGS_FROM_DEV:
                        {
                            LogsFromDevGet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_INDILIST_READ:
                        {
                            IndiLstFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    // Sending a processing command is followed by the same state update as a plain
                    // state read.
                    case t_req_worker_handler_type.DEV_RX_CMD_PROCESS_COMMAND_SEND:
                    case t_req_worker_handler_type.DEV_STATE_READ:
                        {
                            DevStateFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_STATE_ADVANCED_READ:
                    case t_req_worker_handler_type.DEV_ALL_STATE_ADVANCED_READ:
                        {
                            DevAllStateAdvancedFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_FRAM_READ:
                        {
                            DevFRAMReaded(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_PWR_STATE_READ:
                        {
                            DevPWRStateRead(tmpWorker.ReqHolder);
                            break;
                        }

                    case t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT:
                        {
                            BackUpEnd(tmpWorker.ReqHolder);
                            break;
                        }
                    // Events read from one device or from all devices share one update step.
                    case t_req_worker_handler_type.DEV_GET_EVENTS:
                    case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL:
                        {
                            EventsFromCbntUpdate(tmpWorker.ReqHolder);
                        }
                        break;
                    // The IEC 61850 and converter cases only ask view_manager to refresh a view.
                    // Some cases use NeedRefreshView and others RefreshViewDelegate.
                    case t_req_worker_handler_type.IEC_61850_SETTINGS_RD:
                        {
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                            break;
                        }
                    case t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET:
                        {
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs);
                            break;
                        }
                    case t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET:
                        {
                            RxTxTempValueFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET:
                        {
                            RxTx_TxI_ShiftDeltaOnDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET:
                        {
                            RxTx_TxQ_ShiftDeltaOnDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET:
                        {
                            RxTx_TxI_ShiftValueFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET:
                        {
                            RxTx_TxQ_ShiftValueFromDevSet(tmpWorker.ReqHolder);
                            break;
                        }
                    case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RD:
                        {
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                            break;
                        }
                    case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_WR:
                        {
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_settings_wr);
                            break;
                        }
                    case t_req_worker_handler_type.DEV_FW_INFO_READ:
                        {
                            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                            break;
                        }
                    case t_req_worker_handler_type.IEC_61850_SUB_CMD_GET:
                        {
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_read_subs_cmd);
                            break;
                        }
                    case t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND:
                        {
                            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                            break;
                        }

                    #region Неиспользуемые

                    // These listed types have no completion step of their own, like any type
                    // absent from the switch.
                    case t_req_worker_handler_type.KEY_STATE_GET: break;
                    case t_req_worker_handler_type.DEV_2_PC_TRANSL_TEST: break;
                    case t_req_worker_handler_type.DEV_PSSWRD_CHANGE: break;
                    case t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET: break;
                    case t_req_worker_handler_type.DEV_FW_VERIFY_BY_STRING: break;
                    case t_req_worker_handler_type.DEV_FW_VERIFY: break;
                    case t_req_worker_handler_type.DEV_FW_WRITE: break;
                    case t_req_worker_handler_type.DEV_FW_INFO_ERASE: break;
                    case t_req_worker_handler_type.COMM_MX_FROM_ALL_GET: break;
                    case t_req_worker_handler_type.COMM_MX_SET: break;
                    case t_req_worker_handler_type.COMM_MX_FOR_ALL_SET: break;
                    case t_req_worker_handler_type.COMM_MX_ALL_FOR_ALL_SET: break;
                    case t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE: break;
                    case t_req_worker_handler_type.DEV_INFO_WRITE: break;
                    case t_req_worker_handler_type.DEV_INFO_CLEAR: break;
                    case t_req_worker_handler_type.DEV_INDILIST_FROM_ALL_READ: break;
                    case t_req_worker_handler_type.DEV_RESET_SETTINGS: break;
                    case t_req_worker_handler_type.SUSPEND_ALL: break;
                    case t_req_worker_handler_type.PUT_ON_OPERATE_MODE_ALL: break;
                    case t_req_worker_handler_type.DEV_CLOSE_SESSION: break;
                    case t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION: break;
                    case t_req_worker_handler_type.IEC_61850_SUBSCR_WR: break;
                    case t_req_worker_handler_type.IEC_61850_SETTINGS_WR: break;
                    case t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN: break;
                    case t_req_worker_handler_type.CONVERTER_101_104_SETTINGS_RESTORE: break;
                    case t_req_worker_handler_type.CONVERTER_101_104_GET_LOG: break;
                    case t_req_worker_handler_type.CONVERTER_101_104_CLEAR_LOG: break;
                    case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_ALL_DATE_REJECT: break;
                    case t_req_worker_handler_type.DEV_GET_EVENTS_FROM_DEV_DATE_REJECT: break;
                    case t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE: break;
                    case t_req_worker_handler_type.DEV_HWRP_WRITE: break;
                    case t_req_worker_handler_type.WRITE_TEST: break;

                        #endregion Неиспользуемые
                }

                // OnEndAction gets the request type that actually ran, not NONE, because
                // backupType was saved before the field was cleared.
                if (OnEndAction != null)
                    OnEndAction(tmpWorker.ReqHolder, backupType);

                // The launcher sequence continues last, after the per-type handler and
                // OnEndAction, so both see the results before the next queued action starts.
                if (Launcher.isEnabled)
                    Launcher.ActionEndProcessing();

            }
        }

        /// <summary>
        /// Prepares the shared Worker for the next request but does not start it. ReqHolder and
        /// DoWorkHandler should already be set on Worker, because OnStartAction reports them.
        /// </summary>
        private void ReloadWorker(DoWorkEventHandler _do_work_hndlr)
        {
            // A cancelled run is routed to ActionError in the completion handler when the launcher
            // is enabled.
            Worker.WorkerSupportsCancellation = true;
            Worker.WorkerReportsProgress = true;

            // The progress and completion handlers are kept in fields and attached only once. The
            // null checks stop repeated reloads from adding them again, which would run
            // Worker_RunWorkerCompleted several times per request.
            if (req_worker_progress_changed == null)
            {
                req_worker_progress_changed = new ProgressChangedEventHandler(progress_changed);
                Worker.ProgressChanged += req_worker_progress_changed;
            }

            if (req_worker_completed == null)
            {
                req_worker_completed = new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                Worker.RunWorkerCompleted += req_worker_completed;
            }

            // DoWork, by contrast, is swapped each time: the previous handler is detached before
            // the new one is attached, so only the newest request body is attached.
            if (req_worker_do_work_handler != null)
                Worker.DoWork -= req_worker_do_work_handler;

            req_worker_do_work_handler = _do_work_hndlr;
            Worker.DoWork += req_worker_do_work_handler;

            // Progress starts from zero for each request.
            CurrentProgress = 0;

            // Lost devices are reset only for a standalone request. Within a launcher sequence,
            // the lost set carries over from one action to the next.
            if (!Launcher.isEnabled)
                device.LostDevices.UnlostAll();

            if (OnStartAction != null)
                OnStartAction(Worker.ReqHolder, Worker.DoWorkHandler);
        }

        /// <summary>
        /// BackgroundWorker that also records which request it runs (DoWorkHandler) and for which
        /// holder (ReqHolder), both read back by Worker_RunWorkerCompleted. It also offers a polled
        /// wait that another thread ends by calling Release.
        /// </summary>
        public class ReqMngrWorker : BackgroundWorker
        {
            public t_request_manager_req_holder_type ReqHolder = t_request_manager_req_holder_type.NONE;
            public t_req_worker_handler_type DoWorkHandler;

            /// <summary>
            /// Polling step, in milliseconds, used by both WaitOne overloads.
            /// </summary>
            private const int defsleeptime_ms = 5;
            private int sleeptime;

            public ReqMngrWorker()
            {
                sleeptime = defsleeptime_ms;
            }

            private object _locker = new object();

            public void Release()
            {
                Ready = true;
            }
            /// <summary>
            /// WaitOne clears this flag on entry and Release sets it. A Release made before WaitOne
            /// starts is therefore overwritten and does not end the wait.
            /// </summary>
            public bool Ready
            {
                get;
                set;
            }

            /// <summary>
            /// Waits with no limit: it sleeps one step, then keeps polling every step until Release
            /// is called from elsewhere.
            /// </summary>
            public void WaitOne()
            {
                Ready = false;
                Thread.Sleep(sleeptime);
                while (Ready != true)
                    Thread.Sleep(sleeptime);

            }
            /// <summary>
            /// Waits until Release or until the budget runs out, whichever comes first. Example
            /// with ms2wait 12: three sleeps of 5 ms bring the budget to 7, 2 and then -3, after
            /// which the method calls Release on itself and the loop ends after about 15 ms. A zero
            /// or negative budget returns at once without sleeping. A timeout ends with Ready true,
            /// just as a real release does.
            /// </summary>
            public void WaitOne(int ms2wait)
            {

                Ready = false;

                while (Ready != true)
                {
                    if (ms2wait > 0)
                    {
                        Thread.Sleep(sleeptime);
                        ms2wait -= sleeptime;
                    }
                    else
                    {
                        Release();
                    }
                }
            }
        }

        /// <summary>
        /// Its signature matches the arguments OnStartAction and OnEndAction are raised with: the
        /// holder and the request type.
        /// </summary>
        public delegate void ReqManagerActionProcessEv(t_request_manager_req_holder_type holder, t_req_worker_handler_type _action_type);
        public delegate void LaucnherAfterActionDelegate();
        public delegate void OnActionProgressChangedEv(int _percent);

        /// <summary>
        /// Takes a t_ReqManagerMssg, the kind of value the completion handler passes to
        /// OnEventOccured.
        /// </summary>
        public delegate void OnEventOccuredEv(t_ReqManagerMssg _err);
        public delegate void OnEndFWUpdateProcessMessageEv(string _msg);

        /// <summary>
        /// Per-device counters of a transfer test. Because this is a struct, an element read from a
        /// List is a copy: a changed copy has to be stored back, and a field of list[i] cannot be
        /// assigned directly.
        /// </summary>
        public struct t_TranslTestResults
        {
            public UInt32 Device;
            public UInt32 BytesSended;
            public UInt32 BytesReceived;
            public UInt32 WriteTranslations;
            public UInt32 WriteTranslationsPrev;
            public UInt32 ReadTranslations;
            public UInt32 ReadTranslationsPrev;
            public UInt32 ReadTranslationsIn_1Sec;
            public UInt32 WriteTranslationsIn_1Sec;

            public UInt32 WrongAnsweredWriteRequests;
            public UInt32 WrongAnsweredReadRequests;
            public UInt32 ReqManagerNonAnswerRepeat;

            public float ReadTranslAverageTime;
            public float WriteTranslAverageTime;
            public TimeSpan TotalReadTranslTime;
            public TimeSpan TotalWriteTranslTime;

            public DateTime StartCurrTranslTime;
            public DateTime EndCurrTranslTime;

            public DateTime LastTranslSpeedMeasureTimeStampTX;
            public DateTime LastTranslSpeedMeasureTimeStampRX;
            public TimeSpan LastTranslSpeedMeasureTimeTX;
            public TimeSpan LastTranslSpeedMeasureTimeRX;
            public UInt32 LastTranslSpeedMeasureBytesSended;
            public UInt32 LastTranslSpeedMeasureBytesReceived;
            public float AverageWriteSpeed;
            public float AverageReadSpeed;
            public UInt32 BytesToSendPerDev;
        }
        /// <summary>
        /// Callback types for the per-request completion steps. Most take only the holder the
        /// request ran for; OnFrom2DeviceReqTranslTestStateChanged also gets the test results, and
        /// OnFrom2deviceReqStructVersionsRead takes nothing.
        /// </summary>
        public delegate void OnFrom2deviceReqReadIndiLst(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqClockSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqEventsUpdate(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceBackupEnd(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqCbntNtwrkSpecSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqConfirmTestInit(t_request_manager_req_holder_type holder);

        public delegate void ReqManOnError(t_comm_client_errors _error);

        public delegate void OnFrom2DevSupportedLinkVerReaded(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqMxReactionSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqCommMxSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqInfoSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqTranslTestStateChanged(t_request_manager_req_holder_type holder, List<t_TranslTestResults> result);
        public delegate void OnFrom2deviceReqDevStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevAllAdvancedStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevFRAMRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqDevPWRStateRead(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqERMDevEventTestStartWriteCmplt(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqERMDevEventTestEndOkWriteCmplt(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqHardwareVerReadDelegate(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqFirmwareVerReadDelegate(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqPropertiesSet(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqSettingsSet(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqIEC101SettingsSet(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqSettingsReadAfterSet(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2deviceReqStructVersionsRead();

        public delegate void OnFrom2deviceReqReadLogs(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqLoginListSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqLoginInfoWrited(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2deviceReqReadCommonContext(t_request_manager_req_holder_type holder);

        public delegate void OnFrom2DeviceReqRxTxTempValueSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxI_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxI_ShiftValueSet(t_request_manager_req_holder_type holder);
        public delegate void OnFrom2DeviceReqRxTx_TxQ_ShiftValueSet(t_request_manager_req_holder_type holder);

        public delegate void OnClientStatusChangedEv(t_status _status);

        #endregion Worker

        /// <summary>
        /// Erase arguments: the target device address plus separate address and size arrays.
        /// </summary>
        private class _fw_erase_args
        {
            public byte _dev;
            public UInt32[] Addr;
            public UInt32[] Size;
            public _fw_erase_args(byte _to_dev, UInt32[] _Addr, UInt32[] _Size)
            {
                _dev = _to_dev;
                Addr = _Addr; Size = _Size;
            }
        }
        /// <summary>
        /// Because this is a struct, copying it copies only the _addr_lst reference, so all copies
        /// share and change one list.
        /// </summary>
        private struct transl_test_worker_arg
        {
            public List<byte> _addr_lst
            {
                get;
                set;
            }
            public UInt32 _bytes
            {
                get;
                set;
            }
        }

        private struct AddrBoolStruct
        {
            public byte _addr;
            public bool _value;
            public byte _jrn_num;
        }

        private struct DevInfoWriteParams
        {
            public byte to_device;
            public bool spec_need_block;
        }

        /// <summary>
        /// States with fixed numbers 0 to 3, which keep their values when cast to int.
        /// </summary>
        public enum t_mode
        {
            init = 0,
            ready = 1,
            error = 2,
            processing = 3
        };    //последнем состоянии компонент может находиться при выполнении (read, write, test)
        private struct t_fw_read_args { public UInt32 ReadAddr, ReadSize; }


        private struct t_fw_erase_args
        {
            public UInt32[] Addr;
            public UInt32[] Size;
        }
        private struct WriteCmdTestArgs
        {
            public byte _to_device;
            public UInt32[] _active_cmds;
            public bool _need_put_to_operate;
        }

        private struct iec61850_command_worker_arg
        {
            public byte Device;
            public UInt16 Command;
            public UInt16 Param;
        }

        private struct iec61850subscription_arg
        {
            public t_subsTable table;
            public byte dev_addr;
        }

        private struct one_dev_settings_param
        {
            public byte _to_device;
            public bool need_suspend;
        }

        private struct t_FRAM_read_req_struct
        {
            public UInt32 fram_read_addr;
            public UInt32 fram_read_length;
        }

        /// <summary>
        /// Named repeat counts, 2 and 0; the number is obtained by casting to int.
        /// </summary>
        private enum t_req_repeat_count
        {
            t_repeat_count_normal = 2,
            t_repeat_count_zero = 0
        }

        /// <summary>
        /// Named timeout values; as with the other enums here, the number itself is what a cast to
        /// int yields.
        /// </summary>
        private enum t_req_timeouts
        {
            t_normal = 3500,
            t_erase_firmware = 5000,
            t_test = 300
        }

        /// <summary>
        /// Public, unlike the other enums here, so code outside this class can refer to these two
        /// delays.
        /// </summary>
        public enum t_req_delay
        {
            t_delay_mstr_storage_settings = 400,
            t_delay_mstr_storage_comm_mx = 1600
        }

        private struct test_mode_worker_arg
        {
            public byte Mode;
            public byte Device;
            public bool Read;
        }

        /// <summary>
        /// Marks whether settings or HWRP data is meant, as 0 and 1.
        /// </summary>
        private enum were_from_hwrp_enum
        {
            settings = 0,
            hwrp = 1
        }

        private struct write61850Settings_arg
        {
            public List<Device_t.BI2_settings_types> types;
            public byte dev_addr;
        }
    }
}
