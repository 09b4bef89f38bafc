/*
 * Stores an oscillogram's raw bytes together with the OscFS1Header given to Set, and ToBytes
 * returns that same stored array rather than a copy.
 */
using CommClassLib.Utils;
using CommClassLib.Utils.Serialization;

namespace CommClassLib.Device.DevDataTypes.Oscillograms
{
    public class OscData
    {
        protected byte[] Bytes;
        protected OscFS1Header Header;

        public OscData()
        {

        }

        public byte[] ToBytes()
        {
            return Bytes;
        }


        public void Set(OscFS1Header h, byte[] bytes)
        {
            Header = h;
            Bytes = bytes;
        }
    }
}
