/*
 * Lets the user pick English or German, and holds the string localizer L that the rest of the
 * program uses. L stores one culture, and its text helpers pick the matching segment out of
 * strings like "Save§de:Speichern". The menu entry added by insertLanguageChangeMiDlg opens
 * LanguageSelector, which shows its own labels in the candidate culture. On OK, L.Culture is
 * assigned, which raises CultureChanged, and FormCache is cleared.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using melsatix.ui;

namespace loc {
	class LanguageSelector : Form {
		RadioButton rbEnglish;
		RadioButton rbGerman;
		Label labInfo;

		/// <summary>
		/// Candidate culture chosen in the dialog; L.Culture changes only when the dialog returns
		/// OK.
		/// </summary>
		public CultureInfo Culture;

		public LanguageSelector() {
			this.InitializeComponent();
			// Both radio buttons share one handler, so checking either one rebuilds the culture
			// and relabels the dialog.
			rbGerman.CheckedChanged+=new EventHandler(rbCheckedChanged);
			UIHelper.addOKCancel(this);
		}

		protected override void Dispose(bool disposing) {
			base.Dispose(disposing);
		}

		void InitializeComponent() {
			rbEnglish=new RadioButton();
			rbEnglish.Location = new System.Drawing.Point(16, 16);
			rbEnglish.Size = new System.Drawing.Size(112, 20);
			rbEnglish.CheckedChanged+=new EventHandler(rbCheckedChanged);
			rbGerman=new RadioButton();
			rbGerman.Location = new System.Drawing.Point(16, 48);
			rbGerman.Size = new System.Drawing.Size(112, 20);
			labInfo=new Label();
			labInfo.Location=new System.Drawing.Point(16,88);
			labInfo.Size = new System.Drawing.Size(208, 88);
			labInfo.Text="label1";
			ClientSize = new System.Drawing.Size(234, 303);
			Controls.Add(labInfo);
			Controls.Add(rbGerman);
			Controls.Add(rbEnglish);
		}

		void rbCheckedChanged(object sender, EventArgs e) {
			string lang;
			if(rbGerman.Checked)
				lang="de";
			else
				lang="en";
			Culture=new CultureInfo(lang);
			init();
		}
		public void init() {
			CultureInfo culture=L.Culture;
			// Writing the field ci instead of the Culture property switches the language for the
			// texts below without raising CultureChanged; the previous value is restored right
			// after.
			L.ci=this.Culture;
			Text=L.format("Choose Language§de:Sprachwahl");
			rbEnglish.Text=L.format("English§de:Englisch");
			rbGerman.Text=L.format("German§de:Deutsch");
			labInfo.Text=L.format("Please restart the program after switching the language!\r\n§de:Bitte starten Sie das Programm nach dem Wechseln der Sprache neu!");
			L.ci=culture;
			if(Culture.TwoLetterISOLanguageName=="de")
				rbGerman.Checked=true;
			else 
				rbEnglish.Checked=true;
		}

	}

	public class L {
		public static CultureInfo Culture {
			get {
				return ci;
			}
			set {
				ci=value;
				OnCultureChanged(ci);
			}
		}
		public delegate void CultureChangedEventHandler(CultureInfo ci);
		public static event CultureChangedEventHandler CultureChanged;
		internal static CultureInfo ci=System.Threading.Thread.CurrentThread.CurrentCulture;
		/// <summary>
		/// Segment 0 is the fallback and later segments have the form "xx:text". With culture "de",
		/// "Save§de:Speichern" splits into ["Save","de:Speichern"]; segment 1 starts with "de", and
		/// Substring(3) gives "Speichern". With "en" no segment matches, so "Save" is returned.
		/// </summary>
		private static string getLocalString(string str) {
			string[] sa=str.Split('§');
			string lan = ci.TwoLetterISOLanguageName;
			int i;
			for(i=1;i<sa.Length;++i) {
				if(sa[i].StartsWith(lan)) {
					return sa[i].Substring(lan.Length+1);
				}
			}
			return sa[0];
		}
		public static string format(string str) {
			return getLocalString(str);
		}
		public static string trimmed(string str) {
			return getLocalString(str).Trim();
		}
		public static string format(string format, params object[] par) {
			format=getLocalString(format);
			return String.Format(format,par);
		}
		public static string trimmed(string format, params object[] par) {
			format=getLocalString(format);
			return String.Format(format,par).Trim();
		}
		private static void OnCultureChanged(CultureInfo ci) {
			if(CultureChanged!=null) {
				CultureChanged(ci);
			}
		}
		private static void showLanguageDialog(Form parent) {
			LanguageSelector lang=FormCache.getForm(typeof(LanguageSelector)) as LanguageSelector;
			lang.Culture=Culture;
			lang.init();
			if(UIHelper.showDialogFormHideParent(lang,parent)==DialogResult.OK) {
				// Assigning the property, not the field, notifies CultureChanged subscribers.
				Culture=lang.Culture;
				FormCache.clear();
			}
		}

		public static void insertLanguageChangeMiDlg(Menu iMenu) {
			CmdItem.add(iMenu,format("Language§de:Sprache"),new EventHandler(miLanguageClick));
		}
		private static void miLanguageClick(object sender, EventArgs e) {
			showLanguageDialog(UIAppBase.MainForm);
		}
	}
}
