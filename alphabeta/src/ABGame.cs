using System;
using System.Collections;
using System.Text;
using System.IO;

namespace alphabeta {
	/// <summary>
	/// GameResult.
	/// </summary>
	public enum GameResult {
		/// <summary>
		/// WinFirst.
		/// </summary>
		WinFirst = 1,   
		/// <summary>
		/// WinHuman.
		/// </summary>
		WinHuman = 1,   
		/// <summary>
		/// Draw.
		/// </summary>
		Draw = 0,       
		/// <summary>
		/// WinSecond.
		/// </summary>
		WinSecond = -1, 
		/// <summary>
		/// WinComputer.
		/// </summary>
		WinComputer = -1,
		/// <summary>
		/// StillInProgress.
		/// </summary>
		StillInProgress = 100,
	}

	/// <summary>
	/// Summary description for ABGame.
	/// </summary>
	public partial class ABGame {
		/// <summary>
		/// ComputerBoard.
		/// </summary>
		public IBoard ComputerBoard;
		/// <summary>
		/// RealBoard.
		/// </summary>
		public IBoard RealBoard;
		/// <summary>
		/// Move history; entries at index gameMoveCount and beyond are the redo tail, dropped by
		/// the next new move.
		/// </summary>
		ArrayList gameMoves = new ArrayList();

		/// <summary>
		/// EParams.
		/// </summary>
		public EngineParameter EParams = new EngineParameter();
		// Engine is created on demand
		private ABEngine _engine;
		/// <summary>
		/// Created on first use, so ComputerBoard and EParams must be set before any engine access;
		/// later reassignments are not seen.
		/// </summary>
		private ABEngine engine {
			get {
				if (_engine == null) {
					_engine = new ABEngine();
					_engine.board = ComputerBoard;
					_engine.eParams = EParams;
				}
				return _engine;
			}
		}

		Move[] moveList;
		/// <summary>
		/// MinDepth.
		/// </summary>
		public int MinDepth = 3;
		/// <summary>
		/// MaxDepth.
		/// </summary>
		public int MaxDepth = 8;
		int gameMoveCount;

		/// <summary>
		/// init.
		/// </summary>
		/// <param name="position"></param>
		public void init(string position) {
			ComputerBoard.init(position);
			RealBoard.init(position);
			gameMoves.Clear();
			gameMoveCount = 0;
		}
		/// <summary>
		/// makeMoves.
		/// </summary>
		/// <param name="moveList"></param>
		public void makeMoves(string moveList) {
			// Splitting on both CR and LF gives empty entries for CRLF line ends; those are
			// skipped below.
			string[] arrMoves = moveList.Split('\r', '\n');
			foreach (string s in arrMoves) {
				string ss = s.Trim();
				if (ss.Length == 0) {
					continue;
				}
				Move mv = moveFromString(ss);
				bool f = checkAndMakeMove(mv);
				if (!f) {
					// Moves before the bad line stay applied; the game is left part-loaded.
					throw new IOException("Invalid file");
				}
			}
			// A negative SideToMove means the computer is to move, so loading a list that ends on
			// the human's move triggers a reply.
			if (RealBoard.SideToMove < 0) {
				// Computer's turn now.
				computeAndMakeMove();
			}
		}
		/// <summary>
		/// GameMovesAsString.
		/// </summary>
		public string GameMovesAsString {
			get {
				StringBuilder rtv = new StringBuilder();
				for (int i = 0; i < gameMoveCount; i++) {
					Move mv = gameMoves[i] as Move;
					rtv.Append(mv.ToString());
					rtv.Append('\n');
				}
				return rtv.ToString();
			}
		}
		/// <summary>
		/// Depth.
		/// </summary>
		public int Depth {
			set {
				int depth = value;
				// Clamped here to [MinDepth, MaxDepth], then the engine clamps again to its own
				// limits.
				if (depth < MinDepth) depth = MinDepth;
				if (depth > MaxDepth) depth = MaxDepth;
				engine.Depth = depth;
			}
		}
		/// <summary>
		/// computeAndMakeMove.
		/// </summary>
		/// <returns></returns>
		public Move computeAndMakeMove() {
			// Start engine to get best move
			engine.computeMove();
			Move move = null;
			// If nothing was recorded, findBest leaves move null and makeMove receives null.
			engine.mr.findBest(EParams.BestMoveTolerance, ref move);
			return makeMove(move);
		}
		private Move makeMove(Move move) {
			ComputerBoard.moveDo(move);
			RealBoard.moveDo(move);
			// A new move after undo discards the redo tail, e.g. count 5 with 8 stored keeps
			// entries 0..4, then appends.
			if (gameMoveCount < gameMoves.Count) {
				// Do truncate the game list and append the new move
				gameMoves.RemoveRange(gameMoveCount, gameMoves.Count - gameMoveCount);
			}
			gameMoves.Add(move);
			gameMoveCount = gameMoves.Count;
			return move;
		}
		/// <summary>
		/// checkAndMakeMove.
		/// </summary>
		/// <param name="move"></param>
		/// <returns></returns>
		public bool checkAndMakeMove(Move move) {
			if (HasEnded) return false;
			// Legality is checked by Equals against the full generated list for the real board.
			int moveCount = RealBoard.generateMoves(ref moveList, 0, true);
			for (int i = 0; i < moveCount; i++) {
				if (!move.Equals(moveList[i])) continue;
				makeMove(move);
				return true;
			}
			return false;
		}
		/// <summary>
		/// HasEnded.
		/// </summary>
		public bool HasEnded {
			get {
				return RealBoard.GameHasEnded;
			}
		}
		/// <summary>
		/// Result.
		/// </summary>
		public GameResult Result {
			get {
				if (!HasEnded) {
					return GameResult.StillInProgress;
				}
				int win = EParams.WinValue;
				// Multiplying by SideToMove turns the side-relative score into a first-player
				// score, so +WinValue or beyond means the first player won.
				int val = RealBoard.evalPosition(-win, win) * RealBoard.SideToMove;
				if (val >= win) return GameResult.WinFirst;
				if (val <= -win) return GameResult.WinSecond;
				return GameResult.Draw;
			}
		}

		/// <summary>
		/// undo.
		/// </summary>
		public void undo() {
			// Keeps at least one move; undo steps back a human and computer pair when the computer
			// is to move afterwards.
			if (gameMoveCount <= 1) {
				return;
			}
			gameMoveCount--;
			ComputerBoard.moveUndo(gameMoves[gameMoveCount] as Move);
			RealBoard.moveUndo(gameMoves[gameMoveCount] as Move);
			if (RealBoard.SideToMove < 0) {
				gameMoveCount--;
				ComputerBoard.moveUndo(gameMoves[gameMoveCount] as Move);
				RealBoard.moveUndo(gameMoves[gameMoveCount] as Move);
			}
		}
		/// <summary>
		/// redo.
		/// </summary>
		public void redo() {
			// Redo always replays two moves, so it needs at least two stored beyond gameMoveCount.
			if (gameMoveCount > gameMoves.Count - 2) {
				return;
			}
			ComputerBoard.moveDo(gameMoves[gameMoveCount] as Move);
			RealBoard.moveDo(gameMoves[gameMoveCount] as Move);
			ComputerBoard.moveDo(gameMoves[gameMoveCount + 1] as Move);
			RealBoard.moveDo(gameMoves[gameMoveCount + 1] as Move);
			gameMoveCount += 2;
		}

	}
}
