/*
 * Hosts the editor, the visual view and the bindings panel for one LogicScheme and feeds them from
 * Source: Sch goes to the editor and the visual view, and Bindings goes to the bindings panel. The
 * Read and Write menu items queue scripts on the shared ScriptMachine instance. Each script is
 * followed by a ScriptMethod, queued after it, that refills the three child controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch
{
    public partial class ctlLogicScheme : UserControl
    {
        //---------------------------------------------------------------------
        //Свойства
        //---------------------------------------------------------------------
        #region
        private LogicScheme _Source;
        /// <summary>Источник данных</summary>
        [XmlIgnore]
        public LogicScheme Source
        {
            get { return _Source; }
            set
            {
                // Only a different LogicScheme reference raises SourceChanged and re-feeds the
                // child controls.
                LogicScheme oldValue = _Source;
                LogicScheme newValue = value;
                if (oldValue != newValue)
                {
                    _Source = value;
                    OnSourceChanged(oldValue, newValue);
                }
            }
        }
        /// <summary>Возникает при изменении свойства Source</summary>
        public event ChangedEventHandler<LogicScheme> SourceChanged;
        /// <summary>Генерация события SourceChanged</summary>
        protected void OnSourceChanged(LogicScheme o, LogicScheme n)
        {
            var args = new ChangedEventArgs<LogicScheme>(o, n);
            if (SourceChanged != null) SourceChanged(this, args);
        }
        #endregion

        //---------------------------------------------------------------------
        //Поля
        //---------------------------------------------------------------------
        #region
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;
        #endregion

        //---------------------------------------------------------------------
        //Конструкторы
        //---------------------------------------------------------------------
        #region
        public ctlLogicScheme()
        {
            InitializeComponent();

            //Подключение событий.
            //----------------------------------
            //Свойства
            this.SourceChanged += ctlLogicScheme_SourceChanged;
            //Элементы управления
            this.btnRead.Click += btnRead_Click;
            this.btnWrite.Click += btnWrite_Click;
        }
        #endregion

        //---------------------------------------------------------------------
        //Свойства
        //---------------------------------------------------------------------
        #region
        void ctlLogicScheme_SourceChanged(object sender, ChangedEventArgs<LogicScheme> e)
        {
            // A null scheme clears all three children instead of leaving them on the previous
            // scheme's data.
            if (e.New != null)
            {
                ctlLgSchEditor.Source = e.New.Sch;
                ctlLgRouter.Source = e.New.Bindings;
                ctlLgSchVisual.Source = e.New.Sch;
            }
            else
            {
                ctlLgSchEditor.Source = null;
                ctlLgRouter.Source = null;
                ctlLgSchVisual.Source = null;
            }
        }
        #endregion

        //---------------------------------------------------------------------
        //Кнопки
        //---------------------------------------------------------------------
        #region
        private void btnRead_Click(object sender, EventArgs e)
        {
            // Nothing is queued when ShowBreakDialog returns false.
            if (ScriptMachine.ShowBreakDialog())
            {
                ScriptMachine.Queue(RequestManager.CommScripts.ReadLg());
                // The refill step is queued after the read script. Invoke runs it on the control's
                // thread and blocks the script callback until all three refills have finished.
                ScriptMachine.Queue(new ScriptMethod(
                    (script, result) =>
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.ctlLgSchEditor.Refill();
                            this.ctlLgRouter.Refill();
                            this.ctlLgSchVisual.Refill();
                        }));
                        return true;
                    }));
            }
        }
        private void btnWrite_Click(object sender, EventArgs e)
        {
            Byte[] arrayHeader = Device_t.Instance.LogicScheme.Header.ToBytes();
            Byte[] arrayBindings = Device_t.Instance.LogicScheme.Bindings.ToBytes();
            Byte[] arraySch = Device_t.Instance.LogicScheme.Sch.ToBytes();
            LgHeader headerTest = new LgHeader();
            headerTest.Parse(arrayHeader);
            LgBindings bindingsTest = new LgBindings();
            bindingsTest.Parse(arrayBindings);
            LgSch schTest = new LgSch();
            schTest.Parse(arraySch);

            if (ScriptMachine.ShowBreakDialog())
            {
                // Stop, write and run are stacked into one container in that order, with
                // IgnoreStackErrors off and SeparateProgress on.
                ScriptContainer script = new ScriptContainer();
                script.IgnoreStackErrors = false;
                script.SeparateProgress = true;
                script.Signature = 0x4D;
                script.Stack.Add(RequestManager.CommScripts.StopLg());
                script.Stack.Add(RequestManager.CommScripts.WriteLg());
                script.Stack.Add(RequestManager.CommScripts.RunLg());
                ScriptMachine.Queue(script);
                // After writing, the scheme is read back and the three children are refilled, the
                // same sequence as Read.
                ScriptMachine.Queue(RequestManager.CommScripts.ReadLg());
                ScriptMachine.Queue(new ScriptMethod(
                    (scriptM, result) =>
                    {
                        this.Invoke((MethodInvoker)(() =>
                        {
                            this.ctlLgSchEditor.Refill();
                            this.ctlLgRouter.Refill();
                            this.ctlLgSchVisual.Refill();
                        }));
                        return true;
                    }));
            }
        }
        #endregion
    }
}
