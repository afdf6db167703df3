/*
 * Paints the grid and coins of the current board into an off-screen bitmap the size of the clip
 * rectangle, then copies that bitmap to the screen. A click becomes a move on the clicked square,
 * or a pass if that square is rejected. An accepted move hands control to moveLoop. MoreInfo
 * reports both coin counts.
 */
using alphabeta;
using albhed;
using melsatix;
using melsatix.drawing;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace othello {
  public class GamePanel : albhed.GamePanel {
    private Image[] ballImages = new Image[2];

    public GamePanel() {
      //Set up images
      for(int i=0; i < 2; ++i) {
        Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("othello.res." + i + ".bmp");
        ballImages[i] = new Bitmap(s);
      }
      this.Paint += new PaintEventHandler(GamePanel_Paint);
      this.MouseDown += new MouseEventHandler(GamePanel_MouseDown);
    }

    private Rectangle getBallRect(int ix, int iy) {
      // Integer division: a 405-pixel-wide panel gives 50-pixel cells, and the 5 leftover pixels
      // stay empty on the right.
      int w = Width / Board.width;
      int h = Height / Board.height;
      return new Rectangle(ix * w, iy * h, w, h);
    }

    private void GamePanel_Paint(object sender, PaintEventArgs e) {
      Graphics g = e.Graphics;

      Board b = App.Board as Board;
      if (b.board == null)
        return;
      Rectangle rClip = e.ClipRectangle;
      if (rClip.Width == 0 || rClip.Height == 0)
        return;

      //Create bitmap
      Bitmap bm = new Bitmap(rClip.Size.Width, rClip.Size.Height);
      // From here on, g draws into the bitmap, and e.Graphics is used only for the final copy.
      g = Graphics.FromImage(bm);
      g.Clear(BackColor);

      //Draw the coins
      for (int y = 0; y < Board.height; ++y) {
        for (int x = 0; x < Board.width; ++x) {
          Rectangle r = getBallRect(x, y);
          Rectangle r2 = r;
          // Shifting by the clip origin maps panel coordinates into the bitmap, whose top-left
          // corner is the clip's corner.
          r2.Offset(-rClip.X, -rClip.Y);
          int rw = r2.Width;
          int rh = r2.Height;
          // DrawRectangle covers width plus one pixel, so the last column and row shrink by one to
          // keep their right and bottom edges inside the panel.
          if (x == Board.width - 1) rw--;
          if (y == Board.height - 1) rh--;
          g.DrawRectangle(Pens.Gray, r2.X, r2.Y, rw, rh);
          int p = b.board[b.depth, y, x];
          if (p != 0) {
            r2.Inflate(-2, -2);
            // Side 1 gives (1+1)>>1 = 1, so image 0; side -1 gives 0, so image 1.
            Image im = ballImages[1-((p+1)>>1)];
            GraphicsHelper.drawImageTransparent(g, im,  Color.FromArgb(252,254,252),r2);
          }
        }
      }

      e.Graphics.DrawImage(bm, rClip, new Rectangle(0,0, rClip.Width,rClip.Height), GraphicsUnit.Pixel);

      // Both the bitmap and its Graphics are created here, so both are disposed here; e.Graphics
      // stays with the event.
      bm.Dispose();
      g.Dispose();
      drawRegreminder(e.Graphics);
    }

    private void GamePanel_MouseDown(object sender, MouseEventArgs e) {
      // For example, e.X=130 on a 400-pixel-wide panel gives 130*8/400 = 2, the third column.
      int x = (e.X * Board.width) / Width;
      int y = (e.Y * Board.height) / Height;
      Move mv = new Move();
      mv.x = x;
      mv.y = y;
      // A rejected square falls back to a pass; if the pass is also rejected, the click does
      // nothing.
      if (!App.Game.checkAndMakeMove(mv)) {
        mv.x = -1;
        mv.y = -1;

        if (!App.Game.checkAndMakeMove(mv))
          return;
      }
      moveLoop();
    }

    public override string MoreInfo {
      get {
        Board b = App.Board as Board;
        if (b.board == null)
          return "";

        // Side 1 maps to index 1, so "You" counts side 1's coins at the current depth.
        return loc.L.format("You: {0} Me: {1}§de: Sie: {0} Ich: {1}", b.pieces[1, b.depth], b.pieces[0, b.depth]);
      }
    }

    /// <summary>
    /// Left empty because Paint fills the whole clip from the bitmap, background included.
    /// </summary>
    protected override void OnPaintBackground(PaintEventArgs e) {
    }
  }
}
