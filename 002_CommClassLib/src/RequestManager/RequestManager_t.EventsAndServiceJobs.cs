/*
 * Runs the request manager's background jobs and raises its events. Most public action methods
 * start a job only when the shared Worker is idle: they set DoWorkHandler (and usually ReqHolder),
 * install the job's DoWork handler through ReloadWorker, and then call RunWorkerAsync. Each
 * handler runs on the worker thread. It sends requests, blocks in WaitForAnsw, reads the shared
 * answer_req field, and reports progress. Many loops advance only while Mode is ready and stop on
 * cancellation or error mode. A speed-test routine builds t_TranslTestResults records into
 * transl_test_results, and small private methods pass a request holder on to delegate fields when
 * they are set.
 */
using System;
using System.Collections.Generic;
using System.Timers;

using CommClassLib.Utils;
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.ViewManager;
using CommClassLib.Reflection;
using System.ComponentModel;

namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Менеджер запросов
    /// </summary>
    public partial class RequestManager_t
    {
        #region Кастомные эвэнты

        #region Ивэнты менеджера запросов

        /// <summary>
        /// Событие - начало действия
        /// </summary>
        public event ReqManagerActionProcessEv OnStartAction;
        /// <summary>
        /// Событие - конец действия
        /// </summary>
        public event ReqManagerActionProcessEv OnEndAction;
        /// <summary>
        /// Событие окончания процесса обновления программы устройства
        /// </summary>
        public event OnEndFWUpdateProcessMessageEv OnEndFWUpdateProcess;
        /// <summary>
        /// Событие изменения текста прогресса действия
        /// </summary>
        public event OnActionProgressChangedEv OnActionProgressChanged;

        /// <summary>
        /// Событие - произошло изменение состояния клиента
        /// </summary>
        public event OnClientStatusChangedEv OnClientStatusChanged;

        /// <summary>
        /// Событие - произошло произошло событие на стороне устройства
        /// </summary>
        public event OnEventOccuredEv OnEventOccured;

        /// <summary>
        /// Вызов события - произошло событие на стороне устройства
        /// </summary>
        public void CallOnEventOccured(t_ReqManagerMssg msg)
        {
            // The null check makes raising the event with no subscribers a no-op; subscribers run
            // on the caller's thread, which is the worker thread when this is called from a job.
            if (OnEventOccured != null)
            {
                OnEventOccured(msg);
            }
        }

        #endregion Ивэнты менеджера запросов

        #endregion Кастомные эвэнты

        #region Переменные для тестирования скорости установления соединения

        /// <summary>
        /// PC2DEVTranslTestNoAnswerInc
        /// </summary>
        private void PC2DEVTranslTestNoAnswerInc()
        {
            // Adds one to the repeat-after-no-answer counter of the record the speed test is
            // currently filling, so that record must already exist when this runs.
            _current_transl_test_result.ReqManagerNonAnswerRepeat++;
        }

        /// <summary>
        /// Рассчитать производительность чтения и записи
        /// </summary>
        private void pc2dev_transl_test_routine(object sender, DoWorkEventArgs e)
        {
            // _progr is a rolling value from 0 to 99 rather than a real percentage, because the
            // total number of rounds is never computed; _progr2 only throttles how often it is
            // reported.
            int _progr = 0;       //прогресс
            int _progr2 = 0;
            byte addr = 0;
            Random rnd = new Random();
            uint bytes_to_send = 0;
            List<byte> _addr_lst = new List<byte>();
            int current_addr = 0;
            // The argument comes in one of two shapes: a bare uint byte budget, which uses every
            // address from the network specification, or a transl_test_worker_arg carrying both
            // the budget and its own address list.
            if (e.Argument.GetType() == typeof(uint))
            {
                bytes_to_send = (uint)e.Argument;
                _addr_lst = GetAddrListFromNwrkSpec();
            }

            if (e.Argument.GetType() == typeof(transl_test_worker_arg))
            {
                transl_test_worker_arg arg = (transl_test_worker_arg)(e.Argument);
                _addr_lst = arg._addr_lst;
                bytes_to_send = arg._bytes;
            }

            // With an empty address list, or an argument of neither shape, nothing is sent and the
            // routine only reports 100 at the end.
            if (_addr_lst.Count > 0)
            {
                // Devices are tested one at a time in list order, and each device gets a fresh
                // result record that carries the same byte budget.
                addr = _addr_lst[current_addr];
                this._current_transl_test_result = new t_TranslTestResults();
                this._current_transl_test_result.Device = addr;
                // The write payload is a fixed 48 bytes, refilled with random data on every round;
                // the read request below also asks for 48 bytes.
                byte[] wr_bytes = new byte[48];
                this._current_transl_test_result.BytesToSendPerDev = bytes_to_send;
                // Both sample timestamps start now, so the first speed sample is taken on the
                // first matching reply that arrives more than a second later.
                this._current_transl_test_result.LastTranslSpeedMeasureTimeStampTX = DateTime.Now;
                this._current_transl_test_result.LastTranslSpeedMeasureTimeStampRX = DateTime.Now;

                // The loop ends when the test is no longer in progress (this routine calls
                // PC2DEVTranslTestStop after the last device) or when the current device is marked
                // lost; a lost device ends the whole run, and its record is not added to
                // transl_test_results.
                while (PC2DEVTranslTestInProgress() && !device.LostDevices.IsLost(addr))
                {
                    // Each round is one write followed by one read, and both request sizes are
                    // added to BytesSended, so the budget counts request traffic. Example: a
                    // budget of 1000 with 100 bytes added per round runs ten rounds before
                    // switching devices.
                    if (this._current_transl_test_result.BytesSended < bytes_to_send)
                    {
                        rnd.NextBytes(wr_bytes);
                        // Lost marks are cleared just before each request, so the IsLost check in
                        // the loop condition sees only marks made after the clear that precedes
                        // the read.
                        device.LostDevices.UnlostAll();
                        debug_write_req(addr, wr_bytes);
                        // WaitForAnsw blocks until the reply has been stored in answer_req, which
                        // the very next check reads; any new request overwrites it.
                        WaitForAnsw();
                        // A write counts only when the reply has type 0xAA and param 0x10. Any
                        // other reply increments WrongAnsweredWriteRequests and adds nothing to
                        // the byte counters or the write timing.
                        if ((answer_req.type == 0xAA) && (answer_req.param == 0x10))
                        {
                            /* пришел ответ*/
                            this._current_transl_test_result.BytesSended += (uint)this.current_req.PacketSize;
                            this._current_transl_test_result.BytesReceived += (uint)this.answer_req.PacketSize;
                            this._current_transl_test_result.WriteTranslations++;
                            TimeSpan _last_req_time = this.Client.LastReqProcessingTime;
                            this._current_transl_test_result.TotalWriteTranslTime += _last_req_time;
                            DateTime _current_ts = DateTime.Now;
                            // Once more than 1000 ms have passed since the last TX sample, the
                            // bytes sent since then are divided by 1024. Example: BytesSended
                            // 150000 with 98800 at the last sample gives 51200 / 1024 = 50 for
                            // AverageWriteSpeed.
                            double last_tr_time = (_current_ts - this._current_transl_test_result.LastTranslSpeedMeasureTimeStampTX).TotalMilliseconds;
                            if (last_tr_time > 1000)
                            {
                                UInt32 _current_exc = (this._current_transl_test_result.BytesSended - _current_transl_test_result.LastTranslSpeedMeasureBytesSended);
                                this._current_transl_test_result.AverageWriteSpeed = (float)(_current_exc) / 1024;
                                this._current_transl_test_result.LastTranslSpeedMeasureTimeStampTX = _current_ts;
                                this._current_transl_test_result.LastTranslSpeedMeasureBytesSended = this._current_transl_test_result.BytesSended;
                                // At least the write just counted falls inside the window, so
                                // WriteTranslationsIn_1Sec is at least 1 and the division below
                                // never divides by zero. Example: 40 writes totalling 800 ms of
                                // processing time give an average of 20 ms.
                                this._current_transl_test_result.WriteTranslationsIn_1Sec = this._current_transl_test_result.WriteTranslations - this._current_transl_test_result.WriteTranslationsPrev;
                                this._current_transl_test_result.WriteTranslAverageTime = (float)(this._current_transl_test_result.TotalWriteTranslTime.TotalMilliseconds / this._current_transl_test_result.WriteTranslationsIn_1Sec);
                                // The accumulated time and the previous count are reset so that
                                // the next sample covers only the next window.
                                this._current_transl_test_result.TotalWriteTranslTime = new TimeSpan(0);
                                this._current_transl_test_result.WriteTranslationsPrev = this._current_transl_test_result.WriteTranslations;
                            }
                        }
                        else
                        {
                            //пришло подтверждение, но что-то не так с пакетом, т.е. переданный байт не соответствует переданному
                            this._current_transl_test_result.WrongAnsweredWriteRequests++;
                        }
                        // The read half of the round runs whether or not the write was accepted.
                        device.LostDevices.UnlostAll();
                        debug_read_req(addr, 48);
                        WaitForAnsw();
                        // A read counts only when the reply has type 0x8C and addr 0x21; any other
                        // reply increments WrongAnsweredReadRequests.
                        if ((answer_req.type == 0x8C) && (answer_req.addr == 0x21))
                        {
                            this._current_transl_test_result.ReadTranslations++;
                            TimeSpan _last_req_time = this.Client.LastReqProcessingTime;
                            this._current_transl_test_result.TotalReadTranslTime += _last_req_time;
                            // When the reply carries data, the whole reply packet size is counted,
                            // not just its payload length.
                            if (answer_req.data != null)
                            {
                                uint _datalen = (uint)answer_req.GetData().Length;
                                this._current_transl_test_result.BytesReceived += (uint)answer_req.PacketSize;
                            }
                            else
                            {
                                this._current_transl_test_result.BytesReceived += 13; /*13 байт - пакет в котором пришло подтверждение - сохранили ариф*/
                            }
                            // The read request's own size is also added to BytesSended, so reads
                            // use up the per-device budget too.
                            this._current_transl_test_result.BytesSended += (uint)this.current_req.PacketSize;
                            DateTime _current_ts = DateTime.Now;
                            double last_tr_time = (_current_ts - this._current_transl_test_result.LastTranslSpeedMeasureTimeStampRX).TotalMilliseconds;
                            if (last_tr_time > 1000)
                            {

                                // This is the same sampling as for writes, but it uses the RX
                                // timestamp and BytesReceived, which also includes the write
                                // replies counted above. The read that was just counted keeps the
                                // divisor at 1 or more.
                                UInt32 _current_exc = (this._current_transl_test_result.BytesReceived - this._current_transl_test_result.LastTranslSpeedMeasureBytesReceived);
                                this._current_transl_test_result.AverageReadSpeed = (float)(_current_exc) / 1024;
                                this._current_transl_test_result.LastTranslSpeedMeasureTimeStampRX = _current_ts;
                                this._current_transl_test_result.LastTranslSpeedMeasureBytesReceived = this._current_transl_test_result.BytesReceived;
                                this._current_transl_test_result.ReadTranslationsIn_1Sec = this._current_transl_test_result.ReadTranslations - this._current_transl_test_result.ReadTranslationsPrev;
                                this._current_transl_test_result.ReadTranslAverageTime = (float)(this._current_transl_test_result.TotalReadTranslTime.TotalMilliseconds / this._current_transl_test_result.ReadTranslationsIn_1Sec);
                                this._current_transl_test_result.TotalReadTranslTime = new TimeSpan(0);
                                this._current_transl_test_result.ReadTranslationsPrev = this._current_transl_test_result.ReadTranslations;
                            }
                        }
                        else
                        {
                            //пришло подтверждение, но что-то не так с пакетом, т.е. переданный байт не соответствует переданному
                            this._current_transl_test_result.WrongAnsweredReadRequests++;
                        }


                        // _progr wraps from 99 back to 0, and a report is sent every sixth round.
                        // Example: rounds 1 to 5 send nothing, and round 6 reports 6 and resets
                        // _progr2.
                        if ((_progr = _progr + 1) > 99) { _progr = 0; }
                        if ((_progr2 = _progr2 + 1) > 5) { Worker.ReportProgress(_progr); _progr2 = 0; }
                    }
                    else
                    {
                        // When the budget is reached, the finished record is stored before the
                        // next device's record replaces it.
                        this.transl_test_results.Add(this._current_transl_test_result);
                        //switch to next device
                        if ((current_addr = current_addr + 1) < _addr_lst.Count)
                        {
                            this._current_transl_test_result = new t_TranslTestResults();
                            addr = _addr_lst[current_addr];
                            this._current_transl_test_result.Device = addr;
                            this._current_transl_test_result.BytesToSendPerDev = bytes_to_send;
                        }
                        else
                        {
                            // After the last address the test is stopped, which makes the loop
                            // condition false on its next check.
                            PC2DEVTranslTestStop();
                        }
                    }
                }
            }
            // 100 is reported on every exit path, including an empty list or a lost device.
            _progr = 100;
            Worker.ReportProgress(_progr);
        }
        #endregion

        #region Обработчики Запроса состояния устройств

        /// <summary>
        /// Запрос состояния
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_STATE_READ)]
        public void CheckDevStateFromAll(t_request_manager_req_holder_type _holder)
        {
            // A call made while the worker is busy is dropped without notice.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_STATE_READ;
                Worker.ReqHolder = _holder;
                // The speed-test flag is set and the speed-test result list is emptied here as
                // well, before the handler is swapped.
                this.transl_test_in_progress = true;
                transl_test_results = new List<t_TranslTestResults>();

                // The handler is swapped before RunWorkerAsync, so the job runs
                // devstate_read_from_all and not whatever handler was installed before.
                ReloadWorker(new DoWorkEventHandler(devstate_read_from_all));
                Worker.RunWorkerAsync();
                
            }
            
        }
        /// <summary>
        /// Запрос состояния от всех устройств
        /// </summary>
        private void devstate_read_from_all(object sender, DoWorkEventArgs e)
        {
            // 100 is reported once the poll returns, whether it finished, hit error mode or was
            // cancelled.
            _wrkr_read_dev_state();
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Запрос состояния PWR
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_PWR_STATE_READ)]
        public void CheckDevPWRFromAll(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_PWR_STATE_READ;
                Worker.ReqHolder = _holder;
                this.transl_test_in_progress = true;
                transl_test_results = new List<t_TranslTestResults>();

                ReloadWorker(new DoWorkEventHandler(dev_pwr_state_read_from_all));
                // The progress description is set before the job starts, so progress reports from
                // this job carry this text.
                _progress_desc = "Получение состояния питания устройств";
                Worker.RunWorkerAsync();

            }

        }
        /// <summary>
        /// Запрос состояния питания от всех устройств
        /// </summary>
        private void dev_pwr_state_read_from_all(object sender, DoWorkEventArgs e)
        {
            List<byte> _addr_lst = GetAddrListFromNwrkSpec();
            int i = 0;
            // The index advances only in ready mode, so the same unit is retried until the manager
            // is ready; the loop stops on error mode or cancellation.
            while ( i < _addr_lst.Count && Mode != t_mode.error && !Worker.CancellationPending)
            {
                if (Mode == t_mode.ready)
                {
                    // Each request is followed by a blocking wait, so units are polled strictly
                    // one after another.
                    read_dev_pwr_state_req(_addr_lst[i]);
                    WaitForAnsw();
                    // Only a reply of type 0xAA with param 2 changes anything; the unit type comes
                    // from the replying address (to_device), not from the list entry.
                    if ((answer_req.type == 0xAA) && (answer_req.param == 2))
                    {
                        byte dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(answer_req.to_device);

                        // Units of any other type leave PwrState untouched. This routine only
                        // writes false and never sets a flag to true. Example for MM: address 36
                        // clears slot 2.
                        switch (dev_type)
                        {
                            case (byte)t_cbnt_ntwrk_dev_type.ERM:
                                // Power flags are indexed from the unit address: ERM units map
                                // from address 18 onward to slots starting at 12, MM units from
                                // address 34 to slots starting at 0. Example: ERM at address 20
                                // sets slot 14.
                                this.device.PwrState[(answer_req.to_device - 18) + 12] = false;
                                break;
                            case (byte)t_cbnt_ntwrk_dev_type.MM:
                                this.device.PwrState[(answer_req.to_device - 34)] = false;
                                break;
                        }
                    }
                    // The index advances after every request in ready mode, whatever the reply, so
                    // each unit gets exactly one attempt.
                    i++;
                }
            }
            Worker.ReportProgress(100);
        }

        #endregion

        #region Обработчики Запроса бэкапирования перед выходом

        /// <summary>
        /// Запрос бэкапа перед выходом
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT)]
        public void BackUpBeforeExit(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_BACKUP_BEFORE_EXIT;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(dev_backup_before_exit));
                _progress_desc = "Сохранение данных на устройстве";                
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// обработка перед выходом
        /// </summary>
        private void dev_backup_before_exit(object sender, DoWorkEventArgs e)
        {
            int timeout_count = 0;
            // The backup command is sent only when the master does not already report a running
            // backup; the state is then read once before polling.
            if (!device.CommonDevInfo.isMstrStoreBackUpNow)
            {
                command_req(device.MstrDevID.DevAddr, (byte)command_req_type.cmd_to_backup, 0);
                WaitForAnsw();
            }

            read_backup_state_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            // Each pass reads the backup state, waits for the reply and then calls
            // WaitForAnsw(1000), and the 30-second limit counts these passes. The loop ends early
            // as soon as isMstrStoreBackUpNow reads false, and no progress is reported on either
            // exit.
            while ((device.CommonDevInfo.isMstrStoreBackUpNow) && (timeout_count < 30)) //таймаут 30 сек.
            {
                read_backup_state_req(device.MstrDevID.DevAddr);
                WaitForAnsw();
                WaitForAnsw(1000);
                timeout_count++;
            }

        }
        #endregion

        #region Обработчики Запроса закрытия сессии

        /// <summary>
        /// Запрос закрытия сессии
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_CLOSE_SESSION)]
        public void CloseSession(t_request_manager_req_holder_type _holder)
        {
            // The running action is cancelled first. The close request is then sent on the
            // caller's own thread rather than as a worker job, and only if the worker is no longer
            // busy.
            CancelAction();
            if (!Worker.IsBusy)
            {
                if (device.session_info.State != 255)
                {
                    close_session_req(device.CommonDevInfo.DevCnnctd2PCAddr);
                    // The wait uses DefDelayBetweenInstallActions as its argument instead of the
                    // default wait.
                    WaitForAnsw(DefDelayBetweenInstallActions);
                }
            }
        }
        /// <summary>
        /// Закрытие сессии
        /// </summary>
        private void dev_close_session(object sender, DoWorkEventArgs e)
        {
            // The close request goes to the address of the device connected to the PC, and the job
            // then reports 100.
            close_session_req(device.CommonDevInfo.DevCnnctd2PCAddr);
            WaitForAnsw();
            Worker.ReportProgress(100);
        }

        #endregion

        #region функции рабочего потока



        /// <summary>
        /// прочитать информацию об устройствах
        /// </summary>
        public void _wrkr_read_dev_state()
        {
            
            // The address list is taken from the network specification before any request is sent
            // in this method.
            List<byte> _addr_lst = GetAddrListFromNwrkSpec();
            int ret = 0;
            
            // Address 0 is queried first, and its reply decides the boot-mode check below. In boot
            // mode no per-unit polling happens.
            read_devstate_req(0);
            WaitForAnsw();
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                // The index advances only in ready mode, so a unit is retried until the manager is
                // ready. Error mode or cancellation ends the poll, and a unit's description is set
                // just before its request.
                while (ret < _addr_lst.Count && Mode != t_mode.error && !Worker.CancellationPending)
                {
                    if (Mode == t_mode.ready)
                    {
                        _progress_desc = "Получение состояния устройства " +
                                 Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr_lst[ret]),
                                     Device_t.GetDeviceSubTypeFromDevAdd(_addr_lst[ret])) +
                                 " №" + Device_t.GetBlockNum(_addr_lst[ret]);
                        read_devstate_req(_addr_lst[ret]);
                        WaitForAnsw();
                        ret++;
                    }
                }

            }
        }
        /// <summary>
        /// приостановить работу всех устройств
        /// </summary>
        public bool _wrkr_suspend_all_devices()
        {
            // The method returns true when every unit ends up stopped or was already stopped, and
            // false as soon as one unit fails. An empty list returns true.
            bool ret = true;
            List<byte> _addr_lst;
            UInt16 _dev_state = 0;

            // In boot mode only the device connected to the PC is handled, not the whole network
            // specification.
            if (!device.CommonDevInfo.isDevCnnctd2PCInBootMode)
            {
                _addr_lst = GetAddrListFromNwrkSpec();
            }
            else
            {
                _addr_lst = new List<byte>(); 
                _addr_lst.Add(device.CommonDevInfo.DevCnnctd2PCAddr);                
            }
            
            int count = 0;
            //подготовка
            if (_addr_lst.Contains(device.MstrDevID.DevAddr))
            {
                _addr_lst.Remove(device.MstrDevID.DevAddr);
                _addr_lst.Add(device.MstrDevID.DevAddr);
            }

            if (_addr_lst.Count > 0)
            {
                // The index advances only on a confirmed stop or on a unit already stopped, and
                // the loop itself checks neither cancellation nor error mode.
                while (ret && (count < _addr_lst.Count))
                {
                    if (Mode == t_mode.ready)
                    {
                        read_devstate_req(_addr_lst[count]);
                        WaitForAnsw();
                        _dev_state = device.GetDevState(_addr_lst[count]);
                        // The state word is read fresh for this unit. Only when bit 0x0002 is set
                        // is the stop request sent; otherwise the unit is skipped.
                        if ((_dev_state & 0x0002) > 0) //если состояние - пуск - выключим
                        {
                            DoWorkEventArgs dwevargs = null;
                            dwevargs = new DoWorkEventArgs(false);
                            // clear_dev_info is called directly on this thread with a false
                            // argument rather than being started as a worker job.
                            clear_dev_info(null, dwevargs);
                            WaitForAnsw();
                            // Only a reply param of 5 leads to a re-read of the state; any other
                            // reply ends the loop with false.
                            if (answer_req.param == 5)
                            {
                                //wait for suspending
                                read_devstate_req(_addr_lst[count]);
                                WaitForAnsw();
                                // An exception from GetDevState is swallowed without advancing the
                                // index, so the same unit goes through the whole sequence again on
                                // the next pass.
                                try
                                {
                                    _dev_state = device.GetDevState(_addr_lst[count]);
                                    if ((_dev_state & 0x0002) == 0)
                                    {
                                        count++;
                                    }
                                    else
                                    {
                                        ret = false;
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            count++;
                        }
                    }
                }
            }
            
            return ret;
        }

        /// <summary>
        /// поставить все устройства на реле
        /// </summary>
        private bool _wrkr_put_on_operate_all_devices()
        {
            // This mirrors the suspend routine, but it keeps the network specification order, runs
            // no boot-mode branch and returns false for an empty list.
            bool ret = true;
            List<byte> _addr_lst;
            _addr_lst = GetAddrListFromNwrkSpec();            
            int count = 0;
            
            if (_addr_lst.Count > 0)
            {
                while (ret && (count < _addr_lst.Count))
                {
                    if (Mode == t_mode.ready)
                    {
                        command_req(_addr_lst[count], (byte)command_req_type.cmd_to_operate, 0);
                        WaitForAnsw();
                        // A reply param of 5 is required, and after the re-read bit 0x0002 must be
                        // set, before the next unit is handled; otherwise the loop stops with
                        // false.
                        if (answer_req.param == 5)
                        {
                            //wait for start
                            read_devstate_req(_addr_lst[count]);
                            WaitForAnsw();
                            UInt16 _dev_state = 0;
                            _dev_state = device.GetDevState(_addr_lst[count]);
                            if ((_dev_state & 0x0002) > 0)
                            {
                                count++;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                }
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        #endregion

        #region Обработчики для исследований

        /// <summary>
        /// Запрос значения датчика температуры с DSP
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET)]
        public void DSPTempSensorValueGet(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DSP_TEMP_SENS_VALUE_GET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dsp_temp_sensor_value_get));
                _progress_desc = "temp_get";
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Запрос значения датчика температуры с DSP
        /// </summary>
        private void dsp_temp_sensor_value_get(object sender, DoWorkEventArgs e)
        {
            // The request is repeated until a reply of type 140 arrives or the job is cancelled.
            // No device address is passed, and 100 is reported either way.
            bool ret = false;
            while (!Worker.CancellationPending && !ret)
            {
                read_dsp_temp_sens_value_req();
                WaitForAnsw();
                if (answer_req.type == 140) { ret = true; }
            }

            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Запрос значения смещения тока I на передачу
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET)]
        public void DSP_TX_I_ShiftValueGet(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_I_VALUE_GET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dsp_tx_i_shift_value_get));
                _progress_desc = "tx_i_shift_get";
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Запрос значения смещения тока I на передачу
        /// </summary>
        private void dsp_tx_i_shift_value_get(object sender, DoWorkEventArgs e)
        {
            bool ret = false;
            while (!Worker.CancellationPending && !ret)
            {
                read_dsp_tx_i_shift_value_req();
                WaitForAnsw();
                if (answer_req.type == 140) { ret = true; }
            }

            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Запрос значения смещения тока Q на передачу
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET)]
        public void DSP_TX_Q_ShiftValueGet(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_Q_VALUE_GET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dsp_tx_q_shift_value_get));
                _progress_desc = "tx_q_shift_get";
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Запрос значения смещения тока Q на передачу
        /// </summary>
        private void dsp_tx_q_shift_value_get(object sender, DoWorkEventArgs e)
        {
            // This uses the same retry-until-type-140 pattern, sending the Q shift read request.
            bool ret = false;
            while (!Worker.CancellationPending && !ret)
            {
                read_dsp_tx_q_shift_value_req();
                WaitForAnsw();
                if (answer_req.type == 140) { ret = true; }
            }

            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Запись значения смещения тока I на передачу
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET)]
        public void DSP_TX_I_ShiftDeltaSet(UInt16 param, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_I_DELTA_SET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dsp_tx_shift_delta_set));
                _progress_desc = "tx_i_shift_delta_set";
                List<object> lp = new List<object>();
                lp.Add(param);
                byte cmd = 1;
                lp.Add(cmd);
                Worker.RunWorkerAsync(lp);
            }
        }
        /// <summary>
        /// Запись значения смещения тока Q на передачу
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET)]
        public void DSP_TX_Q_ShiftDeltaSet(UInt16 param, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DSP_DAC_SHIFT_Q_DELTA_SET;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(dsp_tx_shift_delta_set));
                _progress_desc = "tx_q_shift_delta_set";
                // This uses the same packing as for I, with selector 2 choosing the Q request in
                // the shared handler.
                List<object> lp = new List<object>();
                lp.Add(param);
                byte cmd = 2;
                lp.Add(cmd);
                Worker.RunWorkerAsync(lp);
            }
        }

        /// <summary>
        /// Запись значения смещения тока I или Q на передачу
        /// </summary>
        private void dsp_tx_shift_delta_set(object sender, DoWorkEventArgs e)
        {
            // The unboxing casts need exactly a UInt16 and a byte in that order; a selector other
            // than 1 or 2 ends the loop without sending anything.
            List<object> lp = e.Argument as List<object>;
            UInt16 param = (UInt16)lp[0];
            byte cmd = (byte)lp[1];
            bool ret = false;

            while (!Worker.CancellationPending && !ret)
            {
                if (cmd == 1)
                {
                    write_dsp_tx_i_shift_delta_req(param);
                }
                else
                    if (cmd == 2)
                {
                    write_dsp_tx_q_shift_delta_req(param);
                }
                else
                {
                    ret = true;
                }

                // The wait and the type check run only when a request was actually sent in this
                // pass; a reply of type 140 ends the retry loop.
                if (!ret)
                {
                    WaitForAnsw();
                    if (answer_req.type == 140) { ret = true; }
                }
            }

            Worker.ReportProgress(100);
        }
        #endregion

        #region Обработчики Запросов настроек

        #region Сброс настроек устройства по умолчанию
        /// <summary>
        /// Сброс настроек устройства
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_RESET_SETTINGS)]
        public void ResetSettings(byte _to_device, t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_RESET_SETTINGS;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(reset_settings));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Обработчик - сбрасывает настройки устройства
        /// </summary>
        private void reset_settings(object sender, DoWorkEventArgs e)
        {
            // e.Argument is the target address boxed as a byte by ResetSettings, and it is used
            // both for the description and as the frame's destination.
            _progress_desc = "Получение настроек от устройства " +
                                 Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET((byte)e.Argument),
                                     Device_t.GetDeviceSubTypeFromDevAdd((byte)e.Argument)) +
                                 " №" + Device_t.GetBlockNum((byte)e.Argument);

            comm_client.pc2device_frame _pc2dev_fr;
            // The frame is built by hand with no payload (size 0, data null) and handed to
            // req_complete.
            _pc2dev_fr = new comm_client.pc2device_frame();
            _pc2dev_fr.to_device = (byte)e.Argument;
            _pc2dev_fr.type = 140;
            _pc2dev_fr.addr = 0x08; //reset to default
            _pc2dev_fr.param = 0;
            _pc2dev_fr.size = 0;
            _pc2dev_fr.data = null;
            req_complete(_pc2dev_fr);

            WaitForAnsw();
            // The settings view is flagged for refresh after the reply, whatever the reply
            // contains.
            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            Worker.ReportProgress(100);
        }

        #endregion

        #region Запись HWVersion в устройство

        /// <summary>
        /// Unlike most actions, this one takes no holder and leaves Worker.ReqHolder unassigned.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE)]
        public void SetHWVersion(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HARDWARE_VERSION_WRITE;
                ReloadWorker(new DoWorkEventHandler(set_hw_version));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// If the address has no entry in BlocksHardwareDict, nothing is sent and only 100 is
        /// reported.
        /// </summary>
        private void set_hw_version(object sender, DoWorkEventArgs e)
        {

            List<byte> dataToSend = new List<byte>();
            byte _addr = (byte)e.Argument;

            if (device.BlocksHardwareDict.ContainsKey(_addr))
            {
                // The payload is the BitConverter bytes of HWRendition in host byte order followed
                // by one HWVersion byte. For example, a 16-bit rendition 0x0102 on a little-endian
                // host gives 0x02, 0x01 and then the version.
                dataToSend.AddRange(BitConverter.GetBytes(device.BlocksHardwareDict[_addr].HWRendition));
                dataToSend.Add(device.BlocksHardwareDict[_addr].HWVersion);
                _progress_desc = "Запись версии платы в устройство " +
                                 Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr),
                                              Device_t.GetDeviceSubTypeFromDevAdd(_addr)) +
                                 " №" + Device_t.GetBlockNum(_addr);


                comm_client.pc2device_frame _pc2dev_fr;
                _pc2dev_fr = new comm_client.pc2device_frame();
                _pc2dev_fr.to_device = (byte)e.Argument;
                _pc2dev_fr.type = (byte)dev_req_type.cmd_write_dev_context;	//50
                _pc2dev_fr.param = 0;
                // size is the payload byte count, so it tracks whatever length BitConverter
                // produced for HWRendition.
                _pc2dev_fr.size = (ushort)dataToSend.Count;
                _pc2dev_fr.data = dataToSend.ToArray();
                req_complete(_pc2dev_fr);

                WaitForAnsw();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            }
            Worker.ReportProgress(100);
        }

        #endregion

        #region Чтение  HWVersion из устройства

        /// <summary>
        /// Like the write action, this one sets no ReqHolder before starting the job.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ)]
        public void GetDevHardwareVer(byte _to_device)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HARDWARE_VERSION_READ;
                ReloadWorker(new DoWorkEventHandler(get_device_hardware_version));
                Worker.RunWorkerAsync(_to_device);
            }

        }

        private void get_device_hardware_version(object sender, DoWorkEventArgs e)
        {
            byte _addr = (byte)e.Argument;
            // Mode is checked once. If it is not ready, the job ends without a request, a refresh
            // or any progress report.
            if (Mode == t_mode.ready)
            {
                _progress_desc = "Получение версии платы от устройства " +
                                 Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                     (t_cbnt_ntwrk_dev_type) Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr), 
                                     Device_t.GetDeviceSubTypeFromDevAdd(_addr)) +
                                     " №" + Device_t.GetBlockNum(_addr);
                read_dev_context_req(_addr, 23, 0);
                WaitForAnsw();
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                Worker.ReportProgress(100);
            }
        }


        [attrMethodReqManagerActionType(t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ)]
        public void GetAllDevHardwareVer(t_request_manager_req_holder_type holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.ALL_DEV_HARDWARE_VER_READ;
                Worker.ReqHolder = holder;
                ReloadWorker(new DoWorkEventHandler(get_all_dev_hardware_ver));
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The network specification is first read from the master. Units are queried only if that
        /// reply has type 0x00 and addr 2; otherwise the job ends with no progress report and no
        /// refresh.
        /// </summary>
        private void get_all_dev_hardware_ver(object sender, DoWorkEventArgs e)
        {
            UInt16 current_address = 0;
            byte _addr = 0;
            int progr = 0;

            bool ret = true;
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();
            if ((answer_req.type == 0x00) && (answer_req.addr == 2))
            {
                List<byte> _addr_lst = GetAddrListFromNwrkSpec();
                if (_addr_lst.Count > 0)
                {
                    // The loop leaves on cancellation or once every address has been handled, and
                    // it waits without advancing while Mode is not ready.
                    while (!Worker.CancellationPending && ret)
                    {
                        if (Mode == t_mode.ready)
                        {
                            if (current_address < _addr_lst.Count)
                            {
                                _addr = _addr_lst[current_address];
                                _progress_desc = "Получение версии платы от устройства " +
                                                 Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                                     (t_cbnt_ntwrk_dev_type) Device_t.CBNT_NTWRK_DEV_TYPE_GET(_addr), 
                                                     Device_t.GetDeviceSubTypeFromDevAdd(_addr)) +
                                                     " №" + Device_t.GetBlockNum(_addr);
                                read_dev_context_req(_addr, 23, 0);
                                WaitForAnsw();
                                // Progress is taken before the index advances. Example: with 4
                                // units the reports are 0, 25, 50 and 75, followed by 100 after
                                // the loop.
                                progr = (int) (((float)current_address / _addr_lst.Count) * 100);
                                Worker.ReportProgress(progr);
                                current_address++;
                            }
                            else
                            {
                                ret = false;
                            }
                        }
                    }
                    view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                    Worker.ReportProgress(100);
                }
            }
          
            
        }

        #endregion

        #region Чтение поддерживаемых версий связи

        /// <summary>
        /// Запрос поддерживаемых версий связи от устройств сети
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ)]
        public void GetSupportedLinkVersion(byte _to_device, t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SUPPORTED_LINK_VERSION_READ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(get_supported_link_version));
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Чтение поддерживаемых версий связи, которые еще не были прочитаны
        /// </summary>
        private void get_supported_link_version(object sender, DoWorkEventArgs e)
        {
            byte _addr = (byte)e.Argument;
            UInt16 addr_index = 0;
            int progr = 0;
            bool in_progress = true;

            // The specification is read from the address passed in rather than from the master;
            // after the check, _addr is reused for each unit in the list.
            read_cbnt_ntwrk_spec_req(_addr);
            WaitForAnsw();
            if ((answer_req.type == 0x00) && (answer_req.addr == 2))
            {
                List<byte> _addr_lst = GetAddrListFromNwrkSpec();
                if (_addr_lst.Count > 0)
                {
                    while (!Worker.CancellationPending && in_progress)
                    {
                        if (Mode == t_mode.ready)
                        {
                            if (addr_index < _addr_lst.Count)
                            {
                                _addr = _addr_lst[addr_index];
                                // Units whose supported link versions have already been read are
                                // skipped without a request, but they still count toward progress.
                                if (!device.IsSupportedLinkVerWasRead(_addr))
                                {
                                    read_dev_context_req(_addr, 21, 0);
                                    WaitForAnsw();
                                }
                                progr = (int)(((float)addr_index / _addr_lst.Count) * 100);
                                Worker.ReportProgress(progr);
                                addr_index++;
                            }
                            else
                            {
                                in_progress = false;
                            }
                        }
                        // 100 is reported on every pass of the loop, including passes where Mode
                        // is not ready, so listeners receive it between the per-unit values.
                        Worker.ReportProgress(100);
                    }
                }
            }
        }

        #endregion

        #endregion

        #region Обработчик событий на стороне устройства

        /// <summary>
        /// Убрать/добавить показ полученный истории событий устройств
        /// </summary>
        private void EventsFromCbntUpdate(t_request_manager_req_holder_type holder)
        {
            // The holder is passed on only when a delegate is assigned; otherwise the call does
            // nothing.
            if (From2DeviceReqEventsUpdateDelegate != null)
            {
                From2DeviceReqEventsUpdateDelegate(holder);
            }
        }

        #endregion Обработчик событий на стороне устройства

        private void BackUpEnd(t_request_manager_req_holder_type holder)
        {
            // This forwards the holder to the backup-end delegate when one is set.
            if (OnFrom2DeviceBackupEndDelegate != null)
            {
                OnFrom2DeviceBackupEndDelegate(holder);
            }
        }

        private void DevPWRStateRead(t_request_manager_req_holder_type holder)
        {
            // This forwards the holder to the power-state delegate when one is set.
            if (From2deviceReqDevPWRStateReadDelegate != null)
            {
                From2deviceReqDevPWRStateReadDelegate(holder);
            }
        }

        private void DevFRAMReaded(t_request_manager_req_holder_type holder)
        {
            // This forwards the holder to the FRAM delegate when one is set.
            if (From2deviceReqDevFRAMReadDelegate != null)
            {
                From2deviceReqDevFRAMReadDelegate(holder);
            }
        }

        private void DevStateFromDevSet(t_request_manager_req_holder_type holder)
        {
            // This forwards to the state-read delegate; the null-conditional call skips it when
            // none is set.
            From2deviceReqDevStateReadDelegate?.Invoke(holder);
        }

        private void DevAllStateAdvancedFromDevSet(t_request_manager_req_holder_type holder)
        {
            // This forwards to the advanced all-state delegate, and does nothing when none is set.
            From2deviceReqDevAllAdvancedStateReadDelegate?.Invoke(holder);
        }

        private void LogsFromDevGet(t_request_manager_req_holder_type holder)
        {
            // This forwards the holder to the log-read delegate when one is set.
            if (From2deviceReqReadLogsDelegate != null)
            {
                From2deviceReqReadLogsDelegate(holder);
            }
        }
    }
}
