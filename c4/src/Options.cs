using albhed;

namespace c4 {
	/// <summary>
	/// Summary description for Options.
	/// </summary>
	public class Options : ABOptions {
		public Options():base() {
		}
	}
}
