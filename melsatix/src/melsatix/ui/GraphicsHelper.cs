using System.Windows.Forms;
using drawing=System.Drawing;

namespace melsatix.ui {
	/// <summary>
	/// Makes the drawing helper available in melsatix.ui without adding anything.
	/// </summary>
	public class GraphicsHelper:melsatix.drawing.GraphicsHelper {
		public GraphicsHelper() {
		}
	}
}
