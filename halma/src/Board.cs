/*
 * Halma board state and move bookkeeping for the search, kept in a 21×21 grid indexed [y,x].
 * Playable cells hold 0 (empty), 1 (human, bottom) or -1 (computer, top), and all other cells hold
 * InvalidValue. moveDo and moveUndo must come in matched pairs, since each flips sideToMove and
 * changes the progress counters valHu and valCo. generateMoves scans the pieces of the side to
 * move and collects moves into the shared moves array.
 */
using System;
using System.Drawing;

namespace halma {

	public partial class Board: alphabeta.IBoard, albhed.IBoardUI {
		public const int Width=21,Height=21;
		public const int InvalidValue=13;
		public const int EmptyValue=0;
		public const int HomeTop=4;
		public static float HeightFactor=(float)(Math.Sqrt(3.0)/2);
		/// <summary>
		/// These are the six hex neighbours. Cells in a row are two x apart, and diagonal
		/// neighbours are one x and one y away.
		/// </summary>
		private static readonly int[] ofsX=new int[] {-2,2,1,1,-1,-1 };
		private static readonly int[] ofsY=new int[] {0,0,1,-1,1,-1 };
		private const int midX=10;
		/// <summary>
		/// This is the total row progress of ten pieces. The human starts on rows 15–18 (sum 160)
		/// and must end on rows 2–5 (sum 40), so 160−40=120.
		/// </summary>
		internal const int DestVal=120;

		internal int[,] board=null;
		int sideToMove;
		Move[] moves;
		int mCurIdx;
		Point[] tempDest=new Point[100];
		internal int valHu;
		internal int valCo;
		int[] minY=new int[2];
		int[] minY2=new int[2];
		int[] penaltyX=new int[2];

		private bool existsMove(Move move,int start,int cur) {
			for (int i=start;i<cur;i++) {
				if (this.moves[i].Equals(move)) return true;
			}
			return false;
		}

		/// <summary>
		/// Adds to tempDest, from addIdx on, each empty cell one jump over any piece away from
		/// (ix,iy), skipping points in tempDest[0..startIdx). It returns how many it added. The
		/// two-cell invalid margin keeps landing indices inside the array.
		/// </summary>
		private int fillNewHüpfis(int startIdx,int addIdx,int ix,int iy) {
			int idx=0;
			for (int i=0;i<ofsX.Length;i++) {
				int x=ix,y=iy;
				x+=ofsX[i]; y+=ofsY[i];
				int val=board[y,x];
				if (val==1 || val==-1) {
					x+=ofsX[i]; y+=ofsY[i];
					val=board[y,x];
					if (val==0) {
						Point newPos=new Point(x,y);
						bool existsAlready=false;
						for (int j=0;j<startIdx;j++) {
							if (tempDest[j]==newPos) { existsAlready=true; break; }
						}
						if (!existsAlready) {
							tempDest[addIdx+idx]=newPos;
							idx++;
						}
					}
				}
			}
			return idx;
		}

		public int generateMoves(ref alphabeta.Move[] moves,int startIndex,bool fAll) {
			if (moves==null) {
				moves=new Move[1000];
				for (int i=0;i<moves.Length;i++) moves[i]=new halma.Move();
			}
			// Throws when fewer than 20 slots remain from startIndex on.
			if (startIndex+20>moves.Length) throw new IndexOutOfRangeException();

			this.mCurIdx=startIndex;
			this.moves=(Move[])moves;
			for (int y=2;y<19;y++) {
				for (int x=2;x<19;x++) {
					int val=board[y,x];
					if (val==sideToMove) {
						findMovesFrom(x,y);
					}
				}
			}
			// The result is how far mCurIdx advanced past startIndex during the findMovesFrom
			// calls.
			return mCurIdx-startIndex;
		}



		string boardString {
			get {
				string res=string.Empty;
				for (int y=0;y<Height;y++) {
					for (int x=0;x<Width;x++) {
						char c=' ';
						switch (board[y,x]) {
							case 0: break;
							case 1: c='a'; break;
							case -1: c='b'; break;
							case InvalidValue: c='.'; break;
						}
						res+=c;
					}
					res+="\n";
				}
				return res;
			}
		}

		/// <summary>
		/// Gives the distance in rows from the nearer edge row; for example, y=15 gives 13, then
		/// 16−13=3.
		/// </summary>
		public static int normedFlip(int y) {
			int ny=y-2;
			if (ny>8) ny=16-ny;
			return ny;
		}

		public int normedTop(int y) {
			int ny=y-2;
			if (sideToMove>0) ny=16-ny; 
			return ny;
		}

		public int normedTop(int y,int side) {
			int ny=y-2;
			if (side>0) ny=16-ny; 
			return ny;
		}

		public void init(string positionString) {
			board=new int[Width,Height];
			sideToMove=1; valHu=valCo=0;
			for (int y=0;y<Height;y++) {
				for (int x=0;x<Width;x++) {
					board[y,x]=Board.InvalidValue;
				}
				if (y>=2 && y<=Height-2) {
					int flipY=Board.normedFlip(y);
					int minX=midX-flipY;
					int initVal=0;
					if (y<6) initVal=-1;
					if (y>14) initVal=1;
					for (int x=minX;x<minX+2*flipY+1;x+=2) {
						board[y,x]=initVal;
					}	
				}
			}
		}

		public void notify(alphabeta.NotificationTypeEnum ne,params object[] args) {
		}
	
		/// <summary>
		/// The side is flipped back first because moveDo flipped it last. The same progress is then
		/// subtracted.
		/// </summary>
		public void moveUndo(alphabeta.Move move) {
			sideToMove=-sideToMove;
			Move m=(Move)move;
			int deltaVal=m.to.Y-m.from.Y;
			deltaVal*=sideToMove;
			if (sideToMove>0) valHu+=deltaVal;
			else valCo+=deltaVal;
			board[m.from.Y,m.from.X]=sideToMove;
			board[m.to.Y,m.to.X]=0;
		}

		public void moveDo(alphabeta.Move move) {
			Move m=(Move)move;
			board[m.from.Y,m.from.X]=0;
			board[m.to.Y,m.to.X]=sideToMove;
			int deltaVal=m.from.Y-m.to.Y;
			deltaVal*=sideToMove;
			if (sideToMove>0) valHu+=deltaVal;
			else valCo+=deltaVal;
			sideToMove=-sideToMove;
		}

		int albhed.IBoardUI.Width {
			get { return 3; }
		}

		int albhed.IBoardUI.Height {
			get { return 4; }
		}

		public bool GameHasEnded {
			get {
				return valCo==Board.DestVal || valHu==Board.DestVal;
			}
		}

		public int SideToMove {
			get {
				return sideToMove;
			}
		}
	}
}
