/*
 * Holds one gate: a logic byte plus lists of input and output elements, which start empty.
 */
using System.Collections.Generic;

namespace CommClassLib.Device
{
	public class LgGate
	{
		public byte Logic;
		public List<LgGateElement>	Input;
		public List<LgGateElement>	Output;

		public LgGate()
		{
			this.Logic = 0;
			this.Input = new List<LgGateElement>();
			this.Output = new List<LgGateElement>();
		}
	}
}
