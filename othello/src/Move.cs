/*
 * A move is one square, and x=-1, y=-1 is the pass. Equals compares coordinates, and ToString
 * writes the form Game.moveFromString parses.
 */
using alphabeta;

namespace othello {
  class Move : alphabeta.Move {
    internal int x;
    internal int y;

    public override bool Equals(object obj) {
      Move mv = obj as Move;
      if (mv == null) return false;
      return mv.x == x && mv.y == y;
    }

    public override string ToString() {
      return x + "," + y;
    }
  }
}
