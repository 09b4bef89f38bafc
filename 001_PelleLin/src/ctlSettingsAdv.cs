/*
 * Builds the advanced settings view from a block list on the left and a panel area on the right,
 * and keeps both in step with the device's actual settings. Refill takes the addresses from
 * Device.GetActualSettings, adds address 0 for the common entry when any block exists, and passes
 * that one list to both children so block and panel keys match. Selecting a block shows the panel
 * with the same address. Refill runs on Load, on the device's DataLoaded event, and after a script
 * with signature 0x0F finishes; that last path runs on the parent form's thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Utils;
using CommClassLib.Controls;
using CommClassLib.Device;
using CommClassLib.Scripts;
using CommClassLib.RequestManager;

namespace PelleLin
{
    public class ctlSettingsAdv: UserControl
    {
        /// <summary>
        /// Device and ScriptMachine are shared singletons, and the constructor attaches this
        /// instance's handlers to their events.
        /// </summary>
        private static Device_t Device = Device_t.Instance;

        private System.ComponentModel.IContainer components;
        private ctlSettingsAdvBlocks ctlSettingsAdvBlocks;
        private ctlSettingsAdvPanels ctlSettingsAdvPanels;

        /// <summary>
        /// Keyed by block address. The keys line up with ctlSettingsAdvBlocks.Blocks because both
        /// children are refilled from the same list.
        /// </summary>
        public Dictionary<byte, FieldsPanel> Panels
        {
            get
            {
                return ctlSettingsAdvPanels.Panels;
            }
        }

        private static ScriptMachine ScriptMachine = ScriptMachine.Instance;
        
        public ctlSettingsAdv()
        {
            InitializeComponent();
            ctlSettingsAdvBlocks.SelectedBlockChanged += new ChangedEventHandler<ctlSettingsAdvBlock>(ctlSettingsAdvPanels_OnSelectedBlockChanged);

            this.Load += new EventHandler(Refill_FileLoaded);
            Device.DataLoaded += new EventHandler(Refill_FileLoaded);
            ScriptMachine.ScriptFinished += new ScriptResultHandler(Refill_OnSettingsReaded);
        }

        //Выбрали блок - необходимо модифицировать панель свойств чтобы соответствовать выбранному блоку
        private void ctlSettingsAdvPanels_OnSelectedBlockChanged(object sender, ChangedEventArgs<ctlSettingsAdvBlock> e)
        {
            // The panel stays null when no block is selected or when no panel was built for the
            // address, so the assignment below then hides whichever panel was shown.
            FieldsPanel panel = null;
            if (e.New != null)
            {
                byte addr = e.New.Addr;
                Panels.TryGetValue(addr, out panel);
            }
            ctlSettingsAdvPanels.SelectedPanel = panel;
        }

        //Загрузка новых настроек блоков из устройства - перезаполнение всех блоков и панелей
        private void Refill_OnSettingsReaded(object sender, ValueEventArgs<Script> e)
        {
            if (e.Value.Signature == 0x0F) //Закачаны настройки с публичного интерфейса
            {
                // The work goes through form.Invoke so it runs on the thread that owns the form.
                // If there is no parent form, or its handle is not created yet, the event is
                // ignored.
                Form form = this.GetParentForm();
                if (form != null && form.IsHandleCreated)
                {
                    form.Invoke(new MethodInvoker(() =>
                    {
                        // Fields accept their current values first, and only then does Refill
                        // re-read the existing panels.
                        ctlSettingsAdvPanels.AcceptChanges();
                        Refill();
                    }));
                }
            }
        }


        //Если в приложение загружен новый файл то перезаполняеем блоки и панели
        public void Refill_FileLoaded(object sender, EventArgs e)
        {
            // Field changes are accepted only when the connection is not Good. With a good
            // connection, Refill runs without it.
            if (RequestManager_t.Instance.Connection != t_ConnectionStat.Good)
            {
                ctlSettingsAdvPanels.AcceptChanges();
            }
            Refill();
        }

        public void Refill()
        {
            List<byte> addrs = new List<byte>(Device.GetActualSettings().Keys);
            if (addrs.Count > 0)
            {
                // Example: keys {0x51, 0x52} give {0x51, 0x52, 0}. No keys gives an empty list, so
                // both children are emptied and no common entry appears.
                addrs.Add((byte)0); //Добавим общие свойства  
            }
            ctlSettingsAdvBlocks.Refill(addrs);
            ctlSettingsAdvPanels.Refill(addrs);

            // A default is chosen only when nothing is selected. A selection whose block survives
            // the refill is kept, because ctlSettingsAdvBlocks.Refill clears it only when that
            // block is removed.
            if (ctlSettingsAdvBlocks.SelectedBlock == null && ctlSettingsAdvBlocks.Blocks.Count > 0)
            {
                // Prefers the block at address 0x51. Without one, it falls back to the first entry
                // in the Blocks list.
                ctlSettingsAdvBlock selBlock = ctlSettingsAdvBlocks.Blocks.Find((ctlSettingsAdvBlock itm) => { return itm.Addr == 0x51; }); //Выбирать поумолчанию КБНТ
                if (selBlock == null)
                    selBlock = ctlSettingsAdvBlocks.Blocks[0];
                ctlSettingsAdvBlocks.SelectedBlock = selBlock;
            }

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ctlSettingsAdvPanels = new ctlSettingsAdvPanels();
            this.ctlSettingsAdvBlocks = new ctlSettingsAdvBlocks();
            this.SuspendLayout();
            this.ctlSettingsAdvPanels.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.ctlSettingsAdvPanels.BorderStyle = BorderStyle.FixedSingle;
            this.ctlSettingsAdvPanels.Location = new Point(193, 3);
            this.ctlSettingsAdvPanels.Name = "ctlSettingsAdvPanels";
            this.ctlSettingsAdvPanels.SelectedPanel = null;
            this.ctlSettingsAdvPanels.Size = new Size(768, 456);
            this.ctlSettingsAdvPanels.TabIndex = 0;
            this.ctlSettingsAdvBlocks.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
            this.ctlSettingsAdvBlocks.AutoScroll = true;
            this.ctlSettingsAdvBlocks.BorderStyle = BorderStyle.FixedSingle;
            this.ctlSettingsAdvBlocks.Location = new Point(3, 3);
            this.ctlSettingsAdvBlocks.Name = "ctlSettingsAdvBlocks";
            this.ctlSettingsAdvBlocks.SelectedBlock = null;
            this.ctlSettingsAdvBlocks.Size = new Size(184, 456);
            this.ctlSettingsAdvBlocks.TabIndex = 1;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.ctlSettingsAdvBlocks);
            this.Controls.Add(this.ctlSettingsAdvPanels);
            this.Name = "ctlSettingsAdv";
            this.Size = new Size(964, 462);
            this.ResumeLayout(false);
        }
    }
}
