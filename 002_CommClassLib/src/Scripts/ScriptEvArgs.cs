using CommClassLib.RequestManager;

namespace CommClassLib.Scripts
{
    /// <summary>
    /// Aborted comes from the user and Error from a failure, so the two stay separate.
    /// </summary>
    public enum ScriptStatus
    {
        Idle,       //Не запущен
        Process,    //Запущен
        Paused,     //Приостановлен
        Aborted,    //Прервано пользователем
        Error,      //Ошибка во время выполнения операции
        Success     //Скрипт выполнен успешно
    }

    /// <summary>
    /// Delivers the final script result.
    /// </summary>
    public delegate void ScriptResultHandler(object sender, ScriptResultArgs e);

}
