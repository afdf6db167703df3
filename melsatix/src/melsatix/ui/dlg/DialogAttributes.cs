/*
 * Attributes that mark fields and properties for the reflection-built dialog. Their values give
 * the label text, the text box width in characters, a validator type and the dialog title.
 */
using System;

namespace melsatix.ui.dlg
{
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field,AllowMultiple = false)]
	public class DialogAttribute:Attribute
	{
	}

	/// <summary>
	/// Summary for DLayoutAttribute.
	/// </summary>
	public class DLayoutAttribute:DialogAttribute
	{
		/// <summary>
		/// Default text box width in characters. DialogControl turns each character into 6 pixels,
		/// so 20 gives 120.
		/// </summary>
		int charWidth = 20;
		internal string text;
		internal IDlgElemValidator validator;

		public DLayoutAttribute(string text)
		{
			this.text = text;
		}

		public int CharWidth {
			get {
				return charWidth;
			}
			set {
				charWidth = value;
			}
		}
		

		public Type Validator {
			get {
				if (validator!=null) {
					return validator.GetType();
				}
				return null;
			}
			set {
				// Creates a new validator instance from the type. A type that does not implement
				// IDlgElemValidator leaves the field null, and the getter then returns null.
				validator = Activator.CreateInstance(value) as IDlgElemValidator;
			}
		}

	} // class DLayoutAttribute
}
