/*
 * Creates the game with one board for the computer's search and one for the shown position;
 * moveFromString parses the "x,y" text that Move.ToString writes.
 */
using System;
using albhed;
using alphabeta;

namespace c4 {
	/// <summary>
	/// Summary description for Game. 
	/// </summary>
	public class Game : ABGame {
		public Game():base() {
			ComputerBoard = new Board();
			RealBoard = new Board();
			EParams.PVCount = 2;
			EParams.BestMoveTolerance = 2;
			MinDepth = 1;
		}
		public override alphabeta.Move moveFromString(string s) {
			Move m = new Move();
			string[] ar = s.Split(',');
			m.x = Convert.ToInt16(ar[0]); m.y = Convert.ToInt16(ar[1]);
			return m;
		}
	}
}
