/*
 * Loads TrueType fonts from files and returns System.Drawing fonts for them. A lazily created
 * single instance remembers which names it has registered through GDI.AddFontResource, so each
 * name is registered once, and Dispose unregisters them all.
 */
using System;
using System.Windows.Forms;
using drawing=System.Drawing;

namespace melsatix.drawing {
	public class PrivateFont : IDisposable {
		static PrivateFont myInstance;
		drawing::Font doCreate(string fileName, float emSize, drawing::FontStyle fs) {
			if(htFonts==null) {
				throw new ObjectDisposedException("PrivateFont");
			}
			// Keyed by the name as passed in; the value is the resolved path, which Dispose later
			// hands to RemoveFontResource.
			string fontPath = htFonts[fileName] as string;
			if(fontPath==null) {
				string origFileName=fileName;
				if(!fileName.EndsWith(".ttf")) {
					fileName=fileName+".ttf";
				}
				// A name not found relative to the working directory is looked up again under the
				// application folder.
				if(!System.IO.File.Exists(fileName)) {
					fileName= System.IO.Path.Combine(melsatix.ui.UIAppBase.AppPath,fileName);
					if(!System.IO.File.Exists(fileName))
						throw new System.IO.FileNotFoundException();
				}
				int nfonts=GDI.AddFontResource(fileName);
				if(nfonts==0) throw new Exception();
				htFonts[origFileName]=fileName;
			}
			// The face name comes from the file name, so "Digits" and "fonts\Digits.ttf" both ask
			// for the face "Digits", and the font inside the file must carry that name.
			string faceName=System.IO.Path.GetFileNameWithoutExtension(fileName);
			return new drawing::Font(faceName,emSize,fs);
			}
		private System.Collections.Hashtable htFonts = new System.Collections.Hashtable();
		public static drawing::Font create(string fileName, float emSize, drawing::FontStyle fs) {
			if(myInstance==null) {
				myInstance=new PrivateFont();
			}
			return myInstance.doCreate(fileName,emSize,fs);
		}

		public PrivateFont() {}
		~PrivateFont() {
			Dispose(false);
		}
		protected virtual void Dispose(bool fDisposing) {
			if(htFonts==null)
				return;
			foreach(string s in htFonts.Values) {
				GDI.RemoveFontResource(s);
			}
			// A null table marks the object as disposed, which doCreate reports with
			// ObjectDisposedException.
			htFonts=null;
		}
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

	}
}
