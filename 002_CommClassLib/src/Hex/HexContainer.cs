/*
 * Holds parsed Intel HEX records in file order.
 */
using System.Collections.Generic;

// ReSharper disable CheckNamespace
namespace CommClassLib.Hex
// ReSharper restore CheckNamespace
{
    public class HexContainer
    {
        public List<HexRecord> Records;

        public HexContainer()
        {
            this.Records = new List<HexRecord>();
        }

        /// <summary>
        /// Reads the file at path through HexSerializer and returns the container it built. File
        /// and format exceptions reach the caller.
        /// </summary>
        public static HexContainer Load(string path)
        {
            var buffer = new List<HexContainer>();
            HexSerializer serializer = new HexSerializer();
            serializer.Deserialize(path);

            return serializer.Hex;
        }
    }
}
