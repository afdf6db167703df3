/*
 * Board contract the search drives: it generates moves into a shared array, applies and reverts
 * them, and scores positions.
 */
namespace alphabeta {
	/// <summary>
	/// Summary description for IBoard.
	/// </summary>
	public interface IBoard {
		/// <summary>
		/// Returns how many moves were written from startIndex on; the engine adds this count to
		/// startIndex to get its move-stack limit.
		/// </summary>
		int generateMoves(ref Move[] moves, int startIndex, bool fAll);
		void moveDo(Move move);
		void moveUndo(Move move);

		void init(string positionString);
		int evalPosition(int alpha, int beta);

		int SideToMove {
			get;
		}
		bool GameHasEnded {
			get;
		}
		void notify(NotificationTypeEnum ne, params object[] args);
	}
}
