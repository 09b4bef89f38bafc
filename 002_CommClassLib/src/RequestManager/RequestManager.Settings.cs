/*
 * Runs the settings, hwrp and IEC 101 jobs of the request manager on its background worker. The
 * methods marked with the action-type attribute start a job only when the worker is idle: each
 * records a job type, loads a private handler and starts it. The write handlers refresh the
 * network specification from the master and queue blocks whose local data object reports a change.
 * They send each block's byte image in chunks of at most 48 bytes and check the reply to every
 * chunk. After a commit command through the master, the data is read back, compared byte for byte
 * with what was sent, and the outcome is shown in a message box.
 */
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Comm_client;
using CommClassLib.Reflection;

namespace CommClassLib.RequestManager
{
    public partial class RequestManager_t
    {
        /// <summary>
        /// Worker handler that writes changed hwrp or settings objects to RXTX blocks and to COMMON
        /// blocks of the LPA subtype, then re-reads both kinds of data and verifies them. It is
        /// public and passes its sender on to get_dev_hwrp and get_dev_settings. A caller can
        /// therefore pass the string "CommScripts" as sender to suppress progress reports. It reads
        /// answer_req after each WaitForAnsw, so no other request may be sent between a send and
        /// its check.
        /// </summary>
        public void set_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            // addr_index indexes the three parallel lists below, not the network address list. It
            // advances only after a block's commit step, or stays put when a skipped entry is
            // removed.
            UInt16 addr_index = 0;
            byte write_to_device_address = 0;
            int Percenge;
            bool flag = true;
            bool ExeptionOccured = false;
            // was_send_to_devices, pc_data_arr and were_send_hwrp_or_settings are parallel lists:
            // entry i of each describes the same pending write. An LPA block can appear twice,
            // once for the object chosen by its structure version and once for its settings
            // object.
            List<byte> was_send_to_devices = new List<byte>();
            List<byte> were_updated_on_devices = new List<byte>();
            List<were_from_hwrp_enum> were_send_hwrp_or_settings = new List<were_from_hwrp_enum>();
           
            bool allow_progress_bar = true;
            // Progress reports, both per chunk and final, are suppressed when the sender is the
            // string "CommScripts". The same sender is handed to get_dev_hwrp, which applies the
            // same test.
            if (sender is string && ((string)sender) == "CommScripts") allow_progress_bar = false;

            // The specification is refreshed first, because both the address list below and the
            // per-block status check in the write loop read from it.
            read_cbnt_ntwrk_spec_req(device.MstrDevID.DevAddr);
            WaitForAnsw();

            List<byte> dev_addr_list_from_cbnt_ntwrk_spec = this.GetAddrListFromNwrkSpec();

            //-------------- начало определения устройств, у которых изменились уставки кэлибровки или hwrp ------------//
            List<BlockSettingsAbstract> pc_data_arr = new List<BlockSettingsAbstract>();

            foreach (byte dev_addr in dev_addr_list_from_cbnt_ntwrk_spec)
            {
                t_cbnt_ntwrk_dev_type cbnt_ntwrk_dev_type = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(dev_addr);
                t_cbnt_ntwrk_dev_subtype cbnt_ntwrk_subtype = Device_t.GetDeviceSubTypeFromDevAdd(dev_addr);

                // A block qualifies only if its structure version is known and it is either RXTX
                // or COMMON with the LPA subtype. Every other address in the specification is
                // ignored here.
                if ((this.device.DictBlockStructureVersion.ContainsKey(dev_addr) && (cbnt_ntwrk_dev_type == t_cbnt_ntwrk_dev_type.RXTX || (cbnt_ntwrk_dev_type == t_cbnt_ntwrk_dev_type.COMMON && cbnt_ntwrk_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA))))
                {///если существует информация о hwrp или уставках блока...
                    BlockSettingsAbstract pc_data = null;

                    were_from_hwrp_enum were_sending_hwrp_or_settings = were_from_hwrp_enum.hwrp;
                    // The structure version received from the block decides which local object
                    // represents its data.
                    Device_t.StructuresVersion was_received_hwrp_from_dev = this.device.DictBlockStructureVersion[dev_addr];

                    // A generalized settings version of 0 selects the block's settings object and
                    // 1 selects its hwrp object. The chosen kind is recorded alongside, so the
                    // write loop later sends the matching request type for this entry.
                    if (was_received_hwrp_from_dev.GetGeneralizedSettingsVer() == 0)
                    {
                        pc_data = this.device.BlockSettingsDict[dev_addr];
                        were_sending_hwrp_or_settings = were_from_hwrp_enum.settings;
                    }
                    else if (was_received_hwrp_from_dev.GetGeneralizedSettingsVer() == 1)
                    {

                        pc_data = this.device.BlockHWRParametersDict[dev_addr];
                        were_sending_hwrp_or_settings = were_from_hwrp_enum.hwrp;
                    }

                    // Only objects that report a change are queued. Unchanged blocks never reach
                    // the write loop and do not appear in the final report.
                    if (pc_data.IsDataObjChanged())
                    {
                        was_send_to_devices.Add(dev_addr);
                        pc_data_arr.Add(pc_data);
                        were_send_hwrp_or_settings.Add(were_sending_hwrp_or_settings);
                    }

                    // если у устройства есть новые уставки U_LF_coeff, U_LF_coeff_2 или U_LF_coeff_3, то записываем их также в уставки
                    if (cbnt_ntwrk_subtype == t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA && !pc_data.ExistSettingsField(Device_t.t_lpa_work_manager_settings_nt_enum.U_LF_coeff_1, -1, -1))
                    {
                        // LPA blocks whose first object lacks the U_LF_coeff_1 field also have
                        // their settings object checked. If it changed, it is queued as a second
                        // entry under the same address, which is why the report later removes
                        // duplicates.
                        BlockSettingsAbstract pc_settings_data = this.device.BlockSettingsDict[dev_addr];
                        if (pc_settings_data.IsDataObjChanged())
                        {
                            was_send_to_devices.Add(dev_addr);
                            pc_data_arr.Add(pc_settings_data);
                            were_send_hwrp_or_settings.Add(were_from_hwrp_enum.settings);
                        }
                    }

                }
            }
            //-------------- конец определения устройств, у которых изменились уставки кэлибровки или hwrp ------------//

            if (was_send_to_devices.Count > 0)
            {
                // The loop ends in several ways: cancellation, flag cleared after the last block
                // verifies, addr_index running past the list, or the break taken on a failed or
                // cancelled block.
                while (!Worker.CancellationPending && flag)
                {
                    // Delat_i is the byte offset of the next chunk within the current block's
                    // image. tm is that chunk's length, and was_last_delta marks the final chunk.
                    int Delat_i = 0;
                    int tm = 0;
                    bool was_last_delta = false;

                    if (addr_index >= was_send_to_devices.Count)
                    {
                        break;
                    }

                    write_to_device_address = was_send_to_devices[addr_index];//текущий адрес, в который записываются уставки

                    Device_t.t_cbnt_ntwrk_unit_spec cbnt_ntwrk_unit = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(write_to_device_address);
                    // A block is written only if the specification has a unit at this address with
                    // status bit 5 clear, or if it is the master itself. Since && binds tighter
                    // than ||, the master passes regardless of its unit's status.
                    if (cbnt_ntwrk_unit.dev_add == write_to_device_address && (cbnt_ntwrk_unit.status & (1 << 5)) == 0 || write_to_device_address == this.device.MstrDevID.DevAddr)
                    {
                        // The description names the block by type description and block number, so
                        // the progress display shows which block is being written.
                        this._progress_desc = "Запись исполнений и калибровок в устройство " + Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(write_to_device_address), Device_t.GetDeviceSubTypeFromDevAdd(write_to_device_address)) + " №" + Device_t.GetBlockNum(write_to_device_address);
                        byte[] pc_data_array = null;

                        // The image comes from the queued object at this index, which is either
                        // the settings or the hwrp object selected during queuing.
                        pc_data_array = pc_data_arr[addr_index].GetSettingsArrayToSent();

                        // When Mode is not ready the body does nothing and the condition is
                        // checked again. The loop thus waits for readiness or cancellation without
                        // sending.
                        while (Delat_i < pc_data_array.Length && !Worker.CancellationPending)
                        {
                            if (this.Mode == t_mode.ready)
                            {
                                //отправка данных
                                if (pc_data_array.Length > Delat_i + 48)
                                {
                                    // Chunks are at most 48 bytes. A 120-byte image is sent at
                                    // offsets 0, 48 and 96 with lengths 48, 48 and 24, only the
                                    // last flagged final. A 96-byte image gives two 48-byte
                                    // chunks, the second final because 96 > 96 is false.
                                    tm = 48;
                                    was_last_delta = false;
                                }
                                else
                                {
                                    tm = pc_data_array.Length - Delat_i;
                                    was_last_delta = true;
                                }

                                if (allow_progress_bar)
                                {
                                    // Progress is the share already sent before this chunk, so the
                                    // 120-byte image reports 0, 40 and 80. The value 100 is
                                    // reported only at the end of the handler.
                                    Percenge = (int)((float)Delat_i / (float)pc_data_array.Length * 100.0f);
                                    Worker.ReportProgress(Percenge);
                                }

                                byte[] to_send_data = new byte[tm];
                                Array.Copy(pc_data_array, Delat_i, to_send_data, 0, tm);

                                // The request type follows the kind recorded for this entry. The
                                // chunk's offset within the image and the final-chunk flag are
                                // passed with it.
                                if (were_send_hwrp_or_settings[addr_index] == were_from_hwrp_enum.hwrp)
                                {
                                    this.write_dev_hwrp_req(write_to_device_address, to_send_data, Delat_i, was_last_delta);
                                }
                                else
                                {
                                    this.write_dev_settings_req(write_to_device_address, to_send_data, Delat_i, was_last_delta);
                                }
                                
                                // The offset advances before the reply check, so an error message
                                // counts the rejected chunk too. A failure on the second chunk of
                                // a 120-byte image reports 96 bytes.
                                Delat_i += tm;

                                WaitForAnsw();

                                // Every chunk must be answered with type 0xAA and param 0x10. Any
                                // other reply shows the raw values in a message box, marks the
                                // block failed and leaves the chunk loop with the rest unsent.
                                if (this.answer_req.type != 0xAA || this.answer_req.param != 0x10)//пока на запись блока все ОК
                                {
                                    MessageBox.Show("Неверный ответ блока " + write_to_device_address.ToString() + " на запись " + Delat_i.ToString() + " байт.", "answer_req.type = " + this.answer_req.type.ToString() + "; answer_req.param = " + this.answer_req.param.ToString());
                                    ExeptionOccured = true;
                                    break;
                                }
                            }
                        }

                        // Reached with no cancellation and no bad reply only when every chunk of
                        // the block was accepted; otherwise control goes to the failure branch
                        // below.
                        if (!Worker.CancellationPending && !ExeptionOccured)
                        {
                            //команда записать во флеш, если это не MASTER device
                            if (write_to_device_address != this.device.MstrDevID.DevAddr)
                            {
                                // The commit command goes to the master with the remote block's
                                // address as its argument. For the master's own address no command
                                // is sent before the wait.
                                this.command_req(this.device.MstrDevID.DevAddr, (byte)t_DEVICE_CMD_ID.WRITE_REMOT_DEVICE_SETTINGS, write_to_device_address);
                            }

                            //этот wait необходим, чтобы дождаться ответа об окончании записи уставок
                            WaitForAnsw(400);

                            // The commit counts as accepted when the type is 0xAA and param is 0x5
                            // or 0x10. Because && binds tighter than ||, this reads the same as
                            // the check in set_dev_settings.
                            if (this.answer_req.type != 0xAA || (this.answer_req.param != (byte)0x5)
                                && this.answer_req.param != (byte)0x10)//пока на запись блока все ОК
                            {
                                ExeptionOccured = true;
                            }
                            else
                            {
                                Wait(2000);//задержка после записи для того, чтобы блок не накладывал несколько записей (например, переназначение и запись уставок)
                            }

                            // addr_index advances whether or not the commit was accepted. A
                            // rejected commit leaves ExeptionOccured set: with blocks left, the
                            // next block's chunks are still sent and then the failure branch runs.
                            // On the last block, the loop ends through the index check with
                            // nothing verified.
                            if (++addr_index >= was_send_to_devices.Count && !ExeptionOccured)//если данные были успешно записаны в устройства...
                            {
                                flag = false;
                                // The changed mark and set_settings_ok are raised before any
                                // read-back, so the event reflects a completed write, not a
                                // verified one.
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                OnEventOccured?.Invoke(t_ReqManagerMssg.set_settings_ok);

                                // Reads hwrp for the addresses in the network specification and
                                // then settings, called directly on this thread with waits of 1000
                                // around them. The device dictionaries are then compared against
                                // what was sent.
                                WaitForAnsw(1000);
                                this.get_dev_hwrp(sender, null); // вычитка исполненений и калибровок
                                WaitForAnsw(1000);
                                this.get_dev_settings(sender, null); // вычитка уставок
                                WaitForAnsw(1000);

                                // после всех операция сверяем, что записалось в устройство и что теперь запросилось с устройства
                                for (int sent_index = 0; sent_index < was_send_to_devices.Count; sent_index++)
                                {
                                    byte known_addr = was_send_to_devices[sent_index];
                                    // The comparison uses the entry at the same position as the
                                    // address, so the type and reference data come from that block.
                                    if (were_send_hwrp_or_settings[sent_index] == were_from_hwrp_enum.hwrp)
                                    {

                                        // An entry counts as updated only if the dictionary for
                                        // its kind still holds the address and the byte image read
                                        // back equals the one queued for that entry.
                                        if (this.device.BlockHWRParametersDict.ContainsKey(known_addr) && Utils.CommonUtils.ByteArraysAreEqual(this.device.BlockHWRParametersDict[known_addr].GetSettingsArrayToSent(), pc_data_arr[sent_index].GetSettingsArrayToSent()))
                                        {
                                            were_updated_on_devices.Add(known_addr);
                                        }
                                    }
                                    else
                                    {
                                        if (this.device.BlockSettingsDict.ContainsKey(known_addr) && Utils.CommonUtils.ByteArraysAreEqual(this.device.BlockSettingsDict[known_addr].GetSettingsArrayToSent(), pc_data_arr[sent_index].GetSettingsArrayToSent()))
                                        {
                                            were_updated_on_devices.Add(known_addr);
                                        }
                                    }



                                }
                            }
                        }
                        else
                        {
                            // Failure or cancellation: the error flag is cleared and the loop is
                            // left. were_updated_on_devices is still empty here, so the report
                            // below lists every remaining queued block as not changed.
                            ExeptionOccured = false;

                            // A nonzero addr_index means at least one block went through the
                            // commit step. In that case the device is marked changed,
                            // set_settings_err is raised and settings are re-read. With index 0,
                            // no event is raised.
                            if (addr_index > 0)//если хоть часть данных была записана успешно...
                            {
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                
                                OnEventOccured?.Invoke(t_ReqManagerMssg.set_settings_err);
                                this.get_dev_settings(sender, e); // вычитка уставок
                            }

                            break;
                        }
                    }
                    else
                    {
                        // Skipped blocks are removed rather than stepped over, so addr_index keeps
                        // pointing at the next candidate; pc_data_arr and
                        // were_send_hwrp_or_settings are shortened at the same index, so they
                        // keep lining up with was_send_to_devices by index.
                        was_send_to_devices.RemoveAt((int)addr_index);
                        pc_data_arr.RemoveAt((int)addr_index);
                        were_send_hwrp_or_settings.RemoveAt((int)addr_index);
                    }
                }
            }

            // An empty list means either that nothing changed or that every queued block was
            // removed by the status check, and both cases give the same message.
            if (was_send_to_devices.Count == 0)
            {
                MessageBox.Show("Ни на одном блоке не потребовалось изменения исполнений и калибровок.");
            }
            else//оповещение о результате
            {

                // Duplicates come from LPA blocks queued twice. Each duplicate removed also
                // removes one occurrence from were_updated_on_devices, so a block counts as
                // updated only if all its entries verified. Example: sent [0x21, 0x21] with
                // verified [0x21] becomes sent [0x21] with nothing verified.
                for (int i1 = 0; i1 < was_send_to_devices.Count; i1++)
                {
                    byte allready_readed_addr = was_send_to_devices[i1];

                    for (int j = i1 + 1; j < was_send_to_devices.Count; j++)
                    {
                        byte lst_addr = was_send_to_devices[j];
                        if (allready_readed_addr == lst_addr)
                        {
                            was_send_to_devices.RemoveAt(j);
                            were_updated_on_devices.Remove(lst_addr);
                            // j is stepped back so the element that shifted into position j is
                            // compared as well.
                            j--;
                        }
                    }
                }
                // Names are joined with ", " and the last one is appended without a separator. The
                // list is non-empty on this branch, so Count - 1 is a valid index.
                string sended_str = "";

                for (int i1 = 0; i1 < was_send_to_devices.Count - 1; i1++)
                {
                    sended_str = sended_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                }

                sended_str = sended_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[was_send_to_devices.Count - 1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[was_send_to_devices.Count - 1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[was_send_to_devices.Count - 1]);


                // After deduplication, each address appears once in both lists, so equal counts
                // mean every block verified.
                if (was_send_to_devices.Count == were_updated_on_devices.Count)//если записалось всем
                {
                    if (was_send_to_devices.Count == 1)
                    {
                        MessageBox.Show("Потребовалось изменение калибровок на блоке " + sended_str + ". Калибровки успешно изменены.");
                    }
                    else
                    {
                        MessageBox.Show("Потребовалось изменение калибровок на блоках " + sended_str + ". Калибровки успешно изменены.");
                    }

                }
                else
                {
                    if (were_updated_on_devices.Count == 0)//если не записалось ни одному...
                    {
                        if (was_send_to_devices.Count == 1)
                        {
                            MessageBox.Show("Потребовалось изменение калибровок на блоке " + sended_str + ". Калибровки изменить не удалось.");
                        }
                        else
                        {
                            MessageBox.Show("Потребовалось изменение калибровок на блоках " + sended_str + ". Калибровки изменить не удалось.");
                        }

                    }
                    else
                    {

                        // Mixed result: each block's name goes into the success or failure list,
                        // according to whether it was verified, each name followed by ", ".
                        string sucsessly_readed_str = "";
                        string unsucsessly_readed_str = "";

                        for (int i1 = 0; i1 < was_send_to_devices.Count; i1++)
                        {

                            if (were_updated_on_devices.Contains(was_send_to_devices[i1]))
                            {
                                sucsessly_readed_str = sucsessly_readed_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                            }
                            else
                            {
                                unsucsessly_readed_str = unsucsessly_readed_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                            }
                        }

                        // The trailing ", " is cut off. Strings of at most two characters are left
                        // alone, which covers the empty case.
                        if (sucsessly_readed_str.Length > 2)
                        {
                            sucsessly_readed_str = sucsessly_readed_str.Substring(0, sucsessly_readed_str.Length - 2);
                        }

                        if (unsucsessly_readed_str.Length > 2)
                        {
                            unsucsessly_readed_str = unsucsessly_readed_str.Substring(0, unsucsessly_readed_str.Length - 2);
                        }

                        // The singular or plural wording follows the count in each part: all
                        // blocks, verified blocks and unverified blocks separately.
                        string show_mssg = "";
                        if (was_send_to_devices.Count == 1)
                        {
                            show_mssg = "Потребовалось изменение исполнений и калибровок на блоке " + sended_str;

                        }
                        else
                        {
                            show_mssg = "Потребовалось изменение исполнений и калибровок на блоках " + sended_str;
                        }


                        if (were_updated_on_devices.Count == 1)
                        {
                            show_mssg = show_mssg + "На блоке " + sucsessly_readed_str + " калибровки были успешно изменены.";

                        }
                        else
                        {
                            show_mssg = show_mssg + "На блоках " + sucsessly_readed_str + " калибровки были успешно изменены.";
                        }


                        if ((was_send_to_devices.Count - were_updated_on_devices.Count) == 1)
                        {
                            show_mssg = show_mssg + "На блоке " + unsucsessly_readed_str + " калибровки изменить не удалось.";
                        }
                        else
                        {
                            show_mssg = show_mssg + "На блоках " + unsucsessly_readed_str + " калибровки изменить не удалось.";
                        }

                        MessageBox.Show(show_mssg);

                    }
                }
            }

            if (allow_progress_bar)
            {
                // The closing 100 is reported even when nothing was written, unless progress is
                // suppressed for CommScripts.
                Worker.ReportProgress(100);
            }
        }

        /// <summary>
        /// посылает запрос set_settings. и инициализурет перезапись настроек после записи
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_SET)]
        public void SetDevSettings()
        {
            // Does nothing while the worker is busy, so a request made during another job is
            // dropped. Otherwise it tags the worker with the job type, hands it set_dev_settings
            // and starts it without an argument.
            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_SET;
                this.ReloadWorker(set_dev_settings);
                this.Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Returns the addresses whose entries differ between two parallel struct arrays. Array
        /// position i stands for address i + _start_dev_add. Only addresses listed in the network
        /// specification with the same device type as the start address, plus the start address
        /// itself, are compared.
        /// </summary>
        private List<byte> GetSettingsChangedForDeviceList(Array _arr_rd, Array _arr_crrnt, int _start_dev_add)
        {
            List<byte> arr_diff_dev_add = new List<byte>();
            bool is_same = true;

            byte[] arr_rd_bytes_struct, arr_current_bytes_struct;

            // The candidate list is taken from the specification already held by the device, so it
            // reflects the last refresh.
            List<byte> arr_device_address = this.GetAddrListFromNwrkSpec((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET((byte)_start_dev_add));
            arr_device_address.Add((byte)_start_dev_add);


            for (int i = 0; i < _arr_rd.Length; i++)
            {
                // With a start of 0x20, element 3 stands for address 0x23 and is compared only if
                // 0x23 is among the candidates.
                int curr_addr =  i + _start_dev_add;

                if (arr_device_address.Contains((byte)curr_addr))
                {
                    // Both elements are marshalled to bytes and compared whole, so any difference
                    // in the marshalled struct marks the address. _arr_crrnt must have at least as
                    // many elements as _arr_rd.
                    arr_rd_bytes_struct = Utils.CommonUtils.MarshallStructToArray(_arr_rd.GetValue(i));
                    arr_current_bytes_struct = Utils.CommonUtils.MarshallStructToArray(_arr_crrnt.GetValue(i));

                    is_same = Utils.CommonUtils.ByteArraysAreEqual(arr_rd_bytes_struct, arr_current_bytes_struct);

                    if (!is_same)
                    {
                        arr_diff_dev_add.Add((byte)curr_addr);
                    }
                }
            }

            return arr_diff_dev_add;
        }

        /// <summary>
        /// Worker handler that writes every changed settings object, whatever the block type, then
        /// verifies by reading settings back. It follows the same chunk, commit, read-back and
        /// report steps as set_dev_hwrp. It queues from BlockSettingsDict only and reports progress
        /// without the CommScripts check.
        /// </summary>
        private void set_dev_settings(object sender, DoWorkEventArgs e)
        {
            UInt16 addr_index = 0;
            byte to_address = 0;
            int Percenge;
            bool flag = true;
            bool ExeptionOccured = false;
            List<byte> was_send_to_devices = new List<byte>();
            List<byte> were_updated_on_devices = new List<byte>();

            read_cbnt_ntwrk_spec_req(this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            //-------------- начало определения устройств, у которых изменились уставки ------------//

            // определяем, на каких устройствах нужно сохранить уставки)
            Dictionary<byte, BlockSettingsAbstract> pc_data_arr = new Dictionary<byte, BlockSettingsAbstract>();
            // Changed objects are keyed by address, so each block is queued at most once and the
            // report needs no deduplication.
            foreach (var pair in this.device.BlockSettingsDict)
            {
                if (pair.Value.IsDataObjChanged())
                {
                    was_send_to_devices.Add(pair.Key);
                    pc_data_arr.Add(pair.Key, pair.Value);
                }
            }
            //-------------- конец определения устройств, у которых изменились уставки ------------//

            if (was_send_to_devices.Count > 0)
            {
                while (!Worker.CancellationPending && flag)
                {
                    int Delat_i = 0;
                    int tm = 0;
                    bool was_last_delta = false;

                    if (addr_index >= was_send_to_devices.Count)
                    {
                        break;
                    }

                    to_address = was_send_to_devices[addr_index];//текущий адрес, в который записываются уставки

                    Device_t.t_cbnt_ntwrk_unit_spec cbnt_ntwrk_unit = this.device.CbntNtwrkSpec.GetSpecUnitByAddr(to_address);
                    // Uses the same test as the hwrp writer: a known unit whose status bit 5 is
                    // clear, or the master address.
                    if (cbnt_ntwrk_unit.dev_add == to_address && (cbnt_ntwrk_unit.status & (1 << 5)) == 0
                        || to_address == this.device.MstrDevID.DevAddr)
                    {
                        this._progress_desc = "Запись настроек в устройство " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_address)), Device.Device_t.GetDeviceSubTypeFromDevAdd(to_address)) + " №" + Device.Device_t.GetBlockNum(to_address);
                        byte[] pc_data_array = null;
                        // The image is read from BlockSettingsDict at send time; pc_data_arr is
                        // used only for the comparison after read-back.
                        pc_data_array = this.device.BlockSettingsDict[to_address].GetSettingsArrayToSent();

                        // While Mode is not ready, nothing is sent and the loop keeps re-checking
                        // until readiness or cancellation.
                        while (Delat_i < pc_data_array.Length && !Worker.CancellationPending)
                        {
                            if (this.Mode == t_mode.ready)
                            {
                                //отправка данных
                                if (pc_data_array.Length > Delat_i + 48)
                                {
                                    tm = 48;
                                    was_last_delta = false;
                                }
                                else
                                {
                                    tm = pc_data_array.Length - Delat_i;
                                    was_last_delta = true;
                                }

                                // Progress is the share of the current block already sent, so it
                                // restarts from 0 for each block.
                                Percenge = (int)((float)Delat_i / (float)pc_data_array.Length * 100.0f);
                                Worker.ReportProgress(Percenge);

                                byte[] to_send_data = new byte[tm];
                                Array.Copy(pc_data_array, Delat_i, to_send_data, 0, tm);
                                this.write_dev_settings_req(to_address, to_send_data, Delat_i, was_last_delta);

                                Delat_i += tm;

                                WaitForAnsw();

                                // Each chunk must be answered with type 0xAA and param 0x10.
                                // Otherwise the block is marked failed and its remaining chunks
                                // are not sent.
                                if (this.answer_req.type != 0xAA || this.answer_req.param != 0x10)//пока на запись блока все ОК
                                {
                                    MessageBox.Show("Неверный ответ блока " + to_address.ToString() + " на запись " + Delat_i.ToString() + " байт.", "answer_req.type = " + this.answer_req.type.ToString() + "; answer_req.param = " + this.answer_req.param.ToString());
                                    ExeptionOccured = true;
                                    break;
                                }
                            }
                        }
                        
                        if (!Worker.CancellationPending && !ExeptionOccured)
                        {
                            //команда записать во флеш, если это не MASTER device
                            if (to_address != this.device.MstrDevID.DevAddr)
                            {
                                // Remote blocks are committed through the master. For the master's
                                // own address no command is sent before the wait.
                                this.command_req(this.device.MstrDevID.DevAddr, (byte)t_DEVICE_CMD_ID.WRITE_REMOT_DEVICE_SETTINGS, to_address);
                            }

                            //этот wait необходим, чтобы дождаться ответа об окончании записи уставок
                            WaitForAnsw(400);

                            // The commit counts as accepted for type 0xAA with param 0x5 or 0x10.
                            // Otherwise the error flag stays set, and the next block or the index
                            // check ends the run as in set_dev_hwrp.
                            if (this.answer_req.type != 0xAA || (this.answer_req.param != (byte)0x5 && this.answer_req.param != (byte)0x10))//пока на запись блока все ОК
                            {
                                ExeptionOccured = true;
                            }
                            else
                            {
                                Wait(2000);//задержка после записи для того, чтобы блок не накладывал несколько записей (например, переназначение и запись уставок)
                            }

                            // Only after the last block succeeds are the changed mark and
                            // set_settings_ok raised and settings re-read. This call passes this,
                            // rather than the incoming sender, as sender.
                            if (++addr_index >= was_send_to_devices.Count && !ExeptionOccured)//если данные были успешно записаны в устройства...
                            {
                                flag = false;

                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                OnEventOccured?.Invoke(t_ReqManagerMssg.set_settings_ok);

                                WaitForAnsw(1000);
                                this.get_dev_settings(this, null);

                                WaitForAnsw(1000);
                                foreach (byte known_addr in was_send_to_devices)
                                {
                                    // A block counts as updated only if both the re-read
                                    // dictionary and the snapshot of queued objects contain it and
                                    // their byte images are equal.
                                    if (this.device.BlockSettingsDict.ContainsKey(known_addr) && pc_data_arr.ContainsKey(known_addr))
                                    {
                                        byte[] current_settings_data_arr = this.device.BlockSettingsDict[known_addr].GetSettingsArrayToSent();
                                        byte[] last_settings_data_arr = pc_data_arr[known_addr].GetSettingsArrayToSent();

                                        if (Utils.CommonUtils.ByteArraysAreEqual(current_settings_data_arr, last_settings_data_arr))
                                        {
                                            were_updated_on_devices.Add(known_addr);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Failure or cancellation clears the flag and leaves the loop. Nothing
                            // has been verified at this point, so the report lists every queued
                            // block as not changed.
                            ExeptionOccured = false;

                            // A nonzero index means earlier blocks went through their commit step,
                            // so the device is marked changed, set_settings_err is raised and
                            // settings are re-read.
                            if (addr_index > 0)//если хоть часть данных была записана успешно...
                            {
                                this.device.CommonDevInfo.isSettingsWasChanged = true;
                                OnEventOccured?.Invoke(t_ReqManagerMssg.set_settings_err);
                                this.get_dev_settings(sender, e);
                            }

                            break;
                        }
                    }
                    else
                    {
                        // Only the address list is shortened, because the snapshot is keyed by
                        // address and needs no index alignment.
                        was_send_to_devices.RemoveAt((int)addr_index);
                    }
                }
            }

            // Empty means no settings object changed, or every queued block failed the status
            // check.
            if (was_send_to_devices.Count == 0)
            {
                MessageBox.Show("Ни на одном блоке не потребовалось изменения настроек.");
            }
            else
            {
                string sended_str = "";
                // Names are joined with ", " and the last is appended without a separator; the
                // list is non-empty here.
                for (int i1 = 0; i1 < was_send_to_devices.Count - 1; i1++)
                {
                    sended_str = sended_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                }

                sended_str = sended_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[was_send_to_devices.Count - 1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[was_send_to_devices.Count - 1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[was_send_to_devices.Count - 1]);


                // Each address is queued once, so equal counts mean every block verified.
                if (was_send_to_devices.Count == were_updated_on_devices.Count)//если записалось всем...
                {
                    if (was_send_to_devices.Count == 1)
                    {
                        MessageBox.Show("Потребовалось изменение настроек на блоке " + sended_str + ". Настройки успешно изменены.");
                    }
                    else
                    {
                        MessageBox.Show("Потребовалось изменение настроек на блоках " + sended_str + ". Настройки успешно изменены.");
                    }


                }
                else
                {
                    if (were_updated_on_devices.Count == 0)//если не записалось ни одному...
                    {
                        if (was_send_to_devices.Count == 1)
                        {
                            MessageBox.Show("Потребовалось изменение настроек на блоке " + sended_str + ". Настройки изменить не удалось.");
                        }
                        else
                        {
                            MessageBox.Show("Потребовалось изменение настроек на блоках " + sended_str + ". Настройки изменить не удалось.");
                        }
                    }
                    else
                    {
                        string sucsessly_readed_str = "";
                        string unsucsessly_readed_str = "";

                        for (int i1 = 0; i1 < was_send_to_devices.Count; i1++)
                        {

                            if (were_updated_on_devices.Contains(was_send_to_devices[i1]))
                            {
                                sucsessly_readed_str = sucsessly_readed_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                            }
                            else
                            {
                                unsucsessly_readed_str = unsucsessly_readed_str + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(was_send_to_devices[i1]), Device.Device_t.GetDeviceSubTypeFromDevAdd(was_send_to_devices[i1])) + " №" + Device.Device_t.GetBlockNum(was_send_to_devices[i1]) + ", ";
                            }
                        }

                        // The trailing ", " is trimmed from each list; an empty list stays empty.
                        if (sucsessly_readed_str.Length > 2)
                        {
                            sucsessly_readed_str = sucsessly_readed_str.Substring(0, sucsessly_readed_str.Length - 2);
                        }

                        if (unsucsessly_readed_str.Length > 2)
                        {
                            unsucsessly_readed_str = unsucsessly_readed_str.Substring(0, unsucsessly_readed_str.Length - 2);
                        }

                        string show_mssg = "";
                        if (was_send_to_devices.Count == 1)
                        {
                            show_mssg = "Потребовалось изменение настроек на блоке " + sended_str;

                        }
                        else
                        {
                            show_mssg = "Потребовалось изменение настроек на блоках " + sended_str;
                        }


                        if (were_updated_on_devices.Count == 1)
                        {
                            show_mssg = show_mssg + "На блоке " + sucsessly_readed_str + "  настройки были успешно изменены.";

                        }
                        else
                        {
                            show_mssg = show_mssg + "На блоках " + sucsessly_readed_str + "  настройки были успешно изменены.";
                        }


                        if ((was_send_to_devices.Count - were_updated_on_devices.Count) == 1)
                        {
                            show_mssg = show_mssg + "На блоке " + unsucsessly_readed_str + " настройки изменить не удалось.";
                        }
                        else
                        {
                            show_mssg = show_mssg + "На блоках " + unsucsessly_readed_str + " настройки изменить не удалось.";
                        }

                        MessageBox.Show(show_mssg);

                    }
                }
            }

            // Progress closes at 100 in every outcome, including cancellation and when nothing was
            // sent.
            Worker.ReportProgress(100);
        }

        /// <summary>
        /// Starts the IEC 101 settings read when the worker is idle, storing _holder on the worker
        /// before the handler is loaded.
        /// </summary>
        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_IEC_SETTINGS_READ)]
        public void GetIEC101Settings(t_request_manager_req_holder_type _holder)
        {
            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_IEC_SETTINGS_READ;
                this.Worker.ReqHolder = _holder;
                this.ReloadWorker(this.get_iec101_settings);
                this.Worker.RunWorkerAsync();
            }
        }

        private void get_iec101_settings(object sender, DoWorkEventArgs e)
        {
            // The read request goes to address 0. The handler waits for one answer, makes no reply
            // check, then refreshes the settings view and closes progress.
            read_iec101_settings_req(0);
            WaitForAnsw();

            view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            Worker.ReportProgress(100);
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE)]
        public void SetIEC101Settings()
        {
            if (!this.Worker.IsBusy)
            {
                this.Worker.DoWorkHandler = t_req_worker_handler_type.DEV_IEC_SETTINGS_WRITE;
                this.ReloadWorker(this.set_iec101_settings);
                this.Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Writes the device's IEC 101 settings struct to every ERM block, after refreshing the
        /// specification and suspending all devices.
        /// </summary>
        private void set_iec101_settings(object sender, DoWorkEventArgs e)
        {
            int percentage;

            List<byte> addrList = new List<byte>();
            this._progress_desc = "Получение спецификации сети с устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(this.device.MstrDevID.DevAddr)), Device.Device_t.GetDeviceSubTypeFromDevAdd(this.device.MstrDevID.DevAddr)) + " №" + Device.Device_t.GetBlockNum(this.device.MstrDevID.DevAddr);
            read_cbnt_ntwrk_spec_req(this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            // Devices must be confirmed suspended before anything is written. Otherwise progress
            // is closed at 100 and out_of_order_err is raised with nothing sent.
            if (!_wrkr_suspend_all_devices())
            {
                Worker.ReportProgress(100);

                OnEventOccured?.Invoke(t_ReqManagerMssg.out_of_order_err);//если не удалось убедиться, что блоки в режиме ожидания завершения, то выводим сообщение об ошибке
            }
            else
            {

                // Only ERM addresses from the freshly read specification receive the settings;
                // with none listed, only the final progress is reported.
                addrList = this.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);

                if (addrList.Count > 0)
                {
                    // The struct is marshalled once and the same whole array is sent to each ERM
                    // block, one request and one wait per block, with no reply check.
                    byte[] pc_data_array = CommonUtils.MarshallStructToArray(device.iec101_settings);
                    int addr_index = 0;

                    while (addr_index < addrList.Count)
                    {
                        write_iec101_settings_req(addrList[addr_index], pc_data_array);
                        WaitForAnsw();
                        // Progress is taken before the index advances, so four blocks report 0,
                        // 25, 50 and 75, followed by 100 after the loop.
                        percentage = (int)((float)addr_index / (float)addrList.Count * 100.0f);
                        Worker.ReportProgress(percentage);

                        addr_index++;
                    }
                }

                Worker.ReportProgress(100);
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ)]
        public void GetOneDevSettings(byte to_device, t_request_manager_req_holder_type holder)
        {

            // The target address is passed as the worker argument and the holder is stored first;
            // the call is ignored while the worker is busy.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_SETTINGS_ONE_DEV_READ;
                this.Worker.ReqHolder = holder;
                ReloadWorker(get_one_dev_settings);
                Worker.RunWorkerAsync(to_device);
            }
        }
        /// <summary>
        /// Unboxes the target from e.Argument, so the worker must be started with a byte. If Mode
        /// is not ready it returns without sending or retrying. It reports no progress in either
        /// case.
        /// </summary>
        public void get_one_dev_settings(object sender, DoWorkEventArgs e)
        {
            byte to_device = (byte)e.Argument;

            if (this.Mode == t_mode.ready)
            {
                this._progress_desc = "Получение настроек от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device)), Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device);
                // Requests the block's settings context and waits, so the view refresh follows the
                // answer.
                this.read_dev_context_req(to_device, ((byte)t_context_type.settings), 0);
                this.WaitForAnsw();

                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ)]
        public void GetOneDevHWRP(byte to_device)
        {
            // Same start pattern as GetOneDevSettings but without storing a request holder;
            // ignored while the worker is busy.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_ONE_DEV_READ;
                ReloadWorker(get_one_dev_hwrp);
                Worker.RunWorkerAsync(to_device);
            }
        }
        /// <summary>
        /// Reads one block through read_backup_state_req, not the hwrp context request used by
        /// get_dev_hwrp. It does nothing when Mode is not ready, and progress 100 is reported only
        /// after a read.
        /// </summary>
        private void get_one_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            byte to_device = (byte)e.Argument;

            if (this.Mode == t_mode.ready)
            {
                this._progress_desc = "Получение исполнений и калибровок от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device)), Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device);
                read_backup_state_req(to_device);
                this.WaitForAnsw();

                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);
                Worker.ReportProgress(100);
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_HWRP_READ)]
        public void GetDevHWRP()
        {
            // Starts the hwrp read for all blocks with no argument, so get_dev_hwrp sees the
            // worker as its sender.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_HWRP_READ;
                ReloadWorker(get_dev_hwrp);
                Worker.RunWorkerAsync();
            }
        }
        /// <summary>
        /// Reads the hwrp context from each address in the refreshed network specification, one
        /// request and wait at a time. set_dev_hwrp also calls it directly with its own sender and
        /// null arguments, so in that case too it re-reads the specification and checks for
        /// "CommScripts".
        /// </summary>
        private void get_dev_hwrp(object sender, DoWorkEventArgs e)
        {
            UInt16 addr_index = 0;
            bool flag = true;

            read_cbnt_ntwrk_spec_req(this.device.MstrDevID.DevAddr);
            WaitForAnsw();

            byte to_device;
            List<byte> addrList = this.GetAddrListFromNwrkSpec();


            bool allow_progress_bar = true;
            if (sender is string && ((string)sender) == "CommScripts") allow_progress_bar = false;

            if (addrList.Count > 0)
            {
                // While Mode is not ready the loop spins without sending; cancellation ends it,
                // possibly before every block is read.
                while (!Worker.CancellationPending && flag)
                {
                    if (this.Mode == t_mode.ready)
                    {
                        if (addr_index < addrList.Count)
                        {
                            to_device = addrList[addr_index];
                            this._progress_desc = "Получение исполнений и калибровок от устройства " + Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(((t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(to_device)), Device.Device_t.GetDeviceSubTypeFromDevAdd(to_device)) + " №" + Device.Device_t.GetBlockNum(to_device);
                            this.read_dev_context_req(to_device, ((byte)t_context_type.hwrp), 0);//чтение исполнений и калибровок с устройства
                            this.WaitForAnsw();

                            if (allow_progress_bar)
                            {
                                // Progress is the share of blocks already requested before this
                                // one, so five addresses report 0, 20, 40, 60 and 80 before the
                                // final 100.
                                int percentage = (int)((float)addr_index / (float)addrList.Count * 100.0f);
                                Worker.ReportProgress(percentage);
                            }

                            ++addr_index;
                        }
                        else
                        {
                            flag = false;
                        }
                    }
                }

                // The view is refreshed even after cancellation. When the specification lists no
                // addresses, neither the refresh nor any progress report happens.
                view_manager.NeedRefreshView(t_view_man_refresh_view_type.view_man_refresh_view_type_settings);

                if (allow_progress_bar)
                {
                    Worker.ReportProgress(100);
                }
            }
        }

        [attrMethodReqManagerActionType(t_req_worker_handler_type.DEV_FIRMWARE_VER_READ)]
        public void GetOneDevFirmwareVer(byte to_device)
        {
            // Starts get_one_dev_firmware_ver with the target address as the worker argument, in
            // the same way as the other single-device readers; ignored while the worker is busy.
            if (!Worker.IsBusy)
            {
                Worker.DoWorkHandler = t_req_worker_handler_type.DEV_FIRMWARE_VER_READ;
                ReloadWorker(get_one_dev_firmware_ver);
                Worker.RunWorkerAsync(to_device);
            }

        }

    }
}
