/*
 * Options with no settings beyond those of albhed.ABOptions.
 */
namespace halma {
	public class Options: albhed.ABOptions {
		public Options():base() {	
		}
	}
}
