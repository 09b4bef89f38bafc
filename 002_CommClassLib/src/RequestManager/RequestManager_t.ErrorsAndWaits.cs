using CommClassLib.Utils;
using System;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        private void CommClientErrorProcessing(t_comm_client_errors _error)
        {
            if (!ResourcesClosed)
            {
                switch (_error)
                {
                    // CRC and no-answer errors need no action here, because the wait timeout
                    // drives any resend.
                    case t_comm_client_errors.comm_client_crc_error:
                        //Не надо посылать повтор. По таймауту ушлём сами.
                        break;
                    case t_comm_client_errors.comm_client_no_answer_error:
                        //То же самое. По таймауту ушлём сами, если нужно
                        break;
                    case t_comm_client_errors.comm_client_timeout:
                        //Тут нужно добавить реакцию и оповещение об этом. Таймаут, проблема с кабелем, или препядствия
                        ReqManOnErrorDelegate?.Invoke(_error);
                        break;
                    case t_comm_client_errors.comm_client_transport_error:
                        {
                            //Не в коннекте чтот
                            ReqManOnErrorDelegate?.Invoke(_error);
                        }
                        break;
                    case t_comm_client_errors.comm_client_non_valid_req:
                        {
                            // An invalid request is not retried; the manager goes straight back to
                            // ready.
                            Mode = t_mode.ready;
                        }
                        break;
                    case t_comm_client_errors.comm_client_dbg:
                        {
                            // Проблема, о которой просил сообщить клиентский код.
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        private void DevStateFromDevSet(Comm_client.comm_client.pc2device_frame dev2pc_frame)
        {
            try
            {
                // The first two data bytes form the state word, little-endian on the platforms
                // .NET Framework runs on; a payload shorter than two bytes throws and the catch
                // below drops the frame without touching the dictionary or the view.
                var val = BitConverter.ToUInt16(dev2pc_frame.GetData(), 0);
                // The stored state word is overwritten on every frame, so the dictionary keeps
                // only the latest report per unit address.
                if (device.BlocksDevStatesDict.ContainsKey(dev2pc_frame.to_device))
                {
                    device.BlocksDevStatesDict[dev2pc_frame.to_device] = val;
                }
                else
                {
                    device.BlocksDevStatesDict.Add(dev2pc_frame.to_device, val);
                }
                // 10 бит - Устройство подключено к ПК
                if ((val & 0x400) != 0)
                {
                    // Bit 10 is checked before bit 9, so a frame that sets both marks the unit as
                    // linked first and its boot mode is applied in the same pass.
                    device.CommonDevInfo.Cnnctd2PCDevAddrSet(dev2pc_frame.to_device);
                }
                // 9 бит - Устройство в бутлоадере
                if ((val & 0x200) != 0)
                {
                    // The bootloader flag is applied only to the unit already recorded as linked
                    // to the PC, so a set bit 9 from any other address is stored in the dictionary
                    // but ignored here.
                    if (device.CommonDevInfo.DevCnnctd2PCAddr == dev2pc_frame.to_device)
                    {
                        device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(true);
                    }
                }
                else
                {
                    if (device.CommonDevInfo.DevCnnctd2PCAddr == dev2pc_frame.to_device)
                    {
                        device.CommonDevInfo.Cnnctd2PCDevInBootModeSet(false);
                    }
                }

                view_manager.NeedRefreshView(CommClassLib.Utils.t_view_man_refresh_view_type.view_man_refresh_view_type_dev_state);
            }
            catch (Exception)
            {
            }
        }

        private void WaitForAnsw()
        {
            if (isCurrentReqValid)
            {
                Worker.WaitOne(7000);
            }
        }

        private void Wait(int ms)
        {
            Worker.WaitOne(ms);
        }

        private void WaitForAnsw(int ms2wait)
        {
            if (isCurrentReqValid)
            {
                // Ждём принудительно. Если приняли ответ, то сразу нам семафор откроется.
                Worker.WaitOne(ms2wait);
            }
        }

        private void AnswReceived()
        {
            // Releasing the worker semaphore ends a pending WaitOne early, so the waits below
            // return as soon as an answer arrives.
            Worker.Release();
        }

        /// <summary>
        /// Ждём таймаут или ответ, что придёт раньше. Если ответ пришёл, то выходим.
        /// </summary>
        public bool WaitAnsw(int ms2wait)
        {
            bool ret = false;
            if (isCurrentReqValid)
            {
                Worker.WaitOne(ms2wait);
                // True only if fewer than 3 repeats were made and the connection is still good; an
                // invalid request returns false without waiting.
                ret = req_repeat_cntr < 3;
                ret = ret && (Connection == t_ConnectionStat.Good);
            }
            return ret;
        }
        /// <summary>
        /// Ждём таймаут или ответ, что придёт раньше. Если ответ пришёл, то выходим.
        /// </summary>
        public bool WaitAnsw()
        {
            return WaitAnsw(7000);
        }

        public void WaitTime(int ms)
        {
            ReqSemaphore.WaitOne(ms);
        }
    }
}
