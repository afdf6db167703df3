/*
 * Static helpers for reflective object creation and enum parsing, assembly version text, choosing
 * a round axis tick step, launching a browser, quick serialization to a text file, and
 * separator-collapsing splitting.
 */
using System ;
using System . Collections ;
using System . Globalization ;
using System . Reflection ;
using System . Text;
using System . Drawing ;
using System . Threading ;
using System . Windows . Forms ;
using System . Windows . Forms . Design;
using System . IO ;

using synovik ;

using melsatix . ui ;
using melsatix . ce ;

namespace melsatix
{

	//##################################################

	public class Util
	{
		public static CultureInfo NeutralCulture = new CultureInfo ( "" ) ;
		
		// erzeugt aus einem TypeName eine neue Instanz
		public static object createObject ( string clName )
		{
			// Any failure, whether an unresolved type name or an exception from the constructor,
			// ends in null.
			object res = null ;
			try
			{
				Type t = Type . GetType ( clName ) ;
				if ( t != null )
				{
					res = Activator . CreateInstance ( t ) ;
					if ( res != null )
						return res ;
				}
			}
			catch ( Exception )
			{
			}
			return null ;
		}

public static string getAssVersion(Assembly ass)
{
 if( ass == null)
 ass = Assembly.GetExecutingAssembly();
 string full = ass.FullName;
 int i= full.IndexOf("Version=");
 if(i<0) return "1.0.0";
 int k = full.IndexOf(",",i);
 if(k<0) return "1.0.0";
 i+=8;
 if(k-i<=0) return "1.0.0";
 string res = full.Substring(i, k-i);
 i=res.LastIndexOf(".");
 res=res.Substring(0,i);
 return res;
}


		/// <summary>
		/// Picks a tick step among o/2, o, 2o, 5o and 10o, where o is the power of ten at or below
		/// l/TicCount, choosing the step whose count l/step is nearest TicCount. For l 73 and 5
		/// ticks, o is 10, and step 20 gives 3.65 ticks, the closest, so 20 is returned.
		/// </summary>
		public static double roundTic(double l, int TicCount)
		{
			double v=l/TicCount ;

			double o=Math.Pow(10,Math.Floor(Math.Log10(v)));
			
			double d0=o;
			
			double diff=Math.Abs(l/d0-TicCount);
			
			double tmp= o/2;
			double diff2 = Math.Abs(l/tmp-TicCount);
			
			if(diff2<diff) { diff=diff2;d0=tmp;}
			

			tmp= o*2;
			diff2 = Math.Abs(l/tmp-TicCount);
			
			if(diff2<diff) { diff=diff2;d0=tmp;}
			

			tmp= o*5;
			diff2 = Math.Abs(l/tmp-TicCount);
			
			if(diff2<diff) { diff=diff2;d0=tmp;}
			
			tmp= o*10;
			diff2 = Math.Abs(l/tmp-TicCount);
			
			if(diff2<diff) { diff=diff2;d0=tmp;}
			

			return d0;
		}

		public static bool shellOpen ( string str )
		{
			return CeUtil . processExecute ( "iexplore.exe" , str ) ;
		}

		public static void quickSer ( object o , string baseFile )
		{
			SynovikSerializer synovik = new SynovikSerializer ( ) ;

			StreamWriter sw = new StreamWriter ( baseFile + ".txt" ) ;

			try
			{
				synovik . Serialize ( sw , o ) ;
			}
			finally
			{
				sw . Close ( ) ;
			}
		}

		/// <summary>
		/// Repeats replacing a doubled c with a single c until the string stops shrinking, since
		/// one pass turns ",,," only into ",,".
		/// </summary>
		private static string connect ( string line , char c )
		{
			
			string nSingle = new string ( c , 1 ) ;
			string nDouble = new string ( c , 2 ) ;
			string prev ;
			do
			{
				prev = line ;
				line = prev . Replace ( nDouble , nSingle ) ;

			}
			while ( line . Length < prev . Length );
			return line ;
		}

		public static string [ ] trimAndSplit ( string line , params char [ ] c ) 
		{
			line = line . Trim ( );
			
			for(int i=0;i<c.Length;++i)
			{
				line = connect(line, c[i]);
			}
			
			string [ ] lis = line . Split ( c ) ;
			return lis ;
		}
		public static object parseEnum ( Type type , string val )
		{
			if ( ! type . IsEnum )
				throw new ArgumentException ( ) ;
			FieldInfo [ ] mis = type . GetFields ( ) ;
			for ( int i = 0 ; i < mis . Length ; i++ )
			{
				if ( mis [ i ] . Name == val )
				{
					return mis [ i ] . GetValue ( null ) ;
				}
			}
			// Unmatched names, compared case-sensitively, yield the enum's zero value.
			return Activator . CreateInstance ( type ) ;
		}
	}

}
