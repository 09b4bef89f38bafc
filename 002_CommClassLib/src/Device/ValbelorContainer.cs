namespace CommClassLib.Device
{
    /// <summary>
    /// Исполнительная схема из редактора схем: строка ключей каждой команды (64) каждого
    /// модуля РЛМ-С (12), как её читает CommMx.CommMxFromValbelorContainerSet.
    /// </summary>
    public class ValbelorContainer
    {
        private readonly byte[][][] sch;

        /// <param name="_sch">строки ключей: [модуль][команда]</param>
        public ValbelorContainer(byte[][][] _sch)
        {
            sch = _sch;
        }

        /// <summary>
        /// Строка ключей команды row модуля module; null, если её нет.
        /// </summary>
        public byte[] GetSch(byte row, byte module)
        {
            if (sch == null || module >= sch.Length || sch[module] == null || row >= sch[module].Length)
                return null;
            return sch[module][row];
        }
    }
}
