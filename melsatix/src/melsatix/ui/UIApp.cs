using System;
using IO=System.IO;
using System.Windows.Forms;
using melsatix.lic;
using synovik;
using loc;

namespace melsatix.ui {
	/// <summary>
	/// The running program: its version and licence data, its options and its main form.
	/// </summary>
	public class UIApp : UIAppBase {
		public static string Version;
		public static string ProductVerSignature;
		public static string ProductRegKey;
		public static LicenseInfo LicInfo;
		/// <summary>
		/// The options of the program, saved when it ends and loaded at the next run.
		/// </summary>
		protected static object options;

		/// <summary>
		/// One file a program, named after Name, in the user's application-data folder.
		/// </summary>
		static string OptionsPath {
			get {
				string folder=Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				return IO.Path.Combine(folder,Name+".options");
			}
		}

		/// <summary>
		/// Gives null for a missing or unreadable file.
		/// </summary>
		public static object loadSer(string path, Type type) {
			try {
				using(IO.Stream s=new IO.FileStream(path,IO.FileMode.Open,IO.FileAccess.Read)) {
					return new SynovikSerializer().Deserialize(s,type);
				}
			} catch(Exception) {
				return null;
			}
		}

		static void saveOptions() {
			if(options==null)
				return;
			try {
				IO.Directory.CreateDirectory(IO.Path.GetDirectoryName(OptionsPath));
				using(IO.Stream s=new IO.FileStream(OptionsPath,IO.FileMode.Create,IO.FileAccess.Write)) {
					new SynovikSerializer().Serialize(s,options);
				}
			} catch(Exception) {
			}
		}

		public static void addCmdItem_About(Menu parentMenu) {
			CmdItem.add(parentMenu,L.format("About...§de:Info..."),new EventHandler(aboutClick));
		}
		public static void addCmdItem_Exit(Menu parentMenu) {
			CmdItem.add(parentMenu,L.format("Exit§de:Beenden"),new EventHandler(exitClick));
		}
		static void aboutClick(object sender, EventArgs e) {
			showAboutBox();
		}
		static void exitClick(object sender, EventArgs e) {
			MainForm.Close();
		}
		public static void showAboutBox() {
			using(AboutBox ab=new AboutBox()) {
				UIHelper.showDialogFormHideParent(ab,MainForm);
			}
		}

		/// <summary>
		/// Creates the main form from its type name ("type,assembly") and runs it; the options of
		/// optionsType that the last run saved are loaded first and saved again at the end.
		/// </summary>
		public static void run(string formTypeName, Type optionsType) {
			object o=loadSer(OptionsPath,optionsType);
			if(o!=null)
				options=o;
			LicInfo=LicenseInfo.load();
			MainForm=Activator.CreateInstance(Type.GetType(formTypeName,true)) as Form;
			Application.Run(MainForm);
			saveOptions();
			LicInfo.close();
		}
	}
}
