using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace melsatix.drawing {
	public class GDI {
		const string DllName = "Coredll";
		[System.Runtime.InteropServices.DllImport(DllName)]
		internal static extern IntPtr CreateFontIndirect (IntPtr ip);
		[System.Runtime.InteropServices.DllImport(DllName)]
		internal static extern bool DeleteObject(IntPtr hObject);
		[System.Runtime.InteropServices.DllImport(DllName)]
		internal static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
		[System.Runtime.InteropServices.DllImport(DllName, EntryPoint="AddFontResource" )]
		public static extern int AddFontResource(string lpszFilename);
		[System.Runtime.InteropServices.DllImport(DllName,  EntryPoint="RemoveFontResource")]
		public static extern bool RemoveFontResource (String lpFileName);
	}

	public class FontEx : IDisposable {
		IntPtr handle;

		/// <summary>
		/// Sets the handle to zero after deleting so a second Dispose does nothing.
		/// </summary>
		public void Dispose() {
			if ( handle != IntPtr.Zero ) {
				GDI.DeleteObject(handle);
			}
			handle = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		public FontEx(IntPtr hFont) {
			this.handle = hFont;
		}
		~FontEx() {
			Dispose();
		}

		float emHeight;
		public void drawString(System.Drawing.Graphics gr, string text, float x, float y) {
		}

		public float Size {
			get { return emHeight; }
		}

		public static FontEx createClearTypeFont(string faceName, float height) {
			byte [] buff = new byte[200];
			MemoryStream stm = new MemoryStream(buff, true);
			System.IO.BinaryWriter bw = new BinaryWriter(stm, System.Text.Encoding.Default);

			float FactMm = GraphicsHelper.FaktorMmToScreen;
			// Points to pixels: height times dots per inch over 72. The negative sign asks for
			// character height rather than cell height.
			float k1 = -height*FactMm*25.4f/72.0f;
			bw.Seek( 0, SeekOrigin.Begin);
			bw.Write((int)k1);	// lfHeight
			// Offsets follow the LOGFONT byte layout of tagLOGFONTA below: 23 is lfCharSet, 27
			// lfPitchAndFamily, 28 the face name.
			bw.Seek((int)(23), SeekOrigin.Begin);
			bw.Write((byte) 1);
			bw.Seek((int)(27), SeekOrigin.Begin);
			bw.Write((byte) 16);
	
			bw.Seek((int)(28), SeekOrigin.Begin);
			// The face name field holds 32 bytes; 31 leaves room for the terminating zero already
			// present in the buffer.
			int kk=Math.Min(faceName.Length, 31);
			for (int k = 0; k < kk; k++) {
				// Each char is written as one byte, so only single-byte face names are carried
				// correctly.
				bw.Write((byte)(faceName[k]));
			}
			bw.Flush();
			unsafe {
				fixed ( byte *pByte = &buff[0]) {
					System.IntPtr ip = new System.IntPtr(pByte);
					IntPtr fntHandle = GDI.CreateFontIndirect(ip);
					FontEx fnt = new FontEx(fntHandle);
					fnt.emHeight = height;
					return fnt;
				}
			}
		}
		struct tagLOGFONTA {
			int lfHeight;
			int lfWidth;
			int lfEscapement;
			int lfOrientation;
			int lfWeight;
			byte lfItalic;
			byte lfUnderline;
			byte lfStrikeOut;
			byte lfCharSet;
			byte lfOutPrecision;
			byte lfClipPrecision;
			byte lfQuality;
			byte lfPitchAndFamily;
			byte[] lfFaceName;
		}
	}
}
