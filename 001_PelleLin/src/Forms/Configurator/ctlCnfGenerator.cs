using CommClassLib.Device;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace PelleLin.Forms.Configurator
{
    internal partial class ctlCnfGenerator : UserControl
    {
        private Device_t Device = Device_t.Instance;

        public ctlCnfGenerator()
        {
            InitializeComponent();
            // Every combo box starts with its first item selected, so SelectedIndex is never -1
            // when Generate reads it.
            cbChannelType1.SelectedIndex = 0;
            cbChannelType2.SelectedIndex = 0;
            cbChannelType3.SelectedIndex = 0;
            cbChannelType4.SelectedIndex = 0;
            cbInputCount.SelectedIndex = 0;
            cbInputType.SelectedIndex = 0;
            cbOutputCount.SelectedIndex = 0;
            cbOutputType.SelectedIndex = 0;
            // Handlers are attached after the initial selections, so setting those selections does
            // not trigger a relayout before the control is shown.
            VisibleChanged += Controls_Visible;
            nudChannelsCount.ValueChanged += Controls_Visible;
            cbChannelType1.SelectedIndexChanged += Controls_Visible;
            cbChannelType2.SelectedIndexChanged += Controls_Visible;
            cbChannelType3.SelectedIndexChanged += Controls_Visible;
            cbChannelType4.SelectedIndexChanged += Controls_Visible;
        }

        /// <summary>
        /// One handler serves VisibleChanged, the channel counter and all four channel type boxes,
        /// so every change re-runs visibility and layout.
        /// </summary>
        protected void Controls_Visible(object sender, EventArgs e)
        {
            Controls_Visible();
        }

        /// <summary>
        /// A channel that receives (index 0, 2, 3 or 5) needs outputs, and a channel that sends
        /// (index 1, 2, 4 or 5) needs inputs. That is why "receive" sets the output flag here and
        /// "send" sets the input flag.
        /// </summary>
        protected void Controls_Visible()
        {
            //  кол-во каналов
            int channelCount = (int)nudChannelsCount.Value;
            //  видимость типов каналов
            cbChannelType1.Visible = channelCount >= 1;
            lblChannelType1.Visible = channelCount >= 1;
            cbChannelType2.Visible = channelCount >= 2;
            lblChannelType2.Visible = channelCount >= 2;
            cbChannelType3.Visible = channelCount >= 3;
            lblChannelType3.Visible = channelCount >= 3;
            cbChannelType4.Visible = channelCount >= 4;
            lblChannelType4.Visible = channelCount >= 4;
            //  если есть выход
            bool chanHasOutput = false;
            //  если есть вход
            bool chanHasInput = false;
            //  проходим по типам каналов
            foreach (ComboBox cbxChanType in new ComboBox[] { cbChannelType1, cbChannelType2, cbChannelType3, cbChannelType4 })
            {
                //  если тип канала виден
                if (cbxChanType.Visible)
                {
                    //  индекс типа канала
                    int indx = cbxChanType.SelectedIndex;
                    //  если индекс выхода
                    chanHasOutput |= indx == 0 || indx == 2 || indx == 3 || indx == 5;
                    //  если индекс входа
                    chanHasInput |= indx == 1 || indx == 2 || indx == 4 || indx == 5;
                }
            }
            //  элементы входов видны?
            lblInputCount.Visible = chanHasInput;
            lblInputType.Visible = chanHasInput;
            cbInputCount.Visible = chanHasInput;
            cbInputType.Visible = chanHasInput;
            // элементы выходов видны?
            cbOutputCount.Visible = chanHasOutput;
            cbOutputType.Visible = chanHasOutput;
            lblOutputCount.Visible = chanHasOutput;
            lblOutputType.Visible = chanHasOutput;
            //  выравнивание элементов конфигурации
            Controls_Repos();
        }

        protected void Controls_Repos()
        {
            int left, top;
            //  выравниваем элементы в левой части разделителя
            left = 5;
            top = 5;
            // Layout follows the order of the Controls collection, which is the order of the Add
            // calls in the designer. The labels in Panel1 and the editors in Panel2 must be added
            // in the same order so each row lines up.
            foreach (Label lbl in sc.Panel1.Controls)
            {
                //  если видны
                if (lbl.Visible)
                {
                    //  координаты
                    lbl.Location = new Point(left, top);
                    //  координаты для следующего элемента
                    top += lbl.Height + 5;
                }
            }
            //  выравниваем элементы в правой части разделителя
            left = 5;
            top = 5;
            // Hidden controls take no space. Each visible control goes 5 pixels below the previous
            // one.
            foreach (Control ctrl in sc.Panel2.Controls)
            {
                //  если видны
                if (ctrl.Visible)
                {
                    //  координаты
                    ctrl.Location = new Point(left, top);
                    //  координаты для следующего элемента
                    top += ctrl.Height + 5;
                }
            }
        }

        /// <summary>
        /// This rebuilds the device configuration from scratch based on the panel. Every block
        /// created earlier is cleared first.
        /// </summary>
        public void Generate()
        {
            //  конфигурация устройства
            DeviceConfigurator devcnf = DeviceConfigurator.Instance;

            //  кол-во каналов
            int channelCount = (int)nudChannelsCount.Value;

            //  типы каналов, индекс = номер канала
            //  0 ВЧ
            //  1 ОВ/ЦС
            List<int> channelTypes = new List<int>();
            //  конкретизированные типы каналов
            //  0 прм
            //  1 прд
            //  2 прм/прд
            List<int> channelTypesSpecified = new List<int>();

            //  обработка каждого канала
            for (int i = 0; i < channelCount; i++)
            {
                //  получим ComboBox типа выбранного канала
                string cbxName = string.Format("cbChannelType{0}", i + 1);
                // The combo box is looked up by its designer name in Panel2, so renaming
                // cbChannelType1..4 or moving them to another container breaks the lookup and the
                // cast.
                ComboBox cbxChannelType = (ComboBox)sc.Panel2.Controls[cbxName];
                int selIndx = cbxChannelType.SelectedIndex;
                //  добавим тип канала в список
                channelTypes.Add(selIndx < 3 ? 0 : 1);
                //  добавим конкретизированные типы для входов и выходов
                int chT = selIndx;
                // This folds the six list entries onto three directions. For example, index 4
                // (ОВ/ЦС ПРД) becomes 1 (прд), and index 2 (ВЧ ПРМ/ПРД) stays 2. The entry order
                // in the designer lists must stay RF first, then fibre, each as прм, прд, прм/прд.
                if (chT > 2) chT -= 3;
                channelTypesSpecified.Add(chT);
            }

            //  входы и выходы
            int indxIn = cbInputType.SelectedIndex;
            // Index 0 means discrete, which is the only case that creates blocks. Virtual (GOOSE)
            // creates no input or output blocks.
            int indxOut = cbOutputType.SelectedIndex;

            // The count boxes are parsed as plain numbers, so every item added to them must be a
            // valid integer text such as "16", "32" or "64".
            int cntIn = int.Parse(cbInputCount.Text);
            int cntOut = int.Parse(cbOutputCount.Text);

            //  очистим
            devcnf.Clear();

            //  добавим источник конфигурации (с панели устройства)
            devcnf.Create((byte)81);
            //  добавим источник конфигурации (это файл конфигурации)
            devcnf.Create((byte)75);

            //  если есть каналы ВЧ, то уровни приема и передачи, усиление ВЧПр
            int HFChansCnt = channelTypes.FindAll(chType => chType == 0).Count;
            // The setting for block 50 comes only from the first channel's direction: прм gives
            // "ПРМ", прд gives "ПРД", and прм/прд gives "ПРД/ПРМ".
            if (HFChansCnt >= 1)
            {
                //  уровни приема и передачи
                byte scbId = 50;
                devcnf.Create(scbId);
                // Each block's settings object is read after the block is created by Create, and
                // is looked up under the same id.
                BlockSettingsAbstract cbs = Device.BlockLoadedSettingsDict[scbId];
                string hfSettingsValue = "";
                switch (channelTypesSpecified[0])
                {
                    //  прм, то ПРМ
                    case 0: hfSettingsValue = "ПРМ"; break;
                    //  прд, то ПРД
                    case 1: hfSettingsValue = "ПРД"; break;
                    //  прм и прд одновременно, то ПРД/ПРМ
                    case 2: hfSettingsValue = "ПРД/ПРМ"; break;
                }
                cbs.SetStringToEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1), hfSettingsValue);
            }

            //  если есть 3 и более канала ВЧ
            if (HFChansCnt >= 3)
            {
                //  усиления ВЧПр
                byte scbId = 51;
                devcnf.Create(scbId);
                BlockSettingsAbstract cbs = Device.BlockLoadedSettingsDict[scbId];
                // Only the first two channels are written, through the one channel type of the
                // block, so the second channel's use is the one kept.
                for (int i = 0; i < 2; i++)
                {
                    string rx3SettingsValue = "";
                    switch (channelTypesSpecified[i])
                    {
                        //  прм
                        case 0: rx3SettingsValue = "ПРМ"; break;
                        //  прд
                        case 1: rx3SettingsValue = "ПРД"; break;
                        //  прм и прд одновременно
                        case 2: rx3SettingsValue = "ПРД/ПРМ"; break;
                    }
                    cbs.SetStringToEnum(new IdentityStruct(Device_t.enum_rxtx_hf_settings_identity.CHANNEL_TYPE, -1, -1), rx3SettingsValue);
                }
            }

            //  если есть передача и канал ВЧ
            if (channelTypesSpecified.Contains(1) || channelTypesSpecified.Contains(2))
            {
                // Block 74 is added only when some channel transmits and at least one channel is
                // RF.
                if (channelTypes.Contains(0))
                {
                    byte scbId = 74;
                    devcnf.Create(scbId);
                }
            }

            //  если есть каналы ОВ/ЦС, то уровни приёма и передачи
            int OVCsChansCnt = channelTypes.FindAll(chType => chType == 1).Count;
            // Fibre/digital channels are counted separately from RF channels. A mixed setup can
            // create blocks 50 and 52 together.
            if (OVCsChansCnt >= 1)
            {
                //  уровни приема и передачи
                byte scbId = 52;
                devcnf.Create(scbId);
                BlockSettingsAbstract cbs = Device.BlockLoadedSettingsDict[scbId];
                for (int i = 0; i < 2 && i < channelCount; i++)
                {
                    byte r7SettingsValue = 0;
                    switch (channelTypesSpecified[i])
                    {
                        //  прм
                        case 0: r7SettingsValue = 3; break;
                        //  прд
                        case 1: r7SettingsValue = 2; break;
                        //  прм и прд одновременно
                        case 2: r7SettingsValue = 1; break;
                    }
                    cbs.SetSettingsValueFromObject((Device_t.ch_service_usage_t)r7SettingsValue, Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, i, 0);
                }
            }

            //  если есть 3 и более канала ОВ/ЦС
            if (OVCsChansCnt >= 3)
            {
                //  уровни приема и передачи
                byte scbId = 53;
                devcnf.Create(scbId);
                BlockSettingsAbstract cbs = Device.BlockLoadedSettingsDict[scbId];
                for (int i = 0; i < 2; i++)
                {
                    byte r7SettingsValue = 0;
                    switch (channelTypesSpecified[1])
                    {
                        //  прм
                        case 0: r7SettingsValue = 3; break;
                        //  прд
                        case 1: r7SettingsValue = 2; break;
                        //  прм и прд одновременно
                        case 2: r7SettingsValue = 1; break;
                    }
                    cbs.SetSettingsValueFromObject((Device_t.ch_service_usage_t)r7SettingsValue, Device_t.enum_rxtx_dgtl_settings_identity.CHN_TYPE, i, 0);
                }
            }


            //  если входы дискретные
            if (indxIn == 0)
            {
                // The mapping is 16 to 1 block, 32 to 2 and 64 to 4. Any other count gives 0
                // blocks.
                int INchBlocksCount = 0;
                if (cntIn == 16)
                    INchBlocksCount = 1;
                if (cntIn == 32)
                    INchBlocksCount = 2;
                if (cntIn == 64)
                    INchBlocksCount = 4;
                for (int i = 0; i < INchBlocksCount; i++)
                {
                    //  если есть передача
                    if (channelTypesSpecified.Contains(1) || channelTypesSpecified.Contains(2))
                    {
                        // Input blocks get consecutive ids starting at 66, one per 16 commands.
                        // With 64 commands the ids are 66 to 69. They are created only when some
                        // channel transmits.
                        devcnf.Create((byte)(66 + i));
                    }
                }
            }

            //  если выходы дискретные
            if (indxOut == 0)
            {
                int OUTchBlocksCount = 0;
                int OUTchCount = 0;
                if (cntOut == 16)
                {
                    OUTchBlocksCount = 1;
                    OUTchCount = 16;
                }
                if (cntOut == 32)
                {
                    OUTchBlocksCount = 1;
                    OUTchCount = 32;
                }
                if (cntOut == 64)
                {
                    // For 64 received commands there are two blocks of 32 outputs each. For 16 or
                    // 32 there is one block of that size.
                    OUTchBlocksCount = 2;
                    OUTchCount = 32;
                }
                // Output blocks are created only when some channel receives.
                for (int i = 0; i < OUTchBlocksCount; i++)
                {
                    //  если есть прием
                    if (channelTypesSpecified.Contains(0) || channelTypesSpecified.Contains(2))
                    {
                        // Output blocks get consecutive ids starting at 70. With 64 commands the
                        // ids are 70 and 71.
                        byte scbId = (byte)(70 + i);
                        devcnf.Create(scbId);
                        //  кол-во блоков реле
                        Device_t.UtilityStates us = Device.StatesDict[scbId].
                            BlockUtilityStatesLst.Find(itm => itm.GetType() == typeof(Device_t.RelayDriverStates_t));
                        // relay_drivers_amnt counts groups of eight outputs, so 16 outputs give 2
                        // and 32 give 4. This is only set when the block has a RelayDriverStates_t
                        // entry.
                        if (us != null)
                            ((Device_t.RelayDriverStates_t)us).relay_drivers_amnt = (byte)(OUTchCount / 8);
                    }
                }
            }
        }
    }
}
