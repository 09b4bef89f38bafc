/*
 * Pairs an oscillogram header with its data; the constructor creates both empty, and their Set
 * methods fill them later.
 */
namespace CommClassLib.Device.DevDataTypes.Oscillograms
{
    public class OscFile
    {
        public int Age;
        public readonly OscHeader Header;
        public readonly OscData Data;



        public OscFile()
        {
            Header = new OscHeader();
            Data = new OscData();
        }

        

    }
}
