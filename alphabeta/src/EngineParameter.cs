namespace alphabeta {
	/// <summary>
	/// Summary description for EngineParameter.
	/// </summary>
	public class EngineParameter {
		/// <summary>
		/// WinValue.
		/// </summary>
		public int WinValue = 10000;
		/// <summary>
		/// PVCount.
		/// </summary>
		public int PVCount = 1;
		/// <summary>
		/// BestMoveTolerance.
		/// </summary>
		public int BestMoveTolerance = 0;
	}
}
