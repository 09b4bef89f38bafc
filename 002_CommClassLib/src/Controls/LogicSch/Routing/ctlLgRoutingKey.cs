/*
 * A Windows Forms user control that edits one LgRoutingKey through a group combo box, a number
 * spinner, inverse and grouped check boxes and a value spinner bound to BitNum. Binding runs both
 * ways: each editor has an _OnKeyChanged handler on the control's own KeyChanged event, which
 * moves that editor's subscriptions from the old key's change events to the new key's and then
 * refreshes the editor. Each editor's own change event writes back into Key. The constructor wires
 * every handler before assigning Key, so that first assignment fills all editors.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.Controls.LogicSch.Routing
{
    public partial class ctlLgRoutingKey : UserControl
    {
        /// <summary>
        /// Null until the constructor assigns it; every read and write handler goes through Key and
        /// skips work when it is null.
        /// </summary>
        private LgRoutingKey _Key;
        /// <summary>Ключ</summary>
        public LgRoutingKey Key 
        {
            get => _Key;
            // The old key is kept so the handlers can unsubscribe from it, and _Key is assigned
            // before the event fires, so handlers that read Key already see the new key.
            set { if (_Key != value) { var old = _Key; _Key = value; 
                        OnKeyChanged(old, value); } }
        }
        /// <summary>Событие изменения ключа</summary>
        public event ChangedEventHandler<LgRoutingKey> KeyChanged;
        /// <summary>Событие для изменения ключа</summary>
        private void OnKeyChanged(LgRoutingKey o, LgRoutingKey n) 
        {
            // KeyChanged is raised only when the setter's != check finds a change.
            var arg = new ChangedEventArgs<LgRoutingKey>(o, n);
            if (KeyChanged != null)
                KeyChanged(this, arg);
        }
        public ctlLgRoutingKey(LgRoutingKey key)
        {
            // Must run first, because the handler wiring below touches the child controls it
            // creates.
            InitializeComponent();
            // Заполнение граппы
            cbGrp_Refill();

            // Handlers run in subscription order, so on a key change the group is shown before
            // nudNum gets its group-dependent maximum.
            KeyChanged += cbGrp_OnKeyChanged;
            cbGrp.SelectedIndexChanged += cbGrp_SelectedIndexChanged;

            KeyChanged += nudNum_OnKeyChanged;
            nudNum.ValueChanged += nudNum_Write;

            KeyChanged += cbInv_OnKeyChanged;
            cbInv.CheckedChanged += cbInv_Write;

            KeyChanged += cbGrouped_OnKeyChanged;
            cbGrouped.CheckedChanged += cbGrouped_Write;

            KeyChanged += nudValue_OnKeyChanged;
            nudValue.ValueChanged += nudValue_Write;

            // Fires KeyChanged so every editor reads the key. A null key passed here equals the
            // null field, so no event fires and the editors keep their designer defaults.
            Key = key;
        }
        /// <summary>Заполнение группы</summary>
        private void cbGrp_Refill() 
        {
            // Clearing first keeps repeated refills from duplicating items. The index handlers
            // below map positions through GetValues, so this list is expected to follow that same
            // order.
            cbGrp.Items.Clear();
            cbGrp.Items.AddRange(LgRoutingKeyGroupsEx.ToStringsAll());
        }
        /// <summary>Если сменился ключ</summary>
        private void cbGrp_OnKeyChanged(object sender, ChangedEventArgs<LgRoutingKey> e) 
        {
            // Com is only a placeholder for a missing side; the refresh uses only e.New.
            LgRoutingKeyGroups oGrp = LgRoutingKeyGroups.Com, nGrp = LgRoutingKeyGroups.Com;
            if (e.Old != null) 
            {
                oGrp = e.Old.KeyGroup;
                e.Old.KeyGroupChanged -= cbGrp_OnKeyGroupChanged;
            }
            if (e.New != null) 
            {
                nGrp = e.New.KeyGroup;
                e.New.KeyGroupChanged += cbGrp_OnKeyGroupChanged;
            }
            // Called directly because swapping keys raises no KeyGroupChanged, yet the combo box
            // must show the new key's group.
            cbGrp_OnKeyGroupChanged(this, new ChangedEventArgs<LgRoutingKeyGroups>(oGrp, nGrp));
        }
        /// <summary>Если сменилась группа ключа</summary>
        private void cbGrp_OnKeyGroupChanged(object sender, ChangedEventArgs<LgRoutingKeyGroups> e) 
        {
            // IndexOf gives -1 for a group not in the list, which clears the selection.
            List<LgRoutingKeyGroups> l = new List<LgRoutingKeyGroups>(LgRoutingKeyGroupsEx.GetValues());
            // Возможно при ошибке индекс сбросится в 0, а не будет -1, что будет хуже
            cbGrp.SelectedIndex = l.IndexOf(e.New);
        }
        /// <summary>Если сменился индекс в списке групп чтобы обновить ключ</summary>
        private void cbGrp_SelectedIndexChanged(object sender, EventArgs e) 
        {
            // The programmatic selection in cbGrp_OnKeyGroupChanged also lands here and writes the
            // shown group back into Key.
            if (Key != null) { 
                int i = cbGrp.SelectedIndex;
                // The selected position indexes this array, e.g. index 2 picks the third value of
                // GetValues.
                LgRoutingKeyGroups[] arr = LgRoutingKeyGroupsEx.GetValues();
                // Обновление ключа (обработчик добавлен тут, chek for recursion - не нужен)
                Key.KeyGroup = arr[i];
            }
        }

        /// <summary>Если смена ключа</summary>
        private void nudNum_OnKeyChanged(object sender, ChangedEventArgs<LgRoutingKey> e) 
        {
            // Zero and Com stand in when a side is null, so with no new key nudNum is set to 0.
            byte oNum = 0, nNum = 0;
            LgRoutingKeyGroups oGrp = LgRoutingKeyGroups.Com, nGrp = LgRoutingKeyGroups.Com;
            // Обработка ключа
            if (e.Old != null) 
            {
                oNum = e.Old.KeyNum;
                oGrp = e.Old.KeyGroup;
                e.Old.KeyGroupChanged -= nudNum_MaxUpdate;
                e.Old.KeyNumChanged -= nudNum_Read;
            }
            // Обработка ключа
            if (e.New != null) 
            {
                nNum = e.New.KeyNum;
                nGrp = e.New.KeyGroup;
                e.New.KeyGroupChanged += nudNum_MaxUpdate;
                e.New.KeyNumChanged += nudNum_Read;
            }
            // The maximum is set before the value, because NumericUpDown throws when Value is set
            // above Maximum.
            nudNum_MaxUpdate(this, new ChangedEventArgs<LgRoutingKeyGroups>(oGrp, nGrp));
            nudNum_Read(this, new ChangedEventArgs<byte>(oNum, nNum));
        }
        /// <summary>Обновление максимального значения путём изменения группы</summary>
        private void nudNum_MaxUpdate(object sender, ChangedEventArgs<LgRoutingKeyGroups> e) 
        {
            // If the new maximum is below the current value, NumericUpDown lowers the value to it
            // and raises ValueChanged, so nudNum_Write stores the clamped number into Key.KeyNum.
            int max = LgRoutingKeyGroupsEx.GetKeysMax(e.New);
            nudNum.Maximum = max;
        }
        /// <summary>Чтение номера</summary>
        private void nudNum_Read(object sender, ChangedEventArgs<byte> e) 
        {
            // The byte widens to decimal; it must not exceed the maximum set in nudNum_MaxUpdate.
            nudNum.Value = e.New;
        }
        /// <summary>Запись номера</summary>
        private void nudNum_Write(object sender, EventArgs e) 
        {
            // Also runs when nudNum_Read sets the value, writing the same number back into the
            // key.
            if (Key != null)
                Key.KeyNum = (byte)nudNum.Value;
        }

        /// <summary>Если смена ключа</summary>
        private void cbInv_OnKeyChanged(object sender, ChangedEventArgs<LgRoutingKey> e) 
        {
            // The old and new flags are gathered, but cbInv_Read takes its value from Key itself.
            bool oInv = false, nInv = false;
            if (e.Old != null) 
            {
                oInv = e.Old.Inverse;
                e.Old.InverseChanged -= cbInv_Read;
            }
            if (e.New != null) 
            {
                nInv = e.New.Inverse;
                e.New.InverseChanged += cbInv_Read;
            }
            cbInv_Read(this, new ChangedEventArgs<bool>(oInv, nInv));
        }
        /// <summary>Чтение флага инверсии</summary>
        private void cbInv_Read(object sender, ChangedEventArgs<bool> e) 
        {
            // Reads Key rather than the event args, so the box is unchecked whenever there is no
            // key.
            cbInv.Checked = Key != null && Key.Inverse;
        }
        /// <summary>Запись флага инверсии</summary>
        private void cbInv_Write(object sender, EventArgs e) 
        {
            // Also runs when cbInv_Read changes the box, writing back the value just read.
            if (Key != null)
                Key.Inverse = cbInv.Checked;
        }

        /// <summary>Если смена ключа</summary>
        private void cbGrouped_OnKeyChanged(object sender, ChangedEventArgs<LgRoutingKey> e) 
        {
            // Same pattern as the inverse flag, applied to Grouped.
            bool oInv = false, nInv = false;
            if (e.Old != null) 
            {
                oInv = e.Old.Grouped;
                e.Old.GroupedChanged -= cbGrouped_Read;
            }
            if (e.New != null) 
            {
                nInv = e.New.Grouped;
                e.New.GroupedChanged += cbGrouped_Read;
            }
            cbGrouped_Read(this, new ChangedEventArgs<bool>(oInv, nInv));
        }
        /// <summary>Чтение флага группового ключа</summary>
        private void cbGrouped_Read(object sender, ChangedEventArgs<bool> e) 
        {
            // With a null Key the box is cleared.
            cbGrouped.Checked = Key != null && Key.Grouped;
        }
        /// <summary>Запись флага группового ключа</summary>
        private void cbGrouped_Write(object sender, EventArgs e) 
        {
            if (Key != null)
                Key.Grouped = cbGrouped.Checked;
        }

        /// <summary>Если смена ключа</summary>
        private void nudValue_OnKeyChanged(object sender, ChangedEventArgs<LgRoutingKey> e) 
        {
            // The value spinner is bound to BitNum, not to a separate value property.
            byte oNum = 0, nNum = 0;
            if (e.Old != null) 
            {
                oNum = e.Old.BitNum;
                e.Old.BitNumChanged -= nudValue_Read;
            }
            if (e.New != null) 
            {
                nNum = e.New.BitNum;
                e.New.BitNumChanged += nudValue_Read;
            }
            nudValue_Read(this, new ChangedEventArgs<byte>(oNum, nNum));
        }
        /// <summary>Чтение значения</summary>
        private void nudValue_Read(object sender, ChangedEventArgs<byte> e) 
        {
            // The designer sets nudValue's maximum to 255, so any byte fits.
            nudValue.Value = e.New;
        }
        /// <summary>Запись значения</summary>
        private void nudValue_Write(object sender, EventArgs e) 
        {
            // The cast cannot overflow, because the spinner is limited to 0 to 255.
            if (Key != null)
                Key.BitNum = (byte)nudValue.Value;
        }
    }
}
