using System;
using System.Threading;
using System.Linq;
using CommClassLib.Utils;
using System.Timers;
using CommClassLib.Utils.Observable;

namespace CommClassLib.Scripts
{
    #region Аргументы события по завершению выполнения скрипта

    /// <summary>
    /// Result of a single run. It starts as failure with an empty information array, and Process
    /// must set Success itself.
    /// </summary>
    public class ScriptResultArgs : ValueEventArgs<Script>
    {
        public bool Success
        {
            get;
            set;
        }
        public object[] Information
        {
            get;
            set;
        }

        public ScriptResultArgs(Script script)
            : base(script)
        {
            Success = false;
            Information = new object[0];
        }
    }
    #endregion

    /// <summary>
    /// Base for a unit of work run on a dedicated thread, with repeats, pause and resume, abort,
    /// progress and elapsed time. Subclasses implement Process and must call Construct for the
    /// elapsed-time timer.
    /// </summary>
    public abstract class Script
    {
        public delegate Boolean PreLaunchCheckCb(Script s);

        protected Script()
        {
        }

        #region Основные свойства

        /// <summary>
        /// Подпись скрипта, по которой можно идентифицировать
        /// класс или экземпляр скрипта.
        /// </summary>
        public UInt32 Signature
        {
            get;
            set;
        }
        //
        object[] _Arguments;
        /// <summary>
        /// Аргументы для вызова скрипта.
        /// </summary>
        /// <exception cref="System.Exception">
        /// Во время выполнения скрипта его аргументы
        /// изменять запрещено посредством свойства.
        /// </exception>
        public object[] Arguments
        {
            get { return _Arguments; }
            set
            {
                // Arguments can change in any state except Process, including Paused.
                if(Status != ScriptStatus.Process)
                {
                    _Arguments = value;
                }
                else
                {
                    throw new Exception("Изменение аргументов невозможно: скрипт уже запущен.");
                }
            }
        }
        //
        /// <summary>
        /// Была использована процедура уничтожения работы скрипта.
        /// </summary>
        public Boolean Aborted
        {
            get
            {
                return (ScriptStatus.Aborted == Status);
            }
        }
        //
        ScriptStatus _Status;
        /// <summary>
        /// Состояние скрипта.
        /// </summary>
        public ScriptStatus Status
        {
            get
            {
                return _Status;
            }
            protected set
            {
                ScriptStatus
                    o = _Status,
                    n = value;
                // StatusChanged is raised only on a real transition. The elapsed-time timer
                // depends on seeing both the Old and New values.
                if(o != n)
                {
                    _Status = n;
                    OnStatusChanged(o, n);
                }
            }
        }
        //
        public event ChangedEventHandler<ScriptStatus> StatusChanged;
        /// <summary>
        /// Вызывается после изменения состояния скрипта.
        /// </summary>
        protected virtual void OnStatusChanged(ScriptStatus o, ScriptStatus n)
        {
            if(this.StatusChanged != null)
            {
                this.StatusChanged(this, new ChangedEventArgs<ScriptStatus>(o, n));
            }
        }
        //
        int _RepeatCount = 0;
        /// <summary>
        /// Текущее количество повторений (по требованию метода Call).
        /// </summary>
        public int RepeatNum
        {
            get;
            private set;
        }
        /// <summary>
        /// Требуемое количество повторений (по требованию метода Call).
        /// </summary>
        /// <exception cref="System.Exception">
        /// Во время выполнения скрипта изменять количество повторений запрещено посредством свойства.
        /// </exception>
        public int RepeatCount
        {
            get
            {
                return _RepeatCount;
            }
            set
            {
                if(Status != ScriptStatus.Process)
                {
                    _RepeatCount = value;
                }
                else
                {
                    throw new Exception("Изменение количества повторений невозможно: скрипт уже запущен.");
                }
            }
        }
        //
        protected String _Text = "";
        /// <summary>
        /// Текст, которым сопровождается выполнение задачи скрипта.
        /// </summary>
        public String Text
        {
            get
            {
                return _Text;
            }
            set
            {
                String
                    o = _Text,
                    n = value;
                if(o != n)
                {
                    _Text = n;
                    OnTextChanged(o, n);
                }
            }
        }
        //
        public event ChangedEventHandler<String> TextChanged;
        /// <summary>
        /// Вызывается после изменения текста выполнения скрипта.
        /// </summary>
        protected virtual void OnTextChanged(String o, String n)
        {
            if(this.TextChanged != null)
            {
                this.TextChanged(this, new ChangedEventArgs<String>(o, n));
            }
        }
        //
        float _Progress = 0.0f;
        /// <summary>
        /// Прогресс выполнения скрипта.
        ///
        /// В коде внутренней реализации можно менять путем присваивания
        /// через это свойство (рекомендуется!) или поля защищенного характера доступа.
        /// </summary>
        public virtual float Progress
        {
            get
            {
                return _Progress;
            }
            protected set
            {
                float
                    n = value,
                    o = _Progress;
                // Progress is clamped to the range 0 to 100 before comparing, so an out-of-range
                // value that clamps to the current value raises no event.
                if(n <= _MinProgress)
                {
                    n = _MinProgress;
                }
                else if(n >= _MaxProgress)
                {
                    n = _MaxProgress;
                }
                if(o != n)
                {
                    _Progress = n;
                    OnProgressChanged(o, n);
                }
            }
        }
        //
        protected virtual void OnProgressChanged(float o, float n)
        {
            if(this.ProgressChanged != null)
            {
                this.ProgressChanged(this, new ChangedEventArgs<float>(o, n));
            }
        }
        //
        public event ChangedEventHandler<float> ProgressChanged;
        //
        protected static float _MinProgress = 0.0f;
        protected static float _MaxProgress = 100.0f;
        //

        public float Power
        {
            get
            {
                float
                    question = Progress,
                    result = question / TimeElapsed;

                return result;
            }
        }
        /// <summary>
        /// Время в секундах, проошедшее с начала запуска скрипта.
        /// </summary>
        public float TimeElapsed
        {
            get;
            protected set;
        }
        System.Timers.Timer TimeElapsedTimer;
        DateTime TimeElapsedTimer_PrevDateTime;
        void TimeElapsedTimer_Tick(Object sender, EventArgs e)
        {
            DateTime now = DateTime.Now;
            TimeSpan span = now - TimeElapsedTimer_PrevDateTime;
            // Only the Milliseconds component (0 to 999) of the interval is added. A gap of one
            // second or more between ticks loses its whole seconds.
            TimeElapsed += span.Milliseconds / 1000.0f;

            TimeElapsedTimer_PrevDateTime = now;
        }
        void TimeElapsedTimer_StatusChanged(Object sender, ChangedEventArgs<ScriptStatus> e)
        {
            // Resuming from Paused continues the count. Any other start into Process resets it to
            // 0.
            if(e.New == ScriptStatus.Process)
            {
                if(e.Old != ScriptStatus.Paused)
                {
                    // Обнуление времени только при запуске из состояний,
                    // отличных от приостановленного.
                    TimeElapsed = 0.0f;
                    //
                    TimeElapsedTimer_PrevDateTime = DateTime.Now;
                }

                TimeElapsedTimer.Start();
            }
            else if(e.Old == ScriptStatus.Process)
            {
                TimeElapsedTimer.Stop();
            }
        }

        /// <summary>
        /// Subscribes the elapsed-time timer to StatusChanged. Without this call TimeElapsedTimer
        /// stays null and the first status change throws.
        /// </summary>
        protected virtual void Construct()
        {
            // Таймер работает с точностью до 0.1 сек,
            // что подразумевает погрешность во времени тоже.
            TimeElapsedTimer = new System.Timers.Timer();
            TimeElapsedTimer.Interval = 100;
            TimeElapsedTimer.Elapsed += TimeElapsedTimer_Tick;

            StatusChanged += TimeElapsedTimer_StatusChanged;
        }
        #endregion
        #region Методы взаимодействия со скриптом

        /// <summary>
        /// Метод выполняет скрипт и блокируется до окончания его выполнения.
        /// </summary>
        public Boolean Call()
        {
            // Re-entry while running throws. A script that is already Aborted returns false at
            // once without raising Finished.
            if(Status != ScriptStatus.Process && Status != ScriptStatus.Paused)
            {
                ScriptResultArgs result = new ScriptResultArgs(this);

                if(! this.Aborted)
                {
                    if(OnPreLaunchChecked())
                    {
                        Status = ScriptStatus.Process;
                        OnStarted();

                        // The calling thread drops to lowest priority while it waits on Join, and
                        // the worker runs at the caller's original priority.
                        ThreadPriority prior = Thread.CurrentThread.Priority;
                        Thread.CurrentThread.Priority = ThreadPriority.Lowest;

                        // The loop runs RepeatCount + 1 attempts at most and stops early on the
                        // first success. RepeatCount = 2 allows up to 3 runs. The same result
                        // object is shared across attempts.
                        while (RepeatNum <= RepeatCount && ! Aborted) // 0 RepeatCount = 1 repeat
                        {
                            WorkThread = new System.Threading.Thread(() => Process(result));
                            WorkThread.Name = "Script [" + Signature.ToString() + "]";
                            WorkThread.IsBackground = true;
                            WorkThread.Priority = prior;
                            WorkThread.Start();

                            WorkThread.Join();

                            if(result.Success)
                            {
                                break;
                            }
                            RepeatNum++;
                        }

                        Thread.CurrentThread.Priority = prior;

                        // After an abort, WorkThread is kept and the status stays Aborted, so
                        // Finished reports failure.
                        if(! Aborted)
                        {
                            WorkThread = null;

                            Status = result.Success ? ScriptStatus.Success : ScriptStatus.Error;
                        }
                        else
                        {
                            result.Success = false;
                        }
                    }
                    else
                    {
                        // A failed pre-launch check sets Error without running Process, but
                        // Finished is still raised.
                        result.Success = false;
                        Status = ScriptStatus.Error;
                    }
                    OnFinished(result);
                    //
                    RepeatNum = 0;
                }

                return result.Success;
            }
            else
            {
                throw new Exception("Невозможно осуществить вызов: скрипт уже запущен.");
            }
        }
        /// <summary>
        /// Метод пытается запустить выполнение скрипта асинхронно,
        /// возвращая управление немедленно.
        /// </summary>
        /// <exception cref="System.Exception">
        /// При вызове метода и последующем запуске скрипта он может
        /// находиться в работе.
        /// </exception>
        public void CallAsync()
        {
            // Any exception from Call, such as the script already running, is raised on this new
            // thread and not to the caller.
            Thread thrStartCallThr = new Thread(() => Call());
            thrStartCallThr.Start();
        }

        /// <summary>
        /// Метод приостанавливает выполнение скрипта, если скрипт находится в работе.
        /// </summary>
        public void Pause()
        {
            if(Status == ScriptStatus.Process)
            {
                Status = ScriptStatus.Paused;
                // The status changes before the thread is suspended, so StatusChanged handlers run
                // while the worker is still active.
                WorkThread.Suspend();
            }
        }
        /// <summary>
        /// Метод возобновляет выполнение скрипта, если скрипт приостановлен.
        /// </summary>
        public void Resume()
        {
            if(Status == ScriptStatus.Paused)
            {
                Status = ScriptStatus.Process;
                WorkThread.Resume();
            }
        }
        /// <summary>
        /// Метод безоговорочно и в любое время уничтожает выполнение скрипта.
        /// </summary>
        public void Abort()
        {
            // An Idle script with no thread receives a Finished event on abort. It stays Aborted
            // afterwards, so later Call invocations return false.
            if(! this.Aborted)
            {
                ScriptStatus mem = Status;
                Status = ScriptStatus.Aborted;

                if(WorkThread != null)
                {
                    if(mem == ScriptStatus.Paused)
                    {
                        WorkThread.Resume();
                    }
                    WorkThread.Abort();
                    // Waits for the worker to unwind so Call's loop sees the Aborted status after
                    // Join returns.
                    WorkThread.Join();
                }
                else
                {
                    if(mem == ScriptStatus.Idle)
                    {
                        ScriptResultArgs args = new ScriptResultArgs(this);
                        OnFinished(args);
                    }
                }
            }
        }
        #endregion
        #region Внутренняя реализация
        protected Thread WorkThread;
        #endregion

        #region Обработчики событий скрипта

        protected void OnStarted()
        {
            ScriptResultArgs args = new ScriptResultArgs(this);

            if(this.Started != null)
            {
                this.Started(this, args);
            }
        }
        public event ScriptResultHandler Started;

        protected void OnFinished(ScriptResultArgs args)
        {
            // Основное.

            if(this.Finished != null)
            {
                this.Finished(this, args); // даже если выполнение уничтожено
            }

            // Дополнительное.

            if(args.Success)
            {
                if(this.SuccessFinished != null)
                {
                    SuccessFinished(this, args);
                }
            }
        }
        public event ScriptResultHandler Finished;

        public event ScriptResultHandler SuccessFinished;
        public event ScriptResultHandler UnsuccessFinished;

        public PreLaunchCheckCb PreLaunchChecked;

        protected Boolean OnPreLaunchChecked()
        {
            // With no callback the check passes.
            return PreLaunchChecked?.Invoke(this) ?? true;
        }
        #endregion

        // Ниже реализован метод, который непосредственно
        // выполняет все требуемые действия согласно скрипту.
        //
        // По окончанию выполнения он определяет значение
        // переменной успеха.
        //
        // Данный метод должен непрерывно отслеживать
        // попытки уничтожения его работы с присвоением
        // своей переменной успеха ложного значения.
        //
        // В методе рекомендуется использовать свойства:
        //   Progress (lvl 1) и Text (lvl 2), которые оповещают
        // об изменении.
        //   Метод можно запускать повторно (свойство RepeatCount).
        // Старайтесь учитывать его.
        //
        protected abstract void Process(ScriptResultArgs result);
    }
}
