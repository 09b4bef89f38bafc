/*
 * Sends access-control (PACS) requests to a device through one shared background worker, one
 * request at a time. Each public entry point cancels the current action, clears TestLink, polls
 * until Worker is idle, stores its handler type and request holder on Worker, swaps in its private
 * body with ReloadWorker and starts it. PACS_TestLink is the exception: it skips the cancel and
 * the wait. Most bodies build one pc2device_frame addressed to device.PACS_AuthInfo.UID, with
 * payloads taken from device state, and pass it to req_complete. Reading the log is a three-stage
 * loop of start, info and paged event requests, after which the events become a DataSet table and
 * the view is refreshed.
 */
using CommClassLib.Comm_client;
using CommClassLib.Device;
using CommClassLib.Reflection;
using CommClassLib.Utils;
using CommClassLib.ViewManager;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.Remoting.Activation;
using System.Threading;
using static CommClassLib.Device.Device_t;
using Image = System.Drawing.Image;

namespace CommClassLib.RequestManager
{
    partial class RequestManager_t
    {
        /* PACS */
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_USERS_REQ)]
        public void PACS_GetUsers(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // Stops whatever the worker is running so the poll below can end.
            CancelAction();
            // Clears the TestLink flag before a real request takes over the worker.
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            // Because of the poll above, this check only fails if something else starts the worker
            // in between; in that case the request is dropped without notice.
            if (!Worker.IsBusy)
            {
                // Records which handler type is running. It matches the attribute on this method,
                // so the pairing of type and body is kept in one place per request.
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_USERS_REQ;
                Worker.ReqHolder = _holder;
                // ReloadWorker installs pacs_get_users as the DoWork body. It must run before
                // RunWorkerAsync, or the worker would run the previous request's body.
                ReloadWorker(new DoWorkEventHandler(pacs_get_users));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Runs on the worker thread and sends one frame with no payload and param 0. Any reply is
        /// handled inside req_complete and the code that processes answers.
        /// </summary>
        private void pacs_get_users(object sender, DoWorkEventArgs e)
        {
            // to_device is 0 and addr is the authenticated UID, which is how every frame in this
            // file is addressed.
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_GET_USERS_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Entry point for reading a single user. It follows the same cancel, wait and start
        /// sequence as PACS_GetUsers.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_USER_REQ)]
        public void PACS_GetUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_get_user));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends the same PACS_GET_USERS_REQ frame as pacs_get_users, with no user data in the
        /// payload. The handler type stored on Worker is the only thing that tells the two requests
        /// apart.
        /// </summary>
        private void pacs_get_user(object sender, DoWorkEventArgs e)
        {
            pacs_get_users(null, null);
        }


        /// <summary>
        /// Starts the request that sends PACS_RESTORE_DB_REQ.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_DB_REQ)]
        public void PACS_RestoreDB(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_DB_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_restore_db));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_RESTORE_DB_REQ with an empty payload. The device itself decides what gets
        /// restored.
        /// </summary>
        private void pacs_restore_db(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_RESTORE_DB_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0};
            req_complete(_req_pf);

        }

        /// <summary>
        /// Starts user creation. The caller must fill device.PACS_User before this call, because
        /// the worker serializes it when it runs.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CREATE_USER_REQ)]
        public void PACS_CreateUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CREATE_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_create_user));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Serializes the current device.PACS_User and sends it as the payload. The frame size is
        /// the byte length cast to ushort.
        /// </summary>
        private void pacs_create_user(object sender, DoWorkEventArgs e)
        {
            byte[] _data = device.PACS_User.ToByteArray();
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_CREATE_USER_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = _data, size = (ushort)_data.Length };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts user deletion. Like creation, it reads device.PACS_User when the worker runs, not
        /// when this method is called.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_DELETE_USER_REQ)]
        public void PACS_DeleteUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_DELETE_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_delete_user));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends the full serialized user record, not just a name, as the delete payload.
        /// </summary>
        private void pacs_delete_user(object sender, DoWorkEventArgs e)
        {
            byte[] _data = device.PACS_User.ToByteArray();
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_DELETE_USER_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = _data, size = (ushort)_data.Length };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts a user edit built from device.PACS_User.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_EDIT_USER_REQ)]
        public void PACS_EditUser(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_EDIT_USER_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_edit_user));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Serializes the user and then replaces device.PACS_User with a record parsed back from
        /// those same bytes, starting at offset 0. This way the stored object holds exactly what
        /// goes into the frame.
        /// </summary>
        private void pacs_edit_user(object sender, DoWorkEventArgs e)
        {
            byte[] _data = device.PACS_User.ToByteArray();
            device.PACS_User = new Device_t.sPACS_User(_data, 0);
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_EDIT_USER_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = _data, size = (ushort)_data.Length };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts the multi-stage log read. Its worker body reports progress, so anyone watching
        /// Worker progress sees event indexes during this request.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_READ_EVENTS_REQ)]
        public void PACS_ReadLog(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_READ_EVENTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_read_log));
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Works as a stage machine in _ver. Stage 0 asks the device to start a log read, stage 1
        /// fetches log info, stage 2 pages through the events, and reaching 3 or a cancellation
        /// ends the loop. Stages only advance while Mode is ready; otherwise the loop keeps
        /// checking without sleeping.
        /// </summary>
        private void pacs_read_log(object sender, DoWorkEventArgs e)
        {
            byte _ver = 0;
            while (!Worker.CancellationPending && _ver < 3)
            {
                // Every stage waits until Mode is ready again before it sends, so it never
                // overlaps a request still in progress.
                if (Mode == t_mode.ready)
                {
                    switch (_ver)
                    {
                        case 0:
                            // Stage 0 moves on after one answer, whatever its type.
                            pacs_start_read_log(null, null);
                            WaitForAnsw();
                            _ver++;
                            break;
                        case 1:
                            // Stage 1 repeats until the reply has the info-answer type. Only then
                            // is device.PACS_LogInfo.MaxSize used to bound stage 2.
                            pacs_get_log_info(null, null);
                            WaitForAnsw();
                            if (answer_req.type == (byte)t_comm_payload_type.PACS_GET_EVENTS_INFO_ANSW) { _ver++; }
                            break;
                        case 2:
                            // Empties the event list before paging, so the table below reflects
                            // only this read.
                            device.PACS_Events.Clear();
                            UInt16 _index = 0;
                            // Requests events in pages of 10 starting at index 0. For example,
                            // MaxSize 25 gives requests at 0, 10 and 20, and progress values 10,
                            // 20 and 30.
                            while (_index < device.PACS_LogInfo.MaxSize && !Worker.CancellationPending)
                            {
                                pacs_read_events(_index);
                                WaitForAnsw();
                                // The index moves forward only on a matching answer. Any other
                                // reply makes the next pass ask for the same page again.
                                if (answer_req.type == (byte)t_comm_payload_type.PACS_READ_EVENTS_ANSW)
                                {
                                    _index += 10;
                                    // Reports the raw event index, not a percentage, as the
                                    // progress value.
                                    Worker.ReportProgress(_index);
                                }
                            }
                            // Stage 2 also ends here when cancelled mid-page. The table is still
                            // built from whatever events were collected.
                            _ver++;
                            break;
                        default:
                            break;
                    }
                }
            }
            // Сформируем таблицу событий
            DataTable _table = new DataTable();
            // Builds five read-only string columns: number, checksum mark, time, user name and
            // description. The column names are also the keys used when filling rows below.
            DataColumn _table_StringCol = new DataColumn();
            _table_StringCol.DataType = System.Type.GetType("System.String");
            _table_StringCol.ColumnName = "№";
            _table_StringCol.ReadOnly = true;
            _table.Columns.Add(_table_StringCol);

            DataColumn _table_CrcStringCol = new DataColumn();
            _table_CrcStringCol.DataType = System.Type.GetType("System.String");
            _table_CrcStringCol.ColumnName = "КС";
            _table_CrcStringCol.ReadOnly = true;
            _table.Columns.Add(_table_CrcStringCol);

            DataColumn _table_TimeStringCol = new DataColumn();
            _table_TimeStringCol.DataType = System.Type.GetType("System.String");
            _table_TimeStringCol.ColumnName = "Время";
            _table_TimeStringCol.ReadOnly = true;
            // Unique is false because several events can share a time, user or description.
            _table_TimeStringCol.Unique = false;
            _table.Columns.Add(_table_TimeStringCol);

            DataColumn _table_UserNameStringCol = new DataColumn();
            _table_UserNameStringCol.DataType = System.Type.GetType("System.String");
            _table_UserNameStringCol.ColumnName = "Имя пользователя";
            _table_UserNameStringCol.ReadOnly = true;
            _table_UserNameStringCol.Unique = false;
            _table.Columns.Add(_table_UserNameStringCol);

            DataColumn _table_DescriptionStringCol = new DataColumn();
            _table_DescriptionStringCol.DataType = System.Type.GetType("System.String");
            _table_DescriptionStringCol.ColumnName = "Описание";
            _table_DescriptionStringCol.ReadOnly = true;
            _table_DescriptionStringCol.Unique = false;
            _table.Columns.Add(_table_DescriptionStringCol);

            // Replaces device.PACS_DataSet with a new set that holds only this table, so earlier
            // reads are dropped.
            device.PACS_DataSet = new DataSet();
            device.PACS_DataSet.Tables.Add(_table);

            // Creates one row per collected event, in list order.
            for (int i = 0; i < device.PACS_Events.Count; i++)
            {
                DataRow _row = _table.NewRow();
                _row["№"] = device.PACS_Events[i].EventNumber;
                _row["Время"] = device.PACS_Events[i].Time;
                // Strips NUL padding from the fixed-width name.
                _row["Имя пользователя"] = device.PACS_Events[i].UserName.Replace("\0", "");
                string[] _st = null;
                // Event details are a '|'-separated string with NULs removed. When Data is empty,
                // _st stays null and the cases below add only the generic text.
                if (device.PACS_Events[i].Data != string.Empty)
                {
                    _st = device.PACS_Events[i].Data.Replace("\0", "").Split('|');
                }

                String _description = "";
                // Events numbered 0 get an empty description, whatever their cause.
                if (device.PACS_Events[i].EventNumber != 0)
                {
                    // Maps the cause to a Russian description. Some causes append details taken
                    // from the split Data fields.
                    switch (device.PACS_Events[i].Cause)
                    {
                        case pacs_event_type.system_started:
                            _description += "Система запущена";
                            break;
                        case pacs_event_type.user_login:
                            _description += "Пользователь открыл сессию";
                            break;
                        case pacs_event_type.user_logout:
                            _description += "Пользователь закрыл сессию";
                            break;
                        case pacs_event_type.user_logout_forced:
                            _description += "Превышено время бездействия. Сессия закрыта";
                            break;
                        case pacs_event_type.user_disconected:
                            _description += "Пользователь разорвал соединение без закрытия сессии";
                            break;
                        case pacs_event_type.user_created:
                            _description += "Создан пользователь";
                            // For example, "CREATE|NAME|2|" splits into ["CREATE", "NAME", "2",
                            // ""]. The role byte 2 is not 0, so the administrator label is used.
                            // Only 0 means a plain user.
                            if (_st != null)
                            {
                                //CREATE|NAME|2|
                                if (_st[0].Equals("CREATE"))
                                {
                                    String _l;
                                    // byte.Parse throws if the role field is missing or not a
                                    // number from 0 to 255. Nothing here catches it.
                                    byte _r = byte.Parse(_st[2]);
                                    if (_r == 0)
                                        _l = "Пользователь";
                                    else 
                                        _l = "Администратор";
                                    _description += ": имя - " + _st[1] + ", роль - " + _l;
                                }
                            }
                            break;
                        case pacs_event_type.user_edited:
                            _description += "Пользователь изменён";
                            if (_st != null)
                            {
                                // Expects the layout
                                // EDIT|name|oldRole|newRole|nameFlag|passwordFlag. For example,
                                // "EDIT|NAME|0|1|Y|N" reports the old user role, the new
                                // administrator role and a changed full name, and does not report
                                // a password change.
                                if (_st[0].Equals("EDIT"))
                                {
                                    // EDIT|NAME|0|0|N|N
                                    _description += ": имя - " + _st[1];
                                    String _l;
                                    // The first label comes from the old role field at index 2.
                                    byte _o = byte.Parse(_st[2]);
                                    if (_o == 0)
                                        _l = "Пользователь";
                                    else
                                        _l = "Администратор";

                                    // The two role fields are compared as text. If they are equal,
                                    // one role is shown; if not, both old and new roles are shown.
                                    if (!_st[2].Equals(_st[3]))
                                    {
                                        _description += ", старая роль - " + _l;
                                        _o = byte.Parse(_st[3]);
                                        if (_o == 0)
                                            _l = "Пользователь";
                                        else
                                            _l = "Администратор";
                                        _description += ", новая роль - " + _l;
                                    }
                                    else
                                    {
                                        _description += ", роль - " + _l;
                                    }

                                    // Only the exact string "Y" counts as changed. Any other value
                                    // adds nothing.
                                    if (_st[4].Equals("Y"))
                                        _description += ", ФИО изменено";

                                    if (_st[5].Equals("Y"))
                                        _description += ", пароль изменён";
                                }
                            }
                            break;
                        case pacs_event_type.user_deleted:
                            _description += "Пользователь удалён";
                            if (_st != null)
                            {
                                // The name is added only when the first field is the DELETE tag.
                                if (_st[0].Equals("DELETE"))
                                {
                                    _description += ": имя - " + _st[1];
                                }
                            }
                            break;
                        case pacs_event_type.db_restored:
                            _description += "База данных учётных записей пользователей восстановлена";
                            break;
                        case pacs_event_type.log_cleared:
                            _description += "Журнал сброшен";
                            break;
                        case pacs_event_type.log_readed:
                            _description += "Журнал событий прочитан";
                            break;
                        case pacs_event_type.log_saved:
                            _description += "Журнал событий сброшен и сохранён на внешний носитель";
                            break;
                        case pacs_event_type.config_saved:
                            _description += "Настройки СКУД изменены";
                            break;
                        case pacs_event_type.config_restored:
                            _description += "Настройки СКУД восстановлены до заводских";
                            break;
                        // Error events add detail text keyed by ErrorCode. The extra text for
                        // user-related codes appears only when the first field matches the
                        // expected tag.
                        case pacs_event_type.error:
                            _description += "Ошибка";
                            switch (device.PACS_Events[i].ErrorCode)
                            {
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_USER_EXIST:
                                    if (_st != null)
                                        if (_st[0].Equals("CREATE"))
                                            _description += " создания пользователя. Пользователь " + _st[1] + " уже существует";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_NO_MEMORY:
                                    _description += " создания пользователя. Память переполнена. Удалите одну из учётных записей, чтобы создать новую";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_USER_NOTFOUND:
                                    if (_st != null)
                                        if (_st[0].Equals("NOTFOUND"))
                                            _description += " выполнения команды. Пользователь " + _st[1] + " не найден";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_AUTH:
                                    _description += " авторизации. Неправильные логин или пароль";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_ACESS:
                                    _description += " доступа";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_LOG_CORRUPTED:
                                    _description += ". Повреждён заголовок журнала. Журнал будет перезаписываться";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_USER_CORRUPTED:
                                    _description += ". Повреждена учётная запись пользователя ";
                                    if (_st != null)
                                        if (_st[0].Equals("READ"))
                                            _description += _st[1];
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_DB_CORRUPTED:
                                    _description += ". Учётная запись Администратора была повреждена и приведена к заводским установкам";
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_AUTH_COUNTER:
                                    // SessionBlockTime is divided by 60000 and shown as minutes.
                                    // For example, 300000 shows 5.
                                    _description += ". Превышено количество попыток авторизации. Устройство заблокировано на " + (device.PACS_Settings.SessionBlockTime/60000).ToString() + " мин.";
                                    break;
                                // These codes add nothing beyond the generic error word.
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_OPEN_DB:
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_WRITE_DB:
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_READ_DB:
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_CLOSE_DB:
                                    break;
                                case (byte)pacs_event_error_code_type.EVENT_ERROR_CONFIG_WRITE:
                                    break;
                                default:
                                    break;
                            }
                            break;
                        default:
                            break;
                    }
                }
                _row["Описание"] = _description;
                // On Windows versions with major number above 5, the check and cross symbols mark
                // the checksum result. Older versions get the ASCII letters V and X instead.
                if (Environment.OSVersion.Version.Major > 5)
                {
                    if (!device.PACS_Events[i].CrcChecked)
                        _row["КС"] = "❌";
                    else
                        _row["КС"] = "✔";
                }
                else
                {
                    if (!device.PACS_Events[i].CrcChecked)
                        _row["КС"] = "X";
                    else
                        _row["КС"] = "V";
                }
                _table.Rows.Add(_row);
            }
            // Tells the view manager the event table is ready. This runs at the end of the worker
            // body, even after a cancelled read.
            view_manager.RefreshViewDelegate(t_view_man_refresh_view_type.view_man_refresh_view_type_pacs_read_events);
        }
        /// <summary>
        /// Saves the image into memory in its own RawFormat and returns the bytes. The stream is
        /// disposed on return.
        /// </summary>
        public byte[] ImageToByteArray(Image imageIn)
        {
            using (var ms = new MemoryStream())
            {
                imageIn.Save(ms, imageIn.RawFormat);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Sends a read for one page of events. The start index goes in param, which is the only
        /// place in this file where param is not 0.
        /// </summary>
        private void pacs_read_events(UInt16 index)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_READ_EVENTS_REQ, addr = device.PACS_AuthInfo.UID, param = index, data = null, size = 0 };
            req_complete(_req_pf);
        }
        /// <summary>
        /// Stage 0 of the log read. It is also shaped as a DoWork handler, so it can be called
        /// directly with null arguments.
        /// </summary>
        private void pacs_start_read_log(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_START_READ_EVENTS_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }
        /// <summary>
        /// Standalone log-info request. The log read reuses pacs_get_log_info as its stage 1.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_EVENTS_INFO_REQ)]
        public void PACS_GetLogInfo(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_EVENTS_INFO_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_get_log_info));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends the info request whose answer type stage 1 of pacs_read_log waits for.
        /// </summary>
        private void pacs_get_log_info(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_GET_EVENTS_INFO_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts clearing the device event log.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CLEAR_EVENTS_REQ)]
        public void PACS_ResetLog(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CLEAR_EVENTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_reset_log));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_CLEAR_EVENTS_REQ with no payload.
        /// </summary>
        private void pacs_reset_log(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_CLEAR_EVENTS_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts forwarding the bytes gathered in device.PACS_LinkBuffer.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_CMD_FWD_REQ)]
        public void PACS_CmdFwd(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_CMD_FWD_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_cmd_fwd));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Copies the first PACS_LinkBufferLength bytes, then zeroes the whole buffer and resets
        /// the length so the next command starts empty. The copy is what gets sent, so clearing the
        /// buffer does not affect this frame.
        /// </summary>
        private void pacs_cmd_fwd(object sender, DoWorkEventArgs e)
        {
            byte[] _data = new byte[device.PACS_LinkBufferLength];
            Array.Copy(device.PACS_LinkBuffer, _data, device.PACS_LinkBufferLength);
            Array.Clear(device.PACS_LinkBuffer, 0, device.PACS_LinkBuffer.Length);
            device.PACS_LinkBufferLength = 0;
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_CMD_FWD_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = _data, size = (ushort)_data.Length };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Link test. It does not cancel the current action or wait. If the worker is busy, the
        /// test is skipped, so it never interrupts a real request.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_TEST_LINK_REQ)]
        public void PACS_TestLink(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_TEST_LINK_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_test_link));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends an empty test frame through the three-argument form of req_complete, passing 1000
        /// and 0, unlike the other requests in this file.
        /// </summary>
        private void pacs_test_link(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_TEST_LINK_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf, 1000, 0);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_WRITE_CONFIG_REQ)]
        public void PACS_WriteConfig(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            // This request uses the same start pattern and waits for the worker to finish
            // before the write is sent.
            CancelAction();
            // Clears TestLink before taking the worker, as the other requests do.
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_WRITE_CONFIG_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_write_config));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends the serialized device.PACS_Settings as the payload. The settings must be filled
        /// before the worker runs.
        /// </summary>
        private void pacs_write_config(object sender, DoWorkEventArgs e)
        {
            byte[] _data = device.PACS_Settings.ToByteArray();
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_WRITE_CONFIG_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = _data, size = (ushort)_data.Length };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts reading the settings from the device.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_READ_CONFIG_REQ)]
        public void PACS_ReadConfig(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_READ_CONFIG_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_read_config));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_READ_CONFIG_REQ with an empty payload.
        /// </summary>
        private void pacs_read_config(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_READ_CONFIG_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);

        }

        /// <summary>
        /// Starts the settings-restore request.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_SETTINGS_REQ)]
        public void PACS_RestoreSettings(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_SETTINGS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_restore_settings));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_RESTORE_SETTINGS_REQ with no payload.
        /// </summary>
        private void pacs_restore_settings(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_RESTORE_SETTINGS_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }

        /// <summary>
        /// Starts the defaults-restore request. It is a separate frame type from restoring
        /// settings.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_RESTORE_DEFAULTS_REQ)]
        public void PACS_RestoreDefaults(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_RESTORE_DEFAULTS_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_restore_defaults));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_RESTORE_DEFAULTS_REQ with no payload.
        /// </summary>
        private void pacs_restore_defaults(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_RESTORE_DEFAULTS_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);
        }


        /// <summary>
        /// Starts the device info request.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.PACS_GET_INFO_REQ)]
        public void PACS_GetInfo(t_request_manager_req_holder_type _holder, byte _dev_addr)
        {
            CancelAction();
            TestLink = false;
            while (Worker.IsBusy) Thread.Sleep(100);
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.PACS_GET_INFO_REQ;
                Worker.ReqHolder = _holder;
                ReloadWorker(new DoWorkEventHandler(pacs_get_info));
                Worker.RunWorkerAsync();

            }
        }
        /// <summary>
        /// Sends PACS_GET_INFO_REQ with no payload, addressed like every other frame in this file.
        /// </summary>
        private void pacs_get_info(object sender, DoWorkEventArgs e)
        {
            comm_client.pc2device_frame _req_pf = new comm_client.pc2device_frame { to_device = 0, type = (byte)t_comm_payload_type.PACS_GET_INFO_REQ, addr = device.PACS_AuthInfo.UID, param = 0, data = null, size = 0 };
            req_complete(_req_pf);

        }
    }
}
