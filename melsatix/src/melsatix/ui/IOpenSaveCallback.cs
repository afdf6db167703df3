namespace melsatix.ui
{
	/// <summary>
	/// Interface fuer structured File
	/// </summary>
	public interface IOpenSaveCallback
	{
		void handleNew();
		void handleOpen(string fileName);
		void handleSave(string fileName);
		/// <summary>
		/// Callers can read this to decide whether to save before opening or starting a new file.
		/// </summary>
		bool HasChanged{get;}
	}
}
