/*
 * Tests Intel hex handling in four steps: HexSerializer parsing a text stream into typed records,
 * refusing text in another format while leaving its Hex result null, HexContainer loading records
 * from a file, and a FirmwareContainer built from a hex file surviving an XML save and reload.
 */
using System;
using System.IO;
using System.Text;
using CommClassLib.Containers;
using CommClassLib.Hex;
using Xunit;

namespace PelleLin.Tests
{
    public class HexTests
    {
        [Fact]
        public void Intel_hex_text_parses_into_records()
        {
            // Each record holds a byte count, an offset, a type, data and a checksum that brings
            // the byte sum to zero mod 256. For the second record, 04+00+10+00+01+02+03+04 = 0x1E,
            // so its checksum is 0xE2.
            var text = ":020000040800F2\r\n:0400100001020304E2\r\n:00000001FF\r\n";
            var s = new HexSerializer();
            s.Deserialize(new MemoryStream(Encoding.ASCII.GetBytes(text)));

            Assert.Equal(3, s.Hex.Records.Count);
            Assert.Equal(HexType.ExtendedLinearAddress, s.Hex.Records[0].Type);
            Assert.Equal(new byte[] { 0x08, 0x00 }, s.Hex.Records[0].Data);
            Assert.Equal(HexType.Data, s.Hex.Records[1].Type);
            Assert.Equal((ushort)0x0010, s.Hex.Records[1].Offset);
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, s.Hex.Records[1].Data);
            Assert.Equal((byte)0xE2, s.Hex.Records[1].Chksum);
            Assert.Equal(HexType.FileEnd, s.Hex.Records[2].Type);
        }

        [Fact]
        public void Text_that_is_not_intel_hex_is_refused_and_keeps_previous_result()
        {
            var s = new HexSerializer();
            // The refusal is a plain Exception whose message names the expected format.
            var ex = Assert.Throws<Exception>(() => s.Deserialize(new MemoryStream(Encoding.ASCII.GetBytes("S00F000068656C6C6F"))));
            Assert.Contains("intel hex", ex.Message);
            Assert.Null(s.Hex);
        }

        [Fact]
        public void Container_loads_from_file()
        {
            var path = Path.GetTempFileName();
            File.WriteAllText(path, ":0100000055AA\n:00000001FF\n");
            var hex = HexContainer.Load(path);
            File.Delete(path);
            Assert.Equal(2, hex.Records.Count);
            Assert.Equal(new byte[] { 0x55 }, hex.Records[0].Data);
        }

        [Fact]
        public void Firmware_container_from_one_hex_file_saves_and_loads_back()
        {
            var hexPath = Path.GetTempFileName();
            var xmlPath = Path.GetTempFileName();
            // The type 04 record sets the upper address half to 0x0802, so the data at offset 0000
            // lands at 0x08020000, the sector offset checked after reload.
            File.WriteAllText(hexPath, ":020000040802F0\n:0400000001020304F2\n:00000001FF\n");
            try
            {
                Assert.True(FirmwareContainer.TryLoadHex(out FirmwareContainer cntr, new[] { hexPath }));
                cntr.SaveXml(xmlPath);
                FirmwareContainer[] loaded = FirmwareContainer.LoadXml(xmlPath);
                Assert.Single(loaded);
                Assert.Single(loaded[0].Records);
                Assert.Equal(0x08020000u, loaded[0].Records[0].Header.SectorOffSet[0]);
            }
            finally
            {
                File.Delete(hexPath);
                File.Delete(xmlPath);
            }
        }
    }
}
