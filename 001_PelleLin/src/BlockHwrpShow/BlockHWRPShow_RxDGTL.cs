/*
 * Builds and refreshes the digital receive block panel, which shows a line-type selector for each
 * of two channels. Both methods pick the settings snapshot the same way. Version 0 of the block's
 * generalized settings reads from the device's actual settings, version 1 reads from the device's
 * hardware parameter dictionary, and anything else yields no snapshot. FillRxDgtlHWRP creates the
 * rows and tags each combo box with its identity. UpdateRxDgtlHWRP later finds those combo boxes
 * by tag and reselects values, so Fill must run on the holder first.
 */
using CommClassLib.Device;
using PelleLin.Controls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using static CommClassLib.Device.Device_t;

namespace PelleLin.BlockHwrpShow
{
    /// <summary>
    /// Класс отображения состояний и калибровок блока
    /// </summary>
    public static class BlockHWRPShow_RxDGTL
    {
        /// <summary>
        /// Метод формирующий панель с состояниями и калибровками блока
        /// </summary>
        /// <param name="_settingsHolder">Панель для размещения элементов состояний и калибровок блока</param>
        /// <param name="dev_addr">Адрес блока</param>
        /// <param name="device">Устройство к которому относится блок</param>
        public static void FillRxDgtlHWRP(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)
        {
            //Слепок настроек модуля
            BlockSettingsAbstract snapshot_block = null;

            //Структура слепка моудля
            Device_t.StructuresVersion curBlockStructureVersion = null;

            //Фактические настройки принятые с устройства
            Dictionary<byte, BlockSettingsAbstract> curActualSettings = device.GetActualSettings();

            // Without a structure version entry for this address, the snapshot stays null and only
            // the "not received" row is shown.
            if (device.DictBlockStructureVersion.ContainsKey(dev_addr))
            {
                curBlockStructureVersion = device.DictBlockStructureVersion[dev_addr];

                // The generalized settings version decides which dictionary holds the snapshot; a
                // version other than 0 or 1 leaves it null.
                if (curBlockStructureVersion.GetGeneralizedSettingsVer() == 0)
                {
                    if (curActualSettings.ContainsKey(dev_addr))
                    {
                        snapshot_block = curActualSettings[dev_addr];
                    }
                }
                else if (curBlockStructureVersion.GetGeneralizedSettingsVer() == 1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(dev_addr))
                    {
                        snapshot_block = device.BlockHWRParametersDict[dev_addr];
                    }
                }



            }

            // Every row added below depends on a snapshot; the else branch adds a single
            // placeholder row instead.
            if (snapshot_block != null)
            {
                {
                    Label tmpLabel = new Label()
                    {
                        Text = "Тип линии"
                    };

                    // The header uses the label's own font family, one point larger and bold, so
                    // it stands out from the channel rows.
                    Font drawFont = new Font(tmpLabel.Font.FontFamily, tmpLabel.Font.Size + 1, FontStyle.Bold);
                    tmpLabel.Font = drawFont;

                    // An empty Control fills the value column, because LineAdd takes a label and a
                    // control as a pair.
                    Control nullCntrl = new Control();
                    _settingsHolder.LineAdd(tmpLabel, nullCntrl);
                }

                // Exactly two channels are shown; channel index 0 is labelled "Канал 1" and index
                // 1 is labelled "Канал 2".
                for (int i = 0; i < 2; i++)
                {
                    Label lblSetting = new Label
                    {
                        Text = "Канал " + (i + 1)
                    };


                    // The identity combines the line-type field, the zero-based channel index and
                    // -1 as the third argument. The same struct is stored in the combo box Tag so
                    // Update can look the field up again.
                    IdentityStruct chie = new IdentityStruct(enum_rxtx_dgtl_settings_identity.Rxdgtl_type, i, -1);

                    var LineSnapshot = snapshot_block.GetStringForEnum(chie);
                    // A channel whose snapshot string is null or empty gets no row at all, so
                    // fewer than two combo rows may exist.
                    if (!string.IsNullOrEmpty(LineSnapshot))
                    {
                        ComboBox cb = new ComboBox();

                        var Objects = new ComboBox.ObjectCollection(cb)
                    {
                        "Не определен",
                        "8P8C (RJ45)",
                        "Оптический модуль"
                    };


                        foreach (var item in Objects)
                        {
                            cb.Items.Add(item);
                        }

                        // The snapshot text must match one of the three item strings exactly. For
                        // example, "8P8C (RJ45)" selects index 1 with a white background.
                        int index = cb.Items.IndexOf(LineSnapshot);
                        if (index >= 0)
                        {
                            cb.SelectedIndex = index;
                            cb.BackColor = Color.White;
                        }
                        else
                        {
                            // An unrecognised value leaves nothing selected and marks the box red,
                            // so it is visible that the device reported something the list does
                            // not contain.
                            cb.BackColor = Color.Red;
                        }

                        {
                            cb.Tag = chie;

                            _settingsHolder.LineAdd(lblSetting, cb);
                        }
                    }
                }

            }
            else
            {
                var tmpLabel = new Label()
                {
                    Text = "Состояния и калибровки не получены"
                };

                _settingsHolder.LineAdd(tmpLabel, new Label());

            }
        }


        /// <summary>
        /// Обновляем состояния и калибровки блока
        /// </summary>
        /// <param name="_settingsHolder">Панель для размещения элементов состояний и калибровок блока</param>
        /// <param name="dev_addr">Адрес блока</param>
        /// <param name="device">Устройство к которому относится блок</param>
        public static void UpdateRxDgtlHWRP(SettingsHolder _settingsHolder, byte dev_addr, Device_t device)
        {
            //Слепок настроек модуля
            BlockSettingsAbstract snapshot_block = null;

            //Структура слепка моудля
            Device_t.StructuresVersion curBlockStructureVersion;

            //Фактические настройки принятые с устройства
            Dictionary<byte, BlockSettingsAbstract> curActualSettings = device.GetActualSettings();

            // Same snapshot selection as in FillRxDgtlHWRP, so both methods read from the same
            // source.
            if (device.DictBlockStructureVersion.ContainsKey(dev_addr))
            {
                curBlockStructureVersion = device.DictBlockStructureVersion[dev_addr];

                if (curBlockStructureVersion.GetGeneralizedSettingsVer() == 0)
                {
                    if (curActualSettings.ContainsKey(dev_addr))
                    {
                        snapshot_block = curActualSettings[dev_addr];
                    }
                }
                else if (curBlockStructureVersion.GetGeneralizedSettingsVer() == 1)
                {
                    if (device.BlockHWRParametersDict.ContainsKey(dev_addr))
                    {
                        snapshot_block = device.BlockHWRParametersDict[dev_addr];
                    }
                }



            }

            if (_settingsHolder != null)
            {
                // When no snapshot is available, the existing controls are left unchanged and keep
                // their last displayed values.
                if (snapshot_block != null)
                {

                    int _cntrlsNum = _settingsHolder.GetCntrlsNum();

                    for (int i = 0; i < _cntrlsNum; i++)
                    {
                        var curCntrl = _settingsHolder.GetCntrl(i);

                        // Only controls whose Tag is an IdentityStruct for the line-type field are
                        // refreshed; header, placeholder and other controls are skipped.
                        if ((curCntrl.Tag is IdentityStruct) && (((IdentityStruct)curCntrl.Tag).PoleIdentity is enum_rxtx_dgtl_settings_identity) && ((enum_rxtx_dgtl_settings_identity)((IdentityStruct)curCntrl.Tag).PoleIdentity == enum_rxtx_dgtl_settings_identity.Rxdgtl_type))
                        {
                            IdentityStruct curTag = (IdentityStruct)curCntrl.Tag;

                            var LineState = snapshot_block.GetStringForEnum(curTag);

                            // The cast relies on FillRxDgtlHWRP having put this tag only on combo
                            // boxes.
                            ComboBox cb = (ComboBox)curCntrl;


                            // A null or unmatched string gives index -1, which falls into the red
                            // branch. The previous selection is not cleared there, only the colour
                            // changes.
                            int index = cb.Items.IndexOf(LineState);
                            if (index >= 0)
                            {
                                cb.SelectedIndex = index;
                                cb.BackColor = Color.White;
                            }
                            else
                            {
                                cb.BackColor = Color.Red;
                            }


                        }
                    }





                }
            }
        }
    }
}
