/*
 * Hands out shared pens for black, white, gray and red. Each is created from a Color on the first
 * read of its property and kept in its static field, so later reads return the same Pen object.
 */
namespace System.Drawing
{
	/// <summary>
	/// Summary description for Pens.
	/// </summary>
	public class Pens
	{
		
		private static Pen black;
		private static Pen white;
		private static Pen gray;
		private static Pen red;
		public static Pen Black
		{
			get
			{
				if (black==null)
				{
					black=new Pen(Color.Black);
				}
				return black;
			}
		}
		public static Pen White
		{
			get
			{
				if (white==null)
				{
					white=new Pen(Color.White);
				}
				return white;
			}
		}
		public static Pen Gray
		{
			get
			{
				if (gray==null)
				{
					gray=new Pen(Color.FromArgb(0x808080));
				}
				return gray;
			}
		}
		public static Pen Red
		{
			get
			{
				if (red==null)
				{
					red=new Pen(Color.Red);
				}
				return red;
			}
		}

	}
}
