/*
 * Reads logic-scheme, routing and binding records from binary data through one shared Decoder
 * cursor. Each method consumes its bytes exactly where the previous call stopped, so calls must
 * follow the record layout. The layouts mirror what LgEncoder writes: length-prefixed gate
 * schemes, a routing table padded to 2328 bytes and a bindings table padded to 584 bytes, each
 * ending in a CRC16 that is read into the result as it stands. Routing and Router rebuild the
 * object model from the flat tables, turning array indexes back into set, input and mask numbers
 * and unpacking bit fields.
 */
using System;
using System.IO;
using CommClassLib.Utils.Serialization;

namespace CommClassLib.Device
{
#region Gate
    public class LgDecoder
    {
        private Decoder Decoder;

        public LgDecoder(Stream stream)
        {
            Decoder = new Decoder(stream);
        }

        public LgDecoder(byte[] data)
        {
            Decoder = new Decoder(data);
        }

        /// <summary>
        /// The header layout is ten bytes: version, scheme count, six reserved bytes and a 16-bit
        /// CRC.
        /// </summary>
        public LgHeader Header(LgHeader h)
        {
            Decoder d = Decoder;

            h.Version = d.Byte();
            h.SchemeCount = d.Byte();
            h.Reserve = new byte[6];
            for (int i = 0; i < h.Reserve.Length; i++)
            {
                h.Reserve[i] = d.Byte();
            }
            h.CRC16 = d.UInt16();

            return h;
        }

        public LgHeader Header()
        {
            LgHeader h = new LgHeader();
            return Header(h);
        }

        public LgGateElement GateElement()
        {
            Decoder d = Decoder;

            LgGateElement elm = new LgGateElement();
            elm.Source = d.Byte();
            elm.BitNum = d.Byte();
            elm.KeyNum = d.Byte();

            return elm;
        }

        /// <summary>
        /// A gate is three bytes (logic, input count, output count) followed by three bytes per
        /// element. Two inputs and one output take 3 + 9 = 12 bytes.
        /// </summary>
        public LgGate Gate()
        {
            Decoder d = Decoder;

            LgGate gate = new LgGate();
            gate.Logic = d.Byte();
            int inp = d.Byte();
            int outp = d.Byte();

            for (int i = 0; i < inp; i++)
            {
                var elm = GateElement();
                gate.Input.Add(elm);
            }

            for (int i = 0; i < outp; i++)
            {
                var elm = GateElement();
                gate.Output.Add(elm);
            }

            return gate;
        }

        public LgSch Sch(LgSch sch)
        {
            Decoder d = Decoder;

            // The length counts the gate bytes plus two, and cursor positions are measured from
            // the start of the decoder's data. For a scheme at position 0 with two 12-byte gates,
            // the length is 26, the gates run from position 4 to 28, and the loop stops once
            // position minus 2 reaches 26.
            uint l = d.UInt16();
            sch.Num = d.Byte();
            sch.Settings = d.Byte();

            sch.Gates.Clear();
            while (d.GetPos() - 2 < l)
            {
                var gate = Gate();
                sch.Gates.Add(gate);
            }

            sch.CRC = d.UInt16();

            return sch;
        }

        public LgSch Sch()
        {
            Decoder d = Decoder;
            LgSch sch = new LgSch();
            // Here the loop bound compares the cursor position with the length directly, without
            // the two-byte offset the other overload subtracts.
            uint l = d.UInt16();
            sch.Num = d.Byte();
            sch.Settings = d.Byte();

            sch.Gates.Clear();
            while (d.GetPos() < l)
            {
                var gate = Gate();
                sch.Gates.Add(gate);
            }

            sch.CRC = d.UInt16();

            return sch;
        }

        public LgRoutingStKey StRoutingKey()
        {
            Decoder d = Decoder;

            LgRoutingStKey buf = new LgRoutingStKey();

            buf.num = d.Byte();
            buf.blocksCount = d.Byte();
            buf.blocks = new LgRoutingStKeyBlock[buf.blocksCount];
            for (int i = 0; i < buf.blocks.Length; i++)
            {
                buf.blocks[i].in_num = d.Byte();
                buf.blocks[i].value = d.Byte();
            }

            return buf;
        }

        public LgRoutingStRouting StRouting()
        {
            Decoder d = Decoder;

            LgRoutingStRouting rout = new LgRoutingStRouting();
            // Parameters other than 0 or 1 are treated as 0, the 128-input strategy.
            rout.parameters = d.UInt32();
            if (rout.parameters > 1)
            {
                rout.parameters = 0;
            }

            int inputSetN = 16;

            rout.inputs_sets = new LgRoutingIn[inputSetN];
            for (int i = 0; i < rout.inputs_sets.Length; i++)
            {
                // Sixteen input-set bytes follow; 0xFF marks an unset slot.
                rout.inputs_sets[i] = (LgRoutingIn)d.Byte();
                if (rout.inputs_sets[i] == (LgRoutingIn)0xff)
                {
                    rout.inputs_sets[i] = LgRoutingIn.DSR_INPUTS_SET_UNDEF;
                }
            }
            // 512 mask entries follow, each a set byte and a value byte, with 0xFF in either field
            // read as 0.
            rout.masks = new LgRoutingStMask[2 * 256];
            for (int i = 0; i < rout.masks.Length; i++)
            {
                rout.masks[i].set = d.Byte();
                rout.masks[i].value = d.Byte();
                if (rout.masks[i].set == 0xff)
                {
                    rout.masks[i].set = 0;
                }
                if (rout.masks[i].value == 0xff)
                {
                    rout.masks[i].value = 0;
                }
            }

            rout.keysCount = d.UInt32();
            // each key occupies at least two bytes (num and blocksCount)
            long maxKeys = ((long)d.GetLength() - (long)d.GetPos()) / 2;
            // Counts that cannot fit in the remaining bytes are dropped to 0. With 100 bytes left
            // after the count, at most 50 keys are accepted.
            if (rout.keysCount >= int.MaxValue || rout.keysCount > maxKeys)
            {
                rout.keysCount = 0;
            }
            rout.dsr_keys_array = new LgRoutingStKey[rout.keysCount];
            for (int i = 0; i < rout.dsr_keys_array.Length; i++)
            {
                rout.dsr_keys_array[i] = StRoutingKey();
            }

            // Skips padding up to byte 2328, or to the end of shorter data, so the CRC is read
            // from just after the padded table.
            while (d.GetPos() < Math.Min(2328, d.GetLength()))
            {
                d.Byte();
            }
            rout.CRC16 = d.UInt16();
            return rout;
        }

        public LgRouting Routing(LgRouting rout)
        {
            Decoder d = Decoder;

            LgRoutingStRouting r = StRouting();

            LgRoutingConfig cfg = LgRoutingConfig.None;
            if (r.parameters == 0)
            {
                cfg = LgRoutingConfig.In128;
            }
            else if (r.parameters == 1)
            {
                cfg = LgRoutingConfig.In256;
            }
            rout.Config = cfg;

            rout.Sets.Clear();

            // Only non-zero input-set slots become sets, numbered by slot index plus one.
            for (int i = 0; i < r.inputs_sets.Length; i++)
            {
                if (r.inputs_sets[i] != (LgRoutingIn)0)
                {
                    var set = new LgRoutingSet();
                    set.Num = i + 1;
                    set.In = r.inputs_sets[i];
                    rout.Sets.Add(set);
                }
            }

            int inputMasks = 0;
            int inputsLenght = 16;   //strategy with 128 inputs
            int inputGroups = 0;
            // In128 packs 16 inputs of 4 masks per set, 64 entries; In256 packs 16 inputs of 2
            // masks, 32 entries.
            if (rout.Config == LgRoutingConfig.In128)
            {
                inputMasks = 8;
                inputGroups = 4;
            }
            else if (rout.Config == LgRoutingConfig.In256)
            {
                inputMasks = 16;
                inputGroups = 2;
            }

            for (int i = 0; i < r.masks.Length; i++)
            {
                var raw_mask = r.masks[i];
                if (raw_mask.set != 0)
                {
                    // The flat mask index i splits into set, input and mask numbers. With In128, i
                    // = 70 gives set 2, input 2 and mask 3.
                    int setNum = (int)Math.Floor(i / ((float)(inputsLenght * inputGroups))) + 1;
                    var set = rout.Sets.Find(itm => itm.Num == setNum);
                    if (set == null) { continue; }

                    int inpNum = (int)Math.Floor(i / (float)(inputGroups)) - (setNum - 1) * inputsLenght + 1;
                    var inp = set.Inputs.Find(itm => itm.Num == inpNum);
                    if (inp == null)
                    {
                        inp = new LgRoutingInput();
                        inp.Num = inpNum;
                        set.Inputs.Add(inp);
                    }

                    var mask = new LgRoutingMask();
                    mask.Num = i - (setNum - 1) * inputsLenght * inputGroups - (inp.Num - 1) * inputGroups + 1;
                    // The low seven bits of the set byte name the output set and the top bit flags
                    // inversion.
                    mask.Set = (LgRoutingOut)(raw_mask.set & 0b0111_1111);
                    mask.Value = raw_mask.value;
                    mask.Inverse = ((raw_mask.set & 0b1000_0000) >> 7) == 1;
                    // The indexer assignment needs the input's Masks list to already hold slot
                    // mask.Num - 1.
                    inp.Masks[mask.Num - 1] = mask;
                }
            }

            for (int i = 0; i < r.dsr_keys_array.Length; i++)
            {
                var key = r.dsr_keys_array[i];
                foreach (var block in key.blocks)
                {
                    // A block's input number is global across sets: in_num 20 maps to set 2, input
                    // 5.
                    int inpNum = block.in_num;
                    // Block value bits 7–6 hold the mask index, bits 5–3 the bit number, bit 2
                    // inversion and bit 1 grouping. 0x5C means mask 2, bit 3, inverted, not
                    // grouped.
                    byte maskNum = (byte)((block.value & 0b11000000) >> 6);

                    var set = rout.Sets.Find(itm => itm.Num == inpNum / inputsLenght + 1);
                    var inp = set.Inputs.Find(itm => itm.Num == inpNum - inputsLenght * (set.Num - 1) + 1);
                    var mask = inp.Masks.Find(itm => itm.Num == maskNum + 1);

                    var keyGrp = LgRoutingKeyGroupsEx.ByteToGroup(key.num);
                    var keyNum = LgRoutingKeyGroupsEx.ByteToNum(key.num);
                    var lgKey = mask.Keys.Find(itm => itm.KeyGroup == keyGrp && itm.KeyNum == keyNum);
                    if (lgKey == null)
                    {
                        lgKey = new LgRoutingKey(keyGrp, keyNum);
                    }
                    lgKey.BitNum = (byte)((block.value & 0b00111000) >> 3);
                    lgKey.Inverse = ((block.value & 0b00000100) >> 2) == 1;
                    lgKey.Grouped = ((block.value & 0b00000010) >> 1) == 1;
                    mask.Keys.Add(lgKey);
                }
            }

            return rout;
        }

        public LgBindingsIn RouterIn()
        {
            Decoder d = Decoder;

            LgBindingsIn ri = new LgBindingsIn();
            ri.Shift = d.Byte();
            ri.Size = d.Byte();

            return ri;
        }

        public LgBindingsOut RouterOut()
        {
            Decoder d = Decoder;

            LgBindingsOut ro = new LgBindingsOut();
            ro.Shift = d.Byte();
            ro.Size = d.Byte();
            byte destinationsLength = d.Byte();

            for (int i = 0; i < destinationsLength; i++)
            {
                var dest = RouterOutDst();
                ro.Destinations.Add(dest);
            }

            return ro;
        }

        public LgBindingsOutDst RouterOutDst()
        {
            Decoder d = Decoder;

            LgBindingsOutDst dst = new LgBindingsOutDst();
            dst.AllowedTypeIndex = d.Byte();
            dst.Shift = d.Byte();

            return dst;
        }

        public LgBindings Router()
        {
            LgBindings r = new LgBindings();
            return Router(r);
        }

        public LgBindings Router(LgBindings r)
        {
            Decoder d = Decoder;

            // Two 32-bit masks list the allowed input and output types, and each parsed array is
            // indexed by binding position.
            uint it = d.UInt32();
            uint ot = d.UInt32();
            var inTypes = LgInTypesEx.Parse(it);
            var outTypes = LgOutTypesEx.Parse(ot);

            r.In.Clear();
            // Always 32 two-byte input slots, so the output count sits at byte 72. Only slots with
            // a non-zero size are kept.
            for (int i = 0; i < 32; i++)
            {
                var b = RouterIn();
                if (b.Size > 0)
                {
                    b.AllowedType = inTypes[i];
                    r.In.Add(b);
                }
            }

            r.Out.Clear();
            byte routerOutLenght = d.Byte();
            for (int i = 0; i < routerOutLenght; i++)
            {
                var b = RouterOut();
                b.AllowedType = outTypes[i];
                foreach (var dst in b.Destinations)
                {
                    // A destination's type is looked up by its index in the output type list, so
                    // that index must be in range.
                    dst.AllowedType = outTypes[dst.AllowedTypeIndex];
                }
                r.Out.Add(b);
            }

            // Skips the rest of the output area up to byte 584, after which eight key bytes and
            // the CRC follow.
            while (d.GetPos() < 72 + 512)
            {
                d.Byte();
            }

            r.Keys.Clear();
            for (int i = 0; i < 8; i++)
            {
                byte key = d.Byte();
                r.Keys.Add((LgKeysTypes)key);
            }

            r.CRC = d.UInt16();

            return r;
        }
    }
#endregion
}
