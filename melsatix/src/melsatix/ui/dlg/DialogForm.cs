/*
 * A form whose IgnoreValidate flag is stored in the fIgnoreValidate field of the AttributedDialog
 * it was built with. Reads and writes go straight to that dialog.
 */
namespace melsatix.ui.dlg
{
	using System.Windows.Forms;
	/// <summary>
	/// Summary description for DialogForm.
	/// </summary>
	internal class DialogForm : System.Windows.Forms.Form, IValidateIgnorer
	{
		private AttributedDialog ad;
		
		internal DialogForm(AttributedDialog ad)
		{
			this.ad=ad;
		}
	
		#region IValidateIgnorer Member
		public bool IgnoreValidate
		{
			get
			{
				return this.ad.fIgnoreValidate;
			}
			set
			{
				this.ad.fIgnoreValidate=value;
			}
		}
		#endregion
	}
}		
