using CommClassLib.Utils;
using CommClassLib.Device;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Svg;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using CommClassLib.Reflection;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// The _frame argument is not read; the frame is fetched again from Client. Every answer,
        /// whatever its status, replaces answer_req, which the worker methods inspect after
        /// WaitForAnsw().
        /// </summary>
        private void PACS_CommClientDevAnswerProcessing(CommClassLib.Comm_client.comm_client.pc2device_frame _frame)
        {
            CommClassLib.Comm_client.comm_client.pc2device_frame frame = Client.get_answer();
            byte[] data = frame.GetData();

            DataStorageKey dataStorageKey = new DataStorageKey(frame.to_device);
            answer_req = frame;

            bool device_answer_no_finished = false;

            if (frame.Checked)
            {
                // Type 0xAA marks a non-standard answer. Its param carries a status code, not
                // data, so nothing here is parsed from the payload.
                if (frame.type == 0xAA)
                {
                    // если ответ что нестандартные
                    if (frame.param == 5)
                    {
                        // в зависимости от типа запроса ответ - это код типа события
                        switch (current_req.type)
                        {
                            case 0x51:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_logout);
                                break;

                            case 0x54:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_create_user);
                                break;

                            case 0x55:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_edit_user);
                                break;

                            case 0x56:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_delete_user);
                                break;

                            case 0x57:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_db);
                                break;

                            case 0x61:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_clear_events);
                                break;
                            case 0x65:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_write_settings);
                                break;
                            case 0x66:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_settings);
                                break;

                            // запросы, которые вызывают реакцию только если их статус ответа равен "подтверждено"
                            case 0x63:
                                break;

                            case 0x68:
                                view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_restore_defaults);
                                break;

                            case 0x52:
                            case 0x53:
                            case 0x62:
                            case 0x64:
                            case 0x67:
                                break;
                        }
                    }
                    // если ответ что пользователь существует
                    else if(frame.param == 0x41)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_user_exist_err);
                    // если ответ что память заполнена
                    else if (frame.param == 0x42)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_full_mem_err);
                    // если ответ что пользователь не найден
                    else if (frame.param == 0x43)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_user_not_found_err);
                    // если ответ что ошибка авторизации
                    else if (frame.param == 0x44)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_login_failed_err);
                    // если ответ что доступ запрещен
                    else if (frame.param == 0x45)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_access_denied_err);
                    // если ответ что время сессии истекло
                    else if (frame.param == 0x46)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ses_expired_err);
                    // если ответ что невалидная сессия
                    else if (frame.param == 0x47)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_not_user_ses_err);
                    // если ответ что сессия занята
                    else if (frame.param == 0x48)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ses_busy_err);
                    // если ответ что данные в памяти событий нарушены
                    else if (frame.param == 0x49)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_events_corrupted_err);
                    // если ответ что внешняя память не инициализирована
                    else if (frame.param == 0x52)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_ext_mem_err);
                    // если ответ что вход в сессию заблокирован
                    else if (frame.param == 0x53)
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_auth_blocked_err);
                }
                // если подтверждение
                else
                {
                    // если ответ на запрос типов пользователей
                    if (frame.type == 0x50)
                    {
                        // копируем типы пользователей в локальный массив
                        device.PACS_ReqTypes.Clear();
                        // The type list is cleared and then refilled, so it always holds only the
                        // most recent answer and never a merge of several.
                        device.PACS_ReqTypes.AddRange(data);
                        // формируем событие обновления вида для уведомления о получении типов для логина
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_login);
                    }
                    // если ответ на запрос списка пользователей
                    else if (frame.type == 0x58)
                    {
                        // очищаем список пользователей
                        device.PACS_Users.Clear();
                        // прогоняем циклом по пришедшим данным для заполнения списка пользователей
                        for (int i = 0; i < data.Length;)
                        {
                            // создаем пользователя из данных
                            device.PACS_Users.Add(new Device_t.sPACS_User(data, i));
                            // сдвигаем указатель на длину пользователя
                            int user_size = device.PACS_Users[device.PACS_Users.Count - 1].GetSizeOfStruct();
                            // Each record reports its own length. A size of zero or less would
                            // leave i unchanged and loop forever, so parsing stops at the first
                            // such record and keeps what was already added.
                            if (user_size <= 0)
                            {
                                break;
                            }
                            i += user_size;
                        }
                        // формируем событие обновления вида для уведомления о получении списка пользователей
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_get_users);
                    }
                    // если ответ на запрос информации о памяти событий
                    else if(frame.type == 0x62)
                    {
                        // обновляем информацию о памяти событий
                        device.PACS_LogInfo = new Device_t.sPACS_LogInfo(data);
                        // формируем событие обновления вида для уведомления о получении информации о памяти событий
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_log_info);
                    }
                    // если прочитали события
                    else if (frame.type == 0x60)
                    {
                        // прогоняем циклом по пришедшим данным для заполнения списка событий
                        for (int i = 0; i < data.Length;)
                        {
                            // создаем событие из данных
                            device.PACS_Events.Add(new Device_t.sPACS_Event(data, i));
                            // сдвигаем указатель на длину события
                            int event_size = device.PACS_Events[device.PACS_Events.Count - 1].GetSizeOfStruct();
                            // The same zero-length guard as for users keeps the offset moving
                            // forward.
                            if (event_size <= 0)
                            {
                                break;
                            }
                            i += event_size;
                        }
                    }
                    // если прочитали ответ от устройства для отправки в контроллер доступа
                    else if(frame.type == 0x52)
                    {
                        // копируем ответ в буфер
                        int copy_len = Math.Min(data.Length, device.PACS_DeviceBuffer.Length);
                        Array.Copy(data, device.PACS_DeviceBuffer, copy_len);
                        device.PACS_DeviceBufferLength = copy_len;
                        // выставляем флаг готовности ответа
                        device.PACS_AnswerReady = true;
                    }
                    // если прочитали настройки
                    else if(frame.type == 0x64)
                    {
                        // создаем настройки из данных
                        device.PACS_Settings = new Device_t.sPACS_Settings(data);
                        // формируем событие обновления вида для уведомления о получении настроек
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_read_settings);
                    }
                    // если ответ на запрос информации
                    else if(frame.type == 0x67)
                    {
                        // обновляем информацию об устройстве
                        device.PACS_Info = new Device_t.sPACS_Info(data);
                        // формируем событие обновления вида для уведомления о получении информации
                        view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_get_info);
                    }
                }

                // Nothing in this handler sets the flag, so every checked answer raises
                // AnswReceived and returns Mode to ready. That is what releases worker loops that
                // wait on Mode == ready.
                if (!device_answer_no_finished)
                {
                    // формируем событие
                    AnswReceived();
                    // переходим в режим готов
                    Mode = t_mode.ready;
                }

                // ставим флаг, что ответ был от устройства
                TestLink = true;
            }
        }

        public bool isCurrentReqValid => current_req.Checked;

        /// <summary>
        /// Stops the current job and puts the manager back to ready. Cancellation is only requested
        /// here; the worker notices it at its next loop check.
        /// </summary>
        public void CancelAction()
        {
            if (Worker.IsBusy)
            {
                Worker.CancelAsync();
            }
            // Release throws if the semaphore is already at its maximum count. Swallowing that
            // lets CancelAction be called whether or not a request is holding it.
            try
            {
                ReqSemaphore.Release();
            }
            // если нет, то пофиг
            catch (Exception)
            {
            }

            _progress = 0;

            // Mode is forced to ready so a worker loop gated on Mode == ready can reach its
            // CancellationPending check instead of waiting.
            Mode = t_mode.ready;

            // если тестовое соединение в работе, то его тоже снимем
            if (PC2DEVTranslTestInProgress())
            {
                PC2DEVTranslTestStop();
            }

            // если лаунчер активен выключаем его
            if (Launcher.isEnabled)
            {
                Launcher.Stop();
            }
        }

        /// <summary>
        /// Метод запроса описаний устройств сети Рубикон
        /// </summary>
        /// <param name="_holder"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION)]
        public void GetCommonDevDescriptions(t_request_manager_req_holder_type _holder)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.COMMON_DEV_GET_UTIL_DESCRIPTION;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(get_commondev_descriptions);

                // подготавливаем поток
                _progress_desc = "Получение описания устройства";
                Worker.ReqHolder = _holder;

                // запрос на считывание основной информации
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// No device is queried here. Each description comes from a built-in default selected by
        /// the device subtype taken from the address.
        /// </summary>
        private void get_commondev_descriptions(object sender, DoWorkEventArgs e)
        {
            List<byte> full_list = GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.COMMON);
            foreach (byte this_common_dev in full_list)
            {
                DataStorageKey key = new DataStorageKey(this_common_dev);

                // тупо получаем значения из функции (данные в приборе зашиты)
                device.CommonDevUtilityDescriptions.Set(key, 
                    Device_t.CommonDevUtilityDesc.GetDefaultDesc(
                    Device_t.GetDeviceSubTypeFromDevAdd(this_common_dev)));
            }
        }

        /// <summary>
        /// Метод записи информации входа
        /// </summary>
        /// <param name="_holder"></param>
        /// <param name="_write_login"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE)]
        public void WriteLoginInfo(t_request_manager_req_holder_type _holder, bool _write_login)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                // запоминаем команду
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_LOGIN_INFO_WRITE;

                // запоминаем кто запрашивает действие
                Worker.ReqHolder = _holder;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(write_login_info);

                // запрос на запись информации входа
                Worker.RunWorkerAsync(_write_login);
            }
        }

        private void write_login_info(object sender, DoWorkEventArgs e)
        {
            // The session info is forced to exactly 64 bytes. A shorter struct is zero-padded and
            // a longer one is cut. With 48-byte cells, step 0 sends 48 bytes at offset 0 and 16
            // bytes at offset 48, reporting 0% and then 75%.
            byte[] buffer = CommonUtils.MarshallStructToArray(device.session_info);
            Array.Resize<byte>(ref buffer, 64);

            // первый шаг
            int step = 0;
            // позиция в буфере
            int buf_pos = 0;
            // длина данных для отправки
            int data_len = 0;
            // процент выполнения
            int progress_percent = 0;
            // по сложному вычисляем когда прекратить передачу данных кусками
            bool skip_next_step = false;
            // проверяем передавать ли логин
            bool write_login = false;
            // Without a bool argument the login is not written; only the session info and password
            // are sent.
            if(e.Argument.GetType() == typeof(bool))
            {
                write_login = (bool)e.Argument;
            }

            // делаем запрос на запись информации входа
            byte req_type = 0x51;

            
            while (!Worker.CancellationPending && step < 3)
            {
                // Steps advance only while Mode is ready, which happens once the previous answer
                // has been handled. Otherwise the loop spins until then.
                if (Mode == t_mode.ready)
                {
                    const int cell_size = 48;

                    switch (step)
                    {
                        case 0:
                            // Each pass sends one chunk with its buffer offset, so the device can
                            // place it. The step moves on only on the pass after the last chunk.
                            if (buf_pos < buffer.Length)
                            {
                                // определяем длину суб-буфера
                                if (buffer.Length > buf_pos + cell_size)
                                {
                                    data_len = cell_size;
                                    skip_next_step = false;
                                }
                                else
                                {
                                    data_len = buffer.Length - buf_pos;
                                    skip_next_step = true;
                                }

                                // рассчитываем прогресс в процентах
                                progress_percent = (int)(((float)buf_pos / (float)buffer.Length) * 100);

                                // пишем прогресс в поток
                                Worker.ReportProgress(progress_percent);

                                // формируем массив для межкадровой передачи и передаем его
                                byte[] _data = new byte[data_len];
                                // копируем в массив для отправки
                                Array.Copy(buffer, buf_pos, _data, 0, data_len);
                                // отправляем в устройство
                                write_session_info_req(req_type, _data, buf_pos);

                                // сдвигаем позицию в буфере
                                buf_pos += data_len;

                                // спим
                                WaitForAnsw();
                            }
                            else
                            {
                                // следующий шаг
                                step++;
                            }
                            break;

                        case 1:
                            // отправляем запрос, если разрешили
                            if (write_login)
                            {
                                // выделяем данные
                                char[] login = CommonUtils.GetFixedLengthSubstring(device._login, 8);
                                // отправляем на устройство
                                write_dev_login_req(req_type, login);

                                // спим
                                WaitForAnsw();
                            }

                            // следующий шаг
                            step++;
                            break;

                        case 2:
                            char[] password = CommonUtils.GetFixedLengthSubstring(device._pw, 8);
                            write_dev_psswrd_req(req_type, password);
                            // спим
                            WaitForAnsw();

                            // следующий шаг
                            step++;
                            break;
                    }
                }
            }
            
            // пишем прогресс в поток
            progress_percent = 100;
            Worker.ReportProgress(progress_percent);
        }

        /// <summary>
        /// Сброс пароля устройства
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_PSSWRD_SET_DEFAULT)]
        public void SetPasswordToDefault()
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                // запоминаем команду
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_PSSWRD_SET_DEFAULT;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(device_password_set_default);

                // запрос на сброс пароля
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Resets the password only on the master device, as a single request.
        /// </summary>
        private void device_password_set_default(object sender, DoWorkEventArgs e)
        {
            _progress_desc = "Сброс пароля";
            set_default_dev_psswrd_req(device.MstrDevID.DevAddr);
            WaitForAnsw();

            // пишем прогресс что готово
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_PSSWRD_CHANGE)]
        public void ChangeDevPassword(char[] _pass, byte _lvl)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                // запоминаем команду
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_PSSWRD_CHANGE;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(change_device_password);

                List<object> _params = new List<object>();

                _params.Add(_pass);
                _params.Add(_lvl);

                // запрос на смену пароля
                Worker.RunWorkerAsync(_params);
            }
        }

        private void change_device_password(object sender, DoWorkEventArgs e)
        {
            List<object> _params = e.Argument as List<object>;

            char[] pass = null;
            byte pass_lvl = 0;

            // The list has to hold exactly two items. Otherwise pass stays null and pass_lvl stays
            // 0, and those are what get sent.
            if (_params.Count == 2 && _params != null)
            {
                pass = _params[0] as char[];
                pass_lvl = (byte)_params[1];
            }

            byte[] cbnt_info = CommonUtils.MarshallStructToArray(device.cbnt_info);
            List<byte> addr_list = GetAddrListFromNwrkSpec().ToList();

            // первый шаг
            byte to_device = addr_list[0];
            byte step = 0;
            int dev_quantity = addr_list.Count;
            // процент выполнения
            int progress_percent = 0;

            // One device per ready cycle. step counts devices done and indexes the next one, so a
            // cancel stops after the current device.
            while (!Worker.CancellationPending && step < dev_quantity)
            {
                if (Mode == t_mode.ready)
                {
                    to_device = addr_list[step];
                    _progress_desc = "Запись нового пароля в устройство " +
                        Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device),
                            Device_t.GetDeviceSubTypeFromDevAdd(to_device)) +
                        " №" +
                        Device_t.GetBlockNum(to_device);
                    
                    change_dev_psswrd_req(to_device, pass, pass_lvl);
                    step++;

                    // спим
                    WaitForAnsw();

                    // пишем прогресс в поток
                    progress_percent = (int)(((float)step / (float)addr_list.Count) * 100);
                    Worker.ReportProgress(progress_percent);
                }
            }

            progress_percent = 100;

            // The psswrd_changed event is raised even after a cancel. It marks the end of the job,
            // not that every device succeeded.
            if (OnEventOccured != null)
            {
                OnEventOccured(t_ReqManagerMssg.psswrd_changed);
            }
        }

        /// <summary>
        /// Запрос на получение структур с устройств
        /// </summary>
        /// <param name="_to_device"></param>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.VERSION_STRUCT_GET)]
        public void GetVersionStruct(byte _to_device)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.VERSION_STRUCT_GET;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(get_version_struct);

                _progress_desc = "Получение версий структур с устройства " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_device),
                        Device_t.GetDeviceSubTypeFromDevAdd(_to_device)) +
                    " №" +
                    Device_t.GetBlockNum(_to_device);

                // запрос на получение версий структур
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Reads structure versions from a single address, which must be in the network spec. Any
        /// argument that is not a byte just reports 100 without a request.
        /// </summary>
        private void get_version_struct(object sender, DoWorkEventArgs e)
        {
            byte to_device;
            List<byte> addr_list = GetAddrListFromNwrkSpec();
            if (e.Argument != null)
            {
                if (e.Argument.GetType() == typeof(byte))
                {
                    to_device = (byte)e.Argument;
                    if (addr_list.Contains(to_device))
                    {
                        // делаем запрос на версии структур от адреса первого вычитанного устройства
                        read_dev_structures_ver_req(to_device);

                        // считали инфу
                        WaitForAnsw();

                        // если считали с устройства, то заправляем модель
                        if (answer_req.type != 0x00)
                        {
                            // обновляем таблицу версии
                            device.SetStructureVersion(to_device, new Device_t.StructuresVersion(to_device));
                        }

                        // перерисуем список устройств
                        view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_struct_versions_read);
                    }
                    else
                    {
                        // The message box is shown from the worker thread. Progress still goes to
                        // 100 afterward.
                        MessageBox.Show("Ошибка получения версии структур. Адреса " + to_device.ToString() + " нет в спецификации.");
                    }
                }
            }

            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Запрос на получение структур со всех устройств спецификации
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL)]
        public void GetVersionStructForAll()
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.VERSION_STRUCT_GET_FOR_ALL;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(get_version_struct_for_all);

                // запрос на получение версий структур
                Worker.RunWorkerAsync();
            }
        }

        private void get_version_struct_for_all(object sender, DoWorkEventArgs e)
        {
            // берем список всех устройств в системе
            var addr_list = GetAddrListFromNwrkSpec();

            for(int i = 0; i < addr_list.Count; i++)
            {
                // After an error or a cancel the loop keeps running but sends nothing for the
                // remaining addresses, then reports 100.
                if (Mode != t_mode.error && !Worker.CancellationPending)
                {
                    byte to_device = addr_list[i];

                    _progress_desc = "Получение версий структур с устройства " +
                                Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                                    (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device),
                                    Device_t.GetDeviceSubTypeFromDevAdd(to_device)) +
                                " №" +
                                Device_t.GetBlockNum(to_device);

                    // делаем запрос на версии структур от адреса первого вычитанного устройства
                    read_dev_structures_ver_req(to_device);

                    // считали инфу
                    WaitForAnsw();
                    
                    // если считали с устройства, то заправляем модель
                    if (answer_req.type != 0x00)
                    {
                        // обновляем таблицу версии
                        device.SetStructureVersion(to_device, new Device_t.StructuresVersion(to_device));
                    }

                    // отправляем прогресс
                    Worker.ReportProgress(100 * i / addr_list.Count);
                }
            }

            // пишем прогресс что готово
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET)]
        public void GetCommonCbntNetworkContext(byte _to_device, t_request_manager_req_holder_type _holder)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET;

                // перезагружаем воркер ей метод обработки запроса
                Worker.ReqHolder = _holder;
                ReloadWorker(get_common_cbnt_ntwrk_cntxt);

                _progress_desc = "Получение контекста ШС с устройства";

                // запрос на получение контекста ШС
                Worker.RunWorkerAsync(_to_device);
            }
        }

        /// <summary>
        /// Uses the same handler type and worker method as the single-device call. With no argument
        /// the worker walks every address in the spec.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_FROM_ALL_GET)]
        public void GetCommonCbntNetworkContextFromAll(t_request_manager_req_holder_type _holder)
        {
            if (!Worker.IsBusy)
            {
                Worker.ReqHolder = _holder;

                Worker.DoWorkHandler = t_req_worker_handler_type.CBNT_NTWRK_CONTEXT_GET;

                // перезагружаем воркер и метод обработки запроса
                ReloadWorker(get_common_cbnt_ntwrk_cntxt);

                _progress_desc = "Получение контекста ШС со всех устройств";

                // запрос на получение контекста ШС
                Worker.RunWorkerAsync();
            }
        }

        private void get_common_cbnt_ntwrk_cntxt(object sender, DoWorkEventArgs e)
        {
            List<byte> addr_list = GetAddrListFromNwrkSpec();
            if (e.Argument != null)
            {
                // A byte argument narrows the job to that one address. Any other argument, or
                // none, keeps the full spec list.
                if (e.Argument.GetType() == typeof(byte))
                {
                    byte _to_dev = (byte)e.Argument;
                    addr_list.Clear();
                    addr_list.Add(_to_dev);
                }
            }

            int i = 0;
            for(; !Worker.CancellationPending && i < addr_list.Count; i++)
            {
                // запрашиваем контекст из устройства
                read_dev_com_context_req(addr_list[i]);

                // считали инфу
                WaitForAnsw();
            }

            // пишем прогресс что готово
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_VERIFY)]
        public void VerifyFW(byte _to_dev)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_VERIFY;

                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(verify_fw);

                _progress_desc = "Верификация ВПО, устройство: "  +
                Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                    (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev),
                    Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) +
                " №" +
                Device_t.GetBlockNum(_to_dev);

                // запрос на верификацию ВПО
                Worker.RunWorkerAsync(_to_dev);
            }
        }

        private void verify_fw(object sender, DoWorkEventArgs e)
        {
            if (e.Argument.GetType() == typeof(byte))
            {
                byte _to_dev = (byte)e.Argument;

                // The result is cleared before the request, so a missing or unexpected answer
                // leaves it false.
                device.FirmwareInProcess.VerifyResult = false;

                // запрашиваем верификацию
                verify_fw_req(_to_dev);

                // ждем пока будет ответ
                WaitForAnsw();

                // Only an 0xAA answer with param 0x31 or 0x32 decides the outcome. Any other param
                // raises no event and keeps the result false.
                if (answer_req.type == 0xAA)
                {
                    switch (answer_req.param)
                    {
                        case 0x31:
                            // верификация успешна
                            if (OnEventOccured != null)
                            {
                                OnEventOccured(t_ReqManagerMssg.fw_verify_ok);
                            }
                            device.FirmwareInProcess.VerifyResult = true;
                            break;

                        case 0x32:
                            // верификация не пройдена
                            if (OnEventOccured != null)
                            {
                                OnEventOccured(t_ReqManagerMssg.fw_verify_err);
                            }
                            device.FirmwareInProcess.VerifyResult = false;
                            break;
                    }
                }
            }

            // пишем прогресс что готово
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_VERIFY_BY_STRING)]
        public void VerifyFWbyString(byte _to_dev, Containers.FWRecord _fw)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                // перезагружаем воркер ей метод обработки запроса
                ReloadWorker(verify_fw_by_string);

                List<object> args = new List<object>();
                args.Add(_to_dev);
                args.Add(_fw);

                _progress_desc = "Верификация ВПО, устройство: " +
                    Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev),
                        Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) +
                    " №" +
                    Device_t.GetBlockNum(_to_dev);

                // запрос на верификацию ВПО
                Worker.RunWorkerAsync(args);
            }
        }

        /// <summary>
        /// Compares firmware with device flash, string by string. Steps 0 to 2 pick the firmware
        /// area and send the flash address and key; step 3 repeats until all sectors match or one
        /// string fails.
        /// </summary>
        private void verify_fw_by_string(object sender, DoWorkEventArgs e)
        {
            List<object> args = e.Argument as List<object>;

            // распаковываем аргументы
            // id устройства
            byte _to_dev = 0;

            // буфер
            byte[] buffer;
            byte area_to_write = 0;

            int sector = 0;
            int str_id = 0;
            int progress_percent = 0;

            bool next_sector = false;

            byte step2 = 0;

            // Arguments are read by position, [device byte, FWRecord], matching how
            // VerifyFWbyString builds them.
            _to_dev = (byte)args[0];

            // считываем данные
            // массив строк для записи в устройство
            Containers.FWRecord fw = (Containers.FWRecord)args[1];

            // Nothing is sent unless every device has been suspended first. When that fails, the
            // method ends without a progress report.
            if (_wrkr_suspend_all_devices())
            {

                // Step 4 ends the loop. It is reached either after the last sector or on the first
                // mismatch.
                while (!Worker.CancellationPending && !(step2 > 3))
                {
                    if (Mode == t_mode.ready)
                    {
                        switch (step2)
                        {
                            case 0:
                                // читаем данные о памяти ВПО из устройства
                                get_fw_exe_area_req(_to_dev);
                                // спим
                                WaitForAnsw();
                                // Определяем в какую область ВПО будем записывать
                                area_to_write = device.FirmwareInProcess.GetAreaToWrite();
                                step2++;
                                break;

                            case 1:
                                // пишем во flash устройства адрес флаг начала записи ВПО и ключ новой ВПО
                                read_fw_flash_addr_req(_to_dev, 1, area_to_write);
                                // спим
                                WaitForAnsw();
                                step2++;
                                break;

                            case 2:
                                // пишем во flash устройства ключ новой ВПО
                                write_fw_key_req(_to_dev, fw.Key);
                                // спим
                                WaitForAnsw();

                                step2++;
                                break;

                            case 3:
                                device.FirmwareInProcess.VerifyResult = false;

                                // сортируем строки таким образом, чтобы можно было отправить строки побольше
                                uint[] fw_string = fw.Firmware[sector].FW_StringList[str_id].FWString;
                                uint[] fw_string_add = null;
                                uint[] fw_string_add2 = null;


                                int verify_string_len = fw_string.Length;
                                if (str_id + 1 < fw.Firmware[sector].FW_StringList.Count)
                                {
                                    fw_string_add = fw.Firmware[sector].FW_StringList[str_id + 1].FWString;
                                    verify_string_len += fw_string_add.Length;
                                }
                                if (str_id + 2 < fw.Firmware[sector].FW_StringList.Count)
                                {
                                    fw_string_add2 = fw.Firmware[sector].FW_StringList[str_id + 2].FWString;
                                    verify_string_len += fw_string_add2.Length;
                                }

                                uint _offset = fw.Firmware[sector].FW_StringList[str_id].FW_StringOffSet;
                                // The device address is the string offset plus the sector start.
                                // An offset of 0x100 in a sector starting at 0x4000 gives 0x4100.
                                // This assumes the joined strings are contiguous in flash.
                                uint flash_offset = _offset + fw.Firmware[sector].StartAddr;

                                int byte_position = 0;

                                // создаем буфер для кинуть в устройство
                                buffer = new byte[verify_string_len * 4];
                                // копируем в буфер данные - строку для записи
                                for (int iter = 0; iter < fw_string.Length; iter++)
                                {
                                    // BitConverter uses the machine byte order, which is
                                    // little-endian on the Windows targets of .NET Framework, so
                                    // each word goes out low byte first.
                                    byte[] fs = BitConverter.GetBytes(fw_string[iter]);
                                    Array.Copy(fs, 0, buffer, byte_position, 4);
                                    byte_position += 4;
                                }
                                if (fw_string_add != null)
                                {
                                    for (int iter = 0; iter < fw_string_add.Length; iter++)
                                    {
                                        byte[] fs = BitConverter.GetBytes(fw_string_add[iter]);
                                        Array.Copy(fs, 0, buffer, byte_position, 4);
                                        byte_position += 4;
                                    }
                                }
                                if (fw_string_add2 != null)
                                {
                                    for (int iter = 0; iter < fw_string_add2.Length; iter++)
                                    {
                                        byte[] fs = BitConverter.GetBytes(fw_string_add2[iter]);
                                        Array.Copy(fs, 0, buffer, byte_position, 4);
                                        byte_position += 4;
                                    }
                                }

                                verify_by_string_fw_flash_req(_to_dev, buffer, flash_offset);

                                WaitForAnsw();

                                // пишем прогресс в поток
                                progress_percent = (int)(((float)str_id / (float)fw.Firmware[sector].FW_StringList.Count) * 100);
                                Worker.ReportProgress(progress_percent);

                                //если сверка не пройдена - переходим в ошибку
                                if (!device.FirmwareInProcess.VerifyResult)
                                {
                                    if (OnEventOccured != null)
                                    {
                                        OnEventOccured(t_ReqManagerMssg.fw_verify_err);
                                    }
                                    // On a mismatch the job stops at once with fw_verify_err.
                                    // Later strings are not checked and no 100% report is sent.
                                    step2++;
                                }
                                // если не ошибка - переходим на следующую строку
                                else
                                {
                                    // str_id moves past every string that was joined, 1 to 3, so
                                    // none is checked twice.
                                    str_id++;
                                    if (fw_string_add != null)
                                    {
                                        str_id++;
                                    }
                                    if (fw_string_add2 != null)
                                    {
                                        str_id++;
                                    }

                                    // если строк не осталось
                                    if (str_id >= (fw.Firmware[sector].FW_StringList.Count))
                                    {
                                        // переходим к следующейсекции
                                        sector++;

                                        // если секций больше не осталось
                                        if (sector >= fw.Header.SectorCount)
                                        {
                                            // все данные сверили, сверка завершена
                                            step2++;

                                            // сверка завершена
                                            if (OnEventOccured != null)
                                            {
                                                OnEventOccured(t_ReqManagerMssg.fw_verify_ok);
                                            }
                                        }
                                        // если есть ещё секции
                                        else
                                        {
                                            // переходим на новую секцию
                                            str_id = 0;
                                        }
                                    }
                                }
                                break;

                            default:
                                // пишем прогресс в поток
                                progress_percent = 100;
                                Worker.ReportProgress(progress_percent);
                                break;
                        }
                    }
                }

            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FW_WRITE)]
        public void WriteFlash(byte _to_dev, object _data, byte _app_area, int _speed = 3)
        {
            // если поток не занят
            if (!Worker.IsBusy)
            {
                List<object> args = new List<object>();

                if (_data.GetType() == typeof(Bootload.t_header_struct[]))
                {
                    Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_WRITE;

                    // перезагружаем воркер ей метод обработки запроса
                    ReloadWorker(_write_flash_header);

                    _progress_desc = "Запись заголовка ВПО в устройство: " +
                        Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev),
                            Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) +
                        " №" +
                        Device_t.GetBlockNum(_to_dev);
                }
                else if (_data.GetType() == typeof(Containers.FWRecord))
                {
                    Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FW_WRITE;

                    // перезагружаем воркер ей метод обработки запроса
                    ReloadWorker(_write_flash_fw);

                    _progress_desc = "Запись ВПО в устройство: " +
                        Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                            (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(_to_dev),
                            Device_t.GetDeviceSubTypeFromDevAdd(_to_dev)) +
                        " №" +
                        Device_t.GetBlockNum(_to_dev);
                }

                // The worker reads the arguments by position: [device, area, data, speed]. Keep
                // this order in step with the worker methods.
                args.Add(_to_dev);
                args.Add(_app_area);
                args.Add(_data);
                args.Add(_speed);

                // запрос на запись ВПО
                Worker.RunWorkerAsync(args);
            }
        }
    }
}
