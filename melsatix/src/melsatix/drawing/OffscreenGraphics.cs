/*
 * Keeps a reusable off-screen bitmap for a control. init resets the dirty region and only
 * recreates the bitmap when it is missing or smaller than the parent, so the bitmap never shrinks.
 * finish returns early when the region is empty or lies outside the target's clip bounds.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;


namespace melsatix.drawing
{
	/// <summary>
	/// Summary for OffscreenGraphics.
	/// </summary>
	public class OffscreenGraphics
	{
		Bitmap bm;
		Graphics bmGraphics;
		Rect clip;
		Graphics extGraphics;

		public void init(Control parent, Graphics gr)
		{
			clip.IsEmpty = true;
			extGraphics = gr;
			if (bm==null || bm.Width < parent.Width || bm.Height < parent.Height) {
				if (bm != null) {
					bmGraphics.Dispose();
					bm.Dispose();
				}
				bm = new Bitmap(parent.Width, parent.Height);
				bmGraphics = Graphics.FromImage(bm);
			}
		}
	
		public void finish()
		{
			if (clip.IsEmpty)
				return;
			// ClipBounds is a RectangleF and becomes a Rect through that struct's implicit
			// conversion.
			if (!clip.intersectsWith(extGraphics.ClipBounds))
				return;
		}
		
	}
}
