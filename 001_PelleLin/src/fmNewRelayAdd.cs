/*
 * A fixed-size dialog for picking a relay number from 1 to 255. OK and Cancel set DialogResult,
 * and Enter and Esc are tied to them. After OK the caller reads RelayNum.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin
{
    /// <summary>
    /// Выбор номера реле, добавляемого в схему команды (вкладка исполнительной схемы).
    /// </summary>
    public class fmNewRelayAdd : Form
    {
        private NumericUpDown nudRelay;

        public fmNewRelayAdd()
        {
            Text = "Добавить реле";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(240, 80);

            Label lb = new Label();
            lb.Text = "Номер реле:";
            lb.SetBounds(12, 14, 90, 20);

            nudRelay = new NumericUpDown();
            // A minimum of 1 keeps RelayNum at zero or above.
            nudRelay.Minimum = 1;
            nudRelay.Maximum = 255;
            nudRelay.SetBounds(110, 12, 118, 20);

            Button btOk = new Button();
            btOk.Text = "Добавить";
            btOk.DialogResult = DialogResult.OK;
            btOk.SetBounds(12, 45, 100, 25);

            Button btCancel = new Button();
            btCancel.Text = "Отмена";
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.SetBounds(128, 45, 100, 25);

            Controls.AddRange(new Control[] { lb, nudRelay, btOk, btCancel });
            AcceptButton = btOk;
            CancelButton = btCancel;
        }

        /// <summary>
        /// Номер реле с нуля (в окне - с единицы).
        /// </summary>
        public int RelayNum
        {
            // Turns the 1-based number the user sees into a 0-based one. For example, a shown 3
            // gives 2, and the full range 1..255 becomes 0..254.
            get { return (int)nudRelay.Value - 1; }
        }
    }
}
