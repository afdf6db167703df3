/*
 * Draws the board and turns clicks and arrow keys into moves so a human can drop balls and let the
 * computer reply. Each paint fills every cell itself instead of erasing the background, so a
 * cursor-only repaint (fDrawOnlyTop) can redraw just the top row. makeMove places the player's
 * ball through the game, repaints before the search starts, then runs the computer's move.
 */
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;

namespace c4 {
	/// <summary>
	/// Summary description for GamePanel.
	/// </summary>
	public class GamePanel : albhed.GamePanel {
		/// <summary>
		/// Index 0 draws side -1 and index 1 side 1, via (value+1)/2; index 1 also marks the
		/// cursor.
		/// </summary>
		Image[] ballImages = new Image[2];
		int rand = 0;
		int cursorCol = 0;
		
		public GamePanel():base() {
			Assembly ass = Assembly.GetExecutingAssembly();
			for(int i = 0; i < 2; i++) {
				Stream istr = ass.GetManifestResourceStream("c4.res." + i + ".bmp");
				ballImages[i] = new Bitmap(istr);
			}
			
			Paint += new PaintEventHandler(GamePanel_Paint);
			MouseDown += new MouseEventHandler(GamePanel_MouseDown);
			BackColor = Color.LightYellow;
			KeyDown += new KeyEventHandler(GamePanel_KeyDown);
		}
		
		/// <summary>
		/// Cell size is the smaller of the column width and the height split over Height+1 rows,
		/// the extra row holding the cursor. Example: a 700x560 client area gives min(100, 80) =
		/// 80.
		/// </summary>
		int FieldWidth {
			get {
				int w = (ClientSize.Width - 2 * rand) / Board.Width;
				int h = (ClientSize.Height - 2 * rand) / (Board.Height + 1);
				if (h < w) w = h;
				return w; 
			}
		}

		// this is used to suppress the erasing of the background if only the cursor has to 
		// drawn new:
		private bool fDrawOnlyTop = false;

		private void GamePanel_Paint(object sender, PaintEventArgs e) {
			Board board = (Board)albhed.App.Board;
			int w = FieldWidth;
			
			Brush bckgrndBrush = new SolidBrush(BackColor);
			
			for(int i = 0; i < Board.Width; i++) {
				Rectangle r = new Rectangle(rand + i * w, 0, w + 1, w);

				e.Graphics.FillRectangle(bckgrndBrush, r);	
				// The cursor ball is shrunk by a sixth of the cell on each side, at least 2
				// pixels.
				int offset = r.Width / 6;
				if (offset < 2)
					offset = 2;
				offset = -offset;
				r.Inflate(offset, offset);
				if (cursorCol == i)
					melsatix.drawing.GraphicsHelper.drawImageTransparent(e.Graphics, ballImages[1], Color.White, r);

				if (!fDrawOnlyTop) {			
					for(int j = 0; j < Board.Height; j++) {
						r = new Rectangle(rand + i * w, (j + 1) * w, w, w);
					
						int wert = board.board[i, j];
					
						e.Graphics.FillRectangle(bckgrndBrush, r);	
						e.Graphics.DrawRectangle(Pens.Black, r);
					
						if (wert != 0) {
							wert = (wert + 1) / 2;
							melsatix.drawing.GraphicsHelper.drawImageTransparent(e.Graphics, ballImages[wert], Color.White, r);
						}
					
						e.Graphics.DrawRectangle(Pens.Black, r);
					}
				}
			}
			
			bckgrndBrush.Dispose();
			if (melsatix.ui.UIApp.LicInfo.IsEnough == true)
				melsatix.lic.LicenseInfo.drawRegReminder(e.Graphics, ClientRectangle, Color.Red);

			// Reset so the next ordinary paint redraws the whole grid.
			fDrawOnlyTop = false;
		}

		/// <summary>
		/// Drops the player's ball in column x, returning early on a full column or a move the game
		/// rejects, then lets the computer reply unless the game is over.
		/// </summary>
		private void makeMove(int x) {
			// find Y:
			Board board = (Board)albhed.App.Board;
			int y = board.findY(x);
			if (y < 0) return;
			Move m = new Move();
			m.x = (short)x;
			cursorCol = x;
			m.y = (short)y;
			if (!albhed.App.Game.checkAndMakeMove(m)) return;
			albhed.App.Form.HasChanged = true;

			albhed.App.Form.Info = loc.L.format("Thinking...§de:Denke nach...");

			// Repaint and pump events now so the player's ball and the status text show before the
			// computer search blocks the thread.
			Invalidate();
			Update();
			Application.DoEvents();
			if (albhed.App.Game.HasEnded) {
				showResult();
				return;
			}
			
			albhed.App.Game.computeAndMakeMove();
			Invalidate();
			Update();
			albhed.App.Form.Info = loc.L.format("Your move!§de:Ihr Zug!");
			if (albhed.App.Game.HasEnded) 
				showResult();
		}
		
		private void GamePanel_MouseDown(object sender, MouseEventArgs e) {
			if (albhed.App.Game.HasEnded) return;
			
			// Column under the mouse from the cell size; clicks right of the board are dropped.
			int x = (e.X - rand) / FieldWidth;
			if (x < 0 || x >= Board.Width) return;

			makeMove(x);
		}

		/// <summary>
		/// Leaving this empty lets invalidateOnlyTop repaint the cursor row without wiping the
		/// balls, since Paint fills each cell itself.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			// suppress the erasing
		}
		public void invalidateOnlyTop() {
			fDrawOnlyTop = true;
			Invalidate();
		}

		private void GamePanel_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == Keys.Right) {
				// Arrow keys move the cursor, wrapping around at both edges.
				cursorCol++;
				if (cursorCol >= Board.Width) 
					cursorCol = 0;
				invalidateOnlyTop();
			}
			if (e.KeyCode == Keys.Left) {
				cursorCol--;
				if (cursorCol < 0) 
					cursorCol = Board.Width - 1;
				invalidateOnlyTop();
			}

			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Down) {
				if (!albhed.App.Game.HasEnded) {
					makeMove(cursorCol);
					Invalidate();
				}
			}
		}

	}
}
