using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using CommClassLib.ViewManager;

namespace PelleLin
{
    /// <summary>
    /// Окно "О программе": версии программы и библиотеки.
    /// </summary>
    public class AboutCedar20 : Form
    {
        public AboutCedar20()
        {
            Text = "О программе";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(340, 140);
            Icon = global::PelleLin.Properties.Resources.Icon;

            Label lbText = new Label();
            lbText.SetBounds(12, 12, 316, 80);
            lbText.Text = "ИПО \"Кедр2Линк\"\nПрограмма настройки УПАСК КЕДР-2.0\n\n" +
                          "Версия программы: " + Assembly.GetExecutingAssembly().GetName().Version + "\n" +
                          "Версия библиотеки: " + ViewManager.Instance.GetLibAssemblyVersion();

            Button btOk = new Button();
            btOk.Text = "OK";
            btOk.DialogResult = DialogResult.OK;
            btOk.SetBounds(253, 104, 75, 25);

            Controls.Add(lbText);
            Controls.Add(btOk);
            AcceptButton = btOk;
            CancelButton = btOk;
        }
    }
}
