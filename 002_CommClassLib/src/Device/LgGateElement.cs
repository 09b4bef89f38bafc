/*
 * A plain record of three bytes (source, bit, key) for one gate element.
 */
namespace CommClassLib.Device
{
	public class LgGateElement
	{
		public byte Source;
		public byte BitNum;
		public byte KeyNum;
	}
}
