/*
 * Writes logic-scheme, routing and binding records into an in-memory stream through one Encoder,
 * in the byte order LgDecoder reads them; GetData returns everything written so far. Each record's
 * CRC16 is computed over the encoder's whole output up to that point and then appended. One
 * encoder instance should therefore hold a single record for the checksum to cover just that
 * record. Routing and Router first flatten the object model into fixed-size tables, numbering and
 * packing fields, then write them with padding to fixed offsets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommClassLib.Utils;
using CommClassLib.Utils.Serialization;

namespace CommClassLib.Device
{
#region Gate
    public class LgEncoder
    {
        private Encoder Encoder;
        private MemoryStream Stream;

        public byte[] GetData()
        {
            return Stream.ToArray();
        }

        public LgEncoder()
        {
            Stream = new MemoryStream();
            Encoder = new Encoder(Stream);
        }

        public void Header(LgHeader h)
        {
            Encoder e = Encoder;

            e.Byte(h.Version);
            e.Byte(h.SchemeCount);
            e.Bytes(h.Reserve);
            // The CRC covers version, scheme count and reserved bytes. Reserve must hold six bytes
            // to match the decoder's ten-byte layout.
            h.CRC16 = (ushort)CrcTool.CRC16ArrTable(e.GetData(), e.GetData().Length);
            e.UInt16(h.CRC16);
        }

        public void GateElement(LgGateElement elm)
        {
            Encoder e = Encoder;
            e.Byte(elm.Source);
            e.Byte(elm.BitNum);
            e.Byte(elm.KeyNum);
        }

        public void Gate(LgGate gate)
        {
            Encoder e = Encoder;
            e.Byte(gate.Logic);
            // Counts are cast to byte, so more than 255 elements would wrap and break the layout.
            e.Byte((byte)gate.Input.Count);
            e.Byte((byte)gate.Output.Count);
            foreach (var elm in gate.Input)
            {
                GateElement(elm);
            }
            foreach (var elm in gate.Output)
            {
                GateElement(elm);
            }
        }

        public void Sch(LgSch sch)
        {
            Encoder enc = Encoder;
            // Gates go through a separate encoder first so their total size is known before the
            // length field is written.
            LgEncoder gateEnc = new LgEncoder();

            foreach (var gate in sch.Gates)
            {
                gateEnc.Gate(gate);
            }
            var gateBytes = gateEnc.GetData();

            // The length is gate bytes plus two; two 12-byte gates give 26, matching what the
            // decoder expects.
            enc.UInt16((ushort)(gateBytes.Length + 2));
            enc.Byte(sch.Num);
            enc.Byte(sch.Settings);
            enc.Bytes(gateBytes);
            sch.CRC = (ushort)CrcTool.CRC16ArrTable(enc.GetData(), enc.GetData().Length);
            enc.UInt16(sch.CRC);
        }
#endregion

        public void StRoutingKey(LgRoutingStKey k)
        {
            Encoder e = Encoder;

            e.Byte(k.num);
            // blocksCount is written as given while the loop writes every array element, so the
            // two must agree for the decoder to stay aligned.
            e.Byte(k.blocksCount);
            for (int i = 0; i < k.blocks.Length; i++)
            {
                e.Byte(k.blocks[i].in_num);
                e.Byte(k.blocks[i].value);
            }
        }

        public void StRouting(LgRoutingStRouting rout)
        {
            Encoder e = Encoder;

            e.UInt32(rout.parameters);

            for (int i = 0; i < rout.inputs_sets.Length; i++)
            {
                e.Byte((byte)rout.inputs_sets[i]);
            }

            for (int i = 0; i < rout.masks.Length; i++)
            {
                e.Byte(rout.masks[i].set);
                e.Byte(rout.masks[i].value);
            }

            e.UInt32(rout.keysCount);
            for (int i = 0; i < rout.dsr_keys_array.Length; i++)
            {
                StRoutingKey(rout.dsr_keys_array[i]);
            }

            // Zero padding brings the table to 2328 bytes before the CRC, assuming this encoder
            // started empty.
            while (e.GetLength() < 2328)
            {
                e.Byte(0x00);
            }

            rout.CRC16 = (ushort)CrcTool.CRC16ArrTable(e.GetData(), e.GetData().Length);
            e.UInt16(rout.CRC16);
        }

        public void Routing(LgRouting rout)
        {
            var r = new LgRoutingStRouting();

            int inputMasks = 0;
            int inputsLenght = 16;   //strategy with 128 inputs
            int inputGroups = 0;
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

            if (rout.Config == LgRoutingConfig.In128)
            {
                r.parameters = 0;
            }
            else if (rout.Config == LgRoutingConfig.In256)
            {
                r.parameters = 1;
            }

            // Sets are renumbered 1..n in list order on the caller's objects, and more than 16
            // sets would run past the array.
            r.inputs_sets = new LgRoutingIn[16];
            for (int i = 0; i < rout.Sets.Count; i++)
            {
                rout.Sets[i].Num = i + 1;
                r.inputs_sets[rout.Sets[i].Num - 1] = rout.Sets[i].In;
            }

            r.masks = new LgRoutingStMask[2 * 256];
            foreach (var set in rout.Sets)
            {
                foreach (var inp in set.Inputs)
                {
                    foreach (var mask in inp.Masks)
                    {
                        if (mask.Set != 0)
                        {
                            // This is the same flat index the decoder splits: with In128, set 2,
                            // input 2, mask 3 gives 64 + 4 + 2 = 70.
                            var ix = (set.Num - 1) * inputsLenght * inputGroups
                                + (inp.Num - 1) * inputGroups
                                + mask.Num - 1;

                            r.masks[ix].set = (byte)mask.Set;

                            // The top bit of the set byte carries inversion, so output set values
                            // must fit in seven bits.
                            if (mask.Inverse) r.masks[ix].set |= 0b1000_0000;

                            r.masks[ix].value = mask.Value;
                        }
                    }
                }
            }

            List<LgRoutingStKey> keys = new List<LgRoutingStKey>();
            foreach (var set in rout.Sets)
            {
                foreach (var inp in set.Inputs)
                {
                    foreach (var mask in inp.Masks)
                    {
                        foreach (var lgKey in mask.Keys)
                        {
                            var key_nm = LgRoutingKeyGroupsEx.GroupNumToByte(lgKey.KeyGroup, lgKey.KeyNum);
                            LgRoutingStKey buf;

                            // Blocks are grouped under one raw key per key byte, and a new key
                            // starts with an empty block array.
                            int ix = keys.FindIndex(itm => itm.num == key_nm);
                            if (ix == -1)
                            {
                                ix = keys.Count;
                                buf = new LgRoutingStKey();
                                buf.num = key_nm;
                                buf.blocks = new LgRoutingStKeyBlock[0];
                                keys.Add(buf);
                            }

                            buf = keys[ix];

                            LgRoutingStKeyBlock keyCut = new LgRoutingStKeyBlock();
                            List<LgRoutingStKeyBlock> blocks = new List<LgRoutingStKeyBlock>(buf.blocks);
                            // Packs the mask number into bits 7–6, BitNum into bits 5–3, inversion
                            // into bit 2 and grouping into bit 1. Mask 2, bit 3, inverted gives
                            // 0x5C; a BitNum above 7 would spill into the mask bits.
                            keyCut.in_num = (byte)(inp.Num - 1);
                            keyCut.value = (byte)((mask.Num - 1) << 6);
                            keyCut.value |= (byte)(lgKey.BitNum << 3);
                            if (lgKey.Inverse) keyCut.value |= 0b000_1_00;
                            if (lgKey.Grouped) keyCut.value |= 0b000_00_1_0;

                            blocks.Add(keyCut);
                            // The block array is rebuilt one entry longer and blocksCount updated
                            // to match before the key is written back to the list.
                            buf.blocksCount = (byte)(blocks.Count);
                            buf.blocks = blocks.ToArray();
                            keys[ix] = buf;
                        }
                    }
                }
            }

            // Keys are written in ascending key-byte order.
            keys.Sort((x, y) => x.num - y.num);

            r.keysCount = (uint)keys.Count;
            r.dsr_keys_array = keys.ToArray();

            StRouting(r);
        }

        public void RouterIn(LgBindingsIn rIn)
        {
            Encoder enc = Encoder;
            enc.Byte((byte)rIn.Shift);
            enc.Byte((byte)rIn.Size);
        }

        public void RouterOut(LgBindingsOut rOut)
        {
            Encoder enc = Encoder;
            enc.Byte((byte)rOut.Shift);
            enc.Byte((byte)rOut.Size);
            enc.Byte((byte)rOut.Destinations.Count);
            foreach (var dst in rOut.Destinations)
            {
                RouterOutDst(dst);
            }
        }

        public void RouterOutDst(LgBindingsOutDst dst)
        {
            Encoder enc = Encoder;
            enc.Byte((byte)dst.AllowedTypeIndex);
            enc.Byte((byte)dst.Shift);
        }

        public void Router(LgBindings r)
        {
            Encoder enc = Encoder;

            // Distinct non-zero input types, sorted ascending, form the input mask. Slot i below
            // then holds the binding of the i-th type in that order.
            List<LgInTypes> inTypes = new List<LgInTypes>();
            foreach (var b in r.In)
            {
                if (b.AllowedType != 0 && !inTypes.Contains(b.AllowedType))
                {
                    inTypes.Add(b.AllowedType);
                }
            }
            inTypes.Sort((x, y) => (int)x - (int)y);
            uint inMask = LgInTypesEx.ToUInt32(inTypes.ToArray());

            List<LgOutTypes> outTypes = new List<LgOutTypes>();
            foreach (var b in r.Out)
            {
                if (b.AllowedType != 0 && !outTypes.Contains(b.AllowedType))
                {
                    outTypes.Add(b.AllowedType);
                }
            }
            outTypes.Sort((x, y) => (int)x - (int)y);
            uint outMask = LgOutTypesEx.ToUInt32(outTypes.ToArray());

            enc.UInt32(inMask);
            enc.UInt32(outMask);

            for (int i = 0; i < 32; i++)
            {
                LgInTypes t = 0;
                if (inTypes.Count > i)
                {
                    t = inTypes[i];
                }
                // Slots past the type count look for a binding whose type is 0, otherwise writing
                // a new default binding, so exactly 32 slots are always written.
                var b = r.In.Find(itm => itm.AllowedType == t);
                if (b == null)
                {
                    b = new LgBindingsIn();
                    b.AllowedType = t;
                }
                RouterIn(b);
            }

            // Only outputs with a non-zero type are counted and written, so the count byte matches
            // the entries that follow.
            int outCount = 0;
            foreach (var o in r.Out)
            {
                if (o.AllowedType != 0) outCount++;
            }
            enc.Byte((byte)outCount);

            for (int i = 0; i < r.Out.Count; i++)
            {
                var b = r.Out[i];
                if (b.AllowedType != 0)
                {
                    RouterOut(b);
                }
            }

            // Pads to byte 584, the end of the output area, so the key bytes start where the
            // decoder expects them. r.Keys must hold at least eight entries.
            while (enc.GetPos() < 72 + 512)
            {
                enc.Byte(0);
            }

            for (int i = 0; i < 8; i++)
            {
                enc.Byte((byte)r.Keys[i]);
            }

            var q = new List<byte>(enc.GetData());
            // The CRC covers all bytes written so far, including padding and keys.
            r.CRC = (ushort)CrcTool.CRC16ArrTable(q.ToArray(), q.ToArray().Length);
            enc.UInt16(r.CRC);
        }
    }
}
