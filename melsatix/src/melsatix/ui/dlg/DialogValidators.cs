/*
 * Validators take a control's text and the edited object and return false with a message on
 * failure. DIntValueRangeAttribute accepts integers within inclusive bounds. RangeDlgElement
 * accepts text of the form lower-upper with lower not above upper.
 */
using System;

namespace melsatix.ui.dlg
{
	public interface IDlgElemValidator
	{
		bool isValid(object str, object outerObj, ref string errMsg);
	}

	/// <summary>
	/// Summary for DIntValueRangeAttribute.
	/// </summary>
	public class DIntValueRangeAttribute:DialogAttribute,IDlgElemValidator
	{
		int lower;
		int upper;
		
		public DIntValueRangeAttribute(int lower, int upper)
		{
			this.lower = lower;
			this.upper = upper;
		}
		
		public bool isValid(object str, object outerObj, ref string errMsg)
		{
			// Bounds are inclusive, so (1, 10) accepts both 1 and 10. Text that is not an integer
			// makes Convert.ToInt32 throw.
			int val = System.Convert.ToInt32(str.ToString());
			if (val < lower || val > upper) {
				errMsg = string.Format("must be between {0} and {1}", lower, upper);
				return false;
			}
			return true;
		}
	}

	public class RangeDlgElement:IntStringValidator
	{
		protected int lower;
		protected int upper;

		public static void splitValues(string str, ref int lower, ref int upper)
		{
			// Splits on every '-'. For example, "3-7" gives 3 and 7, while "-3-5" leaves an empty
			// first part that fails to convert.
			string[] number = str.Split(new char[]{'-'});
			lower = System.Convert.ToInt32(number[0].Trim());
			upper = System.Convert.ToInt32(number[1].Trim());
		}

		void splitValues(string str)
		{
			splitValues(str, ref lower, ref upper);
		}

		public override bool isValid(object o, object outerObj, ref string errMsg)
		{
			bool fValid = false;
			errMsg = "must be in format: xx-yy";
			try {
				// Set to an inverted pair before parsing, so a failed parse never leaves values
				// from an earlier call in the fields.
				lower = -1;
				upper = -2;
				this.splitValues(o.ToString());
				if (upper < lower) {
					errMsg = "lower bound must be lesser than upper bound";
				} else {
					fValid = true;
				}
			} catch (Exception) {
			}
			return fValid;
		}
		
	} // class RangeDlgElement


	/// <summary>
	/// Summary for DPropertiesAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class DPropertiesAttribute:DialogAttribute
	{
		/// <summary>
		/// Used as the dialog's title, replacing the type name.
		/// </summary>
		internal string text;
		public DPropertiesAttribute(string text)
		{
			this.text = text;
		}

	}
}
