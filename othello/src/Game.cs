/*
 * Creates two separate boards, sets the score that Board.evalPosition returns for a decided game,
 * and parses moves from text.
 */
using System;
using melsatix;
using alphabeta;

namespace othello {
  public class Game : ABGame {
    public Game() {
      ComputerBoard = new Board();
      RealBoard = new Board();
      EParams.WinValue = 10000;
      MinDepth = 1;
    }

    /// <summary>
    /// Parses the "x,y" form that Move.ToString writes. For example, "3,4" gives x=3, y=4, and
    /// "-1,-1" gives the pass.
    /// </summary>
    public override alphabeta.Move moveFromString(string s) {
      string[] parts = s.Split(new char[] { ',' });
      Move mv = new Move();
      mv.x = Convert.ToInt32(parts[0]);
      mv.y = Convert.ToInt32(parts[1]);
      return mv;
    }
  }
}
