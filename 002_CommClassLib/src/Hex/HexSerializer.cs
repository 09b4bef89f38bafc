/*
 * Parses Intel HEX text from a file or stream into a new HexContainer, which is stored in Hex once
 * the stream is fully read. Characters are taken one at a time until a ':' starts a record, and
 * the record's fields are then read through HexParser in record order.
 */
using System;
using System.IO;

// ReSharper disable CheckNamespace
namespace CommClassLib.Hex
// ReSharper restore CheckNamespace
{
    public class HexSerializer
    {
        public HexContainer Hex;

        public HexSerializer()
        {
        }

        public void Deserialize(string path)
        {
            using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                this.Deserialize(fs);
            }
        }

        public void Deserialize(Stream stream)
        {
            HexRecord  buffer = null;

            var container = new HexContainer();

            var parser = new HexParser(stream);

            // buffer is null between records and non-null once a ':' is seen, so the loop
            // alternates between finding a record start and reading one record.
            while (!parser.EndOfStream)
            {
                if (buffer == null)
                {
                    var symbol = parser.ReadRaw(1);
                    // first char shoud be ':'
                    if (symbol == ":")
                    {
                        buffer = new HexRecord();
                    }
                    else if (symbol != "\r" && symbol != "\n")
                    {
                        // CR and LF between records are skipped, and any other character there
                        // throws.
                        throw new Exception("Не соответсвтует формату ''intel hex''.");
                    }

                    continue;
                }

                // The length byte, read first, sets how many data bytes ReadBytes consumes.
                var datalen = parser.ReadByte();
                buffer.Offset = parser.ReadUInt16();
                buffer.Type = (HexType)(parser.ReadByte());
                buffer.Data = parser.ReadBytes(datalen);
                buffer.Chksum = parser.ReadByte();
                container.Records.Add(buffer);
                buffer = null;
            }

            // Assigned only after parsing finishes, so an exception leaves Hex unchanged.
            this.Hex = container;
        }
    }
}
