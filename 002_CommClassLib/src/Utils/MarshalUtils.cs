namespace CommClassLib.Utils
{
    /// <summary>
    /// Параметры упаковки структур, передаваемых устройству и хранимых в файлах.
    /// </summary>
    public static class MarshalUtils
    {
        // Pack = 1: поля без выравнивания, как в памяти устройства
        public const int SERIALIZE_ONE_BYTE_ALIGNMENT = 1;
    }
}
