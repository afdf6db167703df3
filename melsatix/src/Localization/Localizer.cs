/*
 * Translates strings that carry all their translations inline, separated by '§', according to a
 * process-wide current culture. It raises CultureChanged when that culture is set through the
 * Culture property, and offers a menu command that opens LanguageSelector and applies the culture
 * chosen there.
 */
using System;
using System . Text ;
using System . IO ;
using System . Resources ;
using System . Globalization ;
using melsatix . ui ;
using System . Windows . Forms ;
using System . Threading ;
using System . ComponentModel ;

namespace Localization
{
	public class Localizer
	{
		internal static CultureInfo currentCulture = CultureInfo . CurrentCulture ;

		public static CultureInfo Culture
		{
			get
			{
				return currentCulture ;
			}
			set
			{
				currentCulture = value ;
				OnCultureChanged ( currentCulture ) ;
			}
		}


		/// <summary>
		/// The first segment is the default text; later segments look like "de:Sprache", and the
		/// first one starting with the current two-letter code wins, cut after the code and its
		/// separator. So "Language§de:Sprache" yields "Sprache" under German and "Language"
		/// otherwise.
		/// </summary>
		private static string getLocalString ( string str )
		{
			string [ ] strs = str . Split ( '§' ) ;
			string act = currentCulture . TwoLetterISOLanguageName ;
			for ( int i = 1 ; i < strs . Length ; i++ )
			{
				if ( strs [ i ] . StartsWith ( act ) )
					return strs [ i ] . Substring ( act . Length + 1 ) ;
			}
			return strs [ 0 ] ;
		}
		public static string format ( string str )
		{
			return getLocalString ( str ) ;
		}

		public static string format ( string format , params object [ ] par )
		{
			format = getLocalString ( format ) ;
			return String . Format ( format , par ) ;
		}






		public delegate void CultureChangedEventHandler ( CultureInfo ci ) ;
		private static CultureChangedEventHandler cultureChangedHandlers ;

		public static event CultureChangedEventHandler CultureChanged
		{
			add
			{
				cultureChangedHandlers += value ;
			}
			remove
			{
				cultureChangedHandlers -= value ;
			}
		}

		private static void OnCultureChanged ( CultureInfo ci )
		{
			if ( cultureChangedHandlers != null )
				cultureChangedHandlers ( ci ) ;
		}



		/// <summary>
		/// On OK the new culture goes through the Culture setter, firing CultureChanged, and the
		/// form cache is cleared; on cancel nothing changes.
		/// </summary>
		private static void showLanguageDialog ( Form parent )
		{
			LanguageSelector f = melsatix . ui . FormCache . getForm ( typeof ( LanguageSelector ) ) as LanguageSelector ;
			f . Culture = Culture ;
			f . init ( ) ;
			if ( UIHelper . showDialogFormHideParent ( f , parent ) == DialogResult . OK )
			{
				Culture = f . Culture ;
				FormCache . clear ( ) ;
			}
		}

		public static void insertLanguageChangeMiDlg ( Menu iMenu )
		{
			CmdItem . add ( iMenu , format ( "Language§de:Sprache" ) , new EventHandler ( miLanguageClick ) ) ;
    	}
    
		private static void miLanguageClick ( object sender , EventArgs e )
		{
			Form f = UIApp.MainForm ;
			showLanguageDialog ( f ) ;
		}
	}
}
