/*
 * Formats a byte array as text, and converts between the IP bytes held in Settings and an
 * IPAddress on every get and set.
 */
using System.Windows.Forms;
using CommClassLib.Utils;

namespace CommClassLib.Device
{
    public partial class Device_t
    {
        /// <summary>
        /// Методы парса-расплавки утилит
        /// </summary>
        #region Методы парса-расплавки утилит
        public partial class ETH_Comm_Settings_nt : UtilitySettings_nt
        {
            // Отладка - вывод"MAC-адрес"

            private string Bytes_To_String(byte[] bytes_Input)
            {
                string MAC_Addr = ""; // Переменная МАК-адреса устройства
                // Each byte is written in decimal, padded to two digits and followed by a colon.
                // So {5} gives "05:", {10, 255} gives "10:255:", and an empty array gives an empty
                // string.
                for (int i = 0; i <= bytes_Input.GetUpperBound(0); i++)
                {
                    int bytes_Current_id = int.Parse(bytes_Input[i].ToString());
                    MAC_Addr += bytes_Current_id.ToString().PadLeft(2, '0');

                    MAC_Addr += ":";
                }
                return MAC_Addr;
            }

            public t_eth_comm_settings_nt Settings; // Для пользования структурой

            // System.Net.IPAddress
            public System.Net.IPAddress IPv4_Addr
            {
                get => new System.Net.IPAddress(Settings.ip);
                set => Settings.ip = value.GetAddressBytes();
            }
        }

        #endregion
    }
}
