/*
 * Models a seven-column, six-row board for a connect-four search, with cells holding 1 or -1 for
 * the two sides and 0 when empty, and row Height-1 at the bottom. The search drives it through
 * generateMoves, moveDo and moveUndo, which must pair in last-in-first-out order because lastMove
 * forms a chain through Move.prev. evalPosition scores lines for the side to move. init and
 * StringValue convert the cells to and from a text form.
 */
using System;
using alphabeta;
using albhed;
using System.Text;

namespace c4 {
	public class Board : IBoard, IBoardUI {
		public const int Width = 7;
		public const int Height = 6;
		public const int Val1 = 1, Val2 = 10, Val3 = 100;
		
		int sideToMove;
		int nBalls;
		Move lastMove;
		internal int[,] board = new int[Width,Height];
		
		
		/// <summary>
		/// Reads columns separated by '/', each character a ball from the bottom up, where '1'
		/// becomes 1 and '0' becomes -1 (digit*2-1). Example "10/0": column 0 gets 1 at the bottom
		/// and -1 above it, column 1 gets -1, balance is -1, so side -1 moves.
		/// </summary>
		public void init(string positionString) {
			board = new int[Width ,Height];
			sideToMove = 1;
			nBalls = 0;
			lastMove = null;
			if (positionString != null) {
				string[] ar = positionString.Split('/');
				int balance = 0;
				for(int i = 0; i < ar.Length; i++) for(int j = 0; j < ar[i].Length; j++) {
					int val = ar[i][j] - '0';
					val = (val << 1) - 1;
					balance += (val < 0 ? -1 : 1);
					nBalls++;
					board[i, Height - j - 1] = val;
				}
				sideToMove = balance == 0 ? 1 : -1;
			}
		}
		
		/// <summary>
		/// Counts the ball at (x,y) plus the unbroken run of value v stepping by (dx,dy), stopping
		/// at the edge or at a different cell; the start cell is counted without being checked.
		/// </summary>
		private int connectCount(int x, int y, int dx, int dy, int v) {
			int count = 1;
			for(x += dx, y += dy; true; x += dx, y += dy) {
				if (x < 0 || x >= Width || y < 0 || y >= Height || board[x ,y] != v) break;
				count++;
			}
			return count;
		}
		/// <summary>
		/// The longest line through (x,y): the runs on both sides of it, with the ball counted once.
		/// </summary>
		private int maxConnectCount(int x, int y, int v) {
			int max = 0;
			max = Math.Max(max, connectCount(x , y, -1 , -1 , v) + connectCount(x , y, 1 , 1 , v) - 1);
			if (max >= 4) return max;
			max = Math.Max(max, connectCount(x , y, -1 , 0 , v) + connectCount(x , y, 1 , 0 , v) - 1);
			if (max >= 4) return max;
			max = Math.Max(max, connectCount(x , y, -1 , 1 , v) + connectCount(x , y, 1 , -1 , v) - 1);
			if (max >= 4) return max;
			max = Math.Max(max, connectCount(x , y, 0 , -1 , v) + connectCount(x , y, 0 , 1 , v) - 1);
			if (max >= 4) return max;
			return max;		
		}

		/// <summary>
		/// Returns how many of the two cells bounding a run are empty: the one just before (x,y)
		/// and the one add steps ahead of it, so 0, 1 or 2.
		/// </summary>
		private int connect2Add(int x, int y, int dx, int dy, int add) {
			int freeCount = 0;
			x -= dx; y -= dy;
			if (x >= 0 && x < Width && y >= 0 && y < Height && board[x, y] == 0)
				freeCount++;
			x += (add + 1) * dx; y += (add + 1) * dy;
			if (x >= 0 && x < Width && y >= 0 && y < Height && board[x, y] == 0)
				freeCount++;
			return freeCount;
		}

		/// <summary>
		/// Scores the run starting at (x,y) in one direction: 1, 10 or 100 per open end for runs of
		/// one to three, twice WinValue for four or more, signed by the ball's owner. Example: a
		/// run of 3 with both ends empty gives 200.
		/// </summary>
		private int connectVal(int x, int y, int dx, int dy) {
			int v = board[x ,y];
			int count = connectCount(x, y, dx, dy, v);
			int val = 0;
			if (count >= 4)
				val = 2 * App.Game.EParams.WinValue;
			int freeCount = connect2Add(x, y, dx, dy, count);
			switch(count) {
				case 1:
					val = freeCount;
					break;
				case 2:
					val = Val2 * freeCount;
					break;
				case 3:
					val = Val3 * freeCount;
					break;
			}
			return val * v;
		}
		/// <summary>
		/// Adds connectVal for every ball in four directions, so each line is counted from each of
		/// its balls; the sum favours side 1 and is negated when side -1 moves, giving the score
		/// from the mover's view.
		/// </summary>
		public int evalPosition(int alpha, int beta) {
			int val = 0;
			for(int x = 0; x < Width; x++)
				for(int y = 0; y < Height; y++) {
					int v = board[x ,y];
					if (v != 0) {
						val += connectVal(x, y, -1, 1);
						val += connectVal(x, y, 0, 1);
						val += connectVal(x, y, 1, 1);
						val += connectVal(x, y, 1, 0);
					}
				}
			if (sideToMove < 0)
				val = -val;
			// Clamped to plus or minus WinValue, so a line of four (twice WinValue) drives the
			// score to the bound unless other lines offset it.
			if (val > App.Game.EParams.WinValue) val = App.Game.EParams.WinValue;
			if (val < -App.Game.EParams.WinValue) val = -App.Game.EParams.WinValue;
			return val;
		}

		public void notify(alphabeta.NotificationTypeEnum ne, params object[] args) {
		}
		/// <summary>
		/// Row where a ball dropped in column x lands: the lowest empty cell, scanning up from row
		/// Height-1; -1 when the column is full.
		/// </summary>
		internal int findY(int x) {
			for(int y = Height - 1; y >= 0; y--)
				if (board[x, y] == 0) return y;
			return -1;
		}

		public int generateMoves(ref alphabeta.Move[] moves, int startIndex, bool fAll) {
			// No moves after a winning move, which ends the search on that branch.
			if (lastMove != null && lastMove.isWinner) return 0;
			
			if (moves == null) {
				// The first call allocates a pool of Move objects that later calls refill in
				// place.
				moves = new Move[140];
				for(int k = 0; k < moves.Length; k++)
					moves[k] = new Move();
			}
			// Room for a full row of Width moves is required from startIndex on.
			if (startIndex + Width > moves.Length) {
				throw new IndexOutOfRangeException();
			}
			
			int count = 0;
			
			for(int x = 0; x < Width; x++) {
				int y = findY(x);
				if (y >= 0) {
					Move m = moves[startIndex + count] as Move;
					m.x = (short)x;
					m.y = (short) y;
					// Line length the new ball would make for the mover; 4 or more marks a winning
					// move.
					m.wert = (short) maxConnectCount(x, y, sideToMove);
					m.isWinner = m.wert >= 4;
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Pushes the move onto the lastMove chain so moveUndo can step back.
		/// </summary>
		public void moveDo(alphabeta.Move move) {
			Move m = move as Move;
			m.prev = lastMove;
			lastMove = m;
			
			board[m.x , m.y] = sideToMove;
			sideToMove = - sideToMove;
			nBalls++;
		}
		
		/// <summary>
		/// Must undo the most recent moveDo; lastMove.prev steps back one link.
		/// </summary>
		public void moveUndo(alphabeta.Move move) {
			Move m = move as Move;
			board[m.x , m.y] = 0;
			sideToMove = - sideToMove;
			lastMove = lastMove.prev;
			nBalls--;
		}
		
		public string StringValue {
			get {
				StringBuilder sb = new StringBuilder();
				for(int i = 0; i < Width; i++) {
					if (i > 0)
						sb.Append('/');
					for(int j = Height - 1; j >= 0; j--) {
						int val = board[i, j];
						if (val == 0) break;
						// Inverse of init: 1 stays 1 and -1 becomes 0; each column stops at its
						// first empty cell from the bottom.
						val = (val + 1) >> 1;
						sb.Append(val);
					}
				}
				return sb.ToString();
			}
		}

		int albhed.IBoardUI.Width { // the GUI-width, NOT the counter to connect!
			get { return Width; }
		}
		
		int albhed.IBoardUI.Height {
			get { return Width; }
		}
		public int SideToMove {
			get{ return sideToMove;}
		}
		
		public bool GameHasEnded {
			get {
				// The game has ended when all 42 cells are filled or the evaluation reaches
				// WinValue in either direction.
				if (nBalls >= Width * Height) return true;
				int val = evalPosition( - App.Game.EParams.WinValue, App.Game.EParams.WinValue);
				if (Math.Abs(val) >= App.Game.EParams.WinValue) return true;
				return false;
			}
		} 
	}
}
