namespace CommClassLib.SchEditor
{
    /// <summary>
    /// Структура-описатель для команды
    /// </summary>
    public struct CmdDescrStruct
    {
        public byte   NumCmd;       //номер команды
        public byte   NumMod;       //номер модуля
        public byte   ntwrkPrefixMod; //префикс сетевого адреса на модуле
        public string Name;         //Имя команды
        public byte[] Describer;    //описатель команды
    }
}
