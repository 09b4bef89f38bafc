/*
 * Turns a parsed Intel-style hex image into an encrypted firmware record with a per-sector header.
 * Deserialize walks the records in order. Each extended linear address record closes the current
 * block and opens a new sector, and data records are merged into the block's byte array at their
 * offsets, with 0xFF filling gaps. The end-of-file record pads and closes the last block. Every
 * closed block is cut into 16-byte chunks, and HexStrToEncryptedArr encrypts each one under a
 * single random key stored in Firmware.Key. Sectors and blocks in the low address range are then
 * dropped, and a CRC16 is taken over the header.
 */
using CommClassLib.Bootload;
using CommClassLib.Encryption;
using CommClassLib.Hex;
using CommClassLib.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace CommClassLib.Containers
{
    public class FirmwareSerializer
    {
        /// <summary>
        /// Filled in place by Deserialize, which replaces its Firmware list, Header and Key on each
        /// call.
        /// </summary>
        public readonly FWRecord Firmware;

        public FirmwareSerializer(FWRecord firmware)
        {
            Firmware = firmware;
        }
        public void Deserialize(HexContainer hex)
        {
            // Sector state lives in these locals and carries across records. The header arrays
            // hold 16 sectors, so nSecCnt has to stay below 16.
            bool bFirst = true;
            uint nSecCnt = 0;
            uint nSecSize = 0;
            uint nSecCrc32 = 0xFFFFFFFF;

            FirmwareBlock fw_block = new FirmwareBlock();
            fw_block.FW_StringList = new List<FirmwareStr>();
            Firmware.Firmware = new List<FirmwareBlock>();
            Firmware.Header = new t_header_struct();
            Firmware.Header.SectorCRC = new uint[16];
            Firmware.Header.SectorSize = new uint[16];
            Firmware.Header.SectorOffSet = new uint[16];

            // Eight random 32-bit words form a fresh 256-bit key on every call, so the same hex
            // input encrypts differently each time. The key is kept in Firmware.Key with the
            // encrypted data.
            uint[] key = new uint[8];
            using (RandomNumberGenerator rand = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < key.Length; i++)
                {
                    byte[] tt = new byte[4];
                    rand.GetBytes(tt);
                    key[i] = BitConverter.ToUInt32(tt, 0);
                }
            }
            Firmware.Key = key;
            for (int j = 0; j < hex.Records.Count; j++)
            {
                var rec = hex.Records[j];

                // A record shorter than 16 bytes is widened to 16 with 0xFF when the next record
                // starts past its end. For example, 8 bytes at 0x10 followed by a record at 0x20
                // become 16 bytes covering 0x10–0x1F. A short last record, or one directly
                // followed by the next, is left as is.
                if(rec.Data.Length < 16)
                {
                    if(j + 1 < hex.Records.Count)
                    {
                        var next_rec = hex.Records[j + 1];
                        if (next_rec.Offset > rec.Offset + rec.Data.Length)
                        {
                            byte[] rec_data = new byte[16];
                            Array.Copy(rec.Data, rec_data, rec.Data.Length);
                            for(int i = rec.Data.Length; i < rec_data.Length; i++)
                                rec_data[i] = 0xFF;
                            rec.Data = rec_data;
                        }
                    }
                }

                switch (rec.Type)
                {
                    case HexType.Data:
                        if (rec.Data != null)
                        {
                            if (fw_block.Data == null)
                                fw_block.Data = new byte[0];
                            int nOldSize = fw_block.Data.Length;
                            // rec.Offset is used directly as an index into the current block, so
                            // it is relative to the base set by the last extended linear address
                            // record.
                            int nRecStart = (int)rec.Offset;
                            if (nRecStart + rec.Data.Length > nOldSize)
                                Array.Resize(ref fw_block.Data, nRecStart + rec.Data.Length);
                            // A gap between the old end and this record is filled with 0xFF and
                            // fed into the running CRC as whole 0xFFFFFFFF words. For example, an
                            // old size of 0x100 and a record at 0x108 add two words.
                            if (nRecStart > nOldSize)
                            {
                                uint[] gap_values = new uint[(nRecStart - nOldSize) / sizeof(uint)];
                                for (int k = nOldSize; k < nRecStart; k++)
                                    fw_block.Data[k] = 0xFF;
                                for (int k = 0; k < gap_values.Length; k++)
                                    gap_values[k] = 0xFFFFFFFF;
                                nSecCrc32 = CrcTool.CRC32ArrayCalc(nSecCrc32, gap_values);
                            }
                            Array.Copy(rec.Data, 0, fw_block.Data, nRecStart, rec.Data.Length);
                            nSecSize = (uint)fw_block.Data.Length;
                            // Only whole 32-bit words, read in platform byte order, enter the
                            // running CRC. Trailing bytes of a record whose length is not a
                            // multiple of four are left out of it.
                            uint[] crc_values = new uint[rec.Data.Length / sizeof(uint)];
                            for (int k = 0; k < crc_values.Length; k++)
                            {
                                crc_values[k] = BitConverter.ToUInt32(rec.Data, k * sizeof(uint));
                            }
                            nSecCrc32 = CrcTool.CRC32ArrayCalc(nSecCrc32, crc_values);
                            Console.WriteLine("crc32 sector " + nSecCrc32.ToString() + " size: " + crc_values.Length.ToString() + "\n");
                        }
                        break;
                    case HexType.FileEnd:
                        // The last block is padded with 0xFF to a multiple of 16. For example,
                        // 0x1234 bytes get 12 more and become 0x1240.
                        if (nSecSize % 16 != 0)
                        {
                            uint offset = (uint)(16 - (nSecSize % 16));
                            long _l = nSecSize + offset;
                            Array.Resize<byte>(ref fw_block.Data, (int)_l);
                            for (uint k = nSecSize; k < _l; k++)
                            {
                                fw_block.Data[k] = 0xFF;
                            }
                            nSecSize = (uint)_l;
                        }

                        // The final sector's CRC is not the running value. It is recomputed from
                        // scratch over the padded block, four words at a time.
                        nSecCrc32 = 0xFFFFFFFF;
                        for (long k = 0; k < nSecSize; k += 16)
                        {
                            byte[] mini_block = new byte[16];
                            Array.Copy(fw_block.Data, k, mini_block, 0, 16);
                            uint[] crc_values = new uint[4];
                            for (int l = 0; l < 4; l++)
                            {
                                crc_values[l] = BitConverter.ToUInt32(mini_block, l * 4);
                            }
                            nSecCrc32 = CrcTool.CRC32ArrayCalc(nSecCrc32, crc_values);
                            Console.WriteLine("crc32 sector " + nSecCrc32.ToString() + "\n");
                        }
                        // SectorCount is written only here, so it is set only once an end-of-file
                        // record is seen.
                        Firmware.Header.SectorCount = (byte)(nSecCnt + 1);
                        Firmware.Header.SectorSize[nSecCnt] = nSecSize;
                        Firmware.Header.SectorCRC[nSecCnt] = nSecCrc32;
                        // After the padding above, every chunk here is a full 16 bytes. Each chunk
                        // is encrypted and tagged with its offset inside the block.
                        for (long nSecOffset = 0; nSecOffset < nSecSize; nSecOffset += 16)
                        {
                            FirmwareStr fw_str = new FirmwareStr();
                            fw_str.FW_StringOffSet = (uint)nSecOffset;
                            byte[] str = new byte[16];
                            for (int l = 0; l < str.Length; l++)
                                str[l] = 0xFF;
                            int len = 0;
                            if ((long)nSecSize - nSecOffset < 16)
                                len = (int)((long)nSecSize - (long)nSecOffset);
                            else
                                len = 16;
                            Array.Copy(fw_block.Data, nSecOffset, str, 0, len);
                            fw_str.FWString = HexStrToEncryptedArr(str, key);
                            fw_block.FW_StringList.Add(fw_str);
                        }
                        Firmware.Firmware.Add(fw_block);
                        break;
                    // Segment and start address records carry nothing used here.
                    case HexType.ExtendedSegmentAddress:
                        break;
                    case HexType.StartSegmentAddress:
                        break;
                    case HexType.ExtendedLinearAddress:
                        // The first extended linear address record only opens a block. Data seen
                        // before it lands in the initial block, whose StartAddr stays at its
                        // default. Any later one first closes the current block, storing its size
                        // and the running CRC from the data records, and emits its encrypted
                        // chunks.
                        if (bFirst)
                        {
                            bFirst = false;
                        }
                        else
                        {
                            Firmware.Header.SectorSize[nSecCnt] = nSecSize;
                            Firmware.Header.SectorCRC[nSecCnt] = nSecCrc32;
                            nSecCnt++;
                            // Unlike the end-of-file path, the block is not padded first, so a
                            // last chunk shorter than 16 bytes is filled out with 0xFF before
                            // encryption.
                            for (long nSecOffset = 0; nSecOffset < nSecSize; nSecOffset += 16)
                            {
                                FirmwareStr fw_str = new FirmwareStr();
                                fw_str.FW_StringOffSet = (uint)nSecOffset;
                                byte[] str = new byte[16];
                                for (int l = 0; l < str.Length; l++)
                                    str[l] = 0xFF;
                                int len = 0;
                                if ((long)nSecSize - nSecOffset < 16)
                                    len = (int)((long)nSecSize - (long)nSecOffset);
                                else
                                    len = 16;
                                Array.Copy(fw_block.Data, nSecOffset, str, 0, len);
                                fw_str.FWString = HexStrToEncryptedArr(str, key);
                                fw_block.FW_StringList.Add(fw_str);
                            }
                            Firmware.Firmware.Add(fw_block);
                        }

                        fw_block = new FirmwareBlock();
                        fw_block.FW_StringList = new List<FirmwareStr>();

                        // The record's first two data bytes form the upper address half, high byte
                        // first. For example, 0x08 0x01 gives 0x0801, which is shifted to
                        // 0x08010000 and becomes the block start and the new sector's offset.
                        uint data = rec.Data[1];
                        data = (uint)(data | (rec.Data[0] << 8));
                        data = (uint)(data << 16);
                        fw_block.StartAddr = data;
                        Firmware.Header.SectorOffSet[nSecCnt] = data;
                        nSecSize = 0;
                        nSecCrc32 = 0xFFFFFFFF;
                        break;
                    case HexType.StartLinearAddressRecord:
                        break;
                    default:
                        break;
                }
            }

            // Only sectors whose offset lies above 0x08003FFF stay in the header, compacted to the
            // front. For example, offsets 0x08000000 and 0x08004000 leave one sector at index 0.
            List<uint> offsets = new List<uint>();
            List<uint> sizes = new List<uint>();
            List<uint> crcs = new List<uint>();
            for (int i = 0; i < Firmware.Header.SectorCount; i++)
            {
                uint offset = Firmware.Header.SectorOffSet[i];
                uint size = Firmware.Header.SectorSize[i];
                uint crc = Firmware.Header.SectorCRC[i];
                if (offset > 0x08003FFF)
                {
                    offsets.Add(offset);
                    sizes.Add(size);
                    crcs.Add(crc);
                }
            }
            Firmware.Header.SectorCount = (byte)offsets.Count;
            // The lists are refilled to 16 entries so the header arrays again hold 16 slots, with
            // zeros in the unused ones.
            for (int i = offsets.Count; i < 16; i++)
            {
                offsets.Add(0);
                sizes.Add(0);
                crcs.Add(0);
            }
            Firmware.Header.SectorOffSet = offsets.ToArray();
            Firmware.Header.SectorSize = sizes.ToArray();
            Firmware.Header.SectorCRC = crcs.ToArray();

            // Blocks starting inside 0x08000000–0x08003FFF are removed. i is stepped back after
            // RemoveAt so the element that shifts into slot i is checked too. Blocks below
            // 0x08000000 stay in the list, even though their sectors were dropped from the header
            // above.
            for (int i = 0; i < Firmware.Firmware.Count; i++)
            {
                FirmwareBlock block = Firmware.Firmware[i];
                if (block.StartAddr >= 0x08000000 && block.StartAddr <= 0x08003FFF)
                {
                    Firmware.Firmware.RemoveAt(i);
                    i--;
                }
            }

            // The CRC16 covers the marshalled header minus its last two bytes. This excludes crc16
            // only if that field is last in the struct's layout, and it must run after the sector
            // arrays and count are final.
            byte[] header = CommonUtils.MarshallStructToArray(Firmware.Header);
            Array.Resize(ref header, header.Length - sizeof(ushort));
            Firmware.Header.crc16 = (ushort)CrcTool.CRC16ArrTable(header, header.Length);
        }
        /// <summary>
        /// Returns four zero words unless given exactly 16 bytes. The bytes are read as four 32-bit
        /// words in platform byte order. Words 0–1 and words 2–3 are encrypted as two separate
        /// 64-bit blocks under the same key.
        /// </summary>
        public uint[] HexStrToEncryptedArr(byte[] hex_str, uint[] key)
        {
            uint[] ret = new uint[4];
            if (hex_str != null)
            {
                if (hex_str.Length == 16)
                {
                    GOST_Enc gost = new GOST_Enc();
                    uint[] crypt_a = new uint[2];
                    uint[] crypt_b = new uint[2];
                    uint[] crypt_a_res = new uint[2];
                    uint[] crypt_b_res = new uint[2];
                    byte[] j1 = new byte[4];
                    byte[] j2 = new byte[4];
                    byte[] j3 = new byte[4];
                    byte[] j4 = new byte[4];
                    for (int j = 0; j < 4; j++)
                    {
                        j1[j] = hex_str[j];
                        j2[j] = hex_str[j + 4];
                        j3[j] = hex_str[j + 8];
                        j4[j] = hex_str[j + 12];
                    }
                    crypt_a[0] = BitConverter.ToUInt32(j1, 0);
                    crypt_a[1] = BitConverter.ToUInt32(j2, 0);
                    crypt_a_res = gost.gost_encrypt(key, crypt_a);

                    crypt_b[0] = BitConverter.ToUInt32(j3, 0);
                    crypt_b[1] = BitConverter.ToUInt32(j4, 0);
                    crypt_b_res = gost.gost_encrypt(key, crypt_b);

                    ret[0] = crypt_a_res[0];
                    ret[1] = crypt_a_res[1];
                    ret[2] = crypt_b_res[0];
                    ret[3] = crypt_b_res[1];
                }
            }
            return ret;
        }
    }
}
