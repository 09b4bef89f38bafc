/*
 * Starts background jobs on the shared Worker for ERM test events, key-state reads, reading and
 * writing the execution matrix (исполнительная схема) and writing device settings. Each public
 * starter does nothing if Worker.IsBusy, sets the worker's handler type (and often ReqHolder),
 * installs its handler with ReloadWorker, then calls RunWorkerAsync with the job's argument. Each
 * handler sends one request at a time, blocks in WaitForAnsw/WaitAnsw, then reads the shared
 * answer_req (type, param or GetData()) to decide whether to retry, advance or stop. Most handlers
 * do work only while Mode == t_mode.ready and stop when CancellationPending is set. Results reach
 * the UI through _progress_desc, Worker.ReportProgress, view_manager.NeedRefreshView and
 * OnEventOccured.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.Reflection;
using System.Threading;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Starts dev_test_single_cmd_init for every ERM block in the network spec. It stores the
        /// caller's holder on the worker and passes the whole struct as the job argument.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.ERM_DEV_TEST_INIT)]
        public void DevSingleCmdInit(DevAddAndReqHolderStruct ctrl_struct)
        {
            // When a job is already running, the call is dropped without notice, so the caller
            // cannot tell that nothing started.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_TEST_INIT;
                Worker.ReqHolder = ctrl_struct.holder;
                // ReloadWorker has to run before RunWorkerAsync so that this handler, and not the
                // previous job's handler, is the one executed.
                ReloadWorker(dev_test_single_cmd_init);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Runs in two phases. First it repeats the key-state read for address 0 until
        /// answer_req.type is 0, so block data is fresh. Then it sends test-init to each ERM
        /// address in turn and drops an address only when the answer confirms it.
        /// </summary>
        void dev_test_single_cmd_init(object sender, DoWorkEventArgs e)
        {
            DevAddAndReqHolderStruct ctrl_struct = (DevAddAndReqHolderStruct)e.Argument;
            
            // The address list is built from the network spec as it stands now. The device loop
            // consumes it from the front.
            List<byte> dev_addr = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            byte err_cnt = 0;
            bool break_flag = false;

            // While Mode is not ready this loop spins without sleeping. Once Mode is ready the
            // body runs a single time and returns, so in practice the loop only waits for ready
            // mode.
            while (!Worker.CancellationPending && !break_flag)
            {
                if (Mode == t_mode.ready)
                {

                    do // получаем состояние ключей для того чтобы обновить данные о блоках в сети;
                    {
                        read_cbnt_key_state_req(0, ctrl_struct.holder);
                        WaitForAnsw();

                        // In the key phase a success resets err_cnt. Failures 1 to 3 retry at
                        // once. The 4th failure makes err_cnt 4 (> 3), which leaves the do-while.
                        // The device loop still runs after that, and because err_cnt is already
                        // above 3, the first unconfirmed device stops it.
                        if (answer_req.type == 0) err_cnt = 0;
                        else
                        {
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }                        
                    }
                    while (answer_req.type != 0);
                    
                    // запускаем цикл по всем блокам ПА сети
                    while (dev_addr.Count != 0)
                    {
                        // Always targets dev_addr[0]. A failed address stays at the front and is
                        // retried until it succeeds or the error budget runs out.
                        write_dev_test_init_req(dev_addr[0], ctrl_struct.holder);
                        WaitForAnsw();

                        if (answer_req.param == 5) // если подтвердилось успешное начало тестирования 
                        {
                            dev_addr.RemoveAt(0);
                            // Clears param in the shared answer so that a 5 left over from this
                            // address cannot confirm the next one.
                            answer_req.param = 0;
                        }
                        else
                        {
                            // Waits 200 ms before retrying the same address. err_cnt is not reset
                            // between addresses, so four failures in total, across all devices,
                            // end the loop.
                            Thread.Sleep(200);
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }
                    }

                    // Returns after one ready-mode pass, whether the list was emptied or the error
                    // budget ended the loop.
                    return;
                }
            }
        }

        /// <summary>
        /// Starts key_state_get for one block. Unlike the ERM starters it leaves ReqHolder
        /// unchanged and passes only the address byte.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.KEY_STATE_GET)]
        public void KeyStateGet(byte _addr)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.KEY_STATE_GET;
                ReloadWorker(key_state_get);
                Worker.RunWorkerAsync(_addr);
            }
        }

        /// <summary>
        /// Reads the key state of one network block and reports a failure in a message box when
        /// answer_req.type is not 0. It sets no progress value itself.
        /// </summary>
        private void key_state_get(object sender, DoWorkEventArgs e)
        {
            byte _addr = ((byte)e.Argument);
            // Builds the progress text as the block's type/subtype description followed by "№" and
            // its block number, all derived from the address byte.
            _progress_desc = "Получение состояния ключей с " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr), Device_t.GetDeviceSubTypeFromDevAdd(_addr)) + " №" + Device_t.GetBlockNum(_addr);
            read_cbnt_key_state_req(_addr, t_request_manager_req_holder_type.NONE); // получаем состояние ключей для данного блока сети
            WaitForAnsw();

            if (answer_req.type != 0)
                MessageBox.Show("Не удалось получить состояние ключей!");

        }

        /// <summary>
        /// Packs the target address, the command array and the operate flag into WriteCmdTestArgs
        /// and starts write_tst_cmd with it.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.WRITE_TEST)]
        public void WriteTestCmd(byte _to_device, uint[] _active_cmds, bool _need_put_to_operate)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.WRITE_TEST;
                WriteCmdTestArgs Arguments = new WriteCmdTestArgs
                {
                    _active_cmds = _active_cmds,
                    _to_device = _to_device,
                    _need_put_to_operate = _need_put_to_operate
                };
                ReloadWorker(write_tst_cmd);
                Worker.RunWorkerAsync(Arguments);
            }
        }

        /// <summary>
        /// Sends one test write made of the first four entries of _active_cmds. Entries after index
        /// 3 are ignored, and fewer than four produce only a message.
        /// </summary>
        private void write_tst_cmd(object sender, DoWorkEventArgs e) // процесс записи тестовой команды в устройство
        {
            WriteCmdTestArgs Arguments = (WriteCmdTestArgs)e.Argument;
            _progress_desc = "Запись теста в устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(Arguments._to_device), Device_t.GetDeviceSubTypeFromDevAdd(Arguments._to_device)) + " №" + Device_t.GetBlockNum(Arguments._to_device);
            if( Arguments._active_cmds.Length < 4 )
            {
                MessageBox.Show("Количество аргументов теста не соответствует");
            }
            else
            {
                // Array positions 0 to 3 are passed in order as the four test parameters of
                // write_test_req.
                write_test_req(Arguments._to_device, Arguments._active_cmds[0], Arguments._active_cmds[1], Arguments._active_cmds[2], Arguments._active_cmds[3]);
                WaitForAnsw();

                // An answer param of 3 is treated as a rejected write. Any other param counts as
                // success.
                if (answer_req.param == 3) MessageBox.Show("Запись теста не прошла");
            }

            // The test-events view refresh and the final 100% progress happen in every case, even
            // after the short-array message or a rejected write.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_tst_events);
            Worker.ReportProgress(100);

            
        }

        /// <summary>
        /// Starts erm_dev_event_about_test_start_write. The holder is stored on the worker; the
        /// handler walks the ERM list from the network spec itself.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE)]
        public void ERMDevEventAboutTestStartWrite(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_START_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_start_write);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Sends command_req(addr, 38, 112) to each ERM block. An address is dropped once the
        /// answer param is 5 or 3. It uses the same retry budget as the other ERM loops: after a
        /// 200 ms pause per failure, four failures in total stop it.
        /// </summary>
        void erm_dev_event_about_test_start_write(object sender, DoWorkEventArgs e)
        {
            List<byte> dev_addr = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            byte err_cnt = 0;
            bool break_flag = false;

            while (!Worker.CancellationPending && !break_flag)
            {
                if (Mode == t_mode.ready)
                {
                    // запускаем цикл по всем блокам ПА сети
                    while (dev_addr.Count != 0)
                    {
                        // The three event writers in this file differ only in the last argument
                        // here (112, 113, 114) and in whether the address list comes from the
                        // network spec or from the caller.
                        command_req(dev_addr[0], 38, 112);
                        WaitForAnsw();

                        if (answer_req.param == 5 || answer_req.param == 3) // если подтвердилось успешное начало тестирования,  3 это номер end_test из ERM_USPD_MSG
                        {
                            answer_req.param = 0;
                            dev_addr.RemoveAt(0);
                        }
                        else
                        {
                            Thread.Sleep(200);
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }
                    }

                    // Returns after the first ready-mode pass, as the other ERM loops do.
                    return;
                }
            }
        }

        /// <summary>
        /// Same pattern as the start-event writer, but the caller supplies the target addresses in
        /// ctrl_struct.add together with the holder.
        /// </summary>
        public void ERMDevEventAboutTestEndOkWrite(DevAddListAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_OK_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_end_ok_write);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Sends command_req(addr, 38, 113) to each address in ctrl_struct.add and removes entries
        /// from that list as they are confirmed (param 5 or 3).
        /// </summary>
        void erm_dev_event_about_test_end_ok_write(object sender, DoWorkEventArgs e)
        {
            DevAddListAndReqHolderStruct ctrl_struct = (DevAddListAndReqHolderStruct)e.Argument;

            byte err_cnt = 0;
            bool break_flag = false;

            while (!Worker.CancellationPending && !break_flag)
            {
                if (Mode == t_mode.ready)
                {
                    // запускаем цикл по всем блокам ПА сети
                    while (ctrl_struct.add.Count != 0)
                    {
                        // Always sends to the head of the list. A failing address is retried after
                        // 200 ms until err_cnt exceeds 3.
                        command_req(ctrl_struct.add[0], 38, 113);
                        WaitForAnsw();

                        if (answer_req.param == 5 || answer_req.param==3) // если подтвердилось успешное начало тестирования 
                        {
                            answer_req.param = 0;
                            ctrl_struct.add.RemoveAt(0);
                        }
                        else
                        {
                            Thread.Sleep(200);
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Starts the end-fail event writer for the caller's address list. It mirrors
        /// ERMDevEventAboutTestEndOkWrite.
        /// </summary>
        public void ERMDevEventAboutTestEndFailWrite(DevAddListAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ERM_DEV_EVENT_TEST_END_FAIL_WRITE;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(erm_dev_event_about_test_end_fail_write);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Identical to the end-ok loop except that it sends 114 as the command argument. Confirmed
        /// entries are removed from ctrl_struct.add.
        /// </summary>
        void erm_dev_event_about_test_end_fail_write(object sender, DoWorkEventArgs e)
        {
            DevAddListAndReqHolderStruct ctrl_struct = (DevAddListAndReqHolderStruct)e.Argument;

            byte err_cnt = 0;
            bool break_flag = false;

            while (!Worker.CancellationPending && !break_flag)
            {
                if (Mode == t_mode.ready)
                {
                    // запускаем цикл по всем блокам ПА сети
                    while (ctrl_struct.add.Count != 0)
                    {
                        command_req(ctrl_struct.add[0], 38, 114);
                        WaitForAnsw();

                        if (answer_req.param == 5 || answer_req.param == 3) // если подтвердилось успешное начало тестирования
                        {
                            answer_req.param = 0;
                            ctrl_struct.add.RemoveAt(0);
                        }
                        else
                        {
                            Thread.Sleep(200);
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Starts dev_test_single_cmd_result_get for all ERM blocks, using the caller's holder for
        /// the requests.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.MX_REACTION_GET)]
        public void DevSingleCmdResultGet(DevAddAndReqHolderStruct ctrl_struct)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.MX_REACTION_GET;
                Worker.ReqHolder = ctrl_struct.holder;
                ReloadWorker(dev_test_single_cmd_result_get);
                Worker.RunWorkerAsync(ctrl_struct);
            }
        }

        /// <summary>
        /// Reads the reaction result from each ERM block. Success is answer_req.type == 0, which
        /// removes the address.
        /// </summary>
        void dev_test_single_cmd_result_get(object sender, DoWorkEventArgs e)
        {
            DevAddAndReqHolderStruct ctrl_struct = (DevAddAndReqHolderStruct)e.Argument;

            List<byte> dev_addr = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
            byte err_cnt = 0;
            bool break_flag = false;

            while (!Worker.CancellationPending && !break_flag)
            {
                if (Mode == t_mode.ready)
                {
                    // запускаем цикл по всем блокам ПА сети
                    while (dev_addr.Count != 0)
                    {
                        // A failure retries the same address immediately, without the 200 ms pause
                        // used by the event writers. err_cnt is shared across addresses, so the
                        // 4th failure overall stops the pass.
                        read_mx_reaction_req(dev_addr[0], ctrl_struct.holder);
                        WaitForAnsw();

                        if (answer_req.type == 0) dev_addr.RemoveAt(0);
                        else
                        {
                            err_cnt++;
                            if (err_cnt > 3) { break_flag = true; break; }
                        }


                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Starts get_comm_mx for one device. The progress text is set before the job starts, so it
        /// is in place for the first report.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_GET)]
        public void GetCommMatrixFromDevice(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_GET;
                ReloadWorker(get_comm_mx);
                _progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                Worker.RunWorkerAsync(_to_device);
            }
        }
        /// <summary>
        /// Starts the all-devices matrix read without setting DoWorkHandler or ReqHolder, so the
        /// worker keeps the values left by the previous job.
        /// </summary>
        public void GetCommMatrix()
        {
            if (!Worker.IsBusy)
            {
                ReloadWorker(get_comm_mx_from_all_devices);
                Worker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Starts the all-devices matrix read and records the caller's holder on the worker.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_FROM_ALL_GET)]
        public void GetCommMatrixFromAll(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_GET;
                Worker.ReqHolder = holder;
                ReloadWorker(get_comm_mx_from_all_devices);
                Worker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// First refreshes the network spec from the master device so the ERM list is current. It
        /// then reads each ERM block's matrix in chunks. Each answer's data length, divided by the
        /// marshalled record size, advances a record offset for the next request. A null data
        /// answer moves on to the next ERM address, and after the last one the loop ends.
        /// </summary>
        private void get_comm_mx_from_all_devices(object sender, DoWorkEventArgs e)
        {
            ushort Record_Cntr_Value = 0;
            byte ERM_Dev_Addr_Value = 0;
            byte Erm_Dev_Addr_Enum_Cntr_Value = 0;
            int Progress_Bar_Value = 0;
            int erm_cntr = 0;
            bool Comm_Matrix_Copy_Allowed = true;
            
            List<byte> Erm_Dev_Addr_List = new List<byte>();
            
            _progress_desc = "Получение спецификации сети с устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr); // считываем спецификацию сети
            WaitForAnsw();

            // When the spec has no ERM entries, the whole read is skipped, including the view
            // refresh and the final 100% progress report.
            Erm_Dev_Addr_List = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            if (Erm_Dev_Addr_List.Count > 0)
            {
                ERM_Dev_Addr_Value = Erm_Dev_Addr_List[Erm_Dev_Addr_Enum_Cntr_Value];
                _progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(ERM_Dev_Addr_Value), Device_t.GetDeviceSubTypeFromDevAdd(ERM_Dev_Addr_Value)) + " №" + Device_t.GetBlockNum(ERM_Dev_Addr_Value);
                // The first request for the first device is sent here. Each loop pass then
                // consumes the answer to the request sent in the previous pass.
                get_comm_matrix_req(ERM_Dev_Addr_Value, Record_Cntr_Value); // считываем первые n заполнений исполнительной схемы для первого устройства ЕРМ	
                WaitForAnsw();

                // Does no work while Mode is not ready, so this loop spins until the mode returns
                // to ready or the job is cancelled.
                while (!Worker.CancellationPending && Comm_Matrix_Copy_Allowed)
                {
                    if (Mode == t_mode.ready)
                    {
                        // m is the marshalled byte size of one matrix record. The answer's byte
                        // length divided by m gives how many records arrived; for example, 48 data
                        // bytes with a 12-byte record give 4.
                        int m = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                        byte[] BufferData = answer_req.GetData();
                        if (BufferData != null)
                        {
                            ushort len = (ushort)(BufferData.Length / m);
                            Record_Cntr_Value += len;
                            // The next request is sent before progress is reported and before
                            // waiting. Its answer is read at the top of the next pass.
                            get_comm_matrix_req(ERM_Dev_Addr_Value, Record_Cntr_Value);  // считываем последующие n заполнений исполнительной схемы  
                            // Progress treats 64 records as a full matrix. For example, 16 records
                            // read gives 16 / 64 * 100 = 25.
                            Progress_Bar_Value = (int)((float)Record_Cntr_Value / 64 * 100); // помещаем данные в ProgressBar MainForm

                            Worker.ReportProgress(Progress_Bar_Value);
                            WaitForAnsw();
                        }
                        else
                        {
                            // Moves to the next ERM address. The record offset restarts at 0, and
                            // the first request for that device is sent here.
                            if (++Erm_Dev_Addr_Enum_Cntr_Value < Erm_Dev_Addr_List.Count)
                            {
                                ERM_Dev_Addr_Value = Erm_Dev_Addr_List[Erm_Dev_Addr_Enum_Cntr_Value];
                                _progress_desc = "Получение исполнительной схемы от устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(ERM_Dev_Addr_Value), Device_t.GetDeviceSubTypeFromDevAdd(ERM_Dev_Addr_Value)) + " №" + Device_t.GetBlockNum(ERM_Dev_Addr_Value);
                                Record_Cntr_Value = 0; 
                                get_comm_matrix_req(ERM_Dev_Addr_Value, Record_Cntr_Value); // считываем первые n заполнений исполнительной схемы для 2->n устройства ЕРМ	
                                WaitForAnsw();
                            }
                            else
                            {
                                // A null answer on the last address ends the loop. The view is
                                // then refreshed and 100% is reported.
                                Comm_Matrix_Copy_Allowed = false;
                            }
                        }
                    }
                }
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_comm_mx);
                Progress_Bar_Value = 100;
                Worker.ReportProgress(Progress_Bar_Value);
            }
        }

        /// <summary>
        /// Reads one device's matrix in chunks. It stops when 64 records have been counted, when an
        /// answer carries no data, or when the job is cancelled.
        /// </summary>
        private void get_comm_mx(object sender, DoWorkEventArgs e)
        { 	
            int Progress_Bar_Value = 0;
            ushort Record_Cntr_Value = 0;
            byte Device_Addr_Value = (byte)e.Argument;

            // This first request is answered before the loop starts. Each pass then reads that
            // answer and sends the next request from the updated offset.
            get_comm_matrix_req((byte)e.Argument, Record_Cntr_Value); // считываем первые n заполнений исполнительной схемы		
            WaitForAnsw();
            while (Record_Cntr_Value < 64 && !Worker.CancellationPending)
            {
                if (Mode == t_mode.ready)
                {
                    int m = System.Runtime.InteropServices.Marshal.SizeOf(typeof(Device_t.t_erm_pa_comm_mx_v2_struct));
                    byte[] BufferData = answer_req.GetData();
                    if (BufferData != null)
                    {
                        int len = BufferData.Length / m;
                        // Adds the number of whole records received. For example, 2 answers of 16
                        // records each bring the offset to 32, which reports 50%.
                        Record_Cntr_Value += (ushort)(len);
                        get_comm_matrix_req(Device_Addr_Value, Record_Cntr_Value);  // считываем последующие n заполнений исполнительной схемы  
                        Progress_Bar_Value = (int)((float)Record_Cntr_Value / 64 * 100); // помещаем данные в ProgressBar MainForm
                        Worker.ReportProgress(Progress_Bar_Value);
                        WaitForAnsw();
                    }
                    else break;
                }
            }
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_comm_mx);
            Worker.ReportProgress(100); // помещаем данные в ProgressBar MainForm
        }

        /// <summary>
        /// Starts set_comm_mx_v2 for one device with the matrix held in
        /// device.current_dev_pa_comm_mx.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_SET)]
        public void SetCommMatrix(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_SET;
                ReloadWorker(set_comm_mx_v2);
                _progress_desc = "Запись исполнительной схемы в устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) + " №" + Device_t.GetBlockNum(_to_device);
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Starts set_comm_mx_all_devices, which writes only the ERM blocks whose matrix differs
        /// from the comparison copy.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMM_MX_FOR_ALL_SET)]
        public void SetCommMatrixToAll()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMM_MX_FOR_ALL_SET;
                ReloadWorker(set_comm_mx_all_devices);
                Worker.RunWorkerAsync();
            }

        }

        /// <summary>
        /// Refreshes the network spec and suspends all devices, reporting out_of_order_err if
        /// suspension fails. For each ERM block it compares the current matrix with the comparison
        /// copy and sends only the records that differ, in 48-byte fragments. It then commits the
        /// block to FRAM and sends master command 26 for that block. At the end it raises either
        /// "no changes" or "written", the latter only when every write was acknowledged.
        /// </summary>
        private void set_comm_mx_all_devices(object sender, DoWorkEventArgs e)
        {
            byte ERM_addr = 0;
            int progress_cntr = 0;
            bool CommMX_Was_Not_changed = true;
            bool CommMX_Write_Ok = true;

            List<byte> Erm_Dev_Addr_List = new List<byte>();

            _progress_desc = "Получение спецификации сети с устройства " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(device.MstrDevID.DevAddr), Device_t.GetDeviceSubTypeFromDevAdd(device.MstrDevID.DevAddr)) + " №" + Device_t.GetBlockNum(device.MstrDevID.DevAddr);
            
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr); // считываем спецификацию сети
            WaitForAnsw();

            // Suspension happens after the spec read and before any matrix data is sent. On
            // failure no block is written and progress jumps to 100.
            if (!_wrkr_suspend_all_devices())
            {
                Worker.ReportProgress(100);
                if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.out_of_order_err);
                return;
            }
            Erm_Dev_Addr_List = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

            if (Erm_Dev_Addr_List.Count > 0)
            {
                for (int i = 0; i < Erm_Dev_Addr_List.Count; i++)
                {
                    bool comm_mx_block_was_changed = false;
                    bool comm_mx_block_write_ok = true;
                    ERM_addr = Erm_Dev_Addr_List[i];

                    // The per-device matrix arrays are indexed by address minus 18, so ERM address
                    // 18 maps to slot 0. This relies on every ERM address being at least 18.
                    Device_t.t_erm_pa_comm_mx_v2_struct[] Erm_comm_mx = device.devices_comm_mx[ERM_addr - 18];
                    Device_t.t_erm_pa_comm_mx_v2_struct[] Erm_comm_mx_for_compare = device.devices_comm_mx_for_compare[ERM_addr - 18];
                       
                    // When the whole arrays compare equal, the block is skipped entirely: no
                    // fragments, no FRAM commit and no command 26.
                    if (!Device_t.CommMX_PA_Compare_Arr(Erm_comm_mx, Erm_comm_mx_for_compare))
                    {
                        CommMX_Was_Not_changed = false;
                        comm_mx_block_was_changed = true;

                        _progress_desc = "Запись исполнительной схемы в устройство № " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(ERM_addr), Device_t.GetDeviceSubTypeFromDevAdd(ERM_addr)) + " №" + Device_t.GetBlockNum(ERM_addr);

                            // Record positions in the two arrays are compared one by one, so both
                            // arrays are expected to have the same length.
                            for (int cnt = 0; cnt < Erm_comm_mx.Length; cnt++)
                            {
                                if (!Device_t.CommMX_PA_Compare_Struct(Erm_comm_mx[cnt], Erm_comm_mx_for_compare[cnt]))
                                {
                                    // Each changed record is marshalled on its own and sent with
                                    // its index cnt. Fragment offsets restart at 0 for every
                                    // record.
                                    byte[] buffer = CommonUtils.MarshallStructToArray(Erm_comm_mx[cnt]);
                                    int buff_len = buffer.Length;
                                    int _buff_cntr = 0;
                                    int _frag_count = 48;
                                    while (_buff_cntr < buff_len && !Worker.CancellationPending)
                                    {
                                        if (Mode == t_mode.ready)
                                        {
                                            byte[] _buff;
                                            // Splits the record into 48-byte pieces. For example,
                                            // a 100-byte record is sent as 48, 48 and 4 bytes at
                                            // offsets 0, 48 and 96.
                                            if ((buff_len - _buff_cntr) > _frag_count)
                                            {
                                                _buff = new byte[_frag_count];
                                            }
                                            else
                                            {
                                                _buff = new byte[buff_len - _buff_cntr];
                                            }
                                            Array.Copy(buffer, _buff_cntr, _buff, 0, _buff.Length);
                                            set_comm_matrix_req(ERM_addr, _buff, cnt, _buff_cntr);
                                            // An unanswered fragment only marks this block as
                                            // failed. Sending continues with the next fragment,
                                            // and the offset still advances.
                                            if (!WaitAnsw()) comm_mx_block_write_ok = false;
                                            _buff_cntr += _buff.Length;
                                            // Progress is measured per record, so the bar returns
                                            // to 0 for each changed record.
                                            progress_cntr = (int)((float)_buff_cntr / buff_len * 100);
                                            Worker.ReportProgress(progress_cntr);// помещаем данные в ProgressBar MainForm
                                        }
                                    }
                                }
                                
                            }

                            // These one-second pauses surround the FRAM commit and the master
                            // command 26 for this block, which is given a 1600 ms answer wait. They
                            // are skipped if the job was cancelled or a fragment was not acknowledged.
                            if (Worker.CancellationPending || !comm_mx_block_write_ok)
                            {
                                // A failed or cancelled block clears the overall success flag,
                                // which stops the comparison copy from being updated at the end.
                                CommMX_Write_Ok = false;
                            }
                            else
                            {
                                Wait(1000);
                                set_comm_mtrx_2_fram_req(ERM_addr); // запись в FRAM
                                if (!WaitAnsw()) CommMX_Write_Ok = false;
                                Wait(1000);
                                command_req(device.MstrDevID.DevAddr, 26, ERM_addr);
                                WaitForAnsw(1600);
                                Wait(1000);
                            }

                        }
                    
                    

                }

                // Stays true only if every ERM block compared equal to its comparison copy.
                if (CommMX_Was_Not_changed)
                {
                    if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.comm_mx_have_no_changes);

                }
                else if (CommMX_Write_Ok)
                {
                    // The comparison copy is made equal to the current matrix only after every
                    // block has been processed and all writes were acknowledged.
                    device.SetCommMxForCompareEqualCurrent();
                    // When at least one write failed, none of these branches runs, so no
                    // completion event is raised for that case.
                    device.CommonDevInfo.isCommMXWasChanged = true;
                    if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.comm_mx_written);

                }

                // The final 100% report happens only when the spec listed at least one ERM block.
                Worker.ReportProgress(100);
            }


        }
        
        /// <summary>
        /// Writes one device's full matrix without comparing it first. It concatenates every record
        /// of device.current_dev_pa_comm_mx into one buffer, sends that buffer in 48-byte
        /// fragments, and asks for the FRAM commit after the last fragment is answered. The array
        /// must hold at least one record, because index 0 is read directly.
        /// </summary>
        private void set_comm_mx_v2(object sender, DoWorkEventArgs e)
        {
            byte Device_Addr_Value = (byte)e.Argument;
            byte[] Send_Comm_MX_buffer = CommonUtils.MarshallStructToArray(device.current_dev_pa_comm_mx[0]); // помещаем первую запись в отправочный буфер
           
            // The fill counter always equals the current buffer length, so each new record is
            // appended at the end. With 20-byte records the counter goes 20, 40, 60 and so on.
            int Send_Comm_MX_buffer_Cntr = Send_Comm_MX_buffer.Length;  // counter of fill of Send_Comm_MX_buffer
            for (int i = 1; i < device.current_dev_pa_comm_mx.Length; i++)
            {
                byte[] temp_buffer = CommonUtils.MarshallStructToArray(device.current_dev_pa_comm_mx[i]);
                System.Array.Resize(ref Send_Comm_MX_buffer, Send_Comm_MX_buffer.Length + temp_buffer.Length);
                Array.Copy(temp_buffer, 0, Send_Comm_MX_buffer, Send_Comm_MX_buffer_Cntr, temp_buffer.Length);
                Send_Comm_MX_buffer_Cntr = Send_Comm_MX_buffer.Length;
            }
                       
            if (Send_Comm_MX_buffer != null)
            {                             
                int buff_len = Send_Comm_MX_buffer.Length;
                int _buff_cntr = 0;
                int progress_cntr = 0;
                int _frag_count = 48;

                WaitForAnsw();

                while (_buff_cntr < buff_len && !Worker.CancellationPending)
                {
                    if (Mode == t_mode.ready)
                    {
                        byte[] _buff;
                        if ((buff_len - _buff_cntr) > _frag_count)
                        {
                            _buff = new byte[_frag_count];
                        }
                        else
                        {
                            _buff = new byte[buff_len - _buff_cntr];
						}
                        Array.Copy(Send_Comm_MX_buffer, _buff_cntr, _buff, 0, _buff.Length);
                        // Every fragment is sent with record index 0 and its byte offset in the
                        // combined buffer, so the offset runs across record boundaries.
                        set_comm_matrix_req(Device_Addr_Value, _buff, 0, _buff_cntr);
                        WaitForAnsw();
                        _buff_cntr += _buff.Length;
                        // For example, a 100-byte buffer is sent as 48, 48 and 4 bytes. After the
                        // third fragment the counter reaches 100 and the FRAM commit is sent.
                        if (_buff_cntr >= buff_len)  // если мы отправили все комманды то после их приема нужно отправить комманду записи во flash
                        {
                            set_comm_mtrx_2_fram_req((byte)e.Argument); // запись во FRAM
                            WaitForAnsw();
                        }
                        progress_cntr= (int)((float)_buff_cntr / buff_len * 100);
                        Worker.ReportProgress(progress_cntr);// помещаем данные в ProgressBar MainForm
					}
                }
            }
            Worker.ReportProgress(100); // помещаем данные в ProgressBar MainForm
        }
        
        /// <summary>
        /// Writes only the records flagged in bit 0 of pa_comm_mx_write_to_dev_params, scanning all
        /// 64 slots. It sends the FRAM commit once the scan passes index 63, without waiting for
        /// its answer, and then clears every flag.
        /// </summary>
        private void set_comm_mx(object sender, DoWorkEventArgs e)
        {
            ushort ii = 0;
            byte device_addr = (byte)e.Argument;
            int need_write_cnt = 0; // количество записей, которые необходимо записать

            for (int i = 0; i < 64; i++) // перебираем все записи исполнительной схемы
            {
                // Flagged records are counted first. When none is set, nothing is sent and the
                // flags are left untouched.
                if ((device.pa_comm_mx_write_to_dev_params[i] & (byte)1) != 0) { need_write_cnt++; } // считаем все выделенные записи
            }

            if (need_write_cnt > 0)
            {
                while (ii < 64 && !Worker.CancellationPending)
                {
                    if (Mode == t_mode.ready)
                    {
                        if ((device.pa_comm_mx_write_to_dev_params[ii] & (byte)1) != 0)
                        {
                            set_comm_matrix_req((byte)e.Argument, ii, device.pa_comm_mx[ii]); // пишем исполнительную схему
                            WaitForAnsw();
                        }
                        int progress_cntr = (int)((float)ii / need_write_cnt * 100);
                        Worker.ReportProgress(progress_cntr); // помещаем данные в ProgressBar MainForm
                        // ii advances only on passes made in ready mode, so a slot is never
                        // skipped while the mode is busy.
                        if ((++ii) >= 64)  // если мы отправили все комманды то после их приема нужно отправить комманду записи во flash
                        {
                            set_comm_mtrx_2_fram_req((byte)e.Argument); // запись во FRAM
                        }
                    }
                }
                // Flags are cleared once the loop ends, including when it ended because of
                // cancellation.
                for (int i = 0; i < 64; i++) // очищаем выделение всех записей исполнительной схемы после записи  в устройство
                {
                    device.pa_comm_mx_write_to_dev_params[i] = 0;
                }
            }
            Worker.ReportProgress(100); // помещаем данные в ProgressBar MainForm		
        }
        
    
        /// <summary>
        /// Starts set_one_dev_settings with the target address and the suspend flag. The progress
        /// text is assigned after RunWorkerAsync has been called.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET)]
        public void SetDevSettingsOneDev(byte _to_device, bool need_suspend)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_SET;
                one_dev_settings_param _args = new one_dev_settings_param
                {
                    _to_device = _to_device,
                    need_suspend = need_suspend
                };
                ReloadWorker(set_one_dev_settings);
                Worker.RunWorkerAsync(_args);
                _progress_desc = "Запись настроек в устройство № " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device), Device_t.GetDeviceSubTypeFromDevAdd(_to_device))+" №" + Device_t.GetBlockNum(_to_device);
            }
        }

        /// <summary>
        /// Optionally suspends all devices, then sends the block's settings array from
        /// BlockSettingsDict in 48-byte fragments and marks the last one. If not cancelled, it asks
        /// the master to apply the settings with command 25, raises set_settings_ok, and reads the
        /// settings back by calling get_one_dev_settings on this same worker thread.
        /// </summary>
        private void set_one_dev_settings (object sender, DoWorkEventArgs e)
        {
            // An argument of any other type skips all of the work and only reports 100%.
            if (e.Argument is one_dev_settings_param)
            {
                byte _to_device = ((one_dev_settings_param)e.Argument)._to_device;
                bool need_suspend = ((one_dev_settings_param)e.Argument).need_suspend;
                int progress_cntr = 0;

                if (need_suspend)
                {
                    // Suspension failure reports 100% and out_of_order_err, and returns before any
                    // settings are sent.
                    if (!_wrkr_suspend_all_devices())
                    {
                        Worker.ReportProgress(100);
                        if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.out_of_order_err);
                        return;
                    }
                }
                byte[] buffer = device.BlockSettingsDict[_to_device].GetSettingsArrayToSent();
                int fragment_size = 48;
                int _buff_cntr = 0;
                int _fragment_len = 0;
                bool _last_frag=false;
                while (_buff_cntr < buffer.Length && !Worker.CancellationPending)
                {
                    if (Mode == t_mode.ready)
                    {
                        // The fragment is marked last when at most 48 bytes remain. For a 100-byte
                        // array the fragments are 48, 48 and a final 4. For a 96-byte array the
                        // second 48-byte fragment is already the last one, because 96 > 48 + 48 is
                        // false.
                        if (buffer.Length > _buff_cntr + fragment_size)
						{
                            _fragment_len = fragment_size;
                            _last_frag=false;
                        }
						else
						{
                            _fragment_len=(int)buffer.Length-_buff_cntr;
                            _last_frag=true;
						}

                        // Progress is reported before each fragment is sent, so it shows the bytes
                        // already sent. For example, with 100 bytes it shows 0, 48 and 96.
                        progress_cntr = (int)((float)_buff_cntr / buffer.Length * 100);
                        Worker.ReportProgress(progress_cntr);// помещаем данные в ProgressBar MainForm

                        byte[] _buff = new byte[_fragment_len];
                       
                        Array.Copy(buffer, _buff_cntr, _buff, 0, _fragment_len);

                        write_dev_settings_req(_to_device, _buff, _buff_cntr, _last_frag);
                        // The offset advances before the wait, so the next pass always sends the
                        // following slice, whatever the answer was.
                        _buff_cntr += _fragment_len;
                        WaitForAnsw();
                    }
				}
                if (!Worker.CancellationPending)
                {
                    // Command 25 goes to the master device and carries the target block address as
                    // its argument.
                    command_req(device.MstrDevID.DevAddr, 25, _to_device); //Записи настроек в устройство 
                    WaitForAnsw(400);
                    // set_settings_ok is raised after the 400 ms answer wait, without the answer
                    // being inspected.
                    if (OnEventOccured != null) OnEventOccured(t_ReqManagerMssg.set_settings_ok);
                    WaitForAnsw(1000);
                    DoWorkEventArgs _e = new DoWorkEventArgs(_to_device);
                    // The read-back reuses the settings-read handler directly, giving it a fresh
                    // DoWorkEventArgs that carries the same address.
                    get_one_dev_settings(this, _e);
                }
            }
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts set_dev_hwrp with no argument, after checking that the worker is idle and
        /// installing the handler.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_WRITE)]
        public void SetDevHWRP()
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_WRITE;
                ReloadWorker(set_dev_hwrp);
                Worker.RunWorkerAsync();
            }
        }

    }
}
