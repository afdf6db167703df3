/*
 * Axis-aligned rectangle in double coordinates with an empty flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing;



namespace melsatix.drawing
{
	// for global rectangles, which do not utilize pixels
	struct Rect
	{
		/// <summary>
		/// Stored inverted so that a default-constructed Rect, whose bool is false, counts as empty
		/// until init is called.
		/// </summary>
		bool isNotEmpty;
		double minX, minY, maxX, maxY;
		public bool IsEmpty {
			get { return !isNotEmpty; }
			set { isNotEmpty = !value; }
		}

		/// <summary>
		/// Edges are inclusive, so (0,0)-(1,1) and (1,1)-(2,2) intersect at their shared corner. An
		/// empty Rect intersects nothing.
		/// </summary>
		public bool intersectsWith(Rect rt)
		{
			if (IsEmpty || rt.IsEmpty)
				return false;
			if (minX > rt.maxX)
				return false;
			if (rt.minX > maxX)
				return false;
			if (minY > rt.maxY)
				return false;
			if (rt.minY > maxY)
				return false;
			return true;
		}

		public void init(double minX, double minY, double maxX, double maxY)
		{
			// Sorts the corners, so the arguments may come in either order.
			this.minX = Math.Min(minX, maxX);
			this.minY = Math.Min(minY, maxY);
			this.maxX = Math.Max(minX, maxX);
			this.maxY = Math.Max(minY, maxY);
			IsEmpty = false;
		}

		public static implicit operator Rect(RectangleF rf)
		{
			Rect res = new Rect();
			res.init(rf.Left, rf.Top, rf.Right, rf.Bottom);
			return res;
		}

	} // struct Rect

}
