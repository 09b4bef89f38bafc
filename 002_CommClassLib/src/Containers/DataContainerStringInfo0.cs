using System;
using CommClassLib.Reflection;

namespace CommClassLib.Containers
{
    /// <summary>
    /// Номера полей бланка в файле контейнера (хранятся в файлах, не перенумеровывать).
    /// </summary>
    public enum enum_data_container_string_info_identity
    {
        SUBSTATION_NAME = 1,
        OHL_NAME = 2,
        WRKNGDRAFTNUMBER = 3,
        EQUIPMENTTYPE_NAME = 4,
        FACTORYNUMBER = 5,
        DATEOFISSUE = 6,
        TRANSMISSIONMEDIUM = 7,
        TRANSMISSIONBANDWITH = 8,
        RECEPTIONBANDWITH = 9,
        FIRMWAREVERSION = 10,
        PERFORMERFULLNAME_POSITION = 11,
        PERFORMERDATE = 12,
        CURATORFULLNAME_POSITION = 13,
        CURATORDATE = 14,
        CHIEFFULLNAME = 15,
        CHIEFDATE = 16,
    }

    /// <summary>
    /// Текстовые сведения бланка ввода в работу, сохраняемые вместе с настройками (.kedr2conf) и в
    /// blank.ini. Каждое поле помечено attrFieldObj, чтобы SavingSettingsClass его сохранял.
    /// </summary>
    [Serializable]
    public class DataContainerStringInfo0
    {
        [attrFieldObj(enum_data_container_string_info_identity.SUBSTATION_NAME)]
        public char[] SUBSTATION_Name = new char[0];      // Место установки

        [attrFieldObj(enum_data_container_string_info_identity.OHL_NAME)]
        public char[] OHL_Name = new char[0];      // Наименование ВЛ

        [attrFieldObj(enum_data_container_string_info_identity.WRKNGDRAFTNUMBER)]
        public char[] WrkngDraftNumber = new char[0];      // Номер рабочего проекта

        [attrFieldObj(enum_data_container_string_info_identity.EQUIPMENTTYPE_NAME)]
        public char[] EquipmentType_Name = new char[0];      // Наименование типа

        [attrFieldObj(enum_data_container_string_info_identity.FACTORYNUMBER)]
        public char[] FactoryNumber = new char[0];      // Заводской номер

        [attrFieldObj(enum_data_container_string_info_identity.DATEOFISSUE)]
        public char[] DateOfIssue = new char[0];      // Дата выпуска

        [attrFieldObj(enum_data_container_string_info_identity.TRANSMISSIONMEDIUM)]
        public char[] TransmissionMedium = new char[0];      // Среда передачи

        [attrFieldObj(enum_data_container_string_info_identity.TRANSMISSIONBANDWITH)]
        public char[] TransmissionBandwith = new char[0];      // Полоса ПРД, кГц

        [attrFieldObj(enum_data_container_string_info_identity.RECEPTIONBANDWITH)]
        public char[] ReceptionBandwith = new char[0];      // Полоса ПРМ, кГц

        [attrFieldObj(enum_data_container_string_info_identity.FIRMWAREVERSION)]
        public char[] FirmwareVersion = new char[0];      // Версия ИПО

        [attrFieldObj(enum_data_container_string_info_identity.PERFORMERFULLNAME_POSITION)]
        public char[] PerformerFullNаme_Position = new char[0];      // Бланк заполнил: ФИО, организация

        [attrFieldObj(enum_data_container_string_info_identity.PERFORMERDATE)]
        public char[] PerformerDate = new char[0];      // Дата заполнения

        [attrFieldObj(enum_data_container_string_info_identity.CURATORFULLNAME_POSITION)]
        public char[] CuratorFullNаme_Position = new char[0];      // Куратор, ФИО, должность

        [attrFieldObj(enum_data_container_string_info_identity.CURATORDATE)]
        public char[] CuratorDate = new char[0];      // Дата (куратор)

        [attrFieldObj(enum_data_container_string_info_identity.CHIEFFULLNAME)]
        public char[] ChiefFullNаme = new char[0];      // Начальник ЦСРЗА, ФИО

        [attrFieldObj(enum_data_container_string_info_identity.CHIEFDATE)]
        public char[] ChiefDate = new char[0];      // Дата (начальник)
    }
}
