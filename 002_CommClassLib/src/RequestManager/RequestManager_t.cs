/*
 * Runs request and answer exchanges with devices through a single background Worker and the comm
 * client. Each worker-based public entry method starts work only when Worker is idle. It records a
 * handler type and request holder, hands its private routine to ReloadWorker, and starts the run
 * with an argument object. Each routine sends frames with the request helpers and calls
 * WaitForAnsw after each one, reporting progress as it goes.
 * Controller_61850_CommClientDevAnswerProcessing takes the client's latest answer and stores it in
 * answer_req, where routines read acknowledgement codes. It then dispatches the answer by section
 * or firmware command to processors that update device state, and finishes with AnswReceived and
 * Mode set to ready.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using CommClassLib.Bootload;
using CommClassLib.Comm_client;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.IEC61850.DataTypes;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using CommClassLib.ViewManager;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        #region Enums and params

        #region iec61850 write subs

        // настройки 
        private const ushort PC_PROTO_SETTINGS_WR_BEGIN = 0; // настройки записываются в первый раз
        /// <summary>
        /// These four values travel as the flag argument with each settings chunk in
        /// write_61850_settings. A structure that fits in one packet is sent once with ONE_PACKET.
        /// A larger one is sent as a BEGIN chunk, then zero or more IN_PROCESS chunks, then a
        /// closing END chunk.
        /// </summary>
        private const ushort PC_PROTO_SETTINGS_WR_ONE_PACKET = 1; // настройки записываются в первый раз, и влезают в один пакет
        private const ushort PC_PROTO_SETTINGS_WR_IN_PROCESS = 2; // настройки уже записываются не в первый раз
        private const ushort PC_PROTO_SETTINGS_WR_END = 255; // окончание 

        #endregion

        public DateTime RejectDate;
        public bool NeedRejectByDate = false;
        public bool EvRejected = false;

        private const ushort DONT_CLEAR_CBNT_NUM = 1;

        #endregion 

        #region Dekegi outgoing messages

        /// <summary>
        /// Public delegate fields that outside code assigns to receive results of device
        /// operations. Because they are plain fields rather than events, assigning one replaces
        /// whatever handler was there before.
        /// </summary>
        public OnFrom2DeviceBackupEnd OnFrom2DeviceBackupEndDelegate;
        public OnFrom2DeviceReqCommMxSet From2DeviceReqCommMxSetDelegate;
        public OnFrom2DeviceReqConfirmTestInit From2DeviceReqConfirmTestInitDelegate;
        public OnFrom2DeviceReqERMDevEventTestStartWriteCmplt From2DeviceReqERMDevEventTestStartWriteCmpltDelegate;
        public OnFrom2DeviceReqERMDevEventTestEndOkWriteCmplt From2DeviceReqERMDevEventTestEndOkWriteCmpltDelegate;
        public OnFrom2DeviceReqMxReactionSet From2DeviceReqMxReactionSetDelegate;
        public OnFrom2DeviceReqCbntNtwrkSpecSet From2DeviceReqCbntNtwrkSpecSetDelegate;
        public OnFrom2DeviceReqInfoSet From2DeviceReqInfoSetDelegate;
        public OnFrom2DeviceReqSettingsSet From2DeviceReqSettingsSetDelegate;
        public OnFrom2DeviceReqPropertiesSet From2DeviceReqPropertiesSetDelegate;
        public OnFrom2DeviceReqFirmwareVerReadDelegate From2DeviceReqFirmwareVerReadDelegate;
        /// <summary>
        /// Shares its delegate type with the firmware-version slot above, so one handler method
        /// signature fits both the firmware and the hardware version reads.
        /// </summary>
        public OnFrom2DeviceReqFirmwareVerReadDelegate From2DeviceReqHardwareVerReadDelegate;
        public OnFrom2DeviceReqSettingsReadAfterSet From2DeviceReqSettingsReadAfterSetDelegate;
        public OnFrom2DeviceReqIEC101SettingsSet From2DeviceReqIEC101SettingsSetDelegate;
        public OnFrom2DeviceReqClockSet From2DeviceReqClockSetDelegate;
        public OnFrom2DeviceReqLoginListSet From2DeviceReqLoginListSetDelegate;

        // transl
        public OnFrom2DeviceReqTranslTestStateChanged From2DeviceReqTranslTestStateChangedDelegate;

        // LOGIN
        public OnFrom2deviceReqLoginInfoWrited From2deviceReqLoginInfoWritedDelegate;

        // versions
        public OnFrom2deviceReqStructVersionsRead From2deviceReqStructVersionsDelegate;
        public OnFrom2DevSupportedLinkVerReaded From2DevSupportedLinkVerReaded;
        public OnFrom2DeviceReqEventsUpdate From2DeviceReqEventsUpdateDelegate;
      
        public OnFrom2deviceReqReadCommonContext From2deviceReadCommonContextDelegate;
        public OnFrom2deviceReqReadIndiLst From2deviceReqReadIndiLstDelegate;
        public OnFrom2deviceReqReadLogs From2deviceReqReadLogsDelegate;
        public OnFrom2deviceReqDevStateRead From2deviceReqDevStateReadDelegate;
        public OnFrom2deviceReqDevAllAdvancedStateRead From2deviceReqDevAllAdvancedStateReadDelegate;
        public OnFrom2deviceReqDevFRAMRead From2deviceReqDevFRAMReadDelegate; // FRAM BASE
        public OnFrom2deviceReqDevPWRStateRead From2deviceReqDevPWRStateReadDelegate;

        public OnFrom2DeviceReqRxTxTempValueSet From2DeviceReqRxTxTempValueSetDelegate;
        public OnFrom2DeviceReqRxTx_TxI_ShiftValueSet From2DeviceReqRxTx_TxI_ShiftValueSetDelegate;
        public OnFrom2DeviceReqRxTx_TxI_ShiftDeltaOnDevSet From2DeviceReqRxTx_TxI_ShiftDeltaOnDevSetDelegate;
        public OnFrom2DeviceReqRxTx_TxQ_ShiftValueSet From2DeviceReqRxTx_TxQ_ShiftValueSetDelegate;
        public OnFrom2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSet From2DeviceReqRxTx_TxQ_ShiftDeltaOnDevSetDelegate;

        #endregion

        #region Private fields

        private const int DefDelayBetweenInstallActions = 500;

        private CommClassLib.Utils.t_request_manager_req_holder_type _fw_process_holder;
        private byte _fw_process_addr;
        private FirmwareContainer _fw_process_container;

        /// <summary>
        /// Holder of the request that started the current Launcher run; OnStart61850ContextRead
        /// replaces it just before restarting Launcher.
        /// </summary>
        private CommClassLib.Utils.t_request_manager_req_holder_type _launcher_req_holder;

        private static RequestManager_t instance;

        // link status
        private t_status _LinkStatus;

        // worker progress
        private int _progress;

        // worker progress desc
        public string _progress_desc;

        // comm client 
        protected Comm_client.comm_client _Client;

        // TRansl tests results
        private List<t_TranslTestResults> transl_test_results;

        #endregion

        #region Public Fields

        public Log ModuleLog;

        // последний запрос был в current_req_id - отображаем его в логе 
        private byte current_req_id;

        /// <summary>
        /// The outgoing frame. The firmware GET_ADDRESS answer branch decodes this frame's data to
        /// learn which flash address the answer belongs to, so it must still hold the matching
        /// request when that answer arrives.
        /// </summary>
        public comm_client.pc2device_frame current_req;
        /// <summary>
        /// Overwritten by the incoming handler with every answer fetched from the client. Worker
        /// routines compare its param against the write acknowledgement codes right after
        /// WaitForAnsw returns.
        /// </summary>
        public comm_client.pc2device_frame answer_req;

        /* Call-показыватель */
        public ReqManOnError ReqManOnErrorDelegate;


        /* Объект синхронизации отправки запросов */
        private ReqManagerSemaphore ReqSemaphore = new ReqManagerSemaphore();
        /// <summary>
        /// Alternative to the Worker for reading many items; OnStart61850ContextRead stops it,
        /// clears it and starts it again.
        /// </summary>
        public ActionLauncher Launcher = new ActionLauncher();

        #endregion

        #region Properties

        #region Mode

        /// <summary>
        /// Backing field for Mode; the incoming handler sets Mode to ready after processing each
        /// frame whose Checked flag is set.
        /// </summary>
        private t_mode _Mode;

        #endregion

        #region Connection

        private t_ConnectionStat _Connection;

        #endregion

        public ConnectionInfo ConnectionInfo = new ConnectionInfo();
        public ConnectionInfo PrevConnectionInfo = new ConnectionInfo();

        // флаг запуска Init()
        private bool IsInitRunning;

        // флаг запуска Deinit()
        private bool IsDeinitRunning;

        #region Autoconnection

        private bool _Autoconnection;

        private System.Threading.Timer AutoconnectionTimer;

        #endregion

        #endregion

        #region 61850 actions
        #region 61850 write subscribe

        /// <summary>
        /// Entry methods follow one pattern. If Worker is idle, the method stores the handler type
        /// and holder, gives ReloadWorker the routine to run, and starts that routine with an
        /// argument. Here the handler type matches the attribute, and the routine receives an
        /// iec61850subscription_arg carrying the table and device address.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUBSCR_WR)]
        public void WriteSubscribeInfo(CommClassLib.Utils.t_request_manager_req_holder_type _holder,
            t_subsTable _table, byte _dev_addr)
        {
            // When another operation holds the worker, the call returns without doing anything or
            // queueing, and no error is raised.
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUBSCR_WR;
                Worker.ReqHolder = _holder;
                // The routine is handed to ReloadWorker before RunWorkerAsync, so the argument
                // built below reaches write_subscribe_info rather than the routine of an earlier
                // run.
                ReloadWorker(write_subscribe_info);
                iec61850subscription_arg _iec61850Subscription = new iec61850subscription_arg();
                _iec61850Subscription.dev_addr = _dev_addr;
                _iec61850Subscription.table = _table;
                Worker.RunWorkerAsync(_iec61850Subscription);
            }
        }

        /// <summary>
        /// Three-stage sequence driven by _stage. Stage 0 switches the device into subscription
        /// write mode and needs WR_ACK_BEGIN back. Stage 1 streams the serialized table in packets.
        /// Stage 2 leaves write mode and then asks the device to reload subscriptions. e.Result
        /// becomes true only when both stage 2 answers carry WR_ACK_END. If cancellation stops the
        /// loop early, e.Result keeps its default null.
        /// </summary>
        private void write_subscribe_info(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.GetType() == typeof(iec61850subscription_arg))
            {
                var iec61850sub = (iec61850subscription_arg)e.Argument;
                var dev_addr = iec61850sub.dev_addr;
                // The subscription table is serialized to raw bytes once. Stage 1 then slices
                // packets out of this array by _offset.
                var _strct_bytes = CommClassLib.Utils.CommonUtils.MarshallStructToArray(iec61850sub.table);

                int _stage = 0;
                int _offset = 0; // смещение на отправку в устройство в байтах
                int PacketNumber = 0; // счетчик пакетов в текущем цикле отправки данных 
                int NumOfPackets = 0;

                //  отправить байты из массива
                int _count = 0; // сколько байт отправляем в устройство в текущем пакете (изменяется)
                int _progress = 0; // текущий прогресс в процентах

                // последний пакет
                bool LastPacket = false;
                                 
                // цикл выполняется пока не отправятся все данные
                while ((Worker.CancellationPending == false) && (_stage < 3))
                {
                    switch (_stage)
                    {
                        case 0: // перевод устройства в режим Записи 
                            command_req(dev_addr, (ushort)CommandsEnum.COMMAND_61850_SUBSCRIPT_ENTER_WR, 0);
                            WaitForAnsw();
                            // получили ответ и можем начинать записывать
                            if (answer_req.param == (ushort)ClientProtoParamsEnum.PC_PROTO_PARAM_WR_ACK_BEGIN)
                            {
                                _stage++;
                                // считаем кол-во пакетов в последует цикле отправки данных
                                NumOfPackets = _strct_bytes.Length / DEVICE_61850_SUBCRIPTIONS_PACKAGE_SIZE;
                                // считаем сколько байт останется относится отправки данных про подписки
                                if ((_strct_bytes.Length % DEVICE_61850_SUBCRIPTIONS_PACKAGE_SIZE) > 0)
                                {
                                    // Rounds the packet count up when a partial packet remains.
                                    // For example, a 1000-byte table with a package size of 256
                                    // gives 1000 / 256 = 3 with remainder 232, so NumOfPackets
                                    // becomes 4.
                                    NumOfPackets++;
                                }
                            }
                            else // не подходящее состояние устройства 
                            {
                                // Any answer other than WR_ACK_BEGIN moves _stage to STAGE_ERR
                                // with a false result, so no data packets are sent.
                                _stage = (int)COMMMANDS_61850_WR_SUBSCR_STATUS_STAGE.STAGE_ERR; // не подходящее состояние устройства 
                                e.Result = false;
                            }
                            break;

                        case 1: // собственно запись данных
                                // пока есть данные еще не отправленные в устройство
                            {
                                // Each pass sends one packet while unsent bytes remain. With 1000
                                // bytes and a 256-byte package size, the packets start at offsets
                                // 0, 256 and 512 with 256 bytes each, and at offset 768 the
                                // remaining 232 bytes go as the last packet. Progress is taken
                                // before sending, giving 0, 25, 51 and 76 percent.
                                if (_offset < _strct_bytes.Length)
                                {
                                    // высчитаем прогресс 
                                    _progress = (int)(((float)_offset / (float)_strct_bytes.Length) * 100);

                                    // вычисляем сколько нужно отправить байт
                                    if (_strct_bytes.Length > (_offset + DEVICE_61850_SUBCRIPTIONS_PACKAGE_SIZE))
                                    {
                                        _count = DEVICE_61850_SUBCRIPTIONS_PACKAGE_SIZE;
                                        LastPacket = false;
                                    }
                                    else
                                    {
                                        // The test above is a strict greater-than, so a remainder
                                        // exactly equal to the package size also lands here and is
                                        // sent as the last packet.
                                        _count = _strct_bytes.Length - _offset;
                                        LastPacket = true; // последний пакет
                                    }
                                    // репорт прогресса
                                    Worker.ReportProgress(_progress);
                                    byte[] _transfer_bytes = new byte[_count];
                                    Array.Copy(_strct_bytes, _offset, _transfer_bytes, 0, _count);

                                    // отправка пакета
                                    write_61850_subscr_req(dev_addr, _transfer_bytes, PacketNumber, NumOfPackets);

                                    // Offset and packet number advance before waiting. Each
                                    // chunk's answer is only awaited, not examined; success is
                                    // decided by the acknowledgements in stages 0 and 2.
                                    _offset += _count;
                                    PacketNumber++;
                                    WaitForAnsw();
                                }
                                else // все байты отправлены
                                {
                                    _stage++;
                                }
                            }
                            break;

                        case 2: // вывод из режима настроек
                            // The reload command is sent only after leaving write mode has been
                            // acknowledged. Both answers must carry WR_ACK_END for a true result,
                            // and either way _stage is moved to STAGE_ERR to finish.
                            command_req(dev_addr, (ushort)CommandsEnum.COMMAND_61850_SUBSCRIPT_LEAVE_WR, 0);
                            WaitForAnsw();
                            if (answer_req.param == (ushort)ClientProtoParamsEnum.PC_PROTO_PARAM_WR_ACK_END)
                            {
                                command_req(dev_addr, (ushort)CommandsEnum.COMMAND_61850_RELOAD_SUBS, 0);
                                WaitForAnsw();
                                if (answer_req.param == (ushort)ClientProtoParamsEnum.PC_PROTO_PARAM_WR_ACK_END)
                                {
                                    e.Result = true;
                                }
                                else
                                {
                                    e.Result = false;
                                }
                            }
                            else // устройство не перешло из режима настроек
                            {
                                e.Result = false;
                            }
                            _stage = (int)COMMMANDS_61850_WR_SUBSCR_STATUS_STAGE.STAGE_ERR; // закончили
                            break;
                    }
                } // цикл while
                // Reported after the loop whatever the outcome, so progress reaches 100 on
                // success, on a rejected stage and after cancellation alike.
                _progress = 100;
                Worker.ReportProgress(_progress);
            }
            else // неверный аргумент 
            {
                // An argument of any other type produces a false result without contacting the
                // device.
                e.Result = false;
            }
        }
        #endregion

        #region 61850 Write

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SETTINGS_WR)]
        public void Write61850Settings(CommClassLib.Utils.t_request_manager_req_holder_type _holder, List<Device_t.BI2_settings_types> _types, byte _dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SETTINGS_WR;
                Worker.ReqHolder = _holder;
                ReloadWorker(write_61850_settings);
                write61850Settings_arg _w61850ArgSettings = new write61850Settings_arg();
                _w61850ArgSettings.types = _types;
                _w61850ArgSettings.dev_addr = _dev_addr;
                Worker.RunWorkerAsync(_w61850ArgSettings);
            }
        }

        /// <summary>
        /// Writes each requested settings type in list order. It picks the matching member of
        /// device.Settings_61850, serializes it and sends it in chunks, flagging each chunk as a
        /// single packet or as the begin, middle or end of a multi-packet transfer. The answers are
        /// awaited but not inspected, and e.Result is never assigned here.
        /// </summary>
        private void write_61850_settings(object sender, DoWorkEventArgs e)
        {
            int _progress = 0;
            if (e.Argument.GetType() == typeof(write61850Settings_arg))
            {
                if (e.Argument != null)
                {
                    var w61850Req = (write61850Settings_arg)e.Argument;
                    var _types = w61850Req.types;
                    byte _dev_addr = w61850Req.dev_addr;

                    for (ushort i = 0; i < _types.Count; i++)
                    {
                        object _settings = null;
                        int _offset = 0;
                        // Maps each settings type to its source object; a type without a case
                        // leaves _settings null and is skipped without sending anything.
                        switch (_types[i])
                        {
                            case Device_t.BI2_settings_types.SETTINGS_TYPE_COMMON_IEC61850:
                                _settings = (object)device.Settings_61850.common;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_NETWORK:
                                _settings = (object)device.Settings_61850.network;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_NTP:
                                _settings = (object)device.Settings_61850.ntp;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_CONFIG:
                                // config, publisher, reports and comtrade_settings are obtained
                                // through Get(), the rest are taken as the member value itself.
                                // Either way, the result is what MarshallStructToArray serializes
                                // below.
                                _settings = (object)device.Settings_61850.config.Get();
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_PUB_IEC61850:
                                _settings = (object)device.Settings_61850.publisher.Get();
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_KEYS_STATE:
                                _settings = (object)device.Settings_61850.keys_state;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_RCB_IEC61850:
                                _settings = (object)device.Settings_61850.reports.Get();
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_COMTRADE:
                                _settings = (object)device.Settings_61850.comtrade_settings.Get();
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC101:
                                _settings = (object)device.Settings_61850.slave60870_101;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_RS485:
                                _settings = (object)device.Settings_61850.rs485;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_IEC104:
                                _settings = (object)device.Settings_61850.slave60870_104;
                                break;

                            case Device_t.BI2_settings_types.SETTINGS_TYPE_DEVICE_SPEC:
                                _settings = (object)device.Settings_61850.spec;
                                break;
                        }
                        if (_settings != null)
                        {
                            var _strct_bytes = CommClassLib.Utils.CommonUtils.MarshallStructToArray(_settings);
                            ushort _flags = 0;
                            // _offset starts at 0 for every type, because it is declared inside
                            // the for loop. Once cancellation is pending, this loop is skipped for
                            // the current type and for every remaining type, though the outer loop
                            // still walks the list.
                            while ((Worker.CancellationPending == false) && (_offset < _strct_bytes.Length))
                            {
                                int _count = 0;  // сколько байт отправляем в устройство в текущем пакете (изменяется) 
                                // Flag choice, traced with a 256-byte package size. A 200-byte or
                                // exactly 256-byte structure goes once with ONE_PACKET. A 600-byte
                                // one goes as offset 0 BEGIN 256 bytes, then offset 256 IN_PROCESS
                                // 256 bytes because 600 > 512, then offset 512 END 88 bytes
                                // because 600 is not greater than 768.
                                if (_strct_bytes.Length <= DEVICE_61850_SETTINGS_PACKAGE_SIZE)
                                {
                                    _flags = PC_PROTO_SETTINGS_WR_ONE_PACKET;
                                    _count = _strct_bytes.Length;
                                }
                                else
                                {
                                    if (_offset == 0) // впервые записываем
                                    {
                                        _flags = PC_PROTO_SETTINGS_WR_BEGIN;
                                        _count = DEVICE_61850_SETTINGS_PACKAGE_SIZE;
                                    }
                                    else
                                    {
                                        if ((_strct_bytes.Length > _offset + DEVICE_61850_SETTINGS_PACKAGE_SIZE)) // многопакетная передача до конца еще 
                                        {
                                            _count = DEVICE_61850_SETTINGS_PACKAGE_SIZE;
                                            _flags = PC_PROTO_SETTINGS_WR_IN_PROCESS;
                                        }
                                        else
                                        {
                                            _count = _strct_bytes.Length - _offset;
                                            _flags = PC_PROTO_SETTINGS_WR_END;
                                        }
                                    }
                                }

                                // высчитаем прогресс
                                _progress = (int)(((float)_offset / (float)_strct_bytes.Length) * 100);

                                // репорт прогресса
                                Worker.ReportProgress(_progress);

                                // Progress is the share already sent of the current type only, so
                                // with several types it restarts near 0 for each. The final 100 is
                                // reported after all types.
                                byte[] _transfer_bytes = new byte[_count];
                                Array.Copy(_strct_bytes, _offset, _transfer_bytes, 0, _count);

                                // The settings type's enum value is passed as the type argument
                                // together with the chunk bytes and its flag.
                                write_dev_settings_req(_dev_addr, _transfer_bytes, (ushort)_types[i], _flags);
                                _offset += _count;

                                WaitForAnsw();
                            }
                        }
                    }
                }
            }
            // Reported even when the argument was of the wrong type, in which case nothing was
            // sent.
            _progress = 100;
            Worker.ReportProgress(_progress);
        }
        #endregion

        #region 61850 Read subscribe

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET)]
        public void Read61850Subs(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUBSCRIPTIONS_GET;
                Worker.ReqHolder = _holder;
                ReloadWorker(read_61850_subs);
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Reads the subscription table as a series of context reads, one per package index. The
        /// answers are consumed by the incoming dispatcher, not here, and cancellation is not
        /// checked between reads.
        /// </summary>
        private void read_61850_subs(object sender, DoWorkEventArgs e)
        {
            // Any argument that is not a byte leaves the address at 0, and the reads below still
            // go to address 0.
            byte _dev_addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                _dev_addr = (byte)e.Argument;
            }
            // The upper bound is inclusive, so READ_61850_SUBSCIPT_PACK_NUM + 1 requests are sent,
            // with param 0 through the bound.
            for (ushort i = 0; i <= READ_61850_SUBSCIPT_PACK_NUM; i++)
            {
                read_dev_context_req(_dev_addr, (ushort)DevCtxEnum.CONTEXT_61850_SUBSCRIPT_BASE, i);
                WaitForAnsw();
            }
            // высчитаем прогресс 
            int _progress = 100;
            Worker.ReportProgress(_progress);
        }
        #endregion

        #region 61850 Read subscribe command

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SUB_CMD_GET)]
        public void Read61850Subs_cmd(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SUB_CMD_GET;
                Worker.ReqHolder = _holder;
                ReloadWorker(read_61850_subs_cmd);
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Same subscription read as read_61850_subs, followed by a second pass that reads the
        /// subscription command list. Progress is reported only once, at the end.
        /// </summary>
        private void read_61850_subs_cmd(object sender, DoWorkEventArgs e)
        {
            byte _dev_addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                _dev_addr = (byte)e.Argument;
            }
            for (ushort i = 0; i <= READ_61850_SUBSCIPT_PACK_NUM; i++)
            {
                read_dev_context_req(_dev_addr, (ushort)DevCtxEnum.CONTEXT_61850_SUBSCRIPT_BASE, i);
                WaitForAnsw();
            }
            for (ushort i = 0; i <= READ_61850_SUBSCIPT_CMD_PACK_NUM; i++)
            {
                // The param steps by whole blocks rather than by 1. For example, if
                // MAX_PARTS_SUBSCR_CMD were 8, the params would be 0, 8, 16 and so on, up to the
                // inclusive bound times 8.
                read_dev_context_req(_dev_addr, (ushort)DevCtxEnum.CONTEXT_61850_NUMSUBSCRIT_CMD, (ushort)(i * Device_t.MAX_PARTS_SUBSCR_CMD));
                WaitForAnsw();
            }
            // высчитаем прогресс 
            int _progress = 100;
            Worker.ReportProgress(_progress);
        }

        #endregion

        #region 61850 Firmware version Read

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FIRMWARE_VER_READ)]
        public void ReadFWverion(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FIRMWARE_VER_READ;
                Worker.ReqHolder = _holder;
                ReloadWorker(read_fw_version);
                Worker.RunWorkerAsync(dev_addr);
            }
        }

        /// <summary>
        /// Sends one firmware-version context read and waits for it. No progress is reported, so
        /// progress handlers see no update from this run.
        /// </summary>
        private void read_fw_version(object sender, DoWorkEventArgs e)
        {
            byte _dev_addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                _dev_addr = (byte)e.Argument;
            }

            read_dev_context_req(_dev_addr, (ushort)DevCtxEnum.CONTEXT_FIRMWARE_VERSION, 0);
            WaitForAnsw();
        }

        #endregion

        #region 61850 Read

        // чтение настроек протокола итд - работает асинхронно
        //   Worker.DoWork -> read_61850_settings -> read_dev_context_req -> WaitForAnsw(); -> next iter

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_SETTINGS_RD)]
        public void Read61850Settings(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_SETTINGS_RD;
                Worker.ReqHolder = _holder;
                ReloadWorker(read_61850_settings);
                Worker.RunWorkerAsync(dev_addr);
            }
        }
        // по одному настройки с устройства читает (альтернатива Launcher)
        private void read_61850_settings(object sender, DoWorkEventArgs e)
        {
            byte _dev_addr = 0;
            if (e.Argument.GetType() == typeof(byte))
            {
                _dev_addr = (byte)e.Argument;
            }
            // Walks every settings id from DEVICE_61850_SETTINGS_BEGIN to
            // DEVICE_61850_SETTINGS_END inclusive, one read per id except the report settings case
            // below.
            for (ushort i = DEVICE_61850_SETTINGS_BEGIN; i <= DEVICE_61850_SETTINGS_END; i++)
            {
                // чтение TestReport,  чтение RcbSettings по 64 пакета
                if (device.ACSProtocols_61850.isDeviceFwOlder("1.1.0") == false && i == (ushort)DeviceSettingsEnum.SettingsType_ReportSettings)
                {
                    // On firmware that isDeviceFwOlder does not report as older than the version
                    // given, report settings are read in chunks of one t_one_rcb_settings each, up
                    // to the size of t_server61850_rcb_settings_64cmd. Every other id, and report
                    // settings on older firmware, uses the single context read in the else branch.
                    object T = null;
                    int _offset = 0;  // смещение на отправку в устройство в байтах
                    int _size1Read = Marshal.SizeOf(typeof(Device_t.t_one_rcb_settings));
                    // Reset before the first chunk so the count kept on reports starts from zero
                    // for this read.
                    device.Settings_61850.reports.rcv_counter = 0;

                    ushort flag = 0;
                    int Size = 0;
                    int TSize = Marshal.SizeOf(typeof(Device_t.t_server61850_rcb_settings_64cmd));
                    while ((Worker.CancellationPending == false) && (_offset < TSize))
                    {
                        // The first request always asks for one record. Later requests ask for one
                        // record or for whatever is left, whichever is smaller. If the total is an
                        // exact multiple of the record size, every request is one record.
                        if (flag == 0)
                        { //  первый заход
                            Size = _size1Read;
                        }
                        else
                        {
                            if (TSize > _offset + _size1Read)
                            {
                                Size = _size1Read;
                            }
                            else
                            {
                                Size = TSize - _offset;
                            }
                        }
                        // flag is post-incremented, so the requests carry 0, 1, 2 and so on,
                        // numbering the chunks in order.
                        read_dev_settings_req(_dev_addr, i, (ushort)Size, flag++);
                        _offset += (ushort)Size;
                        WaitForAnsw();
                    }
                }
                else
                {
                    read_dev_context_req(_dev_addr, (ushort)DevCtxEnum.CONTEXT_61850_SETTINGS, i);
                    WaitForAnsw();
                }
            }
            int _progress = 100;
            Worker.ReportProgress(_progress);
        }

        #endregion

        #region 61850 Run test mode

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN)]
        public void LinkQualityTestRun(CommClassLib.Utils.t_request_manager_req_holder_type _holder, UInt32 num_repeat)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                ReloadWorker(link_qual_test_run);
                Worker.RunWorkerAsync(num_repeat);
            }
        }


        /// <summary>
        /// Builds a bi2_world frame with command t_bi2_09 and no payload, and hands it to
        /// req_complete. The incoming dispatcher routes bi2_world answers with this command to
        /// Controller_61850_debug_read_req_answ_processing.
        /// </summary>
        public void bi2_link_qual_read_req(byte _to_device, ushort addr, ushort param)
        {
            comm_client.pc2device_frame _frame = new comm_client.pc2device_frame(); // отправляемый 
            _frame.to_device = _to_device;
            _frame.type = (byte)t_sections.bi2_world;
            _frame.addr = (ushort)t_bi2_world_commands.t_bi2_09;
            _frame.param = param;
            _frame.size = 0;
            _frame.data = null;
            req_complete(_frame);
        }


        /// <summary>
        /// Repeats a debug read num_repeat times, waiting for each answer before sending the next.
        /// A count of 0 sends nothing and reports no progress.
        /// </summary>
        private void link_qual_test_run(object sender, DoWorkEventArgs e)
        {
            // The argument is unboxed as uint, matching the UInt32 that LinkQualityTestRun passes.
            uint _num_repeat = (uint)e.Argument;
            uint count = 0;
            for (uint i = 0; i < _num_repeat; i++)
            {
                if (Worker.CancellationPending == false)
                {
                    ushort param1 = (ushort)(count);
                    ushort param = (ushort)(count >> 8);
                    count += 1;
                    debug_read_req((byte)0, (ushort)0);
                    WaitForAnsw();
                }
                else
                {
                    // Cancellation leaves at once, so the progress for the current iteration and
                    // later ones is never reported.
                    return; // принудительная остановка
                }
                // Percentage of iterations done. With num_repeat 4 the reports are 25, 50, 75 and
                // 100.
                var _progress = (int)((((float)count)/((float)_num_repeat))*100); 
                Worker.ReportProgress(_progress);
            }
        }
        #endregion

        #region 61850 Test mode 

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_SET_TEST)]
        public void IEC61850_TestMode_Enter(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                // The handler type recorded on the worker is IEC_61850_LINK_TEST_RUN, the same
                // value LinkQualityTestRun and the other two test-mode entry methods set.
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                test_mode_worker_arg _argtest = new test_mode_worker_arg();
                _argtest.Mode = 1;
                _argtest.Read = false;
                _argtest.Device = dev_addr;
                ReloadWorker(test_mode_routine);
                Worker.RunWorkerAsync(_argtest);
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_RESET_TEST)]
        public void IEC61850_TestMode_Exit(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                test_mode_worker_arg _argtest = new test_mode_worker_arg();
                _argtest.Mode = 0;
                _argtest.Device = dev_addr;
                _argtest.Read = false;
                ReloadWorker(test_mode_routine);
                Worker.RunWorkerAsync(_argtest);
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_READ_STATE_TEST)]
        public void TestMode_State_Get(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_LINK_TEST_RUN;
                Worker.ReqHolder = _holder;
                test_mode_worker_arg _argtest = new test_mode_worker_arg();
                _argtest.Mode = 0;
                _argtest.Read = true;
                _argtest.Device = dev_addr;
                ReloadWorker(test_mode_routine);
                Worker.RunWorkerAsync(_argtest);
            }
        }


        /// <summary>
        /// With Read false, sends the enter command when Mode is nonzero or the exit command when
        /// it is 0, then waits. In every case it then reads the test-mode state, so a switch is
        /// always followed by a fresh state read.
        /// </summary>
        private void test_mode_routine(object sender, DoWorkEventArgs e)
        {
            test_mode_worker_arg _arg = (test_mode_worker_arg)e.Argument;
            if (_arg.Read == false)
            {
                if (_arg.Mode != 0)
                {
                    command_req(_arg.Device, (ushort)CommandsEnum.COMMAND_61850_ENTER_TEST_MODE, 0);
                }
                else
                {
                    command_req(_arg.Device, (ushort)CommandsEnum.COMMAND_61850_EXIT_TEST_MODE, 0);
                }
                WaitForAnsw();
            }
            read_61850_test_mode_state_req(_arg.Device);
            WaitForAnsw();
        }
        #endregion

        #region Command send 

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_RX_CMD_PROCESS_COMMAND_SEND)]
        public void IEC61850_RxCmdProcess_CommandSend(bool _enable)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_RX_CMD_PROCESS_COMMAND_SEND;
                ReloadWorker(iec61850_rx_cmd_process_command_send);
                Worker.RunWorkerAsync(_enable);
            }
        }
        /// <summary>
        /// Sends the enable or disable command chosen by the boolean argument. It then re-reads
        /// settings context item 4 and the device state, in that order, so both are read after the
        /// switch. The device address and parameters are fixed here rather than supplied by the
        /// caller.
        /// </summary>
        private void iec61850_rx_cmd_process_command_send(object sender, DoWorkEventArgs e)
        {
            ushort command = ((bool)e.Argument) == true ? (ushort)CommandsEnum.COMMAND_ENABLE_RX_CMD_PROCESS : (ushort)CommandsEnum.COMMAND_DISABLE_RX_CMD_PROCESS;

            command_req(209, command, 512);
            WaitForAnsw();

            read_dev_context_req(209, (ushort)DevCtxEnum.CONTEXT_61850_SETTINGS, (ushort)4);
            WaitForAnsw();

            // обработка кнопки LCD "Modbus" (вкл/выкл Процессинг 52/51 MODBUS команд 61850)
            _wrkr_read_dev_state();

            // высчитаем прогресс снова
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND)]
        public void IEC61850_CommandSend(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr, ushort command, ushort param)
        {
            if (Worker.IsBusy == false)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.IEC_61850_DEVICE_COMMAND_SEND;
                Worker.ReqHolder = _holder;
                iec61850_command_worker_arg _commandworker = new iec61850_command_worker_arg();
                _commandworker.Device = dev_addr;
                _commandworker.Command = command;
                _commandworker.Param = param;
                ReloadWorker(iec61850_command_send);
                Worker.RunWorkerAsync(_commandworker);
            }
        }

        /// <summary>
        /// DoWork entry for IEC61850_CommandSend. It unpacks the argument object and delegates to
        /// the overload below. This two-parameter form is the one matching the (object,
        /// DoWorkEventArgs) handler signature passed to ReloadWorker.
        /// </summary>
        private void iec61850_command_send(object sender, DoWorkEventArgs e)
        {
            iec61850_command_worker_arg _argC = (iec61850_command_worker_arg)e.Argument;
            iec61850_command_send(sender, _argC.Device, _argC.Command, _argC.Param);
        }

        /// <summary>
        /// Sends the caller's command, waits for it, then re-reads settings context item 4 so the
        /// settings held for the device are refreshed after every command.
        /// </summary>
        private void iec61850_command_send(object sender, byte dev_addr, ushort command, ushort param)
        {
            command_req(dev_addr, command, param);
            WaitForAnsw();

            // обновляем настройки 

            read_dev_context_req(dev_addr, (ushort)DevCtxEnum.CONTEXT_61850_SETTINGS, (ushort)4);
            WaitForAnsw();
        }
        #endregion
        #endregion

        #region Read All of 61850
        /// <summary>
        /// Restarts the Launcher for a full context read instead of using the Worker, so it is not
        /// blocked by Worker.IsBusy. The dev_addr argument is not used here.
        /// </summary>
        public void OnStart61850ContextRead(CommClassLib.Utils.t_request_manager_req_holder_type _holder, byte dev_addr)
        {
            // Stopping and clearing come first, so nothing from a previous run is still executing
            // or queued when the new holder is stored and Launcher starts.
            Launcher.Stop();
            Launcher.Clear();
            _launcher_req_holder = _holder;
            Launcher.Start();
        }
        #endregion

        #region 61850 incoming
        #region Main incoming comm_client_processComplete delegate method

        /// <summary>
        /// Handles each answer the comm client reports. The frame passed in is used only for its
        /// addr in the context and transl_world branch. Everything else reads the answer fetched
        /// from Client, dispatching on its type and then on addr within a section.
        /// </summary>
        private void Controller_61850_CommClientDevAnswerProcessing(comm_client.pc2device_frame _frame)
        {
            comm_client.pc2device_frame _processingFrame = Client.get_answer();
            // копируем полученные данные в отдельный массив, если они были
            byte[] data = _processingFrame.GetData();

            // инстанцируем ключ 
            var _devKey = new DataStorageKey(_processingFrame.to_device);

            // задаем ответ на запрос - по умолчанию 
            answer_req = _processingFrame;

            bool positiveAnswer = false;
            if (_processingFrame.Checked == true)
            {
                // Firmware command codes share this switch with section codes, so all of their
                // values must differ, because C# rejects duplicate case labels.
                switch (_processingFrame.type)
                {
                    case (byte)t_sections.context:// # 150 - записи в контекст, формирование журнала событий
                    case (byte)t_sections.transl_world: // формирование пакетов, формирование трансляции
                        // The context and transl_world sections share one events processor, which
                        // receives the low byte of the triggering frame's addr.
                        Controller_61850_events_req_answ_processing(data, (byte)_frame.addr);
                        break;

                    case (byte)t_sections.bi2_world://# 140
                        switch (answer_req.addr)
                        {
                            case (ushort)t_bi2_world_commands.t_bi2_09://# 33
                                Controller_61850_debug_read_req_answ_processing(data);
                                break;
                        }
                        break;
                    case (byte)t_sections.all_world://# 0
                        switch (_processingFrame.addr)
                        {
                            case (ushort)t_sections_all_world.read_from_cntxt: /*# 6 */
                                // The answer's param is reinterpreted as the settings type,
                                // selecting which settings structure the data fills.
                                bi2_settings_read_req_answ_processing(data, (Device_t.BI2_settings_types)_processingFrame.param);
                                break;

                            case (ushort)t_sections_all_world.read_subscript://# 17
                                /* [61850] случайный read ответ на подписки */
                                Controller_61850_subs_read_req_answ_processing(data, (ushort)_processingFrame.param);
                                break;

                            case (ushort)t_sections_all_world.any_state://    18
                                /* [61850] состояние интерфейса ТЭСТ */
                                Controller_61850_test_state_read_req_answ_processing(data);
                                break;
                            case (ushort)t_sections_all_world.read_subscript_cmd://# 24
                                Controller_61850_subs_cmd_read_req_answ_processing(data, (ushort)_processingFrame.param);
                                break;
                            case (ushort)t_sections_all_world.read_firmware_version://# 22
                                Controller_61850_fw_version_read_req_answ_processing(data);
                                break;
                            // These all_world commands need no processing here, but still fall
                            // through to the acknowledgement at the end of the method.
                            case (ushort)t_sections_all_world.password_for_iec101://#25
                                break;
                            case (ushort)t_sections_all_world.common_access://#19
                                break;
                            case (ushort)t_sections_all_world.when_device_log_any://#20
                                break;
                            case (ushort)t_sections_all_world.when_device_log_io://#21
                                break;
                            case (ushort)t_sections_all_world.when_login_command://#23
                                break;
                        }
                        break;
                    case (byte)t_sections.settings_world:// 25
                        // Partial settings answers carry the settings type in addr and pass param
                        // through unchanged for the partial processor.
                        Controller_61850_settings_partial_req(data, (Device_t.BI2_settings_types)_processingFrame.addr, (ushort)_processingFrame.param);
                        break;

                    case (byte)t_fw_world_commands.FW_UPDATE_BEGIN:// begin flsh type 135
                        // The first four bytes of the answer are read as a UInt32 in machine byte
                        // order and used both as the current read address and as the start address
                        // recorded for the area in addr.
                        var _ui = System.BitConverter.ToUInt32(_processingFrame.GetData(), 0);
                        device.FirmwareInProcess.CrrntReadedFlashAddr = _ui;
                        device.FirmwareInProcess.SetFlashStartAddr((byte)_processingFrame.addr, (byte)_processingFrame.param, _ui);
                        // в addr номер области, в ответе
                        // в param - "битая"\нет прошивка
                        break;

                    // Stores the executing area from the first data byte in FirmwareInProcess. If
                    // the device already has a stored Firmware entry under its key, that entry is
                    // updated and written back too; otherwise only FirmwareInProcess changes.
                    case (byte)t_fw_world_commands.FW_UPDATE_GET_EXE_AREA://136
                        if (data != null)
                        {
                            device.FirmwareInProcess.CrrntExeArea = data[0];
                            var storedInDevFirmware = device.DevFirmware.Get(new DataStorageKey(_processingFrame.to_device));
                            if (storedInDevFirmware != null)
                            {
                                storedInDevFirmware.CrrntExeArea = data[0];
                                device.DevFirmware.Set(new DataStorageKey(_processingFrame.to_device), storedInDevFirmware);
                            }
                        }
                        break;

                    case (byte)t_fw_world_commands.FW_UPDATE_GET_ADDRESS://128
                        // The address being read is taken from the outgoing request's data. Only
                        // answers for the two header start addresses are parsed here, and answers
                        // for any other address pass through unchanged.
                        var _fw_chunk_strct = (t_fw_read_args)Utils.CommonUtils.MarshallArrayToStruct(current_req.data, typeof(t_fw_read_args));
                        if ((_fw_chunk_strct.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart) ||
                            (_fw_chunk_strct.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart))
                        {
                            if (data != null)
                            {
                                var firmware = (Bootload.t_header_struct)CommClassLib.Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Bootload.t_header_struct));
                                if (_fw_chunk_strct.ReadAddr == device.FirmwareInProcess.Header1FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header1 = firmware;
                                }
                                else if (_fw_chunk_strct.ReadAddr == device.FirmwareInProcess.Header2FlashAddrStart)
                                {
                                    device.FirmwareInProcess.Header2 = firmware;
                                }
                                // Adds the received length to BytesReaded, stores a Firmware built
                                // from FirmwareInProcess under this device's key, and asks the
                                // view manager to refresh the firmware view.
                                device.FirmwareInProcess.BytesReaded += (uint)data.Length;
                                device.DevFirmware.Set(new DataStorageKey(_processingFrame.to_device), new Firmware(device.FirmwareInProcess));
                                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_types_fw);
                            }
                        }
                        break;

                    case (byte)t_fw_world_commands.FW_UPDATE_TRANSFER:
                        break;

                    case (byte)t_sections.time_world:
                        int dt_bcd_size = Marshal.SizeOf(device.dev_time_BCD);
                        // The payload is read as an sCP56 structure and converted to DateTime, so
                        // the raw and converted clock values on device are set together.
                        device.dev_time_BCD = (Utils.sCP56)Utils.CommonUtils.MarshallArrayToStruct(data, typeof(Utils.sCP56));

                        device.dev_time = Utils.CommonUtils.GetDateTimeFromCP56((device.dev_time_BCD));
                        break;
                    case (byte)t_sections.log_world:
                        switch (_processingFrame.addr)
                        {
                            // Only the error-messages log answer is processed; the other log
                            // commands are acknowledged without further handling.
                            case (ushort)t_log_world_commands.mcu_comm_log_errors_messages:
                                Controller_61850_log_mcuComm_req_answ_processing(data);
                                break;
                            case (ushort)t_log_world_commands.mcu_comm_log_bi2_messages:
                                break;
                            case (ushort)t_log_world_commands.mcu_comm_req_comm_clock:
                                break;
                            case (ushort)t_log_world_commands.mcu_comm_statistic:
                                break;
                            case (ushort)t_log_world_commands.mcu_comm_statistic_reset:
                                break;
                        }
                        break;
                }

                // positiveAnswer is not set anywhere in this method. Every checked frame therefore
                // reaches AnswReceived and sets Mode to ready, while a frame with Checked false
                // does neither.
                if (!positiveAnswer)
                {
                    AnswReceived();
                    Mode = t_mode.ready;
                }
            }
        }
        #endregion
        #endregion

    }
}
