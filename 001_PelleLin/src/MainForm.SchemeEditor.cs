/*
 * Edits, loads, saves and writes switching schemes held in commMx, a matrix of command describers
 * indexed by module and command. The relay list, the logic button and the key text box edit the
 * SchParser of the selected command. Each edit regenerates the describer into SchDescriber, stores
 * it in CmdList at the selected index, copies it into commMx through Cmd2CommMx, and then resets
 * the list selections so dependent views refresh. Writing to the cabinet is a state machine kept
 * in write_process: WriteSchToDevice advances it, the request-manager callbacks re-enter it when
 * queued device requests finish, and the timer tick queues the read-back and aborts a stalled
 * write. File loads and device reads both rebuild CmdList from commMx through
 * AddCmdFromDeviceCommMx, and the last methods switch panels and build the test group boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;
using CommClassLib.SchEditor;
using System.IO;
using CommClassLib.UserControls;
using CommClassLib.Containers;
using System.Drawing;
using CommClassLib;

namespace PelleLin
{
    public partial class MainForm
    {

        /// <summary>
        /// Lists each relay index from 0 to 23 that has keys and a logic other than NOKEYS, one
        /// item per relay, and enables the relay controls only when SchParser exists.
        /// </summary>
        private void lbSchEdRel_Refill(Object sender, EventArgs e)
        {
            // BeginUpdate and EndUpdate batch the redraw, and the selection is cleared before the
            // items so no stale index points into the new list.
            lbSchEdRel.BeginUpdate();
            lbSchEdRel.SelectedIndex = -1;
            lbSchEdRel.Items.Clear();

            // With no SchParser the list stays empty, and the add and remove buttons, the label
            // and the list are all disabled.
            bool isSchParserInit = SchParser != null;
            btnSchEdRelAdd.Enabled = isSchParserInit;
            btnSchEdRelRemove.Enabled = isSchParserInit;
            lblSchEdRel.Enabled = isSchParserInit;
            lbSchEdRel.Enabled = isSchParserInit;

            if (isSchParserInit)
            {
                for (int i = 0; i < 24; ++i)
                {
                    // A relay needs both a key list and a logic other than NOKEYS to be listed, so
                    // one with null keys is left out even if its logic is set.
                    List<byte> schKeys = SchParser.GetNumKeysFromNumRelay(i);
                    CommClassLib.ValbelorComponents.LogicTypes logic = SchParser.GetLogicFromNumRelay(i);
                    if (schKeys != null && logic != CommClassLib.ValbelorComponents.LogicTypes.NOKEYS)
                    {
                        int mod_num = 0;
                        int out_num = 0;
                        // Numeration fills mod_num and out_num from the 0-based relay index, while
                        // the text shows the 1-based number: index 4 becomes "KL5 (m, o)", with m
                        // and o taken from Numeration. lbSchEdRel_GetRelNum parses this text back,
                        // so the "KL" start and the " (" separator must stay.
                        CommClassLib.ValbelorComponents.Numeration.GetClemNumFromRelNum(i, ref mod_num, ref out_num);
                        String item_name = "KL" + (i + 1).ToString() + " (" + (mod_num).ToString() + ", " + out_num.ToString() + ")";
                        lbSchEdRel.Items.Add(item_name);
                    }
                }
            }
            lbSchEdRel.EndUpdate();
        }

        /// <summary>
        /// Asks for a relay number in fmNewRelayAdd. If that relay's logic is neither AND nor OR,
        /// it sets the logic to AND and pushes the regenerated scheme into the selected command.
        /// </summary>
        private void btnSchEdRelAdd_Click(object sender, EventArgs e)
        {
            fmNewRelayAdd newFormWindow = new fmNewRelayAdd();
            newFormWindow.StartPosition = FormStartPosition.CenterParent;
            newFormWindow.Location = new System.Drawing.Point(this.Location.X + this.Width / 2, this.Location.Y + this.Height / 2);

            // ShowDialog blocks until the dialog closes, and nothing changes unless it returns OK.
            DialogResult dialogResult = newFormWindow.ShowDialog(this);
            if (newFormWindow != null && dialogResult == DialogResult.OK)
            {
                //запоминаем выставленные номер блока и номер ПА-команды, чтобы потом выставить выставить их заново
                int tmpSelectCmdNum = lbSchEdCmd.SelectedIndex;
                int tmpSelectRelNum = lbSchEdRel.SelectedIndex;

                int tmpCrd = newFormWindow.RelayNum;

                // A relay already in AND or OR keeps its logic and the command is left untouched;
                // only the selections below are reset.
                CommClassLib.ValbelorComponents.LogicTypes logic = SchParser.GetLogicFromNumRelay(tmpCrd);
                if (logic != CommClassLib.ValbelorComponents.LogicTypes.AND && logic != CommClassLib.ValbelorComponents.LogicTypes.OR)
                {
                    // Если логика реле ещё не задана (не И и не ИЛИ), то ставим И
                    SchParser.SetLogicFromNumRelay(tmpCrd, CommClassLib.ValbelorComponents.LogicTypes.AND);
                    // GeneratePath rebuilds the describer from the parser, which is stored at the
                    // selected command index and then copied into commMx. The order matters
                    // because Cmd2CommMx reads CmdList, so copying before CmdList is updated would
                    // write the old describer.
                    SchDescriber.Describer = SchParser.GeneratePath();
                    CmdList[tmpSelectCmdNum] = SchDescriber;

                    Cmd2CommMx(tmpSelectCmdNum);
                }

                // сбрасываем и заново выставляем выделение в списках ПА-команд и номеров блоков
                lbSchEdCmd.SelectedIndex = -1;
                // Setting -1 first forces a real index change, because assigning the same
                // SelectedIndex again raises no SelectedIndexChanged. This makes the handlers tied
                // to the selection run again and show the edited scheme.
                lbSchEdCmd.SelectedIndex = tmpSelectCmdNum;
                lbSchEdRel.SelectedIndex = -1;
                lbSchEdRel.SelectedIndex = tmpSelectRelNum;
            }

            // освобождаем ресурсы, что в принципе необходимо делать по умолчанию                    
            newFormWindow.Dispose();
        }

        /// <summary>
        /// Clears the selected relay by setting its logic to NOKEYS, then writes the regenerated
        /// scheme back to the selected command and restores the selections.
        /// </summary>
        private void btnSchEdRelRemove_Click(object sender, EventArgs e)
        {
            //запоминаем выставленные номер блока и номер ПА-команды, чтобы потом выставить выставить их заново
            int tmpSelectCmdNum = lbSchEdCmd.SelectedIndex;
            int tmpSelectRelNum = lbSchEdRel.SelectedIndex;

            int tmpCrd = lbSchEdRel_GetRelNum();
            CommClassLib.ValbelorComponents.LogicTypes logic = CommClassLib.ValbelorComponents.LogicTypes.NOKEYS;
            // NOKEYS is the value lbSchEdRel_Refill filters out, so this is what takes the relay
            // off the list.
            SchParser.SetLogicFromNumRelay(tmpCrd, logic);
            SchDescriber.Describer= SchParser.GeneratePath();
            CmdList[tmpSelectCmdNum] = SchDescriber;

            Cmd2CommMx(tmpSelectCmdNum);

            // очищаем выделение в списках ПА-команд и номеров блоков
            lbSchEdCmd.SelectedIndex = -1;

            // теперь выставляем выделение ПА-команд на строки, которые указывали до вызова этого окна
            // а выделение номеров блоков - на ближайшую существующую позицию
            lbSchEdCmd.SelectedIndex = tmpSelectCmdNum;
            // The saved relay index is pulled back until it fits the list as it is now, which may
            // be shorter after the removal. With three relays listed and the last (index 2)
            // removed, two items remain and the index drops to 1. With an empty list it falls to
            // -1, which selects nothing.
            while (tmpSelectRelNum != -1 && tmpSelectRelNum >= lbSchEdRel.Items.Count)
            {
                tmpSelectRelNum--;
            }
            // The reset to -1 comes first for the same reason as after an add: an unchanged index
            // would raise no change event.
            lbSchEdRel.SelectedIndex = -1;
            lbSchEdRel.SelectedIndex = tmpSelectRelNum;
        }

        /// <summary>
        /// Returns the 0-based relay index of the selected item by parsing the text built in
        /// lbSchEdRel_Refill, or -1 when nothing is selected. The number sits between the
        /// two-character "KL" prefix and " (": for "KL12 (3, 4)", IndexOf gives 4, Substring(2, 2)
        /// is "12", and the result is 11.
        /// </summary>
        private int lbSchEdRel_GetRelNum()
        {
            int num = -1;
            int ind = lbSchEdRel.SelectedIndex;
            // если мы что-то выбрали в списке, то считываем имя кнопки, где содержится координированный номер клеммы КЕДРа
            if (ind >= 0)
            {
                String itemName = lbSchEdRel.Items[ind].ToString();
                int endInd = itemName.IndexOf(" (");
                num = Int32.Parse(itemName.Substring(2, endInd - 2)) - 1;
            }
            return num;
        }

        /// <summary>
        /// Shows the selected relay's logic on btnSchEdRelGrp as "ИЛИ" for OR or "И" for AND. Any
        /// other logic, no selection or no parser leaves "...".
        /// </summary>
        private void btnSchEdRelGrp_Refill(Object sender, EventArgs e)
        {
            // создаем временую переменную
            String s = "...";
            int num = lbSchEdRel_GetRelNum();
            // если список не пуст и мы что-то выбрали - то начинаем вычислять
            bool isSchParserInit = SchParser != null && num >= 0;
            btnSchEdRelGrp.Enabled = isSchParserInit;
            tbSchEdRelGrp.Enabled = isSchParserInit;
            lblSchEdRelGrp.Enabled = isSchParserInit;

            if (isSchParserInit)
            {
                CommClassLib.ValbelorComponents.LogicTypes logic = SchParser.GetLogicFromNumRelay(num);
                switch (logic)
                {
                    case CommClassLib.ValbelorComponents.LogicTypes.OR:
                        s = "ИЛИ";
                        break;
                    case CommClassLib.ValbelorComponents.LogicTypes.AND:
                        s = "И";
                        break;
                    default:
                        break;
                }
            }

            // указываем текст кнопки по тому, что мы получили выше
            btnSchEdRelGrp.Text = s;
        }

        /// <summary>
        /// Moves the selected relay's logic to the next LogicTypes member, wrapping to the first
        /// and skipping NOKEYS and NONE, then writes the regenerated scheme to the selected
        /// command.
        /// </summary>
        private void btnSchEdRelGrp_Click(object sender, EventArgs e)
        {
            //запоминаем выставленные номер блока и номер ПА-команды, чтобы потом выставить выставить их заново
            int tmpSelectCmdNum = lbSchEdCmd.SelectedIndex;
            int tmpSelectRelNum = lbSchEdRel.SelectedIndex;

            int tmpCrd = lbSchEdRel_GetRelNum();

            CommClassLib.ValbelorComponents.LogicTypes logic = SchParser.GetLogicFromNumRelay(tmpCrd);
            // Enum.GetValues returns the members sorted by their underlying values, so the cycle
            // follows that order.
            List<CommClassLib.ValbelorComponents.LogicTypes> list = new List<CommClassLib.ValbelorComponents.LogicTypes>((CommClassLib.ValbelorComponents.LogicTypes[])Enum.GetValues(typeof(CommClassLib.ValbelorComponents.LogicTypes)));
            // If the current logic is not in the list, IndexOf gives -1 and the loop below starts
            // at the first member.
            int i = list.IndexOf(logic);
            do
            {
                // Past the last member, or from -1, the index wraps to 0; otherwise it steps up by
                // one. The loop repeats while it lands on NOKEYS or NONE, so if AND and OR are the
                // only other members, each click toggles between them.
                if (i >= list.Count - 1 || i < 0)
                    i = 0;
                else
                    ++i;

                logic = list[i];
            } while (logic == CommClassLib.ValbelorComponents.LogicTypes.NOKEYS || logic == CommClassLib.ValbelorComponents.LogicTypes.NONE);
            SchParser.SetLogicFromNumRelay(tmpCrd, logic);
            SchDescriber.Describer = SchParser.GeneratePath();
            CmdList[tmpSelectCmdNum] = SchDescriber;

            Cmd2CommMx(tmpSelectCmdNum);

            // сбрасываем и заново выставляем выделение в списках ПА-команд и номеров блоков
            lbSchEdCmd.SelectedIndex = -1;
            lbSchEdCmd.SelectedIndex = tmpSelectCmdNum;
            lbSchEdRel.SelectedIndex = -1;
            lbSchEdRel.SelectedIndex = tmpSelectRelNum;
        }

        /// <summary>
        /// Applies the key numbers typed in tbSchEdRelGrp to the selected relay and keeps its
        /// current logic. This happens only when a command index inside CmdList and a relay are
        /// both selected.
        /// </summary>
        private void tbSchEdRelGrp_Accept(Object sender, System.EventArgs e)
        {
            //запоминаем выставленные номер блока и номер ПА-команды, чтобы потом выставить выставить их заново
            int tmpSelectCmdNum = lbSchEdCmd.SelectedIndex;
            int tmpSelectRelNum = lbSchEdRel.SelectedIndex;

            if (tmpSelectCmdNum >= 0 && tmpSelectCmdNum < CmdList.Count)
            {
                // если блок выбран
                int tmpCrd = lbSchEdRel_GetRelNum();
                if (tmpCrd >= 0)
                {
                    // если реле выбрано
                    List<byte> schKeys = SchEd_StringToKeys(tbSchEdRelGrp.Text);
                    CommClassLib.ValbelorComponents.LogicTypes logic = SchParser.GetLogicFromNumRelay(tmpCrd);
                    // RewriteKeys is given the relay's current logic, so only the keys change.
                    SchParser.RewriteKeys(schKeys, tmpCrd, logic);
                    SchDescriber.Describer = SchParser.GeneratePath();
                    CmdList[tmpSelectCmdNum] = SchDescriber;

                    Cmd2CommMx(tmpSelectCmdNum);

                    // сбрасываем и заново выставляем выделение в списках ПА-команд и номеров блоков
                    lbSchEdCmd.SelectedIndex = -1;
                    lbSchEdCmd.SelectedIndex = tmpSelectCmdNum;
                    lbSchEdRel.SelectedIndex = -1;
                    lbSchEdRel.SelectedIndex = tmpSelectRelNum;
                }
            }
        }
        /// <summary>
        /// Fills tbSchEdRelGrp with the selected relay's keys as space-separated names, or empties
        /// it when no relay is selected.
        /// </summary>
        private void tbSchEdRelGrp_Refill(Object sender, System.EventArgs e)
        {
            string s = "";
            int tmpCrd = lbSchEdRel_GetRelNum();
            if (tmpCrd >= 0)
            {
                List<byte> schKeys = SchParser.GetNumKeysFromNumRelay(tmpCrd);
                s = SchEd_KeysToString(schKeys);
            }
            tbSchEdRelGrp.Text = s;
        }

        /// <summary>
        /// Joins the name of each key from Numeration.GetNameKey with single spaces. The last name
        /// is added outside the loop so no separator follows it, which means three keys give three
        /// names with two spaces between them. A null or empty list gives an empty string.
        /// </summary>
        private string SchEd_KeysToString(List<byte> keys)
        {
            string res = "";
            if (keys != null && keys.Count > 0)
            {
                for (int i = 0; i < keys.Count - 1; ++i)
                {
                    res += CommClassLib.ValbelorComponents.Numeration.GetNameKey(keys[i]).ToString() + " ";
                }
                res += CommClassLib.ValbelorComponents.Numeration.GetNameKey(keys[keys.Count - 1]).ToString();
            }
            return res;
        }

        /// <summary>
        /// Parses every run of digits in text as a 1-based key number and returns the 0-based
        /// indexes below maximum, in the order typed. Any non-digit acts as a separator, and
        /// duplicates are kept.
        /// </summary>
        private List<byte> SchEd_StringToKeys(string text)
        {
            // The limit is eight keys per MM module in the network spec: with 2 MM modules maximum
            // is 16, so typed numbers 1 to 16 give indexes 0 to 15.
            int maximum = CbntNtwrkSpec.GetAddList(RequestManager, t_cbnt_ntwrk_dev_type.MM).Count * 8;
            List<byte> keys = new List<byte>();

            for (int i = 0; i < text.Length; ++i)
            {
                char currChar = text[i];
                if (Char.IsNumber(currChar))
                {
                    string buff = "";
                    // Collects consecutive digits into one number. The loop leaves i on the first
                    // non-digit, and the outer ++i then steps past it, which skips only a
                    // separator.
                    while (i < text.Length)
                    {
                        // идем до тех пор, пока мы можем брать цифры - т.е. получаем полностью одно число
                        currChar = text[i];
                        if (!Char.IsNumber(currChar))
                        {
                            break;
                        }
                        buff += currChar.ToString();
                        ++i;
                    }

                    byte num;
                    // A run too large for a byte, such as "300", fails TryParse and is dropped.
                    // With maximum 16, the text "1, 16 17" gives 0 and 15, while 17 becomes 16,
                    // which is not below 16, so it is dropped.
                    if (byte.TryParse(buff, out num))
                    {
                        num--;
                        if (num < maximum)
                        {
                            keys.Add(num);
                        }
                    }
                }
            }
            return keys;
        }

        /// <summary>
        /// Opens KeysDialog for the text box that belongs to the clicked label, using the keys
        /// parsed from that box and the MM module count. On OK the box gets the chosen keys as text
        /// and takes focus.
        /// </summary>
        private void lblSchEdGrp_Click(object sender, EventArgs e)
        {
            // определяем с какой кнопкой мы работаем
            Label btn = (Label)sender;
            TextBox tb = null;
            if (btn == lblSchEdGrp)
            {
                tb = tbSchEdGrp;
            }
            else if (btn == lblSchEdRelGrp)
            {
                tb = tbSchEdRelGrp;
            }
            int count = CbntNtwrkSpec.GetAddList(RequestManager, t_cbnt_ntwrk_dev_type.MM).Count;
            // The box is parsed first so the dialog opens with the keys already typed, including
            // edits not yet accepted.
            KeysDialog nkd = new KeysDialog(SchEd_StringToKeys(tb.Text), count);
            if (nkd.ShowDialog(this) == DialogResult.OK)
            {
                tb.Text = SchEd_KeysToString(nkd.Keys);
                tb.Focus();
            }
            // Dispose releases the dialog, because a form shown with ShowDialog is not disposed
            // when it closes.
            nkd.Dispose();
        }

        /// <summary>
        /// Watchdog for the write to the cabinet. Once the write request is queued, it starts the
        /// read-back as soon as RequestManager is ready. While write_process stays the same across
        /// ticks during a COMM_MX_FOR_ALL_SET request, it counts ticks against time_limit. The
        /// timer is stopped on entry and restarted on every path except a timeout.
        /// </summary>
        private void Timer_for_write_sch_Tick(object sender, EventArgs e)
        {
            timer_for_write_sch.Stop();
            // When the write has been queued and the manager is ready, the whole matrix is read
            // back. ReqManager_From2DeviceReqCommMxSet handles that reply in the
            // get_final_schema_from_device state.
            if (write_process == WriteSchOnDeviceProcess.final_schema_go_to_device)
            {
                if (RequestManager.isReady())
                {
                    RequestManager.Launcher.Stop();
                    RequestManager.Launcher.Clear();
                    RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.COMM_MX_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.MAIN_FORM });
                    RequestManager.Launcher.Start();
                    write_process = WriteSchOnDeviceProcess.get_final_schema_from_device;
                }
            }
            // Ticks are counted only when the state has not moved since the last tick, the worker
            // is still on the write request, and no backup is being saved, since saving waits on a
            // file dialog.
            if (write_process == write_process_last && RequestManager.Worker.DoWorkHandler == t_req_worker_handler_type.COMM_MX_FOR_ALL_SET && write_process != WriteSchOnDeviceProcess.save_dev_schema_backup)
            {
                timer_counter++;
                // On timeout the pending request and the queue are dropped, write_process returns
                // to no_compare, and the timer is not restarted.
                if (timer_counter >= time_limit)
                {
                    MessageBox.Show("Превышено время ожидания. Процесс остановлен.");
                    RequestManager.CancelAction();
                    RequestManager.Launcher.Stop();
                    RequestManager.Launcher.Clear();
                    write_process = WriteSchOnDeviceProcess.no_compare;
                }
                else
                {
                    timer_for_write_sch.Start();
                }
            }
            else
            {
                // Any state change resets the count and scales the limit by the number of ERM
                // modules, so 3 modules give a limit of three times time_limit_const ticks.
                List<byte> addr_lst = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
                write_process_last = write_process;
                timer_counter = 0;
                time_limit = time_limit_const * addr_lst.Count;
                timer_for_write_sch.Start();
            }
        }

        /// <summary>
        /// A network spec reply re-enters the write state machine only while a write is running; in
        /// no_compare nothing happens here.
        /// </summary>
        private void ReqManager_CbntNtwrkSpecSetSchemaTab(t_request_manager_req_holder_type holder)
        {
            if (write_process != WriteSchOnDeviceProcess.no_compare)
                WriteSchToDevice();
        }

        /// <summary>
        /// Drops any queued actions and starts one read of the whole matrix for the main form.
        /// </summary>
        private void ReadSchFromDevice()
        {
            RequestManager.Launcher.Stop();
            RequestManager.Launcher.Clear();
            RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.COMM_MX_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.MAIN_FORM });
            RequestManager.Launcher.Start();
        }

        /// <summary>
        /// Advances the write to the cabinet by one step, chosen by write_process. Steps that
        /// finish locally set the next state and call this method again. Steps that send a request
        /// set the state and return, and ReqManager_From2DeviceReqCommMxSet or
        /// ReqManager_CbntNtwrkSpecSetSchemaTab calls back in when the reply arrives. The usual
        /// path is no_compare, then optionally get_schema_from_device and save_dev_schema_backup,
        /// then set_actual_schema_to_device, final_schema_go_to_device,
        /// get_final_schema_from_device, final_schema_recieved, and back to no_compare.
        /// </summary>
        private void WriteSchToDevice()
        {
            WriteSchOnDeviceProcess cur_wp = write_process;
            switch (cur_wp)
            {
                case WriteSchOnDeviceProcess.no_compare:
                    {
                        // With ERM modules present, the user chooses between backing up the
                        // current device scheme first or writing at once. With none, the choice is
                        // between rereading the spec and stopping.
                        List<byte> addr_lst = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
                        if (addr_lst.Count > 0)
                        {
                            if (MessageBox.Show("Будем делать бэкап схемы, которая сейчас в аппарате?", "Предусмотрительность - это всегда хорошо.", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                // The state is set before the read is queued, so the reply handler
                                // finds get_schema_from_device and continues the write here.
                                write_process = WriteSchOnDeviceProcess.get_schema_from_device;
                                MessageBox.Show("Подождите, сейчас я считаю схему с устройства, чтобы сделать бэкап.", "Мне нужно немного времени.");
                                RequestManager.Launcher.Stop();
                                RequestManager.Launcher.Clear();
                                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.COMM_MX_FROM_ALL_GET, new object[] { t_request_manager_req_holder_type.MAIN_FORM });
                                RequestManager.Launcher.Start();
                            }
                            else
                            {
                                write_process = WriteSchOnDeviceProcess.set_actual_schema_to_device;
                                WriteSchToDevice();
                            }
                        }
                        else
                        {
                            if (MessageBox.Show("Спецификация не содержит модулей МИР. Попробуем вычитать спецификацию заново?", "Я в замешательстве.", MessageBoxButtons.YesNo) == DialogResult.No)
                            {
                                MessageBox.Show("Я больше ничего не могу сделать. Возможно, стоит попробовать другой шкаф.", "Это очень грустно, но...");
                                write_process = WriteSchOnDeviceProcess.no_compare;
                            }
                            else
                            {
                                // get_spec makes the next spec reply call back in. That case
                                // resets to no_compare and starts over, so the ERM check runs
                                // again on the fresh spec.
                                write_process = WriteSchOnDeviceProcess.get_spec;
                                RequestManager.CancelAction();
                                RequestManager.Launcher.Stop();
                                RequestManager.Launcher.Clear();
                                RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.CBNT_NTWRK_SPEC_GET, new object[] { Device.MstrDevID.DevAddr, t_request_manager_req_holder_type.MAIN_FORM });
                                RequestManager.Launcher.Start();
                            }
                        }
                        break;
                    }
                case WriteSchOnDeviceProcess.get_schema_from_device:
                    {
                        // The read has finished, so the matrix now held in Device is copied into
                        // commMx_for_backup, which is kept apart from commMx, the scheme about to
                        // be written.
                        using (DeviceDataFlow df = new DeviceDataFlow())
                        {
                            commMx_for_backup = new DeviceCommMx();
                            commMx_for_backup.CommMxFromDeviceSet(Device, df);
                        }
                        write_process = WriteSchOnDeviceProcess.save_dev_schema_backup;
                        WriteSchToDevice();
                        break;
                    }
                case WriteSchOnDeviceProcess.save_dev_schema_backup:
                    {
                        // SaveToFile shows a save dialog, and cancelling it still lets the write
                        // continue.
                        SaveToFile(commMx_for_backup);                    
                        write_process = WriteSchOnDeviceProcess.set_actual_schema_to_device;
                        WriteSchToDevice();
                        break;
                    }
                case WriteSchOnDeviceProcess.set_actual_schema_to_device:
                    {
                        
                        if (MessageBox.Show("Сейчас схема будет записана в шкаф. Перед этим он будет выведен из работы. Продолжим?", "Запись в шкаф", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            List<byte> addr_lst = RequestManager.GetAddrListFromNwrkSpec(t_cbnt_ntwrk_dev_type.ERM);
                            List<byte> with_schemas = new List<byte>();
                            List<byte> without = new List<byte>();
                            bool compl_compare = true;
                            // A module counts as having a scheme when any command in its row of
                            // commMx has a describer whose first byte is not 0xff.
                            foreach (byte addr in addr_lst)
                            {
                                bool exist = false;

                                for (int i = 0; i < commMx.comm_mx.data[addr - 18].Length; i++)
                                {
                                    if (commMx.comm_mx.data[addr - 18][i].sw_str != null && commMx.comm_mx.data[addr - 18][i].sw_str[0] != 0xff)
                                    {
                                        exist = true;
                                        with_schemas.Add(addr);
                                        break;
                                    }
                                }
                                // A module with no scheme is noted and skipped, and the loop goes
                                // on to the later modules.
                                if (!exist)
                                {
                                    compl_compare = false;

                                    // добавили для контроля - чтобы если не вычиталась схема с одного из блоков - то мы не даем запись.
                                    continue;
                                }
                            }
                            // Every command entry of a module with a scheme gets a fresh CRC. Null
                            // entries first get a 66-byte describer starting with 0xff, the value
                            // the check above treats as empty, so each entry is marshalled with a
                            // describer.
                            foreach (byte addr in with_schemas)
                            {
                                for (int i = 0; i < commMx.comm_mx.data[addr - 18].Length; i++)
                                {
                                    if (commMx.comm_mx.data[addr - 18][i].sw_str == null)
                                    {
                                        commMx.comm_mx.data[addr - 18][i].sw_str = new byte[66];
                                        commMx.comm_mx.data[addr - 18][i].sw_str[0] = 0xff;
                                    }
                                    // The CRC covers the marshalled structure including the
                                    // describer, so it must be computed after sw_str is set. The
                                    // trailing two bytes, the crc field itself, are cut off first.
                                    byte[] array_for_crc = CommonUtils.MarshallStructToArray(commMx.comm_mx.data[addr - 18][i]);
                                    // удаляем CRC в конце структуры перед пересчётом
                                    Array.Resize(ref array_for_crc, array_for_crc.Length - 2);
                                    commMx.comm_mx.data[addr - 18][i].crc = (UInt16)CrcTool.CRC16ArrTable(array_for_crc, array_for_crc.Length);
                                }
                            }
                            foreach (byte addr in without)
                            {
                                for (int i = 0; i < commMx.comm_mx.data[addr - 18].Length; i++)
                                {
                                    commMx.comm_mx.data[addr - 18][i].sw_str = null;
                                }
                            }
                            // If any ERM module lacked a scheme, the user must confirm; otherwise
                            // the write goes ahead.
                            DialogResult dl = DialogResult.Yes;
                            if (!compl_compare) { dl = MessageBox.Show("Для некоторых модулей, находящихся в системе, нет схемы. Всё равно записать?", "Внимание", MessageBoxButtons.YesNo); }

                            if (dl == DialogResult.Yes)
                            {
                                using (DeviceDataFlow df = new DeviceDataFlow())
                                {
                                    // The edited matrix is first stored into Device, and then a
                                    // single COMM_MX_FOR_ALL_SET request is queued. The state
                                    // final_schema_go_to_device lets the timer tick queue the
                                    // read-back once the manager is ready.
                                    commMx.DeviceCommMxSet(Device, df);
                                    RequestManager.Launcher.Stop();
                                    RequestManager.Launcher.Clear();
                                    RequestManager.Launcher.AddAction(RequestManager, t_req_worker_handler_type.COMM_MX_FOR_ALL_SET, new object[0]);
                                    RequestManager.Launcher.Start();
                                    write_process = WriteSchOnDeviceProcess.final_schema_go_to_device;
                                }
                            }
                        }
                        break;
                    }
                // The read-back has arrived, so commMx and the command list are rebuilt from what
                // the device now holds, and the editor shows the written result.
                case WriteSchOnDeviceProcess.final_schema_recieved:
                    using (DeviceDataFlow df = new DeviceDataFlow())
                    {
                        commMx = new DeviceCommMx();
                        commMx.CommMxFromDeviceSet(Device, df);
                    }
                    AddCmdFromDeviceCommMx();

                    MessageBox.Show("Запись схем успешно завершена.");
                    write_process = WriteSchOnDeviceProcess.no_compare;
                    break;
                // These states wait on a request, and a call that arrives in them does nothing.
                case WriteSchOnDeviceProcess.get_final_schema_from_device:
                    break;
                case WriteSchOnDeviceProcess.final_schema_go_to_device:
                    break;
                // Reached from the spec reply after a reread; restarting at no_compare repeats the
                // ERM check.
                case WriteSchOnDeviceProcess.get_spec:
                    write_process = WriteSchOnDeviceProcess.no_compare;
                    WriteSchToDevice();
                    break;

                default:
                    break;
            }
        }
        
        #region Сохранение/чтение файлов
        /// <summary>
        /// Loads a saved scheme file into commMx through Device and rebuilds the command list.
        /// Nothing changes if the dialog is cancelled or the container's Info is empty.
        /// </summary>
        private void LoadFromFile()
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                using (DeviceDataFlow df = new DeviceDataFlow())
                {
                    DeviceContainer cnt = new DeviceContainer();
                    ofd.Filter = "kedr2sch (*.kedr2sch)|*.kedr2sch|zip (*.zip)|*.zip";
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        cnt.LoadXml(ofd.FileName);
                        if (cnt.Info.Length != 0)
                        {
                            // Device.SetSupportedSerializeableFields receives the loaded Info
                            // together with the three matrix types it may hold and the ERM device
                            // UIDs. After that, commMx is rebuilt from Device with
                            // CommMxCopyFromDeviceSet.
                            Device_t.DevID[] min_versions = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ERM);
                            List<Type> typs = new List<Type>();
                            typs.Add(typeof(CommClassLib.Device.Device_t.t_erm_pa_comm_mx_v2_struct[][]));
                            typs.Add(typeof(DeviceCommMx.CommMxByteArray));
                            typs.Add(typeof(CommMx.Mx));
                            Device.SetSupportedSerializeableFields(ref cnt.Info, typs.ToArray(), min_versions);
                            // lblSchInfo shows the file name and the save time stored in the
                            // container.
                            lblSchInfo.Text = "Имя файла: " + ofd.SafeFileName;
                            lblSchInfo.Text += "\nДата последнего изменения: " + cnt.SerializeTime.ToString();
                            commMx = new DeviceCommMx();
                            commMx.CommMxCopyFromDeviceSet(Device, df);
                            AddCmdFromDeviceCommMx();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the current editing matrix commMx.
        /// </summary>
        private void SaveToFile()
        {
            SaveToFile(commMx);
        }

        /// <summary>
        /// Saves the given matrix in the format chosen by the lower-cased extension. A .kedr2sch
        /// name gives a compressed XML container, and .pdf or .bmp gives pictures of the scheme
        /// drawn in SchContainer. Any other extension writes nothing.
        /// </summary>
        private void SaveToFile(DeviceCommMx _commMxSave)
        {
            CommMx scm = new CommMx();
            // scm carries the same data in the CommMx form, so the container's Info holds both
            // forms.
            scm.comm_mx.data = _commMxSave.comm_mx.data;
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = "kedr2sch (*.kedr2sch)|*.kedr2sch| PDF (*.pdf)|*.pdf|BMP (*.bmp)|*.bmp";
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    String ext = Path.GetExtension(sfd.FileName);
                    ext = ext.ToLower();
                    if (ext == ".kedr2sch")
                    {
                        using (DeviceDataFlow df = new DeviceDataFlow())
                        {
                            DeviceContainer cnt = new DeviceContainer();
                            df.extraTypes = Device_t.GetSupportedSerializeableTypes();
                            cnt.SerializeTime = DateTime.Now;
                            // The container records the save time, the session worker's surname,
                            // the ERM UIDs, the device type ALL and the container type
                            // t_CBNT_SAVED_STATE.
                            cnt.User = new string(Device.session_info.cbnt_worker_surname);
                            cnt.UIDs = Device.GetDeviceUIDs(t_cbnt_ntwrk_dev_type.ERM);
                            cnt.DevType = t_cbnt_ntwrk_dev_type.ALL;
                            cnt.ContainerType = t_ContainerType.t_CBNT_SAVED_STATE;
                            cnt.Info = new object[] { _commMxSave.comm_mx, scm.comm_mx };

                            df.SaveSCH2CompressedXml(ref cnt, sfd);
                        }
                    }
                    else if (ext == ".pdf")
                    {
                        // The PDF is built from the scheme bitmaps that SchContainer supplies.
                        report_manager.SaveSch2Pdf(sfd.FileName, SchContainer.GetSchBmpLst());

                    }
                    else if (ext == ".bmp")
                    {
                        // The BMP is a snapshot of SchContainer at its current size, and the
                        // bitmap is disposed after saving.
                        Rectangle rect = new Rectangle(0, 0, SchContainer.Width, SchContainer.Height);
                        using (Bitmap bmp = new Bitmap(rect.Width, rect.Height))
                        {
                            SchContainer.DrawToBitmap(bmp, rect);
                            bmp.Save(sfd.FileName);
                        }
                    }
                }
            }
        }
        #endregion
        
        /// <summary>
        /// Rebuilds CmdList from commMx. Across 12 rows of 64 entries each, every entry whose
        /// describer exists and does not start with 255 becomes a command named "ПА" plus its
        /// 1-based entry number, added in row order. Entry 0 of row 2 gives "ПА1" with NumMod 2 and
        /// NumCmd 0, so names repeat across rows and NumMod tells them apart.
        /// </summary>
        private void AddCmdFromDeviceCommMx()
        {
            CmdDescrStruct cds = new CmdDescrStruct();

            // Clearing first keeps AddCmd's duplicate check from rejecting the rebuilt entries.
            CmdList.Clear();

            // нумерация команд
            for (byte j = 0; j < 12; j++)
            {
                //нумерация блоков в шкафу
                for (byte i = 0; i < 64; i++)
                {
                    // sw_str[0] is compared with (char)255, and both sides promote to the int 255,
                    // the same value as the 0xff used in WriteSchToDevice.
                    if (commMx.comm_mx.data[j][i].sw_str != null && commMx.comm_mx.data[j][i].sw_str[0] != ((char)255))
                    {
                        cds.NumCmd = i;
                        cds.NumMod = j;
                        cds.Name = "ПА" + (i + 1).ToString();
                        cds.Describer = commMx.comm_mx.data[j][i].sw_str;

                        AddCmd(cds, false, false);
                    }
                }
            }
            // выбираем в списке ПА самую последнюю, чтобы посмотреть её схему
            lbSchEdCmd.SelectedIndex = -1;
            // The last item of the list box is selected, or none when it is empty.
            lbSchEdCmd.SelectedIndex = lbSchEdCmd.Items.Count - 1;

        }

        /// <summary>
        /// Adds cmd to CmdList unless an entry with the same NumCmd and NumMod is already there,
        /// and returns whether it was added.
        /// </summary>
        public bool AddCmd(CmdDescrStruct cmd, bool valbelor_update, bool sch_update)
        {
            bool check = false;
            if (!CmdList.Exists(x => x.NumCmd == cmd.NumCmd && x.NumMod == cmd.NumMod))
            {
                check = true;
                CmdList.Add(cmd);

                int pref = CbntNtwrkSpec.ntwrk_attr.prefix;
                if (pref != 0)
                {
                    String s_prefix = pref.ToString();
                }
            }
            return check;
        }

        /// <summary>
        /// Переносит описатель команды из CmdList в матрицу коммутации (обратно AddCmdFromDeviceCommMx).
        /// </summary>
        private void Cmd2CommMx(int _cmd_num)
        {
            // Out-of-range indexes, including -1 for no selection, and a null commMx are ignored,
            // so callers need no checks of their own.
            if (commMx == null || _cmd_num < 0 || _cmd_num >= CmdList.Count)
            {
                return;
            }
            CmdDescrStruct cds = CmdList[_cmd_num];
            // The cell is chosen by the command's own NumMod and NumCmd, not by its position in
            // the list.
            commMx.comm_mx.data[cds.NumMod][cds.NumCmd].sw_str = cds.Describer;
        }

        /// <summary>
        /// Sorts the given list in place with CmdStrct_SortByOrder before handing it to
        /// SchContainer, so the caller's list is reordered too.
        /// </summary>
        public void SetCmdList(List<CmdDescrStruct> cmd_lst)
        {
            cmd_lst.Sort(new CommClassLib.ValbelorComponents.CmdStrct_SortByOrder());
            SchContainer.SetCmdList(cmd_lst);
        }

        /// <summary>
        /// Runs when a full matrix read finishes. Outside a write it reloads commMx, the command
        /// list and the network spec from Device. During a write it moves the state machine on
        /// after the backup read or the final read-back.
        /// </summary>
        private void ReqManager_From2DeviceReqCommMxSet(t_request_manager_req_holder_type holder)
        {
            if (write_process == WriteSchOnDeviceProcess.no_compare)
            {
                using (DeviceDataFlow df = new DeviceDataFlow())
                {
                    commMx = new DeviceCommMx();
                    commMx.CommMxFromDeviceSet(Device, df);
                    AddCmdFromDeviceCommMx();
                    CbntNtwrkSpec.NtwrkSpecFromDeviceSet(Device, df);
                    byte[] ecm, mrm;
                    ecm = CbntNtwrkSpec.GetAddList(RequestManager, t_cbnt_ntwrk_dev_type.ERM).ToArray();
                    mrm = CbntNtwrkSpec.GetAddList(RequestManager, t_cbnt_ntwrk_dev_type.MM).ToArray();
                }
            }
            else
            {
                // Only these two states wait for a read. The read-back case is switched to
                // final_schema_recieved first so that WriteSchToDevice finishes the write.
                if (write_process == WriteSchOnDeviceProcess.get_schema_from_device || write_process == WriteSchOnDeviceProcess.get_final_schema_from_device)
                {
                    if (write_process == WriteSchOnDeviceProcess.get_final_schema_from_device)
                        write_process = WriteSchOnDeviceProcess.final_schema_recieved;
                    WriteSchToDevice();
                }
            }
            // The label is set after every read, including reads made during a write.
            lblSchInfo.Text = "Схема загружена с КЕДР 2.0";
        }
        
        /// <summary>
        /// Shows one Squirrel panel for an online session at PAN_LOC_X, PAN_LOC_Y: states up to 3
        /// get panSquirrelOnline1stLevel and higher states get panSquirrelOnline. Both offline
        /// panels are hidden.
        /// </summary>
        private void SetSquirrelTabOnline()
        {
            if (Device.session_info.State <= 3)
            {
                panSquirrelOnline1stLevel.Visible = true;
                panSquirrelOnline.Visible = false;
                panSquirrelOnline1stLevel.Location = new Point(PAN_LOC_X, PAN_LOC_Y);
            }
            else
            {
                panSquirrelOnline.Visible = true;
                panSquirrelOnline1stLevel.Visible = false;
                panSquirrelOnline.Location = new Point(PAN_LOC_X, PAN_LOC_Y);
            }
            panSquirrelOffline.Visible = false;
            panSquirrelOfflineNoAuth.Visible = false;
        }
        
        /// <summary>
        /// Shows only panSquirrelOffline, at the shared panel position.
        /// </summary>
        private void SetSquirrelTabOffline()
        {
            panSquirrelOnline1stLevel.Visible = false;
            panSquirrelOffline.Visible = true;
            panSquirrelOnline.Visible = false;
            panSquirrelOfflineNoAuth.Visible = false;
            panSquirrelOffline.Location = new Point(PAN_LOC_X, PAN_LOC_Y);
        }
        
        /// <summary>
        /// Shows only panSquirrelOfflineNoAuth, at the shared panel position.
        /// </summary>
        private void SetSquirrelTabOfflineNoAuth()
        {
            panSquirrelOnline1stLevel.Visible = false;
            panSquirrelOfflineNoAuth.Visible = true;
            panSquirrelOnline.Visible = false;
            panSquirrelOffline.Visible = false;
            panSquirrelOfflineNoAuth.Location = new Point(PAN_LOC_X, PAN_LOC_Y);
        }
        
        /// <summary>
        /// Вызывается при выборе "тестов", на правой панельке вывод тестов
        /// </summary>
        private void OpenTestTab()
        {
            // The group boxes are rebuilt only while activeBlockGroup_testing is null; otherwise
            // the tab keeps what it already shows.
            if (activeBlockGroup_testing == null)
            {
                drgb_width = scTests.Panel1.Width;

                lst_testTypes = DefineTypesOfCheck();

                // Old boxes are removed from the panel before the list is cleared, so none stay on
                // screen.
                for (int i = 0; i < lst_groupRadioBoxes.Count; ++i)
                {
                    scTests.Panel1.Controls.Remove(lst_groupRadioBoxes[i]);
                }
                lst_groupRadioBoxes.Clear();

                // для label20 и DRGB_HSPACE цифры под ними - их можноменять
                SetStartDGBTestingPoint(label20.Location.X, label20.Location.Y + label20.Size.Height + DRGB_HSPACE);
                // The start point and Y counter are reset so that GetNextDGBYTesting lays the
                // boxes out downward from below label20.
                ResetDGBYTestingCounter();
                for (int i = 0; i < lst_testTypes.Count; ++i)
                {
                    // Each box spans the panel width minus its left offset and 5 pixels. A type
                    // for which GetDropOutGroupRadioBox returns null is skipped and takes no Y
                    // slot.
                    DropOutGroupRadioBox grp = GetDropOutGroupRadioBox(lst_testTypes[i], drgb_width - drgb_X_testing - 5);
                    if (grp != null)
                    {
                        // установка начальной позиции для этой кнопки
                        grp.Location = new System.Drawing.Point(drgb_X_testing, GetNextDGBYTesting());
                        // показ кнопки - и того, что под ним - их подгрузки из спецификации
                        grp.ShowMe();
                        grp.OnOpenCloseDelegate += DRGBTesting_OpenClose;
                        grp.OnMouseClickDelegate += this.dgrbListTesting_MouseClick;
                        // Boxes can be used only in TestingMode, and the anchor makes them stretch
                        // with the panel width.
                        grp.Enabled = TestingMode;
                        lst_groupRadioBoxes.Add(grp);
                        scTests.Panel1.Controls.Add(grp);
                        grp.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);

                    }
                }
            }
        }
    }
}
