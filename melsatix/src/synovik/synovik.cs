/*
 * Converts an object graph to and from a text format through reflection. An object becomes braces
 * holding name=value pairs ended by semicolons, and an array or collection becomes a parenthesised
 * value list, with a collection preceded by its element type in square brackets. Strings are
 * quoted with inner quotes doubled, and null becomes a one-character sentinel. Writing walks
 * public fields, then public properties, recursively through saveVal. Reading runs a one-token
 * lookahead lexer under the recursive readMember, which rebuilds values from the declared member
 * types. The writer, reader, position and lookahead live in fields for the length of one call.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace synovik {

/// <summary>
/// Token kinds produced by nextToken; the single-character kinds stand for { } ( ) [ ] = and ;,
/// while IdentString covers both bare words and quoted strings.
/// </summary>
internal enum TokenType {
	IdentString = 0,
	Equal = 1,
	BrOn = 2,
	BrOff = 3,
	Number = 4,
	Semi = 5,
	ArrayStart = 6,
	ArrayEnd = 7,
	TypeStart = 8,
	TypeEnd = 9,
	Eof = 10
}

public class SynovikSerializer {
	/// <summary>
	/// When true, writeLine drops the newline and writeIndent writes nothing, so the whole value
	/// comes out on one line.
	/// </summary>
	public bool WriteCompressed = false;
	/// <summary>
	/// Numbers are written and parsed with the invariant culture so a file written under one locale
	/// reads back under another.
	/// </summary>
	CultureInfo NeutralCulture = new CultureInfo("");
	TextWriter sw;
	TextReader tr;
	/// <summary>
	/// One-token lookahead: advance replaces it, and each reading method inspects it before
	/// consuming.
	/// </summary>
	Token curTok;
	/// <summary>
	/// Nesting depth while writing; writeIndent emits one space per level.
	/// </summary>
	int indent;
	/// <summary>
	/// line and col track the reader's position for the messages built by ex; line starts at 1 and
	/// col resets to 0 after each newline.
	/// </summary>
	int line;
	int col;
	
	/// <summary>
	/// Scratch buffer shared by escapeString, readIdent and readString; each clears it before use.
	/// </summary>
	StringBuilder sb = new StringBuilder();
	/// <summary>
	/// Assemblies of types instantiated during the current Deserialize call, kept as keys so
	/// findType can search them.
	/// </summary>
	Hashtable assemblies;
	
	#region serializing side
	
	void writeLine(string str)
	{
		if (WriteCompressed) {
			sw.Write(str);
			return;
		}
		
		sw.WriteLine(str);
	}
	
	/// <summary>
	/// Wraps the text in quotes and doubles each inner quote, which readString undoes: a"b is
	/// written as "a""b".
	/// </summary>
	string escapeString(string str)
	{
		sb.Length = 0;
		sb.Append( '\"' );
		
		for (int i=0; i<str.Length; ++i) {
			char c = str[i];
			sb.Append(c);
			if (c == '"') {
				sb.Append('\"');
			}
		}
		
		sb.Append( '\"' );
		return sb.ToString();
	}
	
	/// <summary>
	/// Writes one scalar and a semicolon; null becomes the sentinel that convertValue maps back to
	/// null, and numbers use the invariant culture, so 1.5 is written with a dot.
	/// </summary>
	void savePrimitive(object o)
	{
		if (o == null) {
			writeLine("€;");
			return;
		}
		
		if (o is string) {
			sw.Write(escapeString(o as String));
			writeLine(";");
			return;
		}
		
		if (o is double) {
			double d = (double) o;
			sw.Write(d.ToString(NeutralCulture));
		}
		else {
			sw.Write(Convert.ToString(o, NeutralCulture));
		}
		
		writeLine(";");
	}
	
	/// <summary>
	/// Writes name=value, skipping members marked XmlIgnore, properties that are not both readable
	/// and writable, and members whose value is null, which on reading keep whatever the
	/// constructor gave them.
	/// </summary>
	void save(MemberInfo mi, object o)
	{
		XmlIgnoreAttribute i = Attribute.GetCustomAttribute(mi, typeof(XmlIgnoreAttribute), true)
			as XmlIgnoreAttribute;
		
		if (i != null) {
			return;
		}
				
		PropertyInfo pi = mi as PropertyInfo;
		
		object obj = null;
		if (pi != null) {
			if (pi.CanRead && pi.CanWrite) {
				obj = pi.GetValue(o, null);
				
			}
		}
		
		if (obj == null && pi == null) {
			FieldInfo fi = mi as FieldInfo;
			if (fi != null) {
				obj = fi.GetValue(o);
			}
		}
		
		if (obj != null) {	
			writeIndent();
			sw.Write( mi.Name + "=" );
			saveVal(obj, mi);
		}
	}
	
	/// <summary>
	/// A non-null element whose runtime type differs from the expected one, even a subclass, stops
	/// writing with an exception, because the reader rebuilds every element as that one type.
	/// </summary>
	void saveArray(IEnumerable en, Type defaultElType)
	{
		writeLine("(");
		indent++;
		
		foreach(object o in en) {
			writeIndent();
			if (o != null && o.GetType() != defaultElType) {
				ex(String.Format("Can't save {0} in collection", o.GetType().Name));
			}
			
			saveVal(o, null);
		}
		
		indent--;
		writeIndent();
		writeLine(")");
	}
	
	/// <summary>
	/// Non-array collections carry no element type of their own, so the member's XmlElement type is
	/// written as a [FullName] hint, which readMember checks against the same attribute.
	/// </summary>
	void saveCollection(ICollection coll, MemberInfo mi)
	{
		XmlElementAttribute ele = Attribute.GetCustomAttribute(mi, typeof(XmlElementAttribute)) as XmlElementAttribute;
		if (ele == null) {
			ex("Collection must have XmlElement Attribute");
		}
	
		sw.Write("[{0}]", ele.Type.FullName);
		saveArray(coll, ele.Type);
	}
	
	void saveVal(object o, MemberInfo mi)
	{
		// DateTime is turned into its sortable string first and then takes the string path;
		// convertValue parses it back with DateTime.Parse.
		if (o is DateTime) {
			DateTime dt = (DateTime) o;
			o = dt.ToString("s", DateTimeFormatInfo.InvariantInfo);
		}
		
		if (o == null || o is string) {
			savePrimitive(o);
			return;
		}
		
		Type t = o.GetType();
		
		// Enums are written as their name text, which convertValue hands to
		// melsatix.Util.parseEnum on reading.
		if (t.IsEnum) {
			savePrimitive(o.ToString());
			return;
		}
		
		if (t.IsPrimitive || t == typeof(decimal)) {
			savePrimitive(o);
		}
		else if (t.IsArray) {
			Type eleType = o.GetType().GetElementType();
			saveArray((Array) o, eleType);	
		}
		else if (o is ICollection) {
			saveCollection(o as ICollection, mi);
		}
		else {		
			// Any other object becomes a brace block of its non-static public fields followed by
			// its public properties, each written through save.
			writeLine("{");
			indent++;
		
			FieldInfo[] finfarray = t.GetFields();
			int i;
			
			
			for (i=0; i<finfarray.Length; i++) {
				if (!finfarray[i].IsStatic) {
					save(finfarray[i], o);
				}
			}
			
			PropertyInfo[] pi = t.GetProperties();
			
			for (i=0; i< pi.Length;++i) {
				save(pi[i], o);
			}
			
			indent--;
			writeIndent();
			writeLine("}");
		}
	}
	
	void writeIndent()
	{
		if (WriteCompressed) return;
	
		for (int i=0; i < indent; i++) {
			sw.Write(' ');
		}
	}
	
	public void Serialize(Stream stream, object o)
	{
		TextWriter sw = new StreamWriter(stream, Encoding.UTF8);
		Serialize(sw, o);
		stream.Flush();
	}
	
	/// <summary>
	/// Holds the writer in the sw field for the recursive save methods and clears it afterwards.
	/// </summary>
	public void Serialize(TextWriter textWriter, object o) {
		sw = textWriter;
		indent = 0;
		saveVal(o, null);
		sw.Flush();
		sw = null;
	}
	
	#endregion
	
	#region deserializing side
	public object Deserialize(Stream stream, Type type)
	{	
		TextReader tr = new StreamReader(stream, Encoding.UTF8);
		return Deserialize(tr, type);
	}
	
	void advance()
	{
		curTok = nextToken();
	}
	
	/// <summary>
	/// Throws SynovikSerializerException carrying the message and the current line and column.
	/// </summary>
	void ex(string txt)
	{
		string outStr = string.Format("Deserialization error: {0} at line {1} col {2}", txt, line, col);
		throw new SynovikSerializerException(outStr);
	}
	
	/// <summary>
	/// Characters that end a bare identifier; whitespace is not among them, so it stays inside a
	/// word.
	/// </summary>
	bool isDelim(char c)
	{
		int delimIdx = ";{}[]()=\"".IndexOf(c);
		if (delimIdx >= 0) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Collects a bare word from its already-read first character, peeking so the ending delimiter
	/// stays unread for nextToken; Width=12; lexes as Width, =, 12, ;.
	/// </summary>
	Token readIdent(char start)
	{
		sb.Length = 0;
		sb.Append(start);
		
		int i;
		do {
			i = tr.Peek();

			if (isDelim((char) i)) {
				break;
			}
			sb.Append((char)i);
			read();			
		} while (i != -1);
		
		return new Token(TokenType.IdentString, sb.ToString());
	}
	
	/// <summary>
	/// All reading goes through here so that line and col stay in step.
	/// </summary>
	int read()
	{
		int i = tr.Read();
		col++;
		if (i == '\n') {
			line++;
			col = 0;
		}
		
		return i;
	}
	
	/// <summary>
	/// Reads after an opening quote up to the closing one; a doubled quote is consumed as one
	/// literal quote, so "a""b" yields a"b.
	/// </summary>
	Token readString()
	{
		sb.Length = 0;
		int i;
	
		do {
			i = read();
	
			if (i == '"') {
				if (tr.Peek() != '"') {
					break;
				}
				read(); 
			}
			
			sb.Append((char)i);
			
		} while (i != -1);
		
		return new Token(TokenType.IdentString, sb.ToString());
	}
				
	/// <summary>
	/// Skips characters with codes up to 32, then returns one token: a delimiter, a quoted string
	/// or a bare word.
	/// </summary>
	Token nextToken()
	{
		int i = -1;
		do {
			i = read();
			
		} while (i != -1 && i <= 32);
		
		if (i == -1) {
			return new Token( TokenType.Eof );
		}
		
		if (i == '{') {
			return new Token( TokenType.BrOn );
		}
		
		if (i == '}') {
			return new Token( TokenType.BrOff );
		}
		
		if (i == '(') {
			return new Token( TokenType.ArrayStart );
		}
		
		if (i == ')') {
			return new Token( TokenType.ArrayEnd );
		}

		if (i == '[') {
			return new Token( TokenType.TypeStart );
		}
		
		if (i == ']') { 
			return new Token( TokenType.TypeEnd );
		}
		
		if (i == '=') {
			return new Token( TokenType.Equal );
		}
		
		if (i == ';') {
			return new Token( TokenType.Semi );
		}
		
		if (i == '"') {
			return readString();
		}
		
		return readIdent((char)i);
	}
	
	/// <summary>
	/// Semicolons after values are optional on reading; one is consumed if present.
	/// </summary>
	void semiAdvance()
	{
		if (curTok.tt == TokenType.Semi) {
			advance();
		}
	}
	
	
	/// <summary>
	/// A null type, the null sentinel or any failed conversion yields null, except that an
	/// unparsable DateTime yields new DateTime(0); "abc" for an int makes Convert.ToInt32 throw,
	/// the catch swallows it, and null comes back.
	/// </summary>
	object convertValue(Type type, string str)
	{
		object retVal = null;
		
		if (type == null) return retVal;
		if (str == "€") return null;
	
		try {
		if (type.Equals(typeof(int))) {
			return Convert.ToInt32(str, NeutralCulture);
		}
		if (type == typeof(byte)) {
			return Convert.ToByte(str, NeutralCulture);
		}
		if (type.Equals(typeof(string))) {
			return str;
		}		
		
		if (type.Equals(typeof(bool))) 
		{
			return Convert.ToBoolean(str, NeutralCulture);
		}
		
		if (type.Equals(typeof(double))) {
			return Convert.ToDouble(str, NeutralCulture);
		}	
		if (type.IsPrimitive || type == typeof(decimal)) {
			return Convert.ChangeType(str, type, NeutralCulture);
		}
		if (type == typeof(DateTime)) {
			try {
				return DateTime.Parse(str, DateTimeFormatInfo.InvariantInfo);
			}
			catch (Exception) {
			}
			return new DateTime(0);
		}		
		
		if (type.IsEnum) {
			return melsatix.Util.parseEnum(type, str);
		}
		
		}
		catch (Exception ) {
		}

		return retVal;
	}
	
	/// <summary>
	/// Prefers a public writable property of that name, then a public field; when o is null or
	/// nothing matches, the value is still parsed with no type and dropped, so reading stays in
	/// step.
	/// </summary>
	void readPropValPair(object o)
	{
		if (curTok.tt != TokenType.IdentString) 
			ex("ident string expected");
		string name = curTok.val as string;
		advance();
		
		if (curTok.tt != TokenType.Equal)
			ex("= expected");
		advance();
		
		object val = null;
		if (o != null) {
			Type curType = o.GetType();
			PropertyInfo pi = curType.GetProperty(name);
			if (pi != null && pi.CanWrite) {
				val = readMember(pi.PropertyType, pi);
				// A null result for a primitive member, such as a failed number conversion, keeps
				// the current value instead of storing null.
				if (val == null && pi.PropertyType.IsPrimitive) {
					val = pi.GetValue(o, null);
				}
				
				pi.SetValue(o, val, null);			
				semiAdvance();
				return;
			}
			
			FieldInfo fi = curType.GetField(name);
			if (fi != null) {
				val = readMember(fi.FieldType, fi);
				if (val == null && fi.FieldType.IsPrimitive) {
					val = fi.GetValue(o);
				}
				fi.SetValue(o, val);
				semiAdvance();
				return;
			}
		}
		
		val = readMember(null, null);
		semiAdvance();
	}
	
	/// <summary>
	/// Stops at the closing brace, which readMember consumes, or at end of input.
	/// </summary>
	void readPropValPairs(object o)
	{	
		while (curTok.tt != TokenType.BrOff && curTok.tt != TokenType.Eof) {			
			readPropValPair(o);
		}
	}
	
	/// <summary>
	/// Stops at the closing parenthesis, which readMember consumes; elements get no MemberInfo, so
	/// type hints inside them never match.
	/// </summary>
	ArrayList readArrayValues(Type elemType)
	{
		ArrayList coll = new ArrayList();
		
		while (curTok.tt != TokenType.ArrayEnd && curTok.tt != TokenType.Eof) {
			coll.Add( readMember(elemType, null) );
			semiAdvance();
		}
		
			
		return coll;
	}
	
	
	
	/// <summary>
	/// Tries Type.GetType first, then each recorded assembly by full name and then by simple Name;
	/// null if nothing matches.
	/// </summary>
	Type findType(string shortName)
	{
		Type t = Type.GetType(shortName, false);
		
		if (t != null)
			return t;
			
		
		
		foreach (Assembly a in assemblies.Keys) {
		
			t = a.GetType(shortName, false);
			if (t != null) {
				break;
			}
			
			Type[] types = a.GetTypes();
			foreach (Type tt in types) {
				if (tt.Name == shortName) {
					t = tt;
					break;
				}
			} // foreach
			
			if (t != null) break;

		} // foreach
		return t;
	}
	
	/// <summary>
	/// On return, curTok already holds the token after the value, so callers never advance past it
	/// themselves.
	/// </summary>
	object readMember(Type baseType, MemberInfo mi)
	{	
		object o = null;
		
		Type type = null;
		
		// An optional [TypeName] hint comes before a value; for arrays it names the element type.
		// Only the element type that the member declares with XmlElement, as saveCollection writes
		// it, is looked up; under any other hint the values are read as if there were none.
		if (curTok.tt == TokenType.TypeStart) {
			advance();
			if (curTok.tt != TokenType.IdentString)
				ex("Identifier expected");
			string typeName = curTok.val.ToString();
			advance();
			if (curTok.tt != TokenType.TypeEnd) 
				ex("] expected");
				
			XmlElementAttribute ele = mi == null ? null : Attribute.GetCustomAttribute(mi, typeof(XmlElementAttribute)) as XmlElementAttribute;
			if (ele != null && ele.Type != null && ele.Type.FullName == typeName)
				type = findType(typeName);
			advance();
		}		

		switch (curTok.tt) {
		case TokenType.BrOn:
			try {
				// Needs a public parameterless constructor; if creation fails or baseType is null,
				// o stays null and the block's entries are parsed and discarded. The assembly is
				// recorded before the members are read, so hints inside them can find its types.
				o = Activator.CreateInstance(baseType);
				assemblies[baseType.Assembly] = baseType.Assembly;
			}
			catch (Exception) {
			}
			advance();
			readPropValPairs(o);
			advance();
			break;
			
		case TokenType.IdentString:
			if (type == null) {
				type = baseType;
			}
			o = convertValue(type, curTok.val as string);
			advance();
			
			break;
			
		case TokenType.ArrayStart:
			Type elType = null;
			if (type != null) {
				elType = type;
			}
			else if (baseType != null && baseType.IsArray) {
				elType = baseType.GetElementType();
			}
			
			advance();
			ArrayList coll = readArrayValues(elType);
			advance();
			
			// For an int[] member, (1;2;) gives an ArrayList of two ints copied into a new int[2];
			// any other target type apart from ArrayList leaves o null.
			if (baseType != null && baseType.IsArray) {				
				o = coll.ToArray(elType);
			}
			else if (baseType == typeof(ArrayList)) {
				o = coll;
			}
			break;	
			
		default:
			ex("Can't read element");
			break;
		}
		
		return o;
	}
	
	/// <summary>
	/// Resets the position and assembly table, primes curTok with the first token, then reads a
	/// single value; anything after that value is left unread.
	/// </summary>
	public object Deserialize(TextReader textReader, Type type) {
		line = 1;
		col = 0;
		tr = textReader;
		assemblies = new Hashtable();
		
		advance();
		object o = readMember(type, null);
		
		tr = null;
		assemblies = null;
		return o;
	}
	
	#endregion
	
} // SynovikSerializer

}
