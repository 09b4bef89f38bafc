using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin
{
    /// <summary>
    /// Выбор ключей группы: по 8 ключей на каждый модуль МУ; отмеченные ключи - в Keys (с нуля).
    /// </summary>
    public class KeysDialog : Form
    {
        private const int KEYS_PER_MODULE = 8;
        private CheckedListBox clbKeys;

        public List<byte> Keys { get; private set; }

        public KeysDialog(List<byte> _keys, int _modules_count)
        {
            Keys = new List<byte>();
            Text = "Ключи";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(220, 300);

            clbKeys = new CheckedListBox();
            clbKeys.CheckOnClick = true;
            clbKeys.SetBounds(12, 12, 196, 240);
            int count = _modules_count * KEYS_PER_MODULE;
            for (int i = 0; i < count; i++)
            {
                clbKeys.Items.Add("Ключ " + (i + 1).ToString(), _keys != null && _keys.Contains((byte)i));
            }

            Button btOk = new Button();
            btOk.Text = "OK";
            btOk.DialogResult = DialogResult.OK;
            btOk.SetBounds(12, 264, 90, 25);
            btOk.Click += (s, e) =>
            {
                Keys.Clear();
                foreach (int index in clbKeys.CheckedIndices)
                {
                    Keys.Add((byte)index);
                }
            };

            Button btCancel = new Button();
            btCancel.Text = "Отмена";
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.SetBounds(118, 264, 90, 25);

            Controls.AddRange(new Control[] { clbKeys, btOk, btCancel });
            AcceptButton = btOk;
            CancelButton = btCancel;
        }
    }
}
