/*
 * Runs a list of child scripts one after another as one script, and reports their progress, text
 * and start and finish events as its own. The base Call runs Process on a worker thread. Process
 * walks Stack by index and calls each child's blocking Call in turn. While a child runs, temporary
 * ProgressChanged handlers copy its progress and text onto the container. Scripts put into or
 * taken out of Stack are wired to, or unwired from, the forwarding of Started and Finished,
 * including events that nested containers pass on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommClassLib.Utils.Observable;
using CommClassLib.Utils;

namespace CommClassLib.Scripts
{
    public class ScriptContainer : Script
    {
        #region Свойства внутреннего характера
        /// <summary>
        /// Child that Process is running at the moment; null once Process ends. Changing it raises
        /// ExecutableScriptChanged with the old and new child.
        /// </summary>
        protected Script _ExecutableScript;
        public Script ExecutableScript
        {
            get { return _ExecutableScript; }
            protected set
            {
                Script 
                    n = value,
                    o = _ExecutableScript;
                if(n != o)
                {
                    _ExecutableScript = value;
                    OnExecutableScriptChanged(o, n);
                }
            }
        }
        /// <summary>
        /// Position of ExecutableScript in Stack, or -1 after Process finishes; Progress_Refresh
        /// uses it to count the children already done. Changing it raises no event.
        /// </summary>
        protected int _ExecutableScriptIndex;
        public int ExecutableScriptIndex
        {
            get
            {
                return _ExecutableScriptIndex;
            }
            protected set
            {
                int
                    n = value,
                    o = _ExecutableScriptIndex;
                if(n != o)
                {
                    _ExecutableScriptIndex = value;
                }
            }
        }
        public event ChangedEventHandler<Script> ExecutableScriptChanged;
        protected void OnExecutableScriptChanged(Script o, Script n)
        {
            ChangedEventArgs<Script> args = new ChangedEventArgs<Script>(o, n);
            //
            if(ExecutableScriptChanged != null)
            {
                this.ExecutableScriptChanged(this, args);
            }
        }
        #endregion

        /// <summary>
        /// When false, Process stops at the first child whose Call returns false, unless that child
        /// ended as Aborted; when true, every child is run.
        /// </summary>
        bool _IgnoreStackErrors;
        /// <summary>
        /// Настройка отвечающая за критичность ошибок, возникших во время выполнения
        /// одного или нескольких скриптов, включенных в данный объект.
        /// </summary>
        public bool IgnoreStackErrors
        {
            get
            {
                return _IgnoreStackErrors;
            }
            set
            {
                if(Status != ScriptStatus.Process)
                {
                    _IgnoreStackErrors = value;
                }
                else
                {
                    throw new Exception("Изменение параметра невозможно: скрипт уже запущен.");
                }
            }
        }
        /// <summary>
        /// Children are run in list order. The constructor attaches Added and Removed handlers, so
        /// scripts must go in and out through this list for event forwarding to match.
        /// </summary>
        public ObservableList<Script> Stack
        {
            get;
            protected set;
        }
        /// <summary>
        /// Критерий, который дает понять, что значение прогресса выполнения
        /// берется только от запущенного в данный момент скрипта, после чего
        /// сбрасывается к значению по умолчанию.
        /// </summary>
        protected bool _SeparateProgress;
        //
        public event ScriptResultHandler ScriptStarted;
        /// <summary>
        /// Re-raises a child's event with the container as sender and the child's own args
        /// unchanged.
        /// </summary>
        void OnScriptStarted(Object sender, ScriptResultArgs e)
        {
            if(ScriptStarted != null)
            {
                ScriptStarted(this, e);
            }
        }
        public event ScriptResultHandler ScriptFinished;
        void OnScriptFinished(Object sender, ScriptResultArgs e)
        {
            if(ScriptFinished != null)
            {
                ScriptFinished(this, e);
            }
        }
        /// <summary>
        /// For a child container it also subscribes to its forwarded ScriptStarted and
        /// ScriptFinished, so events from any nesting depth reach the top container.
        /// </summary>
        void Stack_Added(Object sender, ObservableArgs<Int32, Script> e)
        {
            Script script = e.New;
            script.Started += OnScriptStarted;
            script.Finished += OnScriptFinished;

            if(script is ScriptContainer)
            {
                ScriptContainer container = (ScriptContainer)e.New;
                container.ScriptStarted += OnScriptStarted;
                container.ScriptFinished += OnScriptFinished;
            }
        }
        /// <summary>
        /// Undoes exactly what Stack_Added subscribed, so a removed script no longer reports
        /// through this container.
        /// </summary>
        void Stack_Removed(Object sender, ObservableArgs<Int32, Script> e)
        {
            Script script = e.Old;
            script.Started -= OnScriptStarted;
            script.Finished -= OnScriptFinished;

            if(script is ScriptContainer)
            {
                ScriptContainer container = (ScriptContainer)e.Old;
                container.ScriptStarted -= OnScriptStarted;
                container.ScriptFinished -= OnScriptFinished;
            }
        }
        /// <summary>
        /// Hooked to the child's ProgressChanged, so the child's text is copied only when its
        /// progress changes.
        /// </summary>
        void Text_Refresh(Object sender, System.EventArgs e)
        {
            if(ExecutableScript != null)
            {
                Text = ExecutableScript.Text;
            }
            else
            {
                Text = "";
            }
        }
        public bool SeparateProgress
        {
            get { return _SeparateProgress; }
            set
            {
                bool
                    o = _SeparateProgress,
                    n = value;
                if(o != n)
                {
                    _SeparateProgress = value;
                    // Не вызываем событие, так как
                    // его смысл - обновление прогресса.
                }
            }
        }
        /// <summary>
        /// With SeparateProgress off, each child is an equal share of the whole: (index * 100 +
        /// child progress) / Stack.Count. For 4 children, index 2 at 50 gives (200 + 50) / 4 =
        /// 62.5. The Progress setter then clamps the value to 0..100.
        /// </summary>
        void Progress_Refresh(Object sender, System.EventArgs e)
        {
            if(ExecutableScript != null)
            {
                float value;

                if(! SeparateProgress)
                {
                    // Текущее - позиция в выперед сформированном списке скриптов.
                    value = (_ExecutableScriptIndex * _MaxProgress);
                    // Прибавляем значение результата работы исполняемого на данный момент скрипта.
                    //
                    // Результат расчитываем в границах того, что всего их (_MaxProgress) определено и
                    // существует (Stack.Count) в контейнере.
                    value = ((value + ExecutableScript.Progress) / Stack.Count);
                }
                else
                {
                    value = ExecutableScript.Progress;
                }
                
                Progress = value;
            }
        }

        public ScriptContainer()
            : base()
        {
            Construct();

            Stack = new ObservableList<Script>();
            Stack.Added += this.Stack_Added;
            Stack.Removed += this.Stack_Removed;
        }
        /// <summary>
        /// An empty Stack skips the loop and reports success. result_global is overwritten by each
        /// child, so when the loop is not broken, the outcome is that of the last child called.
        /// </summary>
        protected override void Process(ScriptResultArgs result)
        {
            bool result_global = true;

            // Это не foreach-structure, так как он использует итератор.
            // В данном случае нам нужно ссылаться на текущий элемент,
            // изменяя его свойства (для использования во вне).
            for (int i = 0; i < Stack.Count; i++)
            {
                // Текущая позиция указателя в этом же списке.
                ExecutableScriptIndex = i;
                // Непосредственно объект в списке.
                ExecutableScript = Stack[i];

                // Синхронизируем загрузку и текст!
                ExecutableScript.ProgressChanged += Text_Refresh;
                //
                ExecutableScript.ProgressChanged += Progress_Refresh;

                // Blocks this worker thread until the child finishes, so children never overlap;
                // the handlers are removed right after so later changes in the child do not reach
                // the container.
                result_global = ExecutableScript.Call();

                ExecutableScript.ProgressChanged -= Text_Refresh;
                //
                ExecutableScript.ProgressChanged -= Progress_Refresh;

                // Обработка.

                ScriptStatus
                    status =
                        ExecutableScript.Status;
                // An Aborted child does not stop the run; its false result stays in result_global
                // unless a later child overwrites it.
                if(! IgnoreStackErrors)
                {
                    if(status != ScriptStatus.Aborted)
                    {
                        if(! result_global)
                        {
                            // При обнаружении критической для всех ошибки - прерываем прогон.
                            break;
                        }
                    }
                }
            }

            ExecutableScriptIndex = -1;
            ExecutableScript = null;
            result.Success = result_global;
        }
    }
}
