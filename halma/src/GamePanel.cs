/*
 * Draws the board and turns mouse clicks into human moves. Paint renders each playable cell in the
 * clip area into an off-screen bitmap, using images scaled to the cell size and cached until a
 * resize clears them. A click on a human piece selects it. A later click on an empty cell builds a
 * Move from the selection, and once the game accepts it, the selection is cleared and moveLoop
 * runs.
 */
namespace halma {

	public class GamePanel: albhed.GamePanel {
		private const float faktor=0.85f;

		private System.Drawing.Image[] ballImagesOrg = new System.Drawing.Image[2];
		private System.Drawing.Image[] ballImages = new System.Drawing.Image[2];
		private System.Drawing.Image bgEmptyOrg;
		private System.Drawing.Image bgHouseOrg;
		private System.Drawing.Image bgEmpty;
		private System.Drawing.Image bgHouse;


		private System.Drawing.Point selXY;

		public GamePanel() {
			System.IO.Stream imgStream;
			for (int i=0;i<2;i++) { 
        		imgStream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("halma.res."+i+".bmp");
        		ballImagesOrg[i] = new System.Drawing.Bitmap(imgStream);
			}
			imgStream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("halma.res.bg1.bmp");
			bgEmptyOrg=new System.Drawing.Bitmap(imgStream);
			imgStream=System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("halma.res.bg2.bmp");
			bgHouseOrg=new System.Drawing.Bitmap(imgStream);

			this.Paint+=new System.Windows.Forms.PaintEventHandler(this.GamePanel_Paint);
			this.MouseDown+=new System.Windows.Forms.MouseEventHandler(this.GamePanel_MouseDown);
			selXY=System.Drawing.Point.Empty;
			this.Resize+=new System.EventHandler(this.GamePanel_Resize);
		}

		/// <summary>
		/// This is the horizontal unit per x index. Row neighbours are two units apart, so 1.7-unit
		/// balls leave a 0.3-unit gap.
		/// </summary>
		float dx {
			get {
				return Width/18f*faktor*1.1f;
			}
		}

		/// <summary>
		/// This is the vertical unit per row, scaled by the hex height factor √3/2.
		/// </summary>
		float dy {
			get {
				return Height/(18f*Board.HeightFactor)*faktor;
			}
		}

		float x0 {
			get {
				return -dx/2f;
			}
		}

		float y0 {
			get {
				return dy/2f;
			}
		}

		/// <summary>
		/// Returns the bounding square of cell (ix,iy): the left edge is at (ix−1.5)·dx and the top
		/// at (iy−1.5)·dy, so the top row y=2 starts half a row down.
		/// </summary>
		System.Drawing.Rectangle getBallRect(int ix,int iy) {
			float x=x0+(ix-1)*dx;
			float diameter=1.7f*dx;
			float y=y0+(iy-2)*dy;
			System.Drawing.Rectangle rect=new System.Drawing.Rectangle((int)x,(int)y,(int)diameter,(int)diameter);
			return rect;			
		}

		System.Drawing.Image resizeImage(System.Drawing.Image org, System.Drawing.Size newSize) {
			System.Drawing.Bitmap b2=new System.Drawing.Bitmap(newSize.Width,newSize.Height);
			System.Drawing.Graphics g2=System.Drawing.Graphics.FromImage(b2);
			g2.DrawImage(org,new System.Drawing.Rectangle(0,0,newSize.Width,newSize.Height),
				new System.Drawing.Rectangle(0,0,org.Width,org.Height),
				System.Drawing.GraphicsUnit.Pixel);
			g2.Dispose();
			return b2;
		}

		void GamePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			System.Drawing.Graphics g=e.Graphics;
			Board b=App.Board as Board;
			if (b.board==null) return;

			System.Drawing.Rectangle cr=e.ClipRectangle;
			// An empty clip has nothing to draw and cannot back a bitmap.
			if (cr.Width==0 || cr.Height==0) return;
			
			// Drawing goes to a bitmap the size of the clip, so each rectangle is shifted by the
			// clip origin, and the result is copied out in one step.
			System.Drawing.Bitmap bmp=new System.Drawing.Bitmap(cr.Size.Width,cr.Size.Height);
			g=System.Drawing.Graphics.FromImage(bmp);
			g.Clear(BackColor);
		
			for (int y=2;y<19;y++) {
				for (int x=2;x<19;x++) {
					int val=b.board[y,x];
					if (val!=Board.InvalidValue) {
						System.Drawing.Rectangle ballRect=getBallRect(x,y);
						System.Drawing.Rectangle rect=ballRect;
						if (ballRect.IntersectsWith(cr)) {
							// The red disc of the selected cell is drawn first, so the ball or
							// cell image lands on top of it.
							if (x==this.selXY.X && y==this.selXY.Y) {
								rect=ballRect;
								rect.Offset(-cr.X,-cr.Y);
								g.FillEllipse(System.Drawing.Brushes.Red,rect);
							}
							if (val==Board.EmptyValue) {
								rect=ballRect;
								// The scaled images are cached at the first size drawn and reused
								// until the panel is resized.
								if (bgEmpty==null) {
									bgEmpty=resizeImage(bgEmptyOrg,rect.Size);
								}
								System.Drawing.Image bgI=bgEmpty;
								int flipY=Board.normedFlip(y);
								// A normedFlip value below HomeTop marks rows 2–5 and 15–18, the
								// two home triangles, which get the house image.
								if (flipY<Board.HomeTop) {
									if (bgHouse==null) {
										bgHouse=resizeImage(bgHouseOrg,rect.Size);
									}
									bgI=bgHouse;
								}
								rect.Offset(-cr.X,-cr.Y);
								melsatix.drawing.GraphicsHelper.drawImageTransparent(g,bgI,System.Drawing.Color.FromArgb(252,254,252),rect);
							} else {
								rect=ballRect;
								rect.X+=1; rect.Y+=1;
								// Maps -1 (computer) to image 0 and 1 (human) to image 1.
								int playerIdx=(val+1)/2;
								if (ballImages[0]==null) {
									for (int i=0;i<2;i++) { 
										ballImages[i] = resizeImage(ballImagesOrg[i],rect.Size);
									}
								}
								rect.Offset(-cr.X,-cr.Y);
								melsatix.drawing.GraphicsHelper.drawImageTransparent(g,ballImages[playerIdx],System.Drawing.Color.White,rect);
							}
						}
					}
				}
			}

			e.Graphics.DrawImage(bmp,cr,new System.Drawing.Rectangle(0,0,cr.Width,cr.Height),System.Drawing.GraphicsUnit.Pixel);
			bmp.Dispose();
			g.Dispose();
			drawRegreminder(e.Graphics);
		}

		/// <summary>
		/// Returns the first playable cell whose square holds (x,y), scanning column by column. A
		/// miss yields Point.Empty, that is (0,0), an invalid cell that makeMove rejects as not
		/// empty.
		/// </summary>
		System.Drawing.Point getClickedPoint(int x,int y) {
			Board b=App.Board as Board;
			if (b.board==null) return System.Drawing.Point.Empty;

			for (int ix=2;ix<19;ix++) {
				for (int iy=2;iy<19;iy++) {
					int val=b.board[iy,ix];
					if (val!=Board.InvalidValue) {
						System.Drawing.Rectangle ballRect=getBallRect(ix,iy);
						if (ballRect.Left<=x && ballRect.Right>=x && ballRect.Top<=y && ballRect.Bottom>=y) {
							return new System.Drawing.Point(ix,iy);
						}
					}
				}
			}
			return System.Drawing.Point.Empty;
		}

		/// <summary>
		/// Only a move of a human piece to an empty cell is offered. If checkAndMakeMove refuses
		/// it, the selection stays.
		/// </summary>
		void makeMove(System.Drawing.Point to) {
			Board b=App.Board as Board;
			if (b.board[to.Y,to.X]!=Board.EmptyValue) return;
			if (b.board[selXY.Y,selXY.X]!=1) return;

			Move m=new halma.Move();
			m.from=selXY;
			m.to=to;
			if (!App.Game.checkAndMakeMove(m)) return;
			
			selXY=System.Drawing.Point.Empty;
			moveLoop();
		}

		void GamePanel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			// The old selection is invalidated first so its red disc is erased.
			if (!selXY.IsEmpty) {
				Invalidate(getBallRect(selXY.X,selXY.Y));
			}
			System.Drawing.Point clicked=getClickedPoint(e.X,e.Y);
			Board b=App.Board as Board;
			// A click on another human piece moves the selection; any other click while a
			// selection exists tries a move.
			if (b.board[clicked.Y,clicked.X]==1) {
				selXY=clicked;
				Invalidate(getBallRect(clicked.X,clicked.Y));
				return;
			}
			if (!selXY.IsEmpty) {
				makeMove(clicked);
			}
		}

		public override string MoreInfo {
			get { 
				Board b=App.Board as Board;
				// Shows integer percentages of DestVal; for example, valHu=30 shows 30·100/120=25.
				return loc.L.format("Progress You: {0}% I: {1}%§de:Fortschritt Sie: {0}% Ich: {1}%",b.valHu*100/Board.DestVal,b.valCo*100/Board.DestVal);	
			}
		}
	
		void GamePanel_Resize(object sender, System.EventArgs e) {
			// The scaled images are made again from the originals at the next paint.
			ballImages[0]=null;
			bgEmpty=null;
			bgHouse=null;
		}

		/// <summary>
		/// Left empty because Paint clears and fills the clip itself from the off-screen bitmap.
		/// </summary>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent) {
		}

	
	}
}
