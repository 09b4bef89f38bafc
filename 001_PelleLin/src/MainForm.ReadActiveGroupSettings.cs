/*
 * Copies the values a user entered on the settings pages of the active block group into the device
 * model, choosing a reader by the group's block type. For ERM and MM groups it pairs each settings
 * holder with the block address at the same index and updates that block's entry from the current
 * settings dictionary. All other listed types hand the whole group to a type-specific reader. A
 * null active group, or a block type with no case, reads nothing.
 */
using CommClassLib.Device;
using CommClassLib.Utils;
using PelleLin.BlockSettings.BlockSettingsRead;

namespace PelleLin
{
    public partial class MainForm
    {
        /// <summary>
        /// Переносит значения, введённые на страницах настроек активной группы блоков, в модель
        /// устройства. Читатель выбирается по типу блоков группы, так же как _UpdateSettings
        /// выбирает, чем эти страницы заполнить (и как ReadActiveGroupHWRP для калибровок).
        /// </summary>
        private void ReadActiveGroupSettings()
        {
            var bg = activeBlockGroup_settings;
            if (bg == null)
                return;
            switch (bg.BlockType)
            {
                case t_cbnt_ntwrk_dev_type.ERM:
                case t_cbnt_ntwrk_dev_type.MM:
                    {
                        // Entries are looked up by block address, so the actual settings must
                        // already hold an entry for each address of the group.
                        DeviceSettingsDict actual = Device.GetActualSettings();
                        var addrs = bg.GetAddrLst();
                        // Holder i belongs to address i, and the loop stops at the shorter of the
                        // two lists. For example, 3 holders and 2 addresses read only the first 2
                        // holders, and the third is ignored.
                        for (int i = 0; i < bg.lst_settingsHolder.Count && i < addrs.Count; i++)
                        {
                            BlockSettingsAbstract settings;
                            // An address with no entry, or with a null entry, is skipped, so the
                            // values on that block's page are not read.
                            if (!actual.TryGetValue(addrs[i], out settings) || settings == null)
                                continue;
                            var holder = bg.lst_settingsHolder[i];
                            // ERM blocks also read the relay driver part; MM blocks read only
                            // their own values before the common parts.
                            if (bg.BlockType == t_cbnt_ntwrk_dev_type.ERM)
                            {
                                // The ref binds to the local variable. A replacement object made
                                // by one reader reaches the later readers in this iteration, but
                                // the assignment alone does not change the dictionary entry.
                                BlockSettingsRead_ERMSettings.ReadAllERMValues(holder, ref settings);
                                BlockSettings_ReadCommonSettings.Read_Util_RelayDriver_Settings_nt(holder, ref settings);
                            }
                            else
                            {
                                BlockSettingsRead_MMSettings.ReadAllMMValues(holder, ref settings);
                            }
                            // Both ERM and MM read the profile and common parts after their
                            // type-specific values.
                            BlockSettings_ReadCommonSettings.Read_ProfileExePa_Settings_nt(holder, ref settings);
                            BlockSettings_ReadCommonSettings.Read_Util_CommonPart_Settings_nt(holder, ref settings);
                        }
                    }
                    break;
                case t_cbnt_ntwrk_dev_type.RXTX:
                    // The RXTX, COMMON and CCM readers get the whole group and Device, so matching
                    // pages to blocks is left to them.
                    BlockSettingsRead_RXSettings.ReadAllRxUfValues(bg, Device);
                    break;
                case t_cbnt_ntwrk_dev_type.COMMON:
                    BlockSettings_ReadCommonSettings.Read_Common_Settings(bg, Device);
                    break;
                case t_cbnt_ntwrk_dev_type.CCM:
                    BlockSettingsRead_CCMSettings.ReadAllCCMValues(bg, Device);
                    break;
                case t_cbnt_ntwrk_dev_type.ALL:
                    // Группа общих настроек ("один для всех") сетевого контроллера.
                    BlockSettingsRead_OneForAllSettings.ReadAllOneForAllValues(bg);
                    break;
            }
        }
    }
}
