using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using ceapi = melsatix.ce.CeAPI;

namespace melsatix.drawing {

	// GraphicsHelper
	//
	public class GraphicsHelper {

		public static Image createBallImage(int sz, Color c0, Color c1) {
			Size sz1 = new Size(sz, sz);
			return createBallImage(sz1, c0, c1);
		}

		public static Image createBallImage(int sz, Color c0, Color c1, Color backCol) {
			Size sz1 = new Size(sz, sz);
			return createBallImage(sz1, c0, c1, backCol);
		}

		// lin
		//
		private static int lin(int a, int b, int tp) {
			// Integer interpolation from a to b where tp is a percent 0..100: lin(0, 200, 25) is
			// 50.
			int n = (b-a)*tp;
			int k = (100*a+n)/100;
			return k;
		}

		// createBallImage
		//
		public static Image createBallImage(Size sz, Color c0, Color c1) {
			return createBallImage(sz, c0, c1, Color.White);
		}

		public static Image createBallImage(Size sz, Color c0, Color c1, Color backCol) {
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			Brush br = new SolidBrush(backCol);
			gr.FillRectangle(br, 0, 0, sz.Width, sz.Height);
			br.Dispose();
			int diam = Math.Max(sz.Width, sz.Height);
			// Draws concentric ellipses from the outside inward, shrinking by 2 each step; tp runs
			// from 100 at the rim down to 0.
			for (int k = diam; k >= 0; k -= 2) {
				int tp = k*100/diam;
				
				int g = lin(c0.G, c1.G, tp);
				int r = lin(c0.R, c1.R, tp);
				int b = lin(c0.B, c1.B, tp);
				Color cc = Color.FromArgb(r, g, b);

				br = new SolidBrush(cc);
				// Each ellipse is centered: an offset of (100-tp)/200 of the size on each side
				// leaves tp percent of the width.
				gr.FillEllipse(br, sz.Width*(100-tp)/200, sz.Height*(100-tp)/200,
					sz.Width*tp/100, sz.Height*tp/100);
				br.Dispose();
			}
			gr.Dispose();
			return bm;
		}
		// scaleColor
		static Color scaleColor(Color c0, Color c1, int perc) {
			int r = c0.R + (c1.R - c0.R)*perc/100;
			int g = c0.G + (c1.G - c0.G)*perc/100;
			int b = c0.B + (c1.B - c0.B)*perc/100;
			return Color.FromArgb(r, g, b);
		}

		public static Image createShadedRect(Size sz, Color c0, int border) {
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			Brush br = new SolidBrush(c0);

			gr.FillRectangle(br, 0, 0, sz.Width, sz.Height);
			br.Dispose();
			for (int k = 0; k < border; k++) {
				int x0 = k;
				int x1 = sz.Width - k - 1;
				int y0 = k;
				// y1 is the bottom edge for every ring, so the left and right lines always reach
				// the bottom.
				int y1 = sz.Height - 1;
				// Top and left lines fade from white toward c0 as k grows; bottom and right lines
				// fade from black, giving a raised look.
				Color cc = scaleColor(Color.White, c0, k*100/border);
				Pen pn = new Pen(cc);
				gr.DrawLine(pn, x0, y0, x1, y0);
				gr.DrawLine(pn, x0, y0, x0, y1);
				pn.Dispose();
				cc = scaleColor(Color.Black, c0, k*100/border);
				pn = new Pen(cc);
				gr.DrawLine(pn, x0, y1, x1, y1);
				gr.DrawLine(pn, x1, y0, x1, y1);
				pn.Dispose();
			}
			gr.Dispose();
			return bm;
		}


		// createEllipse
		//
		public static Image createEllipse(Size sz, Color c0, Color c1) {
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			
			gr.FillRectangle(Brushes.White, 0, 0, sz.Width, sz.Height);
			int diam = Math.Max(sz.Width, sz.Height);
			double ksig = 0.5;
			for (int k = diam; k >= 0; k--) {
				double di = (double)k/(double)diam;
				// The inner half of the diameter gets color c0 flat; the gradient to c1 covers
				// only the outer half.
				if ( di <= ksig) {
					di = 0;
				}
				else {
					di = (di-ksig)/(1-ksig);
				}
				int tp = (int)(di*100);
				
				int g = lin(c0.G, c1.G, tp);
				int r = lin(c0.R, c1.R, tp);
				int b = lin(c0.B, c1.B, tp);
				Color cc = Color.FromArgb(r, g, b);

				int dw = sz.Width*k/diam;
				int dh = sz.Height*k/diam;
				Brush br = new SolidBrush(cc);
				gr.FillEllipse(br, (sz.Width - dw)/2, (sz.Height - dh)/2, dw, dh);
				br.Dispose();
				// Once tp reaches 0 the remaining inner ellipses would all be c0, already painted,
				// so the loop stops.
				if ( tp == 0) break;
			}
			gr.Dispose();
			return bm;
		}
		// drawImageTransparent
		public static void drawImageTransparent(Graphics gr, Image img, Color tc, int x, int y) {
			System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
			ia.SetColorKey(tc, tc);
			Rectangle r = new Rectangle(x, y, img.Width, img.Height);
			gr.DrawImage(img, r, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
		}
		// drawImageTransparent
		public static void drawImageTransparent(Graphics gr, Image img, Color tc, Rectangle dstRect) {
			System.Drawing.Imaging.ImageAttributes ia = new System.Drawing.Imaging.ImageAttributes();
			ia.SetColorKey(tc, tc);
			gr.DrawImage(img, dstRect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, ia);
		}

		// drawStringCentered
		//
		public static void drawStringCentered(Graphics gr, string str, Rectangle r, Font font, Brush br) {
			SizeF sz = gr.MeasureString(str, font);
			float x = r.X + (r.Width - sz.Width)/2f;
			float y = r.Y + (r.Height - sz.Height)/2f;
			gr.DrawString(str, font, br, x, y);
		}

		// drawStringRightAdjusted
		//
		public static void drawStringRightAdjusted(Graphics gr, string str, float xRight, float yTop, Font font, Brush br) {
			SizeF sz = gr.MeasureString(str, font);
			xRight -= sz.Width;
			gr.DrawString(str, font, br, xRight, yTop);
		}

		// drawStringWithoutSpace
		//
		public static void drawStringWithoutSpace(Graphics gr, string str, Font mFont, Brush br, float x, float y) {
			gr.DrawString(str, mFont, br, x, y);
		}

		// prepareGraphics
		//
		public static void prepareGraphics(Graphics gr, int ofsY) {
		}

		// drawFocusRect
		//
		public static void drawFocusRect(Rectangle r, Control f) {
			r = f.RectangleToScreen(r);
			// A zero window handle makes GetDC return the screen DC, so the rectangle must be in
			// screen coordinates.
			IntPtr hWnd = IntPtr.Zero;	// Whole Screen
			IntPtr hdc = melsatix.ce.CeAPI.GetDC(hWnd);
			melsatix.ce.CeAPI.DrawFocusRect(hdc, r);
			melsatix.ce.CeAPI.ReleaseDC(hWnd, hdc);
		}

		// createRectangleFromTwoPoints
		// 
		// Return minimal containing rectangle of two points.
		public static Rectangle createRectangleFromTwoPoints(Point p0, Point p1) {
			int dx = Math.Abs(p0.X-p1.X);
			int dy = Math.Abs(p0.Y-p1.Y);
			int x1 = Math.Min(p0.X, p1.X);
			int y1 = Math.Min(p0.Y, p1.Y);
			System.Drawing.Rectangle r = new Rectangle(x1,y1, dx, dy);
			return r;
		}

		// FaktorMmToScreen
		//
		// Convert millimeters to screens dots
		//
		public static float FaktorMmToScreen {
			get {
				IntPtr hWnd = IntPtr.Zero;	// Whole Screen
				IntPtr hdc = ceapi.GetDC(IntPtr.Zero);
				float k = ceapi.GetDeviceCaps(hdc, 88);	// LOGPIXELSX
				ceapi.ReleaseDC (hWnd, hdc);
				// LOGPIXELSX is dots per inch; dividing by 25.4 gives dots per millimeter, for
				// example 96 dpi is about 3.78.
				k = k/25.4f;
				return k;
			}
		}
	}

	// Rect
	//
	internal struct Rect {
		bool isNotEmpty;
		double minX, minY, maxX, maxY;

		// IsEmpty
		//
		public bool IsEmpty {
			get { return !isNotEmpty; }
			set { isNotEmpty = !value; }
		}

		// intersectsWith
		//
		public bool intersectsWith(Rect rt) {
			if ( this.IsEmpty || rt.IsEmpty ) return false;
			// Touching edges count as intersecting because the comparisons are strict.
			if ( this.minX > rt.maxX ) return false;
			if ( rt.minX > this.maxX ) return false;
			if ( this.minY > rt.maxY ) return false;
			if ( rt.minY > this.maxY ) return false;
			return true;
		}

		// init
		//
		public void init(double minX, double minY, double maxX, double maxY) {
			// Min and max are sorted so reversed corners still form a valid rectangle.
			this.minX = Math.Min(minX, maxX);
			this.minY = Math.Min(minY, maxY);
			this.maxX = Math.Max(minX, maxX);
			this.maxY = Math.Max(minY, maxY);
			this.IsEmpty = false;
		}

		// implicit conversion
		//
		public static implicit operator Rect(RectangleF rf) {
			Rect r = new Rect();
			r.init(rf.Left, rf.Top, rf.Right, rf.Bottom);
			return r;
		}
	}

	//------------------
	//
	// OffscreenGraphics
	//
	public class OffscreenGraphics {

		private Bitmap	bm;
		private Rect clip;
		private Graphics extGraphics;
		
		//inits the instance of GDI+ Offscreen-rendering
	
		public void init(Control parent, Graphics gr) {

			this.clip.IsEmpty = true;
			this.extGraphics	= gr;
			
			// The bitmap is only reallocated when the parent grows, so a shrinking parent reuses
			// the larger bitmap.
			if ( bm == null || bm.Width < parent.Width || bm.Height < parent.Height) {
				bm = new Bitmap(parent.Width, parent.Height);
				if ( gr != null ) {
					gr.Dispose();
				}
				gr = Graphics.FromImage(bm);
			}
		}


		//finishes the session
		public void finish()
		{
			if (this.clip.IsEmpty) return;
			if (!this.clip.intersectsWith(extGraphics.ClipBounds))
			{
			}
		}
	}

	//------------------
	//
	// Animation
	//
	public class Animation {
		public Control Control;
		public Image	Image;
		public Point []Path;

		Timer timer;
		public void start() {
			if ( timer != null ) return ;
			timer = new Timer();
			timer.Interval	= 100;
			timer.Tick		+= new EventHandler(timer_Tick);
			timer.Enabled	= true;
		}

		public void stop() {
			if ( timer == null ) return ;
			timer.Enabled = false;
			timer.Tick		-= new EventHandler(timer_Tick);
			timer.Dispose();
			timer			= null;
		}

		private void timer_Tick(object sender, EventArgs e) {

		}
	}

}
