/*
 * Sets up the search with separate boards for the computer and the real game. It parses moves in
 * the "x,y;x,y" form written by Move.ToString, and a string without ';' or with non-numbers
 * throws.
 */
using System;
using System.Drawing;
using alphabeta;

namespace halma {
	public class Game:alphabeta.ABGame {
		

		public Game() {
			ComputerBoard=new Board();
			RealBoard=new Board();
			EParams.WinValue=10000;
			MinDepth=1;
		}

		private Point s2p(string s) {
			string[] sa=s.Split(new char[] {','});
			Point p=new Point(Convert.ToInt32(sa[0]),Convert.ToInt32(sa[1]));
			return p;
		}

		public override alphabeta.Move moveFromString(string s) {
			string[] sa=s.Split(new char[] {';'});
			Move m=new Move();
			m.from=s2p(sa[0]);
			m.to=s2p(sa[1]);
			return m;
		}

	}
}
