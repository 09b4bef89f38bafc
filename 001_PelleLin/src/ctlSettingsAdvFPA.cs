/*
 * Builds a settings panel that shows and edits one device's Ethernet IP address, gateway and
 * subnet mask. The constructor adds a bold group to the inherited Fields list and puts three text
 * fields inside it. Each field carries the device address and an Ethernet identity in its Args,
 * and all three share IP_Read and IP_Write. Those two methods look up the device's block settings
 * by address in Device_t.Instance.GetActualSettings(). CmdsCsIndi_Read and CmdsCsIndi_Write
 * translate between a stored byte and a combo box item by matching the item's text.
 */
using System;
using System.Net;
using CommClassLib.Device;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Scripts;

namespace PelleLin
{
    /// <summary>
    /// The constructor both builds and reads the fields, so a new instance already shows the values
    /// present in the actual settings for its address.
    /// </summary>
    public class ctlSettingsAdvFPA : FieldsPanel
    {
        private Device_t Device = Device_t.Instance;
        private ScriptMachine ScriptMachine = ScriptMachine.Instance;

        public ctlSettingsAdvFPA(byte devAddr)
        {
                        
            var devNetworkType = Device_t.CBNT_NTWRK_DEV_TYPE_GET(devAddr);
            var devNetworkSubType = Device_t.GetDeviceSubTypeFromDevAdd(devAddr);

            #region IP Cache
            
            // The group goes into the panel's Fields, and the three text fields go into the
            // group's own Fields list, so they appear nested under the bold heading.
            CommClassLib.Controls.FieldControl.FieldControlGrp fIPCache = new CommClassLib.Controls.FieldControl.FieldControlGrp();
            fIPCache.Text = "Настройки Ethernet";
            fIPCache.Font = new System.Drawing.Font(fIPCache.Font, System.Drawing.FontStyle.Bold);
            base.Fields.Add(fIPCache);

            {
                FieldControlText fpa_ip_adr = new FieldControlText();
                fpa_ip_adr.Text = "   IP-адрес";
                // Args order is fixed: IP_Read and IP_Write cast Args[0] to byte and Args[1] to
                // enum_eth_comm_identity, so devAddr must be a byte and come first.
                fpa_ip_adr.Args.Add(devAddr);
                fpa_ip_adr.Args.Add(Device_t.enum_eth_comm_identity.IP);
                fpa_ip_adr.ReadFunc = IP_Read;
                fpa_ip_adr.WriteFunc = IP_Write;
                fIPCache.Fields.Add(fpa_ip_adr);

                // Same read/write pair as the IP field; only the identity in Args[1] differs, and
                // it selects the gateway bytes.
                FieldControlText fpa_getwey = new FieldControlText();
                fpa_getwey.Text = "   Шлюз";
                fpa_getwey.Args.Add(devAddr);
                fpa_getwey.Args.Add(Device_t.enum_eth_comm_identity.GW);
                fpa_getwey.ReadFunc = IP_Read;
                fpa_getwey.WriteFunc = IP_Write;
                fIPCache.Fields.Add(fpa_getwey);

                // Again the shared pair, with the identity selecting the subnet mask bytes.
                FieldControlText fpa_subnet = new FieldControlText();
                fpa_subnet.Text = "   Маска подсети";
                fpa_subnet.Args.Add(devAddr);
                fpa_subnet.Args.Add(Device_t.enum_eth_comm_identity.MASK);
                fpa_subnet.ReadFunc = IP_Read;
                fpa_subnet.WriteFunc = IP_Write;
                fIPCache.Fields.Add(fpa_subnet);
            }
            #endregion
            // Runs after every field has its Args and handlers, so each one is read with its own
            // device address and identity.
            base.Read();
        }
        
        
        #region IP_Read & Write

        private string IP_Read(object[] args, ref bool success, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);

            Device_t.enum_eth_comm_identity identity = (Device_t.enum_eth_comm_identity)args[1];

            string ret = "";
            byte[] ip = null;

            // Tried only when the dictionary lookup succeeded, because blockSets is null
            // otherwise; success therefore ends true only if both steps succeed.
            if (success)
                success = blockSets.TryGetSettingsBytes(out ip, identity, -1, -1);

            if (success)
                ret = new IPAddress(ip).ToString();

            return ret;
        }
        
        private void IP_Write(string txt, object[] args, ref object[] output)
        {
            BlockSettingsAbstract blockSets;
            bool success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[0], out blockSets);
            Device_t.enum_eth_comm_identity identity = (Device_t.enum_eth_comm_identity)args[1];
            System.Net.IPAddress ret = null;
            if (success && System.Net.IPAddress.TryParse(txt, out ret))
            {
                blockSets.SetSettingsValueFromObject(ret.GetAddressBytes(), identity, -1, -1);   
            }
        }
        #endregion
        
        /// <summary>
        /// Args here hold the combo itself at [0], the device address at [1] and an
        /// enum_fpa_identity at [2]. The stored byte 0..7 is mapped to a label, and the result is
        /// that label's position in the combo's Items. A byte above 7 or a failed lookup leaves txt
        /// empty, and IndexOf then gives -1 unless Items holds an empty string.
        /// </summary>
        private int CmdsCsIndi_Read(object[] args, ref bool success, ref object[] output)
        {
            FieldControlCombo combo = (FieldControlCombo)args[0];
            
            BlockSettingsAbstract blockSets;
            success = Device_t.Instance.GetActualSettings().TryGetValue((byte)args[1], out blockSets);
            
            Device_t.enum_fpa_identity identity = (Device_t.enum_fpa_identity)args[2];

            byte hold = 0;
            string txt = "";

            if (success)
                success = blockSets.TryGetSettingsByte(out hold, identity, -1, -1);
            
            if (success)
                switch (hold)
                {
                    case 0:
                        txt = "По умолчанию";
                        break;
                    case 1:
                        txt = "СФС(x1) ЦКС(x1) Раздельно";
                        break;
                    case 2:
                        txt = "СФС(x2) ИЛИ";
                        break;
                    case 3:
                        txt = "СФС(x2) Раздельно";
                        break;
                    case 4:
                        txt = "ПРМ раздельно, ПРД слитно";
                        break;
                    case 5:
                        txt = "ВХ и ВЫХ";
                        break;
                    case 6:
                        txt = "Сценарий 7";
                        break;
                    case 7:
                        txt = "Сценарий 8";
                        break;                                                
                }
            // Returning the label's index rather than the byte lets the combo list its labels in
            // any order, as long as the strings match the switch exactly.
            return combo.Items.IndexOf(txt);
        }
        
        /// <summary>
        /// Reverse of CmdsCsIndi_Read: the selected item's text, not its position, is mapped back
        /// to 0..7. Selecting the item whose text equals the case-3 label stores 3 wherever it sits
        /// in the list. Text matching no case stores 0.
        /// </summary>
        private void CmdsCsIndi_Write(int inx, object[] args, ref object[] output)
        {
            FieldControlCombo combo = (FieldControlCombo)args[0];
            BlockSettingsAbstract blockSets = null;
            // The && short-circuit skips the lookup when inx is -1 (no selection), so nothing is
            // written in that case.
            bool ret = inx > -1 &&
                                    Device_t.Instance.GetActualSettings().TryGetValue((byte)args[1], out blockSets);
            if (ret)
            {
                byte val = 0;
                string txt = combo.Items[inx].ToString();
                switch (txt)
                {
                    case "По умолчанию":
                        val = 0;
                        break;
                    case "СФС(x1) ЦКС(x1) Раздельно":
                        val = 1;
                        break;
                    case "СФС(x2) ИЛИ":
                        val = 2;
                        break;
                    case "СФС(x2) Раздельно":
                        val = 3;
                        break;
                    case "ПРМ раздельно, ПРД слитно":
                        val = 4;
                        break;
                    case "ВХ и ВЫХ":
                        val = 5;
                        break;
                    case "Сценарий 7":
                        val = 6;
                        break;
                    case "Сценарий 8":
                        val = 7;
                        break;                                
                }
                Device_t.enum_fpa_identity identity = (Device_t.enum_fpa_identity)args[2];
                blockSets.SetSettingsValueFromObject(val, identity, -1, -1);
            }
        }
    }
}
