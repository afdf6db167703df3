/*
 * Static application-wide settings and shell helpers: the main form, the application folder,
 * locating and opening the help file, and registering file extensions under HKEY_CLASSES_ROOT.
 */
using System;
using IO=System.IO;
using Microsoft.Win32;

using drawing=System.Drawing;
using Form=System.Windows.Forms.Form;

using loc;

using melsatix.ce;

namespace melsatix.ui {
	public class UIAppBase {
		public static System.Windows.Forms.Form MainForm;
		public static string AppPath {
			get {
				// The folder of the running assembly, as a plain path (CodeBase would be a file: URI).
				string fullPath=IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				return fullPath;
			}
		}
		public static string HelpFile;
		static string _HelpFile {
			get {
				// HelpFile is a base name without extension, looked up in the "help" folder next
				// to the assembly.
				return IO.Path.Combine(AppPath,"help\\"+HelpFile);
			}
		}
		public static bool shellOpen(string str) {
			return CeUtil.processExecute("iexplore.exe",str);
		}
		
		public static void showHelp(string arg) {
			if(HelpFile==null)
				return;
			string lang = loc.L.Culture.TwoLetterISOLanguageName;
			string hf = _HelpFile;
			// With HelpFile "manual" and culture "de", this tries help\manual_de.html first and
			// falls back to help\manual.html.
			string path=hf+"_"+lang+".html";
			if (!IO.File.Exists(path)) {
				path=hf+".html";
			}
			path="file://"+path;

			if(arg!=null)
				path=path+"#"+arg;
			if(!shellOpen(path)) {
				System.Windows.Forms.MessageBox.Show("No help available");
			}
		}
		static string name;
		public static string Name {
			get { return name; }
			set { name=value; }
		}
		public static string AppFileName {
			get {
				string r=CeUtil.getModuleFileName(0);
				return r;
			}
		}
		public static void registerExtensions(params string[] ext) {
			try {
				RegistryKey rkCR = Registry.ClassesRoot;
				System.Reflection.Assembly caller=System.Reflection.Assembly.GetCallingAssembly();
				string internalExtensionName=Name+"file";
				// The type key comes from Name: "My App" becomes "MyXAppfile" and then
				// "myxappfile".
				internalExtensionName=internalExtensionName.Replace(' ','X');
				internalExtensionName=internalExtensionName.ToLower();
				string command=@"""" + AppFileName +
					@""" %1";
				string iconString=AppFileName+",0";

				RegistryKey rk=null;
				try {
					// Removing the old key tree first drops stale subkeys; the ArgumentException
					// raised when the key is absent is ignored.
					rkCR.DeleteSubKeyTree(internalExtensionName);
				} catch(System.ArgumentException) {}

				rk=rkCR.CreateSubKey(internalExtensionName);
				// Set application type
				rk.SetValue(null,Name+" File");
				rk.Close();
				// Set startup command
				rk=rkCR .CreateSubKey(internalExtensionName+@"\Shell\Open\Command");
				rk.SetValue(null,command);
				rk.Close();
				// Set icon
				rk=rkCR.CreateSubKey(internalExtensionName+@"\DefaultIcon");
				rk.SetValue(null,iconString);
				rk.Close();

				for(int i=0;i<ext.Length;++i) {
					// Each extension is stored as an upper-case key with a leading dot, so "txt"
					// becomes ".TXT", pointing at the type key.
					rk=rkCR.CreateSubKey("."+ext[i].ToUpper());
					rk.SetValue(null,internalExtensionName);
					rk.Close();
				}
				rkCR.Close();
			} catch(System.Exception) {
			}
		}

		const uint SHCNE_ASSOCCHANGED = 0x08000000;
		const uint SHCNF_IDLIST = 0;
	}
}
