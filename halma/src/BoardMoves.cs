using System.Drawing;

namespace halma {

	/// <summary>
	/// The part of the board that finds the moves of a piece and judges a position.
	/// </summary>
	public partial class Board {

		/// <summary>
		/// Puts every step to an empty neighbour and every hole reached by a jump or a chain of
		/// jumps into moves from mCurIdx on, each once.
		/// </summary>
		private void findMovesFrom(int x,int y) {
			int start=mCurIdx;
			Point from=new Point(x,y);
			for (int i=0;i<ofsX.Length;i++) {
				if (board[y+ofsY[i],x+ofsX[i]]==EmptyValue) {
					addMove(from,new Point(x+ofsX[i],y+ofsY[i]),start);
				}
			}
			// tempDest grows while it is read: every hole reached is a start for further jumps.
			int count=fillNewHüpfis(0,0,x,y);
			for (int k=0;k<count;k++) {
				count+=fillNewHüpfis(count,count,tempDest[k].X,tempDest[k].Y);
			}
			for (int k=0;k<count;k++) {
				addMove(from,tempDest[k],start);
			}
		}

		/// <summary>
		/// The move's wert is the number of rows it gains toward the far tip, as moveDo counts it.
		/// </summary>
		private void addMove(Point from,Point to,int start) {
			Move m=moves[mCurIdx];
			m.from=from;
			m.to=to;
			if (existsMove(m,start,mCurIdx)) return;
			m.wert=(short)((from.Y-to.Y)*sideToMove);
			mCurIdx++;
		}

		/// <summary>
		/// The progress difference from the view of the side to move; a side that has reached
		/// DestVal has won.
		/// </summary>
		public int evalPosition(int alpha,int beta) {
			int val=valHu-valCo;
			if (valHu==Board.DestVal) val=App.Game.EParams.WinValue;
			else if (valCo==Board.DestVal) val=-App.Game.EParams.WinValue;
			return val*sideToMove;
		}
	}
}
