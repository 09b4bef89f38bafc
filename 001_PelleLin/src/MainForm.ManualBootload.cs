/*
 * Button handlers for manual firmware work on a selected device address. Erasing and updating need
 * the header info to be read from the device and a firmware container with records to be loaded.
 * The handlers pick a container record from the flash area reported by FirmwareInProcess. They
 * compute the header and application ranges from that record's header and pass them to the request
 * manager. A checkbox shows or hides the manual-action buttons.
 */
using System;
using System.Windows.Forms;
using CommClassLib;
using CommClassLib.RequestManager;
using System.Drawing;
using System.Runtime.InteropServices;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.Containers;

namespace PelleLin
{
    partial class MainForm
    {
        /// <summary>
        /// кнопка "СТЕРЕТЬ ЗАГОЛОВОК ВПО": очистка областей памяти, отведённых под заголовки ВПО и под ВПО
        /// </summary>
        private void btn_manual_erase_header_and_fw_Click(object sender, EventArgs e)
        {
            byte addr_to_fw = this.GetSelectedAddrFromCB(cbAddrDevFW);
            if (this.CheckDevType() == true)
            {
                if (this.Device.FirmwareInProcess.FWInfoReaded == true)
                {
                    // The current request-manager action is cancelled before the erase request is
                    // built.
                    RequestManager.CancelAction();
                    int index_in_container = 0;
                    int busy_section = Device.FirmwareInProcess.GetAreaToWrite();
                    // Area 2 selects container record 1. Area 1, or any other value, selects
                    // record 0.
                    switch (busy_section)
                    {
                        case 2:
                            uint header2adr = Device.FirmwareInProcess.Header2FlashAddrStart;
                            index_in_container = 1;
                            break;
                        case 1:
                            uint header1adr = Device.FirmwareInProcess.Header1FlashAddrStart;
                            index_in_container = 0;
                            break;
                        default:
                            break;
                    }
                    // The container must hold a record at this index; otherwise a firmware file
                    // has not been loaded.
                    if ((this.FWContainer.Records == null) || (this.FWContainer.Records.Count <= index_in_container))
                    {
                        System.Windows.Forms.MessageBox.Show("Загрузите .ues-файл!");
                        return;
                    }
                    FWRecord FWInformation = this.FWContainer.Records[index_in_container];
                    // The header size is the marshalled size of the header structure, and the same
                    // size is used for both header slots.
                    uint header_size = (uint)Marshal.SizeOf(FWInformation.Header);
                    uint app_start = FWInformation.Header.SectorOffSet[0];
                    uint app_size = 0;
                    // The application length is the sum of the sector sizes. For example, sizes
                    // {0x4000, 0x8000, 0} give 0xC000, starting at the offset of sector 0.
                    for (int i = 0; i < FWInformation.Header.SectorSize.Length; i++)
                    {
                        if (FWInformation.Header.SectorSize[i] != 0)
                        {
                            app_size = app_size + FWInformation.Header.SectorSize[i];
                        }
                    }
                    // Three regions are erased in a single request: header slot 1, header slot 2,
                    // and the application range of the chosen record.
                    uint[] Addrs = new uint[3];
                    uint[] Size = new uint[3];
                    Addrs[0] = this.Device.FirmwareInProcess.Header1FlashAddrStart;
                    Addrs[1] = this.Device.FirmwareInProcess.Header2FlashAddrStart;
                    Addrs[2] = app_start;
                    Size[0] = header_size;
                    Size[1] = header_size;
                    Size[2] = app_size;
                    this.RequestManager.EraseFWInfo(addr_to_fw, Addrs, Size);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Не прочитан заголовок ВПО!");
                }
            }
        }

        /// <summary>
        /// Кнопка "СТЕРЕТЬ ВПО"
        /// </summary>
        private void btn_fw_app_erase_Click(object sender, EventArgs e)
        {
            if (this.CheckDevType() == true)
            {
                if (this.Device.FirmwareInProcess.FWInfoReaded == true)
                {
                    // This path needs exactly two records in the loaded container, one for each
                    // flash area.
                    if((this.FWContainer.Records != null) && (this.FWContainer.Records.Count == 2))
                    {
                        RequestManager.CancelAction();
                        int index_in_container = 0;
                        int busy_section = Device.FirmwareInProcess.GetAreaToWrite();
                        switch (busy_section)
                        {
                            case 2:
                                index_in_container = 1;
                                break;
                            case 1:
                                index_in_container = 0;
                                break;
                            default:
                                break;
                        }
                        FWRecord FWInformation = this.FWContainer.Records[index_in_container];
                        uint app_start = FWInformation.Header.SectorOffSet[0];
                        uint app_size = 0;
                        for (int i = 0; i < FWInformation.Header.SectorSize.Length; i++)
                        {
                            if (FWInformation.Header.SectorSize[i] != 0)
                            {
                                app_size = app_size + FWInformation.Header.SectorSize[i];
                            }
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Загрузите .ues-файл!");
                    }

                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Не прочитан заголовок ВПО!");
                }
            }
        }

        /// <summary>
        /// кнопка "ОБНОВИТЬ ВПО": запуск процесса обновления ВПО выбранного устройства
        /// </summary>
        private void auto_one_button_fw_Click(object sender, EventArgs e)
        {
            // Address 0, or the address of the device connected to the PC, needs a Yes in the
            // dialog first. The message warns that after the update the other devices can no
            // longer be reached.
            byte addr_to_fw = this.GetSelectedAddrFromCB(cbAddrDevFW);
            if (addr_to_fw == 0 || addr_to_fw == Device.CommonDevInfo.DevCnnctd2PCAddr)
            {
                string message = "Вы собираетесь начать обновление ВПО устройства, подключенного к ПК. " +
                    "После обновления связь с другими устройствами станет недоступна. Продолжить?";
                string caption = "Внимание!";
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                if (MessageBox.Show(this, message, caption, buttons) == DialogResult.Yes)
                {
                    this.RequestManager.BeginFirmwareProcess(
                    t_request_manager_req_holder_type.MAIN_FORM,
                    addr_to_fw, FWContainer
                    );
                }
            }
            else
            {
                // Any other address starts the update at once, with the same holder and container.
                this.RequestManager.BeginFirmwareProcess(
                    t_request_manager_req_holder_type.MAIN_FORM,
                    addr_to_fw, FWContainer
                    );
            }
        }

        /// <summary>
        /// флажок ручной загрузки: показать или скрыть кнопки ручной работы с ВПО
        /// </summary>
        private void cb_manual_bootload_CheckedChanged(object sender, EventArgs e)
        {
            // The five manual firmware buttons are shown while the box is ticked and hidden
            // otherwise.
            if ((sender as CheckBox).Checked == true)
            {
                this.btn_fw_app_verify_by_string.Visible = true;
                this.btn_fw_app_verify.Visible = true;
                this.btn_fw_app_write.Visible = true;
                this.btn_fw_header_write.Visible = true;
                this.btn_fw_header_erase.Visible = true;
            }
            else
            {
                this.btn_fw_app_verify_by_string.Visible = false;
                this.btn_fw_app_verify.Visible = false;
                this.btn_fw_app_write.Visible = false;
                this.btn_fw_header_write.Visible = false;
                this.btn_fw_header_erase.Visible = false;
            }
        }
    }
}
