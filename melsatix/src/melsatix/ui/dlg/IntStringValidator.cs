/*
 * Accepts a value whose trimmed ToString text parses as an Int32. Any failure, including a null
 * value, sets errMsg and returns false.
 */
namespace melsatix.ui.dlg
{
	using System;

	/// <summary>
	/// Summary description for IntStringValidator.
	/// </summary>
	public class IntStringValidator : IDlgElemValidator
	{
		public virtual bool isValid(object str,object outerObj,ref string errMsg)
		{
			try
			{
				Convert.ToInt32(str.ToString().Trim());
			}
			catch (Exception )
			{
				errMsg="must be an integer number";
				return false;
			}
			return true;
		}
	}
}
