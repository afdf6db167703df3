namespace solritec.ui
{
	using System.Windows.Forms;

	/// <summary>
	/// Summary description for PersistentWindowState.
	/// </summary>
	public class PersistentWindowState
	{		
	}
}
