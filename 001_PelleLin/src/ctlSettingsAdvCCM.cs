/*
 * Builds a settings panel for one device block at address devAddr, with grouped combo boxes and
 * checkboxes for alarm relays, discrete inputs, architecture options and logical keys. Each field
 * carries the block address in Args[0], plus an element index in Args[1] where it edits one slot
 * of an array. Its read and write delegates look up the block's settings object in
 * Device_t.Instance.GetActualSettings() and get or set one enum_ccm_settings_identity value. The
 * architecture combo has no storage of its own: it is derived from EXT_KEY_ASSIGNMENT and bits of
 * CONTROL_SETTINGS, so each dependent field re-reads fArch from its Writing event, and choosing a
 * preset writes into those dependent fields. The key mask and the eight key fields react to
 * fGrpKey and are hidden while no key is selected.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CommClassLib.Device;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Scripts;
using System.Drawing;

namespace PelleLin
{
    public class ctlSettingsAdvCCM : CommClassLib.Controls.FieldsPanel
    {
        // соединение с ИП и устройством, отображаемым на данном контроле
        CommClassLib.Device.Device_t Device;
        CommClassLib.Scripts.ScriptMachine ScriptMachine;

        // выпадающие список с назначением реле
        CommClassLib.Controls.FieldControlCombo[] fRel;

        // выпадающие списки в группе "Архитектура"
        CommClassLib.Controls.FieldControlCombo fArch;
        /// <summary>
        /// The two discrete-input combos are kept so Arch_Write can push preset values into them;
        /// index 0 is input 1 and index 1 is input 2.
        /// </summary>
        CommClassLib.Controls.FieldControlCombo[] fExtEnter;
        /// <summary>
        /// fAssign, fControlDef, fSac1 and fSwitch are always constructed, but the constructor adds
        /// them to the panel only when devAddr is 0x51.
        /// </summary>
        CommClassLib.Controls.FieldControlCombo fAssign;
        CommClassLib.Controls.FieldControlCombo fControlDef;
        CommClassLib.Controls.FieldControlBool fSac1;
        CommClassLib.Controls.FieldControlCombo fSwitch;

        // выпадающий список с выбором ключей управления режимами и 
        // массив флажков маски управления
        CommClassLib.Controls.FieldControlArrayBool fMask;
        /// <summary>
        /// Index 0 of this combo means no key is selected; indexes 1 to 12 list the addresses 0x22
        /// to 0x2D, and the index itself is the stored byte.
        /// </summary>
        CommClassLib.Controls.FieldControlCombo fGrpKey;

        #region Конструктор
        /// <summary>
        /// devAddr is the key used for every lookup in GetActualSettings() and BlocksHardwareDict,
        /// and it is passed to each field through Args.
        /// </summary>
        public ctlSettingsAdvCCM(byte devAddr)
            : base()
        {
            // инициализация членов класса
            this.Device = CommClassLib.Device.Device_t.Instance;
            this.ScriptMachine = CommClassLib.Scripts.ScriptMachine.Instance;
            this.fRel    = new CommClassLib.Controls.FieldControlCombo[4];
            this.fArch   = new CommClassLib.Controls.FieldControlCombo();
            this.fExtEnter = new CommClassLib.Controls.FieldControlCombo[2];
            this.fAssign = new CommClassLib.Controls.FieldControlCombo();
            this.fControlDef = new CommClassLib.Controls.FieldControlCombo();
            this.fSac1 = new CommClassLib.Controls.FieldControlBool();
            this.fSwitch = new CommClassLib.Controls.FieldControlCombo();
            this.fGrpKey = new CommClassLib.Controls.FieldControlCombo();
            this.fMask   = new CommClassLib.Controls.FieldControlArrayBool();

            var ntType = Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            var relSubType =Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            // The hardware lookup sits in a try with an empty catch, so any failure leaves hv null
            // and the relay count at its default of 4.
            Device_t.HardwareVersion hv = null;
            try
            {
                Device.BlocksHardwareDict.TryGetValue(devAddr, out hv);
            }
            catch { }

            // Relay count comes from the hardware record: 4 when there is no record or the version
            // is not 3, 10 for version 3 rendition 2, and 5 for any other version 3 rendition.
            int relCount = 4;
            if (hv != null)
            {
                if (hv.HWVersion == 3)
                {
                    if (hv.HWRendition == 2)
                    {
                        relCount = 10;
                    }
                    else
                    {
                        relCount = 5;
                    }
                }
            }
            // The array is sized to relCount so the loop below creates exactly one combo per
            // relay.
            this.fRel = new CommClassLib.Controls.FieldControlCombo[relCount];

            // группа "Реле", постоянная
            CommClassLib.Controls.FieldControl.FieldControlGrp fGrpRel = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fGrpRel.Text = "Назначение контактов сигнализации";
            fGrpRel.Font = new Font(fGrpRel.Font, FontStyle.Bold);
            this.Fields.Add(fGrpRel);
            for (int inx = 0; inx < relCount; inx++)
            {
                fRel[inx] = new CommClassLib.Controls.FieldControlCombo();
                fRel[inx].Text = string.Format("   Реле сигнализации №{0}", inx + 1);
                // Args[0] is the block address and Args[1] the relay index, which Rel_Read and
                // Rel_Write use to pick an element of the ALARM_RELAY array.
                this.fRel[inx].Args.Add(devAddr);
                this.fRel[inx].Args.Add(inx);
                // The selected combo index is the byte stored for the relay, so the list order
                // must match the device's relay-assignment codes.
                this.fRel[inx].Items.AddRange(Device_t.CCMAlarmRelayEx.ToStringsAll());
                this.fRel[inx].ReadFunc += new CommClassLib.Utils.ValueFacade<int>.GetDelegate(this.Rel_Read);
                this.fRel[inx].WriteFunc += new CommClassLib.Utils.ValueFacade<int>.SetDelegate(this.Rel_Write);
                fGrpRel.Fields.Add(this.fRel[inx]);
            }

            // группа "Дискретные входы"
            CommClassLib.Controls.FieldControl.FieldControlGrp fGrpEnter = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fGrpEnter.Text = "Назначение дискретных входов";
            fGrpEnter.Font = new Font(fGrpEnter.Font, FontStyle.Bold);
            this.Fields.Add(fGrpEnter);

            // The selected index is the byte stored in EXT_KEY_ASSIGNMENT, so item 1 is stored as
            // 1, item 2 as 2 and item 4 as 4; the architecture presets rely on these codes.
            for (int inx = 0; inx < 2; inx++)
            {
                CommClassLib.Controls.FieldControlCombo f = new CommClassLib.Controls.FieldControlCombo();
                f.Text = string.Format("   Вход №{0}", inx + 1);
                f.Args.Add(devAddr);
                f.Args.Add(inx);
                f.Items.AddRange(new object[]{"Не используется"
                    , "Дверь шкафа"
                    , "Управление местн./дист."
                    , "Запрет/Разреш. приема GOOSE"
                    , "Работа/вывод приемника (SAC1)"
                    , "Работа/вывод передатчика (TSAC)"
                    , "Ввод/вывод ретрансляции ЦКС1.1"
                    , "Ввод/вывод ретрансляции ЦКС1.2"
                    , "Ввод/вывод ретрансляции ЦКС2.1"
                    , "Ввод/вывод ретрансляции ЦКС2.2"
                    , "Ввод/вывод ретрансляции ЦКС1"
                    , "Ввод/вывод ретрансляции ЦКС2"
                    , "Ввод/вывод ретрансляции ЦКС"
                });
                f.ReadFunc += new CommClassLib.Utils.ValueFacade<int>.GetDelegate(this.ExtEnter_Read);
                f.WriteFunc += new CommClassLib.Utils.ValueFacade<int>.SetDelegate(this.ExtEnter_Write);
                // fArch.Read is attached to this field's Writing event, so writing an input
                // refreshes the architecture combo from the stored settings.
                f.Writing += fArch.Read;
                fGrpEnter.Fields.Add(f);
                fExtEnter[inx] = f;
            }

            // группа "Архитектура"
            CommClassLib.Controls.FieldControl.FieldControlGrp fGrpArch = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fGrpArch.Text = "Настройки архитектуры";
            fGrpArch.Font = new Font(fGrpArch.Font, FontStyle.Bold);
            this.Fields.Add(fGrpArch);
            
            this.fArch.Text = "   Архитектура ШЭТ УПАСК";
            this.fArch.Args.Add(devAddr);
            // Indexes 0 and 1 are the two presets. Index 2 is what Arch_Read returns when the
            // settings match neither preset, and Arch_Write writes nothing for it.
            this.fArch.Items.AddRange(new object[] { "Архитектура 1"
                                                   , "Архитектура 2"
                                                   , "Пользовательская"
            });
            this.fArch.ReadFunc  += Arch_Read;
            this.fArch.WriteFunc += Arch_Write;
            fGrpArch.Fields.Add(this.fArch);

            // The button, default-control, SAC1 and switch-type options appear only for block
            // address 0x51.
            if (devAddr == 0x51)
            {
                this.fAssign.Text = "   Назначение кнопки 1 (ФПА)";
                this.fAssign.Args.Add(devAddr);
                // The selected index is stored directly as the DEVICE_BUTTON_ASSIGNMENT byte.
                this.fAssign.Items.AddRange(new object[] { "Кнопка не назначена"
                                                       , "Кнопка \"Работа/вывод приемника(SAC1)"
                });
                this.fAssign.ReadFunc += Assign_Read;
                this.fAssign.WriteFunc += Assign_Write;
                fAssign.Writing += fArch.Read;
                fGrpArch.Fields.Add(this.fAssign);
            }

            if (devAddr == 0x51)
            {
                this.fControlDef.Text = "   Режим управления по умолчанию";
                this.fControlDef.Args.Add(devAddr);
                // Index 0 or 1 is bit 0 of CONTROL_SETTINGS, so "Местное" (index 1) sets the bit
                // and "Дистанционное" (index 0) clears it.
                this.fControlDef.Items.AddRange(new object[] { "Дистанционное"
                                                       , "Местное"
                });
                this.fControlDef.ReadFunc += controlDef_Read;
                this.fControlDef.WriteFunc += controlDef_Write;
                fControlDef.Writing += fArch.Read;
                fGrpArch.Fields.Add(this.fControlDef);
            }

            if (devAddr == 0x51)
            {
                // The checkbox is shown as checked when bit 1 of CONTROL_SETTINGS is clear.
                this.fSac1.Text = "   Переводить ключ SAC1 в положение \"Вывод приемника\" при выводе службы ПРМ";
                this.fSac1.Args.Add(devAddr);
                this.fSac1.ReadFunc += sac1_Read;
                this.fSac1.WriteFunc += sac1_Write;
                fSac1.Writing += fArch.Read;
                fGrpArch.Fields.Add(this.fSac1);
            }

            if (devAddr == 0x51)
            {
                this.fSwitch.Text = "   Тип ключа переключения режима управления";
                this.fSwitch.Args.Add(devAddr);
                // The selected index becomes bit 2 of CONTROL_SETTINGS: index 0 clears it and
                // index 1 sets it.
                this.fSwitch.Items.AddRange(new object[] { "Без фиксации"
                                                       , "С фиксацией"
                });
                this.fSwitch.ReadFunc += switch_Read;
                this.fSwitch.WriteFunc += switch_Write;
                fSwitch.Writing += fArch.Read;
                fGrpArch.Fields.Add(this.fSwitch);
            }

            // группа "Ключи"
            CommClassLib.Controls.FieldControl.FieldControlGrp fGrpKeys = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fGrpKeys.Text = "Назначение логических ключей";
            fGrpKeys.Font = new Font(fGrpKeys.Font, FontStyle.Bold);
            this.Fields.Add(fGrpKeys);

            this.fGrpKey.Text = "   Выбор ключей управления режимами";
            this.fGrpKey.Args.Add(devAddr);
            this.fGrpKey.Items.Add("Не выбрано");
            for (int inx = 1; inx <= 12; inx++)
            {
                // Item n maps to address 0x22 + n - 1, so item 1 is 0x22 and item 12 is 0x2D.
                byte addr = (byte)(0x22 + (inx - 1));
                this.fGrpKey.Items.Add(CommClassLib.Utils.DevUtils.Addr2String(addr));
            }
            this.fGrpKey.ReadFunc += grpKey_Read;
            this.fGrpKey.WriteFunc += grpKey_Write;
            this.fGrpKey.Writing += fArch.Read;
            fGrpKeys.Fields.Add(this.fGrpKey);

            this.fMask.Text = "   Маска управления";
            this.fMask.Args.Add(devAddr);
            this.fMask.ReadFunc  += mask_Read;
            this.fMask.WriteFunc += mask_Write;
            // mask_React decides visibility, and ReactToField re-evaluates it whenever fGrpKey
            // changes.
            this.fMask.ReactFunc += mask_React;
            this.fMask.ReactToField(this.fGrpKey);
            fGrpKeys.Fields.Add(this.fMask);

            // Each of the eight key combos edits one element of EXT_GROUP_KEY_ASSIGNMENT through
            // Args[1]. They share mask_React with fMask, so they are hidden together while no key
            // is selected.
            for (int inx = 0; inx < 8; inx++)
            {
                CommClassLib.Controls.FieldControlCombo f = new CommClassLib.Controls.FieldControlCombo();
                f.Text = string.Format("   Ключ №{0}", inx + 1);
                f.Args.Add(devAddr);
                f.Args.Add(inx);
                f.Items.AddRange(new object[]{"Не используется"
                    , "Дверь шкафа"
                    , "Управление местн./дист."
                    , "Запрет/Разреш. приема GOOSE"
                    , "Работа/вывод приемника (SAC1)"
                    , "Работа/вывод передатчика (TSAC)"
                    , "Ввод/вывод ретрансляции ЦКС1.1"
                    , "Ввод/вывод ретрансляции ЦКС1.2"
                    , "Ввод/вывод ретрансляции ЦКС2.1"
                    , "Ввод/вывод ретрансляции ЦКС2.2"
                    , "Ввод/вывод ретрансляции ЦКС2"
                    , "Ввод/вывод ретрансляции ЦКС1"
                    , "Ввод/вывод ретрансляции ЦКС"
                });
                f.ReadFunc += new CommClassLib.Utils.ValueFacade<int>.GetDelegate(this.ExtKey_Read);
                f.WriteFunc += new CommClassLib.Utils.ValueFacade<int>.SetDelegate(this.ExtKey_Write);
                f.ReactFunc += new CommClassLib.Controls.FieldControl<int>.ReactDelegate(this.mask_React);
                f.ReactToField(fGrpKey);
                f.Writing += fArch.Read;
                fGrpKeys.Fields.Add(f);
            }

            // Заполнение значений контролов
            this.Read();
        }
        #endregion

        #region Реле
        //------------------
        // Реле
        //------------------
        private int Rel_Read(object[] args, ref bool success, ref object[] output)
        {
            // Returns 0 with success false when the block has no settings or no ALARM_RELAY array,
            // so the field can tell a failed read from code 0.
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            byte retVal = 0;
            if (success)
            {
                Array arr = null;
                success = settings.TryGetSettingsArray(out arr, Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
                // Определяем номер контрола (инекс реле)
                int inx = (int)args[1];
                if (success)
                {
                    // The relay index from Args[1] selects one element, which is cast to the byte
                    // code the combo shows.
                    retVal = (byte)arr.GetValue(inx);
                }
            }
            
            return retVal;
        }

        private void Rel_Write(int v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings))
            {
                // Определяем номер контрола (инекс реле)
                int inx = (int)args[1];

                // The whole ALARM_RELAY array is fetched, one element is changed, and the full
                // array is written back, so the other relays keep their stored codes.
                Array arr = settings.GetSettingsArray(Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
                
                arr.SetValue((byte)v, inx);

                settings.SetSettingsValueFromObject(arr, Device_t.enum_ccm_settings_identity.ALARM_RELAY, -1, -1);
            }
        }
        #endregion

        #region Архитектура
        private int Arch_Read(object[] args, ref bool success, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            // Only hvt is used here: it sets how many input bytes are copied below.
            var hve = Device.BlocksHardwareDict.TryGetValue(addr, out Device_t.HardwareVersion hvt);

            // typeHvIndex is how many leading EXT_KEY_ASSIGNMENT bytes are copied into enterPtr: 2
            // by default and 3 for hardware version 3.
            int typeHvIndex = 2;
            if (hvt != null)
            {
                if (hvt.HWVersion == 3)
                {
                    if (hvt.HWRendition == 3)
                    {
                        typeHvIndex = 3;
                    }
                    else
                    {
                        typeHvIndex = 3;
                    }
                }
            }

            // enterPtr starts as eight zero bytes, so when the settings cannot be read the preset
            // checks below fail and the result is 2.
            byte[] enterPtr = new byte[8];
            byte[] enterArr = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out enterArr, Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
            }
            if (success)
            {
                for (int inx = 0; inx < typeHvIndex; inx++)
                {
                    enterPtr[inx] = enterArr[inx];
                }
            }

            byte nbtblocked = 0;
            if (success)
            {
                var t = settings.TryGetSettingsByte(out nbtblocked, Device_t.enum_ccm_settings_identity.CABINET_ARCHY, -1, -1);
            }

            UInt32 sac1blocked = 0;
            if (success)
            {
                // CONTROL_SETTINGS is read only if every previous read succeeded; otherwise
                // sac1blocked stays 0.
                success = settings.TryGetSettingsUInt32(out sac1blocked, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            }

            // Bit 0 is the default control mode set by controlDef_Write. ffaBlocked is true when
            // bit 1 is clear, the same bit sac1_Read reports as checked.
            int devActive = (int)(sac1blocked & 0x01);
            bool ffaBlocked = ((uint)sac1blocked & 0x02) == 0;

            // For example, inputs [4, 1] with CONTROL_SETTINGS 0x03 give devActive 1 and
            // ffaBlocked false, so the result is 0. Inputs [2, 1] with 0x03 give 1. The same
            // inputs with 0x01 leave bit 1 clear and fall through to 2, the user-defined entry.
            int retVal = 2;
            if ( enterPtr[0] == 4 && enterPtr[1] == 1
                && devActive == 1 && !ffaBlocked)
            {
                retVal = 0;
            }
            else if ( enterPtr[0] == 2 && enterPtr[1] == 1
                && devActive == 1 && !ffaBlocked)
            {
                retVal = 1;
            }

            return retVal;
        }

        // For address 0x51 the preset's control-mode and SAC1 options go through the fields;
        // other addresses write the settings through the same handlers directly.
        private void ArchPreset_WriteControlAndSac1(object[] args, ref object[] output)
        {
            // fControlDef.Write(1) sets bit 0 and fSac1.Write(false) sets bit 1. These are exactly
            // the devActive == 1 and !ffaBlocked conditions Arch_Read checks, so a preset written
            // here reads back as that preset.
            if ((byte)args[0] == 0x51)
            {
                fControlDef.Write(1);
                fSac1.Write(false);
            }
            else
            {
                controlDef_Write(1, args, ref output);
                sac1_Write(false, args, ref output);
            }
        }

        /// <summary>
        /// Only values 0 and 1 write anything; 2, the user-defined entry, leaves all settings as
        /// they are.
        /// </summary>
        private void Arch_Write(int v, object[] args, ref object[] output)
        {
            // 1-я архитектура
            if (v == 0)  
            {
                // The inputs are written through their fields, so the values go through
                // ExtEnter_Write and each write also fires fArch.Read.
                fExtEnter[0].Write(4);
                fExtEnter[1].Write(1);

                // Both presets set the same control-mode and SAC1 options; only input 1 differs, 4
                // for the first and 2 for the second.
                ArchPreset_WriteControlAndSac1(args, ref output);
                return;
            }

            // 2-я архитектура
            if (v == 1)
            {
                fExtEnter[0].Write(2);
                fExtEnter[1].Write(1);

                ArchPreset_WriteControlAndSac1(args, ref output);
                return;
            }
        }
        #endregion

        #region Архитектура, назначение входа
        /// <summary>
        /// Returns the stored code of the input selected by Args[1], or -1 with success false when
        /// the settings or the EXT_KEY_ASSIGNMENT bytes cannot be read.
        /// </summary>
        private int ExtEnter_Read(object[] args, ref bool success, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings()
                .TryGetValue(addr, out settings);

            var hve = Device.BlocksHardwareDict.TryGetValue(addr, out Device_t.HardwareVersion hvt);

            if (hvt != null)
            {
                if (hvt.HWVersion == 3)
                {
                    int rendition = hvt.HWRendition;
                }
            }

            byte[] enter = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out enter, Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
            }
            int inx = (int)args[1];
            int retVal = -1;
            if (success)
            {
                retVal = enter[inx];
            }

            return retVal;
        }
        
        private void ExtEnter_Write(int v, object[] args, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            bool success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);
            // индекс входа
            int inx = (int)args[1];

            byte[] enter = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out enter, Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
            }

            if (success)
            {
                // Only the element for this input is replaced; the full byte array is then written
                // back, so the other input codes are kept.
                enter.SetValue((byte)v, inx);

                settings.SetSettingsValueFromObject(enter, Device_t.enum_ccm_settings_identity.EXT_KEY_ASSIGNMENT, -1, -1);
            }
        }
        #endregion
        
        #region Архитектура, назначение кнопки 1
        private int Assign_Read(object[] args, ref bool success, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings()
                .TryGetValue(addr, out settings);

            // -1 is returned when the block or its DEVICE_BUTTON_ASSIGNMENT byte is unavailable;
            // otherwise the byte itself is the combo index.
            int retVal = -1;
            if (success)
            {
                byte assign;
                success = settings.TryGetSettingsByte(out assign, Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);
                if (success)
                {
                    retVal = assign;
                }
            }

            return retVal;
        }

        private void Assign_Write(int v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                settings.SetSettingsValueFromObject((byte)v, Device_t.enum_ccm_settings_identity.DEVICE_BUTTON_ASSIGNMENT, -1, -1);
            }
        }
        #endregion

        #region Архитектура, режим управления по умолчанию
        private int controlDef_Read(object[] args, ref bool success, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            int retVal = -1;
            if (success)
            {
                success = settings.TryGetSettingsUInt32(out uint v, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                if (success)
                {
                    // Only bit 0 is returned, so the result is 0 or 1; for example
                    // CONTROL_SETTINGS 0x07 gives 1.
                    retVal = (int)v & 0x01;
                }
            }

            return retVal;
        }

        private void controlDef_Write(int v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                // Считываем
                if (settings.TryGetSettingsUInt32(out uint val, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1))
                {
                    // Записываем
                    uint rVal = (uint)((v > 0) ? 1 : 0);
                    // Any positive v becomes 1. The 64-bit mask is cut back to uint by the cast,
                    // so only bit 0 is cleared before the new bit is ORed in; for example val 0x06
                    // with v 1 gives 0x07. Nothing is written if the read fails.
                    uint rSet = (uint)((val & 0xFFFFFFFFFFFFFFFEu) | rVal);
                    settings.SetSettingsValueFromObject(rSet, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                }
            }
        }
        #endregion

        #region Архитектура, "Переводить ключ SAC1 в положение \"Вывод приемника\" при выводе службы ПРМ"
        private bool sac1_Read(object[] args, ref bool success, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            bool retVal = false;
            var v = 0u;
            if (success)
            {
                success = settings.TryGetSettingsUInt32(out v, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                if (success)
                {
                    // The result is inverted: true means bit 1 is clear. For example 0x03 gives
                    // false and 0x01 gives true.
                    retVal = (v & 0x02u) == 0;
                }
            }
            return retVal;
        }

        private void sac1_Write(bool v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                settings.TryGetSettingsUInt32(out uint val, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
                // The write is inverted to match sac1_Read: false sets bit 1. For example val 0x01
                // with v false gives 0x03, which the checkbox then reads back as unchecked.
                uint rVal = (uint)((v == false) ? 1 : 0);
                uint rSet = (uint)((val & 0xfFFFFFFFFFFFFFFDu) | (rVal << 1));
                settings.SetSettingsValueFromObject(rSet, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            }
        }
        #endregion

        #region Архитектура, "Тип ключа переключения режима управления"
        private int switch_Read(object[] args, ref bool success, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            int retVal = -1;
            uint v = 0;
            if (success)
            {
                // Считываем
                success = settings.TryGetSettingsUInt32(out v, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            }
            if (success)
            {
                // Bit 2 selects the switch type; for example 0x04 gives 1 and 0x03 gives 0.
                retVal = ((v & 0x04) == 0) ? 0 : 1;
            }

            return retVal;
        }

        private void switch_Write(int v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (!Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                return;
            }

            // Считываем
            bool success = settings.TryGetSettingsUInt32(out uint val, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            if (success)
            {
                // Bit 2 is cleared and v is shifted into its place; for example val 0x03 with v 1
                // becomes 0x07, and with v 0 stays 0x03.
                val = (uint)((val & 0xfffffffffffffffbu) | (uint)(v << 2));
                // Записываем
                settings.SetSettingsValueFromObject(val, Device_t.enum_ccm_settings_identity.CONTROL_SETTINGS, -1, -1);
            }
        }
        #endregion

        #region Ключи, выбор ключей управления режимами
        private int grpKey_Read(object[] args, ref bool success, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings().TryGetValue(addr, out settings);

            int retVal = -1;
            if (success)
            {
                byte key;
                success = settings.TryGetSettingsByte(out key, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, -1);
                if (success)
                {
                    // The stored byte is the fGrpKey combo index: 0 means no key selected, and n
                    // means address 0x22 + n - 1.
                    retVal = key;
                }
            }

            return retVal;
        }

        private void grpKey_Write(int v, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                settings.SetSettingsValueFromObject((byte)v, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_INDEX, -1, -1);
            }
        }
        #endregion

        #region Ключи, маска управления
        private bool[] mask_Read(object[] args, ref bool success, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings()
                .TryGetValue(addr, out settings);
            byte mask = 0;
            if (success)
            {
                success = settings.TryGetSettingsByte(out mask, 
                    Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK, -1, -1);
            }
            
            // маска управления
            bool[] masks = new Boolean[8];
            // Labels №1 to №8 are returned through output so the control can name its checkboxes.
            // They are filled only on success, so after a failed read the array holds nulls and
            // every flag is false.
            string[] strsMask = new string[8];
            if (success)
            {
                for (int inx = 0; inx < masks.Length; inx++)
                {
                    //  преобразуем (&) к типу Boolean
                    masks[inx] = ((mask & (1 << inx)) > 0);
                    strsMask[inx] = string.Format("№{0}", inx + 1);
                }
            }
            // заполняем имена флажков
            output = new object[] { strsMask };

            return masks;
        }

        private void mask_Write(bool[] masks, object[] args, ref object[] output)
        {
            byte addr = (byte)args[0];
            if (Device_t.Instance.GetActualSettings().TryGetValue(addr, out var settings))
            {
                // формируем байт маски из значений всех флажков
                byte mask = 0;
                // Each checked box sets its bit, the reverse of mask_Read; for example boxes №1
                // and №3 give 0x05.
                for (int inx = 0; inx < masks.Length; inx++)
                {
                    if (masks[inx])
                    {
                        mask = (byte)(mask | (0x01 << inx));
                    }
                }
                settings.SetSettingsValueFromObject(mask, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_MASK, -1, -1);
            }
        }

        /// <summary>
        /// Shared by fMask and the eight key combos. It sets only visible and leaves enabled
        /// unchanged.
        /// </summary>
        private void mask_React(CommClassLib.Controls.IFieldControl f, ref bool visible, ref bool enabled)
        {
            string selVal = this.fGrpKey.GetValueStr();

            // Показываем группу ключей только если выбран ключ
            visible = selVal != "Не выбрано";
        }
        #endregion

        #region Ключи, массив ключей
        private int ExtKey_Read(object[] args, ref bool success, ref object[] output)
        {
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            success = Device_t.Instance.GetActualSettings()
                .TryGetValue(addr, out settings);

            var hve = Device.BlocksHardwareDict.TryGetValue(addr, out Device_t.HardwareVersion hvt);

            if (hvt != null)
            {
                if (hvt.HWVersion == 3)
                {
                    int rendition = hvt.HWRendition;
                }
            }

            byte[] keys = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out keys, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, -1, -1);
            }
            int inx = (int)args[1];
            int retVal = -1;
            if (success)
            {
                // Args[1] picks the key position, and the stored byte is the combo index that is
                // shown.
                retVal = keys[inx];
            }

            return retVal;
        }
        
        /// <summary>
        /// The selected value arrives in the parameter named inx, while the element position comes
        /// from Args[1]. The full EXT_GROUP_KEY_ASSIGNMENT array is written back after one element
        /// changes.
        /// </summary>
        private void ExtKey_Write(int inx, object[] args, ref object[] output)
        {
            // индекс блока
            byte addr = (byte)args[0];
            BlockSettingsAbstract settings;

            bool success = Device_t.Instance.GetActualSettings()
                .TryGetValue(addr, out settings);

            byte[] keys = null;
            if (success)
            {
                success = settings.TryGetSettingsBytes(out keys, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, -1, -1);
            }

            if (success)
            {
                keys.SetValue((byte)inx, (int)args[1]);

                settings.SetSettingsValueFromObject(keys, Device_t.enum_ccm_settings_identity.EXT_GROUP_KEY_ASSIGNMENT, -1, -1);
            }
        }
        #endregion

    }
}
