/*
 * Builds a settings panel for a device address with one bold "Задержки" group that holds two
 * per-input array editors: the contact debounce delay and the blocking period, both in
 * milliseconds. Each editor stores the device address and a parameter identifier in its Args and
 * is given UInt16Arr_Read and UInt16Arr_Write as its read and write callbacks. These callbacks
 * find the device's current settings block by address and get or set a ushort array for that
 * parameter. The constructor calls Read() once both fields are in place, so values load as the
 * panel is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using CommClassLib;
using CommClassLib.Controls;
using CommClassLib.Controls.FieldControl;
using CommClassLib.Device;
using CommClassLib.Scripts;

namespace PelleLin
{
    /// <summary>
    /// Контрол конфигурации входов объекта защиты
    /// </summary>
    public class ctlSettingsAdvInput : FieldsPanel
    {
        Device_t Device = Device_t.Instance;

        ScriptMachine ScriptMachine = ScriptMachine.Instance;

        /// <summary>
        /// Панель ввода параметров для Дим Автомат
        /// </summary>
        /// <param name="devAddr"></param>
        public ctlSettingsAdvInput(byte devAddr)
        {
            Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            Device_t.GetDeviceSubTypeFromDevAdd(devAddr);
            
            //Поля ввода логических входов
            FieldControlGrp grp = new FieldControlGrp();
            grp.Text = "Задержки";
            grp.Font = new Font(grp.Font, FontStyle.Bold);
            this.Fields.Add(grp);

            //Время срабатывания дискретных входов в мс
            FieldControlArrayNum ctl = new FieldControlArrayNum();
            ctl.Text = "   Задержка срабатывания дискретного входа, мс\n(защита от дребезга контактов)";
            // The 0–65535 range with zero decimal places matches ushort, which keeps the cast in
            // UInt16Arr_Write within range for values entered here.
            ctl.ValueMax = 65535;
            ctl.ValueMin = 0;
            ctl.DecimalPlaces = 0;
            // Args order is a contract: index 0 must be the device address as a byte and index 1
            // the parameter enum. Both callbacks unpack by position, so a different order or type
            // fails their casts.
            ctl.Args.Add(devAddr);
            ctl.Args.Add(Device_t.t_input_state_scan_settings_nt_enum.ANTIBOUNCE_PERIOD);
            ctl.ReadFunc = UInt16Arr_Read;
            ctl.WriteFunc = UInt16Arr_Write;
            grp.Fields.Add(ctl);

            //Период блокировки для дискретных входов в мс
            FieldControlArrayNum ctlContactResolutionTimeMss = new FieldControlArrayNum();
            ctlContactResolutionTimeMss.Text = "   Период блокировки, мс";
            ctlContactResolutionTimeMss.ValueMax = 65535;
            ctlContactResolutionTimeMss.ValueMin = 0;
            ctlContactResolutionTimeMss.DecimalPlaces = 0;
            ctlContactResolutionTimeMss.Args.Add(devAddr);
            ctlContactResolutionTimeMss.Args.Add(Device_t.t_input_state_scan_settings_nt_enum.DISA_PERIOD);
            ctlContactResolutionTimeMss.ReadFunc = UInt16Arr_Read;
            ctlContactResolutionTimeMss.WriteFunc = UInt16Arr_Write;
            grp.Fields.Add(ctlContactResolutionTimeMss);

            // Runs after both fields are added to the group, so the initial load covers both
            // arrays.
            Read();
        }

        /// <summary>
        /// Gets the settings block for the address in args[0], reads the ushort array for the
        /// parameter in args[1] with both extra indexes at -1, and returns it as Decimals with one
        /// label per element. If the block is missing or the read fails, it logs "Error 116",
        /// leaves success false and returns an empty array.
        /// </summary>
        Decimal[] UInt16Arr_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSettingsAbstract;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0],
                out blockSettingsAbstract);

            Device_t.t_input_state_scan_settings_nt_enum par_nt =
                (Device_t.t_input_state_scan_settings_nt_enum)((object[])(args))[1];

            ushort[] arr = null;
            if (success)
            {
                success = blockSettingsAbstract.TryGetSettingsArrayUInt16(out arr, par_nt, -1, -1);
            }
            if (!success)
            {
                Console.WriteLine("Error 116");
                // An empty array, not null, lets the conversion below run with zero items, so the
                // caller gets no values and no labels.
                arr = new ushort[] { };
            }
            Decimal[] accounts = new Decimal[arr.Length];
            String[] names = new String[arr.Length];
            for (int i = 0; i < accounts.Length; i++)
            {
                accounts[i] = (Decimal)arr[i];
                // Labels are zero-based. A three-element array gives "Вход №0", "Вход №1" and
                // "Вход №2".
                names[i] = String.Format("Вход №{0}", i + (0));

            }
            // The labels are returned as the only element of output, alongside the numeric values.
            output = new object[] { names };
            return accounts;
        } // UInt16Arr_Read()

        /// <summary>
        /// Writes the edited values back only when a settings block exists for args[0]. If it
        /// doesn't, the call does nothing and reports nothing.
        /// </summary>
        void UInt16Arr_Write(Decimal[] arr, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSettingsAbstract;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSettingsAbstract))
            {
                Device_t.t_input_state_scan_settings_nt_enum par_nt =
                (Device_t.t_input_state_scan_settings_nt_enum)((object[])(args))[1];
                ushort[] uiArr = new ushort[arr.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    // An explicit decimal-to-ushort conversion drops any fractional part and
                    // throws OverflowException for values outside 0–65535.
                    uiArr[i] = (ushort)arr[i];
                }
                blockSettingsAbstract.SetSettingsValueFromObject(uiArr, par_nt, -1, -1);
            }
        } // UInt16Arr_Write()

        private decimal SelftestPeriod_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSettingsAbstract;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0],
                out blockSettingsAbstract);

            Device_t.t_input_for_selftest_settings_nt_enum par_nt =
                (Device_t.t_input_for_selftest_settings_nt_enum)((object[])args)[1];

            ushort value = 0;
            if (success)
            {
                success = blockSettingsAbstract.TryGetSettingsUInt16(out value, par_nt, -1, -1);
            }

            return value;
        }

        private void SelftestPeriod_Write(decimal v, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSettingsAbstract;
            if (Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSettingsAbstract))
            {
                Device_t.t_input_for_selftest_settings_nt_enum par_nt =
                    (Device_t.t_input_for_selftest_settings_nt_enum)((object[])(args))[1];

                blockSettingsAbstract.SetSettingsValueFromObject((ushort)v, par_nt, -1, -1);
            }
        } // SelftestPeriod_Write()
    }
}
