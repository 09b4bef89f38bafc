using System;
using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Controls.Decorators
{
    public class Controller
    {
        /// <summary>
        /// Контрол, которым управляет данный контроллер.
        /// </summary>
        public Control Control { get; protected set; }

        public Controller(Control ctl)
        {
            Control = ctl;
        }

        public void Read()
        {
            ReadAction();
        }

        /// <summary>
        /// A control-thread wrapper for Read, shaped as an event handler.
        /// </summary>
        private void Read(Object sender, EventArgs e)
        {
            // Invoke blocks until Read has run on the UI thread.
            Control.Invoke(new MethodInvoker(() => Read()));
        }
        /// <summary>
        /// Вызывает перезагрузку данных из ViewModel в контрол.
        /// </summary>
        public Utils.Action ReadAction { protected get; set; }

        public void Write()
        {
            // Throws NullReferenceException if WriteAction has not been set; the same applies to
            // ReadAction.
            WriteAction();
        }

        /// <summary>
        /// Вызывает перезагрузку данных из контрола в ViewModel.
        /// </summary>
        public Utils.Action WriteAction { protected get; set; }

    }

}
