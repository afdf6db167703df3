/*
 * Static drawing helpers. Some paint radial gradients or bevelled rectangles into new bitmaps.
 * Others draw an image with one colour keyed out, place a string inside a rectangle or against a
 * right edge, or convert between millimetres and screen pixels through CeAPI device calls. Each
 * method creates and disposes its own Graphics and brushes, and the bitmap it returns belongs to
 * the caller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using melsatix.ce;

namespace melsatix.drawing
{
	/// <summary>
	/// Summary for GraphicsHelper.
	/// </summary>
	public class GraphicsHelper
	{
		public static Image createBallImage(int sz, Color c0, Color c1)
		{
			Size s = new Size(sz,sz);
			return createBallImage(s,c0,c1);
		}

		public static Image createBallImage(int sz, Color c0, Color c1, Color backCol)
		{
			Size s = new Size(sz,sz);
			return createBallImage(s,c0,c1,backCol);
		}

		/// <summary>
		/// Integer blend from a to b, where tp is a percentage from 0 to 100. For example, lin(0,
		/// 200, 50) gives (0 + 10000) / 100 = 100.
		/// </summary>
		static int lin(int a, int b, int tp) {
			int delta = (b-a)*tp;
			int lin = 100*a + delta;
			return lin/100;
		}
		
		public static Image createBallImage(Size sz, Color c0, Color c1)
		{
			return createBallImage(sz,c0,c1,Color.White);
		}

		/// <summary>
		/// Draws concentric ellipses from largest to smallest, each painted over the last. The
		/// outer rim ends up c1 and the centre c0, on a backCol background.
		/// </summary>
		public static Image createBallImage(Size sz, Color c0, Color c1, Color backCol)
		{
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			Brush brush = new SolidBrush(backCol);
			gr.FillRectangle(brush, 0,0,sz.Width, sz.Height);
			brush.Dispose();
			int max = Math.Max(sz.Width, sz.Height);
			// Steps by 2 pixels from max down to 0, with p going from 100 to 0. For a size of 10,
			// i = 4 gives p = 40, so the ellipse starts at 10*60/200 = 3 and is 4 wide.
			for (int i=max; i >= 0; i-=2) {
				int p = i*100/max; // %
				int r = lin(c0.R, c1.R, p);
				int g = lin(c0.G, c1.G, p);
				int b = lin(c0.B, c1.B, p);
				Color c = Color.FromArgb(r,g,b);
				brush = new SolidBrush(c);
				gr.FillEllipse(brush, sz.Width*(100-p)/200, sz.Height*(100-p)/200, 
							   sz.Width*p/100, sz.Height*p/100);
				brush.Dispose();
			}
			gr.Dispose();
			return bm;
		}

		/// <summary>
		/// Moves perc percent of the way from c0 to c1, so 0 gives c0 and 100 gives c1.
		/// </summary>
		private static Color scaleColor(Color c0, Color c1, int perc)
		{
			int r = c0.R + (((c1.R - c0.R) * perc) / 100);
			int g = c0.G + (((c1.G - c0.G) * perc) / 100);
			int b = c0.B + (((c1.B - c0.B) * perc) / 100);
			return Color.FromArgb(r,g,b);
		}

		/// <summary>
		/// Bevel effect: each of the border outer rings blends from white (top and left) or black
		/// (bottom and right) toward c0. A border of 0 skips the loop, so nothing is divided by it.
		/// </summary>
		public static Image createShadedRect(Size sz, Color c0, int border)
		{
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			Brush brush = new SolidBrush(c0);
			gr.FillRectangle(brush, 0,0,sz.Width, sz.Height);
			brush.Dispose();

			for (int i=0; i < border; i++) {
				int x0 = i;
				int x1 = sz.Width - i-1;
				int y0 = i;
				int y1 = sz.Height-i-1;
						
				// Ring i uses i*100/border percent. With border 4 the rings use 0, 25, 50 and 75,
				// so the outermost ring is pure white or black and no ring reaches c0 exactly.
				Color c = scaleColor(Color.White, c0, (i*100)/border);
				Pen pen = new Pen(c);
				gr.DrawLine(pen, x0,y0,x1,y0);
				gr.DrawLine(pen, x0,y0,x0,y1);
				pen.Dispose();

				c = scaleColor(Color.Black, c0, (i*100)/border);
				pen = new Pen(c);

				gr.DrawLine(pen, x0,y1,x1,y1);
                gr.DrawLine(pen, x1,y0,x1,y1);
				pen.Dispose();
			}
			gr.Dispose();
			
			return bm;
		}


		/// <summary>
		/// Radial gradient on white, where the inner half of the size stays solid c0 and the outer
		/// half blends to c1 at the rim.
		/// </summary>
		public static Image createEllipse(Size sz, Color c0, Color c1)
		{
			Bitmap bm = new Bitmap(sz.Width, sz.Height);
			Graphics gr = Graphics.FromImage(bm);
			gr.FillRectangle(System.Drawing.Brushes.White, 0,0,sz.Width, sz.Height);
			int max = Math.Max(sz.Width, sz.Height);

			double startPerc = 0.5;
			for (int i=max; i >= 0; i--) {
				double p = (double) i/max;
				// Remaps i/max from the range 0.5..1 to 0..1. For example, 0.75 becomes 0.5, which
				// is perc 50.
				if (p <= startPerc) {
					p = 0.0;
				} else {
					p = (p-startPerc)/(1-startPerc);
				}
				int perc = (int)(p*100); // %
				int r = lin(c0.R, c1.R, perc);
				int g = lin(c0.G, c1.G, perc);
				int b = lin(c0.B, c1.B, perc);
				Color c = Color.FromArgb(r,g,b);
				int w = sz.Width*i/max, h = sz.Height*i/max;
				Brush brush = new SolidBrush(c);
				gr.FillEllipse(brush, (sz.Width-w)/2, (sz.Height-h)/2,  w,  h);
				brush.Dispose();
				// Once perc reaches 0, the ellipse just drawn in c0 already covers every smaller
				// one, so the loop stops.
				if (perc == 0)
					break;
			}
			gr.Dispose();
			return bm;
		}		

		public static void drawImageTransparent(Graphics gr, Image img, Color tc, int x, int y)
		{
			System.Drawing.Imaging.ImageAttributes att = new System.Drawing.Imaging.ImageAttributes();
			// Using the same colour as both bounds of the key makes only pixels of exactly tc
			// transparent.
			att.SetColorKey(tc,tc);
			Rectangle dstRect = new Rectangle(x,y,img.Width, img.Height);
			gr.DrawImage(img, dstRect, 0,0, img.Width, img.Height, GraphicsUnit.Pixel, att);
		}

		/// <summary>
		/// Unlike the other overload, this one stretches the whole image into dstRect instead of
		/// drawing it at its own size.
		/// </summary>
		public static void drawImageTransparent(Graphics gr, Image img, Color tc,
												Rectangle dstRect)
		{
			System.Drawing.Imaging.ImageAttributes att = new System.Drawing.Imaging.ImageAttributes();
			att.SetColorKey(tc,tc);
			gr.DrawImage(img, dstRect, 0,0, img.Width, img.Height, GraphicsUnit.Pixel, att);
		}



		public static void drawStringCentered(Graphics gr, string str, Rectangle r, 
											  Font font, Brush br)
		{
			SizeF sz = gr.MeasureString(str, font);
			// Offsets by half the free space. Text wider or taller than r gets a negative offset
			// and spills out evenly on both sides.
			float x = r.X + (r.Width - sz.Width)/2;
			float y = r.Y + (r.Height - sz.Height) / 2;
			gr.DrawString(str, font, br, x,y);
		}


		public static void drawStringRightAdjusted(Graphics gr, string str, float xRight, float yTop, 
											  Font font, Brush br)
		{
			SizeF sz = gr.MeasureString(str, font);
			// Moves the start left by the measured width, so the text ends at xRight.
			xRight -= sz.Width;
			gr.DrawString(str, font, br, xRight, yTop);
		}

		
		public static void drawStringWithoutSpace(Graphics gr, string str, Font mFont, Brush br, float x, float y)
		{	
			gr.DrawString(str, mFont, br, x, y);
		}

		public static void prepareGraphics(Graphics gr, int ofsY)
		{
		}
		
		
		public static void drawFocusRect(Rectangle r,Control f)
		{	
			// The device context is requested for window handle zero, so the rectangle is
			// converted from f's client coordinates to screen coordinates first.
			r = f.RectangleToScreen(r);
			IntPtr hWnd = IntPtr.Zero;
			IntPtr hdc = CeAPI.GetDC(hWnd);
			CeAPI.DrawFocusRect(hdc,r);	
			CeAPI.ReleaseDC(hWnd,hdc);
		}
		
		/// <summary>
		/// Normalises two opposite corners in any order. For example, (5,8) and (2,3) give x 2, y
		/// 3, width 3 and height 5.
		/// </summary>
		public static Rectangle createRectangleFromTwoPoints(Point p0, Point p1)
		{
			int w = Math.Abs(p0.X-p1.X);
			int h = Math.Abs(p0.Y-p1.Y);
			int x0 = Math.Min(p0.X, p1.X);
			int y0 = Math.Min(p0.Y, p1.Y);
			return new Rectangle(x0,y0,w,h);
		}
		
		/// <summary>
		/// Each read gets and releases a device context.
		/// </summary>
		public static float FaktorMmToScreen
		{
			get {
				IntPtr hdc = CeAPI.GetDC(IntPtr.Zero);
				int logPixels = CeAPI.GetDeviceCaps(hdc, 88);
				CeAPI.ReleaseDC(IntPtr.Zero,hdc);
				// logPixels is divided by 25.4, the millimetres in an inch, so 96 gives about 3.78
				// pixels per millimetre.
				return logPixels / 25.4f;
			}
		}
	
	}
}
