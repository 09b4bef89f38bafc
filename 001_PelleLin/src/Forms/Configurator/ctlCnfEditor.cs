using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.Forms.Configurator
{
    /// <summary>
    /// Второй шаг конфигуратора: перечень блоков, созданных генератором, с возможностью удалить лишние.
    /// </summary>
    internal class ctlCnfEditor : UserControl
    {
        private Device_t Device = Device_t.Instance;

        private Label lblBlocks;
        private ListBox lbBlocks;
        private Button btnDelete;
        private List<byte> addrs = new List<byte>();

        public ctlCnfEditor()
        {
            Size = new Size(372, 253);
            lblBlocks = new Label() { Text = "Блоки конфигурации:", Location = new Point(3, 3), AutoSize = true };
            lbBlocks = new ListBox()
            {
                Location = new Point(3, 21),
                Size = new Size(366, 199),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
            };
            btnDelete = new Button()
            {
                Text = "Удалить блок",
                Location = new Point(269, 226),
                Size = new Size(100, 24),
                Anchor = AnchorStyles.Bottom | AnchorStyles.Right
            };
            btnDelete.Click += btnDelete_Click;
            Controls.Add(lblBlocks);
            Controls.Add(lbBlocks);
            Controls.Add(btnDelete);
            VisibleChanged += (s, e) => { if (Visible) Refill(); };
        }

        /// <summary>
        /// Перечень блоков берётся из загруженных настроек устройства (их создаёт DeviceConfigurator).
        /// </summary>
        public void Refill()
        {
            addrs = new List<byte>(Device.BlockLoadedSettingsDict.Keys);
            addrs.Sort();
            lbBlocks.Items.Clear();
            foreach (byte addr in addrs)
                lbBlocks.Items.Add(DevUtils.Addr2String(addr));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            int i = lbBlocks.SelectedIndex;
            if (i < 0 || i >= addrs.Count)
                return;
            DeviceConfigurator.Instance.Delete(addrs[i]);
            Refill();
        }
    }
}
