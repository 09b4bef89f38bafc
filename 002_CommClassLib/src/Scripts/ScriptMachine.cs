/*
 * Runs queued Script objects one at a time on a single background thread and exposes the running
 * script's text and progress as its own. Queue inserts into the observable _Stack under _StackLock
 * and calls Run, which starts the worker only while Working is false. Process takes the script at
 * index 0, calls it, and removes it only afterwards, so the running script stays in Stack until it
 * ends. Whenever ExecutableScript changes, handlers move the Text and Progress subscriptions from
 * the old script to the new one. The start and finish events of scripts in Stack are forwarded as
 * ScriptStarted and ScriptFinished.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using System.Windows.Forms;

using CommClassLib.Utils;

namespace CommClassLib.Scripts
{
    public class ScriptMachine
    {
        #region Текст
        // текстовое описание выполняемого процесса
        protected string _Text = "...";
        public string Text
        {
            get { return _Text; }
            protected set
            {
                string prev = _Text;
                string next = value;
                // Values listed in TextFilter are dropped and the previous text stays; the
                // Instance getter adds one such entry. An equal value raises no event either.
                if (prev != next && !TextFilter.Contains(next))
                {
                    _Text = next;
                    OnTextChanged(prev, next);
                }
            }
        }

        // значения описания операции которые не должны попадать в статус
        public List<string> TextFilter { get; protected set; }

        // Событие изменения текстового описания процесса
        public event ChangedEventHandler<string> TextChanged;
        protected virtual void OnTextChanged(string o, string n)
        {
            // Often raised on the worker thread, because Process sets ExecutableScript there and
            // the running script reports from inside Call, so handlers run on that thread and not
            // on the UI thread.
            if (TextChanged != null)
            {
                TextChanged(this, new ChangedEventArgs<string>(o, n));
            }
        }

        // Изменение текущего текстового описания процесса
        protected void ExecutableScriptChanged_ChangeText(object sender, ChangedEventArgs<Script> e)
        {
            if (e.Old != null)
            {
                // Unsubscribing from the old script keeps a replaced script from changing Text
                // later.
                e.Old.TextChanged -= ExecutableScriptTextChanged_ChangeText;
            }
            if (e.New != null)
            {
                Text = e.New.Text;
                e.New.TextChanged += ExecutableScriptTextChanged_ChangeText;
            }
            else
            {
                // With no script running, the text falls back to the same placeholder as the
                // initial value.
                Text = "...";
            }
        }
        // Изменение текущего текстового описания процесса
        protected void ExecutableScriptTextChanged_ChangeText(object sender, ChangedEventArgs<string> e)
        {
            Text = e.New;
        }
        #endregion

        #region Прогресс

        private float _Progress = 0;
        // Процент выполнения
        public float Progress
        {
            get { return _Progress; }
            protected set
            {
                float next = value;
                float prev = _Progress;
                // Equal values raise no event, e.g. when the same percentage is reported twice.
                if (prev != next)
                {
                    _Progress = next;
                    OnProgressChanged(prev, next);
                }
            }
        }

        // Событие изменения значения Progress
        protected virtual void OnProgressChanged(float o, float n)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ChangedEventArgs<float>(o, n));
            }
        }
        public event ChangedEventHandler<float> ProgressChanged;

        // Смена процесса
        protected void ExecutableScriptChanged_ChangeProgress(object sender, ChangedEventArgs<Script> e)
        {
            if (e.Old != null)
            {
                e.Old.ProgressChanged -= ExecutableScriptProgressChanged_ChangeProgress;
            }
            if (e.New != null)
            {
                Progress = e.New.Progress;
                e.New.ProgressChanged += ExecutableScriptProgressChanged_ChangeProgress;
            }
            else
            {
                // Progress returns to 0 once the machine has no current script.
                Progress = 0;
            }
        }
        // Выполение шага
        protected void ExecutableScriptProgressChanged_ChangeProgress(object sender, ChangedEventArgs<float> e)
        {
            Progress = e.New;
        }
        #endregion

        #region Текущий выполняемый процесс

        protected Script _ExecutableScript;
        // Текущий выполняемый процесс
        public Script ExecutableScript
        {
            get { return _ExecutableScript; }
            protected set
            {
                Script next = value;
                Script prev = _ExecutableScript;
                if (next != prev)
                {
                    _ExecutableScript = value;
                    // Raised only on a real change; assigning the same script again does nothing.
                    OnExecutableScriptChanged(prev, next);
                }
            }
        }

        // Event ExecutableScriptChanged
        public event ChangedEventHandler<Script> ExecutableScriptChanged;
        // Event Invoke ExecutableScriptChanged
        protected void OnExecutableScriptChanged(Script o, Script n)
        {
            ChangedEventArgs<Script> args = new ChangedEventArgs<Script>(o, n);
            if (ExecutableScriptChanged != null)
            {
                ExecutableScriptChanged(this, args);
            }
        }

        // Event ExecutableScriptStarted
        public event ValueEventHandler<Script> ExecutableScriptStarted;
        // Event Invoke ExecutableScriptStarted
        protected void OnExecutableScriptStarted(Script op)
        {
            ValueEventArgs<Script> args = new ValueEventArgs<Script>(op);
            if (ExecutableScriptStarted != null)
            {
                ExecutableScriptStarted(this, args);
            }
        }

        // Event ExecutableScriptFinished
        public event ValueEventHandler<Script> ExecutableScriptFinished;
        // Event Invoke ExecutableScriptFinished
        protected void OnExecutableScriptFinished(Script op)
        {
            ValueEventArgs<Script> args = new ValueEventArgs<Script>(op);
            if (ExecutableScriptFinished != null)
            {
                ExecutableScriptFinished(this, args);
            }
        }
        #endregion

        #region Очередь выполняемых процессов

        /// <summary>
        /// _Stack is the writable list and Stack is the same object seen through its interface.
        /// Every write goes through _StackLock; reads through Stack, such as Count, do not take it.
        /// </summary>
        protected Utils.Observable.ObservableList<Script> _Stack;
        private readonly object _StackLock = new object();
        // Очередь выполняемых процессов (Observable)
        public Utils.Observable.IObservableList<Script> Stack { get; protected set; }
        #region Очередь выполняемых процессов - Проброс событий дочерних скриптов
        public event ScriptResultHandler ScriptStarted;
        private void OnScriptStarted(object sender, ScriptResultArgs e)
        {
            if (ScriptStarted != null)
            {
                ScriptStarted(this, e);
            }
        }
        public event ScriptResultHandler ScriptFinished;
        private void OnScriptFinished(object sender, ScriptResultArgs e)
        {
            if (ScriptFinished != null)
            {
                ScriptFinished(this, e);
            }
        }
        private void Stack_Added(object sender, Utils.Observable.ObservableArgs<int, Script> e)
        {
            Script newScript = e.New;
            // Subscriptions are made when a script enters the list and dropped in Stack_Removed,
            // so events are forwarded only for scripts in the list.
            newScript.Started += OnScriptStarted;
            newScript.Finished += OnScriptFinished;
            // A ScriptContainer also reports its inner scripts, and those reports go out through
            // the same two events.
            if (newScript is ScriptContainer)
            {
                ScriptContainer newScriptContainer = (ScriptContainer)e.New;
                newScriptContainer.ScriptStarted += OnScriptStarted;
                newScriptContainer.ScriptFinished += OnScriptFinished;
            }
        }
        private void Stack_Removed(object sender, Utils.Observable.ObservableArgs<int, Script> e)
        {
            Script oldScript = e.Old;
            oldScript.Started -= OnScriptStarted;
            oldScript.Finished -= OnScriptFinished;
            if (oldScript is ScriptContainer)
            {
                ScriptContainer oldScriptContainer = (ScriptContainer)e.Old;
                oldScriptContainer.ScriptStarted -= OnScriptStarted;
                oldScriptContainer.ScriptFinished -= OnScriptFinished;
            }
        }
        #endregion
        #endregion

        #region Хрень для singleton
        static ScriptMachine _Instance;

        // Конструктор
        private ScriptMachine()
        {
            _Stack = new Utils.Observable.ObservableList<Script>();
            Stack = _Stack;
            Stack.Added += Stack_Added;
            Stack.Removed += Stack_Removed;
            TextFilter = new List<String>();
            // Handlers run in subscription order, so on each change Text is updated before
            // Progress.
            ExecutableScriptChanged += ExecutableScriptChanged_ChangeText;
            ExecutableScriptChanged += ExecutableScriptChanged_ChangeProgress;
        }
        #endregion

        // Instance
        public static ScriptMachine Instance
        {
            get
            {
                // The first access creates the machine and adds its filter entry; later accesses
                // return the same object.
                if (_Instance == null)
                {
                    _Instance = new ScriptMachine();
                    _Instance.TextFilter.Add("Ожидание...");
                }
                return _Instance;
            }
        }

        // В очередь
        public void Queue(Script operation)
        {
            // Appends at the end, so scripts run in the order they were queued.
            Queue(operation, Stack.Count);
        }
        // В очередь по индексу
        public void Queue(Script operation, int index)
        {
            lock (_StackLock)
            {
                _Stack.Insert(index, operation);
                Run();
            }
        }

        // Исполнить
        public void Execute(Script operation)
        {
            // Index 0 makes this the next script to run, not an interruption. For example, [A
            // running, B] becomes [C, A, B]; A finishes and is removed by reference, and C runs
            // next.
            Queue(operation, 0);
        }

        // Дождаться окончания выполнения текущей операции
        public void WaitExc()
        {
            // Polls every 50 ms and blocks the calling thread. It returns only after Process has
            // cleared both Working and ExecutableScript.
            while (Working || ExecutableScript != null)
            {
                Thread.Sleep(50);
            }
        }

        // Прервать все операции выполнения
        public void Break()
        {
            if (Working)
            {
                lock (_StackLock)
                {
                    // Emptying the list first means that once the current script returns, Process
                    // finds nothing left and goes idle.
                    _Stack.Clear();
                }
                if (ExecutableScript != null)
                {
                    ExecutableScript.Abort();
                }
            }
        }

        // Диалог - завершить все операции
        // true - продолжать
        // false - откат
        public bool ShowBreakDialog()
        {
            bool result = false;
            // With nothing queued there is nothing to interrupt, and the answer is true without a
            // dialog.
            if (Stack.Count > 0)
            {
                DialogResult dialogResult = DialogResult.Yes;
                // When CommonUtils.DevModeIsOn is true, no question is asked and the answer counts
                // as Yes.
                if (!CommonUtils.DevModeIsOn)
                {
                    Script current = ExecutableScript;
                    // Names the running script's text, or the machine's own Text when no script is
                    // set yet.
                    string query = "В данный момент выполняется операция ''" + (current != null ? current.Text : Text) + "''. Прервать её?";
                    dialogResult = MessageBox.Show(query, "Предупреждение", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (dialogResult == DialogResult.Yes)
                {
                    Break();
                    result = true;
                }
            }
            else
            {
                result = true;
            }
            // false only when the user answers No.
            return result;
        }


        // выполняются ли операции
        public bool Working { get; protected set; }

        // поток выполнения операций
        protected Thread Thread;

        // Запуск исполняющегося потока
        protected void Run()
        {
            if (!Working)
            {
                // Working is set before the thread starts, so a second Queue call made before
                // Process begins does not start another thread.
                Working = true;
                Thread = new Thread(new ThreadStart(Process));
                Thread.Name = "ScriptMachineThread";
                // A background thread does not keep the process alive when the application exits.
                Thread.IsBackground = true;
                Thread.Priority = ThreadPriority.Highest;
                Thread.Start();
            }
        }

        // Выполнение операций
        protected void Process()
        {
            while (true)
            {
                Script next = null;
                lock (_StackLock)
                {
                    if (_Stack.Count > 0)
                    {
                        // The script is only read here; it stays in the list while it runs and is
                        // removed after Call returns.
                        next = _Stack[0];
                    }
                }
                if (next == null)
                {
                    // Working and ExecutableScript are cleared together under the lock that Queue
                    // holds, so a script queued meanwhile is still run, and a thread started after
                    // it finds both cleared.
                    Script last = null;
                    bool idle = false;
                    lock (_StackLock)
                    {
                        if (_Stack.Count == 0)
                        {
                            last = _ExecutableScript;
                            _ExecutableScript = null;
                            Working = false;
                            idle = true;
                        }
                    }
                    if (idle)
                    {
                        // The change is announced outside the lock and after Working is cleared:
                        // a handler that waits on a UI thread holds up neither Queue nor a later
                        // script.
                        if (last != null)
                            OnExecutableScriptChanged(last, null);
                        return;
                    }
                    // A script was queued between the two locked checks, so the loop goes round
                    // again and runs it.
                    continue;
                }
                // Setting the property raises ExecutableScriptChanged on this thread, which moves
                // the Text and Progress subscriptions to the new script.
                ExecutableScript = next;
                OnExecutableScriptStarted(ExecutableScript);
                // Call runs synchronously here, so the next script starts only after it returns.
                ExecutableScript.Call();
                OnExecutableScriptFinished(ExecutableScript);
                lock (_StackLock)
                {
                    // Removal is by reference, so scripts inserted ahead of this one while it ran
                    // keep their places.
                    _Stack.Remove(ExecutableScript);
                }
            }
        }
    }
}
