namespace melsatix.ui.controls
{
	using System.Windows.Forms;

	
	/// <summary>
	/// Summary description for DataGridCell.
	/// </summary>
	public struct DataGridCell
	{
		/// <summary>
		/// Both properties always read 0 and discard any value that is set.
		/// </summary>
		public int RowNumber
		{
			get
			{
				return 0;
			}
			set
			{}
		}
		public int ColumnNumber
		{
			get
			{
				return 0;
			}
			set
			{

			}
		}
	}
}
