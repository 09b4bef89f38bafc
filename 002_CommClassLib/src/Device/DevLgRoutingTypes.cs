using CommClassLib.Containers;
using CommClassLib.Utils;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    /// <summary>
    /// Тип дискретного входа - выход. Сигналы биты 0 - 15 назначения, 16 - 31 источника
    /// </summary>
    public enum LgInTypes
    {
        None = 0,
        /// <summary>
        /// Single-bit flags, so one mask can combine several blocks; the digital and HF command
        /// groups are 32 wide.
        /// </summary>
        DSR_BLOCK_IN_INPUT_01_16 = 0x00000001,
        DSR_BLOCK_IN_INPUT_17_32 = 0x00000002,
        DSR_BLOCK_IN_INPUT_33_48 = 0x00000004,
        DSR_BLOCK_IN_INPUT_49_64 = 0x00000008,

        DSR_BLOCK_IN_MDV_1 = 0x00000010,
        DSR_BLOCK_IN_MDV_2 = 0x00000020,
        DSR_BLOCK_IN_MDV_3 = 0x00000040,
        DSR_BLOCK_IN_MDV_4 = 0x00000080,

        DSR_BLOCK_IN_CCM_01_32 = 0x00000100,
        DSR_BLOCK_IN_CCM_33_64 = 0x00000200,

        DSR_BLOCK_IN_CMD_DGTL_1_1_01_32 = 0x00000400,
        DSR_BLOCK_IN_CMD_DGTL_1_1_33_64 = 0x00000800,
        DSR_BLOCK_IN_CMD_DGTL_1_2_01_32 = 0x00001000,
        DSR_BLOCK_IN_CMD_DGTL_1_2_33_64 = 0x00002000,
        DSR_BLOCK_IN_CMD_DGTL_2_1_01_32 = 0x00004000,
        DSR_BLOCK_IN_CMD_DGTL_2_1_33_64 = 0x00008000,
        DSR_BLOCK_IN_CMD_DGTL_2_2_01_32 = 0x00010000,
        DSR_BLOCK_IN_CMD_DGTL_2_2_33_64 = 0x00020000,

        DSR_BLOCK_IN_CMD_HF_1_01_32 = 0x00040000,
        DSR_BLOCK_IN_CMD_HF_1_33_64 = 0x00080000,
        DSR_BLOCK_IN_CMD_HF_2_01_32 = 0x00100000,
        DSR_BLOCK_IN_CMD_HF_2_33_64 = 0x00200000
    };
    /// <summary>
    /// Тип выхода. Сигналы биты 0 - 15 назначения, 16 - 31 источника 
    /// </summary>
    public enum LgOutTypes
    {
        None = 0,
        /// <summary>
        /// Output bit positions differ from LgInTypes, so a value of one enum cannot be read as the
        /// other.
        /// </summary>
        DSR_BLOCK_OUT_OUTPUT_1_16 = 0x00000001,/* выходы */
        DSR_BLOCK_OUT_OUTPUT_17_32 = 0x00000002,
        DSR_BLOCK_OUT_OUTPUT_33_48 = 0x00000004,
        DSR_BLOCK_OUT_OUTPUT_49_64 = 0x00000008,

        DSR_BLOCK_OUT_CCM_01_32 = 0x00000010,    /* 32-х канальный коаксиальный интерфейс DSR_LOGIC_IN_SRC_CCM */
        DSR_BLOCK_OUT_CCM_33_64 = 0x00000020,

        DSR_BLOCK_OUT_CMD_DGTL_1_1_01_32 = 0x00000040,/* Цифровая команда 1-го линия 1 */
        DSR_BLOCK_OUT_CMD_DGTL_1_1_33_64 = 0x00000080,
        DSR_BLOCK_OUT_CMD_DGTL_1_2_01_32 = 0x00000100,/* Цифровая команда 1-го линия 2 */
        DSR_BLOCK_OUT_CMD_DGTL_1_2_33_64 = 0x00000200,
        DSR_BLOCK_OUT_CMD_DGTL_2_1_01_32 = 0x00000400,/* Цифровая команда 2-го линия 1 */
        DSR_BLOCK_OUT_CMD_DGTL_2_1_33_64 = 0x00000800,
        DSR_BLOCK_OUT_CMD_DGTL_2_2_01_32 = 0x00001000,/* Цифровая команда 2-го линия 2 */
        DSR_BLOCK_OUT_CMD_DGTL_2_2_33_64 = 0x00002000,

        DSR_BLOCK_OUT_CMD_HF_1_01_32 = 0x00004000,/* Высокочастотная команда 1-го */
        DSR_BLOCK_OUT_CMD_HF_1_33_64 = 0x00008000,
        DSR_BLOCK_OUT_CMD_HF_2_01_32 = 0x00010000,/* Высокочастотная команда 2-го */
        DSR_BLOCK_OUT_CMD_HF_2_33_64 = 0x00020000,

        DSR_BLOCK_OUT_CMDLEDS_01_32 = 0x00040000,    /* команды прямого управления свечением 32-х светодиодов передней панели DSR_LOGIC_DIR_CMD */
        DSR_BLOCK_OUT_CMDLEDS_33_64 = 0x00080000,
        DSR_BLOCK_OUT_CMDLEDS_65_96 = 0x00100000

    }

    /// <summary>
    /// Тип ключа. Определяет существуют ли ключи и к какому блоку принадлежит входной и выходной сигнал
    /// </summary>
    public enum LgKeysTypes
    {
        /// <summary>
        /// Plain sequence from 0: COMMON is 1 and the others go up to MM_65_96 = 8.
        /// </summary>
        DSR_BLOCK_KEYS_NONE = 0x00000000,/*Нет ключей*/
        DSR_BLOCK_KEYS_COMMON,/*ключи входных дискретных сигналов или ключи выходных дискретных сигналов или 
							   * ключи каналов аналоговой МДВ или ключи каналов аналогового коаксила или ключи 
							   * выходных команд (284шт)*/
        DSR_BLOCK_KEYS_OUTPUT_1_32,/***Назначения****/
        DSR_BLOCK_KEYS_OUTPUT_33_64,
        DSR_BLOCK_KEYS_INPUT_1_32,/***Источники***/
        DSR_BLOCK_KEYS_INPUT_33_64,
        DSR_BLOCK_KEYS_MM_1_32,/**Матрица**/
        DSR_BLOCK_KEYS_MM_33_64,
        DSR_BLOCK_KEYS_MM_65_96,
        
        /// <summary>
        /// The NOT variants start at 0x11 and keep the same order, so each one is its plain key
        /// plus 0x10 (COMMON 1 to 0x11, MM_65_96 8 to 0x18).
        /// </summary>
        DSR_BLOCK_KEYS_NOT_COMMON = 0x00000011,
        DSR_BLOCK_KEYS_NOT_OUTPUT_1_32,/***Назначения****/
        DSR_BLOCK_KEYS_NOT_OUTPUT_33_64,
        DSR_BLOCK_KEYS_NOT_INPUT_1_32,/***Источники***/
        DSR_BLOCK_KEYS_NOT_INPUT_33_64,
        DSR_BLOCK_KEYS_NOT_MM_1_32,/**Матрица**/
        DSR_BLOCK_KEYS_NOT_MM_33_64,
        DSR_BLOCK_KEYS_NOT_MM_65_96
    }


}
