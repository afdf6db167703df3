namespace melsatix.ui.controls
{
	using System.Windows.Forms;
	using melsatix.ce;

	/// <summary>
	/// Summary description for NumericUpDownCtl.
	/// </summary>
	public class NumericUpDownCtl : NumericUpDown
	{
		/// <summary>
		/// This behaves exactly as NumericUpDown. No members are added.
		/// </summary>
		public NumericUpDownCtl()
		{
		}
	}
}
