/*
 * Shows the right-hand area, which holds one FieldsPanel per block address with only the selected
 * one visible. Refill brings Panels in line with an address list. Existing panels re-read their
 * values. Missing panels are built from the device type and subtype derived from the address, with
 * address 0 getting the common panel. Panels whose address is gone are removed and disposed. New
 * panels fill the area, start hidden, and have every non-button field marked read-only.
 * AcceptChanges is passed on to every field of every panel.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CommClassLib.Utils;
using CommClassLib.Device;
using CommClassLib.Controls;

namespace PelleLin
{
    public class ctlSettingsAdvPanels : Panel
    {
        /// <summary>
        /// Holds entries only for addresses that got a panel. Selecting a block with no entry
        /// leaves the area empty.
        /// </summary>
        public Dictionary<byte, FieldsPanel> Panels;

        private FieldsPanel _SelectedPanel;
        public FieldsPanel SelectedPanel
        {
            get { return _SelectedPanel; }
            set
            {
                FieldsPanel old = SelectedPanel;
                FieldsPanel n = value;
                // Compares by reference; on a change the old panel is hidden and the new one
                // shown, and null hides the current one.
                if (!ReferenceEquals(old, n))
                {
                    _SelectedPanel = value;
                    OnSelectedPanelChanged(old, n);
                }
            }
        }

        public event ChangedEventHandler<FieldsPanel> SelectedPanelChanged;

        protected virtual void OnSelectedPanelChanged(FieldsPanel o, FieldsPanel n)
        {
            if (o != null)
            {
                o.Visible = false;
            }
            if (n != null)
            {
                n.Visible = true;
            }
            ChangedEventArgs<FieldsPanel> eventArgs = new ChangedEventArgs<FieldsPanel>(o, n);
            if (SelectedPanelChanged != null)
            {
                SelectedPanelChanged(this, eventArgs);
            }
        }

        public ctlSettingsAdvPanels()
        {
            Panels = new Dictionary<byte, FieldsPanel>();
        }

        public void Refill(IEnumerable<byte> addrs)
        {
            // Starts with every existing key and strikes off each address in the new list.
            // Whatever is left is stale.
            List<byte> removeAddrs = new List<byte>(Panels.Keys);

            DeviceSettingsDict actualSettings = Device_t.Instance.GetActualSettings();
            foreach (byte addr in addrs)
            {
                // Type and subtype come from the address alone, and they are used only when the
                // actual settings contain that address.
                t_cbnt_ntwrk_dev_type devtype = (t_cbnt_ntwrk_dev_type)Device_t.CBNT_NTWRK_DEV_TYPE_GET(addr);
                t_cbnt_ntwrk_dev_subtype devsubtype = Device_t.GetDeviceSubTypeFromDevAdd(addr);
                FieldsPanel panel = null;
                // An existing panel is re-read in place, not rebuilt, so its controls and
                // visibility are kept.
                if (Panels.TryGetValue(addr, out panel))
                {
                    panel.Read();
                }
                else
                {
                    if (addr == 0)
                    {
                        panel = new ctlSettingsAdvCommon();
                    }
                    else
                    {
                        BlockSettingsAbstract settings;
                        // A new panel is built only when the device's actual settings hold this
                        // address.
                        if (actualSettings.TryGetValue(addr, out settings))
                        {
                            // Unknown types build nothing. For COMMON the subtype decides, and
                            // both channel subtypes share the RxTx panel. Any other subtype leaves
                            // the panel null, so no entry is made.
                            switch (devtype)
                            {
                                case t_cbnt_ntwrk_dev_type.ERM:
                                    {
                                        panel = new ctlSettingsAdvERM(addr);
                                    } break;
                                case t_cbnt_ntwrk_dev_type.MM:
                                    {
                                        panel = new ctlSettingsAdvMM(addr);
                                    } break;
                                case t_cbnt_ntwrk_dev_type.CCM:
                                    {
                                        panel = new ctlSettingsAdvCCM(addr);
                                    } break;
                                case t_cbnt_ntwrk_dev_type.RXTX:
                                    {
                                        panel = new ctlSettingsAdvRxTx(addr);
                                    } break;
                                case t_cbnt_ntwrk_dev_type.COMMON:
                                    {
                                        switch(devsubtype)
                                        {
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_HF_CHANNEL:
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_RX_TX_DIGITAL_CHANNEL:
                                                // на середине трассы
                                                {
                                                    panel = new ctlSettingsAdvRxTx(addr);
                                                } break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_INPUT: // Входной
                                                {
                                                    panel = new ctlSettingsAdvInput(addr);
                                                } break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_OUTPUT: // Выходной
                                                {
                                                    panel = new ctlSettingsAdvOutput(addr);
                                                } break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_LPA:  // С линейной АПС
                                                {
                                                    panel = new ctlSettingsAdvLPA(addr);
                                                } break;
                                            case t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_FPA: // С функциональной АПС
                                                {
                                                    panel = new ctlSettingsAdvFPA(addr);
                                                } break;
                                            default:
                                                break;
                                        }
                                    } break;
                            }
                        }
                    }

                    if (panel != null)
                    {
                        panel.Dock = DockStyle.Fill;
                        // Stays hidden until SelectedPanel points at it.
                        panel.Visible = false;
                        panel.Colorized = true;

                        // Every field is locked, because this screen only displays settings. A button
                        // holds no setting: it keeps the state its panel gave it (LPA calibration).
                        foreach (IFieldControl fld in panel.Fields)
                            if (!(fld is FieldControlButton))
                                fld.MarkReadonly();
                        
                        // Registers the panel under its address and adds it as a child so it can
                        // be shown.
                        Panels[addr] = panel;
                        this.Controls.Add(panel);
                    }
                }
                // Every listed address is struck off, including one that got no panel, so only
                // addresses missing from the list are disposed.
                removeAddrs.Remove(addr);
            }
            foreach (byte addr in removeAddrs)
            {
                // A stale panel leaves the dictionary and Controls before it is disposed.
                FieldsPanel panel = Panels[addr];
                Panels.Remove(addr);
                this.Controls.Remove(panel);
                panel.Dispose();
            }
        }

        public void AcceptChanges()
        {
            // Calls AcceptChanges on every field, buttons included, across all panels.
            foreach (FieldsPanel panel in Panels.Values)
            {
                foreach (IFieldControl fld in panel.Fields)
                {
                    fld.AcceptChanges();
                }
            }
        }
    }
}
