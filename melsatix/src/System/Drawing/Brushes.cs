/*
 * Hands out shared solid brushes for a few colours. Each property creates its brush on the first
 * read, stores it in the matching static field and returns that same Brush object on every later
 * read.
 */
namespace System.Drawing
{
	/// <summary>
	/// Summary description for Brushes.
	/// </summary>
	public class Brushes
	{
		/// <summary>
		/// Null until the matching property is first read.
		/// </summary>
		private static Brush black;
		private static Brush lightGray;
		private static Brush gray;
		private static Brush white;
		private static Brush red;
		private static Brush green;
		public static Brush Black
		{
			get
			{
				if (black==null)
				{
					black=new SolidBrush(Color.Black);
				}
				return black;
			}
		}
		public static Brush LightGray
		{
			get
			{
				if (lightGray==null)
				{
					lightGray=new SolidBrush(Color.LightGray);
				}
				return lightGray;
			}
		}
		public static Brush Gray
		{
			get
			{
				if (gray==null)
				{
					// Unlike the other brushes, this one is built from a packed integer value
					// rather than a named Color.
					gray=new SolidBrush(Color.FromArgb(0x808080));
				}
				return gray;
			}
		}
		public static Brush White
		{
			get
			{
				if (white==null)
				{
					white=new SolidBrush(Color.White);
				}
				return white;
			}
		}
		public static Brush Red
		{
			get
			{
				if (red==null)
				{
					red=new SolidBrush(Color.Red);
				}
				return red;
			}
		}
		public static Brush Green
		{
			get
			{
				if (green==null)
				{
					green=new SolidBrush(Color.Green);
				}
				return green;
			}
		}
	}
}
