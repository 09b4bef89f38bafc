/*
 * Holds the four parts of a logic scheme, and the constructor creates each one so that none starts
 * null.
 */
namespace CommClassLib.Device
{
    public class LogicScheme
    {
		public LgHeader Header;
		public LgSch Sch;
		public LgRouting Routing;
		public LgBindings Bindings;

		public LogicScheme() {
			this.Header = new LgHeader();
			this.Sch = new LgSch();
			this.Routing = new LgRouting();
			this.Bindings = new LgBindings();
		}

    }
}
