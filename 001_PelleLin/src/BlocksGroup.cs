using System.Collections.Generic;
using System.Drawing;
using CommClassLib.Device;
using CommClassLib.UserControls;
using CommClassLib.Utils;
using PelleLin.Controls;

namespace PelleLin
{
    /// <summary>
    /// Группа плиток блоков (BlockStateIndication) одного типа и подтипа в выпадающей группе.
    /// Для каждой плитки хранится свой SettingsHolder и признак его перестроения. Выбор плитки
    /// мышью делает её выбранной в группе и сообщается через OnChangeBSISelectDelegate.
    /// </summary>
    public class BlocksGroup : DropOutGroupRadioBox
    {
        public delegate void OnChangeBSISelect(object sender);
        public OnChangeBSISelect OnChangeBSISelectDelegate;

        public List<SettingsHolder> lst_settingsHolder = new List<SettingsHolder>();

        private List<BlockStateIndication> lst_bsi = new List<BlockStateIndication>();
        private List<bool> lst_need_refresh = new List<bool>();
        private Device_t device = null;
        private int selected_bsi = 0;
        private int bsi_width;

        public t_cbnt_ntwrk_dev_type BlockType { get; private set; }
        public t_cbnt_ntwrk_dev_subtype BlockSubtype { get; private set; }

        /// <summary>
        /// Группа настроек: у каждой плитки сразу есть пустой SettingsHolder.
        /// </summary>
        public BlocksGroup(Device_t _device, t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, int _width)
            : this(_type, _subtype, _width)
        {
            device = _device;
        }

        /// <summary>
        /// Группа состояний: SettingsHolder плитки строится при первом показе (null до того).
        /// </summary>
        public BlocksGroup(t_cbnt_ntwrk_dev_type _type, t_cbnt_ntwrk_dev_subtype _subtype, int _width)
        {
            BlockType = _type;
            BlockSubtype = _subtype;
            bsi_width = _width;
            SetText(Device_t.CbntNtwrkSpecification.GetCbntNtwrkDevDescription(_type, _subtype));
            SetMaxSize(_width, 0);
        }

        public BlocksGroup(t_cbnt_ntwrk_dev_type _type, int _width)
            : this(_type, t_cbnt_ntwrk_dev_subtype.DEV_SUBTYPE_NONE, _width)
        {
        }

        public void Add_BSI(byte _addr, uint _status)
        {
            if (GetAddrLst().Contains(_addr))
                return;
            BlockStateIndication bsi = new BlockStateIndication(bsi_width, _addr);
            bsi.OnSelectDelegate += Bsi_OnSelect;
            lst_bsi.Add(bsi);
            lst_settingsHolder.Add(device != null ? new SettingsHolder(this, lst_bsi.Count - 1, Size.Empty, _addr) : null);
            lst_need_refresh.Add(true);
            AddControl(bsi);
            PlaceBsi();
        }

        public void Remove_BSI(byte _addr)
        {
            int index = GetAddrLst().IndexOf(_addr);
            if (index < 0)
                return;
            BlockStateIndication bsi = lst_bsi[index];
            bsi.OnSelectDelegate -= Bsi_OnSelect;
            bsi.Parent = null;
            lst_bsi.RemoveAt(index);
            lst_settingsHolder.RemoveAt(index);
            lst_need_refresh.RemoveAt(index);
            if (selected_bsi >= lst_bsi.Count)
                selected_bsi = 0;
            PlaceBsi();
        }

        //Плитки одна под другой, высота группы в раскрытом виде - по сумме их высот
        private void PlaceBsi()
        {
            int y = 0;
            foreach (BlockStateIndication bsi in lst_bsi)
            {
                bsi.Location = new Point(0, y);
                y += bsi.Height;
            }
            SetMaxSize(bsi_width, y);
        }

        private void Bsi_OnSelect(object sender)
        {
            int index = lst_bsi.IndexOf(sender as BlockStateIndication);
            if (index < 0)
                return;
            selected_bsi = index;
            for (int i = 0; i < lst_bsi.Count; i++)
            {
                if (i != index && lst_bsi[i].IsBsiSelected)
                    lst_bsi[i].IsBsiSelected = false;
            }
            if (OnChangeBSISelectDelegate != null)
                OnChangeBSISelectDelegate(this);
        }

        public List<byte> GetAddrLst()
        {
            List<byte> ret = new List<byte>();
            foreach (BlockStateIndication bsi in lst_bsi)
                ret.Add(bsi.Addr);
            return ret;
        }

        public List<BlockStateIndication> GetBsiLst()
        {
            return lst_bsi;
        }

        public int GetCountBSI()
        {
            return lst_bsi.Count;
        }

        public int GetNumSelectedBsi()
        {
            return selected_bsi;
        }

        public byte GetAddrSelectedBsi()
        {
            return lst_bsi.Count > 0 ? lst_bsi[selected_bsi].Addr : (byte)0;
        }

        public void NeedRefresh(int _num, bool _need)
        {
            if (_num >= 0 && _num < lst_need_refresh.Count)
                lst_need_refresh[_num] = _need;
        }

        public bool IsNeedRefresh(int _num)
        {
            return _num >= 0 && _num < lst_need_refresh.Count && lst_need_refresh[_num];
        }

        public void SetDogrbLocation(Point _location)
        {
            Location = _location;
        }

        public void UpdateFirmwareVer()
        {
            foreach (BlockStateIndication bsi in lst_bsi)
                bsi.UpdateFirmwareVer();
        }

        public void ReloadIndiConnectionStat()
        {
            foreach (BlockStateIndication bsi in lst_bsi)
                bsi.RefreshCbntNtwrkTree();
        }
    }
}
