using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace melsatix.ui.controls {
	public class NumericUpDownCtl : NumericUpDown {
		public NumericUpDownCtl() {
		}
	}

	public class ButtonCtl : Button {
		public ButtonCtl() {}		
	}

	// ******************* DataGridCell

	public struct DataGridCell {
		public int RowNumber {
			get { return 0; }
			set { }
		}
		public int ColumnNumber {
			get { return 0; }
			set { }
		}
	}
  
	// ******************* DataGridCtl

	public class DataGridCtl : DataGrid {
		public DataGridCtl() {
		}
	}

	// ******************* ImageButton
	//
	public class ImageButton : Control {
		
		public ImageButton() {
			bPushed	= false;
			Size	= new Size(21, 21);
			BackColor = Color.FromArgb(195,195,195);
		}
		private static Pen penDisable = new Pen(Color.FromArgb(132,132,132));

		private Image		image;
		private bool		bPushed;
		public Image Image {
			get { return image; }
	
			set { 
				image = value; 
			}
		}

		//--------------------------
		Bitmap m_bmpOffscreen ;
 
		/// <summary>
		/// Samples the top-left pixel as the color to treat as transparent; the temporary Bitmap
		/// copy is made on each call and disposed again.
		/// </summary>
		private Color BackgroundImageColor(Image image) {
			using (Bitmap bmptemp  = new Bitmap(image)) 
				return bmptemp.GetPixel(0, 0);
		}

		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		// OnPaint
		//
		protected override void OnPaint( PaintEventArgs e ) {

			// Create Bitmap for first time this function call
			if ( m_bmpOffscreen == null || m_bmpOffscreen.Size != ClientSize ) {
				// The offscreen bitmap is made again whenever the client size has changed.
				if ( m_bmpOffscreen != null )
					m_bmpOffscreen.Dispose();
				m_bmpOffscreen = new Bitmap(ClientSize.Width, ClientSize.Height);
			}

			// Create surface waiting for drawing
			//
			Graphics gfxObj = Graphics.FromImage( m_bmpOffscreen );
		
			// Create brushes
			//
			Brush br;
			if ( !bPushed) {
				br = new SolidBrush(BackColor);
			} else {
				br = new SolidBrush(Color.Black);
			}

			// Clear Surface
			gfxObj.Clear( BackColor ); 
			
			if ( image != null ) {
				// Centers the image; if it is larger than the control, dx or dy goes negative and
				// the image is clipped on both sides.
				int dx = (Width - image.Width)/2;
				int dy = (Height - image.Height)/2;
				//
				Rectangle drawRect;
				if (!bPushed) {
					drawRect = new Rectangle(dx,dy, image.Width, image.Height);
				}
				else {
					// The pushed state shifts the image one pixel right and down to give a pressed
					// look.
					drawRect = new Rectangle(dx+1,dy+1, image.Width, image.Height);
				}
				//
				ImageAttributes imgAttr = new ImageAttributes();
				// Pixels matching the top-left corner color are keyed out, so the image's own
				// background shows the control's BackColor.
				imgAttr.SetColorKey(BackgroundImageColor(image), BackgroundImageColor(image));
				//
				gfxObj.DrawImage( image, drawRect, 0, 0,
					image.Width, image.Height, GraphicsUnit.Pixel, imgAttr);
				imgAttr.Dispose();
			}
	  
			// Draw border
			Pen pn = Enabled? Pens.Black : ImageButton.penDisable;
			// Width-1 and Height-1 keep the right and bottom border lines inside the bitmap.
			gfxObj.DrawRectangle( pn, 0, 0, Width-1, Height-1);
			// A disabled button is marked with a gray X across its face.
			if ( !Enabled) {
				gfxObj.DrawLine( pn, 0, 0, Width, Height );
				gfxObj.DrawLine( pn, Width, 0, 0, Height );
			}

			// Draw Surface to Device
			e.Graphics.DrawImage( m_bmpOffscreen, 0, 0);

			// Destroy Surface
			gfxObj.Dispose();
			br.Dispose();

			base.OnPaint( e );
		}

		protected override void OnMouseDown(MouseEventArgs e) {
			bPushed	= true;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			bPushed	= false;
			Invalidate();
		}
		/// <summary>
		/// Hides the base Enabled so a change also repaints the border and X.
		/// </summary>
		public new bool Enabled {
			get { return base.Enabled; }
			set { base.Enabled = value; Invalidate(); }
		}
	}

}
