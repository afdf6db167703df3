using System . Windows . Forms ;
using System . Threading ;
using System . Diagnostics ;

using System . Collections ;
using System . Text ;
using System . Drawing ;

namespace melsatix . ui {
    
    /// <summary>
    /// Makes the drawing helper available under the ui namespace without adding members.
    /// </summary>
    public class GraphicsHelper : melsatix . drawing . GraphicsHelper {

        public GraphicsHelper() : base() {
			}
	}
}
