using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Drawing;

namespace melsatix.drawing
{
	/// <summary>
	/// Summary for GDI.
	/// </summary>
	public class GDI
	{
        private const string DllName = "Coredll";
		[System.Runtime.InteropServices.DllImport(DllName, EntryPoint="CreateFontIndirect")]
		internal extern static IntPtr CreateFontIndirect(IntPtr ip);

        [System.Runtime.InteropServices.DllImport(DllName, EntryPoint="DeleteObject")]
		internal extern static bool DeleteObject(IntPtr hObject);

        [System.Runtime.InteropServices.DllImport(DllName, EntryPoint="SelectObject")]
		internal extern static IntPtr SelectObject(IntPtr hdc,IntPtr hgdiobj);

        [System.Runtime.InteropServices.DllImport(DllName, EntryPoint = "AddFontResource")]
        public extern static int AddFontResource(String lpszFilename);

        [System.Runtime.InteropServices.DllImport(DllName, EntryPoint = "RemoveFontResource")]
        public extern static bool RemoveFontResource(String lpFileName);

    }

	//LOGFONTA 
	//STRUCT tagLOGFONTA 
	//  lfHeight INTEGER 
	//  lfWidth INTEGER 
	//  lfEscapement INTEGER 
	//  lfOrientation INTEGER 
	//  lfWeight INTEGER 
	//  lfItalic BYTE 
	//  lfUnderline BYTE 
	//  lfStrikeOut BYTE 
	//  lfCharSet BYTE 
	//  lfOutPrecision BYTE 
	//  lfClipPrecision BYTE 
	//  lfQuality BYTE 
	//  lfPitchAndFamily BYTE 
	//  lfFaceName[LF_FACESIZE] BYTE 
	//ENDDEF 

	/// <summary>
	/// a simple wrapper for GDI.CreateFontIndirect
	/// </summary>
	public class FontEx : IDisposable
	{
		IntPtr handle;
		float emHeight;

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

		/// <summary>
		/// Deletes the GDI font handle only once. The handle is then set to zero, so a second call
		/// or the finaliser does nothing.
		/// </summary>
		public void Dispose()
		{
			if (handle != IntPtr.Zero) {
				GDI.DeleteObject(handle);
			}
			handle = IntPtr.Zero;
			GC.SuppressFinalize (this);  
		}

		/// <summary>
		/// Takes ownership of hFont. The handle is deleted when the object is disposed or
		/// finalised.
		/// </summary>
		public FontEx(IntPtr hFont)
		{
			handle = hFont;
		}

		~FontEx()
		{
			Dispose();
		}

		public void drawString(Graphics gr, string text, float x, float y)
		{
		}

		public float Size
		{
			get { return emHeight; }
		}

		public static FontEx createClearTypeFont(string faceName, float height)
		{
			// A zeroed buffer that stands in for the LOGFONT structure. Fields that are not
			// written stay 0, and the face name ends with a zero character.
			byte[] buffer = new byte[200];
			MemoryStream ms = new MemoryStream(buffer, true);
			BinaryWriter bw = new BinaryWriter(ms, Encoding.Default);

			//The system increments an application's reference count each time it calls the CreateFont function to create a unique font. 
			//Therefore, an application must call the DeleteObject function to delete a font the same number of times 
			//it called CreateFont to prevent memory leaks.

			// from advanced points to mm/1/10
			float emHeight = -height * GraphicsHelper.FaktorMmToScreen * 25.4f / 72f;
			  

			bw.Seek(0, SeekOrigin.Begin);
			// lfHeight is the first field, at offset 0.
			bw.Write((int)emHeight); 

			bw.Seek(24, SeekOrigin.Begin);
			bw.Write((byte)1); // lfOutPrecision // TrueType only!
			bw.Seek(27, SeekOrigin.Begin);
			// Offset 27 is lfPitchAndFamily, after five 4-byte ints (20 bytes) and seven byte
			// fields.
			bw.Write((byte)16); // lfPitchAndFamily
			// The face name starts at offset 28, two bytes per character, as the device's LOGFONT
			// is the Unicode one.
			bw.Seek(28, SeekOrigin.Begin);
			// At most 31 characters are written, so the last character of a 32-character face name
			// stays zero as its terminator.
			int end = Math.Min(faceName.Length, 31);
			for (int i=0; i < end; i++) {
				bw.Write((short)faceName[i]);
			}
			bw.Flush();

			unsafe {
				// The buffer is pinned while GDI reads it. The returned FontEx owns the new
				// handle.
				fixed(byte *p = &buffer[0]) {
					IntPtr ip = new IntPtr(p);
					IntPtr hFont = GDI.CreateFontIndirect(ip);
					FontEx fe = new FontEx(hFont);
					fe.emHeight = height;
					return fe;
				}
			}
		}

	} // class FontEx


} // ns
