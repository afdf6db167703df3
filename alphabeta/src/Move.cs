namespace alphabeta {
	/// <summary>
	/// Move.
	/// </summary>
	public class Move {
		/// <summary>
		/// Wert.
		/// </summary>
		public short wert;
		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns></returns>
		public virtual Move clone() {
			// MemberwiseClone copies fields shallowly, so subclasses holding reference fields
			// share them with the clone.
			return MemberwiseClone() as Move;
		}
	}
}
