/*
 * Builds the left-hand block list, grouped by block type. Blocks is the flat list of block
 * controls, and its Changed handler files each block into a group titled by Addr2StringType, or
 * "Общие" for address 0. That handler creates and disposes groups as needed and keeps BlocksGrps
 * sorted. SelectedBlock holds the single selection: changing it folds every other group, unfolds
 * the selected block's group, moves the highlight and raises SelectedBlockChanged. Refill compares
 * the current blocks with a new address list, and Repos stacks the groups vertically. Each group's
 * SizeChanged triggers Repos, so folding a group reflows the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using CommClassLib.Controls;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;


namespace PelleLin
{
    public class ctlSettingsAdvBlocks : Panel
    {
        public readonly ObservableList<ctlSettingsAdvBlock> Blocks;
        public readonly ObservableList<ctlSettingsAdvBlockGrp> BlocksGrps;

        //Гуппы блоков сортируем по первому добавленному Addr.
        //Блоки в группе отсуртированны по порядку добавления
        private void BlocksGrps_Sort()
        {
            // Groups that are empty or start with address 0 compare equal to each other and sort
            // after all others. Example: groups starting at 0x52, 0 and 0x31 end up ordered 0x31,
            // 0x52, then the common group.
            BlocksGrps.Sort((ctlSettingsAdvBlockGrp x, ctlSettingsAdvBlockGrp y) =>
            {
                if ((x.Blocks.Count == 0 || x.Blocks[0].Addr == 0) && (y.Blocks.Count == 0 || y.Blocks[0].Addr == 0))
                    return 0;
                if (x.Blocks.Count == 0 || x.Blocks[0].Addr == 0)
                    return 1;
                if (y.Blocks.Count == 0 || y.Blocks[0].Addr == 0)
                    return -1;
                return x.Blocks[0].Addr.CompareTo(y.Blocks[0].Addr);
            });
        }

        private void Blocks_OnChanged(object sender, ObservableArgs<int, ctlSettingsAdvBlock> e)
        {
            if (e.Old != null)
            {
                // On removal the block is detached from its group. A group left empty is taken out
                // of BlocksGrps and Controls and then disposed.
                ctlSettingsAdvBlockGrp blockGrp = e.Old.BlockGroup;
                e.Old.BlockGroup = null;
                blockGrp.Blocks.Remove(e.Old);
                if (blockGrp.Blocks.Count == 0)
                {
                    BlocksGrps.Remove(blockGrp);
                    this.Controls.Remove(blockGrp);
                    blockGrp.Dispose();
                }
                BlocksGrps_Sort();
                blockGrp.SizeChanged -= new EventHandler(Repos);
                e.Old.Click -= new EventHandler(Block_OnClick);
            }
            if (e.New != null)
            {
                // Blocks of the same type share the group whose title matches. The first block of
                // a type creates that group.
                string grpTitle = e.New.Addr != 0 ? DevUtils.Addr2StringType(e.New.Addr) : "Общие";
                ctlSettingsAdvBlockGrp blockGrp = BlocksGrps.Find((ctlSettingsAdvBlockGrp itm) => { return itm.Title == grpTitle; });
                if (blockGrp == null)
                {
                    blockGrp = new ctlSettingsAdvBlockGrp(grpTitle);

                    BlocksGrps.Add(blockGrp);
                    this.Controls.Add(blockGrp);
                    if (e.New.Addr == 0)
                    {
                        // The common group hides its header, so its single block shows as a plain
                        // entry with no indent.
                        blockGrp.TitleHided = true;
                    }
                }
                e.New.BlockGroup = blockGrp;
                BlocksGrps_Sort();
                blockGrp.Blocks.Add(e.New);
                // A change in group size reflows the list, and a click on the block selects it.
                blockGrp.SizeChanged += new EventHandler(Repos);
                e.New.Click += new EventHandler(Block_OnClick);
            }
        }

        private void BlocksGrps_OnChanged(object sender, ObservableArgs<int, ctlSettingsAdvBlockGrp> e)
        {
            if (e.Old != null)
            {
                // Group clicks are routed to BlocksGrps_OnClick while the group is in the list.
                e.Old.Click -= new EventHandler(BlocksGrps_OnClick);
            }
            if (e.New != null)
            {
                e.New.Click += new EventHandler(BlocksGrps_OnClick);
            }
        }

        private ctlSettingsAdvBlock _SelectedBlock;
        public ctlSettingsAdvBlock SelectedBlock
        {
            get { return _SelectedBlock; }
            set 
            {
                ctlSettingsAdvBlock old = _SelectedBlock;
                ctlSettingsAdvBlock n = value;
                // Compares by reference, so assigning the same block again raises nothing. Null
                // means no selection.
                if (!ReferenceEquals(old, n))
                {
                    _SelectedBlock = n;
                    OnSelectedBlockChanged(old, n);
                }
            }
        }

        public event ChangedEventHandler<ctlSettingsAdvBlock> SelectedBlockChanged;

        protected virtual void OnSelectedBlockChanged(ctlSettingsAdvBlock o, ctlSettingsAdvBlock n)
        {
            // The old group is folded first and the new one unfolded last. When old and new blocks
            // share a group, that group ends up open.
            if (o != null)
            {
                ctlSettingsAdvBlockGrp oldBlockGrp = o.BlockGroup;
                if (oldBlockGrp != null)
                    oldBlockGrp.Folded = true;
            }
            if (n != null)
            {
                ctlSettingsAdvBlockGrp newBlockGrp = n.BlockGroup;
                foreach (ctlSettingsAdvBlockGrp grp in BlocksGrps)
                {
                    if (!ReferenceEquals(grp, newBlockGrp))
                    {
                        grp.Folded = true;
                    }
                }
                newBlockGrp.Folded = false;
            }


            if (o != null)
            {
                o.Highlight = false;
                o.Refresh();
            }
            if (n != null)
            {
                n.Highlight = true;
                n.Refresh();
            }


            // The event is raised last, so listeners see the groups and highlights already
            // updated.
            ChangedEventArgs<ctlSettingsAdvBlock> eventArgs = new ChangedEventArgs<ctlSettingsAdvBlock>(o, n);
            if (SelectedBlockChanged != null)
            {
                SelectedBlockChanged(this, eventArgs);
            }
        }

        private void Block_OnClick(object sender, EventArgs e)
        {
            ctlSettingsAdvBlock block = (ctlSettingsAdvBlock)sender;
            SelectedBlock = block;
        }

        /// <summary>
        /// Clicking a folded header selects its first block, which opens the group. Clicking an
        /// open header clears the selection, and OnSelectedBlockChanged then folds that group.
        /// </summary>
        private void BlocksGrps_OnClick(object sender, EventArgs e)
        {
            ctlSettingsAdvBlockGrp grp = (ctlSettingsAdvBlockGrp)sender;
            if (grp.Folded)
                SelectedBlock = grp.Blocks[0];
            else
                SelectedBlock = null;

            Repos();
        }

        public ctlSettingsAdvBlocks()
        {
            Blocks = new ObservableList<ctlSettingsAdvBlock>();
            BlocksGrps = new ObservableList<ctlSettingsAdvBlockGrp>();
            // Both lists exist before their handlers are attached, so every later Add or Remove
            // goes through them.
            Blocks.Changed += new ObservableHandler<int, ctlSettingsAdvBlock>(Blocks_OnChanged);
            BlocksGrps.Changed += new ObservableHandler<int, ctlSettingsAdvBlockGrp>(BlocksGrps_OnChanged);

            this.ClientSizeChanged += new EventHandler(Repos);
            this.AutoScroll = true;
        }

        public void Refill(IEnumerable<byte> addrs)
        {
            // Example: current blocks {0x51, 0x52} and addrs {0x52, 0x60, 0}. Block 0x51 is
            // removed and disposed, 0x52 is kept and struck from new_addrs, then blocks for 0x60
            // and 0 are created in that order.
            List<byte> new_addrs = new List<byte>(addrs);

            for (int i = 0; i < Blocks.Count; i++)
            {
                ctlSettingsAdvBlock block = Blocks[i];
                if (!new_addrs.Contains(block.Addr))
                {
                    // Selection is cleared while the block still belongs to its group. Its group
                    // therefore folds, and listeners get the empty selection before the block is
                    // disposed.
                    if (ReferenceEquals(block, _SelectedBlock))
                        SelectedBlock = null;
                    Blocks.Remove(block);
                    block.Dispose();
                    // Removal shifts the following items down by one, so the index is stepped back
                    // to avoid skipping one.
                    --i;
                }
                else
                {
                    new_addrs.Remove(block.Addr);
                }
            }
            foreach (byte addr in new_addrs)
            {
                ctlSettingsAdvBlock block = new ctlSettingsAdvBlock(addr);
                Blocks.Add(block);
            }

            Repos();
        }


        public void Repos()
        {
            int top = 0;
            // AutoScrollPosition.Y is zero or negative, so the first group starts above the client
            // top by the scrolled amount. Each later group is placed at the previous group's
            // bottom, and the x coordinate stays 0.
            int scrollPos = this.AutoScrollPosition.Y;

            foreach (ctlSettingsAdvBlockGrp grp in BlocksGrps)
            {
                grp.Location = new Point(top, scrollPos);
                grp.Width = this.ClientRectangle.Width;
                grp.Repos();
                scrollPos += grp.Height;
            }
        }

        protected void Repos(object sender, EventArgs args)
        {
            Repos();
        }
    
    }
}
