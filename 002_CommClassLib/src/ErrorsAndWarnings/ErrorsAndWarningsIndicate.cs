/*
 * Tracks active troubles, each an integer id with a list of block bytes, and mirrors them into the
 * drop-down menu of a ToolStripDropDownButton. TroubleOccured and RemoveTrouble update
 * OccuredTroublesDict, then call the derived DropDownMenuFill to rebuild the items, and show the
 * button only when the menu has items. WarningsIndicate turns its codes into captions, while
 * ErrorsIndicate adds items with empty text. Handlers registered through DelegateSet are attached
 * to items during a rebuild, so a handler added later appears only after the next update.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CommClassLib.ErrorsAndWarnings
{
    public abstract class ErrorsAndWarningsIndicateAbstract
    {
        /// <summary>
        /// Set by each derived constructor. Every update reads its DropDownItems and sets its
        /// Visible, so it must be assigned before any trouble is reported.
        /// </summary>
        protected ToolStripDropDownButton downButton;
        /// <summary>
        /// Stores the caller's list instance rather than a copy, so later changes to that list
        /// appear at the next rebuild. TroubleOccured never stores an empty list.
        /// </summary>
        public Dictionary<int, List<byte>> OccuredTroublesDict; //key=trouble_id, value=list<block_number>

        public Dictionary<int, EventHandler> OnErrorOccurredHandlerDict; //key=trouble_id, value = handler

        /// <summary>
        /// Must clear and rebuild downButton's items from OccuredTroublesDict. The base class
        /// decides visibility from the item count this leaves.
        /// </summary>
        protected abstract void DropDownMenuFill();

        /// <summary>
        /// When the id is present, returns the stored list itself, so editing the result edits the
        /// entry. Otherwise returns a new empty list that is not stored.
        /// </summary>
        public List<byte> GetListOfTroublesBlock(int trouble)
        {
            var blocks = new List<byte>();
            if (this.OccuredTroublesDict.ContainsKey(trouble))
            {
                blocks = this.OccuredTroublesDict[trouble];
            }
            return blocks;
        }

        /// <summary>
        /// An empty list clears the trouble: an existing entry is removed and a new id is not
        /// added. A non-empty list replaces the entry or adds it. For example, TroubleOccured(1,
        /// [3, 5]) followed by TroubleOccured(1, []) leaves no entry for 1, and the button hides if
        /// no other item remains.
        /// </summary>
        public void TroubleOccured(int trouble, List<byte> lst_num_blocks)
        {
            if (this.OccuredTroublesDict != null && this.OccuredTroublesDict.ContainsKey(trouble))
            {
                if (lst_num_blocks.Count > 0)
                {
                    this.OccuredTroublesDict[trouble] = lst_num_blocks;
                }
                else
                {
                    this.OccuredTroublesDict.Remove(trouble);
                }
            }
            else
            {
                if (lst_num_blocks.Count > 0)
                {
                    this.OccuredTroublesDict.Add(trouble, lst_num_blocks);
                }
            }
            // The menu is rebuilt and visibility reset on every call, even when the dictionary did
            // not change.
            this.DropDownMenuFill();
            this.downButton.Visible = (this.downButton.DropDownItems.Count != 0);
        }

        /// <summary>
        /// An unknown id leaves the dictionary unchanged but still triggers a rebuild.
        /// </summary>
        public void RemoveTrouble(int trouble)
        {
            if (this.OccuredTroublesDict != null && this.OccuredTroublesDict.ContainsKey(trouble))
            {
                this.OccuredTroublesDict.Remove(trouble);
            }

            this.DropDownMenuFill();
            this.downButton.Visible = (this.downButton.DropDownItems.Count != 0);
        }

        /// <summary>
        /// Registering the same handler twice for one id makes it run twice per click, because +=
        /// appends it to the existing delegate.
        /// </summary>
        public void DelegateSet(int trouble, EventHandler onError)
        {
            if (this.OnErrorOccurredHandlerDict.ContainsKey(trouble))
            {
                this.OnErrorOccurredHandlerDict[trouble] += onError;
            }
            else
            {
                this.OnErrorOccurredHandlerDict.Add(trouble, onError);
            }
        }
    }

    public class WarningsIndicate : ErrorsAndWarningsIndicateAbstract
    {
        /// <summary>
        /// Cast to int and used as dictionary keys, so MmErmWrongLocation is 0 and OldFirmwareCCM
        /// is 4.
        /// </summary>
        public enum WarningsCodes
        {
            MmErmWrongLocation,
            PropertiesIsNotRead,
            SchIsNotRead,
            KeysStateIsNotRead,
            OldFirmwareCCM
        };

        public WarningsIndicate(ToolStripDropDownButton ddb)
        {
            this.downButton = ddb;
            this.OccuredTroublesDict = new Dictionary<int, List<byte>>();
            this.OnErrorOccurredHandlerDict = new Dictionary<int, EventHandler>();
        }

        protected override void DropDownMenuFill()
        {
            this.downButton.DropDownItems.Clear();
            if (this.OccuredTroublesDict != null)
            {
                foreach (var item in this.OccuredTroublesDict)
                {
                    // Stays empty for ids outside WarningsCodes, which still get an item with no
                    // text.
                    string caption = "";
                    switch (item.Key)
                    {
                        case (int)WarningsCodes.MmErmWrongLocation:
                            if (item.Value.Count > 0)
                            {
                                caption = "Указано неверное местоположение на ";
                                foreach (var id in item.Value)
                                {
                                    // Each byte in the list goes through the Device.Device_t
                                    // helpers to give a device description and a block number.
                                    // These are appended as the description, " №", the number,
                                    // then ", ".
                                    caption += Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(id), Device.Device_t.GetDeviceSubTypeFromDevAdd(id)) + " №" + Device.Device_t.GetBlockNum(id) + ", ";
                                }
                                // Strips the ", " left after the last block, along with any spaces
                                // or commas that end the last description.
                                caption = caption.TrimEnd(new char[] { ' ', ',' });
                                // The wording differs between one corrected block and several.
                                if (item.Value.Count == 1)
                                {
                                    caption += ". Значение автоматически исправлено. ";
                                }
                                else
                                {
                                    caption += ". Значения автоматически исправлены. ";
                                }
                            }
                            break;
                        case (int)WarningsCodes.PropertiesIsNotRead:
                            if (item.Value.Count > 0)
                            {
                                caption = "Не получены свойства блоков ";
                                foreach (var id in item.Value)
                                {
                                    caption += Device.Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription((Utils.t_cbnt_ntwrk_dev_type)Device.Device_t.CBNT_NTWRK_DEV_TYPE_GET(id), Device.Device_t.GetDeviceSubTypeFromDevAdd(id)) + " №" + Device.Device_t.GetBlockNum(id) + ", ";
                                }
                                caption = caption.TrimEnd(new char[] { ' ', ',' });
                                caption += ". Работа с настройками для данных блоков далее невозможна. Попробовать вычитать повторно?";
                            }
                            break;
                        // These three codes show fixed text; the list only has to be non-empty,
                        // and its contents are not used.
                        case (int)WarningsCodes.SchIsNotRead:
                            if (item.Value.Count > 0)
                            {
                                caption = "Не получена исполнительная схема. Анализ исполняемости команд на МИР не может быть произведен корректно. Попробовать вычитать повторно?  ";
                            }
                            break;
                        case (int)WarningsCodes.KeysStateIsNotRead:
                            if (item.Value.Count > 0)
                            {
                                caption = "Не получено состояние ключей МУ. Анализ исполняемости команд на МИР не может быть произведен корректно. Попробовать вычитать повторно?  ";
                            }
                            break;
                        case (int)WarningsCodes.OldFirmwareCCM:
                            if (item.Value.Count > 0)
                            {
                                caption = "Версия ВПО ЦКК не позволяет получить состояние ключей МУ. Анализ исполняемости команд на МИР не может быть произведен.";
                            }
                            break;
                        default:
                            break;
                    }
                    // When a handler is registered for the id, clicking the item invokes it.
                    if (this.OnErrorOccurredHandlerDict != null && this.OnErrorOccurredHandlerDict.ContainsKey(item.Key))
                    {
                        this.downButton.DropDownItems.Add(caption, null, this.OnErrorOccurredHandlerDict[item.Key]);
                    }
                    else
                    {
                        this.downButton.DropDownItems.Add(caption);
                    }
                }
            }
        }
    }

    public class ErrorsIndicate : ErrorsAndWarningsIndicateAbstract 
    {
        public ErrorsIndicate(ToolStripDropDownButton ddb)
        {
            this.downButton = ddb;
            this.OccuredTroublesDict = new Dictionary<int, List<byte>>();
            this.OnErrorOccurredHandlerDict = new Dictionary<int, EventHandler>();
        }

        protected override void DropDownMenuFill()
        {
            // No ids have captions here, so every active trouble adds an item with empty text.
            this.downButton.DropDownItems.Clear();
            if (this.OccuredTroublesDict != null)
            {
                foreach (var item in this.OccuredTroublesDict)
                {
                    string caption = "";
                    switch (item.Key)
                    {
                        default:
                            break;
                    }
                    if (this.OnErrorOccurredHandlerDict != null && this.OnErrorOccurredHandlerDict.ContainsKey(item.Key))
                    {
                        this.downButton.DropDownItems.Add(caption, null, this.OnErrorOccurredHandlerDict[item.Key]);
                    }
                    else
                    {
                        this.downButton.DropDownItems.Add(caption);
                    }
                }
            }
        }
    }

}
