namespace CommClassLib.Device.Controller_61850
{
    /// <summary>
    /// Параметры паспорта. Порядок таков, как он указан в .xml файле
    /// </summary>
    public enum PassportFields
    {
        /// <summary>
        /// The order must follow the XML field order, so insert new fields before
        /// PASSPORT_FIELDS_MAX only.
        /// </summary>
        NUMBER = 0,
        DATE_PRODUCTION, 
        DATE_ENTER_OPERATION,
        PACKAGING,
        MANUFACTURER,
        DEV_FUNCTIONS, 
        DEPLOYMENT_PLACE,
        INTERFACES,
        FW_VERSION_UPDATE_DATE,
        DATE_SETTINGS_UPDATE, 

        /// <summary>
        /// Count sentinel, not a field: it equals the number of fields above, here 10.
        /// </summary>
        PASSPORT_FIELDS_MAX,
    };


}
