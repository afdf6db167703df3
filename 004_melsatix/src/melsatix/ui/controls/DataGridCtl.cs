namespace melsatix.ui.controls
{
	using System.Windows.Forms;
	using melsatix.ce;
	/// <summary>
	/// Summary description for DataGrid.
	/// </summary>
	public class DataGridCtl : DataGrid
	{
		/// <summary>
		/// This behaves exactly as DataGrid. No members are added.
		/// </summary>
		public DataGridCtl()
		{
		}
	}
}
