/*
 * Tracks how often and how long the program has been used, and persists that together with the
 * registration code to a serialized file in the Windows folder. It also decides whether the
 * program counts as registered and when to show reminders. load reads or recreates the record and
 * counts a launch, save writes it back, and close adds the session time. When the product
 * signature is missing or shorter than two characters, everything short-circuits to registered,
 * unsaved and fresh.
 */
using System ;
using System . IO ;
using System . Windows . Forms ;
using System . Text ;
using System . Drawing ;
using System . Globalization ;

using synovik ;

namespace melsatix . lic 
{
	/// <summary>
	/// Zusammenfassung für LicenseInfo.
	/// </summary>
	public class LicenseInfo
	{
		/// <summary>
		/// Number of launches allowed before ShowRegInfo and IsEnough start to apply.
		/// </summary>
		private const int FreeRides = 20 ;
		private string precalRegKey ;
		private bool precalIsReg ;
		private static string LicPath
		{
			get
			{ // "/Windows/censlc1.dll" ;
				string fol = ce . CeUtil . WindowsFolderPath ;
				// The file name carries the first character of the product signature.
				string licPath = Path . Combine ( fol , string . Format ( "censlc{0}.dll" , productVerSignature [ 0 ] ) ) ;
				return licPath ;
			}
		}


		private const int MyKeyVersion = 1 ;

		public int UsageCout ;
		public double MinutesUsed ;
		public static string LastError ;


		private static int stringHash ( string str )
		{
			int val = 5793 ;
			for ( int i = 0 ; i < str . Length ; i++ )
			{
				val *= 13 ;
				val += str [ i ] ;
			}
			return val ;
		}
		private static string productVerSignature
		{
			get
			{
				return melsatix . ui . UIApp . ProductVerSignature ;
			}
		}
		public static bool IsFreeware
		{
			get
			{
				return ( melsatix . ui . UIApp . ProductVerSignature == null || melsatix . ui . UIApp . ProductVerSignature . Length < 2 ) ;
			}
		}
		/// <summary>
		/// The last two characters of dId are the product code and the rest is parsed as
		/// hexadecimal; the result is that code followed by at most six hex digits.
		/// </summary>
		public static string calcRegKey ( string dId , int version )
		{
			int len = dId . Length - 2 ;
			string prod = dId . Substring ( len , 2 ) ;
			string d = dId . Substring ( 0 , len ) ;
			int val = Convert . ToInt32 ( d , 16 ) ;
			val = val + 19 * version + 306456179 + prod [ 0 ] * 867 + prod [ 1 ] * 237 ;
			string res = Convert . ToString ( val , 16 ) ;
			if ( res . Length > 6 )
				res = res . Substring ( 0 , 6 ) ;
			return prod + res ;
		}

		/// <summary>
		/// '1' maps to 1, lower-case letters map to 1 through 26, and anything else maps to 0.
		/// </summary>
		private static int c2i ( char c )
		{
			if ( c == '1' )
				return 1 ;
			if ( c >= 'a' && c <= 'z' )
				return ( c - 'a' + 1 ) ;
			return 0 ;
		}
		private bool checkRegKey ( )
		{
			try
			{
				// Set before the checks so that every false return without a more specific message
				// reports a wrong code.
				LastError = loc . L . format ( "Registration code error§de:Falscher Registrierungscode" ) ;
				if ( RegKey == null )
					return false ;
				// Lower-cases the stored key itself, so IsRegistered caches the lowered form.
				RegKey = RegKey . ToLower ( ) ;
				if ( RegKey . Length <= 2 )
					return false ;
				{
					int keyvers = c2i ( RegKey [ 1 ] ) ;
					if ( keyvers <= 0 )
					{
						LastError = "Invalid registration code version" ;
						return false ;
					}
					if ( RegKey [ 0 ] != productVerSignature[0] )
					{
						LastError = "Wrong product" ;
						return false ;
					}
					if ( keyvers == 1 && RegKey . Substring ( 2 ) == melsatix . ui . UIApp . ProductRegKey  )
					{
						return true ;
					}
					if ( keyvers > 1 )
					{
						LastError = "Your registration code is too new for this version. Please Upgrade and try again!";
						return false ;
					}
					return false ;
				}
			}
			catch ( System . Exception )
			{
				return false ;
			}
		}

		private Random rand = new Random ( ) ;
		/// <summary>
		/// Adds the time since startTime and moves startTime forward so that a later save does not
		/// add the same interval again.
		/// </summary>
		private void time ( )
		{
			DateTime t = DateTime . Now ;
			TimeSpan ts = t-startTime ;
			MinutesUsed += ts . TotalMinutes ;
			startTime = t ;
		}

		public bool save ( )
		{
			if ( IsFreeware )
				return true ;
			try
			{
				time ( ) ;
				SynovikSerializer synovik = new SynovikSerializer ( ) ;
				System . IO . Stream strWr = new FileStream ( LicPath , FileMode . Create , FileAccess . Write , FileShare . None ) ;
				synovik . Serialize ( strWr , this ) ;
				strWr . Close ( ) ;
				return true ;
			}
			catch ( System . Exception )
			{
				return false ;
			}
		}

		public bool IsEnough
		{
			get
			{
				if ( IsRegistered )
					return false ;
				if ( UsageCout <= FreeRides )
					return false ;
				// rand.Next(100) returns 0 to 99, so each launch past FreeRides adds five percent:
				// at UsageCout 24 the chance is 20 percent, and from 40 on it is certain.
				int rval = rand . Next ( 100 ) ;
				if ( ( UsageCout - FreeRides ) * 5 > rval )
					return true ;
				return false ;
			}
		}

		public bool IsRegistered
		{
			get
			{
				if ( IsFreeware )
					return true ;
				// Rechecks only when RegKey differs from the key last checked.
				if ( precalRegKey != RegKey )
				{
					precalIsReg = checkRegKey ( ) ;
					precalRegKey = RegKey ;
				}
				return precalIsReg ;
			}
		}
		public string RegKey = string . Empty ;

		private DateTime lastShow ;
		private DateTime startTime ;
		public LicenseInfo ( )
		{
			startTime = DateTime . Now ;
		}

		public void close ( )
		{
			addTimeSpan ( DateTime . Now - startTime ) ;
		}
		private void addTimeSpan ( TimeSpan ts )
		{
			MinutesUsed += ts . TotalMinutes ;
			save ( ) ;
		}
		public string UsageTime
		{
			get
			{

				int num = ( int ) ( MinutesUsed / 60 ) ;
				if ( num > 0 )
					return num + loc . L . format ( " hours§de: Stunden" ) ;
				return ( ( int ) MinutesUsed ) + loc . L . format ( " minutes§de: Minuten" ) ;
			}
		}

		public bool ShowRegInfo
		{
			get
			{
				if ( IsRegistered )
					return false ;
				if ( UsageCout < FreeRides )
					return false ;
				DateTime chk = DateTime . Now ;
				TimeSpan ts = chk - lastShow ;
				int nrMsg = ( UsageCout - FreeRides ) ;
				// The wait is 600 seconds times 0.1 to the power nrMsg/30: 600 at nrMsg 0, 60 at
				// 30, and below 20 by 60, where the floor applies.
				double wait = Math . Exp ( Math . Log ( 0.1 ) / 30.0 * nrMsg + Math . Log ( 600 ) ) ;
				if ( wait < 20 )
					wait = 20 ;
				if ( ts . TotalSeconds > wait )
				{
					lastShow = chk ;
					return true ;
				}
				return false ;
			}
		}

		public static LicenseInfo load ( )
		{// "/Windows/censlc1.dll" ;
			if ( IsFreeware )
				return new LicenseInfo ( ) ;

			LicenseInfo res = null ;
			res = melsatix . ui . UIApp . loadSer ( LicPath , typeof ( LicenseInfo ) ) as LicenseInfo ;
			if ( res == null )
			{
				res = new LicenseInfo ( ) ;
				// A file that exists but cannot be loaded is deleted and the count jumps to 1000,
				// so reminders at once reach their shortest interval and IsEnough always holds.
				if ( ! IsFreeware && File . Exists ( LicPath ) )
				{
					MessageBox . Show ( "Manipulated License file deleted!" , melsatix . ui . UIApp . Name ) ;
					File . Delete ( LicPath ) ;
					res . UsageCout = 1000 ;
				}
			}
			res . UsageCout++ ;
			// Counting from now makes the first reminder wait a full interval.
			res . lastShow = DateTime . Now ;
			res . save ( ) ;
			return res ;
		}
		public static void drawRegReminder ( Graphics gr , Rectangle rect )
		{
			drawRegReminder ( gr , rect , Color . Red ) ;
		}
		public static void drawRegReminder ( Graphics gr , Rectangle rect , Color col )
		{
			// Font height is 12 percent of the rectangle's height, and the text wraps inside the
			// rectangle.
			float fntHeight = rect . Height * 0.12f ;
			Font f = new Font ( FontFamily . GenericSansSerif , fntHeight , FontStyle . Bold ) ;
			Brush b = new SolidBrush ( col ) ;
			string registeringString = "This program is shareware. Please register!" ;
			gr . DrawString ( registeringString , f , b , rect ) ;

			f . Dispose ( ) ;
			b . Dispose ( ) ;
		}
	}
}
