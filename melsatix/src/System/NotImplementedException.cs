namespace System
{
	using System;

	/// <summary>
	/// Summary description for NotImplementedException.
	/// </summary>
	public class NotImplementedException : Exception
	{
		/// <summary>
		/// This constructor takes no message, so the base Exception supplies its default text.
		/// </summary>
		public NotImplementedException()
		{
		}
	}
}
