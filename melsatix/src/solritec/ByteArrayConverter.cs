/*
 * Reads doubles, ints and unsigned shorts out of a byte array at an offset, and writes unsigned
 * shorts into one, by copying the value's bytes through copyToPtr or copyFromPtr. With fReverse
 * the byte order is turned around.
 */
namespace solritec {

	// ByteArrayConverter: the reading and writing part, in either byte order
	//
	public partial class ByteArrayConverter {
		// getDouble
		//
		public static unsafe double getDouble(byte[] ba, int ofs, bool fReverse) {
			double d;
			copyToPtr(ba, ofs, sizeof(double), (byte*)&d, fReverse);
			return d;
		}

		// getInt
		//
		public static unsafe int getInt(byte[] ba, int ofs, bool fReverse) {
			int i;
			copyToPtr(ba, ofs, sizeof(int), (byte*)&i, fReverse);
			return i;
		}

		// getUShort
		//
		public static unsafe ushort getUShort(byte[] bp, int ofs, bool fReverse) {
			ushort us;
			copyToPtr(bp, ofs, sizeof(ushort), (byte*)&us, fReverse);
			return us;
		}

		// setUShort
		//
		public static unsafe void setUShort(byte[] bp, int ofs, int val, bool fReverse) {
			// The cast keeps only the low 16 bits of val, so 0x12345 is written as 0x2345.
			ushort us = (ushort)val;
			copyFromPtr((byte*)&us, ofs, sizeof(ushort), bp, fReverse);
		}
	}
}
