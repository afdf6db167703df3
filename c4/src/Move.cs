/*
 * One dropped ball: its cell, the move made before it on the board's chain, and whether it
 * completes four; equality compares only the cell.
 */
using alphabeta;

namespace c4 {
	/// <summary>
	/// Summary description for Move.
	/// </summary>
	public class Move : alphabeta.Move {
		internal short x, y;
		internal Move prev;
		internal bool isWinner;

		public override bool Equals(object obj) {
			Move m = obj as Move;
			if (m == null) return false;
			return x == m.x && y == m.y;
		}
		public override string ToString() {
			return x.ToString() + "," + y;
		}
	}
}
