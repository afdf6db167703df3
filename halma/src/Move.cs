/*
 * A move between two cells. Two moves are equal when both points match, and ToString writes
 * "fx,fy;tx,ty", for example "10,16;9,15".
 */
namespace halma {
	public class Move: alphabeta.Move {
		
		internal System.Drawing.Point from,to;

		public override bool Equals(object obj) {
			Move m2=obj as Move;
			if (m2==null) return false;
			if (from!=m2.from) return false;
			if (to!=m2.to) return false;
			return true;
		}

		public override string ToString() {
			string s="{0},{1}";
			string f=string.Format(s,from.X,from.Y);
			string t=string.Format(s,to.X,to.Y);
			return f+";"+t;
		}
	
	}
}
