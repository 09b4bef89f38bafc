/*
 * A wait window runs the Script assigned to it once the window is first shown. It copies the
 * script's progress into the bar and its text into the label, then closes when the script reports
 * Finished. Script has to be set before the form is shown; if it is null, the form closes right
 * away. Every script handler goes through UiInvoke, so updates from another thread reach the
 * controls on the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CommClassLib.Scripts;

namespace PelleLin
{
    /// <summary>
    /// Окно ожидания: запускает переданный скрипт при показе, отображает его текст и прогресс
    /// и закрывается, когда скрипт завершится.
    /// </summary>
    public class frmLoading : Form
    {
        private Label lblText;
        private ProgressBar pbProgress;
        private Script _Script;

        /// <summary>
        /// Скрипт, выполняемый при открытии окна.
        /// </summary>
        public Script Script
        {
            get { return _Script; }
            set
            {
                // Detaches the old script first, so a replaced script can no longer update or
                // close this form.
                if (_Script != null)
                {
                    _Script.ProgressChanged -= Script_ProgressChanged;
                    _Script.TextChanged -= Script_TextChanged;
                    _Script.Finished -= Script_Finished;
                }
                _Script = value;
                if (_Script != null)
                {
                    _Script.ProgressChanged += Script_ProgressChanged;
                    _Script.TextChanged += Script_TextChanged;
                    _Script.Finished += Script_Finished;
                }
            }
        }

        public frmLoading()
        {
            lblText = new Label();
            pbProgress = new ProgressBar();
            SuspendLayout();
            lblText.Location = new Point(12, 12);
            lblText.Size = new Size(360, 20);
            lblText.Text = "Загрузка...";
            pbProgress.Location = new Point(12, 38);
            pbProgress.Size = new Size(360, 23);
            pbProgress.Minimum = 0;
            pbProgress.Maximum = 100;
            ClientSize = new Size(384, 73);
            Controls.Add(lblText);
            Controls.Add(pbProgress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Загрузка";
            ResumeLayout(false);
            Shown += frmLoading_Shown;
        }

        private void frmLoading_Shown(object sender, EventArgs e)
        {
            if (_Script == null)
            {
                Close();
                return;
            }
            // The script starts only after Shown, when the handle exists. Earlier updates would be
            // dropped by UiInvoke.
            _Script.CallAsync();
        }

        private void Script_ProgressChanged(object sender, CommClassLib.Utils.ChangedEventArgs<float> e)
        {
            // The float is truncated to an int and clamped to the bar's 0..100 range. For example,
            // 150.7 becomes 150 and then 100, and -3 becomes 0.
            UiInvoke(() => pbProgress.Value = Math.Max(pbProgress.Minimum, Math.Min(pbProgress.Maximum, (int)e.New)));
        }

        private void Script_TextChanged(object sender, CommClassLib.Utils.ChangedEventArgs<string> e)
        {
            // Null or empty text keeps the previous label.
            UiInvoke(() => { if (!string.IsNullOrEmpty(e.New)) lblText.Text = e.New; });
        }

        private void Script_Finished(object sender, ScriptResultArgs e)
        {
            UiInvoke(() => Close());
        }

        private void UiInvoke(MethodInvoker action)
        {
            // Updates that arrive after disposal or before the handle exists are dropped, because
            // BeginInvoke needs a live handle.
            if (IsDisposed || !IsHandleCreated)
                return;
            // BeginInvoke queues the action without blocking the calling thread.
            if (InvokeRequired)
                BeginInvoke(action);
            else
                action();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Script = null;
            base.Dispose(disposing);
        }
    }
}
