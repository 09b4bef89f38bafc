/*
 * Converts an executive command, made of its own keys plus a list of relays, to and from a compact
 * byte layout. ExDecoder reads a header byte, the key bytes and then relay slots in order from one
 * shared Decoder. ExEncoder writes the same layout to a memory stream and pads it to 66 bytes.
 */
using System.Collections.Generic;

using CommClassLib.Utils;
using CommClassLib.Utils.Serialization;


namespace CommClassLib.Device
{
	public class ExCommand
	{
		public bool Inverted;
		public List<ExKey> Keys;
		public int Module = 0;
		public int Num = 1;
		/// <summary>
		/// With the defaults, Num 1 and Module 0, the name is "ПА1.C0".
		/// </summary>
		public string Name { get { return "ПА" + Num.ToString() + ".C" + Module.ToString(); } }
		public LogicTypes Logic = LogicTypes.And;
		public List<ExRelay> Relays;

        /// <summary>
        /// Flattens the keys of every relay, in list order, into one new list; the command's own
        /// Keys are not included.
        /// </summary>
        public List<ExKey> GetRelaysKeys()
        {
            List<ExKey> retval = new List<ExKey>();
            foreach (var relay in Relays)
            {
                retval.AddRange(relay.Keys);
            }

            return retval;
        }

        public ExCommand()
        {
            Keys = new List<ExKey>();
            Relays = new List<ExRelay>();
        }

        public static ExCommand FromBytes(byte[] data)
        {
            var decoder = new ExDecoder(data);
            return decoder.Command();
        }

        public byte[] ToBytes()
        {
            var encoder = new ExEncoder();
            encoder.Command(this);
            return encoder.GetData();
        }
    }

    public class ExGroup
	{
		public ExHeader Header;
		public ExKey[] Keys;

		public static ExGroup FromBytes(byte[] data)
		{
			var decoder = new ExDecoder(data);
			return decoder.Group();
		}
	}

	public class ExHeader
	{
		public bool Inverted;
        public LogicTypes Logic = LogicTypes.And;
        public byte KeysCount;

        public static ExHeader FromBytes(byte[] data)
		{
			var decoder = new ExDecoder(data);
			return decoder.Header();
		}
	}

	public class ExKey
	{
		public bool Inverted;
		public int Num;

        public ExKey(int num)
        {
            Num = num;
        }
    }

	public class ExRelay
	{
		public ExCommand Parent;
		public bool Closed;
		public List<ExKey> Keys;
		public int Num;
		public string Name { get { 
			int r = Num / 3;
			int c = Num % 3;
			// Numbers are laid out three relays per row with six numbers per row. For example, Num
			// 4 gives r 1, c 1, k 8 and j 11, so the name is "KL5 (8, 11)".
			int k = r * 6 + c + 1;
			int j = k + 3;
			return "KL" + (Num + 1).ToString() + " (" + k.ToString() + ", " + j.ToString() + ")";
		} }
		public LogicTypes Logic = LogicTypes.And;

        public ExRelay()
        {
            Keys = new List<ExKey>();
        }

        public ExRelay(ExCommand parent) : this()
        {
            Parent = parent;
        }
    }

    public class ExDecoder
	{
		private CommClassLib.Utils.Serialization.Decoder Decoder;
        private byte[] Data;

        public ExDecoder(byte[] data)
		{
            Data = data;
			Decoder = new CommClassLib.Utils.Serialization.Decoder(data);
		}

        public ExHeader Header()
		{
			var decoder = Decoder;
            byte b = decoder.Byte();
            var h = new ExHeader();

            // Bits 7-6 hold the logic type, bit 5 the inversion flag and bits 3-0 the key count,
            // with bit 4 ignored. For example, 0x63 decodes as logic 1, inverted, three keys.
            byte l = (byte)((b & 0xc0) >> 6);
			h.Logic = (LogicTypes)l;

            byte i = (byte)((b & 0x20) >> 5);
			h.Inverted = i == 1;

            byte k = (byte)(b & 0x0f);
			h.KeysCount = k;

			return h;
		}

		public ExKey Key()
		{
			var decoder = Decoder;
			var k = new ExKey(0);
            byte b = decoder.Byte();

            byte i = (byte)((b & 0x80) >> 7);
			k.Inverted = i == 1;

			// Bit 7 is the inversion flag and the low seven bits are the key number, so 0x85 is
			// key 5, inverted.
			k.Num = (byte)(b & 0x7f);
			return k;
		}

		public ExGroup Group()
		{
			var g = new ExGroup();

			g.Header = Header();
            g.Keys = new ExKey[g.Header.KeysCount];
            for (int i = 0; i < g.Keys.Length; i++)
            {
                g.Keys[i] = Key();
            }

			return g;
		}

		public ExCommand Command()
		{
			var c = new ExCommand();
			return Command(c);
		}

		public ExCommand Command(ExCommand c)
		{
			var g = Group();

			c.Logic = g.Header.Logic;

            c.Inverted = g.Header.Inverted;

			// Keys are replaced and sorted by number, but the relays decoded next are appended to
			// whatever c.Relays already holds.
			c.Keys.Clear();
			c.Keys.AddRange(g.Keys);
			c.Keys.Sort((x, y) => x.Num.CompareTo(y.Num));

			Command_Relays(c);

			return c;
		}

		protected ExRelay[] Command_Relays(ExCommand cmd)
		{
			var i = 0;
			// Each pass handles one relay slot, peeking at Data at the decoder's position. A zero
			// byte is an empty slot and is consumed, while 0xff ends the list and is not consumed.
			// Because i also counts empty slots, a relay's Num is its slot index, so for 00 00
			// <relay> FF the relay gets Num 2.
			while (Decoder.GetPos() < Decoder.GetLength())
			{
                var v = Data[Decoder.GetPos()];
				if (v == 0)
				{
					Decoder.Byte();
				}
				else if (v == 0xff)
				{
					break;
				}
				else
				{
					var r = Relay();
					r.Parent = cmd;
					r.Num = i;
					cmd.Relays.Add(r);
				}
				i++;
			}

			return cmd.Relays.ToArray();
		}

		public ExRelay Relay()
		{
			var r = new ExRelay();
			return Relay(r);
		}

		public ExRelay Relay(ExRelay r)
		{
			var g = Group();

			r.Logic = g.Header.Logic;
			// For a relay, the header's inversion bit is stored as Closed.
			r.Closed = g.Header.Inverted;
			r.Keys.Clear();
			r.Keys.AddRange(g.Keys);
			r.Keys.Sort((x, y) => x.Num.CompareTo(y.Num));

			return r;
		}
    }

    public class ExEncoder
	{
		private Encoder Encoder;
		private System.IO.MemoryStream Stream;

		public byte[] GetData()
		{
			return Stream.ToArray();
		}

		public ExEncoder()
		{
			Stream = new System.IO.MemoryStream();
			Encoder = new Encoder(Stream);
		}

		public void Header(ExHeader h)
		{
			var encoder = Encoder;
			byte b = 0x00;
            b |= (byte)((byte)h.Logic << 6);
            b |= (byte)((h.Inverted ? 1 : 0) << 5);
            b |= h.KeysCount;
            encoder.Byte(b);
        }

		public void Key(ExKey k)
		{
			var encoder = Encoder;
			byte b = 0x00;
			b |= (byte)(k.Inverted ? (0x80) : 0x00);
			b |= (byte)(k.Num & 0x7f);
			encoder.Byte(b);
		}

		public void Group(ExGroup g)
		{
			Header(g.Header);
			for (int i = 0; i < g.Keys.Length; i++)
			{
				Key(g.Keys[i]);
			}
		}

		public void Command(ExCommand c)
		{
			var g = new ExGroup();
			g.Header = new ExHeader();
			g.Header.Logic = c.Logic;
			g.Header.Inverted = c.Inverted;
			g.Header.KeysCount = (byte)c.Keys.Count;
			g.Keys = c.Keys.ToArray();
			Group(g);
			Command_Relays(c.Relays);

			// After the header, keys and relay slots, zero bytes are appended until the data is 66
			// bytes long; longer output is left as it is.
			var ns = 66;
			var encoder = Encoder;
			for (int d = GetData().Length; d < ns; d++)
			{
				encoder.Byte(0);
			}
		}

		protected void Command_Relays(List<ExRelay> relays)
		{
			var pi = 0;
            var encoder = Encoder;
			// Sorts the command's own relay list in place. A zero byte is written for each skipped
			// slot, so relays 0 and 3 become relay 0, 00, 00, relay 3, FF. Two relays with the
			// same Num are written back to back and decode with consecutive Nums.
			relays.Sort((x, y) => x.Num.CompareTo(y.Num));
			for (int k = 0; k < relays.Count; k++)
			{
                ExRelay r = relays[k];
				for (int i = pi; i < r.Num; i++)
				{
					encoder.Byte(0);
				}
				pi = r.Num + 1;
				Relay(r);
			}
			encoder.Byte(0xff);
		}

		public void Relay(ExRelay r)
		{
			var g = new ExGroup();
			g.Header = new ExHeader();
			g.Header.Logic = r.Logic;
			g.Header.Inverted = r.Closed;
			g.Header.KeysCount = (byte)r.Keys.Count;
			g.Keys = r.Keys.ToArray();
			Group(g);
		}
	}
}
