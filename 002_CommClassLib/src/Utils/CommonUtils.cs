/*
 * Static helpers for a communication library that convert between text, bytes and structures:
 * "x;y" points and sizes, MAC text to bytes, BCD digits, CP56 time stamps to and from DateTime,
 * marshalling between byte arrays and structures, and scaling doubles into a byte range. Other
 * helpers fit a font to a box, build a WinForms tree from any object by reflection, compare
 * objects deeply, find types by simple name in loaded assemblies and pack IPv4 addresses. Most
 * methods are stateless. GetDefault and SingleCall share static dictionaries that last for the
 * whole process and are filled on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace CommClassLib.Utils
{
	public static class CommonUtils
	{
		/// <summary>
		/// Caches one boxed default value per value type, so GetDefault creates each one only once.
		/// </summary>
		static private Dictionary< Type, object > GetDefaultDicts = new Dictionary< Type, object > ();
		
		/// <summary>
		/// Holds one SingleCaller per delegate key built in SingleCall. Entries are never removed.
		/// </summary>
		static private Dictionary< Int32, SingleCaller > SingleCallDict = new Dictionary< Int32, SingleCaller > ();
		
		public static bool DevModeIsOn = false;
		
		public static bool IsEven( int a )
		{
			return a % 2 == 0;
		}

		/// <summary>
		/// Expects "x;y" and splits at the first semicolon, so "12;-5" gives X=12 and Y=-5. A
		/// missing semicolon, null input or a non-integer part is caught and returns false. X may
		/// already be written when only the Y part fails.
		/// </summary>
		public static bool TryParsePoint( String s, ref Point p )
		{
			bool ret;
			try {
				int index = s.IndexOf( ";" );
				p.X = int.Parse( s.Substring(0, index) );
				p.Y = int.Parse( s.Substring(index + 1) );
				ret = true;
			} catch {
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// Reuses the point parser, so "640;480" gives Width 640 and Height 480. On failure size is
		/// left untouched.
		/// </summary>
		public static bool TryParseSize( String s, ref Size size )
		{
			Point p = default( Point );
			bool ret = TryParsePoint( s, ref p );

			if ( ret ) {
				size.Width = p.X;
				size.Height = p.Y;
			}

			return ret;
		}

		/// <summary>
		/// Uppercases the text, turns colons into dashes and splits on dashes, so "aa:bb:0c" gives
		/// {0xAA,0xBB,0x0C}. Any part that is not valid hex becomes 0, and input with no parts
		/// returns null. The byte count follows the number of parts, not a fixed six.
		/// </summary>
		public static byte[] ToMACBytes( String mac )
		{
			byte[] ret = null;
			string text = mac.ToUpper();

			if ( text.IndexOf( ':' ) > 0 ) {
				text = text.Replace( ':', '-' );
			}

			string[] parts = text.Split( new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries );

			if ( parts.Length == 0 ) {
				return null;
			}

			ret = new byte[ parts.Length ];
			for ( int i = 0; i < ret.Length; i++ ) {
				try {
					ret[ i ] = Convert.ToByte( parts[ i ], 16 );
				} catch ( Exception ) {
					ret[ i ] = 0;
				}
			}

			return ret;
		}

		/// <summary>
		/// Copies the raw memory of the ushorts, two bytes each, in machine byte order. On
		/// little-endian hardware 0x1234 becomes {0x34,0x12}.
		/// </summary>
		public static byte[] ToByteArrayConv( this ushort[] _arr )
		{
			int length = _arr.Length * 2;
			byte[] ret = new byte[ length ];
			Buffer.BlockCopy( _arr, 0, ret, 0, length );
			return ret;
		}

		/// <summary>
		/// A null array gives false, while an empty array gives true because no element differs.
		/// </summary>
		public static bool WholeCharArrConsistOfValue( char _value, char[] _arr )
		{
			if ( _arr == null ) {
				return false;
			}

			foreach ( char c in _arr ) {
				if ( c != _value ) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Reads the high nibble as tens and the low nibble as units, so 0x25 gives 25.
		/// </summary>
		public static int BCDtoByte( byte _value )
		{
			return ( ( _value & 0xF0 ) >> 4 ) * 10 + ( _value & 0x0F );
		}

		/// <summary>
		/// Counts off tens by subtraction and puts them in the high nibble: 25 gives tens 2 and
		/// remainder 5, so the result is 0x25. The result fits one BCD byte only for inputs 0..99.
		/// </summary>
		public static int ByteToBCD( int _value )
		{
			uint tens = 0;

			while ( _value >= 10 ) {
				tens++;
				_value -= 10;
			}

			return ( byte )( tens << 4 ) | _value;
		}

		/// <summary>
		/// Pads with spaces or truncates to exactly length chars: ("AB",4) gives "AB  " and
		/// ("ABCDEF",4) gives "ABCD". Null gives all spaces.
		/// </summary>
		public static char[] GetFixedLengthSubstring( String _string, int length )
		{
			string ret = new string( ' ', length );

			if ( _string != null ) {
				if ( _string.Length <= length ) {
					ret = _string;
					for ( int i = ret.Length; i < length; i++ ) {
						ret += " ";
					}
				} else {
					ret = _string.Substring( 0, length );
				}
			}

			return ret.ToCharArray();
		}

		/// <summary>
		/// Stores the year as an offset from 2000 and packs seconds with milliseconds into mSec, so
		/// 12:34:56.789 gives Min 34 and mSec 56789.
		/// </summary>
		public static sCP56 GetCurrentTimeInCP56()
		{
			sCP56 ret = new sCP56();
			DateTime now = DateTime.Now;
			ret.Year = ( byte )( now.Year - 2000 );
			ret.Month = ( byte )now.Month;
			ret.Day = ( byte )now.Day;
			ret.Hour = ( byte )now.Hour;
			ret.Min = ( byte )now.Minute;
			ret.mSec = ( uint )( now.Second * 1000 + now.Millisecond );
			return ret;
		}

		/// <summary>
		/// Same packing as GetCurrentTimeInCP56, but for the given time. The year offset is cast to
		/// byte without a range check.
		/// </summary>
		public static sCP56 GetCP56FromDateTime( DateTime _time )
		{
			sCP56 ret = new sCP56();
			ret.Year = ( byte )( _time.Year - 2000 );
			ret.Month = ( byte )_time.Month;
			ret.Day = ( byte )_time.Day;
			ret.Hour = ( byte )_time.Hour;
			ret.Min = ( byte )_time.Minute;
			ret.mSec = ( uint )( _time.Second * 1000 + _time.Millisecond );
			return ret;
		}

		/// <summary>
		/// Writes each byte in decimal followed by the splitter, including after the last byte:
		/// {1,255} with "," gives "1,255,".
		/// </summary>
		public static string ByteArrayToString( byte[] ba, string _splitter )
		{
			string ret = "";

			foreach ( byte b in ba ) {
				ret += b.ToString();
				ret += _splitter;
			}

			return ret;
		}

		/// <summary>
		/// Returns DateTime.FromBinary(0) when the fields do not form a valid date, because the
		/// parser leaves the time untouched on failure.
		/// </summary>
		public static DateTime GetDateTimeFromCP56( sCP56 _sCP56_time )
		{
			DateTime ret = DateTime.FromBinary( 0 );
			TryParseTimeFromCP56( _sCP56_time, ref ret );
			return ret;
		}

		/// <summary>
		/// Checks every field before building the DateTime, so bad input returns false instead of
		/// throwing. mSec splits into seconds (mSec/1000) and milliseconds (mSec%1000), the year is
		/// offset by 2000, and the day is checked against DaysInMonth, so 31 February fails. _time
		/// is assigned only on success.
		/// </summary>
		public static bool TryParseTimeFromCP56( this sCP56 _sCP56_time, ref DateTime _time )
		{
			int seconds = ( byte )( _sCP56_time.mSec / 1000 );
			if ( seconds > 59 ) {
				return false;
			}

			int milliseconds = ( int )_sCP56_time.mSec % 1000;
			if ( milliseconds > 999 ) {
				return false;
			}

			if ( _sCP56_time.Min > 59 ) {
				return false;
			}

			if ( _sCP56_time.Hour > 23 ) {
				return false;
			}

			if ( _sCP56_time.Month > 12 || _sCP56_time.Month < 1 ) {
				return false;
			}

			int year = _sCP56_time.Year + 2000;
			if ( year > 9999 || year < 1 ) {
				return false;
			}

			if ( _sCP56_time.Day < 1 || _sCP56_time.Day > DateTime.DaysInMonth( year, _sCP56_time.Month ) ) {
				return false;
			}

			// Any exception the constructor still throws is caught and reported as false.
			try {
				_time = new DateTime( year, _sCP56_time.Month, _sCP56_time.Day, _sCP56_time.Hour, _sCP56_time.Min, seconds, milliseconds );
			} catch ( Exception ) {
				return false;
			}

			return true;
		}

		/// <summary>
		/// Draws four random bytes per character and takes their value modulo 36 to pick one of the
		/// 36 uppercase letters and digits. A length of zero or less gives an empty string.
		/// </summary>
		public static string GetRandomString( int length )
		{
			string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
			string ret = string.Empty;

			if ( length > 0 ) {
				using ( RandomNumberGenerator rng = RandomNumberGenerator.Create() ) {
					byte[] buffer = new byte[ 4 ];
					for ( int i = 0; i < length; i++ ) {
						rng.GetBytes( buffer );
						int index = ( int )( BitConverter.ToUInt32( buffer, 0 ) % ( uint )chars.Length );
						ret += chars[ index ].ToString();
					}
				}
			}

			return ret;
		}

		public static void MarshallArrayToStruct( byte[] _array, int start_index, int size, int struct_str_index )
		{
			IntPtr ptr = Marshal.AllocHGlobal( size );
			try {
				Marshal.Copy( _array, start_index, ptr, size );
			} finally {
				Marshal.FreeHGlobal( ptr );
			}
		}

		/// <summary>
		/// Copies the whole array into unmanaged memory and reads it back as _dest_type. A null
		/// array returns null. If PtrToStructure throws, the instance from Activator.CreateInstance
		/// is returned instead. That instance is created before the null check, so the type must be
		/// constructible without arguments.
		/// </summary>
		public static object MarshallArrayToStruct( this byte[] _array, Type _dest_type )
		{
			object ret = null;
			object result = Activator.CreateInstance( _dest_type );

			if ( _array == null ) {
				return ret;
			}

			int size = _array.Length;
			IntPtr ptr = Marshal.AllocHGlobal( size );
			Marshal.Copy( _array, 0, ptr, size );

			try {
				result = Marshal.PtrToStructure( ptr, _dest_type );
			} catch ( Exception ) {
			}

			ret = result;
			Marshal.FreeHGlobal( ptr );
			return ret;
		}

		/// <summary>
		/// Writes the string through a StreamWriter and flushes it, then rewinds to position 0 so
		/// reading starts at the beginning. The writer is not disposed, so the stream stays open
		/// and the caller owns it.
		/// </summary>
		public static Stream String2Stream( string s )
		{
			MemoryStream stream = new MemoryStream();
			StreamWriter writer = new StreamWriter( stream );
			writer.Write( s );
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Measures the length of the BinaryFormatter serialization, not memory use. obj must be
		/// serializable or Serialize throws.
		/// </summary>
		public static long SizeOfObject( object obj )
		{
			long ret = 0;

			using ( Stream stream = new MemoryStream() ) {
				BinaryFormatter formatter = new BinaryFormatter();
				formatter.Serialize( stream, obj );
				ret = stream.Length;
			}

			return ret;
		}

		/// <summary>
		/// Sizes the buffer with Marshal.SizeOf, so the object needs a layout the marshaller
		/// accepts. fDeleteOld is false because the freshly allocated block holds nothing to
		/// release.
		/// </summary>
		public static byte[] MarshallStructToArray( this object _struct )
		{
			int size = Marshal.SizeOf( _struct );
			byte[] ret = new byte[ size ];
			IntPtr ptr = Marshal.AllocHGlobal( size );
			Marshal.StructureToPtr( _struct, ptr, false );
			Marshal.Copy( ptr, ret, 0, size );
			Marshal.FreeHGlobal( ptr );
			return ret;
		}

		public static bool ByteArraysAreEqual( this byte[] p_BytesLeft, byte[] p_BytesRight )
		{
			if ( p_BytesLeft.Length != p_BytesRight.Length ) {
				return false;
			}

			int length = p_BytesLeft.Length;
			for ( int i = 0; i < length; i++ ) {
				if ( p_BytesLeft[ i ] != p_BytesRight[ i ] ) {
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Maps value linearly onto 0..254, with min pinned to 1 and max to 254. For min 0, max 100
		/// and value 50 the step is 100/254, so the result is (byte)127. Values outside (min, max),
		/// or max not above min, give 0.
		/// </summary>
		public static byte TresholdDoubleToByte( double max, double min, double value )
		{
			byte ret = 0;

			if ( value == min ) {
				return 1;
			}

			if ( value == max ) {
				return 254;
			}

			if ( value > min && value < max && max > min ) {
				double range = max - min;
				ret = ( byte )( ( value - min ) / ( range / 254d ) );
			}

			return ret;
		}

		/// <summary>
		/// Reverses TresholdDoubleToByte: 127 with min 0 and max 100 gives 0 + 100/254*127 = 50. 1
		/// and 254 return exactly min and max. 0, 255 or max not above min give 0. The result is
		/// rounded to two decimals.
		/// </summary>
		public static double TresholdByteToDouble( double max, double min, byte value )
		{
			double ret = 0d;

			if ( value == 1 ) {
				return min;
			}

			if ( value == 254 ) {
				return max;
			}

			if ( value > 0 && value < 255 && max > min ) {
				double range = max - min;
				ret = min + range / 254d * value;
			}

			return Math.Round( ret, 2 );
		}

		public static Font FontFitSize( Font font, Graphics g, string str, SizeF maxsize )
		{
			return FontFitSize( font, g, str, maxsize.Width, maxsize.Height );
		}

		/// <summary>
		/// Only the ref overload writes back the measured size. These wrappers pass copies, so
		/// their callers never see it.
		/// </summary>
		public static Font FontFitSize( Font font, Graphics g, string str, float maxw, float maxh )
		{
			return FontFitSize( font, g, str, ref maxw, ref maxh );
		}

		/// <summary>
		/// First grows the font in 0.1 steps while the text fits strictly inside both limits. Then
		/// it shrinks in 0.1 steps while either dimension overflows, ending on a size that fits.
		/// The final measured size is written back into maxw and maxh. Each step creates a new
		/// Font.
		/// </summary>
		public static Font FontFitSize( Font font, Graphics g, string str, ref float maxw, ref float maxh )
		{
			float size = font.Size;
			SizeF measured = g.MeasureString( str, font );

			while ( maxw > measured.Width && maxh > measured.Height ) {
				size += 0.1f;
				font = new Font( font.FontFamily, size, font.Style, font.Unit );
				measured = g.MeasureString( str, font );
			}

			while ( maxw < measured.Width || maxh < measured.Height ) {
				size -= 0.1f;
				font = new Font( font.FontFamily, size, font.Style, font.Unit );
				measured = g.MeasureString( str, font );
			}

			maxw = measured.Width;
			maxh = measured.Height;
			return font;
		}

		/// <summary>
		/// An empty array counts as homogeneous. Otherwise each element is compared with the first
		/// through Equals.
		/// </summary>
		public static bool IsArrayHomogeneous< T >( T[] arr )
		{
			bool ret = true;

			if ( arr.Length != 0 ) {
				T first = arr[ 0 ];
				for ( int i = 1; i < arr.Length; i++ ) {
					if ( !first.Equals( arr[ i ] ) ) {
						ret = false;
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// On ties the first longest string is kept. An empty sequence gives "".
		/// </summary>
		public static string GetBiggestString( IEnumerable< string > arr )
		{
			string ret = "";

			foreach ( string s in arr ) {
				if ( ret.Length < s.Length ) {
					ret = s;
				}
			}

			return ret;
		}

		/// <summary>
		/// Builds the tree recursively. Arrays and other ICollections get one child per element,
		/// named "[i]". Other objects get a child per public instance field and per non-indexed
		/// public property. ": value" is added to the node text only when ToString differs from the
		/// full type name, so types without their own ToString show just their name.
		/// </summary>
		public static TreeNode ObjectToTreeNode( string name, object obj )
		{
			TreeNode node = new TreeNode();
			node.Text = name;

			if ( obj == null ) {
				node.Text += ": (null)";
				return node;
			}

			Type type = obj.GetType();

			if ( type.IsArray ) {
				Array array = ( Array )obj;
				for ( int i = 0; i < array.Length; i++ ) {
					node.Nodes.Add( ObjectToTreeNode( "[" + i.ToString() + "]", array.GetValue( i ) ) );
				}
			} else if ( obj is ICollection ) {
				int index = 0;
				foreach ( object item in ( ICollection )obj ) {
					node.Nodes.Add( ObjectToTreeNode( "[" + index.ToString() + "]", item ) );
					index++;
				}
			} else {
				FieldInfo[] fields = type.GetFields( BindingFlags.Instance | BindingFlags.Public );
				PropertyInfo[] properties = type.GetProperties( BindingFlags.Instance | BindingFlags.Public );

				string text = obj.ToString();
				if ( !text.Equals( type.FullName ) ) {
					node.Text = node.Text + ": " + text;
				}

				// Primitives with no public members end as leaves that show only their value.
				if ( !type.IsPrimitive || fields.Length != 0 || properties.Length != 0 ) {
					foreach ( FieldInfo field in fields ) {
						node.Nodes.Add( ObjectToTreeNode( field.Name, field.GetValue( obj ) ) );
					}

					foreach ( PropertyInfo property in properties ) {
						if ( property.GetIndexParameters().Length > 0 ) {
							continue;
						}
						node.Nodes.Add( ObjectToTreeNode( property.Name, property.GetValue( obj, null ) ) );
					}
				}
			}

			return node;
		}

		/// <summary>
		/// Returns "" for null or empty input, or when the array holds only the char tested in the
		/// first loop or only spaces. Otherwise the whole array, padding included, becomes the
		/// string.
		/// </summary>
		public static string GetStringFromCharArray( this char[] char_array )
		{
			bool empty = true;

			if ( char_array != null ) {
				for ( int i = 0; i < char_array.Length; i++ ) {
					if ( char_array[ i ] != '\u044F' ) {
						empty = false;
						break;
					}
				}

				if ( !empty ) {
					empty = true;
					for ( int i = 0; i < char_array.Length; i++ ) {
						if ( char_array[ i ] != ' ' ) {
							empty = false;
							break;
						}
					}
				}
			}

			if ( !empty ) {
				return new string( char_array );
			}

			return "";
		}

		/// <summary>
		/// Reference types give null. A value type is created once with Activator.CreateInstance
		/// and cached, so later calls return the same boxed object.
		/// </summary>
		public static object GetDefault( Type type )
		{
			object ret;

			if ( type.IsValueType ) {
				if ( !GetDefaultDicts.TryGetValue( type, out ret ) ) {
					ret = Activator.CreateInstance( type );
					GetDefaultDicts[ type ] = ret;
				}
			} else {
				ret = null;
			}

			return ret;
		}

		/// <summary>
		/// Deep comparison: both null is true, and one null or differing runtime types is false.
		/// Value types use Equals. Enumerables are walked in step and must end together, with every
		/// element pair equal. Other objects compare each public field and then each public
		/// property recursively, stopping at the first mismatch.
		/// </summary>
		public static bool CheckEqual( object obj1, object obj2 )
		{
			bool ret = obj1 == null && obj2 == null;

			if ( obj1 == null || obj2 == null ) {
				return ret;
			}

			Type type1 = obj1.GetType();
			Type type2 = obj2.GetType();

			if ( type1 == type2 ) {
				if ( type1.IsValueType ) {
					ret = obj1.Equals( obj2 );
				} else if ( obj1 is IEnumerable ) {
					IEnumerator enum1 = ( ( IEnumerable )obj1 ).GetEnumerator();
					IEnumerator enum2 = ( ( IEnumerable )obj2 ).GetEnumerator();
					do {
						bool end1 = !enum1.MoveNext();
						bool end2 = !enum2.MoveNext();
						// True only if both sequences run out on the same step. One ending earlier
						// means different lengths.
						if ( end1 | end2 ) {
							ret = end1 & end2;
							break;
						}
						ret = CheckEqual( enum1.Current, enum2.Current );
					} while ( ret );
				} else {
					FieldInfo[] fields = type1.GetFields();
					PropertyInfo[] properties;

					foreach ( FieldInfo field in fields ) {
						ret = CheckEqual( field.GetValue( obj1 ), field.GetValue( obj2 ) );
						if ( !ret ) {
							return ret;
						}
					}

					properties = type1.GetProperties();
					foreach ( PropertyInfo property in properties ) {
						object value1 = property.GetValue( obj1, new object[ 0 ] );
						object value2 = property.GetValue( obj2, new object[ 0 ] );
						ret = CheckEqual( value1, value2 );
						if ( !ret ) {
							return ret;
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Each entry of namespaces is matched against assembly full names. Every type whose simple
		/// Name equals type_name is collected, so several types can come back.
		/// </summary>
		public static Type[] TypesByName( string type_name, IList< string > namespaces )
		{
			List< Type > ret = new List< Type >();

			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() ) {
				if ( namespaces.Contains( assembly.FullName ) ) {
					Type[] types = assembly.GetTypes();
					for ( int i = 0; i < types.Length; i++ ) {
						if ( types[ i ].Name == type_name ) {
							ret.Add( types[ i ] );
						}
					}
				}
			}

			return ret.ToArray();
		}

		public static uint Ip2UInt( IPAddress ipAddress )
		{
			byte[] bytes = ipAddress.GetAddressBytes();
			uint ret = ( uint )bytes[ 0 ] << 24;
			ret += ( uint )bytes[ 1 ] << 16;
			ret += ( uint )bytes[ 2 ] << 8;
			ret += bytes[ 3 ];
			return ret;
		}

		public static Type[] TypesByName( string type_name, string space )
		{
			IList< string > namespaces = new List< string >() { space };
			return TypesByName( type_name, namespaces );
		}

		/// <summary>
		/// Searches every assembly loaded in the current AppDomain.
		/// </summary>
		public static Type[] TypesByName( string type_name )
		{
			IList< string > namespaces = new List< string >();

			foreach ( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() ) {
				namespaces.Add( assembly.FullName );
			}

			return TypesByName( type_name, namespaces );
		}

		/// <summary>
		/// Descends only into arrays, which must have equal lengths and recursively equal elements.
		/// Anything else, lists included, is compared with Equals.
		/// </summary>
		public static bool Compare( object v1, object v2 )
		{
			bool ret;

			if ( v1 == null || v2 == null ) {
				ret = v1 == null && v2 == null;
			} else if ( !v1.GetType().IsArray ) {
				ret = v1.Equals( v2 );
			} else {
				Array array1 = ( Array )v1;
				Array array2 = ( Array )v2;
				ret = array1.Length == array2.Length;

				if ( ret ) {
					int length = array1.Length;
					for ( int i = 0; i < length; i++ ) {
						ret = Compare( array1.GetValue( i ), array2.GetValue( i ) );
						if ( !ret ) {
							break;
						}
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Builds a key from the method hash times 397, XOR the target hash (0 for static methods).
		/// The same method on the same object therefore reuses one SingleCaller. A caller is
		/// created and stored the first time a key appears, then Call is invoked on it.
		/// </summary>
		public static void SingleCall( Action method )
		{
			int key = method.Method != null ? method.Method.GetHashCode() : 0;
			key = key * 397 ^ ( method.Target != null ? method.Target.GetHashCode() : 0 );

			SingleCaller caller;
			SingleCallDict.TryGetValue( key, out caller );

			if ( caller == null ) {
				caller = new SingleCaller( method );
				SingleCallDict[ key ] = caller;
			}

			caller.Call();
		}
	}
}
