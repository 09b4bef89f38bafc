/*
 * Builds and refreshes the WinForms rows that show the live state of device blocks. The Fill entry
 * points look up a block's parsed utility states by address. They choose which utility numbers to
 * show from the block's subtype or family, and pass each entry to a private builder. Each builder
 * adds label/value pairs through SettingsHolder.LineAdd and stores a descriptor in the value
 * control's Tag. The Update methods later receive such a control together with newer state, read
 * the Tag back to pick a field or bit, and rewrite Text, BackColor, Height or a viewer's
 * Array_to_view. The CCM refresh methods and the LPA builder read the static Device_t singleton,
 * the other Update methods take their state as an argument, and the Fill entry points use the
 * Device_t they are given. A row must be built and tagged before a refresh can find it, and the
 * control class a refresh casts to must match what the builder created for that Tag.
 */
using System;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;

using CommClassLib;
using CommClassLib.Device;
using CommClassLib.UserControls;
using PelleLin.Controls;

namespace PelleLin.BlocksStateAdvansed.CommonStates
{
    /// <summary>
    /// Перенесено, чтобы не все видели, что есть старые куски.
    /// Иногда какие-то куски выполняют роль своеобразных примеров для последующих сообщений
    /// </summary>
    public static class BlockStatesAdvansed_ShowAndUpdate_Common
    {
        /// <summary>
        /// The Update methods read shared state through this singleton. The Fill methods use the
        /// Device_t passed to them.
        /// </summary>
        private static Device_t device = Device_t.Instance;
        #region Update Old
        /// <summary>
        /// Refreshes one control built by Fill_Util_SysPwrMngrManager_State. The Tag picks the
        /// field, and controls with other Tags are ignored.
        /// </summary>
        public static void UpdateSysPwrCntrlStates(Control c, Device_t.SysPwrCntrlStates_t state)
        {
            // The pattern test is also false for a null Tag, so heading rows, whose value column
            // is an untagged blank Control, pass through untouched. Because of this, the method
            // can be run over every control on a panel without checking each control first.
            if (c.Tag is Device_t.SysPwrCntrlState_Desc)
            {
                // The unbox to the enum cannot fail here, because the type test above has already
                // matched the Tag's boxed type.
                Device_t.SysPwrCntrlState_Desc switch_on = (Device_t.SysPwrCntrlState_Desc)c.Tag;
                // Both parts start at zero and are only assigned in the voltage case. The status
                // case never reads them, so their values there do not matter.
                uint v_volt__c = 0;
                uint v_volt__re = 0;

                // Only VOLTAGE_IN_MV and STATE have cases. Any other SysPwrCntrlState_Desc value
                // stored in a Tag matches nothing, and the control is left exactly as it was.
                switch (switch_on)
                {
                    case Device_t.SysPwrCntrlState_Desc.VOLTAGE_IN_MV:
                        // A control tagged VOLTAGE_IN_MV must be a Label. Any other control class
                        // carrying this Tag makes the cast throw InvalidCastException before any
                        // text is built.
                        Label l1 = (Label)c;
                        // voltage_in_mV is divided as an unsigned integer, so the quotient is
                        // truncated. For example, 999 mV gives 0 whole volts and 999 / 100 = 9
                        // tenths, which shows as "0.9В".
                        v_volt__c = state.SysCntrlPwrState.voltage_in_mV / 1000;
                        v_volt__re = state.SysCntrlPwrState.voltage_in_mV % 1000;
                        v_volt__re = v_volt__re / 100;      // десятые доли
                        // The millivolts are split into whole volts and tenths, and the tenths are
                        // truncated, not rounded. For example, 12345 mV gives 12 and 345, then 345
                        // / 100 = 3, so the label reads "12.3В". 12399 mV also shows "12.3В". A
                        // remainder under 100 mV shows as ".0".
                        l1.Text = v_volt__c.ToString() + "." + v_volt__re.ToString() + "В"; 
                        break;

                    case Device_t.SysPwrCntrlState_Desc.STATE:
                        Label l2 = (Label)c;
                        // The raw state number is cast to SysPwrState_TypeDef without a range
                        // check. A number that none of the six cases names leaves l2.Text holding
                        // whatever the previous refresh wrote, rather than clearing it.
                        switch ((Device_t.SysPwrState_TypeDef)state.SysCntrlPwrState.state)
                        {
                            case Device_t.SysPwrState_TypeDef.PWR_UNDEF:
                                l2.Text = "Статус питания не определен";
                                break;

                            case Device_t.SysPwrState_TypeDef.PWR_OK:
                                l2.Text = "Питание в порядке";
                                break;

                            case Device_t.SysPwrState_TypeDef.PWR_WARN_LOW:
                                l2.Text = "Напряжение питания снижено";
                                break;

                            case Device_t.SysPwrState_TypeDef.PWR_WARN_HIGH:
                                l2.Text = "Напряжение питания повышено";
                                break;

                            case Device_t.SysPwrState_TypeDef.PWR_FAULT_HIGH:
                                l2.Text = "Напряжение питания критически повышено";
                                break;

                            case Device_t.SysPwrState_TypeDef.PWR_FAULT_LOW:
                                l2.Text = "Напряжение питания критически понижено";
                                break;

                        }                        
                        break;
                }
            }
        }

        /// <summary>
        /// Refreshes one control from the LPA state, chosen by its Tag. The Tag decides the cast to
        /// TextBox or Label, so the control type must match it.
        /// </summary>
        public static void UpdateLpaWorkManagerStates(Control c, Device_t.LpaWorkManagerStates_t state)
        {
            // The same dispatch rule as the power refresh applies. Only a Tag of type
            // LpaWorkManagerStates_Desc is acted on, and any other Tag, including null, is passed
            // over without a change.
            if (c.Tag is Device_t.LpaWorkManagerStates_Desc)
            {
                Device_t.LpaWorkManagerStates_Desc switch_on = (Device_t.LpaWorkManagerStates_Desc)c.Tag;
                switch (switch_on)
                {
                    case Device_t.LpaWorkManagerStates_Desc.U_0:
                        // The nine measurement Tags are all expected on TextBox controls, which
                        // matches the read-only boxes Fill_Util_EnumLpaWorkManager_State creates.
                        // A Label carrying one of these Tags would make this cast throw.
                        TextBox t = (TextBox)c;
                        // U_0 is divided by 1000 as a float before it is shown. For example, a raw
                        // 12500 is displayed as "12.5". A value below 1000 shows as a fraction
                        // such as "0.75".
                        t.Text = ((float)state.LPA_Work_Manager_state.U_0 / 1000).ToString();
                        break;

                    // From here on, each field is written with its own ToString and no scaling, so
                    // the box shows the raw number the block reported. Only U_0 above is divided
                    // by 1000, and its float text takes its decimal separator from the current
                    // culture.
                    case Device_t.LpaWorkManagerStates_Desc.U_in:
                        TextBox t2 = (TextBox)c;
                        t2.Text = state.LPA_Work_Manager_state.U_in.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.U_LPA:
                        TextBox t3 = (TextBox)c;
                        t3.Text = state.LPA_Work_Manager_state.U_LPA.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.I_LPA:
                        TextBox t4 = (TextBox)c;
                        t4.Text = state.LPA_Work_Manager_state.I_LPA.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.R_LPA:
                        TextBox t5 = (TextBox)c;
                        t5.Text = state.LPA_Work_Manager_state.R_LPA.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.U_LF:
                        TextBox t6 = (TextBox)c;
                        t6.Text = state.LPA_Work_Manager_state.U_LF.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.I_LF:
                        TextBox t7 = (TextBox)c;
                        t7.Text = state.LPA_Work_Manager_state.I_LF.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.R_LF:
                        TextBox t8 = (TextBox)c;
                        t8.Text = state.LPA_Work_Manager_state.R_LF.ToString();
                        break;

                    // Freq and Tempr follow the same raw formatting. No unit is appended here,
                    // because the units live in the row captions the builder wrote, such as "F,
                    // Гц" and "T, град С°".
                    case Device_t.LpaWorkManagerStates_Desc.Freq:
                        TextBox t9 = (TextBox)c;
                        t9.Text = state.LPA_Work_Manager_state.Freq.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.Tempr:
                        TextBox t10 = (TextBox)c;
                        t10.Text = state.LPA_Work_Manager_state.Tempr.ToString();
                        break;

                    case Device_t.LpaWorkManagerStates_Desc.State:
                        // The State Tag belongs to the multi-line status Label. It is the only
                        // Label case in this switch, and its Height is managed here together with
                        // its Text.
                        Label l = (Label)c;
                        // The height is reset to the one-line base of 80 before any flags are
                        // appended. Without this reset, every refresh would keep adding 80 px on
                        // top of the previous height.
                        l.Height = 80;
                        // Each of the five known states replaces the whole text. This also
                        // discards the flag lines appended by the previous refresh, so the flag
                        // loop below starts again from a single line.
                        switch (state.LPA_Work_Manager_state.State)
                        {
                            case Device_t.lpa_state_e.LPA_OFF_AFTER_FAULT:
                                l.Text = "ЛУМ выключился после сбоя";
                                break;

                            case Device_t.lpa_state_e.LPA_TRIES_TO_TURN_ON:
                                l.Text = "ЛУМ пытается включиться";
                                break;

                            case Device_t.lpa_state_e.LPA_CHECKS_STATE_AFTER_FAULT:
                                l.Text = "ЛУМ проверяет параметры после сбоя";
                                break;

                            case Device_t.lpa_state_e.LPA_OK:
                                l.Text = "ЛУМ в порядке";
                                break;

                            case Device_t.lpa_state_e.LPA_WARN:
                                l.Text = "Предупреждение ЛУМ";
                                break;
                        }
                        // Only flag indices 2–7, 9, 10 and 12 are turned into messages. Each set
                        // flag appends one line and adds 80 px of height. For example, with flags
                        // 2 and 7 set the label holds three lines and is 240 px tall.
                        bool[] boolpa = state.LPA_Work_Manager_state.GetBoolFlags();
                        // The flags are tested one by one in index order, so the lines always
                        // appear in that order whatever combination is set. The array from
                        // GetBoolFlags must hold at least 13 entries, or reading index 12 throws
                        // IndexOutOfRangeException.
                        if (boolpa[2])
                        {
                            l.Text += "\nВысокая температура ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[3])
                        {
                            l.Text += "\nНизкое напряжение передачи ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[4])
                        {
                            l.Text += "\nЗавышено напряжение передачи ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[5])
                        {
                            l.Text += "\nНизкая нагрузка ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[6])
                        {
                            l.Text += "\nЗавышена нагрузка ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[7])
                        {
                            l.Text += "\nСработала защита";
                            l.Height += 80;
                        }
                        if (boolpa[9])
                        {
                            l.Text += "\nНизкое входное напряжение ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[10])
                        {
                            l.Text += "\nЗавышено входное напряжение ЛУМ";
                            l.Height += 80;
                        }
                        if (boolpa[12])
                        {
                            l.Text += "\nЗавышен ток ЛУМ";
                            l.Height += 80;
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Refreshes an ArrayTwoPosViewer from the input-scan state. The Tag chooses the source.
        /// FLAGS0 shows the bits of binary_indication. Any other value of the same enum is read
        /// through its integer value and selects one element of the flags array, whose bits are
        /// then spread over the cells. The control must be an ArrayTwoPosViewer, or the final cast
        /// throws.
        /// </summary>
        public static void UpdateInputStateScan(Control c, Device_t.InputStateScanStates_t state)
        {
            if (c.Tag is Device_t.InputStateScanStates_Desc)
            {
                // The FLAGS0 comparison runs first, so that value never reaches the flags branch,
                // even though its numeric value may also lie between 0 and 31.
                if ((Device_t.InputStateScanStates_Desc)c.Tag == Device_t.InputStateScanStates_Desc.FLAGS0)
                {
                    int a_size;
                    // The number of bits to show is rounded up to a whole number of bytes of the
                    // indication word: 1 byte up to 8 inputs, 2 bytes for 9–16, otherwise 4 bytes.
                    // For example, 12 inputs gives a 16-element array. Only bits 0–31 of
                    // binary_indication are ever read.
                    if (state.inputs_for_state_scan_amnt < 9)
                    {
                        a_size = 1;
                    }
                    else if (state.inputs_for_state_scan_amnt < 17)
                    {
                        a_size = 2;
                    }
                    else
                    {
                        a_size = 4;
                    }
                    // The cell count is 8, 16 or 32. For example, 3 inputs still produce 8 cells,
                    // so the viewer shows the padding bits as well, unlike the per-input rows
                    // built by Fill_Util_InputStateScan_State.
                    bool[] a = new bool[a_size * 8];
                    for (int j = 0; j < a_size * 8; j++)
                    {
                        // Cell j holds bit j of binary_indication, least significant bit first.
                        // For example, binary_indication = 5 sets cells 0 and 2 and leaves the
                        // rest clear.
                        a[j] = ((state.InputStateScan_state.binary_indication & (1 << j)) != 0);
                    }
                    ((ArrayTwoPosViewer)c).Array_to_view = a;
                }
                else if ((int)c.Tag >= 0 && (int)c.Tag < 32)
                {
                    // The Tag value is unboxed as int and used directly as the flags index.
                    // Besides being below 32, it must also be below the length of flags, or the
                    // read below throws.
                    int ii = (int)c.Tag;
                    // The array length is the marshalled byte size of the element times 8. A byte
                    // entry gives 8 cells and a ushort entry gives 16.
                    bool[] a = new bool[Marshal.SizeOf(state.InputStateScan_state.flags[ii].GetType()) * 8];
                    for (int j = 0; j < a.Length; j++)
                    {
                        // Bit j of the chosen flags element goes to cell j. For a byte element of
                        // 0x81, cells 0 and 7 are set and the six cells between are clear.
                        a[j] = (state.InputStateScan_state.flags[ii] & (1 << j)) > 0;
                    }
                    ((ArrayTwoPosViewer)c).Array_to_view = a;
                }
            }
        }

        /// <summary>
        /// Refreshes one per-input status control, of the kind Fill_Util_InputStateScan_State
        /// builds with one label per input, from the block's list of utility states. Unlike the
        /// overload above, it takes the row's descriptor as an argument instead of reading the Tag.
        /// It writes Text and BackColor instead of a bit array.
        /// </summary>
        public static void UpdateInputStateScan(Control c, Device_t.CommonDevStates states, Device_t.InputDriverStates_Desc_struct desc)
        {
            // Find returns the first InputStateScanStates_t in the list, or null. When none is
            // present, the control is left unchanged.
            object obj = states.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates x)
            {
                // This entry is matched by its type, not by UtilityNum, unlike the number-based
                // lookups in UpdateInputForSelftestStates.
                return (x is Device_t.InputStateScanStates_t);
            });
            if (obj != null)
            {
                // desc.index_i is a bit position in binary_indication. A set bit means the input
                // is receiving a signal and is shown in light green.
                if ((((Device_t.InputStateScanStates_t)obj).InputStateScan_state.binary_indication & (1 << desc.index_i)) > 0)
                {
                    c.Text = "Прием воздействия";
                    // The light-green value (185, 255, 185) is the colour used throughout this
                    // class for an active or operated state.
                    c.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                }
                else
                {
                    // A clear bit writes both the text and a white background, so a refresh undoes
                    // an earlier green highlight as well as changing the text.
                    c.Text = "Нет воздействия";
                    c.BackColor = System.Drawing.Color.White;
                }
            }
        }

        /// <summary>
        /// Rebuilds one input's fault text from up to three utility states held in the block list.
        /// These are the self-test result, the block-wide short-circuit flag and the per-input
        /// control-circuit voltage bit. desc.index_i is the zero-based input number, used both as
        /// the index into the self-test flags and as the bit position in the two bit words.
        /// </summary>
        public static void UpdateInputForSelftestStates(Control c, Device_t.CommonDevStates states, Device_t.InputDriverStates_Desc_struct desc)
        {
            // All three lookups return null when no matching utility is in the list. Only the
            // self-test entry is required; the other two checks are skipped when their entry is
            // absent.
            Device_t.InputForSelftestStates_t inp_sf = (Device_t.InputForSelftestStates_t)states.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates x)
                {
                    // The self-test entry is found by its type. The other two entries are found by
                    // UtilityNum and cast afterwards, so a missing entry simply gives null.
                    return (x is Device_t.InputForSelftestStates_t);
                });

            Device_t.InputShortCircuitStates_t inp_short = (Device_t.InputShortCircuitStates_t)states.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                {
                    // Utility number 12 is the short-circuit scan and 11 is the voltage control.
                    // The same numbers are used in FillCommonDevState and FillCCMDevState. The
                    // cast assumes the entry with that number is of the matching type.
                    return (itm.UtilityNum == 12);
                });

            Device_t.InputVolCntrlStates_t inp_vol_cntrl = (Device_t.InputVolCntrlStates_t)states.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                {
                    return (itm.UtilityNum == 11);
                });

            // Without a self-test entry nothing is written at all, even if the short-circuit or
            // voltage entries report faults. The control keeps its previous text and colour.
            if (inp_sf != null)
            {
                string txt = "";
                Color col = Color.Red;

                // desc.index_i must be a valid index into flags. Only bit 0 of the byte read there
                // takes part in the test below.
                byte a = inp_sf.InputForSelftest_state.flags[ desc.index_i ];
                // binary_err_indi is one word holding a bit per input, and it is shared by all
                // inputs of the block.
                UInt32 d = inp_sf.InputForSelftest_state.binary_err_indi;

                // A self-test failure needs both bit 0 of this input's flag byte and this input's
                // bit in binary_err_indi. Either one alone is not reported.
                if (((a & 0x01) == 1) && ((d & (1 << desc.index_i))>0))
                {
                    // The texts are concatenated, so several faults can show at once. Any fault
                    // sets the pink colour. "Исправен" with white is used only when no fault text
                    // was added.
                    txt += "Автоконтроль не пройден ";
                    col = Color.FromArgb(255, 205, 205);
                }

                // Bit 0 of the short-circuit flags is one block-wide condition, not per input.
                // When set, it is added to every input's text.
                if (inp_short != null)  if ((inp_short.InputShortCircuitScan_state.flags & 0x01) == 1)
                {
                    // Each fault text ends with a space so that a following text is separated from
                    // it. The final string can therefore end with a trailing space when any fault
                    // is present.
                    txt += "Нарушение прочности изоляции \"KORP\" ";
                    col = Color.FromArgb(255, 205, 205);
                }

                // Bit desc.index_i of inputs_vol_err_bin_indi marks this input. For example, for
                // index 3 the mask is 8.
                if (inp_vol_cntrl != null) if ((inp_vol_cntrl.InputVolCntrlScan_state.inputs_vol_err_bin_indi & (1 << desc.index_i))>0)
                {
                    txt += "Нарушение изоляции цепи управления ";
                    col = Color.FromArgb(255, 205, 205);
                }

                // The row reads as healthy only when none of the three checks added any text. An
                // empty string here means no fault was found.
                if (txt=="")
                {
                    txt = "Исправен";
                    col = Color.White;
                }

                // Text and BackColor are both written on every call that has a self-test entry, so
                // a fault that clears turns the row back to "Исправен" on white.
                c.Text = txt;
                c.BackColor = col;

            }
        }

        /// <summary>
        /// Refreshes the short-circuit flag viewer. Only the FLAGS Tag is handled, and a control
        /// carrying it must be an ArrayTwoPosViewer.
        /// </summary>
        public static void UpdateInputShortCircuitStates(Control c, Device_t.InputShortCircuitStates_t state)
        {
            if (c.Tag is Device_t.InputShortCircuitStates_Desc)
            {
                if ((Device_t.InputShortCircuitStates_Desc)c.Tag == Device_t.InputShortCircuitStates_Desc.FLAGS)
                {
                    // The length follows the marshalled size of flags, so the number of cells
                    // changes if the field type changes. For example, a byte gives 8 cells.
                    bool[] a = new bool[Marshal.SizeOf(state.InputShortCircuitScan_state.flags.GetType()) * 8];
                    for (int j = 0; j < a.Length; j++)
                    {
                        // Bit j goes to cell j. With flags = 1, only cell 0 is set, and that is
                        // the bit UpdateInputForSelftestStates and
                        // Fill_Util_InputForSelftest_State test as the block-wide insulation
                        // condition.
                        a[j] = (state.InputShortCircuitScan_state.flags & (1 << j)) > 0;
                    }
                    ((ArrayTwoPosViewer)c).Array_to_view = a; ;
                }
            }
        }

        /// <summary>
        /// Refreshes front-panel controls by Tag. Controls without an FpaIndiDriverStates_Desc Tag
        /// are ignored.
        /// </summary>
        /// <summary>
        /// Обновляет строку реле, построенную Fill_Util_EnumRelaySpiDriver_State: index_i - драйвер,
        /// index_j - бит реле в нём. Без разобранного состояния строка не меняется.
        /// </summary>
        public static void UpdateRelayDriverStates(Control c, Device_t.RelayDriverStates_t state)
        {
            // The guard runs before any cast. A null state, a state not yet parsed, or a control
            // without a relay descriptor in its Tag all make the method return without changing
            // the control.
            if (state == null || !state.isParsed || !(c.Tag is Device_t.RelayDriverStates_Desc_struct))
            {
                return;
            }
            Device_t.RelayDriverStates_Desc_struct desc = (Device_t.RelayDriverStates_Desc_struct)c.Tag;
            // Only bRelay_state and bCoil_state are handled. A descriptor with any other desc,
            // such as the relay_flags rows that FillCCMDevState builds, leaves the control
            // unchanged.
            switch (desc.desc)
            {
                case Device_t.RelayDriverStates_Desc.bRelay_state:
                    // index_i picks the driver and index_j picks the bit in element [0] of its
                    // relay state. For example, index_i 1 and index_j 2 test mask 4 on
                    // bRelay_state[1][0].
                    if ((state.Relay_driver_state.bRelay_state[desc.index_i][0] & (1 << desc.index_j)) > 0)
                    {
                        c.Text = "Сработано";
                        c.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                    }
                    else
                    {
                        c.Text = "Не сработано";
                        c.BackColor = System.Drawing.Color.White;
                    }
                    break;
                case Device_t.RelayDriverStates_Desc.bCoil_state:
                    // The coil state holds one element per driver, not a nested array. A set bit
                    // means the self-test failed, so the colours are reversed compared with the
                    // relay rows: a pale tint for a fault and LimeGreen for a healthy coil.
                    if ((state.Relay_driver_state.bCoil_state[desc.index_i] & (1 << desc.index_j)) > 0)
                    {
                        c.Text = "Автоконтроль не пройден";
                        c.BackColor = System.Drawing.Color.FromArgb(252, 238, 232);
                    }
                    else
                    {
                        c.Text = "Исправно";
                        c.BackColor = System.Drawing.Color.LimeGreen;
                    }
                    break;
            }
        }

        /// <summary>
        /// Обновляет строку LCD, построенную Fill_Util_EnumFpaLcd_State, по её описателю.
        /// </summary>
        public static void UpdateFpaLcdDriverStates(Control c, Device_t.FpaLcdDriverStates_t state)
        {
            // The same early return as in the relay refresh applies. Nothing changes unless the
            // state is parsed and the Tag is a FpaLcdDriverStates_Desc_struct.
            if (state == null || !state.isParsed || !(c.Tag is Device_t.FpaLcdDriverStates_Desc_struct))
            {
                return;
            }
            Device_t.t_fpa_lcd_state lcd = state.FPA_Lcd_driver_state;
            // Each case writes the field's own ToString, with no scaling or units. This is the
            // same text Fill_Util_EnumFpaLcd_State wrote when the row was built.
            switch (((Device_t.FpaLcdDriverStates_Desc_struct)c.Tag).desc)
            {
                case Device_t.FpaLcdDriverStates_Desc.rx_guard_pow: c.Text = lcd.rx_guard_pow.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.rx_guard_snr: c.Text = lcd.rx_guard_snr.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.tx_out_lvl: c.Text = lcd.tx_out_lvl.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_rx_guard_snr: c.Text = lcd.opp_rx_guard_snr.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_rx_guard_pow: c.Text = lcd.opp_rx_guard_pow.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_tx_out_scale: c.Text = lcd.opp_tx_out_scale.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_last_rxd_com: c.Text = lcd.opp_last_rxd_com.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_last_txd_com: c.Text = lcd.opp_last_txd_com.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_rxd_com_cnt: c.Text = lcd.opp_rxd_com_cnt.ToString(); break;
                case Device_t.FpaLcdDriverStates_Desc.opp_txd_com_cnt: c.Text = lcd.opp_txd_com_cnt.ToString(); break;
                // The debug counters are the only LCD field with an element index. That index is
                // taken from the index field stored in the row's Tag.
                case Device_t.FpaLcdDriverStates_Desc.dbg_cntr:
                    {
                        int index = ((Device_t.FpaLcdDriverStates_Desc_struct)c.Tag).index;
                        // A null array, or an index outside the array, leaves the previous text in
                        // place instead of throwing.
                        if (lcd.dbg_cntr != null && index >= 0 && index < lcd.dbg_cntr.Length)
                        {
                            c.Text = lcd.dbg_cntr[index].ToString();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Refreshes front-panel indicator controls by their FpaIndiDriverStates_Desc Tag. The
        /// command indicators go to ArrayTwoPosViewer controls as 32 cells each. The control-signal
        /// presence rows go to Labels. All values are read from the Display and Section arrays of
        /// the state that is passed in.
        /// </summary>
        public static void UpdateFpaIndiDriverStates(Control c, Device_t.FpaIndiDriverStates state)
        {
            if (c.Tag is Device_t.FpaIndiDriverStates_Desc)
            {
                Device_t.FpaIndiDriverStates_Desc desc = (Device_t.FpaIndiDriverStates_Desc)c.Tag;
                switch (desc)
                {
                    case Device_t.FpaIndiDriverStates_Desc.device_state:
                    case Device_t.FpaIndiDriverStates_Desc.com_keys:
                    case Device_t.FpaIndiDriverStates_Desc.tx_cmds:
                    case Device_t.FpaIndiDriverStates_Desc.rx_cmds:
                        { 
                            // Nothing is refreshed for these tags, so their controls keep whatever
                            // was set when they were built.
                            break;
                        }

                    // The final cast requires the control tagged disp_tx_cmds to be an
                    // ArrayTwoPosViewer, which is what Fill_Util_EnumFpaIndi_State creates for
                    // this Tag.
                    case Device_t.FpaIndiDriverStates_Desc.disp_tx_cmds:
                        { 
                            // The cell count is fixed at 32 here and in the builder, so every bit
                            // of the word is shown, whatever the panel actually uses.
                            int size = 32;
                            bool[] bools = new bool[size];
                            for (int j = 0; j < size; j++)
                            {
                                // Display[0,0,0] holds the 32 transmit command indicators. Bit j
                                // drives cell j.
                                bools[j] = ((state.Display[0, 0, 0] & (1 << j)) != 0);
                            }
                            ((ArrayTwoPosViewer)c).Array_to_view = bools;
                            break;
                        }

                    case Device_t.FpaIndiDriverStates_Desc.disp_rx_cmds:
                        {
                            int size = 32;
                            bool[] bools = new bool[size];
                            for (int j = 0; j < size; j++)
                            {
                                // Display[1,0,0] is the receive side, laid out the same way as the
                                // transmit word.
                                bools[j] = ((state.Display[1, 0, 0] & (1 << j)) != 0);
                            }
                            ((ArrayTwoPosViewer)c).Array_to_view = bools;
                            break;
                        }

                    // Each control-signal case tests a single bit and writes only Text. BackColor
                    // is never touched, so the label keeps the colour it was built with.
                    case Device_t.FpaIndiDriverStates_Desc.tx_cf1:
                        {
                            Label l = (Label)c;
                            // Bit 0 of CS is control signal 1 and bit 1 is control signal 2.
                            // Section[0,0] is the transmit side and Section[1,0] is receive.
                            if ((state.Section[0, 0].CS & 0x01)>0)
                            {
                                l.Text = "Присутствует";
                            }
                            else
                            {
                                l.Text = "Oтсутствует";
                            }

                            break;
                        }

                    case Device_t.FpaIndiDriverStates_Desc.tx_cf2:
                        {
                            Label l = (Label)c;
                            if ((state.Section[0, 0].CS & 0x02) > 0)
                            {
                                l.Text = "Присутствует";
                            }
                            else
                            {
                                l.Text = "Oтсутствует";
                            }
                            break;
                        }

                    // These are the same tests as tx_cf1 and tx_cf2, but they read Section[1, 0],
                    // the receive side.
                    case Device_t.FpaIndiDriverStates_Desc.rx_cf1:
                        {
                            Label l = (Label)c;
                            if ((state.Section[1, 0].CS & 0x01) > 0)
                            {
                                l.Text = "Присутствует";
                            }
                            else
                            {
                                l.Text = "Oтсутствует";
                            }
                            break;
                        }

                    case Device_t.FpaIndiDriverStates_Desc.rx_cf2:
                        {
                            Label l = (Label)c;
                            if ((state.Section[1, 0].CS & 0x02) > 0)    
                            {
                            l.Text = "Присутствует";
                            }
                            else
                            {
                            l.Text = "Oтсутствует";
                            }
                            break;
                        }
                }
            }
        }
        #endregion

        #region Fill New
        /// <summary>
        /// This builds the panel rows for one block from its parsed utility states. The rows added
        /// depend on the device subtype derived from the address. Nothing is added when the address
        /// has no entry in StatesDict.
        /// </summary>
        public static void FillCommonDevState(SettingsHolder _settingsHolder, Byte dev_addr, Device_t device)
        {
            // The address must already be a key in StatesDict. Otherwise the method adds no rows
            // at all, not even a heading.
            if (device.StatesDict.ContainsKey(dev_addr))
            {
                Device_t.CommonDevStates CommonStates = device.StatesDict[dev_addr];
                // The subtype is produced by GetDeviceSubTypeFromDevAdd from the address, not from
                // the utilities the block reported. That subtype decides which utility numbers are
                // drawn below.
                CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype device_subtype = Device_t.GetDeviceSubTypeFromDevAdd(dev_addr);
                switch (device_subtype)
                {
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT:    // Выбор блока по подтипу устройства
                        {
                            // Entries are handled in list order, so the sections appear in the
                            // order the utilities were reported. Utility numbers not listed for a
                            // subtype are ignored.
                            for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                            {
                                // UtilityNum is read separately for each entry. A number that
                                // appears twice in the list therefore produces its section twice.
                                Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                                switch (util_num)
                                {
                                    case 1: // PWR
                                        {
                                            // The cast assumes that the entry numbered 1 is a
                                            // SysPwrCntrlStates_t. An entry of another class with
                                            // that number throws InvalidCastException and stops
                                            // the rest of the build.
                                            Fill_Util_SysPwrMngrManager_State(_settingsHolder, (Device_t.SysPwrCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    case 9: // US
                                        {
                                            Fill_Util_InputStateScan_State(_settingsHolder, (Device_t.InputStateScanStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    // Utility 10 is drawn together with utilities 11 and 12 looked
                                    // up from the same list. Either can be null, which the fill
                                    // method accepts.
                                    case 10:    // UP
                                        {
                                            // The entry itself is the self-test state. The other
                                            // two states are searched for anywhere in the list, so
                                            // their position relative to entry 10 does not matter.
                                            Device_t.InputForSelftestStates_t inp_sf = (Device_t.InputForSelftestStates_t)CommonStates.BlockUtilityStatesLst[i];

                                            Device_t.InputShortCircuitStates_t inp_short = (Device_t.InputShortCircuitStates_t)CommonStates.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                                            {
                                                return (itm.UtilityNum == 12);
                                            });

                                            Device_t.InputVolCntrlStates_t inp_vol_cntrl = (Device_t.InputVolCntrlStates_t)CommonStates.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                                            {
                                                return (itm.UtilityNum == 11);
                                            });

                                            // The three states are passed together so that the
                                            // builder can merge their faults into one row per
                                            // input.
                                            Fill_Util_InputForSelftest_State(_settingsHolder, inp_sf, inp_short, inp_vol_cntrl);
                                            break;
                                        }
                                    // Utilities 11 and 12 also reach their own fill methods. Those
                                    // methods add nothing, so their data only appears through
                                    // utility 10.
                                    case 11:    // US_ViewS;
                                        {
                                            Fill_Util_InputVolCntrl_State(_settingsHolder, (Device_t.InputVolCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    case 12:    // US_ViewP
                                        {
                                            Fill_Util_InputShortCircuitCntrl_State(_settingsHolder, (Device_t.InputShortCircuitStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // The output subtype shows the power section and the relay driver rows. Any
                    // other utility number in its list is skipped.
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT:  // МСПТ_АП_ВОЛС (тоже, что и выше - Выбор блока по подтипу устройства)
                        {
                            for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                            {
                                Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                                switch (util_num)
                                {
                                    case 1: // PWR
                                        {
                                            Fill_Util_SysPwrMngrManager_State(_settingsHolder, (Device_t.SysPwrCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    case 4: // SPI
                                        {
                                            Fill_Util_EnumRelaySpiDriver_State(_settingsHolder, (Device_t.RelayDriverStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // LPA blocks show only the work manager section. An entry numbered 1 in their
                    // list is not drawn here.
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:
                        {
                            for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                            {
                                Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                                switch (util_num)
                                {
                                    case 27:    // LPA Work Manager
                                        {
                                            // dev_addr is passed on so that the builder can look
                                            // up the hardware version, which decides whether the
                                            // input-voltage row appears.
                                            Fill_Util_EnumLpaWorkManager_State(_settingsHolder, (Device_t.LpaWorkManagerStates_t)CommonStates.BlockUtilityStatesLst[i], dev_addr);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // Фронтальная панель
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA:
                        {
                            // Front-panel blocks get the power section, the indicator rows and the
                            // LCD values, each drawn in the order its entry appears in the list.
                            for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                            {
                                Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                                switch (util_num)
                                {
                                    case 1: // SPM Manager
                                        {
                                            Fill_Util_SysPwrMngrManager_State(_settingsHolder, (Device_t.SysPwrCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    case 16:    // FpaIndi_driver
                                        {
                                            Fill_Util_EnumFpaIndi_State(_settingsHolder, (Device_t.FpaIndiDriverStates)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                    case 22:    // fpa_lcd_driver
                                        {
                                            Fill_Util_EnumFpaLcd_State(_settingsHolder, (Device_t.FpaLcdDriverStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                            break;
                                        }
                                }
                            }
                            break;
                        }
                    // These subtypes, and any subtype not listed, show only the power section.
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_POWER_SUPPLY:
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OTHER:
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_TEST:
                    case CommClassLib.Utils.t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE:  
                    default:
                        {
                            for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                            {
                                // Only entries numbered 1 are drawn here, using the same power
                                // builder as the other subtypes.
                                if (CommonStates.BlockUtilityStatesLst[i].UtilityNum == 1) // PWR
                                {
                                    Fill_Util_SysPwrMngrManager_State(_settingsHolder, (Device_t.SysPwrCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]); 
                                }
                            }
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Shows power (1) and relay driver (4) sections only, for any subtype. Nothing is added
        /// when the address is missing from StatesDict.
        /// </summary>
        public static void FillErmDevState(SettingsHolder _settingsHolder, Byte dev_addr, Device_t device)
        {
            // The list is walked in order, so if the relay entry comes before the power entry, the
            // relay rows appear first.
            if (device.StatesDict.ContainsKey(dev_addr))
            {
                Device_t.CommonDevStates CommonStates = device.StatesDict[dev_addr];
                for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                {
                    Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                    switch (util_num)
                    {
                        case 1: // PWR
                            {
                                Fill_Util_SysPwrMngrManager_State(_settingsHolder, (Device_t.SysPwrCntrlStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                break;
                            }
                        case 4: // SPI
                            {
                                Fill_Util_EnumRelaySpiDriver_State(_settingsHolder, (Device_t.RelayDriverStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// This builds the alarm-relay and discrete-input rows from the extended state. It requires
        /// an entry in ExtStatesDict. The hardware version, when known, decides how many rows are
        /// visible.
        /// </summary>
        public static void FillCCMDevState(SettingsHolder _settingsHolder, Byte dev_addr, Device_t device)
        {
            // The method returns without adding anything when there is no extended state for the
            // address, even if StatesDict has an entry for it.
            if (device.ExtStatesDict.ContainsKey(dev_addr))
            {
                // Structure is cast to t_ccm_ext_info, so the extended state stored for this
                // address must hold that type.
                t_ccm_ext_info state = (t_ccm_ext_info)device.ExtStatesDict[dev_addr].Structure;
                // This Label is created only to read the default font. l_f, one point larger and
                // bold, is then reused for the section headings.
                Label l = new Label();
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);


                // settings stays null when GetActualSettings has no entry for the address. The
                // alarm-relay section and the input captions then take their null branches.
                BlockSettingsAbstract settings = device.GetActualSettings().TryGetValue(dev_addr, out var dev_settings) ? dev_settings : null;
                Device_t.HardwareVersion hw = null;
                // A missing entry in BlocksHardwareDict is swallowed here, and hw stays null. The
                // defaults below then apply: 4 relays and 2 inputs.
                try
                {
                    hw = device.BlocksHardwareDict[dev_addr];
                }
                catch { }

                int alarm_relays_to_view = 4;
                int binary_inputs_to_view = 2;
                bool isExtendedModification = false;
                // Hardware version 3 shows 3 inputs. Rendition 2 also shows 10 relays and the
                // extra relay and input sections further down. Any other rendition of version 3
                // shows 5 relays.
                if (hw is not null)
                {
                    if (hw.HWVersion == 3)
                    {
                        if (hw.HWRendition == 2)
                        {
                            binary_inputs_to_view = 3;
                            alarm_relays_to_view = 10;
                            isExtendedModification = true;
                        }
                        else
                        {
                            binary_inputs_to_view = 3;
                            alarm_relays_to_view = 5;
                        }
                    }
                }

                #region Сигнальные реле
                Byte[] alarm_relay_scenarios;
                // The identity selects the alarm-relay settings, with both of its further fields
                // set to -1.
                IdentityStruct ident = new(
                    Device_t.enum_ccm_settings_identity.ALARM_RELAY,
                    -1,
                    -1);
                // The comparison with true covers both a null settings object and a failed read.
                // In either case the whole alarm-relay section is skipped, heading included.
                if (settings?.TryGetSettingsBytes(ident, out alarm_relay_scenarios) == true)
                {
                    l = new Label();
                    l.Text = "Сигнальные реле";
                    l.Font = l_f;
                    // A new blank Control fills the value column of a heading row. It has no Tag,
                    // so the refresh methods pass over it.
                    _settingsHolder.LineAdd(l, new Control());

                    // One row is made for every configured scenario byte, not only for the visible
                    // count. Rows at index alarm_relays_to_view and beyond are added hidden, so
                    // positions stay aligned with relay indices.
                    for (int i = 0; i < alarm_relay_scenarios.Length; i++)
                    {
                        string scenario_name;
                        // Each configured byte is cast to alarm_relay_scenario_t only to choose
                        // the caption. The relay's operated state below comes from AlarmRelays,
                        // not from this byte.
                        switch ((Device_t.alarm_relay_scenario_t)alarm_relay_scenarios[i])
                        {
                            case Device_t.alarm_relay_scenario_t.ANY_FAULT:
                                {
                                    scenario_name = "Неисправность";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.ANY_WARNING:
                                {
                                    scenario_name = "Предупреждение";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.TX_CMD:
                                {
                                    scenario_name = "Команда ПРД";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.RX_CMD:
                                {
                                    scenario_name = "Команда ПРМ";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.ANY_CMD:
                                {
                                    scenario_name = "Команда";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.RX_DISABLE:
                                {
                                    scenario_name = "ПРМ выведен";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.ANY_INPUT:
                                {
                                    scenario_name = "Срабатывание ВХ";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.ANY_OUTPUT:
                                {
                                    scenario_name = "Срабытывание ВЫХ";
                                    break;
                                }
                            case Device_t.alarm_relay_scenario_t.OUTPUT_OR_INPUT:
                                {
                                    scenario_name = "Срабатывание ВХ/ВЫХ";
                                    break;
                                }
                            // Any byte that is not a known scenario value is shown as "Не
                            // назначено".
                            default:
                                {
                                    scenario_name = "Не назначено";
                                    break;
                                }
                        }

                        l = new Label();
                        // The caption numbers relays from 1, while the bit and the Tag index stay
                        // zero-based. For example, the row captioned "№3" reads bit 2.
                        l.Text = "Реле сигнализации №" + (i + 1).ToString() + " - " + scenario_name;
                        Label l_v = new Label();
                        // Relay i is active when bit i of AlarmRelays is set. Indices of 32 or
                        // more shift modulo 32 in C#.
                        if ((state.AlarmRelays & (1 << i)) != 0)
                        {
                            l_v.Text = "Сработано";
                            l_v.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                        }
                        else
                        {
                            l_v.Text = "Не сработано";
                            l_v.BackColor = System.Drawing.Color.White;
                        }
                        // AutoSize is turned off so that the fixed 50 by 20 size holds. This is
                        // the same value-cell size the other builders use for their status labels.
                        l_v.AutoSize = false;
                        l_v.Size = new System.Drawing.Size(50, 20);
                        l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        Device_t.RelayDriverStates_Desc_struct desc;
                        desc = new Device_t.RelayDriverStates_Desc_struct();
                        // The descriptor reuses the relay driver type with desc set to
                        // bRelay_state. UpdateCCMReleState reads only index_i from it, and index_j
                        // stays 0.
                        desc.desc = Device_t.RelayDriverStates_Desc.bRelay_state;
                        desc.index_i = i;
                        desc.index_j = 0;
                        // UpdateCCMReleState reads index_i from this Tag to pick the bit to
                        // refresh.
                        l_v.Tag = desc;
                        // Visibility is set on the object LineAdd returns. Rows at or beyond the
                        // visible count are therefore added but hidden, not left out.
                        _settingsHolder.LineAdd(l, l_v).Visible = i < alarm_relays_to_view;
                    }
                }
                #endregion

                #region Флажки дискретных входов
                // The discrete-input heading is added whatever the settings hold, unlike the
                // alarm-relay heading, which depends on readable scenario bytes.
                l = new Label();
                l.Text = "Состояние дискретных входов";
                l.Font = l_f;
                _settingsHolder.LineAdd(l, new Control());

                // The array has one entry per visible input. For example, with 3 inputs and
                // BinaryInputs = 6, entries 1 and 2 are true and entry 0 is false.
                bool[] inputs = new bool[binary_inputs_to_view];
                for (int i = 0; i < inputs.Length; i++)
                {
                    if ((state.BinaryInputs & (1 << i)) > 0)
                    {
                        inputs[i] = true;
                    }
                    else
                    {
                        inputs[i] = false;
                    }
                }

                for (int i = 0; i < inputs.Length; i++)
                {
                    // The settings for each input caption are looked up separately, using the
                    // input index i in the identity.
                    IdentityStruct ident2 = new(
                    Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT,
                    i,
                    -1);
                    // When settings is null or has no text for this input, the literal "null" is
                    // shown as the input type.
                    string that_input_type = settings?.GetStringForEnum(ident2) ?? "null";

                    l = new Label();
                    l = new Label();
                    l.Text = "Вход №" + (i + 1).ToString() + " - " + that_input_type;
                    Label l_v = new Label();
                    if (inputs[i])
                    {
                        l_v.Text = "Приём воздействия";
                        l_v.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                    }
                    else
                    {
                        l_v.Text = "Нет воздействия";
                        l_v.BackColor = System.Drawing.Color.White;
                    }
                    l_v.AutoSize = false;
                    l_v.Size = new System.Drawing.Size(50, 20);
                    l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    Device_t.RelayDriverStates_Desc_struct desc;
                    desc = new Device_t.RelayDriverStates_Desc_struct();
                    // These rows carry desc relay_flags, with index_i as the input number. The
                    // Label overload of UpdateCCMDevState uses that number as the bit in
                    // BinaryInputs.
                    desc.desc = Device_t.RelayDriverStates_Desc.relay_flags;
                    desc.index_i = i;
                    desc.index_j = 0;
                    l_v.Tag = desc;
                    // The loop stops at binary_inputs_to_view, so every row added here is visible.
                    _settingsHolder.LineAdd(l, l_v).Visible = i < binary_inputs_to_view;
                }
                #endregion

                // Only a block of hardware version 3 with rendition 2 reaches this part.
                if (isExtendedModification)
                {
                    // A label holding a single space acts as a spacer row before the extra
                    // sections.
                    l = new Label();
                    l.Text = " ";
                    l.Font = new Font(l.Font.FontFamily, l.Font.Size, FontStyle.Bold);
                    _settingsHolder.LineAdd(l, new Control());

                    // This indexes StatesDict directly, so an extended block must also have an
                    // entry there. A missing key throws KeyNotFoundException.
                    Device_t.CommonDevStates CommonStates = device.StatesDict[dev_addr];
                    // The extended part draws the relay driver rows, the input scan and the merged
                    // input self-test, using the same builders as FillCommonDevState. Entries
                    // numbered 1 are not drawn here.
                    for (int i = 0; i < CommonStates.BlockUtilityStatesLst.Count; i++)
                    {
                        Byte util_num = CommonStates.BlockUtilityStatesLst[i].UtilityNum;
                        switch (util_num)
                        {
                            case 4: // SPI
                                {
                                    Fill_Util_EnumRelaySpiDriver_State(_settingsHolder, (Device_t.RelayDriverStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                    break;
                                }
                            case 9: // US
                                {
                                    Fill_Util_InputStateScan_State(_settingsHolder, (Device_t.InputStateScanStates_t)CommonStates.BlockUtilityStatesLst[i]);
                                    break;
                                }
                            case 10:    // UP
                                {
                                    Device_t.InputForSelftestStates_t inp_sf = (Device_t.InputForSelftestStates_t)CommonStates.BlockUtilityStatesLst[i];

                                    Device_t.InputShortCircuitStates_t inp_short = (Device_t.InputShortCircuitStates_t)CommonStates.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                                    {
                                        return (itm.UtilityNum == 12);
                                    });

                                    Device_t.InputVolCntrlStates_t inp_vol_cntrl = (Device_t.InputVolCntrlStates_t)CommonStates.BlockUtilityStatesLst.Find(delegate(Device_t.UtilityStates itm)
                                    {
                                        return (itm.UtilityNum == 11);
                                    });

                                    Fill_Util_InputForSelftest_State(_settingsHolder, inp_sf, inp_short, inp_vol_cntrl);
                                    break;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This refreshes the input indicator array. The ExtStatesDict indexer throws if dev_addr
        /// has no entry. Any rendition of hardware version 3 gets 3 inputs, and otherwise 2 are
        /// shown.
        /// </summary>
        public static void UpdateCCMDevState(ArrayTwoPosViewer control, Byte dev_addr)
        {
            // This method reads the static device singleton, not a Device_t argument, and it casts
            // the extended state at once.
            t_ccm_ext_info state = (t_ccm_ext_info)device.ExtStatesDict[dev_addr].Structure;

            Device_t.HardwareVersion hw = null;
            // A missing hardware entry is swallowed here, which leaves hw null and the input count
            // at 2.
            try
            {
                hw = device.BlocksHardwareDict[dev_addr];
            }
            catch { }
            int binary_inputs_to_view = 2;
            if (hw is not null)
            {
                // The rendition is not checked here, so every version 3 block refreshes three
                // inputs. This matches the three inputs FillCCMDevState builds for both
                // renditions.
                if (hw.HWVersion == 3)
                {
                    binary_inputs_to_view = 3;
                }
            }

            // The array length sets how many cells the viewer shows, so this count has to match
            // the input count the rows were built for.
            bool[] inputs = new bool[binary_inputs_to_view];
            for (int i = 0; i < inputs.Length; i++)
            {
                if ((state.BinaryInputs & (1 << i)) > 0)
                {
                    inputs[i] = true;
                }
                else
                {
                    inputs[i] = false;
                }
            }

            // The whole array is replaced on each call rather than updating single cells.
            control.Array_to_view = inputs;
        }

        /// <summary>
        /// Refreshes one input label from bit desc.index_i of BinaryInputs. It throws if dev_addr
        /// has no entry in ExtStatesDict.
        /// </summary>
        public static void UpdateCCMDevState(Label control, Byte dev_addr, Device_t.RelayDriverStates_Desc_struct desc)
        {
            // This method uses the static singleton and casts the extended state without checking
            // the key first.
            t_ccm_ext_info state = (t_ccm_ext_info)device.ExtStatesDict[dev_addr].Structure;
            // desc.index_i is the zero-based input number. For example, index 2 tests mask 4 in
            // BinaryInputs.
            if ((state.BinaryInputs & (1 << desc.index_i)) > 0)
            {
                control.Text = "Приём воздействия";
                control.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
            }
            else
            {
                control.Text = "Нет воздействия";
                control.BackColor = System.Drawing.Color.White;
            }
        }

        /// <summary>
        /// The label is left unchanged when the address has no extended state. The Tag must be the
        /// RelayDriverStates_Desc_struct set when the row was built, or the cast throws.
        /// </summary>
        public static void UpdateCCMReleState(Label control, Byte dev_addr)
        {
            // The Tag is cast only after this key check, so a missing entry returns before the Tag
            // is ever inspected.
            if (device.ExtStatesDict.TryGetValue(dev_addr, out var dvs))
            {
                var ccmState = device.ExtStatesDict[dev_addr];

                Device_t.RelayDriverStates_Desc_struct desc = (Device_t.RelayDriverStates_Desc_struct)control.Tag;
                // Bit index_i of AlarmRelays decides the state, just as when FillCCMDevState built
                // the row. For example, the row captioned relay 3 has index 2 and tests mask 4.
                if ((((t_ccm_ext_info)ccmState.Structure).AlarmRelays & (1 << desc.index_i)) > 0)
                {
                    control.Text = "Сработано";
                    control.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                }
                else
                {
                    control.Text = "Не сработано";
                    control.BackColor = System.Drawing.Color.White;
                }
            }     
        }



        #region OLD WAY VIEW STATE

        private static void Fill_Util_InputShortCircuitCntrl_State(SettingsHolder _settingsHolder, Device_t.InputShortCircuitStates_t states)
        {
        }

        private static void Fill_Util_InputVolCntrl_State(SettingsHolder _settingsHolder, Device_t.InputVolCntrlStates_t states)
        {
        }

        /// <summary>
        /// Adds a heading and then one row per input. Each row merges the self-test, short-circuit
        /// and control-circuit faults into a single message and colour. shortCirc and volCntrl may
        /// be null and are then skipped, but selftest itself is dereferenced at once.
        /// </summary>
        private static void Fill_Util_InputForSelftest_State(SettingsHolder _settingsHolder, Device_t.InputForSelftestStates_t selftest, Device_t.InputShortCircuitStates_t shortCirc, Device_t.InputVolCntrlStates_t volCntrl)
        {
            // An unparsed self-test state adds nothing, even when the other two states hold data.
            if (selftest.isParsed)
            {
                Label l = new Label();
                l.Text = "Состояние самотестирования входов";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);

                int to_view;
                // The count of rows to show: fewer than 8 inputs shows exactly that many.
                // Otherwise it is rounded up to 8, 16 or 32. For example, 5 gives 5, 12 gives 16
                // and 20 gives 32.
                if (selftest.inputs_for_selftest_amnt < 8)
                {
                    // An amount of 0 produces the heading alone, with no input rows after it.
                    to_view = selftest.inputs_for_selftest_amnt;
                }
                else if (selftest.inputs_for_selftest_amnt < 9)
                {
                    // This branch matches only an amount of exactly 8.
                    to_view = 8;
                }
                else if (selftest.inputs_for_selftest_amnt < 17)
                {
                    to_view = 16;
                }
                else
                {
                    to_view = 32;
                }

                // The messages and colours are collected first, and the rows are added at the end.
                // This lets a later check overwrite what an earlier one set for the same input.
                string[] mess = new string[to_view];
                Color[] col = new Color[to_view];

                // Every input starts as "Исправен" on white, and only a fault check below changes
                // it.
                for (int i = 0; i < mess.Length; i++)
                {
                    mess[i] = "Исправен";
                    col[i] = Color.White;
                }

                for (int i = 0; i < mess.Length; i++)
                {
                    // The flags array must hold at least to_view entries. When the amount is
                    // rounded up, indices past the reported inputs are read too.
                    Byte a = selftest.InputForSelftest_state.flags[i];
                    UInt32 d = selftest.InputForSelftest_state.binary_err_indi;

                    // For example, for input 4 the mask is 16, and bit 0 of that input's flag byte
                    // must also be set.
                    if (((a & 0x01) == 1) && ((d & (1 << i))>0))
                    {
                        mess[i] = "Автоконтроль не пройден";
                        col[i] = Color.FromArgb(255, 205, 205);
                    }
                }

                // The order of the checks sets priority. The block-wide short-circuit flag
                // overwrites every self-test message, and the per-input voltage-control bit then
                // overwrites that for its own input. Here only one message survives per input,
                // unlike the joined text in UpdateInputForSelftestStates.
                if (shortCirc is not null) if ((shortCirc.InputShortCircuitScan_state.flags & 0x01) == 1)
                    {
                        // Every row up to to_view is marked, including any padding rows that come
                        // from the rounding.
                        for (int i = 0; i < mess.Length; i++)
                        {
                            mess[i] = "Нарушение прочности изоляции \"KORP\"";
                            col[i] = Color.FromArgb(255, 205, 205);
                        }
                    }

                if (volCntrl is not null) 
                {
                    for (int i = 0; i < mess.Length; i++)
                    {
                        // Inputs whose bit is clear keep whatever message the earlier passes left.
                        // A block-wide short-circuit fault therefore still shows on them.
                        if ((volCntrl.InputVolCntrlScan_state.inputs_vol_err_bin_indi & (1 << i))>0)
                        {
                            mess[i] = "Нарушение изоляции цепи управления";
                            col[i] = Color.FromArgb(255, 205, 205);
                        }
                    }
                }

                for (int i = 0; i < mess.Length; i++)
                {
                    Label label_n = new Label();
                    // Captions are numbered from 1, while i and the Tag index stay zero-based.
                    label_n.Text = "Вход №" + (i + 1).ToString();
                    Label label = new Label();
                    label.Text = mess[i];
                    label.AutoSize = false;
                    label.Size = new System.Drawing.Size(50, 20);
                    label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    Device_t.InputDriverStates_Desc_struct id = new();
                    // The Tag identifies this row to the refresh code by input index. Every row is
                    // tagged INPUT_VOLCNTRL_STATE, whichever check produced its text.
                    id.desc = Device_t.InputDriverStates_Desc.fault_state;
                    // index_i holds the zero-based input i. This is the same value used above as
                    // the flags index and as the bit position.
                    id.index_i = i;
                    id.index_j = 0;
                    label.Tag = id;
                    // The colour gathered above is applied only here, after all three checks have
                    // run.
                    label.BackColor = col[i];
                    _settingsHolder.LineAdd(label_n, label);
                }
            }
        }

        /// <summary>
        /// Adds a header row, a voltage row and a status row, only for a parsed state. A state
        /// value outside the enum leaves the status label empty.
        /// </summary>
        private static void Fill_Util_SysPwrMngrManager_State(SettingsHolder _settingsHolder, Device_t.SysPwrCntrlStates_t states)
        {
            // An unparsed power state adds no rows at all.
            if (states.isParsed)
            {
                Label l = new Label();
                l.Text = "Состояние питания блока";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                // The heading row gets an untagged blank Control in its value column.
                _settingsHolder.LineAdd(l, c);


                l = new Label();
                l.Text = "Напряжение питания";
                Label l_v = new Label();
                
                // The voltage value is a fixed-size bordered label. The status label below instead
                // sizes itself with AutoSize and has no border, because its text length varies.
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                UInt32 v_volt__c = states.SysCntrlPwrState.voltage_in_mV / 1000;
                UInt32 v_volt__re = states.SysCntrlPwrState.voltage_in_mV % 1000;
                v_volt__re = v_volt__re / 100;      // десятые доли
                // Same split as in UpdateSysPwrCntrlStates, so the panel built here and its later
                // refresh show the same text. 24050 mV gives "24.0В". Tenths are truncated, not
                // rounded.
                l_v.Text = v_volt__c.ToString() + "." + v_volt__re.ToString() + "В";
                _settingsHolder.LineAdd(l, l_v);

                
                l = new Label();
                l.Text = "Статус";
                l_v = new Label();
                l_v.AutoSize = true;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.None;

                // The status number is cast to SysPwrState_TypeDef and shown with the same six
                // captions as the refresh uses.
                switch ((Device_t.SysPwrState_TypeDef)states.SysCntrlPwrState.state)
                {
                    case Device_t.SysPwrState_TypeDef.PWR_UNDEF:
                        l_v.Text = "Статус питания не определен";
                        break;

                    case Device_t.SysPwrState_TypeDef.PWR_OK:
                        l_v.Text = "Питание в порядке";
                        break;

                    case Device_t.SysPwrState_TypeDef.PWR_WARN_LOW:
                        l_v.Text = "Напряжение питания снижено";
                        break;

                    case Device_t.SysPwrState_TypeDef.PWR_WARN_HIGH:
                        l_v.Text = "Напряжение питания повышено";
                        break;

                    case Device_t.SysPwrState_TypeDef.PWR_FAULT_HIGH:
                        l_v.Text = "Напряжение питания критически повышено";
                        break;

                    case Device_t.SysPwrState_TypeDef.PWR_FAULT_LOW:
                        l_v.Text = "Напряжение питания критически понижено";
                        break;

                }
                // The status row is added after the switch, so it appears even when its text
                // stayed empty.
                _settingsHolder.LineAdd(l, l_v);
            }
        }
        
        /// <summary>
        /// Adds the LPA measurement boxes and a multi-line status label. Each box is read-only and
        /// tagged with its LpaWorkManagerStates_Desc so that UpdateLpaWorkManagerStates can rewrite
        /// it. The hardware check uses the static device singleton with the given address, not the
        /// Device_t passed to FillCommonDevState.
        /// </summary>
        private static void Fill_Util_EnumLpaWorkManager_State(SettingsHolder _settingsHolder, Device_t.LpaWorkManagerStates_t states, Byte addr)
        {
            // Nothing is added for an unparsed state.
            if (states.isParsed)
            {
                Label l = new Label();
                l.Text = "Параметры ЛУМ";

                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);
                // U_o -------------------------------------------------------------------------------------------------
                Label l_l = new Label();
                l_l.Text = "U0";
                TextBox t_b = new TextBox();
                // U0 is written as the raw ToString of U_0 with no scaling, as are all the other
                // measurement boxes in this builder.
                t_b.Text = states.LPA_Work_Manager_state.U_0.ToString();
                // The Tag is how UpdateLpaWorkManagerStates finds this box on refresh. Every box
                // here needs a distinct Desc value.
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.U_0;
                // ReadOnly stops the user from editing the box, while code can still set its Text
                // on refresh.
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // U_in is shown only on hardware version 2 and up. Older blocks get no row for it,
                // so no control carries the LPA_U_INPUT Tag.
                if (device.GetHardwareVersion(addr) >= 2)
                {
                    // U_in -------------------------------------------------------------------------------------------------
                    l_l = new Label();
                    l_l.Text = "Uвх, В";
                    t_b = new TextBox();
                    t_b.Text = states.LPA_Work_Manager_state.U_in.ToString();
                    t_b.Tag = Device_t.LpaWorkManagerStates_Desc.U_in;
                    t_b.ReadOnly = true;
                    _settingsHolder.LineAdd(l_l, t_b);
                }
                // U_lpa -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Uлум, В";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.U_LPA.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.U_LPA;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // I_lpa -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Iлум, А";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.I_LPA.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.I_LPA;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // R_lpa -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Rлум, Ом";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.R_LPA.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.R_LPA;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // U_lf -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Uлф, В";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.U_LF.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.U_LF;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // I_lf -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Iлф, А";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.I_LF.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.I_LF;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // R_lf -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "Rлф, Ом";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.R_LF.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.R_LF;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // Freq -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "F, Гц";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.Freq.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.Freq;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);

                // Tempr -------------------------------------------------------------------------------------------------
                l_l = new Label();
                l_l.Text = "T, град С°";
                t_b = new TextBox();
                t_b.Text = states.LPA_Work_Manager_state.Tempr.ToString();
                t_b.Tag = Device_t.LpaWorkManagerStates_Desc.Tempr;
                t_b.ReadOnly = true;
                _settingsHolder.LineAdd(l_l, t_b);





                //-------------------------------------------------------------------------------------------------------
                l = new Label();
                l.Text = "Текущее состояние ЛУМ";

                // A new bold font, one point larger, is built for the second heading from that
                // label's default font.
                l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                c = new Control();
                _settingsHolder.LineAdd(l, c);



                l = new Label();
                l.Text = "Состояние";
                Label l_v = new Label();
                // The status label carries the State Tag, the one Label case in
                // UpdateLpaWorkManagerStates. The measurement boxes above are the TextBox cases.
                l_v.Tag = Device_t.LpaWorkManagerStates_Desc.State;
                // The base height of 80 matches the reset in UpdateLpaWorkManagerStates. The
                // top-right alignment keeps the first line in place as further lines are appended.
                l_v.Height = 80;
                l_v.TextAlign = ContentAlignment.TopRight;
                // A State value outside the five cases leaves the text empty, so the first flag
                // line appended below then follows a leading line break.
                switch (states.LPA_Work_Manager_state.State)
                {
                    case Device_t.lpa_state_e.LPA_OFF_AFTER_FAULT:
                        l_v.Text = "ЛУМ выключился после сбоя";
                        break;

                    case Device_t.lpa_state_e.LPA_TRIES_TO_TURN_ON:
                        l_v.Text = "ЛУМ пытается включиться";
                        break;

                    case Device_t.lpa_state_e.LPA_CHECKS_STATE_AFTER_FAULT:
                        l_v.Text = "ЛУМ проверяет параметры после сбоя";
                        break;

                    case Device_t.lpa_state_e.LPA_OK:
                        l_v.Text = "ЛУМ в порядке";
                        break;

                    case Device_t.lpa_state_e.LPA_WARN:
                        l_v.Text = "Предупреждение ЛУМ";
                        break;
                }
                _settingsHolder.LineAdd(l, l_v);
                // The flags are appended after LineAdd. This still shows on screen because l_v is
                // the same Label object already placed in the holder. The indices and texts must
                // stay in step with UpdateLpaWorkManagerStates, which rebuilds the same text on
                // refresh.
                bool[] boolpa = states.LPA_Work_Manager_state.GetBoolFlags();
                // Each set flag adds one line and 80 px of height, the same steps the refresh
                // takes. A freshly built label and a refreshed one therefore end up the same
                // height.
                if (boolpa[2])
                {
                    l_v.Text += "\nВысокая температура ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[3])
               {
                    l_v.Text += "\nНизкое напряжение передачи ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[4])
                {
                    l_v.Text += "\nЗавышено напряжение передачи ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[5])
                {
                    l_v.Text += "\nНизкая нагрузка ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[6])
                {
                    l_v.Text += "\nЗавышена нагрузка ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[7])
                {
                    l_v.Text += "\nСработала защита";
                    l_v.Height += 80;
                }
                if (boolpa[9])
                {
                    l_v.Text += "\nНизкое входное напряжение ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[10])
                {
                    l_v.Text += "\nЗавышено входное напряжение ЛУМ";
                    l_v.Height += 80;
                }
                if (boolpa[12])
                {
                    l_v.Text += "\nЗавышен ток ЛУМ";
                    l_v.Height += 80;
                }
            }
        }

        /// <summary>
        /// Adds one row per reported input, only for a parsed state. The heading is always added
        /// with it.
        /// </summary>
        private static void Fill_Util_InputStateScan_State(SettingsHolder _settingsHolder, Device_t.InputStateScanStates_t states)
        {
            // Nothing is added for an unparsed state.
            if (states.isParsed)
            {
                Label l = new Label();
                l.Text = "Состояние входов";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);


                l = new Label();
                l.Text = "";

                int a_size;
                // Same byte rounding as in UpdateInputStateScan. For example, 5 inputs gives 8
                // bits and 20 inputs gives 32. The array is always at least as long as
                // inputs_for_state_scan_amnt while that amount is 32 or less, so a[j] below stays
                // in range.
                if (states.inputs_for_state_scan_amnt < 9)
                {
                    a_size = 1;
                }
                else if (states.inputs_for_state_scan_amnt < 17)
                {
                    a_size = 2;
                }
                else
                {
                    a_size = 4;
                }
                bool[] a = new bool[a_size * 8];
                for (int j = 0; j < a_size * 8; j++)
                {
                    // Cell j takes bit j of binary_indication, as in the refresh overload that
                    // handles FLAGS0.
                    a[j] = ((states.InputStateScan_state.binary_indication & (1 << j)) != 0);
                }

                // One row is made per reported input. It is not one row per bit, so the padding
                // bits from the byte rounding are never shown.
                for (int j = 0; j < states.inputs_for_state_scan_amnt; j++)
                {
                    // Rows run from input 0 to inputs_for_state_scan_amnt minus 1. An amount of 0
                    // leaves only the heading.
                    Label label_n = new Label();
                    label_n.Text = "Вход №" + (j + 1).ToString();
                    Label label = new Label();
                    // Only the text is set here, not a colour, so every row is built on the
                    // default background. The green highlight comes from the block-state overload
                    // of UpdateInputStateScan on refresh.
                    label.Text = a[j] ? "Прием воздействия" : "Нет воздействия";
                    label.AutoSize = false;
                    label.Size = new System.Drawing.Size(50, 20);
                    label.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                    // The descriptor records the input index in index_i with desc set to
                    // input_state, and index_j is set to 0.
                    Device_t.InputDriverStates_Desc_struct id = new();
                    id.desc = Device_t.InputDriverStates_Desc.input_state;
                    id.index_i = j;
                    id.index_j = 0;
                    label.Tag = id;
                    _settingsHolder.LineAdd(label_n, label);
                }
            }
        }

        /// <summary>
        /// Adds the front-panel indicator section. For each of the transmit and receive services it
        /// adds a 32-cell command viewer and two control-signal rows, each tagged with its
        /// FpaIndiDriverStates_Desc. The state's flag read here is Parsed, not isParsed as in the
        /// other builders.
        /// </summary>
        private static void Fill_Util_EnumFpaIndi_State(SettingsHolder _settingsHolder, Device_t.FpaIndiDriverStates states)
        {
            // Builds the front-panel indicator rows for both transmit and receive. Every value
            // control is tagged so that UpdateFpaIndiDriverStates can refresh it later.
            if (states.Parsed)
            {
                Label l = new Label();
                l.Text = "Индикация фронтальной панели аппарата";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);



                l = new Label();
                l.Text = "Служба ПРД";
                // The service subheadings use a bold font at the default size, one point smaller
                // than the main heading.
                l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                c = new Control();
                _settingsHolder.LineAdd(l, c);

                // The same count of 32 cells is used for both services.
                int size = 32;

                l = new Label();
                l.Text = "Светодиоды команд";
                bool[] bools = new bool[size];
                for (int j = 0; j < size; j++)
                {
                    // Must match the bit mapping in UpdateFpaIndiDriverStates, because that method
                    // refreshes this viewer through its CMD_PRD_VIEW Tag.
                    bools[j] = (states.Display[0, 0, 0] & (1 << (j))) != 0;
                }
                // The viewer is built read-only (EditDisable) and AlwaysOpen, with "1" and "0" as
                // its two state captions.
                ArrayTwoPosViewer a = new ArrayTwoPosViewer(1,
                    "№",
                    TwoPosCntrl.TPC_String_Location.centerHoriz,
                    4,
                    ArrayViewerAbstract.location_types.horizontal_numeration,
                    ArrayTwoPosViewer.ArrayViewerViewType.AlwaysOpen,
                    ArrayTwoPosViewer.ArrayViewerEditType.EditDisable,
                    new string[] { "1", "0" },
                    20);
                a.Array_to_view = bools;
                // The disp_tx_cmds Tag is what UpdateFpaIndiDriverStates matches in order to
                // refresh this viewer from Display[0, 0, 0].
                a.Tag = Device_t.FpaIndiDriverStates_Desc.disp_tx_cmds;
                _settingsHolder.LineAdd(l, a);


                l = new Label();
                // The control-signal subheading has an untagged blank value control.
                l.Text = "Контрольный сигнал";
                _settingsHolder.LineAdd(l, new Control());


                l = new Label();
                l.Text = "  КC1";
                Label l_v = new Label();
                // Bit 0 is КС1 and bit 1 is КС2, as in the refresh method. The Tag below is how
                // the refresh finds this label.
                if ((states.Section[0, 0].CS & 0x01) > 0)
                {
                    l_v.Text = "Присутствует";
                }
                else
                {
                    l_v.Text = "Oтсутствует";
                }
                l_v.AutoSize = false;
                l_v.Size = new System.Drawing.Size(50, 20);
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                // This Tag ties the label to the tx_cf1 case of the refresh, which casts it back
                // to Label.
                l_v.Tag = Device_t.FpaIndiDriverStates_Desc.tx_cf1;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "  КC2";
                l_v = new Label();
                if ((states.Section[0, 0].CS & 0x02) > 0)
                {
                    l_v.Text = "Присутствует";
                }
                else
                {
                    l_v.Text = "Oтсутствует";
                }
                l_v.AutoSize = false;
                l_v.Size = new System.Drawing.Size(50, 20);
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Tag = Device_t.FpaIndiDriverStates_Desc.tx_cf2;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "Служба ПРМ";
                l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                c = new Control();
                _settingsHolder.LineAdd(l, c);
                l = new Label();
                l.Text = "Светодиоды команд";
                bool[] bools1 = new bool[size];
                for (int j = 0; j < size; j++)
                {
                    // The receive indicators come from Display[1, 0, 0] and are refreshed through
                    // the disp_rx_cmds Tag set below.
                    bools1[j] = (states.Display[1, 0, 0] & (1 << (j))) != 0;
                }
                ArrayTwoPosViewer b = new ArrayTwoPosViewer(1,
                    "№",
                    TwoPosCntrl.TPC_String_Location.centerHoriz,
                    4,
                    ArrayViewerAbstract.location_types.horizontal_numeration,
                    ArrayTwoPosViewer.ArrayViewerViewType.AlwaysOpen,
                    ArrayTwoPosViewer.ArrayViewerEditType.EditDisable,
                    new string[] { "1", "0" },
                    20);
                b.Array_to_view = bools1;
                b.Tag = Device_t.FpaIndiDriverStates_Desc.disp_rx_cmds;
                _settingsHolder.LineAdd(l, b);

                l = new Label();
                l.Text = "Контрольный сигнал";
                _settingsHolder.LineAdd(l, new Control());

                l = new Label();
                l.Text = "  КC1";
                l_v = new Label();
                // The receive control signals read Section[1, 0], with the same bit mapping as the
                // transmit rows.
                if ((states.Section[1, 0].CS & 0x01) > 0)
                {
                    l_v.Text = "Присутствует";
                }
                else
                {
                    l_v.Text = "Oтсутствует";
                }
                l_v.AutoSize = false;
                l_v.Size = new System.Drawing.Size(50, 20);
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Tag = Device_t.FpaIndiDriverStates_Desc.rx_cf1;
                _settingsHolder.LineAdd(l, l_v);

                l = new Label();
                l.Text = "  КC2";
                l_v = new Label();
                if ((states.Section[1, 0].CS & 0x02) > 0)
                {
                    l_v.Text = "Присутствует";
                }
                else
                {
                    l_v.Text = "Oтсутствует";
                }
                l_v.AutoSize = false;
                l_v.Size = new System.Drawing.Size(50, 20);
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Tag = Device_t.FpaIndiDriverStates_Desc.rx_cf2;
                _settingsHolder.LineAdd(l, l_v);
            }
        }

        /// <summary>
        /// Adds a heading and one bordered label per LCD value, each captioned with its field name,
        /// and then two debug counter rows.
        /// </summary>
        private static void Fill_Util_EnumFpaLcd_State(SettingsHolder _settingsHolder, Device_t.FpaLcdDriverStates_t states)
        {
            // Builds one row per LCD value. Each row is tagged with its Desc so refresh code can
            // find it. Nothing is added for an unparsed state.
            if (states.isParsed)
            {
                Label l = new Label();
                l.Text = "LCD фронтальной панели аппарата";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);


                l = new Label();
                l.Text = "rx_guard_pow";
                Label l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.rx_guard_pow.ToString();
                // A new descriptor is made for every row. Only desc is set, and index keeps its
                // default value except on the debug rows.
                Device_t.FpaLcdDriverStates_Desc_struct id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.rx_guard_pow;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "rx_guard_snr";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.rx_guard_snr.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.rx_guard_snr;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "tx_out_lvl";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.tx_out_lvl.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.tx_out_lvl;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_rx_guard_snr";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_rx_guard_snr.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_rx_guard_snr;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_rx_guard_pow";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_rx_guard_pow.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_rx_guard_pow;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_tx_out_scale";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_tx_out_scale.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_tx_out_scale;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_last_rxd_com";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_last_rxd_com.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_last_rxd_com;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_last_txd_com";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_last_txd_com.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_last_txd_com;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_rxd_com_cnt";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_rxd_com_cnt.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_rxd_com_cnt;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);


                l = new Label();
                l.Text = "opp_txd_com_cnt";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.opp_txd_com_cnt.ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.opp_txd_com_cnt;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);

                // Only debug counters 0 and 1 are shown. The index is stored in the Tag so refresh
                // code can pick the same element.
                int deb_i = 0;

                // The caption embeds the index, which gives "dbg_cntr[0]" here and "dbg_cntr[1]"
                // for the next row.
                l = new Label();
                l.Text = "dbg_cntr["+ deb_i +"]";
                deb_i = 0;
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                // dbg_cntr must hold at least two elements at this point, because this builder
                // indexes it without the length check the refresh performs.
                l_v.Text = states.FPA_Lcd_driver_state.dbg_cntr[deb_i].ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.dbg_cntr;
                id.index = deb_i;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);

                deb_i = 1;
                l = new Label();
                l.Text = "dbg_cntr[" + deb_i + "]";
                l_v = new Label();
                l_v.AutoSize = false;
                l_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                l_v.Text = states.FPA_Lcd_driver_state.dbg_cntr[deb_i].ToString();
                id = new();
                id.desc = Device_t.FpaLcdDriverStates_Desc.dbg_cntr;
                id.index = deb_i;
                l_v.Tag = id;
                _settingsHolder.LineAdd(l, l_v);
            }
        }

        /// <summary>
        /// Adds two sections for the relay drivers. The first has one row per relay showing whether
        /// it has operated. The second has one row per relay for its coil self-test. Each row is
        /// tagged with its driver and bit for UpdateRelayDriverStates.
        /// </summary>
        private static void Fill_Util_EnumRelaySpiDriver_State(SettingsHolder _settingsHolder, Device_t.RelayDriverStates_t states)
        {
            // An unparsed relay state adds nothing.
            if (states.isParsed)
            {
                Label l = new Label();
                l.Text = "Состояние реле команд";
                Font l_f = new System.Drawing.Font(l.Font.FontFamily, l.Font.Size + 1, System.Drawing.FontStyle.Bold);
                l.Font = l_f;
                Control c = new Control();
                _settingsHolder.LineAdd(l, c);

                // relayNum is recomputed for every row, so its starting value of 0 is never shown.
                int relayNum = 0;
                // The relays per driver equal the marshalled byte size of a state element times
                // relay_on_driver_amnt. The numbering runs on across drivers. For example, with a
                // 1-byte element and 8 per driver, driver 1, bit 2 becomes relay 1*8+2+1 = 11.
                int cur_ind = states.relay_on_driver_amnt;

                // The outer loop runs once per driver, as counted by relay_drivers_amnt.
                for (int i = 0; i < states.relay_drivers_amnt; i++)
                {
                    // The per-driver bound is taken from element [0] of that driver's relay state,
                    // so each driver must have at least one element.
                    for (int k = 0; k < Marshal.SizeOf(states.Relay_driver_state.bRelay_state[i][0].GetType()) * cur_ind; k++)
                    {
                        relayNum = i * (Marshal.SizeOf(states.Relay_driver_state.bRelay_state[i][0].GetType()) * cur_ind) + k + 1;
                        Label label = new Label();
                        label.Text = "Реле №" + relayNum.ToString();
                        Label label_v = new Label();
                        // Only element [0] of each driver's state is tested, with bit k marking
                        // relay k as operated.
                        if ((states.Relay_driver_state.bRelay_state[i][0] & (1 << (k))) > 0)
                        {
                            // An operated relay gets the same light green and text that
                            // UpdateRelayDriverStates writes in its bRelay_state case.
                            label_v.Text = "Сработано";
                            label_v.BackColor = System.Drawing.Color.FromArgb(185, 255, 185);
                        }
                        else
                        {
                            label_v.Text = "Не сработано";
                            label_v.BackColor = System.Drawing.Color.White;
                        }
                        label_v.AutoSize = false;
                        label_v.Size = new System.Drawing.Size(50, 20);
                        label_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        Device_t.RelayDriverStates_Desc_struct id = new();
                        id.desc = Device_t.RelayDriverStates_Desc.bRelay_state;
                        // index_i is the driver and index_j is the bit within it. The refresh code
                        // locates the relay by this pair.
                        id.index_i = i;
                        id.index_j = k;
                        label_v.Tag = id;
                        _settingsHolder.LineAdd(label, label_v);
                    }
                }



                // The self-test heading reuses l_f, the bold heading font created above.
                l = new Label();
                l.Text = "Самодиагностика реле команд";

                l.Font = l_f;
                c = new Control();
                _settingsHolder.LineAdd(l, c);
                for (int i = 0; i < states.relay_drivers_amnt; i++)
                {
                    // The same numbering as the relay rows above, but the width comes from the
                    // bCoil_state element. A set bit means the coil self-test failed.
                    for (int k = 0; k < Marshal.SizeOf(states.Relay_driver_state.bCoil_state[i].GetType()) * cur_ind; k++)
                    {
                        // Numbering starts again at 1 for this section.
                        relayNum = i * (Marshal.SizeOf(states.Relay_driver_state.bCoil_state[i].GetType()) * cur_ind) + k + 1;
                        Label label = new Label();
                        label.Text = "Реле №" + relayNum.ToString();
                        Label label_v = new Label();
                        // Bit k of bCoil_state[i] is tested directly, without the extra [0] index
                        // that the relay rows use.
                        if ((states.Relay_driver_state.bCoil_state[i] & (1 << (k))) > 0)
                        {
                            label_v.Text = "Автоконтроль не пройден";
                            label_v.BackColor = System.Drawing.Color.FromArgb(252, 238, 232);
                        }
                        else
                        {
                            label_v.Text = "Исправно";
                            label_v.BackColor = System.Drawing.Color.LimeGreen;
                        }
                        label_v.AutoSize = false;
                        label_v.Size = new System.Drawing.Size(50, 20);
                        label_v.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        Device_t.RelayDriverStates_Desc_struct id = new();
                        id.desc = Device_t.RelayDriverStates_Desc.bCoil_state;
                        id.index_i = i;
                        id.index_j = k;
                        label_v.Tag = id;
                        _settingsHolder.LineAdd(label, label_v);
                    }
                }
            }
        }

        #endregion



        #endregion
    }
}
