using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace PelleLin
{
    /// <summary>
    /// Версии плат блоков одного типа и подтипа: по строке на адрес с полями варианта и
    /// исполнения. Поля правят сами объекты HardwareVersion устройства, откуда их берёт запись.
    /// </summary>
    public class HardwareInfoGroup : GroupBox
    {
        private const int ROW_HEIGHT = 26;

        public HardwareInfoGroup(Dictionary<byte, Device_t.HardwareVersion> _versions)
        {
            Width = 420;
            int y = 20;
            foreach (var item in _versions)
            {
                byte addr = item.Key;
                Device_t.HardwareVersion hw = item.Value;
                if (Text == string.Empty)
                {
                    Text = Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(
                        (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr), Device_t.GetDeviceSubTypeFromDevAdd(addr));
                }

                Label lbBlock = new Label();
                lbBlock.Text = "№" + Device_t.GetBlockNum(addr) + " (адрес " + addr + ")";
                lbBlock.SetBounds(8, y + 3, 130, 20);

                Label lbVer = new Label();
                lbVer.Text = "Вариант:";
                lbVer.SetBounds(140, y + 3, 60, 20);
                TextBox tbVer = new TextBox();
                tbVer.SetBounds(200, y, 50, 20);
                tbVer.Text = hw.HWVersionString;
                tbVer.TextChanged += (s, e) => { hw.HWVersionString = tbVer.Text; tbVer.BackColor = hw.IsHardwareVersionSetCorrect ? SystemColors.Window : Color.MistyRose; };

                Label lbRend = new Label();
                lbRend.Text = "Исполнение:";
                lbRend.SetBounds(260, y + 3, 80, 20);
                TextBox tbRend = new TextBox();
                tbRend.SetBounds(340, y, 60, 20);
                tbRend.Text = hw.HWRenditionString;
                tbRend.TextChanged += (s, e) => { hw.HWRenditionString = tbRend.Text; tbRend.BackColor = hw.IsHardwareRenditionSetCorrect ? SystemColors.Window : Color.MistyRose; };

                Controls.AddRange(new Control[] { lbBlock, lbVer, tbVer, lbRend, tbRend });
                y += ROW_HEIGHT;
            }
            Height = y + 8;
        }
    }
}
