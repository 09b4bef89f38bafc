/*
 * Internal bit codes for logic block input groups, one bit per member from 0x1 up to 0x200000, so
 * members can be combined with bitwise OR. Names and values match LgInTypes, which also has None =
 * 0. Without a Flags attribute, ToString prints a combination such as INPUT_01_16 | MDV_1 = 0x11
 * as 17.
 */
using CommClassLib.Containers;
using CommClassLib.Utils;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    enum LgInputTypes
    {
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
}
