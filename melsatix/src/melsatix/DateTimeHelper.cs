/*
 * Converts between DateTime and an int packed as Year*10000 + Month*100 + Day; invalid unpacked
 * parts throw from the DateTime constructor.
 */
using System;

namespace melsatix
{
	/// <summary>
	/// Summary description for DateTimeHelper.
	/// </summary>
	public class DateTimeHelper
	{
		public static int dateTime2IntDate ( DateTime dt )
		{
			return dt . Year * 10000 + dt . Month * 100 + dt . Day ;
		}
		public static DateTime intDate2DateTime ( int Date )
		{
			int Year = Date / 10000 ;
			int Month = Date / 100 % 100 ;
			int Day = Date % 100 ;
			return new DateTime ( Year , Month , Day ) ;
		}
	}
}
