/*
 * Static helpers for the rest of the program: creating and starting classes by name through
 * reflection, culture-neutral formatting, a byte encoding of strings that escapes wide characters
 * with 0xFF, reading an assembly's version, splitting without empty entries, and console progress
 * output. Next to them sit a comparer that orders numeric strings by value, byte-order-aware copy
 * helpers and a TextWriter that discards its output. The only shared mutable state is the cached
 * console progress delegate and the last label it printed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace solritec {

	// Util
	//
	public class Util {

		/// <summary>
		/// The empty name gives the invariant culture, so numbers always format with '.' as the
		/// decimal point, e.g. 3.5 becomes "3.5".
		/// </summary>
		public static CultureInfo NeutralCulture = new CultureInfo("");

		// createObject
		//
		public static object createObject(string clName) {
			// Returns null when the type is not found or when construction throws; the type needs
			// a parameterless constructor.
			object obj = null;
			try {
				Type clType = Type.GetType(clName, false);
				if ( clType != null ) {
					obj = Activator.CreateInstance(clType);
					if ( obj != null) {
						return obj;
					}
				}
			} catch (Exception ) {}
			return null;
		}

		// runApp
		//
		public static Exception runApp(string name, string []args) {
			try {
				object clobj = Util.createObject(name);
				if ( clobj == null) {
					return new ApplicationException(string.Format("Can't create class '{0}'", name));
				}
				// The target passed to Invoke is null, so main must be static. Any failure, a
				// missing main included, comes back as the returned exception, and null means
				// success.
				System.Reflection.MethodInfo miStart = clobj.GetType().GetMethod("main");
				miStart.Invoke(null, new object[] { args } );
				return null;
			} 
			catch (Exception e) {
				return e;
			}
		}

	
		//double2String
		public static string double2String(double d) {
			return Convert.ToString(d, NeutralCulture);
		}

		// String2byteArray
		//
		public static byte[] string2byteArray(string str) {
			int len = str.Length;
			MemoryStream stm = new MemoryStream(len);
			for (int k = 0; k < len; k++) {
				// Characters below 0xFF take one byte; all others, 0xFF itself included, take
				// three: 0xFF, then the high byte, then the low byte. For example 'A' gives 41 and
				// '€' (U+20AC) gives FF 20 AC.
				int ch = str[k];
				if (ch < 0xff) {
					stm.WriteByte((byte)ch);
				} else {
					stm.WriteByte(0xff);
					stm.WriteByte((byte)(ch >> 8));
					stm.WriteByte((byte)(ch & 0xff));
				}
			}
			stm.Close();
			return stm.ToArray();
		}
		// byteArray2string
		//
		public static string byteArray2string(byte []b) {
			MemoryStream stm = new MemoryStream(b);

			int ch;
			StringBuilder sb = new StringBuilder(b.Length);
			while ( (ch=stm.ReadByte()) >=0 ) {
				// A zero byte ends the string, even if more bytes follow.
				if ( ch == 0) break;
				char c;
				if ( ch<0xff) {
					c = (char) ch;
				}
				else {
					c = (char) ((stm.ReadByte() << 8) + stm.ReadByte());
				}
				sb.Append(c);
			}
			stm.Close();
			return sb.ToString();
		}

		// neutralformat
		//
		public static string neutralFormat(string o, params object[] p) {
			return string.Format(NeutralCulture, o, p);
		}
		
		// getAssVersion
		//
		public static string getAssVersion(System.Reflection.Assembly ass) {
			if ( ass == null ) {
				ass = System.Reflection.Assembly.GetExecutingAssembly();
			}

			string n = ass.FullName;
			int ix = n.IndexOf("Version=");
			if ( ix < 0 ) return "1.0.0";
			int ix2 = n.IndexOf(",", ix);
			if ( ix2 < 0 ) return "1.0.0";

			ix += 8;
			if ( ix2 - ix <= 0 ) return "1.0.0";

			string result = n.Substring(ix, ix2-ix);
			return result;
		}

		// connect
		//
		static string connect(string line, char c) {
			string line0;
			string ss = new String(c, 1);
			string s2 = new String(c, 2);

			// Replace does not match overlapping runs, so ",,," becomes ",," after one pass. The
			// loop repeats until the length stops shrinking, which leaves a single ','.
			do {
				line0 = line;
				line = line0.Replace(s2, ss);
			}
			while ( line.Length < line0.Length);
			return line;
		}

		// trimAndSplit
		//
		public static string[] trimAndSplit(string line, params char []c) {
			// Only whitespace at both ends is trimmed, and then empty pieces are dropped: "  a,,b
			// " split on ',' gives ["a","b"], and an empty line gives an empty array.
			line = line.Trim();
			string[] t = line.Split(c);
			int removeCount = 0;
			int i;
			for (i = 0; i < t.Length; i++) {
				if (t[i].Length == 0)
					removeCount++;
			}
			if (removeCount == 0) {
				return t;
			}
			string[] ar = new string[t.Length - removeCount];
			removeCount = 0;
			for (i = 0; i < t.Length; i++) {
				if (t[i].Length != 0) {
					ar[removeCount] = t[i];
          removeCount++;
				}
			} 
			return ar;
		}

		// "Abstract" for Logger which will be not used
		private static void nullLogger(string action, int val) {
		}

		// Allow output progress in Console
		static string lastAction;
		private static void progressLogger(string action, int val) {
			// A null action with a negative value, or the action ".", prints one dot. A new label
			// starts a fresh line, and values are in tenths of a percent, so 455 is shown as 45.5
			// %.
			if ( action == null && val < 0 || action == "." ) {
				Console.Write(".");
				return ;
			}
			if ( action == null ) {
				action = string.Empty;
			}
			if ( action.StartsWith("\n")) {
				action = action.Substring(1);
			}

			if ( action != lastAction ) {
				Console.WriteLine();
				lastAction = action;
				Console.Write(action);
			}

			if ( val >= 0 ) {
				Console.Write("\r{0} {1,6:f1} %", action, val/10.0);
			}
		}

		static  ProgressNotification _pn;
		public static ProgressNotification ConsoleProgressNotification {
			get {
				// Created once and then reused; the null variant below is a new delegate on each
				// call.
				if ( _pn == null ) {
					_pn = new ProgressNotification (progressLogger);
				}
				return _pn;
			}
		}
		public static ProgressNotification NullProgressNotification {
			get {
				return new ProgressNotification(nullLogger);
			}
		}

		public static int roundItDown(double d) {
			int result = (int)(d);
			// The cast truncates toward zero, so negative fractions need one step down: -2.5 casts
			// to -2 and becomes -3, while 2.5 gives 2.
			if ( d < result ) {
				result--;
			}
			return result;
		}
	}

	// StringNumberComparer
	//
	public class StringNumberComparer : System.Collections.IComparer {
		public int Compare(
			object x,
			object y) {

			string str1	= x as string;
			string str2	= y as string;

			// Nulls and non-strings compare as equal. When both parse as integers they are ordered
			// by value, so "9" comes before "10"; otherwise ordinary string order is used.
			if(str1 == null || str2 == null) {
				return 0;
			}

			try {
				int ix = int.Parse(str1);
				int iy = int.Parse(str2);

				return ix.CompareTo(iy);
			} catch(Exception) {}

			return str1.CompareTo(str2);
		}
	}

	// ByteArrayConverter
	//
	public partial class ByteArrayConverter {
		static unsafe void copyToPtr(byte[] src, int ofs, int size, byte * dst, bool fReverse) {
			for (int k = 0; k < size; k++) {
				// With fReverse set, the bytes are written in swapped order: for size 4, src[ofs]
				// goes to dst[3].
				int n = fReverse ? size - k - 1 : k;
				dst[n] = src[ofs + k];
			}
		}
		// getDouble
		//
		public static double getDouble(byte[] ba, int ofs) {
			// These overloads pass false, so the bytes are copied in their stored order.
			return getDouble(ba, ofs, false);
		}

		// getInt
		//
		public static int getInt(byte[] ba, int ofs) {
			return getInt(ba, ofs, false);
		}

		// getUShort
		static public ushort getUShort(byte[] bp, int ofs) {
			return getUShort(bp, ofs, false);
		}

		static unsafe void copyFromPtr(byte * src, int dstOfs, int size, byte[] dst, bool fReverse) {
			for (int k = 0; k < size; k++) {
				int n = fReverse ? size - k - 1 : k;
				dst[dstOfs + n] = src[k];
			}
		}

		//------
		static public void setUShort(byte[] bp, int ofs, int val) {
			setUShort(bp, ofs, val, false);
		}
	}

	//Logger
	//
	public class Logger : TextWriter {
		public override Encoding Encoding {
			// Every character written is discarded.
			get { return null; }
		}
		public override void Write(char value) {}
	}
}
