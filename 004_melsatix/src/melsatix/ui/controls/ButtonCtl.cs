namespace melsatix.ui.controls
{
	using System.Windows.Forms;
	using melsatix.ce;

	/// <summary>
	/// Summary description for ButtonCtl.
	/// </summary>
	public class ButtonCtl : Button
	{
		/// <summary>
		/// This behaves exactly as Button. No members are added.
		/// </summary>
		public ButtonCtl()
		{
		}
	}
}
