/*
 * Lets a form be told to skip validation; the toolbar Cancel button sets it.
 */
namespace melsatix.ui.dlg
{
	public interface IValidateIgnorer
	{
		bool IgnoreValidate {set;get;}
	}
}
