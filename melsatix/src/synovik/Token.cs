using System;

namespace synovik {

/// <summary>
/// One lexical unit of the serialized text: its type and, for identifiers and strings, its text.
/// </summary>
internal class Token {
	internal TokenType tt;
	internal string val;
	
	internal Token(TokenType tt)
	{
		this.tt = tt;
	}
	
	internal Token(TokenType tt, string val)
	{
		this.tt = tt;
		this.val = val;
	}
}

/// <summary>
/// Thrown for text that can't be read back and for values that can't be written.
/// </summary>
public class SynovikSerializerException : Exception {
	public SynovikSerializerException(string message) : base(message)
	{
	}
}

}
