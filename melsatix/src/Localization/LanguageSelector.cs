/*
 * Dialog that lets the user pick English or German, showing its own captions in the selected
 * language so the choice can be previewed; the chosen culture stays in Culture for the caller to
 * read once the dialog closes.
 */
using System;
using System . Drawing ;
using System . Collections ;
using System . ComponentModel ;
using System . Windows . Forms ;
using System . Globalization ;

namespace Localization
{
	/// <summary>
	/// Zusammenfassung für LanguageSelector.
	/// </summary>
   	
	internal class LanguageSelector : Form
	{
		private System.Windows.Forms.RadioButton rbEnglish;
		private System.Windows.Forms.RadioButton rbGerman;
		private System.Windows.Forms.Label labInfo;

		public CultureInfo Culture ;
		
		public LanguageSelector ( )
		{
			InitializeComponent();
			// Both radio buttons share rbCheckedChanged; the English one is wired inside
			// InitializeComponent.
			rbGerman.CheckedChanged+=new EventHandler(rbCheckedChanged);
			melsatix.ui.UIHelper.addOKCancel ( this ) ;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.rbEnglish				= new RadioButton();
			this.rbGerman				= new RadioButton();
			this . labInfo		= new Label ( ) ;
			
			//
			// rbEnglish
			//
			this.rbEnglish.Location = new System.Drawing.Point(16, 16);
			this.rbEnglish.Size = new System.Drawing.Size(112, 20);
			this.rbEnglish.CheckedChanged+=new EventHandler(rbCheckedChanged);
			
			//
			// rbGerman
			//
			this.rbGerman.Location = new System.Drawing.Point(16, 48);
			this.rbGerman.Size = new System.Drawing.Size(112, 20);
			//
			// labInfo
			//
			this . labInfo . Location = new Point ( 16 , 88 ) ;
			this . labInfo . Size = new Size ( 208 , 88 ) ;
			this . labInfo . Text = "label1" ;
			
			//
			// LanguageSelector
			//
			this.ClientSize = new System.Drawing.Size(234, 303);
			this.Controls.Add(this.labInfo);
			this.Controls.Add(this.rbGerman);
			this.Controls.Add(this.rbEnglish);
		}


		private void rbCheckedChanged ( object sender , EventArgs e )
		{
			string lang = rbGerman . Checked ? "de" : "en" ;

			Culture = new CultureInfo ( lang ) ;
			init ( ) ;
		}

		/// <summary>
		/// Culture must be set before calling. The captions are formatted by writing
		/// Localizer.currentCulture directly, which skips the CultureChanged event, and the
		/// previous culture is restored afterwards so the rest of the program is not switched.
		/// </summary>
		public void init ( )
		{
			CultureInfo oldCi = Localizer . Culture ;
			Localizer . currentCulture = Culture ;
			Text = Localizer . format ( "Choose Language§de:Sprachwahl" ) ;
			rbEnglish . Text = Localizer . format ( "English§de:Englisch" ) ;
			rbGerman . Text = Localizer . format ( "German§de:Deutsch" ) ;
			labInfo . Text = Localizer . format ( "Please restart the program after switching the language!\r\n§de:Bitte starten Sie das Programm nach dem Wechseln der Sprache neu!" ) ;
			Localizer . currentCulture = oldCi ;

			if ( Culture . TwoLetterISOLanguageName == "de" )
				rbGerman . Checked = true ;
			else
				rbEnglish . Checked = true ;
		}
	}
}
