using System;
using CommClassLib.Utils;


namespace CommClassLib.RequestManager
{
    /// <summary>
    /// Values are implicit from 0, so inserting a member renumbers all later codes. Append new
    /// codes at the end if the numbers are stored or sent.
    /// </summary>
    public enum CommSignature : int
    {
        UNKNOWN = 0,
        WAIT,

        //Запросы из Dev
        //----------------------------------------------------------------
        DEV_INFO_READ,      //чтение перечня блоков
        DEV_HARDVER_READ,   //чтение версии железа
        DEV_STRUCTVER_READ, //чтение версии структуры
        DEV_FWVER_READ,     //чтение версии ПО прибора

        DEV_STATES_READ, //чтение нескольких состояний 
        

        DEV_CONTEXT_READ,   //чтение состояния
        DEV_CONTEXTS_READ,  //чтение множественного состояния
        
        DEV_ADV_STATE_READ, //чтение расширенного состояния

        DEV_ADV_STATES_READ,//чтение совокупности расш. состояний

        DEV_EXT_STATE_READ,
        DEV_EXT_STATES_READ,

        DEV_INDILIST_READ,  //чтение набора индикаторов
        DEV_COMCONTEXT_READ,//чтение состояния коммуникаций

        DEV_SETTINGS_READ,  //Чтение настроек прибора

        DEV_PROPERTIES_READ_ALL, //Чтение свойств прибора
        //----------------------------------------------------------------


        //Запросы в Dev
        //----------------------------------------------------------------
        DEV_SETTINGS_WRITE, //Запись настроек прибора

        DEV_HWRP_READ_ALL,  //Чтение параметров блоков
        DEV_HWRP_WRITE,     //Запись параметров блоков (Redefine)
        
        DEV_IEC61850_WRITE, //Запись параметров данных GOSE MMS и FTP

        DEV_IEC101_READ_ALL,

        DEV_SESSION_READ,   //Запрос состояния сессии
        DEV_EVENTS_READ,    //Запрос журнала событий

        DEV_FPA_SCREENINFO_READ,    //Запрос состояния модуля локальной панели

        DEV_TEST_EVENT, //тестовое событие
        //----------------------------------------------------------------

        //Тестовые
        //----------------------------------------------------------------
        /*ремотный запуск на тест*/
        DEV_APK_CHECK,  //проверка на включение АПК в приборе

        DEV_COMMMX_READ, //чтение маски коммуникаий
        DEV_COMMMX_WRITE,    //запись маски коммуникаций
         //----------------------------------------------------------------

        //Системные запросы в устройстве
        //----------------------------------------------------------------
        DEV_BLANK_WRITE,
        DEV_BLANK_ERASE,

        DEV_WORK_ON,
        DEV_WORK_OFF,

        DEV_TIME_READ,  //чтение установленого в приборе времени
        DEV_TIME_WRITE, //установка времени в приборе

        DEV_SPEC_READ,  //чтение специального состояния
        DEV_SPEC_LOCK,  //захват блокировки
        DEV_SPEC_UNLOCK,//снятия блокировки
        DEV_SPEC_RESET, //сброс состояния работы
        DEV_SPEC_MSTRRESET,//сброс состояния работы - глобальный сброс

        DEV_PLIS_READ,


        DEV_LOG_READ,   //чтение журнала активности прибора

        DEV_PASSWORD_WRITE,   //запись пароля в устройство
        DEV_PASSWORD_CHECK,   //проверка пароля в устройстве
        DEV_PASSWORD_CHANGE,  //смена пароля в устройстве
        DEV_PASSWORD_RESET,   //сброс пароля в устройстве

        DEV_PASSPORT_READ,
        DEV_PASSPORT_WRITE,

        DEV_TEST,
        DEV_TEST_WRITE,
        DEV_TEST_START, //Запустить тестирование ремотно
        DEV_TESTS_START,
        DEV_TEST_STOP,
        DEV_TESTS_STOP,
        DEV_TEST_MODE,
        //----------------------------------------------------------------

        //Прошивка
        //----------------------------------------------------------------
        DEV_FW_INFO_READ,       //Читаем заголовок прошиваемой части
        DEV_FW_VER_READ,       //Читаем заголовок прошиваемой части
        DEV_FW_INFO_ERASE,      //Устанавливаем текущий активный раздел FpgaOdd(удаляем есть был)
        DEV_FW_FULL_ERASE,      //Удаляем все что можно
        DEV_FW_INFO_WRITE,      //Запись заголовка прошивки
        DEV_FW_HEADER_ERASE,    //Стираем раздел для заголовка прошивки
        DEV_FW_HEADER_WRITE,    //Запись заголовка прошивки
        DEV_FW_DATA_ERASE,      //Очистка секторов для прошивки
        DEV_FW_DATA_WRITE,      //Запись прошивки
        DEV_FW_VERIFY,      //Проверка прошивки
        DEV_FW_STRVERIFY,   //Проверка структуры в прошивке
        DEV_FW_UPDATE,      //Обновление прошивки -> Перенос части прошивки во флэш-образ: Блок за блоком
        DEV_FW_LAUNCH,      //Отправка запроса на запуск прошивки
        DEV_FW_WAITERASE,   //Ожидание завершения стирания
        //----------------------------------------------------------------


        //Коммуникационные запросы (создание сессии)
        //----------------------------------------------------------------
        OPEN_SESSION,
        CLOSE_SESSION,
        REBOOT_SESSION, //Перезагрузить устройство. Используется в Firm, Test

        REQUESTMANAGER_INIT,
        REQUESTMANAGER_DEINIT,
        //----------------------------------------------------------------  

        // PPU extended commands
        REMOTE_TX_START,

        //Test task
        LOOPTEST_RUN,

        //LogicGraph commands
        LG_READ,
        LG_WRITE,
        LG_RUN,
        LG_STOP,

        //Oscillogram commands
        OSC_READ
    }

    /// <summary>
    /// Addr and Port apply to network connection types.
    /// </summary>
    public struct ConnectionInfo
    {
        public t_lolevel_connection_type Type;
        public string Addr;
        public int Port;
    }
}
