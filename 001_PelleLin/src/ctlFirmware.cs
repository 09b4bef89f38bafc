using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Containers;
using CommClassLib.Device;
using CommClassLib.RequestManager;
using CommClassLib.Utils;

namespace PelleLin
{
    /// <summary>
    /// Обновление ВПО блока (вкладка tpFW): выбор блока, загрузка .ues-контейнера и запуск
    /// процесса обновления библиотеки (RequestManager.BeginFirmwareProcess). Ход процесса
    /// показывает строка состояния главного окна.
    /// </summary>
    public class ctlFirmware : UserControl
    {
        private Device_t Device = Device_t.Instance;
        private RequestManager_t RequestManager = RequestManager_t.Instance;

        private FirmwareContainer FWContainer = null;
        private List<byte> addrs = new List<byte>();

        private ComboBox cbBlock;
        private Button btRefresh;
        private Button btLoad;
        private Button btUpdate;
        private Label lbFile;

        public ctlFirmware()
        {
            Label lbBlock = new Label();
            lbBlock.Text = "Блок:";
            lbBlock.SetBounds(10, 13, 50, 20);

            cbBlock = new ComboBox();
            cbBlock.DropDownStyle = ComboBoxStyle.DropDownList;
            cbBlock.SetBounds(60, 10, 200, 21);
            cbBlock.SelectedIndexChanged += (s, e) => CheckReady();

            btRefresh = new Button();
            btRefresh.Text = "Обновить список";
            btRefresh.SetBounds(270, 8, 130, 25);
            btRefresh.Click += (s, e) => FillBlocks();

            btLoad = new Button();
            btLoad.Text = "Загрузить файл ВПО...";
            btLoad.SetBounds(10, 44, 180, 25);
            btLoad.Click += btLoad_Click;

            lbFile = new Label();
            lbFile.Text = "Файл ВПО не выбран";
            lbFile.SetBounds(200, 49, 500, 20);

            btUpdate = new Button();
            btUpdate.Text = "Обновить ВПО";
            btUpdate.SetBounds(10, 80, 180, 25);
            btUpdate.Enabled = false;
            btUpdate.Click += btUpdate_Click;

            Controls.AddRange(new Control[] { lbBlock, cbBlock, btRefresh, btLoad, lbFile, btUpdate });
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                FillBlocks();
        }

        private void FillBlocks()
        {
            cbBlock.Items.Clear();
            addrs.Clear();
            List<byte> spec_addrs = RequestManager.GetAddrListFromNwrkSpec();
            if (spec_addrs != null)
            {
                foreach (byte addr in spec_addrs)
                {
                    addrs.Add(addr);
                    cbBlock.Items.Add(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr))
                        + " №" + Device_t.GetBlockNum(addr));
                }
            }
            if (cbBlock.Items.Count > 0)
                cbBlock.SelectedIndex = 0;
            CheckReady();
        }

        private byte SelectedAddr
        {
            get { return cbBlock.SelectedIndex >= 0 ? addrs[cbBlock.SelectedIndex] : (byte)0; }
        }

        private void CheckReady()
        {
            btUpdate.Enabled = FWContainer != null && FWContainer.Records.Count > 0 && cbBlock.SelectedIndex >= 0;
        }

        private void btLoad_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Filter = ".ues-файлы (*.ues)|*.ues|All files (*.*)|*.*";
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return;
                FirmwareContainer[] containers = null;
                try
                {
                    containers = FirmwareContainer.LoadXml(ofd.FileName);
                }
                catch (Exception)
                {
                }
                if (containers == null || containers.Length == 0 || containers[0].Records.Count == 0)
                {
                    MessageBox.Show(this, "Файл ВПО повреждён или имеет неверный формат");
                    FWContainer = null;
                    lbFile.Text = "Файл ВПО не выбран";
                }
                else
                {
                    FWContainer = containers[0];
                    lbFile.Text = ofd.FileName;
                }
                CheckReady();
            }
        }

        private void btUpdate_Click(object sender, EventArgs e)
        {
            byte addr = SelectedAddr;
            byte dev_type = Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
            // ВПО контейнера должно соответствовать типу выбранного блока
            if (FWContainer.Records.Exists(r => r.Header.DevType != dev_type))
            {
                MessageBox.Show(this, "Выбранный .ues-контейнер содержит ВПО, не соответствующее выбранному типу блока");
                return;
            }
            if (addr == Device.CommonDevInfo.DevCnnctd2PCAddr)
            {
                if (MessageBox.Show(this, "Вы собираетесь начать обновление ВПО устройства, подключенного к ПК. " +
                    "После обновления связь с другими устройствами станет недоступна. Продолжить?", "Внимание!", MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
            }
            RequestManager.BeginFirmwareProcess(t_request_manager_req_holder_type.MAIN_FORM, addr, FWContainer);
        }
    }
}
