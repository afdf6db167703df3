using melsatix.ui.dlg.elem;

namespace melsatix.ui.dlg {
	public interface IDlgElemValidator {
		/// <summary>
		/// Returns false when o is invalid and may set errMsg to explain why; outerObj is the
		/// enclosing object.
		/// </summary>
		bool isValid(object o, object outerObj, ref string errMsg);
	}
	
	/// <summary>
	/// Lets an object turn validation off for itself.
	/// </summary>
	public interface IValidateIgnorer {
		bool IgnoreValidate { get; set; }
	}
	
	
} // melsatix.ui.dlg
