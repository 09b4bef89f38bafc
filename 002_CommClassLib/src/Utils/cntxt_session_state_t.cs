namespace CommClassLib.Utils
{
    /// <summary>
    /// Levels rise with access rights, so a comparison such as state &gt;= READWRITE depends on
    /// this order.
    /// </summary>
    public enum cntxt_session_state_t
    {
        //Порядок значений не произвольный!!!!
        //Изменять ЗАПРЕЩЕНО!!!
        t_LINK_SESSION_NONE = 0,
        t_LINK_SESSION_WAIT_4_PSSWRD = 1,
        t_LINK_SESSION_READONLY,
        t_LINK_SESSION_WRITE_SWITCHES,//Запись ключей. Для логгирования.
        t_LINK_SESSION_READWRITE,
        t_LINK_SESSION_ADMIN,
        t_LINK_SESSION_STAFF
    };
}
