/*
 * Enumerates the routing input sets for the logic, each covering 16 signals, and the routing
 * sizes. LgRoutingIn values are implicit and sequential from 0, so member order is the encoding:
 * discrete sets are 1–4, virtual sets 5–8, the first digital receiver 9–16, the second 17–24,
 * high-frequency 25–32 and matrix 33–38. Inserting or reordering a member shifts every later
 * value.
 */
using CommClassLib.Containers;
using CommClassLib.Utils;
using System.Windows.Forms;

namespace CommClassLib.Device
{
    public enum LgRoutingIn
    {
        DSR_INPUTS_SET_UNDEF,// не используется
        DSR_INPUTS_SET_DISCRETE_INPUT_1_16,//дискретные сигналы
        DSR_INPUTS_SET_DISCRETE_INPUT_17_32,
        DSR_INPUTS_SET_DISCRETE_INPUT_33_48,
        DSR_INPUTS_SET_DISCRETE_INPUT_49_64,

        DSR_INPUTS_SET_VIRTUAL_INPUT_1_16,//виртуальные дискретные сигналы
        DSR_INPUTS_SET_VIRTUAL_INPUT_17_32,
        DSR_INPUTS_SET_VIRTUAL_INPUT_33_48,
        DSR_INPUTS_SET_VIRTUAL_INPUT_49_64,

        DSR_INPUTS_SET_RX_DGTL_1_CH_1_1_16,//диагностика цифрового приемника 1-го
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32,
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48,
        DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64,
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_1_16,
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32,
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48,
        DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64,
        
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_1_16,//диагностика цифрового приемника 2-го
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32,
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48,
        DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64,
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_1_16,
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32,
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48,
        DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64,

        DSR_INPUTS_SET_RX_HF_1_1_16,//диагностика высокочастотных сигналов 1- ГО приемника
        DSR_INPUTS_SET_RX_HF_1_17_32,
        DSR_INPUTS_SET_RX_HF_1_33_48,
        DSR_INPUTS_SET_RX_HF_1_49_64,

        DSR_INPUTS_SET_RX_HF_2_1_16,//диагностика высокочастотных сигналов 2- ГО приемника
        DSR_INPUTS_SET_RX_HF_2_17_32,
        DSR_INPUTS_SET_RX_HF_2_33_48,
        DSR_INPUTS_SET_RX_HF_2_49_64,

        /// <summary>
        /// The matrix group has six sets of 16 and reaches signal 96, while every other group stops
        /// at 64.
        /// </summary>
        DSR_INPUTS_SET_MM_1_16,//матричная коммутация
        DSR_INPUTS_SET_MM_17_32,
        DSR_INPUTS_SET_MM_33_48,
        DSR_INPUTS_SET_MM_49_64,
        DSR_INPUTS_SET_MM_65_80,
        DSR_INPUTS_SET_MM_81_96

    }

    /// <summary>
    /// Implicit values: None is 0, In128 is 1 and In256 is 2.
    /// </summary>
    public enum LgRoutingConfig
    {
        None,
        In128,
        In256

   
    }

}
