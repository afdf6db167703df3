namespace alphabeta {
	/// <summary>
	/// Each game reads its own move format back; makeMoves calls this for every saved line.
	/// </summary>
	public abstract partial class ABGame {
		/// <summary>
		/// moveFromString.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public abstract Move moveFromString(string s);
	}
}
