namespace System.Runtime.Serialization
{
	using System;

	/// <summary>
	/// Summary description for SerializationException.
	/// </summary>
	public class SerializationException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the SerializationException class.
		/// </summary>
		/// <param name="str">Exception text.</param>
		public SerializationException(string str) : base(str)
		{
		}
	}
}
