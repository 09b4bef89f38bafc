/*
 * Hosts the exchange diagnostics control so that it fills the whole window, and hides that control
 * as soon as the form starts closing.
 */
using System.Windows.Forms;

namespace PelleLin
{
    public partial class ExchangeDiagnosticForm : Form
    {
        public ExchangeDiagnosticForm()
        {
            InitializeComponent();
        }
        private void ExchangeDiagnosticForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ctlExchangeDiagnostics1.Visible = false;//Запрещаем выполнение скрипта диагностики обмена.
        }

    }
}
