using System;

namespace CommClassLib.Scripts
{
    /// <summary>
    /// Пользовательский скрипт основанный на делегате
    /// </summary>
    public class ScriptMethod : Script
    {

        /// <summary>
        /// Тип делегата
        /// </summary>
        /// <param name="script">Скрипт</param>
        /// <param name="result">Результат</param>
        public delegate bool WorkDelegate(ScriptMethod script, ScriptResultArgs result);

        /// <summary>
        /// Обработчик - делегат
        /// </summary>
        public WorkDelegate Method { get; set; }


        /// <summary>
        /// Отрапортовать о прогрессе
        /// </summary>
        public void ProgressReport(float cur)
        {
            // Sets the value as given, with no scaling to _MaxProgress.
            this.Progress = cur;
        }

        /// <summary>
        /// Отрапортовать о прогрессе
        /// </summary>
        public void ProgressReport(float cur, float max)
        {
            // Scales cur/max to _MaxProgress. For example cur 5, max 20 and _MaxProgress 100 give
            // 25. A max of 0 gives an infinite or NaN float.
            this.Progress = cur / max * _MaxProgress;
        }

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public ScriptMethod()
        {
           Construct();
        }

        /// <summary>
        /// Конструктор со всеми необходимыми параметрами
        /// </summary>
        /// <param name="method">Обработчик</param>
        public ScriptMethod(WorkDelegate method)
            : this()
        {
            Method = method;

        }

        /// <summary>
        /// Конструктор со всеми необходимыми параметрами
        /// </summary>
        /// <param name="method">Обработчик</param>
        /// <param name="args">Аргументы для обработчика</param>
        public ScriptMethod(WorkDelegate method, object[] args)
            : this(method)
        {
            Arguments = args;
        }

        /// <summary>
        /// Выполнить скрипт
        /// </summary>
        protected override void Process(ScriptResultArgs result)
        {
            // The delegate's return value becomes the script's success flag. The delegate may also
            // fill in other fields of result.
            result.Success = Method(this, result);
        }
    }
}
