using System;
using alphabeta;

namespace othello {
  class Board : IBoard, albhed.IBoardUI {
    public const int width = 8;
    public const int height = 8;
    /// <summary>
    /// There is one 8x8 layer per search depth, and the layer at index depth holds the current
    /// position.
    /// </summary>
    internal sbyte[,,] board = new sbyte[width * height, height, width];
    internal int[,] pieces = new int[2, width * height];
    internal int[,] weightedVals = new int[2, width * height];
    internal int sideToMove;
    internal int depth;

    //Weights for different board positions. Only one quarter of the values needed
    static private sbyte[,] iweights = { 
                                { 20, 2, 10, 0 },
                                {  2, 1,  3, 2 },
                                { 10, 3,  6, 2 },
                                {  8, 2,  2, 2 }
                              };
    /// <summary>
    /// Full table mirrored from the top-left quarter of iweights on both axes, so all four corners
    /// get 20.
    /// </summary>
    static int[,] weights;
    static Board() {
      weights = new int[Board.width, Board.height];
      for (int y = 0; y < 4; y++) {
        for (int x = 0; x < 4; x++) {
          int val = iweights[y, x];
          weights[y, x] = val;
          weights[Board.height-1 - y, x] = val;
          weights[Board.height-1 - y, Board.width-1 - x] = val;
          weights[y, Board.width-1 - x] = val;
        }
      }

    }

    private int side2Index(int side) {
      // Maps side -1 to 0 and side 1 to 1, the first index of pieces and weightedVals.
      return (side + 1) >> 1;
    }    


    #region IBoard Members

    public int generateMoves(ref alphabeta.Move[] moves, int startIndex, bool fAll) {
      if (moves == null) {
        // The buffer is created only when the caller passes null; moves are written from
        // startIndex onward.
        moves = new Move[640];
        for (int i = 0; i < moves.Length; ++i)
          moves[i] = new Move();
      }
      int startMoveIdx = startIndex;
      for (int y = 0; y < Board.height; ++y) {
        for (int x = 0; x < Board.width; ++x) {
          int p = board[depth, y, x];
          if (p != 0) continue;
          // found ends the direction scan once a square is known to be legal, so each square is
          // added at most once.
          bool found = false;
          //Cast direction
          for(int dy=-1; dy <= 1 && !found; ++dy) {
            for (int dx = -1; dx <= 1 && !found; ++dx) {
              if ((dx == 0) && (dy == 0)) continue;
              // dist starts at -1 so it counts the opponent coins passed over; dist > 0 requires
              // at least one.
              int dist = -1;
              //Cast until own color found (and at least one coin cast through)
              int nx = x;
              int ny = y;
              while (true) {
                nx += dx;
                ny += dy;
                dist++;
                if (nx < 0 || nx >= Board.width || ny < 0 || ny >= Board.height)
                  break;
                int np = board[depth, ny, nx];
              //--- if field is free
                if (np == 0) {
                  break;
                }
                //--- if field is opponents color we continue casting in that direction
                if (np != sideToMove) {
                  continue;
                }
                //--- if we found our color in that direction we must check
                //    that at least one coin was casted through
                if (np == sideToMove && dist > 0) {
                  Move mv = moves[startIndex++] as Move; 
                  mv.x = x;
                  mv.y = y;
                  found = true;
                }
                break;
              }
            }
          }
        }
      }
      //Add the "pass move" if no other move was generated
      if (startIndex == startMoveIdx) {
        Move mv = moves[startIndex++] as Move;
        mv.x = -1;
        mv.y = -1;
      }
      return startIndex - startMoveIdx;
    }

    public int evalPosition(int alpha, int beta) {
      int idx = side2Index(sideToMove);
      int deltaWVal = weightedVals[idx, depth] - weightedVals[1-idx, depth];
      int deltaPieces = pieces[idx, depth] - pieces[1-idx, depth];
      // A game that has ended is decided by the coin count.
      if (GameHasEnded) {
        int win = App.Game.EParams.WinValue;
        return deltaPieces > 0 ? win : deltaPieces < 0 ? -win : 0;
      }
      // Scored from the view of sideToMove: each coin of difference weighs 6, plus the weight
      // difference.
      return deltaPieces * 6 + deltaWVal;
    }


    public void init(string positionString) {
      sideToMove = 1;
      depth = 0;
      //Clear the board
      for (int y = 0; y < height; ++y)
        for (int x = 0; x < width; ++x)
          board[0, y, x] = 0;
      // Start position has side 1 on one central diagonal and side -1 on the other.
      board[0, 3, 3] = 1;
      board[0, 4, 4] = 1;
      board[0, 3, 4] = -1;
      board[0, 4, 3] = -1;

      for (int i = 0; i < 2; ++i) {
        pieces[i, 0] = 2;
        // weights[3,3] is 6 for each centre square, so each side starts at 12.
        weightedVals[i, 0] = weights[3, 3] * 2;
      }

    }

    /// <summary>
    /// Ended when neither side can move: the board is full, a side has no coins left, or both
    /// sides could only pass.
    /// </summary>
    public bool GameHasEnded {
      get {
        int total = pieces[0, depth] + pieces[1, depth];
        if (total == width * height || pieces[0, depth] == 0 || pieces[1, depth] == 0) return true;
        return mustPass(sideToMove) && mustPass(-sideToMove);
      }
    }

    public void notify(alphabeta.NotificationTypeEnum ne, params object[] args) {
    }

    public void moveDo(alphabeta.Move move) {
      Move mv = move as Move;
      // A pass (-1,-1) only switches the side to move.
      if (mv.x >= 0 && mv.y >= 0) {
        copyBoard(depth, depth + 1);
        depth++;
        int me = side2Index(sideToMove);
        board[depth, mv.y, mv.x] = (sbyte)sideToMove;
        pieces[me, depth]++;
        weightedVals[me, depth] += weights[mv.y, mv.x];
        //Turn the opponents coins enclosed in each direction
        for (int dy = -1; dy <= 1; ++dy) {
          for (int dx = -1; dx <= 1; ++dx) {
            if ((dx == 0) && (dy == 0)) continue;
            int n = 0;
            int nx = mv.x + dx;
            int ny = mv.y + dy;
            while (nx >= 0 && nx < Board.width && ny >= 0 && ny < Board.height && board[depth, ny, nx] == -sideToMove) {
              nx += dx;
              ny += dy;
              n++;
            }
            if (n == 0 || nx < 0 || nx >= Board.width || ny < 0 || ny >= Board.height || board[depth, ny, nx] != sideToMove)
              continue;
            for (int i = 1; i <= n; i++) {
              int tx = mv.x + i * dx;
              int ty = mv.y + i * dy;
              board[depth, ty, tx] = (sbyte)sideToMove;
              weightedVals[me, depth] += weights[ty, tx];
              weightedVals[1-me, depth] -= weights[ty, tx];
            }
            pieces[me, depth] += n;
            pieces[1-me, depth] -= n;
          }
        }
      }
      sideToMove = -sideToMove;
    }

    private alphabeta.Move[] passCheckMoves;

    /// <summary>
    /// True when side has no square to move to, only the pass.
    /// </summary>
    private bool mustPass(int side) {
      int old = sideToMove;
      sideToMove = side;
      generateMoves(ref passCheckMoves, 0, true);
      sideToMove = old;
      return (passCheckMoves[0] as Move).x < 0;
    }

    public void moveUndo(alphabeta.Move move) {
      Move mv = move as Move;
      sideToMove = -sideToMove;
      // Only moves to a square step depth back; a pass only switches the side to move.
      if (mv.x >= 0 && mv.y >= 0) {
        depth--;
      }
    }

    public int SideToMove {
      get { return sideToMove; }
    }
    
    #endregion

    private unsafe void copyBoard(int fromIdx, int toIdx) {
      // Copies the 64 bytes as sixteen 32-bit words, which needs width*height to be a multiple of
      // 4.
      fixed (sbyte* pBoardFrom = &board[fromIdx, 0, 0], pBoardTo = &board[toIdx, 0, 0]) {
        Int32* pFrom = (Int32*)(pBoardFrom);
        Int32* pTo = (Int32*)(pBoardTo);
        for(int i=0; i < (width*height)/4; i++) {
          *(pTo++) = *(pFrom++);
        }
      }
      //Copy values for coins count and weighted values
      for(int i=0; i < 2; i++) {
         pieces[i, toIdx] = pieces[i, fromIdx];
         weightedVals[i, toIdx] = weightedVals[i, fromIdx];
      }
    }

    #region IBoardUI Members

    public int Width {
      get { return Board.width; }
    }

    public int Height {
      get { return Board.height; }
    }

    #endregion
  }
}
