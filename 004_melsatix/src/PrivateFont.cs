using System;
using System . Drawing ;
using System . Collections ;
using System . IO ;

namespace melsatix . drawing {
    
	/// <summary>
	/// Each font file is registered with GDI once per path and stays registered until Dispose or
	/// the finalizer removes it. The family name is taken from the file name, so the file must be
	/// named after its family.
	/// </summary>
	public class PrivateFont : IDisposable {
      
		private static PrivateFont myInstance;
		private Hashtable htFonts = new Hashtable ( );
		public PrivateFont ( ) {
		}
		~PrivateFont() {
			Dispose(false);
		}
		private Font doCreate(string fileName, float emSize, FontStyle fs) {
			if(htFonts == null) {
				throw new System.ObjectDisposedException("PrivateFont");
			}
			string ok = htFonts[fileName] as string;
			if(ok == null) {
				// AddFontResource returns the number of fonts added, and 0 means it failed.
				int retVal = GDI.AddFontResource(fileName);
				if(retVal == 0) {
					throw new Exception();
				}
				htFonts[fileName] = fileName;
			}
			string fc = Path.GetFileNameWithoutExtension(fileName) ;
			return new Font(fc, emSize, fs);
		}
		public static Font create(string fileName, float emSize, FontStyle fs) {
			if(myInstance == null) {
				myInstance = new PrivateFont();
			}
			return myInstance.doCreate(fileName, emSize, fs);
		}

    
		protected virtual void Dispose(bool fDisposing) {
			if(htFonts == null) {
				return;
			}
			foreach(string str in htFonts.Keys) {
				GDI.RemoveFontResource(str);
			}
			htFonts = null;
		}
		public void Dispose() {
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
	}
}
